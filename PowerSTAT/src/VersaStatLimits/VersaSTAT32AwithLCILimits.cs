namespace VersaStatLimits
{
	/// <summary> This is CAL verision of VS when used with LCI attached </summary>
	public class VersaSTAT32AwithLCILimits : VersaSTAT32ALimits
	{
		/// <summary>Constructor</summary>
    	public VersaSTAT32AwithLCILimits()
		{
			// The ±0.2 A limits match the largest range, 200mA.
			MaxAppliedCurrent = 0.2;  // in amps
			MinAppliedCurrent = -0.2; // in amps
			CurrentRanges = new string[] {"Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA"};
			// Has no entry for "Auto", so value i matches name i+1: "200mA" is 0.2 and "4pA" is
			// 4e-12 A.
			CurrentRangeValues = new double[] {0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002, 0.0000002, 0.00000002, 0.000000002, 0.0000000002, 0.00000000002, 0.000000000004};
		}
        /// <summary>Returns EIS specific list of current ranges that are supported.</summary>
        public override string[] EISCurrentRanges
        {
            get
            {
                // The same ranges as CurrentRanges, built as a new array on each get.
                return new string[] {"Auto", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA", "20nA", "2nA", "200pA", "20pA", "4pA"};
            }
        }
		/// <summary>Determines if LCI is attached</summary>
		public override bool IsLCIAttached
		{
			get
			{
				// Always true, as this class describes the instrument with the LCI fitted.
				return true;
			}
		}
		/// <summary>Returns current units </summary>
		public override string[] CurrentUnits
		{
			get
			{
				return new string[]{"Current (A)", "Current (mA)", "Current (uA)", "Current (nA)", "Current (pA)"};
			}
		}
		/// <summary>Determines the correct boundries when LCI is attached in the LCI Bandwidht dropdown.</summary>
		public override string[] LCIBandwidthLimits
		{
			get
			{
				return new string[] { "Auto", "Normal", "Slow", "Very Slow" };
			}
		}
		/// <summary>Determines the correct boundries when LCI is attached in the bandwidth dropdown.</summary>
		public override string[] BandwidthLimits
		{
			get
			{
				return new string[] { "Auto", "High Stability", "High Speed" };
			}
		}
		/// <summary>Determines is internal cell is supported</summary>
		public override bool IsInternalCellSupported
		{
			get
			{
				return false;
			}
		}
		/// <summary>Determines the correct boundries when LCI is attached in the potentiostat filter dropdown.</summary>
		public override string[] Filters 
		{ 
			get { return new string[] { "Auto", "None", "200kHz", "1kHz", "100Hz", "10Hz", "1Hz" }; }
		}
		/// <summary>Min current step height </summary>
		public override double MinCurrentStepHeight
		{
			// 1e-15 A.
			get { return 0.000000000000001; }
		}				
		/// <summary>Max theoretical RMS value we can support</summary>
		public override double MaxACRMSAmps
		{
			get { return 0.2; }
		}
	}
}
