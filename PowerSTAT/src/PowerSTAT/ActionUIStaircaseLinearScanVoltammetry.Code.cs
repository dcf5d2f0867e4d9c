/*
 * Builds the settings panel for a staircase linear scan voltammetry action from six ListViews:
 * endpoint potentials, scan timing, limits, cell options, instrument settings and an iR
 * compensation sub-panel. The constructor fills the rows from a PARFile2 section, and SaveToFile
 * writes the same keys back. Both switch Strings.Culture to en-US while doing so, so that the key
 * names match whatever the UI language is. Edits go through the base class's click handling, which
 * calls back into CheckLimits, CheckLimitsOnEditLeave, LoadListBox and ListBoxSelChange.
 * MakeAnyCalculations then recomputes the derived scan rate, point count and duration.
 * ActionScript turns the current row texts into one DCRamp_ command string.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;



using System.Drawing;

using System.Globalization;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUIStaircaseLinearScanVoltammetry.
	/// </summary>
	public class ActionUIStaircaseLinearScanVoltammetry : ActionUI
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		/// <summary>
		/// Designer-created column headers; the code addresses columns by index through each
		/// ListView's Columns collection, not through these fields.
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Holds two limit rows of three columns each (quantity, direction, value), read and
		/// written as a group by LoadCommonLimits and SaveCommonLimits.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Ten rows, addressed by fixed index everywhere in this class: 0 current range, 1 voltage
		/// range, 2 acquisition mode, 3 electrometer mode, 4 to 6 filters, 7 bandwidth limit, 8 LCI
		/// bandwidth limit, 9 iR compensation.
		/// </summary>
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Rows 0 and 1 (step height in mV, step time in s) are editable. Rows 2 to 4 (scan rate,
		/// total points, duration) are greyed and are only written by MakeAnyCalculations.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// Two rows (initial and final potential), each with a value column and a "Versus"
		/// reference column.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The parent device, limits and PARFile are passed to the base class first, so
		/// m_ParentDevice and InstrumentLimts are already set when this body runs.
		/// </summary>
		public ActionUIStaircaseLinearScanVoltammetry(Device _Device, VersaStatLimits.Limits limits, string strParentNode,PARFile2 PARFile)
			:base(_Device,limits,strParentNode,PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Localised row and column captions must be set before any reads, because CheckLimits
			// and ListBoxSelChange later identify rows by comparing this caption text with
			// Strings.
			LocalLanguageSupport();
			// Strings.Culture is switched to en-US so that every Strings.* key used with PARFile
			// resolves to its English text, whatever language the UI shows. It is restored once
			// the loading is done.
			System.Globalization.CultureInfo cpOld = Strings.Culture;
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
			try
			{

                // The PMC200 overrides are written before the file values. The file's filter reads
                // below are skipped for that device, which offers only its default filter; its
                // bandwidth limit can be chosen, so the file's value is read.
                if (m_ParentDevice.PMC200)
                {
                    //PMC200 doesn't support changing filters or bandwidth limit, use the defaults
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];//E filter
                    // All three filter rows receive the same default entry from limits.Filters.
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];//E2 filter
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex]; //I filter
                    InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];//BWLimit
                }
                // Row 3 is set to "Single Ended" here, but the file read of ElectrometerMode below
                // replaces it whenever that read is reached.
                if (limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[3].SubItems[1].Text="Single Ended";
				}
				// rename 1MHz to High Speed
				if (limits.Name.Contains("BRILAVEL4000")&& PARFile.GetKeyValue(Strings.BandwidthLimit)=="1MHz")
				{
					// The stored value is rewritten in the file itself before the BandwidthLimit
					// read further down, so that read sees "High Speed".
					PARFile.SetKeyValue(Strings.BandwidthLimit,"High Speed");
				}
				// Potential keys are compound: the English caption, a comma, then "Value" or
				// "Versus", so each endpoint row stores two entries.
				EndPointProperties.Items[0].SubItems[1].Text=PARFile.GetKeyValue(Strings.InitialPotentialV+","+Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text=PARFile.GetKeyValue(Strings.InitialPotentialV+","+Strings.Versus);

				EndPointProperties.Items[1].SubItems[1].Text=PARFile.GetKeyValue(Strings.FinalPotentialV+","+Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text=PARFile.GetKeyValue(Strings.FinalPotentialV+","+Strings.Versus);
			
				
				
				// Only step height and step time matter as inputs. The scan rate and total points
				// read here are recomputed by MakeAnyCalculations at the end of the constructor.
				ScanProperties.Items[0].SubItems[1].Text=PARFile.GetKeyValue(Strings.StepHeightMV);
				ScanProperties.Items[1].SubItems[1].Text=PARFile.GetKeyValue(Strings.StepTimeS);
				ScanProperties.Items[2].SubItems[1].Text=PARFile.GetKeyValue(Strings.ScanRateMVS);
				ScanProperties.Items[3].SubItems[1].Text=PARFile.GetKeyValue(Strings.TotalPoints);
				InstrumentProperties.Items[0].SubItems[1].Text=PARFile.GetKeyValue(Strings.CurrentRange);

				// If the VoltageRange read throws, the error is swallowed here so the remaining
				// reads still run, and the row keeps its designer default "+/-6V".
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text=PARFile.GetKeyValue("VoltageRange");
				}
				catch (Exception)
				{
				}
				// An exception from any read outside the inner try blocks ends the rest of this
				// block. Rows not yet reached keep their designer defaults, and the culture is
				// still restored below.
				InstrumentProperties.Items[2].SubItems[1].Text=PARFile.GetKeyValue(Strings.AcquisitionMode);
				
				InstrumentProperties.Items[3].SubItems[1].Text=PARFile.GetKeyValue(Strings.ElectrometerMode);
				
				// For a PMC200 the filter rows keep the defaults written at the top of this block.
				if (!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[4].SubItems[1].Text=PARFile.GetKeyValue(Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch (Exception)
                {
                }
				InstrumentProperties.Items[6].SubItems[1].Text=PARFile.GetKeyValue(Strings.IFilter);
				}
				InstrumentProperties.Items[7].SubItems[1].Text=PARFile.GetKeyValue(Strings.BandwidthLimit);
				InstrumentProperties.Items[9].SubItems[1].Text=PARFile.GetKeyValue(Strings.IRCompensation);
				CellProperties.Items[0].SubItems[1].Text=PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text=PARFile.GetKeyValue(Strings.CellToUse);
				PFIR.Items[0].SubItems[1].Text=PARFile.GetKeyValue(Strings.UserDefinedOhms);
				PFIR.Items[1].SubItems[1].Text=PARFile.GetKeyValue(Strings.UsePrevious);
				// Limit rows are loaded by the shared base routine using the same en-US key names.
				LoadCommonLimits(Limits,PARFile);
				InstrumentProperties.Items[8].SubItems[1].Text=PARFile.GetKeyValue(Strings.LCIBandwidthLimit);

			}
			catch (Exception )
			{
			}
			// Restored after the catch, so it runs whether or not a read failed.
			Strings.Culture = cpOld;
			EndPointProperties.Items[0].SubItems[1].Text=ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text=ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text=ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text=ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[2].SubItems[1].Text=ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
			PFIR.Items[0].SubItems[1].Text=ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

			// The iR sub-panel is shown when compensation was stored as Enabled. The check that
			// follows may hide it again.
			if (InstrumentProperties.Items[9].SubItems[1].Text=="Enabled")
			{
				PFIR.Visible=true;
			}
			
			// Auto current range, or a PMC200 device, forces compensation to "Disabled" and greys
			// the row, whatever the file said.
			if (InstrumentProperties.Items[0].SubItems[1].Text=="Auto"||m_ParentDevice.PMC200)
			{
				InstrumentProperties.Items[9].ForeColor=Color.DimGray;
				InstrumentProperties.Items[9].SubItems[1].ForeColor=Color.DimGray;
				InstrumentProperties.Items[9].SubItems[1].Text="Disabled";
				PFIR.Visible=false;
			}
			else
			{
				InstrumentProperties.Items[9].ForeColor=SystemColors.WindowText;
			}

			// disable 6Wire
			if (!m_ParentDevice.Has6WireMeasurement)
			{
				// Only the colour changes; the E2 filter row can still be clicked.
				InstrumentProperties.Items[5].SubItems[0].ForeColor=Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor=Color.DimGray;
			}
			
			ActionId=VersaStatCommonDefinitions.ACTIONID.STAIRCASELINEARSCANVOLTAMMETRY;
			
			// Registers the six lists with the base class in this order.
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(Limits);
			m_capabilities.Add(PFIR);
			// Run last, after culture conversion, so the parsed values use current-culture
			// separators. For example, 0 V to 1 V in 10 mV steps of 1 s gives scan rate 10, 101
			// points and a duration of 101.00.
			MakeAnyCalculations();
		}
													   
		/// <summary>
		/// Relabels the panels from Strings in the active UI culture. Row 1 of InstrumentProperties
		/// is not relabelled and keeps "Voltage Range", which ListBoxSelChange matches as a
		/// literal.
		/// </summary>
		private void LocalLanguageSupport()
		{
			EndPointProperties.Columns[0].Text=Strings.EndpointProperties;
			EndPointProperties.Columns[1].Text=Strings.Value;
			EndPointProperties.Columns[2].Text=Strings.Versus;

			EndPointProperties.Items[0].Text=Strings.InitialPotentialV;
			EndPointProperties.Items[1].Text=Strings.FinalPotentialV;
			
			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text=Strings.Value; 
			
			ScanProperties.Items[0].Text=Strings.StepHeightMV;
			ScanProperties.Items[1].Text=Strings.StepTimeS;
			ScanProperties.Items[2].Text=Strings.ScanRateMVS;
			ScanProperties.Items[3].Text=Strings.TotalPoints;
			ScanProperties.Items[4].Text=Strings.DurationS;
			
			InstrumentProperties.Columns[0].Text=Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text=Strings.Value;
			InstrumentProperties.Items[0].Text=Strings.CurrentRange;
			InstrumentProperties.Items[2].Text=Strings.AcquisitionMode;
			InstrumentProperties.Items[3].Text=Strings.ElectrometerMode;
			InstrumentProperties.Items[4].Text=Strings.EFilter;
			InstrumentProperties.Items[5].Text=Strings.E2Filter;
			InstrumentProperties.Items[6].Text=Strings.IFilter;
			InstrumentProperties.Items[7].Text=Strings.BandwidthLimit;
			InstrumentProperties.Items[8].Text=Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[9].Text=Strings.IRCompensation;
			
			CellProperties.Columns[0].Text=Strings.CellProperties;
			CellProperties.Columns[1].Text=Strings.Value;
			CellProperties.Items[0].Text=Strings.LeaveCellON;
			CellProperties.Items[1].Text=Strings.CellToUse;
			
			PFIR.Columns[0].Text=Strings.Compensation;
			PFIR.Columns[1].Text=Strings.Value;
			PFIR.Items[0].Text=Strings.UserDefinedOhms;
			PFIR.Items[1].Text=Strings.UsePrevious;
			
			Limits.Columns[0].Text=Strings.Limits;
			Limits.Columns[1].Text=Strings.Direction;
			Limits.Columns[2].Text=Strings.Value;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the ListViews are children in Controls
			// and are handled by base.Dispose.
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
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem33 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem39 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem41 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem43 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem45 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Time (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem46 = new System.Windows.Forms.ListViewItem(new string[] {
            "Scan Rate (mV/s)",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem47 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "101"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem48 = new System.Windows.Forms.ListViewItem(new string[] {
            "Duration (s)",
            "101"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem49 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem51 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem52 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem53 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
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
            listViewItem17.Tag = "0~1";
            listViewItem17.UseItemStyleForSubItems = false;
            listViewItem18.Tag = "0~2";
            listViewItem18.UseItemStyleForSubItems = false;
            this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem17,
            listViewItem18});
            this.PFIR.Location = new System.Drawing.Point(200, 136);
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
            this.columnHeader13.Width = 105;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Value";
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
            listViewItem20.Tag = "2~2~1";
            listViewItem20.UseItemStyleForSubItems = false;
            listViewItem21.Tag = "2~2~1";
            listViewItem21.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem20,
            listViewItem21});
            this.Limits.Location = new System.Drawing.Point(200, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(168, 64);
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
            this.columnHeader10.Width = 62;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 57;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 47;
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
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem25.Tag = "0~2";
            listViewItem25.UseItemStyleForSubItems = false;
            listViewItem27.Tag = "0~2";
            listViewItem27.UseItemStyleForSubItems = false;
            listViewItem29.Tag = "0~2";
            listViewItem29.UseItemStyleForSubItems = false;
            listViewItem31.Tag = "0~2";
            listViewItem31.UseItemStyleForSubItems = false;
            listViewItem33.Tag = "0~2";
            listViewItem33.UseItemStyleForSubItems = false;
            listViewItem35.Tag = "0~2";
            listViewItem35.UseItemStyleForSubItems = false;
            listViewItem37.Tag = "0~2";
            listViewItem37.UseItemStyleForSubItems = false;
            listViewItem39.Tag = "0~2";
            listViewItem39.UseItemStyleForSubItems = false;
            listViewItem41.Tag = "0~2";
            listViewItem41.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem23,
            listViewItem25,
            listViewItem27,
            listViewItem29,
            listViewItem31,
            listViewItem33,
            listViewItem35,
            listViewItem37,
            listViewItem39,
            listViewItem41});
            this.InstrumentProperties.Location = new System.Drawing.Point(372, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(195, 200);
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
            this.columnHeader8.Width = 115;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 79;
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
            listViewItem43.Tag = "0~1";
            listViewItem43.UseItemStyleForSubItems = false;
            listViewItem45.Tag = "0~1";
            listViewItem45.UseItemStyleForSubItems = false;
            listViewItem46.Tag = "0~0";
            listViewItem47.Tag = "0~0";
            listViewItem48.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem43,
            listViewItem45,
            listViewItem46,
            listViewItem47,
            listViewItem48});
            this.ScanProperties.Location = new System.Drawing.Point(0, 67);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(196, 133);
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
            this.columnHeader6.Width = 116;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 112;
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
            listViewItem49.Tag = "0~1~2";
            listViewItem49.UseItemStyleForSubItems = false;
            listViewItem51.Tag = "0~1~2";
            listViewItem51.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem49,
            listViewItem51});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(196, 64);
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
            this.columnHeader2.Width = 45;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 72;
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
            listViewItem52.Tag = "0~2";
            listViewItem52.UseItemStyleForSubItems = false;
            listViewItem53.Tag = "0~2";
            listViewItem53.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem52,
            listViewItem53});
            this.CellProperties.Location = new System.Drawing.Point(200, 68);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 64);
            this.CellProperties.TabIndex = 20;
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
            this.columnHeader16.Width = 66;
            // 
            // ActionUIStaircaseLinearScanVoltammetry
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.PFIR);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUIStaircaseLinearScanVoltammetry";
            this.ResumeLayout(false);
            

		}
		#endregion

		/// <summary>
		/// Each Click handler hands off to the base HandleClick. The matching MouseDown handler has
		/// already stored the pointer position in m_iX and m_iY, which HandleClick relies on, so
		/// both handlers must stay wired.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX=e.X;  
			m_iY=e.Y;  
		}

		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX=e.X;  
			m_iY=e.Y;  
		}

		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX=e.X;  
			m_iY=e.Y;  
		}

		private void Limits_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX=e.X;  
			m_iY=e.Y;  
		}

		private void PFIR_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		}

		private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX=e.X;  
			m_iY=e.Y;  
		}

		
		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender,e);
		
		}

		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX=e.X;  
			m_iY=e.Y;  
		}

		/// <summary>
		/// Wired by the designer but intentionally does nothing; selection alone changes no state.
		/// </summary>
		private void CellProperties_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		#region CommandExecution

		/// <summary>
		/// Shrinks each list to its last row's bottom plus 5 pixels, then stacks the lists in
		/// columns with 5-pixel gaps: EndPoint above Scan, Limits above Cell above PFIR, and
		/// Instrument alone. Each Location is set after the list above it is resized, so the steps
		/// must keep this order.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size=new Size(EndPointProperties.Width,EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom+5);
			ScanProperties.Location=new Point(ScanProperties.Location.X,EndPointProperties.Bottom+5);
			ScanProperties.Size=new Size(ScanProperties.Width,ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom+5);
			Limits.Size=new Size(Limits.Width,Limits.Items[Limits.Items.Count-1].Bounds.Bottom+5);
			CellProperties.Location=new Point(CellProperties.Location.X,Limits.Bottom+5);
			CellProperties.Size=new Size(CellProperties.Width,CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom+5);
			PFIR.Location=new Point(PFIR.Location.X,CellProperties.Bottom+5);
			PFIR.Size=new Size(PFIR.Width,PFIR.Items[PFIR.Items.Count-1].Bounds.Bottom+5);
			InstrumentProperties.Size=new Size(InstrumentProperties.Width,InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom+5);
		}

		/// <summary>
		/// A one-element array holding 1.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			return new int[]{1};
		}
		
		/// <summary>
		/// Builds the DCRamp_ command with comma-separated arguments in a fixed position order;
		/// reordering any line changes which parameter the receiver reads.
		/// </summary>
		public override string ActionScript
		{
			get
			{
                string strActionScript = "";
				//extender
				strActionScript+="DCRamp_(";
				// Values are parsed with the current culture, scaled, and then put into en-US
				// number form. For example, with a scale factor of 2 and a polarity multiplier of
				// -1, an entry of 1 is written as -0.5.
				strActionScript+=ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString())+",";
				strActionScript+=EndPointProperties.Items[0].SubItems[2].Text+",";
				strActionScript+=ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString())+",";
				strActionScript+=EndPointProperties.Items[1].SubItems[2].Text+",";
				// Step height is entered in mV, so it is divided by 1000 to give volts before the
				// same scaling as the potentials.
				strActionScript+=ConvertNDStoEnglishCulture((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString())+",";
				strActionScript+=ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text)+",";
				// inject average if instrument property is auto
				if (InstrumentProperties.Items[2].SubItems[1].Text=="Auto")
				{
					// The keyword is uppercase "AVERAGE", while the list offers "Average", so a
					// user-chosen Average is passed as the list text unchanged.
					strActionScript+="AVERAGE,";
				}
				else
				{
					strActionScript+=InstrumentProperties.Items[2].SubItems[1].Text+",";
				}
				
				strActionScript+="PSTAT,";

				// Limit quantity captions pass through FixupLimitText; the direction goes in as
				// shown, and the value is put into en-US number form.
				strActionScript+=FixupLimitText(Limits.Items[0].SubItems[0].Text)+",";
				strActionScript+=Limits.Items[0].SubItems[1].Text+",";
				strActionScript+=ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text)+",";
				strActionScript+=FixupLimitText(Limits.Items[1].SubItems[0].Text)+",";
				strActionScript+=Limits.Items[1].SubItems[1].Text+",";
				strActionScript+=ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text)+",";
				// Row 0 current range, then rows 3 to 6 (electrometer mode and the three filters)
				// are emitted in that order. Acquisition mode from row 2 was already placed
				// earlier.
				strActionScript+=InstrumentProperties.Items[0].SubItems[1].Text+",";
				strActionScript+=InstrumentProperties.Items[3].SubItems[1].Text+",";
				strActionScript+=InstrumentProperties.Items[4].SubItems[1].Text+",";
				strActionScript+=InstrumentProperties.Items[5].SubItems[1].Text+",";
				strActionScript+=InstrumentProperties.Items[6].SubItems[1].Text+",";

                // iR state is followed by the compensation resistance and the use-previous flag,
                // whether or not compensation is enabled.
                strActionScript += InstrumentProperties.Items[9].SubItems[1].Text + ",";
				strActionScript+=ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text)+",";
				strActionScript+=PFIR.Items[1].SubItems[1].Text+",";
				// Cell to use comes before leave-cell-on, the reverse of their row order in
				// CellProperties.
				strActionScript+=CellProperties.Items[1].SubItems[1].Text+",";
				strActionScript+=CellProperties.Items[0].SubItems[1].Text+",";
				strActionScript+=InstrumentProperties.Items[7].SubItems[1].Text+",";
                // LCI bandwidth limit and voltage range as keywords
                strActionScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				// Voltage range is the last argument before the fixed closing keyword.
				strActionScript+=InstrumentProperties.Items[1].SubItems[1].Text+",";
				// Fast for block mode
				strActionScript+="Fast)";
				return strActionScript;
			}
		}

		#endregion

		#region UnitSpecifics

		/// <summary>
		/// Write-only: the panel is enabled only when no acquisition is running and
		/// Administration.CanModifyProperties allows editing; otherwise it is disabled.
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				if (!value&&Administration.CanModifyProperties())
				{
					Enabled=true;
				}
				else
				{
					Enabled=false;
				}
			}
		}

		#endregion

		#region Advanced

		/// <summary>
		/// Shows or hides the advanced lists. The endpoint and scan lists are not touched. PFIR is
		/// shown only when iR compensation is Enabled, but it is always hidden when advanced mode
		/// is turned off.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if (bEnable)
			{
				InstrumentProperties.Visible=true;
				Limits.Visible=true;
				CellProperties.Visible=true;
				if (InstrumentProperties.Items[9].SubItems[1].Text=="Enabled")
				{
					PFIR.Visible=true;
				}			
			}
			else
			{
				InstrumentProperties.Visible=false;
				Limits.Visible=false;
				CellProperties.Visible=false;
				PFIR.Visible=false;
			}		   		
		}

		#endregion
		// doing calc in a separate method for single oversight
		private void MakeAnyCalculations()
		{
			// Both potentials are parsed with the current culture, so the row text must already be
			// in that culture's number form.
			double dEV1=Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double dEV2=Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			// The span is the absolute distance between the endpoints, so a scan from high to low
			// gives the same count as from low to high.
			double dE=Math.Abs(Math.Max(dEV1,dEV2)-Math.Min(dEV1,dEV2));
			double dTimePerPoint=Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			double dStepHeight=Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000;
            // Scan rate in mV/s is step height in volts divided by step time, times 1000. For
            // example, 0.01 V per 2 s gives 5. A step time of 0 gives a non-finite double here
            // rather than an exception.
            ScanProperties.Items[2].SubItems[1].Text = Convert.ToDouble(dStepHeight/dTimePerPoint*1000).ToString();
            // Convert.ToInt32 rounds halves to the even integer. For a 1 V span and 0.01 V step,
            // 100 + 0.5 becomes 100, plus 1 gives 101. For a 0.015 V span the result is 2.
            int iTotalPoints = Convert.ToInt32(dE / dStepHeight + .5) + 1; //start at 0, so if stepheight and transition -> 2 points
            ScanProperties.Items[3].SubItems[1].Text = iTotalPoints.ToString();
			// TimePerPoint and TotalPoints are base-class state. The event raised below lets other
			// parts pick up the new values.
			TimePerPoint=dTimePerPoint;    
			TotalPoints=iTotalPoints;
			// Duration is formatted with "F" (two decimals in most cultures). For example, 101
			// points at 1 s gives "101.00".
			ScanProperties.Items[4].SubItems[1].Text=(TimePerPoint*iTotalPoints).ToString("F",CultureInfo.CurrentCulture);
			RaisePointsAndTimePerPointUpdatedEvent();
		}

		/// <summary>
		/// Returns false to reject an edit that is out of range. Rows are matched by their
		/// localised caption text, so this depends on LocalLanguageSupport having set the captions.
		/// A parse failure or exception from recalculation is swallowed, and true is still
		/// returned.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem,int iSelSubItemIndex,string strNewValue)
		{
			try
			{
				double dNewValue=Convert.ToDouble(strNewValue);
				if (lviSelectedItem.Text==Strings.InitialPotentialV||
					lviSelectedItem.Text==Strings.FinalPotentialV)
				{
					string strVersus = lviSelectedItem.SubItems[2].Text;

					// The "vs Ref" reference uses the limits of the current range; any other
					// reference uses the highest-range limits.
					double dMaxAppliedPotential = strVersus == "vs Ref" ? MaxAppliedPotential : this.HighestRangeMaxAppliedPotential;
					double dMinAppliedPotential = strVersus == "vs Ref" ? MinAppliedPotential : this.HighestRangeMinAppliedPotential;

					if (dNewValue > dMaxAppliedPotential || dNewValue<dMinAppliedPotential)
					{
						return false;
					}
				}
				if (lviSelectedItem.Text==Strings.StepHeightMV)
				{
					// Step height arrives in mV, and the limit is compared in volts. Only the
					// maximum is enforced here; the minimum is applied when editing ends.
					if (dNewValue/1000>InstrumentLimts.MaxStepHeight)
					{
						return false;
					}                                                                                         
				}

				if (lviSelectedItem.Text==Strings.StepTimeS)
				{
					// A step time of exactly 0 skips both bounds checks.
					if (dNewValue!=0)
					{
						if (dNewValue>InstrumentLimts.MaxStepWidth)
						{
							return false;
						}
						if (dNewValue<(InstrumentLimts.MinStepWidth))
						{
							return false;
						}
					}
				}
                // Recalculates the derived rows with every accepted value; the edit being checked
                // may not yet be stored in its row.
                MakeAnyCalculations();
			}
			catch (Exception )
			{
			}
			return true;
		}
		
		/// <summary>
		/// Runs after editing ends and raises a step height below the instrument minimum up to that
		/// minimum. For example, with a minimum of 0.0001 V the row becomes "0.1" mV. The
		/// "0.#########" format avoids exponent notation and trailing zeros.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem,int iSelSubItemIndex, string strNewValue)
		{
			double dNewValue=Convert.ToDouble(strNewValue);
			if (lviSelectedItem.Text==Strings.StepHeightMV)
			{
				if (dNewValue/1000<InstrumentLimts.MinStepHeight)
				{
					ScanProperties.Items[0].SubItems[1].Text=(InstrumentLimts.MinStepHeight*1000).ToString("0.#########");
				}
			}
		}
		/// <summary>
		/// Reacts to a value picked from a drop-down list. The list's text is the new value, and
		/// each branch returns after handling its property.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty,ListBox lb)
		{
			if (strProperty==Strings.IRCompensation)
			{
				string newValue = lb.Text;
				if (newValue=="Enabled")
				{
					PFIR.Visible=true;
				}
				else
				{
					PFIR.Visible=false;
				}
				return;
			}
			if (strProperty==Strings.CurrentRange)
			{
				string newValue = lb.Text;
				// Same rule as in the constructor: Auto range or a PMC200 forces iR compensation
				// off and hides the sub-panel.
				if (newValue=="Auto"||m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[9].ForeColor=Color.DimGray;
					InstrumentProperties.Items[9].SubItems[1].Text="Disabled";
					PFIR.Visible=false;
				}
				else
				{
					InstrumentProperties.Items[9].ForeColor=SystemColors.WindowText;
				}
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					// On this instrument the three named current ranges force the electrometer to
					// "Differential" and grey the row. Other ranges only restore the row colour
					// and leave the value as it was.
					if (newValue=="200mA"||newValue=="2A"||newValue=="20A")
					{
						InstrumentProperties.Items[3].SubItems[1].Text="Differential";
						InstrumentProperties.Items[3].ForeColor=Color.DimGray;
					}
					else
					{
						InstrumentProperties.Items[3].ForeColor=SystemColors.WindowText;
						InstrumentProperties.Items[3].ForeColor=SystemColors.WindowText;
					}
				}
				return;
			}

			if (strProperty=="Voltage Range")
			{
				// Setting VoltageRange changes the applied-potential limits read below, so the
				// clamping uses the new range.
				VoltageRange = lb.Text;
                double dValue = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
                string strVersus = EndPointProperties.Items[0].SubItems[2].Text;
                double dMaxAppliedPotential = strVersus == "vs Ref" ? MaxAppliedPotential : this.HighestRangeMaxAppliedPotential;
                double dMinAppliedPotential = strVersus == "vs Ref" ? MinAppliedPotential : this.HighestRangeMinAppliedPotential;
                // Both endpoint values are clamped to the new limits for their own reference. For
                // example, with a maximum of 2 an entry of 3 becomes "2". Clamped values are
                // written in the current culture.
                if (dValue > dMaxAppliedPotential)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
                }
                if (dValue < dMinAppliedPotential)
                {
                    EndPointProperties.Items[0].SubItems[1].Text = dMinAppliedPotential.ToString(CultureInfo.CurrentCulture);
                }


                dValue = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
                strVersus = EndPointProperties.Items[1].SubItems[2].Text;
                dMaxAppliedPotential = strVersus == "vs Ref" ? MaxAppliedPotential : this.HighestRangeMaxAppliedPotential;
                dMinAppliedPotential = strVersus == "vs Ref" ? MinAppliedPotential : this.HighestRangeMinAppliedPotential;
                if (dValue > dMaxAppliedPotential)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
                }
                if (dValue < dMinAppliedPotential)
                {
                    EndPointProperties.Items[1].SubItems[1].Text = dMinAppliedPotential.ToString(CultureInfo.CurrentCulture);
                }


                dValue = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                // The step height is clamped so that its value in volts falls between the same
                // applied-potential limits, and it is written back in mV.
                if (dValue / 1000 < MinAppliedPotential)
                {
                    ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential * 1000).ToString(CultureInfo.CurrentCulture);
                }
                if (dValue / 1000 > MaxAppliedPotential)
                {
                    ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential * 1000).ToString(CultureInfo.CurrentCulture);
                }
                return;
            }

			// Changing the reference of an endpoint re-clamps only that endpoint's value to the
			// limits for the new reference.
			if (strProperty==Strings.InitialPotentialV||strProperty==Strings.FinalPotentialV)
			{
				string strVersus = lb.Text;
				double dMaxAppliedPotential = strVersus == "vs Ref" ? MaxAppliedPotential : this.HighestRangeMaxAppliedPotential;
				double dMinAppliedPotential = strVersus == "vs Ref" ? MinAppliedPotential : this.HighestRangeMinAppliedPotential;
				ListViewItem lviEndPoint = null;
				if (strProperty==Strings.InitialPotentialV)
				{
					lviEndPoint = EndPointProperties.Items[0];
				}
				else if (strProperty==Strings.FinalPotentialV)
				{
					lviEndPoint = EndPointProperties.Items[1];
				}
				if (lviEndPoint != null)
				{
					double dValue = Convert.ToDouble(lviEndPoint.SubItems[1].Text);
					if (dValue > dMaxAppliedPotential)
					{
						lviEndPoint.SubItems[1].Text = dMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
					}
					if (dValue < dMinAppliedPotential)
					{
						lviEndPoint.SubItems[1].Text = dMinAppliedPotential.ToString(CultureInfo.CurrentCulture);
					}
				}
			}
		}
		#region LimitsCheck

		/// <summary>
		/// Fills the drop-down with the allowed choices for the clicked cell. EndPoint and Limits
		/// choose by column (m_iSelSubItemIndex); InstrumentProperties and CellProperties choose by
		/// row. A case with no match leaves the list empty.
		/// </summary>
		protected override void LoadListBox(ListView lv,ListViewItem lvi,ListBox lb)
		{
			if (lv.Name=="EndPointProperties")
			{
				switch (m_iSelSubItemIndex)
				{
                   case 2:
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						lb.Items.Add("vs Previous");
						return;
                    default:
                        lb.Items.Add("True");
                        lb.Items.Add("False");
                        return;
				}
			}
			// Scan rows are numeric or derived, so no list is offered.
			if (lv.Name=="ScanProperties")
			{
				return;
			}
			
			
			if (lv.Name=="InstrumentProperties")
			{
				switch (lvi.Index)
				{
					case 0: //current range  
						#region as name implies
						foreach (string str in InstrumentLimts.CurrentRanges)
						{
							lb.Items.Add(str);
						}
						#endregion  as name implies
						return;
					case 1: //voltage range  
						#region as name implies
						// When the instrument has no voltage ranges, the list stays empty;
						// UpdateProperties greys this row in that case.
						if (InstrumentLimts.VoltageRanges!=null)
						{
							foreach (string str in InstrumentLimts.VoltageRanges)
							{
								lb.Items.Add(str);
							}
						}
						#endregion as name implies
						return;
					case 2: //acquisition mode 
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						return;
					case 3: 
						#region as name implies
						foreach (string str in InstrumentLimts.Electrometer)
						{
							lb.Items.Add(str);
						}
						#endregion as name implies
						return;
					case 4: //e filter
					case 5: //e2 filter
					case 6: //i filter
						#region as name implies
						foreach (string str in InstrumentLimts.Filters)
						{
							lb.Items.Add(str);
						}
						#endregion
						return;
					case 7: //bandwidth limit
						#region as name implies
						foreach (string str in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(str);
						}
						#endregion as name implies
						return;
                    case 8://LCI bandwidth limit
                        #region as name implies
                        foreach (string str in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(str);
						}
						#endregion as name implies
                        return;
					case 9:
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						return;
				}
				return;
			}
			// Column 2 (the numeric value) falls through with no list, so it is edited as a
			// number.
			if (lv.Name=="Limits")
			{
				switch (m_iSelSubItemIndex)
				{
					case 0:
						#region as name implies
							lb.Items.Add("None");
							lb.Items.Add("Current(A)");
							lb.Items.Add("Potential(V)");
							lb.Items.Add("Charge(C)");
							lb.Items.Add("Aux Input(V)");
							lb.Items.Add("E2 Potential(V)");
							
						#endregion as name implies
                        return;
                    case 1:
						lb.Items.Add("<");
						lb.Items.Add(">");
						return;
				}
				return;
			}
			
			if (lv.Name=="PFIR")
			{
				// Only the "Use Previous" row's value column gets a list; the resistance row is
				// numeric.
				if (lvi.Index==1)
				{
                    switch (m_iSelSubItemIndex)
                    {
                        case 1:
                            lb.Items.Add("No");
                            lb.Items.Add("Yes");
                            return;
                    }
				}
			}
			if (lv.Name=="CellProperties")
			{
				switch (lvi.Index)
				{
					case 0: //leavecellon
						#region as name implies
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						#endregion as name implies
						return;
					case 1:	//cell to use
                        #region as name implies
						lb.Items.Add("External");
                        // "Internal" is offered only when the limits report internal cell support.
                        if (InstrumentLimts.IsInternalCellSupported)
                        {
                            lb.Items.Add("Internal");
                        }
						
						#endregion as name implies
						return;
				}
				return;
			}
		}

		#endregion
		public override string ActionName
		{
			get
			{
				return "Staircase Linear Scan Voltammetry"; 
			}
		}

		#region STORE

		/// <summary>
		/// Writes every row under the currently selected section. Name and ParentNode use literal
		/// keys, so they are written before the culture switch. The rest use the same en-US keys
		/// and the same en-US number form that the constructor reads back.
		/// </summary>
		private void SaveToFile(PARFile2 PARFile)
		{
			PARFile.SetKeyValue("Name",ActionName); 
			PARFile.SetKeyValue("ParentNode",m_strParentNode);

			CultureInfo culture=Strings.Culture;
			Strings.Culture=CultureInfo.CreateSpecificCulture("en-US");
			
			PARFile.SetKeyValue(Strings.InitialPotentialV+","+Strings.Value,ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.InitialPotentialV+","+Strings.Versus,EndPointProperties.Items[0].SubItems[2].Text);

			PARFile.SetKeyValue(Strings.FinalPotentialV+","+Strings.Value,ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.FinalPotentialV+","+Strings.Versus,EndPointProperties.Items[1].SubItems[2].Text);

			 
			PARFile.SetKeyValue(Strings.StepHeightMV,ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.StepTimeS,ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.ScanRateMVS,ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
			// Total points is an integer and is stored without number conversion. Scan rate and
			// total points are stored, but the constructor recomputes them on load.
			PARFile.SetKeyValue(Strings.TotalPoints,ScanProperties.Items[3].SubItems[1].Text);
			
			PARFile.SetKeyValue(Strings.CurrentRange,InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange",InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.AcquisitionMode,InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode,InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter,InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter,InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter,InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit,InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit,InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IRCompensation,InstrumentProperties.Items[9].SubItems[1].Text);
			
			PARFile.SetKeyValue(Strings.LeaveCellON,CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse,CellProperties.Items[1].SubItems[1].Text);
			
			PARFile.SetKeyValue(Strings.UserDefinedOhms,ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.UsePrevious,PFIR.Items[1].SubItems[1].Text);
			
			// The culture is restored only after the shared limit rows are saved with the same
			// English keys.
			SaveCommonLimits(Limits,PARFile);
			Strings.Culture=culture;
		}

		/// <summary>
		/// If selecting the section by Tag throws, the section is added and then selected before
		/// writing.
		/// </summary>
		public override void SaveToFile(string tag,PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag=tag;
			}
			catch (Exception )
			{
				PARFile.Add(tag);
				PARFile.Tag=tag;
			}
			SaveToFile(PARFile);
		}

		/// <summary>
		/// Same as the tag overload, with the section named "Action" followed by the index, for
		/// example "Action3".
		/// </summary>
		public override void SaveToFile(int iIndex,PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag="Action"+iIndex.ToString();
			}
			catch (Exception )
			{
				PARFile.Add("Action"+iIndex.ToString());
				PARFile.Tag="Action"+iIndex.ToString();
			}
			SaveToFile(PARFile);
		}

		#endregion 

		#region RECALL

		/// <summary>
		/// Builds a text summary. Endpoint rows print name, value and reference on one line, such
		/// as "  Initial Potential (V) = 0 vs Ref". The other lists are formatted by the shared
		/// helper in the order scan, instrument, compensation, cell, limits.
		/// </summary>
		public override string GetParameters()
		{
			string Result = ActionName + ":"+"\n";
			foreach (ListViewItem lvi in EndPointProperties.Items)
			{
				Result +="  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text+" "+lvi.SubItems[2].Text+"\n";
			}
			Result+=GetCommonParameters(ScanProperties);
			Result+=GetCommonParameters(InstrumentProperties);
			Result+=GetCommonParameters(PFIR);
			Result+=GetCommonParameters(CellProperties);
			Result+=GetCommonParameters(Limits);
			return Result;
		}

		/// <summary>
		/// Step height and step time must be non-negative. Everything else, including endpoint
		/// potentials, may be negative.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem,int iSelSubItemIndex)
		{
			if (lviSelectedItem.Text==Strings.StepHeightMV||
				lviSelectedItem.Text==Strings.StepTimeS) 
			{
				return false;
			}
			// all EndPoint properties can be negative, because Versus may differ
			return true;
		}

        #endregion RECALL


        /// <summary>
        /// Resets the current range and electrometer rows to normal colour, then greys them again
        /// where the hardware fixes them. With a booster defined, the first current range and
        /// "Differential" are forced. An instrument with a single electrometer option forces that
        /// option.
        /// </summary>
        public override void UpdateProperties()
		{
			InstrumentProperties.Items[0].ForeColor=SystemColors.WindowText;
			InstrumentProperties.Items[3].ForeColor=SystemColors.WindowText;
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text=InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor=Color.DimGray;

				InstrumentProperties.Items[3].SubItems[1].Text="Differential";
				InstrumentProperties.Items[3].ForeColor=Color.DimGray;
			}
			if (InstrumentLimts.Electrometer.Length == 1)
			{
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}
			// only disable voltagerange if not available
			if (InstrumentLimts.VoltageRanges==null)
			{
				InstrumentProperties.Items[1].ForeColor=Color.DimGray;
				InstrumentProperties.Items[1].SubItems[1].ForeColor=Color.DimGray;
			}
			else
			{
				InstrumentProperties.Items[1].ForeColor=SystemColors.WindowText;
				InstrumentProperties.Items[1].SubItems[1].ForeColor=SystemColors.WindowText;
			}
		}
		/// <summary>
		/// Works backwards from a requested point count: the step height is the endpoint span
		/// divided by (points - 1). For example, 1 V and 101 points gives 0.01 V, shown as "10" mV.
		/// The derived rows are then recomputed from it.
		/// </summary>
		public override void SetParameters(double dTimePerPoint,int iTotalPoints,int iCycles)
		{
            double dEV1 = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double dEV2=Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			double dE=Math.Abs(Math.Max(dEV1,dEV2)-Math.Min(dEV1,dEV2));
			double dStepHeight=dE/(iTotalPoints-1);
			ScanProperties.Items[0].SubItems[1].Text=(dStepHeight*1000).ToString("0.#########",CultureInfo.CurrentCulture);
			ScanProperties.Items[1].SubItems[1].Text=dTimePerPoint.ToString("0.#########",CultureInfo.CurrentCulture);
            MakeAnyCalculations();
        }
    }
}
