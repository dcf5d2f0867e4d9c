using System;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for SpecialFormatting.
	/// </summary>
	public class SpecialFormatting
	{
		System.Globalization.CultureInfo CurrentCulture;

		public SpecialFormatting( System.Globalization.CultureInfo CC )
		{
			CurrentCulture = CC;
		}

		/// <summary>
		/// Engineering number formatting, similar to ToString(EngCoreFormat,EngFormatProvider);, however the result is different on Windows 98 vs Windows 2000.
		/// </summary>
		public string EngineeringNotation2(double dInput, int iPrecision, bool bTrimZeros, string strUnits)
		{
			if(double.IsNaN(dInput))
				return "NaN";
			bool bNegative = false;
			if(dInput < 0.0)
				bNegative = true;

			dInput = Math.Abs(dInput);
			// Values below 1e-18 become zero, so the prefix index below never drops under 0.
			if(dInput < 1e-18)
				dInput = 0;
			if(double.IsInfinity(dInput))
				dInput = 0;

			if(dInput > 1e21)
				return dInput.ToString();

			// Format number using format with e and exponent.
			string strNumber = "";
			// Fixed en-US culture without user overrides, so the '.' and 'e' split below are
			// predictable; the result is reformatted in CurrentCulture afterwards.
			System.Globalization.CultureInfo ciInternational = new System.Globalization.CultureInfo("en-US", false);
			try
			{
				// Ten significant digits and a three-digit exponent, so 12345 gives
				// "1.234500000e004".
				strNumber = dInput.ToString("0.000000000e-000",ciInternational);
				// Handle mantissa and exponent separately.
				string[] strVal = strNumber.Split('e');
				// Adding 30 keeps the remainder non-negative for negative exponents; exponent 4
				// leaves 2 digits before the point, giving "12.34500000".
				int iExponent = Convert.ToInt32(strVal[1]);
				// Remove the "." in the mantissa for easier manupulation.
				strVal[0] = strVal[0].Remove(strVal[0].IndexOf('.'),1);

				// Insert the decimal split based on the number of leftover exponents. So that the exponent is a factor of 3.
				if( (iExponent+30)%3+1 < strVal[0].Length)
					strVal[0] = strVal[0].Insert((iExponent+30)%3+1,".");
				else
				{
					strVal[0] = strVal[0] + ".";
				}

				// Trim the number.
				if (iPrecision == 0)
					strVal[0] = strVal[0].Substring(0,strVal[0].IndexOf('.'));
				else  // We need to trim the precision to iPrecision places after the decimal
				{
					strVal[0] = strVal[0].Substring(0,strVal[0].IndexOf('.')+1+iPrecision);
					if( bTrimZeros )
					{
						int numAfterDec = strVal[0].Length-1-strVal[0].IndexOf('.');
						string numAfterDecString = strVal[0].Substring(strVal[0].IndexOf('.')+1,numAfterDec);
						if( numAfterDecString != "" && Convert.ToInt32(numAfterDecString) == 0 )
						{
							// Strip off the decimal point
							strVal[0] = strVal[0].Substring(0,strVal[0].IndexOf('.'));
						}
					}
				}

				// Use the remaining exponent to pick the letter associated with this number and recalculate the exponent factor.
				string SIString = "afpnµm kMGTPEZY";
				// Index 6 is the blank for no prefix; exponent 4 gives (4+18)/3 = 7, "k", and -18
				// gives 0, "a".
				int iNewExpFactor = (iExponent+18)/3;
				strNumber = strVal[0];
				double dTemp = Convert.ToDouble(strNumber,ciInternational);
				strNumber = dTemp.ToString(CurrentCulture);
				strNumber = strNumber + " " + SIString[iNewExpFactor];

				if( bNegative )
					strNumber = strNumber.Insert(0,"-");
			}catch(Exception) { }
			return strNumber+strUnits;
		}
	}
}
