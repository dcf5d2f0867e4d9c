// Stand-in for the outside licence library (CyrivikAMT.Activation) that the instrument upgrade
// dialog checks activation codes with. No registry serves that library, so this stand-in always
// refuses: LicenceData grants no features for any code and IsLicenceDataValid is false for every
// code. It defines no code format and makes no keys.
using System;

namespace CyrivikAMT.Activation
{
	/// <summary>
	/// Checks activation codes; this stand-in accepts none.
	/// </summary>
	public class Licensing
	{
		public Licensing()
		{
		}

		/// <summary>
		/// Always false: the stand-in validates no code.
		/// </summary>
		public bool IsLicenceDataValid(LicenceData licenceData)
		{
			return false;
		}
	}

	/// <summary>
	/// The data an activation code carries; this stand-in reads nothing from the code and grants
	/// no features to no unit.
	/// </summary>
	public class LicenceData
	{
		public LicenceData(string strCode)
		{
		}

		/// <summary>
		/// Features granted by the code: none.
		/// </summary>
		public UInt64 Features
		{
			get { return 0; }
		}

		/// <summary>
		/// Serial number of the unit the code is for: none (0).
		/// </summary>
		public uint UnitID
		{
			get { return 0; }
		}
	}
}
