/*
 * Configures MKL DFTI descriptors for FFT kernels of element type P. Status codes go through
 * ProcessStatus, which returns quietly on success and otherwise throws with the manager's
 * dimension, length, precision and domain attached. Each helper sets descriptor values and then
 * commits, since MKL applies new settings only after a commit. The array setup and teardown pair
 * switches a descriptor to a packed batch and back to a single CCS-format transform.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// FFTKernel is an implementation of <see cref="IFFTKernel{P}"/>
    /// that uses native x64 code that employs
    /// Intel's Math Kernel Library (MKL).
    /// </summary>
	public class FFTKernel<P> : IFFTKernel<P>
	{
		/// <summary>
		/// Only a status in the no-error class returns; memory errors get their own message and any
		/// other class is reported as internal. The manager is read only when throwing.
		/// </summary>
		private static void ProcessStatus(int status, IFFTManager manager) {
			if (Module1.DftiErrorClass(status,(int)DFTI_ERROR_CLASS.DFTI_NO_ERROR) != 0) {
				return;
			}
			if (Module1.DftiErrorClass(status, (int)DFTI_ERROR_CLASS.DFTI_MEMORY_ERROR) != 0) {
				throw new FFTKernelException("Memory Error: ", status, manager.Dimension, manager.Length, manager.Precision, manager.Domain);
			}
			throw new FFTKernelException("Internal Error: Please contact support at Center Space.", status, manager.Dimension, manager.Length, manager.Precision, manager.Domain);
		}

        unsafe private static int nmath_dfticommitdescriptor(DFTI_DESCRIPTOR* desc_handel)
        {
            return Module1.DftiCommitDescriptor(desc_handel);
        }

		/// <summary>
		/// For fftlength = 8 and number = 3, three transforms run with each input starting 8
		/// elements after the previous one; the commit status is what gets returned.
		/// </summary>
		unsafe private static int nmath_dfti1darraysetup(DFTI_DESCRIPTOR* desc_handel, int fftlength, int number) {
            Module1.DftiSetValue(desc_handel, DFTI_CONFIG_PARAM.DFTI_NUMBER_OF_TRANSFORMS, number);
            Module1.DftiSetValue(desc_handel, DFTI_CONFIG_PARAM.DFTI_INPUT_DISTANCE ,fftlength);
            Module1.DftiSetValue(desc_handel, DFTI_CONFIG_PARAM.DFTI_PACKED_FORMAT, 
                (int)DFTI_CONFIG_VALUE.DFTI_PACK_FORMAT);

			return Module1.DftiCommitDescriptor(desc_handel);
		}

		/// <summary>
		/// Resets to one transform, zero input distance and CCS packing, reversing the batch setup.
		/// </summary>
		unsafe private static int nmath_dfti1darrayteardown(DFTI_DESCRIPTOR* desc_handel) {
			Module1.DftiSetValue(desc_handel, DFTI_CONFIG_PARAM.DFTI_NUMBER_OF_TRANSFORMS, 1);
			Module1.DftiSetValue(desc_handel, DFTI_CONFIG_PARAM.DFTI_INPUT_DISTANCE ,0);
			Module1.DftiSetValue(desc_handel, DFTI_CONFIG_PARAM.DFTI_PACKED_FORMAT, 
                (int)DFTI_CONFIG_VALUE.DFTI_CCS_FORMAT);

			return Module1.DftiCommitDescriptor(desc_handel);
		}

        unsafe private static void SetInPlace(DFTI_DESCRIPTOR* desc_handel)
        {
			Module1.DftiSetValue(desc_handel, DFTI_CONFIG_PARAM.DFTI_PLACEMENT, 
                (int)DFTI_CONFIG_VALUE.DFTI_INPLACE);
			Module1.DftiCommitDescriptor(desc_handel);
		}

        unsafe private static void SetOutOfPlace(DFTI_DESCRIPTOR* desc_handel)
        {
			Module1.DftiSetValue(desc_handel, DFTI_CONFIG_PARAM.DFTI_PLACEMENT, 
                (int)DFTI_CONFIG_VALUE.DFTI_NOT_INPLACE);
			Module1.DftiCommitDescriptor(desc_handel);
		}

	}
}
