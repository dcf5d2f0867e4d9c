/*
 * Provides the editor panel for a cyclic voltammetry step, holding its settings in six list views:
 * endpoints, scan, instrument, cell, iR compensation and limits. The constructor fills the grid
 * from the current PARFile section, reading keys under an en-US culture, and SaveToFile writes the
 * same keys back under that same culture. Cell edits go through the base class: LoadListBox
 * supplies the choices, CheckLimits validates typed values and recomputes Total Points, and
 * ListBoxSelChange applies side effects of a choice. ActionScript turns the grid into one DCRapCV
 * command, or a DCRamp_, DCStatc, DCRamp_ sequence when a vertex hold is set. Rows are addressed
 * by fixed index throughout, so the designer's row order is a contract shared by every method
 * here.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using VersaStatLimits;
using static VersaStatCommonDefinitions;
using System.Globalization;
using PowerSTAT.Languages;

namespace PowerSTAT
{
    public class ActionUICyclicVoltammetry : ActionUI
	{
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		/// <summary>
		/// Rows 0, 1 and 2 are the initial, vertex and final potentials. Columns 1 to 4 hold the
		/// value, the reference ("vs Ref" or "vs OC"), the vertex hold time and acquire-at-hold;
		/// only the vertex row fills the last two columns.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		/// <summary>
		/// Two limit rows, each with a quantity, a direction and a value; LoadCommonLimits,
		/// SaveCommonLimits and ActionScript all read both rows by index.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Row 0 is the scan rate in V/s. Row 1, Total Points, is not edited directly;
		/// MakeAnyCalculations writes it.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// Compensation settings, with user-defined ohms in row 0 and use-previous in row 1. The
		/// list is visible only while iR compensation (instrument row 8) reads "Enabled" and
		/// advanced view is on.
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		/// <summary>
		/// Row 0 is leave-cell-on and row 1 is the cell to use; ActionScript emits them in reverse
		/// order, cell to use first.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Number of commands in the last string built by ActionScript, either 1 or 3. It is 0
		/// until ActionScript is first read.
		/// </summary>
		private int iScriptParts;

		/// <summary>
		/// Order matters here. InitializeComponent creates the designer rows with their default
		/// values. LocalLanguageSupport then localizes the labels while the UI culture is still
		/// active. Only after that is the culture switched so the file keys resolve, and the
		/// derived display state is applied last.
		/// </summary>
		public ActionUICyclicVoltammetry(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile )
			: base(_Device, limits, strParentNode, PARFile)
		{
			InitializeComponent();

			// Runs before the culture switch below, so headings and row labels appear in the
			// user's language.
			LocalLanguageSupport();
            // Keys are built from Strings resource texts. Forcing en-US makes them match the
            // English keys that SaveToFile writes, whatever the UI language.
            CultureInfo EntryCulture = Strings.Culture;

            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            // A throw from any read ends the whole block at that point. Rows not yet reached keep
            // their designer or PMC200 defaults; that includes LCI bandwidth, which is read last.
            try
            {
                // On PMC200 the filter and bandwidth rows are first set to the device defaults.
                // The filter reads below are skipped for that device, which offers only its default filter;
                // a saved bandwidth value overwrites its default.
                if (m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[(int)limits.FiltersDefaultIndex].ToString();
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[(int)limits.FiltersDefaultIndex].ToString();
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[(int)limits.FiltersDefaultIndex].ToString();
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[(int)limits.BandwidthLimitsDefaultIndex].ToString();
                }
                // The electrometer row is preset here, but the file read at the ElectrometerMode
                // key further down replaces it whenever that read succeeds.
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
                }
                // The stored value is rewritten in the PARFile itself before the bandwidth row is
                // read, so the row shows "High Speed" instead of "1MHz".
                if (limits.Name.Contains("BRILAVEL4000") && (PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz"))
                {
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
                }

                // Endpoint keys combine the row label and the column name with a comma, giving a
                // key such as the initial potential label, then a comma, then Value.
                EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Value);
                EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus);
                EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.VertexPotentialV + "," + Strings.Value);
                EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.VertexPotentialV + "," + Strings.Versus);
                EndPointProperties.Items[1].SubItems[3].Text = PARFile.GetKeyValue(Strings.VertexPotentialV + "," + Strings.VertexHold);
                EndPointProperties.Items[1].SubItems[4].Text = PARFile.GetKeyValue(Strings.VertexPotentialV + "," + Strings.AcquireAtHold);
                EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Value);
                EndPointProperties.Items[2].SubItems[2].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus);

                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.ScanRateVS);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);

                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
                try
                {
                    // This reads "VoltageRange", the same key that SaveToFile writes.
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch { }
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch { }
                InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
                }
                InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);

                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
                CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

                PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.UserDefinedOhms);
                PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.UsePrevious);

                // Loads both limit rows through the shared base helper, using the same key scheme
                // that SaveCommonLimits writes.
                LoadCommonLimits(Limits, PARFile);

                InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
            }
            catch (Exception) { }

            // Restored on both paths, because the catch above swallows every exception.
            Strings.Culture = EntryCulture;

            //Fix the digit seperator
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            // The numeric cells read from the file go through ConvertNDStoCurrentCulture here.
            // SaveToFile and ActionScript pass the same cells through ConvertNDStoEnglishCulture.
            EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
            EndPointProperties.Items[1].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[3].Text);
            EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);
            // The compensation list starts hidden in the designer and appears only when the loaded
            // iR setting is "Enabled".
            if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled") 
            {
                PFIR.Visible = true;
            }

            // An Auto current range or a PMC200 device overrides the loaded iR setting. The label
            // and value are greyed, the value is forced to "Disabled" and PFIR is hidden again,
            // even if the line above showed it.
            if ((InstrumentProperties.Items[0].SubItems[1].Text == "Auto") || m_ParentDevice.PMC200)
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
        
            // Greys only the E2 filter row. Its value is still loaded, saved and emitted in the
            // script.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
            }

            // Identifies this step's kind to the base class.
            ActionId = VersaStatCommonDefinitions.ACTIONID.CYCLICVOLTAMMETRY;

            // Registers the six lists with the base class's m_capabilities collection.
            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(Limits);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(PFIR);
		}

		/// <summary>
		/// Sets localized column headings and row labels from Strings. Instrument row 1 is not
		/// relabeled, so it keeps the designer text "Voltage Range" in every language;
		/// ListBoxSelChange tests for that same literal.
		/// </summary>
		void LocalLanguageSupport()
		{
			EndPointProperties.Columns[0].Text = Strings.EndpointProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Columns[3].Text = Strings.VertexHold;
			EndPointProperties.Columns[4].Text = Strings.AcquireAtHold;
			EndPointProperties.Items[0].Text = Strings.InitialPotentialV;
			EndPointProperties.Items[1].Text = Strings.VertexPotentialV;
			EndPointProperties.Items[2].Text = Strings.FinalPotentialV;

			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.ScanRateVS;
			ScanProperties.Items[1].Text = Strings.TotalPoints;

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

			Limits.Columns[0].Text = Strings.Limits;
			Limits.Columns[1].Text = Strings.Direction;
			Limits.Columns[2].Text = Strings.Value;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on an explicit Dispose, then always defers to
			// the base class.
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
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Scan Rate (V/s)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "1999"}, -1, Color.DimGray, Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Vertex Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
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
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.PFIR = new System.Windows.Forms.ListView();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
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
            this.Limits.Location = new System.Drawing.Point(400, 0);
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
            this.columnHeader11.Width = 55;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 50;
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
            this.InstrumentProperties.Location = new System.Drawing.Point(199, 82);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(192, 180);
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
            listViewItem13.Tag = "0~1";
            listViewItem13.UseItemStyleForSubItems = false;
            listViewItem14.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem13,
            listViewItem14});
            this.ScanProperties.Location = new System.Drawing.Point(0, 82);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(190, 64);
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
            this.columnHeader6.Width = 105;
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
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EndPointProperties.FullRowSelect = true;
            this.EndPointProperties.GridLines = true;
            this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            listViewItem15.Tag = "0~1~2~0~0";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem16.Tag = "0~1~2~1~2";
            listViewItem16.UseItemStyleForSubItems = false;
            listViewItem17.Tag = "0~1~2~0~0";
            listViewItem17.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem15,
            listViewItem16,
            listViewItem17});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(391, 79);
            this.EndPointProperties.TabIndex = 10;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Endpoint Properties";
            this.columnHeader1.Width = 104;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 66;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 62;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Vertex Hold";
            this.columnHeader4.Width = 67;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Acquire at Hold";
            this.columnHeader5.Width = 89;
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
            listViewItem18.Tag = "0~1";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem19.Tag = "0~2";
            listViewItem19.UseItemStyleForSubItems = false;
            this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem18,
            listViewItem19});
            this.PFIR.Location = new System.Drawing.Point(400, 133);
            this.PFIR.MultiSelect = false;
            this.PFIR.Name = "PFIR";
            this.PFIR.Scrollable = false;
            this.PFIR.Size = new System.Drawing.Size(168, 63);
            this.PFIR.TabIndex = 14;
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
            this.columnHeader13.Width = 106;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Value";
            this.columnHeader15.Width = 65;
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
            listViewItem20.Tag = "0~2";
            listViewItem20.UseItemStyleForSubItems = false;
            listViewItem21.Tag = "0~2";
            listViewItem21.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem20,
            listViewItem21});
            this.CellProperties.Location = new System.Drawing.Point(400, 67);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 63);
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
            this.columnHeader14.Width = 98;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 68;
            // 
            // ActionUICyclicVoltammetry
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.PFIR);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUICyclicVoltammetry";
            this.ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// Each list's Click goes to the shared base HandleClick; the matching MouseDown handler
		/// runs first and records the pointer position.
		/// </summary>
		void EndPointProperties_Click(object sender, System.EventArgs e)
		{
            HandleClick(sender, e);
		}

		/// <summary>
		/// WinForms raises MouseDown before Click, so m_iX and m_iY already hold this press's
		/// coordinates, relative to the list, when HandleClick runs.
		/// </summary>
		private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		/// <summary>
		/// Same forwarding as for the endpoint list.
		/// </summary>
		private void CellProperties_Click(object sender, System.EventArgs e)
		{
            HandleClick(sender, e);
		}

		/// <summary>
		/// Stores the press position in the shared m_iX and m_iY fields.
		/// </summary>
		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}
		
		/// <summary>
		/// Same forwarding as for the endpoint list.
		/// </summary>
		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
            HandleClick(sender, e);
		}

		/// <summary>
		/// Stores the press position in the shared m_iX and m_iY fields.
		/// </summary>
		private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}
		
		/// <summary>
		/// Same forwarding as for the endpoint list.
		/// </summary>
		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
            HandleClick(sender, e);
		}

		/// <summary>
		/// Stores the press position in the shared m_iX and m_iY fields.
		/// </summary>
		private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}
	
		/// <summary>
		/// Same forwarding as for the endpoint list.
		/// </summary>
		private void Limits_Click(object sender, System.EventArgs e)
		{
            HandleClick(sender, e);
		}

		/// <summary>
		/// Stores the press position in the shared m_iX and m_iY fields.
		/// </summary>
		private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}
		
		/// <summary>
		/// Same forwarding as for the endpoint list.
		/// </summary>
		private void PFIR_Click(object sender, System.EventArgs e)
		{
            HandleClick(sender, e);
		}

		/// <summary>
		/// Stores the press position in the shared m_iX and m_iY fields.
		/// </summary>
		private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

        /// <summary>
        /// Shrinks each list to 2 pixels below its last row and stacks the lists vertically.
        /// Instrument and scan lists go under the endpoint list, the cell list goes under limits,
        /// and PFIR goes under the cell list. Each list is sized before the one placed below it
        /// reads its Bottom, so the order of these statements matters. Every list needs at least
        /// one row, because the last row's Bounds are read.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 2);
            InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X, EndPointProperties.Bottom + 2);
            InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 2);
            ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 2);
            ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 2);

            Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 2); 
            CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Limits.Bottom + 2); 
            CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 2); 
            PFIR.Location = new System.Drawing.Point(PFIR.Location.X, CellProperties.Bottom + 2); 
            PFIR.Size = new System.Drawing.Size(PFIR.Width, PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 2); 
        }

		/// <summary>
		/// Always returns a one-element array holding 1.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			return new int[] { 1 };
		}

		public override string ActionScript
		{
			get
			{
				string strRet = "";
				// Reset on every read, so GetNumberOfInternalScriptParts reflects the last string
				// built.
				iScriptParts = 0;
                // The test is on the text "0". With no vertex hold, a single DCRapCV command
                // carries the initial, vertex and final potentials.
                if (this.EndPointProperties.Items[1].SubItems[3].Text == "0")
				{
					strRet += "DCRapCV(";
					iScriptParts++;
					strRet += this.ConvertNDStoEnglishCulture(((Convert.ToDouble(this.EndPointProperties.Items[0].SubItems[1].Text) / this.InstrumentLimts.AppliedVoltageScaleFactor) * this.InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strRet += this.EndPointProperties.Items[0].SubItems[2].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(((Convert.ToDouble(this.EndPointProperties.Items[1].SubItems[1].Text) / this.InstrumentLimts.AppliedVoltageScaleFactor) * this.InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strRet += this.EndPointProperties.Items[1].SubItems[2].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(((Convert.ToDouble(this.EndPointProperties.Items[2].SubItems[1].Text) / this.InstrumentLimts.AppliedVoltageScaleFactor) * this.InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strRet += this.EndPointProperties.Items[2].SubItems[2].Text + ",";
					// The scan rate is passed on as typed, only converted to English number
					// format, with no scaling.
					strRet += this.ConvertNDStoEnglishCulture(this.ScanProperties.Items[0].SubItems[1].Text) + ",";
					strRet += "0,";
					strRet += "1,";
					strRet += "ANALOG,";
					strRet += "PSTAT,";
					strRet += this.FixupLimitText(this.Limits.Items[0].SubItems[0].Text) + ",";
					strRet += this.Limits.Items[0].SubItems[1].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(this.Limits.Items[0].SubItems[2].Text) + ",";
					strRet += this.FixupLimitText(this.Limits.Items[1].SubItems[0].Text) + ",";
					strRet += this.Limits.Items[1].SubItems[1].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(this.Limits.Items[1].SubItems[2].Text) + ",";
					strRet += this.InstrumentProperties.Items[0].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[2].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[3].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strRet += this.InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strRet += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strRet += PFIR.Items[1].SubItems[1].Text + ",";
	
					strRet += CellProperties.Items[1].SubItems[1].Text + ",";
					strRet += CellProperties.Items[0].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strRet += this.InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strRet += "Fast)"; 
				}

				else
				{
					// With a vertex hold the sweep is split into three commands. This first ramp
					// runs from the initial potential to the vertex.
					strRet += "DCRamp_(";
					iScriptParts++;
					strRet += this.ConvertNDStoEnglishCulture(((Convert.ToDouble(this.EndPointProperties.Items[0].SubItems[1].Text) / this.InstrumentLimts.AppliedVoltageScaleFactor) * this.InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strRet += this.EndPointProperties.Items[0].SubItems[2].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(((Convert.ToDouble(this.EndPointProperties.Items[1].SubItems[1].Text) / this.InstrumentLimts.AppliedVoltageScaleFactor) * this.InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strRet += this.EndPointProperties.Items[1].SubItems[2].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(this.ScanProperties.Items[0].SubItems[1].Text) + ",";
					strRet += "0,";
					strRet += "ANALOG,";
					strRet += "PSTAT,";
					strRet += this.FixupLimitText(this.Limits.Items[0].SubItems[0].Text) + ",";
					strRet += this.Limits.Items[0].SubItems[1].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(this.Limits.Items[0].SubItems[2].Text) + ",";
					strRet += this.FixupLimitText(this.Limits.Items[1].SubItems[0].Text) + ",";
					strRet += this.Limits.Items[1].SubItems[1].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(this.Limits.Items[1].SubItems[2].Text) + ",";
					strRet += this.InstrumentProperties.Items[0].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[2].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[3].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strRet += this.InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strRet += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strRet += PFIR.Items[1].SubItems[1].Text + ",";
	
					strRet += CellProperties.Items[1].SubItems[1].Text + ",";
					// Passes "Yes" in place of the user's leave-cell-on setting, so the cell stays
					// on between this ramp and the next command.
					strRet += "Yes,";
					strRet += InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strRet += "Fast)";

					if (this.EndPointProperties.Items[1].SubItems[3].Text != "0")
					{
						// Holds the cell at the vertex potential for the hold time and adds the
						// second script part.
						strRet += "DCStatc(";
						iScriptParts++;
						strRet += this.ConvertNDStoEnglishCulture(((Convert.ToDouble(this.EndPointProperties.Items[1].SubItems[1].Text) / this.InstrumentLimts.AppliedVoltageScaleFactor) * this.InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
						strRet += this.EndPointProperties.Items[1].SubItems[2].Text + ",";
						// Example: a scan rate of 1 gives 0.000305 / 1 * 65535 / 1000 =
						// 0.019988175. A scan rate of 0 divides a double by zero and yields
						// infinity rather than throwing.
						double dblDwellSetting = 0.000305/Convert.ToDouble(this.ScanProperties.Items[0].SubItems[1].Text)*65535/1000; //the time in seconds to stay setting voltage
						// Never longer than the hold time itself. With a 5 s hold and a scan rate
						// of 1, the value stays 0.019988175.
						dblDwellSetting = Math.Min(dblDwellSetting,Convert.ToDouble(this.EndPointProperties.Items[1].SubItems[3].Text));
						// The "#.######" format keeps at most six decimals and no leading zero, so
						// 0.019988175 is written as ".019988".
						strRet += this.ConvertNDStoEnglishCulture(dblDwellSetting.ToString("#.######")) + ",";
						strRet += this.ConvertNDStoEnglishCulture(this.EndPointProperties.Items[1].SubItems[3].Text) + ",";
						// "Yes" in the acquire-at-hold column selects "4/4"; any other text
						// selects "NONE".
						if (this.EndPointProperties.Items[1].SubItems[4].Text == "Yes")
                            strRet += "4/4,";
						else
                            strRet += "NONE,";
						strRet += "PSTAT,";
						strRet += this.FixupLimitText(this.Limits.Items[0].SubItems[0].Text) + ",";
						strRet += this.Limits.Items[0].SubItems[1].Text + ",";
						strRet += this.ConvertNDStoEnglishCulture(this.Limits.Items[0].SubItems[2].Text) + ",";
						strRet += this.FixupLimitText(this.Limits.Items[1].SubItems[0].Text) + ",";
						strRet += this.Limits.Items[1].SubItems[1].Text + ",";
						strRet += this.ConvertNDStoEnglishCulture(this.Limits.Items[1].SubItems[2].Text) + ",";
						// Only this command passes the current range through
						// DetermineCurrentRange; the ramps pass the cell text unchanged.
						strRet += this.DetermineCurrentRange(this.InstrumentProperties.Items[0].SubItems[1].Text) + ",";
                        strRet += this.InstrumentProperties.Items[2].SubItems[1].Text + ",";
                        strRet += this.InstrumentProperties.Items[3].SubItems[1].Text + ",";
                        strRet += this.InstrumentProperties.Items[4].SubItems[1].Text + ",";
						strRet += this.InstrumentProperties.Items[5].SubItems[1].Text + ",";
						strRet += InstrumentProperties.Items[8].SubItems[1].Text + ",";
						strRet += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
						strRet += PFIR.Items[1].SubItems[1].Text + ",";
		
						strRet += CellProperties.Items[1].SubItems[1].Text + ",";
						strRet += "Yes,";
						strRet += InstrumentProperties.Items[6].SubItems[1].Text + ",";
						strRet += InstrumentProperties.Items[7].SubItems[1].Text + ",";
						strRet += "0,"; //dead time after voltage set to allow settling
						strRet += this.InstrumentProperties.Items[1].SubItems[1].Text + ",";
						strRet += "Fast)";
					}

					// The final ramp runs from the vertex to the final potential and adds the last
					// script part.
					strRet += "DCRamp_(";
					iScriptParts++;
					double dblUpper = Convert.ToDouble(this.EndPointProperties.Items[1].SubItems[1].Text) / this.InstrumentLimts.AppliedVoltageScaleFactor * this.InstrumentLimts.VoltagePolarityMultiplier;
					strRet += this.ConvertNDStoEnglishCulture(dblUpper.ToString()) + ",";
					strRet += this.EndPointProperties.Items[1].SubItems[2].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(((Convert.ToDouble(this.EndPointProperties.Items[2].SubItems[1].Text) / this.InstrumentLimts.AppliedVoltageScaleFactor) * this.InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strRet += this.EndPointProperties.Items[2].SubItems[2].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(this.ScanProperties.Items[0].SubItems[1].Text) + ",";
					strRet += "0,";
					strRet += "ANALOG,";
					strRet += "PSTAT,";
					strRet += this.FixupLimitText(this.Limits.Items[0].SubItems[0].Text) + ",";
					strRet += this.Limits.Items[0].SubItems[1].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(this.Limits.Items[0].SubItems[2].Text) + ",";
					strRet += this.FixupLimitText(this.Limits.Items[1].SubItems[0].Text) + ",";
					strRet += this.Limits.Items[1].SubItems[1].Text + ",";
					strRet += this.ConvertNDStoEnglishCulture(this.Limits.Items[1].SubItems[2].Text) + ",";
					strRet += this.InstrumentProperties.Items[0].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[2].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[3].SubItems[1].Text + ",";
                    strRet += this.InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strRet += this.InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strRet += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strRet += PFIR.Items[1].SubItems[1].Text + ",";
	
					strRet += CellProperties.Items[1].SubItems[1].Text + ",";
					// Only this last command uses the user's leave-cell-on choice.
					strRet += CellProperties.Items[0].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strRet += InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strRet += this.InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strRet += "Fast)"; 
				}
				return strRet;
			}
		}

		/// <summary>
		/// Returns the count from the most recent ActionScript read, or 0 if ActionScript has not
		/// been read yet.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return(iScriptParts);
		}

		/// <summary>
		/// Set-only property. The panel is enabled only when no acquisition is running and
		/// Administration.CanModifyProperties() returns true. Because of short-circuit evaluation,
		/// that check is skipped while acquiring.
		/// </summary>
		public override bool AcqInProgress
		{
			set 
			{
                if (!value && Administration.CanModifyProperties())
				{
					this.Enabled = true;
				}
				else
					this.Enabled = false;            
			}
		}

		/// <summary>
		/// Runs after a choice is made from a list box; lb.Text holds the new choice, and
		/// strProperty is compared with row labels. The iR compensation test is a separate if,
		/// while the remaining cases form one if/else-if chain.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			// PFIR follows the iR choice directly: "Enabled" shows it and any other value hides
			// it.
			if (strProperty ==  Strings.IRCompensation)
			{
				String currentlySelected = lb.Text;
				if (currentlySelected == "Enabled")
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
				String currentlySelected = lb.Text;
                // Mirrors the constructor rule: Auto or PMC200 forces iR compensation to
                // "Disabled" and hides PFIR. Here only the label is greyed, and the value cell
                // keeps its colour.
                if ((currentlySelected == "Auto")||m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[8].ForeColor = Color.DimGray;
                    InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
                    PFIR.Visible = false;
                }
                else
                {
                    InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
                }

                if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
                {
                    // On BRILAVEL4000 the 200mA, 2A and 20A ranges force Differential electrometer
                    // mode and grey it out. Other ranges leave the chosen mode and restore the
                    // normal colour.
                    if (currentlySelected == "200mA" || currentlySelected == "2A" || currentlySelected == "20A")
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
                // Stores the new range before the Max/Min limit properties are read below. Each of
                // the three potentials is then clamped against the limits for its own reference.
                VoltageRange = lb.Text;
                string strVersus;
                double val;
                strVersus = EndPointProperties.Items[0].SubItems[2].Text;
                val = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                // "vs Ref" uses MaxAppliedPotential and MinAppliedPotential; any other reference
                // uses the HighestRange limits. Example: 1.5 vs Ref with a maximum of 1 becomes
                // "1".
                double dblMaxVoltage = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                double dblMinVoltage = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                if (val > dblMaxVoltage)
                {
                    // Clamped values are written in the current culture, matching the display
                    // format the constructor sets up.
                    EndPointProperties.Items[0].SubItems[1].Text = dblMaxVoltage.ToString(CultureInfo.CurrentCulture);
                }
                if (val < dblMinVoltage)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dblMinVoltage.ToString(CultureInfo.CurrentCulture);
                }

                val = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
                strVersus = EndPointProperties.Items[1].SubItems[2].Text;
                dblMaxVoltage = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dblMinVoltage = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                if (val > dblMaxVoltage)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dblMaxVoltage.ToString(CultureInfo.CurrentCulture);
                }
                if (val < dblMinVoltage)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dblMinVoltage.ToString(CultureInfo.CurrentCulture);
                }

                val = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
                strVersus = EndPointProperties.Items[2].SubItems[2].Text;
                dblMaxVoltage = strVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                dblMinVoltage = strVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                if (val > dblMaxVoltage)
                {
                    EndPointProperties.Items[2].SubItems[1].Text = dblMaxVoltage.ToString(CultureInfo.CurrentCulture);
                }
                if (val < dblMinVoltage)
                {
                    EndPointProperties.Items[2].SubItems[1].Text = dblMinVoltage.ToString(CultureInfo.CurrentCulture);
                }
            }
            else if (strProperty == Strings.InitialPotentialV || strProperty == Strings.FinalPotentialV || strProperty == Strings.VertexPotentialV)
            {
                // Here lb.Text is taken as the row's new reference, and only that row's value is
                // clamped against the matching limits.
                String versus = lb.Text;
                double dblMaxVoltage = versus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                double dblMinVoltage = versus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                ListViewItem lvi = null;
                if (strProperty == Strings.InitialPotentialV)
                {
                    lvi = EndPointProperties.Items[0];
                }   
                else if (strProperty == Strings.VertexPotentialV)
                {
                    lvi = EndPointProperties.Items[1];
                }
                else if (strProperty == Strings.FinalPotentialV)
                {
                    lvi = EndPointProperties.Items[2];
                }
                // lvi is null only if strProperty matched none of the three labels; in that case
                // nothing is changed.
                if (lvi != null)
                {
                    double val = Convert.ToDouble(lvi.SubItems[1].Text);
                    if (val > dblMaxVoltage)
                    {
                        lvi.SubItems[1].Text = dblMaxVoltage.ToString(CultureInfo.CurrentCulture);
                    }
                    if (val < dblMinVoltage)
                    {
                        lvi.SubItems[1].Text = dblMinVoltage.ToString(CultureInfo.CurrentCulture);
                    }
                }
            }
        }

		/// <summary>
		/// Advanced view shows the instrument, limits and cell lists, and shows PFIR only when iR
		/// compensation reads "Enabled". Basic view hides all four. The endpoint and scan lists are
		/// never affected.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if (bEnable)
			{
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				CellProperties.Visible = true;
                if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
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
        /// Recomputes Total Points from the cells. Each leg contributes round(|difference| /
        /// 0.00001), capped at 1000. For example, a sweep from -1 to 1 and back to -1 gives 1000 +
        /// 1000 = 2000. A 0.005 V leg gives 500 points.
        /// </summary>
        void MakeAnyCalculations()
        {
            double dblStartVoltage = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
            double dblSecondVoltage = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
            double dblVoltageRange;
            dblVoltageRange = Math.Abs(Math.Max(dblStartVoltage, dblSecondVoltage) - Math.Min(dblStartVoltage, dblSecondVoltage));
            int iTotalPoints = (int)((dblVoltageRange / 0.00001) + 0.5);
            if (iTotalPoints > 1000)
            {
                iTotalPoints = 1000;
            }

            // Second leg: from the vertex to the final potential, capped separately at 1000.
            dblSecondVoltage = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
            dblStartVoltage = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
            dblVoltageRange = Math.Abs(Math.Max(dblStartVoltage, dblSecondVoltage) - Math.Min(dblStartVoltage, dblSecondVoltage));
            int iTotalPoints2 = (int)((dblVoltageRange / 0.00001) + 0.5);
            if (iTotalPoints2 > 1000)
            {
                iTotalPoints2 = 1000;
            }

            iTotalPoints += iTotalPoints2;
            // A hold adds round(hold / dwell) points. With a scan rate of 1 and a 5 s hold, 5 /
            // 0.019988175 = 250.15, which rounds to 250, giving 2250 in total.
            if (EndPointProperties.Items[1].SubItems[3].Text != "0")
            {
                double dblDwellSetting = 0.000305 / Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) * 65535 / 1000; //the time in seconds to stay setting voltage
                iTotalPoints += (int)((Convert.ToDouble(EndPointProperties.Items[1].SubItems[3].Text) / dblDwellSetting) + 0.5);
            }

           	// Written as an invariant integer string; ScanProperties row 1 is the only place this
           	// total appears, and it is saved and reloaded as is.
           	ScanProperties.Items[1].SubItems[1].Text = iTotalPoints.ToString();
        }

        /// <summary>
        /// The scan rate and the vertex hold column (subitem 3) reject negative values. The
        /// &amp;&amp; binds tighter than ||, so the column test applies only to the vertex row.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
	    {
            if ((lviSelectedItem.Text == Strings.ScanRateVS)||
                ((lviSelectedItem.Text == Strings.VertexPotentialV)) && (iSelSubItemIndex == 3))
            {
                return(false);
            }

            return(true);
	    }

  		/// <summary>
  		/// Only the vertex hold column is non-fractional; every other cell accepts decimals.
  		/// </summary>
  		protected override bool CanBeFractional(System.Windows.Forms.ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if ((lviSelectedItem.Text == Strings.VertexPotentialV) && (iSelSubItemIndex == 3))
            {
                return(false);
            }

            return(true);
        }


        /// <summary>
        /// Potentials in column 1 must lie within the limits for their row's reference. The hold in
        /// column 3 must not exceed 4000000. The scan rate must not exceed
        /// InstrumentLimts.MaxScanRate. Any other cell passes unchecked.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dblNewValue = Convert.ToDouble(strNewValue);
                if ((lviSelectedItem.Text == Strings.VertexPotentialV)||
                    (lviSelectedItem.Text == Strings.InitialPotentialV)||
                    (lviSelectedItem.Text == Strings.FinalPotentialV))
                {
                     if (iSelSubItemIndex == 1)
                     {
                        string versus = lviSelectedItem.SubItems[2].Text;
                        double dblMaxVoltage = versus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
                        double dblMinVoltage = versus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
                        if ((dblNewValue > dblMaxVoltage) || (dblNewValue < dblMinVoltage))
                        {
                            // Only a rejected value returns false before the total-points update;
                            // an accepted value falls through to MakeAnyCalculations.
                            return(false);
                        }
                    }
                    else if (iSelSubItemIndex == 3)
                    {
                        if (dblNewValue > 4000000)
                        {
                            return (false);
                        }
                    }
                }
                else if (lviSelectedItem.Text == Strings.ScanRateVS)
                {
                    if ( dblNewValue > InstrumentLimts.MaxScanRate)
                    {
                        return(false);
                    }
                }

                // Runs only for values that passed the checks above. The result is written
                // straight into the Total Points row.
                MakeAnyCalculations();

            }
            catch (Exception)
            {
                
            }
            return(true);
        }

		/// <summary>
		/// Fills the drop-down for the clicked cell, choosing by list name, row index (lvi.Index)
		/// and the base field m_iSelSubItemIndex. Cells not matched here leave lb empty.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if (lv.Name == "EndPointProperties")
			{
                // Column 2 offers the two references. Every other endpoint column that reaches
                // here is offered Yes/No.
                if (m_iSelSubItemIndex == 2)
                {
                    lb.Items.Add("vs Ref");
                    lb.Items.Add("vs OC");
                }
                else
                {
                    lb.Items.Add("Yes");
                    lb.Items.Add("No");
                }
			}
			else if (lv.Name == "InstrumentProperties")
			{
				int iSelIndex = lvi.Index;
				if (iSelIndex == 0)
				{
					foreach(string str in InstrumentLimts.CurrentRanges)
					{
						lb.Items.Add(str);
					}
				}
                else if (iSelIndex == 1)
                {
                    foreach (string str in this.InstrumentLimts.VoltageRanges)
                    {
                        lb.Items.Add(str);
                    }
                }
                else if (iSelIndex == 2)
                {
                    foreach (string str in this.InstrumentLimts.Electrometer)
                    {
                        lb.Items.Add(str);
                    }
                }
                else if ((iSelIndex == 3) || (iSelIndex == 4) || (iSelIndex == 5))
				{
					foreach(string str in InstrumentLimts.Filters)
					{
						lb.Items.Add(str);
					}
				}
				else if (iSelIndex == 6)
				{
					foreach (string str in InstrumentLimts.BandwidthLimits)
					{
						lb.Items.Add(str);
					}
				}
				else if (iSelIndex == 7)
				{
					foreach (string str in InstrumentLimts.LCIBandwidthLimits)
					{
						lb.Items.Add(str);
					}
				}
				else if (iSelIndex == 8)
				{
					lb.Items.Add("Enabled");
					lb.Items.Add("Disabled");
				}
			}
			else if (lv.Name == "Limits")
			{
				int iSelSubItem = m_iSelSubItemIndex;
				// Column 0 lists the limit quantities and column 1 the comparison; the value
				// column adds nothing here.
				switch (iSelSubItem)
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
				// Only the use-previous value cell gets a list; the ohms row adds nothing here.
				if ((lvi.Index == 1)&&(m_iSelSubItemIndex == 1))
				{
                    lb.Items.Add("No");
                    lb.Items.Add("Yes");
				}
			}
            else if (lv.Name == "CellProperties")
			{
				int iSelIndex = lvi.Index;
                switch(iSelIndex)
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

		/// <summary>
		/// Saved as the section's Name key and used as the heading in GetParameters.
		/// </summary>
		public override string ActionName {get{return "Cyclic Voltammetry";}}

		/// <summary>
		/// Selects the "Action" + index section of the file, for example "Action3" for index 3, and
		/// writes every setting into it. Reloading the file runs the same keys back through the
		/// constructor.
		/// </summary>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// If selecting the section throws, the catch adds the section and then selects it.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			// These three keys are literal strings, so they are written before the culture switch.
			PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
			PARFile.SetKeyValue("Segments", GetNumberOfInternalSegments().ToString());
            CultureInfo entryCulture = Strings.Culture;
            // Same en-US switch as the constructor, so localized Strings texts yield the English
            // key names.
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
			PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.VertexPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.VertexPotentialV + "," + Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.VertexPotentialV + "," + Strings.VertexHold, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[3].Text));
			PARFile.SetKeyValue(Strings.VertexPotentialV + "," + Strings.AcquireAtHold, EndPointProperties.Items[1].SubItems[4].Text);
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus, EndPointProperties.Items[2].SubItems[2].Text);
            
			PARFile.SetKeyValue(Strings.ScanRateVS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[1].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            // Uses the literal key "VoltageRange", the same one the constructor reads.
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			
			PARFile.SetKeyValue(Strings.IRCompensation, InstrumentProperties.Items[8].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.UserDefinedOhms,ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.UsePrevious,PFIR.Items[1].SubItems[1].Text);

			this.SaveCommonLimits(Limits, PARFile);
			// The culture is restored only when every write above succeeds, because there is no
			// finally block.
			Strings.Culture = entryCulture;
		}

		/// <summary>
		/// Returns a readable summary: the action name, one line per endpoint and the common
		/// parameter text for the other lists.
		/// </summary>
		public override string GetParameters()
		{
			string strRet = ActionName + ":\n";
			foreach(ListViewItem lvi in EndPointProperties.Items)
			{
				strRet += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
                // Only rows whose acquire-at-hold cell is non-empty get the hold line. In the
                // designer data that is just the vertex row, because the initial and final rows
                // have "" there.
                if ((lvi.SubItems[4].Text != null)&&(lvi.SubItems[4].Text != ""))
                {
                    strRet += "    " + PowerSTAT.Languages.Strings.VertexDelay + " = " + lvi.SubItems[3].Text + "s, " + PowerSTAT.Languages.Strings.DataAcquiredDuringDelay + " = " + lvi.SubItems[4].Text + "\n";
                }
			}

			strRet += GetCommonParameters(ScanProperties);
			strRet += GetCommonParameters(InstrumentProperties);
            strRet += GetCommonParameters(PFIR);
			strRet += GetCommonParameters(CellProperties);
			strRet += GetCommonParameters(Limits);
			return strRet;
		}

        /// <summary>
        /// Colours are reset first, so a grey state from an earlier call clears. A defined booster
        /// forces the first current range and "Differential" mode, both greyed. A single
        /// electrometer option forces that option. A null VoltageRanges greys the voltage range
        /// row.
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
            InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;

            if (m_ParentDevice.DefinedBoosterInfo != null)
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
        /// Returns 3 when the vertex hold text is not exactly "0", matching the three commands
        /// ActionScript builds in that case; otherwise it returns 1. SaveToFile stores this count
        /// as Segments.
        /// </summary>
        public override int GetNumberOfInternalSegments()
        {
            if (this.EndPointProperties.Items[1].SubItems[3].Text != "0")
            {
                return 3; 
            }
            return 1;
        }
    }
}
