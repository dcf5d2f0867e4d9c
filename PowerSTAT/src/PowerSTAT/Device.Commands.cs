using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT.Languages;
using System.Net.Mail;
using System.Net;
using System.Diagnostics;

namespace PowerSTAT
{
    //
    // Device (derives from Form)
    //
    public partial class Device : Form
    {
        public bool WaitingForExtAppExit { get; set; }

#region Properties

        /// <summary>
        /// DevicePath - returns the device path as defined by the kernel
        /// </summary>		
        public String DevicePath
        {
            get { return m_strDevicePath; }
        }

        /// <summary>
        /// Model - returns the device model
        /// </summary>		
        public String Model
        {
            get { return m_strModel; }
        }

        /// <summary>
        /// SerialNumber - returns the device serial number
        /// </summary>		
        public String SerialNumber
        {
            get { return m_strSerialNumber; }
        }

        /// <summary>
        /// Limits - returns set of limits pertaining to the instrument
        /// </summary>		
        public VersaStatLimits.Limits Limits
        {
            get { return m_Limits; }
        }

        /// <summary>
        /// Floating - returns whether instrument is floating or controlled
        /// </summary>		
        public bool Floating
        {
            get { return m_bIsFloating; }
        }

        /// <summary>
        /// LCI - returns whether unit has an LCI attached
        /// </summary>		
        public bool LowCurrentInterfacePresent
        {
            get { return m_bIsLCIPresent; }
        }

        /// <summary>
        /// LCI SN - returns the LCI serial number if attached
        /// </summary>		
        public String LowCurrentInterfaceSerialNumber
        {
            get { return m_strLCISerialNumber; }
        }

        /// <summary>
        /// TwoAmp - returns the method to calibrate the 2A or 4A Hardware
        /// </summary>		
        public bool TwoAmp
        {
            get { return m_bIs2A; }
        }

        /// <summary>
        /// VMC channel assignment
        /// </summary>	
        public String VMCChannel
        {
            get { return m_strVMCChannel; }
        }

        /// <summary>
        /// CalType - returns the method to calibrate the 2A or 4A Hardware
        /// </summary>		
        public int CalType
        {
            get
            {
                if (m_bIs2A)
                    return 1;

                // The serial number must parse as a number; a non-numeric serial throws here. For
                // example, "7" gives 0 and "12" gives 2 unless the unit is 2A, which gives 1.
                if (Convert.ToDouble(m_strSerialNumber) < 10)
                    return 0;

                return 2;
            }
        }

        /// <summary>
        /// Calibration - get/set the stored calibration uint (raw value of 8 bits from eeprom)
        /// </summary>
        public uint Calibration
        {
            get { return m_uiCalibration; }
            set { m_uiCalibration = value; }
        }

        /// <summary>
        /// Capabilities
        /// </summary>	
        public uint Capabilities
        {
            get { return m_uiCapabilities; }
        }

        /// <summary>
        /// Indicates whether the PMC SoM system is a PMC+ or DB3
        /// </summary>	
        public bool IsPmcSomDb3
        {
            get { return (m_uiCapabilities & 0x10000000u) != 0; }
        }

        /// <summary>
        /// VersaSTAT3
        /// </summary>	
        public bool VersaSTAT3
        {
            get { return m_bIsVersaSTAT3; }
        }

        /// <summary>
        /// VersaSTAT3F
        /// </summary>	
        public bool VersaSTAT3F
        {
            get { return m_bIsVersaSTAT3F; }
        }

        /// <summary>
        /// VersaSTAT4
        /// </summary>	
        public bool VersaSTAT4
        {
            get { return m_bIsVersaSTAT4; }
        }

        /// <summary>
        /// VersaSTATFamily
        /// </summary>	
        public bool VersaSTATFamily
        {
            get { return m_bIsVersaSTAT3 || m_bIsVersaSTAT3F || m_bIsVersaSTAT4; }
        }

        /// <summary>
        /// PMC200
        /// </summary>	
        public bool PMC200
        {
            get { return m_bIsPMC200; }
        }

        /// <summary>
        /// PMC500
        /// </summary>	
        public bool PMC500
        {
            get { return m_bIsPMC500; }
        }

        /// <summary>
        /// PMC500LO
        /// </summary>	
        public bool PMC500LO
        {
            get { return m_bIsPMC500LO; }
        }

        /// <summary>
        /// PMC500HI
        /// </summary>	
        public bool PMC500HI
        {
            get { return m_bIsPMC500HI; }
        }

        /// <summary>
        /// PMC1000
        /// </summary>	
        public bool PMC1000
        {
            get { return m_bIsPMC1000; }
        }

        /// <summary>
        /// PMC2000
        /// </summary>	
        public bool PMC2000
        {
            get { return m_bIsPMC2000; }
        }

        /// <summary>
        /// PMC2000A
        /// </summary>	
        public bool PMC2000A
        {
            get { return m_bIsPMC2000A; }
        }

        /// <summary>
        /// BRILAVEL3000
        /// </summary>	
        public bool BRILAVEL3000
        {
            get { return m_bIsBRILAVEL3000; }
        }

        /// <summary>
        /// BRILAVEL3000A
        /// </summary>	
        public bool BRILAVEL3000A
        {
            get { return m_bIsBRILAVEL3000A; }
        }

        /// <summary>
        /// P3KADXCH1
        /// </summary>	
        public bool P3KADXCH1
        {
            get { return m_bIsP3KADXCH1; }
        }

