namespace VersaStatLimits
{
    /// <summary>
    /// VersaSTAT 3F: the floating VersaSTAT 3. Keeps the VersaSTAT 3 current limits and adds the
    /// finer filters and the fixed-frequency bandwidth limits, which VersaSTAT3FwithLCILimits
    /// leaves out again.
    /// </summary>
    public class VersaSTAT3FLimits : VersaSTAT3Limits
    {
        public VersaSTAT3FLimits()
            : base()
        {
            m_strName = "VersaSTAT 3F";
        }

        public override string[] Filters
        {
            get { return new string[] { "Auto", "None", "200kHz", "1kHz", "100Hz", "10Hz", "1Hz" }; }
        }

        public override string[] BandwidthLimits
        {
            get { return new string[] { "Auto", "High Stability", "High Speed", "100kHz", "10kHz", "1kHz", "100Hz" }; }
        }
    }
}
