// Stand-in for Steema TeeChart (Steema.TeeChart.Tools and .Export): the DrawLine tool, whose lines
// (in axis values) the user can drag with the left mouse button, the Annotation text, and the
// bitmap export that copies the chart's picture to the clipboard.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Tools
{
	public delegate void DrawLineEventHandler(DrawLine sender);

	public class Tool
	{
		private readonly Chart m_Chart;

		protected Tool()
		{
		}

		protected Tool(Chart chart)
		{
			m_Chart = chart;
			if (chart != null)
				chart.m_Tools.Add(this);
		}

		public Chart Chart
		{
			get { return m_Chart; }
		}

		public bool Active { get; set; } = true;

		internal virtual void Draw(Graphics g) { }
		internal virtual void MouseDown(MouseEventArgs e) { }
		internal virtual void MouseMove(MouseEventArgs e) { }
		internal virtual void MouseUp(MouseEventArgs e) { }
	}

	/// <summary>A text item; as a gauge marker it is drawn by the gauge.</summary>
	public class Annotation : Tool
	{
		public Annotation()
		{
		}

		public Annotation(Chart chart) : base(chart)
		{
		}

		public string Text { get; set; } = "";
		public ChartFont Font { get; } = new ChartFont();
	}

	/// <summary>A line of a DrawLine tool; it adds itself to the tool's Lines.</summary>
	public class DrawLineItem
	{
		public DrawLineItem(DrawLine parent)
		{
			Parent = parent;
			if (parent != null)
				parent.Lines.Add(this);
		}

		public DrawLine Parent { get; private set; }
		/// <summary>Start point in bottom/left axis values.</summary>
		public PointDouble StartPos { get; set; }
		/// <summary>End point in bottom/left axis values.</summary>
		public PointDouble EndPos { get; set; }
	}

	/// <summary>
	/// Lines on the chart in axis values. With EnableSelect a left press on a line selects it, and
	/// dragging moves the end that was grabbed (or the whole line when grabbed in between),
	/// raising DragLine on every move. Drawing new lines with the mouse (EnableDraw) is not provided.
	/// </summary>
	public class DrawLine : Tool
	{
		private const int Tolerance = 4;
		private enum DragPart { None, Start, End, Whole }

		private DrawLineItem m_Drag;
		private DragPart m_ePart;
		private Point m_ptDown;
		private PointF m_ptStart0, m_ptEnd0;

		public DrawLine(Chart chart) : base(chart)
		{
		}

		public event DrawLineEventHandler DragLine;

		public List<DrawLineItem> Lines { get; } = new List<DrawLineItem>();
		public DrawLineItem Selected { get; set; }
		public ChartPen Pen { get; set; } = new ChartPen(Color.Black);
		public bool EnableDraw { get; set; } = true;
		public bool EnableSelect { get; set; } = true;
		public object Tag { get; set; }

		private Axis HAxis
		{
			get { return Chart.Axes.Bottom; }
		}

		private Axis VAxis
		{
			get { return Chart.Axes.Left; }
		}

		private PointF ToPixels(PointDouble p)
		{
			return new PointF((float)HAxis.CalcPos(p.X), (float)VAxis.CalcPos(p.Y));
		}

		private PointDouble ToValues(double x, double y)
		{
			return new PointDouble(HAxis.CalcPosPoint((int)Math.Round(x)), VAxis.CalcPosPoint((int)Math.Round(y)));
		}

		private static double Distance(PointF a, double x, double y)
		{
			return Math.Sqrt((a.X - x) * (a.X - x) + (a.Y - y) * (a.Y - y));
		}

		private static double SegmentDistance(PointF a, PointF b, double x, double y)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y;
			double len2 = dx * dx + dy * dy;
			double t = len2 == 0 ? 0 : ((x - a.X) * dx + (y - a.Y) * dy) / len2;
			t = Math.Max(0, Math.Min(1, t));
			double px = a.X + t * dx, py = a.Y + t * dy;
			return Math.Sqrt((x - px) * (x - px) + (y - py) * (y - py));
		}

		/// <summary>The line passing within a few pixels of (x, y), or null.</summary>
		public DrawLineItem Clicked(int x, int y)
		{
			if (Chart == null)
				return null;
			double tol = Tolerance + (Pen != null ? Pen.Width / 2.0 : 0);
			for (int i = Lines.Count - 1; i >= 0; i--)
			{
				PointF a = ToPixels(Lines[i].StartPos), b = ToPixels(Lines[i].EndPos);
				if (SegmentDistance(a, b, x, y) <= tol)
					return Lines[i];
			}
			return null;
		}

		public void DeleteSelected()
		{
			if (Selected != null)
			{
				Lines.Remove(Selected);
				Selected = null;
				Repaint();
			}
		}

		private void Repaint()
		{
			if (Chart != null)
				Chart.Parent.Invalidate();
		}

		internal override void MouseDown(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || !EnableSelect)
				return;
			DrawLineItem item = Clicked(e.X, e.Y);
			if (item != Selected)
			{
				Selected = item;
				Repaint();
			}
			m_Drag = item;
			if (item == null)
				return;
			m_ptDown = e.Location;
			m_ptStart0 = ToPixels(item.StartPos);
			m_ptEnd0 = ToPixels(item.EndPos);
			if (Distance(m_ptStart0, e.X, e.Y) <= Tolerance + 2)
				m_ePart = DragPart.Start;
			else if (Distance(m_ptEnd0, e.X, e.Y) <= Tolerance + 2)
				m_ePart = DragPart.End;
			else
				m_ePart = DragPart.Whole;
		}

		internal override void MouseMove(MouseEventArgs e)
		{
			if (m_Drag == null || (e.Button & MouseButtons.Left) == 0)
				return;
			int dx = e.X - m_ptDown.X, dy = e.Y - m_ptDown.Y;
			if (m_ePart == DragPart.Start || m_ePart == DragPart.Whole)
				m_Drag.StartPos = ToValues(m_ptStart0.X + dx, m_ptStart0.Y + dy);
			if (m_ePart == DragPart.End || m_ePart == DragPart.Whole)
				m_Drag.EndPos = ToValues(m_ptEnd0.X + dx, m_ptEnd0.Y + dy);
			if (DragLine != null)
				DragLine(this);
			Repaint();
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			m_Drag = null;
			m_ePart = DragPart.None;
		}

		internal override void Draw(Graphics g)
		{
			if (Pen == null || !Pen.CanDraw)
				return;
			using (Pen p = Pen.MakePen())
			{
				foreach (DrawLineItem item in Lines)
				{
					PointF a = ToPixels(item.StartPos), b = ToPixels(item.EndPos);
					Graphics3D.DrawSegment(g, p, a.X, a.Y, b.X, b.Y);
					if (item == Selected)
					{
						g.FillRectangle(Brushes.Black, a.X - 3, a.Y - 3, 6, 6);
						g.FillRectangle(Brushes.Black, b.X - 3, b.Y - 3, 6, 6);
					}
				}
			}
		}
	}
}

namespace Steema.TeeChart.Export
{
	public class ImageExportFormat
	{
		private readonly TChart m_Chart;

		internal ImageExportFormat(TChart chart)
		{
			m_Chart = chart;
		}

		/// <summary>Puts the chart's picture on the clipboard.</summary>
		public void CopyToClipboard()
		{
			// The bitmap is not disposed here: the clipboard may read it after this call returns.
			Clipboard.SetImage(m_Chart.Picture());
		}
	}

	public class BitmapFormat : ImageExportFormat
	{
		internal BitmapFormat(TChart chart) : base(chart)
		{
		}
	}

	public class ImageExport
	{
		internal ImageExport(TChart chart)
		{
			Bitmap = new BitmapFormat(chart);
		}

		public BitmapFormat Bitmap { get; private set; }
	}

	public class ChartExport
	{
		internal ChartExport(TChart chart)
		{
			Image = new ImageExport(chart);
		}

		public ImageExport Image { get; private set; }
	}
}
