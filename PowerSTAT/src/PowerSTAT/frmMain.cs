/*
 * Builds the main menu and tool bar, then on Load enumerates the instruments into m_alDevices (one
 * Device per channel, or the no-instrument Device when none opens), shows the instrument tiles and
 * selects the first device; after the window shows, it runs the log-in and the start dialog. The
 * device list and m_SelectedDevice are the state nearly every handler reads: file, view and
 * tool-bar commands act on the selected device's experiment, while Start All, Start Group and Stop
 * Group act on the tiles chosen in the GlobalView. Polarity, data-view columns, the current data
 * folder and tile names persist under one current-user registry key. A static reference to the
 * running window lets GetNumberOfConnectedDevices count instruments without an instance, and a
 * half-second timer keeps the tool bar's enabled states in step with acquisition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT.Languages;
using WeifenLuo.WinFormsUI.Docking;

namespace PowerSTAT
{
	/// <summary>
	/// The main window: a DockPanel in which each experiment's DataBrowser, graphs, DataView,
	/// StripChart, Overlay and help window dock, and the GlobalView of instrument tiles. It owns the
	/// instruments (one Device per instrument channel, or the no-instrument Device when none is
	/// connected), one of which is selected at a time, and the main menu.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// The lock file in the temp folder takes its name from this same string plus ".lock", so
		/// the mutex and the file lock always guard under one name.
		/// </summary>
		private const string m_cInstanceMutexName = "PowerSTAT_MainWindow_SingleInstance";
		/// <summary>
		/// The folder that GetDeviceLogFile and GetSystemInfo create on demand before they write
		/// into it; SystemInfo.txt goes here.
		/// </summary>
		private const string m_cDataFolder = "C:\\My Data\\VersaStudio";

		// The running main window, for the static device count.
		private static frmMain s_MainForm = null;

		/// <summary>
		/// Owns the main menu and the tool-bar timer, so Dispose releases both through this
		/// container.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DockPanel m_DockPanel;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuNew;
		private System.Windows.Forms.MenuItem mnuOpen;
		private System.Windows.Forms.MenuItem mnuSave;
		private System.Windows.Forms.MenuItem mnuSaveAs;
		private System.Windows.Forms.MenuItem mnuRecentFiles;
		private System.Windows.Forms.MenuItem mnuSeparator1;
		private System.Windows.Forms.MenuItem mnuImportFrom;
		private System.Windows.Forms.MenuItem mnuImportEIT;
		private System.Windows.Forms.MenuItem mnuExportTo;
		private System.Windows.Forms.MenuItem mnuExportBView;
		private System.Windows.Forms.MenuItem mnuExport352;
		private System.Windows.Forms.MenuItem mnuExportCorrView;
		private System.Windows.Forms.MenuItem mnuExportZView;
		private System.Windows.Forms.MenuItem mnuExportASCII;
		private System.Windows.Forms.MenuItem mnuExportBinary;
		private System.Windows.Forms.MenuItem mnuExtract;
		private System.Windows.Forms.MenuItem mnuDeleteData;
		private System.Windows.Forms.MenuItem mnuDeleteAll;
		private System.Windows.Forms.MenuItem mnuDeleteSelectedOnly;
		private System.Windows.Forms.MenuItem mnuDeleteAllOverloaded;
		private System.Windows.Forms.MenuItem mnuSeparator2;
		private System.Windows.Forms.MenuItem mnuPrintSetup;
		private System.Windows.Forms.MenuItem mnuPrint;
		private System.Windows.Forms.MenuItem mnuSeparator3;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuView;
		private System.Windows.Forms.MenuItem mnuShowDataView;
		private System.Windows.Forms.MenuItem mnuShowStripChart;
		private System.Windows.Forms.MenuItem mnuShowOverlays;
		private System.Windows.Forms.MenuItem mnuAddGraph;
		private System.Windows.Forms.MenuItem mnuRun;
		private System.Windows.Forms.MenuItem mnuStartAll;
		private System.Windows.Forms.MenuItem mnuStartGroup;
		private System.Windows.Forms.MenuItem mnuStopGroup;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuOptions;
		private System.Windows.Forms.MenuItem mnuReferenceElectrodes;
		private System.Windows.Forms.MenuItem mnuSecurity;
		private System.Windows.Forms.MenuItem mnuAdministration;
		private System.Windows.Forms.MenuItem mnuLogIn;
		private System.Windows.Forms.MenuItem mnuLogOut;
		private System.Windows.Forms.MenuItem mnuChangePassword;
		private System.Windows.Forms.MenuItem mnuSeparator4;
		private System.Windows.Forms.MenuItem mnuSelectInstrument;
		private System.Windows.Forms.MenuItem mnuMultiChannelGroups;
		private System.Windows.Forms.MenuItem mnuVirtualPotentiostat;
		private System.Windows.Forms.MenuItem mnuInstrumentUpdate;
		private System.Windows.Forms.MenuItem mnuCurrentPolarity;
		private System.Windows.Forms.MenuItem mnuCathodicNegative;
		private System.Windows.Forms.MenuItem mnuCathodicPositive;
		private System.Windows.Forms.MenuItem mnuWindow;
		private System.Windows.Forms.MenuItem mnuCascade;
		private System.Windows.Forms.MenuItem mnuTileHorizontally;
		private System.Windows.Forms.MenuItem mnuTileVertically;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.ToolBar tbMain;
		private System.Windows.Forms.ToolBarButton tbbRun;
		private System.Windows.Forms.ToolBarButton tbbStop;
		private System.Windows.Forms.ToolBarButton tbbPause;
		private System.Windows.Forms.ToolBarButton tbbSkip;
		private System.Windows.Forms.ToolBarButton tbbSeparator1;
		private System.Windows.Forms.ToolBarButton tbbStartAll;
		private System.Windows.Forms.ToolBarButton tbbStopGroup;
		private System.Windows.Forms.Timer timerToolBar;

		/// <summary>
		/// Null until SelectInstrument first builds it; it is replaced whenever the chooser mode
		/// changes or it has been disposed.
		/// </summary>
		private GlobalView m_GlobalView = null;
		/// <summary>
		/// The mode the tiles were last shown in; CloseSelectInstrument records it so a caller can
		/// reopen the tiles the same way.
		/// </summary>
		private bool m_bPreviousSelectInstrumentOnly = false;
		/// <summary>
		/// Every Device in the order it was added, later channels included; it holds the
		/// no-instrument device once ConnectInstruments or a removal left it otherwise empty.
		/// </summary>
		private ArrayList m_alDevices = new ArrayList();
		/// <summary>
		/// Assigned only by SelectDevice, and cleared by RemoveVersaSTAT just before it selects
		/// another device.
		/// </summary>
		private Device m_SelectedDevice = null;
		/// <summary>
		/// At most one manual-control window; reset to null by its FormClosed handler, so the menu
		/// builds a new one next time.
		/// </summary>
		private VirtualPotentiostat m_VirtualPotentiostat = null;
		private Dictionary<string, BoosterInfo> m_AllBoosters;
		/// <summary>
		/// The next index into the experiment's Graphs that DeserializeDockContent hands out;
		/// ResetPersistentGraphindex sets it back to zero.
		/// </summary>
		private int m_iPersistentGraphIndex = 0;
		/// <summary>
		/// The empty string means nobody is logged in; only LogInUser sets a name and only the
		/// log-out handler clears it.
		/// </summary>
		private string m_strLoggedInName = "";
		/// <summary>
		/// Read only in frmMain_Shown; false skips both the log-in and the start dialog.
		/// </summary>
		private bool m_bShowStartDialog = true;

		/// <summary>
		/// Sign convention of displayed currents (registry value PositiveCurrentPolarity): true
		/// shows cathodic currents as positive.
		/// </summary>
		public bool m_bPositiveCurrentPolarity = false;

		/// <summary>
		/// The parameterless form is the normal start, with the log-in and start dialogs.
		/// </summary>
		public frmMain() : this(true)
		{
		}

		/// <summary>
		/// bShowStartDialog false leaves out the dialogs of the start (log-in and the start
		/// dialog), so that the window opens without waiting for an answer.
		/// </summary>
		public frmMain(bool bShowStartDialog)
		{
			// The flag is stored before anything else, since frmMain_Shown reads it later.
			m_bShowStartDialog = bShowStartDialog;
			// Set first, so GetNumberOfConnectedDevices already refers to this window while its
			// constructor and Load run.
			s_MainForm = this;

			// The controls must exist before LocalLanguageSupport writes their captions.
			InitializeComponent();
			LocalLanguageSupport();

			// CreateSubKey opens the key or creates it, so GetValue works on a first run and
			// returns the default false, i.e. cathodic currents shown negative.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			m_bPositiveCurrentPolarity = Convert.ToBoolean(rk.GetValue("PositiveCurrentPolarity", false));
			rk.Close();
			// The menu's radio ticks follow the value just read.
			UpdatePolarityMenu();

			// A new profile's data view shows potential, current and time.
			RegistryKey rkColumns = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\DataViewColumns");
			// ValueCount is zero only when this profile has never stored a column; once any column
			// value exists, even one set to false, these defaults are not written again.
			if (rkColumns.ValueCount == 0)
				foreach (string strType in new string[] { "Potential (V)", "Current (A)", "Elapsed Time (s)" })
					rkColumns.SetValue(strType, true);
			rkColumns.Close();

			// The boosters file is read once here; AllBoosters hands out this dictionary and
			// nothing in this window reads the file again.
			m_AllBoosters = LoadBoosters(VersaStatCommonDefinitions.BoostersConfigurationFile);

			// Both events are static; Dispose removes these handlers, because a static event would
			// otherwise keep referring to this window after it closes.
			Options.ChangeEvent += new Options.ChangeEventHandler(Options_ChangeEvent);
			Administration.SecurityChanged += new Administration.ChangedEventHandler(Administration_SecurityChanged);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate removes the earlier one because delegates compare equal by target
				// and method.
				Options.ChangeEvent -= new Options.ChangeEventHandler(Options_ChangeEvent);
				Administration.SecurityChanged -= new Administration.ChangedEventHandler(Administration_SecurityChanged);
				// The static reference is cleared only while it still points at this window, so a
				// newer main window's reference is left in place.
				if(s_MainForm == this)
					s_MainForm = null;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Most captions stay empty here and are filled by LocalLanguageSupport; only the fixed
		/// export format names and the separators get their Text in this method.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuOpen = new System.Windows.Forms.MenuItem();
			this.mnuSave = new System.Windows.Forms.MenuItem();
			this.mnuSaveAs = new System.Windows.Forms.MenuItem();
			this.mnuRecentFiles = new System.Windows.Forms.MenuItem();
			this.mnuSeparator1 = new System.Windows.Forms.MenuItem();
			this.mnuImportFrom = new System.Windows.Forms.MenuItem();
			this.mnuImportEIT = new System.Windows.Forms.MenuItem();
			this.mnuExportTo = new System.Windows.Forms.MenuItem();
			this.mnuExportBView = new System.Windows.Forms.MenuItem();
			this.mnuExport352 = new System.Windows.Forms.MenuItem();
			this.mnuExportCorrView = new System.Windows.Forms.MenuItem();
			this.mnuExportZView = new System.Windows.Forms.MenuItem();
			this.mnuExportASCII = new System.Windows.Forms.MenuItem();
			this.mnuExportBinary = new System.Windows.Forms.MenuItem();
			this.mnuExtract = new System.Windows.Forms.MenuItem();
			this.mnuDeleteData = new System.Windows.Forms.MenuItem();
			this.mnuDeleteAll = new System.Windows.Forms.MenuItem();
			this.mnuDeleteSelectedOnly = new System.Windows.Forms.MenuItem();
			this.mnuDeleteAllOverloaded = new System.Windows.Forms.MenuItem();
			this.mnuSeparator2 = new System.Windows.Forms.MenuItem();
			this.mnuPrintSetup = new System.Windows.Forms.MenuItem();
			this.mnuPrint = new System.Windows.Forms.MenuItem();
			this.mnuSeparator3 = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuView = new System.Windows.Forms.MenuItem();
			this.mnuShowDataView = new System.Windows.Forms.MenuItem();
			this.mnuShowStripChart = new System.Windows.Forms.MenuItem();
			this.mnuShowOverlays = new System.Windows.Forms.MenuItem();
			this.mnuAddGraph = new System.Windows.Forms.MenuItem();
			this.mnuRun = new System.Windows.Forms.MenuItem();
			this.mnuStartAll = new System.Windows.Forms.MenuItem();
			this.mnuStartGroup = new System.Windows.Forms.MenuItem();
			this.mnuStopGroup = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuReferenceElectrodes = new System.Windows.Forms.MenuItem();
			this.mnuSecurity = new System.Windows.Forms.MenuItem();
			this.mnuAdministration = new System.Windows.Forms.MenuItem();
			this.mnuLogIn = new System.Windows.Forms.MenuItem();
			this.mnuLogOut = new System.Windows.Forms.MenuItem();
			this.mnuChangePassword = new System.Windows.Forms.MenuItem();
			this.mnuSeparator4 = new System.Windows.Forms.MenuItem();
			this.mnuSelectInstrument = new System.Windows.Forms.MenuItem();
			this.mnuMultiChannelGroups = new System.Windows.Forms.MenuItem();
			this.mnuVirtualPotentiostat = new System.Windows.Forms.MenuItem();
			this.mnuInstrumentUpdate = new System.Windows.Forms.MenuItem();
			this.mnuCurrentPolarity = new System.Windows.Forms.MenuItem();
			this.mnuCathodicNegative = new System.Windows.Forms.MenuItem();
			this.mnuCathodicPositive = new System.Windows.Forms.MenuItem();
			this.mnuWindow = new System.Windows.Forms.MenuItem();
			this.mnuCascade = new System.Windows.Forms.MenuItem();
			this.mnuTileHorizontally = new System.Windows.Forms.MenuItem();
			this.mnuTileVertically = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.tbMain = new System.Windows.Forms.ToolBar();
			this.tbbRun = new System.Windows.Forms.ToolBarButton();
			this.tbbStop = new System.Windows.Forms.ToolBarButton();
			this.tbbPause = new System.Windows.Forms.ToolBarButton();
			this.tbbSkip = new System.Windows.Forms.ToolBarButton();
			this.tbbSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.tbbStartAll = new System.Windows.Forms.ToolBarButton();
			this.tbbStopGroup = new System.Windows.Forms.ToolBarButton();
			this.timerToolBar = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// m_DockPanel
			// 
			this.m_DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_DockPanel.Name = "m_DockPanel";
			this.m_DockPanel.Theme = new WeifenLuo.WinFormsUI.Docking.PlainTheme();
			this.m_DockPanel.DockLeftPortion = 140;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFile,
																					  this.mnuView,
																					  this.mnuRun,
																					  this.mnuTools,
																					  this.mnuWindow,
																					  this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuNew,
																					this.mnuOpen,
																					this.mnuSave,
																					this.mnuSaveAs,
																					this.mnuRecentFiles,
																					this.mnuSeparator1,
																					this.mnuImportFrom,
																					this.mnuExportTo,
																					this.mnuExtract,
																					this.mnuDeleteData,
																					this.mnuSeparator2,
																					this.mnuPrintSetup,
																					this.mnuPrint,
																					this.mnuSeparator3,
																					this.mnuExit});
			this.mnuFile.Text = "&File";
			this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
			this.mnuNew.Index = 0;
			this.mnuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuNew.Click += new System.EventHandler(this.mnuNew_Click);
			this.mnuOpen.Index = 1;
			this.mnuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
			this.mnuSave.Index = 2;
			this.mnuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
			this.mnuSaveAs.Index = 3;
			this.mnuSaveAs.Click += new System.EventHandler(this.mnuSaveAs_Click);
			this.mnuRecentFiles.Index = 4;
			this.mnuSeparator1.Index = 5;
			this.mnuSeparator1.Text = "-";
			this.mnuImportFrom.Index = 6;
			this.mnuImportFrom.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuImportEIT});
			this.mnuImportEIT.Index = 0;
			this.mnuImportEIT.Click += new System.EventHandler(this.mnuImportEIT_Click);
			this.mnuExportTo.Index = 7;
			this.mnuExportTo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuExportBView,
																						this.mnuExport352,
																						this.mnuExportCorrView,
																						this.mnuExportZView,
																						this.mnuExportASCII,
																						this.mnuExportBinary});
			this.mnuExportBView.Index = 0;
			this.mnuExportBView.Text = "BView...";
			this.mnuExportBView.Click += new System.EventHandler(this.mnuExportBView_Click);
			this.mnuExport352.Index = 1;
			this.mnuExport352.Text = "352...";
			this.mnuExport352.Click += new System.EventHandler(this.mnuExport352_Click);
			this.mnuExportCorrView.Index = 2;
			this.mnuExportCorrView.Click += new System.EventHandler(this.mnuExportCorrView_Click);
			this.mnuExportZView.Index = 3;
			this.mnuExportZView.Click += new System.EventHandler(this.mnuExportZView_Click);
			this.mnuExportASCII.Index = 4;
			this.mnuExportASCII.Text = "ASCII...";
			this.mnuExportASCII.Click += new System.EventHandler(this.mnuExportASCII_Click);
			this.mnuExportBinary.Index = 5;
			this.mnuExportBinary.Text = "Binary...";
			this.mnuExportBinary.Click += new System.EventHandler(this.mnuExportBinary_Click);
			this.mnuExtract.Index = 8;
			this.mnuExtract.Click += new System.EventHandler(this.mnuExtract_Click);
			this.mnuDeleteData.Index = 9;
			this.mnuDeleteData.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuDeleteAll,
																						  this.mnuDeleteSelectedOnly,
																						  this.mnuDeleteAllOverloaded});
			this.mnuDeleteAll.Index = 0;
			this.mnuDeleteAll.Click += new System.EventHandler(this.mnuDeleteAll_Click);
			this.mnuDeleteSelectedOnly.Index = 1;
			this.mnuDeleteSelectedOnly.Click += new System.EventHandler(this.mnuDeleteSelectedOnly_Click);
			this.mnuDeleteAllOverloaded.Index = 2;
			this.mnuDeleteAllOverloaded.Click += new System.EventHandler(this.mnuDeleteAllOverloaded_Click);
			this.mnuSeparator2.Index = 10;
			this.mnuSeparator2.Text = "-";
			this.mnuPrintSetup.Index = 11;
			this.mnuPrintSetup.Click += new System.EventHandler(this.mnuPrintSetup_Click);
			this.mnuPrint.Index = 12;
			this.mnuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mnuPrint.Click += new System.EventHandler(this.mnuPrint_Click);
			this.mnuSeparator3.Index = 13;
			this.mnuSeparator3.Text = "-";
			this.mnuExit.Index = 14;
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuView
			// 
			this.mnuView.Index = 1;
			this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuShowDataView,
																					this.mnuShowStripChart,
																					this.mnuShowOverlays,
																					this.mnuAddGraph});
			this.mnuView.Popup += new System.EventHandler(this.mnuView_Popup);
			this.mnuShowDataView.Index = 0;
			this.mnuShowDataView.Click += new System.EventHandler(this.mnuShowDataView_Click);
			this.mnuShowStripChart.Index = 1;
			this.mnuShowStripChart.Click += new System.EventHandler(this.mnuShowStripChart_Click);
			this.mnuShowOverlays.Index = 2;
			this.mnuShowOverlays.Click += new System.EventHandler(this.mnuShowOverlays_Click);
			this.mnuAddGraph.Index = 3;
			this.mnuAddGraph.Click += new System.EventHandler(this.mnuAddGraph_Click);
			// 
			// mnuRun
			// 
			this.mnuRun.Index = 2;
			this.mnuRun.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.mnuStartAll,
																				   this.mnuStartGroup,
																				   this.mnuStopGroup});
			this.mnuStartAll.Index = 0;
			this.mnuStartAll.Click += new System.EventHandler(this.mnuStartAll_Click);
			this.mnuStartGroup.Index = 1;
			this.mnuStartGroup.Click += new System.EventHandler(this.mnuStartGroup_Click);
			this.mnuStopGroup.Index = 2;
			this.mnuStopGroup.Click += new System.EventHandler(this.mnuStopGroup_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 3;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuOptions,
																					 this.mnuReferenceElectrodes,
																					 this.mnuSecurity,
																					 this.mnuSeparator4,
																					 this.mnuSelectInstrument,
																					 this.mnuMultiChannelGroups,
																					 this.mnuVirtualPotentiostat,
																					 this.mnuInstrumentUpdate,
																					 this.mnuCurrentPolarity});
			this.mnuOptions.Index = 0;
			this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
			this.mnuReferenceElectrodes.Index = 1;
			this.mnuReferenceElectrodes.Click += new System.EventHandler(this.mnuReferenceElectrodes_Click);
			this.mnuSecurity.Index = 2;
			this.mnuSecurity.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuAdministration,
																						this.mnuLogIn,
																						this.mnuLogOut,
																						this.mnuChangePassword});
			this.mnuAdministration.Index = 0;
			this.mnuAdministration.Click += new System.EventHandler(this.mnuAdministration_Click);
			this.mnuLogIn.Index = 1;
			this.mnuLogIn.Click += new System.EventHandler(this.mnuLogIn_Click);
			this.mnuLogOut.Index = 2;
			this.mnuLogOut.Click += new System.EventHandler(this.mnuLogOut_Click);
			this.mnuChangePassword.Index = 3;
			this.mnuChangePassword.Click += new System.EventHandler(this.mnuChangePassword_Click);
			this.mnuSeparator4.Index = 3;
			this.mnuSeparator4.Text = "-";
			this.mnuSelectInstrument.Index = 4;
			this.mnuSelectInstrument.Click += new System.EventHandler(this.mnuSelectInstrument_Click);
			this.mnuMultiChannelGroups.Index = 5;
			this.mnuMultiChannelGroups.Click += new System.EventHandler(this.mnuMultiChannelGroups_Click);
			this.mnuVirtualPotentiostat.Index = 6;
			this.mnuVirtualPotentiostat.Click += new System.EventHandler(this.mnuVirtualPotentiostat_Click);
			this.mnuInstrumentUpdate.Index = 7;
			this.mnuInstrumentUpdate.Click += new System.EventHandler(this.mnuInstrumentUpdate_Click);
			this.mnuCurrentPolarity.Index = 8;
			this.mnuCurrentPolarity.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.mnuCathodicNegative,
																							   this.mnuCathodicPositive});
			this.mnuCathodicNegative.Index = 0;
			this.mnuCathodicNegative.RadioCheck = true;
			this.mnuCathodicNegative.Click += new System.EventHandler(this.mnuCathodicNegative_Click);
			this.mnuCathodicPositive.Index = 1;
			this.mnuCathodicPositive.RadioCheck = true;
			this.mnuCathodicPositive.Click += new System.EventHandler(this.mnuCathodicPositive_Click);
			// 
			// mnuWindow
			// 
			this.mnuWindow.Index = 4;
			this.mnuWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuCascade,
																					  this.mnuTileHorizontally,
																					  this.mnuTileVertically});
			this.mnuCascade.Index = 0;
			this.mnuCascade.Click += new System.EventHandler(this.mnuCascade_Click);
			this.mnuTileHorizontally.Index = 1;
			this.mnuTileHorizontally.Click += new System.EventHandler(this.mnuTileHorizontally_Click);
			this.mnuTileVertically.Index = 2;
			this.mnuTileVertically.Click += new System.EventHandler(this.mnuTileVertically_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 5;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuAbout});
			this.mnuAbout.Index = 0;
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// tbMain
			// 
			this.tbMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tbMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					this.tbbRun,
																					this.tbbStop,
																					this.tbbPause,
																					this.tbbSkip,
																					this.tbbSeparator1,
																					this.tbbStartAll,
																					this.tbbStopGroup});
			this.tbMain.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbMain.DropDownArrows = false;
			this.tbMain.Name = "tbMain";
			this.tbMain.ShowToolTips = true;
			this.tbMain.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.tbMain.Wrappable = false;
			this.tbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);
			this.tbbSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// timerToolBar
			// 
			this.timerToolBar.Interval = 500;
			this.timerToolBar.Tick += new System.EventHandler(this.timerToolBar_Tick);
			this.timerToolBar.Enabled = true;
			// 
			// frmMain
			// 
			this.ClientSize = new System.Drawing.Size(1024, 720);
			this.Controls.Add(this.m_DockPanel);
			this.Controls.Add(this.tbMain);
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = Strings.VersaStudio;
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.Shown += new System.EventHandler(this.frmMain_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Sets each caption from the Strings resources of the current UI culture; the BView, 352,
		/// ASCII and Binary export entries keep the fixed text InitializeComponent gave them.
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.Text = Strings.VersaStudio;
			mnuNew.Text = Strings.New;
			mnuOpen.Text = Strings.Open;
			mnuSave.Text = Strings.Save;
			mnuSaveAs.Text = Strings.SaveAs;
			mnuRecentFiles.Text = Strings.RecentFiles;
			mnuImportFrom.Text = Strings.ImportFrom;
			mnuImportEIT.Text = Strings.TextEITFile;
			mnuExportTo.Text = Strings.ExportTo;
			mnuExportCorrView.Text = Strings.CorrView + "...";
			mnuExportZView.Text = Strings.ZView + "...";
			mnuExtract.Text = Strings.Extraction;
			mnuDeleteData.Text = Strings.DeleteData;
			mnuDeleteAll.Text = Strings.DeleteAll;
			mnuDeleteSelectedOnly.Text = Strings.DeleteSelectedOnly;
			mnuDeleteAllOverloaded.Text = Strings.DeleteAllOverloaded;
			mnuPrintSetup.Text = Strings.PrintSetupDotDotDot;
			mnuPrint.Text = Strings.Print;
			mnuExit.Text = Strings.Exit;
			mnuView.Text = Strings.View;
			mnuShowDataView.Text = Strings.ShowDataView;
			mnuShowStripChart.Text = Strings.ShowStripChart;
			mnuShowOverlays.Text = Strings.ShowOverlays;
			mnuAddGraph.Text = Strings.AddGraph;
			mnuRun.Text = Strings.Run;
			mnuStartAll.Text = Strings.StartAll;
			mnuStartGroup.Text = Strings.StartGroup;
			mnuStopGroup.Text = Strings.StopGroup;
			mnuTools.Text = Strings.Tools;
			mnuOptions.Text = Strings.OptionsDotDotDot;
			mnuReferenceElectrodes.Text = Strings.ReferenceElectrodes;
			mnuSecurity.Text = Strings.Security;
			mnuAdministration.Text = Strings.Administration;
			mnuLogIn.Text = Strings.LogIn;
			mnuLogOut.Text = Strings.LogOut;
			mnuChangePassword.Text = Strings.ChangePasswordDotDotDot;
			mnuSelectInstrument.Text = Strings.SelectInstrumentDotDotDot;
			mnuMultiChannelGroups.Text = Strings.MultiChannelGroups;
			mnuVirtualPotentiostat.Text = Strings.VirtualPotentiostatDotDotDot;
			mnuInstrumentUpdate.Text = Strings.InstrumentUpdate;
			mnuCurrentPolarity.Text = Strings.CurrentPolarityConvention;
			mnuCathodicNegative.Text = Strings.DefineCathodicAsNegative;
			mnuCathodicPositive.Text = Strings.DefineCathodicAsPositive;
			mnuWindow.Text = Strings.Window;
			mnuCascade.Text = Strings.Cascade;
			mnuTileHorizontally.Text = Strings.TileHorizontally;
			mnuTileVertically.Text = Strings.TileVertically;
			mnuHelp.Text = Strings.Help;
			mnuAbout.Text = Strings.AboutDotDotDot;
			tbbRun.Text = Strings.Run;
			tbbStop.Text = Strings.Stop;
			tbbPause.Text = Strings.Pause;
			tbbSkip.Text = Strings.Skip;
			tbbStartAll.Text = Strings.StartAll;
			tbbStartAll.ToolTipText = Strings.StartAllSelectedExperimentsSimultaneously;
			tbbStopGroup.Text = Strings.StopGroup;
			tbbStopGroup.ToolTipText = Strings.StopsAllSelectedExperimentsSimultaneously;
		}

		#region Start and end

		/// <summary>
		/// The single-instance lock: the named mutex, owned by the caller, or null when another
		/// start of the program already holds it.
		/// </summary>
		public static Mutex TakeInstanceMutex()
		{
			bool bCreatedNew;
			// Asking for initial ownership makes the caller own the mutex only when it was newly
			// created; when another holder exists the flag comes back false, this process owns
			// nothing, and the handle is just closed without a release.
			Mutex oMutex = new Mutex(true, m_cInstanceMutexName, out bCreatedNew);
			if(!bCreatedNew)
			{
				oMutex.Close();
				return null;
			}
			// Under Mono a named mutex holds only inside one process; a lock on a file in the
			// temp folder holds across processes there too. It is kept until the program ends.
			if(m_oInstanceLock == null)
			{
				// FileShare.ReadWrite lets a second process open the file at all; it is the
				// byte-range Lock that fails for it, raising the IOException caught below.
				FileStream fs = new FileStream(Path.Combine(Path.GetTempPath(), m_cInstanceMutexName + ".lock"),
					FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				try
				{
					// Locks the file's first byte; one byte is enough, since only the lock itself
					// matters and not the file's contents.
					fs.Lock(0, 1);
					// The stream is kept in a static field and never closed here, because closing
					// it would release the lock.
					m_oInstanceLock = fs;
				}
				catch(IOException)
				{
					// On a failed lock the mutex this call had taken is released and closed, so a
					// refused start holds nothing.
					fs.Close();
					oMutex.ReleaseMutex();
					oMutex.Close();
					return null;
				}
			}
			// When the file lock was already taken by an earlier call in this process, only the
			// mutex is returned.
			return oMutex;
		}

		/// <summary>
		/// Non-null once this process holds the file lock; it lives for the rest of the process.
		/// </summary>
		private static FileStream m_oInstanceLock;

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Instruments come first so SelectInstrument can fill the new tiles from m_alDevices;
			// ConnectInstruments always leaves at least one device, which is then selected.
			ConnectInstruments();
			SelectInstrument(false);
			if(m_alDevices.Count > 0)
			{
				SelectDevice((Device)m_alDevices[0]);
			}
			// The menus reflect the current rights before the window is first shown.
			UpdateSecurityMenus();
		}

		/// <summary>
		/// After the window shows: the log-in when security is on, then the start dialog.
		/// </summary>
		private void frmMain_Shown(object sender, System.EventArgs e)
		{
			if(!m_bShowStartDialog)
				return;

			// IsSecurityDisabled defaults to true when the registry value is missing, so a profile
			// without that setting starts without a log-in.
			if(!IsSecurityDisabled())
			{
				LogInUser();
			}

			foreach(Device dev in m_alDevices)
			{
				// The firmware compatibility check runs only for selected devices with real
				// hardware, not for simulators or the no-instrument device.
				if(dev.Selected && dev.HardwareAttached && !dev.IsSimulator())
				{
					dev.CheckFwAndSwCompatability();
				}
			}

			// The start dialog is told whether the current rights allow editing properties; its
			// result code and path go straight to ActOnStartResult.
			OnStart dlg = new OnStart(Administration.CanModifyProperties());
			dlg.ShowDialog(this);
			ActOnStartResult(dlg.m_iResult, dlg.m_strOpenFilePath);
			dlg.Dispose();
		}

		/// <summary>
		/// Acts on the start dialog's answer: 1 new experiment, 2 choose a file to open, 3 open
		/// strOpenFilePath, anything else nothing.
		/// </summary>
		public void ActOnStartResult(int iResult, string strOpenFilePath)
		{
			switch(iResult)
			{
				case 1:
					NewExperiment();
					break;
				case 2:
					OpenExperimentWithDialog();
					break;
				case 3:
					OpenExperiment(strOpenFilePath);
					break;
			}
		}

		private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The manual-control window is closed before any device is saved or closed.
			if(m_VirtualPotentiostat != null)
			{
				m_VirtualPotentiostat.Close();
			}
			// Each save has its own try so one failing device does not stop the others; all saves
			// finish in this loop before the next loop closes any device.
			foreach(Device dev in m_alDevices)
			{
				try
				{
					dev.Save(false);
				}
				catch(Exception)
				{
				}
			}
			foreach(Device dev in m_alDevices)
			{
				dev.CloseDevice();
			}
		}

		#endregion

		#region Instruments

		/// <summary>
		/// The WinUSB instruments present, each with its fan controller where one is found (none
		/// where the Windows device API is absent); without any, the no-instrument device.
		/// </summary>
		private void ConnectInstruments()
		{
			// Fan controllers are looked for among HID devices only when at least one instrument
			// was found.
			List<InstrumentEnumeration.FoundDevice> instruments = InstrumentEnumeration.Instruments();
			List<InstrumentEnumeration.FoundDevice> hidDevices = null;
			if(instruments.Count > 0)
			{
				hidDevices = InstrumentEnumeration.HidDevices();
			}
			foreach(InstrumentEnumeration.FoundDevice fd in instruments)
			{
				// FanControllerOf can return null; the instrument is then added with a null fan
				// path and gets no fan controller.
				InstrumentEnumeration.FoundDevice fan = InstrumentEnumeration.FanControllerOf(fd, hidDevices);
				// An instrument whose opening throws is reported and skipped; the rest are still
				// added.
				try
				{
					AddVersaSTAT(fd.DevicePath, fd.ParentInstanceId, fan != null ? fan.DevicePath : null);
				}
				catch(Exception ex)
				{
					MessageBox.Show(this, ex.Message, Strings.Error);
				}
			}
			if(m_alDevices.Count == 0)
			{
				AddNoInstrumentDevice();
			}
		}

		private void AddNoInstrumentDevice()
		{
			// Channel 1 with no first-channel link, under the localized no-instrument name.
			AddDevice(new Device(Strings.NoInstrument, this, 1, null));
		}

		/// <summary>
		/// Opens the instrument at the path: one Device per channel, the later channels sharing the
		/// first one's link. Returns the first channel, or null when the instrument did not answer.
		/// </summary>
		private Device AddVersaSTAT(string strDevicePath, string strParentInstanceId, string strFanControllerPath)
		{
			// The first channel opens the link; when it is not open nothing is added and the
			// caller gets null.
			Device dev = new Device(strDevicePath, this, 1, null);
			if(!dev.IsOpen())
			{
				return null;
			}
			dev.ParentInstanceId = strParentInstanceId;

			FanController fan = null;
			if(strFanControllerPath != null)
			{
				fan = new FanController(strFanControllerPath);
				fan.ParentInstanceId = strParentInstanceId;
				// Its polling starts when the form loads.
				fan.Show(this);
				// Hidden right after Show, so the fan controller's window is created but never
				// stays on screen.
				fan.Hide();
				dev.FanController = fan;
			}
			AddDevice(dev);

			// The channel count comes from the opened first channel, so a one-channel unit skips
			// this loop; each later channel gets dev as its link owner and the same fan
			// controller.
			for(uint uiChannel = 2; uiChannel <= dev.NumberOfChannels; uiChannel++)
			{
				Device devChannel = new Device(strDevicePath, this, uiChannel, dev);
				devChannel.ParentInstanceId = strParentInstanceId;
				if(fan != null)
				{
					devChannel.FanController = fan;
				}
				AddDevice(devChannel);
			}
			return dev;
		}

		/// <summary>
		/// Adds a simulated instrument (the diagnostics window's Add Simulator) with its tile.
		/// </summary>
		public Device AddSimulator()
		{
			// Looks for the smallest free index: with Simulator1 and Simulator2 present, the first
			// pass finds 1 taken and tries 2, the scan restarts and finds 2 taken, then 3 is free,
			// giving Simulator3. The scan restarts after each bump, so the list's order does not
			// matter.
			int iIndex = 1;
			bool bUsed = true;
			while(bUsed)
			{
				bUsed = false;
				foreach(Device d in m_alDevices)
				{
					if(d.DevicePath == "Simulator" + iIndex.ToString())
					{
						bUsed = true;
						iIndex++;
						break;
					}
				}
			}
			// A simulator has no parent instance id, so StartItems never pairs it for a
			// hardware-synchronised start.
			return AddVersaSTAT("Simulator" + iIndex.ToString(), null, null);
		}

		private void AddDevice(Device dev)
		{
			m_alDevices.Add(dev);
			// During ConnectInstruments in Load no GlobalView exists yet; SelectInstrument adds
			// the tiles later from the list.
			if(m_GlobalView != null)
			{
				m_GlobalView.AddInstrument(dev);
			}
			// Saved RRDE set-ups that name this instrument take it again.
			foreach(Device d in m_alDevices)
			{
				// The newly added device itself is skipped; only other instruments' experiments
				// are told it arrived.
				if(d != dev && d.Experiment != null && d.Experiment.Properties != null)
				{
					foreach(ActionUIRRDE rrde in d.Experiment.Properties.GetAllRRDE())
					{
						rrde.NewDeviceArrived(dev);
					}
				}
			}
		}

		/// <summary>
		/// Closes an instrument (after its reset, or its tile's Close Instrument): its experiment is
		/// saved and closed, its tile removed, its link closed, with the other channels of the same
		/// unit. Without any instrument left, the no-instrument device takes its place.
		/// </summary>
		public void RemoveVersaSTAT(Device dev)
		{
			// Calls from another thread are queued onto the UI thread with BeginInvoke, which
			// returns at once without waiting for the removal.
			if(InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate { RemoveVersaSTAT(dev); }));
				return;
			}
			// A device already gone, for example one removed together with its partner channel,
			// makes a later call do nothing.
			if(dev == null || !m_alDevices.Contains(dev))
				return;

			// Every channel sharing the same VersaSTATDevice link as dev is removed with it, since
			// they belong to the same unit.
			ArrayList alToRemove = new ArrayList();
			alToRemove.Add(dev);
			foreach(Device d in m_alDevices)
			{
				if(d != dev && d.VersaSTATDevice != null && d.VersaSTATDevice == dev.VersaSTATDevice)
				{
					alToRemove.Add(d);
				}
			}

			bool bSelectedRemoved = false;
			foreach(Device d in alToRemove)
			{
				if(d == m_SelectedDevice || d.Selected)
				{
					bSelectedRemoved = true;
					// The manual-control window is closed whenever a selected channel is among
					// those removed.
					if(m_VirtualPotentiostat != null)
					{
						m_VirtualPotentiostat.Close();
					}
				}
				// The experiment is saved before the device is deselected and its windows are
				// closed.
				if(d.Experiment != null)
				{
					d.Save(false);
				}
				d.Selected = false;
				if(d.Experiment != null)
				{
					d.Experiment.CloseExperimentWindows();
				}
				if(m_GlobalView != null)
				{
					m_GlobalView.RemoveInstrument(d);
				}
				// Removing from m_alDevices is allowed here because the loop runs over alToRemove,
				// not over m_alDevices.
				m_alDevices.Remove(d);
			}
			// Links are closed only after every channel of the unit is saved, deselected and out
			// of the list and tiles.
			foreach(Device d in alToRemove)
			{
				d.CloseDevice();
				if(d.Visible)
				{
					d.Close();
				}
			}

			// The no-instrument device is added before reselection, so m_alDevices[0] always
			// exists for SelectDevice.
			if(m_alDevices.Count == 0)
			{
				AddNoInstrumentDevice();
			}
			if(bSelectedRemoved)
			{
				m_SelectedDevice = null;
				SelectDevice((Device)m_alDevices[0]);
			}
		}

		/// <summary>
		/// The instruments in the order they were added.
		/// </summary>
		public ArrayList Devices
		{
			// A copy, so callers can loop over it while devices are added or removed without the
			// enumeration throwing.
			get { return (ArrayList)m_alDevices.Clone(); }
		}

		public Device SelectedDevice
		{
			get { return m_SelectedDevice; }
		}

		public GlobalView GlobalView
		{
			get { return m_GlobalView; }
		}

		/// <summary>
		/// Makes dev the selected instrument: the others' windows undock, its experiment's windows
		/// dock (Device.Selected), also when it was selected already and they are not shown (a
		/// group's copy opens hidden).
		/// </summary>
		public void SelectDevice(Device dev)
		{
			if(dev == null || !m_alDevices.Contains(dev))
				return;
			// Other devices are deselected first; setting Device.Selected to false undocks their
			// windows before dev's dock.
			foreach(Device d in m_alDevices)
			{
				if(d != dev && d.Selected)
				{
					d.Selected = false;
				}
			}
			m_SelectedDevice = dev;
			if(dev.Selected && dev.Experiment != null && !IsShown(dev.Experiment.Properties))
				dev.Experiment.ShowWindows();
			dev.Selected = true;
			// Both the caption and the tool bar depend on the selected device, so they are updated
			// after every selection.
			UpdateCaption();
			UpdateToolBar();
		}

		private void UpdateCaption()
		{
			string strCaption = Strings.VersaStudio;
			if(m_SelectedDevice != null)
			{
				// The caption reads program name, then "name (serial)", then the experiment file's
				// name without extension when one is open.
				strCaption += " - " + GetUserIdFromDevice(m_SelectedDevice);
				if(m_SelectedDevice.ExperimentFileName != "")
					strCaption += " - " + Path.GetFileNameWithoutExtension(m_SelectedDevice.ExperimentFileName);
			}
			this.Text = strCaption;
		}

		/// <summary>
		/// The name a tile shows: the one given with Rename (Grouping\&lt;serial&gt;_Name), or the
		/// serial number.
		/// </summary>
		public string GetUserProvidedName(Device dev)
		{
			if(dev.IsNoInstrumentDevice)
				return Strings.NoInstrument;
			string strName = "";
			try
			{
				// CreateSubKey keeps a missing key from failing, and any registry error is treated
				// as no name given.
				RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
				strName = Convert.ToString(rk.GetValue(dev.SerialNumber + "_Name", ""));
				rk.Close();
			}
			catch(Exception)
			{
			}
			// An empty or missing name falls back to the serial number.
			if(strName.Length == 0)
				strName = dev.SerialNumber;
			return strName;
		}

		/// <summary>
		/// The id that names a connected instrument in RRDE set-ups and live overlays:
		/// "name (serial)".
		/// </summary>
		public string GetUserIdFromDevice(Device dev)
		{
			if(dev == null)
				return "";
			return GetUserProvidedName(dev) + " (" + dev.SerialNumber + ")";
		}

		/// <summary>
		/// The connected instrument with this id (or, after a rename, with the serial number the id
		/// ends with); null when it is not connected.
		/// </summary>
		public Device GetDeviceFromUserId(string strUserId)
		{
			if(strUserId == null)
				return null;
			// An exact id match is tried first; the second pass covers a rename: a stored id "Cell
			// A (123)" for a device now named "Cell B" fails the first pass and is found by its "
			// (123)" ending.
			foreach(Device d in m_alDevices)
			{
				if(!d.IsNoInstrumentDevice && GetUserIdFromDevice(d) == strUserId)
					return d;
			}
			foreach(Device d in m_alDevices)
			{
				if(!d.IsNoInstrumentDevice && strUserId.EndsWith(" (" + d.SerialNumber + ")"))
					return d;
			}
			return null;
		}

		public ArrayList GetConnectedInstrumentsUserIdList()
		{
			ArrayList al = new ArrayList();
			foreach(Device d in m_alDevices)
			{
				if(!d.IsNoInstrumentDevice)
					al.Add(GetUserIdFromDevice(d));
			}
			return al;
		}

		public ArrayList GetConnectedFloatInstrumentsUserIdList()
		{
			ArrayList al = new ArrayList();
			foreach(Device d in m_alDevices)
			{
				if(!d.IsNoInstrumentDevice && d.Floating)
					al.Add(GetUserIdFromDevice(d));
			}
			return al;
		}

		/// <summary>
		/// The RRDE step, in any instrument's experiment, that uses dev as disk or ring; null when
		/// none does.
		/// </summary>
		public ActionUIRRDE GetRRDEOfThisInstrument(Device dev)
		{
			foreach(Device d in m_alDevices)
			{
				if(d.Experiment == null || d.Experiment.Properties == null)
					continue;
				foreach(ActionUIRRDE rrde in d.Experiment.Properties.GetAllRRDE())
				{
					if(rrde != null && rrde.RRDEInfo != null && (rrde.RRDEInfo.DiskPot == dev || rrde.RRDEInfo.RingPot == dev))
						return rrde;
				}
			}
			return null;
		}

		/// <summary>
		/// The number of instruments connected (the no-instrument device does not count).
		/// </summary>
		public static int GetNumberOfConnectedDevices()
		{
			// Zero when no main window exists, before construction or after Dispose cleared the
			// reference.
			int iCount = 0;
			if(s_MainForm != null)
			{
				foreach(Device d in s_MainForm.m_alDevices)
				{
					if(!d.IsNoInstrumentDevice)
						iCount++;
				}
			}
			return iCount;
		}

		public VirtualPotentiostat VirtualPotentiostat
		{
			get { return m_VirtualPotentiostat; }
		}

		/// <summary>
		/// The boosters defined in the boosters file, by name.
		/// </summary>
		public Dictionary<string, BoosterInfo> AllBoosters
		{
			get { return m_AllBoosters; }
		}

		/// <summary>
		/// Reads the boosters file: one section [name] per booster with the keys Ein, Eout, Iin,
		/// Iout, FixedRange (comma-separated), MaxPosCurrent, MaxNegCurrent, MaxPosVolts,
		/// MaxNegVolts, VoltagePolarity (1 or -1) and BoosterType (OTHER, KEPCO, TOYO, PMC or its
		/// number); numbers with '.' decimals. A missing file gives no boosters.
		/// </summary>
		public static Dictionary<string, BoosterInfo> LoadBoosters(string strFilePath)
		{
			Dictionary<string, BoosterInfo> boosters = new Dictionary<string, BoosterInfo>();
			if(!File.Exists(strFilePath))
				return boosters;

			// A fixed en-US culture makes '.' the decimal separator whatever the user's regional
			// settings.
			CultureInfo ci = new CultureInfo("en-US", false);
			BoosterInfo current = null;
			foreach(string strRawLine in File.ReadAllLines(strFilePath))
			{
				string strLine = strRawLine.Trim();
				// Blank lines and lines starting with ';' or '#' are comments.
				if(strLine.Length == 0 || strLine.StartsWith(";") || strLine.StartsWith("#"))
					continue;
				if(strLine.StartsWith("[") && strLine.EndsWith("]"))
				{
					// Each section header starts a new booster; a repeated name replaces the
					// earlier entry with a fresh one, and key lines before the first header are
					// ignored because current is still null.
					current = new BoosterInfo();
					current.Name = strLine.Substring(1, strLine.Length - 2).Trim();
					// FixedRange starts as an empty array, so a booster without that key never
					// holds null.
					current.FixedRange = new double[0];
					boosters[current.Name] = current;
					continue;
				}
				int iEquals = strLine.IndexOf('=');
				// Lines without '=' are ignored.
				if(current == null || iEquals < 0)
					continue;
				string strKey = strLine.Substring(0, iEquals).Trim();
				string strValue = strLine.Substring(iEquals + 1).Trim();
				try
				{
					switch(strKey)
					{
						case "Ein": current.Ein = Convert.ToDouble(strValue, ci); break;
						case "Eout": current.Eout = Convert.ToDouble(strValue, ci); break;
						case "Iin": current.Iin = Convert.ToDouble(strValue, ci); break;
						case "Iout": current.Iout = Convert.ToDouble(strValue, ci); break;
						case "MaxPosCurrent": current.MaxPosCurrent = Convert.ToDouble(strValue, ci); break;
						case "MaxNegCurrent": current.MaxNegCurrent = Convert.ToDouble(strValue, ci); break;
						case "MaxPosVolts": current.MaxPosVolts = Convert.ToDouble(strValue, ci); break;
						case "MaxNegVolts": current.MaxNegVolts = Convert.ToDouble(strValue, ci); break;
						case "VoltagePolarity": current.VoltagePolarityMultiplier = Convert.ToInt32(strValue, ci); break;
						// Parsing ignores case and also accepts the enum's number written as text.
						case "BoosterType": current.BoosterType = (eBoosterType)Enum.Parse(typeof(eBoosterType), strValue, true); break;
						case "FixedRange":
						{
							List<double> ranges = new List<double>();
							// For example "0.1, 1,,10" gives {0.1, 1, 10}: empty entries are
							// dropped and each is trimmed. One entry that does not parse fails the
							// whole key, which keeps its earlier value.
							foreach(string s in strValue.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries))
								ranges.Add(Convert.ToDouble(s.Trim(), ci));
							current.FixedRange = ranges.ToArray();
							break;
						}
					}
				}
				catch(Exception)
				{
					// A value that does not read leaves the booster's default for that key.
				}
			}
			return boosters;
		}

		public void GetDeviceLogFile(Device dev)
		{
			if(dev == null)
				return;
			try
			{
				// A failure to create the folder is ignored; the log file is still requested.
				Directory.CreateDirectory(m_cDataFolder);
			}
			catch(Exception)
			{
			}
			dev.GetLogFile();
		}

		/// <summary>
		/// Writes a description of this computer, the program and the connected instruments to
		/// SystemInfo.txt in the data folder and opens it.
		/// </summary>
		public void GetSystemInfo()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(Strings.VersaStudio + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
			sb.AppendLine("Date: " + DateTime.Now.ToString());
			sb.AppendLine("Operating System: " + Environment.OSVersion.ToString() + (Environment.Is64BitOperatingSystem ? " (64-bit)" : " (32-bit)"));
			sb.AppendLine("Runtime: " + Environment.Version.ToString() + (Environment.Is64BitProcess ? " (64-bit process)" : " (32-bit process)"));
			sb.AppendLine("Computer: " + Environment.MachineName);
			sb.AppendLine("Processors: " + Environment.ProcessorCount.ToString());
			sb.AppendLine("Culture: " + CultureInfo.CurrentCulture.Name + ", UI: " + CultureInfo.CurrentUICulture.Name);
			try
			{
				// Both WMI queries share one try, so where WMI is not available the report keeps
				// only the Environment lines.
				AppendManagementInfo(sb, "Win32_OperatingSystem", new string[] {"Caption", "Version", "ServicePackMajorVersion", "TotalVisibleMemorySize"});
				AppendManagementInfo(sb, "Win32_Processor", new string[] {"Name"});
			}
			catch(Exception)
			{
			}
			sb.AppendLine();
			foreach(Device d in m_alDevices)
			{
				sb.AppendLine(GetUserIdFromDevice(d) + ": " + d.Model
					+ (d.IsSimulator() ? " (simulator)" : "")
					+ ", Firmware " + d.FirmwareAFullVersion + "," + d.FirmwareBFullVersion + "," + d.FirmwareCFullVersion
					+ ", Capabilities 0x" + d.Capabilities.ToString("X8"));
			}

			try
			{
				Directory.CreateDirectory(m_cDataFolder);
				string strFile = Path.Combine(m_cDataFolder, "SystemInfo.txt");
				File.WriteAllText(strFile, sb.ToString());
				// Starting a file path opens it with the program associated with .txt.
				Process.Start(strFile);
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, Strings.Error);
			}
		}

		private static void AppendManagementInfo(StringBuilder sb, string strClass, string[] strProperties)
		{
			using(ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM " + strClass))
			{
				foreach(ManagementObject mo in searcher.Get())
				{
					foreach(string strProperty in strProperties)
					{
						// One line per instance and property; Convert.ToString turns a null
						// property value into an empty string.
						sb.AppendLine(strClass + "." + strProperty + ": " + Convert.ToString(mo[strProperty]));
					}
				}
			}
		}

		#endregion

		#region Docking

		public DockPanel DockPanel
		{
			get { return m_DockPanel; }
		}

		/// <summary>
		/// Maps a saved layout's persist string (the window's type name) back to the window of the
		/// selected instrument's experiment. Graphs are handed out in their order, one per call, from
		/// the counter ResetPersistentGraphindex resets. The instrument tiles and the help window
		/// come back by their own code after the layout is loaded, so they map to nothing.
		/// </summary>
		public IDockContent DeserializeDockContent(string persistString)
		{
			if(persistString == null)
				return null;

			// Falls back to the first device flagged Selected when m_SelectedDevice is null or not
			// selected.
			Device dev = m_SelectedDevice;
			if(dev == null || !dev.Selected)
			{
				dev = null;
				foreach(Device d in m_alDevices)
				{
					if(d.Selected)
					{
						dev = d;
						break;
					}
				}
			}
			if(dev == null || dev.Experiment == null)
				return null;

			Experiment exp = dev.Experiment;
			if(persistString == typeof(DataBrowser).ToString())
				return exp.Properties;
			if(persistString == typeof(DataView).ToString())
				return exp.DataView;
			if(persistString == typeof(StripChart).ToString())
				return exp.StripChart;
			if(persistString == typeof(Overlay).ToString())
				return exp.Overlays;
			// Graphs are matched by position: a layout with three Graph entries and an experiment
			// with two graphs gets Graphs[0], then Graphs[1], then null, so
			// ResetPersistentGraphindex must run before each layout load.
			if(persistString == typeof(Graph).ToString())
			{
				if(m_iPersistentGraphIndex < exp.Graphs.Count)
				{
					return (Graph)exp.Graphs[m_iPersistentGraphIndex++];
				}
				return null;
			}
			return null;
		}

		public void ResetPersistentGraphindex()
		{
			m_iPersistentGraphIndex = 0;
		}

		public bool PreviousSelectInstrumentOnly
		{
			get { return m_bPreviousSelectInstrumentOnly; }
		}

		/// <summary>
		/// Takes the instrument tiles out of the dock panel, keeping them (and their groups) for
		/// SelectInstrument.
		/// </summary>
		public void CloseSelectInstrument()
		{
			if(m_GlobalView != null)
			{
				m_bPreviousSelectInstrumentOnly = m_GlobalView.SelectInstrumentOnly;
				// Setting DockPanel to null takes the tiles out of the dock panel without
				// disposing them.
				m_GlobalView.DockPanel = null;
			}
		}

		/// <summary>
		/// Shows the instrument tiles docked at the left: the compact chooser
		/// (bSelectInstrumentOnly) or the tiles with status and groups.
		/// </summary>
		public void SelectInstrument(bool bSelectInstrumentOnly)
		{
			// The mode is fixed when a GlobalView is built, so a mode change or a disposed view
			// means a new one.
			if(m_GlobalView != null && (m_GlobalView.IsDisposed || m_GlobalView.SelectInstrumentOnly != bSelectInstrumentOnly))
			{
				m_GlobalView.DockPanel = null;
				m_GlobalView.Dispose();
				m_GlobalView = null;
			}
			if(m_GlobalView == null)
			{
				m_GlobalView = new GlobalView(this, bSelectInstrumentOnly);
				// A new view starts empty and gets a tile for each device in the list.
				foreach(Device dev in m_alDevices)
				{
					m_GlobalView.AddInstrument(dev);
				}
			}
			m_bPreviousSelectInstrumentOnly = bSelectInstrumentOnly;
			m_GlobalView.Show(m_DockPanel, DockState.DockLeft);
		}

		/// <summary>
		/// Puts the documents (data browser, graphs, strip chart, overlays) into one pane as tabs
		/// (iMode 0), one above the other (1) or side by side (2).
		/// </summary>
		private void ArrangeDocuments(int iMode)
		{
			// Only contents docked as documents and already in a pane take part.
			List<DockContent> docs = new List<DockContent>();
			foreach(IDockContent content in m_DockPanel.Documents)
			{
				DockContent dc = content as DockContent;
				if(dc != null && dc.DockState == DockState.Document && dc.Pane != null)
					docs.Add(dc);
			}
			if(docs.Count < 2)
				return;

			m_DockPanel.SuspendLayout(true);
			try
			{
				DockPane first = docs[0].Pane;
				for(int i = 1; i < docs.Count; i++)
				{
					if(iMode == 0)
					{
						// Showing in the first pane with no alignment adds the document to that
						// pane as a tab.
						docs[i].Show(first, null);
					}
					else
					{
						// The new pane takes its share of what the previous one still holds.
						double dProportion = (double)(docs.Count - i) / (docs.Count - i + 1);
						// With four documents the proportions are 3/4, 2/3 and 1/2: the second
						// pane takes 3/4 of the whole, the third 2/3 of that, the fourth half of
						// what remains, and each ends with a quarter.
						docs[i].Show(docs[i - 1].Pane, iMode == 1 ? DockAlignment.Bottom : DockAlignment.Right, dProportion);
					}
				}
			}
			catch(Exception)
			{
			}
			// Layout is resumed after the try, so it runs even when rearranging threw.
			m_DockPanel.ResumeLayout(true, true);
		}

		#endregion

		#region Experiment files

		/// <summary>
		/// The header of a new experiment file: the Application, Instrument and Experiment sections
		/// that Experiment.Start fills in.
		/// </summary>
		public void WriteDefaultFileData(StreamWriter sw)
		{
			// The version is written below as its first four dot-separated parts.
			string[] strVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Split('.');

			sw.WriteLine("");
			sw.WriteLine("<Application>");
			// Three languages are recorded: the operating system's installed UI culture, the
			// regional format culture and the program's own UI culture.
			CultureInfo p = CultureInfo.InstalledUICulture;
			sw.WriteLine("Language [Windows Operating System]=" + p.EnglishName + " [" + p.Name + "]");
			p = CultureInfo.CurrentCulture;
			sw.WriteLine("Language [Region and Language]=" + p.EnglishName + " [" + p.Name + "]");
			p = CultureInfo.CurrentUICulture;
			sw.WriteLine("Language [VersaStudio]=" + p.EnglishName + " [" + p.Name + "]");
			// Empty after the "=" when nobody is logged in.
			sw.WriteLine("LoggedIn=" + LoggedInName());
			sw.WriteLine("Version=" + strVersion[0] + "." + strVersion[1] + "." + strVersion[2] + "." + strVersion[3]);
			sw.WriteLine("</Application>");
			sw.WriteLine("");
			sw.WriteLine("<Instrument>");
			sw.WriteLine("</Instrument>");
			sw.WriteLine("");
			sw.WriteLine("<Experiment>");
			sw.WriteLine("</Experiment>");
		}

		private string DataFileFilter()
		{
			return Strings.VersaStudio + " " + Strings.DataFiles + " (*.par)|*.par";
		}

		private string CurrentDataFolder()
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			string strFolder = Convert.ToString(rk.GetValue("CurrentDataFolder", ""));
			rk.Close();
			// The stored value may name a file; then that file's folder is used as the starting
			// folder.
			if(File.Exists(strFolder))
				strFolder = Path.GetDirectoryName(strFolder);
			return strFolder;
		}

		private void RememberFile(string strFilePath)
		{
			// The recent-files list is opened, changed and closed so the change is stored.
			MRUs mru = new MRUs();
			mru.Add(strFilePath);
			mru.Close();
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			// GetDirectoryName returns null for a root path; then the path itself is stored.
			rk.SetValue("CurrentDataFolder", Path.GetDirectoryName(strFilePath) ?? strFilePath);
			rk.Close();
		}

		/// <summary>
		/// Asks for the technique and the file name, then creates the experiment on the selected
		/// instrument.
		/// </summary>
		private void NewExperiment()
		{
			Device dev = m_SelectedDevice;
			if(dev == null)
				return;
			NewBlock nb = new NewBlock(dev);
			// The technique is chosen before the file name; cancelling either dialog leaves
			// everything unchanged.
			if(nb.ShowDialog(this) != DialogResult.OK)
				return;

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = Strings.EnterAFilename;
			dlg.Filter = DataFileFilter();
			dlg.DefaultExt = ".par";
			dlg.InitialDirectory = CurrentDataFolder();
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				CreateNewExperiment(dev, nb, dlg.FileName);
			}
		}

		/// <summary>
		/// A new experiment file at strFilePath on dev, with the action(s) chosen in nb: the file's
		/// header is written, the instrument takes the file as its experiment (windows hidden: it
		/// holds no step yet), the experiment takes its steps from nb, and the instrument, selected,
		/// shows the default windows.
		/// </summary>
		public void CreateNewExperiment(Device dev, NewBlock nb, string strFilePath)
		{
			if(IsFileInUse(strFilePath, dev))
				return;
			// The instrument's current experiment is saved before the new one replaces it.
			if(dev.Experiment != null)
				dev.Save(false);

			// The file is created, or overwritten, holding only the header before the device reads
			// it as its experiment.
			using(StreamWriter sw = File.CreateText(strFilePath))
			{
				WriteDefaultFileData(sw);
			}
			dev.CreateExperiment(strFilePath, true);
			dev.Experiment.CreateExperimentProperties(nb, dev, strFilePath);
			if(!dev.Selected)
			{
				// Selecting builds the default windows (Device.Selected).
				dev.Experiment.DefaultWindowsToBeCreated = true;
				SelectDevice(dev);
			}
			else
			{
				dev.Experiment.DefaultWindowsToBeCreated = false;
				// When dev is already selected, setting Selected again would not build the
				// windows, so they are built here directly.
				dev.Experiment.CreateDefaultWindows();
				if(m_SelectedDevice != dev)
					SelectDevice(dev);
			}
			// Saved at once so the new file already holds its steps.
			dev.Experiment.SaveToFile(true);
			RememberFile(strFilePath);
			UpdateCaption();
		}

		private void OpenExperimentWithDialog()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = Strings.OpenExperiment;
			dlg.Filter = DataFileFilter();
			dlg.DefaultExt = ".par";
			dlg.InitialDirectory = CurrentDataFolder();
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				OpenExperiment(dlg.FileName);
			}
		}

		/// <summary>
		/// True (and says so) when another instrument has this file as its experiment.
		/// </summary>
		private bool IsFileInUse(string strFilePath, Device dev)
		{
			foreach(Device d in m_alDevices)
			{
				// Paths compare after GetFullPath and without case, so a relative "data\a.par" and
				// the full path in capitals match; dev itself is skipped, so reopening its own
				// file is allowed.
				if(d != dev && d.Experiment != null
					&& string.Compare(Path.GetFullPath(d.ExperimentFileName), Path.GetFullPath(strFilePath), StringComparison.OrdinalIgnoreCase) == 0)
				{
					MessageBox.Show(this, Strings.ThisFileIsAlreadyInUseBy + " " + GetUserIdFromDevice(d), Strings.FileError);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Opens the experiment file on the selected instrument and shows its windows. A missing file
		/// is said and dropped from the recent files. Returns whether the file was opened.
		/// </summary>
		public bool OpenExperiment(string strFilePath)
		{
			Device dev = m_SelectedDevice;
			if(dev == null || strFilePath == null || strFilePath.Length == 0)
				return false;
			if(!File.Exists(strFilePath))
			{
				// A missing file is reported and taken out of the recent-files list so it is not
				// offered again.
				MessageBox.Show(this, Path.GetFileNameWithoutExtension(strFilePath) + " " + Strings.NotFound, Strings.FileError);
				MRUs mru = new MRUs();
				mru.Remove(strFilePath);
				mru.Close();
				return false;
			}
			if(IsFileInUse(strFilePath, dev))
				return false;
			if(dev.Experiment != null)
				dev.Save(false);

			// The experiment is read from the existing file rather than created anew.
			dev.CreateExperiment(strFilePath, false);
			if(!dev.Selected)
				SelectDevice(dev);
			RememberFile(strFilePath);
			UpdateCaption();
			return true;
		}

		/// <summary>
		/// The selected instrument's experiment, or null after saying there is none.
		/// </summary>
		private Experiment CurrentExperiment()
		{
			if(m_SelectedDevice != null && m_SelectedDevice.Experiment != null)
				return m_SelectedDevice.Experiment;
			MessageBox.Show(this, Strings.NoExperiment, Strings.VersaStudio);
			return null;
		}

		private void mnuFile_Popup(object sender, System.EventArgs e)
		{
			// The recent files are read afresh each time the menu opens.
			mnuRecentFiles.MenuItems.Clear();
			MRUs mru = new MRUs();
			for(int i = 0; i < mru.Count; i++)
			{
				// Entries are numbered from 1 in the caption, while Tag keeps the bare path that
				// the click handler opens.
				MenuItem item = new MenuItem((i + 1).ToString() + " " + mru.Get(i));
				item.Tag = mru.Get(i);
				item.Click += new System.EventHandler(this.mnuRecentFile_Click);
				mnuRecentFiles.MenuItems.Add(item);
			}
			mru.Close();
			if(mnuRecentFiles.MenuItems.Count == 0)
			{
				// With no recent files a single disabled entry shows the list is empty.
				MenuItem item = new MenuItem(Strings.None);
				item.Enabled = false;
				mnuRecentFiles.MenuItems.Add(item);
			}
			// Delete Data is offered only for an experiment that has points on the PC and only
			// when the rights allow deleting points.
			mnuDeleteData.Enabled = m_SelectedDevice != null && m_SelectedDevice.Experiment != null
				&& m_SelectedDevice.Data.NumPointsTransferredToPc2() > 0 && Administration.CanDeletePoints();
		}

		private void mnuRecentFile_Click(object sender, System.EventArgs e)
		{
			OpenExperiment((string)((MenuItem)sender).Tag);
		}

		private void mnuNew_Click(object sender, System.EventArgs e)
		{
			NewExperiment();
		}

		private void mnuOpen_Click(object sender, System.EventArgs e)
		{
			OpenExperimentWithDialog();
		}

		private void mnuSave_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp != null)
				exp.SaveToFile(true);
		}

		private void mnuSaveAs_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null)
				return;
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = Strings.SaveExperimentAs;
			dlg.Filter = DataFileFilter();
			dlg.DefaultExt = ".par";
			dlg.InitialDirectory = CurrentDataFolder();
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				// Save As is refused when another instrument has the chosen file as its
				// experiment.
				if(IsFileInUse(dlg.FileName, m_SelectedDevice))
					return;
				exp.ChangeFilePath(dlg.FileName);
				RememberFile(dlg.FileName);
				UpdateCaption();
			}
		}

		private void mnuImportEIT_Click(object sender, System.EventArgs e)
		{
			if(CurrentExperiment() == null)
				return;
			ImportEIT dlg = new ImportEIT(m_SelectedDevice);
			dlg.Import();
		}

		private void mnuExportBView_Click(object sender, System.EventArgs e)
		{
			if(CurrentExperiment() != null)
				new PowerSTAT.Export.ExportAsBView(m_SelectedDevice).ShowDialog(this);
		}

		private void mnuExport352_Click(object sender, System.EventArgs e)
		{
			if(CurrentExperiment() != null)
				new PowerSTAT.Export.ExportAs352(m_SelectedDevice).ShowDialog(this);
		}

		private void mnuExportCorrView_Click(object sender, System.EventArgs e)
		{
			if(CurrentExperiment() != null)
				new PowerSTAT.Export.ExportAsCorrView(m_SelectedDevice).ShowDialog(this);
		}

		private void mnuExportZView_Click(object sender, System.EventArgs e)
		{
			if(CurrentExperiment() != null)
				new PowerSTAT.Export.ExportAsZView(m_SelectedDevice).ShowDialog(this);
		}

		/// <summary>
		/// Asks for the file the experiment is written to; null when cancelled.
		/// </summary>
		private string AskExportFile()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = Strings.ChooseFileNameToSaveDataTo;
			dlg.Filter = DataFileFilter();
			dlg.DefaultExt = ".par";
			dlg.InitialDirectory = CurrentDataFolder();
			if(dlg.ShowDialog(this) == DialogResult.OK)
				return dlg.FileName;
			return null;
		}

		private void mnuExportASCII_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null)
				return;
			string strFile = AskExportFile();
			if(strFile != null)
				exp.ExportToASCII(strFile);
		}

		private void mnuExportBinary_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null)
				return;
			string strFile = AskExportFile();
			if(strFile != null)
				exp.ExportToBinary(strFile);
		}

		private void mnuExtract_Click(object sender, System.EventArgs e)
		{
			// Extraction works without an open experiment and gets an empty file name when no
			// device is selected.
			string strFile = m_SelectedDevice != null ? m_SelectedDevice.ExperimentFileName : "";
			new ExtractData(strFile).ShowDialog(this);
		}

		// After a deletion the graphs and data view are filled again with the points left.
		private void mnuDeleteAll_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null)
				return;
			// The device deletes its points, then the windows are refilled from what remains.
			m_SelectedDevice.DeletePoints();
			exp.TransferDataToUser(false);
		}

		private void mnuDeleteSelectedOnly_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null)
				return;
			exp.DeleteSelectedPoints();
			exp.TransferDataToUser(false);
		}

		// As DeleteSelectedPoints does for the selected points.
		private void mnuDeleteAllOverloaded_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null)
				return;
			// Data is reset and analysis removed before the overloaded points are cleared, then
			// the windows are refilled.
			exp.ResetData();
			exp.RemoveAnalysis();
			m_SelectedDevice.Data.ClearOverloaded();
			exp.TransferDataToUser(false);
		}

		private void mnuPrintSetup_Click(object sender, System.EventArgs e)
		{
			new PrintSetup(this).ShowDialog(this);
		}

		private void mnuPrint_Click(object sender, System.EventArgs e)
		{
			if(CurrentExperiment() != null)
				PrintSetup.PrintExperiment(m_SelectedDevice);
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		#endregion

		#region View

		/// <summary>
		/// Whether the window is shown in the dock panel now.
		/// </summary>
		private static bool IsShown(DockContent content)
		{
			// Hidden and Unknown count as not shown; any docked, floating or auto-hidden state
			// counts as shown.
			return content != null && content.DockPanel != null
				&& content.DockState != DockState.Hidden && content.DockState != DockState.Unknown;
		}

		private void mnuView_Popup(object sender, System.EventArgs e)
		{
			Experiment exp = m_SelectedDevice != null ? m_SelectedDevice.Experiment : null;
			mnuShowDataView.Checked = exp != null && IsShown(exp.DataView);
			mnuShowStripChart.Checked = exp != null && IsShown(exp.StripChart);
			mnuShowOverlays.Checked = exp != null && IsShown(exp.Overlays);
			// Add Graph needs an experiment and the right to add graphs.
			mnuAddGraph.Enabled = exp != null && Administration.CanAddGraphs();
		}

		// The Experiment's *Visible properties act only on a change of their own flag, which the
		// default windows do not set; each is first set to what is shown, then turned over.
		private void mnuShowDataView_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null || exp.DataView == null)
				return;
			// For a shown data view, bShown is true: the first assignment changes nothing and the
			// second, false, hides it. The new state is also stored on the device.
			bool bShown = IsShown(exp.DataView);
			exp.DataViewVisible = bShown;
			exp.DataViewVisible = !bShown;
			m_SelectedDevice.DataViewWindowState = !bShown;
		}

		private void mnuShowStripChart_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null || exp.StripChart == null)
				return;
			bool bShown = IsShown(exp.StripChart);
			exp.StripChartVisible = bShown;
			exp.StripChartVisible = !bShown;
			m_SelectedDevice.StripChartWindowState = !bShown;
		}

		private void mnuShowOverlays_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp == null || exp.Overlays == null)
				return;
			bool bShown = IsShown(exp.Overlays);
			exp.OverlaysVisible = bShown;
			exp.OverlaysVisible = !bShown;
			m_SelectedDevice.OverlayWindowState = !bShown;
		}

		private void mnuAddGraph_Click(object sender, System.EventArgs e)
		{
			Experiment exp = CurrentExperiment();
			if(exp != null)
				exp.AddNewGraph();
		}

		#endregion

		#region Groups

		/// <summary>
		/// The tiles in the group (the tiles with status; the compact chooser keeps no groups).
		/// </summary>
		private ArrayList GroupItems()
		{
			ArrayList al = new ArrayList();
			// The compact chooser keeps no group, so it yields an empty list.
			if(m_GlobalView != null && !m_GlobalView.SelectInstrumentOnly)
			{
				foreach(StatusItem item in m_GlobalView.StatusItems)
				{
					if(item.Selected)
						al.Add(item);
				}
			}
			return al;
		}

		/// <summary>
		/// Defines every sequence first, then starts them together: the two channels of one unit
		/// by the hardware (channel 1 the master), the others one after the other 25 ms apart.
		/// </summary>
		private void StartItems(ArrayList items)
		{
			// Every definition is sent before any start, so the starting loop below only triggers
			// runs.
			foreach(StatusItem item in items)
			{
				item.Start();
			}

			ArrayList alStarted = new ArrayList();
			int iIndex = 0;
			foreach(StatusItem item in items)
			{
				// A channel already started as another item's partner is skipped.
				if(alStarted.Contains(item))
					continue;
				StatusItem partner = null;
				// Two items pair only when they report the same parent instance, i.e. the same
				// unit, and one is channel 1 and the other channel 2.
				if((item.P3KADXCH1 || item.P3KADXCh2) && item.ParentInstanceId != null)
				{
					foreach(StatusItem other in items)
					{
						if(other != item && !alStarted.Contains(other) && other.ParentInstanceId == item.ParentInstanceId
							&& ((item.P3KADXCH1 && other.P3KADXCh2) || (item.P3KADXCh2 && other.P3KADXCH1)))
						{
							partner = other;
							break;
						}
					}
				}
				if(partner != null)
				{
					StatusItem master = item.P3KADXCH1 ? item : partner;
					StatusItem slave = item.P3KADXCH1 ? partner : item;
					// The slave is armed before the master, so it is already waiting when the
					// master starts.
					slave.HardwareSyncStart(false);
					master.HardwareSyncStart(true);
					alStarted.Add(item);
					alStarted.Add(partner);
				}
				else
				{
					// The index counts only software-started items: items A, a channel pair and C
					// give A index 0, the pair a hardware start, and C index 1.
					item.SyncStart(iIndex++);
					alStarted.Add(item);
				}
			}
		}

		private void mnuStartAll_Click(object sender, System.EventArgs e)
		{
			// The group's instruments that hold an experiment and no data yet.
			ArrayList items = new ArrayList();
			foreach(Device dev in m_alDevices)
			{
				StatusItem item = m_GlobalView != null ? m_GlobalView.GetStatusItem(dev) : null;
				// Only tiles chosen in the group whose CanStart allows it and whose device holds
				// an experiment are started.
				if(item != null && item.Selected && item.CanStart() && dev.Experiment != null)
					items.Add(item);
			}
			if(items.Count > 0)
				StartItems(items);
		}

		private void mnuStartGroup_Click(object sender, System.EventArgs e)
		{
			ArrayList items = GroupItems();
			if(items.Count == 0)
				return;
			string strBaseName = AskBaseName();
			// A cancelled dialog or an empty name starts nothing.
			if(strBaseName == null || strBaseName.Length == 0)
				return;
			foreach(StatusItem item in items)
			{
				// All names are checked before any file is written; one existing file stops the
				// whole group.
				if(item.FileExists(strBaseName))
				{
					MessageBox.Show(this, Strings.FileExistsPleaseEnterAUniqueName, Strings.StartGroup);
					return;
				}
			}
			if(MessageBox.Show(this, string.Format(Strings.StartGroupConfirmation, strBaseName), Strings.StartGroup, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			// Each instrument gets a copy of its setup file as "<base>_<tile name>.par".
			foreach(StatusItem item in items)
			{
				item.SendDefinition();
			}
			// The copies open hidden; the selected instrument shows its own.
			SelectDevice(m_SelectedDevice);
			StartItems(items);
		}

		private void mnuStopGroup_Click(object sender, System.EventArgs e)
		{
			foreach(StatusItem item in GroupItems())
			{
				// Only tiles that CanStop reports as running are stopped; the others are left
				// alone.
				if(item.CanStop())
					item.StopExperiment();
			}
		}

		/// <summary>
		/// Asks the base name of the group's experiment files; null when cancelled.
		/// </summary>
		private string AskBaseName()
		{
			// The dialog is built in code and disposed after it closes.
			Form dlg = new Form();
			Label lbl = new Label();
			TextBox tb = new TextBox();
			Button btnOK = new Button();
			Button btnCancel = new Button();
			lbl.Text = Strings.EnterBaseNameOfExperiment;
			lbl.Location = new Point(8, 8);
			lbl.Size = new Size(300, 16);
			tb.Location = new Point(8, 28);
			tb.Size = new Size(300, 20);
			btnOK.Text = Strings.OK;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(152, 56);
			btnCancel.Text = Strings.Cancel;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(233, 56);
			dlg.Text = Strings.StartGroup;
			dlg.ClientSize = new Size(316, 88);
			dlg.Controls.AddRange(new Control[] {lbl, tb, btnOK, btnCancel});
			dlg.AcceptButton = btnOK;
			dlg.CancelButton = btnCancel;
			dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
			dlg.MaximizeBox = false;
			dlg.MinimizeBox = false;
			dlg.ShowInTaskbar = false;
			dlg.StartPosition = FormStartPosition.CenterParent;
			string strResult = null;
			if(dlg.ShowDialog(this) == DialogResult.OK)
				strResult = tb.Text.Trim();
			dlg.Dispose();
			return strResult;
		}

		#endregion

		#region Tool bar

		/// <summary>
		/// Run, Stop, Pause and Skip act on the selected instrument: Run while it has an experiment
		/// and runs none, the others while it runs one (Pause and Skip as the rights allow).
		/// </summary>
		private void UpdateToolBar()
		{
			Device dev = m_SelectedDevice;
			// All four buttons need hardware and an experiment; the no-instrument device has
			// neither enabled.
			bool bCan = dev != null && dev.HardwareAttached && dev.Experiment != null;
			bool bRunning = false;
			if(bCan)
			{
				// The tile's data flag is what its CanStart and CanStop read.
				StatusItem item = m_GlobalView != null ? m_GlobalView.GetStatusItem(dev) : null;
				// A run counts as active while the device acquires or while its tile still reports
				// data ready.
				bRunning = dev.AcquisitionRunning || (item != null && item.DataReady);
			}
			tbbRun.Enabled = bCan && !bRunning;
			tbbStop.Enabled = bCan && bRunning;
			tbbPause.Enabled = bCan && bRunning && Administration.CanPause();
			tbbSkip.Enabled = bCan && bRunning && Administration.CanSkip();
		}

		private void timerToolBar_Tick(object sender, System.EventArgs e)
		{
			UpdateToolBar();
		}

		private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Start All and Stop Group act on the tiles and need no selected experiment.
			if(e.Button == tbbStartAll)
			{
				mnuStartAll_Click(sender, e);
			}
			else if(e.Button == tbbStopGroup)
			{
				mnuStopGroup_Click(sender, e);
			}
			else if(m_SelectedDevice != null && m_SelectedDevice.Experiment != null)
			{
				Experiment exp = m_SelectedDevice.Experiment;
				if(e.Button == tbbRun)
				{
					exp.Start();
				}
				else if(e.Button == tbbStop)
				{
					m_SelectedDevice.Stop();
				}
				else if(e.Button == tbbPause)
				{
					// The instrument waits until the message is answered.
					exp.Pause();
					// The message box is modal, so the UI thread waits here until OK and only then
					// continues the experiment.
					MessageBox.Show(this, Strings.PausedPressOK, Strings.Paused, MessageBoxButtons.OK, MessageBoxIcon.Information);
					exp.Continue();
				}
				else if(e.Button == tbbSkip)
				{
					exp.Skip();
				}
			}
			// The buttons are refreshed at once instead of waiting up to half a second for the
			// timer.
			UpdateToolBar();
		}

		#endregion

		#region Tools

		private void mnuOptions_Click(object sender, System.EventArgs e)
		{
			// Options reads the boosters through its owner.
			new Options().ShowDialog(this);
		}

		private void mnuReferenceElectrodes_Click(object sender, System.EventArgs e)
		{
			new RefElectrodes().ShowDialog(this);
		}

		private static bool IsSecurityDisabled()
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			// A missing value reads as true: security counts as off.
			bool bDisabled = Convert.ToBoolean(rk.GetValue("DisableSecurity", true));
			rk.Close();
			return bDisabled;
		}

		/// <summary>
		/// The user logged in, or "" when nobody is.
		/// </summary>
		public string LoggedInName()
		{
			return m_strLoggedInName;
		}

		private void LogInUser()
		{
			LogIn dlg = new LogIn();
			// A cancelled dialog or an empty user name keeps the previous login name.
			if(dlg.ShowDialog(this) == DialogResult.OK && dlg.UserName.Length > 0)
			{
				m_strLoggedInName = dlg.UserName;
			}
			dlg.Dispose();
			UpdateSecurityMenus();
		}

		private void mnuAdministration_Click(object sender, System.EventArgs e)
		{
			new Administration().ShowDialog(this);
			UpdateSecurityMenus();
		}

		private void mnuLogIn_Click(object sender, System.EventArgs e)
		{
			if(IsSecurityDisabled())
			{
				MessageBox.Show(this, Strings.SecurityDisabled, Strings.Security);
				return;
			}
			LogInUser();
		}

		private void mnuLogOut_Click(object sender, System.EventArgs e)
		{
			if(IsSecurityDisabled())
			{
				MessageBox.Show(this, Strings.SecurityDisabled, Strings.Security);
				return;
			}
			LogIn.LogOut();
			m_strLoggedInName = "";
			UpdateSecurityMenus();
		}

		private void mnuChangePassword_Click(object sender, System.EventArgs e)
		{
			if(IsSecurityDisabled())
			{
				MessageBox.Show(this, Strings.SecurityDisabled, Strings.Security);
				return;
			}
			new ChangePassword().ShowDialog(this);
		}

		private void Administration_SecurityChanged(object sender, System.EventArgs e)
		{
			UpdateSecurityMenus();
		}

		/// <summary>
		/// The entries the rights gate. With security off every right is granted.
		/// </summary>
		private void UpdateSecurityMenus()
		{
			mnuOptions.Enabled = Administration.CanModifyOptions();
			// Administration stays enabled while security is off, so security can still be turned
			// on.
			mnuAdministration.Enabled = Administration.CanAdministor() || IsSecurityDisabled();
			mnuPrintSetup.Enabled = Administration.CanModifyPrinterSetup();
			mnuVirtualPotentiostat.Enabled = Administration.CanManualControl();
			mnuSelectInstrument.Enabled = Administration.CanChangeInstruments();
			mnuMultiChannelGroups.Enabled = Administration.CanChangeInstruments();
			UpdateToolBar();
		}

		private void mnuSelectInstrument_Click(object sender, System.EventArgs e)
		{
			SelectInstrument(true);
		}

		private void mnuMultiChannelGroups_Click(object sender, System.EventArgs e)
		{
			SelectInstrument(false);
		}

		private void mnuVirtualPotentiostat_Click(object sender, System.EventArgs e)
		{
			// One window at a time; a disposed one is replaced, a live one only brought to the
			// front.
			if(m_VirtualPotentiostat == null || m_VirtualPotentiostat.IsDisposed)
			{
				m_VirtualPotentiostat = new VirtualPotentiostat(this);
				m_VirtualPotentiostat.FormClosed += new FormClosedEventHandler(VirtualPotentiostat_FormClosed);
				if(m_SelectedDevice != null)
				{
					m_VirtualPotentiostat.Device = m_SelectedDevice;
				}
				m_VirtualPotentiostat.Show(this);
			}
			else
			{
				m_VirtualPotentiostat.Activate();
			}
		}

		private void VirtualPotentiostat_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The sender is compared so a window closing late does not clear a newer one.
			if(sender == m_VirtualPotentiostat)
				m_VirtualPotentiostat = null;
		}

		private void mnuInstrumentUpdate_Click(object sender, System.EventArgs e)
		{
			if(m_SelectedDevice != null)
				new InstrumentUpgrade(m_SelectedDevice).ShowDialog(this);
		}

		private void SetCurrentPolarity(bool bPositive)
		{
			m_bPositiveCurrentPolarity = bPositive;
			// The choice is written to the registry at once, where the constructor and
			// Options_ChangeEvent read it back.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			rk.SetValue("PositiveCurrentPolarity", bPositive);
			rk.Close();
			UpdatePolarityMenu();
		}

		private void UpdatePolarityMenu()
		{
			mnuCathodicPositive.Checked = m_bPositiveCurrentPolarity;
			mnuCathodicNegative.Checked = !m_bPositiveCurrentPolarity;
		}

		private void mnuCathodicNegative_Click(object sender, System.EventArgs e)
		{
			SetCurrentPolarity(false);
		}

		private void mnuCathodicPositive_Click(object sender, System.EventArgs e)
		{
			SetCurrentPolarity(true);
		}

		private void Options_ChangeEvent(object sender, System.EventArgs e)
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			// Options may have changed the polarity, so the value is read back from the registry
			// and the menu ticks follow it.
			m_bPositiveCurrentPolarity = Convert.ToBoolean(rk.GetValue("PositiveCurrentPolarity", false));
			rk.Close();
			UpdatePolarityMenu();
		}

		#endregion

		#region Window and Help

		private void mnuCascade_Click(object sender, System.EventArgs e)
		{
			ArrangeDocuments(0);
		}

		private void mnuTileHorizontally_Click(object sender, System.EventArgs e)
		{
			ArrangeDocuments(1);
		}

		private void mnuTileVertically_Click(object sender, System.EventArgs e)
		{
			ArrangeDocuments(2);
		}

		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			new About(m_SelectedDevice).ShowDialog(this);
		}

		#endregion
	}
}
