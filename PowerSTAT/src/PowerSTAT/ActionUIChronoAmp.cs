/*
 * Shows and edits the settings of one chronoamperometry step as six list views, fills them from a
 * PARFile2 section, writes them back to it, and turns them into a DCStatc script call. The
 * constructor reads each key while Strings is switched to en-US, converts numbers to the current
 * culture, and then applies greying and hiding rules that depend on the device. While a cell is
 * being edited, base-class code calls LoadListBox for choices, CheckLimits and
 * CheckLimitsOnEditLeave to validate, and ListBoxSelChange to update dependent rows.
 * MakeAnyCalculations keeps Total Points and the inherited TimePerPoint and TotalPoints in step.
 * Rows are addressed by fixed index, so the designer row order is shared by the constructor,
 * ActionScript, SaveToFile and LoadListBox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PowerSTAT.Languages;

namespace PowerSTAT
{
	public class ActionUIChronoAmp : PowerSTAT.ActionUI
	{
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Single row: potential value in sub-item 1 and its reference ("vs Ref", "vs OC", "vs
		/// Previous") in sub-item 2.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// Rows by index: 0 Current Range, 1 Voltage Range, 2 Electrometer Mode, 3 E Filter, 4 E2
		/// Filter, 5 I Filter, 6 Bandwidth Limit, 7 LCI Bandwidth Limit, 8 iR Compensation.
		/// </summary>
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Rows: 0 Time Per Point, 1 Duration, 2 Total Points; row 2 is computed by
		/// MakeAnyCalculations and drawn grey.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		/// <summary>
		/// Positive-feedback iR settings: row 0 resistance in ohms, row 1 Use Previous; visible
		/// only while iR Compensation reads "Enabled".
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Two limit rows, each holding a quantity, a direction ("&lt;" or "&gt;") and a threshold
		/// value.
		/// </summary>
		private System.Windows.Forms.ListView Limits;

		public ActionUIChronoAmp(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
			: base(_Device, limits, strParentNode, PARFile)
		{
			// LocalLanguageSupport relabels rows that InitializeComponent has created, so it must
			// run after it.
			InitializeComponent();
			LocalLanguageSupport();

			// Keys in the file are English names, so Strings is switched to en-US while keys are
			// built and put back once loading ends.
			System.Globalization.CultureInfo OldCulture = Strings.Culture;
			System.Globalization.CultureInfo NewCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			Strings.Culture = NewCulture;

			// Any exception inside this block stops loading at that key. The rows it has not
			// reached keep the defaults already in place, and the catch below lets construction go
			// on.
			try
			{
				// These are defaults for PMC200. The file's filter reads below are skipped for that
				// device, which offers only its default filter; its bandwidth limit is read from the file.
				if( m_ParentDevice.PMC200 )
				{
					InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
				}

				// The row 2 default is set before any read; if the Electrometer Mode key is
				// missing, the file read throws and this value stays.
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					// This is the BRILAVEL4000 default electrometer mode. The Electrometer Mode
					// read below overwrites it when the key loads.
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}

				// The value is rewritten in the file before row 6 is read below, so the list shows
				// "High Speed" instead of "1MHz".
				if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
				{
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
				}

				EndPointProperties.Items[0].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text =
					PARFile.GetKeyValue(Strings.PotentialV + "," + Strings.Versus);

				ScanProperties.Items[0].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.DurationS);
				ScanProperties.Items[2].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.TotalPoints);

				InstrumentProperties.Items[0].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.CurrentRange);
				// A missing VoltageRange key is tolerated on its own here, so the reads that
				// follow still run.
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text =
						PARFile.GetKeyValue("VoltageRange");
				}
				catch (Exception)
				{
				}
				InstrumentProperties.Items[2].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.ElectrometerMode);
				// Filter keys are read only for devices other than PMC200; that device keeps the
				// defaults set above.
				if( !m_ParentDevice.PMC200 )
				{
				InstrumentProperties.Items[3].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.EFilter);
				// As with VoltageRange, a failure reading E2 Filter is swallowed locally and
				// loading continues.
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text =
						PARFile.GetKeyValue(Strings.E2Filter);
				}
				catch (Exception)
				{
				}
				InstrumentProperties.Items[5].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.IFilter);
				}
				InstrumentProperties.Items[6].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.BandwidthLimit);
				InstrumentProperties.Items[8].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.IRCompensation);

				CellProperties.Items[0].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.CellToUse);

				PFIR.Items[0].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.UserDefinedOhms);
				PFIR.Items[1].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.UsePrevious);

				// The common limits and the LCI bandwidth are read last, so an earlier failure
				// leaves them at their designer defaults.
				LoadCommonLimits(Limits, PARFile);
				InstrumentProperties.Items[7].SubItems[1].Text =
					PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
			}
			catch (Exception)
			{
			}

			// This line is reached even after a failure, because the catch above takes every
			// Exception.
			Strings.Culture = OldCulture;

			// Convert NDS to Current Culture
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

			// Take care of PFIR configuration
			if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
			{
				PFIR.Visible = true;
			}

			if (InstrumentProperties.Items[0].SubItems[1].Text == "Auto" || this.m_ParentDevice.PMC200)
			{
				InstrumentProperties.Items[8].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else
			{
				InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
			}

            // Without 6-wire measurement, the E2 Filter row is drawn grey; its value is still
            // saved and sent in the script.
            if (!this.m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
            }

			ActionId = VersaStatCommonDefinitions.ACTIONID.CHRONOAMP;
			
			// These lists are handed to the base class through m_capabilities.
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(Limits);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(PFIR);

			TimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			TotalPoints = Convert.ToInt32(ScanProperties.Items[2].SubItems[1].Text);
		}



		/// <summary>
		/// Sets header and row captions from Strings. Row 1 of InstrumentProperties keeps its
		/// designer text "Voltage Range", which ListBoxSelChange compares against as a literal.
		/// </summary>
		private void LocalLanguageSupport()
		{

			Limits.Columns[0].Text = Strings.Limits;
			Limits.Columns[1].Text = Strings.Direction;
			Limits.Columns[2].Text = Strings.Value;

			EndPointProperties.Columns[0].Text = Strings.StepProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Items[0].Text = Strings.PotentialV;

			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.TimePerPointS;
			ScanProperties.Items[1].Text = Strings.DurationS;
			ScanProperties.Items[2].Text = Strings.TotalPoints;

			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = Strings.EFilter;
			InstrumentProperties.Items[4].Text = Strings.E2Filter;
			InstrumentProperties.Items[5].Text = Strings.IFilter;
			InstrumentProperties.Items[6].Text = Strings.BandwidthLimit;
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
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-generated teardown: components is released only on explicit disposal, then
			// the base class disposes its own resources.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Designer-built layout. Row order in each list is relied on by index throughout the
		/// class, and PFIR starts hidden. The Limits rows start at "None", "&lt;" and "0", and Time
		/// Per Point, Duration and Total Points start at 1, 10 and 10.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V)"),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																							  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new string[] {
																													   "Total Points",
																													   "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
																																							   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			this.Limits = new System.Windows.Forms.ListView();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.EndPointProperties = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.ScanProperties = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.PFIR = new System.Windows.Forms.ListView();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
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
			this.Limits.Location = new System.Drawing.Point(198, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(195, 68);
			this.Limits.TabIndex = 13;
			this.Limits.TabStop = false;
			this.Limits.UseCompatibleStateImageBehavior = false;
			this.Limits.View = System.Windows.Forms.View.Details;
			this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
			this.Limits.Click += new System.EventHandler(this.Limits_Click);
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Limits";
			this.columnHeader10.Width = 76;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 64;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 55;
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
			listViewItem4.Tag = "0~1~2";
			listViewItem4.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							   listViewItem4});
			this.EndPointProperties.LabelWrap = false;
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(192, 48);
			this.EndPointProperties.TabIndex = 14;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Step Properties";
			this.columnHeader1.Width = 87;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 43;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 63;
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
			listViewItem5.Tag = "0~2";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem9.Tag = "0~2";
			listViewItem9.UseItemStyleForSubItems = false;
			listViewItem11.Tag = "0~2";
			listViewItem11.UseItemStyleForSubItems = false;
			listViewItem14.Tag = "0~2";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem17.Tag = "0~2";
			listViewItem17.UseItemStyleForSubItems = false;
			listViewItem20.Tag = "0~2";
			listViewItem20.UseItemStyleForSubItems = false;
			listViewItem21.Tag = "0~2";
			listViewItem21.UseItemStyleForSubItems = false;
			listViewItem23.Tag = "0~2";
			listViewItem23.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								 listViewItem5,
																								 listViewItem7,
																								 listViewItem9,
																								 listViewItem11,
																								 listViewItem14,
																								 listViewItem17,
																								 listViewItem20,
																								 listViewItem21,
																								 listViewItem23});
			this.InstrumentProperties.Location = new System.Drawing.Point(198, 74);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(195, 185);
			this.InstrumentProperties.TabIndex = 16;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Instrument Properties";
			this.columnHeader8.Width = 116;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Value";
			this.columnHeader9.Width = 77;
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
			listViewItem13.Tag = "0~1";
			listViewItem13.UseItemStyleForSubItems = false;
			listViewItem16.Tag = "0~1";
			listViewItem16.UseItemStyleForSubItems = false;
			listViewItem18.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   listViewItem13,
																						   listViewItem16,
																						   listViewItem18});
			this.ScanProperties.Location = new System.Drawing.Point(0, 74);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 80);
			this.ScanProperties.TabIndex = 15;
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
			// CellProperties
			// 
			this.CellProperties.Alignment = System.Windows.Forms.ListViewAlignment.Default;
			this.CellProperties.AutoArrange = false;
			this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.columnHeader14,
																							  this.columnHeader16});
			this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CellProperties.FullRowSelect = true;
			this.CellProperties.GridLines = true;
			this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem25.Tag = "0~2";
			listViewItem25.UseItemStyleForSubItems = false;
			listViewItem27.Tag = "0~2";
			listViewItem27.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem25,
																							listViewItem27});
			this.CellProperties.LabelWrap = false;
			this.CellProperties.Location = new System.Drawing.Point(400, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 64);
			this.CellProperties.TabIndex = 18;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
			this.CellProperties.SelectedIndexChanged += new System.EventHandler(this.CellProperties_SelectedIndexChanged);
			this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
			this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 101;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 65;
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
			listViewItem29.Tag = "0~1";
			listViewItem29.UseItemStyleForSubItems = false;
			listViewItem31.Tag = "0~2";
			listViewItem31.UseItemStyleForSubItems = false;
			this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				 listViewItem29,
																				 listViewItem31});
			this.PFIR.Location = new System.Drawing.Point(400, 93);
			this.PFIR.MultiSelect = false;
			this.PFIR.Name = "PFIR";
			this.PFIR.Scrollable = false;
			this.PFIR.Size = new System.Drawing.Size(168, 63);
			this.PFIR.TabIndex = 20;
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
			this.columnHeader13.Width = 104;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 65;
			// 
			// ActionUIChronoAmp
			// 
			this.Controls.Add(this.PFIR);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Controls.Add(this.Limits);
			this.Name = "ActionUIChronoAmp";
			this.Load += new System.EventHandler(this.ActionUIChronoAmp_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Each list has this pair of handlers. MouseDown stores the press position in m_iX and
		/// m_iY, which are shared with the base class. WinForms raises Click after MouseDown, so
		/// the position is already stored when HandleClick runs.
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

		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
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

		private void PFIR_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}


		/// <summary>
		/// Fits each list to the bottom of its last row plus 5 pixels. InstrumentProperties is then
		/// placed under Limits, and ScanProperties and PFIR are moved to the same top edge, so
		/// sizing must come before positioning.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			Limits.Size = new System.Drawing.Size(Limits.Width, 
				Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
			// Both lists hold two rows, so the row index taken from the Limits count points at the
			// last CellProperties row.
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width,
				CellProperties.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);

			InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X,
				Limits.Bottom + 5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, 
				InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
			// EndPointProperties takes its height from CellProperties, which was just resized
			// above.
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width,
				CellProperties.Height);

			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X,
				InstrumentProperties.Location.Y);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width,
				ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);

			PFIR.Location = new System.Drawing.Point(PFIR.Location.X,
				InstrumentProperties.Location.Y);
			PFIR.Size = new System.Drawing.Size(PFIR.Width,
				PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 5);
		}

		#region implementations of the abstract class ActionUI
		public override int[] DefaultGraphTypeIndex()
		{
			return new int[] { 3 };
		}
		

		/// <summary>
		/// Builds a call whose arguments are read by position, so the order here is fixed. The
		/// potential is divided by AppliedVoltageScaleFactor and multiplied by
		/// VoltagePolarityMultiplier. For example, "0.5" with a factor of 1 and a multiplier of -1
		/// becomes -0.5. Numeric cells are changed back to English notation.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string strActionScript = "";
			
				strActionScript += "DCStatc("; //Function Name

				strActionScript += ConvertNDStoEnglishCulture(
					(Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) /
					InstrumentLimts.AppliedVoltageScaleFactor *
					InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strActionScript += EndPointProperties.Items[0].SubItems[2].Text + ",";
				strActionScript += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strActionScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				strActionScript += "4/4,";
				strActionScript += "PSTAT,";
				strActionScript += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strActionScript += Limits.Items[0].SubItems[1].Text + ",";
				strActionScript += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strActionScript += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strActionScript += Limits.Items[1].SubItems[1].Text + ",";
				strActionScript += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				strActionScript += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
				strActionScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				strActionScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strActionScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strActionScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strActionScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strActionScript += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
				strActionScript += PFIR.Items[1].SubItems[1].Text + ",";
				// Cell to Use (row 1) is written before Leave Cell ON (row 0), the reverse of the
				// row order.
				strActionScript += CellProperties.Items[1].SubItems[1].Text + ",";
				strActionScript += CellProperties.Items[0].SubItems[1].Text + ",";
				strActionScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strActionScript += InstrumentProperties.Items[7].SubItems[1].Text + ",";
				// Voltage Range is sent second to last, after this fixed 0 field, not next to the
				// current range.
				strActionScript += "0,";
				strActionScript += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				strActionScript += "Fast)"; //End of the function call

				return strActionScript;
			}
		}
		#endregion implementations of the abstract class ActionUI

		/// <summary>
		/// Runs after a list-box choice is applied. The iR Compensation check stands on its own,
		/// while Current Range and the potential checks are exclusive branches.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			if (strProperty == Strings.IRCompensation)
			{	// iR Compensation
				string listboxselectedString = lb.Text;
				if (listboxselectedString == "Enabled")
				{
					PFIR.Visible = true;
				} 
				else 
				{
					PFIR.Visible = false;
				}
			}

			if (strProperty == Strings.CurrentRange) 
			{
				// Current Range
				string strCurrentRange = lb.Text;
				// Any change of current range on a PMC200, or a choice of "Auto", sets iR
				// Compensation back to "Disabled" and hides PFIR.
				if (strCurrentRange == "Auto" || this.m_ParentDevice.PMC200 )
				{
					InstrumentProperties.Items[8].ForeColor = Color.DimGray;
					InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
					PFIR.Visible = false;
				} 
				else 
				{
					InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
				}

				// On BRILAVEL4000 the ranges 200mA, 2A and 20A force Differential mode and grey out
				// the row. Lower ranges only restore the colour and keep the current mode.
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					// The string compare is exact, so only these three labels force
					// "Differential"; any other range only restores the normal colour.
					if (strCurrentRange == "200mA" ||
						strCurrentRange == "2A"    ||
						strCurrentRange == "20A")
					{
						InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[2].ForeColor = Color.DimGray;
					}
					else
					{
						InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
					}
				}
			} 
			else if (strProperty == "Voltage Range" || strProperty == Strings.PotentialV)
			{
				// Checking if Potential value and vs parameters are within
				// the selected voltage range
				double dPotentialValue = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				string strPotentialVersus = EndPointProperties.Items[0].SubItems[2].Text;

				// For Voltage Range the new range goes into VoltageRange before the limits are
				// read below. For the potential row, the list box holds the new reference choice.
				if (strProperty == "Voltage Range")
				{
					VoltageRange = lb.Text;
				}
				else
				{
					strPotentialVersus = lb.Text;
				}

				// "vs Ref" uses the limits of the current range. Any other reference uses the
				// highest range's limits. For example, 12 vs OC with a highest-range maximum of 10
				// is reset to "10".
				double dMaxAppliedPotential = (strPotentialVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double dMinAppliedPotential = (strPotentialVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

				if (dPotentialValue > dMaxAppliedPotential) 
				{
					EndPointProperties.Items[0].SubItems[1].Text = 
						dMaxAppliedPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
				if (dPotentialValue < dMinAppliedPotential) 
				{
					EndPointProperties.Items[0].SubItems[1].Text = 
						dMinAppliedPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}

			}
		}

		/// <summary>
		/// Turning advanced mode off hides every list except the step and scan lists. Turning it on
		/// shows PFIR again only when iR Compensation reads "Enabled".
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if (bEnable == true)
			{
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				CellProperties.Visible = true;
				 
				if (InstrumentProperties.Items[8].SubItems[1].Text  == "Enabled")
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
		/// Total Points is duration divided by time per point, rounded by Convert.ToInt32 to the
		/// nearest integer, with ties going to even. So 10 / 3 gives 3, and 5 / 2 = 2.5 gives 2. A
		/// zero time per point leaves everything unchanged and raises no event.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			if (dTimePerPoint != 0) 
			{
				// Calclating Scan properties
				int iPoints = Convert.ToInt32(dDuration / dTimePerPoint);
                ScanProperties.Items[2].SubItems[1].Text = iPoints.ToString();

				TimePerPoint = dTimePerPoint;
				TotalPoints = iPoints;

				RaisePointsAndTimePerPointUpdatedEvent();
			}
		}

		/// <summary>
		/// Keeps Time Per Point at or above MinStepWidth and Duration at or above Time Per Point.
		/// For example, with a minimum of 0.001, entering 0.0001 gives 0.001, and a shorter
		/// Duration is raised to match.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dNewValue = Convert.ToDouble(strNewValue);

			if (lviSelectedItem.Text == Strings.TimePerPointS)
			{
				if (dNewValue < InstrumentLimts.MinStepWidth)
				{
					dNewValue = InstrumentLimts.MinStepWidth;
					// Formatting with up to nine decimals avoids exponent notation for very small
					// step widths.
					ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
				}

				double dDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				if (dDuration < dNewValue)
				{
					ScanProperties.Items[1].SubItems[1].Text = dNewValue.ToString();
				}
			}
			else if (lviSelectedItem.Text == Strings.DurationS) 
			{
				double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				if (dNewValue < dTimePerPoint)
				{
					ScanProperties.Items[1].SubItems[1].Text = dTimePerPoint.ToString();
				}
			}
		}

		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dNewValue = Convert.ToDouble(strNewValue);

				// Checking Potential value and vs parameters
				if (lviSelectedItem.Text == Strings.PotentialV) 
				{
					string strPotentialVersus = lviSelectedItem.SubItems[2].Text;

					double dMaxAppliedPotential = (strPotentialVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
					double dMinAppliedPotential = (strPotentialVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

					if ((dNewValue > dMaxAppliedPotential) ||
						(dNewValue < dMinAppliedPotential))
					{
						return false;
					}
				}

				if (lviSelectedItem.Text == Strings.TimePerPointS) 
				{
					if (dNewValue < 0) 
					{
						return false;
					}
				}

				if (lviSelectedItem.Text == Strings.DurationS) 
				{
					if (dNewValue < 0) 
					{
						return false;
					}
				}
				// Runs only after every check has passed, so Total Points is updated only when no
				// false was returned.
				MakeAnyCalculations();
			}
			catch (Exception) 
			{
			}
			return true;
		}

		/// <summary>
		/// Fills the drop-down for the clicked cell, chosen by list name plus row index or
		/// m_iSelSubItemIndex. Scan cells, the Limits value and the PFIR ohms get no choices, so
		/// they are typed directly.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if (lv.Name == "EndPointProperties")
			{
				if (m_iSelSubItemIndex == 2) 
				{ 
					lb.Items.Add("vs Ref");
					lb.Items.Add("vs OC");
					lb.Items.Add("vs Previous");
				}
				else 
				{
					lb.Items.Add("True");
					lb.Items.Add("False");
				}
			}
			else if (lv.Name == "ScanProperties")
			{
			}
			else if (lv.Name == "InstrumentProperties")
			{
				switch (lvi.Index)
				{
					case 0:
						foreach (string strRange in InstrumentLimts.CurrentRanges)
							lb.Items.Add(strRange);
						break;

					case 1:
						foreach (string strRange in InstrumentLimts.VoltageRanges)
							lb.Items.Add(strRange);
						break;

					case 2:
						foreach (string strRange in InstrumentLimts.Electrometer)
							lb.Items.Add(strRange);
						break;

					// All three filter rows offer the same Filters list from the instrument
					// limits.
					case 3:
					case 4:
					case 5:
						foreach (string strRange in InstrumentLimts.Filters)
							lb.Items.Add(strRange);
						break;

					case 6:
						foreach (string strRange in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(strRange);
						break;

					case 7:
						foreach (string strRange in InstrumentLimts.LCIBandwidthLimits)
							lb.Items.Add(strRange);
						break;

					case 8:
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
					default:
						break;
				}
			}
			else if (lv.Name == "Limits")
			{
				switch (m_iSelSubItemIndex)
				{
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
					default:
						break;
				}
			}
			else if (lv.Name == "PFIR")
			{
				if (lvi.Index == 1 && m_iSelSubItemIndex == 1)
				{
					lb.Items.Add("No");
					lb.Items.Add("Yes");
				}
			}
			else if (lv.Name == "CellProperties")
			{
				switch (lvi.Index)
				{
					case 0:
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1:
						lb.Items.Add("External");
						// "Internal" is offered only when the instrument supports an internal
						// cell.
						if (InstrumentLimts.IsInternalCellSupported)
						{
							lb.Items.Add("Internal");
						}
						break;
					default:
						break;
				}
			}
		}

		public override string ActionName
		{
			get
			{
				return "Chronoamperometry";

			}
		}

		/// <summary>
		/// The panel is editable only when no acquisition is running and Administration allows
		/// property changes.
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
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
		/// Writes every row under its English key in the currently selected section, using the same
		/// keys the constructor reads. Numbers are changed to English notation so the file does not
		/// depend on the user's culture.
		/// </summary>
		private void SaveToFile(PARFile2 PARFile)
		{
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			PARFile.SetKeyValue("Segments", "1");

			System.Globalization.CultureInfo OldCulture = Strings.Culture;
			System.Globalization.CultureInfo NewCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			Strings.Culture = NewCulture;

			PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Value,
				ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.PotentialV + "," + Strings.Versus,
				EndPointProperties.Items[0].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.TimePerPointS,
				ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.DurationS,
				ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.TotalPoints,
				ScanProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CurrentRange,
				InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange",
				InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode,
				InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter,
				InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter,
				InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter,
				InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit,
				InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit,
				InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IRCompensation,
				InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LeaveCellON,
				CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse,
				CellProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.UserDefinedOhms,
				ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.UsePrevious,
				PFIR.Items[1].SubItems[1].Text);
			SaveCommonLimits(Limits, PARFile);

			Strings.Culture = OldCulture;
		}

		/// <summary>
		/// Selecting a section that does not exist throws. In that case the section is added first
		/// and then selected, and the settings are written into it.
		/// </summary>
		public override void SaveToFile(string tag, PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag = tag;
			}
			catch (Exception)
			{
				PARFile.Add(tag);
				PARFile.Tag = tag;
			}
			SaveToFile(PARFile);
		}

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// The section name is "Action" plus the index, for example "Action3" for index 3.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch (Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			SaveToFile(PARFile);
		}

		/// <summary>
		/// Builds a readable summary. The step row appears as, for example, "  Potential (V) = 1 vs
		/// Ref", and the other lists are formatted by GetCommonParameters.
		/// </summary>
		public override string GetParameters()
		{
			string strParameters = ActionName + ":\n";
			foreach (ListViewItem lvi in EndPointProperties.Items)
			{
				strParameters += "  " + lvi.SubItems[0].Text + 
					" = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text +"\n";
			}

			strParameters += GetCommonParameters(ScanProperties);
			strParameters += GetCommonParameters(InstrumentProperties);
			strParameters += GetCommonParameters(PFIR);
			strParameters += GetCommonParameters(CellProperties);
			strParameters += GetCommonParameters(Limits);

			return strParameters;
		}

		/// <summary>
		/// Only Time Per Point and Duration refuse a minus sign; every other numeric cell may be
		/// negative.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if (lviSelectedItem.Text == Strings.TimePerPointS ||
				lviSelectedItem.Text == Strings.DurationS)
			{
				return false;
			}
			return true;
		}

		protected override void Edit_Leave(object sender, EventArgs e)
		{
			base.Edit_Leave(sender, e);
		}

		/// <summary>
		/// Each call first resets the current-range and electrometer rows to normal colour, then
		/// greys them again where they are fixed. A booster pins the first current range and
		/// "Differential"; a single electrometer option is forced and greyed.
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;

			if( m_ParentDevice.DefinedBoosterInfo != null )
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;

				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			if (InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			// With no voltage ranges defined, the Voltage Range row is greyed but its text is
			// kept.
			if (InstrumentLimts.VoltageRanges == null)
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

		/// <summary>
		/// Duration is time per point times the point count, for example 0.5 × 20 = 10.
		/// MakeAnyCalculations then divides it back to give 20 points and raises the update event.
		/// </summary>
		public override void SetParameters(double dTimePerPoint, int iTotalPoints, int iCycles)
		{
			ScanProperties.Items[0].SubItems[1].Text = dTimePerPoint.ToString("0.#########", System.Globalization.CultureInfo.CurrentCulture);
			ScanProperties.Items[1].SubItems[1].Text = (dTimePerPoint * iTotalPoints).ToString("0.#########", System.Globalization.CultureInfo.CurrentCulture);
			MakeAnyCalculations();
		}

		private void CellProperties_SelectedIndexChanged(object sender, EventArgs e)
		{
		
		}

		private void ActionUIChronoAmp_Load(object sender, EventArgs e)
		{
		
		}

	}
}
