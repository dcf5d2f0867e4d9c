namespace VersaStatLimits
{
    /// <summary>
    /// PMC-2000 limits. The file PMC2000Limits.cs holds PMC10002AwithLCILimits, so this class
    /// lives here. The ranges and applied current are those of the PMC-1000 it shares its front
    /// end with; BRILAVEL3000Limits takes every limit from here and only renames it.
    /// </summary>
    public class PMC2000Limits : Limits
    {
        public PMC2000Limits()
            : base()
        {
            m_strName = "PMC-2000";
            MaxAppliedCurrent = 2.0;
            MinAppliedCurrent = -2.0;
            // "Auto" has no value, so CurrentRangeValues[i] belongs to CurrentRanges[i + 1]; e.g.
            // "2A" is 2.0 and "4nA" is 4e-9.
            CurrentRanges = new string[] { "Auto", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "4nA" };
            CurrentRangeValues = new double[] { 2.0, 0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002, 0.0000002, 0.00000002, 0.000000004 };
        }

        public override double MinStepWidth
        {
            get { return 2e-6; }
        }

        public override string[] Filters
        {
            get { return new string[] { "Auto", "None", "200kHz", "1kHz", "100Hz", "10Hz", "1Hz" }; }
        }

        public override string[] BandwidthLimits
        {
            get { return new string[] { "Auto", "High Stability", "High Speed", "100kHz", "10kHz", "1kHz", "100Hz" }; }
        }

        public override double MaxACRMSAmps
        {
            get { return 1.0; }
        }
    }
}
