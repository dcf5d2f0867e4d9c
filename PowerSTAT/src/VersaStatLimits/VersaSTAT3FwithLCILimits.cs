/*
 * Changes the VersaSTAT3F limits to those that apply with an LCI attached. The base constructor
 * runs first, then this one sets the applied current to ±0.2 A and extends the current ranges down
 * to 4 pA. The overrides report the LCI as attached, drop internal cell support, shorten the
 * bandwidth options to three and add four LCI bandwidth options. They also add a pA current unit,
 * set a 1E-15 minimum current step and cap the AC RMS current at 0.2 A.
 */
using WinUsbInterface;
using FileInfo = VersaStatCommonDefinitions.FileInfo;


namespace VersaStatLimits
{
    public class VersaSTAT3FwithLCILimits : VersaSTAT3FLimits
    {
        public VersaSTAT3FwithLCILimits() : base()
        {
            MaxAppliedCurrent = 0.2;
            MinAppliedCurrent = -0.2;
            CurrentRanges = new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" };
            // As with the labels, Auto has no value, so each value sits one index before its
            // label: 4pA is label 12 and value 11, 4E-12.
            CurrentRangeValues = new double[] { 0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002, 0.0000002, 0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 0.000000000004 };
        }

        public override string[] EISCurrentRanges { get { return new string[] { "Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA" }; } }
        public override bool IsLCIAttached { get { return true; } }

        public override string[] CurrentUnits { get { return new string[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)" }; } }

        public override string[] LCIBandwidthLimits {get{return new string[] { "Auto", "Normal", "Slow", "Very Slow" };}}
        public override string[] BandwidthLimits {get{return new string[] { "Auto", "High Stability", "High Speed" };}}

        public override bool IsInternalCellSupported
        {
            get{return false;}
        }


        public override double MinCurrentStepHeight { get { return 1E-15; } }

        public override double MaxACRMSAmps { get { return 0.2; } }

    }
}
