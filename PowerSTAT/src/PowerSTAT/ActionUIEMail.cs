/*
 * Shows a seven-row property list for an e-mail step, loads its values from a PARFile2 section and
 * turns them into an EMAIL__ script command joined by '~'. InitializeComponent creates the rows in
 * a fixed order and LocalLanguageSupport relabels them in the UI language. The values are then
 * filled from the file under the en-US key names from GetKeys, the same names SaveToFile writes
 * back. Editing goes through the base class's HandleClick, while KeyPress_Validating, CheckLimits
 * and CheckLimitsOnEditLeave keep '~' and brackets out of the values.
 */
using System;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Sends an e-mail when the sequence reaches this step. The instrument hands the step's text
	/// back as its message (GMSG) and Device.SendEmail sends it; the text is the seven fields
	/// recipient~subject~body~attach~SMTP server~user~password, in that order.
	/// </summary>
	public class ActionUIEMail : ActionUI
	{
		// Characters that would split the fields or end the script command early.
		private static readonly char[] m_cReserved = { '~', '(', ')' };

        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ListView Properties;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Rows are addressed by index everywhere: 0 recipient, 1 subject, 2 body, 3 attach the
		/// experiment file (Yes/No), 4 SMTP server, 5 user, 6 password.
		/// </summary>
		public ActionUIEMail(Device _Device, string strParentNode, PARFile2 PARFile) : 
            base(_Device,null, strParentNode, PARFile)
		{
			InitializeComponent();

			LocalLanguageSupport();

			// Keys are the en-US row names whatever the UI language; each is read on its own so
			// a missing key keeps only its own default.
			System.Globalization.CultureInfo culture = Languages.Strings.Culture;
			// GetKeys reads Languages.Strings at the current culture, so the culture is switched
			// to en-US only for that call and restored right after; the row labels set above stay
			// in the UI language.
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			string[] strKeys = GetKeys();
			Languages.Strings.Culture = culture;

			for (int i = 0; i < strKeys.Length; i++)
			{
				// A key absent from the file throws here and leaves that row with its
				// InitializeComponent value, "No" for Include Data and empty text for the rest.
				try
				{
					this.Properties.Items[i].SubItems[1].Text = PARFile.GetKeyValue(strKeys[i]);
				}
				catch (Exception)
				{
				}
			}

			ActionId = VersaStatCommonDefinitions.ACTIONID.EMAIL;

			m_capabilities.Add(Properties);
		}

		/// <summary>
		/// The file keys, by row.
		/// </summary>
		private string[] GetKeys()
		{
			// The order must match the row indexes and the field order of ActionScript; TrimEnd
			// strips any trailing ':' from the password string so its key matches the row.
			return new string[] { Languages.Strings.To, Languages.Strings.Subject, Languages.Strings.Message, Languages.Strings.IncludeData,
								  Languages.Strings.SMTPServer, Languages.Strings.User, Languages.Strings.Password.TrimEnd(':') };
		}

		private void LocalLanguageSupport()
		{
			label1.Text = Languages.Strings.UseACommaBetweenAddresses;
			Properties.Columns[0].Text = Languages.Strings.Properties;
			Properties.Columns[1].Text = Languages.Strings.Value;
			string[] strNames = GetKeys();
			for (int i = 0; i < strNames.Length; i++)
			{
				Properties.Items[i].Text = strNames[i];
			}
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
		/// A Tag ending in "2" marks a row picked from a list (row 3, Include Data): its value
		/// shows underlined on the window colour, while other rows get regular text on a fixed
		/// tinted background. UseItemStyleForSubItems is off so the value cell keeps its own style.
		/// </summary>
		private static System.Windows.Forms.ListViewItem NewRow(string strName, string strValue, string strTag)
		{
			bool bList = strTag.EndsWith("2");
			System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, strName),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, strValue, System.Drawing.SystemColors.WindowText,
				bList ? System.Drawing.SystemColors.Window : System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),
				new System.Drawing.Font("Microsoft Sans Serif", 8.25F, bList ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			lvi.Tag = strTag;
			lvi.UseItemStyleForSubItems = false;
			return lvi;
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 17);
            this.label1.TabIndex = 16;
            this.label1.Text = "Use a \",\" Between Addresses";
            // 
            // Properties
            // 
            this.Properties.AutoArrange = false;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            NewRow("To", "", "0~1"),
            NewRow("Subject", "", "0~1"),
            NewRow("Message", "", "0~1"),
            NewRow("Include Data", "No", "0~2"),
            NewRow("SMTP Server", "", "0~1"),
            NewRow("User", "", "0~1"),
            NewRow("Password", "", "0~1")});
            this.Properties.Location = new System.Drawing.Point(0, 25);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(568, 140);
            this.Properties.TabIndex = 15;
            this.Properties.TabStop = false;
            this.Properties.UseCompatibleStateImageBehavior = false;
            this.Properties.View = System.Windows.Forms.View.Details;
            this.Properties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Properties_MouseDown);
            this.Properties.Click += new System.EventHandler(this.Properties_Click);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Properties";
            this.columnHeader10.Width = 105;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Value";
            this.columnHeader11.Width = 460;
            // 
            // ActionUIEMail
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Properties);
            this.Name = "ActionUIEMail";
            this.ResumeLayout(false);

		}
		#endregion

		private void Properties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		/// <summary>
		/// Keeps where the mouse went down in m_iX and m_iY; WinForms raises MouseDown before
		/// Click, so they are set by the time HandleClick runs.
		/// </summary>
		private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;			
		}	

		public override void AdjustChildWindowsHeight()
		{
			// Fits the list to the bottom of its last row plus 5 pixels, since Scrollable is off
			// and rows below the edge could not be reached.
			Properties.Size = new System.Drawing.Size(Properties.Width, Properties.Items[Properties.Items.Count -1].Bounds.Bottom+5);
		}

		/// <summary>
		/// "EMAIL__(to~subject~body~attach~server~user~password)"; the text between the brackets
		/// is what the instrument hands back for Device.SendEmail.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				EnsureTextBoxIsClosed();

				// With all fields empty and attach left at "No" the result is "EMAIL__(~~~No~~~)":
				// a '~' goes before every value after the first, so blank fields keep their
				// positions.
				string strReturnText = "EMAIL__(";
				for (int i = 0; i < Properties.Items.Count; i++)
				{
					if (i > 0)
					{
						strReturnText += "~";
					}
					strReturnText += Properties.Items[i].SubItems[1].Text;
				}
				strReturnText += ")";
				return strReturnText;
			}
		}

		public override bool AcqInProgress
		{
			set
			{
				if (!value && PowerSTAT.Administration.CanModifyProperties() == true)
					this.Enabled = true;
				else
					this.Enabled = false;
			}
		}

		/// <summary>
		/// Free text, except the characters that would break the fields: '~' separates them and
		/// brackets delimit the script command.
		/// </summary>
		protected override void KeyPress_Validating(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (Array.IndexOf(m_cReserved, e.KeyChar) >= 0)
			{
				e.Handled = true;
				return;
			}
			// Enter disposes the edit text box and returns without setting Handled.
			if (e.KeyChar == '\r')
			{
				((TextBox)sender).Dispose();
				return;
			}
			e.Handled = false;
		}

		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			// Empty text passes; any reserved character fails, so "a~b" or "x(1)" is refused.
			if (strNewValue == null)
				return false;
			return (strNewValue.IndexOfAny(m_cReserved) < 0);
		}

		/// <summary>
		/// Pasted text holding a reserved character goes back to the text shown before the edit.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			// Checks the row's value text, not strNewValue, and puts back strLastText when it
			// holds a reserved character.
			if (!CheckLimits(lviSelectedItem, iSelSubItemIndex, lviSelectedItem.SubItems[1].Text))
			{
				lviSelectedItem.SubItems[1].Text = strLastText;
			}
		}

		protected override void LoadListBox(System.Windows.Forms.ListView lv, System.Windows.Forms.ListViewItem lvi, System.Windows.Forms.ListBox lb)
		{
			// Only row 3 of the Properties list is a choice; for other rows the list box is left
			// as given.
			if (lv.Name == "Properties" && lvi.Index == 3)
			{
				lb.Items.Add("Yes");
				lb.Items.Add("No");
			}
		}

		public override string ActionName
		{
			get
			{
				return "EMail";
			}
		}

		public override int GetNumberOfInternalSegments()
		{
			return 0;
		}

		/// <summary>
		/// The password is not printed.
		/// </summary>
		public override string GetParameters()
		{
			string strParameters = ActionName + ":" + "\n";
			// Stops before the last row, which is the password row (index 6), so six name = value
			// lines are listed.
			for (int i = 0; i < Properties.Items.Count - 1; i++)
			{
				strParameters += "  " + Properties.Items[i].SubItems[0].Text + " = " + Properties.Items[i].SubItems[1].Text + "\n";
			}
			return strParameters;
		}

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// Selecting a section that does not exist throws, so the catch creates
				// "Action<index>" and selects it before the keys are written.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch (Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);

			System.Globalization.CultureInfo culture = Languages.Strings.Culture;
			// Writes under en-US names so the constructor finds the same keys whatever language
			// either run uses.
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			string[] strKeys = GetKeys();
			Languages.Strings.Culture = culture;

			for (int i = 0; i < strKeys.Length; i++)
			{
				PARFile.SetKeyValue(strKeys[i], this.Properties.Items[i].SubItems[1].Text);
			}
		}
	}
}
