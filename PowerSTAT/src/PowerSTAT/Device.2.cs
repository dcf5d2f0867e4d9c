/*
 * Represents one connected instrument as a form, exposing its identity, model flags, firmware
 * versions and run state. It also carries the text command channel the rest of the program uses to
 * drive the instrument. SendIOCommand takes the device lock, sends an uppercased ASCII command
 * over bulk transfer and reads one reply; when the caller asks for a reply, the lock stays held
 * until GetResponse. Start, stop, pause, message, data, sequence-download and log methods are
 * built on that pair. Empty replies or no reply close the device through CloseDevice. The RRDE
 * methods coordinate this instrument with a paired instrument, building the partner's experiment,
 * starting it and stopping both together.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Windows.Forms;
using WinUsbInterface;
using System.Net.Mail;
using System.Net;
using System.Threading;
using PowerSTAT.Languages;

namespace PowerSTAT
{
    public partial class Device: Form
    {
        public string DevicePath
        {
            get { return m_strDevicePath; }
        }

        public string Model
        {
            get { return m_strModel; }
        }

        public string SerialNumber
        {
            get { return m_strSerialNumber; }
        }

      public VersaStatLimits.Limits Limits
      {
         get { return m_Limits; }
      }

      public bool WaitingForExtAppExit { get; set; }

        public bool Floating
        {
            get { return m_bIsFloating; }
        }

        public bool LowCurrentInterfacePresent
        {
            get { return m_bIsLCIPresent; }
        }

        public string LowCurrentInterfaceSerialNumber
        {
            get { return m_strLCISerialNumber; }
        }

        public bool TwoAmp
        {
            get { return m_bIs2A; }
        }

        public string VMCChannel
        {
            get { return m_strVMCChannel;  }
        }

      public int CalType
      {
         get
         {
            if ( m_bIs2A )
               return 1;
            else
            {
               // temp float/non-float
               if ( System.Convert.ToDouble( m_strSerialNumber ) < 10 )
                  return 0;

               return 2;
            }
         }
      }

        /// <summary>
        /// Settable from outside with no range check; the value is stored as given.
        /// </summary>
        public uint Calibration
        {
            get { return m_uiCalibration; }
            set { m_uiCalibration = value; }
        }

        public uint Capabilities
        {
            get { return m_uiCapabilities; }
        }

        public bool IsPmcSomDb3
        {
            // Tests the single bit 0x10000000 (bit 28) of the capability word; GetData uses this
            // flag to raise its per-request chunk size from 0xFFFF to 256 KB.
            get { return ( m_uiCapabilities & 0x10000000u ) != 0; }
        }

      public bool VersaSTAT3
      {
         get { return m_bIsVersaSTAT3; }
      }
      
      public bool VersaSTAT3F
      {
         get { return m_bIsVersaSTAT3F; }
      }
      
      public bool VersaSTAT4
      {
         get { return m_bIsVersaSTAT4; }
      }

      /// <summary>
      /// True when any one of the three family flags is set.
      /// </summary>
      public bool VersaSTATFamily
      {
         get { return m_bIsVersaSTAT3 || m_bIsVersaSTAT3F || m_bIsVersaSTAT4; }
      }
      
      public bool PMC200
      {
         get { return m_bIsPMC200; }
      }
      
      public bool PMC500
      {
         get { return m_bIsPMC500; }
      }
      
      public bool PMC500LO
      {
         get { return m_bIsPMC500LO; }
      }
      
      public bool PMC500HI
      {
         get { return m_bIsPMC500HI; }
      }
      
      public bool PMC1000
      {
         get { return m_bIsPMC1000; }
      }
      
      public bool PMC2000
      {
         get { return m_bIsPMC2000; }
      }
      
      public bool PMC2000A
      {
         get { return m_bIsPMC2000A; }
      }
      
      public bool BRILAVEL3000
      {
         get { return m_bIsBRILAVEL3000; }
      }
      
      public bool BRILAVEL3000A
      {
         get { return m_bIsBRILAVEL3000A; }
      }

      public bool P3KADXCH1
      {
         get { return m_bIsP3KADXCH1; }
      }
      
      public bool P3KADXCH2
      {
         get { return m_bIsP3KADXCH2; }
      }

      public bool BRILAVEL4000
      {
         get { return m_bIsBRILAVEL4000; }
      }
      
      public bool BRILAVEL4000Plus
      {
         get { return m_bIsBRILAVEL4000Plus; }
      }
      
      public bool BRILAVEL4000A
      {
         get { return m_bIsBRILAVEL4000A; }
      }

      public bool BRILAVEL4000Family
      {
         get { return m_bIsBRILAVEL4000 || m_bIsBRILAVEL4000Plus || m_bIsBRILAVEL4000A; }
      }

      /// <summary>
      /// True for exactly the five model flags listed; every other model reports no six-wire
      /// measurement.
      /// </summary>
      public bool Has6WireMeasurement
      {
      get { return m_bIsPMC2000 || m_bIsBRILAVEL3000 || m_bIsPMC2000A || m_bIsBRILAVEL3000A || m_bIsP3KADXCH2; }
      }

      public string DLLVersion
      {
         get { return m_strDLLVer; }
      }

      public string FirmwareAVersion
      {
         get { return m_strFirmwareAVer; }
      }

      public string FirmwareBVersion
      {
         get { return m_strFirmwareBVer; }
      }

      public string FirmwareCVersion
      {
         get { return m_strFirmwareCVer; }
      }

      public string FirmwareABuild
      {
         get { return m_strFirmwareABld; }
      }

      public string FirmwareBBuild
      {
         get { return m_strFirmwareBBld; }
      }

      public string FirmwareCBuild
      {
         get { return m_strFirmwareCBld; }
      }

      /// <summary>
      /// Joins version and build with a dot, e.g. version "1.2" and build "34" give "1.2.34"; a
      /// null part is concatenated as an empty string.
      /// </summary>
      public string FirmwareAFullVersion
      {
         get { return m_strFirmwareAVer + "." + m_strFirmwareABld; }
      }

      public string FirmwareBFullVersion
      {
         get { return m_strFirmwareBVer + "." + m_strFirmwareBBld; }
      }

      public string FirmwareCFullVersion
      {
         get { return m_strFirmwareCVer + "." + m_strFirmwareCBld; }
      }

      public frmMain MainForm
      {
         get { return m_MainForm; }
      }

      public Experiment Experiment
      {
            get { return m_Experiment; }
        }

        public VersaSTATData Data
        {
            get { return m_vsData; }
        }

        public string LastRequestedStatus
        {
            get { return m_LastRequestedStatus; }
        }

        public int ExperimentStatusPercentDone
        {
            get { return m_ExperimentStatusPercentDone; }
        }

        public int ExperimentStepNumberRealTime
        {
            get { return m_ExperimentStepNumberRealTime; }
        }

        public int ExperimentStepNumberDataTransfer
        {
            get { return m_ExperimentStepNumberDataTransfer; }
        }

        /// <summary>
        /// Returns an empty string, never null, when no experiment is loaded. DirectStart,
        /// SendRRDEStuffToOtherInst and SendEmail use this name.
        /// </summary>
        public string ExperimentFileName
        {
            get 
            {
                if( this.Experiment != null )
                {
                    return this.Experiment.FileName;
                }

                return "";
            }
        }
        
        /// <summary>
        /// Cleared by CloseDevice; CheckFwAndSwCompatability and DoGetLogString do nothing unless
        /// it is true.
        /// </summary>
        public bool HardwareAttached
        {
            get { return m_bHardwareAttached; }
            set { m_bHardwareAttached = value; }
        }


        /// <summary>
        /// Set to true by every start method without checking the replies, and cleared by
        /// CloseDevice; Stop reads the partner instrument's value to decide whether to stop it as
        /// well.
        /// </summary>
        public bool AcquisitionRunning
        {
            get { return m_bAcquisitionRunning; }
            set { m_bAcquisitionRunning = value; }
        }

      public bool OverlayWindowState
      {
         get { return m_bOverlayWindowState; }
         set { m_bOverlayWindowState = value; }
      }

      public bool StripChartWindowState
      {
         get { return m_bStripChartWindowState; }
         set { m_bStripChartWindowState = value; }
      }

      public bool DataViewWindowState
      {
         get { return m_bDataViewWindowState; }
         set { m_bDataViewWindowState = value; }
      }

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

        public bool RequestSaveState
        {
            get { return m_bRequestSaveState; }
            set { m_bRequestSaveState = value; }
        } 
      
      /// <summary>
      /// Guards IssueStartToOtherInst so the partner instrument is started at most once;
      /// DirectStart on this device clears it again.
      /// </summary>
      private bool StartIssuedToOtherInst
      {
         get; set;
      }
      
      /// <summary>
      /// Does not keep the reply: the lock is released inside, so GetResponse must not follow this
      /// overload.
      /// </summary>
      public bool SendIOCommand( string strCommand )
      {
          return SendIOCommand(strCommand, false);
      }

      /// <summary>
      /// Lock contract: the lock taken here is released before returning unless bNeedResponse is
      /// true and the send succeeded. In that case the caller must call GetResponse, which releases
      /// it. Returns false when the device is closed, when no reply arrives, when the reply is
      /// empty, or when an exception is swallowed.
      /// </summary>
      public bool SendIOCommand( string strCommand, bool bNeedResponse )
      {
        // add lock here so it spans across send and get of the response
        // make responsibility of the get to do the unlock
        LockDevice();

        bool bRetVal = false;
        // Cleared first so a failed send never leaves the previous command's reply for
        // GetResponse.
        m_strResponse = "";

        try
        {
                // Nothing is sent on a closed device. On a multi-channel device the command is
                // prefixed with the channel number and a tilde before uppercasing, so "stop" on
                // channel 2 goes out as "2~STOP".
                if ( this.IsOpen() )
                {
            // multi-channel IO support
            if (VersaSTATDevice.NumberOfChannels > 1)
                strCommand = m_uiChannelNumber.ToString() + "~" + strCommand;

                    // uppercase command to check
                    strCommand = strCommand.ToUpper();

                    // At most three sends; only an "Invalid Command" reply causes a resend.
                    int iCommandSendTries = 0;

                    // loop for command send retries.
                    while (iCommandSendTries < 3)
                    {
                        // send the command
                        uint uiBytesToSend;
                        byte[] diByteCommand;

                        // ASCII encoding turns each character into one byte, so the string length
                        // equals the byte count passed with the buffer.
                        ASCIIEncoding enc = new ASCIIEncoding();
                        diByteCommand = enc.GetBytes(strCommand);
                        uiBytesToSend = Convert.ToUInt32(strCommand.Length);

                        VersaSTATDevice.SendViaBulkTransfer(ref diByteCommand, uiBytesToSend);

                        // get the response
                        // wait for the response
                        uint uiBytesToRead = ReadDataReadyViaBulkTransfer();
                        // A zero byte count means no reply. The device is closed, bRetVal stays
                        // false and the loop ends on the first pass.
                        if (uiBytesToRead > 0)
                        {
                            m_strResponse = ReadStringViaBulkTransfer(uiBytesToRead);

                            // Any non-empty text counts as a valid reply; an empty one is treated
                            // like no reply and closes the device.
                            if (IsResponseValid(m_strResponse))
                            {
                                bRetVal = true;
                            } else
                            {
                                CloseDevice();
                            }
                        }
                        else
                        {
                            CloseDevice();
                        }

                        // If we get back "Invalid Command" while in SD transfer mode, we want to retry sending the command.
                        // The MFC firmware will be in a locked up state during this SD transfer mode during which it ignores all
                        // commands except for IFC and GFI, and therefore will end up responding with "Ivalid Command" for commands
                        // we send. Once the firmware comes out of SD transfer mode, it should then accept the commands we send.
                        // If the firmware does not come out of SD transfer mode, then we want to give back an error to the
                        // function calling SendIOCommand to let it know that for some unknown reason our command could not be received
                        // by the board.
                        if ( bRetVal == true && m_strResponse == "Invalid Command" )
                        {
                            // After three "Invalid Command" replies the loop ends with the counter
                            // at 3, which the check below relies on.
                            iCommandSendTries++;
                            bRetVal = false;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // If "Invalid Command" response after max # of retries, then we treat it as if it were valid
                    // so we bypass a firmware bug that happens where we get stuck and continously get "Invalid Command" as response
                    // from typing "IFC" from the firmware UI. We need to treat this response as valid in this case, and not return false
                    // because otherwise we throw an exception that stops data automation.
                    if ( iCommandSendTries == 3 && m_strResponse == "Invalid Command" )
                    {
                        bRetVal = true;
                    }
                }
        }
        catch( Exception expt )
        {
        }

        // Keeps the lock only on a successful send that wants a reply; every other path releases
        // it here.
        if ( !bNeedResponse || !bRetVal )
            UnlockDevice();

        return bRetVal;
      }

      /// <summary>
      /// Reads the reply stored by the last SendIOCommand, then releases the lock that call kept.
      /// Call it once after a true return from SendIOCommand with bNeedResponse set.
      /// </summary>
      public string GetResponse()
      {
         string strTmp = m_strResponse;
         UnlockDevice();
         return strTmp;
      }

      /// <summary>
      /// Valid means non-null with at least one character; the text itself is not inspected.
      /// </summary>
      private bool IsResponseValid( string strResponse )
      {
         if ( strResponse != null &&
              strResponse.Length > 0 )
         {
            return true;
         }

         return false;
      }

      /// <summary>
      /// True only if the device has been closed at least once (the timestamp is no longer
      /// DateTime.MinValue) and more than 2000 ms have passed since. For example, a close at time t
      /// reads as locked up at t+2.5 s but not at t+1 s.
      /// </summary>
      public bool IsDeviceLockedUp()
      {
          if (CloseDeviceDateTime != DateTime.MinValue)
          {
            if ( (System.DateTime.Now - CloseDeviceDateTime).TotalMilliseconds > 2000)
                  return true;
          }
          return false;
      }

      /// <summary>
      /// Acts only while the device is marked open, so repeated calls do nothing. The close time
      /// and flags are set first, so IsOpen is already false while the handle, fan controller and
      /// registry entries are released. Every exception is swallowed.
      /// </summary>
      public void CloseDevice()
      {
        try
        {
           if (m_bDeviceOpen)
           {
            CloseDeviceDateTime = System.DateTime.Now;
            m_bDeviceOpen = false;
            m_bHardwareAttached = false;
            m_bAcquisitionRunning = false;


            // Close the open device and dispose the device object

            try
            {
                if( VersaSTATDevice != null )
                {
                    // The device object is dropped only when its handle was still valid and has
                    // just been closed.
                    if( VersaSTATDevice.myDevInfo.deviceHandle.IsInvalid == false )
                    {
                        VersaSTATDevice.CloseDeviceHandle();
                        VersaSTATDevice = null;
                    }
                }
            }
            catch( Exception )
            {
            }
            
            // let the FanController clean up on close
            if( FanController != null )
            {
               // Closes the fan controller's communication before its form.
               FanController.CloseCommunication();
               FanController.CloseForm();
            }
            
            try
            {
            // remove registry info for simulator 
                if (IsSimulator())
                {
                    // For the simulator, the per-serial subkey tree under InstrumentOptions is
                    // deleted if it exists, then the serial's _Name, _Path and _Running values
                    // under Grouping are removed. Any registry exception is swallowed.
                    RegistryKey rk;
                    rk = Registry.CurrentUser.OpenSubKey("Software\\PAR\\BRILAVEL\\InstrumentOptions", true);
                    //only delete if there is something to delete, fixes errors that were being thrown
                    if (rk.OpenSubKey(this.m_strSerialNumber) != null)
                    {
                        rk.DeleteSubKeyTree(this.m_strSerialNumber);
                    }
                    rk.Close();
                    rk = Registry.CurrentUser.OpenSubKey("Software\\PAR\\BRILAVEL\\Grouping", true);
                    rk.DeleteValue(this.m_strSerialNumber + "_Name");
                    rk.DeleteValue(this.m_strSerialNumber + "_Path");
                    rk.DeleteValue(this.m_strSerialNumber + "_Running");
                    rk.Close();
                }
            }
            catch (Exception)
            {
            }
            }

        }
        catch(Exception)
        {
        }
      }

        public bool IsOpen()
        {
            return (m_bDeviceOpen);
        }

        /// <summary>
        /// Sends RSET without checking the reply, then removes this device from the main form.
        /// </summary>
        public void ResetHardware()
        {
            SendIOCommand("RSET");
            m_MainForm.RemoveVersaSTAT(this);

        }

    /// <summary>
    /// Downloads a sequence: a DEFN header carrying the total length, then the body in blocks of at
    /// most 4000 bytes. The device lock is taken for the whole transfer.
    /// </summary>
    public void DefineSequence(string strSequence, string strExperimentName)
    {
        LockDevice();

        try
        {
            // make stream of string
            int iSequenceLen = strSequence.Length;
            // Each character is cast to a byte, keeping only its low 8 bits.
            byte[] btSequence = new byte[iSequenceLen];

            for (int i = 0; i < iSequenceLen; i++)
                btSequence[i] = (byte)strSequence[i];

            MemoryStream ms = new MemoryStream(btSequence);
            BinaryReader br = new BinaryReader(ms);

            // from defineSequence4000Plus
            int iLargestPossibleSQTCL = 4000;
            
            // For a 9500-character sequence this gives two full 4000-byte blocks and 1500 leftover
            // bytes.
            long lBytesToRead = (int)ms.Length / iLargestPossibleSQTCL;
            long lLeftOverBytes = (int)ms.Length % iLargestPossibleSQTCL;

            // For that example the header is "DEFN~9500~"; the body is sent only if the header was
            // accepted.
            string strMessage = "DEFN~" + iSequenceLen.ToString() + "~";

            try {
                if ( SendIOCommand( strMessage ) )
                {
                    // Waits 100 ms after the header before the first data block.
                    System.Threading.Thread.Sleep( 100 );

                    for (int j = 0; j < lBytesToRead; j++)
                    {
                        //return bytes read
                        byte[] chunk = br.ReadBytes(iLargestPossibleSQTCL);

                        SendData(chunk);
                    }

                    if( lLeftOverBytes != 0 )
                    {
                       SendData(br.ReadBytes(Convert.ToInt32(lLeftOverBytes)));
                    }
                }
            }
            catch (Exception) { }

        // Runs only if nothing before it threw, because the outer catch skips it.
        br.Close();
        ms.Close();
        }
        catch(Exception) { }

        // Released whether or not the download succeeded.
        UnlockDevice();
    }


        /// <summary>
        /// Looks up the RRDE by id and starts its partner instrument directly. The flag is set only
        /// when a partner was found, so a failed lookup allows a later attempt.
        /// </summary>
        public void IssueStartToOtherInst( string rrdeId )
        {
            if( StartIssuedToOtherInst )
            {
                return;
            }

            ActionUIRRDE rrde = this.Experiment.Properties.GetRRDE( rrdeId );
            if( rrde != null )
            {
                // us - find other instrument
                ActionUI xpForOtherInst;
                string strAppendSeq;
                Device instOther = rrde.GetOtherInstrumentAndTechnique( out xpForOtherInst,
                                                                        out strAppendSeq );

                if( instOther != null )
                {
                    instOther.DirectStart();

                    StartIssuedToOtherInst = true;
                }
            }
        }

        /// <summary>
        /// Builds and starts the partner instrument's experiment from every RRDE in this
        /// experiment. The first RRDE with a partner creates a new file and experiment for it;
        /// later ones append their techniques to it. All appended sequence text is collected in sb.
        /// The partner is then saved, float mode is checked, RRDE graphs are pointed at the
        /// partner's data, and the partner is started.
        /// </summary>
        public void SendRRDEStuffToOtherInst()                                   
        {  
            List<ActionUIRRDE> listRRDE = this.Experiment.Properties.GetAllRRDE();

            if( listRRDE.Count == 0 )
            {
                return;
            }

            
            // us and other - find other instrument and xp
            Device devOther = null;

            StringBuilder sb = new StringBuilder();

            // Starts as this device and becomes the partner when the partner is the disk
            // instrument; that device receives the FLTM query below.
            Device first = this;
           
            // Ensures only the first matching RRDE creates the partner's experiment file.
            bool bIsFirst = true;
            foreach( ActionUIRRDE rrde in listRRDE )
            {
                if( rrde != null )
                {
                    // rrde:2 only one cell per channel is allowed so we don't need to keep checking 
                    // xpForOtherInst because the technique to be appended for this rrde will always
                    // be the same

                    // us - find other instrument
                    ActionUI xpForOtherInst;
                    string strAppendSeq;
                    Device instOther = rrde.GetOtherInstrumentAndTechnique( out xpForOtherInst,
                                                                            out strAppendSeq );

                    if( instOther != null
                        && xpForOtherInst != null )
                    {
                        devOther = instOther;

                        sb.Append( strAppendSeq );

                        if( bIsFirst )
                        {
                            string strRemoteXpFile = this.Experiment.FileName;
                            // The partner's file is this experiment's name with "_Disk" or "_Ring"
                            // inserted before the last dot, e.g. "run.par" becomes "run_Disk.par".
                            // The name must contain a dot for Insert to work.
                            if( rrde.RRDEInfo.DiskPot.SerialNumber == instOther.SerialNumber )
                            {
                                strRemoteXpFile = strRemoteXpFile.Insert(strRemoteXpFile.LastIndexOf("."), "_Disk");
                                first = instOther;
                            }
                            else
                            {
                                strRemoteXpFile = strRemoteXpFile.Insert(strRemoteXpFile.LastIndexOf("."), "_Ring");
                            }
                            
                            // create an xp file for this instrument
                            // write the default file info to this file
                            using( StreamWriter sw = File.CreateText( strRemoteXpFile ) )
                            {
                                // The default file data is written into the new file before the
                                // partner's experiment is created on it.
                                this.MainForm.WriteDefaultFileData( sw );
                            }

                            instOther.CreateExperiment( xpForOtherInst, strRemoteXpFile ); // There will not be a cell, so there will not be a RE control defined
                            
                            bIsFirst = false;
                        }
                        else
                        {
                            // Later RRDEs reuse the experiment created on the first pass and
                            // append their technique to it.
                            instOther.Experiment.AppendAction( xpForOtherInst );
                        }
                    }
                }
            }


            // Nothing below runs if no RRDE had a partner instrument and technique.
            if( devOther != null )
            {
                // Saved before the additional sequence is attached, so the saved file does not
                // contain it.
                devOther.Save( true );

                // additional seqeunce needed for other channels
                // begin sequence description message
                // "SEQ" xp name
                // num actions
                // actions

                // it will be saved into the other instrument via a inter-append mechanism
                // we will send stuff in order, so append by order index
                devOther.Experiment.Properties.AdditionalSequence = sb.ToString();
                string resp;
            
                // send FLTM if needed
                if( first.SendIOCommand( "FLTM", true ) )
                {
                    resp = first.GetResponse();
                    if (resp == "DISABLED") 
                    {
                        first.SendIOCommand("FLTM ON");
                        first.ResetFloatMode = true;
                    }
                }

            
                foreach( Graph graph in this.Experiment.Graphs )
                {
                    if( graph.IsRRDEType )
                    {
                        // The partner's data goes to the secondary Y axis unless the partner is
                        // the disk instrument of the first RRDE, in which case it goes to the
                        // primary Y axis.
                        Graph.eAxis myAxis = Graph.eAxis.eY2Axis;

                        if( listRRDE[0].RRDEInfo.DiskPot.SerialNumber == devOther.SerialNumber ) 
                        {
                            myAxis = Graph.eAxis.eYAxis;
                        }

                        // Points each RRDE graph at the partner's user id and experiment file so
                        // it can show the partner's data.
                        graph.ResetExternalData( myAxis, 
                                                 m_MainForm.GetUserIdFromDevice( devOther ), 
                                                 devOther.ExperimentFileName );
                    }
                }

                // start and wait for EXEQ
                devOther.Experiment.Start( true );

                // clear the additional sequence
                devOther.Experiment.Properties.AdditionalSequence = null;

                // The additional sequence is cleared after the start, so only this start uses it.
                // The partner's default windows are then created the next time it is selected,
                // through the Selected setter.
                devOther.Experiment.DefaultWindowsToBeCreated = true;
            }
        }


        /// <summary>
        /// Builds "SSYM~&lt;master&gt;~&lt;hardware sync&gt;~", e.g. "SSYM~1~0~" for DirectStart
        /// and "SSYM~0~1~" for a hardware-sync slave.
        /// </summary>
        private void SetSynchMode( bool bIsMaster, bool bHardwareSynchSupported )
        {
            string strSynchMode = bIsMaster ? "1" : "0";

            // Set bit0 if being used in multiple instuments
            string strOIS = bHardwareSynchSupported ? "1" : "0";

            string strCommand = "SSYM~" + strSynchMode + "~" + strOIS +"~";

            SendIOCommand( strCommand );
        }


        /// <summary>
        /// Order is sync mode, then EFCR, then STRT. The replies are not checked; the run is marked
        /// as running and the acquisition delay counter is reset regardless.
        /// </summary>
        public void HardwareSyncStart( bool bIsMaster )
        {
            try
            {
               SetSynchMode( bIsMaster, true );

                SendIOCommand("EFCR");

                SendIOCommand( "STRT" );
                AcquisitionRunning = true;
                m_uiAcquisitionDelayCounter = 0;
            }
            catch (Exception)
            {
                // do nothing
                // the serial port was probably disconnected
            }
        }
    /// <summary>
    /// Starts as master without hardware sync and shows the experiment name without its extension.
    /// It also clears StartIssuedToOtherInst, so a later IssueStartToOtherInst can start the
    /// partner again.
    /// </summary>
    public void DirectStart()
    {
        try
        {
           SetSynchMode(true, false);

           ShowExperimentName(Path.GetFileNameWithoutExtension(ExperimentFileName));

           SendIOCommand("EFCR");

           SendIOCommand("STRT");
           AcquisitionRunning = true;
           StartIssuedToOtherInst = false;

           m_uiAcquisitionDelayCounter = 0;
        }
        catch(Exception)
        {
           // do nothing
        }
    }

    /// <summary>
    /// Sends STR2 with the delay as given, e.g. 5000 becomes "STR2 ~5000~". Unlike DirectStart, no
    /// EFCR is sent and the experiment name is not shown.
    /// </summary>
    public void DirectStartWithDelay(ulong ulDelay)
    {
      try
      {
             SetSynchMode(true, false);

             // calculate the delay to give to firmware here
             string strCommand = "STR2 ~" + ulDelay + "~";

        SendIOCommand( strCommand );
        
        AcquisitionRunning = true;
        
        m_uiAcquisitionDelayCounter = 0;

      }
      catch(Exception) { }
    }
    
    /// <summary>
    /// If this instrument belongs to an RRDE and the partner is running, the partner is stopped
    /// first with SynchStopInProgress set, so its own Stop does not come back here. If the partner
    /// is the ring instrument, it zeroes its DAC at once. If the partner is the disk instrument,
    /// this device zeroes its own DAC after its STOP. Either way, the ring instrument's DAC is the
    /// one zeroed.
    /// </summary>
    public void Stop()
    {
      try
      {
            bool bSynch2ndZero = false;

            if( !SynchStopInProgress )
            {                    
                    // synch stop
                    ActionUIRRDE rrde = MainForm.GetRRDEOfThisInstrument( this );

                    if( rrde != null )
                    {
                        Device other = null;

                        if( rrde.RRDEInfo.DiskPot.SerialNumber == this.SerialNumber )
                        {
                            other = rrde.RRDEInfo.RingPot;
                        }
                        else if( rrde.RRDEInfo.RingPot.SerialNumber == this.SerialNumber )
                        {
                            other = rrde.RRDEInfo.DiskPot;
                        }

                        if( other != null && other.AcquisitionRunning )
                        {
                            other.SynchStopInProgress = true;
                            other.Stop();
                            // both instruments will be delayed in IFC due to synch zeroing of DAC
                            if( other.SerialNumber == rrde.RRDEInfo.RingPot.SerialNumber )
                            {
                                other.SendIOCommand( "DACO ~0~" );
                            }
                            else
                            {
                                bSynch2ndZero = true;
                            }
                            other.SynchStopInProgress = false;
                        }
                    }                
            }

            // STOP is sent whether or not a partner was found.
            SendIOCommand("STOP");

            if( bSynch2ndZero )
            {
                SendIOCommand( "DACO ~0~" );
            }

// Written on every Stop, even when no DAC zeroing was sent.
Debug.WriteLine("Zeroing DAC in Stop");
      }
      catch(Exception) { }
      
    }

    public void Skip()
    {
      try
      {
        // The reply is not checked; failures are silent.
        SendIOCommand("SKIP");
      }
      catch(Exception) { }

    }

    /// <summary>
    /// Returns the instrument's GMSG reply, or an empty string when the device is closed or the
    /// command fails.
    /// </summary>
    public string GetMessage()
    {
      string strMessage = "";

      try
      {
        if( SendIOCommand("GMSG", true) )
        {
         strMessage = GetResponse();
        }
      }
      catch(Exception) { }
      return strMessage;
    }

    /// <summary>
    /// Same pattern as GetMessage, using GRUI; an empty string means no id was obtained.
    /// </summary>
    public string GetRRDEUniqueId()
    {
      string strMessage = "";

      try
      {
        if( SendIOCommand("GRUI", true) )
        {
         strMessage = GetResponse();
        }
      }
      catch(Exception) { }
      return strMessage;
    }

    public void Acknowledge()
    {
        if( WaitingForExtAppExit )
            return; // don't send AMSG while ext app waiting to exit because it will indicate the end of the macro which is wrong when running the ext app, and also because it will cancel preceding pause messages

      try
      {
        // The reply is discarded, but GetResponse is still needed to release the lock kept by the
        // send.
        if( SendIOCommand("AMSG", true) )
        {
            GetResponse();
        }
      }
      catch(Exception) { }

    }

    public void Continue()
    {
      try
      {
        // The reply is not checked; failures are silent.
        SendIOCommand("CONT");
      }
      catch(Exception) { }

    }

    public void Pause()
    {
      try
      {
        // The reply is not checked; failures are silent.
        SendIOCommand("PAUS");
      }
      catch(Exception) { }

    }

    public void SetPotential(double dNewPotential)
    {
      try
      {
        // In a locale with a comma separator, 0.25 formats as "0,25" and is sent as "CPDR~0.25~".
        SendIOCommand("CPDR~" + dNewPotential.ToString().Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") + "~"); // because versastat is on local machines locale, but firmware formatting expects '.' as number decimal separator
      }
      catch(Exception) { }

    }

    /// <summary>
    /// Returns the NDAT count parsed as Int32. It returns 0 when the device is closed, the command
    /// fails, the reply is empty, or the reply is not a valid integer.
    /// </summary>
    public long GetNumPointsAvail()
    {
      long lNumPoints = 0;
      string strResponse = "";

      if ( this.IsOpen() ){

      try
      {
         if( SendIOCommand("NDAT", true) )
         {
            strResponse = GetResponse();
         }
      }
      catch(Exception) { }

      try
      {
        if (IsResponseValid(strResponse))
            lNumPoints = Convert.ToInt32(strResponse);
        else
            lNumPoints = 0;
      }
      catch(Exception) { lNumPoints = 0; }
      }
      return lNumPoints;
    }


    /// <summary>
    /// Sends the cap inside the command, e.g. 100 gives "NDATB ~100~". The reply is parsed the same
    /// way as GetNumPointsAvail, with 0 for every failure.
    /// </summary>
    public int GetNumBytesAvail( int MaxNumBytesToReportBack )
    {
        int iNumBytes = 0;
        string strResponse = "";

        if ( this.IsOpen() ) {
        try
        {
            if( SendIOCommand( "NDATB ~" + MaxNumBytesToReportBack + "~", true ) )
            {
                strResponse = GetResponse();
            }
        }
        catch(Exception) { }
    
        try
        {
            if (IsResponseValid(strResponse))
                iNumBytes = Convert.ToInt32(strResponse);
            else
                iNumBytes = 0;
        }
        catch(Exception) { iNumBytes = 0; }
        }
    
        return iNumBytes;
    }

    /// <summary>
    /// Fills a buffer of exactly iDataBytesAvailable bytes with repeated DCDT requests, each no
    /// larger than the chunk size. With 150000 bytes and a 65535 chunk size, it asks for 65535,
    /// 65535 and then the remaining 18930. A zero count returns an empty array. After the third
    /// consecutive failed request it returns null.
    /// </summary>
    public byte[] GetData( int iDataBytesAvailable )
    {     
       LockDevice();
    
        byte[] bytes = new byte[iDataBytesAvailable];
        
        try
      {
            if (iDataBytesAvailable > 0)
            {        
            int iBytesRead = 0;
         int iNumRetries = 0;

            while( iBytesRead < iDataBytesAvailable )
            {
                // use maximum allowed bytes
                int maxBytes = 0xFFFF;
                // Devices with capability bit 28 set allow 262144 bytes per request instead of
                // 65535.
                if ( this.IsPmcSomDb3 )
                    maxBytes = 256 * 1024;
                
                // When what remains fits in one request, it asks for exactly the remainder and
                // treats an empty reply as a failure.
                if( iDataBytesAvailable - iBytesRead <= maxBytes )
                {                                       
                   byte[] dataInfo = GetDataFromInstrument( "DCDT ~" + ( iDataBytesAvailable - iBytesRead ) + "~" ); 
                    
                    if( dataInfo != null && dataInfo.Length > 0 )
                    {
                    // The copy is clipped to the space left, so a longer reply cannot write past
                    // the buffer.
                    int iCopy = Math.Min( dataInfo.Length, iDataBytesAvailable - iBytesRead );
                    // Retries reset after every successful read, so the limit counts only
                    // consecutive failures.
                    iNumRetries = 0;
                    Buffer.BlockCopy( dataInfo, 
                                            0, 
                                            bytes, 
                                            iBytesRead, 
                                            iCopy );   

                    iBytesRead += iCopy;
                    if( iBytesRead >= iDataBytesAvailable )
                        break;
                }
                    else 
                    {
                        if ( iNumRetries < 2 )
                        {
                       
Debug.WriteLine("DataInfo retries " + iNumRetries);
                            iNumRetries++;
                        }
                        else
                        {
                            // Null tells the caller the transfer failed; partial data is
                            // discarded.
                            bytes = null;
                            break;
                        }
                    }
                }
                else
                {
                   // A full-size request; here only a null reply counts as a failure.
                   byte[] dataInfo = GetDataFromInstrument( "DCDT ~" + maxBytes + "~" ); 
                    
                    if( dataInfo != null )
                    {
                        iNumRetries = 0;
               
                        Buffer.BlockCopy( dataInfo, 
                                            0, 
                                            bytes, 
                                            iBytesRead, 
                                            dataInfo.Length );   

               
                     iBytesRead += dataInfo.Length; 
                     }
                    else 
                    {
                        if ( iNumRetries < 2 )
                        {
                        
Debug.WriteLine("DataInfo retries " + iNumRetries);
                            iNumRetries++;
                        }
                        else
                        {
                            bytes = null;
                            break;
                        }
                    }
               }
            }
        }
    }
        catch(Exception) { }

        UnlockDevice();
        return bytes;
    }

      // support for viewing version logger file
      public void GetLogFile()
      {
         // Pulls the instrument log in GETLOGFILE chunks into a text file named
         // model-serial-yyyyMMddHHmmss.txt in a fixed folder, then opens that file through the
         // shell. No folder is created, so if the folder is missing, CreateText throws and the
         // exception is swallowed.
         LockDevice();

         try
         {
            string strFile = String.Format( "{0}-{1}-{2}.txt",
                                            this.m_strModel,
                                            this.SerialNumber,
                                            System.DateTime.Now.ToString( "yyyyMMddHHmmss" ) );
            string strFilePath = "C:\\My Data\\VersaStudio\\LogFile-" + strFile.Replace(":","-");
            
            StreamWriter sw = File.CreateText( strFilePath );
            
            
            while( true )
            {
               // Stops on a null chunk, or on a 65-byte chunk that begins with the "end of file"
               // marker; the marker chunk itself is not written.
               byte[] chunk = GetDataFromInstrument( "GETLOGFILE" );
               if( chunk == null 
                   || ( chunk.Length == 65 && System.Text.Encoding.Default.GetString(chunk, 0, "end of file".Length) == "end of file" ) )
               {
                  break;
               }

               // Decodes each chunk with the system default encoding and turns each LF into CRLF
               // for viewers that expect Windows line ends.
               sw.Write( System.Text.Encoding.Default.GetString( chunk ).Replace( "\n", "\r\n" ) );

          }
            
            sw.Close();
            
            // Opens the finished file with whatever application the shell associates with .txt.
            Process.Start( strFilePath );
         }
         catch(Exception) { }
            
         UnlockDevice();
      }

      /// <summary>
      /// Checks for updates only when the user has selected the device and hardware is attached.
      /// False means either that the device was not eligible or that the update check failed; the
      /// caller cannot tell which.
      /// </summary>
      public bool CheckFwAndSwCompatability()
      {
         // Only update the hardware under the following conditions
         if( bUserSelected == true && 
             m_bHardwareAttached == true )
         {
            if ( UpdateFwOrSwIfNeeded( this.m_strSerialNumber ) == false )
            {
               return false;
            }

            return true;
         }

         return false;
      }

        /// <summary>
        /// Acts only when the value changes. Selecting creates the default windows once, if
        /// SendRRDEStuffToOtherInst flagged them, and otherwise shows the existing windows.
        /// Deselecting undocks the experiment windows. Selecting also points the virtual
        /// potentiostat at this device.
        /// </summary>
        public bool Selected
        {
            get 
            {
                return bUserSelected;
            }
            set
            {
                if( bUserSelected != value )
                {
                    bUserSelected = value;

                    if( this.Experiment != null )
                    {
                        if( bUserSelected )
                        {
                            if( this.Experiment.DefaultWindowsToBeCreated )
                            {
                                this.Experiment.CreateDefaultWindows();
                                this.Experiment.DefaultWindowsToBeCreated = false;
                            }
                            else
                            {
                                this.Experiment.ShowWindows();
                            }
                        }
                        else
                        {
                            this.Experiment.UndockExperimentWindows( true, true );
                        }
                    }

                    if( m_MainForm.VirtualPotentiostat != null && bUserSelected )
                    {
                        m_MainForm.VirtualPotentiostat.Device = this;
                    }
                }
            }
        }

      // execute something...
      public void RunApplication( string strParams )
      {
         // Expects exactly three comma-separated fields: program, arguments and "Yes" to wait,
         // e.g. "tool.exe,input.txt,Yes". Any other count, including arguments that contain
         // commas, shows the error message and runs nothing.
         string[] strArgs = strParams.Split( new char[1] { ',' } );
         
         if ( strArgs.Length == 3 )
         {
            string fileName = strArgs[0];
            string args = strArgs[1];

            // keep track of whether to wait for an exit or not
            bool waitForExit = false;
            if ( strArgs[2] == "Yes" )
               waitForExit = true;

            ProcessStartInfo procStartInfo = new ProcessStartInfo( fileName, args );
            Process app = null;
           
            try
            {
               // start the process
               app = Process.Start( procStartInfo );
            }
            catch (Exception)
            {
               app = null;
               MessageBox.Show( Languages.Strings.ErrorRunningApplication );
            }

            if ( app != null )
            {
               if ( waitForExit )
               {
                  // While this flag is set, Acknowledge sends nothing; ExtApp_Exited clears it.
                  this.WaitingForExtAppExit = true;
                  System.EventHandler exitHandler = new EventHandler( ExtApp_Exited );

                  // Without EnableRaisingEvents the Exited handler would never be called.
                  app.EnableRaisingEvents = true;
                  app.Exited += exitHandler;
               }
            }
         }
         else
         {
            MessageBox.Show( Languages.Strings.ErrorRunningApplication );
         }
      }

      /// <summary>
      /// Process.Exited runs on a thread-pool thread here because no SynchronizingObject is set. It
      /// sends AMSG itself, since Acknowledge is blocked while the flag is set. It then waits one
      /// second and resets the message count. The flag is cleared last so Acknowledge stays blocked
      /// until those steps finish.
      /// </summary>
      private void ExtApp_Exited( object sender, EventArgs e )
      {
try{
         // notify module about re-selection of MFC
         if( SendIOCommand( "AMSG", true ) )
         {
            GetResponse();
         }
} catch (System.Exception) { }

         Thread.Sleep( 1000 );
         
         m_iDisplayMessagesCount = 0;
         this.WaitingForExtAppExit = false;
      }

      public void SendEmail( string strParameters )
      {
         if( strParameters.Length > 0 )
         {
            // Field order after splitting on '~': recipient, subject suffix, body, attach flag
            // ("YES" in any case), SMTP host, user name, password. The subject is the experiment
            // name followed by the suffix.
            string[] strNotification = strParameters.Split( new char[1] { '~' } );
            
            if ( strNotification.Length > 5 )
            {
               try
               {
                  MailMessage message = new MailMessage( "noreply@instrument-notify.example",
                                                          strNotification[0],
                                                          Path.GetFileNameWithoutExtension( this.ExperimentFileName ) + " " + strNotification[1],
                                                          strNotification[2] );

                  SmtpClient smtp = new SmtpClient( strNotification[4] );
                  
                  // no guarantee that we are running as virtual pot, so who knows what the registry has, better to specify explicitly
                  smtp.UseDefaultCredentials = false;
                  // Explicit credentials from the parameters are used over SSL instead of whatever
                  // default credentials the process has.
                  smtp.Credentials = new NetworkCredential( strNotification[5], strNotification[6] );
                  smtp.EnableSsl = true;

                  // attach the experiment file if specified
                  string strFilePath = "";
                  if ( strNotification[3].ToUpper() == "YES" )
                  {
                     // The experiment is saved first, then copied to "<name>_.par" in the same
                     // folder, and that copy is attached.
                     strFilePath = Path.GetDirectoryName( this.ExperimentFileName );
                     strFilePath += "\\" + Path.GetFileNameWithoutExtension( this.ExperimentFileName ) + "_.par";
                     this.Experiment.SaveToFile( true );
                     
                     File.Copy( this.ExperimentFileName, strFilePath, true );
                     
                     Attachment attachment = new Attachment( strFilePath, "application/octet-stream" ) ;
                     message.Attachments.Add( attachment );
                  }
                  
                  smtp.Send( message );
                  message.Dispose();
                  if ( strFilePath != "" )
                  {
                     // The temporary copy is removed once the message has been sent.
                     File.Delete( strFilePath );
                     strFilePath = "";
                  }
               }
               catch(Exception ex)
               {
                  MessageBox.Show( ex.Message );
               }
            }
         }
      }

      // actually log message in device, bypasses OpenDevice contraint
      public void DoGetLogString()
      {
         // Works only with hardware attached. It fetches the instrument's log string with GLS and
         // passes it to CodeTracer, tagged with model and serial, unless the instrument replies
         // "empty".
         if( this.HardwareAttached )
         {
            try
            {  
               if( SendIOCommand( "GLS", true ) )
               {
                  string strValue = GetResponse();
                  if( strValue != "empty" )
                  CodeTracer.LogString( m_strModel + "::" + m_strSerialNumber + " Log:\n" + strValue );
         }
            }
            catch(Exception) { }
         }
      }
    }
}
