/*
 * An editor panel for an equilibration action, built on ActionUI, with two list views. One holds
 * the applied potential, its reference choice and the duration; the other holds the cell options.
 * The constructor fills the cells from a PAR file section, and SaveToFile writes them back under
 * the same keys, both while Languages.Strings.Culture is briefly set to en-US. Edits start in the
 * base HandleClick after MouseDown stores the click point; the overrides here supply choice lists,
 * range checks and sign rules. ActionScript joins the current cell texts into a DIGIAUX command
 * followed by a DCStatc command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace PowerSTAT
{
    /// <summary>
    /// Designer-built panel; all its values live in list view subitem text, and other members read
    /// them back by fixed item and subitem indexes.
    /// </summary>
    public class ActionUIEquilibration : ActionUI
    {
        #region UI Stuff

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ListView Properties;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        /// <summary>
        /// Stays null in this class, so Dispose only disposes it when something has assigned it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        public ActionUIEquilibration(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            :
            base(_Device, limits, strParentNode, PARFile)
        {
            // Must run first: LocalLanguageSupport and the PAR reads below index columns and items
            // that InitializeComponent creates.
            InitializeComponent();

            LocalLanguageSupport();

            // Set Properties to non-culture values
            System.Globalization.CultureInfo cInfo = Languages.Strings.Culture;
            // Key names are built from Languages.Strings, so switching to en-US makes them match
            // what SaveToFile wrote, whatever the user's language.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // Assignments run in order, so if one lookup throws (say the duration one), it and
            // every later cell keep their designer defaults ("10", "Yes", "External").
            try
            {
                Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Value);
                Properties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Versus);
                Properties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DurationS);
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);
            }
            catch (System.Exception)
            {
            }
            // Reached after both success and a caught failure, so labels built later use the
            // user's language again.
            Languages.Strings.Culture = cInfo;

            // Only the two numeric cells are converted; the versus and cell option cells hold
            // choice text, which ActionScript and the file use unchanged.
            Properties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[0].SubItems[1].Text);
            Properties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[1].SubItems[1].Text);

            // Registering both lists in m_capabilities hands them to the base class.
            ActionId = VersaStatCommonDefinitions.ACTIONID.EQUILIBRATION;
            m_capabilities.Add(Properties);
            m_capabilities.Add(CellProperties);
        }

        #region Suport for local language

        /// <summary>
        /// Replaces the designer's English labels. CheckLimits matches rows by comparing item text
        /// to these same Languages.Strings values, so the two must stay in step.
        /// </summary>
        private void LocalLanguageSupport()
        {
            Properties.Columns[0].Text = Languages.Strings.Properties;
            Properties.Columns[1].Text = Languages.Strings.Value;
            Properties.Columns[2].Text = Languages.Strings.Versus;
            Properties.Items[0].Text = Languages.Strings.PotentialV;
            Properties.Items[1].Text = Languages.Strings.DurationS;

            CellProperties.Columns[0].Text = Languages.Strings.CellProperties;
            CellProperties.Columns[1].Text = Languages.Strings.Value;
            CellProperties.Items[0].Text = Languages.Strings.LeaveCellON;
            CellProperties.Items[1].Text = Languages.Strings.CellToUse;

            label1.Text = Languages.Strings.CellONStirrerOFF;
        }

        #endregion

        #region Component Designer Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard dispose pattern: managed components are released only on an explicit
            // Dispose, not from a finalizer.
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
            this.label1 = new System.Windows.Forms.Label();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();

            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(230, 17);
            this.label1.TabIndex = 14;
            this.label1.Text = "Cell ON, Stirrer OFF";

            this.CellProperties.AutoArrange = false;
            this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader14,
            this.columnHeader16});
            this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CellProperties.FullRowSelect = true;
            this.CellProperties.GridLines = true;
            this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            listViewItem11.Tag = "0~2";
            listViewItem11.UseItemStyleForSubItems = false;
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            listViewItem12.Tag = "0~2";
            listViewItem12.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem11,
            listViewItem12});
            this.CellProperties.Location = new System.Drawing.Point(0, 97);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 64);
            this.CellProperties.TabIndex = 23;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.SelectedIndexChanged += new System.EventHandler(this.CellProperties_SelectedIndexChanged);
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
            this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);

            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 98;
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 69;

            this.Properties.AutoArrange = false;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Properties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            listViewItem13.Tag = "0~1~2";
            listViewItem13.UseItemStyleForSubItems = false;
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            listViewItem14.Tag = "0~1~0";
            listViewItem14.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem13,
            listViewItem14});
            this.Properties.Location = new System.Drawing.Point(0, 25);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(230, 64);
            this.Properties.TabIndex = 22;
            this.Properties.TabStop = false;
            this.Properties.UseCompatibleStateImageBehavior = false;
            this.Properties.View = System.Windows.Forms.View.Details;
            this.Properties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Properties_MouseDown);
            this.Properties.Click += new System.EventHandler(this.Properties_Click);

            this.columnHeader1.Text = "Properties";
            this.columnHeader1.Width = 104;
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 63;
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 59;

            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Properties);
            this.Controls.Add(this.label1);
            this.Name = "ActionUIEquilibration";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// MouseDown fires before Click, so HandleClick sees the point stored by
        /// Properties_MouseDown.
        /// </summary>
        private void Properties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        /// <summary>
        /// Stores the point within the list, which the shared click handling uses to find the
        /// clicked subitem.
        /// </summary>
        private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }


        /// <summary>
        /// Same shared path as Properties_Click, for the cell option list.
        /// </summary>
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
        /// Order matters: Properties is resized first because the next line places CellProperties 5
        /// pixels below its new bottom. Each list needs at least one item, since the last item's
        /// bounds set the height.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            // Set the height of the main list from Y = 0 to the last property in the list
            Properties.Size = new System.Drawing.Size(Properties.Width, Properties.Items[((System.Windows.Forms.ListView)Properties).Items.Count - 1].Bounds.Bottom + 5);
            CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Properties.Bottom + 5);
            CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[((System.Windows.Forms.ListView)CellProperties).Items.Count - 1].Bounds.Bottom + 5);
        }

        public override string ActionScript
        {
            get
            {
                string strVMPAction = "";

                // Two commands make up the script, the count GetNumberOfInternalScriptParts
                // reports. DCStatc's first argument is the potential divided by
                // AppliedVoltageScaleFactor and multiplied by VoltagePolarityMultiplier, e.g. 1
                // with factor 1 and multiplier -1 gives -1. Parsing uses the current culture
                // before the result is converted to English format.
                strVMPAction = strVMPAction + "DIGIAUX(0,0,0,0,0,0,0)";
                // DC static potential
                strVMPAction = strVMPAction + "DCStatc(";
                // Adjust voltage from GUI to firmware
                strVMPAction = strVMPAction + ConvertNDStoEnglishCulture(((Convert.ToDouble(Properties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                // The versus text, "vs Ref" or "vs OC", goes into the command unchanged.
                strVMPAction = strVMPAction + Properties.Items[0].SubItems[2].Text + ",";
                strVMPAction = strVMPAction + "1" + ",";
                // Duration in seconds, passed through the same English number conversion as the
                // potential.
                strVMPAction = strVMPAction + ConvertNDStoEnglishCulture(Properties.Items[1].SubItems[1].Text) + ",";
                strVMPAction = strVMPAction + "NONE" + ",";					//E_BeginPath_LimitType
                strVMPAction = strVMPAction + "PSTAT" + ",";					//E_BeginPath_Operator
                strVMPAction = strVMPAction + "NONE" + ",";					//E_BeginPath_LimitValue
                strVMPAction = strVMPAction + "<" + ",";					//E_BeginPath_GoTo1_Test
                strVMPAction = strVMPAction + "0" + ",";					//E_BeginPath_GoTo1_Param
                strVMPAction = strVMPAction + "NONE" + ",";					//E_BeginPath_GoTo2_LimitType
                strVMPAction = strVMPAction + "<" + ",";					//E_BeginPath_GoTo2_Test
                strVMPAction = strVMPAction + "0" + ",";					//E_BeginPath_GoTo2_Param
                strVMPAction = strVMPAction + "AUTO" + ",";					//E_BeginPath_TestSetting
                strVMPAction = strVMPAction + "AUTO" + ",";					//E_EndPath_LimitType
                strVMPAction = strVMPAction + "AUTO" + ",";					//E_EndPath_LimitConditionsTest
                strVMPAction = strVMPAction + "AUTO" + ",";					//E_EndPath_LimitConditionsValue
                strVMPAction = strVMPAction + "AUTO" + ",";					//E_EndPath_ActionWhenEndPathConditionsReached1
                strVMPAction = strVMPAction + "DISABLED" + ",";				//E_EndPath_ActionWhenEndPathConditionsReached2
                strVMPAction = strVMPAction + "0" + ",";					//E_EndPath_ActionWhenEndPathConditionsReached2Parameter
                strVMPAction = strVMPAction + "NO" + ",";					//E_LogResults
                // Choice text from LoadListBox ("External" or "Internal"), placed unchanged.
                strVMPAction = strVMPAction + CellProperties.Items[1].SubItems[1].Text + ",";	// E_UseInternalCell
                strVMPAction = strVMPAction + CellProperties.Items[0].SubItems[1].Text + ",";	// E_LeaveCellON
                strVMPAction = strVMPAction + "AUTO" + ",";					//E_WaitForThermalEquilibrium
                strVMPAction = strVMPAction + "AUTO" + ",";					//E_ThresholdRange
                strVMPAction = strVMPAction + "0" + ",";						//E_ThresholdRangeParameter
                strVMPAction = strVMPAction + "+/-6V" + ",";					//E_ThresholdRangeType
                // The final argument closes the DCStatc call and has no trailing comma.
                strVMPAction = strVMPAction + "Fast" + ")";
                
                return strVMPAction;
            }
        }

        /// <summary>
        /// Must match the number of commands built in ActionScript (DIGIAUX and DCStatc).
        /// </summary>
        public override int GetNumberOfInternalScriptParts()
        {
            return 2;
        }

        public override bool AcqInProgress
        {
            set
            {
                // Enabled only when no acquisition is running and Administration allows property
                // changes; either condition alone disables the panel.
                if (value || !Administration.CanModifyProperties())
                {
                    this.Enabled = false;
                }
                else
                {
                    Enabled = true;
                }
            }
        }

        /// <summary>
        /// Only hides or shows the cell options; their values still go into ActionScript and
        /// SaveToFile when hidden.
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            if (bEnable)
            {
                CellProperties.Visible = true;
            }
            else
            {
                CellProperties.Visible = false;
            }
        }

        public override string ActionName
        {
            // Fixed name that SaveToFile stores under the "Name" key.
            get { return "Equilibration"; }
        }

        /// <summary>
        /// Returns false only for a parsed value out of range. A potential "vs Ref" is checked
        /// against the range-dependent limits, any other versus against the highest-range limits.
        /// Duration must lie in 1..10000 inclusive, so 0.5 fails and 10000 passes. Text that does
        /// not parse throws inside the try and ends with true.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dblNewValue = Convert.ToDouble(strNewValue);

                // Rows are matched by their localized text, which LocalLanguageSupport set from
                // these same strings.
                if (lviSelectedItem.Text == Languages.Strings.PotentialV)
                {
                    string strVersus = lviSelectedItem.SubItems[2].Text;
                    // The versus cell of the edited row selects the limit pair.
                    double maxPotential = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                    double minPotential = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                    if (dblNewValue > maxPotential || dblNewValue < minPotential)
                    {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Languages.Strings.DurationS)
                {
                    if ((dblNewValue < 1) || (dblNewValue > 10000))
                    {
                        return false;
                    }
                }
            }
            catch (System.Exception)
            { }

            return true;
        }

        /// <summary>
        /// When "Voltage Range" changes, the stored potential is clamped to the limits for its
        /// versus choice. For example, 5 with a new maximum of 2 becomes "2".
        /// </summary>
        protected override void ListBoxSelChange(string strProperty, System.Windows.Forms.ListBox lb)
        {
            if (strProperty == "Voltage Range")
            {
                VoltageRange = lb.Text;

                //Equilibrate Property Adjust Voltage
                double dblVoltage = Convert.ToDouble(Properties.Items[0].SubItems[1].Text);
                // Limits are chosen as in CheckLimits, so a clamped value always passes that
                // check.
                string strVersus = Properties.Items[0].SubItems[2].Text;
                double maxPotential = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                double minPotential = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                if (dblVoltage > maxPotential)
                {
                    Properties.Items[0].SubItems[1].Text = maxPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if (dblVoltage < minPotential)
                {
                    Properties.Items[0].SubItems[1].Text = minPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Properties only gets a choice list for subitem 2, the versus column; other Properties
        /// cells get an empty list. CellProperties choices depend on the row index.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, System.Windows.Forms.ListBox lb)
        {
            if (lv.Name == "Properties")
            {
                if (m_iSelSubItemIndex == 2)
                {
                    lb.Items.Add("vs Ref");
                    lb.Items.Add("vs OC");
                }
            }
            else if (lv.Name == "CellProperties")
            {
                switch (lvi.Index)
                {
                    case 0:
                        {
                            lb.Items.Add("No");lb.Items.Add("Yes");
                            break;
                        }
                    case 1:
                        {
                            lb.Items.Add("External");
                            // "Internal" is offered only when the instrument limits say the
                            // internal cell is supported.
                            if (InstrumentLimts.IsInternalCellSupported)
                            {
                                lb.Items.Add("Internal");
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Only the duration row refuses negative input; the potential may be negative.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if (lviSelectedItem.Text == "Duration (s)")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Setting Tag throws when the section does not exist yet, so the catch adds "ActionN" and
        /// selects it again before any key is written.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            try
            {
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (System.Exception  )
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            // This action writes "0" for Segments.
            PARFile.SetKeyValue("Segments", "0");

            // Set Properties to non-culture values
            System.Globalization.CultureInfo cInfo = Languages.Strings.Culture;
            // Same en-US switch as the constructor, so the key names written here are the ones it
            // reads back.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            PARFile.SetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(Properties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Versus, Properties.Items[0].SubItems[2].Text);
            PARFile.SetKeyValue(Languages.Strings.DurationS, ConvertNDStoEnglishCulture(Properties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

            // The culture is restored only after the last key is written.
            Languages.Strings.Culture = cInfo;		// Restore Culture
        }

        private void CellProperties_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