        /// <summary>
        /// P3KADXCH2
        /// </summary>	
        public bool P3KADXCH2
        {
            get { return m_bIsP3KADXCH2; }
        }

        /// <summary>
        /// BRILAVEL4000
        /// </summary>	
        public bool BRILAVEL4000
        {
            get { return m_bIsBRILAVEL4000; }
        }

        /// <summary>
        /// BRILAVEL4000Plus
        /// </summary>	
        public bool BRILAVEL4000Plus
        {
            get { return m_bIsBRILAVEL4000Plus; }
        }

        /// <summary>
        /// BRILAVEL4000A
        /// </summary>	
        public bool BRILAVEL4000A
        {
            get { return m_bIsBRILAVEL4000A; }
        }

        /// <summary>
        /// BRILAVEL4000Family
        /// </summary>	
        public bool BRILAVEL4000Family
        {
            get { return m_bIsBRILAVEL4000 || m_bIsBRILAVEL4000Plus || m_bIsBRILAVEL4000A; }
        }

        /// <summary>
        /// Has6WireMeasurement - Returns a TRUE value if the unit has 6-wire measurement potentials
        /// This includes PMC-2000 and BRILAVEL-3000 and all of their variants
        /// </summary>	
        public bool Has6WireMeasurement
        {
            get { return m_bIsPMC2000 || m_bIsBRILAVEL3000 || m_bIsPMC2000A || m_bIsBRILAVEL3000A || m_bIsP3KADXCH2; }
        }

        /// <summary>
        /// DLLVersion
        /// </summary>	
        public String DLLVersion
        {
            get { return m_strDLLVer; }
        }

        /// <summary>
        /// FirmwareVersion
        /// </summary>	
        public String FirmwareAVersion
        {
            get { return m_strFirmwareAVer; }
        }

        /// <summary>
        /// FirmwareVersion
        /// </summary>	
        public String FirmwareBVersion
        {
            get { return m_strFirmwareBVer; }
        }

        /// <summary>
        /// FirmwareVersion
        /// </summary>	
        public String FirmwareCVersion
        {
            get { return m_strFirmwareCVer; }
        }

        /// <summary>
        /// FirmwareBuild
        /// </summary>	
        public String FirmwareABuild
        {
            get { return m_strFirmwareABld; }
        }

        /// <summary>
        /// FirmwareBuild
        /// </summary>	
        public String FirmwareBBuild
        {
            get { return m_strFirmwareBBld; }
        }

        /// <summary>
        /// FirmwareBuild
        /// </summary>	
        public String FirmwareCBuild
        {
            get { return m_strFirmwareCBld; }
        }

        /// <summary>
        /// FirmwareVersion.FirmwareBuild
        /// </summary>	
        public String FirmwareAFullVersion
        {
            get { return m_strFirmwareAVer + "." + m_strFirmwareABld; }
        }

        /// <summary>
        /// FirmwareVersion.FirmwareBuild
        /// </summary>	
        public String FirmwareBFullVersion
        {
            get { return m_strFirmwareBVer + "." + m_strFirmwareBBld; }
        }

        /// <summary>
        /// FirmwareVersion.FirmwareBuild
        /// </summary>	
        public String FirmwareCFullVersion
        {
            get { return m_strFirmwareCVer + "." + m_strFirmwareCBld; }
        }

        /// <summary>
        /// MainForm - returns the mainform instance
        /// </summary>	
        public frmMain MainForm
        {
            get { return m_MainForm; }
        }

        /// <summary>
        /// Experiment - returns the current experiment
        /// </summary>	
        public Experiment Experiment
        {
            get { return m_Experiment; }
        }

        /// <summary>
        /// Data - returns the VersaSTATData instance
        /// </summary>	
        public VersaSTATData Data
        {
            get { return m_vsData; }
        }

        /// <summary>
        /// LastRequestedStatus
        /// </summary>	
        public String LastRequestedStatus
        {
            get { return m_LastRequestedStatus; }
        }

        /// <summary>
        /// ExperimentStatusPercentDone - returns the total percent done of the experiment
        /// its derived from two pieces of information reported to us from the device.  Percent
        /// of the current step in progress and the step number the device is currently on. This
        /// value will always be between 0 and 100.
        /// </summary>	
        public int ExperimentStatusPercentDone
        {
            get { return m_ExperimentStatusPercentDone; }
        }

        /// <summary>
        /// ExperimentStepNumberRealTime - returns the step number that is currently being performed
        /// by the device. This is used primarily to insert a marker when the transition from step to
        /// step occurs.  Plots plot data by index, so having a marker is required to insert a non-plot
        /// line.  It is important that the marker be in the correct location.
        /// </summary>	
        public int ExperimentStepNumberRealTime
        {
            get { return m_ExperimentStepNumberRealTime; }
        }

        /// <summary>
        /// ExperimentStepNumberDataTransfer - returns the step number of the data that is currently being transferred from the device
        /// to the PC.  In some cases the device will be running a new step while we are still transferring old data, the step
        /// that we are transferring data for is not necessarily the same as the step the device is currently running..and we
        /// need to know to being able to periodically update the generation of waveforms.
        /// </summary>	
        public int ExperimentStepNumberDataTransfer
        {
            get { return m_ExperimentStepNumberDataTransfer; }
        }

        /// <summary>
        /// GetFileName - returns the experiments filename
        /// </summary>	
        public String ExperimentFileName
        {
            get
            {
                if (Experiment != null)
                    return Experiment.FileName;
                return "";
            }
        }

