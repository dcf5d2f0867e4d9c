using System;
using System.Collections.Generic;

namespace PowerSTAT
{
    /// <summary>
    /// Holds one calibration record and corrects measured voltages. The correction is a
    /// piecewise-linear interpolation of offsets stored at fixed reference voltages.
    /// </summary>
    class DCGainCalibrationTechniqueType2
    {
        private String m_CalDataStr = "";
        private String m_Date = "";
        private String m_DataFormatType = "";
        private String m_CalibrationTechniqueType = "";
        
        /// <summary>
        /// Both reference tables run from positive to negative, and GetAdjustedVoltage's search
        /// depends on that descending order. Zero is not a point; the nearest points are ±0.1.
        /// </summary>
        private double[] m_d20VVoltageReferences = new double[] { 10.0, 9.0, 8.0, 7.0, 6.0, 5.0, 4.0, 3.0, 2.0, 1.0, 0.1,
                                                                -0.1, -1.0, -2.0, -3.0, -4.0, -5.0, -6.0, -7.0, -8.0, -9.0, -10.0 }; // 22 elements
        private double[] m_d60VVoltageReferences = new double[] { 30.0, 29.0, 28.0, 27.0, 26.0, 25.0, 24.0, 23.0, 22.0, 21.0, 20.0, 19.0, 18.0, 17.0, 16.0, 15.0, 14.0, 13.0, 12.0, 11.0,
                                                                  10.0, 9.0, 8.0, 7.0, 6.0, 5.0, 4.0, 3.0, 2.0, 1.0, 0.1,
                                                                 -0.1, -1.0, -2.0, -3.0, -4.0, -5.0, -6.0, -7.0, -8.0, -9.0, -10.0, -11.0,-12.0, -13.0, -14.0, -15.0, -16.0,
                                                                 -17.0, -18.0, -19.0, -20.0, -21.0, -22.0, -23.0, -24.0, -25.0, -26.0, -27.0, -28.0, -29.0, -30.0}; // 62 Elements

        private double[] m_dDifferentialAppliedVariances;
        private double[] m_dSingleEndedAppliedVariances;
        private double[] m_dDifferentialMeasuredVariances;
        private double[] m_dSingleEndedMeasuredVariances;
        private double[] m_dModDacDifferentialAppliedVariances;
        private double[] m_dModDacSingleEndedAppliedVariances;

        public DCGainCalibrationTechniqueType2(ref String _CalDataStr)
        {
            ParseCalibrationDataString(ref _CalDataStr);
        }

        public void ParseCalibrationDataString(ref String _CalDataStr)
        {
            m_CalDataStr = _CalDataStr;
            // Splitting on "][" must yield at least nine fields: date, data format type, technique
            // type, then six comma-separated number lists. Fewer fields cause an index exception.
            String[] Temp = m_CalDataStr.Split(new String[] { "][" }, StringSplitOptions.None);

            // Remove unnecessary characters
            Temp[0] = Temp[0].Remove(0, 1); // Remove '[' at beginning
            // Called twice because the record ends with two ']' characters.
            Temp[8] = Temp[8].Remove(Temp[8].LastIndexOf(']'));
            Temp[8] = Temp[8].Remove(Temp[8].LastIndexOf(']')); // Remove the last 2 ']'s at the end

            // Keeps the text after the first '='. If there is no '=', IndexOf returns -1, so the
            // remove count is 0 and the whole field is kept.
            m_Date = Temp[0].Remove(0, Temp[0].IndexOf('=') + 1);
            m_DataFormatType = Temp[1].Remove(0, Temp[1].IndexOf('=') + 1);
            m_CalibrationTechniqueType = Temp[2].Remove(0, Temp[2].IndexOf('=') + 1);

            // Strip of Key
            String[] Values = Temp[3].Remove(0, Temp[3].IndexOf('[') + 1).Split(new String[] { "," }, StringSplitOptions.None);
            // Text up to the first '[' is the key and is dropped. double.Parse uses the current
            // culture and throws on an empty or malformed entry. The number of entries in the list
            // later decides which reference table is used.
            m_dDifferentialAppliedVariances = new double[Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                m_dDifferentialAppliedVariances[i] = double.Parse(Values[i]);
            }

            // Strip of Key
            Values = Temp[4].Remove(0, Temp[4].IndexOf('[') + 1).Split(new String[] { "," }, StringSplitOptions.None);
            m_dSingleEndedAppliedVariances = new double[Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                m_dSingleEndedAppliedVariances[i] = double.Parse(Values[i]);
            }

            // Strip of Key
            Values = Temp[5].Remove(0, Temp[5].IndexOf('[') + 1).Split(new String[] { "," }, StringSplitOptions.None);
            m_dDifferentialMeasuredVariances = new double[Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                m_dDifferentialMeasuredVariances[i] = double.Parse(Values[i]);
            }

            // Strip of Key
            Values = Temp[6].Remove(0, Temp[6].IndexOf('[') + 1).Split(new String[] { "," }, StringSplitOptions.None);
            m_dSingleEndedMeasuredVariances = new double[Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                m_dSingleEndedMeasuredVariances[i] = double.Parse(Values[i]);
            }
            
            // Strip of Key
            Values = Temp[7].Remove(0, Temp[7].IndexOf('[') + 1).Split(new String[] { "," }, StringSplitOptions.None);
            m_dModDacDifferentialAppliedVariances = new double[Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                m_dModDacDifferentialAppliedVariances[i] = double.Parse(Values[i]);
            }

            // Strip of Key
            Values = Temp[8].Remove(0, Temp[8].IndexOf('[') + 1).Split(new String[] { "," }, StringSplitOptions.None);
            m_dModDacSingleEndedAppliedVariances = new double[Values.Length];
            for (int i = 0; i < Values.Length; i++)
            {
                m_dModDacSingleEndedAppliedVariances[i] = double.Parse(Values[i]);
            }
        }

