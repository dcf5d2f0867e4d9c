using System;
using Microsoft.Win32.SafeHandles;

namespace WinUsbInterface
{
    /// <summary>
    /// The link to one instrument as Device sees it: open it by path, send a command or data on
    /// the bulk OUT pipe, ask how many reply bytes are waiting and read them from the bulk IN
    /// pipe. WinUsbDevice talks to the hardware; WinUsbDeviceSimulator answers in software.
    /// </summary>
    public abstract class WinUsbDeviceAbstract
    {
        #region Structure Definitions

        internal struct devInfo
        {
            /// <summary>
            /// Never null: it starts as an invalid handle, so IsInvalid can be tested before the
            /// device was opened.
            /// </summary>
            internal SafeFileHandle deviceHandle;
            internal IntPtr winUsbHandle;
            internal Byte bulkInPipe;
            internal Byte bulkOutPipe;
        }

        #endregion

        #region Internal Fields

        internal devInfo myDevInfo = new devInfo();

        #endregion

        protected WinUsbDeviceAbstract()
        {
            // An invalid handle that owns nothing; creating it does not touch native code.
            myDevInfo.deviceHandle = new SafeFileHandle(IntPtr.Zero, false);
            myDevInfo.winUsbHandle = IntPtr.Zero;
            NumberOfChannels = 1;
        }

        public string SerialNumber
        {
            get;
            protected set;
        }

        public uint NumberOfChannels
        {
            get;
            set;
        }

        /// <summary>
        /// Opens the device at the path; true when a valid handle was obtained.
        /// </summary>
        public abstract bool GetDeviceHandle(string devicePathName);

        /// <summary>
        /// Must run after GetDeviceHandle; prepares the bulk pipes.
        /// </summary>
        public abstract bool InitializeDevice();

        /// <summary>
        /// Writes the first bytesToWrite bytes of buffer to the instrument.
        /// </summary>
        public abstract bool SendViaBulkTransfer(ref byte[] buffer, uint bytesToWrite);

        /// <summary>
        /// Number of reply bytes the instrument holds for the last command (0 when none or on
        /// failure).
        /// </summary>
        public abstract uint ReadDataReady();

        /// <summary>
        /// Reads up to bytesToRead waiting bytes into buffer (which must hold them); bytesRead
        /// gives the count actually read, which may be less (0 when nothing is waiting). False
        /// only when the link failed.
        /// </summary>
        public abstract bool ReadViaBulkTransfer(ref byte[] buffer, uint bytesToRead, ref uint bytesRead);

        /// <summary>
        /// Closes the device; a second call does nothing.
        /// </summary>
        public abstract void CloseDeviceHandle();
    }
}
