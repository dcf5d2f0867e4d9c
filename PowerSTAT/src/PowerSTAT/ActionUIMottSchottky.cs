/*
 * Builds the Mott-Schottky action panel: five editable property lists (AC, DC, step, instrument,
 * cell) and a computed frequency list. The constructor fills the lists from a PARFile2 section
 * using keys built under the en-US culture, then converts numbers to the current culture;
 * SaveToFile writes the same keys back, so the two must stay in step. CheckLimits and
 * CheckLimitsOnEditLeave vet each edit, and CheckLimits reruns MakeCalculations when an edit
 * passes, which rebuilds the frequency list and the step height. ActionScript turns the lists into
 * ACSTATC commands, adding a LoopBak when there are more than two steps, and records how many
 * commands it emitted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using VersaStatLimits;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// Rows are addressed by fixed index everywhere: for example, StepProperties.Items[5] is the
	/// step height and InstrumentProperties.Items[1] is the voltage range. Reordering or inserting
	/// designer items therefore means updating the indexes in the constructor, ActionScript,
	/// SaveToFile, MakeCalculations and UpdateProperties together.
	/// </summary>
	public class ActionUIMottSchottky : ActionUI
	{
		// GUI Components:
		#region GUI Components

		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ListView StepProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView DCProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ListView ACProperties;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		/// <summary>
		/// Only MakeCalculations fills this list. It is not added to m_capabilities, and its Click
		/// and MouseDown handlers do nothing.
		/// </summary>
		private System.Windows.Forms.ListView FrequencyList;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		#endregion

		/// <summary>
		/// Disposed in Dispose when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the number of script commands the most recent ActionScript read produced.
        /// GetNumberOfInternalScriptParts returns it, so it is only current after ActionScript has
        /// been read.
        /// </summary>
        private int iScriptParts;
		
		/// <summary>
		/// Order matters here. Designer rows are created first, then relabelled in the UI language.
		/// Stored values are read next, and only after that are the numbers localised and the
		/// derived values recomputed.
		/// </summary>
		public ActionUIMottSchottky(Device _Device, Limits limits, String strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs before the culture switch below, so the row and column labels appear in the UI
			// language.
			LocalLanguageSupport();
			// The PAR keys are built from PowerSTAT.Languages.Strings. Switching to en-US makes
			// those keys come out the same whatever the UI language, and the saved culture is
			// restored after the reads.
			CultureInfo tempCulture = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// Any exception stops the remaining reads, and rows that were not reached keep their
			// designer defaults.
			try
			{
                // The bandwidth read from the PAR file further down replaces this value whenever
                // execution reaches it.
                if (m_ParentDevice.PMC200)
					InstrumentProperties.Items[3].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];	//Bandwidth

                //Added for BRILAVEL4000
                if (limits.Name.Contains("BRILAVEL4000"))
                    InstrumentProperties.Items[2].SubItems[1].Text = "Differential";	//Measurement mode
                // Rewrites the stored value in the PAR file before the bandwidth key is read
                // below, so row 3 then shows "High Speed" instead of "1MHz".
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit) == "1MHz")
                    PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, "High Speed");	//Bandwidth

			
				// Each row's value sub-item (index 1) takes the PAR value under the key that
				// matches that row's label.
				ACProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StartFrequencyHz);
				ACProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EndFrequencyHz);
				ACProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.AmplitudeMVRMS);
				// Potentials use compound keys, label + "," + Value or label + "," + Versus, so
				// one row stores two entries: the number and its reference.
				DCProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.InitialPotentialV + "," + PowerSTAT.Languages.Strings.Value);
				DCProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.InitialPotentialV + "," + PowerSTAT.Languages.Strings.Versus);
				DCProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.FinalPotentialV + "," + PowerSTAT.Languages.Strings.Value);
				DCProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.FinalPotentialV + "," + PowerSTAT.Languages.Strings.Versus);
				DCProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.NumberOfSteps);
				StepProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PointSpacing);
				StepProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.NumberOfPoints);
				StepProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PointsPerDecade);
				StepProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.DataQuality);
				StepProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.MeasurementDelayS);
				StepProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StepHeightMV);
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CurrentRange);
                // Has its own catch, so a missing or failing voltage-range key does not skip the
                // electrometer, bandwidth and cell reads that follow.
                try
                {
                    // Uses the literal key "VoltageRange" rather than a localised string.
                    // SaveToFile writes the same literal.
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");	//Voltage Range
                }
                catch (Exception)
                {
                }
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);	//Measurement mode
				// This replaces the bandwidth set from limits or the Differential mode set above
				// whenever the read succeeds.
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);	//Bandwidth

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);
                // The LCI bandwidth is the last read, so an earlier failure leaves row 4 at its
                // designer default.
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);	//LCI Bandwidth
			}
			catch (Exception)
			{
			}
			// The culture is restored before the number conversions below, so
			// ConvertNDStoCurrentCulture works in the user's culture.
			PowerSTAT.Languages.Strings.Culture = tempCulture;

			// Make sure our values are in the appropriate culture...
			ACProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[0].SubItems[1].Text);
			// Only fields holding non-integer numbers are converted. Counts and text choices are
			// stored and shown unchanged.
			ACProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[1].SubItems[1].Text);
			ACProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[2].SubItems[1].Text);
			DCProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(DCProperties.Items[0].SubItems[1].Text);
			DCProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(DCProperties.Items[1].SubItems[1].Text);
			// MakeCalculations recomputes this value a few lines later from the potentials and the
			// step count.
			StepProperties.Items[5].SubItems[1].Text = ConvertNDStoCurrentCulture(StepProperties.Items[5].SubItems[1].Text);

			// Sets the colours and tags of the points and points-per-decade rows to match the
			// spacing that was loaded.
			UpdateLogLinUI();

			// Builds the frequency list and step height from the loaded values before the panel is
			// first shown.
			MakeCalculations();
			ActionId = VersaStatCommonDefinitions.ACTIONID.MOTTSCHOTTKY;
			// Registers the five editable lists with the base class. FrequencyList is left out.
			m_capabilities.Add(ACProperties);
			m_capabilities.Add(DCProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(StepProperties);
		}

		/// <summary>
		/// Relabels columns and rows with localised strings. InstrumentProperties.Items[1] is not
		/// relabelled, so its text stays "Voltage Range". ListBoxSelChange compares against that
		/// literal.
		/// </summary>
		private void LocalLanguageSupport()
		{
			ACProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ACProperties;
			ACProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			ACProperties.Items[0].Text = PowerSTAT.Languages.Strings.StartFrequencyHz;
			ACProperties.Items[1].Text = PowerSTAT.Languages.Strings.EndFrequencyHz;
			ACProperties.Items[2].Text = PowerSTAT.Languages.Strings.AmplitudeMVRMS;
			DCProperties.Columns[0].Text = PowerSTAT.Languages.Strings.DCProperties;
			DCProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			DCProperties.Columns[2].Text = PowerSTAT.Languages.Strings.Versus;
			DCProperties.Items[0].Text = PowerSTAT.Languages.Strings.InitialPotentialV;
			DCProperties.Items[1].Text = PowerSTAT.Languages.Strings.FinalPotentialV;
			DCProperties.Items[2].Text = PowerSTAT.Languages.Strings.NumberOfSteps;
			StepProperties.Columns[0].Text = PowerSTAT.Languages.Strings.StepProperties;
			StepProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			StepProperties.Items[0].Text = PowerSTAT.Languages.Strings.PointSpacing;
			StepProperties.Items[1].Text = PowerSTAT.Languages.Strings.NumberOfPoints;
			StepProperties.Items[2].Text = PowerSTAT.Languages.Strings.PointsPerDecade;
			StepProperties.Items[3].Text = PowerSTAT.Languages.Strings.DataQuality;
			StepProperties.Items[4].Text = PowerSTAT.Languages.Strings.MeasurementDelayS;
			StepProperties.Items[5].Text = PowerSTAT.Languages.Strings.StepHeightMV;
			InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			InstrumentProperties.Items[0].Text = PowerSTAT.Languages.Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.LCIBandwidthLimit;

			CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.LeaveCellON;
			CellProperties.Items[1].Text = PowerSTAT.Languages.Strings.CellToUse;
		}
		/// <summary>
		/// Clean up any resources being used.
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
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Point Spacing"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Linear", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Number of Points"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Points Per Decade"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Data Quality"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Measurement Delay (s)"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "500", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Number of Steps"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Start Frequency (Hz)"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "End Frequency (Hz)"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "100", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Amplitude (mV RMS)"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem38 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.StepProperties = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.DCProperties = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.ACProperties = new System.Windows.Forms.ListView();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.FrequencyList = new System.Windows.Forms.ListView();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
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
			listViewItem1.Tag = "0~2";
			listViewItem1.UseItemStyleForSubItems = false;
			listViewItem2.Tag = "0~2";
			listViewItem2.UseItemStyleForSubItems = false;
			listViewItem3.Tag = "0~2";
			listViewItem3.UseItemStyleForSubItems = false;
			listViewItem4.Tag = "0~2";
			listViewItem4.UseItemStyleForSubItems = false;
			listViewItem6.Tag = "0~2";
			listViewItem6.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								 listViewItem1,
																								 listViewItem2,
																								 listViewItem3,
																								 listViewItem4,
																								 listViewItem6});
			this.InstrumentProperties.Location = new System.Drawing.Point(200, 82);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(196, 114);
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
			this.columnHeader9.Width = 82;
			// 
			// StepProperties
			// 
			this.StepProperties.AutoArrange = false;
			this.StepProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeader6,
																							 this.columnHeader7});
			this.StepProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.StepProperties.FullRowSelect = true;
			this.StepProperties.GridLines = true;
			this.StepProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.StepProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem9.Tag = "0~2";
			listViewItem9.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~1";
			listViewItem15.UseItemStyleForSubItems = false;
			listViewItem16.Tag = "0~1";
			listViewItem16.UseItemStyleForSubItems = false;
			listViewItem17.Tag = "0~1";
			listViewItem17.UseItemStyleForSubItems = false;
			listViewItem18.Tag = "0~1";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem19.Tag = "0~0";
			this.StepProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem9,
																							listViewItem15,
																							listViewItem16,
																							listViewItem17,
																							listViewItem18,
																							listViewItem19});
			this.StepProperties.Location = new System.Drawing.Point(0, 82);
			this.StepProperties.MultiSelect = false;
			this.StepProperties.Name = "StepProperties";
			this.StepProperties.Scrollable = false;
			this.StepProperties.Size = new System.Drawing.Size(188, 178);
			this.StepProperties.TabIndex = 16;
			this.StepProperties.TabStop = false;
			this.StepProperties.UseCompatibleStateImageBehavior = false;
			this.StepProperties.View = System.Windows.Forms.View.Details;
			this.StepProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StepProperties_MouseDown);
			this.StepProperties.Click += new System.EventHandler(this.StepProperties_Click);
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Step Properties";
			this.columnHeader6.Width = 117;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Value";
			this.columnHeader7.Width = 71;
			// 
			// DCProperties
			// 
			this.DCProperties.AutoArrange = false;
			this.DCProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.columnHeader1,
																							this.columnHeader2,
																							this.columnHeader3});
			this.DCProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DCProperties.FullRowSelect = true;
			this.DCProperties.GridLines = true;
			this.DCProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.DCProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem25.Tag = "0~1~2";
			listViewItem25.UseItemStyleForSubItems = false;
			listViewItem26.Tag = "0~1~2";
			listViewItem26.UseItemStyleForSubItems = false;
			listViewItem27.Tag = "0~1";
			listViewItem27.UseItemStyleForSubItems = false;
			this.DCProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						 listViewItem25,
																						 listViewItem26,
																						 listViewItem27});
			this.DCProperties.Location = new System.Drawing.Point(200, 0);
			this.DCProperties.MultiSelect = false;
			this.DCProperties.Name = "DCProperties";
			this.DCProperties.Scrollable = false;
			this.DCProperties.Size = new System.Drawing.Size(196, 80);
			this.DCProperties.TabIndex = 15;
			this.DCProperties.TabStop = false;
			this.DCProperties.UseCompatibleStateImageBehavior = false;
			this.DCProperties.View = System.Windows.Forms.View.Details;
			this.DCProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DCProperties_MouseDown);
			this.DCProperties.Click += new System.EventHandler(this.DCProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "DC Properties";
			this.columnHeader1.Width = 94;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 50;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 73;
			// 
			// ACProperties
			// 
			this.ACProperties.AutoArrange = false;
			this.ACProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.columnHeader4,
																							this.columnHeader5});
			this.ACProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ACProperties.FullRowSelect = true;
			this.ACProperties.GridLines = true;
			this.ACProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ACProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem30.Tag = "0~1";
			listViewItem30.UseItemStyleForSubItems = false;
			listViewItem31.Tag = "0~1";
			listViewItem31.UseItemStyleForSubItems = false;
			listViewItem32.Tag = "0~1";
			listViewItem32.UseItemStyleForSubItems = false;
			this.ACProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						 listViewItem30,
																						 listViewItem31,
																						 listViewItem32});
			this.ACProperties.Location = new System.Drawing.Point(0, 0);
			this.ACProperties.MultiSelect = false;
			this.ACProperties.Name = "ACProperties";
			this.ACProperties.Scrollable = false;
			this.ACProperties.Size = new System.Drawing.Size(188, 80);
			this.ACProperties.TabIndex = 19;
			this.ACProperties.TabStop = false;
			this.ACProperties.UseCompatibleStateImageBehavior = false;
			this.ACProperties.View = System.Windows.Forms.View.Details;
			this.ACProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ACProperties_MouseDown);
			this.ACProperties.Click += new System.EventHandler(this.ACProperties_Click);
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "AC Properties";
			this.columnHeader4.Width = 115;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Value";
			this.columnHeader5.Width = 77;
			// 
			// FrequencyList
			// 
			this.FrequencyList.AutoArrange = false;
			this.FrequencyList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeader13});
			this.FrequencyList.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FrequencyList.FullRowSelect = true;
			this.FrequencyList.GridLines = true;
			this.FrequencyList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.FrequencyList.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.FrequencyList.LabelWrap = false;
			this.FrequencyList.Location = new System.Drawing.Point(440, 0);
			this.FrequencyList.MultiSelect = false;
			this.FrequencyList.Name = "FrequencyList";
			this.FrequencyList.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.FrequencyList.Size = new System.Drawing.Size(127, 260);
			this.FrequencyList.TabIndex = 20;
			this.FrequencyList.TabStop = false;
			this.FrequencyList.UseCompatibleStateImageBehavior = false;
			this.FrequencyList.View = System.Windows.Forms.View.Details;
			this.FrequencyList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrequencyList_MouseDown);
			this.FrequencyList.Click += new System.EventHandler(this.FrequencyList_Click);
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "Frequency List (Hz)";
			this.columnHeader13.Width = 106;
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
			listViewItem37.Tag = "0~2";
			listViewItem37.UseItemStyleForSubItems = false;
			listViewItem38.Tag = "0~2";
			listViewItem38.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   listViewItem37,
																						   listViewItem38});
			this.CellProperties.Location = new System.Drawing.Point(200, 198);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(196, 62);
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
			this.columnHeader14.Width = 104;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 91;
			// 
			// ActionUIMottSchottky
			// 
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.FrequencyList);
			this.Controls.Add(this.ACProperties);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.StepProperties);
			this.Controls.Add(this.DCProperties);
			this.Name = "ActionUIMottSchottky";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each editable list sends its click to the shared HandleClick.
		/// </summary>
		private void ACProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		/// <summary>
		/// MouseDown fires before Click, so the press position is already in m_iX/m_iY when
		/// HandleClick runs.
		/// </summary>
		private void ACProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		private void DCProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void DCProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}

		private void StepProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void StepProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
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
		/// <summary>
		/// Frequency entries are computed, so clicks here do nothing.
		/// </summary>
		private void FrequencyList_Click(object sender, System.EventArgs e)
		{
		}

		private void FrequencyList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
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
		/// Fits each list to its rows and stacks them. AC and DC are sized first because
		/// StepProperties is placed under ACProperties and InstrumentProperties under DCProperties.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			// The height is the bottom of the last row plus a 3-pixel margin. This needs at least
			// one item in the list.
			ACProperties.Size = new Size(ACProperties.Width, ACProperties.Items[ACProperties.Items.Count - 1].Bounds.Bottom + 3);
			DCProperties.Size = new Size(DCProperties.Width, DCProperties.Items[DCProperties.Items.Count - 1].Bounds.Bottom + 3);

			// The right column stacks DC, then Instrument, then Cell. Each list is positioned only
			// after the one above it has been resized.
			InstrumentProperties.Location =	new Point(InstrumentProperties.Location.X, DCProperties.Bottom + 3);
			InstrumentProperties.Size =	new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 3);
			CellProperties.Location = new Point(CellProperties.Location.X, InstrumentProperties.Bottom + 3);
			CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 3);

			// The left column places StepProperties 3 pixels under the resized ACProperties.
			StepProperties.Location	= new Point(StepProperties.Location.X, ACProperties.Bottom + 3);
			StepProperties.Size = new Size(StepProperties.Width, StepProperties.Items[StepProperties.Items.Count - 1].Bounds.Bottom + 3);
		}

		public override int[] DefaultGraphTypeIndex()
		{
			return new int[]{14};
		}

		/// <summary>
		/// Builds up to three commands: a first ACSTATC at the initial potential, and a second
		/// ACSTATC plus LoopBak when there are more than two steps. A last ACSTATC always follows.
		/// Every field is taken from the current list text at read time.
		/// </summary>
		public override String ActionScript
		{
			get
			{
				String strAction = "";
				// Reset on every read so the count reflects only this script.
				iScriptParts = 0;

				// The step height is shown in mV and converted to V, e.g. "250" gives 0.25. It
				// feeds the second and last segments as a step "vs Previous".
				double dStepHeight = Convert.ToDouble(StepProperties.Items[5].SubItems[1].Text) / 1000.0;
				// Passed through ConvertNDStoEnglishCulture, like the other numbers in the script.
				String strStepHeight = ConvertNDStoEnglishCulture(dStepHeight.ToString());
				// The number of steps, N, decides whether the middle segment and loop are emitted
				// and sets the loop count.
				int iNumberOfSteps = Convert.ToInt32(DCProperties.Items[2].SubItems[1].Text);

				iScriptParts++;
                #region First Segment
                // Set the amplitude
                strAction += "ACSTATC(";
                // The amplitude is converted from mV RMS to V, then divided by
                // AppliedVoltageScaleFactor and multiplied by VoltagePolarityMultiplier. For
                // example, 10 mV gives 0.01 before that scaling.
                strAction += ConvertNDStoEnglishCulture(
					((Convert.ToDouble((ACProperties.Items[2] as ListViewItem).SubItems[1].Text) / 1000.0) / InstrumentLimts.AppliedVoltageScaleFactor * 
						 InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				// Only the first segment uses the absolute initial potential with its chosen
				// reference. Later segments step relative to the previous potential.
				strAction += ConvertNDStoEnglishCulture(((Convert.ToDouble((DCProperties.Items[0] as ListViewItem).SubItems[1].Text) / 
					InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier)).ToString()) + ",";
				// The reference text ("vs Ref", "vs OC" or "vs Previous") is written as shown in
				// the list.
				strAction += (DCProperties.Items[0] as ListViewItem).SubItems[2].Text + ",";

				//Fixed measurement mode to ACIMP for Mott-Schottky.
				strAction += "ACIMP,";

				// This is a fixed value...
				strAction += "PSTAT,";
				// Field order after the fixed mode words: current range, electrometer mode, cell
				// to use, cell-on flag, start frequency, end frequency, spacing, point count,
				// delay, quality, bandwidth, LCI bandwidth, voltage range. The same order is
				// repeated in every segment.
				strAction += (InstrumentProperties.Items[0] as ListViewItem).SubItems[1].Text + ",";
				strAction += (InstrumentProperties.Items[2] as ListViewItem).SubItems[1].Text + ",";
				strAction += (CellProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
				// Non-final segments write a fixed Yes in the slot where the last segment writes
				// the Leave Cell ON choice. Only the final segment applies the user's setting.
				strAction += "Yes,";
				strAction += ConvertNDStoEnglishCulture(Convert.ToDouble((ACProperties.Items[0] as ListViewItem).SubItems[1].Text).ToString()) + ",";
				strAction += ConvertNDStoEnglishCulture(Convert.ToDouble((ACProperties.Items[1] as ListViewItem).SubItems[1].Text).ToString()) + ",";
				// The spacing word is written before the count that goes with it.
				strAction += (StepProperties.Items[0] as ListViewItem).SubItems[1].Text + ",";
				// Linear spacing writes the number of points. Logarithmic spacing writes points
				// per decade instead.
				if ((StepProperties.Items[0] as ListViewItem).SubItems[1].Text == "Linear")
				{
					strAction += (StepProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
				}
				else
				{
					strAction += (StepProperties.Items[2] as ListViewItem).SubItems[1].Text + ",";
				}
				// Measurement delay (row 4) comes before data quality (row 3). The write order
				// differs from the row order.
				strAction += (StepProperties.Items[4] as ListViewItem).SubItems[1].Text + ",";
				strAction += (StepProperties.Items[3] as ListViewItem).SubItems[1].Text + ",";
                strAction += (InstrumentProperties.Items[3] as ListViewItem).SubItems[1].Text + ",";
                strAction += (InstrumentProperties.Items[4] as ListViewItem).SubItems[1].Text + ",";
                strAction += (InstrumentProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
				strAction += "Disabled)";
                #endregion

                #region Second Segment
                // With N = 2, only the first and last segments are emitted, giving two script
                // parts.
                if (iNumberOfSteps > 2)
				{
					iScriptParts++;
					strAction += "ACSTATC(";
					strAction += ConvertNDStoEnglishCulture((Convert.ToDouble((ACProperties.Items[2] as ListViewItem).SubItems[1].Text) / 1000.0 / 
						InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";		//Amplitude
					// Uses the signed step height, so a falling sweep (initial above final) steps
					// by a negative amount.
					strAction += strStepHeight + ",";			//Potential Step Height
					strAction += "vs Previous,";				//Potential Step Relation

					//Fixed measurement mode to ACIMP for Mott-Schottky.
					strAction += "ACIMP,";

					// This is a fixed value...
					strAction += "PSTAT,";

					strAction += (InstrumentProperties.Items[0] as ListViewItem).SubItems[1].Text + ",";
					strAction += (InstrumentProperties.Items[2] as ListViewItem).SubItems[1].Text + ",";
					strAction += (CellProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
					strAction += "Yes,";
					strAction += ConvertNDStoEnglishCulture(Convert.ToDouble((ACProperties.Items[0] as ListViewItem).SubItems[1].Text).ToString()) + ",";
					strAction += ConvertNDStoEnglishCulture(Convert.ToDouble((ACProperties.Items[1] as ListViewItem).SubItems[1].Text).ToString()) + ",";
					strAction += (StepProperties.Items[0] as ListViewItem).SubItems[1].Text + ",";
					if ((StepProperties.Items[0] as ListViewItem).SubItems[1].Text == "Linear")
					{
						strAction += (StepProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
					}
					else
					{
						strAction += (StepProperties.Items[2] as ListViewItem).SubItems[1].Text + ",";
					}
					strAction += (StepProperties.Items[4] as ListViewItem).SubItems[1].Text + ",";
					strAction += (StepProperties.Items[3] as ListViewItem).SubItems[1].Text + ",";
                    strAction += (InstrumentProperties.Items[3] as ListViewItem).SubItems[1].Text + ",";
                    strAction += (InstrumentProperties.Items[4] as ListViewItem).SubItems[1].Text + ",";
                    strAction += (InstrumentProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
					strAction += "Disabled)";

					// The loop repeats the segment just written. Its count is N - 3; for N = 5
					// this gives LoopBak(1,2) and four script parts in total.
					iScriptParts++;
					strAction += "LoopBak(";
					strAction += "1,";
					strAction += ((iNumberOfSteps - 2) - 1).ToString() + ")";
				}
                #endregion

                #region Last Segment
                // Always emitted, so every script ends with a final step "vs Previous" carrying
                // the user's Leave Cell ON choice.
                iScriptParts++;
				//Last Segment - just copy the second step
				strAction += "ACSTATC(";
				strAction += ConvertNDStoEnglishCulture((Convert.ToDouble((ACProperties.Items[2] as ListViewItem).SubItems[1].Text) / 
					1000.0 / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";		//Amplitude
				strAction += strStepHeight + ",";			//Potential Step Height
				strAction += "vs Previous,";				//Potential Step Relation

				//Fixed measurement mode to ACIMP for Mott-Schottky.
				strAction += "ACIMP,";

				// This is a fixed value...
				strAction += "PSTAT,";

				strAction += (InstrumentProperties.Items[0] as ListViewItem).SubItems[1].Text + ",";
				strAction += (InstrumentProperties.Items[2] as ListViewItem).SubItems[1].Text + ",";
				strAction += (CellProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
				// The only place Leave Cell ON reaches the script.
				strAction += (CellProperties.Items[0] as ListViewItem).SubItems[1].Text + ",";
				strAction += ConvertNDStoEnglishCulture(Convert.ToDouble((ACProperties.Items[0] as ListViewItem).SubItems[1].Text).ToString()) + ",";
				strAction += ConvertNDStoEnglishCulture(Convert.ToDouble((ACProperties.Items[1] as ListViewItem).SubItems[1].Text).ToString()) + ",";
				strAction += (StepProperties.Items[0] as ListViewItem).SubItems[1].Text + ",";
				if ((StepProperties.Items[0] as ListViewItem).SubItems[1].Text == "Linear")
				{
					strAction += (StepProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
				}
				else
				{
					strAction += (StepProperties.Items[2] as ListViewItem).SubItems[1].Text + ",";
				}
				strAction += (StepProperties.Items[4] as ListViewItem).SubItems[1].Text + ",";
				strAction += (StepProperties.Items[3] as ListViewItem).SubItems[1].Text + ",";
                strAction += (InstrumentProperties.Items[3] as ListViewItem).SubItems[1].Text + ",";
                strAction += (InstrumentProperties.Items[4] as ListViewItem).SubItems[1].Text + ",";
                strAction += (InstrumentProperties.Items[1] as ListViewItem).SubItems[1].Text + ",";
				strAction += "Disabled)";
                #endregion
                // Segments are appended with no separator between commands.
                return strAction;
			}
		}

		/// <summary>
		/// Reflects the last ActionScript read, not the current list values.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return iScriptParts;
		}

		/// <summary>
		/// Editing is enabled only when no acquisition is running and
		/// Administration.CanModifyProperties() allows it. Any other combination disables the
		/// panel.
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				if (value == false && Administration.CanModifyProperties())
					Enabled = true;
				else
					Enabled = false;
			}
		}

		/// <summary>
		/// Re-clamps the potentials after a choice list changes. Both a new voltage range and a new
		/// "Versus" reference can move the allowed window.
		/// </summary>
		protected override void ListBoxSelChange(String strProperty, ListBox lb)
		{
			// Compared with the literal label, which LocalLanguageSupport leaves unlocalised for
			// this row.
			if (strProperty == "Voltage Range")
			{
				// The new range is stored before MaxAppliedPotential and MinAppliedPotential are
				// read below.
				VoltageRange = lb.Text;
				double dInitialPotentialValue = Convert.ToDouble(DCProperties.Items[0].SubItems[1].Text);
				string strInitialPotentialVersus = DCProperties.Items[0].SubItems[2].Text;
				// A "vs Ref" potential uses the MaxAppliedPotential/MinAppliedPotential window.
				// Any other reference uses the HighestRange values.
				double dInitialPotentialMaxValue = strInitialPotentialVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double dInitialPotentialMinValue = strInitialPotentialVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if (dInitialPotentialValue > dInitialPotentialMaxValue)
				{
					DCProperties.Items[0].SubItems[1].Text = dInitialPotentialMaxValue.ToString(CultureInfo.CurrentCulture);
				}
				if (dInitialPotentialValue < dInitialPotentialMinValue)
				{
					DCProperties.Items[0].SubItems[1].Text = dInitialPotentialMinValue.ToString(CultureInfo.CurrentCulture);
				}
				double dFinalPotentialValue = Convert.ToDouble(DCProperties.Items[1].SubItems[1].Text);
				string strFinalPotentialVersus = DCProperties.Items[1].SubItems[2].Text;
				double dFinalPotentialMaxValue = strFinalPotentialVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double dFinalPotentialMinValue = strFinalPotentialVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if (dFinalPotentialValue > dFinalPotentialMaxValue)
				{
					DCProperties.Items[1].SubItems[1].Text = dFinalPotentialMaxValue.ToString(CultureInfo.CurrentCulture);
				}
				if (dFinalPotentialValue < dFinalPotentialMinValue)
				{
					DCProperties.Items[1].SubItems[1].Text = dFinalPotentialMinValue.ToString(CultureInfo.CurrentCulture);
				}
			}
			else if (strProperty == PowerSTAT.Languages.Strings.InitialPotentialV || strProperty == PowerSTAT.Languages.Strings.FinalPotentialV)
			{
				// Here lb.Text is the newly chosen reference, not the potential value.
				string strPotentialVersus = lb.Text;
				double dPotentialMaxValue = strPotentialVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double dPotentialMinValue = strPotentialVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				// Stays null if the label matches neither potential, so no row is clamped.
				ListViewItem lvi = null;

				if (strProperty == PowerSTAT.Languages.Strings.InitialPotentialV)
				{
					lvi = DCProperties.Items[0] as ListViewItem;
				}
				else if (strProperty == PowerSTAT.Languages.Strings.FinalPotentialV)
				{
					lvi = DCProperties.Items[1] as ListViewItem;
				}

				// A value above the maximum is set to the maximum, and a value below the minimum
				// is set to the minimum. Both are written in the current culture.
				if (lvi != null)
				{
					double dPotentialValue = Convert.ToDouble(lvi.SubItems[1].Text);
					if (dPotentialValue > dPotentialMaxValue)
					{
						lvi.SubItems[1].Text = dPotentialMaxValue.ToString(CultureInfo.CurrentCulture);
					}
					if (dPotentialValue < dPotentialMinValue)
					{
						lvi.SubItems[1].Text = dPotentialMinValue.ToString(CultureInfo.CurrentCulture);
					}
				}
			}
		}

		protected override void ListBoxLostFocus(String strProperty, ListBox lb)
		{
		}

		/// <summary>
		/// Advanced mode shows the instrument and cell panels, and basic mode hides both. Their
		/// values are still used by ActionScript and SaveToFile.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if (bEnable)
			{
				InstrumentProperties.Visible = true;
                CellProperties.Visible = true;
			}
			else
			{
				InstrumentProperties.Visible = false;
				CellProperties.Visible = false;
			}
		}

		/// <summary>
		/// Rebuilds the frequency list from the AC rows and the spacing. It then recomputes the
		/// step height in mV from the potential span and the step count.
		/// </summary>
		protected override void MakeCalculations()
		{
			// Refreshes the active and inactive point rows first, in case the spacing just
			// changed.
			UpdateLogLinUI();
			//Calculate Frequency List
			if (StepProperties.Items[0].SubItems[1].Text == "Linear")
			{
				// The list is cleared before it is refilled, so every call rebuilds it completely.
				FrequencyList.Items.Clear();	//Clear the frequency list
				double dStartingFreq = Convert.ToDouble(ACProperties.Items[0].SubItems[1].Text);	//Starting frequency
				double dEndingFreq = Convert.ToDouble(ACProperties.Items[1].SubItems[1].Text);		//Ending frequency
				int iNoOfPoints = Convert.ToInt32(StepProperties.Items[1].SubItems[1].Text);		//Number of points
				// The points are evenly spaced from start to end. For example, start 100, end 1000
				// and 4 points give a step of 300 and the values 100, 400, 700, 1000.
				double dFreqStep = (dEndingFreq - dStartingFreq) / (iNoOfPoints - 1);
				for (int i = 0; i < iNoOfPoints; i++)
				{
					FrequencyList.Items.Add(dStartingFreq.ToString("0.000000"));
					dStartingFreq += dFreqStep;
				}
			}
			else
			{
				FrequencyList.Items.Clear();
				double dStartingFreq = Convert.ToDouble(ACProperties.Items[0].SubItems[1].Text);	//Starting frequency
				double dEndingFreq = Convert.ToDouble(ACProperties.Items[1].SubItems[1].Text);		//Ending frequency
				// Logarithmic spacing multiplies by a constant ratio: 10^(1/points per decade)
				// going up, or its inverse going down.
				int iPointsPerDecade = Convert.ToInt32(StepProperties.Items[2].SubItems[1].Text);	//Points/Décade
				double dPointValue = 0;
				if (dStartingFreq > dEndingFreq)
				{
					// For a descending sweep, each point is 10^(-1/n) times the previous one. For
					// example, 10 points per decade gives about 0.794.
					dPointValue = System.Math.Pow(10.0, (1.0 / ((double)iPointsPerDecade)) * -1.0);
				}
				else
				{
					dPointValue = System.Math.Pow(10.0, (1.0 / ((double)iPointsPerDecade)) * 1.0);
				}
				//Calculate number of points and add them to the FrequencyList
				uint iNoOfPoints = 0;
				// The points are counted by stepping the value until it passes the end frequency.
				// The count then controls the fill loop below.
				double dTempValue = dStartingFreq;
				if (dStartingFreq > dEndingFreq)
				{
					// The -0.000001 tolerance lets an end value that rounding leaves slightly past
					// the boundary still count.
					while ((dTempValue - dEndingFreq) > -0.000001)
					{
						iNoOfPoints++;
						dTempValue *= dPointValue;
					}
				}
				else
				{
					// For example, start 100, end 1000 and 10 per decade use a ratio of about
					// 1.2589, which gives 11 points from 100 to about 1000.
					while ((dEndingFreq - dTempValue) > -0.000001)
					{
						iNoOfPoints++;
						dTempValue *= dPointValue;
					}
				}
				//Now let's fill the listbox.
				double dFreq = dStartingFreq;
				// The list is filled from the start frequency with the same ratio, so it matches
				// the count exactly.
				for (int i = 0; i < iNoOfPoints; i++)
				{
					FrequencyList.Items.Add(dFreq.ToString("0.000000"));
					dFreq *= dPointValue;
				}
			}
			// Counts as text are parsed as doubles here. For example, a step count of "2" gives
			// one interval.
			double dInitialPotential = Convert.ToDouble(DCProperties.Items[0].SubItems[1].Text);
			double dFinalPotential = Convert.ToDouble(DCProperties.Items[1].SubItems[1].Text);
			double dNumberOfSteps  = Convert.ToDouble(DCProperties.Items[2].SubItems[1].Text);
			// The span is the absolute difference of the two potentials. The direction is handled
			// separately below.
			double dRange = Math.Abs(Math.Max(dInitialPotential, dFinalPotential) - Math.Min(dInitialPotential, dFinalPotential));

			// The step height in mV is span / (steps - 1) × 1000. For example, 0 V to 1 V in 2
			// steps gives 1000, and in 5 steps gives 250.
			StepProperties.Items[5].SubItems[1].Text = ConvertNDStoCurrentCulture(((dRange / (dNumberOfSteps - 1)) * 1000).ToString());
			// A falling sweep prefixes a minus sign to the text, e.g. 1 V to 0 V in 2 steps gives
			// "-1000".
			if (dInitialPotential > dFinalPotential)
			{
				StepProperties.Items[5].SubItems[1].Text = "-" + StepProperties.Items[5].SubItems[1].Text;
			}
		}

		/// <summary>
		/// Returns false to reject a new value. When every check passes, MakeCalculations runs so
		/// the derived values follow the edit. Checks are chosen by matching the row label against
		/// localised strings.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, String strNewValue)
		{
			//Ptential, frequency etc. would not exceed the limits.
			try
			{
				// Any exception here, including one from text that does not parse, goes to the
				// catch block, and the method returns true.
				double dNewValue = Convert.ToDouble(strNewValue);

				//AC Properties
				//Check frequency
				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.EndFrequencyHz || 
					lviSelectedItem.Text == PowerSTAT.Languages.Strings.StartFrequencyHz)
				{
					// A frequency of zero is accepted at once, without the range checks and
					// without MakeCalculations.
					if (dNewValue == 0.0)
						return true;
					if (dNewValue > InstrumentLimts.MaxFrequency)
						return false;
					if (dNewValue < InstrumentLimts.MinFrequency)
						return false;
				}
				//Check amplitude
				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.AmplitudeMVRMS)
				{
					// Only the upper amplitude bound is checked here. CheckLimitsOnEditLeave
					// raises values below the minimum.
					if (dNewValue > InstrumentLimts.MaxACRMSVolts)
						return false;
				}

				//DC Properties
				//Check potentials
				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.InitialPotentialV ||
					lviSelectedItem.Text == PowerSTAT.Languages.Strings.FinalPotentialV)
				{										
					// The potential window depends on the row's current reference in sub-item 2,
					// the same way as in ListBoxSelChange.
					string strPotentialVersus = lviSelectedItem.SubItems[2].Text;
					double dPotentialMaxValue = strPotentialVersus == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
					double dPotentialMinValue = strPotentialVersus == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
					
					if (dNewValue > dPotentialMaxValue)
						return false;
					if (dNewValue < dPotentialMinValue)
						return false;
				}
				//Check number of steps
				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.NumberOfSteps)
				{
					// Rejects fractional values, e.g. 2.5 % 1 = 0.5. The lower bound of 2 is
					// enforced in CheckLimitsOnEditLeave.
					if ((dNewValue % 1) != 0)
						return false;
				}

				//Step Properties
				//Check Number of Points
				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.NumberOfPoints)
				{
					if ((dNewValue % 1) != 0)
						return false;
					// The number of points must be a whole number between 1 and
					// MaxNumACFreqPoints.
					if (dNewValue > InstrumentLimts.MaxNumACFreqPoints)
						return false;
					if (dNewValue < 1)
						return false;
				}
				//Check Points Per Decade
				if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.PointsPerDecade)
				{
					if ((dNewValue % 1) != 0)
						return false;
				}
				//Check Data Quality
				if (lviSelectedItem.Text ==  PowerSTAT.Languages.Strings.DataQuality)
				{
					if ((dNewValue % 1) != 0)
						return false;
					// Data quality must be a whole number from 0 to 10.
					if (dNewValue > 10)
						return false;
					if (dNewValue < 0)
						return false;
				}
				//Check Measurement Delay
				if (lviSelectedItem.Text ==  PowerSTAT.Languages.Strings.MeasurementDelayS)
				{
					if ((dNewValue % 1) != 0)
						return false;
				}

				// Reached only when no check above rejected the value.
				MakeCalculations();
			}
			catch (Exception)
			{	
			}
			// Reached both after success and after a caught exception.
			return true;
		}

		/// <summary>
		/// Runs when editing ends. It raises values below the instrument minimum instead of
		/// rejecting them. Values above the maximum are handled in CheckLimits.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, String strNewValue)
		{
			double dNewValue = Convert.ToDouble(strNewValue);

			//Starting Frequency
			if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.StartFrequencyHz && dNewValue < InstrumentLimts.MinFrequency)
			{
				// The minimum frequency is written back in the current culture's format.
				ACProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(InstrumentLimts.MinFrequency.ToString());
			}
			//Ending Frequency
			if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.EndFrequencyHz && dNewValue < InstrumentLimts.MinFrequency)
			{
				ACProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(InstrumentLimts.MinFrequency.ToString());
			}
			//Amplitude
			if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.AmplitudeMVRMS && dNewValue < InstrumentLimts.MinACRMSVolts)
			{
				dNewValue = InstrumentLimts.MinACRMSVolts;
				// The amplitude row is rewritten only when MinACRMSVolts is exactly 0.1 or 0.05.
				// Any other minimum leaves the entered text unchanged.
				if (InstrumentLimts.MinACRMSVolts == 0.1)
				{
					ACProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture("0.1");
				}
				else if (InstrumentLimts.MinACRMSVolts == 0.05)
				{
					ACProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture("0.05");
				}
			}
			//Number of Steps
			if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.NumberOfSteps && dNewValue < 2)
			{
				// Always use at least 2 steps.
				DCProperties.Items[2].SubItems[1].Text = "2";
			}
		}

		/// <summary>
		/// Fills the drop-down for the clicked cell, chosen by list name and then by row or column.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			// Both potential rows offer the same three references. The step-count row gets no
			// choices.
			if (lv.Name == "DCProperties")
			{
				switch (lvi.Index)
				{
					case 0:		//Initial Potential vs.
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						lb.Items.Add("vs Previous");
						break;
					case 1:		//Final Potential vs.
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						lb.Items.Add("vs Previous");
						break;
					default:
						break;
				}
			}
			else if (lv.Name == "InstrumentProperties")
			{
				switch (lvi.Index)
				{
					case 0:		// Current Ranges
						// Current ranges come from EISCurrentRanges, not CurrentRanges. Row 4 (LCI
						// bandwidth) has no case, so its list stays empty.
						foreach (string str in InstrumentLimts.EISCurrentRanges)
							lb.Items.Add(str);
						break;

					case 1:		// Voltage Ranges
						foreach (string str in InstrumentLimts.VoltageRanges)
							lb.Items.Add(str);
						break;

					case 2:		//Electrometer
						foreach (string str in InstrumentLimts.Electrometer)
							lb.Items.Add(str);
						break;

					case 3:		//Bandwidth Limits
						foreach (string str in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(str);
						break;
					default:
						break;
				}
			}
			else if (lv.Name == "StepProperties")
			{
				// Switches on the selected sub-item column rather than the row. Column 1 gets the
				// spacing choices.
				switch (m_iSelSubItemIndex)
				{
					case 1:		//Point spacing is on 1, all other on 0
						lb.Items.Add("Linear");
						lb.Items.Add("Logarithmic");
						break;
					default:
						break;
				}
			}
			else if (lv.Name == "CellProperties")
			{
				switch (lvi.Index)
				{
					case 0:		//Leave Cell ON
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1:		//Cell to use
						lb.Items.Add("External");
						// "Internal" is offered only when the instrument limits say an internal
						// cell is supported.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
				}

			}
		}

		/// <summary>
		/// Equals the number of steps, e.g. 5 for five potentials, even though the script itself
		/// holds at most three ACSTATC commands.
		/// </summary>
		public override int GetNumberOfInternalSegments()
		{
			int iNumberOfSteps = Convert.ToInt32(DCProperties.Items[2].SubItems[1].Text);
			return iNumberOfSteps;
		}

		public override String ActionName
		{
			get {return "Mott-Schottky";}
		}
		/// <summary>
		/// Writes this action into section "Action" + index, using the keys the constructor reads.
		/// Any rename on one side must be matched on the other.
		/// </summary>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// Selecting a section that does not exist throws. The catch then adds the section
				// and selects it.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch (Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			// The step count is saved both as the segment count and under its own key below.
			PARFile.SetKeyValue("Segments", GetNumberOfInternalSegments().ToString());
			CultureInfo tempCulture = PowerSTAT.Languages.Strings.Culture;
			// Keys are built in en-US, and non-integer numbers go through
			// ConvertNDStoEnglishCulture, so the file is the same in any UI language.
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.StartFrequencyHz, ConvertNDStoEnglishCulture(ACProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.EndFrequencyHz, ConvertNDStoEnglishCulture(ACProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.AmplitudeMVRMS, ConvertNDStoEnglishCulture(ACProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.InitialPotentialV + "," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(DCProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.InitialPotentialV + "," + PowerSTAT.Languages.Strings.Versus, DCProperties.Items[0].SubItems[2].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.FinalPotentialV + "," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(DCProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.FinalPotentialV + "," + PowerSTAT.Languages.Strings.Versus, DCProperties.Items[1].SubItems[2].Text);
			// Counts and text choices are stored as shown, without culture conversion.
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.NumberOfSteps, DCProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PointSpacing, StepProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.NumberOfPoints, StepProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PointsPerDecade, StepProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.DataQuality, StepProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.MeasurementDelayS, StepProperties.Items[4].SubItems[1].Text);
			// The step height is saved even though MakeCalculations recomputes it on load.
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.StepHeightMV, ConvertNDStoEnglishCulture(StepProperties.Items[5].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
			// This literal key matches the constructor's read.
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
			PowerSTAT.Languages.Strings.Culture = tempCulture;
		}

		/// <summary>
		/// Lists the lists in the order AC, DC, step, instrument, cell, under the action name,
		/// using the base GetCommonParameters.
		/// </summary>
		public override String GetParameters()
		{
			String strParameters = ActionName + ":\n";
			strParameters += GetCommonParameters(ACProperties);
			strParameters += GetCommonParameters(DCProperties);
			strParameters += GetCommonParameters(StepProperties);
			strParameters += GetCommonParameters(InstrumentProperties);
			strParameters += GetCommonParameters(CellProperties);
			return strParameters;
		}

		/// <summary>
		/// Rows listed here reject negative entries. Anything else returns true, so the potentials
		/// and the signed step height may be negative.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			//Frequency, amplitude etc. cannot be negative
			if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.StartFrequencyHz || 
				lviSelectedItem.Text == PowerSTAT.Languages.Strings.EndFrequencyHz ||
				lviSelectedItem.Text == PowerSTAT.Languages.Strings.AmplitudeMVRMS ||
				lviSelectedItem.Text == PowerSTAT.Languages.Strings.NumberOfPoints ||
				lviSelectedItem.Text == PowerSTAT.Languages.Strings.PointsPerDecade ||
				lviSelectedItem.Text == PowerSTAT.Languages.Strings.DataQuality )
				return false;
			if ((lviSelectedItem.Text == PowerSTAT.Languages.Strings.MeasurementDelayS || 
				lviSelectedItem.Text == PowerSTAT.Languages.Strings.NumberOfSteps))
				return false;
			return true;
		}

		/// <summary>
		/// Resets the current-range and electrometer labels to normal text, then greys and forces
		/// them when the device limits fix their values.
		/// </summary>
		public override void UpdateProperties()
		{
			// Only the row's own ForeColor is set. With UseItemStyleForSubItems false, the value
			// sub-item keeps its own colour.
			InstrumentProperties.Items[0].ForeColor = 
				System.Drawing.SystemColors.WindowText;
			InstrumentProperties.Items[2].ForeColor = 
				System.Drawing.SystemColors.WindowText;

			//Color the current range text in case it is a booster or it's fixed electrometer mode DIFF
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				// With a booster defined, the first current range and Differential mode are
				// forced, and both labels are greyed.
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
			}

			// With exactly one electrometer option, that option is forced and the row is greyed.
			if (InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
			}

			// With no voltage ranges, both the label and the value of row 1 are greyed. Otherwise
			// both are set back to normal text.
			if (InstrumentLimts.VoltageRanges == null)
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


		/// <summary>
		/// Marks which point-count row applies to the current spacing. The active row gets normal
		/// text and tag "0~1". The other is greyed and gets "0~0", the same tag as the computed
		/// step-height row.
		/// </summary>
		protected void UpdateLogLinUI()
		{
			if (StepProperties.Items[0].SubItems[1].Text == "Linear")
			{
				StepProperties.Items[1].ForeColor = SystemColors.WindowText;
				StepProperties.Items[2].ForeColor = Color.DimGray;
				// The tags are swapped on each call, so switching spacing back and forth restores
				// the earlier state.
				StepProperties.Items[1].Tag = "0~1";
				StepProperties.Items[2].Tag = "0~0";
			}
			else
			{
				StepProperties.Items[2].ForeColor = SystemColors.WindowText;
				StepProperties.Items[1].ForeColor = Color.DimGray;
				StepProperties.Items[2].Tag = "0~1";
				StepProperties.Items[1].Tag = "0~0";
			}
		}
	}
}
