/*
 * Presents a staircase cyclic voltammetry action as six editable ListView tables: endpoints, scan,
 * instrument, cell, iR compensation and limits. It fills them from a PARFile2 section and writes
 * them back to one. The constructor reads the saved values while Languages.Strings is switched to
 * en-US, then converts the numeric cells to the display culture; SaveToFile repeats that switch so
 * the key names match. Edits go through the base class HandleClick and come back through the
 * overridden hooks (LoadListBox, CanBeNegative, CheckLimits, CheckLimitsOnEditLeave,
 * ListBoxSelChange), which clamp values and recompute scan rate and point count. ActionScript
 * turns the tables into one or three script commands and stores that count in iScriptParts, so
 * GetNumberOfInternalScriptParts is only meaningful after ActionScript has been read.
 */
using System;
using System.Windows.Forms;

namespace PowerSTAT {
    /// <summary>
    /// Rows and columns are addressed by fixed index everywhere: loading, saving, validation, list
    /// filling and script building. Each row's value sits in SubItems[1], and the endpoint rows
    /// also use columns 2 to 4 (versus, vertex hold, acquire at hold). Reordering rows in
    /// InitializeComponent therefore changes what every method reads.
    /// </summary>
    public class ActionUIStaircaseCyclicVoltammetry : ActionUI {
        /// <summary>
        /// Number of commands the last ActionScript read produced: 3 when a vertex hold is set, 1
        /// otherwise; it stays 0 until ActionScript is first read.
        /// </summary>
        private int iScriptParts;

