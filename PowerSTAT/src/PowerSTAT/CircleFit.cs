/*
 * Fits a circle to the points held by CurveFit by averaging one center estimate per non-collinear
 * triple of points. Calculate zeroes the shared accumulators with Reset, checks CanFit, sums each
 * triple's weighted center from CalcEffectOfACombination into the _dCum fields, and divides
 * numerator by denominator to get the center. The radius is the mean Radius of each point's offset
 * from that center, and the spread of those offsets gives the sample deviation. ToString and Draw
 * read whatever the last Calculate left behind.
 */
namespace PowerSTAT {
    using System;
    using System.Drawing;
    using Steema.TeeChart.Drawing;

    public class CircleFit : CurveFit {
        /// <summary>
        /// Running sums over triples: each NC field adds a triple's center coordinate times its
        /// weight and each DC field adds the weight alone, so NC over DC is the weighted mean
        /// center.
        /// </summary>
        protected double _dCumNCx;
        protected double _dCumDCx;
        protected double _dCumNCy;
        protected double _dCumDCy;
        protected double _dCx;
        protected double _dCy;
        protected double _dRadius;
        /// <summary>
        /// Stays 0 unless more than three points were used, since its divisor is the point count
        /// minus 3.
        /// </summary>
        protected double _dSampleDeviation;
        protected int _iNPoints;

        public CircleFit(Axis XAxis, Axis YAxis, double[] x, double[] y)
            : base(XAxis, YAxis, x, y) {
        }

        public override bool Calculate() {
            // The accumulators are only ever added to, so without Reset sums from an earlier run
            // would mix into this one.
            Reset();

            if (!CanFit())
                return false;

            int i;
            int j;
            int k;
            double dNCx;
            double dDCx;
            double dNCy;
            double dDCy;
            // Visits each unordered triple once (i < j < k), so four points give four triples and
            // n points give n(n-1)(n-2)/6.
            for (i = 0; i < NumPoints; i++)
                for (j = i + 1; j < NumPoints; j++)
                    for (k = j + 1; k < NumPoints; k++) {
                        // A collinear or coincident triple throws DivideByZeroException inside
                        // CalcEffectOfACombination; catching it drops only that triple.
                        try {
                            dNCx = 0;
                            dDCx = 0;
                            dNCy = 0;
                            dDCy = 0;
                            CalcEffectOfACombination(i, j, k, ref dNCx, ref dDCx, ref dNCy, ref dDCy);
                            _dCumNCx += dNCx;
                            _dCumDCx += dDCx;
                            _dCumNCy += dNCy;
                            _dCumDCy += dDCy;
                        }
                        catch {
                        }
                    }

            bool bResult = false;
            try {
                // These are double divisions, so a zero denominator yields NaN or infinity rather
                // than an exception.
                _dCx = _dCumNCx / _dCumDCx;
                _dCy = _dCumNCy / _dCumDCy;
                Complex cC = new Complex(_dCx, _dCy);
                _dRadius = 0;
                double dCumPnts = 0;

                Complex b;
                for (i = 0; i < _x.Length; i++) {
                    b = new Complex(_x[i], _y[i]);
                    _dRadius += (b - cC).Radius;
                    dCumPnts++;
                }

                _dRadius = _dRadius / dCumPnts;

                _iNPoints = (int)(Math.Round(dCumPnts));
                // Fewer than three points counts as failure: the throw lands in the catch below
                // and Calculate returns false.
                if (_iNPoints < 3)
                    throw new InvalidOperationException();

                double dSumOfSquares = 0;
                for (i = 0; i < _x.Length; i++) {
                    b = new Complex(_x[i], _y[i]);
                    dSumOfSquares += Math.Pow((b - cC).Radius - _dRadius, 2);
                }

                // Divides by n - 3 because three values (Cx, Cy and radius) were fitted; with 5
                // points a sum of squares of 0.08 gives sqrt(0.04) = 0.2.
                if ((int)(Math.Round(dCumPnts)) > 3) {
                    dSumOfSquares = dSumOfSquares / (dCumPnts - 3);
                    _dSampleDeviation = Math.Sqrt(dSumOfSquares);
                }

                bResult = true;
            }
            catch {
            }

            return bResult;
        }

