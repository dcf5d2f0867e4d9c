/*
 * Keeps the X and Y arrays as NMath vectors. Perform and Draw return true without computing or
 * drawing anything, and Result returns an empty string.
 */
using CenterSpace.NMath.Core;
using PowerSTAT.Languages;
using Steema.TeeChart.Drawing;

namespace PowerSTAT
{
    class TafelAnalysis : Analysis 
   {
        private DoubleVector xValues;
        private DoubleVector yValues;

        public TafelAnalysis(double[] dX, double[] dY, bool bXAxisLog,
                            bool bYAxisLog, string strXAxisUnits, string strYAxisUnits, 
                            bool bYAxisIndependent, double dDensity, double dEquivalentWeight, double dArea)
        {
            // Only dX and dY are kept; the other constructor arguments are not stored.
            xValues = new DoubleVector(dX);
            yValues = new DoubleVector(dY);
        }

        public override bool Perform()
        {
            return true;
        }

        public override bool Draw(Steema.TeeChart.Drawing.Graphics3D g, System.Drawing.Color clrAnalysis)
        {
            return true;
        }

        public override string Result()
        {
            return "";
        }
    }

}
