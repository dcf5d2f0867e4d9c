/*
 * Describes the limits of a PMC500HILimits device fitted with a low-current interface. It extends
 * the current ranges down to picoamps and reports the interface as attached. The constructor
 * replaces the inherited applied-current bounds and range tables. The overridden properties return
 * fixed lists and values that callers read in place of the base ones.
 */
using System;

namespace VersaStatLimits
{
	public class PMC500HIwithLCILimits: PMC500HILimits
	{        
        public PMC500HIwithLCILimits()
        {
            MaxAppliedCurrent = 0.2;
            MinAppliedCurrent = -0.2;

            CurrentRanges = new string[]{ "Auto", "200mA", "20mA", "2mA", "200uA", "20uA",
                                          "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };

            // Holds one value per entry of CurrentRanges after its leading "Auto", so name index i
            // maps to value index i-1; for example "200mA" at index 1 pairs with 200E-3.
            CurrentRangeValues = new double[] { 200E-3, 20E-3, 2E-3, 200E-6, 20E-6,
                                                2E-6, 200E-9, 20E-9, 2E-9, 200E-12, 20E-12, 4E-12 };
        }

        public override bool IsLCIAttached
        {
            get{ return true; }
        }

        /// <summary>
        /// This getter and the other array getters build a new array on every call, so a caller
        /// changing the returned array affects no other caller.
        /// </summary>
        public override string[] CurrentUnits 
        {
            get
            { 
                return new string[]{"Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)"}; 
            }
        }

        public override String[] EISCurrentRanges
        {
            get { 
                return new String[]{ "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            }
        }

        public override String[] LCIBandwidthLimits
        {
            get{ return new String[]{ "Auto", "Normal", "Slow", "Very Slow" }; }
        }

        public override String[] BandwidthLimits
        {
            get{ return new String[]{ "Auto", "High Stability", "High Speed"  }; }
        }

        public override bool IsInternalCellSupported
        {
            get{ return false; }
        }

        public override double MinCurrentStepHeight
        {
            get { return 1E-15; }
        }

        public override double MaxACRMSAmps
        {
            get { return 0.2; }
        }
    }
}
