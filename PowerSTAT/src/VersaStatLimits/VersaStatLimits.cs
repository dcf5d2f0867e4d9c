/*
 * Capability tables for several instruments, each a Limits subclass. Its constructor fills
 * base-class fields (name, applied-current limits, current range labels and values), and its
 * property overrides return fixed lists and numbers. The withLCI classes derive from a base
 * instrument, narrow the applied current and extend the ranges down to picoamps or femtoamps. They
 * also report the LCI as attached and the internal cell as unsupported. A base constructor runs
 * before the derived one, so a derived class keeps the base name unless it assigns its own, and
 * its range assignments replace the base ones. Getters build a new array on every call, so a
 * caller that changes one does not alter later results.
 */
namespace VersaStatLimits
{
    public class VersaSTAT4Limits : Limits
    {

        public VersaSTAT4Limits()
        {
            m_strName = "VersaSTAT4";
            MaxAppliedCurrent = 1.0; // 1 Amp
            MinAppliedCurrent = -1.0; // 1 Amp
            // CurrentRanges starts with Auto, which has no entry in CurrentRangeValues, so value i
            // belongs to label i+1. Here there are 11 labels and 10 values, with 2.0 for 2A and
            // 4e-9 for 4nA.
            CurrentRanges = new string[] { "Auto", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "4nA" };
            CurrentRangeValues = new double[] { 2.0, 0.2, 0.02, 0.002, 0.0002, 0.000020, 0.000002, 0.0000002, 0.00000002, 0.000000004 };
        }

        public override double MinStepWidth
        {
            get { return 2e-6; }
        }

        /// <summary>
        /// This and the PMC-500/HI return the same filter and bandwidth lists.
        /// </summary>
        public override string[] Filters
        {
            get { return new string[] { "Auto", "None", "200kHz", "1kHz", "100Hz", "10Hz", "1Hz" }; }
        }

        public override string[] BandwidthLimits
        {
            get { return new string[] { "Auto", "High Stability", "High Speed", "100kHz", "10kHz", "1kHz", "100Hz" }; }
        }

    }


    public class PMC500HILimits : Limits
    {
        public PMC500HILimits()
        {
            m_strName = "PMC-500/HI";
            // Allows ±2 A, matching its top 2A range; 8 labels and 7 values, ending at 2uA.
            MaxAppliedCurrent = 2.0;
            MinAppliedCurrent = -2.0;
            CurrentRanges = new string[] { "Auto", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA" };
            CurrentRangeValues = new double[] { 2.0, 0.2, 0.02, 0.002, 0.0002, 0.000020, 0.000002 };
        }

        // 2uA is the smallest current range on PMC-500/HI
        public override double MinStepWidth
        {
            get { return 2e-6; }
        }

        public override string[] Filters
        {
            get { return new string[] { "Auto", "None", "200kHz", "1kHz", "100Hz", "10Hz", "1Hz" }; }
        }

        public override string[] BandwidthLimits
        {
            get { return new string[] { "Auto", "High Stability", "High Speed", "100kHz", "10kHz", "1kHz", "100Hz" }; }
        }

        /// <summary>
        /// The withLCI subclass lowers this to 0.2.
        /// </summary>
        public override double MaxACRMSAmps
        {
            get { return 1.0; }
        }
    }


    public class PMC500HIwithLCILimits : PMC500HILimits
    {
        /// <summary>
        /// The base constructor runs first and sets the name PMC-500/HI, which this class keeps. It
        /// then replaces the current limits and both range arrays, dropping 2A and adding ranges
        /// down to 4pA (13 labels, 12 values).
        /// </summary>
        public PMC500HIwithLCILimits()
        {
            MaxAppliedCurrent = 0.2; // 0.2 Amps
            MinAppliedCurrent = -0.2; // -0.2 Amps
            CurrentRanges = new string[] {  "Auto", "200mA", 
                                            "20mA", "2mA", "200uA", "20uA", "2uA", 
                                            "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            CurrentRangeValues = new double[] { 0.2, 
                                                0.02, 0.002, 0.0002, 0.000020, 0.000002, 
                                                0.0000002, 0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 0.000000000004 };
        }

        /// <summary>
        /// Lists the same entries as CurrentRanges, unlike the BRILAVEL4000 LCI variant.
        /// </summary>
        public override string[] EISCurrentRanges
        {
            get { return new string[] {  "Auto", "200mA", 
                                            "20mA", "2mA", "200uA", "20uA", "2uA", 
                                            "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" }; }
        }

        public override bool IsLCIAttached
        {
            get { return true; }
        }

