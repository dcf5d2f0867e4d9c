/*
 * Builds one plotted column of doubles for a named quantity from the raw per-point lists of a
 * measurement. It walks those lists from an adjusted start index and skips points whose status
 * flags mark them as hidden or excluded, and optionally also as hardware change points. For each
 * kept point, strType picks a branch that reads the lists at raw index i and writes output slot j.
 * Some branches read and update instance fields, such as segment counters and the last forward
 * current, so their results depend on earlier calls. After the loop, optional steps run in a fixed
 * order on the finished array: inverse, negate, the log clamp and then a left-to-right strMath
 * expression.
 */
using System;
using System.Diagnostics;

namespace PowerSTAT {

    public partial class VersaSTATData : Data {

        /// <summary>
        /// Returns dData, sized from iCount or from the per-cycle list. The raw lists are indexed
        /// by i, which can run ahead of the output index j because flagged points consume raw
        /// entries but produce no output. Several branches depend on state kept in fields between
        /// calls: m_dLastDeltaIFR, m_iILastSegment and the I, E and E2 RMS counters. Calling the
        /// same strType twice can therefore give different results for the same points.
        /// </summary>
        public override double[] GetData(string strType, int iStartIdx, int iCount, bool bNegate, bool bLog, string strMath, bool bInverse) {
            // The two per-cycle types ignore the caller's iCount and size the output from
            // m_RawChargePerCycle. For efficiency, each output uses two consecutive entries, so
            // the count is halved with integer division. For example, 10 entries give 5 outputs
            // and 11 entries also give 5, so the last entry is never read.
            if (strType == "Capacity Per Cycle") {
                // This is a new type because the user wants to plot by ChargePerCycle.
                // The number of items coming back will be different since the old data
                // has cycles stacked on top of Cycles.
                iCount = m_RawChargePerCycle.Count;
            } else if (strType == "Coulombic Efficiency Per Cycle") {
                // Same for this thype.
                iCount = m_RawChargePerCycle.Count / 2;
            }

            // A new double array starts as all zeros. If the try block below stops early, every
            // slot it did not reach stays 0, and the post-processing steps then still run over it.
            double[] dData = new double[iCount];

            // An exception anywhere in the gathering loop ends the loop, is written to the trace
            // and is not rethrown. The caller still receives the partly filled array after the
            // inverse, negate, log and strMath steps.
            try {
                // GetAdjustedIndex turns the caller's start index into the raw-list position where
                // reading begins. From here on, i moves through the raw lists and j through dData.
                int i = GetAdjustedIndex(iStartIdx);
                // k counts the points read since the last skipped point. It is reset to 0 whenever
                // a flagged point is skipped and is incremented once per kept point at the end of
                // each pass.
                int j = 0, k = 0;
                // Each pass writes exactly one output slot and increments j once, after first
                // moving i past any flagged points. The loop therefore reads at least iCount raw
                // points, plus every flagged point in between.
                while (j < iCount) {
                    // If they are to be shown, skip over the hardware change region.
                    if (m_bShowHardwareChangeData) {
                        // With hardware-change data shown, only points whose status has the
                        // excluded or hidden bit set are skipped, so hardware-change points are
                        // kept. If every remaining point is flagged, i runs past the end of
                        // m_RawStatus. The resulting exception is caught by the outer handler.
                        while ((Convert.ToInt32(m_RawStatus[i]) & (ciExcluded | ciHidden)) != 0) {
                            // Skip this one unless it has been excluded.
                            i++;
                            k = 0;
                        }
                    } else { // Else skip all of them for backwards compatibility.
                        // Otherwise, points with the hardware-change, excluded or hidden bit are
                        // all skipped. k is reset for each point that is skipped.
                        for (; (Convert.ToInt32(m_RawStatus[i]) & (ciHardwareChange | ciExcluded | ciHidden)) != 0; i++) {
                            k = 0;
                        }
                    }
                    // This type produces NaN for every point, so all iCount slots are NaN before
                    // any post-processing.
                    if (strType == "Coulombic Efficiency") {
                        dData[j] = double.NaN;
                        j++;
                    } else if (strType == "Coulombic Efficiency Per Cycle") {
                        // Beware, there could be multiple Ics in a cycle which would result in multiple ChargePerCycle points!
                        double dC_0 = Convert.ToDouble(m_RawChargePerCycle[i]);
                        // The extra increment makes each output use the pair at i and i+1, and the
                        // i++ at the end of the pass moves to the next pair. The skip check above
                        // reads m_RawStatus at the same i, so status flags apply to positions in
                        // the per-cycle list.
                        i++;
                        double dC_1 = Convert.ToDouble(m_RawChargePerCycle[i]);
                        // Show the smaller number as a decimal less than 1.
                        if (dC_1 < dC_0) {
                            // The comparison uses signed values, so the smaller charge goes on top
                            // only when both have the same sign. For example, 5 and 4.5 give 4.5/5
                            // = 0.9. For -2 and 1 the test 1 < -2 fails, so the result is |-2/1| =
                            // 2.
                            dData[j] = Math.Abs(dC_1 / dC_0);
                        } else {
                            dData[j] = Math.Abs(dC_0 / dC_1);
                        }
                        j++;
                    } else if (strType == "Cycle Number") {
                        // The cycle number is copied as a double from the raw list at i, with no
                        // scaling.
                        dData[j] = Convert.ToDouble(m_RawCycleNumber[i]);
                        j++;
                    } else if (strType == "|Capacity| (mAh)") {
                        // A working-electrode area of 0 gives 0 instead of a division by zero,
                        // here and in every area-scaled branch guarded this way. As an example, a
                        // charge of 7.2 C with area 2 gives 3.6, then /3600 gives 0.001, then
                        // ×1000 gives 1, so the result is 1 mAh. The absolute value discards the
                        // sign, so polarity does not matter here.
                        if (m_dWorkingElectrodeArea != 0) {
                            dData[j] = m_RawCharge[i] / m_dWorkingElectrodeArea;
                            dData[j] /= 3600; // C to Ah
                            dData[j] *= 1000; // Ah to mAh.
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "Capacity Per Cycle") {
                        if (m_dWorkingElectrodeArea != 0) {
                            // This branch indexes the per-cycle list by the output position j, not
                            // by i. The n-th output is always the n-th per-cycle entry, however
                            // many raw points the flag checks skipped. The unit chain is the same
                            // as for |Capacity| (mAh): divide by area, then by 3600, then multiply
                            // by 1000, then take the absolute value.
                            dData[j] = Convert.ToDouble(m_RawChargePerCycle[j]) / m_dWorkingElectrodeArea;
                            dData[j] /= 3600; // C to Ah
                            dData[j] *= 1000; // Ah to mAh.
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "Elapsed Time (s)") {
                        dData[j] = m_RawETData[i];
                        j++;
                    } else if (strType == "Current (A)") {
                        // Current is divided by the electrode area and negated when
                        // m_bPositiveCurrentPolarity is false. For example, 0.002 A over an area
                        // of 0.5 gives 0.004, which is reported as -0.004 with the polarity flag
                        // false.
                        if (m_dWorkingElectrodeArea != 0) {
                            if (m_bPositiveCurrentPolarity == false) {
                                dData[j] = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea * -1;
                            } else {
                                dData[j] = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea;
                            }
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "|Current| (A)") {
                        if (m_dWorkingElectrodeArea != 0) {
                            // Same area scaling as Current (A), but the polarity flag is ignored
                            // because the absolute value is taken.
                            dData[j] = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea;
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "Potential (V)") {
                        // Potential is copied from the raw E list at i without any area or
                        // polarity handling.
                        dData[j] = Convert.ToDouble(m_RawEData[i]);
                        j++;
                    } else if (strType == "Resistance (ohms)") {
                        if (m_dWorkingElectrodeArea != 0) {
                            // Resistance is E / (I/area) and is always reported positive. For
                            // example, E = 1 V, I = 0.01 A and area 2 give 1/0.005 = 200. Double
                            // division does not throw, so a zero current gives infinity (or NaN
                            // when E is also 0).
                            dData[j] = Convert.ToDouble(m_RawEData[i]) / (Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea);
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "Power (W)") {
                        if (m_dWorkingElectrodeArea != 0) {
                            // Power is E × (I/area) as an absolute value. For example, 2 V × 0.5 A
                            // with area 1 gives 1 W.
                            dData[j] = Convert.ToDouble(m_RawEData[i]) * (Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea);
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "Energy (Wh)") {
                        if (m_dWorkingElectrodeArea != 0) {
                            // Energy is the point's power multiplied by its elapsed time in hours,
                            // as an absolute value. For example, 2 W at an elapsed time of 1800 s
                            // gives 2 × 0.5 = 1 Wh. The product uses the time since the start at
                            // this point, not the time since the previous point.
                            dData[j] = Convert.ToDouble(m_RawEData[i]) * (Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea);
                            dData[j] *= m_RawETData[i] / 3600; // Convert t from s to Hr.
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "I Range (A)") {
                        // The stored current-range value is converted to a double and passed
                        // through ConvertIRange before it is returned.
                        dData[j] = ConvertIRange(Convert.ToDouble(m_RawIRange[i]));
                        j++;
                    } else if (strType == "E Gain") {
                        // Mask 48 keeps status bits 4 and 5, and the shift moves them down to a
                        // value from 0 to 3 for MakeGainEasier. For example, status 37 gives 37 &
                        // 48 = 32, and 32 >> 4 = 2.
                        dData[j] = MakeGainEasier((Convert.ToInt32(m_RawStatus[i]) & 48) >> 4);
                        j++;
                    } else if (strType == "I Gain") {
                        // Mask 192 keeps status bits 6 and 7, and shifting by 6 gives 0 to 3. For
                        // example, status 200 gives 200 & 192 = 192, and 192 >> 6 = 3.
                        dData[j] = MakeGainEasier((Convert.ToInt32(m_RawStatus[i]) & 192) >> 6);
                        j++;
                    } else if (strType == "Applied Potential (V)") {
                        // The applied potential is copied from m_RawEControlData at i as it
                        // stands.
                        dData[j] = Convert.ToDouble(m_RawEControlData[i]);
                        j++;
                    } else if (strType == "Charge (C)") {
                        // Charge gets the polarity sign flip but no area division, so a zero area
                        // does not affect this column.
                        if (m_bPositiveCurrentPolarity == false) {
                            dData[j] = m_RawCharge[i] * -1;
                        } else {
                            dData[j] = m_RawCharge[i];
                        }
                        j++;
                    } else if (strType == "Capacity (Ah)") {
                        if (m_bPositiveCurrentPolarity == false) {
                            dData[j] = m_RawCharge[i] * -1;
                        } else {
                            dData[j] = m_RawCharge[i];
                        }
                        // The result is the signed charge divided by 3600, with no area scaling.
                        // For example, 36 C gives 0.01 Ah, or -0.01 Ah when the polarity flag is
                        // false.
                        dData[j] /= 3600; // Let dData be in Ah for people without electrode areas.
                        j++;
                    } else if (strType == "|Capacity| (Ah)") {
                        if (m_dWorkingElectrodeArea != 0) {
                            // This is the area-scaled, unsigned counterpart of Capacity (Ah), with
                            // no ×1000 step. For example, 7.2 C with area 2 gives 0.001.
                            dData[j] = m_RawCharge[i] / m_dWorkingElectrodeArea;
                            dData[j] /= 3600; // Let dData be in Ah for people with electrode areas.
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "Segment") {
                        // Segment, Point, Status and Sync ADC Input copy their raw list entry at i
                        // as a double, with no scaling.
                        dData[j] = Convert.ToDouble(m_RawSegment[i]);
                        j++;
                    } else if (strType == "Point") {
                        dData[j] = Convert.ToDouble(m_RawPoint[i]);
                        j++;
                    } else if (strType == "Status") {
                        dData[j] = Convert.ToDouble(m_RawStatus[i]);
                        j++;
                    } else if (strType == "Sync ADC Input (V)") {
                        dData[j] = Convert.ToDouble(m_RawAuxData[i]);
                        j++;
                    } else if (strType == "Forward I (A)") {
                        // The parity of the raw index i decides the result: even positions give
                        // the scaled, polarity-corrected current and odd positions give NaN.
                        // Because i counts skipped points too, skipping an odd number of flagged
                        // points changes which output slots hold values.
                        if (i % 2 == 0) {
                            if (m_dWorkingElectrodeArea != 0) {
                                if (m_bPositiveCurrentPolarity == false) {
                                    dData[j] = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea * -1;
                                } else {
                                    dData[j] = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea;
                                }
                            } else {
                                dData[j] = 0;
                            }
                        } else {
                            dData[j] = double.NaN;
                        }
                        j++;
                    } else if (strType == "Reverse I (A)") {
                        // This mirrors Forward I. Odd raw positions give the scaled current and
                        // even positions give NaN. A zero area gives 0 only at odd positions.
                        if (i % 2 == 0) {
                            dData[j] = double.NaN;
                        } else if (m_dWorkingElectrodeArea != 0) {
                            if (m_bPositiveCurrentPolarity == false) {
                                dData[j] = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea * -1;
                            } else {
                                dData[j] = Convert.ToDouble(m_RawIData[i]) / (double) m_dWorkingElectrodeArea;
                            }
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "Delta I (F-R) (A)") {
                        // At an even raw position, the scaled forward current is stored in the
                        // field m_dLastDeltaIFR and the output is NaN. At the following odd
                        // position, the output is the stored value minus this point's scaled
                        // current. For example, 3 mA then 1 mA with area 1 gives NaN then 2 mA.
                        // The field keeps its value between calls, so if the first point read is
                        // odd, it is paired with a value stored earlier.
                        if (i % 2 == 0) {
                            if (m_bPositiveCurrentPolarity == false) {
                                m_dLastDeltaIFR = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea * -1;
                            } else {
                                m_dLastDeltaIFR = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea;
                            }
                            dData[j] = double.NaN;
                        } else if (m_dWorkingElectrodeArea != 0) {
                            if (m_bPositiveCurrentPolarity == false) {
                                dData[j] = m_dLastDeltaIFR - Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea * -1;
                            } else {
                                dData[j] = m_dLastDeltaIFR - Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea;
                            }
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "Delta I (R-F) (A)") {
                        // Values are produced only at even raw positions. At i = 0 the scaled
                        // current is shown on its own. At a later even i, the result is the
                        // previous (odd) point's scaled current minus this one's. For example,
                        // I[3] = 1 mA and I[4] = 3 mA give -2 mA at i = 4. With a zero area at an
                        // even i > 0, the slot is not assigned and keeps its initial 0.
                        if (i % 2 == 0) {
                            // The first point has no earlier reverse value, so it is shown as is.
                            if (i == 0) {
                                // In the first case, we need to see the data point.
                                if (m_bPositiveCurrentPolarity == false) {
                                    dData[j] = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea * -1;
                                } else {
                                    dData[j] = Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea;
                                }
                            } else if (m_dWorkingElectrodeArea != 0) {
                                if (m_bPositiveCurrentPolarity == false) {
                                    dData[j] = Convert.ToDouble(m_RawIData[i - 1]) / m_dWorkingElectrodeArea * -1;
                                    dData[j] -= Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea * -1;
                                } else {
                                    dData[j] = Convert.ToDouble(m_RawIData[i - 1]) / m_dWorkingElectrodeArea;
                                    dData[j] -= Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea;
                                }
                            }
                        } else {
                            dData[j] = double.NaN;
                        }
                        j++;
                    } else if (strType == "Frequency (Hz)") {
                        // Frequency and its two square-root forms read m_RawFreq at i. A 0 Hz
                        // entry gives infinity for 1/SQRT, because double division does not throw.
                        dData[j] = Convert.ToDouble(m_RawFreq[i]);
                        j++;
                    } else if (strType == "SQRT of Frequency (Hz)") {
                        dData[j] = Math.Sqrt(Convert.ToDouble(m_RawFreq[i]));
                        j++;
                    } else if (strType == "1/SQRT of Frequency (Hz)") {
                        dData[j] = 1 / Math.Sqrt(Convert.ToDouble(m_RawFreq[i]));
                        j++;
                    } else if (strType == "|Z| (ohms)") {
                        // The uncalibrated magnitude is sqrt(Zre² + Zim²), so Zre 3 and Zim 4 give
                        // 5. When calibration is on, the galvanostatic status bit chooses between
                        // two correction chains. Each chain feeds this magnitude with phase 0 into
                        // a calibrator and replaces it with the absolute corrected Magnitude. Any
                        // combination with no matching calibrator, or a null calibration object,
                        // keeps the raw magnitude.
                        dData[j] = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZReal[i]), 2) + Math.Pow(Convert.ToDouble(m_RawZImag[i]), 2));
                        // Galvanostatic points are corrected only for the TechniqueType2
                        // calibration type with a loaded FileGStatACCalibrationE1. Every other
                        // type leaves the raw magnitude.
                        if (m_bEnableCalibration == true && (Convert.ToUInt32(m_RawStatus[i]) & Convert.ToUInt32(VersaStatCommonDefinitions.ActionStatus.ActionStatusGalvanostatic)) != 0) {
                            if (m_eCalType == VersaStatCommonDefinitions.ACCalType.TechniqueType2) {
                                if (FileGStatACCalibrationE1 != null) {
                                    // SetParameters loads the magnitude, frequency, range code,
                                    // status and AC amplitude into the shared file calibration
                                    // object. Magnitude is read from that same object afterwards,
                                    // so the two calls must stay in this order with nothing in
                                    // between that changes its parameters.
                                    FileGStatACCalibrationE1.SetParameters(dData[j],
                                                                          0,
                                                                          Convert.ToDouble(m_RawFreq[i]),
                                                                          Convert.ToInt32(m_RawIRange[i]),
                                                                          m_RawStatus[i],
                                                                          Convert.ToDouble(m_RawACAmplitude[i]));
                                    dData[j] = Math.Abs(FileGStatACCalibrationE1.Magnitude);
                                }
                            }
                        } else if (m_bEnableCalibration == true && ((m_RawStatus[i] & Convert.ToUInt32(VersaStatCommonDefinitions.ActionStatus.ActionStatusGalvanostatic)) == 0)) {
                            // Non-galvanostatic points select the calibrator by m_eCalType. The
                            // file-based object is used for TechniqueType2, a fresh calibrator
                            // object is built per point for the other types, and a final group
                            // handles the V3V4 types.
                            if (m_eCalType == VersaStatCommonDefinitions.ACCalType.TechniqueType2) {
                                if (FilePStatACCalibrationE1 != null) {
                                    // IsLCIPresent decides whether the range code goes in
                                    // unchanged, or is clamped and then optionally passed through
                                    // a second CalibrateLCI stage.
                                    if (IsLCIPresent == false) {
                                        FilePStatACCalibrationE1.SetParameters(dData[j],
                                                                               0,
                                                                               Convert.ToDouble(m_RawFreq[i]),
                                                                               Convert.ToInt32(m_RawIRange[i]),
                                                                               m_RawStatus[i],
                                                                               Convert.ToDouble(m_RawACAmplitude[i]));
                                        dData[j] = Math.Abs(FilePStatACCalibrationE1.Magnitude);
                                    } else {
                                        // We do not account for current range larger than 5uA
                                        // since this is BRILAVEL2273. Any range larger than 5uA
                                        // is obviously in LCI
                                        int iIRange = Convert.ToInt32(m_RawIRange[i]);

                                        // Range codes above 5 are clamped to 5 before the first
                                        // calibration stage. For example, 7 becomes 5.
                                        // CalibrateLCI below still receives the original code 7
                                        // from m_RawIRange.
                                        if (iIRange > 5) {
                                            iIRange = 5;
                                        }

                                        FilePStatACCalibrationE1.SetParameters(dData[j],
                                                                               0,
                                                                               Convert.ToDouble(m_RawFreq[i]),
                                                                               iIRange,
                                                                               m_RawStatus[i],
                                                                               Convert.ToDouble(m_RawACAmplitude[i]));

                                        // When m_bEnableCalibrationLCI is set, the result of the
                                        // first stage is fed as the magnitude into CalibrateLCI
                                        // and that object's Magnitude is used. Otherwise the
                                        // result of the first stage is used on its own.
                                        if (m_bEnableCalibrationLCI) {
                                            CalibrateLCI calibrateLCI = new CalibrateLCI(FilePStatACCalibrationE1.Magnitude,
                                                                                         0,
                                                                                         Convert.ToDouble(m_RawFreq[i]),
                                                                                         Convert.ToInt32(m_RawIRange[i]),
                                                                                         m_RawStatus[i]);

                                            dData[j] = Math.Abs(calibrateLCI.Magnitude);
                                        } else {
                                            dData[j] = Math.Abs(FilePStatACCalibrationE1.Magnitude);
                                        }
                                    }
                                }
                            } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.PMC1000Base) {
                                // A new CalibratePMC1000 is built for each point with the raw
                                // magnitude and phase 0, and its Magnitude property supplies the
                                // corrected value. No state is shared with other points.
                                if (IsLCIPresent == false) {
                                    CalibratePMC1000 calibratePMC1000 = new CalibratePMC1000(dData[j],
                                                                                             0,
                                                                                             Convert.ToDouble(m_RawFreq[i]),
                                                                                             Convert.ToInt32(m_RawIRange[i]),
                                                                                             m_RawStatus[i]);

                                    dData[j] = Math.Abs(calibratePMC1000.Magnitude);
                                } else {
                                    // We do not account for current range larger than 5uA
                                    // since this is BRILAVEL2273. Any range larger than 5uA
                                    // is obviously in LCI

                                    // This function uses globals to find out if LCI is connected
                                    int iIRange = Convert.ToInt32(m_RawIRange[i]);

                                    // Same clamp to 5 as in the file-based branch. The optional
                                    // CalibrateLCI stage again gets the unclamped code.
                                    if (iIRange > 5) {
                                        iIRange = 5;
                                    }
                                    CalibratePMC1000 calibratePMC1000 = new CalibratePMC1000(dData[j],
                                                                                             0,
                                                                                             Convert.ToDouble(m_RawFreq[i]),
                                                                                             iIRange,
                                                                                             m_RawStatus[i]);

                                    if (m_bEnableCalibrationLCI) {
                                        CalibrateLCI calibrateLCI = new CalibrateLCI(calibratePMC1000.Magnitude,
                                                                                     0,
                                                                                     Convert.ToDouble(m_RawFreq[i]),
                                                                                     Convert.ToInt32(m_RawIRange[i]),
                                                                                     m_RawStatus[i]);

                                        dData[j] = Math.Abs(calibrateLCI.Magnitude);
                                    } else {
                                        dData[j] = Math.Abs(calibratePMC1000.Magnitude);
                                    }
                                }
                            } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.BRILAVEL4000Base) {
                                // The Calibrate4000HF path follows the same pattern as
                                // CalibratePMC1000. It runs a single stage without IsLCIPresent,
                                // or a clamped first stage with an optional CalibrateLCI stage.
                                if (IsLCIPresent == false) {
                                    Calibrate4000HF calibrate4000HF = new Calibrate4000HF(dData[j],
                                                                                          0,
                                                                                          Convert.ToDouble(m_RawFreq[i]),
                                                                                          Convert.ToInt32(m_RawIRange[i]),
                                                                                          m_RawStatus[i]);

                                    dData[j] = Math.Abs(calibrate4000HF.Magnitude);
                                } else {
                                    // We do not account for current range larger than 2mA
                                    // since this is BRILAVEL4000. Any range larger than 2mA
                                    // is obviously in LCI

                                    // This function uses globals to find out if LCI is connected
                                    int iIRange = Convert.ToInt32(m_RawIRange[i]);

                                    // The range code is clamped to 5 here as well, before the
                                    // first stage.
                                    if (iIRange > 5) {
                                        iIRange = 5;
                                    }
                                    Calibrate4000HF calibrate4000HF = new Calibrate4000HF(dData[j],
                                                                                          0,
                                                                                          Convert.ToDouble(m_RawFreq[i]),
                                                                                          iIRange,
                                                                                          m_RawStatus[i]);

                                    if (m_bEnableCalibrationLCI) {
                                        CalibrateLCI calibrateLCI = new CalibrateLCI(calibrate4000HF.Magnitude,
                                                                                     0,
                                                                                     Convert.ToDouble(m_RawFreq[i]),
                                                                                     Convert.ToInt32(m_RawIRange[i]),
                                                                                     m_RawStatus[i]);

                                        dData[j] = Math.Abs(calibrateLCI.Magnitude);
                                    } else {
                                        dData[j] = Math.Abs(calibrate4000HF.Magnitude);
                                    }
                                }
                            } else {
                                // The remaining calibration types pass ConvertIRange's double
                                // result instead of the raw integer code. Each one uses a
                                // different calibrator class depending on IsLCIPresent. A type not
                                // listed here keeps the raw magnitude.
                                if (IsLCIPresent) {
                                    if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base2A) {
                                        CalibrateV3V42ALCI calibrateV3V4Rev4 = new CalibrateV3V42ALCI(dData[j],
                                                                                                      0,
                                                                                                      Convert.ToDouble(m_RawFreq[i]),
                                                                                                      ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                                      m_RawStatus[i]);

                                        dData[j] = Math.Abs(calibrateV3V4Rev4.Magnitude);
                                    } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev3Base) {
                                        CalibrateV3V4R3 calibrateV3V4Rev3 = new CalibrateV3V4R3(dData[j],
                                                                                                0,
                                                                                                Convert.ToDouble(m_RawFreq[i]),
                                                                                                ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                                m_RawStatus[i]);

                                        dData[j] = Math.Abs(calibrateV3V4Rev3.Magnitude);
                                    } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base) {
                                        // We do not account for current range larger than 2mA
                                        // since this is V3/V4. Any range larger than 2mA
                                        // is obviously in LCI
                                        double dIRange = ConvertIRange(Convert.ToInt32(m_RawIRange[i]));

                                        // Here the converted range is raised to cdCurrentRange_2mA
                                        // whenever it is smaller, so the first stage never sees a
                                        // value below that constant. The optional CalibrateLCI
                                        // stage that follows receives the raw integer code.
                                        if (dIRange < cdCurrentRange_2mA) {
                                            dIRange = cdCurrentRange_2mA;
                                        }
                                        CalibrateV3V4 calibrateV3V4 = new CalibrateV3V4(dData[j],
                                                                                        0,
                                                                                        Convert.ToDouble(m_RawFreq[i]),
                                                                                        dIRange,
                                                                                        m_RawStatus[i]);

                                        if (m_bEnableCalibrationLCI) {
                                            CalibrateLCI calibrateLCI = new CalibrateLCI(calibrateV3V4.Magnitude,
                                                                                         0,
                                                                                         Convert.ToDouble(m_RawFreq[i]),
                                                                                         Convert.ToInt32(m_RawIRange[i]),
                                                                                         m_RawStatus[i]);

                                            dData[j] = Math.Abs(calibrateLCI.Magnitude);
                                        } else {
                                            dData[j] = Math.Abs(calibrateV3V4.Magnitude);
                                        }
                                    }
                                } else {
                                    // Without IsLCIPresent, each V3V4 type uses one calibration
                                    // stage with the converted range and no extra LCI pass.
                                    if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base2A) {
                                        CalibrateV3V42A calibrateV3V4Rev4 = new CalibrateV3V42A(dData[j],
                                                                                                0,
                                                                                                Convert.ToDouble(m_RawFreq[i]),
                                                                                                ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                                m_RawStatus[i]);

                                        dData[j] = Math.Abs(calibrateV3V4Rev4.Magnitude);
                                    } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev3Base) {
                                        CalibrateV3V4R3 calibrateV3V4Rev3 = new CalibrateV3V4R3(dData[j],
                                                                                                0,
                                                                                                Convert.ToDouble(m_RawFreq[i]),
                                                                                                ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                                m_RawStatus[i]);

                                        dData[j] = Math.Abs(calibrateV3V4Rev3.Magnitude);
                                    } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base) {
                                        CalibrateV3V4 calibrateV3V4Rev4 = new CalibrateV3V4(dData[j],
                                                                                            0,
                                                                                            Convert.ToDouble(m_RawFreq[i]),
                                                                                            ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                            m_RawStatus[i]);

                                        dData[j] = Math.Abs(calibrateV3V4Rev4.Magnitude);
                                    }
                                }
                            }
                        }
                        j++;
                    } else if (strType == "Zre (ohms)") {
                        // With calibration on, the value comes from
                        // GetZRealWithCalibrationCorrection at raw index i. Otherwise m_RawZReal
                        // is used directly. The Zim, Y, C and L branches use the same switch.
                        if (m_bEnableCalibration) {
                            dData[j] = GetZRealWithCalibrationCorrection(i);
                        } else {
                            dData[j] = Convert.ToDouble(m_RawZReal[i]);
                        }
                        j++;
                    } else if (strType == "Zim (ohms)") {
                        if (m_bEnableCalibration) {
                            dData[j] = GetZImagWithCalibrationCorrection(i);
                        } else {
                            dData[j] = Convert.ToDouble(m_RawZImag[i]);
                        }
                        j++;
                    } else if (strType == "Phase of Z (deg)") {
                        // Atan2(Zim, Zre) is converted from radians to degrees by ×360/π/2, which
                        // equals ×180/π. The result lies between -180 and 180. For example, Zre 1
                        // and Zim -1 give -45.
                        dData[j] = Math.Atan2(Convert.ToDouble(m_RawZImag[i]), Convert.ToDouble(m_RawZReal[i])) * 360 / Math.PI / 2;
                        // The phase correction mirrors the |Z| chain, but passes 0 as the
                        // magnitude and the phase in the second slot. It reads back Phase, whose
                        // sign is kept because no absolute value is taken.
                        if (m_bEnableCalibration == true && (m_RawStatus[i] & Convert.ToUInt32(VersaStatCommonDefinitions.ActionStatus.ActionStatusGalvanostatic)) != 0) {
                            if (m_eCalType == VersaStatCommonDefinitions.ACCalType.TechniqueType2) {
                                if (FileGStatACCalibrationE1 != null) {
                                    FileGStatACCalibrationE1.SetParameters(0,
                                                                           dData[j],
                                                                           Convert.ToDouble(m_RawFreq[i]),
                                                                           Convert.ToInt32(m_RawIRange[i]),
                                                                           m_RawStatus[i],
                                                                           Convert.ToDouble(m_RawACAmplitude[i]));
                                    dData[j] = FileGStatACCalibrationE1.Phase;
                                }
                            }
                        } else if (m_bEnableCalibration == true && ((m_RawStatus[i] & Convert.ToUInt32(VersaStatCommonDefinitions.ActionStatus.ActionStatusGalvanostatic)) == 0)) {
                            // As in the |Z| branch, non-galvanostatic points choose the calibrator
                            // by m_eCalType. Any range clamp applies only to the first stage.
                            if (m_eCalType == VersaStatCommonDefinitions.ACCalType.TechniqueType2) {
                                if (FilePStatACCalibrationE1 != null) {
                                    if (IsLCIPresent == false) {
                                        FilePStatACCalibrationE1.SetParameters(0,
                                                                               dData[j],
                                                                               Convert.ToDouble(m_RawFreq[i]),
                                                                               Convert.ToInt32(m_RawIRange[i]),
                                                                               m_RawStatus[i],
                                                                               Convert.ToDouble(m_RawACAmplitude[i]));
                                        dData[j] = FilePStatACCalibrationE1.Phase;
                                    } else {
                                        // We do not account for current range larger than 5uA
                                        // since this is BRILAVEL2273. Any range larger than 5uA
                                        // is obviously in LCI
                                        int iIRange = Convert.ToInt32(m_RawIRange[i]);

                                        // Range codes above 5 are clamped for the file
                                        // calibration. CalibrateLCI below takes that stage's Phase
                                        // together with the raw code.
                                        if (iIRange > 5) {
                                            iIRange = 5;
                                        }
                                        FilePStatACCalibrationE1.SetParameters(0,
                                                                               dData[j],
                                                                               Convert.ToDouble(m_RawFreq[i]),
                                                                               iIRange,
                                                                               m_RawStatus[i],
                                                                               Convert.ToDouble(m_RawACAmplitude[i]));

                                        if (m_bEnableCalibrationLCI) {
                                            CalibrateLCI calibrateLCI = new CalibrateLCI(0,
                                                                                         FilePStatACCalibrationE1.Phase,
                                                                                         Convert.ToDouble(m_RawFreq[i]),
                                                                                         Convert.ToInt32(m_RawIRange[i]),
                                                                                         m_RawStatus[i]);

                                            dData[j] = calibrateLCI.Phase;
                                        } else {
                                            dData[j] = FilePStatACCalibrationE1.Phase;
                                        }
                                    }
                                }
                            } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.PMC1000Base) {
                                if (IsLCIPresent == false) {
                                    CalibratePMC1000 calibratePMC1000 = new CalibratePMC1000(0,
                                                                                             dData[j],
                                                                                             Convert.ToDouble(m_RawFreq[i]),
                                                                                             Convert.ToInt32(m_RawIRange[i]),
                                                                                             m_RawStatus[i]);

                                    dData[j] = calibratePMC1000.Phase;
                                } else {
                                    // We do not account for current range larger than 5uA
                                    // since this is BRILAVEL2273. Any range larger than 5uA
                                    // is obviously in LCI

                                    // This function uses globals to find out if LCI is connected
                                    int iIRange = Convert.ToInt32(m_RawIRange[i]);

                                    // Same clamp before the CalibratePMC1000 stage. The optional
                                    // CalibrateLCI stage chains on its Phase.
                                    if (iIRange > 5) {
                                        iIRange = 5;
                                    }
                                    CalibratePMC1000 calibratePMC1000 = new CalibratePMC1000(0,
                                                                                             dData[j],
                                                                                             Convert.ToDouble(m_RawFreq[i]),
                                                                                             iIRange,
                                                                                             m_RawStatus[i]);

                                    if (m_bEnableCalibrationLCI) {
                                        CalibrateLCI calibrateLCI = new CalibrateLCI(0,
                                                                                     calibratePMC1000.Phase,
                                                                                     Convert.ToDouble(m_RawFreq[i]),
                                                                                     Convert.ToInt32(m_RawIRange[i]),
                                                                                     m_RawStatus[i]);

                                        dData[j] = calibrateLCI.Phase;
                                    } else {
                                        dData[j] = calibratePMC1000.Phase;
                                    }
                                }
                            } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.BRILAVEL4000Base) {
                                if (IsLCIPresent == false) {
                                    Calibrate4000HF calibrate4000HF = new Calibrate4000HF(0,
                                                                                          dData[j],
                                                                                          Convert.ToDouble(m_RawFreq[i]),
                                                                                          Convert.ToInt32(m_RawIRange[i]),
                                                                                          m_RawStatus[i]);

                                    dData[j] = calibrate4000HF.Phase;
                                } else {
                                    // We do not account for current range larger than 2mA
                                    // since this is BRILAVEL4000. Any range larger than 2mA
                                    // is obviously in LCI

                                    // This function uses globals to find out if LCI is connected
                                    int iIRange = Convert.ToInt32(m_RawIRange[i]);

                                    // Same clamp before the Calibrate4000HF stage.
                                    if (iIRange > 5) {
                                        iIRange = 5;
                                    }
                                    Calibrate4000HF calibrate4000HF = new Calibrate4000HF(0,
                                                                                          dData[j],
                                                                                          Convert.ToDouble(m_RawFreq[i]),
                                                                                          iIRange,
                                                                                          m_RawStatus[i]);

                                    if (m_bEnableCalibrationLCI) {
                                        CalibrateLCI calibrateLCI = new CalibrateLCI(0,
                                                                                     calibrate4000HF.Phase,
                                                                                     Convert.ToDouble(m_RawFreq[i]),
                                                                                     Convert.ToInt32(m_RawIRange[i]),
                                                                                     m_RawStatus[i]);

                                        dData[j] = calibrateLCI.Phase;
                                    } else {
                                        dData[j] = calibrate4000HF.Phase;
                                    }
                                }
                            } else {
                                if (IsLCIPresent) {
                                    if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base2A) {
                                        CalibrateV3V42ALCI calibrateV3V4Rev4 = new CalibrateV3V42ALCI(0,
                                                                                                      dData[j],
                                                                                                      Convert.ToDouble(m_RawFreq[i]),
                                                                                                      ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                                      m_RawStatus[i]);

                                        dData[j] = calibrateV3V4Rev4.Phase;
                                    } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev3Base) {
                                        CalibrateV3V4R3 calibrateV3V4Rev3 = new CalibrateV3V4R3(0,
                                                                                                dData[j],
                                                                                                Convert.ToDouble(m_RawFreq[i]),
                                                                                                ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                                m_RawStatus[i]);

                                        dData[j] = calibrateV3V4Rev3.Phase;
                                    } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base) {
                                        // We do not account for current range larger than 2mA
                                        // since this is V3/V4. Any range larger than 2mA
                                        // is obviously in LCI
                                        double dIRange = ConvertIRange(Convert.ToInt32(m_RawIRange[i]));

                                        // As in the magnitude branch, a converted range below
                                        // cdCurrentRange_2mA is raised to it before CalibrateV3V4
                                        // corrects the phase.
                                        if (dIRange < cdCurrentRange_2mA) {
                                            dIRange = cdCurrentRange_2mA;
                                        }
                                        CalibrateV3V4 calibrateV3V4 = new CalibrateV3V4(0,
                                                                                        dData[j],
                                                                                        Convert.ToDouble(m_RawFreq[i]),
                                                                                        dIRange,
                                                                                        m_RawStatus[i]);


                                        if (m_bEnableCalibrationLCI) {
                                            CalibrateLCI calibrateLCI = new CalibrateLCI(0,
                                                                                         calibrateV3V4.Phase,
                                                                                         Convert.ToDouble(m_RawFreq[i]),
                                                                                         Convert.ToInt32(m_RawIRange[i]),
                                                                                         m_RawStatus[i]);

                                            dData[j] = calibrateLCI.Phase;
                                        } else {
                                            dData[j] = calibrateV3V4.Phase;
                                        }
                                    }
                                } else {
                                    if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base2A) {
                                        CalibrateV3V42A calibrateV3V4Rev4 = new CalibrateV3V42A(0,
                                                                                                dData[j],
                                                                                                Convert.ToDouble(m_RawFreq[i]),
                                                                                                ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                                m_RawStatus[i]);

                                        dData[j] = calibrateV3V4Rev4.Phase;
                                    } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev3Base) {
                                        CalibrateV3V4R3 calibrateV3V4Rev3 = new CalibrateV3V4R3(0,
                                                                                                dData[j],
                                                                                                Convert.ToDouble(m_RawFreq[i]),
                                                                                                ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                                m_RawStatus[i]);

                                        dData[j] = calibrateV3V4Rev3.Phase;
                                    } else if (m_eCalType == VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base) {
                                        CalibrateV3V4 calibrateV3V4Rev4 = new CalibrateV3V4(0,
                                                                                            dData[j],
                                                                                            Convert.ToDouble(m_RawFreq[i]),
                                                                                            ConvertIRange(Convert.ToDouble(m_RawIRange[i])),
                                                                                            m_RawStatus[i]);

                                        dData[j] = calibrateV3V4Rev4.Phase;
                                    }
                                }
                            }
                        }
                        j++;
                    } else if (strType == "|Vac| (V)") {
                        // The AC potential magnitude is sqrt(re² + im²). For example, 0.3 and 0.4
                        // give 0.5.
                        dData[j] = Math.Abs(Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawEReal[i]), 2) + Math.Pow(Convert.ToDouble(m_RawEImag[i]), 2)));
                        j++;
                    } else if (strType == "Vacre (V)") {
                        dData[j] = Convert.ToDouble(m_RawEReal[i]);
                        j++;
                    } else if (strType == "Vacim (V)") {
                        dData[j] = Convert.ToDouble(m_RawEImag[i]);
                        j++;
                    } else if (strType == "Phase of Vac (deg)") {
                        dData[j] = Math.Atan2(Convert.ToDouble(m_RawEImag[i]), Convert.ToDouble(m_RawEReal[i])) * 360 / Math.PI / 2;
                        j++;
                    } else if (strType == "|Iac| (A)") {
                        dData[j] = Math.Abs(Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawIReal[i]), 2) + Math.Pow(Convert.ToDouble(m_RawIImag[i]), 2)));
                        j++;
                    } else if (strType == "Iacre (A)") {
                        dData[j] = Convert.ToDouble(m_RawIReal[i]);
                        j++;
                    } else if (strType == "Iacim (A)") {
                        dData[j] = Convert.ToDouble(m_RawIImag[i]);
                        j++;
                    } else if (strType == "Phase of Iac (deg)") {
                        dData[j] = Math.Atan2(Convert.ToDouble(m_RawIImag[i]), Convert.ToDouble(m_RawIReal[i])) * 360 / Math.PI / 2;
                        j++;
                    } else if (strType == "|Y| (S)") {
                        // Admittance is formed as the Complex quotient 1/Z, using the calibrated Z
                        // when calibration is on. The Yre, Yim and phase branches then read the
                        // Real, Imaginary and Angle parts of that same quotient.
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        z = y / z;
                        dData[j] = Math.Abs(z.Radius);
                        j++;
                    } else if (strType == "Yre (S)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        z = y / z;
                        dData[j] = z.Real;
                        j++;
                    } else if (strType == "Yim (S)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        z = y / z;
                        dData[j] = z.Imaginary;
                        j++;
                    } else if (strType == "Phase of Y (deg)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        z = y / z;
                        // Angle is converted to degrees with ×360/π/2, the same factor used for
                        // the other phases.
                        dData[j] = z.Angle * 360 / Math.PI / 2;
                        j++;
                    } else if (strType == "|C| (F)") {
                        Complex y = new Complex(1.0, 1.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        double dC;

                        // Only the imaginary part of Z is used, giving |1/(2πf·Zim)|. For example,
                        // f = 1000 Hz and Zim = -159.15 Ω give 1/(6283.19 × 159.15) ≈ 1e-6 F. A
                        // zero frequency or zero Zim gives infinity.
                        dC = Math.Abs(1 / (Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2 * z.Imaginary));
                        dData[j] = dC;
                        j++;
                    } else if (strType == "Cre (F)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        // The complex capacitance is 1/(jωZ) with ω = 2πf. Cre takes the real part
                        // of this quotient and Cim takes the imaginary part.
                        z = y / (new Complex(0, Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2) * z);
                        dData[j] = z.Real;
                        j++;
                    } else if (strType == "Cim (F)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        z = y / (new Complex(0, Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2) * z);
                        dData[j] = z.Imaginary;
                        j++;
                    } else if (strType == "1/C (F)") {
                        Complex y = new Complex(1.0, 1.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        double dC;

                        // This is -ω·Zim. For the 1000 Hz and -159.15 Ω example, the result is
                        // 6283.19 × 159.15 ≈ 1e6.
                        dC = -(Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2) * z.Imaginary;
                        dData[j] = dC;
                        j++;
                    } else if (strType == "1/C² (F)") {
                        Complex y = new Complex(1.0, 1.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        double dC;

                        // The value is squared, so the sign of Zim does not matter. The same
                        // example gives about 1e12.
                        dC = (Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2) * z.Imaginary;
                        dC *= dC;
                        dData[j] = dC;
                        j++;
                    } else if (strType == "L (H)") {
                        Complex y = new Complex(1.0, 1.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZRealWithCalibrationCorrection(i), GetZImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZReal[i]), Convert.ToDouble(m_RawZImag[i]));
                        }
                        double dL;

                        // Inductance is Zim/ω. For example, Zim = 6.283 Ω at 1000 Hz gives 0.001
                        // H.
                        dL = z.Imaginary / (Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2);
                        dData[j] = dL;
                        j++;
                    } else if (strType == "AAI Chn 0 (V)") {
                        double dt = m_RawETData[i];
                        double da = 0;
                        dData[j] = 0;

                        // This branch looks up the auxiliary channel sample held at the point's
                        // elapsed time. It scans the auxiliary time list from the start and keeps
                        // the previous sample each step until a time exceeds dt. For times [0, 1,
                        // 2, 3] and dt = 1.5, the scan stops at k1 = 2 and gives sample 1. If the
                        // first time already exceeds dt, the result stays 0. The time list must
                        // have at least as many entries as the channel list.
                        for (int k1 = 0; k1 < m_rawAdvAux0Data.Count; k1++) {
                            da = Convert.ToDouble(m_rawAdvAuxTimeData[k1]);
                            if (k1 > 0) {
                                dData[j] = Convert.ToDouble(m_rawAdvAux0Data[k1 - 1]);
                            }
                            if (da > dt) {
                                break;
                            }
                        }
                        j++;
                    } else if (strType == "AAI Chn 1 (V)") {
                        double dt = m_RawETData[i];
                        double da = 0;
                        dData[j] = 0;

                        // Unlike channel 0, this loop assigns the sample at k1 itself. With times
                        // [0, 1, 2, 3] and dt = 1.5, it gives sample 2, the first sample past dt.
                        // If no time exceeds dt, it gives the last sample. Channels 2 and 3 below
                        // follow channel 1 and channel 0 respectively.
                        for (int k1 = 0; k1 < m_rawAdvAux1Data.Count; k1++) {
                            da = Convert.ToDouble(m_rawAdvAuxTimeData[k1]);
                            if (k1 > 0) {
                                dData[j] = Convert.ToDouble(m_rawAdvAux1Data[k1]);
                            }
                            if (da > dt) {
                                break;
                            }
                        }
                        j++;
                    } else if (strType == "AAI Chn 2 (V)") {
                        double dt = m_RawETData[i];
                        double da = 0;
                        dData[j] = 0;

                        for (int k1 = 0; k1 < m_rawAdvAux2Data.Count; k1++) {
                            da = Convert.ToDouble(m_rawAdvAuxTimeData[k1]);
                            if (k1 > 0) {
                                dData[j] = Convert.ToDouble(m_rawAdvAux2Data[k1]);
                            }
                            if (da > dt) {
                                break;
                            }
                        }
                        j++;
                    } else if (strType == "AAI Chn 3 (V)") {
                        double dt = m_RawETData[i];
                        double da = 0;
                        dData[j] = 0;

                        for (int k1 = 0; k1 < m_rawAdvAux3Data.Count; k1++) {
                            da = Convert.ToDouble(m_rawAdvAuxTimeData[k1]);
                            if (k1 > 0) {
                                dData[j] = Convert.ToDouble(m_rawAdvAux3Data[k1 - 1]);
                            }
                            if (da > dt) {
                                break;
                            }
                        }
                        j++;
                    } else if (strType == "Corrosion Rate (mpy)") {
                        // A corrosion rate is computed only when the segment at i differs from the
                        // field m_iILastSegment. The Rp fit then runs over the points of that
                        // previous segment and the field moves to the current segment. All other
                        // points are NaN. For segments 0,0,1,1 with the field at 0, only the first
                        // point of segment 1 gets a value.
                        int iCurrentSegment = Convert.ToInt32(m_RawSegment[i]);
                        if (m_iILastSegment != iCurrentSegment) {
                            // Area, density and equivalent weight come from the first action of
                            // the device's experiment, cast to ActionUICommon. If the cast fails,
                            // the exception ends the gathering loop.
                            double dArea = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Area);
                            double dDensity = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Density);
                            double dEqWeight = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).EqWeight);
                            int PointsInSegment = 0;
                            int iStart = -1;
                            // Rp fit coefficients
                            for (int k1 = 0; k1 < m_RawSegment.Count; k1++) {
                                // The segment's points are found by scanning all raw points.
                                // iStart marks the first match and PointsInSegment counts every
                                // match. The copy below assumes the matches are contiguous from
                                // iStart. A segment with no points gives iStart -1 and empty
                                // arrays.
                                if (Convert.ToInt32(m_RawSegment[k1]) == m_iILastSegment) {
                                    if (iStart == -1) {
                                        iStart = k1;
                                    }
                                    PointsInSegment++;
                                }
                            }
                            double[] dEData = new double[PointsInSegment];
                            double[] dIData = new double[PointsInSegment];
                            int pos = 0;

                            while (pos < PointsInSegment) {
                                dEData[pos] = Convert.ToDouble(m_RawEData[iStart + pos]);
                                dIData[pos] = Convert.ToDouble(m_RawIData[iStart + pos]);
                                pos++;
                            }
                            // Rp Fit and Curve Fitting.
                            RpFit rpfitcode = new RpFit(new Axis(false, true, false),
                                                        new Axis(false, true, false),
                                                        dIData,
                                                        dEData,
                                                        dDensity,
                                                        dEqWeight,
                                                        dArea);

                            // Calculate must run before GetCorrosionRate, because the rate is read
                            // from the fitted object.
                            rpfitcode.Calculate();

                            dData[j] = rpfitcode.GetCorrosionRate();
                            rpfitcode = null;
                            m_iILastSegment = iCurrentSegment;
                        } else {
                            dData[j] = double.NaN;
                        }
                        j++;
                    } else if (strType == "I RMS (A)") {
                        // The I RMS branch is a counter-driven state machine kept in fields. While
                        // the block length is unknown (0), points in segment 0 only increase the
                        // count. The first nonzero segment fixes the block length from that count
                        // and computes RMS over raw points 0 to length-1. From then on, RMS is
                        // computed over the block ending at i each time the count reaches the
                        // length. All other points are NaN.
                        int iCurrentSegment = Convert.ToInt32(m_RawSegment[i]);
                        bool bCalcRMS = false;
                        double[] dIData = null;

                        if (m_iINumPointsInSegment == 0) {
                            if (iCurrentSegment != 0) {
                                // Segment has changed.
                                m_iINumPointsInSegment = m_iIPointsInSegmentCount;
                                dIData = new double[m_iINumPointsInSegment];
                                for (int k1 = 0; k1 < m_iINumPointsInSegment; k1++) {
                                    // Fill with last segment points.
                                    dIData[k1] = Convert.ToDouble(m_RawIData[k1]);
                                }
                                // The count restarts at 2 after the first block. With a block
                                // length of 4 and a first RMS at point p, the next RMS values fall
                                // at p+3, p+7, p+11 and so on.
                                m_iIPointsInSegmentCount = 2;
                                bCalcRMS = true;
                            } else {
                                m_iIPointsInSegmentCount++;
                            }
                        } else if (m_iIPointsInSegmentCount == m_iINumPointsInSegment) {
                            dIData = new double[m_iINumPointsInSegment];
                            for (int k1 = 0; k1 < m_iINumPointsInSegment; k1++) {
                                // Fill with last segment points.
                                dIData[k1] = Convert.ToDouble(m_RawIData[k1 + (i - (m_iINumPointsInSegment - 1))]);
                            }
                            m_iIPointsInSegmentCount = 1;
                            bCalcRMS = true;
                        } else {
                            m_iIPointsInSegmentCount++;
                        }
                        if (bCalcRMS) {
                            // Find mean squares
                            double dRMSVal = 0;
                            for (int k1 = 0; k1 < m_iINumPointsInSegment; k1++) {
                                dRMSVal += Math.Pow(dIData[k1], 2);
                            }
                            // RMS is the square root of the mean of squares. For example, 3 and 4
                            // give sqrt((9+16)/2) ≈ 3.536. A block length of 0 gives 0/0, which is
                            // NaN.
                            dRMSVal /= m_iINumPointsInSegment;
                            dData[j] = Math.Sqrt(dRMSVal);
                        } else {
                            dData[j] = double.NaN;
                        }
                        j++;
                    } else if (strType == "E RMS (V)") {
                        int iCurrentSegment = Convert.ToInt32(m_RawSegment[i]);
                        bool bCalcRMS = false;
                        double[] dEData = null;

                        // E RMS uses the same counter logic as I RMS, but on the E data with its
                        // own fields. The two states advance independently.
                        if (m_iENumPointsInSegment == 0) {
                            if (iCurrentSegment != 0) {
                                // Segment has changed.
                                m_iENumPointsInSegment = m_iEPointsInSegmentCount;
                                dEData = new double[m_iENumPointsInSegment];
                                for (int k1 = 0; k1 < m_iENumPointsInSegment; k1++) {
                                    // Fill with last segment points.
                                    dEData[k1] = Convert.ToDouble(m_RawEData[k1]);
                                }
                                m_iEPointsInSegmentCount = 2;
                                bCalcRMS = true;
                            } else {
                                m_iEPointsInSegmentCount++;
                            }
                        } else if (m_iEPointsInSegmentCount == m_iENumPointsInSegment) {
                            dEData = new double[m_iENumPointsInSegment];
                            for (int k1 = 0; k1 < m_iENumPointsInSegment; k1++) {
                                // Fill with last segment points.
                                dEData[k1] = Convert.ToDouble(m_RawEData[k1 + (i - (m_iENumPointsInSegment - 1))]);
                            }
                            m_iEPointsInSegmentCount = 1;
                            bCalcRMS = true;
                        } else {
                            m_iEPointsInSegmentCount++;
                        }
                        if (bCalcRMS) {
                            // Find mean squares
                            double dRMSVal = 0;
                            for (int k1 = 0; k1 < m_iENumPointsInSegment; k1++) {
                                dRMSVal += Math.Pow(dEData[k1], 2);
                            }
                            dRMSVal /= m_iENumPointsInSegment;
                            dData[j] = Math.Sqrt(dRMSVal);
                        } else {
                            dData[j] = double.NaN;
                        }
                        j++;
                    } else if (strType == "CE-RE Potential (V)") {
                        // The CE-RE value is the negated auxiliary input minus E. For example, aux
                        // 0.5 and E 0.2 give -0.7.
                        dData[j] = Convert.ToDouble(m_RawAuxData[i]) * -1 - Convert.ToDouble(m_RawEData[i]);
                        j++;
                    } else if (strType == "E2 Potential (V)") {
                        dData[j] = Convert.ToDouble(m_RawE2Data[i]);
                        j++;
                    } else if (strType == "dQ/dV (Ah/V)") {
                        dData[j] = 0;
                        if (i > 0) {
                            // The slope uses the raw point just before i, which may be a skipped
                            // point. For example, ΔQ = 36 C over ΔE = 0.1 V gives 360, and /3600
                            // gives 0.1. At i = 0 or when ΔE is 0, the result stays 0.
                            double dEDelta = Convert.ToDouble(m_RawEData[i] - m_RawEData[i - 1]);
                            if (dEDelta != 0) {
                                if (m_bPositiveCurrentPolarity == false) {
                                    dData[j] = (m_RawCharge[i] - m_RawCharge[i - 1]) * -1 / dEDelta;
                                } else {
                                    dData[j] = (m_RawCharge[i] - m_RawCharge[i - 1]) / dEDelta;
                                }
                                dData[j] /= 3600; // Convert C to Ah.
                            }
                        }
                        j++;
                    } else if (strType == "dV/dQ (V/Ah)") {
                        dData[j] = 0;
                        if (i > 0) {
                            // The charge step uses i and i-1 while the potential step uses i+1 and
                            // i. At the last raw point, i+1 is out of range: the exception is
                            // caught and the remaining slots stay 0.
                            double dChargeDelta = (m_RawCharge[i] - m_RawCharge[i - 1]);
                            if (dChargeDelta != 0) {
                                if (m_bPositiveCurrentPolarity == false) {
                                    dChargeDelta *= -1;
                                }
                                // We do i+1, because we skip data which belongs to E2.
                                dData[j] = Convert.ToDouble(m_RawEData[i + 1] - m_RawEData[i]) / dChargeDelta;
                                dData[j] /= 3600; // Convert C to Ah.
                            }
                        }
                        j++;
                    } else if (strType == "ActionId") {
                        // The action id is copied as a double from m_RawActionId at i.
                        dData[j] = m_RawActionId[i];
                        j++;
                    } else if (strType == "E2 RMS (V)") {
                        int iCurrentSegment = Convert.ToInt32(m_RawSegment[i]);
                        bool bCalcRMS = false;
                        double[] dE2Data = null;

                        // E2 RMS uses the same counter logic as I RMS, but on the E2 data with its
                        // own pair of fields.
                        if (m_iE2NumPointsInSegment == 0) {
                            if (iCurrentSegment != 0) {
                                // Segment has changed.
                                m_iE2NumPointsInSegment = m_iE2PointsInSegmentCount;
                                dE2Data = new double[m_iE2NumPointsInSegment];
                                for (int k1 = 0; k1 < m_iE2NumPointsInSegment; k1++) {
                                    // Fill with last segment points.
                                    dE2Data[k1] = Convert.ToDouble(m_RawE2Data[k1]);
                                }
                                m_iE2PointsInSegmentCount = 2;
                                bCalcRMS = true;
                            } else {
                                m_iE2PointsInSegmentCount++;
                            }
                        } else if (m_iE2PointsInSegmentCount == m_iE2NumPointsInSegment) {
                            dE2Data = new double[m_iE2NumPointsInSegment];
                            for (int k1 = 0; k1 < m_iE2NumPointsInSegment; k1++) {
                                // Fill with last segment points.
                                dE2Data[k1] = Convert.ToDouble(m_RawE2Data[k1 + (i - (m_iE2NumPointsInSegment - 1))]);
                            }
                            m_iE2PointsInSegmentCount = 1;
                            bCalcRMS = true;
                        } else {
                            m_iE2PointsInSegmentCount++;
                        }
                        if (bCalcRMS) {
                            // Find mean squares
                            double dRMSVal = 0;
                            for (int k1 = 0; k1 < m_iE2NumPointsInSegment; k1++) {
                                dRMSVal += Math.Pow(dE2Data[k1], 2);
                            }
                            dRMSVal /= m_iE2NumPointsInSegment;
                            dData[j] = Math.Sqrt(dRMSVal);
                        } else {
                            dData[j] = double.NaN;
                        }
                        j++;
                    } else if (strType == "E2 Energy (Wh)") {
                        if (m_dWorkingElectrodeArea != 0) {
                            // The E2 energy, power and resistance branches repeat the E formulas
                            // with the E2 data. They use the same area scaling and the same 0
                            // result for a zero area.
                            dData[j] = Convert.ToDouble(m_RawE2Data[i]) * (Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea);
                            dData[j] *= m_RawETData[i] / 3600; // Convert t from s to Hr.
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "E2 Power (W)") {
                        if (m_dWorkingElectrodeArea != 0) {
                            dData[j] = Convert.ToDouble(m_RawE2Data[i]) * (Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea);
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "E2 Resistance (ohms)") {
                        if (m_dWorkingElectrodeArea != 0) {
                            dData[j] = Convert.ToDouble(m_RawE2Data[i]) / (Convert.ToDouble(m_RawIData[i]) / m_dWorkingElectrodeArea);
                            dData[j] = Math.Abs(dData[j]);
                        } else {
                            dData[j] = 0;
                        }
                        j++;
                    } else if (strType == "E2 Gain") {
                        // Bits 4 and 5 are taken from the second status list, m_RawStatus2,
                        // instead of m_RawStatus.
                        dData[j] = MakeGainEasier((Convert.ToInt32(m_RawStatus2[i]) & 48) >> 4);
                        j++;
                    } else if (strType == "E2 |Z| (ohms)") {
                        dData[j] = Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawZ2Real[i]), 2) + Math.Pow(Convert.ToDouble(m_RawZ2Imag[i]), 2));
                        // The galvanostatic check reads the primary status, while the calibrators
                        // receive m_RawStatus2. Non-galvanostatic points are corrected only for
                        // TechniqueType2 with FilePStatACCalibrationE2 loaded. All other types
                        // keep the raw E2 magnitude.
                        if (m_bEnableCalibration == true && (m_RawStatus[i] & Convert.ToUInt32(VersaStatCommonDefinitions.ActionStatus.ActionStatusGalvanostatic)) != 0) {
                            if (m_eCalType == VersaStatCommonDefinitions.ACCalType.TechniqueType2) {
                                if (FileGStatACCalibrationE2 != null) {
                                    FileGStatACCalibrationE2.SetParameters(dData[j],
                                                                          0,
                                                                          Convert.ToDouble(m_RawFreq[i]),
                                                                          Convert.ToInt32(m_RawIRange[i]),
                                                                          m_RawStatus2[i],
                                                                          Convert.ToDouble(m_RawACAmplitude[i]));
                                    dData[j] = Math.Abs(FileGStatACCalibrationE2.Magnitude);
                                }
                            }
                        } else if (m_bEnableCalibration == true && ((m_RawStatus[i] & Convert.ToUInt32(VersaStatCommonDefinitions.ActionStatus.ActionStatusGalvanostatic)) == 0) && m_eCalType == VersaStatCommonDefinitions.ACCalType.TechniqueType2 && FilePStatACCalibrationE2 != null) {
                            if (IsLCIPresent == false) {
                                FilePStatACCalibrationE2.SetParameters(dData[j],
                                                                       0,
                                                                       Convert.ToDouble(m_RawFreq[i]),
                                                                       Convert.ToInt32(m_RawIRange[i]),
                                                                       m_RawStatus2[i],
                                                                       Convert.ToDouble(m_RawACAmplitude[i]));
                                dData[j] = Math.Abs(FilePStatACCalibrationE2.Magnitude);
                            } else {
                                // We do not account for current range larger than 5uA
                                // since this is BRILAVEL2273. Any range larger than 5uA
                                // is obviously in LCI
                                int iIRange = Convert.ToInt32(m_RawIRange[i]);

                                // Range codes above 5 are clamped before the E2 file calibration,
                                // and the optional CalibrateLCI stage gets the raw code.
                                if (iIRange > 5) {
                                    iIRange = 5;
                                }
                                FilePStatACCalibrationE2.SetParameters(dData[j],
                                                                       0,
                                                                       Convert.ToDouble(m_RawFreq[i]),
                                                                       iIRange,
                                                                       m_RawStatus2[i],
                                                                       Convert.ToDouble(m_RawACAmplitude[i]));

                                if (m_bEnableCalibrationLCI) {
                                    CalibrateLCI calibrateLCI = new CalibrateLCI(FilePStatACCalibrationE2.Magnitude,
                                                                                 0,
                                                                                 Convert.ToDouble(m_RawFreq[i]),
                                                                                 Convert.ToInt32(m_RawIRange[i]),
                                                                                 m_RawStatus2[i]);

                                    dData[j] = Math.Abs(calibrateLCI.Magnitude);
                                } else {
                                    dData[j] = Math.Abs(FilePStatACCalibrationE2.Magnitude);
                                }
                            }
                        }
                        j++;
                    } else if (strType == "E2 Zre (ohms)") {
                        if (m_bEnableCalibration) {
                            // E2 impedance parts use the E2 correction helpers when calibration is
                            // on. The E2 admittance, capacitance and inductance branches below
                            // reuse them with the same formulas as the primary-channel branches.
                            dData[j] = GetZ2RealWithCalibrationCorrection(i);
                        } else {
                            dData[j] = Convert.ToDouble(m_RawZ2Real[i]);
                        }
                        j++;
                    } else if (strType == "E2 Zim (ohms)") {
                        if (m_bEnableCalibration) {
                            dData[j] = GetZ2ImagWithCalibrationCorrection(i);
                        } else {
                            dData[j] = Convert.ToDouble(m_RawZ2Imag[i]);
                        }
                        j++;
                    } else if (strType == "E2 Phase of Z (deg)") {
                        dData[j] = Math.Atan2(Convert.ToDouble(m_RawZ2Imag[i]), Convert.ToDouble(m_RawZ2Real[i])) * 360 / Math.PI / 2;
                        // The E2 phase correction follows the E2 magnitude rules, with the phase
                        // in the second calibrator slot.
                        if (m_bEnableCalibration == true && (m_RawStatus[i] & Convert.ToUInt32(VersaStatCommonDefinitions.ActionStatus.ActionStatusGalvanostatic)) != 0) {
                            if (m_eCalType == VersaStatCommonDefinitions.ACCalType.TechniqueType2) {
                                if (FileGStatACCalibrationE2 != null) {
                                    FileGStatACCalibrationE2.SetParameters(0,
                                                                           dData[j],
                                                                           Convert.ToDouble(m_RawFreq[i]),
                                                                           Convert.ToInt32(m_RawIRange[i]),
                                                                           m_RawStatus2[i],
                                                                           Convert.ToDouble(m_RawACAmplitude[i]));
                                    dData[j] = FileGStatACCalibrationE2.Phase;
                                }
                            }
                        } else if (m_bEnableCalibration == true && ((m_RawStatus[i] & Convert.ToUInt32(VersaStatCommonDefinitions.ActionStatus.ActionStatusGalvanostatic)) == 0) && m_eCalType == VersaStatCommonDefinitions.ACCalType.TechniqueType2 && FilePStatACCalibrationE2 != null) {
                            if (IsLCIPresent == false) {
                                FilePStatACCalibrationE2.SetParameters(0,
                                                                       dData[j],
                                                                       Convert.ToDouble(m_RawFreq[i]),
                                                                       Convert.ToInt32(m_RawIRange[i]),
                                                                       m_RawStatus2[i],
                                                                       Convert.ToDouble(m_RawACAmplitude[i]));
                                dData[j] = FilePStatACCalibrationE2.Phase;
                            } else {
                                // We do not account for current range larger than 5uA
                                // since this is BRILAVEL2273. Any range larger than 5uA
                                // is obviously in LCI
                                int iIRange = Convert.ToInt32(m_RawIRange[i]);

                                if (iIRange > 5) {
                                    iIRange = 5;
                                }
                                FilePStatACCalibrationE2.SetParameters(0,
                                                                       dData[j],
                                                                       Convert.ToDouble(m_RawFreq[i]),
                                                                       iIRange,
                                                                       m_RawStatus2[i],
                                                                       Convert.ToDouble(m_RawACAmplitude[i]));

                                if (m_bEnableCalibrationLCI) {
                                    CalibrateLCI calibrateLCI = new CalibrateLCI(0,
                                                                                 FilePStatACCalibrationE2.Phase,
                                                                                 Convert.ToDouble(m_RawFreq[i]),
                                                                                 Convert.ToInt32(m_RawIRange[i]),
                                                                                 m_RawStatus2[i]);

                                    dData[j] = calibrateLCI.Phase;
                                } else {
                                    dData[j] = FilePStatACCalibrationE2.Phase;
                                }
                            }
                        }
                        j++;
                    } else if (strType == "E2 |Y| (S)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        z = y / z;
                        dData[j] = Math.Abs(z.Radius);
                        j++;
                    } else if (strType == "E2 Yre (S)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        z = y / z;
                        dData[j] = z.Real;
                        j++;
                    } else if (strType == "E2 Yim (S)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        z = y / z;
                        dData[j] = z.Imaginary;
                        j++;
                    } else if (strType == "E2 Phase of Y (deg)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        z = y / z;
                        dData[j] = z.Angle * 360 / Math.PI / 2;
                        j++;
                    } else if (strType == "E2 |C| (F)") {
                        Complex y = new Complex(1.0, 1.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        double dC;

                        dC = Math.Abs(1 / (Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2 * z.Imaginary));
                        dData[j] = dC;
                        j++;
                    } else if (strType == "E2 Cre (F)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        z = y / (new Complex(0, Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2) * z);
                        dData[j] = z.Real;
                        j++;
                    } else if (strType == "E2 Cim (F)") {
                        Complex y = new Complex(1.0, 0.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        z = y / (new Complex(0, Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2) * z);
                        dData[j] = z.Imaginary;
                        j++;
                    } else if (strType == "E2 1/C (F)") {
                        Complex y = new Complex(1.0, 1.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        double dC;

                        dC = -(Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2) * z.Imaginary;
                        dData[j] = dC;
                        j++;
                    } else if (strType == "E2 1/C² (F)") {
                        Complex y = new Complex(1.0, 1.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        double dC;

                        dC = (Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2) * z.Imaginary;
                        dC *= dC;
                        dData[j] = dC;
                        j++;
                    } else if (strType == "E2 L (H)") {
                        Complex y = new Complex(1.0, 1.0);
                        Complex z;

                        if (m_bEnableCalibration) {
                            z = new Complex(GetZ2RealWithCalibrationCorrection(i), GetZ2ImagWithCalibrationCorrection(i));
                        } else {
                            z = new Complex(Convert.ToDouble(m_RawZ2Real[i]), Convert.ToDouble(m_RawZ2Imag[i]));
                        }
                        double dL;

                        dL = z.Imaginary / (Convert.ToDouble(m_RawFreq[i]) * Math.PI * 2);
                        dData[j] = dL;
                        j++;
                    } else if (strType == "E2 |Vac| (V)") {
                        dData[j] = Math.Abs(Math.Sqrt(Math.Pow(Convert.ToDouble(m_RawE2Real[i]), 2) + Math.Pow(Convert.ToDouble(m_RawE2Imag[i]), 2)));
                        j++;
                    } else if (strType == "E2 Vacre (V)") {
                        dData[j] = Convert.ToDouble(m_RawE2Real[i]);
                        j++;
                    } else if (strType == "E2 Vacim (V)") {
                        dData[j] = Convert.ToDouble(m_RawE2Imag[i]);
                        j++;
                    } else if (strType == "E2 Phase of Vac (deg)") {
                        dData[j] = Math.Atan2(Convert.ToDouble(m_RawE2Imag[i]), Convert.ToDouble(m_RawE2Real[i])) * 360 / Math.PI / 2;
                        j++;
                    }
                    // i moves past the point just written and k counts it. Branches that also
                    // advance i, such as the per-cycle efficiency, have already consumed one extra
                    // entry.
                    i++;
                    k++;
                }
            } catch (Exception e1) {
                // The message names the type and start index. The exception is not rethrown, so
                // the caller cannot tell a partial array from a complete one.
                Trace.WriteLine("GetData - " + e1.Message + ": " + strType + " " + iStartIdx);
            }

            // Each nonzero value becomes its reciprocal and zeros stay 0. For example, 4 becomes
            // 0.25. NaN compares unequal to 0, so it becomes 1/NaN and stays NaN.
            if (bInverse) {
                for (int i1 = 0; i1 < dData.Length; i1++) {
                    if (dData[i1] != 0) {
                        dData[i1] = 1 / dData[i1];
                    }
                }
            }

            // Negate.
            if (bNegate) {
                // Negation runs after the inverse, so with both set, 4 becomes -0.25.
                for (int i1 = 0; i1 < dData.Length; i1++) {
                    dData[i1] *= -1;
                }
            }

            // Log.
            if (bLog) {
                // No logarithm is taken here. Each value becomes its absolute value, and an exact
                // 0 is replaced by 0.00001. For example, -0.002 becomes 0.002. NaN stays NaN,
                // because NaN.CompareTo(0) is not 0.
                for (int i1 = 0; i1 < dData.Length; i1++) {
                    dData[i1] = Math.Abs(dData[i1]);
                    if (dData[i1].CompareTo(0) == 0) {
                        dData[i1] = 0.00001;
                    }
                }
            }

            // StrMath
            if (null != strMath && "" != strMath) {
                // The expression uses X or * for multiply, then /, + and -. N stands for the
                // point's own value and is stored as a NaN operand. Operands must be plain
                // decimals, because a minus sign inside scientific notation is read as an
                // operator.
                string strValues = "X*/+-N";
                // strName holds one operator code per operator found, from 0 to 3, and strValue
                // holds the operands in order. Evaluation later pairs operator n with operands n
                // and n+1.
                System.Collections.ArrayList strName = new System.Collections.ArrayList(20);
                System.Collections.ArrayList strValue = new System.Collections.ArrayList(20);
                // Spaces are removed and letters are upper-cased, so "n * 2" and "N*2" parse the
                // same way, and a lowercase x also multiplies.
                string strInput = strMath.Replace(" ", "").ToUpper();
                // loc marks where the current numeric operand starts. It moves just past each
                // operator or N.
                int loc = 0;
                try {
                    for (int i1 = 0; i1 < strInput.Length; i1++) {
                        if (strValues.IndexOf(strInput[i1]) > -1) {
                            // For example, "2*N" gives strValue [2, NaN] and strName [0], so each
                            // point becomes 2 × its value.
                            if (strInput[i1] == 'N') {
                                // NaN replace i.e. 7.8N3.2
                                strValue.Add(double.NaN);
                                // Skip the N (NaN) and start at the next pos.
                                loc = i1 + 1;
                            } else {
                                if (i1 == 0) { // Problem - if we have a starting location we want to start operation on the previous values not the first value in the array.
                                    // This can occur because we are using strMath to subtract the baseline value.
                                    // must have a double at this position even if NaN
                                    strValue.Add(double.NaN);
                                }
                                // For example, "-0.5" starts with an operator, so NaN is inserted
                                // first. It then gives strValue [NaN, 0.5] and strName [3], so
                                // each point becomes its value minus 0.5.
                                if (strInput[i1] == 'X' || strInput[i1] == '*') {
                                    strName.Add(0);
                                } else if (strInput[i1] == '/') {
                                    strName.Add(1);
                                } else if (strInput[i1] == '+') {
                                    strName.Add(2);
                                } else {
                                    strName.Add(3);
                                }
                                // Convert
                                if (i1 != 0 && strInput[i1 - 1] != 'N') {
                                    // I don't know if this is a great work around - if theres only one column i want the math to
                                    // operate on none of the double values, but on the adjusted index.
                                    // don't do this string conversion for NaN values - it will break since NaN isn't in strInput
                                    string str1 = strInput.Substring(loc, i1 - loc);
                                    // The text between loc and the operator is parsed as a number.
                                    // A non-numeric fragment throws, and the catch below then
                                    // leaves dData unchanged.
                                    strValue.Add(Convert.ToDouble(str1));
                                }
                                // Skip the special char and start at the next.
                                loc = i1 + 1;
                            }
                        }
                    }
                    // Catch the last bit.
                    if (loc != strInput.Length) {
                        // except don't do this string conversion for NaN values - it will break since NaN isn't in strInput
                        if (strInput[loc] != 'N') {
                            // The trailing operand after the last operator is parsed here, or
                            // recorded as NaN when it is N.
                            string str1 = strInput.Substring(loc, strInput.Length - loc);
                            strValue.Add(Convert.ToDouble(str1));
                        } else {
                            strValue.Add(double.NaN);
                        }
                    }
                    // Each point is evaluated strictly left to right, with no precedence. For
                    // example, "N+1*2" gives (value + 1) × 2, so 3 becomes 8. dReturn starts at 0
                    // for each point.
                    for (int i1 = 0; i1 < dData.Length; i1++) {
                        int iOp = 0;
                        double dReturn = 0;
                        for (int i2 = 0; i2 < strName.Count; i2++) {
                            double d1;
                            // Only the first operator reads a first operand from strValue. Every
                            // later operator uses the running result as its left side.
                            if (i2 == 0) {
                                if (Double.IsNaN(Convert.ToDouble(strValue[iOp]))) {
                                    d1 = dData[i1];
                                } else {
                                    d1 = Convert.ToDouble(strValue[iOp]);
                                }
                            } else {
                                d1 = dReturn;
                            }
                            iOp++;
                            double d2;
                            // Every NaN operand, whether from N or a leading operator, is replaced
                            // by the current point's value.
                            if (Double.IsNaN(Convert.ToDouble(strValue[iOp]))) {
                                d2 = dData[i1];
                            } else {
                                d2 = Convert.ToDouble(strValue[iOp]);
                            }
                            // Operator codes: 0 multiplies, 1 divides, 2 adds and 3 subtracts.
                            // Double division by zero gives infinity or NaN rather than throwing.
                            switch (Convert.ToInt32(strName[i2])) {
                                case 0:
                                    dReturn = d1 * d2;
                                    break;
                                case 1:
                                    dReturn = d1 / d2;
                                    break;
                                case 2:
                                    dReturn = d1 + d2;
                                    break;
                                case 3:
                                    dReturn = d1 - d2;
                                    break;
                            }
                        }
                        // The whole expression is evaluated before any write. A malformed
                        // expression therefore throws at the first point and leaves every value as
                        // it was after the log step.
                        dData[i1] = dReturn;
                    }
                } catch (Exception e1) {
                    Trace.WriteLine("ERROR >>>>>> " + e1.Message);
                }
            }
            // The returned length is iCount, or the per-cycle count chosen at the start.
            return dData;
        }
    }
}
