/*
 * This partial Form class represents one channel of a USB-connected instrument. It keeps that
 * channel's connection, model flags, firmware strings and debug controls. The constructor chooses
 * among three set-ups: an offline "no instrument" device, a simulator or real WinUSB device opened
 * from the path, or the parent channel's device object reused for later channels of a multichannel
 * unit. It then reads per-serial options from the registry under HKCU and calls Initialize. All
 * traffic to the instrument is meant to be bracketed by LockDevice and UnlockDevice. These take
 * this channel's own mutex first, then the mutex shared by every channel of the same unit.
 */
using PowerSTAT.Languages;
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using VersaStatLimits;
using VoltammetryDataLib;
using WinUsbInterface;
using Microsoft.Win32;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Principal;
using System.Configuration.Install;
using Microsoft.CSharp;
using System.CodeDom;



namespace PowerSTAT {
    public partial class Device : Form {
        /// <summary>
        /// Used to place this window relative to the main form and, for real devices, to look up
        /// the booster named in the registry in its AllBoosters table.
        /// </summary>
        private frmMain m_MainForm;
        private int m_ExperimentStatusPercentDone;
        private int m_ExperimentStepNumberRealTime;
        private int m_ExperimentStepNumberDataTransfer;
        public int m_iDisplayMessagesCount;
        public ulong m_uiAcquisitionDelayCounter;
        private WaitMessageEx wme;
        private Thread threadDataTransfer;        
        public DelegateUpdateProgressBar m_DelegateUpdateProgressBar;
        private Thread threadCalibrate;
        public DelegateCalibrateProgressBar m_DelegateCalibrateProgressBar;
        /// <summary>
        /// m_strSerialNumber also starts as "0", so IsNoInstrumentDevice reports true until a real
        /// serial number is read from the USB device.
        /// </summary>
        private const string m_cNoInstrumentDeviceSerialNumber = "0";
        private VersaStatLimits.Limits m_Limits;
        private Random RandomNumbers = new Random();
        public BoosterInfo DefinedBoosterInfo { get; private set; }
        private ArrayList alData = new ArrayList(10000);

        private Experiment m_Experiment;
        private VersaSTATData m_vsData;

        public WinUsbInterface.WinUsbDeviceAbstract VersaSTATDevice;

        private LinuxSystemConsoleForm LinuxSystemConsole;
        private bool bUserSelected;
        /// <summary>
        /// Set by the constructor from the per-serial UsbCompatibilityMode registry value: 100 ms
        /// when that value is true, otherwise 20 ms.
        /// </summary>
        private int iUSBSleepAmountInMS = 20;

        private string m_strResponse = "";
        private string m_strModel = "";
        /// <summary>
        /// For units reporting more than one channel this gets a "-CHn" suffix, e.g. "1234" becomes
        /// "1234-CH2". Because the registry options key is built from the suffixed value, each
        /// channel keeps its own options.
        /// </summary>
        private string m_strSerialNumber = "0";

        private string m_strLCISerialNumber = "";

        private string m_strDevicePath = "";
        private bool m_bDeviceOpen;
        private bool m_bWaitingForAcqToStop;
        private bool m_bHardwareAttached;
        private bool m_bAcquisitionRunning;
        private bool m_bOverlayWindowState;
        private bool m_bStripChartWindowState;
        private bool m_bDataViewWindowState;
        private int m_iOverloadState;
        private bool m_bShowOverload;
        private bool m_bRequestSaveState;
        private uint m_uiCapabilities;
        private uint m_uiCalibration;

        private string m_strDLLVer = "";
        private string m_strFirmwareAVer = "";
        private string m_strFirmwareBVer = "";
        private string m_strFirmwareCVer = "";

        private string m_strFirmwareABld = "";
        private string m_strFirmwareBBld = "";
        private string m_strFirmwareCBld = "";

        private bool m_bIs2A;
        private bool m_bIsFloating;
        private bool m_bIsLCIPresent;

        private string m_strVMCChannel = "1";
        private bool m_bPositiveCurrentPolarity = true;

        private string m_LastRequestedStatus = "";
        private string m_LastRequestedExperimentStatus = "";
        private string m_strOverloadMessage = "";
        /// <summary>
        /// A Mutex has thread affinity, so UnlockDevice must run on the same thread that called
        /// LockDevice, or ReleaseMutex throws.
        /// </summary>
        private Mutex mutexDeviceComm = new System.Threading.Mutex();
        private DateTime CloseDeviceDateTime = DateTime.MinValue;

        public void LockDevice()
        {
            
            // -1 equals Timeout.Infinite, so the wait only ends once the mutex is owned and the
            // bool result can be ignored.
            LockDevice(-1);//wait forever
        }

