/*
 * Builds a `Device` form for one instrument channel: it declares the form's controls and state,
 * the locking used around instrument communication, and a constructor that either sets up a
 * placeholder with no instrument or opens a real or simulated USB device. For a real device,
 * channel 1 opens its own handle and asks the instrument how many channels it has. Every other
 * channel reuses its parent's device object and shared comms mutex. Each channel then reads its
 * options from a registry key named after its serial number, which carries a channel suffix on
 * multi-channel instruments, and then calls `Initialize`. Callers bracket instrument traffic with
 * `LockDevice` and `UnlockDevice`, and `Dispose` releases the data object.
 */
using System;
using System.Resources;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.CompilerServices;
using VersaStatLimits;

namespace PowerSTAT
{
    public partial class Device : System.Windows.Forms.Form
    {
        #region constants

        /// <summary>
        /// Serial number that marks the placeholder device; `IsNoInstrumentDevice` compares
        /// `m_strSerialNumber` against it.
        /// </summary>
        private const string m_cNoInstrumentDeviceSerialNumber = "0";

        #endregion

        #region delegates and events and such

        /// <summary>
        /// Backing delegate for the `LimitsChanged` event.
        /// </summary>
        LimitsChangedHandler bc;

        /// <summary>
        /// The add and remove accessors are synchronized on the instance, so subscribers added or
        /// removed from different threads cannot lose each other's changes to `bc`.
        /// </summary>
        public event LimitsChangedHandler LimitsChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { bc += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { bc -= value; }
        }

        #endregion

        #region Member variables

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblUSBVID;
        private System.Windows.Forms.Label lblUSBPID;
        private System.Windows.Forms.Label lblUSBDID;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblManufacturer;
        private System.Windows.Forms.ListBox lbResponse;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.TextBox txtCommand;
        private System.Windows.Forms.GroupBox groupBox3;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnLoadBoot;
        private System.Windows.Forms.Button btnLoadApplication;
        private System.Windows.Forms.Button btnReset;

        private string m_strResponse = "";
        private string m_strModel = "";
        /// <summary>
        /// Starts at the no-instrument marker, so `IsNoInstrumentDevice` reports true until the
        /// constructor stores the serial number read from the device.
        /// </summary>
        private string m_strSerialNumber = m_cNoInstrumentDeviceSerialNumber;
        private string m_strLCISerialNumber = "";
        private string m_strDevicePath = "";
        private bool m_bDeviceOpen = false;
        private string m_strDLLVer = "";
        private string m_strFirmwareAVer = "";
        private string m_strFirmwareBVer = "";
        private string m_strFirmwareCVer = "";
        private string m_strFirmwareABld = "";
        private string m_strFirmwareBBld = "";
        private string m_strFirmwareCBld = "";
        private bool m_bWaitingForAcqToStop = false;

        private bool m_bIs2A = false;
        private bool m_bIsFloating = false;
        private bool m_bIsLCIPresent = false;
        private bool m_bIsVersaSTAT3 = false;
        private bool m_bIsVersaSTAT3F = false;
        private bool m_bIsVersaSTAT4 = false;
        private bool m_bIsPMC200 = false;
        private bool m_bIsPMC500 = false;
        private bool m_bIsPMC500LO = false;
        private bool m_bIsPMC500HI = false;
        private bool m_bIsPMC1000 = false;
        private bool m_bIsPMC2000 = false;
        private bool m_bIsPMC2000A = false;

        private bool m_bIsBRILAVEL3000 = false;
        private bool m_bIsBRILAVEL3000A = false;

        private bool m_bIsP3KADXCH1 = false;
        private bool m_bIsP3KADXCH2 = false;

        private bool m_bIsBRILAVEL4000 = false;
        private bool m_bIsBRILAVEL4000Plus = false;
        private bool m_bIsBRILAVEL4000A = false;


        private string m_strVMCChannel = "1";
        private bool m_bPositiveCurrentPolarity = true;

        private System.Windows.Forms.Button btnLoadFPGA;
        private System.Windows.Forms.Button btnAutoZero;
        private System.Windows.Forms.Button btnSelfTest;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnInternal;
        private System.Windows.Forms.Button btnExternal;
        private System.Windows.Forms.Button btnPoll;
        private System.Windows.Forms.Button btnCellOn;
        private System.Windows.Forms.Button btnCellOff;
        private System.Windows.Forms.Label lbOptions;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnLoadAll;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Timer timerTest;

        private System.Windows.Forms.Timer timerTest2;
        private System.Windows.Forms.Timer timerTest3;

        private VersaStatLimits.Limits m_Limits;
        public BoosterInfo DefinedBoosterInfo { get; private set; }

