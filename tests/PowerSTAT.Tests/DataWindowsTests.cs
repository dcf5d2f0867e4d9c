/*
 * Drives the experiment's data windows and file formats through the same calls the program's forms
 * use, and checks what they write. Graph settings and graph templates are saved to PAR sections
 * and read back. The data view's column choice is kept in the registry, which those tests save
 * first and restore in finally. Five fixed points in two segments are exported to several text
 * formats, imported from an EIT text file, and extracted into per-step files. Modal dialogs are
 * played by a WinForms timer that ticks inside their message loop, fills file dialogs from a queue
 * and closes message boxes. Private handlers, fields and controls are reached by reflection
 * through the Any flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT;
using PowerSTAT.Export;
using PowerSTAT.Languages;
using Xunit;

namespace PowerSTAT.Tests
{
	/// <summary>
	/// The experiment's windows and files: graph settings, graph templates, the data view's
	/// columns, and the export, import and extract forms, each driven as a user drives it (file
	/// dialogs are answered by a timer; message boxes are closed and recorded).
	/// </summary>
	[Collection("Forms")]
	public class DataWindowsTests
	{
		/// <summary>
		/// Instance members of every visibility, so reflection can find the private click handlers,
		/// controls and loaders that the forms do not expose.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		private static string TempDir()
		{
			// The "N" format gives 32 hex digits with no dashes, so each call gets its own
			// directory and fixed output names such as out.dat or out_2.dat never meet another
			// test's files.
			string strDir = Path.Combine(Path.GetTempPath(), "datawin_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			return strDir;
		}

		/// <summary>
		/// A new experiment file with these steps, made and reopened as the program does: the
		/// main form writes the file's header, the device opens it, the steps are added to a data
		/// browser and saved, and the device opens the file again.
		/// </summary>
		private static Device NewExperiment(string strPath, params string[] steps)
		{
			// A device named Strings.NoInstrument with a fresh main form.
			return NewExperiment(new Device(Strings.NoInstrument, new frmMain(), 1, null), strPath, steps);
		}

		private static Device NewExperiment(Device dev, string strPath, params string[] steps)
		{
			// The device's main form writes the header, so the file exists before CreateExperiment
			// opens it.
			frmMain main = dev.MainForm;
			using (StreamWriter sw = File.CreateText(strPath))
				main.WriteDefaultFileData(sw);
			dev.CreateExperiment(strPath, true);
			DataBrowser db = new DataBrowser(dev);
			foreach (string strStep in steps)
				db.AddNewAction(strStep, null, dev.Experiment.PARFile);
			db.SaveToFile(dev.Experiment.PARFile);
			dev.Experiment.PARFile.Write();
			// Callers read dev.Experiment after this, so they see the experiment as it was loaded
			// back from disk.
			dev.CreateExperiment(strPath, true);
			return dev;
		}

		/// <summary>
		/// Segment 0 (the first step): E 0.1/0.2/0.3 V, I 1/2/3 mA at 0/1/2 s. Segment 1: two points
		/// at -0.5 V; with bAC they are impedance points at 1000 and 100 Hz.
		/// </summary>
		private static void AddPoints(Device dev, bool bAC)
		{
			// All five points go to ProcessNewData in one list, in the order segment, point index
			// in the segment, E, I, time, then further fields.
			ArrayList al = new ArrayList();
			for (uint i = 0; i < 3; i++)
				al.Add(new CoreVersaSTATData(0, i, 0.1f * (i + 1), 0.001f * (i + 1), i, 0, 0, 0, 0));
			for (uint i = 0; i < 2; i++)
			{
				if (bAC)
					al.Add(new CoreVersaSTATData(1, i, -0.5f, 0f, 3 + i, 0, 0, 0, 0, (i == 0) ? 1000f : 100f, 0, 0, 0, 0, 10f * (i + 1), -5f * (i + 1)));
				else
					al.Add(new CoreVersaSTATData(1, i, -0.5f, 0f, 3 + i, 0, 0, 0, 0));
			}
			dev.Data.ProcessNewData(al);
		}

		/// <summary>
		/// While a modal loop runs, answers the file dialogs with the given paths in turn, closes
		/// message boxes (keeping their text in Messages) and offers any other form to onForm.
		/// </summary>
		private sealed class UserAtTheKeyboard : IDisposable
		{
			/// <summary>
			/// A Windows Forms timer raises Tick on the UI thread, so Tick still runs while
			/// ShowDialog or MessageBox pumps its own modal loop.
			/// </summary>
			private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
			/// <summary>
			/// One path is dequeued per file dialog, in the order the dialogs appear.
			/// </summary>
			private readonly Queue<string> m_Files;
			private readonly Func<Form, bool> m_OnForm;
			/// <summary>
			/// Each entry is the box's caption, ": ", then its text when that can be read.
			/// </summary>
			public readonly List<string> Messages = new List<string>();

			public UserAtTheKeyboard(Func<Form, bool> onForm, params string[] files)
			{
				m_Files = new Queue<string>(files);
				m_OnForm = onForm;
				m_Timer.Interval = 100;
				m_Timer.Tick += Tick;
				m_Timer.Start();
			}

			/// <summary>
			/// Depth-first walk of every nested control, each parent before its children.
			/// </summary>
			private static IEnumerable<Control> All(Control c)
			{
				foreach (Control k in c.Controls)
				{
					yield return k;
					foreach (Control kk in All(k))
						yield return kk;
				}
			}

			private void Tick(object sender, EventArgs e)
			{
				// ToList takes a snapshot, because closing a form changes Application.OpenForms
				// during the loop; Reverse tries the most recently added form first.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible).Reverse().ToList())
				{
					string strType = f.GetType().FullName;
					if (strType.Contains("MessageBox"))
					{
						// The text is read from a non-public field by reflection; if there is no
						// such field only the caption is recorded.
						FieldInfo fi = f.GetType().GetField("msgbox_text", Any);
						Messages.Add(f.Text + ": " + (fi != null ? fi.GetValue(f) : ""));
						f.Close();
						// At most one form is acted on per tick; the next dialog is dealt with 100
						// ms later.
						return;
					}
					// Once the queue is empty, file dialogs are no longer answered and are passed
					// to onForm like any other form.
					if (strType.EndsWith("DialogForm") && m_Files.Count > 0)
					{
						// The name box is the first control whose exact type is ComboBox with
						// DropDown style; First throws inside Tick if there is none.
						ComboBox cbName = All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
						cbName.Text = m_Files.Dequeue();
						((Button)f.AcceptButton ?? All(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open")).PerformClick();
						return;
					}
					// onForm returns true when it dealt with the form, which ends this tick; false
					// lets the next form be tried.
					if (m_OnForm != null && m_OnForm(f))
						return;
				}
			}

			public void Dispose()
			{
				// Stopping the timer ends the playing, so it cannot act on forms opened by a later
				// test.
				m_Timer.Stop();
				m_Timer.Dispose();
			}
		}

		/// <summary>
		/// Shows an export form, presses its export button and names the file in the save dialog.
		/// </summary>
		private static List<string> Export(Form form, string strHandler, string strPath)
		{
			using (UserAtTheKeyboard user = new UserAtTheKeyboard(null, strPath))
			{
				// DoEvents lets the form finish loading before the handler runs.
				form.Show();
				Application.DoEvents();
				// The handler runs synchronously and opens its save dialog modally; the timer
				// answers it with strPath. Callers expect the returned list to be empty, meaning
				// no message box appeared.
				form.GetType().GetMethod(strHandler, Any).Invoke(form, new object[] { null, EventArgs.Empty });
				return user.Messages;
			}
		}

		/// <summary>
		/// The data rows after the header line strLastHeader.
		/// </summary>
		private static string[] Rows(string strPath, string strLastHeader)
		{
			// Blank lines are dropped before indexing, so the row positions the tests use ignore
			// empty lines.
			string[] lines = File.ReadAllLines(strPath).Select(l => l.TrimEnd('\r')).Where(l => l != "").ToArray();
			// IndexOf returns -1 when the header is missing, and Skip(0) then returns every line.
			// If the header is at index 10, rows start at index 11. With a repeated header the
			// first one counts.
			return lines.Skip(Array.IndexOf(lines, strLastHeader) + 1).ToArray();
		}

		/// <summary>
		/// A point's value as the data shows it (current with the user's sign convention), to
		/// the four digits the exports write.
		/// </summary>
		private static double Shown(Device dev, string strType, int iPoint)
		{
			// Five significant digits, so 0.002 becomes "2.0000E-03" and parses back to 0.002, the
			// same value an export line carries.
			return double.Parse(dev.Data.GetData(strType, iPoint, 1, false, false, "", false)[0].ToString("0.0000E+00", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		}

		private static double[] Numbers(string strRow, char cSeparator)
		{
			// RemoveEmptyEntries stops runs of separators, such as the padding spaces in the 352
			// rows, from producing empty fields; Float accepts exponents.
			return strRow.Split(new char[] { cSeparator }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
		}

		[Fact]
		public void GraphPropertiesSurviveTheirGraphSection()
		{
			string strPath = Path.Combine(TempDir(), "graphs.par");
			// Graph settings for graph index 2, saved into a new file and loaded back by the
			// constructor that reads a PAR file.
			GraphProperties gp = new GraphProperties("", 2, VersaSTATData.strStaticDataTypes);
			gp.XAxisType = "Potential (V)";
			gp.XAxisName = "E vs Ref (V)";
			gp.YAxisType = "Current (A)";
			gp.YAxisLog = true;
			gp.YAxisSmoothing = 8;
			gp.YAxisMath = "N*2+1";
			gp.Y2Axis = true;
			gp.Y2AxisManualAdjustment = true;
			gp.Y2AxisManualAdjustScaleMin = -0.125;
			gp.Y2AxisManualAdjustScaleMax = 2.5e-7;
			gp.DataSymbolType = Strings.Diamond;
			gp.DataLineColor = Color.FromArgb(255, 12, 34, 56);
			gp.SizeX = 640;
			// External data on the Y2 axis, from file ring.par.
			gp.SetExternalData(Graph.eAxis.eY2Axis, "VersaSTAT (42)", "ring.par");
			PARFile2 file = new PARFile2();
			file.FilePath = strPath;
			gp.SaveToFile(2, file);
			file.Write();

			PARFile2 reopened = new PARFile2();
			reopened.FilePath = strPath;
			GraphProperties back = new GraphProperties(2, VersaSTATData.strStaticDataTypes, reopened, null);
			Assert.Equal("E vs Ref (V)", back.XAxisName);
			Assert.True(back.YAxisLog);
			Assert.Equal(8, back.YAxisSmoothing);
			Assert.Equal("N*2+1", back.YAxisMath);
			Assert.True(back.Y2AxisManualAdjustment);
			Assert.Equal(-0.125, back.Y2AxisManualAdjustScaleMin);
			Assert.Equal(2.5e-7, back.Y2AxisManualAdjustScaleMax);
			Assert.Equal(Strings.Diamond, back.DataSymbolType);
			// Colors are compared as ARGB integers, because Color equality also compares name and
			// state, which a color read back from text need not share.
			Assert.Equal(gp.DataLineColor.ToArgb(), back.DataLineColor.ToArgb());
			Assert.Equal(640, back.SizeX);
			Assert.Equal(Graph.eAxis.eY2Axis, back.ExternalData_Axis);
			Assert.Equal("ring.par", back.ExternalDataFilePath);
			// The section also holds the keys that graph templates use.
			reopened.Tag = "Graph2";
			Assert.Equal("640", reopened.GetKeyValue("Width"));
			Assert.Equal("True", reopened.GetKeyValue("YAxisLog"));
		}

		[Fact]
		public void AGraphTemplateSavedByAddGraphLoadsIntoAGraph()
		{
			string strPath = Path.Combine(TempDir(), "My template.par");
			AddGraph add = new AddGraph(1);
			// The defaults are current against elapsed time, as the first two assertions on the
			// reloaded template show.
			add.LoadDefaultProperties();		// as New does with no template selected: current against time
			add.Properties.YAxisLog = true;
			add.Properties.GraphTitle = "Decay";
			// SaveProperties is private and is reached by reflection.
			typeof(AddGraph).GetMethod("SaveProperties", Any).Invoke(add, new object[] { strPath });

			AddGraph other = new AddGraph(1);
			other.LoadProperties(strPath);
			Assert.Equal("Current (A)", other.Properties.YAxisType);
			Assert.Equal("Elapsed Time (s)", other.Properties.XAxisType);
			Assert.True(other.Properties.YAxisLog);
			Assert.Equal("Decay", other.Properties.GraphTitle);

			// A template is a Graph1 section, which is also how a graph of an experiment loads.
			PARFile2 file = new PARFile2();
			file.FilePath = strPath;
			GraphProperties asGraph = new GraphProperties(1, VersaSTATData.strStaticDataTypes, file, null);
			Assert.Equal("Decay", asGraph.GraphTitle);
			// SizeX was never set, so 550 is the width the default properties give.
			Assert.Equal(550, asGraph.SizeX);
		}

		[Fact]
		public void AGraphTemplateKeepsItsTypeAndAxisMath()
		{
			string strPath = Path.Combine(TempDir(), "Math template.par");
			AddGraph add = new AddGraph(1);
			add.LoadDefaultProperties();
			// The graph type and the three axis math strings have to survive the save and load.
			add.Properties.GraphType = "Potential Scan";
			add.Properties.XAxisMath = "X*2";
			add.Properties.YAxisMath = "N*2+1";
			add.Properties.Y2AxisMath = "Y/2";
			add.Properties.GraphTitle = "Scaled";
			typeof(AddGraph).GetMethod("SaveProperties", Any).Invoke(add, new object[] { strPath });

			AddGraph other = new AddGraph(1);
			other.LoadProperties(strPath);
			Assert.Equal("Potential Scan", other.Properties.GraphType);
			Assert.Equal("X*2", other.Properties.XAxisMath);
			Assert.Equal("N*2+1", other.Properties.YAxisMath);
			Assert.Equal("Y/2", other.Properties.Y2AxisMath);
		}

		[Fact]
		public void TheDataViewShowsTheColumnsChosen()
		{
			// The data view keeps its column choices under this key; every value is saved first so
			// the user's own settings can be put back.
			const string cstrKey = @"Software\PAR\BRILAVEL\DataViewColumns";
			Dictionary<string, object> saved;
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(cstrKey))
				saved = key.GetValueNames().ToDictionary(n => n, n => key.GetValue(n));
			try
			{
				Device dev = NewExperiment(Path.Combine(TempDir(), "columns.par"), "Potentiostatic", "Open Circuit");
				AddPoints(dev, false);
				DataView view = dev.Experiment.DataView;
				view.AddData();
				// The data view's Customize Columns button, its dialog answered with OK.
				using (UserAtTheKeyboard user = new UserAtTheKeyboard(f =>
				{
					// Returning false leaves other forms to the rest of Tick; only the column
					// dialog is handled here.
					if (!(f is CustomizeColumns))
						return false;
					CheckedListBox clb = (CheckedListBox)typeof(CustomizeColumns).GetField("clbColumns", Any).GetValue(f);
					for (int i = 0; i < clb.Items.Count; i++)
						clb.SetItemChecked(i, (string)clb.Items[i] == "Elapsed Time (s)" || (string)clb.Items[i] == "Current (A)" || (string)clb.Items[i] == "Comment");
					((Button)f.AcceptButton).PerformClick();
					return true;
				}))
				{
					// OnButtonClick is protected on ToolBar, so it is invoked by reflection with
					// the Customize Columns button, as a click would.
					typeof(ToolBar).GetMethod("OnButtonClick", Any).Invoke(typeof(DataView).GetField("toolBar1", Any).GetValue(view),
						new object[] { new ToolBarButtonClickEventArgs((ToolBarButton)typeof(DataView).GetField("toolBarButton2", Any).GetValue(view)) });
					Assert.Empty(user.Messages);
				}
				ListView lv = (ListView)typeof(DataView).GetField("listView2", Any).GetValue(view);
				// At once, in the data's own order, Comment last, with the points' rows.
				Assert.Equal(new[] { "Current (A)", "Elapsed Time (s)", "Comment" }, lv.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray());
				// Five rows: three points from segment 0 and two from segment 1.
				Assert.Equal(5, lv.VirtualListSize);
				// Row 1 is the second point; SubItems[1] is the Elapsed Time column, and that
				// point's time is 1 s.
				Assert.Equal("1", lv.Items[1].SubItems[1].Text);
				// The registry is read after Dispose; the unchecked Potential column must be
				// stored there as "False".
				view.Dispose();
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(cstrKey))
					Assert.Equal("False", key.GetValue("Potential (V)"));
			}
			finally
			{
				// All values are removed and the saved ones written back, so values this test
				// added do not remain.
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(cstrKey))
				{
					foreach (string strName in key.GetValueNames())
						key.DeleteValue(strName);
					foreach (KeyValuePair<string, object> kv in saved)
						key.SetValue(kv.Key, kv.Value);
				}
			}
		}

		/// <summary>
		/// Only the lowest range (9) is stepped down by the gain mode: a DC point on range 7 in gain
		/// mode 2 reads 20 uA, whether its row comes from the view's cache or is built alone.
		/// </summary>
		[Fact]
		public void TheIRangeColumnReadsTheSameFromTheCache()
		{
			const string cstrKey = @"Software\PAR\BRILAVEL\DataViewColumns";
			object saved;
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(cstrKey))
			{
				// A null here means the value did not exist; finally then deletes it instead of
				// restoring it.
				saved = key.GetValue("I Range (A)");
				key.SetValue("I Range (A)", "True");
			}
			try
			{
				Device dev = NewExperiment(Path.Combine(TempDir(), "range.par"), "Potentiostatic");
				dev.Data.ProcessNewData(new ArrayList { new CoreVersaSTATData(0, 0, 0.1f, 1e-5f, 0, 0, 0, 0, 0x87) });
				DataView view = dev.Experiment.DataView;
				// The view is never shown, so its Load handler is called directly to set up the
				// columns.
				typeof(DataView).GetMethod("DataView_Load", Any).Invoke(view, new object[] { view, EventArgs.Empty });
				view.AddData();
				ListView lv = (ListView)typeof(DataView).GetField("listView2", Any).GetValue(view);
				int iColumn = lv.Columns.Cast<ColumnHeader>().Single(c => c.Text == "I Range (A)").Index;
				// This first read builds the row on its own.
				Assert.Equal("20 uA", lv.Items[0].SubItems[iColumn].Text);
				// Filling the cache for row 0 alone makes the next read of that row come from the
				// cache.
				typeof(DataView).GetMethod("listView2_CacheVirtualItems", Any).Invoke(view, new object[] { lv, new CacheVirtualItemsEventArgs(0, 0) });
				Assert.Equal("20 uA", lv.Items[0].SubItems[iColumn].Text);
				view.Dispose();
			}
			finally
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(cstrKey))
				{
					if (saved == null)
						key.DeleteValue("I Range (A)", false);
					else
						key.SetValue("I Range (A)", saved);
				}
			}
		}

		[Fact]
		public void ExportToAsciiWritesTheStepsAndThePoints()
		{
			string strDir = TempDir();
			Device dev = NewExperiment(Path.Combine(strDir, "run.par"), "Potentiostatic", "Open Circuit");
			AddPoints(dev, false);
			string strOut = Path.Combine(strDir, "run ascii.par");
			// ExportToASCII takes the output path directly, with no dialog.
			dev.Experiment.ExportToASCII(strOut);

			PARFile2 file = new PARFile2();
			file.FilePath = strOut;
			// Action2 is the second step added, Open Circuit.
			file.Tag = "Action2";
			Assert.Equal("Open Circuit", file.GetKeyValue("Name"));
			file.Tag = "Segment1";
			// Index 3 of the Segment1 section holds the first point, starting with its segment and
			// point numbers.
			string[] first = file.GetSegment(3).Split(',');
			Assert.Equal(new[] { "0", "0" }, first.Take(2).ToArray());
			Assert.Equal(0.1, double.Parse(first[2], CultureInfo.InvariantCulture), 6);
			Assert.Equal(0.001, double.Parse(first[3], CultureInfo.InvariantCulture), 6);
			// Indices 3 to 7 hold the five points, so index 7 is segment 1, point 1, and index 8
			// is past the end.
			Assert.StartsWith("1,1,", file.GetSegment(7));
			Assert.Null(file.GetSegment(8));
		}

		[Fact]
		public void DeltaIReverseMinusForwardIsTheDifferenceOfTheTwoCurrents()
		{
			Device dev = NewExperiment(Path.Combine(TempDir(), "delta.par"), "Potentiostatic", "Open Circuit");
			AddPoints(dev, false);
			// Point 2 is forward, point 1 the reverse before it: 2 mA - 3 mA.
			Assert.Equal(Shown(dev, "Reverse I (A)", 1) - Shown(dev, "Forward I (A)", 2), Shown(dev, "Delta I (R-F) (A)", 2), 6);
			// Guards against both sides being zero, which would pass the equality trivially.
			Assert.NotEqual(0.0, Shown(dev, "Delta I (R-F) (A)", 2));
		}

		[Fact]
		public void ExportAs352WritesOneFilePerStepWithItsPoints()
		{
			string strDir = TempDir();
			Device dev = NewExperiment(Path.Combine(strDir, "run.par"), "Potentiostatic", "Open Circuit");
			AddPoints(dev, false);
			// The export's save dialog is answered with out.dat; the second step goes to
			// out_2.dat.
			Assert.Empty(Export(new ExportAs352(dev), "button1_Click", Path.Combine(strDir, "out.dat")));

			string[] rows = Rows(Path.Combine(strDir, "out.dat"), "END");
			// The first line of the file is the 352 header.
			Assert.Equal("PN  Model 352 Corrosion Analysis Software", File.ReadLines(Path.Combine(strDir, "out.dat")).First());
			Assert.Equal(3, rows.Length);
			// rows[1] is point 1: its current, E 0.2 V and time 1 s.
			Assert.Equal(new[] { Shown(dev, "Current (A)", 1), 0.2, 1.0 }, Numbers(rows[1], ' '));		// I E T
			Assert.Equal(2, Rows(Path.Combine(strDir, "out_2.dat"), "END").Length);
		}

		[Fact]
		public void ExportAs352PutsBothSegmentsOfACyclicPolarizationInItsFile()
		{
			string strDir = TempDir();
			Device dev = NewExperiment(Path.Combine(strDir, "run.par"), "Cyclic Polarization");
			// The cyclic polarization steps are expected in a single file.
			AddPoints(dev, false);		// the forward scan is segment 0, the reverse scan segment 1
			Assert.Empty(Export(new ExportAs352(dev), "button1_Click", Path.Combine(strDir, "out.dat")));

			string[] rows = Rows(Path.Combine(strDir, "out.dat"), "END");
			// All five points, both segments, follow END in one file.
			Assert.Equal(5, rows.Length);
			// The last row is from segment 1, at E -0.5 V in the second column.
			Assert.Equal(-0.5, Numbers(rows[4], ' ')[1]);
		}

		[Fact]
		public void ExportAsCorrViewWritesOneFilePerStep()
		{
			string strDir = TempDir();
			Device dev = NewExperiment(Path.Combine(strDir, "run.par"), "Potentiostatic", "Open Circuit");
			AddPoints(dev, false);
			Assert.Empty(Export(new ExportAsCorrView(dev), "button1_Click", Path.Combine(strDir, "out.cor")));

			// The Common step counts in the numbering, so the first step's file is out_1.
			string strFirst = Path.Combine(strDir, "out_1.cor");
			// The first line is the CorrView header, and the third line is the step's name.
			Assert.Equal(new[] { "CORRW ASCII" }, File.ReadLines(strFirst).Take(1).ToArray());
			Assert.Equal("Potentiostatic", File.ReadLines(strFirst).ElementAt(2));
			string[] rows = Rows(strFirst, "End Comments");
			Assert.Equal(3, rows.Length);
			// rows[2] is point 2: E 0.3 V, its current and time 2 s, tab separated.
			Assert.Equal(new[] { 0.3, Shown(dev, "Current (A)", 2), 2.0 }, Numbers(rows[2], '\t'));	// E I T
			Assert.Equal(2, Rows(Path.Combine(strDir, "out_2.cor"), "End Comments").Length);
		}

		[Fact]
		public void ExportAsCorrViewPutsBothScansOfAStaircaseCyclicVoltammetryInItsFile()
		{
			string strDir = TempDir();
			Device dev = NewExperiment(Path.Combine(strDir, "run.par"), "Staircase Cyclic Voltammetry");
			AddPoints(dev, false);		// the scan to the vertex is segment 0, the scan back segment 1
			Assert.Empty(Export(new ExportAsCorrView(dev), "button1_Click", Path.Combine(strDir, "out.cor")));

			string[] rows = Rows(Path.Combine(strDir, "out_1.cor"), "End Comments");
			// Both scans land in out_1.cor: five rows, the last at -0.5 V in the first column.
			Assert.Equal(5, rows.Length);
			Assert.Equal(-0.5, Numbers(rows[4], '\t')[0]);
		}

		[Fact]
		public void TheExportsOfASimulatorRunPutEachStepsPointsInItsOwnFile()
		{
			string strDir = TempDir();
			string strPath = Path.Combine(strDir, "run.par");
			// The window is shown and kept until finally disposes it.
			frmMain main = new frmMain(false);
			main.Show();		// the run's data come in on the window's thread, as in the program
			// The GUID makes the device name differ between runs.
			Device dev = NewExperiment(new Device("Simulator DataWindowsTests " + Guid.NewGuid().ToString("N"), main, 1, null), strPath, "Open Circuit", "Linear Scan Voltammetry");
			try
			{
				// Open circuit: 20 points in 0.2 s, then a fast scan. The points are kept in the file
				// itself, where Extract reads them.
				dev.Data.IsNewDataFormatBinary = false;
				((ActionUI)dev.Experiment.Properties.Actions[1]).SetParameters(0.01, 20, 1);
				((ActionUI)dev.Experiment.Properties.Actions[2]).SetParameters(0.001, 500, 1);
				Assert.True(dev.Experiment.Start());
				// Polls every 20 ms for up to 20 s, pumping messages so data posted to the
				// window's thread is handled while the run goes on.
				for (DateTime limit = DateTime.Now.AddSeconds(20); dev.AcquisitionRunning; System.Threading.Thread.Sleep(20))
				{
					Assert.True(DateTime.Now < limit, "the run did not end");
					Application.DoEvents();
				}
				// The open circuit step gives the first 20 points; every point after them belongs
				// to the scan.
				int iScan = dev.Data.NumPointsReady - 20;
				// More than 100 scan points, so the scan file's row count is not a small
				// coincidence.
				Assert.True(iScan > 100);

				Assert.Empty(Export(new ExportAs352(dev), "button1_Click", Path.Combine(strDir, "out.dat")));
				// Each export splits the run by step: the open circuit points in the first file,
				// the scan points in the second.
				Assert.Equal(20, Rows(Path.Combine(strDir, "out.dat"), "END").Length);
				Assert.Equal(iScan, Rows(Path.Combine(strDir, "out_2.dat"), "END").Length);
				Assert.Empty(Export(new ExportAsCorrView(dev), "button1_Click", Path.Combine(strDir, "out.cor")));
				Assert.Equal(20, Rows(Path.Combine(strDir, "out_1.cor"), "End Comments").Length);
				Assert.Equal(iScan, Rows(Path.Combine(strDir, "out_2.cor"), "End Comments").Length);

				// The extract works on the run's file, named at construction, with no dialog; the
				// step list is left as loaded.
				ExtractData extract = new ExtractData(strPath);
				typeof(ExtractData).GetMethod("btnExtract_Click", Any).Invoke(extract, new object[] { null, EventArgs.Empty });
				// Extracted files are named after the run, the step and the step's number.
				foreach (string strFile in new[] { "run_Open Circuit_1.par", "run_Linear Scan Voltammetry_2.par" })
				{
					PARFile2 file = new PARFile2();
					file.FilePath = Path.Combine(strDir, strFile);
					file.Tag = "Segment1";
					int iRows = 0;
					// Data lines of the extracted file start with segment 0, so counting lines
					// that begin with "0," counts the step's points.
					for (int i = 0; file.GetSegment(i) != null; i++)
						if (file.GetSegment(i).StartsWith("0,"))
							iRows++;
					Assert.Equal(strFile.Contains("Open") ? 20 : iScan, iRows);
				}
			}
			finally
			{
				// Ends the device's connection before the window is disposed, whether or not the
				// run finished.
				dev.CloseDevice();
				dev.Dispose();
				main.Dispose();
			}
		}

		[Fact]
		public void ExportAsZViewWritesTheImpedanceSegment()
		{
			string strDir = TempDir();
			Device dev = NewExperiment(Path.Combine(strDir, "run.par"), "Potentiostatic", "Potentiostatic EIS");
			// The second step carries the two impedance points at 1000 and 100 Hz.
			AddPoints(dev, true);
			Assert.Empty(Export(new ExportAsZView(dev), "button1_Click", Path.Combine(strDir, "out.z")));

			string strOut = Path.Combine(strDir, "out.z");
			Assert.Equal("ZPLOT2 ASCII", File.ReadLines(strOut).First());
			// The header states the number of points, and it matches the two rows that follow.
			Assert.Contains("  Data Points:                2", File.ReadLines(strOut));
			string[] rows = Rows(strOut, "End Comments");
			Assert.Equal(2, rows.Length);
			// Frequency is the first column, in point order: 1000, then 100 Hz.
			Assert.Equal(1000.0, Numbers(rows[0], '\t')[0]);
			Assert.Equal(100.0, Numbers(rows[1], '\t')[0]);
			// The first step has no impedance points, and no second file is made for it.
			Assert.False(File.Exists(Path.Combine(strDir, "out_2.z")));
		}

		[Fact]
		public void ExportAsBViewWritesSixteenColumnsPerPoint()
		{
			string strDir = TempDir();
			Device dev = NewExperiment(Path.Combine(strDir, "run.par"), "Potentiostatic", "Open Circuit");
			AddPoints(dev, false);
			// This form's export handler is btnExport_Click, not button1_Click.
			Assert.Empty(Export(new ExportAsBView(dev), "btnExport_Click", Path.Combine(strDir, "out.bdat")));

			string strOut = Path.Combine(strDir, "out.bdat");
			// The fourth line is the column header; the rows after it are the points.
			string[] rows = Rows(strOut, File.ReadLines(strOut).ElementAt(3));
			Assert.Equal(16, File.ReadLines(strOut).ElementAt(3).Split('\t').Length);
			Assert.Equal(5, rows.Length);
			double[] second = Numbers(rows[1], '\t');
			Assert.Equal(16, second.Length);
			// Point 1 has time 1 s, its current and E 0.2 V, in columns 5, 7 and 8.
			Assert.Equal(new[] { 1.0, Shown(dev, "Current (A)", 1), 0.2 }, new[] { second[5], second[7], second[8] });	// time, I, E
		}

		[Fact]
		public void ImportEITReadsATextFileIntoTheExperiment()
		{
			string strDir = TempDir();
			Device dev = NewExperiment(Path.Combine(strDir, "run.par"), "Open Circuit");
			string strText = Path.Combine(strDir, "eit.txt");
			// The third line cannot be read as a point, and only the other three reach the data.
			File.WriteAllLines(strText, new[] { "0.25,0.0015,0", "0.5,0.003,0.5", "bad", "0.75,0.0045,1" });

			ImportEIT import = new ImportEIT(dev);
			// The timer fills the file dialog with eit.txt and presses the import form's accept
			// button when that form appears.
			using (UserAtTheKeyboard user = new UserAtTheKeyboard(f => { if (f == import) import.AcceptButton.PerformClick(); return f == import; }, strText))
			{
				import.Import();
				Assert.Empty(user.Messages);
			}

			Assert.Equal(3, dev.Data.NumPointsReady);
			Assert.Equal(new[] { 0.25, 0.5, 0.75 }, dev.Data.GetData("Potential (V)", 0, 3, false, false, "", false));
			// The second point's time is 0.5 s, the third field of its line.
			Assert.Equal(0.5, dev.Data.GetData("Elapsed Time (s)", 1, 1, false, false, "", false)[0]);
			// Saved with the experiment.
			PARFile2 file = new PARFile2();
			file.FilePath = Path.Combine(strDir, "run.par");
			file.Tag = "Segment1";
			// The import is written to the file: index 5 is segment 0, point 2, E 0.75 V, the
			// third point after indices 3 and 4.
			Assert.StartsWith("0,2,0.75,", file.GetSegment(5));
		}

		[Fact]
		public void AnExperimentThatCannotBeWrittenSaysSo()
		{
			string strPath = Path.Combine(TempDir(), "run.par");
			Device dev = NewExperiment(strPath, "Open Circuit");
			File.Delete(strPath);
			// A directory with the file's name makes writing the file fail.
			Directory.CreateDirectory(strPath);		// the file's place is taken
			using (UserAtTheKeyboard user = new UserAtTheKeyboard(null))
			{
				dev.Experiment.SaveToFile(true);
				// Exactly one message box is shown and closed by the timer.
				Assert.Single(user.Messages);
			}
		}

		[Fact]
		public void ExtractDataListsTheStepAfterALoopWithNoSteps()
		{
			string strPath = Path.Combine(TempDir(), "run.par");
			NewExperiment(strPath, "Loop", "Open Circuit");
			PARFile2 file = new PARFile2();
			file.FilePath = strPath;
			file.Tag = "Action1";
			// Action1 is the Loop step; the change is written straight to the file before the
			// dialog reads it.
			file.SetKeyValue("Number of Iterations", "2");
			file.Write();

			// The dialog is made and loaded on a thread of its own, so a load that never ends fails
			// the test instead of holding the test host.
			string[] astrSteps = null;
			// A background thread does not keep the process alive if the load hangs, and Join
			// gives it 10 s.
			System.Threading.Thread load = new System.Threading.Thread(() =>
			{
				ExtractData extract = new ExtractData("");
				((TextBox)typeof(ExtractData).GetField("tbChosenFile", Any).GetValue(extract)).Text = strPath;
				// The path is put in the private text box and the private loader called, as
				// choosing a file would do.
				typeof(ExtractData).GetMethod("LoadActions", Any).Invoke(extract, null);
				ListView lv = (ListView)typeof(ExtractData).GetField("lvAvailableActions", Any).GetValue(extract);
				astrSteps = lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
			});
			load.IsBackground = true;
			load.Start();
			Assert.True(load.Join(10000), "the list of steps was not loaded");
			// The Loop itself is not listed, only the step after it.
			Assert.Equal(new[] { "Open Circuit" }, astrSteps);
		}

		[Fact]
		public void ExtractDataMakesAFileOfOneStep()
		{
			string strDir = TempDir();
			string strPath = Path.Combine(strDir, "run.par");
			Device dev = NewExperiment(strPath, "Potentiostatic", "Open Circuit");
			AddPoints(dev, false);
			// Saves the points into the file before the extract reads it.
			dev.Experiment.SaveToFile(true);

			ExtractData extract = new ExtractData(strPath);
			ListView lv = (ListView)typeof(ExtractData).GetField("lvAvailableActions", Any).GetValue(extract);
			// Both steps are listed in their order in the experiment.
			Assert.Equal(new[] { "Potentiostatic", "Open Circuit" }, lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
			// Unchecking the first step leaves only Open Circuit to extract, and its file carries
			// its step number, 2.
			lv.Items[0].Checked = false;
			typeof(ExtractData).GetMethod("btnExtract_Click", Any).Invoke(extract, new object[] { null, EventArgs.Empty });

			PARFile2 file = new PARFile2();
			file.FilePath = Path.Combine(strDir, "run_Open Circuit_2.par");
			file.Tag = "Action1";
			Assert.Equal("Open Circuit", file.GetKeyValue("Name"));
			// Setting Tag to a section the file lacks throws, so the extracted file holds a single
			// action.
			Assert.Throws<ArgumentException>(() => file.Tag = "Action2");
			file.Tag = "Segment1";
			List<string> rows = new List<string>();
			// Lines containing "=" are key entries; the rest are data lines.
			for (int i = 0; file.GetSegment(i) != null; i++)
				if (!file.GetSegment(i).Contains("="))
					rows.Add(file.GetSegment(i));
			// Only the second step's points (E -0.5 V); the extract renumbers them from segment 0.
			Assert.Equal(new[] { "0,0,-0.5,", "0,1,-0.5," }, rows.Select(r => string.Join(",", r.Split(',').Take(3)) + ",").ToArray());
		}
	}
}
