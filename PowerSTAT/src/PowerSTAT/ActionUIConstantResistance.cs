/*
 * A Windows Forms panel that edits one constant-resistance step in five list views: end point,
 * scan, instrument, cell and limits. The constructor fills the cells from a PAR file section while
 * Strings is set to en-US, then passes the numeric cells through ConvertNDStoCurrentCulture for
 * display. SaveToFile reverses that path, and ActionScript turns the same cells into one
 * positional EDCStat(...) command string. The base-class edit hooks (ListBoxSelChange,
 * ListBoxLostFocus, CheckLimits, CheckLimitsOnEditLeave, LoadListBox) keep units consistent and
 * recompute point counts through MakeAnyCalculations. Nearly every method addresses cells by fixed
 * row index, so the row order built in InitializeComponent is shared state that all of them depend
 * on.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using WeifenLuo.WinFormsUI;
using static VersaStatCommonDefinitions;
using VersaStatLimits;
using PowerSTAT.Languages;

#endregion

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUIConstantResistance
	/// </summary>
	public class ActionUIConstantResistance : ActionUI
	{
		/// <summary>
		/// Rows by index: 0 time per point, 1 duration (unit in the label), 2 delta resolution, 3
		/// delta E in mV, 4 delta Q (unit in the label), 5 min total points, 6 max total points;
		/// reordering rows breaks every indexed access below.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;

		/// <summary>
		/// One row only: its label carries the resistance unit and its value column holds the
		/// target resistance in that unit.
		/// </summary>
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;

		/// <summary>
		/// Two limit rows, each with quantity, direction and value columns; ActionScript always
		/// emits exactly these two.
		/// </summary>
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Designer container released in Dispose; it stays null unless the designer adds
		/// components to it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ActionUIConstantResistance(Device _Device, 
			VersaStatLimits.Limits limits, 
			string strParentNode,
			PARFile2 PARFile)
			: base(_Device, limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must follow InitializeComponent, because it writes into the columns and items
			// created there.
			LocalLanguageSupport();

			//
			//	Set attributes from PAR file
			//
			System.Globalization.CultureInfo sCurrentCulture = Strings.Culture;
			// While this culture is set, the Strings keys resolve to their en-US text, so lookups
			// use the same key names that SaveToFile writes under the same culture.
			Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			// Any exception not caught locally ends loading at that point, and the remaining cells
			// keep their designer defaults; the culture restore after the catch still runs.
			try 
			{
				// The PMC200 defaults are taken from the limits object's default indices, not from
				// the designer text.
				if(m_ParentDevice.PMC200)
				{
					// PMC200 defaults are written before the file is read. The filter lookups below are
					// skipped for that device, which offers only its default filter;
					// the bandwidth is read from the file.
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
				}
				// This only changes the shown default; row 3 is read from the file further down,
				// and that value replaces this one.
				if(limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
				}
				// The PAR file itself is rewritten, so the later read of row 7, and any later
				// save, see "High Speed" instead of "1MHz".
				if(limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
				{
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
				}
				// The unit is encoded in the key name: each resistance unit key is tried in turn,
				// and the first that resolves supplies both the value and the row label. A lookup
				// that throws moves on to the next unit. If none resolves, the designer label
				// "Resistance (ohms)" and value 20 stay.
				foreach (string strNext in InstrumentLimts.ResistanceUnits) 
				{
					try 
					{
						EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue( strNext );
						EndPointProperties.Items[0].SubItems[0].Text = strNext;
						break;
					}
					catch( Exception ) {}
				}

				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue( Strings.TimePerPointS );
				// The duration key follows the same pattern, so the label becomes whichever
				// duration-unit key is present in the file.
				foreach (string strNext in InstrumentLimts.DurationUnits) 
				{
					try 
					{
						ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue( strNext );
						ScanProperties.Items[1].SubItems[0].Text = strNext;
						break;
					}
					catch( Exception ) {}
				}
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue( Strings.DeltaResolution );
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue( Strings.DeltaE_mV );
				// mC is tried first with mAh as the fallback; if the mAh lookup also throws, the
				// outer catch ends loading.
				String strDeltaQUnits = "Delta Q (mC)";
				try 
				{
					ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue( strDeltaQUnits );
				}
				catch (Exception) 
				{
					strDeltaQUnits = "Delta Q (mAh)";
					ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue( strDeltaQUnits );
				}
				// The label records the unit that was found; ListBoxSelChange, LoadListBox,
				// ActionScript and SaveToFile all read it back.
				ScanProperties.Items[4].Text = strDeltaQUnits;

				ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue( Strings.MinTotalPoints );
				ScanProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue( Strings.MaxTotalPoints );
			
				//
				//	InstrumentProperties
				//
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
				// The VoltageRange key is optional and uses a literal name, so a missing key
				// leaves "+/-6V" without stopping the load.
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch (Exception) {}

				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue( Strings.AcquisitionMode );
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue( Strings.ElectrometerMode );
				// For PMC200 the three filter rows keep the defaults written at the top of this
				// block.
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue( Strings.EFilter );
				// The E2 filter key is optional; a miss keeps "Auto" and loading continues.
				try
				{
					InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue( Strings.E2Filter );
				}
				catch( Exception ) {} 
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue( Strings.IFilter );
				}
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue( Strings.BandwidthLimit );
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue( Strings.LCIBandwidthLimit );
				
				//
				//	Cell Properties
				//
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue( Strings.LeaveCellON );
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue( Strings.CellToUse );

				//
				//	Limits
				//
				LoadCommonLimits( Limits, PARFile );
			}
			catch( System.Exception )
			{
			}

			//
			// Restore the culture to the current user culture.
			//
			Strings.Culture = sCurrentCulture;
			// This runs after the culture restore and touches only rows with possibly fractional
			// values; rows 2, 5 and 6 are left as read, and SaveToFile also writes them without
			// conversion.
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[3].SubItems[1].Text);
			ScanProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[4].SubItems[1].Text);
			// The E2 filter row is only greyed; its value is still saved and placed in the script.
			if( ! m_ParentDevice.Has6WireMeasurement )
			{
				InstrumentProperties.Items[5].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
			// Each of the five list views is then added to the base class's m_capabilities.
			ActionId = ACTIONID.CONSTANTRESISTANCE;
            m_capabilities.Add( EndPointProperties );
            m_capabilities.Add( Limits );
            m_capabilities.Add( ScanProperties );
            m_capabilities.Add( CellProperties );
            m_capabilities.Add( InstrumentProperties );
		}

		/// <summary>
		/// Replaces headers and fixed labels with localized text. The end point row, duration,
		/// delta Q and voltage range labels are left alone, because code elsewhere compares those
		/// labels against literal English strings.
		/// </summary>
		private void LocalLanguageSupport()
		{
			Limits.Columns[0].Text = Strings.Limits;
			Limits.Columns[1].Text = Strings.Direction;
			Limits.Columns[2].Text = Strings.Value;
			EndPointProperties.Columns[0].Text = Strings.StepProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;
			ScanProperties.Items[0].Text = Strings.TimePerPointS;
			ScanProperties.Items[2].Text = Strings.DeltaResolution;
			ScanProperties.Items[3].Text = Strings.DeltaE_mV;
			ScanProperties.Items[5].Text = Strings.MinTotalPoints;
			ScanProperties.Items[6].Text = Strings.MaxTotalPoints;
			InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Strings.Value;
			InstrumentProperties.Items[0].Text = Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Strings.AcquisitionMode;
			InstrumentProperties.Items[3].Text = Strings.ElectrometerMode;
            InstrumentProperties.Items[4].Text = Strings.EFilter;
            InstrumentProperties.Items[5].Text = Strings.E2Filter;
            InstrumentProperties.Items[6].Text = Strings.IFilter;
            InstrumentProperties.Items[7].Text = Strings.BandwidthLimit;
            InstrumentProperties.Items[8].Text = Strings.LCIBandwidthLimit;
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
			// Standard dispose pattern: managed components are released only when called from
			// Dispose(), not from a finalizer.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Resolution"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta E (mV)"),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Delta Q (mAh)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
																													 "Min. Total Points",
																													 "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
																													 "Max Total Points",
																													 "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Resistance (ohms)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "20", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "200mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Differential", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																																							 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			this.ScanProperties = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.EndPointProperties = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.Limits = new System.Windows.Forms.ListView();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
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
			listViewItem1.Tag = "0~1";
			listViewItem1.UseItemStyleForSubItems = false;
			listViewItem2.Tag = "2~1";
			listViewItem2.UseItemStyleForSubItems = false;
			listViewItem3.Tag = "0~1";
			listViewItem3.UseItemStyleForSubItems = false;
			listViewItem4.Tag = "0~1";
			listViewItem4.UseItemStyleForSubItems = false;
			listViewItem5.Tag = "2~1";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem6.Tag = "0~0";
			listViewItem7.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem1,
																							listViewItem2,
																							listViewItem3,
																							listViewItem4,
																							listViewItem5,
																							listViewItem6,
																							listViewItem7});
			this.ScanProperties.Location = new System.Drawing.Point(0, 74);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 183);
			this.ScanProperties.TabIndex = 20;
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
			this.columnHeader7.Width = 86;
			// 
			// EndPointProperties
			// 
			this.EndPointProperties.AutoArrange = false;
			this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnHeader1,
																								 this.columnHeader2});
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem8.Tag = "2~1";
			listViewItem8.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							   listViewItem8});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(192, 68);
			this.EndPointProperties.TabIndex = 19;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Step Properties";
			this.columnHeader1.Width = 105;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 102;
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
			listViewItem9.Tag = "2~2~1";
			listViewItem9.UseItemStyleForSubItems = false;
			listViewItem10.Tag = "2~2~1";
			listViewItem10.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					listViewItem9,
																					listViewItem10});
			this.Limits.Location = new System.Drawing.Point(198, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(196, 68);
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
			this.columnHeader10.Width = 78;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 65;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
			this.columnHeader12.Width = 51;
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
			listViewItem11.Tag = "0~2";
			listViewItem11.UseItemStyleForSubItems = false;
			listViewItem12.Tag = "0~2";
			listViewItem12.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem11,
																							listViewItem12});
			this.CellProperties.Location = new System.Drawing.Point(400, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 68);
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
			this.columnHeader14.Width = 99;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 67;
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
			listViewItem13.Tag = "0~2";
			listViewItem13.UseItemStyleForSubItems = false;
			listViewItem14.Tag = "0~2";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~2";
			listViewItem15.UseItemStyleForSubItems = false;
			listViewItem16.Tag = "0~2";
			listViewItem16.UseItemStyleForSubItems = false;
			listViewItem17.Tag = "0~2";
			listViewItem17.UseItemStyleForSubItems = false;
			listViewItem18.Tag = "0~2";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem19.Tag = "0~2";
			listViewItem19.UseItemStyleForSubItems = false;
			listViewItem20.Tag = "0~2";
			listViewItem20.UseItemStyleForSubItems = false;
			listViewItem21.Tag = "0~2";
			listViewItem21.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								 listViewItem13,
																								 listViewItem14,
																								 listViewItem15,
																								 listViewItem16,
																								 listViewItem17,
																								 listViewItem18,
																								 listViewItem19,
																								 listViewItem20,
																								 listViewItem21});
			this.InstrumentProperties.Location = new System.Drawing.Point(198, 74);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(196, 183);
			this.InstrumentProperties.TabIndex = 23;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Instrument Properties";
			this.columnHeader8.Width = 120;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Value";
			this.columnHeader9.Width = 76;
			// 
			// ActionUIConstantResistance
			// 
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Controls.Add(this.Limits);
			this.Name = "ActionUIConstantResistance";
			this.ResumeLayout(false);

		}
		#endregion

		#region Clicks & MouseDowns

		/// <summary>
		/// Every Click handler forwards to the base HandleClick.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		/// <summary>
		/// MouseDown fires before Click in Windows Forms, so m_iX and m_iY already hold the pointer
		/// position in control coordinates when HandleClick runs.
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
		/// Lays the views out in two bands. Limits is fitted to its last row plus 5 px, and
		/// EndPointProperties and CellProperties copy that height. InstrumentProperties is fitted
		/// to its own last row, and ScanProperties copies it. Each lower view starts 5 px below the
		/// upper view in its column.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			// Items.Count-1 needs at least one row; the designer supplies two.
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom + 5);
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width, Limits.Height);
			InstrumentProperties.Location = new System.Drawing.Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
			// The instrument view is moved first and then resized, so its height comes from its
			// final row bounds.
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom + 5);
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, InstrumentProperties.Height);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width, EndPointProperties.Height);
		}

		#region Public properties & functions not in the base class
		public override int[] DefaultGraphTypeIndex()
		{
			// One fixed graph type index is always returned.
			return new int[] { 2 };
		}


		/// <summary>
		/// Builds a positional, comma-separated argument list, so the order of appends is the
		/// contract. Literal fields fill the parameters this step does not use. Numeric cells are
		/// parsed with the current culture and re-emitted through ConvertNDStoEnglishCulture.
		/// </summary>
		public override string ActionScript { get {
			string strStep = "";
			strStep += "EDCStat(";
			strStep += "GSTAT,";
			strStep += "0,";
			strStep += "vs Ref,";
			strStep += "0,";
			strStep += "NONE,";
			strStep += "0,";
			strStep += "0,";
			strStep += "0,";
			// Resistance is sent in ohms; for example, 2 in "Resistance (kohms)" is sent as 2000.
			strStep += ConvertNDStoEnglishCulture(GetResistanceInOhms().ToString()) + ",";
			strStep += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
			strStep += "0,";
			strStep += ConvertNDStoEnglishCulture(GetDurationInSeconds().ToString()) + ",";
			// Resolution is passed as raw cell text with no culture conversion.
			strStep += ScanProperties.Items[2].SubItems[1].Text + ",";					// resolution
			// mV to V: a cell of 10 becomes 0.01.
			double dbDoubleValue = System.Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text)/1000.0;
			strStep += ConvertNDStoEnglishCulture(dbDoubleValue.ToString()) + ",";		// deltaE in volts
			strStep += "0,";								// IR-compensation resistance
			// Delta Q goes out in coulombs: mC is divided by 1000, and mAh is also multiplied by
			// 3600, so 5 mAh becomes 0.005 × 3600 = 18.
			dbDoubleValue = System.Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text)/1000.0;
			if(ScanProperties.Items[4].Text == "Delta Q (mAh)")
			{
				dbDoubleValue *= 3600.0;
			}
			strStep += ConvertNDStoEnglishCulture(dbDoubleValue.ToString()) + ","; // deltaQ
			strStep += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";		// CurrentRange
			// "Auto" is sent as AVERAGE; "4/4", "Average" and "None" are sent as shown.
			if(InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
			{
				strStep += "AVERAGE,";
			}
			else
			{
				strStep += InstrumentProperties.Items[2].SubItems[1].Text + ",";  // AcquisitionMode
			}
			strStep += InstrumentProperties.Items[3].SubItems[1].Text + ",";
			strStep += "0,";                                // spare
			strStep += InstrumentProperties.Items[4].SubItems[1].Text + ",";
			strStep += InstrumentProperties.Items[5].SubItems[1].Text + ",";
			strStep += InstrumentProperties.Items[6].SubItems[1].Text + ",";
			strStep += InstrumentProperties.Items[7].SubItems[1].Text + ",";
			strStep += InstrumentProperties.Items[8].SubItems[1].Text + ",";
			strStep += "DISABLED,";                         // PSTAT iR Comp Mode
			strStep += "0,";                                // Applied DC Offset
			strStep += "NO,";                   // Auto Range On/Off
			// limits
			if(Limits.Items[0].SubItems[0].Text.Contains("Capacity"))
			{
				// A Capacity limit is sent under the Charge name; its value is converted to
				// coulombs below.
				strStep += "Charge,";
			}
			else
			{
				strStep += FixupLimitText( Limits.Items[0].SubItems[0].Text ) + ",";
			}
			strStep += Limits.Items[0].SubItems[1].Text + ",";
			// Charge(mC) is divided by 1000, and Capacity(mAh) is also multiplied by 3600, so 2
			// mAh becomes 7.2. Other quantities pass unchanged; a non-numeric value cell throws
			// here.
			dbDoubleValue = System.Convert.ToDouble(Limits.Items[0].SubItems[2].Text);
			if(Limits.Items[0].SubItems[0].Text == "Charge(mC)" || 
				Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
			{
				dbDoubleValue /= 1000.0;
				if(Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
				{
					dbDoubleValue *= 3600;
				}
			}
			strStep += ConvertNDStoEnglishCulture(dbDoubleValue.ToString()) + ",";
			if(Limits.Items[1].SubItems[0].Text.Contains("Capacity"))
			{
				strStep += "Charge,";
			}
			else
			{
				strStep += FixupLimitText( Limits.Items[1].SubItems[0].Text ) + ",";
			}
			strStep += Limits.Items[1].SubItems[1].Text + ",";
			// The second limit row follows the same name and unit rules as the first.
			dbDoubleValue = System.Convert.ToDouble(Limits.Items[1].SubItems[2].Text);
			if(Limits.Items[1].SubItems[0].Text == "Charge(mC)" || 
				Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
			{
				dbDoubleValue /= 1000.0;
				if(Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
				{
					dbDoubleValue *= 3600.0;
				}
			}
			strStep += ConvertNDStoEnglishCulture(dbDoubleValue.ToString()) + ",";


			// Leave Cell ON
			strStep += CellProperties.Items[0].SubItems[1].Text + ",";
			// Cell To Use
			strStep += CellProperties.Items[1].SubItems[1].Text + ",";

			// not supported
			strStep += "NO,";
			
			// Voltage range is the last argument and gets no trailing comma before the closing
			// parenthesis.
			strStep += InstrumentProperties.Items[1].SubItems[1].Text;
			strStep += ")";
			return strStep;
		} }
		#endregion

		/// <summary>
		/// A delta Q unit change relabels any Charge or Capacity limit to the matching unit. Only
		/// the label changes; the number in the limit's value cell is not rescaled.
		/// </summary>
		protected override void ListBoxSelChange( string strProperty, ListBox lb) 
		{
			if( strProperty.Contains("Delta Q") ) 
			{
				string strUnits = lb.Text;
				if( strUnits == "Delta Q (mC)" ) 
				{
					if( Limits.Items[0].SubItems[0].Text.Contains("Charge") || Limits.Items[0].SubItems[0].Text.Contains("Capacity") ) 
					{
						Limits.Items[0].SubItems[0].Text = "Charge(mC)";
					}
					if( Limits.Items[1].SubItems[0].Text.Contains("Charge") || Limits.Items[1].SubItems[0].Text.Contains("Capacity") ) 
					{
						Limits.Items[1].SubItems[0].Text = "Charge(mC)";
					}
				}
				else 
				{
					if( Limits.Items[0].SubItems[0].Text.Contains("Charge") || Limits.Items[0].SubItems[0].Text.Contains("Capacity") ) 
					{
						Limits.Items[0].SubItems[0].Text = "Capacity(mAh)";
					}
					if( Limits.Items[1].SubItems[0].Text.Contains("Charge") || Limits.Items[1].SubItems[0].Text.Contains("Capacity") ) 
					{
						Limits.Items[1].SubItems[0].Text = "Capacity(mAh)";
					}
				}
			}
			else if( strProperty == "Voltage Range")
			{
				// Delta E is then clamped to MinAppliedPotential..MaxAppliedPotential, compared in
				// volts. fDeltaE is read once, so both checks use the value from before clamping;
				// for example, with a 6 V maximum a 7000 mV cell becomes 6000.
				VoltageRange = lb.Text;
				double fDeltaE = System.Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
				if( fDeltaE/1000.0 < MinAppliedPotential ) 
				{
					ScanProperties.Items[3].SubItems[1].Text = (MinAppliedPotential*1000.0).ToString( (IFormatProvider) System.Globalization.CultureInfo.CurrentCulture );
				}
				if( fDeltaE/1000.0 > MaxAppliedPotential ) 
				{
					ScanProperties.Items[3].SubItems[1].Text = (MaxAppliedPotential*1000.0).ToString( (IFormatProvider) System.Globalization.CultureInfo.CurrentCulture );
				}
			}
		}

		/// <summary>
		/// Runs after a unit change in a dropdown, when the number may no longer make sense.
		/// Resistance is kept at 0.1 ohm or more: 50 in mohms is 0.05 ohm, so it becomes 0.1 ohm
		/// and is shown as 100.
		/// </summary>
		protected override void ListBoxLostFocus( string strProperty, ListBox lb) 
		{
			if(strProperty.Contains("Resistance"))
			{
				// Make sure the ohms are sane, if not adjust
				if(GetResistanceInOhms() < 0.1)
				{
					SetResistance(0.1);
				}
			}
			else if(strProperty.Contains("Duration"))
			{
				// this is to make sure the duration is still sane when the properties change from min, to s, to hr and back
				double dSeconds = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				// Duration must cover at least one time per point: with 120 s per point, a
				// duration of 1 in minutes (60 s) is raised to 2 minutes.
				if(GetDurationInSeconds() < dSeconds)
				{
					SetDuration(dSeconds);
				}
				MakeAnyCalculations();
			}
		}

		/// <summary>
		/// Recomputes the min and max point counts from the scan rows, after first lowering delta
		/// resolution if it would make sub-steps shorter than InstrumentLimts.MinStepWidth.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double dTimePerPointS = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dDurationS = GetDurationInSeconds(System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text));
			double dDeltaResolution = System.Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);
			double dDeltaE = System.Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
			double dDeltaQ = System.Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text);

			// A resolution of 1 is never adjusted. If MinStepWidth were 0.05 with 0.2 s per point
			// and resolution 10, then 0.2/10 = 0.02 < 0.05, and the resolution becomes
			// floor(0.2/0.05) = 4.
			if(dDeltaResolution > 1.0 && dTimePerPointS/dDeltaResolution < InstrumentLimts.MinStepWidth)
			{
				dDeltaResolution = Math.Max(1.0, Math.Floor(dTimePerPointS/InstrumentLimts.MinStepWidth));
				ScanProperties.Items[2].SubItems[1].Text = dDeltaResolution.ToString();
			}

			// With extra resolution and a nonzero delta trigger, the max allows every sub-step: 10
			// s, 1 s per point and resolution 10 give min 10/1+1 = 11 and max 10 × 10 = 100.
			// Otherwise both are 10.
			if(dDeltaResolution > 1.0 && (dDeltaE > 0.0 || dDeltaQ > 0.0))
			{
				ScanProperties.Items[5].SubItems[1].Text = System.Convert.ToUInt64(dDurationS/dTimePerPointS + 1.0).ToString();
				ScanProperties.Items[6].SubItems[1].Text = System.Convert.ToUInt64(dDurationS/dTimePerPointS*dDeltaResolution).ToString();
			}
			else
			{
				ScanProperties.Items[5].SubItems[1].Text = System.Convert.ToUInt64(dDurationS/dTimePerPointS).ToString();
				ScanProperties.Items[6].SubItems[1].Text = ScanProperties.Items[5].SubItems[1].Text;
			}
		}

		/// <summary>
		/// Only the listed rows reject negative values; limit values and every other cell may be
		/// negative.
		/// </summary>
		protected override bool CanBeNegative( ListViewItem lviSelectedItem, int iSelSubItemIndex )
		{
			if( lviSelectedItem.Text.Contains("Resistance") ||
				lviSelectedItem.Text == Strings.TimePerPointS ||
				lviSelectedItem.Text == Strings.DeltaResolution ||
				lviSelectedItem.Text == Strings.DeltaE_mV ||
				lviSelectedItem.Text.Contains("Delta Q") ||
				lviSelectedItem.Text.Contains("Duration") )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returning false rejects the edit. Delta resolution must be a whole number and keep time
		/// per point ÷ resolution at or above MinStepWidth. Delta E in mV, divided by 1000, must
		/// lie within the applied-potential bounds. Text that fails to parse lands in the empty
		/// catch, and the method returns true.
		/// </summary>
		protected override bool CheckLimits( ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue )
		{
			try
			{
				double dbNewValue = System.Convert.ToDouble(strNewValue);
				if(lviSelectedItem.Text == Strings.DeltaResolution)
				{
					if(dbNewValue % 1.0 != 0.0)
					{
						return false;
					}
					double dTimePerPointS = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
					if(dTimePerPointS/dbNewValue < InstrumentLimts.MinStepWidth)
					{
						return false;
					}
				}
				else if(lviSelectedItem.Text == Strings.DeltaE_mV)
				{
					if(dbNewValue/1000.0 < MinAppliedPotential || dbNewValue/1000.0 > MaxAppliedPotential)
					{
						return false;
					}
				}
				MakeAnyCalculations();
			}
			catch( System.Exception) {}
			return true;
		}

		/// <summary>
		/// strNewValue is parsed before any branch, so non-numeric text throws out of this method.
		/// After the per-row adjustments, the point counts are always recomputed.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dbNewValue = System.Convert.ToDouble(strNewValue);
			if(lviSelectedItem.Text.Contains("Resistance"))
			{
				// Make sure the ohms are sane, if not adjust
				if(GetResistanceInOhms() < 0.1)
				{
					SetResistance(0.1);
				}
			}
			else if(lviSelectedItem.Text == Strings.TimePerPointS)
			{
				// Adjust duration if necessary
				if(dbNewValue < 0.001)
				{
					// The floor for time per point is 0.001 s, written back through
					// ConvertNDStoCurrentCulture.
					dbNewValue = 0.001;
					ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture("0.001");
				}
				// A duration shorter than the new time per point is raised to equal it.
				if(GetDurationInSeconds() < dbNewValue)
				{
					SetDuration( dbNewValue );
				}
			}
			else if(lviSelectedItem.Text.Contains("Duration"))
			{
				// The new duration is converted with the current unit label; if it is under one
				// time per point, it is replaced by exactly one.
				double dTimePerPointS = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				// Adjust Time Per Point if necessary
				if(GetDurationInSeconds(dbNewValue) < dTimePerPointS)
				{
					SetDuration( dTimePerPointS );
				}
			}
			MakeAnyCalculations();
		}

		/// <summary>
		/// The panel is enabled only when no acquisition is running and
		/// Administration.CanModifyProperties() allows edits.
		/// </summary>
		public override bool AcqInProgress { set 
											{ 
												if( !value && Administration.CanModifyProperties())
												{
													this.Enabled = (true);
												}
												else 
												{
													this.Enabled = (false);
												}
											} }

		/// <summary>
		/// Only the advanced views are toggled; EndPointProperties and ScanProperties stay visible.
		/// </summary>
		public override void Advanced( bool bEnable )
		{
			if (bEnable)
			{
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				CellProperties.Visible = true;
			}
			else
			{
				InstrumentProperties.Visible = false;
				Limits.Visible = false;
				CellProperties.Visible = false;
			}
		}
		/// <summary>
		/// Fills a dropdown's choices by view name and row. For Limits, the choices depend on the
		/// selected column (m_iSelSubItemIndex) rather than the row, so both limit rows get the
		/// same lists, and the value column gets none.
		/// </summary>
		protected override void LoadListBox( ListView lv, ListViewItem lvi, ListBox lb )
		{
			if( lv.Name == "EndPointProperties") 
			{
				int iRow = lvi.Index;
				switch( iRow )
				{
					case 0: 
					{
						foreach( string strNext in InstrumentLimts.ResistanceUnits ) 
						{
							lb.Items.Add( strNext );
						}
						break;
					}
				}
			}
			else if(lv.Name == "ScanProperties")
			{
				if(lvi.Index == 1)
				{
					foreach( string strNext in InstrumentLimts.DurationUnits ) 
					{
						lb.Items.Add( strNext );
					}
				}
				else if(lvi.Index == 4)
				{
					lb.Items.Add("Delta Q (mC)");
					lb.Items.Add("Delta Q (mAh)");
				}
			}
			else if( lv.Name == "InstrumentProperties" ) {
				int iRow = lvi.Index;
				switch( iRow )
				{
					case 0:
					{
						// "Auto" is left out of the current range choices.
						foreach( string strNext in InstrumentLimts.CurrentRanges ) 
						{
							if( strNext != "Auto" )
							{
								lb.Items.Add( strNext );
							}
						}
						break;
					}
					case 1:
					{
						foreach( string strNext in InstrumentLimts.VoltageRanges ) 
						{
							lb.Items.Add( strNext );
						}
						break;
					}
					case 2: 
					{
						lb.Items.Add( "Auto" );
						lb.Items.Add( "4/4" );
						lb.Items.Add( "Average" );
						lb.Items.Add( "None" );
						break;
					}
					case 3: 
					{
						lb.Items.Add( "Single Ended" );
						lb.Items.Add( "Differential" );
						break;
					}
					case 4: 
					case 5:
					case 6:
					{
						foreach( string strNext in InstrumentLimts.Filters ) 
						{
							lb.Items.Add( strNext );
						}
						break;
					}
					case 7:
					{
						foreach( string strNext in InstrumentLimts.BandwidthLimits ) 
						{
							lb.Items.Add( strNext );
						}
						break;
					}
					case 8:
					{
						foreach( string strNext in InstrumentLimts.LCIBandwidthLimits ) 
						{
							lb.Items.Add( strNext );
						}
						break;
					}
				}
			}
			else if(lv.Name == "Limits") 
			{
				switch( m_iSelSubItemIndex ) 
				{
					case 0: 
					{
						lb.Items.Add( "None" );
						lb.Items.Add("Current(A)" );
						lb.Items.Add("Potential(V)" );
						// SubItems[0] is the row label, so the charge quantity offered follows the
						// delta Q unit, matching the relabeling in ListBoxSelChange.
						if(ScanProperties.Items[4].SubItems[0].Text == "Delta Q (mC)"  )
						{
							lb.Items.Add("Charge(mC)" );
						}
						else
						{
							lb.Items.Add("Capacity(mAh)" );
						}
						lb.Items.Add("Aux Input(V)" );
						lb.Items.Add("E2 Potential(V)" );
						break;
					}
					case 1:
					{
						lb.Items.Add("<" );
						lb.Items.Add(">" );
						break;
					}
				}
			}
			else if( lv.Name == "CellProperties") {
				switch( lvi.Index) 
				{
					case 0: 
					{
						lb.Items.Add("No" );
						lb.Items.Add("Yes" );
						break;
					}
					case 1: 
					{
						lb.Items.Add("External" );
						// "Internal" is offered only when the instrument limits support an
						// internal cell.
						if( InstrumentLimts.IsInternalCellSupported)
						{
							lb.Items.Add("Internal" );
						}
						break;
					}
				}
			}
		}

		#region Save to File Implementation

		/// <summary>
		/// ActionName is also the value of the Name key and the heading in GetParameters.
		/// </summary>
		public override string ActionName { get 
											 { return "Constant Resistance"; } }

		public override void SaveToFile( int iIndex, PARFile2 PARFile ) 
		{
			try 
			{
				// Selects the "ActionN" section; if that throws, the section is created and then
				// selected.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch( System.Exception ) 
			{
				PARFile.Add( "Action" + iIndex.ToString() );
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue( "Name", ActionName );
			PARFile.SetKeyValue( "ParentNode", m_strParentNode );
			PARFile.SetKeyValue( "Segments", "1" );

			// Set the culture info to en-us so that file is saved using ASCII code 46(dec) 
			// that is ".".
			System.Globalization.CultureInfo sCurrentCulture = Strings.Culture;
			Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			// The end point, duration and delta Q rows use their label as the key, so for example
			// "Duration (min)" is stored under that name, which is what the constructor's unit
			// loops look for.
			PARFile.SetKeyValue( EndPointProperties.Items[0].Text, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text) );
			PARFile.SetKeyValue( Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) );
			PARFile.SetKeyValue( ScanProperties.Items[1].Text, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) );
			PARFile.SetKeyValue( Strings.DeltaResolution, ScanProperties.Items[2].SubItems[1].Text );
			PARFile.SetKeyValue( Strings.DeltaE_mV, ConvertNDStoEnglishCulture(ScanProperties.Items[3].SubItems[1].Text) );
			PARFile.SetKeyValue( ScanProperties.Items[4].Text, ConvertNDStoEnglishCulture(ScanProperties.Items[4].SubItems[1].Text) );
			PARFile.SetKeyValue( Strings.MinTotalPoints, ScanProperties.Items[5].SubItems[1].Text );
			PARFile.SetKeyValue( Strings.MaxTotalPoints, ScanProperties.Items[6].SubItems[1].Text );
			PARFile.SetKeyValue( Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text );
			PARFile.SetKeyValue( "VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text );
			PARFile.SetKeyValue( Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text );
			PARFile.SetKeyValue( Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue( Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue( Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue( Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue( Strings.BandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue( Strings.LCIBandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue( Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue( Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
			// Limits are written through SaveCommonLimits, the counterpart of LoadCommonLimits in
			// the constructor.
			SaveCommonLimits( Limits, PARFile );
			// Restore the culture.
			Strings.Culture = sCurrentCulture;
		}
		#endregion

		#region Parameters
		public override string GetParameters() 
		{
			// Appends the text from GetCommonParameters for each view in a fixed order under a
			// heading line.
			string strParameters = ActionName + ":\n";
			strParameters += GetCommonParameters( EndPointProperties );
			strParameters += GetCommonParameters( ScanProperties );
			strParameters += GetCommonParameters( InstrumentProperties );
			strParameters += GetCommonParameters( CellProperties );
			strParameters += GetCommonParameters( Limits );
			return strParameters;
		}

		#endregion

		public override void UpdateProperties()
		{
			// Colors are reset first, so the conditions below grey only what currently applies.
			InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
			InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;
			// With a booster defined, current range is fixed to the first entry and the
			// electrometer to "Differential", both shown greyed.
			if( m_ParentDevice.DefinedBoosterInfo != null )
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
			}
            // This runs after the booster check, so when only one electrometer option exists, it
            // replaces "Differential".
            if (InstrumentLimts.Electrometer.Length == 1)
			{
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
			}

			// When no voltage ranges are defined, the voltage range row is greyed; otherwise it is
			// shown in normal text.
			if( InstrumentLimts.VoltageRanges == null)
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
		/// Any label other than min or hr is treated as seconds; for example, 1.5 in "Duration
		/// (hr)" gives 5400.
		/// </summary>
		private double GetDurationInSeconds(double dDuration)
		{
			if(ScanProperties.Items[1].Text == "Duration (min)")
			{
				dDuration *= 60.0;
			}
			else if(ScanProperties.Items[1].Text == "Duration (hr)")
			{
				dDuration *= 3600.0;
			}
			return dDuration;
		}

		private double GetDurationInSeconds()
		{
			// Reads the duration cell with the current culture and converts it using the current
			// unit label.
			return GetDurationInSeconds(System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text));
		}

		/// <summary>
		/// Inverse of GetDurationInSeconds: 120 s shows as 2 under "Duration (min)".
		/// </summary>
		private void SetDuration(double dDurationInSeconds)
		{
			if(ScanProperties.Items[1].Text == "Duration (min)")
			{
				dDurationInSeconds /= 60.0;
			}
			else if(ScanProperties.Items[1].Text == "Duration (hr)")
			{
				dDurationInSeconds /= 3600.0;
			}
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(dDurationInSeconds.ToString());
		}

		/// <summary>
		/// The unit comparisons are case-sensitive ("mohms" versus "Mohms"); any other label is
		/// treated as ohms. For example, 3 in kohms is 3000.
		/// </summary>
		private double GetResistanceInOhms(double dOhms)
		{
			if(EndPointProperties.Items[0].Text == "Resistance (mohms)")
			{
				dOhms /= 1000.0;
			}
			else if(EndPointProperties.Items[0].Text == "Resistance (kohms)")
			{
				dOhms *= 1000.0;
			}
			else if(EndPointProperties.Items[0].Text == "Resistance (Mohms)")
			{
				dOhms *= 1000000.0;
			}
			return dOhms;
		}

		private double GetResistanceInOhms()
		{
			return GetResistanceInOhms(System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text));
		}

		/// <summary>
		/// Inverse of GetResistanceInOhms: 0.1 ohm shows as 100 in mohms. The format keeps up to
		/// nine digits after the point and drops trailing zeros.
		/// </summary>
		private void SetResistance(double dResistanceInOhms)
		{
			if(EndPointProperties.Items[0].Text == "Resistance (mohms)")
			{
				dResistanceInOhms *= 1000.0;
			}
			else if(EndPointProperties.Items[0].Text == "Resistance (kohms)")
			{
				dResistanceInOhms /= 1000.0;
			}
			else if(EndPointProperties.Items[0].Text == "Resistance (Mohms)")
			{
				dResistanceInOhms /= 1000000.0;
			}
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(dResistanceInOhms.ToString("#########.#########"));
		}
	}
}