        private frmMain m_MainForm;
        private Experiment m_Experiment;
        private VersaSTATData m_vsData;

        private string m_LastRequestedStatus = "";
        private string m_LastRequestedExperimentStatus = "";
        private int m_ExperimentStatusPercentDone = 0;
        private int m_ExperimentStepNumberRealTime = -1;
        private int m_ExperimentStepNumberDataTransfer = -1;

        public int m_iDisplayMessagesCount = 0;

        private uint m_uiCapabilities = 0;
        private bool bUserSelected = false;

        public WinUsbInterface.WinUsbDeviceAbstract VersaSTATDevice;
        private bool m_bHardwareAttached = false;
        private bool m_bAcquisitionRunning = false;
        private WaitMessageEx wme;
        private bool m_bOverlayWindowState = false;
        private bool m_bStripChartWindowState = false;
        private bool m_bDataViewWindowState = false;
        private int m_iOverloadState = 0;
        private bool m_bShowOverload = false;
        private bool m_bRequestSaveState = false;
        private string m_strOverloadMessage = "";

        private System.Threading.Thread threadDataTransfer;

        public delegate void DelegateUpdateProgressBar(int iPercentage);
        public DelegateUpdateProgressBar m_DelegateUpdateProgressBar;

        private System.Threading.Thread threadCalibrate;

        public delegate void DelegateCalibrateProgressBar(int iPercentage);
        public DelegateCalibrateProgressBar m_DelegateCalibrateProgressBar;

        private uint m_uiCalibration = 0;

        private Random RandomNumbers = new Random();

        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Per-form mutex that `LockDevice` takes first; a `Mutex` is owned by the thread that
        /// acquired it, so the matching `UnlockDevice` must run on that same thread.
        /// </summary>
        private System.Threading.Mutex mutexDeviceComm = new System.Threading.Mutex();
        private GroupBox groupBox5;
        private Button btnResetAgingTestValues;
        private Label label2;
        private TextBox txtAgingTestPeakTemp;
        private TextBox txtAgingTestMaxSpeed;
        private Label label7;
        /// <summary>
        /// Mutex shared by all channel forms of one multi-channel instrument, because they talk
        /// through one USB object. Channel 1 creates it when the instrument reports more than one
        /// channel. The other channels copy it from their parent in the constructor, and it stays
        /// null for a single-channel device.
        /// </summary>
        public System.Threading.Mutex m_MultiChannelCommsMutex = null;

        private GroupBox SimulatorGB;
        private Button AddSimulatorBtn;
        private GroupBox DownloadFileGB;
        private Button DownloadFileBtn;
        private GroupBox LinuxSystemConsoleGB;
        private Button OpenLinuxSystemConsoleBtn;
        private ComboBox DownloadFileFolderTypeCB;
        private Label label9;
        private Label label13;
        private TextBox DownloadFileAbsolutePathTB;
        private GroupBox VersionGB;

        LinuxSystemConsoleForm LinuxSystemConsole;
        private Label label16;
        private Label label15;
        private Label label14;
        private TextBox VercBldcTB;
        private TextBox VerbBldbTB;
        private TextBox VeraBldaTB;
        private GroupBox MiscGB;
        private CheckBox EnableDataMeterChkBox;
        private System.Diagnostics.Stopwatch ExperimentStopwatch;
        private int ExperimentStopwatchNumBytesTransferred = 0;

        private FanController _fanController;
        /// <summary>
        /// Setting a new controller first detaches `OnStopExperiment` from the previous one, so a
        /// replaced controller no longer stops this form's experiments.
        /// </summary>
        public FanController FanController
        {
            get
            {
                return _fanController;
            }
            set
            {
                if (_fanController != null)
                {
                    _fanController.StopExperimentEvent -= new FanController.StopExperiment(OnStopExperiment);
                }

                _fanController = value;

                _fanController.StopExperimentEvent += new FanController.StopExperiment(OnStopExperiment);
            }
        }

        public string ParentInstanceId { get; set; }

        private bool IsAgingTestInProgress { get; set; }

        public bool IsHardwareSyncStartSupported { get; set; }

        public bool ResetFloatMode { get; set; }

        #endregion

        #region methods and stuff

        private bool m_bInFaradayCage = false;
        private bool IsEISEqualizationON { get; set; }

        /// <summary>
        /// Waits with no timeout (-1) for exclusive access to the instrument.
        /// </summary>
        public void LockDevice()
        {
            LockDevice(-1);
        }

