using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
namespace PowerSTAT
{
    public class ActionUIGalvanicControlLinearPolarization : ActionUI
    {
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ListView InstrumentProperties;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ListView ScanProperties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ListView EndPointProperties;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ActionUIGalvanicControlLinearPolarization(Device _Device,VersaStatLimits.Limits limits,
            String strParentNode,PARFile2 PARFile):base(_Device,limits,strParentNode,PARFile)
        {
            InitializeComponent();
            LocalLanguageSupport();
            System.Globalization.CultureInfo CurCul = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            try
            {
                if (m_ParentDevice.PMC200 == true)
                {
                    InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[4];
                }

                if(limits.Name.Contains("BRILAVEL4000"))
                    InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";

                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit) == "1MHz")
                    PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, "High Speed");

                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.InitialCurrentMA + "," + PowerSTAT.Languages.Strings.Value);
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.FinalCurrentMA + "," + PowerSTAT.Languages.Strings.Value);
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StepHeightMA);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StepTimeS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ScanRateMAS);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TotalPoints);

				try
				{
					InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception)
                {
                }
                InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.AcquisitionMode);
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EFilter);
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.E2Filter);
				}
				catch(Exception)
                {
                }
                InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IFilter);
                }
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);

                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);

                LoadCommonLimits(Limits, PARFile);

                InstrumentProperties.Items[7].SubItems[1].Text=PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);
            }
            catch(Exception)
            {

            }
            PowerSTAT.Languages.Strings.Culture = CurCul;
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);

            if(m_ParentDevice.Has6WireMeasurement == false)
            {
                InstrumentProperties.Items[4].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[4].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }
            ActionId = VersaStatCommonDefinitions.ACTIONID.GALVANICCONTROLLINEARPOLARIZATION;

            this.m_capabilities.Add(EndPointProperties);
            this.m_capabilities.Add(ScanProperties);
            this.m_capabilities.Add(InstrumentProperties);
            this.m_capabilities.Add(CellProperties);
        
            this.m_capabilities.Add(Limits);
        
        }
        private void LocalLanguageSupport()
        {
            EndPointProperties.Columns[0].Text = PowerSTAT.Languages.Strings.StepProperties;
            EndPointProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            EndPointProperties.Items[0].Text = PowerSTAT.Languages.Strings.InitialCurrentMA;
            EndPointProperties.Items[1].Text = PowerSTAT.Languages.Strings.FinalCurrentMA;

            ScanProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ScanProperties;
            ScanProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            ScanProperties.Items[0].Text = PowerSTAT.Languages.Strings.StepHeightMA;
            ScanProperties.Items[1].Text = PowerSTAT.Languages.Strings.StepTimeS;
            ScanProperties.Items[2].Text = PowerSTAT.Languages.Strings.ScanRateMAS;
            ScanProperties.Items[3].Text = PowerSTAT.Languages.Strings.TotalPoints;

            InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            InstrumentProperties.Items[1].Text = PowerSTAT.Languages.Strings.AcquisitionMode;
            InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
            InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.EFilter;
            InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.E2Filter;
            InstrumentProperties.Items[5].Text = PowerSTAT.Languages.Strings.IFilter;
            InstrumentProperties.Items[6].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
            InstrumentProperties.Items[7].Text=PowerSTAT.Languages.Strings.LCIBandwidthLimit;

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
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13_1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mA)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Time (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem32_1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Scan Rate (mA/s)",
            "0.01"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem32_2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "11"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem34 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Current (mA)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref")}, -1);
            System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Current (mA)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref")}, -1);
            System.Windows.Forms.ListViewItem listViewItem50 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem51 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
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
            this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Limits.FullRowSelect = true;
            this.Limits.GridLines = true;
            this.Limits.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem12.Tag = "2~2~1";
            listViewItem12.UseItemStyleForSubItems = false;
            listViewItem13.Tag = "2~2~1";
            listViewItem13.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem12,
            listViewItem13});
            this.Limits.Location = new System.Drawing.Point(200, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(165, 64);
            this.Limits.TabIndex = 18;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
            this.Limits.Click += new System.EventHandler(this.Limits_Click);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Limits";
            this.columnHeader10.Width = 58;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 54;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 54;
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
            listViewItem13_1.Tag = "0~2";
            listViewItem13_1.UseItemStyleForSubItems = false;
            listViewItem14.Tag = "0~2";
            listViewItem14.UseItemStyleForSubItems = false;
            listViewItem16.Tag = "0~2";
            listViewItem16.UseItemStyleForSubItems = false;
            listViewItem18.Tag = "0~2";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~2";
            listViewItem19.UseItemStyleForSubItems = false;
            listViewItem27.Tag = "0~2";
            listViewItem27.UseItemStyleForSubItems = false;
            listViewItem28.Tag = "0~2";
            listViewItem28.UseItemStyleForSubItems = false;
            listViewItem29.Tag = "0~2";
            listViewItem29.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem13_1,
            listViewItem14,
            listViewItem16,
            listViewItem18,
            listViewItem19,
            listViewItem27,
            listViewItem28,
            listViewItem29});
            this.InstrumentProperties.Location = new System.Drawing.Point(200, 72);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(191, 165);
            this.InstrumentProperties.TabIndex = 17;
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
            this.columnHeader9.Width = 78;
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
            listViewItem31.Tag = "0~1";
            listViewItem31.UseItemStyleForSubItems = false;
            listViewItem32.Tag = "0~1";
            listViewItem32.UseItemStyleForSubItems = false;
            listViewItem32_1.Tag = "0~1";
            listViewItem32_2.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem31,
            listViewItem32,
            listViewItem32_1,
            listViewItem32_2});
            this.ScanProperties.Location = new System.Drawing.Point(0, 72);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 100);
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
            this.columnHeader2});
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem34.Tag = "0~1~0";
            listViewItem34.UseItemStyleForSubItems = false;
            listViewItem35.Tag = "0~1~0";
            listViewItem35.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem34,
            listViewItem35});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(192, 64);
            this.EndPointProperties.TabIndex = 15;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Endpoint Properties";
            this.columnHeader1.Width = 113;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 74;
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
            listViewItem50.Tag = "0~2";
            listViewItem50.UseItemStyleForSubItems = false;
            listViewItem51.Tag = "0~2";
            listViewItem51.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem50,
            listViewItem51});
            this.CellProperties.Location = new System.Drawing.Point(371, 0);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 64);
            this.CellProperties.TabIndex = 20;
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
            this.columnHeader16.Width = 67;
            // 
            // ActionUIGalvanicControlLinearPolarization
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUIGalvanicControlLinearPolarization";
            this.ResumeLayout(false);

        }

        #endregion

        private void EndPointProperties_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void EndPointProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void ScanProperties_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void ScanProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;

        }

        private void InstrumentProperties_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void InstrumentProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;

        }

        private void Limits_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }
        private void Limits_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }
        private void PFIR_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }
        private void PFIR_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }
        private void CellProperties_Click(Object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }
        private void CellProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        public override void AdjustChildWindowsHeight()
        {
            EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width,
                EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
            ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
            ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width,
                ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
            Limits.Size = new System.Drawing.Size(Limits.Width,
                Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
            CellProperties.Size = new System.Drawing.Size(CellProperties.Width,
                CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
            InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
            InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width,
                InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        public override int[] DefaultGraphTypeIndex()
        {
            int[] defaultGraphIndex = { 6 };
            return defaultGraphIndex;
        }

        public override string DetermineCurrentRange(String strRequested)
        {
            if (InstrumentLimts.CurrentRanges.Length == 1)
                return InstrumentLimts.CurrentRanges[0];

            double dRequested = System.Math.Abs(System.Convert.ToDouble(strRequested));
            if (dRequested > 0.2)
                return "2A";
            else if (dRequested > 0.02)
                return "200MA";
            else if (dRequested > 0.002)
                return "20MA";
            else if (dRequested > 0.0002)
                return "2MA";
            else if (dRequested > 0.00002)
                return "200UA";
            else if (dRequested > 0.000002)
                return "20UA";
            else if (dRequested > 0.0000002)
                return "2UA";
            else
                return "200NA";
        }
        public override String ActionScript
        {
            get
            {
                String action = "";
                Double dCurrent = 0;

                action = action + "DCRamp_(";
                String initial = (System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / 1000).ToString();
                String final = (System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / 1000).ToString();
                action = action + ConvertNDStoEnglishCulture((System.Convert.ToDouble(initial) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                action = action + "vs Ref,";
                action = action + ConvertNDStoEnglishCulture((System.Convert.ToDouble(final) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                action = action + "vs Ref,";
                dCurrent = System.Math.Max(System.Math.Abs(System.Convert.ToDouble(initial) / InstrumentLimts.AppliedCurrentScaleFactor),
                                                                            System.Math.Abs(System.Convert.ToDouble(final) / InstrumentLimts.AppliedCurrentScaleFactor));
                action = action + ConvertNDStoEnglishCulture(
                            (System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedCurrentScaleFactor).ToString())
                                    + ",";
                action = action + ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
                if (InstrumentProperties.Items[1].SubItems[1].Text == "Auto")
                    action = action + "AVERAGE,";
                else
                    action = action + InstrumentProperties.Items[1].SubItems[1].Text + ",";
                action = action + "GSTAT,";
                action = action + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                action = action + Limits.Items[0].SubItems[1].Text + ",";
                action = action + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                action = action + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                action = action + Limits.Items[1].SubItems[1].Text + ",";
                action = action + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                action = action + DetermineCurrentRange(dCurrent.ToString()) + ",";
                action = action + InstrumentProperties.Items[2].SubItems[1].Text + ",";
                if (InstrumentProperties.Items[3].SubItems[1].Text == "Auto")
                    action = action + "10HZ,";
                else
                    action = action + InstrumentProperties.Items[3].SubItems[1].Text + ",";
                if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
                    action = action + "10HZ,";
                else
                    action = action + InstrumentProperties.Items[4].SubItems[1].Text + ",";
                if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
                    action = action + "10HZ,";
                else
                    action = action + InstrumentProperties.Items[5].SubItems[1].Text + ",";
                action = action + "Disabled,";              //Correlation disable
                action = action + "0,";                     //Cor Phase
                action = action + "No,";                    //Apply autoR
                action = action + CellProperties.Items[1].SubItems[1].Text + ",";
                action = action + CellProperties.Items[0].SubItems[1].Text + ",";
                action = action + InstrumentProperties.Items[6].SubItems[1].Text + ",";
                action = action + InstrumentProperties.Items[7].SubItems[1].Text + ",";
                action = action + InstrumentProperties.Items[0].SubItems[1].Text + ",";
                action = action + "Fast)";
                return action;
            }
        }
        public override bool AcqInProgress
        {
            set
            {
                if (value == false && Administration.CanModifyProperties() == true)
                {
                    this.Enabled = true;
                }
                else
                {
                    this.Enabled = false;
                }
            }
        }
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

        private void MakeAnyCalculations()
        {
            Double dInitialValue = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
            Double dFinalValue = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
            Double dScanRange =(System.Math.Abs(System.Math.Max(dInitialValue, dFinalValue) -
                System.Math.Min(dInitialValue, dFinalValue))) / 1000;
            Double dScanRate = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            Double dScanRateMAS = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000;// mA -> A
            dScanRate = dScanRateMAS * 1000 / dScanRate;            
            ScanProperties.Items[2].SubItems[1].Text = System.Convert.ToDouble(dScanRate).ToString();
            ScanProperties.Items[3].SubItems[1].Text = ((System.Convert.ToInt32(dScanRange / dScanRateMAS + 0.5)) + 1).ToString();
        }

        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, String strNewValue)
        {
            try
            {
                Double dValue = System.Convert.ToDouble(strNewValue);
                if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.InitialCurrentMA ||
                    lviSelectedItem.Text == PowerSTAT.Languages.Strings.FinalCurrentMA)
                {
                    if (dValue / 1000 > InstrumentLimts.MaxAppliedCurrent ||
                        dValue / 1000 < InstrumentLimts.MinAppliedCurrent)
                        return false;
                }
                else if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.StepHeightMA)
                {
                    if (dValue / 1000 > InstrumentLimts.MaxAppliedCurrent ||
                        dValue / 1000 < InstrumentLimts.MinAppliedCurrent)
                        return false;
                }
                else if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.StepTimeS)
                {
                    if (dValue != 0)
                    {
                        if (dValue > InstrumentLimts.MaxStepWidth)
                            return false;
                        else if (dValue < InstrumentLimts.MinStepWidth)
                            return false;
                    }
                }
                MakeAnyCalculations();
            }
            catch(Exception)
            {
                // do nothing.
            }
            return true;
        }

        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, String strNewValue)
        {
            Double dValue = System.Convert.ToDouble(strNewValue);
            if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.StepHeightMA)
            {
                if(dValue / 1000 < InstrumentLimts.MinCurrentStepHeight)
                    ScanProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinCurrentStepHeight * 1000).ToString("0.#########");
            }
        }
        protected override void ListBoxSelChange(String strProperty, ListBox lb)
        {
        }

        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name == "EndPointProperties")
            {
                if (m_iSelSubItemIndex == 2)
                {
                    lb.Items.Add("vs Ref");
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
                switch (lvi.Index)
                {
                    case 0:
                        foreach (String strItem in InstrumentLimts.VoltageRanges)
                        {
                            lb.Items.Add(strItem);
                        }
                        break;
                    case 1:
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        lb.Items.Add("None");
                        break;
                    case 2:
                    foreach (String strItem in InstrumentLimts.Electrometer)
                    {
                        lb.Items.Add(strItem);
                    }
                        break;
                    case 3:
                    case 4:
                    case 5:
                        foreach (String strItem in InstrumentLimts.Filters)
                        {
                            lb.Items.Add(strItem);
                        }
                        break;
                    case 6:
                        foreach (String strItem in InstrumentLimts.BandwidthLimits)
                        {
                            lb.Items.Add(strItem);
                        }
                        break;
                    case 7:
                        foreach (String strItem in InstrumentLimts.LCIBandwidthLimits)
                        {
                            lb.Items.Add(strItem);
                        }
                        break;
                }
            }
            else if (lv.Name == "Limits")
            {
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
                    case 2:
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
                        if (InstrumentLimts.IsInternalCellSupported)
                            lb.Items.Add("Internal");
                        break;
                }
            }
        }

        public override string ActionName
        {
            get { return "Galvanic Control LPR"; }
        }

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
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            System.Globalization.CultureInfo CurCul = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.InitialCurrentMA + "," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.FinalCurrentMA + "," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.StepHeightMA, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ScanRateMAS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue("VoltageRange",InstrumentProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.AcquisitionMode, InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
            SaveCommonLimits(Limits, PARFile);
            PowerSTAT.Languages.Strings.Culture = CurCul;
        }
        public override void UpdateProperties()
        {
        InstrumentProperties.Items[2].ForeColor = System.Drawing.SystemColors.WindowText;
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
            }
            if(InstrumentLimts.Electrometer.Length==1)
            {
                InstrumentProperties.Items[2].SubItems[1].Text=InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[2].ForeColor=System.Drawing.Color.DimGray;
            }
            if (InstrumentLimts.VoltageRanges == null)
            {
                InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[0].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }
            else
            {
                InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
                InstrumentProperties.Items[0].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
            }
        }
    }
}
