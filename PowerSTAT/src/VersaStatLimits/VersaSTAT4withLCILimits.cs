using VersaStatLimits;
namespace VersaStatLimits
{
    /// <summary>
    /// This Limits class is for the case where there is an LCI connected and active.
    /// </summary>
    public class VersaSTAT4withLCILimits : VersaSTAT4Limits
    {
        
        /// <summary>
        /// Constructor that sets the applied current limits and the current ranges.
        /// </summary>
        public VersaSTAT4withLCILimits()
        {                    
            // The ±0.2 A bounds equal the top 200mA range.
            MaxAppliedCurrent = 0.2;
            MinAppliedCurrent = -0.2;
            CurrentRanges = new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            // Has one entry fewer than CurrentRanges because "Auto" has no value, so label index i
            // maps to value index i - 1. For example, "200mA" at label 1 is 0.2 A at value 0, and
            // "4pA" at label 12 is 4e-12 A at value 11.
            CurrentRangeValues = new double[] { 0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002, 0.0000002, 0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 0.000000000004 };   
        }

        /// <summary>
        /// Gets the set of string that represent the labels for EIS current ranges
        /// </summary>
        public override string[] EISCurrentRanges
        {
            get
            {
                // Same labels as CurrentRanges. A new array is built on every get, so a caller
                // changing it doesn't affect later reads.
                return new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            }
        }

        /// <summary>
        /// Gets whether or not the LCI is attached
        /// </summary>
        public override bool IsLCIAttached
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Represents the current units.
        /// </summary>
        public override string[] CurrentUnits
        {
            get
            {
                return new string[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" };
            }
        }

        /// <summary>
        /// Gets the set of LCI bandwidth limits available.
        /// </summary>
        public override string[] LCIBandwidthLimits
        {
            get
            {
                return new string[] { "Auto", "Normal", "Slow", "Very Slow" };
            }
        }

        /// <summary>
        /// Gets the set of Bandwidth limits available.
        /// </summary>
        public override string[] BandwidthLimits
        {
            get
            {
                return new string[] { "Auto", "High Stability", "High Speed" };
            }
        }
        
        /// <summary>
        /// Gets whether the firmware supports the internal cell.
        /// </summary>
        public override bool IsInternalCellSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the min current step height.
        /// </summary>
        public override double MinCurrentStepHeight
        {
            get
            {
                // 1e-15 A is one femtoampere.
                return 1e-15;
            }
        }

        /// <summary>
        /// Gets the max ac rms current.
        /// </summary>
        public override double MaxACRMSAmps
        {
            get
            {
                // Equals the top 200mA range, 0.2 A.
                return 0.2;
            }
        }
    }
}
