/*
 * Corrects a raw AC magnitude and phase using per-range, per-frequency-band polynomials parsed
 * from one calibration text string. The constructor splits that string into three header values
 * and twenty-four arrays of coefficient strings, one magnitude array and one phase array for each
 * of twelve current ranges. SetParameters then stores one raw measurement. The Magnitude and Phase
 * getters pick an array by range and an entry by frequency band, build a polynomial from that
 * entry and apply it at the measurement frequency. Real and Imaginary combine the two corrected
 * values into rectangular form.
 */
using System;
using CenterSpace.NMath.Core;

namespace PowerSTAT
{
	/// <summary>
	/// Holds one parsed calibration set, and the last measurement handed to SetParameters, which
	/// every getter reads.
	/// </summary>
	internal class GStatACCalibrationTechniqueType2
	{
		/// <summary>
		/// Raw measurement values from SetParameters; all stay zero until it is called, so the
		/// getters then work on a zero magnitude, zero phase and zero frequency.
		/// </summary>
		protected double m_dMagnitude;
		protected double m_dPhase;
		protected double m_dFrequency;
		protected int m_iIRange;
		protected uint m_uiStatus;
		protected double m_dAmplitude;

		/// <summary>
		/// Each array holds coefficient strings indexed by GetCalIndex. The two-entry defaults only
		/// cover indexes 0 and 1; any higher index throws inside the getters, which then return the
		/// raw value.
		/// </summary>
		public string[] Magnitude_200A_100A = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200A_100A = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_20A_2A = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20A_2A = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_2A_1A = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2A_1A = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_200mA_100mA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200mA_100mA = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_20mA_10mA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20mA_10mA = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_2mA_1mA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2mA_1mA = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_200uA_100uA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200uA_100uA = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_20uA_10uA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20uA_10uA = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_2uA_1uA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2uA_1uA = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_200nA_100nA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200nA_100nA = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_20nA_10nA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20nA_10nA = {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_2nA_1nA = {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2nA_1nA = {"[ 0 ]","[ 0 ]"};

		/// <summary>
		/// Keeps the unparsed calibration text; the three strings after it are header values filled
		/// in by ParseCalibrationDataString.
		/// </summary>
		public string m_CalDataStr="";
		public string Date = "";
		public string DataFormatType = "";
		public string CalibrationTechniqueType = "";
		
		/// <summary>
		/// Parsing runs here, so a malformed string makes construction throw.
		/// </summary>
		public GStatACCalibrationTechniqueType2(ref string _CalDataStr)
		{
			ParseCalibrationDataString(ref _CalDataStr);
		}

		/// <summary>
		/// Must be called before reading Magnitude, Phase, Real or Imaginary, since they all work
		/// from these stored values.
		/// </summary>
		public void SetParameters(double dMagnitude, double dPhase, double dFrequency, int iRange, 
									uint uiStatus, double dAmplitude) 
		{
			m_dMagnitude = dMagnitude;
			m_dPhase = dPhase;
			m_dFrequency = dFrequency;
			m_iIRange = iRange;
			m_uiStatus = uiStatus;
			m_dAmplitude = dAmplitude;
		}

		/// <summary>
		/// Needs at least 27 bracketed sections: sections 0–2 are header text and sections 3–26
		/// alternate magnitude then phase for each range, from the 200A_100A range down to 2nA_1nA.
		/// Fewer sections throw IndexOutOfRangeException.
		/// </summary>
		public void ParseCalibrationDataString(ref string _CalDataStr)
		{
			m_CalDataStr = _CalDataStr;
			// Splitting on the joint "][" leaves the leading '[' of the first section and the
			// trailing ']' of the last one in place, which the next two lines strip.
			string[] m_CalString = m_CalDataStr.Split(new string[]{"]["}, StringSplitOptions.None); //Split at "]["
			m_CalString[0] = m_CalString[0].Remove(0,1); 
			// Cuts from the last ']' in section 26 to the end, so any trailing text after the
			// final bracket is dropped too.
			m_CalString[26] = m_CalString[26].Remove(m_CalString[26].LastIndexOf(']'));

			// Keeps the text after the first '='. With no '=' IndexOf gives -1, so nothing is
			// removed and the whole section is kept.
			Date = m_CalString[0].Remove(0,m_CalString[0].IndexOf('=')+1);
			DataFormatType = m_CalString[1].Remove(0,m_CalString[1].IndexOf('=')+1);
			CalibrationTechniqueType = m_CalString[2].Remove(0,m_CalString[2].IndexOf('=')+1);
			// Drops everything before the first '[' and splits the rest on commas, one string per
			// frequency band. A section with no '[' makes Remove(0, -1) throw.
			Magnitude_200A_100A = m_CalString[3].Remove(0,m_CalString[3].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_200A_100A = m_CalString[4].Remove(0,m_CalString[4].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Magnitude_20A_2A = m_CalString[5].Remove(0,m_CalString[5].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_20A_2A = m_CalString[6].Remove(0,m_CalString[6].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Magnitude_2A_1A = m_CalString[7].Remove(0,m_CalString[7].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_2A_1A = m_CalString[8].Remove(0,m_CalString[8].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
		    
			Magnitude_200mA_100mA = m_CalString[9].Remove(0,m_CalString[9].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_200mA_100mA = m_CalString[10].Remove(0,m_CalString[10].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Magnitude_20mA_10mA = m_CalString[11].Remove(0,m_CalString[11].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_20mA_10mA = m_CalString[12].Remove(0,m_CalString[12].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Magnitude_2mA_1mA = m_CalString[13].Remove(0,m_CalString[13].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_2mA_1mA = m_CalString[14].Remove(0,m_CalString[14].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
		    
			Magnitude_200uA_100uA = m_CalString[15].Remove(0,m_CalString[15].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_200uA_100uA = m_CalString[16].Remove(0,m_CalString[16].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Magnitude_20uA_10uA = m_CalString[17].Remove(0,m_CalString[17].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_20uA_10uA = m_CalString[18].Remove(0,m_CalString[18].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Magnitude_2uA_1uA = m_CalString[19].Remove(0,m_CalString[19].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_2uA_1uA = m_CalString[20].Remove(0,m_CalString[20].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
		    
			Magnitude_200nA_100nA = m_CalString[21].Remove(0,m_CalString[21].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_200nA_100nA = m_CalString[22].Remove(0,m_CalString[22].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Magnitude_20nA_10nA = m_CalString[23].Remove(0,m_CalString[23].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_20nA_10nA = m_CalString[24].Remove(0,m_CalString[24].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Magnitude_2nA_1nA = m_CalString[25].Remove(0,m_CalString[25].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
			Phase_2nA_1nA = m_CalString[26].Remove(0,m_CalString[26].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);
		    
			
			return;
		}


		/// <summary>
		/// Multiplies the raw magnitude by a calibration polynomial evaluated at the stored
		/// frequency.
		/// </summary>
		public double Magnitude
		{
			get 
			{
				// Falls back to the uncorrected value whenever no polynomial can be built.
				double dMagnitude = m_dMagnitude;
                try
				{
					Polynomial calFactor = null;
					// Range values 0 to 11 select the arrays from largest to smallest current; any
					// other value matches no case and leaves calFactor null.
					switch (m_iIRange)
					{
						// Swaps '.' for the current culture's decimal separator so text written
						// with '.' can be parsed where the culture uses another separator. The
						// resulting string becomes the DoubleVector of polynomial coefficients.
						case 0: calFactor = new Polynomial(new DoubleVector(Magnitude_200A_100A[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 1:	calFactor = new Polynomial(new DoubleVector(Magnitude_20A_2A[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 2:	calFactor = new Polynomial(new DoubleVector(Magnitude_2A_1A[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 3:	calFactor = new Polynomial(new DoubleVector(Magnitude_200mA_100mA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 4:	calFactor = new Polynomial(new DoubleVector(Magnitude_20mA_10mA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 5:	calFactor = new Polynomial(new DoubleVector(Magnitude_2mA_1mA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 6:	calFactor = new Polynomial(new DoubleVector(Magnitude_200uA_100uA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 7:	calFactor = new Polynomial(new DoubleVector(Magnitude_20uA_10uA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 8:	calFactor = new Polynomial(new DoubleVector(Magnitude_2uA_1uA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 9:	calFactor = new Polynomial(new DoubleVector(Magnitude_200nA_100nA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 10:calFactor = new Polynomial(new DoubleVector(Magnitude_20nA_10nA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 11:calFactor = new Polynomial(new DoubleVector(Magnitude_2nA_1nA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;						
					}
					if (calFactor != null)
					{
						// Example: a raw magnitude of 2.0 with a polynomial worth 1.05 at the
						// frequency gives 2.1.
						dMagnitude = m_dMagnitude * calFactor.Evaluate(m_dFrequency);
					}
				}
				catch (Exception) {}
				// Any failure above, such as a missing band entry or an unparsable coefficient
				// string, is swallowed, so the raw magnitude is returned.
				return dMagnitude;
			}
		}
		/// <summary>
		/// Uses the same range and band lookup as Magnitude, but on the phase arrays.
		/// </summary>
		public double Phase
		{
			get 
			{
				double dPhase = m_dPhase;
				try
				{
					Polynomial calFactor = null;
					switch (m_iIRange)
					{
						case 0: calFactor = new Polynomial(new DoubleVector(Phase_200A_100A[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 1:	calFactor = new Polynomial(new DoubleVector(Phase_20A_2A[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 2:	calFactor = new Polynomial(new DoubleVector(Phase_2A_1A[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 3:	calFactor = new Polynomial(new DoubleVector(Phase_200mA_100mA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 4:	calFactor = new Polynomial(new DoubleVector(Phase_20mA_10mA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 5:	calFactor = new Polynomial(new DoubleVector(Phase_2mA_1mA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 6:	calFactor = new Polynomial(new DoubleVector(Phase_200uA_100uA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 7:	calFactor = new Polynomial(new DoubleVector(Phase_20uA_10uA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 8:	calFactor = new Polynomial(new DoubleVector(Phase_2uA_1uA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 9:	calFactor = new Polynomial(new DoubleVector(Phase_200nA_100nA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 10:calFactor = new Polynomial(new DoubleVector(Phase_20nA_10nA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						case 11:calFactor = new Polynomial(new DoubleVector(Phase_2nA_1nA[GetCalIndex(m_dFrequency)].Replace(".", 
							System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
					}
					if (calFactor != null)
					{
						// Phase correction is added as an offset rather than applied as a factor.
						// Example: a raw phase of 10 with a polynomial worth -0.5 gives 9.5.
						dPhase = m_dPhase + calFactor.Evaluate(m_dFrequency);
					}
				}
				catch (Exception) {}
				return dPhase;
			}
		}

		/// <summary>
		/// Maps a frequency to a band index, with 0 for the highest band (above 5 MHz up to 10 MHz)
		/// and 16 for the lowest. Each band includes its upper bound and excludes its lower one.
		/// Example: 60 falls in (50, 100] and gives 11, while exactly 100 also gives 11.
		/// </summary>
		private int GetCalIndex(double dFrequency)
		{
			// Frequencies above 10 MHz, at or below 0.1, and NaN match no branch and keep this
			// default of 16, the same index as the lowest band.
			int iCalIndex = 16;
			if (dFrequency > 5000000 && dFrequency <= 10000000)
			{
				iCalIndex = 0;
			}
			else if (dFrequency > 2500000 && dFrequency <= 5000000)
			{
				iCalIndex = 1;
			}
			else if (dFrequency > 1000000 && dFrequency <= 2500000)
			{
				iCalIndex = 2;
			}
			else if (dFrequency > 500000 && dFrequency <= 1000000)
			{
				iCalIndex = 3;
			}
			else if (dFrequency > 100000 && dFrequency <= 500000)
			{
				iCalIndex = 4;
			}
			else if (dFrequency > 50000 && dFrequency <= 100000)
			{
				iCalIndex = 5;
			}
			else if (dFrequency > 10000 && dFrequency <= 50000)
			{
				iCalIndex = 6;
			}
			else if (dFrequency > 5000 && dFrequency <= 10000)
			{
				iCalIndex = 7;
			}
			else if (dFrequency > 1000 && dFrequency <= 5000)
			{
				iCalIndex = 8;
			}
			else if (dFrequency > 500 && dFrequency <= 1000)
			{
				iCalIndex = 9;
			}
			else if (dFrequency > 100 && dFrequency <= 500)
			{
				iCalIndex = 10;
			}
			else if (dFrequency > 50 && dFrequency <= 100)
			{
				iCalIndex = 11;
			}
			else if (dFrequency > 10 && dFrequency <= 50)
			{
				iCalIndex = 12;
			}
			else if (dFrequency > 5 && dFrequency <= 10)
			{
				iCalIndex = 13;
			}
			else if (dFrequency > 1 && dFrequency <= 5)
			{
				iCalIndex = 14;
			}
			else if (dFrequency > 0.5 && dFrequency <= 1)
			{
				iCalIndex = 15;
			}
			else if (dFrequency > 0.1 && dFrequency <= 0.5)
			{
				iCalIndex = 16;
			}
			return iCalIndex;
		}
		/// <summary>
		/// Converts the corrected polar value to its real part. Each read runs both the Magnitude
		/// and Phase getters, rebuilding their polynomials.
		/// </summary>
		public double Real
		{
			get 
			{
                
				// 57.295779 is degrees per radian, so phase is treated as degrees. Example:
				// magnitude 2 at phase 60 gives 2 × cos(1.047) ≈ 1.0.
				return (Magnitude * System.Math.Cos(Phase / 57.295779));
			}
		}
		/// <summary>
		/// Imaginary part from the same corrected magnitude and degree-based phase. Example:
		/// magnitude 2 at phase 30 gives about 1.0.
		/// </summary>
		public double Imaginary
		{
			get 
			{
				return (Magnitude * System.Math.Sin(Phase / 57.295779));
			}
		}
	}
}
