// Device stand-in: the program's own simulated instrument. It stands in for the instrument at the
// far end of the USB link and answers the same commands through the same WinUsbDeviceAbstract
// calls, so Device cannot tell it from a real one. Everything it measures is computed from a
// model cell (1 kOhm in series with 10 kOhm parallel to 10 uF) driven by the uploaded script on
// a clock; nothing is recorded or canned.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace WinUsbInterface
{
    /// <summary>
    /// The simulated instrument. A command written with SendViaBulkTransfer is answered at once;
    /// ReadDataReady and ReadViaBulkTransfer hand the answer out. After DEFN~len~ the next len
    /// bytes written are the script. STRT runs it: the script's steps are turned into legs
    /// (constant, ramp, AC frequency) whose points are computed lazily from the elapsed time of a
    /// Stopwatch whenever the program asks (STAT, NDAT, NDATB, DCDT ...), so there is no thread.
    /// Points leave as the big-endian 48-byte DC and 92-byte AC records VersaSTATData reads.
    /// </summary>
    internal sealed class WinUsbDeviceSimulator : WinUsbDeviceAbstract
    {
        #region constants

        // The model cell: R1 in series with R2 parallel to C.
        private const double cdR1 = 1000.0;
        private const double cdR2 = 10000.0;
        private const double cdC = 10e-6;

        /// <summary>
        /// Volts per converter count, the inverse of VersaSTATData's scaling: E = -raw * c and
        /// I = -raw * c * range.
        /// </summary>
        private const double cdADCConst = 20.0 / 65535.0 * 1.005;

        /// <summary>
        /// Full scale of each current range index, as VersaSTATData decodes status bits 0-3.
        /// Only indices 2 to 13 have offset rows there, so only those are reported.
        /// </summary>
        private static readonly double[] cdRanges = { 20, 2, 0.2, 0.02, 2e-3, 2e-4, 2e-5, 2e-6, 2e-7, 2e-8, 2e-9, 2e-10, 2e-11, 2e-12 };
        private const int ciFirstRangeIndex = 2;
        private const int ciLastRangeIndex = 13;

        private const ushort cusDCAcquisitionMode = 3;
        private const ushort cusACAcquisitionMode = 9;
        private const int ciDCRecordLength = 48;
        private const int ciACRecordLength = 92;

        // STAT flags (shared decision).
        private const uint cuiStatusRunning = 0x00000001;
        private const uint cuiStatusPaused = 0x00000002;
        private const uint cuiStatusMessageWaiting = 0x00000004;
        private const uint cuiStatusCellOn = 0x00200000;
        private const uint cuiStatusDataPresent = 0x08000000;

        /// <summary>
        /// Point status bit for a galvanostatic point (VersaSTATData's PStat/GStat mode bit).
        /// </summary>
        private const uint cuiPointGalvanostatic = 0x2000;

        /// <summary>
        /// Potential step between points of an analog (ANALOG) ramp, and the shortest time
        /// between points of any leg.
        /// </summary>
        private const double cdAnalogPotentialResolution = 0.001;
        private const double cdMinimumTimePerPoint = 0.0001;

        /// <summary>
        /// Time given to a step whose function is not modelled, and to an open circuit
        /// measurement (MEASROC), so that they still take time like on the instrument.
        /// </summary>
        private const double cdUnmodelledStepDuration = 0.1;
        private const double cdMeasureOCDuration = 0.1;

        /// <summary>
        /// At each AC frequency the measurement lasts this many periods plus the settling time.
        /// </summary>
        private const double cdACPeriodsPerPoint = 2.0;
        private const double cdACSettlingTime = 0.05;

        private const int ciMaximumLegsPerStep = 1000000;

        private const string cstrModel = "SIMULATOR";
        private const string cstrFirmwareVersion = "1.0";
        private const string cstrFirmwareBuild = "1";

        /// <summary>
        /// Option bits among the capability bits; the rest name the model.
        /// </summary>
        private const uint cuiOptionBits = VersaStatCommonDefinitions.CAPABILITIES_FRA |
                                           VersaStatCommonDefinitions.CAPABILITIES_LOW_CURRENT |
                                           VersaStatCommonDefinitions.CAPABILITIES_2AMP |
                                           VersaStatCommonDefinitions.CAPABILITIES_AAI |
                                           VersaStatCommonDefinitions.CAPABILITIES_BOOSTER |
                                           VersaStatCommonDefinitions.CAPABILITIES_FLOAT |
                                           VersaStatCommonDefinitions.CAPABILITIES_DAI;

        /// <summary>
        /// Nominal supply rails of the simulated board and its AuxOut output at zero (22), by
        /// self-test channel (CCOV ~n~).
        /// </summary>
        private static readonly Dictionary<int, double> cdRails = new Dictionary<int, double>
        {
            { 0, 15.0 }, { 1, -15.0 }, { 2, 5.0 }, { 3, 3.3 }, { 4, 3.3 }, { 5, 3.3 }, { 6, 1.5 },
            { 7, 1.216 }, { 8, 11.0 }, { 9, -11.0 }, { 12, 2.5 }, { 13, -2.5 }, { 14, 36.0 },
            { 15, -36.0 }, { 16, 3.3 }, { 17, -5.0 }, { 18, 12.0 }, { 19, -12.0 }, { 20, 5.0 }, { 22, 0.0 }
        };

        private static readonly CultureInfo EnUs = CultureInfo.GetCultureInfo("en-US");

        #endregion

        #region types

        private enum ControlKind
        {
            Potential,
            Current,
            Open,
            Load,
            Power
        }

        /// <summary>
        /// One command of the script, with the step number and action id markers before it.
        /// </summary>
        private sealed class ScriptPart
        {
            internal string Name;
            internal string[] Args;
            internal string Text;
            internal int StepNum;
            internal uint ActionId;
        }

        /// <summary>
        /// A stretch of time with one control law: a value going linearly from Start to End over
        /// Duration (Load: the load resistance; Power: the power). Points fall every TimePerPoint
        /// from the leg's start, the last one at or before its end; an impedance leg gives one AC
        /// point at its end.
        /// </summary>
        private sealed class Leg
        {
            internal ControlKind Kind;
            internal double Start;
            internal double End;
            internal double Duration;
            internal double TimePerPoint;
            internal bool NewSegment;
            internal bool Impedance;
            internal double Frequency;
            internal double Amplitude;
        }

        private sealed class StepPlan
        {
            internal List<Leg> Legs = new List<Leg>();
            internal bool MeasureOCAtEnd;

            internal double Duration
            {
                get
                {
                    double d = 0;
                    foreach (Leg leg in Legs)
                        d += leg.Duration;
                    return d;
                }
            }
        }

        /// <summary>
        /// What a step's "vs OC" and "vs Previous" refer to, and what a delay holds.
        /// </summary>
        private sealed class PlanContext
        {
            internal double OC;
            internal double LastAppliedE;
            internal double LastAppliedI;
            internal ControlKind HeldKind;
            internal double HeldValue;

            internal PlanContext Clone()
            {
                return (PlanContext)MemberwiseClone();
            }
        }

        #endregion

        #region Member variables

        private readonly object m_Lock = new object();
        private readonly Stopwatch m_Clock = new Stopwatch();

        private byte[] m_Reply = new byte[0];
        private int m_iReplyOffset = 0;

        private string m_strDevicePath = "";
        private uint m_uiCapabilities = VersaStatCommonDefinitions.CAPABILITIES_MODEL_100;

        // Front panel state.
        private bool m_bCellOn = false;
        private bool m_bGalvanostatic = false;
        private double m_dIdlePotential = 0;
        private double m_dIdleCurrent = 0;
        private int m_iCurrentRangeIndex = -1;     // -1: AUTO
        private bool m_bAutoIR = false;
        private bool m_bDummyCell = false;
        private bool m_bFloatMode = false;
        private double m_dDacOutput = 0;
        private uint m_uiDigitalAux = 0;
        private double m_dACAmplitude = 0;
        private double m_dACFrequency = 0;
        private bool m_bACEnabled = false;
        private bool m_bMaster = true;
        private bool m_bHardwareSync = false;
        private int m_iAutoRangeHighest = ciFirstRangeIndex;
        private int m_iAutoRangeLowest = ciLastRangeIndex;
        private string m_strPendingMessage = null;
        // A step that hands its text to the program (GMSG) waits for the acknowledgement (AMSG).
        private bool m_bMessageHold = false;

        // The cell: the capacitor voltage and the time it is valid at.
        private double m_dVc = 0;
        private double m_dCellPhysicalTime = 0;
        private double m_dCellExperimentTime = 0;

        // Script upload.
        private StringBuilder m_sbScript = new StringBuilder();
        private int m_iScriptBytesExpected = 0;
        private int m_iFirmwareBytesExpected = 0;
        private string m_strScript = "";

        // Sequence run.
        private List<ScriptPart> m_Parts = new List<ScriptPart>();
        private bool m_bRunning = false;
        private bool m_bPaused = false;
        private bool m_bDataPresent = false;
        private double m_dExperimentStart = 0;     // physical time of experiment time 0
        private double m_dPausedTotal = 0;
        private double m_dPauseStart = 0;
        private double m_dPlannedTotal = 0;
        private int m_iNextPart = 0;
        private ScriptPart m_CurrentPart = null;
        private StepPlan m_CurrentPlan = null;
        private int m_iLeg = 0;
        private double m_dLegStart = 0;
        private int m_iLegPoint = 0;
        private bool m_bLegStarted = false;
        private bool m_bPotentialOverride = false;
        private double m_dPotentialOverride = 0;
        private PlanContext m_Context = new PlanContext();
        private Dictionary<int, int> m_LoopCounters = new Dictionary<int, int>();
        private Dictionary<int, double> m_LoopBegin = new Dictionary<int, double>();
        private Dictionary<int, double> m_PartStart = new Dictionary<int, double>();
        private uint m_uiSegment = 0;
        private uint m_uiPoint = 0;

        // Records waiting to be read, oldest first; m_iHeadOffset bytes of the first were read.
        private LinkedList<byte[]> m_Records = new LinkedList<byte[]>();
        private int m_iHeadOffset = 0;
        private long m_lBytesWaiting = 0;

        // Log kept for GLS and GETLOGFILE.
        private StringBuilder m_sbLog = new StringBuilder();
        private int m_iLogReported = 0;
        private bool m_bLogFileSent = false;

        #endregion

        #region WinUsbDeviceAbstract

        public override bool GetDeviceHandle(string devicePathName)
        {
            lock (m_Lock)
            {
                m_strDevicePath = devicePathName ?? "";
                SerialNumber = SerialNumberFromPath(m_strDevicePath);
                // A handle value that is not invalid and owns nothing, so closing it releases
                // nothing.
                myDevInfo.deviceHandle = new SafeFileHandle(new IntPtr(1), false);
                m_Clock.Restart();
                m_dCellPhysicalTime = 0;
                Log("Opened " + m_strDevicePath);
                return true;
            }
        }

        public override bool InitializeDevice()
        {
            lock (m_Lock)
            {
                ResetInstrument();
                return true;
            }
        }

        public override bool SendViaBulkTransfer(ref byte[] buffer, uint bytesToWrite)
        {
            lock (m_Lock)
            {
                m_Reply = new byte[0];
                m_iReplyOffset = 0;

                if ((buffer == null) || myDevInfo.deviceHandle.IsInvalid)
                    return false;

                int iLength = (int)Math.Min(bytesToWrite, (uint)buffer.Length);

                if (m_iScriptBytesExpected > 0)
                {
                    // Script chunks after DEFN: characters as sent, byte for byte.
                    int iTake = Math.Min(iLength, m_iScriptBytesExpected);
                    for (int i = 0; i < iTake; i++)
                        m_sbScript.Append((char)buffer[i]);
                    m_iScriptBytesExpected -= iTake;
                    if (m_iScriptBytesExpected == 0)
                    {
                        m_strScript = m_sbScript.ToString();
                        Log("Script received, " + m_strScript.Length + " bytes");
                    }
                    m_Reply = Encoding.ASCII.GetBytes("OK");
                    return true;
                }

                if (m_iFirmwareBytesExpected > 0)
                {
                    // The image after FWLD: taken and dropped, a simulator has no firmware.
                    m_iFirmwareBytesExpected -= Math.Min(iLength, m_iFirmwareBytesExpected);
                    if (m_iFirmwareBytesExpected == 0)
                        Log("Firmware image received, not loaded");
                    m_Reply = Encoding.ASCII.GetBytes("OK");
                    return true;
                }

                string strCommand = Encoding.ASCII.GetString(buffer, 0, iLength);
                m_Reply = ProcessCommand(strCommand);
                return true;
            }
        }

        public override uint ReadDataReady()
        {
            lock (m_Lock)
            {
                return (uint)(m_Reply.Length - m_iReplyOffset);
            }
        }

        public override bool ReadViaBulkTransfer(ref byte[] buffer, uint bytesToRead, ref uint bytesRead)
        {
            lock (m_Lock)
            {
                bytesRead = 0;
                if (buffer == null)
                    return false;

                int iCount = (int)Math.Min(Math.Min(bytesToRead, (uint)buffer.Length), (uint)(m_Reply.Length - m_iReplyOffset));
                Array.Copy(m_Reply, m_iReplyOffset, buffer, 0, iCount);
                m_iReplyOffset += iCount;
                bytesRead = (uint)iCount;
                return true;
            }
        }

        public override void CloseDeviceHandle()
        {
            lock (m_Lock)
            {
                m_bRunning = false;
                m_bPaused = false;
                m_Clock.Stop();
                if (myDevInfo.deviceHandle != null && !myDevInfo.deviceHandle.IsInvalid)
                {
                    myDevInfo.deviceHandle.Close();
                    myDevInfo.deviceHandle.SetHandleAsInvalid();
                }
            }
        }

        #endregion

        #region test access

        /// <summary>
        /// Capability bits as an instrument that holds other options would report them. Only a
        /// test calls this; the program changes them through UPGR alone.
        /// </summary>
        internal void SetCapabilities(uint uiCapabilities)
        {
            lock (m_Lock)
            {
                m_uiCapabilities = uiCapabilities;
            }
        }

        #endregion

        #region commands

        private byte[] ProcessCommand(string strCommand)
        {
            Update();

            string strLine = strCommand.Trim();
            // A multi-channel prefix "<ch>~" is accepted and ignored: this instrument has one.
            int iTilde = strLine.IndexOf('~');
            if (iTilde > 0 && IsAllDigits(strLine.Substring(0, iTilde)))
                strLine = strLine.Substring(iTilde + 1);

            int iNameEnd = strLine.IndexOfAny(new char[] { ' ', '~' });
            string strName = (iNameEnd < 0 ? strLine : strLine.Substring(0, iNameEnd)).ToUpperInvariant();
            string[] astrArgs = iNameEnd < 0 ? new string[0] :
                strLine.Substring(iNameEnd).Split(new char[] { '~', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string strArg = astrArgs.Length > 0 ? astrArgs[0].ToUpperInvariant() : "";

            // However the upgrade code is written after it, an upgrade request starts with UPGR.
            if (strName.StartsWith("UPGR"))
                strName = "UPGR";

            switch (strName)
            {
                // Identification.
                case "GETNUMBEROFCHANNELS":
                    return Text(NumberOfChannels.ToString(CultureInfo.InvariantCulture));
                case "MODL":
                    return Text(cstrModel);
                case "SERN":
                    return Text(SerialNumber);
                case "VERS":
                    return Text(cstrFirmwareVersion + "~" + cstrFirmwareBuild + "~" +
                                cstrFirmwareVersion + "~" + cstrFirmwareBuild + "~" +
                                cstrFirmwareVersion + "~" + cstrFirmwareBuild);
                case "CAPS":
                    return Text(m_uiCapabilities.ToString(CultureInfo.InvariantCulture));
                case "OPTS":
                    return Text((m_uiCapabilities & cuiOptionBits).ToString(CultureInfo.InvariantCulture));
                case "CALB":
                    return Text("0");
                case "ADCO":
                    return Text(ADCOffsets());
                case "LCSN":
                    return Text("NONE");
                case "GRUI":
                    return Text(SerialNumber.PadLeft(12, '0'));

                // Status and data.
                case "STAT":
                    return Text(Status());
                case "NDAT":
                    return Text(m_Records.Count.ToString(CultureInfo.InvariantCulture));
                case "NDATB":
                    return Text(BytesOfWholeRecords(ParseInt(strArg, 0)).ToString(CultureInfo.InvariantCulture));
                case "DCDT":
                    return TakeData(ParseInt(strArg, 0));
                case "OPNC":
                    return Text(m_dVc.ToString("R", EnUs));

                // Script and run control.
                case "DEFN":
                    m_sbScript.Length = 0;
                    m_strScript = "";
                    m_iScriptBytesExpected = Math.Max(0, ParseInt(strArg, 0));
                    return Text("OK");
                case "FWLD":
                    // FWLD~size~, then size bytes of image.
                    m_iFirmwareBytesExpected = Math.Max(0, ParseInt(strArg, 0));
                    return Text("OK");
                case "EFCR":
                    ClearData();
                    return Text("OK");
                case "SSYM":
                    m_bMaster = (strArg == "1");
                    m_bHardwareSync = (astrArgs.Length > 1 && astrArgs[1] == "1");
                    return Text("OK");
                case "STRT":
                    StartSequence(0);
                    return Text("OK");
                case "STR2":
                    // The delay is in milliseconds.
                    StartSequence(ParseDouble(strArg, 0) / 1000.0);
                    return Text("OK");
                case "PAUS":
                    if (m_bRunning && !m_bPaused)
                    {
                        m_bPaused = true;
                        m_dPauseStart = Now();
                        Log("Paused");
                    }
                    return Text("OK");
                case "CONT":
                    if (m_bRunning && m_bPaused)
                    {
                        m_dPausedTotal += Now() - m_dPauseStart;
                        m_bPaused = false;
                        Log("Continued");
                    }
                    return Text("OK");
                case "SKIP":
                    SkipStep();
                    return Text("OK");
                case "STOP":
                    if (m_bRunning)
                    {
                        EndSequence();
                        Log("Stopped");
                    }
                    return Text("OK");
                case "RSET":
                    ResetInstrument();
                    Log("Reset");
                    return Text("OK");

                // Cell and control.
                case "CELL":
                    if (strArg == "ON")
                        SetCell(true);
                    else if (strArg == "OFF")
                        SetCell(false);
                    else
                        return Text(m_bCellOn ? "ON" : "OFF");
                    return Text("OK");
                case "MODE":
                    if (strArg == "GSTAT")
                        m_bGalvanostatic = true;
                    else if (strArg == "PSTAT")
                        m_bGalvanostatic = false;
                    return Text("OK");
                case "CPDR":
                    m_dIdlePotential = ParseDouble(strArg, m_dIdlePotential);
                    if (m_bRunning)
                    {
                        m_bPotentialOverride = true;
                        m_dPotentialOverride = m_dIdlePotential;
                    }
                    return Text("OK");
                case "CPOT":
                    // In GSTAT the value is scaled to the current range: 10 is full scale.
                    if (m_bGalvanostatic)
                        m_dIdleCurrent = ParseDouble(strArg, 0) * cdRanges[m_iCurrentRangeIndex < 0 ? 1 : m_iCurrentRangeIndex] / 10.0;
                    else
                        m_dIdlePotential = ParseDouble(strArg, m_dIdlePotential);
                    return Text("OK");
                case "IRNG":
                    m_iCurrentRangeIndex = (strArg == "AUTO") ? -1 : Math.Max(1, Math.Min(ciLastRangeIndex, RangeIndexFromText(strArg, 1)));
                    return Text("OK");
                case "AUTOIR":
                    m_bAutoIR = (strArg == "ENABLE");
                    return Text("OK");
                case "CPTH":
                    m_bDummyCell = (strArg == "DUMMY");
                    return Text("OK");
                case "DACO":
                    m_dDacOutput = ParseDouble(strArg, 0);
                    return Text("OK");
                case "SRDC":
                    m_dACAmplitude = ParseDouble(strArg, 0);
                    return Text("OK");
                case "SFRQ":
                    m_dACFrequency = ParseDouble(strArg, 0);
                    return Text("OK");
                case "EDSS":
                    m_bACEnabled = (strArg == "1");
                    return Text("OK");
                case "CMOD":
                case "FMOD":
                case "SVRT":
                case "FPGW":
                case "CADC":
                case "LOCATEINSTRUMENT":
                    return Text("OK");
                case "FLTM":
                    if (strArg == "ON")
                        m_bFloatMode = true;
                    else if (strArg == "OFF")
                        m_bFloatMode = false;
                    else
                        return Text(m_bFloatMode ? "ENABLED" : "DISABLED");
                    return Text("OK");
                case "CCOV":
                    {
                        double dRail;
                        if (cdRails.TryGetValue(ParseInt(strArg, -1), out dRail))
                            return Text(dRail.ToString("R", EnUs));
                        return Text("Invalid Command");
                    }

                // Messages and logs.
                case "GMSG":
                    return Text(m_strPendingMessage ?? "NONE");
                case "AMSG":
                    AcknowledgeMessage();
                    return Text("OK");
                case "GLS":
                    {
                        string strNew = m_sbLog.ToString(m_iLogReported, m_sbLog.Length - m_iLogReported);
                        m_iLogReported = m_sbLog.Length;
                        return Text(strNew.Length > 0 ? strNew.TrimEnd('\n') : "empty");
                    }
                case "GETLOGFILE":
                    if (!m_bLogFileSent && m_sbLog.Length > 0)
                    {
                        m_bLogFileSent = true;
                        return Encoding.ASCII.GetBytes(m_sbLog.ToString());
                    }
                    else
                    {
                        m_bLogFileSent = false;
                        return EndOfFileBlock();
                    }
                case "GETFILE":
                    // GETFILE ~path~: the simulator holds no files, so every file is empty.
                    return EndOfFileBlock();

                // Options are bought: an upgrade code is accepted only when valid, and the
                // licence check grants none here, so the capabilities stay as they are.
                case "UPGR":
                    return Text("0");
            }

            return Text("Invalid Command");
        }

        private static byte[] Text(string str)
        {
            return Encoding.ASCII.GetBytes(str);
        }

        /// <summary>
        /// The 65-byte block that ends a file transfer (GETLOGFILE, GETFILE).
        /// </summary>
        private static byte[] EndOfFileBlock()
        {
            byte[] abEnd = new byte[65];
            Encoding.ASCII.GetBytes("end of file").CopyTo(abEnd, 0);
            return abEnd;
        }

        private string Status()
        {
            double dE, dI;
            MeasureNow(out dE, out dI);

            uint uiFlags = 0;
            if (m_bRunning)
                uiFlags |= cuiStatusRunning;
            if (m_bPaused)
                uiFlags |= cuiStatusPaused;
            if (m_bCellOn)
                uiFlags |= cuiStatusCellOn;
            if (m_bDataPresent)
                uiFlags |= cuiStatusDataPresent;
            if (m_strPendingMessage != null)
                uiFlags |= cuiStatusMessageWaiting;

            int iPercent = 0;
            if (m_bRunning)
            {
                double dElapsed = Math.Max(0, m_dCellExperimentTime);
                iPercent = (m_dPlannedTotal > 0) ? (int)Math.Min(100.0, Math.Floor(100.0 * dElapsed / m_dPlannedTotal)) : 0;
            }
            else if (m_bDataPresent)
            {
                iPercent = 100;
            }

            int iStep = (m_bRunning && m_CurrentPart != null) ? Math.Max(0, m_CurrentPart.StepNum + 1) : 0;

            return dE.ToString("R", EnUs) + "~" + dI.ToString("R", EnUs) + "~" +
                   uiFlags.ToString(CultureInfo.InvariantCulture) + "~" +
                   iPercent.ToString(CultureInfo.InvariantCulture) + "~" +
                   iStep.ToString(CultureInfo.InvariantCulture);
        }

        private static string ADCOffsets()
        {
            // The simulated converters have no offset: 40 zeros, the layout of a unit without
            // the low current interface.
            string[] astr = new string[40];
            for (int i = 0; i < astr.Length; i++)
                astr[i] = "0";
            return string.Join(",", astr);
        }

        private void ResetInstrument()
        {
            m_bRunning = false;
            m_bPaused = false;
            m_CurrentPart = null;
            m_CurrentPlan = null;
            m_iScriptBytesExpected = 0;
            m_iFirmwareBytesExpected = 0;
            ClearData();
            m_bDataPresent = false;
            m_bCellOn = false;
            m_bGalvanostatic = false;
            m_dIdlePotential = 0;
            m_dIdleCurrent = 0;
            m_iCurrentRangeIndex = -1;
            m_bAutoIR = false;
            m_dDacOutput = 0;
            m_uiDigitalAux = 0;
            m_bACEnabled = false;
            m_iAutoRangeHighest = ciFirstRangeIndex;
            m_iAutoRangeLowest = ciLastRangeIndex;
            m_strPendingMessage = null;
            m_bMessageHold = false;
        }

        private void SetCell(bool bOn)
        {
            m_bCellOn = bOn;
        }

        private void Log(string str)
        {
            m_sbLog.Append(Now().ToString("0.000", CultureInfo.InvariantCulture) + " s: " + str + "\n");
        }

        #endregion

        #region data queue

        private void Enqueue(byte[] abRecord)
        {
            m_Records.AddLast(abRecord);
            m_lBytesWaiting += abRecord.Length;
        }

        private void ClearData()
        {
            m_Records.Clear();
            m_iHeadOffset = 0;
            m_lBytesWaiting = 0;
        }

        /// <summary>
        /// Bytes of the whole records waiting, oldest first, up to iMax.
        /// </summary>
        private int BytesOfWholeRecords(int iMax)
        {
            long lTotal = 0;
            bool bFirst = true;
            foreach (byte[] abRecord in m_Records)
            {
                int iLength = bFirst ? abRecord.Length - m_iHeadOffset : abRecord.Length;
                bFirst = false;
                if (lTotal + iLength > iMax)
                    break;
                lTotal += iLength;
            }
            return (int)lTotal;
        }

        /// <summary>
        /// Hands over the next iCount bytes waiting (fewer only if fewer are waiting) and ends
        /// the "data present" state once the run is over and everything has been read.
        /// </summary>
        private byte[] TakeData(int iCount)
        {
            int iTake = (int)Math.Max(0, Math.Min((long)iCount, m_lBytesWaiting));
            byte[] abOut = new byte[iTake];
            int iDone = 0;
            while (iDone < iTake)
            {
                byte[] abHead = m_Records.First.Value;
                int iPart = Math.Min(abHead.Length - m_iHeadOffset, iTake - iDone);
                Array.Copy(abHead, m_iHeadOffset, abOut, iDone, iPart);
                iDone += iPart;
                m_iHeadOffset += iPart;
                if (m_iHeadOffset >= abHead.Length)
                {
                    m_Records.RemoveFirst();
                    m_iHeadOffset = 0;
                }
            }
            m_lBytesWaiting -= iTake;

            if (!m_bRunning && m_lBytesWaiting == 0)
                m_bDataPresent = false;

            return abOut;
        }

        #endregion

        #region clock and cell

        private double Now()
        {
            return m_Clock.Elapsed.TotalSeconds;
        }

        /// <summary>
        /// Brings the cell and the running sequence up to the present.
        /// </summary>
        private void Update()
        {
            double dNow = Now();
            if (m_bRunning && !m_bPaused && !m_bMessageHold)
            {
                // Until a delayed start (STR2) begins, the cell stays under its front panel
                // control.
                if (m_dCellPhysicalTime < m_dExperimentStart)
                    IdleIntegrate(Math.Min(dNow, m_dExperimentStart));

                double dExperimentTime = dNow - m_dExperimentStart - m_dPausedTotal;
                if (dExperimentTime <= 0)
                    return;

                RunUntil(dExperimentTime);
                if (m_bRunning && !m_bMessageHold)
                {
                    m_dCellPhysicalTime = dNow;
                }
                else
                {
                    // The sequence ended, or began waiting for an acknowledgement, before now:
                    // the rest of the time is idle.
                    m_dCellPhysicalTime = Math.Min(dNow, m_dExperimentStart + m_dPausedTotal + m_dCellExperimentTime);
                    IdleIntegrate(dNow);
                }
            }
            else
            {
                IdleIntegrate(dNow);
            }

            if (!m_bRunning && m_lBytesWaiting == 0)
                m_bDataPresent = false;
        }

        private void IdleControl(out ControlKind kind, out double dValue)
        {
            if (m_bRunning && (m_bPaused || m_bMessageHold) && m_bCellOn)
            {
                // Paused or waiting for an acknowledgement: the instrument holds what it applied.
                CurrentControl(out kind, out dValue);
                return;
            }
            if (!m_bCellOn)
            {
                kind = ControlKind.Open;
                dValue = 0;
            }
            else if (m_bGalvanostatic)
            {
                kind = ControlKind.Current;
                dValue = m_dIdleCurrent;
            }
            else
            {
                kind = ControlKind.Potential;
                dValue = m_dIdlePotential;
            }
        }

        private void IdleIntegrate(double dNow)
        {
            double dH = dNow - m_dCellPhysicalTime;
            if (dH > 0)
            {
                ControlKind kind;
                double dValue;
                IdleControl(out kind, out dValue);
                Integrate(kind, dValue, 0, dH);
            }
            m_dCellPhysicalTime = Math.Max(m_dCellPhysicalTime, dNow);
        }

        /// <summary>
        /// Advances the capacitor voltage by dH seconds under a control whose value starts at
        /// dValue and changes by dSlope per second. For potential and current control the linear
        /// input has an exact solution: a particular solution that follows the input, plus the
        /// initial difference decaying with the cell's time constant.
        /// </summary>
        private void Integrate(ControlKind kind, double dValue, double dSlope, double dH)
        {
            if (dH <= 0)
                return;

            switch (kind)
            {
                case ControlKind.Potential:
                    {
                        double dTau = cdR1 * cdR2 * cdC / (cdR1 + cdR2);
                        double dK = cdR2 / (cdR1 + cdR2);
                        double dStart = dK * (dValue - dTau * dSlope);
                        double dEnd = dK * (dValue + dSlope * dH - dTau * dSlope);
                        m_dVc = dEnd + (m_dVc - dStart) * Math.Exp(-dH / dTau);
                        break;
                    }
                case ControlKind.Current:
                case ControlKind.Open:
                    {
                        double dCurrent = (kind == ControlKind.Open) ? 0 : dValue;
                        double dSlopeI = (kind == ControlKind.Open) ? 0 : dSlope;
                        double dTau = cdR2 * cdC;
                        double dStart = cdR2 * (dCurrent - dTau * dSlopeI);
                        double dEnd = cdR2 * (dCurrent + dSlopeI * dH - dTau * dSlopeI);
                        m_dVc = dEnd + (m_dVc - dStart) * Math.Exp(-dH / dTau);
                        break;
                    }
                case ControlKind.Load:
                    {
                        double dLoad = Math.Max(0, dValue);
                        double dTau = cdC / (1.0 / (cdR1 + dLoad) + 1.0 / cdR2);
                        m_dVc *= Math.Exp(-dH / dTau);
                        break;
                    }
                case ControlKind.Power:
                    {
                        // The current depends on the cell's own voltage: small steps.
                        double dTau = cdR2 * cdC;
                        int iSteps = (int)Math.Min(10000, Math.Ceiling(dH / (dTau / 50.0)));
                        double dStep = dH / Math.Max(1, iSteps);
                        for (int i = 0; i < Math.Max(1, iSteps); i++)
                        {
                            double dCurrent = PowerCurrent(dValue);
                            m_dVc = cdR2 * dCurrent + (m_dVc - cdR2 * dCurrent) * Math.Exp(-dStep / dTau);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// The current that draws power dPower from the cell terminals: R1*I^2 + Vc*I = P. When
        /// the cell cannot give that power, the current of its largest power.
        /// </summary>
        private double PowerCurrent(double dPower)
        {
            double dDiscriminant = m_dVc * m_dVc + 4 * cdR1 * dPower;
            if (dDiscriminant < 0)
                return -m_dVc / (2 * cdR1);
            return (-m_dVc + Math.Sqrt(dDiscriminant)) / (2 * cdR1);
        }

        /// <summary>
        /// Cell potential and current under a control of value dValue, now.
        /// </summary>
        private void Measure(ControlKind kind, double dValue, out double dE, out double dI)
        {
            switch (kind)
            {
                case ControlKind.Potential:
                    dE = dValue;
                    dI = (dValue - m_dVc) / cdR1;
                    break;
                case ControlKind.Current:
                    dI = dValue;
                    dE = m_dVc + dValue * cdR1;
                    break;
                case ControlKind.Load:
                    dI = -m_dVc / (cdR1 + Math.Max(0, dValue));
                    dE = m_dVc + dI * cdR1;
                    break;
                case ControlKind.Power:
                    dI = PowerCurrent(dValue);
                    dE = m_dVc + dI * cdR1;
                    break;
                default:
                    dI = 0;
                    dE = m_dVc;
                    break;
            }
        }

        private void MeasureNow(out double dE, out double dI)
        {
            ControlKind kind;
            double dValue;
            if (m_bRunning && !m_bPaused && !m_bMessageHold && m_CurrentPlan != null)
                CurrentControl(out kind, out dValue);
            else
                IdleControl(out kind, out dValue);
            Measure(kind, dValue, out dE, out dI);
        }

        #endregion

        #region sequence run

        private void StartSequence(double dDelay)
        {
            m_Parts = ParseScript(m_strScript);
            ClearData();
            m_bRunning = true;
            m_bPaused = false;
            m_bMessageHold = false;
            m_strPendingMessage = null;
            m_bDataPresent = true;
            m_dExperimentStart = Now() + Math.Max(0, dDelay);
            m_dPausedTotal = 0;
            m_dCellExperimentTime = 0;
            m_iNextPart = 0;
            m_CurrentPart = null;
            m_CurrentPlan = null;
            m_bPotentialOverride = false;
            m_LoopCounters.Clear();
            m_LoopBegin.Clear();
            m_PartStart.Clear();
            m_uiSegment = 0;
            m_uiPoint = 0;

            ControlKind kind;
            double dValue;
            IdleControl(out kind, out dValue);
            m_Context = new PlanContext();
            m_Context.OC = m_dVc;
            m_Context.LastAppliedE = m_bCellOn && !m_bGalvanostatic ? m_dIdlePotential : m_dVc;
            m_Context.LastAppliedI = m_bCellOn && m_bGalvanostatic ? m_dIdleCurrent : 0;
            m_Context.HeldKind = kind;
            m_Context.HeldValue = dValue;
            m_bCellOn = true;

            m_dPlannedTotal = PlannedDuration(0, new Dictionary<int, int>(), new Dictionary<int, double>(), 0, m_Context.Clone());
            Log("Started, " + m_Parts.Count + " script parts, " + m_dPlannedTotal.ToString("0.###", CultureInfo.InvariantCulture) + " s planned");
        }

        private void EndSequence()
        {
            m_bRunning = false;
            m_bPaused = false;
            m_bMessageHold = false;
            m_strPendingMessage = null;
            m_CurrentPart = null;
            m_CurrentPlan = null;
            m_bCellOn = false;
            Log("Sequence ended, " + m_uiPoint + " points");
        }

        private void SkipStep()
        {
            if (!m_bRunning || m_CurrentPlan == null)
                return;

            AcknowledgeMessage();
            double dNow = m_dCellExperimentTime;
            if (m_iLeg < m_CurrentPlan.Legs.Count)
                NoteApplied(m_Context, m_CurrentPlan.Legs[m_iLeg], LegValue(m_CurrentPlan.Legs[m_iLeg], dNow - m_dLegStart));
            FinishStep();
            m_dLegStart = dNow;
            m_dPlannedTotal = dNow + PlannedDuration(m_iNextPart, new Dictionary<int, int>(m_LoopCounters),
                                                     new Dictionary<int, double>(m_LoopBegin), dNow, m_Context.Clone());
            Log("Step skipped");
        }

        /// <summary>
        /// Holds the sequence at the step now starting until AMSG; the program fetches strText
        /// with GMSG. bCellOff: the step switches the cell off while it waits.
        /// </summary>
        private void HoldForMessage(string strText, bool bCellOff)
        {
            m_strPendingMessage = strText;
            m_bMessageHold = true;
            if (bCellOff)
                m_bCellOn = false;
            Log("Message waiting: " + strText);
        }

        /// <summary>
        /// AMSG: the message is taken and a sequence held for it goes on from where the step
        /// began waiting, with the cell on again.
        /// </summary>
        private void AcknowledgeMessage()
        {
            m_strPendingMessage = null;
            if (!m_bMessageHold)
                return;
            m_bMessageHold = false;
            m_bCellOn = true;
            m_dPausedTotal = Now() - m_dExperimentStart - m_dCellExperimentTime;
            if (m_bPaused)
                m_dPauseStart = Now();
            Log("Message acknowledged");
        }

        /// <summary>
        /// The control of the leg now running, at the present experiment time.
        /// </summary>
        private void CurrentControl(out ControlKind kind, out double dValue)
        {
            if (m_CurrentPlan == null || m_iLeg >= m_CurrentPlan.Legs.Count)
            {
                kind = m_Context.HeldKind;
                dValue = m_Context.HeldValue;
                return;
            }
            Leg leg = m_CurrentPlan.Legs[m_iLeg];
            kind = leg.Kind;
            dValue = LegValue(leg, m_dCellExperimentTime - m_dLegStart);
        }

        private double LegValue(Leg leg, double dLocalTime)
        {
            if (leg.Kind == ControlKind.Potential && leg.Start == leg.End && m_bPotentialOverride)
                return m_dPotentialOverride;
            if (leg.Duration <= 0)
                return leg.End;
            double dFraction = Math.Max(0, Math.Min(1, dLocalTime / leg.Duration));
            return leg.Start + (leg.End - leg.Start) * dFraction;
        }

        private double LegSlope(Leg leg)
        {
            if (leg.Duration <= 0 || (leg.Kind != ControlKind.Potential && leg.Kind != ControlKind.Current))
                return 0;
            if (leg.Kind == ControlKind.Potential && leg.Start == leg.End && m_bPotentialOverride)
                return 0;
            return (leg.End - leg.Start) / leg.Duration;
        }

        private void AdvanceCellTo(double dExperimentTime)
        {
            double dH = dExperimentTime - m_dCellExperimentTime;
            if (dH <= 0)
                return;
            ControlKind kind;
            double dValue;
            CurrentControl(out kind, out dValue);
            double dSlope = (m_CurrentPlan != null && m_iLeg < m_CurrentPlan.Legs.Count) ? LegSlope(m_CurrentPlan.Legs[m_iLeg]) : 0;
            Integrate(kind, dValue, dSlope, dH);
            m_dCellExperimentTime = dExperimentTime;
        }

        /// <summary>
        /// Runs the sequence up to experiment time dTime, emitting every point due by then.
        /// </summary>
        private void RunUntil(double dTime)
        {
            while (m_bRunning)
            {
                if (m_CurrentPlan == null)
                {
                    if (!BeginNextStep(m_dCellExperimentTime))
                    {
                        EndSequence();
                        return;
                    }
                    continue;
                }

                // The step waits for its message to be acknowledged; it stays the step running.
                if (m_bMessageHold)
                    return;

                if (m_iLeg >= m_CurrentPlan.Legs.Count)
                {
                    FinishStep();
                    continue;
                }

                Leg leg = m_CurrentPlan.Legs[m_iLeg];
                if (!m_bLegStarted)
                {
                    m_bLegStarted = true;
                    // The first points are segment 0; a new segment after them counts on.
                    if (leg.NewSegment && m_uiPoint > 0)
                        m_uiSegment++;
                }

                double dLegEnd = m_dLegStart + leg.Duration;
                int iPoints = 0;
                if (leg.TimePerPoint > 0)
                    iPoints = (int)Math.Floor(leg.Duration / leg.TimePerPoint + 1e-6);

                while (m_iLegPoint < iPoints)
                {
                    double dPointTime = m_dLegStart + (m_iLegPoint + 1) * leg.TimePerPoint;
                    if (dPointTime > dTime)
                        break;
                    AdvanceCellTo(dPointTime);
                    EmitPoint(leg, dPointTime);
                    m_iLegPoint++;
                }

                if (dTime < dLegEnd)
                {
                    AdvanceCellTo(dTime);
                    return;
                }

                AdvanceCellTo(dLegEnd);
                NoteApplied(leg);
                m_iLeg++;
                m_dLegStart = dLegEnd;
                m_iLegPoint = 0;
                m_bLegStarted = false;
            }
        }

        private bool BeginNextStep(double dTime)
        {
            int iGuard = 0;
            while (m_iNextPart < m_Parts.Count && iGuard++ < 100000)
            {
                ScriptPart part = m_Parts[m_iNextPart];
                m_PartStart[m_iNextPart] = dTime;
                if (part.Name == "LOOPBAK")
                {
                    m_iNextPart = LoopTarget(m_iNextPart, part, m_LoopCounters, m_LoopBegin, m_PartStart, dTime);
                    continue;
                }

                m_CurrentPart = part;
                m_bPotentialOverride = false;
                Log("Step " + part.StepNum.ToString(CultureInfo.InvariantCulture) + ": " + part.Name);
                m_CurrentPlan = BuildPlan(part, m_Context, false);
                m_iLeg = 0;
                m_dLegStart = dTime;
                m_iLegPoint = 0;
                m_bLegStarted = false;
                m_iNextPart++;
                return true;
            }
            return false;
        }

        private void FinishStep()
        {
            if (m_CurrentPlan != null && m_CurrentPlan.MeasureOCAtEnd)
            {
                double dE, dI;
                Measure(ControlKind.Open, 0, out dE, out dI);
                m_Context.OC = dE;
            }
            m_CurrentPlan = null;
            m_CurrentPart = null;
            m_bPotentialOverride = false;
        }

        /// <summary>
        /// What a finished leg leaves applied, for "vs Previous" and for a following delay.
        /// </summary>
        private void NoteApplied(Leg leg)
        {
            NoteApplied(m_Context, leg, LegValue(leg, leg.Duration));
        }

        private static void NoteApplied(PlanContext context, Leg leg, double dEndValue)
        {
            switch (leg.Kind)
            {
                case ControlKind.Potential:
                    context.LastAppliedE = dEndValue;
                    context.HeldKind = ControlKind.Potential;
                    context.HeldValue = dEndValue;
                    break;
                case ControlKind.Current:
                    context.LastAppliedI = dEndValue;
                    context.HeldKind = ControlKind.Current;
                    context.HeldValue = dEndValue;
                    break;
                default:
                    context.HeldKind = ControlKind.Open;
                    context.HeldValue = 0;
                    break;
            }
        }

        /// <summary>
        /// LoopBak(back, repeats, seconds) at index iIndex: jumps back over "back" script parts
        /// while repeats remain and, when seconds is not 0, while less than that time has passed
        /// since the loop began. A finished loop forgets its count, so an enclosing loop runs it
        /// afresh. A body that took no time is not repeated.
        /// </summary>
        private static int LoopTarget(int iIndex, ScriptPart part, Dictionary<int, int> counters, Dictionary<int, double> begins,
                                      Dictionary<int, double> partStarts, double dTime)
        {
            int iBack = (int)ParseDouble(Arg(part, 0), 0);
            int iRepeats = (int)ParseDouble(Arg(part, 1), 0);
            double dSeconds = ParseDouble(Arg(part, 2), 0);

            if (!counters.ContainsKey(iIndex))
            {
                counters[iIndex] = iRepeats;
                double dBegin;
                begins[iIndex] = partStarts.TryGetValue(iIndex - iBack, out dBegin) ? dBegin : dTime;
            }

            int iRemaining = counters[iIndex];
            double dLoopBegin = begins[iIndex];
            bool bInTime = (dSeconds <= 0) || (dTime - dLoopBegin < dSeconds);
            if (iBack >= 1 && iBack <= iIndex && iRemaining > 0 && bInTime && dTime > dLoopBegin)
            {
                counters[iIndex] = iRemaining - 1;
                return iIndex - iBack;
            }

            counters.Remove(iIndex);
            begins.Remove(iIndex);
            return iIndex + 1;
        }

        /// <summary>
        /// Time the sequence takes from part iIndex on, for the percent done.
        /// </summary>
        private double PlannedDuration(int iIndex, Dictionary<int, int> counters, Dictionary<int, double> begins, double dTime, PlanContext context)
        {
            Dictionary<int, double> partStarts = new Dictionary<int, double>();
            double dStart = dTime;
            int iGuard = 0;
            while (iIndex < m_Parts.Count && iGuard++ < 1000000)
            {
                ScriptPart part = m_Parts[iIndex];
                partStarts[iIndex] = dTime;
                if (part.Name == "LOOPBAK")
                {
                    iIndex = LoopTarget(iIndex, part, counters, begins, partStarts, dTime);
                    continue;
                }
                StepPlan plan = BuildPlan(part, context, true);
                foreach (Leg leg in plan.Legs)
                {
                    dTime += leg.Duration;
                    NoteApplied(context, leg, leg.End);
                }
                iIndex++;
            }
            return dTime - dStart;
        }

        private void EmitPoint(Leg leg, double dTime)
        {
            double dValue = LegValue(leg, dTime - m_dLegStart);
            double dE, dI;
            Measure(leg.Kind, dValue, out dE, out dI);

            ulong ulMicroSeconds = (ulong)Math.Max(0, Math.Round(dTime * 1e6));
            uint uiActionId = m_CurrentPart != null ? m_CurrentPart.ActionId : 0;
            bool bGalvanostatic = (leg.Kind == ControlKind.Current || leg.Kind == ControlKind.Power || leg.Kind == ControlKind.Load);
            m_uiPoint++;

            // Both records carry the DC current cathodic positive, opposite to STAT's reply; the
            // program turns it round under its default convention (cathodic negative).
            if (leg.Impedance)
            {
                // Z = R1 + R2 / (1 + j w R2 C)
                double dW = 2 * Math.PI * leg.Frequency;
                double dA = dW * cdR2 * cdC;
                double dZre = cdR1 + cdR2 / (1 + dA * dA);
                double dZim = -cdR2 * dA / (1 + dA * dA);
                double dZ2 = dZre * dZre + dZim * dZim;
                double dEre, dEim, dIre, dIim;
                if (bGalvanostatic)
                {
                    dIre = leg.Amplitude;
                    dIim = 0;
                    dEre = leg.Amplitude * dZre;
                    dEim = leg.Amplitude * dZim;
                }
                else
                {
                    dEre = leg.Amplitude;
                    dEim = 0;
                    dIre = leg.Amplitude * dZre / dZ2;
                    dIim = -leg.Amplitude * dZim / dZ2;
                }
                double dPeak = Math.Abs(dI) + Math.Sqrt(2) * Math.Sqrt(dIre * dIre + dIim * dIim);
                uint uiStatus = (uint)ChooseRange(dPeak) | (bGalvanostatic ? cuiPointGalvanostatic : 0);

                MemoryStream ms = new MemoryStream(ciACRecordLength);
                BinaryWriter w = new BinaryWriter(ms);
                w.Write(ByteSwap.swap(cusACAcquisitionMode));
                w.Write(ByteSwap.swap((ushort)0));
                w.Write(ByteSwap.swap(ulMicroSeconds));
                w.Write(ByteSwap.swap(m_uiPoint));
                w.Write(ByteSwap.swap(m_uiSegment));
                w.Write(ByteSwap.swap(uiStatus));
                WriteFloat(w, dE);
                WriteFloat(w, dEre);
                WriteFloat(w, dEim);
                WriteFloat(w, dZre);
                WriteFloat(w, dZim);
                WriteFloat(w, 0);      // E2
                WriteFloat(w, 0);
                WriteFloat(w, 0);
                WriteFloat(w, 0);      // Z2
                WriteFloat(w, 0);
                WriteFloat(w, leg.Frequency);
                WriteFloat(w, -dI);
                WriteFloat(w, dIre);
                WriteFloat(w, dIim);
                WriteFloat(w, leg.Amplitude);
                w.Write(ByteSwap.swap(0));           // aux input
                w.Write(ByteSwap.swap(uiActionId));
                w.Flush();
                Enqueue(ms.ToArray());
            }
            else
            {
                int iRange = ChooseRange(Math.Abs(dI));
                uint uiStatus = (uint)iRange | (bGalvanostatic ? cuiPointGalvanostatic : 0);

                MemoryStream ms = new MemoryStream(ciDCRecordLength);
                BinaryWriter w = new BinaryWriter(ms);
                w.Write(ByteSwap.swap(cusDCAcquisitionMode));
                w.Write(ByteSwap.swap((ushort)0));
                w.Write(ByteSwap.swap(ulMicroSeconds));
                w.Write(ByteSwap.swap(m_uiPoint));
                w.Write(ByteSwap.swap(m_uiSegment));
                w.Write(ByteSwap.swap(uiStatus));
                w.Write(ByteSwap.swap(ToCounts(-dE / cdADCConst)));
                w.Write(ByteSwap.swap(0));           // E2: no second electrometer
                w.Write(ByteSwap.swap(ToCounts(dI / (cdADCConst * cdRanges[iRange]))));
                WriteFloat(w, (leg.Kind == ControlKind.Potential || leg.Kind == ControlKind.Current) ? dValue : 0);
                w.Write(ByteSwap.swap(0));           // aux input
                w.Write(ByteSwap.swap(uiActionId));
                w.Flush();
                Enqueue(ms.ToArray());
            }
        }

        private static void WriteFloat(BinaryWriter w, double dValue)
        {
            byte[] ab = BitConverter.GetBytes((float)dValue);
            Array.Reverse(ab);
            w.Write(ab);
        }

        private static int ToCounts(double dCounts)
        {
            return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, Math.Round(dCounts)));
        }

        /// <summary>
        /// The most sensitive range (highest index) whose full scale holds the current, within
        /// the limits AUTOCRS set.
        /// </summary>
        private int ChooseRange(double dCurrent)
        {
            for (int i = m_iAutoRangeLowest; i > m_iAutoRangeHighest; i--)
            {
                if (dCurrent <= cdRanges[i])
                    return i;
            }
            return m_iAutoRangeHighest;
        }

        #endregion

        #region script

        /// <summary>
        /// Splits the script into its commands, NAME(arg,arg,...), each after its optional
        /// StepNum[i] and ActionId[n] markers. A command's closing parenthesis is the first one
        /// followed by the end, a marker or the next command, so message texts may hold commas.
        /// </summary>
        private static List<ScriptPart> ParseScript(string strScript)
        {
            List<ScriptPart> parts = new List<ScriptPart>();
            int iStep = -1;
            uint uiActionId = 0;
            int i = 0;
            strScript = strScript ?? "";

            while (i < strScript.Length)
            {
                if (char.IsWhiteSpace(strScript[i]))
                {
                    i++;
                    continue;
                }

                int iValue;
                if (ReadMarker(strScript, ref i, "StepNum[", out iValue))
                {
                    iStep = iValue;
                    continue;
                }
                if (ReadMarker(strScript, ref i, "ActionId[", out iValue))
                {
                    uiActionId = (uint)Math.Max(0, iValue);
                    continue;
                }

                int iOpen = strScript.IndexOf('(', i);
                if (iOpen < 0)
                    break;

                int iClose = -1;
                int iSearch = iOpen + 1;
                while (true)
                {
                    int iCandidate = strScript.IndexOf(')', iSearch);
                    if (iCandidate < 0)
                        break;
                    if (iClose < 0)
                        iClose = iCandidate;
                    if (IsCommandEnd(strScript, iCandidate + 1))
                    {
                        iClose = iCandidate;
                        break;
                    }
                    iSearch = iCandidate + 1;
                }
                if (iClose < 0)
                    break;

                ScriptPart part = new ScriptPart();
                part.Name = strScript.Substring(i, iOpen - i).Trim().ToUpperInvariant();
                part.Text = strScript.Substring(iOpen + 1, iClose - iOpen - 1);
                part.Args = part.Text.Split(',');
                for (int a = 0; a < part.Args.Length; a++)
                    part.Args[a] = part.Args[a].Trim();
                part.StepNum = iStep;
                part.ActionId = uiActionId;
                parts.Add(part);
                i = iClose + 1;
            }
            return parts;
        }

        private static bool ReadMarker(string str, ref int i, string strMarker, out int iValue)
        {
            iValue = 0;
            if (string.Compare(str, i, strMarker, 0, strMarker.Length, StringComparison.OrdinalIgnoreCase) != 0)
                return false;
            int iEnd = str.IndexOf(']', i + strMarker.Length);
            if (iEnd < 0)
                return false;
            iValue = ParseInt(str.Substring(i + strMarker.Length, iEnd - i - strMarker.Length), 0);
            i = iEnd + 1;
            return true;
        }

        private static bool IsCommandEnd(string str, int i)
        {
            while (i < str.Length && char.IsWhiteSpace(str[i]))
                i++;
            if (i >= str.Length)
                return true;
            if (string.Compare(str, i, "StepNum[", 0, 8, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            // Command names are seven letters, digits or underscores, then '('.
            int j = i;
            while (j < str.Length && (char.IsLetterOrDigit(str[j]) || str[j] == '_'))
                j++;
            return (j - i == 7) && (j < str.Length) && (str[j] == '(');
        }

        private static string Arg(ScriptPart part, int i)
        {
            return (i < part.Args.Length) ? part.Args[i] : "";
        }

        private static double ArgDouble(ScriptPart part, int i, double dDefault)
        {
            return ParseDouble(Arg(part, i), dDefault);
        }

        private static bool IsGalvanostatic(ScriptPart part)
        {
            foreach (string str in part.Args)
            {
                if (string.Equals(str, "GSTAT", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(str, "PSTAT", StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return false;
        }

        /// <summary>
        /// An applied value from its number and its reference: "vs OC" adds the open circuit
        /// potential (an open circuit current is 0), "vs Previous" the value applied last.
        /// </summary>
        private static double Resolve(PlanContext context, string strValue, string strVersus, bool bGalvanostatic)
        {
            double dValue = ParseDouble(strValue, 0);
            string strVs = (strVersus ?? "").Trim().ToUpperInvariant();
            if (strVs == "VS OC")
                return bGalvanostatic ? dValue : dValue + context.OC;
            if (strVs == "VS PREVIOUS")
                return dValue + (bGalvanostatic ? context.LastAppliedI : context.LastAppliedE);
            return dValue;
        }

        /// <summary>
        /// The legs of one script command. In a dry run (for the planned duration) it changes
        /// nothing else; otherwise the commands that set instrument state do so here.
        /// </summary>
        private StepPlan BuildPlan(ScriptPart part, PlanContext context, bool bDry)
        {
            StepPlan plan = new StepPlan();
            bool bGalvanostatic = IsGalvanostatic(part);
            ControlKind kind = bGalvanostatic ? ControlKind.Current : ControlKind.Potential;

            switch (part.Name)
            {
                case "DCSTATC":
                    {
                        // (value, vs, time per point, duration, ...); vs NONE: open circuit.
                        double dTimePerPoint = ArgDouble(part, 2, 0);
                        double dDuration = ArgDouble(part, 3, 0);
                        if (string.Equals(Arg(part, 1), "NONE", StringComparison.OrdinalIgnoreCase))
                            AddConstant(plan, ControlKind.Open, 0, dDuration, dTimePerPoint, true);
                        else
                            AddConstant(plan, kind, Resolve(context, Arg(part, 0), Arg(part, 1), bGalvanostatic), dDuration, dTimePerPoint, true);
                        break;
                    }
                case "DCRAMP_":
                    {
                        // (initial, vs, final, vs, rate or step, 0 or step time, acquisition, ...)
                        double dFrom = Resolve(context, Arg(part, 0), Arg(part, 1), bGalvanostatic);
                        double dTo = Resolve(context, Arg(part, 2), Arg(part, 3), bGalvanostatic);
                        AddScan(plan, kind, dFrom, dTo, ArgDouble(part, 4, 0), ArgDouble(part, 5, 0), Arg(part, 6), true);
                        break;
                    }
                case "DCRAPCV":
                case "DC_CV__":
                    {
                        // (E1, vs, E2, vs, E3, vs, rate or step, 0 or step time, cycles, acquisition, ...)
                        double dE1 = Resolve(context, Arg(part, 0), Arg(part, 1), bGalvanostatic);
                        double dE2 = Resolve(context, Arg(part, 2), Arg(part, 3), bGalvanostatic);
                        double dE3 = Resolve(context, Arg(part, 4), Arg(part, 5), bGalvanostatic);
                        int iCycles = Math.Max(1, (int)ArgDouble(part, 8, 1));
                        for (int c = 0; c < iCycles; c++)
                        {
                            AddScan(plan, kind, dE1, dE2, ArgDouble(part, 6, 0), ArgDouble(part, 7, 0), Arg(part, 9), true);
                            AddScan(plan, kind, dE2, dE3, ArgDouble(part, 6, 0), ArgDouble(part, 7, 0), Arg(part, 9), true);
                        }
                        break;
                    }
                case "EDCSTAT":
                    {
                        // (mode, value, vs, 0, NONE, power, direction, 0, load, time per point, 0, duration, ...)
                        double dTimePerPoint = ArgDouble(part, 9, 0);
                        double dDuration = ArgDouble(part, 11, 0);
                        double dPower = ArgDouble(part, 5, 0);
                        double dLoad = ArgDouble(part, 8, 0);
                        if (bGalvanostatic && dPower != 0)
                        {
                            if (Arg(part, 6).IndexOf("DIS", StringComparison.OrdinalIgnoreCase) >= 0)
                                dPower = -Math.Abs(dPower);
                            AddConstant(plan, ControlKind.Power, dPower, dDuration, dTimePerPoint, true);
                        }
                        else if (bGalvanostatic && dLoad > 0)
                        {
                            AddConstant(plan, ControlKind.Load, dLoad, dDuration, dTimePerPoint, true);
                        }
                        else if (string.Equals(Arg(part, 2), "NONE", StringComparison.OrdinalIgnoreCase))
                        {
                            // vs NONE: open circuit, as for DCSTATC.
                            AddConstant(plan, ControlKind.Open, 0, dDuration, dTimePerPoint, true);
                        }
                        else
                        {
                            AddConstant(plan, kind, Resolve(context, Arg(part, 1), Arg(part, 2), bGalvanostatic), dDuration, dTimePerPoint, true);
                        }
                        break;
                    }
                case "EDCRAMP":
                    {
                        // (mode, initial, vs, final, vs, 0, 0, 0, 0, 0, step, step time, ...)
                        double dFrom = Resolve(context, Arg(part, 1), Arg(part, 2), bGalvanostatic);
                        double dTo = Resolve(context, Arg(part, 3), Arg(part, 4), bGalvanostatic);
                        AddScan(plan, kind, dFrom, dTo, ArgDouble(part, 10, 0), ArgDouble(part, 11, 0), "", true);
                        break;
                    }
                case "DCPULSE":
                    {
                        // (initial, vs, final, vs, step, base time, pulse height, pulse time, ...):
                        // per period a point at the end of the base and at the end of the pulse.
                        double dFrom = Resolve(context, Arg(part, 0), Arg(part, 1), bGalvanostatic);
                        double dTo = Resolve(context, Arg(part, 2), Arg(part, 3), bGalvanostatic);
                        double dStep = Math.Abs(ArgDouble(part, 4, 0));
                        double dBaseTime = ArgDouble(part, 5, 0);
                        double dPulse = ArgDouble(part, 6, 0);
                        double dPulseTime = ArgDouble(part, 7, 0);
                        int iPeriods = (dStep > 0) ? (int)Math.Floor(Math.Abs(dTo - dFrom) / dStep + 1e-9) + 1 : 1;
                        double dSign = (dTo >= dFrom) ? 1 : -1;
                        for (int p = 0; p < iPeriods && plan.Legs.Count < ciMaximumLegsPerStep; p++)
                        {
                            double dBase = dFrom + dSign * p * dStep;
                            if (dBaseTime > 0)
                                AddConstant(plan, kind, dBase, dBaseTime, dBaseTime, p == 0);
                            if (dPulseTime > 0)
                                AddConstant(plan, kind, dBase + dPulse, dPulseTime, dPulseTime, p == 0 && dBaseTime <= 0);
                        }
                        break;
                    }
                case "FASTPUL":
                    {
                        // (E1, vs, t1, ... E5, vs, t5, levels used, time per point, cycles, ...)
                        int iLevels = Math.Max(1, Math.Min(5, (int)ArgDouble(part, 15, 5)));
                        double dTimePerPoint = ArgDouble(part, 16, 0);
                        int iCycles = Math.Max(1, (int)ArgDouble(part, 17, 1));
                        bool bFirst = true;
                        for (int c = 0; c < iCycles && plan.Legs.Count < ciMaximumLegsPerStep; c++)
                        {
                            for (int l = 0; l < iLevels; l++)
                            {
                                double dTime = ArgDouble(part, 3 * l + 2, 0);
                                if (dTime <= 0)
                                    continue;
                                AddConstant(plan, kind, Resolve(context, Arg(part, 3 * l), Arg(part, 3 * l + 1), bGalvanostatic), dTime, dTimePerPoint, bFirst);
                                bFirst = false;
                            }
                        }
                        break;
                    }
                case "ACSTATC":
                    {
                        // (amplitude, DC value, vs, ACIMP, mode, range, ..., start Hz, end Hz, spacing, count, ...)
                        double dStart = ArgDouble(part, 9, 0);
                        double dEnd = ArgDouble(part, 10, 0);
                        if (!string.Equals(Arg(part, 3), "ACIMP", StringComparison.OrdinalIgnoreCase) || dStart <= 0 || dEnd <= 0)
                        {
                            AddHold(plan, context, cdUnmodelledStepDuration);
                            break;
                        }
                        double dAmplitude = Math.Abs(ArgDouble(part, 0, 0));
                        double dDC = Resolve(context, Arg(part, 1), Arg(part, 2), bGalvanostatic);
                        double dCount = ArgDouble(part, 12, 10);
                        List<double> frequencies = new List<double>();
                        if (string.Equals(Arg(part, 11), "LINEAR", StringComparison.OrdinalIgnoreCase))
                        {
                            int n = Math.Max(1, (int)dCount);
                            for (int k = 0; k < n; k++)
                                frequencies.Add(n == 1 ? dStart : dStart + (dEnd - dStart) * k / (n - 1));
                        }
                        else
                        {
                            double dPerDecade = Math.Max(1, dCount);
                            double dDecades = Math.Log10(dEnd / dStart);
                            int n = (int)Math.Round(Math.Abs(dDecades) * dPerDecade) + 1;
                            for (int k = 0; k < n; k++)
                                frequencies.Add(dStart * Math.Pow(10, Math.Sign(dDecades) * k / dPerDecade));
                        }
                        bool bFirst = true;
                        foreach (double dFrequency in frequencies)
                        {
                            Leg leg = new Leg();
                            leg.Kind = kind;
                            leg.Start = leg.End = dDC;
                            leg.Duration = cdACPeriodsPerPoint / dFrequency + cdACSettlingTime;
                            leg.TimePerPoint = leg.Duration;
                            leg.NewSegment = bFirst;
                            leg.Impedance = true;
                            leg.Frequency = dFrequency;
                            leg.Amplitude = dAmplitude;
                            plan.Legs.Add(leg);
                            bFirst = false;
                        }
                        break;
                    }
                case "TIMEDLY":
                    {
                        // (1, seconds, name): the applied value is held, no points. (0, 1, text):
                        // a message prompt, the cell off until the text is acknowledged.
                        if (Arg(part, 0) != "0")
                            AddHold(plan, context, Math.Max(0, ArgDouble(part, 1, cdUnmodelledStepDuration)));
                        else if (!bDry)
                        {
                            int iFirst = part.Text.IndexOf(',');
                            int iSecond = (iFirst < 0) ? -1 : part.Text.IndexOf(',', iFirst + 1);
                            HoldForMessage((iSecond < 0) ? "" : part.Text.Substring(iSecond + 1), true);
                        }
                        break;
                    }
                case "MEASROC":
                    {
                        AddConstant(plan, ControlKind.Open, 0, cdMeasureOCDuration, 0, false);
                        plan.MeasureOCAtEnd = true;
                        break;
                    }
                case "SETDAC_":
                    if (!bDry)
                        m_dDacOutput = ArgDouble(part, 0, 0);
                    break;
                case "DIGIAUX":
                    if (!bDry)
                    {
                        uint uiBits = 0;
                        for (int b = 0; b < part.Args.Length; b++)
                            if (Arg(part, b) == "1")
                                uiBits |= (1u << b);
                        m_uiDigitalAux = uiBits;
                    }
                    break;
                case "MESSAGE":
                    // Text for the instrument's own display, which the simulator shows in its
                    // log; the program is not asked for anything.
                    if (!bDry)
                        Log("Display: " + part.Text.TrimEnd());
                    break;
                case "RUNAPPL":
                case "EMAIL__":
                    // "path,arguments,Yes|No" for Device.RunApplication and
                    // "to~subject~body~attach~server~user~password" for Device.SendEmail; the
                    // sequence goes on when the program acknowledges.
                    if (!bDry)
                        HoldForMessage(part.Text, false);
                    break;
                case "AUTOCRS":
                    if (!bDry)
                    {
                        // (largest range, smallest range, initial range); Auto: no limit.
                        m_iAutoRangeHighest = Math.Max(ciFirstRangeIndex, Math.Min(ciLastRangeIndex, RangeIndexFromText(Arg(part, 0), ciFirstRangeIndex)));
                        m_iAutoRangeLowest = Math.Max(ciFirstRangeIndex, Math.Min(ciLastRangeIndex, RangeIndexFromText(Arg(part, 1), ciLastRangeIndex)));
                        if (m_iAutoRangeLowest < m_iAutoRangeHighest)
                        {
                            int iSwap = m_iAutoRangeLowest;
                            m_iAutoRangeLowest = m_iAutoRangeHighest;
                            m_iAutoRangeHighest = iSwap;
                        }
                    }
                    break;
                case "RRDE___":
                    // (1, 0, id) on the disk, without hardware sync: the program is given the id
                    // and starts the ring before it acknowledges.
                    if (!bDry && Arg(part, 0) == "1" && Arg(part, 1) == "0")
                        HoldForMessage(Arg(part, 2), false);
                    break;
                default:
                    // Not modelled: the step still takes time, holding what is applied.
                    AddHold(plan, context, cdUnmodelledStepDuration);
                    break;
            }
            return plan;
        }

        private static void AddConstant(StepPlan plan, ControlKind kind, double dValue, double dDuration, double dTimePerPoint, bool bNewSegment)
        {
            if (dDuration <= 0)
                return;
            Leg leg = new Leg();
            leg.Kind = kind;
            leg.Start = leg.End = dValue;
            leg.Duration = dDuration;
            leg.TimePerPoint = (dTimePerPoint > 0) ? Math.Max(cdMinimumTimePerPoint, dTimePerPoint) : 0;
            leg.NewSegment = bNewSegment;
            plan.Legs.Add(leg);
        }

        private static void AddHold(StepPlan plan, PlanContext context, double dDuration)
        {
            AddConstant(plan, context.HeldKind, context.HeldValue, dDuration, 0, false);
        }

        /// <summary>
        /// A scan from dFrom to dTo: analog (ANALOG, or no step time) at rate dRateOrStep per
        /// second with a point every millivolt (or every thousandth of the larger current), or
        /// a staircase of steps dRateOrStep high and dStepTime long with a point at the end of
        /// each step.
        /// </summary>
        private static void AddScan(StepPlan plan, ControlKind kind, double dFrom, double dTo, double dRateOrStep, double dStepTime, string strAcquisition, bool bNewSegment)
        {
            double dSpan = Math.Abs(dTo - dFrom);
            double dRateOrStepAbs = Math.Abs(dRateOrStep);
            bool bAnalog = string.Equals(strAcquisition, "ANALOG", StringComparison.OrdinalIgnoreCase) || dStepTime <= 0;

            if (dRateOrStepAbs <= 0 || dSpan <= 0)
            {
                AddConstant(plan, kind, dTo, Math.Max(dStepTime, 0), dStepTime, bNewSegment);
                return;
            }

            if (bAnalog)
            {
                double dDuration = dSpan / dRateOrStepAbs;
                double dResolution = (kind == ControlKind.Potential) ? cdAnalogPotentialResolution : Math.Max(Math.Abs(dFrom), Math.Abs(dTo)) / 1000.0;
                int iPoints = Math.Max(1, (int)Math.Round(dSpan / dResolution));
                Leg leg = new Leg();
                leg.Kind = kind;
                leg.Start = dFrom;
                leg.End = dTo;
                leg.Duration = dDuration;
                leg.TimePerPoint = Math.Max(cdMinimumTimePerPoint, dDuration / iPoints);
                leg.NewSegment = bNewSegment;
                plan.Legs.Add(leg);
                return;
            }

            double dSign = (dTo >= dFrom) ? 1 : -1;
            int iSteps = (int)Math.Floor(dSpan / dRateOrStepAbs + 1e-9);
            for (int k = 0; k <= iSteps && plan.Legs.Count < ciMaximumLegsPerStep; k++)
                AddConstant(plan, kind, dFrom + dSign * k * dRateOrStepAbs, dStepTime, dStepTime, bNewSegment && k == 0);
            if (Math.Abs(dFrom + dSign * iSteps * dRateOrStepAbs - dTo) > 1e-12)
                AddConstant(plan, kind, dTo, dStepTime, dStepTime, false);
        }

        #endregion

        #region helpers

        /// <summary>
        /// A range text such as "2A", "2mA", "200NA" or "4pA" to the nearest range index (0 is
        /// 20 A); anything else (Auto) gives iDefault.
        /// </summary>
        private static int RangeIndexFromText(string strRange, int iDefault)
        {
            string str = (strRange ?? "").Trim().ToUpperInvariant();
            double dScale = 0;
            string strNumber = "";
            if (str.EndsWith("MA")) { dScale = 1e-3; strNumber = str.Substring(0, str.Length - 2); }
            else if (str.EndsWith("UA")) { dScale = 1e-6; strNumber = str.Substring(0, str.Length - 2); }
            else if (str.EndsWith("NA")) { dScale = 1e-9; strNumber = str.Substring(0, str.Length - 2); }
            else if (str.EndsWith("PA")) { dScale = 1e-12; strNumber = str.Substring(0, str.Length - 2); }
            else if (str.EndsWith("FA")) { dScale = 1e-15; strNumber = str.Substring(0, str.Length - 2); }
            else if (str.EndsWith("A")) { dScale = 1; strNumber = str.Substring(0, str.Length - 1); }

            double dValue = ParseDouble(strNumber, 0) * dScale;
            if (dValue <= 0)
                return iDefault;
            return Math.Max(0, (int)Math.Round(Math.Log10(cdRanges[0] / dValue)));
        }

        /// <summary>
        /// A decimal serial number from the path, the same for the same path and never 0.
        /// </summary>
        private static string SerialNumberFromPath(string strPath)
        {
            uint uiHash = 2166136261;
            foreach (char ch in strPath)
            {
                uiHash ^= ch;
                uiHash *= 16777619;
            }
            return (10000000u + uiHash % 89999999u).ToString(CultureInfo.InvariantCulture);
        }

        private static bool IsAllDigits(string str)
        {
            if (str.Length == 0)
                return false;
            foreach (char ch in str)
                if (!char.IsDigit(ch))
                    return false;
            return true;
        }

        private static double ParseDouble(string str, double dDefault)
        {
            double dValue;
            if (double.TryParse((str ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) && !double.IsNaN(dValue) && !double.IsInfinity(dValue))
                return dValue;
            return dDefault;
        }

        private static int ParseInt(string str, int iDefault)
        {
            double dValue = ParseDouble(str, double.NaN);
            if (double.IsNaN(dValue) || dValue > int.MaxValue || dValue < int.MinValue)
                return iDefault;
            return (int)dValue;
        }

        #endregion
    }
}
