/*
 * Builds and drives the editor panel for a potentiostatic step action, a fixed-potential hold that
 * records for a set duration. The constructor fills five ListView tables with defaults and then
 * overwrites them from a PARFile2 section. The user edits cells through the base class's click
 * handling. CheckLimits, CheckLimitsOnEditLeave and ListBoxSelChange keep the values within
 * instrument limits and mutually consistent. ActionScript turns the table contents into the
 * comma-separated script sent to the instrument, SaveToFile writes them back to the file, and
 * during a run the potential can be pushed live through the static ChangePotential event. Every
 * method reads cells by fixed row and column index, so the item order built in InitializeComponent
 * is a contract they all share.
 */
namespace PowerSTAT
{
    using PowerSTAT.Languages;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Management;
    using System.Windows.Forms;
    public class ActionUIPotentiostatic : ActionUI
    {
        private ListView InstrumentProperties;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private ListView ScanProperties;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private ListView EndPointProperties;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ListView Limits;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;
        private ListView CellProperties;
        private ColumnHeader columnHeader14;
        private ColumnHeader columnHeader16;
        private Container components;
        private Button btnApply;
        /// <summary>
        /// Set through the AcqInProgress property. While true, a valid potential edit is held for
        /// btnApply instead of only being stored in the table.
        /// </summary>
        private bool m_bAcqInProgress;
        /// <summary>
        /// Potential waiting to be applied live. Zero means nothing is pending, and btnApply_Click
        /// resets it to zero after sending.
        /// </summary>
        private double m_dPotentialAdjustedTo;
        /// <summary>
        /// Count of script actions produced by the last ActionScript read, either 1 or 2, reported
        /// by GetNumberOfInternalScriptParts.
        /// </summary>
        private int iScriptParts;

        /// <summary>
        /// Static, so each subscriber hears potential changes from every instance of this editor;
        /// SetNewPotential passes the raising instance as sender.
        /// </summary>
        public static event ChangePotentialHandler ChangePotential;

