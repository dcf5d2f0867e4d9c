/*
 * Provides the editing panel for a chronocoulometry action, built from six ListViews that hold the
 * step, scan, limit, cell, instrument and iR-compensation settings. The constructor fills these
 * lists from the current section of a PAR file, and SaveToFile writes the same keys back. Both
 * switch the resource culture to en-US while they work, so the key names match in any UI language.
 * Click and MouseDown handlers record the press position and pass the click to the base
 * HandleClick. The base then calls back into LoadListBox, ListBoxSelChange, CheckLimits and
 * CheckLimitsOnEditLeave to offer choices and clamp values. ActionScript turns the list texts into
 * one or two DCStatc commands and records how many in iScriptParts, which
 * GetNumberOfInternalScriptParts reports only after ActionScript has run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for Chronocoulometry.
	/// </summary>
	public class ActionUIChronoCoulometry : ActionUI
	{
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Has a single row for the step potential; its columns are value (1), versus reference (2)
		/// and pre-elect time (3), and the code reads them by those fixed indexes.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ListView Limits;

		/// <summary>
		/// Holds the count of DCStatc commands from the most recent ActionScript read: 1 without a
		/// pre-elect step, 2 with one.
		/// </summary>
		private int iScriptParts = 0;

		public ActionUIChronoCoulometry(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile): base(_Device, limits, strParentNode, PARFile)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			LocalLanguageSupport();

			//Determine the culture before file processing
			CultureInfo CultureInfoOrg = PowerSTAT.Languages.Strings.Culture;
			// With the resource culture set to en-US, every key built from Strings resolves to its
			// English text, which is the form the file is read and written in.
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// The empty catch at the end means one failed read leaves every later row at its
			// designer or PMC200 default, while rows already filled keep their file values.
			try 
			{
				// On a PMC200, the filter and bandwidth rows start at the limits' defaults. The file's
				// filter reads below are skipped for that device, which offers only its default filter;
				// the bandwidth value read from the file replaces its default.
				if (m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
				}
				// This sets only a starting value; the electrometer read from the file a few lines
				// below replaces it whenever that read succeeds.
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}
				// The stored "1MHz" bandwidth is rewritten as "High Speed" in the file itself,
				// before the bandwidth row is read, so the list shows the renamed value.
				if (limits.Name.Contains("BRILAVEL4000") && (PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit) == "1MHz"))
				{
					PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, "High Speed");
				}
				foreach (ListViewItem lvi in EndPointProperties.Items)
				{
					try 
					{
						// A failure on any of these three keys is caught per row, so the scan and
						// instrument reads still run.
						lvi.SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PotentialV + "," + PowerSTAT.Languages.Strings.Value);
						lvi.SubItems[2].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PotentialV + "," + PowerSTAT.Languages.Strings.Versus);
						lvi.SubItems[3].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PotentialV + "," + PowerSTAT.Languages.Strings.PreElectS);
					}
					catch (Exception) {}
				}
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.DurationS);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TotalPoints);
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CurrentRange);
				try
				{
					// Voltage range has its own catch, so a missing key leaves "+/-6V" in place
					// and lets the electrometer and filter reads continue.
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch (Exception) {}
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);
				if (!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EFilter);
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.E2Filter);
				}
				catch (Exception) {} 
				InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IFilter);
				}
				// Bandwidth is read for every device, so on a PMC200 a file value replaces the
				// default set above.
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IRCompensation);
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);
				PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.UserDefinedOhms);
				PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.UsePrevious);

				// LoadCommonLimits comes before the LCI bandwidth read, so if it throws, the LCI
				// row keeps its "Auto" default.
				LoadCommonLimits(Limits, PARFile);
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);

			}
			catch (Exception) {}
			// Restoring the culture here runs on both success and failure, because the catch above
			// swallows every exception.
			PowerSTAT.Languages.Strings.Culture = CultureInfoOrg;

			// Convert to Current Culture
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[0].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[3].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

			//Initialize appropriate variables
			if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
				PFIR.Visible = true;

			// if the cell range is auto, disable IR Compensation
			if (InstrumentProperties.Items[0].SubItems[1].Text == "Auto" || m_ParentDevice.PMC200)
			{
				// An "Auto" current range or a PMC200 forces iR compensation to "Disabled" and
				// greys the row, overriding the file value.
				InstrumentProperties.Items[8].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else
				InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
			// Without 6-wire measurement the E2 filter row is only greyed; it still holds and
			// saves its value.
			if (!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
			}

			ActionId = VersaStatCommonDefinitions.ACTIONID.CHRONOCOULOMETRY;

			// Registers all six lists with the base class, in this order.
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(Limits);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(PFIR);
		}

		/// <summary>
		/// Replaces the designer's English headers and row names with the current-language strings.
		/// It runs before the file is read, so matching by row text (as in CheckLimits) uses the
		/// localized names.
		/// </summary>
		private void LocalLanguageSupport()
		{
			Limits.Columns[0].Text = PowerSTAT.Languages.Strings.Limits;
			Limits.Columns[1].Text = PowerSTAT.Languages.Strings.Direction;
			Limits.Columns[2].Text = PowerSTAT.Languages.Strings.Value;
			EndPointProperties.Columns[0].Text = PowerSTAT.Languages.Strings.StepProperties;
			EndPointProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			EndPointProperties.Columns[2].Text = PowerSTAT.Languages.Strings.Versus;
			EndPointProperties.Columns[3].Text = PowerSTAT.Languages.Strings.PreElectS;
			EndPointProperties.Items[0].Text = PowerSTAT.Languages.Strings.PotentialV;
			ScanProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ScanProperties;
			ScanProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			ScanProperties.Items[0].Text = PowerSTAT.Languages.Strings.TimePerPointS;
			ScanProperties.Items[1].Text = PowerSTAT.Languages.Strings.DurationS;
			ScanProperties.Items[2].Text = PowerSTAT.Languages.Strings.TotalPoints;
			InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			InstrumentProperties.Items[0].Text = PowerSTAT.Languages.Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.EFilter;
			InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.E2Filter;
			InstrumentProperties.Items[5].Text = PowerSTAT.Languages.Strings.IFilter;
			InstrumentProperties.Items[6].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[7].Text = PowerSTAT.Languages.Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[8].Text = PowerSTAT.Languages.Strings.IRCompensation;         
			CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.LeaveCellON;
			CellProperties.Items[1].Text = PowerSTAT.Languages.Strings.CellToUse;
			PFIR.Columns[0].Text = PowerSTAT.Languages.Strings.Compensation;
			PFIR.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			PFIR.Items[0].Text = PowerSTAT.Languages.Strings.UserDefinedOhms;
			PFIR.Items[1].Text = PowerSTAT.Languages.Strings.UsePrevious;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the ListViews belong to Controls and
			// are left to the base Dispose.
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
			ListViewItem listViewItem9 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								 new ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																								 new ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																								 new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem10 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																								  new ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																								  new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem13 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Potential (V)"),
																								  new ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																								  new ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																								  new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem36 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Current Range"),
																								  new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem37 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Voltage Range"),
																								  new ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem38 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																								  new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem39 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "E Filter"),
																								  new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem40 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "E2 Filter"),
																								  new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem41 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "I Filter"),
																								  new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem42 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																								  new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem43 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																								  new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem44 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																								  new ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem14 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
																								  new ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem15 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Duration (s)"),
																								  new ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem16 = new ListViewItem(new string[] {
																			"Total Points",
																			"10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			ListViewItem listViewItem55 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																								  new ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem56 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Cell to Use"),
																								  new ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem57 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
																								  new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			ListViewItem listViewItem58 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
																								  new ListViewItem.ListViewSubItem(null, "Use Previous"),
																								  new ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			this.Limits = new ListView();
			this.columnHeader10 = new ColumnHeader();
			this.columnHeader11 = new ColumnHeader();
			this.columnHeader12 = new ColumnHeader();
			this.EndPointProperties = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.columnHeader3 = new ColumnHeader();
			this.columnHeader4 = new ColumnHeader();
			this.InstrumentProperties = new ListView();
			this.columnHeader8 = new ColumnHeader();
			this.columnHeader9 = new ColumnHeader();
			this.ScanProperties = new ListView();
			this.columnHeader6 = new ColumnHeader();
			this.columnHeader7 = new ColumnHeader();
			this.CellProperties = new ListView();
			this.columnHeader14 = new ColumnHeader();
			this.columnHeader16 = new ColumnHeader();
			this.PFIR = new ListView();
			this.columnHeader13 = new ColumnHeader();
			this.columnHeader15 = new ColumnHeader();
			this.SuspendLayout();
			// 
			// Limits
			// 
			this.Limits.AutoArrange = false;
			this.Limits.Columns.AddRange(new ColumnHeader[] {
																this.columnHeader10,
																this.columnHeader11,
																this.columnHeader12});
			this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Limits.FullRowSelect = true;
			this.Limits.GridLines = true;
			this.Limits.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listViewItem9.Tag = "2~2~1";
			listViewItem9.UseItemStyleForSubItems = false;
			listViewItem10.Tag = "2~2~1";
			listViewItem10.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new ListViewItem[] {
															  listViewItem9,
															  listViewItem10});
			this.Limits.Location = new System.Drawing.Point(269, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(158, 65);
			this.Limits.TabIndex = 13;
			this.Limits.TabStop = false;
			this.Limits.UseCompatibleStateImageBehavior = false;
			this.Limits.View = View.Details;
			this.Limits.MouseDown += new MouseEventHandler(Limits_MouseDown);
			this.Limits.Click += new EventHandler(Limits_Click);
			// 
			// columnHeader10
			// 
			this.columnHeader10.Text = "Limits";
			this.columnHeader10.Width = 57;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 57;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 43;
			// 
			// EndPointProperties
			// 
			this.EndPointProperties.AutoArrange = false;
			this.EndPointProperties.Columns.AddRange(new ColumnHeader[] {
																			this.columnHeader1,
																			this.columnHeader2,
																			this.columnHeader3,
																			this.columnHeader4});
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = ImeMode.NoControl;
			listViewItem13.Tag = "0~1~2~1";
			listViewItem13.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new ListViewItem[] {
																		  listViewItem13});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(263, 48);
			this.EndPointProperties.TabIndex = 14;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = View.Details;
			this.EndPointProperties.MouseDown += new MouseEventHandler(EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new EventHandler(EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Step Properties";
			this.columnHeader1.Width = 84;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 49;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Pre-Elect (s)";
			this.columnHeader4.Width = 72;
			// 
			// InstrumentProperties
			// 
			this.InstrumentProperties.AutoArrange = false;
			this.InstrumentProperties.Columns.AddRange(new ColumnHeader[] {
																			  this.columnHeader8,
																			  this.columnHeader9});
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.InstrumentProperties.FullRowSelect = true;
			this.InstrumentProperties.GridLines = true;
			this.InstrumentProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.InstrumentProperties.ImeMode = ImeMode.NoControl;
			listViewItem36.Tag = "0~2";
			listViewItem36.UseItemStyleForSubItems = false;
			listViewItem37.Tag = "0~2";
			listViewItem37.UseItemStyleForSubItems = false;
			listViewItem38.Tag = "0~2";
			listViewItem38.UseItemStyleForSubItems = false;
			listViewItem39.Tag = "0~2";
			listViewItem39.UseItemStyleForSubItems = false;
			listViewItem40.Tag = "0~2";
			listViewItem40.UseItemStyleForSubItems = false;
			listViewItem41.Tag = "0~2";
			listViewItem41.UseItemStyleForSubItems = false;
			listViewItem42.Tag = "0~2";
			listViewItem42.UseItemStyleForSubItems = false;
			listViewItem43.Tag = "0~2";
			listViewItem43.UseItemStyleForSubItems = false;
			listViewItem44.Tag = "0~2";
			listViewItem44.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new ListViewItem[] {
																			listViewItem36,
																			listViewItem37,
																			listViewItem38,
																			listViewItem39,
																			listViewItem40,
																			listViewItem41,
																			listViewItem42,
																			listViewItem43,
																			listViewItem44});
			this.InstrumentProperties.Location = new System.Drawing.Point(199, 74);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(192, 185);
			this.InstrumentProperties.TabIndex = 16;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = View.Details;
			this.InstrumentProperties.MouseDown += new MouseEventHandler(InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new EventHandler(InstrumentProperties_Click);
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
			// ScanProperties
			// 
			this.ScanProperties.AutoArrange = false;
			this.ScanProperties.Columns.AddRange(new ColumnHeader[] {
																		this.columnHeader6,
																		this.columnHeader7});
			this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ScanProperties.FullRowSelect = true;
			this.ScanProperties.GridLines = true;
			this.ScanProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.ScanProperties.ImeMode = ImeMode.NoControl;
			listViewItem14.Tag = "0~1";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~1";
			listViewItem15.UseItemStyleForSubItems = false;
			listViewItem16.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new ListViewItem[] {
																	  listViewItem14,
																	  listViewItem15,
																	  listViewItem16});
			this.ScanProperties.Location = new System.Drawing.Point(0, 74);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 80);
			this.ScanProperties.TabIndex = 15;
			this.ScanProperties.TabStop = false;
			this.ScanProperties.UseCompatibleStateImageBehavior = false;
			this.ScanProperties.View = View.Details;
			this.ScanProperties.MouseDown += new MouseEventHandler(ScanProperties_MouseDown);
			this.ScanProperties.Click += new EventHandler(ScanProperties_Click);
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
			this.CellProperties.AutoArrange = false;
			this.CellProperties.Columns.AddRange(new ColumnHeader[] {
																		this.columnHeader14,
																		this.columnHeader16});
			this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CellProperties.FullRowSelect = true;
			this.CellProperties.GridLines = true;
			this.CellProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listViewItem55.Tag = "0~2";
			listViewItem55.UseItemStyleForSubItems = false;
			listViewItem56.Tag = "0~2";
			listViewItem56.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new ListViewItem[] {
																	  listViewItem55,
																	  listViewItem56});
			this.CellProperties.Location = new System.Drawing.Point(433, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(134, 64);
			this.CellProperties.TabIndex = 18;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = View.Details;
			this.CellProperties.MouseDown += new MouseEventHandler(CellProperties_MouseDown);
			this.CellProperties.Click += new EventHandler(CellProperties_Click);
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 79;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 53;
			// 
			// PFIR
			// 
			this.PFIR.AutoArrange = false;
			this.PFIR.Columns.AddRange(new ColumnHeader[] {
															  this.columnHeader13,
															  this.columnHeader15});
			this.PFIR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.PFIR.FullRowSelect = true;
			this.PFIR.GridLines = true;
			this.PFIR.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			listViewItem57.Tag = "0~1";
			listViewItem57.UseItemStyleForSubItems = false;
			listViewItem58.Tag = "0~2";
			listViewItem58.UseItemStyleForSubItems = false;
			this.PFIR.Items.AddRange(new ListViewItem[] {
															listViewItem57,
															listViewItem58});
			this.PFIR.Location = new System.Drawing.Point(399, 113);
			this.PFIR.MultiSelect = false;
			this.PFIR.Name = "PFIR";
			this.PFIR.Scrollable = false;
			this.PFIR.Size = new System.Drawing.Size(168, 64);
			this.PFIR.TabIndex = 20;
			this.PFIR.TabStop = false;
			this.PFIR.UseCompatibleStateImageBehavior = false;
			this.PFIR.View = View.Details;
			this.PFIR.Visible = false;
			this.PFIR.MouseDown += new MouseEventHandler(PFIR_MouseDown);
			this.PFIR.Click += new EventHandler(PFIR_Click);
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "Compensation";
			this.columnHeader13.Width = 105;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 65;
			// 
			// ActionUIChronoCoulometry
			// 
			this.Controls.Add(this.PFIR);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Controls.Add(this.Limits);
			this.Name = "ActionUIChronoCoulometry";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Click is forwarded to the base HandleClick. Because MouseDown fires before Click, the
		/// press position is already stored by the time this runs.
		/// </summary>
		private void EndPointProperties_Click(object sender, EventArgs e)
		{
			HandleClick(sender, e);	
		}

		/// <summary>
		/// Stores the press coordinates relative to the list. Every list's MouseDown writes the
		/// same two fields, so they always describe the most recent press.
		/// </summary>
		private void EndPointProperties_MouseDown(object sender, MouseEventArgs e)
		{
			// Save Off Mouse Location
			m_iX = e.X;
			m_iY = e.Y;
		}

		/// <summary>
		/// Forwards the click to the base HandleClick, as for every other list.
		/// </summary>
		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);	
		}

		/// <summary>
		/// Stores the press coordinates for the following Click.
		/// </summary>
		private void CellProperties_MouseDown(object sender, MouseEventArgs e)
		{
			// Save Off Mouse Location
			m_iX = e.X;
			m_iY = e.Y;		
		}

		/// <summary>
		/// Forwards the click to the base HandleClick.
		/// </summary>
		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);	
		}

		/// <summary>
		/// Stores the press coordinates for the following Click.
		/// </summary>
		private void ScanProperties_MouseDown(object sender, MouseEventArgs e)
		{
			// Save Off Mouse Location
			m_iX = e.X;
			m_iY = e.Y;		
		}

		/// <summary>
		/// Forwards the click to the base HandleClick.
		/// </summary>
		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);	
		}

		/// <summary>
		/// Stores the press coordinates for the following Click.
		/// </summary>
		private void InstrumentProperties_MouseDown(object sender, MouseEventArgs e)
		{
			// Save Off Mouse Location
			m_iX = e.X;
			m_iY = e.Y;		
		}

		/// <summary>
		/// Forwards the click to the base HandleClick.
		/// </summary>
		private void Limits_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);	
		}

		/// <summary>
		/// Stores the press coordinates for the following Click.
		/// </summary>
		private void Limits_MouseDown(object sender, MouseEventArgs e)
		{
			// Save Off Mouse Location
			m_iX = e.X;
			m_iY = e.Y;		
		}

		/// <summary>
		/// Forwards the click to the base HandleClick.
		/// </summary>
		private void PFIR_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);	
		}

		/// <summary>
		/// Stores the press coordinates for the following Click.
		/// </summary>
		private void PFIR_MouseDown(object sender, MouseEventArgs e)
		{
			// Save Off Mouse Location
			m_iX = e.X;
			m_iY = e.Y;		
		}

		#region Helper Functions

		/// <summary>
		/// Autofit the height of the child windows
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			// Autofit the limits window now that we have had the full information to process
			Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom + 5);
			// The cell list gets the same last-row-plus-5 height rule as the limits list.
			CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[Limits.Items.Count-1].Bounds.Bottom + 5);
			// Instrument properties move to 5 pixels below the resized limits list, so the limits
			// list must be sized first. The scan and PFIR lists then align to this new top.
			InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
			InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom + 5);
			// The step list is given the cell list's height, so the two lists in the top row
			// match.
			EndPointProperties.Size = new Size(EndPointProperties.Width,  CellProperties.Height);
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, InstrumentProperties.Location.Y);
			ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom + 5);
			PFIR.Location = new System.Drawing.Point(PFIR.Location.X, InstrumentProperties.Location.Y);
			PFIR.Size = new Size(PFIR.Width, PFIR.Items[PFIR.Items.Count-1].Bounds.Bottom + 5);
		}

		/// <summary>
		/// Returns a single default graph index; callers receive a one-element array.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			int[] iReturnArray = {4};  //(T vs I)
			return iReturnArray;
		}

		public override string ActionScript
		{
			// Builds the script on each read and resets iScriptParts, so the part count matches
			// only the last string built. For example, pre-elect "5" gives two DCStatc commands
			// and a count of 2; pre-elect "0" gives one and a count of 1.
			get 
			{
				string strVal = "";
				iScriptParts = 0;

				// if there is a look back step generate the appropriate DCStatc
				if (EndPointProperties.Items[0].SubItems[3].Text != "0")
				{
					strVal += "DCStatc(";
					iScriptParts++;

					// The potential is divided by the applied-voltage scale factor and multiplied
					// by the polarity, then put in English number form. For example, 0.5 with
					// factor 2 and polarity -1 gives -0.25.
					strVal += ConvertNDStoEnglishCulture((System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strVal += EndPointProperties.Items[0].SubItems[2].Text + ",";
					// The pre-elect step uses a fixed 0.1 time per point, with the pre-elect time
					// as its duration.
					strVal += ".1,";
					strVal += ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[3].Text) + ",";
					// Each command carries its own tag, CC1 for the pre-elect step and CC2 for the
					// main step.
					strVal += "CC1,";
					strVal += "PSTAT,";
					strVal += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
					strVal += Limits.Items[0].SubItems[1].Text + ",";
					strVal += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
					strVal += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
					strVal += Limits.Items[1].SubItems[1].Text + ",";
					strVal += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
					// Fields after the limits follow a fixed positional order shared by both
					// commands. Only the time fields, the tag and the leave-cell-on field (forced
					// "YES" here) differ.
					strVal += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
					strVal += InstrumentProperties.Items[2].SubItems[1].Text + ",";
					strVal += InstrumentProperties.Items[3].SubItems[1].Text + ",";
					strVal += InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strVal += InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strVal += InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strVal += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strVal += PFIR.Items[1].SubItems[1].Text + ",";
					strVal += CellProperties.Items[1].SubItems[1].Text + ",";
					// The pre-elect step always leaves the cell on, so the main step starts
					// without switching the cell off in between.
					strVal += "YES,";
					strVal += InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strVal += InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strVal += "0,";
					strVal += InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strVal += "Fast)";
				}

				// The main step always runs, with the same potential and versus as the pre-elect
				// step but the user's time per point and duration.
				strVal += "DCStatc(";
				iScriptParts++;

				strVal += ConvertNDStoEnglishCulture((System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strVal += EndPointProperties.Items[0].SubItems[2].Text + ",";
				strVal += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strVal += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				strVal += "CC2,";
				strVal += "PSTAT,";
				strVal += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strVal += Limits.Items[0].SubItems[1].Text + ",";
				strVal += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strVal += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strVal += Limits.Items[1].SubItems[1].Text + ",";
				strVal += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				strVal += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
				strVal += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				strVal += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strVal += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strVal += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strVal += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strVal += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
				strVal += PFIR.Items[1].SubItems[1].Text + ",";
				strVal += CellProperties.Items[1].SubItems[1].Text + ",";
				// Only the main step uses the user's Leave Cell ON choice.
				strVal += CellProperties.Items[0].SubItems[1].Text + ",";
				strVal += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strVal += InstrumentProperties.Items[7].SubItems[1].Text + ",";
				strVal += "0,";
				strVal += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				strVal += "Fast)";

				return(strVal); 
			}
		}

		/// <summary>
		/// Reports the count stored by the most recent ActionScript read, so it is accurate only
		/// after ActionScript has been read.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return(iScriptParts);
		}

		/// <summary>
		/// Handle the generic list box prefill if any dependencies
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			// Enabling or disabling iR compensation shows or hides the compensation list right
			// away.
			if (strProperty == PowerSTAT.Languages.Strings.IRCompensation)
			{
				string strVal = lb.Text;
				if (strVal == "Enabled")
					PFIR.Visible = true;
				else
					PFIR.Visible = false;
			}
			if (strProperty == PowerSTAT.Languages.Strings.CurrentRange)
			{
				string strTmp = lb.Text;
				// Choosing "Auto", or any range on a PMC200, disables iR compensation just as the
				// constructor does. Unlike the constructor, it leaves the value cell's colour
				// unchanged.
				if (strTmp == "Auto" || m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[8].ForeColor = Color.DimGray;
					InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
					PFIR.Visible = false;
				}
				else
					InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
				// On a BRILAVEL4000 the 200mA, 2A and 20A ranges lock the electrometer to
				// "Differential" and grey the row. Any other range only restores the row colour
				// and keeps the current mode.
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					// Force differential electrometer mode on the high current ranges
					if (strTmp == "200mA" || strTmp == "2A" || strTmp == "20A")
					{
						InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[2].ForeColor = Color.DimGray;
					}
					else
						InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
				}
			}
			else if (strProperty == "Voltage Range" || strProperty == PowerSTAT.Languages.Strings.PotentialV)
			{
				// The stored potential is parsed before any change is made, so the clamp below
				// tests the existing value against the new bounds.
				double value = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				string versus = EndPointProperties.Items[0].SubItems[2].Text;					
				// A new voltage range is assigned before the bounds are read. A new versus choice
				// replaces only the local copy used to pick the bounds.
				if (strProperty == "Voltage Range")
					VoltageRange = lb.Text;
				else
					versus = lb.Text;					
				
				// "vs Ref" uses the applied-potential bounds; every other versus choice uses the
				// highest-range bounds. For example, with max 10 and a stored potential of 12, the
				// cell is rewritten as 10.
				double max = versus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double min = versus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if (value > max)
					EndPointProperties.Items[0].SubItems[1].Text = max.ToString(System.Globalization.CultureInfo.CurrentCulture);
				if (value < min)
					EndPointProperties.Items[0].SubItems[1].Text = min.ToString(System.Globalization.CultureInfo.CurrentCulture);
			
			}

		}

		/// <summary>
		/// Switches between the full view and the step-and-scan-only view. PFIR is shown again only
		/// when iR compensation reads "Enabled".
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if (bEnable)
			{
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				CellProperties.Visible = true;
				if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
					PFIR.Visible = true;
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
		/// Recomputes total points as duration divided by time per point; the point count is never
		/// edited directly.
		/// </summary>
		private void MakeAnyCalculations()
		{
			// recompute the total points from the step width and the duration
			double dblStepWidth = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dblDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			// A zero time per point leaves the point count unchanged. Otherwise Convert.ToInt32
			// rounds to the nearest integer, with halves going to the even value: 10/1 gives 10,
			// and 2.5/1 gives 2.
			if (dblStepWidth != 0)
				ScanProperties.Items[2].SubItems[1].Text = (Convert.ToInt32((dblDuration / dblStepWidth))).ToString();
		}

		/// <summary>
		/// Runs after an edit is left and corrects related cells instead of rejecting the value.
		/// The new text must parse as a double.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dblNewValue = Convert.ToDouble(strNewValue);

			// Do not allow minimum step widths less then the min step width
			if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.TimePerPointS)
			{
				// A time per point below the instrument minimum is raised to that minimum. For
				// example, 0.0001 with a minimum of 0.001 is written back as "0.001", and the
				// raised value is then used in the duration check below.
				if (dblNewValue < InstrumentLimts.MinStepWidth)
				{
					dblNewValue = InstrumentLimts.MinStepWidth;
					ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
				}
				double dblDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				// The duration is kept at least as long as one step; a shorter duration is
				// replaced with the step width.
				if (dblDuration < dblNewValue)
					ScanProperties.Items[1].SubItems[1].Text = dblNewValue.ToString();
			}
			else if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS)
			{
				// Duration must be bigger then step width
				double dblStepWidth = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				// Editing the duration below the current step width rewrites it to the step width.
				if (dblNewValue < dblStepWidth)
					ScanProperties.Items[1].SubItems[1].Text = dblStepWidth.ToString();
			}
			
		}

		/// <summary>
		/// Returns false to reject an edit, and otherwise recomputes the point count. Rows are
		/// matched by their localized display text.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try 
			{
				double dblNewValue = Convert.ToDouble(strNewValue);

				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.PotentialV)
				{
					// Column 1 is the potential, with bounds chosen by the row's current versus
					// setting, "vs Ref" or otherwise, as in ListBoxSelChange.
					if (iSelSubItemIndex == 1)
					{
						// Limit the potential based upon what it is versus
						string versus = lviSelectedItem.SubItems[2].Text;						
						double max = versus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
						double min = versus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
						
						if (dblNewValue > max || dblNewValue < min)
							return(false);
					}
					else
					{
						// Any other numeric column on the potential row, such as the pre-elect
						// time, must lie between 0 and 4.0e6 inclusive.
						const double MAXVoltageCompliance = 4.0e6;
						const double MINVoltageCompliance = 0;
						// Limit what else is typed in on this row
						if (dblNewValue > MAXVoltageCompliance || dblNewValue < MINVoltageCompliance)
							return(false);
					}
				}

				// Negative times are rejected here as well as through CanBeNegative.
				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.TimePerPointS && dblNewValue < 0)
					return(false);
				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS && dblNewValue < 0)
					return(false);
					
				// after all is said and done, see if we need to update any of the fields
				MakeAnyCalculations();
			}
			catch (Exception) {}
			
			return(true);
		}		

		/// <summary>
		/// Fill the list box with the choices for the selected property
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			// Choices depend on the list name and the selected column (m_iSelSubItemIndex), which
			// the base class sets from the stored press position. A list box left empty (scan
			// properties, the PFIR ohms row) offers no choices.
			if (lv.Name == "EndPointProperties")
			{
				// Column 2 offers the versus choices; any other selectable column of the step row
				// gets True/False.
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
				// Row indexes match the fixed row layout of the instrument list, and the three
				// filter rows share one choice set.
				switch (lvi.Index)
				{
					case 0:
						foreach (string str in InstrumentLimts.CurrentRanges)
							lb.Items.Add(str);
						break;
					case 1:
						foreach (string str in InstrumentLimts.VoltageRanges)
							lb.Items.Add(str);
						break;
					case 2:
						foreach (string str in InstrumentLimts.Electrometer)
							lb.Items.Add(str);
						break;
					case 3:
					case 4:
					case 5:
						foreach (string str in InstrumentLimts.Filters)
							lb.Items.Add(str);
						break;
					case 6:
						foreach (string str in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(str);
						break;
					case 7:
						foreach (string str in InstrumentLimts.LCIBandwidthLimits)
							lb.Items.Add(str);
						break;
					case 8:
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
				}
			}
			else if (lv.Name == "Limits")
			{
				// Column 0 lists the limit quantities and column 1 the comparison direction. No
				// choices are loaded for column 2, the value.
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
						// "Internal" is offered only when the instrument limits report an internal
						// cell.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
				}
			}
		}
		/// <summary>
		/// This fixed name is also written as the section's "Name" key by SaveToFile.
		/// </summary>
		public override string ActionName 
		{
			get
			{
				return("Chronocoulometry");
			}
		}

		#endregion

		public override bool AcqInProgress
		{
			set 
			{
				// The panel is editable only when no acquisition is running and Administration
				// allows property changes; otherwise it is disabled.
				if (value == false && Administration.CanModifyProperties() == true)
					this.Enabled = true;
				else
					this.Enabled = false;
			}
		}

		/// <summary>
		/// Write all the action properties to a file for later loading
		/// </summary>
		/// <param name="iIndex">Value of 1 meant it is the first action in the file</param>
		/// <param name="PARFile">File to write to</param>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try 
			{
				// Selects the section for this action. If selecting throws, the section is added
				// and then selected, so the keys below always go to "Action" plus the index.
				PARFile.Tag = "Action" + (iIndex).ToString();
			}
			catch (Exception) 
			{
				PARFile.Add("Action" + (iIndex).ToString());
				PARFile.Tag = "Action" + (iIndex).ToString();
			}

			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			// Chronocoulometry is always saved as a single segment.
			PARFile.SetKeyValue("Segments", "1");
		
			//Determine the culture before file processing
			CultureInfo CultureInfoOrg = PowerSTAT.Languages.Strings.Culture;
			// As in the constructor, the key names are built in en-US and numbers are converted to
			// English form, so a file written in one UI language reads back in another.
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			foreach (ListViewItem lvi in EndPointProperties.Items)
			{
				try 
				{
					PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PotentialV + "," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(lvi.SubItems[1].Text));
					PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PotentialV + "," + PowerSTAT.Languages.Strings.Versus, lvi.SubItems[2].Text);
					PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PotentialV + "," + PowerSTAT.Languages.Strings.PreElectS, ConvertNDStoEnglishCulture(lvi.SubItems[3].Text));
				}
				catch (Exception) {}
			}
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			// The point count is saved as plain text because it is always an integer computed by
			// MakeAnyCalculations.
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.IRCompensation, InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.UserDefinedOhms, ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.UsePrevious, PFIR.Items[1].SubItems[1].Text);
			
			// The limits go through the base helper that mirrors LoadCommonLimits, and the UI
			// culture is restored only after them.
			SaveCommonLimits(Limits ,PARFile);
			PowerSTAT.Languages.Strings.Culture = CultureInfoOrg;
		}

		/// <summary>
		/// Output a resume of current parameters for this action
		/// </summary>
		/// <returns>Text of current parameters</returns>
		public override string GetParameters()
		{
			// Builds readable text in the current culture. The step row lists name, value and
			// versus but leaves out the pre-elect time.
			string Parameters = this.ActionName + ":\n";
			
			foreach (ListViewItem lvi in EndPointProperties.Items)
			{
				Parameters += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
			}
			Parameters += GetCommonParameters(ScanProperties);
			Parameters += GetCommonParameters(InstrumentProperties);
			Parameters += GetCommonParameters(PFIR);
			Parameters += GetCommonParameters(CellProperties);
			Parameters += GetCommonParameters(Limits);
			return(Parameters);
		}

		/// <summary>
		/// Don't allow negative numbers for certain properties
		/// </summary>
		/// <param name="lviSelectedItem">Property row</param>
		/// <param name="iSelSubItemIndex">Index of the selected sub item</param>
		/// <returns>Accepted or not</returns>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			// The listed row names answer false, so the base editor refuses negatives on them;
			// every other row accepts negatives.
			if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.TimePerPointS || lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS || lviSelectedItem.Text == PowerSTAT.Languages.Strings.PreElectS)
				return(false);
			else
				return(true);			
		}

		/// <summary>
		/// Both row colours are reset first, so a grey lock left from an earlier booster or
		/// single-electrometer state is cleared before the checks reapply it.
		/// </summary>
		public override void UpdateProperties()
		{
			// See if there is a booster installed, if there is, set current range to be master range, and set electrometer mode as well
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				// With a booster defined, the current range is locked to the first range in the
				// list and the electrometer to "Differential".
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";  
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			// If we only have one type of electrometer specify it in properties
			if (InstrumentLimts.Electrometer.Length == 1)
			{
				// With only one electrometer choice, it is written into the row and greyed. This
				// runs after the booster check, so it wins over "Differential".
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];  
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			// A missing voltage-range list only greys the row and its value; the stored text is
			// kept and still goes into the script and the file.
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
	}
}
