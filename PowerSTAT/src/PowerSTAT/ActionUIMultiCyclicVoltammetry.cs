/*
 * Provides the editable property grid for a multi-cycle cyclic voltammetry action. Six ListViews
 * hold the endpoint potentials and the scan, instrument, cell, iR-compensation and limit settings,
 * which are read from and written to a PARFile2 with resource-string keys resolved under en-US.
 * Edits go through the base class's click handling and then through CheckLimits, ListBoxSelChange
 * and LoadListBox, which validate values, clamp potentials and offer choices. MakeAnyCalculations
 * derives points per cycle, total points and time per point after accepted edits. ActionScript
 * turns the grid into a chain of DCRamp_, DCRapCV, DCStatc and LoopBak commands and records how
 * many it emitted, which GetNumberOfInternalScriptParts later returns.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Drawing;

namespace PowerSTAT
{
	/// <summary>
	/// Action user interface for a multi-cycle cyclic voltammetry step.
	/// </summary>
	public class ActionUIMultiCyclicVoltammetry : PowerSTAT.ActionUI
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
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Two limit rows, each with limit type, direction and value columns. Every command
		/// ActionScript builds writes both rows, and the base helpers LoadCommonLimits and
		/// SaveCommonLimits move them to and from the file.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ListView InstrumentProperties;
		/// <summary>
		/// The designer creates five rows but the constructor removes the fifth. That leaves scan
		/// rate, cycles, points per cycle and total points at indices 0 to 3; the last two are
		/// greyed and are refilled by MakeAnyCalculations.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		/// <summary>
		/// Row 0 holds the user-defined resistance in ohms and row 1 the use-previous choice. The
		/// list is shown only while iR compensation reads Enabled; an Auto current range hides it.
		/// </summary>
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		/// <summary>
		/// Row 0 is Leave Cell ON and row 1 the cell to use. ActionScript writes row 1 into every
		/// command but row 0 only into the final-potential ramp; other commands take a literal Yes
		/// in that slot.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Four rows: 0 is the initial potential or Not Used, 1 and 2 are the vertices, 3 is the
		/// final potential or Not Used. Columns are name, value, versus, vertex hold and acquire at
		/// hold, the last two blank on rows 0 and 3. An end ramp is switched off by setting its
		/// row's name text to Not Used, which ActionScript, MakeAnyCalculations,
		/// GetNumberOfInternalSegments and SaveToFile all test.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		/// <summary>
		/// Counts segments while ActionScript builds the script. It reaches 1 after the optional
		/// initial ramp whether or not that ramp is emitted, so iLoopBackCnt-1 covers only the
		/// vertex ramps and holds that LoopBak repeats.
		/// </summary>
		private int iLoopBackCnt = 0;
		/// <summary>
		/// Number of commands emitted by the most recent ActionScript read. It is reset at the
		/// start of each read and handed out by GetNumberOfInternalScriptParts.
		/// </summary>
		private int iScriptParts = 0;
		
		/// <summary>
		/// Builds the controls and localizes the headings, then fills every cell from the PARFile
		/// as passed in; the constructor sets no Tag on it. Reads run under en-US. Afterwards
		/// numeric cells are converted for display, dependent visibility and greying are applied,
		/// the lists are registered and the derived counts are computed.
		/// </summary>
		public ActionUIMultiCyclicVoltammetry(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile):base(_Device, limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs before the culture switch below, so headings and row names come out in the
			// user's current language.
			LocalLanguageSupport();

			// Drops the designer's Duration (s) row. Every later ScanProperties index assumes only
			// four rows remain, so this must precede any access to those rows.
			ScanProperties.Items[4].Remove();

			// Saves the resource culture so it can be restored once reading is done. Meanwhile the
			// PAR keys built from PowerSTAT.Languages.Strings resolve in en-US, so the same key
			// text is looked up whatever the display language.
			CultureInfo oldculture = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			// One try wraps all reads. An exception in any unguarded read skips every read after
			// it, leaving those cells at their designer defaults, but the culture is still
			// restored after the catch.
			try
			{
				// For BRILAVEL4000 the electrometer cell starts as Single Ended. The file value
				// read further down replaces it whenever that read succeeds.
				if (limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}

				// Rewrites a stored 1MHz bandwidth value as High Speed in the file object itself,
				// before the bandwidth cell is read. The cell therefore shows High Speed, and a
				// later save writes that value.
				if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit) == "1MHz")
				{
					PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, "High Speed");
				}

				//Endpoint Properties
				try
				{
					// Row 0 is saved under the key prefix Initial Potential (V) when in use and
					// Not Used1 when not. Both lookups are tried in turn, each in its own try, so
					// a failing lookup leaves the row as it was.
					EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("Initial Potential (V)," + PowerSTAT.Languages.Strings.Value);
					EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue("Initial Potential (V)," + PowerSTAT.Languages.Strings.Versus);
					EndPointProperties.Items[0].Text = "Initial Potential (V)";
				}
				catch(Exception)
				{
				}
				
				try
				{
					// Runs after the Initial Potential lookup, so if both keys succeed this one
					// wins and the row comes up named Not Used.
					EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("Not Used1," + PowerSTAT.Languages.Strings.Value);
					EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue("Not Used1," + PowerSTAT.Languages.Strings.Versus);
					EndPointProperties.Items[0].Text = "Not Used";
				}
				catch(Exception)
				{
				}

				// Vertex rows are read without their own try; a failure here abandons the rest of
				// the outer block.
				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Vertex1PotentialV + "," + PowerSTAT.Languages.Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Vertex1PotentialV + "," + PowerSTAT.Languages.Strings.Versus);
				EndPointProperties.Items[1].SubItems[3].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Vertex1PotentialV + "," + PowerSTAT.Languages.Strings.VertexHold);
				EndPointProperties.Items[1].SubItems[4].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Vertex1PotentialV + "," + PowerSTAT.Languages.Strings.AcquireAtHold);

				EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Vertex2PotentialV + "," + PowerSTAT.Languages.Strings.Value);
				EndPointProperties.Items[2].SubItems[2].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Vertex2PotentialV + "," + PowerSTAT.Languages.Strings.Versus);
				EndPointProperties.Items[2].SubItems[3].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Vertex2PotentialV + "," + PowerSTAT.Languages.Strings.VertexHold);
				EndPointProperties.Items[2].SubItems[4].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Vertex2PotentialV + "," + PowerSTAT.Languages.Strings.AcquireAtHold);

				try
				{
					// Row 3 mirrors row 0 with the keys Final Potential (V) and Not Used2, again
					// with the Not Used lookup last so it wins when both succeed.
					EndPointProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue("Final Potential (V)," + PowerSTAT.Languages.Strings.Value);
					EndPointProperties.Items[3].SubItems[2].Text = PARFile.GetKeyValue("Final Potential (V)," + PowerSTAT.Languages.Strings.Versus);
					EndPointProperties.Items[3].Text = "Final Potential (V)";
				}
				catch(Exception)
				{
				}

				try
				{
					EndPointProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue("Not Used2," + PowerSTAT.Languages.Strings.Value);
					EndPointProperties.Items[3].SubItems[2].Text = PARFile.GetKeyValue("Not Used2," + PowerSTAT.Languages.Strings.Versus);
					EndPointProperties.Items[3].Text = "Not Used";
				}
				catch(Exception)
				{
				}

				//Scan Properties
				ScanProperties.Items[0].SubItems[1].Text= PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ScanRateVS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.Cycles);
				// Points per cycle and total points read here are overwritten by
				// MakeAnyCalculations at the end of the constructor.
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.PointsPerCycle);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings. TotalPoints);

				//Instrument Properties
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CurrentRange);
				try
				{
					// VoltageRange uses a literal key rather than a resource string. It is
					// guarded, so a failed lookup leaves the designer's +/-6V in place.
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception)
				{
				}

				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EFilter);
				try
				{
					// Guarded like the voltage range; a failure keeps the designer's Auto.
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.E2Filter);
				}
				catch(Exception)
				{
				}

				InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IFilter);
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);
				// Item 8 (iR compensation) is read here, while item 7 (LCI bandwidth) waits until
				// after LoadCommonLimits.
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IRCompensation);

				//Cell Properties
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);

				//PFIR(Compensation)
				PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.UserDefinedOhms);
				PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.UsePrevious);
				

				// The base-class helper fills the two limit rows from the file.
				LoadCommonLimits(Limits, PARFile);

				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);
			}
			catch(Exception)
			{
				
			}

			// Placed after the catch, so it runs even when a read inside the try threw.
			PowerSTAT.Languages.Strings.Culture = oldculture;

			// Numeric cells (potentials, vertex holds, scan rate, cycles and resistance) pass
			// through ConvertNDStoCurrentCulture for display. ActionScript and SaveToFile send the
			// same cells back through ConvertNDStoEnglishCulture.
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[3].Text);
			EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
			EndPointProperties.Items[2].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[3].Text);
			EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[1].Text);

			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);

			PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

			// Shows the iR-compensation settings when the loaded value is Enabled; the
			// current-range check below can still hide them.
			if(InstrumentProperties.Items[8].SubItems[1].Text == "Enabled")
			{
				PFIR.Visible = true;
			}

			// An Auto current range overrides the loaded value: iR compensation is forced to
			// Disabled, its row is greyed and PFIR is hidden. ListBoxSelChange applies the same
			// rule when the range changes later.
			if(InstrumentProperties.Items[0].SubItems[1].Text == "Auto")
			{
				InstrumentProperties.Items[8].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else
			{
				InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
			}

			// Without 6-wire measurement the E2 filter row is only greyed. Its value is still
			// loaded, saved and written into every script command.
			if(!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[4].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}

			ActionId = VersaStatCommonDefinitions.ACTIONID.MULTICYCLICVOLTAMMETRY;

			// Registers the six lists with the base class's m_capabilities collection, in this
			// order.
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(PFIR);
			m_capabilities.Add(Limits);
			

			// Fills points per cycle and total points from the loaded scan rate, cycles and holds,
			// then publishes time per point and total points.
			MakeAnyCalculations();
		}

		/// <summary>
		/// Replaces designer headings and row names with resource strings in the current culture.
		/// Endpoint rows 0 and 3 and the Voltage Range row are not touched. ListBoxSelChange,
		/// CheckLimits, LoadListBox and ActionScript compare those texts against fixed English
		/// literals.
		/// </summary>
		private void LocalLanguageSupport()
		{
			//Endpoint Properties
			EndPointProperties.Columns[0].Text = PowerSTAT.Languages.Strings.EndpointProperties;
			EndPointProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			EndPointProperties.Columns[2].Text = PowerSTAT.Languages.Strings.Versus;
			EndPointProperties.Columns[3].Text = PowerSTAT.Languages.Strings.VertexHold;
			EndPointProperties.Columns[4].Text = PowerSTAT.Languages.Strings.AcquireAtHold;
			EndPointProperties.Items[1].Text = PowerSTAT.Languages.Strings.Vertex1PotentialV ;
			EndPointProperties.Items[2].Text = PowerSTAT.Languages.Strings.Vertex2PotentialV ;

			//Scan Properties
			ScanProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ScanProperties;
			ScanProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			ScanProperties.Items[0].Text = PowerSTAT.Languages.Strings.ScanRateVS;
			ScanProperties.Items[1].Text = PowerSTAT.Languages.Strings.Cycles;
			ScanProperties.Items[2].Text = PowerSTAT.Languages.Strings.PointsPerCycle;
			ScanProperties.Items[3].Text = PowerSTAT.Languages.Strings. TotalPoints;
				
			//Instrument Properties
			InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			InstrumentProperties.Items[0].Text = PowerSTAT.Languages.Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.EFilter;
			InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.E2Filter;
			InstrumentProperties.Items[5].Text = PowerSTAT.Languages.Strings.IFilter;
			InstrumentProperties.Items[6].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[7].Text = PowerSTAT.Languages.Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[8].Text = PowerSTAT.Languages.Strings.IRCompensation;

			//Cell Properties
			CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.LeaveCellON;
			CellProperties.Items[1].Text = PowerSTAT.Languages.Strings.CellToUse;

			//PFIR(Compensation)
			PFIR.Columns[0].Text = PowerSTAT.Languages.Strings.Compensation;
			PFIR.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
			PFIR.Items[0].Text = PowerSTAT.Languages.Strings.UserDefinedOhms;
			PFIR.Items[1].Text = PowerSTAT.Languages.Strings.UsePrevious;


			//Limits
			Limits.Columns[0].Text = PowerSTAT.Languages.Strings.Limits;
			Limits.Columns[1].Text = PowerSTAT.Languages.Strings.Direction;
			Limits.Columns[2].Text = PowerSTAT.Languages.Strings.Value;

			
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer component container only on an explicit Dispose, then hands
			// off to the base control.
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
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Scan Rate (V/s)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cycles"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] {
            "Points Per Cycle",
            "200"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "2000"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new string[] {
            "Duration (s)",
            "40"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Not Used", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Vertex 1 Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Vertex 2 Potential (V)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "-1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Not Used", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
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
            this.Limits.Location = new System.Drawing.Point(198, 105);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(174, 78);
            this.Limits.TabIndex = 13;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.Click += new System.EventHandler(this.Limits_Click);
            this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Limits";
            this.columnHeader10.Width = 58;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 54;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 57;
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
            this.InstrumentProperties.Location = new System.Drawing.Point(377, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(190, 183);
            this.InstrumentProperties.TabIndex = 12;
            this.InstrumentProperties.TabStop = false;
            this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
            this.InstrumentProperties.View = System.Windows.Forms.View.Details;
            this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
            this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Instrument Properties";
            this.columnHeader8.Width = 111;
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
            listViewItem16.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem16});
            this.ScanProperties.Location = new System.Drawing.Point(0, 105);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 154);
            this.ScanProperties.TabIndex = 11;
            this.ScanProperties.TabStop = false;
            this.ScanProperties.UseCompatibleStateImageBehavior = false;
            this.ScanProperties.View = System.Windows.Forms.View.Details;
            this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
            this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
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
            listViewItem17.StateImageIndex = 0;
            listViewItem17.Tag = "2~1~2~0~0";
            listViewItem17.UseItemStyleForSubItems = false;
            listViewItem18.StateImageIndex = 0;
            listViewItem18.Tag = "0~1~2~1~2";
            listViewItem18.UseItemStyleForSubItems = false;
            listViewItem19.StateImageIndex = 0;
            listViewItem19.Tag = "0~1~2~1~2";
            listViewItem19.UseItemStyleForSubItems = false;
            listViewItem20.StateImageIndex = 0;
            listViewItem20.Tag = "2~1~2~0~0";
            listViewItem20.UseItemStyleForSubItems = false;
            this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem17,
            listViewItem18,
            listViewItem19,
            listViewItem20});
            this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
            this.EndPointProperties.MultiSelect = false;
            this.EndPointProperties.Name = "EndPointProperties";
            this.EndPointProperties.Scrollable = false;
            this.EndPointProperties.Size = new System.Drawing.Size(372, 99);
            this.EndPointProperties.TabIndex = 10;
            this.EndPointProperties.TabStop = false;
            this.EndPointProperties.UseCompatibleStateImageBehavior = false;
            this.EndPointProperties.View = System.Windows.Forms.View.Details;
            this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
            this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Endpoint Properties";
            this.columnHeader1.Width = 127;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 46;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Versus";
            this.columnHeader3.Width = 45;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Vertex Hold";
            this.columnHeader4.Width = 67;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Acquire at Hold";
            this.columnHeader5.Width = 85;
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
            listViewItem21.Tag = "0~1";
            listViewItem21.UseItemStyleForSubItems = false;
            listViewItem22.Tag = "0~2";
            listViewItem22.UseItemStyleForSubItems = false;
            this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem21,
            listViewItem22});
            this.PFIR.Location = new System.Drawing.Point(377, 189);
            this.PFIR.MultiSelect = false;
            this.PFIR.Name = "PFIR";
            this.PFIR.Scrollable = false;
            this.PFIR.Size = new System.Drawing.Size(190, 70);
            this.PFIR.TabIndex = 14;
            this.PFIR.TabStop = false;
            this.PFIR.UseCompatibleStateImageBehavior = false;
            this.PFIR.View = System.Windows.Forms.View.Details;
            this.PFIR.Visible = false;
            this.PFIR.Click += new System.EventHandler(this.PFIR_Click);
            this.PFIR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PFIR_MouseDown);
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Compensation";
            this.columnHeader13.Width = 110;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Value";
            this.columnHeader15.Width = 75;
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
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem24.Tag = "0~2";
            listViewItem24.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem23,
            listViewItem24});
            this.CellProperties.Location = new System.Drawing.Point(198, 189);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(174, 70);
            this.CellProperties.TabIndex = 21;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.SelectedIndexChanged += new System.EventHandler(this.CellProperties_SelectedIndexChanged);
            this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 98;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 73;
            // 
            // ActionUIMultiCyclicVoltammetry
            // 
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.PFIR);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.ScanProperties);
            this.Controls.Add(this.EndPointProperties);
            this.Name = "ActionUIMultiCyclicVoltammetry";
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each list's Click goes to the base HandleClick, and each MouseDown first stores the
		/// press position in m_iX and m_iY. WinForms raises MouseDown before Click, so the position
		/// is already set when HandleClick runs.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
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
		private void PFIR_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
		private void PFIR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;
			m_iY = e.Y;
		}
		public override void AdjustChildWindowsHeight()
		{
			// Sizes each list to its last row's bottom edge plus a 5-pixel margin; for example, a
			// last row ending at y=94 gives a height of 99.
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom + 5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom + 5);

			// ScanProperties and Limits are stacked under EndPointProperties, CellProperties under
			// Limits, and PFIR under InstrumentProperties. Each Location reads a Bottom computed
			// by an earlier statement, so the order of these statements matters.
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom + 5);

			Limits.Location = new System.Drawing.Point(Limits.Location.X, EndPointProperties.Bottom + 5);
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom + 5);

			CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Limits.Bottom + 5);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom + 5);

			PFIR.Location = new System.Drawing.Point(PFIR.Location.X, InstrumentProperties.Bottom + 5);
			PFIR.Size = new System.Drawing.Size(PFIR.Width, PFIR.Items[PFIR.Items.Count-1].Bounds.Bottom + 5);

		}

		public override int[] DefaultGraphTypeIndex()
		{
			// Returns a one-element array holding index 1 as this action's default graph choice.
			int[] defaultGraph = new int[1]{1};
			return defaultGraph;
		}

		#region Getter/Setter Functions
		/// <summary>
		/// Concatenates commands with no separator between them. Without vertex holds it emits one
		/// DCRapCV that covers all cycles. With any hold it emits a ramp from vertex 1 to vertex 2,
		/// an optional hold, a ramp back, another optional hold, then LoopBak. An optional DCRamp_
		/// from the initial potential comes first and one to the final potential last.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				// Every read resets both counters, so iScriptParts reflects only the most recent
				// script built.
				iLoopBackCnt = 0;
				string strScript = "";
				iScriptParts = 0;

				// The initial ramp runs from the initial potential to vertex 1 at the scan rate.
				// When row 0 is Not Used, only the loop counter advances, so both branches leave
				// iLoopBackCnt at 1.
				if (EndPointProperties.Items[0].Text != "Not Used")
				{
					strScript = strScript + "DCRamp_(";
					iScriptParts++;
					iLoopBackCnt++;
					// Applied potentials are divided by AppliedVoltageScaleFactor and multiplied
					// by VoltagePolarityMultiplier before formatting. For example, 0.5 V with
					// factor 1 and multiplier -1 becomes -0.5. Scan rate, limit values and
					// resistance are only culture-converted.
					strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strScript = strScript + EndPointProperties.Items[0].SubItems[2].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";		
					strScript = strScript + EndPointProperties.Items[1].SubItems[2].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + "0,";
					strScript = strScript + "ANALOG,";
					strScript = strScript + "PSTAT,";
					// The limit type goes through FixupLimitText, followed by the direction and
					// value, for both limit rows in turn.
					strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
					strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
					strScript = strScript + InstrumentProperties.Items[0].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + PFIR.Items[1].SubItems[1].Text + ",";
					strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
					// Every command except the final-potential ramp writes a literal Yes in this
					// slot; only that ramp takes CellProperties row 0.
					strScript = strScript + "Yes,";
					strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + "Fast)";
				}
				else
				{
					iLoopBackCnt++;
				}

				// When both vertex hold cells read exactly 0 (a text comparison), the cycling
				// collapses into one DCRapCV that receives the cycle count itself. The property
				// then returns early, without LoopBak or hold commands.
				if (EndPointProperties.Items[1].SubItems[3].Text == "0" && EndPointProperties.Items[2].SubItems[3].Text == "0")
				{
					strScript = strScript + "DCRapCV(";
					iScriptParts++;
					strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strScript = strScript + EndPointProperties.Items[1].SubItems[2].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strScript = strScript + EndPointProperties.Items[2].SubItems[2].Text + ",";
					
					// The third potential pair repeats vertex 1 with its versus setting.
					strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strScript = strScript + EndPointProperties.Items[1].SubItems[2].Text + ",";

					strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + "0,";
					// The cycle count goes directly into DCRapCV here; the hold path instead uses
					// LoopBak with cycles minus one.
					strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
					strScript = strScript + "ANALOG,";
					strScript = strScript + "PSTAT,";
					strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
					strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
					strScript = strScript + InstrumentProperties.Items[0].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + PFIR.Items[1].SubItems[1].Text + ",";
					strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + "Yes,";
					strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + "Fast)";


					//Need to determine if scan is one or two cycle
					if (EndPointProperties.Items[3].Text != "Not Used")
					{
						
						// The closing ramp starts at 0 vs Previous and ends at the final
						// potential, at the same scan rate.
						strScript = strScript + "DCRamp_(";
						iScriptParts++;
						strScript = strScript + "0,";
						strScript = strScript + "vs Previous,";
						strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
						strScript = strScript + EndPointProperties.Items[3].SubItems[2].Text + ",";
						strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
						strScript = strScript + "0,";
						strScript = strScript + "ANALOG,";
						strScript = strScript + "PSTAT,";
						strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
						strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
						strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
						strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
						strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
						strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
						strScript = strScript + InstrumentProperties.Items[0].SubItems[1].Text + ",";
						strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
						strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
						strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
						strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
						strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
						strScript = strScript + ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
						strScript = strScript + PFIR.Items[1].SubItems[1].Text + ",";
						strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
						// Only this closing ramp carries the Leave Cell ON setting instead of a
						// literal Yes.
						strScript = strScript + CellProperties.Items[0].SubItems[1].Text + ",";
						strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
						strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
						strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
						strScript = strScript + "Fast)";
					}
					return strScript;

				}

				// Hold path: the first ramp runs from vertex 1 to vertex 2 and counts toward both
				// counters.
				strScript = strScript + "DCRamp_(";
			
				iLoopBackCnt++;
				iScriptParts++;
				double dPotential = (Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier;
				double dPotential2 = (Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier;
				strScript = strScript + ConvertNDStoEnglishCulture(dPotential.ToString()) + ",";
				strScript = strScript + EndPointProperties.Items[1].SubItems[2].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";		
				strScript = strScript + EndPointProperties.Items[2].SubItems[2].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strScript = strScript + "0,";
				strScript = strScript + "ANALOG,";
				strScript = strScript + "PSTAT,";
				strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				strScript = strScript + InstrumentProperties.Items[0].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
				strScript = strScript + PFIR.Items[1].SubItems[1].Text + ",";
				strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
				strScript = strScript + "Yes,";
				strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
				strScript = strScript + "Fast)";


				double dSamplingPer;
				// A nonzero vertex 2 hold adds a DCStatc at vertex 2 lasting the hold time.
				if (EndPointProperties.Items[2].SubItems[3].Text != "0")
				{
					strScript = strScript + "DCStatc(";
					
					iLoopBackCnt++;
					iScriptParts++;
					strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strScript = strScript + EndPointProperties.Items[2].SubItems[2].Text + ",";

					// The sampling period is 0.000305 / scan rate × 65535 / 1000, capped at the
					// hold time. At 1 V/s this is 0.019988175 s. With a 5 s hold the cap does not
					// apply, and the #.###### pattern writes .019988, since that pattern prints no
					// leading zero. A 0.01 s hold gives .01.
					dSamplingPer = 0.000305/Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)*65535/1000;
					dSamplingPer = Math.Min(dSamplingPer, Convert.ToDouble(EndPointProperties.Items[2].SubItems[3].Text));
					strScript = strScript + ConvertNDStoEnglishCulture(dSamplingPer.ToString("#.######")) + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[3].Text) + ",";
					// Acquire at Hold Yes writes 4/4; any other text writes NONE.
					if (EndPointProperties.Items[2].SubItems[4].Text == "Yes")
					{
						strScript = strScript + "4/4,";
					}
					else
					{
						strScript = strScript + "NONE,";
					}
					strScript = strScript + "PSTAT,";
					strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
					strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
					// Hold commands pass the current range through DetermineCurrentRange instead
					// of using the raw text, and add a literal 0 before the voltage range.
					strScript = strScript + DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + PFIR.Items[1].SubItems[1].Text + ",";
					strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + "Yes,";
					strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strScript = strScript + "0,";
					strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + "Fast)";
				}

				// The return ramp runs from vertex 2 back to vertex 1; dPotential2 supplies its
				// start.
				strScript = strScript + "DCRamp_(";
				iLoopBackCnt++;
				iScriptParts++;
				dPotential = (Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier;
				dPotential2 = (Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier;
				strScript = strScript + ConvertNDStoEnglishCulture(dPotential2.ToString()) + ",";
				strScript = strScript + EndPointProperties.Items[2].SubItems[2].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";		
				strScript = strScript + EndPointProperties.Items[1].SubItems[2].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
				strScript = strScript + "0,";
				strScript = strScript + "ANALOG,";
				strScript = strScript + "PSTAT,";
				strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				strScript = strScript + InstrumentProperties.Items[0].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strScript = strScript + ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
				strScript = strScript + PFIR.Items[1].SubItems[1].Text + ",";
				strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
				strScript = strScript + "Yes,";
				strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
				strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
				strScript = strScript + "Fast)";


				
				// A nonzero vertex 1 hold adds a matching DCStatc at vertex 1, which closes the
				// repeated block.
				if(EndPointProperties.Items[1].SubItems[3].Text != "0")
				{
					strScript = strScript + "DCStatc(";
					iLoopBackCnt++;
					iScriptParts++;
					strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
					strScript = strScript + EndPointProperties.Items[1].SubItems[2].Text + ",";

					dSamplingPer = 0.000305/Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)*65535/1000;
					dSamplingPer = Math.Min(dSamplingPer, Convert.ToDouble(EndPointProperties.Items[1].SubItems[3].Text));
					strScript = strScript + ConvertNDStoEnglishCulture(dSamplingPer.ToString("#.######")) + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[3].Text) + ",";
					if (EndPointProperties.Items[1].SubItems[4].Text == "Yes")
					{
						strScript = strScript + "4/4,";
					}
					else
					{
						strScript = strScript + "NONE,";
					}
					strScript = strScript + "PSTAT,";
					strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
					strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
					strScript = strScript + DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + PFIR.Items[1].SubItems[1].Text + ",";
					strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + "Yes,";
					strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strScript = strScript + "0,";
					strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + "Fast)";
				}


				// LoopBak receives iLoopBackCnt-1, the number of segments in the repeated block,
				// and cycles-1. With both holds iLoopBackCnt is 5, so 3 cycles give LoopBak(4,2);
				// with one hold the result is LoopBak(3,2). A cycle count of 0 or less emits no
				// LoopBak.
				int cyc = Convert.ToInt32(ScanProperties.Items[1].SubItems[1].Text);
				if(cyc > 0)
				{
					strScript = strScript + "LoopBak(";
					iScriptParts++;
					strScript = strScript + (iLoopBackCnt-1).ToString() + ",";
					strScript = strScript + (cyc-1).ToString() + ")";
				}

				// Optional closing ramp, built the same way as in the no-hold path.
				if (EndPointProperties.Items[3].Text != "Not Used")
				{
					strScript = strScript + "DCRamp_(";
					iScriptParts++;
					strScript = strScript + "0,";
					strScript = strScript + "vs Previous,";
					strScript = strScript + ConvertNDStoEnglishCulture(((Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text))/InstrumentLimts.AppliedVoltageScaleFactor*InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";		
					strScript = strScript + EndPointProperties.Items[3].SubItems[2].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + "0,";
					strScript = strScript + "ANALOG,";
					strScript = strScript + "PSTAT,";
					strScript = strScript + FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[0].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
					strScript = strScript + FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
					strScript = strScript + Limits.Items[1].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
					strScript = strScript + InstrumentProperties.Items[0].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[2].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[3].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[4].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[5].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[8].SubItems[1].Text + ",";
					strScript = strScript + ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
					strScript = strScript + PFIR.Items[1].SubItems[1].Text + ",";
					strScript = strScript + CellProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + CellProperties.Items[0].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[6].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[7].SubItems[1].Text + ",";
					strScript = strScript + InstrumentProperties.Items[1].SubItems[1].Text + ",";
					strScript = strScript + "Fast)";
				}

				return strScript;
			}
		}
		/// <summary>
		/// Returns the count from the most recent ActionScript read, so ActionScript must be read
		/// first; before any read it is 0. With both end ramps, both holds and cycles above 0 the
		/// count is 7: four block segments, LoopBak and two end ramps. The DCRapCV path gives at
		/// most 3.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return iScriptParts;
		}
		public override bool AcqInProgress
		{
			set 
			{
				// Enables the panel only when no acquisition is running and
				// Administration.CanModifyProperties allows edits; any other case disables it.
				if(value == false && Administration.CanModifyProperties())
				{
					Enabled = true;
				}
				else
				{
					Enabled = false;
				}
			}
		}
		#endregion

		#region Overridable Functions
		/// <summary>
		/// Reacts to a choice made in lb for the row named strProperty. Most rows are matched by
		/// resource string, but Voltage Range and the row-0/row-3 endpoint names are matched by
		/// English literal.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			// Enabled shows PFIR and any other choice hides it. This check stands apart from the
			// if/else chain below.
			if (strProperty == PowerSTAT.Languages.Strings.IRCompensation)
			{
				string strCompVal = lb.Text;
				if (strCompVal == "Enabled")
				{
					PFIR.Visible = true;
				}
				else
				{
					PFIR.Visible = false;
				}
			}

			if (strProperty == PowerSTAT.Languages.Strings.CurrentRange)
			{
				// Auto disables iR compensation exactly as the constructor does; other ranges only
				// restore the row's colour and keep its value.
				string strRangeVal = lb.Text;
				if (strRangeVal == "Auto")
				{
					InstrumentProperties.Items[8].ForeColor = System.Drawing.Color.DimGray;
					InstrumentProperties.Items[8].SubItems[1].Text = "Disabled";
					PFIR.Visible = false;
				}
				else
				{
					InstrumentProperties.Items[8].ForeColor = SystemColors.WindowText;
				}

				// On BRILAVEL4000 the high ranges 200mA, 2A and 20A force a differential
				// electrometer and grey it out; other ranges only restore the colour and keep the
				// current mode.
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					if (strRangeVal == "200mA" || strRangeVal == "2A" || strRangeVal == "20A")
					{
						InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
					}
					else
					{
						InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
					}
				}
			}
			else if (strProperty == "Voltage Range")
			{
				// A new voltage range is stored in VoltageRange. Each of the four endpoint values
				// is then clamped into the applied-potential bounds for its own Versus setting.
				VoltageRange =  lb.Text;
				//Need to adjust all appliedvoltage
				double dAppliedPoten;
				string strVersus;
				double dMaxAppliedPotential;
				double dMinAppliedPotential;

				// Rows 0 and 3 are clamped even when they read Not Used, so their stored values
				// stay in range too.
				dAppliedPoten = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				strVersus = EndPointProperties.Items[0].SubItems[2].Text;

				// vs Ref uses MaxAppliedPotential and MinAppliedPotential; any other Versus text,
				// such as vs OC, uses the highest-range bounds. For example, 7 vs Ref with a
				// maximum of 6 becomes 6.
				dMaxAppliedPotential = (strVersus == "vs Ref")?MaxAppliedPotential:HighestRangeMaxAppliedPotential;
				dMinAppliedPotential = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;

				if (dAppliedPoten > dMaxAppliedPotential)
				{
					// Clamped values are written in the current culture, matching the displayed
					// number format.
					EndPointProperties.Items[0].SubItems[1].Text = dMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
				}
				if (dAppliedPoten < dMinAppliedPotential)
				{
					EndPointProperties.Items[0].SubItems[1].Text = dMinAppliedPotential.ToString(CultureInfo.CurrentCulture);
				}

				dAppliedPoten = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
				strVersus = EndPointProperties.Items[1].SubItems[2].Text;
				dMaxAppliedPotential = (strVersus == "vs Ref")?MaxAppliedPotential:HighestRangeMaxAppliedPotential;
				dMinAppliedPotential = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;

				if (dAppliedPoten > dMaxAppliedPotential)
				{
					EndPointProperties.Items[1].SubItems[1].Text = dMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
				}
				if (dAppliedPoten < dMinAppliedPotential)
				{
					EndPointProperties.Items[1].SubItems[1].Text = dMinAppliedPotential.ToString(CultureInfo.CurrentCulture);
				}

				dAppliedPoten = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
				strVersus = EndPointProperties.Items[2].SubItems[2].Text;
				dMaxAppliedPotential = (strVersus == "vs Ref")?MaxAppliedPotential:HighestRangeMaxAppliedPotential;
				dMinAppliedPotential = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;

				if (dAppliedPoten > dMaxAppliedPotential)
				{
					EndPointProperties.Items[2].SubItems[1].Text = dMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
				}
				if (dAppliedPoten < dMinAppliedPotential)
				{
					EndPointProperties.Items[2].SubItems[1].Text = dMinAppliedPotential.ToString(CultureInfo.CurrentCulture);
				}

				dAppliedPoten = Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text);
				strVersus = EndPointProperties.Items[3].SubItems[2].Text;
				dMaxAppliedPotential = (strVersus == "vs Ref")?MaxAppliedPotential:HighestRangeMaxAppliedPotential;
				dMinAppliedPotential = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;

				if (dAppliedPoten > dMaxAppliedPotential)
				{
					EndPointProperties.Items[3].SubItems[1].Text = dMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
				}
				if (dAppliedPoten < dMinAppliedPotential)
				{
					EndPointProperties.Items[3].SubItems[1].Text = dMinAppliedPotential.ToString(CultureInfo.CurrentCulture);
				}
			}
			else if ((strProperty == PowerSTAT.Languages.Strings.Vertex1PotentialV) || (strProperty == PowerSTAT.Languages.Strings.Vertex2PotentialV ) || (strProperty == "Initial Potential (V)") || (strProperty == "Final Potential (V)" ) || (strProperty == "Not Used" ))
			{
				// For an endpoint row, lb.Text is taken as the newly chosen Versus value, and only
				// that row's potential is clamped against the matching bounds.
				string strVersus;
				double dMaxAppliedPotential;
				double dMinAppliedPotential;

				strVersus = lb.Text;
				dMaxAppliedPotential = (strVersus == "vs Ref")?MaxAppliedPotential:HighestRangeMaxAppliedPotential;
				dMinAppliedPotential = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;

				ListViewItem lvi = null;

				if (strProperty == "Initial Potential (V)")
				{
					lvi = EndPointProperties.Items[0];
				}
				else if (strProperty == PowerSTAT.Languages.Strings.Vertex1PotentialV)
				{
					lvi = EndPointProperties.Items[1];
				}
				else if (strProperty == PowerSTAT.Languages.Strings.Vertex2PotentialV)
				{
					lvi = EndPointProperties.Items[2];
				}
				else if (strProperty == "Final Potential (V)")
				{
					lvi = EndPointProperties.Items[3];
				}
					//Not Used
				else if (strProperty == "Not Used")
				{
					// Rows 0 and 3 can both be named Not Used, so the selection decides which one
					// is meant; if row 0 is not selected, row 3 is used.
					lvi = (EndPointProperties.Items[0].Selected)?EndPointProperties.Items[0]:EndPointProperties.Items[3];
				}

				if (lvi != null)
				{
					double dAppliedVoltage = Convert.ToDouble(lvi.SubItems[1].Text);
					if (dAppliedVoltage > dMaxAppliedPotential)
					{
						lvi.SubItems[1].Text = dMaxAppliedPotential.ToString(CultureInfo.CurrentCulture);
					}
					if (dAppliedVoltage < dMinAppliedPotential)
					{
						lvi.SubItems[1].Text = dMinAppliedPotential.ToString(CultureInfo.CurrentCulture);
					}
				}
					
			}
			
		}
		public override void Advanced(bool bEnable)
		{
			// Shows the instrument, limit and cell lists. PFIR reappears only when iR compensation
			// reads Enabled, and turning advanced view off hides all four.
			if(bEnable)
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
		/// Derives the greyed point counts. Each vertex ramp counts a fixed 1000 points, and the
		/// initial and final ramps 1000 each when used. Hold points are added where Acquire at Hold
		/// is Yes. At 1 V/s with a 2 s acquired hold at vertex 1, delay points are 100 and points
		/// per cycle are 2100. With 3 cycles and both end ramps, the total is 1000+1000+3×2100 =
		/// 8300.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double dInitialPotent = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double dVertex1Potent = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			double dVertex2Potent = Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
			double dVertex1Delay = Convert.ToDouble(EndPointProperties.Items[1].SubItems[3].Text);
			double dVertex2Delay = Convert.ToDouble(EndPointProperties.Items[2].SubItems[3].Text);
			double dFinalPotent = Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text);
			double dPotentialWindow = Math.Abs(Math.Max(dVertex1Potent, dVertex2Potent) - Math.Min(dVertex1Potent, dVertex2Potent));
			// Uses the same period formula as the DCStatc sampling in ActionScript: 0.019988175 s
			// at 1 V/s. A scan rate of 0 makes it positive infinity, which yields 0 delay points.
			double dTimePerPointTemp = 0.000305/Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)*65535/1000;
			double dTotalDelays = 0;
			// Hold time counts toward the points only where data is acquired during the hold.
			if (EndPointProperties.Items[1].SubItems[4].Text == "Yes")
			{
				dTotalDelays = dTotalDelays + dVertex1Delay;
			}
			if (EndPointProperties.Items[2].SubItems[4].Text == "Yes")
			{
				dTotalDelays = dTotalDelays + dVertex2Delay;
			}

			int iInitialPotent = 1000;
			int iVertexPotent = 1000;
			int iFinalPotent = 1000;
			if(EndPointProperties.Items[0].Text == "Not Used")
			{
				iInitialPotent = 0;
			}
			if(EndPointProperties.Items[3].Text == "Not Used")
			{
				iFinalPotent = 0;
			}

			// Adding 0.5 before the int cast rounds to nearest for non-negative values; for
			// example, 2/0.019988175 = 100.06 becomes 100.
			int iDelayPoints = (int)((dTotalDelays/dTimePerPointTemp) + 0.5);
			int iCycles = Convert.ToInt32(ScanProperties.Items[1].SubItems[1].Text);
			int iPointsPerCycle = iVertexPotent*2 + iDelayPoints;
			int iTotalPoints = iFinalPotent + iInitialPotent + iCycles*(iVertexPotent*2 + iDelayPoints);

			ScanProperties.Items[2].SubItems[1].Text = iPointsPerCycle.ToString();
			ScanProperties.Items[3].SubItems[1].Text = iTotalPoints.ToString();

			// TimePerPoint is one tenth of the ramp period; SetParameters inverts this same
			// relation.
			TimePerPoint = dTimePerPointTemp/10;
			TotalPoints = iTotalPoints;
			// Raised on every recalculation, including the one the constructor triggers.
			RaisePointsAndTimePerPointUpdatedEvent();
		}

		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dNewValue = Convert.ToDouble(strNewValue);
				// Endpoint rows are recognized by name, using the English literals for rows 0 and
				// 3 and resource strings for the vertices.
				if (lviSelectedItem.Text == "Not Used" ||
					lviSelectedItem.Text == "Initial Potential (V)" || 
					lviSelectedItem.Text == PowerSTAT.Languages.Strings.Vertex1PotentialV  || 
					lviSelectedItem.Text == PowerSTAT.Languages.Strings.Vertex2PotentialV  || 
					lviSelectedItem.Text == "Final Potential (V)" )
				{
					if(iSelSubItemIndex == 1)
					{
						// Column 1 is the potential; its bounds come from the row's Versus column
						// as it currently reads.
						string strVersus = lviSelectedItem.SubItems[2].Text;
						double dMaxAppliedPotential = (strVersus == "vs Ref")?MaxAppliedPotential:HighestRangeMaxAppliedPotential;
						double dMinAppliedPotential = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;

						if (dNewValue > dMaxAppliedPotential || dNewValue < dMinAppliedPotential)
						{
							return false;
						}
					}
					else if (iSelSubItemIndex == 3 && dNewValue > 4E6)
					{
						// Column 3 is the vertex hold time, which CanBeNegative and
						// CanBeFractional also restrict.
						return false;
					}
				}
				else if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.ScanRateVS)
				{
					if (dNewValue > InstrumentLimts.MaxScanRate)
					{
						return false;
					}
				}
				else if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.Cycles)
				{
					// A nonzero remainder marks a fractional cycle count.
					if ((dNewValue % 1) != 0)
					{
						return false;
					}
					if (dNewValue < 1)
					{
						return false;
					}
				}
				// Recalculates from the cells' current text once the value has passed; strNewValue
				// itself is not used, and a refused value skips this call.
				MakeAnyCalculations();

			}
			catch(Exception)
			{
			}

			return true;
		}

		/// <summary>
		/// Fills lb with the choices for the clicked cell, selected by the list's Name and by
		/// lvi.Index or the base member m_iSelSubItemIndex. Cells this method adds nothing for,
		/// such as every ScanProperties cell and the limit values, get no choices from here.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if (lv.Name == "EndPointProperties") 
			{
				// Column 0 offers renaming only for rows 0 and 3, which is how an end ramp is
				// switched on or off. Column 2 offers vs Ref or vs OC, and any other column gets
				// Yes/No.
				if (m_iSelSubItemIndex == 0)
				{
					if (lvi.Index == 0)
					{
						lb.Items.Add("Initial Potential (V)");
						lb.Items.Add("Not Used");
					}
					else if (lvi.Index == 3)
					{
						lb.Items.Add("Final Potential (V)");
						lb.Items.Add("Not Used");
					}
				}
				else if (m_iSelSubItemIndex == 2)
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
			else if (lv.Name == "ScanProperties") 
			{
					
			}
			else if (lv.Name == "InstrumentProperties") 
			{
				// Instrument choices come from the InstrumentLimts lists; rows 3 to 5 share the
				// Filters list.
				switch(lvi.Index)
				{
					case 0:
						foreach (string str in InstrumentLimts.CurrentRanges)
						{
							lb.Items.Add(str);
						}
						break;
					case 1:
						foreach (string str in InstrumentLimts.VoltageRanges)
						{
							lb.Items.Add(str);
						}
						break;
					case 2:
						foreach (string str in InstrumentLimts.Electrometer)
						{
							lb.Items.Add(str);
						}
						break;
					case 3: case 4:
					case 5:
						foreach (string str in InstrumentLimts.Filters)
						{
							lb.Items.Add(str);
						}
						break;
					case 6:
						foreach (string str in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(str);
						}
						break;
					case 7:
						foreach (string str in InstrumentLimts.LCIBandwidthLimits)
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
			else if (lv.Name == "Limits") 
			{
				// Column 0 offers the limit types and column 1 the direction.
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
				// Only the use-previous cell offers a choice; the resistance cell gets none from
				// here.
				if((lvi.Index == 1) && (m_iSelSubItemIndex == 1))
				{
					lb.Items.Add("No");
					lb.Items.Add("Yes");
				}
			}
			else if (lv.Name == "CellProperties") 
			{
				switch(lvi.Index)
				{
					case 0:
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1:
						lb.Items.Add("External");
						// Internal is offered only when InstrumentLimts.IsInternalCellSupported.
						if(InstrumentLimts.IsInternalCellSupported)
						{
							lb.Items.Add("Internal");
						}
						break;
				}
			}
		}
		#endregion

		#region Modified Get/Set Functions
		/// <summary>
		/// Counts segments per cycle as 4 with both vertex holds, 3 with one and 1 with none,
		/// multiplies by Cycles(), then adds one per used end ramp. For example, one hold, 3 cycles
		/// and both ends used give 3×3+2 = 11. The hold tests are text comparisons against 0,
		/// matching ActionScript.
		/// </summary>
		public override int GetNumberOfInternalSegments() 
		{
			int iSegments = 0;
			if(EndPointProperties.Items[1].SubItems[3].Text != "0" && EndPointProperties.Items[2].SubItems[3].Text != "0")
			{
				iSegments = iSegments + 4;
			}
			else if(EndPointProperties.Items[1].SubItems[3].Text != "0" || EndPointProperties.Items[2].SubItems[3].Text != "0")
			{
				iSegments = iSegments + 3;
			}
			else 
			{
				iSegments = iSegments + 1;
			}

			iSegments = iSegments*Cycles();

			if(EndPointProperties.Items[0].Text != "Not Used")
			{
				iSegments = iSegments + 1;
			}
			if(EndPointProperties.Items[3].Text != "Not Used")
			{
				iSegments = iSegments + 1;
			}

			return iSegments;
		}

		public override int Cycles() 
		{
			// Parses the cycles cell. Convert.ToInt32 throws on fractional text, which CheckLimits
			// refuses on edit.
			return Convert.ToInt32(ScanProperties.Items[1].SubItems[1].Text);
		}

		public override string ActionName
		{
			get
			{
				// Fixed English name, written as the Name key by SaveToFile and used as the
				// heading of GetParameters.
				return "Cyclic Voltammetry (Multiple Cycles)";
			}
		}
		#endregion

		#region File Input/Output Functions
		/// <summary>
		/// Writes every cell into the section the public overloads have just selected. Header keys
		/// come first, then resource-keyed values under en-US, so the keys match those the
		/// constructor reads. Numeric cells go through ConvertNDStoEnglishCulture.
		/// </summary>
		private void SaveToFile(PARFile2 PARFile)
		{
			
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			// Segments takes the value of GetNumberOfInternalSegments at save time.
			PARFile.SetKeyValue("Segments", GetNumberOfInternalSegments().ToString());
			// Flag is 3 when both end ramps are used, 1 for initial only and 2 for final only;
			// with neither, no Flag key is written.
			if (EndPointProperties.Items[0].Text != "Not Used" && EndPointProperties.Items[3].Text != "Not Used")
			{
				PARFile.SetKeyValue("Flag", "3");
			}
			else
			{
				if (EndPointProperties.Items[0].Text != "Not Used")
				{
					PARFile.SetKeyValue("Flag", "1");
				}
				if (EndPointProperties.Items[3].Text != "Not Used")
				{
					PARFile.SetKeyValue("Flag", "2");
				}
			}

			CultureInfo oldculture = PowerSTAT.Languages.Strings.Culture;
			PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

			//Endpoint Properties
			if (EndPointProperties.Items[0].Text != "Not Used")
			{
				// Row 0 is saved under Initial Potential (V) or Not Used1, matching the
				// constructor's two lookups; this call does not write the other key.
				PARFile.SetKeyValue("Initial Potential (V)," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
				PARFile.SetKeyValue("Initial Potential (V)," + PowerSTAT.Languages.Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
			}
			else
			{
				PARFile.SetKeyValue("Not Used1," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
				PARFile.SetKeyValue("Not Used1," + PowerSTAT.Languages.Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
			}

			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Vertex1PotentialV  + "," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Vertex1PotentialV  + "," + PowerSTAT.Languages.Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Vertex1PotentialV  + "," + PowerSTAT.Languages.Strings.VertexHold, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[3].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Vertex1PotentialV  + "," + PowerSTAT.Languages.Strings.AcquireAtHold, EndPointProperties.Items[1].SubItems[4].Text);

			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Vertex2PotentialV  + "," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Vertex2PotentialV  + "," + PowerSTAT.Languages.Strings.Versus, EndPointProperties.Items[2].SubItems[2].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Vertex2PotentialV  + "," + PowerSTAT.Languages.Strings.VertexHold, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[3].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Vertex2PotentialV  + "," + PowerSTAT.Languages.Strings.AcquireAtHold, EndPointProperties.Items[2].SubItems[4].Text);

			if (EndPointProperties.Items[3].Text != "Not Used")
			{
				PARFile.SetKeyValue("Final Potential (V)," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
				PARFile.SetKeyValue("Final Potential (V)," + PowerSTAT.Languages.Strings.Versus, EndPointProperties.Items[3].SubItems[2].Text);
			}
			else
			{
				PARFile.SetKeyValue("Not Used2," + PowerSTAT.Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
				PARFile.SetKeyValue("Not Used2," + PowerSTAT.Languages.Strings.Versus, EndPointProperties.Items[3].SubItems[2].Text);
			}

			//Scan Properties
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ScanRateVS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			// Cycles is culture-converted, while the derived counts below are saved exactly as
			// displayed.
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.Cycles, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.PointsPerCycle, ScanProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);

			//Instrument Properties
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
			// Literal key, matching the constructor's read.
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.IRCompensation, InstrumentProperties.Items[8].SubItems[1].Text);

			
			//Cell Properties
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);

			//PFIR(Compensation)
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.UserDefinedOhms, ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(PowerSTAT.Languages.Strings.UsePrevious, PFIR.Items[1].SubItems[1].Text);
			

			// The base helper writes the two limit rows while the en-US culture is still active.
			SaveCommonLimits(Limits, PARFile);

			PowerSTAT.Languages.Strings.Culture = oldculture;

		}

		/// <summary>
		/// Selects the section named tag, calls Remove, then adds and selects the tag again before
		/// writing. If any of those calls throws, the catch only adds and selects the tag. Either
		/// way the private SaveToFile then writes into the selected section.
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
			catch(Exception)
			{
				PARFile.Add(tag);
				PARFile.Tag = tag;
			}

			SaveToFile(PARFile);
		}
		/// <summary>
		/// The same sequence for a section named Action plus the index, for example Action3 for
		/// iIndex 3.
		/// </summary>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag = "Action" + iIndex.ToString();
				PARFile.Remove();
				PARFile.Add("Action" + iIndex.ToString());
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
		/// Builds a readable summary: one line per endpoint row with name, value and versus. A hold
		/// line follows wherever the Acquire at Hold cell is non-empty, which in the designer
		/// layout means only the vertex rows. The remaining lists go through the base
		/// GetCommonParameters in a fixed order.
		/// </summary>
		public override string GetParameters()
		{	
			string strParameter = ActionName + ":\n";
			
			foreach(ListViewItem lvi in EndPointProperties.Items)
			{
				strParameter = strParameter + "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + " " + lvi.SubItems[2].Text + "\n";
				
				if(lvi.SubItems[4].Text != null && lvi.SubItems[4].Text != "")
				{
					strParameter = strParameter + "    " + PowerSTAT.Languages.Strings.VertexDelay + " = " + lvi.SubItems[3].Text + "s, " + PowerSTAT.Languages.Strings.DataAcquiredDuringDelay + " = " + lvi.SubItems[4].Text + "\n";
				}
			}

			strParameter = strParameter + GetCommonParameters(ScanProperties);
			strParameter = strParameter + GetCommonParameters(InstrumentProperties);
			strParameter = strParameter + GetCommonParameters(PFIR);
			strParameter = strParameter + GetCommonParameters(CellProperties);
			strParameter = strParameter + GetCommonParameters(Limits);

			return strParameter;
		}
		#endregion

		#region Limit Checking Functions
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			// Returns false for cycles and for column 3 of either vertex row, as well as for the
			// rows named StepHeightMV and StepTimeS. All other cells, potentials included, may
			// take negative values.
			if(lviSelectedItem.Text == PowerSTAT.Languages.Strings.StepHeightMV  || lviSelectedItem.Text == PowerSTAT.Languages.Strings.StepTimeS || lviSelectedItem.Text == PowerSTAT.Languages.Strings.Cycles || (lviSelectedItem.Text == PowerSTAT.Languages.Strings.Vertex1PotentialV  && iSelSubItemIndex == 3 || lviSelectedItem.Text == PowerSTAT.Languages.Strings.Vertex2PotentialV && iSelSubItemIndex == 3))
			{
				return false;
			}

			return true;
		}

		protected override bool CanBeFractional(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			// Only vertex hold times (column 3 of the vertex rows) must be whole numbers here;
			// cycles are kept whole by CheckLimits instead.
			if((lviSelectedItem.Text == PowerSTAT.Languages.Strings.Vertex1PotentialV) && (iSelSubItemIndex == 3) || (lviSelectedItem.Text == PowerSTAT.Languages.Strings.Vertex2PotentialV) && (iSelSubItemIndex == 3))
			{
				return false;
			}

			return true;
		}
		#endregion

		#region Updater Functions
		public override void UpdateProperties()
		{
			//Instrument Properties
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			// Restores normal colours on the current-range and electrometer rows first, so the
			// greying below reflects only the current hardware.
			InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;

			// With a booster defined, the first current range and a Differential electrometer are
			// forced and both rows are greyed.
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
			}

			// Runs after the booster rule, so when the instrument has a single electrometer
			// option, that option replaces Differential.
			if (InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
			}
			
			// With no voltage ranges in InstrumentLimts, the voltage range row is greyed;
			// otherwise its colour is restored.
			if(InstrumentLimts.VoltageRanges == null)
			{

				InstrumentProperties.Items[1].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
			else
			{
				InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[1].SubItems[1].ForeColor = SystemColors.WindowText;
			}


		}
		public override void SetParameters(double dTimePerPoint, int iTotalPoints, int iCycles)
		{
			// Inverts MakeAnyCalculations' time per point into a scan rate: 0.000305 /
			// dTimePerPoint × 65535 / 1000 / 10. For example, 0.0019988175 s gives 1 V/s. The
			// cycle count is then set, iTotalPoints is not read, and the counts are recomputed.
			double dScanRate = 0.000305/dTimePerPoint*65535/1000/10;
			ScanProperties.Items[0].SubItems[1].Text = dScanRate.ToString("0.#########",System.Globalization.CultureInfo.CurrentCulture);
			ScanProperties.Items[1].SubItems[1].Text = iCycles.ToString();
			MakeAnyCalculations();
		}
		#endregion

		private void CellProperties_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
