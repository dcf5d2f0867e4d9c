/*
 * Edits and serializes a step that runs a constant-current segment and then a constant-voltage
 * segment; every setting is held as text in six ListViews, and the code finds each setting by its
 * row index. The constructor reads the settings from a PARFile2 section under English keys and
 * converts the numbers for display, and SaveToFile writes them back under the same keys. User
 * edits reach this class through base-class hooks: LoadListBox supplies the choices, CheckLimits
 * and CheckLimitsOnEditLeave test or correct values and then call MakeAnyCalculations, and
 * ListBoxSelChange and ListBoxLostFocus keep the limit units and the C-rate rows in step.
 * ActionScript turns the rows into two EDCStat calls, GSTAT then PSTAT, so the row order built in
 * InitializeComponent must be kept.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using PowerSTAT.Languages;
using static VersaStatCommonDefinitions;

namespace PowerSTAT
{
	/// <summary>
	/// CC-CV action is intended to be used in battery testing applications
	/// </summary>
	public class ActionUICCCV : ActionUI
	{
		/// <summary>
		/// Rows of EndPointProperties by index: 0 holds the CC set point, labelled with the chosen
		/// current unit or "C-Rate (C)"; 1 is the Charging/Discharging direction; 2 is the capacity
		/// in mAh; 3 is the computed applied current in mA; 4 is the CV potential, with its
		/// reference in column 2; 5 is Accrue Q. Nearly every method addresses these rows by index.
		/// </summary>
		private ListView EndPointProperties;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private ListView InstrumentProperties;
		private ColumnHeader columnHeader8;
		private ColumnHeader columnHeader9;
		/// <summary>
		/// ScanProperties rows: 0 time per point (s), 1 duration (s), 2 delta resolution, 3 delta E
		/// (mV), 4 delta I (mA), 5 delta Q, whose label carries its unit (mC or mAh), and 6 and 7
		/// the computed min and max total points.
		/// </summary>
		private ListView ScanProperties;
		private ColumnHeader columnHeader6;
		private ColumnHeader columnHeader7;
		/// <summary>
		/// CellProperties rows: 0 Leave Cell ON, 1 Cell to Use.
		/// </summary>
		private ListView CellProperties;
		private ColumnHeader columnHeader14;
		private ColumnHeader columnHeader16;
		/// <summary>
		/// Limits holds the two end conditions of the CC segment (quantity, direction, value),
		/// which ActionScript emits in the GSTAT call.
		/// </summary>
		private ListView Limits;
		private ColumnHeader columnHeader10;
		private ColumnHeader columnHeader11;
		private ColumnHeader columnHeader12;
		private ColumnHeader columnHeader4;
		private ColumnHeader columnHeader5;
		/// <summary>
		/// Limits2 holds the two end conditions of the CV segment for the PSTAT call; it is the
		/// only limit list that also offers C-Rate as a quantity.
		/// </summary>
		private ListView Limits2;
		private ColumnHeader columnHeader13;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds and localizes the lists, then fills them from PARFile. A GetKeyValue call that
		/// throws outside its own inner try ends loading at that point, so the rows after it keep
		/// the InitializeComponent defaults; the culture restore and the display conversion below
		/// run in every case.
		/// </summary>
		public ActionUICCCV(Device _Device,VersaStatLimits.Limits limits, String strParentNode, PARFile2 PARFile, int iFlags)
			:base(_Device,limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Labels are localized before the culture switch, so the UI shows the user's language
			// while the PAR lookups below use English keys.
			LocalLanguageSupport();
			CultureInfo ciOld = Strings.Culture;
			// Strings.Culture is forced to en-US so every Strings.* key passed to GetKeyValue is
			// the English text that SaveToFile also writes under; the old culture is put back
			// after the outer try.
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
			try
			{
				// On PMC200 devices the three filter rows and the bandwidth row start from the
				// limits' default entries; the file reads for rows 4 to 6 further down are skipped
				// for these devices, so those defaults stay, while row 7 is still overwritten from
				// the file.
				if(m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
				}

				// When the limits' name contains the tested model string, row 2 starts as "Single
				// Ended"; the read of Strings.AcquisitionMode further down replaces it if that key
				// loads.
				if(limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}

				// CC
				try
				{
					// A "C-Rate (C)" key in the file puts row 0 into C-rate mode; the label is set
					// only after the value read succeeds, so a missing key leaves the label
					// unchanged.
					EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("C-Rate (C)");
					EndPointProperties.Items[0].SubItems[0].Text = "C-Rate (C)";
				}
				catch(System.Exception) {}
				// Otherwise the first unit in InstrumentLimts.CurrentUnits that exists as a key
				// supplies both the value and the row label, and AdjustValueWithUnits later reads
				// that label. If no unit loads, the label stays "Current (A)".
				if(EndPointProperties.Items[0].SubItems[0].Text != "C-Rate (C)")
				{
					foreach(String Current in InstrumentLimts.CurrentUnits)
					{
						try
						{
							EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Current);
							EndPointProperties.Items[0].SubItems[0].Text = Current;
							break;
						}
						catch(System.Exception) {}
					}
				}
				// Row 4 is stored as two keys that join the potential label with Value and with
				// Versus, separated by a comma.
				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.Current);
				EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AbsoluteCapacity_mAh);
				EndPointProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.AppliedI_mA);
				EndPointProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Value);
				EndPointProperties.Items[4].SubItems[2].Text = PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Versus);
				EndPointProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.AccrueQ);

				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.DurationS);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.DeltaResolution);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.DeltaE_mV);
				ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.DeltaI_mA);
				// Delta Q is read from the mC key first and then from the mAh key. If neither
				// loads, the second exception ends the outer try.
				string key = "Delta Q (mC)";
				try
				{
					ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(key);
				}
				catch(System.Exception)
				{
					key = "Delta Q (mAh)";
					ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(key);
				}
				// The key that loaded becomes the row 5 label, which ActionScript, LoadListBox and
				// SaveToFile read to know the unit.
				ScanProperties.Items[5].Text = key;

				ScanProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.MinTotalPoints);
				ScanProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.MaxTotalPoints);

				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
				// The voltage range is optional in the file and is read under the literal key
				// "VoltageRange" that SaveToFile writes; a missing key keeps the default.
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(System.Exception)
				{
				}
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
				// Filters are read from the file only on non-PMC200 devices, since PMC200 ones
				// were seeded above; the E2 Filter key is optional.
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
				try
				{
					InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
				}
				catch(System.Exception)
				{
				}
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
				}
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

				// The base class fills both limit lists; Limits is loaded before Limits2, the same
				// order in which SaveToFile saves them.
				LoadCommonLimits(Limits, PARFile);
				LoadCommonLimits(Limits2, PARFile);
			}
			catch(System.Exception) {}
			// This restore sits outside the try, so it runs whether or not loading failed.
			Strings.Culture = ciOld;
			// The numeric cells go through ConvertNDStoCurrentCulture, the counterpart of the
			// ConvertNDStoEnglishCulture calls used when saving; the text rows (direction, Accrue
			// Q) and the whole-number Delta Resolution are left as read.
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
			EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[1].Text);
			EndPointProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[4].SubItems[1].Text);

			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
			ScanProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[4].SubItems[1].Text);
			ScanProperties.Items[5].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[5].SubItems[1].Text);
			// Without 6-wire measurement the E2 Filter row is only greyed; ActionScript still
			// emits its value.
			if(!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
			}

			// UpdateCrateUI runs after loading, so the row 0 label read from the file decides
			// whether rows 1 to 3 are shown.
			UpdateCrateUI();

			// Bit 0 of iFlags forces Accrue Q to "Yes", overriding the value from the file; other
			// bits are not read here.
			if(iFlags != 0 && (iFlags & 1) == 1)
				EndPointProperties.Items[5].SubItems[1].Text = "Yes";
			
			//
			// Fill in the commands
			//
			ActionId = VersaStatCommonDefinitions.ACTIONID.CCCV;

			//
			// Fill in the lists for later validation when we accept
			// the parameters
			//
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(Limits);
			m_capabilities.Add(Limits2);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(CellProperties);
		}

		/// <summary>
		/// Replaces column headers and row labels with localized Strings. Row 0 of
		/// EndPointProperties, row 5 of ScanProperties and the limit rows are not relabelled,
		/// because their labels name a unit or quantity and other methods compare them with
		/// literals such as "C-Rate (C)", "Delta Q (mAh)" and "Capacity(mAh)".
		/// </summary>
		private void LocalLanguageSupport()
		{
			Limits.Columns[0].Text = Strings.CC_Limits;
			Limits.Columns[1].Text = Strings.Direction;
			Limits.Columns[2].Text = Strings.Value;

			Limits2.Columns[0].Text = Strings.CV_Limits;
			Limits2.Columns[1].Text = Strings.Direction;
			Limits2.Columns[2].Text = Strings.Value;

			EndPointProperties.Columns[0].Text = Strings.StepProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Items[1].Text =  Strings.Current;
			EndPointProperties.Items[2].Text =  Strings.AbsoluteCapacity_mAh;
			EndPointProperties.Items[3].Text =  Strings.AppliedI_mA;
			EndPointProperties.Items[4].Text =  Strings.PotentialV;
			EndPointProperties.Items[5].Text =  Strings.AccrueQ;

			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.TimePerPointS;
			ScanProperties.Items[1].Text = Strings.DurationS;
			ScanProperties.Items[2].Text = Strings.DeltaResolution;
			ScanProperties.Items[3].Text = Strings.DeltaE_mV;
			ScanProperties.Items[4].Text = Strings.DeltaI_mA;
			ScanProperties.Items[6].Text = Strings.MinTotalPoints;
			ScanProperties.Items[7].Text = Strings.MaxTotalPoints;

			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[0].Text =  Strings.CurrentRange;
			InstrumentProperties.Items[2].Text =  Strings.AcquisitionMode;
			InstrumentProperties.Items[3].Text =  Strings.ElectrometerMode;
			InstrumentProperties.Items[4].Text =  Strings.EFilter;
			InstrumentProperties.Items[5].Text =  Strings.E2Filter;
			InstrumentProperties.Items[6].Text =  Strings.IFilter;
			InstrumentProperties.Items[7].Text =  Strings.BandwidthLimit;
			InstrumentProperties.Items[8].Text =  Strings.LCIBandwidthLimit;

			CellProperties.Columns[0].Text = Strings.CellProperties;
			CellProperties.Columns[1].Text = Strings.Value;
			CellProperties.Items[0].Text =  Strings.LeaveCellON;
			CellProperties.Items[1].Text =  Strings.CellToUse;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed here; the ListViews are child controls,
			// and base.Dispose disposes those.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Discharging", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "|Capacity| (mAh)", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
				"Applied I (mA)",
				"0"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V)"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Previous", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Accrue Q"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2A", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Differential", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Resolution"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta E (mV)"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta I (mA)"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Q (mAh)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new string[] {
				"Min. Total Points",
				"10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new string[] {
				"Max Total Points",
				"10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			this.Limits = new System.Windows.Forms.ListView();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.EndPointProperties = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.ScanProperties = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.Limits2 = new System.Windows.Forms.ListView();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// Limits
			// 
			this.Limits.AutoArrange = false;
			this.Limits.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader10,
				this.columnHeader11,
				this.columnHeader12});
			this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Limits.FullRowSelect = true;
			this.Limits.GridLines = true;
			this.Limits.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem1.Tag = "2~2~1";
			listViewItem1.UseItemStyleForSubItems = false;
			listViewItem2.Tag = "2~2~1";
			listViewItem2.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
				listViewItem1,
				listViewItem2});
			this.Limits.Location = new System.Drawing.Point(0, 191);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(192, 68);
			this.Limits.TabIndex = 13;
			this.Limits.TabStop = false;
			this.Limits.UseCompatibleStateImageBehavior = false;
			this.Limits.View = System.Windows.Forms.View.Details;
			this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
			this.Limits.Click += new System.EventHandler(this.Limits_Click);
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "CC Limits";
			this.columnHeader10.Width = 80;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 54;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 55;
			// 
			// EndPointProperties
			// 
			this.EndPointProperties.AutoArrange = false;
			this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3});
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem3.Tag = "2~1";
			listViewItem3.UseItemStyleForSubItems = false;
			listViewItem4.Tag = "0~2";
			listViewItem4.UseItemStyleForSubItems = false;
			listViewItem5.Tag = "0~1";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem6.Tag = "0~0";
			listViewItem7.Tag = "0~1~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem8.Tag = "0~2";
			listViewItem8.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
				listViewItem3,
				listViewItem4,
				listViewItem5,
				listViewItem6,
				listViewItem7,
				listViewItem8});
			this.EndPointProperties.LabelWrap = false;
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(212, 184);
			this.EndPointProperties.TabIndex = 14;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Step Properties";
			this.columnHeader1.Width = 84;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 68;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 63;
			// 
			// InstrumentProperties
			// 
			this.InstrumentProperties.AutoArrange = false;
			this.InstrumentProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader8,
				this.columnHeader9});
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.InstrumentProperties.FullRowSelect = true;
			this.InstrumentProperties.GridLines = true;
			this.InstrumentProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.InstrumentProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem9.Tag = "0~2";
			listViewItem9.UseItemStyleForSubItems = false;
			listViewItem10.Tag = "0~2";
			listViewItem10.UseItemStyleForSubItems = false;
			listViewItem11.Tag = "0~2";
			listViewItem11.UseItemStyleForSubItems = false;
			listViewItem12.Tag = "0~2";
			listViewItem12.UseItemStyleForSubItems = false;
			listViewItem13.Tag = "0~2";
			listViewItem13.UseItemStyleForSubItems = false;
			listViewItem14.Tag = "0~2";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~2";
			listViewItem15.UseItemStyleForSubItems = false;
			listViewItem16.Tag = "0~2";
			listViewItem16.UseItemStyleForSubItems = false;
			listViewItem17.Tag = "0~2";
			listViewItem17.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
				listViewItem9,
				listViewItem10,
				listViewItem11,
				listViewItem12,
				listViewItem13,
				listViewItem14,
				listViewItem15,
				listViewItem16,
				listViewItem17});
			this.InstrumentProperties.Location = new System.Drawing.Point(384, 0);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(184, 184);
			this.InstrumentProperties.TabIndex = 16;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Instrument Properties";
			this.columnHeader8.Width = 111;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Value";
			this.columnHeader9.Width = 77;
			// 
			// ScanProperties
			// 
			this.ScanProperties.AutoArrange = false;
			this.ScanProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader6,
				this.columnHeader7});
			this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ScanProperties.FullRowSelect = true;
			this.ScanProperties.GridLines = true;
			this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem18.Tag = "0~1";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem19.Tag = "0~1";
			listViewItem19.UseItemStyleForSubItems = false;
			listViewItem20.Tag = "0~1";
			listViewItem20.UseItemStyleForSubItems = false;
			listViewItem21.Tag = "0~1";
			listViewItem21.UseItemStyleForSubItems = false;
			listViewItem22.Tag = "0~1";
			listViewItem22.UseItemStyleForSubItems = false;
			listViewItem23.Tag = "2~1";
			listViewItem23.UseItemStyleForSubItems = false;
			listViewItem24.Tag = "0~0";
			listViewItem25.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
				listViewItem18,
				listViewItem19,
				listViewItem20,
				listViewItem21,
				listViewItem22,
				listViewItem23,
				listViewItem24,
				listViewItem25});
			this.ScanProperties.Location = new System.Drawing.Point(218, 0);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(160, 184);
			this.ScanProperties.TabIndex = 15;
			this.ScanProperties.TabStop = false;
			this.ScanProperties.UseCompatibleStateImageBehavior = false;
			this.ScanProperties.View = System.Windows.Forms.View.Details;
			this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
			this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Scan Properties";
			this.columnHeader6.Width = 93;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Value";
			this.columnHeader7.Width = 86;
			// 
			// CellProperties
			// 
			this.CellProperties.Alignment = System.Windows.Forms.ListViewAlignment.Default;
			this.CellProperties.AutoArrange = false;
			this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader14,
				this.columnHeader16});
			this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CellProperties.FullRowSelect = true;
			this.CellProperties.GridLines = true;
			this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem26.Tag = "0~2";
			listViewItem26.UseItemStyleForSubItems = false;
			listViewItem27.Tag = "0~2";
			listViewItem27.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
				listViewItem26,
				listViewItem27});
			this.CellProperties.LabelWrap = false;
			this.CellProperties.Location = new System.Drawing.Point(396, 191);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(172, 68);
			this.CellProperties.TabIndex = 18;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
			this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
			this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 101;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 81;
			// 
			// Limits2
			// 
			this.Limits2.AutoArrange = false;
			this.Limits2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader4,
				this.columnHeader5,
				this.columnHeader13});
			this.Limits2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Limits2.FullRowSelect = true;
			this.Limits2.GridLines = true;
			this.Limits2.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem28.Tag = "2~2~1";
			listViewItem28.UseItemStyleForSubItems = false;
			listViewItem29.Tag = "2~2~1";
			listViewItem29.UseItemStyleForSubItems = false;
			this.Limits2.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
				listViewItem28,
				listViewItem29});
			this.Limits2.Location = new System.Drawing.Point(198, 191);
			this.Limits2.MultiSelect = false;
			this.Limits2.Name = "Limits2";
			this.Limits2.Scrollable = false;
			this.Limits2.Size = new System.Drawing.Size(192, 68);
			this.Limits2.TabIndex = 19;
			this.Limits2.TabStop = false;
			this.Limits2.UseCompatibleStateImageBehavior = false;
			this.Limits2.View = System.Windows.Forms.View.Details;
			this.Limits2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
			this.Limits2.Click += new System.EventHandler(this.Limits_Click);
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "CV Limits";
			this.columnHeader4.Width = 80;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Direction";
			this.columnHeader5.Width = 54;
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "Value";
			this.columnHeader13.Width = 55;
			// 
			// ActionUICCCV
			// 
			this.Controls.Add(this.Limits2);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Controls.Add(this.Limits);
			this.Name = "ActionUICCCV";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// HandleClick in the base class does the work; WinForms raises MouseDown before Click, so
		/// the MouseDown handlers have already stored the pointer position in m_iX and m_iY.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		/// <summary>
		/// The position is in the list's client coordinates, as MouseEventArgs gives it.
		/// </summary>
		private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		/// <summary>
		/// Shared by Limits and Limits2; InitializeComponent wires both lists to it and to
		/// Limits_MouseDown.
		/// </summary>
		private void Limits_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		/// <summary>
		/// Fits InstrumentProperties to the bottom of its last row plus a 5-pixel margin and gives
		/// EndPointProperties and ScanProperties the same height. It then moves the lower row of
		/// lists (both limit lists and CellProperties) to 5 pixels below EndPointProperties and
		/// fits each to its rows.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			InstrumentProperties.Size = new Size(InstrumentProperties.Width,InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom + 5);
			EndPointProperties.Size = new Size(EndPointProperties.Width,InstrumentProperties.Height);
			ScanProperties.Size = new Size(ScanProperties.Width,InstrumentProperties.Height);
			Limits.Location = new Point(Limits.Location.X,EndPointProperties.Bottom + 5);
			Limits.Size = new Size(Limits.Width,Limits.Items[Limits.Items.Count-1].Bounds.Bottom + 5);
			Limits2.Location = new Point(Limits2.Location.X,EndPointProperties.Bottom + 5);
			Limits2.Size = new Size(Limits2.Width,Limits2.Items[Limits2.Items.Count-1].Bounds.Bottom + 5);
			CellProperties.Location = new Point(CellProperties.Location.X,EndPointProperties.Bottom + 5);
			CellProperties.Size = new Size(CellProperties.Width,CellProperties.Items[Limits.Items.Count-1].Bounds.Bottom + 5);
		}

		/// <summary>
		/// Returns a new array on each call, so a caller that changes it does not affect later
		/// calls.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			int[] value = new int [3] {15,2,16};
			return value;		
		}

		#region Properties/Methods
		/// <summary>
		/// Picks the current range for the GSTAT call from the set point rather than from the
		/// user's Current Range row. With a single range, that range is returned. Otherwise the
		/// requested amps come from the C-rate or from strRequested scaled by the row 0 unit. The
		/// loop walks CurrentRangeValues and takes CurrentRanges[k+1] for each value k that still
		/// exceeds the request, stopping at the first that does not.
		/// </summary>
		public string CC_DetermineCurrentRange(string strRequested)
		{
			if(InstrumentLimts.CurrentRanges.Length == 1)
				//no current ranges to adjust
				return(InstrumentLimts.CurrentRanges[0]);

			// strRequested is parsed with the current culture even in C-rate mode, where the
			// parsed value is then replaced; a parse failure throws out of ActionScript.
			double dRequested = System.Math.Abs(Convert.ToDouble(strRequested));
			if(EndPointProperties.Items[0].Text == "C-Rate (C)")
			{
				dRequested = CalculateCrateCurrent();
			}
			else
				dRequested = AdjustValueWithUnits(EndPointProperties.Items[0].Text,dRequested);

			// Example with CurrentRangeValues {1, 0.1, 0.01} and a request of 0.05 A: 0.05 < 1
			// takes CurrentRanges[1], 0.05 < 0.1 takes CurrentRanges[2], and 0.05 < 0.01 fails, so
			// CurrentRanges[2] is returned. A request at or above the first value keeps
			// CurrentRanges[1].
			string strCurrentRange = InstrumentLimts.CurrentRanges[1];
		
			int index = 1;
			foreach(double value in InstrumentLimts.CurrentRangeValues)
			{
				double max = (double)value;
				if(!(dRequested < max))
					break;
				strCurrentRange = InstrumentLimts.CurrentRanges[index];
				index++;
			}
			return(strCurrentRange);
		}

		/// <summary>
		/// Builds two concatenated EDCStat calls with no separator between them: GSTAT for the CC
		/// segment with the Limits conditions, then PSTAT for the CV segment with the Limits2
		/// conditions. Numbers computed here are formatted by ToString in the current culture and
		/// then passed through ConvertNDStoEnglishCulture; text copied straight from the cells is
		/// emitted as it stands.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string strScript = "";
				strScript += "EDCStat(";
				strScript += "GSTAT,";
				// The set point is scaled by the row 0 unit. In C-rate mode it is replaced by
				// C-rate × capacity in amps and negated for Discharging, so a discharge becomes a
				// negative current. Either way, the value is divided by AppliedCurrentScaleFactor
				// before it is emitted.
				double dblCurrent = AdjustValueWithUnits(EndPointProperties.Items[0].Text,Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text));
				if(EndPointProperties.Items[0].Text == "C-Rate (C)")
				{
					dblCurrent = CalculateCrateCurrent();
					if(EndPointProperties.Items[1].SubItems[1].Text == "Discharging")
						dblCurrent *= -1;
				}
				strScript += ConvertNDStoEnglishCulture((dblCurrent/InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
				strScript += "vs Ref,";
				strScript += "0,";
				strScript += "NONE,";
				strScript += "0,";
				strScript += "0,";
				strScript += "0,";
				strScript += "0,";
				// Time per point, duration and delta resolution fill the same slots in both calls.
				strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strScript += "0,";
				strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				strScript += ScanProperties.Items[2].SubItems[1].Text + ",";
				double dblDeltaE = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
				dblDeltaE = dblDeltaE/1000.0;
				strScript += ConvertNDStoEnglishCulture(dblDeltaE.ToString()) + ",";
				strScript += "0,";

				// Delta Q is sent in coulombs: a value in mC is divided by 1000, and a value in
				// mAh is also multiplied by 3600, since 1 Ah is 3600 C. For example, 5 mAh becomes
				// 0.005 × 3600 = 18.
				double dbldeltaq = Convert.ToDouble(ScanProperties.Items[5].SubItems[1].Text);
				dbldeltaq = dbldeltaq/1000.0;

				if(ScanProperties.Items[5].Text == "Delta Q (mAh)")
					dbldeltaq = dbldeltaq * 3600;

				strScript += ConvertNDStoEnglishCulture(dbldeltaq.ToString())+",";
				// The GSTAT range is computed from the set point by CC_DetermineCurrentRange,
				// while the PSTAT call below passes the user's Current Range row to
				// DetermineCurrentRange.
				strScript += CC_DetermineCurrentRange(EndPointProperties.Items[0].SubItems[1].Text) + ",";
				// An acquisition mode of "Auto" is emitted as AVERAGE; the other choices are
				// copied as shown.
				if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
				{
					strScript += "AVERAGE,";
				}
				else
				{
					strScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				}
				strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strScript += "0,";
				strScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[7].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strScript += "DISABLED,";
				strScript += "0,";
				strScript += "NO,";
				// A limit whose label contains "Capacity" is emitted as the Charge quantity, and
				// other labels go through the base FixupLimitText. Charge(mC) and Capacity(mAh)
				// values are converted to coulombs in the same way as Delta Q, so Capacity(mAh)
				// 100 gives 0.1 × 3600 = 360.
				if(Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
				{
					strScript += "Charge,";
				}
				else
					strScript += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strScript += Limits.Items[0].SubItems[1].Text + ",";
				double dblLimit = Convert.ToDouble(Limits.Items[0].SubItems[2].Text);
				if(Limits.Items[0].SubItems[0].Text == "Charge(mC)" || Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
				{
					dblLimit /= 1000.0;
					if(Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
						dblLimit = dblLimit*3600;
				}
				strScript += ConvertNDStoEnglishCulture(dblLimit.ToString()) + ",";
				if(Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
				{
					strScript += "Charge,";
				}
				else
					strScript += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strScript += Limits.Items[1].SubItems[1].Text + ",";
				dblLimit = Convert.ToDouble(Limits.Items[1].SubItems[2].Text);
				if(Limits.Items[1].SubItems[0].Text == "Charge(mC)" || Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
				{
					dblLimit /= 1000.0;
					if(Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
						dblLimit = dblLimit*3600;
				}

				strScript += ConvertNDStoEnglishCulture(dblLimit.ToString()) + ",";
				// The GSTAT call sets to NO the two slots that the PSTAT call fills from Leave
				// Cell ON and Accrue Q; Cell to Use and the voltage range are copied into both
				// calls.
				strScript += "NO,";
				strScript += CellProperties.Items[1].SubItems[1].Text + ",";
				strScript += "NO,";
				strScript += InstrumentProperties.Items[1].SubItems[1].Text;
				strScript += ")";

				strScript += "EDCStat(";
				strScript += "PSTAT,";
				// The potential is divided by AppliedVoltageScaleFactor and multiplied by
				// VoltagePolarityMultiplier; its reference comes from column 2 of row 4.
				strScript += ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[4].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strScript += EndPointProperties.Items[4].SubItems[2].Text + ",";
				strScript += "0,";
				strScript += "NONE,";
				strScript += "0,";
				strScript += "0,";
				strScript += "0,";
				strScript += "0,";
				strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strScript += "0,";
				strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				strScript += ScanProperties.Items[2].SubItems[1].Text + ",";
				// In the PSTAT call the delta E slot is 0, and delta I, entered in mA, is sent in
				// amps.
				strScript += "0,";
				double dblI = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text);
				dblI = dblI/1000.0;
				strScript += ConvertNDStoEnglishCulture(dblI.ToString()) + ",";

				dbldeltaq = Convert.ToDouble(ScanProperties.Items[5].SubItems[1].Text);
				dbldeltaq = dbldeltaq/1000.0;

				if(ScanProperties.Items[5].Text == "Delta Q (mAh)")
					dbldeltaq = dbldeltaq * 3600;

				strScript += ConvertNDStoEnglishCulture(dbldeltaq.ToString()) + ",";
				strScript += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
				if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
				{
					strScript += "AVERAGE,";
				}
				else
				{
					strScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				}
				strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strScript += "0,";
				strScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[7].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strScript += "DISABLED,";
				strScript += "0,";
				strScript += "NO,";
				// Limits2 also accepts C-Rate: the quantity is emitted as Current and the value is
				// turned into amps by multiplying it by the capacity in Ah. For example, 0.05 C
				// with 2000 mAh gives 0.05 × 2 = 0.1 A.
				if(Limits2.Items[0].SubItems[0].Text.Contains("Capacity"))
				{
					strScript += "Charge,";
				}
				else if(Limits2.Items[0].SubItems[0].Text.Contains("C-Rate (C)"))
				{
					strScript += "Current,";
				}
				else
					strScript += FixupLimitText(Limits2.Items[0].SubItems[0].Text) + ",";
				strScript += Limits2.Items[0].SubItems[1].Text + ",";
				dblLimit = Convert.ToDouble(Limits2.Items[0].SubItems[2].Text);
				if(Limits2.Items[0].SubItems[0].Text.Contains("C-Rate (C)"))
				{
					double dblCapacity = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text)/1000.0;
					dblLimit = dblLimit*dblCapacity;
				}
				if(Limits2.Items[0].SubItems[0].Text == "Charge(mC)" || Limits2.Items[0].SubItems[0].Text == "Capacity(mAh)")
				{
					dblLimit /= 1000.0;
					if(Limits2.Items[0].SubItems[0].Text == "Capacity(mAh)")
						dblLimit = dblLimit*3600;
				}
				strScript += ConvertNDStoEnglishCulture(dblLimit.ToString()) + ",";
				if(Limits2.Items[1].SubItems[0].Text.Contains("Capacity"))
				{
					strScript += "Charge,";
				}
				else if(Limits2.Items[1].SubItems[0].Text.Contains("C-Rate (C)"))
				{
					strScript += "Current,";
				}
				else
					strScript += FixupLimitText(Limits2.Items[1].SubItems[0].Text) + ",";
				strScript += Limits2.Items[1].SubItems[1].Text + ",";
				dblLimit = Convert.ToDouble(Limits2.Items[1].SubItems[2].Text);
				if(Limits2.Items[1].SubItems[0].Text.Contains("C-Rate (C)"))
				{
					double dblCapacity = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text)/1000.0;
					dblLimit = dblLimit*dblCapacity;
				}
				if(Limits2.Items[1].SubItems[0].Text == "Charge(mC)" || Limits2.Items[1].SubItems[0].Text == "Capacity(mAh)")
				{
					dblLimit /= 1000.0;
					if(Limits2.Items[1].SubItems[0].Text == "Capacity(mAh)")
						dblLimit = dblLimit*3600;
				}
				strScript += ConvertNDStoEnglishCulture(dblLimit.ToString()) + ",";
				// Leave Cell ON and Accrue Q take effect only in this second call.
				strScript += CellProperties.Items[0].SubItems[1].Text + ",";
				strScript += CellProperties.Items[1].SubItems[1].Text + ",";
				strScript += EndPointProperties.Items[5].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[1].SubItems[1].Text;
				strScript += ")";

				return(strScript);
			}
		}
		/// <summary>
		/// Matches the two EDCStat calls in ActionScript and the Segments value that SaveToFile
		/// writes.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return(2);
		}
		#endregion

		#region Overrides
		
		/// <summary>
		/// hook in here to verify any limits or other actions to the
		/// listview's lb control
		/// </summary>
		/// <param name="strProperty">Name of the property that is being changed</param>
		/// <param name="lb">The listbox that is used to edit the item</param>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			// Choosing a Delta Q unit relabels every limit row in both lists whose quantity is a
			// charge or a capacity, so the limits use the same unit as Delta Q. Only the label
			// changes and the number in the value column is kept, so a limit of 5 Charge(mC)
			// becomes 5 Capacity(mAh).
			if(strProperty.Contains("Delta Q"))
			{
				string strUnits = lb.Text;
				if(strUnits == "Delta Q (mC)")
				{
					if(Limits.Items[0].SubItems[0].Text.Contains("Charge") 
						|| Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
						Limits.Items[0].SubItems[0].Text = "Charge(mC)";
					if(Limits.Items[1].SubItems[0].Text.Contains("Charge")
						|| Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
						Limits.Items[1].SubItems[0].Text = "Charge(mC)";
					if(Limits2.Items[0].SubItems[0].Text.Contains("Charge") 
						|| Limits2.Items[0].SubItems[0].Text.Contains("Capacity"))
						Limits2.Items[0].SubItems[0].Text = "Charge(mC)";
					if(Limits2.Items[1].SubItems[0].Text.Contains("Charge")
						|| Limits2.Items[1].SubItems[0].Text.Contains("Capacity"))
						Limits2.Items[1].SubItems[0].Text = "Charge(mC)";
				}
				else
				{
						if(Limits.Items[0].SubItems[0].Text.Contains("Charge") 
							|| Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
							Limits.Items[0].SubItems[0].Text = "Capacity(mAh)";
						if(Limits.Items[1].SubItems[0].Text.Contains("Charge")
							|| Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
							Limits.Items[1].SubItems[0].Text = "Capacity(mAh)";
						if(Limits2.Items[0].SubItems[0].Text.Contains("Charge") 
							|| Limits2.Items[0].SubItems[0].Text.Contains("Capacity"))
							Limits2.Items[0].SubItems[0].Text = "Capacity(mAh)";
						if(Limits2.Items[1].SubItems[0].Text.Contains("Charge")
							|| Limits2.Items[1].SubItems[0].Text.Contains("Capacity"))
							Limits2.Items[1].SubItems[0].Text = "Capacity(mAh)";
				}
			}
			else if(strProperty == Strings.CurrentRange)
			{
				// When the limits' name contains the tested model string, the ranges 200mA, 2A and
				// 20A force Differential electrometer mode and grey that row; any other range only
				// restores the row colour and keeps the mode already chosen.
				string strCurrentRange = lb.Text;
				if(InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					if(strCurrentRange == "200mA" || strCurrentRange == "2A" || strCurrentRange == "20A")
					{
						InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[3].ForeColor = Color.DimGray;
					}
					else
						InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
				}
			}
			else if(strProperty == "Voltage Range")
			{
				// VoltageRange is assigned before MinAppliedPotential and MaxAppliedPotential are
				// read. Then the applied potential (in V) and delta E (in mV, compared in V) are
				// clamped into that span. With a 6 V maximum, a delta E of 7000 mV is 7 V > 6 V
				// and is set to 6000.
				VoltageRange = lb.Text;
				double appliedPotential = Convert.ToDouble(EndPointProperties.Items[4].SubItems[1].Text);
				if (appliedPotential > MaxAppliedPotential)
					EndPointProperties.Items[4].SubItems[1].Text = MaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
				if (appliedPotential < MinAppliedPotential)
					EndPointProperties.Items[4].SubItems[1].Text = MinAppliedPotential.ToString(CultureInfo.CurrentCulture);

				double deltaE = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
				if (deltaE/1000.0 < MinAppliedPotential)
					ScanProperties.Items[3].SubItems[1].Text = (MinAppliedPotential*1000.0).ToString(CultureInfo.CurrentCulture);
				if (deltaE/1000.0 > MaxAppliedPotential)
					ScanProperties.Items[3].SubItems[1].Text = (MaxAppliedPotential*1000.0).ToString(CultureInfo.CurrentCulture);				
			}
		}

		/// <summary>
		/// Leaving the box for the row 0 unit, the direction row, or any property whose name
		/// contains "Current" (which also matches Current Range) reruns UpdateCrateUI. This shows
		/// or hides rows 1 to 3 and recomputes Applied I.
		/// </summary>
		protected override void ListBoxLostFocus(string strProperty, ListBox lb)
		{
			if(strProperty.Contains("C-Rate (C)") || strProperty.Contains("Current") || strProperty.Contains("Current ("))
			{
				UpdateCrateUI();
			}
		}

		private void MakeAnyCalculations()
		{
			double dblTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dblDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			double dblMaxTotalPoints = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);
			double dblDeltaE = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
			double dblDeltaI = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text);
			double dblDeltaq = Convert.ToDouble(ScanProperties.Items[5].SubItems[1].Text);
			// Delta resolution is capped so that time per point divided by it stays at least
			// MinStepWidth. With 1 s per point, resolution 10 and MinStepWidth 0.2, 0.1 < 0.2, so
			// the resolution drops to floor(1/0.2) = 5.
			if(dblMaxTotalPoints > 1)
			{
				if(dblTimePerPoint/dblMaxTotalPoints < InstrumentLimts.MinStepWidth)
				{
					dblMaxTotalPoints = Math.Floor(dblTimePerPoint/InstrumentLimts.MinStepWidth);
					ScanProperties.Items[2].SubItems[1].Text = dblMaxTotalPoints.ToString();
				}
			}
			if(dblMaxTotalPoints > 1 && (dblDeltaE > 0 || dblDeltaI > 0 || dblDeltaq > 0))
			{
				if(dblDeltaq > 0 || (dblDeltaE > 0 && dblDeltaI > 0))
				{
					// Convert.ToUInt64 rounds to the nearest integer, ties to even, and throws
					// OverflowException when the rounded result is negative or too large.
					ScanProperties.Items[6].SubItems[1].Text = Convert.ToUInt64(((dblDuration)/(dblTimePerPoint)+1)*2).ToString();
					ScanProperties.Items[7].SubItems[1].Text = Convert.ToUInt64(((dblDuration)/(dblTimePerPoint))*dblMaxTotalPoints*2).ToString();
				}
				else if(dblDeltaE > 0 || dblDeltaI > 0)
				{
					ScanProperties.Items[6].SubItems[1].Text = Convert.ToUInt64(((dblDuration)/(dblTimePerPoint))+1).ToString();
					ScanProperties.Items[7].SubItems[1].Text = Convert.ToUInt64(((dblDuration)/(dblTimePerPoint))*dblMaxTotalPoints).ToString();
				}
			}
			else
			{
				ScanProperties.Items[6].SubItems[1].Text = Convert.ToUInt64(((dblDuration)/(dblTimePerPoint))*2).ToString();
				ScanProperties.Items[7].SubItems[1].Text = ScanProperties.Items[6].SubItems[1].Text;
			}

			// Applied I (mA) is set from CalculateCrateCurrent in every mode and negated for
			// Discharging; outside C-rate mode UpdateCrateUI paints that row white on white.
			double dblCurrent = CalculateCrateCurrent()*1000.0;
			if(EndPointProperties.Items[1].SubItems[1].Text == "Discharging")
				dblCurrent *= -1;
			EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(dblCurrent.ToString());
		}

		/// <summary>
		/// hook in for sub classes to override so that they can determine
		/// if the current item is valid to make a negative number.  The subclass
		/// is doing the logic so that we dont need to pass in a string list of
		/// valid items each time.
		/// 
		/// The subclass is free to do any logic it wants to determine if the selected
		/// item should be displayed in red
		/// </summary>
		/// <param name="lviSelectedItem"># The selected item so the subclass can determine if the 
		/// Selected item should be a negative number</param>
		/// <param name="iSelSubItemIndex">Specifies the sub item that is being edited</param>
		/// <returns>bool; true if the item is allowed to have a negative value
		/// and false if the item should not be allowed to have a negative value</returns>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			// These rows must stay non-negative: C-rate, capacity, time per point, delta
			// resolution, delta E, delta I, delta Q and duration. Every other row may take a
			// negative value, including a set point in a current unit, the potential and the limit
			// values.
			if(lviSelectedItem.Text.Contains("C-Rate (C)")
				|| lviSelectedItem.Text == Strings.AbsoluteCapacity_mAh
				|| lviSelectedItem.Text == Strings.TimePerPointS
				|| lviSelectedItem.Text == Strings.DeltaResolution
				|| lviSelectedItem.Text == Strings.DeltaE_mV
				|| lviSelectedItem.Text == Strings.DeltaI_mA
				|| lviSelectedItem.Text.Contains("Delta Q")
				|| lviSelectedItem.Text == Strings.DurationS)
			return(false);

			return(true);
		}

		/// <summary>
		/// Hook into this function and do your checks as necessary to make sure the 
		/// strNewValue is in range or possible
		/// </summary>
		/// <param name="lviSelectedItem">The item that is being edited by the user</param>
		/// <param name="iSelSubItemIndex">the subitem index </param>
		/// <param name="strNewValue">the value the user entered</param>
		/// <returns>a bool wether the item should be accepted; return true to accept
		/// the value and false to reject the value</returns>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			// A value that fails to parse, or any exception from the checks or from
			// MakeAnyCalculations, lands in the catch and the value is accepted; only the explicit
			// range tests below reject a value.
			try
			{
				double dNewVal = Convert.ToDouble(strNewValue);
				// A set point whose label contains "Current (" is converted with the row 0 unit
				// before it is tested against MinAppliedCurrent and MaxAppliedCurrent.
				if(lviSelectedItem.Text.Contains("Current ("))
				{
					dNewVal = AdjustValueWithUnits(EndPointProperties.Items[0].Text,dNewVal);
					if(dNewVal > InstrumentLimts.MaxAppliedCurrent || dNewVal < InstrumentLimts.MinAppliedCurrent)
						return(false);
				}
				else if(lviSelectedItem.Text == Strings.PotentialV)
				{
					if(dNewVal > MaxAppliedPotential || dNewVal < MinAppliedPotential)
						return(false);
				}
				else if(lviSelectedItem.Text == Strings.DeltaResolution)
				{
					// Delta resolution must be a whole number and must keep time per point divided
					// by resolution at or above MinStepWidth. With 1 s per point and MinStepWidth
					// 0.2, 5 passes and 10 (giving 0.1) is rejected.
					if(dNewVal % 1 != 0)
						return(false);
					double TimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
					if(TimePerPoint/dNewVal < InstrumentLimts.MinStepWidth)
						return(false);
				}
				else if(lviSelectedItem.Text == Strings.DeltaE_mV)
				{
					if(dNewVal/1000.0 < MinAppliedPotential || dNewVal/1000.0 > MaxAppliedPotential)
						return(false);
				}
				else if(lviSelectedItem.Text == Strings.DeltaI_mA)
				{
					if(dNewVal/1000.0 > InstrumentLimts.MaxAppliedCurrent || dNewVal/1000.0 < InstrumentLimts.MinAppliedCurrent)
						return(false);
				}
				// Runs only after every test has passed, and it reads the lists, not strNewValue.
				MakeAnyCalculations();
			}
			catch(System.Exception)
			{
			}
			return(true);
		}

		/// <summary>
		/// Runs when an edit closes. Unlike CheckLimits it has no catch, so text that does not
		/// parse throws to the caller. It corrects values instead of rejecting them, then
		/// recomputes the derived rows.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dNewVal = Convert.ToDouble(strNewValue);
			// If C-rate × capacity exceeds MaxAppliedCurrent, the field just edited is solved back
			// to the limit and the other field is kept. With a 2 A maximum and 1000 mAh, a C-rate
			// of 5 (5 A) becomes 2 / 1 = 2. With C-rate 1, a capacity of 4000 mAh becomes 2 / 1 ×
			// 1000 = 2000.
			if(lviSelectedItem.Text == "C-Rate (C)" || lviSelectedItem.Text == Strings.AbsoluteCapacity_mAh)
			{
				double dblCurrent = CalculateCrateCurrent();
				double maxValue = 0;
				maxValue = InstrumentLimts.MaxAppliedCurrent;
				if(dblCurrent > maxValue)
				{
					double dblCRate = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
					double dblCapacity = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text)/1000.0;
					if(lviSelectedItem.Text == "C-Rate (C)")
					{
						dblCRate = maxValue/dblCapacity;
						EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(dblCRate.ToString());
					}
					else
					{	
						dblCapacity = maxValue/dblCRate*1000;
						EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(dblCapacity.ToString());
					}
				}
				//set the other item
			}
			else if(lviSelectedItem.Text == Strings.TimePerPointS)
			{
				// Time per point is raised to MinStepWidth, written with the "0.#########" format
				// so it shows up to nine decimals without exponent notation. Duration is then
				// raised to at least the time per point.
				if(dNewVal < InstrumentLimts.MinStepWidth)
				{
					dNewVal = InstrumentLimts.MinStepWidth;
					ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(InstrumentLimts.MinStepWidth.ToString("0.#########"));
				}
				double dD = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				if(dD < dNewVal)
				{
					ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(dNewVal.ToString());
				}
			}
			else if(lviSelectedItem.Text == Strings.DurationS)
			{
				// A duration shorter than the time per point is replaced by the time per point.
				double dT = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				if(dNewVal < dT)
				{
					ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(dT.ToString());
				}
			}

			//final thing, if we had a failed item, fire all the other checks that are 
			// inter dependent

			MakeAnyCalculations();
		}

		/// <summary>
		/// Fills the drop-down choices for the clicked cell, chosen by the list's Name (the strings
		/// set in InitializeComponent), the row index and, for some rows, m_iSelSubItemIndex. Rows
		/// and columns not handled here get no choices.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if(lv.Name == "EndPointProperties")
			{
				switch(lvi.Index)
				{
					// These are the labels the constructor tries as PAR keys for row 0: every
					// current unit, then "C-Rate (C)".
					case 0:
						//units
						foreach(String Unit in InstrumentLimts.CurrentUnits)
						{
							lb.Items.Add(Unit);
						}
						lb.Items.Add("C-Rate (C)");
						break;
					// The direction and versus rows offer choices only in their value columns (1
					// and 2 respectively).
					case 1:
						//cc value (pulse charge)
						if(m_iSelSubItemIndex == 1)
						{
							lb.Items.Add("Charging");
							lb.Items.Add("Discharging");
						} 
						else
						{
							break;
						}
						break;
					case 2:
						break;
					case 3:
						break;
					case 4:
						if(m_iSelSubItemIndex == 2)
						{
							lb.Items.Add("vs Ref");
							lb.Items.Add("vs OC");
							lb.Items.Add("vs Previous");
						}
						else
						{
							break;
						}
						break;
					case 5:
						if(m_iSelSubItemIndex == 1)
						{
							lb.Items.Add("No");
							lb.Items.Add("Yes");
						}
						else
						{
							break;
						}
						break;
				}
			}
			else if(lv.Name == "ScanProperties")
			{
				switch(lvi.Index)
				{
					// These are the two labels that ListBoxSelChange, ActionScript and the
					// constructor test for.
					case 5:
					{
						lb.Items.Add("Delta Q (mC)");
						lb.Items.Add("Delta Q (mAh)");
					}
					break;
				}
			}
			else if(lv.Name == "InstrumentProperties")
			{
				switch(lvi.Index)
				{
					case 0:
						foreach(string range in InstrumentLimts.CurrentRanges)
						{
							lb.Items.Add(range);
						}
						break;
					case 1:
						foreach(string range in InstrumentLimts.VoltageRanges)
						{
							lb.Items.Add(range);
						}
						break;
					case 2:
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						break;
					case 3:
						lb.Items.Add("Single Ended");
						lb.Items.Add("Differential");
						break;
					// The three filter rows share one choice list.
					case 4:
					case 5:
					case 6:
						foreach(string filter in InstrumentLimts.Filters)
						{
							lb.Items.Add(filter);
						}
						break;
					case 7:
						foreach(string key in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(key);
						}
						break;
					case 8:
						foreach(string key in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(key);
						}
						break;
				}
			}
			else if(lv.Name == "Limits" || lv.Name == "Limits2")
			{
				// For the limit lists the choice depends on the column. Column 0 lists quantities:
				// C-Rate appears only for Limits2, since only the PSTAT part of ActionScript
				// converts it, and Charge(mC) or Capacity(mAh) follows the Delta Q unit, as
				// ListBoxSelChange does. Column 1 lists the comparison.
				switch(m_iSelSubItemIndex)
				{
					case 0:
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						if(lv.Name == "Limits2")
							lb.Items.Add("C-Rate (C)");
						lb.Items.Add("Potential(V)");
						if(ScanProperties.Items[5].SubItems[0].Text == "Delta Q (mC)")
							lb.Items.Add("Charge(mC)");
						else
							lb.Items.Add("Capacity(mAh)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("E2 Potential(V)");
						break;
					case 1:
						lb.Items.Add("<");
						lb.Items.Add(">");
						break;
				}
			}
			else if(lv.Name == "CellProperties")
			{
				switch(lvi.Index)
				{
					case 0:
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1:
						lb.Items.Add("External");
						// Internal is offered only when the instrument supports an internal cell.
						if(InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
				}
			}
		}

		/// <summary>
		/// Return the name of the action in English
		/// This string gets stored in the device definition
		/// files and then translated when read in
		/// </summary>
		public override string ActionName { get{return("CC-CV");} }

		/// <summary>
		/// Implement this propety to specify to the base class
		/// whether an experiment is currently in progress
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				// Editing is enabled only when no acquisition is running and
				// Administration.CanModifyProperties() allows it; otherwise the whole control is
				// disabled.
				if(value == false && Administration.CanModifyProperties())
					Enabled = true;
				else
					Enabled = false;
			}
		}
		#endregion

		#region Virtual Methods
		/// <summary>
		/// Implementation of the virtual function to allow us to allow
		/// the user to switch between basic and advanced modes
		/// </summary>
		/// <param name="bEnable">true to enable advanced mode</param>
		public override void Advanced(bool bEnable)
		{
			// EndPointProperties and ScanProperties stay visible in both modes; only the
			// instrument, limit and cell lists are toggled.
			if(bEnable)
			{
				//show the advanced options
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				Limits2.Visible = true;
				CellProperties.Visible = true;
			}
			else
			{
				InstrumentProperties.Visible = false;
				Limits.Visible = false;
				Limits2.Visible = false;
				CellProperties.Visible = false;
			}
		}
		
		/// <summary>
		/// Implement this function to save your action parameters to a file
		/// for later retreival
		/// </summary>
		/// <param name="iIndex">the index within the file</param>
		/// <param name="PARFile">the PARFile file to save to</param>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			// Selects the section named "Action" plus the index; if setting Tag throws, the
			// section is added and then selected.
			try
			{
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(System.Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name",ActionName);
			PARFile.SetKeyValue("ParentNode",m_strParentNode);
			// Segments is 2, matching the two EDCStat calls in ActionScript.
			PARFile.SetKeyValue("Segments","2");

			// As in the constructor, Strings.Culture is switched to en-US so the keys written are
			// the English ones the constructor reads, and numeric values go through
			// ConvertNDStoEnglishCulture; the culture is restored at the end.
			CultureInfo ciCurr = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// Row 0 is saved under its own label, "C-Rate (C)" or a current unit, which are
			// exactly the keys the constructor tries; ScanProperties row 5 is likewise saved under
			// its Delta Q label.
			PARFile.SetKeyValue(EndPointProperties.Items[0].Text,ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.Current,EndPointProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.AbsoluteCapacity_mAh,ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.AppliedI_mA,ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Value,ConvertNDStoEnglishCulture(EndPointProperties.Items[4].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Versus,EndPointProperties.Items[4].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.AccrueQ,EndPointProperties.Items[5].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.TimePerPointS,ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.DurationS,ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.DeltaResolution,ScanProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.DeltaE_mV,ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.DeltaI_mA,ConvertNDStoEnglishCulture(ScanProperties.Items[4].SubItems[1].Text));
			PARFile.SetKeyValue(ScanProperties.Items[5].Text,ConvertNDStoEnglishCulture(ScanProperties.Items[5].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.MinTotalPoints,ScanProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.MaxTotalPoints,ScanProperties.Items[7].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.CurrentRange,InstrumentProperties.Items[0].SubItems[1].Text);
			// The voltage range uses the literal key "VoltageRange" rather than a Strings entry,
			// and the constructor reads it under the same literal.
			PARFile.SetKeyValue("VoltageRange",InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.AcquisitionMode,InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode,InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter,InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter,InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter,InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit,InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit,InstrumentProperties.Items[8].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.LeaveCellON,CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse,CellProperties.Items[1].SubItems[1].Text);

			// Limits is saved before Limits2, the order in which the constructor loads them.
			SaveCommonLimits(Limits,PARFile);
			SaveCommonLimits(Limits2,PARFile);
			PowerSTAT.Languages.Strings.Culture = ciCurr;

		}

		/// <summary>
		/// Implement this function to return a string of all the parameters for this
		/// action for later display
		/// </summary>
		public override string GetParameters()
		{
			// Produces a readable summary: the action name, then one indented "label = value" line
			// per step row, with the potential row also showing its reference, followed by the
			// base-class summaries of the other lists.
			string ret = ActionName + ":\n";
			ret += "  " + EndPointProperties.Items[0].SubItems[0].Text + " = " + EndPointProperties.Items[0].SubItems[1].Text + "\n";
			ret += "  " + EndPointProperties.Items[1].SubItems[0].Text + " = " + EndPointProperties.Items[1].SubItems[1].Text + "\n";
			ret += "  " + EndPointProperties.Items[2].SubItems[0].Text + " = " + EndPointProperties.Items[2].SubItems[1].Text + "\n";
			ret += "  " + EndPointProperties.Items[3].SubItems[0].Text + " = " + EndPointProperties.Items[3].SubItems[1].Text + "\n";
			ret += "  " + EndPointProperties.Items[4].SubItems[0].Text + " = " + EndPointProperties.Items[4].SubItems[1].Text + " " + EndPointProperties.Items[4].SubItems[2].Text + "\n";
			ret += "  " + EndPointProperties.Items[5].SubItems[0].Text + " = " + EndPointProperties.Items[5].SubItems[1].Text + "\n";

			ret += GetCommonParameters(ScanProperties);
			ret += GetCommonParameters(InstrumentProperties);
			ret += GetCommonParameters(CellProperties);
			ret += GetCommonParameters(Limits);
			ret += GetCommonParameters(Limits2);
			return(ret);
		}

		#endregion

		protected override void Edit_Leave(object sender, System.EventArgs e)
		{
			// Adds nothing to the base handler.
			base.Edit_Leave (sender, e);
		}

		/// <summary>
		/// Allow the action UI to update it's display based on how the parent device changed
		/// its current properties
		/// </summary>
		public override void UpdateProperties()
		{
			// The colours of rows 0 and 3 are reset first so an earlier greyed state does not
			// persist; the checks below grey them again where the device still forces their
			// values.
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;

			// With DefinedBoosterInfo set, the values of rows 0 and 3 are overwritten, not just
			// greyed.
			if(m_ParentDevice.DefinedBoosterInfo != null)
			{
				//for some unknown reason (they want it this way) the PMC splitter only
				// allows a differential setup and a single range
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}
			// A single electrometer option is forced into row 3; this runs after the booster
			// branch, so it overrides "Differential".
			if(InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}

			// A null VoltageRanges greys the voltage range row, and a non-null one restores the
			// normal colours.
			if(InstrumentLimts.VoltageRanges == null)
			{
				InstrumentProperties.Items[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = Color.DimGray;
			}
			else
			{
				InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = SystemColors.WindowText;
			}
		}
		#region private
		/// <summary>
		/// Shows or hides the C-rate rows 1 to 3 according to the row 0 label. In C-rate mode, rows
		/// 1 and 2 take the Tag values InitializeComponent gave them and the colours of row 0, and
		/// row 3 is shown greyed with the computed current.
		/// </summary>
		protected void UpdateCrateUI()
		{
			if(EndPointProperties.Items[0].SubItems[0].Text == "C-Rate (C)")
			{
				// A value containing "-" is reset to "0", since CanBeNegative forbids a negative
				// C-rate.
				if(EndPointProperties.Items[0].SubItems[1].Text.Contains("-"))
					EndPointProperties.Items[0].SubItems[1].Text = "0";
				EndPointProperties.Items[1].Tag = "0~2";
				EndPointProperties.Items[1].SubItems[0].ForeColor = EndPointProperties.Items[0].SubItems[0].ForeColor;
				EndPointProperties.Items[1].SubItems[0].BackColor = EndPointProperties.Items[0].SubItems[0].BackColor;
				EndPointProperties.Items[1].SubItems[1].ForeColor = EndPointProperties.Items[0].SubItems[0].ForeColor;
				EndPointProperties.Items[1].SubItems[1].BackColor = EndPointProperties.Items[0].SubItems[0].BackColor;
		
				EndPointProperties.Items[2].Tag = "0~1";
				EndPointProperties.Items[2].SubItems[0].ForeColor = EndPointProperties.Items[0].SubItems[0].ForeColor;
				EndPointProperties.Items[2].SubItems[0].BackColor = EndPointProperties.Items[0].SubItems[0].BackColor;
				EndPointProperties.Items[2].SubItems[1].ForeColor = EndPointProperties.Items[0].SubItems[1].ForeColor;
				EndPointProperties.Items[2].SubItems[1].BackColor = EndPointProperties.Items[0].SubItems[1].BackColor;

				EndPointProperties.Items[3].SubItems[0].ForeColor = Color.DimGray;
				EndPointProperties.Items[3].SubItems[0].BackColor = Color.White;
				EndPointProperties.Items[3].SubItems[1].ForeColor = Color.DimGray;
				EndPointProperties.Items[3].SubItems[1].BackColor = Color.White;

				// Applied I (mA) is C-rate × capacity in Ah × 1000, negated when Discharging: 0.5
				// C with 2000 mAh shows 1000, or -1000 when discharging.
				double dblCurrent = CalculateCrateCurrent()*1000.0;
				if(EndPointProperties.Items[1].SubItems[1].Text == "Discharging")
					dblCurrent *= -1;
				EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(dblCurrent.ToString());
			}
			else
			{
				EndPointProperties.Items[1].Tag = "0~0";
				EndPointProperties.Items[1].SubItems[0].ForeColor = Color.White;
				EndPointProperties.Items[1].SubItems[0].BackColor = Color.White;
				EndPointProperties.Items[1].SubItems[1].ForeColor = Color.White;
				EndPointProperties.Items[1].SubItems[1].BackColor = Color.White;

				EndPointProperties.Items[2].Tag = "0~0";
				EndPointProperties.Items[2].SubItems[0].ForeColor = Color.White;
				EndPointProperties.Items[2].SubItems[0].BackColor = Color.White;
				EndPointProperties.Items[2].SubItems[1].ForeColor = Color.White;
				EndPointProperties.Items[2].SubItems[1].BackColor = Color.White;

				EndPointProperties.Items[3].SubItems[0].ForeColor = Color.White;
				EndPointProperties.Items[3].SubItems[0].BackColor = Color.White;
				EndPointProperties.Items[3].SubItems[1].ForeColor = Color.White;
				EndPointProperties.Items[3].SubItems[1].BackColor = Color.White;
			}
		}

		/// <summary>
		/// Returns the C-rate current in amps: the row 0 value times the row 2 capacity converted
		/// from mAh to Ah, so 0.5 C with 2000 mAh gives 0.5 × 2 = 1 A. It reads row 0 whatever its
		/// label, and throws if either cell does not parse in the current culture.
		/// </summary>
		private double CalculateCrateCurrent()
		{
			double dblCRate = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double dblCapacity = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text)/1000.0;
			double dblCurrent = dblCRate*dblCapacity;
			return(dblCurrent);
		}
		#endregion
	}
}
