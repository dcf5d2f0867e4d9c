/*
 * Builds the property panel for a ZRA action as four ListViews (scan, instrument, cell and
 * limits), each keeping its editable value in a column after the label. The constructor lays out
 * designer defaults, overlays values read from a PAR file while the string culture is switched to
 * English, then restores the user's culture and registers the lists in m_capabilities. Edits come
 * back through base-class hooks: CheckLimits and CheckLimitsOnEditLeave keep time per point and
 * duration consistent and recompute total points, while LoadListBox supplies the choices for
 * dropdown rows. ActionScript turns the cells into a DCStatc(...) command and SaveToFile writes
 * them back, both reading rows by fixed index, so the row order built in InitializeComponent must
 * stay in step with every method here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Definition for the ZRA
	/// </summary>
	public class ActionUIZRA : ActionUI
	{
		/// <summary>
		/// Two limit rows, each with type, direction and value columns; ActionScript reads both
		/// rows by index.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Rows are 0 time per point, 1 duration and 2 total points; row 2 is drawn dim gray and is
		/// filled by MakeAnyCalculations.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// Holds a single row, the cell to use.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;

		/// <summary>
		/// InitializeComponent never assigns this, so it stays null and the check in Dispose skips
		/// it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="_Device">Device that this class is part of</param>
		/// <param name="limits">Default limits for this object</param>
		/// <param name="strParentNode">Name of the parent node</param>
		/// <param name="PARFile">Default settings loaded from a PAR file</param>
		public ActionUIZRA(PowerSTAT.Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			// Must run first, because every later step indexes into the items it creates.
			InitializeComponent();	//Required to initialize any UI objects
			// Runs before the culture switch below, so the labels show in the user's language.
			LocalLanguageSupport();	//Setup language support

			//Save and Load functionality is in English only
			System.Globalization.CultureInfo tempCulture = Languages.Strings.Culture;
			// PAR keys are looked up through Languages.Strings, so under en-US a key such as
			// Strings.TimePerPointS resolves to the English text stored in the file.
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			//PSTAT entries
			try
			{
				//If this is a PMC200 then disable some drop down items that do not apply
				if (m_ParentDevice.PMC200)
				{
					// PMC200: the three filter rows (E, E2, I) start at the default filter, and
					// the bandwidth row starts at entry 4 of BandwidthLimits. The PAR file's filter reads
					// further down are skipped, as only the default filter is offered; its bandwidth is read.
					InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					//Set the bandwidth limit to the minimum that is available
					InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[4];
				}
				//The 4000 and 4000A family are configured to show different options
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					// This only sets the starting display; the electrometer read from the PAR file
					// below replaces it whenever that read succeeds.
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}
				//The 4000 and 4000A family use a different name for the HighSpeed option
				if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")
				{
					// Alters the caller's PARFile object itself, before row 7 is read from it, so
					// a stored "1MHz" shows as "High Speed".
					PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, "High Speed");
				}
				// All reads share the outer try, so the first read that throws leaves every later
				// row at its designer or device-specific default.
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DurationS);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TotalPoints);

				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CurrentRange);
				// Voltage range, E2 filter and I/E stability each have their own try, so a failed
				// read of any of these keys does not stop the rows after it.
				try
				{
					// A literal key, not a localized one; SaveToFile writes the same literal.
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch (Exception){}
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
				// Devices without the flag tested at the top take all three filters from the file.
				if (!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.EFilter);
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.E2Filter);
				}
				catch (Exception){}
				InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IFilter);
				}
				try
				{
					// A literal key matching the one SaveToFile writes.
					InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue("I/E Stability");
				}
				catch (Exception){}
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);


				// LoadCommonLimits fills the Limits rows; the LCI bandwidth read comes after it,
				// so a throw there leaves row 8 at "Auto".
				LoadCommonLimits(Limits, PARFile);
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);
			}
			catch(Exception){}

			//At the conclusion always switch the language back for the user
			Languages.Strings.Culture = tempCulture;
			// SaveToFile stores rows 0 and 1 through ConvertNDStoEnglishCulture, so they are
			// converted back here once the user's culture is active; row 2 is stored unconverted
			// and left alone.
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			//Disable option for instruments that do not support 6 wire measurement
			if (!m_ParentDevice.Has6WireMeasurement)
			{
				// Only the E2 filter row's colors change; the row stays in the list and
				// ActionScript still sends its value.
				InstrumentProperties.Items[4].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}

			ActionId = VersaStatCommonDefinitions.ACTIONID.ZRA;
			//All of the List Views are added to the list
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(Limits);
		}

		/// <summary>
		/// Change the text of items on the user interface to be what the user desires
		/// </summary>
		void LocalLanguageSupport()
		{
			//Scan Properties
			ScanProperties.Columns[0].Text = Languages.Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Languages.Strings.Value;
			ScanProperties.Items[0].Text = Languages.Strings.TimePerPointS;
			ScanProperties.Items[1].Text = Languages.Strings.DurationS;
			ScanProperties.Items[2].Text = Languages.Strings.TotalPoints;

			//Instrument Properties
			InstrumentProperties.Columns[0].Text = Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Languages.Strings.Value;
			// Rows 1 and 6 keep their fixed designer labels, matching the literal keys they are
			// read and saved under.
			InstrumentProperties.Items[0].Text = Languages.Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = Languages.Strings.EFilter;
			InstrumentProperties.Items[4].Text = Languages.Strings.E2Filter;
			InstrumentProperties.Items[5].Text = Languages.Strings.IFilter;
			InstrumentProperties.Items[7].Text = Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[8].Text = Languages.Strings.LCIBandwidthLimit;

			//Cell Properties
			CellProperties.Columns[0].Text = Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text = Languages.Strings.Value;
			CellProperties.Items[0].Text = Languages.Strings.CellToUse;

			//Limits
			Limits.Columns[0].Text = Languages.Strings.Limits;
			Limits.Columns[1].Text = Languages.Strings.Direction;
			Limits.Columns[2].Text = Languages.Strings.Value;
		}

		/// <summary>
		/// Lifecycle handler
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on an explicit dispose; the base class is
			// disposed in both cases.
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
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ".1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "200", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(255, 255, 192), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
																																																				"Total Points",
																																																				"2000"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																																																			 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I/E Stability"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Fast", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																																																																			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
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
			listViewItem2.Tag = "2~2~1";
			listViewItem2.UseItemStyleForSubItems = false;
			listViewItem3.Tag = "2~2~1";
			listViewItem3.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																																						listViewItem2,
																																						listViewItem3});
			this.Limits.Location = new System.Drawing.Point(400, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(168, 81);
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
			this.columnHeader10.Width = 65;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 56;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 45;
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
			listViewItem4.Tag = "0~1";
			listViewItem4.UseItemStyleForSubItems = false;
			listViewItem5.Tag = "0~1";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem7.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																																									listViewItem4,
																																									listViewItem5,
																																									listViewItem7});
			this.ScanProperties.Location = new System.Drawing.Point(0, 0);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 81);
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
			this.columnHeader6.Width = 105;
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
			this.CellProperties.Location = new System.Drawing.Point(400, 85);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 45);
			this.CellProperties.FullRowSelect = true;
			this.CellProperties.GridLines = true;
			this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem8.Tag = "0~2";
			listViewItem8.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																																										 listViewItem8});
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.columnHeader14.Width = 97;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 68;
			// 
			// InstrumentProperties
			// 
			this.InstrumentProperties.AutoArrange = false;
			this.InstrumentProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																													 this.columnHeader8,
																																													 this.columnHeader9});
			this.InstrumentProperties.Location = new System.Drawing.Point(200, 0);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(192, 183);
			this.InstrumentProperties.FullRowSelect = true;
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.InstrumentProperties.GridLines = true;
			this.InstrumentProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.InstrumentProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.InstrumentProperties.Name = "InstrumentProperties";
			listViewItem9.Tag = "0~2";
			listViewItem9.UseItemStyleForSubItems = false;
			listViewItem18.Tag = "0~2";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem23.Tag = "0~2";
			listViewItem23.UseItemStyleForSubItems = false;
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
																																												 listViewItem9,
																																												 listViewItem18,
																																												 listViewItem23,
																																												 listViewItem10,
																																												 listViewItem11,
																																												 listViewItem12,
																																												 listViewItem13,
																																												 listViewItem14,
																																												 listViewItem15});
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
			this.columnHeader9.Width = 79;
			// 
			// ActionUIZRA
			// 
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.Limits);
			this.Controls.Add(this.ScanProperties);
			this.Name = "ActionUIZRA";
			this.ResumeLayout(false);
		}
		#endregion

		#region User Interface Event Handlers
		/// <summary>
		/// All four lists send their clicks to the same base HandleClick.
		/// </summary>
		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		/// <summary>
		/// In WinForms MouseDown comes before Click, so m_iX and m_iY hold this press point by the
		/// time HandleClick runs; the four lists share these fields.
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
		#endregion

		#region Action UI Overrides
		/// <summary>
		/// This functions make sure everything is displayed
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			// Each height becomes the bottom of the last row plus 5 pixels, so every list needs at
			// least one item or the index of Count-1 fails.
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom+5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom+5);
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom+5);
			// CellProperties is moved only after Limits has been resized, so it sits 5 pixels
			// below the new Limits bottom.
			CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Limits.Bottom+5);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom+5);
		}

		/// <summary>
		/// Setup the default graph type
		/// </summary>
		/// <returns></returns>
		public override int[] DefaultGraphTypeIndex()
		{
			// Returns a single-element array holding index 3.
			return new int[]{3};
		}

		/// <summary>
		/// Set if an acquisition is running or if its finished
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				// The panel is enabled only when no acquisition is running and
				// Administration.CanModifyProperties allows it; every other case disables it.
				if (value == false && Administration.CanModifyProperties())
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
		/// Turn on or off advanced mode
		/// </summary>
		/// <param name="bEnable"></param>
		public override void Advanced(bool bEnable)
		{
			// Scan properties stay visible either way; only the instrument, limits and cell lists
			// are toggled.
			if (bEnable)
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
		#endregion

		/// <summary>
		/// Execute script
		/// </summary>
		public override string ActionScript
		{
			get
			{
				// Builds 27 comma-separated arguments in a fixed order; only some come from cells,
				// the rest are constants in set positions.
				string strExecuteScript = "";
				strExecuteScript = strExecuteScript + "DCStatc(";

				strExecuteScript = strExecuteScript + "0,";

				//Because this is being added to an existing action it can only support this
				if(m_ParentDevice.PMC2000 || m_ParentDevice.BRILAVEL3000 || m_ParentDevice.PMC2000A || m_ParentDevice.P3KADXCH2 || m_ParentDevice.BRILAVEL3000A || m_ParentDevice.PMC200)
				{
					strExecuteScript = strExecuteScript + "vs Ref,";
				}
				else
				{
					strExecuteScript = strExecuteScript + "NONE,";
				}

				// Numeric cells go through ConvertNDStoEnglishCulture so the script always carries
				// English number formatting whatever the user's culture.
				strExecuteScript = strExecuteScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strExecuteScript = strExecuteScript + ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				strExecuteScript = strExecuteScript + "4/4,";
				strExecuteScript = strExecuteScript + "PSTAT,";

				// Only the limit type goes through FixupLimitText; the direction is sent as shown
				// and the value is culture-converted.
				strExecuteScript = strExecuteScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strExecuteScript = strExecuteScript + Limits.Items[0].SubItems[1].Text + ",";
				strExecuteScript = strExecuteScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strExecuteScript = strExecuteScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strExecuteScript = strExecuteScript + Limits.Items[1].SubItems[1].Text + ",";
				strExecuteScript = strExecuteScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";

				// The current range is passed through DetermineCurrentRange rather than sent as
				// displayed.
				strExecuteScript = strExecuteScript + DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
				strExecuteScript = strExecuteScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";

				// An "Auto" filter is sent as "10HZ"; any other choice is sent exactly as
				// displayed. The same rule applies to rows 3, 4 and 5.
				if(InstrumentProperties.Items[3].SubItems[1].Text == "Auto")
				{
					strExecuteScript = strExecuteScript + "10HZ,";
				}
				else
				{
					strExecuteScript = strExecuteScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
				}
				if(InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
				{
					strExecuteScript = strExecuteScript + "10HZ,";
				}
				else
				{
					strExecuteScript = strExecuteScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
				}
				if(InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
				{
					strExecuteScript = strExecuteScript + "10HZ,";
				}
				else
				{
					strExecuteScript = strExecuteScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
				}
				strExecuteScript = strExecuteScript + "DISABLED,";
				strExecuteScript = strExecuteScript + "0,";
				strExecuteScript = strExecuteScript + "NO,";
				strExecuteScript = strExecuteScript + CellProperties.Items[0].SubItems[1].Text + ",";		//Cell To Use
				strExecuteScript = strExecuteScript + "NO,";
				strExecuteScript = strExecuteScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";		//Bandwidth Limit
				strExecuteScript = strExecuteScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";		//LCI Bandwidth Limit
				strExecuteScript = strExecuteScript + "0,";
				// Voltage range and I/E stability come last, after a fixed "0", and the closing
				// parenthesis ends the call.
				strExecuteScript = strExecuteScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";		//Voltage Range
				strExecuteScript = strExecuteScript + InstrumentProperties.Items[6].SubItems[1].Text + ")";		//I/E Stability

				return strExecuteScript;
			}
		}

		/// <summary>
		/// Duration / Time Per Point = Total Points
		/// </summary>
		void MakeAnyCalculations()
		{
			double dblTimePerPoint = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dblDuration = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);

			//Can not divide by zero
			if (dblTimePerPoint != 0)
			{
				// Convert.ToInt32 rounds to the nearest integer with ties to even: 200 / 0.1 gives
				// 2000, and 5 / 2 = 2.5 gives 2. A zero time per point leaves the total unchanged.
				ScanProperties.Items[2].SubItems[1].Text = System.Convert.ToInt32(dblDuration/dblTimePerPoint).ToString();
			}
		}

		/// <summary>
		/// General Limits checking
		/// </summary>
		/// <param name="lviSelectedItem"></param>
		/// <param name="iSelSubItemIndex"></param>
		/// <param name="strNewValue"></param>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			// No catch here, so non-numeric text throws out of this method. Rows are matched by
			// their localized label text, not by index.
			double dblNewValue = System.Convert.ToDouble(strNewValue);

			if (lviSelectedItem.Text == Languages.Strings.TimePerPointS)
			{
				// Raises the time per point to MinStepWidth, shown with up to nine decimals; for
				// example, if MinStepWidth is 0.0001, entering 0 stores 0.0001.
				if (dblNewValue < InstrumentLimts.MinStepWidth)
				{
					dblNewValue = InstrumentLimts.MinStepWidth;
					ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
				}
				double dblDuration = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				// The duration is then raised to at least the new time per point, so duration /
				// time per point never falls below 1.
				if (dblDuration < dblNewValue)
				{
					ScanProperties.Items[1].SubItems[1].Text = dblNewValue.ToString();
				}
			}
			else if (lviSelectedItem.Text == Languages.Strings.DurationS)
			{
				double dblTimePerPoint = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				// A shorter duration is replaced by the stored time per point, keeping the same
				// ordering from the other side.
				if (dblNewValue < dblTimePerPoint)
				{
					ScanProperties.Items[1].SubItems[1].Text = dblTimePerPoint.ToString();
				}
			}
		}

		/// <summary>
		/// General Limits checking
		/// </summary>
		/// <param name="lviSelectedItem"></param>
		/// <param name="iSelSubItemIndex"></param>
		/// <param name="strNewValue"></param>
		/// <returns></returns>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				// Rejects only negatives for time per point and duration; zero passes, and any
				// other row accepts any number.
				double dblNewValue = System.Convert.ToDouble(strNewValue);
				if (lviSelectedItem.Text == Languages.Strings.TimePerPointS)
				{
					if (dblNewValue < 0)
					{
						return false;
					}
				}
				if (lviSelectedItem.Text == Languages.Strings.DurationS)
				{
					if (dblNewValue < 0)
					{
						return false;
					}
				}

				// The recalculation reads the cells, not strNewValue. A parse failure anywhere is
				// swallowed and the method still returns true.
				MakeAnyCalculations();
			}
			catch(Exception){}
			return true;
		}

		/// <summary>
		/// Handle loading a list box rather than the text box
		/// </summary>
		/// <param name="lv"></param>
		/// <param name="lvi"></param>
		/// <param name="lb"></param>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			//Instrument Propeties
			if (lv.Name == "InstrumentProperties")
			{
				// The choices depend on the clicked row's index, so they follow the fixed row
				// order.
				int iSelIndex = lvi.Index;
				switch(iSelIndex)
				{
					case 0:	//Current Range
						foreach (string strTmp in InstrumentLimts.CurrentRanges)
							lb.Items.Add(strTmp);
						break;
					case 1:	//Voltage Range
						foreach (string strTmp in InstrumentLimts.VoltageRanges)
							lb.Items.Add(strTmp);
						break;
					case 2: //Electrometer Mode
						foreach (string strTmp in InstrumentLimts.Electrometer)
							lb.Items.Add(strTmp);
						break;
					case 3:
					case 4:
					case 5:
						foreach (string strTmp in InstrumentLimts.Filters)
							lb.Items.Add(strTmp);
						break;
					case 6:
						// I/E stability offers four fixed strings rather than a list from the
						// limits.
						lb.Items.Add("Fast");
						lb.Items.Add("Moderate");
						lb.Items.Add("Slow");
						lb.Items.Add("Extra Slow");
						break;
					case 7:
						foreach (string strTmp in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(strTmp);
						break;
					case 8:
						foreach (string strTmp in InstrumentLimts.LCIBandwidthLimits)
							lb.Items.Add(strTmp);
						break;
					default:
						break;
				}
			}
				//Limits
			else if (lv.Name == "Limits")
			{
				// Switches on the clicked column, not the row, so both limit rows get the same
				// lists; the value column adds nothing and is left to the base editing path.
				switch(m_iSelSubItemIndex)
				{
					case 0: //Both limits support the same list
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
						lb.Items.Add("Charge(C)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("E2 Potential(V)");
						break;
					case 1:	//Direction
						lb.Items.Add("<");
						lb.Items.Add(">");
						break;
				}
			}
			else if (lv.Name == "CellProperties")
			{
				int iSelIndex = lvi.Index;
				switch(iSelIndex)
				{
					case 0:	//Cell Properties
						lb.Items.Add("External");
						// "Internal" is offered only when the limits report internal-cell support.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Standard Property
		/// </summary>
		public override string ActionName
		{
			get
			{
				// SaveToFile also writes this as the section's Name.
				return "ZRA";
			}
		}

		/// <summary>
		/// Save using PARFile
		/// </summary>
		/// <param name="iIndex"></param>
		/// <param name="PARFile"></param>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			//Create an entry and make it the active key
			try
			{
				// If selecting the section throws, the section is added and then selected.
				PARFile.Tag = "Action" + iIndex;
			}
			catch(Exception)
			{
				PARFile.Add("Action" + iIndex);
				PARFile.Tag = "Action" + iIndex;
			}
			// Written before the culture switch, under literal keys that do not depend on the
			// culture.
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			//Save and Load functionality is in English only
			System.Globalization.CultureInfo tempCulture = Languages.Strings.Culture;
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			PARFile.SetKeyValue(Languages.Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			// Total points is stored without number conversion, matching the constructor, which
			// does not convert it on load.
			PARFile.SetKeyValue(Languages.Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue("I/E Stability", InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.CellToUse, CellProperties.Items[0].SubItems[1].Text);
			// SaveCommonLimits writes the Limits rows; the constructor reads them back with
			// LoadCommonLimits.
			SaveCommonLimits(Limits, PARFile);

			//We have switched the culture in the save functions so make sure we switch it back at the end
			Languages.Strings.Culture = tempCulture;
		}

		/// <summary>
		/// Return a string containing all of the parameters that the user can see
		/// </summary>
		/// <returns></returns>
		public override string GetParameters()
		{
			string strParams;

			// Adds the action name, then each list's parameters in the order scan, instrument,
			// cell, limits.
			strParams = ActionName + ":\n";
			strParams += GetCommonParameters(ScanProperties);
			strParams += GetCommonParameters(InstrumentProperties);
			strParams += GetCommonParameters(CellProperties);
			strParams += GetCommonParameters(Limits);
			return strParams;
		}
	
		/// <summary>
		/// Some items are always positive
		/// </summary>
		/// <param name="lviSelectedItem"></param>
		/// <param name="iSelSubItemIndex"></param>
		/// <returns></returns>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			// Rows are matched by label text; only time per point and duration are kept
			// non-negative.
			if (lviSelectedItem.Text == Languages.Strings.TimePerPointS)//Scan Property
			{
				return false;//negative number not allowed
			}
			else if (lviSelectedItem.Text == Languages.Strings.DurationS)//Scan Property
			{
				return false;//negative number not allowed
			}
			return true;
		}

		/// <summary>
		/// This is called when a few Actions change some item to a fixed value
		/// </summary>
		public override void UpdateProperties()
		{
			//Fix up the text that is shown on the screen
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			// Colors are reset first so that greying from an earlier call is undone when its
			// condition no longer holds.
			InstrumentProperties.Items[2].ForeColor = System.Drawing.SystemColors.WindowText;
			//Fix up the current range
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				// With booster info defined, current range is fixed to the first listed range and
				// electrometer mode to "Differential", both greyed.
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
			}
			// Runs after the booster check, so a single electrometer option replaces
			// "Differential".
			if (InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
			}
			// Rows 1 and 6 recolor both the label and the value cell; rows 0 and 2 set only the
			// item color.
			if (InstrumentLimts.VoltageRanges == null)
			{
				InstrumentProperties.Items[1].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
			else
			{
				InstrumentProperties.Items[1].ForeColor = System.Drawing.SystemColors.WindowText;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
			}
			// Only devices with the 4000-family flag show I/E stability as active.
			if (m_ParentDevice.BRILAVEL4000Family)
			{
				InstrumentProperties.Items[6].ForeColor = System.Drawing.SystemColors.WindowText;
				InstrumentProperties.Items[6].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
			}
			else
			{
				InstrumentProperties.Items[6].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[6].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
		}
	}
}
