/*
 * Shows and edits the settings of one square wave voltammetry step in six ListViews: endpoints,
 * scan, instrument, cell, compensation and limits. The constructor fills these rows from a PAR
 * file section, reading under en-US culture and then converting the numbers to the current culture
 * for display. Each list's MouseDown stores the press position in the shared m_iX/m_iY fields, and
 * its Click passes to the base HandleClick. Through the overrides, the base class gets the choices
 * for each row, range checks and follow-up changes. ActionScript turns the rows into a DCPULSE
 * command, and SaveToFile writes the same rows back to the file. Every access reaches a row by its
 * fixed index, so the row order built in InitializeComponent is a contract for all other methods.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.Windows.Forms;
using System.Globalization;
using PowerSTAT.Languages;

namespace PowerSTAT
{
    /// <summary>
    /// Action editor panel whose state lives only in the Text of the ListView subitems; there are
    /// no separate value fields, so everything reads and writes those strings.
    /// </summary>
    public class ActionUISquarewaveVoltammetry : ActionUI
    {
        /// <summary>
        /// Builds the lists, localizes their labels, then overwrites the designer defaults with
        /// values from the PAR file's current section, leaving the defaults for any key that cannot
        /// be read.
        /// </summary>
        public ActionUISquarewaveVoltammetry(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile)
        {
            // Must run first: it creates every ListViewItem that the indexed accesses below depend
            // on.
            InitializeComponent();
            // Runs before loading so the row labels are the localized Strings values that
            // CheckLimits and CanBeNegative later compare against.
            LocalLanguageSupport();

            // Read the file
            CultureInfo culture = Strings.Culture;
            // Conversion from file to values is always in English format
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

            // A failing read leaves the rows after it with their designer defaults, because the
            // catch ends the whole block. The finally clause restores the culture in every case.
            try
            {
                // For BRILAVEL 4000 A the Setup should be single ended 
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    // Electrometer mode is also read from the file further down, and that read
                    // replaces this text whenever the key is present. So this value only remains
                    // if loading stops before that point.
                    InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
                }

                // PS400 does not have 1Mhz mode
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
                {
                    // Changes the PAR file itself, so the bandwidth value read into row 6 below is
                    // already the replacement.
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
                }
                // Endpoint keys are composite, for example the initial-potential label, a comma
                // and the Value label. Because the culture is en-US here, the key names are the
                // English ones that SaveToFile also writes.
                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Value);
                EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus);
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Value);
                EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus);

                // Rows 0 to 4 of ScanProperties are pulse height, step height, frequency, scan
                // rate and total points, in that order.
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.PulseHeightMV);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepHeightMV);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.FrequencyHz);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ScanRateMVS);
                ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);

                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);

                // The inner try keeps a missing key from ending the outer block. Row 1 then keeps
                // its "+/-6V" default and loading continues with row 2. The key is the literal
                // "VoltageRange", matching SaveToFile.
                try
                {
                    // The voltage range key may be missing from the file
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception)
                {
                    // This is required for the case when we are loading a DCCV file to 
                    // SWV form. For DCCV file there will be no Voltage Range key and loading 
                    // of DCCV file will fail if default is not handled 
                }
                // Overwrites the single-ended text forced above whenever the file has this key.
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
                // Same isolation as the voltage range: without the key, row 4 keeps "Auto" and the
                // rows after it still load.
                try
                {
                    // The E2 filter key may be missing from the file
                    InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);

                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

                Compensation.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.UserDefinedOhms);
                Compensation.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.UsePrevious);

                // The base helper fills the two Limits rows; if it throws, the LCI bandwidth row
                // below keeps its default.
                LoadCommonLimits(Limits, PARFile);

                // Read after the common limits, so a missing LCI key costs only this row; every
                // other value is already in place.
                InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);

            }
            catch (System.Exception)
            {
                // if default.par, no fillin needed
            }
            finally
            {
                // Restores the caller's culture even when loading threw, so later Strings lookups
                // are localized again.
                Strings.Culture = culture;
            }

            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);

            // Total points (row 4) is not converted because it is written as an integer.
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
            ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);

            Compensation.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(Compensation.Items[0].SubItems[1].Text);

            // The compensation list starts hidden and is shown only when the loaded iR
            // compensation value is exactly "Enabled".
            if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
            {
                Compensation.Visible = true;
            }

            // Only greys the E2 filter row; its value is still editable and still goes into
            // ActionScript and the file.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
            }

            // Member variables
            ActionId = VersaStatCommonDefinitions.ACTIONID.SQUAREWAVEVOLTAMMETRY;

            // Registers the six lists with the base class's m_capabilities collection in this
            // fixed order.
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(Limits);
            m_capabilities.Add(Compensation);
        }


        /// <summary>
        /// Replaces the designer's English captions with localized Strings. Row 1 of
        /// InstrumentProperties is not relabelled, so it keeps "Voltage Range", the literal that
        /// ListBoxSelChange compares against.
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
            ScanProperties.Items[0].Text = Strings.PulseHeightMV;
            ScanProperties.Items[1].Text = Strings.StepHeightMV;
            ScanProperties.Items[2].Text = Strings.FrequencyHz;
            ScanProperties.Items[3].Text = Strings.ScanRateMVS;
            ScanProperties.Items[4].Text = Strings.TotalPoints;

            InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = Strings.Value;
            InstrumentProperties.Items[0].Text = Strings.CurrentRange;
            InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
            InstrumentProperties.Items[3].Text = Strings.EFilter;
            InstrumentProperties.Items[4].Text = Strings.E2Filter;
            InstrumentProperties.Items[5].Text = Strings.IFilter;
            InstrumentProperties.Items[6].Text = Strings.BandwidthLimit;
            InstrumentProperties.Items[7].Text = Strings.LCIBandwidthLimit;
            InstrumentProperties.Items[8].Text = Strings.IRCompensation;

            CellProperties.Columns[0].Text = Strings.CellProperties;
            CellProperties.Columns[1].Text = Strings.Value;
            CellProperties.Items[0].Text = Strings.LeaveCellON;
            CellProperties.Items[1].Text = Strings.CellToUse;

            Compensation.Columns[0].Text = Strings.Compensation;
            Compensation.Columns[1].Text = Strings.Value;
            Compensation.Items[0].Text = Strings.UserDefinedOhms;
            Compensation.Items[1].Text = Strings.UsePrevious;

            Limits.Columns[0].Text = Strings.Limits;
            Limits.Columns[1].Text = Strings.Direction;
            Limits.Columns[2].Text = Strings.Value;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only on an explicit dispose, then lets the
            // base class release its own resources.
            if (disposing && components != null)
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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Pulse Height (mV)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "25", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Frequency (Hz)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new string[] {
            "Scan Rate (mV/s)",
            "1000"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "202"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem34 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
            System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
            System.Windows.Forms.ListViewItem listViewItem40 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem42 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.Compensation = new System.Windows.Forms.ListView();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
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
            this.SuspendLayout();
            // 
            // Compensation
            // 
            this.Compensation.AutoArrange = false;
            this.Compensation.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader13,
            this.columnHeader15});
            this.Compensation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Compensation.FullRowSelect = true;
            this.Compensation.GridLines = true;
            this.Compensation.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem1.Tag = "0~1";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem2.Tag = "0~2";
            listViewItem2.UseItemStyleForSubItems = false;
            this.Compensation.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.Compensation.Location = new System.Drawing.Point(402, 119);
            this.Compensation.MultiSelect = false;
            this.Compensation.Name = "Compensation";
            this.Compensation.Scrollable = false;
            this.Compensation.Size = new System.Drawing.Size(165, 64);
            this.Compensation.TabIndex = 19;
            this.Compensation.TabStop = false;
            this.Compensation.UseCompatibleStateImageBehavior = false;
            this.Compensation.View = System.Windows.Forms.View.Details;
            this.Compensation.Visible = false;
            this.Compensation.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PFIR_MouseDown);
            this.Compensation.Click += new System.EventHandler(this.PFIR_Click);
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Compensation";
            this.columnHeader13.Width = 107;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Value";
            this.columnHeader15.Width = 58;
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
            listViewItem4.Tag = "2~2~1";
            listViewItem4.UseItemStyleForSubItems = false;
            listViewItem5.Tag = "2~2~1";
            listViewItem5.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem4,
            listViewItem5});
            this.Limits.Location = new System.Drawing.Point(228, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(167, 64);
            this.Limits.TabIndex = 18;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.SelectedIndexChanged += new System.EventHandler(this.Limits_SelectedIndexChanged);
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
            this.columnHeader11.Width = 55;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 47;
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
            listViewItem21.Tag = "0~2";
            listViewItem21.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem7,
            listViewItem9,
            listViewItem11,
            listViewItem13,
            listViewItem15,
            listViewItem17,
            listViewItem19,
            listViewItem21,
            listViewItem23});
            this.InstrumentProperties.Location = new System.Drawing.Point(200, 71);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(195, 181);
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
            this.columnHeader8.Width = 113;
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
            this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ScanProperties.FullRowSelect = true;
            this.ScanProperties.GridLines = true;
            this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem25.Tag = "0~1";
            listViewItem25.UseItemStyleForSubItems = false;
            listViewItem27.Tag = "0~1";
            listViewItem27.UseItemStyleForSubItems = false;
            listViewItem29.Tag = "0~1";
            listViewItem29.UseItemStyleForSubItems = false;
            listViewItem31.Tag = "0~0";
            listViewItem32.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem25,
            listViewItem27,
            listViewItem29,
            listViewItem31,
            listViewItem32});
            this.ScanProperties.Location = new System.Drawing.Point(0, 71);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 112);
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
            this.columnHeader6.Width = 107;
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
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem34.Tag = "0~1~2";
            listViewItem34.UseItemStyleForSubItems = false;
            listViewItem35.Tag = "0~1~2";
            listViewItem35.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem34,
            listViewItem35});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(221, 64);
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
            this.columnHeader3.Width = 87;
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
            listViewItem40.Tag = "0~2";
            listViewItem40.UseItemStyleForSubItems = false;
            listViewItem42.Tag = "0~2";
            listViewItem42.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem40,
            listViewItem42});
            this.CellProperties.Location = new System.Drawing.Point(402, 0);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(165, 64);
            this.CellProperties.TabIndex = 21;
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
            this.columnHeader16.Width = 65;
            // 
            // ActionUISquarewaveVoltammetry
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Compensation);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUISquarewaveVoltammetry";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The Click handlers all forward to the shared base HandleClick, which receives the
        /// clicked list as sender.
        /// </summary>
        private void EndPointProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        /// <summary>
        /// MouseDown fires before Click, so the coordinates stored here belong to the press whose
        /// Click is forwarded next. All six lists write the same two fields.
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

        private void PFIR_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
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
        /// Each list shrinks to the bottom of its last row plus 5 pixels. Lists stacked under
        /// another move to 5 pixels below it: scan under endpoints, instrument under limits,
        /// compensation under cell. Each list must hold at least one row, because the last-row
        /// index would otherwise be -1.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
            ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
            ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);

            Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);

            InstrumentProperties.Location = new Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
            InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);

            CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
            Compensation.Location = new Point(Compensation.Location.X, CellProperties.Bottom + 5);
            Compensation.Size = new Size(Compensation.Width, Compensation.Items[Compensation.Items.Count - 1].Bounds.Bottom + 5);
        }

        public override int[] DefaultGraphTypeIndex()
        {
            // One default graph, index 5; the existing note says Intensity vs Potential.
            return new int[] { 5 }; // Intensity vs Potential
        }

        /// <summary>
        /// Builds one DCPULSE command from the current rows, scaling potentials by the instrument's
        /// applied-voltage factor and polarity multiplier. Parsing uses the current culture and
        /// output uses English separators.
        /// </summary>
        public override string ActionScript
        {
            get
            {
                // Despite its name, this holds the frequency in Hz from row 2, not a period.
                double dSamplePeriod = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text); // Frequency				
                // Millivolts to volts, then scaled. With the defaults (pulse height 25 mV, factor
                // 1, multiplier 1) this gives 0.025.
                double dFwdAmplitude = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier; //Pulse Height in V
                // Half the period. At 100 Hz, 1 / 100 / 2 = 0.005 s; the reverse period below gets
                // the same value.
                double dFwdPeriod = 1 / dSamplePeriod / 2; // Frequency/2  in seconds will get over written for SWV by firmware - kept here for convenience
                // The step height goes into the field named reverse amplitude. 10 mV gives 0.01 V
                // with unit scaling.
                double dRevAmplitude = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier; //Step Height in V
                double dRevPeriod = 1 / dSamplePeriod / 2; // Frequency/2 in seconds
                // Endpoint potentials are already in volts, so only the scale factor and polarity
                // multiplier are applied.
                double dStartPotential = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier; // Initial V
                double dEndPotential = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier; // Final V

                // The pulse field becomes twice the pulse height with its sign flipped: 0.025
                // becomes -0.05.
                dFwdAmplitude = dFwdAmplitude * -2;
                // Both endpoints shift by one pulse height in the scan direction. With the
                // defaults (0 V to -1 V, descending) this gives start -0.025 and end -1.025. An
                // ascending scan from 0 V to 1 V instead gives +0.025 and 1.025.
                if (dStartPotential > dEndPotential)
                {
                    dStartPotential = dStartPotential + dFwdAmplitude / 2;
                    dEndPotential = dEndPotential + dFwdAmplitude / 2;
                }
                else
                {
                    dStartPotential = dStartPotential - dFwdAmplitude / 2;
                    dEndPotential = dEndPotential - dFwdAmplitude / 2;
                }

                // Field order: start, start reference, end, end reference, step height, step
                // width, pulse height, pulse width, quiet time, sample mode, mode, two limits,
                // instrument settings, compensation, cell settings, bandwidths and voltage range.
                string strTemp = "";

                strTemp += "DCPULSE(";
                // double.ToString uses the current culture, so the separator is converted back to
                // English before it joins the comma-separated command.
                strTemp = strTemp + ConvertNDStoEnglishCulture(dStartPotential.ToString()) + ",";
                // Initial Voltage Setting	
                strTemp = strTemp + EndPointProperties.Items[0].SubItems[2].Text + ",";
                // Initial Voltage Setting
                strTemp = strTemp + ConvertNDStoEnglishCulture(dEndPotential.ToString()) + ",";
                // Final Voltage Setting	
                strTemp = strTemp + EndPointProperties.Items[1].SubItems[2].Text + ",";
                // Final Voltage Setting
                strTemp = strTemp + ConvertNDStoEnglishCulture(dRevAmplitude.ToString()) + ",";
                // Step Height
                strTemp = strTemp + ConvertNDStoEnglishCulture(dRevPeriod.ToString()) + ",";
                // Step Width
                strTemp = strTemp + ConvertNDStoEnglishCulture(dFwdAmplitude.ToString()) + ",";
                // Height
                strTemp = strTemp + ConvertNDStoEnglishCulture(dFwdPeriod.ToString()) + ",";
                // Width
                strTemp += "0,";
                // Quiet time
                strTemp += "4/4,";
                // Sample mode = 4/4
                strTemp += "PSTAT,";
                //  Mode
                strTemp = strTemp + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                // Current Limit 1 - Measurement type
                strTemp = strTemp + Limits.Items[0].SubItems[1].Text + ",";
                //  Limit 1 Direction
                strTemp = strTemp + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                //  Limit 1 value
                strTemp = strTemp + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                // Potential Limit 2 Measurement type
                strTemp = strTemp + Limits.Items[1].SubItems[1].Text + ",";
                //  Limit 2 Direction
                strTemp = strTemp + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                //  Limit 2 value
                strTemp = strTemp + InstrumentProperties.Items[0].SubItems[1].Text + ",";
                //  Current Range
                strTemp = strTemp + InstrumentProperties.Items[2].SubItems[1].Text + ",";
                // Electrometer mode
                strTemp = strTemp + InstrumentProperties.Items[3].SubItems[1].Text + ",";
                // E Filter
                strTemp = strTemp + InstrumentProperties.Items[4].SubItems[1].Text + ",";
                // E2 Filter
                strTemp = strTemp + InstrumentProperties.Items[5].SubItems[1].Text + ",";
                // I Filter
                strTemp = strTemp + InstrumentProperties.Items[8].SubItems[1].Text + ",";
                //  iR Compensation Enabled?
                strTemp = strTemp + ConvertNDStoEnglishCulture(Compensation.Items[0].SubItems[1].Text) + ",";
                //  iR Compensation User Defined (ohms)
                strTemp = strTemp + Compensation.Items[1].SubItems[1].Text + ",";
                //  iR Compensation Use Previous
                strTemp = strTemp + CellProperties.Items[1].SubItems[1].Text + ",";
                // Cell to use
                strTemp = strTemp + CellProperties.Items[0].SubItems[1].Text + ",";
                //  Leave Cell On
                strTemp = strTemp + InstrumentProperties.Items[6].SubItems[1].Text + ",";
                // BW Limit
                strTemp = strTemp + InstrumentProperties.Items[7].SubItems[1].Text + ",";
                // LCI BW Limit
                strTemp = strTemp + InstrumentProperties.Items[1].SubItems[1].Text + ",";
                // The fixed "Fast" closes the command after the voltage range field.
                strTemp += "Fast)"; // Voltage Range, FE mode
                return strTemp;
            }
        }

        /// <summary>
        /// Write-only: the panel is enabled only when acquisition has finished and
        /// Administration.CanModifyProperties() allows edits; in every other case it is disabled.
        /// </summary>
        public override bool AcqInProgress
        {
            set
            {
                if (!value && Administration.CanModifyProperties())
                {	// if we are done acquiring we can enable the list
                    this.Enabled = true;
                }
                else
                {	// otherwise the list stays disabled
                    this.Enabled = false;
                }
            }
        }

        #region "control methods"
        /// <summary>
        /// Reacts to a value picked from the drop-down list box for the property named by
        /// strProperty, whose new text is lb.Text. The iR compensation check stands alone; the
        /// other three branches form one else-if chain.
        /// </summary>
        protected override void ListBoxSelChange(string strProperty, ListBox lb)
        {
            // Shows or hides the compensation list to match the iR choice, as the constructor does
            // on load.
            if (strProperty == Strings.IRCompensation)
            {
                string strValue = lb.Text;

                if (strValue == "Enabled")
                {
                    Compensation.Visible = true;
                }
                else
                {
                    Compensation.Visible = false;
                }
            }

            if (strProperty == Strings.CurrentRange)
            {
                // The instrument name comes from InstrumentLimts, the same name test the
                // constructor uses.
                string strValue = lb.Text;

                // On the BRILAVEL4000 the three highest current ranges force differential
                // electrometer mode and grey it out. Lower ranges only restore the colour and keep
                // the chosen mode.
                if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
                {
                    if (strValue == "200mA" || strValue == "2A" || strValue == "20A")
                    {
                        InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
                        // Greys the whole row as a sign that the mode was set for the user.
                        InstrumentProperties.Items[2].ForeColor = Color.DimGray;
                    }
                    else
                    {
                        // Only the colour is restored; the electrometer mode text is kept.
                        InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
                    }
                }
            }
            else if (strProperty == "Voltage Range")
            {
                // set VoltageRange for this action
                VoltageRange = lb.Text;

                // verify that our initial and final potentials are not outside the new range
                double dTemp = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                // Once VoltageRange is set, each endpoint is clamped to the window for its
                // reference. "vs Ref" uses the range-specific limits and any other reference uses
                // the highest-range limits. For example, with a maximum of 6, a value of 7.5
                // becomes "6".
                string strRel = EndPointProperties.Items[0].SubItems[2].Text;
                double dMaxAppPot = (strRel == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential);
                double dMinAppPot = (strRel == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential);

                if (dTemp > dMaxAppPot)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dMaxAppPot.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if (dTemp < dMinAppPot)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dMinAppPot.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                // The same clamp for the final potential, using its own reference column.
                dTemp = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
                strRel = EndPointProperties.Items[1].SubItems[2].Text;
                dMaxAppPot = (strRel == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential);
                dMinAppPot = (strRel == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential);

                if (dTemp > dMaxAppPot)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dMaxAppPot.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if (dTemp < dMinAppPot)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dMinAppPot.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                // verify that our Pulse Height and Step Heights are not outside the new range
                dTemp = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                // Heights are in mV but the limits are in volts, hence the /1000. For example, 25
                // mV is 0.025 V; the clamped value is written back in mV with the current
                // culture's format.
                if ((dTemp / 1000) < MinAppliedPotential)
                {
                    ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential * 1000).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if ((dTemp / 1000) > MaxAppliedPotential)
                {
                    ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential * 1000).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                // Step height gets the same clamp as pulse height.
                dTemp = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
                if ((dTemp / 1000) < MinAppliedPotential)
                {
                    ScanProperties.Items[1].SubItems[1].Text = (MinAppliedPotential * 1000).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if ((dTemp / 1000) > MaxAppliedPotential)
                {
                    ScanProperties.Items[1].SubItems[1].Text = (MaxAppliedPotential * 1000).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
            }
            else if (strProperty == Strings.InitialPotentialV || strProperty == Strings.FinalPotentialV)
            {
                // Here lb.Text is the newly chosen reference, not a number. The row's value is
                // kept and clamped to that reference's window.
                string strRel = lb.Text;
                double dMaxAppPot = (strRel == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential);
                double dMinAppPot = (strRel == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential);

                ListViewItem lvi = null;

                if (strProperty == Strings.InitialPotentialV)
                {
                    lvi = EndPointProperties.Items[0];
                }
                else if (strProperty == Strings.FinalPotentialV)
                {
                    lvi = EndPointProperties.Items[1];
                }

                // This null check only matters if neither label matched; the outer condition
                // already ensures one of them did.
                if (lvi != null)
                {
                    double dTemp = Convert.ToDouble(lvi.SubItems[1].Text);

                    if (dTemp > dMaxAppPot)
                    {
                        lvi.SubItems[1].Text = dMaxAppPot.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                    if (dTemp < dMinAppPot)
                    {
                        lvi.SubItems[1].Text = dMinAppPot.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Non-advanced mode hides the instrument, limits, cell and compensation lists. Turning it
        /// back on shows compensation only when iR compensation is "Enabled".
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            if (bEnable)
            {
                InstrumentProperties.Visible = true;
                Limits.Visible = true;
                CellProperties.Visible = true;

                if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
                {
                    Compensation.Visible = true;
                }
            }
            else
            {
                InstrumentProperties.Visible = false;
                Limits.Visible = false;
                CellProperties.Visible = false;
                Compensation.Visible = false;
            }
        }

        /// <summary>
        /// Rows whose label matches one of these four localized names reject negative entries; all
        /// other rows accept them.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if (lviSelectedItem.Text == Strings.PulseHeightMV ||
                lviSelectedItem.Text == Strings.PulseWidthS ||
                lviSelectedItem.Text == Strings.StepHeightMV ||
                lviSelectedItem.Text == Strings.StepWidthS)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recalculates the two read-only scan rows from the endpoints, the step height and the
        /// frequency.
        /// </summary>
        void MakeAnyCalculations()
        {
            // total scan Points: initial vs final potential / step height
            double endValue = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
            double finalValue = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
            // Absolute span between the two endpoints in volts, the same whichever is larger: 0
            // and -1 give 1.
            double potentialWindow = Math.Abs(Math.Max(endValue, finalValue) - Math.Min(endValue, finalValue));
            double Frequency = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text); // Measurement frequency
            double dSamplePeriod = 1 / Frequency;  // Samplng

            double stepHeight = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            // Scan rate in mV/s is step height times frequency: 10 mV at 100 Hz gives 1000, the
            // designer default. It is formatted with the current culture.
            ScanProperties.Items[3].SubItems[1].Text = Convert.ToDouble(stepHeight / dSamplePeriod).ToString();
            // Steps over the window, rounded to nearest, then doubled plus 2. For example, 1 /
            // 0.01 = 100, then 100 * 2 + 2 = 202, the designer default. A zero step height makes
            // the division infinite before the int conversion.
            ScanProperties.Items[4].SubItems[1].Text = Convert.ToInt32(((int)((potentialWindow) / (Math.Abs(stepHeight) / 1000) + 0.5)) * 2 + 2).ToString();
        }
        
        /// <summary>
        /// Runs when an edit ends: it clamps the new value and writes the clamped text into a fixed
        /// scan row. The format shows up to nine decimals with no trailing zeros.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double Value = Convert.ToDouble(strNewValue);

            if (lviSelectedItem.Text == Strings.PulseWidthS)
            {
                // When the row label matches the pulse-width name, a value below
                // InstrumentLimts.MinStepWidth is raised to that minimum and written into scan row
                // 0.
                if (Value < InstrumentLimts.MinStepWidth)
                {
                    Value = InstrumentLimts.MinStepWidth;
                    ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
                }
            }
            if (lviSelectedItem.Text == Strings.StepWidthS)
            {
                if (Value < InstrumentLimts.MinStepWidth)
                {
                    Value = InstrumentLimts.MinStepWidth;
                    ScanProperties.Items[1].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
                }
            }

            // Frequency is held between 0.001 Hz and 10000 Hz. For example, 20000 becomes "10000"
            // and 0.0001 becomes "0.001".
            if (lviSelectedItem.Text == Strings.FrequencyHz)
            {
                if (Value > 10000)
                {
                    Value = 10000;
                    ScanProperties.Items[2].SubItems[1].Text = Value.ToString("0.#########");
                }
                if (Value < 0.001)
                {
                    Value = 0.001;
                    ScanProperties.Items[2].SubItems[1].Text = Value.ToString("0.#########");
                }
            }

        }
        /// <summary>
        /// Returning false rejects the new value. A parse failure or any other exception lands in
        /// the empty catch, which accepts the value.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dValue = Convert.ToDouble(strNewValue);

                if (lviSelectedItem.Text == Strings.InitialPotentialV || lviSelectedItem.Text == Strings.FinalPotentialV)
                {
                    // The endpoint window depends on the row's reference column, the same rule
                    // used when the voltage range changes.
                    string strRef = lviSelectedItem.SubItems[2].Text;
                    double maxAppPot = (strRef == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential);
                    double minAppPot = (strRef == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential);

                    if (dValue > maxAppPot || dValue < minAppPot)
                    {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Strings.PulseHeightMV)
                {
                    // Pulse height must lie between 0 mV and MaxAppliedPotential in mV; unlike the
                    // voltage-range clamp, the lower bound is zero, not the minimum potential.
                    if (dValue > MaxAppliedPotential * 1000 || dValue < 0)
                    {
                        return false;
                    }
                }
                if (lviSelectedItem.Text == Strings.StepHeightMV)
                {
                    if (dValue > MaxAppliedPotential * 1000 || dValue < 0)
                    {
                        return false;
                    }
                }

                // Recalculates only after every check passed. It reads the texts already in the
                // lists, not strNewValue.
                MakeAnyCalculations();
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Fills the drop-down with choices for the clicked cell. The list is found by its Name
        /// string from InitializeComponent, and the cell by row index or by the base field
        /// m_iSelSubItemIndex.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name == "EndPointProperties")
            {
                // Only the reference column (subitem 2) of an endpoint row gets choices; the value
                // column gets none here.
                if (m_iSelSubItemIndex == 2)
                {
                    lb.Items.Add("vs Ref");
                    lb.Items.Add("vs OC");
                    lb.Items.Add("vs Previous");
                }
            }
            else if (lv.Name == "ScanProperties")
            {
            }
            else if (lv.Name == "InstrumentProperties")
            {
                {
                    int nItemIndex = lvi.Index;
                    // The cases follow the InstrumentProperties row order given in the
                    // constructor; the three filter rows share one list.
                    switch (nItemIndex)
                    {
                        default:
                            break;
                        case 0:
                            foreach (string CurrentRange in InstrumentLimts.CurrentRanges)
                            {
                                lb.Items.Add(CurrentRange);
                            }
                            break;
                        case 1:
                            foreach (string VoltageRange in InstrumentLimts.VoltageRanges)
                            {
                                lb.Items.Add(VoltageRange);
                            }
                            break;
                        case 2:
                            foreach (string Mode in InstrumentLimts.Electrometer)
                            {
                                lb.Items.Add(Mode);
                            }
                            break;
                        case 3:
                        case 4:
                        case 5:
                            foreach (string Filter in InstrumentLimts.Filters)
                            {
                                lb.Items.Add(Filter);
                            }
                            break;
                        case 6:
                            foreach (string sBandwidth in InstrumentLimts.BandwidthLimits)
                            {
                                lb.Items.Add(sBandwidth);
                            }
                            break;
                        case 7:
                            foreach (string sLCIBandwidth in InstrumentLimts.LCIBandwidthLimits)
                            {
                                lb.Items.Add(sLCIBandwidth);
                            }
                            break;
                        case 8:
                            // Exactly these two strings; the constructor, Advanced and
                            // ListBoxSelChange compare against "Enabled".
                            lb.Items.Add("Enabled");
                            lb.Items.Add("Disabled");
                            break;
                    }
                }
            }
            else if (lv.Name == "Limits")
            {
                {
                    // Choices depend on the column: 0 gives the measurement type, 1 the direction,
                    // and the value column (2) has no list.
                    int nSubItemIndex = m_iSelSubItemIndex;
                    switch (nSubItemIndex)
                    {
                        default:
                            break;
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
            }
            else if (lv.Name == "Compensation")
            {
                {
                    // Only the Use Previous row, value column, has a Yes/No choice.
                    if (lvi.Index == 1)
                    {
                        switch (m_iSelSubItemIndex)
                        {
                            case 1:
                                lb.Items.Add("No");
                                lb.Items.Add("Yes");
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            else if (lv.Name == "CellProperties")
            {
                {
                    switch (lvi.Index)
                    {
                        case 0:
                            lb.Items.Add("No");
                            lb.Items.Add("Yes");
                            break;
                        case 1:
                            lb.Items.Add("External");
                            // "Internal" is offered only when the limits report an internal cell.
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
        }

        public override string ActionName
        {
            get
            {
                // This name is written as the section's Name key and heads the GetParameters text.
                return "Square Wave Voltammetry";
            }
        }

        /// <summary>
        /// Writes every row into section "Action" plus iIndex, using the same keys the constructor
        /// reads.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            try
            {
                // If selecting the section throws, the catch adds the section and then selects it.
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (System.Exception)
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            // This action always records a single segment.
            PARFile.SetKeyValue("Segments", "1");

            // Write
            CultureInfo culture = Strings.Culture;
            // Conversion from value to file is always done in the English format
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

            // Keys are built while the culture is en-US so their names match the ones the
            // constructor reads. Numbers are converted to English separators first.
            PARFile.SetKeyValue(
                Strings.InitialPotentialV + "," + Strings.Value,
                ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
            PARFile.SetKeyValue(
                Strings.FinalPotentialV + "," + Strings.Value,
                ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
            PARFile.SetKeyValue(Strings.PulseHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.FrequencyHz, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
            // Total points is an integer from MakeAnyCalculations, so it is written without
            // separator conversion.
            PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            // Literal key, the same one the constructor reads with its own try/catch.
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IRCompensation, InstrumentProperties.Items[8].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.UserDefinedOhms, ConvertNDStoEnglishCulture(Compensation.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.UsePrevious, Compensation.Items[1].SubItems[1].Text);
            // The base helper writes the Limits rows.
            SaveCommonLimits(Limits, PARFile);

            // Restores the caller's culture so later Strings lookups are localized again.
            Strings.Culture = culture;
        }
        #endregion

        /// <summary>
        /// Returns a text summary that starts with the action name. Endpoint rows show as "label =
        /// value reference", and each other list is formatted by the base GetCommonParameters.
        /// </summary>
        public override string GetParameters()
        {
            string parameters = ActionName + ":\n";
            foreach (ListViewItem lvi in EndPointProperties.Items)
            {
                parameters += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
            }
            parameters += GetCommonParameters(ScanProperties);
            parameters += GetCommonParameters(InstrumentProperties);
            parameters += GetCommonParameters(Compensation);
            parameters += GetCommonParameters(CellProperties);
            parameters += GetCommonParameters(Limits);
            return parameters;
        }


        public override void UpdateProperties()
        {
            // Colours are reset first, so a grey from an earlier call is removed unless a
            // condition below applies again.
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
            InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;

            // With booster information present, current range is forced to the first entry of
            // InstrumentLimts.CurrentRanges and electrometer mode to "Differential", and both rows
            // are greyed.
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;

                InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[2].ForeColor = Color.DimGray;
            }
            // With only one electrometer mode available, that mode is used and shown greyed,
            // replacing any value set above.
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[2].ForeColor = Color.DimGray;
            }
            // With no voltage ranges available, the whole row and its value are greyed; otherwise
            // both are reset to the normal text colour.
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
        }
        #region "Member Variables"
        /// <summary>
        /// Row 0 is the user-defined ohms and row 1 is use previous. The list is hidden unless iR
        /// compensation is "Enabled".
        /// </summary>
        private System.Windows.Forms.ListView Compensation;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        /// <summary>
        /// Two limit rows with columns measurement type, direction and value; ActionScript and the
        /// list-box choices read them by these indices.
        /// </summary>
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ListView InstrumentProperties;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        /// <summary>
        /// Rows 3 (scan rate) and 4 (total points) are drawn grey and are rewritten by
        /// MakeAnyCalculations.
        /// </summary>
        private System.Windows.Forms.ListView ScanProperties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        /// <summary>
        /// Row 0 is initial and row 1 is final; column 1 holds the potential and column 2 the
        /// reference.
        /// </summary>
        private System.Windows.Forms.ListView EndPointProperties;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        /// <summary>
        /// Row 0 is leave cell on and row 1 is cell to use.
        /// </summary>
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        /// <summary>
        /// Attached to the Limits list's SelectedIndexChanged in InitializeComponent; its body is
        /// empty, so selection changes there have no effect.
        /// </summary>
        private void Limits_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
