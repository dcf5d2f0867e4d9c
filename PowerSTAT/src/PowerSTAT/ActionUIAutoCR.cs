/*
 * Provides the editor for an auto current range setup step: a three-row property list for the
 * maximum, minimum and initial current range, plus a vertical ladder of sixteen range labels. The
 * labels are colored to show which ranges the instrument offers, which lie between the chosen
 * minimum and maximum, and which one is the start. The constructor loads the values from the
 * current PAR file section. The user picks values from list boxes filled with the instrument's
 * range strings, ListBoxLostFocus keeps them consistent, and SaveToFile and ActionScript write
 * them back out. GetMaxRange, GetMinRange and GetStartRange turn range text into CurrentRanges
 * integers, and AdjustRanges compares those integers to recolor the labels on every list box
 * selection change. Row order 0, 1, 2 is relied on throughout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using UsbDevice;

namespace PowerSTAT
{
    /// <summary>
    /// Summary description for ActionUIAutoCR.
    /// </summary>
	public class ActionUIAutoCR : PowerSTAT.ActionUI
	{

        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Holds the three editable rows in fixed order: 0 is the maximum, 1 the minimum and 2 the
        /// initial current range. Column 0 is the caption, which also serves as the PAR file key,
        /// and column 1 is the value text, "Auto" until it is loaded or picked.
        /// </summary>
        private System.Windows.Forms.ListView Properties;
        /// <summary>
        /// The range labels all sit at x 474, each 15 pixels below the next larger range, from 20A
        /// at the top to 80fA at the bottom. Each label's Text is also the string the range helpers
        /// compare against, so changing a label's text changes which range strings are recognized.
        /// </summary>
        private System.Windows.Forms.Label lb2A;
        private System.Windows.Forms.Label lb200mA;
        private System.Windows.Forms.Label lb20mA;
        private System.Windows.Forms.Label lb2mA;
        private System.Windows.Forms.Label lb200uA;
        private System.Windows.Forms.Label lb20uA;
        private System.Windows.Forms.Label lb2uA;
        private System.Windows.Forms.Label lb200nA;
        private System.Windows.Forms.Label lb20nA;
        private System.Windows.Forms.Label lb2nA;
        private System.Windows.Forms.Label lb400fA;
        private System.Windows.Forms.Label lb200pA;
        private System.Windows.Forms.Label lb20pA;
        private System.Windows.Forms.Label lb4pA;
        private System.Windows.Forms.Label lb20A;
        private System.Windows.Forms.Label lb80fA;
		/// <summary>
		/// Builds the controls, loads the three values from the current section of PARFile, colors
		/// the labels, sets the action id, and adds Properties to the base m_capabilities list.
		/// </summary>
		public ActionUIAutoCR(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Runs after InitializeComponent because it writes into the column headers that method
            // creates.
            LocalLanguageSupport();
            try
            {
                // Switches Strings.Culture to en-US while reading, matching the culture SaveToFile
                // sets while writing these same keys; the previous culture is kept to put back
                // afterwards.
                System.Globalization.CultureInfo SaveCulture = PowerSTAT.Languages.Strings.Culture;
                PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                try
                {
                    // Each key is the row caption. If a read throws, the catch below skips that
                    // row and every row after it, so those rows keep the designer default "Auto".
                    this.Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(this.Properties.Items[0].SubItems[0].Text);
                    this.Properties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(this.Properties.Items[1].SubItems[0].Text);
                    this.Properties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(this.Properties.Items[2].SubItems[0].Text);
                }
                catch (Exception)
                {
                }
                // Placed after the inner try/catch so the saved culture is restored even when a
                // read fails.
                PowerSTAT.Languages.Strings.Culture = SaveCulture;
            }
            catch (Exception)
            {
            }

            // Colors the labels from the values just loaded; no list box is passed, so only the
            // stored row values count.
            AdjustRanges();

            //all classes must identify themselves
            ActionId = VersaStatCommonDefinitions.ACTIONID.AUTOCR;

            //append your properties to the common properties
            //CommonLists contains the common properties.
            //NewList must contain a string identifier of your Action for later retrieval
            m_capabilities.Add(this.Properties);
		}

        /// <summary>
        /// Translates only the column headers. Row captions keep the English text from
        /// InitializeComponent because SaveToFile and the constructor use them as PAR key names, so
        /// translating them would change the keys.
        /// </summary>
        private void LocalLanguageSupport()
        {
            this.Properties.Columns[0].Text = PowerSTAT.Languages.Strings.Properties;
            this.Properties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Maximum Current Range to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif",8.25F, System.Drawing.FontStyle.Underline, GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Minimum Current Range to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif",8.25F, System.Drawing.FontStyle.Underline, GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif",8.25F, System.Drawing.FontStyle.Underline, GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            lb2A = new System.Windows.Forms.Label();
            lb200mA = new System.Windows.Forms.Label();
            lb20mA = new System.Windows.Forms.Label();
            lb2mA = new System.Windows.Forms.Label();
            lb200uA = new System.Windows.Forms.Label();
            lb20uA = new System.Windows.Forms.Label();
            lb2uA = new System.Windows.Forms.Label();
            lb200nA = new System.Windows.Forms.Label();
            lb20nA = new System.Windows.Forms.Label();
            lb2nA = new System.Windows.Forms.Label();
            lb400fA = new System.Windows.Forms.Label();
            lb200pA = new System.Windows.Forms.Label();
            lb20pA = new System.Windows.Forms.Label();
            lb4pA = new System.Windows.Forms.Label();
            lb80fA = new System.Windows.Forms.Label();
            lb20A = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Properties
            // 
            this.Properties.AutoArrange = false;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif",8.25F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Properties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem14.Tag = "0~2";
            listViewItem14.UseItemStyleForSubItems = false;
            listViewItem15.Tag = "0~2";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem16.Tag = "0~2";
            listViewItem16.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem14,
            listViewItem15,
            listViewItem16});
            this.Properties.Location = new System.Drawing.Point(3, 3);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(241, 85);
            this.Properties.TabIndex = 11;
            this.Properties.TabStop = false;
            this.Properties.UseCompatibleStateImageBehavior = false;
            this.Properties.View = System.Windows.Forms.View.Details;
            this.Properties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Properties_MouseDown);
            this.Properties.Click += new System.EventHandler(this.Properties_Click);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Properties";
            this.columnHeader6.Width = 166;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 73;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif",9.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(185, 17);
            this.label1.TabIndex = 12;
            // 
            // lb2A
            // 
            lb2A.BackColor = SystemColors.Control;
            lb2A.BorderStyle = BorderStyle.FixedSingle;
            lb2A.FlatStyle = FlatStyle.System;
            lb2A.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb2A.Location = new System.Drawing.Point(474, 16);
            lb2A.Name = "lb2A";
            lb2A.Size = new System.Drawing.Size(70, 14);
            lb2A.TabIndex = 15;
            lb2A.Text = "2A";
            lb2A.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb200mA
            //
            lb200mA.BackColor = SystemColors.Control;
            lb200mA.BorderStyle = BorderStyle.FixedSingle;
            lb200mA.FlatStyle = FlatStyle.System;
            lb200mA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb200mA.Location = new System.Drawing.Point(474, 31);
            lb200mA.Name = "lb200mA";
            lb200mA.Size = new System.Drawing.Size(70, 14);
            lb200mA.TabIndex = 16;
            lb200mA.Text = "200mA";
            lb200mA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb20mA
            //
            lb20mA.BackColor = SystemColors.Control;
            lb20mA.BorderStyle = BorderStyle.FixedSingle;
            lb20mA.FlatStyle = FlatStyle.System;
            lb20mA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb20mA.Location = new System.Drawing.Point(474, 46);
            lb20mA.Name = "lb20mA";
            lb20mA.Size = new System.Drawing.Size(70, 14);
            lb20mA.TabIndex = 17;
            lb20mA.Text = "20mA";
            lb20mA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb2mA
            //
            lb2mA.BackColor = SystemColors.Control;
            lb2mA.BorderStyle = BorderStyle.FixedSingle;
            lb2mA.FlatStyle = FlatStyle.System;
            lb2mA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb2mA.Location = new System.Drawing.Point(474, 61);
            lb2mA.Name = "lb2mA";
            lb2mA.Size = new System.Drawing.Size(70, 14);
            lb2mA.TabIndex = 18;
            lb2mA.Text = "2mA";
            lb2mA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb200uA
            //
            lb200uA.BackColor = SystemColors.Control;
            lb200uA.BorderStyle = BorderStyle.FixedSingle;
            lb200uA.FlatStyle = FlatStyle.System;
            lb200uA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb200uA.Location = new System.Drawing.Point(474, 76);
            lb200uA.Name = "lb200uA";
            lb200uA.Size = new System.Drawing.Size(70, 14);
            lb200uA.TabIndex = 19;
            lb200uA.Text = "200uA";
            lb200uA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb20uA
            //
            lb20uA.BackColor = SystemColors.Control;
            lb20uA.BorderStyle = BorderStyle.FixedSingle;
            lb20uA.FlatStyle = FlatStyle.System;
            lb20uA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb20uA.Location = new System.Drawing.Point(474, 91);
            lb20uA.Name = "lb20uA";
            lb20uA.Size = new System.Drawing.Size(70, 14);
            lb20uA.TabIndex = 20;
            lb20uA.Text = "20uA";
            lb20uA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb2uA
            //
            lb2uA.BackColor = SystemColors.Control;
            lb2uA.BorderStyle = BorderStyle.FixedSingle;
            lb2uA.FlatStyle = FlatStyle.System;
            lb2uA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb2uA.Location = new System.Drawing.Point(474, 106);
            lb2uA.Name = "lb2uA";
            lb2uA.Size = new System.Drawing.Size(70, 14);
            lb2uA.TabIndex = 21;
            lb2uA.Text = "2uA";
            lb2uA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb200nA
            //
            lb200nA.BackColor = SystemColors.Control;
            lb200nA.BorderStyle = BorderStyle.FixedSingle;
            lb200nA.FlatStyle = FlatStyle.System;
            lb200nA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb200nA.Location = new System.Drawing.Point(474, 121);
            lb200nA.Name = "lb200nA";
            lb200nA.Size = new System.Drawing.Size(70, 14);
            lb200nA.TabIndex = 22;
            lb200nA.Text = "200nA";
            lb200nA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb20nA
            //
            lb20nA.BackColor = SystemColors.Control;
            lb20nA.BorderStyle = BorderStyle.FixedSingle;
            lb20nA.FlatStyle = FlatStyle.System;
            lb20nA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb20nA.Location = new System.Drawing.Point(474, 136);
            lb20nA.Name = "lb20nA";
            lb20nA.Size = new System.Drawing.Size(70, 14);
            lb20nA.TabIndex = 23;
            lb20nA.Text = "20nA";
            lb20nA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb2nA
            //
            lb2nA.BackColor = SystemColors.Control;
            lb2nA.BorderStyle = BorderStyle.FixedSingle;
            lb2nA.FlatStyle = FlatStyle.System;
            lb2nA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb2nA.Location = new System.Drawing.Point(474, 151);
            lb2nA.Name = "lb2nA";
            lb2nA.Size = new System.Drawing.Size(70, 14);
            lb2nA.TabIndex = 24;
            lb2nA.Text = "2nA";
            lb2nA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb400fA
            //
            lb400fA.BackColor = SystemColors.Control;
            lb400fA.BorderStyle = BorderStyle.FixedSingle;
            lb400fA.FlatStyle = FlatStyle.System;
            lb400fA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb400fA.Location = new System.Drawing.Point(474, 211);
            lb400fA.Name = "lb400fA";
            lb400fA.Size = new System.Drawing.Size(70, 14);
            lb400fA.TabIndex = 25;
            lb400fA.Text = "400fA";
            lb400fA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb200pA
            //
            lb200pA.BackColor = SystemColors.Control;
            lb200pA.BorderStyle = BorderStyle.FixedSingle;
            lb200pA.FlatStyle = FlatStyle.System;
            lb200pA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb200pA.Location = new System.Drawing.Point(474, 166);
            lb200pA.Name = "lb200pA";
            lb200pA.Size = new System.Drawing.Size(70, 14);
            lb200pA.TabIndex = 25;
            lb200pA.Text = "200pA";
            lb200pA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb20pA
            //
            lb20pA.BackColor = SystemColors.Control;
            lb20pA.BorderStyle = BorderStyle.FixedSingle;
            lb20pA.FlatStyle = FlatStyle.System;
            lb20pA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb20pA.Location = new System.Drawing.Point(474, 181);
            lb20pA.Name = "lb20pA";
            lb20pA.Size = new System.Drawing.Size(70, 14);
            lb20pA.TabIndex = 26;
            lb20pA.Text = "20pA";
            lb20pA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb4pA
            //
            lb4pA.BackColor = SystemColors.Control;
            lb4pA.BorderStyle = BorderStyle.FixedSingle;
            lb4pA.FlatStyle = FlatStyle.System;
            lb4pA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb4pA.Location = new System.Drawing.Point(474, 196);
            lb4pA.Name = "lb4pA";
            lb4pA.Size = new System.Drawing.Size(70, 14);
            lb4pA.TabIndex = 27;
            lb4pA.Text = "4pA";
            lb4pA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb80fA
            //
            lb80fA.BackColor = SystemColors.Control;
            lb80fA.BorderStyle = BorderStyle.FixedSingle;
            lb80fA.FlatStyle = FlatStyle.System;
            lb80fA.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb80fA.Location = new System.Drawing.Point(474, 226);
            lb80fA.Name = "lb80fA";
            lb80fA.Size = new System.Drawing.Size(70, 14);
            lb80fA.TabIndex = 28;
            lb80fA.Text = "80fA";
            lb80fA.TextAlign = ContentAlignment.MiddleCenter;
            //
            // lb20A
            //
            lb20A.BackColor = SystemColors.Control;
            lb20A.BorderStyle = BorderStyle.FixedSingle;
            lb20A.FlatStyle = FlatStyle.System;
            lb20A.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            lb20A.Location = new System.Drawing.Point(474, 1);
            lb20A.Name = "lb20A";
            lb20A.Size = new System.Drawing.Size(70, 14);
            lb20A.TabIndex = 29;
            lb20A.Text = "20A";
            lb20A.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ActionUIAutoCR
            // 
            this.Controls.Add(lb20A);
            this.Controls.Add(lb80fA);
            this.Controls.Add(lb4pA);
            this.Controls.Add(lb20pA);
            this.Controls.Add(lb200pA);
            this.Controls.Add(lb400fA);
            this.Controls.Add(lb2nA);
            this.Controls.Add(lb20nA);
            this.Controls.Add(lb200nA);
            this.Controls.Add(lb2uA);
            this.Controls.Add(lb20uA);
            this.Controls.Add(lb200uA);
            this.Controls.Add(lb2mA);
            this.Controls.Add(lb20mA);
            this.Controls.Add(lb200mA);
            this.Controls.Add(lb2A);
            this.Controls.Add(this.Properties);
            this.Controls.Add(label1);
            this.Enabled = false;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif",8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "ActionUIAutoCR";
            this.ResumeLayout(false);

        }
		#endregion


        #region Form Event Handling
        /// <summary>
        /// Hands the click to the base class HandleClick; by then MouseDown has stored the pointer
        /// position in m_iX and m_iY.
        /// </summary>
        private void Properties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // WinForms raises MouseDown before Click, so these coordinates are current when
            // Properties_Click runs.
            m_iX = e.X;
            m_iY = e.Y;
        }
        #endregion


        #region public_overridable
        /// <summary>
        /// Every action sets the height of the listview that is populated.  This way this user control
        /// can be dropped into any container
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            //padding
            this.Properties.Size = new System.Drawing.Size(this.Properties.Size.Width, this.Properties.Items[this.Properties.Items.Count - 1].Bounds.Bottom + 10);
        }

        public override bool AcqInProgress
		{
			set 
			{ 
				// Editing is enabled only when no acquisition is running and
				// Administration.CanModifyProperties() allows it; every other case disables the
				// control, matching the disabled state set in InitializeComponent.
				if ((!value) && (Administration.CanModifyProperties()))
                    this.Enabled = true;
				else
                    this.Enabled = false;
			}
		}

        /// <summary>
        /// Controls the advanced data setting
        /// </summary>
        /// <param name="bEnable"></param>
        
        public override void Advanced(bool bEnable)
        {
        }

        //what does an action SEND the DMS script to run ?
		public override string ActionScript
		{
			get 
			{ 
                // Builds the command from the three value texts in row order: maximum "2mA",
                // minimum "2uA" and start "20uA" give AUTOCRS(2mA,2uA,20uA). The texts go in as
                // shown, so "Auto" passes through unchanged.
                string strAction = "AUTOCRS" + "(";
                strAction += this.Properties.Items[0].SubItems[1].Text + ",";
                strAction += this.Properties.Items[1].SubItems[1].Text + ",";
                strAction += this.Properties.Items[2].SubItems[1].Text + ")";
                return strAction;
			}
		}
        #endregion


        #region do_not_change
        /// <summary>
        /// Fills the drop-down for any of the three rows with every string in
        /// InstrumentLimts.CurrentRanges. Calls for another list view, matched by Name, or for a
        /// row index outside 0 to 2 leave lb untouched.
        /// </summary>
        protected override void LoadListBox(System.Windows.Forms.ListView lv, System.Windows.Forms.ListViewItem lvi, System.Windows.Forms.ListBox lb)
        {
            if (lv.Name == this.Properties.Name)
            {
                int index = lvi.Index;
                // Cases 0 to 2 all end in the same fill below; the switch only screens out other
                // indices.
                switch (index)
                {
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        break;
                    default:
                        return;
                }

                // Offers only the instrument's ranges; no "Auto" entry is added here.
                foreach (string strRange in InstrumentLimts.CurrentRanges)
                {
                    lb.Items.Add(strRange);
                }
            }
        }
        /// <summary>
        /// Accepts every edit; the relation among the three rows is enforced in ListBoxLostFocus
        /// instead.
        /// </summary>
        protected override bool CheckLimits(System.Windows.Forms.ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            return true;
        }

        /// <summary>
        /// Nothing is checked when an edit ends; see ListBoxLostFocus.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(System.Windows.Forms.ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
        }
        #endregion


        /// <summary>
        /// Also written as the section's Name value by SaveToFile and used as the heading in
        /// GetParameters.
        /// </summary>
        public override string ActionName
        {
            get { return "Auto Current Range Setup";}
        }

        /// <summary>
        /// This action reports no internal segments.
        /// </summary>
        public override int GetNumberOfInternalSegments()
        {
            return 0;
        }

        /// <summary>
        /// Selects the section "Action" plus iIndex, for example Action3 for iIndex 3. If setting
        /// Tag throws, the section is treated as absent and is added before being selected again.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            try
            {
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (Exception)
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            // Name and ParentNode are written before the culture switch, so they are not affected
            // by it.
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            //Need to use specific culture to save data - v2.03
            System.Globalization.CultureInfo SaveCulture = PowerSTAT.Languages.Strings.Culture;
            // Row values are written under en-US, the same culture the constructor uses to read
            // them back.
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            //Note that PARFile will add a Tag for each key/value pair that we set
            PARFile.SetKeyValue(this.Properties.Items[0].SubItems[0].Text, this.Properties.Items[0].SubItems[1].Text);
            // Keys are the row captions, the same strings the constructor passes to GetKeyValue.
            PARFile.SetKeyValue(this.Properties.Items[1].SubItems[0].Text, this.Properties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(this.Properties.Items[2].SubItems[0].Text, this.Properties.Items[2].SubItems[1].Text);

            // Restores the caller's culture once all three values are written.
            PowerSTAT.Languages.Strings.Culture = SaveCulture;
        }
        
        public override string  GetParameters()
        {
            // Heading line followed by the common parameter listing for Properties, for example
            // "Auto Current Range Setup:" then one entry per row.
            string strResult = ActionName + ":\n";
            //Each action adds a common list - could be more than one
            strResult += this.GetCommonParameters(this.Properties);
            return strResult;
        }
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            // Reports that no row of this action may hold a negative value.
            return false;
        }

        protected override void ListBoxSelChange(string strProperty, ListBox lb)
        {
            // Recolors the labels as the user moves through the list box. Passing lb makes the
            // highlighted choice for strProperty, not yet committed to the row, replace the stored
            // value.
            AdjustRanges(strProperty, lb);

        }
        protected override void ListBoxLostFocus(string strProperty, ListBox lb)
        {
            // When the list box loses focus, pulls the initial range back inside the chosen bounds
            // by copying row text: a start below the minimum takes the minimum's text, and a start
            // above the maximum takes the maximum's text. Comparisons use CurrentRanges integers.
            int iMaxRange = GetMaxRange(strProperty, lb);
            int iMinRange = GetMinRange(strProperty, lb);
            int iStartRange = GetStartRange(strProperty, lb);
            // Example: a start of "Auto" maps to 0, so whenever 0 is less than the minimum's
            // value, row 2 receives the minimum row's text.
            if (iStartRange < iMinRange)
            {
                this.Properties.Items[2].SubItems[1].Text = this.Properties.Items[1].SubItems[1].Text; 
            }
            // iStartRange is not recomputed after the first test. If both tests hold, which needs
            // the maximum's value below the minimum's, row 2 ends with the maximum's text.
            if (iStartRange > iMaxRange)
            {
                this.Properties.Items[2].SubItems[1].Text = this.Properties.Items[0].SubItems[1].Text; 
            }
        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void lb20mA_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Parameterless form used by the constructor; the null list box makes every helper read
        /// the stored row values.
        /// </summary>
        private void AdjustRanges()
        {
            AdjustRanges("", null);
        }

        /// <summary>
        /// Maps row 0's value text to a CurrentRanges integer by comparing it with each label's
        /// text. Text that matches no label, such as "Auto", leaves the result at 0.
        /// </summary>
        private int GetMaxRange(string strProperty, ListBox lb)
        {
            int iMaxRange = 0;
            string strMaxRange = this.Properties.Items[0].SubItems[1].Text;
            // For a ListViewItem, Text is the first column, so strProperty is matched against the
            // row caption; only then does the pending list box text replace the stored value.
            if (lb != null && strProperty == this.Properties.Items[0].Text)
            {
                strMaxRange = lb.Text;
            }
            if (strMaxRange == lb20A.Text)
            {
                iMaxRange = (int)CurrentRanges.CR20A;
            }
            if (strMaxRange == lb2A.Text)
            {
                iMaxRange = (int)CurrentRanges.CR2A;
            }
            if (strMaxRange == lb200mA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR200mA;
            }
            if (strMaxRange == lb20mA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR20mA;
            }
            if (strMaxRange == lb2mA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR2mA;
            }
            if (strMaxRange == lb200uA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR200uA;
            }
            if (strMaxRange == lb20uA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR20uA;
            }
            if (strMaxRange == lb2uA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR2uA;
            }
            if (strMaxRange == lb200nA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR200nA;
            }
            if (strMaxRange == lb20nA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR20nA;
            }
            if (strMaxRange == lb2nA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR2nA;
            }
            // Instruments that report "4nA" share the 2nA slot, so "4nA" maps to CR2nA whether or
            // not lb2nA has been relabelled yet.
            if (strMaxRange == "4nA")
            {
                iMaxRange = (int)CurrentRanges.CR2nA;
            }
            if (strMaxRange == lb200pA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR200pA;
            }
            if (strMaxRange == lb20pA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR20pA;
            }
            // Likewise "40pA" shares the 20pA slot and maps to CR20pA.
            if (strMaxRange == "40pA")
            {
                iMaxRange = (int)CurrentRanges.CR20pA;
            }
            if (strMaxRange == lb4pA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR4pA;
            }
            if (strMaxRange == lb400fA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR400fA;
            }
            if (strMaxRange == lb80fA.Text)
            {
                iMaxRange = (int)CurrentRanges.CR80fA;
            }
            return iMaxRange;
        }
        private int GetMinRange(string strProperty, ListBox lb)
        {
            
            // Same mapping as GetMaxRange but for row 1, except that unmatched text such as "Auto"
            // yields CR400fA rather than 0.
            int iMinRange = (int)CurrentRanges.CR400fA;
            string strMinRange = this.Properties.Items[1].SubItems[1].Text;
            // The pending list box text replaces row 1's value only when strProperty is row 1's
            // caption.
            if (lb != null && strProperty == this.Properties.Items[1].Text)
            {
                strMinRange = lb.Text;
            }
            if (strMinRange == lb20A.Text)
            {
                iMinRange = (int)CurrentRanges.CR20A;
            }
            if (strMinRange == lb2A.Text)
            {
                iMinRange = (int)CurrentRanges.CR2A;
            }
            if (strMinRange == lb200mA.Text)
            {
                iMinRange = (int)CurrentRanges.CR200mA;
            }
            if (strMinRange == lb20mA.Text)
            {
                iMinRange = (int)CurrentRanges.CR20mA;
            }
            if (strMinRange == lb2mA.Text)
            {
                iMinRange = (int)CurrentRanges.CR2mA;
            }
            if (strMinRange == lb200uA.Text)
            {
                iMinRange = (int)CurrentRanges.CR200uA;
            }
            if (strMinRange == lb20uA.Text)
            {
                iMinRange = (int)CurrentRanges.CR20uA;
            }
            if (strMinRange == lb2uA.Text)
            {
                iMinRange = (int)CurrentRanges.CR2uA;
            }
            if (strMinRange == lb200nA.Text)
            {
                iMinRange = (int)CurrentRanges.CR200nA;
            }
            if (strMinRange == lb20nA.Text)
            {
                iMinRange = (int)CurrentRanges.CR20nA;
            }
            if (strMinRange == lb2nA.Text)
            {
                iMinRange = (int)CurrentRanges.CR2nA;
            }
            if (strMinRange == "4nA")
            {
                iMinRange = (int)CurrentRanges.CR2nA;
            }
            if (strMinRange == lb200pA.Text)
            {
                iMinRange = (int)CurrentRanges.CR200pA;
            }
            if (strMinRange == lb20pA.Text)
            {
                iMinRange = (int)CurrentRanges.CR20pA;
            }
            if (strMinRange == "40pA")
            {
                iMinRange = (int)CurrentRanges.CR20pA;
            }
            if (strMinRange == lb4pA.Text)
            {
                iMinRange = (int)CurrentRanges.CR4pA;
            }
            if (strMinRange == lb400fA.Text)
            {
                iMinRange = (int)CurrentRanges.CR400fA;
            }
            if (strMinRange == lb80fA.Text)
            {
                iMinRange = (int)CurrentRanges.CR80fA;
            }
            return iMinRange;
        }
        private int GetStartRange(string strProperty, ListBox lb)
        {
            //start with highest range
            int iStartRange = 0;
            // Same mapping for row 2; unmatched text yields 0, as in GetMaxRange.
            string strStartRange = this.Properties.Items[2].SubItems[1].Text;
            if (lb != null && strProperty == this.Properties.Items[2].Text)
            {
                strStartRange = lb.Text;
            }
            if (strStartRange == lb20A.Text)
            {
                iStartRange = (int)CurrentRanges.CR20A;
            }
            if (strStartRange == lb2A.Text)
            {
                iStartRange = (int)CurrentRanges.CR2A;
            }
            if (strStartRange == lb200mA.Text)
            {
                iStartRange = (int)CurrentRanges.CR200mA;
            }
            if (strStartRange == lb20mA.Text)
            {
                iStartRange = (int)CurrentRanges.CR20mA;
            }
            if (strStartRange == lb2mA.Text)
            {
                iStartRange = (int)CurrentRanges.CR2mA;
            }
            if (strStartRange == lb200uA.Text)
            {
                iStartRange = (int)CurrentRanges.CR200uA;
            }
            if (strStartRange == lb20uA.Text)
            {
                iStartRange = (int)CurrentRanges.CR20uA;
            }
            if (strStartRange == lb2uA.Text)
            {
                iStartRange = (int)CurrentRanges.CR2uA;
            }
            if (strStartRange == lb200nA.Text)
            {
                iStartRange = (int)CurrentRanges.CR200nA;
            }
            if (strStartRange == lb20nA.Text)
            {
                iStartRange = (int)CurrentRanges.CR20nA;
            }
            if (strStartRange == lb2nA.Text)
            {
                iStartRange = (int)CurrentRanges.CR2nA;
            }
            if (strStartRange == "4nA")
            {
                iStartRange = (int)CurrentRanges.CR2nA;
            }
            if (strStartRange == lb200pA.Text)
            {
                iStartRange = (int)CurrentRanges.CR200pA;
            }
            if (strStartRange == lb20pA.Text)
            {
                iStartRange = (int)CurrentRanges.CR20pA;
            }
            if (strStartRange == "40pA")
            {
                iStartRange = (int)CurrentRanges.CR20pA;
            }
            if (strStartRange == lb4pA.Text)
            {
                iStartRange = (int)CurrentRanges.CR4pA;
            }
            if (strStartRange == lb400fA.Text)
            {
                iStartRange = (int)CurrentRanges.CR400fA;
            }
            if (strStartRange == lb80fA.Text)
            {
                iStartRange = (int)CurrentRanges.CR80fA;
            }
            return iStartRange;
        }

        // Labels are colored as follows
        // - Control background and DimGray text means that this range is not available (not allowed instrument range).
        // - LightYellow background and Black text means that this range available.
        // - LightGreen backgound and Black text means that this range is between Min and Max Range selected.
        // - Green background and white text means that this range has been selected as Starting Range.
        private void AdjustRanges(string strProperty, ListBox lb)
        {
            //initialize colors
            lb20A.BackColor = SystemColors.Control;
            lb2A.BackColor = SystemColors.Control;
            lb200mA.BackColor = SystemColors.Control;
            lb20mA.BackColor = SystemColors.Control;
            lb2mA.BackColor = SystemColors.Control;
            lb200uA.BackColor = SystemColors.Control;
            lb20uA.BackColor = SystemColors.Control;
            lb2uA.BackColor = SystemColors.Control;
            lb200nA.BackColor = SystemColors.Control;
            lb20nA.BackColor = SystemColors.Control;
            lb2nA.BackColor = SystemColors.Control;
            lb200pA.BackColor = SystemColors.Control;
            lb20pA.BackColor = SystemColors.Control;
            lb4pA.BackColor = SystemColors.Control;
            lb400fA.BackColor = SystemColors.Control;
            lb80fA.BackColor = SystemColors.Control;

            //initialize fonts
            lb20A.ForeColor = System.Drawing.Color.DimGray;
            lb2A.ForeColor = System.Drawing.Color.DimGray;
            lb200mA.ForeColor = System.Drawing.Color.DimGray;
            lb20mA.ForeColor = System.Drawing.Color.DimGray;
            lb2mA.ForeColor = System.Drawing.Color.DimGray;
            lb200uA.ForeColor = System.Drawing.Color.DimGray;
            lb20uA.ForeColor = System.Drawing.Color.DimGray;
            lb2uA.ForeColor = System.Drawing.Color.DimGray;
            lb200nA.ForeColor = System.Drawing.Color.DimGray;
            lb20nA.ForeColor = System.Drawing.Color.DimGray;
            lb2nA.ForeColor = System.Drawing.Color.DimGray;
            lb200pA.ForeColor = System.Drawing.Color.DimGray;
            lb20pA.ForeColor = System.Drawing.Color.DimGray;
            lb4pA.ForeColor = System.Drawing.Color.DimGray;
            lb400fA.ForeColor = System.Drawing.Color.DimGray;
            lb80fA.ForeColor = System.Drawing.Color.DimGray;

            // Reads the three values, using the pending list box text for strProperty when lb is
            // given.
            int iMaxRange = GetMaxRange(strProperty, lb);
            int iMinRange = GetMinRange(strProperty, lb);
            int iStartRange = GetStartRange(strProperty, lb);
            // Clamps the start into the minimum-to-maximum interval for coloring only; the row
            // text itself is corrected in ListBoxLostFocus. Example: a start of "Auto" maps to 0,
            // and when 0 is below the minimum's value the Green highlight lands on the minimum's
            // label.
            if (iStartRange < iMinRange)
            {
                iStartRange = iMinRange;
            }
            if (iStartRange > iMaxRange)
            {
                iStartRange = iMaxRange;
            }

            // Only labels whose text appears in the instrument's range list leave the grey reset
            // state. Within each label, later tests override earlier ones: Green for the start
            // beats LightGreen for iMinRange <= value <= iMaxRange, which beats LightYellow for
            // merely available.
            foreach (string strRange in InstrumentLimts.CurrentRanges)
            {
                if (strRange == lb20A.Text)
                {
                    lb20A.BackColor = System.Drawing.Color.LightYellow;
                    lb20A.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR20A && iMinRange <= (int)CurrentRanges.CR20A)
                    {
                        lb20A.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR20A)
                    {
                        lb20A.BackColor = System.Drawing.Color.Green;
                        lb20A.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb2A.Text)
                {
                    lb2A.BackColor = System.Drawing.Color.LightYellow;
                    lb2A.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR2A && iMinRange <= (int)CurrentRanges.CR2A)
                    {
                        lb2A.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR2A)
                    {
                        lb2A.BackColor = System.Drawing.Color.Green;
                        lb2A.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb200mA.Text)
                {
                    lb200mA.BackColor = System.Drawing.Color.LightYellow;
                    lb200mA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR200mA && iMinRange <= (int)CurrentRanges.CR200mA)
                    {
                        lb200mA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR200mA)
                    {
                        lb200mA.BackColor = System.Drawing.Color.Green;
                        lb200mA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb20mA.Text)
                {
                    lb20mA.BackColor = System.Drawing.Color.LightYellow;
                    lb20mA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR20mA && iMinRange <= (int)CurrentRanges.CR20mA)
                    {
                        lb20mA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR20mA)
                    {
                        lb20mA.BackColor = System.Drawing.Color.Green;
                        lb20mA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb2mA.Text)
                {
                    lb2mA.BackColor = System.Drawing.Color.LightYellow;
                    lb2mA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR2mA && iMinRange <= (int)CurrentRanges.CR2mA)
                    {
                        lb2mA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR2mA)
                    {
                        lb2mA.BackColor = System.Drawing.Color.Green;
                        lb2mA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb200uA.Text)
                {
                    lb200uA.BackColor = System.Drawing.Color.LightYellow;
                    lb200uA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR200uA && iMinRange <= (int)CurrentRanges.CR200uA)
                    {
                        lb200uA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR200uA)
                    {
                        lb200uA.BackColor = System.Drawing.Color.Green;
                        lb200uA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb20uA.Text)
                {
                    lb20uA.BackColor = System.Drawing.Color.LightYellow;
                    lb20uA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR20uA && iMinRange <= (int)CurrentRanges.CR20uA)
                    {
                        lb20uA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR20uA)
                    {
                        lb20uA.BackColor = System.Drawing.Color.Green;
                        lb20uA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb2uA.Text)
                {
                    lb2uA.BackColor = System.Drawing.Color.LightYellow;
                    lb2uA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR2uA && iMinRange <= (int)CurrentRanges.CR2uA)
                    {
                        lb2uA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR2uA)
                    {
                        lb2uA.BackColor = System.Drawing.Color.Green;
                        lb2uA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb200nA.Text)
                {
                    lb200nA.BackColor = System.Drawing.Color.LightYellow;
                    lb200nA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR200nA && iMinRange <= (int)CurrentRanges.CR200nA)
                    {
                        lb200nA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR200nA)
                    {
                        lb200nA.BackColor = System.Drawing.Color.Green;
                        lb200nA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb20nA.Text)
                {
                    lb20nA.BackColor = System.Drawing.Color.LightYellow;
                    lb20nA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR20nA && iMinRange <= (int)CurrentRanges.CR20nA)
                    {
                        lb20nA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR20nA)
                    {
                        lb20nA.BackColor = System.Drawing.Color.Green;
                        lb20nA.ForeColor = System.Drawing.Color.White;
                    }
                }
                // An instrument reporting "4nA" relabels the 2nA slot and colors it using the
                // CR2nA value.
                if (strRange == "4nA")
                {
                    lb2nA.Text = "4nA";
                    lb2nA.BackColor = System.Drawing.Color.LightYellow;
                    lb2nA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR2nA && iMinRange <= (int)CurrentRanges.CR2nA)
                    {
                        lb2nA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR2nA)
                    {
                        lb2nA.BackColor = System.Drawing.Color.Green;
                        lb2nA.ForeColor = System.Drawing.Color.White;
                    }
                }
                else if (strRange == "2nA")
                {
                    // This branch runs only for a "2nA" range string, so the label text is put
                    // back to "2nA" only when the instrument reports that range.
                    lb2nA.Text = "2nA";
                    if (strRange == lb2nA.Text)
                    {
                        lb2nA.BackColor = System.Drawing.Color.LightYellow;
                        lb2nA.ForeColor = SystemColors.ControlText;
                        if (iMaxRange >= (int)CurrentRanges.CR2nA && iMinRange <= (int)CurrentRanges.CR2nA)
                        {
                            lb2nA.BackColor = System.Drawing.Color.LightGreen;
                        }
                        if (iStartRange == (int)CurrentRanges.CR2nA)
                        {
                            lb2nA.BackColor = System.Drawing.Color.Green;
                            lb2nA.ForeColor = System.Drawing.Color.White;
                        }
                    }
                }
                if (strRange == lb200pA.Text)
                {
                    lb200pA.BackColor = System.Drawing.Color.LightYellow;
                    lb200pA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR200pA && iMinRange <= (int)CurrentRanges.CR200pA)
                    {
                        lb200pA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR200pA)
                    {
                        lb200pA.BackColor = System.Drawing.Color.Green;
                        lb200pA.ForeColor = System.Drawing.Color.White;
                    }
                }
                // A "40pA" range relabels the 20pA slot the same way. The else-if means a "40pA"
                // string is processed only once, even though lb20pA.Text equals it after the
                // relabel.
                if (strRange == "40pA")
                {
                    lb20pA.Text = "40pA";
                    lb20pA.BackColor = System.Drawing.Color.LightYellow;
                    lb20pA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR20pA && iMinRange <= (int)CurrentRanges.CR20pA)
                    {
                        lb20pA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR20pA)
                    {
                        lb20pA.BackColor = System.Drawing.Color.Green;
                        lb20pA.ForeColor = System.Drawing.Color.White;
                    }
                }
                else if (strRange == lb20pA.Text)
                {
                    lb20pA.BackColor = System.Drawing.Color.LightYellow;
                    lb20pA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR20pA && iMinRange <= (int)CurrentRanges.CR20pA)
                    {
                        lb20pA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR20pA)
                    {
                        lb20pA.BackColor = System.Drawing.Color.Green;
                        lb20pA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb4pA.Text)
                {
                    lb4pA.BackColor = System.Drawing.Color.LightYellow;
                    lb4pA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR4pA && iMinRange <= (int)CurrentRanges.CR4pA)
                    {
                        lb4pA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR4pA)
                    {
                        lb4pA.BackColor = System.Drawing.Color.Green;
                        lb4pA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb400fA.Text)
                {
                    lb400fA.BackColor = System.Drawing.Color.LightYellow;
                    lb400fA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int) CurrentRanges.CR400fA && iMinRange <= (int) CurrentRanges.CR400fA) 
                    {
                        lb400fA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR400fA)
                    {
                        lb400fA.BackColor = System.Drawing.Color.Green;
                        lb400fA.ForeColor = System.Drawing.Color.White;
                    }
                }
                if (strRange == lb80fA.Text)
                {
                    lb80fA.BackColor = System.Drawing.Color.LightYellow;
                    lb80fA.ForeColor = SystemColors.ControlText;
                    if (iMaxRange >= (int)CurrentRanges.CR80fA && iMinRange <= (int)CurrentRanges.CR80fA)
                    {
                        lb80fA.BackColor = System.Drawing.Color.LightGreen;
                    }
                    if (iStartRange == (int)CurrentRanges.CR80fA)
                    {
                        lb80fA.BackColor = System.Drawing.Color.Green;
                        lb80fA.ForeColor = System.Drawing.Color.White;
                    }
                }
            }
        }
    }
}
