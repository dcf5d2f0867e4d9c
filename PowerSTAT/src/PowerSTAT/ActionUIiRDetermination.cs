/*
 * Provides the settings panel for a sequence step that measures the cell's uncompensated
 * resistance, where the only setting is which cell to use. The constructor reads that cell from
 * the loaded parameter file and SaveToFile writes it back under the same en-US key, so a saved
 * step reloads in any UI language. ActionScript wraps the cell in an ACSTATC command whose other
 * arguments are fixed, then adds a one second TimeDly. Clicks on the list go to the base
 * HandleClick after MouseDown has stored the pointer position, and LoadListBox fills the choices
 * offered for the cell.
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
    /// <summary>
    /// Measures the uncompensated resistance (Ru) of the cell on its own, with the same AC
    /// measurement the techniques insert before themselves when their iR compensation is enabled,
    /// followed by the same one second "IR Determination" delay.
    /// </summary>
    public class ActionUIiRDetermination : ActionUI
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView CellProperties;
        private ColumnHeader columnHeader14;
        private ColumnHeader columnHeader16;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The designer default "External" stays in the value column when the parameter file lookup
        /// throws, because the exception is swallowed.
        /// </summary>
        public ActionUIiRDetermination(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile)
        {
            InitializeComponent();
            LocalLanguageSupport();

            // The current culture is saved so the UI language can be restored once the key lookup
            // is done.
            CultureInfo ci = Strings.Culture;
            // Keys are the en-US row names whatever the UI language.
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            try
            {
                // Row 0 is the only row, and sub-item 1 is its value column.
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);
            }
            catch (Exception) { }
            Strings.Culture = ci;

            ActionId = VersaStatCommonDefinitions.ACTIONID.IRDETERMINATION;

            m_capabilities.Add(CellProperties);
        }

        /// <summary>
        /// Runs after InitializeComponent and replaces the designer's English texts in the UI
        /// culture, which the key lookups do not use.
        /// </summary>
        private void LocalLanguageSupport()
        {
            label1.Text = Strings.DeterminingRu;
            CellProperties.Columns[0].Text = Strings.CellProperties;
            CellProperties.Columns[1].Text = Strings.Value;
            CellProperties.Items[0].Text = Strings.CellToUse;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.label1 = new System.Windows.Forms.Label();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 17);
            this.label1.TabIndex = 14;
            this.label1.Text = "Determining Ru...";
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
            listViewItem1.Tag = "0~2";
            listViewItem1.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.CellProperties.Location = new System.Drawing.Point(0, 25);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 45);
            this.CellProperties.TabIndex = 13;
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
            this.columnHeader16.Width = 69;
            // 
            // ActionUIiRDetermination
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CellProperties);
            this.Name = "ActionUIiRDetermination";
            this.ResumeLayout(false);

        }
        #endregion

        private void CellProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        /// <summary>
        /// MouseDown fires before Click, so m_iX and m_iY hold this press's position by the time
        /// HandleClick runs.
        /// </summary>
        private void CellProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        public override void AdjustChildWindowsHeight()
        {
            // The list is not scrollable, so its height is fitted to the last row's bottom plus 5
            // pixels; a row ending at 38 gives a height of 43.
            CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        /// <summary>
        /// The fixed fields are those the potentiostatic techniques send for their iR
        /// determination; only the cell to use comes from the panel.
        /// </summary>
        public override string ActionScript
        {
            // The ACSTATC call closes with ")" and TimeDly follows with no separator between them;
            // these are the two parts GetNumberOfInternalScriptParts reports.
            get
            {
                string strResult = "";
                strResult += "ACSTATC(";
                strResult += "0.010,";  //initialdelay
                strResult += "0,";  //quiet time
                strResult += "vs OC,"; //Versus
                strResult += "IRDET,";  //Action - IR Determine
                strResult += "PSTAT,"; //Cell type
                strResult += "AUTO,"; //Mode
                strResult += "AUTO,"; //Range
                // Inserted as shown in the panel, either "External" or "Internal" as offered by
                // LoadListBox, or whatever the parameter file held.
                strResult += CellProperties.Items[0].SubItems[1].Text + ","; //Cell to use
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
                strResult += "TimeDly(0,1,IR Determination)";       //Don't translate - action name
                return strResult;
            }
        }

        public override int GetNumberOfInternalScriptParts()
        {
            return 2;
        }

        public override int GetNumberOfInternalSegments()
        {
            return 0;
        }

        /// <summary>
        /// There is no getter, so this property can only be set; the panel stays editable only
        /// while no acquisition runs and Administration.CanModifyProperties allows changes.
        /// </summary>
        public override bool AcqInProgress
        {
            set
            {
                if (!value && Administration.CanModifyProperties())
                    this.Enabled = true;
                else
                    this.Enabled = false;
            }
        }

        /// <summary>
        /// The only setting is chosen from a list, so no typed value reaches this check.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            return true;
        }

        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            // "Internal" is offered only when limits are known and report internal cell support,
            // so with null limits "External" is the only choice.
            if (lv.Name == "CellProperties")
            {
                lb.Items.Add("External");
                if (InstrumentLimts != null && InstrumentLimts.IsInternalCellSupported)
                {
                    lb.Items.Add("Internal");
                }
            }
        }

        public override string ActionName
        {
            get { return "iR Determination"; }
        }

        /// <summary>
        /// Returns the action name, a colon and a newline, followed by the list's rows as formatted
        /// by GetCommonParameters.
        /// </summary>
        public override string GetParameters()
        {
            string retStr = ActionName + ":" + "\n";
            retStr += GetCommonParameters(CellProperties);
            return retStr;
        }

        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            // Selects the section "Action" plus the index, for example "Action3"; if selecting it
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
            // The value is written under the en-US row name, the same key the constructor reads.
            CultureInfo ci = Strings.Culture;
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[0].SubItems[1].Text);
            Strings.Culture = ci;
        }
    }
}
