/*
 * Supplies the limits for a PMC-1000 with the LCI attached, built on PMC1000Limits. The
 * constructor replaces the base's applied-current bounds and range tables, and the overridden
 * properties report fixed lists and values. Each array property builds a new array on every get,
 * so a caller can change what it receives without affecting later reads.
 */
namespace VersaStatLimits
{
    public class PMC1000withLCILimits : PMC1000Limits
    {
        public PMC1000withLCILimits()
        {
            //Constants for PMC-1000 with LCI
            MaxAppliedCurrent = .2;
            MinAppliedCurrent = -.2;
            // "Auto" has no entry in CurrentRangeValues, so value index i matches name index i+1:
            // .2 pairs with "200mA" and 4e-12 with "4pA".
            CurrentRanges = new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA", };
            CurrentRangeValues = new double[] {.2, .02, .002, .2e-3, .02e-3, .002e-3, .2e-6, .02e-6, .002e-6, .2e-9, .02e-9, 4e-12};
        }
        /// <summary>
        /// Same range names as CurrentRanges.
        /// </summary>
        public override string[] EISCurrentRanges 
        { 
            get {return new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA", };}  
        }
        public override bool IsLCIAttached
        {
            get
            {
                return true; // Yes LCI is attached
            }
        }

        public override string[] CurrentUnits
        {
            get { return new string[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" }; }
        }
        public override string[] LCIBandwidthLimits
        {
            get { return new string[] { "Auto", "Normal", "Slow", "Very Slow"}; }
        }
        public override string[] BandwidthLimits
        {
            get { return new string[] {"Auto", "High Stability", "High Speed"};}
        }
        public override bool IsInternalCellSupported
        {
            get
            {
                return false;
            }
        }    
        /// <summary>
        /// 1e-15 A, which is one femtoamp.
        /// </summary>
        public override double MinCurrentStepHeight
        {
            get { return 1e-15; }
        }
        public override double MaxACRMSAmps
        {
            get { return .2; } // For the LCI, the RMS amplitude is 200mA
        }
    }
}
