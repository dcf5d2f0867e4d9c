namespace PowerSTAT
{
    partial class Device
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// The instrument diagnostics window: identity, USB ids, firmware versions, a command line
        /// with the list of replies (newest first), and the engineering groups. The Boot, App, FPGA
        /// and Self Test buttons stay disabled: the firmware image is loaded whole by Load All.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbOptions = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.lblUSBVID = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblUSBPID = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblUSBDID = new System.Windows.Forms.Label();
            this.VersionGB = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.VeraBldaTB = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.VerbBldbTB = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.VercBldcTB = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnLoadBoot = new System.Windows.Forms.Button();
            this.btnLoadApplication = new System.Windows.Forms.Button();
            this.btnLoadFPGA = new System.Windows.Forms.Button();
            this.btnLoadAll = new System.Windows.Forms.Button();
            this.btnAutoZero = new System.Windows.Forms.Button();
            this.btnSelfTest = new System.Windows.Forms.Button();
            this.btnPoll = new System.Windows.Forms.Button();
            this.btnInternal = new System.Windows.Forms.Button();
            this.btnExternal = new System.Windows.Forms.Button();
            this.btnCellOn = new System.Windows.Forms.Button();
            this.btnCellOff = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtCommand = new System.Windows.Forms.TextBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.lbResponse = new System.Windows.Forms.ListBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAgingTestPeakTemp = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtAgingTestMaxSpeed = new System.Windows.Forms.TextBox();
            this.btnResetAgingTestValues = new System.Windows.Forms.Button();
            this.SimulatorGB = new System.Windows.Forms.GroupBox();
            this.AddSimulatorBtn = new System.Windows.Forms.Button();
            this.LinuxSystemConsoleGB = new System.Windows.Forms.GroupBox();
            this.OpenLinuxSystemConsoleBtn = new System.Windows.Forms.Button();
            this.DownloadFileGB = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.DownloadFileFolderTypeCB = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.DownloadFileAbsolutePathTB = new System.Windows.Forms.TextBox();
            this.DownloadFileBtn = new System.Windows.Forms.Button();
            this.MiscGB = new System.Windows.Forms.GroupBox();
            this.EnableDataMeterChkBox = new System.Windows.Forms.CheckBox();
            this.timerTest = new System.Windows.Forms.Timer(this.components);
            this.timerTest2 = new System.Windows.Forms.Timer(this.components);
            this.timerTest3 = new System.Windows.Forms.Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.VersionGB.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SimulatorGB.SuspendLayout();
            this.LinuxSystemConsoleGB.SuspendLayout();
            this.DownloadFileGB.SuspendLayout();
            this.MiscGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.lblName);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lblManufacturer);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.lblSerialNumber);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.lbOptions);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(340, 128);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Instrument";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = PowerSTAT.Languages.Strings.Name + ":";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(110, 20);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(0, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Manufacturer:";
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.AutoSize = true;
            this.lblManufacturer.Location = new System.Drawing.Point(110, 40);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(0, 13);
            this.lblManufacturer.TabIndex = 0;
            this.lblManufacturer.Text = "";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 60);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(76, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = PowerSTAT.Languages.Strings.SerialNumber + ":";
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point(110, 60);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(0, 13);
            this.lblSerialNumber.TabIndex = 0;
            this.lblSerialNumber.Text = "";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 80);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(39, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = PowerSTAT.Languages.Strings.Model + ":";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(110, 80);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(0, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(46, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = PowerSTAT.Languages.Strings.Options + ":";
            // 
            // lbOptions
            // 
            this.lbOptions.Location = new System.Drawing.Point(110, 100);
            this.lbOptions.Name = "lbOptions";
            this.lbOptions.Size = new System.Drawing.Size(222, 24);
            this.lbOptions.TabIndex = 0;
            this.lbOptions.Text = "";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.lblUSBVID);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.lblUSBPID);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.lblUSBDID);
            this.groupBox2.Location = new System.Drawing.Point(8, 142);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(340, 84);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "USB";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 20);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(28, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "VID:";
            // 
            // lblUSBVID
            // 
            this.lblUSBVID.AutoSize = true;
            this.lblUSBVID.Location = new System.Drawing.Point(110, 20);
            this.lblUSBVID.Name = "lblUSBVID";
            this.lblUSBVID.Size = new System.Drawing.Size(0, 13);
            this.lblUSBVID.TabIndex = 0;
            this.lblUSBVID.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 40);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(28, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "PID:";
            // 
            // lblUSBPID
            // 
            this.lblUSBPID.AutoSize = true;
            this.lblUSBPID.Location = new System.Drawing.Point(110, 40);
            this.lblUSBPID.Name = "lblUSBPID";
            this.lblUSBPID.Size = new System.Drawing.Size(0, 13);
            this.lblUSBPID.TabIndex = 0;
            this.lblUSBPID.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 60);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "DID:";
            // 
            // lblUSBDID
            // 
            this.lblUSBDID.AutoSize = true;
            this.lblUSBDID.Location = new System.Drawing.Point(110, 60);
            this.lblUSBDID.Name = "lblUSBDID";
            this.lblUSBDID.Size = new System.Drawing.Size(0, 13);
            this.lblUSBDID.TabIndex = 0;
            this.lblUSBDID.Text = "";
            // 
            // VersionGB
            // 
            this.VersionGB.Controls.Add(this.label14);
            this.VersionGB.Controls.Add(this.VeraBldaTB);
            this.VersionGB.Controls.Add(this.label15);
            this.VersionGB.Controls.Add(this.VerbBldbTB);
            this.VersionGB.Controls.Add(this.label16);
            this.VersionGB.Controls.Add(this.VercBldcTB);
            this.VersionGB.Location = new System.Drawing.Point(8, 232);
            this.VersionGB.Name = "VersionGB";
            this.VersionGB.Size = new System.Drawing.Size(340, 96);
            this.VersionGB.TabIndex = 2;
            this.VersionGB.TabStop = false;
            this.VersionGB.Text = PowerSTAT.Languages.Strings.Version;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 23);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(17, 13);
            this.label14.TabIndex = 0;
            this.label14.Text = "A:";
            // 
            // VeraBldaTB
            // 
            this.VeraBldaTB.Location = new System.Drawing.Point(110, 20);
            this.VeraBldaTB.Name = "VeraBldaTB";
            this.VeraBldaTB.ReadOnly = true;
            this.VeraBldaTB.Size = new System.Drawing.Size(222, 20);
            this.VeraBldaTB.TabIndex = 0;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(10, 47);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(17, 13);
            this.label15.TabIndex = 0;
            this.label15.Text = "B:";
            // 
            // VerbBldbTB
            // 
            this.VerbBldbTB.Location = new System.Drawing.Point(110, 44);
            this.VerbBldbTB.Name = "VerbBldbTB";
            this.VerbBldbTB.ReadOnly = true;
            this.VerbBldbTB.Size = new System.Drawing.Size(222, 20);
            this.VerbBldbTB.TabIndex = 0;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(10, 71);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(17, 13);
            this.label16.TabIndex = 0;
            this.label16.Text = "C:";
            // 
            // VercBldcTB
            // 
            this.VercBldcTB.Location = new System.Drawing.Point(110, 68);
            this.VercBldcTB.Name = "VercBldcTB";
            this.VercBldcTB.ReadOnly = true;
            this.VercBldcTB.Size = new System.Drawing.Size(222, 20);
            this.VercBldcTB.TabIndex = 0;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnReset);
            this.groupBox4.Controls.Add(this.btnLoadBoot);
            this.groupBox4.Controls.Add(this.btnLoadApplication);
            this.groupBox4.Controls.Add(this.btnLoadFPGA);
            this.groupBox4.Controls.Add(this.btnLoadAll);
            this.groupBox4.Controls.Add(this.btnAutoZero);
            this.groupBox4.Controls.Add(this.btnSelfTest);
            this.groupBox4.Controls.Add(this.btnPoll);
            this.groupBox4.Controls.Add(this.btnInternal);
            this.groupBox4.Controls.Add(this.btnExternal);
            this.groupBox4.Controls.Add(this.btnCellOn);
            this.groupBox4.Controls.Add(this.btnCellOff);
            this.groupBox4.Controls.Add(this.btnTest);
            this.groupBox4.Controls.Add(this.button1);
            this.groupBox4.Location = new System.Drawing.Point(8, 334);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(340, 150);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Controls";
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(10, 20);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(78, 24);
            this.btnReset.TabIndex = 0;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnLoadBoot
            // 
            this.btnLoadBoot.Enabled = false;
            this.btnLoadBoot.Location = new System.Drawing.Point(92, 20);
            this.btnLoadBoot.Name = "btnLoadBoot";
            this.btnLoadBoot.Size = new System.Drawing.Size(78, 24);
            this.btnLoadBoot.TabIndex = 1;
            this.btnLoadBoot.Text = "Load Boot";
            this.btnLoadBoot.UseVisualStyleBackColor = true;
            // 
            // btnLoadApplication
            // 
            this.btnLoadApplication.Enabled = false;
            this.btnLoadApplication.Location = new System.Drawing.Point(174, 20);
            this.btnLoadApplication.Name = "btnLoadApplication";
            this.btnLoadApplication.Size = new System.Drawing.Size(78, 24);
            this.btnLoadApplication.TabIndex = 2;
            this.btnLoadApplication.Text = "Load App";
            this.btnLoadApplication.UseVisualStyleBackColor = true;
            // 
            // btnLoadFPGA
            // 
            this.btnLoadFPGA.Enabled = false;
            this.btnLoadFPGA.Location = new System.Drawing.Point(256, 20);
            this.btnLoadFPGA.Name = "btnLoadFPGA";
            this.btnLoadFPGA.Size = new System.Drawing.Size(78, 24);
            this.btnLoadFPGA.TabIndex = 3;
            this.btnLoadFPGA.Text = "Load FPGA";
            this.btnLoadFPGA.UseVisualStyleBackColor = true;
            // 
            // btnLoadAll
            // 
            this.btnLoadAll.Location = new System.Drawing.Point(10, 50);
            this.btnLoadAll.Name = "btnLoadAll";
            this.btnLoadAll.Size = new System.Drawing.Size(78, 24);
            this.btnLoadAll.TabIndex = 4;
            this.btnLoadAll.Text = "Load All";
            this.btnLoadAll.UseVisualStyleBackColor = true;
            this.btnLoadAll.Click += new System.EventHandler(this.btnLoadAll_Click);
            // 
            // btnAutoZero
            // 
            this.btnAutoZero.Location = new System.Drawing.Point(92, 50);
            this.btnAutoZero.Name = "btnAutoZero";
            this.btnAutoZero.Size = new System.Drawing.Size(78, 24);
            this.btnAutoZero.TabIndex = 5;
            this.btnAutoZero.Text = "Auto Zero";
            this.btnAutoZero.UseVisualStyleBackColor = true;
            this.btnAutoZero.Click += new System.EventHandler(this.btnAutoZero_Click);
            // 
            // btnSelfTest
            // 
            this.btnSelfTest.Enabled = false;
            this.btnSelfTest.Location = new System.Drawing.Point(174, 50);
            this.btnSelfTest.Name = "btnSelfTest";
            this.btnSelfTest.Size = new System.Drawing.Size(78, 24);
            this.btnSelfTest.TabIndex = 6;
            this.btnSelfTest.Text = "Self Test";
            this.btnSelfTest.UseVisualStyleBackColor = true;
            // 
            // btnPoll
            // 
            this.btnPoll.Location = new System.Drawing.Point(256, 50);
            this.btnPoll.Name = "btnPoll";
            this.btnPoll.Size = new System.Drawing.Size(78, 24);
            this.btnPoll.TabIndex = 7;
            this.btnPoll.Text = "Poll";
            this.btnPoll.UseVisualStyleBackColor = true;
            this.btnPoll.Click += new System.EventHandler(this.btnPoll_Click);
            // 
            // btnInternal
            // 
            this.btnInternal.Location = new System.Drawing.Point(10, 80);
            this.btnInternal.Name = "btnInternal";
            this.btnInternal.Size = new System.Drawing.Size(78, 24);
            this.btnInternal.TabIndex = 8;
            this.btnInternal.Text = PowerSTAT.Languages.Strings.Internal;
            this.btnInternal.UseVisualStyleBackColor = true;
            this.btnInternal.Click += new System.EventHandler(this.btnInternal_Click);
            // 
            // btnExternal
            // 
            this.btnExternal.Location = new System.Drawing.Point(92, 80);
            this.btnExternal.Name = "btnExternal";
            this.btnExternal.Size = new System.Drawing.Size(78, 24);
            this.btnExternal.TabIndex = 9;
            this.btnExternal.Text = PowerSTAT.Languages.Strings.External;
            this.btnExternal.UseVisualStyleBackColor = true;
            this.btnExternal.Click += new System.EventHandler(this.btnExternal_Click);
            // 
            // btnCellOn
            // 
            this.btnCellOn.Location = new System.Drawing.Point(174, 80);
            this.btnCellOn.Name = "btnCellOn";
            this.btnCellOn.Size = new System.Drawing.Size(78, 24);
            this.btnCellOn.TabIndex = 10;
            this.btnCellOn.Text = "Cell On";
            this.btnCellOn.UseVisualStyleBackColor = true;
            this.btnCellOn.Click += new System.EventHandler(this.btnCellOn_Click);
            // 
            // btnCellOff
            // 
            this.btnCellOff.Location = new System.Drawing.Point(256, 80);
            this.btnCellOff.Name = "btnCellOff";
            this.btnCellOff.Size = new System.Drawing.Size(78, 24);
            this.btnCellOff.TabIndex = 11;
            this.btnCellOff.Text = PowerSTAT.Languages.Strings.CellOff;
            this.btnCellOff.UseVisualStyleBackColor = true;
            this.btnCellOff.Click += new System.EventHandler(this.btnCellOff_Click);
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(10, 110);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(78, 24);
            this.btnTest.TabIndex = 12;
            this.btnTest.Text = "Aging Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(92, 110);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(78, 24);
            this.button1.TabIndex = 13;
            this.button1.Text = "Get Log";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtCommand);
            this.groupBox3.Controls.Add(this.btnSend);
            this.groupBox3.Controls.Add(this.lbResponse);
            this.groupBox3.Controls.Add(this.btnClear);
            this.groupBox3.Location = new System.Drawing.Point(356, 8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(356, 250);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Command";
            // 
            // txtCommand
            // 
            this.txtCommand.Location = new System.Drawing.Point(10, 20);
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.Size = new System.Drawing.Size(250, 20);
            this.txtCommand.TabIndex = 0;
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(266, 18);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 23);
            this.btnSend.TabIndex = 1;
            this.btnSend.Text = "Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // lbResponse
            // 
            this.lbResponse.HorizontalScrollbar = true;
            this.lbResponse.Location = new System.Drawing.Point(10, 48);
            this.lbResponse.Name = "lbResponse";
            this.lbResponse.Size = new System.Drawing.Size(336, 160);
            this.lbResponse.TabIndex = 2;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(266, 214);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 23);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.txtAgingTestPeakTemp);
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Controls.Add(this.txtAgingTestMaxSpeed);
            this.groupBox5.Controls.Add(this.btnResetAgingTestValues);
            this.groupBox5.Location = new System.Drawing.Point(356, 264);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(356, 80);
            this.groupBox5.TabIndex = 5;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Aging Test";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Peak Temperature:";
            // 
            // txtAgingTestPeakTemp
            // 
            this.txtAgingTestPeakTemp.Location = new System.Drawing.Point(130, 20);
            this.txtAgingTestPeakTemp.Name = "txtAgingTestPeakTemp";
            this.txtAgingTestPeakTemp.ReadOnly = true;
            this.txtAgingTestPeakTemp.Size = new System.Drawing.Size(110, 20);
            this.txtAgingTestPeakTemp.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 49);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Max Fan Speed:";
            // 
            // txtAgingTestMaxSpeed
            // 
            this.txtAgingTestMaxSpeed.Location = new System.Drawing.Point(130, 46);
            this.txtAgingTestMaxSpeed.Name = "txtAgingTestMaxSpeed";
            this.txtAgingTestMaxSpeed.ReadOnly = true;
            this.txtAgingTestMaxSpeed.Size = new System.Drawing.Size(110, 20);
            this.txtAgingTestMaxSpeed.TabIndex = 0;
            // 
            // btnResetAgingTestValues
            // 
            this.btnResetAgingTestValues.Location = new System.Drawing.Point(266, 44);
            this.btnResetAgingTestValues.Name = "btnResetAgingTestValues";
            this.btnResetAgingTestValues.Size = new System.Drawing.Size(80, 23);
            this.btnResetAgingTestValues.TabIndex = 0;
            this.btnResetAgingTestValues.Text = "Reset";
            this.btnResetAgingTestValues.UseVisualStyleBackColor = true;
            this.btnResetAgingTestValues.Click += new System.EventHandler(this.btnResetAgingTestValues_Click);
            // 
            // SimulatorGB
            // 
            this.SimulatorGB.Controls.Add(this.AddSimulatorBtn);
            this.SimulatorGB.Location = new System.Drawing.Point(356, 350);
            this.SimulatorGB.Name = "SimulatorGB";
            this.SimulatorGB.Size = new System.Drawing.Size(174, 52);
            this.SimulatorGB.TabIndex = 6;
            this.SimulatorGB.TabStop = false;
            this.SimulatorGB.Text = "Simulator";
            // 
            // AddSimulatorBtn
            // 
            this.AddSimulatorBtn.Location = new System.Drawing.Point(10, 18);
            this.AddSimulatorBtn.Name = "AddSimulatorBtn";
            this.AddSimulatorBtn.Size = new System.Drawing.Size(154, 24);
            this.AddSimulatorBtn.TabIndex = 0;
            this.AddSimulatorBtn.Text = "Add Simulator";
            this.AddSimulatorBtn.UseVisualStyleBackColor = true;
            this.AddSimulatorBtn.Click += new System.EventHandler(this.AddSimulatorBtn_Click);
            // 
            // LinuxSystemConsoleGB
            // 
            this.LinuxSystemConsoleGB.Controls.Add(this.OpenLinuxSystemConsoleBtn);
            this.LinuxSystemConsoleGB.Location = new System.Drawing.Point(538, 350);
            this.LinuxSystemConsoleGB.Name = "LinuxSystemConsoleGB";
            this.LinuxSystemConsoleGB.Size = new System.Drawing.Size(174, 52);
            this.LinuxSystemConsoleGB.TabIndex = 7;
            this.LinuxSystemConsoleGB.TabStop = false;
            this.LinuxSystemConsoleGB.Text = "System Console";
            // 
            // OpenLinuxSystemConsoleBtn
            // 
            this.OpenLinuxSystemConsoleBtn.Location = new System.Drawing.Point(10, 18);
            this.OpenLinuxSystemConsoleBtn.Name = "OpenLinuxSystemConsoleBtn";
            this.OpenLinuxSystemConsoleBtn.Size = new System.Drawing.Size(154, 24);
            this.OpenLinuxSystemConsoleBtn.TabIndex = 0;
            this.OpenLinuxSystemConsoleBtn.Text = "Open...";
            this.OpenLinuxSystemConsoleBtn.UseVisualStyleBackColor = true;
            this.OpenLinuxSystemConsoleBtn.Click += new System.EventHandler(this.OpenLinuxSystemConsoleBtn_Click);
            // 
            // DownloadFileGB
            // 
            this.DownloadFileGB.Controls.Add(this.label9);
            this.DownloadFileGB.Controls.Add(this.DownloadFileFolderTypeCB);
            this.DownloadFileGB.Controls.Add(this.label13);
            this.DownloadFileGB.Controls.Add(this.DownloadFileAbsolutePathTB);
            this.DownloadFileGB.Controls.Add(this.DownloadFileBtn);
            this.DownloadFileGB.Location = new System.Drawing.Point(356, 408);
            this.DownloadFileGB.Name = "DownloadFileGB";
            this.DownloadFileGB.Size = new System.Drawing.Size(356, 80);
            this.DownloadFileGB.TabIndex = 8;
            this.DownloadFileGB.TabStop = false;
            this.DownloadFileGB.Text = "Download File";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 23);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(39, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Folder:";
            // 
            // DownloadFileFolderTypeCB
            // 
            this.DownloadFileFolderTypeCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DownloadFileFolderTypeCB.FormattingEnabled = true;
            this.DownloadFileFolderTypeCB.Items.AddRange(new object[] {
            "Log File",
            "Absolute Path"});
            this.DownloadFileFolderTypeCB.Location = new System.Drawing.Point(60, 20);
            this.DownloadFileFolderTypeCB.Name = "DownloadFileFolderTypeCB";
            this.DownloadFileFolderTypeCB.Size = new System.Drawing.Size(200, 21);
            this.DownloadFileFolderTypeCB.TabIndex = 0;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 51);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(32, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Path:";
            // 
            // DownloadFileAbsolutePathTB
            // 
            this.DownloadFileAbsolutePathTB.Location = new System.Drawing.Point(60, 48);
            this.DownloadFileAbsolutePathTB.Name = "DownloadFileAbsolutePathTB";
            this.DownloadFileAbsolutePathTB.Size = new System.Drawing.Size(200, 20);
            this.DownloadFileAbsolutePathTB.TabIndex = 1;
            // 
            // DownloadFileBtn
            // 
            this.DownloadFileBtn.Location = new System.Drawing.Point(266, 46);
            this.DownloadFileBtn.Name = "DownloadFileBtn";
            this.DownloadFileBtn.Size = new System.Drawing.Size(80, 23);
            this.DownloadFileBtn.TabIndex = 2;
            this.DownloadFileBtn.Text = "Download...";
            this.DownloadFileBtn.UseVisualStyleBackColor = true;
            this.DownloadFileBtn.Click += new System.EventHandler(this.DownloadFileBtn_Click);
            // 
            // MiscGB
            // 
            this.MiscGB.Controls.Add(this.EnableDataMeterChkBox);
            this.MiscGB.Location = new System.Drawing.Point(8, 490);
            this.MiscGB.Name = "MiscGB";
            this.MiscGB.Size = new System.Drawing.Size(704, 44);
            this.MiscGB.TabIndex = 9;
            this.MiscGB.TabStop = false;
            this.MiscGB.Text = "Misc";
            // 
            // EnableDataMeterChkBox
            // 
            this.EnableDataMeterChkBox.AutoSize = true;
            this.EnableDataMeterChkBox.Location = new System.Drawing.Point(10, 18);
            this.EnableDataMeterChkBox.Name = "EnableDataMeterChkBox";
            this.EnableDataMeterChkBox.Size = new System.Drawing.Size(155, 17);
            this.EnableDataMeterChkBox.TabIndex = 0;
            this.EnableDataMeterChkBox.Text = "Show data transfer rate";
            this.EnableDataMeterChkBox.UseVisualStyleBackColor = true;
            // 
            // timerTest
            // 
            this.timerTest.Interval = 1000;
            this.timerTest.Tick += new System.EventHandler(this.timerTest_Tick);
            // 
            // Device
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(720, 542);
            this.Controls.Add(this.MiscGB);
            this.Controls.Add(this.DownloadFileGB);
            this.Controls.Add(this.LinuxSystemConsoleGB);
            this.Controls.Add(this.SimulatorGB);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.VersionGB);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Device";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Instrument";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Device_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.VersionGB.ResumeLayout(false);
            this.VersionGB.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.SimulatorGB.ResumeLayout(false);
            this.SimulatorGB.PerformLayout();
            this.LinuxSystemConsoleGB.ResumeLayout(false);
            this.LinuxSystemConsoleGB.PerformLayout();
            this.DownloadFileGB.ResumeLayout(false);
            this.DownloadFileGB.PerformLayout();
            this.MiscGB.ResumeLayout(false);
            this.MiscGB.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