        public bool LockDevice(int WaitTimeoutMilliseconds)
        {
            // On timeout this returns false before touching the shared mutex, so nothing is left
            // held. On success the shared mutex is awaited with no timeout, so
            // WaitTimeoutMilliseconds only limits the first wait.
            if (!mutexDeviceComm.WaitOne(WaitTimeoutMilliseconds))
                return false;
            if (m_MultiChannelCommsMutex != null)
                m_MultiChannelCommsMutex.WaitOne();
            return true;
        }

        public void UnlockDevice()
        {
            // Releases in the reverse order of LockDevice: the shared channel mutex first, then
            // this device's own mutex.
            if (m_MultiChannelCommsMutex != null)
                m_MultiChannelCommsMutex.ReleaseMutex();
            mutexDeviceComm.ReleaseMutex();
        }

        /// <summary>
        /// Created by channel 1 only when the unit reports more than one channel. Later channels
        /// copy the parent's reference, so all channels of one unit contend for the same object. It
        /// stays null for single-channel and no-instrument devices, and then LockDevice takes only
        /// the per-device mutex.
        /// </summary>
        public Mutex m_MultiChannelCommsMutex;

        private Button btnClear;
        private Button btnLoadBoot;
        private Button btnLoadApplication;
        private Button btnReset;
        private bool m_bIsVersaSTAT3;
        private bool m_bIsVersaSTAT3F;
        private bool m_bIsVersaSTAT4;
        private bool m_bIsPMC200;
        private bool m_bIsPMC500;
        private bool m_bIsPMC500LO;
        private bool m_bIsPMC500HI;
        private bool m_bIsPMC1000;
        private bool m_bIsPMC2000;
        private bool m_bIsPMC2000A;
        private bool m_bIsBRILAVEL3000;
        private bool m_bIsBRILAVEL3000A;
        private bool m_bIsP3KADXCH1;
        private bool m_bIsP3KADXCH2;
        private bool m_bIsBRILAVEL4000;
        private bool m_bIsBRILAVEL4000Plus;
        private bool m_bIsBRILAVEL4000A;
        private bool m_bInFaradayCage = false;

        private Button btnLoadFPGA;
        private Button btnAutoZero;
        private Button btnSelfTest;
        private GroupBox groupBox4;
        private Button btnInternal;
        private Button btnExternal;
        private Button btnPoll;
        private Button btnCellOn;
        private Button btnCellOff;
        private Label lbOptions;
        private Label label5;
        private Button btnLoadAll;
        private Button btnTest;
        private System.Windows.Forms.Timer timerTest;
        private System.Windows.Forms.Timer timerTest2;
        private System.Windows.Forms.Timer timerTest3;
        private bool IsAgingTestInProgress { get; set; }
        private bool IsEISEqualizationON { get; set; }
        private Button button1;
        private GroupBox groupBox5;
        private Button btnResetAgingTestValues;
        private Label label2;
        private TextBox txtAgingTestPeakTemp;
        private TextBox txtAgingTestMaxSpeed;
        private Label label7;
        public bool IsHardwareSyncStartSupported { get; set; }
        public bool ResetFloatMode { get; set; }

        public bool SynchStopInProgress { get; set; }

        private uint m_uiChannelNumber = 1;

        public uint ChannelNumber { get { return m_uiChannelNumber; } }
        /// <summary>
        /// Falls back to 1 when the device is not open, so callers always get at least one channel.
        /// </summary>
        public uint NumberOfChannels { get { if (IsOpen()) return VersaSTATDevice.NumberOfChannels; else return 1; } } 




        private GroupBox SimulatorGB;
        private GroupBox DownloadFileGB;
        private Button AddSimulatorBtn;
        private Button DownloadFileBtn;
        private GroupBox LinuxSystemConsoleGB;
        private Button OpenLinuxSystemConsoleBtn;
        private ComboBox DownloadFileFolderTypeCB;
        private Label label9;
        private Label label13;
        private TextBox DownloadFileAbsolutePathTB;
        private GroupBox VersionGB;
        private Label label16;
        private Label label15;
        private Label label14;
        private TextBox VercBldcTB;
        private TextBox VerbBldbTB;
        private TextBox VeraBldaTB;
        private GroupBox MiscGB;
        private CheckBox EnableDataMeterChkBox;
        private Stopwatch ExperimentStopwatch;
        private int ExperimentStopwatchNumBytesTransferred=0;
        private FanController _fanController;
        public FanController FanController
        {
            get
            {
                return _fanController;
            }
            // Unsubscribing the previous controller before storing the new one means a replaced
            // controller can no longer stop this device's experiments. Reassigning the same
            // controller still leaves exactly one subscription.
            set
            {               
                // Unregister previous stop experiment event.
                if (_fanController != null)
                {
                    _fanController.StopExperimentEvent -= OnStopExperiment;
                }

                _fanController = value;

                // Register stop experiment event so, that, whenever event is generated, status function can stop the experiment safetly.
                if (_fanController != null)
                    _fanController.StopExperimentEvent += OnStopExperiment;
            }
        }

