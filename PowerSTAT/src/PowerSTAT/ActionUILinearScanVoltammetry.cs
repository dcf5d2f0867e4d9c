/*
 * Builds the property panel for a linear scan voltammetry action, where six list views (endpoints,
 * scan, instrument, limits, cell and iR compensation) hold every parameter as cell text. The
 * constructor reads a PARFile2 section under en-US key names, converts the numeric cells to the
 * current culture, and then applies device-specific defaults and greying. Edits go through the
 * overridden hooks: LoadListBox fills the choice lists, CheckLimits validates typed numbers and
 * ListBoxSelChange reacts to picks. MakeAnyCalculations keeps Total Points and Duration in step
 * with the endpoints and scan rate. ActionScript turns the same cells into a DCRamp_ command
 * string, and SaveToFile writes them back with numbers in English form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// Property panel for the linear scan voltammetry action.
	/// </summary>
	public class ActionUILinearScanVoltammetry : PowerSTAT.ActionUI
	{
		/// <summary>
		/// Two limit rows, each with limit type, direction and value columns; ActionScript reads
		/// both rows by index.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Nine rows whose order is relied on by index everywhere: 0 current range, 1 voltage
		/// range, 2 electrometer, 3 to 5 filters, 6 and 7 bandwidth limits, 8 iR compensation.
		/// </summary>
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Row 0 is the editable scan rate; rows 1 (Total Points) and 2 (Duration) are greyed and
		/// written only by MakeAnyCalculations.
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
		/// <summary>
		/// Hidden by the designer; it is shown only while iR compensation reads "Enabled" and the
		/// advanced view is on.
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Disposed in Dispose together with the base class resources.
		/// </summary>
		private System.ComponentModel.Container components;


		public ActionUILinearScanVoltammetry(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
			: base(_Device, limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs before the culture switch below, so headers and row labels use the user's
			// language, while the file keys built afterwards do not.
			LocalLanguageSupport();

			// Strings supplies both row labels and file key names, so it is pointed at en-US while
			// keys are built and restored at the end, whatever the UI language is.
			CultureInfo saveCulture = Strings.Culture;
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");			// we save all the action parameters independent of locale

			// A throw from any read in this block ends the whole block, so every later row keeps
			// its designer or earlier default; only the voltage range and E2 filter reads have
			// their own guards.
			try
			{
				// These defaults go in before the file is read. The file's filter reads are skipped
				// for a PMC200, which offers only its default filter;
				// its bandwidth key overwrites the default.
				if (m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
				}

				// For BRILAVEL4000 limits the electrometer default becomes "Single Ended"; the
				// electrometer key read further down replaces it when that read succeeds.
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}

				// A stored bandwidth of "1MHz" is rewritten in the file as "High Speed" for
				// BRILAVEL4000 limits. It must happen before the read of the bandwidth key further
				// down, which then picks up the new text.
				if (limits.Name.Contains("BRILAVEL4000") && 
					PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")
				{
					PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, "High Speed");
				}

				// Endpoint keys join the row label and the column name with a comma, so each
				// endpoint has a separate value key and versus key.
				EndPointProperties.Items[0].SubItems[1].Text   = PARFile.GetKeyValue(Languages.Strings.InitialPotentialV+","+Languages.Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text   = PARFile.GetKeyValue(Languages.Strings.InitialPotentialV+","+Languages.Strings.Versus);

				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.FinalPotentialV+","+Languages.Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text   = PARFile.GetKeyValue(Languages.Strings.FinalPotentialV+","+Languages.Strings.Versus);

				ScanProperties.Items[0].SubItems[1].Text  = PARFile.GetKeyValue(Languages.Strings.ScanRateVS);
				ScanProperties.Items[1].SubItems[1].Text  = PARFile.GetKeyValue(Languages.Strings.TotalPoints);

				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CurrentRange);
				
				// The voltage range key is a fixed literal rather than a localized name; if this
				// read throws, the designer value "+/-6V" stays and loading goes on.
				try{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}catch(System.Exception){}

				InstrumentProperties.Items[2].SubItems[1].Text   = PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
				// A PMC200 keeps the filter defaults set above, so its file filter keys are never
				// read.
				if (!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[3].SubItems[1].Text   = PARFile.GetKeyValue(Languages.Strings.EFilter);
				// Guarded on its own so a failing E2 filter read keeps "Auto" without skipping the
				// rows after it.
				try{
					InstrumentProperties.Items[4].SubItems[1].Text   = PARFile.GetKeyValue(Languages.Strings.E2Filter);
				}catch(System.Exception){}

				InstrumentProperties.Items[5].SubItems[1].Text   = PARFile.GetKeyValue(Languages.Strings.IFilter);
				}
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IRCompensation);

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);

				PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.UserDefinedOhms);
				PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.UsePrevious);

				// Fills both Limits rows from the file through the shared base-class loader.
				LoadCommonLimits(Limits,PARFile);

				// Read last, after the PMC200 default and the BRILAVEL4000 rewrite of the stored
				// value, and after everything else, so a throw in any earlier read leaves both
				// bandwidth rows at their defaults.
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);
			}
			catch(System.Exception){}

			// From here on, Strings comparisons in CheckLimits and ListBoxSelChange use the user's
			// language again, which matches the labels set by LocalLanguageSupport.
			Strings.Culture = saveCulture;

			EndPointProperties.Items[0].SubItems[1].Text	 = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);	
			EndPointProperties.Items[1].SubItems[1].Text	 = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text		 = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			PFIR.Items[0].SubItems[1].Text					 = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

			// The PFIR panel follows the stored iR compensation setting, but the next check can
			// hide it again.
			if(InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
			{
				PFIR.Visible = true;
			} 

			// With an Auto current range or a PMC200, iR compensation is forced to "Disabled" and
			// greyed, and its panel is hidden, even if the file said "Enabled".
			if (InstrumentProperties.Items[0].SubItems[1].Text == "Auto" || m_ParentDevice.PMC200)
			{
				InstrumentProperties.Items[8].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else
				InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText; 

			// Without six-wire measurement the E2 filter row is only greyed; its value is still
			// loaded and still written into the script.
			if (!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray; 
				InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray; 
			}
			ActionId = VersaStatCommonDefinitions.ACTIONID.LINEARSCANVOLTAMMETRY;

			//	Add all property listviews to list.
			m_capabilities.Add(EndPointProperties);
			// Every property list view is registered in m_capabilities, in this order, after all
			// loading is done.
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(Limits);
			m_capabilities.Add(PFIR);

			// Total Points, Duration and the time per point are derived from the loaded endpoints
			// and scan rate before the panel is shown.
			MakeAnyCalculations();
		}

		/// <summary>
		/// Get local language strings.
		/// </summary>
		private void LocalLanguageSupport()
		{
			// Item texts set here are the same Strings values that CheckLimits, ListBoxSelChange
			// and CanBeNegative compare against, so the labels and those checks must stay in the
			// same language.
			EndPointProperties.Columns[0].Text = Strings.StepProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
   			EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Items[0].Text = Strings.InitialPotentialV;
			EndPointProperties.Items[1].Text = Strings.FinalPotentialV;

			ScanProperties.Columns[0].Text  = Strings.ScanProperties;
			ScanProperties.Columns[1].Text  = Strings.Value;
			ScanProperties.Items[0].Text    = Strings.ScanRateVS;
			ScanProperties.Items[1].Text    = Strings.TotalPoints;

			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			// Row 1 (voltage range) is not relabeled; it keeps the designer text "Voltage Range",
			// which ListBoxSelChange matches literally.
			InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = Strings.EFilter;
			InstrumentProperties.Items[4].Text = Strings.E2Filter;
			InstrumentProperties.Items[5].Text = Strings.IFilter;
			InstrumentProperties.Items[6].Text = Strings.BandwidthLimit;
			InstrumentProperties.Items[7].Text = Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[8].Text = Strings.IRCompensation;

			CellProperties.Columns[0].Text		= Strings.CellProperties;
			CellProperties.Columns[1].Text		= Strings.Value;
			CellProperties.Items[0].Text		= Strings.LeaveCellON;
			CellProperties.Items[1].Text		= Strings.CellToUse;

			PFIR.Columns[0].Text = Strings.Compensation;
			PFIR.Columns[1].Text = Strings.Value;
			PFIR.Items[0].Text = Strings.UserDefinedOhms;
			PFIR.Items[1].Text = Strings.UsePrevious;

			Limits.Columns[0].Text = Strings.Limits;
			Limits.Columns[1].Text  = Strings.Direction;
			Limits.Columns[2].Text  = Strings.Value;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose; the base class is
			// disposed in both cases.
			if( disposing )
			{
				if (components != null) 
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
			System.Windows.Forms.ListViewItem listViewItem55 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem56 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem57 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem58 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem59 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem60 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem61 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem62 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem63 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem64 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem65 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem66 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Scan Rate (V/s)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem67 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "1000"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem68 = new System.Windows.Forms.ListViewItem(new string[] {
            "Duration (s)",
            "1"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem69 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem70 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem71 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem72 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem73 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem74 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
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
			this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Limits.FullRowSelect = true;
			this.Limits.GridLines = true;
			this.Limits.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			listViewItem55.Tag = "2~2~1";
			listViewItem55.UseItemStyleForSubItems = false;
			listViewItem56.Tag = "2~2~1";
			listViewItem56.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem55,
            listViewItem56});
			this.Limits.Location = new System.Drawing.Point(228, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(166, 64);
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
			this.columnHeader10.Width = 65;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 54;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 45;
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
			listViewItem57.Tag = "0~2";
			listViewItem57.UseItemStyleForSubItems = false;
			listViewItem58.Tag = "0~2";
			listViewItem58.UseItemStyleForSubItems = false;
			listViewItem59.Tag = "0~2";
			listViewItem59.UseItemStyleForSubItems = false;
			listViewItem60.Tag = "0~2";
			listViewItem60.UseItemStyleForSubItems = false;
			listViewItem61.Tag = "0~2";
			listViewItem61.UseItemStyleForSubItems = false;
			listViewItem62.Tag = "0~2";
			listViewItem62.UseItemStyleForSubItems = false;
			listViewItem63.Tag = "0~2";
			listViewItem63.UseItemStyleForSubItems = false;
			listViewItem64.Tag = "0~2";
			listViewItem64.UseItemStyleForSubItems = false;
			listViewItem65.Tag = "0~2";
			listViewItem65.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem57,
            listViewItem58,
            listViewItem59,
            listViewItem60,
            listViewItem61,
            listViewItem62,
            listViewItem63,
            listViewItem64,
            listViewItem65});
			this.InstrumentProperties.Location = new System.Drawing.Point(199, 71);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(195, 183);
			this.InstrumentProperties.TabIndex = 17;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.SelectedIndexChanged += new System.EventHandler(this.InstrumentProperties_SelectedIndexChanged);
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
			this.columnHeader9.Width = 82;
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
			listViewItem66.Tag = "0~1";
			listViewItem66.UseItemStyleForSubItems = false;
			listViewItem67.Tag = "0~0";
			listViewItem68.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem66,
            listViewItem67,
            listViewItem68});
			this.ScanProperties.Location = new System.Drawing.Point(0, 71);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(191, 83);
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
			this.columnHeader7.Width = 84;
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
			listViewItem69.Tag = "0~1~2";
			listViewItem69.UseItemStyleForSubItems = false;
			listViewItem70.Tag = "0~1~2";
			listViewItem70.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem69,
            listViewItem70});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(220, 64);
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
			this.columnHeader3.Width = 76;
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
			listViewItem71.Tag = "0~2";
			listViewItem71.UseItemStyleForSubItems = false;
			listViewItem72.Tag = "0~2";
			listViewItem72.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem71,
            listViewItem72});
			this.CellProperties.Location = new System.Drawing.Point(402, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(165, 64);
			this.CellProperties.TabIndex = 20;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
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
			this.columnHeader16.Width = 65;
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
			listViewItem73.Tag = "0~1";
			listViewItem73.UseItemStyleForSubItems = false;
			listViewItem74.Tag = "0~2";
			listViewItem74.UseItemStyleForSubItems = false;
			this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem73,
            listViewItem74});
			this.PFIR.Location = new System.Drawing.Point(402, 120);
			this.PFIR.MultiSelect = false;
			this.PFIR.Name = "PFIR";
			this.PFIR.Scrollable = false;
			this.PFIR.Size = new System.Drawing.Size(165, 64);
			this.PFIR.TabIndex = 21;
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
			this.columnHeader13.Width = 105;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 58;
			// 
			// ActionUILinearScanVoltammetry
			// 
			this.Controls.Add(this.PFIR);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.Limits);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Name = "ActionUILinearScanVoltammetry";
			this.ResumeLayout(false);

		}
#endregion

		/// <summary>
		/// Each Click handler hands over to the shared HandleClick in the base class.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		/// <summary>
		/// MouseDown fires before Click, so m_iX and m_iY hold the position of this press when
		/// HandleClick runs; every list view handler below does the same.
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
		/// Fits each list view's height to the bottom of its last row plus 5 pixels, then stacks
		/// dependent views 5 pixels apart: Scan under Endpoints, Instrument under Limits, PFIR
		/// under Cell. Every list view must hold at least one item, since Items[Count - 1] is read.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width,EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);

			//	Scan Properties
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width,ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width,CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);

			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
			InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X ,Limits.Bottom + 5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width,InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
			
			PFIR.Location = new System.Drawing.Point(PFIR.Location.X, CellProperties.Bottom + 5);
			PFIR.Size = new System.Drawing.Size(PFIR.Width,PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 5);

		}

		/// <summary>
		/// Returns a single graph type index.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			int[] d = {1};
			return d; //	LS current
		}

		/// <summary>
		/// Builds the command as one comma-separated string; its field order differs from the row
		/// order (iR compensation and PFIR come before the cell rows, cell-to-use before
		/// leave-cell-on, and the voltage range last), so fields must not be reordered to match the
		/// view.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string scriptLSV = "";

				scriptLSV += "DCRamp_(";
				// The displayed potential is divided by the applied-voltage scale factor and
				// multiplied by the polarity multiplier; for example 1 V with a factor of 1 and a
				// multiplier of -1 gives "-1". ToString uses the current culture, so the result is
				// converted to English form.
				scriptLSV += ConvertNDStoEnglishCulture(((System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) +",";
				scriptLSV +=       EndPointProperties.Items[0].SubItems[2].Text +",";
				scriptLSV += ConvertNDStoEnglishCulture(((System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor) * InstrumentLimts.VoltagePolarityMultiplier).ToString()) +",";
				scriptLSV +=       EndPointProperties.Items[1].SubItems[2].Text +",";
				
				// Total Points and Duration never enter the script; only the scan rate is sent.
				scriptLSV += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) +",";

				scriptLSV += "0,";

				scriptLSV += "ANALOG,";
				scriptLSV += "PSTAT,";

				// Each limit row yields three fields: the type after FixupLimitText, the direction
				// as shown, and the value in English number form.
				scriptLSV += FixupLimitText(Limits.Items[0].SubItems[0].Text) +",";
				scriptLSV +=       Limits.Items[0].SubItems[1].Text +",";
				scriptLSV += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) +",";

				scriptLSV += FixupLimitText(Limits.Items[1].SubItems[0].Text) +",";
				scriptLSV +=	   Limits.Items[1].SubItems[1].Text +",";
				scriptLSV += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) +",";


				scriptLSV +=	   InstrumentProperties.Items[0].SubItems[1].Text +",";
				scriptLSV +=	   InstrumentProperties.Items[2].SubItems[1].Text +",";
				scriptLSV +=	   InstrumentProperties.Items[3].SubItems[1].Text +",";
				scriptLSV +=	   InstrumentProperties.Items[4].SubItems[1].Text +",";
				scriptLSV +=	   InstrumentProperties.Items[5].SubItems[1].Text +",";
				scriptLSV +=	   InstrumentProperties.Items[8].SubItems[1].Text +",";
				scriptLSV += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
				scriptLSV +=       PFIR.Items[1].SubItems[1].Text +",";
				scriptLSV +=       CellProperties.Items[1].SubItems[1].Text +",";
				scriptLSV +=       CellProperties.Items[0].SubItems[1].Text +",";
				scriptLSV +=       InstrumentProperties.Items[6].SubItems[1].Text +",";
				scriptLSV +=       InstrumentProperties.Items[7].SubItems[1].Text +",";
				scriptLSV +=		InstrumentProperties.Items[1].SubItems[1].Text+",";
				scriptLSV +=       "Fast)";

				return scriptLSV;
			}
		}

		/// <summary>
		/// Indication whether an acquisition is in progress. This turns editing on or off
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				// Editing is allowed only when no acquisition runs and
				// Administration.CanModifyProperties returns true; any other combination disables
				// the whole panel.
				if(value == false && Administration.CanModifyProperties() == true)
					this.Enabled = true;
				else
					this.Enabled = false;
			}
		}

		/// <summary>
		/// Enable or disable the advanced features for any action
		/// </summary>
		/// <param name="bEnable"></param>
		public override void Advanced(bool bEnable)
		{
			// The endpoint and scan views stay visible in both modes; only the instrument, limits,
			// cell and PFIR views follow this switch, and PFIR also needs iR compensation to read
			// "Enabled".
			if(bEnable == true)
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
		/// Derives the point count from the potential span: one point per 0.00001 of span, rounded
		/// and capped at 1000. Example: 0 to 0.005 gives 500 points, while 0 to 1 gives 100000,
		/// which is capped to 1000.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double tempa = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double tempb = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);

			// Max minus Min is already non-negative, so dX is simply the distance between the two
			// endpoints whichever is larger.
			double 	dX = System.Math.Abs(System.Math.Max(tempa,tempb) - System.Math.Min(tempa, tempb));

			int iPoints = (int)((dX / 0.00001) + 0.5);


			if(iPoints > 1000)
				iPoints = 1000;

			// Written even when the scan rate is 0, while Duration, TimePerPoint and the event
			// below are then left unchanged.
			ScanProperties.Items[1].SubItems[1].Text = iPoints.ToString();

			double	dScanRate = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
		
			if(dScanRate != 0) // Div by 0 check
			{
				// Example: a span of 1 V at 1 V/s gives a Duration of "1.00" in the current
				// culture and a TimePerPoint of 1 / 1000 = 0.001 s.
				double dTime = (dX/dScanRate);

				ScanProperties.Items[2].SubItems[1].Text = dTime.ToString("F", System.Globalization.CultureInfo.CurrentCulture);

				TimePerPoint = dTime/iPoints;
				TotalPoints  = iPoints;
				// TimePerPoint and TotalPoints are set first so listeners of the event read the
				// new values.
				RaisePointsAndTimePerPointUpdatedEvent();
			}
		}


		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double	val = System.Convert.ToDouble(strNewValue);

				if(lviSelectedItem.Text == Strings.InitialPotentialV || lviSelectedItem.Text == Strings.FinalPotentialV)
				{
					string	vsText = (lviSelectedItem).SubItems[2].Text;

					// The "vs Ref" potentials use the current range's applied-potential limits,
					// while every other reference uses the highest range's limits.
					double	LimitMax = (vsText == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
					double	LimitMin = (vsText == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;


					if(val > LimitMax ||
						val < LimitMin)
					{
						return false;
					}
				}
				
		
				// Only an upper bound applies here; negative scan rates are refused through
				// CanBeNegative instead.
				if(lviSelectedItem.Text == Strings.ScanRateVS && val > InstrumentLimts.MaxScanRate)
				{
					return false;
				}

		
				// Recalculates from the texts the list views hold at this point, whenever the
				// checks above pass.
				MakeAnyCalculations();
			}
			catch(System.Exception){}

			return true;
		}

		/// <summary>
		/// Handles a pick from a drop-down list. The iR compensation check stands alone; the
		/// current range, voltage range and endpoint-reference cases form one if/else chain.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty,ListBox lb)
		{
			if(strProperty == Strings.IRCompensation)
			{
				string	strIRComp = lb.Text;

				if(strIRComp == "Enabled")
				{
					PFIR.Visible = true;
				}
				else
				{
					PFIR.Visible = false;
				}
			}

			if(strProperty == Strings.CurrentRange)	// choose a current range
			{
				string	strNewCR = lb.Text;

				// Mirrors the constructor rule: an Auto current range, or any range on a PMC200,
				// forces iR compensation to "Disabled" and hides PFIR.
				if(strNewCR == "Auto" || m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[8].ForeColor = Color.DimGray;
					InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
					PFIR.Visible = false;
				}
				else
					InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText; 

				// On BRILAVEL4000 limits, the 200mA, 2A and 20A ranges force the electrometer to
				// Differential and grey it. Other ranges only un-grey the row and leave its value
				// as it is.
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					if (strNewCR == "200mA" || strNewCR == "2A" || strNewCR == "20A")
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
			else if(strProperty == "Voltage Range")	// choose a voltage range
			{
				// Stores the new range first so the limit properties read below reflect it; both
				// endpoints are then clamped into the new limits. Example: with a maximum of 10, a
				// value of 12 becomes "10".
				VoltageRange = lb.Text;

				//	Perform any checks to see if any script values are out of range
				
				double	val;
				string	vsText;
				double	LimitMax;
				double	LimitMin;

				//	Check 1st endpoint
				val = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				vsText	= EndPointProperties.Items[0].SubItems[2].Text;

				LimitMax = (vsText == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				LimitMin = (vsText == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				
				if(val > LimitMax)
					EndPointProperties.Items[0].SubItems[1].Text = LimitMax.ToString(System.Globalization.CultureInfo.CurrentCulture);
				if(val < LimitMin)
					EndPointProperties.Items[0].SubItems[1].Text = LimitMin.ToString(System.Globalization.CultureInfo.CurrentCulture);

				//	Check 2nd endpoint
				val = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
				vsText	= EndPointProperties.Items[1].SubItems[2].Text;

				LimitMax = (vsText == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				LimitMin = (vsText == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				
				if(val > LimitMax)
					EndPointProperties.Items[1].SubItems[1].Text = LimitMax.ToString(System.Globalization.CultureInfo.CurrentCulture);
				if(val < LimitMin)
					EndPointProperties.Items[1].SubItems[1].Text = LimitMin.ToString(System.Globalization.CultureInfo.CurrentCulture);
			}

			else if(strProperty == Strings.InitialPotentialV ||
					strProperty == Strings.FinalPotentialV)
			{
				// Here the pick is the new reference, so only the endpoint row it belongs to is
				// clamped against the limits for that reference.
				string	vsText = lb.Text;

				double	LimitMax = (vsText == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double	LimitMin = (vsText == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

				ListViewItem	item = null;

				if(strProperty == Strings.InitialPotentialV)
					item = EndPointProperties.Items[0];
				
				else if(strProperty == Strings.FinalPotentialV)
					item = EndPointProperties.Items[1];

				if(item != null)
				{
					double val = System.Convert.ToDouble(item.SubItems[1].Text);

					if(val > LimitMax)
						item.SubItems[1].Text = LimitMax.ToString(System.Globalization.CultureInfo.CurrentCulture);
					if(val < LimitMin)
						item.SubItems[1].Text = LimitMin.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
			}
		}

		/// <summary>
		/// Fills the drop-down choices for the clicked cell, chosen by list view name, row index
		/// and m_iSelSubItemIndex. Scan properties, the Limits value column and the PFIR ohms cell
		/// get no entries.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if(lv.Name == "EndPointProperties")
			{
				// Column 2 of an endpoint row is the reference; the three choices match the "vs
				// Ref" tests used in the limit checks.
				if(m_iSelSubItemIndex == 2)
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

			else if(lv.Name == "ScanProperties")
			{
				
			}

			else if(lv.Name == "InstrumentProperties")
			{
				int iIndex = lvi.Index;

				switch(iIndex)
				{
					case 0:
					{
						foreach(string str in InstrumentLimts.CurrentRanges)
						{
							lb.Items.Add(str);
						}
						break;
					}	

					case 1:
					{
						foreach(string str in InstrumentLimts.VoltageRanges)
						{
							lb.Items.Add(str);
						}
						break;
					}

					case 2:
						foreach(string str in InstrumentLimts.Electrometer)
						{
							lb.Items.Add(str);
						}

						break;

					// All three filter rows share one list of filter choices taken from the
					// instrument limits.
					case 3:
					case 4:
					case 5:
						foreach(string str in InstrumentLimts.Filters)
						{
							lb.Items.Add(str);
						}
						break;

					case 6:
						foreach(string str in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(str);
						}
						break;

					case 7:
						foreach(string str in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(str);
						}
						break;

					case 8:
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
				}
			}

			else if(lv.Name == "Limits")
			{
				int index = m_iSelSubItemIndex;

				switch(index)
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
						lb.Items.Add("No");
						lb.Items.Add("Yes");

						break;

					case 1:
						lb.Items.Add("External");
						// "Internal" is offered only when the instrument limits report internal
						// cell support.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
					
						break;
				}
			}
		}

		public override string ActionName
		{
			get { return "Linear Scan Voltammetry"; }
		}

		/// <summary>
		/// Name and ParentNode are written before the culture switch; every other key is built in
		/// en-US, matching the names the constructor reads.
		/// </summary>
		private void SaveToFile(PARFile2 PARFile)
		{
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);

			CultureInfo	saveCulture = Strings.Culture;
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");			// we save all the action parameters independent of locale
					
			PARFile.SetKeyValue(Languages.Strings.InitialPotentialV+","+Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.InitialPotentialV+","+Languages.Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);

			PARFile.SetKeyValue(Languages.Strings.FinalPotentialV+","+Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.FinalPotentialV+","+Languages.Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);

			PARFile.SetKeyValue(Languages.Strings.ScanRateVS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.TotalPoints, ScanProperties.Items[1].SubItems[1].Text);

			PARFile.SetKeyValue(Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.IRCompensation, InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);			
			PARFile.SetKeyValue(Languages.Strings.UserDefinedOhms, ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.UsePrevious, PFIR.Items[1].SubItems[1].Text);		

			// Writes both Limits rows through the shared base-class saver, still under en-US key
			// names.
			SaveCommonLimits(Limits,PARFile);
			
			Strings.Culture = saveCulture;
		}

		public override void SaveToFile(string tag, PARFile2 PARFile)
		{
			// If selecting the section by tag throws, the tag is added to the file and selected
			// again before writing.
			try
			{
				PARFile.Tag = tag;
			}
			catch(System.Exception)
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
				// Sections are named from the index, so index 3 writes to "Action3".
				PARFile.Tag = "Action"+iIndex.ToString();
			}
			catch(System.Exception)
			{
				PARFile.Add("Action"+iIndex.ToString());
				PARFile.Tag = "Action"+iIndex.ToString();
			}

			SaveToFile(PARFile);
		}

		public override string GetParameters()
		{
			string	strParameters = ActionName+":\n";

			foreach(ListViewItem lvi in EndPointProperties.Items)
			{
				// Example line: "  Initial Potential (V) = 0 vs Ref", so endpoints show their
				// reference after the value; the other views use the shared formatter.
				strParameters += "  "+lvi.SubItems[0].Text+" = "+lvi.SubItems[1].Text+" "+lvi.SubItems[2].Text+"\n";
			}

			strParameters += GetCommonParameters(ScanProperties);
			strParameters += GetCommonParameters(InstrumentProperties);
			strParameters += GetCommonParameters(PFIR);
			strParameters += GetCommonParameters(CellProperties);
			strParameters += GetCommonParameters(Limits);

			return strParameters;
		}

	
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			// The scan rate is the only cell that refuses negative values; both potentials and
			// every other number may be negative.
			if(lviSelectedItem.Text == Strings.ScanRateVS)		// can't be negative
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Resets the current range and electrometer colors first, so each check below only greys
		/// what it forces.
		/// </summary>
		public override void UpdateProperties()
		{
			// Set the colors off the grey  text so they don't look selectable
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText; 
			InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText; 

			// With a booster defined, the current range is set to the first range in the limits
			// and the electrometer to "Differential", both greyed.
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = Color.DimGray; 

				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = Color.DimGray; 
			}

            // A single electrometer choice is applied and greyed, which can overwrite the
            // booster's "Differential".
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[2].ForeColor = Color.DimGray;
            }

			// The voltage range row is greyed when the limits give no voltage ranges and restored
			// otherwise.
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

		/// <summary>
		/// Derives the scan rate from a time per point and a point count: span / (time × points).
		/// Example: a span of 1 V, 0.001 s and 1000 points gives 1 V/s, formatted with at most nine
		/// decimals.
		/// </summary>
		public override void SetParameters(double dTimePerPoint, int iTotalPoints, int iCycles)
		{
			double tempa = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double tempb = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);

			double 	dX = System.Math.Abs(System.Math.Max(tempa,tempb) - System.Math.Min(tempa, tempb));

			double	dScanRate = dX/(dTimePerPoint * iTotalPoints);

			ScanProperties.Items[0].SubItems[1].Text = dScanRate.ToString("0.#########", System.Globalization.CultureInfo.CurrentCulture);

			// Recalculating can change Total Points when the span-based count differs from
			// iTotalPoints, so the event may report a different count than the one passed in.
			MakeAnyCalculations();
		}

		private void InstrumentProperties_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
