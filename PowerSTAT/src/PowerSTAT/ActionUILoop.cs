/*
 * Provides the editor panel for a loop step: a two-row list holding an iteration count and an
 * optional H:M:S time limit, where only the time row's checkbox can be cleared. The constructor
 * fills the rows from the caller's count and then from saved keys in the PARFile section.
 * SaveToFile writes the same keys back, and ActionScript turns the rows plus the loop-back amount
 * set through SetLoopBackAmount into a LoopBak(...) command. KeyPress_Validating filters
 * keystrokes in the edit box and defers to CheckLimits for the iteration range, while
 * CheckLimitsOnEditLeave only posts warnings about the time text. Saved key names are the en-US
 * resource texts, so loading and saving switch Languages.Strings.Culture around those lookups.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	public class ActionUILoop : ActionUI
	{
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        /// <summary>
        /// Set once in the constructor as "Loop #" plus the loop counter and returned by
        /// ActionName.
        /// </summary>
        private string m_strActionName;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView Properties;
        /// <summary>
        /// Shows the time-format and 168-hour warnings from CheckLimitsOnEditLeave; it is cleared
        /// at the start of each check of the time row.
        /// </summary>
        private System.Windows.Forms.Label lbWarning;
        /// <summary>
        /// Written as the first LoopBak argument; it is set only through SetLoopBackAmount, is not
        /// range-checked and is not written by SaveToFile.
        /// </summary>
        private int m_iLoopBackAmount;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MessageBeep")]
        private static extern bool MessageBeepNative(UInt32 type);

        // user32 is absent where the program runs without Windows (Mono): the beep is then skipped.
        private static bool MessageBeep(UInt32 type)
        {
            try { return MessageBeepNative(type); }
            catch (EntryPointNotFoundException) { return false; }
            catch (DllNotFoundException) { return false; }
        }

		/// <summary>
		/// iNumLoops seeds the iteration row, with zero or less becoming 1, but a saved
		/// NumberOfIterations key in PARFile overrides it.
		/// </summary>
		public ActionUILoop( Device _Device, int iLoopCnt, string strParentNode, int iNumLoops, PARFile2 PARFile )
            : base( _Device, null, strParentNode, PARFile )
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // Must follow InitializeComponent, since it relabels the rows and columns that method
            // creates.
            LocalLanguageSupport();

            m_strActionName = "Loop #" + iLoopCnt.ToString();

            if( iNumLoops > 0 )
                Properties.Items[0].SubItems[1].Text = iNumLoops.ToString();
            else
                Properties.Items[0].SubItems[1].Text = "1";

            // If reading or converting TimeEnabled throws, the fallback below restores only the
            // iteration count.
            try {
                Properties.Items[1].Checked = Convert.ToBoolean(PARFile.GetKeyValue("TimeEnabled"));
                System.Globalization.CultureInfo cultEnglish = Languages.Strings.Culture;
                Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                try {
                    Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.NumberOfIterations);
                    Properties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TimeHMS);
                    // IsModifiable is read last, so a missing iteration or time key leaves it
                    // unchanged.
                    IsModifiable = Boolean.Parse(PARFile.GetKeyValue("IsModifiable"));
                }
                catch (Exception) {
                    //this is only thrown if there was no timevalue saved
                }

                // Reached even when the inner lookups fail, because their exceptions are
                // swallowed.
                Languages.Strings.Culture = cultEnglish;
            }
            catch (Exception) {
                // In this fallback the time row keeps its designer defaults of unchecked and
                // 00:00:00.
                try {
                    System.Globalization.CultureInfo cultEnglish = Languages.Strings.Culture;
                    Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                    try {
                        Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.NumberOfIterations);
                    }
                    catch (Exception) {
                    }

                    Languages.Strings.Culture = cultEnglish;
                }
                catch (Exception) {
                }
            }

            ActionId = VersaStatCommonDefinitions.ACTIONID.LOOP;
            m_capabilities.Add( Properties );
		}
        /// <summary>
        /// Replaces the designer's English labels with the current UI language; CheckLimits and
        /// CheckLimitsOnEditLeave identify rows by these same texts, so the labels must stay in
        /// step with them.
        /// </summary>
        private void LocalLanguageSupport()
        {
            Properties.Columns[0].Text = Languages.Strings.Properties;
            Properties.Columns[1].Text = Languages.Strings.Value;
            Properties.Items[0].Text = Languages.Strings.NumberOfIterations;
            Properties.Items[1].Text = Languages.Strings.TimeHMS;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            System.Windows.Forms.ListViewItem listViewItem6 = new ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                               new ListViewItem.ListViewSubItem(null, "Number of Iterations"),
                                                                                                                               new ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                               new ListViewItem.ListViewSubItem(null, "Time (H:M:S)"),
                                                                                                                               new ListViewItem.ListViewSubItem(null, "00:00:00", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);

            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.lbWarning = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Properties
            // 
            this.Properties.AutoArrange = false;
            this.Properties.CheckBoxes = true;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                     this.columnHeader6,
                                                                                     this.columnHeader7});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Properties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem6.Checked = true;
            listViewItem6.StateImageIndex = 1;
            listViewItem6.Tag = "0~1";
            listViewItem6.UseItemStyleForSubItems = false;
            listViewItem7.StateImageIndex = 0;
            listViewItem7.Tag = "0~1";
            listViewItem7.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                   listViewItem6,
                                                                                   listViewItem7});
            this.Properties.Location = new System.Drawing.Point(13, 36);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(207, 63);
            this.Properties.TabIndex = 11;
            this.Properties.TabStop = false;
            this.Properties.UseCompatibleStateImageBehavior = false;
            this.Properties.View = System.Windows.Forms.View.Details;
            this.Properties.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.Properties_ItemChecked);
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
            this.columnHeader7.Width = 73;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(185, 17);
            this.label1.TabIndex = 12;
            // 
            // lbWarning
            // 
            this.lbWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lbWarning.ForeColor = System.Drawing.Color.Maroon;
            this.lbWarning.Location = new System.Drawing.Point(184, 204);
            this.lbWarning.Name = "lbWarning";
            this.lbWarning.Size = new System.Drawing.Size(368, 14);
            this.lbWarning.TabIndex = 23;
            this.lbWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ActionUILoop
            // 
            this.Controls.Add(this.Properties);
            this.Controls.Add(this.lbWarning);
            this.Controls.Add(this.label1);
            this.Name = "ActionUILoop";
            this.ResumeLayout(false);

        }
		#endregion

        private void Properties_Click(object sender, EventArgs e)
        {
            HandleClick( sender, e );
        }

        private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // MouseDown fires before Click, so these coordinates are already current when
            // Properties_Click calls HandleClick.
            m_iX = e.X;
            m_iY = e.Y;
        }

        public override void AdjustChildWindowsHeight()
        {
            // Sizes the list so its bottom sits 5 pixels below the last row's bounds; it expects
            // at least one row.
            Properties.Size = new System.Drawing.Size(
                Properties.Width,
                Properties.Items[Properties.Items.Count - 1].Bounds.Bottom + 5); //set the height
        }

        public override bool AcqInProgress
        {
            set
            {
                // The panel is editable only while no acquisition runs and
                // Administration.CanModifyProperties allows it; setting true always disables it.
                if( !value && Administration.CanModifyProperties() )
                {
                    this.Enabled = true;
                }
                else
                    this.Enabled = false;
            }
        }
        public override void Advanced( bool bEnable )
        {
            // Advanced toggling has no effect on this panel.
            return;
        }
      
        public void SetLoopBackAmount( int iIndex )
        {
            m_iLoopBackAmount = iIndex;
        }
        public int GetLoopBackAmount()
        {
            return m_iLoopBackAmount;
        }
        public override string ActionScript
		{
			get 
			{ 
				EnsureTextBoxIsClosed();

                string strAction;

                strAction = @"LoopBak(";
                strAction += m_iLoopBackAmount + ",";

                int iIterations;
                // Iteration text that does not parse counts as one iteration.
                if (!Int32.TryParse(Properties.Items[0].SubItems[1].Text, out iIterations))
                    iIterations = 1;
                // Iterations are written as N-1; for example loop-back 2, "3" iterations and a
                // checked "01:02:03" time give LoopBak(2,2,3723).
                strAction += (iIterations - 1).ToString() + ",";
                // An unchecked time row writes 0 seconds.
                if (Properties.Items[1].Checked)
                {
                    try
                    {
                        //convert the hour/min/sec data to seconds
                        string[] strTime;
                        strTime = Properties.Items[1].SubItems[1].Text.Split(':');
                        int iHours, iMin, iSec;
                        
                        iHours = Convert.ToInt32(strTime[0]);
                        iMin = Convert.ToInt32(strTime[1]);
                        iSec = Convert.ToInt32(strTime[2]);

                        // 3600 per hour plus 60 per minute, so "00:10:30" gives 630.
                        int iSeconds = (iHours * 60 * 60) + (iMin * 60) + iSec;
                        strAction += iSeconds.ToString() + ")";
                    }
                    catch (Exception e)
                    {
                        // Time text with fewer than three parts or a part that does not convert
                        // falls back to 0 seconds.
                        strAction += "0)";
                    }
                }
                else
                {
                    strAction += "0)";
                }

                return strAction;
            }
		}

        /// <summary>
        /// Returns false to veto a tentative value. Only the iteration row is checked: it must be a
        /// number from 1 to 100000 with no colon, so "0" and "100001" are refused and "10" passes.
        /// Text that fails to convert throws into the empty catch and is allowed, as is any text on
        /// the time row.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                if (lviSelectedItem.Text == Languages.Strings.NumberOfIterations)
                {
                    if (strNewValue.IndexOf(':') >= 0)
                        return false;

                    double dNum = Convert.ToDouble(strNewValue);

                    if (dNum < 1 || dNum > 100000)
                        return false;
                }
            }
            catch (Exception ex)
            {

            }

            return true;
        }

        /// <summary>
        /// Runs when editing leaves a cell and never rejects the value; for the time row it only
        /// sets lbWarning.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            if (lviSelectedItem.Text == Languages.Strings.TimeHMS)
            {
                string[] strTime = strNewValue.Split(':');
                lbWarning.Text = "";

                // Exactly two colons are required; "1:30" splits into two parts and is flagged.
                if (strTime.Length != 3)
                {
                    lbWarning.Text = Languages.Strings.WarningTimeIsNotInCorrectFormatMustBeHMS;
                    return;
                }

                try
                {
                    int iHours, iMin, iSecs;

                    iHours = Convert.ToInt32(strTime[0]);
                    iMin = Convert.ToInt32(strTime[1]);
                    iSecs = Convert.ToInt32(strTime[2]);

                    int iSeconds = (iHours * 60 * 60) + (iMin * 60) + iSecs;
                    // 604800 seconds is 168 hours; "168:00:01" gives 604801 and shows the maximum
                    // warning.
                    if (iSeconds > 604800)
                    {
                        lbWarning.Text = Languages.Strings.WarningMaximumLoopingTimeIs168Hours;
                    }
                }
                catch (Exception e)
                {
                    // Parts such as the "a" in "1:a:0" fail to convert and end here.
                    lbWarning.Text = Languages.Strings.WarningTimeIsIncorrectlyFormatted;
                }
            }
        }
        public override string ActionName
        {
            get
            {
                return m_strActionName;
            }
        }
        public override int GetNumberOfInternalSegments()
        {
            return 0;
        }
        public override void SaveToFile( int iIndex, PARFile2 PARFile )
        {
            try
            {
                // Selecting a missing section throws; the catch then creates Action<iIndex> and
                // selects it before the keys are written.
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch( Exception e )
            {
                PARFile.Add( "Action" + iIndex.ToString() );
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            
            PARFile.SetKeyValue( "Name", ActionName );
            PARFile.SetKeyValue( "ParentNode", m_strParentNode );
            System.Globalization.CultureInfo cultEnglish = Languages.Strings.Culture;
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // Only these two keys depend on culture; TimeEnabled and IsModifiable are plain
            // literals and need no switch.
            PARFile.SetKeyValue(Languages.Strings.NumberOfIterations, Properties.Items[0].SubItems[1].Text);                
            PARFile.SetKeyValue(Languages.Strings.TimeHMS, Properties.Items[1].SubItems[1].Text);
            Languages.Strings.Culture = cultEnglish;
            PARFile.SetKeyValue("TimeEnabled", Properties.Items[1].Checked.ToString());
            PARFile.SetKeyValue("IsModifiable", this.IsModifiable.ToString());
        }

        public override string GetParameters()
        {
            string strParameters;

            // The header is the action name followed by a colon and newline, e.g. "Loop #2:";
            // GetCommonParameters then formats the rows.
            strParameters = ActionName + @":" + "\n";
            strParameters += GetCommonParameters(Properties);
            return strParameters;
        }

        /// <summary>
        /// Each key typed into the cell edit box passes through here; setting e.Handled to true
        /// drops the key.
        /// </summary>
        protected override void KeyPress_Validating(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Digits, colon, minus, backspace, Enter and the current culture's decimal separator
            // pass this first filter; any other key beeps.
            string InputAccept = "0123456789:-\b\r" + 
                    System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

            // Escape (27) disposes the edit box with no further checks.
            if (e.KeyChar == (char)27)
            {
                ((TextBox)sender).Dispose();
                return;
            }
            if (InputAccept.IndexOf(e.KeyChar) > -1)
            {
                // Backspace is let through without a limit check.
                if (e.KeyChar == (char)8)
                {
                    e.Handled = false;
                    return;
                }

                // Enter (13) disposes the edit box, ending the edit.
                if (e.KeyChar == (char)13)
                {
                    ((TextBox)sender).Dispose();
                    return;
                }

                // The decimal separator passes the first filter but is refused here, so no
                // fractional value can be typed.
                if (e.KeyChar == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0])
                {
                    MessageBeep(0);
                    e.Handled = true;
                    return;
                }

                // CanBeNegative returns false for this class, so a minus key takes the beep
                // branch.
                if (e.KeyChar == (char)45) //this is the -
                {
                    if (CanBeNegative(m_lviSelItem, m_iSelSubItemIndex))
                    {
                        if (((TextBox)sender).Text.IndexOf((char)45) > -1)
                        {
                            if (((TextBox)sender).SelectionLength != ((TextBox)sender).Text.Length)
                            {
                                MessageBeep(0);
                                e.Handled = true;
                                return;
                            }
                        }

                        if (((TextBox)sender).SelectionLength != ((TextBox)sender).Text.Length)
                        {
                            ((TextBox)sender).Text = "-" + ((TextBox)sender).Text;
                            ((TextBox)sender).SelectionStart = 100;
                            e.Handled = true;
                            return;
                        }

                        e.Handled = false;
                        return; //Ok min/max will be handled when user removes focus
                    }
                    else
                    {
                        MessageBeep(0);
                        e.Handled = true;
                        return;
                    }
                }
                else //this character is okay
                {
                    // Builds the text as it would read after the key: any selection is removed and
                    // the key is appended at the end, whatever the caret position; "25" with "5"
                    // selected and "0" typed gives "20".
                    string strTentativeValue = ((TextBox)sender).Text;
                    if (((TextBox)sender).SelectedText == null)
                    {
                        strTentativeValue = ((TextBox)sender).Text + e.KeyChar.ToString();
                    }
                    else
                    {
                        int iSelStart = ((TextBox)sender).SelectionStart;
                        int iSelLength = ((TextBox)sender).SelectionLength;
                        string strNewText = ((TextBox)sender).Text.Remove(iSelStart, iSelLength);
                        strTentativeValue = strNewText + e.KeyChar.ToString();
                    }

                    // A lone minus or decimal separator is let through so a number can still be
                    // started.
                    if (strTentativeValue == "-" || strTentativeValue == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    {
                        e.Handled = false;
                        return;
                    }

                    // For the iteration row, typing "0" into an empty box gives "0", which is
                    // below 1, so it beeps and is dropped; a colon there is refused the same way.
                    if (CheckLimits(m_lviSelItem, m_iSelSubItemIndex, strTentativeValue) == true)
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        MessageBeep(0);
                        e.Handled = true;
                    }
                    return;
                }
            }
            else
            {
                //invalid character, don't let it process
                MessageBeep(0);
                e.Handled = true;
            }
        }

        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            return false; //no negatives for this item!
        }

        /// <summary>
        /// Row 0 is forced back to checked whenever it is unchecked, so only the time row's
        /// checkbox, which ActionScript reads, can change.
        /// </summary>
        private void Properties_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            //don't allow iterations to not be checked
            if (e.Item.Index == 0)
            {
                e.Item.Checked = true;
            }
        }
	}
}
