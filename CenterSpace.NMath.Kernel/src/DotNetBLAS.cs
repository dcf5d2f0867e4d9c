/*
 * Implements part of a numeric kernel over strided data blocks, mostly as thin wrappers that
 * forward to overloads defined elsewhere in the partial class. Negation goes through Multiply with
 * minus one, products pass false as a final flag to a longer overload, norms pass a selector code
 * to MatrixNorm, and variance divides SumOfSquares by the count. Static helpers adjust vector
 * offsets for negative increments, shift index arrays by one, test for compact column layout, and
 * swap a matrix's sizes and strides to view it transposed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
	public partial class DotNetBlas : INMathKernel {
		/// <summary>
		/// Public and static, so one value is shared by every instance and any caller can change
		/// it.
		/// </summary>
		public static double epsilon = 1e-09;

		/// <summary>
		/// Forwards to MKL's routine that releases its internal memory buffers; this class holds no
		/// state of its own to clear.
		/// </summary>
		public virtual void MklFreeBuffers() {
			Module1.MKL_FreeBuffers();
		}

		/// <summary>
		/// Scales n strided elements of x by minus one through the matching Multiply overload,
		/// passing y and incy along; every other Negate overload follows the same pattern for its
		/// element type.
		/// </summary>
		public virtual void Negate(int n, DoubleComplexDataBlock x, int incx, DoubleComplexDataBlock y, int incy) {

			DoubleComplex minus1 = new DoubleComplex(-1.0, 0.0);
			Multiply(n, minus1, x, incx, y, incy);
		}

		public virtual void Negate(int n, DoubleComplexDataBlock x, int incx) {

			DoubleComplex minus1 = new DoubleComplex(-1.0, 0.0);
			Multiply(n, minus1, x, incx);
		}

		public virtual void Negate(int n, FloatComplexDataBlock x, int incx, FloatComplexDataBlock y, int incy) {

			FloatComplex minus1 = new FloatComplex(-1.0, 0.0);
			Multiply(n, minus1, x, incx, y, incy);
		}

		public virtual void Negate(int n, FloatComplexDataBlock x, int incx) {

			FloatComplex minus1 = new FloatComplex(-1.0, 0.0);
			Multiply(n, minus1, x, incx);
		}

		public virtual void Negate(int n, DoubleDataBlock x, int incx, DoubleDataBlock y, int incy) {

			double minus1 = -1.0;
			Multiply(n, minus1, x, incx, y, incy);
		}

		public virtual void Negate(int n, DoubleDataBlock x, int incx) {

			double minus1 = -1.0;
			Multiply(n, minus1, x, incx);
		}

		public virtual void Negate(int n, FloatDataBlock x, int incx, FloatDataBlock y, int incy) {

			float minus1 = -1.0F;
			Multiply(n, minus1, x, incx, y, incy);
		}

		public virtual void Negate(int n, FloatDataBlock x, int incx) {

			float minus1 = -1.0F;
			Multiply(n, minus1, x, incx);
		}

		/// <summary>
		/// Forwards to the overload that takes a final flag, passing false and the a, b and c
		/// strides unchanged; the TransposeProduct and ConjTransposeProduct wrappers below do the
		/// same.
		/// </summary>
		public virtual void Product(int m, int n, int k, FloatComplexDataBlock a, int aRowStride, int aColStride, FloatComplexDataBlock b, int bRowStride, int bColStride, FloatComplexDataBlock c, int cRowStride, int cColStride) {

			Product(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		public virtual void Product(int m, int n, int k, DoubleComplexDataBlock a, int aRowStride, int aColStride, DoubleComplexDataBlock b, int bRowStride, int bColStride, DoubleComplexDataBlock c, int cRowStride, int cColStride) {

			Product(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		public virtual void Product(int m, int n, int k, DoubleDataBlock a, int aRowStride, int aColStride, DoubleDataBlock b, int bRowStride, int bColStride, DoubleDataBlock c, int cRowStride, int cColStride) {

			Product(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		public virtual void Product(int m, int n, int k, FloatDataBlock a, int aRowStride, int aColStride, FloatDataBlock b, int bRowStride, int bColStride, FloatDataBlock c, int cRowStride, int cColStride) {

			Product(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		/// <summary>
		/// Casts the SumOfSquares result to DoubleComplex before dividing, so the count acts as a
		/// real scale factor.
		/// </summary>
		public virtual DoubleComplex Variance(int n, DoubleComplexDataBlock x, int stride) {
			DoubleComplex squareAverage = (DoubleComplex)SumOfSquares(n, x, stride) / (double)n;

			return squareAverage;
		}

		public virtual FloatComplex Variance(int n, FloatComplexDataBlock x, int stride) {
			FloatComplex squareAverage = new FloatComplex((DoubleComplex)SumOfSquares(n, x, stride) / (double)n);

			return squareAverage;
		}

		/// <summary>
		/// A sum of 12 over n = 4 gives 3; with n = 0 the double division yields NaN or infinity
		/// instead of throwing.
		/// </summary>
		public virtual double Variance(int n, DoubleDataBlock x, int stride) {
			double squareAverage = SumOfSquares(n, x, stride) / (double)n;

			return squareAverage;
		}

		public virtual float Variance(int n, FloatDataBlock x, int stride) {
			float squareAverage = (float)(SumOfSquares(n, x, stride) / (float)n);

			return squareAverage;
		}

		public virtual void TransposeProduct(int m, int n, int k, FloatComplexDataBlock a, int aRowStride, int aColStride, FloatComplexDataBlock b, int bRowStride, int bColStride, FloatComplexDataBlock c, int cRowStride, int cColStride) {

			TransposeProduct(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		public virtual void TransposeProduct(int m, int n, int k, DoubleComplexDataBlock a, int aRowStride, int aColStride, DoubleComplexDataBlock b, int bRowStride, int bColStride, DoubleComplexDataBlock c, int cRowStride, int cColStride) {

			TransposeProduct(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		public virtual void TransposeProduct(int m, int n, int k, DoubleDataBlock a, int aRowStride, int aColStride, DoubleDataBlock b, int bRowStride, int bColStride, DoubleDataBlock c, int cRowStride, int cColStride) {

			TransposeProduct(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		public virtual void TransposeProduct(int m, int n, int k, FloatDataBlock a, int aRowStride, int aColStride, FloatDataBlock b, int bRowStride, int bColStride, FloatDataBlock c, int cRowStride, int cColStride) {

			TransposeProduct(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		public virtual void ConjTransposeProduct(int m, int n, int k, FloatComplexDataBlock a, int aRowStride, int aColStride, FloatComplexDataBlock b, int bRowStride, int bColStride, FloatComplexDataBlock c, int cRowStride, int cColStride) {

			ConjTransposeProduct(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		public virtual void ConjTransposeProduct(int m, int n, int k, DoubleComplexDataBlock a, int aRowStride, int aColStride, DoubleComplexDataBlock b, int bRowStride, int bColStride, DoubleComplexDataBlock c, int cRowStride, int cColStride) {

			ConjTransposeProduct(m, n, k, a, aRowStride, aColStride, b, bRowStride, bColStride, c, cRowStride, cColStride, false);
		}

		/// <summary>
		/// Each norm wrapper passes the same m, n, lda and block to MatrixNorm and differs only in
		/// the selector code; the one and infinity norms exist here for real double data only.
		/// </summary>
		public virtual float FrobNorm(int m, int n, int lda, FloatComplexDataBlock a) {
			return MatrixNorm((sbyte)70, m, n, lda, a);
		}

		public virtual double FrobNorm(int m, int n, int lda, DoubleComplexDataBlock a) {
			return MatrixNorm((sbyte)70, m, n, lda, a);
		}

		public virtual float FrobNorm(int m, int n, int lda, FloatDataBlock a) {
			return MatrixNorm((sbyte)70, m, n, lda, a);
		}

		public virtual double FrobNorm(int m, int n, int lda, DoubleDataBlock a) {
			return MatrixNorm((sbyte)70, m, n, lda, a);
		}

		public virtual double OneNorm(int m, int n, int lda, DoubleDataBlock a) {
			return MatrixNorm((sbyte)49, m, n, lda, a);
		}

		public virtual double InfinityNorm(int m, int n, int lda, DoubleDataBlock a) {
			return MatrixNorm((sbyte)73, m, n, lda, a);
		}

		// Helper methods

		public static int AdjustVectorOffset(int n, int inc, int offset) {

			// A non-negative increment returns offset unchanged; a negative one returns (n - 1) *
			// inc + offset, the lowest of the positions offset, offset + inc, and so on. For
			// example, n = 4, inc = -2, offset = 10 gives 4, while n = 0 gives offset - inc.
			int oxa;
			if (inc >= 0) {
				oxa = offset;
			} else {
				oxa = (n - 1) * inc + offset;
			}
			return oxa;
		}

		/// <summary>
		/// Subtracts one from every element in place, so {1, 3} becomes {0, 2}, and AdjustIndicesUp
		/// undoes it; a null array throws when Length is read.
		/// </summary>
		public static void AdjustIndicesDown(int[] indices) {
			for (int i = 0; i < indices.Length; i++) {
				indices[i] -= 1;
			}
		}

		public static void AdjustIndicesUp(int[] indices) {
			for (int i = 0; i < indices.Length; i++) {
				indices[i] += 1;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private static bool IsCompactStride(int numRows, int rowStride, int colStride) {
			int b;
			// True only for gapless column-major storage: with numRows = 3, strides (1, 3) pass
			// while (1, 4) or (3, 1) fail.
			if (rowStride == 1 && colStride == numRows) {
				b = 1;
			} else {
				b = 0;
			}
			return (byte)b != 0;
		}

		/// <summary>
		/// Swaps rows with cols and rowStride with colStride through the pointers, so the same
		/// memory is described as its transpose: 3 by 2 with strides (1, 3) becomes 2 by 3 with
		/// strides (3, 1), and a second call restores it.
		/// </summary>
		private unsafe static void TransposeSizes(int* rows, int* cols, int* rowStride, int* colStride) {
			int tmp = *rows;
			*rows = *cols;
			*cols = tmp;

			tmp = *rowStride;
			*rowStride = *colStride;
			*colStride = tmp;
		}
	}
}
