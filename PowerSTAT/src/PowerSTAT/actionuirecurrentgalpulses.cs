/*
 * A WinForms panel, derived from ActionUI, that edits one recurrent galvanostatic pulse step as
 * five ListView tables: pulse current, scan timing, limits, instrument settings and cell settings.
 * The constructor fills the tables from the current PARFile section, the edit hooks check and
 * adjust typed values, and SaveToFile writes them back under an "ActionN" section. ActionScript
 * joins the cell texts and fixed fields into one DCStatc(...) command line. Every access to the
 * file switches Strings.Culture to en-US, so key names and numbers are stored in English form, and
 * then restores the user's culture for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VersaStatLimits;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	public class ActionUIRecurrentGalPulses : PowerSTAT.ActionUI
	{
	    /// <summary>
	    /// Rows are addressed by index throughout the class: 0 Current Range, 1 Voltage Range, 2
	    /// Electrometer Mode, 3 E Filter, 4 E2 Filter, 5 I Filter, 6 Bandwidth Limit, 7 LCI
	    /// Bandwidth Limit. Reordering rows in the designer breaks the constructor, ActionScript,
	    /// SaveToFile and LoadListBox together.
	    /// </summary>
	    private ListView InstrumentProperties;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary>
		/// Row 0 is Time Per Point (s), row 1 is Duration (s), and row 2 is Total Points, which is
		/// greyed and is recomputed by MakeAnyCalculations rather than typed.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
        /// <summary>
        /// Holds a single row, the pulse current in amperes, which ActionScript scales and which
        /// picks the range when Current Range is "Auto".
        /// </summary>
        private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
        /// <summary>
        /// Two limit rows, each with a quantity, a "&lt;" or "&gt;" direction and a value column;
        /// LoadCommonLimits and SaveCommonLimits read and write them.
        /// </summary>
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Row 0 is Leave Cell ON and row 1 is Cell to Use; ActionScript emits them in the reverse
		/// order.
		/// </summary>
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
	    /// <summary>
	    /// InitializeComponent never assigns this container, so the null check in Dispose is what
	    /// keeps disposal from failing.
	    /// </summary>
	    private System.ComponentModel.Container components = null;

        public ActionUIRecurrentGalPulses(Device _Device, Limits limits, String strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Runs before the culture switch below, so captions come out in the user's language.
            LocalLanguageSupport();

            System.Globalization.CultureInfo localeCulture = PowerSTAT.Languages.Strings.Culture;
            // From here until the restore, every Strings.X lookup returns the English text, and
            // that text serves as the PAR file key, so files do not depend on the UI language.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            
            // Any exception ends loading at that point; the remaining cells keep their designer or
            // device defaults, and the culture is still restored afterwards.
            try
            {
				// These device defaults are written before the file values. The filter reads below are
				// skipped for a PMC200, which offers only its default filter;
				// the bandwidth is read from the file.
				if(m_ParentDevice.PMC200)
                {
					InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = 
						limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
				}

				// Sets a default only; the ElectrometerMode read further down replaces it whenever
				// that read succeeds.
				if(limits.Name.Contains("BRILAVEL4000"))
				{
					InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
				}

				// Rewrites the stored value in the PARFile itself before the bandwidth row is
				// read, so a file holding "1MHz" shows "High Speed" and is later saved that way.
				if(limits.Name.Contains("BRILAVEL4000") && (PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz"))
				{
					PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
				}

				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentA);
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.DurationS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);

				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
				InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
				// A separate try around the E2 filter lets a failed E2 read leave that cell
				// unchanged while I Filter and everything after it still load.
				if(!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
				}
				catch(Exception)
				{
				}	
				InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
				}
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);

				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

				// Runs before the LCI bandwidth read, so an exception in the limit loading leaves
				// row 7 at "Auto".
				LoadCommonLimits(Limits, PARFile);

				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
            }

			catch(Exception)
			{
            }

            // Conversion to the user's notation comes after the restore; Total Points is an
            // integer and is left as stored.
            Languages.Strings.Culture = localeCulture;
            
            EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);

            // Greying is visual only; the E2 filter value is still loaded, saved and emitted in
            // ActionScript.
            if (m_ParentDevice.Has6WireMeasurement == false)
            {
                InstrumentProperties.Items[4].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[4].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }

            ActionId = VersaStatCommonDefinitions.ACTIONID.RECURRENTGALPULSES;

            m_capabilities.Add(EndPointProperties);
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(Limits);
        }

        /// <summary>
        /// Sets headers and row captions from Strings. CheckLimits, CheckLimitsOnEditLeave and
        /// CanBeNegative find rows by comparing these captions with Strings values, so both must
        /// come from the same culture. The Voltage Range row is not translated and keeps its
        /// designer text.
        /// </summary>
        private void LocalLanguageSupport()
        {
            Limits.Columns[0].Text = Strings.Limits;
            Limits.Columns[1].Text = Strings.Direction;
            Limits.Columns[2].Text = Strings.Value;

            EndPointProperties.Columns[0].Text = Strings.PulseProperties;
            EndPointProperties.Columns[1].Text = Strings.Value;
            EndPointProperties.Items[0].Text = Strings.CurrentA;

            ScanProperties.Columns[0].Text = Strings.ScanProperties;
            ScanProperties.Columns[1].Text = Strings.Value;
            ScanProperties.Items[0].Text = Strings.TimePerPointS;
            ScanProperties.Items[1].Text = Strings.DurationS;
            ScanProperties.Items[2].Text = Strings.TotalPoints;
   
            InstrumentProperties.Columns[0].Text = Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = Strings.Value;
            InstrumentProperties.Items[0].Text = Strings.CurrentRange;
            InstrumentProperties.Items[2].Text = Strings.ElectrometerMode;
            InstrumentProperties.Items[3].Text = Strings.EFilter;
            InstrumentProperties.Items[4].Text = Strings.E2Filter;
            InstrumentProperties.Items[5].Text = Strings.IFilter;
            InstrumentProperties.Items[6].Text = Strings.BandwidthLimit;
			InstrumentProperties.Items[7].Text = Strings.LCIBandwidthLimit;

            CellProperties.Columns[0].Text = Strings.CellProperties;
            CellProperties.Columns[1].Text = Strings.Value;
            CellProperties.Items[0].Text = Strings.LeaveCellON;
            CellProperties.Items[1].Text = Strings.CellToUse;
       }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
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
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
																														new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem33 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem34 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new string[] {
                                                                                         "Total Points",
                                                                                         "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem36 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (A)"),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem38 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem39 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Yes", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem40 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
																															 new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			this.InstrumentProperties = new System.Windows.Forms.ListView();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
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
			listViewItem5.Tag = "0~2";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem6.Tag = "0~2";
			listViewItem6.UseItemStyleForSubItems = false;
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem8.Tag = "0~2";
			listViewItem8.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								 listViewItem1,
																								 listViewItem2,
																								 listViewItem3,
																								 listViewItem4,
																								 listViewItem5,
																								 listViewItem6,
																								 listViewItem7,
																								 listViewItem8});
			this.InstrumentProperties.Location = new System.Drawing.Point(201, 72);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(188, 150);
			this.InstrumentProperties.TabIndex = 26;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Instrument Properties";
			this.columnHeader8.Width = 113;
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
			this.ScanProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ScanProperties.FullRowSelect = true;
			this.ScanProperties.GridLines = true;
			this.ScanProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.ScanProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem33.Tag = "0~1";
			listViewItem33.UseItemStyleForSubItems = false;
			listViewItem34.Tag = "0~1";
			listViewItem34.UseItemStyleForSubItems = false;
			listViewItem35.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem33,
																							listViewItem34,
																							listViewItem35});
			this.ScanProperties.Location = new System.Drawing.Point(0, 72);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 78);
			this.ScanProperties.TabIndex = 25;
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
			listViewItem36.Tag = "0~1";
			listViewItem36.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																								listViewItem36});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(192, 64);
			this.EndPointProperties.TabIndex = 24;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Pulse Properties";
			this.columnHeader1.Width = 103;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 87;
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
			listViewItem37.Tag = "2~2~1";
			listViewItem37.UseItemStyleForSubItems = false;
			listViewItem38.Tag = "2~2~1";
			listViewItem38.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					listViewItem37,
																					listViewItem38});
            this.Limits.Location = new System.Drawing.Point(201, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(188, 64);
            this.Limits.TabIndex = 23;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
            this.Limits.Click += new System.EventHandler(this.Limits_Click);
            // 
            // columnHeader10
            // 
			this.columnHeader10.Text = "Limits";
            this.columnHeader10.Width = 72;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 56;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 58;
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
			listViewItem39.Tag = "0~2";
			listViewItem39.UseItemStyleForSubItems = false;
			listViewItem40.Tag = "0~2";
			listViewItem40.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							listViewItem39,
																							listViewItem40});
			this.CellProperties.Location = new System.Drawing.Point(398, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 64);
			this.CellProperties.TabIndex = 27;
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
			this.columnHeader16.Width = 69;
			// 
			// ActionUIRecurrentGalPulses
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.CellProperties,
																		   this.InstrumentProperties,
																		   this.ScanProperties,
																		   this.EndPointProperties,
                                                                           this.Limits});
			this.Name = "ActionUIRecurrentGalPulses";
			this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// Each of the five tables forwards Click to the base HandleClick, and its MouseDown
        /// handler only records the pointer position first.
        /// </summary>
        private void EndPointProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void EndPointProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;    // HandleMouseDown in the base class uses these variables 
            m_iY = e.Y;    // to determine location. We use this function only for
                           // getting the mouse locations in these variables
        }

        private void ScanProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;    // HandleMouseDown in the base class uses these variables 
            m_iY = e.Y;    // to determine location. We use this function only for
                           // getting the mouse locations in these variables
        }

		private void InstrumentProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void InstrumentProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;    // HandleMouseDown in the base class uses these variables 
			m_iY = e.Y;    // to determine location. We use this function only for
			// getting the mouse locations in these variables
		}

        private void Limits_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;    // HandleMouseDown in the base class uses these variables 
            m_iY = e.Y;    // to determine location. We use this function only for
                           // getting the mouse locations in these variables
        }

		private void CellProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iX = e.X;    // HandleMouseDown in the base class uses these variables 
			m_iY = e.Y;    // to determine location. We use this function only for
			// getting the mouse locations in these variables
		}

		/// <summary>
		/// Shrinks each table to its last row's bottom plus 5 pixels. For example, a last row whose
		/// Bounds.Bottom is 59 gives a height of 64. The scan table is then moved 5 pixels below
		/// the pulse table and the instrument table 5 pixels below Limits. Each move reads the
		/// Bottom of a table that was just resized, so the resizes must come first.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size = new Size(EndPointProperties.Width,
				EndPointProperties.Items[EndPointProperties.Items.Count-1].Bounds.Bottom + 5);

			ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new Size(ScanProperties.Width,
				ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom + 5);

            Limits.Size = new Size(Limits.Width,
                Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
            
			InstrumentProperties.Location = new Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
			InstrumentProperties.Size = new Size(InstrumentProperties.Width, 
                InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);

			CellProperties.Size = new Size(CellProperties.Width,
				CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom + 5);
		}

        public override int[] DefaultGraphTypeIndex()
        {
            return new int[] {2};
        }

        /// <summary>
        /// There is only a setter: the panel is enabled only when no acquisition runs and
        /// Administration.CanModifyProperties() allows edits.
        /// </summary>
        public override bool AcqInProgress
        {
            set { if (!value && Administration.CanModifyProperties()) this.Enabled = true; else this.Enabled = false; }
        }
        
        /// <summary>
        /// The pulse and scan tables are never hidden; only the instrument, limit and cell tables
        /// follow bEnable.
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            if (bEnable)
            {
                this.InstrumentProperties.Visible = true;
                this.Limits.Visible = true;
				this.CellProperties.Visible = true;
            }
            else
            {
                this.InstrumentProperties.Visible = false;
                this.Limits.Visible = false;
				this.CellProperties.Visible = false;
            }
        }

		/// <summary>
		/// With a single range, that range is returned without parsing. Otherwise the magnitude of
		/// the request is walked against CurrentRangeValues, starting at CurrentRanges[1]. Each
		/// value larger than the request advances one name, and the first value not larger stops
		/// the walk. For example, with values {1, 0.1, 0.01} and a request of -0.05, 0.05 &lt; 1
		/// gives CurrentRanges[1], 0.05 &lt; 0.1 gives CurrentRanges[2], and 0.05 against 0.01
		/// stops, so CurrentRanges[2] is returned.
		/// </summary>
		public override string DetermineCurrentRange(string strRequested)
		{
			if (InstrumentLimts.CurrentRanges.Length == 1)
			{
				return InstrumentLimts.CurrentRanges[0];
			}

			double dValue = Math.Abs(System.Convert.ToDouble(strRequested));

			string strRange = InstrumentLimts.CurrentRanges[1];
			int index = 1;
			
			// The numeric range values are compared directly, so no text conversion depends on the culture
			foreach (double dRange in InstrumentLimts.CurrentRangeValues)
			{
				if (!(dValue < dRange)) break;
				strRange = InstrumentLimts.CurrentRanges[index];
				++index;
			}

			return strRange;
		}

		/// <summary>
		/// Field order is positional. The fields are the current, "vs Ref", time per point,
		/// duration, "4/4", "GSTAT", two limit triples (quantity, direction, value), the current
		/// range, electrometer mode, three filters, three fixed fields, cell to use, leave cell on,
		/// both bandwidth limits, "0", the voltage range and "Fast". Numeric fields go out in
		/// English notation.
		/// </summary>
		public override string ActionScript
		{
			get
			{
				string strScript = "";				
			    strScript += "DCStatc(";
			    // The displayed amperes are divided by AppliedCurrentScaleFactor before output;
			    // for example, 0.002 A with a factor of 2 is written as 0.001.
			    strScript += ConvertNDStoEnglishCulture((System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text)/InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
			    strScript += "vs Ref,";
                strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
                strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
			    strScript += "4/4,";
			    strScript += "GSTAT,";
                strScript += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                strScript += Limits.Items[0].SubItems[1].Text + ",";
                strScript += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                strScript += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                strScript += Limits.Items[1].SubItems[1].Text + ",";
                strScript += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";

                // "Auto" is never written out: the range is derived from the unscaled displayed
                // current instead.
                if (InstrumentProperties.Items[0].SubItems[1].Text == "Auto")
                {
                    strScript += DetermineCurrentRange(EndPointProperties.Items[0].SubItems[1].Text) + ",";
                }
                else
                {
                    strScript += InstrumentProperties.Items[0].SubItems[1].Text + ",";
                }

			    strScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";
			    strScript += "Disabled,";
				strScript += "0,";
			    strScript += "No,";
				strScript += CellProperties.Items[1].SubItems[1].Text + ",";	// Cell to use 
				strScript += CellProperties.Items[0].SubItems[1].Text + ",";    // Leave cell ON
				strScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";	// Bandwidth limit
				strScript += InstrumentProperties.Items[7].SubItems[1].Text + ",";	// LCI bandwidth limit
				strScript += "0,";
				strScript += InstrumentProperties.Items[1].SubItems[1].Text + ",";	// VRange
				strScript += "Fast)";

				return strScript;
			}
		}

		/// <summary>
		/// Total Points is Duration divided by Time Per Point, rounded by Convert.ToInt32 to the
		/// nearest integer with ties going to even. For example, 10 / 3 gives 3 and 2.5 / 1 gives
		/// 2. A zero time per point yields infinity, which Convert.ToInt32 rejects with an
		/// OverflowException.
		/// </summary>
		private void MakeAnyCalculations()
		{
			double dEndPoint = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dDuration = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[2].SubItems[1].Text = System.Convert.ToInt32(dDuration/dEndPoint).ToString();
		}

		/// <summary>
		/// The rules are: the pulse current must lie within [MinAppliedCurrent, MaxAppliedCurrent],
		/// time per point must not be negative, and duration must be at least 0.1. Any exception,
		/// including text that will not parse, falls through to return true. MakeAnyCalculations
		/// runs only when no rule rejected the value.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
            try
            {
				double dNewValue = System.Convert.ToDouble(strNewValue);

                if (lviSelectedItem.Text == Strings.CurrentA)
				{
					if ((dNewValue > InstrumentLimts.MaxAppliedCurrent) || (dNewValue < InstrumentLimts.MinAppliedCurrent))
						return false;
				}

				if (lviSelectedItem.Text == Strings.TimePerPointS)
				{
					if (dNewValue < 0) return false;
				}

				if (lviSelectedItem.Text == Strings.DurationS)
				{
					if (dNewValue < 0.1) return false;
				}
				
				MakeAnyCalculations();
			}
			catch (Exception)
			{
			}            

			return true;
		}

		/// <summary>
		/// On leaving an edit, time per point is raised to MinStepWidth, written with up to nine
		/// decimals, and Duration is raised to match it if it was shorter. For example, a time per
		/// point of 0.5 with a duration of 0.2 sets Duration to "0.5", and typing a duration of 0.2
		/// while time per point is 1 resets Duration to "1".
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dNewValue = System.Convert.ToDouble(strNewValue);

			if (lviSelectedItem.Text == Strings.TimePerPointS)
			{
				if (dNewValue < InstrumentLimts.MinStepWidth)
				{
					dNewValue = InstrumentLimts.MinStepWidth;
					ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
				}
				double dDuration = System.Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
				if (dDuration < dNewValue)
				{
					ScanProperties.Items[1].SubItems[1].Text = dNewValue.ToString();
				}
			}

			else if (lviSelectedItem.Text == Strings.DurationS)
			{
				double dTimePerPoint = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				if (dNewValue < dTimePerPoint)
				{
					ScanProperties.Items[1].SubItems[1].Text = dTimePerPoint.ToString();
				}
			}
		}

		/// <summary>
		/// Fills the drop-down for the clicked cell. The instrument and cell tables choose choices
		/// by row index, while Limits chooses by the selected column. A Limits value column gets no
		/// entries.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			if(lv.Name == "InstrumentProperties")
			{
				switch(lvi.Index)
				{
					case 0:
						foreach (string str in InstrumentLimts.CurrentRanges)
							lb.Items.Add(str);
						break;

					case 1:
						foreach (string str in InstrumentLimts.VoltageRanges)
							lb.Items.Add(str);
						break;

					case 2:
						foreach (string str in InstrumentLimts.Electrometer)
							lb.Items.Add(str);
						break;

					// All three filter rows share the same Filters list.
					case 3:
					case 4:
					case 5:
						foreach (string str in InstrumentLimts.Filters)
							lb.Items.Add(str);
						break;

					case 6:
						foreach (string str in InstrumentLimts.BandwidthLimits)
							lb.Items.Add(str);
						break;
					case 7:
						foreach (string str in InstrumentLimts.LCIBandwidthLimits)
							lb.Items.Add(str);
						break;
				  }
				return;
			}

            else if(lv.Name == "Limits")
            {
                // For Limits the choice depends on the column, held in the base field
                // m_iSelSubItemIndex, rather than on the row.
                switch(m_iSelSubItemIndex)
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
					default:
						break;
				}
				return;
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
						// "External" is always offered; "Internal" only when the instrument limits
						// support an internal cell.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
				}
				return;
			}
		}

		/// <summary>
		/// This text is also stored as the section's "Name" key and heads the GetParameters
		/// summary.
		/// </summary>
		public override string ActionName
		{
			get {return "Recurrent Galvanic Pulses";}
        }

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            try
            {
				// Selecting the "ActionN" section throws when it is absent; the catch then adds
				// the section and selects it.
				PARFile.Tag = "Action" + iIndex.ToString();
            }

            catch(Exception )
            {
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
            }

			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);

                // Key names are taken from Strings in en-US so they match the names the
                // constructor reads.
                System.Globalization.CultureInfo localeCulture = PowerSTAT.Languages.Strings.Culture;
                Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

				PARFile.SetKeyValue(Strings.CurrentA, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
				PARFile.SetKeyValue(Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
				PARFile.SetKeyValue(Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
				// Total Points is an integer and is stored without notation conversion.
				PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);

				PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
				PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
				PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
				PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
				PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
				PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
				PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
				PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);

				PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
				PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
                SaveCommonLimits(Limits, PARFile);

                Languages.Strings.Culture = localeCulture;
		}

		/// <summary>
		/// Builds a text summary: the action name, then each pulse row as "  caption = value", with
		/// a third sub-item appended when one exists, then the base summaries of the other four
		/// tables.
		/// </summary>
		public override string GetParameters()
		{
			string strSettings = ActionName + ":\n";

			foreach (ListViewItem lvi in EndPointProperties.Items)
			{
				strSettings = strSettings + "  " + lvi.SubItems[0].Text + " = " + lvi.SubItems[1].Text + (lvi.SubItems.Count > 2 ? " " + lvi.SubItems[2].Text : "") + "\n";
			}

			strSettings += GetCommonParameters(ScanProperties);
			strSettings += GetCommonParameters(InstrumentProperties);
			strSettings += GetCommonParameters(CellProperties);
			strSettings += GetCommonParameters(Limits);

			return strSettings;
		}

		/// <summary>
		/// On a BRILAVEL4000, choosing 200mA, 2A or 20A forces Differential electrometer mode and
		/// dims that row. Choosing any other range only restores the text color and keeps the
		/// current mode.
		/// </summary>
		protected override void ListBoxSelChange(string strProperty, ListBox lb)
		{
			if (strProperty == Strings.CurrentRange)
			{
				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					string strSelection = lb.Text;
					if ((strSelection == "200mA") || (strSelection == "2A") || (strSelection == "20A"))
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
		}

		/// <summary>
		/// Only Time Per Point and Duration reject a minus sign; the pulse current and the limit
		/// values may be negative.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if ((lviSelectedItem.Text == Strings.TimePerPointS) || (lviSelectedItem.Text == Strings.DurationS))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Rows 0 and 2 first get their normal color back, and the conditions below then override
		/// them. With a booster defined, the current range is fixed to CurrentRanges[0] and the
		/// mode to "Differential".
		/// </summary>
		public override void UpdateProperties()
		{
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;

			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				// Fix the CurrentRange and Electrometer Mode to the only supported values
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor  = Color.DimGray;
				InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			// Runs after the booster block, so with a one-entry Electrometer list that entry
			// replaces "Differential".
			if (InstrumentLimts.Electrometer.Length == 1)
			{
				InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[2].ForeColor = Color.DimGray;
			}

			// The voltage range row is greyed when the instrument reports no voltage ranges and
			// shown normally otherwise.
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
