/*
 * Holds the editing panel for one step that sets a current and samples it over a duration at a
 * fixed time per point. The constructor fills five list views from a PAR file section while
 * Strings uses en-US, then turns the file's number text into current-culture text for display.
 * Edits pass through CheckLimits and CheckLimitsOnEditLeave, which recompute the point count in
 * MakeAnyCalculations and raise the points-updated event. ActionScript joins the shown values,
 * turned back to English number text, into one DCStatc(...) command, and SaveToFile writes them
 * back under a section tag. Every method reads rows by fixed index, so the row order built in
 * InitializeComponent must not change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// Uses members not declared here (m_ParentDevice, InstrumentLimts, m_capabilities, m_iX, m_iY,
	/// strLastText, HandleClick and the culture and limit helpers), which come through ActionUI.
	/// </summary>
	public class ActionUIChronoPot : PowerSTAT.ActionUI
	{
		/// <summary>
		/// Rows by index: 0 time per point, 1 duration, 2 total points; the last is drawn in gray
		/// and is recomputed by MakeAnyCalculations rather than typed.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// One row: its label is the current unit, also used as the PAR key, and its value is the
		/// current in that unit.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		/// <summary>
		/// Two rows, each with a limit type, a direction and a value; ActionScript sends both in
		/// row order.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Rows by index: 0 leave cell on, 1 cell to use.
		/// </summary>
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
		
		public ActionUIChronoPot(Device _Device, VersaStatLimits.Limits limits,
			string strParentNode, PARFile2 PARFile) :
			base(_Device, limits, strParentNode, PARFile)
		{
			InitializeComponent();
			LocalLanguageSupport();

			CultureInfo cp = Strings.Culture;
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// One try guards all reads: the first key that throws ends the loading, and every
			// later row keeps its designer default.
			try
			{
				// These defaults apply only to PMC200 devices. The filter reads further down are
				// skipped for them, as they offer only the default filter;
				// the bandwidth is read from the file.
				if(m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[2].SubItems[1].Text
						= limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[3].SubItems[1].Text
						= limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[4].SubItems[1].Text
						= limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text
						= limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
				}

				if(limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[1].SubItems[1].Text = "Single Ended";
				}

				if(limits.Name.Contains("BRILAVEL4000") &&
					PARFile.GetKeyValue(Strings.BandwidthLimit) =="1MHz")
				{
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
				}

				// Tries each unit name as a key; the first one found gives both the value and the
				// row label, then the loop stops. A missing unit falls back to the "Current
				// (A),Value" key but keeps looping, so a later unit that is found still wins.
				foreach(string currentUnit in InstrumentLimts.CurrentUnits)
				{
					try
					{
						EndPointProperties.Items[0].SubItems[1].Text
							= PARFile.GetKeyValue(currentUnit);
						EndPointProperties.Items[0].SubItems[0].Text = currentUnit;
						break;
					}
					catch(Exception) 
					{
						try
						{
							EndPointProperties.Items[0].SubItems[1].Text
								= PARFile.GetKeyValue("Current (A),Value");
						}
						catch(Exception)
						{
						}
					}
				}
	
				// These three reads have no own guard; a missing key jumps straight to the outer
				// catch.
				ScanProperties.Items[0].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.DurationS);
				ScanProperties.Items[2].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.TotalPoints);
				try
				{
					InstrumentProperties.Items[0].SubItems[1].Text
						= PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception) 
				{
				}
				InstrumentProperties.Items[1].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.ElectrometerMode);
				// Reads the three filter rows only for devices that are not PMC200, whose defaults
				// were set above; the E2 filter key may be absent.
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[2].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.EFilter);
				try
				{
					InstrumentProperties.Items[3].SubItems[1].Text
						= PARFile.GetKeyValue(Strings.E2Filter);
				}
				catch(Exception) 
				{
				}
				InstrumentProperties.Items[4].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.IFilter);
				}
				InstrumentProperties.Items[5].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.BandwidthLimit);
				CellProperties.Items[0].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.CellToUse);
				// Fills both Limits rows from the file through the shared base loader.
				LoadCommonLimits(Limits, PARFile);
				
				// Read last, so a missing LCI key loses no other value.
				InstrumentProperties.Items[6].SubItems[1].Text
					= PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
			}
			catch(Exception)
			{
			}

			Strings.Culture = cp;

			// Turns the number text read in English format into the current culture's format for
			// display; SaveToFile and ActionScript turn it back with ConvertNDStoEnglishCulture.
			// Total points is an integer and is left as is.
			EndPointProperties.Items[0].SubItems[1].Text
				= ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);

			ScanProperties.Items[0].SubItems[1].Text
				= ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text
				= ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
	
			// Only grays the E2 filter row; its value is still sent by ActionScript and saved.
			if(!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[3].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[3].SubItems[1].ForeColor = Color.DimGray;
			}
	
			ActionId = VersaStatCommonDefinitions.ACTIONID.CHRONOPOT; 
			
			// Hands all five lists to the base class, which keeps them in m_capabilities.
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(Limits);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(InstrumentProperties);

			// Parses with the current culture, which matches the text just converted above.
			TimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			TotalPoints = Convert.ToInt32(ScanProperties.Items[2].SubItems[1].Text);
		}
		
		/// <summary>
		/// Replaces the designer's English labels with localized ones; CanBeNegative compares row
		/// labels against these same Strings values. The EndPointProperties row label is not set
		/// here, since it holds the unit read from the file.
		/// </summary>
		private void LocalLanguageSupport()
		{
			Limits.Columns[0].Text = Strings.Limits;
			Limits.Columns[1].Text = Strings.Direction;
			Limits.Columns[2].Text = Strings.Value;
			
			EndPointProperties.Columns[0].Text = Strings.StepProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			
			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.TimePerPointS;
			ScanProperties.Items[1].Text = Strings.DurationS;
			ScanProperties.Items[2].Text = Strings.TotalPoints;
			
			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[1].Text = Strings.ElectrometerMode;
			InstrumentProperties.Items[2].Text = Strings.EFilter;
			InstrumentProperties.Items[3].Text = Strings.E2Filter;
			InstrumentProperties.Items[4].Text = Strings.IFilter;
			InstrumentProperties.Items[5].Text = Strings.BandwidthLimit;
			InstrumentProperties.Items[6].Text = Strings.LCIBandwidthLimit;
			
			CellProperties.Columns[0].Text = Strings.CellProperties;
			CellProperties.Columns[1].Text = Strings.Value;
			CellProperties.Items[0].Text = Strings.LeaveCellON;
			CellProperties.Items[1].Text = Strings.CellToUse;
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
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
				"Total Points",
				"10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
				new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			this.ScanProperties = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.EndPointProperties = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.Limits = new System.Windows.Forms.ListView();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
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
			listViewItem1.Tag = "0~1";
			listViewItem1.UseItemStyleForSubItems = false;
			listViewItem2.Tag = "0~1";
			listViewItem2.UseItemStyleForSubItems = false;
			listViewItem3.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   listViewItem1,
																						   listViewItem2,
																						   listViewItem3});
			this.ScanProperties.Location = new System.Drawing.Point(0, 74);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 80);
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
			this.columnHeader7.Width = 86;
			// 
			// EndPointProperties
			// 
			this.EndPointProperties.AutoArrange = false;
			this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnHeader1,
																								 this.columnHeader2});
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem4.Tag = "2~1";
			listViewItem4.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							   listViewItem4});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(192, 49);
			this.EndPointProperties.TabIndex = 19;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Step Properties";
			this.columnHeader1.Width = 91;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 102;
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
			listViewItem5.Tag = "2~2~1";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem6.Tag = "2~2~1";
			listViewItem6.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				   listViewItem5,
																				   listViewItem6});
			this.Limits.Location = new System.Drawing.Point(200, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(188, 65);
			this.Limits.TabIndex = 18;
			this.Limits.TabStop = false;
			this.Limits.UseCompatibleStateImageBehavior = false;
			this.Limits.View = System.Windows.Forms.View.Details;
			this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
			this.Limits.Click += new System.EventHandler(this.Limits_Click);
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Limits";
			this.columnHeader10.Width = 78;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 56;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 51;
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
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem8.Tag = "0~2";
			listViewItem8.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem7,
																							listViewItem8});
			this.CellProperties.Location = new System.Drawing.Point(398, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 65);
			this.CellProperties.TabIndex = 22;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
			this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
			this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 99;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 67;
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
																								  listViewItem9,
																								  listViewItem10,
																								  listViewItem11,
																								  listViewItem12,
																								  listViewItem13,
																								  listViewItem14,
																								  listViewItem15});
			this.InstrumentProperties.Location = new System.Drawing.Point(200, 74);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(188, 150);
			this.InstrumentProperties.TabIndex = 23;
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
			this.columnHeader9.Width = 76;
			// 
			// ActionUIChronoPot
			// 
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Controls.Add(this.Limits);
			this.Name = "ActionUIChronoPot";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each Click forwards to the shared base handler; each MouseDown first stores the press
		/// position in m_iX and m_iY, so it is there when the Click that follows is handled.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{							
			HandleClick(sender, e);
		}

		private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		private void ScanProperties_Click(object sender, System.EventArgs e)
		{							
			HandleClick(sender, e);
		}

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
		/// Fits each list's height to the bottom of its last row plus 5 pixels, then stacks
		/// InstrumentProperties 5 pixels below Limits and lines ScanProperties up with its top.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{		
			Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom+5);
			
			// Both lists have two rows, so the index taken from Limits also picks CellProperties'
			// last row.
			CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[Limits.Items.Count-1].Bounds.Bottom+5);
			
			InstrumentProperties.Location =  new Point(InstrumentProperties.Location.X, Limits.Bottom+5);
			InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom+5);
			
			EndPointProperties.Size = new Size(EndPointProperties.Width, CellProperties.Height);
            
			ScanProperties.Location = new Point(ScanProperties.Location.X, InstrumentProperties.Location.Y);
			ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom+5);
		}

		/// <summary>
		/// A one-element array holding the value 2.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			return new int[] {2};
		}
		
		/// <summary>
		/// With one range it is returned as is. Otherwise the absolute request, scaled by the unit
		/// label, walks CurrentRangeValues and stops at the first value not above it; each value
		/// passed moves the result one index on, starting from CurrentRanges[1]. With values {1,
		/// 0.1, 0.01}, 0.05 passes two and gives CurrentRanges[2]; 2 passes none and gives
		/// CurrentRanges[1]. CurrentRanges[0] is returned only in the one-range case.
		/// </summary>
		public override string DetermineCurrentRange(string strRequested)
		{
			if(InstrumentLimts.CurrentRanges.Length == 1)
			{
				return(InstrumentLimts.CurrentRanges[0]);
			}

			double requestedValue = System.Math.Abs(
				System.Convert.ToDouble(strRequested));

			requestedValue = AdjustValueWithUnits(EndPointProperties.Items[0].Text,
				requestedValue);

			string range = InstrumentLimts.CurrentRanges[1];

			int i=1;
			foreach(double d in InstrumentLimts.CurrentRangeValues)
			{
				double rangevalue = d;
				if(!(requestedValue < rangevalue))
				{
					break;
				}
				else
				{
					range = InstrumentLimts.CurrentRanges[i];
					i++;
				}
			}

			return(range);
		}
		
		public override string ActionScript
		{
			get
			{
				string strChronoPotScript = "";

				strChronoPotScript = strChronoPotScript + "DCStatc(";
				// Converts the current to base units from the unit label, then divides by the
				// device's scale factor; ToString uses the current culture, so the result is
				// turned into English number text.
				double d = AdjustValueWithUnits(EndPointProperties.Items[0].Text,
					System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text));
			strChronoPotScript = strChronoPotScript
				+ ConvertNDStoEnglishCulture((d / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
				strChronoPotScript = strChronoPotScript + "vs Ref,";
			strChronoPotScript = strChronoPotScript
                + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
			strChronoPotScript = strChronoPotScript
                + ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				strChronoPotScript = strChronoPotScript + "4/4,";
				strChronoPotScript = strChronoPotScript + "GSTAT,";
				strChronoPotScript = strChronoPotScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strChronoPotScript = strChronoPotScript + Limits.Items[0].SubItems[1].Text + ",";
			strChronoPotScript = strChronoPotScript
                + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strChronoPotScript = strChronoPotScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strChronoPotScript = strChronoPotScript + Limits.Items[1].SubItems[1].Text + ",";
			strChronoPotScript = strChronoPotScript
                + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
			// Passes the shown value text; DetermineCurrentRange applies the unit scaling itself.
			strChronoPotScript = strChronoPotScript
				+ DetermineCurrentRange(EndPointProperties.Items[0].SubItems[1].Text) + ",";
			strChronoPotScript = strChronoPotScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
			strChronoPotScript = strChronoPotScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
			strChronoPotScript = strChronoPotScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
			strChronoPotScript = strChronoPotScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strChronoPotScript = strChronoPotScript + "Disabled,";
				strChronoPotScript = strChronoPotScript + "0,";
				strChronoPotScript = strChronoPotScript + "No,";
			// Cell to use is sent before leave cell on, the reverse of their row order.
			strChronoPotScript = strChronoPotScript + CellProperties.Items[1].SubItems[1].Text + ",";
			strChronoPotScript = strChronoPotScript + CellProperties.Items[0].SubItems[1].Text + ",";
			strChronoPotScript = strChronoPotScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
			strChronoPotScript = strChronoPotScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strChronoPotScript = strChronoPotScript + "0,";
			strChronoPotScript = strChronoPotScript + InstrumentProperties.Items[0].SubItems[1].Text + ",";
				strChronoPotScript = strChronoPotScript + "Fast)";
				return(strChronoPotScript);
			}
		}

		/// <summary>
		/// Shows or hides only the three detail lists; EndPointProperties and ScanProperties always
		/// stay visible.
		/// </summary>
		public override void Advanced (bool bEnable)
		{
			if (bEnable)
			{
				InstrumentProperties.Visible=true;
				Limits.Visible=true;
				CellProperties.Visible=true;
			}
			else
			{
				InstrumentProperties.Visible=false;
				Limits.Visible=false;
				CellProperties.Visible=false;
			}
		}

		/// <summary>
		/// Total points is duration divided by time per point, rounded by Convert.ToInt32 to the
		/// nearest integer, ties to even: 10 / 0.3 gives 33, and 1 / 0.4 = 2.5 gives 2. A time per
		/// point of zero gives Infinity or NaN, which throws before any field, property or event is
		/// updated.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dScanTime = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			int iTotalPoints = Convert.ToInt32(dScanTime / dTimePerPoint);

			ScanProperties.Items[2].SubItems[1].Text = iTotalPoints.ToString();

			TimePerPoint = dTimePerPoint;
			TotalPoints = iTotalPoints;

			RaisePointsAndTimePerPointUpdatedEvent();
		}

		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				// Text that is not a number throws here, and the edit is still accepted by the
				// return below.
				double d = Convert.ToDouble(strNewValue);
				if(lviSelectedItem.Text.Contains("Current"))	// AC_CURRENT is not in ChronoPot
				{
					d = AdjustValueWithUnits(EndPointProperties.Items[0].Text, d);
					// Bounds are inclusive and compared in base units after unit scaling; a
					// rejected value also skips the recount.
					if(d > InstrumentLimts.MaxAppliedCurrent || d < InstrumentLimts.MinAppliedCurrent)
					{
						return(false);
					}
				}
				// This runs for every accepted edit, so the point count follows changes to time
				// per point and duration. Parse or overflow errors are swallowed here, as this
				// also runs on each key of an unfinished number; CheckLimitsOnEditLeave puts such
				// an edit back when the cell is left.
				MakeAnyCalculations();
			}
			catch(Exception) {}
			return(true);
		}

		/// <summary>
		/// Text that is not a number, or a time per point of zero, leaves no point count, so the
		/// cell gets back the text shown before the edit.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				// Parses the text now in the cell, not strNewValue; either this parse or the
				// recount throwing puts the old text back.
				Convert.ToDouble(lviSelectedItem.SubItems[iSelSubItemIndex].Text);
				MakeAnyCalculations();
			}
			catch(Exception)
			{
				lviSelectedItem.SubItems[iSelSubItemIndex].Text = strLastText;
			}
		}

		public override bool AcqInProgress
		{
			set
			{
				// Editing is allowed only when no acquisition runs and Administration allows
				// changing properties.
				if(!value && Administration.CanModifyProperties())
				{
					Enabled = true;
				}
				else
				{
					Enabled = false;
				}		
			}
		}

		/// <summary>
		/// Fills the drop-down for the clicked cell. InstrumentProperties and CellProperties choose
		/// by row, while Limits and EndPointProperties choose by column; other columns get an empty
		/// list.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if(lv.Name == "InstrumentProperties")
			{
				switch(lvi.Index)
				{
					case 0:		// Voltage Range
						foreach(string VoltageRange in InstrumentLimts.VoltageRanges)
						{
							lb.Items.Add(VoltageRange);
						}
						break;
					case 1:		// Electrometer
						foreach(string electrometerMode in InstrumentLimts.Electrometer)
						{
							lb.Items.Add(electrometerMode);
						}
						break;
					// The three filter rows offer the same device filter list.
					case 2:		// Filter
					case 3:		// E2 Filter
					case 4:		// I Filter
						foreach(string eFilters in InstrumentLimts.Filters)
						{
							lb.Items.Add(eFilters);
						}
						break;
					case 5:		// Bandwidth Limit
						foreach(string bw in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(bw);
						}
						break;
					case 6:		// LCI Bandwidth Limit
						foreach(string lci in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(lci);
						}
						break;
				}
			}
			else if(lv.Name == "Limits")
			{
				switch(m_iSelSubItemIndex)
				{
					// These choices are the limit types; with no space before the unit they differ
					// from the designer's row text.
					case 0:
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
						lb.Items.Add("Charge(C)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("E2 Potential(V)");
						break;

					case 1:
						lb.Items.Add("<");
						lb.Items.Add(">");
						break;
				}
			}
			else if(lv.Name == "CellProperties")
			{
				switch(lvi.Index)
				{
					case 0:		// LeaveCellOn
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1:		// Cell to Use
						lb.Items.Add("External");
						// "Internal" is offered only when the device limits report an internal
						// cell.
						if(InstrumentLimts.IsInternalCellSupported)
						{
							lb.Items.Add("Internal");
						}
						break;
				}
			}
			else if(lv.Name == "EndPointProperties")
			{

				switch(m_iSelSubItemIndex)
				{
					case 0:		// Current (A) or Current (mA) or Current (uA)
						foreach(string currentUnit in InstrumentLimts.CurrentUnits)
						{
							lb.Items.Add(currentUnit);
						}
						break;
				}
			}
		}

		public override string ActionName { get { return("Chronopotentiometry"); } }

		private void SaveToFile(PARFile2 PARFile)
		{
			//header
			PARFile.SetKeyValue("Name", ActionName);
			// Stores the base class's parent node name so the step can be placed again on load.
			PARFile.SetKeyValue("ParentNode", m_strParentNode);

			PARFile.SetKeyValue("Segments", "1");

			CultureInfo cp = Strings.Culture;
			// en-US again so the keys written match the keys the constructor reads.
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			foreach(ListViewItem lvi in EndPointProperties.Items)
			{
				try
				{
					// The row label is the unit, so the key written is the same unit name the
					// constructor's loop looks up.
					PARFile.SetKeyValue(lvi.SubItems[0].Text, ConvertNDStoEnglishCulture(lvi.SubItems[1].Text));
				}
				catch(Exception) {}
			}

			PARFile.SetKeyValue(Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);

			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

			// Writes both limit rows; the base class's counterpart to LoadCommonLimits.
			SaveCommonLimits(Limits, PARFile);

			Strings.Culture = cp;
        }

		public override void SaveToFile(string tag, PARFile2 PARFile)
		{
			try
			{
				// Setting Tag throws when the section does not exist; the catch adds it and
				// selects it again.
				PARFile.Tag=tag;
			}
			catch(Exception) 
			{
				PARFile.Add(tag);
				PARFile.Tag=tag;
			}

			SaveToFile(PARFile);
		}

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// The section name is "Action" plus the index, for example "Action3".
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			SaveToFile(PARFile);
		}

		public override string GetParameters()
		{
			// Builds readable text: the name, one line per current row, then the scan, instrument,
			// cell and limit lists in that order.
			string strParamsText = ActionName + ":\n";

			foreach(ListViewItem lvi in EndPointProperties.Items)
			{
				strParamsText = strParamsText + "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " \n";
			}

			strParamsText = strParamsText + GetCommonParameters(ScanProperties);
			strParamsText = strParamsText + GetCommonParameters(InstrumentProperties);
			strParamsText = strParamsText + GetCommonParameters(CellProperties); 
			strParamsText = strParamsText + GetCommonParameters(Limits);

			return(strParamsText);
		}

		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			// Only time per point and duration refuse negative values; the labels match those set
			// in LocalLanguageSupport.
			if(lviSelectedItem.Text == Strings.TimePerPointS || lviSelectedItem.Text == Strings.DurationS)
			{
				return(false);
			}
			return(true);
		}

		public override void UpdateProperties()
		{
			// Resets the color first so the gray only stays while one of the cases below still
			// holds.
			InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
			if(m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[1].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[1].ForeColor = Color.DimGray;
			}
			// Runs after the booster case, so a single electrometer choice overrides
			// "Differential".
			if(InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[1].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[1].ForeColor = Color.DimGray;
			}

			// With no voltage ranges the row is grayed; LoadListBox would then have no list to
			// show for it.
			if(InstrumentLimts.VoltageRanges == null)
			{
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[0].SubItems[1].ForeColor = Color.DimGray;
			}
			else
			{
				InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[0].SubItems[1].ForeColor = SystemColors.WindowText;
			}
		}

		public override void SetParameters(double dTimePerPoint, int iTotalPoints, int iCycles)
		{
			// Formats with up to nine decimals in the current culture, which also rounds away
			// float noise: 0.1 with 3 points gives a duration of 0.30000000000000004, shown as
			// "0.3", and the recount 0.3 / 0.1 then rounds back to 3 points.
			ScanProperties.Items[0].SubItems[1].Text
				= dTimePerPoint.ToString("0.#########", CultureInfo.CurrentCulture);
			ScanProperties.Items[1].SubItems[1].Text
				= (dTimePerPoint*iTotalPoints).ToString("0.#########", CultureInfo.CurrentCulture);
	
			MakeAnyCalculations();
		}
	}//end class
}
