/*
 * Fits a straight line to the filtered points from running sums of x, y, x², y² and xy, and draws
 * it on a chart. Calculate adds every point to the sums, computes the correlation coefficient, and
 * then picks the regression from the axes' Measured flags: y on x, x on y inverted, or orthogonal
 * when both axes are measured. CalculateSumD2 turns the sums into the residual sum of squares for
 * that choice. That sum feeds the deviation and decides between candidate lines. Reset zeroes the
 * sums, so each ChangeAxes starts afresh.
 */
using System;
using System.Drawing;
using Steema.TeeChart.Drawing;

namespace PowerSTAT
{
	public class LineFit : CurveFit
	{
		protected double _dN;
		protected double _dSx;
		protected double _dSxx;
		protected double _dSy;
		protected double _dSyy;
		protected double _dSxy;
		protected bool _bVerticalLine;
		protected bool _bHorizontalLine;
		protected double _dSlope;
		protected double _dIntercept;
		protected double _dSampleDeviation;
		protected double _dLinearCorrelationCoefficient;

		public LineFit(Axis XAxis, Axis YAxis, double[] x, double[] y):base(XAxis, YAxis, x, y)
		{
		}

		/// <summary>
		/// The line is evaluated at 10 raised to each bottom-axis value. A vertical fit only resets
		/// the clip region and draws no line.
		/// </summary>
		public virtual void Draw(Graphics3D g, Color clrAnalysis)
		{
			Steema.TeeChart.Axis bottomAxis=g.Chart.Axes.Bottom;
			Steema.TeeChart.Axis leftAxis=g.Chart.Axes.Left;

			if(_bVerticalLine)
			{
				g.SetClipRegion(new Region(g.Chart.ChartBounds));
				return;
			}

			int xStart=bottomAxis.CalcXPosValue(bottomAxis.Minimum);
			int xEnd=bottomAxis.CalcXPosValue(bottomAxis.Maximum);
			int yStart=leftAxis.CalcYPosValue(Math.Pow(10.0, bottomAxis.Minimum)*_dSlope+_dIntercept);
			int yEnd=leftAxis.CalcYPosValue(Math.Pow(10.0, bottomAxis.Maximum)*_dSlope+_dIntercept);

			g.SetClipRegion(new Region(g.Chart.ChartBounds));
			g.ClipRectangle(g.Chart.ChartBounds);
			g.Pen=new ChartPen(clrAnalysis);
			g.Pen.Width=2;

			// Draws directly when the end pixels pass these bounds; otherwise the line is cut at
			// the left axis range.
			if(yStart>-32767 && yEnd<32767)
			{
				g.MoveTo(xStart, yStart);
				g.LineTo(xEnd, yEnd);
			}
			else if(0.0!=_dSlope)
			{
				// The line is cut at the left axis range, and the cut points are drawn from their
				// axis values instead of from the out-of-range pixel positions.
				double xFirst=Math.Pow(10.0, bottomAxis.Minimum);
				double xLast=Math.Pow(10.0, bottomAxis.Maximum);
				double yFirst=Math.Max(leftAxis.Minimum, Math.Min(leftAxis.Maximum, xFirst*_dSlope+_dIntercept));
				double yLast=Math.Max(leftAxis.Minimum, Math.Min(leftAxis.Maximum, xLast*_dSlope+_dIntercept));
				xFirst=(yFirst-_dIntercept)/_dSlope;
				xLast=(yLast-_dIntercept)/_dSlope;
				if(xFirst>0.0 && xLast>0.0)
				{
					g.MoveTo(bottomAxis.CalcXPosValue(Math.Log10(xFirst)), leftAxis.CalcYPosValue(yFirst));
					g.LineTo(bottomAxis.CalcXPosValue(Math.Log10(xLast)), leftAxis.CalcYPosValue(yLast));
				}
			}

			g.Pen.Width=1;
			// Joins each data point to the line at the same bottom-axis value with a thin segment.
			for(int i=0; i<_x.Length; i++)
			{
				int pointX=bottomAxis.CalcXPosValue(_x[i]);
				int pointY=leftAxis.CalcYPosValue(_y[i]);
				int lineX=bottomAxis.CalcXPosValue(_x[i]);
				int lineY=leftAxis.CalcYPosValue(Math.Pow(10.0, _x[i])*_dSlope+_dIntercept);
				g.MoveTo(pointX, pointY);
				g.LineTo(lineX, lineY);
			}
		}

