/*
 * Applies frequency-dependent calibration corrections to a raw AC magnitude and phase reading. The
 * constructor parses one bracketed calibration string into per-range tables of
 * polynomial-coefficient strings. SetParameters then stores a raw reading and its context. The
 * Magnitude and Phase getters pick a table by current range and excitation amplitude, pick a row
 * by frequency band through GetCalIndex, build an NMath polynomial from that row and evaluate it
 * at the frequency. Magnitude corrections multiply and phase corrections add, and option tables
 * chosen by bits of the status word are applied only above 10 kHz. Real and Imaginary combine the
 * two corrected values into rectangular form.
 */
using System;

namespace PowerSTAT
{
	/// <summary>
	/// Holds no reading until SetParameters is called. The tables are filled once by the
	/// constructor, and the getters recompute every correction on each access, building new
	/// polynomials each time rather than caching them.
	/// </summary>
	internal class PStatACCalibrationTechniqueType2 
	{

		/// <summary>
		/// Set by the constructor after parsing. When true, the getters also apply the Range2_5VE
		/// magnitude and phase tables whenever bit 15 (value 32768) of the status word is clear and
		/// the frequency is above 10000.
		/// </summary>
		protected bool m_IsBRILAVEL4000Family;



		/// <summary>
		/// Raw values as given to SetParameters; the getters read these fields but never overwrite
		/// them, so repeated reads of the same reading return the same corrected values.
		/// </summary>
		protected double m_dMagnitude;
		/// <summary>
		/// Raw phase; Phase adds offsets to it, and Real and Imaginary treat the result as degrees.
		/// </summary>
		protected double m_dPhase;
		/// <summary>
		/// Used twice per lookup: GetCalIndex maps it to a table row, and the chosen polynomial is
		/// evaluated at this same value, so the row and the evaluation point always come from one
		/// frequency.
		/// </summary>
		protected double m_dFrequency;
		/// <summary>
		/// Selects one of the twelve current-range table groups, 0 for the 200A tables through 11
		/// for the 2nA tables; any other value selects none, so no base correction is applied while
		/// the option corrections still are.
		/// </summary>
		protected int m_iIRange;
		protected uint m_uiStatus;
		/// <summary>
		/// Compared against 0.05 in both getters: below it the 10mV tables are used, while 0.05 or
		/// more, and NaN, which fails the comparison, use the 100mV tables.
		/// </summary>
		protected double m_dAmplitude;



		/// <summary>
		/// Each table holds one coefficient-vector string per frequency band, indexed by
		/// GetCalIndex from 0 to 16, so a usable table needs 17 entries. Each current range has
		/// four tables: magnitude and phase at 10mV and at 100mV. The parser replaces these
		/// two-entry defaults with whole new arrays; range 0 is read from parts 3 to 6.
		/// </summary>
		public string[] Magnitude_200A_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200A_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_200A_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200A_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		                                            
		/// <summary>
		/// Range 1 tables, read from parts 7 to 10 in the order magnitude 10mV, phase 10mV,
		/// magnitude 100mV, phase 100mV.
		/// </summary>
		public string[] Magnitude_20A_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20A_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_20A_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20A_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		                                            
		/// <summary>
		/// Range 2 tables, parts 11 to 14 in the same order.
		/// </summary>
		public string[] Magnitude_2A_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2A_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_2A_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2A_100mV = new string[] {"[ 0 ]","[ 0 ]"};

		/// <summary>
		/// Range 3 tables, parts 15 to 18.
		/// </summary>
		public string[] Magnitude_200mA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200mA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_200mA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200mA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		                                            
		/// <summary>
		/// Range 4 tables, parts 19 to 22.
		/// </summary>
		public string[] Magnitude_20mA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20mA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_20mA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20mA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		                                            
		/// <summary>
		/// Range 5 tables, parts 23 to 26.
		/// </summary>
		public string[] Magnitude_2mA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2mA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_2mA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2mA_100mV = new string[] {"[ 0 ]","[ 0 ]"};

		/// <summary>
		/// Range 6 tables, parts 27 to 30.
		/// </summary>
		public string[] Magnitude_200uA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200uA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_200uA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200uA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		                                            
		/// <summary>
		/// Range 7 tables, parts 31 to 34.
		/// </summary>
		public string[] Magnitude_20uA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20uA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_20uA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20uA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		                                            
		/// <summary>
		/// Range 8 tables, parts 35 to 38.
		/// </summary>
		public string[] Magnitude_2uA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2uA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_2uA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2uA_100mV = new string[] {"[ 0 ]","[ 0 ]"};

