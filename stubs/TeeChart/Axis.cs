// Stand-in for Steema TeeChart (Steema.TeeChart.Axis): axis ranges, the value<->pixel mapping
// (linear or log10, plain or inverted) inside the chart's axes rectangle, ticks, labels and grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	/// <summary>
	/// Models a chart's four axes: Axes makes bottom and top horizontal and left and right
	/// vertical, with top and right drawn on the far side of the chart's axes rectangle. Each axis
	/// maps values to pixels linearly, in log10 units for a log axis, between that rectangle's
	/// edges less MinimumOffset and MaximumOffset, with the ends swapped when Inverted. Until
	/// Minimum, Maximum or SetMinMax is set, AdjustAutomatic takes the range from the active series
	/// on the axis. CalcTicks picks label values (steps of 1, 2 or 5 times a power of ten sized to
	/// fit the labels, or decades on a log axis), and MeasureSize, DrawGrid and Draw lay out and
	/// paint ticks, labels, grid and title from them, each label's text passing through the chart's
	/// GetAxisLabel handlers.
	/// </summary>
	public class AxisLabels
	{
		public ChartFont Font { get; } = new ChartFont();
		public bool Visible { get; set; } = true;
		/// <summary>
		/// This stub stores the flag but never reads it, so labels are drawn as plain formatted
		/// numbers; TeeChart draws the exponent of such labels as a superscript.
		/// </summary>
		public bool Exponent { get; set; }
		/// <summary>A .NET numeric format for the label values.</summary>
		public string ValueFormat { get; set; } = "#,##0.###";
	}

	public class AxisTitle
	{
		private string[] m_Lines = new string[] { "" };

		public ChartFont Font { get; } = new ChartFont();
		public bool Visible { get; set; } = true;

		public string Text
		{
			get { return string.Join("\n", m_Lines); }
			set { m_Lines = (value ?? "").Split('\n'); }
		}

		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}

		public string[] Lines
		{
			get { return m_Lines; }
			set { m_Lines = value ?? new string[] { "" }; }
		}
	}

	public class Axes
	{
		internal Axes(Chart chart)
		{
			Bottom = new Axis(chart, true, false);
			Top = new Axis(chart, true, true);
			Left = new Axis(chart, false, false);
			Right = new Axis(chart, false, true);
		}

		public Axis Bottom { get; private set; }
		public Axis Top { get; private set; }
		public Axis Left { get; private set; }
		public Axis Right { get; private set; }
		public bool Visible { get; set; } = true;
	}

	public class Axis
	{
		private const int TickLength = 4;
		private readonly Chart m_Chart;
		private readonly bool m_bHorizontal;
		private readonly bool m_bOtherSide;
		private double m_dMin;
		private double m_dMax;
		private bool m_bAutomatic = true;
		private bool m_bLogarithmic;
		private bool m_bInverted;

		internal Axis(Chart chart, bool bHorizontal, bool bOtherSide)
		{
			m_Chart = chart;
			m_bHorizontal = bHorizontal;
			m_bOtherSide = bOtherSide;
			Grid.Color = Color.Gray;
			Grid.Style = DashStyle.Dot;
			MinorGrid.Color = Color.Gray;
			MinorGrid.Style = DashStyle.Dot;
			MinorGrid.Visible = false;
		}

		public Chart Chart
		{
			get { return m_Chart; }
		}

		public bool Visible { get; set; } = true;
		public AxisLabels Labels { get; } = new AxisLabels();
		public AxisTitle Title { get; } = new AxisTitle();
		public ChartPen Grid { get; } = new ChartPen(Color.Gray);
		public ChartPen MinorGrid { get; } = new ChartPen(Color.Gray);
		public ChartPen Ticks { get; } = new ChartPen(Color.DarkGray);
		public ChartPen MinorTicks { get; } = new ChartPen(Color.DarkGray);
		public ChartPen AxisPen { get; } = new ChartPen(Color.Black);
		/// <summary>Smallest step between labels (0: any).</summary>
		public double Increment { get; set; }
		public double MinAxisIncrement { get; set; }
		/// <summary>Pixels kept free between the axis ends and the mapped range.</summary>
		public int MinimumOffset { get; set; }
		public int MaximumOffset { get; set; }

		public double Minimum
		{
			get { return m_dMin; }
			set
			{
				m_dMin = value;
				m_bAutomatic = false;
				m_Chart.RequestRepaint();
			}
		}

		public double Maximum
		{
			get { return m_dMax; }
			set
			{
				m_dMax = value;
				m_bAutomatic = false;
				m_Chart.RequestRepaint();
			}
		}

		public bool Logarithmic
		{
			get { return m_bLogarithmic; }
			set
			{
				m_bLogarithmic = value;
				m_Chart.RequestRepaint();
			}
		}

		public bool Inverted
		{
			get { return m_bInverted; }
			set
			{
				m_bInverted = value;
				m_Chart.RequestRepaint();
			}
		}

		/// <summary>Sets the range (swapped when given high to low) and stops automatic scaling.</summary>
		public void SetMinMax(double min, double max)
		{
			if (min > max)
			{
				double t = min;
				min = max;
				max = t;
			}
			m_dMin = min;
			m_dMax = max;
			m_bAutomatic = false;
			m_Chart.RequestRepaint();
		}

		internal bool Horizontal
		{
			get { return m_bHorizontal; }
		}

		#region Mapping

		/// <summary>Start (minimum side) and end (maximum side) pixels of the mapped range.</summary>
		private void Span(out double start, out double end)
		{
			Rectangle r = m_Chart.ChartRect;
			if (m_bHorizontal)
			{
				start = r.Left + MinimumOffset;
				end = r.Right - MaximumOffset;
			}
			else
			{
				start = r.Bottom - MinimumOffset;
				end = r.Top + MaximumOffset;
			}
			if (m_bInverted)
			{
				double t = start;
				start = end;
				end = t;
			}
		}

		/// <summary>The range in mapping units (log10 of the values for a log axis).</summary>
		private void Range(out double lo, out double hi)
		{
			if (!m_bLogarithmic)
			{
				lo = m_dMin;
				hi = m_dMax;
				return;
			}
			// A log axis needs a positive range; a bound at or below zero is replaced.
			hi = m_dMax > 0 ? Math.Log10(m_dMax) : 0.0;
			lo = m_dMin > 0 ? Math.Log10(m_dMin) : hi - 1.0;
		}

		internal double ToUnits(double value)
		{
			if (!m_bLogarithmic)
				return value;
			return value > 0 ? Math.Log10(value) : double.NegativeInfinity;
		}

		/// <summary>Pixel position of a value, unrounded.</summary>
		internal double CalcPos(double value)
		{
			double start, end, lo, hi;
			Span(out start, out end);
			Range(out lo, out hi);
			if (hi == lo)
				return (start + end) / 2.0;
			double u = ToUnits(value);
			if (double.IsNegativeInfinity(u))
				return start - (end - start) * 1000.0;
			return start + (u - lo) / (hi - lo) * (end - start);
		}

		private static int ToPixel(double d)
		{
			if (double.IsNaN(d))
				return 0;
			if (d > 1e9) return 1000000000;
			if (d < -1e9) return -1000000000;
			return (int)Math.Round(d);
		}

		public int CalcPosValue(double value)
		{
			return ToPixel(CalcPos(value));
		}

		public int CalcXPosValue(double value)
		{
			return ToPixel(CalcPos(value));
		}

		public int CalcYPosValue(double value)
		{
			return ToPixel(CalcPos(value));
		}

		/// <summary>The axis value at a pixel position.</summary>
		public double CalcPosPoint(int pixel)
		{
			double start, end, lo, hi;
			Span(out start, out end);
			Range(out lo, out hi);
			if (end == start)
				return m_bLogarithmic ? Math.Pow(10, lo) : lo;
			double u = lo + (pixel - start) / (end - start) * (hi - lo);
			return m_bLogarithmic ? Math.Pow(10, u) : u;
		}

		#endregion

		#region Automatic range

		internal bool IsUsedBy(Series s)
		{
			if (!s.Active || !s.UsesAxes)
				return false;
			if (m_bHorizontal)
				return !m_bOtherSide;
			if (s.VertAxis == VerticalAxis.Both)
				return true;
			return (s.VertAxis == VerticalAxis.Right) == m_bOtherSide;
		}

		internal bool IsUsed()
		{
			foreach (Series s in m_Chart.SeriesList)
				if (IsUsedBy(s))
					return true;
			return false;
		}

		/// <summary>While automatic, takes the range of the active series on this axis.</summary>
		internal void AdjustAutomatic()
		{
			if (!m_bAutomatic)
				return;
			double lo = double.NaN, hi = double.NaN;
			foreach (Series s in m_Chart.SeriesList)
			{
				if (!IsUsedBy(s) || s.Count == 0)
					continue;
				ValueList v = m_bHorizontal ? s.XValues : s.YValues;
				double a = m_bLogarithmic ? v.MinPositive() : v.Min();
				double b = v.Max();
				if (double.IsNaN(a))
					continue;
				if (double.IsNaN(lo) || a < lo) lo = a;
				if (double.IsNaN(hi) || b > hi) hi = b;
			}
			if (!double.IsNaN(lo))
			{
				m_dMin = lo;
				m_dMax = hi;
			}
		}

		#endregion

		#region Ticks and labels

		internal bool IsDrawn()
		{
			return m_Chart.Axes.Visible && Visible && IsUsed();
		}

		private double Length()
		{
			double start, end;
			Span(out start, out end);
			return Math.Abs(end - start);
		}

		/// <summary>Label values inside the range, and the minor values between them.</summary>
		internal List<double> CalcTicks(Graphics g, Font f, List<double> minor)
		{
			List<double> ticks = new List<double>();
			double lo = Math.Min(m_dMin, m_dMax), hi = Math.Max(m_dMin, m_dMax);
			double len = Math.Max(1.0, Length());

			if (m_bLogarithmic)
			{
				double llo, lhi;
				Range(out llo, out lhi);
				if (double.IsNaN(llo) || double.IsNaN(lhi) || double.IsInfinity(llo) || double.IsInfinity(lhi) || lhi - llo > 600)
					return ticks;
				int first = (int)Math.Floor(llo + 1e-9), last = (int)Math.Ceiling(lhi - 1e-9);
				if (last - first > 600)
					return ticks;
				double spacing = m_bHorizontal ? 60.0 : f.GetHeight(g) * 2.0;
				int decades = Math.Max(1, last - first);
				int step = Math.Max(1, (int)Math.Ceiling(decades / Math.Max(1.0, len / spacing)));
				double rlo = Math.Pow(10, llo) * (1 - 1e-9), rhi = Math.Pow(10, lhi) * (1 + 1e-9);
				for (int k = first; k <= last; k++)
				{
					double dec = Math.Pow(10, k);
					if (k % step == 0 && dec >= rlo && dec <= rhi)
						ticks.Add(dec);
					for (int m = 2; m <= 9; m++)
					{
						double d = m * dec;
						if (d >= rlo && d <= rhi)
						{
							// Under two decades the in-between values get labels too.
							if (decades <= 1)
								ticks.Add(d);
							else if (minor != null)
								minor.Add(d);
						}
					}
				}
				ticks.Sort();
				return ticks;
			}

			double range = hi - lo;
			if (range <= 0 || double.IsInfinity(range) || double.IsNaN(range))
			{
				if (!double.IsNaN(lo) && !double.IsInfinity(lo))
					ticks.Add(lo);
				return ticks;
			}
			double labelSize;
			if (m_bHorizontal)
			{
				float w1 = g.MeasureString(LabelText(lo), f).Width;
				float w2 = g.MeasureString(LabelText(hi), f).Width;
				labelSize = Math.Max(w1, w2) + 12;
			}
			else
				labelSize = f.GetHeight(g) * 2.0;
			// The labels of a finer step can be wider than those of the range ends, so the
			// step grows until the widest label fits.
			for (int pass = 0; pass < 4; pass++)
			{
				double count = Math.Max(1.0, Math.Floor(len / labelSize));
				double stepSize = NiceStep(range / count);
				stepSize = Math.Max(stepSize, Math.Max(Increment, MinAxisIncrement));
				if (stepSize <= 0 || range / stepSize > 1000)
					return ticks;
				ticks.Clear();
				double firstTick = Math.Ceiling(lo / stepSize - 1e-9) * stepSize;
				for (int i = 0; i < 1000; i++)
				{
					double d = firstTick + i * stepSize;
					if (d > hi + stepSize * 1e-9)
						break;
					if (Math.Abs(d) < stepSize * 1e-9)
						d = 0.0;
					ticks.Add(d);
				}
				if (!m_bHorizontal)
					break;
				float widest = 0;
				foreach (double d in ticks)
					widest = Math.Max(widest, g.MeasureString(LabelText(d), f).Width);
				if ((widest + 12) * ticks.Count <= len + widest || widest + 12 <= labelSize)
					break;
				labelSize = widest + 12;
			}
			return ticks;
		}

		private static double NiceStep(double raw)
		{
			if (raw <= 0 || double.IsNaN(raw) || double.IsInfinity(raw))
				return 0;
			double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			double n = raw / mag;
			double nice = n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10;
			return nice * mag;
		}

		private string FormatValue(double d)
		{
			try
			{
				return d.ToString(string.IsNullOrEmpty(Labels.ValueFormat) ? "G" : Labels.ValueFormat);
			}
			catch (FormatException)
			{
				return d.ToString("G");
			}
		}

		/// <summary>Label text, after the chart's GetAxisLabel handlers.</summary>
		internal string LabelText(double d)
		{
			GetAxisLabelEventArgs e = new GetAxisLabelEventArgs(FormatValue(d));
			m_Chart.OnGetAxisLabel(this, e);
			return e.LabelText;
		}

		#endregion

		#region Layout and drawing

		/// <summary>Pixels the axis needs outside the axes rectangle (ticks, labels, title).</summary>
		internal int MeasureSize(Graphics g)
		{
			int size = TickLength + 2;
			if (Labels.Visible)
			{
				using (Font f = Labels.Font.MakeFont())
				{
					if (m_bHorizontal)
						size += (int)Math.Ceiling(f.GetHeight(g));
					else
					{
						float w = 0;
						foreach (double d in CalcTicks(g, f, null))
							w = Math.Max(w, g.MeasureString(LabelText(d), f).Width);
						size += (int)Math.Ceiling(w);
					}
				}
			}
			if (Title.Visible && Title.Text.Trim().Length > 0)
				using (Font f = Title.Font.MakeFont())
					size += (int)Math.Ceiling(f.GetHeight(g) * Title.Lines.Length) + 4;
			return size;
		}

		private float Position()
		{
			Rectangle r = m_Chart.ChartRect;
			if (m_bHorizontal)
				return m_bOtherSide ? r.Top : r.Bottom;
			return m_bOtherSide ? r.Right : r.Left;
		}

		internal void DrawGrid(Graphics g)
		{
			if (!Grid.CanDraw && !MinorGrid.CanDraw)
				return;
			Rectangle r = m_Chart.ChartRect;
			List<double> minor = new List<double>();
			using (Font f = Labels.Font.MakeFont())
			{
				List<double> ticks = CalcTicks(g, f, minor);
				if (MinorGrid.CanDraw)
					using (Pen p = MinorGrid.MakePen())
						foreach (double d in minor)
							GridLine(g, p, r, (float)CalcPos(d));
				if (Grid.CanDraw)
					using (Pen p = Grid.MakePen())
						foreach (double d in ticks)
							GridLine(g, p, r, (float)CalcPos(d));
			}
		}

		private void GridLine(Graphics g, Pen p, Rectangle r, float pos)
		{
			if (m_bHorizontal)
			{
				if (pos > r.Left && pos < r.Right)
					g.DrawLine(p, pos, r.Top, pos, r.Bottom);
			}
			else if (pos > r.Top && pos < r.Bottom)
				g.DrawLine(p, r.Left, pos, r.Right, pos);
		}

		internal void Draw(Graphics g)
		{
			Rectangle r = m_Chart.ChartRect;
			float at = Position();
			// Direction away from the axes rectangle: bottom down, top up, left leftwards, right rightwards.
			float dir = m_bHorizontal ? (m_bOtherSide ? -1 : 1) : (m_bOtherSide ? 1 : -1);

			if (AxisPen.CanDraw)
				using (Pen p = AxisPen.MakePen())
				{
					if (m_bHorizontal)
						g.DrawLine(p, r.Left, at, r.Right, at);
					else
						g.DrawLine(p, at, r.Top, at, r.Bottom);
				}

			float outer = at + dir * (TickLength + 2);
			using (Font f = Labels.Font.MakeFont())
			using (Brush lb = new SolidBrush(Labels.Font.Color))
			using (Pen tp = Ticks.MakePen())
			{
				float labelExtent = 0;
				foreach (double d in CalcTicks(g, f, null))
				{
					float pos = (float)CalcPos(d);
					if (m_bHorizontal ? (pos < r.Left - 1 || pos > r.Right + 1) : (pos < r.Top - 1 || pos > r.Bottom + 1))
						continue;
					if (Ticks.CanDraw)
					{
						if (m_bHorizontal)
							g.DrawLine(tp, pos, at, pos, at + dir * TickLength);
						else
							g.DrawLine(tp, at, pos, at + dir * TickLength, pos);
					}
					if (!Labels.Visible)
						continue;
					string s = LabelText(d);
					SizeF sz = g.MeasureString(s, f);
					float x, y;
					if (m_bHorizontal)
					{
						x = pos - sz.Width / 2;
						y = dir > 0 ? outer : outer - sz.Height;
						labelExtent = Math.Max(labelExtent, sz.Height);
					}
					else
					{
						x = dir > 0 ? outer : outer - sz.Width;
						y = pos - sz.Height / 2;
						labelExtent = Math.Max(labelExtent, sz.Width);
					}
					g.DrawString(s, f, lb, x, y);
				}

				if (Title.Visible && Title.Text.Trim().Length > 0)
					DrawTitle(g, r, outer + dir * (labelExtent + 2), dir);
			}
		}

		private void DrawTitle(Graphics g, Rectangle r, float at, float dir)
		{
			using (Font f = Title.Font.MakeFont())
			using (Brush b = new SolidBrush(Title.Font.Color))
			{
				string s = Title.Text;
				SizeF sz = g.MeasureString(s, f);
				if (m_bHorizontal)
				{
					float x = (r.Left + r.Right) / 2f - sz.Width / 2;
					float y = dir > 0 ? at : at - sz.Height;
					g.DrawString(s, f, b, x, y);
					return;
				}
				GraphicsState st = g.Save();
				float cx = dir > 0 ? at + sz.Height / 2 : at - sz.Height / 2;
				float cy = (r.Top + r.Bottom) / 2f;
				g.TranslateTransform(cx, cy);
				g.RotateTransform(dir > 0 ? 90 : -90);
				g.DrawString(s, f, b, -sz.Width / 2, -sz.Height / 2);
				g.Restore(st);
			}
		}

		#endregion
	}
}
