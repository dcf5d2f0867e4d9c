using System;

namespace PowerSTAT
{
	/// <summary>
	/// An impedance point (magnitude, phase in degrees) handed to one instrument family's AC
	/// correction, with the frequency, current range and status it was measured at.
	/// The correction tables of these families are in no file of the program, so each family's
	/// class keeps the magnitude and the phase as measured.
	/// </summary>
	internal abstract class ACPointCalibration
	{
		private double m_dMagnitude;
		private double m_dPhase;

		protected ACPointCalibration(double dMagnitude, double dPhase)
		{
			m_dMagnitude = dMagnitude;
			m_dPhase = dPhase;
		}

		/// <summary>
		/// The magnitude as measured: no correction table exists for this family.
		/// </summary>
		public double Magnitude
		{
			get { return m_dMagnitude; }
		}

		/// <summary>
		/// The phase in degrees as measured: no correction table exists for this family.
		/// </summary>
		public double Phase
		{
			get { return m_dPhase; }
		}

		/// <summary>
		/// Magnitude times the cosine of the phase.
		/// </summary>
		public double Real
		{
			get { return Magnitude * Math.Cos(Phase * Math.PI / 180.0); }
		}

		/// <summary>
		/// Magnitude times the sine of the phase.
		/// </summary>
		public double Imaginary
		{
			get { return Magnitude * Math.Sin(Phase * Math.PI / 180.0); }
		}
	}

	/// <summary>
	/// AC correction of the 4000 family (range given as an index). Its correction table is in no
	/// file, so it keeps the magnitude and the phase as measured.
	/// </summary>
	internal class Calibrate4000HF : ACPointCalibration
	{
		public Calibrate4000HF(double dMagnitude, double dPhase, double dFrequency, int iIRange, uint uiStatus)
			: base(dMagnitude, dPhase)
		{
		}
	}

	/// <summary>
	/// AC correction of the low-current interface (range given as an index). Its correction table
	/// is in no file, so it keeps the magnitude and the phase as measured.
	/// </summary>
	internal class CalibrateLCI : ACPointCalibration
	{
		public CalibrateLCI(double dMagnitude, double dPhase, double dFrequency, int iIRange, uint uiStatus)
			: base(dMagnitude, dPhase)
		{
		}
	}

	/// <summary>
	/// AC correction of the PMC-1000 family (range given as an index). Its correction table is in
	/// no file, so it keeps the magnitude and the phase as measured.
	/// </summary>
	internal class CalibratePMC1000 : ACPointCalibration
	{
		public CalibratePMC1000(double dMagnitude, double dPhase, double dFrequency, int iIRange, uint uiStatus)
			: base(dMagnitude, dPhase)
		{
		}
	}

	/// <summary>
	/// AC correction of the V3/V4 revision 4 boards (range given in amps). Its correction table is
	/// in no file, so it keeps the magnitude and the phase as measured.
	/// </summary>
	internal class CalibrateV3V4 : ACPointCalibration
	{
		public CalibrateV3V4(double dMagnitude, double dPhase, double dFrequency, double dIRange, uint uiStatus)
			: base(dMagnitude, dPhase)
		{
		}
	}

	/// <summary>
	/// AC correction of the V3/V4 revision 4 boards with the 2 A option (range given in amps). Its
	/// correction table is in no file, so it keeps the magnitude and the phase as measured.
	/// </summary>
	internal class CalibrateV3V42A : ACPointCalibration
	{
		public CalibrateV3V42A(double dMagnitude, double dPhase, double dFrequency, double dIRange, uint uiStatus)
			: base(dMagnitude, dPhase)
		{
		}
	}

	/// <summary>
	/// AC correction of the V3/V4 revision 4 boards with the 2 A option and the low-current
	/// interface (range given in amps). Its correction table is in no file, so it keeps the
	/// magnitude and the phase as measured.
	/// </summary>
	internal class CalibrateV3V42ALCI : ACPointCalibration
	{
		public CalibrateV3V42ALCI(double dMagnitude, double dPhase, double dFrequency, double dIRange, uint uiStatus)
			: base(dMagnitude, dPhase)
		{
		}
	}

	/// <summary>
	/// AC correction of the V3/V4 revision 3 boards (range given in amps). Its correction table is
	/// in no file, so it keeps the magnitude and the phase as measured.
	/// </summary>
	internal class CalibrateV3V4R3 : ACPointCalibration
	{
		public CalibrateV3V4R3(double dMagnitude, double dPhase, double dFrequency, double dIRange, uint uiStatus)
			: base(dMagnitude, dPhase)
		{
		}
	}
}
