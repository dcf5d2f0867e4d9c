namespace VersaStatLimits
{
    /// <summary>
    /// PMC-2000A: the PMC-2000 limits with the wider 30 V potential range the instrument is set
    /// to before a DC output (SVRT 30), so a single step may span 20 V. PMC2000AwithLCILimits
    /// sets the step height back to 10 V for the low current interface; P3KADXCH2Limits and
    /// BRILAVEL3000A take these limits under their own names.
    /// </summary>
    public class PMC2000ALimits : PMC2000Limits
    {
        public PMC2000ALimits()
            : base()
        {
            m_strName = "PMC-2000A";
        }

        public override double MaxStepHeight
        {
            get { return 20; } // 20V
        }
    }
}
