/*
 * Shows and edits the program's registry settings. The constructor fills the combo items, then
 * LoadSettings reads every value with the readers' defaults and caches each instrument's settings
 * by serial number. Then, without the modify right, it disables the editing controls. Only one
 * instrument at a time is shown: changing the serial number first copies the shown controls back
 * into its cached InstrumentSettings, then shows the new one. OK checks both betas, writes the
 * main, Info and every cached instrument key, closes the dialog, and raises ChangeEvent last. The
 * static Get...OptionsString methods build text summaries from the registry without opening the
 * dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// The Options dialog. It edits the settings the program reads from HKCU\Software\PAR\BRILAVEL
	/// (general and corrosion settings), its Info subkey (the data point information box) and
	/// InstrumentOptions\&lt;serial&gt; (one set per instrument), with the same names and defaults
	/// as the readers. OK writes them and raises ChangeEvent, so that every subscriber reads them
	/// again.
	/// </summary>
	public class Options : System.Windows.Forms.Form
	{
		#region Delegates
		public delegate void ChangeEventHandler(object sender, EventArgs e);
		/// <summary>
		/// A static event keeps references to its subscribers until they unsubscribe; it is raised
		/// only from btnOK_Click.
		/// </summary>
		public static event ChangeEventHandler ChangeEvent;
		#endregion

		private const string m_strRegistryPath = @"Software\PAR\BRILAVEL";
		private const string m_strInfoRegistryPath = @"Software\PAR\BRILAVEL\Info";
		private const string m_strInstrumentOptionsRegistryPath = @"Software\PAR\BRILAVEL\InstrumentOptions";

		private System.Windows.Forms.TabControl tabOptions;
		private System.Windows.Forms.TabPage tpGeneral;
		private System.Windows.Forms.TabPage tpCorrosion;
		private System.Windows.Forms.TabPage tpInfo;
		private System.Windows.Forms.TabPage tpInstrument;
		private System.Windows.Forms.GroupBox gbPolarity;
		private System.Windows.Forms.RadioButton rbCathodicNegative;
		private System.Windows.Forms.RadioButton rbCathodicPositive;
		private System.Windows.Forms.CheckBox cbEnableCalibration;
		private System.Windows.Forms.CheckBox cbEnableCalibrationLCI;
		private System.Windows.Forms.CheckBox cbShowHardwareChange;
		private System.Windows.Forms.CheckBox cbBinaryData;
		private System.Windows.Forms.CheckBox cbAutoSaveDataOnClose;
		private System.Windows.Forms.CheckBox cbLockPropertiesToData;
		private System.Windows.Forms.CheckBox cbDisplayAdvanced;
		private System.Windows.Forms.Label lblAnodicBeta;
		private System.Windows.Forms.TextBox tbAnodicBeta;
		private System.Windows.Forms.Label lblCathodicBeta;
		private System.Windows.Forms.TextBox tbCathodicBeta;
		private System.Windows.Forms.Label lblCorrosionRateUnits;
		private System.Windows.Forms.ComboBox cbCorrosionRateUnits;
		private System.Windows.Forms.CheckBox cbAutoSmoothing;
		private System.Windows.Forms.CheckBox cbDisableInfo;
		private System.Windows.Forms.Label lblFontSize;
		private System.Windows.Forms.NumericUpDown nudFontSize;
		private System.Windows.Forms.CheckedListBox clbInfoItems;
		private System.Windows.Forms.Label lblSerialNumber;
		private System.Windows.Forms.ComboBox cbSerialNumber;
		private System.Windows.Forms.Label lblBooster;
		private System.Windows.Forms.ComboBox cbBoosterName;
		private System.Windows.Forms.CheckBox cbEISEqualization;
		private System.Windows.Forms.CheckBox cbUsbCompatibilityMode;
		private System.Windows.Forms.Label lblIsolationMode;
		private System.Windows.Forms.ComboBox cbIsolationMode;
		private System.Windows.Forms.Label lblNotchFilter;
		private System.Windows.Forms.ComboBox cbNotchFilter;
		private System.Windows.Forms.Label lblE2NotchFilter;
		private System.Windows.Forms.ComboBox cbE2NotchFilter;
		private System.Windows.Forms.Label lblEISFilters;
		private System.Windows.Forms.ComboBox cbEISFilters;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Instrument settings edited in this dialog, by serial number, written on OK.
		/// </summary>
		private Dictionary<string, InstrumentSettings> m_InstrumentSettings = new Dictionary<string, InstrumentSettings>();
		/// <summary>
		/// Serial number whose settings are in the instrument controls; null until the first
		/// selection, so KeepShownInstrumentSettings has nothing to save then.
		/// </summary>
		private string m_strShownSerialNumber = null;

		/// <summary>
		/// The field defaults match those of ReadInstrumentSettings, so an instrument with no
		/// stored values reads as these. The integers are combo indices: IsolationMode 0 Normal, 1
		/// Floating; both notch filters 0 None, 1 50/100Hz, 2 60/120Hz; EISFilters 0 None, 1
		/// Normal, 2 Aggressive.
		/// </summary>
		private class InstrumentSettings
		{
			public string BoosterName = "None";
			public bool EISEqualization = true;
			public bool UsbCompatibilityMode = false;
			public int IsolationMode = 0;
			public int NotchFilter = 0;
			public int E2NotchFilter = 0;
			public int EISFilters = 1;
		}

		public Options()
		{
			InitializeComponent();

			LocalLanguageSupport();

			// Must follow LocalLanguageSupport: LoadSettings selects the first serial number,
			// whose handler sets SelectedIndex on the instrument combos, and those combos only get
			// their items there.
			LoadSettings();

			// without the right the settings are shown, not changed
			bool bCanModify = Administration.CanModifyOptions();
			// Only direct children of each page are touched; the polarity radio buttons are
			// disabled through their group box. cbSerialNumber stays enabled, so instruments can
			// still be browsed.
			foreach(TabPage tp in this.tabOptions.TabPages)
			{
				foreach(Control c in tp.Controls)
				{
					if(c != this.cbSerialNumber)
					{
						c.Enabled = bCanModify;
					}
				}
			}
			// Without the right nothing can be written; Cancel still closes.
			this.btnOK.Enabled = bCanModify;
		}

		#region Local Language Support Expansion
		private void LocalLanguageSupport()
		{
			this.Text = Languages.Strings.Options;
			this.tpGeneral.Text = Languages.Strings.GeneralSettings;
			this.tpCorrosion.Text = Languages.Strings.CorrosionProperties;
			this.tpInfo.Text = Languages.Strings.DataPointInformationSetup;
			this.tpInstrument.Text = Languages.Strings.InstrumentProperties;
			this.gbPolarity.Text = Languages.Strings.CurrentPolarityConvention;
			this.rbCathodicNegative.Text = Languages.Strings.DefineCathodicAsNegative;
			this.rbCathodicPositive.Text = Languages.Strings.DefineCathodicAsPositive;
			this.cbEnableCalibration.Text = Languages.Strings.CalibrateForBestDCAccuracy;
			this.cbEnableCalibrationLCI.Text = Languages.Strings.CalibrateForBestDCAccuracy + " (" + Languages.Strings.LowCurrentInterfacePresent + ")";
			this.cbDisplayAdvanced.Text = Languages.Strings.DisplayAdvancedExperimentProperties;
			this.lblAnodicBeta.Text = Languages.Strings.AnodicBetaConstant;
			this.lblCathodicBeta.Text = Languages.Strings.CathodicBetaConstant;
			this.lblCorrosionRateUnits.Text = Languages.Strings.CorrosionRateUnits;
			this.cbAutoSmoothing.Text = Languages.Strings.Smoothing + " (" + Languages.Strings.TafelFit + ")";
			this.cbDisableInfo.Text = Languages.Strings.DisableDataPointInformationBox;
			this.lblFontSize.Text = Languages.Strings.FontSize;
			this.lblSerialNumber.Text = Languages.Strings.SerialNumber;
			this.lblBooster.Text = Languages.Strings.Booster;
			this.lblIsolationMode.Text = Languages.Strings.FloatSettings;
			this.lblNotchFilter.Text = Languages.Strings.NotchFilter;
			this.lblE2NotchFilter.Text = Languages.Strings.E2NotchFilter;
			this.lblEISFilters.Text = Languages.Strings.EISFilters;
			this.btnOK.Text = Languages.Strings.OK;
			this.btnCancel.Text = Languages.Strings.Cancel;

			// Item order must match the stored integers, because the selected index is stored as
			// the value.
			this.cbIsolationMode.Items.AddRange(new object[] { Languages.Strings.Normal, Languages.Strings.Floating });
			this.cbNotchFilter.Items.AddRange(new object[] { Languages.Strings.None, Languages.Strings.FiftyHundredHz, Languages.Strings.SixtyOneTwentyHz });
			this.cbE2NotchFilter.Items.AddRange(new object[] { Languages.Strings.None, Languages.Strings.FiftyHundredHz, Languages.Strings.SixtyOneTwentyHz });
			this.cbEISFilters.Items.AddRange(new object[] { Languages.Strings.None, Languages.Strings.Normal, Languages.Strings.Aggressive });
		}
		#endregion

		#region Static settings
		/// <summary>
		/// Whether the low current interface's calibration is applied to its data (registry value
		/// EnableCalibrationLCI, on when absent).
		/// </summary>
		public static bool EnableCalibrationLCI
		{
			get
			{
				// CreateSubKey creates the key when it is missing; an absent value reads as true.
				RegistryKey rk = Registry.CurrentUser.CreateSubKey(m_strRegistryPath);
				bool bEnable = Convert.ToBoolean(rk.GetValue("EnableCalibrationLCI", true));
				rk.Close();
				return bEnable;
			}
		}

		/// <summary>
		/// The instrument's own settings (InstrumentOptions\&lt;serial&gt;) as "Name:Value" pairs, with
		/// the readers' defaults for values not stored. One line joined by ", " for the data file,
		/// or one pair a line when bMultiLine.
		/// </summary>
		public static string GetInstrumentOptionsString(Device device, bool bMultiLine)
		{
			// device is dereferenced here, unlike in GetGeneralOptionsString, so it must not be
			// null.
			InstrumentSettings settings = ReadInstrumentSettings(device.SerialNumber);
			List<string> pairs = new List<string>();
			pairs.Add("BoosterName:" + settings.BoosterName);
			pairs.Add("EISEqualization:" + settings.EISEqualization.ToString());
			pairs.Add("UsbCompatibilityMode:" + settings.UsbCompatibilityMode.ToString());
			// Any stored value other than 1 prints as Normal.
			pairs.Add("IsolationMode:" + (settings.IsolationMode == 1 ? "Floating" : "Normal"));
			pairs.Add("NotchFilter:" + FilterName(settings.NotchFilter));
			pairs.Add("E2NotchFilter:" + FilterName(settings.E2NotchFilter));
			pairs.Add("EISFilters:" + EISFilterName(settings.EISFilters));
			// With nothing stored the single-line form reads "BoosterName:None,
			// EISEqualization:True, UsbCompatibilityMode:False, IsolationMode:Normal,
			// NotchFilter:None, E2NotchFilter:None, EISFilters:Normal".
			return string.Join(bMultiLine ? Environment.NewLine : ", ", pairs.ToArray());
		}

		/// <summary>
		/// The program's settings that change how data are processed, as "Name:Value" pairs with
		/// the readers' defaults. The LCI calibration is listed only for an instrument with the
		/// low current interface. One line joined by ", ", or one pair a line when bMultiLine.
		/// </summary>
		public static string GetGeneralOptionsString(Device device, bool bMultiLine)
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(m_strRegistryPath);
			List<string> pairs = new List<string>();
			pairs.Add("PositiveCurrentPolarity:" + Convert.ToBoolean(rk.GetValue("PositiveCurrentPolarity", false)).ToString());
			pairs.Add("EnableCalibration:" + Convert.ToBoolean(rk.GetValue("EnableCalibration", true)).ToString());
			// device may be null here; the LCI pair is then left out.
			if(device != null && device.LowCurrentInterfacePresent)
			{
				pairs.Add("EnableCalibrationLCI:" + Convert.ToBoolean(rk.GetValue("EnableCalibrationLCI", true)).ToString());
			}
			pairs.Add("ShowHardwareChange:" + Convert.ToBoolean(rk.GetValue("ShowHardwareChange", false)).ToString());
			pairs.Add("BinaryData:" + Convert.ToBoolean(rk.GetValue("BinaryData", true)).ToString());
			// The betas are printed as stored, in mV, not converted to the V the dialog shows.
			pairs.Add("AnodicBeta:" + Convert.ToString(rk.GetValue("AnodicBeta", "100")));
			pairs.Add("CathodicBeta:" + Convert.ToString(rk.GetValue("CathodicBeta", "100")));
			// The stored value is a bool: true prints as mmpy, false or absent as mpy.
			pairs.Add("CorrosionRateUnits:" + (Convert.ToBoolean(rk.GetValue("CorrosionRateUnits", false)) ? "mmpy" : "mpy"));
			pairs.Add("AutoSmoothingForTafelFit:" + Convert.ToBoolean(rk.GetValue("AutoSmoothingForTafelFit", true)).ToString());
			rk.Close();
			return string.Join(bMultiLine ? Environment.NewLine : ", ", pairs.ToArray());
		}

		/// <summary>
		/// 1 gives "50/100Hz", 2 gives "60/120Hz"; 0 and any out-of-range value give "None".
		/// </summary>
		private static string FilterName(int iFilter)
		{
			if(iFilter == 1)
			{
				return "50/100Hz";
			}
			if(iFilter == 2)
			{
				return "60/120Hz";
			}
			return "None";
		}

		/// <summary>
		/// Any value except 0 and 2 gives "Normal", matching the default of 1.
		/// </summary>
		private static string EISFilterName(int iFilter)
		{
			if(iFilter == 0)
			{
				return "None";
			}
			if(iFilter == 2)
			{
				return "Aggressive";
			}
			return "Normal";
		}

		private static InstrumentSettings ReadInstrumentSettings(string strSerialNumber)
		{
			InstrumentSettings settings = new InstrumentSettings();
			// OpenSubKey, so reading never creates a key; a missing key leaves every default in
			// place.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(m_strInstrumentOptionsRegistryPath + "\\" + strSerialNumber);
			if(rk != null)
			{
				settings.BoosterName = Convert.ToString(rk.GetValue("BoosterName", "None"));
				settings.EISEqualization = Convert.ToBoolean(rk.GetValue("EISEqualization", true));
				settings.UsbCompatibilityMode = Convert.ToBoolean(rk.GetValue("UsbCompatibilityMode", false));
				settings.IsolationMode = Convert.ToInt32(rk.GetValue("IsolationMode", 0));
				settings.NotchFilter = Convert.ToInt32(rk.GetValue("NotchFilter", 0));
				settings.E2NotchFilter = Convert.ToInt32(rk.GetValue("E2NotchFilter", 0));
				settings.EISFilters = Convert.ToInt32(rk.GetValue("EISFilters", 1));
				rk.Close();
			}
			return settings;
		}

		private static void WriteInstrumentSettings(string strSerialNumber, InstrumentSettings settings)
		{
			// SetValue stores the bools as "True"/"False" strings, which Convert.ToBoolean reads
			// back; the integers are forced to DWord.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(m_strInstrumentOptionsRegistryPath + "\\" + strSerialNumber);
			rk.SetValue("BoosterName", settings.BoosterName);
			rk.SetValue("EISEqualization", settings.EISEqualization);
			rk.SetValue("UsbCompatibilityMode", settings.UsbCompatibilityMode);
			rk.SetValue("IsolationMode", settings.IsolationMode, RegistryValueKind.DWord);
			rk.SetValue("NotchFilter", settings.NotchFilter, RegistryValueKind.DWord);
			rk.SetValue("E2NotchFilter", settings.E2NotchFilter, RegistryValueKind.DWord);
			rk.SetValue("EISFilters", settings.EISFilters, RegistryValueKind.DWord);
			rk.Close();
		}

		/// <summary>
		/// Tells every subscriber that the settings have changed.
		/// </summary>
		private static void OnChangeEvent(object sender)
		{
			// The delegate is null when no one has subscribed.
			if(ChangeEvent != null)
			{
				ChangeEvent(sender, EventArgs.Empty);
			}
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.tabOptions = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.tpCorrosion = new System.Windows.Forms.TabPage();
			this.tpInfo = new System.Windows.Forms.TabPage();
			this.tpInstrument = new System.Windows.Forms.TabPage();
			this.gbPolarity = new System.Windows.Forms.GroupBox();
			this.rbCathodicNegative = new System.Windows.Forms.RadioButton();
			this.rbCathodicPositive = new System.Windows.Forms.RadioButton();
			this.cbEnableCalibration = new System.Windows.Forms.CheckBox();
			this.cbEnableCalibrationLCI = new System.Windows.Forms.CheckBox();
			this.cbShowHardwareChange = new System.Windows.Forms.CheckBox();
			this.cbBinaryData = new System.Windows.Forms.CheckBox();
			this.cbAutoSaveDataOnClose = new System.Windows.Forms.CheckBox();
			this.cbLockPropertiesToData = new System.Windows.Forms.CheckBox();
			this.cbDisplayAdvanced = new System.Windows.Forms.CheckBox();
			this.lblAnodicBeta = new System.Windows.Forms.Label();
			this.tbAnodicBeta = new System.Windows.Forms.TextBox();
			this.lblCathodicBeta = new System.Windows.Forms.Label();
			this.tbCathodicBeta = new System.Windows.Forms.TextBox();
			this.lblCorrosionRateUnits = new System.Windows.Forms.Label();
			this.cbCorrosionRateUnits = new System.Windows.Forms.ComboBox();
			this.cbAutoSmoothing = new System.Windows.Forms.CheckBox();
			this.cbDisableInfo = new System.Windows.Forms.CheckBox();
			this.lblFontSize = new System.Windows.Forms.Label();
			this.nudFontSize = new System.Windows.Forms.NumericUpDown();
			this.clbInfoItems = new System.Windows.Forms.CheckedListBox();
			this.lblSerialNumber = new System.Windows.Forms.Label();
			this.cbSerialNumber = new System.Windows.Forms.ComboBox();
			this.lblBooster = new System.Windows.Forms.Label();
			this.cbBoosterName = new System.Windows.Forms.ComboBox();
			this.cbEISEqualization = new System.Windows.Forms.CheckBox();
			this.cbUsbCompatibilityMode = new System.Windows.Forms.CheckBox();
			this.lblIsolationMode = new System.Windows.Forms.Label();
			this.cbIsolationMode = new System.Windows.Forms.ComboBox();
			this.lblNotchFilter = new System.Windows.Forms.Label();
			this.cbNotchFilter = new System.Windows.Forms.ComboBox();
			this.lblE2NotchFilter = new System.Windows.Forms.Label();
			this.cbE2NotchFilter = new System.Windows.Forms.ComboBox();
			this.lblEISFilters = new System.Windows.Forms.Label();
			this.cbEISFilters = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudFontSize)).BeginInit();
			this.tabOptions.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpCorrosion.SuspendLayout();
			this.tpInfo.SuspendLayout();
			this.tpInstrument.SuspendLayout();
			this.gbPolarity.SuspendLayout();
			this.SuspendLayout();
			//
			// tabOptions
			//
			this.tabOptions.Controls.Add(this.tpGeneral);
			this.tabOptions.Controls.Add(this.tpCorrosion);
			this.tabOptions.Controls.Add(this.tpInfo);
			this.tabOptions.Controls.Add(this.tpInstrument);
			this.tabOptions.Location = new System.Drawing.Point(8, 8);
			this.tabOptions.Name = "tabOptions";
			this.tabOptions.SelectedIndex = 0;
			this.tabOptions.Size = new System.Drawing.Size(440, 330);
			this.tabOptions.TabIndex = 0;
			//
			// tpGeneral
			//
			this.tpGeneral.Controls.Add(this.gbPolarity);
			this.tpGeneral.Controls.Add(this.cbEnableCalibration);
			this.tpGeneral.Controls.Add(this.cbEnableCalibrationLCI);
			this.tpGeneral.Controls.Add(this.cbShowHardwareChange);
			this.tpGeneral.Controls.Add(this.cbBinaryData);
			this.tpGeneral.Controls.Add(this.cbAutoSaveDataOnClose);
			this.tpGeneral.Controls.Add(this.cbLockPropertiesToData);
			this.tpGeneral.Controls.Add(this.cbDisplayAdvanced);
			this.tpGeneral.Location = new System.Drawing.Point(4, 22);
			this.tpGeneral.Name = "tpGeneral";
			this.tpGeneral.Size = new System.Drawing.Size(432, 304);
			this.tpGeneral.TabIndex = 0;
			//
			// gbPolarity
			//
			this.gbPolarity.Controls.Add(this.rbCathodicNegative);
			this.gbPolarity.Controls.Add(this.rbCathodicPositive);
			this.gbPolarity.Location = new System.Drawing.Point(8, 8);
			this.gbPolarity.Name = "gbPolarity";
			this.gbPolarity.Size = new System.Drawing.Size(416, 72);
			this.gbPolarity.TabIndex = 0;
			this.gbPolarity.TabStop = false;
			//
			// rbCathodicNegative
			//
			this.rbCathodicNegative.Location = new System.Drawing.Point(12, 20);
			this.rbCathodicNegative.Name = "rbCathodicNegative";
			this.rbCathodicNegative.Size = new System.Drawing.Size(390, 20);
			this.rbCathodicNegative.TabIndex = 0;
			//
			// rbCathodicPositive
			//
			this.rbCathodicPositive.Location = new System.Drawing.Point(12, 44);
			this.rbCathodicPositive.Name = "rbCathodicPositive";
			this.rbCathodicPositive.Size = new System.Drawing.Size(390, 20);
			this.rbCathodicPositive.TabIndex = 1;
			//
			// cbEnableCalibration
			//
			this.cbEnableCalibration.Location = new System.Drawing.Point(16, 90);
			this.cbEnableCalibration.Name = "cbEnableCalibration";
			this.cbEnableCalibration.Size = new System.Drawing.Size(400, 20);
			this.cbEnableCalibration.TabIndex = 1;
			//
			// cbEnableCalibrationLCI
			//
			this.cbEnableCalibrationLCI.Location = new System.Drawing.Point(16, 116);
			this.cbEnableCalibrationLCI.Name = "cbEnableCalibrationLCI";
			this.cbEnableCalibrationLCI.Size = new System.Drawing.Size(400, 20);
			this.cbEnableCalibrationLCI.TabIndex = 2;
			//
			// cbShowHardwareChange
			//
			this.cbShowHardwareChange.Location = new System.Drawing.Point(16, 142);
			this.cbShowHardwareChange.Name = "cbShowHardwareChange";
			this.cbShowHardwareChange.Size = new System.Drawing.Size(400, 20);
			this.cbShowHardwareChange.TabIndex = 3;
			this.cbShowHardwareChange.Text = "Show Hardware Change Data";
			//
			// cbBinaryData
			//
			this.cbBinaryData.Location = new System.Drawing.Point(16, 168);
			this.cbBinaryData.Name = "cbBinaryData";
			this.cbBinaryData.Size = new System.Drawing.Size(400, 20);
			this.cbBinaryData.TabIndex = 4;
			this.cbBinaryData.Text = "Store Data in Binary Format";
			//
			// cbAutoSaveDataOnClose
			//
			this.cbAutoSaveDataOnClose.Location = new System.Drawing.Point(16, 194);
			this.cbAutoSaveDataOnClose.Name = "cbAutoSaveDataOnClose";
			this.cbAutoSaveDataOnClose.Size = new System.Drawing.Size(400, 20);
			this.cbAutoSaveDataOnClose.TabIndex = 5;
			this.cbAutoSaveDataOnClose.Text = "Save Data Without Asking on Close";
			//
			// cbLockPropertiesToData
			//
			this.cbLockPropertiesToData.Location = new System.Drawing.Point(16, 220);
			this.cbLockPropertiesToData.Name = "cbLockPropertiesToData";
			this.cbLockPropertiesToData.Size = new System.Drawing.Size(400, 20);
			this.cbLockPropertiesToData.TabIndex = 6;
			this.cbLockPropertiesToData.Text = "Lock Properties of Experiments Holding Data";
			//
			// cbDisplayAdvanced
			//
			this.cbDisplayAdvanced.Location = new System.Drawing.Point(16, 246);
			this.cbDisplayAdvanced.Name = "cbDisplayAdvanced";
			this.cbDisplayAdvanced.Size = new System.Drawing.Size(400, 20);
			this.cbDisplayAdvanced.TabIndex = 7;
			//
			// tpCorrosion
			//
			this.tpCorrosion.Controls.Add(this.lblAnodicBeta);
			this.tpCorrosion.Controls.Add(this.tbAnodicBeta);
			this.tpCorrosion.Controls.Add(this.lblCathodicBeta);
			this.tpCorrosion.Controls.Add(this.tbCathodicBeta);
			this.tpCorrosion.Controls.Add(this.lblCorrosionRateUnits);
			this.tpCorrosion.Controls.Add(this.cbCorrosionRateUnits);
			this.tpCorrosion.Controls.Add(this.cbAutoSmoothing);
			this.tpCorrosion.Location = new System.Drawing.Point(4, 22);
			this.tpCorrosion.Name = "tpCorrosion";
			this.tpCorrosion.Size = new System.Drawing.Size(432, 304);
			this.tpCorrosion.TabIndex = 1;
			//
			// lblAnodicBeta
			//
			this.lblAnodicBeta.Location = new System.Drawing.Point(16, 18);
			this.lblAnodicBeta.Name = "lblAnodicBeta";
			this.lblAnodicBeta.Size = new System.Drawing.Size(200, 16);
			this.lblAnodicBeta.TabIndex = 0;
			//
			// tbAnodicBeta
			//
			this.tbAnodicBeta.Location = new System.Drawing.Point(224, 16);
			this.tbAnodicBeta.Name = "tbAnodicBeta";
			this.tbAnodicBeta.Size = new System.Drawing.Size(120, 20);
			this.tbAnodicBeta.TabIndex = 1;
			//
			// lblCathodicBeta
			//
			this.lblCathodicBeta.Location = new System.Drawing.Point(16, 48);
			this.lblCathodicBeta.Name = "lblCathodicBeta";
			this.lblCathodicBeta.Size = new System.Drawing.Size(200, 16);
			this.lblCathodicBeta.TabIndex = 2;
			//
			// tbCathodicBeta
			//
			this.tbCathodicBeta.Location = new System.Drawing.Point(224, 46);
			this.tbCathodicBeta.Name = "tbCathodicBeta";
			this.tbCathodicBeta.Size = new System.Drawing.Size(120, 20);
			this.tbCathodicBeta.TabIndex = 3;
			//
			// lblCorrosionRateUnits
			//
			this.lblCorrosionRateUnits.Location = new System.Drawing.Point(16, 78);
			this.lblCorrosionRateUnits.Name = "lblCorrosionRateUnits";
			this.lblCorrosionRateUnits.Size = new System.Drawing.Size(200, 16);
			this.lblCorrosionRateUnits.TabIndex = 4;
			//
			// cbCorrosionRateUnits
			//
			this.cbCorrosionRateUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCorrosionRateUnits.Items.AddRange(new object[] { "mpy", "mmpy" });
			this.cbCorrosionRateUnits.Location = new System.Drawing.Point(224, 76);
			this.cbCorrosionRateUnits.Name = "cbCorrosionRateUnits";
			this.cbCorrosionRateUnits.Size = new System.Drawing.Size(120, 21);
			this.cbCorrosionRateUnits.TabIndex = 5;
			//
			// cbAutoSmoothing
			//
			this.cbAutoSmoothing.Location = new System.Drawing.Point(16, 110);
			this.cbAutoSmoothing.Name = "cbAutoSmoothing";
			this.cbAutoSmoothing.Size = new System.Drawing.Size(400, 20);
			this.cbAutoSmoothing.TabIndex = 6;
			//
			// tpInfo
			//
			this.tpInfo.Controls.Add(this.cbDisableInfo);
			this.tpInfo.Controls.Add(this.lblFontSize);
			this.tpInfo.Controls.Add(this.nudFontSize);
			this.tpInfo.Controls.Add(this.clbInfoItems);
			this.tpInfo.Location = new System.Drawing.Point(4, 22);
			this.tpInfo.Name = "tpInfo";
			this.tpInfo.Size = new System.Drawing.Size(432, 304);
			this.tpInfo.TabIndex = 2;
			//
			// cbDisableInfo
			//
			this.cbDisableInfo.Location = new System.Drawing.Point(16, 10);
			this.cbDisableInfo.Name = "cbDisableInfo";
			this.cbDisableInfo.Size = new System.Drawing.Size(400, 20);
			this.cbDisableInfo.TabIndex = 0;
			//
			// lblFontSize
			//
			this.lblFontSize.Location = new System.Drawing.Point(16, 40);
			this.lblFontSize.Name = "lblFontSize";
			this.lblFontSize.Size = new System.Drawing.Size(120, 16);
			this.lblFontSize.TabIndex = 1;
			//
			// nudFontSize
			//
			this.nudFontSize.Location = new System.Drawing.Point(144, 38);
			this.nudFontSize.Maximum = new decimal(new int[] { 36, 0, 0, 0 });
			this.nudFontSize.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
			this.nudFontSize.Name = "nudFontSize";
			this.nudFontSize.Size = new System.Drawing.Size(64, 20);
			this.nudFontSize.TabIndex = 2;
			this.nudFontSize.Value = new decimal(new int[] { 8, 0, 0, 0 });
			//
			// clbInfoItems
			//
			this.clbInfoItems.CheckOnClick = true;
			this.clbInfoItems.Location = new System.Drawing.Point(16, 68);
			this.clbInfoItems.Name = "clbInfoItems";
			this.clbInfoItems.Size = new System.Drawing.Size(400, 214);
			this.clbInfoItems.TabIndex = 3;
			//
			// tpInstrument
			//
			this.tpInstrument.Controls.Add(this.lblSerialNumber);
			this.tpInstrument.Controls.Add(this.cbSerialNumber);
			this.tpInstrument.Controls.Add(this.lblBooster);
			this.tpInstrument.Controls.Add(this.cbBoosterName);
			this.tpInstrument.Controls.Add(this.cbEISEqualization);
			this.tpInstrument.Controls.Add(this.cbUsbCompatibilityMode);
			this.tpInstrument.Controls.Add(this.lblIsolationMode);
			this.tpInstrument.Controls.Add(this.cbIsolationMode);
			this.tpInstrument.Controls.Add(this.lblNotchFilter);
			this.tpInstrument.Controls.Add(this.cbNotchFilter);
			this.tpInstrument.Controls.Add(this.lblE2NotchFilter);
			this.tpInstrument.Controls.Add(this.cbE2NotchFilter);
			this.tpInstrument.Controls.Add(this.lblEISFilters);
			this.tpInstrument.Controls.Add(this.cbEISFilters);
			this.tpInstrument.Location = new System.Drawing.Point(4, 22);
			this.tpInstrument.Name = "tpInstrument";
			this.tpInstrument.Size = new System.Drawing.Size(432, 304);
			this.tpInstrument.TabIndex = 3;
			//
			// lblSerialNumber
			//
			this.lblSerialNumber.Location = new System.Drawing.Point(16, 18);
			this.lblSerialNumber.Name = "lblSerialNumber";
			this.lblSerialNumber.Size = new System.Drawing.Size(160, 16);
			this.lblSerialNumber.TabIndex = 0;
			//
			// cbSerialNumber
			//
			this.cbSerialNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSerialNumber.Location = new System.Drawing.Point(184, 16);
			this.cbSerialNumber.Name = "cbSerialNumber";
			this.cbSerialNumber.Size = new System.Drawing.Size(200, 21);
			this.cbSerialNumber.TabIndex = 1;
			this.cbSerialNumber.SelectedIndexChanged += new System.EventHandler(this.cbSerialNumber_SelectedIndexChanged);
			//
			// lblBooster
			//
			this.lblBooster.Location = new System.Drawing.Point(16, 50);
			this.lblBooster.Name = "lblBooster";
			this.lblBooster.Size = new System.Drawing.Size(160, 16);
			this.lblBooster.TabIndex = 2;
			//
			// cbBoosterName
			//
			this.cbBoosterName.Location = new System.Drawing.Point(184, 48);
			this.cbBoosterName.Name = "cbBoosterName";
			this.cbBoosterName.Size = new System.Drawing.Size(200, 21);
			this.cbBoosterName.TabIndex = 3;
			//
			// cbEISEqualization
			//
			this.cbEISEqualization.Location = new System.Drawing.Point(16, 80);
			this.cbEISEqualization.Name = "cbEISEqualization";
			this.cbEISEqualization.Size = new System.Drawing.Size(400, 20);
			this.cbEISEqualization.TabIndex = 4;
			this.cbEISEqualization.Text = "EIS Equalization";
			//
			// cbUsbCompatibilityMode
			//
			this.cbUsbCompatibilityMode.Location = new System.Drawing.Point(16, 106);
			this.cbUsbCompatibilityMode.Name = "cbUsbCompatibilityMode";
			this.cbUsbCompatibilityMode.Size = new System.Drawing.Size(400, 20);
			this.cbUsbCompatibilityMode.TabIndex = 5;
			this.cbUsbCompatibilityMode.Text = "USB Compatibility Mode";
			//
			// lblIsolationMode
			//
			this.lblIsolationMode.Location = new System.Drawing.Point(16, 140);
			this.lblIsolationMode.Name = "lblIsolationMode";
			this.lblIsolationMode.Size = new System.Drawing.Size(160, 16);
			this.lblIsolationMode.TabIndex = 6;
			//
			// cbIsolationMode
			//
			this.cbIsolationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbIsolationMode.Location = new System.Drawing.Point(184, 138);
			this.cbIsolationMode.Name = "cbIsolationMode";
			this.cbIsolationMode.Size = new System.Drawing.Size(200, 21);
			this.cbIsolationMode.TabIndex = 7;
			//
			// lblNotchFilter
			//
			this.lblNotchFilter.Location = new System.Drawing.Point(16, 172);
			this.lblNotchFilter.Name = "lblNotchFilter";
			this.lblNotchFilter.Size = new System.Drawing.Size(160, 16);
			this.lblNotchFilter.TabIndex = 8;
			//
			// cbNotchFilter
			//
			this.cbNotchFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbNotchFilter.Location = new System.Drawing.Point(184, 170);
			this.cbNotchFilter.Name = "cbNotchFilter";
			this.cbNotchFilter.Size = new System.Drawing.Size(200, 21);
			this.cbNotchFilter.TabIndex = 9;
			//
			// lblE2NotchFilter
			//
			this.lblE2NotchFilter.Location = new System.Drawing.Point(16, 204);
			this.lblE2NotchFilter.Name = "lblE2NotchFilter";
			this.lblE2NotchFilter.Size = new System.Drawing.Size(160, 16);
			this.lblE2NotchFilter.TabIndex = 10;
			//
			// cbE2NotchFilter
			//
			this.cbE2NotchFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbE2NotchFilter.Location = new System.Drawing.Point(184, 202);
			this.cbE2NotchFilter.Name = "cbE2NotchFilter";
			this.cbE2NotchFilter.Size = new System.Drawing.Size(200, 21);
			this.cbE2NotchFilter.TabIndex = 11;
			//
			// lblEISFilters
			//
			this.lblEISFilters.Location = new System.Drawing.Point(16, 236);
			this.lblEISFilters.Name = "lblEISFilters";
			this.lblEISFilters.Size = new System.Drawing.Size(160, 16);
			this.lblEISFilters.TabIndex = 12;
			//
			// cbEISFilters
			//
			this.cbEISFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbEISFilters.Location = new System.Drawing.Point(184, 234);
			this.cbEISFilters.Name = "cbEISFilters";
			this.cbEISFilters.Size = new System.Drawing.Size(200, 21);
			this.cbEISFilters.TabIndex = 13;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(286, 346);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(369, 346);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 2;
			//
			// Options
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(456, 380);
			this.Controls.Add(this.tabOptions);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Options";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.Options_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudFontSize)).EndInit();
			this.gbPolarity.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpCorrosion.ResumeLayout(false);
			this.tpCorrosion.PerformLayout();
			this.tpInfo.ResumeLayout(false);
			this.tpInstrument.ResumeLayout(false);
			this.tabOptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Reads every setting with the defaults its readers use.
		/// </summary>
		private void LoadSettings()
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(m_strRegistryPath);
			bool bPositive = Convert.ToBoolean(rk.GetValue("PositiveCurrentPolarity", false));
			// Both radio buttons are set, so exactly one is checked whatever the stored value.
			this.rbCathodicPositive.Checked = bPositive;
			this.rbCathodicNegative.Checked = !bPositive;
			this.cbEnableCalibration.Checked = Convert.ToBoolean(rk.GetValue("EnableCalibration", true));
			this.cbEnableCalibrationLCI.Checked = Convert.ToBoolean(rk.GetValue("EnableCalibrationLCI", true));
			this.cbShowHardwareChange.Checked = Convert.ToBoolean(rk.GetValue("ShowHardwareChange", false));
			this.cbBinaryData.Checked = Convert.ToBoolean(rk.GetValue("BinaryData", true));
			this.cbAutoSaveDataOnClose.Checked = Convert.ToBoolean(rk.GetValue("AutoSaveDataOnClose", true));
			this.cbLockPropertiesToData.Checked = Convert.ToBoolean(rk.GetValue("LockPropertiesToData", false));
			this.cbDisplayAdvanced.Checked = Convert.ToBoolean(rk.GetValue("DisplayAdvancedExperimentProperties", true));

			// betas are stored in mV and shown in V, as the fits read them
			this.tbAnodicBeta.Text = (Convert.ToDouble(rk.GetValue("AnodicBeta", "100")) / 1000.0).ToString(CultureInfo.CurrentCulture);
			this.tbCathodicBeta.Text = (Convert.ToDouble(rk.GetValue("CathodicBeta", "100")) / 1000.0).ToString(CultureInfo.CurrentCulture);
			// false selects index 0 (mpy), true index 1 (mmpy), the designer's item order.
			this.cbCorrosionRateUnits.SelectedIndex = Convert.ToBoolean(rk.GetValue("CorrosionRateUnits", false)) ? 1 : 0;
			this.cbAutoSmoothing.Checked = Convert.ToBoolean(rk.GetValue("AutoSmoothingForTafelFit", true));
			rk.Close();

			rk = Registry.CurrentUser.CreateSubKey(m_strInfoRegistryPath);
			this.cbDisableInfo.Checked = Convert.ToBoolean(rk.GetValue("Disabled", false));
			// Clamped to the control's 4 to 36 range, so a stored 2 shows as 4 and OK then writes
			// 4.
			this.nudFontSize.Value = Math.Max(this.nudFontSize.Minimum, Math.Min(this.nudFontSize.Maximum, Convert.ToDecimal(rk.GetValue("FontSize", 8))));
			// Splitting on commas can give empty pieces, for example from a trailing comma; these
			// and repeated names are skipped below. Each item's checked state comes from the Info
			// value of the same name, false when absent.
			List<string> items = new List<string>(VersaSTATData.strStaticDataTypes.Split(','));
			items.Add("X");
			items.Add("Y");
			items.Add("Y2");
			foreach(string strItem in items)
			{
				if(strItem.Length > 0 && !this.clbInfoItems.Items.Contains(strItem))
				{
					this.clbInfoItems.Items.Add(strItem, Convert.ToBoolean(rk.GetValue(strItem, false)));
				}
			}
			rk.Close();

			rk = Registry.CurrentUser.CreateSubKey(m_strInstrumentOptionsRegistryPath);
			// Each subkey name of InstrumentOptions is taken as a serial number.
			string[] astrSerialNumbers = rk.GetSubKeyNames();
			rk.Close();
			foreach(string strSerialNumber in astrSerialNumbers)
			{
				m_InstrumentSettings[strSerialNumber] = ReadInstrumentSettings(strSerialNumber);
				this.cbSerialNumber.Items.Add(strSerialNumber);
			}
			// "None" is listed first; Options_Load appends the main window's boosters.
			this.cbBoosterName.Items.Add("None");
			if(this.cbSerialNumber.Items.Count > 0)
			{
				// Setting the index raises SelectedIndexChanged, which shows this instrument's
				// cached settings.
				this.cbSerialNumber.SelectedIndex = 0;
			}
			else
			{
				// With no stored instrument the page stays disabled and no instrument key is
				// written on OK.
				this.tpInstrument.Enabled = false;
			}
		}

		/// <summary>
		/// Runs after the constructor, so the first instrument's booster is already shown.
		/// cbBoosterName is an editable drop-down, so its text can be a name that is not in the
		/// list.
		/// </summary>
		private void Options_Load(object sender, System.EventArgs e)
		{
			// the defined boosters are kept by the main window
			frmMain main = this.Owner as frmMain;
			// Owner is null when the dialog is shown without an owner; only "None" is listed then.
			if(main != null && main.AllBoosters != null)
			{
				foreach(string strName in main.AllBoosters.Keys)
				{
					if(!this.cbBoosterName.Items.Contains(strName))
					{
						this.cbBoosterName.Items.Add(strName);
					}
				}
			}
		}

		private void cbSerialNumber_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Must run before m_strShownSerialNumber changes, or the edits to the previous
			// instrument would be lost.
			KeepShownInstrumentSettings();
			m_strShownSerialNumber = this.cbSerialNumber.Text;
			InstrumentSettings settings = m_InstrumentSettings[m_strShownSerialNumber];
			this.cbBoosterName.Text = settings.BoosterName;
			this.cbEISEqualization.Checked = settings.EISEqualization;
			this.cbUsbCompatibilityMode.Checked = settings.UsbCompatibilityMode;
			this.cbIsolationMode.SelectedIndex = (settings.IsolationMode == 1) ? 1 : 0;
			// Out-of-range stored values fall back to the default, for example a NotchFilter of 5
			// shows None and OK then stores 0.
			this.cbNotchFilter.SelectedIndex = (settings.NotchFilter >= 0 && settings.NotchFilter <= 2) ? settings.NotchFilter : 0;
			this.cbE2NotchFilter.SelectedIndex = (settings.E2NotchFilter >= 0 && settings.E2NotchFilter <= 2) ? settings.E2NotchFilter : 0;
			this.cbEISFilters.SelectedIndex = (settings.EISFilters >= 0 && settings.EISFilters <= 2) ? settings.EISFilters : 1;
		}

		private void KeepShownInstrumentSettings()
		{
			if(m_strShownSerialNumber == null)
			{
				return;
			}
			InstrumentSettings settings = m_InstrumentSettings[m_strShownSerialNumber];
			// A blank booster name is kept as "None", the readers' default.
			settings.BoosterName = (this.cbBoosterName.Text.Trim().Length > 0) ? this.cbBoosterName.Text.Trim() : "None";
			settings.EISEqualization = this.cbEISEqualization.Checked;
			settings.UsbCompatibilityMode = this.cbUsbCompatibilityMode.Checked;
			// SelectedIndex is stored as the setting value, matching the combo item order.
			settings.IsolationMode = this.cbIsolationMode.SelectedIndex;
			settings.NotchFilter = this.cbNotchFilter.SelectedIndex;
			settings.E2NotchFilter = this.cbE2NotchFilter.SelectedIndex;
			settings.EISFilters = this.cbEISFilters.SelectedIndex;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			double dAnodicBeta;
			double dCathodicBeta;
			// The betas must parse in the current culture and be above zero. On failure the
			// Corrosion tab is selected and the box focused, with no message, and nothing has been
			// written yet.
			if(!double.TryParse(this.tbAnodicBeta.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out dAnodicBeta) || dAnodicBeta <= 0.0)
			{
				this.tabOptions.SelectedTab = this.tpCorrosion;
				this.tbAnodicBeta.Focus();
				return;
			}
			if(!double.TryParse(this.tbCathodicBeta.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out dCathodicBeta) || dCathodicBeta <= 0.0)
			{
				this.tabOptions.SelectedTab = this.tpCorrosion;
				this.tbCathodicBeta.Focus();
				return;
			}

			RegistryKey rk = Registry.CurrentUser.CreateSubKey(m_strRegistryPath);
			rk.SetValue("PositiveCurrentPolarity", this.rbCathodicPositive.Checked);
			rk.SetValue("EnableCalibration", this.cbEnableCalibration.Checked);
			rk.SetValue("EnableCalibrationLCI", this.cbEnableCalibrationLCI.Checked);
			rk.SetValue("ShowHardwareChange", this.cbShowHardwareChange.Checked);
			rk.SetValue("BinaryData", this.cbBinaryData.Checked);
			rk.SetValue("AutoSaveDataOnClose", this.cbAutoSaveDataOnClose.Checked);
			rk.SetValue("LockPropertiesToData", this.cbLockPropertiesToData.Checked);
			rk.SetValue("DisplayAdvancedExperimentProperties", this.cbDisplayAdvanced.Checked);
			// the fits read the betas in mV with the current culture
			rk.SetValue("AnodicBeta", (dAnodicBeta * 1000.0).ToString(CultureInfo.CurrentCulture));
			// Shown values in V are written in mV, so 0.1 becomes "100".
			rk.SetValue("CathodicBeta", (dCathodicBeta * 1000.0).ToString(CultureInfo.CurrentCulture));
			// Index 1 (mmpy) is stored as true.
			rk.SetValue("CorrosionRateUnits", this.cbCorrosionRateUnits.SelectedIndex == 1);
			rk.SetValue("AutoSmoothingForTafelFit", this.cbAutoSmoothing.Checked);
			rk.Close();

			rk = Registry.CurrentUser.CreateSubKey(m_strInfoRegistryPath);
			rk.SetValue("Disabled", this.cbDisableInfo.Checked);
			// Stored as DWord; LoadSettings reads it back with Convert.ToDecimal.
			rk.SetValue("FontSize", Convert.ToInt32(this.nudFontSize.Value), RegistryValueKind.DWord);
			for(int i = 0; i < this.clbInfoItems.Items.Count; i++)
			{
				// Each value is named after the item text, the same name LoadSettings reads.
				rk.SetValue(this.clbInfoItems.Items[i].ToString(), this.clbInfoItems.GetItemChecked(i));
			}
			rk.Close();

			// Saves the shown instrument's edits into the cache so the loop writes them.
			KeepShownInstrumentSettings();
			foreach(KeyValuePair<string, InstrumentSettings> kvp in m_InstrumentSettings)
			{
				// Every cached instrument is written, changed or not.
				WriteInstrumentSettings(kvp.Key, kvp.Value);
			}

			this.DialogResult = DialogResult.OK;
			Close();

			// Raised last, after every value is written, so subscribers read the new settings.
			OnChangeEvent(this);
		}
	}
}
