/*
 * Finds and measures one peak in X/Y data against a straight baseline. The constructor parses the
 * baseline from an "x1,y1,x2,y2" string or derives a flat one. CalculateBaselineCorrectedPoints
 * then keeps the points on the peak's side of the line, with the line subtracted. Perform runs
 * FindPeak on the raw data, integrates the corrected curve over T, and runs FindPeak again on the
 * corrected data. Draw shows the baseline as a selectable chart line; ProcessMouseup reads a moved
 * line back. m_bPositivePeak is shared state rewritten by each FindPeak call and by the
 * corrected-point pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PowerSTAT.Languages;
using System.Globalization;
using System.Threading;
using Steema.TeeChart.Drawing;

namespace PowerSTAT
{
    public class PeakAnalysis : Analysis
    {
        #region Variables

        private double[] m_dXData;
        private double[] m_dYData;
        /// <summary>
        /// Third series aligned with X and Y; it is the variable the peak area is integrated over.
        /// </summary>
        private double[] m_dTData;
        /// <summary>
        /// These hold only the points on the peak's side of the baseline, so they can be shorter
        /// than the raw arrays, and their indices do not line up with them.
        /// </summary>
        private double[] m_dXData_BaselineCorrected;
        private double[] m_dYData_BaselineCorrected;
        private double[] m_dTData_BaselineCorrected;

        private double m_dBaselineStartX;
        private double m_dBaselineStartY;
        private double m_dBaselineEndX;
        private double m_dBaselineEndY;

        private bool m_bPositivePeak;
        private double m_dPeakI;
        /// <summary>
        /// Peak values are stored as magnitudes; m_bPositivePeak restores the sign for display and
        /// drawing.
        /// </summary>
        private double m_dPeakIBaselineCorrected;
        private double m_dPeakE;
        private double m_dFWHM;
        private double m_dArea;

        /// <summary>
        /// Set by FindPeak. Once it is true, CalculateBaselineCorrectedPoints reuses the stored
        /// peak instead of scanning for one.
        /// </summary>
        private bool m_bPeakCalculated;
        private double m_dFWHMLeft;
        private double m_dFWHMRight;
        private string m_strXAxisUnits;
        private string m_strYAxisUnits;
        private Steema.TeeChart.Tools.DrawLine m_drawBaselineTool;
        #endregion

        #region Constructor
        public PeakAnalysis(double[] dXData, double[] dYData, double[] dTData, string strXAxisUnits, string strYAxisUnits, string baselineCords)
        {
            m_dXData = dXData;
            m_dYData = dYData;
            m_dTData = dTData;
            bool bCalculateBaseline = true;

            if (baselineCords != null)
            {
                try
                {
                    string[] strParams = baselineCords.Split(',');
                    // Parsed with the invariant culture, matching the format BaselineCords writes.
                    // A short or malformed string leaves bCalculateBaseline true, and all four
                    // values are then recomputed below.
                    m_dBaselineStartX = Convert.ToDouble(strParams[0], CultureInfo.InvariantCulture);
                    m_dBaselineStartY = Convert.ToDouble(strParams[1], CultureInfo.InvariantCulture);
                    m_dBaselineEndX = Convert.ToDouble(strParams[2], CultureInfo.InvariantCulture);
                    m_dBaselineEndY = Convert.ToDouble(strParams[3], CultureInfo.InvariantCulture);
                    bCalculateBaseline = false;

                }
                catch (Exception) { }
            }

            if (bCalculateBaseline)
            {
                m_dBaselineStartX = m_dXData.Min();
                double MinY = m_dYData.Min();
                double MaxY = m_dYData.Max();
                // A flat baseline sits at the data edge nearest zero. Y values all in 2..5 give a
                // line at 2, values all in -5..-2 give a line at -2, and data spanning zero gives
                // a line at 0.
                if (MinY < 0 && MaxY < 0)
                {
                    m_dBaselineStartY = m_dBaselineEndY = MaxY;
                }
                else if (MinY > 0 && MaxY > 0)
                {
                    m_dBaselineStartY = m_dBaselineEndY = MinY;
                }
                else
                {
                    m_dBaselineStartY = m_dBaselineEndY = 0;
                }
            
                m_dBaselineEndX = m_dXData.Max();
            }
            CalculateBaselineCorrectedPoints();        

            m_strXAxisUnits = strXAxisUnits;
            m_strYAxisUnits = strYAxisUnits;
        }

        #endregion Constructor
        public void RemoveBaseline()
        {
            if (m_drawBaselineTool != null)
            {
                m_drawBaselineTool.DeleteSelected();
                m_drawBaselineTool.Lines.Clear();
            }
        }

        public override bool Perform()
        {
            bool bSuccess = false;
			
			int iPeakPos = 0;
            double dPeakCurrent = 0;
            int iHalfHeightLeft = 0;
            int iHalfHeightRight = 0;
            int iBasePoints = 0;
            double dHalfPtLeftPot = 0.0;
            double dHalfPtRightPot = 0.0;


try
{

            FindPeak(m_dXData, m_dYData, ref iPeakPos, ref dPeakCurrent,
                        ref iHalfHeightLeft, ref iHalfHeightRight, ref iBasePoints, ref dHalfPtLeftPot, ref dHalfPtRightPot, false);
        // FindPeak leaves iPeakPos at 0 only when it returns early on fewer than two points, so
        // this is the success test.
        if (iPeakPos != 0)
        {
            m_dPeakI = dPeakCurrent;
            m_dPeakE = m_dXData[iPeakPos];
            // The width is a thousand times the X distance between the interpolated half-height
            // points. With X in V, points at 0.20 and 0.26 give 60 (mV).
            m_dFWHM = Math.Abs(dHalfPtLeftPot - dHalfPtRightPot) * 1000;
            m_dArea = IntegratePeakArea(m_dYData_BaselineCorrected);

            m_dFWHMLeft = dHalfPtLeftPot;
            m_dFWHMRight = dHalfPtRightPot;


            // The second pass reuses the ref variables and overwrites m_bPositivePeak from the
            // corrected data. Only the corrected peak height is kept from it.
            FindPeak(m_dXData_BaselineCorrected, m_dYData_BaselineCorrected, ref iPeakPos, ref dPeakCurrent,
                        ref iHalfHeightLeft, ref iHalfHeightRight, ref iBasePoints, ref dHalfPtLeftPot, ref dHalfPtRightPot, false);
            m_dPeakIBaselineCorrected = dPeakCurrent;

            bSuccess = true;
        }
}
catch (Exception) { }
            return bSuccess;
        }

        public override string Result()
        {
            string strOut;
            SpecialFormatting sf = new SpecialFormatting(Thread.CurrentThread.CurrentCulture);
            double dXPeak;
            // The sign is restored on the corrected height using the sign set by the last FindPeak
            // call.
            if (m_bPositivePeak) dXPeak = m_dPeakIBaselineCorrected;
            else dXPeak = -m_dPeakIBaselineCorrected;

            strOut = Strings.PeakAnalysis + ":\n(Baseline Corrected)";
            strOut += "\n\nX1: " + sf.EngineeringNotation2(m_dBaselineStartX, 3, true, m_strXAxisUnits)
                      + "\nY1: " + sf.EngineeringNotation2(m_dBaselineStartY, 3, true, m_strYAxisUnits);

            strOut += "\n\nX2: " + sf.EngineeringNotation2(m_dBaselineEndX, 3, true, m_strXAxisUnits)
                      + "\nY2: " + sf.EngineeringNotation2(m_dBaselineEndY, 3, true, m_strYAxisUnits);

            // Unit labels switch on the literal "A" and "V". The area line is added only for
            // current data, labelled in C.
            if (m_strYAxisUnits == "A")
                strOut += "\n\nPeak I:\n" + sf.EngineeringNotation2(dXPeak, 3, true, m_strYAxisUnits);
            else
                strOut += "\n\nPeak " + m_strYAxisUnits + ":\n" + sf.EngineeringNotation2(dXPeak, 3, true, m_strYAxisUnits);

            if (m_strXAxisUnits == "V")
                strOut += "\n\n" + Strings.Peak + " E:\n" + sf.EngineeringNotation2(m_dPeakE, 3, true, m_strXAxisUnits);
            else
                strOut += "\n\n" + Strings.Peak + " " + m_strXAxisUnits + ":\n" + sf.EngineeringNotation2(m_dPeakE, 3, true, m_strXAxisUnits);

            if (m_strYAxisUnits == "A")
                strOut += "\n\n" + Strings.Area + ":\n" + sf.EngineeringNotation2(m_dArea, 3, true, "C");

            strOut += "\n\n" + Strings.Range + ":\n" + sf.EngineeringNotation2(m_dXData.Min(), 1, true, m_strXAxisUnits) + " " +
                        Strings.To + " " +
                        sf.EngineeringNotation2(m_dXData.Max(), 1, true, m_strXAxisUnits);

            return strOut;
        }

        public override bool Draw(Steema.TeeChart.Drawing.Graphics3D g, System.Drawing.Color clr)
        {
            // Clips drawing to the chart bounds so the peak marker cannot draw outside it.
            g.SetClipRegion(new System.Drawing.Region( g.Chart.ChartBounds));
            // The tool is created once per analysis. It lets the user select and drag the line but
            // not draw new ones.
            if (m_drawBaselineTool == null)
            {
                m_drawBaselineTool = new Steema.TeeChart.Tools.DrawLine(g.Chart);
                m_drawBaselineTool.EnableDraw = false;
                m_drawBaselineTool.EnableSelect = true;
                m_drawBaselineTool.Active = true;
                m_drawBaselineTool.Pen = new Steema.TeeChart.Drawing.ChartPen( System.Drawing.Color.Yellow);
                m_drawBaselineTool.Pen.Width = 3;
            }
            // The line is added only when the tool is empty, so after RemoveBaseline the next Draw
            // rebuilds it from the current coordinates.
            if (m_drawBaselineTool.Lines.Count == 0)
            {
                Steema.TeeChart.Tools.DrawLineItem oLine = new Steema.TeeChart.Tools.DrawLineItem(m_drawBaselineTool);
                oLine.StartPos = new PointDouble(m_dBaselineStartX, m_dBaselineStartY);
                oLine.EndPos = new PointDouble(m_dBaselineEndX, m_dBaselineEndY);
            }

            g.Pen = new Steema.TeeChart.Drawing.ChartPen(clr);
            g.Pen.Width = 2;

            double dXPeak;
            if (m_bPositivePeak) dXPeak = m_dPeakI;
            else dXPeak = -m_dPeakI;

            g.MoveTo(g.Chart.Axes.Bottom.CalcPosValue(m_dPeakE), g.Chart.Axes.Left.CalcPosValue(dXPeak));

            // The vertical marker runs from the raw peak point down to the baseline at the peak X.
            // With a baseline from (0, 1e-6) to (1, 3e-6), m = 2e-6 and c = 1e-6, so a peak at 0.5
            // ends at 2e-6.
            double m = (m_dBaselineEndY - m_dBaselineStartY) / (m_dBaselineEndX - m_dBaselineStartX);
            double c = m_dBaselineStartY - m * m_dBaselineStartX;
            double dY = m * m_dPeakE + c;

            g.LineTo(g.Chart.Axes.Bottom.CalcPosValue(m_dPeakE), g.Chart.Axes.Left.CalcPosValue(dY));
            return true;
        }

        public string BaselineCords
        {
            get
            {
                // Same order and invariant format as the constructor parses, so the value can be
                // passed back in to restore the line.
                string strBaselineCords = m_dBaselineStartX.ToString(CultureInfo.InvariantCulture);
                strBaselineCords += "," + m_dBaselineStartY.ToString(CultureInfo.InvariantCulture);
                strBaselineCords += "," + m_dBaselineEndX.ToString(CultureInfo.InvariantCulture);
                strBaselineCords += "," + m_dBaselineEndY.ToString(CultureInfo.InvariantCulture);
                return strBaselineCords;
            }

       }

        public bool ClickedOnLine(int x, int y)
        {
            bool clickedOnLine = false;
            if (m_drawBaselineTool != null)
            {
                if (m_drawBaselineTool.Clicked(x, y) != null)
                    clickedOnLine = true;
            }
            return clickedOnLine;
        }

        public bool BaselineDrawn()
        {
            return (m_drawBaselineTool != null);
        }

        void CalculateBaselineCorrectedPoints()
        {
            List<double> dXData_BasleineCorrected = new List<double>();
            List<double> dYData_BasleineCorrected = new List<double>();
            List<double> dTData_BasleineCorrected = new List<double>();

            // Slope and intercept of the baseline, y = m·x + c.
            double m = (m_dBaselineEndY - m_dBaselineStartY) / (m_dBaselineEndX - m_dBaselineStartX);
            double c = m_dBaselineStartY - m * m_dBaselineStartX;
            if (!m_bPeakCalculated)
            {
                // When no peak has been found yet, the point of largest magnitude gives its
                // position and sign. The comparison starts from the first sample as stored, with a
                // default index of 1.
                double dMaxI = m_dYData[0];
                int iPeakPos = 1;
                double dCurrent = 0.0;

                for (int i = 1; i < m_dYData.Length; i++)
                {
                    dCurrent = Math.Abs(m_dYData[i]);
                    if (dCurrent > dMaxI)
                    {
                        iPeakPos = i;
                        dMaxI = dCurrent;
                    }
                }
                m_dPeakI = dMaxI;
                m_dPeakE = m_dXData[iPeakPos];
                if (m_dYData[iPeakPos] > 0) m_bPositivePeak = true;
                else m_bPositivePeak = false;
            }

            bool bPositivePeak = false;
            double dpeak;
            if (m_bPositivePeak) dpeak = m_dPeakI;
            else dpeak = -m_dPeakI;

            // The side is chosen by whether the signed peak lies on or above the baseline at the
            // peak X. Points on the other side are dropped. For example, with baseline y = x and
            // the peak above it, (0.5, 0.8) is kept as (0.5, 0.3), and (0.5, 0.2) is left out.
            if (dpeak >= (m * m_dPeakE + c)) bPositivePeak = true;

            for (int i = 0; i < m_dXData.Length; i++)
            {
                if (bPositivePeak)
                {
                    if (m_dYData[i] >= (m * m_dXData[i] + c))
                    {
                        dXData_BasleineCorrected.Add(m_dXData[i]);
                        double dY = (m * m_dXData[i] + c);

                        dYData_BasleineCorrected.Add(m_dYData[i] - dY);
                        dTData_BasleineCorrected.Add(m_dTData[i]);
                    }
                }
                else
                {
                    if (m_dYData[i] <= (m * m_dXData[i] + c))
                    {
                        dXData_BasleineCorrected.Add(m_dXData[i]);
                        double dY = (m * m_dXData[i] + c);

                        dYData_BasleineCorrected.Add(m_dYData[i] - dY);
                        dTData_BasleineCorrected.Add(m_dTData[i]);
                    }
                }
            }

            m_dXData_BaselineCorrected = dXData_BasleineCorrected.ToArray();
            m_dYData_BaselineCorrected = dYData_BasleineCorrected.ToArray();
            m_dTData_BaselineCorrected = dTData_BasleineCorrected.ToArray();
        }

        /// <summary>
        /// Called after a drag. Only a hit line is read back. The corrected points are rebuilt, but
        /// the peak figures stay as last computed until Perform runs again.
        /// </summary>
        public void ProcessMouseup(int x, int y)
        {
            if (m_drawBaselineTool != null)
            {
                Steema.TeeChart.Tools.DrawLineItem oLine = m_drawBaselineTool.Clicked(x, y);
                if (oLine != null)
                {
                    m_dBaselineStartX = oLine.StartPos.X;
                    m_dBaselineStartY = oLine.StartPos.Y;
                    m_dBaselineEndX = oLine.EndPos.X;
                    m_dBaselineEndY = oLine.EndPos.Y;
                    CalculateBaselineCorrectedPoints();
                }
            }
        }

        /// <summary>
        /// Trapezoid rule over magnitudes against the corrected T data, which must be aligned index
        /// for index with dData. Magnitudes 2 then 4 over a T step of 0.5 add (2 + 1) × 0.5 = 1.5.
        /// Fewer than three points give 0.
        /// </summary>
        private double IntegratePeakArea(double[] dData)
        {
            double dArea = 0.0;

            if (dData.Length > 2)
            {
                int iPt = dData.Length;
                double dCurrent = Math.Abs(dData[0]);
                double dNext;
                double dCurrentTime = m_dTData_BaselineCorrected[0];
                double dNextTime;

                for (int i = 1; i < iPt; i++)
                {
                    dNext = Math.Abs(dData[i]);
                    dNextTime = m_dTData_BaselineCorrected[i];
                    dArea += (dCurrent + 0.5 * (dNext - dCurrent)) * Math.Abs( (dNextTime - dCurrentTime));
                    dCurrent = dNext;
                    dCurrentTime = dNextTime;
                }

            }
            return dArea;
        }
      
        /// <summary>
        /// Results go out through the ref arguments. Any that the scans do not reach keep the
        /// values the caller passed in, which in Perform's second call are those from the first
        /// call. bIgnorePeakMin measures heights from 0 instead of from the baseline current.
        /// </summary>
        void FindPeak(double[] dXData, double[] dYData, ref int iPeakPos, ref double dPeakCurrent,
                   ref int iHalfHeightLeft, ref int iHalfHeightRight, ref int iBasePoints, ref double dHalfPtLeftPot, ref double dHalfPtRightPot, bool bIgnorePeakMin)
        {
            int iPt = dYData.Length;
            if (iPt < 2)
            {
                return;
            }
            // The peak search starts at index 1, with the magnitude of that point.
            double dMaxI = Math.Abs(dYData[1]);
            double dCurrent = 0.0;
            int iPeakMinPos = 1;                // Location of minimum current in data.
            int iPeakMaxPositivePos = 1;        // Location of maximum current in data, if peak is oxidative.
            double dHalfHeightI;                // Half height of peak from baseline.
            double dBaseCurrent = dYData[0];    // baseline current for base width calculation.
            double dBaseVariation = 0.0;        // Boundary
            int i;
            m_bPositivePeak = true;

            // Find the peak max.
            for (i = 1; i < iPt; i++)
            {
                dCurrent = Math.Abs(dYData[i]);
                if (dCurrent > dMaxI)
                {
                    iPeakMaxPositivePos = i;
                    dMaxI = dCurrent;
                }
            }

            // iPeakMaxPositivePos starts at 1, so this branch is taken whenever the data has at
            // least two points.
            if (iPeakMaxPositivePos > 0)
            {
                iPeakPos = iPeakMaxPositivePos;
                dPeakCurrent = dMaxI;
                if (dYData[iPeakMaxPositivePos] > 0) m_bPositivePeak = true;
                else m_bPositivePeak = false;

            }
            else
            {
                return;
            }
            // Marks the peak as found, so later baseline recalculations keep this sign instead of
            // rescanning.
            m_bPeakCalculated = true;

            // The baseline current is the extreme opposite to the peak: the lowest signed value
            // for a positive peak, or the highest for a negative one. The scan starts from the
            // first sample.
            for (i = 1; i < iPt; i++)
            {
                dCurrent = dYData[i];
                if (m_bPositivePeak)
                {
                    if (dCurrent < dBaseCurrent)
                    {
                        iPeakMinPos = i;
                        dBaseCurrent = dCurrent;
                    }
                }
                else
                {
                    if (dCurrent > dBaseCurrent)
                    {
                        iPeakMinPos = i;
                        dBaseCurrent = dCurrent;
                    }
                }
            }

            if ((iPeakMaxPositivePos > 0) && (iPeakMinPos > 0))
            {

                // Find half height of peak.
                double dPeakMin = dBaseCurrent;
                if (bIgnorePeakMin) dPeakMin = 0.0;

                if (m_bPositivePeak)
                    dHalfHeightI = dMaxI - dPeakMin;
                else
                    dHalfHeightI = (-dMaxI) - dPeakMin;
                // Half height is half the distance from the baseline current to the signed peak. A
                // peak of 10 over a base of 2 gives 4, so the crossing is where the level |y - 2|
                // passes 4, at y = 6.
                dHalfHeightI = Math.Abs(dHalfHeightI) / 2;

                 // Looks for downward crossings from the peak onward. continue does not stop the
                 // loop, so the last crossing found wins.
                 for (i = iPeakPos; i < (iPt - 1) ; i++)
                {
                    if (Math.Abs((dYData[i] - dPeakMin)) >= dHalfHeightI)
                    {
                        if ((Math.Abs((dYData[i + 1] - dPeakMin)) < dHalfHeightI))
                        {

                            iHalfHeightRight = i;
                            // Interpolate treats the level as x and the potential as y. Levels 5
                            // at 0.30 and 3 at 0.32 with target 4 give 0.31.
                            dHalfPtRightPot = Interpolate(Math.Abs((dYData[i ] - dPeakMin)), dXData[i], Math.Abs(dYData[i + 1] - dPeakMin), dXData[i + 1], dHalfHeightI);
                             
                            continue;
                        }
                    }
                }

                // The last upward crossing before the peak wins; the scan ends with the pair of the
                // point before the peak and the peak.
                for (i = 0; i < iPeakPos; i++)
                {
                    if ((Math.Abs((dYData[i] - dPeakMin)) <= dHalfHeightI))
                    {
                        if (Math.Abs((dYData[i + 1] - dPeakMin)) > dHalfHeightI)
                        {
                            
                            iHalfHeightLeft = i;
                            dHalfPtLeftPot = Interpolate(Math.Abs((dYData[i] - dPeakMin)), dXData[i], Math.Abs(dYData[i + 1] - dPeakMin), dXData[i + 1], dHalfHeightI);
                          
                            continue;
                        }
                    }

                }
                if (iHalfHeightLeft > 0)
                {
                    // The band around the baseline current is 20% of the peak-to-base distance;
                    // with peak 10 and base 2 it is 1.6. iBasePoints ends as the last index, up to
                    // the left half-height point, where the data leaves this band.
                    dBaseVariation = Math.Abs(dMaxI - dBaseCurrent) * 0.2;

                    for (i = 1; i <= iHalfHeightLeft; i++)
                    {
                        if ((Math.Abs(dYData[i] - dBaseCurrent) <= dBaseVariation) && (Math.Abs(dYData[i + 1] - dBaseCurrent) > dBaseVariation))
                        {
                            iBasePoints = i;
                        }
                    }

                }
            }             // both iMaxPos and iMinPos are non-zero.
            else
            {
                return;

            }
        }

        static double Interpolate(double dx0, double dy0, double dx1, double dy1, double dxToFindyAt)
        {
            // Straight-line interpolation between (dx0, dy0) and (dx1, dy1), evaluated at
            // dxToFindyAt.
            return (dy0 + ((dy1 - dy0) / (dx1 - dx0)) * (dxToFindyAt - dx0));
        }

        /// <summary>
        /// Returns the signed raw value of the largest-magnitude sample, scanning from index 0.
        /// Ties keep the first, and all-zero data gives 0.
        /// </summary>
        public double FindMax()
        {
            double dMax = 0.0;
            int iMaxPos = 0;
            // Find the peak max.
            for (int i = 0; i < m_dYData.Length; i++)
            {
                if (Math.Abs(m_dYData[i]) > dMax)
                {
                    dMax = Math.Abs(m_dYData[i]);
                    iMaxPos = i;
                }
            }
            if (m_dYData[iMaxPos] < 0) dMax *= -1;

            return dMax;
        }
    }
}