        protected override void Reset() {
            _dCumNCx = 0;
            _dCumDCx = 0;
            _dCumNCy = 0;
            _dCumDCy = 0;
            _dCx = 0;
            _dCy = 0;
            _dRadius = 0;
            _dSampleDeviation = 0;
            _iNPoints = 0;
        }

        public override string ToString() {
            string sOut = "Circle Fit Results:\n\nCenter Point X:\n" + _dCx.ToString("g5");
            sOut += "\nCenter Point Y:\n" + _dCy.ToString("g5");
            sOut += "\nDiameter:\n" + (_dRadius * 2).ToString("g5");
            sOut += "\nTotal Points:\n" + _iNPoints.ToString();
            sOut += "\nSample Deviation:\n" + _dSampleDeviation.ToString("g5");
            // The depression is written only when the center lies less than one radius from y = 0,
            // keeping the Asin argument inside (-1, 1); Cy = -5 with radius 10 gives asin(0.5) =
            // 30°.
            if (Math.Abs(_dCy) < _dRadius) {
                double dAngle = (180 / Math.PI) * Math.Asin(-_dCy / _dRadius);
                sOut += "\nDepression:\n" + dAngle.ToString("g5") + "°";
            }

            return sOut;
        }

        /// <summary>
        /// Writes one triple's center estimate and weight into the ref outputs as dNCx = dAx*dBx
        /// and dDCx = dBx, likewise for y, so summing over triples and dividing gives centers
        /// weighted by 1/dCx and 1/dCy. Point r takes the z3 role.
        /// </summary>
        protected void CalcEffectOfACombination(int r, int s, int t, ref double dNCx, ref double dDCx, ref double dNCy, ref double dDCy) {
            Complex z3 = new Complex(X(r), Y(r));
            Complex z1 = new Complex(X(s), Y(s));
            Complex z2 = new Complex(X(t), Y(t));

            Complex dz;
            dz = z2 - z1;

            Complex dz2;
            dz2 = z3 - z1;

            double dRadius12;
            dRadius12 = z1.Radius2;

            double x;
            x = z3.Radius2 - dRadius12;

            double y;
            y = z2.Radius2 - dRadius12;

            double dValy; // same denominator for Cx and Cy
            // dAx and dAy solve a 2x2 linear system built from dz, dz2 and the Radius2 differences
            // x and y, and this is its shared determinant. For z3=(0,0), z1=(1,1), z2=(2,2),
            // dz=(1,1) and dz2=(-1,-1) give 2*(1*-1 - 1*-1) = 0, so the triple is rejected.
            dValy = 2 * (dz.Imaginary * dz2.Real - dz.Real * dz2.Imaginary);
            if (dValy == 0)
                throw new DivideByZeroException();

            double dAx;
            double dBx;
            double dCx;
            double dValxTop;

            dValxTop = (dz.Imaginary * x) - (dz2.Imaginary * y);
            dAx = dValxTop / dValy;

            // Six squared terms divided by dValy^4; a larger dCx lowers this triple's weight dBx =
            // 1/dCx.
            dCx = Math.Pow(dValy * (dz.Imaginary * 2 * z3.Real) - dz.Imaginary * dValxTop, 2);
            dCx += Math.Pow(dValy * (dz.Imaginary * 2 * z3.Imaginary - y) - -dz.Real * dValxTop, 2);
            dCx += Math.Pow(dValy * ((dz2.Imaginary - dz.Imaginary) * 2 * z1.Real) - (dz2.Imaginary - dz.Imaginary) * dValxTop, 2);
            dCx += Math.Pow(dValy * (y - x + (dz2.Imaginary - dz.Imaginary) * 2 * z1.Imaginary) - (dz.Real - dz2.Real) * dValxTop, 2);
            dCx += Math.Pow(dValy * (-2 * dz2.Imaginary * z2.Real) - -dz2.Imaginary * dValxTop, 2);
            dCx += Math.Pow(dValy * (x - 2 * dz2.Imaginary * z2.Imaginary) - dz2.Real * dValxTop, 2);

            dCx = dCx / Math.Pow(dValy, 4);
            dBx = 1 / dCx;

            double dAy;
            double dBy;
            double dCy;
            double dValyTop;

            dValyTop = (dz.Real * x) - (dz2.Real * y);
            dAy = dValyTop / -dValy;

            dCy = Math.Pow(-dValy * (dz.Real * 2 * z3.Imaginary) - dz.Real * dValyTop, 2);
            dCy += Math.Pow(-dValy * (dz.Real * 2 * z3.Real - y) - -dz.Imaginary * dValyTop, 2);
            dCy += Math.Pow(-dValy * ((dz2.Real - dz.Real) * 2 * z1.Imaginary) - (dz2.Real - dz.Real) * dValyTop, 2);
            dCy += Math.Pow(-dValy * (y - x + (dz2.Real - dz.Real) * 2 * z1.Real) - (dz.Imaginary - dz2.Imaginary) * dValyTop, 2);
            dCy += Math.Pow(-dValy * (-2 * dz2.Real * z2.Imaginary) - -dz2.Real * dValyTop, 2);
            dCy += Math.Pow(-dValy * (x - 2 * dz2.Real * z2.Real) - dz2.Imaginary * dValyTop, 2);

            dCy = dCy / Math.Pow(dValy, 4);
            dBy = 1 / dCy;

            dNCx = dAx * dBx;
            dDCx = dBx;
            dNCy = dAy * dBy;
            dDCy = dBy;
        }

