/*
 * Limit classes built on VersaSTAT4Limits. One widens the applied current to ±2 A, and its
 * subclass for an attached LCI narrows it to ±0.2 A and replaces the current ranges, units,
 * bandwidth options and AC amplitude limit.
 */
namespace VersaStatLimits
{
    public class VersaSTAT42ALimits : VersaSTAT4Limits
    {
        /// <summary>
        /// The base constructor runs first, so the values set here replace the base defaults.
        /// </summary>
        public VersaSTAT42ALimits() : base()
        {
            this.MaxAppliedCurrent = 2.0;
            this.MinAppliedCurrent = -2.0;
        }

        override public double MaxACRMSAmps { get { return 1.0; } }
    }
    public class VersaSTAT42AwithLCILimits : VersaSTAT42ALimits
    {
        /// <summary>
        /// Runs after the VersaSTAT42ALimits constructor, so its ±2.0 limits are replaced by ±0.2.
        /// </summary>
        public VersaSTAT42AwithLCILimits()
            : base()
		{
			//New VersaSTAT4 Current Limits
			this.MaxAppliedCurrent = 0.2;
			this.MinAppliedCurrent = -0.2;
			// The names list has one more entry than the values list, the leading "Auto"; without
			// it, each name lines up with a value below, for example "200mA" with 0.2 and "4pA"
			// with 0.000000000004.
			this.CurrentRanges = new string[] {"Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA"};
			this.CurrentRangeValues = new double[]{0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002, 0.0000002, 0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 0.000000000004};
		}

        /// <summary>
        /// A new array is built on each access.
        /// </summary>
        override public string[] EISCurrentRanges { get { return new string[] {"Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA"}; } }
        override public bool IsLCIAttached { get { return true; } }
        override public string[] CurrentUnits { get { return new string[] {"Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)"}; } }
        override public string[] LCIBandwidthLimits { get { return new string[] { "Auto", "Normal", "Slow", "Very Slow" }; } }
        override public string[] BandwidthLimits { get { return new string[] {"Auto", "High Stability", "High Speed"}; } }
        override public bool IsInternalCellSupported { get { return false; } }
        override public double MinCurrentStepHeight { get { return 0.000000000000001; } }
        /// <summary>
        /// Overrides the 1.0 returned by VersaSTAT42ALimits.
        /// </summary>
        override public double MaxACRMSAmps { get { return 0.2; } }

    }
}
