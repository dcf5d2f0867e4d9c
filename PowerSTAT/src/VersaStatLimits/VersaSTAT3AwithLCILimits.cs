using PowerSTAT;

namespace VersaStatLimits
{
    /// <summary>
    /// Summary description for VersaSTAT3AwithLCILimits.
    /// </summary>
    public class VersaSTAT3AwithLCILimits : VersaSTAT32AwithLCILimits
    {
        public VersaSTAT3AwithLCILimits()
        {
            // The base constructor runs first, so this name replaces any name set there.
            m_strName = "VersaSTAT 3A";
        }
    }
}
