// Stand-in for Steema TeeChart (Steema.TeeChart): the TChart control and its Chart, which lays out
// the axes rectangle and paints panel, grid, series, axes, tools, legend and header with
// System.Drawing, raising BeforeDraw/AfterDraw, GetAxisLabel and GetLegendText on the way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	public delegate void PaintChartEventHandler(object sender, Graphics3D g);

	public delegate void GetAxisLabelEventHandler(object sender, GetAxisLabelEventArgs e);

	public delegate void GetLegendTextEventHandler(object sender, GetLegendTextEventArgs e);

	public class GetAxisLabelEventArgs : EventArgs
	{
		public GetAxisLabelEventArgs(string labelText)
		{
			LabelText = labelText;
		}

		public string LabelText { get; set; }
	}

	public class GetLegendTextEventArgs : EventArgs
	{
		public GetLegendTextEventArgs(int index, string text)
		{
			Index = index;
			Text = text;
		}

		public int Index { get; private set; }
		public string Text { get; set; }
	}

	public enum LegendStyles { Auto, Series, Values, LastValues }

	public enum PanelMarginUnits { Percent, Pixels }

	#region Appearance settings

	/// <summary>
	/// This stub stores these settings, but its painting never reads them and always draws flat in
	/// 2D. TeeChart draws the chart in 3D while View3D is true.
	/// </summary>
	public class Aspect
	{
		public bool View3D { get; set; } = true;
		public double ZOffset { get; set; }
		public int Elevation { get; set; } = 345;
		public double ElevationFloat { get; set; } = 345;
		public bool Orthogonal { get; set; } = true;
		public int Perspective { get; set; } = 15;
		public int Rotation { get; set; } = 345;
		public double RotationFloat { get; set; } = 345;
		public int Zoom { get; set; } = 100;
		public double ZoomFloat { get; set; } = 100;
		public bool ZoomText { get; set; } = true;
	}

	public class ChartTitle
	{
		private string[] m_Lines = new string[] { "" };

		public bool Visible { get; set; } = true;
		public ChartFont Font { get; } = new ChartFont();

		public string Text
		{
			get { return string.Join("\n", m_Lines); }
			set { m_Lines = (value ?? "").Split('\n'); }
		}

		public string[] Lines
		{
			get { return m_Lines; }
			set { m_Lines = value ?? new string[] { "" }; }
		}
	}

	public class Shadow
	{
		public bool Visible { get; set; } = true;
	}

	public class LegendTitle
	{
		public bool Visible { get; set; }
	}

	public class LegendSymbol
	{
		public bool Visible { get; set; } = true;
	}

	public class Legend
	{
		public bool Visible { get; set; } = true;
		/// <summary>
		/// In this stub, Shadow, Title and LegendStyle are stored but never read by the drawing
		/// code. The legend always has one row for each active series that has ShowInLegend set,
		/// and it sits to the right of the axes. TeeChart's Values style lists the points of a
		/// series instead.
		/// </summary>
		public LegendStyles LegendStyle { get; set; } = LegendStyles.Auto;
		public bool Transparent { get; set; }
		public ChartFont Font { get; } = new ChartFont();
		public int HorizMargin { get; set; }
		public Shadow Shadow { get; } = new Shadow();
		public LegendTitle Title { get; } = new LegendTitle();
		public LegendSymbol Symbol { get; } = new LegendSymbol();
	}

	public class Bevel
	{
		public int Width { get; set; } = 1;
	}

	/// <summary>
	/// In this stub only the brush and the margins take effect. The bevel and the image mode are
	/// stored but never painted, whereas TeeChart draws the panel's bevel around the chart.
	/// </summary>
	public class ChartPanel
	{
		public ChartBrush Brush { get; } = new ChartBrush(Color.White);
		public Bevel Bevel { get; } = new Bevel();
		public int BevelWidth { get; set; } = 1;
		public ImageMode ImageMode { get; set; } = ImageMode.Normal;
		public double MarginLeft { get; set; } = 3;
		public double MarginTop { get; set; } = 4;
		public double MarginRight { get; set; } = 3;
		public double MarginBottom { get; set; } = 4;
		public PanelMarginUnits MarginUnits { get; set; } = PanelMarginUnits.Percent;
	}

	public class Wall
	{
		public bool Visible { get; set; } = true;
		public ChartBrush Brush { get; } = new ChartBrush(Color.White);

		public Color Color
		{
			get { return Brush.Color; }
			set { Brush.Color = value; }
		}
	}

	public class Walls
	{
		public bool Visible { get; set; } = true;
		public Wall Back { get; } = new Wall();
	}

	public class ChartZoom
	{
		/// <summary>Mouse zoom by the chart itself is not provided; callers zoom through the axes.</summary>
		public bool Allow { get; set; } = true;
	}

	/// <summary>
	/// This stub's control does no mouse panning, so this button setting has no effect. TeeChart
	/// scrolls the axes while the chart is dragged with this button.
	/// </summary>
	public class ChartPanning
	{
		public MouseButtons MouseButton { get; set; } = MouseButtons.Right;
	}

	#endregion

	/// <summary>The chart's series, in drawing (and legend) order; a series is held once.</summary>
	public class SeriesCollection : IEnumerable<Series>
	{
		private readonly List<Series> m_List = new List<Series>();
		private readonly Chart m_Chart;

		internal SeriesCollection(Chart chart)
		{
			m_Chart = chart;
		}

		public Series Add(Series s)
		{
			if (s != null && !m_List.Contains(s))
			{
				m_List.Add(s);
				s.m_Chart = m_Chart;
				m_Chart.RequestRepaint();
			}
			return s;
		}

		public int Count
		{
			get { return m_List.Count; }
		}

		public Series this[int index]
		{
			get { return m_List[index]; }
		}

		public IEnumerator<Series> GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_List.GetEnumerator();
		}
	}

	/// <summary>The drawing model behind a TChart.</summary>
	public class Chart
	{
		private readonly TChart m_Parent;
		private readonly Graphics3D m_G3D;
		private Rectangle m_rBounds;
		private Rectangle m_rChart;
		private Size m_szLaidOut = Size.Empty;
		internal readonly List<Tools.Tool> m_Tools = new List<Tools.Tool>();

		internal Chart(TChart parent)
		{
			m_Parent = parent;
			m_G3D = new Graphics3D(this);
			Axes = new Axes(this);
			Series = new SeriesCollection(this);
		}

		public Axes Axes { get; private set; }
		internal SeriesCollection Series { get; private set; }
		internal Aspect Aspect { get; } = new Aspect();
		internal ChartTitle Header { get; } = new ChartTitle();
		internal Legend Legend { get; } = new Legend();
		internal ChartPanel Panel { get; } = new ChartPanel();
		internal Walls Walls { get; } = new Walls();

		public Graphics3D Graphics3D
		{
			get { return m_G3D; }
		}

		/// <summary>The whole chart area, in control pixels.</summary>
		public Rectangle ChartBounds
		{
			get { return new Rectangle(0, 0, Width, Height); }
		}

		public int Width
		{
			get { return m_Parent.Width; }
		}

		public int Height
		{
			get { return m_Parent.Height; }
		}

		internal TChart Parent
		{
			get { return m_Parent; }
		}

		internal IEnumerable<Series> SeriesList
		{
			get { return Series; }
		}

		/// <summary>The axes rectangle of the last paint (laid out now if the size changed since).</summary>
		internal Rectangle ChartRect
		{
			get
			{
				if (m_szLaidOut != m_Parent.Size)
				{
					using (Bitmap bmp = new Bitmap(1, 1))
					using (Graphics g = Graphics.FromImage(bmp))
						CalcLayout(g, ChartBounds);
				}
				return m_rChart;
			}
		}

		internal void RequestRepaint()
		{
			m_Parent.RequestRepaint();
		}

		internal void OnGetAxisLabel(Axis axis, GetAxisLabelEventArgs e)
		{
			m_Parent.RaiseGetAxisLabel(axis, e);
		}

		private List<Series> LegendItems()
		{
			List<Series> items = new List<Series>();
			foreach (Series s in Series)
				if (s.Active && s.ShowInLegend)
					items.Add(s);
			return items;
		}

		private List<string> LegendTexts(List<Series> items)
		{
			List<string> texts = new List<string>();
			for (int i = 0; i < items.Count; i++)
			{
				GetLegendTextEventArgs e = new GetLegendTextEventArgs(i, items[i].Title);
				m_Parent.RaiseGetLegendText(e);
				texts.Add(e.Text ?? "");
			}
			return texts;
		}

		private bool HeaderShown
		{
			get { return Header.Visible && Header.Text.Trim().Length > 0; }
		}

		/// <summary>Works out the axes rectangle inside the bounds.</summary>
		private void CalcLayout(Graphics g, Rectangle bounds)
		{
			m_rBounds = bounds;
			m_szLaidOut = bounds.Size;
			Rectangle r = bounds;
			if (Panel.MarginUnits == PanelMarginUnits.Pixels)
				r = Rectangle.FromLTRB(r.Left + (int)Panel.MarginLeft, r.Top + (int)Panel.MarginTop,
					r.Right - (int)Panel.MarginRight, r.Bottom - (int)Panel.MarginBottom);
			else
				r = Rectangle.FromLTRB(r.Left + (int)(bounds.Width * Panel.MarginLeft / 100), r.Top + (int)(bounds.Height * Panel.MarginTop / 100),
					r.Right - (int)(bounds.Width * Panel.MarginRight / 100), r.Bottom - (int)(bounds.Height * Panel.MarginBottom / 100));

			if (HeaderShown)
				using (Font f = Header.Font.MakeFont())
					r = Rectangle.FromLTRB(r.Left, r.Top + (int)Math.Ceiling(f.GetHeight(g) * Header.Lines.Length) + 4, r.Right, r.Bottom);

			if (Legend.Visible)
			{
				List<Series> items = LegendItems();
				if (items.Count > 0)
					r = Rectangle.FromLTRB(r.Left, r.Top, r.Right - LegendSize(g, LegendTexts(items)).Width - 8, r.Bottom);
			}

			// The axis sizes depend on the labels, which depend on the axis lengths: two passes.
			Rectangle outer = r;
			for (int pass = 0; pass < 2; pass++)
			{
				m_rChart = r;
				int l = Axes.Left.IsDrawn() ? Axes.Left.MeasureSize(g) : 0;
				int rt = Axes.Right.IsDrawn() ? Axes.Right.MeasureSize(g) : 0;
				int b = Axes.Bottom.IsDrawn() ? Axes.Bottom.MeasureSize(g) : 0;
				int t = Axes.Top.IsDrawn() ? Axes.Top.MeasureSize(g) : 0;
				r = Rectangle.FromLTRB(outer.Left + l, outer.Top + t, outer.Right - rt, outer.Bottom - b);
				if (r.Width < 1) r.Width = 1;
				if (r.Height < 1) r.Height = 1;
			}
			m_rChart = r;
		}

		private Size LegendSize(Graphics g, List<string> texts)
		{
			using (Font f = Legend.Font.MakeFont())
			{
				float w = 0;
				foreach (string s in texts)
					w = Math.Max(w, g.MeasureString(s, f).Width);
				int rowH = (int)Math.Ceiling(f.GetHeight(g)) + 2;
				int sym = Legend.Symbol.Visible ? 24 : 0;
				return new Size((int)Math.Ceiling(w) + sym + 8 + Legend.HorizMargin, rowH * texts.Count + 6);
			}
		}

		private void DrawLegend(Graphics g)
		{
			List<Series> items = LegendItems();
			if (items.Count == 0)
				return;
			List<string> texts = LegendTexts(items);
			Size sz = LegendSize(g, texts);
			Rectangle box = new Rectangle(m_rChart.Right + (Axes.Right.IsDrawn() ? Axes.Right.MeasureSize(g) : 0) + 4, m_rChart.Top, sz.Width, sz.Height);
			if (!Legend.Transparent)
			{
				g.FillRectangle(Brushes.White, box);
				g.DrawRectangle(Pens.Black, box);
			}
			using (Font f = Legend.Font.MakeFont())
			using (Brush tb = new SolidBrush(Legend.Font.Color))
			{
				int rowH = (int)Math.Ceiling(f.GetHeight(g)) + 2;
				for (int i = 0; i < items.Count; i++)
				{
					int y = box.Top + 3 + i * rowH;
					int x = box.Left + 4;
					if (Legend.Symbol.Visible)
					{
						using (Pen p = new Pen(items[i].Color, 2))
							g.DrawLine(p, x, y + rowH / 2, x + 18, y + rowH / 2);
						Line line = items[i] as Line;
						if (line != null && line.Pointer.Visible)
						{
							Color c = line.Pointer.Color.IsEmpty ? line.Color : line.Pointer.Color;
							using (SolidBrush b = new SolidBrush(c))
							using (Pen o = new Pen(line.Pointer.Pen.Color))
							using (Pen st = new Pen(c))
								Line.DrawPointer(g, b, line.Pointer.Pen.Visible ? o : null, st, line.Pointer.Style, x + 9, y + rowH / 2f, 3, 3);
						}
						x += 24;
					}
					g.DrawString(texts[i], f, tb, x, y);
				}
			}
		}

		private void DrawHeader(Graphics g)
		{
			using (Font f = Header.Font.MakeFont())
			using (Brush b = new SolidBrush(Header.Font.Color))
			{
				string s = Header.Text;
				SizeF sz = g.MeasureString(s, f);
				float top = m_rBounds.Top + (Panel.MarginUnits == PanelMarginUnits.Pixels ? (float)Panel.MarginTop : (float)(m_rBounds.Height * Panel.MarginTop / 100));
				g.DrawString(s, f, b, m_rBounds.Left + (m_rBounds.Width - sz.Width) / 2, top);
			}
		}

		/// <summary>Paints the whole chart into g over bounds.</summary>
		internal void Render(Graphics g, Rectangle bounds)
		{
			m_G3D.Graphics = g;
			m_G3D.Reset();
			try
			{
				if (Panel.Brush.CanFill)
					using (Brush b = Panel.Brush.MakeBrush())
						g.FillRectangle(b, bounds);

				m_Parent.RaiseBeforeDraw(m_G3D);
				g.ResetClip();
				m_G3D.Reset();

				Axes.Bottom.AdjustAutomatic();
				Axes.Top.AdjustAutomatic();
				Axes.Left.AdjustAutomatic();
				Axes.Right.AdjustAutomatic();
				CalcLayout(g, bounds);

				bool bAxesSeries = false;
				foreach (Series s in Series)
					if (s.Active && s.UsesAxes)
						bAxesSeries = true;

				if (bAxesSeries && Walls.Visible && Walls.Back.Visible && Walls.Back.Brush.CanFill)
					using (Brush b = Walls.Back.Brush.MakeBrush())
						g.FillRectangle(b, m_rChart);

				if (bAxesSeries && Axes.Visible)
				{
					g.SetClip(m_rChart);
					foreach (Axis a in new Axis[] { Axes.Left, Axes.Right, Axes.Bottom, Axes.Top })
						if (a.IsDrawn())
							a.DrawGrid(g);
					g.ResetClip();
				}

				g.SetClip(Rectangle.Inflate(m_rChart, 1, 1));
				foreach (Series s in Series)
					if (s.Active)
						s.Draw(g, this, m_rChart);
				g.ResetClip();

				foreach (Axis a in new Axis[] { Axes.Left, Axes.Right, Axes.Bottom, Axes.Top })
					if (a.IsDrawn())
						a.Draw(g);

				g.SetClip(m_rChart);
				foreach (Tools.Tool t in m_Tools)
					if (t.Active)
						t.Draw(g);
				g.ResetClip();

				if (Legend.Visible)
					DrawLegend(g);
				if (HeaderShown)
					DrawHeader(g);

				m_G3D.Reset();
				m_Parent.RaiseAfterDraw(m_G3D);
			}
			finally
			{
				g.ResetClip();
				m_G3D.Graphics = null;
			}
		}
	}

	/// <summary>The chart control.</summary>
	public class TChart : Control
	{
		private readonly Chart m_Chart;
		private bool m_bPainting;
		private bool m_bRepaintAfterPaint;

		public TChart()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.Selectable, true);
			m_Chart = new Chart(this);
			Export = new Steema.TeeChart.Export.ChartExport(this);
			Size = new Size(400, 250);
		}

		public event PaintChartEventHandler BeforeDraw;
		public event PaintChartEventHandler AfterDraw;
		public event GetAxisLabelEventHandler GetAxisLabel;
		public event GetLegendTextEventHandler GetLegendText;

		public Chart Chart
		{
			get { return m_Chart; }
		}

		public Axes Axes
		{
			get { return m_Chart.Axes; }
		}

		public SeriesCollection Series
		{
			get { return m_Chart.Series; }
		}

		public Graphics3D Graphics3D
		{
			get { return m_Chart.Graphics3D; }
		}

		public Aspect Aspect
		{
			get { return m_Chart.Aspect; }
		}

		public ChartTitle Header
		{
			get { return m_Chart.Header; }
		}

		public Legend Legend
		{
			get { return m_Chart.Legend; }
		}

		public ChartPanel Panel
		{
			get { return m_Chart.Panel; }
		}

		public Walls Walls
		{
			get { return m_Chart.Walls; }
		}

		public ChartZoom Zoom { get; } = new ChartZoom();
		public ChartPanning Panning { get; } = new ChartPanning();
		public Steema.TeeChart.Export.ChartExport Export { get; private set; }

		private bool m_bAutoRepaint = true;

		/// <summary>When false, changes to series and axes do not repaint the chart by themselves.</summary>
		public bool AutoRepaint
		{
			get { return m_bAutoRepaint; }
			set
			{
				bool bWas = m_bAutoRepaint;
				m_bAutoRepaint = value;
				if (value && !bWas)
					RequestRepaint();
			}
		}

		internal void RequestRepaint()
		{
			if (!m_bAutoRepaint || m_bPainting || !IsHandleCreated || IsDisposed)
				return;
			if (InvokeRequired)
				BeginInvoke(new MethodInvoker(Invalidate));
			else
				Invalidate();
		}

		internal void RaiseBeforeDraw(Graphics3D g)
		{
			if (BeforeDraw != null)
				BeforeDraw(this, g);
		}

		internal void RaiseAfterDraw(Graphics3D g)
		{
			if (AfterDraw != null)
				AfterDraw(this, g);
		}

		internal void RaiseGetAxisLabel(Axis axis, GetAxisLabelEventArgs e)
		{
			if (GetAxisLabel != null)
				GetAxisLabel(axis, e);
		}

		internal void RaiseGetLegendText(GetLegendTextEventArgs e)
		{
			if (GetLegendText != null)
				GetLegendText(this, e);
		}

		/// <summary>Draws the chart into a new bitmap of the control's size.</summary>
		internal Bitmap Picture()
		{
			Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(BackColor.A == 255 ? BackColor : Color.White);
				PaintChart(g);
			}
			return bmp;
		}

		private void PaintChart(Graphics g)
		{
			bool bWas = m_bPainting;
			m_bPainting = true;
			try
			{
				m_Chart.Render(g, new Rectangle(0, 0, Width, Height));
			}
			finally
			{
				m_bPainting = bWas;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			m_bRepaintAfterPaint = false;
			PaintChart(e.Graphics);
			base.OnPaint(e);
			// A Refresh asked for while painting is done as a fresh paint afterwards.
			if (m_bRepaintAfterPaint)
			{
				m_bRepaintAfterPaint = false;
				Invalidate();
			}
		}

		public override void Refresh()
		{
			if (m_bPainting)
			{
				m_bRepaintAfterPaint = true;
				return;
			}
			base.Refresh();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (CanFocus && !Focused)
				Focus();
			foreach (Tools.Tool t in m_Chart.m_Tools.ToArray())
				if (t.Active)
					t.MouseDown(e);
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			foreach (Tools.Tool t in m_Chart.m_Tools.ToArray())
				if (t.Active)
					t.MouseMove(e);
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			foreach (Tools.Tool t in m_Chart.m_Tools.ToArray())
				if (t.Active)
					t.MouseUp(e);
			base.OnMouseUp(e);
		}
	}
}