        public ActionUIPotentiostatic(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile)
        {
            // Builds the tables with their hard-coded defaults before any file value is applied,
            // so any key that fails to load leaves its default in place.
            this.InitializeComponent();
            // Relabels headers and row names in the UI language. Rows 1 and 7 keep their English
            // names from InitializeComponent.
            this.LocalLanguageSupport();
            CultureInfo culture = Strings.Culture;
            // Switches to en-US so the Strings.* key names match the English keys stored in the
            // file; the saved culture is restored after the reads.
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            // Reads run in order and the first exception ends all remaining reads. For example, if
            // the current range read throws, every instrument, cell and limit value after it keeps
            // its default.
            try
            {
                // These defaults are written before the file values are read. The filter reads are
                // skipped for a PMC200, which offers only its default filter; a bandwidth value present
                // in the file replaces its default.
                if (m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[8].SubItems[1].Text = limits.BandwidthLimits[4];
                }
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
                }
                // Rewrites the file's value in place before it is read at row 8 below, so the
                // table shows the replacement text.
                if ((limits.Name.Contains("BRILAVEL4000")) && (PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz"))
                {
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");	//PARFile compatibility substitution for 1MHz
                }
                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Value);
                EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Versus);
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.DurationS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);
                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
                // Voltage range, E2 filter and I/E stability each have their own try, so a failure
                // on one of those keys skips only that row and the rest continue loading.
                try
                {
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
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
                InstrumentProperties.Items[10].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);
                LoadCommonLimits(Limits, PARFile);
                // Read after LoadCommonLimits, so a failure inside the limits load leaves this row
                // at its default.
                InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
            }
            catch (Exception)
            {
                //The file contained invalid parameters, still set to a default configuration
            }
            // Restored before the conversions below, so that numeric text stored in English form
            // is shown in the user's culture, the reverse of ConvertNDStoEnglishCulture in
            // SaveToFile and ActionScript.
            Strings.Culture = culture;
            EndPointProperties.Items[0].SubItems[1].Text = this.ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = this.ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = this.ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);

            // Done after loading, so any iR compensation value from the file is overwritten with
            // Disabled and shown greyed.
            if (m_ParentDevice.PMC200)
            {
                InstrumentProperties.Items[10].ForeColor = Color.DimGray;
                InstrumentProperties.Items[10].SubItems[1].ForeColor = Color.DimGray;
                InstrumentProperties.Items[10].SubItems[1].Text = "Disabled";
            }
            // Only greys the E2 filter row; its value is still loaded, saved and written into the
            // script.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
            }
 
            // The registration order fixes the order in which the base class handles the tables.
            ActionId = VersaStatCommonDefinitions.ACTIONID.POTENTIOSTATIC;
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
             m_capabilities.Add(Limits);

        }

        /// <summary>
        /// Each Strings value set here must also be what the comparisons elsewhere expect:
        /// CheckLimits, CheckLimitsOnEditLeave and CanBeNegative compare row text against the same
        /// Strings members.
        /// </summary>
        private void LocalLanguageSupport()
        {
            EndPointProperties.Columns[0].Text = Strings.StepProperties;
            EndPointProperties.Columns[1].Text = Strings.Value;
            EndPointProperties.Columns[2].Text = Strings.Versus;
            EndPointProperties.Items[0].Text = Strings.PotentialV;
            ScanProperties.Columns[0].Text = Strings.ScanProperties;
            ScanProperties.Columns[1].Text = Strings.Value;
            ScanProperties.Items[0].Text = Strings.TimePerPointS;
            ScanProperties.Items[1].Text = Strings.DurationS;
            ScanProperties.Items[2].Text = Strings.TotalPoints;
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

            btnApply.Text = Strings.ApplyPotentialChangeNow;
        }

        /// <summary>
        /// Releases the designer component container, if one was created, before the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the five tables and the Apply button with their default cell values and
        /// positions. UseItemStyleForSubItems is false so each cell keeps its own font and colour.
        /// Underlined cells are the ones LoadListBox offers choices for, and light-yellow cells
        /// hold typed numbers. Total Points is greyed because MakeAnyCalculations derives it. The
        /// Apply button starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            var listViewItem1 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "Current Range"), 
                    new ListViewItem.ListViewSubItem(null, "Auto", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);
            
            var listViewItem2 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "Voltage Range"),
                    new ListViewItem.ListViewSubItem(null, "+/-6V", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem3 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
                    new ListViewItem.ListViewSubItem(null, "Auto", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem4 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
                    new ListViewItem.ListViewSubItem(null, "Auto", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem5 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "E Filter"),
                    new ListViewItem.ListViewSubItem(null, "Auto", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem6 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "E2 Filter"),
                    new ListViewItem.ListViewSubItem(null, "Auto", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem7 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "I Filter"),
                    new ListViewItem.ListViewSubItem(null, "Auto", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem8 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "I/E Stability"),
                    new ListViewItem.ListViewSubItem(null, "Fast", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem9 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
                    new ListViewItem.ListViewSubItem(null, "Auto", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem10 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
                    new ListViewItem.ListViewSubItem(null, "Auto", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem11 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "iR Compensation"),
                    new ListViewItem.ListViewSubItem(null, "Disabled", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, 0))
                }, -1);

            var listViewItem12 = new ListViewItem(new ListViewItem.ListViewSubItem[]
                {
                    new ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
                    new ListViewItem.ListViewSubItem(null, "0.1", SystemColors.WindowText, Color.FromArgb(255,255,192), new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0))}, -1);

            var listViewItem13 = new ListViewItem(new ListViewItem.ListViewSubItem[]{
                new ListViewItem.ListViewSubItem(null, "Duration (s)"),
                new ListViewItem.ListViewSubItem(null, "60", SystemColors.WindowText, Color.FromArgb(255, 255, 192), new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0))
            }, -1);

            var listViewItem14 = new ListViewItem(new[]{
                "Total Points",
                "60"
            }, -1, Color.DimGray, Color.Empty, null);

            var listViewItem15 = new ListViewItem(new [] {
                new ListViewItem.ListViewSubItem(null, "Potential (V)"),
                new ListViewItem.ListViewSubItem(null, "1", SystemColors.WindowText, Color.FromArgb(255,255,192), new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)))),
                new ListViewItem.ListViewSubItem(null, "vs Ref", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)))),
                new ListViewItem.ListViewSubItem(null, "N/A"),
                new ListViewItem.ListViewSubItem(null, "N/A")
            }, -1);

            var listViewItem16 = new ListViewItem(new [] {
                new ListViewItem.ListViewSubItem(null, "None", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)))),
                new ListViewItem.ListViewSubItem(null, "<", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)))),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, Color.FromArgb(255, 255, 192), new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))))
            }, -1);

            var listViewItem17 = new ListViewItem(new [] {
                new ListViewItem.ListViewSubItem(null, "None", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)))),
                new ListViewItem.ListViewSubItem(null, "<", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)))),
                new ListViewItem.ListViewSubItem(null, "0", SystemColors.WindowText, Color.FromArgb(255,255,192), new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))))
            }, -1);

            var listViewItem18 = new ListViewItem(new [] {
                new ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
                new ListViewItem.ListViewSubItem(null, "No", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0))))
            }, -1);

            var listViewItem19 = new ListViewItem(new [] {
                new ListViewItem.ListViewSubItem(null, "Cell to Use"),
                new ListViewItem.ListViewSubItem(null, "External", SystemColors.WindowText, SystemColors.Window, new Font("Microsoft Sans Serif", 8.25f, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0))))
            }, -1);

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
            this.Limits = new ListView();
            this.columnHeader10 = new ColumnHeader();
            this.columnHeader11 = new ColumnHeader();
            this.columnHeader12 = new ColumnHeader();
            this.CellProperties = new ListView();
            this.columnHeader14 = new ColumnHeader();
            this.columnHeader16 = new ColumnHeader();
            this.btnApply = new Button();
            base.SuspendLayout();
            this.InstrumentProperties.AutoArrange = false;
            this.InstrumentProperties.Columns.AddRange(new ColumnHeader[] { this.columnHeader8, this.columnHeader9 });
            this.InstrumentProperties.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.InstrumentProperties.FullRowSelect = true;
            this.InstrumentProperties.GridLines = true;
            this.InstrumentProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.InstrumentProperties.ImeMode = ImeMode.NoControl;
            listViewItem1.Tag = "0~2";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem2.Tag = "0~2";
            listViewItem2.UseItemStyleForSubItems = false;
            listViewItem3.Tag = "0~2";
            listViewItem3.UseItemStyleForSubItems = false;
            listViewItem4.Tag = "0~2";
            listViewItem4.UseItemStyleForSubItems = false;
            listViewItem5.Tag = "0~2";
            listViewItem5.UseItemStyleForSubItems = false;
            listViewItem6.Tag = "0~2";
            listViewItem6.UseItemStyleForSubItems = false;
            listViewItem7.Tag = "0~2";
            listViewItem7.UseItemStyleForSubItems = false;
            listViewItem8.Tag = "0~2";
            listViewItem8.UseItemStyleForSubItems = false;
            listViewItem9.Tag = "0~2";
            listViewItem9.UseItemStyleForSubItems = false;
            listViewItem10.Tag = "0~2";
            listViewItem10.UseItemStyleForSubItems = false;
            listViewItem11.Tag = "0~2";
            listViewItem11.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new ListViewItem[] {listViewItem1,
                                                listViewItem2,
                                                listViewItem3,
                                                listViewItem4,
                                                listViewItem5,
                                                listViewItem6,
                                                listViewItem7,
                                                listViewItem8,
                                                listViewItem9,
                                                listViewItem10,
                                                listViewItem11});
            this.InstrumentProperties.Location = new Point(0x184, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new Size(180, 0xd8);
            this.InstrumentProperties.TabIndex = 0x15;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = View.Details;
            this.InstrumentProperties.SelectedIndexChanged += new EventHandler(this.InstrumentProperties_SelectedIndexChanged);
            this.InstrumentProperties.MouseDown += new MouseEventHandler(this.InstrumentProperties_MouseDown);
            this.InstrumentProperties.Click += new EventHandler(this.InstrumentProperties_Click);
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 0x71;
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 0x4c;
            this.ScanProperties.AutoArrange = false;
            this.ScanProperties.Columns.AddRange(new ColumnHeader[] { this.columnHeader6, this.columnHeader7 });
            this.ScanProperties.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ScanProperties.FullRowSelect = true;
            this.ScanProperties.GridLines = true;
            this.ScanProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.ScanProperties.ImeMode = ImeMode.NoControl;
            listViewItem12.Tag = "0~1";
            listViewItem12.UseItemStyleForSubItems = false;
            listViewItem13.Tag = "0~1";
            listViewItem13.UseItemStyleForSubItems = false;
            listViewItem14.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new ListViewItem[] {
                listViewItem12,
                listViewItem13,
                listViewItem14});
            this.ScanProperties.Location = new Point(0, 0x4f);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new Size(0xc2, 0x4e);
            this.ScanProperties.TabIndex = 20;
            this.ScanProperties.TabStop = false;
            this.ScanProperties.UseCompatibleStateImageBehavior = false;
            this.ScanProperties.View = View.Details;
            this.ScanProperties.MouseDown += new MouseEventHandler(this.ScanProperties_MouseDown);
            this.ScanProperties.Click += new EventHandler(this.ScanProperties_Click);
            this.columnHeader6.Text = "Scan Properties";
            this.columnHeader6.Width = 0x6d;
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 0x56;
            this.EndPointProperties.AutoArrange = false;
            this.EndPointProperties.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3 });
            this.EndPointProperties.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = ImeMode.NoControl;
            listViewItem15.Tag = "0~1~2";
            listViewItem15.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new ListViewItem[] { listViewItem15 });
            this.EndPointProperties.Location = new Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new Size(0xc2, 0x2d);
            this.EndPointProperties.TabIndex = 0x13;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = View.Details;
            this.EndPointProperties.MouseDown += new MouseEventHandler(this.EndPointProperties_MouseDown);
            this.EndPointProperties.Click += new EventHandler(this.EndPointProperties_Click);
            this.columnHeader1.Text = "Step Properties";
            this.columnHeader1.Width = 0x55;
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 0x31;
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 0x40;
            this.Limits.AutoArrange = false;
            this.Limits.Columns.AddRange(new ColumnHeader[] { this.columnHeader10, this.columnHeader11, this.columnHeader12 });
            this.Limits.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Limits.FullRowSelect = true;
            this.Limits.GridLines = true;
            this.Limits.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewItem16.Tag = "2~2~1";
            listViewItem16.UseItemStyleForSubItems = false;
            listViewItem17.Tag = "2~2~1";
            listViewItem17.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new ListViewItem[] { listViewItem16, listViewItem17 });
            this.Limits.Location = new Point(0xc4, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new Size(190, 0x40);
            this.Limits.TabIndex = 0x12;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = View.Details;
            this.Limits.MouseDown += new MouseEventHandler(this.Limits_MouseDown);
            this.Limits.Click += new EventHandler(this.Limits_Click);
            this.columnHeader10.Text = "Limits";
            this.columnHeader10.Width = 0x49;
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 0x39;
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 0x3a;
            this.CellProperties.AutoArrange = false;
            this.CellProperties.Columns.AddRange(new ColumnHeader[] { this.columnHeader14, this.columnHeader16 });
            this.CellProperties.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.CellProperties.FullRowSelect = true;
            this.CellProperties.GridLines = true;
            this.CellProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewItem18.Tag = "0~2";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~2";
            listViewItem19.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new ListViewItem[] { listViewItem18, listViewItem19 });
            this.CellProperties.Location = new Point(0xc4, 0x4f);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new Size(190, 0x4e);
            this.CellProperties.TabIndex = 0x17;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = View.Details;
            this.CellProperties.MouseDown += new MouseEventHandler(this.CellProperties_MouseDown);
            this.CellProperties.Click += new EventHandler(this.CellProperties_Click);
            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 0x70;
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 0x41;
            this.btnApply.Enabled = false;
            this.btnApply.FlatStyle = FlatStyle.System;
            this.btnApply.Location = new Point(0, 0x34);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(0xc2, 0x14);
            this.btnApply.TabIndex = 0x18;
            this.btnApply.Text = "Apply Potential Change Now";
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            base.Controls.Add(this.btnApply);
            base.Controls.Add(this.CellProperties);
            base.Controls.Add(this.InstrumentProperties);
            base.Controls.Add(this.ScanProperties);
            base.Controls.Add(this.EndPointProperties);
            base.Controls.Add(this.Limits);
            base.Name = "ActionUIPotentiostatic";
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Each table uses the same pair of handlers. MouseDown stores the pointer position in m_iX
        /// and m_iY, and Click, which follows it, hands over to the base HandleClick, which
        /// therefore sees the position of this click.
        /// </summary>
        private void EndPointProperties_Click(object sender, EventArgs e)
        {
            this.HandleClick(sender, e);
        }

        private void EndPointProperties_MouseDown(object sender, MouseEventArgs e)
        {
            // Coordinates are relative to the table that received the press.
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void ScanProperties_Click(object sender, EventArgs e)
        {
            this.HandleClick(sender, e);
        }

        private void ScanProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }


        private void InstrumentProperties_Click(object sender, EventArgs e)
        {
            this.HandleClick(sender, e);
        }

        private void InstrumentProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void Limits_Click(object sender, EventArgs e)
        {
            this.HandleClick(sender, e);
        }

        private void Limits_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void CellProperties_Click(object sender, EventArgs e)
        {
            this.HandleClick(sender, e);
        }

        private void CellProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }


        /// <summary>
        /// Restacks the layout after the rows have real bounds. Each table is sized to its last
        /// row's bottom plus 5 pixels. The button goes 5 pixels under the endpoint table, and the
        /// scan table goes 5 pixels under the button. The cell table is aligned with the scan
        /// table's top and height. Each table must hold at least one row, or the Items[Count - 1]
        /// lookup fails.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
            btnApply.Location = new Point(btnApply.Location.X, EndPointProperties.Bottom + 5);
            ScanProperties.Location = new Point(ScanProperties.Location.X, btnApply.Bottom + 5);
            ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
            Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
            InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
            CellProperties.Location = new Point(CellProperties.Location.X, ScanProperties.Location.Y);
            CellProperties.Size = new Size(CellProperties.Width, ScanProperties.Height);
        }
        public override int[] DefaultGraphTypeIndex()
        {
            // A single graph type index is returned for this action.
            return new[] { 3 };
        }

        public override string ActionScript
        {
            get
            {
                // Commits any open in-place edit first, so the script uses the typed value and not
                // the old cell text.
                EnsureTextBoxIsClosed();

                string strResult = "";
                // Reset on every read. GetNumberOfInternalScriptParts therefore reflects only the
                // most recent script built.
                iScriptParts = 0;
                //
                //	if IR Compensation is enabled, insert a "Determine IR" action, else it will be skipped when sent to the firmware
                //
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                {
                    // With iR compensation enabled, the script gets a fixed iR-determination AC
                    // action and a one-second delay ahead of the step. Only the AC action is
                    // counted in iScriptParts, so the count becomes 2 and the delay adds nothing.
                    strResult += "ACSTATC(";
                    ++iScriptParts;
                    strResult += "0.010,";  //initialdelay
                    strResult += "0,";  //quiet time
                    strResult += "vs OC,"; //Versus
                    strResult += "IRDET,";  //Action - IR Determine
                    strResult += "PSTAT,"; //Cell type
                    strResult += "AUTO,"; //Mode
                    strResult += "AUTO,"; //Range
                    strResult += CellProperties.Items[1].SubItems[1].Text + ","; //Cell to use
                    strResult += "YES,"; //Use Internal Cell
                    strResult += "1000,"; //Max AC amplitude
                    strResult += "1000,"; //Limit AC amplitude
                    strResult += "Linear,"; //AC mode
                    strResult += "1,"; //Start Frequency
                    strResult += "0,"; //Stop Frequency
                    strResult += "1,"; //TTL
                    strResult += "AUTO,"; //Electrometer Range
                    strResult += "AUTO,"; //I-5V Scaled Range
                    strResult += "+/-6V,"; //Output Voltage Attenuation
                    strResult += "Disabled)"; //iR Compensation
                    //
                    //	if IR Compensation is enabled, insert a 1 second "time delay" action (again, so that the action is not skipped when sent to the firmware)
                    //
                    strResult += "TimeDly(0,1,IR Determination)";       //Don't translate - action name
                }

                // Builds the step action's fields in the fixed order the script format expects.
                // Reordering or dropping a field shifts every field after it.
                strResult += "DCStatc(";
                ++iScriptParts;
                // The typed potential is parsed in the current culture, divided by the
                // instrument's applied-voltage scale factor and multiplied by its polarity
                // multiplier. For example, 1 V with a factor of 2 and a multiplier of -1 is
                // written as -0.5.
                strResult += this.ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                strResult += EndPointProperties.Items[0].SubItems[2].Text + ",";
                strResult += this.ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
                strResult += this.ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
                // iR compensation takes priority over the chosen acquisition mode and sends
                // DYNAMIC. Otherwise Auto maps to AVERAGE, and any other choice is sent as shown.
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                {
                    strResult += "DYNAMIC,";
                }
                else if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                {
                    strResult += "AVERAGE,";
                }
                else
                {
                    strResult += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                }
                strResult += "PSTAT,";
                // Writes the two limit rows as three fields each: the property name through
                // FixupLimitText, the comparison sign, and the threshold in English number format.
                strResult += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                strResult += Limits.Items[0].SubItems[1].Text + ",";
                strResult += this.ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                strResult += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                strResult += Limits.Items[1].SubItems[1].Text + ",";
                strResult += this.ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                strResult += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
                strResult += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                // For each of the three filters, Auto is sent as 10HZ and any explicit setting is
                // sent unchanged.
                if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
                {
                    strResult += "10HZ,";
                }
                else
                {
                    strResult += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                }

                if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
                {
                    strResult += "10HZ,";
                }
                else
                {
                    strResult += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                }
                if (InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
                {
                    strResult += "10HZ,";
                }
                else
                {
                    strResult += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                }
                // The iR compensation text, Enabled or Disabled, is sent as is and is followed by
                // a matching Yes or No flag two fields later.
                strResult += InstrumentProperties.Items[10].SubItems[1].Text + ",";
                strResult += "0,";
                if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
                {
                    strResult += "Yes,";
                }
                else
                {
                    strResult += "No,";
                }
                strResult += CellProperties.Items[1].SubItems[1].Text + ",";
                strResult += CellProperties.Items[0].SubItems[1].Text + ",";
                strResult += InstrumentProperties.Items[8].SubItems[1].Text + ",";
                strResult += InstrumentProperties.Items[9].SubItems[1].Text + ",";
                strResult += "0,";
                // Voltage range and I/E stability were written into the script last, so they are
                // its final two fields.
                strResult += InstrumentProperties.Items[1].SubItems[1].Text + ","; //Voltage Range
                strResult += InstrumentProperties.Items[7].SubItems[1].Text + ")"; //I/E Stability
                return strResult;
            }
        }

        /// <summary>
        /// Only meaningful after ActionScript has been read, because that getter sets the count.
        /// </summary>
        public override int GetNumberOfInternalScriptParts()
        {
            return iScriptParts;
        }

        /// <summary>
        /// Recomputes Total Points as duration divided by time per point. The local duration holds
        /// the time-per-point cell (row 0), and time holds the duration cell (row 1).
        /// Convert.ToInt32 rounds to the nearest integer, with halves going to the even value, so
        /// 10 s at 0.3 s gives 33. A time per point of 0 leaves the old count.
        /// </summary>
        private void MakeAnyCalculations()
        {
            double duration = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
            double time = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            if (duration != 0)
            {
                ScanProperties.Items[2].SubItems[1].Text = (Convert.ToInt32(time / duration)).ToString();
            }


        }

        /// <summary>
        /// Hides or shows the instrument, limits and cell tables. The endpoint and scan tables
        /// always stay visible.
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
        /// Runs when an edit ends and corrects linked scan values; the first line throws if the new
        /// text is not a number.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double dVal = Convert.ToDouble(strNewValue);

            if (lviSelectedItem.Text == Strings.TimePerPointS)
            {
                // With iR compensation enabled, time per point is raised to at least 2 s, then to
                // at least MinStepWidth. For example, entering 0.5 gives 2, and a duration of 1 s
                // is then raised to 2 s so it still covers one point.
                if ((InstrumentProperties.Items[10].SubItems[1].Text == "Enabled") && (dVal < 2)) //2 seconds minimum when IR COmp is enabled
                {
                    ScanProperties.Items[0].SubItems[1].Text = "2";
                    dVal = 2;
                }

                if (dVal < InstrumentLimts.MinStepWidth)
                {
                    dVal = InstrumentLimts.MinStepWidth;
                    ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
                }
                double dTime = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
                if (dTime < dVal)
                {
                    ScanProperties.Items[1].SubItems[1].Text = dVal.ToString();
                }
            }
            else if (lviSelectedItem.Text == Strings.DurationS)
            {
                // A duration shorter than the current time per point is replaced by the time per
                // point, so at least one point is acquired.
                double dStepWidth = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                if (dVal < dStepWidth)
                {
                    ScanProperties.Items[1].SubItems[1].Text = dStepWidth.ToString();
                }

            }

        }
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dVal = Convert.ToDouble(strNewValue);

                if (lviSelectedItem.Text == Strings.PotentialV)
                {
                    string strversus = lviSelectedItem.SubItems[2].Text;
                    double maxPotential, minPotential;
                    // A potential entered vs Ref is checked against the current range's bounds. vs
                    // OC and vs Previous use the highest-range bounds.
                    if (strversus == "vs Ref")
                    {
                        maxPotential = MaxAppliedPotential;
                        minPotential = MinAppliedPotential;

                    }
                    else
                    {
                        maxPotential = HighestRangeMaxAppliedPotential;
                        minPotential = HighestRangeMinAppliedPotential;

                    }
                    if (dVal > maxPotential || dVal < minPotential)
                    {
                        return false;
                    }
                    // During a run the accepted potential is held for btnApply rather than applied
                    // straight away, so the user confirms the live change.
                    if (m_bAcqInProgress)
                    {

                        btnApply.Enabled = true;
                        m_dPotentialAdjustedTo = dVal;
                    }
                }
                MakeAnyCalculations();
            }
            catch (Exception)
            {
                return true;
            }
            return true;
        }
        /// <summary>
        /// Reacts to a list-box choice for a cell, using the property's row name and the list box's
        /// selected text.
        /// </summary>
        protected override void ListBoxSelChange(string strProperty, ListBox lb)
        {
            if (strProperty == Strings.IRCompensation)
            {
                string selection = lb.Text;
                // Enabling iR compensation with a time per point under 5 s sets it to 2 s. For
                // example, 0.1 or 3 become 2, and 7 is left alone.
                if (selection == "Enabled")
                {
                    if (Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) < 5)
                    {
                        ScanProperties.Items[0].SubItems[1].Text = "2";
                    }
                }
            }
            if (strProperty == Strings.CurrentRange)
            {
                string curRange = lb.Text;
                if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
                {
                    // On instruments whose limits name matches, the three highest current ranges
                    // force Differential electrometer mode and grey the row; lower ranges restore
                    // its normal colour.
                    if ((curRange == "200mA") || (curRange == "2A") || (curRange == "20A"))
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
            else if (strProperty == "Voltage Range" || strProperty == Strings.PotentialV)
            {

                // Re-clamps the stored potential whenever its voltage range or its reference
                // changes. The versus value comes from the new selection, or from the cell when
                // the voltage range is what changed.
                double dPotential = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                string sPotentialMeasuredAgainst = EndPointProperties.Items[0].SubItems[2].Text; //"VS Ref","VS OC","VS Prev"
                // VoltageRange is stored before the bounds below are read.
                if (strProperty == "Voltage Range")
                { VoltageRange = lb.Text; }
                else
                {
                    sPotentialMeasuredAgainst = lb.Text;
                }
                double maxPotential = sPotentialMeasuredAgainst == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                double minPotential = sPotentialMeasuredAgainst == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                // For example, with a maximum of 10 and a stored value of 12, the cell is
                // rewritten as 10 in the current culture.
                if (dPotential > maxPotential)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = maxPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if (dPotential < minPotential)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = minPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

            }
        }
        /// <summary>
        /// Sends the potential held by CheckLimits, clears it and disables the button again, so
        /// each adjustment is sent once.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (m_bAcqInProgress)
            {
                if (m_dPotentialAdjustedTo != 0)
                {
                    SetNewPotential(m_dPotentialAdjustedTo);
                    m_dPotentialAdjustedTo = 0;
                    btnApply.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Raises the static event only when a handler is attached.
        /// </summary>
        private void SetNewPotential(double dNewPotential)
        {
            if (ChangePotential != null)
            {
                ChangePotential(this, new ChangePotentialArguments(dNewPotential));
            }

        }
        /// <summary>
        /// Fills the drop-down list for the clicked cell. Instrument and cell rows are picked by
        /// row index, and Limits is picked by the selected column index, so every limit row offers
        /// the same choices.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            // Only the versus column of the endpoint row opens a list; the potential value is
            // typed.
            if (lv.Name == "EndPointProperties")
            {
                lb.Items.Add("vs Ref");
                lb.Items.Add("vs OC");
                lb.Items.Add("vs Previous");
                return;
            }
            else if (lv.Name == "InstrumentProperties")
            {
                int i = lvi.Index;
                switch (i)
                {
                    case 0: //current range
                        // Choices for current range, voltage range, electrometer mode, filters and
                        // bandwidths come from the instrument limits, so they change with the
                        // connected device.
                        foreach (string setting in InstrumentLimts.CurrentRanges)
                        {
                            lb.Items.Add(setting);
                        }
                        break;
                    case 1: //voltage range
                        foreach (string setting in InstrumentLimts.VoltageRanges)
                        {
                            lb.Items.Add(setting);
                        }
                        break;
                    case 2: //acquisition mode
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        lb.Items.Add("None");
                        break;
                    case 3: //electrometer mode
                        foreach (string setting in InstrumentLimts.Electrometer)
                        {
                            lb.Items.Add(setting);
                        }
                        break;
                    case 4: //E filter
                    case 5: //E2 filter
                    case 6: //I filter
                        foreach (string setting in InstrumentLimts.Filters)
                        {
                            lb.Items.Add(setting);
                        }
                        break;
                    case 7: //I/E Stability
                        lb.Items.Add("Fast");
                        lb.Items.Add("Moderate");
                        lb.Items.Add("Slow");
                        lb.Items.Add("Extra Slow");
                        break;
                    case 8: //Bandwidth limit
                        foreach (string setting in InstrumentLimts.BandwidthLimits)
                        {
                            lb.Items.Add(setting);
                        }
                        break;
                    case 9: //LCI Bandwidth limit
                        foreach (string setting in InstrumentLimts.LCIBandwidthLimits)
                        {
                            lb.Items.Add(setting);
                        }
                        break;
                    case 10: //IR Compensation
                        lb.Items.Add("Enabled");
                        lb.Items.Add("Disabled");
                        break;
                    // Rows outside 0 to 10 get an empty list.
                    default:
                        break;
                }
            }
            else if (lv.Name == "Limits")
            {
                int i = m_iSelSubItemIndex;
                switch (i)
                {
                    case 0: //property
                        lb.Items.Add("None");
                        lb.Items.Add("Current(A)");
                        lb.Items.Add("Potential(V)");
                        lb.Items.Add("Charge(C)");
                        lb.Items.Add("Aux Input(V)");
                        lb.Items.Add("E2 Potential(V)");
                        break;
                    case 1: //comparison
                        lb.Items.Add("<");
                        lb.Items.Add(">");
                        break;
                    // The value column (index 2) gets no choices here.
                    default:
                        break;
                }
            }
            else if (lv.Name == "CellProperties")
            {
                int i = lvi.Index;
                switch (i)
                {
                    case 0:
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;
                    case 1:
                        lb.Items.Add("External");
                        // Internal is offered only when the instrument limits report internal cell
                        // support.
                        if (InstrumentLimts.IsInternalCellSupported)
                        {
                            lb.Items.Add("Internal");
                        }
                        break;
                }

            }


        }

        public override bool AcqInProgress
        {
            // Write-only. Besides storing the flag, it locks or unlocks the tables, and editing is
            // re-enabled only when the run has ended and the user has modify rights.
            set
            {
                m_bAcqInProgress = value;
                if (!m_bAcqInProgress && Administration.CanModifyProperties()) //Only allow if the logged in user can modify
                {
                    EndPointProperties.Enabled = true;
                    ScanProperties.Enabled = true;
                    InstrumentProperties.Enabled = true;
                    CellProperties.Enabled = true;
                    Limits.Enabled = true;
                }
                else
                {
                    // With one device the endpoint table is left as it was, so the potential can
                    // still be changed live through btnApply.
                    if (frmMain.GetNumberOfConnectedDevices() > 1) //Endpoint potential stays editable only with a single connected device
                    { EndPointProperties.Enabled = false; }
                    ScanProperties.Enabled = false;
                    InstrumentProperties.Enabled = false;
                    CellProperties.Enabled = false;
                    Limits.Enabled = false;

                }
                
            }
        }
        public override string ActionName
        {
            get
            {
                return "Potentiostatic";
            }
        }
        /// <summary>
        /// Writes this action to the file section named Action plus its index, for example Action3.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {

            // Selecting a section that does not exist throws, so the catch creates it and then
            // selects it.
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
            CultureInfo culture = Strings.Culture;
            // Keys are written under en-US names so they match the lookups in the constructor,
            // which uses the same culture. Numeric cells are stored in English format.
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Value, this.ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
            PARFile.SetKeyValue(Strings.TimePerPointS, this.ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DurationS, this.ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);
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
            PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
            // The limits are saved through the shared helper used in the constructor, keeping both
            // paths in step.
            SaveCommonLimits(Limits, PARFile);
            Strings.Culture = culture;
        }
        /// <summary>
        /// Builds a readable parameter summary, one line per row, starting with the action name.
        /// Endpoint rows include the versus column, and the other tables go through
        /// GetCommonParameters.
        /// </summary>
        public override string GetParameters()
        {
            string retStr;
            retStr = ActionName + ":" + "\n";
            foreach (ListViewItem lvi in EndPointProperties.Items)
            {
                retStr += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
            }
            retStr += GetCommonParameters(ScanProperties);
            retStr += GetCommonParameters(InstrumentProperties);
            retStr += GetCommonParameters(CellProperties);
            retStr += GetCommonParameters(Limits);
            return retStr;
        }
        /// <summary>
        /// Only time per point and duration must be non-negative; every other numeric cell may hold
        /// a negative value.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if ((lviSelectedItem.Text != Strings.TimePerPointS) && (lviSelectedItem.Text != Strings.DurationS))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-applies device-dependent defaults and greying. Colours are reset first, so each call
        /// starts from the enabled state.
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;  //Reenable current range
            InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;  //Reenable electrometer range
            
            // With a booster defined, current range is fixed to the first listed range and
            // electrometer mode to Differential, and both rows are greyed.
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            // An instrument with a single electrometer option has that option forced and the row
            // greyed. This runs after the booster block, so it overrides the booster's
            // Differential.
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }
            // A null voltage-range list greys the row; its text is still saved and scripted.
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

            // I/E stability shows as active only for the instrument family flag and is greyed
            // otherwise.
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

        private void InstrumentProperties_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The signature takes plain EventArgs; SetNewPotential passes a ChangePotentialArguments
        /// carrying the new potential.
        /// </summary>
        public delegate void ChangePotentialHandler(object sender, EventArgs e);
    }
}
