using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using PowerSTAT;
using Xunit;

namespace PowerSTAT.Tests
{
	/// <summary>
	/// Each technique the program offers, built as the user builds it (the name NewBlock gives,
	/// added to the experiment's DataBrowser, values typed into the step's own lists), made short,
	/// and run on the simulated instrument through Device (DefineSequence of GetSequence, then
	/// DirectStart) to its end. The instrument's log (GLS) names every script command it starts
	/// with its step number, so a step it misreads or waits on shows.
	/// </summary>
	[Collection("Forms")]
	public class TechniqueRunTests
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		/// <summary>
		/// Typed into every step that has the row, the first value its limits accept.
		/// </summary>
		private const string Short = "Time Per Point (s)=0.01;Duration (s)=0.1|1;Segment Duration (s)=0.1;Rest Duration (s)=0.1;" +
									 "Step Time (s)=0.01;Pulse Width (s)=0.01;Step Width (s)=0.02;Start Frequency (Hz)=10000;" +
									 "End Frequency (Hz)=1000;Points Per Decade=2;Number of Iterations=2";

		/// <summary>
		/// The smallest model's techniques, with what else makes them short.
		/// </summary>
		private static readonly string[][] Basic =
		{
			new[] { "Open Circuit", "" }, new[] { "Linear Scan Voltammetry", "Scan Rate (V/s)=5" },
			new[] { "Cyclic Voltammetry", "Scan Rate (V/s)=10" }, new[] { "Cyclic Voltammetry (Multiple Cycles)", "Scan Rate (V/s)=10;Cycles=2" },
			new[] { "Chronoamperometry", "" },
		};

		private static readonly string[][] Others =
		{
			// Voltammetry and pulses.
			new[] { "Staircase Linear Scan Voltammetry", "Step Height (mV)=100" }, new[] { "Staircase Cyclic Voltammetry", "Step Height (mV)=100" },
			new[] { "Staircase Cyclic Voltammetry (Multiple Cycles)", "Step Height (mV)=100" }, new[] { "Multi-Vertex Scan", "" },
			new[] { "Chronopotentiometry", "" }, new[] { "Chronocoulometry", "" },
			new[] { "Recurrent Potential Pulses", "" }, new[] { "Recurrent Galvanic Pulses", "" },
			new[] { "Fast Potential Pulses", "" }, new[] { "Fast Galvanic Pulses", "" },
			new[] { "Square Wave Voltammetry", "Step Height (mV)=100" }, new[] { "Differential Pulse Voltammetry", "Step Height (mV)=100" },
			new[] { "Normal Pulse Voltammetry", "Step Height (mV)=100" }, new[] { "Reverse Normal Pulse Voltammetry", "Step Height (mV)=100" },
			// Corrosion.
			new[] { "Corrosion Open Circuit", "" }, new[] { "Linear Polarization Resistance (LPR)", "Step Height (mV)=5" },
			new[] { "Tafel", "Step Height (mV)=25" }, new[] { "Potentiodynamic", "Step Height (mV)=50" },
			new[] { "Cyclic Polarization", "Step Height (mV)=50" }, new[] { "Potentiostatic", "" }, new[] { "Galvanic Corrosion", "" },
			new[] { "Galvanostatic", "" }, new[] { "Galvanodynamic", "" }, new[] { "ZRA", "" }, new[] { "EN", "" },
			new[] { "Split LPR", "Step Height (mV)=5" }, new[] { "Galvanic Control LPR", "" },
			// Impedance.
			new[] { "Potentiostatic EIS", "" }, new[] { "Galvanostatic EIS", "" }, new[] { "Mott-Schottky", "" },
			// Energy, the composite ones as loops of the single ones.
			new[] { "Energy Open Circuit", "" }, new[] { "Constant Potential", "" }, new[] { "Constant Current", "" },
			new[] { "Constant Power", "" }, new[] { "Constant Resistance", "" }, new[] { "CC-CV", "" },
			new[] { "Current CCDPL", "" }, new[] { "Power CCD", "" }, new[] { "Resistance CCD", "" },
			new[] { "Charge-Discharge", "" }, new[] { "GITT", "" }, new[] { "PITT", "" },
		};

		/// <summary>
		/// Pre-experiment and sequence steps, which need not give points.
		/// </summary>
		private static readonly string[][] Steps =
		{
			new[] { "Condition", "Frequency (Hz)=10" }, new[] { "Deposition", "" }, new[] { "Equilibration", "" }, new[] { "Purge", "" },
			new[] { "iR Determination", "" }, new[] { "Loop", "" }, new[] { "Time Delay", "" }, new[] { "Message Prompt", "" },
			new[] { "Measure Open Circuit", "" }, new[] { "Auxiliary Interface", "" }, new[] { "Run External Application", "" },
			new[] { "DAC Control", "" }, new[] { "EMail", "" }, new[] { "Auto Current Range Setup", "" }, new[] { "Display Message", "" },
		};

