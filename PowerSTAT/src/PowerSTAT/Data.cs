using System;
using System.Windows.Forms;
using PowerSTAT.Languages;

namespace PowerSTAT
{
    public partial class VersaSTATData : Data
    {
        /// <summary>
        /// Determine the state of the data collection based on the 
        /// ActionIds recorded for the current cycle.
        /// </summary>
        private VersaStatCommonDefinitions.CYCLETRACKINGSTATE RetrieveCycleTrackingState()
        {
            // Anything not matched below stays INVALIDCYCLE. That covers an unknown first action,
            // a fifth or later action, and a second or third action that does not fit the pattern.
            VersaStatCommonDefinitions.CYCLETRACKINGSTATE CycleTrackingState = VersaStatCommonDefinitions.CYCLETRACKINGSTATE.INVALIDCYCLE;
            // Stage 1
            if (m_iCycleBeginIndex == -1)
            {
                // Potentially starting
                if ((m_CycleActions[0] == VersaStatCommonDefinitions.ACTIONID.CCCV) ||
                    (m_CycleActions[0] == VersaStatCommonDefinitions.ACTIONID.CONSTANTCURRENT))    
                {
                    // Only a CCCV or constant-current step can open a cycle.
                    CycleTrackingState = VersaStatCommonDefinitions.CYCLETRACKINGSTATE.CHARGEPHASEBEGIN;
                }
            }
            // Stage 2
            else
            {
                // We are in an middle stage of a battery cycling.
                if (m_CycleActions[0] == VersaStatCommonDefinitions.ACTIONID.CCCV)
                {
                    // Only the first and the newest action are inspected. At count 3 the second
                    // action is not checked, and at count 4 only the first one is.
                    if (m_CycleActions.Count == 2 && m_CycleActions[1] == VersaStatCommonDefinitions.ACTIONID.CCCV)
                    {
                        CycleTrackingState = VersaStatCommonDefinitions.CYCLETRACKINGSTATE.CHARGEPHASEINPROGRESS;
                    }
                    else if (m_CycleActions.Count == 3 && m_CycleActions[2] == VersaStatCommonDefinitions.ACTIONID.CONSTANTCURRENT)
                    {
                        // A constant-current third step starts the discharge, e.g. CCCV, CCCV,
                        // CONSTANTCURRENT.
                        CycleTrackingState = VersaStatCommonDefinitions.CYCLETRACKINGSTATE.DISCHARGEPHASEBEGIN;
                    }
                    else if (m_CycleActions.Count == 4)
                    {
                        // A fourth action of any kind ends the discharge and with it the cycle.
                        CycleTrackingState = VersaStatCommonDefinitions.CYCLETRACKINGSTATE.DISCHARGEPHASEEND;
                    }
                }
                else if (m_CycleActions[0] == VersaStatCommonDefinitions.ACTIONID.CONSTANTCURRENT)
                {
                    // In this form the constant-current charge is followed by a constant-potential
                    // step.
                    if (m_CycleActions.Count == 2 && m_CycleActions[1] == VersaStatCommonDefinitions.ACTIONID.CONSTANTPOTENTIAL)
                    {
                        CycleTrackingState = VersaStatCommonDefinitions.CYCLETRACKINGSTATE.CHARGEPHASEINPROGRESS;
                    }
                    if (m_CycleActions.Count == 3 && m_CycleActions[2] == VersaStatCommonDefinitions.ACTIONID.CONSTANTCURRENT)
                    {
                        CycleTrackingState = VersaStatCommonDefinitions.CYCLETRACKINGSTATE.DISCHARGEPHASEBEGIN;
                    }
                    else if (m_CycleActions.Count == 4)
                    {
                        CycleTrackingState = VersaStatCommonDefinitions.CYCLETRACKINGSTATE.DISCHARGEPHASEEND;
                    }
                }
            }
            return CycleTrackingState;

        }

