/*
 * Measures the single largest peak in a sampled curve whose X, Y and T arrays share indexes.
 * Calculate calls FindPeak to locate the point of largest |Y| from index 1 on, set a half-height
 * level measured from the opposite extreme, and interpolate the X values where the curve crosses
 * that level on each side. It then stores peak height, position, full width at half maximum and a
 * trapezoidal area of |Y| over T. ToString and Draw present these stored fields, so they reflect
 * the last Calculate, while FindMax is a separate scan of Y.
 */
using System;
using System.Drawing;
using Steema.TeeChart.Drawing;

namespace PowerSTAT {
    public class PeakAnalysis1 {
        private double[] m_dXData;
        private double[] m_dYData;
        private double[] m_dTData;

        private double m_dBaselineStartX;
        private double m_dBaselineStartY;
        private double m_dBaselineEndX;
        private double m_dBaselineEndY;
        
        private bool m_bPositivePeak;
        private double m_dPeakI;
        private double m_dPeakE;
        private double m_dFWHM;
        private double m_dArea;
        private double m_dFWHMLeft;
        private double m_dFWHMRight;
   
        /// <summary>
        /// Keeps the caller's arrays by reference without copying, and takes the baseline fields
        /// from the first and last samples; empty arrays make this indexing throw
        /// IndexOutOfRangeException.
        /// </summary>
        public PeakAnalysis1(double[] dXData, double[] dYData, double[] dTData) {
            m_dXData = dXData;
            m_dYData = dYData;
            m_dTData = dTData;
            m_dBaselineStartX = m_dXData[0];
            m_dBaselineStartY = m_dYData[0];
            m_dBaselineEndX = m_dXData[m_dXData.Length - 1];
            m_dBaselineEndY = m_dYData[m_dYData.Length - 1];
        }

        public override string ToString() {           
            string sOutText;
            double pI = 0;
            // Peak height is stored as a magnitude, so the sign of a negative peak is restored
            // here before scaling by 1000 for the mA label.
            if (m_bPositivePeak) {
                pI = m_dPeakI;
            }
            else {
                pI = -m_dPeakI;
            }
            sOutText = "Peak Analysis:\n\nPeak I:\n" + (pI * 1000).ToString("g5") + "mA";
            sOutText += "\n\nPeak E:\n" + (m_dPeakE * 1000).ToString("g5") + "mV";
            sOutText += "\n\nFWHM:\n" + m_dFWHM.ToString("g5") + "mV";
            sOutText += "\n\nArea:\n" + (m_dArea * 1000000).ToString("g5") + "uC";
            double dLow = m_dXData[0] * 1000; 
            double dHigh = m_dXData[m_dXData.Length - 1] * 1000;
            // Swaps the ends so the range reads low to high even when X runs downward through the
            // data.
            if (dLow > dHigh) { 
                double dTemp = dLow;
                dLow = dHigh;
                dHigh = dTemp;
            }
            sOutText += "\n\nRange(mV):\n(" + dLow.ToString("0.##") + "),(" + dHigh.ToString("0.##") + ")";
            return sOutText;       
        }

        public void Draw(Graphics3D g, Color clr) {
            // Joins every data point, in order, into one filled polygon clipped to the chart
            // bounds.
            g.SetClipRegion(new Region(g.Chart.ChartBounds));
            Point[] arPoints = new Point[m_dXData.Length];
            for (int x = 0; x < m_dXData.Length; x++) {
                arPoints[x].X = g.Chart.Axes.Bottom.CalcPosValue(m_dXData[x]);
                arPoints[x].Y = g.Chart.Axes.Left.CalcPosValue(m_dYData[x]);
            }
            g.Brush.Color = clr;
            g.Polygon(arPoints);
        }

