/*
 * Edits the settings of a potentiostatic impedance action in five property list views, turns them
 * into a script command string, and writes them to and reads them from a PARFile2 section. The
 * constructor reads the last saved values under an en-US resource culture, so key names match what
 * SaveToFile writes, and then refreshes the dependent rows and the frequency preview. User edits
 * arrive through overridden hooks (CheckLimits, CheckLimitsOnEditLeave, ListBoxSelChange,
 * LoadListBox, CanBeNegative) that validate, clamp or grey out rows by fixed item index.
 * ActionScript builds an optional DC ramp command followed by the AC command, and records in
 * iScriptParts how many commands it produced.
 */
namespace PowerSTAT
{
using PowerSTAT.Languages;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Every row is addressed by a fixed item index and many rows are also matched by their label text.
/// Reordering the designer items in InitializeComponent or renaming a row therefore affects the
/// constructor, ActionScript, SaveToFile and each hook together.
/// </summary>
public class ActionUIEISPotentiostatic : ActionUI
{
/// <summary>
/// Rows by index: 0 current range, 1 voltage range, 2 electrometer mode, 3 bandwidth, 4 LCI
/// bandwidth, 5 high capacitance. The value sits in sub-item 1.
/// </summary>
private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Rows by index: 0 point spacing, 1 number of points, 2 points per decade, 3 data quality,
		/// 4 measurement delay, 5 scan rate. Which of rows 1 and 2 is active depends on the
		/// spacing, and row 5 is only active in Scan mode.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		/// <summary>
		/// Rows by index: 0 Step or Scan, 1 potential (initial potential in Scan mode), 2 final
		/// potential. Sub-item 1 holds the value and sub-item 2 holds the reference ("vs Ref", "vs
		/// OC" or "vs Previous").
		/// </summary>
		private System.Windows.Forms.ListView DCProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// Rows by index: 0 start frequency, 1 end frequency, 2 amplitude in mV RMS.
		/// </summary>
		private System.Windows.Forms.ListView ACProperties;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		/// <summary>
		/// Read-only preview that MakeCalculations rebuilds from the AC and scan rows. It is not
		/// added to m_capabilities, and its click handlers do nothing.
		/// </summary>
		private System.Windows.Forms.ListView FrequencyList;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		/// <summary>
		/// Rows by index: 0 leave cell on, 1 cell to use.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only as a side effect of reading ActionScript, so GetNumberOfInternalScriptParts
		/// reports the count from the last script that was built: 1 for Step and 2 for Scan.
		/// </summary>
		private int iScriptParts;

