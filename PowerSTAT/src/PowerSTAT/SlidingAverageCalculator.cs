using System;
using System.Collections.Generic;

namespace PowerSTAT
{
	/// <summary>
	/// Running mean of the last N values fed in, used by a graph's sliding-average smoothing.
	/// Until N values have come in, the mean is over those there are.
	/// </summary>
	public sealed class SlidingAverageCalculator
	{
		private readonly int m_iWindow;
		private readonly Queue<double> m_Values;

		public SlidingAverageCalculator(int iWindow)
		{
			if (iWindow < 1)
			{
				throw new ArgumentOutOfRangeException("iWindow", iWindow, "iWindow size must be greater than zero.");
			}
			m_iWindow = iWindow;
			m_Values = new Queue<double>(iWindow);
		}

		/// <summary>
		/// Adds a value and returns the mean of the last N values, this one included.
		/// </summary>
		public double NextValue(float fValue)
		{
			m_Values.Enqueue(fValue);
			if (m_Values.Count > m_iWindow)
			{
				m_Values.Dequeue();
			}
			// Summed afresh each time (N is at most a few tens), so no rounding builds up over a
			// long series.
			double dSum = 0.0;
			foreach (double d in m_Values)
			{
				dSum += d;
			}
			return dSum / m_Values.Count;
		}

		/// <summary>
		/// Forgets every value, so the next one starts a new series.
		/// </summary>
		public void Reset()
		{
			m_Values.Clear();
		}
	}
}
