/*
 * Keeps the PMC2000withLCILimits behaviour and changes only the instrument name it stores.
 */
using System.Windows.Forms;

namespace VersaStatLimits
{
    public class BRILAVEL3000withLCILimits : PMC2000withLCILimits
    {
        public BRILAVEL3000withLCILimits()
        {
            m_strName = "BRILAVEL3000";
        }
    }
}
