using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// The Convolution class is an implementation of IConvolutionKernel that 
    /// uses MKL's native FFT functionality.
    /// </summary>
    /// <remarks>
    /// This object is generally not used by clients.
    /// </remarks>
	public class Convolution : IConvolutionKernel {
		private static int zshape_;
		private static int yshape_;

		/// <summary>
		/// Sets the internal precision of the native convolution task to the high setting. It must
		/// be called before the task is executed.
		/// </summary>
		public virtual unsafe void SetPrecisionHigh(IntPtr task) {
			Module1.vslConvSetInternalPrecision(task.ToPointer(),0x2);
		}
		public virtual unsafe void SetPrecisionLow(IntPtr task) {
			Module1.vslConvSetInternalPrecision(task.ToPointer(), 0x1);
		}

		/// <summary>
		/// Any nonzero native status becomes an NMathException whose message carries the raw code.
		/// </summary>
		private static void ProcessStatus(int status) {
			if (status != 0) {
				throw new NMathException(String.Format("Convolution Kernel Exception, error code = {0}", status));
			}
		}

        static Convolution()
        {
        }
	}
}