        /// <summary>
        /// Update the raw data depending on the tracking state.
        /// </summary>
        private void ProcessCycleTrackingData(VersaStatCommonDefinitions.CYCLETRACKINGSTATE eCycleTrackingState)
        {
            if (eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.CHARGEPHASEBEGIN) 
            {
                // The next raw point appended gets this index, so every point from here on can be
                // renumbered when the cycle ends.
                m_iCycleBeginIndex = m_RawCycleNumber.Count;
            }
            else if (eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.CHARGEPHASEEND || 
                     eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.DISCHARGEPHASEBEGIN) 
            {
                // Each completed cycle adds two charge entries: this one when discharge begins,
                // and another at DISCHARGEPHASEEND.
                m_RawChargePerCycle.Add(m_dPreviousQ);
            }
            else if (eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.DISCHARGEPHASEEND)
            {
                m_RawChargePerCycle.Add(m_dPreviousQ);
				// Cycle numbers are written only when a cycle completes. Points of an open or
				// abandoned cycle keep whatever number they were added with.
				m_iCycleNumber++;

				// DISCHARGEPHASEEND only arises with a cycle open, so the start index is not -1
				// here. Example: start index 120 with 300 points renumbers entries 120 to 299.
				for (int nIndex = m_iCycleBeginIndex; nIndex < m_RawCycleNumber.Count; ++nIndex)
					m_RawCycleNumber[nIndex] = m_iCycleNumber;

				m_iCycleBeginIndex = -1;
				// The fourth action may already be the first step of the next cycle. It is kept as
				// the only entry and checked again with no cycle open.
				VersaStatCommonDefinitions.ACTIONID CycleAction = m_CycleActions[m_CycleActions.Count - 1];
				m_CycleActions.Clear();
				m_CycleActions.Add(CycleAction);
				// test if a new cycle has started. if so repeat the above again. 
				eCycleTrackingState = RetrieveCycleTrackingState();
				if (eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.CHARGEPHASEBEGIN)
				{
                    // The next cycle starts at the current point count, as in CHARGEPHASEBEGIN.
                    m_iCycleBeginIndex = m_RawCycleNumber.Count;
				}
				else if (eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.INVALIDCYCLE)
				{
					m_iCycleBeginIndex = -1;
					// The kept action cannot open a cycle. Dropping it means the next action is
					// judged as a first step.
					m_CycleActions.Clear();
				}
            }
            else if (eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.INVALIDCYCLE)
            {
                m_iCycleBeginIndex = -1;
                // Same recovery as after a finished cycle: the action that broke the pattern may
                // itself open a new cycle. The list must not be empty here, or indexing Count - 1
                // throws.
                VersaStatCommonDefinitions.ACTIONID CycleAction = m_CycleActions[m_CycleActions.Count - 1];
                m_CycleActions.Clear();
                m_CycleActions.Add(CycleAction);
                // test if a new cycle has started. if so repeat the above again. 
                eCycleTrackingState = RetrieveCycleTrackingState();
                if (eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.CHARGEPHASEBEGIN)
                {
                    m_iCycleBeginIndex = m_RawCycleNumber.Count;
                }
                else if (eCycleTrackingState == VersaStatCommonDefinitions.CYCLETRACKINGSTATE.INVALIDCYCLE)
                {
                    m_iCycleBeginIndex = -1;
                    m_CycleActions.Clear();
                }
            }
        }

