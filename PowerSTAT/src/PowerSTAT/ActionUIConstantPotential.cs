/*
 * Builds and runs the settings panel for a constant potential step, held in six ListViews whose
 * rows are read and written by fixed index. The constructor fills the rows from a PARFile2
 * section. It switches Languages.Strings to en-US so the file keys resolve to their English names,
 * then converts the numeric texts to the current culture for display. Edits go through the base
 * class's click, list box and edit hooks, which this class overrides to supply choices, reject
 * out-of-range values and recompute the point counts. ActionScript and SaveToFile read the same
 * rows back by index, so any change to row order must be made in all of these places together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerSTAT
{
	public class ActionUIConstantPotential : ActionUI
	{
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Row 0 is the applied potential, with the value in column 1 and the reference ("vs Ref",
		/// "vs OC", "vs Previous") in column 2; row 1 is Accrue Q.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Rows by index: 0 time per point, 1 duration, 2 delta resolution, 3 delta I, 4 delta Q, 5
		/// and 6 the computed minimum and maximum point counts. The row 4 label is itself a
		/// setting: its mC or mAh suffix chooses the unit of the delta Q value.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// Row 0 is Leave Cell ON, row 1 is the cell to use.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		/// <summary>
		/// iR compensation values: row 0 is the user-defined resistance and row 1 is Use Previous.
		/// The list is shown only while row 9 of InstrumentProperties reads "Enabled".
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Two limit rows, each with a type, a direction ("&lt;" or "&gt;") and a numeric value in
		/// columns 0, 1 and 2.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Load order matters. Labels are localised first, then the values are read from the file
        /// under en-US, then the culture is restored and the numeric texts are converted for
        /// display. Only after that are the flag and device rules applied. Those rules can
        /// overwrite values that came from the file.
        /// </summary>
        public ActionUIConstantPotential(Device _Device, VersaStatLimits.Limits limits, String strParentNode, PARFile2 PARFile, int iFlags)
            : base(_Device, limits, strParentNode, PARFile)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Runs before the culture switch, so headers and row labels appear in the user's UI
            // culture. The file keys below are looked up under en-US.
            LocalLanguageSupport();

            System.Globalization.CultureInfo originalCultureInfo = Languages.Strings.Culture;
            // Each Languages.Strings property read inside the try yields the en-US text, which is
            // the key form used in the file. SaveToFile makes the same switch, so the keys written
            // and read match.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            try
            {
                // When using PMC200, set the Filters and Cradle to the proper values that the instrument is supposed to use.
                if (m_ParentDevice.PMC200)
                {
                    // For PMC200 the filter and bandwidth rows start from the instrument's default
                    // entries. The file's filter reads below are skipped for it, as it offers only its
                    // default filter; the bandwidth value is read from the file.
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
                }

                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    // BRILAVEL4000 starts with Single Ended. A stored electrometer mode at line 103
                    // still replaces it.
                    InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
                }

                // The file value is rewritten before the bandwidth row is read further down, so a
                // stored "1MHz" shows as "High Speed" on this instrument.
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")
                {
                    PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, "High Speed");
                }

                // The potential value and its reference are stored under composite keys, the
                // potential label joined to the column label with a comma.
                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Value);
                EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Versus);
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.AccrueQ);

                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TimePerPointS);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DurationS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DeltaResolution);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DeltaI_mA);

                // The delta Q key carries its unit. "Delta Q (mC)" is tried first and "Delta Q
                // (mAh)" only when that read throws. The key that succeeded becomes the row label,
                // which later drives the unit conversion in ActionScript. If both reads throw, the
                // exception reaches the outer catch and the remaining rows are not loaded.
                string scanPropertiesQString = "Delta Q (mC)";
                try
                {
                    ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(scanPropertiesQString);
                }
                catch (Exception)
                {
                    scanPropertiesQString = "Delta Q (mAh)";
                    ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(scanPropertiesQString);
                }
                ScanProperties.Items[4].Text = scanPropertiesQString;

                ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.MinTotalPoints);
                ScanProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.MaxTotalPoints);

                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CurrentRange);
                // A literal key is used here and the read may throw; when it does, the row keeps
                // its designer default of "+/-6V" and loading goes on.
                try
                {
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.AcquisitionMode);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.EFilter);
                // A failure reading the E2 filter leaves the designer default "Auto" and does not
                // stop the following reads.
                try
                {
                    InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.E2Filter);
                }
                catch (Exception)
                {

                }
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IFilter);
                }
                InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);
                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);
                InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IRCompensation);

                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);

                PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.UserDefinedOhms);
                PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.UsePrevious);

                // LoadCommonLimits is given the Limits list and the same file while the culture is
                // still en-US.
                LoadCommonLimits(Limits, PARFile);
            }
            catch (Exception)
            {
            }

            // Restored after the try/catch, so the culture is put back even when loading stopped
            // early.
            Languages.Strings.Culture = originalCultureInfo;

            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);

            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
            ScanProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[4].SubItems[1].Text);

            PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

            // Only the lowest bit is tested; any other bits in iFlags have no effect here. With
            // the bit set, the Accrue Q row is forced to "Yes" whatever the file held.
            if (iFlags != 0)
            {
                if ((iFlags & 0x01) == 1)
                {
                    // If "Accruing" require "Leave Cell ON = Yes"
                    EndPointProperties.Items[1].SubItems[1].Text = "Yes";
                }
            }

            // Shows the compensation list for an enabled iR setting. The next check can undo this,
            // because it runs afterwards.
            if (InstrumentProperties.Items[9].SubItems[1].Text == "Enabled")
            {
                PFIR.Visible = true;
            }

            // With an "Auto" current range or a PMC200 device, iR compensation is forced to
            // "Disabled", greyed out and its list hidden, even if the file had it enabled. Any
            // other range restores the normal label colour.
            if (InstrumentProperties.Items[0].SubItems[1].Text == "Auto" || m_ParentDevice.PMC200)
            {
                InstrumentProperties.Items[9].ForeColor = Color.DimGray;
                InstrumentProperties.Items[9].SubItems[1].ForeColor = Color.DimGray;
                InstrumentProperties.Items[9].SubItems[1].Text = "Disabled";
                PFIR.Visible = false;
            }
            else
            {
                InstrumentProperties.Items[9].ForeColor = SystemColors.WindowText;
            }           

            // Only the E2 filter row's colours change; its value stays and is still saved and sent
            // in the script.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
            }

            ActionId = VersaStatCommonDefinitions.ACTIONID.CONSTANTPOTENTIAL;
            
            // All six lists are registered with the base class's m_capabilities collection.
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(Limits);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(PFIR);
        }
		/// <summary>
		/// Sets column headers and row labels from Languages.Strings. Voltage Range (instrument row
		/// 1) and Delta Q (scan row 4) are not relabelled. Other code compares those labels with
		/// the fixed English texts "Voltage Range", "Delta Q (mC)" and "Delta Q (mAh)", so
		/// translating them would break those comparisons.
		/// </summary>
		private void LocalLanguageSupport()
		{
			Limits.Columns[0].Text = Languages.Strings.Limits;
			Limits.Columns[1].Text = Languages.Strings.Direction;
			Limits.Columns[2].Text = Languages.Strings.Value;

			EndPointProperties.Columns[0].Text = Languages.Strings.StepProperties;
			EndPointProperties.Columns[1].Text = Languages.Strings.Value;
			EndPointProperties.Columns[2].Text = Languages.Strings.Versus;

			EndPointProperties.Items[0].Text = Languages.Strings.PotentialV;
			EndPointProperties.Items[1].Text = Languages.Strings.AccrueQ;

			ScanProperties.Columns[0].Text = Languages.Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Languages.Strings.Value;

			ScanProperties.Items[0].Text = Languages.Strings.TimePerPointS;
			ScanProperties.Items[1].Text = Languages.Strings.DurationS;
			ScanProperties.Items[2].Text = Languages.Strings.DeltaResolution;
			ScanProperties.Items[3].Text = Languages.Strings.DeltaI_mA;
			ScanProperties.Items[5].Text = Languages.Strings.MinTotalPoints;
			ScanProperties.Items[6].Text = Languages.Strings.MaxTotalPoints;

			InstrumentProperties.Columns[0].Text = Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Languages.Strings.Value;

			InstrumentProperties.Items[0].Text = Languages.Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Languages.Strings.AcquisitionMode;
			InstrumentProperties.Items[3].Text = Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[4].Text = Languages.Strings.EFilter;
			InstrumentProperties.Items[5].Text = Languages.Strings.E2Filter;
			InstrumentProperties.Items[6].Text = Languages.Strings.IFilter;
			InstrumentProperties.Items[7].Text = Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[8].Text = Languages.Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[9].Text = Languages.Strings.IRCompensation;

			CellProperties.Columns[0].Text = Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text = Languages.Strings.Value;
      
			CellProperties.Items[0].Text = Languages.Strings.LeaveCellON;
			CellProperties.Items[1].Text = Languages.Strings.CellToUse;

			PFIR.Columns[0].Text = Languages.Strings.Compensation;
			PFIR.Columns[1].Text = Languages.Strings.Value;

			PFIR.Items[0].Text = Languages.Strings.UserDefinedOhms;
			PFIR.Items[1].Text = Languages.Strings.UsePrevious;
		}
        /// <summary>
        /// Replaces the reference text of the potential row. A null or empty argument leaves the
        /// current reference unchanged.
        /// </summary>
        public void SetVoltsVersus(String voltVsWhat)
        {
            if (!String.IsNullOrEmpty(voltVsWhat))
            {
                this.EndPointProperties.Items[0].SubItems[2].Text = voltVsWhat;
            }
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            System.Windows.Forms.ListViewItem listViewItem114 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem115 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem116 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
            System.Windows.Forms.ListViewItem listViewItem117 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Accrue Q"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem118 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2A", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem119 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem120 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "4/4", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem121 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Differential", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem122 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem123 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem124 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem125 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem126 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem127 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem128 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem129 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem130 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Resolution"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem131 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta I (mA)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem132 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Q (mAh)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem133 = new System.Windows.Forms.ListViewItem(new string[] {
            "Min. Total Points",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem134 = new System.Windows.Forms.ListViewItem(new string[] {
            "Max Total Points",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem135 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem136 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem137 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem138 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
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
            listViewItem114.Tag = "2~2~1";
            listViewItem114.UseItemStyleForSubItems = false;
            listViewItem115.Tag = "2~2~1";
            listViewItem115.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem114,
            listViewItem115});
            this.Limits.Location = new System.Drawing.Point(400, 74);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(168, 68);
            this.Limits.TabIndex = 13;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.Click += new System.EventHandler(this.Limits_Click);
            this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Limits";
            this.columnHeader10.Width = 67;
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
            listViewItem116.Tag = "0~1~2";
            listViewItem116.UseItemStyleForSubItems = false;
            listViewItem117.Tag = "0~2";
            listViewItem117.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem116,
            listViewItem117});
            this.EndPointProperties.LabelWrap = false;
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(196, 68);
            this.EndPointProperties.TabIndex = 14;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Step Properties";
            this.columnHeader1.Width = 87;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 43;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 73;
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
            listViewItem118.Tag = "0~2";
            listViewItem118.UseItemStyleForSubItems = false;
            listViewItem119.Tag = "0~2";
            listViewItem119.UseItemStyleForSubItems = false;
            listViewItem120.Tag = "0~2";
            listViewItem120.UseItemStyleForSubItems = false;
            listViewItem121.Tag = "0~2";
            listViewItem121.UseItemStyleForSubItems = false;
            listViewItem122.Tag = "0~2";
            listViewItem122.UseItemStyleForSubItems = false;
            listViewItem123.Tag = "0~2";
            listViewItem123.UseItemStyleForSubItems = false;
            listViewItem124.Tag = "0~2";
            listViewItem124.UseItemStyleForSubItems = false;
            listViewItem125.Tag = "0~2";
            listViewItem125.UseItemStyleForSubItems = false;
            listViewItem126.Tag = "0~2";
            listViewItem126.UseItemStyleForSubItems = false;
            listViewItem127.Tag = "0~2";
            listViewItem127.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem118,
            listViewItem119,
            listViewItem120,
            listViewItem121,
            listViewItem122,
            listViewItem123,
            listViewItem124,
            listViewItem125,
            listViewItem126,
            listViewItem127});
            this.InstrumentProperties.Location = new System.Drawing.Point(200, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(196, 260);
            this.InstrumentProperties.TabIndex = 16;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = System.Windows.Forms.View.Details;
            this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
            this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 118;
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
            listViewItem128.Tag = "0~1";
            listViewItem128.UseItemStyleForSubItems = false;
            listViewItem129.Tag = "0~1";
            listViewItem129.UseItemStyleForSubItems = false;
            listViewItem130.Tag = "0~1";
            listViewItem130.UseItemStyleForSubItems = false;
            listViewItem131.Tag = "0~1";
            listViewItem131.UseItemStyleForSubItems = false;
            listViewItem132.Tag = "2~1";
            listViewItem132.UseItemStyleForSubItems = false;
            listViewItem133.Tag = "0~0";
            listViewItem134.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem128,
            listViewItem129,
            listViewItem130,
            listViewItem131,
            listViewItem132,
            listViewItem133,
            listViewItem134});
            this.ScanProperties.Location = new System.Drawing.Point(0, 74);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(196, 186);
            this.ScanProperties.TabIndex = 15;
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
            this.columnHeader7.Width = 86;
            // 
            // CellProperties
            // 
            this.CellProperties.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.CellProperties.AutoArrange = false;
            this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader14,
            this.columnHeader16});
            this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.CellProperties.FullRowSelect = true;
            this.CellProperties.GridLines = true;
            this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem135.Tag = "0~2";
            listViewItem135.UseItemStyleForSubItems = false;
            listViewItem136.Tag = "0~2";
            listViewItem136.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem135,
            listViewItem136});
            this.CellProperties.LabelWrap = false;
            this.CellProperties.Location = new System.Drawing.Point(400, 0);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 68);
            this.CellProperties.TabIndex = 18;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 101;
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
            this.PFIR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.PFIR.FullRowSelect = true;
            this.PFIR.GridLines = true;
            this.PFIR.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem137.Tag = "0~1";
            listViewItem137.UseItemStyleForSubItems = false;
            listViewItem138.Tag = "0~2";
            listViewItem138.UseItemStyleForSubItems = false;
            this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem137,
            listViewItem138});
            this.PFIR.Location = new System.Drawing.Point(400, 148);
            this.PFIR.MultiSelect = false;
            this.PFIR.Name = "PFIR";
            this.PFIR.Scrollable = false;
            this.PFIR.Size = new System.Drawing.Size(168, 112);
            this.PFIR.TabIndex = 20;
            this.PFIR.TabStop = false;
            this.PFIR.UseCompatibleStateImageBehavior = false;
            this.PFIR.View = System.Windows.Forms.View.Details;
            this.PFIR.Visible = false;
            this.PFIR.Click += new System.EventHandler(this.PFIR_Click);
            this.PFIR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PFIR_MouseDown);
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Compensation";
            this.columnHeader13.Width = 104;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Value";
            this.columnHeader15.Width = 65;
            // 
            // ActionUIConstantPotential
            // 
            this.Controls.Add(this.PFIR);
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Controls.Add(this.Limits);
            this.Name = "ActionUIConstantPotential";
            this.ResumeLayout(false);

		}
		#endregion




        #region Mouse and Key handlers

        /// <summary>
        /// Click handlers pass the clicked list to the base HandleClick. The MouseDown handlers
        /// beforehand record the press point in the shared m_iX and m_iY fields, because WinForms
        /// raises MouseDown before Click.
        /// </summary>
        private void EndPointProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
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

        private void PFIR_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }
        #endregion


        #region ActionUI Overrides

        /// <summary>
        /// Each list's height is set to the bottom of its last row plus 5 pixels; a last row ending
        /// at 63 gives a height of 68. Lists are then stacked 5 pixels apart. ScanProperties goes
        /// under EndPointProperties, and Limits and then PFIR go under CellProperties. Each list
        /// must be resized before the one below it is moved, since the move reads its Bottom.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width,
                                                                InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
            EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width,
                                                                EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
            ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
            ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width,
                                                                ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
            CellProperties.Size = new System.Drawing.Size(CellProperties.Width,
                                                                CellProperties.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
            Limits.Location = new System.Drawing.Point(Limits.Location.X, CellProperties.Bottom + 5);
            Limits.Size = new System.Drawing.Size(Limits.Width,
                                                                Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);

            PFIR.Location = new System.Drawing.Point(PFIR.Location.X, Limits.Bottom + 5);
            PFIR.Size = new System.Drawing.Size(PFIR.Width,
                                                PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 5);
        }
        /// <summary>
        /// A single fixed index is returned.
        /// </summary>
        public override int[] DefaultGraphTypeIndex()
        {
			return new int[]{3};
        }

        /// <summary>
        /// Builds the one-line EDCStat(...) command from the rows. The position of each
        /// comma-separated field is fixed, including the literal "0" and "NONE" fields. Numbers are
        /// parsed in the current culture and converted back with ConvertNDStoEnglishCulture before
        /// being appended.
        /// </summary>
        public override String ActionScript
        {
            get
            {
                String strScript = "";

                strScript += "EDCStat(";
                strScript += "PSTAT,";

                // The displayed potential is divided by AppliedVoltageScaleFactor and multiplied
                // by VoltagePolarityMultiplier. For example, 1.5 with a factor of 1 and a
                // multiplier of -1 is sent as -1.5.
                strScript += ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                strScript += EndPointProperties.Items[0].SubItems[2].Text + ",";
                strScript += "0,";
                strScript += "NONE,";
                strScript += "0,";
                strScript += "0,";
                strScript += "0,";
                strScript += "0,";
                strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
                strScript += "0,";
                strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
                // Delta resolution is appended as typed, with no culture conversion; CheckLimits
                // only accepts whole numbers for it.
                strScript += ScanProperties.Items[2].SubItems[1].Text + ",";
                strScript += "0,";

                double dblDeltaI = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text) / 1000;
                strScript += ConvertNDStoEnglishCulture(dblDeltaI.ToString()) + ",";

                // Delta Q is divided by 1000, and multiplied by 3600 when the row label is the mAh
                // variant. 2 mC is sent as 0.002, and 2 mAh as 0.002 × 3600 = 7.2.
                double dblDeltaQ = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text) / 1000;
                if (ScanProperties.Items[4].Text == "Delta Q (mAh)")
                {
                    dblDeltaQ *= 3600;
                }
                strScript += ConvertNDStoEnglishCulture(dblDeltaQ.ToString()) + ",";

                strScript += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";

                // An "Auto" acquisition mode is sent as "AVERAGE"; any other mode is sent as
                // displayed.
                if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                {
                    strScript += "AVERAGE,"; // DCLOOP
                }
                else
                {
                    strScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                }

                strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                // A fixed "0" sits between the electrometer mode and the three filter fields.
                strScript += "0" + ",";
                strScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                strScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                strScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                strScript += InstrumentProperties.Items[7].SubItems[1].Text + ",";
                strScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
                strScript += InstrumentProperties.Items[9].SubItems[1].Text + ",";

                strScript += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
                strScript += PFIR.Items[1].SubItems[1].Text + ",";

                // A Capacity limit type is sent as "Charge". Other types go through
                // FixupLimitText.
                if (Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
                {
                    strScript += "Charge" + ",";
                }
                else
                {
                    strScript += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                }
                strScript += Limits.Items[0].SubItems[1].Text + ",";

                // Careful! Due to conversion limitations in VSLimitsInfo::getNextLimit, we need to convert limits 
                //          values to the PSTAT standard units - if they end up in mC/mAh in VSLimitsInfo, we cannot
                //          reconvert. Look there for exceptions.
                double dblLimit = Convert.ToDouble(Limits.Items[0].SubItems[2].Text);
                // Charge and capacity limits get the same scaling as delta Q: a Capacity(mAh)
                // limit of 10 is sent as 0.01 × 3600 = 36, and a Charge(mC) limit of 10 as 0.01.
                // Other limit types are sent unscaled.
                if ((Limits.Items[0].SubItems[0].Text == "Charge(mC)") || (Limits.Items[0].SubItems[0].Text == "Capacity(mAh)"))
                {
                    dblLimit /= 1000;
                    if (Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
                    {
                        dblLimit *= 3600;
                    }
                }
                strScript += ConvertNDStoEnglishCulture(dblLimit.ToString()) + ",";

                // The second limit row is encoded exactly like the first.
                if (Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
                {
                    strScript += "Charge" + ",";
                }
                else
                {
                    strScript += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                }
                strScript += Limits.Items[1].SubItems[1].Text + ",";

                dblLimit = Convert.ToDouble(Limits.Items[1].SubItems[2].Text);
                if ((Limits.Items[1].SubItems[0].Text == "Charge(mC)") || (Limits.Items[1].SubItems[0].Text == "Capacity(mAh)"))
                {
                    dblLimit /= 1000;
                    if (Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
                    {
                        dblLimit *= 3600;
                    }
                }
                strScript += ConvertNDStoEnglishCulture(dblLimit.ToString()) + ",";

                strScript += CellProperties.Items[0].SubItems[1].Text + ",";
                strScript += CellProperties.Items[1].SubItems[1].Text + ",";
                strScript += EndPointProperties.Items[1].SubItems[1].Text + ",";

                // The voltage range is the last field and has no trailing comma before the closing
                // parenthesis.
                strScript += InstrumentProperties.Items[1].SubItems[1].Text;
                strScript += ")";

				return strScript;
            }
        }
        /// <summary>
        /// Reacts to a choice made in a drop-down list box. strProperty names the edited row, and
        /// lb.Text holds the chosen entry.
        /// </summary>
        protected override void ListBoxSelChange(String strProperty, ListBox lb)
        {
            // Changing the delta Q unit renames any Charge or Capacity limit to match. This keeps
            // the limit label and its scaling in ActionScript on the same unit as delta Q. Limits
            // of other types are left alone.
            if (strProperty.Contains("Delta Q"))
            {
                String strNewText = lb.Text;
                if (strNewText == "Delta Q (mC)")
                {
                    if (Limits.Items[0].SubItems[0].Text.Contains("Charge") || Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
                    {
                        Limits.Items[0].SubItems[0].Text = "Charge(mC)";
                    }

                    if (Limits.Items[1].SubItems[0].Text.Contains("Charge") || Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
                    {
                        Limits.Items[1].SubItems[0].Text = "Charge(mC)";
                    }
                }
                else
                {
                    if (Limits.Items[0].SubItems[0].Text.Contains("Charge") || Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
                    {
                        Limits.Items[0].SubItems[0].Text = "Capacity(mAh)";
                    }

                    if (Limits.Items[1].SubItems[0].Text.Contains("Charge") || Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
                    {
                        Limits.Items[1].SubItems[0].Text = "Capacity(mAh)";
                    }
                }
            }
            else if (strProperty == Languages.Strings.IRCompensation)
            {
                String strNewText = lb.Text;
                if (strNewText == "Enabled")
                {
                    PFIR.Visible = true;
                }
                else
                {
                    PFIR.Visible = false;
                }
            }
            else if (strProperty == Languages.Strings.CurrentRange)
            {
                // Applies the same rule as the constructor: an "Auto" range or a PMC200 device
                // forces iR compensation to "Disabled" and hides its list. Here only the row's
                // label colour is changed, not the value cell's colour.
                String strNewText = lb.Text;
                if (strNewText == "Auto" || m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[9].ForeColor = Color.DimGray;
                    InstrumentProperties.Items[9].SubItems[1].Text = "Disabled";
                    PFIR.Visible = false;
                }
                else
                {
                    InstrumentProperties.Items[9].ForeColor = SystemColors.WindowText;
                }

                // On BRILAVEL4000 the 200mA, 2A and 20A ranges force a Differential electrometer
                // and grey it out. Lower ranges only restore the normal colour. They do not change
                // the value.
                if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
                {
                    if (strNewText == "200mA" || strNewText == "2A" || strNewText == "20A")
                    {
                        InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                        InstrumentProperties.Items[3].ForeColor = Color.DimGray;
                    }
                    else
                    {
                        InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
                    }
                }
            }
            else if (strProperty == "Voltage Range" || strProperty == Languages.Strings.PotentialV)
            {
                double dblAppliedPotential = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                String strVersus = EndPointProperties.Items[0].SubItems[2].Text;
                if (strProperty == "Voltage Range")
                {
                    // VoltageRange is assigned before the bounds are read below.
                    VoltageRange = lb.Text;
                }
                else
                {
                    // For the potential row the list box edits the reference column, so lb.Text is
                    // the new reference and the value itself is unchanged.
                    strVersus = lb.Text;
                }

                double dblApplieMax = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                double dblApplieMin = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                if (dblAppliedPotential > dblApplieMax)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dblApplieMax.ToString();
                }

                if (dblAppliedPotential < dblApplieMin)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dblApplieMin.ToString();
                }
            }
        }
        /// <summary>
        /// Recomputes delta resolution and the point counts from the scan rows. It is run after
        /// every accepted edit in CheckLimits and after every edit leave.
        /// </summary>
        private void MakeAnyCalculations()
        {
            double dblStepWidth = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
            double dblDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            double dblDeltaResolution = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);
            double dblDeltaI = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
            double dblDeltaQ = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text);
            // Lowers delta resolution until step width ÷ resolution is at least MinStepWidth,
            // without going below 1. With a 1 s step, resolution 10 and a MinStepWidth of 0.2,
            // 1/10 = 0.1 is too small, so the resolution becomes Floor(1/0.2) = 5.
            if (dblDeltaResolution > 1.0 && dblStepWidth / dblDeltaResolution < InstrumentLimts.MinStepWidth)
            {
                dblDeltaResolution = Math.Max(1.0, Math.Floor(dblStepWidth / InstrumentLimts.MinStepWidth));
                ScanProperties.Items[2].SubItems[1].Text = dblDeltaResolution.ToString();
            }
            if (dblDeltaResolution > 1 && (dblDeltaI > 0 || dblDeltaQ > 0))
            {
                ScanProperties.Items[5].SubItems[1].Text = Convert.ToUInt64(dblDuration / dblStepWidth + 1).ToString();
                ScanProperties.Items[6].SubItems[1].Text = Convert.ToUInt64(dblDuration / dblStepWidth * dblDeltaResolution).ToString();
            }
            else
            {
                ScanProperties.Items[5].SubItems[1].Text = Convert.ToUInt64(dblDuration / dblStepWidth).ToString();
                ScanProperties.Items[6].SubItems[1].Text = ScanProperties.Items[5].SubItems[1].Text;
            }
        }
        /// <summary>
        /// Only the potential, the limit values and the other numeric cells may go negative. Delta
        /// Q is matched with Contains because its label carries either unit.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if (lviSelectedItem.Text == Languages.Strings.TimePerPointS)
            {
                return false;
            }
            else if (lviSelectedItem.Text == Languages.Strings.DeltaResolution)
            {
                return false;
            }
            else if (lviSelectedItem.Text == Languages.Strings.DeltaI_mA)
            {
                return false;
            }
            else if (lviSelectedItem.Text.Contains("Delta Q"))
            {
                return false;
            }
            else if (lviSelectedItem.Text == Languages.Strings.DurationS)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Returns false to reject a typed value. An exception anywhere in the method, including an
        /// unparsable value or one from MakeAnyCalculations, lands in the empty catch, and the
        /// method returns true.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, String strNewValue)
        {
			try
			{
				double dblNewValue = Convert.ToDouble(strNewValue);
				String strVersus;
				double dblApplieMax;
				double dblApplieMin;
				double dblStepWidth;
				if (lviSelectedItem.Text == Languages.Strings.PotentialV)
				{
					// The range check uses the reference shown in the row's own column 2, with the
					// same bounds as ListBoxSelChange.
					strVersus = lviSelectedItem.SubItems[2].Text;
					dblApplieMax = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
					dblApplieMin = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;
					if (dblNewValue > dblApplieMax || dblNewValue < dblApplieMin)
					{
						return false;
					}
				}
				else if (lviSelectedItem.Text == Languages.Strings.DeltaResolution)
				{
					// Must be an integer
					if (dblNewValue % 1 != 0)
					{
						return false;
					}
        
					// 2.37.2: Make sure that this value does not result in step widths that are too narrow.
					dblStepWidth = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
					if (dblStepWidth / dblNewValue < InstrumentLimts.MinStepWidth)
					{
						return false;
					}
				}
                else if (lviSelectedItem.Text == Languages.Strings.DeltaI_mA)
                {
                    // The value is in mA and the instrument bounds are in A, so 500 mA is checked
                    // as 0.5.
                    if ((dblNewValue/(1000)) > InstrumentLimts.MaxAppliedCurrent || (dblNewValue / (1000)) < InstrumentLimts.MinAppliedCurrent)
                    {
                        return false;
                    }
                }
				// Recalculates from the texts currently in the rows, not from strNewValue.
				MakeAnyCalculations();
			}
			catch (Exception)
			{
			}

            return true;
        }
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, String strNewValue)
        {
            double dblNewValue = Convert.ToDouble(strNewValue);
            if (lviSelectedItem.Text == Languages.Strings.TimePerPointS)
            {
                // A time per point below MinStepWidth is raised to it. The "0.#########" format
                // writes at most nine decimals and no trailing zeros, so 0.0001 is written as
                // "0.0001".
                if (dblNewValue < InstrumentLimts.MinStepWidth)
                {
                    dblNewValue = InstrumentLimts.MinStepWidth;
                    ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
                }
                // Duration is kept at least one step long. With a step of 2 and a duration of 1,
                // the duration becomes "2".
                double dblDurationValue = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
                if (dblDurationValue < dblNewValue)
                {
                    ScanProperties.Items[1].SubItems[1].Text = dblNewValue.ToString();
                }
            }
            else
            {
                if (lviSelectedItem.Text == Languages.Strings.DurationS)
                {
                    double dblStepWidthValue = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                    // A new duration shorter than the step width is replaced by the step width.
                    if (dblNewValue < dblStepWidthValue)
                    {
                        ScanProperties.Items[1].SubItems[1].Text = dblStepWidthValue.ToString();
                    }
                }
            }            
			
			MakeAnyCalculations();
        }
        /// <summary>
        /// Fills the drop-down for the clicked cell. The choice depends on the list's Name, the row
        /// index and the base field m_iSelSubItemIndex, the clicked column. Cells given no entries
        /// here, such as the limit values, are left with an empty list.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name == "EndPointProperties")
            {
                // Only the reference column of the potential row gets choices; Accrue Q offers No
                // or Yes in any column.
                if (lvi.Index == 0 && m_iSelSubItemIndex == 2)
                {
                    lb.Items.Add("vs Ref");
                    lb.Items.Add("vs OC");
					lb.Items.Add("vs Previous");
                }
                else if (lvi.Index == 1)
                {
                    lb.Items.Add("No");
                    lb.Items.Add("Yes");
                }

            }
            else if (lv.Name == "ScanProperties")
            {
                if (lvi.Index == 4)
                {
                    lb.Items.Add("Delta Q (mC)");
                    lb.Items.Add("Delta Q (mAh)");
                }
            }
            else if (lv.Name == "InstrumentProperties")
            {
                switch (lvi.Index)
                {
                    case 0:
                        foreach (String Range in InstrumentLimts.CurrentRanges)
                        {
                            lb.Items.Add(Range);
                        }
                        break;

                    case 1:
                        foreach (String Range in InstrumentLimts.VoltageRanges)
                        {
                            lb.Items.Add(Range);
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

                    case 4:
                    case 5:
                    case 6:
                        foreach (String strFilter in InstrumentLimts.Filters)
                        {
                            lb.Items.Add(strFilter);
                        }
                        break;

                    case 7:
                        foreach (String strLimit in InstrumentLimts.BandwidthLimits)
                        {
                            lb.Items.Add(strLimit);
                        }
                        break;

                    case 8:
                        foreach (String strLCILimit in InstrumentLimts.LCIBandwidthLimits)
                        {
                            lb.Items.Add(strLCILimit);
                        }
                        break;

                    case 9:
                        lb.Items.Add("Enabled");
                        lb.Items.Add("Disabled");
                        break;

                    default:
                        break;
                }
            }
            else if (lv.Name == "Limits")
            {
                switch (m_iSelSubItemIndex)
                {
                    // Only one of Charge(mC) and Capacity(mAh) is offered, chosen by the delta Q
                    // row label. A new limit therefore always uses the same unit as delta Q.
                    case 0:
                        lb.Items.Add("None");
                        lb.Items.Add("Current(A)");
                        lb.Items.Add("Potential(V)");
                        if (ScanProperties.Items[4].SubItems[0].Text == "Delta Q (mC)")
                        {
                            lb.Items.Add("Charge(mC)");
                        }
                        else
                        {
                            lb.Items.Add("Capacity(mAh)");
                        }
                        lb.Items.Add("Aux Input(V)");
                        lb.Items.Add("E2 Potential(V)");
                        break;
                    case 1:
                        lb.Items.Add("<");
                        lb.Items.Add(">");
                        break;
                    default:
                        break;
                }
            }
            else if (lv.Name == "PFIR")
            {
                if (lvi.Index == 1 && m_iSelSubItemIndex == 1)
                {
                    lb.Items.Add("No");
                    lb.Items.Add("Yes");
                }
            }
            else if (lv.Name == "CellProperties")
            {
                switch (lvi.Index)
                {
                    case 0:
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;

                    case 1:
                        lb.Items.Add("External");
                        // "Internal" is offered only when the instrument limits report an internal
                        // cell.
                        if (InstrumentLimts.IsInternalCellSupported)
                        {
                            lb.Items.Add("Internal");
                        }

                        break;

                    default:
                        break;
                }
            }
        }
		public override String ActionName
		{
			get
			{
                return "Constant Potential";
			}                
		}
		/// <summary>
		/// Setter only. The panel is enabled only when no acquisition is running and
		/// Administration.CanModifyProperties() allows changes; in every other case it is disabled.
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				if (value == false && Administration.CanModifyProperties())
				{
					Enabled = true;
				}
				else
				{
					Enabled = false;
				}
			}
		}
        /// <summary>
        /// Shows or hides the instrument, cell and limit lists; the potential and scan lists always
        /// stay. On enabling, the compensation list returns only if iR compensation is "Enabled".
        /// On disabling, it is always hidden.
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            if (bEnable)
            {
                InstrumentProperties.Visible = true;
                Limits.Visible = true;
                CellProperties.Visible = true;

                if (InstrumentProperties.Items[9].SubItems[1].Text == "Enabled")
                {
                    PFIR.Visible = true;
                }
            }
            else
            {
                InstrumentProperties.Visible = false;
                Limits.Visible = false;
                CellProperties.Visible = false;
                PFIR.Visible = false;
            }
        }
        /// <summary>
        /// Writes every row to the "Action" + iIndex section. If selecting that section throws, the
        /// section is added and selected again.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
            try
            {
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (Exception)
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }

			// These keys are literal text, so they are written before the culture switch.
			PARFile.SetKeyValue("Name",ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            PARFile.SetKeyValue("Segments", "1");

            System.Globalization.CultureInfo originalCultureInfo = Languages.Strings.Culture;
            // The culture is switched so the Languages.Strings keys are written in the same en-US
            // form the constructor reads.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            PARFile.SetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
            PARFile.SetKeyValue(Languages.Strings.AccrueQ, EndPointProperties.Items[1].SubItems[1].Text);

            PARFile.SetKeyValue(Languages.Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.DeltaResolution, ScanProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.DeltaI_mA, ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
            // The delta Q key is the row label, either "Delta Q (mC)" or "Delta Q (mAh)". The
            // constructor tries both when loading.
            PARFile.SetKeyValue(ScanProperties.Items[4].Text, ConvertNDStoEnglishCulture(ScanProperties.Items[4].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.MinTotalPoints, ScanProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.MaxTotalPoints, ScanProperties.Items[6].SubItems[1].Text);

            PARFile.SetKeyValue(Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.IRCompensation, InstrumentProperties.Items[9].SubItems[1].Text);
            
            PARFile.SetKeyValue(Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

            PARFile.SetKeyValue(Languages.Strings.UserDefinedOhms, ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.UsePrevious, PFIR.Items[1].SubItems[1].Text);
            
            SaveCommonLimits(Limits, PARFile);

            Languages.Strings.Culture = originalCultureInfo;
		}
        /// <summary>
        /// Builds a readable summary. Each entry is indented two spaces and ends with a newline,
        /// starting with the potential, its reference and Accrue Q. The remaining lists follow in
        /// the order scan, instrument, compensation, cell and limits.
        /// </summary>
        public override String GetParameters()
        {
            String strParameters = ActionName + ":\n";
            strParameters += "  " + EndPointProperties.Items[0].SubItems[0].Text + " = " + EndPointProperties.Items[0].SubItems[1].Text + " " + EndPointProperties.Items[0].SubItems[2].Text + "\n";
            strParameters += "  " + EndPointProperties.Items[1].SubItems[0].Text + " = " + EndPointProperties.Items[1].SubItems[1].Text + "\n";
            strParameters += GetCommonParameters(ScanProperties);
            strParameters += GetCommonParameters(InstrumentProperties);
            strParameters += GetCommonParameters(PFIR);
            strParameters += GetCommonParameters(CellProperties);
            strParameters += GetCommonParameters(Limits);

            return strParameters;
        }
        protected override void Edit_Leave(object sender, EventArgs e)
        {
            base.Edit_Leave(sender, e);
        }
        /// <summary>
        /// Colours are reset first, so a restriction from an earlier call disappears once its cause
        /// is gone.
        /// </summary>
        public override void UpdateProperties()
        {
            // When updating properties due to a Booster being connected or disconnected, display restriction if the 
            // Booster is connected and enable the user to use the full range otherwise.
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
            InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;

            // With a booster defined, the current range is fixed to the first entry of
            // CurrentRanges and the electrometer to "Differential", and both are greyed out.
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            // Runs after the booster rule, so an instrument offering a single electrometer mode
            // gets that mode even when a booster set "Differential".
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            // With no voltage ranges, the row is greyed out and the method returns before the
            // colours are restored.
            if (InstrumentLimts.VoltageRanges == null)
            {
                InstrumentProperties.Items[1].ForeColor = Color.DimGray;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = Color.DimGray;
                return;
            }

            InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
            InstrumentProperties.Items[1].SubItems[1].ForeColor = SystemColors.WindowText;
        }
        #endregion
    }
}
