/*
 * Limits for a PMC500LOLimits variant with an LCI attached. Applied current widens to ±0.2 A, the
 * current-range lists reach down to 4pA, and the overrides report the LCI as attached and the
 * internal cell as unsupported.
 */
namespace VersaStatLimits
{
    public class PMC500LOwithLCILimits : PMC500LOLimits
    {
        public PMC500LOwithLCILimits()
        {
            MaxAppliedCurrent = 0.200;
            // The negative bound mirrors the positive one, so the range stays symmetric.
            MinAppliedCurrent = -1.0 * MaxAppliedCurrent;

            // The names start with "Auto" and have 13 entries against 12 values, so name i+1
            // matches value i; "200mA" at index 1 pairs with 200e-3 at index 0.
            CurrentRanges       = new string[] { "Auto", "200mA", "20mA", "2mA",     "200uA", "20uA", "2uA",     "200nA",   "20nA",   "2nA",     "200pA",   "20pA",   "4pA"};
            CurrentRangeValues  = new double[] { 200e-3,    20e-3,   2e-3,  200e-6,   20e-6,   2e-6,    200e-9,     20e-9,     2e-9,     200e-12,    20e-12,    4e-12};
        }

        public override string[] EISCurrentRanges
        {
            // Each get returns a new array, so a caller may change it without affecting other
            // callers.
            get { return new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" }; }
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
            get { return 1.0e-15; }         // 1 fA
        }

        public override double MaxACRMSAmps
        {
            get { return 0.200; }            
        }
    }
}