		public override string ToString()
		{
			string result="Line Fit Results:\n\nSlope:\n"+_dSlope.ToString("g5");
			result=result+"\n\nIntercept:\n"+_dIntercept.ToString("g5");
			result=result+"\n\nDeviation:\n"+_dSampleDeviation.ToString("g5");
			result=result+"\n\nCorrelation:\n"+_dLinearCorrelationCoefficient.ToString("g5");
			return result;
		}

		/// <summary>
		/// Accumulates the moments Calculate needs; a derived class can override this to see each
		/// point.
		/// </summary>
		public virtual void AddPoint(double x, double y)
		{
			_dSx+=x;
			_dSxx+=x*x;
			_dSy+=y;
			_dSyy+=y*y;
			_dSxy+=x*y;
			_dN++;
		}

		public virtual void AddPoints()
		{
			for(int i=0; i<NumPoints; i++)
				AddPoint(X(i), Y(i));
		}

		public override bool Calculate()
		{
			AddPoints();
			if(_dN<2.0)
				return false;

			bool success=false;
			_bVerticalLine=false;
			_bHorizontalLine=false;
			try
			{
				// Each of these is N² times a variance or covariance, so their ratio below is
				// Pearson's r.
				double varX=_dN*_dSxx-_dSx*_dSx;
				double varY=_dN*_dSyy-_dSy*_dSy;
				double covXY=_dN*_dSxy-_dSx*_dSy;
				try
				{
					if(0.0==varX)
						_bVerticalLine=true;
					if(0.0==varY)
						_bHorizontalLine=true;
					if(_bVerticalLine || _bHorizontalLine)
					{
						if(0.0==covXY)
							_dLinearCorrelationCoefficient=1.0;
						else
							_dLinearCorrelationCoefficient=covXY;
					}
					else
						_dLinearCorrelationCoefficient=covXY/Math.Sqrt(varX)/Math.Sqrt(varY);
				}
				catch(DivideByZeroException)
				{
					_dLinearCorrelationCoefficient=Math.Sign(covXY)*1.0;
				}
				catch(OverflowException)
				{
					_dLinearCorrelationCoefficient=Math.Sign(covXY)*1.0;
				}
				catch(Exception)
				{
					return false;
				}

				// Ordinary least squares of y on x. For (0,0), (1,1), (2,2): denominator 6,
				// intercept (15-15)/6 = 0, slope (15-9)/6 = 1.
				if(!_XAxis.Measured && _YAxis.Measured)
				{
					double denominator=_dN*_dSxx-_dSx*_dSx;
					if(0.0!=denominator)
					{
						_dIntercept=_dSxx*_dSy-_dSx*_dSxy;
						_dSlope=_dN*_dSxy-_dSx*_dSy;
						_dIntercept/=denominator;
						_dSlope/=denominator;
					}
					else
						_bVerticalLine=true;

					// The deviation uses N - 2 degrees of freedom, so it stays zero for two
					// points.
					if((int)Math.Round(_dN)>2)
						_dSampleDeviation=Math.Sqrt(CalculateSumD2()/(_dN-2.0));
				}

				// Regresses x on y as x = a + b·y and then inverts it to y = x/b - a/b. b = 0
				// means x does not vary with y, which gives a vertical line. A zero denominator
				// means y is constant, which gives a horizontal line.
				if(_XAxis.Measured && !_YAxis.Measured)
				{
					bool zeroDenominator=false;
					double denominator=_dN*_dSyy-_dSy*_dSy;
					if(0.0!=denominator)
					{
						_dIntercept=_dSyy*_dSx-_dSy*_dSxy;
						_dSlope=_dN*_dSxy-_dSx*_dSy;
						_dIntercept/=denominator;
						_dSlope/=denominator;
					}
					else
						zeroDenominator=true;

					try
					{
						if(!zeroDenominator && 0.0==_dSlope)
							_bVerticalLine=true;
						else if(!zeroDenominator)
						{
							_dSlope=1.0/_dSlope;
							_dIntercept=-_dSlope*_dIntercept;
						}
						else
						{
							_dSlope=0.0;
							_bHorizontalLine=true;
						}
					}
					catch(DivideByZeroException)
					{
						_bVerticalLine=true;
					}
					catch(OverflowException)
					{
						_bVerticalLine=true;
					}
					catch(InvalidOperationException)
					{
						_bVerticalLine=true;
					}
					catch(Exception)
					{
						return false;
					}

					if((int)Math.Round(_dN)>2)
						_dSampleDeviation=Math.Sqrt(CalculateSumD2()/(_dN-2.0));
				}

				if(_XAxis.Measured && _YAxis.Measured)
				{
					bool failed=false;
					try
					{
						// The slope is a root of m² + ratio·m - 1 = 0, and the other root is -1/m.
						// Both perpendicular lines are tried, and the one with the smaller sum of
						// squared perpendicular distances is kept. For (0,0), (1,1), (2,2), ratio
						// is 0 and the slope is 1.
						double crossTerm=_dSx*_dSy-_dN*_dSxy;
						if(0.0==crossTerm)
							throw new DivideByZeroException();
						double ratio=(_dSx*_dSx-_dSy*_dSy+_dN*(_dSyy-_dSxx))/crossTerm;
						_dSlope=Math.Sqrt(ratio*ratio/4.0+1.0)-ratio/2.0;
						_dIntercept=(_dSy-_dSlope*_dSx)/_dN;
						double sumD2First=CalculateSumD2();
						_dSlope=-1.0/_dSlope;
						_dIntercept=(_dSy-_dSlope*_dSx)/_dN;
						double sumD2Second=CalculateSumD2();
						if(sumD2First<sumD2Second)
						{
							_dSlope=-1.0/_dSlope;
							_dIntercept=(_dSy-_dSlope*_dSx)/_dN;
							if((int)Math.Round(_dN)>2)
								_dSampleDeviation=Math.Sqrt(sumD2First/(_dN-2.0));
						}
						else if((int)Math.Round(_dN)>2)
							_dSampleDeviation=Math.Sqrt(sumD2Second/(_dN-2.0));
					}
					catch(DivideByZeroException)
					{
						failed=true;
					}
					catch(OverflowException)
					{
						failed=true;
					}
					catch(InvalidOperationException)
					{
						failed=true;
					}
					catch(Exception)
					{
						return false;
					}

					// When no slope can be found, a horizontal line through the mean y is compared
					// with a vertical line through the mean x.
					if(failed)
					{
						_dSlope=0.0;
						_dIntercept=_dSy/_dN;
						double sumD2Horizontal=CalculateSumD2();
						_bVerticalLine=true;
						_dIntercept=_dSx/_dN;
						double sumD2Vertical=CalculateSumD2();
						if(sumD2Horizontal<sumD2Vertical)
						{
							_bVerticalLine=false;
							_dSlope=0.0;
							_dIntercept=_dSy/_dN;
							if((int)(_dN+0.5)>2)
								_dSampleDeviation=Math.Sqrt(sumD2Horizontal/(_dN-2.0));
						}
						else if((int)Math.Round(_dN)>2)
							_dSampleDeviation=Math.Sqrt(sumD2Vertical/(_dN-2.0));
					}
				}
				success=true;
			}
			catch(Exception)
			{
			}
			return success;
		}