        public bool Calculate() {
            bool bResult = false;
            
            int iPeakPos = 0;
            double dPeakCurrent = 0;            
            int iHalfHeightLeft = 0;
            int iHalfHeightRight = 0;
            int iBasePoints = 0;
            double dHalfPtLeftPot = 0;
            double dHalfPtRightPot = 0;
            bool bIgnorePeakMin = false;

            // Any exception from the search, such as an index past the end of T, leaves the result
            // false instead of escaping.
            try {
                FindPeak(ref iPeakPos, ref dPeakCurrent, ref iHalfHeightLeft, ref iHalfHeightRight, ref iBasePoints, ref dHalfPtLeftPot, ref dHalfPtRightPot, bIgnorePeakMin);

                // FindPeak starts at index 1, so a position of 0 means it returned early on fewer
                // than two points.
                if (iPeakPos != 0) {
                    m_dPeakI = dPeakCurrent;
                    m_dPeakE = m_dXData[iPeakPos];
                    // The half-height crossings are X values; their gap is scaled by 1000 for the
                    // mV label in ToString.
                    m_dFWHM = Math.Abs(dHalfPtRightPot - dHalfPtLeftPot) * 1000;
                    m_dArea = IntegratePeakArea(m_dYData);                    
                    m_dFWHMLeft = dHalfPtLeftPot;
                    m_dFWHMRight = dHalfPtRightPot;
                    bResult = true;
                }
            }
            catch(Exception) {
            }           

            return bResult;
        }

        private double IntegratePeakArea(double[] dData) {
            double dValue = 0;

            if (dData.Length > 2) {
                int iDataLength = dData.Length;

                // Trapezoidal rule on |Y| against T: each step adds (a + 0.5(b - a)) = (a + b)/2
                // times |ΔT|, so |Y| values 2 and 4 with a T step of 0.5 add 1.5. Fewer than three
                // samples give 0.
                double dLastPoint = Math.Abs(dData[0]);
                double dYPos;
                double dXPos = m_dTData[0];

                for (int i = 1; i < iDataLength; i++) {
                    dYPos = Math.Abs(dData[i]);
                    double dPosT = m_dTData[i];
                    dValue += (dLastPoint + 0.5 * (dYPos - dLastPoint)) * Math.Abs(dPosT - dXPos);
                    dLastPoint = dYPos;
                    dXPos = dPosT;
                }
            }
            return dValue;
        }

