using System;

namespace WinUsbInterface
{
    /// <summary>
    /// Reverses the byte order of a value. The instrument sends its records big-endian and
    /// BinaryReader reads little-endian, so swap(reader.ReadXxx()) gives the value the instrument
    /// meant. Applying swap twice gives back the original value.
    /// </summary>
    internal static class ByteSwap
    {
        internal static ushort swap(ushort usValue)
        {
            return (ushort)((usValue >> 8) | (usValue << 8));
        }

        internal static uint swap(uint uiValue)
        {
            return ((uiValue & 0x000000FFu) << 24) |
                   ((uiValue & 0x0000FF00u) << 8) |
                   ((uiValue & 0x00FF0000u) >> 8) |
                   ((uiValue & 0xFF000000u) >> 24);
        }

        internal static ulong swap(ulong ulValue)
        {
            return ((ulong)swap((uint)(ulValue & 0xFFFFFFFFu)) << 32) | swap((uint)(ulValue >> 32));
        }

        internal static int swap(int iValue)
        {
            return unchecked((int)swap(unchecked((uint)iValue)));
        }

        internal static float swap(float fValue)
        {
            byte[] bytes = BitConverter.GetBytes(fValue);
            Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }
    }
}
