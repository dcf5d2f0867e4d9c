/*
 * Shows and edits the settings of a fast galvanostatic pulse action as five list views: up to five
 * pulses, scan timing, instrument settings, cell options and two limits. The constructor reads
 * saved values from a PAR file, then shows numbers in the user's culture; SaveToFile writes the
 * same keys back in English culture. MakeAnyCalculations derives total points and duration from
 * the pulse widths, cycles and time per point, and picks one warning to show. ActionScript turns
 * the rows into a FASTPUL(...) command string. Every method finds a setting by a fixed row and
 * sub-item position, so the designer's row order is a contract the whole class relies on.
 */
namespace PowerSTAT {
    using System;
    using System.Windows.Forms; 
    using System.ComponentModel;
    using System.Drawing;

    using PowerSTAT.Languages;

    /// <summary>
    /// Summary description for ActionUIFastGalPulses.
    /// </summary>
    public class ActionUIFastGalPulses : ActionUI {

        /// <summary>
        /// Pulse count last applied by UpdatePulseColors; the AcqInProgress setter reads it to
        /// decide which pulse rows to grey out or strike through.
        /// </summary>
        private int m_iNumPulses = 5;
        //***************************************************************************
        // member variables
        //***************************************************************************

        // The Windows Forms Designer requires this
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Row 0 holds the pulse count; rows 1 to 5 hold pulses 1 to 5, with the current in
        /// sub-item 1 and the width in seconds in sub-item 2.
        /// </summary>
        private System.Windows.Forms.ListView EndPointProperties;
        /// <summary>
        /// Both rows hold a quantity, a direction and a value, loaded by LoadCommonLimits and saved
        /// by SaveCommonLimits.
        /// </summary>
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ListView InstrumentProperties;
        /// <summary>
        /// Rows 0 and 1 (time per point, cycles) are editable; rows 2 and 3 (total points, total
        /// duration) are written only by MakeAnyCalculations.
        /// </summary>
        private System.Windows.Forms.ListView ScanProperties;
        /// <summary>
        /// Row 0 is leave-cell-on and row 1 is the cell to use.
        /// </summary>
        private System.Windows.Forms.ListView CellProperties;

        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        /// <summary>
        /// Holds at most one warning at a time; MakeAnyCalculations clears it and then sets the
        /// warning with the highest priority.
        /// </summary>
        private System.Windows.Forms.Label lbWarning;
        private System.Windows.Forms.ColumnHeader columnHeader16;

        //***************************************************************************
        // public methods
        //***************************************************************************
        // Constructor
        public ActionUIFastGalPulses(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) 
            : base(_Device, limits, strParentNode, PARFile) {
            // The list views must exist before anything below indexes their rows.
            InitializeComponent();
            // Runs while Strings still has the UI culture, so headers and row labels show in the
            // user's language before the culture is switched below.
            LocalLanguageSupport();         // Not sure why this needs to be called, but property views are not coming up with right language if not called

            // The culture is saved so it can be restored after loading; while it is en-US, every
            // Strings key used with GetKeyValue resolves to the English text the file was written
            // with.
            System.Globalization.CultureInfo ci = PowerSTAT.Languages.Strings.Culture;
            // From here until the restore, Strings values are English no matter which language the
            // user chose.
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            // load in values from the .par file if they are defined
            try {

                // If the limits name exists then this must be opened from the SMView application
                // in which case the instrument has not been refined at this point.
                if (limits.Name.Contains("BRILAVEL4000")) {
                    // Row 3 is electrometer mode; this default is set before the file values are
                    // read, so a value stored in the file replaces it.
                    InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended"; // SMView App needs this default
                }

                // Starting with software version 2.62.3.0 the bandwidth selection 
                // was changed to remove the 1MHz limit and replace
                // it with a "high speed" option so that users can
                // take advantage of the booster allowing bandwidths
                // over 1 MHz.  This check ensures that a file
                // that has the 1MHz limit will be converted to
                // the new high speed limit option.
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz") {
                    // The file itself is rewritten before the bandwidth row is read, so the row
                    // below reads the converted value.
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
                }

                // Each assignment reads one key; anything that throws before the outer catch stops
                // the remaining loads, and those rows keep their designer defaults.
                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.NumberOfPulses);

