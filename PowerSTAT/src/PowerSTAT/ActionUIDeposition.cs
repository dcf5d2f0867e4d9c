/*
 * Builds the deposition step: it holds the cell at a set potential for a set time and turns the
 * stirrer on. The constructor fills two lists from the current PARFile section, reading en-US
 * keys, and shows the stored numbers in the user's culture. SaveToFile does the reverse. Edits are
 * checked per key by CheckLimits and again after the edit by CheckLimitsOnEditLeave. Changing the
 * reference clamps the potential to that reference's bounds. ActionScript turns the cells into a
 * three-command script. The mouse handlers store the press point in m_iX/m_iY, shared with the
 * base class HandleClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace PowerSTAT
{
    /// <summary>
    /// Pre-experiment deposition: the cell is held at a potential for a time with the stirrer on
    /// (stripping analysis), then the stirrer is switched off again. No data is stored.
    /// </summary>
    public class ActionUIDeposition : ActionUI
    {
        #region UI Stuff

        /// <summary>
        /// Fixed caption; LocalLanguageSupport does not translate it.
        /// </summary>
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Row 0 is "leave cell on" and row 1 is "cell to use", both chosen from lists.
        /// ActionScript, SaveToFile and the constructor address them by index, so the row order
        /// must not change.
        /// </summary>
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        /// <summary>
        /// Row 0 is the potential, with its value in column 1 and its reference ("vs Ref" or "vs
        /// OC") in column 2. Row 1 is the duration in seconds, and its column 2 is empty. The rows
        /// are addressed by index throughout.
        /// </summary>
        private System.Windows.Forms.ListView Properties;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.ComponentModel.Container components = null;

        #endregion

        /// <summary>
        /// The calls must run in this order: create the rows, localize their labels, then overwrite
        /// the values from the file.
        /// </summary>
        public ActionUIDeposition(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            :
            base(_Device, limits, strParentNode, PARFile)
        {
            InitializeComponent();

            // Row labels must become the current-culture strings, because CheckLimits and
            // CanBeNegative find a row by comparing its text with Languages.Strings.
            LocalLanguageSupport();

            // Set Properties to non-culture values
            System.Globalization.CultureInfo cInfo = Languages.Strings.Culture;
            // Strings.Culture is global, so the keys are built in en-US whatever language the user
            // has chosen.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            try
            {
                // Keys are the en-US row names; a missing key leaves the designer defaults of the
                // rows not yet read.
                Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Value);
                Properties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Versus);
                Properties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DurationS);
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);
            }
            catch (System.Exception)
            {
            }
            // The catch above swallows every exception, so the culture is always restored here.
            Languages.Strings.Culture = cInfo;

            // Stored numbers use the English decimal separator; shown in the user's culture.
            Properties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[0].SubItems[1].Text);
            // The duration's stored text is converted in the same way as the potential, e.g. "60"
            // stays "60" and "0.5" shows as "0,5" under a comma culture.
            Properties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[1].SubItems[1].Text);

            ActionId = VersaStatCommonDefinitions.ACTIONID.DEPOSITION;
            m_capabilities.Add(Properties);
            m_capabilities.Add(CellProperties);
        }

        #region Suport for local language

        /// <summary>
        /// Only the headers and the label cell of each row are localized; the value cells keep
        /// their text.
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
        }

        #endregion

        #region Component Designer Code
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
            this.label1.Text = "Cell ON, Stirrer ON";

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
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            listViewItem13.Tag = "0~1~2";
            listViewItem13.UseItemStyleForSubItems = false;
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "60", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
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
            this.Name = "ActionUIDeposition";
            this.ResumeLayout(false);

        }
        #endregion

        private void Properties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        /// <summary>
        /// MouseDown fires before Click, so the point stored here belongs to the same press that
        /// HandleClick then handles.
        /// </summary>
        private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// The cell list shares the same click and mouse-point handling as the main list.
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
        /// Each list is sized to end 5 pixels below its last row. With Scrollable false, this keeps
        /// every row visible without scroll bars.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            Properties.Size = new System.Drawing.Size(Properties.Width, Properties.Items[Properties.Items.Count - 1].Bounds.Bottom + 5);
            // The cell list sits 5 pixels below the resized main list.
            CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Properties.Bottom + 5);
            CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        /// <summary>
        /// Stirrer on (first DIGIAUX flag), the potentiostatic hold with the same arguments as
        /// Equilibration, then all auxiliary outputs off: three commands.
        /// </summary>
        public override string ActionScript
        {
            get
            {
                // This runs before any cell is read, so the script is built from whatever text the
                // cells hold afterwards.
                EnsureTextBoxIsClosed();

                string strVMPAction = "";

                // A DIGIAUX argument of 1 in the first position turns the first auxiliary output
                // on before the hold starts.
                strVMPAction = strVMPAction + "DIGIAUX(1,0,0,0,0,0,0)";
                // DC static potential
                strVMPAction = strVMPAction + "DCStatc(";
                // Adjust voltage from GUI to firmware
                strVMPAction = strVMPAction + ConvertNDStoEnglishCulture(((Convert.ToDouble(Properties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                // The reference text goes out exactly as shown, "vs Ref" or "vs OC".
                strVMPAction = strVMPAction + Properties.Items[0].SubItems[2].Text + ",";
                strVMPAction = strVMPAction + "1" + ",";
                // The duration is sent unscaled, only converted to the English decimal separator.
                strVMPAction = strVMPAction + ConvertNDStoEnglishCulture(Properties.Items[1].SubItems[1].Text) + ",";
                strVMPAction = strVMPAction + "NONE" + ",";
                strVMPAction = strVMPAction + "PSTAT" + ",";
                strVMPAction = strVMPAction + "NONE" + ",";
                strVMPAction = strVMPAction + "<" + ",";
                strVMPAction = strVMPAction + "0" + ",";
                strVMPAction = strVMPAction + "NONE" + ",";
                strVMPAction = strVMPAction + "<" + ",";
                strVMPAction = strVMPAction + "0" + ",";
                strVMPAction = strVMPAction + "AUTO" + ",";
                strVMPAction = strVMPAction + "AUTO" + ",";
                strVMPAction = strVMPAction + "AUTO" + ",";
                strVMPAction = strVMPAction + "AUTO" + ",";
                strVMPAction = strVMPAction + "AUTO" + ",";
                strVMPAction = strVMPAction + "DISABLED" + ",";
                strVMPAction = strVMPAction + "0" + ",";
                strVMPAction = strVMPAction + "NO" + ",";
                // The cell-to-use value comes before leave-cell-on here, which is the reverse of
                // their row order.
                strVMPAction = strVMPAction + CellProperties.Items[1].SubItems[1].Text + ",";	// cell to use
                strVMPAction = strVMPAction + CellProperties.Items[0].SubItems[1].Text + ",";	// leave cell on
                strVMPAction = strVMPAction + "AUTO" + ",";
                strVMPAction = strVMPAction + "AUTO" + ",";
                strVMPAction = strVMPAction + "0" + ",";
                strVMPAction = strVMPAction + "+/-6V" + ",";
                strVMPAction = strVMPAction + "Fast" + ")";
                // The commands are joined with no separator. This is the third of the three parts
                // counted by GetNumberOfInternalScriptParts, and it sets every auxiliary output to
                // 0.
                strVMPAction = strVMPAction + "DIGIAUX(0,0,0,0,0,0,0)";

                return strVMPAction;
            }
        }

        public override int GetNumberOfInternalScriptParts()
        {
            // This count must match the number of commands that ActionScript concatenates.
            return 3;
        }

        public override int GetNumberOfInternalSegments()
        {
            return 0;
        }

        public override bool AcqInProgress
        {
            set
            {
                // The step locks while an acquisition runs, and also at any time the user may not
                // modify properties.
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

        public override void Advanced(bool bEnable)
        {
            // Only the cell options are hidden; potential and duration stay visible in both modes.
            CellProperties.Visible = bEnable;
        }

        public override string ActionName
        {
            get { return "Deposition"; }
        }

        /// <summary>
        /// The potential must lie within the applied potential range for its reference; the
        /// duration from 1 to 10000 seconds.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                // The per-key check hands over the candidate text. Rows other than potential and
                // duration accept any number.
                double dblNewValue = Convert.ToDouble(strNewValue);

                if (lviSelectedItem.Text == Languages.Strings.PotentialV)
                {
                    string strVersus = lviSelectedItem.SubItems[2].Text;
                    // The bounds depend on the reference. "vs Ref" uses the applied potential
                    // range, and any other text uses the highest-range bounds.
                    double maxPotential = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                    double minPotential = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                    if (dblNewValue > maxPotential || dblNewValue < minPotential)
                    {
                        return false;
                    }
                }

                if (lviSelectedItem.Text == Languages.Strings.DurationS)
                {
                    // Both ends are inclusive: 1 and 10000 pass, while 0.5 and 10001 are refused.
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
        /// A value that got into the cell without the per-key check (pasted) and breaks the limits
        /// is put back to the text shown before the edit.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            // This re-checks the text now in the cell rather than strNewValue, so a value that
            // reached the cell without the per-key check is still caught.
            if (!CheckLimits(lviSelectedItem, iSelSubItemIndex, lviSelectedItem.SubItems[iSelSubItemIndex].Text))
            {
                lviSelectedItem.SubItems[iSelSubItemIndex].Text = strLastText;
            }
        }

        /// <summary>
        /// A new reference moves a potential that is outside the bounds of that reference to the
        /// nearest bound.
        /// </summary>
        protected override void ListBoxLostFocus(string strProperty, ListBox lb)
        {
            // The row text identifies the potential row; other list closings change nothing here.
            if (strProperty == Languages.Strings.PotentialV)
            {
                try
                {
                    // If the value cannot be parsed, the exception is caught and the cell keeps
                    // its text.
                    double dblVoltage = Convert.ToDouble(Properties.Items[0].SubItems[1].Text);
                    string strVersus = Properties.Items[0].SubItems[2].Text;
                    double maxPotential = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                    double minPotential = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                    // Example: a potential of 5 with a maximum of 2 becomes "2" in the current
                    // culture. Since the maximum is at least the minimum, at most one of the two
                    // branches changes the value.
                    if (dblVoltage > maxPotential)
                    {
                        Properties.Items[0].SubItems[1].Text = maxPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                    if (dblVoltage < minPotential)
                    {
                        Properties.Items[0].SubItems[1].Text = minPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
                catch (Exception) { }
            }
        }

        protected override void LoadListBox(ListView lv, ListViewItem lvi, System.Windows.Forms.ListBox lb)
        {
            if (lv.Name == "Properties")
            {
                // In the main list, only the Versus column opens a choice list; numeric cells get
                // no items.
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
                            lb.Items.Add("No"); lb.Items.Add("Yes");
                            break;
                        }
                    case 1:
                        {
                            lb.Items.Add("External");
                            // "Internal" is offered only on instruments that report support for an
                            // internal cell.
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

        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            // Only the duration refuses a sign; the potential may be negative, as its default of
            // -1 shows.
            if (lviSelectedItem.Text == Languages.Strings.DurationS)
            {
                return false;
            }
            return true;
        }

        public override string GetParameters()
        {
            string retStr = ActionName + ":" + "\n";
            foreach (ListViewItem lvi in Properties.Items)
            {
                // Each main row prints as "  name = value versus". The duration's empty third
                // column leaves a trailing space.
                retStr += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
            }
            retStr += GetCommonParameters(CellProperties);
            return retStr;
        }

        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            // If assigning Tag throws, the section is added and then selected.
            try
            {
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (System.Exception)
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);

            System.Globalization.CultureInfo cInfo = Languages.Strings.Culture;
            // Keys are written in en-US so that they match the keys the constructor reads under
            // any UI language.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            // Numbers are stored with the English decimal separator; the constructor converts them
            // back for display.
            PARFile.SetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(Properties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.PotentialV + "," + Languages.Strings.Versus, Properties.Items[0].SubItems[2].Text);
            PARFile.SetKeyValue(Languages.Strings.DurationS, ConvertNDStoEnglishCulture(Properties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

            Languages.Strings.Culture = cInfo;		// Restore Culture
        }
    }
}
