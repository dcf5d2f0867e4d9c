/*
 * Saves, loads, prunes and clears the raw measurement points that VersaSTATData keeps as parallel
 * lists, one entry per point in every list. Points are stored in one of two ways. Without a
 * companion '.psbd' file, they are comma-separated rows in a 'Segment1' section of a PARFile2.
 * With one, they are fixed-size binary records written by WriteDataToBinaryFile, and the PAR file
 * holds only the ranges of temporary points. SaveToFile picks between the two and then writes
 * calibration and advanced auxiliary sections, while LoadFromAsciiFile parses rows back and
 * rebuilds accumulated charge. ClearSelected and ClearOverloaded prune the binary file first and
 * then the lists, and PrepareForExperimentStart chooses the calibration sets that SaveToFile later
 * writes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using PowerSTAT;
using static VersaStatCommonDefinitions;
using WinUsbInterface;


namespace PowerSTAT
{
    #region Data
    public partial class VersaSTATData : Data
    {
        /// <summary>
        /// Chooses which AC calibration data is saved with the experiment. If the device supplied
        /// an E1 calibration for either the potentiostat or the galvanostat, the technique type is
        /// forced to TechniqueType2 whatever eCalType says, and all four device calibration objects
        /// are copied into the File slots, so an E2 slot can still be null. Otherwise eCalType is
        /// kept and every File slot is cleared, so SaveToFile writes no calibration section.
        /// </summary>
        public void PrepareForExperimentStart(ACCalType eCalType)
        {
                if (null != DevicePStatACCalibrationE1 || null != DeviceGStatACCalibrationE1)
        {
            // We have Device based Calibration Data
            m_eCalType = VersaStatCommonDefinitions.ACCalType.TechniqueType2;
            FilePStatACCalibrationE1 = DevicePStatACCalibrationE1;
            FilePStatACCalibrationE2 = DevicePStatACCalibrationE2;
            FileGStatACCalibrationE1 = DeviceGStatACCalibrationE1;
            FileGStatACCalibrationE2 = DeviceGStatACCalibrationE2;
        }
        else
        {
            m_eCalType = eCalType;
            FilePStatACCalibrationE1 = null;
            FilePStatACCalibrationE2 = null;
            FileGStatACCalibrationE1 = null;
            FileGStatACCalibrationE2 = null;
        }
        }

        /// <summary>
        /// True only when all twelve AC fields of the point are exactly 0.0f: frequency, the E, I,
        /// Z, E2 and Z2 real and imaginary parts, and AC amplitude. A point with any nonzero AC
        /// value is written as an AC record. The index must be valid in every one of these lists.
        /// </summary>
        private bool IsDCDataPoint(int iIndex)
        {
            return (m_RawFreq[iIndex] == 0f && m_RawEReal[iIndex] == 0f && m_RawEImag[iIndex] == 0f && m_RawIReal[iIndex] == 0f &&
                    m_RawIImag[iIndex] == 0f && m_RawZReal[iIndex] == 0f && m_RawZImag[iIndex] == 0f && m_RawE2Real[iIndex] == 0f &&
                    m_RawE2Imag[iIndex] == 0f && m_RawZ2Real[iIndex] == 0f && m_RawZ2Imag[iIndex] == 0f && m_RawACAmplitude[iIndex] == 0f);
        }

        /// <summary>
        /// Rewrites the whole '.psbd' file from the lists, one record per point, including points
        /// flagged temporary. IsDCDataPoint decides per point between a DC record (mode 3) and an
        /// AC record (mode 9). The result is an 8-byte header followed by the serialized records in
        /// list order, which is the layout ReadBinaryData and
        /// RemoveSelectedOrOverLoadPointsFromBinaryFile read back.
        /// </summary>
        public void WriteDataToBinaryFile(string filename)
        {
            // FileMode.Create truncates any existing file, so earlier records are gone even if the
            // loop stops early.
            using (BinaryWriter bw = new BinaryWriter(File.Open(filename, FileMode.Create)))
            {
                // Two Int32 values of 1 form the header; ReadBinaryData rejects the file unless
                // both read back as 1, and it skips these 8 bytes.
                bw.Write((Int32)1);
                bw.Write((Int32)1);
                // An exception at any point ends the loop, and the using block still closes the
                // file with the records written so far.
                try
                {
                    // Write each raw data point to the binary file.
                    for (int iIndex = 0; iIndex < m_RawSegment.Count; iIndex++)
                    {
                        if (IsDCDataPoint(iIndex))
                        {
                            DCDataPoint dcDataPoint = new DCDataPoint();
                            // Mode 3 marks the shorter DC record; the pruning code treats every
                            // mode other than 9 and 12 as a 48-byte record.
                            dcDataPoint.usAcqMode = 3;
                            dcDataPoint.usStatus2 = m_RawStatus2[iIndex];
                            // Seconds are stored as whole microseconds, truncated by the cast:
                            // 1.5000004 s becomes 1500000.
                            dcDataPoint.ulElapsedTime = (ulong)(m_RawETData[iIndex] * 1.0e6);
                            dcDataPoint.ulPointNumber = m_RawPoint[iIndex];
                            dcDataPoint.ulSegmentNumber = m_RawSegment[iIndex];
                            dcDataPoint.ulStatus = m_RawStatus[iIndex] & 0x1ffff;
                            dcDataPoint.lEVolts = EToADC((Convert.ToDouble(m_RawEData[iIndex]) * m_Device.Limits.VoltagePolarityMultiplier), dcDataPoint.ulStatus);
                            // The E2 channel is converted against the second status word instead
                            // of the main one.
                            dcDataPoint.lE2Volts = EToADC((Convert.ToDouble(m_RawE2Data[iIndex]) * m_Device.Limits.VoltagePolarityMultiplier), dcDataPoint.usStatus2);
                            dcDataPoint.lIVolts = IToADC(Convert.ToDouble(m_RawIData[iIndex]), dcDataPoint.ulStatus);
                            dcDataPoint.fEControl = m_RawEControlData[iIndex];
                            dcDataPoint.lAuxVolts = AtoADC(Convert.ToDouble(m_RawAuxData[iIndex]));
                            dcDataPoint.ulActionId = m_RawActionId[iIndex];
                            // Fields are byte-swapped before serializing; the pruning code swaps
                            // the leading mode value back when it reads records.
                            dcDataPoint.EndianByteSwap();
                            bw.Write(dcDataPoint.Serialize());
                        }
                        else
                        {
                            ACDataPoint acDataPoint = new ACDataPoint();
                            acDataPoint.usAcqMode = 9;
                            acDataPoint.usStatus2 = m_RawStatus2[iIndex];
                            acDataPoint.ulElapsedTime = (ulong)(m_RawETData[iIndex] * 1.0e6);
                            acDataPoint.ulPointNumber = m_RawPoint[iIndex];
                            acDataPoint.ulSegmentNumber = m_RawSegment[iIndex];
                            acDataPoint.ulStatus = m_RawStatus[iIndex] & 0x1ffff;
                            // The potential values, meaning the DC, real and imaginary parts of E
                            // and E2, carry the device polarity multiplier. Impedance, current,
                            // frequency and amplitude are stored as they are in the lists.
                            acDataPoint.fEDC = m_RawEData[iIndex] * m_Device.Limits.VoltagePolarityMultiplier;
                            acDataPoint.fEReal = m_RawEReal[iIndex] * m_Device.Limits.VoltagePolarityMultiplier;
                            acDataPoint.fEImag = m_RawEImag[iIndex] * m_Device.Limits.VoltagePolarityMultiplier;
                            acDataPoint.fZReal = m_RawZReal[iIndex];
                            acDataPoint.fZImag = m_RawZImag[iIndex];
                            acDataPoint.fE2DC = m_RawE2Data[iIndex] * m_Device.Limits.VoltagePolarityMultiplier;
                            acDataPoint.fE2Real = m_RawE2Real[iIndex] * m_Device.Limits.VoltagePolarityMultiplier;
                            acDataPoint.fE2Imag = m_RawE2Imag[iIndex] * m_Device.Limits.VoltagePolarityMultiplier;
                            acDataPoint.fZ2Real = m_RawZ2Real[iIndex];
                            acDataPoint.fZ2Imag = m_RawZ2Imag[iIndex];
                            acDataPoint.fFrequency = m_RawFreq[iIndex];
                            acDataPoint.fIDC = m_RawIData[iIndex];
                            acDataPoint.fIReal = m_RawIReal[iIndex];
                            acDataPoint.fIImag = m_RawIImag[iIndex];
                            acDataPoint.fACAmplitude = m_RawACAmplitude[iIndex];
                            acDataPoint.lAuxVolts = AtoADC(Convert.ToDouble(m_RawAuxData[iIndex]));
                            acDataPoint.ulActionId = m_RawActionId[iIndex];
                            acDataPoint.EndianByteSwap();
                            bw.Write(acDataPoint.Serialize());
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }
        }
        
        /// <summary>
        /// Writes one comma-separated row per non-temporary point into the current PAR section, in
        /// the column order of the Definition key that SaveToFile sets. Points with status bit
        /// 0x4000000 are skipped but still counted for progress. Once any point is skipped, row
        /// positions no longer equal point indices.
        /// </summary>
        private void PrepareAsciiData(PARFile2 PARFile, WaitMessageEx wme)
        {
            int iLineCnt = 0;
            int iCounter = 0;
            // The even slots 0 to 46 hold the 24 column values and the odd slots hold commas, so
            // Concat yields a row such as '1,5,0.25,...' with no trailing comma.
            string[] strs = new string[47];
            strs[1] = ",";
            strs[3] = ",";
            strs[5] = ",";
            strs[7] = ",";
            strs[9] = ",";
            strs[11] = ",";
            strs[13] = ",";
            strs[15] = ",";
            strs[17] = ",";
            strs[19] = ",";
            strs[21] = ",";
            strs[23] = ",";
            strs[25] = ",";
            strs[27] = ",";
            strs[29] = ",";
            strs[31] = ",";
            strs[33] = ",";
            strs[35] = ",";
            strs[37] = ",";
            strs[39] = ",";
            strs[41] = ",";
            strs[43] = ",";
            strs[45] = ",";

            for (int i = 0; i < m_RawSegment.Count; i++)
            {
                //if the temporary data bit in the bit-map of the status varible is set we don't write the data to the
                //actual file.
                if ((m_RawStatus[i] & 0x4000000u) == 0u)
                {
                    strs[0] = ((uint)m_RawSegment[i]).ToString();
                    strs[2] = ((uint)m_RawPoint[i]).ToString();
                    // ToString uses the current culture, so its decimal separator is replaced by
                    // '.'. Under a culture that uses ',', the value 0,25 would otherwise split
                    // into two columns.
                    strs[4] = m_RawEData[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[6] = m_RawIData[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[8] = m_RawETData[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[10] = m_RawAuxData[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[12] = m_RawIRange[i].ToString();
                    strs[14] = m_RawStatus[i].ToString();
                    strs[16] = m_RawEControlData[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[18] = m_RawFreq[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[20] = m_RawEReal[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[22] = m_RawEImag[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[24] = m_RawIReal[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[26] = m_RawIImag[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[28] = m_RawZReal[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[30] = m_RawZImag[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[32] = m_RawStatus2[i].ToString();
                    strs[34] = m_RawE2Data[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[36] = m_RawE2Real[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[38] = m_RawE2Imag[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[40] = m_RawZ2Real[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[42] = m_RawZ2Imag[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    strs[44] = m_RawActionId[i].ToString();
                    strs[46] = m_RawACAmplitude[i].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                    string str0 = string.Concat(strs);

                    // Rows go to segment indexes 4, 5, 6 and on, because iLineCnt counts only the
                    // rows actually written.
                    PARFile.SetSegment(iLineCnt + 4, str0);
                    ++iLineCnt;
                }
                // The counter reaches 1000 on every 1001st point scanned, skipped ones included,
                // and each time one progress step is taken.
                if (iCounter == 1000)
                {
                    iCounter = 0;
                    wme.PerformStep();
                }
                else
                {
                    ++iCounter;
                }
            }
        }

        /// <summary>
        /// In binary mode the point values live in the '.psbd' file, so the PAR file gets only a
        /// fresh DataAdditionalInfo section. It lists each run of consecutive points whose status
        /// has bit 0x1000000 set, one key per run: PSI1, PSI2 and so on, each with the value 'first
        /// index,count' measured in raw list positions.
        /// </summary>
        private void PrepareBinaryData(PARFile2 PARFile, WaitMessageEx wme)
        {
            // Removing the old section first, and ignoring the case where it is absent, keeps run
            // keys from an earlier save from surviving beside the new ones.
            try
            {
                PARFile.Tag = "DataAdditionalInfo";
                PARFile.Remove();
            }
            catch (Exception e)
            {
            }
            PARFile.Add("DataAdditionalInfo");
            PARFile.Tag = "DataAdditionalInfo";

            string key = "PSI";
            int count = 0;
            try
            {
                int counter = 0;
                bool lastTemp = false;
                bool currentTemp = false;
                int iIndex = -1;
                int beginIndex = -1;
                // Trace for flags F,T,T,F,T at indices 0 to 4. Index 1 opens a run (begin 1, count
                // 1) and index 2 raises the count to 2. Index 3 closes the run as PSI1 = '1,2'.
                // Index 4 opens a run that is still open when the loop ends, and it is written
                // after the loop as PSI2 = '4,1'.
                for (int i = 0; i < m_RawSegment.Count; i++)
                {
                    currentTemp = (m_RawStatus[i] & 0x1000000u) == 0x1000000u;
                    if (currentTemp)
                    {
                        if (!lastTemp)
                        {
                            iIndex = 1;
                            beginIndex = i;
                        }
                        else
                        {
                            iIndex++;
                        }
                    }
                    else
                    {
                        if (lastTemp)
                        {
                            string keyIndex = key + (++count);
                            string data = beginIndex + "," + iIndex;
                            PARFile.SetKeyValue(keyIndex, data);
                         }
                    }
                    lastTemp = currentTemp;
                    if (counter == 1000)
                    {
                        counter = 0;
                        wme.PerformStep();
                    }
                    else
                    {
                        ++counter;
                    }
                }
                // A run that reaches the last point is never closed inside the loop, so it is
                // written here. With no points, currentTemp stays false and nothing is written.
                if (currentTemp)
                {
                    string keyIndex = key + (++count);
                    string data = beginIndex + "," + iIndex;
                    PARFile.SetKeyValue(keyIndex, data);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Binary mode is decided only by whether a file named as the PAR file path plus '.psbd'
        /// exists.
        /// </summary>
        public bool IsDataInBinaryMode(PARFile2 PARFile)
        {
            return File.Exists(PARFile.FilePath + ".psbd");
        }
        /// <summary>
        /// Rebuilds the data sections of the PAR file from memory. First comes Segment1, with its
        /// header keys and either ASCII rows or the binary temporary-run index. Then come each
        /// non-null calibration set and, when present, the advanced auxiliary samples. Each section
        /// is removed, re-added and then selected through Tag, because SetKeyValue and SetSegment
        /// write into whichever section Tag names.
        /// </summary>
        public override void SaveToFile(PARFile2 PARFile)
        {
            WaitMessageEx wme = new WaitMessageEx("Data Storage - " + Path.GetFileName(PARFile.FilePath));
            wme.Message = "Saving " + m_RawSegment.Count + " Data Points... Please Wait";
            wme.Reset();
            // One step per thousand points; with fewer than 1000 points the bar has zero steps.
            wme.NumberOfSteps = m_RawSegment.Count / 1000;
            // The wait dialog is shown only for more than 30000 points, but it is always created
            // and closed.
            if (m_RawSegment.Count > 30000)
            {
                wme.Show(m_Device.MainForm);
            }
            try
            {
                try
                {
                    PARFile.Tag = "Segment1";
                    PARFile.Remove();
                }
                catch (Exception e)
                {
                }
                PARFile.Add("Segment1");
                PARFile.Tag = "Segment1";
                // This column list, the strs slots in PrepareAsciiData and the s0 indexes in
                // LoadFromAsciiFile must all stay in the same order.
                PARFile.SetKeyValue("Definition", "Segment #, Point #, E(V), I(A), Elapsed Time(s), ADC Sync Input(V), Current Range, Status, E Applied(V), Frequency(Hz), E Real, E Imag, I Real, I Imag, Z Real, Z Imag, E2 Status, E2(V), E2 Real, E2 Imag, Z2 Real, Z2 Imag, ActionId, AC Amplitude, 0");
                PARFile.SetKeyValue("Version", "3");
                // Stores the calibration technique chosen in PrepareForExperimentStart as its
                // integer enum value.
                PARFile.SetKeyValue("Type", Convert.ToInt32(m_eCalType).ToString());

                if (File.Exists(PARFile.FilePath + ".psbd"))
                {
                    //Prepare the additional information for binary data. only the beginning index and count of the temporary data points
                    //is stored in the 'Data' parfile.
                    PrepareBinaryData(PARFile, wme);
                }
                else
                {
                    PrepareAsciiData(PARFile, wme);
                }

                // Each calibration set gets its own section, whose only content is the stored
                // calibration text at segment index 1. A null slot leaves any existing section of
                // that name untouched.
                if (FilePStatACCalibrationE1 != null)
                {
                    try
                    {
                        PARFile.Tag = "PStatACCalibrationE1";
                        PARFile.Remove();
                    }
                    catch (Exception e)
                    {
                    }
                    PARFile.Add("PStatACCalibrationE1");
                    PARFile.Tag = "PStatACCalibrationE1";
                    PARFile.SetSegment(1, FilePStatACCalibrationE1.m_CalDataStr);
                }

                if (FilePStatACCalibrationE2 != null)
                {
                    try
                    {
                        PARFile.Tag = "PStatACCalibrationE2";
                        PARFile.Remove();
                    }
                    catch (Exception e)
                    {
                    }
                    PARFile.Add("PStatACCalibrationE2");
                    PARFile.Tag = "PStatACCalibrationE2";
                    PARFile.SetSegment(1, FilePStatACCalibrationE2.m_CalDataStr);
                }


                if (FileGStatACCalibrationE1 != null)
                {
                    try
                    {
                        PARFile.Tag = "GStatACCalibrationE1";
                        PARFile.Remove();
                    }
                    catch (Exception e)
                    {
                    }
                    PARFile.Add("GStatACCalibrationE1");
                    PARFile.Tag = "GStatACCalibrationE1";
                    PARFile.SetSegment(1, FileGStatACCalibrationE1.m_CalDataStr);
                }

                if (FileGStatACCalibrationE2 != null)
                {
                    try
                    {
                        PARFile.Tag = "GStatACCalibrationE2";
                        PARFile.Remove();
                    }
                    catch (Exception e)
                    {
                    }
                    PARFile.Add("GStatACCalibrationE2");
                    PARFile.Tag = "GStatACCalibrationE2";
                    PARFile.SetSegment(1, FileGStatACCalibrationE2.m_CalDataStr);
                }

                // Advanced auxiliary samples are written only when channel 0 has data. The loop
                // reads the time list and channels 1 to 3 at the same position, so those lists
                // must be at least as long as channel 0.
                if (m_rawAdvAux0Data.Count > 0)
                {
                    try
                    {
                        PARFile.Tag = "AdvAuxData";
                        PARFile.Remove();
                    }
                    catch (Exception e)
                    {
                    }
                    PARFile.Add("AdvAuxData");
                    PARFile.Tag = "AdvAuxData";
                    PARFile.SetKeyValue("Type", "0");
                    PARFile.SetKeyValue("Version", "0");
                    for (int i = 0; i < m_rawAdvAux0Data.Count; i++)
                    {
                        string data;
                        // Each value is fixed to three decimals with '.' as the separator, so
                        // 1.23456 becomes '1.235'. A full line looks like
                        // '0.500,1.235,0.000,2.100,0.040'.
                        data = Convert.ToDouble(m_rawAdvAuxTimeData[i]).ToString("0.000").Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") + "," +
                            Convert.ToDouble(m_rawAdvAux0Data[i]).ToString("0.000").Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") + "," +
                            Convert.ToDouble(m_rawAdvAux1Data[i]).ToString("0.000").Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") + "," +
                            Convert.ToDouble(m_rawAdvAux2Data[i]).ToString("0.000").Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".") + "," +
                            Convert.ToDouble(m_rawAdvAux3Data[i]).ToString("0.000").Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
                        // Sample lines start at segment index 3.
                        PARFile.SetSegment(i + 3, data);
                    }
                }

            }
            catch (Exception e)
            {
            }
            // Because this follows the outer catch, the dialog closes whether or not saving raised
            // an exception.
            wme.Close();
        }

        /// <summary>
        /// Deletes records from the '.psbd' file in place: either those of points with overload bit
        /// 0x200 in either status word, or those of selected points. It reads all records after the
        /// header into memory and walks them, taking each size from the record's mode. That walk
        /// builds a map from byte offset to the length of each range to drop. It then rewrites the
        /// header followed by every byte outside those ranges. Point iIndex in the lists is taken
        /// to be record iIndex in the file, so this runs before the lists change.
        /// </summary>
        private void RemoveSelectedOrOverLoadPointsFromBinaryFile(bool isOverload)
        {
            try
            {
                // Offsets below are relative to the data after the 8-byte header. If the header
                // check fails, the buffer is null and the first read throws. The catch then leaves
                // the file untouched, because the file is reopened only after the loop.
                byte[] buffer = ReadBinaryData(m_Device.Experiment.PARFile.FilePath + ".psbd");
                int iOffset = 0;
                int iStart = 0;
                int iSize = 0;
                Dictionary<int, int> datDictionary = new Dictionary<int, int>();
                for (int iIndex = 0; iIndex < NumPointsReady; iIndex++)
                {
                    bool removePoints = false;
                    // The first UInt16 of each record is its acquisition mode, stored
                    // byte-swapped, so it is swapped back before comparing.
                    ushort acqMode = ByteSwap.swap(BitConverter.ToUInt16(buffer, iStart));
                    // AC and fast AC points have the larger record size
                    if (acqMode == 9 || acqMode == 12)
                        iSize = 92;
                    else
                        iSize = 48;
                    if (isOverload)    // check for overload bit only
                    {
                        if (((uint)m_RawStatus[iIndex] & 0x200u) != 0 ||
                            (Convert.ToUInt32(m_RawStatus2[iIndex]) & 0x200u) != 0)
                        {
                            removePoints = true;
                        }
                    }
                    else if (IsDataPointSelected(iIndex)) // remove selected points only
                    {
                        removePoints = true;
                    }
                    // If the previous record's start offset is already a key, this record's bytes
                    // extend that entry; otherwise a new entry begins at this record's start.
                    if (removePoints)
                    {
                        if (datDictionary.ContainsKey(iOffset))
                        {
                            datDictionary[iOffset] = datDictionary[iOffset] + iSize;
                        }
                        else
                        {
                            datDictionary.Add(iStart, iSize);
                        }
                    }

                    // iOffset keeps the start of the record just processed for the next adjacency
                    // check, and iStart moves past that record.
                    iOffset = iStart;
                    iStart = iStart + iSize;
                }
                using (BinaryWriter bw = new BinaryWriter(File.Open(m_Device.Experiment.PARFile.FilePath + ".psbd", FileMode.Create)))
                {
                    bw.Write((Int32)1);
                    bw.Write((Int32)1);
                    int previousOffset = 0;
                    // Keys are added in rising offset order, and each pass copies the bytes from
                    // the end of the last dropped range to the start of the next one. Example:
                    // records of 48, 92 and 48 bytes with the middle one removed give {48: 92}.
                    // Bytes 0 to 47 are copied, previousOffset becomes 140, and the tail step
                    // copies bytes 140 to 187.
                    foreach (var dat in datDictionary)
                    {
                        bw.Write(buffer, previousOffset, dat.Key - previousOffset);
                        previousOffset = dat.Key + dat.Value;
                    }
                    // Copies whatever follows the last dropped range; with nothing to drop, this
                    // copies the whole buffer.
                    if (previousOffset < buffer.Length)
                    {
                        bw.Write(buffer, previousOffset, (buffer.Length - previousOffset));
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Removes every selected point. The binary file is pruned first, while the lists still
        /// match it, then each parallel list loses the point, and finally totals are recalculated.
        /// </summary>
        public override void ClearSelected()
        {
            if (File.Exists(m_Device.Experiment.PARFile.FilePath + ".psbd"))
            {
                //We have the binary data. remove the selected points directly from the binary data.
                RemoveSelectedOrOverLoadPointsFromBinaryFile(isOverload: false);
            }
            // Walking down from the last point keeps the lower list positions in place while
            // higher entries are removed.
            for (int iIndex = (NumPointsReady - 1); iIndex >= 0; iIndex--)
            {
                if (IsDataPointSelected(iIndex))
                {
                    // Point indexes go through the adjustment map to find the list position, and
                    // every list must lose that same position to stay aligned.
                    int iAdjustedIndex = GetAdjustedIndex(iIndex);
                    m_RawSegment.RemoveAt(iAdjustedIndex);
                    m_RawPoint.RemoveAt(iAdjustedIndex);
                    m_RawEData.RemoveAt(iAdjustedIndex);
                    m_RawIData.RemoveAt(iAdjustedIndex);
                    m_RawAuxData.RemoveAt(iAdjustedIndex);
                    m_RawETData.RemoveAt(iAdjustedIndex);
                    m_RawIRange.RemoveAt(iAdjustedIndex);
                    m_RawEControlData.RemoveAt(iAdjustedIndex);
                    m_RawStatus.RemoveAt(iAdjustedIndex);
                    m_RawCharge.RemoveAt(iAdjustedIndex);
                    m_RawFreq.RemoveAt(iAdjustedIndex);
                    m_RawEReal.RemoveAt(iAdjustedIndex);
                    m_RawEImag.RemoveAt(iAdjustedIndex);
                    m_RawIReal.RemoveAt(iAdjustedIndex);
                    m_RawIImag.RemoveAt(iAdjustedIndex);
                    m_RawZReal.RemoveAt(iAdjustedIndex);
                    m_RawZImag.RemoveAt(iAdjustedIndex);
                    m_RawStatus2.RemoveAt(iAdjustedIndex);
                    m_RawE2Data.RemoveAt(iAdjustedIndex);
                    m_RawE2Real.RemoveAt(iAdjustedIndex);
                    m_RawE2Imag.RemoveAt(iAdjustedIndex);
                    m_RawZ2Real.RemoveAt(iAdjustedIndex);
                    m_RawZ2Imag.RemoveAt(iAdjustedIndex);
                    m_RawActionId.RemoveAt(iAdjustedIndex);
                    m_RawCycleNumber.RemoveAt(iAdjustedIndex);
                    m_RawACAmplitude.RemoveAt(iAdjustedIndex);
                }
            }
            // Totals are recomputed from the shortened lists.
            CalculateTotalPoints2();
        }

        /// <summary>
        /// Returns the list position for a point index from m_IndexAdjustment, read while
        /// m_IndexAdjLock is held.
        /// </summary>
        public int GetAdjustedIndex(int iIndex)
        {
            lock (m_IndexAdjLock)
            {
                return m_IndexAdjustment[iIndex];
            }
        }

        /// <summary>
        /// Removes points whose main or second status word has ciFrontEndOverload set. The binary
        /// file is pruned first, then every parallel list, working from the last point down.
        /// </summary>
        public override void ClearOverloaded()
        {
            if (File.Exists(m_Device.Experiment.PARFile.FilePath + ".psbd"))
            {
                //We have the binary data. remove the overloaded points directly from the binary data.
                RemoveSelectedOrOverLoadPointsFromBinaryFile(isOverload: true);
            }
            for (int iIndex = (NumPointsReady - 1); iIndex >= 0; iIndex--)
            {
                // Unlike ClearSelected, the status test here is made at the adjusted position.
                int iAdjustedIndex = GetAdjustedIndex(iIndex);
                if ((Convert.ToInt32(m_RawStatus[iAdjustedIndex]) & ciFrontEndOverload) != 0 ||
                    (Convert.ToInt32(m_RawStatus2[iAdjustedIndex]) & ciFrontEndOverload) != 0)
                {
                    m_RawSegment.RemoveAt(iAdjustedIndex);
                    m_RawPoint.RemoveAt(iAdjustedIndex);
                    m_RawEData.RemoveAt(iAdjustedIndex);
                    m_RawIData.RemoveAt(iAdjustedIndex);
                    m_RawAuxData.RemoveAt(iAdjustedIndex);
                    m_RawETData.RemoveAt(iAdjustedIndex);
                    m_RawIRange.RemoveAt(iAdjustedIndex);
                    m_RawEControlData.RemoveAt(iAdjustedIndex);
                    m_RawStatus.RemoveAt(iAdjustedIndex);
                    m_RawCharge.RemoveAt(iAdjustedIndex);
                    m_RawFreq.RemoveAt(iAdjustedIndex);
                    m_RawEReal.RemoveAt(iAdjustedIndex);
                    m_RawEImag.RemoveAt(iAdjustedIndex);
                    m_RawIReal.RemoveAt(iAdjustedIndex);
                    m_RawIImag.RemoveAt(iAdjustedIndex);
                    m_RawZReal.RemoveAt(iAdjustedIndex);
                    m_RawZImag.RemoveAt(iAdjustedIndex);
                    m_RawStatus2.RemoveAt(iAdjustedIndex);
                    m_RawE2Data.RemoveAt(iAdjustedIndex);
                    m_RawE2Real.RemoveAt(iAdjustedIndex);
                    m_RawE2Imag.RemoveAt(iAdjustedIndex);
                    m_RawZ2Real.RemoveAt(iAdjustedIndex);
                    m_RawZ2Imag.RemoveAt(iAdjustedIndex);
                    m_RawActionId.RemoveAt(iAdjustedIndex);
                    m_RawCycleNumber.RemoveAt(iAdjustedIndex);
                    m_RawACAmplitude.RemoveAt(iAdjustedIndex);
                }
            }

            CalculateTotalPoints2();
        }

        /// <summary>
        /// Deletes the file at the experiment's FileName plus '.psbd'; any exception from the
        /// delete is ignored.
        /// </summary>
        public void DeleteBinaryFile()
        {
            try
            {
                File.Delete(m_Device.Experiment.FileName + ".psbd");
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Empties every point list and advanced auxiliary list, and resets the charge, per-segment
        /// count and cycle-tracking state, so the next load or acquisition starts from nothing.
        /// </summary>
        public override void Clear()
        {
            m_RawSegment.Clear();
            m_RawPoint.Clear();
            m_RawEData.Clear();
            m_RawIData.Clear();
            m_RawAuxData.Clear();
            m_RawETData.Clear();
            m_RawIRange.Clear();
            m_RawCharge.Clear();
            m_RawEControlData.Clear();
            m_RawStatus.Clear();
            m_RawFreq.Clear();
            m_RawEReal.Clear();
            m_RawEImag.Clear();
            m_RawIReal.Clear();
            m_RawIImag.Clear();
            m_RawZReal.Clear();
            m_RawZImag.Clear();
            m_RawStatus2.Clear();
            m_RawE2Data.Clear();
            m_RawE2Real.Clear();
            m_RawE2Imag.Clear();
            m_RawZ2Real.Clear();
            m_RawZ2Imag.Clear();
            m_RawACAmplitude.Clear();

            m_rawAdvAux0Data.Clear();
            m_rawAdvAux1Data.Clear();
            m_rawAdvAux2Data.Clear();
            m_rawAdvAux3Data.Clear();
            m_rawAdvAuxTimeData.Clear();  

            NumPointsReady = -1;
            m_dReferenceElectrodeVolts = 0;
            m_dPreviousQ = 0; 
            m_dPreviousT = 0; 
            m_dPreviousI = 0; 
            m_iILastSegment = 0; 
            // -1 differs from every segment number PrepareAsciiData writes, since those are
            // unsigned, so the first loaded row always starts a new charge segment.
            m_iLastSegmentForQ = -1; 
            m_iINumPointsInSegment = 0; 
            m_iIPointsInSegmentCount = 0; 
            m_iENumPointsInSegment = 0; 
            m_iEPointsInSegmentCount = 0; 
            m_iE2NumPointsInSegment = 0; 
            m_iE2PointsInSegmentCount = 0; 

            m_RawActionId.Clear();
            m_RawChargePerCycle.Clear();
            m_RawCycleNumber.Clear();
            m_iCycleNumber = 0;
            m_iCycleBeginIndex = -1;
            m_CycleActions.Clear();

            RawDataMemCleanup();

            CalculateTotalPoints2(); 
        }

        /// <summary>
        /// Parses comma-separated rows of the current section, starting at iLineCnt, until
        /// GetSegment returns null. Each row appends one entry to every parallel list, and the
        /// charge, cycle tracking and ready count are rebuilt along the way. Rows of exactly 9
        /// columns get zero AC fields, and rows of 16 or more get AC fields. The E2 and AC
        /// amplitude columns are read only when the row is long enough. Floating values use
        /// myCIintl, while segment, point and status use the current culture.
        /// </summary>
        private void LoadFromAsciiFile(PARFile2 PARFile, WaitMessageEx wme, CultureInfo myCIintl, int iLineCnt, bool bNeedToAdjustCurrentRange)

        {
            #region save the data to data containers
            int iCounter = 0;
            while (true)
            {
                string next = PARFile.GetSegment(iLineCnt);
                if (null == next)
                {
                    break;
                }
                string[] s0 = next.Split(',');
                m_RawSegment.Add(Convert.ToUInt32(s0[0]));
                m_RawPoint.Add(Convert.ToUInt32(s0[1]));
                m_RawEData.Add(Convert.ToSingle(s0[2], myCIintl));
                m_RawIData.Add(Convert.ToSingle(s0[3], myCIintl));
                m_RawETData.Add(Convert.ToDouble(s0[4], myCIintl));
                m_RawAuxData.Add(Convert.ToSingle(s0[5], myCIintl));
                UInt32 status = Convert.ToUInt32(s0[7]);
                if (bNeedToAdjustCurrentRange)
                {
                    // need to adjust for to ACALG_RANGE_7 to ACALG_RANGE_4 we need to increase all of the ranges by 
                    // two and make the status for the current overload same as for the autoranging version of the exp.
                    short range = Convert.ToInt16(s0[6]);
                    range += 2;
                    m_RawIRange.Add(range);
                    // also need to fix the status even if the status was overload previously
                    UInt32 maxRange = (status & 0x0000000f) + 2;
                    status = status & 0xfffffff0;
                    status = status | ((maxRange) & 0x0000000f);
                }
                else
                {
                    m_RawIRange.Add(Convert.ToInt16(s0[6]));
                }
                m_RawStatus.Add(status);

                // A blank or unparsable E Applied column becomes 0 and sets status bit 0x80000 on
                // the point just added, so the row still loads.
                float temp;
                try
                {
                    temp = Convert.ToSingle(s0[8], myCIintl);
                }
                catch (Exception ex)
                {
                    temp = 0.0f;
                    m_RawStatus[m_RawStatus.Count - 1] = m_RawStatus[m_RawStatus.Count - 1] |
                                                          0x80000u;
                }
                m_RawEControlData.Add(temp);

                double dQtTime = Convert.ToDouble(s0[4], myCIintl);
                double dQtI = Convert.ToDouble(s0[3], myCIintl);
                ACTIONID eActionId = ACTIONID.INVALID;
                try
                {
                    // Enum.Parse accepts either a member name or a number, so the numeric ActionId
                    // written by PrepareAsciiData reads back. A missing or invalid column leaves
                    // INVALID.
                    eActionId = (ACTIONID)Enum.Parse(typeof(ACTIONID), s0[22]);
                }
                catch (Exception e)
                {

                }
                m_RawActionId.Add(Convert.ToUInt32(eActionId));
                //need to take care while restoring Qt

                if (Convert.ToInt32(s0[0]) != m_iLastSegmentForQ)
                {
                    //this is a qt segment
                    m_CycleActions.Add(eActionId);

                    //look for cycling and track cycle transition accordingly
                    CYCLETRACKINGSTATE eCycleState = RetrieveCycleTrackingState();
                    // A new segment number records its action and updates cycle tracking before
                    // the segment's charge is started.
                    ProcessCycleTrackingData(eCycleState);

                    m_iLastSegmentForQ = Convert.ToInt32(s0[0]);
                    // Status bit 0x100000 carries charge over from the previous segment. Example
                    // of the trapezoid step: a previous point at 1.0 s and 0.002 A, followed by
                    // this point at 1.5 s and 0.004 A, adds 0.5 × 0.006 / 2 = 0.0015 C.
                    if ((status & 0x100000u) == 0x100000u)
                    {
                        //charge continues from the previous segment, add by the trapezoidal rule
                        m_dPreviousQ += ((dQtTime - m_dPreviousT) * ((dQtI) + (m_dPreviousI)) / 2.0);
                    }
                    else
                    {
                        //charge restarts with this segment
                        m_dPreviousQ = 0.0;
                        m_dPreviousI = 0.0;
                        // On a restart the previous current is zeroed and the product is not
                        // halved, so the charge becomes (t − previous t) × I. For example, 0.1 s ×
                        // 0.01 A = 0.001 C. The previous time still comes from the prior segment,
                        // or is 0 after Clear.
                        m_dPreviousQ += ((dQtTime - m_dPreviousT) * ((dQtI) + (m_dPreviousI)));

                    }
                }
                else
                {
                    //Add its charge
                    m_dPreviousQ += ((dQtTime - m_dPreviousT) * ((dQtI) + (m_dPreviousI)) / 2.0);
                }

                // These become the previous sample for the next row, across segment boundaries
                // too.
                m_dPreviousT = dQtTime;
                m_dPreviousI = dQtI;
                // Every loaded row gets cycle number 0.
                m_RawCycleNumber.Add(0);
                m_RawCharge.Add(m_dPreviousQ);

                //Qt code close

                if (s0.Length == 9)
                {
                    m_RawFreq.Add(0.0f);
                    m_RawEReal.Add(0.0f);
                    m_RawEImag.Add(0.0f);
                    m_RawIReal.Add(0.0f);
                    m_RawIImag.Add(0.0f);
                    m_RawZReal.Add(0.0f);
                    m_RawZImag.Add(0.0f);

                    m_RawStatus2.Add(0);
                    m_RawE2Data.Add(0.0f);
                    m_RawE2Real.Add(0.0f);
                    m_RawE2Imag.Add(0.0f);
                    m_RawZ2Real.Add(0.0f);
                    m_RawZ2Imag.Add(0.0f);
                    m_RawACAmplitude.Add(0.0f);
                }
                else if (s0.Length >= 16)
                {
                    m_RawFreq.Add(Convert.ToSingle(s0[9], myCIintl));
                    m_RawEReal.Add(Convert.ToSingle(s0[10], myCIintl));
                    m_RawEImag.Add(Convert.ToSingle(s0[11], myCIintl));
                    m_RawIReal.Add(Convert.ToSingle(s0[12], myCIintl));
                    m_RawIImag.Add(Convert.ToSingle(s0[13], myCIintl));
                    temp = 0.0f;
                    try
                    {
                        temp = Convert.ToSingle(s0[14], myCIintl);
                    }
                    catch (Exception ex)
                    {
                        temp = 0.0f;
                        m_RawStatus[m_RawStatus.Count - 1] = m_RawStatus[m_RawStatus.Count - 1] |
                                                             0x80000u;
                    }
                    m_RawZReal.Add(temp);
                    temp = 0.0f;
                    try
                    {
                        temp = Convert.ToSingle(s0[15], myCIintl);
                    }
                    catch (Exception ex)
                    {
                        temp = 0.0f;
                        m_RawStatus[m_RawStatus.Count - 1] = m_RawStatus[m_RawStatus.Count - 1] |
                                                             0x80000u;
                    }
                    m_RawZImag.Add(temp);
                    // Rows with at least 23 columns carry the second-electrode status and values;
                    // only a row of exactly 24 columns supplies the AC amplitude.
                    if (s0.Length >= 23)
                    {
                        m_RawStatus2.Add(Convert.ToUInt16(s0[16], myCIintl));
                        m_RawE2Data.Add(Convert.ToSingle(s0[17], myCIintl));
                        m_RawE2Real.Add(Convert.ToSingle(s0[18], myCIintl));
                        m_RawE2Imag.Add(Convert.ToSingle(s0[19], myCIintl));
                        m_RawZ2Real.Add(Convert.ToSingle(s0[20], myCIintl));
                        m_RawZ2Imag.Add(Convert.ToSingle(s0[21], myCIintl));
                        if (s0.Length == 24)
                        {
                            m_RawACAmplitude.Add(Convert.ToSingle(s0[23], myCIintl));
                        }
                        else
                        {
                            m_RawACAmplitude.Add(0.0f);
                        }

                    }
                    else
                    {
                        m_RawStatus2.Add(0);
                        m_RawE2Data.Add(0.0f);
                        m_RawE2Real.Add(0.0f);
                        m_RawE2Imag.Add(0.0f);
                        m_RawZ2Real.Add(0.0f);
                        m_RawZ2Imag.Add(0.0f);
                        m_RawACAmplitude.Add(0.0f);

                    }
                }


                // The ready count rises only after every list has this row's entry, and it is
                // changed under m_NumPointsLock.
                lock (m_NumPointsLock)
                {
                    m_iNumPointsReady++;
                }

                ++iLineCnt;
                if (iCounter == 1000)
                {
                    iCounter = 0;
                    try
                    {
                        wme.PerformStep();
                        // sometimes, the "PerformStep" produce an error because it tries to reset the progress bar when it overcomes 100%
                        // it seems "m_iNumPointsReady++;" and "wme.NumberOfSteps = m_RawSegment.Count / 1000;" are not synchronized
                        // however, we want the loop to continue and finish, so we don't care if
                        // the formWaitDisplay bar shows 100% and then another smaller value.
                    }
                    catch (Exception e)
                    {

                    }
                }
                else
                {
                    ++iCounter;
                }
            }
            #endregion
        }


        /// <summary>
        /// Returns the '.psbd' contents after the 8-byte header. If the header is not the pair of 1
        /// values that WriteDataToBinaryFile writes, it returns null after showing the user a
        /// message.
        /// </summary>
        private byte[] ReadBinaryData(string path)
        {
            byte[] data = null;
            using (BinaryReader bw = new BinaryReader(File.Open(path, FileMode.Open)))
            {
                // The buffer is sized as the file length minus the header, and a single Read fills
                // it.
                data = new byte[(bw.BaseStream.Length - 8)];
                Int32 test = bw.ReadInt32();
                Int32 version = bw.ReadInt32();
                if (test == 1 && version == 1)
                {
                    bw.Read(data, 0, data.Length);
                }
                else
                {
                    data = null;
                    MessageBox.Show("This binary file uses a different format than that is supported by this version of VersaStudio." + Environment.NewLine + "You can retry using the same file with an appropriate version of VersaStudio.", "Binary Data File");
                }
            }
            return data;
        }
    }
    #endregion
}
