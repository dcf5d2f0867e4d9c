/*
 * Sets limits for a PMC-200 instrument. The constructor stores the name, caps applied current at
 * ±1 A and sets current ranges from 2 A down to 2 uA. The property overrides return fixed values
 * for step width, electrometer, filter, bandwidth, EIS ranges, frequency span and AC voltage, and
 * report that no internal cell is supported.
 */
using System.Windows.Forms;

namespace VersaStatLimits
{
    public class PMC200Limits : Limits
    {
        public PMC200Limits()
        {
            m_strName = "PMC-200";
            MaxAppliedCurrent = 1;
            MinAppliedCurrent = -1;
            // The 2A range is listed although applied current is capped at ±1 A. "Auto" has no
            // entry in the value list, so "2A" pairs with value 2 at index 0.
            CurrentRanges = new string[] { "Auto", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA" };
            CurrentRangeValues = new double[] { 2, 0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002 };
        }

        public override double MinStepWidth
        {
            get
            {
                return 4E-6;
            }
        }

        public override string[] Electrometer
        {
            get
            {
                // These are single-entry lists, so "Differential" and "None" are the only choices
                // offered.
                return new string[] { "Differential" };
            }
        }

        public override string[] Filters
        {
            get
            {
                return new string[] { "None" };
            }
        }

        public override string[] BandwidthLimits
        {
            get
            {
                return new string[] {"Full", "100kHz", "10kHz", "1kHz", "100Hz" };
            }
        }

        public override string[] EISCurrentRanges
        {
            get
            {
                // It holds the same entries as CurrentRanges, but it is a separate array built
                // fresh on each get.
                return new string[] { "Auto", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA" };
            }
        }

        public override double MinFrequency
        {
            get
            {
                // Together with MaxFrequency this gives a span of 0.001 to 100000.
                return 0.001;
            }
        }

        public override double MaxFrequency
        {
            get
            {
                return 100000;
            }
        }

        public override double MaxACRMSVolts
        {
            get
            {
                return 7070;
            }
        }

        public override bool IsInternalCellSupported
        {
            get
            {
                return false;
            }
        }
    }
}
