/*
 * A Windows Forms panel that shows and edits the settings of one galvanic corrosion action in four
 * grid-style list views: scan, instrument, cell and limits. The constructor fills the cells from a
 * parameter file section, and keeps the designer defaults for keys it cannot read. SaveToFile
 * writes the same keys back, and ActionScript joins the cell texts into one DCStatc(...) command
 * string. Every method addresses cells by fixed row and column index, so the row order built in
 * InitializeComponent is a contract shared by the constructor, ActionScript, SaveToFile,
 * LoadListBox and UpdateProperties. Cell editing works through inherited members: the MouseDown
 * handlers store the press position, the Click handlers call HandleClick, and the overrides here
 * supply drop-down choices and value checks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace PowerSTAT
{
	public class ActionUIGalvanicCorrosion : ActionUI
	{
		/// <summary>
		/// Two rows of three cells each: the limit quantity, the direction and the value.
		/// ActionScript reads rows 0 and 1 directly, so both rows must exist.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first, because the captioning and loading steps below index
		/// items that it creates.
		/// </summary>
		public ActionUIGalvanicCorrosion(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Replaces only the caption cells with localized text; the value cells keep their
			// designer defaults until the file is read.
			LocalLanguageSupport();

			System.Globalization.CultureInfo previousCulture;  

			// Get a reference to the current Culture.
			previousCulture = PowerSTAT.Languages.Strings.Culture;

			// Switch to the "en-US" culture while reading the parameter file.

			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			
			// Handle bad or missing parameters from the .PAR file
			try
			{

				// set up instrument properties block
				if(m_ParentDevice.PMC200)
				{
					// On a PMC-200 the filter rows and bandwidth row are first set to device
					// defaults. The filter reads below are skipped for it, as it offers only its default
					// filter; a bandwidth value in the file overwrites its default.
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[4];
				}

				if(limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
				}

				// For compatibility between BandwidthLimits of PMC-200 and Brilavel 4000
				if(limits.Name.Contains("BRILAVEL4000") &&
					PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit) == "1MHz")
				{
					PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, "High Speed");
				}

				// All reads share the outer try, so the first read that throws skips every read
				// after it, and those rows keep their defaults. Because of this, the order of the
				// reads decides which rows survive a partial file.
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.DurationS);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TotalPoints);
				
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CurrentRange);
				// Voltage range and E2 filter have their own try blocks, so a missing key for
				// either one does not stop the reads that follow.
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception)
				{
				}
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);
				// With the PMC200 flag set, the three filter rows keep the values assigned at the
				// top of the try block.
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EFilter);
				try
				{
					InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.E2Filter);
				}
				catch(Exception)
				{
				}

				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IFilter);
				}
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);
				
				// An inherited helper fills the Limits rows from the same file section while the
				// culture is still en-US.
				LoadCommonLimits(Limits, PARFile);

				// These two rows are read last, so a file that lacks the cell or limit keys also
				// leaves them at their defaults.
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.AcquisitionMode);
			}
			catch(Exception )
			{
				// do nothing here, allow to load with the defaults
				// this will be triggered if .par file has missing data
			}

			// This runs after the catch, which swallows every exception, so the culture is
			// restored whether or not loading failed.
			PowerSTAT.Languages.Strings.Culture = previousCulture;

			// convert "NDS" in "ms" if not EN
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);

			// Only the colour of the E2 filter row changes; its value is still saved and still
			// placed in the action script.
			if( !m_ParentDevice.Has6WireMeasurement )
			{
				// disable 6W feature
				InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
			}

			ActionId = VersaStatCommonDefinitions.ACTIONID.GALVANICCORROSION;

			// The four list views are registered in the same order that GetParameters uses for its
			// output.
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(Limits);
		}

		/// <summary>
		/// Voltage range (row 1) and the Limits rows keep their designer text. CheckLimits,
		/// CheckLimitsOnEditLeave and CanBeNegative compare row captions with these localized
		/// strings, so they depend on this captioning.
		/// </summary>
		private void LocalLanguageSupport()
		{
			ScanProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ScanProperties;
			ScanProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			ScanProperties.Items[0].Text = PowerSTAT.Languages.Strings.TimePerPointS;
			ScanProperties.Items[1].Text = PowerSTAT.Languages.Strings.DurationS;
			ScanProperties.Items[2].Text = PowerSTAT.Languages.Strings.TotalPoints;
			
			InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			InstrumentProperties.Items[0].Text = PowerSTAT.Languages.Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.AcquisitionMode;
			InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.EFilter;
			InstrumentProperties.Items[5].Text = PowerSTAT.Languages.Strings.E2Filter;
			InstrumentProperties.Items[6].Text = PowerSTAT.Languages.Strings.IFilter;
			InstrumentProperties.Items[7].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[8].Text = PowerSTAT.Languages.Strings.LCIBandwidthLimit;

			CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.CellToUse;
			
			Limits.Columns[0].Text = PowerSTAT.Languages.Strings.Limits;
			Limits.Columns[1].Text = PowerSTAT.Languages.Strings.Direction;
			Limits.Columns[2].Text = PowerSTAT.Languages.Strings.Value;		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's component container is disposed here; the list views are
			// released by the base Dispose as children of Controls.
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
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "200", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] {
																													"Total Points",
																													"200"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] { new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			this.Limits = new System.Windows.Forms.ListView();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.ScanProperties = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// Limits
			// 
			this.Limits.AutoArrange = false;
			this.Limits.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					 this.columnHeader10,
																					 this.columnHeader11,
																					 this.columnHeader12});
			this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Limits.FullRowSelect = true;
			this.Limits.GridLines = true;
			this.Limits.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem1.Tag = "2~2~1";
			listViewItem1.UseItemStyleForSubItems = false;
			listViewItem2.Tag = "2~2~1";
			listViewItem2.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				   listViewItem1,
																				   listViewItem2});
			this.Limits.Location = new System.Drawing.Point(0, 87);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(198, 64);
			this.Limits.TabIndex = 22;
			this.Limits.TabStop = false;
			this.Limits.UseCompatibleStateImageBehavior = false;
			this.Limits.View = System.Windows.Forms.View.Details;
			this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
			this.Limits.Click += new System.EventHandler(this.Limits_Click);
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Limits";
			this.columnHeader10.Width = 70;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 57;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 75;
			// 
			// ScanProperties
			// 
			this.ScanProperties.AutoArrange = false;
			this.ScanProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeader6,
																							 this.columnHeader7});
			this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ScanProperties.FullRowSelect = true;
			this.ScanProperties.GridLines = true;
			this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem3.Tag = "0~1";
			listViewItem3.UseItemStyleForSubItems = false;
			listViewItem4.Tag = "0~1";
			listViewItem4.UseItemStyleForSubItems = false;
			listViewItem5.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   listViewItem3,
																						   listViewItem4,
																						   listViewItem5});
			this.ScanProperties.Location = new System.Drawing.Point(0, 0);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(198, 81);
			this.ScanProperties.TabIndex = 20;
			this.ScanProperties.TabStop = false;
			this.ScanProperties.UseCompatibleStateImageBehavior = false;
			this.ScanProperties.View = System.Windows.Forms.View.Details;
			this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
			this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Scan Properties";
			this.columnHeader6.Width = 111;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Value";
			this.columnHeader7.Width = 87;
			// 
			// CellProperties
			// 
			this.CellProperties.AutoArrange = false;
			this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeader14,
																							 this.columnHeader16});
			this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CellProperties.FullRowSelect = true;
			this.CellProperties.GridLines = true;
			this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem6.Tag = "0~2";
			listViewItem6.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   listViewItem6});
			this.CellProperties.Location = new System.Drawing.Point(0, 157);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(198, 45);
			this.CellProperties.TabIndex = 23;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
			this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
			this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 114;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 82;
			// 
			// InstrumentProperties
			// 
			this.InstrumentProperties.AutoArrange = false;
			this.InstrumentProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									this.columnHeader8,
																									this.columnHeader9});
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.InstrumentProperties.FullRowSelect = true;
			this.InstrumentProperties.GridLines = true;
			this.InstrumentProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.InstrumentProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem8.Tag = "0~2";
			listViewItem8.UseItemStyleForSubItems = false;
			listViewItem9.Tag = "0~2";
			listViewItem9.UseItemStyleForSubItems = false;
			listViewItem10.Tag = "0~2";
			listViewItem10.UseItemStyleForSubItems = false;
			listViewItem11.Tag = "0~2";
			listViewItem11.UseItemStyleForSubItems = false;
			listViewItem12.Tag = "0~2";
			listViewItem12.UseItemStyleForSubItems = false;
			listViewItem13.Tag = "0~2";
			listViewItem13.UseItemStyleForSubItems = false;
			listViewItem14.Tag = "0~2";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~2";
			listViewItem15.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								  listViewItem7,
																								  listViewItem8,
																								  listViewItem9,
																								  listViewItem10,
																								  listViewItem11,
																								  listViewItem12,
																								  listViewItem13,
																								  listViewItem14,
																								  listViewItem15});
			this.InstrumentProperties.Location = new System.Drawing.Point(204, 0);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(198, 202);
			this.InstrumentProperties.TabIndex = 24;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Instrument Properties";
			this.columnHeader8.Width = 111;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Value";
			this.columnHeader9.Width = 83;
			// 
			// ActionUIGalvanicCorrosion
			// 
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.Limits);
			this.Controls.Add(this.ScanProperties);
			this.Name = "ActionUIGalvanicCorrosion";
			this.Size = new System.Drawing.Size(568, 235);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Click forwards to the inherited HandleClick. In Windows Forms, MouseDown fires first and
		/// stores the press point in the shared m_iX and m_iY fields.
		/// </summary>
		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);;		
		}

		/// <summary>
		/// Each of the four MouseDown handlers writes to the same two fields, so they always hold
		/// the most recent press on any list.
		/// </summary>
		private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;		
		}


		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;		
		}

		private void Limits_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);		
		}

		private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;		
		}

		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;		
		}

		/// <summary>
		/// Fits each list to the bottom of its last item plus 5 pixels; for example, a last item
		/// ending at Bottom 76 gives a height of 81. The scan, limits and cell lists are stacked
		/// top to bottom with 5-pixel gaps, while the instrument list keeps its column and is only
		/// resized. Each list needs at least one item.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			// Resize out the list boxes, and move them accordingly
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
			Limits.Location = new System.Drawing.Point(Limits.Location.X, ScanProperties.Bottom + 5);
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
			CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Limits.Bottom + 5);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
		}

		public override int[] DefaultGraphTypeIndex()
		{
			return new int[1]{3};  // Oh
		}

		public override bool AcqInProgress
		{
			set
			{
				// The panel is editable only when no acquisition is running and Administration
				// permits changes; any other combination disables it.
				if(value == false && Administration.CanModifyProperties())
					Enabled = true;
				else
					Enabled = false;
			}
		}

		/// <summary>
		/// The scan properties list stays visible in both modes; only the other three lists are
		/// shown or hidden.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if(bEnable)
			{
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				CellProperties.Visible = true;
			}
			else
			{
				InstrumentProperties.Visible = false;
				Limits.Visible = false;
				CellProperties.Visible = false;
			}
		}

		public override string ActionScript
		{
			get
			{
				// Builds comma-separated positional fields, so the order of the appends is the
				// format. For example, with defaults on a device outside the listed flags, the
				// output begins "DCStatc(0,NONE,1,200,Auto,PSTAT,...".
				string temp = "";

				temp += "DCStatc(" ;
				temp += "0,";
				// The device flags decide only the text of the second field.
				if(m_ParentDevice.PMC2000 || m_ParentDevice.BRILAVEL3000 || m_ParentDevice.PMC2000A || m_ParentDevice.P3KADXCH2 
					|| m_ParentDevice.BRILAVEL3000A || m_ParentDevice.PMC200)
				{
					temp += "vs Ref,";
				}
				else
					temp += "NONE,";
				// Numbers are converted back to the English form, so the script text does not
				// depend on the UI culture.
				temp += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				temp += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				temp += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				temp += "PSTAT,";
				// Each limit row adds three fields: the quantity text after FixupLimitText, the
				// direction, and the converted value.
				temp += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				temp += Limits.Items[0].SubItems[1].Text + ",";
				temp += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				temp += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				temp += Limits.Items[1].SubItems[1].Text + ",";
				temp += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				temp += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
				temp += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				// An "Auto" value in any of the three filter rows is sent as "10HZ"; any other
				// filter text is copied unchanged.
				if(InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
					temp += "10HZ,";
				else
					temp += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				if(InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
					temp += "10HZ,";
				else
					temp += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				if(InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
					temp += "10HZ,";
				else
					temp += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				temp += "DISABLED,";
				temp += "0,";
				temp += "NO,";
				temp += CellProperties.Items[0].SubItems[1].Text + ",";
				temp += "NO,";
				temp += InstrumentProperties.Items[7].SubItems[1].Text + ",";
				temp += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				temp += "0,";
				temp += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				temp += "Fast)";

				return temp;
			}
		}

		public override void UpdateProperties()
		{
			// The colour is reset first, so a row greyed by an earlier call becomes normal again
			// when neither condition below applies.
			InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;

			if(m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}

			// Runs after the booster check, so when the limits offer exactly one electrometer
			// mode, that mode replaces "Differential".
			if(InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}

			// A null VoltageRanges greys both the row caption and its value.
			if(InstrumentLimts.VoltageRanges == null)
			{
				InstrumentProperties.Items[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = Color.DimGray;
			}
			else
			{
				InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = SystemColors.WindowText;
			}
		}

		private void MakeAnyCalculations()
		{
			double tpp = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dur = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);

			// Total points is dur / tpp, rounded by Convert.ToInt32 to the nearest integer, with
			// ties going to the even number. For example, 200 / 1 gives 200, 10 / 3 gives 3, and 5
			// / 2 = 2.5 gives 2. A tpp of 0 leaves the old total in place.
			if(tpp != 0)
				ScanProperties.Items[2].SubItems[1].Text = Convert.ToInt32(dur / tpp).ToString();
		}

		/// <summary>
		/// Keeps time per point at or above InstrumentLimts.MinStepWidth, and duration at or above
		/// time per point. For example, entering a time per point above the current duration raises
		/// the duration cell to match it.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(System.Windows.Forms.ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double tValue = Convert.ToDouble(strNewValue);

			if(lviSelectedItem.Text == PowerSTAT.Languages.Strings.TimePerPointS)
			{
				// Check against the Min value
				if(tValue < InstrumentLimts.MinStepWidth)
				{
					tValue = InstrumentLimts.MinStepWidth;
					// The format string writes the minimum with up to nine decimals and no
					// trailing zeros, so it is not shown in exponent form.
					ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
				}
				// Now Check Against Duration
				double duration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				if(duration < tValue)
				{
					ScanProperties.Items[1].SubItems[1].Text = tValue.ToString();
				}
			}
			else if(lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS)
			{
				// When the duration is edited, it is compared with the time per point cell, and a
				// smaller duration is raised to that value.
				double tpp = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);

				if(tValue < tpp)
				{
					ScanProperties.Items[1].SubItems[1].Text = tpp.ToString();
				}
			}
		}

		/// <summary>
		/// Only a negative time per point or duration is rejected. Text that cannot be parsed, and
		/// edits to any other row, return true.
		/// </summary>
		protected override bool CheckLimits(System.Windows.Forms.ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			// Return true to continue on normally - or FALSE to reject
			try
			{
				double tValue = Convert.ToDouble(strNewValue);
				if(lviSelectedItem.Text == PowerSTAT.Languages.Strings.TimePerPointS)
				{
					// Check against the Min value
					if(tValue < 0)
						return false;
				}
				else if(lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS)
				{
					if(tValue < 0)
						return false;
				}
				// Recalculate the total points
				MakeAnyCalculations();
			}
			catch(Exception)
			{
				// Do nothing
			}

			return true;
		}

		protected override void LoadListBox(ListView lv, System.Windows.Forms.ListViewItem lvi, ListBox lb)
		{
			// Chooses the drop-down options by list name. Instrument and cell rows are chosen by
			// row index, and Limits by the selected column, so the Limits value column (2) gets no
			// options.
			if(lv.Name == "InstrumentProperties")
			{
				switch(lvi.Index)
				{
					case 0:
					{
						foreach(string tItem in InstrumentLimts.CurrentRanges)
							lb.Items.Add(tItem);
						break;
					}
					case 1:
					{
						// UpdateProperties greys this row when VoltageRanges is null.
						foreach(string tItem in InstrumentLimts.VoltageRanges)
							lb.Items.Add(tItem);
						break;
					}
					case 2:
					{
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						break;
					}
					case 3:
					{
						foreach(string tItem in InstrumentLimts.Electrometer)
							lb.Items.Add(tItem);
						break;
					}
					case 4:
					case 5:
					case 6:
					{
						foreach(string tItem in InstrumentLimts.Filters)
							lb.Items.Add(tItem);
						break;
					}
					case 7:
					{
						foreach(string tItem in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(tItem);
						break;
					}
					case 8:
					{
						foreach(string tItem in InstrumentLimts.LCIBandwidthLimits)
							lb.Items.Add(tItem);
						break;
					}
				}
			}
			else if(lv.Name == "Limits")
			{
				switch(m_iSelSubItemIndex)
				{
					case 0:
					{
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
						lb.Items.Add("Charge(C)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("E2 Potential(V)");
						break;
					}
					case 1:
					{
						lb.Items.Add("<");
						lb.Items.Add(">");
						break;
					}
				}
			}
			else if(lv.Name == "CellProperties")
			{
				switch(lvi.Index)
				{
					case 0:
					{
						lb.Items.Add("External");
						// "External" is always offered; "Internal" is offered only when the limits
						// report an internal cell.
						if(InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
					}

				}
			}
		} // End LoadListBox

		public override string ActionName
		{
			// This text is also saved as the section's "Name" key and used as the heading in
			// GetParameters.
			get {return "Galvanic Corrosion";}
		}

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			// Selects the section "Action" plus the index, for example "Action3" for index 3. If
			// setting Tag throws, the section is created and then selected.
			try
			{
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}

			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);

			System.Globalization.CultureInfo previousCulture;  

			// Get a reference to the current Culture.
			previousCulture = PowerSTAT.Languages.Strings.Culture;

			// Switch to the "en-US" culture while writing the parameter file.

			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			// Key names are resolved under en-US, matching the lookups in the constructor, so a
			// file saved in one UI language loads in another.
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			// Total points is written without conversion, because it is a whole number.
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);		

			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);

			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CellToUse, CellProperties.Items[0].SubItems[1].Text);

			SaveCommonLimits(Limits, PARFile);

			PowerSTAT.Languages.Strings.Culture = previousCulture;

		}


		/// <summary>
		/// Produces the action name followed by each list's text from the inherited helper, in the
		/// order scan, instrument, cell, limits.
		/// </summary>
		public override string GetParameters()
		{
			string strParameters = ActionName + ":\n";
			
			strParameters += GetCommonParameters(ScanProperties);
			strParameters += GetCommonParameters(InstrumentProperties);
			strParameters += GetCommonParameters(CellProperties);
			strParameters += GetCommonParameters(Limits);

			return strParameters;
		}

		// Time per point and duration may not be negative
		protected override bool CanBeNegative(System.Windows.Forms.ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			// Captions are compared with the localized strings set in LocalLanguageSupport; any
			// other row may take a negative value.
			if(	lviSelectedItem.Text == PowerSTAT.Languages.Strings.TimePerPointS ||
				lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS
				)
				return false;
			else
				return true;
		}
	} // End ActionUIGalvanicCorrosion
}
