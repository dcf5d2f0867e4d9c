using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PowerSTAT;
using PowerSTAT.Languages;
using Xunit;

namespace PowerSTAT.Tests
{
	/// <summary>
	/// Experiments built the way the program builds them: the no-instrument device opens a new
	/// experiment file, a DataBrowser takes steps by name, the steps are edited through their own
	/// edit and limits code, saved with DataBrowser.SaveToFile + PARFile2.Write, and the device
	/// opens the file again.
	/// </summary>
	[Collection("Forms")]
	public class ActionsTests
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		private static string TempPath()
		{
			return Path.Combine(Path.GetTempPath(), "actions_" + Guid.NewGuid().ToString("N") + ".par");
		}

		/// <summary>
		/// The no-instrument device with a new experiment file at strPath, as the main window
		/// makes it (the file's header, then the device opens the file).
		/// </summary>
		private static Device NewDevice(string strPath)
		{
			frmMain main = new frmMain(false);
			Device dev = new Device(Strings.NoInstrument, main, 1, null);
			using (StreamWriter sw = File.CreateText(strPath))
				main.WriteDefaultFileData(sw);
			dev.CreateExperiment(strPath, true);
			return dev;
		}

		private static List<ListView> Lists(ActionUI aui)
		{
			return (List<ListView>)typeof(ActionUI).GetField("m_capabilities", Any).GetValue(aui);
		}

		private static bool CheckLimits(ActionUI aui, ListViewItem lvi, int iCol, string strValue)
		{
			return (bool)typeof(ActionUI).GetMethod("CheckLimits", Any).Invoke(aui, new object[] { lvi, iCol, strValue });
		}

		/// <summary>
		/// Types strValue into the cell and leaves it, as the in-place editor does.
		/// </summary>
		private static void Edit(ActionUI aui, ListViewItem lvi, int iCol, string strValue)
		{
			typeof(ActionUI).GetField("m_lviSelItem", Any).SetValue(aui, lvi);
			typeof(ActionUI).GetField("m_iSelSubItemIndex", Any).SetValue(aui, iCol);
			typeof(ActionUI).GetField("strLastText", Any).SetValue(aui, lvi.SubItems[iCol].Text);
			TextBox tb = new TextBox();
			tb.Text = strValue;
			typeof(ActionUI).GetMethod("Edit_Leave", Any).Invoke(aui, new object[] { tb, EventArgs.Empty });
		}

