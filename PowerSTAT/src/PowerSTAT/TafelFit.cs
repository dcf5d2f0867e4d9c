/*
 * Fits Tafel polarization data (current against potential) to a Stern-Geary current law by
 * Levenberg-Marquardt least squares, reports corrosion current, corrosion potential, Tafel slopes
 * and corrosion rate as text, and draws the fitted curve and two draggable Tafel lines on a
 * TeeChart chart. DoFit copies potentials into m_xData and currents into m_yData with errors of 2%
 * of each current, sorts them so potential ascends, takes starting values from AvgCal, then runs
 * the plain Stern-Geary fit and, when its reduced chi-square exceeds 4, the modified exponential
 * form, keeping the better result in m_TafelResults. Marqminimize drives mrqcof, gaussj and covsrt
 * through the shared fields m_aFitParam, m_aFitParamTag, m_nFreeParam and m_lamda, so
 * CalculateMisc must run first to set the counts. ToString and Draw take fit values only from
 * m_TafelResults, and dragging a Tafel line feeds ManualTafelFit, which recomputes the crossing
 * point and writes it back there.
 */
using System;
using System.Threading;
using System.Collections;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Tools;
namespace PowerSTAT
{
public class TafelFit : CurveFit
    {
        /// <summary>
        /// Potentials, the independent variable of the fit; DoFit fills it from _y, so the fit
        /// treats current as a function of potential.
        /// </summary>
        ArrayList m_xData = new ArrayList();
        /// <summary>
        /// Currents taken from _x after any sign change; the fitted functions predict these values.
        /// </summary>
        ArrayList m_yData = new ArrayList();
        /// <summary>
        /// Standard deviation of each current, kept in the same order as the other two lists so
        /// PrepareFitData can reverse all three together.
        /// </summary>
        ArrayList m_Sigma = new ArrayList();

        /// <summary>
        /// Upper bound on reduced chi-square for a fit to count as a success in SGFit and
        /// ModifiedSGFit; Reset also uses it as a start potential.
        /// </summary>
        const double m_dMaxChi2 = 1000.0;

        /// <summary>
        /// Clamp limits used by PreventOverUnderFlows and fMyExp: clamped values keep a magnitude
        /// between 1e-37 and 1e37, so they are never exactly zero or infinite.
        /// </summary>
        const double m_dFloatEpsilon = 1.0e-37;
        const double m_dFloatMax = 1.0e37;
        const double m_dFloatMin = -1.0e37;

        /// <summary>
        /// Material data for CalculateCorrosionRate; a rate is produced only when each value it
        /// needs is above zero.
        /// </summary>
        double _dDensity;
        double _dEquivalentWeight;
        double _dArea;
        bool _bCathodicIsPositive;
        /// <summary>
        /// Original currents; only their signs are read, in the constructor.
        /// </summary>
        double[] _dOrgIData;
        /// <summary>
        /// Set when PrepareFitData reversed the three lists so that potentials ascend.
        /// </summary>
        bool m_bDataReversed;
        bool m_bDataPrepared;
        /// <summary>
        /// Spacing used by GetResults when summing currents; with 0 every point is counted and the
        /// start and end potentials are divided by 1.
        /// </summary>
        int m_nIntPoints;

        private enum FIT_METHOD 
        {
            STERNGEARY=0,
            MODIFIEDSTERNGEARY,
        };
        private enum ROBUST_METHOD 
        {
            LSQUARE=0,
            ABSDEV,
            ABSAREAS,
            PEARSON7,
        };

        /// <summary>
        /// Levenberg-Marquardt controls; SetFitControlParams sets these again at the start of each
        /// DoFit and changes the precision to 0.1.
        /// </summary>
        private int m_nMaxMarqIter = 100;
        private float m_dChiSquarePrecision = (float).01;
        /// <summary>
        /// Damping factor: divided by m_lamdaMult on each accepted step and multiplied by it on
        /// each rejected one; it is not reset between the Stern-Geary and the modified fit.
        /// </summary>
        private float m_lamda = (float).001;
        private float m_lamdaMult = (float)10.0;
        private int m_nPeaks = 1;
        private FIT_METHOD eFitMethod = FIT_METHOD.MODIFIEDSTERNGEARY;
        /// <summary>
        /// Chi-square at or below which Marqminimize takes a snapshot of an accepted step, for the
        /// fallback after more than ten rejections.
        /// </summary>
        private double m_dMinChiSqNonConverge = 10.0;
        private double m_dChi2ConfidenceLevel = 1.0;
        private double m_dChiSquareUpperLimit = 1000.0;

        /// <summary>
        /// Free-parameter flags: 1 marks a parameter the fit may change; the constructor sets all
        /// four entries to 1 in each of these arrays.
        /// </summary>
        private int[] m_SGFitTags = new int[4];
        private int[] m_ModifiedFitTags = new int[4];
        /// <summary>
        /// Current parameter set; SGFit and ModifiedSGFit replace it with AvgCal's starting values
        /// and Marqminimize then updates it.
        /// </summary>
        private double[] m_aFitParam = new double[4];
        private int[] m_aFitParamTag = new int[4];
        private double[] m_aFitParamUnc = new double[4];
        /// <summary>
        /// Number of accepted steps with a chi-square change below m_dChiSquarePrecision needed to
        /// stop Marqminimize; the count is cumulative, not consecutive.
        /// </summary>
        private int m_nChisqConvged = 2;

        private ROBUST_METHOD eRobustMethod = ROBUST_METHOD.LSQUARE;
        /// <summary>
        /// Reduced chi-square of the last evaluation, written by mrqcof through its out parameter.
        /// </summary>
        private double m_dReducedChiSquare = 0.0;
        /// <summary>
        /// Number of Levenberg-Marquardt passes, handed to the results by GetResults.
        /// </summary>
        private int m_nMarqIterations;

        /// <summary>
        /// Source of starting values and of the check in DoFit that decides whether any fit runs.
        /// </summary>
        AvgCal m_Initcal;
        /// <summary>
        /// Gradient vector left by Marqminimize and passed to the results by GetResults.
        /// </summary>
        double[] m_aBeta;
        /// <summary>
        /// Number of points in the fit, set by PrepareFitData.
        /// </summary>
        int m_nData;
        /// <summary>
        /// Total and free parameter counts, set by CalculateMisc; they size the matrices in
        /// Marqminimize and bound the loops in mrqcof.
        /// </summary>
        int m_nTotalParam;
        int m_nFreeParam;

        /// <summary>
        /// True when current is on the left axis and potential on the bottom axis; Draw, ToString
        /// and CalculateCorrosionRate choose axes by this flag.
        /// </summary>
        bool _bDataSwap=false;
        /// <summary>
        /// When true, ToString converts the rate to millimetres per year by multiplying by 0.0254.
        /// </summary>
        bool m_bUsemmpy = false;

        /// <summary>
        /// Holds the displayed result; ModifiedSGFit may replace this reference with its own
        /// object.
        /// </summary>
        private TafelResults m_TafelResults = new TafelResults();

        /// <summary>
        /// Constructor. Call DoFit() to perform the fit.The x and y values entered
        /// are the Axis values, not the scaled values.
        /// </summary>
        /// <param name="XAxis"></param>
        /// <param name="YAxis"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="dDensity">Material's density (g/cm^3).</param>
        /// <param name="dEquivalentWeight">Material's equivalent weight</param>
        /// <param name="dArea">Area (cm^2) exposed to the corroding environment.</param>
        /// <param name="bCathodicIsPositive">True if cathodic is positive. Otherwise, 
        ///false if cathodic is negative.</param>
        public TafelFit(
            Axis XAxis,
            Axis YAxis,
            double[] x,
            double[] y,
            double dDensity,
            double dEquivalentWeight,
            double dArea,
            bool bCathodicIsPositive,
            double[] dOrgIData,
            bool bSwap,
            bool bUnitsmmpy)
            : base(XAxis, YAxis, x, y)
        {
            // The axes and raw x, y arrays go to the base class; the remaining arguments set
            // material properties, sign handling and display units.
            _dDensity = dDensity;
            _dEquivalentWeight = dEquivalentWeight;
            _dArea = dArea;
            _bCathodicIsPositive = bCathodicIsPositive;
            _dOrgIData = dOrgIData;
            _bDataSwap = bSwap;
            m_bUsemmpy = bUnitsmmpy;
            // All four parameters start free in every tag array, so CalculateMisc counts 4 free
            // parameters.
            for (int i = 0; i < 4; i++)
            {
                m_aFitParamTag[i] = 1;
                m_ModifiedFitTags[i] = 1;
                m_SGFitTags[i] = 1;
            }

            // Negates each _x entry whose original current in dOrgIData is negative, so if _x held
            // magnitudes it gets back the sign of the original current; _x must be at least as
            // long as dOrgIData.
            for (int i = 0; i < _dOrgIData.Length; i++)
            {
                if (_dOrgIData[i] < 0)
                {
                    _x[i] = Convert.ToDouble(_x[i]) * -1;
                }
            }
        }
        /// <summary>
        /// Clears any drag lines.
        /// </summary>
        public void ClearBetaLines()
        {
            // Unhooks the drag handler before removing the lines; the tool object itself is kept,
            // so LinesDrawn still returns true and Draw adds no new lines while m_drawLineTool is
            // non-null.
            if (m_drawLineTool != null)
            {
                m_drawLineTool.DragLine -= new DrawLineEventHandler(DrawLineTool_DragLine);
                m_drawLineTool.DeleteSelected();
                m_drawLineTool.Lines.Clear();
            }
        }
        /// <summary>
        /// Used to determine if the given mouse x, y position is within range of a 
        /// drag-line.
        /// </summary>
        /// <param name="x">Viewport mouse x</param>
        /// <param name="y">Viewport mouse y</param>
        /// <returns>True if the mouse point is within range of a drag-line, otherwise false.</returns>
        public bool ClickedOnLine(int x, int y)
        {
            bool bClicked = false;

            // A non-null item from Clicked counts as a hit; before the tool exists nothing can be
            // hit.
            if ((m_drawLineTool != null && m_drawLineTool.Clicked(x, y) != null))
                bClicked = true;

            return bClicked;
        }
        /// <summary>
        /// Used as an indication if Tafel lines have been drawn or generated
        /// </summary>
        /// <returns>True - Indicates Tafel lines have been drawn, false otherwise</returns>
        public bool LinesDrawn()
        {
            // The tool is created on the first Draw of the Tafel lines, so its existence stands
            // for drawn lines.
            if (m_drawLineTool == null)
                return false;

            return true;
        }
        /// <summary>
        /// Exchanges two values by reference; gaussj and covsrt use it on matrix cells.
        /// </summary>
        public void Swap(ref double a, ref double b)
        {
            double temp = a;
            a = b;
            b = temp;
        }

