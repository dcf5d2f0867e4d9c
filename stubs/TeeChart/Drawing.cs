// Stand-in for Steema TeeChart (Steema.TeeChart.Drawing): pens, brushes, fonts and the Graphics3D
// drawing surface that the chart hands to its BeforeDraw/AfterDraw handlers, over System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
	public enum ImageMode { Normal, Stretch, Tile, Center }

	public enum PathGradientMode { Ellipse, Rectangle }

	/// <summary>A point in axis values (not pixels).</summary>
	public struct PointDouble
	{
		public double X;
		public double Y;

		public PointDouble(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public class ChartPen
	{
		public ChartPen(Color color)
		{
			Color = color;
		}

		public Color Color { get; set; }
		public int Width { get; set; } = 1;
		public DashStyle Style { get; set; } = DashStyle.Solid;
		public bool Visible { get; set; } = true;
		/// <summary>0 (opaque) to 100 (invisible).</summary>
		public int Transparency { get; set; }

		internal bool CanDraw
		{
			get { return Visible && Transparency < 100 && Color.A > 0; }
		}

		internal Pen MakePen()
		{
			Pen p = new Pen(ChartBrush.ApplyTransparency(Color, Transparency), Math.Max(1, Width));
			p.DashStyle = Style;
			return p;
		}
	}

	public class GradientStyle
	{
		public PathGradientMode Direction { get; set; } = PathGradientMode.Ellipse;
	}

	/// <summary>Gradient settings; kept for appearance only, fills use the brush colour.</summary>
	public class Gradient
	{
		public Color StartColor { get; set; } = Color.White;
		public Color MiddleColor { get; set; } = Color.Empty;
		public Color EndColor { get; set; } = Color.Gray;
		public bool Visible { get; set; }
		public bool UseMiddle { get; set; }
		public LinearGradientMode Direction { get; set; } = LinearGradientMode.Vertical;
		public bool Sigma { get; set; }
		public float SigmaFocus { get; set; }
		public int Transparency { get; set; }
		public GradientStyle Style { get; } = new GradientStyle();
	}

	public class ChartBrush
	{
		/// <summary>
		/// This stub ignores the chart argument and keeps only the colour, while TeeChart ties the
		/// brush to the chart it is given.
		/// </summary>
		public ChartBrush(Chart chart, Color color)
		{
			Color = color;
		}

		internal ChartBrush(Color color)
		{
			Color = color;
		}

		public Color Color { get; set; }
		/// <summary>0 (opaque) to 100 (invisible).</summary>
		public int Transparency { get; set; }
		public bool Visible { get; set; } = true;
		public Gradient Gradient { get; } = new Gradient();
		public ImageMode ImageMode { get; set; } = ImageMode.Normal;

		internal bool CanFill
		{
			get { return Visible && Transparency < 100 && Color.A > 0; }
		}

		internal SolidBrush MakeBrush()
		{
			return new SolidBrush(ApplyTransparency(Color, Transparency));
		}

		internal static Color ApplyTransparency(Color c, int iTransparency)
		{
			if (iTransparency <= 0)
				return c;
			int a = c.A * (100 - Math.Min(100, iTransparency)) / 100;
			return Color.FromArgb(a, c.R, c.G, c.B);
		}
	}

	public class ChartFont
	{
		public string Name { get; set; } = "Microsoft Sans Serif";
		public float SizeFloat { get; set; } = 8f;
		public int Size
		{
			get { return (int)Math.Round(SizeFloat); }
			set { SizeFloat = value; }
		}
		public bool Bold { get; set; }
		public ChartBrush Brush { get; } = new ChartBrush(Color.Black);
		public Color Color
		{
			get { return Brush.Color; }
			set { Brush.Color = value; }
		}

		internal Font MakeFont()
		{
			try
			{
				return new Font(Name, SizeFloat <= 0 ? 8f : SizeFloat, Bold ? FontStyle.Bold : FontStyle.Regular);
			}
			catch (ArgumentException)
			{
				return new Font(FontFamily.GenericSansSerif, 8f);
			}
		}
	}

	/// <summary>
	/// The chart's drawing surface. It wraps the Graphics of the paint in progress; outside a
	/// paint every call draws nothing.
	/// </summary>
	public class Graphics3D
	{
		private readonly Chart m_Chart;
		private Graphics m_G;
		private Point m_ptPos;

		internal Graphics3D(Chart chart)
		{
			m_Chart = chart;
		}

		public Chart Chart
		{
			get { return m_Chart; }
		}

		public ChartPen Pen { get; set; } = new ChartPen(Color.Black);
		public ChartBrush Brush { get; set; } = new ChartBrush(Color.White);
		public ChartFont Font { get; set; } = new ChartFont();

		internal Graphics Graphics
		{
			get { return m_G; }
			set { m_G = value; }
		}

		internal void Reset()
		{
			Pen = new ChartPen(Color.Black);
			Brush = new ChartBrush(Color.White);
			Font = new ChartFont();
			m_ptPos = Point.Empty;
		}

		public void MoveTo(int x, int y)
		{
			m_ptPos = new Point(x, y);
		}

		public void LineTo(int x, int y)
		{
			Point from = m_ptPos;
			m_ptPos = new Point(x, y);
			if (m_G == null || Pen == null || !Pen.CanDraw)
				return;
			using (Pen p = Pen.MakePen())
				DrawSegment(m_G, p, from.X, from.Y, x, y);
		}

		public void Rectangle(int left, int top, int right, int bottom)
		{
			if (m_G == null)
				return;
			Rectangle r = Normalize(left, top, right, bottom);
			if (Brush != null && Brush.CanFill)
				using (Brush b = Brush.MakeBrush())
					m_G.FillRectangle(b, r);
			if (Pen != null && Pen.CanDraw)
				using (Pen p = Pen.MakePen())
					m_G.DrawRectangle(p, r);
		}

		public void Ellipse(int left, int top, int right, int bottom)
		{
			if (m_G == null)
				return;
			Rectangle r = Normalize(left, top, right, bottom);
			if (r.Width > 200000 || r.Height > 200000)
				return;
			if (Brush != null && Brush.CanFill)
				using (Brush b = Brush.MakeBrush())
					m_G.FillEllipse(b, r);
			if (Pen != null && Pen.CanDraw)
				using (Pen p = Pen.MakePen())
					m_G.DrawEllipse(p, r);
		}

		public void Polygon(Point[] points)
		{
			if (m_G == null || points == null || points.Length < 2)
				return;
			if (Brush != null && Brush.CanFill && points.Length > 2)
				using (Brush b = Brush.MakeBrush())
					m_G.FillPolygon(b, points);
			if (Pen != null && Pen.CanDraw)
				using (Pen p = Pen.MakePen())
					m_G.DrawPolygon(p, points);
		}

		public void TextOut(int x, int y, string text)
		{
			if (m_G == null || string.IsNullOrEmpty(text))
				return;
			using (Font f = Font.MakeFont())
			using (Brush b = new SolidBrush(Font.Color))
				m_G.DrawString(text, f, b, x, y);
		}

		public void ClipRectangle(Rectangle r)
		{
			if (m_G != null)
				m_G.SetClip(r);
		}

		public void SetClipRegion(Region region)
		{
			if (m_G != null && region != null)
				m_G.SetClip(region, CombineMode.Replace);
		}

		public void UnClip()
		{
			if (m_G != null)
				m_G.ResetClip();
		}

		internal static Rectangle Normalize(int x0, int y0, int x1, int y1)
		{
			return System.Drawing.Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
		}

		/// <summary>
		/// Draws a segment after cutting it to a box a little larger than the drawing area, so
		/// far-off end points keep the segment's slope without overflowing the renderer.
		/// </summary>
		internal static void DrawSegment(Graphics g, Pen p, double x0, double y0, double x1, double y1)
		{
			const double lo = -20000, hi = 20000;
			double t0 = 0, t1 = 1, dx = x1 - x0, dy = y1 - y0;
			if (!Clip(-dx, x0 - lo, ref t0, ref t1) || !Clip(dx, hi - x0, ref t0, ref t1) ||
				!Clip(-dy, y0 - lo, ref t0, ref t1) || !Clip(dy, hi - y0, ref t0, ref t1))
				return;
			g.DrawLine(p, (float)(x0 + t0 * dx), (float)(y0 + t0 * dy), (float)(x0 + t1 * dx), (float)(y0 + t1 * dy));
		}

		private static bool Clip(double p, double q, ref double t0, ref double t1)
		{
			if (p == 0)
				return q >= 0;
			double r = q / p;
			if (p < 0)
			{
				if (r > t1) return false;
				if (r > t0) t0 = r;
			}
			else
			{
				if (r < t0) return false;
				if (r < t1) t1 = r;
			}
			return true;
		}
	}
}
