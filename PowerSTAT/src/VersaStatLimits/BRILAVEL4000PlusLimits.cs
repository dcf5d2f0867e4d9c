/*
 * Keeps every setting of its parent except the reported name and a maximum frequency raised to 10
 * MHz.
 */
namespace VersaStatLimits
{
    public class BRILAVEL4000PlusLimits : BRILAVEL4000Limits
    {
        public BRILAVEL4000PlusLimits()
            : base()
        {
            m_strName = "BRILAVEL4000Plus";
        }

        public override double MaxFrequency
        {
            get { return 10000000; } // 10000kHz
        }
    }
}
