/*
 * Presents the settings of a cyclic polarization step as five ListViews and turns them into a PAR
 * file section and an instrument script. The constructor fills the rows from a PAR file while
 * Strings.Culture is held at en-US, then rewrites the decimal cells in the user's number format;
 * SaveToFile reverses this under the same culture switch, so the keys and number format written
 * match those read. Every row is addressed by a fixed index, so the item order built in
 * InitializeComponent must match the indices used in every method. Edits pass through the
 * overridden CheckLimits, CheckLimitsOnEditLeave, ListBoxSelChange and LoadListBox hooks, which
 * bound or clamp values and recompute the scan rate and total points. ActionScript builds the
 * script text and sets iScriptParts, which GetNumberOfInternalScriptParts then reports.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// Action UI for the cyclic polarization experiment.
	/// </summary>
	public class ActionUICyclicPolarization : PowerSTAT.ActionUI
	{
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		///<summary>
		/// Required designer variable.
		///</summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Rows: 0 initial, 1 vertex and 2 final potential; columns are the label, the value in
		/// volts and the Versus reference.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ListView InstrumentProperties;
		/// <summary>
		/// Rows 0 step height (mV) and 1 step time (s) are entered by the user; row 2 scan rate and
		/// row 3 total points are derived by MakeAnyCalculations.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		/// <summary>
		/// Rows: 0 Leave Cell ON, 1 Cell to Use.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		/// <summary>
		/// Rows: 0 Threshold Enabled/Disabled, 1 start level (V), 2 threshold current (mA).
		/// </summary>
		private System.Windows.Forms.ListView ThresholdProperties;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		/// <summary>
		/// Number of command parts in the last script built by ActionScript; it stays 0 until that
		/// property is first read.
		/// </summary>
		private int iScriptParts = 0;
		/// <summary>
		/// Order matters here: device defaults are written before the file is read so file values
		/// can replace them, decimal cells are converted to the user's format only after the
		/// culture is restored, and the device greying runs last so it overrides the file, e.g. a
		/// PMC-200 shows iR Compensation as "Disabled" even when the file says "Enabled".
		/// </summary>
		public ActionUICyclicPolarization(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
			: base(_Device, limits, strParentNode, PARFile)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Item labels become localized text here. CheckLimits, ListBoxSelChange and
			// CanBeNegative compare a row's Text with Strings members, so this must run before any
			// edit.
			LocalLanguageSupport();

			//Temporarily put the Locale to EN-US (English) so the initialization of the ActionUI would succeed regardless of the user locale,
			//and in this way read all the properties regardless of the locale, as a decimal number may have different format depending on the locale
			//after that, the locate will be restored, so the application would use locale defined by the user.
			System.Globalization.CultureInfo culture = PowerSTAT.Languages.Strings.Culture;
			// While this holds, the Strings members used as keys below resolve to their English
			// text, the same names SaveToFile writes under the same switch.
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			
			//Initialize the Action UI with the information in the PAR File.
			try
			{
				//Set the filter and bandwidth limit defaults for a PMC-200
				if(m_ParentDevice.PMC200)
				{
					// The PMC-200 defaults are written before the file is read. The filter reads below
					// are skipped for it, as it offers only its default filter; a bandwidth value present
					// in the file still overrides its default.
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[8].SubItems[1].Text = limits.BandwidthLimits[4];
				}
				//Single Ended by default with BRILAVEL4000
				if(limits.Name.Contains("BRILAVEL4000")) //BRILAVEL4000
				{
					// Only a default: the Electrometer Mode read further down replaces it when the
					// file holds that key.
					InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
				}
				//Set the high bandwidth limit default to High Speed if its a BRILAVEL4000 
				if(limits.Name.Contains("BRILAVEL4000")&& PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
				{
					// The PAR object itself is changed, so the Bandwidth Limit read further down
					// shows "High Speed" instead of "1MHz".
					PARFile.SetKeyValue(Strings.BandwidthLimit,"High Speed");
				}
				// Any key that is missing or unreadable throws out of this whole block, so every
				// row after the failing read keeps its designer or device default; only the reads
				// wrapped in their own try are optional.
				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus);
				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.VertexPotentialV + "," + Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.VertexPotentialV + "," + Strings.Versus);
				EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Value);
				EndPointProperties.Items[2].SubItems[2].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus);
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StepHeightMV);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StepTimeS);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ScanRateMVS);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TotalPoints);
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CurrentRange);
				//The key 'VoltageRange' does not existed in earlier versions of VersaSTAT, so it may throw an
				//exception while reading it back
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception){}
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.AcquisitionMode);
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);				
				// Devices other than the PMC-200 load all three filters from the file; only E2
				// Filter may be absent without stopping the rest of the reads.
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EFilter);
				try
				{
					InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.E2Filter);
				}
				catch(Exception){}
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IFilter);
				}
				try
				{
					// A file without this key leaves the designer value "Fast".
					InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue("I/E Stability");
				}
				catch(Exception){}
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);
				InstrumentProperties.Items[10].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);
				ThresholdProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.Threshold);
				ThresholdProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.StartLevelV);
				ThresholdProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ThresholdMA);				
				// Read last, so a file lacking this key loses only this row; every row above is
				// already filled.
				InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);
			}
			//Occurs when the PAR is invalid or corrupted
			catch(Exception){}
		
			//Restore the application Locale back to the User Locale.
			PowerSTAT.Languages.Strings.Culture = culture;

			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
			ThresholdProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ThresholdProperties.Items[1].SubItems[1].Text);
			ThresholdProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ThresholdProperties.Items[2].SubItems[1].Text);

			//For PMC200 IR Compensation is always off and this property can't be changed
			if(m_ParentDevice.PMC200)
			{
				InstrumentProperties.Items[10].ForeColor = Color.DimGray;
				InstrumentProperties.Items[10].SubItems[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[10].SubItems[1].Text = "Disabled";
			}

			//See if this device supports 6Wire Measurement
			if(!m_ParentDevice.Has6WireMeasurement)
			{
				// Without 6-wire support the E2 Filter row is only greyed; its value is still
				// written into the script and the file.
				InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
			}
			
			//Action ID
 			ActionId = VersaStatCommonDefinitions.ACTIONID.CYCLICPOLARIZATION;

			//Only adding properties that changes in the tree to the capabilities...
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ThresholdProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			
		}
		
		/// <summary>
		/// Languages Localized Support
		/// </summary>
		private void LocalLanguageSupport()
		{
			// Rows 1 (Voltage Range) and 7 (I/E Stability) keep their designer labels;
			// ListBoxSelChange compares against the literal "Voltage Range", which matches that
			// untranslated label.
			EndPointProperties.Columns[0].Text = Strings.EndpointProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Items[0].Text = Strings.InitialPotentialV;
			EndPointProperties.Items[1].Text = Strings.VertexPotentialV;
			EndPointProperties.Items[2].Text = Strings.FinalPotentialV;
			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.StepHeightMV;
			ScanProperties.Items[1].Text = Strings.StepTimeS;
			ScanProperties.Items[2].Text = Strings.ScanRateMVS;
			ScanProperties.Items[3].Text = Strings.TotalPoints;
			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Strings.AcquisitionMode;
			InstrumentProperties.Items[3].Text = Strings.ElectrometerMode;				
			InstrumentProperties.Items[4].Text = Strings.EFilter;
			InstrumentProperties.Items[5].Text = Strings.E2Filter;
			InstrumentProperties.Items[6].Text = Strings.IFilter;
			InstrumentProperties.Items[8].Text = Strings.BandwidthLimit;
			InstrumentProperties.Items[9].Text = Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[10].Text = Strings.IRCompensation;
			ThresholdProperties.Columns[0].Text = Strings.ThresholdProperties;
			ThresholdProperties.Columns[1].Text = Strings.Value;
			ThresholdProperties.Items[0].Text = Strings.Threshold;
			ThresholdProperties.Items[1].Text = Strings.StartLevelV;
			ThresholdProperties.Items[2].Text = Strings.ThresholdMA;
			CellProperties.Columns[0].Text = Strings.CellProperties;
			CellProperties.Columns[1].Text = Strings.Value;
			CellProperties.Items[0].Text = Strings.LeaveCellON;
			CellProperties.Items[1].Text = Strings.CellToUse;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components stays null unless designer code creates it, hence the check; the
			// ListViews sit in Controls and are disposed with the control by base.Dispose.
			if( disposing )
			{
				if (components != null)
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
			System.Windows.Forms.ListViewItem listViewItem1 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					   new ListViewItem.ListViewSubItem(null, "Current Range"),
																					   new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					   new ListViewItem.ListViewSubItem(null, "Voltage Range"),
																					   new ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					   new ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
																					   new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					   new ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																					   new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					   new ListViewItem.ListViewSubItem(null, "E Filter"),
																					   new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem8 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					   new ListViewItem.ListViewSubItem(null, "E2 Filter"),
																					   new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem10 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "I Filter"),
																					new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "I/E Stability"),
																					new ListViewItem.ListViewSubItem(null, "Fast", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																					new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																					new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem17 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "iR Compensation"),
																					new ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem26 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
																					new ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
			System.Windows.Forms.ListViewItem listViewItem27 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Step Time (s)"),
																					new ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
			System.Windows.Forms.ListViewItem listViewItem28 = new ListViewItem(new string[] {
																				 "Scan Rate (mV/s)",
																				 "1"}, -1, Color.DimGray, Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem29 = new ListViewItem(new string[] {
																				 "Total Points",
																				 "2501"}, -1, Color.DimGray, Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem30 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
																					new ListViewItem.ListViewSubItem(null, "-0.1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
																					new ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem31 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Vertex Potential (V)"),
																					new ListViewItem.ListViewSubItem(null, "1.2", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
																					new ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem32 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
																					new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
																					new ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem33 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																					new ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem34 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Cell to Use"),
																					new ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem36 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Threshold"),
																					new ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline))}, -1);
			System.Windows.Forms.ListViewItem listViewItem37 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Start Level (V)"),
																					new ListViewItem.ListViewSubItem(null, "0.2", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
			System.Windows.Forms.ListViewItem listViewItem38 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																					new ListViewItem.ListViewSubItem(null, "Threshold (mA)"),
																					new ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.ScanProperties = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.EndPointProperties = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.ThresholdProperties = new System.Windows.Forms.ListView();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// InstrumentProperties
			// 
			this.InstrumentProperties.AutoArrange = false;
			this.InstrumentProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																													 this.columnHeader8,
																																													 this.columnHeader9});
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.InstrumentProperties.FullRowSelect = true;
			this.InstrumentProperties.GridLines = true;
			this.InstrumentProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.InstrumentProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem1.Tag = "0~2";
			listViewItem1.UseItemStyleForSubItems = false;
			listViewItem2.Tag = "0~2";
			listViewItem2.UseItemStyleForSubItems = false;
			listViewItem4.Tag = "0~2";
			listViewItem4.UseItemStyleForSubItems = false;
			listViewItem5.Tag = "0~2";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem8.Tag = "0~2";
			listViewItem8.UseItemStyleForSubItems = false;
			listViewItem10.Tag = "0~2";
			listViewItem10.UseItemStyleForSubItems = false;
			listViewItem13.Tag = "0~2";
			listViewItem13.UseItemStyleForSubItems = false;
			listViewItem14.Tag = "0~2";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~2";
			listViewItem15.UseItemStyleForSubItems = false;
			listViewItem17.Tag = "0~2";
			listViewItem17.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																																 listViewItem1,
																																 listViewItem2,
																																 listViewItem4,
																																 listViewItem5,
																																 listViewItem7,
																																 listViewItem8,
																																 listViewItem10,
																																 listViewItem13,
																																 listViewItem14,
																																 listViewItem15,
																																 listViewItem17});
			this.InstrumentProperties.Location = new System.Drawing.Point(374, 0);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(193, 218);
			this.InstrumentProperties.TabIndex = 12;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);

			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Instrument Properties";
			this.columnHeader8.Width = 117;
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
			this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.ScanProperties.FullRowSelect = true;
			this.ScanProperties.GridLines = true;
			this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem26.Tag = "0~1";
			listViewItem26.UseItemStyleForSubItems = false;
			listViewItem27.Tag = "0~1";
			listViewItem27.UseItemStyleForSubItems = false;
			listViewItem28.Tag = "0~0";
			listViewItem29.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																																		listViewItem26,
																																		listViewItem27,
																																		listViewItem28,
																																		listViewItem29});
			this.ScanProperties.Location = new System.Drawing.Point(0, 84);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(200, 93);
			this.ScanProperties.TabIndex = 11;
			this.ScanProperties.TabStop = false;
			this.ScanProperties.UseCompatibleStateImageBehavior = false;
			this.ScanProperties.View = System.Windows.Forms.View.Details;
			this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
			this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);

			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Scan Properties";
			this.columnHeader6.Width = 119;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Value";
			this.columnHeader7.Width = 83;
			// 
			// EndPointProperties
			// 
			this.EndPointProperties.AutoArrange = false;
			this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																												 this.columnHeader1,
																																												 this.columnHeader2,
																																												 this.columnHeader3});
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem30.Tag = "0~1~2";
			listViewItem30.UseItemStyleForSubItems = false;
			listViewItem31.Tag = "0~1~2";
			listViewItem31.UseItemStyleForSubItems = false;
			listViewItem32.Tag = "0~1~2";
			listViewItem32.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																																				 listViewItem30,
																																				 listViewItem31,
																																				 listViewItem32});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(200, 78);
			this.EndPointProperties.TabIndex = 10;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Endpoint Properties";
			this.columnHeader1.Width = 104;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 49;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 51;
			// 
			// CellProperties
			// 
			this.CellProperties.AutoArrange = false;
			this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																											 this.columnHeader14,
																																											 this.columnHeader16});
			this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.CellProperties.FullRowSelect = true;
			this.CellProperties.GridLines = true;
			this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem33.Tag = "0~2";
			listViewItem33.UseItemStyleForSubItems = false;
			listViewItem34.Tag = "0~2";
			listViewItem34.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																																		listViewItem33,
																																		listViewItem34});
			this.CellProperties.Location = new System.Drawing.Point(202, 84);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(170, 62);
			this.CellProperties.TabIndex = 22;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
			this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
			this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);

			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 110;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 69;
			// 
			// ThresholdProperties
			// 
			this.ThresholdProperties.AutoArrange = false;
			this.ThresholdProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																													 this.columnHeader4,
																																													 this.columnHeader5});
			this.ThresholdProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.ThresholdProperties.FullRowSelect = true;
			this.ThresholdProperties.GridLines = true;
			this.ThresholdProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem36.Tag = "0~2";
			listViewItem36.UseItemStyleForSubItems = false;
			listViewItem37.Tag = "0~1";
			listViewItem37.UseItemStyleForSubItems = false;
			listViewItem38.Tag = "0~1";
			listViewItem38.UseItemStyleForSubItems = false;
			this.ThresholdProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																																				 listViewItem36,
																																				 listViewItem37,
																																				 listViewItem38});
			this.ThresholdProperties.Location = new System.Drawing.Point(202, 0);
			this.ThresholdProperties.MultiSelect = false;
			this.ThresholdProperties.Name = "ThresholdProperties";
			this.ThresholdProperties.Scrollable = false;
			this.ThresholdProperties.Size = new System.Drawing.Size(170, 78);
			this.ThresholdProperties.TabIndex = 23;
			this.ThresholdProperties.TabStop = false;
			this.ThresholdProperties.UseCompatibleStateImageBehavior = false;
			this.ThresholdProperties.View = System.Windows.Forms.View.Details;
			this.ThresholdProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ThresholdProperties_MouseDown);
			this.ThresholdProperties.Click += new System.EventHandler(this.ThresholdProperties_Click);

			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Threshold Properties";
			this.columnHeader4.Width = 111;
			// 
			//columnHeader5
			// 
			this.columnHeader5.Text = "Value";
			this.columnHeader5.Width = 64;
			// 
			// ActionUICyclicPolarization
			// 
			this.Controls.Add(this.ThresholdProperties);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Name = "ActionUICyclicPolarization";
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Each list's Click forwards to the shared HandleClick; the paired MouseDown handlers
		/// store the press position first, since WinForms raises MouseDown before Click.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}
		/// <summary>
		/// Every list's MouseDown writes the same m_iX and m_iY fields, so they always hold the
		/// most recent press, whichever list it hit.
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
		private void ThresholdProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}
		private void ThresholdProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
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
        /// Fits each list to its rows: the height becomes the bottom of its last row plus 5 pixels,
        /// e.g. a last row ending at 73 gives 78. Every list must hold at least one row, or
        /// Items[Count - 1] throws.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
            InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
            // Placed 5 pixels below the endpoint list, which must already have its new height, so
            // that list is resized before this move.
            ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
            ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
            ThresholdProperties.Size = new Size(ThresholdProperties.Width, ThresholdProperties.Items[ThresholdProperties.Items.Count - 1].Bounds.Bottom + 5);
            // Same stacking: Cell goes 5 pixels under the threshold list, which is resized on the
            // line above.
            CellProperties.Location = new Point(CellProperties.Location.X, ThresholdProperties.Bottom + 5);
            CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        public override int[] DefaultGraphTypeIndex()
        {
            return new int[]{7};
        }

		/// <summary>
		/// Built fresh on each read, and iScriptParts is reset, so GetNumberOfInternalScriptParts
		/// matches the last text built. With iR Compensation "Enabled" an ACSTATC command and a
		/// TimeDly come first; two DCRamp_ commands always follow, giving 2 or 3 counted parts, as
		/// TimeDly is not counted. Each DCRamp_ carries the same 28 comma-separated fields in the
		/// same order, so a change to one ramp must be repeated in the others.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string strTemp = "";
				iScriptParts = 0;

				// Every ACSTATC argument is a constant except the cell, which follows Cell to Use
				// like the ramps do.
				if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
				{
					strTemp += "ACSTATC(";iScriptParts++;
					strTemp += "0.010,";
					strTemp += "0,";
					strTemp += "vs OC,";
					strTemp += "IRDET,";
					strTemp += "PSTAT,";
					strTemp += "AUTO,";
					strTemp += "AUTO,";
					strTemp += CellProperties.Items[1].SubItems[1].Text + ",";
					strTemp += "YES,";
					strTemp += "1000,";
					strTemp += "1000,";
					strTemp += "Linear,";
					strTemp += "1,";
					strTemp += "0,";
					strTemp += "1,";
					strTemp += "AUTO,";
					strTemp += "AUTO,";
					strTemp += "+/-6V,";
					strTemp += "Disabled)";
					strTemp += "TimeDly(0,1,IR Determination)";
				}
				// Threshold off: the first ramp runs from initial to vertex with both stop
				// conditions set to None; the second starts one step past the vertex toward the
				// final potential and ends at the final potential.
				if(ThresholdProperties.Items[0].SubItems[1].Text == "Disabled")
				{
					strTemp += "DCRamp_(";iScriptParts++;
					// Each potential is parsed in the user's format, divided by
					// AppliedVoltageScaleFactor, multiplied by VoltagePolarityMultiplier and
					// written in English format, e.g. -0.1 V with factor 1 and multiplier -1 gives
					// "0.1".
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strTemp += EndPointProperties.Items[0].SubItems[2].Text + ",";
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strTemp += EndPointProperties.Items[1].SubItems[2].Text + ",";
					// Step Height is entered in mV and divided by 1000 into volts, e.g. 1 mV gives
					// 0.001 before scaling.
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strTemp += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
					// iR compensation forces DYNAMIC acquisition; otherwise Auto is sent as
					// AVERAGE and any other mode as its list text.
					if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
						strTemp += "DYNAMIC,";
					else
					{
						if(InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
							strTemp += "AVERAGE,";
						else
							strTemp += InstrumentProperties.Items[2].SubItems[1].Text + ",";
					}
					strTemp += "PSTAT,";
					strTemp += "None,";
					strTemp += "<,";
					strTemp += "0,";
					strTemp += "None,";
					strTemp += "<,";
					strTemp += "0,";
					strTemp += InstrumentProperties.Items[0].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[3].SubItems[1].Text + ",";
					// Each filter set to Auto is sent as 10HZ; any other choice is passed as its
					// list text. The same rule repeats for every ramp.
					if(InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[4].SubItems[1].Text + ",";

					if(InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[5].SubItems[1].Text + ",";

					if(InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[6].SubItems[1].Text + ",";

					strTemp += InstrumentProperties.Items[10].SubItems[1].Text + ",";
					strTemp += "0,";
					if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
						strTemp += "Yes,";
					else
						strTemp += "No,";
					strTemp += CellProperties.Items[1].SubItems[1].Text + ",";
					// The first ramp always sends Yes in the field where the last ramp sends the
					// user's Leave Cell ON choice.
					strTemp += "Yes,";
					strTemp += InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[9].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[7].SubItems[1].Text + ")";

					strTemp += "DCRamp_(";iScriptParts++;
					// The start is one step past the vertex, moving toward the final potential.
					// E.g. vertex 1.2, final 0, step 1 mV, factor and multiplier 1: 1.2 is not
					// below 0, so the start is 1.2 - 0.001 = 1.199.
					Double doubleTemp = (((System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier);
					Double doubletempFinal = (((System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier);
					if(doubleTemp < doubletempFinal)
						doubleTemp = doubleTemp + (System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000);
					else
						doubleTemp = doubleTemp - (System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000);
					strTemp += ConvertNDStoEnglishCulture(doubleTemp.ToString())+ ",";
					// The Versus field after the start repeats the vertex's choice, since the
					// start value is derived from the vertex.
					strTemp += EndPointProperties.Items[1].SubItems[2].Text + ",";
					// The final potential gets the same scale factor and polarity as the other
					// potentials.
					strTemp += ConvertNDStoEnglishCulture(doubletempFinal.ToString()) + ",";
					strTemp += EndPointProperties.Items[2].SubItems[2].Text + ",";
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString())
                        + ",";
					strTemp += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
					if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
						strTemp += "DYNAMIC,";
					else
					{
						if(InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
							strTemp += "AVERAGE,";
						else
							strTemp += InstrumentProperties.Items[2].SubItems[1].Text + ",";
					}
					strTemp += "PSTAT,";
					strTemp += "None,";
					strTemp += "<,";
					strTemp += "0,";
					strTemp += "None,";
					strTemp += "<,";
					strTemp += "0,";
					strTemp += InstrumentProperties.Items[0].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[3].SubItems[1].Text + ",";
					if(InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[4].SubItems[1].Text + ",";

					if(InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[5].SubItems[1].Text + ",";

					if(InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[6].SubItems[1].Text + ",";

					strTemp += InstrumentProperties.Items[10].SubItems[1].Text + ",";
					strTemp += "0,";
					if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
						strTemp += "Yes,";
					else
						strTemp += "No,";
					strTemp += CellProperties.Items[1].SubItems[1].Text + ",";
					strTemp += CellProperties.Items[0].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[9].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[7].SubItems[1].Text + ")";
				}
				else
				{
					// Threshold on: the first ramp runs from initial to vertex with two stop
					// conditions, Current above the threshold and CP below the start level; the
					// second ramp starts at 0 vs Previous and runs to the final potential.
					strTemp += "DCRamp_(";iScriptParts++;
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strTemp += EndPointProperties.Items[0].SubItems[2].Text + ",";
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strTemp += EndPointProperties.Items[1].SubItems[2].Text + ",";
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strTemp += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
					if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
						strTemp += "DYNAMIC,";
					else
					{
						if(InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
							strTemp += "AVERAGE,";
						else
							strTemp += InstrumentProperties.Items[2].SubItems[1].Text + ",";
					}
					strTemp += "PSTAT,";
					strTemp += "Current,";
					strTemp += ">,";
					// Threshold is entered in mA and sent in amps, e.g. 1 mA becomes 0.001; Start
					// Level gets no scaling, only conversion to English format.
					strTemp += ConvertNDStoEnglishCulture((System.Convert.ToDouble(ThresholdProperties.Items[2].SubItems[1].Text)/1000.0).ToString()) + ",";
					strTemp += "CP,";
					strTemp += "<,";
					strTemp += ConvertNDStoEnglishCulture(ThresholdProperties.Items[1].SubItems[1].Text) + ",";
					strTemp += InstrumentProperties.Items[0].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[3].SubItems[1].Text + ",";
					if(InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[4].SubItems[1].Text + ",";

					if(InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[5].SubItems[1].Text + ",";

					if(InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[6].SubItems[1].Text + ",";

					strTemp += InstrumentProperties.Items[10].SubItems[1].Text + ",";
					strTemp += "0,";
					if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
						strTemp += "Yes,";
					else
						strTemp += "No,";
					strTemp += CellProperties.Items[1].SubItems[1].Text + ",";
					strTemp += "Yes,";
					strTemp += InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[9].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[7].SubItems[1].Text + ")";
					strTemp += "DCRamp_(";iScriptParts++;
					strTemp += "0,";
					strTemp += "vs Previous,";
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strTemp += EndPointProperties.Items[2].SubItems[2].Text + ",";
					strTemp += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strTemp += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
					if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
						strTemp += "DYNAMIC,";
					else
					{
						if(InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
							strTemp += "AVERAGE,";
						else
							strTemp += InstrumentProperties.Items[2].SubItems[1].Text + ",";
					}
					strTemp += "PSTAT,";
					strTemp += "None,";
					strTemp += "<,";
					strTemp += "0,";
					strTemp += "None,";
					strTemp += "<,";
					strTemp += "0,";
					strTemp += InstrumentProperties.Items[0].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[3].SubItems[1].Text + ",";
					if(InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[4].SubItems[1].Text + ",";

					if(InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[5].SubItems[1].Text + ",";

					if(InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
						strTemp += "10HZ,";
					else
						strTemp += InstrumentProperties.Items[6].SubItems[1].Text + ",";

					strTemp += InstrumentProperties.Items[10].SubItems[1].Text + ",";
					strTemp += "0,";
					if(InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
						strTemp += "Yes,";
					else
						strTemp += "No,";
					strTemp += CellProperties.Items[1].SubItems[1].Text + ",";
					strTemp += CellProperties.Items[0].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[9].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strTemp += InstrumentProperties.Items[7].SubItems[1].Text + ")";
				}

				// Commands are joined with no separator between them; each ends at its closing
				// parenthesis.
				return strTemp;
			}
		}

        /// <summary>
        /// Meaningful only after ActionScript has been read: 0 before that, then 2 or 3.
        /// </summary>
        public override int GetNumberOfInternalScriptParts()
		{
			return iScriptParts;
		}

		public override bool AcqInProgress
		{
			// The control is editable only when no acquisition runs and
			// Administration.CanModifyProperties() allows changes; any other combination disables
			// it.
			set
			{
				if(!value && Administration.CanModifyProperties())
					this.Enabled = true;
				else
					this.Enabled = false;
			}
		}
		/// <summary>
		/// In the simple view only the endpoint and scan lists stay visible; the hidden lists keep
		/// their values and are still used by ActionScript and SaveToFile.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if(!bEnable)
			{
				InstrumentProperties.Visible = false;
				ThresholdProperties.Visible = false;
				CellProperties.Visible = false;
			}
			else
			{
				InstrumentProperties.Visible = true;
				ThresholdProperties.Visible = true;
				CellProperties.Visible = true;
			}
		}
		/// <summary>
		/// Derives the two read-only scan rows. The swept range is |initial - vertex| + |final -
		/// vertex|, and points are that range over the step, rounded, plus 1. With the designer
		/// defaults -0.1, 1.2 and 0 V and a 1 mV step: 1.3 + 1.2 = 2.5 V, 2.5 / 0.001 = 2500,
		/// adding 0.5 and Convert.ToInt32 gives 2500, plus 1 is 2501.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double doubleInitalPotential = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double doubleVertexPotential = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			double doubleFinalPotential = System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
			double doubleVoltageHelper = Math.Abs(Math.Max(doubleInitalPotential,doubleVertexPotential)-Math.Min(doubleInitalPotential,doubleVertexPotential));
			double doubleVoltageRange = doubleVoltageHelper + Math.Abs(Math.Max(doubleFinalPotential,doubleVertexPotential)-Math.Min(doubleFinalPotential,doubleVertexPotential)); 
						
			double doubleStepHeight = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0;
			// Scan rate in mV/s is step height in mV over step time, e.g. 1 mV every 1 s gives 1;
			// a 0 s step time gives an infinite double rather than an exception.
			double doubleStepTime = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);

			//ScanRate
			ScanProperties.Items[2].SubItems[1].Text = (System.Convert.ToDouble(doubleStepHeight*1000.0)/doubleStepTime).ToString();

			//TotalPoints
			int iTemp = System.Convert.ToInt32(doubleVoltageRange/doubleStepHeight + .5)+1; //iTemp is the number of voltage in the first input + return tringle number
			// A zero step height makes the range over the step infinite, so Convert.ToInt32 throws
			// OverflowException after the scan rate has already been written.
			ScanProperties.Items[3].SubItems[1].Text = iTemp.ToString();
		}

		/// <summary>
		/// Returns false to reject strNewValue; an accepted edit also recomputes scan rate and
		/// total points. Text that does not parse, or any other exception, falls into the empty
		/// catch and the method returns true.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem,int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double doublestrNewValue = System.Convert.ToDouble(strNewValue);
				if(	lviSelectedItem.Text == Strings.VertexPotentialV ||
					lviSelectedItem.Text == Strings.InitialPotentialV ||
					lviSelectedItem.Text == Strings.FinalPotentialV ||
					lviSelectedItem.Text == Strings.StartLevelV)
				{
					if(iSelSubItemIndex == 1)
					{
						if(lviSelectedItem.Text == Strings.StartLevelV)
						{
							if(doublestrNewValue > MaxAppliedPotential || doublestrNewValue < MinAppliedPotential)
								return false;
						}
						else
						{
							string strVersus = lviSelectedItem.SubItems[2].Text;
							// Endpoints vs Ref use the applied-potential limits, and any other
							// reference uses the HighestRange limits; Start Level is always held
							// to the applied-potential limits.
							double maxLimit = (strVersus == "vs Ref")? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
							double minLimit = (strVersus == "vs Ref")? MinAppliedPotential : HighestRangeMinAppliedPotential;
							if(doublestrNewValue > maxLimit || doublestrNewValue < minLimit)
								return false;
						}
					}
					else
					{
						// Other columns of these rows are bounded to 0 through 4000000.
						if(doublestrNewValue > 4000000.0 || doublestrNewValue < 0.0)
							return false;
					}
				}
				if(lviSelectedItem.Text == Strings.StepHeightMV)
				{
					// Step height is compared in volts, e.g. 5 mV is checked as 0.005 against
					// MaxStepHeight; no lower bound is checked here, as CheckLimitsOnEditLeave
					// raises small steps.
					if(doublestrNewValue/1000.0 > InstrumentLimts.MaxStepHeight)
						return false;
				}
				if(lviSelectedItem.Text == Strings.StepTimeS)
				{
					// A step time of exactly 0 skips both bounds and is accepted.
					if(doublestrNewValue != 0.0)
					{
						if(doublestrNewValue > InstrumentLimts.MaxStepWidth)
							return false;
						if(doublestrNewValue < InstrumentLimts.MinStepWidth)
							return false;
					}
				}
				if(lviSelectedItem.Text == Strings.ThresholdMA)
				{
					if(iSelSubItemIndex == 1)
					{
						// A threshold above 2000 mA is rejected; no lower bound is checked here.
						if(doublestrNewValue > 2000)
							return false;
					}
				}
				// Reached only when no bound rejected the value.
				MakeAnyCalculations();
			}
			catch(Exception){}
			return true;
		}
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem,int iSelSubItemIndex, string strNewValue)
		{
			// Unlike CheckLimits, this parse has no catch, so unparseable text throws to the
			// caller. Values that are too small are raised here rather than rejected.
			double doublestrNewValue = System.Convert.ToDouble(strNewValue);

			// With iR Compensation enabled, a step time under 2 s is raised to 2, the same rule
			// ListBoxSelChange applies when iR is switched on.
			if(lviSelectedItem.Text == Strings.StepTimeS && InstrumentProperties.Items[10].SubItems[1].Text  == "Enabled" && doublestrNewValue < 2.0)
				ScanProperties.Items[1].SubItems[1].Text = "2"; 

			if(lviSelectedItem.Text == Strings.StepHeightMV)
			{
				// A step below MinStepHeight becomes the minimum in mV, printed with up to nine
				// decimals, e.g. a minimum of 0.00005 V is shown as "0.05".
				if(doublestrNewValue/1000.0 < InstrumentLimts.MinStepHeight)
					ScanProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinStepHeight*1000.0).ToString("0.#########");
			}
		}
		/// <summary>
		/// strProperty is the row label and lb holds the new choice. The branches react to iR
		/// Compensation, Current Range, Voltage Range and the three endpoint Versus choices.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			if(strProperty == Strings.IRCompensation)
			{
				string strTemp = lb.Text;
				if(strTemp == "Enabled")
				{
					// Switching iR on raises a step time under 2 s to 2; switching it off leaves
					// the step time alone.
					if(System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text) < 2.0)
						ScanProperties.Items[1].SubItems[1].Text = "2";
				}
			}
			if(strProperty == Strings.CurrentRange)
			{
				string strTemp = lb.Text;
				
				// Devices whose limits name is not BRILAVEL4000 leave the electrometer row
				// untouched here.
				if(InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					// On a BRILAVEL4000 the 200mA, 2A and 20A ranges force the Differential
					// electrometer, shown greyed.
					if(strTemp == "200mA" || strTemp == "2A" || strTemp == "20A")
					{
						InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
					}
					else
						InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;
				}
			}
			if(strProperty == "Voltage Range")
			{
				// The new range is stored before the clamps below read MaxAppliedPotential and the
				// other limits.
				VoltageRange = lb.Text;

				//First end point
				double dataLabelValue = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				// Each endpoint is clamped to the limits chosen by its own Versus cell, e.g. a vs
				// Ref value above MaxAppliedPotential becomes MaxAppliedPotential in the current
				// culture's format.
				string strVersus = EndPointProperties.Items[0].SubItems[2].Text;
				double maxLimit = (strVersus == "vs Ref")? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double minLimit = (strVersus == "vs Ref")? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if(dataLabelValue > maxLimit)
					EndPointProperties.Items[0].SubItems[1].Text = maxLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
				if(dataLabelValue < minLimit)
					EndPointProperties.Items[0].SubItems[1].Text = minLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);

				//Second endpoint
				dataLabelValue = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
				strVersus = EndPointProperties.Items[1].SubItems[2].Text;
				maxLimit = (strVersus == "vs Ref")? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				minLimit = (strVersus == "vs Ref")? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if(dataLabelValue > maxLimit)
					EndPointProperties.Items[1].SubItems[1].Text = maxLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
				if(dataLabelValue < minLimit)
					EndPointProperties.Items[1].SubItems[1].Text = minLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);

				//Third endpoint
				dataLabelValue = System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
				strVersus = EndPointProperties.Items[2].SubItems[2].Text;
				maxLimit = (strVersus == "vs Ref")? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				minLimit = (strVersus == "vs Ref")? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if(dataLabelValue > maxLimit)
					EndPointProperties.Items[2].SubItems[1].Text = maxLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
				if(dataLabelValue < minLimit)
					EndPointProperties.Items[2].SubItems[1].Text = minLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);

				// Start Level has no Versus and is always clamped to the applied-potential limits.
				dataLabelValue = System.Convert.ToDouble(ThresholdProperties.Items[1].SubItems[1].Text);
				//Anything matching
				if(dataLabelValue > MaxAppliedPotential)
					ThresholdProperties.Items[1].SubItems[1].Text = MaxAppliedPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
				if(dataLabelValue < MinAppliedPotential)
					ThresholdProperties.Items[1].SubItems[1].Text = MinAppliedPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
			}
			else if (strProperty == Strings.InitialPotentialV || strProperty == Strings.FinalPotentialV || strProperty == Strings.VertexPotentialV)
			{
				// The limits come from lb.Text, the Versus just chosen, so the value is clamped
				// for its new reference.
				string strVersus = lb.Text;
				double maxLimit = (strVersus == "vs Ref")? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double minLimit = (strVersus == "vs Ref")? MinAppliedPotential : HighestRangeMinAppliedPotential;

				ListViewItem lvi = null;
				if (strProperty == Strings.InitialPotentialV)
					lvi = EndPointProperties.Items[0] as ListViewItem;
				else if (strProperty == Strings.VertexPotentialV)
					lvi = EndPointProperties.Items[1] as ListViewItem;
				else if (strProperty == Strings.FinalPotentialV)
					lvi = EndPointProperties.Items[2] as ListViewItem;

				// The enclosing condition admits only the three endpoint labels, so one of the
				// branches above always sets lvi.
				if (lvi != null)
				{
					double dataLabelValue = System.Convert.ToDouble(lvi.SubItems[1].Text);
					if (dataLabelValue > maxLimit)
						lvi.SubItems[1].Text = maxLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
					if (dataLabelValue < minLimit)
						lvi.SubItems[1].Text = minLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
			}
		}

		/// <summary>
		/// Fills lb with the choices for the clicked cell, chosen by the list's Name and the row
		/// index; m_iSelSubItemIndex selects the column for the endpoint rows. ScanProperties adds
		/// nothing.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if(lv.Name == "EndPointProperties")
			{
				// The Versus column offers vs Ref and vs OC; CheckLimits and ListBoxSelChange
				// compare against "vs Ref" to choose limits.
				if(m_iSelSubItemIndex == 2)
				{
					lb.Items.Add("vs Ref");
					lb.Items.Add("vs OC");
				}
				else
				{
					lb.Items.Add("Yes");
					lb.Items.Add("No");
				}
			}
			else if(lv.Name == "ScanProperties")
			{
			}
			else if(lv.Name == "InstrumentProperties")
			{
				// Cases follow the fixed row order of InstrumentProperties, 0 through 10; rows 4
				// to 6 share the device's filter list.
				switch (lvi.Index)
				{
					case 0://Current Range
						for(int i=0;i<InstrumentLimts.CurrentRanges.Length;i++)
							lb.Items.Add(InstrumentLimts.CurrentRanges[i]);
						break;
					case 1: // Voltage Range
						for (int k = 0; k < InstrumentLimts.VoltageRanges.Length; k++)
							lb.Items.Add(InstrumentLimts.VoltageRanges[k]);
						break;
					case 2: //Acquisition Mode
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						break;
					case 3: //Electrometer Mode
						for(int i=0;i<InstrumentLimts.Electrometer.Length;i++)
							lb.Items.Add(InstrumentLimts.Electrometer[i]);
						break;
					case 4:
					case 5:
					case 6:
						for(int i=0;i<InstrumentLimts.Filters.Length;i++)
							lb.Items.Add(InstrumentLimts.Filters[i]);
						break;
					case 7: //IE Stability
						lb.Items.Add("Fast");
						lb.Items.Add("Moderate");
						lb.Items.Add("Slow");
						lb.Items.Add("Extra Slow");
						break;
					case 8: //Bandwidth Limit
						for(int i=0;i<InstrumentLimts.BandwidthLimits.Length;i++)
							lb.Items.Add(InstrumentLimts.BandwidthLimits[i]);
						break;
					case 9: //LCI Bandwidth Limit
						for(int i=0;i<InstrumentLimts.LCIBandwidthLimits.Length;i++)
							lb.Items.Add(InstrumentLimts.LCIBandwidthLimits[i]);
						break;
					case 10: //IR Compensation
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
				}
			}
			else if(lv.Name == "ThresholdProperties")
			{
				// Every row of ThresholdProperties gets Enabled/Disabled; ActionScript tests only
				// the first row for "Disabled".
				lb.Items.Add("Enabled");
				lb.Items.Add("Disabled");
			}
            else if (lv.Name == "Compensation")
            {
                switch (lvi.Index)
                {
                    case 1: //IR Compensation
                        if (m_iSelSubItemIndex == 1)
                        {
                            lb.Items.Add("No");
                            lb.Items.Add("Yes");
                        }
                        break;
                }
            }
			else if (lv.Name == "CellProperties")
			{
				switch (lvi.Index)
				{
					case 0://Leave Cell ON
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1://Cell to use
						lb.Items.Add("External");
						// Internal is offered only when the device limits report internal cell
						// support.
						if(InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
				}

			}
		}
		/// <summary>
		/// Also written as the Name key by SaveToFile and used as the heading by GetParameters.
		/// </summary>
		public override string ActionName
		{
			get
			{
				return "Cyclic Polarization";
			}
		}
		public override int GetNumberOfInternalSegments()
		{
			// Written to the file as Segments; it stays 2 whether or not ActionScript adds an
			// ACSTATC part.
			return 2;
		}
		/// <summary>
		/// Selects the section "Action" plus iIndex, e.g. "Action3", and writes every row under the
		/// keys the constructor reads. Decimal cells go through ConvertNDStoEnglishCulture, and
		/// Strings.Culture is held at en-US so keys are written in English; the user culture is
		/// restored at the end.
		/// </summary>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// Assigning Tag to a section that does not exist throws; the catch adds the
				// section and selects it.
				PARFile.Tag = "Action" + iIndex.ToString();//Modify Section
			}
			catch(Exception){ PARFile.Add("Action" + iIndex.ToString());PARFile.Tag = "Action" + iIndex.ToString();}//Add Section

			PARFile.SetKeyValue("Name",ActionName);
			PARFile.SetKeyValue("ParentNode",this.m_strParentNode);
			PARFile.SetKeyValue("Segments", GetNumberOfInternalSegments().ToString());//So the application reading the file can determine how many InternalParameters there is in this action
			System.Globalization.CultureInfo culture = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.VertexPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.VertexPotentialV + "," + Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus, EndPointProperties.Items[2].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
			// Total Points is an integer and is stored without number-format conversion.
			PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CurrentRange, this.InstrumentProperties.Items[0].SubItems[1].Text);
			// Written under the literal VoltageRange key, which the constructor reads inside its
			// own try.
			PARFile.SetKeyValue("VoltageRange", this.InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.AcquisitionMode, this.InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode, this.InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter, this.InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter, this.InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter, this.InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue("I/E Stability", this.InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit, this.InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit, this.InstrumentProperties.Items[9].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IRCompensation, this.InstrumentProperties.Items[10].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.Threshold, ThresholdProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.StartLevelV, ConvertNDStoEnglishCulture(ThresholdProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.ThresholdMA, ConvertNDStoEnglishCulture(ThresholdProperties.Items[2].SubItems[1].Text));
			PowerSTAT.Languages.Strings.Culture = culture;
		}
		/// <summary>
		/// Endpoint rows are formatted here because they have a third Versus column, e.g. "
		/// Initial Potential (V) = -0.1 vs OC"; the other lists go through GetCommonParameters.
		/// </summary>
		public override string GetParameters()
		{
			string strTemp = ActionName + ":" + "\n";
			foreach (ListViewItem lvi in this.EndPointProperties.Items)
            	strTemp += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
			strTemp += GetCommonParameters(ScanProperties);
			strTemp += GetCommonParameters(InstrumentProperties);
			strTemp += GetCommonParameters(ThresholdProperties);
			strTemp += GetCommonParameters(CellProperties);
			return strTemp;
		}

		/// <summary>
		/// Only step height and step time report false; potentials, thresholds and every other row
		/// report true.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if(lviSelectedItem.Text == Strings.StepHeightMV || lviSelectedItem.Text == Strings.StepTimeS)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Resets the current range and electrometer colours first, then greys rows for the present
		/// device, so a later call after a device change undoes earlier greying.
		/// </summary>
		public override void UpdateProperties()
		{
			this.InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
			this.InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;
			if(m_ParentDevice.DefinedBoosterInfo != null)
			{
				// With a booster defined, current range is forced to the first entry of
				// CurrentRanges and the electrometer to Differential, both greyed.
				this.InstrumentProperties.Items[0].SubItems[1].Text = this.InstrumentLimts.CurrentRanges[0];
                this.InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
				this.InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                this.InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
            }
			// A device with a single electrometer option gets that option, replacing the
			// Differential set just above.
			if(InstrumentLimts.Electrometer.Length == 1)
			{
				this.InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				this.InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
			}
			
            // A null VoltageRanges only greys the row; its text is kept and still written to the
            // script and the file.
            if (this.InstrumentLimts.VoltageRanges == null)
            {
                this.InstrumentProperties.Items[1].ForeColor = System.Drawing.Color.DimGray;
                this.InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }
            else
            {
                this.InstrumentProperties.Items[1].ForeColor = System.Drawing.SystemColors.WindowText;
                this.InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
            }

			// I/E Stability is shown as active only on the BRILAVEL4000 family.
			if(m_ParentDevice.BRILAVEL4000Family)
			{
				this.InstrumentProperties.Items[7].ForeColor = System.Drawing.SystemColors.WindowText;
				this.InstrumentProperties.Items[7].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
			}
			else
			{
				this.InstrumentProperties.Items[7].ForeColor = System.Drawing.Color.DimGray;
				this.InstrumentProperties.Items[7].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
		}
	}
}