		/// <summary>
		/// Range 9 tables, parts 39 to 42.
		/// </summary>
		public string[] Magnitude_200nA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200nA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_200nA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_200nA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		                                            
		/// <summary>
		/// Range 10 tables, parts 43 to 46.
		/// </summary>
		public string[] Magnitude_20nA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20nA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_20nA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_20nA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		                                            
		/// <summary>
		/// Range 11, the last range the switches map, parts 47 to 50.
		/// </summary>
		public string[] Magnitude_2nA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2nA_10mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Magnitude_2nA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Phase_2nA_100mV = new string[] {"[ 0 ]","[ 0 ]"};
	
		//Exchange	                                
		public string[] x5EGainMag = new string[] {"[ 0 ]","[ 0 ]"};
		/// <summary>
		/// The E option tables come in magnitude/phase pairs for x5, x10 and x50, matching values
		/// 1, 2 and 3 of status bits 4–5; the parser fills them from parts 51 to 56, magnitude
		/// before phase.
		/// </summary>
		public string[] x5EGainPhase = new string[] {"[ 0 ]","[ 0 ]"};		      
		public string[] x10EGainMag = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] x10EGainPhase = new string[] {"[ 0 ]","[ 0 ]"};		      
		public string[] x50EGainMag = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] x50EGainPhase = new string[] {"[ 0 ]","[ 0 ]"};		      
		/// <summary>
		/// Range2_5VE tables, parts 57 and 58, read only on the flagged family when status bit 15
		/// is clear and the frequency is above 10000.
		/// </summary>
		public string[] Range2_5VEMag = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] Range2_5VEPhase = new string[] {"[ 0 ]","[ 0 ]"};
		                                                  
		//Channel		                                  
		public string[] x5IGainMag = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] x5IGainPhase = new string[] {"[ 0 ]","[ 0 ]"};		      
		public string[] x10IGainMag = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] x10IGainPhase = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] x50IGainMag = new string[] {"[ 0 ]","[ 0 ]"};
		public string[] x50IGainPhase = new string[] {"[ 0 ]","[ 0 ]"};


		
		
		/// <summary>
		/// Raw calibration text as last given to the parser; the getters work only from the parsed
		/// tables, not from this string.
		/// </summary>
		public string m_CalDataStr = "";

		/// <summary>
		/// Header values from parts 0 to 2, each the text after its first '='. A part with no '='
		/// is kept whole, because IndexOf returns -1 and removing 0 characters leaves it unchanged.
		/// These values are stored but not consulted by the getters.
		/// </summary>
		public string Date = "";
		public string DataFormatType = "";
		public string CalibrationTechniqueType = "";
		
		//Constructor
		public PStatACCalibrationTechniqueType2(ref string _CalDataStr, 
			bool _IsBRILAVEL4000Family) 
		{
            
			// Fills the Calibration data structures from the calibration data string.
			ParseCalibrationDataString(ref _CalDataStr);

			// Assigned only after parsing succeeds; a malformed calibration string makes the parse
			// throw out of the constructor, so no instance is produced.
			m_IsBRILAVEL4000Family = _IsBRILAVEL4000Family;
		
		}

		/// <summary>
		/// Must be called before reading Magnitude, Phase, Real or Imaginary. Until then every
		/// field is zero, so a read would use the 10mV range-0 tables at row 16 with a raw value of
		/// zero. Each call replaces the whole reading; nothing is accumulated.
		/// </summary>
		public void SetParameters(double dMagnitude, double dPhase, 
			double dFrequency, int iRange,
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
		/// Public, so a caller can reload the tables on an existing instance. Every table is
		/// reassigned in part order, so a throw partway leaves the earlier tables replaced and the
		/// later ones as they were.
		/// </summary>
		public void ParseCalibrationDataString(ref string _CalDataStr)
		{
			// Stored before splitting, so this field holds the new input even when the rest of the
			// parse throws.
			m_CalDataStr = _CalDataStr;

			//divide the string into individual property name/value statements
			string[] PropValPairs = m_CalDataStr.Split(new string[] {"]["}, StringSplitOptions.None);
			// Input is expected as [Key=value][Key=value]... Splitting on "][" consumes the
			// brackets between neighbouring parts, leaving only the leading '[' on the first part,
			// removed here. A value ending in its own ']' keeps it, since in "]][" the separator
			// match starts at the second ']'.
			PropValPairs[0] = PropValPairs[0].Remove(0, 1);
			// Cuts from the last ']' in part 64, the closing bracket of the whole string. Part 64
			// is the highest part read, so the string must split into at least 65 parts; fewer
			// throws IndexOutOfRangeException here, before any table or header is reassigned.
			PropValPairs[64] = PropValPairs[64].Remove(PropValPairs[64].LastIndexOf(']'));

			//Date

			Date = PropValPairs[0].Remove(0,
				PropValPairs[0].IndexOf('=') + 1);

			//DataFormatType

			DataFormatType = PropValPairs[1].Remove(0,
				PropValPairs[1].IndexOf('=') + 1);

			//CalibrationTechniqueType

			CalibrationTechniqueType = PropValPairs[2].Remove(0,
				PropValPairs[2].IndexOf('=') + 1);



			// Each table part is cut to start at its first '[', dropping the key and '=', then
			// split on commas into per-band vector strings; e.g. "Key=[ 1 0 ],[ 1.01 0 ]" yields
			// "[ 1 0 ]" and "[ 1.01 0 ]". The key text is never checked: tables are taken purely
			// by position. A part without '[' makes Remove throw, because IndexOf returns -1.
			Magnitude_200A_10mV = PropValPairs[3].Remove(0, 
				PropValPairs[ 3].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);

			Phase_200A_10mV = PropValPairs[ 4].Remove(0, 
				PropValPairs[ 4].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_200A_100mV = PropValPairs[ 5].Remove(0, 
				PropValPairs[ 5].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_200A_100mV = PropValPairs[ 6].Remove(0, 
				PropValPairs[ 6].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			//IRange,Submode 20A
			Magnitude_20A_10mV = PropValPairs[ 7].Remove(0, 
				PropValPairs[ 7].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_20A_10mV = PropValPairs[ 8].Remove(0, 
				PropValPairs[ 8].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_20A_100mV = PropValPairs[ 9].Remove(0, 
				PropValPairs[ 9].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_20A_100mV = PropValPairs[ 10].Remove(0, 
				PropValPairs[ 10].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			//IRange, Submode 2A
			Magnitude_2A_10mV = PropValPairs[ 11].Remove(0, 
				PropValPairs[ 11].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_2A_10mV = PropValPairs[ 12].Remove(0, 
				PropValPairs[ 12].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_2A_100mV = PropValPairs[ 13].Remove(0, 
				PropValPairs[ 13].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_2A_100mV = PropValPairs[ 14].Remove(0, 
				PropValPairs[ 14].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_200mA_10mV = PropValPairs[ 15].Remove(0, 
				PropValPairs[ 15].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			Phase_200mA_10mV = PropValPairs[ 16].Remove(0, 
				PropValPairs[ 16].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_200mA_100mV = PropValPairs[ 17].Remove(0, 
				PropValPairs[ 17].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_200mA_100mV = PropValPairs[ 18].Remove(0, 
				PropValPairs[ 18].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             

			Magnitude_20mA_10mV = PropValPairs[ 19].Remove(0, 
				PropValPairs[ 19].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_20mA_10mV = PropValPairs[ 20].Remove(0, 
				PropValPairs[ 20].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_20mA_100mV = PropValPairs[ 21].Remove(0, 
				PropValPairs[ 21].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_20mA_100mV = PropValPairs[ 22].Remove(0, 
				PropValPairs[ 22].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             

			Magnitude_2mA_10mV = PropValPairs[ 23].Remove(0, 
				PropValPairs[ 23].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_2mA_10mV = PropValPairs[ 24].Remove(0, 
				PropValPairs[ 24].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_2mA_100mV = PropValPairs[ 25].Remove(0, 
				PropValPairs[ 25].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_2mA_100mV = PropValPairs[ 26].Remove(0, 
				PropValPairs[ 26].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             

			Magnitude_200uA_10mV = PropValPairs[ 27].Remove(0, 
				PropValPairs[ 27].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_200uA_10mV = PropValPairs[ 28].Remove(0, 
				PropValPairs[ 28].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_200uA_100mV = PropValPairs[ 29].Remove(0, 
				PropValPairs[ 29].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_200uA_100mV = PropValPairs[ 30].Remove(0, 
				PropValPairs[ 30].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             

			Magnitude_20uA_10mV = PropValPairs[ 31].Remove(0, 
				PropValPairs[ 31].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_20uA_10mV = PropValPairs[ 32].Remove(0, 
				PropValPairs[ 32].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_20uA_100mV = PropValPairs[ 33].Remove(0, 
				PropValPairs[ 33].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_20uA_100mV = PropValPairs[ 34].Remove(0, 
				PropValPairs[ 34].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             

			Magnitude_2uA_10mV = PropValPairs[ 35].Remove(0, 
				PropValPairs[ 35].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_2uA_10mV = PropValPairs[ 36].Remove(0, 
				PropValPairs[ 36].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_2uA_100mV = PropValPairs[ 37].Remove(0, 
				PropValPairs[ 37].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_2uA_100mV = PropValPairs[ 38].Remove(0, 
				PropValPairs[ 38].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             

			Magnitude_200nA_10mV = PropValPairs[ 39].Remove(0, 
				PropValPairs[ 39].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_200nA_10mV = PropValPairs[ 40].Remove(0, 
				PropValPairs[ 40].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_200nA_100mV = PropValPairs[ 41].Remove(0, 
				PropValPairs[ 41].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_200nA_100mV = PropValPairs[ 42].Remove(0, 
				PropValPairs[ 42].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             

			Magnitude_20nA_10mV = PropValPairs[ 43].Remove(0, 
				PropValPairs[ 43].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_20nA_10mV = PropValPairs[ 44].Remove(0, 
				PropValPairs[ 44].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_20nA_100mV = PropValPairs[ 45].Remove(0, 
				PropValPairs[ 45].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_20nA_100mV = PropValPairs[ 46].Remove(0, 
				PropValPairs[ 46].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             

			Magnitude_2nA_10mV = PropValPairs[ 47].Remove(0, 
				PropValPairs[ 47].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_2nA_10mV = PropValPairs[ 48].Remove(0, 
				PropValPairs[ 48].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Magnitude_2nA_100mV = PropValPairs[ 49].Remove(0, 
				PropValPairs[ 49].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      

			Phase_2nA_100mV = PropValPairs[ 50].Remove(0, 
				PropValPairs[ 50].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			//Submode 5EGAIN
			x5EGainMag = PropValPairs[ 51].Remove(0, 
				PropValPairs[ 51].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			// After the twelve current ranges the option tables follow at parts 51 to 58, in the
			// order x5, x10, x50 and Range2_5VE, each as magnitude then phase.
			x5EGainPhase = PropValPairs[ 52].Remove(0, 
				PropValPairs[ 52].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			x10EGainMag = PropValPairs[ 53].Remove(0, 
				PropValPairs[ 53].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			x10EGainPhase = PropValPairs[ 54].Remove(0, 
				PropValPairs[ 54].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			x50EGainMag = PropValPairs[ 55].Remove(0, 
				PropValPairs[ 55].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			x50EGainPhase = PropValPairs[ 56].Remove(0, 
				PropValPairs[ 56].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			Range2_5VEMag = PropValPairs[ 57].Remove(0, 
				PropValPairs[ 57].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			Range2_5VEPhase = PropValPairs[ 58].Remove(0, 
				PropValPairs[ 58].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			//Submode 5IGAIN			     
			x5IGainMag = PropValPairs[ 59].Remove(0, 
				PropValPairs[ 59].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			x5IGainPhase = PropValPairs[ 60].Remove(0, 
				PropValPairs[ 60].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			x10IGainMag = PropValPairs[ 61].Remove(0, 
				PropValPairs[ 61].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			x10IGainPhase = PropValPairs[ 62].Remove(0, 
				PropValPairs[ 62].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			x50IGainMag = PropValPairs[ 63].Remove(0, 
				PropValPairs[ 63].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
			                             
			// Reads the last part, whose outer closing bracket was already removed, so its final
			// vector keeps just its own ']'.
			x50IGainPhase = PropValPairs[ 64].Remove(0, 
				PropValPairs[ 64].IndexOf('[')).Split(new string[]{","}, StringSplitOptions.None);		      
		}


		/// <summary>
		/// Corrected magnitude: the raw value is multiplied by the base polynomial for the current
		/// range and amplitude tier, then by any option polynomials that apply above 10000.
		/// Example: raw 1000 with a base polynomial evaluating to 1.02 gives 1020; if bits 4–5 hold
		/// 2 and the x10 E polynomial evaluates to 0.99, the result is 1009.8.
		/// </summary>
		public double Magnitude
		{
			get
			{
				// Starts from the raw value, so an unmapped range, or a failure at the base
				// lookup, still returns the uncorrected magnitude.
				double dMagnitude = m_dMagnitude;

				try
				{

					// At most one of these base polynomials is built per read, because a single
					// switch case runs; the rest stay null and their checks below are skipped.
					CenterSpace.NMath.Core.Polynomial p200AMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p20AMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p2AMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p200mAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p20mAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p2mAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p200uAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p20uAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p2uAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p200nAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p20nAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p2nAMagnitudePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p200AMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p20AMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p2AMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p200mAMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p20mAMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p2mAMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p200uAMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p20uAMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p2uAMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p200nAMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p20nAMagnitudePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p2nAMagnitudePTPoly100mV = null;

					CenterSpace.NMath.Core.Polynomial p5EGainMagnitudePoly = null;
					CenterSpace.NMath.Core.Polynomial p10EGainMagnitudePoly = null;
					CenterSpace.NMath.Core.Polynomial p50EGainMagnitudePoly = null;
					CenterSpace.NMath.Core.Polynomial pRange2_5VEMagnitudePoly = null;

					CenterSpace.NMath.Core.Polynomial p5IGainMagnitudePoly = null;
					CenterSpace.NMath.Core.Polynomial p10IGainMagnitudePoly = null;
					CenterSpace.NMath.Core.Polynomial p50IGainMagnitudePoly = null;

					// An amplitude below 0.05 chooses the 10mV tables and anything else the 100mV
					// tables; e.g. for range 1, an amplitude of 0.01 reads Magnitude_20A_10mV and
					// 0.1 reads Magnitude_20A_100mV.
					if(m_dAmplitude <0.05)
					{
					   // Case k reads the table group parsed for range k; e.g. range 3 reads
					   // Magnitude_200mA_10mV, which was filled from part 15.
					   switch(m_iIRange)
					   {
						case 0:
						// The row is the frequency band from GetCalIndex. The '.' in the stored
						// text is swapped for the current culture's decimal separator so the text
						// matches the culture's number format when the vector parses it. An index
						// past the table's end, or text the vector cannot parse, throws into the
						// catch below.
						p200AMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_200A_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 1:
						p20AMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_20A_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 2:
						p2AMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_2A_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 3:
						p200mAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_200mA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 4:
						p20mAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_20mA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 5:
						p2mAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_2mA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 6:
						p200uAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_200uA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 7:
						p20uAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_20uA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 8:
						p2uAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_2uA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 9:
						p200nAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_200nA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 10:
						p20nAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_20nA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						case 11:
						p2nAMagnitudePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							Magnitude_2nA_10mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
						break;
						// A range outside 0–11 builds nothing here, so no base factor is applied,
						// but the option factors below still multiply the raw value.
						default:
						break;
					   }
					}
					else
					{
						// Same range mapping against the 100mV tables; this switch has no default,
						// but an unmatched range likewise builds nothing.
						switch(m_iIRange)
						{
							case 0:
							p200AMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_200A_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 1:
							p20AMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_20A_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 2:
							p2AMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_2A_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 3:
							p200mAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_200mA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 4:
							p20mAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_20mA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 5:
							p2mAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_2mA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 6:
							p200uAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_200uA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 7:
							p20uAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_20uA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 8:
							p2uAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_2uA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 9:
							p200nAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_200nA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 10:
							p20nAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_20nA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
							case 11:
							p2nAMagnitudePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Magnitude_2nA_100mV[GetCalIndex(m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
							break;
						}
					}


					// Whichever polynomial was built sets dMagnitude to the raw value times that
					// polynomial's value at the frequency. Plain assignment works because at most
					// one of these is non-null, so the order of these checks does not change the
					// result.
					if(p200AMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p200AMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p20AMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p20AMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p2AMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p2AMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p200mAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p200mAMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}
					                               
					if(p20mAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p20mAMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p2mAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p2mAMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p200uAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p200uAMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p20uAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p20uAMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p2uAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p2uAMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p200nAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p200nAMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p20nAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p20nAMagnitudePTPoly10mV.Evaluate(m_dFrequency);
					}

					if(p2nAMagnitudePTPoly10mV != null)
					{
						dMagnitude = m_dMagnitude * p2nAMagnitudePTPoly10mV.Evaluate(m_dFrequency);    	
					}

					// The 100mV counterparts; only these can be non-null when the amplitude was
					// 0.05 or more.
					if(p200AMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p200AMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p20AMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p20AMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p2AMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p2AMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p200mAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p200mAMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}
					                               
					if(p20mAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p20mAMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p2mAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p2mAMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p200uAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p200uAMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p20uAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p20uAMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p2uAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p2uAMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p200nAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p200nAMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}
					if(p20nAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p20nAMagnitudePTPoly100mV.Evaluate(m_dFrequency);
					}

					if(p2nAMagnitudePTPoly100mV != null)
					{
						dMagnitude = m_dMagnitude * p2nAMagnitudePTPoly100mV.Evaluate(m_dFrequency);    	
					}

					
					//Calculation code for Options.
					uint uiEGainMagCalIndex, uiIGainMagCalIndex;

					uiEGainMagCalIndex = ( m_uiStatus & 48 ) >> 4;
					uiIGainMagCalIndex = ( m_uiStatus & 192 ) >> 6;


					// Option factors apply only above 10000, which means GetCalIndex rows 0 to 6,
					// or row 16 for frequencies above 10000000. Each index value matches at most
					// one of the three E branches and 0 matches none; the factor multiplies the
					// base-corrected value, not the raw one.
					if ( ( uiEGainMagCalIndex == 1 ) && ( m_dFrequency > 10000 ) )
					{
						p5EGainMagnitudePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x5EGainMag[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dMagnitude *= p5EGainMagnitudePoly.Evaluate(m_dFrequency);
					}
	

					if ( ( uiEGainMagCalIndex == 2 ) && ( m_dFrequency > 10000 ) )
					{
						p10EGainMagnitudePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x10EGainMag[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dMagnitude *= p10EGainMagnitudePoly.Evaluate(m_dFrequency);
					}
		

					if ( ( uiEGainMagCalIndex == 3 ) && ( m_dFrequency > 10000 ) )
					{
						p50EGainMagnitudePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x50EGainMag[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dMagnitude *= p50EGainMagnitudePoly.Evaluate(m_dFrequency);
					}
				

					// The Range2_5VE factor is checked separately from the E index, so on the
					// flagged family it can stack with an E gain factor.
					if ( m_IsBRILAVEL4000Family )
					{
						// Requires bit 15 of the status word to be clear; with the bit set, or
						// with the flag false, this table is never read.
						if ( ( (m_uiStatus & 32768) == 0 ) && ( m_dFrequency > 10000 ) )
						{
							pRange2_5VEMagnitudePoly = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Range2_5VEMag[GetCalIndex(
								m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

							dMagnitude *= pRange2_5VEMagnitudePoly.Evaluate(m_dFrequency);
						}
					}


					if ( ( uiIGainMagCalIndex == 1 ) && ( m_dFrequency > 10000 ) )
					{
						p5IGainMagnitudePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x5IGainMag[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dMagnitude *= p5IGainMagnitudePoly.Evaluate(m_dFrequency);
					}
				

					if ( ( uiIGainMagCalIndex == 2 ) && ( m_dFrequency > 10000 ) )
					{
						p10IGainMagnitudePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x10IGainMag[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dMagnitude *= p10IGainMagnitudePoly.Evaluate(m_dFrequency);
					}
			

					if ( ( uiIGainMagCalIndex == 3 ) && ( m_dFrequency > 10000 ) )
					{
						p50IGainMagnitudePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x50IGainMag[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dMagnitude *= p50IGainMagnitudePoly.Evaluate(m_dFrequency);
					}
						
				}
				catch(System.Exception)
				{
				}

				// An exception above, such as an index past a table's end or unparsable vector
				// text, is caught, and this returns whatever dMagnitude held at that point: the
				// raw value if the base lookup failed, or a partly corrected value if an option
				// lookup failed after it.
				return dMagnitude;

			}
		}

		public double Phase
		{
			get
			{
				// Seeded with the raw phase, which is returned unchanged when no base table
				// matches or the first lookup fails.
				double dPhase = m_dPhase;

				try
				{
					CenterSpace.NMath.Core.Polynomial p200APhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p20APhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p2APhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p200mAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p20mAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p2mAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p200uAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p20uAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p2uAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p200nAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p20nAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p2nAPhasePTPoly10mV = null;
					CenterSpace.NMath.Core.Polynomial p200APhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p20APhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p2APhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p200mAPhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p20mAPhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p2mAPhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p200uAPhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p20uAPhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p2uAPhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p200nAPhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p20nAPhasePTPoly100mV = null;
					CenterSpace.NMath.Core.Polynomial p2nAPhasePTPoly100mV = null;

					CenterSpace.NMath.Core.Polynomial p5EGainPhasePoly = null;
					CenterSpace.NMath.Core.Polynomial p10EGainPhasePoly = null;
					CenterSpace.NMath.Core.Polynomial p50EGainPhasePoly = null;
					CenterSpace.NMath.Core.Polynomial pRange2_5VEPhasePoly = null;

					CenterSpace.NMath.Core.Polynomial p5IGainPhasePoly = null;
					CenterSpace.NMath.Core.Polynomial p10IGainPhasePoly = null;
					CenterSpace.NMath.Core.Polynomial p50IGainPhasePoly = null;

					// Uses the same 0.05 amplitude threshold as Magnitude, so the magnitude and
					// phase of one reading always come from the same voltage tier.
					if(m_dAmplitude < 0.05)
					{
						switch(m_iIRange)
					
						{
							case 0:
								p200APhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_200A_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 1:
								p20APhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_20A_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 2:
								p2APhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_2A_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 3:
								p200mAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_200mA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 4:
								p20mAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_20mA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 5:
								p2mAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_2mA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 6:
								p200uAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_200uA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 7:
								p20uAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_20uA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 8:
								p2uAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_2uA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 9:
								p200nAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_200nA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 10:
								p20nAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_20nA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 11:
								p2nAPhasePTPoly10mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_2nA_10mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							default:
								break;
						}
					}
					else
					{
						switch(m_iIRange)
						{
							case 0:
								p200APhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_200A_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 1:
								p20APhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_20A_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 2:
								p2APhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_2A_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 3:
								p200mAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_200mA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 4:
								p20mAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_20mA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 5:
								p2mAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_2mA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 6:
								p200uAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_200uA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 7:
								p20uAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_20uA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 8:
								p2uAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_2uA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 9:
								p200nAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_200nA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 10:
								p20nAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_20nA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
							case 11:
								p2nAPhasePTPoly100mV = new CenterSpace.NMath.Core.Polynomial(
									new CenterSpace.NMath.Core.DoubleVector(
									Phase_2nA_100mV[GetCalIndex(
									m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));
								break;
						}
					}


					// As in Magnitude, at most one of these is non-null, so the one that is sets
					// the result to the raw phase plus that polynomial's value.
					if(p200APhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p200APhasePTPoly10mV.Evaluate(m_dFrequency);
					}                     
					
					if(p20APhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p20APhasePTPoly10mV.Evaluate(m_dFrequency);
					}             
					
					if(p2APhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p2APhasePTPoly10mV.Evaluate(m_dFrequency);
					}               
					
					if(p200mAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p200mAPhasePTPoly10mV.Evaluate(m_dFrequency);
					}        
					
					if(p20mAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p20mAPhasePTPoly10mV.Evaluate(m_dFrequency);
					}    
					
					if(p2mAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p2mAPhasePTPoly10mV.Evaluate(m_dFrequency);
					}  
					
					if(p200uAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p200uAPhasePTPoly10mV.Evaluate(m_dFrequency);
					}
					
					if(p20uAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p20uAPhasePTPoly10mV.Evaluate(m_dFrequency);
					}
					
					if(p2uAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p2uAPhasePTPoly10mV.Evaluate(m_dFrequency);
					}
					
					if(p200nAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p200nAPhasePTPoly10mV.Evaluate(m_dFrequency);
					}
					
					if(p20nAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p20nAPhasePTPoly10mV.Evaluate(m_dFrequency);
					}
					
					if(p2nAPhasePTPoly10mV != null)
					{
						dPhase = m_dPhase + p2nAPhasePTPoly10mV.Evaluate(m_dFrequency);    	
					}
					
					if(p200APhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p200APhasePTPoly100mV.Evaluate(m_dFrequency);
					}                     
					
					if(p20APhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p20APhasePTPoly100mV.Evaluate(m_dFrequency);
					}             
					
					if(p2APhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p2APhasePTPoly100mV.Evaluate(m_dFrequency);
					}               
					
					if(p200mAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p200mAPhasePTPoly100mV.Evaluate(m_dFrequency);
					}        
					
					if(p20mAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p20mAPhasePTPoly100mV.Evaluate(m_dFrequency);
					}    
					
					if(p2mAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p2mAPhasePTPoly100mV.Evaluate(m_dFrequency);
					}  
					
					if(p200uAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p200uAPhasePTPoly100mV.Evaluate(m_dFrequency);
					}
					
					if(p20uAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p20uAPhasePTPoly100mV.Evaluate(m_dFrequency);
					}
					
					if(p2uAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p2uAPhasePTPoly100mV.Evaluate(m_dFrequency);
					}
					
					if(p200nAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p200nAPhasePTPoly100mV.Evaluate(m_dFrequency);
					}
					
					if(p20nAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p20nAPhasePTPoly100mV.Evaluate(m_dFrequency);
					}
					
					if(p2nAPhasePTPoly100mV != null)
					{
						dPhase = m_dPhase + p2nAPhasePTPoly100mV.Evaluate(m_dFrequency);    	
					}

					//Calculation code for Options.
					uint uiEGainPhCalIndex, uiIGainPhCalIndex;

					// Same bit extraction as in Magnitude, recomputed here because the two getters
					// share no intermediate state.
					uiEGainPhCalIndex = ( m_uiStatus & 48 ) >> 4;
					uiIGainPhCalIndex = ( m_uiStatus & 192 ) >> 6;

					// Phase option offsets accumulate with += above 10000, mirroring the magnitude
					// factors; an index of 0 adds nothing.
					if ( ( uiEGainPhCalIndex == 1 ) && ( m_dFrequency > 10000 ) )
					{
						p5EGainPhasePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x5EGainPhase[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dPhase += p5EGainPhasePoly.Evaluate(m_dFrequency);
					}
	

					if ( ( uiEGainPhCalIndex == 2 ) && ( m_dFrequency > 10000 ) )
					{
						p10EGainPhasePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x10EGainPhase[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dPhase += p10EGainPhasePoly.Evaluate(m_dFrequency);
					}
		

					if ( ( uiEGainPhCalIndex == 3 ) && ( m_dFrequency > 10000 ) )
					{
						p50EGainPhasePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x50EGainPhase[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dPhase += p50EGainPhasePoly.Evaluate(m_dFrequency);
					}
				

					// Applied under the same flag, bit 15 and frequency conditions as the
					// magnitude Range2_5VE factor.
					if ( m_IsBRILAVEL4000Family )
					{
						if ( ( ( m_uiStatus & 32768) == 0 ) && ( m_dFrequency > 10000 ) )
						{
							pRange2_5VEPhasePoly = new CenterSpace.NMath.Core.Polynomial(
								new CenterSpace.NMath.Core.DoubleVector(
								Range2_5VEPhase[GetCalIndex(
								m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

							dPhase += pRange2_5VEPhasePoly.Evaluate(m_dFrequency);
						}
					}


					if ( ( uiIGainPhCalIndex == 1 ) && ( m_dFrequency > 10000 ) )
					{
						p5IGainPhasePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x5IGainPhase[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dPhase += p5IGainPhasePoly.Evaluate(m_dFrequency);
					}
				

					if ( ( uiIGainPhCalIndex == 2 ) && ( m_dFrequency > 10000 ) )
					{
						p10IGainPhasePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x10IGainPhase[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dPhase += p10IGainPhasePoly.Evaluate(m_dFrequency);
					}
			

					if ( ( uiIGainPhCalIndex == 3 ) && ( m_dFrequency > 10000 ) )
					{
						p50IGainPhasePoly = new CenterSpace.NMath.Core.Polynomial(
							new CenterSpace.NMath.Core.DoubleVector(
							x50IGainPhase[GetCalIndex(
							m_dFrequency)].Replace(".",System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)));

						dPhase += p50IGainPhasePoly.Evaluate(m_dFrequency);
					}
				}
				catch(System.Exception)
				{
				}
				
				// Returns the phase accumulated before any exception, in the same units as the raw
				// phase.
				return dPhase;
			}
		}

		/// <summary>
		/// Maps a frequency to a table row by band, from (5000000, 10000000] at row 0 down to (0.1,
		/// 0.5] at row 16. Each band excludes its lower edge and includes its upper edge, so 10000
		/// gives row 7 and 10000.1 gives row 6. Example: 75000 lies in (50000, 100000] and gives
		/// row 5.
		/// </summary>
		private int GetCalIndex(double dFrequency)
		{
			// The default of 16 also covers every frequency outside the listed bands: above
			// 10000000, at or below 0.1, zero, negatives, and NaN, which fails every comparison.
			int iCalIndex = 16;

			// Bands are tested from the highest down; since they do not overlap, the order of the
			// tests does not change the result.
			if((dFrequency > 5000000) && (dFrequency <= 10000000))
			{
				iCalIndex = 0;
			}
			else if((dFrequency > 2500000) && (dFrequency <= 5000000))
			{
				iCalIndex = 1;
			}
			else if((dFrequency > 1000000) && (dFrequency <= 2500000))
			{
				iCalIndex = 2;
			}
			else if((dFrequency > 500000) && (dFrequency <= 1000000))
			{
				iCalIndex = 3;
			}
			else if((dFrequency > 100000) && (dFrequency <= 500000))
			{
				iCalIndex = 4;
			}
			else if((dFrequency > 50000) && (dFrequency <= 100000))
			{
				iCalIndex = 5;
			}
			else if((dFrequency > 10000) && (dFrequency <= 50000))
			{
				// Row 6 is the lowest band lying wholly above 10000, so it is the lowest row the
				// option tables are read from.
				iCalIndex = 6;
			}
			else if((dFrequency > 5000) && (dFrequency <= 10000))
			{
				// Row 7 includes 10000 itself, where the option corrections are off because they
				// require a frequency strictly above 10000.
				iCalIndex = 7;
			}
			else if((dFrequency > 1000) && (dFrequency <= 5000))
			{
				iCalIndex = 8;
			}
			else if((dFrequency > 500) && (dFrequency <= 1000))
			{
				iCalIndex = 9;
			}
			else if((dFrequency > 100) && (dFrequency <= 500))
			{
				iCalIndex = 10;
			}
			else if((dFrequency > 50) && (dFrequency <= 100))
			{
				iCalIndex = 11;
			}
			else if((dFrequency > 10) && (dFrequency <= 50))
			{
				iCalIndex = 12;
			}
			else if((dFrequency > 5) && (dFrequency <= 10))
			{
				iCalIndex = 13;
			}
			else if((dFrequency > 1) && (dFrequency <= 5))
			{
				iCalIndex = 14;
			}
			else if((dFrequency > 0.5) && (dFrequency <= 1))
			{
				iCalIndex = 15;
			}
			else if((dFrequency > 0.1) && (dFrequency <= 0.5))
			{
				// Gives the same value as the default, so this band and the out-of-range fallback
				// share row 16.
				iCalIndex = 16;
			}
			return iCalIndex;
		}

		/// <summary>
		/// Real part of the corrected reading. Dividing by 57.295779, which is 180/π, converts the
		/// phase from degrees to radians; e.g. magnitude 100 at phase 60 gives about 50.
		/// </summary>
		public double Real
		{
			// Magnitude and Phase are each recomputed from the tables on this call, so every
			// access parses and evaluates the selected rows again.
			get{return (Magnitude * System.Math.Cos(Phase/57.295779));}
		}

		/// <summary>
		/// Imaginary part with the same degree conversion; magnitude 100 at phase 60 gives about
		/// 86.6. Reading Real and then Imaginary runs both getters twice, so a SetParameters call
		/// in between would mix two readings.
		/// </summary>
		public double Imaginary
		{
			get{return (Magnitude * System.Math.Sin(Phase/57.295779));}
		}
	
	}
}
