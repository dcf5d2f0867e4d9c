using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT.Languages;

namespace PowerSTAT
{
    //
    // Device (derives from Form): the instrument's identity, the status poll, the data transfer
    // and the end of an experiment, and the diagnostics window's handlers.
    //
    public partial class Device : Form
    {
        #region delegates

        /// <summary>
        /// Raised through the field bc with the limits now in force, for example after a booster
        /// was defined or removed in the options.
        /// </summary>
        public delegate void LimitsChangedHandler(object sender, VersaStatLimits.Limits limits);

        /// <summary>
        /// Prepends a line to the diagnostics window's response list; marshalled to the UI thread.
        /// </summary>
        public delegate void DelegateWriteIntoLBResponse(string Str);

        #endregion

        #region constants

        // Instrument identity queries. Each reply is plain ASCII text.
        private const string m_cCmdCapabilities = "CAPS";       // decimal capability bits
        private const string m_cCmdModel = "MODL";              // model name
        private const string m_cCmdVersions = "VERS";           // aVer~aBld~bVer~bBld~cVer~cBld
        private const string m_cCmdLCISerialNumber = "LCSN";    // LCI serial, or NONE
        private const string m_cCmdADCOffsets = "ADCO";         // comma separated en-US offsets
        private const string m_cCmdCalibration = "CALB";        // decimal calibration byte
        private const string m_cCmdStatus = "STAT";             // E~I~flags~percentDone~step (StepNum + 1, 0 idle)
        private const string m_cCmdFirmwareLoad = "FWLD";       // FWLD~<size>~ then the image

        // Status flag bits of the STAT reply.
        private const uint m_cuiStatusSequenceRunning = 0x00000001;
        private const uint m_cuiStatusPaused = 0x00000002;
        private const uint m_cuiStatusMessageWaiting = 0x00000004;   // a step's text waits for GMSG / AMSG

        private const int m_ciStatusPollIntervalMS = 250;
        private const int m_ciDataPollIntervalMS = 100;
        private const int m_ciReplyTimeoutMS = 2000;
        // NDATB answers whole records up to this many bytes; GetData splits it into DCDT pieces.
        private const int m_ciMaxBytesPerTransfer = 65535;
        private const int m_ciFirmwareChunkSize = 4000;

        #endregion

        #region Member variables

        private static readonly CultureInfo m_ciEnUS = new CultureInfo("en-US", false);

        private System.Threading.Thread threadStatus;
        private uint m_uiLastStatusFlags = 0;
        private int m_iLastHighlightRealTime = -2;
        private int m_iLastHighlightDataTransfer = -2;
        private long m_lDataMeterLastReportMS = 0;
        private volatile bool m_bHandlingMessage = false;

        #endregion

        #region Instrument identity

        /// <summary>
        /// Asks the instrument for its capabilities, model, firmware versions, LCI and calibration,
        /// sets the model flags, picks the limits for the model, creates the data object and
        /// applies the instrument's ADC offsets. A failed capability query leaves the device
        /// without hardware attached (SendIOCommand has then closed it).
        /// </summary>
        private void Initialize()
        {
            m_bHardwareAttached = false;

            m_strDLLVer = typeof(WinUsbInterface.WinUsbDeviceAbstract).Assembly.GetName().Version.ToString();

            string strCapabilities = QueryInstrument(m_cCmdCapabilities);
            if (strCapabilities == null || !IsOpen())
            {
                return;
            }

            try
            {
                m_uiCapabilities = Convert.ToUInt32(strCapabilities.Trim(), m_ciEnUS);
            }
            catch (Exception)
            {
                m_uiCapabilities = 0;
            }
            SetModelFlags();

            // Firmware versions of the three processors: version and build of each.
            string strVersions = QueryInstrument(m_cCmdVersions);
            if (strVersions != null)
            {
                string[] strParts = strVersions.Split('~');
                if (strParts.Length >= 2) { m_strFirmwareAVer = strParts[0]; m_strFirmwareABld = strParts[1]; }
                if (strParts.Length >= 4) { m_strFirmwareBVer = strParts[2]; m_strFirmwareBBld = strParts[3]; }
                if (strParts.Length >= 6) { m_strFirmwareCVer = strParts[4]; m_strFirmwareCBld = strParts[5]; }
            }

            // The low current interface is present when the instrument reports the option and
            // names the interface's serial number.
            m_bIsLCIPresent = false;
            m_strLCISerialNumber = "";
            if ((m_uiCapabilities & VersaStatCommonDefinitions.CAPABILITIES_LOW_CURRENT) != 0)
            {
                string strLCI = QueryInstrument(m_cCmdLCISerialNumber);
                if (strLCI != null && strLCI.Length > 0 && strLCI.ToUpper() != "NONE")
                {
                    m_bIsLCIPresent = true;
                    m_strLCISerialNumber = strLCI;
                }
            }

            string strCalibration = QueryInstrument(m_cCmdCalibration);
            if (strCalibration != null)
            {
                try
                {
                    m_uiCalibration = Convert.ToUInt32(strCalibration.Trim(), m_ciEnUS);
                }
                catch (Exception)
                {
                    m_uiCalibration = 0;
                }
            }

            SelectLimits();

            string strModel = QueryInstrument(m_cCmdModel);
            m_strModel = (strModel != null && strModel.Length > 0) ? strModel : m_Limits.Name;

            if (m_vsData != null)
            {
                m_vsData.Dispose();
            }
            m_vsData = new VersaSTATData(this);

            // The offsets come after the data object and the model flags, which decide how the
            // list is read.
            string strOffsets = QueryInstrument(m_cCmdADCOffsets);
            if (strOffsets != null)
            {
                m_vsData.SetADCOffsets(strOffsets);
            }

            m_bHardwareAttached = IsOpen();

            ShowIdentity();

            if (m_bHardwareAttached)
            {
                StartStatusPolling();
            }
        }

