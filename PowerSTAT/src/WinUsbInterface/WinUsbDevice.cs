using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace WinUsbInterface
{
    /// <summary>
    /// One instrument reached through the WinUSB driver: the path is opened with CreateFile, the
    /// WinUSB interface is initialized on that handle, and commands and data go through the first
    /// bulk OUT and bulk IN pipes of the interface. Each reply arrives as one bulk IN transfer,
    /// which ReadDataReady receives and holds until ReadViaBulkTransfer hands it out. The
    /// constructor touches no native code, so the no-instrument device can create one anywhere.
    /// </summary>
    internal sealed class WinUsbDevice : WinUsbDeviceAbstract
    {
        #region Structure Definitions

        /// <summary>
        /// Field order and 1-byte packing must match the native interface descriptor that
        /// WinUsb_QueryInterfaceSettings fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct USB_INTERFACE_DESCRIPTOR
        {
            public Byte bLength;
            public Byte bDescriptorType;
            public Byte bInterfaceNumber;
            public Byte bAlternateSetting;
            public Byte bNumEndpoints;
            public Byte bInterfaceClass;
            public Byte bInterfaceSubClass;
            public Byte bInterfaceProtocol;
            public Byte iInterface;
        }

        /// <summary>
        /// Default (natural) alignment, like the native WINUSB_PIPE_INFORMATION.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct WINUSB_PIPE_INFORMATION
        {
            public Int32 PipeType;
            public Byte PipeId;
            public UInt16 MaximumPacketSize;
            public Byte Interval;
        }

        #endregion

        #region WinUsb.dll Imports

        private const Int32 UsbdPipeTypeBulk = 2;
        private const UInt32 PIPE_TRANSFER_TIMEOUT = 0x03;
        private const Byte USB_DEVICE_DESCRIPTOR_TYPE = 0x01;
        private const Byte USB_STRING_DESCRIPTOR_TYPE = 0x03;
        private const UInt16 LANGUAGE_ID_EN_US = 0x0409;

        /// <summary>
        /// A read or write that takes longer than this fails instead of blocking the caller,
        /// which still holds the device lock.
        /// </summary>
        private const UInt32 TransferTimeoutMilliseconds = 5000;

        /// <summary>
        /// Large enough for the biggest reply the program asks for (DCDT of 65535 bytes) in one
        /// transfer.
        /// </summary>
        private const int ReceiveBufferSize = 131072;

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern Boolean WinUsb_Initialize(SafeFileHandle DeviceHandle, out IntPtr InterfaceHandle);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern Boolean WinUsb_Free(IntPtr InterfaceHandle);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern Boolean WinUsb_QueryInterfaceSettings(IntPtr InterfaceHandle, Byte AlternateInterfaceNumber, out USB_INTERFACE_DESCRIPTOR UsbAltInterfaceDescriptor);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern Boolean WinUsb_QueryPipe(IntPtr InterfaceHandle, Byte AlternateInterfaceNumber, Byte PipeIndex, out WINUSB_PIPE_INFORMATION PipeInformation);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern Boolean WinUsb_SetPipePolicy(IntPtr InterfaceHandle, Byte PipeID, UInt32 PolicyType, UInt32 ValueLength, ref UInt32 Value);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern Boolean WinUsb_WritePipe(IntPtr InterfaceHandle, Byte PipeID, Byte[] Buffer, UInt32 BufferLength, out UInt32 LengthTransferred, IntPtr Overlapped);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern Boolean WinUsb_ReadPipe(IntPtr InterfaceHandle, Byte PipeID, Byte[] Buffer, UInt32 BufferLength, out UInt32 LengthTransferred, IntPtr Overlapped);

        [DllImport("winusb.dll", SetLastError = true)]
        private static extern Boolean WinUsb_GetDescriptor(IntPtr InterfaceHandle, Byte DescriptorType, Byte Index, UInt16 LanguageID, Byte[] Buffer, UInt32 BufferLength, out UInt32 LengthTransferred);

        #endregion

        #region Internal Fields

        private string strDevicePathName = "";

        /// <summary>
        /// The last received transfer and how much of it has been handed out.
        /// </summary>
        private Byte[] receiveBuffer = null;
        private int receivedLength = 0;
        private int receivedOffset = 0;

        #endregion

        #region Internal Methods

        public override void CloseDeviceHandle()
        {
            try
            {
                if (myDevInfo.winUsbHandle != IntPtr.Zero)
                {
                    WinUsb_Free(myDevInfo.winUsbHandle);
                    myDevInfo.winUsbHandle = IntPtr.Zero;
                }

                if (myDevInfo.deviceHandle != null && !myDevInfo.deviceHandle.IsInvalid)
                {
                    myDevInfo.deviceHandle.Close();
                    // Marking the handle invalid lets the IsInvalid check make a second close a
                    // no-op.
                    myDevInfo.deviceHandle.SetHandleAsInvalid();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override bool GetDeviceHandle(string devicePathName)
        {
            // WinUSB needs the handle opened for overlapped I/O, even though the transfers
            // below are synchronous.
            myDevInfo.deviceHandle = FileIO.CreateFile(devicePathName,
                 ((uint)(FileIO.EFileAccess.GenericRead | FileIO.EFileAccess.GenericWrite)),
                 ((uint)(FileIO.EFileShare.Read | FileIO.EFileShare.Write)),
                 IntPtr.Zero, ((uint)FileIO.ECreationDisposition.OpenExisting),
                 ((uint)(FileIO.EFileAttributes.Normal | FileIO.EFileAttributes.Overlapped)), 0);

            if (myDevInfo.deviceHandle.IsInvalid)
            {
                return false;
            }

            IntPtr winUsbHandle;
            if (!WinUsb_Initialize(myDevInfo.deviceHandle, out winUsbHandle))
            {
                int err = Marshal.GetLastWin32Error();
                myDevInfo.deviceHandle.Close();
                myDevInfo.deviceHandle.SetHandleAsInvalid();
                return false;
            }

            // The path and serial number are recorded only after the interface is open; on
            // failure the object keeps its previous serial number.
            myDevInfo.winUsbHandle = winUsbHandle;
            strDevicePathName = devicePathName;
            ReadSerialNumber();
            return true;
        }

        /// <summary>
        /// Must run after GetDeviceHandle; finds the bulk pipes and gives them a timeout. Until
        /// it succeeds both pipe ids are 0 and every transfer fails.
        /// </summary>
        public override bool InitializeDevice()
        {
            if (myDevInfo.winUsbHandle == IntPtr.Zero)
            {
                return false;
            }

            USB_INTERFACE_DESCRIPTOR interfaceDescriptor;
            if (!WinUsb_QueryInterfaceSettings(myDevInfo.winUsbHandle, 0, out interfaceDescriptor))
            {
                return false;
            }

            for (Byte i = 0; i < interfaceDescriptor.bNumEndpoints; i++)
            {
                WINUSB_PIPE_INFORMATION pipeInfo;
                if (WinUsb_QueryPipe(myDevInfo.winUsbHandle, 0, i, out pipeInfo) && (pipeInfo.PipeType == UsbdPipeTypeBulk))
                {
                    // Bit 7 of the endpoint address gives the direction: set for IN. The first
                    // pipe of each direction is used.
                    if ((pipeInfo.PipeId & 0x80) != 0)
                    {
                        if (myDevInfo.bulkInPipe == 0)
                            myDevInfo.bulkInPipe = pipeInfo.PipeId;
                    }
                    else
                    {
                        if (myDevInfo.bulkOutPipe == 0)
                            myDevInfo.bulkOutPipe = pipeInfo.PipeId;
                    }
                }
            }

            if ((myDevInfo.bulkInPipe == 0) || (myDevInfo.bulkOutPipe == 0))
            {
                return false;
            }

            UInt32 timeout = TransferTimeoutMilliseconds;
            WinUsb_SetPipePolicy(myDevInfo.winUsbHandle, myDevInfo.bulkInPipe, PIPE_TRANSFER_TIMEOUT, (UInt32)Marshal.SizeOf(typeof(UInt32)), ref timeout);
            timeout = TransferTimeoutMilliseconds;
            WinUsb_SetPipePolicy(myDevInfo.winUsbHandle, myDevInfo.bulkOutPipe, PIPE_TRANSFER_TIMEOUT, (UInt32)Marshal.SizeOf(typeof(UInt32)), ref timeout);

            receiveBuffer = new Byte[ReceiveBufferSize];
            receivedLength = 0;
            receivedOffset = 0;
            return true;
        }

        /// <summary>
        /// A new command starts a new exchange, so any part of the previous reply that was not
        /// read is dropped first.
        /// </summary>
        public override bool SendViaBulkTransfer(ref byte[] buffer, uint bytesToWrite)
        {
            bool success = false;
            receivedLength = 0;
            receivedOffset = 0;

            if ((myDevInfo.winUsbHandle != IntPtr.Zero) && (buffer != null))
            {
                try
                {
                    UInt32 bytesWritten = 0;
                    UInt32 length = Math.Min(bytesToWrite, (UInt32)buffer.Length);
                    success = WinUsb_WritePipe(myDevInfo.winUsbHandle, myDevInfo.bulkOutPipe, buffer, length, out bytesWritten, IntPtr.Zero);
                    if (!success)
                    {
                        int err = Marshal.GetLastWin32Error();
                    }
                    else
                    {
                        success = (bytesWritten == length);
                    }
                }
                catch (Exception)
                {
                    //ignore all errors
                }
            }

            return success;
        }

        /// <summary>
        /// Returns the bytes of the reply still waiting. When none are held, one transfer is read
        /// from the bulk IN pipe; a timeout or an error gives 0.
        /// </summary>
        public override uint ReadDataReady()
        {
            if (receivedOffset >= receivedLength)
            {
                ReceiveTransfer();
            }

            return (uint)(receivedLength - receivedOffset);
        }

        /// <summary>
        /// Copies up to bytesToRead bytes of the reply into buffer, receiving further transfers
        /// when the held one runs out. Returns false only when nothing could be read because the
        /// pipe failed or timed out.
        /// </summary>
        public override bool ReadViaBulkTransfer(ref byte[] buffer, uint bytesToRead, ref uint bytesRead)
        {
            bytesRead = 0;
            if (buffer == null)
            {
                return false;
            }

            uint wanted = Math.Min(bytesToRead, (uint)buffer.Length);
            while (bytesRead < wanted)
            {
                if (receivedOffset >= receivedLength)
                {
                    if (!ReceiveTransfer())
                    {
                        break;
                    }
                }

                int count = (int)Math.Min((uint)(receivedLength - receivedOffset), wanted - bytesRead);
                Array.Copy(receiveBuffer, receivedOffset, buffer, (int)bytesRead, count);
                receivedOffset += count;
                bytesRead += (uint)count;
            }

            return (bytesRead > 0) || (wanted == 0);
        }

        private bool ReceiveTransfer()
        {
            receivedLength = 0;
            receivedOffset = 0;

            if ((myDevInfo.winUsbHandle == IntPtr.Zero) || (receiveBuffer == null))
            {
                return false;
            }

            try
            {
                UInt32 bytesRead = 0;
                if (WinUsb_ReadPipe(myDevInfo.winUsbHandle, myDevInfo.bulkInPipe, receiveBuffer, (UInt32)receiveBuffer.Length, out bytesRead, IntPtr.Zero))
                {
                    receivedLength = (int)bytesRead;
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

            return (receivedLength > 0);
        }

        /// <summary>
        /// Reads the serial number string named by the device descriptor, in US English.
        /// </summary>
        internal void ReadSerialNumber()
        {
            Byte[] deviceDescriptor = new Byte[18];
            UInt32 length = 0;

            if (!WinUsb_GetDescriptor(myDevInfo.winUsbHandle, USB_DEVICE_DESCRIPTOR_TYPE, 0, 0, deviceDescriptor, (UInt32)deviceDescriptor.Length, out length) || (length < 18))
            {
                return;
            }

            // iSerialNumber sits at offset 16 of the device descriptor; 0 means the device has
            // no serial number string.
            Byte serialIndex = deviceDescriptor[16];
            if (serialIndex == 0)
            {
                return;
            }

            // A string descriptor is a length byte, a type byte, then UTF-16LE characters.
            Byte[] serialNo = new Byte[256];
            if (WinUsb_GetDescriptor(myDevInfo.winUsbHandle, USB_STRING_DESCRIPTOR_TYPE, serialIndex, LANGUAGE_ID_EN_US, serialNo, (UInt32)serialNo.Length, out length) && (length > 2))
            {
                int textLength = Math.Min((int)length, (int)serialNo[0]) - 2;
                if (textLength > 0)
                {
                    SerialNumber = Encoding.Unicode.GetString(serialNo, 2, textLength).TrimEnd('\0');
                }
            }
        }
        #endregion
    }
}
