/*
 * Builds the setup panel for a differential pulse voltammetry step out of six property ListViews,
 * fills it from a PARFile2 section, and turns the edited values back into a script command and a
 * saved section. The constructor labels rows in the current UI language, reads stored values with
 * Languages.Strings switched to en-US so the keys match, converts numbers for display, then
 * applies iR-compensation and device-dependent greying. Edits go through base-class hooks
 * overridden here: CheckLimits and CheckLimitsOnEditLeave validate and recompute scan rate and
 * total points, LoadListBox supplies choices, and ListBoxSelChange reacts to picks. Rows are
 * addressed by fixed index throughout, so reordering the designer items breaks loading, saving and
 * the script.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VersaStatLimits;
using System.Globalization;


namespace PowerSTAT
{
    /// <summary>
    /// Setup panel for the Differential Pulse Voltammetry action.
    /// </summary>
    public class ActionUIDiffPulseVoltammetry : ActionUI
    {
		/// <summary>
		/// Compensation list: row 0 is the user-defined resistance in ohms and row 1 the Use
		/// Previous Yes/No choice. It starts hidden and is made visible only while the iR
		/// Compensation row reads Enabled.
		/// </summary>
		private ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Two limit rows, each holding the limit type, a direction (&lt; or &gt;) and a value.
		/// ActionScript emits both rows, and LoadCommonLimits and SaveCommonLimits move them to and
		/// from the file.
		/// </summary>
		private ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Rows 0 to 5: pulse height (mV), pulse width (s), step height (mV), step width (s), scan
		/// rate and total points. The last two are greyed and are written by MakeAnyCalculations.
		/// </summary>
		private ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// Row 0 is the initial and row 1 the final potential, each with its value in column 1 and
		/// its reference (vs Ref, vs OC or vs Previous) in column 2. The reference decides which
		/// min/max pair bounds the value.
		/// </summary>
		private ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// Row 0 is Leave Cell ON and row 1 Cell to Use. Internal is offered as a cell only when
		/// the instrument limits report an internal cell.
		/// </summary>
		private ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Order matters here: InitializeComponent creates the rows, LocalLanguageSupport relabels
        /// them, and only then are stored values written into columns 1 and 2 of those rows.
        /// </summary>
        public ActionUIDiffPulseVoltammetry(Device _Device, Limits limits, String strParentNode, PARFile2 PARFile)
            :base(_Device, limits, strParentNode, PARFile)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            LocalLanguageSupport();
            {
                // PAR keys are built from Languages.Strings, so the culture is pinned to en-US
                // while reading. This makes the key text the same whatever the UI language. The
                // original culture is put back once the reads are done.
                CultureInfo CurrentCulture = Languages.Strings.Culture;
                Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
                // Any exception in this block stops the remaining reads and leaves later rows at
                // their designer defaults. Because the catch is empty, execution continues and the
                // culture is still restored.
                try
                {
                     // Sets a default electrometer mode for this model. The stored value read
                     // further down replaces it whenever that read succeeds.
                     if (limits.Name.Contains("BRILAVEL4000"))
                     {
                        InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
                    }

                    // A stored bandwidth of 1MHz is rewritten as High Speed in the file itself
                    // before the bandwidth row is read, so that row then shows High Speed.
                    if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")
                    {
                        PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, "High Speed");
                    }

                    // Endpoint keys join the row caption and the column name with a comma, so the
                    // value and the reference of each potential are two separate keys.
                    EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Value);
                    EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Versus);
                    EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Value);
                    EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Versus);

                    ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.PulseHeightMV);
                    ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.PulseWidthS);
                    ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.StepHeightMV);
                    ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.StepWidthS);
                    ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ScanRateMVS);
                    ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TotalPoints);

                    InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CurrentRange);
                    // Voltage range and E2 filter each have their own empty catch. A failure
                    // reading either key leaves that row at its designer default, and the reads
                    // after it still run.
                    try
                    {
                       InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                    }
                    catch (Exception)
                    {}
                    InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
                    InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.EFilter);
                    try
                    {
                        InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.E2Filter);
                    }
                    catch (Exception)
                    {}
                    InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IFilter);
                    InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);
                    InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IRCompensation);

                    CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
                    CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);

                    PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.UserDefinedOhms);
                    PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.UsePrevious);

                    // Limits are loaded before the LCI bandwidth row, so an exception inside
                    // LoadCommonLimits also leaves that row at its default.
                    LoadCommonLimits(Limits, PARFile);

                    InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);
                }
                catch (Exception)
                {
                }

                Languages.Strings.Culture = CurrentCulture;
            }            
			
            // With the UI culture back in place, the numeric texts read from the file are passed
            // through ConvertNDStoCurrentCulture for display. Total Points and the text-valued
            // rows are left as read.
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
            ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
            ScanProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[4].SubItems[1].Text);
            PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);
			
            // iR compensation rules: Enabled shows the compensation list, but a current range of
            // Auto overrides it. Auto forces the row to Disabled, greys it and hides the list. For
            // example, stored Enabled with range 2mA shows PFIR, while stored Enabled with Auto
            // ends up Disabled and hidden.
            if( InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
                PFIR.Visible = true;

            if ( InstrumentProperties.Items[0].SubItems[1].Text=="Auto")
            {
                InstrumentProperties.Items[8].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
                PFIR.Visible=false;
            }
			else
			{
                InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
			}

            // E2 filter.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                // Both the caption and the value are greyed. The items were built with
                // UseItemStyleForSubItems false, so the value column keeps its own colour unless
                // it is set separately.
                InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
            }


            ActionId = VersaStatCommonDefinitions.ACTIONID.DIFFPULSEVOLTAMMETRY;

            // Registers the six lists with the base class through m_capabilities.
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(Limits);
            m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(PFIR);
        }
		
		/// <summary> 
		/// Local forms language support
		/// </summary>
		private void LocalLanguageSupport()
		{
			// Row captions double as lookup keys: CanBeNegative, CheckLimits,
			// CheckLimitsOnEditLeave and ListBoxSelChange compare the selected item's text against
			// these same strings. Those checks match only because the captions are set here. Row 1
			// of InstrumentProperties is not relabelled and keeps its designer text, which is the
			// literal that ListBoxSelChange tests for the voltage range.
			EndPointProperties.Columns[0].Text = Languages.Strings.EndpointProperties;
			EndPointProperties.Columns[1].Text = Languages.Strings.Value;
			EndPointProperties.Columns[2].Text = Languages.Strings.Versus;
			EndPointProperties.Items[0].Text = Languages.Strings.InitialPotentialV;
			EndPointProperties.Items[1].Text = Languages.Strings.FinalPotentialV;
			
			ScanProperties.Columns[0].Text = Languages.Strings.ScanProperties;			
			ScanProperties.Columns[1].Text = Languages.Strings.Value;
			ScanProperties.Items[0].Text = Languages.Strings.PulseHeightMV;
			ScanProperties.Items[1].Text = Languages.Strings.PulseWidthS;
			ScanProperties.Items[2].Text = Languages.Strings.StepHeightMV;
			ScanProperties.Items[3].Text = Languages.Strings.StepWidthS;
			ScanProperties.Items[4].Text = Languages.Strings.ScanRateMVS;
			ScanProperties.Items[5].Text = Languages.Strings.TotalPoints;
			
            InstrumentProperties.Columns[0].Text = Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Languages.Strings.Value;
			InstrumentProperties.Items[0].Text = Languages.Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = Languages.Strings.EFilter;
			InstrumentProperties.Items[4].Text = Languages.Strings.E2Filter;
			InstrumentProperties.Items[5].Text = Languages.Strings.IFilter;
			InstrumentProperties.Items[6].Text = Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[7].Text = Languages.Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[8].Text = Languages.Strings.IRCompensation;
		
			CellProperties.Columns[0].Text = Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text = Languages.Strings.Value;
			CellProperties.Items[0].Text = Languages.Strings.LeaveCellON;
			CellProperties.Items[1].Text = Languages.Strings.CellToUse;
			
			PFIR.Columns[0].Text = Languages.Strings.Compensation;
			PFIR.Columns[1].Text = Languages.Strings.Value;
			PFIR.Items[0].Text = Languages.Strings.UserDefinedOhms;
			PFIR.Items[1].Text = Languages.Strings.UsePrevious;
			
			Limits.Columns[0].Text = Languages.Strings.Limits;
				Limits.Columns[1].Text = Languages.Strings.Direction;
			Limits.Columns[2].Text = Languages.Strings.Value;
			
		}
		
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is released only on an explicit Dispose. The base call runs
            // in both cases.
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
        private void InitializeComponent() {
			System.Windows.Forms.ListViewItem PFIR_Item1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem PFIR_Item2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem Limits_Item1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem Limits_Item2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem InstrumentProperties_Item9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem ScanProperties_Item1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Pulse Height (mV)"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "25", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem ScanProperties_Item2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Pulse Width (s)"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem ScanProperties_Item3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem ScanProperties_Item4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Width (s)"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem ScanProperties_Item5 = new System.Windows.Forms.ListViewItem(new string[] {
			"Scan Rate (mV/s)",
			"5"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem ScanProperties_Item6 = new System.Windows.Forms.ListViewItem(new string[] {
			"Total Points",
			"202"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem EndPointProperties_Item1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, Languages.Strings.InitialPotentialV),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
			System.Windows.Forms.ListViewItem EndPointProperties_Item2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
			System.Windows.Forms.ListViewItem CellProperties_Item1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem CellProperties_Item2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
			new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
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
			this.PFIR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.PFIR.FullRowSelect = true;
			this.PFIR.GridLines = true;
			this.PFIR.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			PFIR_Item1.Tag = "0~1";
			PFIR_Item1.UseItemStyleForSubItems = false;
			PFIR_Item2.Tag = "0~2";
			PFIR_Item2.UseItemStyleForSubItems = false;
			this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				 PFIR_Item1,
																				 PFIR_Item2});
			this.PFIR.Location = new System.Drawing.Point(398, 111);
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
			this.columnHeader13.Width = 104;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 62;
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
			Limits_Item1.Tag = "2~2~1";
			Limits_Item1.UseItemStyleForSubItems = false;
			Limits_Item2.Tag = "2~2~1";
			Limits_Item2.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				   Limits_Item1,
																				   Limits_Item2});
			this.Limits.Location = new System.Drawing.Point(229, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(170, 64);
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
			this.columnHeader10.Width = 61;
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
			InstrumentProperties_Item1.Tag = "0~2";
			InstrumentProperties_Item1.UseItemStyleForSubItems = false;
			InstrumentProperties_Item2.Tag = "0~2";
			InstrumentProperties_Item2.UseItemStyleForSubItems = false;
			InstrumentProperties_Item3.Tag = "0~2";
			InstrumentProperties_Item3.UseItemStyleForSubItems = false;
			InstrumentProperties_Item4.Tag = "0~2";
			InstrumentProperties_Item4.UseItemStyleForSubItems = false;
			InstrumentProperties_Item5.Tag = "-0~2";
			InstrumentProperties_Item5.UseItemStyleForSubItems = false;
			InstrumentProperties_Item6.Tag = "0~2";
			InstrumentProperties_Item6.UseItemStyleForSubItems = false;
			InstrumentProperties_Item7.Tag = "0~2";
			InstrumentProperties_Item7.UseItemStyleForSubItems = false;
			InstrumentProperties_Item8.Tag = "0~2";
			InstrumentProperties_Item8.UseItemStyleForSubItems = false;
			InstrumentProperties_Item9.Tag = "0~2";
			InstrumentProperties_Item9.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								 InstrumentProperties_Item1,
																								 InstrumentProperties_Item2,
																								 InstrumentProperties_Item3,
																								 InstrumentProperties_Item4,
																								 InstrumentProperties_Item5,
																								 InstrumentProperties_Item6,
																								 InstrumentProperties_Item7,
																								 InstrumentProperties_Item8,
																								 InstrumentProperties_Item9});
			this.InstrumentProperties.Location = new System.Drawing.Point(200, 72);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(191, 181);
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
			this.columnHeader8.Width = 112;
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
			ScanProperties_Item1.Tag = "0~1";
			ScanProperties_Item1.UseItemStyleForSubItems = false;
			ScanProperties_Item2.Tag = "0~1";
			ScanProperties_Item2.UseItemStyleForSubItems = false;
			ScanProperties_Item3.Tag = "0~1";
			ScanProperties_Item3.UseItemStyleForSubItems = false;
			ScanProperties_Item4.Tag = "0~1";
			ScanProperties_Item4.UseItemStyleForSubItems = false;
			ScanProperties_Item5.Tag = "0~0";
			ScanProperties_Item6.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							ScanProperties_Item1,
																							ScanProperties_Item2,
																							ScanProperties_Item3,
																							ScanProperties_Item4,
																							ScanProperties_Item5,
																							ScanProperties_Item6});
			this.ScanProperties.Location = new System.Drawing.Point(0, 72);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 129);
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
			this.columnHeader6.Width = 108;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Value";
			this.columnHeader7.Width = 83;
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
			EndPointProperties_Item1.Tag = "0~1~2";
			EndPointProperties_Item1.UseItemStyleForSubItems = false;
			EndPointProperties_Item2.Tag = "0~1~2";
			EndPointProperties_Item2.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								EndPointProperties_Item1,
																								EndPointProperties_Item2});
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
			this.CellProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CellProperties.FullRowSelect = true;
			this.CellProperties.GridLines = true;
			this.CellProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			CellProperties_Item1.Tag = "0~2";
			CellProperties_Item1.UseItemStyleForSubItems = false;
			CellProperties_Item2.Tag = "0~2";
			CellProperties_Item2.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   CellProperties_Item1,
																						   CellProperties_Item2});
			this.CellProperties.Location = new System.Drawing.Point(407, 0);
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
			this.columnHeader14.Width = 92;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 67;
			// 
			// ActionUIDiffPulseVoltammetry
			// 
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.PFIR);
			this.Controls.Add(this.Limits);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Name = "ActionUIDiffPulseVoltammetry";
			this.ResumeLayout(false);

		}
		#endregion

		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			// Click handlers for every list forward to the shared base HandleClick.
			HandleClick(sender, e);
		}

		private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// In Windows Forms, MouseDown fires before Click, so m_iX and m_iY hold the pointer
			// position within this list when HandleClick runs. All six lists write to these same
			// two fields.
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

        public override void AdjustChildWindowsHeight()
        {
			
			// Each list shrinks to the bottom of its last row plus padding, and dependent lists
			// are then moved below their neighbours. A list must therefore be resized before
			// anything is placed relative to its Bottom. For example, if the last Limits row ends
			// at 40 px, Limits becomes 45 high, and since it starts at y 0, InstrumentProperties
			// moves to y 50.
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);	// 5 is to compensate for the spacer.
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);					   // 5 is to compensate for the spacer.
            CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
			InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);  // 5 is to compensate for the spacer.			
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);  // 5 is to compensate for the spacer.						
			PFIR.Location = new System.Drawing.Point(PFIR.Location.X, CellProperties.Bottom + 5);
			// PFIR is placed below CellProperties, so CellProperties must already have its final
			// height when this runs.
			PFIR.Size = new System.Drawing.Size(PFIR.Width, PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 2);  // 2 is to compensate for the spacer.			
			
        }

        public override int[] DefaultGraphTypeIndex()
        {
            // Returns a one-element array holding graph type index 5 as this action's default.
            int[] arrIndex = new int[] {5};            
            return arrIndex;
        }

        public override string ActionScript
        {
            get
            {
                // Builds one comma-separated DCPULSE(...) command from the grid. dStepWidth takes
                // the value in row 1, which is captioned pulse width, and dRestWidth is row 3
                // minus that value. With the defaults of 1 s and 2 s, both come out as 1.
                double dStepWidth = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
                double dRestWidth = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text) - dStepWidth;

                String strActionIndex = "";
                
                strActionIndex += "DCPULSE(";
                // Potentials are divided by AppliedVoltageScaleFactor and multiplied by
                // VoltagePolarityMultiplier, then converted to English number format. For example,
                // a final potential of -1 with factor 1 and multiplier 1 is emitted as -1.
                strActionIndex += ConvertNDStoEnglishCulture((System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                strActionIndex += EndPointProperties.Items[0].SubItems[2].Text + ",";
				strActionIndex += ConvertNDStoEnglishCulture((System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strActionIndex += EndPointProperties.Items[1].SubItems[2].Text + ",";
                // Step and pulse heights are entered in mV, so they are divided by 1000 first: the
                // default step height of 10 becomes 0.01 before scaling. After the endpoints, the
                // fields come in this order: step height, rest width, pulse height, then the row-1
                // width.
                strActionIndex += ConvertNDStoEnglishCulture((Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strActionIndex += ConvertNDStoEnglishCulture(dRestWidth.ToString()) + ",";
                strActionIndex += ConvertNDStoEnglishCulture((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
                strActionIndex += ConvertNDStoEnglishCulture(dStepWidth.ToString()) + ",";
                // These three fields are emitted literally between the timing fields and the
                // limits.
                strActionIndex += "0,";
                strActionIndex += "4/4,";
                strActionIndex += "PSTAT,";
                // Each limit adds three fields: FixupLimitText of the type, the direction, and the
                // value converted to English format.
                strActionIndex += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                strActionIndex += Limits.Items[0].SubItems[1].Text + ",";
                strActionIndex += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                strActionIndex += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                strActionIndex += Limits.Items[1].SubItems[1].Text + ",";
                strActionIndex += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                strActionIndex += InstrumentProperties.Items[0].SubItems[1].Text + ",";
				strActionIndex += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				strActionIndex += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strActionIndex += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strActionIndex += InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strActionIndex += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strActionIndex += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
				strActionIndex += PFIR.Items[1].SubItems[1].Text + ",";
				strActionIndex += CellProperties.Items[1].SubItems[1].Text + ",";
                strActionIndex += CellProperties.Items[0].SubItems[1].Text + ",";
				strActionIndex += InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strActionIndex += InstrumentProperties.Items[7].SubItems[1].Text + ",";
                strActionIndex += InstrumentProperties.Items[1].SubItems[1].Text + ",";
                strActionIndex += "Fast)";

                return strActionIndex;
            }
        }

        #region PropertyBag Specific Operations

        public override bool AcqInProgress
        {
            set
            {
                // The panel is enabled only when no acquisition is running and
                // Administration.CanModifyProperties() allows edits. If either condition fails,
                // the panel is disabled.
                if (!value && Administration.CanModifyProperties())
                    this.Enabled = true;
                else
                    this.Enabled = false;
            }
        }

        protected override void ListBoxSelChange(String strProperty, ListBox lb)
        {
            // Runs when a drop-down pick is made. strProperty is the caption of the row being
            // edited and lb is the list box holding the chosen text.
            if (strProperty == Languages.Strings.IRCompensation)
			{
				String str = lb.Text;                
                // Only the exact text Enabled shows the compensation list; any other choice hides
                // it.
                if (str == "Enabled")
					PFIR.Visible = true;
				else
                    PFIR.Visible = false;
            }

            if (strProperty == Languages.Strings.CurrentRange)
			{
                String str = lb.Text;				
                // An Auto current range rules out iR compensation: the row is forced to Disabled
                // and greyed, and the compensation list is hidden. Any other range only restores
                // the caption colour and leaves the iR value as it was.
                if (str=="Auto")
				{
                    InstrumentProperties.Items[8].ForeColor = Color.DimGray;
                    InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
                    PFIR.Visible=false;
				}
				else
				{
                    InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
				}

                // BRILAVEL 4000
                if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
                {
                    // On BRILAVEL4000 devices, these high current ranges force differential
                    // electrometer mode and grey out that row.
                    if (str == "200mA" || str == "2A" || str == "20A")
                    {
                        InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
                        InstrumentProperties.Items[2].ForeColor = Color.DimGray;
                    }
                    else
                    {
                        // Other ranges ungrey the electrometer row but keep whatever mode it
                        // holds, including a Differential forced earlier.
                        InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
                    }
                }
			}
            else if (strProperty == "Voltage Range")
            {
                // After the new range is stored in VoltageRange, each endpoint is clamped to the
                // pair chosen by its reference. vs Ref uses MaxAppliedPotential and
                // MinAppliedPotential, and any other reference uses the HighestRange pair.
                VoltageRange = lb.Text;
                double dVsRef = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                String strVs = EndPointProperties.Items[0].SubItems[2].Text;
                // For example, an initial potential of 12 vs Ref with a MaxAppliedPotential of 10
                // is rewritten as 10, formatted in the current culture.
                double dMaximum = (strVs == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                double dMinimum = (strVs == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                // the default AppliedPotential.
                if (dVsRef > dMaximum)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dMaximum.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if (dVsRef < dMinimum)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dMinimum.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                dVsRef = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
                strVs = EndPointProperties.Items[1].SubItems[2].Text;
                dMaximum = (strVs == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dMinimum = (strVs == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                // the default AppliedPotential.
                if (dVsRef > dMaximum)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dMaximum.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if (dVsRef < dMinimum)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dMinimum.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }


                // Pulse Height.
                dVsRef = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);

                // the default AppliedPotential.
                if (dVsRef / 1000.0 < MinAppliedPotential)
                {
                    // Heights are in mV while the bounds are in V, hence the division for the test
                    // and the multiplication for the replacement. With a MaxAppliedPotential of
                    // 10, a pulse height of 12000 becomes 10000.
                    ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential * 1000.0).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if (dVsRef / 1000.0 > MaxAppliedPotential)
                {
                    ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential * 1000.0).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                // Step Height.
                dVsRef = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);

                // the default AppliedPotential.
                if (dVsRef / 1000.0 < MinAppliedPotential)
                {
                    ScanProperties.Items[2].SubItems[1].Text = (MinAppliedPotential * 1000.0).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                if (dVsRef / 1000.0 > MaxAppliedPotential)
                {
                    ScanProperties.Items[2].SubItems[1].Text = (MaxAppliedPotential * 1000.0).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
            }
            else if (strProperty == Languages.Strings.InitialPotentialV || strProperty == Languages.Strings.FinalPotentialV)
            {
                // Here lb.Text is the newly chosen reference, not a number. The current value of
                // the matching row is re-checked against the bounds for that reference.
                String strVs = lb.Text;
                double dMaximum = (strVs == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                double dMinimum = (strVs == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                // Locate the corresponding ListViewItem, don't assume which one, since the localized stuff can change their position.
                ListViewItem lvi = null;
                if (strProperty == Languages.Strings.InitialPotentialV)
                {
                    lvi = EndPointProperties.Items[0];
                }
                else if (strProperty == Languages.Strings.FinalPotentialV)
                {
                    lvi = EndPointProperties.Items[1];
                }
                if (lvi != null)
                {
                    double dVsRef = Convert.ToDouble(lvi.SubItems[1].Text);

                    // Check it's legitimate according to the new vs Ref/vs Oc.
                    if (dVsRef > dMaximum)
                    {
                        lvi.SubItems[1].Text = dMaximum.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                    if (dVsRef < dMinimum)
                    {
                        lvi.SubItems[1].Text = dMinimum.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
            }
        }

        public override void Advanced(bool bEnable)
        {            
            // Advanced mode shows the instrument, limit and cell lists, and the compensation list
            // reappears only if iR compensation is Enabled. Turning advanced off hides all four
            // and leaves the endpoint and scan lists untouched.
            if(bEnable==true)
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


        public override string ActionName
        {
            get
            {
                // This fixed name is written as the Name key by SaveToFile and used as the heading
                // in GetParameters.
                return "Differential Pulse Voltammetry";
			
            }
        }

        protected override Boolean CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            // Pulse and step heights and widths may not be negative. Every other row may be,
            // including the endpoint potentials and limit values. Rows are matched by their
            // localized caption as set in LocalLanguageSupport.
            if (lviSelectedItem.Text == Languages.Strings.PulseHeightMV || lviSelectedItem.Text == Languages.Strings.PulseWidthS ||
                   lviSelectedItem.Text == Languages.Strings.StepHeightMV    || lviSelectedItem.Text == Languages.Strings.StepWidthS)
                return false;
            return true;
        }
			
		/// <summary>
		/// Derives the two greyed scan rows from the endpoints and step settings. Total points is
		/// (int)(amplitude / (|step height| / 1000) + 0.5) * 2 + 2. For example, an amplitude of 1
		/// V with 10 mV steps gives 100 steps and so 202 points, the designer default. Negative
		/// step heights give the same count because of Math.Abs.
		/// </summary>
		private void MakeAnyCalculations()
		{
		    // Scan Rate.
            double dPotential1 = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
            double dPotential2 = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
            // Amplitude is the absolute distance between the endpoints, whatever the scan
            // direction: 0 and -1 give 1.
            double dAmplitude = Math.Abs(Math.Max(dPotential1, dPotential2) - Math.Min(dPotential1, dPotential2));

			double dStepWidth = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
            double dStepHeight = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);

			// Scan rate is step height divided by step width, in mV/s. With the defaults of 10 mV
			// and 2 s it is 5.
			ScanProperties.Items[4].SubItems[1].Text = System.Convert.ToDouble(dStepHeight / dStepWidth).ToString();

			// Total Points.
            ScanProperties.Items[5].SubItems[1].Text = System.Convert.ToInt32((int)(dAmplitude / (Math.Abs(dStepHeight)/(double)1000) + 0.5)*2+2).ToString();
		}

        /// <summary>
        /// Runs when an edit is left. It raises either width to InstrumentLimts.MinStepWidth by
        /// rewriting the row text, then enforces pulse width &lt; step width using the texts
        /// currently in rows 1 and 3.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            // value between the limits?
            double dNewValue = Convert.ToDouble(strNewValue);

            // The widths must not be below the instrument's minimum step width.
	        if (lviSelectedItem.Text == Languages.Strings.PulseWidthS && dNewValue < InstrumentLimts.MinStepWidth)
	        {
		        // Force it to minimum.
                dNewValue = InstrumentLimts.MinStepWidth;
                // The format 0.######### writes up to nine decimals and drops trailing zeros, so
                // small minimums appear in plain decimal form rather than in exponent form.
                ScanProperties.Items[1].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");			
	        }
	        if (lviSelectedItem.Text == Languages.Strings.StepWidthS && dNewValue < InstrumentLimts.MinStepWidth)
	        {
		        // Force it to minimum.
                dNewValue = InstrumentLimts.MinStepWidth;
                ScanProperties.Items[3].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");			
	        }

	        // The Pulse Width must be smaller than the step width. If not, we'll adjust one of them.
	        if (lviSelectedItem.Text == Languages.Strings.PulseWidthS || lviSelectedItem.Text == Languages.Strings.StepWidthS)
	        {
                double dPulseWidth = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
                double dStepWidth = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);

		        // For example, with pulse 2 s and step 2 s, the warning shows and the pulse
		        // becomes 0.2. If the step is 0.0001 or less, say 0.00005 with a pulse of 0.0001,
		        // the step is raised to 0.001 instead.
		        if (dPulseWidth >= dStepWidth)
		        {
			        // Tell the user.
			        System.Windows.Forms.MessageBox.Show(Languages.Strings.PulseWidthMustBeLessThanStepWidth,
                        Languages.Strings.ErrorInScanProperties,	System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		        
			        // Shrink the pulse width, or grow the step width if it is already very small.
			        if (dStepWidth > 0.0001)
                    {
                        ScanProperties.Items[1].SubItems[1].Text = (dStepWidth / 10.0).ToString("0.#########");
                    }
			        else
			        {	
                        ScanProperties.Items[3].SubItems[1].Text = (dPulseWidth * 10.0).ToString("0.#########");
			        }
		        }
	        }
		}

        /// <summary>
        /// Returns false to reject a typed value; otherwise it recalculates the derived scan rows
        /// and accepts. Any exception, including text that does not convert to double, is caught,
        /// and the value is then accepted without recalculation.
        /// </summary>
        protected override Boolean CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dNewValue = Convert.ToDouble(strNewValue);

                // PotentialV Values?
                if (lviSelectedItem.Text == Languages.Strings.InitialPotentialV || lviSelectedItem.Text == Languages.Strings.FinalPotentialV)
                {
                    //get the limits and check the ranges
                    String strVersusText = lviSelectedItem.SubItems[2].Text;                    
                    // Endpoint bounds depend on the row's reference column: vs Ref uses
                    // Max/MinAppliedPotential, and any other reference uses the HighestRange pair.
                    double dMaximum = (strVersusText == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                    double dMinimum = (strVersusText == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

                    if (dNewValue > dMaximum || dNewValue < dMinimum)
                        return false;
                }

                // Pulse Height Values.
                if (lviSelectedItem.Text == Languages.Strings.PulseHeightMV)
                {
                    // Heights are in mV and must lie between 0 and MaxAppliedPotential*1000. With
                    // a maximum of 10 V, 10000 passes while 10001 and -1 fail.
                    if ((dNewValue > MaxAppliedPotential * 1000) ||
                        (dNewValue < 0))
                        return false;
                }

                // Step Height Values.
                if (lviSelectedItem.Text == Languages.Strings.StepHeightMV)
                {
                    if ((dNewValue > MaxAppliedPotential * 1000) ||
                        (dNewValue < 0))
                        return false;
                }

				// This is reached for every accepted value on any row, so the derived rows are
				// recomputed from the list texts as they stand.
				MakeAnyCalculations();

            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Fills the drop-down for the clicked cell, keyed by list name and then by row (lvi.Index)
        /// or by column (m_iSelSubItemIndex). Cells that get no entries are left with an empty
        /// list: scan values, the limit value column and the compensation ohms.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
			// Depending on whether we're on the endpoint or on the other list view, we'll have contents.            
            if (lv.Name == "EndPointProperties")
            {
                // Only the reference column offers choices; the value column gets none.
                if (m_iSelSubItemIndex == 2)				
                {
                    // vs Ref, vs OC or vs Previous.
                    lb.Items.Add("vs Ref");
				    lb.Items.Add("vs OC");
				    lb.Items.Add("vs Previous");
                }
            }
            else if (lv.Name == "ScanProperties")
            {
                // Not enums, user defined stuff.
            }
            else if (lv.Name == "InstrumentProperties")
            {
                // Choices for the instrument rows come from InstrumentLimts, so they vary by
                // device. The case numbers here must match the InstrumentProperties row order.
                switch (lvi.Index)
                {
                    // Current Range.
                    case 0:
                    {
                        foreach (String strCR in InstrumentLimts.CurrentRanges)
                        {
                            lb.Items.Add(strCR);
                        }

                        break;
                    }

                    // Voltage Range.
                    case 1:
                    {
                        foreach (String strVR in InstrumentLimts.VoltageRanges)
                        {
                            lb.Items.Add(strVR);
                        }
                        break;
                    }

                    // Electrometer mode.
                    case 2:
                    {
                        foreach (String strEMode in InstrumentLimts.Electrometer)
                        {
                            lb.Items.Add(strEMode);
                        }
                        break;
                    }

                    // {E,E2,I} Filter.
                    case 3:
                    case 4:
                    case 5:
                    {
                        foreach (String strFilter in InstrumentLimts.Filters)
                        {
                            lb.Items.Add(strFilter);
                        }
                        break;
                    }

                    // Bandwidth Limit.
                    case 6:
                    {
                        foreach (String strBW in InstrumentLimts.BandwidthLimits)
                        {
                            lb.Items.Add(strBW);
                        }
                        break;
                    }

                    // LCI Bandwidth Limit.
                    case 7:
                    {
                        foreach (String strBW in InstrumentLimts.LCIBandwidthLimits)
                        {
                            lb.Items.Add(strBW);
                        }
                        break;
                    }

                    // iR Compensation [Enabled/Disabled].
                    case 8:
                    {
                        lb.Items.Add("Enabled");
                        lb.Items.Add("Disabled");
                        break;
                    }
                }
            }
            else if (lv.Name == "Limits")
            {
                // Limit rows are keyed by column, not by row, so both rows offer the same types
                // and directions.
                switch (m_iSelSubItemIndex)
                {
                    // Limits.
                    case 0:
                    {
                        // Find the Control Value, Control Unit and the allowed Limits for that control value.
                        lb.Items.Add("None");
                        lb.Items.Add("Current(A)");
                        lb.Items.Add("Potential(V)");
                        lb.Items.Add("Charge(C)");
                        lb.Items.Add("Aux Input(V)");
                        lb.Items.Add("E2 Potential(V)");
                        break;
                    }

                    // Direction.
                    case 1:
                    {
                        lb.Items.Add("<");
                        lb.Items.Add(">");
                        break;
                    }
                }
            }
            else if (lv.Name == "PFIR")
            {
                // Only the value column of Use Previous gets a list; row 0 holds a typed
                // resistance.
                switch (lvi.Index)
                {
                    case 1:
                    {
                        // Use Previous.
                        if (m_iSelSubItemIndex == 1)
                        {
                            lb.Items.Add("No");
                            lb.Items.Add("Yes");                            
                        }

                        break;
                    }
                }
            }
            else if (lv.Name == "CellProperties")
            {
                switch (lvi.Index)
                {
                    // Leave Cell ON.
                    case 0:
                    {
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;
                    }

                    // Cell to Use.
                    case 1:
                    {
                        lb.Items.Add("External");
                       
                        // only when cell is supported
                        if (InstrumentLimts.IsInternalCellSupported)
                        {
                             lb.Items.Add("Internal");
                        }

                        break;
                    }
                }
            }
        }
		#endregion

        #region File Operation(Save) specific commands

        /// <summary>
        /// Selects or creates the section named Action followed by iIndex, then writes this
        /// action's keys into it.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {            
            try
            {
                // Setting Tag is tried first; if it throws, the section is added and then
                // selected.
                PARFile.Tag = "Action" + iIndex;
            }
            catch (Exception)
            {
                PARFile.Add("Action" + iIndex);
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            // Name, ParentNode and Segments use fixed keys and are written before the culture
            // switch.
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            PARFile.SetKeyValue("Segments", "1");
            
            {
                // Keys are built under en-US to match the constructor's reads, so a saved section
                // reloads into the same rows whatever the UI language. Numeric values go through
                // ConvertNDStoEnglishCulture, while Total Points is stored as is.
                CultureInfo CurrentCulture = Languages.Strings.Culture;
                Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

                PARFile.SetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
                PARFile.SetKeyValue(Languages.Strings.InitialPotentialV + "," + Languages.Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
                PARFile.SetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
                PARFile.SetKeyValue(Languages.Strings.FinalPotentialV + "," + Languages.Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);

                PARFile.SetKeyValue(Languages.Strings.PulseHeightMV,            ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
                PARFile.SetKeyValue(Languages.Strings.PulseWidthS,              ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
                PARFile.SetKeyValue(Languages.Strings.StepHeightMV,             ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
                PARFile.SetKeyValue(Languages.Strings.StepWidthS,               ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
                PARFile.SetKeyValue(Languages.Strings.ScanRateMVS,              ConvertNDStoEnglishCulture(ScanProperties.Items[4].SubItems[1].Text));
                PARFile.SetKeyValue(Languages.Strings.TotalPoints,              ScanProperties.Items[5].SubItems[1].Text);

                PARFile.SetKeyValue(Languages.Strings.CurrentRange,             InstrumentProperties.Items[0].SubItems[1].Text);
                PARFile.SetKeyValue("VoltageRange",                             InstrumentProperties.Items[1].SubItems[1].Text);
                PARFile.SetKeyValue(Languages.Strings.ElectrometerMode,         InstrumentProperties.Items[2].SubItems[1].Text);
                PARFile.SetKeyValue(Languages.Strings.EFilter,                  InstrumentProperties.Items[3].SubItems[1].Text);
                PARFile.SetKeyValue(Languages.Strings.E2Filter,                 InstrumentProperties.Items[4].SubItems[1].Text);
                PARFile.SetKeyValue(Languages.Strings.IFilter,                  InstrumentProperties.Items[5].SubItems[1].Text);
                PARFile.SetKeyValue(Languages.Strings.BandwidthLimit,           InstrumentProperties.Items[6].SubItems[1].Text);
                PARFile.SetKeyValue(Languages.Strings.LCIBandwidthLimit,        InstrumentProperties.Items[7].SubItems[1].Text);
                PARFile.SetKeyValue(Languages.Strings.IRCompensation,           InstrumentProperties.Items[8].SubItems[1].Text);

                PARFile.SetKeyValue(Languages.Strings.LeaveCellON,              CellProperties.Items[0].SubItems[1].Text);
                PARFile.SetKeyValue(Languages.Strings.CellToUse,              CellProperties.Items[1].SubItems[1].Text);

                PARFile.SetKeyValue(Languages.Strings.UserDefinedOhms,          ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
                PARFile.SetKeyValue(Languages.Strings.UsePrevious,              PFIR.Items[1].SubItems[1].Text);
                               
                // SaveCommonLimits is the counterpart of the LoadCommonLimits call made at
                // construction.
                SaveCommonLimits(Limits, PARFile);
                
                Languages.Strings.Culture = CurrentCulture;
            }            
        }

        public override string GetParameters()
        {
            // Produces a plain-text summary: the action name, then one indented line per endpoint
            // with its value and reference, for example "Initial Potential (V) = 0 vs Ref". The
            // other lists follow through GetCommonParameters in the order scan, instrument,
            // compensation, cell, limits.
            string strData = ActionName + ":\n";

            foreach (ListViewItem item in EndPointProperties.Items)
            {
                strData += "  " + item.SubItems[0].Text + " = " + item.SubItems[1].Text + " " + item.SubItems[2].Text + "\n";
            }
            strData += GetCommonParameters(ScanProperties);
            strData += GetCommonParameters(InstrumentProperties);
            strData += GetCommonParameters(PFIR);
            strData += GetCommonParameters(CellProperties);
            strData += GetCommonParameters(Limits);
            
            return strData;
        }
        #endregion

        public override void UpdateProperties()
        {
            // Rows 0 and 2 are ungreyed first so each call starts from a clean state. A defined
            // booster then forces the first current range and Differential mode and greys both
            // rows.
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
            InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;

                InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[2].ForeColor = Color.DimGray;
            }

            // A device with a single electrometer option forces that option. This check runs after
            // the booster check, so its value wins when both apply.
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[2].ForeColor = Color.DimGray;
            }

            // The voltage range row is greyed when the device reports no voltage ranges and
            // restored otherwise.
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
