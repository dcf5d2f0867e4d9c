/*
 * Reuses PMC2000Limits unchanged; the constructor only assigns a different name.
 */
namespace VersaStatLimits
{
    public class BRILAVEL3000Limits : PMC2000Limits
	{
        public BRILAVEL3000Limits()
		{
            m_strName = "BRILAVEL3000";
		}
	}
}
