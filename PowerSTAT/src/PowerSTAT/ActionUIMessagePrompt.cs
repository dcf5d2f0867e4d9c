/*
 * Edits a message-prompt step: a one-row property list holds the message text, which the
 * constructor reads from the PAR file, SaveToFile writes back and ActionScript emits as a TimeDly
 * command. The Message key is always resolved with the string resources switched to en-US, so the
 * same key name is used whatever the UI language. Mouse-down stores the click point in m_iX and
 * m_iY before Click passes the event to the base HandleClick.
 */
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUIMessagePrompt.
	/// </summary>
	public class ActionUIMessagePrompt : ActionUI
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView Properties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ActionUIMessagePrompt(Device _Device, string strParentNode, PARFile2 PARFile) : base(_Device,null,strParentNode,PARFile)
		{
			InitializeComponent();
			LocalLanguageSupport();

			// Keep the UI culture so it can be put back once the Message key has been resolved in
			// en-US.
			System.Globalization.CultureInfo TempCI = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			// If the key cannot be read, the exception is swallowed and the row keeps its designer
			// default text, and the culture is still restored below.
			try
			{
				Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Message);
			}
			catch(System.Exception)
			{
			}
			PowerSTAT.Languages.Strings.Culture = TempCI;

			ActionId = VersaStatCommonDefinitions.ACTIONID.MESSAGEPROMPT;

			m_capabilities.Add(Properties);
		}

		private void LocalLanguageSupport()
		{
            label1.Text = PowerSTAT.Languages.Strings.CellOFFWaitForAcknowledgement;
            Properties.Columns[0].Text = PowerSTAT.Languages.Strings.Properties;
            Properties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            // Item 0 is the only row; its SubItems[1] holds the message value used everywhere else
            // in this class.
            Properties.Items[0].Text = PowerSTAT.Languages.Strings.Message;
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
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Message"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Enter Message Here", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))))
,new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.label1 = new System.Windows.Forms.Label();
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(260, 17);
            this.label1.TabIndex = 16;
            this.label1.Text = "Cell OFF, Wait for Acknowledgement";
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
            listViewItem5.Tag = "0~1";
            listViewItem5.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem5});
            this.Properties.Location = new System.Drawing.Point(0, 25);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(568, 45);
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
            this.columnHeader6.Width = 105;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 460;
            // 
            // ActionUIMessagePrompt
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Properties);
            this.Name = "ActionUIMessagePrompt";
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
			// Height ends 5 pixels below the last row's bottom edge, so the list fits its single
			// row.
			Properties.Size = new System.Drawing.Size(Properties.Width, Properties.Items[Properties.Items.Count -1].Bounds.Bottom+5);
		}
		public override string ActionScript
		{
			get
			{
				string strASLCommand = "";

				// The text goes in unchanged as the third argument; "Hello" gives
				// TimeDly(0,1,Hello).
				strASLCommand += "TimeDly(0,1,"+Properties.Items[0].SubItems[1].Text+")";

				return strASLCommand;
			}
		}
		public override bool AcqInProgress
		{
			set
			{
				// Editable only when no acquisition runs and Administration allows property
				// changes; every other case disables the control.
				if (!value && PowerSTAT.Administration.CanModifyProperties() == true)
					this.Enabled = true;
				else
					this.Enabled = false;
			}
		}
		protected override void KeyPress_Validating(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Lets every key through, so the message gets no character filtering.
			e.Handled = false;
		}		
		public override string ActionName
		{
			get
			{
				return "Message Prompt";
			}
		}
		public override int GetNumberOfInternalSegments() // returns the number of segments ASL script
														  // will generate for this action.
		{
			return 0;
		}
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// If setting Tag throws, the section is added and Tag set again; iIndex 3 gives
				// section Action3.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(System.Exception)
			{
				PARFile.Add("Action"+iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);

			System.Globalization.CultureInfo TempCI = PowerSTAT.Languages.Strings.Culture;
			// Same en-US switch as the constructor, so the key written here matches the one read
			// back.
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Message, Properties.Items[0].SubItems[1].Text);
			PowerSTAT.Languages.Strings.Culture = TempCI;
		}
	}
}
