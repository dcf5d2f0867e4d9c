// Stand-in for Steema TeeChart (Steema.TeeChart.Styles): series that keep their points, the line
// series with its pointers, and the pointer/mark settings.
using System;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Styles
{
	/// <summary>
	/// Series keep their X and Y values in growable arrays, sorted by X, and the only drawing code
	/// here is in Line, which joins consecutive points that map to pixels and stamps pointer
	/// shapes. Unlike TeeChart, which can give each point its own colour, this code never reads
	/// ColorEach or ColorEachLine.
	/// </summary>
	public enum ValueListOrder { None, Ascending, Descending }

	public enum VerticalAxis { Left, Right, Both }

	public enum ArrowHeadStyles { None, Line, Solid }

	/// <summary>Point symbols. The names are written into data files; keep them.</summary>
	public enum PointerStyles
	{
		Rectangle,
		Circle,
		Triangle,
		DownTriangle,
		Cross,
		DiagCross,
		Star,
		Diamond,
		SmallDot,
		Nothing
	}

	/// <summary>One coordinate of a series' points, in insertion (or sorted) order.</summary>
	public class ValueList
	{
		private double[] m_Values = new double[16];
		private int m_iCount;

		public ValueListOrder Order { get; set; } = ValueListOrder.None;
		public string DataMember { get; set; } = "";

		public int Count
		{
			get { return m_iCount; }
		}

		/// <summary>The storage array; it may be longer than Count.</summary>
		public double[] Value
		{
			get { return m_Values; }
		}

		public double this[int index]
		{
			get
			{
				if (index < 0 || index >= m_iCount)
					throw new ArgumentOutOfRangeException("index");
				return m_Values[index];
			}
			set
			{
				if (index < 0 || index >= m_iCount)
					throw new ArgumentOutOfRangeException("index");
				m_Values[index] = value;
			}
		}

		public void Clear()
		{
			m_iCount = 0;
		}

		internal void Insert(int index, double d)
		{
			if (m_iCount == m_Values.Length)
				Array.Resize(ref m_Values, m_Values.Length * 2);
			if (index < m_iCount)
				Array.Copy(m_Values, index, m_Values, index + 1, m_iCount - index);
			m_Values[index] = d;
			++m_iCount;
		}

		/// <summary>Where a new value goes to keep the list in its Order (after equal values).</summary>
		internal int InsertPosition(double d)
		{
			int i = m_iCount;
			if (Order == ValueListOrder.Ascending)
				while (i > 0 && m_Values[i - 1] > d) --i;
			else if (Order == ValueListOrder.Descending)
				while (i > 0 && m_Values[i - 1] < d) --i;
			return i;
		}

		internal double Min()
		{
			double d = double.NaN;
			for (int i = 0; i < m_iCount; i++)
				if (!double.IsNaN(m_Values[i]) && (double.IsNaN(d) || m_Values[i] < d))
					d = m_Values[i];
			return double.IsNaN(d) ? 0.0 : d;
		}

		internal double Max()
		{
			double d = double.NaN;
			for (int i = 0; i < m_iCount; i++)
				if (!double.IsNaN(m_Values[i]) && (double.IsNaN(d) || m_Values[i] > d))
					d = m_Values[i];
			return double.IsNaN(d) ? 0.0 : d;
		}

		/// <summary>Smallest value above zero, or NaN when there is none (for log axes).</summary>
		internal double MinPositive()
		{
			double d = double.NaN;
			for (int i = 0; i < m_iCount; i++)
				if (m_Values[i] > 0 && (double.IsNaN(d) || m_Values[i] < d))
					d = m_Values[i];
			return d;
		}
	}

	public class MarksCallout
	{
		public ArrowHeadStyles ArrowHead { get; set; } = ArrowHeadStyles.None;
		public int ArrowHeadSize { get; set; } = 8;
		public ChartBrush Brush { get; } = new ChartBrush(Color.Black);
		public int Distance { get; set; }
		public bool Draw3D { get; set; }
		public int Length { get; set; } = 10;
		public PointerStyles Style { get; set; } = PointerStyles.Rectangle;
		public bool Visible { get; set; }
	}

	/// <summary>Point marks; appearance only (never drawn).</summary>
	public class SeriesMarks
	{
		public bool Visible { get; set; }
		public MarksCallout Callout { get; } = new MarksCallout();
	}

	public class SeriesPointer
	{
		public PointerStyles Style { get; set; } = PointerStyles.Rectangle;
		/// <summary>Fill colour; Empty means the series colour.</summary>
		public Color Color { get; set; } = Color.Empty;
		/// <summary>Half width in pixels.</summary>
		public int HorizSize { get; set; } = 4;
		/// <summary>Half height in pixels.</summary>
		public int VertSize { get; set; } = 4;
		public bool Visible { get; set; }
		public ChartPen Pen { get; } = new ChartPen(Color.Black);
		public ChartBrush Brush { get; } = new ChartBrush(Color.Empty);
	}

	/// <summary>Base of all series: the X and Y value lists and the chart link.</summary>
	public class Series
	{
		private readonly ValueList m_X = new ValueList();
		private readonly ValueList m_Y = new ValueList();
		private bool m_bActive = true;
		private int m_iUpdating;
		internal Chart m_Chart;

		public Series()
		{
			m_X.Order = ValueListOrder.Ascending;
		}

		public ValueList XValues
		{
			get { return m_X; }
		}

		public ValueList YValues
		{
			get { return m_Y; }
		}

		public int Count
		{
			get { return Math.Min(m_X.Count, m_Y.Count); }
		}

		public string Title { get; set; } = "";
		public Color Color { get; set; } = Color.FromArgb(68, 102, 163);
		public bool ColorEach { get; set; }
		public object DataSource { get; set; }
		public bool ShowInLegend { get; set; } = true;
		public SeriesMarks Marks { get; } = new SeriesMarks();
		public ChartBrush Brush { get; } = new ChartBrush(Color.FromArgb(68, 102, 163));
		public VerticalAxis VertAxis { get; set; } = VerticalAxis.Left;

		public bool Active
		{
			get { return m_bActive; }
			set
			{
				m_bActive = value;
				Changed();
			}
		}

		/// <summary>Same flag as Active.</summary>
		public bool Visible
		{
			get { return Active; }
			set { Active = value; }
		}

		public Axis GetVertAxis
		{
			get
			{
				if (m_Chart == null)
					return null;
				return VertAxis == VerticalAxis.Right ? m_Chart.Axes.Right : m_Chart.Axes.Left;
			}
		}

		public Axis GetHorizAxis
		{
			get { return m_Chart == null ? null : m_Chart.Axes.Bottom; }
		}

		/// <summary>Adds a point; with XValues.Order Ascending it goes to its sorted place.</summary>
		public int Add(double x, double y)
		{
			int i = Math.Min(m_X.InsertPosition(x), m_Y.Count);
			m_X.Insert(i, x);
			m_Y.Insert(i, y);
			Changed();
			return i;
		}

		public void Clear()
		{
			m_X.Clear();
			m_Y.Clear();
			Changed();
		}

		public double MinXValue() { return m_X.Min(); }
		public double MaxXValue() { return m_X.Max(); }
		public double MinYValue() { return m_Y.Min(); }
		public double MaxYValue() { return m_Y.Max(); }

		public void BeginUpdate()
		{
			++m_iUpdating;
		}

		public void EndUpdate()
		{
			if (m_iUpdating > 0)
				--m_iUpdating;
			Changed();
		}

		internal void Changed()
		{
			if (m_iUpdating == 0 && m_Chart != null)
				m_Chart.RequestRepaint();
		}

		/// <summary>Whether the series is placed on the chart's axes.</summary>
		internal virtual bool UsesAxes
		{
			get { return true; }
		}

		/// <summary>
		/// Any series that does not override this draws nothing in this stub, unlike TeeChart,
		/// where each series style renders its own points.
		/// </summary>
		internal virtual void Draw(System.Drawing.Graphics g, Chart chart, Rectangle rect)
		{
		}
	}

	public class Line : Series
	{
		public SeriesPointer Pointer { get; } = new SeriesPointer();
		public ChartPen LinePen { get; } = new ChartPen(Color.FromArgb(41, 61, 98));
		public bool ColorEachLine { get; set; }

		internal override void Draw(System.Drawing.Graphics g, Chart chart, Rectangle rect)
		{
			Axis ax = GetHorizAxis;
			Axis ay = GetVertAxis;
			int n = Count;
			if (ax == null || ay == null || n == 0)
				return;

			double[] x = XValues.Value;
			double[] y = YValues.Value;
			PointF[] pts = new PointF[n];
			bool[] ok = new bool[n];
			for (int i = 0; i < n; i++)
			{
				if (double.IsNaN(x[i]) || double.IsNaN(y[i]) || double.IsInfinity(x[i]) || double.IsInfinity(y[i]))
					continue;
				double px = ax.CalcPos(x[i]);
				double py = ay.CalcPos(y[i]);
				if (double.IsNaN(px) || double.IsNaN(py))
					continue;
				pts[i] = new PointF((float)px, (float)py);
				ok[i] = true;
			}

			if (LinePen.Visible && LinePen.Transparency < 100)
			{
				Color c = ChartBrush.ApplyTransparency(Color, LinePen.Transparency);
				using (Pen p = new Pen(c, Math.Max(1, LinePen.Width)))
				{
					p.DashStyle = LinePen.Style;
					for (int i = 1; i < n; i++)
						if (ok[i - 1] && ok[i])
							Graphics3D.DrawSegment(g, p, pts[i - 1].X, pts[i - 1].Y, pts[i].X, pts[i].Y);
				}
			}

			if (Pointer.Visible && Pointer.Style != PointerStyles.Nothing)
			{
				// All pointers get this one fill colour and Pointer.Brush is not read, so
				// per-point colours from TeeChart's ColorEach do not appear here.
				Color fill = Pointer.Color.IsEmpty ? Color : Pointer.Color;
				RectangleF vis = RectangleF.FromLTRB(rect.Left - 20, rect.Top - 20, rect.Right + 20, rect.Bottom + 20);
				using (SolidBrush b = new SolidBrush(fill))
				using (Pen outline = new Pen(Pointer.Pen.Color, Math.Max(1, Pointer.Pen.Width)))
				using (Pen stroke = new Pen(fill, Math.Max(1, Pointer.Pen.Width)))
				{
					for (int i = 0; i < n; i++)
						if (ok[i] && vis.Contains(pts[i]))
							DrawPointer(g, b, Pointer.Pen.Visible ? outline : null, stroke, Pointer.Style, pts[i].X, pts[i].Y, Pointer.HorizSize, Pointer.VertSize);
				}
			}
		}

		internal static void DrawPointer(System.Drawing.Graphics g, Brush fill, Pen outline, Pen stroke, PointerStyles style, float x, float y, int h, int v)
		{
			PointF[] poly = null;
			switch (style)
			{
				case PointerStyles.Rectangle:
					g.FillRectangle(fill, x - h, y - v, 2 * h, 2 * v);
					if (outline != null) g.DrawRectangle(outline, x - h, y - v, 2 * h, 2 * v);
					return;
				case PointerStyles.Circle:
					g.FillEllipse(fill, x - h, y - v, 2 * h, 2 * v);
					if (outline != null) g.DrawEllipse(outline, x - h, y - v, 2 * h, 2 * v);
					return;
				case PointerStyles.SmallDot:
					g.FillRectangle(fill, x - 1, y - 1, 2, 2);
					return;
				case PointerStyles.Cross:
					g.DrawLine(stroke, x - h, y, x + h, y);
					g.DrawLine(stroke, x, y - v, x, y + v);
					return;
				case PointerStyles.DiagCross:
					g.DrawLine(stroke, x - h, y - v, x + h, y + v);
					g.DrawLine(stroke, x - h, y + v, x + h, y - v);
					return;
				case PointerStyles.Star:
					g.DrawLine(stroke, x - h, y, x + h, y);
					g.DrawLine(stroke, x, y - v, x, y + v);
					g.DrawLine(stroke, x - h, y - v, x + h, y + v);
					g.DrawLine(stroke, x - h, y + v, x + h, y - v);
					return;
				case PointerStyles.Triangle:
					poly = new PointF[] { new PointF(x, y - v), new PointF(x + h, y + v), new PointF(x - h, y + v) };
					break;
				case PointerStyles.DownTriangle:
					poly = new PointF[] { new PointF(x - h, y - v), new PointF(x + h, y - v), new PointF(x, y + v) };
					break;
				case PointerStyles.Diamond:
					poly = new PointF[] { new PointF(x, y - v), new PointF(x + h, y), new PointF(x, y + v), new PointF(x - h, y) };
					break;
				default:
					return;
			}
			g.FillPolygon(fill, poly);
			if (outline != null) g.DrawPolygon(outline, poly);
		}
	}
}
