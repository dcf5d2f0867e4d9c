/*
 * Edits a purge step: one list row holds a duration in seconds, which is read from and written to
 * the parameter file and placed into an instrument script. Both file access points look the key up
 * with the string table set to en-US, so the key is the same whatever the UI language is. The
 * constructor then converts the stored text to the current culture for display, while ActionScript
 * and SaveToFile convert it back to English format. Clicks go to the base class's HandleClick,
 * using the pointer position recorded on MouseDown, and CanBeNegative and CheckLimits supply the
 * rules for an edited value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	public class ActionUIPurge : PowerSTAT.ActionUI
	{
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView Properties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.ComponentModel.Container components = null;

		public ActionUIPurge(Device _Device, string strParentNode, PowerSTAT.PARFile2 PARFile):
			base(_Device,null,strParentNode,PARFile)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();	

			this.LocalLanguageSupport();

			// The culture is saved and restored around the lookup so the rest of the UI keeps its
			// language; if the lookup throws, the empty catch leaves the designer default of "0".
			System.Globalization.CultureInfo CI = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			try{Properties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.DurationS);}catch(Exception){}
			PowerSTAT.Languages.Strings.Culture = CI;
			// Runs after the culture is restored, so the conversion uses the UI's own number
			// format.
			Properties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[0].SubItems[1].Text);

			ActionId = VersaStatCommonDefinitions.ACTIONID.PURGE;
			
			m_capabilities.Add(Properties);
		}

		private void LocalLanguageSupport()
		{
			Properties.Columns[0].Text = PowerSTAT.Languages.Strings.Properties;
			Properties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			Properties.Items[0].Text = PowerSTAT.Languages.Strings.DurationS;
			label1.Text = PowerSTAT.Languages.Strings.CellOFFStirrerON;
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
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (Seconds)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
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
            this.label1.Size = new System.Drawing.Size(185, 17);
            this.label1.TabIndex = 14;
            this.label1.Text = "Cell OFF, Stirrer ON";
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
            this.Properties.Location = new System.Drawing.Point(0, 25);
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
            // ActionUIPurge
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Properties);
            this.Name = "ActionUIPurge";
            this.ResumeLayout(false);

		}
		#endregion

		private void Properties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		/// <summary>
		/// Click's EventArgs carries no position, so the position from MouseDown is kept in the
		/// base class fields for HandleClick.
		/// </summary>
		private void Properties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		public override void AdjustChildWindowsHeight()
		{
			// Makes the list end 5 pixels below the bottom of its last row; with a single row,
			// Count-1 is 0.
			Properties.Size = new Size(Properties.Width,Properties.Items[Properties.Items.Count-1].Bounds.Bottom + 5);
		} 

		/// <summary>
		/// Only term1, the duration in English number format, varies; the DCStatc call is wrapped
		/// between a DIGIAUX call with the first two arguments set to 1 and one with all arguments
		/// zero.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string strAS = "";
				strAS += "DIGIAUX(1,1,0,0,0,0,0)";
				strAS += "DCStatc(";
				strAS += "0,"; //exceedsLimit
				strAS += "NONE,"; //tagltHigh  
				strAS += "1,"; //lhighRC 
				strAS += ConvertNDStoEnglishCulture(Properties.Items[0].SubItems[1].Text)+"," ; //term1  
				strAS += "NONE,"; //tagStart
				strAS += "PSTAT,"; //tagDataType1
				strAS += "NONE,"; //tagRelOp
				strAS += "<,"; //lowLoop1
				strAS += "0,"; //loopTerm1
				strAS += "NONE,"; //tagltLow
				strAS += "<,"; //lowLoop2
				strAS += "0,"; //loopTerm2
				strAS += "AUTO,"; //curr_auto
				strAS += "AUTO,"; //pot_auto
				strAS += "AUTO,"; //volt_auto
				strAS += "AUTO,"; //pulseWidth_auto
				strAS += "AUTO,"; //sweepSpeed_auto
				strAS += "DISABLED,"; //DAQmode
				strAS += "0,"; //conditioningTime
				strAS += "NO,"; //stopLastStep
				strAS += "EXTERNAL," ; //SYNCmode
				strAS += "NO,";  //disableAutoranging
				strAS += "AUTO," ;//current_ranging 
				strAS += "AUTO,";  //voltage_ranging
				strAS += "0,"; //off_time
				strAS += "+/-6V,";  //compliance
				strAS += "Fast)";  //cell off speed: fast or slow
				strAS += "DIGIAUX(0,0,0,0,0,0,0)";
				return(strAS);
			}
		}
	
		/// <summary>
		/// ActionScript emits three commands (DIGIAUX, DCStatc, DIGIAUX), which this count matches.
		/// </summary>
		public override int GetNumberOfInternalScriptParts(){return(3);}

		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex){return(false);}

		public override bool AcqInProgress
		{
			set
			{
				// The panel is enabled only when no acquisition runs and
				// Administration.CanModifyProperties returns true.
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

		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dbtemp = Convert.ToDouble(strNewValue);
				if(dbtemp < 1) return(false);
				if(dbtemp > 10000) return(false);
			}
			catch(Exception){}
			return(true);
		}

		public override string ActionName 
		{
			get
			{
				return "Purge";
			}
		}

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			// If selecting the section throws, the catch adds it and then selects it; iIndex 3
			// gives the section "Action3".
			try
			{
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name",ActionName);
			PARFile.SetKeyValue("ParentNode",m_strParentNode);

			// The same en-US key lookup as in the constructor, so a saved value reads back under
			// any UI language.
			System.Globalization.CultureInfo CI = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.DurationS,ConvertNDStoEnglishCulture(Properties.Items[0].SubItems[1].Text));
			PowerSTAT.Languages.Strings.Culture = CI;
		}
	}
}