        /// <summary>
        /// Column names are comma-separated with no trailing comma, so a name must not contain a
        /// comma itself.
        /// </summary>
        public static string strStaticDataTypes =
            "Potential (V),"
            + "Current (A),"
            + "Elapsed Time (s),"
            + "I Range (A),"
            + "Charge (C),"
            + "Sync ADC Input (V),"
            + "Forward I (A),"
            + "Reverse I (A),"
            + "Delta I (F-R) (A),"
            + "Delta I (R-F) (A),"
            + "Applied Potential (V),"
            + "Corrosion Rate (mpy),"
            + "Frequency (Hz),"
            + "SQRT of Frequency (Hz),"
            + "1/SQRT of Frequency (Hz),"
            + "|Z| (ohms),"
            + "Zre (ohms),"
            + "Zim (ohms),"
            + "Phase of Z (deg),"
            + "|Y| (S),"
            + "Yre (S),"
            + "Yim (S),"
            + "Phase of Y (deg),"
            + "|C| (F),"
            + "Cre (F),"
            + "Cim (F),"
            + "1/C (F),"
            + "1/C² (F),"
            + "L (H),"
            + "|Vac| (V),"
            + "Vacre (V),"
            + "Vacim (V),"
            + "Phase of Vac (deg),"
            + "|Iac| (A),"
            + "Iacre (A),"
            + "Iacim (A),"
            + "Phase of Iac (deg),"
            + "AAI Chn 0 (V),"
            + "AAI Chn 1 (V),"
            + "AAI Chn 2 (V),"
            + "AAI Chn 3 (V),"
            + "Segment,"
            + "Point,"
            + "E Gain,"
            + "I Gain,"
            + "I RMS (A),"
            + "E RMS (V),"
            + "Capacity (Ah),"
            + "|Capacity| (Ah),"
            + "Resistance (ohms),"
            + "|Current| (A),"
            + "Power (W),"
            + "Energy (Wh),"
            + "CE-RE Potential (V),"
            + "|Capacity| (mAh),"
            + "Cycle Number,"
            + "Coulombic Efficiency,"
            + "dQ/dV (Ah/V),"
            + "dV/dQ (V/Ah),"
            + "ActionId,"
            + "E2 Potential (V),"
            + "E2 RMS (V),"
            + "E2 Energy (Wh),"
            + "E2 Power (W),"
            + "E2 Resistance (ohms),"
            + "E2 Gain,"
            + "E2 |Z| (ohms),"
            + "E2 Zre (ohms),"
            + "E2 Zim (ohms),"
            + "E2 Phase of Z (deg),"
            + "E2 |Y| (S),"
            + "E2 Yre (S),"
            + "E2 Yim (S),"
            + "E2 Phase of Y (deg),"
            + "E2 |C| (F),"
            + "E2 Cre (F),"
            + "E2 Cim (F),"
            + "E2 1/C (F),"
            + "E2 1/C² (F),"
            + "E2 L (H),"
            + "E2 |Vac| (V),"
            + "E2 Vacre (V),"
            + "E2 Vacim (V),"
            + "E2 Phase of Vac (deg)";
    }

    /// <summary>
    /// Only for data which is RAW. Not ConvertedData.
    /// </summary>
    public class CoreVersaSTATData
    {
        /// <summary>
        /// Records which constructor built the point. Fields that constructor does not take are
        /// left at 0, and the action id at 0xFF, so check this before reading AC or E2 values.
        /// </summary>
        public short m_iType;			// 0 = CoreData, 1 = CoreACData, 2 = CoreAC2Data
        public uint m_uiSegment;
        public uint m_uiPoint;
        public float m_fEValue;
        public float m_fIValue;
        public double m_dETValue;
        public float m_fAuxValue;
        public short m_sRange;
        public float m_fEControl;
        public uint m_uiStatus;
        public float m_fFrequency;
        public float m_fEreal;
        public float m_fEimag;
        public float m_fIreal;
        public float m_fIimag;
        public float m_fZreal;
        public float m_fZimag;
        public ushort m_usStatus2;					// Additional status info. Bit 0=AC waveform clipped. AC2 only
        public float m_fE2Value;	// E2, E2rms, E2Eng, E2Power and E2R are only updated during LCACPoint experiments using ACM.
        public float m_fE2real;		// DCPoint: Iac updated, but none of the Z.. or E2.. variables updated. Total 4bytes
        public float m_fE2imag;
        public float m_fZ2real;
        public float m_fZ2imag;
        public uint m_uiActionId;			// Total 4bytes
        public float m_fACAmplitude;  // Present amplitude of AC signal, whether DC or AC or NoChange. Total 4bytes

        /// <summary>
        /// Type 0 carries DC values only. Frequency, the AC and impedance parts, status2, the E2
        /// and Z2 values and the AC amplitude are all zeroed.
        /// </summary>
        public CoreVersaSTATData(uint uiSegment, uint uiPoint, float fEValue, float fIValue, double dETValue, float fAuxValue, short sRange, float fEControl, uint uiStatus)
        {
            m_iType = 0;			// 0 = CoreData, 1 = CoreACData, 2 = CoreAC2Data
            m_uiSegment = uiSegment;
            m_uiPoint = uiPoint;
            m_fEValue = fEValue;
            m_fIValue = fIValue;
            m_dETValue = dETValue;
            m_fAuxValue = fAuxValue;
            m_sRange = sRange;
            m_fEControl = fEControl;
            m_uiStatus = uiStatus;
            m_fFrequency = 0f;
            m_fEreal = 0f;
            m_fEimag = 0f;
            m_fIreal = 0f;
            m_fIimag = 0f;
            m_fZreal = 0f;
            m_fZimag = 0f;
            m_usStatus2 = 0;					// Additional status info. Bit 0=AC waveform clipped. AC2 only
            m_fE2Value = 0f;	// E2, E2rms, E2Eng, E2Power and E2R are only updated during LCACPoint experiments using ACM.
            m_fE2real = 0f;		// DCPoint: Iac updated, but none of the Z.. or E2.. variables updated. Total 4bytes
            m_fE2imag = 0f;
            m_fZ2real = 0f;
            m_fZ2imag = 0f;
            m_uiActionId = 0xFF;			// Total 4bytes
            m_fACAmplitude = 0f;  // Present amplitude of AC signal, whether DC or AC or NoChange. Total 4bytes
        }

