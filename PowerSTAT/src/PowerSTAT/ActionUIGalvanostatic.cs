/*
 * Provides the settings panel for a galvanostatic action: five ListViews of label/value rows are
 * built in InitializeComponent, filled from a PAR file section in the constructor, edited through
 * the base class's click handling, and finally turned into a DCStatc script line or written back
 * with SaveToFile. Load and save both switch Languages.Strings.Culture to en-US so the keys match
 * whatever the UI language is, while numbers are converted between the English and current-culture
 * decimal formats. Every method addresses rows by fixed index, so the item order set in
 * InitializeComponent is a contract shared by the constructor, ActionScript, SaveToFile,
 * LoadListBox and UpdateProperties. CheckLimits, CheckLimitsOnEditLeave and MakeAnyCalculations
 * keep time per point, duration and total points consistent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUIGalvanostatic.
	/// </summary>
	public class ActionUIGalvanostatic : ActionUI
	{
		/// <summary>
		/// Each ListView below holds label/value rows; the code reaches them as
		/// Items[n].SubItems[1], so reordering rows in InitializeComponent silently changes which
		/// setting every index refers to.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ListView EndPointProperties;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ListView Limits;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ListView CellProperties;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader16;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ListView InstrumentProperties;
		private System.ComponentModel.Container components = null;

		public ActionUIGalvanostatic(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();
			// Runs before the culture switch below, so labels appear in the user's language while
			// file keys are looked up in English.
			LocalLanguageSupport();

            // Keys passed to GetKeyValue come from Languages.Strings, so forcing en-US makes them
            // match the English keys SaveToFile writes; the saved culture is restored after the
            // reads.
            System.Globalization.CultureInfo SaveCulture = Languages.Strings.Culture;
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			// A failed read that is not wrapped on its own jumps to the empty catch, so every
			// later row keeps its designer default; only VoltageRange, E2Filter and the current
			// value have their own guards.
			try
			{
                // PMC200 intg filter?
                if (m_ParentDevice.PMC200)
                {
                    // These PMC200 defaults are applied first. The file's filter reads below are skipped
                    // for that device, which offers only its default filter;
                    // the bandwidth is read from the file.
                    InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[4];
                }

                // BRILAVEL4000 defaults to single ended
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    // The ElectrometerMode read further down overwrites this whenever the file
                    // supplies that key.
                    InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
                }


                // The first unit in CurrentUnits that exists as a key wins: its value fills the
                // row and the key becomes the row label, which AdjustValueWithUnits later reads as
                // the unit. If no unit key is found, the value falls back to the plain "Current
                // (mA)" key and the label keeps its designer text.
                foreach (string key in InstrumentLimts.CurrentUnits)
                {
                    try
                    {
                        EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(key);
                        EndPointProperties.Items[0].SubItems[0].Text = key;
                        break;
                    }
                    catch (Exception)
                    {
                        try { EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("Current (mA)"); } catch (Exception) { }
                    }
                }
				// These three values are stored in English number format and are converted for
				// display only after the culture is restored.
				ScanProperties.Items[0].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.TimePerPointS);
				ScanProperties.Items[1].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.DurationS);
				ScanProperties.Items[2].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.TotalPoints);
				
				// Has its own guard so a file without VoltageRange still goes on to read the rest.
				try
				{
					InstrumentProperties.Items[0].SubItems[1].Text= PARFile.GetKeyValue("VoltageRange");
				}
				catch (Exception)
				{}

				InstrumentProperties.Items[1].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.AcquisitionMode);
				InstrumentProperties.Items[2].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
				// For PMC200 the filter rows keep the defaults set above.
				if (!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[3].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.EFilter);
				try
				{
					InstrumentProperties.Items[4].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.E2Filter);
				}
				catch(System.Exception){}
				InstrumentProperties.Items[5].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.IFilter);
				}
				InstrumentProperties.Items[6].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);
				CellProperties.Items[0].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text= PARFile.GetKeyValue(Languages.Strings.CellToUse);
				// Reads both limit rows through the shared base-class routine.
				LoadCommonLimits(Limits, PARFile);

				// Read last, so a file lacking this key loses no other setting.
				InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);
			}
			catch (Exception)
			{}
            // Restored even when a read failed, because the catch above swallows the exception.
            Languages.Strings.Culture = SaveCulture;
			
			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);

			// Row 4 is the E2 Filter; it is only greyed, still editable and still written to the
			// script.
			if(!m_ParentDevice.Has6WireMeasurement)
			{
				InstrumentProperties.Items[4].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
			}
			// Identifies this panel's action kind to the rest of the program.
			ActionId = VersaStatCommonDefinitions.ACTIONID.GALVANOSTATIC;

			// Registers the lists with the base class in this order.
			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(Limits);
		}

		/// <summary>
		/// Replaces the designer's English texts with localized strings. The item texts set here
		/// are what CheckLimits, CheckLimitsOnEditLeave and CanBeNegative compare against, so the
		/// two must stay in step; row 0 of InstrumentProperties and the current row label are not
		/// localized.
		/// </summary>
		private void LocalLanguageSupport()
		{
			Limits.Columns[0].Text= Languages.Strings.Limits;
			Limits.Columns[1].Text= Languages.Strings.Direction;
			Limits.Columns[2].Text= Languages.Strings.Value;
			
			EndPointProperties.Columns[0].Text= Languages.Strings.StepProperties;
			EndPointProperties.Columns[1].Text= Languages.Strings.Value;

			ScanProperties.Columns[0].Text= Languages.Strings.ScanProperties;
			ScanProperties.Columns[1].Text= Languages.Strings.Value;
			ScanProperties.Items[0].Text= Languages.Strings.TimePerPointS;
			ScanProperties.Items[1].Text= Languages.Strings.DurationS;
			ScanProperties.Items[2].Text= Languages.Strings.TotalPoints;

			InstrumentProperties.Columns[0].Text= Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text= Languages.Strings.Value;
			InstrumentProperties.Items[1].Text= Languages.Strings.AcquisitionMode;
			InstrumentProperties.Items[2].Text= Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[3].Text= Languages.Strings.EFilter;
			InstrumentProperties.Items[4].Text= Languages.Strings.E2Filter;
			InstrumentProperties.Items[5].Text= Languages.Strings.IFilter;
			InstrumentProperties.Items[6].Text= Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[7].Text = Languages.Strings.LCIBandwidthLimit;

			CellProperties.Columns[0].Text= Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text= Languages.Strings.Value;
			CellProperties.Items[0].Text= Languages.Strings.LeaveCellON;
			CellProperties.Items[1].Text= Languages.Strings.CellToUse;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here; the ListViews are children of this
			// control and go through base.Dispose.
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
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "60", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {"Total Points", 
																													  "600"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current (mA)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "N/A")}, -1);
			System.Windows.Forms.ListViewItem listViewItem5= new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem66 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem7= new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem88 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem999 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem121 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"), 
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21X = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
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
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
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
			listViewItem2.Tag = "0~1";
			listViewItem2.UseItemStyleForSubItems = false;
			listViewItem3.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                            listViewItem1,
                                                                                            listViewItem2,
                                                                                            listViewItem3});
			this.ScanProperties.Location = new System.Drawing.Point(0, 70);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(192, 80);
			this.ScanProperties.TabIndex = 24;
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
			listViewItem4.Tag = "2~1";
			listViewItem4.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                                listViewItem4});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(192, 64);
			this.EndPointProperties.TabIndex = 23;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Step Properties";
			this.columnHeader1.Width = 91;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 99;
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
			listViewItem5.Tag = "2~2~1";
			listViewItem5.UseItemStyleForSubItems = false;
			listViewItem66.Tag = "2~2~1";
			listViewItem66.UseItemStyleForSubItems = false;
			this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                    listViewItem5,
                                                                                    listViewItem66});
			this.Limits.Location = new System.Drawing.Point(199, 0);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(192, 64);
			this.Limits.TabIndex = 22;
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
			this.columnHeader11.Width = 59;
			// 
			// columnHeader12
			// 
			this.columnHeader12.Text = "Value";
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
			listViewItem7.Tag = "0~2";
			listViewItem7.UseItemStyleForSubItems = false;
			listViewItem88.Tag = "0~2";
			listViewItem88.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                            listViewItem7,
                                                                                            listViewItem88});
			this.CellProperties.Location = new System.Drawing.Point(398, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(168, 64);
			this.CellProperties.TabIndex = 26;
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
																									this.columnHeader3,
																									this.columnHeader4});
			this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.InstrumentProperties.FullRowSelect = true;
			this.InstrumentProperties.GridLines = true;
			this.InstrumentProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.InstrumentProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem999.Tag = "0~2";
			listViewItem999.UseItemStyleForSubItems = false;
			listViewItem11.Tag = "0~2";
			listViewItem11.UseItemStyleForSubItems = false;
			listViewItem121.Tag = "0~2";
			listViewItem121.UseItemStyleForSubItems = false;
			listViewItem14.Tag = "0~2";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem16.Tag = "0~2";
			listViewItem16.UseItemStyleForSubItems = false;
			listViewItem18.Tag = "0~2";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem20.Tag = "0~2";
			listViewItem20.UseItemStyleForSubItems = false;
			listViewItem21X.Tag = "0~2";
			listViewItem21X.UseItemStyleForSubItems = false;
			this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
				listViewItem999,
				listViewItem11, 
				listViewItem121, 
                listViewItem14, 
				listViewItem16, 
				listViewItem18, 
				listViewItem20,
                listViewItem21X});
			this.InstrumentProperties.Location = new System.Drawing.Point(198, 70);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(192, 165);
			this.InstrumentProperties.TabIndex = 27;
			this.InstrumentProperties.TabStop = false;
			this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
			this.InstrumentProperties.View = System.Windows.Forms.View.Details;
			this.InstrumentProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.InstrumentProperties_MouseDown);
			this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Instrument Properties";
			this.columnHeader3.Width = 113;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Value";
			this.columnHeader4.Width = 78;
			// 
			// ActionUIGalvanostatic
			// 
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Controls.Add(this.Limits);
			this.Name = "ActionUIGalvanostatic";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each Click handler forwards to the base class's HandleClick.
		/// </summary>
		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

		/// <summary>
		/// Each MouseDown handler stores the press position in the shared m_iX/m_iY fields, which
		/// happens before the matching Click handler calls HandleClick.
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

		/// <summary>
		/// Sizes each list to fit its last row plus a 5 px margin, then stacks the lists:
		/// InstrumentProperties below Limits and ScanProperties below EndPointProperties. Limits
		/// and EndPointProperties must be sized before the lists placed under them, because those
		/// positions read their Bottom. EndPointProperties copies the Limits height so the two top
		/// lists line up.
		/// </summary>
		public override void AdjustChildWindowsHeight()
		{
			Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count-1].Bounds.Bottom + 5);
			CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom + 5);
			
			InstrumentProperties.Location = new Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
			InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count-1].Bounds.Bottom + 5);

			EndPointProperties.Size = new Size(EndPointProperties.Width, Limits.Height);

			ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count-1].Bounds.Bottom + 5);
		}

		/// <summary>
		/// A galvanostatic run opens on the current-versus-time graph tab.
		/// </summary>
		public override int[] DefaultGraphTypeIndex()
		{
			return new int[]{(int)VersaStatCommonDefinitions.TabPageIndex.IvsTime};
		}

		public override bool AcqInProgress
		{
			// Editing is enabled only when no acquisition runs and
			// Administration.CanModifyProperties allows it; any other combination disables the
			// whole panel.
			set
			{
                if (value == false && Administration.CanModifyProperties())
                    this.Enabled = true;
                else
                    this.Enabled = false;
			}
		}

		/// <summary>
		/// EndPointProperties and ScanProperties stay visible in both modes; only the other three
		/// lists toggle.
		/// </summary>
		public override void Advanced(bool bEnable)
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
		/// Walks CurrentRangeValues and selects CurrentRanges[i] for each value i that is larger
		/// than the request, stopping at the first that is not. With values {1, 0.1, 0.01} and a
		/// request of 0.05, it selects CurrentRanges[1], then CurrentRanges[2], stops at 0.01 and
		/// returns CurrentRanges[2]. A request of 2 returns the starting CurrentRanges[1]; index 0
		/// is returned only when it is the sole range.
		/// </summary>
		public override string DetermineCurrentRange(string strRequested)
		{
			if (InstrumentLimts.CurrentRanges.Length == 1)
				return InstrumentLimts.CurrentRanges[0];

			// The sign is dropped so a negative applied current picks the same range as its
			// magnitude; the value is then scaled by the unit shown in the row label.
			double dRequested = System.Math.Abs(Convert.ToDouble(strRequested));
			// scale this with what's being requested
			dRequested = AdjustValueWithUnits(EndPointProperties.Items[0].Text, dRequested);
			string strSelected = InstrumentLimts.CurrentRanges[1];
			int iCounter = 1;
			foreach (var dCurrentRangeValue in InstrumentLimts.CurrentRangeValues)
			{
				double dCurrentRangeValueAsDouble = (double)dCurrentRangeValue;
				if (!(dRequested < dCurrentRangeValueAsDouble))
					break;
				strSelected = InstrumentLimts.CurrentRanges[iCounter];
				iCounter++;
			}
			return strSelected;
		}

		/// <summary>
		/// Builds one DCStatc(...) call whose comma-separated fields are positional, so the append
		/// order must match the parameter list in the comment below.
		/// </summary>
		public override string ActionScript
		{
			get
			{
                string strActionScript = "";

                //AppliedCurrent, VSVS, TperPoint, Duration, GSTAT, LowLimitMode, LowLimitValue, LowLimitRange, HighLimitMode, HighLimitValue, HighLimitRange,  CellRange, LeaveCelOn, CellToUse)
                strActionScript += "DCStatc(";

                // The entered value is scaled by its unit label and divided by
                // AppliedCurrentScaleFactor, then written with an English decimal separator
                // regardless of UI culture.
                double valueToWrite = AdjustValueWithUnits(EndPointProperties.Items[0].Text, System.Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text));
				strActionScript += ConvertNDStoEnglishCulture((valueToWrite / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
                //Current (mA)
                strActionScript += "vs Ref,";
                strActionScript += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
                strActionScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";

				//Tper-point, Duration
				if (InstrumentProperties.Items[1].SubItems[1].Text == "Auto")
					strActionScript += "AVERAGE,";
				else
					strActionScript += InstrumentProperties.Items[1].SubItems[1].Text + ",";

				strActionScript += "GSTAT,";

                strActionScript += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strActionScript += Limits.Items[0].SubItems[1].Text + ",";
				strActionScript += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                strActionScript += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strActionScript += Limits.Items[1].SubItems[1].Text + ",";
				strActionScript += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";

				// The range is derived from the entered current rather than picked by the user.
				strActionScript += DetermineCurrentRange(EndPointProperties.Items[0].SubItems[1].Text) + ",";

				strActionScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";
				// Fitler E (V)
				if (InstrumentProperties.Items[3].SubItems[1].Text == "Auto")
					strActionScript += "10HZ,";
				else
					strActionScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				// Fitler E2 (V)
				if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
					strActionScript += "10HZ,";
				else
					strActionScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";

				// Filter I (mA)
				if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
					strActionScript += "10HZ,";
				else
					strActionScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";

				// These three fields are fixed for this action.
				strActionScript += "Disabled,";
				strActionScript += "0,";
				strActionScript += "No,";
				// Cell to use is written before Leave Cell ON, the reverse of their display order.
				strActionScript += CellProperties.Items[1].SubItems[1].Text + ",";
				strActionScript += CellProperties.Items[0].SubItems[1].Text + ",";

                // Bandwidth Limit (Hz)
                strActionScript += InstrumentProperties.Items[6].SubItems[1].Text + ",";
                // LCI Bandwidth Limit (Hz)
                strActionScript += InstrumentProperties.Items[7].SubItems[1].Text + ",";

                //Ether Evaluation Mode: None = 0, Current = 2, Differential = 4;
                strActionScript += "0,";

                //VOLTAGE_RANGE
                strActionScript += InstrumentProperties.Items[0].SubItems[1].Text + ",";


				strActionScript += "Fast)";

				return strActionScript;
			}
		}

		// Call this routines when any of the values change to recalc the total points or the duration
		private void MakeAnyCalculations()
		{
			double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
			double dDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);

			// If changing the interval width. Then duration and points should be updated.
			// Changing the duration, interval width or size should result in a valid total points.
			if (dTimePerPoint != 0)
				ScanProperties.Items[2].SubItems[1].Text = Convert.ToInt32(dDuration / dTimePerPoint).ToString();
		}

		/// <summary>
		/// Runs when an edit ends and keeps duration at least one time step. A time per point below
		/// MinStepWidth is clamped and its text rewritten with up to nine decimals; a duration
		/// shorter than the step is raised to it, whichever row was edited.
		/// </summary>
		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dValue = Convert.ToDouble(strNewValue);
			// If changing the interval width. Then duration and points should be updated.
			// Changing the duration, interval width or size should result in a valid total points.
			if (lviSelectedItem.Text == Languages.Strings.TimePerPointS)
			{
				if (dValue < InstrumentLimts.MinStepWidth)
				{
					dValue = InstrumentLimts.MinStepWidth;

					ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
				}
				double dDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);

				// Changing the duration, interval width or size should result in a valid total points.
				if (dDuration < dValue)
					ScanProperties.Items[1].SubItems[1].Text = dValue.ToString();
			}
			else if (lviSelectedItem.Text == Languages.Strings.DurationS)
			{
				double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);

				// Changing the duration, interval width or size should result in a valid total points.
				if (dValue < dTimePerPoint)
					ScanProperties.Items[1].SubItems[1].Text = dTimePerPoint.ToString();
			}
		}

		/// <summary>
		/// Any label containing "Current" is range-checked after unit scaling against
		/// MinAppliedCurrent and MaxAppliedCurrent; time per point and duration must not be
		/// negative. Accepted values then trigger a total points recalculation.
		/// </summary>
		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dValue = Convert.ToDouble(strNewValue);

				if (lviSelectedItem.Text.Contains("Current"))
				{
					dValue = AdjustValueWithUnits(EndPointProperties.Items[0].Text, dValue);
					if (dValue > InstrumentLimts.MaxAppliedCurrent || dValue < InstrumentLimts.MinAppliedCurrent)
						return false;
				}
                if (lviSelectedItem.Text == Languages.Strings.TimePerPointS)
                {
                    if (dValue < 0)
                        return false;
                }
                if (lviSelectedItem.Text == Languages.Strings.DurationS)
                {
                    if (dValue < 0)
                        return false;
                }

				//for all other items
				MakeAnyCalculations();
			}
			catch (Exception)
			{}
			// value good. Return true
			return true;
		}

		/// <summary>
		/// Fills the drop-down for the clicked cell. InstrumentProperties and CellProperties choose
		/// entries by row index, while Limits and EndPointProperties choose by the selected column
		/// in m_iSelSubItemIndex; lists are matched by the Name strings set in InitializeComponent.
		/// </summary>
		protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
		{
			int iIndex;

			if (lv.Name == "InstrumentProperties")
			{
				switch(lvi.Index)
				{
					case 0:
						foreach (string item in InstrumentLimts.VoltageRanges)
                        {
                            lb.Items.Add(item);
                        }
						break;
					case 1:
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						break;
					case 2:
						foreach (string item in InstrumentLimts.Electrometer)
						{
							lb.Items.Add(item);
						}
						break;
					case 3:
					case 4:
					case 5:
						foreach (string item in InstrumentLimts.Filters)
                        {
                            lb.Items.Add(item);
                        }
						break;
					case 6:
                        foreach (string item in InstrumentLimts.BandwidthLimits)
                        {
                            lb.Items.Add(item);
                        }
						break;
					case 7:
                        foreach (string item in InstrumentLimts.LCIBandwidthLimits)
                        {
                            lb.Items.Add(item);
                        }
						break;
				}
			}
			else if (lv.Name == "Limits")
			{
				iIndex = m_iSelSubItemIndex;
				switch(iIndex)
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
						// Internal appears only when the instrument supports it, so External is
						// always offered.
						if (InstrumentLimts.IsInternalCellSupported)
							lb.Items.Add("Internal");
						break;
				}
			}
			else if (lv.Name == "EndPointProperties")
			{
				// Only column 0, the unit label, has choices; picking a unit changes how
				// AdjustValueWithUnits scales the value.
				iIndex = m_iSelSubItemIndex;
				switch(iIndex)
				{
					case 0:
						foreach (string item in InstrumentLimts.CurrentUnits)
						{
							lb.Items.Add(item);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Also written as the "Name" key of each saved section.
		/// </summary>
		public override string ActionName
		{
			get
			{
				return "Galvanostatic";
			}
		}

		// Writes the Pstat curve parameters to a PAR file
		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch (Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);

            System.Globalization.CultureInfo SaveCulture = Languages.Strings.Culture;
            // Keys are written in en-US so the constructor finds them whatever language the user
            // runs.
            Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			// The current value is saved under its unit label as key, which is what the
			// constructor's CurrentUnits loop looks for on reload.
			foreach(ListViewItem item in EndPointProperties.Items)
			{
				try
				{
					PARFile.SetKeyValue(item.SubItems[0].Text, ConvertNDStoEnglishCulture(item.SubItems[1].Text));
				}
				catch (Exception)
				{}
			}

			PARFile.SetKeyValue(Languages.Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Languages.Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));

			// Total points is saved unconverted because it is an integer.
			PARFile.SetKeyValue(Languages.Strings.TotalPoints, ScanProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.AcquisitionMode, InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Languages.Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
			SaveCommonLimits(Limits, PARFile);

            Languages.Strings.Culture = SaveCulture;
		}

		// format the text to be viewed by the user
		public override string GetParameters()
		{
			string	output;
			output = ActionName + ":\n";

			// Transfer the results to the string
			output += GetCommonParameters(EndPointProperties);
			output += GetCommonParameters(ScanProperties);
			output += GetCommonParameters(InstrumentProperties);
			output += GetCommonParameters(CellProperties);
			output += GetCommonParameters(Limits);
			return output;  
		}

		/// <summary>
		/// Only time per point and duration refuse a sign; every other value, the applied current
		/// included, may be negative.
		/// </summary>
		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			if (lviSelectedItem.Text == Languages.Strings.TimePerPointS || lviSelectedItem.Text == Languages.Strings.DurationS)
				return false;
			return true;
		}

        /// <summary>
        /// Row 2 is reset to normal colour first, then forced and greyed: to Differential when a
        /// booster is defined, and to the only electrometer option when just one exists, the latter
        /// winning because it runs second.
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[2].ForeColor = System.Drawing.SystemColors.WindowText;

            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
            }

            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
            }
            // Without voltage ranges row 0 is greyed and the method returns early; otherwise its
            // normal colour is restored.
            if (InstrumentLimts.VoltageRanges == null)
            {
                InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[0].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
                return;
            }
            InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
            InstrumentProperties.Items[0].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
        }
	}
}
