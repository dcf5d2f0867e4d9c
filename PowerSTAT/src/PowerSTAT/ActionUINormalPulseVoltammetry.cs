/*
 * Lets the user edit the settings of one normal pulse voltammetry step in six list views, and
 * turns those settings into a parameter file section and a DCPULSE script line. The constructor
 * reads the saved values with the resource culture set to en-US, converts the numbers to the
 * current culture, and then applies the display rules for iR compensation, current range and the
 * E2 filter. The base class routes edits through the overrides here. LoadListBox supplies the
 * choices, CheckLimits and CheckLimitsOnEditLeave validate typed values, and ListBoxSelChange
 * applies the side effects of a choice. SaveToFile writes every value back under the same keys the
 * constructor reads, and ActionScript reads the same rows by index, so rows must never be
 * reordered.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// A step editor whose state is only the text in its list views. Every method addresses rows
	/// and columns by fixed index, so it depends on the item order built in InitializeComponent.
	/// </summary>
	public class ActionUINormalPulseVoltammetry : ActionUI
	{
		#region Constructors & Destructor
		/// <summary>
		/// Builds the lists, relabels them, fills them from the current section of PARFile, and
		/// registers them with the base class. The order below matters: the model default is set
		/// before the file is read, and the colour and visibility rules run only after all values
		/// are loaded.
		/// </summary>
		public ActionUINormalPulseVoltammetry(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			InitializeComponent();
			LocalLanguageSupport();

			// The keys are built from Strings, so the resource culture is switched to en-US here.
			// That makes the keys resolve to their en-US text whatever the UI language is, which
			// keeps them matching what SaveToFile wrote.
			System.Globalization.CultureInfo OldCult = Strings.Culture;
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
			// Any exception in this block ends the reads. Rows not reached keep their designer or
			// model defaults, and the culture is still restored below because the catch swallows
			// the exception.
			try
			{
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					// This must come before the file values are read. A saved electrometer mode
					// still overrides the BRILAVEL4000 default of Single Ended.
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}
				
				// A stored "1MHz" bandwidth on a BRILAVEL4000 is rewritten as "High Speed" before
				// it is copied into the list.
				if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit)=="1MHz") 
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");

				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus);
				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus);
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.PulseWidthS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepHeightMV);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepWidthS);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ScanRateMVS);
				ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
				// The voltage range key is a literal rather than a Strings entry. A failure
				// reading it is caught locally so that the reads after it still run.
				try {InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");}
				catch (System.Exception) {}
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
				{try {InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);}
				catch (System.Exception) {}}
				InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

				PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.UserDefinedOhms);
				PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.UsePrevious);

				// The two limit rows are loaded by the base class before the LCI bandwidth row is
				// read, so that row is read after them.
				LoadCommonLimits(Limits, PARFile);
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
			}
			catch (System.Exception)
			{
			}
			// Restored only after every read, so the keys above never resolve in the UI language.
			Strings.Culture = OldCult;

			// Convert to the current culture
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
			ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
			PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

			// IR compensation handling
			if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled") 
				PFIR.Visible = true;
			// This runs after the Enabled check so that it wins. With an Auto current range, iR
			// compensation is forced to Disabled and greyed out, and PFIR is hidden even if the
			// file said Enabled.
			if (InstrumentProperties.Items[0].SubItems[1].Text == "Auto") 
			{
				InstrumentProperties.Items[8].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else 
				InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;

			// Only greys the E2 filter row. Its value is still saved and still written into the
			// action script.
			if (!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
			}
			ActionId = VersaStatCommonDefinitions.ACTIONID.NORMALPULSEVOLTAMMETRY;

			//Add lists to capabilities
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(PFIR);
			m_capabilities.Add(Limits);
		}

		/// <summary>
		/// Puts localized headers and row labels on the lists. Several methods compare a row's Text
		/// with these same Strings values, so a label must come from the same entry that those
		/// comparisons use. Row 1 of InstrumentProperties keeps its designer text, "Voltage Range",
		/// which is the literal that ListBoxSelChange tests.
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.EndPointProperties.Columns[0].Text = Strings.EndpointProperties;
			this.EndPointProperties.Columns[1].Text = Strings.Value;
			this.EndPointProperties.Columns[2].Text = Strings.Versus;
			this.EndPointProperties.Items[0].Text = Strings.InitialPotentialV;
			this.EndPointProperties.Items[1].Text = Strings.FinalPotentialV;
			this.ScanProperties.Columns[0].Text = Strings.ScanProperties;
			this.ScanProperties.Columns[1].Text = Strings.Value;
			this.ScanProperties.Items[0].Text = Strings.PulseWidthS;
			this.ScanProperties.Items[1].Text = Strings.StepHeightMV;
			this.ScanProperties.Items[2].Text = Strings.StepWidthS;
			this.ScanProperties.Items[3].Text = Strings.ScanRateMVS;
			this.ScanProperties.Items[4].Text = Strings.TotalPoints;
			this.InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			this.InstrumentProperties.Columns[1].Text = Strings.Value;
			this.InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			this.InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
			this.InstrumentProperties.Items[3].Text = Strings.EFilter;
			this.InstrumentProperties.Items[4].Text = Strings.E2Filter;
			this.InstrumentProperties.Items[5].Text = Strings.IFilter;
			this.InstrumentProperties.Items[6].Text = Strings.BandwidthLimit;
			this.InstrumentProperties.Items[7].Text = Strings.LCIBandwidthLimit;
			this.InstrumentProperties.Items[8].Text = Strings.IRCompensation;
			this.CellProperties.Columns[0].Text = Strings.CellProperties;
			this.CellProperties.Columns[1].Text = Strings.Value;
			this.CellProperties.Items[0].Text = Strings.LeaveCellON;
			this.CellProperties.Items[1].Text = Strings.CellToUse;
			this.PFIR.Columns[0].Text = Strings.Compensation;
			this.PFIR.Columns[1].Text = Strings.Value;
			this.PFIR.Items[0].Text = Strings.UserDefinedOhms;
			this.PFIR.Items[1].Text = Strings.UsePrevious;
			this.Limits.Columns[0].Text = Strings.Limits;
			this.Limits.Columns[1].Text = Strings.Direction;
			this.Limits.Columns[2].Text = Strings.Value;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container, if one was created, before the base control
			// disposes.
			if(disposing && (components != null)) 
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// This list is hidden at design time. It is shown only while iR compensation is Enabled
		/// and the advanced view is on.
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Has two rows, each with a parameter, a direction and a value. Both rows are read by
		/// fixed index in ActionScript.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Has five rows. Scan Rate and Total Points are grey and are computed by
		/// MakeAnyCalculations rather than typed in.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.ComponentModel.Container components = null;


		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Pulse Width (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Width (s)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new string[] {
            "Scan Rate (mV/s)",
            "5"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "202"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.PFIR = new System.Windows.Forms.ListView();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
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
            this.PFIR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PFIR.FullRowSelect = true;
            this.PFIR.GridLines = true;
            this.PFIR.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem1.Tag = "0~1";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem2.Tag = "0~2";
            listViewItem2.UseItemStyleForSubItems = false;
            this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.PFIR.Location = new System.Drawing.Point(398, 123);
            this.PFIR.MultiSelect = false;
            this.PFIR.Name = "PFIR";
            this.PFIR.Scrollable = false;
            this.PFIR.Size = new System.Drawing.Size(168, 64);
            this.PFIR.TabIndex = 19;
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
            listViewItem3.Tag = "2~2~1";
            listViewItem3.UseItemStyleForSubItems = false;
            listViewItem4.Tag = "2~2~1";
            listViewItem4.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem3,
            listViewItem4});
            this.Limits.Location = new System.Drawing.Point(228, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(171, 64);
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
            this.columnHeader10.Width = 63;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 54;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 52;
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
            listViewItem12.Tag = "0~2";
            listViewItem12.UseItemStyleForSubItems = false;
            listViewItem13.Tag = "0~2";
            listViewItem13.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13});
            this.InstrumentProperties.Location = new System.Drawing.Point(200, 75);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(191, 183);
            this.InstrumentProperties.TabIndex = 17;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = System.Windows.Forms.View.Details;
            this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
            this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 113;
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
            this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ScanProperties.FullRowSelect = true;
            this.ScanProperties.GridLines = true;
            this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem14.Tag = "0~1";
            listViewItem14.UseItemStyleForSubItems = false;
            listViewItem15.Tag = "0~1";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem16.Tag = "0~1";
            listViewItem16.UseItemStyleForSubItems = false;
            listViewItem17.Tag = "0~0";
            listViewItem18.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem14,
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18});
            this.ScanProperties.Location = new System.Drawing.Point(0, 75);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 114);
            this.ScanProperties.TabIndex = 16;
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
            this.columnHeader7.Width = 85;
            // 
            // EndPointProperties
            // 
            this.EndPointProperties.AutoArrange = false;
            this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem19.Tag = "0~1~2";
            listViewItem19.UseItemStyleForSubItems = false;
            listViewItem20.Tag = "0~1~2";
            listViewItem20.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem19,
            listViewItem20});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(221, 64);
            this.EndPointProperties.TabIndex = 15;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Endpoint Properties";
            this.columnHeader1.Width = 105;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 51;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 66;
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
            listViewItem21.Tag = "0~2";
            listViewItem21.UseItemStyleForSubItems = false;
            listViewItem22.Tag = "0~2";
            listViewItem22.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem21,
            listViewItem22});
            this.CellProperties.Location = new System.Drawing.Point(406, 0);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(161, 64);
            this.CellProperties.TabIndex = 21;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
            this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 95;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 64;
            // 
            // ActionUINormalPulseVoltammetry
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.PFIR);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUINormalPulseVoltammetry";
            this.ResumeLayout(false);

		}
		#endregion

		#region Events
		/// <summary>
		/// WinForms raises MouseDown before Click, so HandleClick can use the position stored by
		/// the MouseDown handler to find the cell that was clicked.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		/// <summary>
		/// Records the press position in the shared fields that the following Click reads. All six
		/// MouseDown handlers write to the same pair of fields.
		/// </summary>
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

		private void PFIR_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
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

		#region Overrides
		/// <summary>
		/// Shrinks each list to 5 px below its last row, then moves the list beneath it to 5 px
		/// below its new bottom. Scan follows EndPoint, Instrument follows Limits, and PFIR follows
		/// Cell. Each list is resized before the list below it is moved, and each list must keep at
		/// least one item, because Items.Count-1 is used as an index.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom+5);
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom+5);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom+5);
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom+5);
			InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X, Limits.Bottom+5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom+5);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom+5);
			PFIR.Location = new System.Drawing.Point(PFIR.Location.X, CellProperties.Bottom+5);
			PFIR.Size = new System.Drawing.Size(PFIR.Width, PFIR.Items[PFIR.Items.Count-1].Bounds.Bottom+5);
		}

		public override int[] DefaultGraphTypeIndex()
		{
			int[] iGraphTypes = {5};
			return iGraphTypes;
		}

		/// <summary>
		/// Builds one DCPULSE call with its comma-separated fields in the order the trailing
		/// comments name. Numbers are converted to en-US form, and the choice texts are written
		/// exactly as they appear in the lists.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string strActionScript = "";
				double dblPulseWidth	= System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				double dblQuietTime		= 0;
				// Converts mV to V, then applies the instrument scale and polarity. For example,
				// 10 mV with a factor of 1 and a multiplier of 1 gives 0.01.
				double dblStepHeight	= System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
				// The field written here is the step width minus the pulse width. For example, a
				// step width of 2 s and a pulse width of 1 s write 1.
				double dblStepWidth		= System.Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text) - dblPulseWidth;
				// The endpoints are scaled the same way as the step height but are already in
				// volts. A final potential of -1 with a multiplier of -1 becomes 1.
				double dblEpStart		= System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
				double dblEpFinal		= System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
				double dblHH			= System.Math.Abs(System.Math.Max(dblEpStart, dblEpFinal) - System.Math.Min(dblEpStart, dblEpFinal));
				strActionScript		+= "DCPULSE(";
				strActionScript		+= ConvertNDStoEnglishCulture(dblEpStart.ToString()) + ",";			//dcStart
				strActionScript		+= EndPointProperties.Items[0].SubItems[2].Text + ",";				//dcStartVs
				strActionScript		+= ConvertNDStoEnglishCulture(dblEpFinal.ToString()) + ",";			//dcFinal
				strActionScript		+= EndPointProperties.Items[1].SubItems[2].Text + ",";				//dcFinalVs
				strActionScript		+= ConvertNDStoEnglishCulture(dblStepHeight.ToString()) + ",";	//dcStep
				strActionScript		+= ConvertNDStoEnglishCulture(dblStepWidth.ToString()) + ",";	//Pre-Step Quiet Time
				strActionScript		+= ConvertNDStoEnglishCulture(dblQuietTime.ToString())	+ ",";	//dcDelay
				strActionScript		+= ConvertNDStoEnglishCulture(dblPulseWidth.ToString())	+ ",";	//dcNpw
				strActionScript		+= "1,";										//Cycles
					strActionScript		+= "4/4,";
				strActionScript		+= "PSTAT,";									//CellIndex
					strActionScript		+= FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";			// Limits1Param
				strActionScript		+= Limits.Items[0].SubItems[1].Text + ",";			// Limits1Direction
				strActionScript		+= ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text)	+ ",";	// Limits1Value
					strActionScript		+= FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";			// Limits2Param
				strActionScript		+= Limits.Items[1].SubItems[1].Text + ",";			// Limits2Direction
				strActionScript		+= ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text)	+ ",";	// Limits2Value
				// Instrument rows are written in the order 0, 2, 3, 4, 5 and 8, then 6, 7 and 1
				// near the end. This order is not the order of the rows in the list.
				strActionScript		+= InstrumentProperties.Items[0].SubItems[1].Text + ",";	//IRange
				strActionScript		+= InstrumentProperties.Items[2].SubItems[1].Text + ",";	//ERange
				strActionScript		+= InstrumentProperties.Items[3].SubItems[1].Text + ",";	//EFilter
				strActionScript		+= InstrumentProperties.Items[4].SubItems[1].Text + ",";	//E2Filter
				strActionScript		+= InstrumentProperties.Items[5].SubItems[1].Text + ",";	//IFilter
				strActionScript		+= InstrumentProperties.Items[8].SubItems[1].Text + ",";	//IRCompensation
				strActionScript		+= ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";	//Pre-determined Filter
					strActionScript		+= PFIR.Items[1].SubItems[1].Text + ",";		//UsePrevious
				strActionScript		+= CellProperties.Items[1].SubItems[1].Text	+ ",";		// Cell= External or Internal
				strActionScript		+= CellProperties.Items[0].SubItems[1].Text	+ ",";		// LeaveCellOn= Yes or N0
				strActionScript		+= InstrumentProperties.Items[6].SubItems[1].Text	+ ",";	// VoltageFilter
				strActionScript		+= InstrumentProperties.Items[7].SubItems[1].Text	+ ",";	// LCIRange
				strActionScript		+= InstrumentProperties.Items[1].SubItems[1].Text	+ ",";	// VoltageRange (Bi-Pot)
				strActionScript	+= "Fast)";

				return strActionScript;
			}
		}
		
		public override bool AcqInProgress
		{
			// Enables editing only when no acquisition is running and Administration allows
			// property changes. In every other case the whole control is disabled.
			set
			{
				if(value == false && Administration.CanModifyProperties())
					this.Enabled = true;
				else
					this.Enabled = false;
			}
		}

		/// <summary>
		/// Applies the side effects of a choice made in a dropdown. The choice itself is passed in
		/// as lb.Text.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			// IR Compensation handling
			if (strProperty == Strings.IRCompensation)
			{
				string strSelectedVal = lb.Text;
				if (strSelectedVal == "Enabled")
					PFIR.Visible = true;
				else
					PFIR.Visible = false;
			}

			// An Auto current range turns iR compensation off and greys it, the same rule the
			// constructor applies on load. Any other range only restores its colour and does not
			// re-enable it.
			if (strProperty == Strings.CurrentRange)
			{
				string temp = lb.Text;
				if (temp == "Auto") 
				{
					InstrumentProperties.Items[8].ForeColor = Color.DimGray;
					InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
					PFIR.Visible = false;
				}
				else
					InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;

				// This rule applies only when the limits name contains this model string. The
				// electrometer row is greyed only for the three highest ranges.
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					// On a BRILAVEL4000, the 200mA, 2A and 20A ranges force the electrometer to
					// Differential and grey it out. Lower ranges only restore the colour and keep
					// the current mode.
					if (temp == "200mA" || temp == "2A" || temp == "20A") 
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
			else if (strProperty == "Voltage Range")
			{
				VoltageRange = lb.Text;
				double dblSelectedVal = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				double MAP = EndPointProperties.Items[0].SubItems[2].Text == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double MIP = EndPointProperties.Items[0].SubItems[2].Text == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if (dblSelectedVal > MAP)
					EndPointProperties.Items[0].SubItems[1].Text = MAP.ToString(CultureInfo.CurrentCulture);
				if (dblSelectedVal < MIP)
					EndPointProperties.Items[0].SubItems[1].Text = MIP.ToString(CultureInfo.CurrentCulture);

				dblSelectedVal = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
				MAP = EndPointProperties.Items[1].SubItems[2].Text == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				MIP = EndPointProperties.Items[1].SubItems[2].Text == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if (dblSelectedVal > MAP)
					EndPointProperties.Items[1].SubItems[1].Text = MAP.ToString(CultureInfo.CurrentCulture);
				if (dblSelectedVal < MIP)
					EndPointProperties.Items[1].SubItems[1].Text = MIP.ToString(CultureInfo.CurrentCulture);

				// The step height is held in mV, so it is divided by 1000 before it is compared
				// with the volt bounds. A clamped value is written back multiplied by 1000.
				dblSelectedVal = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				if (dblSelectedVal / 1000 < MinAppliedPotential)
					ScanProperties.Items[1].SubItems[1].Text = (MinAppliedPotential * 1000).ToString(CultureInfo.CurrentCulture);
				if (dblSelectedVal / 1000 > MaxAppliedPotential)
					ScanProperties.Items[1].SubItems[1].Text = (MaxAppliedPotential * 1000).ToString(CultureInfo.CurrentCulture);
			}
			else if (strProperty == Strings.InitialPotentialV || strProperty == Strings.FinalPotentialV)
			{
				string temp = lb.Text;
				double MAP = temp == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double MIP = temp == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				ListViewItem lvi = null;
				if (strProperty == Strings.InitialPotentialV)
					lvi = EndPointProperties.Items[0];
				else if (strProperty == Strings.FinalPotentialV)
					lvi = EndPointProperties.Items[1];
				if (lvi != null)
				{
					double dblSelectedVal = System.Convert.ToDouble(lvi.SubItems[1].Text);
					if (dblSelectedVal > MAP)
						lvi.SubItems[1].Text = MAP.ToString(CultureInfo.CurrentCulture);
					if (dblSelectedVal < MIP)
						lvi.SubItems[1].Text = MIP.ToString(CultureInfo.CurrentCulture);
				}
			}
		}

		/// <summary>
		/// Shows or hides the advanced lists. PFIR returns only if iR compensation currently reads
		/// Enabled, so turning the view on never shows it while compensation is Disabled.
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
		/// The four labels listed here must stay non-negative. Potentials and limit values may be
		/// negative.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if (lviSelectedItem.Text == Strings.PulseHeightMV || lviSelectedItem.Text == Strings.PulseWidthS || lviSelectedItem.Text == Strings.StepHeightMV || lviSelectedItem.Text == Strings.StepWidthS) 
				return false;

			return true;
		}

		/// <summary>
		/// Recomputes the grey scan rows from the current list texts. For example, a step height of
		/// 10 mV and a step width of 2 s give a scan rate of 5.
		/// </summary>
		private void MakeAnyCalculations()
		{
			const int iDataPtAdjustment = 2;
			double dblInitPotential = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);//V
			double dblFinalPotential = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);//V 
			double dblPotentialRange = System.Math.Abs(System.Math.Max(dblInitPotential, dblFinalPotential) - System.Math.Min(dblInitPotential, dblFinalPotential));
			double dblStepWidth = System.Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);
			double dblStepHeight = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);//mV

			ScanProperties.Items[3].SubItems[1].Text = System.Convert.ToDouble((dblStepHeight) / (dblStepWidth)).ToString();
			// Counts steps over the potential range and doubles them, then adds 2. For example,
			// from 0 V to -1 V with a 10 mV step: 1 / 0.01 = 100, plus 0.5 truncates to 100, times
			// 2 is 200, plus 2 is 202.
			ScanProperties.Items[4].SubItems[1].Text = System.Convert.ToInt32((int)(dblPotentialRange / (System.Math.Abs(dblStepHeight) / 1000) + 0.5) * 2 + iDataPtAdjustment).ToString();
		}

		/// <summary>
		/// Raises the pulse or step width to the instrument minimum, then enforces pulse width &lt;
		/// step width. Widths are written with at most nine decimals.
		/// </summary>
		protected override void CheckLimitsOnEditLeave (ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dblValue = System.Convert.ToDouble(strNewValue);
			if (lviSelectedItem.Text == Strings.PulseWidthS && dblValue < InstrumentLimts.MinStepWidth) 
			{
				dblValue = InstrumentLimts.MinStepWidth;
				ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
			}
			if (lviSelectedItem.Text == Strings.StepWidthS && dblValue < InstrumentLimts.MinStepWidth) 
			{
				dblValue = InstrumentLimts.MinStepWidth;
				ScanProperties.Items[2].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
			}
			if (lviSelectedItem.Text == Strings.PulseWidthS || lviSelectedItem.Text == Strings.StepWidthS) 
			{
				double dblPulseWidth = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				double dblStepWidth = System.Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);
				// On a conflict, the pulse width is set to a tenth of the step width. For example,
				// a pulse of 2 s and a step of 2 s give a pulse of 0.2 s. If the step width is
				// 0.0001 or less, the step width is set to ten times the pulse width instead.
				if (dblPulseWidth >= dblStepWidth) 
				{
					System.Windows.Forms.MessageBox.Show(Strings.PulseWidthMustBeLessThanStepWidth, Strings.ErrorInScanProperties, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
					if (dblStepWidth > 0.0001)
						ScanProperties.Items[0].SubItems[1].Text = (dblStepWidth / 10).ToString("0.#########");
					else
						ScanProperties.Items[2].SubItems[1].Text = (dblPulseWidth * 10).ToString("0.#########");
				}
			}
		}

		/// <summary>
		/// Rejects endpoint values outside the MAP and MIP bounds for the row's reference, and step
		/// or pulse heights that are negative or above MaxAppliedPotential in mV. Values that pass
		/// trigger a recalculation, which reads the values already in the lists, not strNewValue.
		/// If the text fails to parse, the catch skips the recalculation and the method still
		/// returns true.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dblValue = System.Convert.ToDouble(strNewValue);
				if (lviSelectedItem.Text == Strings.InitialPotentialV || lviSelectedItem.Text == Strings.FinalPotentialV)
				{
					string temp = lviSelectedItem.SubItems[2].Text;
					double MAP = temp == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
					double MIP = temp == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
					if (dblValue > MAP || dblValue < MIP)
					{
						return false;
					}
				}
				
				if (lviSelectedItem.Text == Strings.PulseHeightMV)
				{
					if (dblValue > (MaxAppliedPotential*1000) || dblValue < 0)
					{
						return false;
					}
				}

				if (lviSelectedItem.Text == Strings.StepHeightMV)
				{
					if (dblValue > (MaxAppliedPotential*1000) || dblValue < 0)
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
		/// Fills the dropdown for the clicked cell. A list or cell with no case here gets an empty
		/// box, which is the case for every scan row and for every limit value.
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
			}
			else if (lv.Name == "ScanProperties")
			{
			}
			else if (lv.Name == "InstrumentProperties")
			{
				int iIndex = lvi.Index;
				switch (iIndex)
				{
					case 0:
						foreach(string temp in InstrumentLimts.CurrentRanges)
							lb.Items.Add(temp);
						break;
					case 1:
						foreach(string temp in InstrumentLimts.VoltageRanges)
							lb.Items.Add(temp);
						break;
					case 2:
						foreach(string temp in InstrumentLimts.Electrometer)
							lb.Items.Add(temp);
						break;
					case 3:
					case 4:
					case 5:
						foreach(string temp in InstrumentLimts.Filters)
							lb.Items.Add(temp);
						break;
					case 6:
						foreach(string temp in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(temp);
						break;
					case 7:
						foreach(string temp in InstrumentLimts.LCIBandwidthLimits)
							lb.Items.Add(temp);
						break;
					case 8:
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
				}
			}
			else if (lv.Name == "Limits")
			{
				// In the limit rows the choice depends on the column, not the row: column 0 takes
				// a parameter and column 1 a direction.
				int iIndex = m_iSelSubItemIndex;
				switch (iIndex)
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
					case 0: //Leave cell ON
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1: //Cell to use
						lb.Items.Add("External");
						// "Internal" is offered only when the instrument limits report an internal
						// cell.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
				}
			}
		}

		public override string ActionName
		{
			get
			{
				return "Normal Pulse Voltammetry";
			}
		}

		/// <summary>
		/// Selects the section "Action" plus the index, creating it when selecting it throws, and
		/// writes every row under the keys the constructor reads. Numbers are written in en-US
		/// form, while Total Points, an integer, and the choice texts are written as shown.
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

			System.Globalization.CultureInfo OldCult = Strings.Culture;
			// Same culture switch as in the constructor, so the keys written here are the en-US
			// ones that the constructor looks up.
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
			PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Value,		ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus,		EndPointProperties.Items[0].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Value,			ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus,		EndPointProperties.Items[1].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.PulseWidthS,									ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.StepHeightMV,									ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.StepWidthS,									ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.ScanRateMVS,									ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.TotalPoints,									ScanProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CurrentRange,									InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange",										InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode,								InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter,										InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter,										InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter,										InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit,								InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit,								InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IRCompensation,								InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LeaveCellON,									CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse,										CellProperties.Items[1].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.UserDefinedOhms,								ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.UsePrevious,									PFIR.Items[1].SubItems[1].Text);

			SaveCommonLimits(Limits, PARFile);
			Strings.Culture = OldCult;
		}

		/// <summary>
		/// Produces a text summary, one line per row. For example, an endpoint row gives "  Initial
		/// Potential (V) = 0 vs Ref". The other lists are formatted by GetCommonParameters.
		/// </summary>
		public override string GetParameters()
		{
			string strParameters = ActionName + ":\n";
			foreach (ListViewItem lvit in EndPointProperties.Items)
				strParameters += "  " + lvit.SubItems[0].Text + " = " + lvit.SubItems[1].Text + " " + lvit.SubItems[2].Text + "\n";
			strParameters += GetCommonParameters(ScanProperties);
			strParameters += GetCommonParameters(InstrumentProperties);
			strParameters += GetCommonParameters(PFIR);
			strParameters += GetCommonParameters(CellProperties);
			strParameters += GetCommonParameters(Limits);
			return strParameters;
		}

		/// <summary>
		/// Resets the current range and electrometer colours first, then reapplies the greyed
		/// overrides. With a booster defined, the first current range and Differential are forced.
		/// A single electrometer option overrides that Differential, because it runs second.
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
			if(m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}
			if(InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			// With no voltage ranges in the limits, the row is only greyed. Its text is still
			// saved and still scripted.
			if (InstrumentLimts.VoltageRanges==null)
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
		#endregion
	}
}