		[Fact]
		public void TheSmallestModelsTechniquesRunToTheirEndWithPoints()
		{
			WithSimulator(null, dev =>
			{
				// RRDE is offered to every instrument but needs a second one.
				Assert.Equal(Basic.Select(t => t[0]).OrderBy(s => s), Offered(dev).Where(s => s != "RRDE").OrderBy(s => s));
				foreach (string[] technique in Basic)
				{
					int iPoints = Run(dev, technique[0], technique[1], db => Assert.True(string.IsNullOrEmpty(db.CanStart()), technique[0] + ": " + db.CanStart()));
					Assert.True(iPoints > 0, technique[0] + " gave no points");
				}
			});
		}

		[Fact]
		public void EveryOtherTechniqueRunsThroughEachOfItsSteps()
		{
			WithSimulator(VersaStatCommonDefinitions.CAPABILITIES_MODEL_400 | VersaStatCommonDefinitions.CAPABILITIES_MODEL_500 |
						  VersaStatCommonDefinitions.CAPABILITIES_FRA, dev =>
			{
				HashSet<string> offered = Offered(dev);
				List<string> failed = new List<string>();
				foreach (string[] technique in Others.Concat(Steps))
				{
					// Display Message is offered to the 4000 family only; its script runs anywhere.
					Assert.True(offered.Contains(technique[0]) || technique[0] == "Display Message", technique[0] + " is not offered");
					try
					{
						int iPoints = Run(dev, technique[0], technique[1], null);
						Assert.True(iPoints > 0 || Steps.Contains(technique), technique[0] + " gave no points");
					}
					catch (Exception ex)
					{
						failed.Add(ex.Message);
						if (dev.AcquisitionRunning)
							dev.Stop();
						WaitFor(() => !dev.AcquisitionRunning, 5, "stop did not end the run");
					}
				}
				Assert.True(failed.Count == 0, string.Join("\n", failed));
			});
		}

		/// <summary>
		/// Builds the technique in a new experiment, types the short values, runs it to its end
		/// and checks the instrument started every step that has a command, in order, and ended
		/// the sequence itself. Returns the points that came in.
		/// </summary>
		private static int Run(Device dev, string strName, string strEdits, Action<DataBrowser> check)
		{
			DataBrowser db = new DataBrowser(dev);
			dev.Experiment.m_DataBrowser = db;
			try
			{
				db.AddNewAction(strName, null, dev.Experiment.PARFile);
				if (strName == "Loop")
				{
					// Loop #1 { Measure Open Circuit, Loop #2 { Chronoamperometry } }
					db.AddNewAction("Measure Open Circuit", null, "Loop #1", 0, dev.Experiment.PARFile);
					db.AddNewAction("Loop #2", null, "Loop #1", 0, dev.Experiment.PARFile);
					db.AddNewAction("Chronoamperometry", null, "Loop #2", 0, dev.Experiment.PARFile);
				}
				else if (strName == "Condition")
				{
					// Pulsing between two potentials: two commands repeated by a LOOPBAK of its own.
					((RadioButton)typeof(ActionUICondition).GetField("radioButton2", Any).GetValue(db.Actions[1])).Checked = true;
				}
				else if (strName == "Run External Application")
				{
					Lists((ActionUI)db.Actions[1]).SelectMany(lv => lv.Items.Cast<ListViewItem>()).First(i => i.Text == "File Path").SubItems[1].Text = "/bin/true";
				}
				foreach (ActionUI aui in db.Actions)
					Type(aui, Short + ";" + strEdits);
				if (check != null)
					check(db);

				string strScript = db.GetSequence();
				List<int> expected = db.Actions.Cast<ActionUI>().Select((a, i) => a.ActionName.StartsWith("Loop") || a.ActionScript.Length == 0 ? -1 : i)
					.Where(i => i >= 0).ToList();
				int iPointsBefore = dev.Data.NumPointsTransferredToPc2();
				InstrumentLog(dev);

				dev.DefineSequence(strScript, strName);
				dev.DirectStart();
				WaitFor(() => !dev.AcquisitionRunning, 15, strName + " did not end: " + strScript);
				string strLog = InstrumentLog(dev);

				List<int> started = Regex.Matches(strLog, @"Step (\d+): ").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
				Assert.True(expected.SequenceEqual(started.Distinct()), strName + ": steps " + string.Join(",", started) + " of " + strScript);
				// Both loops run twice: the outer body twice, the inner one twice each time.
				if (strName == "Loop")
					Assert.Equal(new[] { 2, 4, 4, 2, 4, 4 }, started);
				return dev.Data.NumPointsTransferredToPc2() - iPointsBefore;
			}
			finally
			{
				db.Dispose();
			}
		}