        /// <summary>
        /// The reference table is chosen by the number of measured offsets: 22 selects the ±10 V
        /// table and 62 selects the ±30 V table.
        /// </summary>
        public double GetAdjustedVoltage(double dMeasuredVoltage, bool bSingleEnded) // Should be able to handle negative voltage values
        {
            double[] MeasuredVoltageVariances = null;
            
            if (bSingleEnded)
                MeasuredVoltageVariances = m_dSingleEndedMeasuredVariances;
            else
                MeasuredVoltageVariances = m_dDifferentialMeasuredVariances;

            double[] VoltageReferences = null;

            // Figure out which voltage references to use
            if (MeasuredVoltageVariances.Length == 22)
                VoltageReferences = m_d20VVoltageReferences;
            else if (MeasuredVoltageVariances.Length == 62)
                VoltageReferences = m_d60VVoltageReferences;

            // Determine if DC value is out of range for the specific mod.
            if (dMeasuredVoltage >= VoltageReferences[0])
            {
                // Beyond upper bounds of voltage reference array, so we use first voltage reference to calc variance
                return dMeasuredVoltage + MeasuredVoltageVariances[0];
            }

            // At or beyond either end of the table, the edge offset is added unchanged. No
            // extrapolation is done.
            if (dMeasuredVoltage <= VoltageReferences[MeasuredVoltageVariances.Length-1])
            {
                // Beyond lower bounds of voltage reference array, so we use last voltage reference to calc variance
                return dMeasuredVoltage + MeasuredVoltageVariances[MeasuredVoltageVariances.Length-1];
            }

            // At this point, we just need to do a search through the voltage reference array to find where the 
            // specified voltage lies. Then we'll interpolate the adjusted voltage based on the specified voltage.
            // The approach will be linear curve fitting between points.

            // Use 1 index since we've taken care of the first case
            for (int i = 1; i < MeasuredVoltageVariances.Length; i++)
            {
                // This is an exact double comparison. Any value between two points goes to the
                // interpolation branch.
                if (dMeasuredVoltage == VoltageReferences[i])
                {
                    // Found the exact point, so we do not need to "fit" - simply return adjusted voltage
                    return dMeasuredVoltage + MeasuredVoltageVariances[i];
                }
                else if (dMeasuredVoltage > VoltageReferences[i])
                {
                    // Because the table descends, the first reference below the input has the
                    // bracket [i-1, i]. For example, with input 2.5, references 3.0 and 2.0, and
                    // offsets 0.01 and 0.02: YVar = 1.0, XVar = -0.01, Slope = 0.5, Xint = -0.005
                    // + 0.02 = 0.015, so the result is 2.515.
                    double YVar = VoltageReferences[i - 1] - VoltageReferences[i];
                    double XVar = MeasuredVoltageVariances[i - 1] - MeasuredVoltageVariances[i];
                    double Slope = (dMeasuredVoltage - VoltageReferences[i]) / YVar;
                    double Xint = XVar * Slope + MeasuredVoltageVariances[i];

                    // All that remains is to return the original voltage value plus the Xint calculation
                    return dMeasuredVoltage + Xint;
                }
            }

            // Reached only when the loop finds neither an exact match nor a bracketing point.
            return 0;
        }
    }
}
