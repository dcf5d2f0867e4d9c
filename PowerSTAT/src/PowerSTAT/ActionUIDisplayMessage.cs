/*
 * A WinForms panel that edits one "display message" action in an experiment, shown as a single
 * list-view row holding the message text. The constructor fills the row's labels for the current
 * language, then loads the saved message from the PAR file. SaveToFile writes it back under the
 * same key, and ActionScript turns it into a MESSAGE(...) script command. Editing goes through the
 * base class: Click forwards to HandleClick, and CheckLimits and KeyPress_Validating bound the
 * text length.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PowerSTAT.Languages;
using System.Globalization;

namespace PowerSTAT
{
	public class ActionUIDisplayMessage : PowerSTAT.ActionUI
	{
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView Properties;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ActionUIDisplayMessage(Device _Device, string strParentNode, PARFile2 PARFile) : base(_Device, null, strParentNode, PARFile)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			LocalLanguageSupport();

			// The culture is switched to en-US while the key is read, so the key name does not
			// depend on the UI language. It is restored afterwards.
			System.Globalization.CultureInfo CurLang = Languages.Strings.Culture;
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			try
			{
				// If the lookup throws, the exception is swallowed and the default "Enter Message
				// Here" text stays.
				Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.Message);
			}
			catch (Exception ex)
			{
			}
			Languages.Strings.Culture = CurLang;

			this.ActionId = VersaStatCommonDefinitions.ACTIONID.DISPLAYMESSAGE;
			m_capabilities.Add(Properties);
		}

		private void LocalLanguageSupport()
		{
			Properties.Columns[0].Text = Strings.Properties;
			Properties.Columns[1].Text = Strings.Value;

			Properties.Items[0].Text = Strings.Message;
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

		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Message"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Enter Message Here", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            this.label1 = new System.Windows.Forms.Label();
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(349, 17);
            this.label1.TabIndex = 16;
            this.label1.Text = "Displaying message does not effect the Experiment";
            // 
            // Properties
            // 
            this.Properties.AutoArrange = false;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Properties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem1.Tag = "0~1";
            listViewItem1.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.Properties.Location = new System.Drawing.Point(0, 25);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(568, 47);
            this.Properties.TabIndex = 15;
            this.Properties.TabStop = false;
            this.Properties.UseCompatibleStateImageBehavior = false;
            this.Properties.View = System.Windows.Forms.View.Details;
            this.Properties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Properties_MouseDown);
            this.Properties.Click += new System.EventHandler(this.Properties_Click);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Properties";
            this.columnHeader6.Width = 147;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 460;
            // 
            // ActionUIDisplayMessage
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Properties);
            this.Name = "ActionUIDisplayMessage";
            this.ResumeLayout(false);

		}

		private void Properties_Click(object sender, System.EventArgs e)
		{
			this.HandleClick(sender, e);
		}

		private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Records where the press happened in base-class fields. MouseDown fires before Click,
			// so the position is set when HandleClick runs.
			this.m_iX = e.X;
			this.m_iY = e.Y;
		}

		public override void AdjustChildWindowsHeight()
		{
			// Shrinks the list so it ends 5 pixels below its last row.
			Properties.Size = new System.Drawing.Size(Properties.Width, 
				Properties.Items[Properties.Items.Count - 1].Bounds.Bottom + 5);
		}

		public override string ActionScript
		{
			get
			{
				EnsureTextBoxIsClosed();

				string strScriptCommand = "";
				string parameter1 = Properties.Items[0].SubItems[1].Text;
				// Pads the text to at least 29 characters; longer text is left as is. For example,
				// "Hi" becomes "Hi" followed by 27 spaces.
				parameter1 = parameter1.PadRight(29, ' ');

				strScriptCommand  = strScriptCommand + "MESSAGE(" + parameter1 + ")";

				return strScriptCommand;
			}
		}


		public override bool AcqInProgress   // required for acquisition in progress.
		{
			set
			{
				// The panel is editable only when no acquisition is running and Administration
				// allows changes.
				if ((!value) && (Administration.CanModifyProperties()))
				{
					this.Enabled = true;
				}
				else
				{
					this.Enabled = false;
				}
			}
		}

		protected override bool CheckLimits(System.Windows.Forms.ListViewItem lviSelectedItem, 
			int iSelSubItemIndex, string strNewValue)
		{
			try
			{
                // Messages over 24 characters are rejected. A null value throws here, is caught,
                // and is accepted.
                if (strNewValue.Length > 24)
                {
                    return false;
                }
			}
			catch (System.Exception e)
			{
			}
			return true;
		}

        protected override void KeyPress_Validating(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Caps typing at 20 characters, which is below the 24-character limit in CheckLimits.
            tb.MaxLength = 20;
            e.Handled = false;
        }

        protected override void LoadListBox(System.Windows.Forms.ListView lv,
            System.Windows.Forms.ListViewItem lvi,
            System.Windows.Forms.ListBox lb)
        {
        }


		public override string ActionName
		{
			get { return "Display Message"; }
		}
 
		public override int GetNumberOfInternalSegments()
		{
			// This action adds no segments.
			return 0;
		}


		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// If setting the Tag throws, the section is added and the Tag is set again.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch (System.Exception e)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name", this.ActionName);
			PARFile.SetKeyValue("ParentNode", this.m_strParentNode);
            System.Globalization.CultureInfo CurLang = Languages.Strings.Culture;
            // The same en-US key used when loading is used here, so the saved file can be read
            // back under any UI language.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            PARFile.SetKeyValue(Languages.Strings.Message,  Properties.Items[0].SubItems[1].Text);
            Languages.Strings.Culture = CurLang;
		}



	}
}
