/*
 * Holds and edits the settings of an open circuit action in four list views: scan, instrument,
 * cell and limits. The constructor fills them from a PARFile section under the en-US culture, then
 * converts the decimal scan values to the current culture for display. Every row is addressed by
 * its fixed index, so the item order built in InitializeComponent must match the indices used in
 * loading, validation, list boxes, ActionScript and SaveToFile. Edits go through the base class:
 * MouseDown stores the click position, Click calls HandleClick, and the overrides here validate
 * values and recompute total points. ActionScript and SaveToFile read the same rows back out.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PowerSTAT.Languages;
using System.Threading;
using System.Globalization;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ActionUIOpenCircuit.
	/// </summary>
	public class ActionUIOpenCircuit : ActionUI
	{
        #region Windows Form Designer generated code
        // Existing UI
        private System.Windows.Forms.ListView Limits;
		/// <summary>
		/// Columns of the single-row Limits view: limit type, direction and value.
		/// LocalLanguageSupport relabels them by position.
		/// </summary>
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		/// <summary>
		/// Rows by index: 0 time per point, 1 duration, 2 drift rate, 3 total points. Row 3 is
		/// greyed and is recomputed rather than entered.
		/// </summary>
		private System.Windows.Forms.ListView ScanProperties;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;

        // New UI
        private System.Windows.Forms.ListView CellProperties;
        /// <summary>
        /// Label and value columns of CellProperties, whose only row is the cell to use.
        /// </summary>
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
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose. The base class is
			// called in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            // Existing UI controls
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Time Per Point (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Duration (s)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Drift Rate (mV/min)"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
            "Total Points",
            "10"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Current Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "2mA", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Resolution"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
            System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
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
            this.Limits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Limits.FullRowSelect = true;
            this.Limits.GridLines = true;
            this.Limits.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem1.Tag = "2~2~1";
            listViewItem1.UseItemStyleForSubItems = false;
            this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                   listViewItem1});
            this.Limits.Location = new System.Drawing.Point(396, 0);
            this.Limits.MultiSelect = false;
            this.Limits.Name = "Limits";
            this.Limits.Scrollable = false;
            this.Limits.Size = new System.Drawing.Size(171, 48);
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
            this.columnHeader10.Width = 66;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Direction";
            this.columnHeader11.Width = 54;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Value";
            this.columnHeader12.Width = 49;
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
            listViewItem2.Tag = "0~1";
            listViewItem2.UseItemStyleForSubItems = false;
            listViewItem3.Tag = "0~1";
            listViewItem3.UseItemStyleForSubItems = false;
            listViewItem4.Tag = "0~1";
            listViewItem4.UseItemStyleForSubItems = false;
            listViewItem7.Tag = "0~0";
            this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                           listViewItem2,
                                                                                           listViewItem3,
                                                                                           listViewItem4,
                                                                                           listViewItem7});
            this.ScanProperties.Location = new System.Drawing.Point(0, 0);
            this.ScanProperties.MultiSelect = false;
            this.ScanProperties.Name = "ScanProperties";
            this.ScanProperties.Scrollable = false;
            this.ScanProperties.Size = new System.Drawing.Size(192, 94);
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
            this.columnHeader7.Width = 87;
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
            listViewItem8.Tag = "0~2";
            listViewItem8.UseItemStyleForSubItems = false;
            this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                           listViewItem8});
            this.CellProperties.Location = new System.Drawing.Point(396, 54);
            this.CellProperties.MultiSelect = false;
            this.CellProperties.Name = "CellProperties";
            this.CellProperties.Scrollable = false;
            this.CellProperties.Size = new System.Drawing.Size(171, 48);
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
            this.columnHeader14.Width = 99;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Value";
            this.columnHeader16.Width = 72;
            // 
            // InstrumentProperties
            // 
            this.InstrumentProperties.AutoArrange = false;
            this.InstrumentProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                   this.columnHeader8,
                                                                                                   this.columnHeader9});
            this.InstrumentProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            listViewItem22.Tag = "0~2";
            listViewItem22.UseItemStyleForSubItems = false;
            this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                                 listViewItem13,
                                                                                                 listViewItem14,
                                                                                                 listViewItem15,
                                                                                                 listViewItem16,
                                                                                                 listViewItem17,
                                                                                                 listViewItem18,
                                                                                                 listViewItem19,
                                                                                                 listViewItem20,
                                                                                                 listViewItem21,
                                                                                                 listViewItem22});
            this.InstrumentProperties.Location = new System.Drawing.Point(198, 0);
            this.InstrumentProperties.MultiSelect = false;
            this.InstrumentProperties.Name = "InstrumentProperties";
            this.InstrumentProperties.Scrollable = false;
            this.InstrumentProperties.Size = new System.Drawing.Size(192, 200);
            this.InstrumentProperties.TabIndex = 24;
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
            this.columnHeader9.Width = 80;
            // 
            // ActionUIOpenCircuit
            // 
            this.Controls.Add(this.InstrumentProperties);
            this.Controls.Add(this.CellProperties);
            this.Controls.Add(this.Limits);
            this.Controls.Add(this.ScanProperties);
            this.Name = "ActionUIOpenCircuit";
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// ActionUI class constructor
		/// </summary>
		/// <param name="_Device">Pointer to the Active Device</param>
		/// <param name="limits">Pointer to Limits for the Action</param>
		/// <param name="strParentNode">Parent Node of Action</param>
		public ActionUIOpenCircuit(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile):base(_Device,limits,strParentNode,PARFile)
		{
			// Required for Windows Form Designer support
			InitializeComponent();
            // Labels are localized while Strings still has the user's culture, so that the row
            // texts match the Strings values compared later in CheckLimits and CanBeNegative.
            LocalLanguageSupport();
            System.Globalization.CultureInfo prevCulture = Strings.Culture;	// To prevent unnecessary updates to PARFile at fixed points.
			// Every Strings key used to read the PARFile below resolves to its en-US text,
			// whatever the UI language. The previous culture is restored after the try block.
			Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            // Set defaults in acqui dlg according to INF file
            try
            {

                // Device defaults from the limits file are applied first. The filter reads below are
                // skipped for a PMC200, which offers only its default filter; the bandwidth read
                // overwrites its default when the key exists.
                if (m_ParentDevice.PMC200)
                {
                    this.InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    this.InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    this.InstrumentProperties.Items[7].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    this.InstrumentProperties.Items[8].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
                }
                // This value survives only if a read fails before the ElectrometerMode read on the
                // same row, which otherwise replaces it.
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    this.InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
                }
                // This rewrites the PARFile itself, not just the display, before the bandwidth row
                // is read from it.
                if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz")
                {
                    PARFile.SetKeyValue(Strings.BandwidthLimit, "High Speed");
                }

                // Transfer PARFile values to UI
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.DurationS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.DriftRateMVMin);
                // Total points is shown as stored. It is recomputed only when MakeAnyCalculations
                // runs after an edit or SetParameters.
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);

                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
                try
                {
                    // Its own try means a missing key keeps the designer default "+/-6V" and
                    // loading continues.
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");    // Skip localization because not shown to user
                }
                catch (Exception) { }

                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);

                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch (Exception) { }
                InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
                }

                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
                // A missing LCI bandwidth key, as in older files, is ignored so that the cell,
                // limits, resolution and acquisition mode below still load.
                try
                {
                    InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
                }
                catch (Exception) { }

                // Any exception that reaches the outer catch skips every later read, so those rows
                // keep their designer or device defaults.
                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

                // Passes the Limits view and this PARFile to the shared loader, still under en-US.
                LoadCommonLimits(Limits, PARFile);

                // Resolution and acquisition mode are read last. A failure anywhere above leaves
                // them at "Auto".
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EResolution);
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
            }
            catch (Exception) { }

            // Runs whether or not loading failed, because the outer catch swallows the exception.
            Strings.Culture = prevCulture;

            // Convert loaded text to the current culture
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            // Only the three decimal scan values are converted. Total points is an integer and is
            // left as loaded.
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);

            // Only the colours change. The E2 filter value is still saved and placed in the
            // script.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[6].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[6].SubItems[1].ForeColor = Color.DimGray;
            }

            ActionId = VersaStatCommonDefinitions.ACTIONID.OPENCIRCUIT;

            // Registers the four views in m_capabilities in this order.
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(Limits);

            // These conversions lie outside the try block, so text that does not parse in the
            // current culture throws from the constructor.
            TimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
            TotalPoints = Convert.ToInt32(ScanProperties.Items[3].SubItems[1].Text);            
		}

        /// <summary>
        /// Relabels columns and rows by position. Row 1 of InstrumentProperties (voltage range) has
        /// no localized label and keeps its designer text "Voltage Range".
        /// </summary>
        void LocalLanguageSupport()
        {
            ScanProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ScanProperties;
            ScanProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            ScanProperties.Items[0].Text = PowerSTAT.Languages.Strings.TimePerPointS;
            ScanProperties.Items[1].Text = PowerSTAT.Languages.Strings.DurationS;
            ScanProperties.Items[2].Text = PowerSTAT.Languages.Strings.DriftRateMVMin;
            ScanProperties.Items[3].Text = PowerSTAT.Languages.Strings.TotalPoints;

            InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            InstrumentProperties.Items[0].Text = PowerSTAT.Languages.Strings.CurrentRange;
            InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.AcquisitionMode;
            InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
            InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.EResolution;
            InstrumentProperties.Items[5].Text = PowerSTAT.Languages.Strings.EFilter;
            InstrumentProperties.Items[6].Text = PowerSTAT.Languages.Strings.E2Filter;
            InstrumentProperties.Items[7].Text = PowerSTAT.Languages.Strings.IFilter;
            InstrumentProperties.Items[8].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
            InstrumentProperties.Items[9].Text = PowerSTAT.Languages.Strings.LCIBandwidthLimit;

            CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
            CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;
            CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.CellToUse;

            this.Limits.Columns[0].Text = PowerSTAT.Languages.Strings.Limits;
            this.Limits.Columns[1].Text = PowerSTAT.Languages.Strings.Direction;
            this.Limits.Columns[2].Text = PowerSTAT.Languages.Strings.Value;
        }

        /// <summary>
        /// Scan row clicks go to the shared HandleClick.
        /// </summary>
        private void ScanProperties_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        /// <summary>
        /// MouseDown fires before Click, and Click's EventArgs carries no position. The coordinates
        /// are therefore kept in m_iX/m_iY for the click handling. The other three views use the
        /// same pair of handlers.
        /// </summary>
        private void ScanProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Same pattern for the instrument rows.
        /// </summary>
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
        /// Same pattern for the Limits row. The column picked from the stored position decides
        /// which list LoadListBox fills.
        /// </summary>
        private void Limits_Click(object sender, System.EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void Limits_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Same pattern for the cell row.
        /// </summary>
        private void CellProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void CellProperties_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        /// <summary>
        /// Function to adjust the heights of controls to fit children controls.
        /// </summary>
        public override void AdjustChildWindowsHeight()
        {
            // Set the heights properly
            ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
            // Each height is the bottom of the last row plus 5 pixels; for example, a last row
            // ending at 43 gives a height of 48.
            Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
            InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);

            // Set correct locations for controls so they do not overlap
            CellProperties.Location = new System.Drawing.Point(CellProperties.Location.X, Limits.Bottom + 5);

            // Limits must be resized before this move, because CellProperties is placed 5 pixels
            // below Limits' new bottom.
            CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        /// <summary>
        /// Retreive the GraphType that is to be used by the script.
        /// </summary>
        /// <returns>array of Graph Dispalys to be shown (IV Cell Monitor, Multicurves, Time Based, IE)</returns>
        public override int[] DefaultGraphTypeIndex()
        {            
            // Open circuit runs show one graph, time based.
            return new int[]{ (int)PowerSTAT.GraphDisplayType.Time };
        }

        /// <summary>
        /// Property to Get/Set the Acquisition in progress.
        /// </summary>
        public override bool AcqInProgress
        {
            // Only a setter is defined. Starting an acquisition always disables the panel. Ending
            // one re-enables it only when Administration.CanModifyProperties allows, and otherwise
            // keeps it disabled.
            set
            {
                if (!value)
                {
                    if (Administration.CanModifyProperties())
                        this.Enabled = true;
                    else
                    {
                        this.Enabled = false;
                    }

                }
                else
                    this.Enabled = false;
            }
        }

        /// <summary>
        /// Toggle the visiility of all the additional controls.
        /// </summary>
        /// <param name="bEnable">Enable the controls if this parameter is TRUE</param>
        public override void Advanced(bool bEnable)
        {
            // ScanProperties is never hidden. Only the instrument, limits and cell views follow
            // the advanced toggle.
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
        /// Property to Get the Open Circuit Action Script.
        /// Also used to fix up Limits string.
        /// </summary>
        public override string ActionScript
        {
            get
            {
                // Fields are positional and comma separated, so their order must not change. The
                // decimal values are converted to English culture so that the script uses the same
                // number format whatever the UI language.
                string str = "";

                str += "DCStatc(";

                //Base Object Commands
                str += "0,";
                str += "NONE,";

                /***** OpenCircuit Command Strings *****/
                //Scan Section
                str += this.ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";   //Time per Point
                str += this.ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";   //Duration

                // The list offers "Auto", "4/4", "Average" and "None". Only "Auto" is translated,
                // to "AVERAGE"; the other choices are copied as displayed.
                if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                    str += "AVERAGE,";
                else
                    str += InstrumentProperties.Items[2].SubItems[1].Text + ",";

                // The values from here to the IR and pot fields are written as fixed constants,
                // not read from any row.
                str += "PSTAT,"; //halfCell
                //Limits Section
                str += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";     //Limit number 1 (Enum)
                // The direction is copied untranslated. LoadListBox offers only "<" and ">".
                str += Limits.Items[0].SubItems[1].Text + ",";     //Limit's direction (Enum)
                str += this.ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";     //Limit value
                //Drift Rate Section
                if (ScanProperties.Items[2].SubItems[1].Text != "0")
                {
                    // The test compares text, so only the exact string "0" selects the off branch;
                    // for example, "0.0" turns the drift rate limit on with value 0.0.
                    str += "DRIFTRATE,";	//Drift Rate Limit on
                    str += "<,";			//Direction is ignored
                    str += this.ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text) + ",";		//Drift rate value
                }
                else
                {
                    str += "NONE,";	//Drift Rate Limit off
                    str += "<,";		//Direction is ignored
                    str += "0,";		//Drift rate value
                }

                //Instrument List Section
                str += this.DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",";			//Current range (Enum)
                // Rows 3 and 5 to 7 are copied as displayed. Row 4 and the voltage range come
                // later, after the cell fields.
                str += InstrumentProperties.Items[3].SubItems[1].Text + ",";			//E Mode (Enum)
                str += InstrumentProperties.Items[5].SubItems[1].Text + ",";			//AF Indx
                str += InstrumentProperties.Items[6].SubItems[1].Text + ",";			//E2 Filter Indx
                str += InstrumentProperties.Items[7].SubItems[1].Text + ",";			//IF Indx
                str += "DISABLED,";	// IR Comp
                str += "0,";		//Manual IR
                str += "NO,";		//Always using Pot
                //Cell List
                str += CellProperties.Items[0].SubItems[1].Text + ",";			//Cell (Enum)
                str += "NO,";		//E2 meters

                // These four fields follow a different order from the rows: bandwidth (8), LCI
                // bandwidth (9), resolution (4), then voltage range (1).
                str += InstrumentProperties.Items[8].SubItems[1].Text + ",";        //BandwidthLimit
                str += InstrumentProperties.Items[9].SubItems[1].Text + ",";    //LCIBandwidthLimit
                str += InstrumentProperties.Items[4].SubItems[1].Text + ",";    //EResolution
                str += InstrumentProperties.Items[1].SubItems[1].Text + ",";    //Voltage range
                // This last field has no trailing comma before the closing parenthesis. With the
                // designer defaults, the script begins "DCStatc(0,NONE,1,10,AVERAGE,PSTAT,".
                str += "Fast";      // AccelerationMode (Enum)
                str += ")";

                return str;
            }
        }

        /// <summary>
        /// Recomputes total points as duration divided by time per point and publishes both values.
        /// Both texts are parsed in the current culture. A zero time per point skips the update
        /// entirely, which avoids dividing by zero.
        /// </summary>
        private void MakeAnyCalculations()
        {
            double dPointsPerSecond = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
            double dTotalSeconds = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            if (dPointsPerSecond != 0)
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // value. For example, 10 / 3 gives 3, and 5 / 2 = 2.5 also gives 2.
                int points = Convert.ToInt32(dTotalSeconds / dPointsPerSecond);
                ScanProperties.Items[3].SubItems[1].Text = points.ToString();

                TimePerPoint = dPointsPerSecond;
                TotalPoints = points;

                // The event is raised only after the row and both properties hold the new values.
                RaisePointsAndTimePerPointUpdatedEvent();
            }
        }

        /// <summary>
        /// Check for limits after the text has changed for an item in the List View control.
        /// </summary>
        /// <param name="lviSelectedItem">List View Item selected by the user already changed.</param>
        /// <param name="iSelSubItemIndex">Index of the SubItem that was selected and changed.</param>
        /// <param name="strNewValue">New value for the list.</param>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            // No try here, so text that does not parse throws to the caller.
            double dValue = Convert.ToDouble(strNewValue);

            // Rows are told apart by their label text, which LocalLanguageSupport set from the
            // same Strings values in the current culture.
            if (lviSelectedItem.Text == Strings.TimePerPointS)
            {
                // Check against MinStepWidth
                if (dValue < this.InstrumentLimts.MinStepWidth)
                {
                    dValue = this.InstrumentLimts.MinStepWidth;
                    // Clamps to the instrument minimum. For example, with a minimum of 0.001, an
                    // entry of 0.0001 is shown as "0.001".
                    ScanProperties.Items[0].SubItems[1].Text = this.InstrumentLimts.MinStepWidth.ToString("0.#########");
                }

                // Check time per point agains total time
                double dTotalTime = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
                if (dTotalTime < dValue)
                {
                    // Duration is raised to at least one time per point, so total points stays at
                    // least 1.
                    ScanProperties.Items[1].SubItems[1].Text = dValue.ToString();
                }
            }
            else if (lviSelectedItem.Text == Strings.DurationS)
            {
                double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                if (dValue < dTimePerPoint)
                {
                    // A duration shorter than the time per point is replaced by the time per
                    // point.
                    ScanProperties.Items[1].SubItems[1].Text = dTimePerPoint.ToString();
                }
            }
        }

        /// <summary>
        /// Check for limits after the text has changed for an item in the List View control.
        /// </summary>
        /// <param name="lviSelectedItem">List View Item selected by the user already changed.</param>
        /// <param name="iSelSubItemIndex">Index of the SubItem that was selected and changed.</param>
        /// <param name="strNewValue">New value for the list.</param>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            // Make sure the value is below
            // the limit of the selected range
            try
            {
                // Negative time per point or duration is rejected. Any other value is accepted,
                // and total points is recomputed from the row texts.
                double d = Convert.ToDouble(strNewValue);
                if (lviSelectedItem.Text == Strings.TimePerPointS && d < 0)
                {
                    return false;
                }
                else if (lviSelectedItem.Text == Strings.DurationS && d < 0)
                {
                    return false;
                }

                // Now handle any calculations at all times
                // Check parsed values
                MakeAnyCalculations();
            }
            catch (Exception)
            {
            }
            // Parse failures are swallowed, so unparsable text still counts as within limits.
            return true;
        }

        /// <summary>
        /// Load the available list values for any list box.
        /// </summary>
        /// <param name="lv">List view object that this list belongs to.</param>
        /// <param name="lvi">List view item that this list belongs to.</param>
        /// <param name="lb">List box object for which to add items to.</param>
        protected override void LoadListBox(System.Windows.Forms.ListView lv, System.Windows.Forms.ListViewItem lvi, System.Windows.Forms.ListBox lb)
        {
            // Instrument and cell lists are chosen by row index. Limits has one row, so its list
            // is chosen by the clicked column in m_iSelSubItemIndex. The value column (2) gets no
            // list.
            if (lv.Name == "InstrumentProperties")
            {
                int iIndex = lvi.Index;
                switch (iIndex)
                {
                    case 0:		//CurrentRange
                        foreach (string str in this.InstrumentLimts.CurrentRanges)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 1:     //VoltageRange
                        foreach (string str in this.InstrumentLimts.VoltageRanges)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 2:		//AcquisitionMode
                        lb.Items.Add("Auto");
                        lb.Items.Add("4/4");
                        lb.Items.Add("Average");
                        lb.Items.Add("None");
                        break;
                    case 3:		//Electrometer
                        foreach (string str in InstrumentLimts.Electrometer)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 4:     //EResolution
                        lb.Items.Add("Auto");
                        // A PMC200 offers only "Auto" for resolution.
                        if (!m_ParentDevice.PMC200)
                        {
                            lb.Items.Add("Normal");
                            lb.Items.Add("High");
                        }
                        break;
                    case 5:		//EFilter
                    case 6:		//E2Filter
                    case 7:		//IFilter
                        foreach (string str in InstrumentLimts.Filters)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 8:     //BandwidthLimit
                        foreach (string str in this.InstrumentLimts.BandwidthLimits)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                    case 9:     //LCIBandwidthLimit
                        foreach (string str in this.InstrumentLimts.LCIBandwidthLimits)
                        {
                            lb.Items.Add(str);
                        }
                        break;
                }
            }
            else if (lv.Name == "Limits")
            {
                switch (m_iSelSubItemIndex)
                {
                    case 0:
                        lb.Items.Add("None    ");
                        lb.Items.Add("Current(A)");
                        lb.Items.Add("Potential(V)");
                        lb.Items.Add("Charge(C)");
                        lb.Items.Add("Aux Input(V)");
                        lb.Items.Add("E2 Potential(V)");
                        break;
                    case 1:
                        lb.Items.Add("<");          // Needed for English and localized directions
                        lb.Items.Add(">");          // Needed for English and localized directions
                        break;
                }
            }
            else if (lv.Name == "CellProperties")
            {
                int iIndex = lvi.Index;
                switch (iIndex)
                {
                    case 0:		//Cell to Use
                        lb.Items.Add("External");
                        // "Internal" is offered only when the instrument limits report an internal
                        // cell.
                        if (InstrumentLimts.IsInternalCellSupported)
                            lb.Items.Add("Internal");
                        break;
                }
            }
        }

        /// <summary>
        /// Name of the action.
        /// </summary>
        public override String ActionName
        {

            get
            {
                #region Too Hard-Coded
                // Also written as the PARFile "Name" key by SaveToFile.
                return "Open Circuit";
                #endregion Too Hard-Coded
            }
        }

        /// <summary>
        /// Save the Additional controls to PARFile. Any data that is
        /// not available as an input to DownloadDCParameters should be
        /// stored here.
        /// </summary>
        void SaveToFile(PARFile2 PARFile)
        {
            #region Too Hard-Coded
            // Name and ParentNode use literal keys, so they are written before the culture switch.
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);

            CultureInfo prevCulture = Strings.Culture;	// To prevent unnecessary updates to PARFile at fixed points.
            // Keys are written in en-US, matching the keys the constructor reads, so the file is
            // the same whatever the UI language.
            Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            PARFile.SetKeyValue(Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DriftRateMVMin, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
            // Total points is an integer and is stored without conversion.
            PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);

            PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EResolution, InstrumentProperties.Items[4].SubItems[1].Text);
            // All three filter rows and the E2 filter are saved whatever the device, including the
            // defaults a PMC200 keeps.
            PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[9].SubItems[1].Text);

            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[0].SubItems[1].Text);

            SaveCommonLimits(Limits, PARFile);
            Strings.Culture = prevCulture;
            #endregion Too Hard-Coded
        }

        /// <summary>
        /// Selects the section named by tag. If assigning Tag throws, the section is added and Tag
        /// is assigned again before saving.
        /// </summary>
        public override void SaveToFile(string tag, PARFile2 PARFile)
        {
            try
            {
                PARFile.Tag = tag;
            }
            catch (Exception)
            {
                PARFile.Add(tag);
                PARFile.Tag = tag;
            }

            this.SaveToFile(PARFile);
        }

        /// <summary>
        /// Same as the tag form, with the section named "Action" plus the index; for example, 3
        /// gives "Action3".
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

            this.SaveToFile(PARFile);
        }

        /// <summary>
        /// Get a list of parameters that can be printed in a message window.
        /// </summary>
        /// <returns>string listing parameters</returns>
        public override string GetParameters()
        {
            string str;

            // The action name comes first, followed by each view's parameters in the order scan,
            // instrument, cell, limits.
            str = ActionName + ":\n";
            str += GetCommonParameters(this.ScanProperties);
            str += GetCommonParameters(this.InstrumentProperties);
            str += GetCommonParameters(this.CellProperties);
            str += GetCommonParameters(this.Limits);

            return str;
        }

        /// <summary>
        /// Time per point and duration, matched by their localized labels, must be non-negative.
        /// Every other row may be negative.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if (lviSelectedItem.Text == Strings.TimePerPointS || lviSelectedItem.Text == Strings.DurationS)
                return false;

            return true;

        }

        /// <summary>
        /// Items use UseItemStyleForSubItems = false, so an item's ForeColor greys only its label
        /// column. The voltage range value is therefore greyed separately.
        /// </summary>
        public override void UpdateProperties()
        {
            // The colours of rows 0 and 3 are reset first, so a device change that removes the
            // booster or extra electrometer modes shows them as editable again.
            InstrumentProperties.Items[0].ForeColor = System.Drawing.SystemColors.WindowText;
            InstrumentProperties.Items[3].ForeColor = System.Drawing.SystemColors.WindowText;

            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                // With a booster, the first current range and "Differential" are forced and
                // greyed.
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = System.Drawing.Color.DimGray;

                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
                InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
            }
            if (InstrumentLimts.Electrometer.Length == 1)
            {
                // A single electrometer mode is forced and greyed. This check runs after the
                // booster branch, so it overrides "Differential" when both apply.
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = System.Drawing.Color.DimGray;
            }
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

        public override void SetParameters(double dTimePerPoint, int iTotalPoints, int iCycles)
        {
            // Both values are formatted in the current culture with up to nine decimals. Duration
            // is points times time per point; for example, 0.5 s and 20 points give "10".
            ScanProperties.Items[0].SubItems[1].Text = dTimePerPoint.ToString("0.#########", System.Globalization.CultureInfo.CurrentCulture);
            ScanProperties.Items[1].SubItems[1].Text = (iTotalPoints * dTimePerPoint).ToString("0.#########", System.Globalization.CultureInfo.CurrentCulture);

            // Recomputes total points from the new texts (10 / 0.5 = 20) and raises the update
            // event.
            MakeAnyCalculations();
        }
    }

}
