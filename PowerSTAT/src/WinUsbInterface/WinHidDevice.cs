/*
 * Wraps one Windows HID device opened by path. GetDeviceHandle opens the handle and reads the
 * serial number. InitializeDevice then asks hid.dll for the report capabilities and sizes the
 * input and output buffers from them. ReadInput and WriteOutput move one full report through those
 * buffers and do nothing until InitializeDevice has allocated them. All of this state lives in the
 * single devInfo field, and CloseDeviceHandle releases the handle.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace WinUsbInterface
{
    internal sealed class WinHidDevice
    {
        #region Structure Definitions

        /// <summary>
        /// The sequential, Pack=1 layout of UInt16 fields matches the structure HidP_GetCaps fills.
        /// The 17 fields R0..R16 occupy the reserved block, so the counts after them land at the
        /// right offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct HIDP_CAPS
        {
            public UInt16 Usage;
            public UInt16 UsagePage;
            public UInt16 InputReportByteLength;
            public UInt16 OutputReportByteLength;
            public UInt16 FeatureReportByteLength;
            public UInt16 R0;
            public UInt16 R1;
            public UInt16 R2;
            public UInt16 R3;
            public UInt16 R4;
            public UInt16 R5;
            public UInt16 R6;
            public UInt16 R7;
            public UInt16 R8;
            public UInt16 R9;
            public UInt16 R10;
            public UInt16 R11;
            public UInt16 R12;
            public UInt16 R13;
            public UInt16 R14;
            public UInt16 R15;
            public UInt16 R16;
            public UInt16 NumberLinkCollectionNodes;
            public UInt16 NumberInputButtonCaps;
            public UInt16 NumberInputValueCaps;
            public UInt16 NumberInputDataIndices;
            public UInt16 NumberOutputButtonCaps;
            public UInt16 NumberOutputValueCaps;
            public UInt16 NumberOutputDataIndices;
            public UInt16 NumberFeatureButtonCaps;
            public UInt16 NumberFeatureValueCaps;
            public UInt16 NumberFeatureDataIndices;
        }

        /// <summary>
        /// Holds the per-device state. Both report buffers stay null until InitializeDevice
        /// succeeds, and ReadInput and WriteOutput test for that.
        /// </summary>
        internal struct devInfo
        {
            internal SafeFileHandle deviceHandle;
            internal HIDP_CAPS Capabilities;
            internal Byte[] inputReportBuffer;
            internal Byte[] outputReportBuffer;
        }

        #endregion
 
        #region Hid.dll Imports

        /// <summary>
        /// HidP_GetCaps returns this status on success, and InitializeDevice treats any other value
        /// as failure.
        /// </summary>
        private const int HIDP_STATUS_SUCCESS = 0x110000;
        
        [DllImport("hid.dll", SetLastError = true)]
        internal static extern int HidP_GetCaps(IntPtr PreparsedData, ref HIDP_CAPS Capabilities);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_GetPreparsedData(SafeFileHandle hidDeviceObject, ref IntPtr preparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern Boolean HidD_FreePreparsedData(IntPtr PreparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern Boolean HidD_GetSerialNumberString(SafeFileHandle hidDeviceObject, Byte[] Buffer, Int32 BufferLength);

        /// <summary>
        /// It is set only by ReadSerialNumber and stays null if the serial-number call fails.
        /// </summary>
        public string  SerialNumber
        {
            get;
            private set;
        }

        internal string ParentInstanceId
        {
            get;
            set;
        }
        #endregion

        #region Internal Fields
        /// <summary>
        /// It is updated only after a valid handle has been opened.
        /// </summary>
        private string strDevicePathName = "";
        /// <summary>
        /// Because this is a struct field, the methods below change its members in place rather
        /// than working on a copy.
        /// </summary>
        internal devInfo myDevInfo = new devInfo();

        #endregion

        #region Internal Methods

        // Closes the devices's handle
        internal void CloseDeviceHandle()
        {
            try
            {
                if (myDevInfo.deviceHandle != null && !myDevInfo.deviceHandle.IsInvalid)
                {
                    myDevInfo.deviceHandle.Close();
                    // Marking the handle invalid after closing makes a repeated call skip the
                    // close.
                    myDevInfo.deviceHandle.SetHandleAsInvalid();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal bool GetDeviceHandle(string devicePathName)
        {
             // The device is opened for read and write, and it allows shared read and write access
             // so that other opens of the same device are not refused.
             myDevInfo.deviceHandle = FileIO.CreateFile(devicePathName,
                  ((uint)(FileIO.EFileAccess.GenericRead | FileIO.EFileAccess.GenericWrite)),
                  ((uint)(FileIO.EFileShare.Read | FileIO.EFileShare.Write)),
                  IntPtr.Zero, ((uint)FileIO.ECreationDisposition.OpenExisting), ((uint)FileIO.EFileAttributes.Normal), 0);

             // On failure the invalid handle stays in myDevInfo, while the stored path and serial
             // number keep their old values.
             if (!myDevInfo.deviceHandle.IsInvalid)
             {
                strDevicePathName = devicePathName;
                ReadSerialNumber();
                return true;
             }

             return false;
        }

        /// <summary>
        /// This must run after GetDeviceHandle, because it reads the capabilities through the open
        /// handle.
        /// </summary>
        internal bool InitializeDevice()
        {

                IntPtr preparsedData = new IntPtr();
                int    hidStatus = 0;
                bool   success = false;

                try
                {
                    // Get the preparsed data from hid.dll.

                    success = HidD_GetPreparsedData(myDevInfo.deviceHandle, ref preparsedData);

                    if (!success)
                    {
                        return false;
                    }
                    // Get a HIDP_CAPS structure.
                    hidStatus = HidP_GetCaps(preparsedData, ref myDevInfo.Capabilities);

                    if (hidStatus != HIDP_STATUS_SUCCESS)
                    {
                        // The preparsed data is freed on this failure path before returning false.
                        HidD_FreePreparsedData(preparsedData);
                        success = false;
                        return success;
                    }

                    // Create buffers for each report type depending on the reported lengths.

                    myDevInfo.inputReportBuffer = new Byte[myDevInfo.Capabilities.InputReportByteLength];
                    myDevInfo.outputReportBuffer = new Byte[myDevInfo.Capabilities.OutputReportByteLength];
                    success = true;

                    return success;
                }
                catch (Exception)
                {
                    throw;
                }
        }

        /// <summary>
        /// Returns a copy of the whole input buffer, not just bytesRead bytes. It returns null when
        /// the buffers are not allocated, the read fails or an exception occurs.
        /// </summary>
        internal byte[] ReadInput()
        {
            byte[] data = null;

            if (myDevInfo.inputReportBuffer != null)
            {
                // Read the report data

                try
                {
                    UInt32 bytesRead = 0;
                    NativeOverlapped Overlapped = new NativeOverlapped();

                    if(FileIO.ReadFile(myDevInfo.deviceHandle, myDevInfo.inputReportBuffer,
                        (uint)myDevInfo.inputReportBuffer.Length, out bytesRead, ref Overlapped))
                    {
                        // The copy separates the caller's array from the buffer that the next read
                        // reuses.
                        data = new Byte[myDevInfo.inputReportBuffer.Length];
                        Array.Copy(myDevInfo.inputReportBuffer, data, data.Length);
                    }
                    else
                    {
                        int err = Marshal.GetLastWin32Error();
                    }                     
                }
                catch (Exception)
                {
                    //ignore all errors
                }
            }

            return data;
        }

        /// <summary>
        /// Returns true when the first write succeeds or, failing that, when the retry below
        /// succeeds.
        /// </summary>
        internal bool WriteOutput(byte[] outputBuffer)
        {
            bool success = false;
            if (myDevInfo.outputReportBuffer != null && outputBuffer != null)
            {
                try
                {
                    // Only the overlapping length is copied. A 10-byte argument for a 65-byte
                    // report fills bytes 0 to 9, and bytes 10 to 64 keep whatever the previous
                    // write left there.
                    Array.Copy(outputBuffer, myDevInfo.outputReportBuffer, Math.Min(outputBuffer.Length, myDevInfo.outputReportBuffer.Length));
                    UInt32 bytesWritten = 0;
                    NativeOverlapped Overlapped = new NativeOverlapped();

                    if (FileIO.WriteFile(myDevInfo.deviceHandle, myDevInfo.outputReportBuffer,
                                (uint)myDevInfo.outputReportBuffer.Length, out bytesWritten, ref Overlapped))
                    {
                        success = true;
                    }
                    else
                    {
                        int err = Marshal.GetLastWin32Error();
                        // A retry happens only when the first write failed with last error 0. It
                        // uses the WriteFile overload that takes IntPtr.Zero instead of an
                        // overlapped structure.
                        if (err == 0)
                        {
                            success = FileIO.WriteFile(myDevInfo.deviceHandle, myDevInfo.outputReportBuffer,
                                        (uint)myDevInfo.outputReportBuffer.Length, out bytesWritten, IntPtr.Zero);
                        }
                    }

                }
                catch (Exception)
                {
                    //ignore all errors
                }
            }

            // The result stays false when either buffer is null, the writes fail or an exception
            // is swallowed.
            return success;
        }

        internal void ReadSerialNumber()
        {
            // 128 bytes hold up to 64 UTF-16 characters.
            Byte[] serialNo  = new Byte[128];

            if(HidD_GetSerialNumberString(myDevInfo.deviceHandle, serialNo, serialNo.Length))
            {
                // The device returns a UTF-16 string, which is re-encoded to the default code page
                // and decoded. The unused zero bytes become trailing '\0' characters: "AB12" fills
                // 8 bytes, and the remaining 120 zero bytes are trimmed on the next line.
                SerialNumber = Encoding.Default.GetString(Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.Default, serialNo));
                SerialNumber = SerialNumber.TrimEnd('\0');
            }
        }
        #endregion
    }
}