        /// <summary>
        /// Called to get the summary results of the fit.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Numbers are formatted for the current thread's culture.
            SpecialFormatting Formatter = new SpecialFormatting(Thread.CurrentThread.CurrentCulture);
            string str = PowerSTAT.Languages.Strings.TafelFitResults + "\n";

            // A fit marked failed ends the text right after the heading.
            if (m_TafelResults.GetFitFailed())
            {
                str += "\n" + PowerSTAT.Languages.Strings.TheFitFailed + "\n";
                return str;
            }

            // All four results at zero are treated as a fit that produced nothing, so the text
            // asks for more data instead of showing figures.
            if (m_TafelResults.GetEcorr() == 0.0 && m_TafelResults.GetIcorr() == 0 && m_TafelResults.GetBetaCathodic() == 0 && m_TafelResults.GetBetaAnodic() == 0)
            {
                str += "\n" + PowerSTAT.Languages.Strings.TheFitFailed + "\n\n" + PowerSTAT.Languages.Strings.PleaseSelectMoreData;
            }
            else
            {
                // The rate is NaN when density, equivalent weight or, for current not normalized,
                // area is not above zero; the text then shows *** here and a note at the end.
                double corrosionRate = CalculateCorrosionRate(m_TafelResults.GetIcorr());
                str += "\n" + PowerSTAT.Languages.Strings.CorrosionRate + ":\n";
                if (!double.IsNaN(corrosionRate))
                {
                    corrosionRate = Math.Abs(corrosionRate);
                    if (!m_bUsemmpy)
                    {
                        str += corrosionRate.ToString("g5") + " mpy";
                    }else
                    {
                        // Example: 1.60875 mpy times 0.0254 gives 0.04086225, printed with five
                        // significant digits as 0.040862 mmpy.
                        str += (corrosionRate * 0.0254).ToString("g5") + " mmpy";
                    }
                }
                else
                {
                    str += "***";
                }
                str += "\n\n" + "E(I=0):\n" + Formatter.EngineeringNotation2(m_TafelResults.GetEcorr(), 3, true, "V");
                // The current axis is the bottom one unless the axes are swapped; its Normalized
                // flag chooses between per-area and absolute current units.
                if (!_bDataSwap)
                {
                    if (_XAxis.Normalized)
                    {
                        str += "\n" + PowerSTAT.Languages.Strings.Icorr + ":\n" + Formatter.EngineeringNotation2(Math.Abs(m_TafelResults.GetIcorr()), 3, true, "A/cm^2");
                    }
                    else
                    {
                        str += "\n" + PowerSTAT.Languages.Strings.Icorr + ":\n" + Formatter.EngineeringNotation2(Math.Abs(m_TafelResults.GetIcorr()), 3, true, "A");
                    }
                }
                else
                {
                    if (_YAxis.Normalized)
                    {
                        str += "\n" + PowerSTAT.Languages.Strings.Icorr + ":\n" + Formatter.EngineeringNotation2(Math.Abs(m_TafelResults.GetIcorr()), 3, true, "A/cm^2");
                    }
                    else
                    {
                        str += "\n" + PowerSTAT.Languages.Strings.Icorr + ":\n" + Formatter.EngineeringNotation2(Math.Abs(m_TafelResults.GetIcorr()), 3, true, "A");
                    }
                }
                str += "\n\n" + PowerSTAT.Languages.Strings.CathodicBeta + ":\n" + Formatter.EngineeringNotation2(m_TafelResults.GetBetaCathodic(), 3, true, "V");
                str += "\n" + PowerSTAT.Languages.Strings.AnodicBeta + ":\n" + Formatter.EngineeringNotation2(m_TafelResults.GetBetaAnodic(), 3, true, "V");
                str += "\n\n" + PowerSTAT.Languages.Strings.ChiSquare + ":\n" + m_TafelResults.GetReducedChiSquare().ToString("g5");
                // The fit range is the first and last potential of the sorted data, as stored by
                // GetResults.
                str += "\n" + PowerSTAT.Languages.Strings.FitRange + ":\n" + Formatter.EngineeringNotation2(m_TafelResults.GetStartXValue(), 1, true, "V") +
                    " to " + Formatter.EngineeringNotation2(m_TafelResults.GetEndXValue(), 1, true, "V");
                // Counts every selected point; DoFit passes the fit one entry per point of _x.
                str += "\n" + PowerSTAT.Languages.Strings.PointsInFit + ":\n" + _y.Length.ToString();
                if (double.IsNaN(corrosionRate))
                {
                    str += "\n\n*** " + PowerSTAT.Languages.Strings.DensityAreaOrEquivalentWeightIs0;
                }
            }
            return str;
        }
        /// <summary>
        /// Used to draw the x, y dots, computed line, and any drag lines
        /// </summary>
        /// <param name="g"></param>
        protected double _dPotStart, _dPotEnd, _dPotRmvStart, _dPotRmvEnd;
        /// <summary>
        /// Reset sets this count to 0 and the removal limits to 1000 and -1000.
        /// </summary>
        protected int _nRemoved;
        /// <summary>
        /// Created once by Draw and holding the two draggable Tafel lines; its Tag marks the
        /// cathodic one.
        /// </summary>
        Steema.TeeChart.Tools.DrawLine m_drawLineTool = null;
        /// <summary>
        /// Line selected on the previous drag event; DrawLineTool_DragLine refits only when the
        /// same line is dragged again.
        /// </summary>
        Steema.TeeChart.Tools.DrawLineItem prevSelectedLine;
        /// <summary>
        /// Draws with the current axis ranges: the model curve in one-pixel potential steps, a
        /// segment from each data point to the curve, and, only while no line tool exists, the two
        /// Tafel lines as draggable items.
        /// </summary>
        public void Draw(Steema.TeeChart.Drawing.Graphics3D g, System.Drawing.Color clrAnalysis)
        {
            int i1, j1;
            double y;
            double delY = 0.0;
            double[] adYOverDa = new double[4];
            // Both fits in this class store the Stern-Geary method, so their parameters are in
            // [Icorr, Ecorr, ba, bc] form here.
            double[] ParamFit = m_TafelResults.GetFitParam();
            double dimension = 0.0;
            int num = 0;
            //
            // Don't try to draw line if fit failed
            //
            if (ToString().Contains("Failed"))
                return;

            // Reaching this point means the summary text did not contain the word Failed.
            g.Pen = new Steema.TeeChart.Drawing.ChartPen(clrAnalysis);
            g.Pen.Width = 2;

            if (!_bDataSwap)
            {
                // Axis value covered by one pixel on the potential axis: left-axis pixels grow
                // downward, so the value at pixel 0 minus the value at pixel 1 is positive.
                dimension = (g.Chart.Axes.Left.CalcPosPoint(0) - g.Chart.Axes.Left.CalcPosPoint(1));
                // Number of one-pixel steps across the axis; a 1 V span over 400 pixels gives 400
                // steps and, with the inclusive loop, 401 evaluated points.
                num = (int)((g.Chart.Axes.Left.Maximum - g.Chart.Axes.Left.Minimum) / dimension);
                // Draw best fit Tafel lines
                for (int ii = 0; ii <= num; ii++)
                {
                    y = g.Chart.Axes.Left.Minimum + dimension * ii;


                    if (m_TafelResults.GetMethod() == TafelResults.eMETHOD.sg_avgcal)
                    {
                        SternGearyFunction(y, ParamFit, ref delY, adYOverDa);
                    }
                    else
                    {
                        ModifiedSternGearyFunction(y, ParamFit, ref delY, adYOverDa);
                    }
                    // Current is plotted as a magnitude, so a branch with negative current appears
                    // beside the positive one.
                    j1 = g.Chart.Axes.Bottom.CalcXPosValue(Math.Abs(delY));
                    i1 = g.Chart.Axes.Left.CalcYPosValue(y);

                    if (ii == 0)
                        g.MoveTo(j1, i1);
                    else
                        g.LineTo(j1, i1);
                }
                // Draw Data points
                g.Pen.Width = 1;
                // Each data point gets a horizontal segment from the measured current to the model
                // current at the same potential.
                for (int jjj = 0; jjj < this._x.Length; jjj++)
                {
                    j1 = g.Chart.Axes.Bottom.CalcXPosValue(Math.Abs(this._x[jjj]));
                    i1 = g.Chart.Axes.Left.CalcYPosValue(this._y[jjj]);
                    g.MoveTo(j1, i1);

                    y = this._y[jjj];

                    if (m_TafelResults.GetMethod() == TafelResults.eMETHOD.sg_avgcal)
                    {
                        SternGearyFunction(y, ParamFit, ref delY, adYOverDa);
                    }
                    else
                    {
                        ModifiedSternGearyFunction(y, ParamFit, ref delY, adYOverDa);
                    }
                    g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Abs(delY)), i1);
                }

