/*
 * Shows and edits the settings of one reverse pulse voltammetry action as six ListView grids:
 * endpoints, scan, instrument, cell, limits, and an iR-compensation grid. The constructor reads
 * every cell from a PARFile2 section under the en-US culture, then turns numeric cells into the
 * current culture's decimal separator. SaveToFile writes the same keys back, and ActionScript
 * turns the same cells into a DCPULSE command string. Editing goes through the base class:
 * MouseDown handlers record the pointer position, Click handlers call HandleClick, and the
 * overrides here supply list choices, range checks and follow-up changes. Every method addresses
 * cells by fixed row and column indices, so those indices must follow the item order built in
 * InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PowerSTAT.Languages;


namespace PowerSTAT
{
	/// <summary>
	/// Action panel whose grid cells hold both the displayed values and the values that are saved
	/// and sent, so the cell text is the only state for each parameter.
	/// </summary>
	public class ActionUIReversePulseVoltammetry : ActionUI
	{
		/// <summary>
		/// Two rows: row 0 holds user-defined ohms and row 1 holds use-previous. The grid starts
		/// hidden and is only shown while the iR Compensation cell reads "Enabled" and the current
		/// range is not "Auto".
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Two limit rows, each with type, direction and value columns. LoadCommonLimits fills
		/// them, SaveCommonLimits writes them, and ActionScript sends both rows.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Rows 0 to 2 hold pulse width (s), step height (mV) and step width (s), which the user
		/// edits. Rows 3 and 4 (scan rate, total points) are greyed, tagged "0~0", and rewritten by
		/// MakeAnyCalculations.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// Row 0 is the initial potential and row 1 the final potential. Column 1 holds the value
		/// in volts and column 2 the reference it is measured against.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// Row 0 is leave-cell-on and row 1 is cell-to-use, both edited through yes/no or
		/// external/internal lists.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		/// <summary>
		/// Disposed in Dispose when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Row text must be localized before the culture switch below, so InitializeComponent and
		/// LocalLanguageSupport run first, in that order, because the second writes into items the
		/// first creates.
		/// </summary>
		public ActionUIReversePulseVoltammetry(Device	_Device, VersaStatLimits.Limits limits , string strParentNode, PARFile2 PARFile)
			: base(_Device,limits, strParentNode, PARFile)
		{
			InitializeComponent();
			LocalLanguageSupport();

			// Strings.Culture is switched so the Strings properties used as file keys give their
			// en-US text whatever the UI language; SaveToFile does the same, so keys match on
			// reload.
			System.Globalization.CultureInfo prevCulture = Strings.Culture;
			Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");      
			// If any read throws, the rest of this block is skipped and the cells not yet reached
			// keep their designer defaults; the culture is still restored after the catch.
			try
			{

				// Gives the electrometer cell a starting value for this model; the file value read
				// further down replaces it unless loading stops before that read.
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";

				}

				// Rewrites a stored "1MHz" bandwidth limit as "High Speed" in the file itself,
				// before the bandwidth cell is read, so the grid shows the new label.
				if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
				{
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
				}

				// Endpoint keys are composite, "name,Value" and "name,Versus", one pair per
				// endpoint row.
				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.InitialPotentialV+","+Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.InitialPotentialV+","+Strings.Versus);
				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.FinalPotentialV+","+Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.FinalPotentialV+","+Strings.Versus);

				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.PulseWidthS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepHeightMV);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepWidthS);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ScanRateMVS);
				ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);


				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);

				// If reading VoltageRange throws, only this cell keeps its default "+/-6V" and
				// loading goes on with the next rows.
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch (Exception)
				{
				}

				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
				// As with voltage range, a failed E2 filter read leaves only that cell at its
				// default.
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
				}
				catch (Exception)
				{
				}
				InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);


				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

				PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.UserDefinedOhms);
				PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.UsePrevious);


				// The LCI bandwidth cell is read after the shared limits loader, so a failure
				// inside LoadCommonLimits leaves it at its default "Auto".
				LoadCommonLimits(Limits, PARFile);
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);

			}
			catch (Exception)
			{
			}

			// restore culture
			Strings.Culture = prevCulture;
	
			// Convert localized numeric strings to NumericDecimalSeparator
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			
			// Scan rows 0 to 3 hold decimals; row 4, total points, is a whole count and is left as
			// read.
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
			ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
			
			// Only the ohms cell in this grid is numeric; row 1 holds yes/no text.
			PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

			// Visibility is settled from the loaded text: an enabled iR compensation shows the
			// grid, but the current-range check below runs afterwards and wins.
			if (InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
			{
				PFIR.Visible = true;
			}

			// With an "Auto" current range, iR compensation is forced to "Disabled" and greyed,
			// and the grid is hidden. For example, a file with "Auto" and "Enabled" ends up
			// showing "Disabled".
			if (InstrumentProperties.Items[0].SubItems[1].Text == "Auto")
			{
				InstrumentProperties.Items[8].ForeColor = Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else
			{
				InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
			}

			// Without 6-wire measurement the E2 filter row is only greyed; its value is still
			// loaded, saved and sent in ActionScript.
			if(!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[4].SubItems[0].ForeColor =  Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor =  Color.DimGray;
			}

			// The grids are added to m_capabilities in display order after ActionId is set.
			this.ActionId = VersaStatCommonDefinitions.ACTIONID.REVERSEPULSEVOLTAMMETRY;
			m_capabilities.Add(this.EndPointProperties);
			m_capabilities.Add(this.ScanProperties);
			m_capabilities.Add(this.CellProperties);
			m_capabilities.Add(this.InstrumentProperties);
			m_capabilities.Add(this.Limits);
			m_capabilities.Add(this.PFIR);
		}
		/// <summary>
		/// Replaces designer captions with Strings text in the UI culture. Row 1 of the instrument
		/// grid is not relabelled and keeps "Voltage Range", the literal ListBoxSelChange compares
		/// against.
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.EndPointProperties.Columns[0].Text = Strings.EndpointProperties;
			this.EndPointProperties.Columns[1].Text = Strings.Value;
			this.EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Items[0].Text = Strings.InitialPotentialV;
			EndPointProperties.Items[1].Text = Strings.FinalPotentialV;


			this.ScanProperties.Columns[0].Text = Strings.ScanProperties;
			this.ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.PulseWidthS;
			ScanProperties.Items[1].Text = Strings.StepHeightMV;
			ScanProperties.Items[2].Text = Strings.StepWidthS;
			ScanProperties.Items[3].Text = Strings.ScanRateMVS;
			ScanProperties.Items[4].Text = Strings.TotalPoints;


			this.InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			this.InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = Strings.EFilter;
			InstrumentProperties.Items[4].Text = Strings.E2Filter;
			InstrumentProperties.Items[5].Text = Strings.IFilter;
			InstrumentProperties.Items[6].Text = Strings.BandwidthLimit;
			InstrumentProperties.Items[7].Text = Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[8].Text = Strings.IRCompensation;

			this.CellProperties.Columns[0].Text = Strings.CellProperties;
			this.CellProperties.Columns[1].Text = Strings.Value;
			CellProperties.Items[0].Text = Strings.LeaveCellON;
			CellProperties.Items[1].Text = Strings.CellToUse;

			this.PFIR.Columns[0].Text = Strings.Compensation;
			this.PFIR.Columns[1].Text = Strings.Value;
			PFIR.Items[0].Text = Strings.UserDefinedOhms;
			PFIR.Items[1].Text = Strings.UsePrevious;

			this.Limits.Columns[0].Text = Strings.Limits;
			this.Limits.Columns[1].Text = Strings.Direction;
			this.Limits.Columns[2].Text = Strings.Value;		
		}


		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base class
		/// release the rest.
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
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																						new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
																																				  new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																				   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																																				   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Pulse Width (s)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Width (s)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new string[] {
																													 "Scan Rate (mV/s)",
																													 "5"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new string[] {
																													 "Total Points",
																													 "202"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
			System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
			System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																																					new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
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
			listViewItem20.Tag = "0~1";
			listViewItem20.UseItemStyleForSubItems = false;
			listViewItem21.Tag = "0~2";
			listViewItem21.UseItemStyleForSubItems = false;
			this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				 listViewItem20,
																				 listViewItem21});
			this.PFIR.Location = new System.Drawing.Point(399, 121);
			this.PFIR.MultiSelect = false;
			this.PFIR.Name = "PFIR";
			this.PFIR.Scrollable = false;
			this.PFIR.Size = new System.Drawing.Size(168, 64);
			this.PFIR.TabIndex = 19;
			this.PFIR.TabStop = false;
			this.PFIR.UseCompatibleStateImageBehavior = false;
			this.PFIR.View = System.Windows.Forms.View.Details;
			this.PFIR.Visible = false;
			this.PFIR.SelectedIndexChanged += new EventHandler(PFIR_SelectedIndexChanged);
			this.PFIR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PFIR_MouseDown);
			this.PFIR.Click += new System.EventHandler(this.PFIR_Click);


			// 
			// ColumnHeader13
			// 
			this.columnHeader13.Text = "Compensation";
			this.columnHeader13.Width = 105;
			// 
			// ColumnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 61;
			// 
			//  Limits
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
			listViewItem13.Tag = "2~2~1";
			listViewItem13.UseItemStyleForSubItems = false;
			listViewItem14.Tag = "2~2~1";
			listViewItem14.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																				   listViewItem13,
																				   listViewItem14});
			this.Limits.Location = new System.Drawing.Point(227, 0);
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
			// ColumnHeader10
			// 
			this.columnHeader10.Text = "Limits";
			this.columnHeader10.Width = 62;
			// 
			// ColumnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 56;
			// 
			// ColumnHeader12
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
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.InstrumentProperties.FullRowSelect = true;
			this.InstrumentProperties.GridLines = true;
			this.InstrumentProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.InstrumentProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem3.Tag = "0~2";
			listViewItem3.UseItemStyleForSubItems = false;
			listViewItem1.Tag = "0~2";
			listViewItem1.UseItemStyleForSubItems = false;
			listViewItem5.Tag = "0~2";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem9.Tag = "0~2";
			listViewItem9.UseItemStyleForSubItems = false;
			listViewItem11.Tag = "0~2";
			listViewItem11.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~2";
			listViewItem15.UseItemStyleForSubItems = false;
			listViewItem16.Tag = "0~2";
			listViewItem16.UseItemStyleForSubItems = false;
			listViewItem17.Tag = "0~2";
			listViewItem17.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								 listViewItem3,
																								 listViewItem1,
																								 listViewItem5,
																								 listViewItem7,
																								 listViewItem9,
																								 listViewItem11,
																								 listViewItem15,
																								 listViewItem16,
																								 listViewItem17});
			this.InstrumentProperties.Location = new System.Drawing.Point(200, 71);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(191, 185);
			this.InstrumentProperties.TabIndex = 17;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
			// 
			// ColumnHeader8
			// 
			this.columnHeader8.Text = "Instrument Properties";
			this.columnHeader8.Width = 112;
			// 
			// ColumnHeader9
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
			this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ScanProperties.FullRowSelect = true;
			this.ScanProperties.GridLines = true;
			this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem18.Tag = "0~1";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem19.Tag = "0~1";
			listViewItem19.UseItemStyleForSubItems = false;
			listViewItem22.Tag = "0~1";
			listViewItem22.UseItemStyleForSubItems = false;
			listViewItem23.Tag = "0~0";
			listViewItem24.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   listViewItem18,
																						   listViewItem19,
																						   listViewItem22,
																						   listViewItem23,
																						   listViewItem24});
			this.ScanProperties.Location = new System.Drawing.Point(0, 71);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 113);
			this.ScanProperties.TabIndex = 16;
			this.ScanProperties.TabStop = false;
			this.ScanProperties.UseCompatibleStateImageBehavior = false;
			this.ScanProperties.View = System.Windows.Forms.View.Details;
			this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
			this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
			// 
			// ColumnHeader6
			// 
			this.columnHeader6.Text = "Scan Properties";
			this.columnHeader6.Width = 107;
			// 
			// ColumnHeader7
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
			listViewItem25.Tag = "0~1~2";
			listViewItem25.UseItemStyleForSubItems = false;
			listViewItem26.Tag = "0~1~2";
			listViewItem26.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							   listViewItem25,
																							   listViewItem26});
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
			// ColumnHeader1
			// 
			this.columnHeader1.Text = "Endpoint Properties";
			this.columnHeader1.Width = 105;
			// 
			// ColumnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 51;
			// 
			// ColumnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 74;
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
			listViewItem27.Tag = "0~2";
			listViewItem27.UseItemStyleForSubItems = false;
			listViewItem28.Tag = "0~2";
			listViewItem28.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem27,
																							listViewItem28});
			this.CellProperties.Location = new System.Drawing.Point(399, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 64);
			this.CellProperties.TabIndex = 21;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
			this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
			this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
			// 
			// ColumnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 101;
			// 
			// ColumnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 65;
			// 
			// ActionUIReversePulseVoltammetry
			// 
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.PFIR);
			this.Controls.Add(this.Limits);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Name = "ActionUIReversePulseVoltammetry";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each grid's Click handler forwards to HandleClick in the base class; the matching
		/// MouseDown handler has already stored the pointer position, since WinForms raises
		/// MouseDown before Click.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

      
		/// <summary>
		/// Stores the pointer position in the shared m_iX and m_iY fields for the HandleClick call
		/// that follows the click.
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
			m_iX =e.X; 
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
		/// Sizes each grid to its last row's bottom edge plus 5 px, then moves the grid beneath it
		/// to 5 px below. There are three stacks: endpoints over scan, limits over instrument, and
		/// cell over iR compensation. Each upper grid is resized before the lower one reads its
		/// Bottom. Every grid must hold at least one item, or Items.Count-1 indexes past the start.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom+5);
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom+5);
			ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom+5);

			Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom+5);
			InstrumentProperties.Location = new Point(InstrumentProperties.Location.X, Limits.Bottom+5);
			InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom+5);

			CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom+5);
			PFIR.Location = new System.Drawing.Point(PFIR.Location.X, CellProperties.Bottom+5);
			PFIR.Size = new Size(PFIR.Width, PFIR.Items[PFIR.Items.Count-1].Bounds.Bottom+5);
		}

		public override int[] DefaultGraphTypeIndex()
		{
			// A new one-element array is built on each call, so a caller that changes it does not
			// affect later calls.
			int[] iArr ={9};
			return iArr;
		}

		public override string ActionScript
		{
			get
			{
				double l, v;
				double w, u;

				// l is the pulse width in seconds, taken as typed.
				l = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);

				v = 0;
				// Step height goes from mV to V, is divided by the instrument's applied-voltage
				// scale factor, and is multiplied by its polarity multiplier. For example, 10 mV
				// with factor 1 and multiplier -1 gives -0.01.
				w = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text)/1000.0 / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
				// u is the part of each step not taken by the pulse: a 2 s step with a 1 s pulse
				// gives 1. CheckLimitsOnEditLeave keeps the pulse shorter than the step, which
				// keeps u positive.
				u = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text)-l;

				double dMinValue, dMaxValue; // lows and highs for X
				dMinValue = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				dMaxValue = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);

				// Argument order is positional: initial value and reference, final value and
				// reference, w, u, v, l, then fixed pulse, sampling and pipeline fields.
				string str = "";
				str += "DCPULSE(";
				str += this.ConvertNDStoEnglishCulture(dMinValue.ToString()) + ",";
				str += this.EndPointProperties.Items[0].SubItems[2].Text+",";
				str += this.ConvertNDStoEnglishCulture(dMaxValue.ToString()) + ",";
				str += this.EndPointProperties.Items[1].SubItems[2].Text+",";
				str += this.ConvertNDStoEnglishCulture(w.ToString()) + ",";
				str += this.ConvertNDStoEnglishCulture(u.ToString()) + ",";
				str += this.ConvertNDStoEnglishCulture(v.ToString()) + ",";
				str += this.ConvertNDStoEnglishCulture(l.ToString()) + ",";
				str += "2,"; //pulses per waveform
				str += "4/4,";//sampling
				str += "PSTAT,";//pipeline type
				// Each limit row contributes type (through FixupLimitText), direction, and value
				// (switched to the English separator).
				str += this.FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				str += Limits.Items[0].SubItems[1].Text+",";
				str += this.ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				str += this.FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				str += Limits.Items[1].SubItems[1].Text+",";
				str += this.ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text)+",";

				str += InstrumentProperties.Items[0].SubItems[1].Text+",";//current range
				str += InstrumentProperties.Items[2].SubItems[1].Text+",";//electrometer mode
				str += InstrumentProperties.Items[3].SubItems[1].Text+",";//E
				str += InstrumentProperties.Items[4].SubItems[1].Text+",";//E2
				str += InstrumentProperties.Items[5].SubItems[1].Text+",";//I
				str += InstrumentProperties.Items[8].SubItems[1].Text+",";//IR Comp
				str += this.ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text)+",";//user defined ohms
				str += PFIR.Items[1].SubItems[1].Text+",";//use previous?
				// Cell-to-use is sent before leave-cell-on, the reverse of their row order in the
				// cell grid.
				str += CellProperties.Items[1].SubItems[1].Text+",";//cell to use
				str += CellProperties.Items[0].SubItems[1].Text+",";//leave cell on
				str += InstrumentProperties.Items[6].SubItems[1].Text+",";//bandwidthLimit
				str += InstrumentProperties.Items[7].SubItems[1].Text+",";//LCIBandwidthLimit
				// Voltage range (instrument row 1) comes last among the instrument fields, after
				// both bandwidth limits, and is followed only by the fixed speed field.
				str += InstrumentProperties.Items[1].SubItems[1].Text+",";//Voltage Range
				str += "Fast)";//potentiostat speed

				return str;
			}
		}
		/// <summary>
		/// The panel is enabled only when no acquisition is running and
		/// Administration.CanModifyProperties() returns true; thanks to &amp;&amp;, that check is
		/// only made when value is false.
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
		/// Runs after a list choice for the row named by strProperty. The blocks are separate ifs,
		/// so only the one matching that name acts.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			if (strProperty == Strings.IRCompensation)
			{
				string strtemp;
				strtemp = lb.Text;
				if (strtemp == "Enabled") 
				{
					PFIR.Visible = true;
				}
				else
				{
					PFIR.Visible = false;
				}
      
			}
			// "Auto" current range forces iR compensation off and greyed and hides its grid; any
			// other range only restores the row colour and leaves its value.
			if (strProperty == Strings.CurrentRange)
			{
				string strtemp;
				strtemp = lb.Text;
				if (strtemp == "Auto") 
				{
					InstrumentProperties.Items[8].ForeColor = Color.DimGray;
					InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";

					PFIR.Visible = false;
				}
				else
				{
					InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
				}

				// On this model, picking 200mA, 2A or 20A forces the electrometer to
				// "Differential" and greys it; other ranges restore the colour but keep whatever
				// mode was set.
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					if ((strtemp == "200mA") || (strtemp == "2A") || (strtemp == "20A"))
					{
						InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[2].ForeColor = Color.DimGray;
					}
					else
						InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
				}
			}
			// Clamps both endpoints to the bounds for their reference: "vs Ref" uses
			// MaxAppliedPotential/MinAppliedPotential, and any other reference uses the
			// highest-range bounds. Clamped values are written in the current culture to match the
			// other cells.
			if (strProperty == "Voltage Range")
			{
				//store the currently selected voltage range, in order to determine
				// the limits of the end points and scan rate parameters
				this.VoltageRange = lb.Text;

				double dTemp;
				string versus;
				double maxv, minv;//limits of potential
				dTemp = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				versus = EndPointProperties.Items[0].SubItems[2].Text;
				maxv = ((versus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential);
				minv = ((versus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential);
				if (dTemp > maxv)
				{
					EndPointProperties.Items[0].SubItems[1].Text = maxv.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
				if (dTemp < minv)
				{
					EndPointProperties.Items[0].SubItems[1].Text = minv.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
				dTemp = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
				versus = EndPointProperties.Items[1].SubItems[2].Text;
				maxv = ((versus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential);
				minv = ((versus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential);
				if(dTemp > maxv)
				{
					EndPointProperties.Items[1].SubItems[1].Text = maxv.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
				if(dTemp < minv)
				{
					EndPointProperties.Items[1].SubItems[1].Text = minv.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
				// Step height is in mV, so it is compared in volts and written back in mV: with a
				// maximum of 1 V, an entry of 1500 becomes "1000".
				dTemp = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				if(dTemp/1000.0 < MinAppliedPotential)
				{
					ScanProperties.Items[1].SubItems[1].Text = (MinAppliedPotential*1000).ToString(System.Globalization.CultureInfo.CurrentCulture);
				}	
				if(dTemp/1000.0 > MaxAppliedPotential)
				{
					ScanProperties.Items[1].SubItems[1].Text = (MaxAppliedPotential*1000).ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
			}//end of if (strProperty == "Voltage Range")
			// When an endpoint's reference changes, that endpoint's value is clamped again to the
			// bounds of the newly chosen reference.
			if (strProperty == Strings.InitialPotentialV || strProperty == Strings.FinalPotentialV)
			{
				string versus;
				double maxv, minv;//limits of potential
				versus = lb.Text;
				maxv = ((versus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential);
				minv = ((versus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential);
				ListViewItem item_ep = null;
				if (strProperty ==  Strings.InitialPotentialV)
				{
					item_ep = EndPointProperties.Items[0];
				}
				else if (strProperty ==  Strings.FinalPotentialV)
				{
					item_ep = EndPointProperties.Items[1];
				}
				if (item_ep != null)
				{
					double ep_value = Convert.ToDouble(item_ep.SubItems[1].Text);
					if(ep_value > maxv)
					{
						item_ep.SubItems[1].Text = maxv.ToString(System.Globalization.CultureInfo.CurrentCulture);
					}
					if(ep_value < minv)
					{
						item_ep.SubItems[1].Text = minv.ToString(System.Globalization.CultureInfo.CurrentCulture);
					}
				}//end of if (item_ep != null)
			}//end of if (strProperty == Strings.InitialPotentialV || strProperty == Strings.FinalPotentialV)
		}


		/// <summary>
		/// Endpoint and scan grids always stay visible. Showing the advanced grids brings the
		/// iR-compensation grid back only if its setting reads "Enabled".
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if(bEnable)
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
		/// Pulse height, pulse width, step height and step width may not be negative; every other
		/// cell, including both potentials, limit values and ohms, may be.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if (lviSelectedItem.Text == Strings.PulseHeightMV || 
				lviSelectedItem.Text == Strings.PulseWidthS || 
				lviSelectedItem.Text == Strings.StepHeightMV ||
				lviSelectedItem.Text == Strings.StepWidthS)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Fills the two derived scan cells from the endpoints and the step. Designer defaults make
		/// a worked case: potentials 0 and -1 give a 1 V span, and a 10 mV step over 2 s gives a
		/// scan rate of 5 mV/s. Total points are 1/0.01 = 100 steps, rounded by +0.5 and
		/// truncation, then doubled plus 2, giving 202.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double begin_v, end_v;
			//step 2
			begin_v = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			end_v = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			double dTemp = Math.Abs(Math.Max(begin_v, end_v) - Math.Min(begin_v, end_v));
			
			//step 3
			double step_time = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);
			//step 4
			double step_ht = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			//step 5
			ScanProperties.Items[3].SubItems[1].Text = System.Convert.ToDouble((step_ht)/step_time).ToString();
		
			//step 6
			ScanProperties.Items[4].SubItems[1].Text = System.Convert.ToInt32((int)(dTemp/(Math.Abs(step_ht)/1000.0) + 0.5) * 2 + 2).ToString();
		}

		/// <summary>
		/// Runs when an edit ends. A pulse or step width below the instrument's minimum step width
		/// is raised to that minimum. If the pulse is then not shorter than the step, a warning is
		/// shown and the pulse becomes a tenth of the step. When the step is 0.0001 s or less, the
		/// step becomes ten times the pulse instead. For example, pulse 2 and step 1 gives pulse
		/// 0.1.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dTemp = System.Convert.ToDouble(strNewValue);

			//Pulse Width and Step Width cannot be lower than the instrument's minimum step width
			if (lviSelectedItem.Text == Strings.PulseWidthS && dTemp < InstrumentLimts.MinStepWidth)
			{
				dTemp = InstrumentLimts.MinStepWidth;
				ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
			}

			if (lviSelectedItem.Text == Strings.StepWidthS && dTemp < InstrumentLimts.MinStepWidth)
			{
				dTemp = InstrumentLimts.MinStepWidth;
				ScanProperties.Items[2].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
			}

			//If Pulse Width and Step Width are changed, Pulse Width must be less than Step Width
			if (lviSelectedItem.Text == Strings.PulseWidthS || lviSelectedItem.Text == Strings.StepWidthS)
			{ 
				double dPW = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				double dSW = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);

				if (dPW >= dSW)
				{
					MessageBox.Show(Strings.PulseWidthMustBeLessThanStepWidth, Strings.ErrorInScanProperties, 
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);

					if(dSW > 0.0001)
						ScanProperties.Items[0].SubItems[1].Text = (dSW/10.0).ToString("0.#########");
					else
						ScanProperties.Items[2].SubItems[1].Text = (dPW*10.0).ToString("0.#########");
				}
			}
		}
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			
			try
			{
				double dTemp = System.Convert.ToDouble(strNewValue);
				if (	lviSelectedItem.Text == Strings.InitialPotentialV || 
					lviSelectedItem.Text == Strings.FinalPotentialV)
				{
					string versus = lviSelectedItem.SubItems[2].Text;
					double maxLimit = ((versus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential);
					double minLimit = ((versus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential);
					if(dTemp > maxLimit || dTemp < minLimit)
					{
						return false;
					}
				}
			
				if (lviSelectedItem.Text == Strings.PulseHeightMV)
				{
					if(dTemp > MaxAppliedPotential*1000.0 || dTemp < 0)
					{
						return false;
					}
				}	
			
				if (lviSelectedItem.Text == Strings.StepHeightMV)
				{
					if(dTemp > MaxAppliedPotential*1000.0 || dTemp < 0)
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
		/// Fills the pop-up list according to the grid's Name and the selected row (lvi.Index) or
		/// column (m_iSelSubItemIndex). Cases not listed, such as the scan grid, leave the list
		/// empty.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if (lv.Name == "EndPointProperties")
			{
				// Only the reference column (2) of an endpoint row gets choices; the value column
				// gets none here.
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
				int iSelectedIndex = lvi.Index;
				switch (iSelectedIndex) 
				{
					// Current and voltage ranges, electrometer modes and bandwidth limits come
					// from the instrument limits object, so the choices follow the connected
					// model.
					case 0:
						foreach (string current_range in InstrumentLimts.CurrentRanges)
						{
							lb.Items.Add(current_range);
						}
						break;	
				
					case 1:
						foreach (string voltage_range in InstrumentLimts.VoltageRanges)
						{
							lb.Items.Add(voltage_range);
						}
						break;	
				
					case 2:
						foreach (string electrometer in InstrumentLimts.Electrometer)
						{
							lb.Items.Add(electrometer);
						}
						break;
					// All three filter rows (E, E2, I) share one list of filter settings.
					case 3: case 4: case 5:
						foreach (string filter in InstrumentLimts.Filters)
						{
							lb.Items.Add(filter);
						}
						break;	
					case 6: 
						foreach (string bandwidth_limit in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(bandwidth_limit);
						}
						break;
					case 7: 
						foreach (string LCIbandwidth_limit in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(LCIbandwidth_limit);
						}
						break;
					case 8: 

						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
				}
			}
			else if (lv.Name == "Limits")
			{
				// Column 0 picks the quantity being limited and column 1 the direction; the value
				// column gets no list.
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
				// Only the use-previous row's value column has a list; the ohms cell gets none.
				if((lvi.Index == 1)&&(m_iSelSubItemIndex == 1))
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
						// "Internal" is offered only when the instrument limits report
						// internal-cell support.
						if(InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
				}

			}
		}
	
		/// <summary>
		/// Saved as the "Name" key and used as the heading in GetParameters.
		/// </summary>
		public override string ActionName
		{
			get
			{
				return "Reverse Normal Pulse Voltammetry";
			}
		}
        
		/// <summary>
		/// Selects the "ActionN" section; if setting the tag throws, the section is added first and
		/// selected again. Keys and culture handling mirror the constructor, so a saved action
		/// reloads into the same cells.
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
			// A reverse pulse action is always stored as a single segment.
			PARFile.SetKeyValue("Segments", "1");


			System.Globalization.CultureInfo prevCulture = Strings.Culture;
			Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");     

			PARFile.SetKeyValue(Strings.InitialPotentialV+','+Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.InitialPotentialV+","+Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.FinalPotentialV+","+Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.FinalPotentialV+","+Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);

			PARFile.SetKeyValue(Strings.PulseWidthS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.StepHeightMV,ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.StepWidthS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text));
			// Total points is a whole number and is written without separator conversion.
			PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[4].SubItems[1].Text);

			PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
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

			PARFile.SetKeyValue(Strings.UserDefinedOhms, ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.UsePrevious, PFIR.Items[1].SubItems[1].Text);
		
			SaveCommonLimits(Limits, PARFile);

			// restore culture
			Strings.Culture = prevCulture;

		}

		/// <summary>
		/// Builds a readable summary. Endpoint rows include their reference, as in "  Initial
		/// Potential (V) = 0 vs Ref", and the other grids are formatted by GetCommonParameters.
		/// </summary>
		public override string GetParameters()
		{
			string str = ActionName + ":\n";
			foreach (ListViewItem item in this.EndPointProperties.Items)
			{
				str += "  " + item.SubItems[0].Text + " = " + item.SubItems[1].Text + " " + item.SubItems[2].Text + "\n";
			}
			str += this.GetCommonParameters(this.ScanProperties);
			str += this.GetCommonParameters(this.InstrumentProperties);
			str += this.GetCommonParameters(this.PFIR);
			str += this.GetCommonParameters(this.CellProperties);
			str += this.GetCommonParameters(this.Limits);
			return str;
		
		}

		/// <summary>
		/// Colours are reset first so the checks below decide the final state. A defined booster
		/// forces the first current range and a "Differential" electrometer, both greyed. A single
		/// electrometer option forces that option. A null voltage-range list greys row 1.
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

		private void PFIR_SelectedIndexChanged(object sender, EventArgs e)
		{
		
		}
          



	}
}
