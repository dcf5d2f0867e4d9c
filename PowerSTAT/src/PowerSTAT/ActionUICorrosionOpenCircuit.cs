/*
 * Shows, edits, saves and turns into a command text the settings of one "Corrosion Open Circuit"
 * action, held as rows in four ListViews. The constructor fills the value cells from the current
 * section of a PARFile2 file and from device flags and limits. Each MouseDown handler stores the
 * pointer position in m_iX and m_iY, and the matching Click handler then passes to the inherited
 * HandleClick; the protected overrides below supply the choice lists and value checks for that
 * editing. ActionScript and SaveToFile read the same cells back out by fixed row index, and
 * UpdateProperties dims or forces rows to suit the device. Reordering the designer rows would
 * therefore mean changing every index used in this class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	public class ActionUICorrosionOpenCircuit : ActionUI
    {
        /// <summary>
        /// A single row with three columns (limit type, direction, value). LoadCommonLimits fills
        /// it and SaveCommonLimits stores it; ActionScript reads its three cells.
        /// </summary>
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        /// <summary>
        /// Rows 0 to 3 are time per point, duration, drift rate and total points. Row 3 is computed
        /// by MakeAnyCalculations and is also read from and saved to the file.
        /// </summary>
        private System.Windows.Forms.ListView ScanProperties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        /// <summary>
        /// A single row, the cell to use; its choices come from LoadListBox.
        /// </summary>
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ListView InstrumentProperties;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The designer defaults stay in any cell that is not reached. Because the outer catch is
        /// empty, a throw from an unguarded read stops loading for every row after it.
        /// </summary>
        public ActionUICorrosionOpenCircuit(Device _Device,VersaStatLimits.Limits limits,string strParentNode,PARFile2 PARFile)
            : base( _Device,limits,strParentNode,PARFile)
		{
			// The list items exist only after InitializeComponent has run, so it must come before
			// anything that indexes into Items.
			InitializeComponent();
            LocalLanguageSupport();
            System.Globalization.CultureInfo c = Strings.Culture;
            // The Strings texts are used as file keys here. Switching to en-US makes them match
            // the key names the file was written with, whatever the user's language is.
            Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US"); //set to english for file reading.	
		    try
            {
                // The PMC200 filter and bandwidth defaults are written before the file values. The
                // file's filter reads below are skipped for that device, which offers only its default filter;
                // a bandwidth key the file holds overrides its default.
                if (m_ParentDevice.PMC200 == true)
                {
                     InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex]; // E filter
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex]; // E2 filter
                    InstrumentProperties.Items[7].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex]; // I filter
                    // This requires BandwidthLimits to hold at least five entries.
                    InstrumentProperties.Items[9].SubItems[1].Text = limits.BandwidthLimits[4];// Bandwidth
                }
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                   InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended"; //  Electrometer mode
                }
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz") //Support Old PAR files
                {
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
                }
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.DurationS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.DriftRateMVMin);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);
                    InstrumentProperties.Items[0].SubItems[1].Text   = PARFile.GetKeyValue(Strings.CurrentRange);
                // The voltage range, E2 filter, I/E stability and LCI bandwidth keys get their own
                // try blocks, so a file without them still loads the rows that follow.
                try
                {
                    InstrumentProperties.Items[1].SubItems[1].Text   = PARFile.GetKeyValue("VoltageRange");
                }
                catch (System.Exception) { }
    
                InstrumentProperties.Items[3].SubItems[1].Text   = PARFile.GetKeyValue(Strings.ElectrometerMode);
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[5].SubItems[1].Text   = PARFile.GetKeyValue(Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch (System.Exception) { }
                InstrumentProperties.Items[7].SubItems[1].Text   = PARFile.GetKeyValue(Strings.IFilter);
                }
                try
                {
                    InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue("I/E Stability");
                }
                catch (System.Exception) { }
                InstrumentProperties.Items[9].SubItems[1].Text   = PARFile.GetKeyValue(Strings.BandwidthLimit);
                try
                {
                    InstrumentProperties.Items[10].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
                }
                catch (System.Exception) { }
                CellProperties.Items[0].SubItems[1].Text         = PARFile.GetKeyValue(Strings.CellToUse);
                LoadCommonLimits(Limits, PARFile);
                // E resolution and acquisition mode are read last, so any earlier throw leaves
                // them at the designer value "Auto".
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EResolution);
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
            }
            catch (System.Exception) { }
            // This line runs even after a swallowed exception, so the user's culture is always
            // back in place before the cells are converted.
            Strings.Culture = c;
            // Only the three decimal scan cells go through ConvertNDStoCurrentCulture. It is the
            // counterpart of the ConvertNDStoEnglishCulture calls in ActionScript and SaveToFile.
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
            // Only the colour changes here. The E2 filter value is still editable, saved and sent
            // in the script.
            if (m_ParentDevice.Has6WireMeasurement == false)
            {
                InstrumentProperties.Items[6].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[6].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }
            ActionId = VersaStatCommonDefinitions.ACTIONID.CORROSIONOPENCIRCUIT;
            // The four lists are registered in m_capabilities in this order: scan, instrument,
            // limits, cell.
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(Limits);
            m_capabilities.Add(CellProperties);
        }
        /// <summary>
        /// Replaces the designer's English labels with texts from the current Strings culture. Rows
        /// 1 and 8 of InstrumentProperties keep their designer text. CheckLimits,
        /// CheckLimitsOnEditLeave and CanBeNegative find rows by comparing item Text with these
        /// Strings values, so the labels must stay in step with them.
        /// </summary>
        private void LocalLanguageSupport()
        {
            ScanProperties.Columns[0].Text = Strings.ScanProperties;
            ScanProperties.Columns[1].Text = Strings.Value;
            ScanProperties.Items[0].Text   = Strings.TimePerPointS;
            ScanProperties.Items[1].Text   = Strings.DurationS;
            ScanProperties.Items[2].Text   = Strings.DriftRateMVMin;
            ScanProperties.Items[3].Text   = Strings.TotalPoints;

            InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = Strings.Value;
            InstrumentProperties.Items[0].Text   = Strings.CurrentRange;
            InstrumentProperties.Items[2].Text   = Strings.AcquisitionMode;
            InstrumentProperties.Items[3].Text   = Strings.ElectrometerMode;
            InstrumentProperties.Items[4].Text   = Strings.EResolution;
            InstrumentProperties.Items[5].Text   = Strings.EFilter;
            InstrumentProperties.Items[6].Text   = Strings.E2Filter;
            InstrumentProperties.Items[7].Text   = Strings.IFilter;
            InstrumentProperties.Items[9].Text   = Strings.BandwidthLimit;
            InstrumentProperties.Items[10].Text  = Strings.LCIBandwidthLimit;

            CellProperties.Columns[0].Text = Strings.CellProperties;
            CellProperties.Columns[1].Text = Strings.Value;
            CellProperties.Items[0].Text   = Strings.CellToUse;

            Limits.Columns[0].Text = Strings.Limits;
            Limits.Columns[1].Text = Strings.Direction;
            Limits.Columns[2].Text = Strings.Value;
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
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
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Drift Rate (mV/min)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Resolution"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I/E Stability"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Fast", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.Limits = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.ScanProperties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.InstrumentProperties = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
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
            listViewItem7.Tag = "2~2~1";
            listViewItem7.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem7});
            this.Limits.Location = new System.Drawing.Point(396, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(171, 48);
            this.Limits.TabIndex = 22;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
            this.Limits.Click += new System.EventHandler(this.Limits_Click);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Limits";
            this.columnHeader10.Width = 66;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 54;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 49;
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
            listViewItem8.Tag = "0~1";
            listViewItem8.UseItemStyleForSubItems = false;
            listViewItem9.Tag = "0~1";
            listViewItem9.UseItemStyleForSubItems = false;
            listViewItem10.Tag = "0~1";
            listViewItem10.UseItemStyleForSubItems = false;
            listViewItem12.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem12});
            this.ScanProperties.Location = new System.Drawing.Point(0, 0);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 94);
            this.ScanProperties.TabIndex = 20;
            this.ScanProperties.TabStop = false;
            this.ScanProperties.UseCompatibleStateImageBehavior = false;
            this.ScanProperties.View = System.Windows.Forms.View.Details;
            this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
            this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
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
            listViewItem13.Tag = "0~2";
            listViewItem13.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem13});
            this.CellProperties.Location = new System.Drawing.Point(396, 54);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(171, 48);
            this.CellProperties.TabIndex = 23;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
            this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 99;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 72;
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
            listViewItem15.Tag = "0~2";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem18.Tag = "0~2";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem20.Tag = "0~2";
            listViewItem20.UseItemStyleForSubItems = false;
            listViewItem22.Tag = "0~2";
            listViewItem22.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem25.Tag = "0~2";
            listViewItem25.UseItemStyleForSubItems = false;
            listViewItem26.Tag = "0~2";
            listViewItem26.UseItemStyleForSubItems = false;
            listViewItem27.Tag = "0~2";
            listViewItem27.UseItemStyleForSubItems = false;
            listViewItem28.Tag = "0~2";
            listViewItem28.UseItemStyleForSubItems = false;
            listViewItem30.Tag = "0~2";
            listViewItem30.UseItemStyleForSubItems = false;
            listViewItem31.Tag = "0~2";
            listViewItem31.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem15,
            listViewItem18,
            listViewItem20,
            listViewItem22,
            listViewItem23,
            listViewItem25,
            listViewItem26,
            listViewItem27,
            listViewItem28,
            listViewItem30,
            listViewItem31});
            this.InstrumentProperties.Location = new System.Drawing.Point(198, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(192, 218);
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
            this.columnHeader8.Width = 111;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 80;
            // 
            // ActionUICorrosionOpenCircuit
            // 
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.ScanProperties);
            this.Name = "ActionUICorrosionOpenCircuit";
            this.ResumeLayout(false);

        }
        #endregion

        private void ScanProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }
        /// <summary>
        /// The position is stored before Click fires, so the inherited HandleClick has the point of
        /// the click. The other three lists do the same.
        /// </summary>
        private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;		
        }
        private	void InstrumentProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender,e);
        }
        private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;		
        }
		private	void Limits_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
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
        /// Each list is set to the bottom of its last item plus 5 pixels; for example, a last item
        /// ending at 43 gives a height of 48. Limits must be resized before CellProperties is moved
        /// to 5 pixels below it. Every list needs at least one item.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            Limits.Size           = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
            InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
            ScanProperties.Size   = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
            CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Limits.Bottom + 5);
            CellProperties.Size     = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
        }
        public override int[] DefaultGraphTypeIndex()
        {
            // Returns a single-entry array holding index 2.
            int[] iRet = { 2 };
            return iRet;
        }
        /// <summary>
        /// Only a setter exists. The panel is enabled only when no acquisition is running and
        /// Administration.CanModifyProperties allows edits.
        /// </summary>
        public override bool AcqInProgress 
        { 
            set 
            { 
                if (value == false && Administration.CanModifyProperties())
                    this.Enabled = true;
                else
                    this.Enabled = false;
            }
        }
        /// <summary>
        /// ScanProperties is not touched and stays visible in both modes.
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
        /// Builds a positional, comma-separated parameter list, so the order of the appends is part
        /// of its format. With the designer defaults it begins
        /// "DCStatc(0,NONE,1,10,AVERAGE,PSTAT,", followed by the three limit fields. Because the
        /// drift rate is "0", it then continues with "NONE,&lt;,0,".
        /// </summary>
        public override string ActionScript
        {
            get
            {
                string str;
                str = "";
                str = str + "DCStatc(";
                str = str + "0,";
                str = str + "NONE,";
                str = str + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";										// Per point
                str = str + ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";										// Duration        
                // "Auto" is sent as AVERAGE. The other choices from LoadListBox ("4/4", "Average",
                // "None") are passed as shown.
                if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")// Acquisition
                    str = str + "AVERAGE,";
                else
                    str = str + InstrumentProperties.Items[2].SubItems[1].Text + ",";
                str = str + "PSTAT,";
                str = str + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                str = str + Limits.Items[0].SubItems[1].Text + ",";
                str = str + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
	            // This is a text comparison. "0" selects NONE, while any other text, including
	            // "0.0", sends DRIFTRATE with that value.
	            if (ScanProperties.Items[2].SubItems[1].Text != "0")// Drift Rate
                {
		            str = str + "DRIFTRATE,";
                    str = str + "<,";
                    str = str + ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text) + ",";
		        }
		        else
                {
                    str = str + "NONE,";
                    str = str + "<,";
                    str = str + "0,";
		        }
                //Instrument Limits
		        str = str + DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";			    
                str = str + InstrumentProperties.Items[3].SubItems[1].Text + ",";									// ElectrometerMode
                // For each of the three filter rows, "Auto" is sent as 10HZ.
                if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")// E Filter
                    str = str + "10HZ,";
                else
                    str = str + InstrumentProperties.Items[5].SubItems[1].Text + ",";
                if (InstrumentProperties.Items[6].SubItems[1].Text == "Auto")// E2 Filter
                    str = str + "10HZ,";
                else
                    str = str + InstrumentProperties.Items[6].SubItems[1].Text + ",";
                if (InstrumentProperties.Items[7].SubItems[1].Text == "Auto")// I Filter
                    str = str + "10HZ,";
                else
                    str = str + InstrumentProperties.Items[7].SubItems[1].Text + ",";
                // These four fields are fixed for this action and do not come from any cell.
                str = str + "DISABLED,";// Cell On
                str = str + "0,"; // Cell Voltage
                str = str + "NO,"; // Vs Initial
                //Cell Properties
                str = str + CellProperties.Items[0].SubItems[1].Text + ",";
                //Instrument Limits
                str = str + "NO,"; // Auto record 
                // The closing fields follow a different order from the row order: bandwidth, LCI
                // bandwidth, E resolution, voltage range, then I/E stability and the closing
                // parenthesis.
                str = str + InstrumentProperties.Items[9].SubItems[1].Text + ",";									// BandwidthLimit
                str = str + InstrumentProperties.Items[10].SubItems[1].Text + ",";									// LCI bandwidth limit
                str = str + InstrumentProperties.Items[4].SubItems[1].Text + ",";									// EResolution
                str = str + InstrumentProperties.Items[1].SubItems[1].Text + ",";	 								// VoltageRange 
                str = str + InstrumentProperties.Items[8].SubItems[1].Text+ ")";										// I/E Stability
                return str;
            }
        }
        /// <summary>
        /// Total points is duration divided by time per point, rounded by Convert.ToInt32 to the
        /// nearest integer, with ties going to the even number. For example, 10 / 0.4 gives 25 and
        /// 10 / 3 gives 3. When the time is zero, the old count is kept. Both cells are parsed in
        /// the current culture.
        /// </summary>
        private void MakeAnyCalculations()
        {
            double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
            double dDuration     = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            if (dTimePerPoint != 0)
                ScanProperties.Items[3].SubItems[1].Text = Convert.ToInt32(dDuration / dTimePerPoint).ToString();
        }
        /// <summary>
        /// Keeps the duration at least as long as one point. For example, with time 5 and duration
        /// 2, editing either cell sets the duration to "5". A time below MinStepWidth is first
        /// raised to it. strNewValue is parsed without a catch here.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double dValue = Convert.ToDouble(strNewValue);
            double dSecondValue;
            if (lviSelectedItem.Text == Strings.TimePerPointS)
            {
                if (dValue < InstrumentLimts.MinStepWidth)
                {
                    dValue = InstrumentLimts.MinStepWidth;
                    // The format writes up to nine decimals and drops trailing zeros.
                    ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
                }
                dSecondValue = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
                if (dSecondValue < dValue)
                    ScanProperties.Items[1].SubItems[1].Text = dValue.ToString();        
            }
            else if (lviSelectedItem.Text == Strings.DurationS)
            {
                // The duration is compared with the time cell as it stands. When it is shorter,
                // the duration cell is set to the time value.
                dSecondValue = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                if (dValue < dSecondValue)
                    ScanProperties.Items[1].SubItems[1].Text = dSecondValue.ToString();        
            }
        }
        /// <summary>
        /// Only a negative time or duration is rejected. Every other value, including text that
        /// fails to parse, returns true. MakeAnyCalculations reads the cells as they stand, not
        /// strNewValue.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dValue = Convert.ToDouble(strNewValue);
                if (lviSelectedItem.Text == Strings.TimePerPointS)
                {
                    if (dValue < 0)
                        return false;
                }
                if (lviSelectedItem.Text == Strings.DurationS)
                {
                    if (dValue < 0)
                        return false;
                }
                MakeAnyCalculations();
            }
            catch (System.Exception) { }
            return true;
        }
        /// <summary>
        /// InstrumentProperties and CellProperties choose their lists by row index. Limits chooses
        /// by m_iSelSubItemIndex, the selected column, and its value column gets no choices.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name == "InstrumentProperties")
            {
                switch (lvi.Index)
                {
                    case 0:
                        foreach (string limit in InstrumentLimts.CurrentRanges)
                            lb.Items.Add(limit);	
                        break;
                    case 1:
                        foreach (string limit in InstrumentLimts.VoltageRanges)
                            lb.Items.Add(limit);	
                        break;
                    case 2:
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        lb.Items.Add("None");
                        break;
                    case 3:
                        foreach (string limit in InstrumentLimts.Electrometer)
                            lb.Items.Add(limit);	
                        break;
                    case 4:
                        lb.Items.Add("Auto");
                        // For PMC200 devices, E resolution offers only "Auto".
                        if (!m_ParentDevice.PMC200)
                        {
                            lb.Items.Add("Normal");
                            lb.Items.Add("High");
                        }
                        break;
                    case 5:
                    case 6:
                    case 7:
                        foreach (string limit in InstrumentLimts.Filters)
                            lb.Items.Add(limit);	
                        break;
                    case 8:
                        lb.Items.Add("Fast");
                        lb.Items.Add("Moderate");
                        lb.Items.Add("Slow");
                        lb.Items.Add("Extra Slow");
                        break;
                    case 9:
                        foreach (string limit in InstrumentLimts.BandwidthLimits)
                            lb.Items.Add(limit);	
                        break;
                    case 10:
                        foreach (string limit in InstrumentLimts.LCIBandwidthLimits)
                            lb.Items.Add(limit);	
                        break;
                }
                return;
            }
            if (lv.Name == "Limits")
            {
                switch (m_iSelSubItemIndex)
                {
                    case 0:
                        // This entry is added with four trailing spaces, unlike the designer
                        // default "None".
                        lb.Items.Add("None    ");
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
                return;
            }
            if (lv.Name == "CellProperties")
            {
                switch (lvi.Index)
                {
                    case 0:
                        lb.Items.Add("External");
                        // "Internal" is offered only when the limits report internal cell support.
                        if (InstrumentLimts.IsInternalCellSupported)
                            lb.Items.Add("Internal");
                        break;
                }
            }
        }

        public override string ActionName
        {
            get { return "Corrosion Open Circuit"; }
        }
        /// <summary>
        /// Selects the section "Action" plus the index, for example "Action3". If selecting it
        /// throws, the section is added and then selected. The keys written here are the ones the
        /// constructor reads, so saved values load back into the same rows.
        /// </summary>
        public override void SaveToFile(int iIndex,PARFile2 PARFile)
        {
            try
            {
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (System.Exception)
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            } 
            // Name and ParentNode use literal keys, so they are written before the culture switch.
            PARFile.SetKeyValue("Name",ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            System.Globalization.CultureInfo c = Strings.Culture;
            // This switch does the same job as the one in the constructor, so the Strings key
            // names and the decimal values are written in en-US form.
            Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US"); //set to english for file writing.
            PARFile.SetKeyValue(Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DriftRateMVMin, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);
                PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);  
            PARFile.SetKeyValue(Strings.EResolution, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue("I/E Stability", InstrumentProperties.Items[8].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[9].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[10].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[0].SubItems[1].Text);
            // SaveCommonLimits stores the Limits row, the counterpart of LoadCommonLimits in the
            // constructor.
            SaveCommonLimits(Limits, PARFile);
            Strings.Culture = c;
        }
        /// <summary>
        /// Lists the action name, then each list's rows via GetCommonParameters, in the order scan,
        /// instrument, cell, limits.
        /// </summary>
        public override string GetParameters()
        {
            string strParam = ActionName + ":\n";
            strParam += GetCommonParameters(ScanProperties);
            strParam += GetCommonParameters(InstrumentProperties);
            strParam += GetCommonParameters(CellProperties);
            strParam += GetCommonParameters(Limits);
            return strParam;
        }
        /// <summary>
        /// Only time per point and duration, matched by label text, are barred from being negative.
        /// Drift rate, limit values and all other rows may be negative.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if (lviSelectedItem.Text == Strings.TimePerPointS ||
                lviSelectedItem.Text == Strings.DurationS)
                return false;
            return true;
        }
        /// <summary>
        /// Rows 0 and 3 are reset to normal colour first, so dimming from an earlier call is undone
        /// when the device changes. The checks below then force and dim them again where they
        /// apply.
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
            InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;
            // When booster information is defined, the current range is forced to the first entry
            // in CurrentRanges and the electrometer mode to "Differential", and both rows are
            // dimmed.
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray; ;
            }
            // When only one electrometer mode exists, it is forced into the cell. This runs after
            // the booster case and overrides "Differential".
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray; ;
            }
            // A null VoltageRanges only dims row 1; the cell keeps its value.
            if (InstrumentLimts.VoltageRanges == null)
            {
                InstrumentProperties.Items[1].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }
            else
            {
                InstrumentProperties.Items[1].ForeColor = System.Drawing.SystemColors.WindowText;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
            }
            // The I/E stability row is shown normally only on BRILAVEL4000 family devices. On other
            // devices it is dimmed, but it is still saved and still sent in the script.
            if (m_ParentDevice.BRILAVEL4000Family)
            {
                InstrumentProperties.Items[8].ForeColor = System.Drawing.SystemColors.WindowText;
                InstrumentProperties.Items[8].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
            }
            else
            {
                InstrumentProperties.Items[8].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[8].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }
        }
	}
}