        /// <summary>
        /// Sums the weighted contributions of every triple containing point r, with r always in the
        /// z3 role; outputs are zeroed first and rejected triples are skipped as in Calculate.
        /// </summary>
        protected void CalcEffectOfAPoint(int r, ref double dCumNCx, ref double dCumDCx, ref double dCumNCy, ref double dCumDCy) {
            dCumNCx = dCumDCx = dCumNCy = dCumDCy = 0;
            int i;
            int j;            
            double dNCx;
            double dDCx;
            double dNCy;
            double dDCy;
            for (i = 0; i < NumPoints; i++)
                if (i != r)
                    for (j = i + 1; j < NumPoints; j++)
                        if (j != r)
                            if (j != i) {
                                try {
                                    dNCx = 0;
                                    dDCx = 0;
                                    dNCy = 0;
                                    dDCy = 0;
                                    CalcEffectOfACombination(r, i, j, ref dNCx, ref dDCx, ref dNCy, ref dDCy);
                                    dCumNCx = dCumNCx + dNCx;
                                    dCumDCx = dCumDCx + dDCx;
                                    dCumNCy = dCumNCy + dNCy;
                                    dCumDCy = dCumDCy + dDCy;
                                }
                                catch {
                                }
                            }
        }

        public override bool CanFit() {
            // Refuses to fit when either axis is logarithmic or not Measured; Calculate then
            // returns false before touching the data.
            if (_XAxis.Log == true || _YAxis.Log == true)
                return false;

            if (_XAxis.Measured == false || _YAxis.Measured == false)
                return false;

            return true;
        }

        public virtual void Draw(Steema.TeeChart.Drawing.Graphics3D g, System.Drawing.Color clrAnalysis) {
            // Bounding box of the circle in data units, converted to pixel positions through the
            // bottom and left axes for Ellipse.
            double dLeft = _dCx - _dRadius;
            double dRight = _dCx + _dRadius;
            double dTop = _dCy + _dRadius;
            double dBottom = _dCy - _dRadius;

            int X0 = g.Chart.Axes.Bottom.CalcXPosValue(dLeft);
            int X1 = g.Chart.Axes.Bottom.CalcXPosValue(dRight);
            int Y0 = g.Chart.Axes.Left.CalcYPosValue(dTop);
            int Y1 = g.Chart.Axes.Left.CalcYPosValue(dBottom);

            // The current brush and pen are saved and restored afterward so later chart drawing
            // keeps its own settings; the transparent brush leaves only the outline.
            ChartBrush br = g.Brush;
            ChartPen pen = g.Pen;

            g.Brush = new ChartBrush(g.Chart, Color.Transparent);
            g.Pen = new ChartPen(clrAnalysis);
            g.Ellipse(X0, Y0, X1, Y1);

            g.Pen = pen;
            g.Brush = br;
        }

    }
}