        /// <summary>
        /// InitializeComponent has to run before anything else because every later step indexes
        /// into the rows it creates. LocalLanguageSupport then relabels those rows, and
        /// CanBeNegative and CheckLimits later compare the new labels with Languages.Strings.
        /// </summary>
        public ActionUIStaircaseCyclicVoltammetry(Device _Device, VersaStatLimits.Limits limits,
            string strParentNode, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile) {
            InitializeComponent();
            LocalLanguageSupport();

            // Keys are built from Languages.Strings values, so switching that culture to en-US
            // makes them the same English text that SaveToFile wrote under the same switch,
            // whatever the display language.
            System.Globalization.CultureInfo cInfoSaved = Languages.Strings.Culture;
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            // Any exception thrown while reading ends the whole load at that point. Rows not yet
            // reached keep their designer defaults, or the device defaults set just below. The
            // culture is restored after the catch, so it comes back either way.
            try {
                // On PMC200 devices the filter and bandwidth rows get the device defaults first. The
                // file's filter reads below are skipped for them, as they offer only the default
                // filter; the bandwidth value read from the file overwrites its default.
                if (m_ParentDevice.PMC200) {
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
                }
                // BRILAVEL4000 starts the electrometer row as Single Ended; a saved electrometer
                // mode read below still replaces it.
                if (limits.Name.Contains("BRILAVEL4000"))
                    InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
                // On BRILAVEL4000 a stored "1MHz" bandwidth is rewritten in the file to "High
                // Speed" before the bandwidth row is read, so older files load a value that exists
                // in this device's list.
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")
                    PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, "High Speed");
                //Endpoint properties
                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Value);
                // Endpoint keys join the row label and the column label with a comma, for example
                // the initial potential label plus "," plus the Value label; SaveToFile writes
                // exactly these keys.
                EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Versus);
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.VertexPotentialV + "," + Languages.Strings.Value);
                EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.VertexPotentialV + "," + Languages.Strings.Versus);
                EndPointProperties.Items[1].SubItems[3].Text = PARFile.GetKeyValue(Languages.Strings.VertexPotentialV + "," + Languages.Strings.VertexHold);
                EndPointProperties.Items[1].SubItems[4].Text = PARFile.GetKeyValue(Languages.Strings.VertexPotentialV + "," + Languages.Strings.AcquireAtHold);
                EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Value);
                EndPointProperties.Items[2].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Versus);
                //Scan properties
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.StepHeightMV);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.StepTimeS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ScanRateMVS);
                // Total Points is loaded as stored; it is only recomputed when MakeAnyCalculations
                // runs during an edit check.
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TotalPoints);
                //Instrument properties
                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CurrentRange);
                // Voltage Range uses a literal key instead of a Languages.Strings entry. Its own
                // try lets a failure here leave row 1 at "+/-6V" while loading goes on to the
                // other rows.
                try {
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                } catch (Exception) {
                }
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.AcquisitionMode);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
                if (!m_ParentDevice.PMC200) {
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.EFilter);
                try {
                    InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.E2Filter);
                } catch (Exception) {
                }
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IFilter);
                }
                InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);
                // Row 9 is iR compensation; its text decides below whether the PFIR table is
                // shown.
                InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IRCompensation);
                //Cell properties
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);
                //PFIR
                PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.UserDefinedOhms);
                PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.UsePrevious);
                //Limits
                LoadCommonLimits(Limits, PARFile);
                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);
            } catch (Exception) {
            }
            // The culture is restored before the conversions below, so the numbers read from the
            // file are shown in the user's format. Only numeric cells are converted; Total Points
            // and the text choices stay as read.
            Languages.Strings.Culture = cInfoSaved;
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
            EndPointProperties.Items[1].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[3].Text);
            EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
            PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

            // An Enabled iR setting first shows PFIR. The next check can undo that: with an Auto
            // current range or a PMC200 device, iR is forced to Disabled, greyed and PFIR hidden,
            // which matches what ListBoxSelChange does when the range changes.
            if (InstrumentProperties.Items[9].SubItems[1].Text == "Enabled")
                PFIR.Visible = true;
            if (InstrumentProperties.Items[0].SubItems[1].Text == "Auto" || m_ParentDevice.PMC200) {
                InstrumentProperties.Items[9].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[9].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[9].SubItems[1].Text = "Disabled";
                PFIR.Visible = false;
            } else {
                InstrumentProperties.Items[9].ForeColor = System.Drawing.SystemColors.WindowText;
            }
            // Without 6-wire measurement the E2 filter row is only greyed; its value is still
            // saved and still put into the script.
            if (!m_ParentDevice.Has6WireMeasurement) {
                InstrumentProperties.Items[5].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[5].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }
            // The six tables are added to m_capabilities, the collection held by the base class,
            // in the order endpoint, scan, cell, instrument, limits, PFIR.
            ActionId = VersaStatCommonDefinitions.ACTIONID.STAIRCASECYCLICVOLTAMMETRY;
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(Limits);
            m_capabilities.Add(PFIR);
        }

        /// <summary>
        /// Relabels headers and row names in the current display language. Row 1 (Voltage Range) is
        /// not relabeled and keeps its designer text, which is why ListBoxSelChange matches it by
        /// the literal "Voltage Range".
        /// </summary>
        private void LocalLanguageSupport() {
            EndPointProperties.Columns[0].Text = Languages.Strings.EndpointProperties;
            EndPointProperties.Columns[1].Text = Languages.Strings.Value;
            EndPointProperties.Columns[2].Text = Languages.Strings.Versus;
            EndPointProperties.Columns[3].Text = Languages.Strings.VertexHold;
            EndPointProperties.Columns[4].Text = Languages.Strings.AcquireAtHold;
            EndPointProperties.Items[0].Text = Languages.Strings.InitialPotentialV;
            EndPointProperties.Items[1].Text = Languages.Strings.VertexPotentialV;
            EndPointProperties.Items[2].Text = Languages.Strings.FinalPotentialV;
            ScanProperties.Columns[0].Text = Languages.Strings.ScanProperties;
            ScanProperties.Columns[1].Text = Languages.Strings.Value;
            ScanProperties.Items[0].Text = Languages.Strings.StepHeightMV;
            ScanProperties.Items[1].Text = Languages.Strings.StepTimeS;
            ScanProperties.Items[2].Text = Languages.Strings.ScanRateMVS;
            ScanProperties.Items[3].Text = Languages.Strings.TotalPoints;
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
            Limits.Columns[0].Text = Languages.Strings.Limits;
            Limits.Columns[1].Text = Languages.Strings.Direction;
            Limits.Columns[2].Text = Languages.Strings.Value;
        }

        /// <summary>
        /// Disposes the designer container first, then lets the base control release the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (null != components)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Rows: 0 initial, 1 vertex, 2 final potential. Columns: label, value in volts, versus,
        /// vertex hold in seconds, acquire at hold. Only the vertex row fills the last two.
        /// </summary>
        private System.Windows.Forms.ListView EndPointProperties;
        /// <summary>
        /// Two limit rows, each with a quantity, a direction ("&lt;" or "&gt;") and a threshold
        /// value; loaded and saved through LoadCommonLimits and SaveCommonLimits.
        /// </summary>
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ListView InstrumentProperties;
        /// <summary>
        /// Rows: 0 step height in mV, 1 step time in s, 2 scan rate in mV/s, 3 total points. Rows 2
        /// and 3 are greyed and filled by MakeAnyCalculations.
        /// </summary>
        private System.Windows.Forms.ListView ScanProperties;
        /// <summary>
        /// iR compensation details: row 0 user-defined resistance in ohms, row 1 use previous.
        /// Hidden unless iR compensation is Enabled.
        /// </summary>
        private System.Windows.Forms.ListView PFIR;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        /// <summary>
        /// Row 0 is leave cell on, row 1 is the cell to use (External or Internal).
        /// </summary>
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader15;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Time (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new string[] {
            "Scan Rate (mV/s)",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "401"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Vertex Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem33 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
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
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.PFIR = new System.Windows.Forms.ListView();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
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
            listViewItem2.Tag = "2~2~1";
            listViewItem2.UseItemStyleForSubItems = false;
            listViewItem3.Tag = "2~2~1";
            listViewItem3.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem2,
            listViewItem3});
            this.Limits.Location = new System.Drawing.Point(197, 82);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(178, 84);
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
            this.columnHeader10.Width = 62;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 56;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 56;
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
            listViewItem6.Tag = "0~2";
            listViewItem6.UseItemStyleForSubItems = false;
            listViewItem7.Tag = "0~2";
            listViewItem7.UseItemStyleForSubItems = false;
            listViewItem9.Tag = "0~2";
            listViewItem9.UseItemStyleForSubItems = false;
            listViewItem11.Tag = "0~2";
            listViewItem11.UseItemStyleForSubItems = false;
            listViewItem13.Tag = "0~2";
            listViewItem13.UseItemStyleForSubItems = false;
            listViewItem15.Tag = "0~2";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem17.Tag = "0~2";
            listViewItem17.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~2";
            listViewItem19.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem9,
            listViewItem11,
            listViewItem13,
            listViewItem15,
            listViewItem17,
            listViewItem19});
            this.InstrumentProperties.Location = new System.Drawing.Point(377, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(191, 198);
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
            this.columnHeader9.Width = 82;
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
            listViewItem21.Tag = "0~1";
            listViewItem21.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "0~1";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem25.Tag = "0~0";
            listViewItem26.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem21,
            listViewItem23,
            listViewItem25,
            listViewItem26});
            this.ScanProperties.Location = new System.Drawing.Point(0, 82);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(195, 116);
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
            this.columnHeader6.Width = 114;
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
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem28.Tag = "0~1~2~0~0";
            listViewItem28.UseItemStyleForSubItems = false;
            listViewItem29.Tag = "0~1~2~1~2";
            listViewItem29.UseItemStyleForSubItems = false;
            listViewItem30.Tag = "0~1~2~0~0";
            listViewItem30.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem28,
            listViewItem29,
            listViewItem30});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(375, 80);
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
            this.columnHeader1.Width = 110;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 57;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 52;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Vertex Hold";
            this.columnHeader4.Width = 67;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Acquire at Hold";
            this.columnHeader5.Width = 89;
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
            listViewItem31.Tag = "0~1";
            listViewItem31.UseItemStyleForSubItems = false;
            listViewItem33.Tag = "0~2";
            listViewItem33.UseItemStyleForSubItems = false;
            this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem31,
            listViewItem33});
            this.PFIR.Location = new System.Drawing.Point(377, 200);
            this.PFIR.MultiSelect = false;
            this.PFIR.Name = "PFIR";
            this.PFIR.Scrollable = false;
            this.PFIR.Size = new System.Drawing.Size(191, 62);
            this.PFIR.TabIndex = 14;
            this.PFIR.TabStop = false;
            this.PFIR.UseCompatibleStateImageBehavior = false;
            this.PFIR.View = System.Windows.Forms.View.Details;
            this.PFIR.Visible = false;
            this.PFIR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PFIR_MouseDown);
            this.PFIR.Click += new System.EventHandler(this.PFIR_Click);
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Compensation";
            this.columnHeader13.Width = 114;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Value";
            this.columnHeader15.Width = 77;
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
            listViewItem35.Tag = "0~2";
            listViewItem35.UseItemStyleForSubItems = false;
            listViewItem37.Tag = "0~2";
            listViewItem37.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem35,
            listViewItem37});
            this.CellProperties.Location = new System.Drawing.Point(197, 168);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(178, 94);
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
            this.columnHeader14.Width = 98;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 77;
            // 
            // ActionUIStaircaseCyclicVoltammetry
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.PFIR);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUIStaircaseCyclicVoltammetry";
            this.ResumeLayout(false);
        }
        #endregion
        #region UI Events
        /// <summary>
        /// Endpoint clicks go to the base class HandleClick, which uses the position stored by the
        /// MouseDown handler below; WinForms raises MouseDown before Click.
        /// </summary>
        private void EndPointProperties_Click(object sender, System.EventArgs e) {
            HandleClick(sender, e);
        }

        /// <summary>
        /// Stores the pointer position in the shared m_iX and m_iY fields. Every table's MouseDown
        /// does the same, so the values always belong to the last table pressed.
        /// </summary>
        private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Cell table clicks use the same base class edit path as the other tables.
        /// </summary>
        private void CellProperties_Click(object sender, System.EventArgs e) {
            HandleClick(sender, e);
        }

        /// <summary>
        /// Records the press position for the following Click on the cell table.
        /// </summary>
        private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Scan table clicks use the same base class edit path as the other tables.
        /// </summary>
        private void ScanProperties_Click(object sender, System.EventArgs e) {
            HandleClick(sender, e);
        }

        /// <summary>
        /// Records the press position for the following Click on the scan table.
        /// </summary>
        private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Instrument table clicks use the same base class edit path as the other tables.
        /// </summary>
        private void InstrumentProperties_Click(object sender, System.EventArgs e) {
            HandleClick(sender, e);
        }

        /// <summary>
        /// Records the press position for the following Click on the instrument table.
        /// </summary>
        private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Limits table clicks use the same base class edit path as the other tables.
        /// </summary>
        private void Limits_Click(object sender, System.EventArgs e) {
            HandleClick(sender, e);
        }

        /// <summary>
        /// Records the press position for the following Click on the limits table.
        /// </summary>
        private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// PFIR table clicks use the same base class edit path as the other tables.
        /// </summary>
        private void PFIR_Click(object sender, System.EventArgs e) {
            HandleClick(sender, e);
        }

        /// <summary>
        /// Records the press position for the following Click on the PFIR table.
        /// </summary>
        private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            m_iX = e.X;
            m_iY = e.Y;
        }
        #endregion

        /// <summary>
        /// Shrinks each table to its last row's bottom plus 2 pixels and stacks them in two
        /// columns: scan and limits under endpoints, cell under limits, PFIR under instrument. The
        /// order matters because each Location reads the Bottom of a table resized earlier. Every
        /// table must hold at least one row for the Items.Count - 1 index.
        /// </summary>
        public override void AdjustChildWindowsHeight() {
            EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width,
                EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 2);
            ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 2);
            ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width,
                ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 2);
            Limits.Location = new System.Drawing.Point(Limits.Location.X, EndPointProperties.Bottom + 2);
            Limits.Size = new System.Drawing.Size(Limits.Width,
                Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 2);
            CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Limits.Bottom + 2);
            CellProperties.Size = new System.Drawing.Size(CellProperties.Width,
                CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 2);
            InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width,
                InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 2);
            PFIR.Location = new System.Drawing.Point(PFIR.Location.X, InstrumentProperties.Bottom + 2);
            PFIR.Size = new System.Drawing.Size(PFIR.Width,
                PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 2);
        }

        /// <summary>
        /// The default graph selection is the single index 1.
        /// </summary>
        public override int[] DefaultGraphTypeIndex() {
            return new int[]{1};
        }

        /// <summary>
        /// Builds the script from the current cell texts. Each command is a name, an opening
        /// parenthesis, comma-separated values and a closing parenthesis, with commands joined
        /// directly. Potentials are divided by AppliedVoltageScaleFactor and multiplied by
        /// VoltagePolarityMultiplier; step height is also divided by 1000 to get volts. Reading
        /// this property resets and recounts iScriptParts.
        /// </summary>
        public override string ActionScript {
            get {
                string strRslt = "";
                iScriptParts = 0;
                // The vertex hold is compared as text, so any entry other than exactly "0" takes
                // the three-command path: ramp to the vertex, hold there, ramp to the final
                // potential. Exactly "0" gives a single DC_CV__ command.
                if (EndPointProperties.Items[1].SubItems[3].Text != "0") {
                    strRslt += "DCRamp_(";
                    iScriptParts++;
                    double dInitialPotential = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
                    strRslt += ConvertNDStoEnglishCulture(dInitialPotential.ToString()) + ",";
                    strRslt += EndPointProperties.Items[0].SubItems[2].Text + ",";
                    double dVertexPotential = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
                    strRslt += ConvertNDStoEnglishCulture(dVertexPotential.ToString()) + ",";
                    strRslt += EndPointProperties.Items[1].SubItems[2].Text + ",";
                    // Example: a step height of 10 mV with scale 1 and multiplier 1 gives 0.01.
                    // The same converted value is reused by the return ramp, both as its step and
                    // to offset its start.
                    double dStepHeight = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
                    strRslt += ConvertNDStoEnglishCulture(dStepHeight.ToString()) + ",";
                    strRslt += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
                    // "Auto" acquisition is written as AVERAGE; any other choice from LoadListBox
                    // ("4/4", "Average", "None") is passed through as its text.
                    if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                        strRslt += "AVERAGE,";
                    else
                        strRslt += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                    // Each command carries the same fixed PSTAT field, followed by both limit rows
                    // as quantity, direction and value.
                    strRslt += "PSTAT,";
                    strRslt += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                    strRslt += Limits.Items[0].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                    strRslt += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                    strRslt += Limits.Items[1].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                    // The first ramp passes the current range text unchanged; the hold command
                    // below passes it through DetermineCurrentRange instead.
                    strRslt += InstrumentProperties.Items[0].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[9].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
                    strRslt += PFIR.Items[1].SubItems[1].Text + ",";
                    strRslt += CellProperties.Items[1].SubItems[1].Text + ",";
                    // In the position where the last command puts the user's leave cell on choice,
                    // the first ramp and the hold always write Yes, so the cell stays on between
                    // the three parts.
                    strRslt += "Yes,";
                    strRslt += InstrumentProperties.Items[7].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[8].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[1].SubItems[1].Text + ",";
                    strRslt += "Fast)";
                    // Hold at the vertex: vertex potential and its versus, the step time, then the
                    // hold length in seconds.
                    strRslt += "DCStatc(";
                    iScriptParts++;
                    strRslt += ConvertNDStoEnglishCulture(dVertexPotential.ToString()) + ",";
                    strRslt += EndPointProperties.Items[1].SubItems[2].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
                    strRslt += ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[3].Text) + ",";
                    // Acquire at hold Yes writes 4/4 for the hold's data acquisition; anything
                    // else writes NONE.
                    if (EndPointProperties.Items[1].SubItems[4].Text == "Yes")
                        strRslt += "4/4,";
                    else
                        strRslt += "NONE,";
                    strRslt += "PSTAT,";
                    strRslt += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                    strRslt += Limits.Items[0].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                    strRslt += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                    strRslt += Limits.Items[1].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                    strRslt += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
                    strRslt += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[9].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
                    strRslt += PFIR.Items[1].SubItems[1].Text + ",";
                    strRslt += CellProperties.Items[1].SubItems[1].Text + ",";
                    strRslt += "Yes,";
                    strRslt += InstrumentProperties.Items[7].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[8].SubItems[1].Text + ",";
                    // The hold command has one more field than the ramps, a fixed 0, between the
                    // LCI bandwidth and the voltage range.
                    strRslt += "0,";
                    strRslt += InstrumentProperties.Items[1].SubItems[1].Text + ",";
                    strRslt += "Fast)";
                    strRslt += "DCRamp_(";
                    iScriptParts++;
                    // The return ramp starts one step past the vertex, toward the final potential,
                    // so the vertex potential is not applied again as its first step. Example:
                    // vertex 1 V, final -1 V, step 0.01 V: since 1 is not below -1, the start
                    // becomes 0.99.
                    double dReturnStart = dVertexPotential;
                    double dFinalPotential = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
                    // The step offset added here is the magnitude of the converted step height, so
                    // it has the same scale as the converted vertex potential.
                    if (dReturnStart < dFinalPotential)
                        dReturnStart += Math.Abs(dStepHeight);
                    else
                        dReturnStart -= Math.Abs(dStepHeight);
                    strRslt += ConvertNDStoEnglishCulture(dReturnStart.ToString()) + ",";
                    strRslt += EndPointProperties.Items[1].SubItems[2].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(dFinalPotential.ToString()) + ",";
                    strRslt += EndPointProperties.Items[2].SubItems[2].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(dStepHeight.ToString()) + ",";
                    strRslt += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
                    if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                        strRslt += "AVERAGE,";
                    else
                        strRslt += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                    strRslt += "PSTAT,";
                    strRslt += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                    strRslt += Limits.Items[0].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                    strRslt += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                    strRslt += Limits.Items[1].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                    strRslt += InstrumentProperties.Items[0].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[9].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
                    strRslt += PFIR.Items[1].SubItems[1].Text + ",";
                    strRslt += CellProperties.Items[1].SubItems[1].Text + ",";
                    // Only this last part of the three uses the user's leave cell on choice.
                    strRslt += CellProperties.Items[0].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[7].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[8].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[1].SubItems[1].Text + ",";
                    strRslt += "Fast)";
                } else {
                    // Single command with initial, vertex and final potentials plus their versus
                    // values, then the step height and the step time.
                    strRslt += "DC_CV__(";
                    iScriptParts++;
                    double dInitialPotential = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
                    strRslt += ConvertNDStoEnglishCulture(dInitialPotential.ToString()) + ",";
                    strRslt += EndPointProperties.Items[0].SubItems[2].Text + ",";
                    double dVertexPotential = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
                    strRslt += ConvertNDStoEnglishCulture(dVertexPotential.ToString()) + ",";
                    strRslt += EndPointProperties.Items[1].SubItems[2].Text + ",";
                    double dFinalPotential = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
                    strRslt += ConvertNDStoEnglishCulture(dFinalPotential.ToString()) + ",";
                    strRslt += EndPointProperties.Items[2].SubItems[2].Text + ",";
                    double dStepHeight = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
                    strRslt += ConvertNDStoEnglishCulture(dStepHeight.ToString()) + ",";
                    strRslt += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
                    strRslt += "1,";//Sampling Interval
                    if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                        strRslt += "AVERAGE,";
                    else
                        strRslt += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                    strRslt += "PSTAT,";
                    strRslt += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                    strRslt += Limits.Items[0].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                    strRslt += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                    strRslt += Limits.Items[1].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                    strRslt += InstrumentProperties.Items[0].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[9].SubItems[1].Text + ",";
                    strRslt += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
                    strRslt += PFIR.Items[1].SubItems[1].Text + ",";
                    strRslt += CellProperties.Items[1].SubItems[1].Text + ",";
                    strRslt += CellProperties.Items[0].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[7].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[8].SubItems[1].Text + ",";
                    strRslt += InstrumentProperties.Items[1].SubItems[1].Text + ",";
                    strRslt += "Fast)";
                }
                // An empty string is never returned: one of the two branches always appends at
                // least one command.
                return strRslt;
            }
        }

        /// <summary>
        /// Returns the count set by the last ActionScript read; call it after ActionScript, not
        /// before.
        /// </summary>
        public override int GetNumberOfInternalScriptParts() {
            return iScriptParts;
        }

        /// <summary>
        /// Enables the control only while no acquisition runs and
        /// Administration.CanModifyProperties() allows edits; an acquisition in progress always
        /// disables it. There is no getter.
        /// </summary>
        public override bool AcqInProgress {
            set {
                if (!value && Administration.CanModifyProperties())
                    this.Enabled = true;
                else
                    this.Enabled = false;
            }
        }

        /// <summary>
        /// Runs after a value is picked from a drop-down list; strProperty is the row label and lb
        /// holds the selection. The iR check is separate from the chain that follows, so the
        /// current range branch can still override what it set.
        /// </summary>
        protected override void ListBoxSelChange(string strProperty, System.Windows.Forms.ListBox lb) {
            if (strProperty == Languages.Strings.IRCompensation) {
                string strRange = lb.Text;

                // Showing PFIR here does not check Advanced; the Advanced method hides PFIR again
                // when advanced view is off.
                if (strRange == "Enabled") {
                    PFIR.Visible = true;
                } else {
                    PFIR.Visible = false;
                }
            }
            if (strProperty == Languages.Strings.CurrentRange) {
                string strRange = lb.Text;
                // An Auto range or a PMC200 device forces iR to Disabled, greys its row and hides
                // PFIR, keeping the same rule the constructor applies at load.
                if (strRange == "Auto" || m_ParentDevice.PMC200) {
                    InstrumentProperties.Items[9].ForeColor = System.Drawing.Color.DimGray;
                    InstrumentProperties.Items[9].SubItems[1].Text = "Disabled";
                    PFIR.Visible = false;
                } else {
                    InstrumentProperties.Items[9].ForeColor = System.Drawing.SystemColors.WindowText;
                }
                // On BRILAVEL4000 the 200mA, 2A and 20A ranges force a Differential electrometer
                // and grey it out.
                if (InstrumentLimts.Name.Contains("BRILAVEL4000")) {
                    // Any other range restores the electrometer row colour but keeps whatever mode
                    // it holds.
                    if (strRange == "200mA" || strRange == "2A" || strRange == "20A") {
                        InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                        InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
                    } else {
                        InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;
                    }
                }
            } else if (strProperty == "Voltage Range") {
                // After the new voltage range is stored in the base class VoltageRange, each
                // endpoint is clamped to the limits for its versus setting. vs Ref uses
                // MaxAppliedPotential and MinAppliedPotential; anything else uses the HighestRange
                // pair. Example: if MaxAppliedPotential is now 2 and a vs Ref vertex reads 5, it
                // becomes "2".
                VoltageRange = lb.Text;
                double dCurrVal, dCurrMin, dCurrMax;
                string strVersus;

                //Endpoint Check1
                dCurrVal = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                strVersus = EndPointProperties.Items[0].SubItems[2].Text;
                dCurrMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dCurrMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                if (dCurrVal > dCurrMax)
                    EndPointProperties.Items[0].SubItems[1].Text = dCurrMax.ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                if (dCurrVal < dCurrMin)
                    EndPointProperties.Items[0].SubItems[1].Text = dCurrMin.ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                //Endpoint Check2
                dCurrVal = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
                strVersus = EndPointProperties.Items[1].SubItems[2].Text;
                dCurrMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dCurrMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                if (dCurrVal > dCurrMax)
                    EndPointProperties.Items[1].SubItems[1].Text = dCurrMax.ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                if (dCurrVal < dCurrMin)
                    EndPointProperties.Items[1].SubItems[1].Text = dCurrMin.ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                //Endpoint Check3
                dCurrVal = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
                strVersus = EndPointProperties.Items[2].SubItems[2].Text;
                dCurrMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dCurrMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                if (dCurrVal > dCurrMax)
                    EndPointProperties.Items[2].SubItems[1].Text = dCurrMax.ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                if (dCurrVal < dCurrMin)
                    EndPointProperties.Items[2].SubItems[1].Text = dCurrMin.ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                //Scan Properties Check
                dCurrVal = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                // Step height in mV is converted to volts and clamped to the same applied
                // potential range; the bound is written back in mV.
                if ((dCurrVal / 1000.0) < MinAppliedPotential)
                    ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential * 1000.0).ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                if ((dCurrVal / 1000.0) > MaxAppliedPotential)
                    ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential * 1000.0).ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
            } else if (strProperty == Languages.Strings.InitialPotentialV ||
                          strProperty == Languages.Strings.FinalPotentialV ||
                          strProperty == Languages.Strings.VertexPotentialV) {
                // lb.Text is the newly chosen versus value, so the row's potential is clamped to
                // the range of the new reference, not the old one.
                string strSelectedRange = lb.Text;
                double dCurrentRangeMaxAppliedPotential = strSelectedRange == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                double dCurrentRangeMinAppliedPotential = strSelectedRange == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                ListViewItem curLVI = null;
                if (strProperty == Languages.Strings.InitialPotentialV) {
                    curLVI = EndPointProperties.Items[0];
                } else if (strProperty == Languages.Strings.VertexPotentialV) {
                    curLVI = EndPointProperties.Items[1];
                } else if (strProperty == Languages.Strings.FinalPotentialV) {
                    curLVI = EndPointProperties.Items[2];
                }
                // The value keeps its text when it is inside the range; only out-of-range values
                // are rewritten, in the current culture.
                if (curLVI != null) {
                    double dCurrVal = Convert.ToDouble(curLVI.SubItems[1].Text);
                    if (dCurrVal > dCurrentRangeMaxAppliedPotential) {
                        curLVI.SubItems[1].Text =
                            dCurrentRangeMaxAppliedPotential.ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                    }
                    if (dCurrVal < dCurrentRangeMinAppliedPotential) {
                        curLVI.SubItems[1].Text =
                            dCurrentRangeMinAppliedPotential.ToString((System.IFormatProvider)System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Endpoint and scan tables stay visible in both modes. In advanced mode PFIR comes back
        /// only when iR compensation is Enabled; otherwise it is always hidden.
        /// </summary>
        public override void Advanced(bool bEnable) {
            if (bEnable) {
                InstrumentProperties.Visible = true;
                Limits.Visible = true;
                CellProperties.Visible = true;
                if (InstrumentProperties.Items[9].SubItems[1].Text == "Enabled")
                    PFIR.Visible = true;
            } else {
                InstrumentProperties.Visible = false;
                Limits.Visible = false;
                CellProperties.Visible = false;
                PFIR.Visible = false;
            }
        }

        /// <summary>
        /// Recomputes the two greyed scan rows. Scan rate is step height in mV divided by step time
        /// in s, so 10 mV and 1 s give 10. The travelled distance is |initial − vertex| + |final −
        /// vertex|; for -1, 1, -1 V that is 4 V.
        /// </summary>
        private void MakeAnyCalculations() {
            double InitialPotential = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
            double VertexPotential = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
            double FinalPotential = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
            double dVertexHold = Convert.ToDouble(EndPointProperties.Items[1].SubItems[3].Text);

            double dR1 = Math.Abs(Math.Max(InitialPotential, VertexPotential) - Math.Min(InitialPotential, VertexPotential));
            double dDistance = dR1 + Math.Abs(Math.Max(FinalPotential, VertexPotential) - Math.Min(FinalPotential, VertexPotential));

            double dStepWidth = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            double dStepHeight = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000.0;
            // The result is printed with ToString() in the current culture; a step time of 0 gives
            // a division by zero in doubles rather than an exception.
            ScanProperties.Items[2].SubItems[1].Text = System.Convert.ToDouble(dStepHeight*1000.0 / dStepWidth).ToString();
            // With acquire at hold, the hold adds hold/step time points. Example: 4 V distance,
            // 300 mV step, 2 s hold, 1 s step: 13.33 + 2 + 0.5 = 15.83 rounds to 16, plus 1 gives
            // 17. Without it: 13.33 + 0.5 + 1 = 14.83 rounds to 15.
            if (EndPointProperties.Items[1].SubItems[4].Text == "Yes")
                ScanProperties.Items[3].SubItems[1].Text = (Convert.ToInt32(dDistance / dStepHeight + dVertexHold / dStepWidth + 0.50) + 1).ToString();
            else
                ScanProperties.Items[3].SubItems[1].Text = Convert.ToInt32(dDistance / dStepHeight + 0.50 + 1).ToString();
        }

        #region Checker and MakeAnyCalculations() Helper
        /// <summary>
        /// Step height, step time and the vertex hold column (index 3) cannot be negative; every
        /// other numeric cell may be.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex) {
            if (lviSelectedItem.Text == Languages.Strings.StepHeightMV ||
                lviSelectedItem.Text == Languages.Strings.StepTimeS ||
                (lviSelectedItem.Text == Languages.Strings.VertexPotentialV && iSelSubItemIndex == 3))
                return false;
            return true;
        }

        /// <summary>
        /// Only the vertex hold must be a whole number of seconds; all other numeric cells accept
        /// fractions.
        /// </summary>
        protected override bool CanBeFractional(ListViewItem lviSelectedItem, int iSelSubItemIndex) {
            if (lviSelectedItem.Text == Languages.Strings.VertexPotentialV && iSelSubItemIndex == 3)
                return false;
            return true;
        }

        /// <summary>
        /// Returns false to reject strNewValue. Any exception, including text that does not parse,
        /// is caught and the method returns true. MakeAnyCalculations reads the cells, not
        /// strNewValue, so it recomputes from what the cells hold at call time.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue) {
            try {
                double dCheck = Convert.ToDouble(strNewValue);
                if (lviSelectedItem.Text == Languages.Strings.VertexPotentialV ||
                    lviSelectedItem.Text == Languages.Strings.InitialPotentialV ||
                    lviSelectedItem.Text == Languages.Strings.FinalPotentialV) {
                    // Column 1 is the potential, checked against the range of that row's current
                    // versus setting (vs Ref or the highest-range bounds).
                    if (iSelSubItemIndex == 1) {
                        string strRestriction = lviSelectedItem.SubItems[2].Text;
                        double dMaxVal = strRestriction == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                        double dMinVal = strRestriction == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                        if (dCheck > dMaxVal || dCheck < dMinVal)
                            return false;
                    } else if (iSelSubItemIndex == 3) {
                        // Column 3 exists only on the vertex row. A hold is capped at 4,000,000 s,
                        // and a positive hold must be at least the step time rounded up. Example:
                        // step time 0.5 s makes 1 the smallest hold; 0 is always accepted.
                        if (dCheck > 4000000.0)
                            return false;
                        if (dCheck > 0 && ((int)dCheck < (int)Math.Ceiling(Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text))))
                            return false;
                    }
                }
                // Step height is entered in mV and compared in volts against MaxStepHeight; the
                // lower bound is enforced later in CheckLimitsOnEditLeave.
                if (lviSelectedItem.Text == Languages.Strings.StepHeightMV && dCheck / 1000.0 > InstrumentLimts.MaxStepHeight)
                    return false;
                // A step time of 0 passes here and is replaced with MinStepWidth when editing
                // ends.
                if (lviSelectedItem.Text == Languages.Strings.StepTimeS && dCheck != 0) {
                    if (dCheck < InstrumentLimts.MinStepWidth || dCheck > InstrumentLimts.MaxStepWidth)
                        return false;
                }
                MakeAnyCalculations();
            } catch (Exception) {
            }
            return true;
        }

        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue) {
            double dCheck = Convert.ToDouble(strNewValue);
            if (lviSelectedItem.Text == Languages.Strings.VertexPotentialV) {
                if (iSelSubItemIndex == 3) {
                    // A positive hold shorter than the rounded-up step time is raised to it.
                    // Example: step time 2.5 s and hold 2 become hold 3.
                    if (dCheck > 0 && dCheck < (int)Math.Ceiling(Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text)))
                        lviSelectedItem.SubItems[3].Text = ConvertNDStoCurrentCulture(((int)Math.Ceiling(Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text))).ToString());
                }
            } else if (lviSelectedItem.Text == Languages.Strings.StepHeightMV) {
                if (dCheck / 1000.0 < InstrumentLimts.MinStepHeight) {
                    // Step height below MinStepHeight is set to that minimum in mV. The
                    // "0.#########" format prints up to nine decimals with no trailing zeros.
                    ScanProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinStepHeight * 1000.0).ToString("0.#########");
                }
            } else if (lviSelectedItem.Text == Languages.Strings.StepTimeS) {
                // A zero step time becomes MinStepWidth, and dCheck takes that value so the hold
                // check below compares against it.
                if (dCheck == 0) {
                    dCheck = InstrumentLimts.MinStepWidth;
                    ScanProperties.Items[1].SubItems[1].Text = dCheck.ToString("0.#########");
                }
                // A nonzero hold shorter than the step time is raised to the step time rounded up,
                // read from the cell just updated.
                if (EndPointProperties.Items[1].SubItems[3].Text != "0"
                    && dCheck > Convert.ToDouble(EndPointProperties.Items[1].SubItems[3].Text))
                    EndPointProperties.Items[1].SubItems[3].Text = ConvertNDStoCurrentCulture(((int)Math.Ceiling(Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text))).ToString());
            }
        }

        /// <summary>
        /// Fills the drop-down list for the clicked cell. Tables are matched by Name, and
        /// m_iSelSubItemIndex in the base class is the clicked column. Scan values are typed and
        /// get no list.
        /// </summary>
        protected override void LoadListBox(System.Windows.Forms.ListView lv, ListViewItem lvi, System.Windows.Forms.ListBox lb) {
            if (lv.Name == EndPointProperties.Name) {
                // Endpoint column 2 offers the two references the clamping code tests. Any other
                // list column here is acquire at hold, which offers Yes and No.
                if (m_iSelSubItemIndex == 2) {
                    lb.Items.Add("vs Ref");
                    lb.Items.Add("vs OC");
                } else {
                    lb.Items.Add("Yes");
                    lb.Items.Add("No");
                }
            } else if (lv.Name == ScanProperties.Name) {
                //None
            } else if (lv.Name == InstrumentProperties.Name) {
                switch (lvi.Index) {
                    case 0:
                        // Choices for rows 0, 1, 3 and 4 to 8 come from the device limits, so the
                        // lists depend on the connected device. Rows 2 and 9 use fixed choices.
                        foreach (string strRange in InstrumentLimts.CurrentRanges)
                            lb.Items.Add(strRange);
                        break;
                    case 1:
                        foreach (string strRange in InstrumentLimts.VoltageRanges)
                            lb.Items.Add(strRange);
                        break;
                    case 2:
                        // "Auto" is the only acquisition choice ActionScript rewrites; the others
                        // go into the script as listed.
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        lb.Items.Add("None");
                        break;
                    case 3:
                        foreach (string strMode in InstrumentLimts.Electrometer)
                            lb.Items.Add(strMode);
                        break;
                    case 4:
                    case 5:
                    case 6:
                        foreach (string strFilter in InstrumentLimts.Filters)
                            lb.Items.Add(strFilter);
                        break;
                    case 7:
                        foreach (string strLimit in InstrumentLimts.BandwidthLimits)
                            lb.Items.Add(strLimit);
                        break;
                    case 8:
                        foreach (string strLimit in InstrumentLimts.LCIBandwidthLimits)
                            lb.Items.Add(strLimit);
                        break;
                    case 9:
                        lb.Items.Add("Enabled");
                        lb.Items.Add("Disabled");
                        break;
                }
            } else if (lv.Name == Limits.Name) {
                // Limit column 0 chooses the quantity and column 1 the direction; column 2 is
                // typed and has no list.
                switch (m_iSelSubItemIndex) {
                    case 0:
                        lb.Items.Add("None");
                        lb.Items.Add("Current(A)");
                        lb.Items.Add("Potential(V)");
                        lb.Items.Add("Charge(C)");
                        lb.Items.Add("Aux Input(V)");
                        lb.Items.Add("E2 Potential(V)");
                        break;
                    case 1:
                        lb.Items.Add("<");
                        lb.Items.Add(">");
                        break;
                }
            } else if (lv.Name == PFIR.Name) {
                // Only the use previous cell (row 1, column 1) has a list; the ohms value is
                // typed.
                if (lvi.Index == 1 && m_iSelSubItemIndex == 1) {
                    lb.Items.Add("No");
                    lb.Items.Add("Yes");
                }
            } else if (lv.Name == CellProperties.Name) {
                switch (lvi.Index) {
                    case 0:
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;
                    case 1:
                        lb.Items.Add("External");
                        // Internal is offered only when the device limits report internal cell
                        // support; External is always offered.
                        if (InstrumentLimts.IsInternalCellSupported)
                            lb.Items.Add("Internal");
                        break;
                }
            }
        }
        #endregion

        public override string ActionName {
            get {
                // This name is also saved as the section's Name key and heads the GetParameters
                // text.
                return "Staircase Cyclic Voltammetry";
            }
        }

        /// <summary>
        /// Writes this action into the section "Action" plus iIndex. If selecting that tag throws,
        /// the section is added and selected again. Name and ParentNode are written before the
        /// culture switch because their keys are literal.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile) {
            try {
                PARFile.Tag = "Action" + iIndex.ToString();
            } catch (Exception) {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            System.Globalization.CultureInfo cInfoSaved = Languages.Strings.Culture;
            // The en-US switch makes the Languages.Strings key names match what the constructor
            // reads. Numeric cells go through ConvertNDStoEnglishCulture so the file keeps one
            // number format; Total Points is written as is.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            PARFile.SetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
            PARFile.SetKeyValue(Languages.Strings.VertexPotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.VertexPotentialV + "," + Languages.Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
            PARFile.SetKeyValue(Languages.Strings.VertexPotentialV + "," + Languages.Strings.VertexHold, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[3].Text));
            PARFile.SetKeyValue(Languages.Strings.VertexPotentialV + "," + Languages.Strings.AcquireAtHold, EndPointProperties.Items[1].SubItems[4].Text);
            PARFile.SetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Versus, EndPointProperties.Items[2].SubItems[2].Text);
            PARFile.SetKeyValue(Languages.Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);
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
            // Counterpart of LoadCommonLimits in the constructor; both work on the same Limits
            // table.
            SaveCommonLimits(Limits, PARFile);
            Languages.Strings.Culture = cInfoSaved;
        }

        /// <summary>
        /// Builds a readable summary, one indented line per endpoint. Only rows with a non-empty
        /// acquire column (the vertex row, from the designer values) get the extra hold line, with
        /// the hold shown in seconds. The other tables follow through GetCommonParameters.
        /// </summary>
        public override string GetParameters() {
            string strRslt = ActionName + ":\n";
            foreach (ListViewItem lvi in EndPointProperties.Items) {
                strRslt += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
                if (lvi.SubItems[4].Text != null && lvi.SubItems[4].Text != "") {
                    strRslt += "    " + Languages.Strings.VertexDelay + " = " + lvi.SubItems[3].Text + "s, " +
                        Languages.Strings.DataAcquiredDuringDelay + " = " + lvi.SubItems[4].Text + "\n";
                }
            }
            strRslt += GetCommonParameters(ScanProperties);
            strRslt += GetCommonParameters(InstrumentProperties);
            strRslt += GetCommonParameters(PFIR);
            strRslt += GetCommonParameters(CellProperties);
            strRslt += GetCommonParameters(Limits);
            return strRslt;
        }

        /// <summary>
        /// Reapplies device-dependent forcing after the device limits change; the current range and
        /// electrometer rows start from normal colour each time.
        /// </summary>
        public override void UpdateProperties() {
            InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
            InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;

            // When a booster is defined, the current range is set to the first listed range and
            // the electrometer to Differential, both greyed.
            if (m_ParentDevice.DefinedBoosterInfo != null) {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
            }
            // With a single electrometer mode the row is set to that mode and greyed; this also
            // replaces the booster's Differential when the one mode differs.
            if (InstrumentLimts.Electrometer.Length == 1) {
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
            }
            // Null voltage ranges grey both the label and the value of row 1; otherwise both
            // return to normal colour.
            if (InstrumentLimts.VoltageRanges == null) {
                InstrumentProperties.Items[1].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            } else {
                InstrumentProperties.Items[1].ForeColor = System.Drawing.SystemColors.WindowText;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
            }
        }
    }
}
