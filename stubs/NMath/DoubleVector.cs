// Stands in for CenterSpace NMath's DoubleVector (CenterSpace.NMath.Core), with only the members the
// program calls. The library itself is not available here.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// A growable vector of doubles.
	/// </summary>
	public class DoubleVector
	{
		private double[] m_data;
		private int m_length;

		// Set on the vectors made by MovingWindowFilter's coefficient factories, so a filter can
		// build the matching coefficients for a window contracted at the data's ends.
		internal Func<int, int, double[]> WindowCoefficients;

		public DoubleVector()
		{
			m_data = new double[0];
			m_length = 0;
		}

		/// <summary>
		/// Copies the given values.
		/// </summary>
		public DoubleVector(double[] values)
		{
			if (values == null)
				throw new ArgumentNullException("values");
			m_data = (double[])values.Clone();
			m_length = values.Length;
		}

		/// <summary>
		/// Parses "[ a b c ]": numbers separated by white space, written in the current culture,
		/// between optional brackets.
		/// </summary>
		public DoubleVector(string s)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			string body = s.Trim();
			int open = body.IndexOf('[');
			if (open >= 0)
			{
				int close = body.IndexOf(']', open + 1);
				if (close < 0)
					throw new FormatException("Missing ']' in vector string: " + s);
				body = body.Substring(open + 1, close - open - 1);
			}
			List<double> values = new List<double>();
			foreach (string token in body.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
				values.Add(double.Parse(token, NumberStyles.Float, CultureInfo.CurrentCulture));
			m_data = values.ToArray();
			m_length = m_data.Length;
		}

		public int Length
		{
			get { return m_length; }
		}

		public double this[int i]
		{
			get
			{
				if (i < 0 || i >= m_length)
					throw new IndexOutOfRangeException();
				return m_data[i];
			}
			set
			{
				if (i < 0 || i >= m_length)
					throw new IndexOutOfRangeException();
				m_data[i] = value;
			}
		}

		/// <summary>
		/// Appends a value to this vector and returns this vector.
		/// </summary>
		public DoubleVector Append(double value)
		{
			if (m_length == m_data.Length)
				Array.Resize(ref m_data, Math.Max(4, m_data.Length * 2));
			m_data[m_length++] = value;
			return this;
		}

		/// <summary>
		/// Gives the vector the given length with every element zero.
		/// </summary>
		public void ResizeAndClear(int length)
		{
			if (length < 0)
				throw new ArgumentOutOfRangeException("length");
			m_data = new double[length];
			m_length = length;
		}

		public double[] ToArray()
		{
			double[] result = new double[m_length];
			Array.Copy(m_data, result, m_length);
			return result;
		}
	}
}
