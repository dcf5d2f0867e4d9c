/*
 * Stores a complex number as real and imaginary parts and gives arithmetic and polar readings;
 * each operator returns a new instance instead of changing an operand.
 */
using System;

namespace PowerSTAT
{
	public class Complex
	{
		private double _real;
		private double _imaginary;

		public Complex()
		{
		}

		/// <summary>
		/// The argument is ignored, so both parts stay zero.
		/// </summary>
		public Complex(bool init)
		{
		}

		public Complex(double real)
		{
			_real=real;
		}

		public Complex(double real, double imaginary)
		{
			_real=real;
			_imaginary=imaginary;
		}

		public static Complex operator /(Complex lhs, double dVal)
		{
			return new Complex(lhs._real/dVal, lhs._imaginary/dVal);
		}

		public static Complex operator +(Complex lhs, Complex rhs)
		{
			return new Complex(lhs.Real+rhs.Real, lhs.Imaginary+rhs.Imaginary);
		}

		public static Complex operator -(Complex lhs, Complex rhs)
		{
			return new Complex(lhs.Real-rhs.Real, lhs.Imaginary-rhs.Imaginary);
		}

		public static Complex operator *(Complex lhs, Complex rhs)
		{
			return new Complex(lhs.Real*rhs.Real-lhs.Imaginary*rhs.Imaginary, lhs.Imaginary*rhs.Real+lhs.Real*rhs.Imaginary);
		}

		public static Complex operator /(Complex lhs, Complex rhs)
		{
			// Multiplies by the conjugate of rhs and then divides by |rhs|²; a zero rhs gives
			// infinite or NaN parts.
			Complex retVal = new Complex(lhs.Real*rhs.Real+lhs.Imaginary*rhs.Imaginary, lhs.Imaginary*rhs.Real-lhs.Real*rhs.Imaginary);
			retVal /= rhs.Radius2;
			return retVal;
		}

		public double Real{get{return _real;} set{_real=value;}}
		public double Imaginary{get{return _imaginary;} set{_imaginary=value;}}

		/// <summary>
		/// Read-only aliases for the two parts.
		/// </summary>
		public double X{get{return _real;}}
		public double Y{get{return _imaginary;}}

		public double Radius{get{return Math.Sqrt(_real*_real+_imaginary*_imaginary);}}
		public double Magnitude{get{return  Radius;}}
		public double Radius2{get{return _real*_real+_imaginary*_imaginary;}}
		/// <summary>
		/// Atan2 gives the angle in radians, from -π to π.
		/// </summary>
		public double Angle{get{return Math.Atan2(_imaginary,_real);}}
	}
}