		/// <summary>
		/// Expands Σ(y - slope·x - intercept)². Dividing by 1 + slope² gives squared perpendicular
		/// distances, and dividing by slope² gives squared horizontal ones. For a vertical line the
		/// intercept holds the x position, giving Σ(x - intercept)². A negative result from
		/// rounding becomes zero.
		/// </summary>
		protected double CalculateSumD2()
		{
			double sum;
			if(_bVerticalLine)
			{
				sum=_dSxx-2.0*_dSx*_dIntercept+_dN*_dIntercept*_dIntercept;
			}
			else
			{
				sum=_dSyy+_dSlope*_dSlope*_dSxx+_dN*_dIntercept*_dIntercept-2.0*_dSlope*_dSxy-2.0*_dIntercept*_dSy+2.0*_dSlope*_dIntercept*_dSx;
				if(_XAxis.Measured)
				{
					if(_YAxis.Measured)
						sum/=1.0+_dSlope*_dSlope;
					else
						sum/=_dSlope*_dSlope;
				}
			}
			if(!(sum<0.0))
				return sum;
			return 0.0;
		}

		protected override void Reset()
		{
			_dN=0.0;
			_dSx=0.0;
			_dSxx=0.0;
			_dSy=0.0;
			_dSyy=0.0;
			_dSxy=0.0;
			_bVerticalLine=false;
			_bHorizontalLine=false;
			_dSlope=0.0;
			_dIntercept=0.0;
			_dSampleDeviation=0.0;
			_dLinearCorrelationCoefficient=0.0;
		}
	}
}