        public void DelegateWriteIntoLBResponseMethod(string Str)
        {
            // Inserting at index 0 keeps the newest response at the top of the list.
            lbResponse.Items.Insert(0,Str);
        }

        public DelegateWriteIntoLBResponse m_DelegateWriteIntoLBResponse;

        public bool IsNoInstrumentDevice
        {
            get
            {
                // Compares against the fixed "0" serial that the no-instrument branch of the
                // constructor assigns.
                if (m_strSerialNumber == m_cNoInstrumentDeviceSerialNumber)
                    return true;
                return false;
            }
        }

        # region Windows Form Designer generated code

        /// <summary>
        /// A strDevicePath equal to Strings.NoInstrument builds an offline device, and a path
        /// containing "Simulator" builds a simulator. A non-null MultiChannelParentDevice means
        /// this is channel 2 or later and shares the parent's USB object. Only channel 1 asks the
        /// instrument how many channels it has, so channel 1 must be constructed before its sibling
        /// channels.
        /// </summary>
        public Device(string strDevicePath, frmMain MainForm, uint uiChannelNumber, Device MultiChannelParentDevice)
        {
            
            // This call is required by the Win Form Designer.
            InitializeComponent();

            // Add any constructor code after InitializeComponent call.
            m_MainForm = MainForm;

            if (m_MainForm != null)
                Location = new Point(m_MainForm.Left + 400, m_MainForm.Top + 200);

            // Get the version register settings
            RegistryKey rkVersInfo = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
            // A missing value defaults to false. Convert.ToBoolean then turns the stored registry
            // value into the polarity flag.
            m_bPositiveCurrentPolarity = System.Convert.ToBoolean(rkVersInfo.GetValue("PositiveCurrentPolarity", false));
            rkVersInfo.Close();                        

            // In this branch no handle is opened, m_bDeviceOpen stays false and Initialize is not
            // called. The event subscriptions and console set-up at the end of the constructor
            // still run.
            if (strDevicePath == Strings.NoInstrument)
            {
                VersaSTATDevice = new WinUsbInterface.WinUsbDevice();
                m_vsData = new VersaSTATData(this);
                m_Limits = new VersaSTAT4Limits();
                m_strModel = Strings.NoInstrument;
                m_strSerialNumber = m_cNoInstrumentDeviceSerialNumber;
                m_uiCapabilities = 0;
                m_uiCalibration = 0;
                m_bHardwareAttached = false;
            }
            else
            {
                m_strDevicePath = strDevicePath;

                if (MultiChannelParentDevice == null)
                {
                    
                    if (strDevicePath.Contains("Simulator"))
                        VersaSTATDevice = new WinUsbInterface.WinUsbDeviceSimulator();
                    else
                        VersaSTATDevice = new WinUsbInterface.WinUsbDevice();

                    // InitializeDevice runs only when a handle was obtained. m_bDeviceOpen is
                    // nevertheless set below in either case.
                    bool IsDeviceOpen = VersaSTATDevice.GetDeviceHandle(strDevicePath);
                    if (IsDeviceOpen)
                        VersaSTATDevice.InitializeDevice();
                }
                else
                {                    
                    // Reuses the parent's USB device object and shared comms mutex, so commands
                    // for all channels go through one connection serialized by that mutex.
                    VersaSTATDevice = MultiChannelParentDevice.VersaSTATDevice;
                    m_MultiChannelCommsMutex = MultiChannelParentDevice.m_MultiChannelCommsMutex;
                }//~else multichannel parent

                m_bDeviceOpen = true;
                
                // The chained assignment stores the device's serial in the field and shows it in
                // the label at the same time.
                lblSerialNumber.Text = m_strSerialNumber = VersaSTATDevice.SerialNumber;
                // Get the number of channels
                if (uiChannelNumber == 1)
                {
                    // A reply of "Invalid Command" leaves NumberOfChannels as it was. Any other
                    // reply is parsed as an unsigned integer. With more than one channel, channel
                    // 1 itself becomes "serial-CH1" and creates the mutex that later channels copy
                    // from it.
                    if (SendIOCommand("GETNUMBEROFCHANNELS", true))
                    {
                        string strChannelNumber = GetResponse();
                        if (strChannelNumber != "Invalid Command")
                        {
                            VersaSTATDevice.NumberOfChannels = System.Convert.ToUInt32(strChannelNumber);
                            if (VersaSTATDevice.NumberOfChannels > 1)
                            {
                                // Append the channel to the serial number
                                m_strSerialNumber = m_strSerialNumber + "-CH" + uiChannelNumber.ToString();
                                m_MultiChannelCommsMutex = new Mutex();
                            }                            
                        }
                    }
                    else
                    {
                        // If the channel-count query cannot be sent, the device is closed and
                        // construction stops here. Registry options, Initialize, the event
                        // subscriptions, LinuxSystemConsole and m_DelegateWriteIntoLBResponse are
                        // then all left unset.
                        CloseDevice();
                        return;
                    }
                }//~channel1
                else //channel 2 (or more)
                {
                    // Channels above 1 do not query the count. They rely on channel 1 having
                    // already set NumberOfChannels on the shared device object.
                    m_uiChannelNumber = uiChannelNumber;
                    // Append the channel to the serial number
                    m_strSerialNumber = m_strSerialNumber + "-CH" + uiChannelNumber.ToString();
                }
                                                

                // retrieve device options from registry
                RegistryKey rkInstrumentOptionsInfo = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\InstrumentOptions\" + m_strSerialNumber);
                // Defaults to "None". DefinedBoosterInfo is assigned only when the name is a key
                // in the main form's AllBoosters, and otherwise stays null.
                string strBoosterName = rkInstrumentOptionsInfo.GetValue("BoosterName", "None").ToString();

                // If the VStat Test registry value is there disable the EIS equalization
                RegistryKey rkRegVStatTest;
                // If the VStatTest key exists, EISEqualization is written as false into this
                // channel's options key before being read below, so the override persists in the
                // registry. Any exception while checking is ignored.
                try
                {
                    rkRegVStatTest = Registry.CurrentUser.OpenSubKey(@"Software\PAR\VStatTest");

                    if (rkRegVStatTest != null)
                    {
                        rkRegVStatTest.Close();
                        rkInstrumentOptionsInfo.SetValue("EISEqualization", false);
                    }

                }
                catch(Exception )
                {
                    // don't bother with an exception here
                }
                                
                // Defaults to true when the value is absent.
                IsEISEqualizationON = System.Convert.ToBoolean(rkInstrumentOptionsInfo.GetValue("EISEqualization", true));

                if (System.Convert.ToBoolean(rkInstrumentOptionsInfo.GetValue("UsbCompatibilityMode", false)))
                    iUSBSleepAmountInMS = 100;
                else
                    iUSBSleepAmountInMS = 20;

                rkInstrumentOptionsInfo.Close();

                // The booster name comes from the registry per channel serial, so each channel of
                // a multichannel unit can have a different booster.
                if (m_MainForm.AllBoosters.ContainsKey(strBoosterName))
                    DefinedBoosterInfo = (BoosterInfo)m_MainForm.AllBoosters[strBoosterName];
                

                
                Initialize();
            }

            // These subscriptions are made for every device, including the no-instrument one.
            Options.ChangeEvent += new Options.ChangeEventHandler(this.OptionsChange);
            ActionUIPotentiostatic.ChangePotential += new ActionUIPotentiostatic.ChangePotentialHandler(this.ChangePotential);
            IsAgingTestInProgress = false;

            WaitingForExtAppExit = false;

            LinuxSystemConsole = new LinuxSystemConsoleForm(this);
            // Preselects the second entry of the download folder type list.
            DownloadFileFolderTypeCB.SelectedIndex = 1;

            m_DelegateWriteIntoLBResponse = new Device.DelegateWriteIntoLBResponse(DelegateWriteIntoLBResponseMethod);
        }

        

        public string ParentInstanceId { get; set; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // m_vsData is disposed whatever the value of disposing, while the designer components
            // are disposed only on an explicit Dispose call.
            if (m_vsData != null) {
                m_vsData.Dispose();  // Note: if Device objects need to be disposed then Dispose them but don't set m_vsData to Null here.
            }
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private GroupBox groupBox1;
        private Label label1;
        private Label label4;
        private Label label6;
        private Label label8;
        private Label label10;
        private GroupBox groupBox2;
        private Label label11;
        private Label label12;
        private Label lblUSBVID;
        private Label lblUSBPID;
        private Label lblUSBDID;
        private Label label3;
        private Label lblName;
        private Label lblSerialNumber;
        private Label lblManufacturer;
        private ListBox lbResponse;
        private Button btnSend;
        private TextBox txtCommand;
        private GroupBox groupBox3;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public delegate void LimitsChangedHandler(object source, EventArgs e);

        public event LimitsChangedHandler LimitsChanged;
    }
}