        /// <summary>
        /// HardwareAttached 
        /// </summary>	
        public bool HardwareAttached
        {
            get { return m_bHardwareAttached; }
            set { m_bHardwareAttached = value; }
        }

        /// <summary>
        /// AcquisitionRunning 
        /// </summary>	
        public bool AcquisitionRunning 
        {
            get
            {
                return m_bAcquisitionRunning;
            }
            set
            {
                m_bAcquisitionRunning = value;
            }
        }

        /// <summary>
        /// OverlayWindowState 
        /// </summary>	
        public bool OverlayWindowState
        {
            get { return m_bOverlayWindowState; }
            set { m_bOverlayWindowState = value; }
        }

        /// <summary>
        /// StripChartWindowState 
        /// </summary>	
        public bool StripChartWindowState
        {
            get { return m_bStripChartWindowState; }
            set { m_bStripChartWindowState = value; }
        }

        /// <summary>
        /// DataViewWindowState 
        /// </summary>	
        public bool DataViewWindowState
        {
            get { return m_bDataViewWindowState; }
            set { m_bDataViewWindowState = value; }
        }

        /// <summary>
        /// ShowOverload  
        /// </summary>	
        public bool ShowOverload
        {
            get { return m_bShowOverload; }
            set { m_bShowOverload = value; }
        }

        public int OverloadState
        {
            get { return m_iOverloadState; }
            set { m_iOverloadState = value; }
        }

        public string OverloadMessage
        {
            get { return m_strOverloadMessage; }
        }

        /// <summary>
        /// RequestSaveState
        /// </summary>
        public bool RequestSaveState
        {
            get { return m_bRequestSaveState; }
            set { m_bRequestSaveState = value; }
        }

        private bool StartIssuedToOtherInst {get;set;}
#endregion Properties

        /// <summary>
        /// SendIOCommand - normal call to attempt to send a command to the 
        /// hardware.  
        /// </summary>	
        public bool SendIOCommand(String strCommand)
        {
            return SendIOCommand(strCommand, false);
        }

        /// <summary>
        /// SendIOCommand - overload of SendIOCommand that indicates whether the response is needed.
        /// by default this is false and when using the default call GetResponse() will return immediately.
        /// When called with "true" a mutex is obtained and GetResponse must be called for mutex to be
        /// released.
        /// </summary>	
        public bool SendIOCommand(String strCommand, bool bNeedResponse)
        {
            // The device lock is taken here and released below unless a response was asked for and
            // the send succeeded; in that case the caller must call GetResponse to release it, or
            // every later command will block.
            LockDevice();

            bool ret = false;
            m_strResponse = "";

            try
            {
                //check if we're open.
                if (IsOpen())
                {
                    if (VersaSTATDevice.NumberOfChannels > 1)
                    {
                        //since this dual instrument has more than one channel, we have to let it know
                        //which channel the command is being sent to
                        strCommand = m_uiChannelNumber.ToString() + "~" + strCommand;
                    }

                    // The channel prefix is added before upper-casing, so the whole string, prefix
                    // included, goes out in upper case. For example, channel 2 and "stop" become
                    // "2~STOP".
                    strCommand = strCommand.ToUpper();
                    
                    int iRetryCount = 0;
                    while (iRetryCount < 3)
                    {
                        UInt32 dwBytesWritten;
                        byte[] pBuffer;

                        System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                        pBuffer = asciiEncoding.GetBytes(strCommand);
                        // The byte count is taken from the string length, which matches the ASCII
                        // byte count because ASCII encoding writes one byte per character.
                        dwBytesWritten = Convert.ToUInt32(strCommand.Length);

                        VersaSTATDevice.SendViaBulkTransfer(ref pBuffer,dwBytesWritten);

                        uint uiResponseSize = ReadDataReadyViaBulkTransfer();
                        if (uiResponseSize > 0)
                        {
                            m_strResponse = ReadStringViaBulkTransfer(uiResponseSize);
                            // Check if valid
                            if (IsResponseValid(m_strResponse))
                            {
                                ret = true;
                            }
                            else
                            {
                                // An empty or missing reply closes the port, which also clears
                                // HardwareAttached and AcquisitionRunning; IsOpen then fails for
                                // every later command until the device is reopened.
                                CloseDevice();
                            }
                        }
                        else
                        {
                            CloseDevice();
                        }

                        // Retry only when the instrument answered exactly "Invalid Command"; any
                        // other answer, or a failed read, ends the loop at once. Each retry
                        // resends the same prefixed, upper-cased command.
                        if ((ret == false) || (m_strResponse != "Invalid Command"))
                            break;
                        else
                        {
                            iRetryCount++;
                            ret = false;
                        }
                    }

                    // After three "Invalid Command" answers the command is reported as sent, so
                    // callers carry on instead of treating the instrument as gone.
                    if ((iRetryCount == 3) && (m_strResponse == "Invalid Command"))       // ok, we can't send it...just follow through as if we did
                        ret = true;     
                }
            }
            catch (Exception)
            {
            }

            // if we aren't waiting for a response release because this function will not automatically release it.
            // release happens automatically when a response is recieved.
            // if we DO need a response keep the mutex because we've saved the response in m_strResponse
            if ((bNeedResponse == false) || (ret == false))
                UnlockDevice();

            return ret;
        }

