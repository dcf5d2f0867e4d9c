/*
 * Drives the program's security, options, reference electrode, upgrade and printing code through
 * its own dialogs and reflection, then checks the registry, static state and rendered pages that
 * result. WithDialog runs a Windows Forms timer while a modal dialog opens, so one tick can fill
 * in the dialog's controls and close it. KeptValues, AddUser and RemoveUser save and undo the
 * registry values and static security fields each test touches. The print tests build objects the
 * way the program does and then inspect the saved files or scan the rendered bitmaps for dark
 * pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT;
using PowerSTAT.Languages;
using Xunit;

namespace PowerSTAT.Tests
{
	/// <summary>
	/// Security, options, reference electrodes, the instrument upgrade and printing, driven through
	/// the program's dialogs as a user drives them (a timer plays the user while a dialog is open).
	/// The settings live under HKCU\Software\PAR\BRILAVEL; each test puts back what it changes.
	/// </summary>
	[Collection("Forms")]
	public class SecurityPrintTests
	{
		/// <summary>
		/// Lets reflection reach private event handlers and private static fields, which the tests
		/// call or reset directly.
		/// </summary>
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
		private const string Root = @"Software\PAR\BRILAVEL";

		#region Helpers
		/// <summary>
		/// Runs trigger, which opens a modal dialog of type T somewhere inside the program; while
		/// it is open, user plays the user once and closes it.
		/// </summary>
		private static void WithDialog<T>(Action trigger, Action<T> user) where T : Form
		{
			// Set on the first tick that finds the dialog, so user runs only once even if the
			// dialog is still visible on later ticks.
			bool bDone = false;
			// The Forms timer ticks through the message loop, and ShowDialog pumps that loop, so
			// ticks fire while trigger is still blocked inside the dialog.
			using (Timer t = new Timer())
			{
				t.Interval = 50;
				t.Tick += (s, e) =>
				{
					// Takes the first visible open form of type T, so the dialog is ignored until
					// it is actually shown.
					T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
					if (dlg != null && !bDone)
					{
						bDone = true;
						user(dlg);
					}
				};
				t.Start();
				trigger();
			}
			// If trigger returns without the dialog ever becoming visible, bDone is still false
			// and the test fails with the dialog's type name.
			Assert.True(bDone, typeof(T).Name + " did not open");
		}

		private static TControl Find<TControl>(Control parent, string strName) where TControl : Control
		{
			// Searches all nested controls, and Single throws if no control or more than one
			// control has the name.
			return (TControl)parent.Controls.Find(strName, true).Single();
		}

		private static void Invoke(object target, string strMethod)
		{
			// Calls a handler with a null sender; if no method has that name, GetMethod yields
			// null and the call throws.
			target.GetType().GetMethod(strMethod, Any).Invoke(target, new object[] { null, EventArgs.Empty });
		}

		/// <summary>
		/// Keeps the values of a key and puts them back (or removes the ones that were absent).
		/// </summary>
		private sealed class KeptValues : IDisposable
		{
			private readonly string m_strPath;
			/// <summary>
			/// Maps each value name to its earlier value, or to null when it did not exist.
			/// </summary>
			private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

			public KeptValues(string strPath, params string[] names)
			{
				m_strPath = strPath;
				// CreateSubKey makes the key if it is missing, so a value that is absent reads as
				// null rather than throwing.
				using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(strPath))
					foreach (string strName in names)
						m_Values[strName] = rk.GetValue(strName);
			}

			public void Dispose()
			{
				using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(m_strPath))
					foreach (KeyValuePair<string, object> kvp in m_Values)
					{
						// A null means the value was absent before, so it is deleted again; false
						// stops DeleteValue from throwing if it is already gone.
						if (kvp.Value == null)
							rk.DeleteValue(kvp.Key, false);
						else
							rk.SetValue(kvp.Key, kvp.Value);
					}
			}
		}

		/// <summary>
		/// A user as Administration's Add User stores it, with these rights.
		/// </summary>
		private static string AddUser(string strPassword, uint uiRights)
		{
			// An eight hex digit suffix from a new GUID keeps the test user from matching an
			// existing name.
			string strUser = "pstest" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root + @"\Security Names"))
				rk.SetValue(strUser, "");
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root + "\\" + strUser))
			{
				rk.SetValue("Password", strPassword);
				// Stored as a DWord through an int cast, so a value above int.MaxValue keeps its
				// bits as a negative int.
				rk.SetValue("SecurityValue", (int)uiRights, RegistryValueKind.DWord);
			}
			return strUser;
		}

		/// <summary>
		/// Removes the user and gives every right back, as at the program's start.
		/// </summary>
		private static void RemoveUser(string strUser)
		{
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root + @"\Security Names"))
				rk.DeleteValue(strUser, false);
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root))
				rk.DeleteSubKeyTree(strUser, false);
			// Resets the static rights to all bits set and clears the user name.
			typeof(Administration).GetField("m_uiSecurityValue", Any).SetValue(null, 0xFFFFFFFF);
			typeof(Administration).GetField("m_strUserName", Any).SetValue(null, "");
		}

		private static void LogInThroughDialog(string strUser, string strPassword)
		{
			LogIn dlg = new LogIn();
			WithDialog<LogIn>(() => dlg.ShowDialog(), d =>
			{
				Find<ComboBox>(d, "cbUserName").SelectedItem = strUser;
				Find<TextBox>(d, "tbPassword").Text = strPassword;
				Find<Button>(d, "btnOK").PerformClick();
			});
			// The dialog must close with OK, and its UserName must report the chosen user.
			Assert.Equal(DialogResult.OK, dlg.DialogResult);
			Assert.Equal(strUser, dlg.UserName);
		}
		#endregion

		[Fact]
		public void SecurityOnAUserAddedWithRightsLogsInAndOut()
		{
			string strUser = null;
			List<string> names = new List<string>();
			// The test turns security on, so DisableSecurity is put back on exit.
			using (new KeptValues(Root, "DisableSecurity"))
			{
				// A registry that never had a user: Administration must still open.
				using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(Root + @"\Security Names"))
					if (rk != null)
						names.AddRange(rk.GetValueNames());
				// Deletes the whole Security Names list to test an empty registry; the names
				// collected above are written back in finally.
				using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root))
					rk.DeleteSubKeyTree("Security Names", false);
				try
				{
					Administration adm = new Administration();
					adm.Show();
					// Lets the shown form process its pending messages before the user list is
					// read.
					Application.DoEvents();
					ListBox lbUsers = Find<ListBox>(adm, "listBox1");
					Assert.Equal(0, lbUsers.Items.Count);

					// Security on, then Add User: the new user may only add graphs.
					Find<CheckBox>(adm, "checkBox13").Checked = false;
					strUser = "pstest" + Guid.NewGuid().ToString("N").Substring(0, 8);
					WithDialog<NewUser>(() => Invoke(adm, "button3_Click"), d =>
					{
						Find<TextBox>(d, "tbUserName").Text = strUser;
						Find<TextBox>(d, "tbPassword").Text = "pw1";
						Find<TextBox>(d, "tbConfirm").Text = "pw1";
						Find<Button>(d, "btnOK").PerformClick();
					});
					// Rights apply to the user selected in the list, so the new user is selected
					// before the graph right is ticked.
					lbUsers.SelectedItem = strUser;
					Find<CheckBox>(adm, "cbAddGraphs").Checked = true;
					// The assertions that follow read the security state from the registry after
					// Close.
					adm.Close();

					using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(Root))
						Assert.False(Convert.ToBoolean(rk.GetValue("DisableSecurity")));
					// The password is not kept as its text.
					using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(Root + "\\" + strUser))
						Assert.NotEqual("pw1", rk.GetValue("Password"));

					LogInThroughDialog(strUser, "pw1");
					Assert.True(Administration.CanAddGraphs());
					Assert.False(Administration.CanModifyProperties());

					// A wrong password is refused and leaves no right.
					Assert.False(Administration.LogIn(strUser, "pw2"));
					Assert.False(Administration.CanAddGraphs());

					LogInThroughDialog(strUser, "pw1");
					LogIn.LogOut();
					Assert.False(Administration.CanAddGraphs());
				}
				finally
				{
					// strUser stays null if the test fails before the user is named, so there is
					// nothing to remove.
					if (strUser != null)
						RemoveUser(strUser);
					// Only the list entries are written back; the users' own subkeys were never
					// deleted.
					using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root + @"\Security Names"))
						foreach (string strName in names)
							rk.SetValue(strName, "");
				}
			}
		}

		[Fact]
		public void ChangePasswordKeepsOnlyTheNewPassword()
		{
			// The only right bit set is 0x1; the last assertion shows it grants
			// CanModifyProperties.
			string strUser = AddUser("old", 0x1);
			try
			{
				Assert.True(Administration.LogIn(strUser, "old"));
				ChangePassword dlg = new ChangePassword();
				WithDialog<ChangePassword>(() => dlg.ShowDialog(), d =>
				{
					Find<TextBox>(d, "tbOldPassword").Text = "old";
					Find<TextBox>(d, "tbNewPassword").Text = "new";
					Find<TextBox>(d, "tbConfirm").Text = "new";
					Find<Button>(d, "btnOK").PerformClick();
				});
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
				using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(Root + "\\" + strUser))
					Assert.NotEqual("new", rk.GetValue("Password"));
				Assert.False(Administration.LogIn(strUser, "old"));
				Assert.True(Administration.LogIn(strUser, "new"));
				Assert.True(Administration.CanModifyProperties());
			}
			finally
			{
				RemoveUser(strUser);
			}
		}

		[Fact]
		public void NewUserRefusesANameTheProgramUses()
		{
			// Makes sure the Grouping subkey exists, so the name clashes with a key the program
			// already uses.
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root + @"\Grouping")) { }
			Assert.Equal(Strings.NameAlreadyUsedPleaseChooseADifferentName, NewUser.CheckNewUser("Grouping", "a", "a"));
			// With mismatched passwords the check returns InvalidPassword, and an empty string
			// means the entry was accepted.
			Assert.Equal(Strings.InvalidPassword, NewUser.CheckNewUser("someone", "a", "b"));
			Assert.Equal("", NewUser.CheckNewUser("someone" + Guid.NewGuid().ToString("N"), "a", "a"));
		}

		[Fact]
		public void RenamingATileStoresTheName()
		{
			string strSerial = "PS" + Guid.NewGuid().ToString("N").Substring(0, 6);
			using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root + @"\Grouping"))
				rk.SetValue(strSerial + "_Name", "Old name");
			try
			{
				// The tile only needs a serial number to find its Grouping value.
				StatusItem tile = new StatusItem(null, false);
				tile.SerialNumber = strSerial;
				string strShown = null;
				WithDialog<DeviceName>(() => Invoke(tile, "menuItem2_Click"), d =>
				{
					strShown = Find<TextBox>(d, "tbName").Text;
					// The spaces around the name are trimmed before the name is stored and shown.
					Find<TextBox>(d, "tbName").Text = "  Bench A  ";
					Find<Button>(d, "btnOK").PerformClick();
				});
				Assert.Equal("Old name", strShown);
				Assert.Equal("Bench A", tile.UserProvidedName);
				using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(Root + @"\Grouping"))
					Assert.Equal("Bench A", rk.GetValue(strSerial + "_Name"));
			}
			finally
			{
				using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(Root + @"\Grouping"))
					rk.DeleteValue(strSerial + "_Name", false);
			}
		}

		[Fact]
		public void CorrosionOptionsReachTheRpFit()
		{
			using (new KeptValues(Root, "AnodicBeta", "CathodicBeta", "CorrosionRateUnits"))
			{
				int iChanges = 0;
				// Counts ChangeEvent; one OK must raise it exactly once.
				Options.ChangeEventHandler handler = (s, e) => iChanges++;
				Options.ChangeEvent += handler;
				try
				{
					Options dlg = new Options();
					WithDialog<Options>(() => dlg.ShowDialog(), d =>
					{
						// Written with CurrentCulture so the dialog parses the value with the
						// local decimal separator.
						Find<TextBox>(d, "tbAnodicBeta").Text = (0.12).ToString(CultureInfo.CurrentCulture);
						Find<TextBox>(d, "tbCathodicBeta").Text = (0.08).ToString(CultureInfo.CurrentCulture);
						Find<ComboBox>(d, "cbCorrosionRateUnits").SelectedItem = "mmpy";
						Find<Button>(d, "btnOK").PerformClick();
					});
					Assert.Equal(1, iChanges);
				}
				finally
				{
					Options.ChangeEvent -= handler;
				}

				// E = 0.01 V + 1000 ohm * I: Icorr = ba*bc / (2.3 * Rp * (ba+bc)).
				double[,] x = new double[5, 1];
				// Five points from -2e-5 to 2e-5 A in steps of 1e-5; y runs from -0.01 to 0.03 V,
				// a slope of 1000 ohm.
				double[] y = new double[5];
				for (int i = 0; i < 5; i++)
				{
					x[i, 0] = (i - 2) * 1e-5;
					y[i] = 0.01 + 1000 * x[i, 0];
				}
				// The fit is expected to use the beta values and units saved through the dialog
				// above.
				RPAnalysis fit = new RPAnalysis(x, y, false, false, "A", "V", false, 7.87, 27.92, 1.0, false);
				fit.Perform();
				string strResult = fit.Result();
				// 0.12 * 0.08 = 0.0096, and 2.3 * 1000 * 0.2 = 460, so Icorr is about 2.087e-5 A.
				double dIcorr = 0.12 * 0.08 / 2.3 / 1000 / 0.2;
				// With that Icorr the expression comes to about 0.242, the value expected on the
				// mmpy line.
				double dRate = 128700 * 27.92 * dIcorr / 7.87 * 0.0254;
				// Exactly one line of the result text must end in the selected unit.
				string strRate = strResult.Split('\n').Single(l => l.EndsWith(" mmpy"));
				// Compared to three decimal places, so rounding in the displayed result is
				// allowed.
				Assert.Equal(dRate, double.Parse(strRate.Replace(" mmpy", "")), 3);
				Assert.Contains("CorrosionRateUnits:mmpy", Options.GetGeneralOptionsString(null, false));
			}
		}

		[Fact]
		public void AReferenceElectrodeAddedIsListedAndDeleted()
		{
			string strName = "PS test electrode " + Guid.NewGuid().ToString("N").Substring(0, 4);
			int iEvents = 0;
			// Counts RefElectrodeEvent; each OK that changes the list raises it once.
			RefElectrodes.RefElectrodeEventHandler handler = (s, e) => iEvents++;
			RefElectrodes.RefElectrodeEvent += handler;
			try
			{
				RefElectrodes dlg = new RefElectrodes();
				WithDialog<RefElectrodes>(() => dlg.ShowDialog(), d =>
				{
					Find<TextBox>(d, "tbName").Text = strName;
					// Entered with the local decimal separator, while the stored value must use
					// '.' whatever the culture.
					Find<TextBox>(d, "tbPotential").Text = (0.241).ToString(CultureInfo.CurrentCulture);
					Find<Button>(d, "btnAdd").PerformClick();
					Find<Button>(d, "btnOK").PerformClick();
				});
				Assert.Contains(strName, RefElectrodes.Names);
				Assert.Equal(0.241, RefElectrodes.GetPotential(strName));
				Assert.Equal(1, iEvents);

				// the graphs read the list themselves: the value with '.' as decimal separator
				using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(RefElectrodes.RegistryPath))
					Assert.Equal("0.241", Convert.ToString(rk.GetValue(strName)));

				dlg = new RefElectrodes();
				WithDialog<RefElectrodes>(() => dlg.ShowDialog(), d =>
				{
					ListView lv = Find<ListView>(d, "lvElectrodes");
					// Single fails if the new electrode is missing from the list or appears twice.
					lv.Items.Cast<ListViewItem>().Single(i => i.Text == strName).Selected = true;
					Find<Button>(d, "btnDelete").PerformClick();
					Find<Button>(d, "btnOK").PerformClick();
				});
				Assert.DoesNotContain(strName, RefElectrodes.Names);
				// The delete raises the event a second time.
				Assert.Equal(2, iEvents);
			}
			finally
			{
				RefElectrodes.RefElectrodeEvent -= handler;
				// Removes the electrode even if an assertion failed before the delete.
				using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RefElectrodes.RegistryPath))
					rk.DeleteValue(strName, false);
			}
		}

		[Fact]
		public void AnUpgradeCodeIsRefused()
		{
			frmMain main = new frmMain();
			Device dev = new Device("Simulator Test", main, 1, null);
			try
			{
				InstrumentUpgrade dlg = new InstrumentUpgrade(dev);
				dlg.Show();
				// A code that is not a valid activation code.
				Find<TextBox>(dlg, "tb_ActivationCode").Text = "code: " + new string('7', 72);
				Invoke(dlg, "bt_Upgrade_Click");
				// The refusal shows up as text in the status label, not as an exception.
				Assert.Equal(Strings.TheActivationCodeProvidedisNotValid, Find<Label>(dlg, "lb_Output_Status2").Text);
				dlg.Close();
			}
			finally
			{
				// The device is closed before it is disposed, and the main form is disposed last.
				dev.CloseDevice();
				dev.Dispose();
				main.Dispose();
			}
		}

		[Fact]
		public void APrintSetupIsSavedAndReloaded()
		{
			// A unique temporary file, deleted at the end of the test.
			string strPath = Path.Combine(Path.GetTempPath(), "setup_" + Guid.NewGuid().ToString("N") + ".pst");
			using (new KeptValues(Root, "PrintSetupFile"))
			{
				PrintSetup setup = new PrintSetup(null);
				// Starts a new setup before the six print objects are added.
				Invoke(setup, "miNew_Click");
				foreach (string strAdd in new[] { "miAddGraph_Click", "miAddParameters_Click", "miAddName_Click", "miAddDate_Click", "miAddUser_Click" })
					Invoke(setup, strAdd);
				WithDialog<AddText>(() => Invoke(setup, "miAddText_Click"), d =>
				{
					d.Controls.OfType<TextBox>().Single().Text = "Sample A" + Environment.NewLine + "batch 7";
					d.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
				});
				// the graph box moved and resized, the parameters box removed
				setup.PrintObjects[0].Location = new Point(120, 340);
				setup.PrintObjects[0].Size = new Size(400, 300);
				// Six objects minus the removed parameters box leaves five.
				Invoke(setup.PrintObjects[1], "menuItem1_Click");
				Assert.Equal(5, setup.PrintObjects.Count);
				setup.SaveSetup(strPath);
				setup.Dispose();

				// Built without a path, yet it must show the saved objects; the PrintSetupFile
				// value it reads is restored by KeptValues.
				PrintSetup reopened = new PrintSetup(null);
				Assert.Equal(new[] { Strings.Graph, "Name", "Date", "User", "Text" }, reopened.PrintObjects.Select(p => p.Type()).ToArray());
				Assert.Equal(new Rectangle(120, 340, 400, 300), reopened.PrintObjects[0].Bounds);
				// LoadItems reads the file directly; a text spanning two lines must survive the
				// save and load.
				Assert.Equal("Sample A" + Environment.NewLine + "batch 7", PrintSetup.LoadItems(strPath)[4].Text);
				reopened.Dispose();
			}
			// Runs after the registry value is restored, and only if every assertion passed.
			File.Delete(strPath);
		}

		[Fact]
		public void APrintedPageHoldsTheExperimentsValues()
		{
			// An experiment with one step and its default graph, made as the program makes it.
			string strPath = Path.Combine(Path.GetTempPath(), "print_" + Guid.NewGuid().ToString("N") + ".par");
			// A default data file is written first so that CreateExperiment has something to read.
			frmMain main = new frmMain();
			Device dev = new Device(Strings.NoInstrument, main, 1, null);
			using (StreamWriter sw = File.CreateText(strPath))
				main.WriteDefaultFileData(sw);
			dev.CreateExperiment(strPath, true);
			DataBrowser db = new DataBrowser(dev);
			// Adds one Potentiostatic step, saves it to the file, then reloads the experiment so
			// it reads the new step.
			db.AddNewAction("Potentiostatic", null, dev.Experiment.PARFile);
			db.SaveToFile(dev.Experiment.PARFile);
			dev.Experiment.PARFile.Write();
			dev.CreateExperiment(strPath, true);
			// Creates the default graphs that PrintValues then reports.
			dev.Experiment.CreateDefaultWindows();

			PrintValues values = PrintValues.FromDevice(dev);
			Assert.Equal(Path.GetFileNameWithoutExtension(strPath), values.ExperimentName);
			Assert.Contains("Potentiostatic:", values.Parameters);
			Assert.Equal(dev.Experiment.m_TheGraphs.Count, values.Graphs.Count);

			List<PrintItem> items = new List<PrintItem>();
			items.Add(new PrintItem("Name", new Rectangle(50, 50, 500, 40), null));
			items.Add(new PrintItem(Strings.Graph, new Rectangle(50, 100, 700, 300), null));
			// This box is 28 pixels high; the comment below says the box holds two lines, and the
			// text that does not fit continues in the next parameters box.
			items.Add(new PrintItem(Strings.Parameters, new Rectangle(50, 420, 700, 28), null));
			items.Add(new PrintItem(Strings.Parameters, new Rectangle(50, 500, 700, 500), null));
			List<Bitmap> pages = new ExperimentPrintDocument(items, values).RenderPages();
			Assert.Single(pages);
			Assert.True(Inked(pages[0], new Rectangle(50, 50, 500, 40)));
			Assert.True(Inked(pages[0], new Rectangle(50, 100, 700, 300)));
			// the parameters run on from the first box, which holds two lines, into the next
			Assert.True(Inked(pages[0], new Rectangle(50, 420, 700, 28)));
			// Only the top 40 pixels of the second parameters box are checked, where the text that
			// runs on begins.
			Assert.True(Inked(pages[0], new Rectangle(50, 500, 700, 40)));

			// nothing is printed where the experiment has no value
			values.ExperimentName = "";
			values.Graphs.Clear();
			Bitmap empty = new ExperimentPrintDocument(items, values).RenderPages()[0];
			Assert.False(Inked(empty, new Rectangle(50, 50, 500, 40)));
			Assert.False(Inked(empty, new Rectangle(50, 100, 700, 300)));
			dev.Dispose();
			main.Dispose();
		}

		/// <summary>
		/// Whether anything dark was drawn in the rectangle.
		/// </summary>
		private static bool Inked(Bitmap page, Rectangle rc)
		{
			// Returns at the first pixel with brightness below 0.5, so a white page or an empty
			// rectangle gives false.
			for (int x = rc.Left; x < rc.Right; x++)
				for (int y = rc.Top; y < rc.Bottom; y++)
					if (page.GetPixel(x, y).GetBrightness() < 0.5f)
						return true;
			return false;
		}
	}
}