		/// <summary>
		/// In each list of each step, the first typed number is changed to the first of a few
		/// candidates that the step's limits check accepts.
		/// </summary>
		private static void EditOneValuePerList(DataBrowser db)
		{
			string[] candidates = new double[] { 0.5, 2, 3, 0.25, 20, -0.5 }.Select(c => c.ToString(CultureInfo.CurrentCulture)).ToArray();
			foreach (ActionUI aui in db.Actions)
			{
				foreach (ListView lv in Lists(aui))
				{
					foreach (ListViewItem lvi in lv.Items)
					{
						double d;
						if (!(lvi.Tag is string) || !((string)lvi.Tag).StartsWith("0~1") || lvi.SubItems.Count < 2
							|| !double.TryParse(lvi.SubItems[1].Text, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
							continue;
						string strNew = candidates.FirstOrDefault(c => c != lvi.SubItems[1].Text && CheckLimits(aui, lvi, 1, c));
						if (strNew != null)
						{
							Edit(aui, lvi, 1, strNew);
							break;
						}
					}
				}
			}
		}

		private static string[] Names(DataBrowser db)
		{
			return db.Actions.Cast<ActionUI>().Select(a => a.ActionName + "@" + a.ParentNode).ToArray();
		}

		/// <summary>
		/// Builds the steps, edits them, saves, reopens, and checks the reopened experiment has the
		/// same steps, values and script.
		/// </summary>
		private static DataBrowser RoundTrip(string[] steps, Action<DataBrowser, PARFile2> edit)
		{
			string strPath = TempPath();
			try
			{
				Device dev = NewDevice(strPath);
				DataBrowser db = new DataBrowser(dev);
				foreach (string strStep in steps)
				{
					db.AddNewAction(strStep, null, dev.Experiment.PARFile);
				}
				EditOneValuePerList(db);
				if (edit != null)
					edit(db, dev.Experiment.PARFile);
				string strValues = db.GetProperties();

				db.SaveToFile(dev.Experiment.PARFile);
				dev.Experiment.PARFile.Write();
				dev.CreateExperiment(strPath, true);
				DataBrowser reopened = dev.Experiment.Properties;

				Assert.Equal(Names(db), Names(reopened));
				Assert.Equal(strValues, reopened.GetProperties());
				Assert.Equal(db.GetSequence(), reopened.GetSequence());
				return reopened;
			}
			finally
			{
				File.Delete(strPath);
			}
		}

		[Fact]
		public void VoltammetryStepsSaveAndReopenWithTheSameScript()
		{
			// Fast Galvanic Pulses is left out: its four pulse currents are saved under one key
			// (Strings.CurrentA1..A4 all read "Current (A)"), so they do not come back apart.
			string[] steps = { "Open Circuit", "Linear Scan Voltammetry", "Cyclic Voltammetry", "Cyclic Voltammetry (Multiple Cycles)",
							   "Staircase Linear Scan Voltammetry", "Staircase Cyclic Voltammetry", "Staircase Cyclic Voltammetry (Multiple Cycles)",
							   "Multi-Vertex Scan", "Chronoamperometry", "Chronopotentiometry", "Chronocoulometry", "Fast Potential Pulses",
							   "Square Wave Voltammetry", "Differential Pulse Voltammetry", "Normal Pulse Voltammetry",
							   "Reverse Normal Pulse Voltammetry" };
			DataBrowser db = RoundTrip(steps, null);
			Assert.Equal(steps.Length + 1, db.Actions.Count);
		}

		[Fact]
		public void CorrosionStepsSaveAndReopenWithTheSameScript()
		{
			string[] steps = { "Corrosion Open Circuit", "Linear Polarization Resistance (LPR)", "Tafel", "Potentiodynamic",
							   "Cyclic Polarization", "Potentiostatic", "Galvanic Corrosion", "Galvanostatic", "Galvanodynamic", "ZRA", "EN",
							   "Split LPR", "Galvanic Control LPR" };
			DataBrowser db = RoundTrip(steps, null);
			Assert.Equal(steps.Length + 1, db.Actions.Count);
		}

		[Fact]
		public void ImpedanceStepsSaveAndReopenWithTheSameScript()
		{
			string[] steps = { "Potentiostatic EIS", "Galvanostatic EIS", "Mott-Schottky" };
			DataBrowser db = RoundTrip(steps, null);
			Assert.Equal(steps.Length + 1, db.Actions.Count);
		}

		[Fact]
		public void EnergyStepsSaveAndReopenWithTheSameScript()
		{
			string[] steps = { "Energy Open Circuit", "Constant Potential", "Constant Current", "Constant Power", "Constant Resistance", "CC-CV" };
			DataBrowser db = RoundTrip(steps, null);
			Assert.Equal(steps.Length + 1, db.Actions.Count);
		}

		/// <summary>
		/// The pre-experiment and sequence steps, with the common properties edited too. The
		/// e-mail step's script carries the seven '~' fields in the order Device.SendEmail reads
		/// them (recipient, subject, body, attach, server, user, password).
		/// </summary>
		[Fact]
		public void PreExperimentAndSequenceStepsSaveAndReopenWithTheSameScript()
		{
			string[] steps = { "Condition", "Deposition", "Equilibration", "Purge", "iR Determination", "Time Delay", "Message Prompt",
							   "Measure Open Circuit", "Auxiliary Interface", "Run External Application", "DAC Control", "EMail",
							   "Auto Current Range Setup", "Display Message" };
			DataBrowser db = RoundTrip(steps, delegate(DataBrowser d, PARFile2 f)
			{
				ActionUICommon common = (ActionUICommon)d.Actions[0];
				common.SetComment("first run\r\nsecond line");
				common.SetOC("125.000 mV");
				ActionUI email = d.Actions.Cast<ActionUI>().First(a => a.ActionName == "EMail");
				ListView lv = Lists(email)[0];
				Edit(email, lv.Items[0], 1, "lab@example.org");
				Edit(email, lv.Items[4], 1, "smtp.example.org");
			});

			ActionUICommon reopenedCommon = (ActionUICommon)db.Actions[0];
			Assert.Equal("first run second line", Lists(reopenedCommon)[0].Items.Cast<ListViewItem>().Last().SubItems[1].Text);
			Assert.Equal(0.5, Convert.ToDouble(reopenedCommon.Area));	// the first number of Common edited above

			string strScript = db.Actions.Cast<ActionUI>().First(a => a.ActionName == "EMail").ActionScript;
			Assert.StartsWith("EMAIL__(", strScript);
			string[] fields = strScript.Substring(8, strScript.Length - 9).Split('~');
			Assert.Equal(7, fields.Length);
			Assert.Equal("lab@example.org", fields[0]);
			Assert.Equal("No", fields[3]);
			Assert.Equal("smtp.example.org", fields[4]);
		}

		/// <summary>
		/// Typed values outside a step's limits are refused, and a pasted one is put back when the
		/// cell is left.
		/// </summary>
		[Fact]
		public void ValuesOutsideTheLimitsAreRefused()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Time Delay", null, dev.Experiment.PARFile);
			db.AddNewAction("Deposition", null, dev.Experiment.PARFile);

			ActionUICommon common = (ActionUICommon)db.Actions[0];
			ListViewItem area = Lists(common)[0].Items[0];
			Assert.False(CheckLimits(common, area, 1, "-1"));
			Assert.False(CheckLimits(common, area, 1, "1" + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "5x"));
			Assert.True(CheckLimits(common, area, 1, "2"));

			ActionUI delay = (ActionUI)db.Actions[1];
			ListViewItem duration = Lists(delay)[0].Items[0];
			Assert.False(CheckLimits(delay, duration, 1, "0"));
			Assert.False(CheckLimits(delay, duration, 1, "700000"));
			Assert.True(CheckLimits(delay, duration, 1, "60"));
			Edit(delay, duration, 1, "999999");
			Assert.Equal("10", duration.SubItems[1].Text);
			Edit(delay, duration, 1, "60");
			Assert.Equal("TimeDly(1,60,Time Delay)", delay.ActionScript);

			ActionUI deposition = (ActionUI)db.Actions[2];
			ListViewItem potential = Lists(deposition)[0].Items[0];
			Assert.False(CheckLimits(deposition, potential, 1, "1000"));
			Assert.True(CheckLimits(deposition, potential, 1, "-0.5"));
		}

		/// <summary>
		/// A colon typed as the first character of the loop count is refused, and the fifth fast
		/// galvanic pulse's current is held to the same limits as the first four.
		/// </summary>
		[Fact]
		public void LoopCountColonAndFifthPulseCurrentAreRefused()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Loop", null, dev.Experiment.PARFile);
			db.AddNewAction("Fast Galvanic Pulses", null, dev.Experiment.PARFile);
			File.Delete(strPath);

			ActionUI loop = (ActionUI)db.Actions[1];
			Assert.False(CheckLimits(loop, Lists(loop)[0].Items[0], 1, ":"));

			ActionUI pulses = (ActionUI)db.Actions[2];
			ListView lv = Lists(pulses)[0];
			Assert.False(CheckLimits(pulses, lv.Items[1], 1, "1000"));
			Assert.False(CheckLimits(pulses, lv.Items[5], 1, "1000"));
		}