        public override string[] CurrentUnits
        {
            get { return new string[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" }; }
        }

        public override string[] LCIBandwidthLimits
        {
            get { return new string[] { "Auto", "Normal", "Slow", "Very Slow" }; }
        }

        /// <summary>
        /// Replaces the base list of seven with three entries; the LCI's own settings come from
        /// LCIBandwidthLimits.
        /// </summary>
        public override string[] BandwidthLimits
        {
            get { return new string[] { "Auto", "High Stability", "High Speed" }; }
        }

        public override bool IsInternalCellSupported
        {
            get { return false; }
        }

        public override double MinCurrentStepHeight
        {
            get { return 1e-15; }
        }

        public override double MaxACRMSAmps
        {
            get { return 0.2; }
        }

    }


    /// <summary>
    /// Keeps whatever name the BRILAVEL4000Limits constructor sets and replaces only the current
    /// limits.
    /// </summary>
    public class BRILAVEL4000withLCILimits : BRILAVEL4000Limits
    {
        public BRILAVEL4000withLCILimits()
        {
            // Limits applied current to ±20 mA; the ranges run from 20mA to 80fA, with 14 labels
            // and 13 values.
            MaxAppliedCurrent = 0.02; // 20 mA
            MinAppliedCurrent = -0.02; // 20 mA
            CurrentRanges = new string[] { "Auto", 
                                            "20mA", "2mA", "200uA", "20uA", "2uA", 
                                            "200nA", "20nA", "2nA", "200pA", "20pA", "4pA", "400fA", "80fA" };
            CurrentRangeValues = new double[] { 0.02, 0.002, 0.0002, 0.000020, 0.000002, 
                                                0.0000002, 0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 0.000000000004, 0.0000000000004, 0.00000000000008 };
        }

        /// <summary>
        /// Stops at 4pA, leaving out the 400fA and 80fA entries that CurrentRanges has.
        /// </summary>
        public override string[] EISCurrentRanges
        {
            get
            {
                return new string[] { "Auto", 
                                        "20mA", "2mA", "200uA", "20uA", "2uA", 
                                        "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" 
                };
            }
        }

        public override bool IsLCIAttached
        {
            get { return true; }
        }

        public override string[] CurrentUnits
        {
            get { return new string[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" }; }
        }

        public override string[] LCIBandwidthLimits
        {
            get { return new string[] { "Auto", "Normal", "Slow", "Very Slow" }; }
        }

        public override string[] BandwidthLimits
        {
            get { return new string[] { "Auto", "High Stability", "High Speed" }; }
        }

        public override bool IsInternalCellSupported
        {
            get { return false; }
        }

        public override double MinCurrentStepHeight
        {
            get { return 1e-15; }
        }

        public override double MaxACRMSAmps
        {
            get { return 0.2; }
        }

    }


    public class PMC2000AwithLCILimits : PMC2000ALimits
    {
        /// <summary>
        /// Same limits and range arrays as the PMC-500/HI LCI variant, but built on PMC2000ALimits,
        /// so the name and any values not set here come from that base.
        /// </summary>
        public PMC2000AwithLCILimits()
        {
            MaxAppliedCurrent = 0.2; // 0.2 Amps
            MinAppliedCurrent = -0.2; // -0.2 Amps
            CurrentRanges = new string[] {  "Auto", "200mA", 
                                                "20mA", "2mA", "200uA", "20uA", "2uA", 
                                                "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            CurrentRangeValues = new double[] { 0.2, 0.02, 0.002, 0.0002, 0.000020, 0.000002, 
                                                0.0000002, 0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 0.000000000004 };
        }

        public override double MaxStepHeight
        {
            get { return 10; }
        }

        #region Electrochemical Impedance Spectroscopy virtual properties
        public override string[] EISCurrentRanges
        {
            get {
                return new string[] {  "Auto", "200mA", 
                                            "20mA", "2mA", "200uA", "20uA", "2uA", 
                                            "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" }; }
        }

        public override bool IsLCIAttached
        {
            get { return true; }
        }

        public override string[] CurrentUnits
        {
            get { return new string[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" }; }
        }

        public override string[] LCIBandwidthLimits
        {
            get { return new string[] { "Auto", "Normal", "Slow", "Very Slow" }; }
        }

        public override string[] BandwidthLimits
        {
            get { return new string[] { "Auto", "High Stability", "High Speed" }; }
        }

        public override bool IsInternalCellSupported
        {
            get { return false; }
        }

        public override double MinCurrentStepHeight
        {
            get { return 1e-15; }
        }

        public override double MaxACRMSAmps
        {
            get { return 0.2; }
        }
        #endregion

    }


    public class P3KADXCH2withLCILimits : PMC2000AwithLCILimits
    {
        /// <summary>
        /// Runs after both base constructors, so only the name changes; every limit and range is
        /// that of PMC2000AwithLCILimits.
        /// </summary>
        public P3KADXCH2withLCILimits()
        {
            m_strName = "P3KA-DX-CH2";
        }
    }

}
