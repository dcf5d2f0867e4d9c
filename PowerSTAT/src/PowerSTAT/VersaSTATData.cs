/*
 * Keeps one experiment's raw per-point instrument readings in parallel synchronized collections,
 * with a bit-flag status word per point that controls what is displayed. Options are read from the
 * current user's registry when the object is built and again whenever the Options change event
 * fires. SetADCOffsets fills the E, E2 and current-range offset tables from one comma-separated
 * string, and the Configure methods build the DC gain and AC calibration objects.
 * CalculateTotalPoints2 sets the hidden flag from the segment filter and the decimation setting,
 * then rebuilds m_IndexAdjustment, which maps each display index to a raw index, and sets
 * NumPointsReady. The selection methods go through that mapping, so it must be rebuilt after the
 * filters change.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;
using PowerSTAT;
using Microsoft.Win32;
using System.Diagnostics;
using System.Collections.Generic;

namespace PowerSTAT
{
	/// <summary>
	/// Holds the real-time raw data measured by VersaStat.
	/// Provides methods for adjusting data
	/// provides methods for retrieving data
	/// writes raw data to file.
	/// </summary>
	public partial class VersaSTATData : Data
	{
		#region Fields
        private int m_iCycleBeginIndex = -1;
        private object thisDataLock = new Object();

		private const int ciBinaryFileFormatVersionNumber = 1;
		private const int ciBinaryDataFormatVersionNumber = 1;
		/// <summary>
		/// Bit masks tested against a point's m_RawStatus entry. The low masks describe measurement
		/// conditions. ciSelected and ciHidden are set and cleared by this class. ciExcluded and
		/// ciHardwareChange are only read here, to drop points from the visible list.
		/// </summary>
		private const int ciADCOutOfRange = 0x0100;
		private const int ciFrontEndOverload = 0x0200;
		private const int ciHardwareChange = 0x0400;
		private const int ciLCIPresent = 0x0800;
		private const int ciPStatGStatMode = 0x2000;
		private const int ciSegmentBufferOverlapped = 0x010000;
		private const int ciNaN = 0x080000;
		private const int ciSelected = 0x01000000;
		private const int ciHidden = 0x02000000;
        private const int ciExcluded = 0x04000000;

		/// <summary>
		/// Cached count of visible points, which NumPointsReady reports. CalculateTotalPoints2
		/// compares the old value with the new count to decide whether the graphs must be reset.
		/// </summary>
		private int m_iNumPointsReady;
		private bool m_bPositiveCurrentPolarity = true;
		private bool m_bLoadingFromBinaryFile;
		private bool m_bBinaryData;
		public bool IsNewDataFormatBinary
		{
			get {return m_bBinaryData;}
			set {m_bBinaryData = value;}
		}
        private bool m_bEnableCalibration = true;
        public bool EnableCalibration
        {
            get { return m_bEnableCalibration; }
            set { m_bEnableCalibration = value; }
        }
		private bool m_bEnableCalibrationLCI = true;
		private const int ciCurrentRange_2mA = 5;
		private const double cdCurrentRange_2mA = 2e-3;
		private bool m_bShowHardwareChangeData;
		private double m_dReferenceElectrodeVolts;
		private double m_dWorkingElectrodeArea = 1.0;
		private double m_dPreviousQ;
		private double m_dPreviousI;
		private double m_dPreviousT;
		private double m_dLastDeltaIFR;
		/// <summary>
		/// Segment filter: "None", "All", "All Segments", or a list such as "Segment: 1,3" whose
		/// first item carries a nine-character prefix that is stripped before parsing.
		/// </summary>
		private string m_strSegmentsToView = "All Segments";
		/// <summary>
		/// Decimation interval as text. It is parsed with Convert.ToInt32 only when DataReduction
		/// is 2; in mode 1 it is parsed but then overridden by the automatic value.
		/// </summary>
		private string m_strShowEvery = "100";
		/// <summary>
		/// 1 picks the decimation interval automatically from the point count, 2 uses
		/// m_strShowEvery, and any other value disables decimation.
		/// </summary>
		private int m_iDataReduction = 1;
		private int m_iCycleNumber;
		private int m_iILastSegment;
		private VersaStatCommonDefinitions.ACCalType m_eCalType = VersaStatCommonDefinitions.ACCalType.Invalid;
		private Device m_Device;
		private int m_iINumPointsInSegment;
		private int m_iIPointsInSegmentCount;
		private int m_iENumPointsInSegment;
		private int m_iEPointsInSegmentCount;
		private int m_iE2NumPointsInSegment;
		private int m_iE2PointsInSegmentCount;
		private double dLCI2nACorrection;
		private double dLCI200pACorrection;
		private double dLCI20pACorrection;
		private double dLCI4pACorrection;
		private double dLCIGSTATAppliedCorrection;
		private object m_IndexAdjLock = new object();
		private object m_NumPointsLock = new object();
		/// <summary>
		/// Raw indices of the points that passed every filter, in ascending order. Entry k is the
		/// raw index of display point k. It is cleared and refilled under m_IndexAdjLock.
		/// </summary>
		private SynchronizedCollection<int> m_IndexAdjustment = new SynchronizedCollection<int>();
		/// <summary>
		/// Per-point raw data in parallel collections. The code here reads m_RawStatus,
		/// m_RawSegment and m_RawFreq at the same index for the same point, so every collection
		/// must be appended in step.
		/// </summary>
		private SynchronizedCollection<uint> m_RawSegment = new SynchronizedCollection<uint>();
		private SynchronizedCollection<uint> m_RawPoint = new SynchronizedCollection<uint>();
		private SynchronizedCollection<float> m_RawEControlData = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawIData = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawAuxData = new SynchronizedCollection<float>();
		private SynchronizedCollection<double> m_RawETData = new SynchronizedCollection<double>();
		private SynchronizedCollection<short> m_RawIRange = new SynchronizedCollection<short>();
		private SynchronizedCollection<double> m_RawCharge = new SynchronizedCollection<double>();
		private SynchronizedCollection<float> m_RawFreq = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawIReal = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawIImag = new SynchronizedCollection<float>();
		private SynchronizedCollection<uint> m_RawStatus = new SynchronizedCollection<uint>();
		private SynchronizedCollection<float> m_RawEData = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawEReal = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawEImag = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawZReal = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawZImag = new SynchronizedCollection<float>();
		private SynchronizedCollection<ushort> m_RawStatus2 = new SynchronizedCollection<ushort>();
		private SynchronizedCollection<float> m_RawE2Data = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawE2Real = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawE2Imag = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawZ2Real = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawZ2Imag = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_RawACAmplitude = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_rawAdvAux0Data = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_rawAdvAux1Data = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_rawAdvAux2Data = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_rawAdvAux3Data = new SynchronizedCollection<float>();
		private SynchronizedCollection<float> m_rawAdvAuxTimeData = new SynchronizedCollection<float>();
		private SynchronizedCollection<uint> m_RawActionId = new SynchronizedCollection<uint>();
		private ArrayList m_RawChargePerCycle = new ArrayList();
		private SynchronizedCollection<int> m_RawCycleNumber = new SynchronizedCollection<int>();
		private SynchronizedCollection<VersaStatCommonDefinitions.ACTIONID> m_CycleActions = new SynchronizedCollection<VersaStatCommonDefinitions.ACTIONID>();
		private int m_iLastSegmentForQ = -1;
		/// <summary>
		/// Potential ADC offsets for eight ranges. Slots 0-3 come from the first four fields of the
		/// offset string, and slots 4-7 are filled only for some device families.
		/// </summary>
		private double[] m_dEADCOffsets = new double[8];
		private double[] m_dE2ADCOffsets = new double[8];
		/// <summary>
		/// Current ADC offsets with one row per current range and four columns. How many rows and
		/// columns are filled depends on the device family and whether a low-current interface is
		/// present.
		/// </summary>
		private double[,] m_dIADCOffsets = new double[12, 4];
		// If data types are added, please also update the online html reference guide help file (../html/vstat_doc.chm)
        private string strDataTypes = "Potential (V)," +
            "Current (A)," +
            "Elapsed Time (s)," +
            "I Range (A)," +
            "Charge (C)," +
            "Sync ADC Input (V)," +
            "Forward I (A)," + 
            "Reverse I (A)," +
            "Delta I (F-R) (A)," + 
            "Delta I (R-F) (A)," +
            "Applied Potential (V)," + 
            "Corrosion Rate (mpy)," + 
            "Frequency (Hz)," +
            "SQRT of Frequency (Hz)," +
            "1/SQRT of Frequency (Hz)," +
            "|Z| (ohms)," +
            "Zre (ohms)," +
            "Zim (ohms)," +
            "Phase of Z (deg)," +
            "|Y| (S)," +
            "Yre (S)," +
            "Yim (S)," +
            "Phase of Y (deg)," +
            "|C| (F)," +
            "Cre (F)," +
            "Cim (F)," +
            "1/C (F)," + 
            "1/C² (F)," +
            "L (H)," + 
            "|Vac| (V)," + 
            "Vacre (V)," +
            "Vacim (V)," + 
            "Phase of Vac (deg)," +
            "|Iac| (A)," +
            "Iacre (A)," + 
            "Iacim (A)," +
            "Phase of Iac (deg)," + 
            "AAI Chn 0 (V)," + 
            "AAI Chn 1 (V)," + 
            "AAI Chn 2 (V)," + 
            "AAI Chn 3 (V)," + 
            "Segment," +
            "Point," +
            "E Gain," +
            "I Gain," + 
            "I RMS (A)," + 
            "E RMS (V)," +
            "Capacity (Ah)," +
            "|Capacity| (Ah)," + 
            "Resistance (ohms)," + 
            "|Current| (A)," + 
            "Power (W)," + 
            "Energy (Wh)," + 
            "CE-RE Potential (V)," + 
            "|Capacity| (mAh),"+
            "Cycle Number," + 
            "Coulombic Efficiency," +
            "dQ/dV (Ah/V)," +
            "dV/dQ (V/Ah)," + 
            "ActionId," +
            "E2 Potential (V)," +
            "E2 RMS (V)," +
            "E2 Energy (Wh)," +
            "E2 Power (W)," + 
            "E2 Resistance (ohms)," +
            "E2 Gain," +
            "E2 |Z| (ohms)," +
            "E2 Zre (ohms)," +
            "E2 Zim (ohms)," +
            "E2 Phase of Z (deg)," +
            "E2 |Y| (S)," +
            "E2 Yre (S)," +
            "E2 Yim (S)," +
            "E2 Phase of Y (deg)," +
            "E2 |C| (F)," +
            "E2 Cre (F)," +
            "E2 Cim (F)," +
            "E2 1/C (F)," +
            "E2 1/C² (F)," +
            "E2 L (H)," +
            "E2 |Vac| (V)," +
            "E2 Vacre (V)," +
            "E2 Vacim (V)," +
            "E2 Phase of Vac (deg)";
		#endregion
		#region Constructors
		/// <summary>
		/// Reads the polarity, calibration, hardware-change and binary-format options from the
		/// registry. CreateSubKey opens the key or creates it, and GetValue returns the given
		/// default when a value is absent. It then subscribes to two static events, which hold a
		/// reference to this object until Dispose removes the handlers.
		/// </summary>
		public VersaSTATData(Device d)
		{
			// options - determines post processing calculations
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			m_bPositiveCurrentPolarity = Convert.ToBoolean(rk.GetValue("PositiveCurrentPolarity", false));
			m_bEnableCalibration = Convert.ToBoolean(rk.GetValue("EnableCalibration", true));
			m_bShowHardwareChangeData = Convert.ToBoolean(rk.GetValue("ShowHardwareChange", false));
			m_bBinaryData = Convert.ToBoolean(rk.GetValue("BinaryData", true));
			rk.Close();

			m_Device = d;
			// Unlike the other options, the LCI calibration flag is taken from Options rather than
			// from the registry.
			m_bEnableCalibrationLCI = Options.EnableCalibrationLCI;

			// These are static events, so this instance stays reachable while subscribed. Removing
			// a freshly built delegate in Dispose works because delegates compare equal by target
			// and method.
			Options.ChangeEvent += new Options.ChangeEventHandler(OptionsChange);
			ActionUICommon.ChangeWorkingElectrodeEvent += new ActionUICommon.ChangeWorkingElectrodeHandler(ChangeWorkingElectrode);
		}
		// ### 308 cleanstat enhancement
		public void UpdateHardwareChangeFlag()
		{
			// options - determines post processing calculations
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			// Only rereads the flag. The visible-point list changes only at the next
			// CalculateTotalPoints2, so callers need FilterChanged or ReCalulateTotalPoints
			// afterwards.
			m_bShowHardwareChangeData = Convert.ToBoolean(rk.GetValue("ShowHardwareChange", false));
			rk.Close();
		}


		public override void Dispose()
		{
			// Clears the data first, then detaches from both static events so that later option
			// changes no longer reach this instance.
			Clear();
			Options.ChangeEvent -= new Options.ChangeEventHandler(OptionsChange);
			ActionUICommon.ChangeWorkingElectrodeEvent -= new ActionUICommon.ChangeWorkingElectrodeHandler(ChangeWorkingElectrode);
		}
		#endregion
		#region Methods
		/// <summary>
		/// Parse ADC offsets from controlled status message and set internal offsets
		/// </summary>
		/// <param name="strOffsets"></param>
		public void SetADCOffsets(string strOffsets)
		{
			// The en-US culture makes '.' the decimal separator whatever the user's regional
			// settings are.
			CultureInfo provider = new CultureInfo("en-US", false);

			// Any parse failure or index past the end of the field array is swallowed by the empty
			// catch. Offsets written before the failure keep their new values, and the rest keep
			// their old ones.
			try
			{
				// A null or empty string leaves every offset unchanged.
				if (strOffsets != null && strOffsets != "")
				{
					string[] strArray = strOffsets.Split(',');

					// On this device, fields 0-1 are potential offsets and fields 2-15 fill
					// current rows in reverse pairs. Fields 2,3 go to row 8, fields 4,5 to row 7,
					// down to fields 14,15 to row 2. Only columns 0 and 1 are written, and the
					// length check below does not apply.
					if (m_Device.PMC200)
					{
						m_dEADCOffsets[0] = Convert.ToDouble(strArray[0], provider);
						m_dEADCOffsets[1] = Convert.ToDouble(strArray[1], provider);

						m_dIADCOffsets[2, 0] = Convert.ToDouble(strArray[14], provider);
						m_dIADCOffsets[2, 1] = Convert.ToDouble(strArray[15], provider);
						m_dIADCOffsets[3, 0] = Convert.ToDouble(strArray[12], provider);
						m_dIADCOffsets[3, 1] = Convert.ToDouble(strArray[13], provider);

						m_dIADCOffsets[4, 0] = Convert.ToDouble(strArray[10], provider);
						m_dIADCOffsets[4, 1] = Convert.ToDouble(strArray[11], provider);
						m_dIADCOffsets[5, 0] = Convert.ToDouble(strArray[8], provider);
						m_dIADCOffsets[5, 1] = Convert.ToDouble(strArray[9], provider);

						m_dIADCOffsets[6, 0] = Convert.ToDouble(strArray[6], provider);
						m_dIADCOffsets[6, 1] = Convert.ToDouble(strArray[7], provider);
						m_dIADCOffsets[7, 0] = Convert.ToDouble(strArray[4], provider);
						m_dIADCOffsets[7, 1] = Convert.ToDouble(strArray[5], provider);

						m_dIADCOffsets[8, 0] = Convert.ToDouble(strArray[2], provider);
						m_dIADCOffsets[8, 1] = Convert.ToDouble(strArray[3], provider);
						return;
					}

					// Adding support for all device types
					if (strArray.Length == 40 ||
						strArray.Length == 52 ||
						strArray.Length == 61 ||
						strArray.Length == 48 ||
						strArray.Length == 69)
					{
						// get dummy E-Range (index 0)
						for (int i = 0; i < 4; ++i)
						{
							m_dEADCOffsets[i] = Convert.ToDouble(strArray[i], provider);
						}

						if (m_Device.LowCurrentInterfacePresent)
						{
							// Row j-1 takes the four fields starting at 4*j. Row 0 reads fields
							// 4-7 and row 11 reads fields 48-51, so the LCI corrections start
							// right after, at field 52.
							for (int j = 1; j < 13; ++j)
							{
								m_dIADCOffsets[j - 1, 0] = Convert.ToDouble(strArray[j * 4], provider);
								m_dIADCOffsets[j - 1, 1] = Convert.ToDouble(strArray[j * 4 + 1], provider);
								m_dIADCOffsets[j - 1, 2] = Convert.ToDouble(strArray[j * 4 + 2], provider);
								m_dIADCOffsets[j - 1, 3] = Convert.ToDouble(strArray[j * 4 + 3], provider);
							}
							// Get LCI Corrections
							dLCI2nACorrection = Convert.ToDouble(strArray[52], provider);
							dLCI200pACorrection = Convert.ToDouble(strArray[53], provider);
							dLCI20pACorrection = Convert.ToDouble(strArray[54], provider);
							dLCI4pACorrection = Convert.ToDouble(strArray[55], provider);
							dLCIGSTATAppliedCorrection = Convert.ToDouble(strArray[56], provider);

							// For 4000, set the device E range offsets
							if (m_Device.BRILAVEL4000Family)
							{
								m_dEADCOffsets[4] = Convert.ToDouble(strArray[57], provider);
								m_dEADCOffsets[5] = Convert.ToDouble(strArray[58], provider);
								m_dEADCOffsets[6] = Convert.ToDouble(strArray[59], provider);
								m_dEADCOffsets[7] = Convert.ToDouble(strArray[60], provider);
							}
							else
							{
								// For 2K'A+'+, 390'A+', 3K'A+' set the E2 offsets 
								m_dE2ADCOffsets[0] = Convert.ToDouble(strArray[57], provider);
								m_dE2ADCOffsets[1] = Convert.ToDouble(strArray[58], provider);
								m_dE2ADCOffsets[2] = Convert.ToDouble(strArray[59], provider);
								m_dE2ADCOffsets[3] = Convert.ToDouble(strArray[60], provider);
								// Only these models send eight more fields: E ranges 4-7 from
								// fields 61-64, then E2 ranges 4-7 from fields 65-68, for 69
								// fields in all.
								if (m_Device.PMC2000A || m_Device.BRILAVEL3000A || m_Device.P3KADXCH2)
								{
									m_dEADCOffsets[4] = Convert.ToDouble(strArray[61], provider);
									m_dEADCOffsets[5] = Convert.ToDouble(strArray[62], provider);
									m_dEADCOffsets[6] = Convert.ToDouble(strArray[63], provider);
									m_dEADCOffsets[7] = Convert.ToDouble(strArray[64], provider);
									m_dE2ADCOffsets[4] = Convert.ToDouble(strArray[65], provider);
									m_dE2ADCOffsets[5] = Convert.ToDouble(strArray[66], provider);
									m_dE2ADCOffsets[6] = Convert.ToDouble(strArray[67], provider);
									m_dE2ADCOffsets[7] = Convert.ToDouble(strArray[68], provider);
								}
							}

						}
						else
						{
							// For 4000, set the device E range offsets
							if (m_Device.BRILAVEL4000Family)
							{
								// Without LCI, this family sends 11 current rows from fields 4-47,
								// followed by the four extra potential offsets in fields 48-51.
								for (int j = 1; j < 12; ++j)
								{
									m_dIADCOffsets[j - 1, 0] = Convert.ToDouble(strArray[j * 4], provider);
									m_dIADCOffsets[j - 1, 1] = Convert.ToDouble(strArray[j * 4 + 1], provider);
									m_dIADCOffsets[j - 1, 2] = Convert.ToDouble(strArray[j * 4 + 2], provider);
									m_dIADCOffsets[j - 1, 3] = Convert.ToDouble(strArray[j * 4 + 3], provider);
								}
								m_dEADCOffsets[4] = Convert.ToDouble(strArray[48], provider);
								m_dEADCOffsets[5] = Convert.ToDouble(strArray[49], provider);
								m_dEADCOffsets[6] = Convert.ToDouble(strArray[50], provider);
								m_dEADCOffsets[7] = Convert.ToDouble(strArray[51], provider);
							}
							else
							{
								// The other families send 8 current rows from fields 4-35, then E2
								// offsets in fields 36-39. The models below add E and E2 ranges
								// 4-7 from fields 40-47.
								for (int j = 1; j < 9; ++j)
								{
									m_dIADCOffsets[j - 1, 0] = Convert.ToDouble(strArray[j * 4], provider);
									m_dIADCOffsets[j - 1, 1] = Convert.ToDouble(strArray[j * 4 + 1], provider);
									m_dIADCOffsets[j - 1, 2] = Convert.ToDouble(strArray[j * 4 + 2], provider);
									m_dIADCOffsets[j - 1, 3] = Convert.ToDouble(strArray[j * 4 + 3], provider);
								}
								m_dE2ADCOffsets[0] = Convert.ToDouble(strArray[36], provider);
								m_dE2ADCOffsets[1] = Convert.ToDouble(strArray[37], provider);
								m_dE2ADCOffsets[2] = Convert.ToDouble(strArray[38], provider);
								m_dE2ADCOffsets[3] = Convert.ToDouble(strArray[39], provider);
								
								if (m_Device.PMC2000A || m_Device.BRILAVEL3000A || m_Device.P3KADXCH2)
								{
									m_dEADCOffsets[4] = Convert.ToDouble(strArray[40], provider);
									m_dEADCOffsets[5] = Convert.ToDouble(strArray[41], provider);
									m_dEADCOffsets[6] = Convert.ToDouble(strArray[42], provider);
									m_dEADCOffsets[7] = Convert.ToDouble(strArray[43], provider);
									m_dE2ADCOffsets[4] = Convert.ToDouble(strArray[44], provider);
									m_dE2ADCOffsets[5] = Convert.ToDouble(strArray[45], provider);
									m_dE2ADCOffsets[6] = Convert.ToDouble(strArray[46], provider);
									m_dE2ADCOffsets[7] = Convert.ToDouble(strArray[47], provider);
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Each Configure method replaces the stored calibration object with one built from the
        /// given string. The Device and File variants are kept separately for each electrode.
        /// </summary>
        public void ConfigureDeviceGStatACCalibrationDataE1(ref string CalDataStr)
        {
            m_DeviceGStatACCalibrationE1 = new GStatACCalibrationTechniqueType2(ref CalDataStr);
        }
        public void ConfigureDeviceGStatACCalibrationDataE2(ref string CalDataStr)
        {
            m_DeviceGStatACCalibrationE2 = new GStatACCalibrationTechniqueType2(ref CalDataStr);
        }
        public void ConfigureFileGStatACCalibrationDataE1(ref string CalDataStr)
        {
            m_FileGStatACCalibrationE1 = new GStatACCalibrationTechniqueType2(ref CalDataStr);
        }
        public void ConfigureFileGStatACCalibrationDataE2(ref string CalDataStr)
        {
            m_FileGStatACCalibrationE2 = new GStatACCalibrationTechniqueType2(ref CalDataStr);
        }
        /// <summary>
        /// The E2 slot is given the same object as E1, not a copy, so both electrodes then share
        /// one calibration instance.
        /// </summary>
        public void DeviceGStatACCalibrationDataE2NotFound()
        {
            m_DeviceGStatACCalibrationE2 = m_DeviceGStatACCalibrationE1;
        }

        public void ConfigureDevicePStatACCalibrationDataE1(ref string CalDataStr)
        {
            m_DevicePStatACCalibrationE1 = new PStatACCalibrationTechniqueType2(ref CalDataStr, m_Device.BRILAVEL4000Family);
        }
        public void ConfigureDevicePStatACCalibrationDataE2(ref string CalDataStr)
        {
            m_DevicePStatACCalibrationE2 = new PStatACCalibrationTechniqueType2(ref CalDataStr, m_Device.BRILAVEL4000Family);
        }
        public void ConfigureFilePStatACCalibrationDataE1(ref string CalDataStr)
        {
            m_FilePStatACCalibrationE1 = new PStatACCalibrationTechniqueType2(ref CalDataStr, m_Device.BRILAVEL4000Family);
        }
        public void ConfigureFilePStatACCalibrationDataE2(ref string CalDataStr)
        {
            m_FilePStatACCalibrationE2 = new PStatACCalibrationTechniqueType2(ref CalDataStr, m_Device.BRILAVEL4000Family);
        }
        /// <summary>
        /// Same fallback as for GStat: E2 refers to the E1 PStat calibration object.
        /// </summary>
        public void DevicePStatACCalibrationDataE2NotFound()
        {
            m_DevicePStatACCalibrationE2 = m_DevicePStatACCalibrationE1;
        }

        public void ConfigureDCGainCalibrationDataE1(ref string CalDataStr)
        {
            m_DCGainCalibrationE1 = new DCGainCalibrationTechniqueType2(ref CalDataStr);
        }
        public void ConfigureDCGainCalibrationDataE2(ref string CalDataStr)
        {
            m_DCGainCalibrationE2 = new DCGainCalibrationTechniqueType2(ref CalDataStr);
        }
        /// <summary>
        /// E2 shares the E1 DC gain calibration object when no separate E2 data exists.
        /// </summary>
        public void DCGainCalibrationDataE2NotFound()
        {
            m_DCGainCalibrationE2 = m_DCGainCalibrationE1;
        }

        private DCGainCalibrationTechniqueType2 m_DCGainCalibrationE1;
        private DCGainCalibrationTechniqueType2 m_DCGainCalibrationE2;
        private PStatACCalibrationTechniqueType2 m_DevicePStatACCalibrationE1;
        private PStatACCalibrationTechniqueType2 m_DevicePStatACCalibrationE2;
        private PStatACCalibrationTechniqueType2 m_FilePStatACCalibrationE1;
        private PStatACCalibrationTechniqueType2 m_FilePStatACCalibrationE2;
        private GStatACCalibrationTechniqueType2 m_DeviceGStatACCalibrationE1;
        private GStatACCalibrationTechniqueType2 m_DeviceGStatACCalibrationE2;
        private GStatACCalibrationTechniqueType2 m_FileGStatACCalibrationE1;
        private GStatACCalibrationTechniqueType2 m_FileGStatACCalibrationE2;

		/// <summary>
		/// Indicates if data came from an instrument option device (LCI)
		/// </summary>
		public bool IsLCIPresent
		{
			get
			{
				// Only the first raw point's status is tested, and only when at least one point is
				// visible. With no visible points the result is false.
				if ((NumPointsReady > 0) && ((m_RawStatus[0] & ciLCIPresent) != 0))
					return true;
				return false;
			}
		}
		#endregion
		#region Private Methods
        /// <summary>
        /// Recomputes the visible points in a fixed order. First it sets or clears the hidden flag
        /// per segment, then it adds decimation hiding, and only then builds the index list. The
        /// list must see the final flags, and the decimation pass only adds hidden bits, so points
        /// hidden by segment stay hidden.
        /// </summary>
        private void CalculateTotalPoints2()
        {
            int count = 0;
            try
            {
                string[] segmentsList = m_strSegmentsToView.Split(',');
                // "None" sets the visible count to zero and returns without touching any status
                // flags or the index list.
                if (segmentsList[0] == "None")
                {
                    NumPointsReady = 0;
                    return;
                }

                if ((segmentsList[0] != "All") && (segmentsList[0] != "All Segments"))
                {
                    //strippnthe leading "Segment: " substring
                    segmentsList[0] = segmentsList[0].Remove(0, 9);
                    int[] viewSegmentsInt = new int[segmentsList.Length];
                    for (int j = 0; j < segmentsList.Length; j++)
                    {
                        viewSegmentsInt[j] = Convert.ToInt32(segmentsList[j]);
                    }

                    for (int k = 0; k < m_RawStatus.Count; k++)
                    {
                        uint rawStatus = m_RawStatus[k];
                        // The point is hidden first and unhidden only if its segment matches one
                        // in the list, so every point ends with exactly one decision.
                        rawStatus |= (uint)ciHidden;

                        for (int i = 0; i < viewSegmentsInt.Length; i++)
                        {
                            if (Convert.ToInt32(m_RawSegment[k]) == viewSegmentsInt[i])
                            {
                                rawStatus &= ~((uint)ciHidden);
                                break;
                            }
                        }
                        m_RawStatus[k] = rawStatus;
                    }
                }
                else
                {
                    try
                    {
                        // For "All", the hidden flag is cleared on every point before decimation
                        // is applied again.
                        for (int l = 0; l < m_RawStatus.Count; l++)
                        {
                            uint excl = m_RawStatus[l];
                            excl &= ~((uint)ciHidden);
                            m_RawStatus[l] = excl;
                        }
                    }
                    catch (Exception)
                    {
                        Trace.WriteLine("ERROR *** ");
                    }
                }
                // A non-numeric ShowEvery throws here. The outer catch then leaves NumPointsReady
                // and the index list unchanged, but the segment flags above have already been
                // written.
                int iShowEvery = Convert.ToInt32(m_strShowEvery);
                if (m_iDataReduction == 1)
                {
                    iShowEvery = 1;
                    // Automatic mode ignores ShowEvery and picks the interval from the raw point
                    // count. For example, 60,000 points gives 50 and 10,000 or fewer gives 1.
                    if (m_RawStatus.Count > 5500000) iShowEvery = 5500;
                    else if (m_RawStatus.Count > 5000000) iShowEvery = 5000;
                    else if (m_RawStatus.Count > 4500000) iShowEvery = 4500;
                    else if (m_RawStatus.Count > 4000000) iShowEvery = 4000;
                    else if (m_RawStatus.Count > 3500000) iShowEvery = 3500;
                    else if (m_RawStatus.Count > 3000000) iShowEvery = 3000;
                    else if (m_RawStatus.Count > 2500000) iShowEvery = 2500;
                    else if (m_RawStatus.Count > 2000000) iShowEvery = 2000;
                    else if (m_RawStatus.Count > 1500000) iShowEvery = 1500;
                    else if (m_RawStatus.Count > 1000000) iShowEvery = 1000;
                    else if (m_RawStatus.Count > 500000) iShowEvery = 500;
                    else if (m_RawStatus.Count > 100000) iShowEvery = 100;
                    else if (m_RawStatus.Count > 50000) iShowEvery = 50;
                    else if (m_RawStatus.Count > 10000) iShowEvery = 10;
                }
                if ((m_iDataReduction == 2) || (m_iDataReduction == 1))
                {
                    // Point 0 is never hidden by this pass. With an interval of 3, step runs 1,2
                    // for points 1 and 2, which are hidden; point 3 is kept and resets step. The
                    // kept points are 0, 3, 6 and so on. An interval of 1 or less keeps every
                    // point.
                    int step = 1;
                    if (m_RawStatus.Count > 0)
                    {
                        for (int n = 1; n < m_RawStatus.Count; n++)
                        {
                            if (step < iShowEvery)
                            {
                                uint unSelected = m_RawStatus[n];
                                unSelected |= (uint)ciHidden;
                                m_RawStatus[n] = unSelected;
                            }
                            else
                                step = 0;
                            step++;
                        }
                    }
                }

                lock (m_IndexAdjLock)
                {
                    m_IndexAdjustment.Clear();
                    for (int i = 0; i < m_RawStatus.Count; i++)
                    {
                        uint nStatus = m_RawStatus[i];
                        // Excluded and hidden points are always dropped. Points flagged with a
                        // hardware change are dropped too unless the ShowHardwareChange option is
                        // on.
                        if (m_bShowHardwareChangeData)
                        {
                            if (((nStatus & ciExcluded) == 0) && ((nStatus & ciHidden) == 0))
                            {
                                m_IndexAdjustment.Add(i);
                                count++;
                            }
                        }
                        else
                        {
                            if (((nStatus & ciExcluded) == 0) && ((nStatus & ciHidden) == 0) && ((nStatus & ciHardwareChange) == 0))
                            {
                                m_IndexAdjustment.Add(i);
                                count++;
                            }
                        }
                    }
                }

                // When fewer points are visible than before, the graphs and data view are reset so
                // they drop points beyond the new count. Failures here, for example when there is
                // no experiment, are ignored.
                if (count < NumPointsReady)
                {
                    try
                    {
                        foreach (Graph graph in m_Device.Experiment.Graphs)
                        {
                            graph.ResetData();
                        }
                        m_Device.Experiment.DataView.ResetData();
                    }
                    catch (Exception)
                    {
                    }
                }
                NumPointsReady = count;
            }
            catch (Exception exception3)
            {
                Trace.WriteLine("CalculateTotalPoints2 - " + exception3.Message);
            }
        }
		#endregion
		#region Public Methods
		// determines which data points shall be sent to chart based on 
		// - hidden status
		// - exclude status
		// - defect status (ADC overload, front end overload)
		// user has no influence on the defect status flags
		// ### 308 cleanstat enhancement
		public void FilterChanged()
		{
			CalculateTotalPoints2();
		}

		/// <summary>
		/// SegmentsToView and ShowEvery only store the text. Nothing changes until FilterChanged or
		/// ReCalulateTotalPoints runs.
		/// </summary>
		public string SegmentsToView { set { m_strSegmentsToView = value; } }
		public string ShowEvery { set { m_strShowEvery = value; } }
		public int DataReduction { get { return m_iDataReduction; } set { m_iDataReduction = value; } }
		public string DataTypesList { get { return strDataTypes; } }
		
		/// <summary>
		/// iPoint is a display index, translated to a raw index through GetAdjustedIndex before the
		/// flag changes. A negative index, or one not below the raw point count, is ignored.
		/// </summary>
		public void DataPointSelection(int iPoint, bool bSelected)
		{
			if ((iPoint >= 0) && (iPoint < m_RawStatus.Count))
			{
				int iIndex = GetAdjustedIndex(iPoint);
				if (bSelected)
					m_RawStatus[iIndex] = (m_RawStatus[iIndex] | ciSelected);
				else
					m_RawStatus[iIndex] &= (~((uint)ciSelected));
			}
		}

		public bool IsDataPointSelected(int iPoint)
		{
			if ((iPoint >= 0) && (iPoint < m_RawStatus.Count))
			{
				int iIndex = GetAdjustedIndex(iPoint);
				if ((((uint)ciSelected) & m_RawStatus[iIndex]) != 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Counts selected points among the visible ones only, 0 up to NumPointsReady-1, each
		/// mapped through the index list.
		/// </summary>
		public int DataPointsSelected()
		{
			int count = 0;
			for (int iIndex = 0; iIndex < NumPointsReady; iIndex++)
			{
				if (IsDataPointSelected(iIndex))
					count++;
			}
			return count;
		}

		/// <summary>
		/// Works on raw indices, so hidden and excluded points are selected too, unlike
		/// DataPointsSelected, which counts only visible points.
		/// </summary>
		public void SelectAllData()
		{
			for (int iIndex = 0; iIndex < m_RawStatus.Count; iIndex++)
				m_RawStatus[iIndex] = (m_RawStatus[iIndex] | ciSelected);
		}

		public void SelectNoData()
		{
			for (int iIndex = 0; iIndex < m_RawStatus.Count; iIndex++)
				m_RawStatus[iIndex] &= (~((uint)ciSelected));
		}

        public void ReCalulateTotalPoints()
        {
			CalculateTotalPoints2();
        }

		public string[] GetSegmentTypes(bool bAC, bool bDC)
		{
			string[] segments = new string[0];
			// One slot per available segment plus one. Slots after the last segment found stay
			// null.
			segments = new string[SegmentsAvailable() + 1];

			if (m_RawSegment.Count > 0)
			{
				int iSegment;
				int iLastSegment = -1;
				int count = 0;
				try
				{
					// A new entry starts whenever the segment number differs from the previous
					// point's. A segment number that recurs after another one therefore gets a
					// second entry. The label comes from the first point of each run: a frequency
					// above zero is AC and exactly zero is DC.
					for (int iIndex = 0; iIndex < m_RawSegment.Count; iIndex++)
					{
						iSegment = Convert.ToInt32(m_RawSegment[iIndex]);
						if (iSegment != iLastSegment)
						{
							segments[count] = "";
							if (bAC)
							{
								if (m_RawFreq[iIndex] > 0.0)
									segments[count] = " (AC)";
							}
							if (bDC)
							{
								if (m_RawFreq[iIndex] == 0.0)
									segments[count] = "(DC)";
							}
							count++;
							iLastSegment = iSegment;
						}
					}
				}
				catch (Exception)
				{
				}
			}
			return segments;
		}
		#endregion

        #region Event Handlers

        private void ChangeWorkingElectrode(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Rereads the same registry options as the constructor plus the LCI flag. A change to
		/// ShowHardwareChange takes effect only at the next CalculateTotalPoints2, not here.
		/// </summary>
		private void OptionsChange(object sender, EventArgs e)
		{
			// read registry for guistat options 
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			m_bPositiveCurrentPolarity = Convert.ToBoolean(rk.GetValue("PositiveCurrentPolarity", false));
			m_bEnableCalibration =  Convert.ToBoolean(rk.GetValue("EnableCalibration", true));
			m_bShowHardwareChangeData = Convert.ToBoolean(rk.GetValue("ShowHardwareChange", false));
			m_bBinaryData = Convert.ToBoolean(rk.GetValue("BinaryData", true));
			rk.Close();

			m_bEnableCalibrationLCI = Options.EnableCalibrationLCI;
		}
		#endregion
	}
}