                double slope1 = 0, slope2 = 0, intercept1 = 0, intercept2 = 0;
                g.Pen.Width = 2;
                // Tafel lines are built only when no tool exists, so redraws keep positions the
                // user has dragged.
                if (m_drawLineTool == null)
                {
                    m_drawLineTool = new DrawLine(g.Chart);
                    m_drawLineTool.EnableDraw = false;
                    m_drawLineTool.EnableSelect = true;
                    m_drawLineTool.Active = true;
                    m_drawLineTool.Pen = new Steema.TeeChart.Drawing.ChartPen(clrAnalysis);
                    m_drawLineTool.Pen.Width = 2;
                    m_drawLineTool.DragLine += new DrawLineEventHandler(DrawLineTool_DragLine);
                    //
                    // Show anodic Tafel line
                    //
                    m_TafelResults.CalculateBetaLine(ref slope1, ref intercept1, false);
                    // check that we are in graph range
                    double newX1 = Math.Log10(g.Chart.Axes.Bottom.Minimum) * slope1 + intercept1;
                    // CalculateBetaLine gives potential as slope times log10(current) plus
                    // intercept; newX1 and newX2 are the potentials at the two current-axis
                    // limits.
                    double newX2 = Math.Log10(g.Chart.Axes.Bottom.Maximum) * slope1 + intercept1;

                    
                    // These invert the same line to get currents at the potential-axis limits.
                    // Example: slope 0.1 and intercept 0 give potentials -0.9 and -0.3 at currents
                    // 1e-9 and 1e-3; with a potential axis of -0.5 to 0.5 the first is off the
                    // chart, so the line instead runs from current 1e-5 at -0.5 V to 1e5 at 0.5 V.
                    double newY1 = Math.Pow(10, ((g.Chart.Axes.Left.Minimum - intercept1) / slope1));
                    double newY2 = Math.Pow(10, ((g.Chart.Axes.Left.Maximum - intercept1) / slope1));
                    double dStartCurrent = g.Chart.Axes.Bottom.Minimum;
                    double dEndCurrent = g.Chart.Axes.Bottom.Maximum;

                    //
                    // was the x1 or x2 computed calculation off the chart?
                    // if so, them values calculated for Y1 and Y2 must be in range and we'll use them instead
                    if ((newX1 < g.Chart.Axes.Left.Minimum || newX1 > g.Chart.Axes.Left.Maximum) ||
                       (newX2 < g.Chart.Axes.Left.Minimum || newX2 > g.Chart.Axes.Left.Maximum))
                    {
                        // Recomputing from the inverted currents puts both potentials on the axis
                        // limits, up to rounding.
                        newX1 = Math.Log10(newY1) * slope1 + intercept1;
                        newX2 = Math.Log10(newY2) * slope1 + intercept1;
                        dStartCurrent = newY1;
                        dEndCurrent = newY2;
                    }
                    DrawLineItem anodicItem = new DrawLineItem(m_drawLineTool);
                    // The X values of the line item are the inverted currents when the Y values
                    // were recomputed, otherwise the axis minimum and maximum.
                    anodicItem.StartPos = new Steema.TeeChart.Drawing.PointDouble(dStartCurrent, newX1);
                    anodicItem.EndPos = new Steema.TeeChart.Drawing.PointDouble(dEndCurrent, newX2);

                    //
                    // Show cathodic Tafel line
                    //

                    m_TafelResults.CalculateBetaLine(ref slope2, ref intercept2, true);
                    // check that we are in graph range
                    newX1 = Math.Log10(g.Chart.Axes.Bottom.Minimum) * slope2 + intercept2;
                    newX2 = Math.Log10(g.Chart.Axes.Bottom.Maximum) * slope2 + intercept2;

                    
                    newY1 = Math.Pow(10, ((g.Chart.Axes.Left.Minimum - intercept2) / slope2));
                    newY2 = Math.Pow(10, ((g.Chart.Axes.Left.Maximum - intercept2) / slope2));
                    dStartCurrent = g.Chart.Axes.Bottom.Minimum;
                    dEndCurrent = g.Chart.Axes.Bottom.Maximum;
                    //
                    // was the x1 or x2 computed calculation off the chart?
                    // if so, them values calculated for Y1 and Y2 must be in range and we'll use them instead
                    if ((newX1 < g.Chart.Axes.Left.Minimum || newX1 > g.Chart.Axes.Left.Maximum) ||
                       (newX2 < g.Chart.Axes.Left.Minimum || newX2 > g.Chart.Axes.Left.Maximum))
                    {
                        // For the cathodic line the ends are taken in the opposite order, so the
                        // item starts at the current for the upper potential limit.
                        newX1 = Math.Log10(newY2) * slope2 + intercept2;
                        newX2 = Math.Log10(newY1) * slope2 + intercept2;
                        dStartCurrent = newY2;
                        dEndCurrent = newY1;
                    }
                    DrawLineItem cathodicItem = new DrawLineItem(m_drawLineTool);
                    cathodicItem.StartPos = new Steema.TeeChart.Drawing.PointDouble(dStartCurrent, newX1);
                    cathodicItem.EndPos = new Steema.TeeChart.Drawing.PointDouble(dEndCurrent, newX2);
                    m_drawLineTool.Tag = cathodicItem; // to know which is anodic vs cathodic lines because they are set the same way in Steeema
                }
            }
            else
            {
                g.Pen.Width = 2;

                // With swapped axes potential runs along the bottom axis, where pixels grow to the
                // right, so the value at pixel 1 minus the value at pixel 0 is positive.
                dimension  = (g.Chart.Axes.Bottom.CalcPosPoint(1) - g.Chart.Axes.Bottom.CalcPosPoint(0));
                num = (int)((g.Chart.Axes.Bottom.Maximum - g.Chart.Axes.Bottom.Minimum) / dimension);
                /// Draw best fit Tafel lines
                for (int ii = 0; ii <= num; ii++)
                {
                    y = g.Chart.Axes.Bottom.Minimum + dimension * ii;


                    if (m_TafelResults.GetMethod() == TafelResults.eMETHOD.sg_avgcal)
                    {
                        SternGearyFunction(y, ParamFit, ref delY, adYOverDa);
                    }
                    else
                    {
                        ModifiedSternGearyFunction(y, ParamFit, ref delY, adYOverDa);
                    }
                    // Model current magnitude goes on the left axis and potential on the bottom
                    // axis, mirroring the unswapped branch.
                    i1 = g.Chart.Axes.Left.CalcYPosValue(Math.Abs(delY));
                    j1 = g.Chart.Axes.Bottom.CalcXPosValue(y);

                    if (ii == 0)
                        g.MoveTo(j1, i1);
                    else
                        g.LineTo(j1, i1);
                }

                /// Draw Data points		
                g.Pen.Width = 1;
                for (int jjj = 0; jjj < this._x.Length; jjj++)
                {
                    // Each data point gets a vertical segment from the measured current to the
                    // model current at the same potential.
                    i1 = g.Chart.Axes.Left.CalcYPosValue(Math.Abs(this._x[jjj]));
                    j1 = g.Chart.Axes.Bottom.CalcXPosValue(this._y[jjj]);

                    g.MoveTo(j1, i1);

                    y = this._y[jjj];

                    if (m_TafelResults.GetMethod() == TafelResults.eMETHOD.sg_avgcal)
                    {
                        SternGearyFunction(y, ParamFit, ref delY, adYOverDa);
                    }
                    else
                    {
                        ModifiedSternGearyFunction(y, ParamFit, ref delY, adYOverDa);
                    }
                    g.LineTo(j1, g.Chart.Axes.Left.CalcYPosValue(Math.Abs(delY)));
                }
                double xx = 0;
                double xx2 = 0;
                double yy = 0;
                double yy2 = 0;
                g.Pen.Width = 2;
                if (m_drawLineTool == null)
                {
                    m_drawLineTool = new DrawLine(g.Chart);
                    m_drawLineTool.EnableDraw = false;
                    m_drawLineTool.EnableSelect = true;
                    m_drawLineTool.Active = true;
                    m_drawLineTool.Pen = new Steema.TeeChart.Drawing.ChartPen(clrAnalysis);
                    m_drawLineTool.Pen.Width = 2;
                    m_drawLineTool.DragLine += new DrawLineEventHandler(DrawLineTool_DragLine);
                    //
                    // Show anodic Tafel line
                    //
                    m_TafelResults.CalculateBetaLine(ref xx, ref yy, false);
                    // check that we are in graph range
                    double newY1 = Math.Log10(g.Chart.Axes.Left.Minimum) * xx + yy;
                    // newY1 and newY2 are the potentials at the left axis's two current limits,
                    // which the line items below pair with those limits.
                    double newY2 = Math.Log10(g.Chart.Axes.Left.Maximum) * xx + yy;

                    
                    double newX1 = Math.Pow(10, ((g.Chart.Axes.Bottom.Minimum - yy) / xx));
                    double newX2 = Math.Pow(10, ((g.Chart.Axes.Bottom.Maximum - yy) / xx));
                    //
                    // was the X1 or X2 computed calculation off the chart?
                    // if so, them values calculated for Y1 and Y2 must be in range and we'll use them instead
                    if ((newY1 < g.Chart.Axes.Left.Minimum || newY1 > g.Chart.Axes.Left.Maximum) ||
                       (newY2 < g.Chart.Axes.Left.Minimum || newY2 > g.Chart.Axes.Left.Maximum))
                    {
                        newY1 = Math.Log10(newX1) * xx + yy;
                        newY2 = Math.Log10(newX2) * xx + yy;
                    }
                    DrawLineItem anodicItem = new DrawLineItem(m_drawLineTool);
                    anodicItem.StartPos = new Steema.TeeChart.Drawing.PointDouble(newY1,g.Chart.Axes.Left.Minimum);
                    anodicItem.EndPos = new Steema.TeeChart.Drawing.PointDouble(newY2, g.Chart.Axes.Left.Maximum);

                    //
                    // Show cathodic Tafel line
                    //

                    m_TafelResults.CalculateBetaLine(ref xx2, ref yy2, true);
                    // check that we are in graph range
                    newY1 = Math.Log10(g.Chart.Axes.Left.Minimum) * xx2 + yy2;
                    newY2 = Math.Log10(g.Chart.Axes.Left.Maximum) * xx2 + yy2;

                    
                    newX1 = Math.Pow(10, ((g.Chart.Axes.Bottom.Minimum - yy2) / xx2));
                    newX2 = Math.Pow(10, ((g.Chart.Axes.Bottom.Maximum - yy2) / xx2));
                    //
                    // was the X1 or X2 computed calculation off the chart?
                    // if so, them values calculated for Y1 and Y2 must be in range and we'll use them instead
                    if ((newY1 < g.Chart.Axes.Left.Minimum || newY1 > g.Chart.Axes.Left.Maximum) ||
                       (newY2 < g.Chart.Axes.Left.Minimum || newY2 > g.Chart.Axes.Left.Maximum))
                    {
                        newY1 = Math.Log10(newX1) * xx2 + yy2;
                        newY2 = Math.Log10(newX2) * xx2 + yy2;
                    }
                    DrawLineItem cathodicItem = new DrawLineItem(m_drawLineTool);
                    cathodicItem.StartPos = new Steema.TeeChart.Drawing.PointDouble(newY1, g.Chart.Axes.Left.Minimum);
                    cathodicItem.EndPos   = new Steema.TeeChart.Drawing.PointDouble(newY2, g.Chart.Axes.Left.Maximum);
                    m_drawLineTool.Tag = cathodicItem; // to know which is anodic vs cathodic lines because they are set the same way in Steeema
                }
            }
        }
        /// <summary>
        /// A user has changed the position of a line on the chart. Adjust the 
        /// Tafel Parameters
        /// </summary>
        /// <param name="sender"></param>
        void DrawLineTool_DragLine(Steema.TeeChart.Tools.DrawLine sender)
        {
            // The first event for a newly selected line only records it; later events for the same
            // line refit.
            if (prevSelectedLine != null && prevSelectedLine == sender.Selected)
            {
                Steema.TeeChart.Drawing.PointDouble p1;
                Steema.TeeChart.Drawing.PointDouble p2;
                p1 = sender.Selected.StartPos;
                p2 = sender.Selected.EndPos;
                bool cathodic = false;
                // The cathodic line is the item Draw stored in the tool's Tag; any other line is
                // treated as anodic.
                if (sender.Selected == m_drawLineTool.Tag)
                {


                    cathodic = true;
                }
                // In the unswapped layout positions hold (current, potential), so current is
                // turned into log10 to match the line form of CalculateBetaLine.
                ManualTafelFit(Math.Log10(p1.X), p1.Y, Math.Log10(p2.X), p2.Y,cathodic);
            }
            prevSelectedLine = sender.Selected;
        }

        /// <summary>
        /// This allows a Tafel analysis to be performed manually by dragging the tafel lines.
        /// </summary>
        /// <param name="dx1"></param>
        /// <param name="dy1"></param>
        /// <param name="dx2"></param>
        /// <param name="dy2"></param>
        public void ManualTafelFit(
            double dx1,
            double dy1,
            double dx2,
            double dy2, bool bCathodic)
        {
            // A vertical segment has no slope in potential per decade of current, so it leaves the
            // results unchanged.
            if (dx2 == dx1)
                return;

            // Line through the two dragged ends, in the form potential = slope * log10(current) +
            // intercept.
            double slope = (dy2 - dy1) / (dx2 - dx1);
            double intercept = dy1 - slope * dx1;

            double cathodicSlope;
            double cathodicIntercept;
            double anodicSlope;
            double anodicIntercept;
            // The dragged values are saved first, because the same slope and intercept variables
            // then receive the other line from the current results.
            if (bCathodic)
            {


                cathodicSlope = slope;
                cathodicIntercept = intercept;
                m_TafelResults.CalculateBetaLine(ref slope, ref intercept, false);
                anodicSlope = slope;
                anodicIntercept = intercept;
            }
            else
            {
                anodicSlope = slope;
                anodicIntercept = intercept;
                m_TafelResults.CalculateBetaLine(ref slope, ref intercept, true);
                cathodicSlope = slope;
                cathodicIntercept = intercept;
            }
            double Ecorr;
            double Icorr;
            // The previous Ecorr and Icorr stay if the lines are parallel or cross too far out.
            Ecorr = m_TafelResults.GetEcorr();
            Icorr = m_TafelResults.GetIcorr();

        
            if (cathodicSlope != anodicSlope)
            {
                // log10 of the current where the two lines meet. Example: anodic slope 0.1 and
                // intercept 0.4, cathodic slope -0.1 and intercept -0.4 give -0.8 / 0.2 = -4, so
                // Icorr is 1e-4 and Ecorr is -0.4 + 0.4 = 0.
                double dXCoord = (cathodicIntercept - anodicIntercept) / (anodicSlope - cathodicSlope);
                // Limiting the exponent to 37 keeps 10^x within the 1e-37 to 1e37 range used
                // elsewhere in the class.
                if (Math.Abs(dXCoord) <= 37)
                {
                    Icorr = Math.Pow(10.0, dXCoord);
                    Ecorr = cathodicIntercept + cathodicSlope * dXCoord;
                }
            }
            // Handed over as [Icorr, Ecorr, anodic slope, cathodic slope magnitude], so a cathodic
            // slope of -0.1 is passed as 0.1.
            m_aFitParam[0] = Icorr;
            m_aFitParam[1] = Ecorr;
            m_aFitParam[2] = anodicSlope;
            m_aFitParam[3] = Math.Abs(cathodicSlope);
            m_TafelResults.TranslateManualFitResults(m_aFitParam);
        }

        /// <summary>
        /// Performs the Tafel fit
        /// </summary>
        /// <returns></returns>
        public bool DoFit()
        {
            bool bRet = false;
            // The lists are appended to and _x is changed in place, so the state after one call is
            // what a later call starts from.
            for (int i = 0; i < _x.Length; i++)
            {
                // Sigma is 2% of the current magnitude plus 1e-9, which keeps it above zero for a
                // zero current; for 1e-6 A it is 2.1e-8. The sign change below does not alter it.
                double sigx = 0.02 * Math.Abs(_x[i]) + 0.000000001;
                if (!_bCathodicIsPositive)
                    _x[i] = _x[i] * -1;
                // Potential becomes the fit's x and current its y.
                m_xData.Add(_y[i]);
                m_yData.Add(_x[i]);
                m_Sigma.Add(sigx);
            }
            //
            // cant run tafel unless there are at least 15 pts
            //
            if (m_xData.Count >= 15)
            {
                // Order matters: sorting sets m_nData, the control step sets tags and damping, and
                // AvgCal then reads the sorted lists.
                PrepareFitData();
                SetFitControlParams();
                double dChi2;	// chi squared
                CalculateAvgInitials();
                // Without usable starting values no fit runs and DoFit returns false.
                if (m_Initcal.CanCalculate())
                {
                    //
                    // Try Sterngeary first
                    //
                    bRet = SGFit(out dChi2);
                    //
                    // if that failed (chi>4) then try modified Sterngeary
                    //
                    if (dChi2 > 4.0)
                        bRet |= ModifiedSGFit(out dChi2);

                }
            }
            // True if either fit reached a reduced chi-square below 1000.
            return bRet;
        }

        /// <summary>
        /// Called by DoFit() before fitting. If the beta lines are being selected to the left of Ecorr, then we must reverse.
        /// It doesn't matter if they are reversed or not, but they can't be beta lines being selected on both sides of Ecorr.
        /// </summary>
        private void PrepareFitData()
        {
            // The body runs once per object; later calls only set the flag again.
            if (!m_bDataPrepared)
            {
                if (!m_bDataReversed)
                {
                    // m_nData is assigned only here, so mrqcof and GetResults see zero points
                    // until this has run.
                    m_nData = m_xData.Count;
                    if (m_xData.Count > 2)
                    {
                        double first, last;
                        first = Convert.ToDouble(m_xData[0]);
                        last = Convert.ToDouble(m_xData[m_xData.Count - 1]);
                        /// the Data Set should increase monotically from the current minimum
                        /// value. This is done because all onanodic data is negative at start
                        /// and increases to zero
                        /// if the mazimum value is at the start of the data then the array
                        /// has to be reversed before going further
                        if (first > last)
                        {
                            // All three lists reverse together so each potential stays with its
                            // current and sigma. Example: potentials 0.1, 0.0, -0.1 become -0.1,
                            // 0.0, 0.1.
                            m_xData.Reverse();
                            m_yData.Reverse();
                            m_Sigma.Reverse();
                            m_bDataReversed = true;
                        }
                    }
                }
            }
            m_bDataPrepared = true;
        }

        // set tags,peaks,etc for iterative fit
        private void SetFitControlParams()
        {
            // Restored on every DoFit; a precision of 0.1 gives Marqminimize an acceptance margin
            // of 0.001.
            m_nMaxMarqIter = 100;
            m_dChiSquarePrecision = (float).1;
            m_lamda = (float).001;
            m_lamdaMult = (float)10.0;
            m_nPeaks = 1;
            // eFitMethod holds its last value here, MODIFIEDSTERNGEARY on the first call; both tag
            // arrays hold all ones from the constructor.
            if (eFitMethod == FIT_METHOD.STERNGEARY)
            {
                SetFitParameterTags(m_SGFitTags);
            }
            else
            {
                SetFitParameterTags(m_ModifiedFitTags);
            }
        }
        private void SetFitParameterTags(int[] tags)
        {
            // Stores the array reference itself, so m_aFitParamTag and the chosen tag array are
            // the same object.
            m_aFitParamTag = tags;
        }
        private void CalculateAvgInitials()
        {
            // AvgCal gets the sorted lists; any exception from its calculation marks it unusable
            // instead of leaving DoFit.
            m_Initcal = new AvgCal(m_xData, m_yData, m_Sigma);
            m_Initcal.ValidateRegions();
            try
            {
                m_Initcal.Calculate();
            }
            catch (Exception)
            {
                m_Initcal.SetCanCalculate(false);
            }
        }
        private bool SGFit(out double dChi2)
        {
            bool bRet = false;
            dChi2 = 1.0E9;	/// reset to high value for next stage(s)
            try
            {
                // Starting values come from AvgCal; Marqminimize then improves m_aFitParam.
                m_aFitParam = m_Initcal.GetSternGearyParameters();
                eFitMethod = FIT_METHOD.STERNGEARY;
                // CalculateMisc must run before Marqminimize to set m_nTotalParam and
                // m_nFreeParam, which size its matrices.
                CalculateMisc();
                Marqminimize();
                GetResults(ref m_TafelResults);
                m_TafelResults.SetMethod(TafelResults.eMETHOD.sg_avgcal);
                m_TafelResults.CalculateTafelParameters();
                // Only a reduced chi-square below 1000 marks success; otherwise dChi2 stays 1e9,
                // which makes DoFit try the modified fit.
                if (m_TafelResults.GetReducedChiSquare() < m_dMaxChi2)
                {
                    m_TafelResults.SetFitFailed(false);
                    dChi2 = m_TafelResults.GetReducedChiSquare();
                    bRet = true;
                }
            }
            catch (Exception)
            {
            }
            return bRet;
        }
        private bool ModifiedSGFit(out double dChi2)
        {
            bool bRet = false;
            dChi2 = 1.0E9;	// reset to high value for next stage(s)
            try
            {
                // This fit uses y = a2*exp(-x*a3) - a0*exp(x*a1), where the rates multiply x
                // directly instead of dividing an overpotential.
                m_aFitParam = m_Initcal.GetModifiedSternGearyParameters();
                eFitMethod = FIT_METHOD.MODIFIEDSTERNGEARY;
                SetFitTags();
                CalculateMisc();
                Marqminimize();
                // The modified fit writes to a local TafelResults, which replaces m_TafelResults
                // when the modified fit succeeds and the Stern-Geary fit failed or was poorer.
                TafelResults tr =new TafelResults();
                GetResults(ref tr);
                // The modified parameters [A, ln10/ba, C, ln10/bc] are turned back into
                // [Icorr, Ecorr, ba, bc], the form that TafelResults shows and Draw uses.
                double dEcorr = Math.Log(m_aFitParam[2] / m_aFitParam[0]) / (m_aFitParam[1] + m_aFitParam[3]);
                // Example: a0 = 1e-4, a2 = 1e-8 and both rates 23.026 give Ecorr = ln(1e-4)/46.05
                // = -0.2 and Icorr = 1e-4*exp(-4.605) = 1e-6, with both slopes 2.302585/23.026 =
                // 0.1 V.
                tr.SetFitParam(new double[] { m_aFitParam[0] * Math.Exp(m_aFitParam[1] * dEcorr), dEcorr, 2.302585093 / m_aFitParam[1], 2.302585093 / m_aFitParam[3] });
                tr.SetMethod(TafelResults.eMETHOD.sg_avgcal);
                tr.CalculateTafelParameters();
                // Success needs the same chi-square bound as SGFit; the result replaces
                // m_TafelResults only when the Stern-Geary result is marked failed or has a larger
                // chi-square.
                if (tr.GetReducedChiSquare() < m_dMaxChi2)
                {
                    tr.SetFitFailed(false);
                    dChi2 = tr.GetReducedChiSquare();
                    if (m_TafelResults.GetFitFailed() || dChi2 < m_TafelResults.GetReducedChiSquare())
                        m_TafelResults = tr;
                    bRet = true;
                }
            }
            catch (Exception)
            {
            }
            return bRet;
        }
        private void SetFitTags()
        {
            if (eFitMethod == FIT_METHOD.STERNGEARY)
            {
                SetFitParameterTags(m_SGFitTags);
            }
            else
            {
                SetFitParameterTags(m_ModifiedFitTags);
            }
        }
        private void GetResults(ref TafelResults tr)
        {
            tr.SetFitParam(m_aFitParam);
            tr.SetFitParamUnc(m_aFitParamUnc);
            tr.SetReducedChiSquare(m_dReducedChiSquare);
            tr.SetMarqIterations(m_nMarqIterations);
            tr.SetLamda(m_lamda);
            tr.SetBeta(m_aBeta);
            tr.SetTotalParam(m_nTotalParam);
            tr.SetNPeaks(m_nPeaks);
            double fSingleStart = 0.0;
            double fSingleEnd = 0.0;
            // Points are grouped in blocks of m_nIntPoints + 1; this divisor scales the start and
            // end potentials.
            double dTotalPts = m_nIntPoints + 1;
            /// get the sum of the data
            if (m_nData > 1 && m_nPeaks > 0)
            {
                fSingleStart = (Convert.ToDouble(m_xData[0])) / dTotalPts;
                tr.SetStartXValue(fSingleStart);
                fSingleEnd = (Convert.ToDouble(m_xData[m_nData - 1])) / dTotalPts;
                tr.SetEndXValue(fSingleEnd);
                double dTotalGrossCounts = 0;
                int colcounter = 0;
                // Sums the current at the first point and then at every (m_nIntPoints + 1)-th
                // point. Example: with m_nIntPoints = 2 the indices summed are 0, 3, 6 and so on;
                // with 0 every point is summed.
                for (int nDataCount = 0; nDataCount <= m_nData - 1; nDataCount++)
                {
                    if (m_nIntPoints == 0)
                    {
                        dTotalGrossCounts += Convert.ToDouble(m_yData[nDataCount]);
                    }
                    else
                    {
                        if (nDataCount == 0)
                        {
                            dTotalGrossCounts += Convert.ToDouble(m_yData[nDataCount]);
                        }
                        else
                        {
                            colcounter++;
                            if (colcounter > m_nIntPoints)
                            {
                                dTotalGrossCounts += Convert.ToDouble(m_yData[nDataCount]);
                                colcounter = 0;
                            }
                        }
                    }
                }
                tr.SetGrossCounts(dTotalGrossCounts);
                // Parameters per peak; with one peak and four parameters this is 4.
                tr.SetNParam(m_nTotalParam / m_nPeaks);
            }
        }
        private void Marqminimize()
        {
            double ochisq;
            // Acceptance margin: a trial step is kept when chi-square rises by less than this,
            // 0.1/100 = 0.001 with the values from SetFitControlParams.
            double alamda2 = (double)(m_dChiSquarePrecision / 100f);
            int nchi_conv = 0; // number of iterations where the change in chi squared is less than the limit
            int kount = 0;	 // # of iterations for best

            int j, k, i;
            int ialpSqCounter = 0;
            double nBestChiSquare = 0.0;


            // ata starts as the curvature matrix, is replaced by its damped inverse after each
            // solve, and becomes the new curvature on acceptance; oneda keeps the inverse from the
            // last accepted step.
            double[,] ata = new double[m_nTotalParam, m_nTotalParam];
            double[,] oneda = new double[m_nTotalParam, m_nTotalParam]; // inverse of matrix, oneda (opposite of ata)
            double[,] alpaold = new double[m_nTotalParam, m_nTotalParam];
            double[,] tempalpa = new double[m_nTotalParam, m_nTotalParam];
            double[,] tempbeta = new double[m_nFreeParam, 1];
            double[] a = new double[m_nTotalParam];
            double[] aold = new double[m_nTotalParam];
            double[] atopold = new double[m_nTotalParam];
            double[] beta = new double[m_nTotalParam];
            double[] betaold = new double[m_nTotalParam];


            for (i = 0; i < m_nTotalParam; i++)
            {
                a[i] = Convert.ToDouble(m_aFitParam[i]);
            }
            // Curvature, gradient and chi-square at the starting parameters.
            mrqcof(a, ata, beta, out m_dReducedChiSquare, this.eRobustMethod);
            ochisq = m_dReducedChiSquare;
            nBestChiSquare = m_dReducedChiSquare;
            for (i = 0; i < m_nFreeParam; i++)
            {
                for (int jj = 0; jj < m_nFreeParam; jj++)
                {
                    oneda[i, jj] = 0;
                }
            }
            // Up to m_nMaxMarqIter + 1 passes, 101 with the value of 100.
            for (kount = 0; kount <= m_nMaxMarqIter; kount++)
            {
                for (i = 0; i < m_nFreeParam; i++)
                {
                    for (int jj = 0; jj < m_nFreeParam; jj++)
                    {
                        tempalpa[i, jj] = ata[i, jj];
                    }
                    // Levenberg-Marquardt damping: each diagonal term is scaled by 1 + lambda, so
                    // a small lambda gives a Gauss-Newton step and a large one a short step along
                    // the gradient.
                    tempalpa[i, i] = ata[i, i] * (1.0 + m_lamda);
                    tempbeta[i, 0] = beta[i];
                }
                // gaussj replaces tempalpa with its inverse and tempbeta with the parameter step.
                gaussj(tempalpa, m_nFreeParam, tempbeta, 1);

                // ata now holds the inverse, which is why a rejected step must rebuild it.
                for (i = 0; i < m_nFreeParam; i++)
                {
                    for (int jj = 0; jj < m_nFreeParam; jj++)
                    {
                        ata[i, jj] = tempalpa[i, jj];
                    }
                }
                for (i = 0; i < m_nFreeParam; i++)
                {
                    atopold[i] = tempbeta[i, 0];
                }
                k = -1;
                for (j = 0; j < m_nTotalParam; j++)
                {
                    if (m_aFitParamTag[j] == 1)
                    {
                        // Only free parameters move; k walks the compact step vector in the same
                        // order as the tags.
                        a[j] = m_aFitParam[j] + atopold[++k];
                    }
                }
                // Evaluates the trial point, writing its curvature into tempalpa and its gradient
                // into atopold, which no longer holds the step.
                mrqcof(a, tempalpa, atopold, out m_dReducedChiSquare, this.eRobustMethod);
                // A step is kept unless chi-square rises by 0.001 or more, so tiny increases are
                // still accepted.
                if (m_dReducedChiSquare < ochisq + (double)alamda2)
                {
                    m_lamda = (float)(m_lamda * (1 / m_lamdaMult));
                    // A kept step whose change is under the precision, 0.1 by default, counts
                    // toward convergence.
                    if (Math.Abs(ochisq - m_dReducedChiSquare) < (double)m_dChiSquarePrecision)
                    {
                        nchi_conv++;
                    }
                    ochisq = m_dReducedChiSquare;
                    for (i = 0; i < m_nFreeParam; i++)
                    {
                        for (int jj = 0; jj < m_nFreeParam; jj++)
                        {
                            oneda[i, jj] = ata[i, jj];
                            ata[i, jj] = tempalpa[i, jj];
                        }
                        beta[i] = atopold[i];
                    }

                    // The accepted trial becomes the current parameter set.
                    for (j = 0; j < m_nTotalParam; j++)
                    {
                        m_aFitParam[j] = a[j];
                    }
                    nBestChiSquare = m_dReducedChiSquare;
                    // Snapshot for the fallback below; betaold receives the parameters and aold
                    // the gradient.
                    if (nBestChiSquare <= m_dMinChiSqNonConverge)
                    {
                        // These assignments copy contents, so later steps do not overwrite the
                        // snapshots.
                        alpaold = (double[,])oneda.Clone();
                        betaold = (double[])a.Clone();
                        aold = (double[])atopold.Clone();

                    }
                }
                else
                {
                    // A rejected step multiplies lambda by 10, recomputes the curvature matrix
                    // and gradient at the last accepted parameters, and restores the last
                    // accepted chi-square.
                    m_lamda = m_lamda * m_lamdaMult;
                    // ata and beta must be rebuilt because the solve replaced ata with an inverse.
                    mrqcof(m_aFitParam, ata, beta, out m_dReducedChiSquare, this.eRobustMethod);
                    m_dReducedChiSquare = ochisq;
                    ialpSqCounter++;
                }
                // Stops after two kept steps with small chi-square changes, counted over the whole
                // run.
                if (nchi_conv >= m_nChisqConvged)
                {
                    break;
                }
                // After more than ten rejections the search stops; the snapshot is used when the
                // last accepted chi-square, or the starting one if none was accepted, is 10 or
                // less.
                if (ialpSqCounter > 10)
                {
                    if (nBestChiSquare <= m_dMinChiSqNonConverge)

                    {
                        m_dReducedChiSquare = nBestChiSquare;
                        oneda = alpaold;
                        m_aFitParam = betaold;
                        atopold = aold;
                        break;

                    }
                    break;
                }
            }
            // Records passes minus one: a break on the third pass (kount 2) records 1, and a full
            // run records 100.
            m_nMarqIterations = kount - 1;
            // covsrt spreads the compact covariance over all parameters; with all four free it
            // moves nothing.
            covsrt(oneda, m_nTotalParam, this.m_aFitParamTag, m_nFreeParam);
            /// put correct errors in fitparamerr
            for (j = 0; j < m_nTotalParam; j++)
            {
                double tdiag = oneda[j, j];
                // Only positive variances give an uncertainty; others keep the 0 set by
                // CalculateMisc.
                if (tdiag > 0.0)
                {
                    m_aFitParamUnc[j] = Math.Sqrt(tdiag);
                }
            }
            // Holds the gradient from the last trial, or from the snapshot after a fallback.
            m_aBeta = atopold;
        }

        // Computes the curvature matrix, the gradient vector and the reduced chi-square
        //     of the fit function against the data set for the given parameters.
        private void mrqcof(
            double[] aFitParam_In,
            double[,] tAlpha_Out,
            double[] aBeta_Out,
            out double dChiSquare_Out,
            ROBUST_METHOD eRobustMethod_In)
        {

            int j, m, k;
            double yValue = 0.0;
            double wt;
            double sig2i;
            double tdy;
            double tempo;
            double dy2;
            // Derivative of the model with respect to each of the four parameters at one point.
            double[] tdyda = new double[m_nTotalParam];   //dy/da(i)
            double tempAlpha = 0.0;
            // Only the lower triangle of the free block is cleared and filled; the upper triangle
            // is copied from it at the end.
            for (j = 0; j < m_nFreeParam; j++)
            {
                for (k = 0; k <= j; k++)
                {
                    tAlpha_Out[j, k] = 0.0;
                }
                aBeta_Out[j] = 0.0;
            }
            dChiSquare_Out = 0.0;
            for (int i = 0; i < m_nData; i++)
            {
                // eFitMethod, not the method stored in the results, chooses the model, so SGFit
                // and ModifiedSGFit set it before Marqminimize.
                if (this.eFitMethod == FIT_METHOD.STERNGEARY)
                {
                    SternGearyFunction
                        (Convert.ToDouble(m_xData[i]),
                        aFitParam_In,
                        ref yValue,
                        tdyda);
                }
                else
                {
                    ModifiedSternGearyFunction
                        (Convert.ToDouble(m_xData[i]),
                        aFitParam_In,
                        ref yValue,
                        tdyda);
                }
                /// residual
                wt = 1.0 / Convert.ToDouble(m_Sigma[i]);
                // Weight 1/sigma^2; for sigma 2.1e-8 this is about 2.27e15, so small currents get
                // large weights.
                sig2i = wt * wt;
                tdy = (Convert.ToDouble(m_yData[i])) - yValue;
                // j counts free parameters and indexes the compact matrix; m indexes the full
                // parameter list.
                j = -1;
                for (m = 0; m < m_nTotalParam; m++)
                {
                    if (m_aFitParamTag[m] == 1)       /// if the flag is 1 then the parameter is free
                    {
                        // only those parameters to be fitted
                        tempo = tdyda[m] * sig2i;
                        // Clamping keeps each term between 1e-37 and 1e37 in magnitude; an exact
                        // zero becomes -1e-37.
                        PreventOverUnderFlows(ref tempo);
                        j++;
                        k = -1;
                        for (int kk = 0; kk <= m; kk++)
                        {
                            if (m_aFitParamTag[kk] == 1)
                            {
                                tempAlpha = tdyda[kk];
                                PreventOverUnderFlows(ref tempAlpha);
                                // Accumulates the sum of weight times dy/da_m times dy/da_k, the
                                // Gauss-Newton curvature.
                                tAlpha_Out[j, ++k] += tempo * tempAlpha;
                            }
                        }
                        // Gradient term: residual times weighted derivative.
                        aBeta_Out[j] += tdy * tempo;
                    }
                }
                if (eRobustMethod_In == ROBUST_METHOD.LSQUARE)
                {
                    // Weighted squared residual; the other methods use absolute or logarithmic
                    // terms instead.
                    dChiSquare_Out += (tdy * tdy) * sig2i;
                }
                else if (eRobustMethod_In == ROBUST_METHOD.ABSDEV)
                {
                    dChiSquare_Out += Math.Abs((tdy * wt));
                }
                else if (eRobustMethod_In == ROBUST_METHOD.ABSAREAS)
                {
                    dChiSquare_Out += Math.Abs(tdy);
                }
                else
                {
                    if (eRobustMethod_In == ROBUST_METHOD.PEARSON7)
                    {
                        dy2 = tdy * tdy;
                        // Adds ln(sqrt(1 + 3*r^2)) with r the weighted residual, a term that grows
                        // slowly for large residuals.
                        dChiSquare_Out += Math.Log(Math.Sqrt(1.0 + 3.0 * dy2 * sig2i));

                    }
                    else
                    {
                        dChiSquare_Out += (tdy * tdy) * sig2i;
                    }
                }
            }
            // Divides by points minus free parameters plus one: 20 points with 4 free parameters
            // give 17.
            dChiSquare_Out = dChiSquare_Out / (m_nData - m_nFreeParam + 1);
            if (eRobustMethod_In == ROBUST_METHOD.LSQUARE)
            {
                // With the confidence level at 1 this leaves the value unchanged.
                dChiSquare_Out = dChiSquare_Out / (m_dChi2ConfidenceLevel * m_dChi2ConfidenceLevel);
            }
            else if (eRobustMethod_In == ROBUST_METHOD.ABSDEV)
            {
                dChiSquare_Out = dChiSquare_Out / m_dChi2ConfidenceLevel;
            }
            // Mirrors the lower triangle into the upper so the solver sees a symmetric matrix.
            for (j = 1; j < m_nFreeParam; j++)
            {
                for (k = 0; k < j; k++)
                {
                    tAlpha_Out[k, j] = tAlpha_Out[j, k];
                }
            }
            /// chisq is weighted by number of degrees of freedom
        }
        /// <summary>
        ///  THE RESULTING CORREOLATION MATRIX MUST BE SYMMETRICAL!!!!!!!!!!         IE MATRIX[I,J] MUST = MATRIX[J,I] !!!!!!
        ///  MARQUARDT DOCUMENT ON TERMINATION CRITERION SURGESTS THAT AFTER MARQUARDT FITS THAT MAX CORRELATION MUST BE < 0.98
        /// </summary>
        /// <param name="tempCoVar"></param>
        /// <param name="nTotalParam"></param>
        /// <param name="aFitParamTag_In"></param>
        /// <param name="nFreeParam"></param>
        private void covsrt(
            double[,] tCovar,
            int nTotalParam,
            int[] aFitParamTag_In,
            int nFreeParam)
        {
            // Rows and columns of fixed parameters, which follow the free block, are zeroed first.
            for (int i = nFreeParam; i < nTotalParam; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    tCovar[j, i] = tCovar[i, j] = 0.0;
                }
            }
            // Walking from the last parameter down, each free parameter's compact row and column
            // at index k is swapped into its full position j, so entries move only toward higher
            // indices and none is overwritten before it is moved.
            int k = nFreeParam - 1;
            for (int j = nTotalParam - 1; j >= 0; j--)
            {
                if (aFitParamTag_In[j] == 1)
                {
                    for (int i = 0; i < nTotalParam; i++)
                    {
                        Swap(ref tCovar[i, k], ref tCovar[i, j]);
                    }
                    for (int i = 0; i < nTotalParam; i++)
                    {
                        Swap(ref tCovar[k, i], ref tCovar[j, i]);
                    }
                    k--;
                }
            }
        }
        /// <summary>
        /// Used to prevent under OverFlows
        /// </summary>
        /// <param name="d"></param>
        private void PreventOverUnderFlows(ref double d)
        {
            // Examples: 2e38 becomes 1e37, 5e-40 becomes 1e-37, -3e-50 becomes -1e-37 and -2e38
            // becomes -1e37.
            if (d > 0.0)
            {
                if (d > m_dFloatMax)
                {
                    d = m_dFloatMax;
                }
                else if (d < m_dFloatEpsilon)
                {
                    d = m_dFloatEpsilon;
                }
            }
            else
            {
                // Zero takes this branch and becomes -1e-37, so no clamped value is exactly zero.
                if (d < m_dFloatMin)
                {
                    d = m_dFloatMin;
                }
                else if (d > -m_dFloatEpsilon)
                {
                    d = -m_dFloatEpsilon;
                }
            }
        }
        /// <summary>
        /// More acurate when x  >  85.2
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private double fMyExp(double x)
        {
            // Beyond plus or minus 85.19 the result is pinned at 1e37 or 1e-37; e^85.19 is about
            // 0.994e37, so the cap joins the curve with almost no jump.
            if (x >= 85.19)
            {
                return m_dFloatMax;
            }
            else if (x <= -85.19)
            {
                return m_dFloatEpsilon;
            }
            return Math.Exp(x);
        }


        private void ModifiedSternGearyFunction(
            double xValue,
            double[] aFitParam,
            ref double yValue,
            double[] aDyOverDa)
        {
            // Model y = a2*exp(-x*a3) - a0*exp(x*a1): the first term falls and the second rises as
            // x increases.
            double expx1 = fMyExp(xValue * aFitParam[1]);
            double expx3 = fMyExp(-xValue * aFitParam[3]);

            yValue = -(aFitParam[0] * expx1 - aFitParam[2] * expx3);

            // Partial derivatives with respect to a0 through a3, in parameter order, for mrqcof.
            aDyOverDa[0] = -expx1;
            aDyOverDa[1] = (-aFitParam[0] * xValue * expx1);
            aDyOverDa[2] = expx3;
            aDyOverDa[3] = -aFitParam[2] * xValue * expx3;

        }
        /// <summary>
        /// Stern-Geary For anodic  and cathodic branches of a Tafel Plot
        /// Let (h) = slope of whichever branch is being curve fitted
        ///     and (j) = 1/2.5 = 0.4
        /// then	y = Ioc{ - e^[ (e- (e) )*2.3/h  ]   + e^[ (e- (e) )/-j  ]   }
        /// For anodic  branch 		y  =  Ioc{ +e^[ (e- (e) )*2.3/h  ]   - e^[ (e- (e) )/-j  ]   }
        ///</summary>
        /// <param name="xValue"></param>
        /// <param name="aFitParam"></param>
        /// <param name="yValue"></param>
        /// <param name="aDyOverDa"></param>
        private void SternGearyFunction
            (double xValue,
            double[] aFitParam,
            ref double yValue,
            double[] aDyOverDa)
        {
            double z = 0;
            double expo = 0;
            double expopositive = 0;
            double a2opposite = (double)1 / aFitParam[2];
            double a3opposite = (double)1 / aFitParam[3];

            // z is ln10 times the distance from Ecorr, so z/ba is in natural-log units. Example: x
            // = Ecorr gives z = 0, both exponentials 1 and y = 0.
            z = (double)2.302585093 * ((double)xValue - aFitParam[1]);


            expopositive = fMyExp(z * a2opposite);
            expo = fMyExp(-z * a3opposite);
            // Example: with ba = bc = 0.1 V and x = Ecorr + 0.1, the exponentials are 10 and 0.1,
            // so y = -9.9 * Icorr.
            yValue = -aFitParam[0] * (expopositive - expo);

            aDyOverDa[0] = -(expopositive - expo);
            // The Ecorr derivative is Icorr*ln10*(e+/ba + e-/bc), from differentiating z in both
            // exponents.
            aDyOverDa[1] = aFitParam[0] * (double)2.302585093 * (a2opposite * expopositive + a3opposite * expo);
            // The ba and bc derivatives follow from d(z/b)/db = -z/b^2, with each term's sign
            // applied.
            aDyOverDa[2] = z * a2opposite * a2opposite * aFitParam[0] * expopositive;
            aDyOverDa[3] = z * a3opposite * a3opposite * aFitParam[0] * expo;
        }
        /// <summary>
        /// This function takes the linear Gauss-Jordan matrix and drops it into a non-linear
        ///    matrix where it is solved for the most accurate approximations...  The function
        ///    initializes in the Marq Fit System (see Numerical Recipes in Fortran)...
        /// </summary>
        /// <param name="tAlphaInCoVarianceOut"></param>
        /// <param name="nFreeParam"></param>
        /// <param name="tBetaInDeltaAOut"></param>
        /// <param name="nBetaColHiBound"></param>
        private void gaussj(
            double[,] tAlphaInCoVarianceOut,
            int nFreeParam,
            double[,] tBetaInDeltaAOut,
            int nBetaColHiBound)
        {
            int i, k, m, t, icoll = 0, icolr = 0;// icolr is the pivot row, icoll is the pivot column
            double tempBig, tempSwap, tempPivInv;


            // Pivot row and column of each elimination, used at the end to undo the column swaps.
            int[] tempXColIndex = new int[nFreeParam];
            int[] tempYRowIndex = new int[nFreeParam];
            int[] ipiv = new int[nFreeParam];
            for (i = 0; i < nFreeParam; i++)
            {
                ipiv[i] = 0;
            }
            // Full pivoting: each pass picks the largest magnitude among rows and columns not yet
            // pivoted; >= lets a later entry win a tie.
            for (i = 0; i < nFreeParam; i++)
            {
                tempBig = 0;
                for (int j = 0; j < nFreeParam; j++)
                {
                    if (ipiv[j] != 1)
                    {
                        for (k = 0; k < nFreeParam; k++)
                        {
                            if (ipiv[k] == 0)
                            {
                                if (Math.Abs(tAlphaInCoVarianceOut[j, k]) >= tempBig)
                                {
                                    tempBig = Math.Abs(tAlphaInCoVarianceOut[j, k]);
                                    icolr = j;
                                    icoll = k;
                                }
                            }
                        }
                    }
                }
                // Marks the pivot column as used.
                ipiv[icoll]++;


                // A row swap moves the pivot onto the diagonal in both the matrix and the
                // right-hand side.
                if (icolr != icoll)
                {
                    for (m = 0; m < nFreeParam; m++)
                    {
                        Swap(ref tAlphaInCoVarianceOut[icolr, m], ref tAlphaInCoVarianceOut[icoll, m]);
                    }
                    for (m = 0; m < nBetaColHiBound; m++)
                    {
                        Swap(ref tBetaInDeltaAOut[icolr, m], ref tBetaInDeltaAOut[icoll, m]);
                    }
                }
                tempYRowIndex[i] = icolr;
                tempXColIndex[i] = icoll;


                // A zero pivot ends the routine at once, leaving both arrays as they stand at that
                // point.
                if (tAlphaInCoVarianceOut[icoll, icoll] != 0.0)
                {
                    tempPivInv = 1 / tAlphaInCoVarianceOut[icoll, icoll];
                }
                else
                {
                    return;
                }
                // Setting the pivot to 1 before scaling leaves 1/pivot in its place, which builds
                // the inverse in the same array.
                tAlphaInCoVarianceOut[icoll, icoll] = 1.0f;
                for (m = 0; m < nFreeParam; m++)
                {
                    tAlphaInCoVarianceOut[icoll, m] *= tempPivInv;
                }
                for (m = 0; m < nBetaColHiBound; m++)
                {
                    tBetaInDeltaAOut[icoll, m] *= tempPivInv;
                }
                // Clears the pivot column in every other row; storing 0 first lets that cell
                // receive the inverse term.
                for (t = 0; t < nFreeParam; t++)
                {
                    if (t != icoll)
                    {
                        tempSwap = tAlphaInCoVarianceOut[t, icoll];
                        tAlphaInCoVarianceOut[t, icoll] = 0.0f;
                        for (m = 0; m < nFreeParam; m++)
                        {
                            tAlphaInCoVarianceOut[t, m] -= tAlphaInCoVarianceOut[icoll, m] * tempSwap;
                        }
                        for (m = 0; m < nBetaColHiBound; m++)
                        {
                            tBetaInDeltaAOut[t, m] -= tBetaInDeltaAOut[icoll, m] * tempSwap;
                        }
                    }
                }
            }
            // Undoes the row swaps as column swaps in reverse order, giving the inverse in the
            // original order.
            for (m = nFreeParam - 1; m >= 0; m--)
            {
                if (tempYRowIndex[m] != tempXColIndex[m])
                {
                    for (t = 0; t < nFreeParam; t++)
                    {
                        Swap(ref tAlphaInCoVarianceOut[t, tempYRowIndex[m]], ref tAlphaInCoVarianceOut[t, tempXColIndex[m]]);
                    }
                }
            }
        }
        /// <summary>
        /// Sets the parameter count, clears the uncertainties and counts the free parameters.
        /// </summary>
        private void CalculateMisc()
        {
            // Counts come from the current parameter array, so this must follow the assignment of
            // new starting values.
            m_nTotalParam = m_aFitParam.Length;
            if (m_nPeaks > 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    m_aFitParamUnc[i] = 0.0;
                }
                // m_aBeta refers to the same array as the parameters until Marqminimize assigns
                // the final gradient.
                m_aBeta = m_aFitParam;
                m_nFreeParam = 0;
                for (int i = 0; i < m_nTotalParam; i++)
                {
                    if (Convert.ToInt32(m_aFitParamTag[i]) == 1)
                    {
                        m_nFreeParam++;
                    }
                }
            }
        }
        public override bool Calculate()
        {
            bool bRet = false;
            // Reports true only when neither axis is normalized.
            if (this._XAxis.Normalized || this._YAxis.Normalized)
            {
                bRet = false;
            }
            else
            {
                bRet = true;
            }
            return bRet;
        }
        protected override void Reset()
        {
            // Sets the removal window start to 1000 and end to -1000, with no points removed.
            _dPotRmvStart = m_dMaxChi2;
            _dPotRmvEnd = -1000.0;
            _nRemoved = 0;
        }
        /// <summary>
        /// Returns the corrosion rate (mpy) calculated from the Tafel Analysis.
        /// </summary>
        /// <returns></returns>
        public double GetCorrosionRate()
        {
            return 0;
        }

        /// <summary>
        /// Returns the Corrosion Rate (mpy). Depends on the Faraday constant.
        /// </summary>
        /// <param name="dIcorr"></param>
        /// <returns></returns>
        private double CalculateCorrosionRate(double dIcorr)
        {
            // NaN tells ToString that material data is missing.
            double dCorrosionRate = double.NaN;
            if (!_bDataSwap)
            {
                if (_XAxis.Normalized == false)
                {
                    if (_dEquivalentWeight > 0.0 && _dArea > 0.0 && _dDensity > 0.0)
                    {
                        // Example: equivalent weight 20, Icorr 1e-5 A, area 2 cm^2 and density 8
                        // g/cm^3 give 128700*20*5e-6/8 = 1.60875 mpy.
                        dCorrosionRate = ((128700.0 * (_dEquivalentWeight)) * ((dIcorr / _dArea)) / _dDensity);	/// mpy units
                    }
                }
                else
                {
                    //
                    // if normalized, then Icorr is already area normalized
                    if (_dEquivalentWeight > 0.0 && _dDensity > 0.0)
                    {
                        // Normalized current is already per cm^2, so area is neither used nor
                        // required.
                        dCorrosionRate = ((128700.0 * (_dEquivalentWeight)) * (dIcorr) / _dDensity);	/// mpy units
                    }
                }
            }
            else 
            {
                // With swapped axes current lies on the left axis, so that axis's Normalized flag
                // decides.
                if (_YAxis.Normalized == false)
                {
                    if (_dEquivalentWeight > 0.0 && _dArea > 0.0 && _dDensity > 0.0)
                    {
                        dCorrosionRate = ((128700.0 * (_dEquivalentWeight)) * ((dIcorr / _dArea)) / _dDensity);	/// mpy units
                    }
                }
                else
                {
                    //
                    // if normalized, then Icorr is already area normalized
                    if (_dEquivalentWeight > 0.0 && _dDensity > 0.0)
                    {
                        dCorrosionRate = ((128700.0 * (_dEquivalentWeight)) * (dIcorr) / _dDensity);	/// mpy units
                    }
                }

            }
            return dCorrosionRate;
        }

    }
}
