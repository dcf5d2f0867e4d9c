// Stands in for CenterSpace NMath's Polynomial (CenterSpace.NMath.Core), with only the members the
// program calls. The library itself is not available here.
using System;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// c0 + c1 x + c2 x^2 + ..., coefficients in ascending powers.
	/// </summary>
	public class Polynomial
	{
		private readonly double[] m_coefficients;

		public Polynomial(DoubleVector coefficients)
		{
			if (coefficients == null)
				throw new ArgumentNullException("coefficients");
			m_coefficients = coefficients.ToArray();
		}

		public double Evaluate(double x)
		{
			if (m_coefficients.Length == 0)
				return 0.0;
			return MathNet.Numerics.Polynomial.Evaluate(x, m_coefficients);
		}
	}
}
