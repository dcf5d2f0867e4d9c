/*
 * Holds one AC measurement sample as a set of public fields and turns it into a flat byte array
 * for storage or transfer. Serialize writes every field with a BinaryWriter in the order they are
 * declared, with no padding or length prefix. EndianByteSwap rewrites each field in place through
 * WinUsbInterface.ByteSwap.swap, picking the overload that matches the field's type. Both methods
 * walk the same field list, so a new field has to be added to the declarations, the constructor,
 * Serialize and EndianByteSwap alike.
 */
using System.IO;

namespace PowerSTAT
{
    public class ACDataPoint
    {
        /// <summary>
        /// The two 16-bit fields come first in the serialized layout and take 2 bytes each.
        /// </summary>
        public ushort usAcqMode;
        public ushort usStatus2;
        /// <summary>
        /// Unlike the other ul-prefixed fields this one is a 64-bit ulong, so it takes 8 bytes in
        /// Serialize and goes through the 64-bit swap overload.
        /// </summary>
        public ulong ulElapsedTime;
        public uint ulPointNumber;
        public uint ulSegmentNumber;
        public uint ulStatus;

        /// <summary>
        /// The single-precision values from fEDC to fFrequency take 4 bytes each, 44 bytes for the
        /// eleven of them.
        /// </summary>
        public float fEDC;
        public float fEReal;
        public float fEImag;
        public float fZReal;
        public float fZImag;
        public float fE2DC;
        public float fE2Real;
        public float fE2Imag;
        public float fZ2Real;
        public float fZ2Imag;
        public float fFrequency;

        public float fIDC;
        public float fIReal;
        public float fIImag;
        public float fACAmplitude;
        /// <summary>
        /// Signed 32-bit, unlike the unsigned fields around it, so it uses the int overloads of
        /// BinaryWriter.Write and swap.
        /// </summary>
        public int lAuxVolts;
        public uint ulActionId;

        /// <summary>
        /// Sets every field to zero explicitly, which gives the same values the runtime would give
        /// by default.
        /// </summary>
        public ACDataPoint()
        {
            this.usAcqMode = 0;
            this.usStatus2 = 0;
            this.ulElapsedTime = 0;
            this.ulPointNumber = 0;
            this.ulSegmentNumber = 0;
            this.ulStatus = 0;

            this.fEDC = 0f;
            this.fEReal = 0f;
            this.fEImag = 0f;
            this.fZReal = 0f;
            this.fZImag = 0f;
            this.fE2DC = 0f;
            this.fE2Real = 0f;
            this.fE2Imag = 0f;
            this.fZ2Real = 0f;
            this.fZ2Imag = 0f;
            this.fFrequency = 0f;

            this.fIDC = 0f;
            this.fIReal = 0f;
            this.fIImag = 0f;
            this.fACAmplitude = 0f;
            this.lAuxVolts = 0;
            this.ulActionId = 0;
        }

        /// <summary>
        /// The layout is 2+2+8+4+4+4 = 24 bytes of header fields, then 11 floats (44), then 4
        /// floats (16), then two 4-byte integers (8), for 92 bytes in all. BinaryWriter always
        /// writes little-endian, so the bytes come out the same on any machine. The writer is
        /// disposed, which flushes it, before stream.ToArray runs, so the array holds every field.
        /// </summary>
        public byte[] Serialize()
        {
            // create a memory stream
            using (MemoryStream stream = new MemoryStream())
            {
                // create a binary writer on the stream
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // write all the fields
                    writer.Write(usAcqMode);
                    writer.Write(usStatus2);
                    writer.Write(ulElapsedTime);
                    writer.Write(ulPointNumber);
                    writer.Write(ulSegmentNumber);
                    writer.Write(ulStatus);

                    writer.Write(fEDC);
                    writer.Write(fEReal);
                    writer.Write(fEImag);
                    writer.Write(fZReal);
                    writer.Write(fZImag);
                    writer.Write(fE2DC);
                    writer.Write(fE2Real);
                    writer.Write(fE2Imag);
                    writer.Write(fZ2Real);
                    writer.Write(fZ2Imag);
                    writer.Write(fFrequency);

                    writer.Write(fIDC);
                    writer.Write(fIReal);
                    writer.Write(fIImag);
                    writer.Write(fACAmplitude);
                    writer.Write(lAuxVolts);
                    writer.Write(ulActionId);
                }

                // return the resulting array
                return stream.ToArray();
            }
        }

        public static ACDataPoint Deserialize(byte[] data)
        {
            ACDataPoint dp = new ACDataPoint();

            return dp;
        }
        // flip the bits & bytes around to display/use correctly ON THIS MACHINE !!!
        public void EndianByteSwap()
        {
            // Each assignment replaces the field with the result of the swap overload for its own
            // type, so the 2-byte, 4-byte, 8-byte and float fields are each reversed over their
            // own width, and the fields are changed in place rather than copied.
            this.usAcqMode = WinUsbInterface.ByteSwap.swap(this.usAcqMode);
            this.usStatus2 = WinUsbInterface.ByteSwap.swap(this.usStatus2);
            this.ulElapsedTime = WinUsbInterface.ByteSwap.swap(this.ulElapsedTime);
            this.ulPointNumber = WinUsbInterface.ByteSwap.swap(this.ulPointNumber);
            this.ulSegmentNumber = WinUsbInterface.ByteSwap.swap(this.ulSegmentNumber);
            this.ulStatus = WinUsbInterface.ByteSwap.swap(this.ulStatus);

            this.fEDC = WinUsbInterface.ByteSwap.swap(this.fEDC);
            this.fEReal = WinUsbInterface.ByteSwap.swap(this.fEReal);
            this.fEImag = WinUsbInterface.ByteSwap.swap(this.fEImag);
            this.fZReal = WinUsbInterface.ByteSwap.swap(this.fZReal);
            this.fZImag = WinUsbInterface.ByteSwap.swap(this.fZImag);
            this.fE2DC = WinUsbInterface.ByteSwap.swap(this.fE2DC);
            this.fE2Real = WinUsbInterface.ByteSwap.swap(this.fE2Real);
            this.fE2Imag = WinUsbInterface.ByteSwap.swap(this.fE2Imag);
            this.fZ2Real = WinUsbInterface.ByteSwap.swap(this.fZ2Real);
            this.fZ2Imag = WinUsbInterface.ByteSwap.swap(this.fZ2Imag);
            this.fFrequency = WinUsbInterface.ByteSwap.swap(this.fFrequency);

            this.fIDC = WinUsbInterface.ByteSwap.swap(this.fIDC);
            this.fIReal = WinUsbInterface.ByteSwap.swap(this.fIReal);
            this.fIImag = WinUsbInterface.ByteSwap.swap(this.fIImag);
            this.fACAmplitude = WinUsbInterface.ByteSwap.swap(this.fACAmplitude);
            this.lAuxVolts = WinUsbInterface.ByteSwap.swap(this.lAuxVolts);
            this.ulActionId = WinUsbInterface.ByteSwap.swap(this.ulActionId);
        }

        public void EndianByteSwap(ref ACDataPoint DataPoint)
        {
        }
    }
}