        private void FindPeak(ref int iPeakPos, ref double dPeakCurrent, ref int iHalfHeightLeft, ref int iHalfHeightRight, ref int iBasePoints, ref double dHalfPtLeftPot, ref double dHalfPtRightPot, bool bIgnorePeakMin) {
            int iDataLength;
            iDataLength = m_dYData.Length;
            if (iDataLength < 2) {
                return;
            }
            double dPeakMax;
            double dPeakMin;
            dPeakMax = Math.Abs(m_dYData[1]);
            dPeakMin = m_dYData[1];
            int iMaxPos;
            int iMinPos;
            iMaxPos = 1;
            iMinPos = 1;
            double dActualI;
            double dHalfMaxI;
            double rb;
            double thisPoint;
            int i;

            m_bPositivePeak = true;
            //Start at 1 to avoid weirdness with wrong baseline
            for (i = 1; i < iDataLength; i++) {
                thisPoint = Math.Abs(m_dYData[i]);
                // Strict comparison keeps the first of equal maxima; the peak is chosen by
                // magnitude, and the sign of Y there sets m_bPositivePeak, with an exact 0 counted
                // as negative.
                if (thisPoint > dPeakMax) {
                    iMaxPos = i;
                    dPeakMax = thisPoint;
                }
            }

            if (iMaxPos > 0) {
                iPeakPos = iMaxPos;
                dPeakCurrent = dPeakMax;
                if (m_dYData[iMaxPos] > 0) {
                    m_bPositivePeak = true;
                }
                else {
                    m_bPositivePeak = false;
                }
            }
            else
                return;
            // Finds the opposite extreme: the lowest Y for a positive peak or the highest Y for a
            // negative one, again starting at index 1.
            for (i = 1; i < iDataLength; i++) {
                thisPoint = m_dYData[i];
                if (m_bPositivePeak) {
                    if (thisPoint < dPeakMin) {
                        iMinPos = i;
                        dPeakMin = thisPoint;
                    }
                }
                else {
                    if (thisPoint > dPeakMin) {
                        iMinPos = i;
                        dPeakMin = thisPoint;
                    }
                }
            }
            if (iMaxPos > 0 && iMinPos > 0) {
                double local_DeltaPeakMin;
                if (bIgnorePeakMin == true)
                    local_DeltaPeakMin = 0;
                else
                    local_DeltaPeakMin = dPeakMin;
                // Half the height between peak and that extreme. With peak 10 and lowest value 2,
                // dActualI is 4, so the crossings are sought where |Y - 2| equals 4, that is Y =
                // 6.
                if (m_bPositivePeak) {
                    dActualI = Math.Abs(dPeakMax - local_DeltaPeakMin) / 2;
                }
                else {
                    dActualI = Math.Abs(-dPeakMax - local_DeltaPeakMin) / 2;
                }
                // No break, so the last fall from at-or-above the level to below it is kept; i
                // stops at length - 2 so i + 1 stays in range.
                for (i = iMaxPos; i < iDataLength - 1; i++) {
                    if (Math.Abs(m_dYData[i] - local_DeltaPeakMin) >= dActualI && Math.Abs(m_dYData[(i + 1)] - local_DeltaPeakMin) < dActualI) {
                        iHalfHeightRight = i;
                        // Inverse interpolation: distance from the extreme is the input and X the
                        // output. Distances 5 at X 0.30 and 3 at X 0.32 give 0.30 + (0.02 / -2) *
                        // (4 - 5) = 0.31.
                        dHalfPtRightPot = Interpolate(Math.Abs(m_dYData[i] - local_DeltaPeakMin), m_dXData[i], Math.Abs(m_dYData[i + 1] - local_DeltaPeakMin), m_dXData[i + 1], dActualI);
                    }
                }
                // Mirrors the right side, scanning up to the peak for a rise through the level;
                // the last such crossing before the peak wins.
                for (i = 0; i < iMaxPos; i++) {
                    if (Math.Abs(m_dYData[i] - local_DeltaPeakMin) <= dActualI && Math.Abs(m_dYData[(i + 1)] - local_DeltaPeakMin) > dActualI) {
                        iHalfHeightLeft = i;
                        dHalfPtLeftPot = Interpolate(Math.Abs(m_dYData[i] - local_DeltaPeakMin), m_dXData[i], Math.Abs(m_dYData[i + 1] - local_DeltaPeakMin), m_dXData[i + 1], dActualI);
                    }
                }
                if (iHalfHeightLeft > 0) {
                    // Records in iBasePoints the last place, left of the half-height point, where
                    // the curve rises past 20% of the peak-to-extreme height; Calculate does not
                    // read it afterward.
                    rb = Math.Abs(dPeakMax - dPeakMin) * 0.2;
                    for (i = 1; i <= iHalfHeightLeft; i++) {
                        if (Math.Abs(m_dYData[i] - dPeakMin) <= rb && Math.Abs(m_dYData[i + 1] - dPeakMin) > rb) {
                            iBasePoints = i;
                        }
                    }
                }
            }
        }

        private double Interpolate(double dx0, double dy0, double dx1, double dy1, double dxToFindyAt) {
            // Straight line through (dx0, dy0) and (dx1, dy1) evaluated at dxToFindyAt; with
            // double arithmetic, equal dx0 and dx1 give infinity or NaN instead of an exception.
            return dy0 + ((dy1 - dy0) / (dx1 - dx0)) * (dxToFindyAt - dx0);
        }

        /// <summary>
        /// Returns the signed Y with the largest magnitude, scanning from index 0 unlike FindPeak;
        /// [-3, 2] gives -3, and all-zero data gives 0.
        /// </summary>
        public double FindMax() { 
            double dMax = 0;
            int iMaxPos = 0;
            int i = 0;
            for (i = 0; i < m_dYData.Length; i++) {
                if (Math.Abs(m_dYData[i]) > dMax) {
                    dMax = Math.Abs(m_dYData[i]);
                    iMaxPos = i;
                }
            }
            if (m_dYData[iMaxPos] < 0) {
                dMax *= -1;
            }
            return dMax;
        }
    }
}
