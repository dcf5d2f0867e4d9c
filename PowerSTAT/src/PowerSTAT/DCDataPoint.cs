using System.IO;

namespace PowerSTAT
{
    /// <summary>
    /// One DC point as the instrument sends it and as the binary data file keeps it: 48 bytes,
    /// field order is also the byte order Serialize writes.
    /// </summary>
    public class DCDataPoint
    {
        /// <summary>
        /// Prefixes mirror the field widths: us is 16-bit, ul is 32-bit (except ulElapsedTime,
        /// 64-bit), l is a 32-bit signed ADC count, f is a 32-bit float.
        /// </summary>
        public ushort usAcqMode;
        public ushort usStatus2;
        public ulong ulElapsedTime;
        public uint ulPointNumber;
        public uint ulSegmentNumber;
        public uint ulStatus;

        public int lEVolts;
        public int lE2Volts;
        public int lIVolts;
        public float fEControl;
        public int lAuxVolts;
        public uint ulActionId;

        /// <summary>
        /// Writes 48 bytes with no padding: 2+2+8+4+4+4, then three 4-byte counts, a 4-byte float
        /// and 4+4; BinaryWriter writes little-endian.
        /// </summary>
        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(usAcqMode);
                    writer.Write(usStatus2);
                    writer.Write(ulElapsedTime);
                    writer.Write(ulPointNumber);
                    writer.Write(ulSegmentNumber);
                    writer.Write(ulStatus);

                    writer.Write(lEVolts);
                    writer.Write(lE2Volts);
                    writer.Write(lIVolts);
                    writer.Write(fEControl);
                    writer.Write(lAuxVolts);
                    writer.Write(ulActionId);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reverses the byte order of every field, between the instrument's big-endian order and
        /// this machine's.
        /// </summary>
        public void EndianByteSwap()
        {
            this.usAcqMode = WinUsbInterface.ByteSwap.swap(this.usAcqMode);
            this.usStatus2 = WinUsbInterface.ByteSwap.swap(this.usStatus2);
            this.ulElapsedTime = WinUsbInterface.ByteSwap.swap(this.ulElapsedTime);
            this.ulPointNumber = WinUsbInterface.ByteSwap.swap(this.ulPointNumber);
            this.ulSegmentNumber = WinUsbInterface.ByteSwap.swap(this.ulSegmentNumber);
            this.ulStatus = WinUsbInterface.ByteSwap.swap(this.ulStatus);

            this.lEVolts = WinUsbInterface.ByteSwap.swap(this.lEVolts);
            this.lE2Volts = WinUsbInterface.ByteSwap.swap(this.lE2Volts);
            this.lIVolts = WinUsbInterface.ByteSwap.swap(this.lIVolts);
            this.fEControl = WinUsbInterface.ByteSwap.swap(this.fEControl);
            this.lAuxVolts = WinUsbInterface.ByteSwap.swap(this.lAuxVolts);
            this.ulActionId = WinUsbInterface.ByteSwap.swap(this.ulActionId);
        }
    }
}
