/*
 * Edits the parameters of a Tafel action in five ListView grids: endpoints, scan, instrument, cell
 * and limits. The grid cells are the only store for the values. The constructor fills the cells
 * from a PARFile2 section, reading en-US keys, and SaveToFile writes the same keys back.
 * ActionScript turns the cells into script text, and the base-class hooks (CheckLimits,
 * CheckLimitsOnEditLeave, LoadListBox, ListBoxSelChange) clamp values, offer choices and recompute
 * derived values as cells are edited. Every row is addressed by a fixed index, so the row order
 * built in InitializeComponent must match all indexed reads and writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace PowerSTAT
{
    /// <summary>
    /// Tafel action editor. Its rows are addressed both by index and by comparing the row label
    /// with Languages.Strings texts, so labels and indices must both stay in step with
    /// LocalLanguageSupport.
    /// </summary>
    public class ActionUITafel : ActionUI
    {
        /// <summary>
        /// Two limit rows, each with a quantity, a direction ("&lt;" or "&gt;") and a numeric
        /// threshold; both default to None.
        /// </summary>
        private ListView Limits;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;
        private ListView InstrumentProperties;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        /// <summary>
        /// Rows: step height (mV), step time (s), scan rate (mV/s) and total points; the last two
        /// are drawn grey and are recomputed by MakeAnyCalculations.
        /// </summary>
        private ListView ScanProperties;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        /// <summary>
        /// Initial and final potential rows; column 1 holds the value in volts and column 2 the
        /// reference ("vs Ref", "vs OC" or "vs Previous").
        /// </summary>
        private ListView EndPointProperties;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        /// <summary>
        /// Row 0 is Leave Cell ON (No/Yes) and row 1 is Cell to Use (External, or also Internal
        /// when supported).
        /// </summary>
        private ListView CellProperties;
        private ColumnHeader columnHeader14;
        private ColumnHeader columnHeader16;
        /// <summary>
        /// Nothing in this class assigns it, so Dispose finds it null unless something else sets
        /// it.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set on each read of ActionScript to the number of ACSTATC and DCRamp_ commands it
        /// opened: 2 with iR compensation enabled, otherwise 1.
        /// </summary>
        private int iScriptParts;

        /// <summary>
        /// Builds the rows, relabels them, then loads the file values, so any step that indexes
        /// rows must come after InitializeComponent.
        /// </summary>
        public ActionUITafel(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
        {
            InitializeComponent();

            LocalLanguageSupport();

            // Lookups use Languages.Strings texts as keys, so the culture is pinned to en-US while
            // reading; SaveToFile writes under the same en-US keys, which keeps the keys identical
            // whatever language the UI uses.
            CultureInfo cultSaved = Languages.Strings.Culture;
            Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

            // Any exception not caught by an inner try ends loading at that point; rows not yet
            // read keep their designer or PMC200 defaults, and the culture is still restored
            // afterwards.
            try
            {
                // Filter and bandwidth defaults are set first. The filter reads below are skipped for
                // a PMC200, which offers only its default filter;
                // the bandwidth value from the file overwrites its default.
                if (m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[8].SubItems[1].Text = limits.BandwidthLimits[4];
                }

                // A default only; the electrometer read further down replaces it when that read
                // succeeds.
                if (limits.Name.Contains("BRILAVEL4000"))
                    InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";

                // Rewrites the caller's PARFile before the bandwidth row is read, so a stored
                // "1MHz" shows as "High Speed" and is saved that way later.
                if (limits.Name.Contains("BRILAVEL4000"))
                    if (PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")
                        PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, "High Speed");

                // The endpoint keys are the row label and the column name joined by a comma, e.g.
                // the initial potential label + "," + the Value text, matching the keys SaveToFile
                // writes.
                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Value);
                EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Versus);
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Value);
                EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Versus);

                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.StepHeightMV);
                // For the CSA Test
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.StepTimeS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ScanRateMVS);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TotalPoints);

                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CurrentRange);
                // Wrapped on its own so that a failing voltage-range read keeps the "+/-6V"
                // default and loading continues.
                try
                {
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception)
                {
                    ;
                }
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.AcquisitionMode);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
                // On a PMC200 the three filter rows keep the defaults set above; otherwise all
                // three come from the file, with E2 Filter guarded separately.
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.E2Filter);
                }
                catch (Exception)
                {
                    ;
                }
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IFilter);
                }
                // Read under the literal key "I/E Stability", not a localized string, matching the
                // literal key used when saving.
                try
                {
                    InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue("I/E Stability");
                }
                catch (Exception)
                {
                    ;
                }
                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);
                InstrumentProperties.Items[10].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IRCompensation);
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);

                // Fills the Limits grid through the shared base helper, which gets the same file
                // as the other reads.
                LoadCommonLimits(Limits, PARFile);

                // Read after the limits, so an exception from any earlier unguarded read leaves
                // this row at its default "Auto".
                InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);
            }
            catch (Exception)
            {
                ;
            }

            // Restored before the display conversion so that ConvertNDStoCurrentCulture and later
            // label comparisons work in the UI language.
            Languages.Strings.Culture = cultSaved;

            // Make some final changes so the localized language shows correctly
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            // Only decimal cells are converted; Total Points is an integer count and the Versus
            // column is text.
            EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);

            // With iR compensation shown as "Disabled", ActionScript never emits the ACSTATC
            // prefix for a PMC200, whatever the file held.
            if (m_ParentDevice.PMC200)
            {
                InstrumentProperties.Items[10].ForeColor = Color.DimGray;
                InstrumentProperties.Items[10].SubItems[1].ForeColor = Color.DimGray;
                InstrumentProperties.Items[10].SubItems[1].Text = "Disabled";
            }

            // Greying is cosmetic; the E2 filter value is still loaded, scripted and saved.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
            }

            ActionId = VersaStatCommonDefinitions.ACTIONID.TAFEL;

            // Registers all five grids with the base class through m_capabilities.
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(Limits);
        }

        /// <summary>
        /// Replaces the designer's English labels with localized ones. Rows 1 (Voltage Range) and 7
        /// (I/E Stability) are not relabeled, so code that finds those rows by label must use the
        /// English literals.
        /// </summary>
        void LocalLanguageSupport()
        {
            EndPointProperties.Columns[0].Text = Languages.Strings.EndpointProperties;
            EndPointProperties.Columns[1].Text = Languages.Strings.Value;
            EndPointProperties.Columns[2].Text = Languages.Strings.Versus;

            EndPointProperties.Items[0].Text = Languages.Strings.InitialPotentialV;
            EndPointProperties.Items[1].Text = Languages.Strings.FinalPotentialV;

            ScanProperties.Columns[0].Text = Languages.Strings.ScanProperties;
            ScanProperties.Columns[1].Text = Languages.Strings.Value;

            ScanProperties.Items[0].Text = Languages.Strings.StepHeightMV;
            // For the CSA Test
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
            InstrumentProperties.Items[8].Text = Languages.Strings.BandwidthLimit;
            InstrumentProperties.Items[9].Text = Languages.Strings.LCIBandwidthLimit;
            InstrumentProperties.Items[10].Text = Languages.Strings.IRCompensation;

            CellProperties.Columns[0].Text = Languages.Strings.CellProperties;
            CellProperties.Columns[1].Text = Languages.Strings.Value;
            CellProperties.Items[0].Text = Languages.Strings.LeaveCellON;
            CellProperties.Items[1].Text = Languages.Strings.CellToUse;

            Limits.Columns[0].Text = Languages.Strings.Limits;
            Limits.Columns[1].Text = Languages.Strings.Direction;
            Limits.Columns[2].Text = Languages.Strings.Value;
        }

        /// <summary>
        /// Standard dispose pattern: owned components only on explicit dispose, then the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Value cells drawn underlined are the ones LoadListBox supplies choices
        /// for, and light-yellow cells take typed numbers. UseItemStyleForSubItems is false so that
        /// each subitem keeps its own colour and font.
        /// </summary>
        private void InitializeComponent()
        {
            ListViewItem listViewItem12 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText,
                System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),
                new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem15 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText,
                System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),
                new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem8 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Current Range"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem9 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem10 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem11 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem14 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "E Filter"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem18 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem19 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "I Filter"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem20 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "I/E Stability"),
            new ListViewItem.ListViewSubItem(null, "Fast", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem21 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem23 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem22 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "iR Compensation"),
            new ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem1 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
            new ListViewItem.ListViewSubItem(null, "0.5", System.Drawing.SystemColors.WindowText,
                System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),
                new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem13 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Step Time (s)"),
            new ListViewItem.ListViewSubItem(null, "3", System.Drawing.SystemColors.WindowText,
                System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),
                new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem16 = new ListViewItem(new string[] {
            "Scan Rate (mV/s)",
            "0.1666"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty,
                        null);
            ListViewItem listViewItem17 = new ListViewItem(new string[] {
            "Total Points",
            "1001"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            ListViewItem listViewItem2 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
            new ListViewItem.ListViewSubItem(null, "-0.25", System.Drawing.SystemColors.WindowText,
                System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),
                new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem3 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
            new ListViewItem.ListViewSubItem(null, "0.25", System.Drawing.SystemColors.WindowText,
                System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),
                new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem4 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            ListViewItem listViewItem6 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText,
                System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.Limits = new ListView();
            this.columnHeader10 = new ColumnHeader();
            this.columnHeader11 = new ColumnHeader();
            this.columnHeader12 = new ColumnHeader();
            this.InstrumentProperties = new ListView();
            this.columnHeader8 = new ColumnHeader();
            this.columnHeader9 = new ColumnHeader();
            this.ScanProperties = new ListView();
            this.columnHeader6 = new ColumnHeader();
            this.columnHeader7 = new ColumnHeader();
            this.EndPointProperties = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.CellProperties = new ListView();
            this.columnHeader14 = new ColumnHeader();
            this.columnHeader16 = new ColumnHeader();
            this.SuspendLayout();
            // 
            // Limits
            // 
            this.Limits.AutoArrange = false;
            this.Limits.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12});
            this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Limits.FullRowSelect = true;
            this.Limits.GridLines = true;
            this.Limits.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewItem12.Tag = "2~2~1";
            listViewItem12.UseItemStyleForSubItems = false;
            listViewItem15.Tag = "2~2~1";
            listViewItem15.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new ListViewItem[] {
            listViewItem12,
            listViewItem15});
            this.Limits.Location = new System.Drawing.Point(399, 69);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(168, 63);
            this.Limits.TabIndex = 18;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.MouseDown += new MouseEventHandler(this.Limits_MouseDown);
            this.Limits.Click += new EventHandler(this.Limits_Click);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Limits";
            this.columnHeader10.Width = 62;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 55;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 49;
            // 
            // InstrumentProperties
            // 
            this.InstrumentProperties.AutoArrange = false;
            this.InstrumentProperties.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader9});
            this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InstrumentProperties.FullRowSelect = true;
            this.InstrumentProperties.GridLines = true;
            this.InstrumentProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.InstrumentProperties.ImeMode = ImeMode.NoControl;
            listViewItem8.Tag = "0~2";
            listViewItem8.UseItemStyleForSubItems = false;
            listViewItem9.Tag = "0~2";
            listViewItem9.UseItemStyleForSubItems = false;
            listViewItem10.Tag = "0~2";
            listViewItem10.UseItemStyleForSubItems = false;
            listViewItem11.Tag = "0~2";
            listViewItem11.UseItemStyleForSubItems = false;
            listViewItem14.Tag = "0~2";
            listViewItem14.UseItemStyleForSubItems = false;
            listViewItem18.Tag = "0~2";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~2";
            listViewItem19.UseItemStyleForSubItems = false;
            listViewItem20.Tag = "0~2";
            listViewItem20.UseItemStyleForSubItems = false;
            listViewItem21.Tag = "0~2";
            listViewItem21.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem22.Tag = "0~2";
            listViewItem22.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new ListViewItem[] {
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem14,
            listViewItem18,
            listViewItem19,
            listViewItem20,
            listViewItem21,
            listViewItem23,
            listViewItem22});
            this.InstrumentProperties.Location = new System.Drawing.Point(207, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(189, 217);
            this.InstrumentProperties.TabIndex = 17;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = System.Windows.Forms.View.Details;
            this.InstrumentProperties.MouseDown += new MouseEventHandler(this.InstrumentProperties_MouseDown);
            this.InstrumentProperties.Click += new EventHandler(this.InstrumentProperties_Click);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 114;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 77;
            // 
            // ScanProperties
            // 
            this.ScanProperties.AutoArrange = false;
            this.ScanProperties.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7});
            this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ScanProperties.FullRowSelect = true;
            this.ScanProperties.GridLines = true;
            this.ScanProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.ScanProperties.ImeMode = ImeMode.NoControl;
            listViewItem1.Tag = "0~1";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem13.Tag = "0~1";
            listViewItem13.UseItemStyleForSubItems = false;
            listViewItem16.Tag = "0~0";
            listViewItem17.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new ListViewItem[] {
            listViewItem1,
            listViewItem13,
            listViewItem16,
            listViewItem17});
            this.ScanProperties.Location = new System.Drawing.Point(0, 70);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(204, 147);
            this.ScanProperties.TabIndex = 16;
            this.ScanProperties.TabStop = false;
            this.ScanProperties.UseCompatibleStateImageBehavior = false;
            this.ScanProperties.View = System.Windows.Forms.View.Details;
            this.ScanProperties.SelectedIndexChanged += new EventHandler(this.ScanProperties_SelectedIndexChanged);
            this.ScanProperties.MouseDown += new MouseEventHandler(this.ScanProperties_MouseDown);
            this.ScanProperties.Click += new EventHandler(this.ScanProperties_Click);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Scan Properties";
            this.columnHeader6.Width = 112;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 87;
            // 
            // EndPointProperties
            // 
            this.EndPointProperties.AutoArrange = false;
            this.EndPointProperties.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = ImeMode.NoControl;
            listViewItem2.Tag = "0~1~2";
            listViewItem2.UseItemStyleForSubItems = false;
            listViewItem3.Tag = "0~1~2";
            listViewItem3.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new ListViewItem[] {
            listViewItem2,
            listViewItem3});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(204, 63);
            this.EndPointProperties.TabIndex = 15;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.MouseDown += new MouseEventHandler(this.EndPointProperties_MouseDown);
            this.EndPointProperties.Click += new EventHandler(this.EndPointProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Endpoint Properties";
            this.columnHeader1.Width = 105;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 51;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 73;
            // 
            // CellProperties
            // 
            this.CellProperties.AutoArrange = false;
            this.CellProperties.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader14,
            this.columnHeader16});
            this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CellProperties.FullRowSelect = true;
            this.CellProperties.GridLines = true;
            this.CellProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewItem4.Tag = "0~2";
            listViewItem4.UseItemStyleForSubItems = false;
            listViewItem6.Tag = "0~2";
            listViewItem6.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new ListViewItem[] {
            listViewItem4,
            listViewItem6});
            this.CellProperties.Location = new System.Drawing.Point(399, 0);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 63);
            this.CellProperties.TabIndex = 20;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.MouseDown += new MouseEventHandler(this.CellProperties_MouseDown);
            this.CellProperties.Click += new EventHandler(this.CellProperties_Click);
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
            // ActionUITafel
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUITafel";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Click handlers only forward to the shared HandleClick with the grid as sender.
        /// </summary>
        private void EndPointProperties_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        /// <summary>
        /// MouseDown fires before Click, so m_iX and m_iY already hold this press's position when
        /// HandleClick runs.
        /// </summary>
        private void EndPointProperties_MouseDown(Object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void ScanProperties_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void ScanProperties_MouseDown(Object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void InstrumentProperties_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void InstrumentProperties_MouseDown(Object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void Limits_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void Limits_MouseDown(Object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void CellProperties_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void CellProperties_MouseDown(Object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Shrinks each grid to its last row's bottom plus 5 px and stacks Scan below Endpoint and
        /// Limits below Cell; each grid must keep at least one row. Example: a last-row bottom of
        /// 58 gives a height of 63.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width,
                EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);

            ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
            ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width,
                ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);

            CellProperties.Size = new System.Drawing.Size(CellProperties.Width,
                CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);

            Limits.Location = new System.Drawing.Point(Limits.Location.X, CellProperties.Bottom + 5);
            Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);

            InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width,
                InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        /// <summary>
        /// Returns one default graph-type index for this action.
        /// </summary>
        public override int[] DefaultGraphTypeIndex()
        {
            return new int[] { 7 };
        }

        /// <summary>
        /// Builds the script text from the current cell texts. Values pass through unchanged except
        /// where mapped here, so list choices must already be in the script's vocabulary.
        /// </summary>
        public override string ActionScript
        {
            get
            {
                String strScriptLine;

                strScriptLine = "";

                // Reset on every read; GetNumberOfInternalScriptParts only reports the count from
                // the latest read.
                iScriptParts = 0;

                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                {
                    // The iR prefix uses fixed arguments except the cell to use, then adds a
                    // one-second TimeDly step, before the ramp.
                    strScriptLine += "ACSTATC(";
                    iScriptParts++;
                    strScriptLine += "0.010,";
                    strScriptLine += "0,";
                    strScriptLine += "vs OC,";
                    strScriptLine += "IRDET,";      //hardcoding here
                    strScriptLine += "PSTAT,";      //hardcoding here
                    strScriptLine += "AUTO,";       //hardcoding here
                    strScriptLine += "AUTO,";        //hardcoding here
                    strScriptLine += CellProperties.Items[1].SubItems[1].Text + ",";
                    strScriptLine += "YES,";        //hardcoding here
                    strScriptLine += "1000,";        //hardcoding here
                    strScriptLine += "1000,";        //hardcoding here
                    strScriptLine += "Linear,";       //hardcoding here
                    strScriptLine += "1,";        //hardcoding here
                    strScriptLine += "0,";        //hardcoding here
                    strScriptLine += "1,";        //hardcoding here
                    strScriptLine += "AUTO,";        //hardcoding here
                    strScriptLine += "AUTO,";        //hardcoding here
                    strScriptLine += "+/-6V,";        //hardcoding here
                    strScriptLine += "Disabled)";        //hardcoding here
                    strScriptLine += "TimeDly(0,1,IR Determination)";        //hardcoding here                    
                }

                strScriptLine += "DCRamp_(";
                // Each potential is divided by AppliedVoltageScaleFactor, multiplied by
                // VoltagePolarityMultiplier and written in en-US format; e.g. -0.25 V with factor
                // 1 and multiplier -1 gives "0.25". Step height is first divided by 1000: 0.5 mV
                // gives 0.0005 V.
                iScriptParts++;
                //V1
                strScriptLine += ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) /
                                    InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                strScriptLine += EndPointProperties.Items[0].SubItems[2].Text + ",";    //Potential
                //V2
                strScriptLine += ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) /
                                      InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                strScriptLine += EndPointProperties.Items[1].SubItems[2].Text + ",";    //Potential
                //V3
                strScriptLine += ConvertNDStoEnglishCulture((((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000) /
                                    InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";  //milliVolts
                // Step time is sent in seconds with no scaling, only its decimal format converted.
                strScriptLine += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";       //For the CSA Test
                // Acquisition mode: enabled iR compensation forces DYNAMIC, "Auto" maps to
                // AVERAGE, and any other choice such as "4/4" or "None" is sent as shown.
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                {
                    strScriptLine += "DYNAMIC,";       //hardcoding here
                }
                else if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                {
                    strScriptLine += "AVERAGE,";       //hardcoding here
                }
                else
                {
                    strScriptLine += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                }

                // After the fixed PSTAT field come the two limits, each as quantity (passed
                // through FixupLimitText), direction and en-US value.
                strScriptLine += "PSTAT,";       //hardcoding here
                strScriptLine += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                strScriptLine += Limits.Items[0].SubItems[1].Text + ",";
                strScriptLine += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                strScriptLine += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                strScriptLine += Limits.Items[1].SubItems[1].Text + ",";
                strScriptLine += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                strScriptLine += InstrumentProperties.Items[0].SubItems[1].Text + ",";

                strScriptLine += InstrumentProperties.Items[3].SubItems[1].Text + ",";

                // For each of the three filters, "Auto" is sent as 10HZ; other choices pass
                // through.
                if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
                {
                    strScriptLine += "10HZ,";       //hardcoding here
                }
                else
                {
                    strScriptLine += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                }

                if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
                {
                    strScriptLine += "10HZ,";       //hardcoding here
                }
                else
                {
                    strScriptLine += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                }

                if (InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
                {
                    strScriptLine += "10HZ,";       //hardcoding here
                }
                else
                {
                    strScriptLine += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                }
                // The iR text, a fixed 0, then Yes or No derived from that same iR setting.
                strScriptLine += InstrumentProperties.Items[10].SubItems[1].Text + ",";        //IR Compensation
                strScriptLine += "0,";
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                {
                    strScriptLine += "Yes,";
                }
                else
                {
                    strScriptLine += "No,";
                }
                // Cell to use comes before leave-cell-on here, the reverse of their grid order.
                strScriptLine += CellProperties.Items[1].SubItems[1].Text + ",";
                strScriptLine += CellProperties.Items[0].SubItems[1].Text + ",";
                strScriptLine += InstrumentProperties.Items[8].SubItems[1].Text + ",";      //Bandwidth limit
                strScriptLine += InstrumentProperties.Items[9].SubItems[1].Text + ",";      //LCI Bandwidth limit
                strScriptLine += InstrumentProperties.Items[1].SubItems[1].Text + ",";      //Voltage Range
                strScriptLine += InstrumentProperties.Items[7].SubItems[1].Text + ")";      //I/E Stability

                return strScriptLine;
            }
        }

        /// <summary>
        /// Returns 0 until ActionScript has been read once.
        /// </summary>
        public override int GetNumberOfInternalScriptParts()
        {
            return iScriptParts;
        }

        /// <summary>
        /// Enabled only when no acquisition is running and administration allows edits;
        /// CanModifyProperties is not called at all when value is true.
        /// </summary>
        public override bool AcqInProgress
        {
            set
            {
                if (!value && Administration.CanModifyProperties())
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
        /// Basic mode hides the instrument, limit and cell grids; the endpoint and scan grids stay
        /// visible either way.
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
        /// Scan rate = step height (mV) / step time (s); total points = round(range / step) + 1.
        /// With the defaults (-0.25 to 0.25 V, 0.5 mV, 3 s): 0.5 / 3 = 0.1666… mV/s, and 0.5 /
        /// 0.0005 = 1000, plus 0.5 gives 1000.5, which Convert.ToInt32 rounds to even as 1000, so
        /// 1001 points.
        /// </summary>
        void MakeAnyCalculations()
        {
            double iPotential1 = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
            double iPotential2 = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
            double dAppliedPotRange = Math.Abs(Math.Max(iPotential1, iPotential2) - Math.Min(iPotential1, iPotential2));
            double dScanTimeBetweenSteps = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            // Converted to volts so that it shares units with the potential range.
            double dScanStepHeight = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000.0;

            ScanProperties.Items[2].SubItems[1].Text =
                Convert.ToDouble((dScanStepHeight * 1000.0) / dScanTimeBetweenSteps).ToString();

            // A zero step height makes the quotient infinite and Convert.ToInt32 throws; inside
            // CheckLimits that exception is caught.
            ScanProperties.Items[3].SubItems[1].Text =
                (Convert.ToInt32((dAppliedPotRange / dScanStepHeight) + 0.5) + 1).ToString();
        }

        /// <summary>
        /// Returns false only for a parsed value outside its range. Any exception, including a text
        /// that does not parse, goes to the catch and the method returns true.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double dVal;

            try
            {
                dVal = Convert.ToDouble(strNewValue);

                // Rows are matched by their localized label. "vs Ref" uses the applied-potential
                // bounds; every other reference uses the highest-range bounds.
                if ((lviSelectedItem.Text == Languages.Strings.InitialPotentialV) ||
                    (lviSelectedItem.Text == Languages.Strings.FinalPotentialV))
                {
                    string strVersus;
                    double dMaxAppliedPot, dMinAppliedPot;

                    strVersus = lviSelectedItem.SubItems[2].Text;

                    // The reference read is the one currently in the row's Versus cell, not a
                    // value being edited.
                    dMaxAppliedPot = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                    dMinAppliedPot = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                    if ((dVal > dMaxAppliedPot) || (dVal < dMinAppliedPot))
                    {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Languages.Strings.StepHeightMV)
                {
                    // Input is in mV while MaxStepHeight is compared in volts, e.g. 50 mV is
                    // tested as 0.05.
                    if ((dVal / 1000.0) > InstrumentLimts.MaxStepHeight)
                    {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Languages.Strings.StepTimeS)
                {
                    // A step time of 0 skips both width bounds.
                    if (dVal != 0)
                    {
                        if (dVal > InstrumentLimts.MaxStepWidth)
                        {
                            return false;
                        }

                        if (dVal < InstrumentLimts.MinStepWidth)
                        {
                            return false;
                        }
                    }
                }

                // Runs only when no bound failed, so the scan rate and total points cells follow
                // accepted edits.
                MakeAnyCalculations();
            }
            catch (Exception)
            {
                ;
            }

            return true;
        }

        /// <summary>
        /// Corrects values by writing the cells directly instead of rejecting them. Unlike
        /// CheckLimits, the parse here is not wrapped in a try.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double dVal;

            dVal = Convert.ToDouble(strNewValue);

            if (lviSelectedItem.Text == Languages.Strings.StepTimeS)
            {
                // iR compensation "Enabled" forces a step time of at least 2 s.
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                {
                    if (dVal < 2)
                    {
                        ScanProperties.Items[1].SubItems[1].Text = "2";     // change to 2 seconds.
                    }
                }
            }

            if (lviSelectedItem.Text == Languages.Strings.StepHeightMV)
            {
                if ((dVal / 1000.0) < InstrumentLimts.MinStepHeight)
                {
                    // Raises the step height to the minimum, shown in mV with up to nine decimals;
                    // e.g. a minimum of 0.00001 V is written as "0.01".
                    ScanProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinStepHeight * 1000.0).ToString("0.#########");  // update value in milliVolt
                }
            }
        }

        /// <summary>
        /// strProperty is the label of the row whose list choice changed; lb holds the new choice.
        /// </summary>
        protected override void ListBoxSelChange(string strProperty, ListBox lb)
        {
            // A separate if: turning iR compensation on raises a step time below 2 s to 2, as the
            // edit-leave check does.
            if (strProperty == Languages.Strings.IRCompensation)
            {
                string strNewText = lb.Text;

                if (strNewText == "Enabled")
                {
                    if (Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text) < 2)
                    {
                        ScanProperties.Items[1].SubItems[1].Text = "2";     // change to 2 seconds.
                    }
                }
            }

            if (strProperty == Languages.Strings.CurrentRange)
            {
                string strNewText = lb.Text;

                // On BRILAVEL4000 limits the three highest listed ranges lock the electrometer to
                // Differential and grey it; other ranges only restore the colour and leave the
                // value.
                if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
                {
                    if ((strNewText == "200mA") || (strNewText == "2A") || (strNewText == "20A"))
                    {
                        InstrumentProperties.Items[3].SubItems[1].Text = "Differential";  // force differential mode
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

                // Matched by the English literal because this row keeps its designer label. The
                // new range is assigned first, and then both endpoints and the step height are
                // clamped against the applied-potential bounds read afterwards.
                VoltageRange = lb.Text;

                double val = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                string strVersus = EndPointProperties.Items[0].SubItems[2].Text;
                double dMaxAppliedPot, dMinAppliedPot;

                dMaxAppliedPot = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dMinAppliedPot = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                if (val > dMaxAppliedPot)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dMaxAppliedPot.ToString(CultureInfo.CurrentCulture);
                }

                if (val < dMinAppliedPot)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dMinAppliedPot.ToString(CultureInfo.CurrentCulture);
                }

                val = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);

                strVersus = EndPointProperties.Items[1].SubItems[2].Text;
                dMaxAppliedPot = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dMinAppliedPot = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                if (val > dMaxAppliedPot)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dMaxAppliedPot.ToString(CultureInfo.CurrentCulture);
                }

                if (val < dMinAppliedPot)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dMinAppliedPot.ToString(CultureInfo.CurrentCulture);
                }

                val = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);

                // The step height is clamped in mV against limits in volts, e.g. a maximum of 10 V
                // caps it at 10000.
                if ((val / 1000.0) < MinAppliedPotential)
                {
                    ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential * 1000.0).ToString(CultureInfo.CurrentCulture);

                }
                if ((val / 1000.0) > MaxAppliedPotential)
                {
                    ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential * 1000.0).ToString(CultureInfo.CurrentCulture);

                }
            }
            else if ((strProperty == Languages.Strings.InitialPotentialV) ||
                        (strProperty == Languages.Strings.FinalPotentialV))
            {
                string strVersus;
                double dMaxAppliedPot, dMinAppliedPot;
                ListViewItem lviSel;

                // Here lb.Text is the newly chosen reference, so the row's value is clamped to
                // that reference's bounds.
                strVersus = lb.Text;
                dMaxAppliedPot = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dMinAppliedPot = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                lviSel = null;
                if (strProperty == Languages.Strings.InitialPotentialV)
                {
                    lviSel = EndPointProperties.Items[0];
                }
                else if (strProperty == Languages.Strings.FinalPotentialV)
                {
                    lviSel = EndPointProperties.Items[1];
                }

                if (lviSel != null)
                {
                    double dVal;

                    dVal = Convert.ToDouble(lviSel.SubItems[1].Text);

                    if (dVal > dMaxAppliedPot)
                    {
                        lviSel.SubItems[1].Text = dMaxAppliedPot.ToString(CultureInfo.CurrentCulture);
                    }

                    if (dVal < dMinAppliedPot)
                    {
                        lviSel.SubItems[1].Text = dMinAppliedPot.ToString(CultureInfo.CurrentCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the drop-down for the clicked cell, choosing by grid name and then by row index or
        /// by selected column.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name == "EndPointProperties")
            {
                // Check to see if the subitem index is 2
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
                // Handled by NDS
            }
            else if (lv.Name == "InstrumentProperties")
            {
                // Row indices must match the designer order; rows 4 to 6 share the filter list.
                switch (lvi.Index)
                {
                    case 0:
                        foreach (string str in InstrumentLimts.CurrentRanges)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 1:
                        foreach (string str in InstrumentLimts.VoltageRanges)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 2:
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        lb.Items.Add("None");
                        break;
                    case 3:
                        foreach (string str in InstrumentLimts.Electrometer)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 4:
                    case 5:
                    case 6:
                        foreach (string str in InstrumentLimts.Filters)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 7:
                        lb.Items.Add("Fast");
                        lb.Items.Add("Moderate");
                        lb.Items.Add("Slow");
                        lb.Items.Add("Extra Slow");
                        break;
                    case 8:
                        foreach (string str in InstrumentLimts.BandwidthLimits)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 9:
                        foreach (string str in InstrumentLimts.LCIBandwidthLimits)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 10:
                        lb.Items.Add("Enabled");
                        lb.Items.Add("Disabled");
                        break;
                }
            }
            else if (lv.Name == "Limits")
            {
                // Only the quantity and direction columns get choices; the value column adds none.
                switch (m_iSelSubItemIndex)
                {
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
                }
            }
        }

        /// <summary>
        /// Written as the Name key of the saved section and used as the heading in GetParameters.
        /// </summary>
        public override string ActionName
        {
            get { return "Tafel"; }
        }

        /// <summary>
        /// Writes this action to the section "Action" + index, e.g. "Action3"; if selecting that
        /// section by Tag throws, the section is added and then selected.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            string strType = "Action" + iIndex.ToString();

            try
            {
                PARFile.Tag = strType;
            }
            catch (Exception)
            {
                PARFile.Add(strType);
                PARFile.Tag = strType;
            }

            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);

            // The same en-US keys the constructor reads, with decimal values converted to en-US so
            // the file reads back in any UI language.
            CultureInfo cultSaved = Languages.Strings.Culture;
            Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

            PARFile.SetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
            PARFile.SetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
            PARFile.SetKeyValue(Languages.Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
            // Total Points is an integer, so it is saved unconverted.
            PARFile.SetKeyValue(Languages.Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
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

            SaveCommonLimits(Limits, PARFile);

            Languages.Strings.Culture = cultSaved;
        }

        /// <summary>
        /// Endpoint rows are written as "  label = value versus", e.g. "  Initial Potential (V) =
        /// -0.25 vs OC"; the other grids use the shared formatter.
        /// </summary>
        public override string GetParameters()
        {
            String strParameters = ActionName + ":\n";

            foreach (ListViewItem eachItem in EndPointProperties.Items)
            {
                strParameters = strParameters + "  " + eachItem.SubItems[0].Text + " = " + eachItem.SubItems[1].Text + " " + eachItem.SubItems[2].Text + "\n";
            }

            strParameters = strParameters + GetCommonParameters(ScanProperties);
            strParameters = strParameters + GetCommonParameters(InstrumentProperties);
            strParameters = strParameters + GetCommonParameters(CellProperties);
            strParameters = strParameters + GetCommonParameters(Limits);

            return strParameters;
        }

        /// <summary>
        /// Step height and step time must be non-negative; potentials and all other numeric cells
        /// may be negative.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if ((lviSelectedItem.Text == Languages.Strings.StepHeightMV) || (lviSelectedItem.Text == Languages.Strings.StepTimeS))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Resets colours and then applies device rules in order, so later rules win: a single
        /// listed electrometer mode replaces the booster's Differential.
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
            InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;

            // If the Device specific DLL defines the Booster feature then fix it to the ...
            // ... fixed booster current range defined in the configuration file.
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                // With booster info defined, the current range is locked to the first configured
                // range and greyed.
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";  // is double ended instrument
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            // If the Device specific DLL defines the single electrometer input then fix it to the ...
            // ... defined setting in the configuration file.
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            // A null voltage-range list only greys the row; its value is left as is.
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

            // I/E Stability is editable only for the BRILAVEL4000 family; other devices show it
            // greyed.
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

        /// <summary>
        /// Subscribed in InitializeComponent; it does nothing.
        /// </summary>
        private void ScanProperties_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

    }
}
