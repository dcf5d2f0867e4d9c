/*
 * Edits the settings of one constant-current step in five grid-style ListViews, loads them from a
 * PARFile2 section, saves them back, and turns them into an EDCStat(GSTAT,...) command string. The
 * constructor reads the saved values while the string culture is en-US, falls back to other keys
 * for older files, and then converts the numbers for display. SaveToFile makes the same culture
 * swap, so the keys it writes are the keys the constructor reads. Edits go through the base-class
 * overrides: LoadListBox supplies drop-down choices, CheckLimits and CheckLimitsOnEditLeave check
 * or clamp values and then call MakeAnyCalculations to refresh the point counts and the C-rate
 * current, and ListBoxSelChange keeps limit units matched to the Delta Q unit. Every member reads
 * and writes rows by fixed index, so the row order built in InitializeComponent is state that all
 * members share.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using static VersaStatCommonDefinitions;

namespace PowerSTAT
{
	public class ActionUIConstantCurrent : ActionUI
	{
		/// <summary>
		/// The five ListViews hold all of the step's state as cell text. Column 0 is the label and
		/// SubItems[1] is the value, except in Limits, where the columns are type, direction and
		/// value. The row indices used throughout the class are the positions set in
		/// InitializeComponent, so inserting or reordering rows shifts every read and write.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Builds the grids, localizes the labels, fills the values from the PAR file, and then
		/// registers the grids. An exception from any unguarded read skips the rest of the loading
		/// block, and the remaining rows keep their designer defaults.
		/// </summary>
		public ActionUIConstantCurrent(Device _Device,
			VersaStatLimits.Limits limits,
			string strParentNode,
			PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			InitializeComponent();

			LocalLanguageSupport();

			// The Languages.Strings lookups below return the key names used in the file only while
			// the culture is en-US. The previous culture is restored after the try block, so it
			// comes back even when loading fails.
			CultureInfo ActiveCulture = Languages.Strings.Culture;
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			try
			{
				// Update the PMC-200 instrument proeprties!
				if(m_ParentDevice.PMC200)
				{
					// On a PMC-200 the three filter rows and the bandwidth row start at the
					// instrument defaults. The PAR reads for filters are skipped further down, so
					// for this device these defaults stay in place.
					InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
				}

				// For limits whose name contains BRILAVEL4000, the electrometer default shown
				// becomes Single Ended. The value from the PAR file still overwrites it further
				// down.
				if(limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}

				// Bring BRILAVEL 4000 PAR files up-to-date by replacing the 1 MHz bandwidth limit
				if(limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")
				{
					// The file is updated in place, so the read of the BandwidthLimit key further
					// down already sees "High Speed".
					PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, "High Speed");
				}

				// Row 0 is stored under whichever unit label it had when saved. The first attempt
				// assumes C-rate, and its label is set only if GetKeyValue returns without
				// throwing.
				try
				{
					EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("C-Rate (C)");
					EndPointProperties.Items[0].SubItems[0].Text = "C-Rate (C)";
				}
				catch(Exception)
				{
				}
				// This label test tells whether the C-rate key was found. If it was not, each
				// current unit is tried in order, and the first key that reads without an
				// exception becomes both the value and the row label.
				if(EndPointProperties.Items[0].SubItems[0].Text != "C-Rate (C)")
				{
					foreach(string Str in InstrumentLimts.CurrentUnits)
					{
						try
						{
							EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Str);
							EndPointProperties.Items[0].SubItems[0].Text = Str;
							break;
						}
						catch(Exception)
						{
						}
					}
				}

				// Direction, capacity and applied current are read one at a time. A missing key
				// leaves only that row at its default and does not abort the load.
				try
				{
					EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.Current);
				}
				catch(Exception)
				{
				}

				try
				{
					EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.AbsoluteCapacity_mAh);
				}
				catch(Exception)
				{
				}

				try
				{
					EndPointProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.AppliedI_mA);
				}
				catch(Exception)
				{
				}

				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DurationS);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DeltaResolution);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.DeltaE_mV);

				// Newer files store Delta Q in mC and older ones in mAh. The key that actually
				// reads becomes the row label, and ActionScript and SaveToFile later use that
				// label to choose the unit.
				string DeltaQMode = "Delta Q (mC)";
				try
				{
					ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(DeltaQMode);
				}
				catch(Exception)
				{
					//Old 2.17.18 PAR File
					DeltaQMode = "Delta Q (mAh)";
					ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(DeltaQMode);
				}

				ScanProperties.Items[4].Text = DeltaQMode;
				ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.MinTotalPoints);
				ScanProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.MaxTotalPoints);

				try
				{
					InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception)
				{
				}

				InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.AcquisitionMode);
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.EFilter);
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.E2Filter);
				}
				catch(Exception)
				{
				}
				InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IFilter);
				}
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);

				// LoadCommonLimits fills both Limits rows from the same section. Its exceptions
				// are also absorbed by the surrounding catch.
				LoadCommonLimits(Limits, PARFile);
			}
			catch(Exception)
			{
			}

			// Once the culture is restored, the numeric texts read in en-US form are passed
			// through ConvertNDStoCurrentCulture for display. Delta resolution and the point
			// counts are not converted.
			Languages.Strings.Culture = ActiveCulture;

			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
			EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[1].Text);

			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
			ScanProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[4].SubItems[1].Text);

			// Without 6-wire measurement, the E2 Filter row (index 4) is dimmed. Its value is
			// still loaded, saved and put into the script.
			if(!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
			}

			// This must run after row 0's label and value are loaded, because it shows or hides
			// the C-rate rows based on that label.
			UpdateCrateUI();

			ActionId = VersaStatCommonDefinitions.ACTIONID.CONSTANTCURRENT;

			// for advanced settings
			m_capabilities.Add(EndPointProperties);
			// The grid order registered here is the same order that GetParameters uses for its
			// text.
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(Limits);
		}

		/// <summary>
		/// Replaces the designer's English labels with localized strings. EndPointProperties row 0,
		/// ScanProperties row 4 and InstrumentProperties row 0 are left untouched, because the
		/// constructor sets them or other code compares their English text.
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.Limits.Columns[0].Text = Languages.Strings.Limits;
			this.Limits.Columns[1].Text = Languages.Strings.Direction;
			this.Limits.Columns[2].Text = Languages.Strings.Value;

			this.EndPointProperties.Columns[0].Text = Languages.Strings.StepProperties;
			this.EndPointProperties.Columns[1].Text = Languages.Strings.Value;

			this.EndPointProperties.Items[1].Text = Languages.Strings.Current;

			this.EndPointProperties.Items[2].Text = Languages.Strings.AbsoluteCapacity_mAh;
			this.EndPointProperties.Items[3].Text = Languages.Strings.AppliedI_mA;

			this.ScanProperties.Columns[0].Text = Languages.Strings.ScanProperties;
			this.ScanProperties.Columns[1].Text = Languages.Strings.Value;

			this.ScanProperties.Items[0].Text = Languages.Strings.TimePerPointS;
			this.ScanProperties.Items[1].Text = Languages.Strings.DurationS;
			this.ScanProperties.Items[2].Text = Languages.Strings.DeltaResolution;
			this.ScanProperties.Items[3].Text = Languages.Strings.DeltaE_mV;

			this.ScanProperties.Items[5].Text = Languages.Strings.MinTotalPoints;
			this.ScanProperties.Items[6].Text = Languages.Strings.MaxTotalPoints;

			this.InstrumentProperties.Columns[0].Text = Languages.Strings.InstrumentProperties;
			this.InstrumentProperties.Columns[1].Text = Languages.Strings.Value;

			this.InstrumentProperties.Items[1].Text = Languages.Strings.AcquisitionMode;
			this.InstrumentProperties.Items[2].Text = Languages.Strings.ElectrometerMode;
			this.InstrumentProperties.Items[3].Text = Languages.Strings.EFilter;
			this.InstrumentProperties.Items[4].Text = Languages.Strings.E2Filter;
			this.InstrumentProperties.Items[5].Text = Languages.Strings.IFilter;
			this.InstrumentProperties.Items[6].Text = Languages.Strings.BandwidthLimit;
			this.InstrumentProperties.Items[7].Text = Languages.Strings.LCIBandwidthLimit;

			this.CellProperties.Columns[0].Text = Languages.Strings.CellProperties;
			this.CellProperties.Columns[1].Text = Languages.Strings.Value;

			this.CellProperties.Items[0].Text = Languages.Strings.LeaveCellON;
			this.CellProperties.Items[1].Text = Languages.Strings.CellToUse;
		}

		/// <summary>
		/// Disposes the designer container when there is one, then lets the base class release the
		/// rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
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
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem1.Tag = "0~1";
			listViewItem1.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem2.Tag = "0~1";
			listViewItem2.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Resolution"),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem3.Tag = "0~1";
			listViewItem3.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta E (mV)"),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem4.Tag = "0~1";
			listViewItem4.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Q (mAh)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem5.Tag = "2~1";
			listViewItem5.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Min. Total Points",
																													  "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			listViewItem6.Tag = "0~0";
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Max Total Points",
																													  "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			listViewItem7.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem1,
																							listViewItem2,
																							listViewItem3,
																							listViewItem4,
																							listViewItem5,
																							listViewItem6,
																							listViewItem7});
			this.ScanProperties.Location = new System.Drawing.Point(0, 107);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 150);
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
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem8.Tag = "2~1";
			listViewItem8.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Discharging", System.Drawing.SystemColors.WindowText, System.Drawing.Color.White, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem9.Tag = "0~2";
			listViewItem9.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "|Capacity| (mAh)", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem10.Tag = "0~1";
			listViewItem10.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new string[] {
																													   "Applied I (mA)",
																													   "0"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			listViewItem11.Tag = "0~0";
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								listViewItem8,
																								listViewItem9,
																								listViewItem10,
																								listViewItem11});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(192, 100);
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
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem12.Tag = "2~2~1";
			listViewItem12.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																												  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem13.Tag = "2~2~1";
			listViewItem13.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					listViewItem12,
																					listViewItem13});
			this.Limits.Location = new System.Drawing.Point(199, 188);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(196, 68);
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
			this.columnHeader11.Width = 62;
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
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem14.Tag = "0~2";
			listViewItem14.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem15.Tag = "0~2";
			listViewItem15.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem14,
																							listViewItem15});
			this.CellProperties.Location = new System.Drawing.Point(400, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 68);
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
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem16.Tag = "0~2";
			listViewItem16.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "4/4", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem17.Tag = "0~2";
			listViewItem17.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Differential", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem18.Tag = "0~2";
			listViewItem18.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem19.Tag = "0~2";
			listViewItem19.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem20.Tag = "0~2";
			listViewItem20.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem21.Tag = "0~2";
			listViewItem21.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem22.Tag = "0~2";
			listViewItem22.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[]{
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																																												   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem23.Tag = "0~2";
			listViewItem23.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								 listViewItem16,
																								 listViewItem17,
																								 listViewItem18,
																								 listViewItem19,
																								 listViewItem20,
																								 listViewItem21,
																								 listViewItem22,
																								 listViewItem23});
			this.InstrumentProperties.Location = new System.Drawing.Point(199, 0);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(196, 168);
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
			this.columnHeader8.Width = 120;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Value";
			this.columnHeader9.Width = 76;
			// 
			// ActionUIConstantCurrent
			// 
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Controls.Add(this.Limits);
			this.Name = "ActionUIConstantCurrent";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Every Click handler forwards to the base HandleClick. Each MouseDown handler stores the
		/// press point in m_iX and m_iY; WinForms raises MouseDown before Click, so the point is
		/// current when HandleClick runs.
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
		/// Shrinks each grid to its last row's bottom plus 5 pixels, then restacks the grids.
		/// ScanProperties moves to 5 pixels below EndPointProperties, and Limits moves to 5 pixels
		/// below InstrumentProperties. The heights must be set before the moves that depend on
		/// them.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
			Limits.Location = new System.Drawing.Point(Limits.Location.X, InstrumentProperties.Bottom + 5);
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
		}		
	
		public override int[] DefaultGraphTypeIndex()
		{	
			int[] retVal = new int[] { 2, 16 };
			return retVal;
		}

		/// <summary>
		/// If the instrument has a single current range, that range is returned directly. Otherwise
		/// the requested magnitude is turned into amps, either from the C-rate or by scaling with
		/// the unit in row 0's label, and then matched against the ranges.
		/// </summary>
		public override string DetermineCurrentRange(string strRequested)
		{
			if(InstrumentLimts.CurrentRanges.Length == 1)
			{
				return InstrumentLimts.CurrentRanges[0];
			}

			double dblRequestedCurrent = Math.Abs(Convert.ToDouble(strRequested));

			if(EndPointProperties.Items[0].Text == "C-Rate (C)")
			{
				dblRequestedCurrent = CalculateCrateCurrent();
			}
			else
			{
				dblRequestedCurrent = AdjustValueWithUnits(EndPointProperties.Items[0].Text, dblRequestedCurrent);
			}

			// The walk stops at the first CurrentRangeValues entry that is not above the request,
			// and the loop never returns index 0. Example with values {1, 0.1, 0.01} and a request
			// of 0.05: 0.05<1 picks ranges[1]; 0.05<0.1 picks ranges[2]; 0.05<0.01 fails, so
			// ranges[2] is returned.
			string strRetCurrentRange = InstrumentLimts.CurrentRanges[1];
			int i = 1;
			foreach(double dblRange in InstrumentLimts.CurrentRangeValues)
			{
				if(!(dblRequestedCurrent < dblRange))
				{
					break;
				}
				// switch to the lower range
				strRetCurrentRange = InstrumentLimts.CurrentRanges[i];
				++i;
			}

			return strRetCurrentRange;
		}
		
		#region Virtual Functions
		/// <summary>
		/// Builds the comma-separated EDCStat argument list in a fixed positional order; only the
		/// settings listed here reach the instrument. Every number goes through
		/// ConvertNDStoEnglishCulture, so the script uses en-US separators whatever the display
		/// culture.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string strRetActionString = "";

				strRetActionString += "EDCStat(";

				strRetActionString += "GSTAT,";

				// In unit mode, the value is scaled by the unit in row 0's label. In C-rate mode,
				// that value is replaced by C-rate times capacity in amps, and the sign comes from
				// the Charging or Discharging row.
				double dblBaseCurrent = AdjustValueWithUnits(EndPointProperties.Items[0].Text, 
					Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text));
				
				if(EndPointProperties.Items[0].Text == "C-Rate (C)")
				{
					dblBaseCurrent = CalculateCrateCurrent();
					if(EndPointProperties.Items[1].SubItems[1].Text == "Discharging")
					{
						dblBaseCurrent *= -1;
					}
				}

				strRetActionString += ConvertNDStoEnglishCulture((dblBaseCurrent / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
				strRetActionString += "vs Ref,";
				strRetActionString += "0,";
				strRetActionString += "NONE,";
				strRetActionString += "0,";
				strRetActionString += "0,";
				strRetActionString += "0,";	//Charge current
				strRetActionString += "0,";	
				strRetActionString += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strRetActionString += "0,";	
				strRetActionString += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				strRetActionString += ScanProperties.Items[2].SubItems[1].Text + ",";	//delta resolution
				
				// Delta E is shown in mV and sent in volts. For example, 50 mV is sent as 0.05.
				double dblConvertToV = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text) / 1000;
				strRetActionString += ConvertNDStoEnglishCulture(dblConvertToV.ToString()) + ",";
				strRetActionString += "0,";		//Delta E+
				
				// Delta Q is sent in coulombs. For example, 5 mC becomes 0.005. In mAh mode, 5 mAh
				// becomes 0.005 Ah times 3600, which is 18.
				double dblConvertToAh = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text) / 1000;
				if(ScanProperties.Items[4].Text == "Delta Q (mAh)")
				{
					dblConvertToAh *= 3600;
				}
				strRetActionString += ConvertNDStoEnglishCulture(dblConvertToAh.ToString()) + ",";
				
				strRetActionString += DetermineCurrentRange(EndPointProperties.Items[0].SubItems[1].Text) + ",";
				
				// The UI choice Auto is sent as AVERAGE; the other acquisition modes are sent as
				// shown.
				if(InstrumentProperties.Items[1].SubItems[1].Text == "Auto")
				{
					strRetActionString += "AVERAGE,";
				}
				else
				{
					strRetActionString += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				}
				strRetActionString += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				strRetActionString += "0,"; //Calibrate
				strRetActionString += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strRetActionString += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strRetActionString += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strRetActionString += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strRetActionString += InstrumentProperties.Items[7].SubItems[1].Text + ",";
				strRetActionString += "DISABLED,";	//LCI
				strRetActionString += "0,";		//GoodStep

				strRetActionString += "NO,";	//Halt Behavior
				// A Capacity limit is sent with the type word Charge. Its value is converted below
				// the same way as Delta Q: for example, 2 mAh becomes 7.2 and 2 mC becomes 0.002.
				if(Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
				{
					strRetActionString += "Charge,";
				}
				else
				{
					strRetActionString += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				}

				strRetActionString += Limits.Items[0].SubItems[1].Text + ",";
				double dblLimitValue = Convert.ToDouble(Limits.Items[0].SubItems[2].Text);
				if((Limits.Items[0].SubItems[0].Text == "Charge(mC)") ||
					(Limits.Items[0].SubItems[0].Text == "Capacity(mAh)"))
				{
					dblLimitValue /= 1000;
					if(Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
					{
						dblLimitValue *= 3600;
					}
				}

				strRetActionString += ConvertNDStoEnglishCulture(dblLimitValue.ToString()) + ",";
				// The second limit row follows the same type and unit rules as the first.
				if(Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
				{
					strRetActionString += "Charge,";
				}
				else
				{
					strRetActionString += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				}

				strRetActionString += Limits.Items[1].SubItems[1].Text + ",";
				
				dblLimitValue = Convert.ToDouble(Limits.Items[1].SubItems[2].Text);
				if((Limits.Items[1].SubItems[0].Text == "Charge(mC)") ||
					(Limits.Items[1].SubItems[0].Text == "Capacity(mAh)"))
				{
					dblLimitValue /= 1000;
					if(Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
					{
						dblLimitValue *= 3600;
					}
				}
				strRetActionString += ConvertNDStoEnglishCulture(dblLimitValue.ToString()) + ",";
				strRetActionString += CellProperties.Items[0].SubItems[1].Text + ",";
				strRetActionString += CellProperties.Items[1].SubItems[1].Text + ",";
				strRetActionString += "NO,";
				strRetActionString += InstrumentProperties.Items[0].SubItems[1].Text;
				strRetActionString += ")";

				return strRetActionString;
			}
		}

		/// <summary>
		/// When the Delta Q unit changes, any limit row of type Charge or Capacity is relabelled to
		/// the matching unit. ActionScript chooses its conversion factor from these labels.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			if(strProperty.Contains("Delta Q"))
			{
				string strNewSelection = lb.Text;

				if(strNewSelection == "Delta Q (mC)")
				{
					if(Limits.Items[0].SubItems[0].Text.Contains("Charge") ||
						Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
					{
						Limits.Items[0].SubItems[0].Text = "Charge(mC)";
					}
					if(Limits.Items[1].SubItems[0].Text.Contains("Charge") ||
						Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
					{
						Limits.Items[1].SubItems[0].Text = "Charge(mC)";
					}
				}
				else
				{
					if(Limits.Items[0].SubItems[0].Text.Contains("Charge") ||
						Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
					{
						Limits.Items[0].SubItems[0].Text = "Capacity(mAh)";
					}
					if(Limits.Items[1].SubItems[0].Text.Contains("Charge") ||
						Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
					{
						Limits.Items[1].SubItems[0].Text = "Capacity(mAh)";
					}
				}
			}
			else if(strProperty == "Voltage Range")
			{
				VoltageRange = lb.Text;

				double dblAppliedMax = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
				if((dblAppliedMax/1000) < MinAppliedPotential)
				{
					ScanProperties.Items[3].SubItems[1].Text = (MinAppliedPotential * 1000)
						.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
				if((dblAppliedMax/1000) > MaxAppliedPotential)
				{
					ScanProperties.Items[3].SubItems[1].Text = (MaxAppliedPotential * 1000)
						.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
			}
		}

		protected override void ListBoxLostFocus(string strProperty, ListBox lb)
		{
			if(strProperty.Contains("C-Rate (C)") || 
				strProperty.Contains("Current") || strProperty.Contains("Current ("))
			{
				UpdateCrateUI();
			}
		}

		/// <summary>
		/// Recomputes the derived rows from the current texts and writes them back. It is called
		/// after every accepted edit.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double initialStepTime = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double duration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			double deltaResolution = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);
			double deltaE = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
			double deltaQ = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text);

			// This keeps each sub-step at least MinStepWidth long. For example, with Time Per
			// Point 0.05, MinStepWidth 0.01 and a resolution of 10, the sub-step is 0.005, which
			// is too short, so the resolution becomes floor(0.05/0.01) = 5. The result never goes
			// below 1.
			if((deltaResolution > 1) && ((initialStepTime / deltaResolution) < 
				InstrumentLimts.MinStepWidth))
			{
				deltaResolution = Math.Max(1.0, Math.Floor(initialStepTime / InstrumentLimts.MinStepWidth));
				ScanProperties.Items[2].SubItems[1].Text = deltaResolution.ToString();
			}

			// With a resolution above 1 and an active Delta E or Delta Q, the point count can
			// vary. For example, a duration of 10 s at 1 s per point gives a minimum of 11 and a
			// maximum of 50 when the resolution is 5. Convert.ToUInt64 rounds fractional counts to
			// the nearest integer.
			if(deltaResolution > 1)
			{
				if((deltaE > 0) || (deltaQ > 0))
				{
					ScanProperties.Items[5].SubItems[1].Text = 
						Convert.ToUInt64((duration/initialStepTime) + 
						1).ToString();
					ScanProperties.Items[6].SubItems[1].Text = 
						Convert.ToUInt64((duration/initialStepTime) * 
						deltaResolution).ToString();
				}
				else
				{
					ScanProperties.Items[5].SubItems[1].Text = 
						Convert.ToUInt64(duration/initialStepTime)
						.ToString();

					// without a delta limit, min = max
					ScanProperties.Items[6].SubItems[1].Text = ScanProperties.Items[5].SubItems[1].Text;
				}

			}
			else
			{
				ScanProperties.Items[5].SubItems[1].Text = 
					Convert.ToUInt64(duration/initialStepTime)
					.ToString();

				// without a delta limit, min = max
				ScanProperties.Items[6].SubItems[1].Text = ScanProperties.Items[5].SubItems[1].Text;
			}

			// Calculate current
			double dblCrateCurrent = CalculateCrateCurrent() * 1000;
			if(EndPointProperties.Items[1].SubItems[1].Text == "Discharging")
			{
				dblCrateCurrent *= -1;
			}
			EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture((dblCrateCurrent).ToString());
		}

		/// <summary>
		/// Only the rows listed here must stay non-negative. The unit-mode current and the limit
		/// values may be entered as negatives.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if(lviSelectedItem.Text.Contains("C-Rate (C)") ||
				lviSelectedItem.Text == Languages.Strings.AbsoluteCapacity_mAh ||
				lviSelectedItem.Text == Languages.Strings.TimePerPointS ||
				lviSelectedItem.Text == Languages.Strings.DeltaResolution ||
				lviSelectedItem.Text == Languages.Strings.DeltaE_mV ||
				lviSelectedItem.Text.Contains("Delta Q") ||
				lviSelectedItem.Text == Languages.Strings.DurationS)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false only when a numeric rule is broken. If the text cannot be parsed, or
		/// anything inside the check throws, the catch lets the method return true.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dblNewValue = Convert.ToDouble(strNewValue);

				// The current is scaled with row 0's unit before it is compared with the
				// applied-current limits, so the check is done in instrument units.
				if(lviSelectedItem.Text.Contains("Current ("))
				{
					dblNewValue = AdjustValueWithUnits(EndPointProperties.Items[0].Text, 
						dblNewValue);

					if((dblNewValue > InstrumentLimts.MaxAppliedCurrent) ||
						(dblNewValue < InstrumentLimts.MinAppliedCurrent))
					{
						return false;
					}
				}
				else if(lviSelectedItem.Text == Languages.Strings.DeltaResolution)
				{
					// The delta resolution must be a whole number and must not make time per point
					// divided by the resolution fall below MinStepWidth.
					if(dblNewValue % 1 != 0)
					{
						// not an integer value
						return false;
					}

					double dblTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);

					if(dblTimePerPoint / dblNewValue < InstrumentLimts.MinStepWidth)
					{
						return false;
					}
				}
				else if(lviSelectedItem.Text == Languages.Strings.DeltaE_mV)
				{
					if((dblNewValue / 1000 < MinAppliedPotential) || 
						(dblNewValue / 1000 > MaxAppliedPotential))
					{
						return false;
					}
				}
				
				MakeAnyCalculations();


			}
			catch(Exception)
			{
			}

			return true;
		}

		/// <summary>
		/// Runs when editing ends and corrects related values instead of rejecting the edit, then
		/// refreshes the derived rows. Unlike CheckLimits, it has no catch around its parsing.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dblNewValue = Convert.ToDouble(strNewValue);

			// Need to verify if C-rate is near the max current...
			if(lviSelectedItem.Text == "C-Rate (C)" ||
				lviSelectedItem.Text == Languages.Strings.AbsoluteCapacity_mAh)
			{
				double dblCRateCurrent = CalculateCrateCurrent();
				double dblMaxCurrent = 0;
				
				dblMaxCurrent = InstrumentLimts.MaxAppliedCurrent;

				// If C-rate times capacity exceeds the maximum current, the field being edited is
				// reduced to fit. For example, with a maximum of 1 A and 2000 mAh, a C-rate of 2
				// becomes 0.5. If instead the capacity is edited with a C-rate of 2, it becomes
				// 1/2*1000 = 500 mAh.
				if(dblCRateCurrent > dblMaxCurrent)
				{
					double dblNewCRate = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
					double dblNewCapacity = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text) / 1000;

					if(lviSelectedItem.Text == "C-Rate (C)")
					{
						dblNewCRate = dblMaxCurrent / dblNewCapacity;
						EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(dblNewCRate.ToString());
					}
					else
					{
						dblNewCapacity = dblMaxCurrent / dblNewCRate * 1000;
						EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(dblNewCapacity.ToString());
					}
				}
			}
			else if(lviSelectedItem.Text == Languages.Strings.TimePerPointS)
			{
				// Time per point is raised to at least MinStepWidth, and the duration is raised to
				// at least one time per point.
				if(dblNewValue < InstrumentLimts.MinStepWidth)
				{
					dblNewValue = InstrumentLimts.MinStepWidth;
					ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
				}

				double dblStepDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				if(dblStepDuration < dblNewValue)
				{
					ScanProperties.Items[1].SubItems[1].Text = 
						ConvertNDStoCurrentCulture(dblNewValue.ToString());
				}
			}
			else if(lviSelectedItem.Text == Languages.Strings.DurationS)
			{
				// A duration shorter than the time per point is replaced by the time per point.
				double dblItp = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				if(dblNewValue < dblItp)
				{
					ScanProperties.Items[1].SubItems[1].Text = 
						ConvertNDStoCurrentCulture(dblItp.ToString());
				}
			}

			MakeAnyCalculations();
		}

		/// <summary>
		/// The panel is editable only while no acquisition is running and Administration allows
		/// changes to properties.
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				if((value == false) && 
					(Administration.CanModifyProperties() == true))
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
		/// Only the instrument, limit and cell grids are hidden in simple mode; the step and scan
		/// grids always stay visible. Hidden values are still saved and scripted.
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

		/// <summary>
		/// Fills the drop-down for the clicked cell, chosen by grid name and row. For Limits, the
		/// choice depends on the selected column instead, so both limit rows get the same lists.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if(lv.Name == "EndPointProperties")
			{
				switch(lvi.Index)
				{
					case 0:
					{
						// The unit choices and C-Rate (C) share row 0. The label picked here is
						// what the constructor, ActionScript and SaveToFile later test.
						foreach(string CurrentUnitString in InstrumentLimts.CurrentUnits)
						{
							lb.Items.Add(CurrentUnitString);
						}
						lb.Items.Add("C-Rate (C)");
						break;
					}
					case 1:
					{
						// The direction list is offered only for the value column, because this
						// row's label is fixed.
						if(m_iSelSubItemIndex == 1)	//Value column
						{
							lb.Items.Add("Charging");
							lb.Items.Add("Discharging");
						}
						break;
					}

				}
			}
			else if(lv.Name == "ScanProperties")
			{
				switch(lvi.Index)
				{
					case 4:	// Delta Q item
					{
						lb.Items.Add("Delta Q (mC)");
						lb.Items.Add("Delta Q (mAh)");
						break;
					}
				}
			}
			else if(lv.Name == "InstrumentProperties")
			{
				switch(lvi.Index)
				{
					case 0: //Voltage Range
					{
						foreach(string strVoltageString in InstrumentLimts.VoltageRanges)
						{
							lb.Items.Add(strVoltageString);
						}
						break;
					}
					case 1: //Acquisition Mode
					{
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						break;
					}
					case 2: //Electrometer mode
					{
						lb.Items.Add("Single Ended");
						lb.Items.Add("Differential");
						break;
					}
					case 3: // E filter
					case 4:	//  E2 filter
					case 5:	//  I filter
					{
						foreach(string Filter in InstrumentLimts.Filters)
						{
							lb.Items.Add(Filter);
						}
						break;
					}
					case 6: //Bandwidth limit
					{
						foreach(string strBandwidth in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(strBandwidth);
						}
						break;
					}
					case 7: //LCI Bandwidth limit
					{
						foreach(string strBandwidth in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(strBandwidth);
						}
						break;
					}
				}
			}
			else if(lv.Name == "Limits")
			{
				switch(m_iSelSubItemIndex)
				{
					case 0:
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
									
						// Special case here for Delta Q option, and special capacity text...
						if(ScanProperties.Items[4].SubItems[0].Text == "Delta Q (mC)")
						{
							lb.Items.Add("Charge(mC)");
						}
						else
						{
							lb.Items.Add("Capacity(mAh)");
						}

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
					case 0:
					{
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					}
					case 1:
					{
						lb.Items.Add("External");
						// Internal is offered only when the instrument limits say an internal cell
						// is supported.
						if(InstrumentLimts.IsInternalCellSupported)
						{
							lb.Items.Add("Internal");
						}
						break;
					}
				}
			}
		}

		public override string ActionName
		{
			get
			{
				return "Constant Current";
			}
		}

		/// <summary>
		/// Selects the section ActionN, creating it first if setting Tag throws, and writes every
		/// row under the same en-US key names the constructor reads.
		/// </summary>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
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
			PARFile.SetKeyValue("Segments", "1");

			CultureInfo ActiveCulture = Languages.Strings.Culture;
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			// Row 0 is stored under its current label, which is a unit or C-Rate (C). This is what
			// lets the constructor's lookup loop find the value again.
			PARFile.SetKeyValue(EndPointProperties.Items[0].Text,
				ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.Current, EndPointProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.AbsoluteCapacity_mAh,
				ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.AppliedI_mA,
				ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.TimePerPointS,
				ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.DurationS,
				ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.DeltaResolution, ScanProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.DeltaE_mV,
				ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
			// Delta Q is stored under its current label, so the constructor's fallback from mC to
			// mAh gets the unit back.
			PARFile.SetKeyValue(ScanProperties.Items[4].Text,
				ConvertNDStoEnglishCulture(ScanProperties.Items[4].SubItems[1].Text));

			PARFile.SetKeyValue(Languages.Strings.MinTotalPoints, ScanProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.MaxTotalPoints, ScanProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.AcquisitionMode, InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
			SaveCommonLimits(Limits, PARFile);

			Languages.Strings.Culture = ActiveCulture;
		}

		/// <summary>
		/// Concatenates the base class's text for each grid under the action name.
		/// </summary>
		public override string GetParameters()
		{
			string strRetStr = ActionName + ":\n";
			strRetStr += GetCommonParameters(EndPointProperties);
			strRetStr += GetCommonParameters(ScanProperties);
			strRetStr += GetCommonParameters(InstrumentProperties);
			strRetStr += GetCommonParameters(CellProperties);
			strRetStr += GetCommonParameters(Limits);
			return strRetStr;
		}
		#endregion

		#region Differential Capable Stat Support
		/// <summary>
		/// Forces and dims the electrometer mode when a booster is defined (Differential) or when
		/// only one mode exists. The voltage-range row is dimmed when the instrument lists no
		/// voltage ranges.
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			if (InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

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
		#endregion

		protected void UpdateCrateUI()
		{
			if(EndPointProperties.Items[0].SubItems[0].Text == "C-Rate (C)")
			{
				// Value text containing a minus sign is reset to "0", because a C-rate is kept
				// non-negative and the direction comes from the Charging or Discharging row.
				if(EndPointProperties.Items[0].SubItems[1].Text.Contains("-"))
				{
					EndPointProperties.Items[0].SubItems[1].Text = "0";
				}

				EndPointProperties.Items[1].Tag = "0~2";
				EndPointProperties.Items[1].SubItems[0].ForeColor = EndPointProperties.Items[0].SubItems[0].ForeColor;
				EndPointProperties.Items[1].SubItems[0].BackColor = EndPointProperties.Items[0].SubItems[0].BackColor;
				EndPointProperties.Items[1].SubItems[1].ForeColor = EndPointProperties.Items[0].SubItems[0].ForeColor;
				EndPointProperties.Items[1].SubItems[1].BackColor = EndPointProperties.Items[0].SubItems[0].BackColor;

				EndPointProperties.Items[2].Tag = "0~1";
				EndPointProperties.Items[2].SubItems[0].ForeColor = EndPointProperties.Items[0].SubItems[0].ForeColor;
				EndPointProperties.Items[2].SubItems[0].BackColor = EndPointProperties.Items[0].SubItems[0].BackColor;
				EndPointProperties.Items[2].SubItems[1].ForeColor = EndPointProperties.Items[0].SubItems[1].ForeColor;
				EndPointProperties.Items[2].SubItems[1].BackColor = EndPointProperties.Items[0].SubItems[1].BackColor;

				EndPointProperties.Items[3].SubItems[0].ForeColor = Color.DimGray;
				EndPointProperties.Items[3].SubItems[0].BackColor = Color.White;
				EndPointProperties.Items[3].SubItems[1].ForeColor = Color.DimGray;
				EndPointProperties.Items[3].SubItems[1].BackColor = Color.White;

				double dblCrateCurrent = CalculateCrateCurrent() * 1000;
				if(EndPointProperties.Items[1].SubItems[1].Text == "Discharging")
				{
					dblCrateCurrent *= -1;
				}
				EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture((dblCrateCurrent).ToString());
			}
			else
			{
				EndPointProperties.Items[1].Tag = "0~0";
				EndPointProperties.Items[1].SubItems[0].ForeColor = Color.White;
				EndPointProperties.Items[1].SubItems[0].BackColor = Color.White;
				EndPointProperties.Items[1].SubItems[1].ForeColor = Color.White;
				EndPointProperties.Items[1].SubItems[1].BackColor = Color.White;

				EndPointProperties.Items[2].Tag = "0~0";
				EndPointProperties.Items[2].SubItems[0].ForeColor = Color.White;
				EndPointProperties.Items[2].SubItems[0].BackColor = Color.White;
				EndPointProperties.Items[2].SubItems[1].ForeColor = Color.White;
				EndPointProperties.Items[2].SubItems[1].BackColor = Color.White;

				EndPointProperties.Items[3].SubItems[0].ForeColor = Color.White;
				EndPointProperties.Items[3].SubItems[0].BackColor = Color.White;
				EndPointProperties.Items[3].SubItems[1].ForeColor = Color.White;
				EndPointProperties.Items[3].SubItems[1].BackColor = Color.White;
			}
		}

		/// <summary>
		/// Gives the current in amps as C-rate times the capacity converted from mAh. For example,
		/// 0.5 times 2000/1000 gives 1. The sign is applied by the callers.
		/// </summary>
		private double CalculateCrateCurrent()
		{
			double dblCrate = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double dblCapacity_AH = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text) / 1000;

			return (dblCrate * dblCapacity_AH);
		}
	}
}
