/*
 * Implements an editor panel for the action named "EN": four ListViews hold scan, instrument, cell
 * and limit settings as "label | value" rows. The constructor fills the rows from a PARFile2
 * section, SaveToFile writes them back, and ActionScript turns them into a two-part script,
 * DCStatc(...) followed by LoopBak(...). Edits go through the base class: MouseDown stores the
 * click position, Click calls HandleClick, and CheckLimits and CheckLimitsOnEditLeave validate
 * values and recompute total points. All methods address rows by fixed index, so reordering or
 * inserting items in InitializeComponent shifts what is loaded, saved and scripted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	public class ActionUIECN : ActionUI
	{
        /// <summary>
        /// Two limit rows, each with columns for quantity, direction ("&lt;" or "&gt;") and value.
        /// ActionScript reads both rows by index, so the list must keep exactly these two rows.
        /// </summary>
        private System.Windows.Forms.ListView Limits;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        /// <summary>
        /// Rows 0–3 hold time per point, segment duration, number of segments and total points.
        /// Total points is derived by MakeAnyCalculations and is drawn dimmed.
        /// </summary>
        private System.Windows.Forms.ListView ScanProperties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ListView CellProperties;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ListView InstrumentProperties;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first, because every later step indexes into the list items
		/// it creates.
		/// </summary>
		public ActionUIECN(Device _Device, VersaStatLimits.Limits limits, 
			string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
            // Replaces the designer's English labels with localized text. CheckLimits compares row
            // labels against these localized strings.
            LocalLanguageSupport();

            // The file keys come from Strings, so the culture is switched to en-US while reading
            // to get the English key names. It is restored below even if a read fails, because the
            // catch swallows the exception.
            System.Globalization.CultureInfo saved = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            // An exception anywhere in this block ends the load silently. Rows not yet reached
            // keep their designer defaults or the device defaults set just below; for example, a
            // failure in LoadCommonLimits leaves the LCI bandwidth row at "Auto".
            try
            {
                // These device defaults are written before the file values below. The filter reads
                // are skipped for a PMC200, which offers only its default filter;
                // the bandwidth is read from the file.
                if (m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[7].SubItems[1].Text = limits.BandwidthLimits[4];
                }
                // The electrometer read below overwrites this value. "Single Ended" therefore
                // remains only if loading stops before that read.
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
                }
                // The file object itself is changed, not only the display, so the bandwidth read
                // further down already receives "High Speed".
                if (limits.Name.Contains("BRILAVEL4000") && 
                    PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit) == "1MHz")
                {
                    PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, "High Speed");
                }
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TimePerPointS);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.SegmentDurationS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.NumberOfSegments);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(PowerSTAT.Languages.Strings.TotalPoints);
                InstrumentProperties.Items[0].SubItems[1].Text = 
                    PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CurrentRange);
                // This key is a literal rather than a localized string. The inner try lets a
                // failed read skip just this row and keep loading the rest.
                try
                {
                   InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[2].SubItems[1].Text = 
                    PARFile.GetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode);
                // For a PMC200 these reads are skipped, so the three filter rows keep the default
                // filter written above.
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[3].SubItems[1].Text = 
                    PARFile.GetKeyValue(PowerSTAT.Languages.Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[4].SubItems[1].Text = 
                        PARFile.GetKeyValue(PowerSTAT.Languages.Strings.E2Filter);
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[5].SubItems[1].Text = 
                    PARFile.GetKeyValue(PowerSTAT.Languages.Strings.IFilter);
                }
                // A failed read of this literal key leaves the designer default "Fast" in place.
                try
                {
                    InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue("I/E Stability");
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[7].SubItems[1].Text = 
                    PARFile.GetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit);
                CellProperties.Items[0].SubItems[1].Text = 
                    PARFile.GetKeyValue(PowerSTAT.Languages.Strings.CellToUse);

                // The shared base helper fills the Limits rows. It runs before the LCI bandwidth
                // read, so an exception in it skips that read too.
                LoadCommonLimits(Limits, PARFile);
                InstrumentProperties.Items[8].SubItems[1].Text = 
                    PARFile.GetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit);
            }
            catch (Exception)
            {
            }
            // With the user's culture back in place, the two decimal scan values go through the
            // current-culture conversion. ActionScript and SaveToFile pass them through
            // ConvertNDStoEnglishCulture on the way out.
            PowerSTAT.Languages.Strings.Culture = saved;
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            // Only the E2 filter row is dimmed here; its value is still saved and still written
            // into the script.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
				InstrumentProperties.Items[4].SubItems[0].ForeColor = System.Drawing.Color.DimGray;
				InstrumentProperties.Items[4].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }

			this.ActionId = VersaStatCommonDefinitions.ACTIONID.ECN;

            // Registers the four lists with the base class in this order.
            this.m_capabilities.Add(ScanProperties);
            this.m_capabilities.Add(Limits);
            this.m_capabilities.Add(CellProperties);
            this.m_capabilities.Add(InstrumentProperties);
        }
        /// <summary>
        /// Rows 1 (voltage range) and 6 (I/E stability) are not relabelled and keep their designer
        /// English text.
        /// </summary>
        private void LocalLanguageSupport()
        {
            ScanProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ScanProperties;
            ScanProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            ScanProperties.Items[0].Text = PowerSTAT.Languages.Strings.TimePerPointS;
            ScanProperties.Items[1].Text = PowerSTAT.Languages.Strings.SegmentDurationS; 
            ScanProperties.Items[2].Text = PowerSTAT.Languages.Strings.NumberOfSegments;
            ScanProperties.Items[3].Text = PowerSTAT.Languages.Strings.TotalPoints;

            InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            InstrumentProperties.Items[0].Text = PowerSTAT.Languages.Strings.CurrentRange;
            InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
            InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.EFilter;
            InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.E2Filter;
            InstrumentProperties.Items[5].Text = PowerSTAT.Languages.Strings.IFilter;
            InstrumentProperties.Items[7].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
            InstrumentProperties.Items[8].Text = PowerSTAT.Languages.Strings.LCIBandwidthLimit;

            CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
            CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.CellToUse;

            Limits.Columns[0].Text = PowerSTAT.Languages.Strings.Limits;
            Limits.Columns[1].Text = PowerSTAT.Languages.Strings.Direction;
            Limits.Columns[2].Text = PowerSTAT.Languages.Strings.Value;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Follows the designer pattern: owned components are released only on an explicit
			// Dispose, not during finalization.
			if( disposing )
			{
				if( components != null )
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
            System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem33 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, ".1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem34 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Segment Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "200", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Number of Segments"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem36 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "2000"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I/E Stability"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Fast", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
            this.Limits = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.ScanProperties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.CellProperties = new System.Windows.Forms.ListView();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.InstrumentProperties = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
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
            listViewItem31.Tag = "2~2~1";
            listViewItem31.UseItemStyleForSubItems = false;
            listViewItem32.Tag = "2~2~1";
            listViewItem32.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                   listViewItem31,
                                                                                   listViewItem32});
            this.Limits.Location = new System.Drawing.Point(400, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(168, 64);
            this.Limits.TabIndex = 22;
            this.Limits.TabStop = false;
            this.Limits.UseCompatibleStateImageBehavior = false;
            this.Limits.View = System.Windows.Forms.View.Details;
            this.Limits.Click += new System.EventHandler(this.Limits_Click);
            this.Limits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Limits_MouseDown);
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
            this.columnHeader12.Width = 45;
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
            listViewItem33.Tag = "0~1";
            listViewItem33.UseItemStyleForSubItems = false;
            listViewItem34.Tag = "0~1";
            listViewItem34.UseItemStyleForSubItems = false;
            listViewItem35.Tag = "0~1";
            listViewItem35.UseItemStyleForSubItems = false;
            listViewItem36.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                           listViewItem33,
                                                                                           listViewItem34,
                                                                                           listViewItem35,
                                                                                           listViewItem36});
            this.ScanProperties.Location = new System.Drawing.Point(0, 0);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 98);
            this.ScanProperties.TabIndex = 20;
            this.ScanProperties.TabStop = false;
            this.ScanProperties.UseCompatibleStateImageBehavior = false;
            this.ScanProperties.View = System.Windows.Forms.View.Details;
            this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
            this.ScanProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScanProperties_MouseDown);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Scan Properties";
            this.columnHeader6.Width = 117;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 87;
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
            listViewItem37.Tag = "0~2";
            listViewItem37.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                           listViewItem37});
            this.CellProperties.Location = new System.Drawing.Point(400, 70);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(168, 45);
            this.CellProperties.TabIndex = 23;
            this.CellProperties.TabStop = false;
            this.CellProperties.UseCompatibleStateImageBehavior = false;
            this.CellProperties.View = System.Windows.Forms.View.Details;
            this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
            this.CellProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CellProperties_MouseDown);
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Cell Properties";
            this.columnHeader14.Width = 99;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 68;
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
            listViewItem22.Tag = "0~2";
            listViewItem22.UseItemStyleForSubItems = false;
            listViewItem23.Tag = "0~2";
            listViewItem23.UseItemStyleForSubItems = false;
            listViewItem24.Tag = "0~2";
            listViewItem24.UseItemStyleForSubItems = false;
            listViewItem25.Tag = "0~2";
            listViewItem25.UseItemStyleForSubItems = false;
            listViewItem26.Tag = "0~2";
            listViewItem26.UseItemStyleForSubItems = false;
            listViewItem27.Tag = "0~2";
            listViewItem27.UseItemStyleForSubItems = false;
            listViewItem28.Tag = "0~2";
            listViewItem28.UseItemStyleForSubItems = false;
            listViewItem29.Tag = "0~2";
            listViewItem29.UseItemStyleForSubItems = false;
            listViewItem30.Tag = "0~2";
            listViewItem30.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                                listViewItem22,
                                                                                                listViewItem23,
                                                                                                listViewItem24,
                                                                                                listViewItem25,
                                                                                                listViewItem26,
                                                                                                listViewItem27,
                                                                                                listViewItem28,
                                                                                                listViewItem29,
                                                                                                listViewItem30});
            this.InstrumentProperties.Location = new System.Drawing.Point(200, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(192, 182);
            this.InstrumentProperties.TabIndex = 24;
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
            this.columnHeader9.Width = 79;
            // 
            // ActionUIECN
            // 
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.ScanProperties);
            this.Name = "ActionUIECN";
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// MouseDown fires before Click, so the position stored by the matching MouseDown handler
        /// is already set when HandleClick runs. The other three Click handlers work the same way.
        /// </summary>
        private void ScanProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Saves the click position in control coordinates for the shared edit logic in the
            // base class.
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
        /// Shrinks each list to its last row's bottom plus a 5-pixel margin, then moves
        /// CellProperties 5 pixels below Limits. For example, Limits at Y=0 with its last row
        /// ending at 59 becomes 64 high, and CellProperties moves to Y=69. Each list needs at least
        /// one item, which the designer provides.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
            CellProperties.Location = new Point(CellProperties.Location.X, Limits.Bottom + 5);
            CellProperties.Size = new Size(CellProperties.Width, (CellProperties.Items[CellProperties.Items.Count-1].Bounds.Bottom + 5));
            InstrumentProperties.Size = new Size(InstrumentProperties.Width, (InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5));
            ScanProperties.Size = new Size(ScanProperties.Width, (ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5));
        }

        /// <summary>
        /// Returns a fixed pair of graph type indexes for this action.
        /// </summary>
        public override int[] DefaultGraphTypeIndex()
        {
            int[] iReturn = new int[2];
            iReturn[0] = 3;
            iReturn[1] = 10;
            
            return iReturn;
        }

        /// <summary>
        /// There is only a setter. The panel is enabled only when no acquisition is running and
        /// Administration.CanModifyProperties allows changes.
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
        /// When advanced mode is off, only ScanProperties stays visible. Hidden lists still supply
        /// values to ActionScript and SaveToFile.
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            if (bEnable == true)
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
        /// Builds a single string with no separator between its two parts, for example
        /// "DCStatc(0,NONE,…)LoopBak(1,0)". The receiver depends on the comma-separated field
        /// positions, not on row order; voltage range and I/E stability are placed last.
        /// </summary>
        public override string ActionScript
        {
            get { 
                string strAction = "";

                strAction += "DCStatc(";

                strAction += "0,";

                // The listed device models get the "vs Ref" mode; every other model gets "NONE".
                if ((m_ParentDevice.PMC2000 == true) || (m_ParentDevice.BRILAVEL3000 == true) ||
                    (m_ParentDevice.PMC2000A == true) || (m_ParentDevice.P3KADXCH2 == true) ||
                    (m_ParentDevice.BRILAVEL3000A == true) || (m_ParentDevice.PMC200 == true))
                {
                    strAction += "vs Ref,";
                }
                else
                {
                    strAction += "NONE,";
                }
                strAction += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";
                strAction += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
                strAction += "4/4,";
                strAction += "PSTAT,";
                // A limit's quantity passes through FixupLimitText and its value through the
                // English-culture conversion; the direction is copied unchanged.
                strAction += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
                strAction += Limits.Items[0].SubItems[1].Text + ",";
                strAction += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
                strAction += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
                strAction += Limits.Items[1].SubItems[1].Text + ",";
                strAction += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
                strAction += DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";
                strAction += InstrumentProperties.Items[2].SubItems[1].Text + ",";
                if (InstrumentProperties.Items[3].SubItems[1].Text == "Auto")
                {
                    strAction += "10HZ,";
                }
                else
                {
                    strAction += InstrumentProperties.Items[3].SubItems[1].Text + ",";
                }
                if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
                {
                    strAction += "10HZ,";
                }
                else
                {
                    strAction += InstrumentProperties.Items[4].SubItems[1].Text + ",";
                }
                if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
                {
                    strAction += "10HZ,";
                }
                else
                {
                    strAction += InstrumentProperties.Items[5].SubItems[1].Text + ",";
                }
                // These fixed fields are the same for every script this action produces.
                strAction += "DISABLED,";
                strAction += "0,";
                strAction += "NO,";
                strAction += CellProperties.Items[0].SubItems[1].Text + ",";
                strAction += "NO,";
                strAction += InstrumentProperties.Items[7].SubItems[1].Text + ",";
                strAction += InstrumentProperties.Items[8].SubItems[1].Text + ",";
                strAction += "0,";
                strAction += InstrumentProperties.Items[1].SubItems[1].Text + ",";
                strAction += InstrumentProperties.Items[6].SubItems[1].Text + ")";
                strAction += "LoopBak(";
                strAction += "1,";
                // Text that is not an integer makes Convert.ToInt32 throw, and the getter does not
                // catch it.
                Int32 iSegments = Convert.ToInt32(ScanProperties.Items[2].SubItems[1].Text);
                // The loop count is segments minus one: 3 segments give "LoopBak(1,2)", and 1
                // segment gives "LoopBak(1,0)".
                strAction += (iSegments - 1).ToString() + ")";
                return strAction; 
            }
        }

        /// <summary>
        /// Matches the two parts ActionScript emits: DCStatc and LoopBak.
        /// </summary>
        public override int GetNumberOfInternalScriptParts()
        {
            return 2;
        }
        /// <summary>
        /// Total points = duration / time per point × segments, converted with Convert.ToInt32,
        /// which rounds to the nearest integer with ties going to even. The designer defaults give
        /// 200 / 0.1 × 1 = 2000. Parse errors propagate to the caller; CheckLimits swallows them.
        /// </summary>
        private void MakeAnyCalculations()
        {
            double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
            double dDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            double dCycles = Convert.ToDouble(ScanProperties.Items[2].SubItems[1].Text);

            // A zero time per point skips the update and leaves the previous total unchanged.
            if (dTimePerPoint != 0)
            {
                ScanProperties.Items[3].SubItems[1].Text = Convert.ToInt32((dDuration / dTimePerPoint) * dCycles).ToString();
            }
        }
        /// <summary>
        /// Keeps duration at least one time per point. For example, entering 5 s per point while
        /// the duration is 2 sets the duration text to "5".
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double dNewValue = Convert.ToDouble(strNewValue);
            if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.TimePerPointS)
            {
                // A value below the instrument's minimum step is clamped, written with up to nine
                // decimals, and the clamped value is used in the duration check that follows.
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
            else if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS)
            {
                double dTimePerPoint = System.Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                if (dNewValue < dTimePerPoint)
                {
                    ScanProperties.Items[1].SubItems[1].Text = dTimePerPoint.ToString();
                }
            }
        }

        /// <summary>
        /// Rejects only negative time-per-point or duration values; then the total is recomputed.
        /// Unparsable input is swallowed by the catch and the method returns true.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double dNewValue = Convert.ToDouble(strNewValue);
                if(lviSelectedItem.Text == PowerSTAT.Languages.Strings.TimePerPointS &&
                    dNewValue < 0)
                {
                    return false;
                }
                if (lviSelectedItem.Text == PowerSTAT.Languages.Strings.DurationS &&
                    dNewValue < 0)
                {
                    return false;
                }
                MakeAnyCalculations();
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Fills the drop-down for the clicked cell. Instrument and cell rows are chosen by row
        /// index; Limits is chosen by column.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name == "InstrumentProperties")
            {
                switch (lvi.Index)
                {
                    case(0):
                        // The option arrays come from the instrument limits, so the choices depend
                        // on the connected model.
                        foreach(string s in InstrumentLimts.CurrentRanges)
                            lb.Items.Add(s);
                        break;
                    case(1):
                        foreach(string s in InstrumentLimts.VoltageRanges)
                            lb.Items.Add(s);
                        break;
                    case(2):
                        foreach(string s in InstrumentLimts.Electrometer)
                            lb.Items.Add(s);
                        break;
                    case(3):
                        foreach(string s in InstrumentLimts.Filters)
                            lb.Items.Add(s);
                        break;
                    case(4):
                        foreach(string s in InstrumentLimts.Filters)
                            lb.Items.Add(s);
                        break;
                    case(5):
                        foreach(string s in InstrumentLimts.Filters)
                            lb.Items.Add(s);
                        break;
                    case(6):
                        lb.Items.Add("Fast");
                        lb.Items.Add("Moderate");
                        lb.Items.Add("Slow");
                        lb.Items.Add("Extra Slow");
                        break;
                    case(7):
                        foreach(string s in InstrumentLimts.BandwidthLimits)
                            lb.Items.Add(s);
                        break;
                    // The three filter rows all offer the same Filters list.
                    case(8):
                        foreach(string s in InstrumentLimts.LCIBandwidthLimits)
                            lb.Items.Add(s);
                        break;
                }
            }
            else if (lv.Name == "Limits")
            {
                // Both limit rows share the same choices, so the column decides what is listed.
                // The value column (2) has no case and adds nothing.
                switch (m_iSelSubItemIndex)
                {
                    case(0):
                        lb.Items.Add("None");
                        lb.Items.Add("Current(A)");
                        lb.Items.Add("Potential(V)");
                        lb.Items.Add("Charge(C)");
                        lb.Items.Add("Aux Input(V)");
                        lb.Items.Add("E2 Potential(V)");
                        break;
                    case(1):
                        lb.Items.Add("<");
                        lb.Items.Add(">");
                        break;
                }
            }
            else if (lv.Name == "CellProperties")
            {
                switch (lvi.Index)
                {
                    case(0):
                        lb.Items.Add("External");
                        // "Internal" is offered only when the instrument limits report internal
                        // cell support.
                        if (InstrumentLimts.IsInternalCellSupported)
                        {
                            lb.Items.Add("Internal");
                        }
                        break;
                }
            }

        }
        /// <summary>
        /// Written as the section's "Name" key and used as the header in GetParameters.
        /// </summary>
        public override string ActionName
        {
            get
            {
                return "EN";
            }
        }
        /// <summary>
        /// Selects the section "Action" + index, for example "Action3". If selecting it throws, the
        /// section is added and then selected, so the writes below always go into it.
        /// </summary>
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
            // Uses the same en-US switch as the constructor, so the keys written match the keys
            // read back.
            System.Globalization.CultureInfo saved = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.SegmentDurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            // The segment count and total points are written as shown, without the culture
            // conversion applied to the decimal values.
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.NumberOfSegments, ScanProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.ElectrometerMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.EFilter, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.E2Filter, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.IFilter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue("I/E Stability", InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.BandwidthLimit, InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.LCIBandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
            PARFile.SetKeyValue(PowerSTAT.Languages.Strings.CellToUse, CellProperties.Items[0].SubItems[1].Text);
            SaveCommonLimits(Limits, PARFile);
            PowerSTAT.Languages.Strings.Culture = saved;
        }

        /// <summary>
        /// Produces "EN:\n" followed by the shared text of each list, in the order scan,
        /// instrument, cell, limits.
        /// </summary>
        public override string GetParameters()
        {
            string strParameters = ActionName + ":\n";
            strParameters += GetCommonParameters(ScanProperties);
            strParameters += GetCommonParameters(InstrumentProperties);
            strParameters += GetCommonParameters(CellProperties);
            strParameters += GetCommonParameters(Limits);
            return strParameters;
        }
        /// <summary>
        /// Matches the literal English labels and returns false only for those two rows; every
        /// other cell may hold a negative value.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if(lviSelectedItem.Text == "Time Per Point (s)" ||
                lviSelectedItem.Text == "Duration (s)")
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Row colors are reset first, so each call reapplies restrictions from scratch. The
        /// electrometer single-option check runs after the booster block, so a single available
        /// mode overrides "Differential".
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
            InstrumentProperties.Items[2].ForeColor = System.Drawing.SystemColors.WindowText;
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                // With a booster defined, current range is forced to the first listed range and
                // electrometer mode to "Differential", and both rows are dimmed.
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
            }
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[2].ForeColor = System.Drawing.Color.DimGray;
            }
            // A null VoltageRanges list dims the voltage range row but leaves its value unchanged.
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
            // I/E stability is drawn as active only for the 4000 family; for other models it is
            // dimmed, though it is still saved and scripted.
            if (m_ParentDevice.BRILAVEL4000Family)
            {
                InstrumentProperties.Items[6].ForeColor = System.Drawing.SystemColors.WindowText;
                InstrumentProperties.Items[6].SubItems[1].ForeColor = System.Drawing.SystemColors.WindowText;
            }
            else
            {
                InstrumentProperties.Items[6].ForeColor = System.Drawing.Color.DimGray;
                InstrumentProperties.Items[6].SubItems[1].ForeColor = System.Drawing.Color.DimGray;
            }
        }
	}
}
