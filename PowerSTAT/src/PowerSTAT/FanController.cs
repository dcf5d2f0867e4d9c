/*
 * Shows live readings from a HID fan controller and stops the experiment when the device reports
 * overheating or a lasting fault. The constructor opens the device handle and builds a worker
 * thread. Load starts that thread only when connected, and FormClosing calls CloseCommunication to
 * stop it and close the handle. DoWork reads a report, sleeping 500 ms between reads, and passes
 * it to ProcessInput. ProcessInput decodes a single-channel or dual-channel layout, updates
 * session peaks, pushes text through UpdateUI and may raise StopExperimentEvent. The Begin button
 * resets the peaks and End copies them into the Aging Test boxes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WinUsbInterface;

namespace PowerSTAT
{
    public class FanController : Form
    {
        /// <summary>
        /// Lets CloseForm queue itself onto the UI thread when called from another thread.
        /// </summary>
        delegate void CloseFormDelegate();

        public delegate void StopExperiment();

        /// <summary>
        /// Raised from ProcessInput, which runs on the worker thread, so handlers run off the UI
        /// thread and must marshal any control access themselves.
        /// </summary>
        public event StopExperiment StopExperimentEvent;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFan1Speed;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtThem1Temp;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtThermalStatus;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtPeakFanSpeed;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtPeakTemperature;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnEndSession;
        private System.Windows.Forms.Button btnBeginSession;
        private System.Windows.Forms.TextBox txtFan2Speed;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtThem2Temp;
        private System.Windows.Forms.Label label7;

        /// <summary>
        /// If GetDeviceHandle fails, IsConnected stays false, WorkerThread stays null and
        /// SerialNumber stays null, so Load starts nothing and the form shows empty boxes. The
        /// thread is only created here; FanController_Load starts it.
        /// </summary>
        public FanController(string strDevicePath)
        {
            InitializeComponent();

            DevicePath = strDevicePath;
            FanControllerDevice = new WinHidDevice();
            bool bConnected = FanControllerDevice.GetDeviceHandle(strDevicePath);       // Establish connection for thermal measurements
            if (bConnected == true)
            {
                SerialNumber = FanControllerDevice.SerialNumber;
                FanControllerDevice.InitializeDevice();
                IsConnected = true;
                WorkerThreadToBeStopped = false;
                // Used both as the sleep between polls and as the join timeout in
                // CloseCommunication.
                WorkInterval = 500;
                WorkerThread = new Thread(DoWork);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtFan2Speed = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtThem2Temp = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtFan1Speed = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtThermalStatus = new System.Windows.Forms.TextBox();
            this.txtThem1Temp = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnEndSession = new System.Windows.Forms.Button();
            this.btnBeginSession = new System.Windows.Forms.Button();
            this.txtPeakFanSpeed = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPeakTemperature = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtFan2Speed);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtThem2Temp);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtFan1Speed);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtThermalStatus);
            this.groupBox1.Controls.Add(this.txtThem1Temp);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(8, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(303, 210);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Thermal";
            // 
            // txtFan2Speed
            // 
            this.txtFan2Speed.Location = new System.Drawing.Point(111, 180);
            this.txtFan2Speed.Name = "txtFan2Speed";
            this.txtFan2Speed.ReadOnly = true;
            this.txtFan2Speed.Size = new System.Drawing.Size(184, 20);
            this.txtFan2Speed.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 183);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Fan 2 Speed:";
            // 
            // txtThem2Temp
            // 
            this.txtThem2Temp.Location = new System.Drawing.Point(111, 122);
            this.txtThem2Temp.Name = "txtThem2Temp";
            this.txtThem2Temp.ReadOnly = true;
            this.txtThem2Temp.Size = new System.Drawing.Size(184, 20);
            this.txtThem2Temp.TabIndex = 6;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 125);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(94, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "CH2 Temperature:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Status:";
            // 
            // txtFan1Speed
            // 
            this.txtFan1Speed.Location = new System.Drawing.Point(111, 151);
            this.txtFan1Speed.Name = "txtFan1Speed";
            this.txtFan1Speed.ReadOnly = true;
            this.txtFan1Speed.Size = new System.Drawing.Size(184, 20);
            this.txtFan1Speed.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 154);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Fan 1 Speed:";
            // 
            // txtThermalStatus
            // 
            this.txtThermalStatus.Location = new System.Drawing.Point(111, 14);
            this.txtThermalStatus.Multiline = true;
            this.txtThermalStatus.Name = "txtThermalStatus";
            this.txtThermalStatus.ReadOnly = true;
            this.txtThermalStatus.Size = new System.Drawing.Size(184, 71);
            this.txtThermalStatus.TabIndex = 1;
            // 
            // txtThem1Temp
            // 
            this.txtThem1Temp.Location = new System.Drawing.Point(111, 93);
            this.txtThem1Temp.Name = "txtThem1Temp";
            this.txtThem1Temp.ReadOnly = true;
            this.txtThem1Temp.Size = new System.Drawing.Size(184, 20);
            this.txtThem1Temp.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "CH1 Temperature:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnEndSession);
            this.groupBox2.Controls.Add(this.btnBeginSession);
            this.groupBox2.Controls.Add(this.txtPeakFanSpeed);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.txtPeakTemperature);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(8, 219);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(303, 81);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Aging Test";
            // 
            // btnEndSession
            // 
            this.btnEndSession.Location = new System.Drawing.Point(6, 51);
            this.btnEndSession.Name = "btnEndSession";
            this.btnEndSession.Size = new System.Drawing.Size(75, 27);
            this.btnEndSession.TabIndex = 2;
            this.btnEndSession.Text = "End";
            this.btnEndSession.UseVisualStyleBackColor = true;
            this.btnEndSession.Click += new System.EventHandler(this.btnEndSession_Click);
            // 
            // btnBeginSession
            // 
            this.btnBeginSession.Location = new System.Drawing.Point(6, 17);
            this.btnBeginSession.Name = "btnBeginSession";
            this.btnBeginSession.Size = new System.Drawing.Size(75, 27);
            this.btnBeginSession.TabIndex = 2;
            this.btnBeginSession.Text = "Begin";
            this.btnBeginSession.UseVisualStyleBackColor = true;
            this.btnBeginSession.Click += new System.EventHandler(this.btnBeginSession_Click);
            // 
            // txtPeakFanSpeed
            // 
            this.txtPeakFanSpeed.Location = new System.Drawing.Point(215, 52);
            this.txtPeakFanSpeed.Name = "txtPeakFanSpeed";
            this.txtPeakFanSpeed.ReadOnly = true;
            this.txtPeakFanSpeed.Size = new System.Drawing.Size(80, 20);
            this.txtPeakFanSpeed.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(111, 54);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Peak Fan Speed:";
            // 
            // txtPeakTemperature
            // 
            this.txtPeakTemperature.Location = new System.Drawing.Point(215, 19);
            this.txtPeakTemperature.Name = "txtPeakTemperature";
            this.txtPeakTemperature.ReadOnly = true;
            this.txtPeakTemperature.Size = new System.Drawing.Size(80, 20);
            this.txtPeakTemperature.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(111, 21);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(98, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Peak Temperature:";
            // 
            // FanController
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(318, 307);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.Name = "FanController";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FanController";
            this.TransparencyKey = System.Drawing.Color.Transparent;
            this.Load += new System.EventHandler(this.FanController_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FanController_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private WinHidDevice FanControllerDevice
        {
            get;
            set;
        }

        private bool IsConnected 
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts at 0 and only rises, so readings at or below zero never change it until
        /// ResetSessionValues.
        /// </summary>
        public float SessionPeakTemperature
        {
            get;
            private set;
        }

        /// <summary>
        /// In dual mode both fans feed this one value, so it holds the higher of the two fans'
        /// peaks.
        /// </summary>
        public uint SessionMaxFanSpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only when IsFaulty goes from false to true, so it marks the start of the current
        /// fault run, not the latest faulty report.
        /// </summary>
        private DateTime FirstFaultTimeStamp
        {
            get;
            set;
        }

        private bool IsFaulty 
        {
            get;
            set;
        }

        public string DevicePath 
        { 
            get; 
            set; }
        public string ParentInstanceId
        {
            get;
            set;
        }
        /// <summary>
        /// Read on every poll to pick the report layout. The default false selects the dual fan and
        /// thermistor layout.
        /// </summary>
        public bool SingleFanAndSingleThermistor
        {
            get;
            set;
        }

        private delegate void UpdateUIDelegate(string thermalStatus,
                                                string fan1Speed,
                                                string therm1Temp,
                                                string fan2Speed,
                                                string therm2Temp);

        private int WorkInterval
        {
            get;
            set;
        }

        private Thread WorkerThread
        {
            get;
            set;
        }

        /// <summary>
        /// Loop condition for DoWork. It is written by CloseCommunication on another thread.
        /// </summary>
        private bool WorkerThreadToBeStopped
        {
            get;
            set;
        }

        private void DoWork()
        {
            // Polls every WorkInterval until CloseCommunication sets the flag. Any exception
            // from reading or parsing skips that poll without notice.
            while (WorkerThreadToBeStopped == false)
            {
                try
                {
                    // Send query
                    if (IsConnected == true)
                    {
                        byte[] buffer = null;

                        buffer = FanControllerDevice.ReadInput();
                        ProcessInput(buffer);
                    }
                }
                catch (Exception)
                { }
                Thread.Sleep(WorkInterval);
            }
        }

        public void CloseCommunication()
        {
            // Set first so the loop exits after its current sleep instead of starting another
            // read.
            WorkerThreadToBeStopped = true;
            if (WorkerThread != null)
            {
                // Gives the loop up to one interval to see the flag and return. Abort then ends it
                // if it is still blocked in a read or sleep.
                WorkerThread.Join(WorkInterval);

                try
                {
                    WorkerThread.Abort();
                }
                catch (ThreadAbortException)
                {
                }
                WorkerThread = null;
            }

            // Runs even when the constructor failed to connect, because the device object is
            // always created.
            FanControllerDevice.CloseDeviceHandle();
        }
        #region GUI

        /// <summary>
        /// Decodes the fault byte as a bitmask: bits 0x01 to 0x04 are for channel 1 and bits 0x10
        /// to 0x40 are for channel 2, appended in bit order, each line ending in a newline. For
        /// example, 0x12 gives "CH1 Thermistor Open" then "Fan2 is Faulty". A code with only
        /// unmapped bits, such as 0x08, gives "Unknown fault".
        /// </summary>
        private string GetErroMessage(byte errCode)
        {
            string strMessage = "";

            if ((errCode & 0x01) == 0x01)
            {
                strMessage += "Fan1 is Faulty" + Environment.NewLine;
            }
            if ((errCode & 0x02) == 0x02)
            {
                strMessage += "CH1 Thermistor Open" + Environment.NewLine;
            }
            if ((errCode & 0x04) == 0x04)
            {
                strMessage += "CH1 Thermistor Closed" + Environment.NewLine;
            }

            if ((errCode & 0x10) == 0x10)
            {
                strMessage += "Fan2 is Faulty" + Environment.NewLine;
            }
            if ((errCode & 0x20) == 0x20)
            {
                strMessage += "CH2 Thermistor Open" + Environment.NewLine;
            }
            if ((errCode & 0x40) == 0x40)
            {
                strMessage += "CH2 Thermistor Closed" + Environment.NewLine;
            }

            if (strMessage == "")
            {
                strMessage = "Unknown fault";
            }

            return strMessage;
        }

        /// <summary>
        /// Byte 0 is not read and byte 1 is the fault code. The single layout holds a 4-byte fan
        /// speed at 2 and a float temperature at 6. The dual layout holds 2-byte fan speeds at 2
        /// and 8 and float temperatures at 4 and 10. BitConverter uses the machine's byte order.
        /// </summary>
        private void ProcessInput(byte[] buffer)
        {
            if (buffer != null)
            {
                uint fan1Speed;
                string thermStatus;
                float therm1Temp;

                uint fan2Speed;
                float therm2Temp;

                if (SingleFanAndSingleThermistor == true)
                {
                    fan1Speed = 0;
                    thermStatus = "OK";
                    therm1Temp = 0.0F;

                    if (buffer[1] != 0x00)      // Fault is indicated
                    {
                        thermStatus = GetErroMessage(buffer[1]);
                        if (IsFaulty == false)
                        {
                            IsFaulty = true;
                            FirstFaultTimeStamp = DateTime.Now;
                        }
                    }
                    else
                    {
                        // A clean report clears the fault run, so the next fault starts a new
                        // timestamp.
                        IsFaulty = false;
                    }
                    // The single layout uses a 32-bit speed, where the dual layout uses 16-bit
                    // speeds.
                    fan1Speed = BitConverter.ToUInt32(buffer, 2);
                    if (fan1Speed > SessionMaxFanSpeed)
                    {
                        SessionMaxFanSpeed = fan1Speed;
                    }

                    therm1Temp = BitConverter.ToSingle(buffer, 6);
                    if (therm1Temp > SessionPeakTemperature)
                    {
                        SessionPeakTemperature = therm1Temp;
                    }

                    UpdateUI(thermStatus, fan1Speed.ToString(), therm1Temp.ToString(),
                        "N/A", "N/A");

                    // Stops on a temperature above 80 on any poll. It also stops on a fault still
                    // present whose elapsed time's Seconds part has reached 10 since the run
                    // began.
                    if ( (therm1Temp > 80) || ((IsFaulty == true) && (DateTime.Now - FirstFaultTimeStamp).Seconds >= 10))
                    {
                        if (StopExperimentEvent != null)
                        {
                            StopExperimentEvent();
                            // Cleared only when a handler exists. The next faulty poll then starts
                            // a new timestamp, so a persisting fault refires about every 10
                            // seconds, while an overheat refires on every poll.
                            IsFaulty = false;
                        }
                    }
                }
                else
                {
                    thermStatus = "OK";

                    if (buffer[1] != 0x00)      // Fault is indicated
                    {
                        thermStatus = GetErroMessage(buffer[1]);
                        if (IsFaulty == false)
                        {
                            IsFaulty = true;
                            FirstFaultTimeStamp = DateTime.Now;
                        }
                    }
                    else
                    {
                        IsFaulty = false;
                    }
                    fan1Speed = BitConverter.ToUInt16(buffer, 2);
                    if (fan1Speed > SessionMaxFanSpeed)
                    {
                        SessionMaxFanSpeed = fan1Speed;
                    }

                    therm1Temp = BitConverter.ToSingle(buffer, 4);
                    if (therm1Temp > SessionPeakTemperature)
                    {
                        SessionPeakTemperature = therm1Temp;
                    }

                    // Dual-mode reads run up to byte 13, so the buffer must hold at least 14
                    // bytes. A shorter buffer throws, and the catch in DoWork then skips that
                    // poll silently.
                    fan2Speed = BitConverter.ToUInt16(buffer, 8);
                    if (fan2Speed > SessionMaxFanSpeed)
                    {
                        SessionMaxFanSpeed = fan2Speed;
                    }

                    therm2Temp = BitConverter.ToSingle(buffer, 10);
                    if (therm2Temp > SessionPeakTemperature)
                    {
                        SessionPeakTemperature = therm2Temp;
                    }

                    UpdateUI(thermStatus, fan1Speed.ToString(), therm1Temp.ToString(),
                        fan2Speed.ToString(), therm2Temp.ToString());

                    if ((therm1Temp > 80) || (therm2Temp > 80) ||
                        ((IsFaulty == true) && (DateTime.Now - FirstFaultTimeStamp).Seconds >= 10))
                    {
                        if (StopExperimentEvent != null)
                        {
                            StopExperimentEvent();
                            IsFaulty = false;
                        }
                    }
                }
            }
        }

        private void UpdateUI(string thermalStatus,
                                string fan1Speed, string therm1Temp,
                                string fan2Speed, string therm2Temp)
        {
            if (InvokeRequired == true)
            {
                // BeginInvoke queues the update and returns at once, so the worker thread does not
                // wait for the UI.
                BeginInvoke(new UpdateUIDelegate(UpdateUI),
                    new object[] {thermalStatus, fan1Speed, therm1Temp, fan2Speed, therm2Temp});
                return;
            }

            txtThermalStatus.Text = thermalStatus;
            txtFan1Speed.Text = fan1Speed;
            txtThem1Temp.Text = therm1Temp;
            txtFan2Speed.Text = fan2Speed;
            txtThem2Temp.Text = therm2Temp;
        }
        #endregion

        private void FanController_Load(object sender, EventArgs e)
        {
            if (IsConnected == true)
            {
                // WorkerThread exists only when connected, so this check also guards against a
                // null thread.
                WorkerThread.Start();
            }
        }

        private void FanController_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseCommunication();
        }

        /// <summary>
        /// Builds a 65-byte report with report ID 0 in byte 0 and the ASCII command from byte 1. A
        /// command over 64 characters makes Array.Copy throw. The reply is read only after a
        /// successful write. Byte 1 of the reply gives the text length and the text starts at byte
        /// 2; for example, the bytes 00 03 'A' 'B' 'C' give "ABC".
        /// </summary>
        private bool SendCommand(string strCommand, bool bNeedResponse, out string strResponse)
        {
            strResponse = null;

            bool cmdSuccess = false;

            if (IsConnected == true)
            {
                byte[] commandBuffer = new byte[65];
                byte[] theAsciiBytes = System.Text.Encoding.ASCII.GetBytes(strCommand);
                commandBuffer[0] = 0x00;
                Array.Copy(theAsciiBytes, 0, commandBuffer, 1, theAsciiBytes.Length);
                cmdSuccess = FanControllerDevice.WriteOutput(commandBuffer);    // Send command to Fan Controller
                if (cmdSuccess == true)
                {
                    if (bNeedResponse == true)
                    {
                        byte[] buffer = FanControllerDevice.ReadInput();             // Read response from Fan Controller

                        strResponse = System.Text.Encoding.ASCII.GetString(buffer, 2, buffer[1]);
                    }
                }
            }

        return cmdSuccess;
        }

        /// <summary>
        /// Same framing as the string overload, but it reads and returns the raw reply whether or
        /// not the write succeeded.
        /// </summary>
        private bool SendCommand(string strCommand, bool bNeedResponse, out byte[] responseBuffer)
        {
            responseBuffer = null;

            bool cmdSuccess = false;

            if (IsConnected == true)
            {
                byte[] commandBuffer = new byte[65];
                byte[] theAsciiBytes = System.Text.Encoding.ASCII.GetBytes(strCommand);
                commandBuffer[0] = 0x00;
                Array.Copy(theAsciiBytes, 0, commandBuffer, 1, theAsciiBytes.Length);
                cmdSuccess = FanControllerDevice.WriteOutput(commandBuffer);    // Send command to Fan Controller
                if (bNeedResponse == true)
                {
                    responseBuffer = FanControllerDevice.ReadInput();            // Read response from Fan Controller
                }
            }

            return cmdSuccess;
        }

        /// <summary>
        /// Also called by the Begin button. Polling keeps running, so peaks restart from the next
        /// report.
        /// </summary>
        public void ResetSessionValues()
        {
            SessionPeakTemperature = 0;
            SessionMaxFanSpeed = 0;
        }

        private void btnBeginSession_Click(object sender, EventArgs e)
        {
            ResetSessionValues();
        }

        private void btnEndSession_Click(object sender, EventArgs e)
        {
            // Shows a snapshot only. The peaks keep updating in the background, and the boxes
            // change only on the next click.
            txtPeakTemperature.Text = SessionPeakTemperature.ToString();
            txtPeakFanSpeed.Text = SessionMaxFanSpeed.ToString();
        }

        public void CloseForm()
        {
            if (InvokeRequired == true)
            {
                // Closing from another thread is queued onto the UI thread. Close then raises
                // FormClosing, which runs CloseCommunication.
                BeginInvoke(new CloseFormDelegate(CloseForm));
                return;
            }

            Close();
        }
    }
}