        public CoreVersaSTATData(uint uiSegment, uint uiPoint, float fEValue, float fIValue, double dETValue, float fAuxValue, short sRange, float fEControl, uint uiStatus, float fFrequency, float fEreal, float fEimag, float fIreal, float fIimag, float fZreal, float fZimag)
        {
            m_iType = 1;			// 0 = CoreData, 1 = CoreACData, 2 = CoreAC2Data
            m_uiSegment = uiSegment;
            m_uiPoint = uiPoint;
            m_fEValue = fEValue;
            m_fIValue = fIValue;
            m_dETValue = dETValue;
            m_fAuxValue = fAuxValue;
            m_sRange = sRange;
            m_fEControl = fEControl;
            m_uiStatus = uiStatus;
            m_fFrequency = fFrequency;
            m_fEreal = fEreal;
            m_fEimag = fEimag;
            m_fIreal = fIreal;
            m_fIimag = fIimag;
            m_fZreal = fZreal;
            m_fZimag = fZimag;
            m_usStatus2 = 0;					// Additional status info. Bit 0=AC waveform clipped. AC2 only
            m_fE2Value = 0f;	// E2, E2rms, E2Eng, E2Power and E2R are only updated during LCACPoint experiments using ACM.
            m_fE2real = 0f;		// DCPoint: Iac updated, but none of the Z.. or E2.. variables updated. Total 4bytes
            m_fE2imag = 0f;
            m_fZ2real = 0f;
            m_fZ2imag = 0f;
            m_uiActionId = 0xFF;			// Total 4bytes
            m_fACAmplitude = 0f;  // Present amplitude of AC signal, whether DC or AC or NoChange. Total 4bytes
        }

        /// <summary>
        /// Type 2 takes every field from the caller, including the action id and AC amplitude.
        /// </summary>
        public CoreVersaSTATData(uint uiSegment, uint uiPoint, float fEValue, float fIValue, double dETValue, float fAuxValue, short sRange, float fEControl, uint uiStatus, float fFrequency, float fEreal, float fEimag, float fIreal, float fIimag, float fZreal, float fZimag, ushort usStatus2, float fE2Value, float fE2real, float fE2imag, float fZ2real, float fZ2imag, uint uiActionId, float fACAmplitude)
        {
            m_iType = 2;			// 0 = CoreData, 1 = CoreACData, 2 = CoreAC2Data
            m_uiSegment = uiSegment;
            m_uiPoint = uiPoint;
            m_fEValue = fEValue;
            m_fIValue = fIValue;
            m_dETValue = dETValue;
            m_fAuxValue = fAuxValue;
            m_sRange = sRange;
            m_fEControl = fEControl;
            m_uiStatus = uiStatus;
            m_fFrequency = fFrequency;
            m_fEreal = fEreal;
            m_fEimag = fEimag;
            m_fIreal = fIreal;
            m_fIimag = fIimag;
            m_fZreal = fZreal;
            m_fZimag = fZimag;
            m_usStatus2 = usStatus2;					// Additional status info. Bit 0=AC waveform clipped. AC2 only
            m_fE2Value = fE2Value;	// E2, E2rms, E2Eng, E2Power and E2R are only updated during LCACPoint experiments using ACM.
            m_fE2real = fE2real;		// DCPoint: Iac updated, but none of the Z.. or E2.. variables updated. Total 4bytes
            m_fE2imag = fE2imag;
            m_fZ2real = fZ2real;
            m_fZ2imag = fZ2imag;
            m_uiActionId = uiActionId;			// Total 4bytes
            m_fACAmplitude = fACAmplitude;  // Present amplitude of AC signal, whether DC or AC or NoChange. Total 4bytes
        }
    }
}
