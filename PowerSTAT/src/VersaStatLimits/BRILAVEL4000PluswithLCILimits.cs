/*
 * Narrows its parent to low-current limits. The constructor runs after both parent constructors
 * and replaces the applied-current limits and the current ranges. The overrides shift the
 * selectable lists toward picoamps and femtoamps, report IsLCIAttached as true and turn off
 * internal cell selection.
 */
using System;

namespace VersaStatLimits
{
    public class BRILAVEL4000PluswithLCILimits : BRILAVEL4000PlusLimits
    {
        public BRILAVEL4000PluswithLCILimits()
            : base()
        {
            // With ±0.02 A, the inherited MaxACRMSAmps gives round(0.02 × 0.707, 3) = 0.014.
            MaxAppliedCurrent = 0.02;
            MinAppliedCurrent = -0.02;

            CurrentRanges = new String[] { "Auto", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA", "400fA", "80fA" };
            // These values pair with CurrentRanges shifted by one past "Auto". "80fA" is 8e-14 A,
            // so MaxPIFRCompensation returns 10 / 8e-14 = 1.25e14 for it.
            CurrentRangeValues = new double[] { .020, .002, .0002, .00002, .000002, .0000002, .00000002, .000000002, .0000000002, .00000000002, .000000000004, .0000000000004, .00000000000008 };
        }

        public override String[] EISCurrentRanges
        {
            get
            {
                // This list stops at 4pA and drops the two smallest entries of CurrentRanges.
                return new String[] { "Auto", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            }
        }

        public override bool IsLCIAttached
        {
            get { return true; }
        }

        public override String[] CurrentUnits
        {
            get { return new String[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" }; }
        }

        public override String[] LCIBandwidthLimits
        {
            get { return new String[] { "Auto", "Normal", "Slow", "Very Slow" }; }
        }

        public override string[] BandwidthLimits
        {
            get { return new String[] { "Auto", "High Stability", "High Speed" }; }
        }

        public override bool IsInternalCellSupported
        {
            get { return false; }
        }

        public override double MinCurrentStepHeight
        {
            get { return 1e-15; } // 1fA
        }

        /// <summary>
        /// This value is derived from the applied current limits the way the
        /// base property is.
        /// </summary>
        public override double MaxACRMSAmps
        {
            get { return base.MaxACRMSAmps; }
        }
    }
}
