/*
 * Provides the editable property panel for a constant-power step. Five list views hold the
 * settings: power, direction and current limit; scan timing; instrument settings; cell options;
 * and two stop limits. Code throughout reads and writes each row by its fixed index. The
 * constructor fills the rows from a parameter-file section with the string culture forced to
 * en-US, then converts the numeric cells to the current culture for display, and SaveToFile
 * reverses this. The base class drives editing through the overrides here, which fill drop-down
 * lists, vet and clamp values, and recompute point counts. ActionScript turns the rows into one
 * positional script call in SI units.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PowerSTAT.Languages;
using VersaStatLimits;

namespace PowerSTAT
{
    /// <summary>
    /// Summary description for ActionUIConstantPower.
    /// </summary>
    public class ActionUIConstantPower : ActionUI
    {
        /// <summary>
        /// Rows by index: 0 time per point, 1 duration, 2 delta resolution, 3 delta E in mV, 4
        /// delta Q, 5 min total points, 6 max total points. Rows 1 and 4 carry their unit in the
        /// label, and the unit helpers compare against that label.
        /// </summary>
        private System.Windows.Forms.ListView ScanProperties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        /// <summary>
        /// Rows by index: 0 power, 1 direction (Charging or Discharging), 2 current limit. The
        /// labels of rows 0 and 2 carry the unit, for example "Power (mW)" or "Limit |I| (uA)", and
        /// the Get/Set unit helpers branch on that exact text.
        /// </summary>
        private System.Windows.Forms.ListView EndPointProperties;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        /// <summary>
        /// Two limit rows, each with three columns: condition, comparison direction and value.
        /// Column 0 text such as "Charge(mC)" or "Capacity(mAh)" decides the unit conversion in
        /// ActionScript.
        /// </summary>
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        /// <summary>
        /// Row 0 is Leave Cell ON and row 1 is Cell to Use; both values pass as text straight into
        /// the file and the script call.
        /// </summary>
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ListView InstrumentProperties;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        /// <summary>
        /// Designer container; InitializeComponent never assigns it here, so it stays null and
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Fills the panel from the current section of PARFile. The limits and device give
        /// per-model defaults and options, and strParentNode is kept by the base class for
        /// SaveToFile.
        /// </summary>
        public ActionUIConstantPower(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Runs before the culture switch below, so column headings and fixed row labels come
            // out in the user's interface language.
            LocalLanguageSupport();

            //Set a flag to load the controls for the Italian, because the method used (very similar to VBScript file
            //loading) does not deal well with the , vs . issue used in IT and US/UK cultures
            //Chnage the culture here to be the default US one for loading these limits
            System.Globalization.CultureInfo bak = Strings.Culture; //This gives the last culture of the program at this point

            //These sections *are* culture sensitive, so must be loaded with the defautl culture which is the english values system
            Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            try
            {
                // These are defaults for PMC200 hardware. The file's filter reads further down are
                // skipped for it, as it offers only its default filter; the bandwidth value read
                // from the file replaces its default.
                if (m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
                }

                // When the limits name contains the checked model text, the electrometer shows
                // Single Ended by default. A stored "1MHz" bandwidth is also rewritten in the file
                // itself, so the bandwidth read further down picks up "High Speed".
                if (limits.Name.Contains("BRILAVEL4000"))
                    InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
                // Replace 1MHZ by High Speed to be compatible with BRILAVEL 4000
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");

                // Power, current limit and duration are stored under a key that includes the unit.
                // Each candidate unit label is tried as a key in turn, and the first one that
                // reads without throwing sets both the value and the row label. If none match, the
                // designer value and label stay.
                foreach (string units in InstrumentLimts.PowerUnits)
                {
                    try
                    {
                        EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(units);
                        EndPointProperties.Items[0].SubItems[0].Text = units;
                        break;
                    }
                    catch (Exception) { }
                }  
                // Direction is stored under the Strings.Current key, which resolves in en-US here
                // because of the culture switch above.
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.Current);
                foreach (string units in InstrumentLimts.CurrentLimitUnits)
                {
                    try
                    {
                        EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(units);
                        EndPointProperties.Items[2].SubItems[0].Text = units;
                        break;
                    }
                    catch (Exception) { }
                }
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
                foreach (string units in InstrumentLimts.DurationUnits)
                {
                    try
                    {
                        ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(units);
                        ScanProperties.Items[1].SubItems[0].Text = units;
                        break;
                    }
                    catch (Exception) { }
                }
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.DeltaResolution);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.DeltaE_mV);
                // Tries the mC key first and falls back to mAh. If the mAh read also throws, the
                // exception reaches the outer catch and all later reads are skipped.
                string strUnits = "Delta Q (mC)";
                try
                {
                    ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(strUnits);
                }
                catch (Exception)
                {
                    strUnits = "Delta Q (mAh)";
                    ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(strUnits);
                }
                // The row label records which unit was found, so the later Delta Q maths and the
                // Limits drop-down follow it.
                ScanProperties.Items[4].Text = strUnits;
                ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.MinTotalPoints);
                ScanProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.MaxTotalPoints);

                // Voltage range uses a literal key rather than a localised one and is optional; on
                // failure the designer default "+/-6V" stays.
                try
                {
                    InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception) { }

                InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
                // The three filter reads are skipped on the flagged model, which keeps the
                // defaults set above; the bandwidth read below still runs for it.
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch (Exception) { }
                InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
                }
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
                // LCI Bandwidth Limit is optional as well (older files lack it).
                try
                {
                    InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
                }
                catch (Exception) { }
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

                // The base helper loads the two stop-limit rows from the same section, still under
                // the en-US string culture.
                LoadCommonLimits(Limits, PARFile);

            }
            catch (Exception)
            {
                //This is thrown when (for example) 'Filter' has been used (no sub-setting on this yet
            }
            // Runs whether or not the reads above threw, so the shared Strings culture always
            // returns to its earlier value.
            Strings.Culture = bak; //Reset culture to that at test load time

            //Convert all cell text from culture independant value to localise values
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
            ScanProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[4].SubItems[1].Text);

            // Without 6-wire measurement the E2 filter row is shown greyed; its value is still
            // saved and still sent in the script.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
            }

            // Registers the five lists with the base class. The base-class helpers work from this
            // registered list rather than from the fields directly.
            ActionId = VersaStatCommonDefinitions.ACTIONID.CONSTANTPOWER;
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(Limits);
            m_capabilities.Add(InstrumentProperties);
        }

        /// <summary>
        /// Initialization of static language dependant strings (not culture sensitive)
        /// </summary>
        private void LocalLanguageSupport()
        {
            // Only headings and fixed labels are set here; the unit-bearing labels of power,
            // current limit, duration and Delta Q are left for the constructor to set from the
            // file.
            Limits.Columns[0].Text = Strings.Limits;
            Limits.Columns[1].Text = Strings.Direction;
            Limits.Columns[2].Text = Strings.Value;
            EndPointProperties.Columns[0].Text = Strings.StepProperties;
            EndPointProperties.Columns[1].Text = Strings.Value;
            EndPointProperties.Items[1].Text = Strings.Current;
            ScanProperties.Columns[0].Text = Strings.ScanProperties;
            ScanProperties.Columns[1].Text = Strings.Value;
            ScanProperties.Items[0].Text = Strings.TimePerPointS;
            ScanProperties.Items[2].Text = Strings.DeltaResolution;
            ScanProperties.Items[3].Text = Strings.DeltaE_mV;
            ScanProperties.Items[5].Text = Strings.MinTotalPoints;
            ScanProperties.Items[6].Text = Strings.MaxTotalPoints;
            InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = Strings.Value;
            InstrumentProperties.Items[1].Text = Strings.AcquisitionMode;
            InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
            InstrumentProperties.Items[3].Text = Strings.EFilter;
            InstrumentProperties.Items[4].Text = Strings.E2Filter;
            InstrumentProperties.Items[5].Text = Strings.IFilter;
            InstrumentProperties.Items[6].Text = Strings.BandwidthLimit;
            InstrumentProperties.Items[7].Text = Strings.LCIBandwidthLimit;
            CellProperties.Columns[0].Text = Strings.CellProperties;
            CellProperties.Columns[1].Text = Strings.Value;
            CellProperties.Items[0].Text = Strings.LeaveCellON;
            CellProperties.Items[1].Text = Strings.CellToUse;

        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed container is disposed here; the list views belong to Controls and
            // the base Dispose handles them.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Resolution"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta E (mV)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Q (mAh)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
            "Min. Total Points",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
            "Max Total Points",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Power (W)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Discharging", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Limit |I| (mA)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "20", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Differential", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.ScanProperties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.EndPointProperties = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.Limits = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.InstrumentProperties = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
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
            listViewItem1.Tag = "0~1";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem2.Tag = "2~1";
            listViewItem2.UseItemStyleForSubItems = false;
            listViewItem3.Tag = "0~1";
            listViewItem3.UseItemStyleForSubItems = false;
            listViewItem4.Tag = "0~1";
            listViewItem4.UseItemStyleForSubItems = false;
            listViewItem5.Tag = "2~1";
            listViewItem5.UseItemStyleForSubItems = false;
            listViewItem6.Tag = "0~0";
            listViewItem7.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7});
            this.ScanProperties.Location = new System.Drawing.Point(0, 87);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 165);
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
            this.columnHeader7.Width = 86;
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
            listViewItem8.Tag = "2~1";
            listViewItem8.UseItemStyleForSubItems = false;
            listViewItem9.Tag = "0~2";
            listViewItem9.UseItemStyleForSubItems = false;
            listViewItem10.Tag = "2~1";
            listViewItem10.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem8,
            listViewItem9,
            listViewItem10});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(192, 81);
            this.EndPointProperties.TabIndex = 19;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Step Properties";
            this.columnHeader1.Width = 91;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 102;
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
            listViewItem11.Tag = "2~2~1";
            listViewItem11.UseItemStyleForSubItems = false;
            listViewItem12.Tag = "2~2~1";
            listViewItem12.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem11,
            listViewItem12});
            this.Limits.Location = new System.Drawing.Point(198, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(196, 81);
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
            this.columnHeader10.Width = 78;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 65;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 51;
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
            listViewItem14.Tag = "0~2";
            listViewItem14.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem13,
            listViewItem14});
            this.CellProperties.Location = new System.Drawing.Point(400, 0);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 81);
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
            this.columnHeader14.Width = 99;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 67;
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
            listViewItem16.Tag = "0~2";
            listViewItem16.UseItemStyleForSubItems = false;
            listViewItem17.Tag = "0~2";
            listViewItem17.UseItemStyleForSubItems = false;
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
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18,
            listViewItem19,
            listViewItem20,
            listViewItem21,
            listViewItem22});
            this.InstrumentProperties.Location = new System.Drawing.Point(198, 87);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(196, 165);
            this.InstrumentProperties.TabIndex = 23;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = System.Windows.Forms.View.Details;
            this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
            this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 120;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 76;
            // 
            // ActionUIConstantPower
            // 
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Controls.Add(this.Limits);
            this.Name = "ActionUIConstantPower";
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Each list's MouseDown stores the press point in the shared m_iX and m_iY fields, and its
        /// Click then calls the base HandleClick. Those fields therefore hold the position of the
        /// press that caused the click.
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
        private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void ScanProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }
        private void InstrumentProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }
        private void InstrumentProperties_MouseDown(object sender, MouseEventArgs e)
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
        /// Sets every list's height to its last row's bottom edge plus 5 pixels, and the order of
        /// steps matters. The step list is sized first, and Limits and Cell take its height so the
        /// top row of three lists lines up. Instrument is then placed under Limits and sized to its
        /// own rows. Scan goes under the step list and copies Instrument's height, so the two lower
        /// lists match.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
            Limits.Size = new Size(Limits.Width, EndPointProperties.Height);
            InstrumentProperties.Location = new Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
            InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
            ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
            ScanProperties.Size = new Size(ScanProperties.Width, InstrumentProperties.Height);
            CellProperties.Size = new Size(CellProperties.Width, EndPointProperties.Height);
        }
        /// <summary>
        /// Two default graph kinds for this step: applied current, and charge against potential for
        /// the first cycle.
        /// </summary>
        public override int[] DefaultGraphTypeIndex()
        {
            int[] iArray = { (int)ActionGraphID.Iapp, (int)ActionGraphID.QvsVFirstCycleOnly };
            return iArray;
        }

        /// <summary>
        /// Picks a current range name for a requested current in amps. With a single range, that
        /// range is returned at once. Otherwise it walks CurrentRangeValues from the largest value
        /// and moves one name down CurrentRanges each time the absolute current is still below the
        /// value, stopping at the first value it is not below. For example, with values {1, 0.1,
        /// 0.01} and a request of 0.05, it picks names 1 and then 2, stops at 0.01, and returns
        /// name 2.
        /// </summary>
        public override string DetermineCurrentRange(string strRequested)
        {
            if (InstrumentLimts.CurrentRanges.Length == 1)
                return InstrumentLimts.CurrentRanges[0];

            double dCurrent = Math.Abs(Convert.ToDouble(strRequested));
            // Index 1 is the starting choice, which is also the result when the current is not
            // below the first value.
            string strCurrentRange = InstrumentLimts.CurrentRanges[1];
            int iRanges = 1;
            foreach (double dRange in InstrumentLimts.CurrentRangeValues)
            {
                if (dCurrent < dRange)
                    strCurrentRange = InstrumentLimts.CurrentRanges[iRanges];
                else
                    break;
                iRanges++;
            }

            return strCurrentRange;
        }

        #region Virtual Function Overrides
        //Culture independant shared functions as overrides of parent class
        public override string ActionScript
        {
            // Builds the script call as comma-separated positional arguments, so their order must
            // match what the script expects. Numbers are converted to SI units and then to English
            // decimal format, and literal arguments fill the slots this step does not use.
            get
            {
                string strActionCall = "";
                strActionCall += "EDCStat(";
                strActionCall += "GSTAT,";  // operational mode
                strActionCall += "0,";      // reference - delete in edcstat
                strActionCall += "vs Ref,"; // units
                strActionCall += "0,";      // IR compensation - delete in edcstat
                strActionCall += "NONE,";   // IR compensator - delete in edcstat
                strActionCall += ConvertNDStoEnglishCulture(GetPowerInWatts().ToString()) + ",";       // dApp
                // Direction is passed as shown, for example Discharging.
                strActionCall += EndPointProperties.Items[1].SubItems[1].Text + ",";     // Direction
                double dCurrentLimitInAmps = GetCurrentLimitInAmps();
                // The current limit in amps is divided by the instrument's applied-current scale
                // factor before being sent.
                strActionCall += ConvertNDStoEnglishCulture((dCurrentLimitInAmps / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";       // dFixedCurrrentLimt
                strActionCall += "0,"; // Eend
                strActionCall += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";      // collection period
                strActionCall += "0,";   // Revert delta E mode
                strActionCall += ConvertNDStoEnglishCulture(GetDurationInSeconds().ToString() ) + ",";     // requested period
                strActionCall += ScanProperties.Items[2].SubItems[1].Text + ",";    // Delta Resolution - steps per trace
                // Delta E is kept in mV in the list and sent in volts: 10 mV becomes 0.01.
                double deltaE = (Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text) / 1000.0);
                strActionCall += ConvertNDStoEnglishCulture(deltaE.ToString()) + ",";    // step width
                strActionCall += "0,";     // dEnd minimum change to trigger a new record
                // Delta Q in mC becomes coulombs, and in mAh it becomes amp-seconds: 5 mAh gives
                // 0.005 and then 18.
                double deltaQInAmpsSec = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text) / 1000.0;
                if (ScanProperties.Items[4].Text == "Delta Q (mAh)") deltaQInAmpsSec = deltaQInAmpsSec * 3600;  //mAh to amp/sec
                strActionCall += ConvertNDStoEnglishCulture(deltaQInAmpsSec.ToString()) + ",";    // Delta Q 
                // The range comes from the current limit, not from the power, so a larger limit
                // can select a wider range.
                strActionCall += DetermineCurrentRange(GetCurrentLimitInAmps().ToString()) + ",";    // Current range
                // The list offers "Auto", which is sent to the script as AVERAGE; the other modes
                // pass through as shown.
                if (InstrumentProperties.Items[1].SubItems[1].Text == "Auto")
                    strActionCall += "AVERAGE,";
                else
                    strActionCall += InstrumentProperties.Items[1].SubItems[1].Text + ",";    // Acquisition Mode
                strActionCall += InstrumentProperties.Items[2].SubItems[1].Text + ",";    // Electrometer Mode
                strActionCall += "0,";     // Max current allowed
                strActionCall += InstrumentProperties.Items[3].SubItems[1].Text + ",";    // E Filter
                strActionCall += InstrumentProperties.Items[4].SubItems[1].Text + ",";    // E2 Filter
                strActionCall += InstrumentProperties.Items[5].SubItems[1].Text + ",";    // I Filter
                strActionCall += InstrumentProperties.Items[6].SubItems[1].Text + ",";    // Bandwidth Limit
                strActionCall += InstrumentProperties.Items[7].SubItems[1].Text + ",";    // LCI Bandwidth Limit
                strActionCall += "DISABLED,";   // E Auto range mode
                strActionCall += "0,";            // Time Sync Point
                strActionCall += "NO,";         // Search on Quit?
                // Capacity limits are sent as the Charge condition because the value below is
                // converted to amp-seconds; other conditions pass through FixupLimitText.
                if (Limits.Items[0].SubItems[0].Text.Contains("Capacity") == true)
                    strActionCall += "Charge,";       // Search condition
                else
                    strActionCall += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";       // Search condition
                strActionCall += Limits.Items[0].SubItems[1].Text + ",";   // Search direction
                // Charge(mC) 100 becomes 0.1, and Capacity(mAh) 2 becomes 0.002 × 3600 = 7.2;
                // other conditions are sent unscaled.
                double dLimit = Convert.ToDouble(Limits.Items[0].SubItems[2].Text);
                if (Limits.Items[0].SubItems[0].Text == "Charge(mC)" || Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
                {
                    dLimit = dLimit / 1000.0;
                    if (Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
                        dLimit = dLimit * 3600;  //mAh to amp-secs
                }
                strActionCall += ConvertNDStoEnglishCulture(dLimit.ToString()) + ",";    // Limit
                // The second limit row follows the same mapping and scaling as the first.
                if (Limits.Items[1].SubItems[0].Text.Contains("Capacity") == true)
                    strActionCall += "Charge,";      // Alternate condition
                else
                    strActionCall += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";      // Alternate condition
                strActionCall += Limits.Items[1].SubItems[1].Text + ",";    // Alternate direction
                dLimit = Convert.ToDouble(Limits.Items[1].SubItems[2].Text);
                if (Limits.Items[1].SubItems[0].Text == "Charge(mC)" || Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
                {
                    dLimit = dLimit / 1000.0;
                    if (Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
                        dLimit = dLimit * 3600;  //mAh to amp-secs
                }
                strActionCall += ConvertNDStoEnglishCulture(dLimit.ToString()) + ",";     // Alternate value
                strActionCall += CellProperties.Items[0].SubItems[1].Text + ",";    // Tun off cell
                strActionCall += CellProperties.Items[1].SubItems[1].Text + ",";   // Cell to use
                strActionCall += "NO,"; // Connection (push 12v)
                // Voltage range is the last argument and carries no trailing comma before the
                // closing bracket.
                strActionCall += InstrumentProperties.Items[0].SubItems[1].Text; // Voltage range
                strActionCall += ")";
                return strActionCall;
            }
        }

        /// <summary>
        /// Runs after the user picks from a drop-down. A Delta Q unit change relabels any Charge or
        /// Capacity limit row to the matching unit; only the label is rewritten, and the number
        /// stays as entered.
        /// </summary>
        protected override void ListBoxSelChange(string strProperty, ListBox lb)
        {
            if (strProperty.Contains("Delta Q") == true)
            {
                string strPropertyText = lb.Text;
                if (strPropertyText == "Delta Q (mC)")
                {
                    if (Limits.Items[0].SubItems[0].Text.Contains("Charge") == true || Limits.Items[0].SubItems[0].Text.Contains("Capacity") == true)
                        Limits.Items[0].SubItems[0].Text = "Charge(mC)";
                    if (Limits.Items[1].SubItems[0].Text.Contains("Charge") == true || Limits.Items[1].SubItems[0].Text.Contains("Capacity") == true)
                        Limits.Items[1].SubItems[0].Text = "Charge(mC)";
                }
                else
                {
                    if (Limits.Items[0].SubItems[0].Text.Contains("Charge") == true || Limits.Items[0].SubItems[0].Text.Contains("Capacity") == true)
                        Limits.Items[0].SubItems[0].Text = "Capacity(mAh)";
                    if (Limits.Items[1].SubItems[0].Text.Contains("Charge") == true || Limits.Items[1].SubItems[0].Text.Contains("Capacity") == true)
                        Limits.Items[1].SubItems[0].Text = "Capacity(mAh)";
                }
            }
            else if (strProperty == "Voltage Range")
            {
                // A new voltage range updates the base-class VoltageRange. Power is then capped at
                // the maximum current times MaxAppliedPotential, and Delta E is clamped into the
                // potential window scaled to mV.
                VoltageRange = lb.Text;
                double power = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                double maxCurrent = InstrumentLimts.MaxAppliedCurrent;
                if (GetPowerInWatts(power) > (maxCurrent * MaxAppliedPotential))
                    SetPower(maxCurrent * MaxAppliedPotential);
                //Check Delta E
                power = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
                // This value is Delta E in mV, compared in volts: with a window of ±10 V, 12000 mV
                // is reset to 10000.
                if ((power / 1000) < MinAppliedPotential)
                    ScanProperties.Items[3].SubItems[1].Text = (MinAppliedPotential * 1000).ToString();
                if ((power / 1000) > MaxAppliedPotential)
                    ScanProperties.Items[3].SubItems[1].Text = (MaxAppliedPotential * 1000).ToString();
            }
        }
        /// <summary>
        /// Runs when a unit drop-down loses focus. The stored number keeps its text while the unit
        /// changes, so each branch re-checks the value in base units and rewrites it in the new
        /// unit if it is out of range.
        /// </summary>
        protected override void ListBoxLostFocus(string strProperty, ListBox lb)
        {
            if (strProperty.Contains("Power") == true)
            {
                double maxCurrent = InstrumentLimts.MaxAppliedCurrent;
                if (GetPowerInWatts() > (maxCurrent * MaxAppliedPotential))
                    SetPower(maxCurrent * MaxAppliedPotential);
            }
            else if (strProperty.Contains("Limit |I|") == true)
            {
                double maxCurrent = InstrumentLimts.MaxAppliedCurrent;
                if (GetCurrentLimitInAmps() > maxCurrent)
                    SetCurrentLimit(maxCurrent);
            }
            else if (strProperty.Contains("Duration") == true)
            {
                // After a duration unit change, for example to minutes, the duration must still be
                // at least one time-per-point in seconds, and the point counts are refreshed.
                double timePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                if (GetDurationInSeconds() < timePerPoint)
                    SetDuration(timePerPoint);

                MakeAnyCalculations();
            }
        }
        #endregion

        #region Validation

        /// <summary>
        /// Recomputes delta resolution and the min and max point counts from the scan rows. It is
        /// called after every accepted edit, so the derived rows always follow the inputs.
        /// </summary>
        private void MakeAnyCalculations()
        {
            double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text); // seconds
            double dDuration = GetDurationInSeconds(Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text));
            double dDeltaResolution = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);
            double dDeltaE = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
            double dDeltaC = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text);
            // The resolution is cut so that each sub-step, time per point divided by resolution,
            // is at least MinStepWidth. The result is written back as a whole number.
            if (dDeltaResolution > 1)
            {
                if (((dTimePerPoint) / dDeltaResolution) < InstrumentLimts.MinStepWidth)
                { //Limit dDeltaResolution so that steplength is >= (dTimePerPoint/maxStepWidth)
                    // Largest whole resolution that keeps each sub-step at least MinStepWidth, and
                    // never below 1. With 1 s per point and a minimum of 0.01 s, a resolution of
                    // 200 becomes 100.
                    dDeltaResolution = Math.Max(1.0, Math.Floor(dTimePerPoint / InstrumentLimts.MinStepWidth));
                    ScanProperties.Items[2].SubItems[1].Text = dDeltaResolution.ToString();
                }
            }
            // Sub-stepping counts only when resolution exceeds 1 and a Delta E or Delta Q trigger
            // is set. With 10 s duration and 1 s per point at resolution 100, this gives min 11
            // and max 1000; otherwise both are 10.
            if (dDeltaResolution > 1 && (dDeltaE > 0 || dDeltaC > 0))
            {
                // Convert.ToUInt64 rounds a fractional count to the nearest whole number.
                ScanProperties.Items[5].SubItems[1].Text = Convert.ToUInt64((dDuration / dTimePerPoint) + 1).ToString();
                ScanProperties.Items[6].SubItems[1].Text = Convert.ToUInt64((dDuration / dTimePerPoint) * dDeltaResolution).ToString();
            }
            else
            {
                ScanProperties.Items[5].SubItems[1].Text = Convert.ToUInt64((dDuration / dTimePerPoint)).ToString();
                ScanProperties.Items[6].SubItems[1].Text = ScanProperties.Items[5].SubItems[1].Text;
            }
        }

        /// <summary>
        /// Power, current limit, time, resolution, Delta E, Delta Q and duration rows reject a
        /// negative entry; any other row, such as a limit value, accepts one.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if (lviSelectedItem.Text.Contains("Power") == true || lviSelectedItem.Text.Contains("Limit |I|") == true || //Scan parms
                lviSelectedItem.Text == Strings.TimePerPointS || lviSelectedItem.Text == Strings.DeltaResolution ||
                lviSelectedItem.Text == Strings.DeltaE_mV || lviSelectedItem.Text.Contains("Delta Q") == true || //Acq parms
                lviSelectedItem.Text.Contains("Duration") == true)
                return false;
            else return true;
        }
        /// <summary>
        /// Vets a typed value before it is accepted. Power is checked in watts against maximum
        /// current times MaxAppliedPotential, and the current limit in amps against the maximum
        /// current. Resolution must be a whole number whose sub-step stays at least MinStepWidth.
        /// Delta E in mV must fall in the potential window.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dNewValue = Convert.ToDouble(strNewValue);
                //Check Scan parms
                if (lviSelectedItem.Text.Contains("Power") == true)
                {
                    double maxCurrent = InstrumentLimts.MaxAppliedCurrent;
                    if (GetPowerInWatts(dNewValue) > (maxCurrent * MaxAppliedPotential))
                        return false;
                }
                else if (lviSelectedItem.Text.Contains("Limit |I|") == true)
                {
                    double dlimitMaxCurrent = InstrumentLimts.MaxAppliedCurrent;
                    if (GetCurrentLimitInAmps(dNewValue) > dlimitMaxCurrent)
                        return false;
                }
                else if (lviSelectedItem.Text == Strings.DeltaResolution)
                {
                    // The remainder of 1 detects a fractional entry, so 2.5 is refused while 3 is
                    // accepted.
                    if (dNewValue % 1 != 0) //ending in a decimal!!
                        return false;
                    else
                    { //Check SweepvsTime values with interval time
                        double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                        if ((dTimePerPoint / dNewValue) < InstrumentLimts.MinStepWidth)
                            return false;
                    }
                }
                else if (lviSelectedItem.Text == Strings.DeltaE_mV)
                {
                    if (dNewValue / 1000 < MinAppliedPotential || dNewValue / 1000 > MaxAppliedPotential)
                        return false;
                }

                // Point counts are recomputed as the value is accepted, before the base class
                // commits the text.
                MakeAnyCalculations();

            }
            catch (Exception)
            {
            }
            return true;
        }
        /// <summary>
        /// Applies fix-ups when editing leaves a cell. Time per point has a floor of 0.001 s, and
        /// duration is raised to at least one time-per-point in its own unit. The point counts are
        /// recomputed in every case.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double dNewValue = Convert.ToDouble(strNewValue);
            if (lviSelectedItem.Text == Strings.TimePerPointS)
            {
                if (dNewValue < 0.001)
                {
                    dNewValue = 0.001; // Set Interval Time to min (0.001 sec)
                    ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture("0.001");
                }

                //Check that the duration is >= timePerPoint

                if (GetDurationInSeconds() < dNewValue)
                    SetDuration(dNewValue);
            }
            else if (lviSelectedItem.Text.Contains("Duration") == true)
            {
                double timePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                //Check that the duration is >= timePerPoint
                if (GetDurationInSeconds(dNewValue) < timePerPoint)
                    SetDuration(timePerPoint);
            }

            MakeAnyCalculations();
        }
        #endregion

        #region Public Interface Functions
        public override bool AcqInProgress
        {
            set
            {
                // The panel is enabled only when no acquisition is running and the administration
                // check allows property changes.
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
        /// <summary>
        /// Only the instrument, limits and cell lists toggle; the step and scan lists always stay
        /// visible.
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            //Scan and charge parms are always showm,
            if (bEnable == true)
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
        /// Fills the drop-down for the clicked cell, choosing options by list name and then by row
        /// index. For Limits it chooses by the clicked column.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            //Can also use the constants defined in VersaStatCommonDefinitions
            if (lv.Name == "EndPointProperties")
            {
                switch (lvi.Index)
                {
                    case 0://Step Properties-->Power 
                        foreach (string strUnit in InstrumentLimts.PowerUnits)
                            lb.Items.Add(strUnit);
                        break;
                    case 1://Step Properties-->Direction
                        // Direction options appear only when the value column is clicked, since
                        // the label column has no choices.
                        if (m_iSelSubItemIndex == 1)
                        {
                            lb.Items.Add("Charging");
                            lb.Items.Add("Discharging");
                        }
                        break;
                    case 2://Step Properties-->Current Limit
                        foreach (string strUnit in InstrumentLimts.CurrentLimitUnits)
                            lb.Items.Add(strUnit);
                        break;
                }
            }
            else if (lv.Name == "ScanProperties")
            {
                if (lvi.Index == 1)//Scan Properties-->Duration 
                {
                    foreach (string strUnit in InstrumentLimts.DurationUnits)
                        lb.Items.Add(strUnit);
                }
                else if (lvi.Index == 4)//Scan Properties-->Delta Q
                {
                    lb.Items.Add("Delta Q (mC)");
                    lb.Items.Add("Delta Q (mAh)");
                }
            }
            else if (lv.Name == "InstrumentProperties")
            {
                switch (lvi.Index)
                {
                    case 0://Instrument Properties-->Voltage Range
                        foreach (string strRange in InstrumentLimts.VoltageRanges)
                            lb.Items.Add(strRange);
                        break;
                    case 1://Instrument Properties-->Acquisition Mode
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        lb.Items.Add("None");
                        break;
                    case 2://Instrument Properties-->Electrometer Mode

                        lb.Items.Add("Single Ended");
                        lb.Items.Add("Differential");
                        break;
                    case 3://Instrument Properties-->E Filter
                    case 4://Instrument Properties-->E2 Filter
                    case 5://Instrument Properties-->I Filter
                        foreach (string strFilt in InstrumentLimts.Filters)
                            lb.Items.Add(strFilt);
                        break;
                    case 6://Instrument Properties-->Bandwidth Limit
                        foreach (string strUnit in InstrumentLimts.BandwidthLimits)
                            lb.Items.Add(strUnit);
                        break;
                    case 7://Instrument Properties-->LCI Bandwidth Limit
                        foreach (string strUnit in InstrumentLimts.LCIBandwidthLimits)
                            lb.Items.Add(strUnit);
                        break;
                }
            }
            else if (lv.Name == "Limits")
            {
                // For Limits the choice goes by column: column 0 offers conditions, column 1
                // offers directions, and the value column gets none.
                switch (m_iSelSubItemIndex)
                {
                    case 0://Limits-->Limits
                       
                        lb.Items.Add("None");
                        lb.Items.Add("Current(A)");
                        lb.Items.Add("Potential(V)");
                        // The charge condition offered follows the Delta Q unit, so the limit and
                        // the scan use the same unit.
                        if (ScanProperties.Items[4].SubItems[0].Text == "Delta Q (mC)")
                            lb.Items.Add("Charge(mC)");
                        else
                            lb.Items.Add("Capacity(mAh)");
                        lb.Items.Add("Aux Input(V)");
                        lb.Items.Add("E2 Potential(V)");

                        break;
                    case 1://Limits-->Direction
                        lb.Items.Add("<");
                        lb.Items.Add(">");
                        break;
                }
            }
            else if (lv.Name == "CellProperties")
            {
                switch (lvi.Index)
                {
                    case 0://Cell Properties-->Leave Cell ON
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;
                    case 1://Cell Properties-->Cell to use
                        lb.Items.Add("External");
                        // Internal is offered only when the instrument limits report support for
                        // an internal cell.
                        if (InstrumentLimts.IsInternalCellSupported)
                            lb.Items.Add("Internal");
                        break;
                }
            }   
        }

        public override string ActionName
        {
            get { return "Constant Power"; }
        }

        /// <summary>
        /// Writes the panel into section "Action" plus iIndex, creating the section if selecting it
        /// throws. Numbers are saved in English format. Power, current limit, duration and Delta Q
        /// use their unit-bearing row labels as keys, which are the keys the constructor's unit
        /// loops look for.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            //Save values culture independant as most recent loaded limits is the current culture.
            try
            {
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (Exception)
            {
                //Section doesn't exist yet, so need to create it!
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            PARFile.SetKeyValue("Segments", "1");

            //These sections *are* culture sensitive, so must be loaded with the defautl culture which is the english values system
            System.Globalization.CultureInfo bak = Strings.Culture; //This gives the last culture of the program at this point
            // The switch makes the Strings keys below resolve in en-US, matching the keys the
            // constructor reads.
            Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            //Endpoint
            PARFile.SetKeyValue(EndPointProperties.Items[0].Text, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.Current, EndPointProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(EndPointProperties.Items[2].Text, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
            //Scan
            PARFile.SetKeyValue(Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(ScanProperties.Items[1].Text, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DeltaResolution, ScanProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.DeltaE_mV, ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
            PARFile.SetKeyValue(ScanProperties.Items[4].Text, ConvertNDStoEnglishCulture(ScanProperties.Items[4].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.MinTotalPoints, ScanProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.MaxTotalPoints, ScanProperties.Items[6].SubItems[1].Text);
            //Instrument
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
            //Cell
            PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
            //Limits
            SaveCommonLimits(Limits, PARFile);
            Strings.Culture = bak; //Reset culture to that at test load time
        }

        /// <summary>
        /// Plain-text summary: the action name, then each list's rows from the base helper, in
        /// step, scan, instrument, cell, limits order.
        /// </summary>
        public override string GetParameters()
        {
            string strReturn = ActionName + ":\n";
            strReturn += GetCommonParameters(EndPointProperties);
            strReturn += GetCommonParameters(ScanProperties);
            strReturn += GetCommonParameters(InstrumentProperties);
            strReturn += GetCommonParameters(CellProperties);
            strReturn += GetCommonParameters(Limits);
            return strReturn;
        }
        /// <summary>
        /// Refreshes the electrometer and voltage range rows for the current device. A booster
        /// forces Differential, but a single supported electrometer mode is applied next and wins.
        /// Both cases grey the row. With no voltage ranges the row is greyed; otherwise it is shown
        /// normally.
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {//Set Electrometer mode to Differential
                InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[2].ForeColor = Color.DimGray;
            }
            if (InstrumentLimts.Electrometer.Length == 1)
            {//Set Electrometer mode to the only one supported
                InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[2].ForeColor = Color.DimGray;                
            }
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

        #endregion
        #region Units conversion Support

        /// <summary>
        /// Converts a duration to seconds using the row's unit label: 2 in "Duration (min)" gives
        /// 120, and 1.5 in "Duration (hr)" gives 5400. Any other label is taken as seconds.
        /// </summary>
        double GetDurationInSeconds(double dDuration)
        {
            if (ScanProperties.Items[1].Text == "Duration (min)")
                dDuration = dDuration * 60.0;
            else if (ScanProperties.Items[1].Text == "Duration (hr)")
                dDuration = dDuration * 3600.0;

            return dDuration;
        }
        double GetDurationInSeconds()
        {
            return GetDurationInSeconds(Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text));
        }
        /// <summary>
        /// The inverse of the conversion above: seconds are rescaled to the row's unit and written
        /// in the current culture, so 90 s becomes 1.5 in minutes.
        /// </summary>
        void SetDuration(double dDurationInSeconds)
        {
            if (ScanProperties.Items[1].Text == "Duration (min)")
                dDurationInSeconds = dDurationInSeconds / 60.0;
            else if (ScanProperties.Items[1].Text == "Duration (hr)")
                dDurationInSeconds = dDurationInSeconds / 3600.0;

            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(dDurationInSeconds.ToString());
        }

        /// <summary>
        /// Converts power to watts from the row's label: 500 in "Power (mW)" is 0.5, and 250 in
        /// "Power (uW)" is 0.00025. Any other label passes through as watts.
        /// </summary>
        double GetPowerInWatts(double dWatts)
        {
            if (EndPointProperties.Items[0].Text == "Power (mW)")
                dWatts = dWatts / 1000.0;
            else if (EndPointProperties.Items[0].Text == "Power (uW)")
                dWatts = dWatts / 1000000.0;
            return dWatts;
        }
        double GetPowerInWatts()
        {
            return GetPowerInWatts(Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text));
        }
        /// <summary>
        /// Rescales watts to the row's unit and writes the result with up to nine decimal places
        /// and no group separators, in the current culture.
        /// </summary>
        void SetPower(double dPowerInWatts)
        {
            if (EndPointProperties.Items[0].Text == "Power (mW)")
                dPowerInWatts = dPowerInWatts * 1000.0;
            else if (EndPointProperties.Items[0].Text == "Power (uW)")
                dPowerInWatts = dPowerInWatts * 1000000.0;
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(dPowerInWatts.ToString("#########.#########"));
        }
        /// <summary>
        /// Converts the current limit to amps from the row's label: 20 mA gives 0.02, and 300 nA
        /// gives 3e-7. Any other label is taken as amps.
        /// </summary>
        double GetCurrentLimitInAmps(double dCurrentLimit)
        {
            if (EndPointProperties.Items[2].Text == "Limit |I| (mA)")
                dCurrentLimit = dCurrentLimit / 1000.0;
            else if (EndPointProperties.Items[2].Text == "Limit |I| (uA)")
                dCurrentLimit = dCurrentLimit / 1000000.0;
            else if (EndPointProperties.Items[2].Text == "Limit |I| (nA)")
                dCurrentLimit = dCurrentLimit / 1000000000.0;//10^9
            return dCurrentLimit;
        }
        double GetCurrentLimitInAmps()
        {
            return GetCurrentLimitInAmps(Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text));
        }
        /// <summary>
        /// The inverse of the amps conversion: it writes the current limit back in the row's unit,
        /// in the same nine-decimal format as SetPower.
        /// </summary>
        void SetCurrentLimit(double dCurrentLimitInAmps)
        {
            if (EndPointProperties.Items[2].Text == "Limit |I| (mA)")
                dCurrentLimitInAmps = dCurrentLimitInAmps * 1000.0;
            else if (EndPointProperties.Items[2].Text == "Limit |I| (uA)")
                dCurrentLimitInAmps = dCurrentLimitInAmps * 1000000.0;
            else if (EndPointProperties.Items[2].Text == "Limit |I| (nA)")
                dCurrentLimitInAmps = dCurrentLimitInAmps * 1000000000.0;//10^9
            EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(dCurrentLimitInAmps.ToString("#########.#########"));
        }
        #endregion
    }
}
