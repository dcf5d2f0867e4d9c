using System;

namespace PowerSTAT
{
	/// <summary>
	/// Stands beside the licence stand-in (stubs/CyrivikAMT): InstrumentUpgrade reaches these
	/// methods only after an activation code has passed the licence check, which the stand-in never
	/// lets happen. No file of the program holds the scheme that encrypts the UPGR command, so none
	/// is written here: both methods refuse, and no UPGR command can be built or sent.
	/// </summary>
	public class InstrumentUpgradeCalculations
	{
		public InstrumentUpgradeCalculations()
		{
		}

		/// <summary>
		/// Refuses: the encryption scheme of the upgrade command is not available.
		/// </summary>
		public uint[] EncryptCapability(char[] acCommand, uint uiSerialNumber)
		{
			throw new NotSupportedException("The instrument upgrade command cannot be built.");
		}

		/// <summary>
		/// Refuses: the encryption scheme of the upgrade command is not available.
		/// </summary>
		public string ConstructOutuputCommand(uint[] auiEncrypted, Device device)
		{
			throw new NotSupportedException("The instrument upgrade command cannot be built.");
		}
	}
}