        /// <summary>
        /// GetResponse - returns the last response received by the instrument if one has been
        /// requested by calling sendiocommand with bool bNeedResponse TRUE. This is automatically
        /// called by many other functions in this class.
        /// </summary>	
        public String GetResponse()
        {
            // Copy the response before unlocking, because the next SendIOCommand on another thread
            // clears m_strResponse once it holds the lock.
            string ret = m_strResponse;

            UnlockDevice();

            return ret;
        }

		private bool IsResponseValid(String strResponse)
		{
			bool bRet = false;

			if (strResponse != null)
			{
				if (strResponse.Length > 0)
				{
					bRet = true;
				}
			}
			return bRet;
		}

		/// <summary>
		/// Use this to determine if the device was locked up while
		/// closing.  This will probably never be used, but was added
		/// in case the instrument doesn't respond while we're closing
		/// the port...to prevent the app from closing before we allow
		/// time for the port to become unlocked.
		/// </summary>	
		public bool IsDeviceLockedUp()
		{
			if (CloseDeviceDateTime != DateTime.MinValue)
			{
				// The device counts as locked up only if more than 2000 ms have passed since
				// CloseDevice began.
				if ((DateTime.Now-CloseDeviceDateTime).TotalMilliseconds > 2000)
					return true;
			}

			return false;
		}

