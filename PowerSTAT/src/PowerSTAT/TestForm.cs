/*
 * Both classes smooth a series that grows over time: each Add appends the new values to a stored
 * vector and returns either that whole series or a filtered copy of it. The window sizes and
 * coefficients are fixed by the constructor or SetCoefficients and reused on every later Add. When
 * smoothing applies, a MovingWindowFilter is built from those coefficients and run over the full
 * series. Reset empties the series but keeps the window.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;

namespace PowerSTAT
{
	#region Savitzky-Golay Calculator
	public sealed class SavitzkyGolayCalculator
	{
		/// <summary>
		/// Holds every value passed to Add since construction or the last Reset, so each smoothed
		/// result covers the whole series, not just the newest values.
		/// </summary>
		private DoubleVector dvData = new DoubleVector();
		private DoubleVector dvFilterCoefficients = null;
		private int iNumbersLeft = 0;
		private int iNumbersRight = 0;
		/// <summary>
		/// Twice the left count plus one; with iNumLeft 3 it is 7.
		/// </summary>
		private int iLowBounds = 0;

		public SavitzkyGolayCalculator(int iNumLeft, int iNumRight)
		{
			if (iNumLeft < 1)
			{
				throw new ArgumentOutOfRangeException("iNumLeft",iNumLeft,"iNumLeft size must be greater than zero.");
			}
			if (iNumRight < 1)
			{
				throw new ArgumentOutOfRangeException("iNumRight",iNumRight,"iNumRight size must be greater than zero.");
			}
			// The third argument is the degree of the fitted polynomial, fixed at 4 here.
			dvFilterCoefficients = MovingWindowFilter.SavitzkyGolayCoefficients(iNumLeft,iNumRight,4);
			iNumbersLeft = iNumLeft;
			iNumbersRight = iNumRight;
			iLowBounds = iNumLeft * 2 + 1;
		}

		/// <summary>
		/// Stored data is kept, so the next Add filters the existing series with the new window.
		/// </summary>
		public void SetCoefficients(int iNumLeft, int iNumRight)
		{
			dvFilterCoefficients = MovingWindowFilter.SavitzkyGolayCoefficients(iNumLeft,iNumRight,4);
			iNumbersLeft = iNumLeft;
			iNumbersRight = iNumRight;
			iLowBounds = iNumLeft * 2 + 1;
		}

		public double[] Add(double[] dNewData, bool bSmooth)
		{
			foreach(double d in dNewData)
			{
				double dTemp = (double)d;
				dvData.Append(dTemp);
			}

			// Smoothing needs more than 2*iNumLeft+1 points, and more than the full window of
			// iNumLeft+iNumRight+1 points; e.g. with iNumLeft 3, the series must
			// hold at least 8 values. Until then the raw values are returned even when bSmooth is
			// true.
			if (bSmooth && dvData.Length > Math.Max(iLowBounds, iNumbersLeft + iNumbersRight + 1))
			{
				// A new filter is built on each call from the stored coefficients and window
				// sizes.
				MovingWindowFilter kf = new MovingWindowFilter(iNumbersLeft,iNumbersRight,dvFilterCoefficients);	
				return kf.Filter(dvData,MovingWindowFilter.BoundaryOption.ContractData).ToArray();
			}
			return dvData.ToArray();
		}

		public void Reset()
		{
			// Only the data is cleared; coefficients and window sizes stay as set.
			dvData.ResizeAndClear(0);
		}
	}
	#endregion Savitzky-Golay

	#region Moving Average Calculator
	/// <summary>
	/// Follows the same Add and Reset flow as the Savitzky-Golay class, with moving average
	/// coefficients in place of polynomial ones.
	/// </summary>
	public sealed class MovingAverageCalculator
	{
		private DoubleVector dvData = new DoubleVector();
		private DoubleVector dvFilterCoefficients = null;
		private int iNumbersLeft = 0;
		private int iNumbersRight = 0;
		private int iLowBounds = 0;

		public MovingAverageCalculator(int iNumLeft, int iNumRight)
		{
			if (iNumLeft < 1)
			{
				throw new ArgumentOutOfRangeException("iNumLeft",iNumLeft,"iNumLeft size must be greater than zero.");
			}
			if (iNumRight < 1)
			{
				throw new ArgumentOutOfRangeException("iNumRight",iNumRight,"iNumRight size must be greater than zero.");
			}
			dvFilterCoefficients = MovingWindowFilter.MovingAverageCoefficients(iNumLeft,iNumRight);
			iNumbersLeft = iNumLeft;
			iNumbersRight = iNumRight;
			iLowBounds = iNumLeft * 2 + 1;
		}

		public void SetCoefficients(int iNumLeft, int iNumRight)
		{
			dvFilterCoefficients = MovingWindowFilter.MovingAverageCoefficients(iNumLeft,iNumRight);
			iNumbersLeft = iNumLeft;
			iNumbersRight = iNumRight;
			iLowBounds = iNumLeft * 2 + 1;
		}

		public double[] Add(double[] dNewData, bool bSmooth)
		{
			foreach(double d in dNewData)
			{
				double dTemp = (double)d;
				dvData.Append(dTemp);
			}

			// The threshold counts iNumLeft, and also the full window when iNumRight is wider.
			if (bSmooth && dvData.Length > Math.Max(iLowBounds, iNumbersLeft + iNumbersRight + 1))
			{
				// With iNumLeft 2 and iNumRight 5, Max(5, 8) is 8, so the ninth stored value is
				// the first that yields a smoothed result.
				MovingWindowFilter kf = new MovingWindowFilter(iNumbersLeft,iNumbersRight,dvFilterCoefficients);	
				return kf.Filter(dvData,MovingWindowFilter.BoundaryOption.ContractData).ToArray();
			}
			return dvData.ToArray();
		}

		public void Reset()
		{
			dvData.ResizeAndClear(0);
		}
	}
	#endregion Moving Average
}
