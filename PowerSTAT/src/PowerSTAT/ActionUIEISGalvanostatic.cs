/*
 * Builds and runs the editor for a galvanostatic EIS action. Five two-column ListViews hold the
 * settings as rows, with the label in the first column and the value in SubItems[1]; a sixth list
 * shows the frequencies the scan will visit. The constructor reads the values from a PAR file
 * section under en-US key names and converts the numeric AC and DC values to the current culture;
 * SaveToFile writes the same keys back. Click handlers forward to the inherited HandleClick after
 * MouseDown records the pointer position. The CheckLimits, CheckLimitsOnEditLeave and LoadListBox
 * overrides check, clamp and offer choices for row values. ActionScript then turns the rows into a
 * single ACSTATC command string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VersaStatLimits;
using PowerSTAT.Languages;

namespace PowerSTAT
{
    /// <summary>
    /// Summary description for ActionUIEISGalvanostatic.
    /// </summary>
    public class ActionUIEISGalvanostatic : ActionUI
    {
        /// <summary>
        /// Output-only list that MakeCalculations fills with one formatted frequency per row; its
        /// click handlers do nothing.
        /// </summary>
        private ListView FrequencyList;
        private ColumnHeader columnHeader13;
        /// <summary>
        /// Rows 0 to 2 are start frequency, end frequency and amplitude in microamps RMS. The code
        /// reads these rows by index, so reordering the designer items would break the constructor,
        /// ActionScript and SaveToFile.
        /// </summary>
        private ListView ACProperties;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        /// <summary>
        /// Rows are voltage range, electrometer mode, bandwidth limit and LCI bandwidth, in that
        /// index order. LoadListBox and UpdateProperties depend on that order.
        /// </summary>
        private ListView InstrumentProperties;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        /// <summary>
        /// Rows are point spacing, number of points, points per decade, data quality and
        /// measurement delay. Only one of rows 1 and 2 is in effect, depending on the spacing in
        /// row 0.
        /// </summary>
        private ListView ScanProperties;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        /// <summary>
        /// Has a single current row, but three column headers; the third header reads "Verses".
        /// </summary>
        private ListView DCProperties;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        /// <summary>
        /// Row 0 is leave-cell-on and row 1 is the cell to use; both take their values from fixed
        /// choice lists in LoadListBox.
        /// </summary>
        private ListView CellProperties;
        private ColumnHeader columnHeader14;
        private ColumnHeader columnHeader16;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Sets the labels first, then loads the values. Item Text is compared against Strings
        /// entries in CheckLimits and CanBeNegative, so the labels must match the localized Strings
        /// for those checks to fire.
        /// </summary>
        public ActionUIEISGalvanostatic(Device _Device, Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile) //-V3094
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Replaces the designer labels with localized text. The Voltage Range row is left out,
            // so it keeps its designer label.
            LocalLanguageSupport();

            // Load the variables
            System.Globalization.CultureInfo tmpCulture = Languages.Strings.Culture;
            // Switches Strings to en-US so every key looked up in the file resolves to its en-US
            // text, which is the same culture SaveToFile uses when writing. The previous culture
            // is restored after the try block.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            try
            {
                // These two device-specific defaults are written before the file values. If the
                // matching file reads succeed, they overwrite the defaults, so the defaults only
                // remain when an earlier read throws.
                if (m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[2].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
                }

                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    InstrumentProperties.Items[1].SubItems[1].Text = "Differential";
                }

                // For BRILAVEL4000 a stored "1MHz" bandwidth is rewritten to "High Speed" in the
                // file before line 82 reads it back.
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
                {
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
                }

                // If any read throws, the catch below ends the loading, and every row not yet
                // filled keeps its designer default, such as 10000 Hz for the start frequency.
                ACProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.StartFrequencyHz);
                ACProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.EndFrequencyHz);
                ACProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AmplitudeUARMS);
                DCProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentA);
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.PointSpacing);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.NumberOfPoints);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.PointsPerDecade);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.DataQuality);
                ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.MeasurementDelayS);

                // The voltage range is stored under the literal key "VoltageRange" rather than a
                // Strings entry, matching SaveToFile.
                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);

            }
            catch (Exception)
            {
                // NADA
            }
            // The culture is restored before the conversions below, so they target the user's
            // culture. Only the three AC values and the DC current are converted; the scan,
            // instrument and cell values are shown as read.
            Languages.Strings.Culture = tmpCulture;

            ACProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[0].SubItems[1].Text);
            ACProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[1].SubItems[1].Text);
            ACProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[2].SubItems[1].Text);

            DCProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(DCProperties.Items[0].SubItems[1].Text);

            // Must run after the values are loaded, because it parses the frequency and point rows
            // to fill FrequencyList and sets which scan row is active.
            MakeCalculations();

            ActionId = VersaStatCommonDefinitions.ACTIONID.EISGALVANOSTATIC;
            // Registers the lists in an order that differs from the section order GetParameters
            // uses.
            m_capabilities.Add(ACProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(DCProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);

        }

        /// <summary>
        /// Sets column headers and row labels from Strings in the current culture. The row index
        /// for each label must match the index used when the value is read.
        /// </summary>
        private void LocalLanguageSupport()
        {
            ACProperties.Columns[0].Text = Strings.ACProperties;
            ACProperties.Columns[1].Text = Strings.Value;
            ACProperties.Items[0].Text = Strings.StartFrequencyHz;
            ACProperties.Items[1].Text = Strings.EndFrequencyHz;
            ACProperties.Items[2].Text = Strings.AmplitudeUARMS;
            DCProperties.Columns[0].Text = Strings.DCProperties;
            DCProperties.Columns[1].Text = Strings.Value;
            DCProperties.Items[0].Text = Strings.CurrentA;
            ScanProperties.Columns[0].Text = Strings.ScanProperties;
            ScanProperties.Columns[1].Text = Strings.Value;
            ScanProperties.Items[0].Text = Strings.PointSpacing;
            ScanProperties.Items[1].Text = Strings.NumberOfPoints;
            ScanProperties.Items[2].Text = Strings.PointsPerDecade;
            ScanProperties.Items[3].Text = Strings.DataQuality;
            ScanProperties.Items[4].Text = Strings.MeasurementDelayS;
            InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = Strings.Value;
            InstrumentProperties.Items[1].Text = Strings.ElectrometerMode;
            InstrumentProperties.Items[2].Text = Strings.BandwidthLimit;
            InstrumentProperties.Items[3].Text = Strings.LCIBandwidthLimit;
            CellProperties.Columns[0].Text = Strings.CellProperties;
            CellProperties.Columns[1].Text = Strings.Value;
            CellProperties.Items[0].Text = Strings.LeaveCellON;
            CellProperties.Items[1].Text = Strings.CellToUse;
        }

        /// <summary> 
        /// Clean up any resources being used.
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Start Frequency (Hz)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10000", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "End Frequency (Hz)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Amplitude (uA RMS)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Point Spacing"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Logarithmic", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Number of Points"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "30", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Points Per Decade"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Data Quality"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem33 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Measurement Delay (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            this.FrequencyList = new System.Windows.Forms.ListView();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.ACProperties = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.InstrumentProperties = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.ScanProperties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.DCProperties = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // FrequencyList
            // 
            this.FrequencyList.AutoArrange = false;
            this.FrequencyList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader13});
            this.FrequencyList.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FrequencyList.FullRowSelect = true;
            this.FrequencyList.GridLines = true;
            this.FrequencyList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.FrequencyList.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.FrequencyList.Location = new System.Drawing.Point(440, 0);
            this.FrequencyList.MultiSelect = false;
            this.FrequencyList.Name = "FrequencyList";
            this.FrequencyList.Size = new System.Drawing.Size(127, 218);
            this.FrequencyList.TabIndex = 27;
            this.FrequencyList.TabStop = false;
            this.FrequencyList.UseCompatibleStateImageBehavior = false;
            this.FrequencyList.View = System.Windows.Forms.View.Details;
            this.FrequencyList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrequencyList_MouseDown);
            this.FrequencyList.Click += new System.EventHandler(this.FrequencyList_Click);
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Frequency List (Hz)";
            this.columnHeader13.Width = 106;
            // 
            // ACProperties
            // 
            this.ACProperties.AutoArrange = false;
            this.ACProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5});
            this.ACProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ACProperties.FullRowSelect = true;
            this.ACProperties.GridLines = true;
            this.ACProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ACProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem14.Tag = "0~1";
            listViewItem14.UseItemStyleForSubItems = false;
            listViewItem15.Tag = "0~1";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem16.Tag = "0~1";
            listViewItem16.UseItemStyleForSubItems = false;
            this.ACProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem14,
            listViewItem15,
            listViewItem16});
            this.ACProperties.Location = new System.Drawing.Point(0, 0);
            this.ACProperties.MultiSelect = false;
            this.ACProperties.Name = "ACProperties";
            this.ACProperties.Scrollable = false;
            this.ACProperties.Size = new System.Drawing.Size(190, 80);
            this.ACProperties.TabIndex = 26;
            this.ACProperties.TabStop = false;
            this.ACProperties.UseCompatibleStateImageBehavior = false;
            this.ACProperties.View = System.Windows.Forms.View.Details;
            this.ACProperties.SelectedIndexChanged += new System.EventHandler(this.ACProperties_SelectedIndexChanged);
            this.ACProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ACProperties_MouseDown);
            this.ACProperties.Click += new System.EventHandler(this.ACProperties_Click);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "AC Properties";
            this.columnHeader4.Width = 105;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Value";
            this.columnHeader5.Width = 80;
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
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem24.Tag = "0~2";
            listViewItem24.UseItemStyleForSubItems = false;
            listViewItem25.Tag = "0~2";
            listViewItem25.UseItemStyleForSubItems = false;
            listViewItem26.Tag = "0~2";
            listViewItem26.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem23,
            listViewItem24,
            listViewItem25,
            listViewItem26});
            this.InstrumentProperties.Location = new System.Drawing.Point(200, 51);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(192, 98);
            this.InstrumentProperties.TabIndex = 24;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = System.Windows.Forms.View.Details;
            this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
            this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 113;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 83;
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
            listViewItem29.Tag = "0~2";
            listViewItem29.UseItemStyleForSubItems = false;
            listViewItem30.Tag = "0~1";
            listViewItem30.UseItemStyleForSubItems = false;
            listViewItem31.Tag = "0~2";
            listViewItem31.UseItemStyleForSubItems = false;
            listViewItem32.Tag = "0~1";
            listViewItem32.UseItemStyleForSubItems = false;
            listViewItem33.Tag = "0~1";
            listViewItem33.UseItemStyleForSubItems = false;
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem29,
            listViewItem30,
            listViewItem31,
            listViewItem32,
            listViewItem33});
            this.ScanProperties.Location = new System.Drawing.Point(0, 86);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(190, 132);
            this.ScanProperties.TabIndex = 23;
            this.ScanProperties.TabStop = false;
            this.ScanProperties.UseCompatibleStateImageBehavior = false;
            this.ScanProperties.View = System.Windows.Forms.View.Details;
            this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
            this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Scan Properties";
            this.columnHeader6.Width = 117;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 69;
            // 
            // DCProperties
            // 
            this.DCProperties.AutoArrange = false;
            this.DCProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.DCProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.DCProperties.FullRowSelect = true;
            this.DCProperties.GridLines = true;
            this.DCProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.DCProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem20.Tag = "0~1";
            listViewItem20.UseItemStyleForSubItems = false;
            this.DCProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem20});
            this.DCProperties.Location = new System.Drawing.Point(200, 0);
            this.DCProperties.MultiSelect = false;
            this.DCProperties.Name = "DCProperties";
            this.DCProperties.Scrollable = false;
            this.DCProperties.Size = new System.Drawing.Size(191, 45);
            this.DCProperties.TabIndex = 22;
            this.DCProperties.TabStop = false;
            this.DCProperties.UseCompatibleStateImageBehavior = false;
            this.DCProperties.View = System.Windows.Forms.View.Details;
            this.DCProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DCProperties_MouseDown);
            this.DCProperties.Click += new System.EventHandler(this.DCProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "DC Properties";
            this.columnHeader1.Width = 109;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Verses";
            this.columnHeader3.Width = 67;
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
            listViewItem3.Tag = "0~2";
            listViewItem3.UseItemStyleForSubItems = false;
            listViewItem4.Tag = "0~2";
            listViewItem4.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem3,
            listViewItem4});
            this.CellProperties.Location = new System.Drawing.Point(200, 156);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(191, 62);
            this.CellProperties.TabIndex = 30;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
            this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 105;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 84;
            // 
            // ActionUIEISGalvanostatic
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.FrequencyList);
            this.Controls.Add(this.ACProperties);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.DCProperties);
            this.Name = "ActionUIEISGalvanostatic";
            this.ResumeLayout(false);

        }
        #endregion

        #region Mouse events
        /// <summary>
        /// Each property list pairs a MouseDown handler, which stores the pointer position in m_iX
        /// and m_iY, with a Click handler that calls HandleClick. WinForms raises MouseDown before
        /// Click, so HandleClick sees the position of that same click.
        /// </summary>
        private void ACProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void ACProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void DCProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void DCProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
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

        private void FrequencyList_Click(object sender, System.EventArgs e)
        {
        }

        private void FrequencyList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        private void CellProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void CellProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        #endregion

        /// <summary>
        /// Adjust each childs window to hold all it's items in an unscrolled window.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            // Each list is resized so its last item's bottom edge plus 5 pixels fits without
            // scrolling. The lists are then stacked: Instrument goes below DC, Cell below
            // Instrument, and Scan below AC. Each list must be sized before the one placed under
            // it reads its Bottom, and each list needs at least one item or the Items[Count - 1]
            // index throws.
            ACProperties.Size = new Size(ACProperties.Width,
                                         ACProperties.Items[ACProperties.Items.Count - 1].Bounds.Bottom + 5);

            DCProperties.Size = new Size(DCProperties.Width,
                                         DCProperties.Items[DCProperties.Items.Count - 1].Bounds.Bottom + 5);

            InstrumentProperties.Location = new Point(InstrumentProperties.Location.X,
                                                            DCProperties.Bottom + 5);
            InstrumentProperties.Size = new Size(InstrumentProperties.Width,
                                                 InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);

            CellProperties.Location = new Point(CellProperties.Location.X,
                                                        InstrumentProperties.Bottom + 5);
            CellProperties.Size = new Size(CellProperties.Width,
                                             CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);

            ScanProperties.Location = new Point(ScanProperties.Location.X,
                                                ACProperties.Bottom + 5);
            ScanProperties.Size = new Size(ScanProperties.Width,
                                           ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        /// <summary>
        /// Picks a current range name for a requested current, using only its absolute value.
        /// </summary>
        public override string DetermineCurrentRange(string strRequested)
        {
            // If there is only one... well... there's nothing to determine
            if (InstrumentLimts.CurrentRanges.Length == 1)
            {
                return InstrumentLimts.CurrentRanges[0];
            }

            // Walks CurrentRangeValues until it reaches a value not greater than the request.
            // Every larger value moves the selection to the next CurrentRanges name, so the names
            // are offset by one from the values they follow. Example with values 1, 0.1, 0.01 and
            // a request of 0.05: the walk selects CurrentRanges[2], stops at 0.01 and leaves i at
            // 3.
            double dRequested = Math.Abs(System.Convert.ToDouble(strRequested));
            string strSelectedVoltageRange = InstrumentLimts.CurrentRanges[1];
            int i = 1;
            double tmpMax;

            foreach (double currRange in InstrumentLimts.CurrentRangeValues)
            {
                tmpMax = currRange;

                if (!(dRequested < tmpMax))
                {
                    break;
                }

                strSelectedVoltageRange = InstrumentLimts.CurrentRanges[i];
                i++;
            }
            // Steps back one name when the request exceeds 0.707 times values[i - 2]. Continuing
            // the example: 0.1 × 0.707 = 0.0707, which is not below 0.05, so CurrentRanges[2]
            // stays. A request of 0.08 would pass this test and select CurrentRanges[1].
            if (i > 2 && InstrumentLimts.CurrentRangeValues[i - 2] * 0.7070000000000001 < dRequested)
            {
                strSelectedVoltageRange = InstrumentLimts.CurrentRanges[i - 2];
            }
            //Uses 2nA for verysmall current.
            if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
            {
                // On a limits name containing that marker, a request at or below 1.414E-10
                // overrides any earlier choice with "2NA".
                if (dRequested <= 1.414E-10)
                {
                    strSelectedVoltageRange = "2NA";
                }
            }


            return strSelectedVoltageRange;
        }

        /// <summary>
        /// Get the default graph types for the this action type.
        /// If subclass allow multi-graphs, then the return array can have more than one element.
        /// Array must NOT be longer than GraphInfo.GraphTypes.
        /// Default graph type for AC actions is Nyquist ( index = 8 )
        /// </summary>
        /// <returns>An array of graph type indexes</returns>
        public override int[] DefaultGraphTypeIndex()
        {
            // Asks for two graph types: a Nyquist plot and INUMBER_VS_POTENTIAL.
            int[] defaultGraphTypes = { (int)VersaStatCommonDefinitions.GRAPHTYPE.NYQUIST,
                                        (int)VersaStatCommonDefinitions.GRAPHTYPE.INUMBER_VS_POTENTIAL };
            return defaultGraphTypes;
        }


        public override string ActionScript
        {
            get
            {
                string scriptEntry = "";

                double max = System.Convert.ToDouble(ACProperties.Items[2].SubItems[1].Text) / 1E6 * 1.414 +
                             Math.Abs(System.Convert.ToDouble(DCProperties.Items[0].SubItems[1].Text));
                scriptEntry += "ACSTATC(";
                // The amplitude and DC current are divided by AppliedCurrentScaleFactor and then
                // converted to English number format. Example: 100 µA with a factor of 1 gives
                // 0.0001.
                scriptEntry += ConvertNDStoEnglishCulture(((System.Convert.ToDouble(ACProperties.Items[2].SubItems[1].Text) / 1E6) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                scriptEntry += ConvertNDStoEnglishCulture((System.Convert.ToDouble(DCProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                scriptEntry += "VS REF,";
                scriptEntry += "ACIMP,";
                scriptEntry += "GSTAT,";
                scriptEntry += DetermineCurrentRange(max.ToString()) + ",";

                // From here on, the field order is electrometer mode, cell to use, leave-cell-on,
                // start and end frequency, spacing, and the point count. Next come delay, quality,
                // bandwidth, LCI bandwidth and voltage range. Delay comes before quality, which is
                // not their row order, and the order here must match the order the command
                // expects.
                scriptEntry += InstrumentProperties.Items[1].SubItems[1].Text + ",";
                scriptEntry += CellProperties.Items[1].SubItems[1].Text + ",";
                scriptEntry += CellProperties.Items[0].SubItems[1].Text + ",";
                scriptEntry += ConvertNDStoEnglishCulture(System.Convert.ToDouble(ACProperties.Items[0].SubItems[1].Text).ToString()) + ",";
                scriptEntry += ConvertNDStoEnglishCulture(System.Convert.ToDouble(ACProperties.Items[1].SubItems[1].Text).ToString()) + ",";
                scriptEntry += ScanProperties.Items[0].SubItems[1].Text + ",";
                // Linear spacing sends the total number of points. Any other spacing sends points
                // per decade, mirroring the choice MakeCalculations makes.
                if (ScanProperties.Items[0].SubItems[1].Text == "Linear")
                {
                    scriptEntry += ScanProperties.Items[1].SubItems[1].Text + ",";
                }
                else
                {
                    scriptEntry += ScanProperties.Items[2].SubItems[1].Text + ",";
                }
                scriptEntry += ScanProperties.Items[4].SubItems[1].Text + ",";
                scriptEntry += ScanProperties.Items[3].SubItems[1].Text + ",";
                scriptEntry += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                scriptEntry += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                scriptEntry += InstrumentProperties.Items[0].SubItems[1].Text + ",";
                scriptEntry += "Disabled)";
                return scriptEntry;
            }
        }

        public override bool AcqInProgress
        {
            set
            {
                // While an acquisition runs, the editor is disabled. When one ends, it is
                // re-enabled only if Administration.CanModifyProperties allows it.
                if (value == false)
                {
                    if (Administration.CanModifyProperties())
                        this.Enabled = true;
                    else
                        this.Enabled = false;
                }
                else
                {
                    this.Enabled = false;
                }
            }
        }

        protected override void ListBoxSelChange(string strProperty, ListBox lb)
        {
            // Take no special action on the list box events
        }

        /// <summary>
        /// Advanced mode shows or hides the instrument and cell lists together. The AC, DC and scan
        /// lists stay visible.
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            if (bEnable)
            {
                InstrumentProperties.Visible = true;
                CellProperties.Visible = true;
            }
            else
            {
                InstrumentProperties.Visible = false;
                CellProperties.Visible = false;
            }
        }


        /// <summary>
        /// Rebuilds FrequencyList from the AC frequencies and the active scan row. UpdateLogLinUI
        /// runs first so the dimmed row matches the chosen spacing.
        /// </summary>
        protected override void MakeCalculations()
        {
            UpdateLogLinUI();

            if (ScanProperties.Items[0].SubItems[1].Text == "Linear")
            {
                FrequencyList.Items.Clear();
                double max = Convert.ToDouble(ACProperties.Items[0].SubItems[1].Text);
                double min = Convert.ToDouble(ACProperties.Items[1].SubItems[1].Text);
                int points = Convert.ToInt32(ScanProperties.Items[1].SubItems[1].Text);

                // Steps evenly from the start frequency to the end frequency. Example: start 100,
                // end 1 and 4 points give a step of (1 − 100) / 3 = −33, producing 100, 67, 34 and
                // 1. With 1 point the loop adds only the start frequency.
                double chunk = (min - max) / (points - 1);
                for (int i = 0; i < points; i++)
                {
                    FrequencyList.Items.Add(max.ToString("0.000000"));
                    max += chunk;
                }
            }
            else //Logarithmic
            {
                FrequencyList.Items.Clear();
                double max = Convert.ToDouble(ACProperties.Items[0].SubItems[1].Text);
                double min = Convert.ToDouble(ACProperties.Items[1].SubItems[1].Text);
                int points = Convert.ToInt32(ScanProperties.Items[2].SubItems[1].Text);
                double mult = 0;

                // The ratio between neighbouring points is 10 to the power of ±1/pointsPerDecade,
                // negative when frequencies descend. Equal start and end frequencies take the
                // ascending branch.
                if (max > min)
                {
                    mult = Math.Pow(10, (1.0 / (double)points) * (-1));
                }
                else
                {
                    mult = Math.Pow(10, (1.0 / (double)points) * (1));
                }

                uint numPoints = 0;

                double currPoint = max;

                // First counts how many points fit before passing the end frequency, allowing a
                // 0.000001 tolerance for rounding drift. Example: 10000 down to 1 Hz at 10 points
                // per decade lands on about 1 after 40 multiplications, which counts, so there are
                // 41 points. Equal start and end frequencies yield one point.
                if (max > min)
                {
                    while (currPoint - min > -0.000001) //-V5301
                    {
                        numPoints++;
                        currPoint *= mult;
                    }
                }
                else
                {
                    while (min - currPoint > -0.000001) //-V5301
                    {
                        numPoints++;
                        currPoint *= mult;
                    }
                }

                // Regenerates the same sequence from the start value, using the same
                // multiplications, and formats each point to six decimals.
                currPoint = max;
                for (UInt32 i = 0; i < numPoints; i++)
                {
                    FrequencyList.Items.Add(currPoint.ToString("0.000000"));
                    currPoint *= mult;
                }
            }
        }

        /// <summary>
        /// Rules are picked by comparing the row label with the localized Strings entries. A zero
        /// frequency is accepted at once, without recalculating. Non-integer point counts, quality
        /// outside 0 to 10, non-integer delays and currents outside the applied-current limits are
        /// rejected.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                // If the value does not convert, the exception lands in the catch below and the
                // method returns true.
                double dVal = System.Convert.ToDouble(strNewValue);

                if (lviSelectedItem.Text == Strings.EndFrequencyHz || lviSelectedItem.Text == Strings.StartFrequencyHz)
                {
                    if (dVal == 0)
                    {
                        return true;
                    }
                    if (dVal > InstrumentLimts.MaxFrequency)
                    {
                        return false;
                    }
                    if (dVal < InstrumentLimts.MinFrequency)
                    {
                        return false;
                    }
                }


                if (lviSelectedItem.Text == Strings.CurrentA)
                {
                    if (dVal > InstrumentLimts.MaxAppliedCurrent || dVal < InstrumentLimts.MinAppliedCurrent)
                    {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Strings.NumberOfPoints)
                {
                    if (dVal % 1.0 != 0)
                    {
                        return false;
                    }
                    if (dVal > InstrumentLimts.MaxNumACFreqPoints || dVal < 1)
                    {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Strings.PointsPerDecade)
                {
                    if (dVal % 1.0 != 0)
                    {
                        return false;
                    }
                }
                if (lviSelectedItem.Text == Strings.DataQuality)
                {
                    if (dVal % 1.0 != 0)
                    {
                        return false;
                    }
                    if (dVal > 10 || dVal < 0)
                    {
                        return false;
                    }
                }
                if (lviSelectedItem.Text == Strings.MeasurementDelayS)
                {
                    if (dVal % 1.0 != 0)
                    {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Strings.CurrentA)
                {
                    if (dVal > InstrumentLimts.MaxAppliedCurrent || dVal < InstrumentLimts.MinAppliedCurrent)
                    {
                        return false;
                    }
                }

                // Runs only after every applicable check has passed, and it recomputes from the
                // rows' current text.
                MakeCalculations();
            }
            catch (Exception)
            {
                // NADA
            }

            return true;
        }

        /// <summary>
        /// Has no catch, so a value that does not convert throws to the caller. Only frequencies
        /// below MinFrequency are raised to MinFrequency; values above MaxFrequency are left to
        /// CheckLimits.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double dVal = System.Convert.ToDouble(strNewValue);

            if (lviSelectedItem.Text == Strings.StartFrequencyHz)
            {
                if (dVal < InstrumentLimts.MinFrequency)
                {
                    ACProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinFrequency).ToString();
                }
            }
            if (lviSelectedItem.Text == Strings.EndFrequencyHz)
            {
                if (dVal < InstrumentLimts.MinFrequency)
                {
                    ACProperties.Items[1].SubItems[1].Text = (InstrumentLimts.MinFrequency).ToString();
                }
            }
        }

        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            // Fills the choice list by row index for instrument and cell rows. Instrument row 3,
            // the LCI bandwidth, gets no entries here.
            if (lv.Name == "InstrumentProperties")
            {
                switch (lvi.Index)
                {
                    case 0: // Voltage Range
                        {
                            foreach (string currRange in InstrumentLimts.VoltageRanges)
                            {
                                lb.Items.Add(currRange);
                            }
                        }
                        break;
                    case 1: // Electrometer Mode
                        {
                            foreach (string currElectrometer in InstrumentLimts.Electrometer)
                            {
                                lb.Items.Add(currElectrometer);
                            }
                        }
                        break;
                    case 2: // Bandwidth limit
                        {
                            foreach (string currBandwidth in InstrumentLimts.BandwidthLimits)
                            {
                                lb.Items.Add(currBandwidth);
                            }
                        }
                        break;
                }
            }
            else if (lv.Name == "ScanProperties")
            {
                // For the scan list the case depends on the selected sub-item column, not the row.
                // Value column 1 gets the Linear/Logarithmic pair.
                switch (m_iSelSubItemIndex)
                {
                    case 1: // Log/Lin
                        {
                            lb.Items.Add("Linear");
                            lb.Items.Add("Logarithmic");
                        }
                        break;

                    default: // Trap the views that have no list boxes
                        break;
                }
            }
            else if (lv.Name == "CellProperties")
            {
                switch (lvi.Index)
                {
                    case 0: // Leave Cell ON
                        {
                            lb.Items.Add("No");
                            lb.Items.Add("Yes");
                        }
                        break;
                    case 1:
                        {
                            lb.Items.Add("External");
                            // "Internal" is offered only when the limits report that an internal
                            // cell is supported.
                            if (InstrumentLimts.IsInternalCellSupported)
                            {
                                lb.Items.Add("Internal");
                            }
                        }
                        break;
                }
            }
        }

        private void ACProperties_SelectedIndexChanged(object sender, EventArgs e)
        {
        }


        #region Public Virtual Functions
        public override string ActionName
        {
            get
            {
                // Also written as the "Name" key in SaveToFile and used as the header line in
                // GetParameters.
                return "Galvanostatic EIS";
            }
        }

        public override void UpdateProperties()
        {
            // The electrometer colour is reset first, then overridden. A defined booster forces
            // "Differential". A single electrometer option is checked afterwards, so when both
            // apply, its text wins.
            InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText; // Electrometer mode
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[1].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[1].ForeColor = Color.DimGray;
            }
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[1].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[1].ForeColor = Color.DimGray;
            }

            // The voltage range row is dimmed when the limits define no voltage ranges.
            if (InstrumentLimts.VoltageRanges == null)
            {
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[0].SubItems[1].ForeColor = Color.DimGray;
            }
            else
            {
                InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
                InstrumentProperties.Items[0].SubItems[1].ForeColor = SystemColors.WindowText;
            }

        }
        
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            // Selects the section "Action" plus the index, for example "Action3". If selecting it
            // throws, the section is added and then selected.
            try
            {
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (Exception)
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }

            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            PARFile.SetKeyValue("Segments", "1");

            System.Globalization.CultureInfo tmpCulture = Languages.Strings.Culture;
            // Saves under en-US keys, the same culture the constructor reads with, and converts
            // the four numeric AC and DC values to English number format. The other rows are
            // stored as shown.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            // Save the information
            PARFile.SetKeyValue(Strings.StartFrequencyHz, ConvertNDStoEnglishCulture(ACProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.EndFrequencyHz, ConvertNDStoEnglishCulture(ACProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.AmplitudeUARMS, ConvertNDStoEnglishCulture(ACProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.CurrentA, ConvertNDStoEnglishCulture(DCProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.PointSpacing, ScanProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.NumberOfPoints, ScanProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.PointsPerDecade, ScanProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.DataQuality, ScanProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.MeasurementDelayS, ScanProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

            Languages.Strings.Culture = tmpCulture;

        }

        public override string GetParameters()
        {
            // Make the header
            string theParms = ActionName + ":\n";

            // Add each section
            theParms += GetCommonParameters(ACProperties);
            // Sections are emitted as AC, DC, scan, instrument, then cell, after the action-name
            // header.
            theParms += GetCommonParameters(DCProperties);
            theParms += GetCommonParameters(ScanProperties);
            theParms += GetCommonParameters(InstrumentProperties);
            theParms += GetCommonParameters(CellProperties);

            return theParms;
        }
        #endregion
        #region Protected Virtual Functions
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            // Frequencies, amplitude and all scan counts and delays must be non-negative. Every
            // other row, including the DC current, may be negative.
            if (lviSelectedItem.Text == Strings.StartFrequencyHz ||
                 lviSelectedItem.Text == Strings.EndFrequencyHz ||
                 lviSelectedItem.Text == Strings.AmplitudeUARMS ||
                 lviSelectedItem.Text == Strings.NumberOfPoints ||
                 lviSelectedItem.Text == Strings.PointsPerDecade ||
                 lviSelectedItem.Text == Strings.DataQuality ||
                 lviSelectedItem.Text == Strings.MeasurementDelayS
                 )
            {
                return false;
            }

            return true;
        }
        #endregion
        #region Protected Non-virtual Function

        /// <summary>
        /// Keeps the active and inactive scan rows in step with the spacing. The row not in use is
        /// dimmed, and the Tag values of rows 1 and 2 are swapped between "0~1" and "0~0".
        /// </summary>
        protected void UpdateLogLinUI()
        {
            if (ScanProperties.Items[0].SubItems[1].Text == "Linear")
            {
                ScanProperties.Items[1].ForeColor = SystemColors.WindowText;
                ScanProperties.Items[2].ForeColor = Color.DimGray;
                ScanProperties.Items[1].Tag = "0~1";
                ScanProperties.Items[2].Tag = "0~0";
            }
            else
            {
                ScanProperties.Items[2].ForeColor = SystemColors.WindowText;
                ScanProperties.Items[1].ForeColor = Color.DimGray;
                ScanProperties.Items[2].Tag = "0~1";
                ScanProperties.Items[1].Tag = "0~0";
            }
        }
        #endregion
    }
}
