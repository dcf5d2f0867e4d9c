namespace PowerSTAT
{
	/// <summary>
	/// Masks of the status word each measured point carries (see the ci... constants in
	/// VersaSTATData.cs for the other bits). Bits 0-3 hold the current range index, bits 4-5 the
	/// E channel gain code and bits 6-7 the I channel gain code.
	/// </summary>
	public enum StatusBits : uint
	{
		STATUS_BIT0_3 = 0x0000000F,
		STATUS_BIT4_5 = 0x00000030,
		STATUS_BIT6_7 = 0x000000C0,
		STATUS_BIT12 = 0x00001000,
		STATUS_BIT14 = 0x00004000,
		STATUS_BIT17 = 0x00020000,
		STATUS_BIT20 = 0x00100000,
	}

	/// <summary>
	/// Conditions of a measuring channel, flagged in a point's status words. OVERRANGE and
	/// OVERLOAD are the ADC-out-of-range and front-end-overload bits VersaSTATData.cs names
	/// (ciADCOutOfRange, ciFrontEndOverload). The other flags are named by no file; they sit on
	/// bits that nothing else in a status word uses.
	/// </summary>
	public enum ChannelStatus : uint
	{
		OVERRANGE = 0x00000100,
		OVERLOAD = 0x00000200,
		OPEN_CELL = 0x00008000,
		HARDWARE_START_GAIN = 0x00040000,
		HARDWARE_START_FREQ = 0x00200000,
		NADC_CLIPPED = 0x00400000,
		ADC_OVERLOAD = 0x00800000,
	}

	/// <summary>
	/// Kinds of point, flagged in a point's status word. INVALID_DATA_POINT is the hardware-change
	/// bit (ciHardwareChange), whose points are hidden unless the option to show them is on;
	/// GSTAT_DATA_POINT is the galvanostatic-mode bit (ciPStatGStatMode).
	/// </summary>
	public enum MeasurementStatus : uint
	{
		INVALID_DATA_POINT = 0x00000400,
		GSTAT_DATA_POINT = 0x00002000,
	}

	/// <summary>
	/// Channel gain codes of status bits 4-5 (E) and 6-7 (I): code 1 divides the reading by 0.2,
	/// 2 by 0.1 and 3 by 0.02 (VersaStatDataListener IToADC).
	/// </summary>
	public enum Gains
	{
		ONE = 0,
		FIVE = 1,
		TEN = 2,
		FIFTY = 3,
	}

	/// <summary>
	/// Instrument options as bits of Device.Capabilities; each is the bit of the matching
	/// VersaStatCommonDefinitions.CAPABILITIES_ constant. The model options -100 to -400 are the
	/// CAPABILITIES_MODEL_100 to _400 bits. No capability constant names an internal advanced
	/// auxiliary interface, so AdvAuxInternal is a bit no capability uses.
	/// </summary>
	[System.Flags]
	public enum EOption : uint
	{
		PowerCompliance = 0x00000001,
		ElectrometerMode = 0x00000002,
		HighGainChannel = 0x00000004,
		Floating = 0x00000008,
		FRA = 0x00000010,
		AdvAuxExternal = 0x00000080,
		Booster = 0x00000100,
		DifferentialAuxInput = 0x00004000,
		AdvAuxInternal = 0x40000000,
	}
}
