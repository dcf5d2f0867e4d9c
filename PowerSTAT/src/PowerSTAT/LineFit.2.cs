/*
 * Fits a straight line to chart points from running sums and draws it on a chart whose bottom axis
 * holds base-10 logarithms. AddPoints feeds every point through AddPoint into the sums. Calculate
 * then uses the sums for one of three fits, chosen by which axes are marked Measured: ordinary
 * least squares of y on x, of x on y, or a perpendicular-distance fit. CalculateSumD2 scores a
 * candidate line from the same sums. Draw and ToString read the resulting slope, intercept,
 * deviation and correlation, and Reset clears them all.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using Steema.TeeChart;
using Steema.TeeChart.Drawing;

namespace PowerSTAT
{
	public class LineFit : CurveFit
	{
		/// <summary>
		/// Running sums of the point count, Σx, Σx², Σy, Σy² and Σxy; every fit value is computed
		/// from these alone.
		/// </summary>
		protected double _dN;
		protected double _dSx;
		protected double _dSxx;
		protected double _dSy;
		protected double _dSyy;
		protected double _dSxy;

		/// <summary>
		/// Vertical means x is constant, and the intercept then stores that x position; horizontal
		/// means y is constant.
		/// </summary>
		protected bool _bVerticalLine;
		protected bool _bHorizontalLine;

		protected double _dSlope; 
		protected double _dIntercept;
		protected double _dSampleDeviation;
		protected double _dLinearCorrelationCoefficient;

		public LineFit(Axis XAxis, Axis YAxis, double[] x, double[] y) : base(XAxis, YAxis, x, y)
		{
		}

		public virtual void Draw(Graphics3D g, Color clrAnalysis)
		{
			if(true == _bVerticalLine)
			{
				g.Chart.Axes.Left.CalcYPosValue(g.Chart.Axes.Left.Minimum);
				g.Chart.Axes.Left.CalcYPosValue(g.Chart.Axes.Left.Maximum);

				g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Left.Minimum * _dSlope + _dIntercept);
				g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Left.Maximum * _dSlope + _dIntercept);
				g.SetClipRegion(new Region(g.Chart.ChartBounds));
				return;
			}

			// The line ends are the fit evaluated at 10 to the power of each bottom-axis limit,
			// because the bottom axis carries log10 values.
			int iMinBottomPos = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Minimum);
			int iMaxBottomPos = g.Chart.Axes.Bottom.CalcXPosValue(g.Chart.Axes.Bottom.Maximum);

			int iMinLeftPos = g.Chart.Axes.Left.CalcYPosValue( _dSlope*Math.Pow(10,g.Chart.Axes.Bottom.Minimum) + _dIntercept );
			int iMaxLeftPos = g.Chart.Axes.Left.CalcYPosValue( _dSlope*Math.Pow(10,g.Chart.Axes.Bottom.Maximum) + _dIntercept );

			g.SetClipRegion(new Region(g.Chart.ChartBounds));
			g.ClipRectangle(g.Chart.ChartBounds);

			g.Pen = new ChartPen(clrAnalysis);
			g.Pen.Width = 2;
			// If the pixel positions stay within the 16-bit range the line is drawn directly;
			// otherwise the ends are clamped to the left-axis range and solved back for x, and the
			// line is drawn only when both x are positive so their log10 exists.
			if(iMinLeftPos > -32767 && iMaxLeftPos < 32767)
			{
				g.MoveTo(iMinBottomPos, iMinLeftPos);
				g.LineTo(iMaxBottomPos, iMaxLeftPos);
			}
			else if(0.0 != _dSlope)
			{
				double dX1 = Math.Pow(10,g.Chart.Axes.Bottom.Minimum);
				double dX2 = Math.Pow(10,g.Chart.Axes.Bottom.Maximum);
				double dY1 = Math.Max(g.Chart.Axes.Left.Minimum, Math.Min(g.Chart.Axes.Left.Maximum, _dSlope*dX1 + _dIntercept));
				double dY2 = Math.Max(g.Chart.Axes.Left.Minimum, Math.Min(g.Chart.Axes.Left.Maximum, _dSlope*dX2 + _dIntercept));
				dX1 = (dY1 - _dIntercept)/_dSlope;
				dX2 = (dY2 - _dIntercept)/_dSlope;
				if(dX1 > 0.0 && dX2 > 0.0)
				{
					g.MoveTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Log10(dX1)), g.Chart.Axes.Left.CalcYPosValue(dY1));
					g.LineTo(g.Chart.Axes.Bottom.CalcXPosValue(Math.Log10(dX2)), g.Chart.Axes.Left.CalcYPosValue(dY2));
				}
			}
			
			g.Pen.Width = 1;
			// A thin segment from each data point to the line at the same bottom position shows
			// that point's residual.
			for( int i=0; i<_x.Length; i++)
			{
				int x1,y1,x2,y2;
				x1 = g.Chart.Axes.Bottom.CalcXPosValue(_x[i]);
				y1 = g.Chart.Axes.Left.CalcYPosValue(_y[i]);
				x2 = g.Chart.Axes.Bottom.CalcXPosValue(_x[i]);
				y2 = g.Chart.Axes.Left.CalcYPosValue(Math.Pow(10,_x[i])*_dSlope + _dIntercept);
                
				g.MoveTo(x1, y1);
				g.LineTo(x2, y2);
			}	


		}

		public override string ToString()
		{
			string str;

			str = "Line Fit Results:\n";
			// The "g5" format keeps five significant digits.
			str += "\nSlope:\n" + _dSlope.ToString("g5");
			str += "\n\nIntercept:\n" + _dIntercept.ToString("g5");
			str += "\n\nDeviation:\n" + _dSampleDeviation.ToString("g5");
			str += "\n\nCorrelation:\n" + _dLinearCorrelationCoefficient.ToString("g5");
			return str;
		}

		/// <summary>
		/// This only accumulates; nothing is fitted until Calculate runs.
		/// </summary>
		public virtual void AddPoint(double x, double y)
		{
			double fX = x;
			double fY = y;

			_dSx += fX;
			_dSxx += fX*fX;
			_dSy += fY;
			_dSyy += fY*fY;
			_dSxy += fX*fY;
			_dN++;
		}

		public virtual void AddPoints()
		{
			for(int i=0; i<NumPoints; i++)
			{
				AddPoint( X(i), Y(i) );
			}
		}

		public override bool Calculate()
		{
			// The sums are added to, not replaced, so a fresh fit relies on Reset having zeroed
			// them.
			AddPoints();
			
			if(_dN < 2.0)//less than two points won't be fitted
				return false;

			bool bReturn=false;
			_bVerticalLine = _bHorizontalLine = false;

			try
			{
				// d1 and d2 are N times the spreads of x and y, and d3 is N times their co-spread;
				// the points (0,1), (1,3), (2,5) give d1=6, d2=24, d3=12 and r = 12/(√6·√24) = 1.
				double d1 = _dN*_dSxx - _dSx*_dSx;
				double d2 = _dN*_dSyy - _dSy*_dSy;
				double d3 = _dN*_dSxy - _dSx*_dSy;

				try
				{
					if( 0.0 == d1 )
						_bVerticalLine = true;

					if( 0.0 == d2 )
						_bHorizontalLine = true;

					// With no spread in x or y, the correlation is set to 1 when d3 is also zero
					// and otherwise to the unscaled d3.
					if( _bVerticalLine || _bHorizontalLine )
					{
						if( 0.0 == d3 )
							_dLinearCorrelationCoefficient = 1.0;
						else
							_dLinearCorrelationCoefficient = d3;
					}
					else
					{
						_dLinearCorrelationCoefficient = (_dN*_dSxy - _dSx*_dSy)/Math.Sqrt(d1)/Math.Sqrt(d2);
					}
				}		
				catch(System.DivideByZeroException)
				{
					_dLinearCorrelationCoefficient = Math.Sign(d3)*1.0;
				}
				catch(System.OverflowException)
				{
					_dLinearCorrelationCoefficient = Math.Sign(d3)*1.0;
				}
				catch(Exception)
				{
					return false;
				}
            
				double d;
				bool bFail;
				//normal Y = mX + b fit

				if(false == _XAxis.Measured && true == _YAxis.Measured)
				{
					// Ordinary least squares: slope = (NΣxy − ΣxΣy)/d and intercept = (Σx²Σy −
					// ΣxΣxy)/d; the example points give slope 2 and intercept 1.
					d = _dN*_dSxx - _dSx*_dSx;
					if(0.0 != d)
					{
						_dIntercept = _dSxx*_dSy - _dSx*_dSxy;
						_dSlope = _dN*_dSxy - _dSx*_dSy;

						_dIntercept /= d;
						_dSlope /= d;
					}
					else
						_bVerticalLine = true;

					// The deviation uses N − 2 degrees of freedom, so it is not set when there are
					// only two points.
					if( (int)Math.Round(_dN) > 2 )
						_dSampleDeviation = Math.Sqrt(CalculateSumD2() / (_dN - 2));
				}

				//inverse X = mY + b fit
				if(true == _XAxis.Measured && false == _YAxis.Measured)
				{
					bFail = false;
					// Regresses x on y as x = m'y + b', then inverts the result to y = x/m' −
					// b'/m' so that the stored line is still y against x.
					d = _dN*_dSyy - _dSy*_dSy;
					if( 0.0 != d )
					{
						_dIntercept = _dSyy*_dSx - _dSy*_dSxy;
						_dSlope = _dN*_dSxy - _dSx*_dSy;
						_dIntercept /= d;
						_dSlope /= d;
					}
					else
					{
						bFail = true;
					}

					try
					{
						// A zero m' gives a vertical line, and zero spread in y gives a horizontal
						// line with slope 0.
						if(false == bFail && 0.0 == _dSlope)
							_bVerticalLine = true;
						else if(false == bFail)
						{
							_dSlope = 1.0/_dSlope;
							// Example: x = 0.5y − 0.5 has m' = 0.5 and b' = −0.5, so the slope
							// becomes 2 and the intercept 1.
							_dIntercept = -_dSlope*_dIntercept;
						}
						else
						{
							_dSlope = 0.0;
							_bHorizontalLine = true;
						}
					}
					catch(System.DivideByZeroException)
					{
						_bVerticalLine = true;
					}
					catch(System.OverflowException)
					{
						_bVerticalLine = true;
					}
					catch(System.InvalidOperationException)
					{
						_bVerticalLine = true;
					}
					catch(Exception)
					{
						return false;
					}

					if( (int)Math.Round(_dN) > 2 )
						_dSampleDeviation = Math.Sqrt(CalculateSumD2() / (_dN - 2));
				}

				//2-dimensional measured fit
				if( true == _XAxis.Measured && true == _YAxis.Measured )
				{
					bFail = false;
					try
					{
						// Orthogonal fit: the best slope solves m² + v·m − 1 = 0. The root
						// computed here and its partner −1/m are both scored with CalculateSumD2,
						// and the one with the smaller residual is kept.
						double denom = _dSx*_dSy - _dN*_dSxy;
						if(0.0 == denom)
							throw new DivideByZeroException();
						double variable = (_dSx*_dSx - _dSy*_dSy + _dN*(_dSyy-_dSxx))/denom;
		
						_dSlope = Math.Sqrt(variable*variable/4.0 + 1) - variable/2.0;
						// Each candidate line passes through the mean point (Σx/N, Σy/N).
						_dIntercept = ( _dSy - _dSlope*_dSx )/_dN;

						double td1 = CalculateSumD2();

						_dSlope = -1.0/_dSlope;
						_dIntercept = ( _dSy - _dSlope*_dSx )/_dN;

						double td2 = CalculateSumD2();

						if ( td1 < td2 )
						{
							_dSlope = -1.0/_dSlope;
							_dIntercept = ( _dSy - _dSlope*_dSx )/_dN;

							if((int)Math.Round(_dN) > 2 )
								_dSampleDeviation = Math.Sqrt(td1/(_dN-2));
						}
						else
						{
							if((int)Math.Round(_dN) > 2)
								_dSampleDeviation = Math.Sqrt(td2/(_dN-2));
						}
					}
					catch(System.DivideByZeroException)
					{
						bFail = true;
					}
					catch(System.OverflowException)
					{
						bFail = true;
					}
					catch(System.InvalidOperationException)
					{
						bFail = true;
					}
					catch(Exception)
					{
						return false;
					}

					// With no usable slope, a horizontal line at the mean y and a vertical line at
					// the mean x are compared, and the one with the smaller residual sum is kept.
					if( true == bFail )
					{
						_dSlope = 0.0;	
						_dIntercept = _dSy/_dN;
						double td1 = CalculateSumD2();

						_bVerticalLine = true;
						_dIntercept = _dSx/_dN;
						double td2 = CalculateSumD2();

						if ( td1 < td2 )
						{
							_bVerticalLine = false;
							_dSlope = 0.0;	
							_dIntercept = _dSy/_dN;

							if( 2 < (int)(_dN+0.5) )
								_dSampleDeviation = Math.Sqrt(td1/(_dN-2));
						}
						else
						{
							if((int)Math.Round(_dN) > 2)
								_dSampleDeviation = Math.Sqrt(td2/(_dN-2));
						}
					}
				}
				bReturn = true;
			}
			catch(Exception)
			{
			}

			return bReturn;
		}

		/// <summary>
		/// Returns the total squared residual for the current slope and intercept. It expands Σ(y −
		/// mx − b)² in the running sums, or Σ(x − b)² for a vertical line; for the example line y =
		/// 2x + 1 the total is 0.
		/// </summary>
		protected double CalculateSumD2()
		{
			double d;
		
			if( true == _bVerticalLine )
			{
				d = _dSxx - 2*_dSx*_dIntercept + _dN*_dIntercept*_dIntercept;
			}
			else
			{
				d = _dSyy + (_dSlope*_dSlope)*_dSxx + _dN*_dIntercept*_dIntercept - 2*_dSlope*_dSxy - 2*_dIntercept*_dSy + 2*_dSlope*_dIntercept*_dSx;

				if( true == _XAxis.Measured )
				{
					// Perpendicular distance squared is the total divided by 1 + m², and
					// horizontal distance squared is the total divided by m², matching which axis
					// carries the error.
					if( true==_YAxis.Measured )
						d = d/(1 + _dSlope*_dSlope);		
					else
						d = d/(_dSlope*_dSlope);
				}
			}
			// Rounding in the expanded form can leave a tiny negative total, which is floored at
			// zero so that Sqrt stays defined.
			if( d < 0 )
				return 0;
			else
				return d;
		}

		/// <summary>
		/// Clears the sums and every result so that the next Calculate starts from nothing.
		/// </summary>
		protected override void Reset()
		{
			_dN = 0;
			_dSx = 0;
			_dSxx = 0;
			_dSy = 0;
			_dSyy = 0;
			_dSxy = 0;

			_bVerticalLine = false;
			_bHorizontalLine = false;

			_dSlope = 0;
			_dIntercept = 0;
			_dSampleDeviation = 0;
			_dLinearCorrelationCoefficient = 0;
		}
	}//end of class LineFit

}
