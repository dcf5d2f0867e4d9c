namespace VersaStatLimits
{
    /// <summary>
    /// PMC-500/LO: the low-current build of the PMC-500. Where the /HI stops at 2uA, the /LO has
    /// no 2A range and goes down to 4nA, so the applied current is held to plus or minus 200 mA.
    /// </summary>
    public class PMC500LOLimits : Limits
    {
        public PMC500LOLimits()
        {
            m_strName = "PMC-500/LO";
            MaxAppliedCurrent = 0.2;
            MinAppliedCurrent = -0.2;
            // 10 names give 9 values; "4nA" pairs with 4e-9.
            CurrentRanges = new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "4nA" };
            CurrentRangeValues = new double[] { 0.2, 0.02, 0.002, 0.0002, 0.000020, 0.000002, 0.0000002, 0.00000002, 0.000000004 };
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

        public override string[] EISCurrentRanges
        {
            get { return new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "4nA" }; }
        }

        public override double MaxACRMSAmps
        {
            get { return 0.2; }
        }
    }
}