        /// <summary>
        /// Takes the per-form mutex and then, if present, the shared multi-channel one; returns
        /// false only when the per-form wait times out. The shared wait has no timeout, so the call
        /// can block longer than `WaitTimeoutMilliseconds`. Each true return must be matched by one
        /// `UnlockDevice`.
        /// </summary>
        public bool LockDevice(int WaitTimeoutMilliseconds)
        {
            if (!mutexDeviceComm.WaitOne(WaitTimeoutMilliseconds))
            {
                return false;
            }

            if (m_MultiChannelCommsMutex != null)
            {
                m_MultiChannelCommsMutex.WaitOne();
            }

            return true;
        }

        /// <summary>
        /// Releases in the reverse order of `LockDevice`; calling it from a thread that does not
        /// hold the mutexes makes `ReleaseMutex` throw.
        /// </summary>
        public void UnlockDevice()
        {
            if (m_MultiChannelCommsMutex != null)
            {
                m_MultiChannelCommsMutex.ReleaseMutex();
            }

            mutexDeviceComm.ReleaseMutex();
        }


        public bool SynchStopInProgress { get; set; }

        /// <summary>
        /// One-based channel index; it stays 1 unless the constructor is given another channel
        /// number.
        /// </summary>
        public uint ChannelNumber
        {
            get
            {
                return m_uiChannelNumber;
            }
        }

        private uint m_uiChannelNumber = 1;

