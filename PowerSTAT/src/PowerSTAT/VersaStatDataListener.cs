/*
 * Turns acquired instrument data into a set of per-point lists on the partial data class. The
 * byte-array ProcessNewData reads fixed-layout records, passing each field through ByteSwap.swap.
 * It can also copy the raw bytes to a .psbd file next to the experiment's PAR file. It converts
 * ADC counts to volts and amps with ADCToE, ADCToI and ADCtoA, using device-specific step
 * constants and offset tables. The ArrayList overloads take points that are already converted.
 * Each point that parses fully appends one value to the same 26 lists, and every path keeps a
 * running charge by integrating current over time.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;

namespace PowerSTAT
{
	public partial class VersaSTATData : Data
	{
		/// <summary>
		/// Parses a block of records, converts each one and appends it to the raw lists. A null or
		/// empty block does nothing. Any exception is written to the trace, the rest of the block
		/// is dropped, and CalculateTotalPoints2 is not reached.
		/// </summary>
		public override void ProcessNewData(byte[] byteData)
		{
			if((byteData != null) && (byteData.Length > 0))
			{
				try
				{
					// The byte copy to disk is skipped while m_bLoadingFromBinaryFile is set;
					// record parsing below still runs.
					if (!m_bLoadingFromBinaryFile)
					{
						if (m_bBinaryData)
						{
							// An empty m_RawPoint marks the first block. That block creates or
							// truncates the .psbd file and writes a header before the data; later
							// blocks are appended.
							if (m_RawPoint.Count == 0)
							{
								// The file is opened and closed for each block, so its contents
								// are flushed to disk between blocks.
								using (BinaryWriter writer = new BinaryWriter(File.Open(m_Device.Experiment.PARFile.FilePath + ".psbd", FileMode.Create)))
								{
									// Both header values are written as 4-byte ints, because the
									// literal 1 is an int in either form, which gives an 8-byte
									// header ahead of the first block.
									writer.Write((int)1);
									writer.Write(1);
									writer.Write(byteData);
								}
							}
							else
							{
								using (BinaryWriter writer = new BinaryWriter(File.Open(m_Device.Experiment.PARFile.FilePath + ".psbd", FileMode.Append)))
								{
									writer.Write(byteData);
								}
							}
						}
						else
						{
							// Without binary capture, any existing .psbd at this path is deleted
							// when the first block arrives; a failed delete is ignored.
							if (m_RawPoint.Count == 0)
							{
								try { File.Delete(m_Device.Experiment.PARFile.FilePath + ".psbd"); }
								catch (Exception) { }
							}
						}
					}

					// The block should hold whole records. The loop reads until the stream ends,
					// so a trailing partial record raises EndOfStreamException, which the outer
					// catch traces.
					MemoryStream stream = new MemoryStream(byteData);
					BinaryReader reader = new BinaryReader(stream);

					while(reader.BaseStream.Position < reader.BaseStream.Length)
					{
						// Each record starts with a 2-byte acquisition mode; a value above 16
						// throws and abandons the whole block.
						ushort usAcqMode = WinUsbInterface.ByteSwap.swap(reader.ReadUInt16());
						if ((usAcqMode < 0) || (usAcqMode > 16))
						{
							throw new InvalidOperationException("ProcessNewData(): usAcqMode < 0 || usAcqMode > 16, usAcqMode = " + usAcqMode);
						}

						// Modes 9 and 12 use a 92-byte record of already-scaled floats (impedance,
						// frequency, AC amplitude) rather than potential and current counts. Read
						// order is the record layout and must not be rearranged.
						if ((usAcqMode == 9) || (usAcqMode == 12))
						{
							m_RawStatus2.Add(WinUsbInterface.ByteSwap.swap(reader.ReadUInt16()));
							ulong ulMicroSeconds = WinUsbInterface.ByteSwap.swap(reader.ReadUInt64());  //changed to microseconds
							m_RawPoint.Add(WinUsbInterface.ByteSwap.swap(reader.ReadUInt32()));
							m_RawSegment.Add(WinUsbInterface.ByteSwap.swap(reader.ReadUInt32()));
							uint uiStatus = WinUsbInterface.ByteSwap.swap(reader.ReadUInt32());
                            // Every potential field here, real and imaginary parts included, is
                            // multiplied by VoltagePolarityMultiplier; impedance, frequency and
                            // current values are stored as read.
                            m_RawEData.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()) * m_Device.Limits.VoltagePolarityMultiplier);
							m_RawEReal.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()) * m_Device.Limits.VoltagePolarityMultiplier);
							m_RawEImag.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()) * m_Device.Limits.VoltagePolarityMultiplier);
							m_RawZReal.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							m_RawZImag.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
                            m_RawE2Data.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()) * m_Device.Limits.VoltagePolarityMultiplier);
							m_RawE2Real.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()) * m_Device.Limits.VoltagePolarityMultiplier);
							m_RawE2Imag.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()) * m_Device.Limits.VoltagePolarityMultiplier);
							m_RawZ2Real.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							m_RawZ2Imag.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							m_RawFreq.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							m_RawIData.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							m_RawIReal.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							m_RawIImag.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							m_RawACAmplitude.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							// The aux channel is still a raw count in these records and is
							// converted by ADCtoA.
							m_RawAuxData.Add(ADCtoA(WinUsbInterface.ByteSwap.swap(reader.ReadInt32())));
							VersaStatCommonDefinitions.ACTIONID enCurrentAction = VersaStatCommonDefinitions.ACTIONID.INVALID;
							// The 4-byte id is always read, so the stream stays aligned.
							// Enum.Parse accepts any numeric string that fits the enum's
							// underlying type, defined or not, so INVALID is kept only when it
							// throws.
							try { enCurrentAction = (VersaStatCommonDefinitions.ACTIONID)Enum.Parse(typeof(VersaStatCommonDefinitions.ACTIONID), WinUsbInterface.ByteSwap.swap(reader.ReadUInt32()).ToString()); }
							catch (Exception) { }
							m_RawActionId.Add(Convert.ToUInt32(enCurrentAction));
							// Time arrives in microseconds and is stored in seconds, e.g. 2500000
							// becomes 2.5.
							m_RawETData.Add((double)ulMicroSeconds / 1000000);
							// The low four status bits are the current-range index that ADCToI
							// decodes, e.g. status 0x23 stores range 3.
							m_RawIRange.Add(Convert.ToInt16(uiStatus & 15));
							m_RawStatus.Add(uiStatus);
							// These records carry no control potential or charge, so both are
							// stored as 0. The integrator is reset with its time origin at this
							// record.
							m_RawEControlData.Add(0);
							m_RawCharge.Add(0);
							m_dPreviousQ = 0;
							m_dPreviousI = 0;
							m_dPreviousT = (double)ulMicroSeconds / 1000000;
							m_RawCycleNumber.Add(0);
						}
						else
						{
							// Other modes use a 48-byte record of raw counts. Status2 is kept
							// because it supplies the gain bits when the second potential channel
							// is converted.
							ushort usStatus2 = WinUsbInterface.ByteSwap.swap(reader.ReadUInt16());
							ulong lMicroSeconds = WinUsbInterface.ByteSwap.swap(reader.ReadUInt64());
							m_RawPoint.Add(WinUsbInterface.ByteSwap.swap(reader.ReadUInt32()));
							uint uiSegment = WinUsbInterface.ByteSwap.swap(reader.ReadUInt32());
							uint uiStatus = WinUsbInterface.ByteSwap.swap(reader.ReadUInt32());

							// The polarity multiplier is applied to both potential counts before
							// conversion, so the sign change happens in counts; the current count
							// is left as read.
							int lADCPotential1 = WinUsbInterface.ByteSwap.swap(reader.ReadInt32()) * m_Device.Limits.VoltagePolarityMultiplier;
							int lADCPotential2 = WinUsbInterface.ByteSwap.swap(reader.ReadInt32()) * m_Device.Limits.VoltagePolarityMultiplier;
							int lADCCurrent = WinUsbInterface.ByteSwap.swap(reader.ReadInt32());

							m_RawEControlData.Add(WinUsbInterface.ByteSwap.swap(reader.ReadSingle()));
							m_RawAuxData.Add(ADCtoA(WinUsbInterface.ByteSwap.swap(reader.ReadInt32())));
							VersaStatCommonDefinitions.ACTIONID enCurrentAction = VersaStatCommonDefinitions.ACTIONID.INVALID;
							try { enCurrentAction = (VersaStatCommonDefinitions.ACTIONID)Enum.Parse(typeof(VersaStatCommonDefinitions.ACTIONID), WinUsbInterface.ByteSwap.swap(reader.ReadUInt32()).ToString()); }
							catch (Exception) { }
							m_RawActionId.Add(Convert.ToUInt32(enCurrentAction));

							double dLocalTime = (double)lMicroSeconds / 1000000;

							// Current is converted once and used both for the stored value and for
							// the charge step below.
							double dAmps = ADCToI(lADCCurrent, uiStatus);
							m_RawETData.Add(dLocalTime);
							m_RawSegment.Add(uiSegment);
							m_RawStatus.Add(uiStatus);
							m_RawStatus2.Add(usStatus2);
							// Channel 1 is scaled with the main status word and channel 2 with
							// status2, so each channel uses its own gain bits.
							m_RawEData.Add(ADCToE(1, lADCPotential1, uiStatus));
							m_RawE2Data.Add(ADCToE(2, lADCPotential2, usStatus2));
							m_RawIData.Add((float)dAmps);
							m_RawIRange.Add(Convert.ToInt16(uiStatus & 15));

							//find change in segment to track scans in cycle tracking data
							if ((int)uiSegment != m_iLastSegmentForQ)
							{
								// A new segment number marks a scan boundary. Its action is added
								// to m_CycleActions before the tracking state is read and
								// processed, and the segment is remembered for the next
								// comparison.
								m_CycleActions.Add(enCurrentAction);
								VersaStatCommonDefinitions.CYCLETRACKINGSTATE CycleState = RetrieveCycleTrackingState();
								ProcessCycleTrackingData(CycleState);
								m_iLastSegmentForQ = (int)uiSegment;

								// At a segment boundary, status bit 20 set carries the charge
								// across. Bit 20 clear restarts it from zero with a rectangle of
								// the full current, e.g. 0.1 s at 2 mA gives 0.0002 C.
								if ((uiStatus & (uint)StatusBits.STATUS_BIT20) == (uint)StatusBits.STATUS_BIT20)
								{
									m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI) / 2);
								}
								else
								{
									m_dPreviousQ = 0;
									m_dPreviousI = 0;
									m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI));
								}
							}
							else
							{
								// Within a segment, charge grows by the trapezoid rule, e.g. 1 mA
								// at 2.0 s then 3 mA at 2.5 s adds 0.5 × 4 mA / 2 = 1 mC.
								m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI) / 2);
							}

							// Previous time and current are updated only after the charge step,
							// because that step reads the old values.
							m_dPreviousT = dLocalTime;
							m_dPreviousI = dAmps;

							m_RawCharge.Add(m_dPreviousQ);

							// DC records have no AC fields, so zeros are appended to keep every
							// list aligned to the same point index.
							m_RawFreq.Add(Convert.ToSingle(0)); 
							m_RawEReal.Add(Convert.ToSingle(0)); 
							m_RawEImag.Add(Convert.ToSingle(0)); 
							m_RawIReal.Add(Convert.ToSingle(0)); 
							m_RawIImag.Add(Convert.ToSingle(0)); 
							m_RawZReal.Add(Convert.ToSingle(0)); 
							m_RawZImag.Add(Convert.ToSingle(0)); 
							m_RawE2Real.Add(Convert.ToSingle(0)); 
							m_RawE2Imag.Add(Convert.ToSingle(0)); 
							m_RawZ2Real.Add(Convert.ToSingle(0)); 
							m_RawZ2Imag.Add(Convert.ToSingle(0)); 
							m_RawACAmplitude.Add(Convert.ToSingle(0));
							m_RawCycleNumber.Add(0);
						}
					}
					// Runs once per block after all records are appended, and is skipped when the
					// block throws.
					CalculateTotalPoints2();

				}
				catch(System.Exception exc) 
				{
					System.Diagnostics.Trace.WriteLine("ProcessNewData - " + exc.Message);
				}
			}
		}

		/// <summary>
		/// Inverse of ADCtoA: negates the value, divides by the step and rounds. Negatives are
		/// encoded as the ones' complement of their magnitude. With divider 65535, an input of 5
		/// becomes -5, gives -16383.25 before truncation, and yields ~16383 = -16384. ADCtoA maps
		/// -16384 back to about 5.0001.
		/// </summary>
		private int AtoADC(double dAuxValue)
		{
			dAuxValue = -dAuxValue;

			//Result to return
			int iResult = 0;

			// Constant depending on ADC version use to convert from ADC in internal data
			// to real value(mV, uA ...)

			double dDividerADCBits = 65535;
			// Device flags choose the full-scale count: 262143 for this group, 1048575 for PMC200,
			// and 65535 otherwise. Every converter here repeats this choice.
			if (m_Device.PMC2000 || m_Device.BRILAVEL3000 || m_Device.PMC2000A || m_Device.P3KADXCH2 || m_Device.BRILAVEL3000A)
			{
				dDividerADCBits = 262143;
			}
			else if (m_Device.PMC200) // on PMC200 the internal A/D Converter has 20 Bits and it uses only 19 Bits for conversion
			{
				dDividerADCBits = 1048575;
			}
			// Each count is worth 20 / divider, about 0.000305 with 65535.
			double dConstADC = 20 / dDividerADCBits;

			// Subtracting one step before rounding and then applying ~ gives -n-1, which the
			// decoders undo by adding 1 back after ~.
			if (dAuxValue < 0)
			{
				iResult = -(int)(dAuxValue / dConstADC - dConstADC + 0.5);
				iResult = ~iResult;
			}
			else
			{
				iResult = (int)(dAuxValue / dConstADC + 0.5);
			}
			return iResult;
		}

		/// <summary>
		/// Maps a potential to counts. It negates the value, divides out the gain selected by
		/// status bits 4–5, then divides by the device step and rounds, encoding negatives the same
		/// way as AtoADC. It has no multiplier, offset or calibration step.
		/// </summary>
		private int EToADC(double Potential, uint Status)
		{
			Potential = -Potential;

			// Bits 4–5 (mask 48) give the gain code, and code 0 leaves the value unscaled. For
			// example, status 0x20 gives code 2, so 0.05 becomes 0.5.
			uint uiOutputCode = (Status & 48) >> 4;

			// Change of Scale considering the selection in Status
			switch (uiOutputCode)
			{
				case 3 : //100X
					Potential /= 0.02;
					break;
				case 2 : //10X
					Potential /= 0.1;
					break;
				case 1 : // 5X
					Potential /= 0.2;
					break;
			}

			//Result to return
			int nResult = 0;

			// Constant depending on ADC version use to convert from ADC in internal data
			// to real value(mV, uA ...)

			double dDividerADCBits = 65535;
			if (m_Device.PMC2000 || m_Device.BRILAVEL3000 || m_Device.PMC2000A || m_Device.P3KADXCH2 || m_Device.BRILAVEL3000A)
			{
				dDividerADCBits = 262143;
			}
			else if (m_Device.PMC200) // on PMC200 the internal A/D Converter has 20 Bits and it uses only 19 Bits for conversion
			{
				dDividerADCBits = 1048575;
			}
			// The step includes a 1.005 factor. For the listed device groups it is widened to 60
			// or 20.05 over the divider, the same constants ADCToE uses for those devices.
			double dConstADC = 20 / dDividerADCBits * 1.005;

			if (m_Device.PMC2000 || m_Device.BRILAVEL3000 || m_Device.PMC2000A || m_Device.P3KADXCH2 || m_Device.BRILAVEL3000A)
			{
				dConstADC = 60 / dDividerADCBits * 1.005;  //even approx. at range 100X
			}
			else if (m_Device.BRILAVEL4000Plus || m_Device.BRILAVEL4000A)
			{
				dConstADC = 20.05 / dDividerADCBits * 1.005;  //even approx. at range 100X
			}

			if (Potential < 0)
			{
				nResult = -(int)(Potential / dConstADC - dConstADC + 0.5);
				nResult = ~nResult;
			}
			else
			{
				nResult = (int)(Potential / dConstADC + 0.5);
			}

			return nResult;
		}

		private int IToADC(double Current, uint Status)
		{
			// Ajust Sign according to default polarity
			Current = -Current;

			// On the BRILAVEL4000 family the sign flip applies only for range index 4 and above.
			// The two negations cancel below 4. This matches the ending of ADCToI.
			uint uiIndex = Status & (uint)StatusBits.STATUS_BIT0_3; //hex 0000F
			if (m_Device.BRILAVEL4000Family)
			{
				Current = -Current;

				if (uiIndex < 4)
				{
					Current = -Current;
				}
			}

			// Bits 6–7 (mask 0xC0) give the gain code, e.g. status 0x80 gives code 2 and divides
			// by 0.1.
			uint uiOutputCode = (Status & (uint)StatusBits.STATUS_BIT6_7) >> 6;  //hex C0
			// Change of Scale considering the selection in Status
			switch (uiOutputCode)
			{
				case 1: // 5X
					Current /= 0.2;
					break;
				case 2: //10X
					Current /= 0.1;
					break;
				case 3: //100X
					Current /= 0.02;
					break;
			}

			// Full scale for the low-four-bit index, mirroring ADCToI's table without the
			// low-current-interface corrections. For example, at index 3 the scale is 0.02, so
			// 0.01 becomes 0.5 before counting.
			double dRange = 0;
			switch (uiIndex)
			{
				case 0:  // Auto or manual
					dRange = 20;
					break;
				case 1:
					dRange = 2;
					break;
				case 2:
					dRange = 0.2;
					break;
				case 3:
					dRange = 0.02;
					break;
				case 4:
					dRange = cdCurrentRange_2mA;
					break;
				case 5:
					dRange = 0.0002;
					break;
				case 6:
					dRange = 2e-05;
					break;
				case 7:
					dRange = 2e-06;
					break;
				case 8:
					dRange = 2e-07;
					break;
				case 9:
					dRange = 2e-08;
					break;
				case 10:
					dRange = 2e-09;
					break;
				case 11:
					dRange = 2e-10;
					break;
				case 12: //20pA
					dRange = 2e-11;
					break;
				case 13: //2pA
					if (m_Device.BRILAVEL4000Family)
					{
						dRange = 4e-12;
					}
					else
					{
						dRange = 2e-12;
					}
					break;
				case 14:  
					dRange = 4e-13;
					break;
			}
			Current /= dRange;


			//Result to return
			int nResult = 0;

			// Constant depending on ADC version use to convert from ADC in internal data
			// to real value(mV, uA ...)

			double dDividerADCBits = 65535;
			if (m_Device.PMC2000 || m_Device.BRILAVEL3000 || m_Device.PMC2000A || m_Device.P3KADXCH2 || m_Device.BRILAVEL3000A)
			{
				dDividerADCBits = 262143;
			}
			else if (m_Device.PMC200) // on PMC200 the internal A/D Converter has 20 Bits and it uses only 19 Bits for conversion
			{
				dDividerADCBits = 1048575;
			}
			// Current steps are 20, 25 or 25.0625 over the divider times 1.005; ADCToI uses the
			// same 25 and 25.0625 forms for the BRILAVEL4000 variants.
			double dConstADC = 20 / dDividerADCBits * 1.005;

			if (m_Device.BRILAVEL4000)
			{
				dConstADC = 25 / dDividerADCBits * 1.005;  // 2.5V -> 2^16
			}
			else if ((m_Device.BRILAVEL4000Plus) || (m_Device.BRILAVEL4000A))
			{
				dConstADC = 25.0625 / dDividerADCBits * 1.005;  // 2.5V -> 2^16
			}

			if (Current < 0)
			{
				nResult = -(int)(Current / dConstADC - dConstADC + 0.5);
				nResult = ~nResult;
			}
			else
			{
				nResult = (int)(Current / dConstADC + 0.5);
			}

			return nResult;
		}
		/// <summary>
		/// Converts a signed potential count to volts in this order: step,
		/// MeasuredVoltageMultiplier, gain from status bits 4–5, a per-channel offset, optional DC
		/// gain calibration, and a final negation. Channel 2 uses m_dE2ADCOffsets and
		/// DCGainCalibrationE2; any other channel number uses the channel-1 set.
		/// </summary>
		private float ADCToE(uint ChannelNumber, int lADCValue, uint uiStatus)
		{
			double dResult = 0;

			uint uiOutputCode = (uiStatus & (uint)StatusBits.STATUS_BIT4_5) >> 4;  //hex 30


			// Constant depending on ADC version use to convert from ADC in internal data
			// to real value(mV, uA ...)

			double dDividerADCBits = 65535;
			if (m_Device.PMC2000 || m_Device.BRILAVEL3000 || m_Device.PMC2000A || m_Device.P3KADXCH2 || m_Device.BRILAVEL3000A)
			{
				dDividerADCBits = 262143;
			}
			else if (m_Device.PMC200)
			{
				dDividerADCBits = 1048575;
			}
			// Default step is 20 / divider × 1.005, so 100 counts on a 65535 divider give about
			// 0.0307 before later scaling.
			double dConstADC = 20 / dDividerADCBits * 1.005;
			if (m_Device.PMC2000 || m_Device.BRILAVEL3000 || m_Device.PMC2000A || m_Device.P3KADXCH2 || m_Device.BRILAVEL3000A)
			{
				dConstADC = 60 / dDividerADCBits * 1.005;  //even approx. at range 100X
			}
			else if ((m_Device.BRILAVEL4000Plus) || (m_Device.BRILAVEL4000A))
			{
				dConstADC = 20.05 / dDividerADCBits * 1.005;  //even approx. at range 100X
			}
			else if (m_Device.PMC200)
			{
				// PMC200 uses 20.48 / divider with no 1.005 factor.
				dConstADC = 20.48 / dDividerADCBits;
			}

			// Negative counts are stored as ones' complement, so ~n + 1 recovers the magnitude; -1
			// decodes to one negative step, not zero.
			if (lADCValue < 0)
			{
				lADCValue = ~lADCValue;
				dResult = -((lADCValue + 1) * dConstADC);
			}
			else
			{
				dResult = lADCValue * dConstADC;
			}

			dResult *= m_Device.Limits.MeasuredVoltageMultiplier;


			switch (uiOutputCode)
			{
				case 3: //100X
					dResult *= 0.02;
					break;
				case 2: //10X
					dResult *= 0.1;
					break;
				case 1: // 5X
					dResult *= 0.2;
					break;
			}

			// Offsets are indexed by gain code 0–3. On the differential branches (status bit 15,
			// mask 32768) the index moves up by 4, so those tables need at least 8 entries.
			double[] dADCOffsets = m_dEADCOffsets;
			if (ChannelNumber == 2)
			{
				dADCOffsets = m_dE2ADCOffsets;
			}

			if (m_Device.BRILAVEL4000Family)
			{
				if ((uiStatus & 32768) != 0)
				{
					dResult /= 4; //for PS4000 with diff input it is twice more, i.e 16x bit width
					dResult += dADCOffsets[uiOutputCode + 4];
				}
				else
				{
					dResult += dADCOffsets[uiOutputCode];
				}
			}
			else if (m_Device.BRILAVEL3000A || m_Device.PMC2000A || m_Device.P3KADXCH2)
			{
				if ((uiStatus & 32768) != 0)
				{
					dResult /= 5; //for PS3000 with diff input it is four times more, i.e 18x bit width
					dResult += dADCOffsets[uiOutputCode + 4];
				}
				else
				{
					dResult += dADCOffsets[uiOutputCode];
				}
			}
			else if (m_Device.PMC200)
			{
				// PMC200 uses only entries 0 and 1: an additive offset followed by a multiplier.
				dResult += dADCOffsets[0];
				dResult *= dADCOffsets[1];
			}
			else
			{
				dResult += dADCOffsets[uiOutputCode];
			}

			// Calibration is applied only when DCGainCalibrationE1 is set. It uses the channel's
			// own calibration object and passes status bit 17 as its flag.
			if (DCGainCalibrationE1 != null)
			{
				DCGainCalibrationTechniqueType2 calibration = DCGainCalibrationE1;
				if (ChannelNumber == 2)
				{
					calibration = DCGainCalibrationE2;
				}
				dResult = calibration.GetAdjustedVoltage(dResult, ((uiStatus & (uint)StatusBits.STATUS_BIT17) == 0) ? false : true);
			}
			// The sign is inverted last, so offsets and calibration work on the value before
			// negation.
			return (float)(-dResult);
		}

		/// <summary>
		/// Converts a signed current count to amps. The count is multiplied by the device step, an
		/// offset from m_dIADCOffsets is added, and the sum is multiplied by the full-scale range,
		/// MeasuredCurrentMultiplier and the gain. An optional low-current correction and the sign
		/// handling follow. If anything throws, the negated result computed so far is returned.
		/// </summary>
		private float ADCToI(int lADCValue, uint uiStatus)
		{
			double dResult = 0;
			double dRange = 0;
			uint uiIndex = uiStatus & (uint)StatusBits.STATUS_BIT0_3; // hex 000F

			double dDividerADCBits = 65535;
			if (m_Device.PMC2000 || m_Device.BRILAVEL3000 || m_Device.PMC2000A || m_Device.P3KADXCH2 || m_Device.BRILAVEL3000A)
			{
				dDividerADCBits = 262143;
			}
			else if (m_Device.PMC200)
			{
				dDividerADCBits = 1048575;
			}
			// Default step is 20 / divider times 1.024 on PMC200 or 1.005 elsewhere. The
			// BRILAVEL4000 variants use 25 or 25.0625 over the divider times 1.005 instead.
			double dConstADC = 20 / dDividerADCBits;
			if (m_Device.BRILAVEL4000)
			{
				dConstADC = 25 / dDividerADCBits * 1.005;  // 2.5V -> 2^16
			}
			else if ((m_Device.BRILAVEL4000Plus) || (m_Device.BRILAVEL4000A))
			{
				dConstADC = 25.0625 / dDividerADCBits * 1.005;  // 2.5V -> 2^16
			}
			else if (m_Device.PMC200)
			{
				dConstADC *= 1.024;
			}
			else
			{
				dConstADC *= 1.005;
			}
			try
			{

				// The index gives the full scale in amps, e.g. index 3 is 0.02, so 0.5 after the
				// offset becomes 0.01 A before gain. With the low-current interface, indexes 11–14
				// are multiplied by their correction factors.
				switch (uiIndex)
				{
					case 0:  // Auto or manual
						dRange = 20;
						break;
					case 1:
						dRange = 2;
						break;
					case 2:
						dRange = 0.2;
						break;
					case 3:
						dRange = 0.02;
						break;
					case 4:
						dRange = cdCurrentRange_2mA;
						break;
					case 5:
						dRange = 0.0002;
						break;
					case 6:
						dRange = 2e-05;
						break;
					case 7:
						dRange = 2e-06;
						break;
					case 8:
						dRange = 2e-07;
						break;
					case 9:
						dRange = 2e-08;
						break;
					case 10:
						dRange = 2e-09;
						break;
					case 11:
						if (m_Device.LowCurrentInterfacePresent)
						{
							dRange = 2e-10 * dLCI2nACorrection;
						}
						else
						{
							dRange = 2e-10;
						}
						break;
					case 12: // 20pA
						if (m_Device.LowCurrentInterfacePresent)
						{
							dRange = 2e-11 * dLCI200pACorrection;
						}
						else
						{
							dRange = 2e-11;
						}
						break;
					case 13: //2pA
						if (m_Device.BRILAVEL4000Family)
						{
							if (m_Device.LowCurrentInterfacePresent)
							{
								dRange = 2e-12 * dLCI20pACorrection;
							}
							else
							{
								dRange = 4e-12;
							}
						}
						else
						{
							if (m_Device.LowCurrentInterfacePresent)
							{
								dRange = 2e-12 * dLCI20pACorrection;
							}
							else
							{
								dRange = 2e-12;
							}
						}
						break;
					case 14:  
						if (m_Device.LowCurrentInterfacePresent)
						{
							dRange = 4e-13 * dLCI4pACorrection;
						}
						else
						{
							dRange = 4e-13;
						}
						break;
				}
				uint Idx;

				// The gain code selects the offset column and also the gain multiply below.
				Idx = (uiStatus & (uint)StatusBits.STATUS_BIT6_7) >> 6;  //hex C0

				if (lADCValue < 0)
				{
					lADCValue = ~lADCValue;
					dResult = -((lADCValue + 1) * dConstADC);
				}
				else
				{
					dResult = lADCValue * dConstADC;
				}

				double dConst = 0;
				// The offset table row depends on the hardware: range-3 with the low-current
				// interface, range-1 on the BRILAVEL4000 family, range-2 otherwise. Range indices
				// below that base give a negative row index. The exception is caught below, and
				// the method returns whatever was computed before it.
				if (m_Device.LowCurrentInterfacePresent)
				{
					dConst = m_dIADCOffsets[uiIndex - 3, Idx];
				}
				else if (m_Device.BRILAVEL4000Family)
				{
					dConst = m_dIADCOffsets[uiIndex - 1, Idx];
				}
				else if (m_Device.PMC200)
				{
					// PMC200 divides column 0 by the range. After the later multiply by dRange,
					// that column-0 value therefore adds the same amount at every range, scaled by
					// the column-1 multiplier.
					dConst = m_dIADCOffsets[uiIndex, 0] / dRange;
				}
				else
				{
					dConst = m_dIADCOffsets[uiIndex - 2, Idx];
				}
				dResult += dConst;
				if (m_Device.PMC200)
				{
					dResult *= m_dIADCOffsets[uiIndex, 1];
				}
				dResult *= dRange;
				dResult *= m_Device.Limits.MeasuredCurrentMultiplier;

				switch (Idx)
				{
					case 1: // 5X
						dResult *= 0.2;
						break;
					case 2: //10X
						dResult *= 0.1;
						break;
					case 3: //100X
						dResult *= 0.02;
						break;
				}
				// With the low-current interface, status bits 14 and 12 both set divide the result
				// by dLCIGSTATAppliedCorrection.
				if (m_Device.LowCurrentInterfacePresent && ((uiStatus & (uint)StatusBits.STATUS_BIT14) != 0) && ((uiStatus & (uint)StatusBits.STATUS_BIT12) != 0))  //LCI Gain Stat
				{
					dResult /= dLCIGSTATAppliedCorrection;
				}

				// Together with the final negation, index 2 returns -x while index 5 returns x on
				// this family.
				if (m_Device.BRILAVEL4000Family)
				{
				    if (uiIndex < 4)
				    {
				        dResult = -dResult;
				    }
				    dResult = -dResult;
				}

			}
			catch (Exception E)
			{
				System.Diagnostics.Trace.WriteLine(E.Message);
			}
			return (float)(-dResult);
		}

		/// <summary>
		/// Converts an aux count at 20 / divider per count, with no 1.005 factor. It decodes
		/// negatives as ones' complement and negates the result; AtoADC is its inverse.
		/// </summary>
		private float ADCtoA(int lADCValue)
		{
			//Value to return
			float fVal = 0;  //mV

			// Constant depending on ADC version use to convert from ADC in internal data
			// to real value(mV, uA ...)
			float fDividerADCBits = 65535; 
			if (m_Device.PMC2000 || m_Device.BRILAVEL3000 || m_Device.PMC2000A || m_Device.P3KADXCH2 || m_Device.BRILAVEL3000A)
			{
				fDividerADCBits = 262143;
			}
			else if (m_Device.PMC200){ // on PMC200 the internal A/D Converter has 20 Bits and it uses only 19 Bits for conversion
				fDividerADCBits = 1048575;
			}

			float fConstADC = 20 / fDividerADCBits;

			if (lADCValue < 0)
			{
				lADCValue = ~lADCValue;
				fVal = -((lADCValue + 1) * fConstADC);
			}
			else
			{
				fVal = lADCValue * fConstADC;
			}

			return -fVal;
		}
		/*
		* this function loads data into the arrays, one point at a time...no param. info is used / saved...
		*/
		public override void ProcessNewData(ArrayList alData)
		{
			// Appends already-converted CoreVersaSTATData points while holding thisDataLock, so
			// other holders of the lock never see a batch half-added. A null list does nothing,
			// and any other element type throws InvalidCastException.
			if (alData != null)
			{
				IEnumerator myEnumerator = alData.GetEnumerator();

				lock (thisDataLock)
				{
					while (myEnumerator.MoveNext())
					{
						m_RawSegment.Add(((CoreVersaSTATData)myEnumerator.Current).m_uiSegment);
						m_RawPoint.Add(((CoreVersaSTATData)myEnumerator.Current).m_uiPoint);
						m_RawEData.Add(((CoreVersaSTATData)myEnumerator.Current).m_fEValue);
						m_RawIData.Add(((CoreVersaSTATData)myEnumerator.Current).m_fIValue);
						m_RawAuxData.Add(((CoreVersaSTATData)myEnumerator.Current).m_fAuxValue);
						m_RawETData.Add(((CoreVersaSTATData)myEnumerator.Current).m_dETValue);
						m_RawIRange.Add(((CoreVersaSTATData)myEnumerator.Current).m_sRange);
						m_RawEControlData.Add(((CoreVersaSTATData)myEnumerator.Current).m_fEControl);
						m_RawStatus.Add(((CoreVersaSTATData)myEnumerator.Current).m_uiStatus);
						// Charge is integrated from the supplied time and current exactly as in
						// the byte-array path, including segment boundaries and status bit 20.
						double dLocalTime = ((CoreVersaSTATData)myEnumerator.Current).m_dETValue;
						double dAmps = ((CoreVersaSTATData)myEnumerator.Current).m_fIValue;
						VersaStatCommonDefinitions.ACTIONID enCurrentAction = VersaStatCommonDefinitions.ACTIONID.INVALID;
						try { enCurrentAction = (VersaStatCommonDefinitions.ACTIONID)Enum.Parse(typeof(VersaStatCommonDefinitions.ACTIONID), ((CoreVersaSTATData)myEnumerator.Current).m_uiActionId.ToString()); }
						catch (Exception) { }
						m_RawActionId.Add(Convert.ToUInt32(enCurrentAction));
						if ((int)((CoreVersaSTATData)myEnumerator.Current).m_uiSegment != m_iLastSegmentForQ)
						{
							m_CycleActions.Add(enCurrentAction);
							VersaStatCommonDefinitions.CYCLETRACKINGSTATE CycleState = RetrieveCycleTrackingState();
							ProcessCycleTrackingData(CycleState);
							m_iLastSegmentForQ = (int)((CoreVersaSTATData)myEnumerator.Current).m_uiSegment;

							if ((((CoreVersaSTATData)myEnumerator.Current).m_uiStatus & (uint)StatusBits.STATUS_BIT20) == (uint)StatusBits.STATUS_BIT20)
							{
								m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI) / 2);
							}
							else
							{
								m_dPreviousQ = 0;
								m_dPreviousI = 0;
								m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI));
							}
						}
						else
						{
							m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI) / 2);
						}

						m_dPreviousT = dLocalTime;
						m_dPreviousI = dAmps;

						m_RawCharge.Add(m_dPreviousQ);

						m_RawFreq.Add(((CoreVersaSTATData)myEnumerator.Current).m_fFrequency);
						m_RawEReal.Add(((CoreVersaSTATData)myEnumerator.Current).m_fEreal);
						m_RawEImag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fEimag);
						m_RawIReal.Add(((CoreVersaSTATData)myEnumerator.Current).m_fIreal);
						m_RawIImag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fIimag);
						m_RawZReal.Add(((CoreVersaSTATData)myEnumerator.Current).m_fZreal);
						m_RawZImag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fZimag);
						m_RawStatus2.Add(((CoreVersaSTATData)myEnumerator.Current).m_usStatus2);
						m_RawE2Data.Add(((CoreVersaSTATData)myEnumerator.Current).m_fE2Value);
						m_RawE2Real.Add(((CoreVersaSTATData)myEnumerator.Current).m_fE2real);
						m_RawE2Imag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fE2imag);
						m_RawZ2Real.Add(((CoreVersaSTATData)myEnumerator.Current).m_fZ2real);
						m_RawZ2Imag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fZ2imag);
						m_RawACAmplitude.Add(((CoreVersaSTATData)myEnumerator.Current).m_fACAmplitude);
						m_RawCycleNumber.Add(0);
					}
					// ProcessLastPoint and CalculateTotalPoints2 run once after the whole batch,
					// still inside the lock.
					ProcessLastPoint();

					CalculateTotalPoints2();
				}
			}
		}

		//handle overlay data
		public void LoadOverlayFromBinaryData(PARFile2 PARFile, int iIndex, System.Drawing.Color crColor, Steema.TeeChart.Styles.PointerStyles ptrStyle)
		{
			// Loads the file into this object first, then registers it as overlay iIndex, with the
			// given colour and marker style, on every graph of the experiment.
			LoadFromBinaryFile(PARFile);
			foreach (Graph graph in m_Device.Experiment.Graphs)
			{
				graph.AddOverlayData(iIndex, this, crColor, ptrStyle);
			}
		}
		//handle overlay data
		/*
		* this function loads data into the arrays, one point at a time...no param. info is used / saved...
		*/
		public void ProcessNewData(ArrayList alData, int iIndex, System.Drawing.Color crColor, Steema.TeeChart.Styles.PointerStyles ptrStyle)
		{
			// Same per-point handling as the locked overload, without taking thisDataLock. It ends
			// by adding this object as overlay iIndex on every graph.
			if(alData != null)
			{
				IEnumerator myEnumerator = alData.GetEnumerator();
				while (myEnumerator.MoveNext())
				{
					m_RawSegment.Add(((CoreVersaSTATData)myEnumerator.Current).m_uiSegment);
					m_RawPoint.Add(((CoreVersaSTATData)myEnumerator.Current).m_uiPoint);
					m_RawEData.Add(((CoreVersaSTATData)myEnumerator.Current).m_fEValue);
					m_RawIData.Add(((CoreVersaSTATData)myEnumerator.Current).m_fIValue);
					m_RawAuxData.Add(((CoreVersaSTATData)myEnumerator.Current).m_fAuxValue);
					m_RawETData.Add(((CoreVersaSTATData)myEnumerator.Current).m_dETValue);
					m_RawIRange.Add(((CoreVersaSTATData)myEnumerator.Current).m_sRange);
					m_RawEControlData.Add(((CoreVersaSTATData)myEnumerator.Current).m_fEControl);
					m_RawStatus.Add(((CoreVersaSTATData)myEnumerator.Current).m_uiStatus);
					double dLocalTime = ((CoreVersaSTATData)myEnumerator.Current).m_dETValue;
					double dAmps = ((CoreVersaSTATData)myEnumerator.Current).m_fIValue;
					VersaStatCommonDefinitions.ACTIONID enCurrentAction = VersaStatCommonDefinitions.ACTIONID.INVALID;
					try { enCurrentAction = (VersaStatCommonDefinitions.ACTIONID)Enum.Parse(typeof(VersaStatCommonDefinitions.ACTIONID), ((CoreVersaSTATData)myEnumerator.Current).m_uiActionId.ToString()); }
					catch (Exception) { }
					m_RawActionId.Add(Convert.ToUInt32(enCurrentAction));
					if ((int)((CoreVersaSTATData)myEnumerator.Current).m_uiSegment != m_iLastSegmentForQ)
					{
						m_CycleActions.Add(enCurrentAction);
						VersaStatCommonDefinitions.CYCLETRACKINGSTATE CycleState = RetrieveCycleTrackingState();
						ProcessCycleTrackingData(CycleState);
						m_iLastSegmentForQ = (int)((CoreVersaSTATData)myEnumerator.Current).m_uiSegment;

						if ((((CoreVersaSTATData)myEnumerator.Current).m_uiStatus & (uint)StatusBits.STATUS_BIT20) == (uint)StatusBits.STATUS_BIT20)
						{
							m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI) / 2);
						}
						else
						{
							m_dPreviousQ = 0;
							m_dPreviousI = 0;
							m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI));
						}
					}
					else
					{
						m_dPreviousQ += ((dLocalTime - m_dPreviousT) * (dAmps + m_dPreviousI) / 2);
					}

					m_dPreviousT = dLocalTime;
					m_dPreviousI = dAmps;

					m_RawCharge.Add(m_dPreviousQ);

					m_RawFreq.Add(((CoreVersaSTATData)myEnumerator.Current).m_fFrequency);
					m_RawEReal.Add(((CoreVersaSTATData)myEnumerator.Current).m_fEreal);
					m_RawEImag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fEimag);
					m_RawIReal.Add(((CoreVersaSTATData)myEnumerator.Current).m_fIreal);
					m_RawIImag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fIimag);
					m_RawZReal.Add(((CoreVersaSTATData)myEnumerator.Current).m_fZreal);
					m_RawZImag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fZimag);
					m_RawStatus2.Add(((CoreVersaSTATData)myEnumerator.Current).m_usStatus2);
					m_RawE2Data.Add(((CoreVersaSTATData)myEnumerator.Current).m_fE2Value);
					m_RawE2Real.Add(((CoreVersaSTATData)myEnumerator.Current).m_fE2real);
					m_RawE2Imag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fE2imag);
					m_RawZ2Real.Add(((CoreVersaSTATData)myEnumerator.Current).m_fZ2real);
					m_RawZ2Imag.Add(((CoreVersaSTATData)myEnumerator.Current).m_fZ2imag);
					m_RawACAmplitude.Add(((CoreVersaSTATData)myEnumerator.Current).m_fACAmplitude);
					m_RawCycleNumber.Add(0);
				}
				ProcessLastPoint();
				CalculateTotalPoints2();
				
				//handle overlay data
				foreach (Graph graph in m_Device.Experiment.Graphs)
				{
					graph.AddOverlayData(iIndex, this, crColor, ptrStyle);
				}
				//end handle overlay data
			}
		}

		public override void ProcessNewAdvAuxData(float fCh0, float fCh1, float fCh2, float fCh3, float fTime)
		{
			// Each call appends one value to each of the five advanced-aux lists, so those lists
			// stay aligned with each other.
			m_rawAdvAux0Data.Add(fCh0);
			m_rawAdvAux1Data.Add(fCh1);
			m_rawAdvAux2Data.Add(fCh2);
			m_rawAdvAux3Data.Add(fCh3);
			m_rawAdvAuxTimeData.Add(fTime);
		}

		public override int NumPointsTransferredToPc2()
		{
			// Every point path appends to m_RawEData exactly once per point, so its length is the
			// point count.
			return m_RawEData.Count;
		}

		public override int NumPointsReady
		{
			get 
			{ 
				int NPoints; 
				// Reads and writes of m_iNumPointsReady are serialized on m_NumPointsLock.
				lock(m_NumPointsLock)
				{
					NPoints = m_iNumPointsReady;
				}
				
				return NPoints; 
			}
			set
			{
				lock(m_NumPointsLock)
				{
					if( m_iNumPointsReady != value )
					{
						m_iNumPointsReady = value;
					}
				}
			}
		}
		
		public override uint SegmentsAvailable()
		{
			uint nSegmentsAvailable = 0;
			// Returns the segment number of the last point appended, not a count of distinct
			// segments, e.g. 3 if the last point is in segment 3; it returns 0 when no point has
			// arrived.
			if (m_RawSegment.Count > 0)
			{
				nSegmentsAvailable = m_RawSegment[m_RawSegment.Count - 1];
			}
			return nSegmentsAvailable;
		}

		public override void Save(string strFilePath)
		{
		}

		//we cant save because there can only be an area for the W39 data or the analog data to be written 
		//for the .par file
        public override string GetDataTypes()
        {
            return strDataTypes;
        }

        public override VersaStatCommonDefinitions.ACCalType GetCalType()
        {
            return m_eCalType;
        }

        public override void SetCalType(VersaStatCommonDefinitions.ACCalType eCalType)
        {
            // Stored as given; GetCalType returns the last value set.
            m_eCalType = eCalType;
        }
		
	}
}
