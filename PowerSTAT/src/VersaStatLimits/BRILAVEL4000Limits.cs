/*
 * Describes a four-amp instrument model. The constructor runs after the base constructor and
 * overwrites the base defaults. The virtual properties that differ are overridden, and everything
 * else is inherited unchanged.
 */
using System;

namespace VersaStatLimits
{
    public class BRILAVEL4000Limits: Limits
    {
        public BRILAVEL4000Limits()
            : base()
        {
            m_strName = "BRILAVEL4000";
            MaxAppliedCurrent = 4.0;
            MinAppliedCurrent = -4.0;
            // This list widens the base ranges at both ends. With ±4.0 A of applied current, the
            // inherited MaxACRMSAmps gives 4.0 × 0.707 = 2.828.
            CurrentRanges = new String[] { "Auto", "20A", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "40pA" };
            // This array holds one entry fewer than CurrentRanges because "Auto" has no value, so
            // value i-1 belongs to range name i. For example, "40pA" maps to 4e-11 A, and
            // MaxPIFRCompensation returns 10 / 4e-11 = 2.5e11 for it.
            CurrentRangeValues = new double[] { 20.0, 2.0, .2, .02, .002, .0002, .00002, .000002, .0000002, .00000002, .000000002, .0000000002, .00000000004 };
        }

        public override double MinStepWidth
        {
            get { return 0.000001; } // 1uS
        }

        public override String[] Electrometer
        {
            get
            {
                return new String[] { "Single Ended", "Differential" };
            }
        }

        public override string[] Filters
        {
            get { return new String[] {"Auto", "None", "200kHz", "50kHz", "10kHz", "1kHz", "100Hz", "10Hz", "1Hz"}; }
        }

        public override string[] BandwidthLimits
        {
            get { return new String[] { "Auto", "High Stability", "High Speed", "100kHz", "10kHz", "1kHz", "100Hz" }; }
        }

        public override String[] EISCurrentRanges
        {
            get
            {
                return new String[] { "Auto", "20A", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA" };
            }
        }

        public override double MaxFrequency
        {
            get { return 5000000; } // 5000kHz
        }

        public override double MinACRMSVolts
        {
            get { return 0.05; } // 50mV
        }
    }
}