		/// <summary>
		/// A simulated instrument with an experiment of its own; uiCapabilities, when given, are
		/// what the instrument reports. Dialogs the steps open are answered: counts get 2, message
		/// boxes are closed.
		/// </summary>
		private static void WithSimulator(uint? uiCapabilities, Action<Device> test)
		{
			frmMain main = new frmMain(false);
			Device dev = new Device("Simulator TechniqueRunTests " + Guid.NewGuid().ToString("N"), main, 1, null);
			string strPath = Path.Combine(Path.GetTempPath(), "technique_" + Guid.NewGuid().ToString("N") + ".par");
			System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
			user.Interval = 50;
			user.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible && x != main).ToList())
				{
					if (f.GetType().Name.Contains("MessageBox"))
					{
						f.Close();
						continue;
					}
					foreach (TextBox tb in Descendants(f).OfType<TextBox>())
						tb.Text = "2";
					Button ok = Descendants(f).OfType<Button>().FirstOrDefault(b => b.Name == "OKBtn");
					if (ok != null)
						ok.PerformClick();
				}
			};
			try
			{
				if (uiCapabilities.HasValue)
				{
					((WinUsbInterface.WinUsbDeviceSimulator)dev.VersaSTATDevice).SetCapabilities(uiCapabilities.Value);
					typeof(Device).GetMethod("Initialize", Any).Invoke(dev, null);
				}
				Experiment exp = new Experiment(dev);
				typeof(Device).GetField("m_Experiment", Any).SetValue(dev, exp);
				exp.PARFile.FilePath = strPath;
				IntPtr handle = dev.Handle;     // the window instrument messages are handled from
				user.Start();
				test(dev);
			}
			finally
			{
				user.Dispose();
				dev.CloseDevice();
				dev.Dispose();
				main.Dispose();
				try { File.Delete(strPath); File.Delete(strPath + ".psbd"); } catch (Exception) { }
			}
		}

		/// <summary>
		/// The names of the techniques NewBlock offers the instrument (its black items).
		/// </summary>
		private static HashSet<string> Offered(Device dev)
		{
			using (NewBlock nb = new NewBlock(dev))
			{
				return new HashSet<string>(typeof(NewBlock).GetFields(Any).Where(f => typeof(ListView).IsAssignableFrom(f.FieldType))
					.SelectMany(f => ((ListView)f.GetValue(nb)).Items.Cast<ListViewItem>())
					.Where(i => i.ForeColor.ToArgb() == Color.Black.ToArgb() && i.Tag is string).Select(i => (string)i.Tag));
			}
		}

		/// <summary>
		/// Types each "row=value|value" into the step's rows of that name, the first value the
		/// step's limits accept, as the in-place editor does.
		/// </summary>
		private static void Type(ActionUI aui, string strEdits)
		{
			foreach (string[] edit in strEdits.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split('=')))
			{
				foreach (ListViewItem lvi in Lists(aui).SelectMany(lv => lv.Items.Cast<ListViewItem>()).Where(i => i.Text == edit[0] && i.SubItems.Count > 1).ToList())
				{
					string strValue = edit[1].Split('|').Select(v => double.Parse(v, CultureInfo.InvariantCulture).ToString(CultureInfo.CurrentCulture))
						.FirstOrDefault(v => (bool)typeof(ActionUI).GetMethod("CheckLimits", Any).Invoke(aui, new object[] { lvi, 1, v }));
					if (strValue == null)
						continue;
					typeof(ActionUI).GetField("m_lviSelItem", Any).SetValue(aui, lvi);
					typeof(ActionUI).GetField("m_iSelSubItemIndex", Any).SetValue(aui, 1);
					typeof(ActionUI).GetField("strLastText", Any).SetValue(aui, lvi.SubItems[1].Text);
					TextBox tb = new TextBox();
					tb.Text = strValue;
					typeof(ActionUI).GetMethod("Edit_Leave", Any).Invoke(aui, new object[] { tb, EventArgs.Empty });
				}
			}
		}

		private static IEnumerable<ListView> Lists(ActionUI aui)
		{
			return Descendants(aui).OfType<ListView>();
		}

		private static IEnumerable<Control> Descendants(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control grandChild in Descendants(child))
					yield return grandChild;
			}
		}

		/// <summary>
		/// The instrument's log since it was last read.
		/// </summary>
		private static string InstrumentLog(Device dev)
		{
			Assert.True(dev.SendIOCommand("GLS", true));
			return dev.GetResponse();
		}

		private static void WaitFor(Func<bool> condition, double dSeconds, string strWhat)
		{
			DateTime limit = DateTime.Now.AddSeconds(dSeconds);
			while (!condition())
			{
				Assert.True(DateTime.Now < limit, strWhat);
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}
	}
}
