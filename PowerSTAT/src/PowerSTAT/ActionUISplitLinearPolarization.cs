/*
 * Builds and drives the Windows Forms panel for the Split LPR action. It shows the action's
 * parameters in six two- or three-column list views and reads and writes them in a PARFile2
 * section. The constructor fills the rows from the project file while the string culture is set to
 * en-US, then applies device-specific defaults and greying. Edits come back through the base
 * class's CheckLimits, CheckLimitsOnEditLeave, ListBoxSelChange and LoadListBox overrides, which
 * clamp values and recompute the derived scan rate and point count. ActionScript turns the current
 * cell texts into a chain of instrument commands: an optional ACSTATC block, a ramp to the
 * cathodic end, a rest hold and a ramp to the anodic end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUISplitLinearPolarization.
	/// </summary>
	public class ActionUISplitLinearPolarization : PowerSTAT.ActionUI
	{
        /// <summary>
        /// Two limit rows, each with a type, a direction and a value. LoadCommonLimits fills them,
        /// SaveCommonLimits stores them, and ActionScript copies both rows into each ramp command.
        /// </summary>
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ListView InstrumentProperties;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        /// <summary>
        /// Rows 0 to 3 are editable inputs (step height in mV, step time, rest duration, drift
        /// rate). Rows 4 and 5, scan rate and total points, are drawn grey and are overwritten by
        /// MakeAnyCalculations.
        /// </summary>
        private System.Windows.Forms.ListView ScanProperties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        /// <summary>
        /// Row 0 is the cathodic end and row 1 the anodic end. Column 1 holds the potential in
        /// volts and column 2 holds the reference it is measured against.
        /// </summary>
        private System.Windows.Forms.ListView EndPointProperties;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        /// <summary>
        /// Starts hidden and is added to m_capabilities, but no code in this class reads its rows
        /// or changes its visibility.
        /// </summary>
        private System.Windows.Forms.ListView PFIR;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader15;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private int iScriptParts = 0;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first because every later step indexes rows that it
		/// creates. Values then come from the file, with device overrides before and after, and the
		/// numeric texts are converted to the user's culture at the end.
		/// </summary>
		public ActionUISplitLinearPolarization(Device _Device,
											   VersaStatLimits.Limits limits,
											   string strParentNode,
											   PARFile2 PARFile)
			: base(_Device, limits, strParentNode, PARFile)
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Localises column headers and row labels only. The value cells keep the designer
            // defaults until the file reads below replace them.
            LocalLanguageSupport();

			//Save the culture so we can restore it later
			CultureInfo SafeCulture = PowerSTAT.Languages.Strings.Culture;
			//Set the culture to "en-US" so that the keys of the project file are found
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// Any exception inside this block skips every read that follows it, so those rows keep
			// their designer or device defaults. The culture is still restored, because the
			// restore sits after the catch.
			try
			{
				// The file's filter reads below are skipped for a PMC200, which offers only these
				// default filters. The bandwidth default stays only if the file read fails.
				if (m_ParentDevice.PMC200)
				{
					this.InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];// "100kHz";
					this.InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];// "100kHz";
					this.InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];// "100kHz";
					this.InstrumentProperties.Items[8].SubItems[1].Text = limits.BandwidthLimits[4];// "Extra High Speed";
				}

				// On a BRILAVEL4000 the electrometer default is Single Ended unless the file
				// supplies another value.
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					this.InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
				}

				// This must run before the bandwidth limit is read further down. It rewrites a
				// stored "1MHz" in the file itself, so the cell shows "High Speed" and a later
				// save keeps that value.
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					if (PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit) == "1MHz")
					{
						PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, "High Speed");
					}
				}

				// End-point keys join the row name and the column name with a comma, for example
				// the cathodic row plus "Value". SaveToFile writes the same composite keys.
				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CathodicMaxV + "," + PowerSTAT.Languages.Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CathodicMaxV + "," + PowerSTAT.Languages.Strings.Versus);

				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.AnodicMaxV + "," + PowerSTAT.Languages.Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.AnodicMaxV + "," + PowerSTAT.Languages.Strings.Versus);

				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StepHeightMV);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StepTimeS);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.RestDurationS);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.RestDriftRateMVMin);
				ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ScanRateMVS);
				ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TotalPoints);

				// Each row is read with the same en-US key that SaveToFile writes, so a change to
				// a key in one place must be made in the other.
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CurrentRange);

                //The try catch is necessary for older versions of the project files
                try { InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange"); }
                catch (Exception) { }

				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.AcquisitionMode);
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);
				// Filter rows 4 to 6 are only read from the file on devices without the PMC200
				// flag, so on a PMC200 the defaults set above always win.
				if (!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EFilter);
                
                //The try catch is necessary for older versions of the project files
                try { InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.E2Filter); }
                catch (Exception) { }

				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IFilter);
				}

                //The try catch is necessary for older versions of the project files
                try { InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue("I/E Stability"); }
                catch (Exception) { }

				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);

				// The iR compensation value is read here even on a PMC200, but further down the
				// constructor replaces it with "Disabled" on that device.
				InstrumentProperties.Items[10].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IRCompensation);

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);

				// Fills both limit rows from the file. The LCI bandwidth read comes after it, so
				// an exception in LoadCommonLimits leaves that row at "Auto".
				LoadCommonLimits(Limits, PARFile);

                // Row 9 is read last, after the limits, although it sits before row 10 in the
                // list.
                InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);
			}
			catch (Exception)
			{
			}

			//Restore the culture back to what it was
			PowerSTAT.Languages.Strings.Culture = SafeCulture;

			// Runs after the culture is restored. The file stores numbers in English form, and
			// these calls re-express the end points and scan rows 0 to 4 for the current culture.
			// Total points is an integer and is left unchanged.
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
			ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
			ScanProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[4].SubItems[1].Text);

			// On a PMC200 the iR compensation row is greyed and forced to "Disabled". ActionScript
			// therefore never emits ACSTATC or DYNAMIC for that device.
			if (m_ParentDevice.PMC200)
			{
				this.InstrumentProperties.Items[10].ForeColor = Color.DimGray;
				this.InstrumentProperties.Items[10].SubItems[1].ForeColor = Color.DimGray;
				this.InstrumentProperties.Items[10].SubItems[1].Text = "Disabled";
			}

			// Only the colour of the E2 filter row changes here. Its value is still read, saved
			// and sent in the script.
			if (!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
			}

            //Make sure the correct action ID is set for this UI class
            ActionId = VersaStatCommonDefinitions.ACTIONID.SPLITLINEARPOLARIZATION;

			//The order in which we add these controls determines which ones get selected
			this.m_capabilities.Add(EndPointProperties);
			this.m_capabilities.Add(ScanProperties);
			this.m_capabilities.Add(CellProperties);
			this.m_capabilities.Add(InstrumentProperties);
			this.m_capabilities.Add(Limits);
			this.m_capabilities.Add(PFIR);

		}


        /// <summary>
        /// Rows 1 and 7 (voltage range and I/E stability) keep their English designer labels and
        /// use literal keys in the file. ListBoxSelChange likewise compares against the literal
        /// "Voltage Range".
        /// </summary>
        private void LocalLanguageSupport()
        {
            EndPointProperties.Columns[0].Text = PowerSTAT.Languages.Strings.EndpointProperties;
            EndPointProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            EndPointProperties.Columns[2].Text = PowerSTAT.Languages.Strings.Versus;
            EndPointProperties.Items[0].Text = PowerSTAT.Languages.Strings.CathodicMaxV;
            EndPointProperties.Items[1].Text = PowerSTAT.Languages.Strings.AnodicMaxV;

            ScanProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ScanProperties;
            ScanProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            ScanProperties.Items[0].Text = PowerSTAT.Languages.Strings.StepHeightMV;
            ScanProperties.Items[1].Text = PowerSTAT.Languages.Strings.StepTimeS;
            ScanProperties.Items[2].Text = PowerSTAT.Languages.Strings.RestDurationS;
            ScanProperties.Items[3].Text = PowerSTAT.Languages.Strings.RestDriftRateMVMin;
            ScanProperties.Items[4].Text = PowerSTAT.Languages.Strings.ScanRateMVS;
            ScanProperties.Items[5].Text = PowerSTAT.Languages.Strings.TotalPoints;

            InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            InstrumentProperties.Items[0].Text = PowerSTAT.Languages.Strings.CurrentRange;
            InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.AcquisitionMode;
            InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
            InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.EFilter;
            InstrumentProperties.Items[5].Text = PowerSTAT.Languages.Strings.E2Filter;
            InstrumentProperties.Items[6].Text = PowerSTAT.Languages.Strings.IFilter;
            InstrumentProperties.Items[8].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
            InstrumentProperties.Items[9].Text = PowerSTAT.Languages.Strings.LCIBandwidthLimit;
            InstrumentProperties.Items[10].Text = PowerSTAT.Languages.Strings.IRCompensation;

            CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
            CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.LeaveCellON;
            CellProperties.Items[1].Text = PowerSTAT.Languages.Strings.CellToUse;

            Limits.Columns[0].Text = PowerSTAT.Languages.Strings.Limits;
            Limits.Columns[1].Text = PowerSTAT.Languages.Strings.Direction;
            Limits.Columns[2].Text = PowerSTAT.Languages.Strings.Value;
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here. The list views are child controls and
			// are released through base.Dispose.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Auto",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"+/-6V",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Auto",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Auto",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Auto",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Auto",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Auto",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"I/E Stability"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Fast",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Auto",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Auto",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"iR Compensation"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Disabled",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Step Height (mV)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"0.1",System.Drawing.SystemColors.WindowText,System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Step Time (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"0.6",System.Drawing.SystemColors.WindowText,System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Rest Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"10",System.Drawing.SystemColors.WindowText,System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Rest Drift Rate (mV/min)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"0",System.Drawing.SystemColors.WindowText,System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new string[] {
            "Scan Rate (mV/s)",
            "0.1666"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);

			System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "401"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);

			System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Cathodic Max (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"-0.02",System.Drawing.SystemColors.WindowText,System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"vs OC",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Anodic Max (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"0.02",System.Drawing.SystemColors.WindowText,System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"vs OC",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"No",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem36 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"External",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem45 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Fixed Value (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"0",System.Drawing.SystemColors.WindowText,System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);

			System.Windows.Forms.ListViewItem listViewItem46 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null,"No",System.Drawing.SystemColors.WindowText,System.Drawing.SystemColors.Window,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			this.Limits = new System.Windows.Forms.ListView();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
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
			this.PFIR = new System.Windows.Forms.ListView();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// Limits
			// 
			this.Limits.AutoArrange = false;
			this.Limits.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12});
			this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Limits.FullRowSelect = true;
			this.Limits.GridLines = true;
			this.Limits.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem3.Tag = "2~2~1";
			listViewItem3.UseItemStyleForSubItems = false;
			listViewItem4.Tag = "2~2~1";
			listViewItem4.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem3,
            listViewItem4});
			this.Limits.Location = new System.Drawing.Point(205, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(168, 64);
			this.Limits.TabIndex = 18;
			this.Limits.TabStop = false;
			this.Limits.UseCompatibleStateImageBehavior = false;
			this.Limits.View = System.Windows.Forms.View.Details;
			this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(Limits_MouseDown);
			this.Limits.Click += new System.EventHandler(this.Limits_Click);
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Limits";
			this.columnHeader10.Width = 65;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 55;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 46;
			// 
			// InstrumentProperties
			// 
			this.InstrumentProperties.AutoArrange = false;
			this.InstrumentProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader9});
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.InstrumentProperties.FullRowSelect = true;
			this.InstrumentProperties.GridLines = true;
			this.InstrumentProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.InstrumentProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem8.Tag = "0~2";
			listViewItem8.UseItemStyleForSubItems = false;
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
			listViewItem18.Tag = "0~2";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem24.Tag = "0~2";
			listViewItem24.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem18,
            listViewItem24});
			this.InstrumentProperties.Location = new System.Drawing.Point(377, 0);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(190, 218);
			this.InstrumentProperties.TabIndex = 17;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Instrument Properties";
			this.columnHeader8.Width = 114;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Value";
			this.columnHeader9.Width = 70;
			// 
			// ScanProperties
			// 
			this.ScanProperties.AutoArrange = false;
			this.ScanProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7});
			this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ScanProperties.FullRowSelect = true;
			this.ScanProperties.GridLines = true;
			this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem25.Tag = "0~1";
			listViewItem25.UseItemStyleForSubItems = false;
			listViewItem26.Tag = "0~1";
			listViewItem26.UseItemStyleForSubItems = false;
			listViewItem27.Tag = "0~1";
			listViewItem27.UseItemStyleForSubItems = false;
			listViewItem28.Tag = "0~1";
			listViewItem28.UseItemStyleForSubItems = false;
			listViewItem29.Tag = "0~0";
			listViewItem30.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem25,
            listViewItem26,
            listViewItem27,
            listViewItem28,
            listViewItem29,
            listViewItem30});
			this.ScanProperties.Location = new System.Drawing.Point(0, 71);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(202, 147);
			this.ScanProperties.TabIndex = 16;
			this.ScanProperties.TabStop = false;
			this.ScanProperties.UseCompatibleStateImageBehavior = false;
			this.ScanProperties.View = System.Windows.Forms.View.Details;
			this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
			this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Scan Properties";
			this.columnHeader6.Width = 128;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Value";
			this.columnHeader7.Width = 87;
			// 
			// EndPointProperties
			// 
			this.EndPointProperties.AutoArrange = false;
			this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem31.Tag = "0~1~2";
			listViewItem31.UseItemStyleForSubItems = false;
			listViewItem32.Tag = "0~1~2";
			listViewItem32.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem31,
            listViewItem32});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(202, 64);
			this.EndPointProperties.TabIndex = 15;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(EndPointProperties_MouseDown);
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
			this.columnHeader2.Width = 51;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 62;
			// 
			// CellProperties
			// 
			this.CellProperties.AutoArrange = false;
			this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader14,
            this.columnHeader16});
			this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.CellProperties.FullRowSelect = true;
			this.CellProperties.GridLines = true;
			this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem35.Tag = "0~2";
			listViewItem35.UseItemStyleForSubItems = false;
			listViewItem36.Tag = "0~2";
			listViewItem36.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem35,
            listViewItem36});
			this.CellProperties.Location = new System.Drawing.Point(205, 71);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 64);
			this.CellProperties.TabIndex = 20;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
			this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(CellProperties_MouseDown);
			this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 98;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 65;
			// 
			// PFIR
			// 
			this.PFIR.AutoArrange = false;
			this.PFIR.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader13,
            this.columnHeader15});
			this.PFIR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PFIR.FullRowSelect = true;
			this.PFIR.GridLines = true;
			this.PFIR.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem45.Tag = "0~1";
			listViewItem45.UseItemStyleForSubItems = false;
			listViewItem46.Tag = "0~2";
			listViewItem46.UseItemStyleForSubItems = false;
			this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem45,
            listViewItem46});
			this.PFIR.Location = new System.Drawing.Point(205, 142);
			this.PFIR.MultiSelect = false;
			this.PFIR.Name = "PFIR";
			this.PFIR.Scrollable = false;
			this.PFIR.Size = new System.Drawing.Size(168, 76);
			this.PFIR.TabIndex = 21;
			this.PFIR.TabStop = false;
			this.PFIR.UseCompatibleStateImageBehavior = false;
			this.PFIR.View = System.Windows.Forms.View.Details;
			this.PFIR.Visible = false;
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "Compensation";
			this.columnHeader13.Width = 101;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 63;
			// 
			// ActionUISplitLinearPolarization
			// 
			this.Controls.Add(this.PFIR);
            this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.Limits);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Name = "ActionUISplitLinearPolarization";
			this.ResumeLayout(false);
		}
		#endregion

        	#region List View events
		/// <summary>
		/// Click is raised after MouseDown, so HandleClick sees the coordinates stored by the
		/// matching MouseDown handler for the same press.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
		/// <summary>
		/// Every list view has the same handler pair: MouseDown stores the press position in m_iX
		/// and m_iY, and Click forwards to HandleClick.
		/// </summary>
		private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//This allows only the column specific properties to show the combobox
			//as the whole event handler gets called even when a valid column is selected
			m_iX = e.X;
			m_iY = e.Y;
		}
		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
		private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//This allows only the column specific properties to show the combobox
			//as the whole event handler gets called even when a valid column is selected
			m_iX = e.X;
			m_iY = e.Y;
		}
		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
		private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//This allows only the column specific properties to show the combobox
			//as the whole event handler gets called even when a valid column is selected
			m_iX = e.X;
			m_iY = e.Y;
		}
		private void Limits_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
		private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//This allows only the column specific properties to show the combobox
			//as the whole event handler gets called even when a valid column is selected
			m_iX = e.X;
			m_iY = e.Y;
		}


		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//This allows only the column specific properties to show the combobox
			//as the whole event handler gets called even when a valid column is selected
			m_iX = e.X;
			m_iY = e.Y;
		}
		#endregion

		#region Configuration Controls Rendering
		/// <summary>
		/// Each list is resized to the bottom of its last row plus 5 pixels, then the list below it
		/// is moved to 5 pixels under its new bottom. The stacks are end points over scan, and
		/// limits over cell over PFIR. Each list needs at least one row, which the designer always
		/// provides.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size = new Size(EndPointProperties.Width,
											   EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom+5);

			// Must follow the end-point resize, since the new position uses
			// EndPointProperties.Bottom.
			ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new Size(ScanProperties.Width,
										   ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);

			Limits.Size = new Size(Limits.Width,
								   Limits.Items[Limits.Items.Count-1].Bounds.Bottom+5);

			// Positioned from Limits.Bottom, so Limits must be resized first. PFIR in turn depends
			// on this resize.
			CellProperties.Location = new Point(CellProperties.Location.X, Limits.Bottom + 5);
			CellProperties.Size = new Size(CellProperties.Width,
										   CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom+5);

			PFIR.Location = new Point(PFIR.Location.X, CellProperties.Bottom + 5);
			PFIR.Size = new Size(PFIR.Width,
								 PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 5);

			// InstrumentProperties sits alone in its column, so only its height changes and its
			// location does not.
			InstrumentProperties.Size = new Size(InstrumentProperties.Width,
												 InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom+5);
		}
		#endregion

		#region Common Overridable Use
		/// <summary>
		/// Returns a single graph type index for this action.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			return new int[]{11};
		}

        /// <summary>
        /// The commands are concatenated with no separator. The optional ACSTATC block (iR
        /// enabled), DCRamp_ to the cathodic end, DCStatc rest and DCRamp_ to the anodic end are
        /// built in that order. iScriptParts is reset and recounted on every read, so it ends at 3
        /// or 4.
        /// </summary>
        public override string ActionScript
		{
			get
			{
				string strScript = "";
				// GetNumberOfInternalScriptParts returns this counter, so it only matches the
				// script after ActionScript has been read.
				iScriptParts = 0;

			
				// Only the exact text "Enabled" turns this on. The block takes the cell type from
				// CellProperties row 1, and the TimeDly that follows is not counted in
				// iScriptParts.
				if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
				{
					strScript += "ACSTATC(";
					iScriptParts++;
					strScript += "0.010,";
					strScript += "0,";
					strScript += "vs OC,";
					strScript += "IRDET,";
					strScript += "PSTAT,";
					strScript += "AUTO,";
					strScript += "AUTO,";
					strScript += CellProperties.Items[1].SubItems[1].Text + ",";
					strScript += "YES,";
					strScript += "1000,";
					strScript += "1000,";
					strScript += "Linear,";
					strScript += "1,";
					strScript += "0,";
					strScript += "1,";
					strScript += "AUTO,";
					strScript += "AUTO,";
					strScript += "+/-6V,";
					strScript += "Disabled)";
				
					strScript += "TimeDly(0,1,IR Determination)";
				}
			
				// Both ramps start with "0.0" and "VS OC". Only the end value, its reference and
				// the shared scan settings follow.
				strScript += "DCRamp_(";
				iScriptParts++;
				strScript += "0.0,";
				strScript += "VS OC,";
                // The cathodic end is divided by AppliedVoltageScaleFactor and multiplied by
                // VoltagePolarityMultiplier before it goes into the script. The anodic end at the
                // second ramp is scaled the same way. Changing either scaling changes the potential
                // the instrument applies.
                strScript += ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier)).ToString()) + ",";
				strScript += EndPointProperties.Items[0].SubItems[2].Text + ",";
                // The step height is entered in mV and divided by 1000 to give volts, then scaled
                // like the end point. With a scale factor and multiplier of 1, the default 0.1 mV
                // becomes 0.0001.
                strScript += ConvertNDStoEnglishCulture(((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedVoltageScaleFactor )*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				// With iR compensation enabled the acquisition field is always DYNAMIC. Otherwise
				// "Auto" maps to AVERAGE and any other mode is passed through as displayed.
				if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
				{
					//Assuming that the only mode will be dynamic iR compensation there is no need to check individually
					strScript += "DYNAMIC,";
				}
				else
				{
					if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
						strScript += "AVERAGE,";
					else
						strScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				}
				strScript += "PSTAT,";
				// Each limit row gives its type text through FixupLimitText, its direction as
				// shown, and its value in English number form. Both rows are always sent,
				// including rows set to "None".
				strScript += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strScript += Limits.Items[0].SubItems[1].Text + ",";
				strScript += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strScript += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strScript += Limits.Items[1].SubItems[1].Text + ",";
				strScript += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				strScript += InstrumentProperties.Items[0].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				// In the ramp commands each filter left at "Auto" is sent as "10HZ". The DCStatc
				// block below sends the filter texts unchanged.
				if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
					strScript += "10HZ,";
				else
					strScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
					strScript += "10HZ,";
				else
					strScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				if (InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
					strScript += "10HZ,";
				else
					strScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				// The iR text, a fixed 0 and a Yes/No flag follow one another. The flag is derived
				// from the same "Enabled" test as the DYNAMIC choice.
				strScript += InstrumentProperties.Items[10].SubItems[1].Text + ",";
				strScript += "0,";
				if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
				{
					strScript += "Yes,";
				}
				else
				{
					strScript += "No,";
				}
				strScript += CellProperties.Items[1].SubItems[1].Text + ",";
				strScript += CellProperties.Items[0].SubItems[1].Text + ",";
				// The trailing fields go in this order: bandwidth limit, LCI bandwidth limit,
				// voltage range text, then I/E stability, which closes the command.
				strScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[9].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[7].SubItems[1].Text + ")";
				
				strScript += "DCStatc(";
				iScriptParts++;
				
				strScript += "0,"; //do not apply potential
				strScript += "NONE,";
				double dblRestStepTime = 0;
				string strRestStepTime = "";
				// The test is a text comparison, so only the exact string "0" selects the divided
				// rest step. Any other text, such as "0.0", selects the 6 second step.
				if (this.ScanProperties.Items[3].SubItems[1].Text != "0") //if the drift rate is anything except 0 then we need the rest steps to be 6 seconds
					strRestStepTime = "6";
				else //only if the drift rate is 0 do we need the smaller rest steps. this is necessary to force the time that the
				{	 // instrument remains at rest.
					dblRestStepTime = Convert.ToDouble(this.ScanProperties.Items[2].SubItems[1].Text);
					double temp = dblRestStepTime / 10;
					strRestStepTime = temp.ToString();
				}
                // temp.ToString uses the current culture, so the step goes through
                // ConvertNDStoEnglishCulture like the other numeric fields.
                strScript += ConvertNDStoEnglishCulture(strRestStepTime)+ ",";
				// The full rest duration follows the step as the second time field.
				strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text) + ",";
				strScript += "NONE,";
				strScript += "PSTAT,";
				strScript += "NONE,";
				strScript += "<,";
				strScript += "0,";
				// A non-zero drift rate becomes a DRIFTRATE "<" condition using the entered mV/min
				// value. Otherwise a NONE condition with value 0 is written, using the same
				// three-field layout.
				if (ScanProperties.Items[3].SubItems[1].Text != "0")
				{
					strScript += "DRIFTRATE,";
					strScript += "<,";
					strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text) + ","; //drift rate in mV/min
				}
				else
				{
					strScript += "NONE,";
					strScript += "<,";
					strScript += "0,";
				}
				// Only the rest command passes the current range through DetermineCurrentRange.
				// Both ramps send the raw cell text.
				strScript += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text)+ ",";
				strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				// The rest block always sends iR as DISABLED, followed by fixed fields around the
				// cell type. Unlike the ramps, it leaves out leave-cell-on.
				strScript += "DISABLED,";
				strScript += "0,";
				strScript += "NO,";
				strScript += CellProperties.Items[1].SubItems[1].Text + ",";
				strScript += "NO,";
				strScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[9].SubItems[1].Text + ",";
				strScript += "0,";
				strScript += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[7].SubItems[1].Text + ")";


				//Ramp group
				strScript += "DCRamp_(";
				// The anodic ramp mirrors the cathodic one. It differs only in using
				// EndPointProperties row 1 for the end value and its reference.
				iScriptParts++;
				strScript += "0.0,";
				strScript += "VS OC,";
				// Scaled the same way as the cathodic end. For example, 0.02 V with factor 1 and
				// multiplier 1 gives "0.02".
				strScript += ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier)).ToString()) + ",";
				strScript += EndPointProperties.Items[1].SubItems[2].Text + ",";
                strScript += ConvertNDStoEnglishCulture(((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
				{
					//Assuming that the only mode will be dynamic iR compensation there is no need to check individually
					strScript += "DYNAMIC,";
				}
				else
				{
					if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
						strScript += "AVERAGE,";
					else
						strScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				}
				strScript += "PSTAT,";
				strScript += FixupLimitText(Limits.Items[0].SubItems[0].Text)+ ",";
				strScript += Limits.Items[0].SubItems[1].Text + ",";
				strScript += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strScript += FixupLimitText(Limits.Items[1].SubItems[0].Text)+ ",";
				strScript += Limits.Items[1].SubItems[1].Text + ",";
				strScript += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				strScript += InstrumentProperties.Items[0].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
					strScript += "10HZ,";
				else
					strScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
					strScript += "10HZ,";
				else
					strScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				if (InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
					strScript += "10HZ,";
				else
					strScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[10].SubItems[1].Text + ",";
				strScript += "0,";
				if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
				{
					strScript += "Yes,";
				}
				else
				{
					strScript += "No,";
				}
				strScript += CellProperties.Items[1].SubItems[1].Text + ",";
				strScript += CellProperties.Items[0].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[9].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[7].SubItems[1].Text + ")";
				
				return strScript;
			}
		}

		/// <summary>
		/// Reports the count left by the last ActionScript read: 3 without iR compensation, 4 with
		/// it, and 0 if the script has not been built yet.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return iScriptParts;
		}
		
		/// <summary>
		/// The panel is enabled only when no acquisition is running and
		/// Administration.CanModifyProperties() allows edits. Otherwise it is disabled.
		/// </summary>
		public override bool AcqInProgress 
		{
			set
			{
				if (value == false && Administration.CanModifyProperties())
				{
					this.Enabled = true;
				}
				else
				{
					this.Enabled = false;
				}
			}
		}
		#endregion

		#region Capability control
		/// <summary>
		/// Shows or hides only the instrument, limits and cell lists. End points and scan stay
		/// visible, and PFIR keeps its own hidden state.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if (bEnable)
			{
				this.InstrumentProperties.Visible = true;
				this.Limits.Visible = true;
				this.CellProperties.Visible = true;
			}
			else
			{
				this.InstrumentProperties.Visible = false;
				this.Limits.Visible = false;
				this.CellProperties.Visible = false;
			}
		}
		#endregion

		#region Value calculations
		/// <summary>
		/// Scan rate (mV/s) = step height in mV / step time. Total points = round(|anodic -
		/// cathodic| / step height in V + 0.5) + 1. With the defaults -0.02 V, 0.02 V, 0.1 mV and
		/// 0.6 s, this gives about 0.1667 mV/s and 401 points. A zero step time makes the scan rate
		/// infinite.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double dblCathodicMax = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double dblAnodicMax = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			double dblPotentialDiff = Math.Abs(Math.Max(dblCathodicMax,dblAnodicMax)-Math.Min(dblCathodicMax,dblAnodicMax));
			double dblStepTime = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			double dblStepHeight = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000;
			// dblStepHeight was already divided by 1000, so multiplying it back by 1000 gives mV
			// again before dividing by seconds.
			ScanProperties.Items[4].SubItems[1].Text = (Convert.ToDouble(dblStepHeight*1000/dblStepTime)).ToString();
			// Convert.ToInt32 rounds halves to even, so the added 0.5 can land exactly on a .5 and
			// round down. At the default 400.5 it rounds to 400, and the added 1 makes 401.
			ScanProperties.Items[5].SubItems[1].Text = (((Convert.ToInt32(dblPotentialDiff/dblStepHeight+0.5))+1)).ToString();
		}
		#endregion

		#region Utility Functions
		/// <summary>
		/// Returns false only when an end point, step height or non-zero step time falls outside
		/// its device limits. If parsing throws, the exception is swallowed and true is returned,
		/// so unparseable text is not rejected here.
		/// </summary>
		protected override bool CheckLimits(System.Windows.Forms.ListViewItem lviSelectedItem,
											int iSelSubItemIndex,
											string strNewValue)
		{
			try
			{
				//First check the entered value to be within limits
				double dblNewValue = Convert.ToDouble(strNewValue);

				// End points are checked against the productive range when measured "vs Ref", and
				// against the highest-range absolute limits for any other reference, including "vs
				// OC" and "vs Previous".
				if ((lviSelectedItem.Text == Languages.Strings.CathodicMaxV) ||
					(lviSelectedItem.Text == Languages.Strings.AnodicMaxV))
				{
					string strSelectedVersus = lviSelectedItem.SubItems[2].Text;
					double dblMaxAppliedPotential;
					double dblMinAppliedPotential;
					if (strSelectedVersus == "vs Ref")
					{
						//Here we want to limit the potential so that it falls within the productive range in the
						//appropriate units
						dblMaxAppliedPotential = MaxAppliedPotential;
						dblMinAppliedPotential = MinAppliedPotential;
					}
					else
					{
						//Here we want to limit the potential so that it falls within the absolute range specific
						//for the current range
						dblMaxAppliedPotential = HighestRangeMaxAppliedPotential;
						dblMinAppliedPotential = HighestRangeMinAppliedPotential;
					}
					if ((dblNewValue > dblMaxAppliedPotential) || (dblNewValue < dblMinAppliedPotential))
						return false;
				}
				// The step height is entered in mV but the limits are in volts. For example, 0.1
				// mV becomes 0.0001 before it is compared with MinStepHeight and MaxStepHeight.
				if (lviSelectedItem.Text == Languages.Strings.StepHeightMV)
				{
					dblNewValue /= 1000;
					if ((dblNewValue > InstrumentLimts.MaxStepHeight) || (dblNewValue < InstrumentLimts.MinStepHeight))
						return false;
				}
				//Zero Step Time is valid
				if ((lviSelectedItem.Text == Languages.Strings.StepTimeS) && (dblNewValue != 0))
				{
					if ((dblNewValue > InstrumentLimts.MaxStepWidth))
						return false;
					else if ((dblNewValue < InstrumentLimts.MinStepWidth))
						return false;
				}

				//Make any calculations dependent on one or more parameters
				MakeAnyCalculations();

			}
			catch(Exception)
			{
			}
			return true;
		}

		/// <summary>
		/// Applied when editing ends and rewrites the cell rather than rejecting it. With iR
		/// compensation enabled, a step time below 2 s becomes "2". A step height below the minimum
		/// becomes the minimum in mV.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(System.Windows.Forms.ListViewItem lviSelectedItem,
													   int iSelSubItemIndex,
													   string strNewValue)
		{
			double dblNewValue = Convert.ToDouble(strNewValue);

			//Enforce a minimum step time when iR compensation is enabled
			if (lviSelectedItem.Text == Languages.Strings.StepTimeS)
			{
				if (((InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")) && (dblNewValue < 2))
					ScanProperties.Items[1].SubItems[1].Text = "2";
			}

			if (lviSelectedItem.Text == Languages.Strings.StepHeightMV)
			{
				// The "0.#########" format keeps up to nine decimals and drops trailing zeros. A
				// minimum of 0.0000001 V, for example, is shown as "0.0001".
				if (( dblNewValue / 1000 < InstrumentLimts.MinStepHeight))
					ScanProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinStepHeight *1000 ).ToString("0.#########") ;
			}
		}

		protected override void ListBoxSelChange(string strProperty,
												 System.Windows.Forms.ListBox lb )
		{
			// Selecting "Enabled" raises a step time under 2 s to 2, matching the rule in
			// CheckLimitsOnEditLeave.
			if (strProperty == Languages.Strings.IRCompensation)
			{
				string strSelection = lb.Text;
				if (strSelection == "Enabled")
				{
					if (Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text) < 2)
						ScanProperties.Items[1].SubItems[1].Text = "2";
				}
			}
			if (strProperty == Languages.Strings.CurrentRange)
			{
				string strCurrentRange = lb.Text;
				// On BRILAVEL4000 models, the 200mA, 2A and 20A ranges force the electrometer to
				// Differential and grey it out. Other ranges only restore the normal colour and
				// keep the current value.
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					// Only the exact texts "200mA", "2A" and "20A" force the electrometer to
					// Differential. Another range restores the colour but does not restore the
					// previous electrometer value.
					if ((strCurrentRange == "200mA") ||
						(strCurrentRange == "2A") ||
						(strCurrentRange == "20A"))
					{
						InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
					}
					else
					{
						InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;
					}
				}
			}

			// A new voltage range changes the potential limits, so both end points are clamped
			// again with the same vs-Ref or absolute rule as CheckLimits. Each clamped value is
			// written in the current culture.
			if (strProperty == "Voltage Range")
			{
				VoltageRange = lb.Text;
				//Update the limits as appropriate
				double dblCathodicMax = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				string strSelectedVersus = EndPointProperties.Items[0].SubItems[2].Text;
				double dblMaxAppliedPotential;
				double dblMinAppliedPotential;
				if (strSelectedVersus == "vs Ref")
				{
					//Here we want to limit the potential so that it falls within the productive range in the
					//appropriate units
					dblMaxAppliedPotential = MaxAppliedPotential;
					dblMinAppliedPotential = MinAppliedPotential;
				}
				else
				{
					//Here we want to limit the potential so that it falls within the absolute range specific
					//for the current range
					dblMaxAppliedPotential = HighestRangeMaxAppliedPotential;
					dblMinAppliedPotential = HighestRangeMinAppliedPotential;
				}
				if (dblCathodicMax > dblMaxAppliedPotential)
					EndPointProperties.Items[0].SubItems[1].Text = dblMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
				if (dblCathodicMax < dblMinAppliedPotential)
					EndPointProperties.Items[0].SubItems[1].Text = dblMinAppliedPotential.ToString(CultureInfo.CurrentCulture);

				double dblAnodicMax = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
				strSelectedVersus = EndPointProperties.Items[1].SubItems[2].Text;
				if (strSelectedVersus == "vs Ref")
				{
					//Here we want to limit the potential so that it falls within the productive range in the
					//appropriate units
					dblMaxAppliedPotential = MaxAppliedPotential;
					dblMinAppliedPotential = MinAppliedPotential;
				}
				else
				{
					//Here we want to limit the potential so that it falls within the absolute range specific
					//for the current range
					dblMaxAppliedPotential = HighestRangeMaxAppliedPotential;
					dblMinAppliedPotential = HighestRangeMinAppliedPotential;
				}
				if (dblAnodicMax > dblMaxAppliedPotential)
					EndPointProperties.Items[1].SubItems[1].Text = dblMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
				if (dblAnodicMax < dblMinAppliedPotential)
					EndPointProperties.Items[1].SubItems[1].Text = dblMinAppliedPotential.ToString(CultureInfo.CurrentCulture);

				// The step height in mV is converted to volts and clamped against the
				// applied-potential limits, then written back in mV.
				double dblStepHeight = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				if ((dblStepHeight / 1000) < MinAppliedPotential)
					ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential * 1000).ToString(CultureInfo.CurrentCulture);
				if ((dblStepHeight / 1000) > MaxAppliedPotential)
					ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential * 1000).ToString(CultureInfo.CurrentCulture);
			}

			// The limits come from the newly chosen reference in lb.Text, not from the cell, and
			// only the row whose label matches is clamped.
			if ((strProperty == Languages.Strings.CathodicMaxV) || (strProperty == Languages.Strings.AnodicMaxV))
			{
				string strSelectedVersus = lb.Text;
				double dblMaxAppliedPotential;
				double dblMinAppliedPotential;
				if (strSelectedVersus == "vs Ref")
				{
					//Here we want to limit the potential so that it falls within the productive range in the
					//appropriate units
					dblMaxAppliedPotential = MaxAppliedPotential;
					dblMinAppliedPotential = MinAppliedPotential;
				}
				else
				{
					//Here we want to limit the potential so that it falls within the absolute range specific
					//for the current range
					dblMaxAppliedPotential = HighestRangeMaxAppliedPotential;
					dblMinAppliedPotential = HighestRangeMinAppliedPotential;
				}
				ListViewItem lviEndPointProperty = null;
				if (strProperty == Languages.Strings.CathodicMaxV)
					lviEndPointProperty = EndPointProperties.Items[0];
				else if (strProperty == Languages.Strings.AnodicMaxV)
					lviEndPointProperty = EndPointProperties.Items[1];

				if (lviEndPointProperty != null)
				{
					double dblAppliedPotential = Convert.ToDouble(lviEndPointProperty.SubItems[1].Text);
					if (dblAppliedPotential > dblMaxAppliedPotential)
						lviEndPointProperty.SubItems[1].Text = dblMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
					if (dblAppliedPotential < dblMinAppliedPotential)
						lviEndPointProperty.SubItems[1].Text = dblMinAppliedPotential.ToString(CultureInfo.CurrentCulture);

				}
			}
		}
		/// <summary>
		/// Fills the drop-down for the clicked cell. End-point and limit choices depend on the
		/// clicked column, and instrument and cell choices on the row index. Cells with no case
		/// here, such as scan rows and limit values, get an empty list.
		/// </summary>
		protected override void LoadListBox(System.Windows.Forms.ListView lv,
											System.Windows.Forms.ListViewItem lvi,
											System.Windows.Forms.ListBox lb )
		{
			if (lv.Name == "EndPointProperties")
			{
				// Column 2 is the reference column. Clicks on other end-point columns get the
				// True/False pair.
				if (m_iSelSubItemIndex == 2)
				{
					lb.Items.Add("vs Ref");
					lb.Items.Add("vs OC");
                    lb.Items.Add("vs Previous");
				}
				else
				{
					lb.Items.Add("True");
					lb.Items.Add("False");
				}
			}

			else if (lv.Name == "ScanProperties")
			{
			}
			else if (lv.Name == "InstrumentProperties")
			{
				int iIndex = lvi.Index;
				switch(iIndex)
				{
					case 0: //Current Range
						// Current, voltage, electrometer, filter and bandwidth choices come from
						// the device limits. Fixed lists are used only for acquisition mode, I/E
						// stability and iR compensation.
						foreach(string st in InstrumentLimts.CurrentRanges)
							lb.Items.Add(st);
						break;
					case 1: //Voltage Range
						foreach(string st in InstrumentLimts.VoltageRanges)
							lb.Items.Add(st);
						break;
					case 2: //Aquisition Mode
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						break;
					case 3://Electrometer
						foreach(string st in InstrumentLimts.Electrometer)
							lb.Items.Add(st);
						break;
					case 4://E-Filter
					case 5://E2-Filter
					case 6://I-Filter
						foreach (string st in InstrumentLimts.Filters)
							lb.Items.Add(st);
						break;
					case 7:
						lb.Items.Add("Fast");
						lb.Items.Add("Moderate");
						lb.Items.Add("Slow");
						lb.Items.Add("Extra Slow");
						break;
					case 8: //Bandwidth Limits
						foreach (string st in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(st);
						break;
					case 9: //L.C.I. Bandwidth Limits
						foreach (string st in InstrumentLimts.LCIBandwidthLimits)
							lb.Items.Add(st);
						break;
					case 10: //iR Compensation
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
				}
			}

			else if (lv.Name == "Limits")
			{
				int iIndex = m_iSelSubItemIndex;

				// Here the switch uses the clicked column, not the row, so both limit rows offer
				// the same type and direction choices.
				switch(iIndex)
				{
					case 0: //Type of Limit
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
						lb.Items.Add("Charge(C)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("E2 Potential(V)");
						break;
					case 1: //Direction
						lb.Items.Add("<");
						lb.Items.Add(">");
						break;
				}
			}
			else if (lv.Name == "CellProperties")
			{
				int iIndex = lvi.Index;
				switch(iIndex)
				{
					case 0: //Leave Cell ON
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1: //Cell to use
						lb.Items.Add("External");

						// "Internal" is offered only when the device limits report an internal
						// cell.
						if (InstrumentLimts.IsInternalCellSupported == true)
						{
							lb.Items.Add("Internal");
						}

						break;

				}
			}
		}
		/// <summary>
		/// Saved as the section's "Name" key and used as the heading of GetParameters.
		/// </summary>
		public override string ActionName
		{
			get
			{
				return "Split LPR";
			}
		}
		/// <summary>
		/// Selects the section "Action" plus the index, for example "Action3". If setting Tag
		/// throws, the section is added and selected again. Keys are then written with the culture
		/// set to en-US, so they match the constructor's reads.
		/// </summary>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode",m_strParentNode);

			//Save the culture so we can restore it later
			CultureInfo SafeCulture = PowerSTAT.Languages.Strings.Culture;
			//Set the culture to "en-US" so that the keys of the project file are written in English
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
				
			// End-point and scan numbers are stored in English number form. Total points is an
			// integer and is stored as shown.
			PARFile.SetKeyValue(Languages.Strings.CathodicMaxV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.CathodicMaxV + "," + Languages.Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);

			PARFile.SetKeyValue(Languages.Strings.AnodicMaxV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.AnodicMaxV + "," + Languages.Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);

			PARFile.SetKeyValue(Languages.Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.RestDurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.RestDriftRateMVMin, ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[4].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.TotalPoints, ScanProperties.Items[5].SubItems[1].Text);

			PARFile.SetKeyValue(Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            // Voltage range and I/E stability use literal keys, which match the literal reads in
            // the constructor.
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue("I/E Stability", InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[9].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.IRCompensation, InstrumentProperties.Items[10].SubItems[1].Text);

			PARFile.SetKeyValue(Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

			// The two limit rows are written by the shared helper, in the same section as the rows
			// above.
			SaveCommonLimits(Limits, PARFile);

			//Restore the culture back to what it was
			PowerSTAT.Languages.Strings.Culture = SafeCulture;
               
		}
		/// <summary>
		/// Each end-point row is printed as "label = value reference". The scan, instrument, cell
		/// and limit lists use GetCommonParameters, and lines are separated by "\n".
		/// </summary>
		public override string GetParameters()
		{
			string strParameters = ActionName + ":\n";
			foreach (ListViewItem temp in EndPointProperties.Items)
				strParameters += "  " + temp.SubItems[0].Text + " = " + temp.SubItems[1].Text + " " + temp.SubItems[2].Text + "\n";

			strParameters += GetCommonParameters(this.ScanProperties);
			strParameters += GetCommonParameters(this.InstrumentProperties);
			strParameters += GetCommonParameters(this.CellProperties);
			strParameters += GetCommonParameters(this.Limits);

			return strParameters;
		}

		/// <summary>
		/// Step height and step time must not be negative. Every other cell, including the end
		/// points, may be.
		/// </summary>
		protected override bool CanBeNegative(System.Windows.Forms.ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if ((lviSelectedItem.Text == Languages.Strings.StepHeightMV) ||
				(lviSelectedItem.Text == Languages.Strings.StepTimeS))
			{
				return false;
			}
			else
				return true;
		}
		#endregion

		#region Update Limits
		//There can be changes to the fields that are specific to only instrument models
		//Further once fixed they dont need updates
		public override void UpdateProperties()
		{
			// The colours of the current range and electrometer rows are reset first, so greying
			// from an earlier device does not carry over when this runs again.
			this.InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
			this.InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;

			//Check for booster and make the current range fixed
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				//Set current range fixed at the first available range
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;

				//Set the Electrometer to Differential only
				InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
			}
			//Check if only one electrometer mode is supported .. No point making it editable in that case
			if (InstrumentLimts.Electrometer.Length == 1)
			{
				//Set the Electrometer to the only supported mode
				InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
			}
			//Check if there are no voltage ranges
			if (InstrumentLimts.VoltageRanges == null)
			{
				//Make the voltage range read only and grey :)
				InstrumentProperties.Items[1].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
			else
			{
				//Make the voltage range writeable and white :)
				InstrumentProperties.Items[1].ForeColor = System.Drawing.SystemColors.WindowText;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
			}
			//Check if i/e stability is available
			if (m_ParentDevice.BRILAVEL4000Family)
			{
				//Make the I/E Stability writeable
				InstrumentProperties.Items[7].ForeColor = System.Drawing.SystemColors.WindowText;
				InstrumentProperties.Items[7].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
			}
			else
			{
				//Make the I/E Stability read only and grey
				InstrumentProperties.Items[7].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[7].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
		}
		#endregion
	}
}
