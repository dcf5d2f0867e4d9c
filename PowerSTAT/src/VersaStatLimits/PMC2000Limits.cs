/*
 * Sets the limits for a PMC10002ALimits configuration whose IsLCIAttached reports true. The
 * constructor narrows applied current to ±0.2 A and swaps in current-range tables that reach down
 * to 4 pA. The property overrides return fixed lists and values for EIS ranges, units, bandwidth
 * and step size.
 */
using System.Windows.Forms;

namespace VersaStatLimits
{
    public class PMC10002AwithLCILimits : PMC10002ALimits
    {
        public PMC10002AwithLCILimits()
        {
            MaxAppliedCurrent = 0.2;
            MinAppliedCurrent = -0.2;
            // The label list starts with "Auto", so it holds one more entry than the value list.
            // Each later label lines up with the value one index lower: "20mA" sits at label 2 and
            // 0.02 at value 1.
            CurrentRanges = new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            CurrentRangeValues = new double[] { 0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002, 0.0000002, 0.00000002, 2e-9, 2e-10, 2e-11, 4e-12 };
        }

        public override string[] EISCurrentRanges
        {
            get
            {
                // A new array is built on every get, so a caller that edits the returned list
                // leaves later callers unaffected.
                return new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            }
        }

        public override bool IsLCIAttached
        {
            get
            {
                return true;
            }
        }

        public override string[] CurrentUnits
        {
            get
            {
                return new string[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" };
            }
        }

        public override string[] BandwidthLimits
        {
            get
            {
                // This list applies without the LCI; LCIBandwidthLimits below supplies the
                // separate choices for the low-current path.
                return new string[] { "Auto", "High Stability", "High Speed" };
            }
        }


        public override string[] LCIBandwidthLimits
        {
            get
            {
                return new string[] { "Auto", "Normal", "Slow", "Very Slow" };
            }
        }

        public override bool IsInternalCellSupported
        {
            get
            {
                return false;
            }
        }

        public override double MinCurrentStepHeight
        {
            get
            {
                // The smallest step is 1e-15, well below the lowest 4 pA range.
                return 1e-15;
            }
        }

        public override double MaxACRMSAmps
        {
            get
            {
                return 0.2;
            }
        }
    }
}
