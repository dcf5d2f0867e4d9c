// Stands in for CenterSpace NMath's DoubleMatrix (CenterSpace.NMath.Core), with only the members the
// program calls. The library itself is not available here.
using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// A rectangular matrix of doubles.
	/// </summary>
	public class DoubleMatrix
	{
		private readonly double[,] m_data;

		/// <summary>
		/// Copies the given values.
		/// </summary>
		public DoubleMatrix(double[,] values)
		{
			if (values == null)
				throw new ArgumentNullException("values");
			m_data = (double[,])values.Clone();
		}

		public int Rows
		{
			get { return m_data.GetLength(0); }
		}

		internal int Cols
		{
			get { return m_data.GetLength(1); }
		}

		public double this[int row, int col]
		{
			get { return m_data[row, col]; }
			set { m_data[row, col] = value; }
		}

		internal double[,] Values
		{
			get { return m_data; }
		}
	}
}
