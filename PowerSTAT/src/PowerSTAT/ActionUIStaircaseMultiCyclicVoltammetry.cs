/*
 * Edits, stores and scripts one staircase cyclic voltammetry action with several cycles. Every
 * setting lives only as text in six list views: endpoints, scan, cell, instrument, limits and the
 * PFIR list. The constructor fills the lists from a PARFile2 section, and SaveToFile writes the
 * same keys back. ActionScript turns the current texts into a chain of DCRamp_, DCStatc, LoopBak
 * or DC_CV__ commands. Edits come in through the ActionUI hooks CheckLimits,
 * CheckLimitsOnEditLeave, LoadListBox and ListBoxSelChange; CheckLimits and ListBoxSelChange end
 * in MakeAnyCalculations, which rewrites the derived scan rows and the point and time totals.
 * Numbers are shown in the current culture and changed to English form whenever they go to the
 * file or the script.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using VersaStatLimits;
using PowerSTAT.Languages;
using VersaStatComm;


namespace PowerSTAT
{
	/// <summary>
	/// Members used here but not declared in this class, such as HandleClick, m_iX, m_iY,
	/// m_iSelSubItemIndex, InstrumentLimts, m_ParentDevice and the culture conversion helpers, are
	/// inherited from ActionUI. This class feeds them through its overrides. There is no separate
	/// settings model, so every calculation parses the list cells again.
	/// </summary>
	public class ActionUIStaircaseMultiCyclicVoltammetry : ActionUI
	{
		#region Private Members 
		
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		/// <summary>
		/// InitializeComponent never assigns this container, so the null check in Dispose is what
		/// keeps that call from running on null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion Private Members
	

		#region Controls / Winforms Designer Code
		/// <summary>
		/// Holds four rows: the first endpoint (or Not Used), vertex 1, vertex 2 and the last
		/// endpoint (or Not Used). Its columns are label, value, versus, vertex hold and acquire at
		/// hold. The first and last rows keep empty text in the last two columns.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		/// <summary>
		/// Holds two limit rows, each with a limit type, a direction and a value; ActionScript
		/// copies both rows into every ramp, hold and DC_CV__ segment.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		/// <summary>
		/// Holds ten instrument rows. The ranges, filters, bandwidths and iR compensation rows are
		/// copied as plain text into each script segment.
		/// </summary>
		private System.Windows.Forms.ListView InstrumentProperties;
		/// <summary>
		/// The first three rows (step height, step time, cycles) are edited by the user. Scan rate,
		/// points per cycle, total points and duration are grey rows that MakeAnyCalculations
		/// overwrites.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		/// <summary>
		/// User-defined ohms and Use Previous. The list starts hidden and is shown only while the
		/// iR compensation row reads Enabled, though its values are saved and scripted either way.
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		/// <summary>
		/// Leave Cell ON and Cell to Use rows. Leave Cell ON reaches the script only on the last
		/// segment.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ColumnHeader columnHeader15;

		/// <summary>
		/// Number of segments written by the most recent ActionScript read, LoopBak included.
		/// GetNumberOfInternalScriptParts returns it unchanged.
		/// </summary>
		private int iScriptParts;
		#endregion
		/// <summary>
		/// Builds the controls and relabels them, then copies each setting from PARFile into the
		/// matching cell. The reads run with Strings.Culture forced to en-US so that keys built
		/// from Strings members match the English keys SaveToFile writes. A read that throws
		/// outside its own small try ends all later reads in the block, and those cells keep their
		/// InitializeComponent defaults.
		/// </summary>
		public ActionUIStaircaseMultiCyclicVoltammetry(Device _Device, Limits limits, string strParentNode, PARFile2 PARFile)
			: base(_Device, limits, strParentNode, PARFile)
		{
			// Must run first, because every later line indexes rows and columns that
			// InitializeComponent creates.
			InitializeComponent();

			// Relabels headers and fixed rows in the user's language before the culture is
			// switched to en-US for the key lookups below.
			LocalLanguageSupport();

			// Keys are joined from Strings members, such as a vertex label plus "," plus Value.
			// While this culture is active those members give the English text stored in the file.
			CultureInfo OldCulture = Strings.Culture;
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// One catch covers every read below. An exception skips the remaining reads silently,
			// and the culture is still restored after the block because the catch swallows
			// everything.
			try
			{
				// On this device the filter and bandwidth rows first get the device defaults. The
				// file's filter reads further down are skipped for it, as it offers only its default
				// filter; the bandwidth value read from the file replaces its default.
				if (m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];    
				}

				// This is only a fallback. The electrometer read from the file further down
				// replaces it whenever that key exists.
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text = "Single Ended";
				}

				// The stored value is rewritten before the bandwidth row is read, so a file
				// holding 1MHz shows High Speed on these devices. The change is made in the
				// PARFile object through SetKeyValue.
				if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
				{
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
				}
				
				//some PSI macro does not save 'Not Used' but 'Initial Potential', check the value of the index 0 and update accrodingly
				try 
				{
					// The first row is filled from whichever key set reads without throwing. If
					// the Initial Potential keys exist, the row takes their value, their versus
					// and that label.
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[1].Text = PARFile.GetKeyValue("Initial Potential (V)," + Strings.Value);
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[2].Text = PARFile.GetKeyValue("Initial Potential (V)," + Strings.Versus);
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Text = "Initial Potential (V)";
				} 
				catch(Exception)
				{
				}
				try 
				{
					// Runs after the Initial Potential attempt, so when both key sets exist the
					// Not Used1 values and label win. A row labelled Not Used is left out of
					// ActionScript's opening ramp and out of the endpoint point counts.
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[1].Text = PARFile.GetKeyValue("Not Used1," + Strings.Value);
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[2].Text = PARFile.GetKeyValue("Not Used1," + Strings.Versus);
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Text = "Not Used";

				} 
				catch(Exception)
				{
				}
				
				
				// The vertex rows have no try of their own. A missing key here jumps to the outer
				// catch and skips every read below, including the scan and instrument rows.
				EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[1].Text = PARFile.GetKeyValue(Strings.Vertex1PotentialV + "," + Strings.Value);
				EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[2].Text = PARFile.GetKeyValue(Strings.Vertex1PotentialV + "," + Strings.Versus);
				EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[3].Text = PARFile.GetKeyValue(Strings.Vertex1PotentialV + "," + Strings.VertexHold);
				EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[4].Text = PARFile.GetKeyValue(Strings.Vertex1PotentialV + "," + Strings.AcquireAtHold);
				EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[1].Text = PARFile.GetKeyValue(Strings.Vertex2PotentialV + "," + Strings.Value);
				EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[2].Text = PARFile.GetKeyValue(Strings.Vertex2PotentialV + "," + Strings.Versus);
				EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[3].Text = PARFile.GetKeyValue(Strings.Vertex2PotentialV + "," + Strings.VertexHold);
				EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[4].Text = PARFile.GetKeyValue(Strings.Vertex2PotentialV + "," + Strings.AcquireAtHold);
				
				//some PSI macro does not save 'Not Used' but 'Final Potential', check the value of the index 3 and update accrodingly
				try 
				{
					// Same two-step fill as the first row, applied to the last row: Final
					// Potential keys first, then Not Used2, with the later attempt winning when
					// both read.
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[1].Text = PARFile.GetKeyValue("Final Potential (V)," + Strings.Value);
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[2].Text = PARFile.GetKeyValue("Final Potential (V)," + Strings.Versus);
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text = "Final Potential (V)";
				} 
				catch(Exception)
				{
				}
				try 
				{
					// With the Not Used label in place, ActionScript writes no final ramp and
					// SaveToFile stores this row under Not Used2 again.
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[1].Text = PARFile.GetKeyValue("Not Used2," + Strings.Value);
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[2].Text = PARFile.GetKeyValue("Not Used2," + Strings.Versus);
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text = "Not Used";
				} 
				catch(Exception)
				{
				}

				// All six scan values are read, but scan rate, points per cycle and total points
				// are overwritten by MakeAnyCalculations at the end of the constructor. Only step
				// height, step time and cycles keep the stored text.
				ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepHeightMV);
				ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepTimeS);
				ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Cycles].SubItems[1].Text = PARFile.GetKeyValue(Strings.Cycles);
				ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ScanRateMVS].SubItems[1].Text = PARFile.GetKeyValue(Strings.ScanRateMVS);
				ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.PointsPerCycle].SubItems[1].Text = PARFile.GetKeyValue(Strings.PointsPerCycle);
				ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.TotalPoints].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);

				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);

                try
                {
                    // Uses the literal key VoltageRange, the same key SaveToFile writes. Its own
                    // try lets a file without that key keep the default +/-6V and carry on with
                    // the next reads.
                    InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception)
                {
                }

				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
				// Runs after the BRILAVEL4000 default above and replaces it whenever the key
				// exists.
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
				if (!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);

                try
                {
                    InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch (Exception)
                {}

				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
				}
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
				// The stored value is provisional. The current-range check after this block forces
				// Disabled when the range is Auto or the device is PMC200.
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);

				CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LeaveCellON].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

				// PFIR values are loaded even while the list is hidden, so they survive a later
				// switch of iR compensation to Enabled.
				PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text = PARFile.GetKeyValue(Strings.UserDefinedOhms);
				PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[1].Text = PARFile.GetKeyValue(Strings.UsePrevious);
				
				// ActionUI's helper fills the Limits list. It runs before the LCI bandwidth read,
				// so if it throws, that read is skipped too.
				LoadCommonLimits(Limits, PARFile);

				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
			
			}
			catch (System.Exception)
			{
			}

			// Put back before the display work below, so later Strings lookups use the user's
			// language again.
			Strings.Culture = OldCulture;

			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[3].Text);
			EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
			EndPointProperties.Items[2].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[3].Text);
			EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[1].Text);
			// Scan rows 0 to 3 are step height, step time, cycles and scan rate, in the order
			// InitializeComponent adds them. The point counts are integers and need no conversion.
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
			ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);

			// Ohms value is converted like the endpoint values. Use Previous is Yes or No text and
			// needs no conversion.
			PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text);
			
			// PFIR starts hidden and is shown only when the stored iR compensation reads Enabled.
			// The next check can hide it again.
			if (InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text == "Enabled")
				PFIR.Visible = true;
			
			// Auto current range, or any PMC200 device, turns the iR row grey, sets its value to
			// Disabled and hides PFIR, overriding the line above. Example: a file with Enabled and
			// current range Auto ends with Disabled and no PFIR.
			if(InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text == "Auto" || m_ParentDevice.PMC200)
			{
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].ForeColor = Color.DimGray;
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else
			{
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].ForeColor = SystemColors.WindowText;
			}

			// Greys the E2 filter row on devices without 6-wire measurement. Its value is still
			// loaded, saved and written into every script segment.
			if (!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].ForeColor = Color.DimGray;
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].ForeColor = Color.DimGray;
			}
            
			ActionId = VersaStatCommonDefinitions.ACTIONID.STAIRCASEMULTICYCLICVOLTAMMETRY;
			
			// All six lists go into m_capabilities, PFIR included even while it is hidden.
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(Limits);
			m_capabilities.Add(PFIR);

			// Runs last, so the derived scan rows, TimePerPoint and TotalPoints reflect the loaded
			// values, and the points-and-time event is raised once during construction.
			MakeAnyCalculations();
		}

		
		#region Local Language Support 
		
		/// <summary>
		/// Translate any strings in the UI 
		/// </summary>
		private void LocalLanguageSupport()
		{
			// Only headers and fixed row labels are relabelled. The first and last endpoint labels
			// and the Voltage Range row keep their English text from InitializeComponent, which
			// lets the rest of the class compare them with the literals Not Used, Initial
			// Potential (V), Final Potential (V) and Voltage Range.
			EndPointProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EndpointProperties].Text = Strings.EndpointProperties;
			EndPointProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = Strings.Value;
			EndPointProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text = Strings.Versus;
			EndPointProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexHold].Text = Strings.VertexHold;
			EndPointProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text = Strings.AcquireAtHold;
			// Vertex labels are translated, so code that identifies vertex rows by label compares
			// against Strings.Vertex1PotentialV and Strings.Vertex2PotentialV rather than
			// literals.
			EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].Text = Strings.Vertex1PotentialV;
			EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].Text = Strings.Vertex2PotentialV;
			
			ScanProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ScanProperties].Text = Strings.ScanProperties;
			ScanProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = Strings.Value;
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].Text = Strings.StepHeightMV;
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].Text = Strings.StepTimeS;
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Cycles].Text = Strings.Cycles;
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ScanRateMVS].Text = Strings.ScanRateMVS;
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.PointsPerCycle].Text = Strings.PointsPerCycle;
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.TotalPoints].Text = Strings.TotalPoints;
			// Duration is relabelled here, but its value is never read from the file;
			// MakeAnyCalculations fills it.
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.DurationS].Text = Strings.DurationS;

			InstrumentProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InstrumentProperties].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = Strings.Value;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].Text = Strings.CurrentRange;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].Text = Strings.AcquisitionMode;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].Text = Strings.ElectrometerMode;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].Text = Strings.EFilter;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].Text= Strings.E2Filter;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].Text = Strings.IFilter;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].Text = Strings.BandwidthLimit;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].Text = Strings.LCIBandwidthLimit;    
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].Text = Strings.IRCompensation;
			
			CellProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellProperties].Text = Strings.CellProperties;
			CellProperties.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = Strings.Value;
			CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LeaveCellON].Text = Strings.LeaveCellON;
			CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].Text = Strings.CellToUse;

			PFIR.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Compensation].Text = Strings.Compensation;
			PFIR.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = Strings.Value;
			PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].Text = Strings.UserDefinedOhms;
			PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].Text = Strings.UsePrevious;
			
			Limits.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Limits].Text = Strings.Limits;
			Limits.Columns[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Direction].Text = Strings.Direction;
			// The Value column of Limits is addressed by the number 2 because no named index is
			// used for it here.
			Limits.Columns[2].Text = Strings.Value;
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The null check matters because InitializeComponent here never creates components.
			// The child lists are in Controls and are handed to the base disposal.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates the six lists with their default rows and adds each list to Controls; PFIR
		/// starts hidden. The order rows are added here fixes the positions other methods index,
		/// both by number (EndPointProperties rows 0 to 3, ScanProperties rows 0 to 3) and by named
		/// constants. Each item's Tag holds one '~'-separated code per column, for example five
		/// codes for the five endpoint columns. Every row built with per-cell styles sets
		/// UseItemStyleForSubItems to false so those cell colours and fonts show.
		/// </summary>
		private void InitializeComponent() {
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
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Time (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cycles"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new string[] {
            "Scan Rate (mV/s)",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new string[] {
            "Points Per Cycle",
            "400"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "4101"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new string[] {
            "Duration (s)",
            "4101"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Not Used", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Vertex 1 Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Vertex 2 Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Not Used", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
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
            this.Limits.Location = new System.Drawing.Point(200, 161);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(177, 70);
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
            this.columnHeader10.Width = 65;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 56;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 53;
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
            listViewItem12.Tag = "0~2";
            listViewItem12.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12});
            this.InstrumentProperties.Location = new System.Drawing.Point(383, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(185, 198);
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
            this.columnHeader8.Width = 111;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Value";
            this.columnHeader9.Width = 75;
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
            listViewItem14.Tag = "0~1";
            listViewItem14.UseItemStyleForSubItems = false;
            listViewItem15.Tag = "0~1";
            listViewItem15.UseItemStyleForSubItems = false;
            listViewItem16.Tag = "0~0";
            listViewItem17.Tag = "0~0";
            listViewItem18.Tag = "0~0";
            listViewItem19.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18,
            listViewItem19});
            this.ScanProperties.Location = new System.Drawing.Point(0, 96);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 150);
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
            this.columnHeader6.Width = 107;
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
            listViewItem20.Tag = "2~1~2~0~0";
            listViewItem20.UseItemStyleForSubItems = false;
            listViewItem21.Tag = "0~1~2~1~2";
            listViewItem21.UseItemStyleForSubItems = false;
            listViewItem22.Tag = "0~1~2~1~2";
            listViewItem22.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "2~1~2~0~0";
            listViewItem23.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem20,
            listViewItem21,
            listViewItem22,
            listViewItem23});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(377, 95);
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
            this.columnHeader1.Width = 112;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 56;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 51;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Vertex Hold";
            this.columnHeader4.Width = 68;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Acquire at Hold";
            this.columnHeader5.Width = 86;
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
            listViewItem24.Tag = "0~1";
            listViewItem24.UseItemStyleForSubItems = false;
            listViewItem25.Tag = "0~2";
            listViewItem25.UseItemStyleForSubItems = false;
            this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem24,
            listViewItem25});
            this.PFIR.Location = new System.Drawing.Point(383, 199);
            this.PFIR.MultiSelect = false;
            this.PFIR.Name = "PFIR";
            this.PFIR.Scrollable = false;
            this.PFIR.Size = new System.Drawing.Size(185, 63);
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
            this.columnHeader13.Width = 119;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Value";
            this.columnHeader15.Width = 62;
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
            listViewItem26.Tag = "0~2";
            listViewItem26.UseItemStyleForSubItems = false;
            listViewItem27.Tag = "0~2";
            listViewItem27.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem26,
            listViewItem27});
            this.CellProperties.Location = new System.Drawing.Point(200, 96);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(177, 63);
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
            this.columnHeader16.Width = 75;
            // 
            // ActionUIStaircaseMultiCyclicVoltammetry
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.PFIR);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUIStaircaseMultiCyclicVoltammetry";
            this.ResumeLayout(false);

		}

		#region Event Handelers
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			// Each list's Click goes to HandleClick. WinForms raises MouseDown before Click, so
			// the position stored by the matching MouseDown handler belongs to this same click.
			HandleClick(sender, e);
		}
		private void EndPointProperties_MouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			//Determine SubItem Bounds
			m_iX = e.X;
			// m_iX and m_iY are shared by all six lists. Each list records its own press here, or
			// HandleClick would get whatever position the last pressed list stored.
			m_iY = e.Y;
		}
		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			// Same path as the endpoint list. The empty SelectedIndexChanged handler wired to this
			// list takes no part in editing.
			HandleClick(sender, e);
		}
		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			// Same capture as the other MouseDown handlers. Without it, m_iX and m_iY would keep
			// the position recorded by some other list.
			m_iY = e.Y;
		}
		private void ScanProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
		private void ScanProperties_MouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			//Determine SubItem Bounds
			m_iX = e.X;
			m_iY = e.Y;
		}
		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			// Instrument rows are edited through the same HandleClick path. The drop-down choices
			// come from LoadListBox and the reaction to a choice from ListBoxSelChange.
			HandleClick(sender, e);
		}
		private void InstrumentProperties_MouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			//Determine SubItem Bounds
			m_iX = e.X;
			m_iY = e.Y;
		}
		private void Limits_Click(object sender, System.EventArgs e)
		{
			// Limits edits go through the same HandleClick path. Its drop-down choices come from
			// the Limits branch of LoadListBox.
			HandleClick(sender, e);
		}
		private void Limits_MouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			//Determine SubItem Bounds
			m_iX = e.X;
			m_iY = e.Y;
		}
		private void PFIR_Click(object sender, System.EventArgs e)
		{
			// PFIR can only be clicked while it is visible, which depends on iR compensation
			// reading Enabled and on the advanced view.
			HandleClick(sender, e);
		}		

		private void PFIR_MouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			//Determine SubItem Bounds
			m_iX = e.X;
			m_iY = e.Y;
		}
		#endregion

		/// <summary>
		/// Shrinks each list to fit its rows and restacks the lists: Scan and Cell below EndPoint,
		/// Limits below Cell, PFIR below Instrument, each with a 2-pixel gap. Heights come from the
		/// last item's Bounds.Bottom plus 2. Every list must therefore keep at least one row; each
		/// is created with two or more.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			// EndPoint is resized first because Scan and Cell take their top from its new bottom.
			// Cell must likewise be placed before Limits, which sits under it.
			EndPointProperties.Size = new System.Drawing.Size(
				EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom + 2);

			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 2);
			ScanProperties.Size = new System.Drawing.Size(
				ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom + 2);

			CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, EndPointProperties.Bottom + 2);
			CellProperties.Size = new System.Drawing.Size(
				CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom + 2);

			Limits.Location = new System.Drawing.Point(Limits.Location.X, CellProperties.Bottom + 2);
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom + 2);
			
			// Instrument is resized before PFIR is moved, since PFIR's top is taken from
			// Instrument's new bottom.
			InstrumentProperties.Size = new System.Drawing.Size(
				InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom + 2);

			PFIR.Location = new System.Drawing.Point(PFIR.Location.X, InstrumentProperties.Bottom + 2);
			PFIR.Size = new System.Drawing.Size(PFIR.Width, PFIR.Items[PFIR.Items.Count-1].Bounds.Bottom + 2);
		}

		public override int[] DefaultGraphTypeIndex()
		{
			// One entry only: the CA graph index from VersaStatCommonDefinitions.
			return new int[] {(int)VersaStatCommonDefinitions.GRAPHINDEX.CA};
		}

		#region Properties
	
		/// <summary>
		/// Rebuilds the whole script on every read and resets iScriptParts, so
		/// GetNumberOfInternalScriptParts is only current after this getter has run. The order is
		/// an optional ramp from the first endpoint to vertex 1, then a middle part, then an
		/// optional ramp from vertex 1 to the final endpoint. The middle part is a group of ramps
		/// and holds closed by LoopBak when either vertex hold is not the text 0, and a single
		/// DC_CV__ otherwise. Every potential is divided by AppliedVoltageScaleFactor and
		/// multiplied by VoltagePolarityMultiplier.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				// Counts only the segments inside the repeated group. It becomes LoopBak's first
				// argument.
				int iLoopCount = 0;
				string strReturn = "";

				iScriptParts = 0;
				// Compares against the English literal. The first row's label is never translated,
				// so this test holds exactly when that row is switched to Not Used.
				if (EndPointProperties.Items[0].Text != "Not Used")
				{
					strReturn += "DCRamp_(";
					iScriptParts++;
				
					// Start is the first endpoint (row 0), end is vertex 1 (row 1). Example: with
					// scale factor 1 and polarity -1, an entry of 0.5 V is written as -0.5.
					strReturn += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[0].SubItems[2].Text + ",";
					strReturn += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[1].SubItems[2].Text + ",";
					// Step height goes from mV to V and is scaled like the potentials. With scale
					// factor 1 and polarity 1, 10 mV gives 0.01.
					strReturn += ConvertNDStoEnglishCulture((((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text) + ",";
					
					// Auto is sent as AVERAGE. Every other acquisition choice, such as 4/4,
					// Average or None, is passed through exactly as shown.
					if(InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text == "Auto")
					{
						strReturn += "AVERAGE,";
					}
					else
					{
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text + ",";
					}
						
					// Every ramp, hold and DC_CV__ segment in this getter carries the fixed word
					// PSTAT at this position.
					strReturn += "PSTAT,";
					
					// Each of the two limit rows adds three fields: the type through
					// FixupLimitText, the direction as shown, and the value in English number
					// form.
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[2].Text) + ",";
				
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[2].Text) + ",";

					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text) + ",";
					strReturn += PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[1].Text + ",";
					strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[1].Text + ",";
					// This is the position where the final segment puts the Leave Cell ON choice.
					// The opening ramp always sends Yes, and at least one more segment always
					// follows it.
					strReturn += "Yes,";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[1].Text + ",";
					// Fast) ends each ramp, hold and DC_CV__ segment, with every earlier field
					// ending in a comma. Segments follow each other with no separator.
					strReturn += "Fast)";
				}

				// The hold cells are compared as text against 0. Any other text, even one whose
				// value is zero, selects the looped form with explicit ramps.
				if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[3].Text != "0" || EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[3].Text != "0" )
				{
					double dVertex1Potential, dVertex2Potential;
					
					strReturn += "DCRamp_(";
					iLoopCount++;
					iScriptParts++;
			
					// Both vertices are scaled and sign-adjusted before the comparison below, so
					// the direction test uses the same values that are written to the script.
					dVertex1Potential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
					dVertex2Potential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;

					// The forward ramp starts one step past vertex 1, toward vertex 2, so that the
					// vertex 1 point is not acquired twice. Example: vertex 1 = 1 V, vertex 2 = -1
					// V, step = 10 mV gives a start of 0.99 V. The offset is scaled too.
					if (dVertex1Potential < dVertex2Potential)
					{
						dVertex1Potential += Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor;
					}
					else
					{
						dVertex1Potential -= Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor;
					}

					// Start is shifted vertex 1 with vertex 1's versus setting. The end is vertex
					// 2, unshifted, with its own versus.
					strReturn += ConvertNDStoEnglishCulture(dVertex1Potential.ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture((((Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text) + ",";
					
					if(InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text == "Auto")
					{
						strReturn += "AVERAGE,";
					}
					else
					{
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text + ",";
					}
						
					strReturn += "PSTAT,";
					
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[2].Text) + ",";
				
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[2].Text) + ",";

					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text) + ",";
					strReturn += PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[1].Text + ",";
					strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[1].Text + ",";
					strReturn += "Yes,";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[1].Text + ",";
					strReturn += "Fast)";

					// A vertex 2 hold is added only when its own hold is not 0. When only vertex 1
					// has a hold, the group is ramp, ramp, hold.
					if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[3].Text != "0")
					{
						strReturn += "DCStatc(";
						iLoopCount++;
						iScriptParts++;
					
						// The hold stays at vertex 2. The step time fills one field and the hold
						// time the next, both in English form.
						strReturn += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
						strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[2].Text + ",";
						strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text) + ",";
						strReturn += ConvertNDStoEnglishCulture(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[3].Text) + ",";
                        // Acquire at Hold set to Yes is written as 4/4 and No as NONE, whatever
                        // the Acquisition Mode row says.
                        if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[4].Text == "Yes")
							strReturn += "4/4,";
						else
							strReturn += "NONE,";
						strReturn += "PSTAT,";
					
						strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[0].Text) + ",";
						strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[1].Text + ",";
						strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[2].Text) + ",";
					
						strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[0].Text) + ",";
						strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[1].Text + ",";
						strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[2].Text) + ",";

						// Hold segments pass the current range through DetermineCurrentRange,
						// while ramps pass the row text unchanged.
						strReturn += DetermineCurrentRange(InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text) + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text + ",";
						strReturn += ConvertNDStoEnglishCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text) + ",";
						strReturn += PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[1].Text + ",";
						strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[1].Text + ",";
						strReturn += "Yes,";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[1].Text + ",";
						// Hold segments carry an extra fixed 0 field before the voltage range,
						// which ramp segments do not have.
						strReturn += "0,";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[1].Text + ",";
						strReturn += "Fast)";
					}

					//Put Loopback for staircase CV
					strReturn += "DCRamp_(";
					iLoopCount++;
					iScriptParts++;

					// Vertices are computed again from the cells, because the forward ramp above
					// shifted dVertex1Potential.
					dVertex1Potential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;
					dVertex2Potential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier;

					// Return ramp starts one step past vertex 2, toward vertex 1. Example: vertex
					// 1 = 1 V, vertex 2 = -1 V and 10 mV steps give a start of -0.99 V and an end
					// of 1 V.
					if (dVertex1Potential > dVertex2Potential)
					{
						dVertex2Potential += Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor;
					}
					else
					{
						dVertex2Potential -= Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor;
					}

					// Start is shifted vertex 2 with vertex 2's versus. The end is unshifted
					// vertex 1 with vertex 1's versus.
					strReturn += ConvertNDStoEnglishCulture(dVertex2Potential.ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture((((Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text) + ",";
					
					if(InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text == "Auto")
					{
						strReturn += "AVERAGE,";
					}
					else
					{
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text + ",";
					}
						
					strReturn += "PSTAT,";
					
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[2].Text) + ",";
				
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[2].Text) + ",";

					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text) + ",";
					strReturn += PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[1].Text + ",";
					strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[1].Text + ",";
					strReturn += "Yes,";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[1].Text + ",";
					strReturn += "Fast)";

					// Vertex 1 hold closes the group, so with both holds set the group runs ramp,
					// hold, ramp, hold.
					if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[3].Text != "0")
					{
						strReturn += "DCStatc(";
						iLoopCount++;
						iScriptParts++;
					
						strReturn += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[1].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
						strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[2].Text + ",";
						strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text) + ",";
						strReturn += ConvertNDStoEnglishCulture(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[3].Text) + ",";
						if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[4].Text == "Yes")
							strReturn += "4/4,";
						else
							strReturn += "NONE,";
						strReturn += "PSTAT,";
					
						strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[0].Text) + ",";
						strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[1].Text + ",";
						strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[2].Text) + ",";
					
						strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[0].Text) + ",";
						strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[1].Text + ",";
						strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[2].Text) + ",";

						strReturn += DetermineCurrentRange(InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text) + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text + ",";
						strReturn += ConvertNDStoEnglishCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text) + ",";
						strReturn += PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[1].Text + ",";
						strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[1].Text + ",";
						strReturn += "Yes,";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text + ",";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[1].Text + ",";
						strReturn += "0,";
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[1].Text + ",";
						strReturn += "Fast)";
					}

					// Cycles must parse as a whole number or Convert.ToInt32 throws out of this
					// getter. LoopBak gets iLoopCount and cycles minus one; both holds with 3
					// cycles give LoopBak(4,2). With Cycles at 0, no LoopBak is written.
					Int32 iLoops = Convert.ToInt32(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Cycles].SubItems[1].Text);
					if(iLoops > 0)
					{
						strReturn += "LoopBak(";
						// LoopBak counts toward iScriptParts but not toward iLoopCount.
						iScriptParts++;
						strReturn += iLoopCount.ToString() + ",";
						strReturn += (iLoops-1).ToString() + ")";
					}
				}
				else
				{
					//Start with DC CV
					strReturn += "DC_CV__(";
					// Without holds a single DC_CV__ covers all cycles itself. It gets vertex 1,
					// vertex 2, vertex 1 again, each with its versus, then the step height, the
					// step time and the cycle count.
					iScriptParts++;
				
					strReturn += ConvertNDStoEnglishCulture(
						(Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(
						(Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(
						(Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture((((Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text) + ",";
					// Only DC_CV__ carries the cycle count; the looped form uses LoopBak's second
					// argument instead.
					strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Cycles].SubItems[1].Text) + ",";
					
					if(InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text == "Auto")
					{
						strReturn += "AVERAGE,";
					}
					else
					{
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text + ",";
					}
						
					strReturn += "PSTAT,";
					
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[2].Text) + ",";
				
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[2].Text) + ",";

					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text) + ",";
					strReturn += PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[1].Text + ",";
					strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[1].Text + ",";
					// When a final ramp follows, Yes is sent. The Leave Cell ON choice applies
					// here only when this is the last segment.
					if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text != "Not Used")
					{
						strReturn += "Yes,";
					}
                        else
					{
				  		strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LeaveCellON].SubItems[1].Text + ",";
					}
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[1].Text + ",";
					strReturn += "Fast)";
				}

				// Final ramp starts at vertex 1 in both forms and runs to the final endpoint. It
				// is the one segment that always carries the Leave Cell ON choice.
				if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text != "Not Used")
				{					
					
					strReturn += "DCRamp_(";
					iScriptParts++;
				
					strReturn += ConvertNDStoEnglishCulture(
						(Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + ",";
					strReturn += ConvertNDStoEnglishCulture((((Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[1].Text)/1000.0)/InstrumentLimts.AppliedVoltageScaleFactor)*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text) + ",";
					
					if(InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text == "Auto")
					{
						strReturn += "AVERAGE,";
					}
					else
					{
						strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[1].Text + ",";
					}
						
					strReturn += "PSTAT,";
					
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex1].SubItems[2].Text) + ",";
				
					strReturn += FixupLimitText(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[0].Text) + ",";
					strReturn += Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(Limits.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LimitsIndex2].SubItems[2].Text) + ",";

					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text + ",";
					strReturn += ConvertNDStoEnglishCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[1].Text) + ",";
					strReturn += PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[1].Text + ",";
					strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[1].Text + ",";
					strReturn += CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LeaveCellON].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[1].Text + ",";
					strReturn += InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[1].Text + ",";
					strReturn += "Fast)";
				}

				// Never empty, since either the looped group or DC_CV__ is always written.
				return strReturn;
			}
		}

		public override int GetNumberOfInternalScriptParts()
		{
			// Returns the count from the most recent ActionScript read, and 0 if that getter has
			// not run yet.
			return iScriptParts;
		}

		/// <summary>
		/// Counts 4 segments per cycle when both holds are set, 3 when one is, and 1 when neither
		/// is. It multiplies that by Cycles(), then adds one for each used endpoint. Example: a
		/// vertex 2 hold only, 3 cycles and a used first endpoint give 3 × 3 + 1 = 10. Unlike
		/// iScriptParts, LoopBak is not counted and the group is multiplied by the cycles.
		/// </summary>
		public override int GetNumberOfInternalSegments()
		{
			int iReturn = 0;
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[3].Text != "0" && EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[3].Text != "0")
			{
				iReturn += 4;
			}
			else if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[3].Text != "0" || EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[3].Text != "0")
			{
				iReturn += 3;
			}
			else
			{
				// No holds means the single DC_CV__, counted once per cycle like the segments of
				// the looped form.
				iReturn++;
			}
			//should be a multiple of Cycles
			iReturn = iReturn * Cycles();

			//Add 1 for the part at the beginning
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Text != "Not Used")
			{
				iReturn++;
			}

			//Add 1 for the part at the end
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text != "Not Used")
			{
				iReturn++;
			}

			return iReturn;
		}

		public override int Cycles()
		{
			// Parses the Cycles cell with the current culture. Empty or fractional text makes
			// Convert.ToInt32 throw.
			return Convert.ToInt32(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Cycles].SubItems[1].Text);
		}

		public override bool AcqInProgress
		{
			set
			{
				// The control is enabled only when no acquisition is running and
				// Administration.CanModifyProperties() returns true; in every other case it is
				// disabled.
				if (!value && Administration.CanModifyProperties())
					Enabled = true;
				else
					Enabled = false;
			}
		}

		#endregion
		#region Public Functions
		/// <summary>
		/// Reacts after a drop-down choice, where strProperty is the row label and lb.Text the
		/// chosen entry. The iR check and the current-range check are separate ifs, but the Voltage
		/// Range and endpoint checks are else branches of the current-range test.
		/// MakeAnyCalculations runs after every choice.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			// This choice and the current-range rule below are the only places in this method that
			// change PFIR visibility.
			if (strProperty == Strings.IRCompensation)
			{
				string strIRCompensation = lb.Text;
				if (strIRCompensation == "Enabled")
				{
					PFIR.Visible = true;
				}
				else
				{
					PFIR.Visible = false;
				}
			}

			if(strProperty == Strings.CurrentRange)
			{
				string strCurrentRange = lb.Text;
				// Same rule as in the constructor. Here only the label turns grey; the value is
				// still forced to Disabled and PFIR hidden.
				if (strCurrentRange == "Auto" || m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].ForeColor = Color.DimGray;
					InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text = "Disabled";
					PFIR.Visible = false;
				}
				else
				{
					// Only the label colour comes back. The Disabled value stays until the user
					// picks iR compensation again.
					InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].ForeColor = SystemColors.WindowText;
				}
				#region Business rules for BRILAVEL 4000
				// On BRILAVEL4000 devices the high-current ranges force a Differential electrometer
				// and grey it out. Lower ranges make it editable again but do not reset its value.
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					if (strCurrentRange == "200mA" || strCurrentRange == "2A" || strCurrentRange == "20A")
					{
						InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].ForeColor = Color.DimGray;
					}
					else
					{
						InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].ForeColor = SystemColors.WindowText;
					}
				}
				#endregion  Business rules for BRILAVEL 4000
			}
			else if(strProperty == "Voltage Range")
			{
				// Stores the new range in the inherited VoltageRange property, then clamps all
				// four endpoint values. The literal Voltage Range matches because that row label
				// is never translated.
				VoltageRange = lb.Text;

				//Check the applied potentials absolute maximum and minimum for the switch between range and vs Ref
				double dAppPotential;
				string strVersus;
				double dAbsoluteMaxPotetnial;
				double dAbsoluteMinPotetnial;

				//The first one under Endpoint properties
				dAppPotential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
				strVersus = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text;
                
				// Values marked vs Ref are bounded by MaxAppliedPotential and MinAppliedPotential;
				// any other versus text uses the highest-range bounds.
				dAbsoluteMaxPotetnial = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				dAbsoluteMinPotetnial = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

				//check for the upper and the lower limit
				if (dAppPotential > dAbsoluteMaxPotetnial)
				{
					// Only the text changes. A value past a bound becomes that bound in the
					// current culture; for example, 12 against a maximum of 10 becomes 10.
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMaxPotetnial.ToString(CultureInfo.CurrentCulture);
				}

				if (dAppPotential < dAbsoluteMinPotetnial)
				{
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMinPotetnial.ToString(CultureInfo.CurrentCulture);
				}

				//now the second one under Endpoint properties
				dAppPotential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
				strVersus = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text;
                
				dAbsoluteMaxPotetnial = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				dAbsoluteMinPotetnial = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

				//check for the upper and the lower limit
				if (dAppPotential > dAbsoluteMaxPotetnial)
				{
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMaxPotetnial.ToString(CultureInfo.CurrentCulture);
				}

				if (dAppPotential < dAbsoluteMinPotetnial)
				{
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMinPotetnial.ToString(CultureInfo.CurrentCulture);
				}

				//now the third one under Endpoint properties
				dAppPotential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
				strVersus = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text;
                
				dAbsoluteMaxPotetnial = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				dAbsoluteMinPotetnial = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

				//check for the upper and the lower limit
				if (dAppPotential > dAbsoluteMaxPotetnial)
				{
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMaxPotetnial.ToString(CultureInfo.CurrentCulture);
				}

				if (dAppPotential < dAbsoluteMinPotetnial)
				{
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMinPotetnial.ToString(CultureInfo.CurrentCulture);
				}

				//finally the last one under Endpoint properties
				dAppPotential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
				strVersus = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text;
                
				dAbsoluteMaxPotetnial = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				dAbsoluteMinPotetnial = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

				//check for the upper and the lower limit
				if (dAppPotential > dAbsoluteMaxPotetnial)
				{
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMaxPotetnial.ToString(CultureInfo.CurrentCulture);
				}

				if (dAppPotential < dAbsoluteMinPotetnial)
				{
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMinPotetnial.ToString(CultureInfo.CurrentCulture);
				}
			}
			else if ((strProperty == Strings.Vertex1PotentialV) || 
                   (strProperty == Strings.Vertex2PotentialV) || 
                   (strProperty == "Initial Potential (V)") || 
                   (strProperty == "Final Potential (V)") ||
                   (strProperty == "Not Used"))
			{
				// lb.Text is the chosen entry, so only an actual vs Ref choice selects the vs Ref
				// bounds. A label choice or a Yes/No choice on these rows falls to the
				// highest-range bounds.
				string strVersus = lb.Text;
				
				double dAbsoluteMaxPotetnial = ((strVersus == "vs Ref")) ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double dAbsoluteMinPotetnial = ((strVersus == "vs Ref")) ? MinAppliedPotential : HighestRangeMinAppliedPotential;

				ListViewItem lviSelectedItem = null;

				if (strProperty == "Initial Potential (V)")
				{
					lviSelectedItem = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV];
				}
				else if (strProperty == Strings.Vertex1PotentialV)
				{
					lviSelectedItem = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV];
				}
				else if (strProperty == Strings.Vertex2PotentialV)
				{
					lviSelectedItem = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV];
				}
				else if (strProperty == "Final Potential (V)")
				{
					lviSelectedItem = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV];
				}
                else if (strProperty == "Not Used")
                {
                    // Two rows share the Not Used label, so the selected state of the first row
                    // decides. If that row is not selected, the last row is taken.
                    if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Selected)
                    { lviSelectedItem = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV]; }
                    else
                    { lviSelectedItem = EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV]; }
                   
                }


				if (lviSelectedItem != null)
				{
					// Clamps the row's current value against the bounds chosen above; values
					// inside them are left as they are.
					double dAppPotential = Convert.ToDouble(lviSelectedItem.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
					//check for the upper and the lower limit
					if (dAppPotential > dAbsoluteMaxPotetnial)
					{
						lviSelectedItem.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMaxPotetnial.ToString(CultureInfo.CurrentCulture);
					}

					if (dAppPotential < dAbsoluteMinPotetnial)
					{
						lviSelectedItem.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dAbsoluteMinPotetnial.ToString(CultureInfo.CurrentCulture);
					}
				}
			}
			// Runs after every choice, so the derived scan rows and the points event follow even
			// choices that change nothing numeric.
			MakeAnyCalculations();
		}

		#region Advanced
		public override void Advanced(bool bEnable)
		{
			// Advanced view shows Instrument, Limits and Cell; EndPoint and Scan are never hidden
			// here. PFIR comes back only if iR compensation reads Enabled, the same rule the
			// constructor uses.
			if (bEnable)
			{
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				CellProperties.Visible = true;
				if (InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[1].Text == "Enabled")
					PFIR.Visible = true;
			}
			else
			{
				InstrumentProperties.Visible = false;
				Limits.Visible = false;
				CellProperties.Visible = false;
				// PFIR is hidden together with the other lists in the basic view, whatever the iR
				// setting.
				PFIR.Visible = false;
			}
		}
		#endregion
		/// <summary>
		/// Derives scan rate, points per cycle, total points and duration from the editable cells
		/// and writes them into the grey scan rows. It then sets TimePerPoint and TotalPoints and
		/// raises the update event. Total = 1 + first endpoint points + last endpoint points +
		/// cycles × (2 × sweep steps + hold points). Example: vertices 1 and -1 V, 10 mV steps of 1
		/// s, no holds or endpoints, 1 cycle give 200 steps per sweep, 400 per cycle and 401 in
		/// total. Text that does not parse throws to the caller.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double dEndPoint1;
			double dEndPoint2;
			double dStepHeight;
			double dStepTime;
			double dVertex1Potential;
			double dVertex2Potential;
			double dVertex1Delay;
			double dVertex2Delay;
			double dPotentialWidth;

			
			Int32 iExtraPoints1, iExtraPoints2;
			Int32 iPointsPerStep;
			Int32 iPointsPerSpanAtStep;
			Int32 iCycles;
			Int32 iTotalPoints;

			iExtraPoints1 = 0;
			iExtraPoints2 = 0;

			dVertex1Potential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			dVertex2Potential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			dVertex1Delay = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexHold].Text);
			dVertex2Delay = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexHold].Text);
			dPotentialWidth = Math.Abs(Math.Max(dVertex1Potential, dVertex2Potential) - Math.Min(dVertex1Potential, dVertex2Potential));

			dStepTime = Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[1].Text);
			// Step height is kept in volts from here on.
			dStepHeight = Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[1].Text)/1000.0;

			//add band for endpoints
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Text != "Not Used")
			{
				dEndPoint1 = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
				// Points for the first endpoint are one plus its distance to vertex 1 in steps,
				// rounded by adding 0.5 before truncating. Example: 0 V to 1 V in 10 mV steps
				// gives 1 + 100 = 101.
				iExtraPoints1 = 1 + (Int32)(Math.Abs(Math.Max(dVertex1Potential, dEndPoint1) - 
					Math.Min(dVertex1Potential, dEndPoint1))/dStepHeight + 0.5);
			}
			//add to the other side
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text != "Not Used")
			{
				dEndPoint2 = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
				// Same count for the final endpoint, measured from vertex 1, which is where the
				// final ramp starts in ActionScript.
				iExtraPoints2 = 1 + (Int32)(Math.Abs(Math.Max(dVertex1Potential, dEndPoint2) - Math.Min(dVertex1Potential, dEndPoint2))/dStepHeight + 0.5);
			}

			//calculate the resultant scan rate
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ScanRateMVS].SubItems[1].Text = (Convert.ToDouble(dStepHeight*1000.0/dStepTime)).ToString();

			
			double totalDelay = 0.0;
			// Hold time counts toward points only where Acquire at Hold reads Yes.
			if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text == "Yes")
				totalDelay += dVertex1Delay;
			if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text == "Yes")
				totalDelay += dVertex2Delay;
			iPointsPerStep = (Int32)(Math.Abs(Math.Max(dVertex1Potential, dVertex2Potential) - Math.Min(dVertex1Potential, dVertex2Potential))/dStepHeight + 0.5);
			// Counted hold time is divided by the step time and rounded. Holds of 5 s and 3 s with
			// 1 s steps give 8 points.
			iPointsPerSpanAtStep = (Int32)((totalDelay)/dStepTime + 0.5);


			iCycles = Convert.ToInt32(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Cycles].SubItems[1].Text);
			// Example: 200 steps per sweep, a 5 s acquiring hold at 1 s per step and 2 cycles give
			// 1 + 0 + 0 + 2 × (400 + 5) = 811.
			iTotalPoints = 1 + iExtraPoints1 + iExtraPoints2 + iCycles * (iPointsPerStep*2 + iPointsPerSpanAtStep);
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.PointsPerCycle].SubItems[1].Text = (iPointsPerStep*2 + iPointsPerSpanAtStep).ToString();
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.TotalPoints].SubItems[1].Text = iTotalPoints.ToString();

			TimePerPoint = dStepTime;
			TotalPoints = iTotalPoints;
			// Duration is TimePerPoint × total points with two decimals in the current culture.
			// Example: 811 points at 1 s shows 811.00.
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.DurationS].SubItems[1].Text = (TimePerPoint*iTotalPoints).ToString("F", CultureInfo.CurrentCulture);

			RaisePointsAndTimePerPointUpdatedEvent();
		}

		#endregion

		#region Delegate functions
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			//for all these properties no negative value is acceptable
			if ((lviSelectedItem.Text == Strings.StepHeightMV) ||
				(lviSelectedItem.Text == Strings.StepTimeS) ||
				(lviSelectedItem.Text == Strings.Cycles) ||
				((lviSelectedItem.Text == Strings.Vertex1PotentialV) && (iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex)) || 
				((lviSelectedItem.Text == Strings.Vertex2PotentialV) && (iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex)))
			{
				// Every other cell, potentials and limit values included, accepts a sign.
				return false;
			}
			else
				return true;
		}

		/// <summary>
		/// Only the two vertex hold cells must be whole numbers; step height, step time and
		/// potentials may be fractional. Cycles is not listed here, and CheckLimits rejects
		/// fractional cycles instead.
		/// </summary>
		protected override bool CanBeFractional(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if (((lviSelectedItem.Text == Strings.Vertex1PotentialV) && (iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex)) || 
				((lviSelectedItem.Text == Strings.Vertex2PotentialV) && (iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex)))
			{
				return false;
			}
			else
				return true;
		}

		/// <summary>
		/// Returns false to reject a typed value; on acceptance it recalculates the derived rows
		/// from the cells. Endpoint rows are matched by label, covering the translated vertex
		/// labels and the English labels of the first and last rows.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dNewValue = Convert.ToDouble(strNewValue);
				if (lviSelectedItem.Text == "Not Used" ||
				   lviSelectedItem.Text == "Initial Potential (V)" ||
				   lviSelectedItem.Text == Strings.Vertex1PotentialV || 
				   lviSelectedItem.Text == Strings.Vertex2PotentialV || 
				   lviSelectedItem.Text == "Final Potential (V)")
				{
					if (iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value)
					{
                        string strVersus = lviSelectedItem.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text;
						
						// Bounds follow the row's versus cell. vs Ref uses MaxAppliedPotential and
						// MinAppliedPotential, and anything else uses the highest-range bounds.
						double dAbsoluteMaxPotetnial = ((strVersus == "vs Ref")) ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
						double dAbsoluteMinPotetnial = ((strVersus == "vs Ref")) ? MinAppliedPotential : HighestRangeMinAppliedPotential;

						if (dNewValue > dAbsoluteMaxPotetnial || dNewValue < dAbsoluteMinPotetnial)
						{
							return false;
						}
					}
					else if (iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex)
					{
						// Hold rule: at most 4000000, and a positive hold must be at least the
						// step time rounded up to whole seconds. Example: with a step time of 1.5
						// s, a hold must be 0 or at least 2, so 1 is rejected.
						if (dNewValue > 4000000)
						{
							return false;
						}
						if (dNewValue > 0 && (Int32)dNewValue < (Int32)Math.Ceiling((Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text))))
						{
							return false;
						}
					}
				}
				else if (lviSelectedItem.Text == Strings.StepHeightMV)
				{
					// Only the upper bound is checked while typing. A value under MinStepHeight is
					// raised later by CheckLimitsOnEditLeave.
					if (dNewValue/1000.0 > InstrumentLimts.MaxStepHeight)
					{
						return false;
					}
				}
				else if (lviSelectedItem.Text == Strings.StepTimeS)
				{
					// Zero passes here and is replaced by MinStepWidth when the edit ends. Any
					// other value must lie between MinStepWidth and MaxStepWidth.
					if (dNewValue != 0)
					{
						if (dNewValue < InstrumentLimts.MinStepWidth || dNewValue > InstrumentLimts.MaxStepWidth)
						{
							return false;
						}
					}
				}
				else if (lviSelectedItem.Text == Strings.Cycles)
				{
					//should be integer
					//should be always greater than 0
					if(dNewValue%1 != 0)
						return false;
					// Example: 2.5 fails the whole-number test and 0 fails this test, while 3
					// passes both.
					if (dNewValue < 1)
					{
						return false;
					}
				}

				//if nothing wrong - then make the calculations for the time
				MakeAnyCalculations();
			}
			catch(Exception)
			{
				// Any exception in this block, including text that does not parse in the current
				// culture, ends the check with true and skips the recalculation.
				return true;
			}

			return true;
		}

		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dNewValue = Convert.ToDouble(strNewValue);
			if (lviSelectedItem.Text == Strings.Vertex1PotentialV || 
				lviSelectedItem.Text == Strings.Vertex2PotentialV)
			{
				if (iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex)
				{
					// Example: step time 1.5 s and a typed hold of 1 give a hold of 2, the step
					// time rounded up. A hold of 0 is kept.
					if (dNewValue > 0 && dNewValue < (Int32)Math.Ceiling(Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)))
					{
						lviSelectedItem.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text = ConvertNDStoCurrentCulture(((Int32)Math.Ceiling(Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text))).ToString());
					}
				}
			}
			else if (lviSelectedItem.Text == Strings.StepHeightMV)
			{
				if (dNewValue/1000.0 < InstrumentLimts.MinStepHeight)
				{
					// Raised to MinStepHeight and shown in mV with up to nine decimals, using the
					// current culture by default.
					ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = (InstrumentLimts.MinStepHeight*1000.0).ToString("0.#########");
				}
			}
			else if (lviSelectedItem.Text == Strings.StepTimeS)
			{
				if (dNewValue == 0)
				{
					// Zero step time becomes MinStepWidth, and dNewValue is updated so the hold
					// checks below compare against it.
					dNewValue = InstrumentLimts.MinStepWidth;
					ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = (dNewValue).ToString("0.#########");
				}
				// Each vertex hold that is non-zero and shorter than the new step time is raised
				// to the step time cell's value rounded up to whole seconds.
				if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text != "0" &&
					dNewValue > Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text))
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text = ConvertNDStoCurrentCulture((Int32)Math.Ceiling(Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)) + "");
				if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text != "0" &&
					dNewValue > Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text))
					EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text = ConvertNDStoCurrentCulture((Int32)Math.Ceiling(Convert.ToDouble(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text)) + "");
			}
		}

		/// <summary>
		/// Fills the drop-down for the clicked cell. The choice depends on the list's Name, the row
		/// index and the inherited m_iSelSubItemIndex. Cells with no matching case add nothing, and
		/// Scan rows never offer choices.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if (lv.Name == "EndPointProperties")
			{
				// Only the first and last rows offer a label choice, which is how a user switches
				// an endpoint between used and Not Used. Vertex label cells add nothing.
				if (m_iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EndpointProperties)
				{
					if (lvi.Index == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV)
					{
						lb.Items.Add("Initial Potential (V)");
						lb.Items.Add("Not Used");
						return;
					}
						
					if (lvi.Index == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV)
					{
						lb.Items.Add("Final Potential (V)");
						lb.Items.Add("Not Used");
						return;
					}
				}
				else if(m_iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus)
				{
					// Every endpoint row offers vs Ref and vs OC in the versus column.
					// ListBoxSelChange then clamps the value to the bounds for the chosen entry.
					lb.Items.Add("vs Ref");
					lb.Items.Add("vs OC");
					return;
				}
				else
				{
					// Every other endpoint column falls through to here and gets Yes and No.
					lb.Items.Add("Yes");
					lb.Items.Add("No");
					return;
				}
			}
			else if (lv.Name == "ScanProperties")
			{
				//do not give any option here
				return;
			}
			else if (lv.Name == "InstrumentProperties")
			{
				switch (lvi.Index)
				{
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange:
					{
					 
						// Current range choices come from the instrument limits, so they differ
						// from device to device.
						foreach(string str in InstrumentLimts.CurrentRanges)
							lb.Items.Add(str);
						return;
					}

					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange:
					{

						foreach(string str in InstrumentLimts.VoltageRanges)
							lb.Items.Add(str);
						return;
					}
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode:
					{
						// Auto is offered here, but ActionScript writes it as AVERAGE.
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						return;
					}
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode:
					{
						foreach(string str in InstrumentLimts.Electrometer)
							lb.Items.Add(str);
						return;
					}
					// The three filter rows share one list of choices from
					// InstrumentLimts.Filters.
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter:
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter:
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter:
					{
						foreach(string str in InstrumentLimts.Filters)
							lb.Items.Add(str);
						return;
					}
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit:
					{
						foreach(string str in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(str);
						return;
					}
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit:
						{
							foreach(string str in InstrumentLimts.LCIBandwidthLimits)
								lb.Items.Add(str);
							return;
						}
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation:
					{
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						return;
					}
				}
			}
			else if (lv.Name == "Limits")
			{
				switch (m_iSelSubItemIndex)
				{
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Limits:
					{

						// Limit type choices. ActionScript passes the chosen text through
						// FixupLimitText.
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
						lb.Items.Add("Charge(C)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("E2 Potential(V)");
                        return;
					}
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Direction:
					{
						lb.Items.Add("<");
						lb.Items.Add(">");
						return;
					}
				}
			}
			else if (lv.Name == "PFIR")
			{
				// Only the Use Previous value cell has choices; the ohms value is typed.
				if (lvi.Index == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious && m_iSelSubItemIndex == StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value)
				{
					lb.Items.Add("No");
					lb.Items.Add("Yes");
					return;
				}
			}
			else if (lv.Name == "CellProperties")
			{
				switch (lvi.Index)
				{
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LeaveCellON: //Leave Cell ON
					{
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					}
					case StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse: //Cell To use
					{
						lb.Items.Add("External");
						// Internal is offered only when the device limits report internal cell
						// support. External is always offered.
						if (InstrumentLimts.IsInternalCellSupported)
						{
							lb.Items.Add("Internal");
						}
						break;
					}
				}
			}
		}		

		public override string ActionName
		{
			get
			{
				// Stored under the Name key by SaveToFile.
				return "Staircase Cyclic Voltammetry (Multiple Cycles)";
			}
		}

		/// <summary>
		/// Writes every setting into the PARFile section the public overloads selected, mirroring
		/// the constructor's reads. Numbers are stored in English form. Keys are built while
		/// Strings.Culture is en-US, so they match what the constructor looks up.
		/// </summary>
		private void SaveToFile(PARFile2 PARFile)
		{
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			// Segments comes from GetNumberOfInternalSegments on the current cells, so it already
			// includes the cycle count and the used endpoints.
			PARFile.SetKeyValue("Segments", GetNumberOfInternalSegments().ToString());

			// Flag records which endpoints are used: 3 for both, 1 for the first only, 2 for the
			// last only. When neither is used, no Flag is written.
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Text != "Not Used" && EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text != "Not Used")
		    { PARFile.SetKeyValue("Flag", "3"); }
		    else
    		{
    			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Text != "Not Used")
    			    PARFile.SetKeyValue("Flag", "1");

    			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text != "Not Used")
    			    PARFile.SetKeyValue("Flag", "2");
    		}
			

			// No try surrounds the writes below, so if one throws the culture is not put back.
			CultureInfo OldCulture = Strings.Culture;
			Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// The first row is stored under Initial Potential keys when used and under Not Used1
			// when not. The constructor's two reads then restore both the value and the label.
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Text != "Not Used")
			{
				PARFile.SetKeyValue("Initial Potential (V)," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
				PARFile.SetKeyValue("Initial Potential (V)," + Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
			}
			else
			{
				PARFile.SetKeyValue("Not Used1," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
				PARFile.SetKeyValue("Not Used1," + Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);

			}
			PARFile.SetKeyValue(Strings.Vertex1PotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text));
			PARFile.SetKeyValue(Strings.Vertex1PotentialV + "," + Strings.Versus, EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text);
			PARFile.SetKeyValue(Strings.Vertex1PotentialV + "," + Strings.VertexHold, ConvertNDStoEnglishCulture(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text));
			PARFile.SetKeyValue(Strings.Vertex1PotentialV + "," + Strings.AcquireAtHold, EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text);
			PARFile.SetKeyValue(Strings.Vertex2PotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text));
			PARFile.SetKeyValue(Strings.Vertex2PotentialV + "," + Strings.Versus, EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text);
			PARFile.SetKeyValue(Strings.Vertex2PotentialV + "," + Strings.VertexHold, ConvertNDStoEnglishCulture(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text));
			PARFile.SetKeyValue(Strings.Vertex2PotentialV + "," + Strings.AcquireAtHold, EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text);
			// Same split for the last row: Final Potential keys when used, Not Used2 otherwise.
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text != "Not Used")
			{
				PARFile.SetKeyValue("Final Potential (V)," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
				PARFile.SetKeyValue("Final Potential (V)," + Strings.Versus, EndPointProperties.Items[3].SubItems[2].Text);
			}
			else
			{
				PARFile.SetKeyValue("Not Used2," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
				PARFile.SetKeyValue("Not Used2," + Strings.Versus, EndPointProperties.Items[3].SubItems[2].Text);

			}
			PARFile.SetKeyValue(Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text));
			PARFile.SetKeyValue(Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text));
			PARFile.SetKeyValue(Strings.Cycles, ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Cycles].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text));
			PARFile.SetKeyValue(Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ScanRateMVS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text));
			// Point counts are integers and are stored exactly as shown.
			PARFile.SetKeyValue(Strings.PointsPerCycle, ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.PointsPerCycle].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.TotalPoints].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			
			// Literal key VoltageRange, the one the constructor reads inside its own try.
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);

			PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquisitionMode].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EFilter].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);

			PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.E2Filter].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);

			PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IFilter].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.BandwidthLimit].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LCIBandwidthLimit].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.IRCompensation, InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.IRCompensation].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.LeaveCellON].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CellToUse].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			PARFile.SetKeyValue(Strings.UserDefinedOhms, ConvertNDStoEnglishCulture(PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UserDefinedOhms].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text));
			PARFile.SetKeyValue(Strings.UsePrevious, PFIR.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.UsePrevious].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);

			// ActionUI's helper stores the Limits list while the culture is still en-US.
			SaveCommonLimits(Limits, PARFile);

			Strings.Culture = OldCulture;
		}
		
		/// <summary>
		/// Selects the section named tag, removes it and adds it again before writing. If selecting
		/// or removing throws, the section is only added. Tag is set again after Add so the private
		/// SaveToFile writes into that section.
		/// </summary>
		public override void SaveToFile(string tag, PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag = tag;
				PARFile.Remove();
				PARFile.Add(tag);
				PARFile.Tag = tag;
			}
			catch (System.Exception)
			{
				PARFile.Add(tag);
				PARFile.Tag = tag;
			}
			SaveToFile(PARFile);
		}

		/// <summary>
		/// Same as the tag overload, with the section name built as Action plus the index, for
		/// example Action3 for index 3.
		/// </summary>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag = "Action" + iIndex;
				PARFile.Remove();
				PARFile.Add("Action" + iIndex);
				PARFile.Tag = "Action" + iIndex;
			}
			catch (System.Exception)
			{
				PARFile.Add("Action" + iIndex);
				PARFile.Tag = "Action" + iIndex;
			}
			SaveToFile(PARFile);
		}

		/// <summary>
		/// Builds a plain-text summary: the action name, one line per endpoint row with label,
		/// value and versus, then the common lines for the other five lists. An indented hold line
		/// follows a row only when its Acquire at Hold cell has text. Only the vertex rows have
		/// that text, since the first and last rows are created with empty trailing cells.
		/// </summary>
		public override string GetParameters()
		{
			string strOut = ActionName + ":\n";

			foreach (ListViewItem lvi in EndPointProperties.Items)
			{
				strOut += "  " + lvi.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.EndpointProperties].Text + " = " +
					lvi.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text + " " + lvi.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Versus].Text + "\n";
				if (lvi.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text != null && lvi.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text != "")
				{
					strOut += "    " + Strings.VertexDelay + " = "
						+ lvi.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text + "s, " + Strings.DataAcquiredDuringDelay + " = "
						+ lvi.SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text + "\n";
				}
			}

			strOut += GetCommonParameters(ScanProperties);
			strOut += GetCommonParameters(InstrumentProperties);
			strOut += GetCommonParameters(PFIR);
			strOut += GetCommonParameters(CellProperties);
			strOut += GetCommonParameters(Limits);

			return strOut;
		}

		/// <summary>
		/// Re-applies device-dependent locks after resetting two colours. A defined booster forces
		/// the first current range and a Differential electrometer, both greyed. A device with a
		/// single electrometer choice forces that choice; this rule runs later and wins when both
		/// apply. The voltage range row greys when the limits list no voltage ranges.
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].ForeColor = SystemColors.WindowText;

			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.CurrentRange].ForeColor = Color.DimGray;
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = "Differential";
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].ForeColor = Color.DimGray;
			}

			if(InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.ElectrometerMode].ForeColor = Color.DimGray;
			}

			if(InstrumentLimts.VoltageRanges == null)
			{
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].ForeColor = Color.DimGray;
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].ForeColor = Color.DimGray;
			}
			else
			{
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VoltageRange].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].ForeColor = SystemColors.WindowText;
			}
		}

		/// <summary>
		/// Works backwards from a time per point, a total point count and a cycle count to a step
		/// height, then writes step height, step time and cycles and recalculates. Step height =
		/// (first endpoint span + last endpoint span + cycles × 2 × vertex span) / (total − 3 −
		/// hold points × cycles). Example: vertices 1 and -1 V, no endpoints or holds, 1 cycle and
		/// 401 points give 4 / 398 ≈ 0.01005 V. That is shown as about 10.05 mV.
		/// </summary>
		public override void SetParameters(double dTimePerPoint, Int32 iTotalPoints, Int32 iCycles)
		{
			double dEndPoint1;
			double dEndPoint2;
			double dTimePtPerPot;
			double dVertex1Potential;
			double dVertex2Potential;
			double dVertex1Delay;
			double dVertex2Delay;
			double dPotentialWidth;
			double dStepHeight=0;
			double dStepWidth=0;

			dVertex1Potential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			dVertex2Potential = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
			dVertex1Delay = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text);
			dVertex2Delay = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.VertexDelaySubitemIndex].Text);
			dPotentialWidth = Math.Abs(Math.Max(dVertex1Potential, dVertex2Potential) - 
				Math.Min(dVertex1Potential, dVertex2Potential));

			dTimePtPerPot = dTimePerPoint;
			//add band for endpoints
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].Text != "Not Used")
			{
				dEndPoint1 = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.InitialPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
				// dStepHeight here holds the distance from vertex 1 to the first endpoint. It
				// stays 0 when that endpoint is Not Used.
				dStepHeight = Math.Abs(Math.Max(dVertex1Potential, dEndPoint1) - 
					Math.Min(dVertex1Potential, dEndPoint1));
			}
			//add to the other side
			if (EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].Text != "Not Used")
			{
				dEndPoint2 = Convert.ToDouble(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.FinalPotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text);
				// dStepWidth holds the distance from vertex 1 to the final endpoint. It stays 0
				// when that endpoint is Not Used.
				dStepWidth = Math.Abs(Math.Max(dVertex1Potential, dEndPoint2) - 
					Math.Min(dVertex1Potential, dEndPoint2));
			}

			double totalDelay = 0.0;
			if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex1PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text == "Yes")
				totalDelay += dVertex1Delay;
			if(EndPointProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Vertex2PotentialV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.AcquireAtHold].Text == "Yes")
				totalDelay += dVertex2Delay;

			double extPotential = Math.Abs(Math.Max(dVertex1Potential, dVertex2Potential) 
				- Math.Min(dVertex1Potential, dVertex2Potential));
			// Hold points use the given time per point. Example: 5 s of acquiring hold at 0.5 s
			// per point gives 10.
			Int32 iSpanAtStep = (Int32)((totalDelay)/dTimePerPoint + 0.5);
			// The divisor must stay positive. Totals of 3 + hold points × cycles or fewer give an
			// infinite or negative step height.
			double stepHeight = (dStepHeight + dStepWidth + iCycles*extPotential*2)/(Convert.ToDouble(iTotalPoints) - 1 - 2 - iSpanAtStep * iCycles);
		
			// Step height is written in mV with up to nine decimals. MakeAnyCalculations then
			// recomputes total points from it, and that count need not equal iTotalPoints.
			// Example: 10.05 mV over 2 V gives 398 steps per cycle and 399 points instead of 401.
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepHeightMV].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = (stepHeight * 1000.0).ToString("0.#########", CultureInfo.CurrentCulture);
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.StepTimeS].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = dTimePtPerPot.ToString("0.#########", CultureInfo.CurrentCulture);
			ScanProperties.Items[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Cycles].SubItems[StaircaseMultiCyclicVoltammetryLocalLanaguageStrings.Value].Text = iCycles.ToString();
			MakeAnyCalculations();
		}
		#endregion

		private void CellProperties_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
