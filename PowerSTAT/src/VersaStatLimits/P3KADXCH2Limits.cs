/*
 * Declares three limits classes; each inherits all of its base class's limits unchanged, and its
 * constructor only replaces the name string with its own.
 */
namespace VersaStatLimits
{
    public class BRILAVEL3000AwithLCILimits : PMC2000AwithLCILimits
    {
        public BRILAVEL3000AwithLCILimits()
        {
            m_strName = "BRILAVEL3000A";
        }
    }
    public class P3KADXCH2Limits : PMC2000ALimits
    {
        public P3KADXCH2Limits()
        {
            // The stored name uses hyphens, unlike the class identifier.
            m_strName = "P3KA-DX-CH2";
        }
    }
    public class P3KADXCH1withLCILimits : PMC10002AwithLCILimits
    {
        public P3KADXCH1withLCILimits()
        {
            m_strName = "P3KA-DX-CH1";
        }
    }
}