        /// <summary>
        /// CloseDevice - closes the communication port.
        /// </summary>	
        public void CloseDevice()
        {
            try
            {
                if (m_bDeviceOpen)
                {
                    // The open flag is cleared first, so a second CloseDevice call or a command
                    // sent meanwhile does nothing.
                    CloseDeviceDateTime = DateTime.Now;

                    m_bDeviceOpen = false;
                    m_bHardwareAttached = false;
                    m_bAcquisitionRunning = false;

                    try
                    {
                        if (VersaSTATDevice != null)
                        {
                            if (!VersaSTATDevice.myDevInfo.deviceHandle.IsInvalid)
                            {
                                VersaSTATDevice.CloseDeviceHandle();
                                VersaSTATDevice = null;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    if (FanController != null)
                    {
                        FanController.CloseCommunication();
                        FanController.CloseForm();
                    }

                    try
                    {
                        if (IsSimulator())
                        {
                            // For the simulator, its per-serial registry entries are removed on
                            // close; any missing key throws and is ignored, which skips the
                            // cleanup that follows.
                            RegistryKey rsk = Registry.CurrentUser.OpenSubKey("Software\\PAR\\BRILAVEL\\InstrumentOptions",true);
                            if (rsk.OpenSubKey(m_strSerialNumber) != null)
                            {
                                rsk.DeleteSubKeyTree(m_strSerialNumber);
                            }
                            rsk.Close();

                            rsk = Registry.CurrentUser.OpenSubKey("Software\\PAR\\BRILAVEL\\Grouping",true);
                            rsk.DeleteValue(m_strSerialNumber + "_Name");
                            rsk.DeleteValue(m_strSerialNumber + "_Path");
                            rsk.DeleteValue(m_strSerialNumber + "_Running");
                            rsk.Close();
                        }
                    }
                    catch (Exception )
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// IsOpen - returns whether the communication port has been opened 
        /// </summary>	
        public bool IsOpen()
        {
            return m_bDeviceOpen;
        }

        /// <summary>
        /// ResetHardware - resets the hardware...removes it from the user selection process
        /// and closes the communication port.
        /// </summary>	
        public void ResetHardware()
        {
            SendIOCommand("RSET");
            m_MainForm.RemoveVersaSTAT(this);
        }

        /// <summary>
        /// DefineSequence - sends the full experiment file to the instrument. Located in
        /// the main form because we need a live/max experiment file (not scan rate calculated).
        /// </summary>	
        public void DefineSequence(String strSequence, String strExperimentName)
        {
            // The lock is held across DEFN and all chunk writes so no other command can land
            // between them in the device's input stream. SendIOCommand takes the same lock inside,
            // so this depends on LockDevice allowing the same thread to lock again.
            LockDevice();

            try
            {
                // Each char is cast straight to a byte, so characters above 255 lose their high
                // bits; the DEFN size counts characters, which equals the bytes sent.
                int iExperimentSize = strSequence.Length;
                // Create buffer
                Byte[] pBuffer = new Byte[iExperimentSize];

                // Move chars into buffer for writing
                for (int i = 0; i < iExperimentSize; i++)
                    pBuffer[i] = (byte)strSequence[i];

                // Write experiment.
                // It appears that if you write to the device an amount
                // greater than 4K on USB, they'll be weird artifacts created
                // in the experiment file on the embedded device.  I don't know
                // why...I would have expected that USB would split it up into
                // smaller packets internally.  equal or less than 4K seems to
                // work.  
                //
                // For some reason, when the buffer is greater than 55196 the
                // upload just "hangs"...the communication port is closed, which
                // causes the window to "hang" for 2 seconds (while the upload completes???)
                // because the experiment file is too big...i need to break up the
                // buffer into smaller pieces (< 55196 and then write each part instead)!
                // 
                
                // Create the stream on the experiment file so 
                MemoryStream msFile = new MemoryStream(pBuffer);
                BinaryReader br = new BinaryReader(msFile);

                // The sequence is sent in 4000-byte chunks plus a remainder. For example, 9500
                // bytes gives 2 full chunks and a 1500-byte remainder, and an exact multiple of
                // 4000 sends no remainder.
                int iSequenceIterations = (int)msFile.Length / 4000;
                int iSequenceRemainder = (int)msFile.Length % 4000;

                // Tell the micro we want to define an experiment
                string strRequest = "DEFN~" + iExperimentSize.ToString() + "~";

                try
                {
                    // Make the request
                    if (SendIOCommand(strRequest))
                    {
                        // Delay a little...
                        System.Threading.Thread.Sleep(100);

                        // Write the full chunks of data
                        for (int idx = 0; idx < iSequenceIterations; idx++)
                        {
                            byte[] bytSequence = br.ReadBytes(4000);
                            SendData(bytSequence);
                        }
                        // Write any remainder that was left in the stream
                        if (iSequenceRemainder != 0)
                        {
                            byte[] bytSequence = br.ReadBytes(iSequenceRemainder);
                            SendData(bytSequence);
                        }
                    }
                }
                catch (Exception)
                {
                }
                
                br.Close();
                msFile.Close();
            }
            catch (Exception ex)
            {
            }

            UnlockDevice();
        }

        public void IssueStartToOtherInst(string rrdeId)
        {
            // StartIssuedToOtherInst makes the partner get only one start per run; DirectStart
            // clears the flag when this instrument itself starts.
            if (StartIssuedToOtherInst) return;

            ActionUIRRDE rrde = this.Experiment.Properties.GetRRDE(rrdeId);
            if (rrde != null)
            {
                ActionUI act2;
                string strREXP;
                Device d2 = rrde.GetOtherInstrumentAndTechnique(out act2, out strREXP);
                if (d2 != null)
                {
                    d2.DirectStart();
                    StartIssuedToOtherInst = true;
                }
            }
        }
        public void SendRRDEStuffToOtherInst()
        {
            List<ActionUIRRDE> l = this.Experiment.Properties.GetAllRRDE();
            if (l.Count == 0) return;

            // do some calculating, write file for the other instrument, send it to the second instrument

            Device otherInst = null;
            StringBuilder sbAdditionalChars = new StringBuilder();
            Device tempInstrumentForArrayAccess = this;
            bool bCreateExperimentFile = true;
            foreach (ActionUIRRDE r in l)
            {
                if (r == null) continue;
                ActionUI act;
                string strREXP;
                Device d = r.GetOtherInstrumentAndTechnique(out act, out strREXP);
                if (d != null && act != null)
                {
                    otherInst = d;
                    sbAdditionalChars.Append(strREXP);
                    // Only the first RRDE entry creates the partner's experiment file, named with
                    // a _Disk or _Ring suffix; later entries append their actions to that
                    // experiment.
                    if (bCreateExperimentFile)
                    {
                        string oExpFile = this.Experiment.FileName;
                        if (r.RRDEInfo.DiskPot.SerialNumber == d.SerialNumber)
                        {
                            // LastIndexOf returns -1 for a file name with no dot, and Insert then
                            // throws.
                            oExpFile = oExpFile.Insert(oExpFile.LastIndexOf("."), "_Disk");
                            // When the partner is the disk, float mode is queried on it instead of
                            // on this instrument.
                            tempInstrumentForArrayAccess = d;
                        }
                        else
                            oExpFile = oExpFile.Insert(oExpFile.LastIndexOf("."), "_Ring");
                        using (StreamWriter sw = File.CreateText(oExpFile))
                            MainForm.WriteDefaultFileData(sw);
                        d.CreateExperiment(act, oExpFile);
                        bCreateExperimentFile = false;
                    }
                    else
                        d.Experiment.AppendAction(act);
                }
            }

            if (otherInst != null)
            {
                otherInst.Save(true);
                otherInst.Experiment.Properties.AdditionalSequence = sbAdditionalChars.ToString();
                // If float mode is off it is turned on, and ResetFloatMode records that it must be
                // restored later.
                if (tempInstrumentForArrayAccess.SendIOCommand("FLTM", true))
                {
                    string res = tempInstrumentForArrayAccess.GetResponse();
                    if (res == "DISABLED")
                    {
                        tempInstrumentForArrayAccess.SendIOCommand("FLTM ON");
                        tempInstrumentForArrayAccess.ResetFloatMode = true;
                    }
                }

                // setup external data on graph windows (counter electrodes); may add other stuff in the future
                foreach (Graph g in this.Experiment.Graphs)
                {
                    if (g.IsRRDEType)
                    {
                        Graph.eAxis ax = Graph.eAxis.eY2Axis;
                        // The partner's data goes on the Y axis when it is the disk pot of the
                        // first RRDE entry, and on Y2 otherwise.
                        if (l[0].RRDEInfo.DiskPot.SerialNumber == otherInst.SerialNumber)
                            ax = Graph.eAxis.eYAxis;
                        g.ResetExternalData(ax, m_MainForm.GetUserIdFromDevice(otherInst), otherInst.ExperimentFileName);
                    }
                }

                // AdditionalSequence is set only for the duration of Start and then cleared, so
                // later starts of that experiment do not carry the RRDE extras.
                otherInst.Experiment.Start(true);
                otherInst.Experiment.Properties.AdditionalSequence = null;
                otherInst.Experiment.DefaultWindowsToBeCreated = true;
            }
        }

        /// <summary>
        /// SSYM sends two 0/1 flags: master, then hardware sync supported. DirectStart sends master
        /// with no hardware sync.
        /// </summary>
        private void SetSynchMode(bool bIsMaster, bool bHardwareSynchSupported)
        {
            string strMaster = bIsMaster ? "1" : "0";
            string strHardwareSynchSupported = bHardwareSynchSupported ? "1" : "0";

            SendIOCommand("SSYM~" +
                              strMaster + "~" +
                              strHardwareSynchSupported + "~");
        }

        /// <summary>
        /// HardwareSyncStart - sends the start hardware sync command
        /// </summary>	
        public void HardwareSyncStart(bool bIsMaster)
        {
            
            try
            {
                SetSynchMode(bIsMaster, true);
                SendIOCommand("STRT");
                AcquisitionRunning = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// DirectStart - sends the start command outside the hardware synching process.
        /// </summary>	
        public void DirectStart()
        {
            try
            {
                SetSynchMode(true, false);
                ShowExperimentName(Path.GetFileNameWithoutExtension(ExperimentFileName));
                SendIOCommand("STRT");
                AcquisitionRunning = true;
                StartIssuedToOtherInst = false;
            }
            catch (Exception ex)
            {
            }
        }

        public void DirectStartWithDelay(UInt64 ulDelay)
        {
            try
            {
                SetSynchMode(true, false);
                SendIOCommand("STR2 ~" +
                              ulDelay + "~");
                AcquisitionRunning = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stop - sends the stop command
        /// </summary>	
        public void Stop()
        {
            try
            {
                bool bIssueExternalDACO = false;
                // SynchStopInProgress is set on the partner before stopping it, so its Stop does
                // not turn around and stop this instrument again, which would recurse without end.
                if (SynchStopInProgress == false)
                {
                    ActionUIRRDE rrde = m_MainForm.GetRRDEOfThisInstrument(this);
                    if (rrde != null)
                    {
                        Device deviceToStop = null;
                        if (rrde.RRDEInfo.DiskPot.SerialNumber == SerialNumber)
                            deviceToStop = rrde.RRDEInfo.RingPot;
                        else if (rrde.RRDEInfo.RingPot.SerialNumber == SerialNumber)
                            deviceToStop = rrde.RRDEInfo.DiskPot;

                        if (deviceToStop != null && deviceToStop.AcquisitionRunning)
                        {
                            deviceToStop.SynchStopInProgress = true;
                            deviceToStop.Stop();
                            // If the partner is the ring, its DAC is zeroed right away. If the
                            // partner is the disk, this instrument is the ring, so it zeroes its
                            // own DAC after its own STOP.
                            if (deviceToStop.SerialNumber == rrde.RRDEInfo.RingPot.SerialNumber)
                                deviceToStop.SendIOCommand("DACO ~0~");
                            else
                                bIssueExternalDACO = true;
                            deviceToStop.SynchStopInProgress = false;
                        }
                    }
                }

                SendIOCommand("STOP");

                if (bIssueExternalDACO)
                    SendIOCommand("DACO ~0~");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Skip - sends the skip command
        /// </summary>	
        public void Skip()
        {
            try
            {
                SendIOCommand("SKIP");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// GetMessage - sends the get message command and gets the message 
        /// </summary>	
        public String GetMessage()
        {
            String strRet = "";
            try
            {
                if (SendIOCommand("GMSG", true))
                {
                    strRet = GetResponse();
                }
            }
            catch (Exception ex)
            {
            }

            return strRet;
        }

        /// <summary>
        /// GetRRDEUniqueId - sends the RRDE Id (12 byte like string). Instrument must be a PMC+/DB8 SoM
        /// </summary>	
        public String GetRRDEUniqueId()
        {
            String strRet = "";
            try
            {
                if (SendIOCommand("GRUI", true))
                {
                    strRet = GetResponse();
                }
            }
            catch (Exception ex)
            {
            }

            return strRet;
        }

        /// <summary>
        /// Acknowledge - sends the acknowledge command
        /// </summary>	
        public void Acknowledge()
        {
            // While an external program launched by RunApplication is still running, the message
            // must stay unacknowledged; ExtApp_Exited sends the AMSG when that program exits.
            if (WaitingForExtAppExit == true)
                return;

            try
            {
                // A response is asked for so the lock stays held until GetResponse below; this
                // keeps the acknowledge from interleaving with another thread's command.
                if (SendIOCommand("AMSG", true))
                {
                    // The result here does not matter.  Usually this function is called
                    // after you call GetMessage() - which will require a response. 
                    // However, if you call Acknowledge after you've already called GetMessage(),
                    // the mutex is free and it will be called here..otherwise we need to 
                    // wait for it to become freed by calling GetResponse() to clear the response
                    GetResponse();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Continue - sends the continue message
        /// </summary>	
        public void Continue()
        {
            try
            {
                SendIOCommand("CONT");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Pause - sends the pause message
        /// </summary>	
        public void Pause()
        {
            try
            {
                SendIOCommand("PAUS");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// SetPotential - sets the quiet potential while acquisition is in progress
        /// </summary>	
        public void SetPotential(double dNewPotential)
        {
            try
            {
                // The instrument expects a "." decimal separator whatever the PC's locale, so the
                // local separator is swapped for a dot.
                SendIOCommand("CPDR~" +
                              dNewPotential.ToString().Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") +
                              "~");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// GetNumPointsAvail - sends the get num bytes avail command and evaluates the response to
        /// determine how many points of data are avaialbe on the instrument to be transferred
        /// </summary>	
        public long GetNumPointsAvail()
        {
            long lRet = 0;
            String strResponse = "";

            if (IsOpen())
            {
                try
                {
                    if (SendIOCommand("NDAT", true))
                    {
                        strResponse = GetResponse();
                    }
                }
                catch (Exception ex)
                {
                }

                try
                {
                    if (IsResponseValid(strResponse))
                    {
                        // We should get back in the form of:
                        // 
                        // X~
                        // 
                        // Where X is the number of bytes available
                        lRet = Convert.ToInt32(strResponse);
                    }
                    else
                    {
                        lRet = 0;
                    }
                }
                catch (Exception ex)
                {
                    lRet = 0;
                }
            }

            return lRet;
        }

        /// <summary>
        /// GetNumBytesAvail - sends the get num bytes avail command and evaluates the response to
        /// determine how many bytes of data are avaialbe on the instrument to be transferred
        /// </summary>	
        public int GetNumBytesAvail(int MaxNumBytesToReportBack)
        {
            int iRet = 0;
            String strResponse = "";

            if (IsOpen())
            {
                try
                {
                    if (SendIOCommand("NDATB ~" +
                                      MaxNumBytesToReportBack + "~", true))
                    {
                        strResponse = GetResponse();
                    }
                }
                catch (Exception ex)
                {
                }

                try
                {
                    if (IsResponseValid(strResponse))
                    {
                        // We should get back in the form of:
                        // 
                        // X~
                        // 
                        // Where X is the number of bytes available
                        iRet = Convert.ToInt32(strResponse);
                    }
                    else
                    {
                        iRet = 0;
                    }
                }
                catch (Exception ex)
                {
                    iRet = 0;
                }
            }

            return iRet;
        }

        /// <summary>
        /// GetData - sends the get data command and returns the last response as bytes.
        /// The amount of data is defined by the size of the byte array passed to the 
        /// function.
        /// </summary>	
        public byte[] GetData(int iDataBytesAvailable)
        {
            LockDevice();

            // A count of zero returns an empty array without sending anything; a negative count
            // throws here, before the try.
            byte[] pBuffer = new byte[iDataBytesAvailable];

            try
            {
                // If bytes avaialable not 0
                if (iDataBytesAvailable > 0)
                {
                    byte[] pInnerBuffer = null;

                    int iBytesReceived = 0;
                    int iRetryCount = 0;

                    while (iBytesReceived < iDataBytesAvailable)
					{
						// The instrument is asked for at most 65535 bytes per DCDT. Larger totals
						// are pulled in 65535-byte pieces, and the last request asks for exactly
						// what remains.
						if ((iDataBytesAvailable-iBytesReceived) <= 65535)
						{
							pInnerBuffer = GetDataFromInstrument("DCDT ~" +
															  (iDataBytesAvailable-iBytesReceived) + "~");

							if (pInnerBuffer != null)
							{
								// The final piece is copied at the remaining length rather than
								// pInnerBuffer.Length, so a shorter reply throws, and the catch
								// below returns the partly filled buffer.
								Buffer.BlockCopy(pInnerBuffer,0,pBuffer,iBytesReceived,iDataBytesAvailable-iBytesReceived);
								break;
							}
							else
							{
								// Should retry?
								if (iRetryCount >= 2)
								{
									// Exit with error
									pBuffer = null;
									break;
								}
								else
									iRetryCount++;
							}
						}
						else
						{
							pInnerBuffer = GetDataFromInstrument("DCDT ~" +
															  65535u + "~");

							if (pInnerBuffer != null)
							{
                                // The retry count resets after each good piece, so the limit of
                                // three tries applies to each piece, not to the whole transfer.
                                iRetryCount = 0;
                                Buffer.BlockCopy(pInnerBuffer,0,pBuffer,iBytesReceived,pInnerBuffer.Length);
                                iBytesReceived += pInnerBuffer.Length;
							}
							else
							{
								// Should retry?
								if (iRetryCount >= 2)
								{
									// Exit with error
									pBuffer = null;
									break;
								}
								else
									iRetryCount++;
							}
						}
					}
                }
            }
            catch (Exception ex)
            {
            }
            
            UnlockDevice();

            return pBuffer;
        }

        public void GetLogFile()
        {
            LockDevice();

            try
            {
                string strLogFile;
                strLogFile = "C:\\My Data\\VersaStudio\\LogFile-" + m_strModel + "-" + SerialNumber + ".txt";

                StreamWriter sw = File.CreateText(strLogFile);

                while (true)
                {
                    // The lock held for the whole method keeps other commands from interleaving
                    // with the log blocks.
                    byte[] bLogData = GetDataFromInstrument("GETLOGFILE");
                        
                    // The instrument marks the end with a 65-byte block that starts with "end of
                    // file"; a null read also ends the loop so a failed transfer cannot spin
                    // forever.
                    if (bLogData == null || (bLogData.Length == 65 && Encoding.Default.GetString(bLogData, 0,"end of file".Length) == "end of file"))
                        break;

                    // Line feeds become CR LF so the log opens correctly in Windows text editors.
                    sw.Write(Encoding.Default.GetString(bLogData).Replace("\n", "\r\n"));
                }
                sw.Close();

                Process.Start(strLogFile);
            }

            catch (Exception ex)
            {
            }
 
            UnlockDevice();
        }

        /// <summary>
        /// CheckFwAndSwCompatability - Update VersaSTAT instruments to latest firmware
        /// as needed.
        /// </summary>	
        public bool CheckFwAndSwCompatability()
        {
            // The firmware check runs only for a user-selected instrument with hardware attached;
            // otherwise it returns false.
            if (bUserSelected && m_bHardwareAttached)
            {
                return UpdateFwOrSwIfNeeded(m_strSerialNumber);
            }

            return false;
        }

        /// <summary>
        /// Selected - returns whether this instrument has been selected to participate
        /// in the experiment
        /// </summary>	
        public bool Selected
        {
            get { return bUserSelected; }
            set
            {
                if (bUserSelected != value)
                {
                    bUserSelected = value;
#region SELECTION MANAGEMENT
                    if (this.Experiment != null)
                    {
                        if (bUserSelected)
                        {
                            // Default windows are built once, on the first selection; later
                            // selections only show the existing windows.
                            if (this.Experiment.DefaultWindowsToBeCreated)
                            {
                                this.Experiment.CreateDefaultWindows();
                                this.Experiment.TransferDataToUser(false);
                                this.Experiment.DefaultWindowsToBeCreated = false;
                            }
                            else
                                this.Experiment.ShowWindows();
                        }
                        else
                            this.Experiment.UndockExperimentWindows(true, true);
                    }
#endregion SELECTION MANAGEMENT

                    // if virtual device slot is empty, or devices are off
                    // put the guy that just got selected in there
                    if (MainForm.VirtualPotentiostat != null && bUserSelected)
                        MainForm.VirtualPotentiostat.Device = this;
                }
            }
        }

        /// <summary>
        /// RunApplication - starts an external application (executable).  utilizes the settings on the main menu
        /// EXTERNAL_APPLICATION_LOCATION and SEND_MESSAGE_WHEN_ANALYSIS_COMPLETE
        /// </summary>	
        public void RunApplication(String strParams)
        {
            String [] strTemp = strParams.Split(',');
                
            // The parameters must be exactly "path,arguments,Yes|No", so an argument string
            // containing a comma is rejected.
            if (strTemp.Length == 3)
            {
                String strFilenameAndLocation = strTemp[0];
                String strArguments = strTemp[1];
                bool bWaitUntilApplicationFinishes = false;

                if (strTemp[2] == "Yes")
                    bWaitUntilApplicationFinishes = true;

                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(strFilenameAndLocation, strArguments);
                System.Diagnostics.Process secondProcess = null;
                    
                try
                {
                    secondProcess = System.Diagnostics.Process.Start(psi);
                }
                catch (Exception)
                {
                    secondProcess = null;
                    MessageBox.Show(Languages.Strings.ErrorRunningApplication);
                }

                if (secondProcess != null)
                {
                    if (bWaitUntilApplicationFinishes)
                    {
                        // The exit handler runs on a thread pool thread, not the UI thread.
                        WaitingForExtAppExit = true;
                        secondProcess.EnableRaisingEvents = true;
                        secondProcess.Exited += new EventHandler(ExtApp_Exited);
                    }
                }
            }
            else
                MessageBox.Show(Languages.Strings.ErrorRunningApplication);
        }

        void ExtApp_Exited(object sender, EventArgs e)
        {
            try
            {
                // Acknowledge is skipped while WaitingForExtAppExit is set, so AMSG is sent
                // directly here. The flag is cleared only after the one second pause, which keeps
                // Acknowledge callers blocked meanwhile.
                if (SendIOCommand("AMSG", true))
                    GetResponse();
            }
            catch (Exception ex)
            {
            }
            Thread.Sleep(1000);
            m_iDisplayMessagesCount=0;
            WaitingForExtAppExit = false;
        }

        /// <summary>
        /// SendEmail - sends an email to the user including the experiment and properties
        /// </summary>	
        public void SendEmail(String strParameters)
        {
            if (strParameters.Length > 0)
            {
                String[] strTemp = strParameters.Split('~');

                // Despite the comment, indices 0 to 6 are read: recipient, subject suffix, body,
                // attach flag, SMTP host, user and password. With exactly six fields, reading
                // index 6 throws and the error is shown in a message box.
                if (strTemp.Length > 5)   // we might not need all six but at least five are used
                {
                    try
                    {

                        MailMessage message = new MailMessage("VersaStudio@lab-instruments.example", strTemp[0], Path.GetFileNameWithoutExtension(ExperimentFileName) + " " + strTemp[1], strTemp[2]); ;
                        SmtpClient sc = new SmtpClient(strTemp[4]);
                        sc.UseDefaultCredentials = false;
                        sc.Credentials = new NetworkCredential(strTemp[5], strTemp[6]);
                        sc.EnableSsl = true;

                        String strTempFile = "";
                        if (strTemp[3].ToUpper() == "YES")
                        {
                            strTempFile = Path.GetDirectoryName(ExperimentFileName);
                            // The attachment is a copy saved beside the experiment file with a
                            // "_.par" suffix, and it is deleted after sending. If the send fails,
                            // the copy is left behind.
                            strTempFile = strTempFile + '\\' + Path.GetFileNameWithoutExtension(ExperimentFileName) + "_.par";

                            this.Experiment.SaveToFile(true);
                            File.Copy(ExperimentFileName, strTempFile, true);

                            Attachment data = new Attachment(strTempFile, "application/octet-stream");

                            message.Attachments.Add(data);
                        }

                        sc.Send(message);
                        message.Dispose();
                        if (strTempFile != "")
                        {
                            File.Delete(strTempFile);
                            strTempFile = "";
                        }

                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        public void DoGetLogString()
        {
            if (HardwareAttached)
            {
                try
                {
                    if (SendIOCommand("GLS", true))
                    {
                        String ls = GetResponse();
                        // The instrument answers "empty" when it has no log text, and nothing is
                        // logged then.
                        if (ls != "empty")
                        {
                            CodeTracer.LogString(m_strModel + "::" + (m_strSerialNumber) + " Log:\n" + ls);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

    }//Device 

}// namespace PowerSTAT
