using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// FFTKernelInstantiator is an implementation of <see cref="IFFTKernelInstantiator"/>
    /// that uses native x64 code that employs
    /// Intel's Math Kernel Library (MKL).
    /// </summary>
    internal class FFTKernelInstantiator : IFFTKernelInstantiator
    {
        /// <summary>
        /// Returns an FFT kernel for double precision types.
        /// </summary>
        public virtual IFFTKernel<double> CreateDoubleKernel()
        {
            // Each call returns a new kernel, and callers pick the element type through the
            // factory method they call.
            return new FFTKernel<double>();
        }

        /// <summary>
        /// Returns an FFT kernel for <see cref="DoubleComplex"/> types.
        /// </summary>
        public virtual IFFTKernel<DoubleComplex> CreateDoubleComplexKernel()
        {
            return new FFTKernel<DoubleComplex>();
        }

        /// <summary>
        /// Returns an FFT kernel for float precision types.
        /// </summary>
        public virtual IFFTKernel<float> CreateFloatKernel()
        {
            return new FFTKernel<float>();
        }

        /// <summary>
        /// Returns an FFT kernel for <see cref="FloatComplex"/> types.
        /// </summary>
        public virtual IFFTKernel<FloatComplex> CreateFloatComplexKernel()
        {
            return new FFTKernel<FloatComplex>();
        }
    }
}
