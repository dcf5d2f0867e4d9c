// Stand-in for Steema TeeChart (Steema.TeeChart.Styles.NumericGauge): a digital read-out that
// shows its Value (in ValueFormat) with Markers[1] as the unit and Markers[2] as the caption.
// Gauges in one chart share its axes rectangle side by side. Pointer/frame settings are kept for
// appearance only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart.Styles
{
	[Serializable]
	public enum GaugePointerStyles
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
		Nothing,
		Hand
	}

	public class GaugeSeriesPointer
	{
		public GaugePointerStyles Style { get; set; } = GaugePointerStyles.Rectangle;
		public ChartBrush Brush { get; } = new ChartBrush(Color.Black);
		public ChartPen Pen { get; } = new ChartPen(Color.Black);
		public int HorizSize { get; set; } = 4;
		public int VertSize { get; set; } = 4;
		public bool Visible { get; set; } = true;
	}

	public class GaugeFrame
	{
		public bool Circled { get; set; }
		public ChartBrush InnerBand { get; } = new ChartBrush(Color.FromArgb(40, 40, 40));
		public ChartBrush MiddleBand { get; } = new ChartBrush(Color.FromArgb(130, 130, 130));
		public ChartBrush OuterBand { get; } = new ChartBrush(Color.FromArgb(40, 40, 40));
	}

	public class NumericGauge : Series
	{
		private double m_dValue;

		public NumericGauge()
		{
			Markers = new List<Annotation>();
			for (int i = 0; i < 3; i++)
				Markers.Add(new Annotation());
		}

		/// <summary>Markers[0] is the value read-out, [1] the unit, [2] the caption.</summary>
		public List<Annotation> Markers { get; private set; }

		public double Value
		{
			get { return m_dValue; }
			set
			{
				m_dValue = value;
				Changed();
			}
		}

		public string ValueFormat { get; set; } = "0.00";
		public double Minimum { get; set; }
		public double Maximum { get; set; } = 100;
		/// <summary>
		/// This stub never fills the gauge face with FaceBrush and paints a fixed near-black face
		/// instead, while TeeChart draws the face with this brush.
		/// </summary>
		public ChartBrush FaceBrush { get; } = new ChartBrush(Color.FromArgb(170, 170, 130));
		public GaugeFrame Frame { get; } = new GaugeFrame();
		public GaugeSeriesPointer GreenLine { get; } = new GaugeSeriesPointer();
		public GaugeSeriesPointer RedLine { get; } = new GaugeSeriesPointer();
		public GaugeSeriesPointer Hand { get; } = new GaugeSeriesPointer();
		public GaugeSeriesPointer Ticks { get; } = new GaugeSeriesPointer();
		public GaugeSeriesPointer MinorTicks { get; } = new GaugeSeriesPointer();
		public double GreenLineStartValue { get; set; }
		public double GreenLineEndValue { get; set; }
		public double RedLineStartValue { get; set; }
		public double RedLineEndValue { get; set; }

		internal override bool UsesAxes
		{
			get { return false; }
		}

		internal override void Draw(Graphics g, Chart chart, Rectangle rect)
		{
			// This gauge's share of the axes rectangle, among the chart's active gauges.
			int n = 0, me = 0;
			foreach (Series s in chart.SeriesList)
				if (s is NumericGauge && s.Active)
				{
					if (s == this) me = n;
					++n;
				}
			if (n == 0)
				return;
			// Only the part of the chart its parent shows is shared out.
			Control parent = chart.Parent.Parent;
			if (parent != null)
			{
				Rectangle shown = Rectangle.Intersect(rect, new Rectangle(-chart.Parent.Left, -chart.Parent.Top, parent.ClientSize.Width, parent.ClientSize.Height));
				if (shown.Width > 0 && shown.Height > 0)
					rect = shown;
			}
			int w = rect.Width / n;
			Rectangle r = new Rectangle(rect.Left + me * w, rect.Top, w, rect.Height);
			r.Inflate(-4, -4);
			if (r.Width < 4 || r.Height < 4)
				return;

			using (Brush b = new SolidBrush(Frame.OuterBand.Color))
				g.FillRectangle(b, r);
			Rectangle face = Rectangle.Inflate(r, -3, -3);
			using (Brush b = new SolidBrush(Color.FromArgb(20, 20, 20)))
				g.FillRectangle(b, face);

			string value;
			try
			{
				value = m_dValue.ToString(ValueFormat);
			}
			catch (FormatException)
			{
				value = m_dValue.ToString("G");
			}

			using (Brush tb = new SolidBrush(Color))
			using (Font caption = new Font(FontFamily.GenericSansSerif, Math.Max(6f, face.Height / 9f)))
			using (Font big = new Font(FontFamily.GenericSansSerif, Math.Max(8f, face.Height / 3.2f), FontStyle.Bold))
			using (Font unit = new Font(FontFamily.GenericSansSerif, Math.Max(7f, face.Height / 5f), FontStyle.Bold))
			{
				g.DrawString(Markers[2].Text ?? "", caption, tb, face.Left + 4, face.Top + 2);
				string u = Markers[1].Text ?? "";
				SizeF su = g.MeasureString(u, unit);
				SizeF sv = g.MeasureString(value, big);
				float right = face.Right - 6;
				float cy = face.Top + face.Height * 0.58f;
				g.DrawString(u, unit, tb, right - su.Width, cy - su.Height / 2);
				g.DrawString(value, big, tb, right - su.Width - 6 - sv.Width, cy - sv.Height / 2);
			}
		}
	}
}
