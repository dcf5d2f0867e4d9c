/*
 * Drives the program's main window in-process, the way a user would, and checks what it does. Each
 * test opens a shown frmMain through OpenMain and acts on it through its public methods, menu
 * entries clicked with PerformClick, and toolbar buttons raised by reflection. A test that waits
 * on a run or a dialog pumps messages itself with Pump or PumpUntil, because the window and
 * FormCloser's timer only act while messages flow. The finally block always closes the window
 * through CloseMain. Registry values under HKCU\Software\PAR\BRILAVEL are read before a test
 * changes them and written back in finally. Experiment files go into a new temporary folder each
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT;
using PowerSTAT.Languages;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace PowerSTAT.Tests
{
	/// <summary>
	/// The main window as the program runs it: its instrument tiles, the start dialog's answers,
	/// selecting and adding instruments, the menu, closing an instrument and the single start.
	/// The start's own dialogs are left out (frmMain(false)); every other dialog that opens is
	/// closed by a timer, which records its type.
	/// </summary>
	[Collection("Forms")]
	public class MainWindowTests
	{
		/// <summary>
		/// Each call makes a new folder named with a GUID, so the experiment files of different
		/// tests, or of repeated runs, never share a path.
		/// </summary>
		private static string TempDir()
		{
			string strDir = Path.Combine(Path.GetTempPath(), "mainwin_" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			return strDir;
		}

		/// <summary>
		/// The 100 ms pump after Show lets the window handle its start-up messages before any test
		/// looks at its devices or docked windows.
		/// </summary>
		private static frmMain OpenMain()
		{
			frmMain main = new frmMain(false);
			main.Show();
			Pump(100);
			return main;
		}

		/// <summary>
		/// The closer's timer runs while Close is pumping. Any window that closing opens modally is
		/// cancelled, so it cannot block the test. The form is disposed only after that.
		/// </summary>
		private static void CloseMain(frmMain main)
		{
			using (new FormCloser(main))
			{
				main.Close();
				Pump(100);
			}
			main.Dispose();
		}

		/// <summary>
		/// This keeps the message loop running for at least the given time. The do-while form pumps
		/// at least once, even for zero. The 10 ms sleep stops the loop from spinning. FormCloser
		/// ticks and data handed over through messages only arrive while this loop or PumpUntil
		/// runs.
		/// </summary>
		private static void Pump(int iMilliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(iMilliseconds);
			do
			{
				Application.DoEvents();
				Thread.Sleep(10);
			} while (DateTime.Now < end);
		}

		/// <summary>
		/// A new experiment with the Common step only, as the New answer makes it once the
		/// technique dialog is answered (here with a setup file that holds no steps).
		/// </summary>
		private static void NewExperiment(frmMain main, Device dev, string strPath)
		{
			// The NewBlock is built in code and never shown. The tests count on the result having
			// strPath as its file name and the Common step first, which
			// ANewExperimentGetsItsHeaderAndDocksItsBrowser checks.
			NewBlock nb = new NewBlock(dev);
			nb.bUseFilePath = true;
			main.CreateNewExperiment(dev, nb, strPath);
		}

		/// <summary>
		/// CreateSubKey opens the key, or creates it on a fresh profile, so the read cannot fail
		/// for a missing key. An absent value comes back as null. Passing that null to SetSetting
		/// deletes the value, so saving with Setting and restoring with SetSetting also restores
		/// the value's absence.
		/// </summary>
		private static object Setting(string strName)
		{
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL"))
				return rk.GetValue(strName);
		}

		/// <summary>
		/// Sets (or, with null, deletes) a value under HKCU\Software\PAR\BRILAVEL.
		/// </summary>
		private static void SetSetting(string strName, object oValue)
		{
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL"))
			{
				// A null value deletes. The false argument to DeleteValue makes deleting a value
				// that is not there a no-op instead of an exception.
				if (oValue == null)
					rk.DeleteValue(strName, false);
				else
					rk.SetValue(strName, oValue);
			}
		}

		/// <summary>
		/// A null window counts as not docked, so callers may pass a window that was never created.
		/// </summary>
		private static bool Docked(frmMain main, IDockContent content)
		{
			return content != null && main.DockPanel.Contents.Contains(content);
		}

		/// <summary>
		/// While a modal loop runs, closes every window that opens over the main window and keeps
		/// the names of their types.
		/// </summary>
		private sealed class FormCloser : IDisposable
		{
			/// <summary>
			/// This is a Windows Forms timer. Its Tick runs on the UI thread inside whatever
			/// message loop is running, including a dialog's modal loop. That is how it reaches a
			/// dialog that is blocking the call that opened it.
			/// </summary>
			private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
			private readonly Form m_Main;
			/// <summary>
			/// Type names are added in the order the forms are found, at most one per tick. Tests
			/// clear the list between actions when they check which form an action opened.
			/// </summary>
			public readonly List<string> Opened = new List<string>();
			// What a dialog is answered with; Cancel closes it.
			public DialogResult Answer = DialogResult.Cancel;

			/// <summary>
			/// The timer starts at once. The closer must therefore exist before the action that
			/// opens a dialog, and it stops only when disposed.
			/// </summary>
			public FormCloser(Form main)
			{
				m_Main = main;
				m_Timer.Interval = 100;
				m_Timer.Tick += Tick;
				m_Timer.Start();
			}

			/// <summary>
			/// The list is copied with ToList because closing a form changes OpenForms while it is
			/// being walked. It is walked from its end. The loop returns after one form, so nested
			/// dialogs are handled one per tick, about every 100 ms.
			/// </summary>
			private void Tick(object sender, EventArgs e)
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList())
				{
					// The main window, hidden or child forms, docked windows and Device forms are
					// skipped, so only separate top-level windows are treated as dialogs.
					if (f == m_Main || !f.Visible || !f.TopLevel || f is DockContent || f is Device)
						continue;
					Opened.Add(f.GetType().Name);
					// With Cancel the form is closed. Any other answer is set as DialogResult,
					// which ends a modal dialog with that result.
					// AddGraphInTheViewMenuDocksANewGraph uses this to accept the dialog with OK.
					if (Answer == DialogResult.Cancel)
						f.Close();
					else
						f.DialogResult = Answer;
					return;
				}
			}

			/// <summary>
			/// Stopping the timer keeps it from closing windows that open after the using block.
			/// </summary>
			public void Dispose()
			{
				m_Timer.Stop();
				m_Timer.Dispose();
			}
		}

		/// <summary>
		/// Entries are yielded depth-first, each one before its own sub-entries, so Entry finds the
		/// first match in menu order.
		/// </summary>
		private static IEnumerable<MenuItem> Entries(Menu menu)
		{
			foreach (MenuItem item in menu.MenuItems)
			{
				yield return item;
				foreach (MenuItem sub in Entries(item))
					yield return sub;
			}
		}

		/// <summary>
		/// The text must match exactly, including any '&amp;' marker, as "&amp;File" shows. First
		/// throws when no entry matches, so a renamed entry fails the test at once.
		/// </summary>
		private static MenuItem Entry(frmMain main, string strText)
		{
			return Entries(main.Menu).First(m => m.Text == strText);
		}

		private const System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

		/// <summary>
		/// The entry strText after its menu strMenu opened (which sets what it enables).
		/// </summary>
		private static MenuItem Popped(frmMain main, string strMenu, string strText)
		{
			// OnPopup is protected, so it is invoked by reflection to raise the menu's Popup
			// handlers, which set the entries' Enabled state the way opening the menu does.
			typeof(MenuItem).GetMethod("OnPopup", Hidden).Invoke(Entry(main, strMenu), new object[] { EventArgs.Empty });
			return Entry(main, strText);
		}

		[Fact]
		public void TheMainWindowShowsItsNoInstrumentTile()
		{
			frmMain main = OpenMain();
			try
			{
				// No instrument is found here, so the no-instrument device stands in, selected.
				Device dev = (Device)main.Devices[0];
				Assert.Single(main.Devices);
				Assert.True(dev.IsNoInstrumentDevice);
				Assert.Same(dev, main.SelectedDevice);
				Assert.True(dev.Selected);
				// The no-instrument device does not count as connected.
				// AddingASimulatedInstrumentAddsItsTile gets 1 here once a simulator is added.
				Assert.Equal(0, frmMain.GetNumberOfConnectedDevices());

				GlobalView view = main.GlobalView;
				Assert.True(Docked(main, view));
				Assert.Equal(DockState.DockLeft, view.DockState);
				// Assert.Single also returns the only tile, so its name and parent can be checked.
				StatusItem tile = (StatusItem)Assert.Single(view.StatusItems);
				Assert.Equal(Strings.NoInstrument, tile.UserProvidedName);
				// A tile reaches its window as Parent.Parent (StatusItem's Select Instrument).
				Assert.Same(view, tile.Parent.Parent);
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void ANewExperimentGetsItsHeaderAndDocksItsBrowser()
		{
			string strPath = Path.Combine(TempDir(), "new.par");
			frmMain main = OpenMain();
			try
			{
				Device dev = main.SelectedDevice;
				NewExperiment(main, dev, strPath);

				Assert.Equal(strPath, dev.ExperimentFileName);
				Assert.Equal("Common", ((ActionUI)dev.Experiment.Properties.Actions[0]).ActionName);
				Assert.True(Docked(main, dev.Experiment.Properties));

				// The header that Experiment.Start fills in, and the first step, are in the file.
				PARFile2 file = new PARFile2();
				// The file is read back through a new PARFile2, so these checks are about what was
				// written to disk, not about the experiment object.
				file.FilePath = strPath;
				file.Tag = "Application";
				// The stored version must be that of the assembly frmMain comes from.
				Assert.Equal(typeof(frmMain).Assembly.GetName().Version.ToString(), file.GetKeyValue("Version"));
				Assert.Equal("", file.GetKeyValue("LoggedIn"));
				file.Tag = "Instrument";
				file.Tag = "Experiment";
				file.Tag = "Action0";
				// After the tags are set in turn, the raw lines start with a blank line and then
				// the Application section header.
				Assert.Equal("", file.RawData[0]);
				Assert.Equal("<Application>", file.RawData[1]);
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void TheStartDialogsAnswersAreActedOn()
		{
			string strDir = TempDir();
			string strFirst = Path.Combine(strDir, "first.par");
			string strSecond = Path.Combine(strDir, "second.par");
			frmMain main = OpenMain();
			try
			{
				Device dev = main.SelectedDevice;
				NewExperiment(main, dev, strFirst);
				// A second experiment on the same instrument replaces the first. Seeing strFirst
				// again later shows that the open really switched files.
				NewExperiment(main, dev, strSecond);
				Assert.Equal(strSecond, dev.ExperimentFileName);

				using (FormCloser user = new FormCloser(main))
				{
					// Cancel: nothing happens.
					main.ActOnStartResult(0, null);
					// The 300 ms pump gives a dialog time to open and the 100 ms timer about three
					// chances to see it. An empty list shows that answer 0 opened nothing.
					Pump(300);
					Assert.Empty(user.Opened);
					Assert.Equal(strSecond, dev.ExperimentFileName);

					// Open existing: the file opens on the selected instrument, its windows docked
					// from the layout saved in it, the tiles back beside them.
					main.ActOnStartResult(3, strFirst);
					Assert.Equal(strFirst, dev.ExperimentFileName);
					Assert.True(Docked(main, dev.Experiment.Properties));
					Assert.True(Docked(main, main.GlobalView));
					// The opened file goes to the top of the recent-files list.
					Assert.Equal(strFirst, new MRUs().Get(0));

					// A recent file that is gone is said and dropped.
					string strGone = Path.Combine(strDir, "gone.par");
					MRUs mru = new MRUs();
					mru.Add(strGone);
					// The missing path is put in the recent list with a separate MRUs instance,
					// which is closed before the main window is asked to open that path.
					mru.Close();
					main.ActOnStartResult(3, strGone);
					Assert.Contains(user.Opened, s => s.Contains("MessageBox"));
					Assert.DoesNotContain(strGone, new MRUs().Cast<string>());
					// The recent list is compared with its own distinct items, which shows that
					// opening a missing file leaves no duplicates behind.
					Assert.Equal(new MRUs().Cast<string>().Distinct(), new MRUs().Cast<string>());
					Assert.Equal(strFirst, dev.ExperimentFileName);

					// New asks for the technique; More Files asks for the file.
					user.Opened.Clear();
					// Answers 1 and 2 each open a dialog that the closer cancels. Cancelling
					// either must leave strFirst as the open file.
					main.ActOnStartResult(1, null);
					Assert.Contains("NewBlock", user.Opened);
					main.ActOnStartResult(2, null);
					Assert.Contains(user.Opened, s => s.Contains("Dialog"));
					Assert.Equal(strFirst, dev.ExperimentFileName);
				}
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void SelectingAnInstrumentDocksItsWindows()
		{
			string strDir = TempDir();
			frmMain main = OpenMain();
			try
			{
				Device none = main.SelectedDevice;
				NewExperiment(main, none, Path.Combine(strDir, "none.par"));
				// The simulator is a second instrument beside the no-instrument device. Creating
				// an experiment on it selects it.
				Device sim = main.AddSimulator();
				NewExperiment(main, sim, Path.Combine(strDir, "sim.par"));

				// The new experiment's instrument is selected; the other's windows left the panel.
				Assert.Same(sim, main.SelectedDevice);
				Assert.True(Docked(main, sim.Experiment.Properties));
				Assert.False(Docked(main, none.Experiment.Properties));

				// Selecting from the tiles, as a double-click does.
				main.GlobalView.SelectInstrument(none.SerialNumber);
				Assert.Same(none, main.SelectedDevice);
				Assert.True(none.Selected);
				Assert.False(sim.Selected);
				Assert.True(Docked(main, none.Experiment.Properties));
				Assert.False(Docked(main, sim.Experiment.Properties));
				Assert.True(Docked(main, main.GlobalView));

				// A group's start opens its copy hidden; selecting the instrument again shows it.
				none.CreateExperiment(Path.Combine(strDir, "none.par"), true);
				Assert.False(Docked(main, none.Experiment.Properties));
				main.GlobalView.SelectInstrument(none.SerialNumber);
				Assert.True(Docked(main, none.Experiment.Properties));
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void ASavedLayoutMapsBackToTheSelectedExperimentsWindows()
		{
			frmMain main = OpenMain();
			try
			{
				Device dev = main.SelectedDevice;
				NewExperiment(main, dev, Path.Combine(TempDir(), "layout.par"));
				Experiment exp = dev.Experiment;
				// DeserializeDockContent maps a saved layout's type names to the selected
				// experiment's own windows. Names it does not map, and null, give null, so the
				// layout loader leaves those windows to their own code.
				Assert.Same(exp.Properties, main.DeserializeDockContent(typeof(DataBrowser).ToString()));
				Assert.Same(exp.DataView, main.DeserializeDockContent(typeof(DataView).ToString()));
				Assert.Same(exp.StripChart, main.DeserializeDockContent(typeof(StripChart).ToString()));
				Assert.Same(exp.Overlays, main.DeserializeDockContent(typeof(Overlay).ToString()));
				// The tiles and the help window come back by their own code.
				Assert.Null(main.DeserializeDockContent(typeof(GlobalView).ToString()));
				Assert.Null(main.DeserializeDockContent(typeof(DataBrowserHelp).ToString()));
				Assert.Null(main.DeserializeDockContent(null));

				// Graphs are handed out one by one, from the start again after a reset.
				main.ResetPersistentGraphindex();
				foreach (Graph g in exp.Graphs)
					Assert.Same(g, main.DeserializeDockContent(typeof(Graph).ToString()));
				Assert.Null(main.DeserializeDockContent(typeof(Graph).ToString()));
				main.ResetPersistentGraphindex();
				// The guard covers an experiment that has no graphs, where a reset still gives
				// null.
				if (exp.Graphs.Count > 0)
					Assert.Same(exp.Graphs[0], main.DeserializeDockContent(typeof(Graph).ToString()));
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void AddingASimulatedInstrumentAddsItsTile()
		{
			frmMain main = OpenMain();
			try
			{
				Device sim = main.AddSimulator();
				Assert.NotNull(sim);
				Assert.True(sim.IsSimulator());
				// There are two devices and two tiles: the no-instrument device and the simulator.
				Assert.Equal(2, main.Devices.Count);
				Assert.Equal(2, main.GlobalView.StatusItems.Count);
				StatusItem tile = main.GlobalView.GetStatusItem(sim);
				Assert.Same(main.GlobalView, tile.Parent.Parent);
				Assert.Equal(sim.SerialNumber, tile.UserProvidedName);

				// Known by its id, alone among the connected instruments.
				string strId = main.GetUserIdFromDevice(sim);
				// Only the simulator's id is listed, because the no-instrument device is not
				// connected.
				Assert.Equal(new ArrayList { strId }, main.GetConnectedInstrumentsUserIdList());
				Assert.Same(sim, main.GetDeviceFromUserId(strId));
				Assert.Equal(1, frmMain.GetNumberOfConnectedDevices());

				// A second simulator is another instrument.
				Device sim2 = main.AddSimulator();
				Assert.NotEqual(sim.SerialNumber, sim2.SerialNumber);
				Assert.Equal(3, main.GlobalView.StatusItems.Count);
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void ClosingAnInstrumentRemovesItAndItsTile()
		{
			frmMain main = OpenMain();
			try
			{
				Device none = main.SelectedDevice;
				Device sim = main.AddSimulator();
				main.SelectDevice(sim);
				NewExperiment(main, sim, Path.Combine(TempDir(), "closed.par"));
				DataBrowser browser = sim.Experiment.Properties;

				// Removing the instrument must drop its device, its tile and its docked browser,
				// close it, and move the selection to the device that is left.
				main.RemoveVersaSTAT(sim);

				Assert.DoesNotContain(sim, main.Devices.Cast<Device>());
				Assert.Null(main.GlobalView.GetStatusItem(sim));
				Assert.Single(main.GlobalView.StatusItems);
				Assert.False(sim.IsOpen());
				Assert.False(Docked(main, browser));
				// The instrument left is selected.
				Assert.Same(none, main.SelectedDevice);
				Assert.Null(main.GetDeviceFromUserId(main.GetUserIdFromDevice(sim)));
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void EveryMenuEntryOpensItsForm()
		{
			// Both values are read before the test changes them. Null means absent, and SetSetting
			// turns that back into a deletion in finally.
			object oSecurity = Setting("DisableSecurity");
			object oPolarity = Setting("PositiveCurrentPolarity");
			string strDir = TempDir();
			frmMain main = OpenMain();
			try
			{
				Device dev = main.SelectedDevice;
				NewExperiment(main, dev, Path.Combine(strDir, "menu.par"));
				// With security on, the log-in and change-password dialogs open.
				SetSetting("DisableSecurity", false);

				// Each entry's text maps to a piece of the first opened form's type name. "Dialog"
				// matches the file dialogs. Print maps to "", which every name contains, so for
				// Print only the fact that a window opened is checked.
				Dictionary<string, string> forms = new Dictionary<string, string>
				{
					{ Strings.New, "NewBlock" },
					{ Strings.Open, "Dialog" },
					{ Strings.SaveAs, "Dialog" },
					{ Strings.TextEITFile, "Dialog" },
					{ "BView...", "ExportAsBView" },
					{ "352...", "ExportAs352" },
					{ Strings.CorrView + "...", "ExportAsCorrView" },
					{ Strings.ZView + "...", "ExportAsZView" },
					{ "ASCII...", "Dialog" },
					{ "Binary...", "Dialog" },
					{ Strings.Extraction, "ExtractData" },
					{ Strings.PrintSetupDotDotDot, "PrintSetup" },
					{ Strings.Print, "" },
					{ Strings.OptionsDotDotDot, "Options" },
					{ Strings.ReferenceElectrodes, "RefElectrodes" },
					{ Strings.Administration, "Administration" },
					{ Strings.LogIn, "LogIn" },
					{ Strings.ChangePasswordDotDotDot, "ChangePassword" },
					{ Strings.VirtualPotentiostatDotDotDot, "VirtualPotentiostat" },
					{ Strings.InstrumentUpdate, "InstrumentUpgrade" },
					{ Strings.AboutDotDotDot, "About" },
				};
				using (FormCloser user = new FormCloser(main))
				{
					foreach (KeyValuePair<string, string> pair in forms)
					{
						user.Opened.Clear();
						Entry(main, pair.Key).PerformClick();
						Pump(300);
						// Opened[0] is the first window seen after the click, so a dialog that
						// opens a second window is judged by the first one.
						Assert.True(user.Opened.Count > 0, pair.Key + " opened nothing");
						Assert.True(user.Opened[0].Contains(pair.Value), pair.Key + " opened " + user.Opened[0]);
					}

					// Entries that act without a dialog.
					user.Opened.Clear();
					// The file is deleted first, so its return proves that Save wrote it without
					// asking for a path.
					File.Delete(dev.ExperimentFileName);
					Entry(main, Strings.Save).PerformClick();
					Assert.True(File.Exists(dev.ExperimentFileName));

					// The two entries switch the tiles window between selecting instruments and
					// showing groups, and it stays docked.
					Entry(main, Strings.SelectInstrumentDotDotDot).PerformClick();
					Assert.True(main.GlobalView.SelectInstrumentOnly);
					Entry(main, Strings.MultiChannelGroups).PerformClick();
					Assert.False(main.GlobalView.SelectInstrumentOnly);
					Assert.True(Docked(main, main.GlobalView));

					Entry(main, Strings.DefineCathodicAsPositive).PerformClick();
					Assert.True(main.m_bPositiveCurrentPolarity);
					Assert.True(Convert.ToBoolean(Setting("PositiveCurrentPolarity")));
					Entry(main, Strings.DefineCathodicAsNegative).PerformClick();
					Assert.False(main.m_bPositiveCurrentPolarity);

					// The strip chart counts as shown only when it is docked and not hidden. The
					// entry must flip that state, whichever it was at the start.
					bool bStripChart = Docked(main, dev.Experiment.StripChart) && dev.Experiment.StripChart.DockState != DockState.Hidden;
					Entry(main, Strings.ShowStripChart).PerformClick();
					Assert.NotEqual(bStripChart, Docked(main, dev.Experiment.StripChart) && dev.Experiment.StripChart.DockState != DockState.Hidden);
					Entry(main, Strings.ShowOverlays).PerformClick();
					Assert.True(Docked(main, dev.Experiment.Overlays));
					// Two clicks toggle the data view off and on again. Afterwards it must still
					// be among the panel's contents.
					Entry(main, Strings.ShowDataView).PerformClick();
					Entry(main, Strings.ShowDataView).PerformClick();
					Assert.True(Docked(main, dev.Experiment.DataView));

					// The documents as tabs of one pane, then each in a pane of its own.
					Entry(main, Strings.Cascade).PerformClick();
					// After Cascade every document shares one pane. After Tile Vertically the
					// number of distinct panes equals the number of documents.
					Assert.Single(main.DockPanel.Documents.Select(d => d.DockHandler.Pane).Distinct());
					Entry(main, Strings.TileVertically).PerformClick();
					Assert.Equal(main.DockPanel.DocumentsCount, main.DockPanel.Documents.Select(d => d.DockHandler.Pane).Distinct().Count());
					Entry(main, Strings.TileHorizontally).PerformClick();

					// No group: nothing starts or stops.
					Entry(main, Strings.StartAll).PerformClick();
					Entry(main, Strings.StartGroup).PerformClick();
					Entry(main, Strings.StopGroup).PerformClick();
					Pump(300);
					Assert.Empty(user.Opened);

					// Entry throws when an entry is missing, so these three are checked to exist
					// without being clicked.
					foreach (string strText in new[] { Strings.RecentFiles, Strings.LogOut, Strings.Exit })
						Entry(main, strText);
					// Exit must hide the main window. CloseMain in finally still closes and
					// disposes it.
					Entry(main, Strings.Exit).PerformClick();
					Pump(100);
					Assert.False(main.Visible);
				}
			}
			finally
			{
				SetSetting("DisableSecurity", oSecurity);
				SetSetting("PositiveCurrentPolarity", oPolarity);
				CloseMain(main);
			}
		}

		/// <summary>
		/// Presses a tool bar button as a click on it does.
		/// </summary>
		private static void Press(frmMain main, string strText)
		{
			// OnButtonClick is protected, so it is invoked by reflection to raise ButtonClick with
			// the chosen button, as a mouse click would. It does not check Enabled, so the tests
			// check that themselves.
			ToolBar bar = main.Controls.OfType<ToolBar>().Single();
			typeof(ToolBar).GetMethod("OnButtonClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(Button(main, strText)) });
		}

		private static ToolBarButton Button(frmMain main, string strText)
		{
			// The button is found by its text. First throws if no button has that text.
			return main.Controls.OfType<ToolBar>().Single().Buttons.Cast<ToolBarButton>().First(b => b.Text == strText);
		}

		/// <summary>
		/// Pumps the window's messages (the run hands its data over through them) until the
		/// condition holds; false when dSeconds pass first.
		/// </summary>
		private static bool PumpUntil(Func<bool> condition, double dSeconds)
		{
			// The condition is checked before each pump, so a condition that already holds returns
			// true without pumping. The time limit is checked only between pumps, so a call can
			// run slightly past dSeconds.
			DateTime limit = DateTime.Now.AddSeconds(dSeconds);
			while (!condition())
			{
				if (DateTime.Now > limit)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		[Fact]
		public void RunAndStopOnTheToolBarDriveTheSelectedInstrument()
		{
			string strDir = TempDir();
			frmMain main = OpenMain();
			try
			{
				// Each pass adds and selects a new simulator. SetParameters gets 0.01 and
				// (int)(dSeconds * 100), so 0.5 s gives 50 points and 20 s gives 2000. The short
				// run ends by itself; the long one is stopped.
				foreach (double dSeconds in new[] { 0.5, 20.0 })
				{
					// A simulator of its own, selected, with one open-circuit step of a point every 10 ms.
					Device sim = main.AddSimulator();
					main.SelectDevice(sim);
					NewExperiment(main, sim, Path.Combine(strDir, "run" + dSeconds + ".par"));
					DataBrowser db = sim.Experiment.Properties;
					db.AddNewAction("Open Circuit", null, sim.Experiment.PARFile);
					((ActionUI)db.Actions[db.Actions.Count - 1]).SetParameters(0.01, (int)(dSeconds * 100), 1);

					DateTime start = DateTime.Now;
					// Run is not enabled at once on a new experiment, so the test waits up to 3 s
					// for it.
					Assert.True(PumpUntil(() => Button(main, Strings.Run).Enabled, 3), "Run stayed disabled");
					Assert.False(Button(main, Strings.Stop).Enabled);
					Press(main, Strings.Run);
					Assert.True(sim.AcquisitionRunning);
					Assert.False(Button(main, Strings.Run).Enabled);
					Assert.True(Button(main, Strings.Stop).Enabled);
					// The long run waits for its first point before Stop, so a stopped run still
					// has data to count.
					if (dSeconds > 1)
					{
						Assert.True(PumpUntil(() => sim.Data.NumPointsTransferredToPc2() > 0, 10), "no point arrived");
						Press(main, Strings.Stop);
					}
					Assert.True(PumpUntil(() => !sim.AcquisitionRunning, 15), "the run did not end");
					Assert.True(sim.Data.NumPointsTransferredToPc2() > 0);
					// Stop must end the 20 s run in under 10 s. The 0.5 s run must hand over all
					// 50 points.
					if (dSeconds > 1)
						Assert.True((DateTime.Now - start).TotalSeconds < dSeconds / 2, "stop did not end the run early");
					else
						Assert.Equal(50, sim.Data.NumPointsTransferredToPc2());
					// Once the instrument is idle again it may run, not stop.
					Assert.True(PumpUntil(() => Button(main, Strings.Run).Enabled, 3), "Run stayed disabled after the run");
					Assert.False(Button(main, Strings.Stop).Enabled);
				}
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void AddGraphInTheViewMenuDocksANewGraph()
		{
			frmMain main = OpenMain();
			try
			{
				Device dev = main.SelectedDevice;
				// Without an experiment the View menu keeps Add Graph disabled.
				Assert.False(Popped(main, Strings.View, Strings.AddGraph).Enabled);
				NewExperiment(main, dev, Path.Combine(TempDir(), "graph.par"));
				int iGraphs = dev.Experiment.Graphs.Count;
				Assert.True(Popped(main, Strings.View, Strings.AddGraph).Enabled);
				// Answer OK makes the closer accept the dialog through DialogResult. Opened must
				// then name exactly one window, AddGraph.
				using (FormCloser user = new FormCloser(main) { Answer = DialogResult.OK })
				{
					Entry(main, Strings.AddGraph).PerformClick();
					Assert.Equal(new[] { "AddGraph" }, user.Opened);
				}
				Assert.Equal(iGraphs + 1, dev.Experiment.Graphs.Count);
				Assert.True(Docked(main, (Graph)dev.Experiment.Graphs[iGraphs]));
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void DeleteDataInTheFileMenuDeletesPointsFromDataAndGraph()
		{
			frmMain main = OpenMain();
			try
			{
				Device sim = main.AddSimulator();
				main.SelectDevice(sim);
				NewExperiment(main, sim, Path.Combine(TempDir(), "delete.par"));
				DataBrowser db = sim.Experiment.Properties;
				db.AddNewAction("Open Circuit", null, sim.Experiment.PARFile);
				((ActionUI)db.Actions[db.Actions.Count - 1]).SetParameters(0.01, 20, 1);
				// Delete Data stays disabled until the experiment has points.
				Assert.False(Popped(main, "&File", Strings.DeleteData).Enabled);
				sim.Experiment.Start();
				// The graph's point count is read from its second series, and the data view's from
				// its list's virtual size.
				Func<int> plotted = () => ((Graph)sim.Experiment.Graphs[0]).Chart.Series[1].Count;
				Func<int> listed = () => ((ListView)typeof(DataView).GetField("listView2", Hidden).GetValue(sim.Experiment.DataView)).VirtualListSize;
				// The test waits both for the run to end and for all 20 points to be plotted,
				// because drawing follows the handover through messages.
				Assert.True(PumpUntil(() => !sim.AcquisitionRunning && plotted() == 20, 15), "the run did not end");
				Assert.True(Popped(main, "&File", Strings.DeleteData).Enabled);

				// Points 3 and 4 are selected. Deleting only the selection leaves 18 in the data,
				// the graph and the list.
				sim.Data.DataPointSelection(3, true);
				sim.Data.DataPointSelection(4, true);
				Entry(main, Strings.DeleteSelectedOnly).PerformClick();
				Assert.Equal(18, sim.Data.NumPointsReady);
				Assert.Equal(18, plotted());
				Assert.Equal(18, listed());
				((IList<uint>)typeof(VersaSTATData).GetField("m_RawStatus", Hidden).GetValue(sim.Data))[0] |= 0x0200;	// front end overload
				// Only the first raw point carries the flag, so deleting every overloaded point
				// leaves 17.
				Entry(main, Strings.DeleteAllOverloaded).PerformClick();
				Assert.Equal(17, plotted());
				Assert.Equal(17, listed());
				// Deleting everything empties data, graph and list, and Delete Data is disabled
				// again.
				Entry(main, Strings.DeleteAll).PerformClick();
				Assert.Equal(0, sim.Data.NumPointsTransferredToPc2());
				Assert.Equal(0, plotted());
				Assert.Equal(0, listed());
				Assert.False(Popped(main, "&File", Strings.DeleteData).Enabled);
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void ANewProfilesDataViewShowsARunsPoints()
		{
			// A new user's profile: no data view columns chosen yet (the main window sets them).
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\PAR\BRILAVEL\DataViewColumns", false);
			// The window is opened after the column key is deleted, so it starts with no columns
			// saved.
			frmMain main = OpenMain();
			try
			{
				Device sim = main.AddSimulator();
				main.SelectDevice(sim);
				NewExperiment(main, sim, Path.Combine(TempDir(), "new.par"));
				DataBrowser db = sim.Experiment.Properties;
				db.AddNewAction("Open Circuit", null, sim.Experiment.PARFile);
				((ActionUI)db.Actions[db.Actions.Count - 1]).SetParameters(0.01, 20, 1);
				ListView lv = (ListView)typeof(DataView).GetField("listView2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(sim.Experiment.DataView);
				// The closer is there to catch any window the run opens. Assert.Empty then
				// requires that none did.
				using (FormCloser user = new FormCloser(main))
				{
					Assert.True(PumpUntil(() => Button(main, Strings.Run).Enabled, 3), "Run stayed disabled");
					Press(main, Strings.Run);
					Assert.True(PumpUntil(() => !sim.AcquisitionRunning && lv.VirtualListSize == 20, 15), "the points did not arrive");
					Assert.Empty(user.Opened);
				}
				Assert.Equal(new[] { "Potential (V)", "Current (A)", "Elapsed Time (s)" }, lv.Columns.Cast<ColumnHeader>().Select(c => c.Text));
				// Item 19 is the twentieth point, 20 × 0.01 s = 0.2 s. It is compared with
				// 0.2.ToString() so that the current culture's decimal mark matches.
				Assert.Equal(0.2.ToString(), lv.Items[19].SubItems[2].Text);
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void AnRRDERunStartsTheRingAndPlotsBothCurrents()
		{
			System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
			frmMain main = OpenMain();
			try
			{
				// The disk floats (capabilities 0x201); the ring is the other simulator.
				Device disk = main.AddSimulator();
				((WinUsbInterface.WinUsbDeviceSimulator)disk.VersaSTATDevice).SetCapabilities(0x201);
				// Initialize runs again after the capabilities change, so the disk is set up again
				// with them.
				typeof(Device).GetMethod("Initialize", Any).Invoke(disk, null);
				Device ring = main.AddSimulator();
				main.SelectDevice(disk);
				NewExperiment(main, disk, Path.Combine(TempDir(), "rrde.par"));
				disk.Experiment.Properties.AddNewAction("RRDE", null, disk.Experiment.PARFile);
				// Index 1 is the RRDE step, since index 0 is Common.
				ActionUIRRDE rrde = (ActionUIRRDE)disk.Experiment.Properties.Actions[1];
				foreach (string strSide in new[] { "Disk", "Ring" })
				{
					// The DropDown handler runs before index 0 is chosen, as opening the list
					// would, so the combo has items to select.
					typeof(ActionUIRRDE).GetMethod("cbPot" + strSide + "_DropDown", Any).Invoke(rrde, new object[] { null, EventArgs.Empty });
					((ComboBox)typeof(ActionUIRRDE).GetField("cbPot" + strSide, Any).GetValue(rrde)).SelectedIndex = 0;
				}
				// Disk: a linear scan 0 to 1 V at 1 V/s; ring: chronoamperometry at 0.2 V, 1 s.
				((ComboBox)typeof(ActionUIRRDE).GetField("cbDiskTechnique", Any).GetValue(rrde)).SelectedItem = "Linear Scan Voltammetry";
				((ComboBox)typeof(ActionUIRRDE).GetField("cbRingTechnique", Any).GetValue(rrde)).SelectedItem = "Chronoamperometry";
				rrde.RRDEInfo.SelectedRingTechnique.Controls.OfType<ListView>().SelectMany(lv => lv.Items.Cast<ListViewItem>())
					.First(i => i.Text == "Potential (V)").SubItems[1].Text = "0.2";

				// Run acts on the selected instrument, which is the disk.
				Press(main, Strings.Run);
				// The test waits until both instruments are idle and the ring has points, allowing
				// up to 20 s.
				Assert.True(PumpUntil(() => !disk.AcquisitionRunning && !ring.AcquisitionRunning && ring.Data.NumPointsReady > 0, 20), "the ring did not run to its end");

				// The ring's points, 0.2 V on 11 kOhm, in its own file; the disk's graph has both currents.
				Assert.Equal(1000, ring.Data.NumPointsReady);
				// 0.2 V over 11 kOhm is about 18.2 µA, which lies inside the range for the ring's
				// last point.
				Assert.InRange(ring.Data.GetData("Current (A)", 999, 1, false, false, "", false)[0], 18.0e-6, 18.4e-6);
				// For 1000 points the ring's file must be exactly 8 + 48000 = 48008 bytes.
				Assert.Equal(8 + 1000 * 48, new FileInfo(Path.Combine(Path.GetDirectoryName(disk.ExperimentFileName), "rrde_Ring.par.psbd")).Length);
				Graph graph = disk.Experiment.Graphs.Cast<Graph>().Single(g => g.IsRRDEType);
				// The single RRDE graph has two series, and each holds all 1000 points.
				Assert.Equal(new[] { 1000, 1000 }, graph.Chart.Series.Cast<Steema.TeeChart.Styles.Series>().Select(s => s.Count));

				// Selecting the ring's tile builds its windows with the points it has.
				main.GlobalView.SelectInstrument(ring.SerialNumber);
				// Selecting the ring's tile builds its windows from the points it already holds.
				Assert.Equal(1000, ((Graph)ring.Experiment.Graphs[0]).Chart.Series[1].Count);
			}
			finally
			{
				CloseMain(main);
			}
		}

		[Fact]
		public void ASecondStartIsRefused()
		{
			Mutex first = frmMain.TakeInstanceMutex();
			Assert.NotNull(first);
			try
			{
				// While the first mutex is held, another take returns null instead of a mutex.
				Assert.Null(frmMain.TakeInstanceMutex());
			}
			finally
			{
				// The mutex is released and closed in finally. Taking it again afterwards then
				// succeeds, which shows the claim ends when its holder lets it go.
				first.ReleaseMutex();
				first.Close();
			}
			Mutex again = frmMain.TakeInstanceMutex();
			Assert.NotNull(again);
			again.ReleaseMutex();
			again.Close();
		}

		[Fact]
		public void BoostersAreReadFromTheirFile()
		{
			string strPath = Path.Combine(TempDir(), "Boosters.ini");
			File.WriteAllLines(strPath, new[]
			{
				"; boosters",
				"[Booster A]",
				"Ein=10", "Eout=20.5", "Iin=1", "Iout=10", "FixedRange=1,10,100",
				"MaxPosCurrent=10", "MaxNegCurrent=-10", "MaxPosVolts=20", "MaxNegVolts=-20",
				"VoltagePolarity=-1", "BoosterType=KEPCO",
				"[Booster B]",
				"Eout=oops", "BoosterType=3",
			});
			// Each [section] becomes a key, with the sections in file order. The line starting
			// with ';' adds nothing.
			Dictionary<string, BoosterInfo> boosters = frmMain.LoadBoosters(strPath);
			Assert.Equal(new[] { "Booster A", "Booster B" }, boosters.Keys.ToArray());
			BoosterInfo a = boosters["Booster A"];
			Assert.Equal(20.5, a.Eout);
			// FixedRange's comma-separated values become an array of numbers.
			Assert.Equal(new[] { 1.0, 10.0, 100.0 }, a.FixedRange);
			Assert.Equal(-1, a.VoltagePolarityMultiplier);
			// BoosterType can be given by name, as KEPCO is here.
			Assert.Equal(eBoosterType.KEPCO, a.BoosterType);
			// A value that does not read keeps the default; a type may be given by number.
			BoosterInfo b = boosters["Booster B"];
			// "oops" does not parse, so Eout keeps 0.0. The number 3 gives PMC, and a section
			// without FixedRange gets an empty array, not null.
			Assert.Equal(0.0, b.Eout);
			Assert.Equal(eBoosterType.PMC, b.BoosterType);
			Assert.Empty(b.FixedRange);

			// A missing file gives an empty dictionary, not an exception.
			Assert.Empty(frmMain.LoadBoosters(Path.Combine(TempDir(), "none.ini")));
		}
	}
}
