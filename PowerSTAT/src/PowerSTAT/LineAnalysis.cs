/*
 * Fits a straight line to column 0 of the x data against the y data with NMath least squares, then
 * draws and reports it on a TeeChart chart. The constructor copies the data, optionally swaps the
 * two columns so that x is predicted from y, and takes Log10 of whichever axes are logarithmic.
 * Perform then fits and fills the result fields and the correlation. Draw and Result read those
 * fields, so Perform must succeed before either is called. The fit lives in log space and is
 * mapped back with powers of ten only when drawing.
 */
using System;
using CenterSpace.NMath.Core;
using Steema.TeeChart.Drawing;
using System.Threading;
using System.Drawing;

namespace PowerSTAT
{
	class LineAnalysis : Analysis
	{
        /// <summary>
        /// Only column 0 of m_A is used. After construction it holds the x values, or the original
        /// y values when the axes are swapped, already in Log10 form for a log axis.
        /// </summary>
        protected DoubleMatrix m_A; //matrix A and vector y
        /// <summary>
        /// Holds the dependent values of the fit, which after a swap are the original x column.
        /// </summary>
        protected DoubleVector m_y;        

        /// <summary>
        /// Set by Perform. Result reads its ResidualSumOfSquares, so calling Result before a
        /// successful Perform throws a null reference exception.
        /// </summary>
        protected DoubleLeastSquares m_lsq;

        //results
        protected double m_Slope;
        protected double m_YIntercept;
        /// <summary>
        /// On a log axis the slope and intercepts are in Log10 units, since the fit is done on
        /// logged data.
        /// </summary>
        protected double m_XIntercept;
        protected double m_StandardDeviation;
        protected double m_LinearCorrelationCoefficient;

        //axis type
        protected bool m_bXAxisLog;
        protected bool m_bYAxisLog;

        //axis units
        protected string m_strXAxisUnits;
        protected string m_strYAxisUnits;

        //in case the y-axis was switched.
        protected bool m_bYAxisIndependent;
        /// <summary>
        /// Assigned by RPAnalysis; a plain LineAnalysis leaves it false.
        /// </summary>
        protected bool m_bXNormalizeWithArea;

        #region Calulation Functions

        /// <summary>
        /// Computes the Pearson correlation r = (NΣxy − ΣxΣy)/(√(NΣx² − (Σx)²)·√(NΣy² − (Σy)²))
        /// over the fitted data, so after a log conversion it measures correlation in log space.
        /// Example: points (1,2),(2,4),(3,6) give N=3, Σxy=28, Σx=6, Σx²=14, Σy=12 and Σy²=56. The
        /// numerator is 12 and the denominator √6·√24 = 12, so r = 1.
        /// </summary>
        private double CalculateLCC()//from http://mathworld.wolfram.com/CorrelationCoefficient.html
        {
            // - 1 is perfect anit-correlation 
            // 0 is random or zero correlation.
            // +1 is perfect correlation
            double dR = 0;

            // Any exception leaves r at 0. A zero spread in x or y does not throw; the double
            // division yields NaN or infinity instead.
            try
            {//in case too many points are selected

                double dN = (double)m_y.Length;
                double dSumXY = 0;
                int i;
                for (i = 0; i < m_y.Length; i++)
                {
                    dSumXY += m_A[i, 0] * m_y[i];
                }

                double dSumx = 0;
                for (i = 0; i < m_y.Length; i++)
                {
                    dSumx += m_A[i, 0];
                }

                double dSumxSQR = 0;
                for (i = 0; i < m_y.Length; i++)
                {
                    dSumxSQR += (m_A[i, 0] * m_A[i, 0]);
                }

                double dSumy = 0;
                for (i = 0; i < m_y.Length; i++)
                {
                    dSumy += m_y[i];
                }

                double dSumySQR = 0;
                for (i = 0; i < m_y.Length; i++)
                {
                    dSumySQR += (m_y[i] * m_y[i]);
                }

                double dDenomenitorpart1 = dN * dSumxSQR - dSumx * dSumx;
                double dDenomenitorpart2 = dN * dSumySQR - dSumy * dSumy;

                dR = (dN * dSumXY - dSumx * dSumy) / Math.Sqrt(dDenomenitorpart1) / Math.Sqrt(dDenomenitorpart2);

            }

            catch (System.Exception)
            {
            }

                return dR;
        }

        #endregion

