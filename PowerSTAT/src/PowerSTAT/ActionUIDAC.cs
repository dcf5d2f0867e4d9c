/*
 * A script action panel that holds one potential value for a DAC command. A one-row list view
 * shows the value; the constructor reads it from a PAR file section, SaveToFile writes it back,
 * and ActionScript turns it into a SETDAC_ line after scaling. Both read and write switch
 * Strings.Culture to en-US around the key lookup so the key text does not depend on the UI
 * language. Numbers pass through the NDS culture converters, so files hold English number format
 * while the list shows the current culture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PowerSTAT.Languages;
using System.Globalization;

namespace PowerSTAT
{
    public class ActionUIDAC : ActionUI
    {
        /// <summary>
        /// The single row holds the label in column 0 and the editable potential in sub-item 1;
        /// every member here reads that one cell.
        /// </summary>
        System.Windows.Forms.ListView Properties;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code

        public ActionUIDAC(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile)
        {
            InitializeComponent();
            LocalLanguageSupport();

            // The key is built from en-US resource strings so the same PAR file is read whatever
            // the UI language is. If the key is absent or the lookup throws, the cell keeps the
            // designer default "0". The catch swallows the error before the restore line, so the
            // culture is put back in either case.
            CultureInfo ci = Strings.Culture;

            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            try
            {
                Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Value);
            }
            catch (Exception) { }
            Strings.Culture = ci;

            // The file value is in English number format. This converts it for display, and
            // ActionScript and CheckLimits later parse the cell in the current culture.
            Properties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[0].SubItems[1].Text);

            ActionId = VersaStatCommonDefinitions.ACTIONID.DAC;

            // Registers the list view with the base class collection.
            m_capabilities.Add(Properties);
        }

        private void LocalLanguageSupport()
        {
            Properties.Columns[0].Text = Strings.Properties;
            Properties.Columns[1].Text = Strings.Value;
            Properties.Items[0].Text = Strings.PotentialV;
        }
        ////================This Dispose function is used for cleaning memory after usage.=========================////
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // Properties
            // 
            this.Properties.AutoArrange = false;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Properties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem1.Tag = "0~1";
            listViewItem1.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.Properties.Location = new System.Drawing.Point(0, 3);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(224, 45);
            this.Properties.TabIndex = 13;
            this.Properties.TabStop = false;
            this.Properties.UseCompatibleStateImageBehavior = false;
            this.Properties.View = System.Windows.Forms.View.Details;
            this.Properties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Properties_MouseDown);
            this.Properties.Click += new System.EventHandler(this.Properties_Click);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Properties";
            this.columnHeader6.Width = 121;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 101;
            // 
            // ActionUIDAC
            // 
            this.Controls.Add(this.Properties);
            this.Name = "ActionUIDAC";
            this.ResumeLayout(false);

        }

        #endregion
        private void Properties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void Properties_MouseDown(object sender, MouseEventArgs e)
        {
            // MouseDown fires before Click, so the position is already stored when
            // Properties_Click hands off to HandleClick.
            m_iX = e.X;
            m_iY = e.Y;
        }

        public override void AdjustChildWindowsHeight()
        {
            // Height follows the bottom of the last row plus 5 pixels. With one row ending at 40,
            // the list becomes 45 high, as in the designer.
            Properties.Size = new Size(Properties.Width, Properties.Items[Properties.Items.Count - 1].Bounds.Bottom + 5);
        }

        public override string ActionScript
        {
            get
            {
                string strOut = "";
                // The displayed value is divided by the scale factor, multiplied by the polarity
                // multiplier, and written in English format. For example, a cell of 1.5 with a
                // factor of 2 and a multiplier of -1 gives SETDAC_(-0.75). A cell that does not
                // parse throws here.
                strOut += "SETDAC_(" + ConvertNDStoEnglishCulture(((Convert.ToDouble(Properties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ")";
                return strOut;
            }
        }

        public override int GetNumberOfInternalSegments()
        {
            // A DAC setting has no internal segments.
            return 0;
        }

        public override bool AcqInProgress
        {
            set
            {
                // The panel is enabled only while no acquisition runs and Administration allows
                // edits.
                if (!value && Administration.CanModifyProperties())
                    this.Enabled = true;
                else
                    this.Enabled = false;

            }
        }
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                Double dNewValue = Convert.ToDouble(strNewValue);
                // The limit applies to the entered value, before the scale factor used in
                // ActionScript. Text that does not parse falls to the catch and is accepted.
                if (Math.Abs(dNewValue) > InstrumentLimts.MaxDACVoltage) return false;
            }
            catch (Exception) { }
            return true;
        }

        public override string ActionName
        {
            get { return "DAC Control"; }
        }

        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            try
            {
                // Setting Tag throws when the section does not exist yet, so the catch creates the
                // section and selects it.
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (Exception)
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            CultureInfo ci = Strings.Culture;
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            // Written under the same en-US key and in English number format, matching what the
            // constructor reads.
            PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(Properties.Items[0].SubItems[1].Text));
            Strings.Culture = ci;
        }

        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            // Negative potentials are allowed.
            return true;
        }
    }
}
