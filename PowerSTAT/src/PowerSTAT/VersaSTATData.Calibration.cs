namespace PowerSTAT
{
	public partial class VersaSTATData : Data
	{
		/// <summary>
		/// The instrument's DC gain calibration of the E1 channel.
		/// </summary>
		internal DCGainCalibrationTechniqueType2 DCGainCalibrationE1
		{
			get { return m_DCGainCalibrationE1; }
		}

		/// <summary>
		/// The instrument's DC gain calibration of the E2 channel (E1's when E2 has none).
		/// </summary>
		internal DCGainCalibrationTechniqueType2 DCGainCalibrationE2
		{
			get { return m_DCGainCalibrationE2; }
		}

		/// <summary>
		/// The AC calibrations read from the instrument.
		/// </summary>
		internal PStatACCalibrationTechniqueType2 DevicePStatACCalibrationE1
		{
			get { return m_DevicePStatACCalibrationE1; }
		}

		internal PStatACCalibrationTechniqueType2 DevicePStatACCalibrationE2
		{
			get { return m_DevicePStatACCalibrationE2; }
		}

		internal GStatACCalibrationTechniqueType2 DeviceGStatACCalibrationE1
		{
			get { return m_DeviceGStatACCalibrationE1; }
		}

		internal GStatACCalibrationTechniqueType2 DeviceGStatACCalibrationE2
		{
			get { return m_DeviceGStatACCalibrationE2; }
		}

		/// <summary>
		/// The AC calibrations the data is corrected with: the instrument's when an experiment
		/// starts, those stored in the file when one is loaded.
		/// </summary>
		internal PStatACCalibrationTechniqueType2 FilePStatACCalibrationE1
		{
			get { return m_FilePStatACCalibrationE1; }
			set { m_FilePStatACCalibrationE1 = value; }
		}

		internal PStatACCalibrationTechniqueType2 FilePStatACCalibrationE2
		{
			get { return m_FilePStatACCalibrationE2; }
			set { m_FilePStatACCalibrationE2 = value; }
		}

		internal GStatACCalibrationTechniqueType2 FileGStatACCalibrationE1
		{
			get { return m_FileGStatACCalibrationE1; }
			set { m_FileGStatACCalibrationE1 = value; }
		}

		internal GStatACCalibrationTechniqueType2 FileGStatACCalibrationE2
		{
			get { return m_FileGStatACCalibrationE2; }
			set { m_FileGStatACCalibrationE2 = value; }
		}
	}
}
