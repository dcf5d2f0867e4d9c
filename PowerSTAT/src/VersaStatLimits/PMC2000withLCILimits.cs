namespace VersaStatLimits
{
    /// <summary>
    /// PMC-2000 with the low current interface: applied current held to plus or minus 200 mA and
    /// the ranges extended down to 4 pA. The name stays "PMC-2000" from the base constructor.
    /// </summary>
    public class PMC2000withLCILimits : PMC2000Limits
    {
        public PMC2000withLCILimits()
        {
            MaxAppliedCurrent = 0.2; // 0.2 Amps
            MinAppliedCurrent = -0.2; // -0.2 Amps
            CurrentRanges = new string[] {  "Auto", "200mA", 
                                            "20mA", "2mA", "200uA", "20uA", "2uA", 
                                            "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            // 13 names with "Auto" give 12 values, down to 4e-12 for "4pA".
            CurrentRangeValues = new double[] { 0.2, 
                                                0.02, 0.002, 0.0002, 0.000020, 0.000002, 
                                                0.0000002, 0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 0.000000000004 };
        }

        public override string[] EISCurrentRanges
        {
            get { return new string[] {  "Auto", "200mA", 
                                            "20mA", "2mA", "200uA", "20uA", "2uA", 
                                            "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" }; }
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
            get { return 1e-15; }
        }

        public override double MaxACRMSAmps
        {
            get { return 0.2; }
        }
    }
}
