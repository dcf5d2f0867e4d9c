/*
 * Provides the panel for the Auxiliary Interface action, a list of five Enabled/Disabled rows:
 * Trigger In, Dispense, Trigger Out, Purge and Stir. The constructor builds the controls, sets
 * localized labels, then loads saved values from the PAR file. SaveToFile writes them back under
 * the same keys, and ActionScript turns them into a DIGIAUX command. Each part finds a row by its
 * fixed index (0 to 4, in the order InitializeComponent adds them), so reordering the rows would
 * break loading, saving and the script. A click on the list records the mouse position and then
 * goes to the base HandleClick, with LoadListBox supplying the two choices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using VersaStatLimits;

namespace PowerSTAT
{
    public class ActionUIAuxInterface : ActionUI
    {
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        /// <summary>
        /// The five editable rows; column 0 is the label, column 1 the value text, column 2 the
        /// description.
        /// </summary>
        private System.Windows.Forms.ListView Properties;
        /// <summary>
        /// A second list of four channel rows that InitializeComponent creates hidden; it is not
        /// added to m_capabilities.
        /// </summary>
        private System.Windows.Forms.ListView AdvancedProperties;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run before LocalLanguageSupport and the loading block, because
        /// both index into the Items it creates.
        /// </summary>
        public ActionUIAuxInterface(Device _Device, string strParentNode,PARFile2 PARFile) 
            : base(_Device,null, strParentNode,PARFile)
        {
            InitializeComponent();
            LocalLanguageSupport();

            // set the current culture to english, to keep from getting
            // language-specific decimal-point characters
            System.Globalization.CultureInfo oldCulture = PowerSTAT.Languages.Strings.Culture;
            // The keys are looked up with the en-US culture so they come out the same whatever the
            // display language, matching the keys SaveToFile writes.
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            // The empty catch swallows any failure, so loading stops at the first row that throws
            // and leaves that row and all later ones at their default Disabled. For example, if
            // reading Purge throws, Trigger In, Dispense and Trigger Out keep their loaded values
            // while Purge and Stir stay Disabled.
            try
            {
                this.Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TriggerIn);
                this.Properties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Dispense);
                this.Properties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TriggerOut);
                this.Properties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Purge);
                this.Properties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Stir);
            }
            catch (Exception) { }

            // This is reached even after a failure, because the catch above swallows every
            // exception.
            PowerSTAT.Languages.Strings.Culture = oldCulture;

            ActionId = VersaStatCommonDefinitions.ACTIONID.AUXINTERFACE;
            // Only the Properties list is registered with the base class's m_capabilities.
            m_capabilities.Add(this.Properties);
        }
        #region Language support
        /// <summary>
        /// method to support local language control
        /// </summary>
        private void LocalLanguageSupport()
        {
            // Header Text
            this.columnHeader10.Text = PowerSTAT.Languages.Strings.Properties;
            this.columnHeader11.Text = PowerSTAT.Languages.Strings.Value;
            this.columnHeader12.Text = PowerSTAT.Languages.Strings.Description;
            
            // Cell Text
            this.Properties.Items[0].SubItems[0].Text = PowerSTAT.Languages.Strings.TriggerIn;
            // Only the labels and descriptions are localized; the value text stays the literal
            // Enabled or Disabled, which LoadListBox offers and ActionScript compares against.
            this.Properties.Items[1].SubItems[0].Text = PowerSTAT.Languages.Strings.Dispense;
            this.Properties.Items[2].SubItems[0].Text = PowerSTAT.Languages.Strings.TriggerOut;
            this.Properties.Items[3].SubItems[0].Text = PowerSTAT.Languages.Strings.Purge;
            this.Properties.Items[4].SubItems[0].Text = PowerSTAT.Languages.Strings.Stir;

            //Change Tooltip Text
            this.Properties.Items[0].SubItems[2].Text = PowerSTAT.Languages.Strings.ExperimentWaitsForATTL;
            this.Properties.Items[1].SubItems[2].Text = PowerSTAT.Languages.Strings.UsingThe303ADispense;
            this.Properties.Items[2].SubItems[2].Text = PowerSTAT.Languages.Strings.ATTLPulseIsProvided;
            this.Properties.Items[3].SubItems[2].Text = PowerSTAT.Languages.Strings.UsingThe303APurge;
            this.Properties.Items[4].SubItems[2].Text = PowerSTAT.Languages.Strings.UsingThe303AStir;
        }
        #endregion 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (this.components != null)
                    this.components.Dispose();

            base.Dispose(disposing);
        }
        /// <summary>
        /// Every value cell starts as Disabled and is underlined; UseItemStyleForSubItems is false
        /// so each sub-item's own font applies. MouseDown and Click are wired only on Properties.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Trigger In"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Underline)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Experiment waits for a TTL pulse to be provided on pin 2 of the Auxiliary Interface")}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Dispense"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Underline)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Using the 303A Static Mercury Drop Electrode (SMDE), DISLODGE/DISPENSE operation")}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Trigger Out"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Underline)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "A TTL pulse is provided on pin 4 of the Auxiliary Interface")}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Purge"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Underline)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Using the 303A Static Mercury Drop Electrode (SMDE), PURGE operation")}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Stir"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Underline)),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Using the 303A Static Mercury Drop Electrode (SMDE), STIR operation")}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new string[] {
            "Channel 0",
            "Disabled",
            "(AI0) on the Advanced Auxiliary Interface Option"}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new string[] {
            "Channel 1",
            "Disabled",
            "(AI1) on the Advanced Auxiliary Interface Option"}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new string[] {
            "Channel 2",
            "Disabled",
            "(AI2) on the Advanced Auxiliary Interface Option"}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new string[] {
            "Channel 3",
            "Disabled",
            "(AI3) on the Advanced Auxiliary Interface Option"}, -1);
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.AdvancedProperties = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // Properties
            // 
            this.Properties.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.Properties.AutoArrange = false;
            this.Properties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem1.Tag = "0~2~0";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem2.Tag = "0~2~0";
            listViewItem2.UseItemStyleForSubItems = false;
            listViewItem14.Tag = "0~2~0";
            listViewItem14.UseItemStyleForSubItems = false;
            listViewItem15.Tag = "0~2~0";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem17.Tag = "0~2~0";
            listViewItem17.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem14,
            listViewItem15,
            listViewItem17});
            this.Properties.LabelWrap = false;
            this.Properties.Location = new System.Drawing.Point(0, 2);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(568, 113);
            this.Properties.TabIndex = 13;
            this.Properties.TabStop = false;
            this.Properties.UseCompatibleStateImageBehavior = false;
            this.Properties.View = System.Windows.Forms.View.Details;
            this.Properties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Properties_MouseDown);
            this.Properties.Click += new System.EventHandler(this.Properties_Click);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Property";
            this.columnHeader10.Width = 64;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Value";
            this.columnHeader11.Width = 53;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Description";
            this.columnHeader12.Width = 458;
            // 
            // AdvancedProperties
            // 
            this.AdvancedProperties.AutoArrange = false;
            this.AdvancedProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.AdvancedProperties.Font = new System.Drawing.Font("Arial", 8F);
            this.AdvancedProperties.FullRowSelect = true;
            this.AdvancedProperties.GridLines = true;
            this.AdvancedProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem18.Tag = "0~2~0";
            listViewItem19.Tag = "0~2~0";
            listViewItem20.Tag = "0~2~0";
            listViewItem21.Tag = "0~2~0";
            this.AdvancedProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem18,
            listViewItem19,
            listViewItem20,
            listViewItem21});
            this.AdvancedProperties.Location = new System.Drawing.Point(0, 135);
            this.AdvancedProperties.MultiSelect = false;
            this.AdvancedProperties.Name = "AdvancedProperties";
            this.AdvancedProperties.Scrollable = false;
            this.AdvancedProperties.Size = new System.Drawing.Size(568, 49);
            this.AdvancedProperties.TabIndex = 14;
            this.AdvancedProperties.TabStop = false;
            this.AdvancedProperties.UseCompatibleStateImageBehavior = false;
            this.AdvancedProperties.View = System.Windows.Forms.View.Details;
            this.AdvancedProperties.Visible = false;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Advanced Property";
            this.columnHeader1.Width = 99;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 51;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Description";
            this.columnHeader3.Width = 414;
            // 
            // ActionUIAuxInterface
            // 
            this.Controls.Add(this.AdvancedProperties);
            this.Controls.Add(this.Properties);
            this.Name = "ActionUIAuxInterface";
            this.ResumeLayout(false);
        }

        private void Properties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }
        /// <summary>
        /// Stores the press point, relative to the list, in the base fields m_iX and m_iY before
        /// the Click event arrives.
        /// </summary>
        private void Properties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }
        public override void AdjustChildWindowsHeight()
        {
            // Sizes the list so it ends 5 pixels below the last row, since Scrollable is false;
            // for example, if the last row's bottom is 100, the height becomes 105. It relies on
            // the list having at least one row.
            this.Properties.Size = new System.Drawing.Size(this.Properties.Size.Width, this.Properties.Items[this.Properties.Items.Count - 1].Bounds.Bottom + 5);
        }
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            // Only the Properties list gets choices; any other list view leaves the list box
            // empty.
            if (lv.Name == "Properties")
            {
                lb.Items.Add("Enabled");
                lb.Items.Add("Disabled");
            }
        }
        #region Properties
        /// <summary>
        /// A fixed English name that SaveToFile stores under the Name key.
        /// </summary>
        public override string ActionName
        {
            get
            {
                return "Auxiliary Interface";
            }
        }
        public override string ActionScript
	    {
		    get
		    {
                // Arguments go in the order Stir, Purge, 0, Dispense, Trigger Out, 0, Trigger In,
                // each 1 only when the value text is exactly Enabled. With only Stir and Trigger
                // In enabled the result is DIGIAUX(1,0,0,0,0,0,1).
                string cmd =  "DIGIAUX(";

                // STIR/PURGE FLAGS
                // "StirFlag(purgeFlag)"
                if (this.Properties.Items[4].SubItems[1].Text == "Enabled")
                {
                    cmd += "1,";
                }
                else cmd += "0,";

                if (this.Properties.Items[3].SubItems[1].Text == "Enabled")
                {
                    cmd += "1,";
                }
                else cmd += "0,";

                // stir speed ignored
                cmd += "0,";

                if (this.Properties.Items[1].SubItems[1].Text == "Enabled")
                {
                    cmd += "1,";
                }
                else cmd += "0,";

                if (this.Properties.Items[2].SubItems[1].Text == "Enabled")
                {
                    cmd += "1,";
                }
                else cmd += "0,";

                // The sixth argument is always written as 0.
                cmd += "0,";

                if (this.Properties.Items[0].SubItems[1].Text == "Enabled")
                {
                    cmd += "1)";
                }
                else cmd += "0)";

                return cmd;
		    }
	    }
        #endregion
        #region Save/Load
        /// <summary>
        /// method to save an ActionAuxInterface to a PARFile
        /// </summary>
        /// <param name="iIndex">index of the ActionAuxInterface</param>
        /// <param name="PARFile">the file to save to</param>
        public override void SaveToFile(int iIndex, PowerSTAT.PARFile2 PARFile)
        {

            // If selecting the ActionN section through Tag throws, the section is added and then
            // selected, so the key writes below always go into it; iIndex 3 gives Action3.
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
            PARFile.SetKeyValue("ParentNode", this.m_strParentNode);

            System.Globalization.CultureInfo oldCulture = PowerSTAT.Languages.Strings.Culture;
            // Same en-US switch as in the constructor, so saved keys match the ones it reads back.
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TriggerIn, this.Properties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Dispense, this.Properties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TriggerOut, this.Properties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Purge, this.Properties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Stir, this.Properties.Items[4].SubItems[1].Text);

            PowerSTAT.Languages.Strings.Culture = oldCulture;
        }
        #endregion
    }
}