                // Pulse keys join the row label and the column name with a comma, giving a key
                // such as the pulse 1 label plus ",Value"; SaveToFile builds the same keys.
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentA1 + "," + Strings.Value);
                EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.CurrentA1 + "," + Strings.WidthS);
                EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentA2 + "," + Strings.Value);
                EndPointProperties.Items[2].SubItems[2].Text = PARFile.GetKeyValue(Strings.CurrentA2 + "," + Strings.WidthS);
                EndPointProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentA3 + "," + Strings.Value);
                EndPointProperties.Items[3].SubItems[2].Text = PARFile.GetKeyValue(Strings.CurrentA3 + "," + Strings.WidthS);
                EndPointProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentA4 + "," + Strings.Value);
                EndPointProperties.Items[4].SubItems[2].Text = PARFile.GetKeyValue(Strings.CurrentA4 + "," + Strings.WidthS);
                try {
                    // This is needed for backwards compatibility, old files don't have this
                    // Because the text is:  Current (A) 5 vs Ref.
                    EndPointProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue("Current (A) 5," + Strings.Value);
                    // The fifth pulse key is a fixed literal and not a Strings lookup, so it is
                    // the same in every language; SaveToFile writes exactly this text.
                    EndPointProperties.Items[5].SubItems[2].Text = PARFile.GetKeyValue("Current (A) 5," + Strings.WidthS);
                } catch (Exception) {
                }

                // Total points and total duration are read here too, but MakeAnyCalculations
                // recomputes both a few lines later.
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.Cycles);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalDuration);

                // Index 1 is handled apart from this block because its key may be missing from
                // older files.
                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);

                try {
                    // This is needed for backwards compatibility, old files don't have this
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                } catch (Exception) {
                }
                // Rows 2 to 4 are required keys; a failure here ends loading for the rest of the
                // block.
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
                try {
                    // This is needed for backwards compatibility, old files don't have this
                    InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                } catch (Exception) {
                }
                // Rows 6 and 7 continue after the optional E2 filter row, matching the row order
                // of InstrumentProperties.
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
                InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);

                // Cell rows are read in row order: leave-cell-on first, then the cell to use.
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

                // Load common limits
                LoadCommonLimits(Limits, PARFile);

                // This affects 4000, which includes 30A boosters, which support this new LCI filter
                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);

                // Recomputes the derived scan rows from the loaded values. For example, with 4
                // pulses whose widths are 0.1, 0.1, 0.05 and 0.05, and 2 cycles, the duration is
                // 0.6 s, which gives 24 points at 0.025 s per point.
                MakeAnyCalculations(EndPointProperties.Items[0].SubItems[1].Text);
                // A count that does not parse throws, and the outer catch ends loading, leaving
                // the pulse colours as the designer set them.
                UpdatePulseColors(Convert.ToInt32(EndPointProperties.Items[0].SubItems[1].Text));
            } catch (Exception) {
            }
            // Restored after the catch as well, so the UI culture comes back even when loading
            // failed part way.
            PowerSTAT.Languages.Strings.Culture = ci;
            // Convert numbers to current culture
            EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
            EndPointProperties.Items[1].SubItems[2].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[2].Text);
            EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
            EndPointProperties.Items[2].SubItems[2].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[2].Text);
            EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[1].Text);
            EndPointProperties.Items[3].SubItems[2].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[2].Text);
            EndPointProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[4].SubItems[1].Text);
            EndPointProperties.Items[4].SubItems[2].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[4].SubItems[2].Text);
            EndPointProperties.Items[5].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[5].SubItems[1].Text);
            EndPointProperties.Items[5].SubItems[2].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[5].SubItems[2].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            // Total points is not converted because MakeAnyCalculations writes it as a whole
            // number.
            ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);

            // Grey out 2-wire measurement properties, reference properties
            // For 30 Amp boosters the 6-wire property will change based on ESR
            if (!m_ParentDevice.Has6WireMeasurement) {
                // Row 5 is the E2 filter. Each sub-item is coloured on its own because the
                // designer turned off UseItemStyleForSubItems for these rows.
                InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
            }

            // Identifies this control as the fast galvanic pulse action.
            ActionId = VersaStatCommonDefinitions.ACTIONID.FASTGALPULSES;

            // The five list views are registered with the base class in this order.
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(Limits);
        } // ActionUIFastGalPulses

        /// <summary>
        /// Sets header and label text from Strings in the current culture. Instrument row 1 and
        /// pulse row 5 are not relabelled here, so they keep their designer text; other code also
        /// matches those labels as fixed text.
        /// </summary>
        private void LocalLanguageSupport() {
            EndPointProperties.Columns[0].Text = Strings.PulseProperties;
            EndPointProperties.Columns[1].Text = Strings.Value;
            EndPointProperties.Columns[2].Text = Strings.WidthS;
            EndPointProperties.Items[0].Text = Strings.NumberOfPulses;
            EndPointProperties.Items[1].Text = Strings.CurrentA1;
            EndPointProperties.Items[2].Text = Strings.CurrentA2;
            EndPointProperties.Items[3].Text = Strings.CurrentA3;
            EndPointProperties.Items[4].Text = Strings.CurrentA4;

            ScanProperties.Columns[0].Text = Strings.ScanProperties;
            ScanProperties.Columns[1].Text = Strings.Value;
            ScanProperties.Items[0].Text = Strings.TimePerPointS;
            ScanProperties.Items[1].Text = Strings.Cycles;
            ScanProperties.Items[2].Text = Strings.TotalPoints;
            ScanProperties.Items[3].Text = Strings.TotalDuration;

            InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = Strings.Value;
            InstrumentProperties.Items[0].Text = Strings.CurrentRange;
            InstrumentProperties.Items[2].Text = Strings.AcquisitionMode;
            InstrumentProperties.Items[3].Text = Strings.ElectrometerMode;
            InstrumentProperties.Items[4].Text = Strings.EFilter;
            InstrumentProperties.Items[5].Text = Strings.E2Filter;
            InstrumentProperties.Items[6].Text = Strings.IFilter;
            InstrumentProperties.Items[7].Text = Strings.BandwidthLimit;
            InstrumentProperties.Items[8].Text = Strings.LCIBandwidthLimit;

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
        protected override void Dispose( bool disposing ) {
            // The container is disposed only on an explicit Dispose, not from a finalizer.
            if( disposing )   {
                if (components != null) {
                    components.Dispose();
                }
            }
            // The base class still disposes its own resources when disposing is false.
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ".025", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cycles"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "24"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem33 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Duration (s)",
            "0.6"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem40 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Number of pulses"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "5", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem41 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A) 1"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.0005", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem42 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A) 2"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.00075", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem43 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A) 3"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.001", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.050", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem44 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A) 4"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.00125", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.050", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem45 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A) 5"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.001", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.200", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem46 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem47 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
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
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.lbWarning = new System.Windows.Forms.Label();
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
            listViewItem16.Tag = "2~2~1";
            listViewItem16.UseItemStyleForSubItems = false;
            listViewItem17.Tag = "2~2~1";
            listViewItem17.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem16,
            listViewItem17});
            this.Limits.Location = new System.Drawing.Point(174, 131);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(168, 64);
            this.Limits.TabIndex = 13;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
            this.Limits.Click += new System.EventHandler(this.Limits_Click);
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
            this.columnHeader12.Width = 46;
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
            listViewItem18.Tag = "0~2";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~2";
            listViewItem19.UseItemStyleForSubItems = false;
            listViewItem20.Tag = "0~2";
            listViewItem20.UseItemStyleForSubItems = false;
            listViewItem21.Tag = "0~2";
            listViewItem21.UseItemStyleForSubItems = false;
            listViewItem22.Tag = "0~2";
            listViewItem22.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem24.Tag = "0~2";
            listViewItem24.UseItemStyleForSubItems = false;
            listViewItem25.Tag = "0~2";
            listViewItem25.UseItemStyleForSubItems = false;
            listViewItem26.Tag = "0~2";
            listViewItem26.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem18,
            listViewItem19,
            listViewItem20,
            listViewItem21,
            listViewItem22,
            listViewItem23,
            listViewItem24,
            listViewItem25,
            listViewItem26});
            this.InstrumentProperties.Location = new System.Drawing.Point(348, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(194, 185);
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
            this.columnHeader8.Width = 112;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 80;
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
            listViewItem30.Tag = "0~1";
            listViewItem30.UseItemStyleForSubItems = false;
            listViewItem31.Tag = "0~1";
            listViewItem31.UseItemStyleForSubItems = false;
            listViewItem32.Tag = "0~0";
            listViewItem33.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem30,
            listViewItem31,
            listViewItem32,
            listViewItem33});
            this.ScanProperties.Location = new System.Drawing.Point(0, 131);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(168, 129);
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
            this.columnHeader6.Width = 97;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 69;
            // 
            // EndPointProperties
            // 
            this.EndPointProperties.AutoArrange = false;
            this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader4});
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem40.Tag = "0~2~0";
            listViewItem40.UseItemStyleForSubItems = false;
            listViewItem41.Tag = "0~1~1";
            listViewItem41.UseItemStyleForSubItems = false;
            listViewItem42.Tag = "0~1~1";
            listViewItem42.UseItemStyleForSubItems = false;
            listViewItem43.Tag = "0~1~1";
            listViewItem43.UseItemStyleForSubItems = false;
            listViewItem44.Tag = "0~1~1";
            listViewItem44.UseItemStyleForSubItems = false;
            listViewItem45.Tag = "0~1~1";
            listViewItem45.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem40,
            listViewItem41,
            listViewItem42,
            listViewItem43,
            listViewItem44,
            listViewItem45});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(342, 130);
            this.EndPointProperties.TabIndex = 10;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Pulse Properties";
            this.columnHeader1.Width = 112;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 72;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Width (s)";
            this.columnHeader4.Width = 87;
            // 
            // CellProperties
            // 
            this.CellProperties.AutoArrange = false;
            this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader14,
            this.columnHeader16});
            this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CellProperties.FullRowSelect = true;
            this.CellProperties.GridLines = true;
            this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem46.Tag = "0~2";
            listViewItem46.UseItemStyleForSubItems = false;
            listViewItem47.Tag = "0~2";
            listViewItem47.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem46,
            listViewItem47});
            this.CellProperties.Location = new System.Drawing.Point(174, 196);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 64);
            this.CellProperties.TabIndex = 21;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.SelectedIndexChanged += new System.EventHandler(this.CellProperties_SelectedIndexChanged);
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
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
            this.columnHeader16.Width = 68;
            // 
            // lbWarning
            // 
            this.lbWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lbWarning.ForeColor = System.Drawing.Color.Maroon;
            this.lbWarning.Location = new System.Drawing.Point(345, 198);
            this.lbWarning.Name = "lbWarning";
            this.lbWarning.Size = new System.Drawing.Size(197, 64);
            this.lbWarning.TabIndex = 22;
            this.lbWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ActionUIFastGalPulses
            // 
            this.Controls.Add(this.lbWarning);
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUIFastGalPulses";
            this.ResumeLayout(false);

        }
        #endregion

        // override when we create our own implementation it better than base class default
        /// <summary>
        /// Show a context menu
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void EndPointProperties_Click(object sender, EventArgs e) {
            // Click comes after MouseDown in WinForms, so HandleClick runs once the press position
            // has been stored.
            HandleClick(sender, e);
        }

        /// <summary>
        /// Stores the press position in the base fields m_iX and m_iY; all five list views share
        /// these fields, so they always hold the most recent press.
        /// </summary>
        private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        // override when we create our own implementation it better than base class default
        /// <summary>
        /// Show a context menu
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void CellProperties_Click(object sender, EventArgs e) {
            // Same flow as the pulse list: the position from MouseDown, then HandleClick.
            HandleClick(sender, e);
        }

        /// <summary>
        /// Overwrites the shared press position with the coordinates of this list.
        /// </summary>
        private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        // override when we create our own implementation it better than base class default
        /// <summary>
        /// Show a context menu
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void ScanProperties_Click(object sender, EventArgs e) {
            // Click for the scan list, routed to the shared base handler.
            HandleClick(sender, e);
        }

        /// <summary>
        /// The coordinates are relative to this list view and not to the whole control.
        /// </summary>
        private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        // override when we create our own implementation it better than base class default
        /// <summary>
        /// Show a context menu
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void InstrumentProperties_Click(object sender, EventArgs e) {
            // Click for the instrument list, routed to the shared base handler.
            HandleClick(sender, e);
        }

        /// <summary>
        /// Stores the press position for the instrument list.
        /// </summary>
        private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        // override when we create our own implementation it better than base class default
        /// <summary>
        /// Show a context menu
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void Limits_Click(object sender, EventArgs e) {
            // Click for the limits list, routed to the shared base handler.
            HandleClick(sender, e);
        }

        /// <summary>
        /// Stores the press position for the limits list.
        /// </summary>
        private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX= e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Greys the pulse rows that come after the chosen count, so row n stands for pulse n and
        /// rows 1 and 2 are always active. For example, a count of 3 keeps row 3 in window text
        /// colour and greys rows 4 and 5.
        /// </summary>
        private void UpdatePulseColors(int iNumPulses) {
            // Stored before the switch, so a count outside 2 to 5 is still recorded even though no
            // colours change.
            m_iNumPulses = iNumPulses;
            switch (iNumPulses) {
                case 2:
                    EndPointProperties.Items[3].ForeColor = Color.LightGray;
                    EndPointProperties.Items[4].ForeColor = Color.LightGray;
                    EndPointProperties.Items[5].ForeColor = Color.LightGray;
                    break;
                case 3:
                    EndPointProperties.Items[3].ForeColor = SystemColors.WindowText;
                    EndPointProperties.Items[4].ForeColor = Color.LightGray;
                    EndPointProperties.Items[5].ForeColor = Color.LightGray;
                    break;
                case 4:
                    EndPointProperties.Items[3].ForeColor = SystemColors.WindowText;
                    EndPointProperties.Items[4].ForeColor = SystemColors.WindowText;
                    EndPointProperties.Items[5].ForeColor = Color.LightGray;
                    break;
                case 5:
                    EndPointProperties.Items[3].ForeColor = SystemColors.WindowText;
                    EndPointProperties.Items[4].ForeColor = SystemColors.WindowText;
                    EndPointProperties.Items[5].ForeColor = SystemColors.WindowText;
                    break;
            }
            // Repaints rows 0 through 5, so all six rows show their new colours at once.
            EndPointProperties.RedrawItems(0,5,false);
        }

        /// <summary>
        /// Adjust the height of the window based on whether the window is in basic or advanced mode
        /// </summary>
        public override void AdjustChildWindowsHeight() {
            // Adjust each window by the appropriate height to make graphs look nice 
            EndPointProperties.Size = new Size(EndPointProperties.Width,
                EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 3);
            // The scan and limit lists are both placed 3 pixels under the resized pulse list, side
            // by side because their X positions differ.
            ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 3);
            // Each height is the bottom of the last row plus 3 pixels; every list must keep at
            // least one row, or the index becomes -1.
            ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 3);
            Limits.Location = new Point(Limits.Location.X, EndPointProperties.Bottom + 3);
            Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 3);
            // The cell list is stacked under the limits list, so the limits list must be resized
            // first.
            CellProperties.Location = new Point(CellProperties.Location.X, Limits.Bottom + 3);
            CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 3);
            // The instrument list keeps its position and only its height changes.
            InstrumentProperties.Size = new Size(InstrumentProperties.Width,
                InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 3);
        }

        /// <summary>
        /// This function should return an array defining the default graph type indexes.  This will
        /// come into play when there are more than one graph that can be displayed for an action.
        /// This can be more than one number if an action supports artifact subtraction
        /// </summary>
        /// <returns></returns>
        public override int[] DefaultGraphTypeIndex() {
            // The only default graph uses time as its X axis.
            int[] iIndex = { (int)VersaStatCommonDefinitions.GRAPHXAXIS.TIME };
            return iIndex;
        }

        // Define the Action script
        public override string ActionScript {

            get {
                string strScript = "";

                strScript = strScript + "FASTPUL(";

                // Pulse Properties
                strScript = strScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                strScript = strScript + "vs Ref,";
                strScript = strScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[2].Text) + ",";

                strScript = strScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                strScript = strScript + "vs Ref,";
                strScript = strScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[2].Text) + ",";

                strScript = strScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                strScript = strScript + "vs Ref,";
                strScript = strScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[2].Text) + ",";

                strScript = strScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[4].SubItems[1].Text) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                strScript = strScript + "vs Ref,";
                strScript = strScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[4].SubItems[2].Text) + ",";
                
                // All five pulses are always sent, even when the count is lower; the count that
                // follows tells how many to use.
                strScript = strScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[5].SubItems[1].Text) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                strScript = strScript + "vs Ref,";
                strScript = strScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[5].SubItems[2].Text) + ",";


                // The pulse count is a whole number from the list choices, so it needs no culture
                // conversion.
                strScript = strScript + EndPointProperties.Items[0].SubItems[1].Text + ",";

                // Scan Properties
                strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
                strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";

                // Instrument Properties
                if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto") {
                    strScript = strScript + "4/4,";
                }
                else {
                    strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
                }

                strScript = strScript + "GSTAT,";
                // The range text is passed through DetermineCurrentRange, while the other
                // instrument rows are sent as their display text.
                strScript = strScript + DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
                strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
                strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
                strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
                strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";

                // Limits
                strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
                strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";

                strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
                strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";

                // Cell
                strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
                strScript = strScript + CellProperties.Items[0].SubItems[1].Text + ",";

                // Bandwidth Limit
                strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";

                // LCI Bandwidth Limit
                strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";

                // Voltage Ranges
                strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ")";

                // For example, the designer defaults would begin "FASTPUL(0.0005,vs Ref,0.100,"
                // when the scale factor is 1 and the culture uses a decimal point.
                return strScript;
            }

        }

        // Handle the Acq in Progress Property
        public override bool AcqInProgress {
            // Enables the control only when no acquisition is running and Administration allows
            // changes; in every other case it is disabled, even with no acquisition running.
            set {
                if (!value && Administration.CanModifyProperties()) {
                    Enabled = true;

                    // Insure that colors are correct
                    if (m_iNumPulses < 3) {
                        // A new Font is built from the current one with only the Regular style,
                        // which removes the strikeout set while disabled.
                        EndPointProperties.Items[3].Font = new Font(EndPointProperties.Items[3].Font, FontStyle.Regular);
                        EndPointProperties.Items[3].ForeColor = Color.LightGray;
                    }
                    if (m_iNumPulses < 4) {
                        EndPointProperties.Items[4].Font = new Font(EndPointProperties.Items[4].Font, FontStyle.Regular);
                        EndPointProperties.Items[4].ForeColor = Color.LightGray;
                    }
                    if (m_iNumPulses < 5) {
                        EndPointProperties.Items[5].Font = new Font(EndPointProperties.Items[5].Font, FontStyle.Regular);
                        EndPointProperties.Items[5].ForeColor = Color.LightGray;
                    }
                }
                else {
                    // Disabled while an acquisition runs or when changes are not permitted.
                    Enabled = false;

                    // Insure that colors are correct
                    if (m_iNumPulses < 3) {
                        // Unused pulse rows are struck through while disabled, so they read as not
                        // taking part in the run.
                        EndPointProperties.Items[3].Font = new Font(EndPointProperties.Items[3].Font, FontStyle.Strikeout);
                        EndPointProperties.Items[3].ForeColor = Color.LightGray;
                    }
                    if (m_iNumPulses < 4) {
                        EndPointProperties.Items[4].Font = new Font(EndPointProperties.Items[4].Font, FontStyle.Strikeout);
                        EndPointProperties.Items[4].ForeColor = Color.LightGray;
                    }
                    if (m_iNumPulses < 5) {
                        EndPointProperties.Items[5].Font = new Font(EndPointProperties.Items[5].Font, FontStyle.Strikeout);
                        EndPointProperties.Items[5].ForeColor = Color.LightGray;
                    }

                }
            }
        }

        /// <summary>
        /// Handle list effects intererlated in this class.  Some effects are called prior
        /// to actual change being made.
        /// </summary>
        /// <param name="strProperty"></param>
        /// <param name="lb"></param>
        protected override void ListBoxSelChange(string strProperty, ListBox lb) {
            // Called with the new choice in lb.Text, so the new count is used directly and not
            // read from the row.
            if (strProperty == Strings.NumberOfPulses) {
                // The text is copied first, so the same string reaches MakeAnyCalculations after
                // the colours are updated.
                string sTemp = lb.Text;
                UpdatePulseColors(Convert.ToInt32(lb.Text));
                MakeAnyCalculations(sTemp);
            }

            // The warning check below reads the range row, which may still hold the old range;
            // only the selected text is compared here.
            if (strProperty == Strings.CurrentRange) {
                string sTemp = lb.Text;
                // On a BRILAVEL4000, the 200mA, 2A and 20A ranges force the electrometer to
                // Differential and grey the row. Lower ranges only restore the text colour and
                // keep the current value.
                if(InstrumentLimts.Name.Contains("BRILAVEL4000")){
                    if(sTemp=="200mA" || sTemp=="2A" || sTemp=="20A"){
                        // Row 3 is electrometer mode; its value is overwritten and the row greyed
                        // for these three ranges.
                        InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                        InstrumentProperties.Items[3].ForeColor = Color.DimGray;
                    }else{
                        InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
                    }
                }
                // Recomputes using the pulse count already stored in row 0.
                MakeAnyCalculations(EndPointProperties.Items[0].SubItems[1].Text);
            }
        }

        /// <summary>
        /// Turn advance display on or off. Default is to turn it off.
        /// </summary>
        /// <param name="bEnable">Turn advance setting on or off</param>
        public override void Advanced(bool bEnable) {
            // Limits and cell settings are shown only in advanced mode.
            if (bEnable == true) {
                Limits.Visible = true;
                CellProperties.Visible = true;
            }
            else {
                Limits.Visible = false;
                CellProperties.Visible = false;
            }
        }

        /// <summary>
        /// Reads every pulse current and width, even for unused pulses, so a value that does not
        /// parse in any row throws and skips all updates, warnings included.
        /// </summary>
        private void MakeAnyCalculations(string strNumPulses) {
            try {
                double dCurrent1 = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
                double dCurrent2 = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
                double dCurrent3 = Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text);
                double dCurrent4 = Convert.ToDouble(EndPointProperties.Items[4].SubItems[1].Text);
                double dCurrent5 = Convert.ToDouble(EndPointProperties.Items[5].SubItems[1].Text);
                double dWidth1 = Convert.ToDouble(EndPointProperties.Items[1].SubItems[2].Text);
                double dWidth2 = Convert.ToDouble(EndPointProperties.Items[2].SubItems[2].Text);
                double dWidth3 = Convert.ToDouble(EndPointProperties.Items[3].SubItems[2].Text);
                double dWidth4 = Convert.ToDouble(EndPointProperties.Items[4].SubItems[2].Text);
                double dWidth5 = Convert.ToDouble(EndPointProperties.Items[5].SubItems[2].Text);
                double dCycles = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);

                // A count other than "2" to "5" leaves the duration at 0, which gives 0 total
                // points.
                double dTotalDuration = 0;

                // Starts from pulses 1 and 2, which are always active; the branches below fold in
                // pulses 3 to 5.
                double dShortestWidth = Math.Min(dWidth1, dWidth2);  
                double dLongestWidth = Math.Max(dWidth1, dWidth2);
                double dLargestcurrent = Math.Max(dCurrent1, dCurrent2);
                // Compared as text, so only the exact strings "2" to "5" match.
                if (strNumPulses == "2") {
                    // Calculate total duration
                    dTotalDuration = (dWidth1 + dWidth2) * dCycles;
                }
                else if (strNumPulses == "3") {
                    // Calculate total duration
                    dTotalDuration = (dWidth1 + dWidth2 + dWidth3) * dCycles;
                    // Determine shortest/longest width
                    dShortestWidth = Math.Min(dShortestWidth, dWidth3);
                    dLongestWidth = Math.Max(dLongestWidth, dWidth3);
                    // Determine largest cuurent
                    dLargestcurrent = Math.Max(dLargestcurrent, dCurrent3);
                }
                else if (strNumPulses == "4") {
                    // Calculate total duration
                    dTotalDuration = (dWidth1 + dWidth2 + dWidth3 + dWidth4) * dCycles;
                    // Determine shortest/longest width
                    dShortestWidth = Math.Min(Math.Min(dShortestWidth, dWidth3), dWidth4);
                    dLongestWidth = Math.Max(Math.Max(dLongestWidth, dWidth3), dWidth4);
                    // Determine largest cuurent
                    dLargestcurrent = Math.Max(dLargestcurrent, dCurrent3);
                    dLargestcurrent = Math.Max(dLargestcurrent, dCurrent4);
                }else if (strNumPulses == "5") {
                    // Calculate total duration
                    dTotalDuration = (dWidth1 + dWidth2 + dWidth3 + dWidth4 + dWidth5) * dCycles;
                    // Determine shortest/longest width
                    dShortestWidth = Math.Min(Math.Min(Math.Min(dShortestWidth, dWidth3), dWidth4), dWidth5);
                    dLongestWidth = Math.Max(Math.Max(Math.Max(dLongestWidth, dWidth3), dWidth4),dWidth5);
                    // Determine largest cuurent
                    dLargestcurrent = Math.Max(dLargestcurrent, dCurrent3);
                    dLargestcurrent = Math.Max(dLargestcurrent, dCurrent4);
                    dLargestcurrent = Math.Max(dLargestcurrent, dCurrent5);
                }

                // Calculate tps
                double dTps = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                // Points are the duration divided by time per point, rounded. For example, 0.6 s
                // at 0.025 s per point gives 24.
                ScanProperties.Items[2].SubItems[1].Text = Convert.ToInt32(Math.Round(dTotalDuration / dTps)).ToString();
                // The duration is written with the current culture's number format.
                ScanProperties.Items[3].SubItems[1].Text = dTotalDuration.ToString();

                // Each check below replaces the text of an earlier one, so only the last failing
                // check shows: the current range check wins, then the point count, then time per
                // point, then the width ratio.
                lbWarning.Text = "";
                // Check that the ratio of pulse width's is not > 100 : 1
                if (dLongestWidth / dShortestWidth > 100) {
                    lbWarning.Text = Strings.WarningPulseWidthRatioIsGreaterThan100To1;
                }

                // Check if time per point is greater than shortest pulse width
                if (dTps > dShortestWidth) {
                    lbWarning.Text = Strings.WarningTimePerPointIsGreaterThanShortestPulseWidth;
                }

                // Check if the total number of points is greater than a million or not
                if (Convert.ToInt32(Math.Round(dTotalDuration / dTps)) > 1000000) {
                    lbWarning.Text = Strings.WarningTotalNumberOfPointsExceeds1Million;
                }

                // Check if the largest current is greater than selected I range
                if (Math.Abs(dLargestcurrent) > GetIRangeAsDouble()) {
                    lbWarning.Text = Strings.WarningPulseCurrentIsGreaterThanCurrentRangeSetting;
                }

            } catch (Exception) {
            }
        }

        /// <summary>
        /// Convert the I-Range value to a double
        /// </summary>
        /// <returns></returns>
        private double GetIRangeAsDouble() {
            // Upper-casing lets "2mA", "2MA" and "2ma" all match the same case.
            string strTemp = InstrumentProperties.Items[0].SubItems[1].Text.ToUpper();

            // Returns the full scale of the range in amperes; for example, "200uA" gives 0.0002.
            if (strTemp == "2A") {
                return 2.0;
            }
            else if (strTemp == "200MA") {
                return 0.200;
            }
            else if (strTemp == "20MA") {
                return 0.020;
            }
            else if (strTemp == "2MA") {
                return 0.002;
            }
            else if (strTemp == "200UA") {
                return 0.0002;
            }
            else if (strTemp == "20UA") {
                return 0.00002;
            }
            else if (strTemp == "2UA") {
                return 0.000002;
            }
            else if (strTemp == "200NA") {
                return 0.0000002;
            }
            else if (strTemp == "20NA") {
                return 0.00000002;
            }
            else if (strTemp == "2NA") {
                return 0.000000002;
            }
            else if (strTemp == "200PA") {
                return 0.0000000002;
            }
            else if (strTemp == "40PA") {
                return 0.0000000004;
            }
            else
            {
                // Any text not listed here, such as "20A", is treated as 20 A.
                return 20;
            }
        }

        /// <summary>
        /// Check limits based on a given item. Override the base class because for step width - 0 is 
        /// allowed.
        /// </summary>
        /// <param name="lviSelectedItem"></param>
        /// <param name="iSelSubItemIndex"></param>
        /// <param name="strNewValue"></param>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue) {
            // Returns false to reject the new value and true to accept it; text that does not
            // parse throws and goes to the catch, which accepts.
            try {
                double dTemp = Convert.ToDouble(strNewValue);
                
                // Pulse rows are recognised by their label, and the fifth pulse by its fixed
                // literal label.
                if (lviSelectedItem.Text == Strings.CurrentA1 ||
                    lviSelectedItem.Text == Strings.CurrentA2 || lviSelectedItem.Text == Strings.CurrentA3 ||
                    lviSelectedItem.Text == Strings.CurrentA4 || lviSelectedItem.Text == "Current (A) 5"){
                    // Sub-item 1 is the current, checked against the instrument's minimum and
                    // maximum applied current.
                    if (iSelSubItemIndex == 1) {
                        if (dTemp > InstrumentLimts.MaxAppliedCurrent || dTemp < InstrumentLimts.MinAppliedCurrent) {
                            return (false);
                        }
                    }
                    else {
                        // Any other sub-item is a width: it may not exceed the maximum fast pulse
                        // width, and it must be zero or at least the minimum step width.
                        if (dTemp > InstrumentLimts.MaxFastPulseWidth) {
                            return false;
                        }
                        else if (dTemp != 0 && dTemp < InstrumentLimts.MinStepWidth) {
                            return false;
                        }
                    }
                }

                // Time per point allows zero, or any value from the minimum to the maximum step
                // width.
                if (lviSelectedItem.Text == Strings.TimePerPointS) {
                    if (dTemp > InstrumentLimts.MaxStepWidth) {
                        return false;
                    }
                    else if (dTemp != 0 && dTemp < InstrumentLimts.MinStepWidth) {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Strings.Cycles) {
                    // Cycles must be a whole number; for example, 2.5 leaves a remainder of 0.5
                    // and is rejected.
                    if (dTemp % 1 != 0) {
                        return false;
                    }
                    else if (dTemp < 1 || dTemp > 4E+9) {
                        return false;
                    }
                }

                // Reached only when the value is accepted; it recalculates from the values already
                // shown, without strNewValue.
                MakeAnyCalculations(EndPointProperties.Items[0].SubItems[1].Text);
            } catch (Exception) {
                // Any exception here, including one from the recalculation, means the value is
                // accepted.
                return true;
            }
            return (true);
        }


        /// <summary>
        /// This override is called when the properties are loaded.  It is used so that each individal action
        /// can load up the controls as they are needed for the individual property.  This overrides the default
        /// method where all controls starting with instrumentlimts were loaded up with values.
        /// </summary>
        /// <param name="lv"></param>
        /// <param name="lvi"></param>
        /// <param name="lb"></param>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb) {
            // List views are matched by their designer Name, so renaming a control would leave its
            // drop-down empty.
            if (lv.Name == "EndPointProperties") {
                switch (lvi.Index) {
                    // Only the pulse count row gets choices; the other pulse rows get none from
                    // this method.
                    case 0:
                        lb.Items.Add("2");
                        lb.Items.Add("3");
                        lb.Items.Add("4");
                        lb.Items.Add("5");
                        break;
                    default:
                        break;
                }
            }else if (lv.Name == "InstrumentProperties") {
                switch (lvi.Index) {
                    case 0:
                        // Choices for the current, voltage, electrometer, filter and bandwidth
                        // rows come from the instrument limits, so they change with the connected
                        // hardware.
                        foreach (string strItem in InstrumentLimts.CurrentRanges) {
                            lb.Items.Add(strItem);
                        }
                        break;
                    // Enumerating a null VoltageRanges would throw here; UpdateProperties greys
                    // this row when it is null.
                    case 1:
                        foreach (string strItem in InstrumentLimts.VoltageRanges) {
                            lb.Items.Add(strItem);
                        }
                        break;
                    // The display text "Auto" is sent as "4/4" by ActionScript.
                    case 2:
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        break;
                    case 3:
                        foreach (string strItem in InstrumentLimts.Electrometer) {
                            lb.Items.Add(strItem);
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                        foreach (string strItem in InstrumentLimts.Filters) {
                            lb.Items.Add(strItem);
                        }
                        break;
                    case 7:
                        foreach (string strItem in InstrumentLimts.BandwidthLimits) {
                            lb.Items.Add(strItem);
                        }
                        break;
                    case 8:
                        foreach (string strItem in InstrumentLimts.LCIBandwidthLimits) {
                            lb.Items.Add(strItem);
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (lv.Name == "Limits") {
                // Limits choices depend on the clicked column and not the row, so both limit rows
                // offer the same choices.
                switch (m_iSelSubItemIndex) {
                    case 0:
                        lb.Items.Add("None");
                        lb.Items.Add("Current(A)");
                        lb.Items.Add("Potential(V)");
                        lb.Items.Add("Charge(C)");
                        lb.Items.Add("Aux Input(V)");
                        lb.Items.Add("E2 Potential(V)");
                        break;
                    // Column 1 is the direction; column 2, the value, gets no list.
                    case 1:
                        lb.Items.Add("<");
                        lb.Items.Add(">");
                        break;
                    default:
                        break;
                }
            }
            else if (lv.Name == "CellProperties") {
                switch (lvi.Index) {
                    case 0:
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;
                    case 1:
                        lb.Items.Add("External");

                        // "Internal" is offered only when the instrument limits say an internal
                        // cell is supported.
                        if (InstrumentLimts.IsInternalCellSupported) {
                            lb.Items.Add("Internal");
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the display name for this action.
        /// </summary>
        public override string ActionName {
            get {
                // Saved under the "Name" key and used as the header line of GetParameters.
                return "Fast Galvanic Pulses";
            }
        }

        /// <summary>
        /// Save parameters to a .par file.
        /// </summary>
        /// <param name="iIndex">Current action number</param>
        /// <param name="PARFile">Handle to a .par file</param>
        public override void SaveToFile(int iIndex, PARFile2 PARFile) {
            // Make sure the header is set to a default of action
            try {
                // Setting Tag throws when the section does not exist yet; the catch adds the
                // section and then selects it.
                PARFile.Tag = "Action" + iIndex.ToString();
            } catch(Exception) {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }

            // Store the action name
            PARFile.SetKeyValue("Name", ActionName);
            // The parent node given to the constructor is stored with the action.
            PARFile.SetKeyValue("ParentNode", m_strParentNode);

            // Convert all our text to NDS for saving
            System.Globalization.CultureInfo ci = PowerSTAT.Languages.Strings.Culture;
            // Strings keys must resolve in English, as in the constructor, so the saved file uses
            // the same keys whatever the UI language.
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            // Save data
            PARFile.SetKeyValue(Strings.NumberOfPulses, EndPointProperties.Items[0].SubItems[1].Text);

            // Values shown in the user's culture are written in English notation, the reverse of
            // the conversion done in the constructor.
            PARFile.SetKeyValue(Strings.CurrentA1 + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.CurrentA1 + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[2].Text));
            PARFile.SetKeyValue(Strings.CurrentA2 + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.CurrentA2 + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[2].Text));
            PARFile.SetKeyValue(Strings.CurrentA3 + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.CurrentA3 + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[2].Text));
            PARFile.SetKeyValue(Strings.CurrentA4 + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[4].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.CurrentA4 + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[4].SubItems[2].Text));
            // Uses the same literal key that the constructor reads for the fifth pulse.
            PARFile.SetKeyValue("Current (A) 5" + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[5].SubItems[1].Text));
            PARFile.SetKeyValue("Current (A) 5" + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[5].SubItems[2].Text));

            PARFile.SetKeyValue(Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.Cycles, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            // Total points is written as it is shown, with no culture conversion, since it is a
            // whole number.
            PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.TotalDuration, ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));

            PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            // The literal key "VoltageRange" matches the optional read in the constructor.
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);

            // Cell values are saved in row order, unlike the order used in ActionScript.
            PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

            // Save Common Limits
            SaveCommonLimits(Limits, PARFile);

            // Restores the UI culture for the rest of the application.
            PowerSTAT.Languages.Strings.Culture = ci;
        }


        /// <summary>
        /// Gets the parameters property of this action. This is useful for commands like print
        /// that might want to display the parameters of all actions
        /// </summary>
        /// <returns>This set of parameters for this action</returns>
        public override String GetParameters() {
            // Builds a readable text summary: the action name, one line per active pulse, then the
            // common parameters of each other list.
            string strParameters = ActionName + ":\n";

            // Get the endpoint property header and values
            int iTemp = Convert.ToInt32(EndPointProperties.Items[0].SubItems[1].Text);
            // iCount follows the row index, so row 0 (the count itself) is skipped and rows 1
            // through the count are listed; a count of 3 lists pulses 1, 2 and 3.
            int iCount = 0;
            foreach (ListViewItem lvi in EndPointProperties.Items) {
                if (iCount>0 && iCount<= iTemp) {
                    // Each pulse line shows its label, its value and its width, such as "  Current
                    // (A) 1 = 0.0005,  Width (s) = 0.100".
                    strParameters += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text;
                    strParameters += ",  " + Strings.WidthS + " = " + lvi.SubItems[2].Text + "\n";
                }
                iCount++;
            }

            // Get the scan properties header and values
            strParameters += GetCommonParameters(ScanProperties);

            // Get the instrument properties header and values
            strParameters += GetCommonParameters(InstrumentProperties);

            // Get the cell properties header and values
            strParameters += GetCommonParameters(CellProperties);

            // Get the limits header and values
            strParameters += GetCommonParameters(Limits);

            // Sections follow in the order scan, instrument, cell and limits.
            return strParameters;
        }

        /// <summary>
        /// Derived from base class so some values can be negative
        /// </summary>
        /// <param name="lviSelectedItem">ListViewItem</param>
        /// <param name="iSelSubItemIndex">Index into listview item</param>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex) {
            // Compares the row label with these three strings; it returns false only when the
            // label matches one of them, and true for every other row.
            if (lviSelectedItem.Text == Strings.WidthS || lviSelectedItem.Text == Strings.TimePerPointS ||
                lviSelectedItem.Text == Strings.Cycles) {// Cycles cannot be negative
                return false;
            }

            return true;
        }

        /// <summary>
        /// This is used when revision 1 boosters are removed because of some ranges not being there
        /// </summary>
        public override void UpdateProperties() {
            // Both rows are first reset to normal colour, so an earlier greying does not remain
            // once no booster is defined.
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
            InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
            // When booster information is defined, the current range is set to the first range and
            // electrometer mode to Differential, and both rows are greyed.
            if (m_ParentDevice.DefinedBoosterInfo != null) {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }
            // When only one electrometer choice exists, that choice is applied and the row greyed;
            // this runs after the booster block, so it can overwrite the value "Differential".
            if (InstrumentLimts.Electrometer.Length == 1) {
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            // Turn off all voltage ranges if they do not exist
            if (InstrumentLimts.VoltageRanges == null) {
                InstrumentProperties.Items[1].ForeColor = Color.DimGray;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = Color.DimGray;
            }
            else {
                InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = SystemColors.WindowText;
            }
        }

        private void CellProperties_SelectedIndexChanged(object sender, EventArgs e) {

        }

    } // class ActionUIFastGalPulses
} // namespace PowerSTAT
