/*
 * Panel for a galvanodynamic action: a user control built from five ListView tables that set a
 * current ramp from an initial to a final current in fixed steps. The constructor fills the tables
 * from a PAR file section, and SaveToFile writes the same keys back. Both switch Languages.Strings
 * to en-US while they work, so the key names are the en-US strings whatever the UI language is.
 * Editing goes through the base class: MouseDown records the pointer, Click calls HandleClick,
 * LoadListBox supplies the choices, and CheckLimits validates and then runs MakeAnyCalculations.
 * ActionScript turns the tables into a positional DCRamp_ command, so row indexes, PAR keys and
 * script field order must stay in step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace PowerSTAT
{
  public class ActionUIGalvanodynamic : ActionUI
  {
    /// <summary>
    /// The order matters here. InitializeComponent creates the rows with their defaults, then
    /// LocalLanguageSupport relabels them, and only after that are the values loaded from the file
    /// section.
    /// </summary>
    public ActionUIGalvanodynamic(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile): base(_Device, limits, strParentNode, PARFile)
    {
      InitializeComponent();

      LocalLanguageSupport();

      // The culture is switched so every Languages.Strings key built below matches the en-US keys
      // that SaveToFile writes under the same switch.
      CultureInfo prevCulture = Languages.Strings.Culture;
      Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
      try
      {
        // The file's filter reads further down are skipped for a PMC200, which offers only its
        // default filter. The bandwidth default is overwritten by the file's value.
        if (m_ParentDevice.PMC200)
        {
          InstrumentProperties.Items[3].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
          InstrumentProperties.Items[4].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
          InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
          InstrumentProperties.Items[6].SubItems[1].Text = limits.BandwidthLimits[4];
        }

        if (limits.Name.Contains("BRILAVEL4000"))
        {
          InstrumentProperties.Items[2].SubItems[1].Text = "Single Ended";
        }

        if (limits.Name.Contains("BRILAVEL4000") && PARFile.GetKeyValue(Languages.Strings.BandwidthLimit) == "1MHz")
        {
          PARFile.SetKeyValue(Languages.Strings.BandwidthLimit,"High Speed");
        }

        // Endpoint keys join the row label and the Value column label with a comma, matching
        // SaveToFile.
        EndPointProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.InitialCurrentMA + "," + Languages.Strings.Value);
        EndPointProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.FinalCurrentMA + "," + Languages.Strings.Value);

        ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.StepHeightMA);
        ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.StepTimeS);
        ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ScanRateMAS);
        ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.TotalPoints);

        // This read has its own catch, so if it throws, the rest of the file is still loaded and
        // the designer default stays.
        try
        {
          InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
        }
        catch(Exception){}
        InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.AcquisitionMode);
        InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.ElectrometerMode);
        if (!m_ParentDevice.PMC200)
        {
        InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.EFilter);
        try
        {
          InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.E2Filter);
        }
        catch(Exception){}
        InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.IFilter);
        }
        InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.BandwidthLimit);

        CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LeaveCellON);
        CellProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.CellToUse);

        LoadCommonLimits(Limits, PARFile);

        InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Languages.Strings.LCIBandwidthLimit);

      }
      catch (Exception){}

      // The culture is restored before the numeric cells are converted, so they are rendered for
      // the user's culture and not for en-US.
      Languages.Strings.Culture = prevCulture;
      EndPointProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[0].SubItems[1].Text);
      EndPointProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(EndPointProperties.Items[1].SubItems[1].Text);
      ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
      ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
      ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);

      // The E2 filter row is only greyed here, not locked. LoadListBox still offers filters for
      // row 4.
      if (m_ParentDevice.Has6WireMeasurement == false)
      {
        InstrumentProperties.Items[4].SubItems[0].ForeColor = Color.DimGray;
        InstrumentProperties.Items[4].SubItems[1].ForeColor = Color.DimGray;
      }

      ActionId = VersaStatCommonDefinitions.ACTIONID.GALVANODYNAMIC;

      // The five tables are registered with the base class's m_capabilities list in this order.
      m_capabilities.Add(EndPointProperties);
      m_capabilities.Add(ScanProperties);
      m_capabilities.Add(InstrumentProperties);
      m_capabilities.Add(CellProperties);
      m_capabilities.Add(Limits);
    }

    /// <summary>
    /// This relabels headers and row captions from Languages.Strings. InstrumentProperties row 0 is
    /// not touched, so it keeps the designer text "Voltage Range", and its PAR key is the literal
    /// "VoltageRange".
    /// </summary>
    private void LocalLanguageSupport()
    {
      EndPointProperties.Columns[0].Text = Languages.Strings.StepProperties;
      EndPointProperties.Columns[1].Text = Languages.Strings.Value;
      EndPointProperties.Items[0].Text = Languages.Strings.InitialCurrentMA;
      EndPointProperties.Items[1].Text = Languages.Strings.FinalCurrentMA;

      ScanProperties.Columns[0].Text = Languages.Strings.ScanProperties;
      ScanProperties.Columns[1].Text = Languages.Strings.Value;
      ScanProperties.Items[0].Text = Languages.Strings.StepHeightMA;
      ScanProperties.Items[1].Text = Languages.Strings.StepTimeS;
      ScanProperties.Items[2].Text = Languages.Strings.ScanRateMAS;
      ScanProperties.Items[3].Text = Languages.Strings.TotalPoints;

      InstrumentProperties.Columns[0].Text = Languages.Strings.InstrumentProperties;
      InstrumentProperties.Columns[1].Text = Languages.Strings.Value;
      InstrumentProperties.Items[1].Text = Languages.Strings.AcquisitionMode;
      InstrumentProperties.Items[2].Text = Languages.Strings.ElectrometerMode;
      InstrumentProperties.Items[3].Text = Languages.Strings.EFilter;
      InstrumentProperties.Items[4].Text = Languages.Strings.E2Filter;
      InstrumentProperties.Items[5].Text = Languages.Strings.IFilter;
      InstrumentProperties.Items[6].Text = Languages.Strings.BandwidthLimit;
      InstrumentProperties.Items[7].Text = Languages.Strings.LCIBandwidthLimit;

      CellProperties.Columns[0].Text = Languages.Strings.CellProperties;
      CellProperties.Columns[1].Text = Languages.Strings.Value;
      CellProperties.Items[0].Text = Languages.Strings.LeaveCellON;
      CellProperties.Items[1].Text = Languages.Strings.CellToUse;

      Limits.Columns[0].Text = Languages.Strings.Limits;
      Limits.Columns[1].Text = Languages.Strings.Direction;
      Limits.Columns[2].Text = Languages.Strings.Value;
    }


    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    //*******************************************************
    #region Component Designer Code
    private System.Windows.Forms.ListView Limits;
    private System.Windows.Forms.ColumnHeader columnHeader10;
    private System.Windows.Forms.ColumnHeader columnHeader11;
    private System.Windows.Forms.ColumnHeader columnHeader12;
    private System.Windows.Forms.ListView InstrumentProperties;
    private System.Windows.Forms.ColumnHeader columnHeader8;
    private System.Windows.Forms.ColumnHeader columnHeader9;
    private System.Windows.Forms.ListView ScanProperties;
    private System.Windows.Forms.ColumnHeader columnHeader6;
    private System.Windows.Forms.ColumnHeader columnHeader7;
    private System.Windows.Forms.ListView EndPointProperties;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.ListView CellProperties;
    private System.Windows.Forms.ColumnHeader columnHeader14;
    private System.Windows.Forms.ColumnHeader columnHeader16;
    /// <summary>
    /// InitializeComponent never assigns this container, so it stays null and Dispose checks for
    /// that.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// This builds the five tables with their default values. Each row turns off
    /// UseItemStyleForSubItems so each cell can carry its own style. Rows picked from a list
    /// (limits name and direction, instrument, cell) are underlined, and typed numeric cells have a
    /// light-yellow background. Scan Rate and Total Points are grey because MakeAnyCalculations
    /// computes them. The endpoint rows carry a third "vs Ref" subitem beyond the table's two
    /// columns.
    /// </summary>
    private void InitializeComponent()
    {
      System.Windows.Forms.ListViewItem listViewItem39 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem40 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "None", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "<", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem41 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Voltage Range"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "+/-6V", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem42 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Acquisition Mode"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem43 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Electrometer Mode"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem44 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E Filter"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem45 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "E2 Filter"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem46 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "I Filter"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem47 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Bandwidth Limit"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem48 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "LCI Bandwidth Limit"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Auto", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem49 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Height (mA)"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0.1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem50 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Step Time (s)"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "10", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem51 = new System.Windows.Forms.ListViewItem(new string[] {
      "Scan Rate (mA/s)",
      "0.01"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
      System.Windows.Forms.ListViewItem listViewItem52 = new System.Windows.Forms.ListViewItem(new string[] {
      "Total Points",
      "11"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
      System.Windows.Forms.ListViewItem listViewItem53 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Initial Current (mA)"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "0", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref")}, -1);
      System.Windows.Forms.ListViewItem listViewItem54 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Final Current (mA)"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "1", System.Drawing.SystemColors.WindowText, System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192))), new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "vs Ref")}, -1);
      System.Windows.Forms.ListViewItem listViewItem55 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Leave Cell ON"),
      new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "No", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, -1);
      System.Windows.Forms.ListViewItem listViewItem56 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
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
      listViewItem39.Tag = "2~2~1";
      listViewItem39.UseItemStyleForSubItems = false;
      listViewItem40.Tag = "2~2~1";
      listViewItem40.UseItemStyleForSubItems = false;
      this.Limits.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
      listViewItem39,
      listViewItem40});
      this.Limits.Location = new System.Drawing.Point(200, 0);
      this.Limits.MultiSelect = false;
      this.Limits.Name = "Limits";
      this.Limits.Scrollable = false;
      this.Limits.Size = new System.Drawing.Size(165, 64);
      this.Limits.TabIndex = 18;
      this.Limits.TabStop = false;
      this.Limits.UseCompatibleStateImageBehavior = false;
      this.Limits.View = System.Windows.Forms.View.Details;
      this.Limits.Click += new System.EventHandler(this.Limits_Click);
      this.Limits.MouseDown +=new MouseEventHandler(Limits_MouseDown);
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
      this.columnHeader12.Width = 54;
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
      listViewItem41.Tag = "0~2";
      listViewItem41.UseItemStyleForSubItems = false;
      listViewItem42.Tag = "0~2";
      listViewItem42.UseItemStyleForSubItems = false;
      listViewItem43.Tag = "0~2";
      listViewItem43.UseItemStyleForSubItems = false;
      listViewItem44.Tag = "0~2";
      listViewItem44.UseItemStyleForSubItems = false;
      listViewItem45.Tag = "0~2";
      listViewItem45.UseItemStyleForSubItems = false;
      listViewItem46.Tag = "0~2";
      listViewItem46.UseItemStyleForSubItems = false;
      listViewItem47.Tag = "0~2";
      listViewItem47.UseItemStyleForSubItems = false;
      listViewItem48.Tag = "0~2";
      listViewItem48.UseItemStyleForSubItems = false;
      this.InstrumentProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
      listViewItem41,
      listViewItem42,
      listViewItem43,
      listViewItem44,
      listViewItem45,
      listViewItem46,
      listViewItem47,
      listViewItem48});
      this.InstrumentProperties.Location = new System.Drawing.Point(200, 72);
      this.InstrumentProperties.MultiSelect = false;
      this.InstrumentProperties.Name = "InstrumentProperties";
      this.InstrumentProperties.Scrollable = false;
      this.InstrumentProperties.Size = new System.Drawing.Size(191, 165);
      this.InstrumentProperties.TabIndex = 17;
      this.InstrumentProperties.TabStop = false;
      this.InstrumentProperties.UseCompatibleStateImageBehavior = false;
      this.InstrumentProperties.View = System.Windows.Forms.View.Details;
      this.InstrumentProperties.Click += new System.EventHandler(this.InstrumentProperties_Click);
      this.InstrumentProperties.MouseDown += new MouseEventHandler(InstrumentProperties_MouseDown);
      // 
      // columnHeader8
      // 
      this.columnHeader8.Text = "Instrument Properties";
      this.columnHeader8.Width = 111;
      // 
      // columnHeader9
      // 
      this.columnHeader9.Text = "Value";
      this.columnHeader9.Width = 78;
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
      listViewItem49.Tag = "0~1";
      listViewItem49.UseItemStyleForSubItems = false;
      listViewItem50.Tag = "0~1";
      listViewItem50.UseItemStyleForSubItems = false;
      listViewItem51.Tag = "0~1";
      listViewItem52.Tag = "0~0";
      this.ScanProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
      listViewItem49,
      listViewItem50,
      listViewItem51,
      listViewItem52});
      this.ScanProperties.Location = new System.Drawing.Point(0, 72);
      this.ScanProperties.MultiSelect = false;
      this.ScanProperties.Name = "ScanProperties";
      this.ScanProperties.Scrollable = false;
      this.ScanProperties.Size = new System.Drawing.Size(192, 100);
      this.ScanProperties.TabIndex = 16;
      this.ScanProperties.TabStop = false;
      this.ScanProperties.UseCompatibleStateImageBehavior = false;
      this.ScanProperties.View = System.Windows.Forms.View.Details;
      this.ScanProperties.Click += new System.EventHandler(this.ScanProperties_Click);
      this.ScanProperties.MouseDown += new MouseEventHandler(ScanProperties_MouseDown);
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
      listViewItem53.Tag = "0~1~0";
      listViewItem53.UseItemStyleForSubItems = false;
      listViewItem54.Tag = "0~1~0";
      listViewItem54.UseItemStyleForSubItems = false;
      this.EndPointProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
      listViewItem53,
      listViewItem54});
      this.EndPointProperties.Location = new System.Drawing.Point(0, 0);
      this.EndPointProperties.MultiSelect = false;
      this.EndPointProperties.Name = "EndPointProperties";
      this.EndPointProperties.Scrollable = false;
      this.EndPointProperties.Size = new System.Drawing.Size(192, 64);
      this.EndPointProperties.TabIndex = 15;
      this.EndPointProperties.TabStop = false;
      this.EndPointProperties.UseCompatibleStateImageBehavior = false;
      this.EndPointProperties.View = System.Windows.Forms.View.Details;
      this.EndPointProperties.Click += new System.EventHandler(this.EndPointProperties_Click);
      this.EndPointProperties.MouseDown += new MouseEventHandler(EndPointProperties_MouseDown);
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Endpoint Properties";
      this.columnHeader1.Width = 122;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Value";
      this.columnHeader2.Width = 68;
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
      listViewItem55.Tag = "0~2";
      listViewItem55.UseItemStyleForSubItems = false;
      listViewItem56.Tag = "0~2";
      listViewItem56.UseItemStyleForSubItems = false;
      this.CellProperties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
      listViewItem55,
      listViewItem56});
      this.CellProperties.Location = new System.Drawing.Point(371, 0);
      this.CellProperties.MultiSelect = false;
      this.CellProperties.Name = "CellProperties";
      this.CellProperties.Scrollable = false;
      this.CellProperties.Size = new System.Drawing.Size(168, 64);
      this.CellProperties.TabIndex = 20;
      this.CellProperties.TabStop = false;
      this.CellProperties.UseCompatibleStateImageBehavior = false;
      this.CellProperties.View = System.Windows.Forms.View.Details;
      this.CellProperties.Click += new System.EventHandler(this.CellProperties_Click);
      this.CellProperties.MouseDown += new MouseEventHandler(CellProperties_MouseDown);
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
      // ActionUIGalvanodynamic
      // 
      this.Controls.Add(this.CellProperties);
      this.Controls.Add(this.Limits);
      this.Controls.Add(this.InstrumentProperties);
      this.Controls.Add(this.ScanProperties);
      this.Controls.Add(this.EndPointProperties);
      this.Name = "ActionUIGalvanodynamic";
      this.ResumeLayout(false);

    }
    #endregion


    /// <summary>
    /// Each table's Click forwards to the base HandleClick with the table as sender.
    /// </summary>
    private void EndPointProperties_Click(object sender, System.EventArgs e)
    {
      HandleClick(sender, e);
    }

    /// <summary>
    /// Click events carry no coordinates, so MouseDown stores the pointer position in the shared
    /// m_iX and m_iY before the Click that follows.
    /// </summary>
    private void EndPointProperties_MouseDown(object sender, MouseEventArgs e)
    {
      m_iX = e.X;
      m_iY = e.Y;
    }


    private void ScanProperties_Click(object sender, System.EventArgs e)
    {
      HandleClick(sender, e);
    }

    private void ScanProperties_MouseDown(object sender, MouseEventArgs e)
    {
      m_iX = e.X;
      m_iY = e.Y;
    }

    private void InstrumentProperties_Click(object sender, System.EventArgs e)
    {
      HandleClick(sender, e);
    }

    private void InstrumentProperties_MouseDown(object sender, MouseEventArgs e)
    {
      m_iX = e.X;
      m_iY = e.Y;
    }

    private void Limits_Click(object sender, System.EventArgs e)
    {
      HandleClick(sender, e);
    }

    private void Limits_MouseDown(object sender, MouseEventArgs e)
    {
      m_iX = e.X;
      m_iY = e.Y;
    }

    private void PFIR_Click(object sender, System.EventArgs e)
    {
      HandleClick(sender, e);
    }

    private void PFIR_MouseDown(object sender, MouseEventArgs e)
    {
      m_iX = e.X;
      m_iY = e.Y;
    }

    private void CellProperties_Click(object sender, System.EventArgs e)
    {
      HandleClick(sender, e);
    }

    private void CellProperties_MouseDown(object sender, MouseEventArgs e)
    {
      m_iX = e.X;
      m_iY = e.Y;
    }
  
    /// <summary>
    /// Each table is shrunk to its last row's bottom plus 5 px, and the tables are then restacked.
    /// Each table needs at least one row.
    /// </summary>
    public override void AdjustChildWindowsHeight()
    {
      EndPointProperties.Size = new Size(EndPointProperties.Width, EndPointProperties.Items[EndPointProperties.Items.Count - 1].Bounds.Bottom + 5);
      // ScanProperties is positioned from EndPointProperties.Bottom, so EndPointProperties must be
      // resized first. InstrumentProperties depends on Limits in the same way.
      ScanProperties.Location = new Point(ScanProperties.Location.X, EndPointProperties.Bottom + 5);
      ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
      Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);
      CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);
      InstrumentProperties.Location = new Point(InstrumentProperties.Location.X, Limits.Bottom + 5);
      InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);
    }

    public override int[] DefaultGraphTypeIndex()
    {
      return new int[] {6};
    }
    
    /// <summary>
    /// This picks a current range name for the largest applied current. With only one range, that
    /// range is returned directly. Otherwise the loop walks CurrentRangeValues and keeps moving the
    /// choice down CurrentRanges while the value is below the current entry. Example: values {1,
    /// 0.1, 0.01} and a request of 0.05 give CurrentRanges[1], then [2], then a break at 0.01, so
    /// [2] is returned. CurrentRanges[0] is never returned when there is more than one range.
    /// </summary>
    public override string DetermineCurrentRange(string strRequested)
    {
      if (InstrumentLimts.CurrentRanges.Length == 1) return InstrumentLimts.CurrentRanges[0];

      double value = Math.Abs(Convert.ToDouble(strRequested));      
      value = AdjustValueWithUnits(EndPointProperties.Items[0].Text, value);

      string choice = InstrumentLimts.CurrentRanges[1]; 
      int iIndex = 1;
      foreach (double lowest in InstrumentLimts.CurrentRangeValues)
      {
        if (!(value < lowest))
          break;
        else
        {
          choice = InstrumentLimts.CurrentRanges[iIndex];
        }
        ++iIndex;
      }
      return choice;
    }
    
    /// <summary>
    /// This builds the positional DCRamp_ command. The values are read in table units and
    /// converted: mA is divided by 1000 to get A, then by AppliedCurrentScaleFactor. Example: 0 mA
    /// to 1 mA with a factor of 1 gives "0,vs Ref,0.001,vs Ref,". Numbers are rendered through
    /// ConvertNDStoEnglishCulture so they leave with the en-US decimal form.
    /// </summary>
    public override string ActionScript 
    {
      get
      {
        string strScript = "";
        double dApplyMaxValue = 0;
                
        strScript += "DCRamp_(";
        string strApplyStart;
        strApplyStart = (Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text) / 1000).ToString();
        string strApplyEnd;
        strApplyEnd = (Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text) / 1000).ToString();
         
        strScript += ConvertNDStoEnglishCulture((Convert.ToDouble(strApplyStart) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
        strScript += "vs Ref,";
        strScript += ConvertNDStoEnglishCulture((Convert.ToDouble(strApplyEnd) / InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
        strScript += "vs Ref,";
        dApplyMaxValue = Math.Max(Math.Abs(Convert.ToDouble(strApplyStart) / InstrumentLimts.AppliedCurrentScaleFactor), Math.Abs(Convert.ToDouble(strApplyEnd) / InstrumentLimts.AppliedCurrentScaleFactor));

        // The step height is converted from mA like the endpoints, while the step time on the next
        // line is passed through in seconds.
        strScript += ConvertNDStoEnglishCulture((Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text)/ 1000/ InstrumentLimts.AppliedCurrentScaleFactor).ToString()) + ",";
        strScript += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";
        
        // "Auto" acquisition is sent as AVERAGE. Any other choice is sent as it is shown.
        if(InstrumentProperties.Items[1].SubItems[1].Text == "Auto")
        {
          strScript += "AVERAGE,";
        }
        else
        {
          strScript += InstrumentProperties.Items[1].SubItems[1].Text + ",";
        }        

        // The mode field is always GSTAT.
        strScript += "GSTAT,";

        // Each limit contributes three fields in order: the name adjusted by FixupLimitText, the
        // direction, then the value.
        strScript += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";
        strScript += Limits.Items[0].SubItems[1].Text + ",";
        strScript += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";

        strScript += FixupLimitText(Limits.Items[1].SubItems[0].Text) + ",";
        strScript += Limits.Items[1].SubItems[1].Text + ",";
        strScript += ConvertNDStoEnglishCulture(Limits.Items[1].SubItems[2].Text) + ",";        


        strScript += DetermineCurrentRange(dApplyMaxValue.ToString()) + ",";
        strScript += InstrumentProperties.Items[2].SubItems[1].Text + ",";  //Mode
        if (InstrumentProperties.Items[3].SubItems[1].Text == "Auto")
        {
          strScript += "10HZ,";
        }
        else
        {
          strScript += InstrumentProperties.Items[3].SubItems[1].Text + ",";  //e filter       
        }

        if (InstrumentProperties.Items[4].SubItems[1].Text == "Auto")
        {
          strScript += "10HZ,";
        }
        else
        {
          strScript += InstrumentProperties.Items[4].SubItems[1].Text + ",";  //e2 filter       
        }

        if (InstrumentProperties.Items[5].SubItems[1].Text == "Auto")
        {
          strScript += "10HZ,";
        }
        else
        {
          strScript += InstrumentProperties.Items[5].SubItems[1].Text + ",";   //i filter      
        }
        
        // Calibration, IR use and FRA are fixed here as Disabled, 0 and No. Note that the
        // cell-to-use field comes before leave-cell-on, the reverse of the table order.
        strScript += "Disabled,";  //cal

        strScript += "0,";    //use ir
        strScript += "No,";     //fra
        strScript += CellProperties.Items[1].SubItems[1].Text + ",";    //cell to use
        strScript += CellProperties.Items[0].SubItems[1].Text + ",";    //leave cell on
        strScript += InstrumentProperties.Items[6].SubItems[1].Text + ","; //bw
        strScript += InstrumentProperties.Items[7].SubItems[1].Text + ","; //lci bw      
        
        strScript += InstrumentProperties.Items[0].SubItems[1].Text + ","; //voltage range
        strScript += "Fast)";

        return strScript;
      }
    }

    /// <summary>
    /// The panel is disabled while an acquisition runs, or whenever
    /// Administration.CanModifyProperties() returns false.
    /// </summary>
    public override bool AcqInProgress
    {
      set
      {
        if((value == true) || (Administration.CanModifyProperties() == false))
        {
          this.Enabled = false;
        }
        else
        {
          this.Enabled = true;
        }
      }
    }
    
    /// <summary>
    /// Only the instrument, limits and cell tables are toggled. The endpoint and scan tables always
    /// stay visible.
    /// </summary>
    public override void Advanced(bool bEnable)
    {
      if(bEnable == true)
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
    /// This recomputes the grey Scan Rate and Total Points rows from the endpoints, step height and
    /// step time. Example: a 0.1 mA step every 10 s gives 0.1/10 = 0.01 mA/s.
    /// </summary>
    private void MakeAnyCalculations()
    {
      double dHighest = Convert.ToDouble(EndPointProperties.Items[0].SubItems[1].Text);
      double dLowest = Convert.ToDouble(EndPointProperties.Items[1].SubItems[1].Text);

      // The range is the absolute span in amps, so the sweep direction does not matter.
      double dCurrentRange = Math.Abs(Math.Max(dHighest, dLowest) - (Math.Min(dHighest, dLowest))) / 1000;

      double dScanTime = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
      double dStepHeight = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text) / 1000;
      ScanProperties.Items[2].SubItems[1].Text = Convert.ToDouble((dStepHeight * 1000) / dScanTime).ToString();

      // The point count is the span divided by the step, rounded, plus one endpoint. Example: a 1
      // mA span with a 0.3 mA step gives 3.33 + 0.5 = 3.83, which Convert.ToInt32 makes 4, so 5
      // points. Convert.ToInt32 rounds exact halves to even.
      ScanProperties.Items[3].SubItems[1].Text = (Convert.ToInt32((dCurrentRange / dStepHeight) + 0.5) + 1).ToString();
    }

    /// <summary>
    /// Values are in mA and are divided by 1000 to compare against the instrument's applied-current
    /// limits in amps. A step time of 0 skips the step-width range check. The derived rows are
    /// recomputed only after the checks pass.
    /// </summary>
    protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
    {
      try
      {
        double value = Convert.ToDouble(strNewValue);
        
        if ((lviSelectedItem.Text == Languages.Strings.InitialCurrentMA) || (lviSelectedItem.Text == Languages.Strings.FinalCurrentMA))
        {
          if (((value / 1000) > InstrumentLimts.MaxAppliedCurrent) || ((value / 1000) < InstrumentLimts.MinAppliedCurrent)) return false;
        }

        if (lviSelectedItem.Text == Languages.Strings.StepHeightMA)
        {
          if (((value / 1000) > InstrumentLimts.MaxAppliedCurrent) || ((value / 1000) < InstrumentLimts.MinAppliedCurrent)) return false;
        }

        if ((lviSelectedItem.Text == Languages.Strings.StepTimeS) && (value != 0))
        {
          if (value > InstrumentLimts.MaxStepWidth) return false;
          if (value < InstrumentLimts.MinStepWidth ) return false;
        }

        //make any calculations
        MakeAnyCalculations();
      }
      catch(Exception){}
      return true;
    }

    /// <summary>
    /// On leaving an edit, a step height below MinCurrentStepHeight (amps) is raised to that
    /// minimum, written back in mA with up to 12 decimals.
    /// </summary>
    protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
    {
      double value = Convert.ToDouble(strNewValue);

      if (lviSelectedItem.Text == Languages.Strings.StepHeightMA)
      {
        if ((value / 1000) < InstrumentLimts.MinCurrentStepHeight)
        {
          ScanProperties.Items[0].SubItems[1].Text = (InstrumentLimts.MinCurrentStepHeight * 1000).ToString("0.############");
        }
      }
    }

    /// <summary>
    /// Choosing from a list needs no extra work for this action.
    /// </summary>
    protected override void ListBoxSelChange(string strProperty, ListBox lb)
    {
    }


    /// <summary>
    /// This fills the drop-down for the clicked cell, keyed by table name and by row index or
    /// m_iSelSubItemIndex. ScanProperties and the Limits value column get no list, so those cells
    /// are typed.
    /// </summary>
    protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
    {
      if (lv.Name == "EndPointProperties")
      {
        // Endpoint subitem 2 offers the reference choices. Any other subitem gets the True/False
        // list.
        if (m_iSelSubItemIndex == 2)
        {
          lb.Items.Add("vs Ref");
          lb.Items.Add("vs Previous");
        }
        else
        {
          lb.Items.Add("True");
          lb.Items.Add("False");
        }
      }
      else if (lv.Name == "ScanProperties")
      {
      }  
      else if(lv.Name == "InstrumentProperties")
      {
        switch(lvi.Index)
        {
          case 0:
            foreach(string strItem in InstrumentLimts.VoltageRanges) lb.Items.Add(strItem); 
            break;
          case 1:
            lb.Items.Add("Auto");
            lb.Items.Add("4/4");
            lb.Items.Add("Average");
            lb.Items.Add("None");
            break;
          case 2:
            foreach(string strItem in InstrumentLimts.Electrometer) lb.Items.Add(strItem);
            break;
          case 3:
          case 4:
          case 5:
            foreach(string strItem in InstrumentLimts.Filters) lb.Items.Add(strItem); 
            break;
          case 6:
            foreach(string strItem in InstrumentLimts.BandwidthLimits) lb.Items.Add(strItem); 
            break;
          case 7:
            foreach(string strItem in InstrumentLimts.LCIBandwidthLimits) lb.Items.Add(strItem); 
            break;
          default:
            break;
        }
      }
      else if (lv.Name == "Limits")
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
      else if (lv.Name == "CellProperties")
      {
        switch (lvi.Index)
        {
          case 0:
            lb.Items.Add("No");
            lb.Items.Add("Yes");
            break;
          case 1:
            lb.Items.Add("External");

            // "Internal" is offered only when the instrument limits report internal cell support.
            if (InstrumentLimts.IsInternalCellSupported)
              lb.Items.Add("Internal");
            break;
          default:
            break;
        }
      }
    } 
  
    /// <summary>
    /// This writes the action into the PAR section "Action" plus its index. If selecting that
    /// section through Tag throws, the section is added and selected again.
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

      PARFile.SetKeyValue("Name", ActionName);
      PARFile.SetKeyValue("ParentNode",m_strParentNode);
      
      // The culture switch mirrors the constructor so the keys written here are the ones it reads.
      // Numeric values are written through ConvertNDStoEnglishCulture.
      CultureInfo prevCulture = Languages.Strings.Culture;
      Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
      PARFile.SetKeyValue(Languages.Strings.InitialCurrentMA + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[0].SubItems[1].Text));
      PARFile.SetKeyValue(Languages.Strings.FinalCurrentMA + "," + Languages.Strings.Value, ConvertNDStoEnglishCulture(EndPointProperties.Items[1].SubItems[1].Text));

      PARFile.SetKeyValue(Languages.Strings.StepHeightMA, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
      PARFile.SetKeyValue(Languages.Strings.StepTimeS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
      PARFile.SetKeyValue(Languages.Strings.ScanRateMAS, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
      // Total Points is written as it is, with no culture conversion.
      PARFile.SetKeyValue(Languages.Strings.TotalPoints, ScanProperties.Items[3].SubItems[1].Text);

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

      // Limits are written by the shared base helper, still under en-US.
      SaveCommonLimits(Limits, PARFile);
      
      Languages.Strings.Culture = prevCulture;
    }

    public override string ActionName { get { return "Galvanodynamic"; }}

    /// <summary>
    /// This refreshes the locks from the current device and limits. The electrometer row is first
    /// reset to normal colour. A defined booster then forces "Differential" in grey, and an
    /// instrument with one electrometer option forces that option instead, overriding the booster
    /// value.
    /// </summary>
    public override void UpdateProperties()
    {
      InstrumentProperties.Items[2].ForeColor = SystemColors.WindowText;
      if(m_ParentDevice.DefinedBoosterInfo != null) 
      { 
        InstrumentProperties.Items[2].SubItems[1].Text = "Differential";
        InstrumentProperties.Items[2].ForeColor = Color.DimGray;
      }
      if(InstrumentLimts.Electrometer.Length == 1) 
      {
        InstrumentProperties.Items[2].SubItems[1].Text = InstrumentLimts.Electrometer[0];
        InstrumentProperties.Items[2].ForeColor = Color.DimGray;
      }

      // The voltage range row is greyed when the instrument limits provide no VoltageRanges, and
      // shown normally otherwise.
      if (InstrumentLimts.VoltageRanges == null)
      {
        InstrumentProperties.Items[0].ForeColor = Color.DimGray;
        InstrumentProperties.Items[0].SubItems[1].ForeColor = Color.DimGray;
      }
      else
      {
        InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;
        InstrumentProperties.Items[0].SubItems[1].ForeColor = SystemColors.WindowText;
      }
    }
  }
}
