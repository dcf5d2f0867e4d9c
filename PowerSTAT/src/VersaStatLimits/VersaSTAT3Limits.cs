/*
 * Sets the VersaSTAT name on the Limits base. The 2A subclass inherits that name, widens applied
 * current to ±2 A and caps MaxACRMSAmps at 1.
 */
using System.Windows.Forms;

namespace VersaStatLimits
{
    public class VersaSTAT3Limits : Limits
    {
        public VersaSTAT3Limits()
        {
            m_strName = "VersaSTAT";
        }
    }

    public class VersaSTAT32ALimits: VersaSTAT3Limits
    {
        public VersaSTAT32ALimits()
        {
            MaxAppliedCurrent = 2;
            MinAppliedCurrent = -2;
        }

        public override double MaxACRMSAmps
        {
            get
            {
                return 1;
            }
        }
    }
    
}
