using System;
using xy = System.Drawing;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUIRunApp.
	/// </summary>
	public class ActionUIRunApp : ActionUI
	{
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ListView Properties;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Constructor for general case
		/// </summary>
		/// <param name="_Device">Where the UI should operate</param>
		/// <param name="strParentNode">The parent ActionUI node</param>
		/// <param name="PARFile">
		/// If != null then values are loaded from the file.
		/// </param>
		public ActionUIRunApp(Device _Device, string strParentNode, PARFile2 PARFile) : 
            base(_Device,null, strParentNode, PARFile)
		{
			InitializeComponent();

			LocalLanguageSupport();

			// Keys in the parameter file are the localized names read under en-US, so a file reads
			// the same whatever language the UI runs in. The current culture is saved here and put
			// back after the reads.
			System.Globalization.CultureInfo culture = Languages.Strings.Culture;
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			try
			{
                // Rows are addressed by index (0 path, 1 arguments, 2 wait), so this order has to
                // match InitializeComponent, ActionScript and SaveToFile. A missing key or a null
                // PARFile throws, the catch swallows it, and the rows that were not yet read keep
                // their designer defaults ("...", empty, "No").
                this.Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.FilePath);
                this.Properties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.Parameters);
                this.Properties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.Wait);
			}
			catch (Exception)
			{
			}

			// Put back before anything below can read localized strings, so the UI keeps the
			// user's language.
			Languages.Strings.Culture = culture;

			//This is an action node so change the following property
			ActionId = VersaStatCommonDefinitions.ACTIONID.RUNAPP;
			//---------------------------------------------------------

			//Updates the m_capabilities structure.
            m_capabilities.Add(this.Properties);
		}

		private void LocalLanguageSupport()
		{
            this.Properties.Columns[0].Text = Languages.Strings.Properties;
            this.Properties.Columns[1].Text = Languages.Strings.Value;
            
            // Changes only the visible row labels. Saved keys come from the en-US lookup, not from
            // this text.
            this.Properties.Items[0].Text = Languages.Strings.FilePath;
            this.Properties.Items[1].Text = Languages.Strings.Parameters;
            this.Properties.Items[2].Text = Languages.Strings.Wait;
		}

		#region Windows Form Designer generated code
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
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "File Path"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "...", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, PowerSTAT.Languages.Strings.Parameters),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8F))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Wait"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Underline))}, -1);
            this.SuspendLayout();
            // 
            // Properties
            // 
            this.Properties.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.Properties.AutoArrange = false;
            this.Properties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem18.Tag = "0~3";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~1";
            listViewItem19.UseItemStyleForSubItems = false;
            listViewItem20.Tag = "0~2";
            listViewItem20.UseItemStyleForSubItems = false;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem18,
            listViewItem19,
            listViewItem20});
            this.Properties.LabelWrap = false;
            this.Properties.Location = new System.Drawing.Point(0, 2);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(568, 78);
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
            this.columnHeader10.Width = 70;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Value";
            this.columnHeader11.Width = 496;
            // 
            // ActionUIRunApp
            // 
            this.Controls.Add(this.Properties);
            this.Name = "ActionUIRunApp";
            this.ResumeLayout(false);

		}
		#endregion

		private void Properties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The position is stored so the base class can work out which cell the following Click
			// hit.
			m_iX = e.X;
			m_iY = e.Y;
		}
        
		/// <summary>
		/// Sets the height of the property list so that all its rows are shown.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
            // The list is not scrollable, so its height has to reach the bottom of the last row
            // plus a 5 pixel margin or that row gets cut off.
            this.Properties.Size = new System.Drawing.Size(this.Properties.Width, this.Properties.Items[this.Properties.Items.Count-1].Bounds.Bottom+5);
		}

		protected override void Edit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//This code is taken from EditKeyDown but is called from the ancestor
			if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
			{
				strLastText = "";
			}
		}
		protected override void KeyPress_Validating(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//Take care to symbole (true means that it doesn't pass to the edit control)
			e.Handled = false;
		}

		/// <summary>
		/// Loads the list box with pre-defined values
		/// </summary>
		/// <param name="lv">
		/// The list view in which the list box should be shown for
		/// </param>
		/// <param name="lvi">The list view item being edited</param>
		/// <param name="lb">The list box to be loaded with the values</param>
		protected override void LoadListBox(System.Windows.Forms.ListView lv, System.Windows.Forms.ListViewItem lvi, System.Windows.Forms.ListBox lb)
		{
			// Every row in this panel belongs to the same list, so the wait choice offers only
			// these two values.
			if (lv.Name =="Properties")
			{
				lb.Items.Add("Yes");
				lb.Items.Add("No");
			}
            
		}
        
        public override string ActionName
        {
            get
            {
                return "Run External Application";
            }
        }

		public override int GetNumberOfInternalSegments()
		{
            return 0;
		}

		/// <summary>
		/// Only row 0 holds a path, so a chosen file always replaces the file path value.
		/// </summary>
		protected override void SetChosenFilePath(string strFilePath)
		{
            this.Properties.Items[0].SubItems[1].Text = strFilePath;
		}

        /// <summary>
        /// Gets the script that is attached to the action
        /// This function should be modified relative to the number of properties required for
        /// the action.
        /// Note the the property are loaded in the same order as in the columns!!!!
        /// </summary>
        public override string ActionScript
        {
            get
            {
                string strReturnText = "";

                // The values are joined without quoting, so a path or argument that contains a
                // comma or a closing parenthesis changes how the command splits. Example: path
                // C:\a.exe, arguments -x, wait Yes gives RUNAPPL(C:\a.exe,-x ,Yes).
                strReturnText += "RUNAPPL(";
                strReturnText += this.Properties.Items[0].SubItems[1].Text + ",";
                strReturnText += this.Properties.Items[1].SubItems[1].Text + " ,";
                strReturnText += this.Properties.Items[2].SubItems[1].Text + ")";
                


                return strReturnText;
            }
        }

        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            //The tag is everywhere = Action<i> 
            try
            {
                // Setting the tag throws when the section is missing. The section is then created
                // and selected again.
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (Exception)
            {
                //The tag doesn't exist -> Create it
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }

            //Values that should be stored to the file
            //Name
            PARFile.SetKeyValue("Name", ActionName);
            //ParentNode
            PARFile.SetKeyValue("ParentNode", m_strParentNode);

            System.Globalization.CultureInfo culture = Languages.Strings.Culture;
            // Keys are written under en-US so they match what the constructor reads back. The
            // previous culture is put back afterwards.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            //Note the the properties are loaded by order
            PARFile.SetKeyValue(Languages.Strings.FilePath, this.Properties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.Parameters, this.Properties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Languages.Strings.Wait, this.Properties.Items[2].SubItems[1].Text);

            Languages.Strings.Culture = culture;
        }
	}
}
