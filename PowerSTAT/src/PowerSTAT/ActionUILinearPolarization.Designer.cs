using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	public class ActionUILinearPolarization : ActionUI
	{
		private ListView Limits;
		private ColumnHeader columnHeader10;
		private ColumnHeader columnHeader11;
		private ColumnHeader columnHeader12;
		private ListView InstrumentProperties;
		private ColumnHeader columnHeader8;
		private ColumnHeader columnHeader9;
		private ListView ScanProperties;
		private ColumnHeader columnHeader6;
		private ColumnHeader columnHeader7;
		private ListView EndPointProperties;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private ListView CellProperties;
		private ColumnHeader columnHeader14;
		private ColumnHeader columnHeader16;
		private ListView PFIR;
		private ColumnHeader columnHeader13;
		private ColumnHeader columnHeader15;

		private int iScriptParts = 0;

		private System.ComponentModel.Container components = null;

		public ActionUILinearPolarization(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile) : base(_Device, limits, strParentNode, PARFile)
		{
			InitializeComponent();
			LocalLanguageSupport();

			System.Globalization.CultureInfo originalCulture = Languages.Strings.Culture;
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			try
			{

				if (m_ParentDevice.PMC200)
				{
					InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
					InstrumentProperties.Items[8].SubItems[1].Text = limits.BandwidthLimits[4];
				}

				if (limits.Name.Contains("BRILAVEL4000")) 
					{ InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended"; }

				if (limits.Name.Contains("BRILAVEL4000") && (PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")) 
					{ PARFile.SetKeyValue(Languages.Strings.BandwidthLimit, "High Speed"); }

				EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Value);
				EndPointProperties.Items[0].SubItems[2].Text = PARFile.GetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus);
				EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Value);
				EndPointProperties.Items[1].SubItems[2].Text = PARFile.GetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus);
				ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepHeightMV);
				ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.StepTimeS);
				ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.ScanRateMVS);
				ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.TotalPoints);
				InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
				try
				{
					InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
				}
				catch (Exception)
				{
				}
				InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
				InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
				if (!m_ParentDevice.PMC200)
				{
				InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
				try
				{
					InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
				}
				catch (Exception)
				{
				}
				InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
				}
				try
				{
					InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue("I/E Stability");
				}
				catch (Exception)
				{
				}
				InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
				InstrumentProperties.Items[10].SubItems[1].Text = PARFile.GetKeyValue(Strings.IRCompensation);
				CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.LeaveCellON);
				CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);
				LoadCommonLimits(Limits, PARFile);
				InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);
			}
			catch (Exception)
			{
			}

			Languages.Strings.Culture = originalCulture;

			EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
			EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
			ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
			ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);

			if (m_ParentDevice.PMC200)
			{
				//disable IR comp
				InstrumentProperties.Items[10].ForeColor = Color.DimGray;
				InstrumentProperties.Items[10].SubItems[1].ForeColor = Color.DimGray;
				InstrumentProperties.Items[10].SubItems[1].Text = "Disabled";
			}

			//disable E2 filter if it is not a 6-wire instrument
			if (m_ParentDevice.Has6WireMeasurement == false)
			{
				InstrumentProperties.Items[5].SubItems[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[5].SubItems[1].ForeColor = Color.DimGray;
			}

			ActionId = VersaStatCommonDefinitions.ACTIONID.LINEARPOLARIZATION;

			m_capabilities.Add(EndPointProperties);
			m_capabilities.Add(ScanProperties);
			m_capabilities.Add(InstrumentProperties);
			m_capabilities.Add(CellProperties);
			m_capabilities.Add(Limits);

		}

		private void LocalLanguageSupport()
		{
			EndPointProperties.Columns[0].Text = Languages.Strings.StepProperties;
			EndPointProperties.Columns[1].Text = Languages.Strings.Value;
			EndPointProperties.Columns[2].Text = Languages.Strings.Versus;
			EndPointProperties.Items[0].Text = Languages.Strings.InitialPotentialV;
			EndPointProperties.Items[1].Text = Languages.Strings.FinalPotentialV;

			ScanProperties.Columns[0].Text = Languages.Strings.ScanProperties;
			ScanProperties.Columns[1].Text = Languages.Strings.Value;
			ScanProperties.Items[0].Text = Languages.Strings.StepHeightMV;
			ScanProperties.Items[1].Text = Languages.Strings.StepTimeS;
			ScanProperties.Items[2].Text = Languages.Strings.ScanRateMVS;
			ScanProperties.Items[3].Text = Languages.Strings.TotalPoints;

			InstrumentProperties.Columns[0].Text = Languages.Strings.InstrumentProperties;
			InstrumentProperties.Columns[1].Text = Languages.Strings.Value;
			InstrumentProperties.Items[0].Text = Languages.Strings.CurrentRange;
			InstrumentProperties.Items[2].Text = Languages.Strings.AcquisitionMode;
			InstrumentProperties.Items[3].Text = Languages.Strings.ElectrometerMode;
			InstrumentProperties.Items[4].Text = Languages.Strings.EFilter;
			InstrumentProperties.Items[5].Text = Languages.Strings.E2Filter;
			InstrumentProperties.Items[6].Text = Languages.Strings.IFilter;
			InstrumentProperties.Items[8].Text = Languages.Strings.BandwidthLimit;
			InstrumentProperties.Items[9].Text = Languages.Strings.LCIBandwidthLimit;
			InstrumentProperties.Items[10].Text = Languages.Strings.IRCompensation;

			CellProperties.Columns[0].Text = Languages.Strings.CellProperties;
			CellProperties.Columns[1].Text = Languages.Strings.Value;
			CellProperties.Items[0].Text = Languages.Strings.LeaveCellON;
			CellProperties.Items[1].Text = Languages.Strings.CellToUse;

			Limits.Columns[0].Text = Languages.Strings.Limits;
			Limits.Columns[1].Text = Languages.Strings.Direction;
			Limits.Columns[2].Text = Languages.Strings.Value;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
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
			ListViewItem listViewItem1 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem2 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem3 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Current Range"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem4 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Voltage Range"),
            new ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem5 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem6 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem7 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "E Filter"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem8 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "E2 Filter"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem9 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "I Filter"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem10 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "I/E Stability"),
            new ListViewItem.ListViewSubItem(null, "Fast", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem11 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem12 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
            new ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem13 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "iR Compensation"),
            new ListViewItem.ListViewSubItem(null, "Disabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem14 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Step Height (mV)"),
            new ListViewItem.ListViewSubItem(null, "0.1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem15 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Step Time (s)"),
            new ListViewItem.ListViewSubItem(null, "0.6", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem16 = new ListViewItem(new string[] {
			"Scan Rate (mV/s)",
			"0.1666"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			ListViewItem listViewItem17 = new ListViewItem(new string[] {
			"Total Points",
			"401"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			ListViewItem listViewItem18 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Initial Potential (V)"),
            new ListViewItem.ListViewSubItem(null, "-0.02", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem19 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Final Potential (V)"),
            new ListViewItem.ListViewSubItem(null, "0.02", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)))),
            new ListViewItem.ListViewSubItem(null, "vs OC", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem20 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
            new ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem21 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Cell to Use"),
            new ListViewItem.ListViewSubItem(null, "External", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem22 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Fixed Value (ohms)"),
            new ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
			ListViewItem listViewItem23 = new ListViewItem(new ListViewItem.ListViewSubItem[] {
            new ListViewItem.ListViewSubItem(null, "Use Previous"),
            new ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0))))},
			-1);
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
			this.CellProperties = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
			this.PFIR = new System.Windows.Forms.ListView();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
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
			this.Limits.Location = new System.Drawing.Point(403, 69);
			this.Limits.MultiSelect = false;
			this.Limits.Name = "Limits";
			this.Limits.Scrollable = false;
			this.Limits.Size = new System.Drawing.Size(165, 64);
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
			this.columnHeader10.Width = 51;
			// 
			// columnHeader11
			// 
			this.columnHeader11.Text = "Direction";
			this.columnHeader11.Width = 63;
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
			listViewItem13.Tag = "0~2";
			listViewItem13.UseItemStyleForSubItems = false;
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
            listViewItem12,
            listViewItem13});
			this.InstrumentProperties.Location = new System.Drawing.Point(212, 0);
			this.InstrumentProperties.MultiSelect = false;
			this.InstrumentProperties.Name = "InstrumentProperties";
			this.InstrumentProperties.Scrollable = false;
			this.InstrumentProperties.Size = new System.Drawing.Size(189, 217);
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
			this.columnHeader8.Width = 114;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "Value";
			this.columnHeader9.Width = 81;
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
			listViewItem14.Tag = "0~1";
			listViewItem14.UseItemStyleForSubItems = false;
			listViewItem15.Tag = "0~1";
			listViewItem15.UseItemStyleForSubItems = false;
			listViewItem16.Tag = "0~0";
			listViewItem17.Tag = "0~0";
			this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem14,
            listViewItem15,
            listViewItem16,
            listViewItem17});
			this.ScanProperties.Location = new System.Drawing.Point(0, 69);
			this.ScanProperties.MultiSelect = false;
			this.ScanProperties.Name = "ScanProperties";
			this.ScanProperties.Scrollable = false;
			this.ScanProperties.Size = new System.Drawing.Size(210, 148);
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
			this.columnHeader6.Width = 105;
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Value";
			this.columnHeader7.Width = 101;
			// 
			// EndPointProperties
			// 
			this.EndPointProperties.AutoArrange = false;
			this.EndPointProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.EndPointProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.EndPointProperties.FullRowSelect = true;
			this.EndPointProperties.GridLines = true;
			this.EndPointProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.EndPointProperties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			listViewItem18.Tag = "0~1~2";
			listViewItem18.UseItemStyleForSubItems = false;
			listViewItem19.Tag = "0~1~2";
			listViewItem19.UseItemStyleForSubItems = false;
			this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem18,
            listViewItem19});
			this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
			this.EndPointProperties.MultiSelect = false;
			this.EndPointProperties.Name = "EndPointProperties";
			this.EndPointProperties.Scrollable = false;
			this.EndPointProperties.Size = new System.Drawing.Size(210, 64);
			this.EndPointProperties.TabIndex = 15;
			this.EndPointProperties.TabStop = false;
			this.EndPointProperties.UseCompatibleStateImageBehavior = false;
			this.EndPointProperties.View = System.Windows.Forms.View.Details;
			this.EndPointProperties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EndPointProperties_MouseDown);
			this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Endpoint Properties";
			this.columnHeader1.Width = 105;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Value";
			this.columnHeader2.Width = 44;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Versus";
			this.columnHeader3.Width = 56;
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
			listViewItem20.Tag = "0~2";
			listViewItem20.UseItemStyleForSubItems = false;
			listViewItem21.Tag = "0~2";
			listViewItem21.UseItemStyleForSubItems = false;
			this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem20,
            listViewItem21});
			this.CellProperties.Location = new System.Drawing.Point(403, 0);
			this.CellProperties.MultiSelect = false;
			this.CellProperties.Name = "CellProperties";
			this.CellProperties.Scrollable = false;
			this.CellProperties.Size = new System.Drawing.Size(165, 64);
			this.CellProperties.TabIndex = 20;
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
			this.columnHeader16.Width = 65;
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
			listViewItem22.Tag = "0~1";
			listViewItem22.UseItemStyleForSubItems = false;
			listViewItem23.Tag = "0~2";
			listViewItem23.UseItemStyleForSubItems = false;
			this.PFIR.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem22,
            listViewItem23});
			this.PFIR.Location = new System.Drawing.Point(403, 139);
			this.PFIR.MultiSelect = false;
			this.PFIR.Name = "PFIR";
			this.PFIR.Scrollable = false;
			this.PFIR.Size = new System.Drawing.Size(165, 78);
			this.PFIR.TabIndex = 21;
			this.PFIR.TabStop = false;
			this.PFIR.UseCompatibleStateImageBehavior = false;
			this.PFIR.View = System.Windows.Forms.View.Details;
			this.PFIR.Visible = false;
			// 
			// columnHeader13
			// 
			this.columnHeader13.Text = "Compensation";
			this.columnHeader13.Width = 101;
			// 
			// columnHeader15
			// 
			this.columnHeader15.Text = "Value";
			this.columnHeader15.Width = 63;
			// 
			// ActionUILinearPolarization
			// 
			this.Controls.Add(this.PFIR);
			this.Controls.Add(this.CellProperties);
			this.Controls.Add(this.Limits);
			this.Controls.Add(this.InstrumentProperties);
			this.Controls.Add(this.ScanProperties);
			this.Controls.Add(this.EndPointProperties);
			this.Name = "ActionUILinearPolarization";
			this.ResumeLayout(false);

		}
		#endregion

		private void EndPointProperties_Click(object sender, System.EventArgs e)
		{
			HandleClick(sender, e);
		}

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

		public override void AdjustChildWindowsHeight()
		{
			EndPointProperties.Size = new System.Drawing.Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count -1].Bounds.Bottom + 5);
			ScanProperties.Location = new System.Drawing.Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
			ScanProperties.Size = new System.Drawing.Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
			InstrumentProperties.Size = new System.Drawing.Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
			CellProperties.Size = new System.Drawing.Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
			Limits.Location = new System.Drawing.Point(Limits.Location.X, CellProperties.Bottom + 5);
			Limits.Size = new System.Drawing.Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
			PFIR.Location = new System.Drawing.Point(PFIR.Location.X, Limits.Bottom + 5);
			PFIR.Size = new System.Drawing.Size(PFIR.Width, PFIR.Items[PFIR.Items.Count - 1].Bounds.Bottom + 5);
		}

		public override int[] DefaultGraphTypeIndex()
		{
			return (new int[] { 6 });
		}

		public override string ActionScript
		{
			get
			{
				string strScript = "";

				iScriptParts = 0;

				if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
				{
					strScript += "ACSTATC(";
					iScriptParts++;
					strScript += "0.010,";
					strScript += "0,";
					strScript += "vs OC,";
					strScript += "IRDET,";
					strScript += "PSTAT,";
					strScript += "AUTO,";
					strScript += "AUTO,";
					strScript += CellProperties.Items[1].SubItems[1].Text + ",";
					strScript += "YES,";
					strScript += "1000,";
					strScript += "1000,";
					strScript += "Linear,";
					strScript += "1,";
					strScript += "0,";
					strScript += "1,";
					strScript += "AUTO,";
					strScript += "AUTO,";
					strScript += "+/-6V,";
					strScript += "Disabled)";
					strScript += "TimeDly(0,1,IR Determination)";
				}

				strScript += "DCRamp_(";
				iScriptParts++;
				strScript += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strScript += EndPointProperties.Items[0].SubItems[2].Text + ",";
				strScript += ConvertNDStoEnglishCulture((Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strScript += EndPointProperties.Items[1].SubItems[2].Text + ",";
				strScript += ConvertNDStoEnglishCulture((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000 / InstrumentLimts.AppliedVoltageScaleFactor * InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ",";
				strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
				if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
					{ strScript += "DYNAMIC,"; }
				else if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
					{ strScript += "AVERAGE,"; }
				else
					{ strScript += InstrumentProperties.Items[2].SubItems[1].Text + ","; }
				strScript += "PSTAT,";
				strScript += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
				strScript += Limits.Items[0].SubItems[1].Text + ",";
				strScript += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";
				strScript += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
				strScript += Limits.Items[1].SubItems[1].Text + ",";
				strScript += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";
				strScript += InstrumentProperties.Items[0].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";
				if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
					{ strScript += "10HZ,"; }
				else
					{ strScript += InstrumentProperties.Items[4].SubItems[1].Text + ","; }
				if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
					{ strScript += "10HZ,"; }
				else
					{ strScript += InstrumentProperties.Items[5].SubItems[1].Text + ","; }
				if (InstrumentProperties.Items[6].SubItems[1].Text == "Auto")
					{ strScript += "10HZ,"; }
				else
					{ strScript += InstrumentProperties.Items[6].SubItems[1].Text + ","; }
				strScript += InstrumentProperties.Items[10].SubItems[1].Text + ",";
				strScript += "0,";
				if (InstrumentProperties.Items[10].SubItems[1].Text == "Enabled")
				{
					strScript += "Yes,";
				}
				else
				{
					strScript += "No,";
				}
				strScript += CellProperties.Items[1].SubItems[1].Text + ",";
				strScript += CellProperties.Items[0].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[8].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[9].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[1].SubItems[1].Text + ",";
				strScript += InstrumentProperties.Items[7].SubItems[1].Text + ")";

				return strScript;
			}
		}

		public override int GetNumberOfInternalScriptParts()
		{
			return iScriptParts;
		}

		public override bool AcqInProgress
		{
			set
			{
				if (value == false && Administration.CanModifyProperties())
					{ this.Enabled = true; }
				else
					{ this.Enabled = false; }
			}
		}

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

		private void MakeAnyCalculations()
		{
			double DCPot1 = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
			double DCPot2 = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
			double dblPotentialRange = Math.Abs(Math.Max(DCPot1, DCPot2) - Math.Min(DCPot1, DCPot2));
			double dblStepWidth = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
			double dblStepHeight = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000;

			ScanProperties.Items[2].SubItems[1].Text = Convert.ToDouble((dblStepHeight * 1000) / dblStepWidth).ToString();
			ScanProperties.Items[3].SubItems[1].Text = (Convert.ToInt32((dblPotentialRange) / dblStepHeight + 0.5) + 1).ToString();
		}

		protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			try
			{
				double dblNewValue = Convert.ToDouble(strNewValue);
				if (lviSelectedItem.Text == Strings.InitialPotentialV || lviSelectedItem.Text == Strings.FinalPotentialV)
				{
					string strVersus = lviSelectedItem.SubItems[2].Text;
					double maxAppPotential = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
					double minAppPotential = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;
					if (dblNewValue > maxAppPotential ||
						dblNewValue < minAppPotential)
						return false;
				}
				if (lviSelectedItem.Text == Strings.StepHeightMV)
				{
					if (dblNewValue / 1000 > InstrumentLimts.MaxStepHeight ||
						dblNewValue / 1000 < InstrumentLimts.MinStepHeight)
						return false;
				}
				if (lviSelectedItem.Text == Strings.StepTimeS)
				{
					if (dblNewValue != 0)
					{
						if (dblNewValue > InstrumentLimts.MaxStepWidth) { return false; }
						if (dblNewValue < InstrumentLimts.MinStepWidth) { return false; }
					}
				}
				MakeAnyCalculations();
			}
			catch (Exception)
			{
			}
			return true;
		}

		protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
		{
			double dblNewValue = Convert.ToDouble(strNewValue);
			if (lviSelectedItem.Text == Strings.StepTimeS &&
				InstrumentProperties.Items[10].SubItems[1].Text == "Enabled" &&
				dblNewValue < 2)
			{
				ScanProperties.Items[1].SubItems[1].Text = "2";
			}
			if (lviSelectedItem.Text == Strings.StepHeightMV &&
				dblNewValue / 1000 < InstrumentLimts.MinStepHeight)
			{
				ScanProperties.Items[0].SubItems[1].Text = ((double)(InstrumentLimts.MinStepHeight * 1000)).ToString("0.#########");
			}
		}

		protected override void ListBoxSelChange(string strProperty, System.Windows.Forms.ListBox lb)
		{
			if (strProperty == Strings.IRCompensation)
			{
				string strValue = lb.Text;

				if (strValue == "Enabled" && Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text) < 2)
				{ 
					ScanProperties.Items[1].SubItems[1].Text = "2"; 
				}
			}

			if (strProperty == Strings.CurrentRange)
			{
				string strValue = lb.Text;

				if (InstrumentLimts.Name.Contains("BRILAVEL4000"))
				{
					if (strValue == "200mA" || strValue == "2A" || strValue == "20A")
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

			if (strProperty == "Voltage Range")
			{
				//set module property
				VoltageRange = lb.Text;

				//correct min and max fields
				double endPoint = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
				string vs = EndPointProperties.Items[0].SubItems[2].Text;
				double maxAppPotential = (vs == "vs Ref" ) ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double minAppPotential = (vs == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if (endPoint > maxAppPotential) 
				{ 
					EndPointProperties.Items[0].SubItems[1].Text = maxAppPotential.ToString(System.Globalization.CultureInfo.CurrentCulture); 
				}
				if (endPoint < minAppPotential) 
				{ 
					EndPointProperties.Items[0].SubItems[1].Text = minAppPotential.ToString(System.Globalization.CultureInfo.CurrentCulture); 
				}

				endPoint = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);
				vs = EndPointProperties.Items[1].SubItems[2].Text;
				maxAppPotential = (vs == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				minAppPotential = (vs == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;
				if (endPoint > maxAppPotential) 
				{ 
					EndPointProperties.Items[1].SubItems[1].Text = maxAppPotential.ToString(System.Globalization.CultureInfo.CurrentCulture); 
				}
				if (endPoint < minAppPotential) 
				{ 
					EndPointProperties.Items[1].SubItems[1].Text = minAppPotential.ToString(System.Globalization.CultureInfo.CurrentCulture); 
				}

				double dblValue = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
				if (dblValue / 1000 < MinAppliedPotential) 
				{ 
					ScanProperties.Items[0].SubItems[1].Text = (MinAppliedPotential * 1000).ToString(System.Globalization.CultureInfo.CurrentCulture); 
				}
				if (dblValue / 1000 > MaxAppliedPotential) 
				{ 
					ScanProperties.Items[0].SubItems[1].Text = (MaxAppliedPotential * 1000).ToString(System.Globalization.CultureInfo.CurrentCulture); 
				}
			}

			if (strProperty == Strings.InitialPotentialV || strProperty == Strings.FinalPotentialV)
			{
				string strVersus = lb.Text;
				double maxAppPotential = (strVersus == "vs Ref") ? MaxAppliedPotential : HighestRangeMaxAppliedPotential;
				double minAppPotential = (strVersus == "vs Ref") ? MinAppliedPotential : HighestRangeMinAppliedPotential;

				ListViewItem lviTmp = null;
				if (strProperty == Strings.InitialPotentialV) { lviTmp = EndPointProperties.Items[0]; }
				else if (strProperty == Strings.FinalPotentialV) { lviTmp = EndPointProperties.Items[1]; }
				if (lviTmp != null)
				{
					double dblValue = Convert.ToDouble(lviTmp.SubItems[1].Text);
					if (dblValue > maxAppPotential)
					{
						lviTmp.SubItems[1].Text = maxAppPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
					}
					if (dblValue < minAppPotential)
					{
						lviTmp.SubItems[1].Text = minAppPotential.ToString(System.Globalization.CultureInfo.CurrentCulture);
					}
				}
			}
		}

		protected override void LoadListBox(ListView lv, ListViewItem lvi, System.Windows.Forms.ListBox lb)
		{
			if (lv.Name == "EndPointProperties")
			{
				//subitem 2 is the reference selection
				if (m_iSelSubItemIndex == 2)
				{
					lb.Items.Add("vs Ref");
					lb.Items.Add("vs OC");
					lb.Items.Add("vs Previous");
				}
				else
				{
					lb.Items.Add("True");
					lb.Items.Add("False");
				}
			}

			if (lv.Name == "ScanProperties")
			{
				//subitem 1 is the value - no selections here
			}

			if (lv.Name == "InstrumentProperties")
			{
				switch (lvi.Index)
				{
					case 0:
						foreach (string str in InstrumentLimts.CurrentRanges)
							{ lb.Items.Add(str); }
						break;
					case 1:
						foreach (string str in InstrumentLimts.VoltageRanges) 
							lb.Items.Add(str);
						break;
					case 2:
						lb.Items.Add("Auto");
						lb.Items.Add("4/4");
						lb.Items.Add("Average");
						lb.Items.Add("None");
						break;
					case 3:
						foreach (string str in InstrumentLimts.Electrometer)
							{ lb.Items.Add(str); }
						break;
					case 4:
					case 5:
					case 6:
						foreach (string str in InstrumentLimts.Filters)
							{ lb.Items.Add(str); }
						break;
					case 7:
						lb.Items.Add("Fast");
						lb.Items.Add("Moderate");
						lb.Items.Add("Slow");
						lb.Items.Add("Extra Slow");
						break;
					case 8:
						foreach (string str in InstrumentLimts.BandwidthLimits)
							{ lb.Items.Add(str); }
						break;
					case 9:
						foreach (string str in InstrumentLimts.LCIBandwidthLimits)
						{
							lb.Items.Add(str);
						}
						break;
					case 10:
						lb.Items.Add("Enabled");
						lb.Items.Add("Disabled");
						break;
					default:
						break;
				}
			}

			if (lv.Name == "Limits")
			{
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
					default:
						break;
				}
			}

			if (lv.Name == "CellProperties")
			{
				switch (lvi.Index)
				{
					case 0:
						lb.Items.Add("No");
						lb.Items.Add("Yes");
						break;
					case 1:
						lb.Items.Add("External");
						if (InstrumentLimts.IsInternalCellSupported)
						{
							lb.Items.Add("Internal");
						}
						break;
					default:
						break;
				}
			}
		}

		public override string ActionName
		{
			get { return "Linear Polarization Resistance (LPR)"; }
		}

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			// set the tag so that all data is written to the appropriate line in the file
			try
			{
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch (Exception)
			{
				PARFile.Add("Action" + iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			// first save the Action name
			PARFile.SetKeyValue("Name", ActionName);
			// save the name of the parent node so that the action is loaded in the right place
			PARFile.SetKeyValue("ParentNode", m_strParentNode);

			System.Globalization.CultureInfo originalCulture = Languages.Strings.Culture;
			Languages.Strings.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

			PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.InitialPotentialV + "," + Strings.Versus, EndPointProperties.Items[0].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.FinalPotentialV + "," + Strings.Versus, EndPointProperties.Items[1].SubItems[2].Text);
			PARFile.SetKeyValue(Strings.StepHeightMV, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.ScanRateMVS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
			PARFile.SetKeyValue(Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[4].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[5].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[6].SubItems[1].Text);
			PARFile.SetKeyValue("I/E Stability", InstrumentProperties.Items[7].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[9].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.IRCompensation, InstrumentProperties.Items[10].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.LeaveCellON, CellProperties.Items[0].SubItems[1].Text);
			PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[1].SubItems[1].Text);
			SaveCommonLimits(Limits, PARFile);

			Languages.Strings.Culture = originalCulture;
		}

		public override string GetParameters()
		{
			string strReturn = ActionName + ":\n";

			foreach (ListViewItem lviTmp in EndPointProperties.Items)
			{
				strReturn += "  " + lviTmp.SubItems[0].Text + " = " + lviTmp.SubItems[1].Text + " " + lviTmp.SubItems[2].Text + "\n";
			}

			strReturn += GetCommonParameters(ScanProperties);
			strReturn += GetCommonParameters(InstrumentProperties);
			strReturn += GetCommonParameters(CellProperties);
			strReturn += GetCommonParameters(Limits);

			return strReturn;
		}

		protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
		{
			bool bReturn = true;

			if (lviSelectedItem.Text == Strings.StepHeightMV || lviSelectedItem.Text == Strings.StepTimeS)
				{ bReturn = false; }

			return bReturn;
		}

		public override void UpdateProperties()
		{
			InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
			InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;
			if (m_ParentDevice.DefinedBoosterInfo != null)
			{
				InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
				InstrumentProperties.Items[0].ForeColor = Color.DimGray;
				InstrumentProperties.Items[3].SubItems[1].Text = "Differential";
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}

			//single ended instruments don't have electrometer MODES
			if (InstrumentLimts.Electrometer.Length == 1) 
			{
				InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
				InstrumentProperties.Items[3].ForeColor = Color.DimGray;
			}

			//some instrument versions have no voltage ranges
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

			if (m_ParentDevice.BRILAVEL4000Family)
			{
				InstrumentProperties.Items[7].ForeColor = SystemColors.WindowText;
				InstrumentProperties.Items[7].SubItems[1].ForeColor = SystemColors.WindowText;
			}
			else
			{
				InstrumentProperties.Items[7].ForeColor = Color.DimGray;
				InstrumentProperties.Items[7].SubItems[1].ForeColor = Color.DimGray;
			}
		}

	}
}
