using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT;
using PowerSTAT.Languages;
using Steema.TeeChart.Styles;
using Xunit;

namespace PowerSTAT.Tests
{
	/// <summary>
	/// The graph's jobs as a user does them: the toolbar buttons (fits, auto-scale, zoom, copy,
	/// properties), box selection on the chart, the overlay manager and the data view's
	/// selection, on the graph the program builds for a potentiostatic step fed with points.
	/// </summary>
	[Collection("Forms")]
	public class GraphJobsTests
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		/// <summary>
		/// A potentiostatic experiment made and reopened as the program does, its default graph
		/// (current against time) built, and ten points fed in: t = i s, I = 1 + 0.5 i mA
		/// (plus dZigzag A on odd points, minus on even ones).
		/// </summary>
		private static Device NewExperiment(frmMain main, string strPath, double dZigzag)
		{
			Device dev = new Device(Strings.NoInstrument, main, 1, null);
			using (StreamWriter sw = File.CreateText(strPath))
				main.WriteDefaultFileData(sw);
			dev.CreateExperiment(strPath, true);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Potentiostatic", null, dev.Experiment.PARFile);
			db.SaveToFile(dev.Experiment.PARFile);
			dev.Experiment.PARFile.Write();
			dev.CreateExperiment(strPath, true);
			dev.Experiment.CreateDefaultWindows();
			dev.Experiment.ShowWindows();
			Application.DoEvents();
			ArrayList al = new ArrayList();
			for (uint i = 0; i < 10; i++)
				al.Add(new CoreVersaSTATData(0, i, 0.1f, (float)(0.001 + 0.0005 * i + (i % 2 == 1 ? dZigzag : -dZigzag)), i, 0, 0, 0, 0));
			dev.Data.ProcessNewData(al);
			dev.Experiment.TransferDataToUser(false);
			return dev;
		}

