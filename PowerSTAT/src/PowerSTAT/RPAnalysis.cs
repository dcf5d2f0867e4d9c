/*
 * Turns a linear fit of polarization data into corrosion results. The constructor passes the data
 * to LineAnalysis and reads the anodic and cathodic Tafel constants and the rate units from the
 * current user's registry. After Perform has set the slope, Result calls GetCorrosionRate, which
 * also sets m_dIcorr. Result then formats the resistance, E(I=0), Icorr, corrosion rate and fit
 * statistics.
 */
using System;
using CenterSpace.NMath.Core;
using Steema.TeeChart.Drawing;
using Microsoft.Win32;
using System.Threading;

namespace PowerSTAT
{
    class RPAnalysis : LineAnalysis
    {
        //corrosion rate data
        private double m_dDensity;
        private double m_dEquivalentWeight;

        /// <summary>
        /// Electrode area. It divides Icorr in the corrosion rate, unless the data are already
        /// normalized by area.
        /// </summary>
        private double m_dArea;

        //results
        private double m_dIcorr;

        //tafel constants
        private double m_dTafelConstCathode;
        private double m_dTafelConstAnode;

        //units for corrosion rate
        private bool m_bUsemmpy;

        #region Constructor
        public RPAnalysis(double[,] dX, double[] dY, bool bXAxisLog, bool bYAxisLog, string strXAxisUnits, string strYAxisUnits, bool bYAxisIndependent, double dDensity, double dEquivalentWeight, double dArea, bool bXNormalizeWithArea)
            : base(dX, dY, bXAxisLog, bYAxisLog, strXAxisUnits, strXAxisUnits, bYAxisIndependent)
        {
            //store the given corrosion rate data
            m_dDensity = dDensity;
            m_dEquivalentWeight = dEquivalentWeight;
            m_dArea = dArea;
            m_bXNormalizeWithArea = bXNormalizeWithArea;

            //get the tafel constants and units from the registry         
            RegistryKey keyH = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
            // Registry values are read in thousandths, so the default "100" becomes 0.1 V.
            // CreateSubKey opens the key and creates it if it is absent.
            m_dTafelConstCathode = Convert.ToDouble(keyH.GetValue("CathodicBeta", "100")) / 1000;
            m_dTafelConstAnode = Convert.ToDouble(keyH.GetValue("AnodicBeta", "100")) / 1000;
            // False, the default, reports the rate in mpy; true reports it in mmpy.
            m_bUsemmpy = Convert.ToBoolean(keyH.GetValue("CorrosionRateUnits", false));
            keyH.Close();
        }
        #endregion

        #region Results Function
        public override string Result()
        {
            SpecialFormatting formatting = new SpecialFormatting(Thread.CurrentThread.CurrentCulture);

            //build the results string
            String strResult = PowerSTAT.Languages.Strings.RpFitResults + "\n" +
                               "\n" + PowerSTAT.Languages.Strings.CorrosionRate + ":\n";

            double dCorrosionRate = GetCorrosionRate();

            // GetCorrosionRate returns NaN when a required density, equivalent weight or area is
            // not positive. The rate is then shown as "***", and a note is appended at the end.
            if (!Double.IsNaN(dCorrosionRate))
            {
                if (!this.m_bUsemmpy)
                {
                    strResult += dCorrosionRate.ToString("g5") + " mpy";
                }
                else//mmpy
                {
                    strResult += (dCorrosionRate * 0.0254).ToString("g5") + " mmpy";
                }
            }

            else
            {
                strResult += "***";
            }

            if (!m_bXNormalizeWithArea)
            {
                // Rp is the absolute fitted slope, divided by the area when the data are
                // area-normalized.
                strResult += "\n" + PowerSTAT.Languages.Strings.Rp + ":\n" + formatting.EngineeringNotation2(Math.Abs(this.m_Slope), 3, true, "Ohms");
            }

            else
            {
                strResult += "\n" + PowerSTAT.Languages.Strings.Rp + ":\n" + formatting.EngineeringNotation2(Math.Abs(this.m_Slope/m_dArea), 3, true, "Ohms");
            }

            strResult += "\nE(I=0):\n" + formatting.EngineeringNotation2(this.m_YIntercept, 3, true, "V");

            if (!m_bXNormalizeWithArea)
            {
                strResult += "\n" + PowerSTAT.Languages.Strings.Icorr + ":\n" + formatting.EngineeringNotation2(Math.Abs(this.m_dIcorr), 3, true, "A");
            }

            else
            {
                strResult += "\n" + PowerSTAT.Languages.Strings.Icorr + ":\n" + formatting.EngineeringNotation2(Math.Abs(this.m_dIcorr), 3, true, "A/cm^2");
            }

            // The fit range comes from the first and last rows of m_A's column in input order,
            // after any swap or log conversion.
            strResult += "\n\n" + PowerSTAT.Languages.Strings.Deviation + ":\n" + m_StandardDeviation.ToString("g5") +
                         "\n" + PowerSTAT.Languages.Strings.LinearCorrelation + ":\n" + m_LinearCorrelationCoefficient.ToString("g3") +
                         "\n" + PowerSTAT.Languages.Strings.FitRange + ":\n" + formatting.EngineeringNotation2(m_A[0, 0], 1, true, "V") + " to " + formatting.EngineeringNotation2(m_A[m_A.Rows - 1, 0], 1, true, "V") +
                         "\n" + PowerSTAT.Languages.Strings.PointsInFit + ":\n" + m_y.Length.ToString() +
                         "\n\n" + PowerSTAT.Languages.Strings.AnodicBeta + ":\n" + formatting.EngineeringNotation2(m_dTafelConstAnode, 3, true, "V") +
                         "\n" + PowerSTAT.Languages.Strings.CathodicBeta + ":\n" + formatting.EngineeringNotation2(m_dTafelConstCathode, 3, true, "V");

            if (Double.IsNaN(dCorrosionRate))
            {
                strResult += "\n\n*** " + PowerSTAT.Languages.Strings.DensityAreaOrEquivalentWeightIs0;
            }
            
            return strResult;
        }

        /// <summary>
        /// Sets m_dIcorr = βa·βc / 2.3 / slope / (βa + βc) as a side effect, which Result relies on
        /// by calling this method first. Example: both betas 0.1 and a slope of 1000 give
        /// 0.01/2.3/1000/0.2 ≈ 2.17e-5. Area-normalized data skip the division by area.
        /// </summary>
        private double GetCorrosionRate()
        {
            m_dIcorr = (m_dTafelConstAnode * m_dTafelConstCathode) / 2.3 / m_Slope / (m_dTafelConstCathode + m_dTafelConstAnode);
            double dCorrosionRate = Double.NaN;

            if (!m_bXNormalizeWithArea)
            {
                if (m_dEquivalentWeight > 0 && m_dArea > 0 && m_dDensity > 0)
                {
                    dCorrosionRate = (128700 * m_dEquivalentWeight * (m_dIcorr / m_dArea) / m_dDensity);

                    //second instance Icorr/m_dArea = Realy Current Density (RCD)
                }
            }

            else//Reciprocol Current Density or RCD not needed since area is present in the Icorr term.
            {
                if (m_dEquivalentWeight > 0 && m_dDensity > 0)
                {
                    dCorrosionRate = (128700 * m_dEquivalentWeight * m_dIcorr / m_dDensity);
                }
            }

            // Math.Abs keeps NaN as NaN, so the unset case still reaches Result as NaN.
            return Math.Abs(dCorrosionRate);
        }

        #endregion
    }
}
