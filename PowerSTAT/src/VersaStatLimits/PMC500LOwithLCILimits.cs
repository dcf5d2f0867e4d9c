/*
 * Holds the limits for a PMC500LO with an LCI attached. The constructor widens applied current to
 * ±200 mA and sets a 13-entry current range list, from "Auto" down to "4pA", with its numeric
 * values. The overrides report an attached LCI, no internal cell, extra bandwidth and unit
 * choices, a 1e-15 A step floor and a 0.2 A AC RMS cap.
 */
namespace VersaStatLimits
{
    public class PMC500LOwithLCILimits : PMC500LOLimits
    {
        public PMC500LOwithLCILimits()
        {
            MaxAppliedCurrent = 200e-3;
            MinAppliedCurrent = -200e-3;
            CurrentRanges = new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA",
                                                "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };

            // Twelve values with no entry for "Auto", so each value lines up with the name one
            // place later, e.g. 0.2 with "200mA" and 0.000000000004 with "4pA".
            CurrentRangeValues = new double[] { 0.2, .02, .002, .0002, 0.00002, 0.000002, 0.0000002, 
                                                    0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 
                                                    0.000000000004 };
        }

        #region Overrides

        /// <summary>
        /// Each read builds a new array matching CurrentRanges, so a caller that changes it does
        /// not affect later reads.
        /// </summary>
        public override string[] EISCurrentRanges
        {
            get
            {
                return new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA",
                                                "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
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
                // Labels step down by a factor of 1000 each, from amps to picoamps.
                return new string[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" };
            }
        }

        public override string[] LCIBandwidthLimits
        {
            get
            {
                return new string[] { "Auto", "Normal", "Slow", "Very Slow" };
            }
        }

        public override string[] BandwidthLimits
        {
            get
            {
                return new string[] { "Auto", "High Stability", "High Speed" };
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
            // 1e-15 A is far below the smallest range of 4 pA.
            get { return 1e-15; }
        }

        public override double MaxACRMSAmps
        {
            get
            {
                return 0.2;
            }
        }
        #endregion
    }
}
