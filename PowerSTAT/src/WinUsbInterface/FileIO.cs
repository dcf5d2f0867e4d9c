using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Threading;

namespace WinUsbInterface
{
    /// <summary>
    /// Win32 constants and kernel32 declarations for opening a device path and reading or writing
    /// it. The values go to the OS unchanged, so they must match the Win32 definitions. CreateFile
    /// returns a SafeFileHandle, so failure shows as IsInvalid rather than as INVALID_HANDLE_VALUE.
    /// Because SetLastError = true, Marshal.GetLastWin32Error gives the cause. The NativeOverlapped
    /// overloads are for handles opened with FILE_FLAG_OVERLAPPED. The IntPtr WriteFile overload
    /// takes IntPtr.Zero for a synchronous write.
    /// </summary>
    internal sealed class FileIO
    {
        /// <summary>
        /// Normal File Attribute Flag - This file does not have other attributes set.
        /// </summary>
        internal const int FILE_ATTRIBUTE_NORMAL = 128;

        /// <summary>
        /// CreateFile Flag - Indicates that the file is being opened or created for asynchronous I/O.
        /// </summary>
        internal const int FILE_FLAG_OVERLAPPED = 0x40000000;

        /// <summary>
        /// CreateFlag Flag - Enables subsequent open operations on the file that requests read access.
        /// </summary>
        internal const int FILE_SHARE_READ = 1;
        
        /// <summary>
        /// CreateFlag Flag - Enables subsequent open operations on the file that requests write access.
        /// </summary>
        internal const int FILE_SHARE_WRITE = 2;
        
        /// <summary>
        /// CreateFlag Flag - The file has read access.
        /// </summary>
        internal const uint GENERIC_READ = 0x80000000;

        /// <summary>
        /// CreateFlag Flag - The file has write access.
        /// </summary>
        internal const uint GENERIC_WRITE = 0x40000000;

        /// <summary>
        /// Special file handle value that indicates CreateFile function has failed.
        /// </summary>
        internal const int INVALID_HANDLE_VALUE = -1;

        /// <summary>
        /// CreateFlag Flag - Opens a file or device, only if it exists.
        /// </summary>
        internal const int OPEN_EXISTING = 3;

        /// <summary>
        /// Access rights for CreateFile; combined with | and passed as a uint.
        /// </summary>
        [Flags]
        internal enum EFileAccess : uint
        {
            GenericRead = 0x80000000,
            GenericWrite = 0x40000000
        }

        /// <summary>
        /// Share modes for CreateFile; combined with | and passed as a uint.
        /// </summary>
        [Flags]
        internal enum EFileShare : uint
        {
            Read = 0x00000001,
            Write = 0x00000002
        }

        /// <summary>
        /// Creation dispositions for CreateFile.
        /// </summary>
        internal enum ECreationDisposition : uint
        {
            OpenExisting = 3
        }

        /// <summary>
        /// Attributes and flags for CreateFile. A WinUSB device must be opened with Overlapped.
        /// </summary>
        [Flags]
        internal enum EFileAttributes : uint
        {
            Normal = 0x00000080,
            Overlapped = 0x40000000
        }

        /// <summary>
        /// CreateFile Declaration, A managed port of the Win32 CreateFile function.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern SafeFileHandle CreateFile(String lpFileName, UInt32 dwDesiredAccess, Int32 dwShareMode, IntPtr lpSecurityAttributes, Int32 dwCreationDisposition, Int32 dwFlagsAndAttributes, Int32 hTemplateFile);

        /// <summary>
        /// CreateFile Declaration taking the flag enums above cast to uint.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern SafeFileHandle CreateFile(String lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode, IntPtr lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, Int32 hTemplateFile);

        /// <summary>
        /// ReadFile Declaration, A managed port of the Win32 ReadFile function.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Boolean ReadFile(SafeFileHandle fileHandle, [Out] Byte[] lpBuffer, UInt32 nNumberOfBytesToRead, out UInt32 lpNumberOfBytesRead, [In] ref NativeOverlapped lpOverlapped);
        
        /// <summary>
        /// WriteFile Declaration, A managed port of the Win32 WriteFile function.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Boolean WriteFile(SafeFileHandle fileHandle, Byte[] lpBuffer, UInt32 nNumberOfBytesToWrite, out UInt32 lpNumberOfBytesWritten, [In] ref NativeOverlapped lpOverlapped);

        /// <summary>
        /// WriteFile Declaration, A managed port of the Win32 WriteFile function.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern Boolean WriteFile(SafeFileHandle fileHandle, Byte[] lpBuffer, UInt32 nNumberOfBytesToWrite, out UInt32 lpNumberOfBytesWritten, IntPtr lpOverlapped);
    }
}
