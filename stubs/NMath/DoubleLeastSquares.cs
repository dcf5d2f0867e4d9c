// Stands in for CenterSpace NMath's DoubleLeastSquares (CenterSpace.NMath.Core), with only the members
// the program calls. The library itself is not available here; the solve is MathNet.Numerics' QR.
using System;
using MathNet.Numerics.LinearAlgebra;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// Least-squares solution x of A x = y. With addIntercept a column of ones is put before the
	/// columns of A, so X[0] is the intercept and X[1..] the coefficients of A's columns.
	/// </summary>
	public class DoubleLeastSquares
	{
		private readonly DoubleVector m_x;
		private readonly double m_rss;

		public DoubleLeastSquares(DoubleMatrix A, DoubleVector y, bool addIntercept)
		{
			if (A == null)
				throw new ArgumentNullException("A");
			if (y == null)
				throw new ArgumentNullException("y");
			int rows = y.Length;
			if (A.Rows < rows)
				throw new ArgumentException("The matrix has fewer rows than the vector has elements.");
			int offset = addIntercept ? 1 : 0;
			int cols = A.Cols + offset;
			if (rows < cols)
				throw new ArgumentException("Too few rows to solve for " + cols + " unknowns.");

			Matrix<double> design = Matrix<double>.Build.Dense(rows, cols);
			Vector<double> target = Vector<double>.Build.Dense(rows);
			for (int i = 0; i < rows; i++)
			{
				if (addIntercept)
					design[i, 0] = 1.0;
				for (int j = 0; j < A.Cols; j++)
					design[i, j + offset] = A[i, j];
				target[i] = y[i];
			}
			for (int i = 0; i < rows; i++)
				for (int j = 0; j < cols; j++)
					if (double.IsNaN(design[i, j]) || double.IsInfinity(design[i, j]) || double.IsNaN(target[i]) || double.IsInfinity(target[i]))
						throw new ArgumentException("The data holds a value that is not finite.");

			Vector<double> solution = design.QR().Solve(target);
			Vector<double> residual = target - design * solution;
			m_x = new DoubleVector(solution.ToArray());
			m_rss = residual.DotProduct(residual);
		}

		/// <summary>
		/// The solution; with an intercept, X[0] is the intercept.
		/// </summary>
		public DoubleVector X
		{
			get { return m_x; }
		}

		/// <summary>
		/// The sum of the squared residuals y - A x.
		/// </summary>
		public double ResidualSumOfSquares
		{
			get { return m_rss; }
		}
	}
}
