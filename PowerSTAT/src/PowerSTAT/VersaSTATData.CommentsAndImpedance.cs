/*
 * Derives a text comment for each point and calibration-corrected impedance values from the raw
 * measurement lists that the partial class holds, and closes out cycle bookkeeping after the last
 * point. GetComment walks the status lists, skips hardware-change entries and, optionally, invalid
 * entries, and turns each remaining point's flags into one short message. The four impedance
 * getters compute magnitude and phase in degrees from the raw real and imaginary parts. They then
 * choose a calibration path from m_eCalType, the galvanostatic status bit and IsLCIPresent, and
 * return the real or imaginary part of the corrected result, or the raw value when no path
 * applies. Calibration objects held in fields are reconfigured through SetParameters on each call
 * that uses them, so their Real, Imaginary, Magnitude and Phase reflect only the most recent
 * point. ProcessLastPoint appends a sentinel action, finishes or drops the open cycle and then
 * forces a garbage collection.
 */
using System;
using System.Diagnostics;
using static VersaStatCommonDefinitions;

namespace PowerSTAT
{
    public partial class VersaSTATData: Data
    {
        /// <summary>
        /// Returns one comment for each requested point, starting at the raw position that
        /// GetAdjustedIndex maps iStartIdx to. Points with none of the five tested flags get an
        /// empty string. If the range check fails, the array comes back with every entry null. A
        /// negative iCount throws at the array allocation, which sits outside the try, so that
        /// exception reaches the caller. An iCount of zero yields an empty array.
        /// </summary>
        public override string[] GetComment(int iStartIdx, int iCount)
        {
            // i counts the comments produced and j indexes the output array. Both advance together
            // at the end of each pass, so they always hold the same value.
            int i = 0;
            int j = 0;
            string[] Comment = new string[iCount];
            int Idx = 0;
            // Idx is a position in the raw lists, not the caller's index. It runs ahead of i by
            // one for every raw entry the skip loops pass over.
            Idx = GetAdjustedIndex(iStartIdx);
            try
            {
                // The bound covers iCount consecutive raw entries from the starting position and
                // is checked once, before the loop starts.
                if ((Idx + iCount - 1) < m_RawStatus.Count)
                {
                    while (i < iCount)
                    {
                        string s = "";

                        // When hardware-change data is shown, only gain and frequency change
                        // markers are skipped, so points flagged INVALID_DATA_POINT still receive
                        // a comment. Otherwise invalid points are skipped as well.
                        if (m_bShowHardwareChangeData)
                        {
                            // Skips consecutive marker entries so that each comment belongs to the
                            // next measured point. Example: if raw entries 10 and 11 carry
                            // HARDWARE_START_GAIN and 12 does not, a request starting at raw 10
                            // takes its first comment from 12 and its second from 13 onward.
                            while ((((m_RawStatus[Idx] & (uint)ChannelStatus.HARDWARE_START_GAIN) != 0 ||
                                    (m_RawStatus[Idx] & (uint)ChannelStatus.HARDWARE_START_FREQ) != 0)))
                            {
                                Idx++;
                            }
                        }
                        else
                        {
                            // Any one of the three flags is enough to skip an entry. Example: an
                            // entry with INVALID_DATA_POINT set and no hardware flags is passed
                            // over here but would be commented when hardware-change data is shown.
                            while (((m_RawStatus[Idx] & (uint)MeasurementStatus.INVALID_DATA_POINT) != 0) ||
                                   (m_RawStatus[Idx] & (uint)ChannelStatus.HARDWARE_START_GAIN) != 0 ||
                                    (m_RawStatus[Idx] & (uint)ChannelStatus.HARDWARE_START_FREQ) != 0)
                            {
                                Idx++;
                            }
                        }

                        // The primary status word carries every flag tested below. The second
                        // word, read at the same raw position, is consulted only for overload and
                        // overrange.
                        UInt32 CommentFlags = m_RawStatus[Idx];
                        // The second status value is passed through Convert.ToUInt32, so both
                        // words can be masked with the same ChannelStatus values.
                        UInt32 CommentFlags2 = Convert.ToUInt32(m_RawStatus2[Idx]);

                        // The checks form a priority order, and only the first match is reported:
                        // overload, then overrange, open cell, clipping and ADC overload. Example:
                        // a point whose primary word has both OVERRANGE and OPEN_CELL set gets
                        // only the overrange message. Overload and overrange count when set in
                        // either word. The last three flags are read from the primary word only.
                        if (((CommentFlags & (uint)ChannelStatus.OVERLOAD) != 0) ||
                            ((CommentFlags2 & (uint)ChannelStatus.OVERLOAD) != 0))
                        {
                            s = "Overload";
                        }
                        else if (((CommentFlags & (uint)ChannelStatus.OVERRANGE) != 0) ||
                                 ((CommentFlags2 & (uint)ChannelStatus.OVERRANGE) != 0))
                        {
                            // The coded messages are fixed strings. The caller receives only the
                            // text, not the flag that produced it, so changing a string changes
                            // what every consumer sees.
                            s = "Code 01 (see help)";
                        }
                        else if ((CommentFlags & (uint)ChannelStatus.OPEN_CELL) != 0)
                        {
                            s = "Code 02 (see help)";
                        }
                        else if ((CommentFlags & (uint)ChannelStatus.NADC_CLIPPED) != 0)
                        {
                            s = "Code 03 (see help)";
                        }
                        else if ((CommentFlags & (uint)ChannelStatus.ADC_OVERLOAD) != 0)
                        {
                            s = "Code 04 (see help)";
                        }

                        // A point with none of the five flags keeps s as an empty string, so every
                        // slot written here is non-null.
                        Comment[j] = s;

                        j++;
                        i++;
                        // Idx moves one past the point just used, so the next pass's skip loop
                        // starts from the following raw entry.
                        Idx++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised in the loop, such as an index past the end of a status
                // list, is traced and swallowed. Comments already written are kept, and the slots
                // not yet filled stay null.
                Trace.WriteLine("GetComment - " + ex.Message);
            }
            return Comment;
        }

        /// <summary>
        /// Maps a gain code from the Gains enum to its numeric multiplier. For example, the FIVE
        /// code gives 5.0. Codes outside the four listed cases leave the initial 0, so a caller
        /// that multiplies by the result gets zero rather than an exception.
        /// </summary>
        private double MakeGainEasier(int iGain)
        {
            double chGain = 0;
            switch (iGain)
            {
                case (int)Gains.ONE:
                    chGain = 1.0;
                    break;
                case (int)Gains.FIVE:
                    chGain = 5.0;
                    break;
                case (int)Gains.TEN:
                    chGain = 10.0;
                    break;
                case (int)Gains.FIFTY:
                    chGain = 50.0;
                    break;
            }
            return chGain;
        }

        /// <summary>
        /// Turns a current-range index into the numeric range value that the V3V4 calibration
        /// classes receive in this file. The index is passed as a double and truncated by the int
        /// cast, so 3.9 is treated as 3. Example: an index equal to CurrentRanges.I200MA gives 0.2,
        /// and one equal to I2MA gives cdCurrentRange_2mA. Indices that match no case fall to the
        /// default of 200, the same value the variable starts with.
        /// </summary>
        private double ConvertIRange(double dIRIndex)
        {
            double Current_Range = 200;
            switch ((int)dIRIndex)
            {
                case (int)CurrentRanges.I20A:
                    Current_Range = 20;
                    break;

                case (int)CurrentRanges.I2A:
                    Current_Range = 2;
                    break;

                case (int)CurrentRanges.I200MA:
                    Current_Range = 0.2;
                    break;

                case (int)CurrentRanges.I20MA:
                    Current_Range = 0.02;
                    break;

                case (int)CurrentRanges.I2MA:
                    Current_Range = cdCurrentRange_2mA;
                    break;

                case (int)CurrentRanges.I200UA:
                    Current_Range = 0.0002;
                    break;

                case (int)CurrentRanges.I20UA:
                    Current_Range = 0.00002;
                    break;

                case (int)CurrentRanges.I2UA:
                    Current_Range = 0.000002;
                    break;

                case (int)CurrentRanges.I200NA:
                    Current_Range = 0.0000002;
                    break;

                case (int)CurrentRanges.I20NA:
                    Current_Range = 0.00000002;
                    break;

                case (int)CurrentRanges.I2NA:
                    Current_Range = 0.000000002;
                    break;

                case (int)CurrentRanges.L200UA:
                    Current_Range = 0.00000000020;
                    break;

                case (int)CurrentRanges.L20UA:
                    Current_Range = 0.00000000002;
                    break;

                case (int)CurrentRanges.L4UA:
                    Current_Range = 0.000000000004;
                    break;

                case (int)CurrentRanges.L400NA:
                    Current_Range = 0.0000000000004;
                    break;

                case (int)CurrentRanges.L80NA:
                    Current_Range = 0.00000000000008;
                    break;

                default:
                    Current_Range = 200;
                    break;
            };
            // Every case assigns before the break, so the returned value depends only on the
            // truncated index.
            return Current_Range;
        }

        /// <summary>
        /// Returns the calibration-corrected real part of the first impedance at a raw index,
        /// falling back to the stored raw real part when no branch applies. The galvanostatic bit
        /// of the primary status word chooses between the G and P sides. On the P side, m_eCalType
        /// selects TechniqueType2 file calibration, PMC1000Base, BRILAVEL4000Base or one of three
        /// V3V4 types, and IsLCIPresent picks the variant. Any other type, or TechniqueType2 with a
        /// null file calibration, returns the raw value unchanged.
        /// </summary>
        public double GetZRealWithCalibrationCorrection(int iVirtualStartIdx)
        {
            // Starting from the raw value means every unmatched branch below returns it
            // uncorrected.
            double returnZReal = Convert.ToDouble(m_RawZReal[iVirtualStartIdx]);

            // Galvanostatic points are corrected only by the G file calibration under
            // TechniqueType2. Every other calibration type leaves them raw.
            if ((m_RawStatus[iVirtualStartIdx] & (uint)MeasurementStatus.GSTAT_DATA_POINT) != 0)
            {
                if ((m_eCalType == ACCalType.TechniqueType2)
                    && (FileGStatACCalibrationE1 != null))
                {
                    // The calibration takes polar input, so Z is the modulus sqrt(re² + im²).
                    // Example: re 3 and im 4 give Z 5.
                    double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                       + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                    // Atan2 returns radians from -π to π, and multiplying by 360 then dividing by
                    // π and by 2 converts that to degrees from -180 to 180. Example: re 3 and im 4
                    // give about 53.13°, and re 0 and im -100 give -90°.
                    double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;

                    // SetParameters reconfigures the shared field object for this point, so Real
                    // is read immediately afterwards, before any other call can change it. The
                    // recorded range index and AC amplitude go in unchanged.
                    FileGStatACCalibrationE1.SetParameters(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                    // Real is the corrected real part for the parameters just set.
                    returnZReal = FileGStatACCalibrationE1.Real;
                }
            }
            else
            {
                if ((m_RawStatus[iVirtualStartIdx] & (uint)MeasurementStatus.GSTAT_DATA_POINT) == 0)
                {
                    // TechniqueType2 uses the file-based P calibration. If that object is null,
                    // the raw value is returned and none of the other calibration types is tried.
                    if ((m_eCalType == ACCalType.TechniqueType2))
                    {
                        if (FilePStatACCalibrationE1 != null)
                        {
                            double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                         + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                            double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;
                            // Without LCI, the file calibration receives the recorded range index
                            // as is. With LCI, the index is clamped first.
                            if (!IsLCIPresent)
                            {
                                FilePStatACCalibrationE1.SetParameters(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                                returnZReal = FilePStatACCalibrationE1.Real;
                            }
                            else
                            {
                                // Range indices above I2MA are lowered to I2MA, so the base
                                // calibration never receives a higher index than that. Example: a
                                // recorded index of I2MA + 3 reaches the base stage as I2MA, while
                                // I2MA - 1 passes through unchanged.
                                int cRange=Convert.ToInt32(m_RawIRange[iVirtualStartIdx]);
                                if (cRange > (int)CurrentRanges.I2MA)
                                    cRange = (int)CurrentRanges.I2MA;
                                FilePStatACCalibrationE1.SetParameters(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         cRange,
                                                         m_RawStatus[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                                // When enabled, the LCI stage takes the base stage's magnitude and
                                // phase together with the unclamped recorded range. The two stages
                                // therefore receive different range indices whenever the clamp
                                // above took effect.
                                if (m_bEnableCalibrationLCI)
                                {
                                    CalibrateLCI lLCIE1 = new CalibrateLCI(FilePStatACCalibrationE1.Magnitude, FilePStatACCalibrationE1.Phase,
                                                                            Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                            Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                                            m_RawStatus[iVirtualStartIdx]);
                                    returnZReal = lLCIE1.Real;
                                }
                                else
                                {
                                    // With the LCI stage disabled, the result comes from the base
                                    // calibration alone, run with the clamped range.
                                    returnZReal = FilePStatACCalibrationE1.Real;
                                }
                            }
                        }
                    }
                    else
                    {
                        // PMC1000Base builds a new CalibratePMC1000 on each call instead of
                        // reconfiguring a field object, and reads the result straight from that
                        // instance. No AC amplitude is passed on this path.
                        if (m_eCalType == ACCalType.PMC1000Base)
                        {
                            double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                         + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                            double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;
                            if (!IsLCIPresent)
                            {
                                // Without LCI, CalibratePMC1000 receives the recorded range index
                                // unclamped.
                                CalibratePMC1000 pmc1000 = new CalibratePMC1000(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus[iVirtualStartIdx]);
                                returnZReal = pmc1000.Real;
                            }
                            else
                            {
                                // Applies the same clamp and the same optional LCI stage as the
                                // TechniqueType2 path, with CalibratePMC1000 as the base stage.
                                int cRange = Convert.ToInt32(m_RawIRange[iVirtualStartIdx]);
                                if (cRange > (int)CurrentRanges.I2MA)
                                    cRange = (int)CurrentRanges.I2MA;

                                CalibratePMC1000 pmc1000 = new CalibratePMC1000(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         cRange,
                                                         m_RawStatus[iVirtualStartIdx]);
                                
                                if (m_bEnableCalibrationLCI)
                                {
                                    CalibrateLCI lLCIE1 = new CalibrateLCI(pmc1000.Magnitude, pmc1000.Phase,
                                                                            Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                            Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                                            m_RawStatus[iVirtualStartIdx]);
                                    returnZReal = lLCIE1.Real;
                                }
                                else
                                {
                                    returnZReal = pmc1000.Real;
                                }
                            }
                        }
                        else
                        {
                            // BRILAVEL4000Base uses the same pattern of a clamped range plus an
                            // optional LCI stage.
                            if (m_eCalType == ACCalType.BRILAVEL4000Base)
                            {
                                double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                         + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                                double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;
                                if (!IsLCIPresent)
                                {
                                    // Without LCI, Calibrate4000HF receives the recorded index
                                    // unclamped, and its Real is returned directly.
                                    Calibrate4000HF cHF = new Calibrate4000HF(Z,
                                                         phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus[iVirtualStartIdx]);
                                    returnZReal = cHF.Real;
                                }
                                else
                                {
                                    int cRange = Convert.ToInt32(m_RawIRange[iVirtualStartIdx]);
                                    if (cRange > (int)CurrentRanges.I2MA)
                                        cRange = (int)CurrentRanges.I2MA;
                                    // The clamped index is passed only to Calibrate4000HF. The LCI
                                    // stage below reads the recorded index again.
                                    Calibrate4000HF cHF = new Calibrate4000HF(Z,
                                                         phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         cRange,
                                                         m_RawStatus[iVirtualStartIdx]);
                                    if (m_bEnableCalibrationLCI)
                                    {
                                        CalibrateLCI lLCIE1 = new CalibrateLCI(cHF.Magnitude, cHF.Phase,
                                                                                Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                                Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                                                m_RawStatus[iVirtualStartIdx]);
                                        returnZReal = lLCIE1.Real;
                                    }
                                    else
                                    {
                                        returnZReal = cHF.Real;
                                    }
                                }
                            }
                            else
                            {
                                // The remaining types form the V3V4 family, which receive a
                                // numeric range value from ConvertIRange instead of an index. If
                                // m_eCalType matches none of the three, the raw real part is
                                // returned.
                                double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                         + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                                double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;
                                if (IsLCIPresent)
                                {
                                    // With LCI present, Rev4Base2A uses CalibrateV3V42ALCI, and
                                    // Rev3Base uses the same CalibrateV3V4R3 as without LCI;
                                    // neither adds a separate LCI stage. Only Rev4Base adds the
                                    // optional CalibrateLCI step.
                                    if (m_eCalType == ACCalType.V3V4Rev4Base2A)
                                    {
                                        CalibrateV3V42ALCI cLCIE1 = new CalibrateV3V42ALCI(Z, phi,
                                                             Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                             ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                             m_RawStatus[iVirtualStartIdx]);
                                        // The result comes straight from the LCI variant, built
                                        // with the unclamped converted range.
                                        returnZReal = cLCIE1.Real;
                                    }
                                    else
                                    {
                                        if (m_eCalType == ACCalType.V3V4Rev3Base)
                                        {
                                            CalibrateV3V4R3 cLCIE1 = new CalibrateV3V4R3(Z, phi,
                                                                 Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                 ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                                 m_RawStatus[iVirtualStartIdx]);
                                            returnZReal = cLCIE1.Real;
                                        }
                                        else
                                        {
                                            if (m_eCalType == ACCalType.V3V4Rev4Base)
                                            {
                                                // This clamp works on the converted value, not on
                                                // the index: a range value smaller than
                                                // cdCurrentRange_2mA is raised to it. Example: a
                                                // recorded I20UA index converts to 0.00002; if that
                                                // is below cdCurrentRange_2mA, dIR becomes the
                                                // constant. An unknown index converts to 200 and
                                                // passes unchanged. The Int32 from Convert.ToInt32
                                                // is widened back to double for ConvertIRange.
                                                double dIR = ConvertIRange(Convert.ToInt32(m_RawIRange[iVirtualStartIdx]));
                                                if (dIR < cdCurrentRange_2mA)
                                                    dIR = cdCurrentRange_2mA;

                                                CalibrateV3V4 cV3V4 = new CalibrateV3V4(Z, phi,
                                                             Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                             dIR,
                                                             m_RawStatus[iVirtualStartIdx]);
                                                // As on the other paths, the LCI stage receives the
                                                // unclamped recorded index, while CalibrateV3V4
                                                // received the clamped converted value.
                                                if (m_bEnableCalibrationLCI)
                                                {
                                                    CalibrateLCI lLCIE1 = new CalibrateLCI(cV3V4.Magnitude, cV3V4.Phase,
                                                                                            Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                                            Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                                                            m_RawStatus[iVirtualStartIdx]);
                                                    returnZReal = lLCIE1.Real;
                                                }
                                                else
                                                {
                                                    returnZReal = cV3V4.Real;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without LCI, each V3V4 type receives the converted range
                                    // with no clamp and no LCI stage, and Rev4Base2A switches to
                                    // CalibrateV3V42A.
                                    if (m_eCalType == ACCalType.V3V4Rev4Base2A)
                                    {
                                        CalibrateV3V42A cLCIE1 = new CalibrateV3V42A(Z, phi,
                                                             Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                             ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                             m_RawStatus[iVirtualStartIdx]);
                                        returnZReal = cLCIE1.Real;
                                    }
                                    else
                                    {
                                        if (m_eCalType == ACCalType.V3V4Rev3Base)
                                        {
                                            CalibrateV3V4R3 cLCIE1 = new CalibrateV3V4R3(Z, phi,
                                                                 Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                 ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                                 m_RawStatus[iVirtualStartIdx]);
                                            returnZReal = cLCIE1.Real;
                                        }
                                        else
                                        {
                                            if (m_eCalType == ACCalType.V3V4Rev4Base)
                                            {
                                                CalibrateV3V4 cV3V4 = new CalibrateV3V4(Z, phi,
                                                             Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                             ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                             m_RawStatus[iVirtualStartIdx]);
                                                // Rev4Base without LCI uses CalibrateV3V4 with the
                                                // unclamped converted range, unlike the LCI branch
                                                // above.
                                                returnZReal = cV3V4.Real;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return returnZReal;
        }

        /// <summary>
        /// Returns the calibration-corrected real part of the second impedance at a raw index. Only
        /// TechniqueType2 is handled, through the E2 file calibrations. Every other calibration
        /// type, and a null E2 object, leaves the raw Z2 real part. The G or P choice still reads
        /// the primary status word, while the status passed to calibration comes from m_RawStatus2.
        /// </summary>
        public double GetZ2RealWithCalibrationCorrection(int iVirtualStartIdx)
        {
            double returnZReal = Convert.ToDouble(m_RawZ2Real[iVirtualStartIdx]);
            // Modulus and phase are computed on every call, before the branch, including calls
            // that end up returning the raw value. The degree conversion matches the
            // first-impedance getters.
            double Z2 = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZ2Real[iVirtualStartIdx]), 2.0)
                                        + Math.Pow(Convert.ToDouble(m_RawZ2Imag[iVirtualStartIdx]), 2.0));
            double z2_phi = Math.Atan2(Convert.ToDouble(m_RawZ2Imag[iVirtualStartIdx]), Convert.ToDouble(m_RawZ2Real[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;

            // Because the branch tests the primary status word, Z2 follows the same G or P choice
            // as the first impedance at this point.
            if ((m_RawStatus[iVirtualStartIdx] & (uint)MeasurementStatus.GSTAT_DATA_POINT) != 0)
            {
                if ((m_eCalType == ACCalType.TechniqueType2)
                    && (FileGStatACCalibrationE2 != null))
                {
                    // Unlike the first-impedance getters, this passes the second status word. The
                    // range index and AC amplitude go in unchanged.
                    FileGStatACCalibrationE2.SetParameters(Z2, z2_phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus2[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                    returnZReal = FileGStatACCalibrationE2.Real;
                }
            }
            else
            {
                // All three conditions must hold. Under any other calibration type, Z2 on the P
                // side is returned raw.
                if (((m_RawStatus[iVirtualStartIdx] & (uint)MeasurementStatus.GSTAT_DATA_POINT) == 0)
                    && (m_eCalType == ACCalType.TechniqueType2)
                    && (FilePStatACCalibrationE2 != null))
                {
		    if (!IsLCIPresent)
		    {
                        	FilePStatACCalibrationE2.SetParameters(Z2, z2_phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus2[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                        // Real is read right after SetParameters so that it belongs to this point.
                        returnZReal = FilePStatACCalibrationE2.Real;
		    }
		    else
		    {
			// Indices above I2MA are lowered to I2MA for the file calibration only, as in the
			// first-impedance path.
			int cRange=Convert.ToInt32(m_RawIRange[iVirtualStartIdx]);
			if (cRange > (int)CurrentRanges.I2MA)
				cRange=(int)CurrentRanges.I2MA;
                        	FilePStatACCalibrationE2.SetParameters(Z2, z2_phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         cRange,
                                                         m_RawStatus2[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
				// The LCI stage takes the E2 object's magnitude and phase, the unclamped recorded
				// index and the second status word.
				if(m_bEnableCalibrationLCI)
				{
					CalibrateLCI lLCIE2 = new CalibrateLCI(FilePStatACCalibrationE2.Magnitude, FilePStatACCalibrationE2.Phase,
                                    					     Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                        				     Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
							     m_RawStatus2[iVirtualStartIdx]);
					returnZReal = lLCIE2.Real;
				}
				else
				{
					// With the LCI stage disabled, the value comes from the file calibration run
					// with the clamped index.
					returnZReal =  FilePStatACCalibrationE2.Real;
				}

		    }
                }
            }

            return returnZReal;
        }

        /// <summary>
        /// Imaginary counterpart of GetZRealWithCalibrationCorrection: it has the same branch
        /// structure and inputs and returns Imaginary from whichever calibration runs. The local
        /// returnZReal holds the imaginary part throughout. Passing the same index to both getters
        /// gives the real and imaginary parts of one corrected point.
        /// </summary>
        public double GetZImagWithCalibrationCorrection(int iVirtualStartIdx)
        {
            // Initialized to the raw imaginary part, which is what any unmatched branch returns.
            double returnZReal = Convert.ToDouble(m_RawZImag[iVirtualStartIdx]);

            if ((m_RawStatus[iVirtualStartIdx] & (uint)MeasurementStatus.GSTAT_DATA_POINT) != 0)
            {
                if ((m_eCalType == ACCalType.TechniqueType2)
                    && (FileGStatACCalibrationE1 != null))
                {
                    double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                       + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                    double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;

                    // Reconfigures the same FileGStatACCalibrationE1 that the real-part getter
                    // uses, so Imaginary is read at once, before another call resets it.
                    FileGStatACCalibrationE1.SetParameters(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                    // Imaginary is the corrected imaginary part for the parameters just set.
                    returnZReal = FileGStatACCalibrationE1.Imaginary;
                }
            }
            else
            {
                if ((m_RawStatus[iVirtualStartIdx] & (uint)MeasurementStatus.GSTAT_DATA_POINT) == 0)
                {
                    // In this TechniqueType2 branch, the file calibration follows the real-part
                    // path: the recorded range without LCI, a clamped range plus an optional LCI
                    // stage with it.
                    if ((m_eCalType == ACCalType.TechniqueType2)
                        && (FilePStatACCalibrationE1 != null))
                    {
                        double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                         + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                        double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;
                        if (!IsLCIPresent)
                        {
                            FilePStatACCalibrationE1.SetParameters(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                            // Imaginary is read right after SetParameters with the recorded,
                            // unclamped index.
                            returnZReal = FilePStatACCalibrationE1.Imaginary;
                        }
                        else
                        {
                            int cRange = Convert.ToInt32(m_RawIRange[iVirtualStartIdx]);
                            if (cRange > (int)CurrentRanges.I2MA)
                                cRange = (int)CurrentRanges.I2MA;
                            FilePStatACCalibrationE1.SetParameters(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         cRange,
                                                         m_RawStatus[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                            if (m_bEnableCalibrationLCI)
                            {
                                CalibrateLCI lLCIE1 = new CalibrateLCI(FilePStatACCalibrationE1.Magnitude, FilePStatACCalibrationE1.Phase,
                                                                        Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                        Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                                        m_RawStatus[iVirtualStartIdx]);
                                // When enabled, the LCI stage receives the unclamped index and the
                                // file calibration's magnitude and phase, as in the real-part
                                // path.
                                returnZReal = lLCIE1.Imaginary;
                            }
                            else
                            {
                                returnZReal = FilePStatACCalibrationE1.Imaginary;
                            }
                        }
                    }
                    else
                    {
                        // This branch is also reached when the type is TechniqueType2 but
                        // FilePStatACCalibrationE1 is null. None of the following type tests then
                        // match, so the raw imaginary part is returned.
                        if (m_eCalType == ACCalType.PMC1000Base)
                        {
                            double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                         + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                            double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;
                            if (!IsLCIPresent)
                            {
                                // Without LCI, a new CalibratePMC1000 receives the recorded index
                                // as is.
                                CalibratePMC1000 pmc1000 = new CalibratePMC1000(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus[iVirtualStartIdx]);
                                returnZReal = pmc1000.Imaginary;
                            }
                            else
                            {
                                // Applies the same clamp and the same optional LCI stage as the
                                // real-part PMC1000Base path.
                                int cRange = Convert.ToInt32(m_RawIRange[iVirtualStartIdx]);
                                if (cRange > (int) CurrentRanges.I2MA)
                                    cRange = (int) CurrentRanges.I2MA;
                                CalibratePMC1000 pmc1000 = new CalibratePMC1000(Z, phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         cRange,
                                                         m_RawStatus[iVirtualStartIdx]);
                                
                                if (m_bEnableCalibrationLCI)
                                {
                                    // The LCI stage uses the PMC1000 result's magnitude and phase
                                    // and the recorded index, not the clamped one.
                                    CalibrateLCI lLCIE2 = new CalibrateLCI(pmc1000.Magnitude, pmc1000.Phase,
                                                                            Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                            Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                                            m_RawStatus[iVirtualStartIdx]);
                                    returnZReal = lLCIE2.Imaginary;
                                }
                                else
                                {
                                    returnZReal = pmc1000.Imaginary;
                                }
                            }
                        }
                        else
                        {
                            if (m_eCalType == ACCalType.BRILAVEL4000Base)
                            {
                                double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                        + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                                double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;
                                if (!IsLCIPresent)
                                {
                                    // Without LCI, Calibrate4000HF receives the recorded index
                                    // unclamped.
                                    Calibrate4000HF cHF = new Calibrate4000HF(Z,
                                                     phi,
                                                     Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                     Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                     m_RawStatus[iVirtualStartIdx]);
                                    returnZReal = cHF.Imaginary;
                                }
                                else
                                {
                                    // This clamp is the same as in the real-part path for
                                    // BRILAVEL4000Base.
                                    int cRange = Convert.ToInt32(m_RawIRange[iVirtualStartIdx]);
                                    if (cRange > (int) CurrentRanges.I2MA)
                                        cRange = (int) CurrentRanges.I2MA;
                                    Calibrate4000HF cHF = new Calibrate4000HF(Z,
                                                     phi,
                                                     Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                     cRange,
                                                     m_RawStatus[iVirtualStartIdx]);
                                    if (m_bEnableCalibrationLCI)
                                    {
                                        // The LCI stage reads Magnitude and Phase from
                                        // Calibrate4000HF and receives the unclamped index.
                                        CalibrateLCI lLCIE2 = new CalibrateLCI(cHF.Magnitude, cHF.Phase,
                                                                                Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                                Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                                                m_RawStatus[iVirtualStartIdx]);
                                        returnZReal = lLCIE2.Imaginary;
                                    }
                                    else
                                    {
                                        returnZReal = cHF.Imaginary;
                                    }
                                }
                            }
                            else
                            {
                                // For the V3V4 family, the converted range value from
                                // ConvertIRange is passed, matching the real-part branches case
                                // for case. An unmatched type leaves the raw value.
                                double Z = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[iVirtualStartIdx]), 2.0)
                                                             + Math.Pow(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), 2.0));
                                double phi = Math.Atan2(Convert.ToDouble(m_RawZImag[iVirtualStartIdx]), Convert.ToDouble(m_RawZReal[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;
                                if (IsLCIPresent)
                                {
                                    if (m_eCalType == ACCalType.V3V4Rev4Base2A)
                                    {
                                        // With LCI, Rev4Base2A uses its LCI variant directly, with
                                        // no separate CalibrateLCI stage.
                                        CalibrateV3V42ALCI cLCIE2 = new CalibrateV3V42ALCI(Z, phi,
                                                                   Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                   ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                                   m_RawStatus[iVirtualStartIdx]);
                                        returnZReal = cLCIE2.Imaginary;
                                    }
                                    else
                                    {
                                        if (m_eCalType == ACCalType.V3V4Rev3Base)
                                        {
                                            // Rev3Base uses CalibrateV3V4R3 both with and without
                                            // LCI.
                                            CalibrateV3V4R3 cLCIE2 = new CalibrateV3V4R3(Z, phi,
                                                                       Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                       ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                                       m_RawStatus[iVirtualStartIdx]);
                                            returnZReal = cLCIE2.Imaginary;
                                        }
                                        else
                                        {
                                            if (m_eCalType == ACCalType.V3V4Rev4Base)
                                            {
                                                // Same value clamp as the real part: a converted
                                                // range below cdCurrentRange_2mA is raised to it
                                                // before CalibrateV3V4 runs.
                                                double dIR = ConvertIRange(Convert.ToInt32(m_RawIRange[iVirtualStartIdx]));
                                                if (dIR < cdCurrentRange_2mA)
                                                    dIR = cdCurrentRange_2mA;

                                                CalibrateV3V4 cV3V4 = new CalibrateV3V4(Z, phi,
                                                                        Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                        dIR,
                                                                        m_RawStatus[iVirtualStartIdx]);
                                                if (m_bEnableCalibrationLCI)
                                                {
                                                    // The LCI stage receives the unclamped index and
                                                    // reads Magnitude and Phase from the base stage.
                                                    CalibrateLCI lLCIE2 = new CalibrateLCI(cV3V4.Magnitude, cV3V4.Phase,
                                                                                            Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                                            Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                                                            m_RawStatus[iVirtualStartIdx]);
                                                    returnZReal = lLCIE2.Imaginary;
                                                }
                                                else
                                                {
                                                    returnZReal = cV3V4.Imaginary;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (m_eCalType == ACCalType.V3V4Rev4Base2A)
                                    {
                                        // Without LCI, Rev4Base2A switches to CalibrateV3V42A, fed
                                        // the unclamped converted range.
                                        CalibrateV3V42A cLCIE2 = new CalibrateV3V42A(Z, phi,
                                                                   Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                   ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                                   m_RawStatus[iVirtualStartIdx]);
                                        returnZReal = cLCIE2.Imaginary;
                                    }
                                    else
                                    {
                                        if (m_eCalType == ACCalType.V3V4Rev3Base)
                                        {
                                            CalibrateV3V4R3 cLCIE2 = new CalibrateV3V4R3(Z, phi,
                                                                       Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                       ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                                       m_RawStatus[iVirtualStartIdx]);
                                            returnZReal = cLCIE2.Imaginary;
                                        }
                                        else
                                        {
                                            if (m_eCalType == ACCalType.V3V4Rev4Base)
                                            {
                                                // Rev4Base without LCI runs CalibrateV3V4 alone,
                                                // with no clamp.
                                                CalibrateV3V4 cV3V4 = new CalibrateV3V4(Z, phi,
                                                                        Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                                        ConvertIRange(Convert.ToDouble(m_RawIRange[iVirtualStartIdx])),
                                                                        m_RawStatus[iVirtualStartIdx]);
                                                returnZReal = cV3V4.Imaginary;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return returnZReal;
        }

        /// <summary>
        /// Imaginary counterpart of GetZ2RealWithCalibrationCorrection. It handles only
        /// TechniqueType2, through the E2 objects and the second status word, and returns the raw
        /// Z2 imaginary part in every other case.
        /// </summary>
        public double GetZ2ImagWithCalibrationCorrection(int iVirtualStartIdx)
        {
            double returnZReal = Convert.ToDouble(m_RawZ2Imag[iVirtualStartIdx]);
            double Z2 = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZ2Real[iVirtualStartIdx]), 2.0)
                                    + Math.Pow(Convert.ToDouble(m_RawZ2Imag[iVirtualStartIdx]), 2.0));
            // Same degree conversion as the other getters. Example: Z2 real 0 and imaginary 50
            // give z2_phi 90°.
            double z2_phi = Math.Atan2(Convert.ToDouble(m_RawZ2Imag[iVirtualStartIdx]), Convert.ToDouble(m_RawZ2Real[iVirtualStartIdx])) * 360.0f / Math.PI / 2.0f;

            if ((m_RawStatus[iVirtualStartIdx] & (uint)MeasurementStatus.GSTAT_DATA_POINT) != 0)
            {
                if ((m_eCalType == ACCalType.TechniqueType2)
                    && (FileGStatACCalibrationE2 != null))
                {
                    // Passes the second status word and the recorded range. Imaginary is read
                    // straight afterwards, so it reflects this point.
                    FileGStatACCalibrationE2.SetParameters(Z2, z2_phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus2[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                    returnZReal = FileGStatACCalibrationE2.Imaginary;
                }
            }
            else
            {
                if (((m_RawStatus[iVirtualStartIdx] & (uint)MeasurementStatus.GSTAT_DATA_POINT) == 0)
                    && (m_eCalType == ACCalType.TechniqueType2)
                    && (FilePStatACCalibrationE2 != null))
                {
			if (!IsLCIPresent)
			{
                        		// Without LCI, the E2 file calibration receives the recorded index
                        		// as is.
                        		FilePStatACCalibrationE2.SetParameters(Z2, z2_phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
                                                         m_RawStatus2[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
                        	returnZReal = FilePStatACCalibrationE2.Imaginary;
			}
			else 
			{
				// Indices above I2MA are lowered to I2MA for the E2 file calibration. The LCI
				// stage below still receives the recorded index.
				int cRange=Convert.ToInt32(m_RawIRange[iVirtualStartIdx]);
				if (cRange > (int)CurrentRanges.I2MA)
					cRange=(int)CurrentRanges.I2MA;
                        	FilePStatACCalibrationE2.SetParameters(Z2, z2_phi,
                                                         Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                                         cRange,
                                                         m_RawStatus2[iVirtualStartIdx],
                                                         Convert.ToDouble(m_RawACAmplitude[iVirtualStartIdx]));
				if(m_bEnableCalibrationLCI)
				{
					CalibrateLCI lLCIE2 = new CalibrateLCI(FilePStatACCalibrationE2.Magnitude, FilePStatACCalibrationE2.Phase,
                                    					     Convert.ToDouble(m_RawFreq[iVirtualStartIdx]),
                                        				     Convert.ToInt32(m_RawIRange[iVirtualStartIdx]),
							     m_RawStatus2[iVirtualStartIdx]);
					returnZReal = lLCIE2.Imaginary;
				}
				else
				{
					// With the LCI stage disabled, the value comes from the E2 file calibration
					// run with the clamped index.
					returnZReal =  FilePStatACCalibrationE2.Imaginary;
				}
			}
                }
            }

            return returnZReal;
        }

        /// <summary>
        /// Requests a full, blocking garbage collection through GC.Collect. Nothing is removed from
        /// the raw lists here; only objects that are no longer referenced can be reclaimed.
        /// </summary>
        public override void RawDataMemCleanup()
        {
            GC.Collect();
        }

        /// <summary>
        /// Finishes cycle tracking after the final point. An INVALID action is appended to
        /// m_CycleActions before RetrieveCycleTrackingState is called. A cycle that reached the end
        /// of its discharge phase is recorded and numbered, and an invalid cycle is dropped. In any
        /// other state, the action list, including the appended INVALID, is kept as it is. A
        /// garbage collection runs on every path.
        /// </summary>
        public override void ProcessLastPoint()
        {
            // The sentinel is appended before the state query, so any use of m_CycleActions during
            // that query includes it.
            m_CycleActions.Add(ACTIONID.INVALID);
            CYCLETRACKINGSTATE lTrackState = RetrieveCycleTrackingState();
            if (lTrackState == CYCLETRACKINGSTATE.DISCHARGEPHASEEND)
            {
                // m_dPreviousQ is stored as the finished cycle's charge before the counter is
                // incremented.
                m_RawChargePerCycle.Add(m_dPreviousQ);
                m_iCycleNumber++;
                // Stamps every raw point from the cycle's first index to the end of the list with
                // the new number. Example: with m_iCycleNumber 3 before the increment,
                // m_iCycleBeginIndex 120 and 150 entries, indices 120 to 149 become 4.
                for (int index = m_iCycleBeginIndex; index < m_RawCycleNumber.Count; index++)
                {
                    m_RawCycleNumber[index] = m_iCycleNumber;
                }
                // A value of -1 marks that no cycle is open. Clearing the actions resets the
                // tracking list, including the sentinel added above.
                m_iCycleBeginIndex = -1;
                m_CycleActions.Clear();
            }
            else if (lTrackState == CYCLETRACKINGSTATE.INVALIDCYCLE)
            {
                // For an invalid cycle, the bookkeeping is reset without recording a charge or
                // renumbering points, so those points keep their existing cycle numbers.
                m_iCycleBeginIndex = -1;
                m_CycleActions.Clear();
            }

            // Runs after the cycle bookkeeping on every path, whatever the tracking state was.
            RawDataMemCleanup();
        }
    }
}