        /// <summary>
        /// Reads the model flags off the capability bits. The named channels and families are
        /// tested first; an instrument with no family bit is a VersaSTAT (4, 3F or 3).
        /// </summary>
        private void SetModelFlags()
        {
            uint uiCaps = m_uiCapabilities;

            m_bIs2A = (uiCaps & VersaStatCommonDefinitions.CAPABILITIES_2AMP) != 0;
            m_bIsFloating = (uiCaps & VersaStatCommonDefinitions.CAPABILITIES_FLOAT) != 0;

            m_bIsVersaSTAT3 = m_bIsVersaSTAT3F = m_bIsVersaSTAT4 = false;
            m_bIsPMC200 = m_bIsPMC500 = m_bIsPMC500LO = m_bIsPMC500HI = false;
            m_bIsPMC1000 = m_bIsPMC2000 = m_bIsPMC2000A = false;
            m_bIsBRILAVEL3000 = m_bIsBRILAVEL3000A = false;
            m_bIsP3KADXCH1 = m_bIsP3KADXCH2 = false;
            m_bIsBRILAVEL4000 = m_bIsBRILAVEL4000Plus = m_bIsBRILAVEL4000A = false;

            if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_P3KA_DX_CH1) != 0)
                m_bIsP3KADXCH1 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_P3KA_DX_CH2) != 0)
                m_bIsP3KADXCH2 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_P3KA) != 0)
                m_bIsBRILAVEL3000A = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_P3K) != 0)
                m_bIsBRILAVEL3000 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_P4KA) != 0)
                m_bIsBRILAVEL4000A = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_P4KPLUS) != 0)
                m_bIsBRILAVEL4000Plus = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_P4K) != 0)
                m_bIsBRILAVEL4000 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_PMC200) != 0)
                m_bIsPMC200 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_PMC500) != 0)
                m_bIsPMC500 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_PMC500LO) != 0)
                m_bIsPMC500LO = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_PMC500HI) != 0)
                m_bIsPMC500HI = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_PMC1000) != 0)
                m_bIsPMC1000 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_PMC2000) != 0)
                m_bIsPMC2000 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_PMC2000A) != 0)
                m_bIsPMC2000A = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_V4) != 0)
                m_bIsVersaSTAT4 = true;
            else if ((uiCaps & VersaStatCommonDefinitions.CAPABILITIES_FLOAT) != 0)
                m_bIsVersaSTAT3F = true;
            else
                m_bIsVersaSTAT3 = true;
        }

        /// <summary>
        /// Picks the limits class for the model flags, with or without the LCI, then applies a
        /// defined booster and tells the subscribers.
        /// </summary>
        private void SelectLimits()
        {
            bool bLCI = m_bIsLCIPresent;
            VersaStatLimits.Limits limits;

            if (m_bIsP3KADXCH1)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.P3KADXCH1withLCILimits() : new VersaStatLimits.P3KADXCH1Limits();
            else if (m_bIsP3KADXCH2)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.P3KADXCH2withLCILimits() : new VersaStatLimits.P3KADXCH2Limits();
            else if (m_bIsBRILAVEL3000A)
            {
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.BRILAVEL3000AwithLCILimits() : new VersaStatLimits.PMC2000ALimits();
                limits.Name = "BRILAVEL3000A";
            }
            else if (m_bIsBRILAVEL3000)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.BRILAVEL3000withLCILimits() : new VersaStatLimits.BRILAVEL3000Limits();
            else if (m_bIsBRILAVEL4000A)
            {
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.BRILAVEL4000PluswithLCILimits() : new VersaStatLimits.BRILAVEL4000ALimits();
                limits.Name = "BRILAVEL4000A";
            }
            else if (m_bIsBRILAVEL4000Plus)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.BRILAVEL4000PluswithLCILimits() : new VersaStatLimits.BRILAVEL4000PlusLimits();
            else if (m_bIsBRILAVEL4000)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.BRILAVEL4000withLCILimits() : new VersaStatLimits.BRILAVEL4000Limits();
            else if (m_bIsPMC200)
                limits = new VersaStatLimits.PMC200Limits();
            else if (m_bIsPMC500LO)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.PMC500LOwithLCILimits() : new VersaStatLimits.PMC500LOLimits();
            else if (m_bIsPMC500HI || m_bIsPMC500)
            {
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.PMC500HIwithLCILimits() : new VersaStatLimits.PMC500HILimits();
                if (m_bIsPMC500)
                    limits.Name = "PMC-500";
            }
            else if (m_bIsPMC1000)
            {
                if (m_bIs2A)
                    limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.PMC10002AwithLCILimits() : new VersaStatLimits.PMC10002ALimits();
                else
                    limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.PMC1000withLCILimits() : new VersaStatLimits.PMC1000Limits();
            }
            else if (m_bIsPMC2000)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.PMC2000withLCILimits() : new VersaStatLimits.PMC2000Limits();
            else if (m_bIsPMC2000A)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.PMC2000AwithLCILimits() : new VersaStatLimits.PMC2000ALimits();
            else if (m_bIsVersaSTAT4)
            {
                if (m_bIs2A)
                    limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.VersaSTAT42AwithLCILimits() : new VersaStatLimits.VersaSTAT42ALimits();
                else
                    limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.VersaSTAT4withLCILimits() : new VersaStatLimits.VersaSTAT4Limits();
            }
            else if (m_bIsVersaSTAT3F)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.VersaSTAT3FwithLCILimits() : new VersaStatLimits.VersaSTAT3FLimits();
            else if (m_bIs2A)
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.VersaSTAT32AwithLCILimits() : new VersaStatLimits.VersaSTAT32ALimits();
            else
                limits = bLCI ? (VersaStatLimits.Limits)new VersaStatLimits.VersaSTAT3withLCILimits() : new VersaStatLimits.VersaSTAT3Limits();

            m_Limits = limits;
            ApplyBoosterToLimits();
            OnLimitsChanged();
        }

        /// <summary>
        /// A booster scales the instrument's output and measurements by its gains: the
        /// techniques divide what they send by the applied scale factors, and the data is
        /// multiplied by the measured multipliers. Its own maximum current and voltage replace
        /// the instrument's.
        /// </summary>
        private void ApplyBoosterToLimits()
        {
            BoosterInfo booster = DefinedBoosterInfo;
            if (m_Limits == null || booster == null)
            {
                return;
            }

            if (booster.Ein != 0)
            {
                m_Limits.AppliedVoltageScaleFactor = booster.Eout / booster.Ein;
                m_Limits.MeasuredVoltageMultiplier = booster.Eout / booster.Ein;
            }
            if (booster.Iin != 0)
            {
                m_Limits.AppliedCurrentScaleFactor = booster.Iout / booster.Iin;
                m_Limits.MeasuredCurrentMultiplier = booster.Iout / booster.Iin;
            }
            m_Limits.VoltagePolarityMultiplier = booster.VoltagePolarityMultiplier;
            if (booster.MaxPosCurrent != 0 || booster.MaxNegCurrent != 0)
            {
                m_Limits.MaxAppliedCurrent = Math.Abs(booster.MaxPosCurrent);
                m_Limits.MinAppliedCurrent = -Math.Abs(booster.MaxNegCurrent);
            }
            if (booster.MaxPosVolts != 0 || booster.MaxNegVolts != 0)
            {
                m_Limits.MaxAppliedPotential = Math.Abs(booster.MaxPosVolts);
                m_Limits.MinAppliedPotential = -Math.Abs(booster.MaxNegVolts);
            }
        }

        private void OnLimitsChanged()
        {
            LimitsChangedHandler handler = bc;
            if (handler != null)
            {
                handler(this, m_Limits);
            }
        }

        /// <summary>
        /// Sends a query and returns the reply, or null when the instrument did not answer or
        /// does not know the command.
        /// </summary>
        private string QueryInstrument(string strCommand)
        {
            string strReply = null;
            try
            {
                if (SendIOCommand(strCommand, true))
                {
                    strReply = GetResponse();
                }
            }
            catch (Exception)
            {
                strReply = null;
            }
            if (strReply == "Invalid Command")
            {
                strReply = null;
            }
            return strReply;
        }

        /// <summary>
        /// Fills the diagnostics window's identity fields. The USB ids are read off a WinUSB
        /// device path ("...vid_xxxx&amp;pid_yyyy#instance#...").
        /// </summary>
        private void ShowIdentity()
        {
            lblSerialNumber.Text = m_strSerialNumber;
            lblName.Text = m_strModel;
            label10.Text = (m_Limits != null) ? m_Limits.Name : "";
            lbOptions.Text = GetOptionsText();
            VeraBldaTB.Text = FirmwareAFullVersion;
            VerbBldbTB.Text = FirmwareBFullVersion;
            VercBldcTB.Text = FirmwareCFullVersion;

            Match match = Regex.Match(m_strDevicePath, "vid_([0-9a-fA-F]{4})&pid_([0-9a-fA-F]{4})#([^#]*)", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                lblUSBVID.Text = match.Groups[1].Value.ToUpper();
                lblUSBPID.Text = match.Groups[2].Value.ToUpper();
                lblUSBDID.Text = match.Groups[3].Value;
            }
            this.Text = m_strModel + " - " + m_strSerialNumber;
        }

        /// <summary>
        /// The options the capability bits report, with the LCI and a defined booster, as About
        /// names them.
        /// </summary>
        private string GetOptionsText()
        {
            StringBuilder sbOptions = new StringBuilder();
            if ((m_uiCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FRA) != 0)
                sbOptions.Append(Strings.FRA + ", ");
            if (m_bIsLCIPresent)
                sbOptions.Append(Strings.LowCurrent + " (" + m_strLCISerialNumber + "), ");
            if (m_bIs2A)
                sbOptions.Append(Strings.Amp + ", ");
            if ((m_uiCapabilities & VersaStatCommonDefinitions.CAPABILITIES_AAI) != 0)
                sbOptions.Append(Strings.AdvancedAuxillaryInterface + ", ");
            if (DefinedBoosterInfo != null)
                sbOptions.Append(Strings.Booster + " (" + DefinedBoosterInfo.Name + "), ");
            if (m_bIsFloating)
                sbOptions.Append(Strings.Floating + ", ");
            if ((m_uiCapabilities & VersaStatCommonDefinitions.CAPABILITIES_DAI) != 0)
                sbOptions.Append(Strings.DifferentialAuxillaryInput + ", ");

            return sbOptions.ToString().TrimEnd(',', ' ');
        }

        /// <summary>
        /// A simulated instrument is one whose device path names the simulator, the same rule the
        /// constructor uses; it holds after the device was closed.
        /// </summary>
        public bool IsSimulator()
        {
            return m_strDevicePath != null && m_strDevicePath.Contains("Simulator");
        }

        #endregion

        #region Link to the instrument

        /// <summary>
        /// Number of reply bytes waiting, polled every USB pause until a reply shows or the
        /// timeout passes. 0 means no reply.
        /// </summary>
        public uint ReadDataReadyViaBulkTransfer()
        {
            uint uiReady = 0;
            try
            {
                int iWaitedMS = 0;
                while (VersaSTATDevice != null)
                {
                    uiReady = VersaSTATDevice.ReadDataReady();
                    if (uiReady > 0 || iWaitedMS >= m_ciReplyTimeoutMS)
                    {
                        break;
                    }
                    Thread.Sleep(iUSBSleepAmountInMS);
                    iWaitedMS += iUSBSleepAmountInMS;
                }
            }
            catch (Exception)
            {
                uiReady = 0;
            }
            return uiReady;
        }

        /// <summary>
        /// Reads a reply of uiNumBytes as ASCII text; trailing NULs and line ends are dropped. An
        /// empty string means the read failed.
        /// </summary>
        public string ReadStringViaBulkTransfer(uint uiNumBytes)
        {
            byte[] pBuffer = ReadBytesViaBulkTransfer(uiNumBytes);
            if (pBuffer == null)
            {
                return "";
            }
            return Encoding.ASCII.GetString(pBuffer).TrimEnd('\0', '\r', '\n');
        }

        /// <summary>
        /// Reads exactly uiNumBytes, in as many reads as the link needs; null when the bytes do
        /// not arrive within the timeout.
        /// </summary>
        private byte[] ReadBytesViaBulkTransfer(uint uiNumBytes)
        {
            byte[] pBuffer = new byte[uiNumBytes];
            uint uiTotal = 0;
            int iWaitedMS = 0;

            try
            {
                while (uiTotal < uiNumBytes)
                {
                    uint uiWanted = uiNumBytes - uiTotal;
                    byte[] pChunk = new byte[uiWanted];
                    uint uiRead = 0;
                    if (VersaSTATDevice == null || !VersaSTATDevice.ReadViaBulkTransfer(ref pChunk, uiWanted, ref uiRead))
                    {
                        return null;
                    }
                    if (uiRead == 0)
                    {
                        if (iWaitedMS >= m_ciReplyTimeoutMS)
                        {
                            return null;
                        }
                        Thread.Sleep(iUSBSleepAmountInMS);
                        iWaitedMS += iUSBSleepAmountInMS;
                        continue;
                    }
                    Buffer.BlockCopy(pChunk, 0, pBuffer, (int)uiTotal, (int)uiRead);
                    uiTotal += uiRead;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return pBuffer;
        }

        /// <summary>
        /// Writes raw bytes (script chunks, firmware image) with no reply expected. The caller
        /// normally holds the device lock already; taking it again on the same thread is allowed.
        /// </summary>
        public void SendData(byte[] pData)
        {
            LockDevice();
            try
            {
                if (IsOpen() && pData != null && pData.Length > 0)
                {
                    byte[] pBuffer = pData;
                    VersaSTATDevice.SendViaBulkTransfer(ref pBuffer, (uint)pBuffer.Length);
                }
            }
            catch (Exception)
            {
            }
            UnlockDevice();
        }

        /// <summary>
        /// Sends a command whose reply is binary and returns the reply bytes, or null when there
        /// was none. For "DCDT ~n~" exactly n bytes are read.
        /// </summary>
        public byte[] GetDataFromInstrument(string strCommand)
        {
            byte[] pReply = null;

            LockDevice();
            try
            {
                if (IsOpen())
                {
                    uint uiExpected = 0;
                    Match match = Regex.Match(strCommand, @"^\s*DCDT\s*~(\d+)~", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        uiExpected = Convert.ToUInt32(match.Groups[1].Value, m_ciEnUS);
                    }

                    if (VersaSTATDevice.NumberOfChannels > 1)
                    {
                        strCommand = m_uiChannelNumber.ToString() + "~" + strCommand;
                    }
                    strCommand = strCommand.ToUpper();

                    byte[] pBuffer = Encoding.ASCII.GetBytes(strCommand);
                    if (VersaSTATDevice.SendViaBulkTransfer(ref pBuffer, (uint)pBuffer.Length))
                    {
                        uint uiReady = ReadDataReadyViaBulkTransfer();
                        if (uiReady > 0)
                        {
                            pReply = ReadBytesViaBulkTransfer(Math.Max(uiReady, uiExpected));
                        }
                    }
                }
            }
            catch (Exception)
            {
                pReply = null;
            }
            UnlockDevice();

            return pReply;
        }

        #endregion

        #region Status poll

        private void StartStatusPolling()
        {
            if (threadStatus != null && threadStatus.IsAlive)
            {
                return;
            }
            threadStatus = new System.Threading.Thread(new ThreadStart(StatusPollProc));
            threadStatus.IsBackground = true;
            threadStatus.Name = "Status " + m_strSerialNumber;
            threadStatus.Start();
        }

        /// <summary>
        /// Every 250 ms while the device is open: refreshes the status, acts on a stop request
        /// from the fan controller, starts the data transfer once an experiment was started, and
        /// moves the step highlight in the experiment's properties.
        /// </summary>
        private void StatusPollProc()
        {
            while (IsOpen())
            {
                try
                {
                    uint uiFlags = RequestStatus();

                    if ((uiFlags & m_cuiStatusMessageWaiting) != 0)
                    {
                        PostInstrumentMessage();
                    }

                    if (m_bWaitingForAcqToStop)
                    {
                        m_bWaitingForAcqToStop = false;
                        if (m_bAcquisitionRunning)
                        {
                            Stop();
                        }
                    }

                    if (m_bAcquisitionRunning && (threadDataTransfer == null || !threadDataTransfer.IsAlive))
                    {
                        StartDataTransfer();
                    }

                    if (m_bAcquisitionRunning)
                    {
                        PostStepHighlight();
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(m_ciStatusPollIntervalMS);
            }
        }

        /// <summary>
        /// Sends STAT and keeps E~I~flags, the percent done and the step now running. Returns
        /// the status flags (the last known ones when there was no reply).
        /// </summary>
        private uint RequestStatus()
        {
            string strStatus = null;
            if (IsOpen() && SendIOCommand(m_cCmdStatus, true))
            {
                strStatus = GetResponse();
            }

            if (strStatus != null)
            {
                string[] strFields = strStatus.Split('~');
                if (strFields.Length >= 3)
                {
                    try
                    {
                        uint uiFlags = Convert.ToUInt32(strFields[2].Trim(), m_ciEnUS);
                        m_uiLastStatusFlags = uiFlags;
                        m_LastRequestedStatus = strFields[0] + "~" + strFields[1] + "~" + strFields[2].Trim();

                        if (strFields.Length >= 5)
                        {
                            int iPercent = (int)Math.Round(Convert.ToDouble(strFields[3], m_ciEnUS));
                            m_ExperimentStatusPercentDone = Math.Max(0, Math.Min(100, iPercent));
                            // The instrument counts the script's StepNum markers from 1; the
                            // step number kept here is the marker itself, the index of the
                            // action in the experiment's properties.
                            int iStep = Convert.ToInt32(strFields[4].Trim(), m_ciEnUS);
                            m_ExperimentStepNumberRealTime = ((uiFlags & m_cuiStatusSequenceRunning) != 0 && iStep > 0) ? iStep - 1 : -1;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return m_uiLastStatusFlags;
        }

        /// <summary>
        /// Shows the running step (green) and the step whose data is arriving (yellow) in the
        /// experiment's properties, when either changed.
        /// </summary>
        private void PostStepHighlight()
        {
            Experiment experiment = m_Experiment;
            if (experiment == null || experiment.Properties == null)
            {
                return;
            }

            int iRealTime = m_ExperimentStepNumberRealTime;
            int iDataTransfer = m_ExperimentStepNumberDataTransfer;
            if (iRealTime == m_iLastHighlightRealTime && iDataTransfer == m_iLastHighlightDataTransfer)
            {
                return;
            }

            DataBrowser browser = experiment.Properties;
            if (browser.IsHandleCreated)
            {
                m_iLastHighlightRealTime = iRealTime;
                m_iLastHighlightDataTransfer = iDataTransfer;
                browser.BeginInvoke(new MethodInvoker(delegate { browser.HighlightExperimentStepNumber(iRealTime, iDataTransfer); }));
            }
        }

        /// <summary>
        /// A step (Message Prompt, Run Application, E-mail, RRDE) waits with its text for this
        /// program. It is handled on the UI thread, one at a time, without holding up the poll;
        /// while an application started by a Run Application step runs, its exit acknowledges
        /// instead.
        /// </summary>
        private void PostInstrumentMessage()
        {
            if (m_bHandlingMessage || WaitingForExtAppExit)
            {
                return;
            }

            Control target = null;
            if (m_MainForm != null && m_MainForm.IsHandleCreated && !m_MainForm.IsDisposed)
            {
                target = m_MainForm;
            }
            else if (IsHandleCreated && !IsDisposed)
            {
                target = this;
            }
            if (target == null)
            {
                return;
            }

            m_bHandlingMessage = true;
            int iStep = m_ExperimentStepNumberRealTime;
            try
            {
                target.BeginInvoke(new MethodInvoker(delegate { HandleInstrumentMessage(iStep); }));
            }
            catch (Exception)
            {
                m_bHandlingMessage = false;
            }
        }

        /// <summary>
        /// Fetches the text (GMSG) and acts on it by the kind of the running step iStep: a
        /// Message Prompt is shown, a Run Application step starts its program ("path,args,Yes"),
        /// an E-mail step sends its mail, an RRDE step (its id) starts the partner instrument;
        /// then the instrument is told to go on (AMSG).
        /// </summary>
        private void HandleInstrumentMessage(int iStep)
        {
            try
            {
                string strMessage = GetMessage();
                if (strMessage.Length == 0 || strMessage == "NONE")
                {
                    return;
                }

                ActionUI action = null;
                Experiment experiment = m_Experiment;
                if (experiment != null && experiment.Properties != null && iStep >= 0 && iStep < experiment.Properties.Actions.Count)
                {
                    action = experiment.Properties.Actions[iStep] as ActionUI;
                }

                if (action != null && action.ActionId == VersaStatCommonDefinitions.ACTIONID.MESSAGEPROMPT)
                {
                    IWin32Window owner = (m_MainForm != null && m_MainForm.Visible) ? m_MainForm : null;
                    MessageBox.Show(owner, strMessage, m_strModel + " - " + m_strSerialNumber, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (action != null && action.ActionId == VersaStatCommonDefinitions.ACTIONID.RUNAPP)
                {
                    RunApplication(strMessage);
                }
                else if (action != null && action.ActionId == VersaStatCommonDefinitions.ACTIONID.EMAIL)
                {
                    SendEmail(strMessage);
                }
                else if (action != null && action.ActionId == VersaStatCommonDefinitions.ACTIONID.RRDE)
                {
                    IssueStartToOtherInst(strMessage);
                }

                // Does nothing while a started application is waited for; its exit acknowledges.
                Acknowledge();
            }
            catch (Exception)
            {
            }
            finally
            {
                m_bHandlingMessage = false;
            }
        }

        /// <summary>
        /// The fan controller asks for a stop from its own thread; the status poll sends it.
        /// </summary>
        private void OnStopExperiment()
        {
            if (m_bAcquisitionRunning)
            {
                m_bWaitingForAcqToStop = true;
            }
        }

        #endregion

        #region Data transfer

        private void StartDataTransfer()
        {
            m_iLastHighlightRealTime = -2;
            m_iLastHighlightDataTransfer = -2;
            threadDataTransfer = new System.Threading.Thread(new ThreadStart(DataTransferProc));
            threadDataTransfer.IsBackground = true;
            threadDataTransfer.Name = "Data " + m_strSerialNumber;
            threadDataTransfer.Start();
        }

        /// <summary>
        /// While the experiment runs: STAT, then NDATB; available records are fetched with DCDT
        /// and handed to the data object on the UI thread, so graphs, data view and strip chart
        /// grow as points arrive. The experiment has ended when STAT shows no sequence running
        /// and NDATB then has nothing left; that order drains every record written before the
        /// sequence stopped. Pause, Skip and Stop act on the instrument only; the loop follows
        /// what STAT reports.
        /// </summary>
        private void DataTransferProc()
        {
            ExperimentStopwatch = Stopwatch.StartNew();
            ExperimentStopwatchNumBytesTransferred = 0;
            m_lDataMeterLastReportMS = 0;
            m_ExperimentStepNumberDataTransfer = -1;

            RunOnUIThread(delegate
            {
                if (m_Experiment != null && m_Experiment.Properties != null)
                {
                    m_Experiment.Properties.ExperimentRunning(true);
                }
            });

            while (m_bAcquisitionRunning && IsOpen())
            {
                try
                {
                    uint uiFlags = RequestStatus();
                    int iStep = m_ExperimentStepNumberRealTime;

                    int iBytesAvailable = GetNumBytesAvail(m_ciMaxBytesPerTransfer);
                    if (iBytesAvailable > 0)
                    {
                        byte[] pData = GetData(iBytesAvailable);
                        if (pData != null && pData.Length > 0)
                        {
                            if (iStep >= 0)
                            {
                                m_ExperimentStepNumberDataTransfer = iStep;
                            }
                            HandOverData(pData);
                        }
                    }
                    else if ((uiFlags & m_cuiStatusSequenceRunning) == 0)
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(m_ciDataPollIntervalMS);
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("DataTransferProc - " + ex.Message);
                    Thread.Sleep(m_ciDataPollIntervalMS);
                }
            }

            EndOfExperiment();
        }

        private void HandOverData(byte[] pData)
        {
            ExperimentStopwatchNumBytesTransferred += pData.Length;

            RunOnUIThread(delegate
            {
                m_vsData.ProcessNewData(pData);
                if (m_Experiment != null)
                {
                    m_Experiment.TransferDataToUser(false);
                }
            });

            ReportDataRate(false);
        }

        /// <summary>
        /// Closes the run: the last point, the final transfer to the windows, unlocked
        /// properties, no running flag, and the experiment saved. Float mode switched on for an
        /// RRDE run is switched off again.
        /// </summary>
        private void EndOfExperiment()
        {
            RunOnUIThread(delegate
            {
                try
                {
                    m_vsData.ProcessLastPoint();
                }
                catch (Exception)
                {
                }

                m_bAcquisitionRunning = false;
                m_ExperimentStepNumberRealTime = -1;
                m_ExperimentStepNumberDataTransfer = -1;

                if (m_Experiment != null)
                {
                    try
                    {
                        m_Experiment.TransferDataToUser(false);
                        if (m_Experiment.Properties != null)
                        {
                            m_Experiment.Properties.ExperimentRunning(false);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    m_Experiment.SaveToFile(true);
                }
            });

            m_bWaitingForAcqToStop = false;

            if (ResetFloatMode && IsOpen())
            {
                SendIOCommand("FLTM OFF");
                ResetFloatMode = false;
            }

            ReportDataRate(true);
        }

        /// <summary>
        /// With the data meter checked, the transfer rate goes to the response list about once a
        /// second and at the end of the run.
        /// </summary>
        private void ReportDataRate(bool bFinal)
        {
            if (!EnableDataMeterChkBox.Checked || ExperimentStopwatch == null)
            {
                return;
            }

            long lElapsedMS = ExperimentStopwatch.ElapsedMilliseconds;
            if (!bFinal && (lElapsedMS - m_lDataMeterLastReportMS) < 1000)
            {
                return;
            }
            m_lDataMeterLastReportMS = lElapsedMS;

            double dSeconds = Math.Max(lElapsedMS / 1000.0, 0.001);
            string strLine = (bFinal ? "Transfer done: " : "Transfer: ") + ExperimentStopwatchNumBytesTransferred.ToString() + " bytes, " +
                             (ExperimentStopwatchNumBytesTransferred / dSeconds).ToString("F0") + " bytes/s";
            WriteIntoLBResponse(strLine);
        }

        /// <summary>
        /// Runs the method on the UI thread and waits for it. With no window shown (no message
        /// loop to run it, and no window that reads the data) it runs on the calling thread.
        /// </summary>
        private void RunOnUIThread(MethodInvoker method)
        {
            Control target = null;
            if (m_MainForm != null && m_MainForm.IsHandleCreated && !m_MainForm.IsDisposed && m_MainForm.Visible)
            {
                target = m_MainForm;
            }
            else if (IsHandleCreated && !IsDisposed && Visible)
            {
                target = this;
            }

            try
            {
                if (target != null && target.InvokeRequired)
                {
                    target.Invoke(method);
                }
                else
                {
                    method();
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void WriteIntoLBResponse(string strLine)
        {
            if (m_DelegateWriteIntoLBResponse == null)
            {
                return;
            }
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(m_DelegateWriteIntoLBResponse, new object[] { strLine });
            }
            else if (!InvokeRequired)
            {
                m_DelegateWriteIntoLBResponse(strLine);
            }
        }

        #endregion

        #region Experiment

        /// <summary>
        /// The instrument has no display for it, so the name goes to this window's caption.
        /// </summary>
        public void ShowExperimentName(string strExperimentName)
        {
            string strCaption = m_strModel + " - " + m_strSerialNumber;
            if (strExperimentName != null && strExperimentName.Length > 0)
            {
                strCaption += " - " + strExperimentName;
            }

            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { this.Text = strCaption; }));
            }
            else
            {
                this.Text = strCaption;
            }
        }

        /// <summary>
        /// A new experiment of one technique, written to strFileName. The windows of the previous
        /// experiment are closed and its points deleted.
        /// </summary>
        public void CreateExperiment(ActionUI technique, string strFileName)
        {
            CloseCurrentExperiment();

            m_Experiment = new Experiment(this);
            m_Experiment.CreateExperimentProperties(technique, this, strFileName);
            m_Experiment.DefaultWindowsToBeCreated = true;
            DeletePoints();
        }

        /// <summary>
        /// The experiment saved in strFilePath, with its windows and data. Unless bHideWindows,
        /// a selected instrument shows them at once.
        /// </summary>
        public void CreateExperiment(string strFilePath, bool bHideWindows)
        {
            CloseCurrentExperiment();
            if (m_vsData != null)
            {
                m_vsData.Clear();
            }

            m_Experiment = new Experiment(this);
            m_Experiment.CreateExperimentPropertiesFromFile(strFilePath, this, bHideWindows);
            m_Experiment.DefaultWindowsToBeCreated = false;

            if (!bHideWindows && bUserSelected)
            {
                m_Experiment.ShowWindows();
            }
        }

        private void CloseCurrentExperiment()
        {
            if (m_Experiment != null)
            {
                // The windows close first: their Closed handlers still reach this experiment.
                try
                {
                    m_Experiment.CloseExperimentWindows();
                }
                catch (Exception)
                {
                }
                m_Experiment = null;
            }
        }

        /// <summary>
        /// Writes the experiment; bOverride writes without asking.
        /// </summary>
        public void Save(bool bOverride)
        {
            if (m_Experiment != null)
            {
                m_Experiment.SaveToFile(bOverride);
            }
        }

        /// <summary>
        /// Deletes every point of the experiment: the plotted data and analysis, the data object
        /// and its raw copy beside the file.
        /// </summary>
        public void DeletePoints()
        {
            if (m_Experiment != null)
            {
                m_Experiment.ResetData();
                m_Experiment.RemoveAnalysis();
            }
            if (m_vsData != null)
            {
                m_vsData.Clear();
                if (m_Experiment != null)
                {
                    m_vsData.DeleteBinaryFile();
                }
            }
        }

        #endregion

        #region Firmware

        /// <summary>
        /// Compares the instrument's firmware with the version this program was built for (a
        /// model with its own firmware has its own version). Older firmware is offered for
        /// update; true when it was loaded.
        /// </summary>
        public bool UpdateFwOrSwIfNeeded(string strSerialNumber)
        {
            // A simulated instrument has no firmware to load.
            if (IsSimulator())
            {
                return false;
            }

            double dIncludedVersion = VersaStatCommonDefinitions.FirmwareMajorMinorVersionIncluded_9750;
            double dIncludedBuild = VersaStatCommonDefinitions.FirmwareBuildVersionIncluded_9750;
            if (m_bIsPMC200)
            {
                dIncludedVersion = VersaStatCommonDefinitions.FirmwareMajorMinorVersionIncluded_PMC200;
                dIncludedBuild = VersaStatCommonDefinitions.FirmwareBuildVersionIncluded_PMC200;
            }
            else if (IsPmcSomDb3)
            {
                dIncludedVersion = VersaStatCommonDefinitions.FirmwareMajorMinorVersionIncluded_PMCSOMDB3;
                dIncludedBuild = VersaStatCommonDefinitions.FirmwareBuildVersionIncluded_PMCSOMDB3;
            }

            double dVersion, dBuild;
            if (!double.TryParse(m_strFirmwareAVer, NumberStyles.Float, m_ciEnUS, out dVersion) ||
                !double.TryParse(m_strFirmwareABld, NumberStyles.Float, m_ciEnUS, out dBuild))
            {
                return false;
            }

            if (dVersion < dIncludedVersion || (dVersion == dIncludedVersion && dBuild < dIncludedBuild))
            {
                if (MessageBox.Show(m_MainForm, Strings.RequiresFirmwareToBeUpdatedUpdateNow, Strings.FirmwareVersionVerification + " - " + strSerialNumber,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    return DownloadFirmware(null);
                }
            }
            return false;
        }

        /// <summary>
        /// Loads a firmware image the user picks into the instrument: FWLD~size~, then the image
        /// in 4000-byte pieces under the device lock, then a reset of the instrument. An
        /// instrument that does not know FWLD gets nothing more.
        /// </summary>
        public void DownloadFirmware()
        {
            DownloadFirmware(null);
        }

        private bool DownloadFirmware(string strImagePath)
        {
            if (strImagePath == null)
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = Strings.FirmwareVersionVerification;
                    dlg.Filter = "Firmware (*.bin;*.hex)|*.bin;*.hex|All files (*.*)|*.*";
                    if (dlg.ShowDialog(m_MainForm) != DialogResult.OK)
                    {
                        return false;
                    }
                    strImagePath = dlg.FileName;
                }
            }

            byte[] pImage;
            try
            {
                pImage = File.ReadAllBytes(strImagePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(m_MainForm, ex.Message, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            bool bLoaded = false;
            WaitMessageEx wait = new WaitMessageEx(Strings.UpdateInProgressPleaseWait);
            wait.NumberOfSteps = pImage.Length / m_ciFirmwareChunkSize + 1;
            wait.Show(m_MainForm);

            LockDevice();
            try
            {
                string strReply = null;
                if (SendIOCommand(m_cCmdFirmwareLoad + "~" + pImage.Length.ToString() + "~", true))
                {
                    strReply = GetResponse();
                }
                if (strReply != null && strReply != "Invalid Command")
                {
                    for (int iOffset = 0; iOffset < pImage.Length; iOffset += m_ciFirmwareChunkSize)
                    {
                        int iSize = Math.Min(m_ciFirmwareChunkSize, pImage.Length - iOffset);
                        byte[] pChunk = new byte[iSize];
                        Buffer.BlockCopy(pImage, iOffset, pChunk, 0, iSize);
                        SendData(pChunk);
                        wait.PerformStep();
                        Application.DoEvents();
                    }
                    bLoaded = true;
                }
            }
            catch (Exception)
            {
                bLoaded = false;
            }
            UnlockDevice();
            wait.Close();

            if (bLoaded)
            {
                MessageBox.Show(m_MainForm, Strings.UpdateIsCompletePleaseCyclePowerOnInstrument, Strings.FirmwareVersionVerification, MessageBoxButtons.OK, MessageBoxIcon.Information);
                ResetHardware();
            }
            return bLoaded;
        }

        #endregion

        #region Options and potential

        /// <summary>
        /// Options were saved: the current polarity convention and this instrument's booster are
        /// read again, and the limits follow the booster.
        /// </summary>
        private void OptionsChange(object sender, EventArgs e)
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
            m_bPositiveCurrentPolarity = Convert.ToBoolean(rk.GetValue("PositiveCurrentPolarity", false));
            rk.Close();

            if (IsNoInstrumentDevice || m_MainForm == null || !m_bHardwareAttached)
            {
                return;
            }

            RegistryKey rkOpts = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL\\InstrumentOptions\\" + m_strSerialNumber);
            string strBoosterName = rkOpts.GetValue("BoosterName", "None").ToString();
            rkOpts.Close();

            BoosterInfo booster = null;
            if (m_MainForm.AllBoosters != null && m_MainForm.AllBoosters.ContainsKey(strBoosterName))
            {
                booster = m_MainForm.AllBoosters[strBoosterName];
            }

            if (booster != DefinedBoosterInfo)
            {
                DefinedBoosterInfo = booster;
                SelectLimits();
            }
        }

        /// <summary>
        /// The potential entered in a running potentiostatic step of this instrument's experiment
        /// goes to the instrument, scaled like the step's script.
        /// </summary>
        private void ChangePotential(object sender, EventArgs e)
        {
            ChangePotentialArguments args = e as ChangePotentialArguments;
            if (args == null || !m_bAcquisitionRunning || m_Experiment == null || m_Experiment.Properties == null)
            {
                return;
            }
            if (!m_Experiment.Properties.Actions.Contains(sender))
            {
                return;
            }

            double dPotential = args.NewPotential;
            if (m_Limits != null && m_Limits.AppliedVoltageScaleFactor != 0)
            {
                dPotential = dPotential / m_Limits.AppliedVoltageScaleFactor * m_Limits.VoltagePolarityMultiplier;
            }
            SetPotential(dPotential);
        }

        #endregion

        #region Diagnostics window

        /// <summary>
        /// Sends the typed command and lists the reply, newest first.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            string strCommand = txtCommand.Text.Trim();
            if (strCommand.Length == 0)
            {
                return;
            }
            SendAndList(strCommand);
        }

        private void SendAndList(string strCommand)
        {
            string strReply;
            if (SendIOCommand(strCommand, true))
            {
                strReply = GetResponse();
            }
            else
            {
                strReply = strCommand.ToUpper() + ": no reply";
            }
            DelegateWriteIntoLBResponseMethod(strReply);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            lbResponse.Items.Clear();
        }

        private void btnPoll_Click(object sender, EventArgs e)
        {
            SendAndList(m_cCmdStatus);
        }

        private void btnCellOn_Click(object sender, EventArgs e)
        {
            SendAndList("CELL ON");
        }

        private void btnCellOff_Click(object sender, EventArgs e)
        {
            SendAndList("CELL OFF");
        }

        private void btnInternal_Click(object sender, EventArgs e)
        {
            SendAndList("CPTH DUMMY");
        }

        private void btnExternal_Click(object sender, EventArgs e)
        {
            SendAndList("CPTH EXT");
        }

        private void btnAutoZero_Click(object sender, EventArgs e)
        {
            SendAndList("CADC ~1~");
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            ResetHardware();
        }

        private void btnLoadAll_Click(object sender, EventArgs e)
        {
            DownloadFirmware();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            GetLogFile();
        }

        /// <summary>
        /// Asks the main window for one more simulated instrument.
        /// </summary>
        private void AddSimulatorBtn_Click(object sender, EventArgs e)
        {
            if (m_MainForm != null)
            {
                m_MainForm.AddSimulator();
            }
        }

        private void OpenLinuxSystemConsoleBtn_Click(object sender, EventArgs e)
        {
            if (LinuxSystemConsole == null || LinuxSystemConsole.IsDisposed)
            {
                LinuxSystemConsole = new LinuxSystemConsoleForm(this);
            }
            LinuxSystemConsole.Show(this);
            LinuxSystemConsole.BringToFront();
        }

        /// <summary>
        /// Fetches a file from the instrument: the log file, or the file at the typed absolute
        /// path (GETFILE ~path~, the same pieces and end marker as the log file), and saves it
        /// where the user chooses.
        /// </summary>
        private void DownloadFileBtn_Click(object sender, EventArgs e)
        {
            if (DownloadFileFolderTypeCB.SelectedIndex == 0)
            {
                GetLogFile();
                return;
            }

            string strRemotePath = DownloadFileAbsolutePathTB.Text.Trim();
            if (strRemotePath.Length == 0)
            {
                return;
            }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.FileName = Path.GetFileName(strRemotePath.Replace('/', '\\'));
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                LockDevice();
                try
                {
                    using (FileStream fs = File.Create(dlg.FileName))
                    {
                        string strCommand = "GETFILE ~" + strRemotePath + "~";
                        while (true)
                        {
                            byte[] pPiece = GetDataFromInstrument(strCommand);
                            if (pPiece == null || Encoding.ASCII.GetString(pPiece) == "Invalid Command" || (pPiece.Length == 65 && Encoding.Default.GetString(pPiece, 0, "end of file".Length) == "end of file"))
                            {
                                break;
                            }
                            fs.Write(pPiece, 0, pPiece.Length);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DelegateWriteIntoLBResponseMethod(ex.Message);
                }
                UnlockDevice();
            }
        }

        /// <summary>
        /// The aging test shows the fan controller's session peaks once a second.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            IsAgingTestInProgress = !IsAgingTestInProgress;
            timerTest.Enabled = IsAgingTestInProgress;
            if (IsAgingTestInProgress && FanController != null)
            {
                FanController.ResetSessionValues();
            }
        }

        private void timerTest_Tick(object sender, EventArgs e)
        {
            if (FanController != null)
            {
                txtAgingTestPeakTemp.Text = FanController.SessionPeakTemperature.ToString();
                txtAgingTestMaxSpeed.Text = FanController.SessionMaxFanSpeed.ToString();
            }
        }

        private void btnResetAgingTestValues_Click(object sender, EventArgs e)
        {
            if (FanController != null)
            {
                FanController.ResetSessionValues();
            }
            txtAgingTestPeakTemp.Text = "";
            txtAgingTestMaxSpeed.Text = "";
        }

        /// <summary>
        /// This form is the device itself: closing the modeless window only hides it.
        /// </summary>
        private void Device_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && !Modal)
            {
                e.Cancel = true;
                Hide();
            }
        }

        #endregion
    }
}
