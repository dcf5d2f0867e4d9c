/*
 * Adds nothing; its constructor only runs PMC1000Limits, so every value matches it.
 */
namespace VersaStatLimits
{
    public class PMC10002ALimits : PMC1000Limits
    {
        public PMC10002ALimits()
            : base()
        {
        }
    }
}
