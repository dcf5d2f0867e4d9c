/*
 * Edits one fast potential pulse action. Settings live in five ListViews: up to five pulse rows
 * with value, reference and width, plus scan, instrument, cell and limit settings. The constructor
 * reads a PARFile section with Strings switched to en-US, then converts the numeric cells to the
 * current culture; SaveToFile reverses this. MakeAnyCalculations derives total points, duration
 * and a warning from the pulse widths, Cycles and time per point, and runs after loading, after a
 * pulse-count change and after each accepted CheckLimits edit. ActionScript turns the grid into a
 * FASTPUL(...) command. Every member addresses rows by fixed index, so reordering the designer
 * rows breaks loading, saving and the script together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VersaStatLimits;
using System.Security;
using System.Security.Permissions;
using PowerSTAT.Languages;
using System.Globalization;
namespace PowerSTAT
{
	public class ActionUIFastPotPulses : ActionUI
	{
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.Label lbWarning;
		/// <summary>
		/// Active pulse count, set only by UpdatePulseColors; AcqInProgress reads it to decide
		/// which of rows 3 to 5 to grey or strike out. The default of 5 matches the designer's "5"
		/// in the Number of pulses row.
		/// </summary>
		private int m_iNumPulses = 5;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		/// <summary>
		/// Runs in a fixed order: build the controls, relabel them, read the PARFile under en-US,
		/// convert the numeric cells for display, grey unsupported rows, then register the lists.
		/// The lists are registered last, so they are filled before the base class holds them.
		/// </summary>
		public ActionUIFastPotPulses(Device _Device, Limits limits, string strParentNode, PARFile2 PARFile) 
			: base(_Device, limits, strParentNode, PARFile)
		{
			InitializeComponent();
			// Row labels must be set before loading because CheckLimits, CanBeNegative and
			// ListBoxSelChange identify rows by comparing their label text with Strings values.
			LocalLanguageSupport();
			// We're going to use English numbers (and timescales) to load the PARFile 
			CultureInfo OldCulture = Languages.Strings.Culture;
			// Keys built from Strings resolve in en-US while reading, which matches SaveToFile,
			// which switches the same way. A file therefore loads whatever UI language was active
			// when it was saved.
			Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
			// The first exception aborts every remaining read. Rows from that point keep their
			// designer defaults. The culture is still restored, because the restore sits outside
			// this try.
			try
			{
                // On BRILAVEL4000 limits, the electrometer row is first set to "Single Ended". A
                // stored electrometer mode read further down overwrites it when the key loads.
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
                }
                // The stored value itself is rewritten in the PARFile before the Bandwidth Limit
                // row reads it below, so that row shows "High Speed".
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
                {
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
                }
				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.NumberOfPulses);
				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.PotentialV1 + "," + Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.PotentialV1 + "," + Strings.Versus);
				EndPointProperties.Items[1].SubItems[3].Text = PARFile.GetKeyValue(Strings.PotentialV1 + "," + Strings.WidthS);
				EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.PotentialV2 + "," + Strings.Value);
				EndPointProperties.Items[2].SubItems[2].Text = PARFile.GetKeyValue(Strings.PotentialV2 + "," + Strings.Versus);
				EndPointProperties.Items[2].SubItems[3].Text = PARFile.GetKeyValue(Strings.PotentialV2 + "," + Strings.WidthS);
				EndPointProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.PotentialV3 + "," + Strings.Value);
				EndPointProperties.Items[3].SubItems[2].Text = PARFile.GetKeyValue(Strings.PotentialV3 + "," + Strings.Versus);
				EndPointProperties.Items[3].SubItems[3].Text = PARFile.GetKeyValue(Strings.PotentialV3 + "," + Strings.WidthS);
				EndPointProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.PotentialV4 + "," + Strings.Value);
				EndPointProperties.Items[4].SubItems[2].Text = PARFile.GetKeyValue(Strings.PotentialV4 + "," + Strings.Versus);
				EndPointProperties.Items[4].SubItems[3].Text = PARFile.GetKeyValue(Strings.PotentialV4 + "," + Strings.WidthS);
				// Any exception while reading the fifth-pulse keys is swallowed. That row keeps
				// its designer values (0.75, vs Ref, 0.100) and loading continues with the scan
				// rows.
				try
				{
					EndPointProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue("Potential (V) 5" + "," + Strings.Value);
					EndPointProperties.Items[5].SubItems[2].Text = PARFile.GetKeyValue("Potential (V) 5" + "," + Strings.Versus);
					EndPointProperties.Items[5].SubItems[3].Text = PARFile.GetKeyValue("Potential (V) 5" + "," + Strings.WidthS);
				}
				catch(Exception){}
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.Cycles);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalDuration);
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
				// Same pattern as the fifth pulse: a failed read of the "VoltageRange" key leaves
				// the designer's "+/-6V" and does not stop the load.
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception){}
				// Still don't bind to text because it may not be available as an option
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
				// Still don't bind to text because it may not be available as an option
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
				// Still don't bind to text because it may not be available as an option
				InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
				// Still don't bind to text because it may not be available as an option
				try
				{
					InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
				}
				catch(Exception){}
				// Still don't bind to text because it may not be available as an option
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
				// Still don't bind to text because it may not be available as an option
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
				// Cell rows: row 0 is Leave Cell ON, row 1 is Cell to Use.
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);
				// Get the limits
				LoadCommonLimits(Limits, PARFile);
				// Still don't bind to text because it may not be available as an option
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
				// Make any computations that might have occured during loading based on the NumPulses parameter.
				MakeAnyCalculations(EndPointProperties.Items[0].SubItems[1].Text);
				// A non-integer pulse count throws here. The outer catch swallows it, so
				// m_iNumPulses stays at 5.
				UpdatePulseColors(System.Convert.ToInt32(EndPointProperties.Items[0].SubItems[1].Text));
			}
			catch(Exception){}
			// Set the culture back
			Languages.Strings.Culture = OldCulture;
			// Only the numeric Value and Width columns are converted; the Versus column holds
			// text. Total Points (scan row 2) is left as is. These calls are the counterpart of
			// the ConvertNDStoEnglishCulture calls in SaveToFile and ActionScript.
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[3].Text);
			EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
			EndPointProperties.Items[2].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[3].Text);
			EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[1].Text);
			EndPointProperties.Items[3].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[3].Text);
			EndPointProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[4].SubItems[1].Text);
			EndPointProperties.Items[4].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[4].SubItems[3].Text);
			EndPointProperties.Items[5].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[5].SubItems[1].Text);
			EndPointProperties.Items[5].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[5].SubItems[3].Text);			
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
			// Only the E2 Filter row is dimmed. Its value is still saved and still sent in
			// ActionScript.
			if (!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
			}
			ActionId = VersaStatCommonDefinitions.ACTIONID.FASTPOTPULSES;
			// Lists are added in the order pulses, scan, instrument, cell, limits.
			m_capabilities.Add(EndPointProperties); // m_capabilities is defined in the base class
			m_capabilities.Add(ScanProperties); // m_capabilities is defined in the base class
			m_capabilities.Add(InstrumentProperties); // m_capabilities is defined in the base class
			m_capabilities.Add(CellProperties); // m_capabilities is defined in the base class
			m_capabilities.Add(Limits); // m_capabilities is defined in the base class
		}

		/// <summary>
		/// Designer text is replaced with localized labels. The fifth pulse row and the Voltage
		/// Range row have no Strings entry and keep their designer labels. Other methods compare
		/// against those same literals ("Potential (V) 5", "Voltage Range").
		/// </summary>
		private void LocalLanguageSupport()
		{
			EndPointProperties.Columns[0].Text = Strings.PulseProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Columns[3].Text = Strings.WidthS;
			EndPointProperties.Items[0].Text = Strings.NumberOfPulses;
			EndPointProperties.Items[1].Text = Strings.PotentialV1;
			EndPointProperties.Items[2].Text = Strings.PotentialV2;
			EndPointProperties.Items[3].Text = Strings.PotentialV3;
			EndPointProperties.Items[4].Text = Strings.PotentialV4;
			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.TimePerPointS;
			ScanProperties.Items[1].Text = Strings.Cycles;
			ScanProperties.Items[2].Text = Strings.TotalPoints;
			ScanProperties.Items[3].Text = Strings.TotalDuration;
			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Strings.AcquisitionMode;
			InstrumentProperties.Items[3].Text = Strings.ElectrometerMode;
			InstrumentProperties.Items[4].Text = Strings.EFilter;
			InstrumentProperties.Items[5].Text = Strings.E2Filter;
			InstrumentProperties.Items[6].Text = Strings.IFilter;
			InstrumentProperties.Items[7].Text = Strings.BandwidthLimit;
			InstrumentProperties.Items[8].Text = Strings.LCIBandwidthLimit;
			CellProperties.Columns[0].Text = Strings.CellProperties;
			CellProperties.Columns[1].Text = Strings.Value;
			CellProperties.Items[0].Text = Strings.LeaveCellON;
			CellProperties.Items[1].Text = Strings.CellToUse;
			Limits.Columns[0].Text = Strings.Limits;
			Limits.Columns[1].Text = Strings.Direction;
			Limits.Columns[2].Text = Strings.Value;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Row order in each list fixes the indices used everywhere else. UseItemStyleForSubItems
		/// is false on most rows so each cell keeps its own font and back colour. The Total Points
		/// and Total Duration rows use the item style and are drawn DimGray.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ".025", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cycles"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "32"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Duration (s)",
            "0.8"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Number of pulses"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "5", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V) 1"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V) 2"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V) 3"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.5", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.050", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V) 4"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-0.5", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.050", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V) 5"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.75", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.Limits = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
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
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.lbWarning = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Limits
            // 
            this.Limits.AutoArrange = false;
            this.Limits.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12});
            this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.Limits.Location = new System.Drawing.Point(174, 132);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(168, 64);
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
            this.columnHeader10.Width = 63;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 56;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 46;
            // 
            // InstrumentProperties
            // 
            this.InstrumentProperties.AutoArrange = false;
            this.InstrumentProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader9});
            this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InstrumentProperties.FullRowSelect = true;
            this.InstrumentProperties.GridLines = true;
            this.InstrumentProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.InstrumentProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem3.Tag = "0~2";
            listViewItem3.UseItemStyleForSubItems = false;
            listViewItem4.Tag = "0~2";
            listViewItem4.UseItemStyleForSubItems = false;
            listViewItem5.Tag = "0~2";
            listViewItem5.UseItemStyleForSubItems = false;
            listViewItem6.Tag = "0~2";
            listViewItem6.UseItemStyleForSubItems = false;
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
            this.InstrumentProperties.Location = new System.Drawing.Point(348, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(194, 185);
            this.InstrumentProperties.TabIndex = 12;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = System.Windows.Forms.View.Details;
            this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
            this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 112;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 80;
            // 
            // ScanProperties
            // 
            this.ScanProperties.AutoArrange = false;
            this.ScanProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7});
            this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ScanProperties.FullRowSelect = true;
            this.ScanProperties.GridLines = true;
            this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem12.Tag = "0~1";
            listViewItem12.UseItemStyleForSubItems = false;
            listViewItem13.Tag = "0~1";
            listViewItem13.UseItemStyleForSubItems = false;
            listViewItem14.Tag = "0~0";
            listViewItem15.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15});
            this.ScanProperties.Location = new System.Drawing.Point(0, 132);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(168, 130);
            this.ScanProperties.TabIndex = 11;
            this.ScanProperties.TabStop = false;
            this.ScanProperties.UseCompatibleStateImageBehavior = false;
            this.ScanProperties.View = System.Windows.Forms.View.Details;
            this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
            this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Scan Properties";
            this.columnHeader6.Width = 97;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 69;
            // 
            // EndPointProperties
            // 
            this.EndPointProperties.AutoArrange = false;
            this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem16.Tag = "0~2~0~0";
            listViewItem16.UseItemStyleForSubItems = false;
            listViewItem17.Tag = "0~1~2~1";
            listViewItem17.UseItemStyleForSubItems = false;
            listViewItem18.Tag = "0~1~2~1";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~1~2~1";
            listViewItem19.UseItemStyleForSubItems = false;
            listViewItem20.Tag = "0~1~2~1";
            listViewItem20.UseItemStyleForSubItems = false;
            listViewItem21.Tag = "0~1~2~1";
            listViewItem21.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem16,
            listViewItem17,
            listViewItem18,
            listViewItem19,
            listViewItem20,
            listViewItem21});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(342, 130);
            this.EndPointProperties.TabIndex = 10;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Pulse Properties";
            this.columnHeader1.Width = 112;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 72;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Verses";
            this.columnHeader3.Width = 69;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Width (s)";
            this.columnHeader4.Width = 87;
            // 
            // CellProperties
            // 
            this.CellProperties.AutoArrange = false;
            this.CellProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader14,
            this.columnHeader16});
            this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CellProperties.FullRowSelect = true;
            this.CellProperties.GridLines = true;
            this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem22.Tag = "0~2";
            listViewItem22.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem22,
            listViewItem23});
            this.CellProperties.Location = new System.Drawing.Point(174, 198);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 64);
            this.CellProperties.TabIndex = 21;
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
            this.columnHeader14.Width = 98;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 68;
            // 
            // lbWarning
            // 
            this.lbWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbWarning.ForeColor = System.Drawing.Color.Maroon;
            this.lbWarning.Location = new System.Drawing.Point(348, 198);
            this.lbWarning.Name = "lbWarning";
            this.lbWarning.Size = new System.Drawing.Size(194, 59);
            this.lbWarning.TabIndex = 22;
            this.lbWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ActionUIFastPotPulses
            // 
            this.Controls.Add(this.lbWarning);
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUIFastPotPulses";
            this.ResumeLayout(false);

        }
		#endregion
		/// <summary>
		/// Every list's Click handler goes through HandleClick; the matching MouseDown handlers
		/// store the press position first.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		/// <summary>
		/// MouseDown fires before Click in WinForms, so m_iX and m_iY hold this press when the
		/// Click handler calls HandleClick.
		/// </summary>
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
		/// <summary>
		/// Pulses 1 and 2 are always active. Rows 3 to 5 turn LightGray when their pulse is beyond
		/// the count. For example, 3 leaves row 3 normal and greys rows 4 and 5. A count outside 2
		/// to 5 matches no case and leaves colours as they were, but m_iNumPulses still takes the
		/// value.
		/// </summary>
		private void UpdatePulseColors(int iNumPulses)
		{
			m_iNumPulses = iNumPulses;
			switch (iNumPulses)
			{
				case 2:
					EndPointProperties.Items[3].ForeColor = Color.LightGray;
					EndPointProperties.Items[4].ForeColor = Color.LightGray;
					EndPointProperties.Items[5].ForeColor = Color.LightGray;
					break;
				case 3:
					EndPointProperties.Items[3].ForeColor = SystemColors.WindowText;
					EndPointProperties.Items[4].ForeColor = Color.LightGray;
					EndPointProperties.Items[5].ForeColor = Color.LightGray;
					break;
				case 4:
					EndPointProperties.Items[3].ForeColor = SystemColors.WindowText;
					EndPointProperties.Items[4].ForeColor = SystemColors.WindowText;
					EndPointProperties.Items[5].ForeColor = Color.LightGray;
					break;
				case 5:				
					EndPointProperties.Items[3].ForeColor = SystemColors.WindowText;
					EndPointProperties.Items[4].ForeColor = SystemColors.WindowText;
					EndPointProperties.Items[5].ForeColor = SystemColors.WindowText;
					break;
			}
			// Repaints rows 0 to 5, the whole pulse list, so the colour changes show at once.
			EndPointProperties.RedrawItems(0, 5, false);
		}

		/// <summary>
		/// Each list's height becomes its last row's bottom plus 3 pixels. Scan and Limits are
		/// placed 3 pixels below the pulse list, and Cell below Limits. The instrument list only
		/// changes height, not position.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom+3);
			ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom+3);
			ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom+3);
			Limits.Location = new Point(Limits.Location.X, EndPointProperties.Bottom+3);
			Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom+3);
			CellProperties.Location = new Point(CellProperties.Location.X, Limits.Bottom+3);
			CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom+3);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom+3);
		}

		public override int[] DefaultGraphTypeIndex()
		{
			return new int[1]{3};
		}

		public override string ActionScript
		{
			get
			{
				string strActionScript = "";
				strActionScript = strActionScript + "FASTPUL(";
				// The displayed potential is divided by AppliedVoltageScaleFactor and multiplied
				// by VoltagePolarityMultiplier, then given an English decimal point. For example,
				// 1 with factor 1 and multiplier -1 gives "-1". Reference text such as "vs Ref" is
				// copied unchanged.
				strActionScript = strActionScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strActionScript = strActionScript + EndPointProperties.Items[1].SubItems[2].Text + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[3].Text) + ",";				
				strActionScript = strActionScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strActionScript = strActionScript + EndPointProperties.Items[2].SubItems[2].Text + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[3].Text) + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strActionScript = strActionScript + EndPointProperties.Items[3].SubItems[2].Text + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[3].Text) + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[4].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strActionScript = strActionScript + EndPointProperties.Items[4].SubItems[2].Text + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[4].SubItems[3].Text) + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[5].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strActionScript = strActionScript + EndPointProperties.Items[5].SubItems[2].Text + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[5].SubItems[3].Text) + ",";
				strActionScript = strActionScript + EndPointProperties.Items[0].SubItems[1].Text + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";

				// Weird that Auto changed to 4/4 below when Poterntial Pulses change to Auto below.  Must be a bug in the fast pul firmware.
				if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
					strActionScript = strActionScript + "4/4" + ",";
				else
					strActionScript = strActionScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
				// A fixed literal fills this slot; no row supplies it.
				strActionScript = strActionScript + "PSTAT,";
				strActionScript = strActionScript + InstrumentProperties.Items[0].SubItems[1].Text + ",";
				strActionScript = strActionScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strActionScript = strActionScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strActionScript = strActionScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strActionScript = strActionScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strActionScript = strActionScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strActionScript = strActionScript + Limits.Items[0].SubItems[1].Text + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strActionScript = strActionScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strActionScript = strActionScript + Limits.Items[1].SubItems[1].Text + ",";
				strActionScript = strActionScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				// Cell to Use (row 1) is written before Leave Cell ON (row 0), the reverse of the
				// row order.
				strActionScript = strActionScript + CellProperties.Items[1].SubItems[1].Text + ",";
				strActionScript = strActionScript + CellProperties.Items[0].SubItems[1].Text + ",";
				strActionScript = strActionScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
				strActionScript = strActionScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strActionScript = strActionScript + InstrumentProperties.Items[1].SubItems[1].Text;
				strActionScript = strActionScript + ")";
				return strActionScript; 
			}
		}

		/// <summary>
		/// Turning acquisition off, with CanModifyProperties true, enables the control and shows
		/// unused pulse rows grey in a regular font. Any other case disables it and strikes those
		/// rows out. For example, with 3 pulses only rows 4 and 5 change; row 3 does not.
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				if (value == false && Administration.CanModifyProperties())
				{
					this.Enabled = true;
					if (m_iNumPulses < 3)
					{
						EndPointProperties.Items[3].Font = new Font(EndPointProperties.Items[3].Font, FontStyle.Regular);
						EndPointProperties.Items[3].ForeColor = Color.LightGray;
					}
					if (m_iNumPulses < 4)
					{
						EndPointProperties.Items[4].Font = new Font(EndPointProperties.Items[4].Font, FontStyle.Regular);
						EndPointProperties.Items[4].ForeColor = Color.LightGray;
					}
					if (m_iNumPulses < 5)
					{
						EndPointProperties.Items[5].Font = new Font(EndPointProperties.Items[5].Font, FontStyle.Regular);
						EndPointProperties.Items[5].ForeColor = Color.LightGray;
					}
				}
				else
				{
					this.Enabled = false;
					if (m_iNumPulses < 3)
					{
						EndPointProperties.Items[3].Font = new Font(EndPointProperties.Items[3].Font, FontStyle.Strikeout);
						EndPointProperties.Items[3].ForeColor = Color.LightGray;
					}
					if (m_iNumPulses < 4)
					{
						EndPointProperties.Items[4].Font = new Font(EndPointProperties.Items[4].Font, FontStyle.Strikeout);
						EndPointProperties.Items[4].ForeColor = Color.LightGray;
					}
					if (m_iNumPulses < 5)
					{
						EndPointProperties.Items[5].Font = new Font(EndPointProperties.Items[5].Font, FontStyle.Strikeout);
						EndPointProperties.Items[5].ForeColor = Color.LightGray;
					}
				}
			}
		}

		/// <summary>
		/// Called after a list-box choice. strProperty is the row label, or "Voltage Range" for
		/// that row.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			if (strProperty == Strings.NumberOfPulses)
			{
				// lb.Text already holds the new selection, so both calls below receive the newly
				// chosen count.
				string strOldValue = lb.Text;
				UpdatePulseColors(System.Convert.ToInt32(lb.Text));
				MakeAnyCalculations(strOldValue);
			}
			// This is a plain if rather than else if, so a pulse-count change also runs down the
			// chain below without matching any branch.
			if (strProperty == Strings.CurrentRange)
			{
				string strCurrentRange = lb.Text;
                if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
                {
                    // On BRILAVEL4000, the 200mA, 2A and 20A ranges force Differential electrometer
                    // mode and grey the row out. Lower ranges restore the normal colour but keep
                    // the current mode text.
                    if (strCurrentRange == "200mA" || strCurrentRange == "2A" || strCurrentRange == "20A")
                    {
                        InstrumentProperties.Items[3].SubItems[1].Text = "Differential"; // instrument mode
                        InstrumentProperties.Items[3].ForeColor = Color.DimGray;
                    }
                    else
                    {
                        InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
                    }
                }
			}
			else if (strProperty == "Voltage Range")
			{
				// Assigned before the clamping so the bound properties read below reflect the new
				// range. Each pulse value is then pulled into the bounds for its own reference.
				// "vs Ref" uses MaxAppliedPotential and MinAppliedPotential; any other reference
				// uses the highest-range bounds. For example, a value of 8 with a maximum of 6
				// becomes "6".
				VoltageRange = lb.Text;
				// Since the Voltage range can change, we must update the valid voltage ranges
				// for the potential items.
				double dValue = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
				string strVersus = EndPointProperties.Items[1].SubItems[2].Text;
				double dMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double dMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if(dValue > dMax)
				{
					EndPointProperties.Items[1].SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
				}
				if(dValue < dMin)
				{
					EndPointProperties.Items[1].SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);
				}
				dValue = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
				strVersus = EndPointProperties.Items[2].SubItems[2].Text;
				dMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				dMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if(dValue > dMax)
				{
					EndPointProperties.Items[2].SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
				}
				if(dValue < dMin)
				{
					EndPointProperties.Items[2].SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);
				}
				dValue = Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text);
				strVersus = EndPointProperties.Items[3].SubItems[2].Text;
				dMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				dMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if(dValue > dMax)
				{
					EndPointProperties.Items[3].SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
				}
				if(dValue < dMin)
				{
					EndPointProperties.Items[3].SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);
				}
				dValue = Convert.ToDouble(EndPointProperties.Items[4].SubItems[1].Text);
				strVersus = EndPointProperties.Items[4].SubItems[2].Text;
				dMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				dMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if(dValue > dMax)
				{
					EndPointProperties.Items[4].SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
				}
				if(dValue < dMin)
				{
					EndPointProperties.Items[4].SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);
				}
				dValue = Convert.ToDouble(EndPointProperties.Items[5].SubItems[1].Text);
				strVersus = EndPointProperties.Items[5].SubItems[2].Text;
				dMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				dMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if(dValue > dMax)
				{
					EndPointProperties.Items[5].SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
				}
				if(dValue < dMin)
				{
					EndPointProperties.Items[5].SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);
				}
			}
			else if (strProperty == Strings.PotentialV1 || strProperty == Strings.PotentialV2 || strProperty == Strings.PotentialV3 || strProperty == Strings.PotentialV4 || strProperty == "Potential (V) 5")
			{
				// lb.Text is the newly chosen reference for this pulse row. Its value is
				// re-clamped against that reference's bounds, so switching to "vs Ref" can shrink
				// an out-of-range value.
				string strVersus = lb.Text;
				double dMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double dMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				ListViewItem lvi = null;
				if (strProperty == Strings.PotentialV1)
				{
					lvi = EndPointProperties.Items[1];
				}
				else if (strProperty == Strings.PotentialV2)
				{
					lvi = EndPointProperties.Items[2];
				}
				else if (strProperty == Strings.PotentialV3)
				{
					lvi = EndPointProperties.Items[3];
				}
				else if (strProperty == Strings.PotentialV4)
				{
					lvi = EndPointProperties.Items[4];
				}
				else if (strProperty == "Potential (V) 5")
				{
					lvi = EndPointProperties.Items[5];
				}
				if (lvi != null)
				{
					double dValue = Convert.ToDouble(lvi.SubItems[1].Text);
					if(dValue > dMax)
					{
						lvi.SubItems[1].Text = dMax.ToString(CultureInfo.CurrentCulture);
					}
					if(dValue < dMin)
					{
						lvi.SubItems[1].Text = dMin.ToString(CultureInfo.CurrentCulture);
					}
				}
			}
		}
		/// <summary>
		/// Only hides or shows the Limits and Cell lists. Their values are still saved and still
		/// sent in ActionScript when hidden.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if (bEnable)
			{
				Limits.Visible = true;
				CellProperties.Visible = true;
			}
			else
			{
				Limits.Visible = false;
				CellProperties.Visible = false;
			}
		}

		/// <summary>
		/// Total time is the sum of the first N pulse widths times the Cycles value. Points are
		/// total time divided by time per point, rounded. With the designer defaults and 5 pulses:
		/// (0.1+0.1+0.05+0.05+0.1) = 0.4 s, times 2 cycles = 0.8 s, divided by 0.025 = 32 points.
		/// </summary>
		private void MakeAnyCalculations(string strNumPulses)
		{
			// Get all the potential pulse values
			double dWidth1 = Convert.ToDouble(EndPointProperties.Items[1].SubItems[3].Text);
			// These parses sit outside the try below, so a bad width or Cycles text throws to the
			// caller.
			double dWidth2 = Convert.ToDouble(EndPointProperties.Items[2].SubItems[3].Text);
			double dWidth3 = Convert.ToDouble(EndPointProperties.Items[3].SubItems[3].Text);
			double dWidth4 = Convert.ToDouble(EndPointProperties.Items[4].SubItems[3].Text);
			double dWidth5 = Convert.ToDouble(EndPointProperties.Items[5].SubItems[3].Text);
			double dStepWidth = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			double dTotalTime = 0;
			// The shortest and longest widths always include pulses 1 and 2; pulses beyond N are
			// added only in the branches below.
			double dShortestPuslewidth = Math.Min(dWidth1, dWidth2);
			double dLongestPuslewidth = Math.Max(dWidth1, dWidth2);
			// Using NumPulses to determine sum pulse widths to determine cycle time
			if (strNumPulses == "2")
			{
				dTotalTime = (dWidth1 + dWidth2) * dStepWidth;
			}
			else if (strNumPulses == "3")
			{
				dTotalTime = (dWidth1 + dWidth2 + dWidth3) * dStepWidth;
				dShortestPuslewidth = Math.Min(dShortestPuslewidth, dWidth3);
				dLongestPuslewidth = Math.Max(dLongestPuslewidth, dWidth3);
			}
			else if (strNumPulses == "4")
			{
				dTotalTime = (dWidth1 + dWidth2 +  dWidth3 + dWidth4) * dStepWidth;
				dShortestPuslewidth = Math.Min(Math.Min(dShortestPuslewidth, dWidth3), dWidth4);
				dLongestPuslewidth = Math.Max(Math.Max(dLongestPuslewidth, dWidth3), dWidth4);
			}
			else if (strNumPulses == "5")
			{
				dTotalTime = (dWidth1 + dWidth2 + dWidth3 + dWidth4 + dWidth5) * dStepWidth;
				dShortestPuslewidth = Math.Min(Math.Min(Math.Min(dShortestPuslewidth, dWidth3), dWidth4), dWidth5);
				dLongestPuslewidth = Math.Max(Math.Max(Math.Max(dLongestPuslewidth, dWidth3), dWidth4), dWidth5);
			}
			// Compute total points
			try
			{
				double dPointTime = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				// A time per point of 0 makes the quotient infinite, and Convert.ToInt32 then
				// throws. The catch leaves points, duration and the warning unchanged.
				ScanProperties.Items[2].SubItems[1].Text = Convert.ToInt32(Math.Round(dTotalTime/dPointTime)).ToString();
				ScanProperties.Items[3].SubItems[1].Text = dTotalTime.ToString();
				// The checks below overwrite one another, so the last true one wins. Over one
				// million points outranks time per point exceeding the shortest width, which
				// outranks a width ratio above 100. For example, widths 0.001 and 0.2 give a ratio
				// of 200.
				lbWarning.Text = "";
				if (dLongestPuslewidth/dShortestPuslewidth > 100)
				{
					lbWarning.Text = Strings.WarningPulseWidthRatioIsGreaterThan100To1;
				}

				if (dPointTime > dShortestPuslewidth)
				{
					lbWarning.Text = Strings.WarningTimePerPointIsGreaterThanShortestPulseWidth;
				}

				if (Convert.ToInt32(Math.Round(dTotalTime/dPointTime)) > 1000000)
				{
					lbWarning.Text = Strings.WarningTotalNumberOfPointsExceeds1Million;
				}
			}
			catch(Exception){}
		}

		/// <summary>
		/// Returns false to reject an edited cell. A value that does not parse throws, the
		/// exception is caught, and the method returns true.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dNewValue = Convert.ToDouble(strNewValue);
				if (lviSelectedItem.Text == Strings.PotentialV1 || lviSelectedItem.Text == Strings.PotentialV2 || lviSelectedItem.Text == Strings.PotentialV3 || lviSelectedItem.Text == Strings.PotentialV4 || lviSelectedItem.Text == "Potential (V) 5")
				{
					// Column 1 is the potential, bounded by the limits for that row's reference.
					// Any other column, in practice the width, must not exceed MaxFastPulseWidth
					// and must be 0 or at least MinStepWidth.
					if (iSelSubItemIndex == 1)
					{
						string strVersus = lviSelectedItem.SubItems[2].Text;
						double dMax = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
						double dMin = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
						if (dNewValue > dMax || dNewValue < dMin)
							return false;
					}
					else
					{
						if (dNewValue > InstrumentLimts.MaxFastPulseWidth)
							return false;
						if (dNewValue != 0 && dNewValue < InstrumentLimts.MinStepWidth)
							return false;
					}
				}
				// Time per point uses the step-width limits, with 0 allowed the same way as for
				// pulse widths.
				if (lviSelectedItem.Text == Strings.TimePerPointS)
				{
					if (dNewValue > InstrumentLimts.MaxStepWidth)
						return false;
					if (dNewValue != 0 && dNewValue < InstrumentLimts.MinStepWidth)
						return false;
				}
				// Cycles must be a whole number from 1 to 4,000,000,000. The upper bound exceeds
				// int range, which works here because the comparison is done in double.
				if (lviSelectedItem.Text == Strings.Cycles)
				{
					if (dNewValue%1 != 0)
						return false;
					if (dNewValue < 1 || dNewValue > 4000000000)
						return false;
				}
				// Totals and warnings are refreshed only when every check has passed; a rejected
				// value returns before reaching this line.
				MakeAnyCalculations(EndPointProperties.Items[0].SubItems[1].Text);
			}
			catch(Exception){}
			return true;
		}

		/// <summary>
		/// Fills the drop-down for a clicked cell. The pulse, instrument and cell lists choose by
		/// row index; Limits chooses by the clicked column index in m_iSelSubItemIndex.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if (lv.Name == "EndPointProperties")
			{
				int iIndex = lvi.Index;
				switch(iIndex)
				{
					case 0:
						//Number of fast pulses.
						lb.Items.Add("2");
						lb.Items.Add("3");
						lb.Items.Add("4");
						lb.Items.Add("5");
						break;
					// Only pulse 1 offers "vs Previous". Like "vs OC", it is a non-"vs Ref"
					// choice, so it gets the highest-range potential bounds in ListBoxSelChange
					// and CheckLimits.
					case 1:
						// Pulse one
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						lb.Items.Add("vs Previous");
						break;
					case 2:
						// Pulse two
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						break;
					case 3:
						// Pulse three
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						break;
					case 4:
						// Pulse four
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						break;
					case 5:
						// Pulse five
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						break;
					default:
						break;
				}
			}
			else if (lv.Name == "InstrumentProperties")
			{
				int iIndex = lvi.Index;
				switch(iIndex)
				{
					case 0:
						//Instrument current range.
						foreach (string s in InstrumentLimts.CurrentRanges)
						{
							lb.Items.Add(s);
						}
						break;

					case 1:
						//Instrument voltage range.
						foreach (string s in InstrumentLimts.VoltageRanges)
						{
							lb.Items.Add(s);
						}
						break;
					// "Auto" is sent as "4/4" by ActionScript; only the saved file keeps "Auto".
					case 2:
						// custom acquisition mode.
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						break;
					case 3:
						foreach (string s in InstrumentLimts.Electrometer)
						{
							lb.Items.Add(s);
						}
						break;
					case 4:
					case 5:
					case 6:
						foreach (string s in InstrumentLimts.Filters)
						{
							lb.Items.Add(s);
						}
						break;
					case 7:
						foreach (string s in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(s);
						}
						break;
					case 8:
						foreach (string s in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(s);
						}
						break;
					default:
						break;
				}
			}
			else if (lv.Name == "Limits")
			{
				int iIndex = m_iSelSubItemIndex;
				switch(iIndex)
				{
					case 0:
						// Limit1 type
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
						lb.Items.Add("Charge(C)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("E2 Potential(V)");
						break;
					case 1:
						// Limit1 direction
						lb.Items.Add("<");
						lb.Items.Add(">");
						break;
					default:
						break;
				}
			}
			else if (lv.Name == "CellProperties")
			{
				int iIndex = lvi.Index;
				switch(iIndex)
				{
					case 0:
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1:
						lb.Items.Add("External");
						// "Internal" appears only when InstrumentLimts.IsInternalCellSupported is
						// true.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
					default:
						break;
				}
			}
		}

		public override string ActionName
		{
			get { return "Fast Potential Pulses"; }
		}

		/// <summary>
		/// Selects the "Action" plus iIndex section by setting Tag. If that throws, the section is
		/// added and then selected. Every key below is written into this section.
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
			// These two literal keys are written before the culture switch; they do not depend on
			// Strings.
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			// We're going to save using English numbers (and timescales) so everything is
			// consistent from first save to subsequent load.  Save the current culture info
			CultureInfo OldCulture = Languages.Strings.Culture;
			// Set the culture to English so we get English numbers when using ToString()
			Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// Rows are written under the same keys the constructor reads, with decimals turned
			// into en-US form. The reference columns are stored as plain text.
			PARFile.SetKeyValue(Strings.NumberOfPulses, EndPointProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.PotentialV1 + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.PotentialV1 + "," + Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.PotentialV1 + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[3].Text));
			PARFile.SetKeyValue(Strings.PotentialV2 + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.PotentialV2 + "," + Strings.Versus, EndPointProperties.Items[2].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.PotentialV2 + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[3].Text));
			PARFile.SetKeyValue(Strings.PotentialV3 + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.PotentialV3 + "," + Strings.Versus, EndPointProperties.Items[3].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.PotentialV3 + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[3].Text));
			PARFile.SetKeyValue(Strings.PotentialV4 + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[4].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.PotentialV4 + "," + Strings.Versus, EndPointProperties.Items[4].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.PotentialV4 + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[4].SubItems[3].Text));
			PARFile.SetKeyValue("Potential (V) 5" + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[5].SubItems[1].Text));
			PARFile.SetKeyValue("Potential (V) 5" + "," + Strings.Versus, EndPointProperties.Items[5].SubItems[2].Text);
			PARFile.SetKeyValue("Potential (V) 5" + "," + Strings.WidthS, ConvertNDStoEnglishCulture(EndPointProperties.Items[5].SubItems[3].Text));			

			PARFile.SetKeyValue(Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.Cycles, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			// Total Points is saved unconverted because MakeAnyCalculations writes it as an
			// integer.
			PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.TotalDuration, ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));

			PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);	
			PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);			

			PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

			// Save the limits
			SaveCommonLimits(Limits, PARFile);

			// Set the culture back
			Languages.Strings.Culture = OldCulture;
		}

		/// <summary>
		/// Pulse rows 1 to N are listed, where N is the pulse count; for N = 3 that is rows 1, 2
		/// and 3. Row 0 (the count) and unused pulses are skipped, and the other four lists follow.
		/// </summary>
		public override string GetParameters()
		{
			string strResult = ActionName + ":\n";
			int iNumPulses = Convert.ToInt32(EndPointProperties.Items[0].SubItems[1].Text);
			int i = 0;
			foreach (ListViewItem lvi in EndPointProperties.Items)
			{
				if (i > 0 && i <= iNumPulses)
				{
					strResult += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text;
					strResult += ",  " + Strings.WidthS + " = " + lvi.SubItems[3].Text + "\n";
				}
				i++;
			}
			strResult += GetCommonParameters(ScanProperties);
			strResult += GetCommonParameters(InstrumentProperties);
			strResult += GetCommonParameters(CellProperties);
			strResult += GetCommonParameters(Limits);
			return strResult;
		}

		/// <summary>
		/// Negatives are refused only for rows whose label equals WidthS, TimePerPointS or Cycles.
		/// Every other row, including the potential rows, accepts a sign.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if (lviSelectedItem.Text == Strings.WidthS || lviSelectedItem.Text == Strings.TimePerPointS || lviSelectedItem.Text == Strings.Cycles)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Starts by restoring normal colour to the current-range and electrometer rows. With
		/// booster information present, the current range is forced to the first available range
		/// and the electrometer to "Differential", both greyed. When only one electrometer choice
		/// exists, it is applied afterwards and overrides that text. The voltage-range row is
		/// greyed when no voltage ranges are defined.
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[3].SubItems[1].Text = "Differential"; // instrument mode
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}
			if (InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}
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

		private void CellProperties_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