        #region Special Get/Set Functions
        /// <summary>
        /// Computes pixel endpoints of the fit line at the bottom axis minimum and maximum. When
        /// the x axis is log, the axis value goes through Log10 before the fit is applied. When the
        /// y axis is log, the fitted value is raised to the power of ten, because the fit lives in
        /// log space. Example with slope 2, intercept 1, a log y axis only and a bottom axis of 0
        /// to 1: the endpoints plot at y = 10 and y = 1000.
        /// </summary>
        private void GetLineCoordinates(Graphics3D g, ref int iX1, ref int iX2, ref int iY1, ref int iY2)
        {
            if (!m_bYAxisLog && !m_bXAxisLog)
            {
                iX1 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Minimum);
                iX2 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Maximum);
                iY1 = g.Chart.Axes.Left.CalcYPosValue(g.Chart.Axes.Bottom.Minimum * Slope + YIntercept);
                iY2 = g.Chart.Axes.Left.CalcYPosValue(g.Chart.Axes.Bottom.Maximum * Slope + YIntercept);
            }

            else if (m_bYAxisLog && !m_bXAxisLog)
            {
                if (m_bYAxisIndependent)
                {
                    iX1 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Minimum);
                    iX2 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Maximum);
                    iY1 = g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, g.Chart.Axes.Bottom.Minimum * Slope + YIntercept));
                    iY2 = g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, g.Chart.Axes.Bottom.Maximum * Slope + YIntercept));
                }

                else
                {
                    iX1 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Minimum);
                    iX2 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Maximum);
                    iY1 = g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, g.Chart.Axes.Bottom.Minimum * Slope + YIntercept));
                    iY2 = g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, g.Chart.Axes.Bottom.Maximum * Slope + YIntercept));
                }
            }

            else if (!m_bYAxisLog && m_bXAxisLog)
            {
                iX1 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Minimum);
                iX2 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Maximum);
                // Needs a positive bottom-axis range, since Log10 of zero gives negative infinity
                // and Log10 of a negative value gives NaN.
                iY1 = g.Chart.Axes.Left.CalcYPosValue(Math.Log10(g.Chart.Axes.Bottom.Minimum) * Slope + YIntercept);
                iY2 = g.Chart.Axes.Left.CalcYPosValue(Math.Log10(g.Chart.Axes.Bottom.Maximum) * Slope + YIntercept);
            }

            else
            {
                iX1 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Minimum);
                iX2 = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Maximum);
                iY1 = g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, Math.Log10(g.Chart.Axes.Bottom.Minimum) * Slope + YIntercept));
                iY2 = g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, Math.Log10(g.Chart.Axes.Bottom.Maximum) * Slope + YIntercept));
            }
        }

        public double Slope
        {
            get { return m_Slope; }
        }

        public double YIntercept
        {
            get { return m_YIntercept; }
        }

        public double XIntercept
        {
            get { return m_XIntercept; }
        }

        public double StandardDeviation
        {
            get { return m_StandardDeviation; }
        }

        public double LinearCorrelationCoefficient
        {
            get { return m_LinearCorrelationCoefficient; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Only column 0 of dX is read or rewritten. The rows of dX must match the entries of dY,
        /// because every loop runs to m_y.Length and indexes m_A by the same row. Log conversions
        /// take Abs first, so negative readings are fitted by magnitude, and a zero becomes
        /// negative infinity.
        /// </summary>
        public LineAnalysis(double[,] dX, double[] dY, bool bXAxisLog, bool bYAxisLog, string strXAxisUnits, string strYAxisUnits, bool bYAxisIndependent)
        {
            //Convert to NMath data structures
            m_A = new DoubleMatrix(dX);
            m_y = new DoubleVector(dY);

            //set log types
            m_bXAxisLog = bXAxisLog;
            m_bYAxisLog = bYAxisLog;
            m_bYAxisIndependent = bYAxisIndependent;

            // When the y axis is independent the two columns trade places: m_y takes the x data
            // and m_A the y data, so the regression predicts x from y. temp keeps a copy of dY
            // because m_y is overwritten first.
            if (m_bYAxisIndependent)
            {
                //move the matrix x to vector temp
                DoubleVector temp = new DoubleVector(dY);
                for(int i = 0; i < m_y.Length; i++)
                {
                    m_y[i] = m_A[i,0];
                }
                for(int i = 0; i < m_y.Length; i++)
                {
                    m_A[i,0] = temp[i];
                }

                //convert to log as necessary
                if (m_bXAxisLog)
                {
                    // After the swap, the x-axis log applies to m_y and the y-axis log to m_A, so
                    // each axis keeps its own conversion.
                    for (int i = 0; i < m_y.Length; i++)
                    {
                        m_y[i] = Math.Log10(Math.Abs(m_y[i])); //abs for E(I=0) values.
                    }
                }
                if (m_bYAxisLog)
                {
                    for (int i = 0; i < m_y.Length; i++)
                    {
                        m_A[i,0] = Math.Log10(Math.Abs(m_A[i, 0]));//abs for E(I=0) values.
                    }
                }
            }

            else
            {
                //convert to log as necessary
                if (m_bXAxisLog)
                {
                    for (int i = 0; i < m_y.Length; i++)
                    {
                        m_A[i, 0] = Math.Log10(Math.Abs(m_A[i, 0]));//abs for E(I=0) values.
                    }
                }

                if (m_bYAxisLog)
                {
                    for (int i = 0; i < m_y.Length; i++)
                    {
                        m_y[i] = Math.Log10(Math.Abs(m_y[i]));//abs for E(I=0) values.
                    }
                }
            }

            //set axis units
            m_strXAxisUnits = strXAxisUnits;
            m_strYAxisUnits = strYAxisUnits;
        }
        #endregion

        #region Performance Function
        /// <summary>
        /// Returns true only when the fit and every result assignment finish without an exception.
        /// On failure it returns false, and the result fields keep whatever values had been set so
        /// far.
        /// </summary>
        public override bool Perform()
        {
            bool bSuccess = false;

            try
            {
                // The code reads X[0] as the intercept and X[1] as the slope of the fitted line.
                m_lsq = new DoubleLeastSquares(m_A, m_y, true);//true is orthogonalization (didn't care) page 316 of nmath.pdf

                // The swapped fit gives x = X[0] + X[1]·y, which is inverted to y = (x −
                // X[0])/X[1]; the x intercept is then X[0] itself. Example: X[0]=2 and X[1]=0.5
                // give slope 2, y intercept −4 and x intercept 2.
                if (m_bYAxisIndependent)
                {
                    m_Slope = 1 / m_lsq.X[1];
                    m_YIntercept = -m_lsq.X[0] / m_lsq.X[1];
                    m_XIntercept = m_lsq.X[0];
                }

                else
                {
                    m_Slope = m_lsq.X[1];
                    m_YIntercept = m_lsq.X[0];
                    // The properties return the fields just set, so a zero slope yields an
                    // infinite or NaN x intercept without throwing.
                    m_XIntercept = -YIntercept / Slope;
                }

                // Divides by n − 2 degrees of freedom. With two points, the double division gives
                // NaN or infinity rather than an exception.
                m_StandardDeviation = Math.Sqrt(m_lsq.ResidualSumOfSquares / (m_y.Length - 2));

                //calculate linear correlation coefficient
                m_LinearCorrelationCoefficient = CalculateLCC();

                bSuccess = true;
            }

            catch (System.Exception) { }

            return bSuccess;
        }
        #endregion

        #region Draw Function
        public override bool Draw(Graphics3D g, System.Drawing.Color clrAnalysis)
        {
            int iX1 = 0, iX2 = 0, iY1 = 0, iY2 = 0;

            GetLineCoordinates(g, ref iX1, ref iX2, ref iY1, ref iY2);

            //draw the fit line
            g.Pen = new ChartPen(clrAnalysis);
            g.Pen.Width = 2;
            g.MoveTo(iX1, iY1);
            g.LineTo(iX2, iY2);
            g.Pen.Width = 1;

            //draw the extrapolated lines
            if (!m_bYAxisIndependent)//I vs. V or I vs. Log(V)
            {
                for (int i = 0; i < m_A.Rows; i++)
                {
                    if (!m_bYAxisLog && !m_bXAxisLog)
                    {
                        g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(m_A[i, 0]), g.Chart.Axes.Left.CalcYPosValue(m_y[i]));//at the datum 
                        g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(m_A[i, 0]), g.Chart.Axes.Left.CalcYPosValue(m_A[i, 0] * Slope + YIntercept));//to the extrapolated
                    }

                    else if (m_bYAxisLog && !m_bXAxisLog)//Log(I) vs. V
                    {
                        g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(m_A[i, 0]), g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, m_y[i])));//at the datum 
                        g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(m_A[i, 0]), g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, (m_A[i, 0] * Slope + YIntercept))));//to the extrapolated
                    }

                    else if (!m_bYAxisLog && m_bXAxisLog)//I vs. Log(V)
                    {
                        g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Pow(10, m_A[i, 0])), g.Chart.Axes.Left.CalcYPosValue(m_y[i]));//at the datum 
                        g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Pow(10, m_A[i, 0])), g.Chart.Axes.Left.CalcYPosValue(m_A[i, 0] * Slope + YIntercept));//to the extrapolated
                    }

                    else//log(I) vs. Log(V)
                    {
                        g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Pow(10, m_A[i, 0])), g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, m_y[i])));//at the datum 
                        g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Pow(10, m_A[i, 0])), g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, (m_A[i, 0] * Slope + YIntercept))));//to the extrapolated
                    }
                }
            }

            else // V vs. I
            {
                // Here m_A holds the y data and m_y the x data. Each segment therefore runs
                // horizontally from the datum to the x found by inverting the fitted line, (y −
                // YIntercept)/Slope.
                for (int i = 0; i < m_A.Rows; i++)
                {
                    if (!m_bYAxisLog && !m_bXAxisLog)//V vs. I
                    {
                        g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(m_y[i]), g.Chart.Axes.Left.CalcYPosValue(m_A[i, 0]));//at the datum 
                        g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(((m_A[i, 0] - YIntercept) / Slope)), g.Chart.Axes.Left.CalcYPosValue(m_A[i, 0]));//to the extrapolated
                    }

                    else if (m_bYAxisLog && !m_bXAxisLog)// V vs. Log(I)
                    {
                        g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(m_y[i]), g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, m_A[i, 0])));//at the datum 
                        g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(((m_A[i, 0] - YIntercept) / Slope)), g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, m_A[i, 0])));//to the extrapolated
                    }

                    else if (!m_bYAxisLog && m_bXAxisLog)// Log(I) vs. V
                    {
                        g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Pow(10, m_y[i])), g.Chart.Axes.Left.CalcYPosValue(m_A[i, 0]));//at the datum 
                        g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Pow(10, (m_A[i, 0] - YIntercept) / Slope)), g.Chart.Axes.Left.CalcYPosValue(m_A[i, 0]));//to the extrapolated
                    }

                    else//Log(V) vs. Log(I)
                    {
                        g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Pow(10, m_y[i])), g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, m_A[i, 0])));//at the datum 
                        g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Pow(10, ((m_A[i, 0] - YIntercept) / Slope))), g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10, m_A[i, 0])));//to the extrapolated
                    }
                }
            }

            return false;
        }
        #endregion

        #region Results Function
        /// <summary>
        /// Builds a localized multi-line summary. The slope, deviation and residual sum use five
        /// significant digits and the correlation three. The intercepts go through engineering
        /// notation with their axis units.
        /// </summary>
        public override string Result()
        {
            SpecialFormatting formatting = new SpecialFormatting(Thread.CurrentThread.CurrentCulture);

            //build the results string
            String strResult = PowerSTAT.Languages.Strings.LineFitResults + "\n\n" +
                               PowerSTAT.Languages.Strings.Slope + ":\n" + m_Slope.ToString("g5") +
                               "\n\n"  + PowerSTAT.Languages.Strings.YIntercept + ":\n" + formatting.EngineeringNotation2(this.m_YIntercept, 5, true, m_strYAxisUnits) +
                               "\n\n"  + PowerSTAT.Languages.Strings.XIntercept + ":\n" + formatting.EngineeringNotation2(this.m_XIntercept, 3, true, m_strXAxisUnits) +
                               "\n\n"  + PowerSTAT.Languages.Strings.Deviation + ":\n" + m_StandardDeviation.ToString("g5") +
                               "\n\n"  + PowerSTAT.Languages.Strings.ResidualSumOfSquares + ":\n" + m_lsq.ResidualSumOfSquares.ToString("g5") +
                               "\n\n"  + PowerSTAT.Languages.Strings.LinearCorrelation + ":\n" + m_LinearCorrelationCoefficient.ToString("g3") +
                               "\n\n"  + PowerSTAT.Languages.Strings.PointsInFit + ":\n" + m_y.Length.ToString();

            return strResult;
        }

        #endregion

	}
}