		/// <summary>
		/// The order of steps matters. Labels are localized first, saved values then overwrite the
		/// designer defaults, numeric text is converted to the UI culture, and only then are the
		/// dependent rows and the frequency preview recomputed from those values.
		/// </summary>
		public ActionUIEISPotentiostatic(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			LocalLanguageSupport();

			//Using the PARFile to set the last parameters used.
			System.Globalization.CultureInfo savedCulture = PowerSTAT.Languages.Strings.Culture;
			// PAR keys are built from Strings resources, so the resource culture is forced to
			// en-US. The same keys then result on every UI language and match those SaveToFile
			// writes under the same switch.
			PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			// Any unguarded read that throws skips every read after it, and those rows keep their
			// designer or earlier defaults. The culture is still restored below because the
			// restore sits outside this try.
			try
			{
                // This default is overwritten by the bandwidth read further down whenever that key
                // exists. It survives only if a read before it throws.
                if (m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[3].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];		
				}

			
				// The electrometer read further down also overwrites this value when the file
				// holds that key.
				if(limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Differential";  // differential electrometer is the only choice for this instrument
				}
			
				// The stored value is rewritten in the file itself before the bandwidth row is
				// read back. A saved "1MHz" therefore shows as "High Speed" for these instruments.
				if(limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");

				ACProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StartFrequencyHz);
				ACProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EndFrequencyHz);
				ACProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.AmplitudeMVRMS);
				try
				{
					DCProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.StepOrScan);
				}
				catch( Exception ) { }// user might be using an old script and this will throw an exception there, so let it slip through
				// Step-mode files store the potential under the PotentialV key and Scan-mode files
				// under InitialPotentialV, as SaveToFile does. If the first lookup throws, the
				// second key is tried, and the key that matched is used for the "Versus" lookup as
				// well.
				string strPotKeyLabel = PowerSTAT.Languages.Strings.PotentialV;
				try
				{
					DCProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(strPotKeyLabel + "," + PowerSTAT.Languages.Strings.Value);
				}
				catch( Exception )
				{
					strPotKeyLabel = PowerSTAT.Languages.Strings.InitialPotentialV;
					DCProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(strPotKeyLabel + "," + PowerSTAT.Languages.Strings.Value);
				}
				// This sets the en-US key text. UpdateStepOrScanUI, called below, replaces it with
				// the current-culture label for the mode that was loaded.
				DCProperties.Items[1].Text = strPotKeyLabel;
				try
				{
					DCProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(strPotKeyLabel + "," + PowerSTAT.Languages.Strings.Versus);
				}
				catch( Exception ) { }// user might be using an old script and this will throw an exception there, so let it slip through
				try
				{
					DCProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.FinalPotentialV + "," + PowerSTAT.Languages.Strings.Value);
				}
				catch( Exception ) { }// user might be using an old script and this will throw an exception there, so let it slip through
				try
				{
					DCProperties.Items[2].SubItems[2].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.FinalPotentialV + "," + PowerSTAT.Languages.Strings.Versus);
				}
				catch( Exception ) { }// user might be using an old script and this will throw an exception there, so let it slip through
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PointSpacing);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.NumberOfPoints);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PointsPerDecade);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.DataQuality);
				ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.MeasurementDelayS);
				try
				{
					ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ScanRateVS);
				}
				catch( Exception ) { }// user might be using an old script and this will throw an exception there, so let it slip through
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CurrentRange);
				try
				{
					// A literal key, not a resource string, so it stays identical in every
					// culture; it matches the key used in SaveToFile.
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch( Exception ) { }// user might be using an old script and this will throw an exception there, so let it slip through
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);
				}
				catch( Exception ) { }// user might be using an old script and this will throw an exception there, so let it slip through
				try
				{
					InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.HighCapacitance);
				}
				catch( Exception ) { }// user might be using an old script and this will throw an exception there, so let it slip through

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON); 
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);
			}
			catch( Exception ) { } // user might have used an older version of the program and the PARFile might not have parameters for the new version yet
			// Restored before the culture conversions and UI updates, so any label they set comes
			// from the user's culture.
			PowerSTAT.Languages.Strings.Culture = savedCulture;

			ACProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[0].SubItems[1].Text);
			ACProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[1].SubItems[1].Text);
			ACProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ACProperties.Items[2].SubItems[1].Text);
			DCProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(DCProperties.Items[1].SubItems[1].Text);
			DCProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(DCProperties.Items[2].SubItems[1].Text);
			ScanProperties.Items[5].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[5].SubItems[1].Text);

			// UpdateLogLinUI and UpdateStepOrScanUI set the tags and colours from the loaded
			// spacing and mode. MakeCalculations then fills the preview from the loaded
			// frequencies and point count.
			UpdateLogLinUI();
			UpdateStepOrScanUI();
			MakeCalculations();
			ActionId = VersaStatCommonDefinitions.ACTIONID.EISPOTENTIOSTATIC;

			// Only the five editable views are registered, in display order; FrequencyList is left
			// out.
			m_capabilities.Add(ACProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(DCProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
		}

		/// <summary>
		/// Row labels double as identifiers: CheckLimits, CanBeNegative, ListBoxSelChange and the
		/// constructor compare item text with these same Strings values. Any row that is relabeled
		/// here must keep matching those comparisons.
		/// </summary>
		private void LocalLanguageSupport()
		{
			ACProperties.Columns[0].Text = Strings.ACProperties;
			ACProperties.Columns[1].Text = Strings.Value;
			ACProperties.Items[0].Text = Strings.StartFrequencyHz;
			ACProperties.Items[1].Text = Strings.EndFrequencyHz;
			ACProperties.Items[2].Text = Strings.AmplitudeMVRMS;
			DCProperties.Columns[0].Text = Strings.DCProperties;
			DCProperties.Columns[1].Text = Strings.Value;
			DCProperties.Columns[2].Text = Strings.Versus;
			DCProperties.Items[0].Text = Strings.StepOrScan;
			DCProperties.Items[1].Text = Strings.PotentialV;
			DCProperties.Items[2].Text = Strings.FinalPotentialV;
			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.PointSpacing;
			ScanProperties.Items[1].Text = Strings.NumberOfPoints;
			ScanProperties.Items[2].Text = Strings.PointsPerDecade;
			ScanProperties.Items[3].Text = Strings.DataQuality;
			ScanProperties.Items[4].Text = Strings.MeasurementDelayS;
			ScanProperties.Items[5].Text = Strings.ScanRateVS;
			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			// Row 1 (voltage range) is deliberately not relabeled. It keeps the designer text
			// "Voltage Range", which ListBoxSelChange compares as a literal, so localizing it
			// would stop that branch from matching.
			InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = Strings.BandwidthLimit;
			InstrumentProperties.Items[4].Text = Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[5].Text = Strings.HighCapacitance;
			CellProperties.Columns[0].Text = Strings.CellProperties;
			CellProperties.Columns[1].Text = Strings.Value;
			CellProperties.Items[0].Text = Strings.LeaveCellON;
			CellProperties.Items[1].Text = Strings.CellToUse;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
            #region "Autogenerated code - not to be edited by hand (collapsed by default)"

		    System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Single Ended", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "High Capacitance"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Point Spacing"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Logarithmic", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Number of Points"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "30", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem38 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Points Per Decade"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem39 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Data Quality"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem40 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Measurement Delay (s)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem42 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Scan Rate (V/s)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ".005", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem41 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step or Scan"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem43 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Potential (V)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem44 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem45 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Start Frequency (Hz)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10000", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem46 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "End Frequency (Hz)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem47 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Amplitude (mV RMS)"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem51 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    System.Windows.Forms.ListViewItem listViewItem52 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"), new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
		    this.InstrumentProperties = new System.Windows.Forms.ListView();
		    this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
		    this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
		    this.ScanProperties = new System.Windows.Forms.ListView();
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
		    listViewItem22.Tag = "0~2";
		    listViewItem22.UseItemStyleForSubItems = false;
		    listViewItem23.Tag = "0~2";
		    listViewItem23.UseItemStyleForSubItems = false;
		    listViewItem25.Tag = "0~2";
		    listViewItem25.UseItemStyleForSubItems = false;
		    listViewItem26.Tag = "0~2";
		    listViewItem26.UseItemStyleForSubItems = false;
		    listViewItem28.Tag = "0~2";
		    listViewItem28.UseItemStyleForSubItems = false;
		    listViewItem30.Tag = "0~2";
		    listViewItem30.UseItemStyleForSubItems = false;
		    this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
		                listViewItem22,
		                listViewItem23,
		                listViewItem25,
		                listViewItem26,
		                listViewItem28,
		                listViewItem30});
		    this.InstrumentProperties.Location = new System.Drawing.Point(200, 83);
		    this.InstrumentProperties.MultiSelect = false;
		    this.InstrumentProperties.Name = "InstrumentProperties";
		    this.InstrumentProperties.Scrollable = false;
		    this.InstrumentProperties.Size = new System.Drawing.Size(196, 130);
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
		    listViewItem35.Tag = "0~2";
		    listViewItem35.UseItemStyleForSubItems = false;
		    listViewItem37.Tag = "0~1";
		    listViewItem37.UseItemStyleForSubItems = false;
		    listViewItem38.Tag = "0~1";
		    listViewItem38.UseItemStyleForSubItems = false;
		    listViewItem39.Tag = "0~1";
		    listViewItem39.UseItemStyleForSubItems = false;
		    listViewItem40.Tag = "0~1";
		    listViewItem40.UseItemStyleForSubItems = false;
		    listViewItem42.Tag = "0~1";
		    listViewItem42.UseItemStyleForSubItems = false;
		    this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
		                listViewItem35,
		                listViewItem37,
		                listViewItem38,
		                listViewItem39,
		                listViewItem40,
		                listViewItem42});
		    this.ScanProperties.Location = new System.Drawing.Point(0, 83);
		    this.ScanProperties.MultiSelect = false;
		    this.ScanProperties.Name = "ScanProperties";
		    this.ScanProperties.Scrollable = false;
		    this.ScanProperties.Size = new System.Drawing.Size(188, 196);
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
		    listViewItem41.Tag = "0~2";
		    listViewItem41.UseItemStyleForSubItems = false;
		    listViewItem43.Tag = "0~1~2";
		    listViewItem43.UseItemStyleForSubItems = false;
		    listViewItem44.Tag = "0~1~2";
		    listViewItem44.UseItemStyleForSubItems = false;
		    this.DCProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
		                listViewItem41,
		                listViewItem43,
		                listViewItem44});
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
		    listViewItem45.Tag = "0~1";
		    listViewItem45.UseItemStyleForSubItems = false;
		    listViewItem46.Tag = "0~1";
		    listViewItem46.UseItemStyleForSubItems = false;
		    listViewItem47.Tag = "0~1";
		    listViewItem47.UseItemStyleForSubItems = false;
		    this.ACProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
		                listViewItem45,
		                listViewItem46,
		                listViewItem47});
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
		    this.columnHeader4.Width = 105;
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
		    this.FrequencyList.Size = new System.Drawing.Size(127, 274);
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
		    listViewItem51.Tag = "0~2";
		    listViewItem51.UseItemStyleForSubItems = false;
		    listViewItem52.Tag = "0~2";
		    listViewItem52.UseItemStyleForSubItems = false;
		    this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
		                listViewItem51,
		                listViewItem52});
		    this.CellProperties.Location = new System.Drawing.Point(200, 217);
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
		    // ActionUIEISPotentiostatic
		    // 
		    this.Controls.Add(this.CellProperties);
		    this.Controls.Add(this.FrequencyList);
		    this.Controls.Add(this.ACProperties);
		    this.Controls.Add(this.InstrumentProperties);
		    this.Controls.Add(this.ScanProperties);
		    this.Controls.Add(this.DCProperties);
		    this.Name = "ActionUIEISPotentiostatic";
		    this.Size = new System.Drawing.Size(568, 321);
		    this.ResumeLayout(false);

            #endregion
		}

		/// <summary>
		/// MouseDown fires before Click in Windows Forms, so the pointer position is already stored
		/// in m_iX/m_iY when HandleClick runs.
		/// </summary>
		private void ACProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		/// <summary>
		/// Stores the pointer position in fields shared by all the views' MouseDown handlers; the
		/// most recent press on any view wins.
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

		#endregion

		/// <summary>
		/// Each view's height is set to the bottom of its last row plus 3 pixels. Views are then
		/// stacked with 3-pixel gaps: Instrument below DC, Cell below Instrument, and Scan below
		/// AC.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			//make listviews fit height:
			ACProperties.Size = new System.Drawing.Size(ACProperties.Width, ACProperties.Items[ACProperties.Items.Count-1].Bounds.Bottom + 3);
			// DC is sized before Instrument is moved, and Instrument before Cell, because each
			// Location uses the previous view's Bottom. For example, if the last DC row ends at
			// 60, DC becomes 63 high and Instrument starts at 66.
			DCProperties.Size = new System.Drawing.Size(DCProperties.Width, DCProperties.Items[DCProperties.Items.Count-1].Bounds.Bottom + 3);
			
			//position the Instrument List View under the DC List View
			InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X, DCProperties.Bottom + 3);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom + 3);		
			CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, InstrumentProperties.Bottom + 3);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom + 3);		

			//position the Scan List View under the AC List View
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, ACProperties.Bottom + 3);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom + 3);
		
		}
		public override int[] DefaultGraphTypeIndex()
		{
			int[] myArray = new int [2];
			myArray[0] = 8;
			myArray[1] = 12; 
			return myArray; //defaults to Nyquist Graph and bode(magn/phase)
		}
		
		/// <summary>
		/// Builds the command text directly from the row values. Potentials and the amplitude are
		/// divided by AppliedVoltageScaleFactor and multiplied by VoltagePolarityMultiplier, and
		/// decimal text is passed through ConvertNDStoEnglishCulture so the script always uses the
		/// English format.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string ScriptCmd = "", sTemp = "";
				

				// Reset on every read. The count is built up while the commands are appended, so
				// reading the script twice does not double it.
				iScriptParts = 0;
				if(DCProperties.Items[0].SubItems[1].Text == "Scan") //Ramp
				{
					iScriptParts++;
					ScriptCmd = "DCRamp_(";
					// For example, 0.5 V with a scale factor of 1 and a multiplier of -1 becomes
					// "-0.5" before the culture conversion.
					sTemp = (Convert.ToDouble(DCProperties.Items[1].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString();
					ScriptCmd += ConvertNDStoEnglishCulture(sTemp) + ",";
					ScriptCmd += DCProperties.Items[1].SubItems[2].Text + ",";
					sTemp = (Convert.ToDouble(DCProperties.Items[2].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString();
					ScriptCmd += ConvertNDStoEnglishCulture(sTemp) + ",";
					ScriptCmd += DCProperties.Items[2].SubItems[2].Text + ",";
					ScriptCmd += ConvertNDStoEnglishCulture(ScanProperties.Items[5].SubItems[1].Text) + ",";
					ScriptCmd += "0,";					//Init_E_Wait (always 0)
					ScriptCmd += "ANALOG_NODATA,";		//Record_Analog = false
					ScriptCmd += "PSTAT,";				//Mode = PSTAT
					ScriptCmd += "NONE,";				//EXT1 Param = NONE
					ScriptCmd += "<,";					//EXT1 Trigger = <
					ScriptCmd += "0,";					//EXT1 Val = 0
					ScriptCmd += "NONE,";				//EXT2 Param = NONE
					ScriptCmd += "<,";					//EXT2 Trigger = <
					ScriptCmd += "0,";					//EXT2 Val = 0
					ScriptCmd += "Auto,";				//Current Range
					ScriptCmd += "Auto,";				//Filter Lo  
					ScriptCmd += "Auto,";				//Filter Hi	
					ScriptCmd += "Auto,";				//Filter Hum
					ScriptCmd += "Auto,";				//Quies,	
					ScriptCmd += "DISABLED,";			//Electrometer Mode
					ScriptCmd += "0,";					//Stability = 0
					ScriptCmd += "NO,";//Fast Scan = NO
					ScriptCmd += CellProperties.Items[1].SubItems[1].Text + ",";//Cell to Use
					ScriptCmd += "NO,";//Staircase Mode = NO
					ScriptCmd += "Auto,";//I-Gain = Auto
					ScriptCmd += "Auto,";//E-Gain = Auto
					ScriptCmd += InstrumentProperties.Items[1].SubItems[1].Text + ",";//Voltage Range
					// No separator is appended after the closing parenthesis, so in Scan mode the
					// AC command follows immediately in the same string.
					ScriptCmd += "Fast)";	
				}

				iScriptParts ++;

				ScriptCmd += "ACSTATC(";
				// The row holds millivolts, so it is divided by 1000 first. With the default 10
				// mV, a factor of 1 and a multiplier of 1, this writes 0.01.
				sTemp = (Convert.ToDouble(ACProperties.Items[2].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString();
				ScriptCmd += ConvertNDStoEnglishCulture(sTemp) + ",";

				// In Step mode the AC bias is the single potential. In Scan mode it is the final
				// potential, the level the preceding ramp ends at.
				if(DCProperties.Items[0].SubItems[1].Text == "Step")
				{
					sTemp = (Convert.ToDouble(DCProperties.Items[1].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString();
					ScriptCmd += ConvertNDStoEnglishCulture(sTemp) + ",";
					ScriptCmd += DCProperties.Items[1].SubItems[2].Text + ",";
				}
				else
				{
					sTemp = (Convert.ToDouble(DCProperties.Items[2].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString();
					ScriptCmd += ConvertNDStoEnglishCulture(sTemp) + ",";
					ScriptCmd += DCProperties.Items[2].SubItems[2].Text + ",";
				}
				ScriptCmd += "ACIMP,";
				ScriptCmd += "PSTAT,";
				ScriptCmd += InstrumentProperties.Items[0].SubItems[1].Text + ",";
				ScriptCmd += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				ScriptCmd += CellProperties.Items[1].SubItems[1].Text + ",";
				ScriptCmd += CellProperties.Items[0].SubItems[1].Text + ",";
				// The frequencies are parsed and printed again in the current culture before
				// conversion, which normalizes their text. For example, "1e4" is written as 10000.
				ScriptCmd += ConvertNDStoEnglishCulture(Convert.ToDouble(ACProperties.Items[0].SubItems[1].Text).ToString()) + ",";
				ScriptCmd += ConvertNDStoEnglishCulture(Convert.ToDouble(ACProperties.Items[1].SubItems[1].Text).ToString()) + ",";
				
				ScriptCmd += ScanProperties.Items[0].SubItems[1].Text + ",";
				// Only one count goes into the script: number of points for Linear spacing and
				// points per decade for any other spacing, matching the row that UpdateLogLinUI
				// leaves active.
				if(ScanProperties.Items[0].SubItems[1].Text == "Linear")
				{
					ScriptCmd += ScanProperties.Items[1].SubItems[1].Text + ",";
				}
				else
				{
					ScriptCmd += ScanProperties.Items[2].SubItems[1].Text + ",";
				}
				
				// The measurement delay (row 4) is written before the data quality (row 3), which
				// is the reverse of the row order.
				ScriptCmd += ScanProperties.Items[4].SubItems[1].Text + ",";
				ScriptCmd += ScanProperties.Items[3].SubItems[1].Text + ",";
				ScriptCmd += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				ScriptCmd += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				ScriptCmd += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				ScriptCmd += InstrumentProperties.Items[5].SubItems[1].Text + ")";
        

				return ScriptCmd;
			}
		}

		/// <summary>
		/// Returns the value left by the last ActionScript read, so callers have to read
		/// ActionScript first to get the count for the current settings.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return iScriptParts;
		}

		public override bool AcqInProgress
		{
			set
			{
				// The view is enabled only when no acquisition is running and
				// Administration.CanModifyProperties() returns true; in every other case it is
				// disabled.
				if ((false == value) && Administration.CanModifyProperties()) this.Enabled = true;
				else this.Enabled = false;
			}
		}

		/// <summary>
		/// Runs when a value is chosen from a pick list. It adjusts rows that depend on the
		/// property named by strProperty, which is the row label, and lb.Text holds the new choice.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			if(strProperty == Strings.CurrentRange)
				{
					if(m_ParentDevice.BRILAVEL4000Family)
					{
						// On the BRILAVEL4000 family, high capacitance is only usable with Auto
						// current range, so any other range greys that row out.
						if(lb.Text != "Auto")	//only use if current range is auto
						{
							InstrumentProperties.Items[5].ForeColor = Color.DimGray;
							InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
						}else{
							InstrumentProperties.Items[5].ForeColor = SystemColors.WindowText;
							InstrumentProperties.Items[5].SubItems[1].ForeColor = SystemColors.WindowText;
						}
					}
				}
			else if(strProperty == Strings.HighCapacitance)
				{
					// When high capacitance is enabled, the electrometer is forced to "Single
					// Ended" and both the current range and electrometer rows are greyed.
					// Disabling it only restores their colours and leaves the electrometer value
					// as it is.
					if(lb.Text == "Disabled")
					{
						InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
						InstrumentProperties.Items[0].SubItems[1].ForeColor = SystemColors.WindowText;
						InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
						InstrumentProperties.Items[2].SubItems[1].ForeColor = SystemColors.WindowText;
					}else{
						InstrumentProperties.Items[0].ForeColor = Color.DimGray;
						InstrumentProperties.Items[0].SubItems[1].ForeColor = Color.DimGray;
						InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
						InstrumentProperties.Items[2].ForeColor = Color.DimGray;
						InstrumentProperties.Items[2].SubItems[1].ForeColor = Color.DimGray;
					}
				}else if(strProperty == "Voltage Range")
					{
						// The new range is stored before the limit properties are read, so the
						// clamping below uses the limits that apply after the change. A row "vs
						// Ref" is clamped to MaxAppliedPotential/MinAppliedPotential and any other
						// reference to the HighestRange limits; for example, with a maximum of 10
						// a value of 12 becomes "10".
						VoltageRange = lb.Text;
						//dc potential:
						double dTemp = Convert.ToDouble(DCProperties.Items[1].SubItems[1].Text);
						string strTemp = DCProperties.Items[1].SubItems[2].Text;
						double dMax = strTemp == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
						double dMin = strTemp == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
						if(dTemp > dMax)
							DCProperties.Items[1].SubItems[1].Text = dMax.ToString(System.Globalization.CultureInfo.CurrentCulture);
						if(dTemp < dMin)
							DCProperties.Items[1].SubItems[1].Text = dMin.ToString(System.Globalization.CultureInfo.CurrentCulture);
						//final DC potential:
						dTemp = Convert.ToDouble(DCProperties.Items[2].SubItems[1].Text);
						strTemp = DCProperties.Items[2].SubItems[2].Text;
						dMax = strTemp == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
						dMin = strTemp == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
						if(dTemp > dMax)
							DCProperties.Items[2].SubItems[1].Text = dMax.ToString(System.Globalization.CultureInfo.CurrentCulture);
						if(dTemp < dMin)
							DCProperties.Items[2].SubItems[1].Text = dMin.ToString(System.Globalization.CultureInfo.CurrentCulture);
					}else if((strProperty == Strings.PotentialV) || (strProperty == Strings.InitialPotentialV) || (strProperty == Strings.FinalPotentialV))
						{
							//DC Potential, Init E and Final E.
							//could be vs OC, vs. Ref or vs Prev -- Corrosion scans can use Prev
							//Use the chosen item to check the range
							string str = lb.Text;
							// The limits come from the newly chosen reference in lb.Text, not the
							// one still shown in the row, so switching from "vs OC" to "vs Ref"
							// can pull the value into the narrower range.
							double dMax = str == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
							double dMin = str == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
							ListViewItem lvi = null;
							if((strProperty == Strings.PotentialV) || (strProperty == Strings.InitialPotentialV))
								lvi = DCProperties.Items[1];
							else if(strProperty == Strings.FinalPotentialV)
								lvi = DCProperties.Items[2];
							if(lvi != null)
							{
								double dVal = Convert.ToDouble(lvi.SubItems[1].Text);
								if(dVal > dMax)
									lvi.SubItems[1].Text = dMax.ToString(System.Globalization.CultureInfo.CurrentCulture);
								if(dVal < dMin)
									lvi.SubItems[1].Text = dMin.ToString(System.Globalization.CultureInfo.CurrentCulture);							
							}
						}

		}

		protected override void ListBoxLostFocus(string strProperty, ListBox lb)
		{
			// Step or Scan changes are applied when the list loses focus rather than on each
			// selection change.
			if(strProperty == Strings.StepOrScan)
				UpdateStepOrScanUI();
		}

		/// <summary>
		/// Hides or shows the instrument and cell views together. Their values are still used by
		/// ActionScript and SaveToFile while hidden.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if(bEnable)
			{
				InstrumentProperties.Visible = true;
				CellProperties.Visible = true;
			}else{
				InstrumentProperties.Visible = false;
				CellProperties.Visible = false;
			}
		}

		/// <summary>
		/// Rebuilds FrequencyList from the start and end frequencies. Linear spacing gives evenly
		/// spaced values, and any other spacing gives a geometric series with a fixed number of
		/// points per decade; each value is shown with six decimals.
		/// </summary>
		protected override void MakeCalculations()
		{
			int i;
			UpdateLogLinUI();
			if(ScanProperties.Items[0].SubItems[1].Text == "Linear")
			{
				FrequencyList.Items.Clear();
				double dMin = Convert.ToDouble(ACProperties.Items[0].SubItems[1].Text);
				double dMax = Convert.ToDouble(ACProperties.Items[1].SubItems[1].Text);
				int iPoints = Convert.ToInt32(ScanProperties.Items[1].SubItems[1].Text);
				// For example, 10000 to 1 Hz with 30 points gives a step of (1-10000)/29 ≈
				// -344.79, producing 30 values from 10000 down to 1.
				double deltaX = (dMax-dMin)/(iPoints-1);

				/* we are displaying same scale as the script writes out */
				for(i = 0; i < iPoints; i++)
				{
					FrequencyList.Items.Add(dMin.ToString("0.000000"));
					dMin += deltaX;
				}
			}else{
				FrequencyList.Items.Clear();
				double dMin = Convert.ToDouble(ACProperties.Items[0].SubItems[1].Text); 
				double dMax = Convert.ToDouble(ACProperties.Items[1].SubItems[1].Text);
				int iPoints = Convert.ToInt32(ScanProperties.Items[2].SubItems[1].Text);
				double deltaX = 0.0;

				// The factor per point is 10^(±1/points per decade), with a negative exponent for
				// a descending sweep. For example, 10 per decade from 10000 Hz gives about 0.7943.
				if(dMin > dMax)
				{
					deltaX = Math.Pow(10, 1.0/iPoints*(-1.0));
				}else{
					deltaX = Math.Pow(10, 1.0/iPoints*(1.0));
				}
				uint iTotalPoints = 0;
				/* number of points = number of multiplications (after and before the data point) + 1 */
				/* we need these calculations to get the scale exactly symmetric between decades */
				double x = dMin;
				// The points are counted first by multiplying until the end frequency is passed.
				// The 1e-6 tolerance still counts a final value that rounding leaves just short of
				// the end; for 10000 to 1 Hz at 10 per decade this gives 4×10+1 = 41 points.
				if(dMin > dMax)
				for(x=dMin;x-dMax > -1e-6;x*=deltaX)
				{
					iTotalPoints++;
				}else
					for(x=dMin;dMax-x > -1e-6;x*=deltaX)
					{
						iTotalPoints++;
					}

				// The series is replayed from the start for the counted number of points, so the
				// list stops at the end frequency instead of overshooting it.
				for(x=dMin;iTotalPoints > 0;x*=deltaX)
				{
					iTotalPoints--;
					FrequencyList.Items.Add(x.ToString("0.000000"));
				}
			}

		}

		/// <summary>
		/// Returns false to reject a typed value that is out of range for the row identified by its
		/// label. When every check passes, the frequency preview is recomputed so it follows the
		/// new value.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				//I need to be able to read 0 in any case so keep it basic and simple...			
				double dChk = Convert.ToDouble(strNewValue);
				if(lviSelectedItem.Text == Strings.EndFrequencyHz || lviSelectedItem.Text == Strings.StartFrequencyHz)
				{
					// A frequency of 0 is accepted before the range checks. Raising values below
					// the minimum is left to CheckLimitsOnEditLeave.
					if(dChk == 0)
						return true;
					if(dChk > InstrumentLimts.MaxFrequency)
						return false;
					if(dChk < InstrumentLimts.MinFrequency)
						return false;
				}
				if(lviSelectedItem.Text == Strings.AmplitudeMVRMS)
				{
					if(dChk > InstrumentLimts.MaxACRMSVolts)
						return false;
				}
				if(lviSelectedItem.Text == Strings.PotentialV || lviSelectedItem.Text == Strings.InitialPotentialV || lviSelectedItem.Text == Strings.FinalPotentialV)
				{
					string str = lviSelectedItem.SubItems[2].Text;
					double dMax = str == "vs Ref" ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
					double dMin = str == "vs Ref" ? MinAppliedPotential : HighestRangeMinAppliedPotential;
					if(dChk > dMax || dChk < dMin)
						return false;
				}
				if(lviSelectedItem.Text == Strings.NumberOfPoints)
				{
					// A remainder of 0 requires a whole number. For example, 2.5 points gives 0.5
					// and is rejected.
					if(dChk%1 != 0)
						return false;
					if(dChk > InstrumentLimts.MaxNumACFreqPoints || dChk < 1)
						return false;
				}
				if(lviSelectedItem.Text == Strings.PointsPerDecade)
				{
					if(dChk%1 != 0)
						return false;
				}
				if(lviSelectedItem.Text == Strings.DataQuality) //as in number of conversions
				{
					if(dChk % 1 != 0)
						return false;
					// Data quality must be a whole number from 0 to 10 inclusive.
					if(dChk > 10 || dChk < 0)
						return false;
				}
				if(lviSelectedItem.Text == Strings.MeasurementDelayS)
				{
					if(dChk % 1 != 0)
						return false;
				}
				if(lviSelectedItem.Text == Strings.ScanRateVS)
				{
					if(dChk > InstrumentLimts.MaxScanRate)
						return false;
				}
				// Reached only when no check above returned false.
				MakeCalculations();
			}
			catch(Exception)
			{
			}
			return true;
		}
		/// <summary>
		/// Runs when editing ends. Values below a minimum are raised to it in the row text instead
		/// of being rejected; CheckLimits has already refused values above the maximum.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dChk = Convert.ToDouble(strNewValue);
			if(lviSelectedItem.Text == Strings.StartFrequencyHz)
			{
				if(dChk < InstrumentLimts.MinFrequency)
				{
					ACProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinFrequency.ToString(System.Globalization.CultureInfo.CurrentCulture);
				}
			}else if(lviSelectedItem.Text == Strings.EndFrequencyHz)
				{
					if(dChk < InstrumentLimts.MinFrequency)
					{
						ACProperties.Items[1].SubItems[1].Text = InstrumentLimts.MinFrequency.ToString(System.Globalization.CultureInfo.CurrentCulture);
					}
				}else if(lviSelectedItem.Text == Strings.AmplitudeMVRMS)//AC
					{
						// Only the two minima 0.1 and 0.05 are written back. They go through
						// ConvertNDStoCurrentCulture so the decimal separator matches the UI
						// culture.
						if(dChk < InstrumentLimts.MinACRMSVolts)
						{
							dChk = InstrumentLimts.MinACRMSVolts;
							/* required to send the double in the format that it expects */
							if(InstrumentLimts.MinACRMSVolts == 0.1) 
								ACProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture("0.1");
							else if(InstrumentLimts.MinACRMSVolts == 0.05)
								ACProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture("0.05");
						}
					}
		}

		/// <summary>
		/// Fills the pick list for the clicked row. The view is identified by its Name, rows by
		/// index in the DC, instrument and cell views, and by sub-item column in the scan view.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if(lv.Name == "DCProperties")
			{
				int i = lvi.Index;
				switch (i)
				{
					case 0: //Step or Scan
						lb.Items.Add("Step");
						lb.Items.Add("Scan");
						break;
					case 1: //DC Pot
					case 2: //Final DC Pot
						lb.Items.Add("vs Ref");
						lb.Items.Add("vs OC");
						lb.Items.Add("vs Previous"); //for now for corrosion scans -- for the discrete scan, this wont be supported for now
						break;
					default:
						break;
				}
			}
			else if(lv.Name == "InstrumentProperties")
			{
				int i = lvi.Index;
				switch (i)
				{
					case 0:
						foreach(string str in InstrumentLimts.EISCurrentRanges)
							lb.Items.Add(str);
						break;
					case 1:
						foreach(string str in InstrumentLimts.VoltageRanges)
							lb.Items.Add(str);
						break;
					case 2:
						foreach(string str in InstrumentLimts.Electrometer)
							lb.Items.Add(str);
						break;
					case 3:
						foreach(string str in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(str);
						break;
					case 4: //LCI
						break;
					case 5:
						lb.Items.Add("Disabled");
						lb.Items.Add("Enabled");
						break;		
					default:
						break;
				}
			}
			else if(lv.Name == "ScanProperties")
			{
				
				// Here the switch uses the selected sub-item column, not the row. Column 1 offers
				// the two spacing choices, whose exact text is compared in MakeCalculations,
				// UpdateLogLinUI and ActionScript.
				int j = m_iSelSubItemIndex;
				switch (j)
				{
					case 1: //subitem index 1 - point spacing (not in list, there are two options to choose from)
						lb.Items.Add("Linear");
						lb.Items.Add("Logarithmic");
						break;
					default:
						break;					
				}
			}
			else if(lv.Name == "CellProperties")
			{
				int i = lvi.Index;
				switch (i)
				{
					case 0: //Leave Cell On
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1: //Cell to use
						lb.Items.Add("External");
						// "Internal" is offered only when the limits report an internal cell, so
						// "External" is the only choice otherwise.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
					default:
						break;                       
				}
			}
		}

		/// <summary>
		/// One segment for the AC measurement, plus one for the DC ramp in Scan mode. This matches
		/// the count ActionScript leaves in iScriptParts, but is computed without building the
		/// script.
		/// </summary>
		public override int GetNumberOfInternalSegments()
		{
			int iSegments = 1;
			if(DCProperties.Items[0].SubItems[1].Text == "Scan")
				iSegments ++;
			return iSegments;
		}

		public override string ActionName {get {return "Potentiostatic EIS";}}

		/// <summary>
		/// Writes to the section the caller has already selected through PARFile.Tag. The "Name",
		/// "ParentNode" and "Segments" keys are literals written before the culture switch; every
		/// later key comes from Strings under en-US, so the constructor finds them.
		/// </summary>
		private void SaveToFile(PARFile2 PARFile)
		{
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			PARFile.SetKeyValue("Segments", GetNumberOfInternalSegments().ToString());
			System.Globalization.CultureInfo savedCulture = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			string sValue = ConvertNDStoEnglishCulture(ACProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.StartFrequencyHz, sValue);
			sValue = ConvertNDStoEnglishCulture(ACProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.EndFrequencyHz, sValue);
			sValue = ConvertNDStoEnglishCulture(ACProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.AmplitudeMVRMS, sValue);
			sValue = DCProperties.Items[0].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.StepOrScan, sValue);
			string strPotKeyLabel = PowerSTAT.Languages.Strings.PotentialV;
			// The key depends on the mode, InitialPotentialV for Scan and PotentialV for Step. The
			// constructor tries the Step key first and falls back to the Scan key.
			if(DCProperties.Items[0].SubItems[1].Text == "Scan")
				strPotKeyLabel = PowerSTAT.Languages.Strings.InitialPotentialV;
			sValue = ConvertNDStoEnglishCulture(DCProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(strPotKeyLabel + "," + PowerSTAT.Languages.Strings.Value, sValue);
			sValue = DCProperties.Items[1].SubItems[2].Text;
			PARFile.SetKeyValue(strPotKeyLabel + "," + PowerSTAT.Languages.Strings.Versus, sValue);
			sValue = ConvertNDStoEnglishCulture(DCProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.FinalPotentialV + "," + PowerSTAT.Languages.Strings.Value, sValue);
			sValue = DCProperties.Items[2].SubItems[2].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.FinalPotentialV + "," + PowerSTAT.Languages.Strings.Versus, sValue);
			sValue = ScanProperties.Items[0].SubItems[1].Text;	//Point Spacing
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PointSpacing, sValue);
			// The count, delay and choice rows are stored as shown, without culture conversion.
			// Only rows that can hold a decimal fraction go through ConvertNDStoEnglishCulture.
			sValue = ScanProperties.Items[1].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.NumberOfPoints, sValue);
			sValue = ScanProperties.Items[2].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PointsPerDecade, sValue);
			sValue = ScanProperties.Items[3].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.DataQuality, sValue);
			sValue = ScanProperties.Items[4].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.MeasurementDelayS, sValue);
			sValue = ConvertNDStoEnglishCulture(ScanProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ScanRateVS, sValue);
			sValue = InstrumentProperties.Items[0].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CurrentRange, sValue);
			sValue = InstrumentProperties.Items[1].SubItems[1].Text;
			PARFile.SetKeyValue("VoltageRange", sValue);
			sValue = InstrumentProperties.Items[2].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode, sValue);
			sValue = InstrumentProperties.Items[3].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, sValue);
			sValue = InstrumentProperties.Items[4].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit, sValue);
			sValue = InstrumentProperties.Items[5].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.HighCapacitance, sValue);
			sValue = CellProperties.Items[0].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON, sValue);
			sValue = CellProperties.Items[1].SubItems[1].Text;
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CellToUse, sValue);							
			PowerSTAT.Languages.Strings.Culture = savedCulture;
		}

		/// <summary>
		/// If selecting the section throws, the section is added and selected again before the
		/// values are written.
		/// </summary>
		public override void SaveToFile(string tag, PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag = tag;
			}
			catch(Exception)
			{
				PARFile.Add(tag);
				PARFile.Tag = tag;
			}
			
			SaveToFile(PARFile);
		}

		/// <summary>
		/// Uses the section name "Action" followed by the index, for example "Action3" for index 3,
		/// and adds the section if selecting it throws.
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
		
			SaveToFile(PARFile);
		}

		/// <summary>
		/// Concatenates the action name with each view's GetCommonParameters text in display order:
		/// AC, DC, scan, instrument, cell.
		/// </summary>
		public override string GetParameters()
		{
			string strTemp = ActionName + ":" + "\n";
			strTemp += GetCommonParameters(ACProperties);
			strTemp += GetCommonParameters(DCProperties);
			strTemp += GetCommonParameters(ScanProperties);
			strTemp += GetCommonParameters(InstrumentProperties);
			strTemp += GetCommonParameters(CellProperties);
			return strTemp;		
		}

		/// <summary>
		/// Frequencies, amplitude, point counts, quality, delay and scan rate must be non-negative.
		/// Potentials and any other row may be negative.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if(lviSelectedItem.Text == Strings.StartFrequencyHz || lviSelectedItem.Text == Strings.EndFrequencyHz 
				|| lviSelectedItem.Text == Strings.AmplitudeMVRMS || lviSelectedItem.Text == Strings.NumberOfPoints
				|| lviSelectedItem.Text == Strings.PointsPerDecade || lviSelectedItem.Text == Strings.DataQuality
				|| lviSelectedItem.Text == Strings.MeasurementDelayS || lviSelectedItem.Text == Strings.ScanRateVS)
			{
				return false;
			}
			return true;		
		}

		/// <summary>
		/// Recomputes which instrument rows are usable. The steps run in order and later ones
		/// override earlier ones: high capacitance and current range rules first, then a defined
		/// booster, a single electrometer choice and a missing voltage-range list.
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;

			// For this instrument family, high capacitance needs the "Auto" current range: any
			// other range forces it to "Disabled" and greys it. With "Auto", enabling it forces
			// "Single Ended" and greys the range and electrometer rows, as ListBoxSelChange does.
			if(m_ParentDevice.BRILAVEL4000Family)
			{
				if(InstrumentProperties.Items[0].SubItems[1].Text != "Auto")
				{
					InstrumentProperties.Items[5].SubItems[1].Text = "Disabled";
					InstrumentProperties.Items[5].ForeColor = Color.DimGray;
					InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
					InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
					InstrumentProperties.Items[0].SubItems[1].ForeColor = SystemColors.WindowText;
					InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
					InstrumentProperties.Items[2].SubItems[1].ForeColor = SystemColors.WindowText;
				}
				else
				{
					InstrumentProperties.Items[5].ForeColor = SystemColors.WindowText;
					InstrumentProperties.Items[5].SubItems[1].ForeColor = SystemColors.WindowText;
					if(InstrumentProperties.Items[5].SubItems[1].Text == "Enabled")
					{
						InstrumentProperties.Items[0].ForeColor = Color.DimGray;
						InstrumentProperties.Items[0].SubItems[1].ForeColor = Color.DimGray;
						InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
						InstrumentProperties.Items[2].ForeColor = Color.DimGray;
						InstrumentProperties.Items[2].SubItems[1].ForeColor = Color.DimGray;
					}else
					{
						InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
						InstrumentProperties.Items[0].SubItems[1].ForeColor = SystemColors.WindowText;
						InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
						InstrumentProperties.Items[2].SubItems[1].ForeColor = SystemColors.WindowText;
					}
				}
			}
			else
			{
				// Other devices always get high capacitance forced to "Disabled" and greyed.
				InstrumentProperties.Items[5].SubItems[1].Text = "Disabled";
				InstrumentProperties.Items[5].ForeColor = Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[0].SubItems[1].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[2].SubItems[1].ForeColor = SystemColors.WindowText;
			}

			// With booster information present, the current range is fixed to the first entry of
			// CurrentRanges and the electrometer to "Differential", both greyed. This overrides
			// the "Single Ended" value set above.
			if(m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0]; //different currrent ranges are not supported for the B&R
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}	

			// A single electrometer choice is forced into the row and greyed, even over the
			// booster setting.
			if(InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0]; 
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			// The voltage-range row is greyed when the limits provide no range list, and shown
			// normally otherwise.
			if(InstrumentLimts.VoltageRanges == null)
			{
				InstrumentProperties.Items[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = Color.DimGray;
			}else{
				InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = SystemColors.WindowText;
			}
	
		}

		/// <summary>
		/// Greys the count row that the current spacing does not use and swaps the two rows' Tag
		/// strings. Under Linear, number of points gets "0~1" and points per decade "0~0"; any
		/// other spacing reverses them.
		/// </summary>
		protected void UpdateLogLinUI()
		{
			if(ScanProperties.Items[0].SubItems[1].Text == "Linear")
			{
				ScanProperties.Items[1].ForeColor = SystemColors.WindowText;
				ScanProperties.Items[2].ForeColor = Color.DimGray;
				ScanProperties.Items[1].Tag = "0~1";
				ScanProperties.Items[2].Tag = "0~0";
			}else{
				ScanProperties.Items[2].ForeColor = SystemColors.WindowText;
				ScanProperties.Items[1].ForeColor = Color.DimGray;
				ScanProperties.Items[2].Tag = "0~1";
				ScanProperties.Items[1].Tag = "0~0";
			}		
		}

		/// <summary>
		/// Switches the DC rows between Step and Scan. The potential label changes to match the
		/// mode, and the final potential and scan rate rows are hidden in Step mode and shown in
		/// Scan mode.
		/// </summary>
		protected void UpdateStepOrScanUI()
		{
			
			/* if Step */
			if(DCProperties.Items[0].SubItems[1].Text == "Step")
			{
				DCProperties.Items[1].Text = PowerSTAT.Languages.Strings.PotentialV;
				DCProperties.Items[2].Tag = "0~0~0";
				// In Step mode the rows are hidden by setting the foreground and background to the
				// label cell's background colour, so the text becomes invisible while the stored
				// values stay in place for SaveToFile.
				DCProperties.Items[2].SubItems[0].ForeColor = DCProperties.Items[2].SubItems[0].BackColor; 
				DCProperties.Items[2].SubItems[1].BackColor = DCProperties.Items[2].SubItems[0].BackColor; 
				DCProperties.Items[2].SubItems[1].ForeColor = DCProperties.Items[2].SubItems[0].BackColor; 
				DCProperties.Items[2].SubItems[2].BackColor = DCProperties.Items[2].SubItems[0].BackColor; 
				DCProperties.Items[2].SubItems[2].ForeColor = DCProperties.Items[2].SubItems[0].BackColor; 
				ScanProperties.Items[5].Tag = "0~0";
				ScanProperties.Items[5].SubItems[0].ForeColor = ScanProperties.Items[5].SubItems[0].BackColor; 				
				ScanProperties.Items[5].SubItems[1].BackColor = ScanProperties.Items[5].SubItems[0].BackColor; 				
				ScanProperties.Items[5].SubItems[1].ForeColor = ScanProperties.Items[5].SubItems[0].BackColor; 				

			}else /* else Scan */
			{
				// In Scan mode the colours are copied from neighbouring visible rows (DC row 1 and
				// scan row 4) instead of fixed colours, so the restored rows look like the rows
				// next to them.
				DCProperties.Items[1].Text = PowerSTAT.Languages.Strings.InitialPotentialV;
				DCProperties.Items[2].Tag = "0~1~2";
				DCProperties.Items[2].SubItems[0].ForeColor = DCProperties.Items[1].SubItems[0].ForeColor; 
				DCProperties.Items[2].SubItems[1].BackColor = DCProperties.Items[1].SubItems[1].BackColor; 
				DCProperties.Items[2].SubItems[1].ForeColor = DCProperties.Items[1].SubItems[1].ForeColor; 
				DCProperties.Items[2].SubItems[2].BackColor = DCProperties.Items[1].SubItems[2].BackColor; 
				DCProperties.Items[2].SubItems[2].ForeColor = DCProperties.Items[1].SubItems[2].ForeColor; 
				ScanProperties.Items[5].Tag = "0~1";
				ScanProperties.Items[5].SubItems[0].ForeColor = ScanProperties.Items[4].SubItems[0].ForeColor; 				
				ScanProperties.Items[5].SubItems[1].BackColor = ScanProperties.Items[4].SubItems[1].BackColor; 				
				ScanProperties.Items[5].SubItems[1].ForeColor = ScanProperties.Items[4].SubItems[1].ForeColor; 				
			}
			
		}

	}
}
