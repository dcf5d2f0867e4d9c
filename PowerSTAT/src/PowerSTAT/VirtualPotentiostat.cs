/*
 * Provides a tool window for driving a connected instrument by hand and for running a supply
 * self-check on it. Assigning the Device property stores the device, sets up the mode, cell-path
 * and current-range controls from its limits, and starts a 250 ms timer. Each timer tick parses
 * the device's last status string and updates the two gauges, the cell indicator and the controls
 * that depend on capability bits. Control handlers turn user edits into text commands sent through
 * SendIOCommand, while Validating and KeyPress handlers keep the numeric boxes within range. The
 * lower diagnostics panel stays hidden until toggled; it builds a test list from built-in tables
 * or SelfTest.txt, measures each entry with the timer stopped, and can copy a text report to the
 * clipboard.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Text;
using System.IO;
using System.ServiceModel;
using System.DirectoryServices.AccountManagement;
using System.Management;

namespace PowerSTAT {
   /// <summary>
   /// Most command-sending handlers first check that m_Dev is set and that no acquisition is
   /// running before they send anything.
   /// </summary>
   public class VirtualPotentiostat : System.Windows.Forms.Form {
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.RadioButton rbPStat;
      private System.Windows.Forms.RadioButton rbGStat;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.TextBox tbAppliedDC;
      private System.Windows.Forms.GroupBox groupBox2;
      private System.Windows.Forms.ComboBox cbDCUnits;
      private System.Windows.Forms.GroupBox groupBox3;
      private System.Windows.Forms.Button btnCell;
      private System.Windows.Forms.RadioButton rbInternal;
      private System.Windows.Forms.RadioButton rbExternal;
      private System.Windows.Forms.Panel pnlCellEnable;
      private Steema.TeeChart.Styles.NumericGauge numericGauge1;
      private Steema.TeeChart.Styles.NumericGauge numericGauge2;
      /// <summary>
      /// The device being controlled. It is set only through the Device property and is read by the
      /// handlers and by the timer.
      /// </summary>
      private Device m_Dev;
      private System.Windows.Forms.GroupBox groupBox4;
      private System.Windows.Forms.GroupBox groupBox5;
      private System.Windows.Forms.ComboBox cbIRange;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.TextBox tbAmplitude;
      private System.Windows.Forms.ComboBox cbFrequencyUnits;
      private System.Windows.Forms.TextBox tbFrequency;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Button btnApplyDC;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.CheckBox cbEnableDC;
      private System.Windows.Forms.CheckBox cbEnableAC;
      private System.Windows.Forms.Button btnApplyAC;
      private System.Windows.Forms.Timer timer1;
      /// <summary>
      /// Local record of whether the last Cell click turned the cell on. btnCell_Click flips it and
      /// sends the matching command. The displayed cell state comes from the status bits in
      /// timer1_Tick, not from this field.
      /// </summary>
      private bool bCellState;
      private System.Windows.Forms.Panel panel2;
      private System.Windows.Forms.Panel panel4;
      private System.Windows.Forms.Button btnSelfCheck;
      private System.Windows.Forms.ListView lvCheck;
      private System.Windows.Forms.ColumnHeader columnHeader1;
      private System.Windows.Forms.ColumnHeader columnHeader2;
      private System.Windows.Forms.Button btnMore;
      private System.Windows.Forms.Panel panel3;
      private System.Windows.Forms.ColumnHeader columnHeader4;
      private System.Windows.Forms.ColumnHeader columnHeader5;
      private System.Windows.Forms.ProgressBar progressBar1;
      /// <summary>
      /// The owning main window. It supplies the current polarity flag used by the display and
      /// handles the log-file and system-info actions.
      /// </summary>
      private frmMain MainWnd;
      private System.Windows.Forms.Button btnCopy;
        private Steema.TeeChart.TChart tChart1;
        private Button btnForceLoad;
        private Button GetLogFileBtn;
        private Button GetSystemInfoBtn;
        /// <summary>
        /// False while the form is shrunk to the control panel only. btnMore_Click toggles it
        /// together with the form height.
        /// </summary>
        private bool bShowingDiagnostics;
        /// <summary>
        /// The full designer size, captured in DirectControl_Load before the form is shrunk.
        /// btnMore_Click uses it to show the diagnostics area again.
        /// </summary>
        private Size OriginalFormSize;

      /// <summary>
      /// Strings are localized right after InitializeComponent because the controls must exist
      /// first. The device is attached later through the Device property, so m_Dev is still null
      /// when the constructor finishes.
      /// </summary>
      public VirtualPotentiostat(frmMain Wnd) {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
         LocalLanguageSupport();
         MainWnd = Wnd;
      }

      /// <summary>
      /// Replaces the designer captions with localized strings. The frequency and amplitude labels
      /// get a trailing colon appended here.
      /// </summary>
      private void LocalLanguageSupport() {
         btnCopy.Text = Languages.Strings.CopyResults;
         columnHeader1.Text = Languages.Strings.Specification;
         columnHeader2.Text = Languages.Strings.Tolerance;
         columnHeader4.Text = Languages.Strings.Measured;
         columnHeader5.Text = Languages.Strings.Status;
         btnSelfCheck.Text = Languages.Strings.PerformSelfCheck;
         this.Text = Languages.Strings.VirtualPotentiostat;
         rbPStat.Text = Languages.Strings.Potentiostat;
         rbGStat.Text = Languages.Strings.Galvanostat;
         groupBox1.Text = Languages.Strings.Mode;
         cbEnableDC.Text = Languages.Strings.AppliedDC;
         btnApplyDC.Text = Languages.Strings.Set;
         groupBox3.Text = Languages.Strings.Cell;
         btnCell.Text = Languages.Strings.Cell;
         rbInternal.Text = Languages.Strings.Internal;
         rbExternal.Text = Languages.Strings.External;
         cbEnableAC.Text = Languages.Strings.AppliedAC;
         label3.Text = Languages.Strings.Frequency + ":";
         label2.Text = Languages.Strings.Amplitude + ":";
         groupBox5.Text = Languages.Strings.CurrentRange;
         btnMore.Text = Languages.Strings.PotentiostatDiagnostics;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing ) {
         // The designer components, which include timer1, are released only when disposing from
         // code. The base call then disposes the form and its child controls.
         if( disposing ) {
            if(components != null) {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      /// <summary>
      /// Write-only property. The value is dereferenced at once, so it must not be null. The title
      /// shows the serial number only when hardware is attached, and SetupForNewDevice then
      /// rebuilds the controls for the new device.
      /// </summary>
      public Device Device {
         set {
            m_Dev = value;
            if (m_Dev.HardwareAttached) {
               this.Text = "Virtual Potentiostat - " + m_Dev.SerialNumber;
            }
            else {
               this.Text = "Virtual Potentiostat";
            }
            SetupForNewDevice();
         }
      }
      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VirtualPotentiostat));
            this.rbPStat = new System.Windows.Forms.RadioButton();
            this.rbGStat = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbAppliedDC = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbEnableDC = new System.Windows.Forms.CheckBox();
            this.btnApplyDC = new System.Windows.Forms.Button();
            this.cbDCUnits = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pnlCellEnable = new System.Windows.Forms.Panel();
            this.btnCell = new System.Windows.Forms.Button();
            this.rbInternal = new System.Windows.Forms.RadioButton();
            this.rbExternal = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnApplyAC = new System.Windows.Forms.Button();
            this.cbEnableAC = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbFrequencyUnits = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbFrequency = new System.Windows.Forms.TextBox();
            this.tbAmplitude = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cbIRange = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnMore = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tChart1 = new Steema.TeeChart.TChart();
            this.numericGauge1 = new Steema.TeeChart.Styles.NumericGauge();
            this.numericGauge2 = new Steema.TeeChart.Styles.NumericGauge();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnForceLoad = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lvCheck = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.btnSelfCheck = new System.Windows.Forms.Button();
            this.GetLogFileBtn = new System.Windows.Forms.Button();
            this.GetSystemInfoBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbPStat
            // 
            this.rbPStat.AutoSize = true;
            this.rbPStat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbPStat.Location = new System.Drawing.Point(18, 19);
            this.rbPStat.Name = "rbPStat";
            this.rbPStat.Size = new System.Drawing.Size(87, 18);
            this.rbPStat.TabIndex = 5;
            this.rbPStat.TabStop = true;
            this.rbPStat.Text = "Potentiostat";
            this.rbPStat.UseVisualStyleBackColor = true;
            this.rbPStat.CheckedChanged += new System.EventHandler(this.rbPStat_CheckedChanged);
            // 
            // rbGStat
            // 
            this.rbGStat.AutoSize = true;
            this.rbGStat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbGStat.Location = new System.Drawing.Point(18, 38);
            this.rbGStat.Name = "rbGStat";
            this.rbGStat.Size = new System.Drawing.Size(88, 18);
            this.rbGStat.TabIndex = 6;
            this.rbGStat.TabStop = true;
            this.rbGStat.Text = "Galvanostat";
            this.rbGStat.UseVisualStyleBackColor = true;
            this.rbGStat.CheckedChanged += new System.EventHandler(this.rbGStat_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbPStat);
            this.groupBox1.Controls.Add(this.rbGStat);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(11, 152);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(116, 68);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Mode";
            // 
            // tbAppliedDC
            // 
            this.tbAppliedDC.Enabled = false;
            this.tbAppliedDC.Location = new System.Drawing.Point(13, 25);
            this.tbAppliedDC.Name = "tbAppliedDC";
            this.tbAppliedDC.Size = new System.Drawing.Size(53, 20);
            this.tbAppliedDC.TabIndex = 8;
            this.tbAppliedDC.Text = "0";
            this.tbAppliedDC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbAppliedDC_KeyPress);
            this.tbAppliedDC.Validating += new System.ComponentModel.CancelEventHandler(this.tbAppliedDC_Validating);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbEnableDC);
            this.groupBox2.Controls.Add(this.btnApplyDC);
            this.groupBox2.Controls.Add(this.cbDCUnits);
            this.groupBox2.Controls.Add(this.tbAppliedDC);
            this.groupBox2.Location = new System.Drawing.Point(11, 226);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(129, 87);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            // 
            // cbEnableDC
            // 
            this.cbEnableDC.AutoSize = true;
            this.cbEnableDC.Location = new System.Drawing.Point(6, 0);
            this.cbEnableDC.Name = "cbEnableDC";
            this.cbEnableDC.Size = new System.Drawing.Size(79, 17);
            this.cbEnableDC.TabIndex = 11;
            this.cbEnableDC.Text = "Applied DC";
            this.cbEnableDC.UseVisualStyleBackColor = true;
            this.cbEnableDC.CheckedChanged += new System.EventHandler(this.cbEnableDC_CheckedChanged);
            // 
            // btnApplyDC
            // 
            this.btnApplyDC.Enabled = false;
            this.btnApplyDC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnApplyDC.Location = new System.Drawing.Point(12, 51);
            this.btnApplyDC.Name = "btnApplyDC";
            this.btnApplyDC.Size = new System.Drawing.Size(104, 23);
            this.btnApplyDC.TabIndex = 10;
            this.btnApplyDC.Text = "Set";
            this.btnApplyDC.UseVisualStyleBackColor = true;
            this.btnApplyDC.Click += new System.EventHandler(this.btnApplyDC_Click);
            // 
            // cbDCUnits
            // 
            this.cbDCUnits.DisplayMember = "0";
            this.cbDCUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDCUnits.Enabled = false;
            this.cbDCUnits.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbDCUnits.FormattingEnabled = true;
            this.cbDCUnits.Items.AddRange(new object[] {
            "V",
            "mV",
            "uV"});
            this.cbDCUnits.Location = new System.Drawing.Point(72, 25);
            this.cbDCUnits.Name = "cbDCUnits";
            this.cbDCUnits.Size = new System.Drawing.Size(44, 21);
            this.cbDCUnits.TabIndex = 9;
            this.cbDCUnits.SelectedIndexChanged += new System.EventHandler(this.cbDCUnits_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.pnlCellEnable);
            this.groupBox3.Controls.Add(this.btnCell);
            this.groupBox3.Controls.Add(this.rbInternal);
            this.groupBox3.Controls.Add(this.rbExternal);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(133, 152);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(222, 68);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Cell";
            // 
            // pnlCellEnable
            // 
            this.pnlCellEnable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCellEnable.Location = new System.Drawing.Point(186, 19);
            this.pnlCellEnable.Name = "pnlCellEnable";
            this.pnlCellEnable.Size = new System.Drawing.Size(20, 36);
            this.pnlCellEnable.TabIndex = 8;
            // 
            // btnCell
            // 
            this.btnCell.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCell.Location = new System.Drawing.Point(80, 19);
            this.btnCell.Name = "btnCell";
            this.btnCell.Size = new System.Drawing.Size(100, 36);
            this.btnCell.TabIndex = 7;
            this.btnCell.Text = "Cell";
            this.btnCell.UseVisualStyleBackColor = true;
            this.btnCell.Click += new System.EventHandler(this.btnCell_Click);
            // 
            // rbInternal
            // 
            this.rbInternal.AutoSize = true;
            this.rbInternal.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbInternal.Location = new System.Drawing.Point(18, 19);
            this.rbInternal.Name = "rbInternal";
            this.rbInternal.Size = new System.Drawing.Size(66, 18);
            this.rbInternal.TabIndex = 5;
            this.rbInternal.TabStop = true;
            this.rbInternal.Text = "Internal";
            this.rbInternal.UseVisualStyleBackColor = true;
            this.rbInternal.CheckedChanged += new System.EventHandler(this.rbInternal_CheckedChanged);
            // 
            // rbExternal
            // 
            this.rbExternal.AutoSize = true;
            this.rbExternal.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.rbExternal.Location = new System.Drawing.Point(18, 38);
            this.rbExternal.Name = "rbExternal";
            this.rbExternal.Size = new System.Drawing.Size(69, 18);
            this.rbExternal.TabIndex = 6;
            this.rbExternal.TabStop = true;
            this.rbExternal.Text = "External";
            this.rbExternal.UseVisualStyleBackColor = true;
            this.rbExternal.CheckedChanged += new System.EventHandler(this.rbExternal_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnApplyAC);
            this.groupBox4.Controls.Add(this.cbEnableAC);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.cbFrequencyUnits);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.tbFrequency);
            this.groupBox4.Controls.Add(this.tbAmplitude);
            this.groupBox4.Location = new System.Drawing.Point(146, 227);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(313, 86);
            this.groupBox4.TabIndex = 12;
            this.groupBox4.TabStop = false;
            // 
            // btnApplyAC
            // 
            this.btnApplyAC.Enabled = false;
            this.btnApplyAC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnApplyAC.Location = new System.Drawing.Point(194, 50);
            this.btnApplyAC.Name = "btnApplyAC";
            this.btnApplyAC.Size = new System.Drawing.Size(104, 23);
            this.btnApplyAC.TabIndex = 15;
            this.btnApplyAC.Text = "Set";
            this.btnApplyAC.UseVisualStyleBackColor = true;
            this.btnApplyAC.Click += new System.EventHandler(this.btnApplyAC_Click);
            // 
            // cbEnableAC
            // 
            this.cbEnableAC.AutoSize = true;
            this.cbEnableAC.Location = new System.Drawing.Point(6, 0);
            this.cbEnableAC.Name = "cbEnableAC";
            this.cbEnableAC.Size = new System.Drawing.Size(78, 17);
            this.cbEnableAC.TabIndex = 14;
            this.cbEnableAC.Text = "Applied AC";
            this.cbEnableAC.UseVisualStyleBackColor = true;
            this.cbEnableAC.CheckedChanged += new System.EventHandler(this.cbEnableAC_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(6, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Frequency:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(9, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Amplitude:";
            // 
            // cbFrequencyUnits
            // 
            this.cbFrequencyUnits.DisplayMember = "0";
            this.cbFrequencyUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrequencyUnits.Enabled = false;
            this.cbFrequencyUnits.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbFrequencyUnits.FormattingEnabled = true;
            this.cbFrequencyUnits.Items.AddRange(new object[] {
            "MHz",
            "kHz",
            "Hz",
            "mHz"});
            this.cbFrequencyUnits.Location = new System.Drawing.Point(117, 52);
            this.cbFrequencyUnits.Name = "cbFrequencyUnits";
            this.cbFrequencyUnits.Size = new System.Drawing.Size(50, 21);
            this.cbFrequencyUnits.TabIndex = 11;
            this.cbFrequencyUnits.SelectedIndexChanged += new System.EventHandler(this.cbFrequencyUnits_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.Location = new System.Drawing.Point(115, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(22, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "mV";
            // 
            // tbFrequency
            // 
            this.tbFrequency.Enabled = false;
            this.tbFrequency.Location = new System.Drawing.Point(68, 52);
            this.tbFrequency.Name = "tbFrequency";
            this.tbFrequency.Size = new System.Drawing.Size(45, 20);
            this.tbFrequency.TabIndex = 10;
            this.tbFrequency.Text = "1";
            this.tbFrequency.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbFrequency_KeyPress);
            this.tbFrequency.Validating += new System.ComponentModel.CancelEventHandler(this.tbFrequency_Validating);
            // 
            // tbAmplitude
            // 
            this.tbAmplitude.Enabled = false;
            this.tbAmplitude.Location = new System.Drawing.Point(68, 22);
            this.tbAmplitude.Name = "tbAmplitude";
            this.tbAmplitude.Size = new System.Drawing.Size(45, 20);
            this.tbAmplitude.TabIndex = 10;
            this.tbAmplitude.Text = "10";
            this.tbAmplitude.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbAmplitude_KeyPress);
            this.tbAmplitude.Validating += new System.ComponentModel.CancelEventHandler(this.tbAmplitude_Validating);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cbIRange);
            this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox5.Location = new System.Drawing.Point(361, 152);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(98, 68);
            this.groupBox5.TabIndex = 13;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Current Range";
            // 
            // cbIRange
            // 
            this.cbIRange.DisplayMember = "0";
            this.cbIRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbIRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbIRange.FormattingEnabled = true;
            this.cbIRange.Items.AddRange(new object[] {
            "Auto",
            "2A",
            "200mA",
            "20mA",
            "2mA",
            "200uA",
            "20uA",
            "2uA",
            "200nA"});
            this.cbIRange.Location = new System.Drawing.Point(15, 27);
            this.cbIRange.Name = "cbIRange";
            this.cbIRange.Size = new System.Drawing.Size(69, 21);
            this.cbIRange.TabIndex = 10;
            this.cbIRange.SelectedIndexChanged += new System.EventHandler(this.cbIRange_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(11, 140);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(448, 2);
            this.panel1.TabIndex = 14;
            // 
            // timer1
            // 
            this.timer1.Interval = 250;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnMore);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.tChart1);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.groupBox5);
            this.panel2.Controls.Add(this.groupBox2);
            this.panel2.Controls.Add(this.groupBox4);
            this.panel2.Controls.Add(this.groupBox3);
            this.panel2.Location = new System.Drawing.Point(0, 10);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(473, 345);
            this.panel2.TabIndex = 15;
            // 
            // btnMore
            // 
            this.btnMore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnMore.Location = new System.Drawing.Point(319, 319);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(140, 23);
            this.btnMore.TabIndex = 16;
            this.btnMore.Text = "Potentiostat Diagnostics";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Location = new System.Drawing.Point(12, 330);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(300, 2);
            this.panel3.TabIndex = 15;
            // 
            // tChart1
            // 
            this.tChart1.Aspect.Elevation = 315;
            this.tChart1.Aspect.ElevationFloat = 315D;
            this.tChart1.Aspect.Orthogonal = false;
            this.tChart1.Aspect.Perspective = 0;
            this.tChart1.Aspect.Rotation = 360;
            this.tChart1.Aspect.RotationFloat = 360D;
            this.tChart1.Aspect.ZOffset = 0D;
            this.tChart1.Aspect.Zoom = 120;
            this.tChart1.Aspect.ZoomFloat = 120D;
            this.tChart1.Aspect.ZoomText = false;
            this.tChart1.Axes.Bottom.Increment = 10D;
            this.tChart1.Axes.Bottom.Labels.Font.Bold = true;
            this.tChart1.Axes.Bottom.Labels.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.tChart1.Axes.Bottom.Labels.Font.Name = "Arial";
            this.tChart1.Axes.Bottom.Labels.Font.Size = 12;
            this.tChart1.Axes.Bottom.Labels.Font.SizeFloat = 12F;
            this.tChart1.Axes.Bottom.MinorTicks.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.tChart1.Axes.Bottom.Ticks.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.tChart1.Axes.Bottom.Title.Caption = "Axis Title %";
            this.tChart1.Axes.Bottom.Title.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.tChart1.Axes.Bottom.Title.Lines = new string[] {
        "Axis Title %"};
            this.tChart1.Axes.Left.Visible = false;
            this.tChart1.Axes.Top.Labels.Font.Bold = true;
            this.tChart1.Axes.Top.Labels.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.tChart1.Axes.Top.Labels.Font.Name = "Arial";
            this.tChart1.Axes.Top.Labels.Font.Size = 12;
            this.tChart1.Axes.Top.Labels.Font.SizeFloat = 12F;
            this.tChart1.Axes.Top.Title.Caption = "Axis Title %";
            this.tChart1.Axes.Top.Title.Font.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.tChart1.Axes.Top.Title.Lines = new string[] {
        "Axis Title %"};
            this.tChart1.Axes.Visible = false;
            this.tChart1.BackColor = System.Drawing.Color.Transparent;
            this.tChart1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tChart1.Header.Lines = new string[] {
        ""};
            this.tChart1.Header.Visible = false;
            this.tChart1.Legend.Symbol.Visible = false;
            this.tChart1.Legend.Visible = false;
            this.tChart1.Location = new System.Drawing.Point(-62, 0);
            this.tChart1.Margin = new System.Windows.Forms.Padding(0);
            this.tChart1.Name = "tChart1";
            this.tChart1.Panel.Bevel.Width = 0;
            this.tChart1.Panel.BevelWidth = 0;
            this.tChart1.Panel.Brush.Color = System.Drawing.Color.Transparent;
            this.tChart1.Panel.Brush.Gradient.Visible = false;
            this.tChart1.Panel.Brush.ImageMode = Steema.TeeChart.Drawing.ImageMode.Tile;
            this.tChart1.Panel.ImageMode = Steema.TeeChart.Drawing.ImageMode.Tile;
            this.tChart1.Panel.MarginBottom = 0D;
            this.tChart1.Panel.MarginLeft = 0D;
            this.tChart1.Panel.MarginRight = 0D;
            this.tChart1.Panel.MarginTop = 0D;
            this.tChart1.Panel.MarginUnits = Steema.TeeChart.PanelMarginUnits.Pixels;
            this.tChart1.Series.Add(this.numericGauge1);
            this.tChart1.Series.Add(this.numericGauge2);
            this.tChart1.Size = new System.Drawing.Size(596, 133);
            this.tChart1.TabIndex = 3;
            this.tChart1.Walls.Visible = false;
            // 
            // numericGauge1
            // 
            this.numericGauge1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
            this.numericGauge1.ColorEach = false;
            this.numericGauge1.FaceBrush.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(130)))));
            this.numericGauge1.FaceBrush.Gradient.MiddleColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(130)))));
            this.numericGauge1.FaceBrush.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(130)))));
            this.numericGauge1.FaceBrush.Gradient.Style.Direction = Steema.TeeChart.Drawing.PathGradientMode.Ellipse;
            this.numericGauge1.FaceBrush.Gradient.UseMiddle = true;
            this.numericGauge1.Frame.Circled = false;
            this.numericGauge1.Frame.InnerBand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge1.Frame.MiddleBand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(130)))), ((int)(((byte)(130)))));
            this.numericGauge1.Frame.MiddleBand.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(130)))), ((int)(((byte)(130)))));
            this.numericGauge1.Frame.MiddleBand.Gradient.MiddleColor = System.Drawing.Color.White;
            this.numericGauge1.Frame.MiddleBand.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(130)))), ((int)(((byte)(130)))));
            this.numericGauge1.Frame.MiddleBand.Gradient.UseMiddle = true;
            this.numericGauge1.Frame.MiddleBand.Gradient.Visible = true;
            this.numericGauge1.Frame.OuterBand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge1.Frame.OuterBand.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge1.Frame.OuterBand.Gradient.MiddleColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge1.Frame.OuterBand.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge1.Frame.OuterBand.Gradient.UseMiddle = true;
            this.numericGauge1.Frame.OuterBand.Gradient.Visible = true;
            this.numericGauge1.GreenLine.Brush.Color = System.Drawing.Color.Black;
            this.numericGauge1.GreenLine.Brush.Gradient.Direction = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.numericGauge1.GreenLine.Brush.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(200)))), ((int)(((byte)(30)))));
            this.numericGauge1.GreenLine.Brush.Gradient.MiddleColor = System.Drawing.Color.Empty;
            this.numericGauge1.GreenLine.Brush.Gradient.Sigma = true;
            this.numericGauge1.GreenLine.Brush.Gradient.SigmaFocus = 0F;
            this.numericGauge1.GreenLine.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge1.GreenLine.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style")));
            this.numericGauge1.GreenLine.VertSize = 5;
            this.numericGauge1.GreenLine.Visible = true;
            this.numericGauge1.GreenLineEndValue = 0D;
            this.numericGauge1.GreenLineStartValue = 0D;
            this.numericGauge1.Hand.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.numericGauge1.Hand.Brush.Gradient.Transparency = ((byte)(70));
            this.numericGauge1.Hand.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(115)))), ((int)(((byte)(60)))));
            this.numericGauge1.Hand.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style1")));
            this.numericGauge1.Hand.Visible = true;
            this.numericGauge1.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.numericGauge1.Marks.Callout.ArrowHeadSize = 8;
            this.numericGauge1.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.numericGauge1.Marks.Callout.Distance = 0;
            this.numericGauge1.Marks.Callout.Draw3D = false;
            this.numericGauge1.Marks.Callout.Length = 10;
            this.numericGauge1.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.numericGauge1.Marks.Callout.Visible = false;
            this.numericGauge1.Maximum = System.Double.PositiveInfinity;
            this.numericGauge1.Minimum = 0D;
            this.numericGauge1.MinorTicks.Brush.Color = System.Drawing.Color.Transparent;
            this.numericGauge1.MinorTicks.Brush.Gradient.Transparency = ((byte)(100));
            this.numericGauge1.MinorTicks.HorizSize = 1;
            this.numericGauge1.MinorTicks.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge1.MinorTicks.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style2")));
            this.numericGauge1.MinorTicks.VertSize = 1;
            this.numericGauge1.MinorTicks.Visible = true;
            this.numericGauge1.RedLine.Brush.Color = System.Drawing.Color.Black;
            this.numericGauge1.RedLine.Brush.Gradient.Direction = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.numericGauge1.RedLine.Brush.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge1.RedLine.Brush.Gradient.MiddleColor = System.Drawing.Color.Empty;
            this.numericGauge1.RedLine.Brush.Gradient.Sigma = true;
            this.numericGauge1.RedLine.Brush.Gradient.SigmaFocus = 0F;
            this.numericGauge1.RedLine.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge1.RedLine.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style3")));
            this.numericGauge1.RedLine.VertSize = 5;
            this.numericGauge1.RedLine.Visible = true;
            this.numericGauge1.RedLineEndValue = 0D;
            this.numericGauge1.RedLineStartValue = 0D;
            this.numericGauge1.ShowInLegend = false;
            this.numericGauge1.Ticks.Brush.Color = System.Drawing.Color.Transparent;
            this.numericGauge1.Ticks.Brush.Gradient.Transparency = ((byte)(100));
            this.numericGauge1.Ticks.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge1.Ticks.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style4")));
            this.numericGauge1.Ticks.VertSize = 20;
            this.numericGauge1.Ticks.Visible = true;
            this.numericGauge1.Title = "numericGauge1";
            this.numericGauge1.Value = 91.003038962838715D;
            this.numericGauge1.ValueFormat = "0.000";
            this.numericGauge1.XValues.DataMember = "X";
            this.numericGauge1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.numericGauge1.YValues.DataMember = "Y";
            // 
            // numericGauge2
            // 
            this.numericGauge2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(156)))), ((int)(((byte)(53)))));
            this.numericGauge2.ColorEach = false;
            this.numericGauge2.FaceBrush.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(130)))));
            this.numericGauge2.FaceBrush.Gradient.MiddleColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(130)))));
            this.numericGauge2.FaceBrush.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(170)))), ((int)(((byte)(130)))));
            this.numericGauge2.FaceBrush.Gradient.Style.Direction = Steema.TeeChart.Drawing.PathGradientMode.Ellipse;
            this.numericGauge2.FaceBrush.Gradient.UseMiddle = true;
            this.numericGauge2.Frame.Circled = false;
            this.numericGauge2.Frame.InnerBand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge2.Frame.MiddleBand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(130)))), ((int)(((byte)(130)))));
            this.numericGauge2.Frame.MiddleBand.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(130)))), ((int)(((byte)(130)))));
            this.numericGauge2.Frame.MiddleBand.Gradient.MiddleColor = System.Drawing.Color.White;
            this.numericGauge2.Frame.MiddleBand.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(130)))), ((int)(((byte)(130)))));
            this.numericGauge2.Frame.MiddleBand.Gradient.UseMiddle = true;
            this.numericGauge2.Frame.MiddleBand.Gradient.Visible = true;
            this.numericGauge2.Frame.OuterBand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge2.Frame.OuterBand.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge2.Frame.OuterBand.Gradient.MiddleColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge2.Frame.OuterBand.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge2.Frame.OuterBand.Gradient.UseMiddle = true;
            this.numericGauge2.Frame.OuterBand.Gradient.Visible = true;
            this.numericGauge2.GreenLine.Brush.Color = System.Drawing.Color.Black;
            this.numericGauge2.GreenLine.Brush.Gradient.Direction = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.numericGauge2.GreenLine.Brush.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(200)))), ((int)(((byte)(30)))));
            this.numericGauge2.GreenLine.Brush.Gradient.MiddleColor = System.Drawing.Color.Empty;
            this.numericGauge2.GreenLine.Brush.Gradient.Sigma = true;
            this.numericGauge2.GreenLine.Brush.Gradient.SigmaFocus = 0F;
            this.numericGauge2.GreenLine.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge2.GreenLine.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style5")));
            this.numericGauge2.GreenLine.VertSize = 5;
            this.numericGauge2.GreenLine.Visible = true;
            this.numericGauge2.GreenLineEndValue = 0D;
            this.numericGauge2.GreenLineStartValue = 0D;
            this.numericGauge2.Hand.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.numericGauge2.Hand.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(115)))), ((int)(((byte)(60)))));
            this.numericGauge2.Hand.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style6")));
            this.numericGauge2.Hand.Visible = true;
            this.numericGauge2.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.numericGauge2.Marks.Callout.ArrowHeadSize = 8;
            this.numericGauge2.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.numericGauge2.Marks.Callout.Distance = 0;
            this.numericGauge2.Marks.Callout.Draw3D = false;
            this.numericGauge2.Marks.Callout.Length = 10;
            this.numericGauge2.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.numericGauge2.Marks.Callout.Visible = false;
            this.numericGauge2.Maximum = System.Double.PositiveInfinity;
            this.numericGauge2.Minimum = 0D;
            this.numericGauge2.MinorTicks.Brush.Color = System.Drawing.Color.Transparent;
            this.numericGauge2.MinorTicks.HorizSize = 1;
            this.numericGauge2.MinorTicks.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge2.MinorTicks.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style7")));
            this.numericGauge2.MinorTicks.VertSize = 1;
            this.numericGauge2.MinorTicks.Visible = true;
            this.numericGauge2.RedLine.Brush.Color = System.Drawing.Color.Black;
            this.numericGauge2.RedLine.Brush.Gradient.Direction = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.numericGauge2.RedLine.Brush.Gradient.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge2.RedLine.Brush.Gradient.MiddleColor = System.Drawing.Color.Empty;
            this.numericGauge2.RedLine.Brush.Gradient.Sigma = true;
            this.numericGauge2.RedLine.Brush.Gradient.SigmaFocus = 0F;
            this.numericGauge2.RedLine.Brush.Gradient.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.numericGauge2.RedLine.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style8")));
            this.numericGauge2.RedLine.VertSize = 5;
            this.numericGauge2.RedLine.Visible = true;
            this.numericGauge2.RedLineEndValue = 0D;
            this.numericGauge2.RedLineStartValue = 0D;
            this.numericGauge2.ShowInLegend = false;
            this.numericGauge2.Ticks.Brush.Color = System.Drawing.Color.Transparent;
            this.numericGauge2.Ticks.Pen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.numericGauge2.Ticks.Style = ((Steema.TeeChart.Styles.GaugePointerStyles)(resources.GetObject("resource.Style9")));
            this.numericGauge2.Ticks.VertSize = 20;
            this.numericGauge2.Ticks.Visible = true;
            this.numericGauge2.Title = "numericGauge2";
            this.numericGauge2.Value = 449.80806598896538D;
            this.numericGauge2.ValueFormat = "0.000";
            this.numericGauge2.XValues.DataMember = "X";
            this.numericGauge2.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.numericGauge2.YValues.DataMember = "Y";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.GetSystemInfoBtn);
            this.panel4.Controls.Add(this.GetLogFileBtn);
            this.panel4.Controls.Add(this.btnForceLoad);
            this.panel4.Controls.Add(this.btnCopy);
            this.panel4.Controls.Add(this.progressBar1);
            this.panel4.Controls.Add(this.lvCheck);
            this.panel4.Controls.Add(this.btnSelfCheck);
            this.panel4.Location = new System.Drawing.Point(0, 356);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(473, 241);
            this.panel4.TabIndex = 16;
            // 
            // btnForceLoad
            // 
            this.btnForceLoad.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnForceLoad.Location = new System.Drawing.Point(12, 178);
            this.btnForceLoad.Name = "btnForceLoad";
            this.btnForceLoad.Size = new System.Drawing.Size(115, 23);
            this.btnForceLoad.TabIndex = 21;
            this.btnForceLoad.Text = "Force Firmware Load";
            this.btnForceLoad.UseVisualStyleBackColor = true;
            this.btnForceLoad.Click += new System.EventHandler(this.btnForceLoad_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Enabled = false;
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCopy.Location = new System.Drawing.Point(340, 3);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(119, 23);
            this.btnCopy.TabIndex = 20;
            this.btnCopy.Text = "Copy Results";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(133, 180);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(325, 19);
            this.progressBar1.TabIndex = 19;
            // 
            // lvCheck
            // 
            this.lvCheck.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvCheck.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader4,
            this.columnHeader5});
            this.lvCheck.GridLines = true;
            this.lvCheck.Location = new System.Drawing.Point(12, 32);
            this.lvCheck.Name = "lvCheck";
            this.lvCheck.ShowGroups = false;
            this.lvCheck.Size = new System.Drawing.Size(447, 140);
            this.lvCheck.TabIndex = 18;
            this.lvCheck.UseCompatibleStateImageBehavior = false;
            this.lvCheck.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Specification";
            this.columnHeader1.Width = 136;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Tolerance";
            this.columnHeader2.Width = 111;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Measured";
            this.columnHeader4.Width = 96;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Status";
            this.columnHeader5.Width = 74;
            // 
            // btnSelfCheck
            // 
            this.btnSelfCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSelfCheck.Location = new System.Drawing.Point(12, 3);
            this.btnSelfCheck.Name = "btnSelfCheck";
            this.btnSelfCheck.Size = new System.Drawing.Size(130, 23);
            this.btnSelfCheck.TabIndex = 17;
            this.btnSelfCheck.Text = "Perform Self Check";
            this.btnSelfCheck.UseVisualStyleBackColor = true;
            this.btnSelfCheck.Click += new System.EventHandler(this.btnSelfCheck_Click);
            // 
            // GetLogFileBtn
            // 
            this.GetLogFileBtn.Enabled = false;
            this.GetLogFileBtn.Location = new System.Drawing.Point(133, 207);
            this.GetLogFileBtn.Name = "GetLogFileBtn";
            this.GetLogFileBtn.Size = new System.Drawing.Size(115, 23);
            this.GetLogFileBtn.TabIndex = 22;
            this.GetLogFileBtn.Text = "Get Log File";
            this.GetLogFileBtn.UseVisualStyleBackColor = true;
            this.GetLogFileBtn.Click += new System.EventHandler(this.GetLogFileBtn_Click);
            // 
            // GetSystemInfoBtn
            // 
            this.GetSystemInfoBtn.Location = new System.Drawing.Point(12, 207);
            this.GetSystemInfoBtn.Name = "GetSystemInfoBtn";
            this.GetSystemInfoBtn.Size = new System.Drawing.Size(115, 23);
            this.GetSystemInfoBtn.TabIndex = 23;
            this.GetSystemInfoBtn.Text = "Get System Info";
            this.GetSystemInfoBtn.UseVisualStyleBackColor = true;
            this.GetSystemInfoBtn.Click += new System.EventHandler(this.GetSystemInfoBtn_Click);
            // 
            // VirtualPotentiostat
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(472, 597);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VirtualPotentiostat";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Virtual Potentiostat";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.DirectControl_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Sets the annotations of both gauges: marker 1 holds the unit and marker 2 the quantity
        /// name. It then records the full size and shrinks the window to the upper panel plus 40
        /// pixels, which hides the diagnostics panel until btnMore is clicked.
        /// </summary>
        private void DirectControl_Load(object sender, System.EventArgs e) {
         ((Steema.TeeChart.Tools.Annotation)numericGauge1.Markers[1]).Text = "V";
         ((Steema.TeeChart.Tools.Annotation)numericGauge1.Markers[2]).Text = Languages.Strings.Voltage;
         ((Steema.TeeChart.Tools.Annotation)numericGauge2.Markers[1]).Text = "A";
         ((Steema.TeeChart.Tools.Annotation)numericGauge2.Markers[2]).Text = Languages.Strings.Current;
         // This has to run before the resize below; otherwise the full height would be lost and
         // btnMore could not restore it.
         OriginalFormSize = new Size(Size.Width, Size.Height);
         Size = new Size(Size.Width, panel2.Size.Height + 40);
         // When the device's PMC200 flag is set, the self-check and copy buttons are disabled and
         // the log-file button is enabled instead.
         if (m_Dev.PMC200) {
            btnSelfCheck.Enabled = false;
            btnCopy.Enabled = false;
            GetLogFileBtn.Enabled = true;
         }

      }

      /// <summary>
      /// Only an open device with hardware attached gets a live panel and a running timer.
      /// Otherwise the timer stops, the panel is disabled and both gauges read zero. During an
      /// acquisition the panel is only disabled, and the range, mode and path controls are left as
      /// they were.
      /// </summary>
      private void SetupForNewDevice() {
         if ((m_Dev != null) && (m_Dev.IsOpen() == true) && (m_Dev.HardwareAttached == true)) {
            timer1.Enabled = true;
            if (m_Dev.AcquisitionRunning == true) {
               panel2.Enabled = false;
            }
            else {
               panel2.Enabled = true;
               // The range list is rebuilt from the device's own list. The index that
               // cbIRange_SelectedIndexChanged maps to an IRNG command therefore depends on the
               // order of Limits.CurrentRanges.
               cbIRange.Items.Clear();
               // If the button was not already checked, this raises rbPStat_CheckedChanged, which
               // sends MODE PSTAT and reloads the volt unit list. It has to come before
               // cbDCUnits.SelectedIndex is set below.
               rbPStat.Checked = true;

               foreach (string strRange in m_Dev.Limits.CurrentRanges) {
                  cbIRange.Items.Add(strRange);
               }
            
               // With a low-current interface or the PMC200 flag, only the external cell path is
               // offered and selected. When the check changes, rbExternal_CheckedChanged sends
               // CPTH EXT.
               if ((m_Dev.LowCurrentInterfacePresent == true) ||
               (m_Dev.PMC200 == true)) {
                  rbExternal.Checked = true;
                  rbInternal.Enabled = false;
               }
               else {
                  rbInternal.Enabled = true;
                  rbInternal.Checked = true;
               }
               // These assignments can raise SelectedIndexChanged. For cbIRange, index 0 sends
               // AUTOIR ENABLE and IRNG AUTO. The unit changes rerun ValidateDC, and ValidateAC
               // with index 1 (kHz), which reads m_Dev.Limits.
               cbIRange.SelectedIndex = 0;
               cbDCUnits.SelectedIndex = 0;
               cbFrequencyUnits.SelectedIndex = 1;  //kHz default
            }
            // Queries the cell state and expects a response. If the reply is ON, btnCell_Click
            // flips bCellState; starting from false, it records the cell as on and sends CELL ON
            // again, so the next click sends CELL OFF.
            if ((m_Dev.SendIOCommand("CELL", true) == true) && (m_Dev.GetResponse() == "ON")) {
               btnCell_Click(this, null);  //change our indicator if cell is already on
            }
         }
         else {
            timer1.Enabled = false;
            panel2.Enabled = false;
            numericGauge1.Value = 0.0;
            numericGauge2.Value = 0.0;
         }
      }

      /// <summary>
      /// Toggles the cell by command only. The button caption and the red indicator are not changed
      /// here; they follow the status bit read in timer1_Tick on the next tick.
      /// </summary>
      private void btnCell_Click(object sender, System.EventArgs e) {
         if ((m_Dev != null) && (m_Dev.AcquisitionRunning == false)) {
            if (bCellState == true) {
               bCellState = false;
               m_Dev.SendIOCommand("CELL OFF");
            }
            else {
               bCellState = true;
               m_Dev.SendIOCommand("CELL ON");
            }
         }
      }

      /// <summary>
      /// Runs every 250 ms while the timer is enabled. Each tick sets the panel's enabled state
      /// from AcquisitionRunning and parses LastRequestedStatus. It then pushes the values, the
      /// cell indicator and the capability-based enable states into the UI.
      /// </summary>
      private void timer1_Tick(object sender, System.EventArgs e) {
         // Status text from the device is parsed with the en-US culture whatever the user's
         // settings. The gauge strings below are formatted and parsed with the current culture.
         CultureInfo MyCultureInfo = new CultureInfo("en-US", false);
         SpecialFormatting sf = new SpecialFormatting(Application.CurrentCulture);

         if ((m_Dev != null) && (m_Dev.AcquisitionRunning == true)) {
            panel2.Enabled = false;
         }
         else {
            panel2.Enabled = true;
         }

         if (m_Dev != null) {
            int iTemp = 0;
            double fFinalPotential = System.Convert.ToDouble("0.0", MyCultureInfo);
            double fFinalCurrent = System.Convert.ToDouble("0.0",MyCultureInfo);

            if (m_Dev.HardwareAttached == true) {
               // The string must split on '~' into exactly three fields: potential, current, and
               // an integer of status bits. Any other count leaves all three values at zero.
               string[] Temp = m_Dev.LastRequestedStatus.Split('~');
               if (Temp.Length == 3) {
                  fFinalPotential = System.Convert.ToDouble(Temp[0], MyCultureInfo);
                  fFinalCurrent = System.Convert.ToDouble(Temp[1], MyCultureInfo);
                  iTemp = System.Convert.ToInt32(Temp[2]);
               }
               else {
                  fFinalPotential = 0.0;
                  fFinalCurrent = 0.0;
                  iTemp = 0;
               }
            }

            // Negates the displayed current when the main window's positive-polarity option is on.
            // The value held by the device is not touched.
            if (MainWnd.m_bPositiveCurrentPolarity) {
               fFinalCurrent *= -1.0;
            }

            string str1 = sf.EngineeringNotation2(fFinalPotential, 3, false, "V");
            string str2 = sf.EngineeringNotation2(fFinalCurrent, 3, false, "A");

            // A potential above 100 shows placeholder dashes on both gauges. "0  ---" splits on
            // single spaces into "0", "" and "---", so the gauge reads 0 and the three-part branch
            // below puts "---" in the unit marker.
            if (fFinalPotential > 100.0) {
               str1 = "0  ---";
               str2 = "0  ---";
            }
            // Bit 0x200000 of the status field drives the cell indicator. When it is set, the
            // button shows CellOff and the panel turns red. When it is clear, the button shows
            // CellON and the panel takes the default control colour.
            if ((iTemp & 0x200000) != 0) {
               btnCell.Text = Languages.Strings.CellOff;
               pnlCellEnable.BackColor = Color.Red;
            }
            else {
               btnCell.Text = Languages.Strings.CellON;
               pnlCellEnable.BackColor = SystemColors.Control;
            }
            
            // The engineering string is split on spaces. The first part becomes the gauge value,
            // parsed in the same current culture it was formatted with. With two parts the second
            // replaces the unit marker, and with three parts the third does; any other count keeps
            // the previous unit.
            string [] temp1 = str1.Split(' ');
            numericGauge1.Value = System.Convert.ToDouble(temp1[0]);
            if (temp1.Length == 2) {
               ((Steema.TeeChart.Tools.Annotation)numericGauge1.Markers[1]).Text = temp1[1];
            }
            else {
               if (temp1.Length == 3) {
                  ((Steema.TeeChart.Tools.Annotation)numericGauge1.Markers[1]).Text = temp1[2];
               }
            }
            string[] temp2 = str2.Split(' ');
            numericGauge2.Value = System.Convert.ToDouble(temp2[0]);
            if (temp2.Length == 2) {
               ((Steema.TeeChart.Tools.Annotation)numericGauge2.Markers[1]).Text = temp2[1];
            }
            else {
               if (temp2.Length == 3) {
                  ((Steema.TeeChart.Tools.Annotation)numericGauge2.Markers[1]).Text = temp2[2];
               }
            }
            // Capability bit 0x1 disables galvanostat mode.
            if ((m_Dev.Capabilities & 0x1u) != 0) {
               rbGStat.Enabled = false;
            }
            else {
               rbGStat.Enabled = true;
            }
            //Check for AC mode enable/disable
            if ((m_Dev.Capabilities & 0x10u) != 0) {
               if (rbGStat.Checked == false) {
                  groupBox4.Enabled = true;
               }
            }
            else {
               // Without bit 0x10, unchecking AC raises cbEnableAC_CheckedChanged if the box was
               // checked. With no acquisition running, that handler sends EDSS ~0~ and SRDC ~0~.
               cbEnableAC.Checked = false;
               groupBox4.Enabled = false;
            }

         }
      }

      /// <summary>
      /// Raised on both check and uncheck. The MODE PSTAT command is sent only when the button is
      /// checked, a device is set and no acquisition is running. The group enabling and the unit
      /// reload run on either transition.
      /// </summary>
      private void rbPStat_CheckedChanged(object sender, System.EventArgs e) {
         if ((m_Dev != null) && (rbPStat.Checked == true) && (m_Dev.AcquisitionRunning == false)) {
            m_Dev.SendIOCommand("MODE PSTAT");
         }
         groupBox5.Enabled = true;
         groupBox4.Enabled = true;

         //redo items for this mode
         cbDCUnits.Items.Clear();
         // Indexes 0 to 2 (V, mV, uV) are the ones ValidateDC and btnApplyDC scale by 1, 1/1000
         // and 1/1000000.
         cbDCUnits.Items.Add("V");
         cbDCUnits.Items.Add("mV");
         cbDCUnits.Items.Add("uV");
         cbDCUnits.Text = "V";
      }

      /// <summary>
      /// Galvanostat mode disables the current-range and AC groups, and unchecking AC also runs
      /// that handler to switch the AC signal off. The units become A, mA and uA at the same
      /// indexes, so the same 1000 and 1000000 divisors convert them to amperes.
      /// </summary>
      private void rbGStat_CheckedChanged(object sender, System.EventArgs e) {
         if ((m_Dev != null) && (rbGStat.Checked == true) && (m_Dev.AcquisitionRunning == false)) {
            m_Dev.SendIOCommand("MODE GSTAT");
         }
         groupBox5.Enabled = false;
         cbEnableAC.Checked = false;
         groupBox4.Enabled = false;

         //redo items for this mode
         cbDCUnits.Items.Clear();
         cbDCUnits.Items.Add("A");
         cbDCUnits.Items.Add("mA");
         cbDCUnits.Items.Add("uA");
         cbDCUnits.Text = "A";

      }

      /// <summary>
      /// Selects the internal cell path with CPTH DUMMY whenever the button becomes checked and a
      /// device is set, including during SetupForNewDevice.
      /// </summary>
      private void rbInternal_CheckedChanged(object sender, System.EventArgs e) {
         if ((m_Dev != null) && (rbInternal.Checked == true)) {
            m_Dev.SendIOCommand("CPTH DUMMY");
         }
      }

      /// <summary>
      /// Sends CPTH EXT only when the button is checked and no acquisition is running.
      /// </summary>
      private void rbExternal_CheckedChanged(object sender, System.EventArgs e) {
         if ((m_Dev != null) && (rbExternal.Checked == true) && (m_Dev.AcquisitionRunning == false)) {
            m_Dev.SendIOCommand("CPTH EXT");
         }
      }

      /// <summary>
      /// Picks a range by comparing |fCurrent| with thresholds one tenth of each range's full
      /// scale. It sends the matching IRNG command and returns the range as a power-of-ten exponent
      /// relative to 2 A. For 0.005 A, 0.005 &gt; 0.002 selects 20MA and returns -2. Magnitudes at
      /// or below 20 nA, zero included, fall to 200NA and -7. With no device, or during an
      /// acquisition, nothing is sent and 0 is returned.
      /// </summary>
      private int SetCurrentRange(double fCurrent) {
         if (m_Dev != null) {
            if (m_Dev.AcquisitionRunning == false) {
               double fTargetCurrent = Math.Abs(fCurrent);   // target current will be based on Absolute of fCurrent

               if (fTargetCurrent > 0.2) {
                  m_Dev.SendIOCommand("IRNG 2A");  //2A range
                  return(0);   //0 is the multiplier
               }
               else if (fTargetCurrent > 0.02) {
                  m_Dev.SendIOCommand("IRNG 200MA");  //200mA range
                  return(-1);   //-1 is the multiplier
               }
               else if (fTargetCurrent > 0.002) {
                  m_Dev.SendIOCommand("IRNG 20MA");  //20mA range
                  return(-2);   //-2 is the multiplier
               }
               else if (fTargetCurrent > 0.0002) {
                  m_Dev.SendIOCommand("IRNG 2MA");  //2mA range
                  return(-3);   //-3 is the multiplier
               }
               else if (fTargetCurrent > 0.00002) {
                  m_Dev.SendIOCommand("IRNG 200UA");  //200uA range
                  return(-4);   //-4 is the multiplier
               }
               else if (fTargetCurrent > 0.000002) {
                  m_Dev.SendIOCommand("IRNG 20UA");  //20uA range
                  return(-5);   //-5 is the multiplier
               }
               else if (fTargetCurrent > 0.0000002) {
                  m_Dev.SendIOCommand("IRNG 2UA");  //2uA range
                  return(-6);   //-6 is the multiplier
               }
               else if (fTargetCurrent > 0.00000002) {
                  m_Dev.SendIOCommand("IRNG 200NA");  //200nA range
                  return(-7);   //-7 is the multiplier
               }
               else {
                  m_Dev.SendIOCommand("IRNG 200NA");  //200nA range
                  return(-7);   //-7 is the multiplier
               }
            }
         }
         return(0);  //return the default of 0
      }

      /// <summary>
      /// Applies the DC box in the active mode. Potentiostat: scale to volts, zero modulation, send
      /// SVRT 30 for three model flags, then SetPotential. Galvanostat: scale to amperes, check
      /// against MaxAppliedCurrent, set a fixed range, then send CPOT with a constant derived from
      /// that range. Exceptions such as a parse failure are swallowed, so nothing is sent after the
      /// point of failure.
      /// </summary>
      private void btnApplyDC_Click(object sender, System.EventArgs e) {
         if ((m_Dev != null) && (m_Dev.AcquisitionRunning == false)) {
            try {
               double fAppliedPotential;
               double fAppliedCurrent;
               double fCCCVConstant;
               if (rbPStat.Checked == true) {
                  // Parsed with the current culture, which matches the decimal separator the
                  // KeyPress filter lets through.
                  fAppliedPotential = System.Convert.ToDouble(tbAppliedDC.Text);
                  switch (cbDCUnits.SelectedIndex) {
                     case 1:  // the units are mV
                        fAppliedPotential /= 1000.0;
                        break;
                     case 2:  // the units are uV
                        fAppliedPotential /= 1000000.0;
                        break;
                     default: break;
                  }
                  // CMOD and FMOD are both set to zero before the potential is applied. The
                  // galvanostat branch sends the same pair before CPOT.
                  m_Dev.SendIOCommand("CMOD ~0.0~");
                  m_Dev.SendIOCommand("FMOD ~0.0~");
                  if ((m_Dev.PMC2000A == true) ||
                  (m_Dev.BRILAVEL3000A == true) ||
                  (m_Dev.P3KADXCH2 == true)) {
                     m_Dev.SendIOCommand("SVRT 30");
                  }

                  m_Dev.SetPotential(fAppliedPotential);
               }
               else {
                  fCCCVConstant = 0.0;
                  fAppliedCurrent = (System.Convert.ToDouble(tbAppliedDC.Text));
                  switch (cbDCUnits.SelectedIndex) {
                     case 1:
                        fAppliedCurrent /= 1000.0;   // 1000 times smaller for mA
                        break;
                     case 2:
                        fAppliedCurrent /= 1000000.0;   // 1000000 times smaller for uA
                        break;
                     default: break;
                  }
                  // A value above MaxAppliedCurrent in magnitude sends nothing and shows no
                  // message.
                  if ((Math.Abs(fAppliedCurrent) >= 0.0) && (Math.Abs(fAppliedCurrent) <= m_Dev.Limits.MaxAppliedCurrent)) {
                     // The exponent from SetCurrentRange scales the constant: current × 5 ×
                     // 10^(−exponent). For 0.005 A, −2 gives 0.005 × 5 × 100 = 2.5. For 0.0015 A,
                     // the 2MA range and −3 give 0.0015 × 5 × 1000 = 7.5.
                     int iTemp = SetCurrentRange(fAppliedCurrent);
                     switch (iTemp) {
                        case 0: //2A
                           fCCCVConstant = fAppliedCurrent * 5.0;
                           break;
                        case -1: //200mA
                           fCCCVConstant = (fAppliedCurrent * 5.0) * 10.0;
                           break;
                        case -2: //20mA
                           fCCCVConstant = (fAppliedCurrent * 5.0) * 100.0;
                           break;
                        case -3: //2mA
                           fCCCVConstant = (fAppliedCurrent * 5.0) * 1000.0;
                           break;
                        case -4: //200uA
                           fCCCVConstant = (fAppliedCurrent * 5.0) * 10000.0;
                           break;
                        case -5: //20uA
                           fCCCVConstant = (fAppliedCurrent * 5.0) * 100000.0;
                           break;
                        case -6: //2uA
                           fCCCVConstant = (fAppliedCurrent * 5.0) * 1000000.0;
                           break;
                        case -7: //200nA
                        case -8: //20nA
                        case -9: //2nA
                           fCCCVConstant = (fAppliedCurrent * 5.0) * 10000000.0;
                           break;
                        case 100: //G40 2A Range
                           fCCCVConstant = (fAppliedCurrent * 5.0);
                           break;
                        default: break;
                     }
                     m_Dev.SendIOCommand("CMOD ~0.0~");
                     m_Dev.SendIOCommand("FMOD ~0.0~");
                     // The number is formatted in the current culture and its decimal separator
                     // replaced by '.'. A comma culture's "2,5" is therefore sent as "2.5".
                     m_Dev.SendIOCommand("CPOT ~" + fCCCVConstant.ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") + "~");
                  }
               }
            }
            catch (System.Exception) {}
         }
      }

      /// <summary>
      /// Enables the value, units and Set controls together with the check box. Unchecking sets the
      /// potential to zero whenever a device is present, in either mode.
      /// </summary>
      private void cbEnableDC_CheckedChanged(object sender, System.EventArgs e) {
         tbAppliedDC.Enabled = cbEnableDC.Checked;
         cbDCUnits.Enabled = cbEnableDC.Checked;
         btnApplyDC.Enabled = cbEnableDC.Checked;
         if ((!cbEnableDC.Checked) && (m_Dev != null)) {
            m_Dev.SetPotential(0.0);
         }
      }

      /// <summary>
      /// Enables the AC inputs together with the check box. With a device and no acquisition, it
      /// turns the AC signal on with EDSS ~1~ or off with EDSS ~0~. On disable, SRDC ~0~ also
      /// zeroes the amplitude that btnApplyAC sets with SRDC.
      /// </summary>
      private void cbEnableAC_CheckedChanged(object sender, System.EventArgs e) {
         label1.Enabled = cbEnableAC.Checked;
         label2.Enabled = cbEnableAC.Checked;
         label3.Enabled = cbEnableAC.Checked;
         tbFrequency.Enabled = cbEnableAC.Checked;
         tbAmplitude.Enabled = cbEnableAC.Checked;
         cbFrequencyUnits.Enabled = cbEnableAC.Checked;
         btnApplyAC.Enabled = cbEnableAC.Checked;
         if ((m_Dev != null) && (m_Dev.AcquisitionRunning == false)) {
            if (cbEnableAC.Checked == true) {
               m_Dev.SendIOCommand("EDSS ~1~");
            }
            else {
               m_Dev.SendIOCommand("EDSS ~0~");
               m_Dev.SendIOCommand("SRDC ~0~");
            }
         }
      }

      /// <summary>
      /// Translates the combo position into an IRNG command from one of three tables: one for a
      /// low-current interface, one for the BRILAVEL4000Family flag, and a default. The same
      /// position means different ranges in each table; index 1, for example, is 200MA, 20A or 2A.
      /// Position 0 also enables automatic ranging, and any other position disables it before the
      /// range command is sent.
      /// </summary>
      private void cbIRange_SelectedIndexChanged(object sender, System.EventArgs e) {
         string strCommand = "";
         if ((m_Dev != null) && (m_Dev.AcquisitionRunning == false)) {
            if (m_Dev.LowCurrentInterfacePresent) {
               switch (cbIRange.SelectedIndex) {
                  case 0: strCommand = "IRNG AUTO";  //Auto
                     break;
                  case 1: strCommand = "IRNG 200MA";  //200mA
                     break;
                  case 2: strCommand = "IRNG 20MA";  //20mA
                     break;
                  case 3: strCommand = "IRNG 2MA";  //2mA
                     break;
                  case 4: strCommand = "IRNG 200UA";  //200uA
                     break;
                  case 5: strCommand = "IRNG 20UA";  //20uA
                     break;
                  case 6: strCommand = "IRNG 2UA";  //2uA
                     break;
                  case 7: strCommand = "IRNG 200NA";  //200nA
                     break;
                  case 8: strCommand = "IRNG 20NA";  //20nA
                     break;
                  case 9: strCommand = "IRNG 2NA";  //2nA
                     break;
                  case 10: strCommand = "IRNG 200PA";  //200pA
                     break;
                  case 11: strCommand = "IRNG 20PA";  //20pA
                     break;
                  case 12: strCommand = "IRNG 4PA";  //4pA
                     break;
                  case 13: strCommand = "IRNG 400FA";  //400fA
                     break;
                  case 14: strCommand = "IRNG 80FA";  //80fA
                     break;
               }
            }
            else if (m_Dev.BRILAVEL4000Family) {
               switch (cbIRange.SelectedIndex) {
                  case 0:
                     strCommand = "IRNG AUTO";
                     break;
                  case 1:
                     strCommand = "IRNG 20A";
                     break;
                  case 2:
                     strCommand = "IRNG 2A";
                     break;
                  case 3:
                     strCommand = "IRNG 200MA";
                     break;
                  case 4:
                     strCommand = "IRNG 20MA";
                     break;
                  case 5:
                     strCommand = "IRNG 2MA";
                     break;
                  case 6:
                     strCommand = "IRNG 200UA";
                     break;
                  case 7:
                     strCommand = "IRNG 20UA";
                     break;
                  case 8:
                     strCommand = "IRNG 2UA";
                     break;
                  case 9:
                     strCommand = "IRNG 200NA";
                     break;
                  case 10:
                     strCommand = "IRNG 20NA";
                     break;
                  case 11:
                     strCommand = "IRNG 2NA";
                     break;
               }
            }
            else {
               switch (cbIRange.SelectedIndex) {
                  case 0: strCommand = "IRNG AUTO";  //Auto
                     break;
                  case 1: strCommand = "IRNG 2A";  //2A
                     break;
                  case 2: strCommand = "IRNG 200MA";  //200mA
                     break;
                  case 3: strCommand = "IRNG 20MA";  //20mA
                     break;
                  case 4: strCommand = "IRNG 2MA";  //2mA
                     break;
                  case 5: strCommand = "IRNG 200UA";  //200uA
                     break;
                  case 6: strCommand = "IRNG 20UA";  //20uA
                     break;
                  case 7: strCommand = "IRNG 2UA";  //2uA
                     break;
                  case 8: strCommand = "IRNG 200NA";  //200nA
                     break;
                  case 9: strCommand = "IRNG 20NA";  //20nA
                     break;
                  case 10: strCommand = "IRNG 4NA";  //4nA
                     break;
               }
            }
            if (cbIRange.SelectedIndex == 0) {
               m_Dev.SendIOCommand("AUTOIR ENABLE");
            }
            else {
               m_Dev.SendIOCommand("AUTOIR DISABLE");
            }
            m_Dev.SendIOCommand(strCommand);
         }
      }

      /// <summary>
      /// Clamps the amplitude, which is in mV per label1 and btnApplyAC, to the range 1 to 1000.
      /// "0.5" becomes "1" and "2500" becomes "1000". Unparseable text shows an error box and
      /// resets the box to "1". Validation is never cancelled, so focus always moves on.
      /// </summary>
      private void tbAmplitude_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
         try {
            double fTemp = System.Convert.ToDouble(tbAmplitude.Text);
            if (fTemp < 1.0) {
               tbAmplitude.Text = "1";
            }
            if (fTemp > 1000.0) {
               tbAmplitude.Text = "1000";
            }
         }
         catch (System.Exception) {
            MessageBox.Show(Languages.Strings.NumberWasInvalidAmplitudeSetTo1mV, Languages.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);

            tbAmplitude.Text = "1";
         }
      }

      private void tbFrequency_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
         ValidateAC();
      }

      /// <summary>
      /// Converts the frequency to hertz using the unit index: 0 is MHz, 1 kHz, 2 Hz, 3 mHz. It
      /// resets the box to 1 kHz when the text is unparseable, below 0.00001 Hz or above
      /// Limits.MaxFrequency; "5" with MHz becomes 5000000 Hz and resets if the device maximum is
      /// lower. Setting the index to 1 reruns this method through
      /// cbFrequencyUnits_SelectedIndexChanged when the index changes, this time on the reset text
      /// "1".
      /// </summary>
      private void ValidateAC() {
         try {
            double fTemp = System.Convert.ToDouble(tbFrequency.Text);
            switch (cbFrequencyUnits.SelectedIndex) {
               case 0: fTemp *= 1000000.0;   //MHz
                  break;
               case 1: fTemp *= 1000.0;   //kHz
                  break;
               case 3: fTemp /= 1000.0;   //mHz
                  break;
               case 4: fTemp /= 1000000.0;   //uHz
                  break;
               default: break;
            }
            if (fTemp < 0.00001) {
               throw new System.Exception();
            }
            if (fTemp > m_Dev.Limits.MaxFrequency) {
               throw new System.Exception();
            }
         }       
         catch (System.Exception) {
            tbFrequency.Text = "1";
            cbFrequencyUnits.SelectedIndex = 1;
         }  
      }

      /// <summary>
      /// Rechecks the current frequency text under the newly chosen unit.
      /// </summary>
      private void cbFrequencyUnits_SelectedIndexChanged(object sender, System.EventArgs e) {
         ValidateAC();
      }

      /// <summary>
      /// Sends the frequency in hertz with SFRQ and the amplitude in volts with SRDC. With
      /// amplitude "10" and frequency "1" kHz, this sends SFRQ~1000~ and SRDC~0.01~. Decimal
      /// separators are replaced by '.', as in btnApplyDC_Click.
      /// </summary>
      private void btnApplyAC_Click(object sender, System.EventArgs e) {
         if ((m_Dev != null) && (m_Dev.AcquisitionRunning == false)) {
            double fApplied = System.Convert.ToDouble(tbAmplitude.Text);
            double fFrequency = System.Convert.ToDouble(tbFrequency.Text);
            switch (cbFrequencyUnits.SelectedIndex) {
               case 0:   //MHz
                  fFrequency *= 1000000.0;
                  break;
               case 1:   //kHz
                  fFrequency *= 1000.0;
                  break;
               case 2: // Hz do nothing
                  break;
               case 3:   //mHz
                  fFrequency /= 1000.0;
                  break;
               case 4:   //uHz
                  fFrequency /= 1000000.0;
                  break;
               default: break;
            }
            fApplied /= 1000.0;  //Convert mV to VOLTS

            m_Dev.SendIOCommand("SFRQ~" + fFrequency.ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") + "~");
            m_Dev.SendIOCommand("SRDC~" + fApplied.ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") + "~");
         }
      }

      /// <summary>
      /// Resets the DC value to "1" when it is unparseable or out of range: V in potentiostat mode,
      /// otherwise index 1. Potentiostat allows −10 to 10 V after scaling. Galvanostat on the
      /// internal path requires |I| ≤ MaxAppliedCurrent and |I| × 1000 ≤ MaxAppliedPotential; the
      /// external path checks only current. "5" mA scales to 0.005, tested as 5 against
      /// MaxAppliedPotential.
      /// </summary>
      private void ValidateDC() {
         try {
            double fTemp = System.Convert.ToDouble(tbAppliedDC.Text);
            switch (cbDCUnits.SelectedIndex) {
               case 1: // convert mV -> V
                  fTemp /= 1000.0;
                  break;
               case 2: // conver uV -> V
                  fTemp /= 1000000.0;
                  break;
               default: break;
            }

            if (rbPStat.Checked == true) {
               if (fTemp < -10.0) {
                  throw new System.Exception();
               }
               if (fTemp > 10.0) {
                  throw new System.Exception();
               }
            }
            else if (rbInternal.Checked == true) {
               double Temp = Math.Abs(fTemp);
               if (Temp > m_Dev.Limits.MaxAppliedCurrent) {
                  throw new System.Exception();
               }
               if (((Temp * 1000.0) > (m_Dev.Limits.MaxAppliedPotential))) {
                  throw new System.Exception();
               }
            }
            else {
               double Temp = Math.Abs(fTemp);
               if (Temp > m_Dev.Limits.MaxAppliedCurrent) {
                  throw new System.Exception();
               }
            }
         }
         catch (System.Exception) {
            // The index is set before the text. If the index changes,
            // cbDCUnits_SelectedIndexChanged reruns this method on the old text under the new unit
            // before "1" is written.
            if (rbPStat.Checked == true) {
               cbDCUnits.SelectedIndex = 0;
            }
            else {
               cbDCUnits.SelectedIndex = 1;
            }
            tbAppliedDC.Text = "1";
         }
      }

      private void tbAppliedDC_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
         ValidateDC();
      }

      private void cbDCUnits_SelectedIndexChanged(object sender, System.EventArgs e) {
         ValidateDC();
      }

      /// <summary>
      /// Fills lvCheck with one row per check. Each entry has six comma-separated fields: display
      /// label, tolerance label, expected value, tolerance value, and two commands. The two numbers
      /// are parsed with en-US, so '.' is the decimal point. Each row carries a TagData in Tag, and
      /// its measured and status columns start empty for btnSelfCheck_Click.
      /// </summary>
      private void AddSelfCheckTests() {
         CultureInfo MyCultureInfo = new CultureInfo("en-US", false);

         // Example: "+5.0V,+/- 330mV,5,.33,CADC ~1~,CCOV ~2~" shows +5.0V and +/- 330mV, and it
         // passes readings from 4.67 to 5.33.
         object[] lvSelfCheckItems15V = {   "+15.0V,+/- 440mV,15,.44,CADC ~1~,CCOV ~0~",  //Positive Combined Control voltage, command=CCOV~0~
                                          "-15.0V,+/- 440mV,-15,.44,CADC ~1~,CCOV ~1~",  //Negative Combined Control voltage, command=CCOV~1~
                                          "+5.0V,+/- 330mV,5,.33,CADC ~1~,CCOV ~2~",  //D/A Control Voltage, command=CCOV~2~
                                          "+3.3V,+/- 110mV,3.3,.11,CADC ~1~,CCOV ~3~",  //2A Range voltage, command=CCOV~3~
                                          "+3.3V FPGA,+/- 110mV,3.3,.11,CADC ~1~,CCOV ~4~", //FPGA power rail, command=CCOV~4~
                                          "+3.3V uP,+/- 110mV,3.3,.11,CADC ~1~,CCOV ~5~", //uP power rail, command=CCOV~5~
                                          "+1.5V uP,+/- 77mV,1.5,.077,CADC ~1~,CCOV ~6~",  //uP power rail, command=CCOV~6~
                                          "+1.216V FPGA,+/- 33mV,1.216,.033,CADC ~1~,CCOV ~7~",  //FPGA power rail, command=CCOV~7~
                                          "+11.0V VLIM,+/- 726mV,11,.726,CADC ~1~,CCOV ~8~",  //Voltage limit voltage rail 1, command=CCOV~8~
                                          "-11.0V VLIM,+/- 726mV,-11,.726,CADC ~1~,CCOV ~9~",  //Voltage limit voltage rail 2, command=CCOV~9~
                                          "+2.5V VLIM,+/- 165mV,2.5,.165,CADC ~1~,CCOV ~12~",  //Integrated Voltage Ref, command= CCOV~12~
                                          "-2.5V VLIM,+/- 165mV,-2.5,.165,CADC ~1~,CCOV ~13~",  //Reference Amplifier, command=CCOV~13~
                                          "+3.3V,+/- 110mV,3.3,.11,CADC ~1~,CCOV ~16~",  //Isolated Supply 1, command=CCOV~16~
                                          "-5.0V,+/- 275mV,-5,.275,CADC ~1~,CCOV ~17~",  //Isolated Supply 1, command=CCOV~17~
                                          "+12.0V,+/- 682mV,12,.682,CADC ~1~,CCOV ~18~",  //Positive ADC supply, command=CCOV~18~
                                          "-12.0V,+/- 682mV,-12,.682,CADC ~1~,CCOV ~19~",  //Negative ADC supply, command=CCOV~19~
                                          "+5.0V,+/- 165mV,5,.165,CADC ~1~,CCOV ~20~"  //AuxOut DAC reference, command=CCOV~20~
                                       };

         // Identical to the table above except for the first entry's expected value and the
         // tolerance of the two +/-11.0V VLIM entries.
         object[] lvSelfCheckItems156V = {   "+15.6V,+/- 440mV,15.6,.44,CADC ~1~,CCOV ~0~",  //Positive Combined Control voltage, command=CCOV~0~
                                          "-15.0V,+/- 440mV,-15,.44,CADC ~1~,CCOV ~1~",  //Negative Combined Control voltage, command=CCOV~1~
                                          "+5.0V,+/- 330mV,5,.33,CADC ~1~,CCOV ~2~",  //D/A Control Voltage, command=CCOV~2~
                                          "+3.3V,+/- 110mV,3.3,.11,CADC ~1~,CCOV ~3~",  //2A Range voltage, command=CCOV~3~
                                          "+3.3V FPGA,+/- 110mV,3.3,.11,CADC ~1~,CCOV ~4~", //FPGA power rail, command=CCOV~4~
                                          "+3.3V uP,+/- 110mV,3.3,.11,CADC ~1~,CCOV ~5~", //uP power rail, command=CCOV~5~
                                          "+1.5V uP,+/- 77mV,1.5,.077,CADC ~1~,CCOV ~6~",  //uP power rail, command=CCOV~6~
                                          "+1.216V FPGA,+/- 33mV,1.216,.033,CADC ~1~,CCOV ~7~",  //FPGA power rail, command=CCOV~7~
                                          "+11.0V VLIM,+/- 682mV,11,.682,CADC ~1~,CCOV ~8~",  //Voltage limit voltage rail 1, command=CCOV~8~
                                          "-11.0V VLIM,+/- 682mV,-11,.682,CADC ~1~,CCOV ~9~",  //Voltage limit voltage rail 2, command=CCOV~9~
                                          "+2.5V VLIM,+/- 165mV,2.5,.165,CADC ~1~,CCOV ~12~",  //Integrated Voltage Ref, command= CCOV~12~
                                          "-2.5V VLIM,+/- 165mV,-2.5,.165,CADC ~1~,CCOV ~13~",  //Reference Amplifier, command=CCOV~13~
                                          "+3.3V,+/- 110mV,3.3,.11,CADC ~1~,CCOV ~16~",  //Isolated Supply 1, command=CCOV~16~
                                          "-5.0V,+/- 275mV,-5,.275,CADC ~1~,CCOV ~17~",  //Isolated Supply 1, command=CCOV~17~
                                          "+12.0V,+/- 682mV,12,.682,CADC ~1~,CCOV ~18~",  //Positive ADC supply, command=CCOV~18~
                                          "-12.0V,+/- 682mV,-12,.682,CADC ~1~,CCOV ~19~",  //Negative ADC supply, command=CCOV~19~
                                          "+5.0V,+/- 165mV,5,.165,CADC ~1~,CCOV ~20~"  //AuxOut DAC reference, command=CCOV~20~
                                       };

         // Used on its own for the model flags tested in the second branch below.
         object[] lvSelfCheckItems36V = {   "+36.0V,+/- 1.80V,36,1.8,CADC ~1~,CCOV ~14~",  //+36.0V cable coil, command=CCOV~14~
                                          "-36.0V,+/- 1.80V,-36,1.8,CADC ~1~,CCOV ~15~",  //-36.0V cable coil, command=CCOV~15~
                                          "+15.0V,+/- 0.750V,15,.75,CADC ~1~,CCOV ~0~",  //+15.0V IGEN, command=CCOV~0~
                                          "-15.0V,+/- 0.750V,-15,.75,CADC ~1~,CCOV ~1~",  //-15.0V IGEN, command=CCOV~1~
                                          "+12.0V,+/- 0.60V,12,.6,CADC ~1~,CCOV ~18~",  //+12.0V , command=CCOV~18~
                                          "-12.0V,+/- 0.60V,-12,.6,CADC ~1~,CCOV ~19~",  //-12.0V , command=CCOV~19~
                                          "+5.0V,+/- 0.30V,5,.3,CADC ~1~,CCOV ~2~",  // +5.0V , command=CCOV~2~
                                          "+5.0V,+/- 0.30V,5,.3,CADC ~1~,CCOV ~22~",  // +5.0V , command=CCOV~22~
                                          "-5.0V,+/- 0.30V,-5,.3,CADC ~1~,CCOV ~17~",  // -5.0V , command=CCOV~17~
                                          "+2.50V,+/- 0.150V,2.5,.15,CADC ~1~,CCOV ~12~",  // +2.50V , command=CCOV~12~
                                          "-2.50V,+/- 0.150V,-2.5,.15,CADC ~1~,CCOV ~13~",  // -2.50V , command=CCOV~13~
                                          "+5.0V,+/- 0.150V,5,.15,CADC ~1~,CCOV ~20~",  //+5.0V , command=CCOV~20~
                                          "+3.30V,+/- 0.10V,3.3,.1,CADC ~1~,CCOV ~23~",  // +3.30V , command=CCOV~23~
                                          "+3.30V,+/- 0.10V,3.3,.1,CADC ~1~,CCOV ~4~",  // +3.30V , command=CCOV~4~
                                          "+2.50V,+/- 0.10V,2.5,.1,CADC ~1~,CCOV ~58~",  // +2.50V , command=CCOV~58~
                                          "+3.30V,+/- 0.10V,3.3,.1,CADC ~1~,CCOV ~57~",  // +3.30V , command=CCOV~57~
                                          "+3.30V,+/- 0.10V,3.3,.1,CADC ~1~,CCOV ~3~",  // +3.30V , command=CCOV~3~
                                          "+3.30V,+/- 0.10V,3.3,.1,CADC ~1~,CCOV ~5~",  // +3.30V , command=CCOV~5~
                                          "+1.50V,+/- 0.050V,1.5,.05,CADC ~1~,CCOV ~6~",  // +1.50V , command=CCOV~6~
                                          "+1.20V,+/- 0.050V,1.2,.05,CADC ~1~,CCOV ~7~",  // +1.20V , command=CCOV~7~
                                          "+5.0V,+/- 0.050V,5,.05,CADC ~1~,CCOV ~21~",  //+5.0V , command=CCOV~21~
                                          "+8.2V,+/- 0.70V,8.2,.7,CADC ~1~,CCOV ~8~",  //+8.2V Voltage limit Supply 1, command=CCOV~8~
                                          "-8.2V,+/- 0.70V,-8.2,.7,CADC ~1~,CCOV ~9~"  //-8.2V Voltage limit Supply 2, command=CCOV~9~
                                       };

         // Appended after the 15V table when the BRILAVEL4000Family flag is set.
         object[] lvSelfCheckItems60V = {   "+60V,+/- 3.0V,60,3.0,CADC ~1~,CCOV ~14~",  //+60V cable coil, command=CCOV~14~
                                          "-60V,+/- 3.0V,-60,3.0,CADC ~1~,CCOV ~15~"  //-60V cable coil, command=CCOV~15~
                                       };

         // A one-row addition appended for VersaSTATFamily devices.
         object[] lvSelfCheckItems2A = {   "0.0V AuxOut,+/- 5.5mV,0.0,.0055,CADC ~1~,CCOV ~22~"  //AuxOut Zero , command=CCOV~22~
                                       };

         object[] lvSelfCheckItems;

         // A SelfTest.txt in the current working directory replaces every built-in table. Lines
         // are trimmed, blank lines and lines starting with '/' are skipped, and text from the
         // first "//" on is dropped. Each remaining line must supply the six fields that the row
         // loop below indexes and parses.
         if (File.Exists("SelfTest.txt")) {
            List<string> strArray = new List<string>();
            StreamReader sr = File.OpenText("SelfTest.txt");
            String s;
            while ((s = sr.ReadLine()) != null) {
               s = s.Trim();
               if (s.Length >= 1) {
                  if (s[0] == '/') continue;   //starts with // is always a line comment
                  if (s.Contains("//")) {
                     s = s.Remove(s.IndexOf("//"));   // remove //comment data if present
                     s = s.Trim();
                  }
                  strArray.Add(s);
               }
            }
            
            sr.Close();
            lvSelfCheckItems = strArray.ToArray();

         } else {
            // Without the file, the table is chosen from the device flags in this order. The first
            // match wins, so a device with several flags gets the earliest branch.
            if (m_Dev.BRILAVEL4000Family) {
               lvSelfCheckItems = lvSelfCheckItems15V;
               // Array.Resize allocates a new array and copies the old rows into it, so the local
               // 15V table is not changed. The two 60V rows go after the 17 rows of the 15V table,
               // at indexes 17 and 18.
               Array.Resize(ref lvSelfCheckItems, lvSelfCheckItems.Length + lvSelfCheckItems60V.Length);
               Array.Copy(lvSelfCheckItems60V, 0, lvSelfCheckItems, lvSelfCheckItems.Length - lvSelfCheckItems60V.Length, lvSelfCheckItems60V.Length);

            }
            else if ((m_Dev.PMC2000 == true) || (m_Dev.PMC2000A == true) ||
                     (m_Dev.BRILAVEL3000 == true) || (m_Dev.BRILAVEL3000A == true) ||
                     (m_Dev.P3KADXCH2 == true)) {
               lvSelfCheckItems = lvSelfCheckItems36V;
            }
            else if (m_Dev.VersaSTATFamily && m_Dev.TwoAmp) {
               // Gives 18 rows: the 17 of the 15.6V table plus the AuxOut row at index 17.
               lvSelfCheckItems = lvSelfCheckItems156V;
               Array.Resize(ref lvSelfCheckItems, lvSelfCheckItems.Length + lvSelfCheckItems2A.Length);
               Array.Copy(lvSelfCheckItems2A, 0, lvSelfCheckItems, lvSelfCheckItems.Length - lvSelfCheckItems2A.Length, lvSelfCheckItems2A.Length);
            }
            else {
               lvSelfCheckItems = lvSelfCheckItems15V;
               //Add 2A range check only if VersaSTAT series
               if (m_Dev.VersaSTATFamily) {
                  Array.Resize(ref lvSelfCheckItems, lvSelfCheckItems.Length + lvSelfCheckItems2A.Length);
                  Array.Copy(lvSelfCheckItems2A, 0, lvSelfCheckItems, lvSelfCheckItems.Length - lvSelfCheckItems2A.Length, lvSelfCheckItems2A.Length);
               }
            }
         }
         lvCheck.Items.Clear();
         foreach (string strRange in lvSelfCheckItems) {
            string[] strItems = strRange.Split(',');
            ListViewItem lvTemp = lvCheck.Items.Add(strItems[0]);
            //Spec, Tolerance, cmd 1 cmd 2
            lvTemp.Tag = new TagData(System.Convert.ToDouble(strItems[2], MyCultureInfo),
               System.Convert.ToDouble(strItems[3], MyCultureInfo),
               strItems[4], strItems[5]);
            lvTemp.SubItems.Add(strItems[1]);
            lvTemp.SubItems.Add("");
            lvTemp.SubItems.Add("");
         }
      }

      /// <summary>
      /// Switches between the full designer height saved at load and the control-panel-only height
      /// (panel2 plus 40 pixels). Expanding uses the saved width; collapsing keeps the current
      /// width.
      /// </summary>
      private void btnMore_Click(object sender, System.EventArgs e) {
         if (bShowingDiagnostics == false) {
            bShowingDiagnostics = true;
            Size = new Size(OriginalFormSize.Width, OriginalFormSize.Height);
         }
         else {
            bShowingDiagnostics = false;
            Size = new Size(Size.Width, panel2.Size.Height + 40);
         }
      }

      /// <summary>
      /// Read-only bundle holding one check's expected value, tolerance and two command strings. It
      /// is stored in each list row's Tag.
      /// </summary>
      private class TagData {
         private double dSpec;
         private double dTolerance;
         private string strCommand1;
         private string strCommand2;

         public TagData(double dS, double dT, string strC1, string strC2) {
            dSpec = dS;
            dTolerance = dT;
            strCommand1 = strC1;
            strCommand2 = strC2;
         }

         public double Specification {
            get {
               return(dSpec);
            }
         }
         public double Tolerance {
            get {
               return(dTolerance);
            }
         }
         public string Command1 {
            get {
               return(strCommand1);
            }
         }
         public string Command2 {
            get {
               return(strCommand2);
            }
         }
      }

      /// <summary>
      /// Runs the checks synchronously on the UI thread, with the timer stopped and the control
      /// panel disabled for the duration. Application.DoEvents after each row lets the list and
      /// progress bar repaint. The closing lines restore the panel, restart the timer and enable
      /// Copy even when the device was missing or an acquisition was running.
      /// </summary>
      private void btnSelfCheck_Click(object sender, System.EventArgs e) {
         CultureInfo MyCultureInfo = new CultureInfo("en-US", false);
         SpecialFormatting sf = new SpecialFormatting(Application.CurrentCulture);

         if ((m_Dev != null) && (m_Dev.AcquisitionRunning == false)) {
            AddSelfCheckTests();	// Adds all tests items to listview control.
            btnCopy.Enabled = false;	// Disable this button till test is done.
            progressBar1.Visible = true;
            progressBar1.Value = 0;
            progressBar1.Minimum = 0;
            // Maximum equals the row count, so one PerformStep per row fills the bar exactly.
            progressBar1.Maximum = lvCheck.Items.Count;
            progressBar1.Step = 1;  //do a step of 1
            panel2.Enabled = false;
            timer1.Stop();
            foreach (ListViewItem lvTemp in lvCheck.Items) {
               lvTemp.SubItems[2].Text = "";
               lvTemp.SubItems[3].Text = "";
               lvTemp.BackColor = SystemColors.Window;
            }
            
            // For these five model flags, the check is preceded by FPGW ~67361~ and a blocking
            // 15-second wait. It is followed by FPGW ~1825~ once all rows are done.
            if ((m_Dev.PMC2000 == true) ||
                (m_Dev.BRILAVEL3000 == true) ||
                (m_Dev.PMC2000A == true) ||
                (m_Dev.P3KADXCH2 == true) ||
                (m_Dev.BRILAVEL3000A == true)) {
               if (m_Dev.SendIOCommand("FPGW ~67361~", true) == true) {
                  m_Dev.GetResponse();
               } 
               Thread.Sleep(15000); //15 second sleep
            }

            //Send CADC~1~ one time per test
            if (m_Dev.SendIOCommand("CADC ~1~", true) == true) {
               m_Dev.GetResponse();

               // CADC ~1~ is sent once before the loop, then each row's Command2; Command1 is not
               // sent per row. If CADC ~1~ fails to send, no rows are measured.
               foreach (ListViewItem lvTemp in lvCheck.Items) {
                  TagData td = (TagData)lvTemp.Tag;
                  // Any exception for a row, such as an unparseable reply, is swallowed and the
                  // loop moves on to the next row.
                  try {
                     //Send CCOVx~ command and wait. 
                     if (m_Dev.SendIOCommand(td.Command2, true) == true) {
                        //Measure and read back.
                        string strPipeRx = m_Dev.GetResponse();
                        // An empty reply leaves the row blank. Otherwise the reading, parsed with
                        // en-US, passes when it lies within Specification ± Tolerance, inclusive;
                        // spec 3.3 with tolerance .11 passes 3.19 to 3.41. A failing row is tinted
                        // MistyRose.
                        if (strPipeRx != "") {
                           double fValue = System.Convert.ToDouble(strPipeRx, MyCultureInfo);
                           lvTemp.SubItems[2].Text = sf.EngineeringNotation2(fValue, 3, false, "V");
                           if ((fValue <= (td.Specification + td.Tolerance)) &&
                              (fValue >= (td.Specification - td.Tolerance))) {
                              lvTemp.SubItems[3].Text = Languages.Strings.Passed;
                           }
                           else {
                              lvTemp.SubItems[3].Text = Languages.Strings.Failed;
                              lvTemp.BackColor = Color.MistyRose;
                           }
                        }
                     }
                  }
                  catch (System.Exception) {
                  }
                  lvTemp.EnsureVisible();
                  progressBar1.PerformStep();
                  Application.DoEvents();
               }
               //switch back to normal mode
               if ((m_Dev.PMC2000 == true) ||
                  (m_Dev.BRILAVEL3000 == true) ||
                  (m_Dev.PMC2000A == true) ||
                  (m_Dev.P3KADXCH2 == true) ||
                  (m_Dev.BRILAVEL3000A == true)) {
                  if (m_Dev.SendIOCommand("FPGW ~1825~", true) == true) {
                     m_Dev.GetResponse();
                  } 
               }
            }
         }
         progressBar1.Visible = false;
         panel2.Enabled = true;
         timer1.Start();
         btnCopy.Enabled = true;
      }

      /// <summary>
      /// Joins the report lines from CreateOutput, each already ending in CRLF, adds one more CRLF
      /// and places the text on the clipboard.
      /// </summary>
      private void btnCopy_Click(object sender, System.EventArgs e) {
         StringBuilder strCopyString = new StringBuilder(5000);
         string[] strFormattedOutput = CreateOutput();
         foreach(string strTemp in strFormattedOutput) {
            strCopyString.Append(strTemp);
         }

         strCopyString.Append("\r\n");
         Clipboard.SetDataObject(strCopyString.ToString());

      }

      /// <summary>
      /// Builds 11 header lines: a title with the current time, the software version, the model,
      /// the serial number and three firmware versions. One tab-separated line per list row
      /// follows, with the columns padded to 13, 9, 8 and 6 characters. With 17 rows the array has
      /// 28 entries; nOffset doubles as the next free index.
      /// </summary>
      private string[] CreateOutput() {
         int nOffset = 11;
         string[] strFormattedOutput = new string[lvCheck.Items.Count + nOffset];
         strFormattedOutput[0] = "Fenronia Applied Research\t\t\t\t " + DateTime.Now + "\r\n";
         strFormattedOutput[1]=" \r\n";
         strFormattedOutput[2] = Languages.Strings.Software + ":\r\n";
         strFormattedOutput[3] = "  " + Languages.Strings.VersaStudio + "\r\n";
         strFormattedOutput[4] = "  " + Languages.Strings.Version + " = " + Application.ProductVersion + "\r\n";
         strFormattedOutput[5] = Languages.Strings.InstrumentTested + ":\r\n";
         strFormattedOutput[6] = "  " + Languages.Strings.Model + " = " + m_Dev.Model + "\r\n";
         strFormattedOutput[7] = "  " + Languages.Strings.SerialNumber + " = " + m_Dev.SerialNumber + "\r\n";
         strFormattedOutput[8] = "  " + Languages.Strings.MicroprocessorFirmwareVersion + " = " + m_Dev.FirmwareAVersion + "," + m_Dev.FirmwareBVersion + "," + m_Dev.FirmwareCVersion + "\r\n";
         strFormattedOutput[9] = " \r\n";
         strFormattedOutput[10] = Languages.Strings.Specification + "\t\t" + Languages.Strings.Tolerance + "\t\t" + Languages.Strings.Measured + "\t\t" + Languages.Strings.Status + "\r\n";

         foreach (ListViewItem lvTemp in lvCheck.Items) {
            strFormattedOutput[nOffset] = (lvTemp.SubItems[0].Text).PadRight(13) + "\t\t" + (lvTemp.SubItems[1].Text).PadRight(9) + "\t\t" + (lvTemp.SubItems[2].Text).PadRight(8) + "\t\t" + (lvTemp.SubItems[3].Text).PadRight(6) + "\r\n";
            nOffset++;
         }

         return(strFormattedOutput);
      }

      /// <summary>
      /// Pauses polling while the confirmation is shown. On Yes, the firmware download runs and the
      /// window closes without restarting the timer; m_Dev must be set for this. On No, the timer
      /// returns to its earlier state.
      /// </summary>
      private void btnForceLoad_Click(object sender, System.EventArgs e) {
         bool bTimerWasEnabled = timer1.Enabled;
         timer1.Enabled = false;
         if (MessageBox.Show(this, "Warning!  Loading firmware into the instrument should only be done if completely necessary.  This process could take several minutes.  Do you still want to load the firmware?", "Firmware Load", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
            m_Dev.DownloadFirmware();
            Close();
         }
         else {
            timer1.Enabled = bTimerWasEnabled;
         }
      }

      /// <summary>
      /// Returns true to let a key through and false to swallow it. Only digits, '-', backspace and
      /// the culture's decimal separator pass, and backspace always does. A second separator or
      /// minus is refused unless the whole text is selected. An allowed minus is prefixed to the
      /// text, the caret moved toward the end, and the key swallowed, so "12" becomes "-12". With
      /// empty text the selection length equals the text length, 0, so the minus is typed normally.
      /// </summary>
      private bool IsTextBoxNumericKeyPressValid(object sender, System.Windows.Forms.KeyPressEventArgs e, bool bCanBeNegative) {
         string szValidSymbols = "0123456789-" + (char)(Keys.Back) + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

         if (szValidSymbols.IndexOf(e.KeyChar) > -1) {
            if (e.KeyChar == (char)(Keys.Back)) {   // backspace character, alway key it.
               return true;
            }
            if (e.KeyChar == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]) {   //decimal is an issue only if we have one already
               if (((TextBox)sender).Text.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) > -1) {  // if we have have a decimal already
                  if (((TextBox)sender).SelectionLength != ((TextBox)sender).Text.Length) {   //and we don't have a selection, stop entry
                     return false;
                  }
               }
               return true;
            }
            if (e.KeyChar == '-') {
               if (bCanBeNegative) {
                  if (((TextBox)sender).Text.IndexOf('-') > -1) {  // if we have have a - already
                     if (((TextBox)sender).SelectionLength != ((TextBox)sender).Text.Length) {   //and we don't have a selection, stop entry
                        return false;
                     }
                  }
                  if (((TextBox)sender).SelectionLength != ((TextBox)sender).Text.Length) {   //and we don't have a selection, add minus sign to beginning
                     ((TextBox)sender).Text = "-" + ((TextBox)sender).Text;
                     ((TextBox)sender).SelectionStart = 100;
                     return false;
                  }
                  else {
                     return true;
                  }
               }
               else {
                  return false;
               }
            }
            return true;
         }
         return false;
      }

      /// <summary>
      /// The DC box allows a minus sign for negative values. Setting Handled to true discards the
      /// key.
      /// </summary>
      private void tbAppliedDC_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if (IsTextBoxNumericKeyPressValid(sender, e, true)) {
            e.Handled = false;
         }
         else {
            e.Handled = true;
         }
      }

      /// <summary>
      /// The amplitude box refuses a minus sign.
      /// </summary>
      private void tbAmplitude_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if (IsTextBoxNumericKeyPressValid(sender, e, false)) {
            e.Handled = false;
         }
         else {
            e.Handled = true;
         }
      }

      /// <summary>
      /// The frequency box also refuses a minus sign.
      /// </summary>
      private void tbFrequency_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
         if (IsTextBoxNumericKeyPressValid(sender, e, false)) {
            e.Handled = false;
         }
         else {
            e.Handled = true;
         }
      }

      /// <summary>
      /// Passes the current device to the main window, which fetches its log file. In the code
      /// shown, the button is enabled only for the PMC200 flag, in DirectControl_Load.
      /// </summary>
      private void GetLogFileBtn_Click(object sender, System.EventArgs e) {
         MainWnd.GetDeviceLogFile(m_Dev);
      }

      /// <summary>
      /// Delegates to the main window; no device is needed for this action.
      /// </summary>
      private void GetSystemInfoBtn_Click(object sender, System.EventArgs e) {
         MainWnd.GetSystemInfo();
      }
   }
}
