/*
 * Provides the editing panel for a "Condition" action, where the user chooses a static or pulsing
 * voltage and sets cell options in three two-column list views. The constructor reads stored
 * values from a PAR file section, using key names resolved under en-US, then converts the numeric
 * values to the current culture for display. The radio buttons switch which voltage list is
 * visible through UpdateUI. ActionScript turns the visible values into DCStatc command text, and
 * SaveToFile writes them back under the same en-US key names. Each list records the mouse-down
 * position in m_iX/m_iY and then passes the click to the base HandleClick.
 */
namespace PowerSTAT
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class ActionUICondition : PowerSTAT.ActionUI
	{
        #region Private Vairables
        /// <summary>
        /// Column headers of the Properties list: property label and value.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// radioButton1 selects the static voltage mode and radioButton2 selects the pulsing mode;
        /// ActionScript, SaveToFile and UpdateUI all branch on radioButton1.Checked.
        /// </summary>
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        /// <summary>
        /// Rows are read by fixed index throughout: 0 = potential P1, 1 = potential P2, 2 =
        /// frequency, 3 = duration.
        /// </summary>
        private ListView PulseProperties;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        /// <summary>
        /// Row 0 holds the leave-cell-on choice and row 1 the cell to use; both are written
        /// verbatim into the script and the file.
        /// </summary>
        private ListView CellProperties;
        private ColumnHeader columnHeader14;
        private ColumnHeader columnHeader16;
        /// <summary>
        /// Static mode rows: 0 = potential, 1 = duration.
        /// </summary>
        private ListView Properties;

        #endregion


		/// <summary>
		/// Builds the controls, localizes their labels, and then loads any stored values for this
		/// action from the PAR file section that is already selected.
		/// </summary>
		public ActionUICondition(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) 
            : base(_Device, limits, strParentNode, PARFile)
		{
			InitializeComponent();

            // Runs after InitializeComponent so the localized row labels replace the designer's
            // English ones; CheckLimits later matches rows by these labels.
            LocalLanguageSupport();

            // Key names are looked up under en-US so they match the names SaveToFile writes,
            // whatever the UI language is.
            System.Globalization.CultureInfo prevCulture = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            //First ready all stored keys
            try
            {
                // Only the exact text "True" selects pulse mode; any other value loads the static
                // rows. If a read throws, the rows not yet filled keep their designer defaults,
                // because the exception is swallowed.
                if (PARFile.GetKeyValue("IsPulse") == "True")
                {
                    radioButton2.Checked = true;
                    PulseProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PotentialP1V);
                    PulseProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PotentialP2V);
                    PulseProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.FrequencyHz);
                    PulseProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.DurationS);
                    PulseProperties.Visible = true;
                    Properties.Visible = false;
                }
                else
                {
                    radioButton1.Checked = true;
                    Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PotentialV);
                    Properties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.DurationS);
                    PulseProperties.Visible = false;
                    Properties.Visible = true;
                }
                // The cell options are loaded in both modes.
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);

            }
            catch (Exception)
            {
            }
            // NDS saves actions with NDS language, so we always needprior to convert to that lang/culture using current culture
            PowerSTAT.Languages.Strings.Culture = prevCulture;
            // All six numeric values are converted, including those of the hidden list. The cell
            // rows hold words, so they are left as they are.
            PulseProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PulseProperties.Items[0].SubItems[1].Text);
            PulseProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(PulseProperties.Items[1].SubItems[1].Text);
            PulseProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(PulseProperties.Items[2].SubItems[1].Text);
            PulseProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(PulseProperties.Items[3].SubItems[1].Text);
            Properties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[0].SubItems[1].Text);
            Properties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[1].SubItems[1].Text);
            ActionId = VersaStatCommonDefinitions.ACTIONID.CONDITION;
            // Adds the pulse and cell lists to the base class's m_capabilities collection.
            m_capabilities.Add(PulseProperties);
            m_capabilities.Add(CellProperties);

		}
        /// <summary>
        /// Sets every column header and row label from the current-culture string table, replacing
        /// the texts set by the designer.
        /// </summary>
        private void LocalLanguageSupport()
        {
            radioButton1.Text = PowerSTAT.Languages.Strings.StaticVoltage;
            radioButton2.Text = PowerSTAT.Languages.Strings.PulsingVoltage;
            Properties.Columns[0].Text = PowerSTAT.Languages.Strings.Properties;
            Properties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            Properties.Items[0].Text = PowerSTAT.Languages.Strings.PotentialV;
            Properties.Items[1].Text = PowerSTAT.Languages.Strings.DurationS;
            PulseProperties.Columns[0].Text = PowerSTAT.Languages.Strings.PulseProperties;
            PulseProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            PulseProperties.Items[0].Text = PowerSTAT.Languages.Strings.PotentialP1V;
            PulseProperties.Items[1].Text = PowerSTAT.Languages.Strings.PotentialP2V;
            PulseProperties.Items[2].Text = PowerSTAT.Languages.Strings.FrequencyHz;
            PulseProperties.Items[3].Text = PowerSTAT.Languages.Strings.DurationS;
            CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
            CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.LeaveCellON;
            CellProperties.Items[1].Text = PowerSTAT.Languages.Strings.CellToUse;
        }
		/// <summary>
		/// Disposes the designer container, if one was created, before the base class disposes the
		/// panel.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential P1 (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential P2 (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Frequency (Hz)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "20", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point))}, -1);
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.PulseProperties = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // Properties
            // 
            this.Properties.AutoArrange = false;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Properties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem9.Tag = "0~1";
            listViewItem9.UseItemStyleForSubItems = false;
            listViewItem10.Tag = "0~1";
            listViewItem10.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem9,
            listViewItem10});
            this.Properties.Location = new System.Drawing.Point(0, 25);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(224, 66);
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
            this.columnHeader6.Width = 129;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 225;
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton1.Location = new System.Drawing.Point(18, 0);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(142, 24);
            this.radioButton1.TabIndex = 12;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Static Voltage";
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButton2.Location = new System.Drawing.Point(166, 0);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(169, 24);
            this.radioButton2.TabIndex = 13;
            this.radioButton2.Text = "Pulsing Voltage";
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // PulseProperties
            // 
            this.PulseProperties.AutoArrange = false;
            this.PulseProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.PulseProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.PulseProperties.FullRowSelect = true;
            this.PulseProperties.GridLines = true;
            this.PulseProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.PulseProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem3.Tag = "0~1";
            listViewItem3.UseItemStyleForSubItems = false;
            listViewItem7.Tag = "0~1";
            listViewItem7.UseItemStyleForSubItems = false;
            listViewItem1.Tag = "0~1";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem11.Tag = "0~1";
            listViewItem11.UseItemStyleForSubItems = false;
            this.PulseProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem3,
            listViewItem7,
            listViewItem1,
            listViewItem11});
            this.PulseProperties.Location = new System.Drawing.Point(0, 25);
            this.PulseProperties.MultiSelect = false;
            this.PulseProperties.Name = "PulseProperties";
            this.PulseProperties.Scrollable = false;
            this.PulseProperties.Size = new System.Drawing.Size(224, 98);
            this.PulseProperties.TabIndex = 14;
            this.PulseProperties.TabStop = false;
            this.PulseProperties.UseCompatibleStateImageBehavior = false;
            this.PulseProperties.View = System.Windows.Forms.View.Details;
            this.PulseProperties.Visible = false;
            this.PulseProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PulseProperties_MouseDown);
            this.PulseProperties.Click += new System.EventHandler(this.PulseProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Pulse Properties";
            this.columnHeader1.Width = 129;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 225;
            // 
            // CellProperties
            // 
            this.CellProperties.AutoArrange = false;
            this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader14,
            this.columnHeader16});
            this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.CellProperties.FullRowSelect = true;
            this.CellProperties.GridLines = true;
            this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem13.Tag = "0~2";
            listViewItem13.UseItemStyleForSubItems = false;
            listViewItem15.Tag = "0~2";
            listViewItem15.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem13,
            listViewItem15});
            this.CellProperties.Location = new System.Drawing.Point(0, 131);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 62);
            this.CellProperties.TabIndex = 19;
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
            this.columnHeader16.Width = 68;
            // 
            // ActionUICondition
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.Properties);
            this.Controls.Add(this.PulseProperties);
            this.Name = "ActionUICondition";
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Clicks on each list are passed to the shared HandleClick in the base class.
        /// </summary>
        private void Properties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        /// <summary>
        /// MouseDown fires before Click, so m_iX and m_iY hold the press position in the list's
        /// client coordinates when HandleClick runs.
        /// </summary>
        private void Properties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void PulseProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void PulseProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void CellProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void CellProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Checking one radio button unchecks the other, so a mode switch raises both handlers;
        /// UpdateUI reaches the same visible state each time.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Fits each list's height to the bottom of its last row plus 5 pixels; for example, a last
        /// row ending at 90 gives a height of 95. Every list must have at least one row, since the
        /// code indexes Items.Count - 1.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            this.Properties.Size = new System.Drawing.Size(this.Properties.Width, this.Properties.Items[this.Properties.Items.Count - 1].Bounds.Bottom + 5);
            this.PulseProperties.Size = new System.Drawing.Size(this.PulseProperties.Width, this.PulseProperties.Items[this.PulseProperties.Items.Count - 1].Bounds.Bottom + 5);
            // CellProperties is placed 5 pixels below PulseProperties in both modes, so its
            // position follows the pulse list's height even while the static list is shown.
            this.CellProperties.Location = new System.Drawing.Point(this.CellProperties.Location.X, PulseProperties.Bottom + 5);
            this.CellProperties.Size = new System.Drawing.Size(this.CellProperties.Width, this.CellProperties.Items[this.CellProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        /// <summary>
        /// Builds the action's command text from the list values. Static mode gives one DCStatc
        /// call; pulsing mode gives two DCStatc calls, one at P1 and one at P2, followed by a
        /// LOOPBAK call.
        /// </summary>
        public override string ActionScript
		{
			get
			{
                string strAS = "";
                if (radioButton1.Checked)
                {
                    strAS += "DCStatc(";
                    strAS += ConvertNDStoEnglishCulture(Properties.Items[0].SubItems[1].Text) + ",";
                    strAS += "VS REF,";
                    strAS += "1,";
                    strAS += ConvertNDStoEnglishCulture(Properties.Items[1].SubItems[1].Text) + ",";
                    strAS += "NONE,";
                    strAS += "PSTAT,";
                    strAS += "NONE,";
                    strAS += "<,";
                    strAS += "0,";
                    strAS += "NONE,";
                    strAS += "<,";
                    strAS += "0,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "DISABLED,";
                    strAS += "0,";
                    strAS += "NO,";
                    // The cell-to-use value (row 1) comes before the leave-cell-on value (row 0)
                    // in the argument order.
                    strAS += CellProperties.Items[1].SubItems[1].Text + ",";
                    strAS += CellProperties.Items[0].SubItems[1].Text + ",";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "0";
                    strAS += ",+/-6V,";
                    strAS += "Fast)";
                }
                else
                {
                    double dFreq = Convert.ToDouble(PulseProperties.Items[2].SubItems[1].Text);
                    double dDuration = Convert.ToDouble(PulseProperties.Items[3].SubItems[1].Text);
                    // Each of the two steps lasts half a period. For example, at 1 Hz and 20 s the
                    // step time is 0.5 s and iLoopCount is Convert.ToInt32(20 / 1) - 1 = 19.
                    // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                    // value.
                    double dCycleTime = 1 / dFreq / 2;
                    int iLoopCount = Convert.ToInt32(dDuration / (1 / dFreq)) - 1;
                    strAS += "DCStatc(";
                    strAS += ConvertNDStoEnglishCulture(PulseProperties.Items[0].SubItems[1].Text) + ",";
                    strAS += "VS REF,";
                    // The computed step time is formatted in the current culture and then passed
                    // through the same conversion as the typed values.
                    strAS += ConvertNDStoEnglishCulture(dCycleTime.ToString()) + ",";
                    strAS += ConvertNDStoEnglishCulture(dCycleTime.ToString()) + ",";
                    strAS += "NONE,";
                    strAS += "PSTAT,";
                    strAS += "NONE,";
                    strAS += "<,";
                    strAS += "0,";
                    strAS += "NONE,";
                    strAS += "<,";
                    strAS += "0,";
                    // The pulse steps pass "2A" at this position, where the static command passes
                    // "AUTO".
                    strAS += "2A,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "DISABLED,";
                    strAS += "0,";
                    strAS += "NO,";
                    strAS += CellProperties.Items[1].SubItems[1].Text + ",";
                    strAS += CellProperties.Items[0].SubItems[1].Text + ",";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "0";

                    strAS += ",+/-6V,";
                    strAS += "Fast)";

                    strAS += "DCStatc(";
                    strAS += ConvertNDStoEnglishCulture(PulseProperties.Items[1].SubItems[1].Text) + ",";
                    strAS += "VS REF,";
                    strAS += ConvertNDStoEnglishCulture(dCycleTime.ToString()) + ",";
                    strAS += ConvertNDStoEnglishCulture(dCycleTime.ToString()) + ",";
                    strAS += "NONE,";
                    strAS += "PSTAT,";
                    strAS += "NONE,";
                    strAS += "<,";
                    strAS += "0,";
                    strAS += "NONE,";
                    strAS += "<,";
                    strAS += "0,";
                    strAS += "2A,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "DISABLED,";
                    strAS += "0,";
                    strAS += "NO,";
                    strAS += CellProperties.Items[1].SubItems[1].Text + ",";
                    strAS += CellProperties.Items[0].SubItems[1].Text + ",";
                    strAS += "AUTO,";
                    strAS += "AUTO,";
                    strAS += "0";

                    strAS += ",+/-6V,";
                    strAS += "Fast)";

                    // LOOPBAK gets 2 and the whole number of periods in the duration minus one.
                    strAS += "LOOPBAK(2," + iLoopCount.ToString() + ")";
                }
				return strAS;
			}
		}

        /// <summary>
        /// Shows the cell options only when advanced mode is enabled.
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            if (bEnable)
                CellProperties.Visible = true;
            else
                CellProperties.Visible = false;
        }
 
        /// <summary>
        /// Accepts or rejects an edited value by matching the row's localized label. Text that
        /// fails to parse throws inside the try and ends at return true, as do rows with no rule,
        /// such as the cell rows.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dNewValue = Convert.ToDouble(strNewValue);
                {
                     // All three potential rows must fall between MinAppliedPotential and
                     // MaxAppliedPotential.
                     if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.PotentialV || lviSelectedItem.Text == PowerSTAT.Languages.Strings.PotentialP1V || lviSelectedItem.Text == PowerSTAT.Languages.Strings.PotentialP2V)
                        {
                            if (dNewValue > MaxAppliedPotential || dNewValue < MinAppliedPotential)
                            {
                                    return false;
                            }
                        }
                        if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.FrequencyHz)
                        {
                            // A zero frequency is treated as 0.001 so that it passes here;
                            // CheckLimitsOnEditLeave puts the previous text back if the cell still
                            // reads zero. Otherwise the frequency must lie in 0.001..10, so 12 is
                            // rejected.
                            if (dNewValue == 0)
                                dNewValue = 0.001;
                            if (dNewValue > 10 || dNewValue < 0.001)
                            {
                                return false;
                            }
                        }
                        // The duration label is shared by the static and pulse lists, so the
                        // 1..10000 s range applies in both modes.
                        if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS)
                        {
                            if (dNewValue < 1 || dNewValue > 10000)
                            {
                                return false;
                            }
                        }

                }
            }
            catch (Exception)
            {
            }
        
            return true;
        }
        /// <summary>
        /// Runs when an edit ends, and adjusts values that depend on each other after CheckLimits
        /// has accepted the new one.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            // A frequency left at zero has no period, so the cell gets back the text shown before
            // the edit.
            if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.FrequencyHz && Convert.ToDouble(lviSelectedItem.SubItems[1].Text) == 0)
                lviSelectedItem.SubItems[1].Text = strLastText;
            // Keeps the pulse duration at least one period long. For example, at 0.1 Hz the period
            // is 10 s, so a duration of 5 is raised to "10". The pulse rows are read even when the
            // duration edited was the static one.
            if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.FrequencyHz || lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS) 
            {
                double dFreq = Convert.ToDouble(PulseProperties.Items[2].SubItems[1].Text);
                double dPeriod = 1/dFreq;
                double dDuration = Convert.ToDouble(PulseProperties.Items[3].SubItems[1].Text);
                if (dPeriod > dDuration)
                {
                    // Duration should be at least Period(=1/Freq)
                    PulseProperties.Items[3].SubItems[1].Text = (dPeriod).ToString();
                }
            }
        }

        /// <summary>
        /// Fills the drop-down choices for the cell rows; other lists get no entries. The chosen
        /// text is written verbatim by ActionScript and SaveToFile.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name == "CellProperties")
            {
                switch (lvi.Index)
                {
                    case 0:
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;
                    case 1:
                        lb.Items.Add("External");
                        // "Internal" is offered only when the instrument limits report internal
                        // cell support.
                        if (InstrumentLimts.IsInternalCellSupported)
                            lb.Items.Add("Internal");
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Enables the panel only when no acquisition is running and
        /// Administration.CanModifyProperties() returns true.
        /// </summary>
        public override bool AcqInProgress
        {
            set
            {
                if (value == false && Administration.CanModifyProperties())
                    Enabled = true;
                else
                    Enabled = false;
            }
        }

        /// <summary>
        /// Shows exactly one of the two voltage lists, according to the selected mode.
        /// </summary>
        private void UpdateUI()
        {
            if (radioButton1.Checked)
            {
                PulseProperties.Hide();
                Properties.Show();
            }
            else
            {
                Properties.Hide();
                PulseProperties.Show();    
            }

        }

        /// <summary>
        /// This fixed name is also written as the "Name" key by SaveToFile.
        /// </summary>
        public override string ActionName
        {
            get
            {
                return "Condition";
            }
        }

        /// <summary>
        /// Writes this action into the "Action" + iIndex section of the PAR file. If selecting that
        /// section through Tag throws, the section is added and then selected.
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
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);

            // Key names are resolved under en-US here too, so the constructor finds them again
            // under any UI language; the culture is restored at the end.
            System.Globalization.CultureInfo prevCulture = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // Only the keys of the selected mode are written, and "IsPulse" tells the constructor
            // which set to read back.
            if (radioButton1.Checked)
            {
                PARFile.SetKeyValue("IsPulse", "False");
                PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PotentialV, ConvertNDStoEnglishCulture(Properties.Items[0].SubItems[1].Text));
                PARFile.SetKeyValue(PowerSTAT.Languages.Strings.DurationS, ConvertNDStoEnglishCulture(Properties.Items[1].SubItems[1].Text));
            }
            else
            {
                PARFile.SetKeyValue("IsPulse", "True");
                PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PotentialP1V, ConvertNDStoEnglishCulture(PulseProperties.Items[0].SubItems[1].Text));
                PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PotentialP2V, ConvertNDStoEnglishCulture(PulseProperties.Items[1].SubItems[1].Text));
                PARFile.SetKeyValue(PowerSTAT.Languages.Strings.FrequencyHz, ConvertNDStoEnglishCulture(PulseProperties.Items[2].SubItems[1].Text));
                PARFile.SetKeyValue(PowerSTAT.Languages.Strings.DurationS, ConvertNDStoEnglishCulture(PulseProperties.Items[3].SubItems[1].Text));

            }
            // Cell options are stored as displayed, without culture conversion.
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
            PowerSTAT.Languages.Strings.Culture = prevCulture;
        }

	}
}
