/*
 * Lets the user edit, save and script a potential scan that runs from an initial potential,
 * through up to two optional vertices, to a final potential. The settings are shown as six
 * ListView grids of text cells. The constructor fills the grids from a PARFile2 section, and
 * SaveToFile writes the same keys back; both switch Strings.Culture to en-US while they work so
 * that the key names match. Edits go through the overrides: LoadListBox supplies the choices,
 * ListBoxSelChange reacts to a pick, CheckLimits and CheckLimitsOnEditLeave police typed values,
 * and MakeCalculations derives scan rate and point count. ActionScript turns the grids into a
 * chain of EDCRamp and EDCStat commands counted in iScriptParts, and GetNumberOfInternalSegments
 * predicts that count without building any text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using PowerSTAT;
using PowerSTAT.Languages;
using System.Windows.Forms;
using System.Globalization;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUIMultiVertexScan.
	/// </summary>
	public class ActionUIMultiVertexScan : PowerSTAT.ActionUI
	{
		#region Constructor/Destructor

		public ActionUIMultiVertexScan(Device _Device, VersaStatLimits.Limits limits, string strParentNode,  PARFile2 PARFile):base (_Device, limits, strParentNode, PARFile)
		{
			// Must run first, because every later statement indexes rows and columns that
			// InitializeComponent creates.
			InitializeComponent();		

			// Runs while Strings.Culture is still the user's culture, so headers and row labels
			// come out localized; after the switch below they would be English.
			LocalLanguageSupport();
			// First, make sure we are in English
			System.Globalization.CultureInfo OldCulture = Strings.Culture;
			// The PAR keys are built from Strings members, and SaveToFile writes them while
			// Strings.Culture is en-US, so lookups must use the same culture to find them.
			Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			// Any exception inside this block stops loading at that point. Rows not yet reached
			// keep their designer or default text, and construction carries on with the culture
			// restore and conversions below.
			try
			{
				// On PMC200 devices the three filter rows take the limits' default filter and are
				// never read from the file, because the filter reads further down are skipped for
				// these devices.
				if(m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					// This bandwidth default is overwritten from the file further down, for every
					// device, once loading gets that far.
					InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];

				}

				if(limits.Name.Contains("BRILAVEL4000"))
				{
					// Only a fallback: the electrometer row is read from the file later and
					// replaces this text if loading reaches that row.
					InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
				}
				// A stored "1MHz" bandwidth is rewritten as "High Speed" for BRILAVEL4000 limits
				// before the bandwidth row is read.
				if(limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
				{
					// Writes into the PARFile object itself, not just the grid, so the rewritten
					// value is what the bandwidth row reads below.
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
				}

				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.InitialPotentialV+","+Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.InitialPotentialV+","+Strings.Versus);
				
				// tag holds the key prefix for vertex 1. It stays "Vertex 1 Potential (V)" when
				// that key reads, or becomes "Not Used1" in the catch, and the three reads after
				// the try/catch use whichever prefix was chosen.
				string tag = "Vertex 1 Potential (V)";
						
				try
				{
					// The value is read before the row is renamed, so a throwing lookup leaves the
					// row text alone and the catch decides it.
					EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(tag+","+Strings.Value);
					EndPointProperties.Items[1].Text = tag;
				}
				catch(Exception)
				{
					// SaveToFile writes an unused vertex under "Not Used1", so this is the
					// matching key. The row text becomes plain "Not Used", which is the text
					// ActionScript, MakeCalculations and GetNumberOfInternalSegments test.
					tag = "Not Used1";
					EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(tag+","+Strings.Value);
					EndPointProperties.Items[1].Text = "Not Used";
				}
				EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(tag+","+Strings.Versus);
				EndPointProperties.Items[1].SubItems[3].Text = PARFile.GetKeyValue(tag+","+Strings.VertexHold);
				EndPointProperties.Items[1].SubItems[4].Text = PARFile.GetKeyValue(tag+","+Strings.AcquireAtHold);
				
				// Same pattern for vertex 2, with "Not Used2" as the fallback prefix.
				tag = "Vertex 2 Potential (V)";				
				try
				{
					EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(tag+","+Strings.Value);
					EndPointProperties.Items[2].Text = tag;
				}
				catch(Exception)
				{
					tag = "Not Used2";
					EndPointProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(tag+","+Strings.Value);
					EndPointProperties.Items[2].Text = "Not Used";
				}
				EndPointProperties.Items[2].SubItems[2].Text = PARFile.GetKeyValue(tag+","+Strings.Versus);
				EndPointProperties.Items[2].SubItems[3].Text = PARFile.GetKeyValue(tag+","+Strings.VertexHold);
				EndPointProperties.Items[2].SubItems[4].Text = PARFile.GetKeyValue(tag+","+Strings.AcquireAtHold);

				EndPointProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Value);
				EndPointProperties.Items[3].SubItems[2].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus);

				// Scan rate and total points are loaded as stored; MakeCalculations recomputes
				// both when an edit passes CheckLimits.
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepHeightMV); 
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepTimeS); 
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ScanRateMVS); 
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints); 

				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange); 
				// The voltage range key is the literal "VoltageRange", not a Strings member. A
				// failed read leaves the designer default "+/-6V".
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch(Exception){}
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode); 
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode); 
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
				try
				{
					InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter); 
				}
				catch(Exception){}
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter); 
				}
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit); 
				// A missing LCI bandwidth key, as in older files, keeps the default and the rows
				// below still load.
				try
				{
					InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit); 
				}
				catch(Exception){}
				// The iR compensation text read here decides PFIR visibility after loading.
				InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation); 
			
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);  
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);  
			
				PFIR.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.UserDefinedOhms); 
				PFIR.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.UsePrevious);  

				// Receives the Limits grid and the same file, still under the en-US culture.
				LoadCommonLimits(Limits, PARFile);  

			}
			catch(Exception )
			{


			}

			// The try block above catches every exception, so this restore runs whenever the
			// culture was switched.
			Strings.Culture = OldCulture;

			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[3].Text);
			EndPointProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[1].Text);
			EndPointProperties.Items[2].SubItems[3].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[2].SubItems[3].Text);
			EndPointProperties.Items[3].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[3].SubItems[1].Text);

			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);		
			ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);

			PFIR.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(PFIR.Items[0].SubItems[1].Text);

			// Shows PFIR for an enabled iR compensation; the next check can still hide it again.
			if(InstrumentProperties.Items[9].SubItems[1].Text == "Enabled")
				PFIR.Visible = true;

			// An Auto current range or a PMC200 device forces iR compensation to Disabled, greys
			// the row and hides PFIR, overriding the step above. For example, a stored "Enabled"
			// with range "Auto" ends as "Disabled" with PFIR hidden.
			if(InstrumentProperties.Items[0].SubItems[1].Text == "Auto" || m_ParentDevice.PMC200)
			{
				InstrumentProperties.Items[9].ForeColor = Color.DimGray;
				InstrumentProperties.Items[9].SubItems[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[9].SubItems[1].Text = "Disabled";
				PFIR.Visible = false;
			}
			else
			{
				InstrumentProperties.Items[9].ForeColor = SystemColors.WindowText;
			}



			// Vertex rows loaded as unused get the same Tag string that ListBoxSelChange assigns
			// when a vertex is switched to "Not Used", so both paths leave the row in one state.
			if(EndPointProperties.Items[1].SubItems[0].Text == "Not Used")
			{
				EndPointProperties.Items[1].Tag = "2~0~0~0~0";
			}
			if(EndPointProperties.Items[2].SubItems[0].Text == "Not Used")
			{
				EndPointProperties.Items[2].Tag = "2~0~0~0~0";
			}

			// Some hardware does not have a 6-wire measurement
			if(!m_ParentDevice.Has6WireMeasurement)
			{
				// Only the colours change. The E2 filter value is still saved by SaveToFile and
				// written into every command by both script builders.
				InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
			}

			// Set last, once every grid holds its loaded and converted values; the six grids are
			// added to the base m_capabilities list in this order.
			ActionId = VersaStatCommonDefinitions.ACTIONID.MULTIVERTEXSCAN;
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(PFIR);
			m_capabilities.Add(Limits);
		}

	

		#region Private Definitions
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
		/// Stays null here because InitializeComponent never creates it, so Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ListView PFIR;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		/// <summary>
		/// Count of commands built by the most recent ActionScript read. The getter resets it, each
		/// Build method increments it, and BuildDCRampActionScript uses it to tell the first
		/// command from later ones.
		/// </summary>
		private int iScriptParts;
		#endregion

		#endregion


		#region Private members

		/// <summary>
		/// Labels headers and rows from Strings in the current culture. Vertex rows 1 and 2 and the
		/// voltage range row keep their English designer text, because other methods here match
		/// those rows against fixed English literals.
		/// </summary>
		private void LocalLanguageSupport()
		{
			EndPointProperties.Columns[0].Text = Strings.EndpointProperties;
			EndPointProperties.Columns[1].Text = Strings.Value;
			EndPointProperties.Columns[2].Text = Strings.Versus;
			EndPointProperties.Columns[3].Text = Strings.VertexHold;
			EndPointProperties.Columns[4].Text = Strings.AcquireAtHold;
			
			EndPointProperties.Items[0].Text = Strings.InitialPotentialV;
			EndPointProperties.Items[3].Text = Strings.FinalPotentialV;

			ScanProperties.Columns[0].Text = Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Strings.Value;

			ScanProperties.Items[0].Text = Strings.StepHeightMV;
			ScanProperties.Items[1].Text = Strings.StepTimeS;
			ScanProperties.Items[2].Text = Strings.ScanRateMVS;
			ScanProperties.Items[3].Text = Strings.TotalPoints;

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
			InstrumentProperties.Items[9].Text = Strings.IRCompensation;

			CellProperties.Columns[0].Text = Strings.CellProperties;
			CellProperties.Columns[1].Text = Strings.Value;

			CellProperties.Items[0].Text = Strings.LeaveCellON;
			CellProperties.Items[1].Text = Strings.CellToUse;

			PFIR.Columns[0].Text = Strings.Compensation;
			PFIR.Columns[1].Text = Strings.Value;

			PFIR.Items[0].Text = Strings.UserDefinedOhms;
			PFIR.Items[1].Text =  Strings.UsePrevious;

			Limits.Columns[0].Text = Strings.Limits;
			Limits.Columns[1].Text = Strings.Direction;
			Limits.Columns[2].Text = Strings.Value;
		}

		#endregion


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2A", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Differential", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																																   new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																    new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																																    new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "iR Compensation", System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Time (s)"),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Scan Rate (mV/s)",
																													  "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Total Points",
																													  "11"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Potential (V)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Not Used", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Not Used", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Potential (V)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ".1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ""),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "")}, -1);
			System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "User Defined (ohms)"),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Use Previous"),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																																	new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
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
			this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.Limits.Location = new System.Drawing.Point(198, 117);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(182, 81);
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
			this.columnHeader10.Width = 66;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 61;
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
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.InstrumentProperties.Location = new System.Drawing.Point(386, 0);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(182, 198);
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
			listViewItem13.Tag = "0~1";
			listViewItem13.UseItemStyleForSubItems = false;
			listViewItem14.Tag = "0~1";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~0";
			listViewItem16.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   listViewItem13,
																						   listViewItem14,
																						   listViewItem15,
																						   listViewItem16});
			this.ScanProperties.Location = new System.Drawing.Point(0, 117);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 145);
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
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem17.Tag = "0~1~2~0~0";
			listViewItem17.UseItemStyleForSubItems = false;
			listViewItem18.Tag = "2~1~2~1~2";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem19.Tag = "2~1~2~1~2";
			listViewItem19.UseItemStyleForSubItems = false;
			listViewItem20.Tag = "0~1~2~0~0";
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
			this.EndPointProperties.Size = new System.Drawing.Size(380, 116);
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
			this.columnHeader1.Width = 108;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 55;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 66;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Vertex Hold";
			this.columnHeader4.Width = 64;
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
			this.PFIR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
			this.PFIR.Location = new System.Drawing.Point(386, 199);
			this.PFIR.MultiSelect = false;
			this.PFIR.Name = "PFIR";
			this.PFIR.Scrollable = false;
			this.PFIR.Size = new System.Drawing.Size(182, 63);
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
			this.columnHeader13.Width = 116;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 63;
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
			listViewItem23.Tag = "0~2";
			listViewItem23.UseItemStyleForSubItems = false;
			listViewItem24.Tag = "0~2";
			listViewItem24.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																						   listViewItem23,
																						   listViewItem24});
			this.CellProperties.Location = new System.Drawing.Point(198, 198);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(182, 63);
			this.CellProperties.TabIndex = 22;
			this.CellProperties.TabStop = false;
			this.CellProperties.UseCompatibleStateImageBehavior = false;
			this.CellProperties.View = System.Windows.Forms.View.Details;
			this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
			this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
			// 
			// columnHeader14
			// 
			this.columnHeader14.Text = "Cell Properties";
			this.columnHeader14.Width = 112;
			// 
			// columnHeader16
			// 
			this.columnHeader16.Text = "Value";
			this.columnHeader16.Width = 68;
			// 
			// ActionUIMultiVertexScan
			// 
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.PFIR);
			this.Controls.Add(this.Limits);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Name = "ActionUIMultiVertexScan";
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handling
		/// <summary>
		/// Each grid's Click goes to the base HandleClick with the clicked grid as sender.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}
		/// <summary>
		/// WinForms raises MouseDown before Click, so the position stored in the base fields m_iX
		/// and m_iY is in place when the matching Click handler calls HandleClick. All six grids
		/// share this pattern.
		/// </summary>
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
		#endregion

		#region Public members

		/// <summary>
		/// Shrinks each grid to fit its rows and then stacks them. ScanProperties and Limits go
		/// under EndPointProperties, CellProperties under Limits, and PFIR under
		/// InstrumentProperties. A grid is resized before any grid placed beneath it reads its
		/// Bottom.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{

			// Height is the bottom edge of the last row plus 2 pixels, so each grid needs at least
			// one row for the index to exist.
			EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom + 2);
			InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom + 2);	
			ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom+2);
			ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom + 2);	
			Limits.Location = new Point(Limits.Location.X, EndPointProperties.Bottom+2);
			Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom + 2);	
			CellProperties.Location = new Point(CellProperties.Location.X, Limits.Bottom+2);
			CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom + 2);	
			PFIR.Location = new Point(PFIR.Location.X, InstrumentProperties.Bottom+2);
			PFIR.Size = new Size(PFIR.Width, PFIR.Items[PFIR.Items.Count-1].Bounds.Bottom + 2);	
		}

		public override int [] DefaultGraphTypeIndex()
		{
			int [] index = {1};
			return index;
		}

		/// <summary>
		/// Concatenates commands with no separator. The path is a ramp from initial to vertex 1, an
		/// optional hold at vertex 1, a ramp to vertex 2, an optional hold there, then a ramp to
		/// final; unused vertices drop out. Every ramp except the last passes "Yes" as
		/// leave-cell-on, and only the last one uses cell row 0.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string strReturn = "";
				
				// Reset here so BuildDCRampActionScript sees 1 on the first command;
				// GetNumberOfInternalScriptParts is meaningful only after this getter runs.
				iScriptParts = 0;
				if(EndPointProperties.Items[1].SubItems[0].Text != "Not Used")
				{
					strReturn += BuildDCRampActionScript(EndPointProperties.Items[0].SubItems[1].Text,
						EndPointProperties.Items[0].SubItems[2].Text,
						EndPointProperties.Items[1].SubItems[1].Text,
						EndPointProperties.Items[1].SubItems[2].Text,
						"Yes"
						);
					// The hold column is compared as text, so only the exact string "0" means no
					// hold; any other text emits an EDCStat.
					if(EndPointProperties.Items[1].SubItems[3].Text != "0")
					{
						strReturn += BuildDCStaticActionScript(EndPointProperties.Items[1].SubItems[1].Text,
							EndPointProperties.Items[1].SubItems[2].Text,
							EndPointProperties.Items[1].SubItems[3].Text,
							EndPointProperties.Items[1].SubItems[4].Text);
					}
					if(EndPointProperties.Items[2].SubItems[0].Text != "Not Used")
					{
						// Starts from vertex 1's value. Because iScriptParts is already above 1,
						// BuildDCRampActionScript moves the start one step toward vertex 2.
						strReturn += BuildDCRampActionScript(EndPointProperties.Items[1].SubItems[1].Text,
							EndPointProperties.Items[1].SubItems[2].Text,
							EndPointProperties.Items[2].SubItems[1].Text,
							EndPointProperties.Items[2].SubItems[2].Text,
							"Yes"
							);

						if(EndPointProperties.Items[2].SubItems[3].Text != "0")
						{
							strReturn += BuildDCStaticActionScript(EndPointProperties.Items[2].SubItems[1].Text,
								EndPointProperties.Items[2].SubItems[2].Text,
								EndPointProperties.Items[2].SubItems[3].Text,
								EndPointProperties.Items[2].SubItems[4].Text);
						}

						strReturn +=BuildDCRampActionScript(EndPointProperties.Items[2].SubItems[1].Text,
							EndPointProperties.Items[2].SubItems[2].Text,
							EndPointProperties.Items[3].SubItems[1].Text,
							EndPointProperties.Items[3].SubItems[2].Text,
							CellProperties.Items[0].SubItems[1].Text

							);

					}
					else
					{
						strReturn +=BuildDCRampActionScript(EndPointProperties.Items[1].SubItems[1].Text,
							EndPointProperties.Items[1].SubItems[2].Text,
							EndPointProperties.Items[3].SubItems[1].Text,
							EndPointProperties.Items[3].SubItems[2].Text,
							CellProperties.Items[0].SubItems[1].Text
							);
					}
				}
				else if(EndPointProperties.Items[2].SubItems[0].Text != "Not Used")
				{
					strReturn +=BuildDCRampActionScript(EndPointProperties.Items[0].SubItems[1].Text,
						EndPointProperties.Items[0].SubItems[2].Text,
						EndPointProperties.Items[2].SubItems[1].Text,
						EndPointProperties.Items[2].SubItems[2].Text,
						"Yes"
						);



					if(EndPointProperties.Items[2].SubItems[3].Text != "0")
					{
						strReturn += BuildDCStaticActionScript(EndPointProperties.Items[2].SubItems[1].Text,
							EndPointProperties.Items[2].SubItems[2].Text,
							EndPointProperties.Items[2].SubItems[3].Text,
							EndPointProperties.Items[2].SubItems[4].Text);
					}

					strReturn += BuildDCRampActionScript(EndPointProperties.Items[2].SubItems[1].Text,
							EndPointProperties.Items[2].SubItems[2].Text,
							EndPointProperties.Items[3].SubItems[1].Text,
							EndPointProperties.Items[3].SubItems[2].Text,
							CellProperties.Items[0].SubItems[1].Text
						);
				}
				else 
				{
					// Both vertices unused: one ramp from initial to final, which also ends the
					// sequence with the user's leave-cell-on choice.
					strReturn +=BuildDCRampActionScript(EndPointProperties.Items[0].SubItems[1].Text,
						EndPointProperties.Items[0].SubItems[2].Text,
						EndPointProperties.Items[3].SubItems[1].Text,
						EndPointProperties.Items[3].SubItems[2].Text,
						CellProperties.Items[0].SubItems[1].Text
						);
				}
				
				
				return strReturn;
			}
		}

		/// <summary>
		/// For unchanged grids this equals GetNumberOfInternalSegments, since both follow the same
		/// branches.
		/// </summary>
		public override int GetNumberOfInternalScriptParts()
		{
			return iScriptParts;
		}

		/// <summary>
		/// The grids are enabled only when no acquisition runs and
		/// Administration.CanModifyProperties returns true; the permission call is skipped when
		/// value is true.
		/// </summary>
		public override bool AcqInProgress
		{
			set
			{
				if(!value && Administration.CanModifyProperties())
				{
					Enabled = true;
				}
				else
				{
					Enabled = false;
				}
			}
		}

		/// <summary>
		/// EndPointProperties and ScanProperties stay visible in both modes. PFIR reappears only
		/// while iR compensation reads "Enabled", the same rule the constructor applies.
		/// </summary>
		public override void Advanced(bool bEnable)
		{
			if(bEnable)
			{
				InstrumentProperties.Visible = true;
				Limits.Visible = true;
				CellProperties.Visible = true;
				if(InstrumentProperties.Items[9].SubItems[1].Text == "Enabled")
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

		/// <summary>
		/// strProperty identifies the edited property and lb holds the pick. An iR compensation
		/// pick toggles PFIR and returns. A current range pick may disable iR compensation and
		/// force the electrometer mode. Any other pick handles vertex renames, voltage range
		/// clamping or a versus change.
		/// </summary>
		protected override void ListBoxSelChange(string  strProperty, ListBox lb) 
		{
			if(strProperty == Strings.IRCompensation)
			{
				string rc = lb.Text;
				if(rc == "Enabled")
					PFIR.Visible = true;
				else
					PFIR.Visible = false;
				return;
			}

			if(strProperty == Strings.CurrentRange)
			{
				string curRange = lb.Text;
				// Same rule as the constructor: Auto or a PMC200 device sets Disabled and hides
				// PFIR. Here only the row's ForeColor changes.
				if(curRange == "Auto"  || m_ParentDevice.PMC200 )
				{
					InstrumentProperties.Items[9].ForeColor = Color.DimGray;
					InstrumentProperties.Items[9].SubItems[1].Text = "Disabled";
					PFIR.Visible = false;
				}
				else
				{
					InstrumentProperties.Items[9].ForeColor = SystemColors.WindowText;
				}

				// Single or Differential?
				if(InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					// On BRILAVEL4000, the 200mA, 2A and 20A ranges force Differential mode and
					// grey out that row.
					if(curRange == "200mA" || curRange == "2A" || curRange == "20A")
					{
						InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
						InstrumentProperties.Items[3].ForeColor = Color.DimGray;
					}
					else
					{
						InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
					}
				}

			}
			else
			{
				// Tests the picked text rather than strProperty, so choosing a row name is caught
				// here before the property checks below.
				if(lb.Text.Contains("Vertex") || lb.Text.Contains("Not Used"))
				{
					// Picking "Not Used" on either row, or a vertex name, lands here.
					int iVertexNum = 1; // By default assume Vertex1
					// If not first vertex
					if(lb.FindString("Vertex 2") != -1)
						iVertexNum = 2;

					// Handle not used
					if(lb.Text == "Not Used")
					{
						// Resets the unused vertex to the designer's vertex-row values: 0, vs OC,
						// hold 0 and Yes. MakeCalculations and the script branches therefore see a
						// zero row.
						EndPointProperties.Items[iVertexNum].Tag = "2~0~0~0~0";
						EndPointProperties.Items[iVertexNum].SubItems[1].Text = "0";
						EndPointProperties.Items[iVertexNum].SubItems[2].Text = "vs OC";
						EndPointProperties.Items[iVertexNum].SubItems[3].Text = "0";
						EndPointProperties.Items[iVertexNum].SubItems[4].Text = "Yes";
					}
					else
					{
						// Restores the Tag the designer gives vertex rows, replacing the
						// unused-row Tag.
						EndPointProperties.Items[iVertexNum].Tag = "2~1~2~1~2";
					}
				}
				else if(strProperty == "Voltage Range")
				{
					// VoltageRange is set before any of the potential limits below are read.
					VoltageRange = lb.Text;

					double dPotential;
					string strVersus;
					double dMaxV;
					double dMinV;
					
					// loop through each line and adjust if necessary
					dPotential =  System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
					strVersus = EndPointProperties.Items[0].SubItems[2].Text;
					// "vs Ref" uses MaxAppliedPotential and MinAppliedPotential; any other versus
					// text uses the HighestRange pair. For example, with a maximum of 1.5 a cell
					// reading 2 becomes "1.5".
					dMaxV = (strVersus == "vs Ref")? MaxAppliedPotential:HighestRangeMaxAppliedPotential;
					dMinV = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;
					
					if(dPotential > dMaxV)
						EndPointProperties.Items[0].SubItems[1].Text = dMaxV.ToString(CultureInfo.CurrentCulture);
					if(dPotential < dMinV)
						EndPointProperties.Items[0].SubItems[1].Text = dMinV.ToString(CultureInfo.CurrentCulture);

					// Check Vertex1
					dPotential =  System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
					strVersus = EndPointProperties.Items[1].SubItems[2].Text;
					dMaxV = (strVersus == "vs Ref")? MaxAppliedPotential:HighestRangeMaxAppliedPotential;
					dMinV = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;
					
					if(dPotential > dMaxV)
						EndPointProperties.Items[1].SubItems[1].Text = dMaxV.ToString(CultureInfo.CurrentCulture);
					if(dPotential < dMinV)
						EndPointProperties.Items[1].SubItems[1].Text = dMinV.ToString(CultureInfo.CurrentCulture);

					// Check Vertex2
					dPotential =  System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
					strVersus = EndPointProperties.Items[2].SubItems[2].Text;
					dMaxV = (strVersus == "vs Ref")? MaxAppliedPotential:HighestRangeMaxAppliedPotential;
					dMinV = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;
					
					if(dPotential > dMaxV)
						EndPointProperties.Items[2].SubItems[1].Text = dMaxV.ToString(CultureInfo.CurrentCulture);
					if(dPotential < dMinV)
						EndPointProperties.Items[2].SubItems[1].Text = dMinV.ToString(CultureInfo.CurrentCulture);

					// Check Final
					dPotential =  System.Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text);
					strVersus = EndPointProperties.Items[3].SubItems[2].Text;
					dMaxV = (strVersus == "vs Ref")? MaxAppliedPotential:HighestRangeMaxAppliedPotential;
					dMinV = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;
					
					if(dPotential > dMaxV)
						EndPointProperties.Items[3].SubItems[1].Text = dMaxV.ToString(CultureInfo.CurrentCulture);
					if(dPotential < dMinV)
						EndPointProperties.Items[3].SubItems[1].Text = dMinV.ToString(CultureInfo.CurrentCulture);

					// Check Step Height
					dPotential =  System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);

					// Step height is in mV while the limits are in volts, hence the divide and
					// multiply by 1000. For example, 2000 mV against a 1 V maximum becomes "1000".
					if(dPotential/1000.0 < MinAppliedPotential)
						ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential*1000.0).ToString(CultureInfo.CurrentCulture);
					if(dPotential/1000.0 > MaxAppliedPotential)
						ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential*1000.0).ToString(CultureInfo.CurrentCulture);


				}
				else if(strProperty == Strings.InitialPotentialV ||
					strProperty == Strings.FinalPotentialV ||
					strProperty == "Vertex 1 Potential (V)" ||
					strProperty == "Vertex 2 Potential (V)" ||
					strProperty == "Not Used")
				{
					string strVersus;
					double dPotential;
					double dMaxV;
					double dMinV;

					// Here lb.Text is the newly picked versus option, so the limits come from the
					// new reference rather than the row's versus cell.
					strVersus = lb.Text;
					dMaxV = (strVersus == "vs Ref")? MaxAppliedPotential:HighestRangeMaxAppliedPotential;
					dMinV = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;

					ListViewItem lvi = null;
					if(strProperty == Strings.InitialPotentialV)
					{
						lvi = EndPointProperties.Items[0];
					}
					else if(strProperty == "Vertex 1 Potential (V)")
					{
						lvi = EndPointProperties.Items[1];
					}
					else if(strProperty == "Vertex 2 Potential (V)")
					{
						lvi = EndPointProperties.Items[2];
					}
					else if(strProperty == Strings.FinalPotentialV)
					{
						lvi = EndPointProperties.Items[3];
					}
					else if(strProperty == "Not Used")
					{
						// Both unused rows share the name "Not Used", so the selected state picks
						// the row: row 1 if it is selected, otherwise row 2.
						lvi = EndPointProperties.Items[1].Selected?EndPointProperties.Items[1]:EndPointProperties.Items[2];
					}

					if(lvi != null)
					{
						// The value cell still holds the old number and is clamped into the range
						// of the new reference.
						dPotential =  System.Convert.ToDouble(lvi.SubItems[1].Text);
						if(dPotential > dMaxV)
							lvi.SubItems[1].Text = dMaxV.ToString(CultureInfo.CurrentCulture);
						if(dPotential < dMinV)
							lvi.SubItems[1].Text = dMinV.ToString(CultureInfo.CurrentCulture);
					}
				}
			}
		}

		/// <summary>
		/// Sums the potential distance of every ramp the script would run and the hold time
		/// acquired at vertices, then derives scan rate and total points. With the designer
		/// defaults (initial 0, final .1, both vertices unused, step 10 mV, step time 1 s),
		/// dPotential is 0.1, the rate is 10 and the points are 11, the designer's own values.
		/// </summary>
		protected override void MakeCalculations()
		{
			double dTime = 0;
			double dPotential = 0;
		
			// All four values are parsed even for unused rows; ListBoxSelChange keeps those rows
			// at "0".
			double V0 = System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double V1 = System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			double V2 = System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[1].Text);
			double VF = System.Convert.ToDouble(EndPointProperties.Items[3].SubItems[1].Text);


			// Handle endpoints
			if(EndPointProperties.Items[1].SubItems[0].Text != "Not Used")
			{
				// Max minus Min is the distance between two endpoints whatever the scan direction.
				dPotential += Math.Abs(Math.Max(V0, V1)-Math.Min(V0, V1));
				// Hold time adds points only when data is acquired during the hold. For example, a
				// 5 s hold with a 1 s step time adds 5 points.
				if(EndPointProperties.Items[1].SubItems[4].Text == "Yes")
				dTime += System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[3].Text);

				if(EndPointProperties.Items[2].SubItems[0].Text != "Not Used")
				{
					dPotential += Math.Abs(Math.Max(V1, V2)-Math.Min(V1, V2));
					dPotential += Math.Abs(Math.Max(V2, VF)-Math.Min(V2, VF));

					if(EndPointProperties.Items[2].SubItems[4].Text == "Yes")
						dTime += System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[3].Text);
				}
				else
				{
					dPotential += Math.Abs(Math.Max(V1, VF)-Math.Min(V1, VF));
				}
			}
			else if(EndPointProperties.Items[2].SubItems[0].Text != "Not Used")
			{
				dPotential += Math.Abs(Math.Max(V0, V2)-Math.Min(V0, V2));
				dPotential += Math.Abs(Math.Max(V2, VF)-Math.Min(V2, VF));

				if(EndPointProperties.Items[2].SubItems[4].Text == "Yes")
					dTime += System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[3].Text);
			}
			else
			{
				dPotential += Math.Abs(Math.Max(V0, VF)-Math.Min(V0, VF));
			}

			double dSH = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0;
			double dSW = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);

			// Rate in mV/s is the step height in mV over the step time in s, so 10 mV and 1 s give
			// 10. A zero step time gives an infinite double here instead of throwing.
			ScanProperties.Items[2].SubItems[1].Text = (System.Convert.ToDouble(dSH*1000.0/dSW)).ToString();
			// Convert.ToInt32 rounds to the nearest integer after 0.1 is added, and the final +1
			// counts the starting point. Example: vertex 1 at 1 V with a 5 s hold acquired, final
			// 0.1, initial 0 and 10 mV steps gives 1.9/0.01 + 5 + 0.1 = 195.1, which becomes 195,
			// then 196 points.
			ScanProperties.Items[3].SubItems[1].Text = (System.Convert.ToInt32(dPotential/dSH + dTime/dSW + 0.1) + 1).ToString();
		}

		/// <summary>
		/// Step height, step time and the hold column of rows named as vertices must be
		/// non-negative; every potential may be negative.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if(lviSelectedItem.Text == Strings.StepHeightMV ||
				lviSelectedItem.Text == Strings.StepTimeS ||				
				(lviSelectedItem.Text == "Vertex 1 Potential (V)" && iSelSubItemIndex ==3) |
				(lviSelectedItem.Text == "Vertex 2 Potential (V)" && iSelSubItemIndex ==3) 
				)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Only the hold column of rows named as vertices must be a whole number.
		/// </summary>
		protected override bool CanBeFractional(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if((lviSelectedItem.Text == "Vertex 1 Potential (V)" && iSelSubItemIndex ==3) ||
				(lviSelectedItem.Text == "Vertex 2 Potential (V)" && iSelSubItemIndex ==3) 
				)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Returning false rejects the value, and returning true accepts it after MakeCalculations
		/// recalculates from the grid cells. An exception anywhere inside, such as a value that
		/// will not parse, is caught, and the value is accepted without recalculation.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue )
		{
			try
			{
				double dvalue = System.Convert.ToDouble(strNewValue);
				if(lviSelectedItem.Text == "Not Used" ||
					lviSelectedItem.Text == Strings.InitialPotentialV  ||
					lviSelectedItem.Text == "Vertex 1 Potential (V)" ||
					lviSelectedItem.Text == "Vertex 2 Potential (V)" ||
					lviSelectedItem.Text == Strings.FinalPotentialV 
					)
				{
					if(iSelSubItemIndex == 1)
					{
						double dMaxV;
						double dMinV;
						string strVersus;

						strVersus = lviSelectedItem.SubItems[2].Text;
						// The range follows the row's current versus cell, as in ListBoxSelChange.
						dMaxV = (strVersus == "vs Ref")? MaxAppliedPotential:HighestRangeMaxAppliedPotential;
						dMinV = (strVersus == "vs Ref")?MinAppliedPotential:HighestRangeMinAppliedPotential;

						if(dvalue > dMaxV || dvalue < dMinV)
							return false;
					}
					else if(iSelSubItemIndex == 3)
					{
						// Holds above 4,000,000 are rejected. A positive hold, truncated to an
						// integer, must reach the step time rounded up: with a step time of 1.5 s,
						// 1.9 truncates to 1 and is rejected, 2 passes, and 0 means no hold.
						if(dvalue > 4000000)
							return false;

						if(dvalue > 0 && (int)dvalue < (int)Math.Ceiling(System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text)))
							return false;

					}
				}
				else if(lviSelectedItem.Text == Strings.StepHeightMV)
				{
					// Compared in volts against MaxStepHeight only; the lower bound is applied on
					// edit leave instead.
					if(dvalue/1000.0 > InstrumentLimts.MaxStepHeight)
						return false;
				}
				else if(lviSelectedItem.Text == Strings.StepTimeS)
				{
					// A zero step time passes here, and CheckLimitsOnEditLeave then replaces it
					// with MinStepWidth.
					if(dvalue != 0 && 
						(dvalue < InstrumentLimts.MinStepWidth || dvalue > InstrumentLimts.MaxStepWidth))
						return false;
				}

				MakeCalculations();
			}
			catch(Exception )
			{
			}
			return true;
		}

		/// <summary>
		/// Raises values that are too small instead of rejecting them: short vertex holds, small
		/// step heights and zero step times. strNewValue is parsed outside any try, so a
		/// non-numeric value throws to the caller.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue )
		{
			double dvalue = System.Convert.ToDouble(strNewValue);

			if(lviSelectedItem.Text == "Not Used" ||
				lviSelectedItem.Text == "Vertex 1 Potential (V)" ||
				lviSelectedItem.Text == "Vertex 2 Potential (V)" 
				)
			{
				// Example: with a step time of 1.5 s, a hold of 1 becomes "2".
				if(iSelSubItemIndex == 3 )
					if(dvalue > 0 && (int)dvalue < (int)Math.Ceiling(System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text)))
						lviSelectedItem.SubItems[3].Text = ConvertNDStoCurrentCulture(((int)(Math.Ceiling(System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text)))).ToString());
			}
			else if(lviSelectedItem.Text == Strings.StepHeightMV)
			{
				// Raises the step height to MinStepHeight, converted to mV and formatted with up
				// to nine decimals.
				if(dvalue/1000.0 < InstrumentLimts.MinStepHeight)
					ScanProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinStepHeight*1000.0).ToString("0.#########");
			}
			else if(lviSelectedItem.Text == Strings.StepTimeS)
			{
				// The zero replacement comes before the hold checks, so the vertex holds are
				// compared against MinStepWidth rather than 0.
				if(dvalue == 0)
				{
					dvalue = InstrumentLimts.MinStepWidth;
					ScanProperties.Items[1].SubItems[1].Text = dvalue.ToString("0.#########");
				}
				// A nonzero hold shorter than the new step time becomes the step time rounded up;
				// holds of "0" are left as no hold.
				if(EndPointProperties.Items[1].SubItems[3].Text != "0")
				{
					// Adjust all the vertex holds
					if(dvalue > System.Convert.ToDouble(EndPointProperties.Items[1].SubItems[3].Text))
					{
						  EndPointProperties.Items[1].SubItems[3].Text = ConvertNDStoCurrentCulture(((int)(Math.Ceiling(System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text)))).ToString());
					}
				}
				if(EndPointProperties.Items[2].SubItems[3].Text != "0")
				{
					// Adjust all the vertex holds
					if(dvalue > System.Convert.ToDouble(EndPointProperties.Items[2].SubItems[3].Text))
					{
						EndPointProperties.Items[2].SubItems[3].Text = ConvertNDStoCurrentCulture(((int)(Math.Ceiling(System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text)))).ToString());
					}
				}
			}
		}

		/// <summary>
		/// Fills the choice list for the clicked cell by grid Name, row index and the base field
		/// m_iSelSubItemIndex. Cells for which nothing is added get an empty list, such as the name
		/// column of the initial and final rows, every ScanProperties cell and the Limits value
		/// column.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if(lv.Name == "EndPointProperties")
			{
				// Only vertex rows can be renamed, and the "Not Used" pick is handled by
				// ListBoxSelChange.
				if(m_iSelSubItemIndex == 0)
				{
					if(lvi.Index == 1)
					{
						lb.Items.Add("Vertex 1 Potential (V)");
						lb.Items.Add("Not Used");
					}
					else if(lvi.Index == 2)
					{
						lb.Items.Add("Vertex 2 Potential (V)");
						lb.Items.Add("Not Used");
					}
				}
				else if(m_iSelSubItemIndex == 2)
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
			else if(lv.Name == "ScanProperties")
			{
			}
			else if( lv.Name == "InstrumentProperties" )
			{
				// The case numbers follow the InstrumentProperties row order listed at the
				// constructor.
				switch (lvi.Index) 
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
					{
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						break;
					}
					case 3:
					{
						lb.Items.Add("Single Ended");
						lb.Items.Add("Differential");
						break;
					}
					case 4:
					case 5:
					case 6:
					{
						foreach(string str in InstrumentLimts.Filters)
						{
							lb.Items.Add(str);
						}
						break;
					}
					case 7:
					{
						foreach(string str in InstrumentLimts.BandwidthLimits)
						{
							lb.Items.Add(str);
						}
						break;
					}
					case 8:
					{
						foreach(string str in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(str);
						}
						break;
					}
					case 9:
					{
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
					}
					default:
						break;
				}
			}
			else if(lv.Name == "Limits")
			{
				// Column 0 picks the limited quantity and column 1 the direction; the value column
				// is typed, not picked.
				switch (m_iSelSubItemIndex) 
				{
					case 0:
					{
						lb.Items.Add("None");
						lb.Items.Add("Current(A)");
						lb.Items.Add("Potential(V)");
						lb.Items.Add("Charge(C)");
						lb.Items.Add("Aux Input(V)");
						lb.Items.Add("Capacity(mAh)");
						lb.Items.Add("E2 Potential(V)");
						break;
					}
					case 1:
					{
						lb.Items.Add("<");
						lb.Items.Add(">");
						break;
					}
					default:
						break;
				}
			}
			else if( lv.Name == "PFIR")
			{
				if(lvi.Index == 1 && m_iSelSubItemIndex == 1)
				{
					lb.Items.Add("No");
					lb.Items.Add("Yes");
				}
			}
			else if( lv.Name == "CellProperties" )
			{
				switch (lvi.Index) 
				{
					case 0:
					{
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					}
					case 1:
					{
						lb.Items.Add("External");
						// "Internal" is offered only when the limits support an internal cell.
						if(InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
					}
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Counts the commands ActionScript would emit, using the same tests in the same order.
		/// With both vertices used and nonzero holds, that is ramp, hold, ramp, hold, ramp, or 5;
		/// with both unused it is 1.
		/// </summary>
		public override int GetNumberOfInternalSegments()
		{
			int iSegs = 0;
			if(EndPointProperties.Items[1].SubItems[0].Text != "Not Used")
			{
				iSegs++;
				if(EndPointProperties.Items[1].SubItems[3].Text != "0")
				{
					iSegs++;
				}
				if(EndPointProperties.Items[2].SubItems[0].Text != "Not Used")
				{
					iSegs++;
					if(EndPointProperties.Items[2].SubItems[3].Text != "0")
					{
						iSegs++;
					}
					iSegs++;
				}
				else
				{
					iSegs++;
				}
			}
			else if(EndPointProperties.Items[2].SubItems[0].Text != "Not Used")
			{
				iSegs++;
				if(EndPointProperties.Items[2].SubItems[3].Text != "0")
				{
					iSegs++;
				}
				iSegs++;
			}
			else 
			{
				iSegs++;
			}
			return iSegs;
		}
		#endregion

		#region Private Members

		public override string ActionName
		{
			// Written as the "Name" key by SaveToFile and used as the heading in GetParameters.
			get { return "Multi-Vertex Scan"; }
		}
		/// <summary>
		/// Selects the "Action" plus index section, creating it if needed, and writes every grid
		/// cell under the same keys the constructor reads.
		/// </summary>
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			// Save commands
			try
			{
				// If selecting the section throws, the section is added and then selected.
				PARFile.Tag = "Action" + iIndex;
			}
			catch(Exception )
			{
				PARFile.Add("Action" + iIndex);
				PARFile.Tag = "Action" + iIndex;
			}

            PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
			// Segments is the command count ActionScript produces for the current grids.
			PARFile.SetKeyValue("Segments", GetNumberOfInternalSegments().ToString());


			// Save settings in English
			System.Globalization.CultureInfo OldCulture = Strings.Culture;
			// Same switch as the constructor, so the Strings-based key names match on reload.
			Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			PARFile.SetKeyValue(Strings.InitialPotentialV+","+Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.InitialPotentialV+","+Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
			// The row text picks the key prefix, "Vertex 1 Potential (V)" or "Not Used1", which is
			// the pair the constructor tries in that order.
			string tag = "Vertex 1 Potential (V)";
			if(EndPointProperties.Items[1].Text != tag )				
				tag = "Not Used1";
			PARFile.SetKeyValue(tag+","+Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(tag+","+Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
			PARFile.SetKeyValue(tag+","+Strings.VertexHold, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[3].Text));
			PARFile.SetKeyValue(tag+","+Strings.AcquireAtHold, EndPointProperties.Items[1].SubItems[4].Text);

			tag = "Vertex 2 Potential (V)";	
			if( EndPointProperties.Items[2].Text != tag)
				tag = "Not Used2";

			PARFile.SetKeyValue(tag+","+Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(tag+","+Strings.Versus, EndPointProperties.Items[2].SubItems[2].Text);
			PARFile.SetKeyValue(tag+","+Strings.VertexHold, ConvertNDStoEnglishCulture(EndPointProperties.Items[2].SubItems[3].Text));
			PARFile.SetKeyValue(tag+","+Strings.AcquireAtHold, EndPointProperties.Items[2].SubItems[4].Text);
		

			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[3].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus, EndPointProperties.Items[3].SubItems[2].Text);


			PARFile.SetKeyValue(Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text)); 
			PARFile.SetKeyValue(Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text)); 
			PARFile.SetKeyValue(Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text)); 
			// The point count is an integer string, so it is written without number conversion.
			PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text); 

			// Instrument rows hold picked choices, not numbers, and are written as shown.
			PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text); 			
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text); 
			PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text); 
			PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text); 
			PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text); 
			PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text); 
			PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text); 
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text); 
			PARFile.SetKeyValue(Strings.IRCompensation, InstrumentProperties.Items[9].SubItems[1].Text); 
			
			PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);  
			PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);  
			
			PARFile.SetKeyValue(Strings.UserDefinedOhms, ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text)); 
			PARFile.SetKeyValue(Strings.UsePrevious, PFIR.Items[1].SubItems[1].Text);  


			// Runs before the culture is restored, so the limits are saved under English key names
			// too.
			SaveCommonLimits(Limits, PARFile);
			Strings.Culture = OldCulture;
		}


		/// <summary>
		/// Builds a readable summary. Each endpoint row gives its name, value and versus, and each
		/// grid's remaining settings come from GetCommonParameters.
		/// </summary>
		public override string GetParameters()
		{
			string strReturn = ActionName + ":\n";

			foreach(ListViewItem lvi in EndPointProperties.Items)
			{
				strReturn += "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text+" " + lvi.SubItems[2].Text+ "\n";
 
				// The designer leaves the last two cells of the initial and final rows empty, so
				// only vertex rows report a delay line.
				if(lvi.SubItems[4].Text != null && lvi.SubItems[4].Text != "")
				{
					strReturn += "    " + Strings.VertexDelay + " = " + lvi.SubItems[3].Text +"s, " + Strings.DataAcquiredDuringDelay + " = " + 
						lvi.SubItems[4].Text + "\n";
				}
			}
			strReturn +=GetCommonParameters(ScanProperties);
			strReturn +=GetCommonParameters(InstrumentProperties);
			strReturn +=GetCommonParameters(PFIR);
			strReturn +=GetCommonParameters(CellProperties);
			strReturn +=GetCommonParameters(Limits);
			
			return strReturn;
		}

		/// <summary>
		/// Resets colours and then applies device constraints, each later step overriding the
		/// earlier ones. A defined booster forces the first current range and Differential. A
		/// single electrometer option then forces that option. The voltage range row is greyed when
		/// the limits list no voltage ranges.
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
			
			if(m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}

			if(InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}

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
		/// Builds one EDCStat command that holds at the given potential. Its fields are positional
		/// and comma-separated, many of them fixed zeros or literals, and the call increments
		/// iScriptParts.
		/// </summary>
		public string BuildDCStaticActionScript( string szStartPotential, string szStartVerses, string szDuration,
			string	szAcquireAtHold )
		{
			string strReturn = "";

			iScriptParts++;

			strReturn += "EDCStat(";

			strReturn += "PSTAT,";
			// Potentials are divided by AppliedVoltageScaleFactor and multiplied by
			// VoltagePolarityMultiplier. For example, 0.5 V with a factor of 2 and a multiplier of
			// -1 gives -0.25.
			strReturn += ConvertNDStoEnglishCulture((System.Convert.ToDouble(szStartPotential)/InstrumentLimts.AppliedVoltageScaleFactor*
				InstrumentLimts.VoltagePolarityMultiplier).ToString()) +",";
			strReturn += szStartVerses + ",";
			strReturn += "0,";
			strReturn += "NONE,";
			strReturn += "0,";
			strReturn += "0,";
			strReturn += "0,";
			strReturn += "0,";
			// When acquiring during the hold this field takes the step time, and otherwise the
			// hold duration; the duration itself follows two fields later.
			if(szAcquireAtHold == "Yes")
			{
				strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";		
			}
			else
			{
				strReturn += ConvertNDStoEnglishCulture(szDuration) + ",";		
			}
			strReturn += "0,";
			strReturn += ConvertNDStoEnglishCulture(szDuration)+ ",";
			strReturn += "0,";
			strReturn += "0,";		
			strReturn += "0,";
			strReturn += "0,";
			strReturn += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
			// "4/4" when data is acquired during the hold, otherwise "NONE", in place of the
			// acquisition mode row.
			if(szAcquireAtHold == "Yes")
			{
				strReturn += "4/4,";		
			}
			else
			{
				strReturn += "NONE,";		
			}
			strReturn += InstrumentProperties.Items[3].SubItems[1].Text + ",";
			strReturn += "0,";
			strReturn += InstrumentProperties.Items[4].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[5].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[6].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[7].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[8].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[9].SubItems[1].Text + ",";
			strReturn += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
			strReturn += PFIR.Items[1].SubItems[1].Text + ",";
			strReturn += FixupLimitText(Limits.Items[0].SubItems[0].Text)+ ",";
			strReturn += Limits.Items[0].SubItems[1].Text + ",";
			double dLimitValue = System.Convert.ToDouble(Limits.Items[0].SubItems[2].Text);
			if (Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
			{
				// Converts mAh to coulombs: 1 mAh is 3.6 C, so 5 mAh becomes 5/1000*3600 = 18.
				dLimitValue = (dLimitValue / 1000.0) * 3600.0;
			}
			strReturn += ConvertNDStoEnglishCulture(dLimitValue.ToString())+ ",";
			strReturn += FixupLimitText(Limits.Items[1].SubItems[0].Text)+ ",";
			strReturn += Limits.Items[1].SubItems[1].Text + ",";
			dLimitValue = System.Convert.ToDouble(Limits.Items[1].SubItems[2].Text);
			if (Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
			{
				dLimitValue = (dLimitValue / 1000.0) * 3600.0;
			}
			strReturn += ConvertNDStoEnglishCulture(dLimitValue.ToString())+ ",";

			// Fixed "Yes" as leave-cell-on; in every ActionScript path a hold is followed by
			// another ramp.
			strReturn += "Yes" + ",";
			strReturn += CellProperties.Items[1].SubItems[1].Text + ",";
			strReturn += "NO" + ",";
			strReturn += InstrumentProperties.Items[1].SubItems[1].Text;

			strReturn += ")";
			return strReturn;
		}

		/// <summary>
		/// Builds one EDCRamp command from start to end potential with the same scaling and
		/// trailing fields as the static command, and increments iScriptParts.
		/// </summary>
		public string BuildDCRampActionScript( string szStartPotential, string szStartVerses, string szEndPotential,
			string szEndVerses, string szLeaveCellOn )
		{
			string strReturn = "";

			iScriptParts++;
			strReturn += "EDCRamp(";
			strReturn += "PSTAT,";
			// Only the first command of a script uses the start potential as given, after scaling.
			if(iScriptParts == 1)
			{
				strReturn += ConvertNDStoEnglishCulture((System.Convert.ToDouble(szStartPotential)/InstrumentLimts.AppliedVoltageScaleFactor*
				InstrumentLimts.VoltagePolarityMultiplier).ToString()) +",";
			}
			else
			{

				// Start potential is previous point
				double dprevpoint = System.Convert.ToDouble(szStartPotential)/InstrumentLimts.AppliedVoltageScaleFactor*
					InstrumentLimts.VoltagePolarityMultiplier;
				// Example with scale factor 1, multiplier 1 and 10 mV steps: a previous vertex at
				// 1.0 ramping to 0.1 starts at 0.99. The shift uses step/1000/scale without the
				// polarity multiplier.
				double dEndPoint = System.Convert.ToDouble(szEndPotential)/InstrumentLimts.AppliedVoltageScaleFactor*
					InstrumentLimts.VoltagePolarityMultiplier;
				// If previous point < endpoint, push it up one step, else push it down one step
				if(dprevpoint < dEndPoint)
					dprevpoint += System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor;
				else
					dprevpoint -= System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor;
	
				strReturn += ConvertNDStoEnglishCulture(dprevpoint.ToString() )+ ",";
			}
			strReturn += szStartVerses + ",";
			strReturn += ConvertNDStoEnglishCulture((System.Convert.ToDouble(szEndPotential)/InstrumentLimts.AppliedVoltageScaleFactor*
				InstrumentLimts.VoltagePolarityMultiplier).ToString()) +",";
			strReturn += szEndVerses + ",";
			strReturn += "0,";
			strReturn += "0,";
			strReturn += "0,";
			strReturn += "0,";
			strReturn += "0,";
			// Step height is sent in volts and scaled like the potentials; 10 mV with factor 1 and
			// multiplier 1 becomes 0.01.
			strReturn += ConvertNDStoEnglishCulture((System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/1000.0/InstrumentLimts.AppliedVoltageScaleFactor*
				InstrumentLimts.VoltagePolarityMultiplier).ToString())+ ",";
			strReturn += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
			strReturn += "0,";
			strReturn += "0,";		
			strReturn += "0,";
			strReturn += "0,";
			strReturn += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
			// An "Auto" acquisition mode is written as "AVERAGE"; other modes pass through as
			// shown.
			if(InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
				strReturn += "AVERAGE" + ",";
			else
				strReturn += InstrumentProperties.Items[2].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[3].SubItems[1].Text + ",";

			
			strReturn += "0,";

			strReturn += InstrumentProperties.Items[4].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[5].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[6].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[7].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[8].SubItems[1].Text + ",";
			strReturn += InstrumentProperties.Items[9].SubItems[1].Text + ",";
			strReturn += ConvertNDStoEnglishCulture(PFIR.Items[0].SubItems[1].Text) + ",";
			strReturn += PFIR.Items[1].SubItems[1].Text + ",";

			strReturn += FixupLimitText(Limits.Items[0].SubItems[0].Text)+ ",";
			strReturn += Limits.Items[0].SubItems[1].Text + ",";
			double dLimitValue = System.Convert.ToDouble(Limits.Items[0].SubItems[2].Text);
			if (Limits.Items[0].SubItems[0].Text == "Capacity(mAh)")
			{
				dLimitValue = (dLimitValue / 1000.0) * 3600.0;
			}
			strReturn += ConvertNDStoEnglishCulture(dLimitValue.ToString())+ ",";
			strReturn += FixupLimitText(Limits.Items[1].SubItems[0].Text)+ ",";
			strReturn += Limits.Items[1].SubItems[1].Text + ",";
			dLimitValue = System.Convert.ToDouble(Limits.Items[1].SubItems[2].Text);
			if (Limits.Items[1].SubItems[0].Text == "Capacity(mAh)")
			{
				dLimitValue = (dLimitValue / 1000.0) * 3600.0;
			}
			strReturn += ConvertNDStoEnglishCulture(dLimitValue.ToString())+ ",";

			// ActionScript passes "Yes" for intermediate ramps and cell row 0 for the last one.
			strReturn += szLeaveCellOn + ",";
			strReturn += CellProperties.Items[1].SubItems[1].Text + ",";
			strReturn += "NO" + ",";
			// The ramp command ends with the voltage range (item 1), as does the static
			// command.
			strReturn += InstrumentProperties.Items[1].SubItems[1].Text;

			strReturn += ")";
			return strReturn;
		}
		#endregion
	}
}