		/// <summary>
		/// In a culture with a comma decimal separator the Mott-Schottky step height goes into the
		/// script with a '.', so it stays one field of its segment.
		/// </summary>
		[Fact]
		public void MottSchottkyStepHeightKeepsTheScriptFieldsInACommaCulture()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Mott-Schottky", null, dev.Experiment.PARFile);
			File.Delete(strPath);
			ActionUI ms = (ActionUI)db.Actions[1];
			CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
			try
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				ListViewItem steps = Lists(ms).SelectMany(l => l.Items.Cast<ListViewItem>()).First(i => i.Text == Strings.NumberOfSteps);
				Edit(ms, steps, 1, "3");
				Assert.Contains("ACSTATC(0.01,0.5,vs Previous,", ms.ActionScript);	// 3 steps from 0 V to 1 V: 500 mV each
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = ci;
			}
		}

		/// <summary>
		/// A value picked from a step's list with the mouse goes into the cell and the saved file,
		/// the list opened by a click on the cell and closed by the release on an item.
		/// </summary>
		[Fact]
		public void AValuePickedFromAListGoesIntoTheCellAndTheFile()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Potentiostatic", null, dev.Experiment.PARFile);
			ActionUI aui = (ActionUI)db.Actions[1];
			using (Form form = new Form())
			{
				form.Controls.Add(aui);
				form.Show();
				Application.DoEvents();
				ListView lv = Lists(aui)[0];
				Rectangle rect = lv.Items[0].SubItems[2].Bounds;
				Raise(lv, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, rect.X + 2, rect.Y + 2, 0));
				Raise(lv, "OnClick", EventArgs.Empty);
				ListBox lb = aui.Controls.OfType<ListBox>().Single();
				lb.SelectedItem = "vs OC";
				Raise(lb, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
				Application.DoEvents();
				Assert.True(lb.IsDisposed);
				Assert.Equal("vs OC", lv.Items[0].SubItems[2].Text);
			}
			db.SaveToFile(dev.Experiment.PARFile);
			dev.Experiment.PARFile.Write();
			Assert.Contains("Versus=vs OC", File.ReadAllText(strPath));
			File.Delete(strPath);
		}

		private static void Raise(Control c, string strMethod, EventArgs e)
		{
			c.GetType().GetMethod(strMethod, Any).Invoke(c, new object[] { e });
		}

		/// <summary>
		/// Steps inside a loop: the loop jumps back over every command of its body, counting the
		/// open circuit measurement added before each measuring step when Common asks for it.
		/// </summary>
		[Fact]
		public void LoopsJumpBackOverTheirBodyAndReopen()
		{
			DataBrowser db = RoundTrip(new string[] { "Loop" }, delegate(DataBrowser d, PARFile2 f)
			{
				d.AddNewAction("Deposition", null, "Loop #1", 0, f);		// 3 commands
				d.AddNewAction("Time Delay", null, "Loop #1", 0, f);		// 1 command
				d.AddNewAction("Chronoamperometry", null, "Loop #1", 0, f);	// measuring step
				ActionUICommon common = (ActionUICommon)d.Actions[0];
				ListViewItem remeasure = Lists(common)[0].Items.Cast<ListViewItem>().First(i => i.Text == Strings.RemeasureOCPerAction);
				remeasure.SubItems[1].Text = "Yes";
			});

			string strSeq = db.GetSequence();
			ActionUI ca = db.Actions.Cast<ActionUI>().First(a => a.ActionName == "Chronoamperometry");
			int iBack = 3 + 1 + 1 + ca.GetNumberOfInternalScriptParts();
			Assert.Contains("MEASROC()" + ca.ActionScript, strSeq);
			Assert.Contains("LoopBak(" + iBack + ",", strSeq);
			Assert.Equal(new string[] { "Common@Common", "Loop #1@Common", "Deposition@Loop #1", "Time Delay@Loop #1", "Chronoamperometry@Loop #1" },
						 Names(db));
		}

		/// <summary>
		/// Recurrent pulses ask how many loops and pulses, and come in as a loop holding that many
		/// pulse steps; with 0 loops the pulses go straight into the experiment.
		/// </summary>
		[Fact]
		public void RecurrentPulsesAskForLoopsAndPulses()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);

			AnswerRecurrentQuestions("3", "4");
			db.AddNewAction("Recurrent Potential Pulses", null, dev.Experiment.PARFile);
			Assert.Equal("Loop #1", ((ActionUI)db.Actions[1]).ActionName);
			Assert.Equal(4, db.Actions.Cast<ActionUI>().Count(a => a.ActionName == "Recurrent Potential Pulses" && a.ParentNode == "Loop #1"));
			Assert.Contains(",2,", ((ActionUI)db.Actions[1]).ActionScript);	// LoopBak(back, loops - 1, seconds)

			AnswerRecurrentQuestions("0", "2");
			db.AddNewAction("Recurrent Galvanic Pulses", null, dev.Experiment.PARFile);
			Assert.Equal(2, db.Actions.Cast<ActionUI>().Count(a => a.ActionName == "Recurrent Galvanic Pulses" && a.ParentNode == "Common"));
		}

		private static ListViewItem Row(ActionUI aui, string strLabel)
		{
			return Lists(aui).SelectMany(l => l.Items.Cast<ListViewItem>()).First(i => i.Text == strLabel);
		}

		/// <summary>
		/// Cyclic Voltammetry with no vertex hold is one command, the last one, so it carries the
		/// Leave Cell ON choice; the voltage range comes back from the file it was saved to.
		/// </summary>
		[Fact]
		public void CyclicVoltammetryKeepsLeaveCellOnAndVoltageRange()
		{
			DataBrowser db = RoundTrip(new string[] { "Cyclic Voltammetry" }, delegate(DataBrowser d, PARFile2 f)
			{
				ActionUI cv = (ActionUI)d.Actions[1];
				Lists(cv).First(l => l.Name == "EndPointProperties").Items[1].SubItems[3].Text = "0";
				Lists(cv).First(l => l.Name == "CellProperties").Items[0].SubItems[1].Text = "No";
				Row(cv, "Voltage Range").SubItems[1].Text = "+/-2V";
			});
			ActionUI reopened = (ActionUI)db.Actions[1];
			Assert.Equal("+/-2V", Row(reopened, "Voltage Range").SubItems[1].Text);
			string strScript = reopened.ActionScript;
			Assert.StartsWith("DCRapCV(", strScript);
			string[] fields = strScript.TrimEnd(')').Split(',');
			Assert.Equal("No", fields[fields.Length - 5]);	// Leave Cell ON, then four instrument fields
		}

		/// <summary>
		/// A time per point or a pulse frequency of zero leaves no point count or period, so the
		/// cell gets its previous value back when it is left.
		/// </summary>
		[Fact]
		public void ZeroTimePerPointOrFrequencyIsPutBack()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Chronopotentiometry", null, dev.Experiment.PARFile);
			db.AddNewAction("Condition", null, dev.Experiment.PARFile);

			ActionUI cp = (ActionUI)db.Actions[1];
			ListViewItem timePerPoint = Row(cp, Strings.TimePerPointS);
			string strBefore = timePerPoint.SubItems[1].Text;
			Edit(cp, timePerPoint, 1, "0");
			Assert.Equal(strBefore, timePerPoint.SubItems[1].Text);

			ActionUI condition = (ActionUI)db.Actions[2];
			((RadioButton)typeof(ActionUICondition).GetField("radioButton2", Any).GetValue(condition)).Checked = true;
			ListViewItem frequency = Row(condition, Strings.FrequencyHz);
			strBefore = frequency.SubItems[1].Text;
			Edit(condition, frequency, 1, "0");
			Assert.Equal(strBefore, frequency.SubItems[1].Text);
			Assert.Contains("LOOPBAK(", condition.ActionScript);
			File.Delete(strPath);
		}

		/// <summary>
		/// A shorter time per point caps the resolution at the largest whole number that keeps each
		/// sub-step at least the instrument's minimum step width; a fraction would go into the
		/// script and the file.
		/// </summary>
		[Fact]
		public void CappedResolutionStaysWhole()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			string[] steps = { "Constant Potential", "Constant Current", "Constant Power", "Constant Resistance", "CC-CV", "Energy Open Circuit" };
			foreach (string strStep in steps)
				db.AddNewAction(strStep, null, dev.Experiment.PARFile);
			foreach (ActionUI aui in db.Actions.Cast<ActionUI>().Skip(1))
			{
				Edit(aui, Row(aui, Strings.DeltaResolution), 1, "1000");
				Edit(aui, Row(aui, Strings.TimePerPointS), 1, 0.001505.ToString(CultureInfo.CurrentCulture));
				string strResolution = Row(aui, Strings.DeltaResolution).SubItems[1].Text;
				Assert.NotEqual("1000", strResolution);
				Assert.True(double.Parse(strResolution, CultureInfo.CurrentCulture) % 1 == 0, aui.ActionName + ": " + strResolution);
			}
			File.Delete(strPath);
		}

		/// <summary>
		/// A recurrent galvanic pulse's summary lists its current row, which has two cells only.
		/// </summary>
		[Fact]
		public void RecurrentGalvanicPulsesGiveTheirParameters()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			AnswerRecurrentQuestions("0", "2");
			db.AddNewAction("Recurrent Galvanic Pulses", null, dev.Experiment.PARFile);
			ActionUI aui = db.Actions.Cast<ActionUI>().Last();
			ListViewItem current = Lists(aui).First(lv => lv.Name == "EndPointProperties").Items[0];
			Assert.Contains("  " + current.Text + " = " + current.SubItems[1].Text + "\n", aui.GetParameters());
			File.Delete(strPath);
		}

		/// <summary>
		/// Every ramp command of a multi-vertex scan ends with the chosen voltage range, as its hold
		/// commands do.
		/// </summary>
		[Fact]
		public void MultiVertexRampsEndWithTheVoltageRange()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Multi-Vertex Scan", null, dev.Experiment.PARFile);
			ActionUI aui = (ActionUI)db.Actions[1];
			string strRange = Lists(aui).First(lv => lv.Name == "InstrumentProperties").Items[1].SubItems[1].Text;
			string[] ramps = aui.ActionScript.Split(new[] { "EDCRamp(" }, StringSplitOptions.None).Skip(1).ToArray();
			Assert.NotEmpty(ramps);
			foreach (string strRamp in ramps)
				Assert.Equal(strRange, strRamp.Substring(0, strRamp.IndexOf(')')).Split(',').Last());
			File.Delete(strPath);
		}

		/// <summary>
		/// An Open Circuit step saved without the LCI bandwidth key, as older files are, still
		/// loads the values read after it.
		/// </summary>
		[Fact]
		public void OpenCircuitWithoutTheLCIBandwidthKeyLoadsTheRest()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Open Circuit", null, dev.Experiment.PARFile);
			Lists((ActionUI)db.Actions[1]).First(lv => lv.Name == "InstrumentProperties").Items[2].SubItems[1].Text = "4/4";
			db.SaveToFile(dev.Experiment.PARFile);
			dev.Experiment.PARFile.Tag = "Action1";
			dev.Experiment.PARFile.RemoveKey(Strings.LCIBandwidthLimit);
			dev.Experiment.PARFile.Write();
			dev.CreateExperiment(strPath, true);
			ActionUI reopened = (ActionUI)dev.Experiment.Properties.Actions[1];
			Assert.Equal("4/4", Lists(reopened).First(lv => lv.Name == "InstrumentProperties").Items[2].SubItems[1].Text);
			File.Delete(strPath);
		}

		/// <summary>
		/// A step whose time per point is no number does not load; the step after it still does.
		/// </summary>
		[Fact]
		public void AStepThatFailsToLoadLeavesTheStepsAfterIt()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Open Circuit", null, dev.Experiment.PARFile);
			db.AddNewAction("Time Delay", null, dev.Experiment.PARFile);
			db.SaveToFile(dev.Experiment.PARFile);
			dev.Experiment.PARFile.Tag = "Action1";
			dev.Experiment.PARFile.SetKeyValue("Time Per Point (s)", "one");
			dev.Experiment.PARFile.Write();
			dev.CreateExperiment(strPath, true);
			Assert.Equal(new string[] { "Common@Common", "Time Delay@Common" }, Names(dev.Experiment.Properties));
			File.Delete(strPath);
		}

		/// <summary>
		/// Two copied top-level steps pasted on a selected loop both go into the loop, and the
		/// steps keep the tree's order.
		/// </summary>
		[Fact]
		public void CopiedStepsPastedOnALoopAllGoIntoTheLoop()
		{
			string strPath = TempPath();
			Device dev = NewDevice(strPath);
			DataBrowser db = new DataBrowser(dev);
			db.AddNewAction("Loop #1", null, "Common", 0, dev.Experiment.PARFile);
			db.AddNewAction("Time Delay", null, "Loop #1", 0, dev.Experiment.PARFile);
			db.AddNewAction("Open Circuit", null, "Common", 0, dev.Experiment.PARFile);
			db.AddNewAction("Deposition", null, "Common", 0, dev.Experiment.PARFile);
			db.Show();
			Application.DoEvents();
			MultiSelectTreeview.MultiSelectTreeview tree = (MultiSelectTreeview.MultiSelectTreeview)typeof(DataBrowser).GetField("treeView1", Any).GetValue(db);
			TreeNode common = tree.Nodes[0];
			tree.SelectedNodes = new List<TreeNode> { common.Nodes[1], common.Nodes[2] };
			typeof(DataBrowser).GetMethod("copyToolStripMenuItem_Click", Any).Invoke(db, new object[] { null, EventArgs.Empty });
			tree.SelectedNode = common.Nodes[0];
			typeof(DataBrowser).GetMethod("PerformPasteOperation", Any).Invoke(db, null);
			Assert.Equal(new string[] { "Common@Common", "Loop #1@Common", "Time Delay@Loop #1", "Open Circuit@Loop #1", "Deposition@Loop #1",
										"Open Circuit@Common", "Deposition@Common" }, Names(db));
			db.Close();
			File.Delete(strPath);
		}

		/// <summary>
		/// Answers the next RecurrentQuestions dialog: types the counts and presses OK.
		/// </summary>
		private static void AnswerRecurrentQuestions(string strLoops, string strPulses)
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				RecurrentQuestions rq = Application.OpenForms.OfType<RecurrentQuestions>().FirstOrDefault();
				if (rq == null)
					return;
				timer.Stop();
				rq.Controls["tbNumLoops"].Text = strLoops;
				rq.Controls["tbNumPulses"].Text = strPulses;
				((Button)rq.Controls["OKBtn"]).PerformClick();
			};
			timer.Start();
		}
	}
}
