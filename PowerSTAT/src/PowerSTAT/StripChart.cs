/*
 * Draws a live chart of the device's newest points: potential and current against elapsed time,
 * each with its own vertical scale. The data thread calls AddData after each batch. AddData moves
 * to the UI thread and invalidates the panel, and the panel's Paint handler re-reads up to the
 * last 500 points from the device's data each time, so the form keeps no copy of the points. For
 * each of the three quantities, Paint finds its range, draws ticks and labels, then draws the two
 * traces. SaveToFile and LoadFromFile keep only whether the window is shown, in a "StripChart"
 * section.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace PowerSTAT
{
	/// <summary>
	/// Shows the newest points of the device's experiment against elapsed time: potential on the
	/// left axis, current on the right. Experiment hands it new data with AddData, as it does the
	/// data view, and shows or hides it through the device's StripChartWindowState.
	/// </summary>
	public class StripChart : DockContent
	{
		/// <summary>
		/// How many of the newest points are drawn.
		/// </summary>
		private const int ciPointsShown = 500;

		/// <summary>
		/// This device supplies Data on every paint and holds the StripChartWindowState that is
		/// saved and loaded.
		/// </summary>
		private Device m_Device;
		private ChartPanel pnlChart;

		/// <summary>
		/// A panel that paints without flicker.
		/// </summary>
		private class ChartPanel : Panel
		{
			public ChartPanel()
			{
				// Double buffering, with all painting done in WM_PAINT, stops the flicker of
				// erasing before each redraw. ResizeRedraw repaints the whole panel on resize,
				// because the scaling depends on its size.
				this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			}
		}

		public StripChart(Device d)
		{
			m_Device = d;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.pnlChart = new ChartPanel();
			this.SuspendLayout();
			this.pnlChart.BackColor = Color.White;
			this.pnlChart.Dock = DockStyle.Fill;
			this.pnlChart.Name = "pnlChart";
			this.pnlChart.Paint += new PaintEventHandler(this.pnlChart_Paint);
			this.ClientSize = new Size(550, 300);
			this.Controls.Add(this.pnlChart);
			this.Name = "StripChart";
			this.Text = "Strip Chart";
			this.Load += new EventHandler(this.StripChart_Load);
			this.ResumeLayout(false);
		}

		private void StripChart_Load(object sender, EventArgs e)
		{
			// Like the data view, the window is hidden through the menu rather than closed, so
			// Experiment's reference stays valid.
			this.CloseButtonVisible = false;
		}

		/// <summary>
		/// New points have arrived: redraw. Safe from any thread.
		/// </summary>
		public void AddData()
		{
			try
			{
				// A call made before the handle exists or after disposal is dropped, since
				// BeginInvoke needs a live handle.
				if (this.IsDisposed || !this.IsHandleCreated)
					return;
				// BeginInvoke queues this same method on the UI thread without waiting, so the
				// data thread is not held up. The queued call then goes to the Visible branch, and
				// a hidden chart skips the redraw.
				if (this.InvokeRequired)
					this.BeginInvoke(new MethodInvoker(this.AddData));
				else if (this.Visible)
					this.pnlChart.Invalidate();
			}
			catch (Exception)
			{
			}
		}

		public void SaveToFile(PARFile2 PARFile)
		{
			try
			{
				// If selecting the section fails, it is treated as absent: it is added and then
				// selected.
				try
				{
					PARFile.Tag = "StripChart";
				}
				catch (Exception)
				{
					PARFile.Add("StripChart");
					PARFile.Tag = "StripChart";
				}
				PARFile.SetKeyValue("Show", m_Device.StripChartWindowState.ToString());
			}
			catch (Exception)
			{
			}
		}

		public void LoadFromFile(PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag = "StripChart";
				// A value that Convert.ToBoolean cannot read ends in the catch and leaves the
				// window state as it was.
				m_Device.StripChartWindowState = Convert.ToBoolean(PARFile.GetKeyValue("Show"));
			}
			catch (Exception)
			{
			}
		}

		#region Drawing
		private void pnlChart_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(pnlChart.BackColor);
			// The plot leaves 72 px on each side for the value labels, 28 px at the top for the
			// header and 32 px at the bottom for the time labels. For example, a 550x300 panel
			// gives a 406x240 plot at (72,28).
			Rectangle rcPlot = new Rectangle(72, 28, pnlChart.ClientSize.Width - 144, pnlChart.ClientSize.Height - 60);
			if (rcPlot.Width < 20 || rcPlot.Height < 20)
				return;

			double[] dTime = null;
			double[] dE = null;
			double[] dI = null;
			try
			{
				VersaSTATData data = (m_Device != null) ? m_Device.Data : null;
				int iCount = (data != null) ? data.NumPointsReady : 0;
				if (iCount > 0)
				{
					// With 1200 points ready, iStart is 700 and the last 500 points are read. With
					// 300 ready, all 300 are read, starting at 0.
					int iStart = Math.Max(0, iCount - ciPointsShown);
					dTime = data.GetData("Elapsed Time (s)", iStart, iCount - iStart, false, false, "", false);
					dE = data.GetData("Potential (V)", iStart, iCount - iStart, false, false, "", false);
					dI = data.GetData("Current (A)", iStart, iCount - iStart, false, false, "", false);
				}
			}
			catch (Exception)
			{
				// Any failure while reading shows "No data" instead of letting the exception leave
				// Paint. Nulling dTime alone is enough to reach that branch.
				dTime = null;
			}

			using (Pen penAxis = new Pen(Color.Black))
			{
				g.DrawRectangle(penAxis, rcPlot);
			}
			if (dTime == null || dE == null || dI == null || dTime.Length == 0)
			{
				TextRenderer.DrawText(g, "No data", this.Font, rcPlot, Color.Gray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				return;
			}
			// The three arrays may differ in length, so n is the shortest length, which keeps
			// every index in range for all of them.
			int n = Math.Min(dTime.Length, Math.Min(dE.Length, dI.Length));

			double dTMin, dTMax, dEMin, dEMax, dIMin, dIMax;
			GetRange(dTime, n, out dTMin, out dTMax);
			GetRange(dE, n, out dEMin, out dEMax);
			GetRange(dI, n, out dIMin, out dIMax);

			Color crE = Color.RoyalBlue;
			Color crI = Color.Red;
			DrawTicks(g, rcPlot, dTMin, dTMax, 0, Color.Black);
			DrawTicks(g, rcPlot, dEMin, dEMax, 1, crE);
			DrawTicks(g, rcPlot, dIMin, dIMax, 2, crI);

			g.SmoothingMode = SmoothingMode.AntiAlias;
			// Clipping keeps the wide, antialiased lines inside the frame and off the tick labels.
			g.SetClip(rcPlot);
			DrawTrace(g, rcPlot, dTime, dE, n, dTMin, dTMax, dEMin, dEMax, crE);
			DrawTrace(g, rcPlot, dTime, dI, n, dTMin, dTMax, dIMin, dIMax, crI);
			g.ResetClip();
			g.SmoothingMode = SmoothingMode.Default;

			// The newest values above the plot.
			string strHeader = "E = " + dE[n - 1].ToString("G5", CultureInfo.CurrentCulture) + " V     I = "
				+ dI[n - 1].ToString("G5", CultureInfo.CurrentCulture) + " A     t = "
				+ dTime[n - 1].ToString("G6", CultureInfo.CurrentCulture) + " s";
			// n - 1 is the newest point. Its values are written into the top margin.
			TextRenderer.DrawText(g, strHeader, this.Font, new Rectangle(rcPlot.Left, 4, rcPlot.Width, 20), Color.Black, TextFormatFlags.HorizontalCenter);
			TextRenderer.DrawText(g, "Elapsed Time (s)", this.Font, new Rectangle(rcPlot.Left, rcPlot.Bottom + 16, rcPlot.Width, 16), Color.Black, TextFormatFlags.HorizontalCenter);
			TextRenderer.DrawText(g, "E (V)", this.Font, new Point(4, 4), crE);
			TextRenderer.DrawText(g, "I (A)", this.Font, new Point(rcPlot.Right + 8, 4), crI);
		}

		/// <summary>
		/// The smallest and largest finite value of the first n; a flat or empty set gets a
		/// span around its value so it can be scaled.
		/// </summary>
		private static void GetRange(double[] dValues, int n, out double dMin, out double dMax)
		{
			// The range starts inverted, so the first finite value sets both ends.
			dMin = double.MaxValue;
			dMax = double.MinValue;
			for (int i = 0; i < n; i++)
			{
				double d = dValues[i];
				if (double.IsNaN(d) || double.IsInfinity(d))
					continue;
				if (d < dMin) dMin = d;
				if (d > dMax) dMax = d;
			}
			// dMin > dMax only when no finite value was seen. In that case the range falls back to
			// 0 to 1.
			if (dMin > dMax)
			{
				dMin = 0;
				dMax = 1;
			}
			else if (dMin == dMax)
			{
				// A flat set is widened by 5% of its value on each side: all 2.0 gives 1.9 to 2.1,
				// and all 0 gives -1 to 1. Either way DrawTrace never divides by a zero span.
				double dSpan = (dMin == 0) ? 1 : Math.Abs(dMin) * 0.05;
				dMin -= dSpan;
				dMax += dSpan;
			}
		}

		/// <summary>
		/// Five labelled ticks: iAxis 0 bottom, 1 left, 2 right.
		/// </summary>
		private void DrawTicks(Graphics g, Rectangle rc, double dMin, double dMax, int iAxis, Color cr)
		{
			const int ciTicks = 4;
			using (Pen pen = new Pen(cr))
			using (Pen penGrid = new Pen(Color.Gainsboro))
			{
				for (int i = 0; i <= ciTicks; i++)
				{
					// This gives five evenly spaced values. For example, 1.9 to 2.1 gives 1.9,
					// 1.95, 2.0, 2.05 and 2.1.
					double dValue = dMin + (dMax - dMin) * i / ciTicks;
					// A tick that should read zero may miss it by rounding.
					if (Math.Abs(dValue) < (dMax - dMin) * 1e-9)
						dValue = 0;
					string strLabel = dValue.ToString("G4", CultureInfo.CurrentCulture);
					if (iAxis == 0)
					{
						// Multiplying before the integer division keeps positions exact to the
						// pixel: with a width of 406, i = 1 gives Left + 101.
						int x = rc.Left + rc.Width * i / ciTicks;
						// Only the inner ticks get grid lines, because the first and last fall on
						// the frame.
						if (i > 0 && i < ciTicks)
							g.DrawLine(penGrid, x, rc.Top + 1, x, rc.Bottom - 1);
						g.DrawLine(pen, x, rc.Bottom, x, rc.Bottom + 4);
						TextRenderer.DrawText(g, strLabel, this.Font, new Rectangle(x - 40, rc.Bottom + 4, 80, 14), cr, TextFormatFlags.HorizontalCenter);
					}
					else
					{
						// y counts up from the bottom, so i = 0 (dMin) sits on the bottom edge.
						int y = rc.Bottom - rc.Height * i / ciTicks;
						if (iAxis == 1)
						{
							// Only the left axis draws horizontal grid lines. The right axis uses
							// the same five heights, so a second grid would add nothing.
							if (i > 0 && i < ciTicks)
								g.DrawLine(penGrid, rc.Left + 1, y, rc.Right - 1, y);
							g.DrawLine(pen, rc.Left - 4, y, rc.Left, y);
							TextRenderer.DrawText(g, strLabel, this.Font, new Rectangle(0, y - 7, rc.Left - 6, 14), cr, TextFormatFlags.Right);
						}
						else
						{
							g.DrawLine(pen, rc.Right, y, rc.Right + 4, y);
							TextRenderer.DrawText(g, strLabel, this.Font, new Rectangle(rc.Right + 6, y - 7, 66, 14), cr, TextFormatFlags.Left);
						}
					}
				}
			}
		}

		/// <summary>
		/// Joins the points in order; a non-finite value breaks the line.
		/// </summary>
		private static void DrawTrace(Graphics g, Rectangle rc, double[] dX, double[] dY, int n, double dXMin, double dXMax, double dYMin, double dYMax, Color cr)
		{
			List<PointF> run = new List<PointF>();
			using (Pen pen = new Pen(cr, 1.5f))
			{
				// The loop runs one step past the end. i == n counts as invalid, which flushes the
				// last run.
				for (int i = 0; i <= n; i++)
				{
					bool bValid = (i < n) && !double.IsNaN(dX[i]) && !double.IsInfinity(dX[i]) && !double.IsNaN(dY[i]) && !double.IsInfinity(dY[i]);
					if (bValid)
					{
						// This is a linear map: dXMin lands on rc.Left and dXMax on rc.Right,
						// while y is flipped so that larger values are drawn higher.
						float x = (float)(rc.Left + (dX[i] - dXMin) / (dXMax - dXMin) * rc.Width);
						float y = (float)(rc.Bottom - (dY[i] - dYMin) / (dYMax - dYMin) * rc.Height);
						run.Add(new PointF(x, y));
					}
					else
					{
						// DrawLines needs at least two points, so a lone point is drawn as a 3x3
						// square centred on it.
						if (run.Count > 1)
							g.DrawLines(pen, run.ToArray());
						else if (run.Count == 1)
						{
							using (SolidBrush br = new SolidBrush(cr))
								g.FillRectangle(br, run[0].X - 1, run[0].Y - 1, 3, 3);
						}
						// The run is emptied so that the next valid point starts a new line after
						// the gap.
						run.Clear();
					}
				}
			}
		}
		#endregion
	}
}