		private static string TempPath(string strName)
		{
			string strDir = Path.Combine(Path.GetTempPath(), "graphjobs_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			return Path.Combine(strDir, strName);
		}

		/// <summary>
		/// The currents as the data shows them (with the user's sign convention).
		/// </summary>
		private static double[] Currents(Device dev)
		{
			return dev.Data.GetData("Current (A)", 0, 10, false, false, "", false);
		}

		private static T Field<T>(object o, string strName)
		{
			return (T)o.GetType().GetField(strName, Any).GetValue(o);
		}

		private static Graph TheGraph(Device dev)
		{
			return (Graph)dev.Experiment.Graphs[0];
		}

		/// <summary>
		/// Clicks the graph's toolbar button with this tag; a toggle button changes state first,
		/// as a click does.
		/// </summary>
		private static void Press(Graph g, int iTag)
		{
			ToolBar tb = Field<ToolBar>(g, "toolBar1");
			ToolBarButton b = tb.Buttons.Cast<ToolBarButton>().Single(x => Convert.ToString(x.Tag) == iTag.ToString());
			if (b.Style == ToolBarButtonStyle.ToggleButton)
				b.Pushed = !b.Pushed;
			typeof(Graph).GetMethod("toolBar1_ButtonClick", Any).Invoke(g, new object[] { tb, new ToolBarButtonClickEventArgs(b) });
		}

		/// <summary>
		/// Drags a selection box over the whole height of the chart from time dFrom to dTo.
		/// </summary>
		private static void BoxSelect(Graph g, double dFrom, double dTo)
		{
			Steema.TeeChart.Axis bottom = g.Chart.Axes.Bottom, left = g.Chart.Axes.Left;
			typeof(Graph).GetField("m_iStartX", Any).SetValue(g, bottom.CalcXPosValue(dFrom));
			typeof(Graph).GetField("m_iEndX", Any).SetValue(g, bottom.CalcXPosValue(dTo));
			typeof(Graph).GetField("m_iStartY", Any).SetValue(g, left.CalcYPosValue(left.Maximum));
			typeof(Graph).GetField("m_iEndY", Any).SetValue(g, left.CalcYPosValue(left.Minimum));
			typeof(Graph).GetField("m_bSelecting", Any).SetValue(g, true);
			typeof(Graph).GetMethod("tChart1_MouseUp", Any).Invoke(g, new object[] { g.Chart, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
		}

		/// <summary>A value of the fit's results as GetAnalysisResults lists them ("  Name = value").</summary>
		private static string Result(Graph g, string strName)
		{
			string strLine = g.GetAnalysisResults().Split('\n').Single(l => l.StartsWith("  " + strName + " = "));
			return strLine.Substring(strName.Length + 5);
		}

		/// <summary>
		/// Runs a test on a new experiment in a shown main window, then closes both.
		/// </summary>
		private static void Run(string strName, double dZigzag, Action<Device, string> test)
		{
			string strPath = TempPath(strName);
			frmMain main = new frmMain(false);
			main.Show();
			Application.DoEvents();
			Device dev = NewExperiment(main, strPath, dZigzag);
			try
			{
				test(dev, strPath);
			}
			finally
			{
				main.Hide();
				dev.Dispose();
				main.Dispose();
			}
		}

		/// <summary>
		/// While a modal window runs, offers each shown form to onForm until it answers one.
		/// </summary>
		private static Timer User(Func<Form, bool> onForm)
		{
			Timer t = new Timer();
			t.Interval = 100;
			t.Tick += (s, e) =>
			{
				if (Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList().Any(onForm))
					t.Stop();
			};
			t.Start();
			return t;
		}

		private static IEnumerable<Control> All(Control c)
		{
			foreach (Control k in c.Controls)
				foreach (Control kk in new[] { k }.Concat(All(k)))
					yield return kk;
		}

		private static void OverlayButton(Overlay ov, int iImage)
		{
			ToolBar tb = Field<ToolBar>(ov, "toolBar1");
			ToolBarButton b = tb.Buttons.Cast<ToolBarButton>().First(x => x.ImageIndex == iImage);
			typeof(Overlay).GetMethod("toolBar1_ButtonClick", Any).Invoke(ov, new object[] { tb, new ToolBarButtonClickEventArgs(b) });
		}

		[Fact]
		public void ALineFitOnSelectedPointsIsSavedAndRestored()
		{
			Run("fit.par", 0, (dev, strPath) =>
			{
				Graph g = TheGraph(dev);
				Press(g, 2);
				BoxSelect(g, 1.5, 7.5);
				Assert.Equal(6, dev.Data.DataPointsSelected());
				Press(g, 9);
				// 0.5 mA per second, with the sign the data shows.
				Assert.StartsWith(Strings.LineFitResults, Field<Label>(g, "m_Msg").Text);
				Assert.Equal((Currents(dev)[9] - Currents(dev)[0]) / 9, double.Parse(Result(g, Strings.Slope), CultureInfo.CurrentCulture), 8);
				Assert.Equal("6", Result(g, Strings.Points));
				string strResults = g.GetAnalysisResults();

				dev.Experiment.SaveToFile(true);
				dev.CreateExperiment(strPath, true);
				Graph reopened = TheGraph(dev);
				Assert.NotSame(g, reopened);
				Assert.Equal(strResults, reopened.GetAnalysisResults());

				// Three points are too few: the button pops back out and no fit is shown.
				Press(reopened, 9);
				Assert.Equal("", reopened.GetAnalysisResults());
				Press(reopened, 2);
				BoxSelect(reopened, 1.5, 4.5);
				Assert.Equal(3, dev.Data.DataPointsSelected());
				Press(reopened, 9);
				Assert.False(Field<ToolBar>(reopened, "toolBar1").Buttons[13].Pushed);
				Assert.Equal("", reopened.GetAnalysisResults());
			});
		}

		[Fact]
		public void ZoomNarrowsTheAxesAndAutoScaleRestoresTheDataRange()
		{
			Run("zoom.par", 0, (dev, strPath) =>
			{
				Graph g = TheGraph(dev);
				Steema.TeeChart.Axis bottom = g.Chart.Axes.Bottom, left = g.Chart.Axes.Left;
				double dLow = Currents(dev).Min(), dHigh = Currents(dev).Max();
				Press(g, 2);
				Assert.Equal(new[] { 0.0, 9.0, dLow, dHigh }, new[] { bottom.Minimum, bottom.Maximum, left.Minimum, left.Maximum });

				// Each zoom step trims a tenth of the span from each end, zoom out adds it.
				Press(g, 5);
				Assert.Equal(0.9, bottom.Minimum, 9);
				Assert.Equal(8.1, bottom.Maximum, 9);
				Assert.Equal(dLow + 0.1 * (dHigh - dLow), left.Minimum, 12);
				Press(g, 6);
				Assert.Equal(0.18, bottom.Minimum, 9);
				Assert.Equal(8.82, bottom.Maximum, 9);

				// X only, then Y only, then both.
				Press(g, 3);
				Assert.Equal(new[] { 0.0, 9.0 }, new[] { bottom.Minimum, bottom.Maximum });
				Assert.NotEqual(dLow, left.Minimum, 12);
				Press(g, 4);
				Assert.Equal(dLow, left.Minimum, 12);
				Press(g, 5);
				Press(g, 2);
				Assert.Equal(new[] { 0.0, 9.0, dLow, dHigh }, new[] { bottom.Minimum, bottom.Maximum, left.Minimum, left.Maximum });
			});
		}

		[Fact]
		public void CopyPutsThePlottedPointsOnTheClipboardAsText()
		{
			Run("copy.par", 0, (dev, strPath) =>
			{
				Graph g = TheGraph(dev);
				Clipboard.Clear();
				Press(g, 7);
				string[] rows = Clipboard.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
				Assert.Equal(11, rows.Length);
				Assert.Equal("Elapsed Time (s)\tCurrent (A)", rows[0]);
				Line line = Field<Line>(g, "lineY1");
				Assert.Equal(line.XValues[3].ToString() + "\t" + line.YValues[3].ToString(), rows[4]);
				Assert.Equal(Currents(dev)[3], double.Parse(rows[4].Split('\t')[1]), 7);
			});
		}

		[Fact]
		public void SmoothingChosenInThePropertiesKeepsThePointCount()
		{
			Run("smooth.par", 0.0002, (dev, strPath) =>
			{
				Graph g = TheGraph(dev);
				using (User(f =>
				{
					if (!(f is GraphProperties))
						return false;
					// Moving average over two points each side, chosen for the Y axis.
					Field<ComboBox>(Field<object>(f, "m_ctlY"), "cbSmoothing").SelectedIndex = 4;
					Field<Button>(f, "btnOK").PerformClick();
					return true;
				}))
					Press(g, 1);
				Line line = Field<Line>(g, "lineY1");
				Assert.Equal(10, line.Count);
				double[] raw = Currents(dev);
				// The zigzag is averaged out in the middle: point 4 is the mean of points 2 to 6.
				Assert.Equal(raw.Skip(2).Take(5).Average(), line.YValues[4], 9);
				Assert.NotEqual(raw[4], line.YValues[4], 6);
				Assert.Equal(Enumerable.Range(0, 10).Select(i => (double)i).ToArray(), line.XValues.Value.Take(10).ToArray());
			});
		}

		[Fact]
		public void AnOverlaidFileIsDrawnKeptWithTheExperimentAndDeleted()
		{
			string strOther = null;
			Run("other.par", 0.0001, (other, strPath) =>
			{
				other.Experiment.SaveToFile(true);
				strOther = strPath;
			});
			string strFolder;
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL"))
				strFolder = Convert.ToString(key.GetValue("CurrentDataFolder", ""));
			try
			{
				Run("overlaid.par", 0, (dev, strPath) =>
				{
					// The overlay manager shown (as the View menu does), Add..., then Browse... in
					// the list that opens, then the file in the open dialog.
					dev.OverlayWindowState = true;
					dev.Experiment.ShowWindows();
					Overlay ov = dev.Experiment.Overlays;
					OverlayButton(ov, 0);
					Field<ListBox>(ov, "lbAddFileInstrumentList").SelectedIndex = 0;
					using (User(f =>
					{
						if (!f.GetType().FullName.EndsWith("DialogForm"))
							return false;
						All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = strOther;
						((Button)f.AcceptButton).PerformClick();
						return true;
					}))
						typeof(Overlay).GetMethod("lbAddFileInstrumentList_DoubleClick", Any).Invoke(ov, new object[] { null, null });
					Assert.Equal(new[] { "other" }, Field<ListView>(ov, "listView1").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
					Line overlay = Field<ArrayList>(TheGraph(dev), "alOverlays").Cast<Line>().ElementAt(1);
					Assert.True(overlay.Active);
					Assert.Equal(10, overlay.Count);
					Assert.Equal(0.0009 * Math.Sign(Currents(dev)[0]), overlay.YValues[0], 7);
					Assert.Contains(overlay, TheGraph(dev).Chart.Series.Cast<Series>());

					dev.Experiment.SaveToFile(true);
					dev.CreateExperiment(strPath, true);
					dev.Experiment.ShowWindows();
					ov = dev.Experiment.Overlays;
					ListView lv = Field<ListView>(ov, "listView1");
					Assert.Equal(new[] { "other" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
					overlay = Field<ArrayList>(TheGraph(dev), "alOverlays").Cast<Line>().ElementAt(1);
					Assert.True(overlay.Active);
					Assert.Equal(10, overlay.Count);

					lv.Items[0].Selected = true;
					OverlayButton(ov, 2);
					Assert.Empty(lv.Items);
					Assert.False(overlay.Active);
					Assert.Equal(0, overlay.Count);
				});
			}
			finally
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL"))
					key.SetValue("CurrentDataFolder", strFolder);
			}
		}

		/// <summary>
		/// Three overlays added, the first deleted, another added: every overlay in the list keeps
		/// a series of its own.
		/// </summary>
		[Fact]
		public void AnOverlayAddedAfterADeleteGetsASeriesOfItsOwn()
		{
			Run("series.par", 0, (dev, strPath) =>
			{
				dev.OverlayWindowState = true;
				dev.Experiment.ShowWindows();
				Overlay ov = dev.Experiment.Overlays;
				MethodInfo add = typeof(Overlay).GetMethod("AddOverlayItem", Any);
				foreach (string strId in new[] { "A", "B", "C" })
					add.Invoke(ov, new object[] { strId, System.Drawing.Color.Red, PointerStyles.Nothing });
				ListView lv = Field<ListView>(ov, "listView1");
				lv.Items[0].Selected = true;
				OverlayButton(ov, 2);
				add.Invoke(ov, new object[] { "D", System.Drawing.Color.Red, PointerStyles.Nothing });
				int[] series = lv.Items.Cast<ListViewItem>().Select(i => ((EditPropertiesArguments)i.Tag).Series).ToArray();
				Assert.Equal(3, series.Distinct().Count());
			});
		}

		[Fact]
		public void PointsSelectedInTheDataViewAreTheGraphsSelection()
		{
			Run("view.par", 0, (dev, strPath) =>
			{
				DataView view = dev.Experiment.DataView;
				ListView lv = Field<ListView>(view, "listView2");
				Assert.Equal(10, lv.VirtualListSize);
				foreach (int i in new[] { 5, 6, 7, 8 })
					lv.SelectedIndices.Add(i);
				typeof(DataView).GetMethod("listView2_MouseUp", Any).Invoke(view, new object[] { lv, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
				Assert.Equal(new[] { 5, 6, 7, 8 }, Enumerable.Range(0, 10).Where(i => dev.Data.IsDataPointSelected(i)).ToArray());

				// The graph's fit works on exactly those points.
				Graph g = TheGraph(dev);
				Press(g, 9);
				Assert.Equal("4", Result(g, Strings.Points));
			});
		}
	}
}
