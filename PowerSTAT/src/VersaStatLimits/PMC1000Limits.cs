/*
 * Gives the fixed limits for the PMC-1000: applied current from -2 A to +2 A, eleven current range
 * labels, seven filter and seven bandwidth options, a 2 microsecond minimum step width and a 1 A
 * maximum AC RMS current. The constructor sets the name and the current fields on top of whatever
 * the base Limits constructor set.
 */
using VersaStatLimits;
using WinUsbInterface;
using FileInfo = VersaStatCommonDefinitions.FileInfo;

namespace VersaStatLimits
{
    public class PMC1000Limits : Limits
    {
        public PMC1000Limits() :base()
        {
            m_strName = "PMC-1000";
            MaxAppliedCurrent = 2.0;
            MinAppliedCurrent = -2.0;
            CurrentRanges = new string[] {"Auto", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "4nA" };
            // The values list has one entry fewer than the labels, because Auto has no value, so
            // CurrentRangeValues[i] matches CurrentRanges[i+1]; 2mA is label 4 and value 3, which
            // is 0.002.
            CurrentRangeValues = new double[] {2.0, 0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002, 0.0000002, 0.00000002, 0.000000004 };
        }

        public override double MinStepWidth { get { return 2E-6; } }

        public override string[] Filters { get { return new string[] { "Auto", "None", "200kHz", "1kHz", "100Hz", "10Hz", "1Hz" }; } }
        public override string[] BandwidthLimits { get { return new string[] { "Auto", "High Stability", "High Speed", "100kHz", "10kHz", "1kHz", "100Hz" }; } }

        public override double MaxACRMSAmps { get { return 1.0; } }
    }
}