        /// <summary>
        /// Falls back to 1 whenever the device is not open, so callers always get at least one
        /// channel.
        /// </summary>
        public uint NumberOfChannels
        {
            get
            {
                if (IsOpen())
                {
                    return VersaSTATDevice.NumberOfChannels;
                }
                return 1;
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Delay used between USB operations: 20 ms by default, or 100 ms when the per-instrument
        /// `UsbCompatibilityMode` option is set.
        /// </summary>
        private int iUSBSleepAmountInMS = 20;

        DateTime CloseDeviceDateTime = DateTime.MinValue;

        System.Collections.ArrayList alData = new System.Collections.ArrayList(10000);
        #endregion

        #region "Versa Specific Stuff"

        /// <summary>
        /// Inserts at index 0 so the newest response appears at the top; it touches a control, so
        /// it must run on the form's UI thread.
        /// </summary>
        public void DelegateWriteIntoLBResponseMethod(string Str)
        {
            lbResponse.Items.Insert(0, Str);
        }

        public DelegateWriteIntoLBResponse m_DelegateWriteIntoLBResponse;

        /// <summary>
        /// True whenever the stored serial number equals the marker "0", which the no-instrument
        /// branch of the constructor sets.
        /// </summary>
        public bool IsNoInstrumentDevice
        {
            get
            {
                if (m_strSerialNumber == m_cNoInstrumentDeviceSerialNumber)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// `strDevicePath` is either the no-instrument caption or a device path;
        /// `MultiChannelParentDevice` is null for channel 1 and the channel-1 form for the other
        /// channels of the same instrument.
        /// </summary>
        public Device(string strDevicePath, frmMain MainForm, uint uiChannelNumber, Device MultiChannelParentDevice)
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();

            m_MainForm = MainForm;
            if (m_MainForm != null)
            {
                // Opens the form offset from the main window when one is given.
                this.Location = new System.Drawing.Point(m_MainForm.Left + 400, m_MainForm.Top + 200);
            }

            // `CreateSubKey` opens the key or creates it if missing, so reading the polarity
            // cannot fail for a missing key; it defaults to false.
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
            m_bPositiveCurrentPolarity = Convert.ToBoolean(rk.GetValue("PositiveCurrentPolarity", false));
            rk.Close();

            // Placeholder branch: creates an unconnected `WinUsbDevice`, a data object and
            // VersaSTAT4 limits without opening anything or calling `Initialize`.
            if (strDevicePath == PowerSTAT.Languages.Strings.NoInstrument)
            {
                VersaSTATDevice = new WinUsbInterface.WinUsbDevice();
                m_vsData = new VersaSTATData(this);
                m_Limits = new VersaStatLimits.VersaSTAT4Limits();

                m_strModel = PowerSTAT.Languages.Strings.NoInstrument;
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
                    // A device path containing "Simulator" selects the software simulator instead
                    // of real USB hardware.
                    if (strDevicePath.Contains("Simulator"))
                    {
                        VersaSTATDevice = new WinUsbInterface.WinUsbDeviceSimulator();
                    }
                    else
                    {
                        VersaSTATDevice = new WinUsbInterface.WinUsbDevice();
                    }

                    Boolean bFound = VersaSTATDevice.GetDeviceHandle(strDevicePath);
                    // The device is initialized only when a handle was found, but `m_bDeviceOpen`
                    // is set to true below either way.
                    if (bFound)
                    {
                        VersaSTATDevice.InitializeDevice();
                    }
                }
                else
                {
                    // Secondary channels share the parent's USB object and multi-channel mutex
                    // instead of opening the device again.
                    VersaSTATDevice = MultiChannelParentDevice.VersaSTATDevice;
                    m_MultiChannelCommsMutex = MultiChannelParentDevice.m_MultiChannelCommsMutex;
                }

                m_bDeviceOpen = true;
                // Shows the raw device serial before any channel suffix is appended.
                lblSerialNumber.Text = m_strSerialNumber = VersaSTATDevice.SerialNumber;
                string strNumberOfChannels;

                if (uiChannelNumber == 1)
                {
                    // If the channel-count query cannot be sent, the device is closed and the
                    // constructor returns early. That skips the registry options, `Initialize`,
                    // the static event subscriptions, the console form and the list-box delegate
                    // set up below.
                    if (SendIOCommand("GETNUMBEROFCHANNELS", true))
                    {
                        strNumberOfChannels = GetResponse();
                        // An "Invalid Command" reply leaves the device's channel count as it was.
                        // Any other non-numeric reply makes `Convert.ToUInt32` throw.
                        if (strNumberOfChannels != "Invalid Command")
                        {
                            VersaSTATDevice.NumberOfChannels = Convert.ToUInt32(strNumberOfChannels);
                            if (VersaSTATDevice.NumberOfChannels > 1)
                            {
                                // With serial S and two channels, channel 1 becomes "S-CH1" and
                                // the channel-2 form builds "S-CH2" below. This keeps registry
                                // options and identity separate per channel.
                                m_strSerialNumber = m_strSerialNumber + "-CH" + uiChannelNumber.ToString();
                                m_MultiChannelCommsMutex = new System.Threading.Mutex();
                            }
                        }
                    }
                    else
                    {
                        this.CloseDevice();
                        return;
                    }
                }
                else
                {
                    this.m_uiChannelNumber = uiChannelNumber;
                    m_strSerialNumber = m_strSerialNumber + "-CH" + uiChannelNumber.ToString();
                }

                // Options are stored under the suffixed serial number, so each channel of a
                // multi-channel instrument has its own key.
                Microsoft.Win32.RegistryKey rkOpts = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL\\InstrumentOptions\\" + m_strSerialNumber);
                string strBoosterName = rkOpts.GetValue("BoosterName", "None").ToString();

                try
                {
                    // The mere presence of the `VStatTest` key forces `EISEqualization` to false
                    // in the stored options before it is read below. Errors in this check are
                    // ignored.
                    Microsoft.Win32.RegistryKey sk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\PAR\\VStatTest");
                    if (sk != null)
                    {
                        sk.Close();
                        rkOpts.SetValue("EISEqualization", false);
                    }
                }
                catch (System.Exception) { }

                // Defaults to true when the option has never been written.
                IsEISEqualizationON = Convert.ToBoolean(rkOpts.GetValue("EISEqualization", true));

                if (Convert.ToBoolean(rkOpts.GetValue("UsbCompatibilityMode", false)))
                {
                    iUSBSleepAmountInMS = 100;
                }
                else
                {
                    iUSBSleepAmountInMS = 20;
                }

                rkOpts.Close();

                // A booster name not found in `AllBoosters`, including the default "None" unless
                // that key exists, leaves `DefinedBoosterInfo` null.
                if (m_MainForm.AllBoosters.ContainsKey(strBoosterName))
                {
                    DefinedBoosterInfo = m_MainForm.AllBoosters[strBoosterName];
                }

                // Runs only after the serial number, the USB delay and the booster are set.
                Initialize();
            }

            // These subscribe to static events, so they run for both the placeholder and real
            // devices, but not after the early return above.
            PowerSTAT.Options.ChangeEvent += new PowerSTAT.Options.ChangeEventHandler(OptionsChange);
            PowerSTAT.ActionUIPotentiostatic.ChangePotential += new PowerSTAT.ActionUIPotentiostatic.ChangePotentialHandler(ChangePotential);
            IsAgingTestInProgress = false;

            WaitingForExtAppExit = false;
            LinuxSystemConsole = new LinuxSystemConsoleForm(this);
            // Starts the download folder selector on its second entry.
            DownloadFileFolderTypeCB.SelectedIndex = 1;

            // Delegate form of `DelegateWriteIntoLBResponseMethod`, held in a public field for
            // code that writes responses into the list box.
            m_DelegateWriteIntoLBResponse = new DelegateWriteIntoLBResponse(DelegateWriteIntoLBResponseMethod);
        }
        #endregion



        /// <summary>
        /// `m_vsData` is disposed on both the explicit and the finalizer path, while the designer
        /// `components` are disposed only when `disposing` is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_vsData != null)
            {
                m_vsData.Dispose();
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
