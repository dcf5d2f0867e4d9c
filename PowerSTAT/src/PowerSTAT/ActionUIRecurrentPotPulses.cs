/*
 * Shows and edits the settings of a recurrent potential pulse action as six ListView tables, and
 * turns them into a saved PAR file section and a script line. InitializeComponent builds each
 * table's rows at fixed indexes. The constructor, SaveToFile, ActionScript, LoadListBox and
 * UpdateProperties all reach cells by those row and column numbers, so changing the row order
 * means changing every one of them. The PAR file is read and written with Strings.Culture briefly
 * set to en-US, so keys built from Strings names match in both directions. Numbers are kept in
 * English format in the file and script, and in the current culture on screen. Edits go through
 * the base class: MouseDown stores the pointer, Click calls HandleClick, and the overrides supply
 * list choices (LoadListBox), check typed values (CheckLimits) and react to picks
 * (ListBoxSelChange).
 */
using System;
using System.Globalization;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUIRecurrentPotPulses.
	/// </summary>
	public class ActionUIRecurrentPotPulses : ActionUI
	{
		#region Member Variables
		/// <summary>
		/// Two rows: user-defined ohms (numeric) and Use Previous (No/Yes). Hidden at first; it is
		/// shown only while the iR Compensation row reads "Enabled" and the current range is not
		/// Auto on a non-PMC200 device.
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Nine rows by index: 0 Current Range, 1 Voltage Range, 2 Electrometer Mode, 3 E Filter, 4
		/// E2 Filter, 5 I Filter, 6 Bandwidth Limit, 7 LCI Bandwidth Limit, 8 iR Compensation.
		/// </summary>
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Rows 0 Time Per Point, 1 Duration, 2 Total Points; row 2 is greyed and recomputed by
		/// MakeAnyCalculations instead of being typed.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// One row: potential value in column 1 and the reference it is measured against in column
		/// 2.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// Two limit rows, each holding quantity, direction and value columns; filled and saved by
		/// the base LoadCommonLimits and SaveCommonLimits.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;

		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors,Destructors,and Initializers
		/// <summary>
		/// Order matters: the designer rows must exist before LocalLanguageSupport relabels them,
		/// and labels are set before the culture switch so they appear in the user's language while
		/// the file keys are looked up in English.
		/// </summary>
		public ActionUIRecurrentPotPulses(Device _Device,VersaStatLimits.Limits limits,String strParentNode,PARFile2 PARFile):base(_Device,limits,strParentNode,PARFile)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			LocalLanguageSupport();
			CultureInfo devCulture = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			// The first read that throws skips every later read. Rows not yet reached keep their
			// designer or PMC200 defaults. Culture is restored after the catch, so it is restored
			// on failure too.
			try
			{
				// PMC200 defaults for the filter and bandwidth rows are set before the file is
				// read. The filter reads are skipped for that device, which offers only its default filter;
				// the bandwidth value found later overwrites its default.
				if(m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];							
				}

				// Preset only; the Electrometer Mode read further down overwrites it whenever that
				// read succeeds.
				if(limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}

				// A BRILAVEL4000 file holding "1MHz" is rewritten in the file itself before line 95
				// reads it, so the panel shows "High Speed" instead.
				if(limits.Name.Contains("BRILAVEL4000") && (PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz"))
				{
					PARFile.SetKeyValue(Strings.BandwidthLimit,"High Speed");
				}

				// Keys are two Strings names joined by a comma, the same form SaveToFile writes.
				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Versus);

				// The indexes evaluate to 0, 1 and 2.
				ScanProperties.Items[1 - 1].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
				ScanProperties.Items[2 - 1].SubItems[1].Text = PARFile.GetKeyValue(Strings.DurationS);
				ScanProperties.Items[3 - 1].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);

				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
				// This read has its own try, so if it throws the row keeps "+/-6V" and the
				// remaining reads still run.
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception)
				{
				}
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
				// For devices other than PMC200 all three filters come from the file. E2 Filter
				// has its own try, like Voltage Range.
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
				}
				catch(Exception)
				{
				}
				InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
				}
				// Read for every device, so on PMC200 it replaces the default bandwidth set at the
				// top.
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);		
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

				PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.UserDefinedOhms);
				PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.UsePrevious);

				// Fills both Limits rows from the same file section.
				LoadCommonLimits(Limits,PARFile);

				//PMC2000
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
			}
			catch(Exception){}
			// Restored before the number conversions below, so they use the user's culture.
			PowerSTAT.Languages.Strings.Culture = devCulture;

			// The four typed numeric cells are converted from the file's English format to the
			// current culture. Total Points is a whole number and is left as read.
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);			
			PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);			

			// Shown only when the file enabled iR compensation; the next block can hide it again.
			if(InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
			{
				PFIR.Visible = true;
			}

			//If in auto range or PMC2000, PFIR is not a valid item
			if(InstrumentProperties.Items[0].SubItems[1].Text == "Auto" 
				|| m_ParentDevice.PMC200)
			{
				// Auto range or a PMC200 overrides the file: iR compensation becomes "Disabled",
				// both cells are greyed and PFIR is hidden. Otherwise only the row label colour is
				// reset.
				InstrumentProperties.Items[8].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else
			{
				InstrumentProperties.Items[8].ForeColor = System.Drawing.SystemColors.WindowText;
			}

			// The E2 Filter row is only greyed here; its value is still read, saved and scripted.
			if(!m_ParentDevice.Has6WireMeasurement)
			{ 
				InstrumentProperties.Items[4].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}

			ActionId = VersaStatCommonDefinitions.ACTIONID.RECURRENTPOTPULSES;

			// Registers all six tables with the base-class list m_capabilities.
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(Limits);
			m_capabilities.Add(PFIR);
		}

		/// <summary>
		/// Replaces the designer's English row and column labels with Strings entries. Row 1
		/// (Voltage Range) is not relabelled, which is why ListBoxSelChange compares against the
		/// literal "Voltage Range".
		/// </summary>
		private void LocalLanguageSupport()
		{
			Limits.Columns[0].Text = Strings.Limits;
			Limits.Columns[1].Text = Strings.Direction;
			Limits.Columns[2].Text = Strings.Value;
			EndPointProperties.Columns[0].Text = Strings.PulseProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Items[0].Text = Strings.PotentialV;

			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[1 - 1].Text = Strings.TimePerPointS;
			ScanProperties.Items[2 - 1].Text = Strings.DurationS;
			ScanProperties.Items[3 - 1].Text = Strings.TotalPoints;

			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = Strings.EFilter;
			InstrumentProperties.Items[4].Text = Strings.E2Filter;
			InstrumentProperties.Items[5].Text = Strings.IFilter;
			InstrumentProperties.Items[6].Text = Strings.BandwidthLimit;
			//PMC2000
			InstrumentProperties.Items[7].Text = Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[8].Text = Strings.IRCompensation;
					
			CellProperties.Columns[0].Text = Strings.CellProperties;
			CellProperties.Columns[1].Text = Strings.Value;
			CellProperties.Items[0].Text = Strings.LeaveCellON;
			CellProperties.Items[1].Text = Strings.CellToUse;

			PFIR.Columns[0].Text = Strings.Compensation;
			PFIR.Columns[1].Text = Strings.Value;
			PFIR.Items[0].Text = Strings.UserDefinedOhms;
			PFIR.Items[1].Text = Strings.UsePrevious;
		}


		/// <summary>
		/// Disposes the designer container when it exists, then lets the base class dispose.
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
		#endregion


		#region Code generated by the Windows Form Designer. 
		/// <summary>
		/// Designer layout. The typed numeric cells have a pale yellow background and regular font,
		/// and their rows carry Tag "0~1". The list-choice cells are underlined, with Tag "0~2".
		/// The computed Total Points row has Tag "0~0" and is greyed. Limits rows use a three-part
		/// Tag.
		/// </summary>
		private void InitializeComponent()
		{
			this.PFIR = new System.Windows.Forms.ListView();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.ScanProperties = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.EndPointProperties = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.Limits = new System.Windows.Forms.ListView();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// PFIR
			// 
			this.PFIR.AutoArrange = false;
			this.PFIR.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																				   this.columnHeader13,
																				   this.columnHeader15});
			this.PFIR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.PFIR.FullRowSelect = true;
			this.PFIR.GridLines = true;
			this.PFIR.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem1.Tag = "0~1";
			listViewItem1.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem2.Tag = "0~2";
			listViewItem2.UseItemStyleForSubItems = false;
			this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				 listViewItem1,
																				 listViewItem2});
			this.PFIR.Location = new System.Drawing.Point(401, 70);
			this.PFIR.MultiSelect = false;
			this.PFIR.Name = "PFIR";
			this.PFIR.Scrollable = false;
			this.PFIR.Size = new System.Drawing.Size(167, 64);
			this.PFIR.TabIndex = 22;
			this.PFIR.TabStop = false;
			this.PFIR.UseCompatibleStateImageBehavior = false;
			this.PFIR.View = System.Windows.Forms.View.Details;
			this.PFIR.Visible = false;
			this.PFIR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PFIR_MouseDown);
			this.PFIR.Click += new System.EventHandler(this.PFIR_Click);
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "Compensation";
			this.columnHeader13.Width = 108;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 58;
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
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem3.Tag = "0~2";
			listViewItem3.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem4.Tag = "0~2";
			listViewItem4.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem5.Tag = "0~2";
			listViewItem5.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem6.Tag = "0~2";
			listViewItem6.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem8.Tag = "0~2";
			listViewItem8.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																																								 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem9.Tag = "0~2";
			listViewItem9.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem10.Tag = "0~2";
			listViewItem10.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem11.Tag = "0~2";
			listViewItem11.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								 listViewItem3,
																								 listViewItem4,
																								 listViewItem5,
																								 listViewItem6,
																								 listViewItem7,
																								 listViewItem8,
																								 listViewItem9,
																								 listViewItem10,
																								 listViewItem11});
			this.InstrumentProperties.Location = new System.Drawing.Point(205, 70);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(188, 182);
			this.InstrumentProperties.TabIndex = 21;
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
			this.columnHeader9.Width = 78;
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
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem12.Tag = "0~1";
			listViewItem12.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem13.Tag = "0~1";
			listViewItem13.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Total Points",
																													  "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			listViewItem14.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem12,
																							listViewItem13,
																							listViewItem14});
			this.ScanProperties.Location = new System.Drawing.Point(0, 70);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(198, 79);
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
			this.columnHeader6.Width = 110;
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
																								 this.columnHeader2,
																								 this.columnHeader3});
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V)"),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
			listViewItem15.Tag = "0~1~2";
			listViewItem15.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								listViewItem15});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(198, 64);
			this.EndPointProperties.TabIndex = 19;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Pulse Properties";
			this.columnHeader1.Width = 89;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 45;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 70;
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
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																								   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																								   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem16.Tag = "2~2~1";
			listViewItem16.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																								   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																								   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem17.Tag = "2~2~1";
			listViewItem17.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				   listViewItem16,
																				   listViewItem17});
			this.Limits.Location = new System.Drawing.Point(205, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(188, 64);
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
			this.columnHeader10.Width = 72;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 56;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 59;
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
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem18.Tag = "0~2";
			listViewItem18.UseItemStyleForSubItems = false;
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																																								  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			listViewItem19.Tag = "0~2";
			listViewItem19.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem18,
																							listViewItem19});
			this.CellProperties.Location = new System.Drawing.Point(400, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(167, 64);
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
			this.columnHeader14.Width = 99;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 66;
			// 
			// ActionUIRecurrentPotPulses
			// 
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.PFIR);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Controls.Add(this.Limits);
			this.Name = "ActionUIRecurrentPotPulses";
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Each table's MouseDown stores the press position in m_iX/m_iY. WinForms raises Click
		/// after the press, so HandleClick can rely on that position being current.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}
		private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}		
		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}
		private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}		
		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);			
		}
		private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}		
		private void Limits_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}
		private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}
		private void PFIR_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}
		private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}		
		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}
		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}
		#endregion		

		#region Virtuals
		/// <summary>
		/// Shrinks each table to its last row's bottom plus 5 pixels and stacks tables 5 pixels
		/// apart in three columns: Scan under EndPoint, Instrument under Limits, PFIR under Cell.
		/// Example: if EndPoint's last row ends at 40, its height becomes 45 and Scan moves to y =
		/// 0 + 45 + 5 = 50. Every table needs at least one row, or the Count - 1 index fails.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width,EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X,EndPointProperties.Bottom + 5);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width,ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
			Limits.Size = new System.Drawing.Size(Limits.Width,Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
			InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X,Limits.Bottom + 5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width,InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width,CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
			PFIR.Location = new System.Drawing.Point(PFIR.Location.X,CellProperties.Bottom + 5);
			PFIR.Size = new System.Drawing.Size(PFIR.Width,PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 5);
		}
		/// <summary>
		/// One entry with the value 3.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			int[] defaultGraphType = new int[1];
			defaultGraphType[0] = 3;
			return defaultGraphType;
		}
		/// <summary>
		/// Write-only. The panel is enabled only when no acquisition runs and
		/// Administration.CanModifyProperties() allows edits; otherwise it is disabled.
		/// </summary>
		public override bool AcqInProgress
		{
			set 
			{ 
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
		/// Showing the advanced tables brings PFIR back only if iR compensation is "Enabled".
		/// Hiding always hides PFIR. EndPoint and Scan stay visible in both cases.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if(bEnable)
			{
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				CellProperties.Visible = true;
				if(InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
				{
					PFIR.Visible = true;
				}
			}
			else
			{
				InstrumentProperties.Visible = false;
				Limits.Visible = false;
				CellProperties.Visible = false;
				PFIR.Visible = false;
			}
		}	
		/// <summary>
		/// Builds "DCStatc(" plus 27 comma-separated fields in a fixed order that does not follow
		/// the table order. For example, Cell To Use comes before Leave Cell ON, and Voltage Range
		/// is next to last. The fixed "4/4", "PSTAT", "0" and "Fast" fields fill positions no table
		/// provides.
		/// </summary>
		public override String ActionScript
		{
			get
			{
				String sActionMacro = "";
			
				sActionMacro += "DCStatc(";
				sActionMacro += ConvertNDStoEnglishCulture((((System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text))/(InstrumentLimts.AppliedVoltageScaleFactor))*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                sActionMacro += EndPointProperties.Items[0].SubItems[2].Text + ",";
				sActionMacro += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				sActionMacro += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
			
				sActionMacro += "4/4,"; 
                //Always PSTAT.
				sActionMacro += "PSTAT,";
				sActionMacro += FixupLimitText(Limits.Items[0].SubItems[0].Text)+ ",";
				sActionMacro += Limits.Items[0].SubItems[1].Text + ",";
				sActionMacro += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				sActionMacro += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				sActionMacro += Limits.Items[1].SubItems[1].Text + ",";
				sActionMacro += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				// The shown range text is mapped by the base DetermineCurrentRange before it goes
				// into the script.
				sActionMacro += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text)+ ",";			
				sActionMacro += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				sActionMacro += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				sActionMacro += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				sActionMacro += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				sActionMacro += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				sActionMacro += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
				sActionMacro += PFIR.Items[1].SubItems[1].Text + ",";
				sActionMacro += CellProperties.Items[1].SubItems[1].Text + ",";
				sActionMacro += CellProperties.Items[0].SubItems[1].Text + ",";
				sActionMacro += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				sActionMacro += InstrumentProperties.Items[7].SubItems[1].Text + ",";
				sActionMacro += "0,";
				sActionMacro += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				sActionMacro += "Fast)";

				return (sActionMacro);
			}
		}
		/// <summary>
		/// Runs after a value is picked from a drop-down list. strProperty is the row label, and
		/// lb.Text is the new choice.
		/// </summary>
		protected override void ListBoxSelChange(String strProperty,System.Windows.Forms.ListBox lb)
		{			
			// Toggles PFIR from the pick alone; the Auto range and PMC200 check happens only when
			// the current range changes.
			if(strProperty == Strings.IRCompensation)
			{
				String strIRComp = lb.Text;
				
				if(strIRComp == "Enabled")
				{
					PFIR.Visible = true;
				}
				else
				{
					PFIR.Visible = false;
				}
			}
			if(strProperty == Strings.CurrentRange)
			{
				String CurrentRange = lb.Text;

				//If in auto range or PMC2000, PFIR is not a valid item
				if(CurrentRange == "Auto" 
					|| m_ParentDevice.PMC200)
				{
					// Unlike the constructor, only the label colour is greyed here; the value cell
					// keeps its colour.
					InstrumentProperties.Items[8].ForeColor = System.Drawing.Color.DimGray;
					InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";					
					PFIR.Visible = false;
				}
				else
				{
					InstrumentProperties.Items[8].ForeColor = System.Drawing.SystemColors.WindowText;
				}	
				
				// On a BRILAVEL4000, the 200mA, 2A and 20A ranges force Differential mode and grey
				// the row out. Other ranges only restore the normal colour and keep the current
				// mode.
				if(InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					if(CurrentRange == "200mA"
						|| CurrentRange == "2A"
						|| CurrentRange == "20A")
					{
						InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;                       
					}	
					else
					{
						InstrumentProperties.Items[2].ForeColor = System.Drawing.SystemColors.WindowText;
					}
				}
			}
			
			// A new voltage range or a new reference (the only list on the Potential row is
			// Versus) can change the allowed span, so the current potential is clamped again.
			if(strProperty == "Voltage Range" 
				|| strProperty == Strings.PotentialV)
			{				
				// Parsed in the current culture; this throws if the cell is not numeric.
				double dVolatgeValue = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				String strVersus = EndPointProperties.Items[0].SubItems[2].Text;
				
				if(strProperty == "Voltage Range")
				{
					// Stored through the base VoltageRange property before the clamp limits are
					// read.
					VoltageRange = lb.Text;
				}
				else
				{
					strVersus = lb.Text;
				}

				//This is best case scenario
				double dMaxVoltage = strVersus == "vs Ref"?MaxAppliedPotential:HighestRangeMaxAppliedPotential;
				double dMinVoltage = strVersus == "vs Ref"?MinAppliedPotential:HighestRangeMinAppliedPotential;
				
				if(dVolatgeValue > dMaxVoltage)
				{
					EndPointProperties.Items[0].SubItems[1].Text = dMaxVoltage.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
				if(dVolatgeValue < dMinVoltage)
				{
					EndPointProperties.Items[0].SubItems[1].Text = dMinVoltage.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
			}
		}
		/// <summary>
		/// Total Points is Duration divided by Time Per Point, rounded by Convert.ToInt32 to the
		/// nearest integer, with halves going to the even number. Examples: 10 / 1 = 10; 10 / 3 =
		/// 3.33 becomes 3; 10 / 4 = 2.5 becomes 2.
		/// </summary>
		private void MakeAnyCalculations()
		{
			Double timepoints = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			Double duration = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);

			ScanProperties.Items[2].SubItems[1].Text = System.Convert.ToInt32(duration/timepoints).ToString();
		}
		/// <summary>
		/// Returns false only for an out-of-range number. Text that does not parse, or any other
		/// exception, is caught and the result is true.
		/// </summary>
		protected override bool CheckLimits(System.Windows.Forms.ListViewItem lviSelectedItem,int iSelSubItemIndex,String strNewValue)
		{
			try
			{
                double dValue = System.Convert.ToDouble(strNewValue);
				if(lviSelectedItem.Text == Strings.PotentialV)
				{
					String strVersus = lviSelectedItem.SubItems[2].Text;
					//This is best case scenario
					double dMaxVoltage = strVersus == "vs Ref"?MaxAppliedPotential:HighestRangeMaxAppliedPotential;
					double dMinVoltage = strVersus == "vs Ref"?MinAppliedPotential:HighestRangeMinAppliedPotential;

					// Same reference-dependent span as ListBoxSelChange, checked before the value
					// is accepted.
					if(dValue > dMaxVoltage || dValue < dMinVoltage)
					{
						return false;
					}
				}

				if(lviSelectedItem.Text == Strings.TimePerPointS)
				{
					// Must be above zero, which also keeps the division in MakeAnyCalculations
					// away from zero for accepted values.
					if(dValue <= 0)
					{
						return false;
					}
				}

				if(lviSelectedItem.Text == Strings.DurationS)
				{
					// Durations below 0.1 s are rejected. Time Per Point only has to be above 0.
					if(dValue < .1)
					{
						return false;
					}
				}

				// Reached only when every check passed for this row.
				MakeAnyCalculations();
			}
			catch(Exception){}			

			return true;
		}

		/// <summary>
		/// Fills the drop-down list for a clicked cell. Tables are chosen by control Name, rows by
		/// lvi.Index, and Limits and PFIR columns by m_iSelSubItemIndex. Scan rows and Limits value
		/// cells get no entries, since they are typed.
		/// </summary>
		protected override void LoadListBox(System.Windows.Forms.ListView lv,System.Windows.Forms.ListViewItem lvi,System.Windows.Forms.ListBox lb)
		{
			if(lv.Name == "EndPointProperties")
			{				
				// The same three choices are added whichever column of the row was clicked.
				lb.Items.Add("vs Ref");
				lb.Items.Add("vs OC");
				lb.Items.Add("vs Previous");
			}
			else if(lv.Name == "ScanProperties")
			{	
			}
			else if(lv.Name == "InstrumentProperties")
			{								
				switch(lvi.Index)
				{
					case 0:
					{
						foreach(String  strCurrentRange in InstrumentLimts.CurrentRanges)
						{
							lb.Items.Add(strCurrentRange); 
						}
						break;
					}
					case 1:
					{
						foreach(String  strVoltageRange in InstrumentLimts.VoltageRanges)
						{
							lb.Items.Add(strVoltageRange); 
						}
						break;
					}
					case 2:
					{
						foreach(String  strElectrometerModes in InstrumentLimts.Electrometer)
						{
							lb.Items.Add(strElectrometerModes); 
						}
						break;
					}
					// The three filter rows share one choice list.
					case 3:
					case 4:
					case 5:
					{
						foreach(String  strFilters in InstrumentLimts.Filters)
						{
							lb.Items.Add(strFilters); 
						}
						break;
					}
					case 6:
					{
						foreach(String  strBandwidthLimits in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(strBandwidthLimits); 
						}
						break;
					}
						//PMC2000
					case 7:
					{
						foreach(String  strBandwidthLimits in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(strBandwidthLimits); 
						}
						break;
					}
					case 8:
					{
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");						
						break;
					}
				}
			}
			else if(lv.Name == "Limits")
			{				
				// Column 0 chooses the limited quantity and column 1 the direction; column 2 is
				// typed.
				switch(m_iSelSubItemIndex)
				{
					case  0:
					{
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
						lb.Items.Add("Charge(C)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("E2 Potential(V)");
						break;
					}
					case  1:
					{
						lb.Items.Add("<");
						lb.Items.Add(">");
						break;
					}
				}
			}
			else if(lv.Name == "PFIR")
			{
				if(lvi.Index == 1 && m_iSelSubItemIndex == 1)
				{
					lb.Items.Add("No");
					lb.Items.Add("Yes");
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
						
						// "Internal" is offered only when the instrument limits report internal
						// cell support.
						if(InstrumentLimts.IsInternalCellSupported)
						{
							lb.Items.Add("Internal");
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Also stored as the section's Name key and used as the first line of GetParameters.
		/// </summary>
		public override String ActionName { get {return "Recurrent Potential Pulses";}}
		/// <summary>
		/// Selects section "Action&lt;i&gt;". If selecting it throws, the section is added and
		/// selected. Name and ParentNode use literal keys, so they are written before the culture
		/// switch.
		/// </summary>
		public override void SaveToFile(int iIndex,PARFile2 PARFile)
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
			PARFile.SetKeyValue("Name",ActionName);
			PARFile.SetKeyValue("ParentNode",m_strParentNode);

			CultureInfo devCulture = PowerSTAT.Languages.Strings.Culture;
			// Same en-US switch as the constructor, so every Strings-based key here matches the
			// one read back.
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			// Numeric cells are saved in English format; the constructor converts them back for
			// display.
			PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Value,ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Versus,EndPointProperties.Items[0].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.TimePerPointS,ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.DurationS,ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.TotalPoints,ScanProperties.Items[2].SubItems[1].Text);						
			PARFile.SetKeyValue(Strings.CurrentRange,InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange",InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode,InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter,InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter,InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter,InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit,InstrumentProperties.Items[6].SubItems[1].Text);
			//PMC2000
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit,InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IRCompensation,InstrumentProperties.Items[8].SubItems[1].Text);						
			PARFile.SetKeyValue(Strings.LeaveCellON,CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse,CellProperties.Items[1].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.UserDefinedOhms,ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.UsePrevious,PFIR.Items[1].SubItems[1].Text);

			SaveCommonLimits(Limits,PARFile);			
			
			PowerSTAT.Languages.Strings.Culture = devCulture;
		}
		public override String GetParameters()
		{
			// Gives one line per EndPoint row as "  label = value reference", for example "
			// Potential (V) = 1 vs Ref"; the other tables are formatted by GetCommonParameters.
			String params1 = ActionName + ":\n";

			foreach(System.Windows.Forms.ListViewItem lvi in EndPointProperties.Items)
			{
				params1 += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
			}
			
			params1 += GetCommonParameters(ScanProperties);
			params1 += GetCommonParameters(InstrumentProperties);						
			params1 += GetCommonParameters(PFIR);						
			params1 += GetCommonParameters(CellProperties);
			params1 += GetCommonParameters(Limits);
			
			return params1;
		}
		/// <summary>
		/// Only Time Per Point and Duration refuse negative input; the potential and every other
		/// numeric cell may be negative.
		/// </summary>
		protected override bool CanBeNegative(System.Windows.Forms.ListViewItem lviSelectedItem,int iSelSubItemIndex)
		{					
			if(lviSelectedItem.Text == Strings.TimePerPointS || lviSelectedItem.Text == Strings.DurationS)
			{
				return false;
			}
			
			return true;
		}
		/// <summary>
		/// Row colours are reset first, then forced again by each rule below. A defined booster
		/// pins the first current range and Differential mode and greys both rows. A single
		/// electrometer mode then sets that mode, and this step runs after the booster rule.
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[2].ForeColor = System.Drawing.SystemColors.WindowText;	
			InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;	

			if(m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;			
			}			
			
			if(InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
			}

			if(InstrumentLimts.VoltageRanges == null) // explict way of knowing if voltage range is supported during action plotting or hardware initialization.
			{
				InstrumentProperties.Items[1].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
			else
			{
				InstrumentProperties.Items[1].ForeColor = System.Drawing.SystemColors.WindowText;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
			}
		}
		#endregion		
	}
}
