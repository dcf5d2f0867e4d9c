// Stands in for CenterSpace NMath's MovingWindowFilter (CenterSpace.NMath.Core), with only the members
// the program calls. The library itself is not available here; the Savitzky-Golay coefficients are a
// least-squares solve with MathNet.Numerics.
using System;
using MathNet.Numerics.LinearAlgebra;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// Filters data with a window of nL points to the left and nR to the right of each point:
	/// out[i] = sum over k of c[k + nL] * in[i + k], k from -nL to nR.
	/// </summary>
	public class MovingWindowFilter
	{
		/// <summary>
		/// What the filter does at the ends of the data, where the window runs past it.
		/// </summary>
		public enum BoundaryOption
		{
			/// <summary>The window shrinks to the points there are, so every point is filtered.</summary>
			ContractData
		}

		private readonly int m_nLeft;
		private readonly int m_nRight;
		private readonly DoubleVector m_coefficients;

		public MovingWindowFilter(int nLeft, int nRight, DoubleVector coefficients)
		{
			if (nLeft < 0)
				throw new ArgumentOutOfRangeException("nLeft");
			if (nRight < 0)
				throw new ArgumentOutOfRangeException("nRight");
			if (coefficients == null)
				throw new ArgumentNullException("coefficients");
			if (coefficients.Length != nLeft + nRight + 1)
				throw new ArgumentException("There must be nLeft + nRight + 1 coefficients.");
			m_nLeft = nLeft;
			m_nRight = nRight;
			m_coefficients = coefficients;
		}

		/// <summary>
		/// Coefficients that give the mean of the window.
		/// </summary>
		public static DoubleVector MovingAverageCoefficients(int nLeft, int nRight)
		{
			if (nLeft < 0)
				throw new ArgumentOutOfRangeException("nLeft");
			if (nRight < 0)
				throw new ArgumentOutOfRangeException("nRight");
			DoubleVector v = new DoubleVector(AverageCoefficients(nLeft, nRight));
			v.WindowCoefficients = AverageCoefficients;
			return v;
		}

		/// <summary>
		/// Savitzky-Golay coefficients: the value at the window's centre point of the least-squares
		/// polynomial of the given degree through the window's points.
		/// </summary>
		public static DoubleVector SavitzkyGolayCoefficients(int nLeft, int nRight, int degree)
		{
			if (nLeft < 0)
				throw new ArgumentOutOfRangeException("nLeft");
			if (nRight < 0)
				throw new ArgumentOutOfRangeException("nRight");
			if (degree < 0 || degree > nLeft + nRight)
				throw new ArgumentOutOfRangeException("degree", degree, "The degree must be from 0 to nLeft + nRight.");
			DoubleVector v = new DoubleVector(SavitzkyGolay(nLeft, nRight, degree));
			// A window contracted at an end has fewer points; the degree drops with it when needed.
			v.WindowCoefficients = (l, r) => SavitzkyGolay(l, r, Math.Min(degree, l + r));
			return v;
		}

		/// <summary>
		/// Returns the filtered data, as many points as it was given.
		/// </summary>
		public DoubleVector Filter(DoubleVector data, BoundaryOption option)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			int n = data.Length;
			double[] x = data.ToArray();
			double[] result = new double[n];
			double[] full = m_coefficients.ToArray();
			for (int i = 0; i < n; i++)
			{
				int left = Math.Min(m_nLeft, i);
				int right = Math.Min(m_nRight, n - 1 - i);
				if (left == m_nLeft && right == m_nRight)
					result[i] = Apply(x, i, m_nLeft, m_nRight, full);
				else
					result[i] = Apply(x, i, left, right, ContractedCoefficients(left, right));
			}
			return new DoubleVector(result);
		}

		private double[] ContractedCoefficients(int left, int right)
		{
			if (m_coefficients.WindowCoefficients == null)
				throw new InvalidOperationException("ContractData needs coefficients made by SavitzkyGolayCoefficients or MovingAverageCoefficients.");
			return m_coefficients.WindowCoefficients(left, right);
		}

		private static double Apply(double[] x, int i, int left, int right, double[] c)
		{
			double sum = 0.0;
			for (int k = -left; k <= right; k++)
				sum += c[k + left] * x[i + k];
			return sum;
		}

		private static double[] AverageCoefficients(int nLeft, int nRight)
		{
			int size = nLeft + nRight + 1;
			double[] c = new double[size];
			for (int i = 0; i < size; i++)
				c[i] = 1.0 / size;
			return c;
		}

		private static double[] SavitzkyGolay(int nLeft, int nRight, int degree)
		{
			int size = nLeft + nRight + 1;
			// Vandermonde matrix of the window positions -nLeft..nRight; the fitted polynomial's
			// constant term is its value at the centre, so the coefficients are row 0 of the
			// least-squares solution operator (V^T V)^-1 V^T.
			Matrix<double> v = Matrix<double>.Build.Dense(size, degree + 1, (i, j) => Math.Pow(i - nLeft, j));
			Matrix<double> solver = v.QR().Solve(Matrix<double>.Build.DenseIdentity(size));
			return solver.Row(0).ToArray();
		}
	}
}
