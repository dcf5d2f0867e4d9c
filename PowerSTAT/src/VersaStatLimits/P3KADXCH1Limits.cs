/*
 * Inherits every PMC-1000 limit unchanged and only sets the name P3KA-DX-CH1.
 */
namespace VersaStatLimits
{
    public class P3KADXCH1Limits : PMC10002ALimits
    {
        public P3KADXCH1Limits()
            : base()
        {
            m_strName = "P3KA-DX-CH1";
        }
    }
}
