/*
 * Shows a one-row property list holding a delay in whole seconds, loads it from a PARFile2 section
 * and writes a TimeDly script command from it. The row is labelled in the UI language, but its
 * value is read and saved under the en-US key name. Edits go through the base class's HandleClick.
 * CanBeNegative, CanBeFractional and CheckLimits keep the value a plain whole number from 1 to
 * m_iMaxSeconds, and CheckLimitsOnEditLeave puts back the earlier text when a pasted value falls
 * outside that range.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Waits a number of whole seconds before the next step; the cell is left as it is and no
	/// data is stored.
	/// </summary>
	public class ActionUITimeDelay : PowerSTAT.ActionUI
	{
		/// <summary>
		/// Longest delay: 168 hours, the limit of a loop's time.
		/// </summary>
		private const int m_iMaxSeconds = 604800;

        private System.Windows.Forms.ListView Properties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.ComponentModel.Container components = null;

		public ActionUITimeDelay(Device _Device, string strParentNode, PowerSTAT.PARFile2 PARFile):
			base(_Device,null,strParentNode,PARFile)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();	

			this.LocalLanguageSupport();

			// The culture is switched only while the key name is read, then restored so later
			// strings stay in the UI language.
			System.Globalization.CultureInfo CI = PowerSTAT.Languages.Strings.Culture;
			// The key is the en-US row name whatever the UI language.
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			// A missing key keeps the designer default.
			try{Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.DurationS);}catch(Exception){}
			PowerSTAT.Languages.Strings.Culture = CI;

			ActionId = VersaStatCommonDefinitions.ACTIONID.TIMEDELAY;
			
			m_capabilities.Add(Properties);
		}

		private void LocalLanguageSupport()
		{
			Properties.Columns[0].Text = PowerSTAT.Languages.Strings.Properties;
			Properties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			Properties.Items[0].Text = PowerSTAT.Languages.Strings.DurationS;
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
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
            this.Properties.Size = new System.Drawing.Size(194, 45);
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
            this.columnHeader6.Width = 105;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 87;
            // 
            // ActionUITimeDelay
            // 
            this.Controls.Add(this.Properties);
            this.Name = "ActionUITimeDelay";
            this.ResumeLayout(false);

		}
		#endregion

		private void Properties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		public override void AdjustChildWindowsHeight()
		{
			// Fits the list to the bottom of its only row plus 5 pixels, as the list does not
			// scroll.
			Properties.Size = new Size(Properties.Width,Properties.Items[Properties.Items.Count-1].Bounds.Bottom + 5);
		} 

		/// <summary>
		/// "TimeDly(1,&lt;seconds&gt;,Time Delay)": a plain timed wait (first argument 1; the message
		/// prompt's 0 waits for an acknowledgement), the whole seconds, and the step's name.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				EnsureTextBoxIsClosed();
				// With the default of 10 the command is "TimeDly(1,10,Time Delay)"; the value text
				// is inserted unchanged.
				return "TimeDly(1," + Properties.Items[0].SubItems[1].Text + ",Time Delay)";    //Don't translate - action name
			}
		}

		public override int GetNumberOfInternalSegments()
		{
			return 0;
		}

		/// <summary>
		/// This and CanBeFractional report that the row takes neither sign nor fraction, the same
		/// rule CheckLimits applies to the final text.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex){return(false);}

		protected override bool CanBeFractional(ListViewItem lviSelectedItem, int iSelSubItemIndex){return(false);}

		public override bool AcqInProgress
		{
			set
			{
				if(value == false && Administration.CanModifyProperties() == true)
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
		/// Whole seconds from 1 to 604800 (168 hours).
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			int iSeconds;
			// NumberStyles.None accepts digits only, so "+5", " 5", "1.5" and "1,000" fail, as
			// does any number too large for an int.
			if(!int.TryParse(strNewValue, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.CurrentCulture, out iSeconds)) return(false);
			// 0 is refused here, and 604801 fails the next test: the range is 1 to 604800
			// inclusive.
			if(iSeconds < 1) return(false);
			if(iSeconds > m_iMaxSeconds) return(false);
			return(true);
		}

		/// <summary>
		/// A pasted value that breaks the limits goes back to the text shown before the edit.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			// Tests the row's current text rather than strNewValue, so a pasted "0" or "abc" is
			// replaced by strLastText.
			if(!CheckLimits(lviSelectedItem, iSelSubItemIndex, lviSelectedItem.SubItems[1].Text))
			{
				lviSelectedItem.SubItems[1].Text = strLastText;
			}
		}

		public override string ActionName 
		{
			get
			{
				return "Time Delay";
			}
		}

		public override string GetParameters()
		{
			return ActionName + ":" + "\n" + GetCommonParameters(Properties);
		}

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// A missing section throws on selection; the catch adds "Action<index>" and
				// selects it.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name",ActionName);
			PARFile.SetKeyValue("ParentNode",m_strParentNode);

			System.Globalization.CultureInfo CI = PowerSTAT.Languages.Strings.Culture;
			// The constructor reads this same en-US key, so the saved duration loads back in any
			// UI language.
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.DurationS,Properties.Items[0].SubItems[1].Text);
			PowerSTAT.Languages.Strings.Culture = CI;
		}
	}
}
