namespace VersaStatLimits
{
	/// <summary>
	/// Summary description for BRILAVEL4000ALimits.
	/// </summary>
	public class BRILAVEL4000ALimits : BRILAVEL4000PlusLimits
	{
        /// <summary>
        /// Every limit comes from BRILAVEL4000PlusLimits; only m_strName changes.
        /// </summary>
        public BRILAVEL4000ALimits()
        {
            m_strName = "BRILAVEL4000A";
        }
	}
}
