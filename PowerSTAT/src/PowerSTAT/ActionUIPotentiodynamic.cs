/*
 * Shows and edits one potentiodynamic ramp action as six WinForms list views whose cells hold all
 * of the action's settings. The constructor builds the rows, relabels them in the current language
 * and fills them from a PAR file section, reading under en-US so the key names match. The base
 * class's editing hooks (LoadListBox, CheckLimits, CheckLimitsOnEditLeave, ListBoxSelChange)
 * supply choices, check typed values and clamp dependent cells while the user edits. ActionScript
 * turns the current cell texts into one or two script commands, and SaveToFile writes the same
 * keys the constructor reads. Every member addresses rows by fixed index, so the item order set in
 * InitializeComponent is a shared contract across the whole class.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// The list views are the only store of settings; there are no separate value fields, so every
	/// change made to a cell is what ActionScript and SaveToFile later see.
	/// </summary>
	public class ActionUIPotentiodynamic : ActionUI
	{
		/// <summary>
		/// Two limit rows, each with a limit kind, a direction and a value; ActionScript writes
		/// both rows in order and the base class's LoadCommonLimits and SaveCommonLimits fill and
		/// persist them.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Rows 0 and 1 (step height in mV, step time in s) are edited; rows 2 and 3 (scan rate,
		/// total points) are drawn in grey and are only written by MakeAnyCalculations.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// Row 0 is the initial potential and row 1 the final one; column 1 holds the value in
		/// volts and column 2 the reference it is measured against.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
        /// <summary>
        /// Row 0 says whether the cell stays on and row 1 which cell to use; ActionScript writes
        /// row 1 before row 0.
        /// </summary>
        private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
        /// <summary>
        /// Hidden when built, but it is still registered in m_capabilities and placed by
        /// AdjustChildWindowsHeight; ActionScript, SaveToFile and GetParameters do not read its
        /// rows.
        /// </summary>
        private System.Windows.Forms.ListView PFIR;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Number of counted commands in the last string built by ActionScript: 1 normally, 2 when
		/// iR compensation adds the IR determination step. It is reset on each read of
		/// ActionScript, so it is 0 until that property has been read once.
		/// </summary>
		private int iScriptParts = 0;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The steps run in a fixed order: build rows, relabel them, read the file under en-US,
		/// convert numbers to the current culture, grey out rows the device cannot use, and
		/// register the tables.
		/// </summary>
		public ActionUIPotentiodynamic(Device _Device, VersaStatLimits.Limits limits, String strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Must follow InitializeComponent, because it indexes rows and columns that only exist
            // once the designer code has added them.
            LocalLanguageSupport();

            // The file keys are the en-US texts of the Strings resources, so the shared
            // Strings.Culture is switched while reading and put back afterwards.
            // LocalLanguageSupport already ran under the user's culture, so the row labels stay
            // translated.
            CultureInfo cultureBu = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
			// An exception thrown anywhere in this block ends the remaining reads at once; rows
			// not read yet keep their designer or device defaults, and the culture is still
			// restored below because the catch swallows the exception.
			try
			{
                // The PMC200 defaults are written before the file is read. The file's filter reads
                // are skipped for that device, which offers only its default filter; a bandwidth
                // value found in the file replaces its default.
                if (m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[8].SubItems[1].Text = limits.BandwidthLimits[4]; // High Speed bandwidth
                }

                // On a BRILAVEL4000 the default electrometer mode is Single Ended. A value read
                // from the file later replaces it.
                if (limits.Name.Contains("BRILAVEL4000"))
                    InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended"; //electrometer mode

                // The file object itself is rewritten, so a bandwidth saved as "1MHz" is read back
                // a few lines later as "High Speed" and is saved under the new text next time.
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    if (PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
                        PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
                }
				// Retrieving the saved .par file information
                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Value);
                // Endpoint keys join the row label and the column name with a comma, as SaveToFile
                // writes them, giving one key for the value and one for the reference.
                EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus);
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Value);
                EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus);
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepHeightMV);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepTimeS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ScanRateMVS);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);

                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
                // The voltage range, E2 filter and I/E stability reads each have their own try, so
                // a failure on one of these keys skips only that row instead of ending the whole
                // read.
                try
                {
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
                // Filter rows are read only for devices other than PMC200, so that device keeps
                // the default filter written at the top of the block.
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
                }
                try
                {
                    InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue("I/E Stability");
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
                // The LCI bandwidth row is read only after LoadCommonLimits, so an exception
                // inside that call leaves row 9 at its default.
                InstrumentProperties.Items[10].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);

                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

                LoadCommonLimits(Limits, PARFile);

                InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
            }
            catch (Exception)
            {
            }
			// Restores the caller's culture whether or not reading succeeded, so later Strings
			// lookups return translated text again.
			PowerSTAT.Languages.Strings.Culture = cultureBu;

            // Converting the values from a decimal format to a locale friendly format
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            // Total Points is left unconverted: it is a whole count with no decimal separator, and
            // SaveToFile likewise writes it without conversion.
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);

            // Overrides whatever the file held for iR compensation. Because ActionScript compares
            // this cell with "Enabled", the IR determination step and the DYNAMIC mode are never
            // produced for this device.
            if (m_ParentDevice.PMC200)
            {
                InstrumentProperties.Items[10].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[10].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[10].SubItems[1].Text = "Disabled";
            }

            // Only the colours change; the E2 filter value stays in the row and is still written
            // into the script.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
            }

            // Registers the six tables, PFIR included, with the base class's m_capabilities list
            // in this order.
            ActionId = VersaStatCommonDefinitions.ACTIONID.POTENTIODYNAMIC;
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(PFIR);
            m_capabilities.Add(Limits);
        }

        /// <summary>
        /// Rows 1 (Voltage Range) and 7 (I/E Stability) are not relabelled and keep their designer
        /// text. This matters because ListBoxSelChange matches row 1 by the literal "Voltage
        /// Range", and the constructor and SaveToFile use literal keys for both rows.
        /// </summary>
        private void LocalLanguageSupport()
        {
            EndPointProperties.Columns[0].Text = Strings.EndpointProperties;
            EndPointProperties.Columns[1].Text = Strings.Value;
            EndPointProperties.Columns[2].Text = Strings.Versus;
            EndPointProperties.Items[0].Text = Strings.InitialPotentialV;
            EndPointProperties.Items[1].Text = Strings.FinalPotentialV;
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
            CellProperties.Columns[0].Text = Strings.CellProperties;
            CellProperties.Columns[1].Text = Strings.Value;
            CellProperties.Items[0].Text = Strings.LeaveCellON;
            CellProperties.Items[1].Text = Strings.CellToUse;
            Limits.Columns[0].Text = Strings.Limits;
            Limits.Columns[1].Text = Strings.Direction;
            Limits.Columns[2].Text = Strings.Value;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only components created through the designer container are disposed here; the base
			// class handles the rest.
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
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I/E Stability"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Fast", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem34 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Time (s)"),
                                                                                                                                                    new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "6", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem36 = new System.Windows.Forms.ListViewItem(new string[] {
																						"Scan Rate (mV/s)",
																						"0.1666"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem(new string[] {
																						"Total Points",
																						"1851"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem38 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-0.25", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem39 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1.6", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem40 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
                                                                                                                                                    new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem41 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem42 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Fixed Value (ohms)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem43 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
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
            this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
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
            this.Limits.Location = new System.Drawing.Point(214, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(169, 64);
            this.Limits.TabIndex = 18;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.Click += new System.EventHandler(this.Limits_Click);
            this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Limits";
            this.columnHeader10.Width = 63;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 56;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 49;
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
            listViewItem15.Tag = "0~2";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~2";
            listViewItem19.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem26.Tag = "0~2";
            listViewItem26.UseItemStyleForSubItems = false;
            listViewItem29.Tag = "0~2";
            listViewItem29.UseItemStyleForSubItems = false;
            listViewItem31.Tag = "0~2";
            listViewItem31.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem4,
            listViewItem5,
            listViewItem7,
            listViewItem8,
            listViewItem10,
            listViewItem15,
            listViewItem19,
            listViewItem23,
            listViewItem26,
            listViewItem29,
            listViewItem31});
            this.InstrumentProperties.Location = new System.Drawing.Point(388, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(180, 216);
            this.InstrumentProperties.TabIndex = 17;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = System.Windows.Forms.View.Details;
            this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
            this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 112;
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
            listViewItem34.Tag = "0~1";
            listViewItem34.UseItemStyleForSubItems = false;
            listViewItem35.Tag = "0~1";
            listViewItem35.UseItemStyleForSubItems = false;
            listViewItem36.Tag = "0~0";
            listViewItem37.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem34,
            listViewItem35,
            listViewItem36,
            listViewItem37});
            this.ScanProperties.Location = new System.Drawing.Point(0, 70);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(210, 146);
            this.ScanProperties.TabIndex = 16;
            this.ScanProperties.TabStop = false;
            this.ScanProperties.UseCompatibleStateImageBehavior = false;
            this.ScanProperties.View = System.Windows.Forms.View.Details;
            this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
            this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Scan Properties";
            this.columnHeader6.Width = 105;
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
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem38.Tag = "0~1~2";
            listViewItem38.UseItemStyleForSubItems = false;
            listViewItem39.Tag = "0~1~2";
            listViewItem39.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem38,
            listViewItem39});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(210, 64);
            this.EndPointProperties.TabIndex = 15;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Endpoint Properties";
            this.columnHeader1.Width = 104;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 48;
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
            this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.CellProperties.FullRowSelect = true;
            this.CellProperties.GridLines = true;
            this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem40.Tag = "0~2";
            listViewItem40.UseItemStyleForSubItems = false;
            listViewItem41.Tag = "0~2";
            listViewItem41.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem40,
            listViewItem41});
            this.CellProperties.Location = new System.Drawing.Point(214, 70);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(169, 64);
            this.CellProperties.TabIndex = 20;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 98;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 66;
            // 
            // PFIR
            // 
            this.PFIR.AutoArrange = false;
            this.PFIR.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader13,
            this.columnHeader15});
            this.PFIR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.PFIR.FullRowSelect = true;
            this.PFIR.GridLines = true;
            this.PFIR.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem42.Tag = "0~1";
            listViewItem42.UseItemStyleForSubItems = false;
            listViewItem43.Tag = "0~2";
            listViewItem43.UseItemStyleForSubItems = false;
            this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem42,
            listViewItem43});
            this.PFIR.Location = new System.Drawing.Point(214, 140);
            this.PFIR.MultiSelect = false;
            this.PFIR.Name = "PFIR";
            this.PFIR.Scrollable = false;
            this.PFIR.Size = new System.Drawing.Size(169, 76);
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
            this.columnHeader15.Width = 65;
            // 
            // ActionUIPotentiodynamic
            // 
            this.Controls.Add(this.PFIR);
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUIPotentiodynamic";
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Defers the edit to the base HandleClick; the same pattern is used for the endpoint,
        /// scan, instrument, limits and cell tables, while PFIR has no click handlers wired.
        /// </summary>
        private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);		
		}

		/// <summary>
		/// MouseDown arrives before Click, so the position saved in the base fields m_iX and m_iY
		/// is the latest one when HandleClick runs for that press.
		/// </summary>
		private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            m_iX = e.X;
            m_iY = e.Y;
		}

		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);		
		}

		private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            m_iX = e.X;
            m_iY = e.Y;
		}

		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);		
		}

		private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            m_iX = e.X;
            m_iY = e.Y;
		}
		
		private void Limits_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);		
		}

		private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            m_iX = e.X;
            m_iY = e.Y;
		}

		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);		
		}

		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            m_iX = e.X;
            m_iY = e.Y;
		}

		/// <summary>
		/// Makes each table just tall enough for its rows: height is the last row's bottom plus 5
		/// px, so a last row ending at 59 gives a height of 64. The left column stacks endpoints
		/// then scan, and the right column stacks limits, cell, then PFIR, each 5 px below the one
		/// above. Each table needs at least one row, because Items[Count - 1] with no rows throws.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
            EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
            // The scan table must be moved after the endpoint table is resized, since its top is
            // taken from EndPointProperties.Bottom.
            ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
            ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
            Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
            InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
            CellProperties.Location = new Point(CellProperties.Location.X, Limits.Bottom + 5);
            CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
            PFIR.Location = new Point(PFIR.Location.X, CellProperties.Bottom + 5);
            PFIR.Size = new Size(PFIR.Width, PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 5);
		}

        /// <summary>
        /// Returns a single default graph type index for this action.
        /// </summary>
        public override int[] DefaultGraphTypeIndex()
        {
            return new int[] { 7 };
        }

        /// <summary>
        /// When row 10 reads "Enabled", an ACSTATC command and a TimeDly are written before the
        /// DCRamp_ command; otherwise only DCRamp_ is written. The DCRamp_ fields follow a fixed
        /// order that the script reader depends on, so fields must not be reordered.
        /// </summary>
        public override string ActionScript
		{
			get
			{
                string strActionScript = "";
                // Reset on each read so the count always matches the string being returned.
                iScriptParts = 0;

                // First do the PF IR determination
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                {
                    strActionScript += "ACSTATC(";										// script text
                    iScriptParts++;
                    strActionScript += "0.010,";										// famp
                    strActionScript += "0,";											// fper
                    strActionScript += "vs OC,";										// bias vs
                    strActionScript += "IRDET,";	 									// data quality - always use IRDET
                    strActionScript += "PSTAT,";										// measure
                    strActionScript += "AUTO,";         								// current
                    strActionScript += "AUTO,";											// potential
                    strActionScript += CellProperties.Items[1].SubItems[1].Text + ",";	// cell
                    strActionScript += "YES,";	    									// autostart
    				strActionScript += "1000,";		                            		// samprate (Hz)
                    strActionScript += "1000,";		                            		// sampper  (normal)
                    strActionScript += "Linear,";	                            		// sweep
                    strActionScript += "1,";           									// fconst (1 cycle)
                    strActionScript += "0,";	                                       	// sett
                    strActionScript += "1,";		                                 	// setsamp
                    strActionScript += "AUTO,";											// filters
                    strActionScript += "AUTO,";											// bandwidth limit
                    strActionScript += "+/-6V,";										// manually set voltage range
                    strActionScript += "Disabled)";										// iR compensation

	                // The delay is appended without incrementing iScriptParts, so with iR
	                // compensation on, the count is 2 even though three commands are present.
	                strActionScript += "TimeDly(0,1,IR Determination)";		// Add a delay between the two actions
                }

                strActionScript += "DCRamp_(";											// script text
                iScriptParts++;
                // The cell text is parsed with the current culture, divided by
                // AppliedVoltageScaleFactor and multiplied by VoltagePolarityMultiplier, then
                // passed through ConvertNDStoEnglishCulture as SaveToFile does. For example, -0.25
                // V with factor 2 and multiplier -1 becomes 0.125.
                strActionScript += ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                strActionScript += EndPointProperties.Items[0].SubItems[2].Text + ",";												// vs
			    strActionScript += ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                strActionScript += EndPointProperties.Items[1].SubItems[2].Text + ",";												// vs
                // Step height is converted from mV to V before the same scaling: 1 mV with factor
                // 1 and multiplier -1 becomes -0.001.
                strActionScript += ConvertNDStoEnglishCulture((((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000) / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";  // Convert mV to V
                // The step time is written as typed, with no scaling or polarity applied.
                strActionScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";                                               // Dwell time
                
                // With iR compensation on, the mode is DYNAMIC whatever row 2 says. Otherwise
                // "Auto" maps to AVERAGE, and "4/4", "Average" or "None" are passed through as
                // shown.
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                    strActionScript += "DYNAMIC,";
                else
                {
                    if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                        strActionScript += "AVERAGE,";
                    else
                        strActionScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                }
                
                strActionScript += "PSTAT,";											// Action
                // The limit kind goes through the base FixupLimitText before being written;
                // direction and value follow, and the value is converted to the English number
                // format.
                strActionScript += this.FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                strActionScript += Limits.Items[0].SubItems[1].Text + ",";
                strActionScript += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                strActionScript += this.FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                strActionScript += Limits.Items[1].SubItems[1].Text + ",";
                strActionScript += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                strActionScript += InstrumentProperties.Items[0].SubItems[1].Text + ",";
                strActionScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
                    strActionScript += "10HZ,";
                else
                    strActionScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                
                if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
                strActionScript += "10HZ,";
                else
                    strActionScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                
                if (InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
					strActionScript += "10HZ,";	
                else
                    strActionScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                
                // The iR compensation text is written, then a fixed cell voltage of 0, then a Yes
                // or No flag derived from the same row.
                strActionScript += InstrumentProperties.Items[10].SubItems[1].Text + ","; // iR Comp
                strActionScript += "0,"; // cell voltage
                
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                    strActionScript += "Yes,";
                else
                    strActionScript += "No,";

                strActionScript += CellProperties.Items[1].SubItems[1].Text + ",";	// cell num
				strActionScript += CellProperties.Items[0].SubItems[1].Text + ",";	// cell state
				strActionScript += InstrumentProperties.Items[8].SubItems[1].Text + ","; // bandwidth
                strActionScript += InstrumentProperties.Items[9].SubItems[1].Text + ","; // LCI bandwidth
                strActionScript += InstrumentProperties.Items[1].SubItems[1].Text + ","; // Voltage Range
                // I/E stability is the last field and closes the command's parameter list.
                strActionScript += InstrumentProperties.Items[7].SubItems[1].Text + ")";
    
                return strActionScript;
			}
		}

		/// <summary>
		/// Returns only what the last read of ActionScript computed, so the caller must read
		/// ActionScript before calling this.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return iScriptParts;
		}

		public override bool AcqInProgress
		{
			set
			{
				// Editing is enabled only when acquisition has stopped and
				// Administration.CanModifyProperties allows it; in every other case the whole
				// control is disabled.
				if (value == false && Administration.CanModifyProperties()) // Acq Stopped
				{
					this.Enabled = true;
				}
				else
				{
					this.Enabled = false;
				}

			}
		}

		/// <summary>
		/// Shows or hides the instrument, limits and cell tables; the endpoint and scan tables stay
		/// visible, and PFIR's visibility is not touched.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if (bEnable)
			{
                InstrumentProperties.Visible = true;
                Limits.Visible = true;
                CellProperties.Visible = true;
			}
			else
			{
                InstrumentProperties.Visible = false;
                Limits.Visible = false;
                CellProperties.Visible = false;
			}
		}		

		/// <summary>
		/// Reads the endpoint, step height and step time already in the tables, not a value still
		/// being edited. Scan rate is the step height in mV divided by the step time: 1 mV over 6 s
		/// gives 0.1666… mV/s. Total points is the potential span divided by the step height in V,
		/// with 0.5 added, converted by Convert.ToInt32, plus one for the starting point.
		/// </summary>
		private void MakeAnyCalculations()
		{
			//-------------------Scan Properties Calculator---------------------
			double dStartPotential = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double dEndPotential   = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			
			// The span ignores direction, so a ramp from 1.6 down to -0.25 gives the same 1.85 V
			// as one going up.
			double dRange = Math.Abs(Math.Max(dStartPotential, dEndPotential) - Math.Min(dStartPotential, dEndPotential));
			double dStepTime		= Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);					
			double dStepHeight      = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000;  // Convert mV to V
			
			// Calculate Scan Rate, Total Points.
			ScanProperties.Items[2].SubItems[1].Text = Convert.ToDouble((dStepHeight * 1000) / dStepTime).ToString();			// in mV/s
            // A zero step time yields an infinite scan rate text, while a zero step height makes
            // Convert.ToInt32 throw an OverflowException that CheckLimits catches.
            ScanProperties.Items[3].SubItems[1].Text = Convert.ToInt32(dRange / dStepHeight + 0.5) + 1 + "";
			//--------------------------------End-------------------------------
		}

		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dNewValue = Convert.ToDouble(strNewValue);

                if ((lviSelectedItem.Text == Strings.InitialPotentialV)
                    || (lviSelectedItem.Text == Strings.FinalPotentialV))
				{
                    string strVS = lviSelectedItem.SubItems[2].Text;
					double dMax, dMin;

                    // The limits depend on the reference already in column 2 of the row being
                    // edited: "vs Ref" uses MaxAppliedPotential and MinAppliedPotential, and any
                    // other reference uses the HighestRange pair.
                    if (strVS == "vs Ref")
                    {
                        dMax = MaxAppliedPotential;
                        dMin = MinAppliedPotential;
                    }
                    else
                    {
                        dMax = HighestRangeMaxAppliedPotential;
                        dMin = HighestRangeMinAppliedPotential;
                    }

					if ((dNewValue > dMax) || (dNewValue < dMin))
						return false;
                }
                if (lviSelectedItem.Text == Strings.StepHeightMV)
                {
                    // The entry is in mV and the limits are in V, so 1 mV is checked as 0.001.
                    if ((dNewValue / 1000) > InstrumentLimts.MaxStepHeight || (dNewValue / 1000) < InstrumentLimts.MinStepHeight)
                        return false;
                }
                if (lviSelectedItem.Text == Strings.StepTimeS && dNewValue != 0) // allow zero until next item changes
                {
                    if (dNewValue > InstrumentLimts.MaxStepWidth)
                        return false;
                    if (dNewValue < InstrumentLimts.MinStepWidth)
                        return false;
                }
				// Handle any Auto-updating of values
				MakeAnyCalculations();
			}
			catch (Exception)
			{
			}

			return true;
		}

        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double dNewValue = Convert.ToDouble(strNewValue);

            // When iR compensation is enabled, a step time below 2 s is raised to 2.
            if (lviSelectedItem.Text == Strings.StepTimeS && InstrumentProperties.Items[10].SubItems[1].Text == "Enabled" && dNewValue < 2)
                ScanProperties.Items[1].SubItems[1].Text = "2";
            // A step height below the minimum is replaced by the minimum in mV, formatted with up
            // to nine decimals; a minimum of 0.00001 V is written as "0.01".
            if (lviSelectedItem.Text == Strings.StepHeightMV && (dNewValue / 1000) < InstrumentLimts.MinStepHeight)
                ScanProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinStepHeight * 1000).ToString("0.#########");

        }

		/// <summary>
		/// Reacts to a choice made in the drop-down list for a row. The iR compensation check
		/// stands alone, while current range, voltage range and endpoint reference form one if/else
		/// chain.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
            if (strProperty == Strings.IRCompensation)
            {
                string strVal = lb.Text;

                // Enabling iR compensation raises a step time below 2 s to 2, the same rule
                // CheckLimitsOnEditLeave applies when the step time itself is edited.
                if (strVal == "Enabled" && (Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text) < 2))
    		    {
    			    ScanProperties.Items[1].SubItems[1].Text = "2";     // Set Dwell time to at least 2 seconds
                }
            }

            if (strProperty == Strings.CurrentRange)
            {
                string strVal = lb.Text;

                // On a BRILAVEL4000, the 200mA, 2A and 20A ranges force the Differential
                // electrometer mode, and the row is greyed out. Picking any other range makes the
                // row active again but keeps its value.
                if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
                {
                    // Any other current range makes the electrometer row black again but leaves
                    // its value at "Differential" until changed.
                    if (strVal == "200mA" || strVal == "2A" || strVal == "20A")
                    {
                        InstrumentProperties.Items[3].SubItems[1].Text = "Differential"; // Set Electrometer Mode
                        InstrumentProperties.Items[3].ForeColor = Color.DimGray;
                    }
                    else
                    {
                        InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
                    }
                }
            }

            else if (strProperty == "Voltage Range")
            {
                // The new range is stored in the base VoltageRange before the clamping below reads
                // MaxAppliedPotential and the related limits.
                VoltageRange = lb.Text;
								
                // First update the arrays
                double dVal = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                string strVS = EndPointProperties.Items[0].SubItems[2].Text;

                double dMax, dMin;

                if (strVS == "vs Ref")
                {
                    dMax = MaxAppliedPotential;
                    dMin = MinAppliedPotential;
                }
                else
                {
                    dMax = HighestRangeMaxAppliedPotential;
                    dMin = HighestRangeMinAppliedPotential;
                }

                // Values outside the chosen reference's limits are set to the nearest limit: with
                // a maximum of 10, an initial potential of 12 becomes "10". Both endpoints are
                // handled the same way, each with its own reference.
                if (dVal > dMax)
                    EndPointProperties.Items[0].SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
                if (dVal < dMin)
                    EndPointProperties.Items[0].SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);

                dVal = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
                strVS = EndPointProperties.Items[1].SubItems[2].Text;

                if (strVS == "vs Ref")
                {
                    dMax = MaxAppliedPotential;
                    dMin = MinAppliedPotential;
                }
                else
                {
                    dMax = HighestRangeMaxAppliedPotential;
                    dMin = HighestRangeMinAppliedPotential;
                }

                if (dVal > dMax)
                    EndPointProperties.Items[1].SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
                if (dVal < dMin)
                    EndPointProperties.Items[1].SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);

                dVal = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);

                // The step height in mV is compared with the applied potential limits scaled by
                // 1000 and is set to the nearest of those bounds.
                if ((dVal / 1000) < MinAppliedPotential)
                    ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential * 1000).ToString(CultureInfo.CurrentCulture);
                if ((dVal / 1000) > MaxAppliedPotential)
                    ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential * 1000).ToString(CultureInfo.CurrentCulture);
            }
            else if (strProperty == Strings.InitialPotentialV || strProperty == Strings.FinalPotentialV)
            {
                // lb.Text is compared with "vs Ref"; any other text selects the HighestRange limit
                // pair.
                string strVS = lb.Text;
                double dMax, dMin;
                if (strVS == "vs Ref")
                {
                    dMax = MaxAppliedPotential;
                    dMin = MinAppliedPotential;
                }
                else
                {
                    dMax = HighestRangeMaxAppliedPotential;
                    dMin = HighestRangeMinAppliedPotential;
                }

                ListViewItem lvi = null;
                if (strProperty == Strings.InitialPotentialV)
                {
                    lvi = EndPointProperties.Items[0];
                }
                else if (strProperty == Strings.FinalPotentialV)
                {
                    lvi = EndPointProperties.Items[1];
                }

                // Only the row whose label matched is clamped; the other endpoint keeps its value.
                if (lvi != null)
                {
                    double dVal = Convert.ToDouble(lvi.SubItems[1].Text);
                    if (dVal > dMax)
                        lvi.SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
                    if (dVal < dMin)
                        lvi.SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);
                }
            }
		}

		/// <summary>
		/// Fills the small editing list box for the clicked cell. The endpoint and limits tables
		/// choose by column through m_iSelSubItemIndex, and the instrument and cell tables choose
		/// by row through lvi.Index. The scan table and unlisted cells get no items.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			//*NOTE: 'lb' points to the small editing list box

			switch (lv.Name)
			{
              case "EndPointProperties":
                // Column 2 lists the three references; any other column gets True and False.
                if(m_iSelSubItemIndex==2)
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
				break;
			case "ScanProperties":
				// No code
				break;
			case "InstrumentProperties":
                // Row numbers here must match the InstrumentProperties order, since each case
                // lists the choices for that row.
                switch (lvi.Index)
                {
                    case 0:
                        // Current Range
                        foreach (string str in InstrumentLimts.CurrentRanges)
                            lb.Items.Add(str);
                        break;
                    case 1:
                        // Applied Voltage Range
                        foreach (string str in InstrumentLimts.VoltageRanges)
                            lb.Items.Add(str);
                        break;
                    case 2:
                        // Acq Mode
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        lb.Items.Add("None");
                        break;
                    case 3:
                        // Electrometer Mode
                        foreach (string str in InstrumentLimts.Electrometer)
                            lb.Items.Add(str);
                        break;
                    case 4:
                    case 5:
                    case 6:
                        // E and I Filters
                        foreach (string str in InstrumentLimts.Filters)
                            lb.Items.Add(str);
                        break;
                    case 7:
                        // IE Stability
                        lb.Items.Add("Fast");
                        lb.Items.Add("Moderate");
                        lb.Items.Add("Slow");
                        lb.Items.Add("Extra Slow");
                        break;
                    case 8:
                        // Bandwidth limit
                        foreach (string str in InstrumentLimts.BandwidthLimits)
                            lb.Items.Add(str);
                        break;
                    case 9:
                        // LCI Bandwidth limit
                        foreach (string str in InstrumentLimts.LCIBandwidthLimits)
                            lb.Items.Add(str);
                        break;
                    case 10:
                        // iR Compensation enabled/disabled
                        lb.Items.Add("Enabled");
                        lb.Items.Add("Disabled");
                        break;
                }
				break;
			case "Limits":
				switch(m_iSelSubItemIndex)
				{
				case 0:
					// limits
					lb.Items.Add("None");
					lb.Items.Add("Current(A)");
					lb.Items.Add("Potential(V)");
					lb.Items.Add("Charge(C)");
					lb.Items.Add("Aux Input(V)");
                    lb.Items.Add("E2 Potential(V)");
					break;
				case 1:
					// direction
					lb.Items.Add("<");
					lb.Items.Add(">");
					break;
				// The limit value column gets no choices, so its value is typed rather than
				// picked.
				default:
					break;
				}
				break;

            case "CellProperties":
                switch (lvi.Index)
                {
                    case 0:
                        // Leave Cell ON?
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;
                    case 1:
                        // Cell Mux
                        lb.Items.Add("External");
                        // "Internal" is offered only when the instrument limits say an internal
                        // cell is supported.
                        if (InstrumentLimts.IsInternalCellSupported)
                            lb.Items.Add("Internal");
                        break;
                }
                break;
			}
		}

		/// <summary>
		/// Written as the "Name" key by SaveToFile and used as the heading in GetParameters.
		/// </summary>
		public override string ActionName
		{
			get
			{
				return ("Potentiodynamic");
			}
		}

        /// <summary>
        /// Selects the section "Action" plus the index, so index 3 gives "Action3". If setting the
        /// tag throws, the section is added first and then selected. Keys are written under en-US
        /// so they match what the constructor reads.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            try
            {
                PARFile.Tag = "Action" + iIndex;
            }
            catch (Exception)
            {
                PARFile.Add("Action" + iIndex);
                PARFile.Tag = "Action" + iIndex;
            }

            // These two keys are literal strings, so they are written before the culture switch
            // without any effect on their names.
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);

            // For the following Keys, we need to save them in the English-US locale
            CultureInfo cultureBu = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

            // Save the Endpoint Properties tab
            PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
            PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);

            // Save the ScanProperties tab
            PARFile.SetKeyValue(Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);

            // Save the InstrumentProperties tab
            PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue("I/E Stability", InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[9].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IRCompensation, InstrumentProperties.Items[10].SubItems[1].Text);

            // Save the CellProperties tab
            PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

            // Limit rows are written by the base class, inside the en-US window like the keys
            // above.
            SaveCommonLimits(Limits, PARFile);

            // Restores the user's culture so labels and lookups after saving are translated again.
            PowerSTAT.Languages.Strings.Culture = cultureBu;
        }		

        /// <summary>
        /// Builds a readable summary with one line per row. Endpoints show value and reference
        /// together, and the scan, instrument, cell and limits tables go through
        /// GetCommonParameters; PFIR is not included.
        /// </summary>
        public override string GetParameters()
        {
            string strValue = ActionName + ":\n";

            foreach (ListViewItem lvi in EndPointProperties.Items)
                strValue += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";

            strValue += this.GetCommonParameters(ScanProperties);
            strValue += this.GetCommonParameters(InstrumentProperties);
            strValue += this.GetCommonParameters(CellProperties);
            strValue += this.GetCommonParameters(Limits);

            return strValue;
        }

        /// <summary>
        /// First resets the current range and electrometer rows to normal colour, then greys out
        /// and forces values according to the device. The later steps can override earlier ones.
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
            InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
            // With a booster defined, the current range is forced to the first available range,
            // the electrometer mode to "Differential", and both rows are greyed.
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            // Runs after the booster step, so a single electrometer entry replaces "Differential"
            // if the two cases meet.
            if(InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }
            // A null voltage range list greys row 1 but keeps its text, which ActionScript and
            // SaveToFile still write.
            if (InstrumentLimts.VoltageRanges == null)
            {
                InstrumentProperties.Items[1].ForeColor = Color.DimGray;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = Color.DimGray;
            }
            else
            {
                InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = SystemColors.WindowText;
            }

            // I/E Stability is shown as active only on the BRILAVEL4000 family.
            if (m_ParentDevice.BRILAVEL4000Family)
            {
                InstrumentProperties.Items[7].ForeColor = SystemColors.WindowText;
                InstrumentProperties.Items[7].SubItems[1].ForeColor = SystemColors.WindowText;
            }
            else
            {
                InstrumentProperties.Items[7].ForeColor = Color.DimGray;
                InstrumentProperties.Items[7].SubItems[1].ForeColor = Color.DimGray;
            }
        }
    }
}
