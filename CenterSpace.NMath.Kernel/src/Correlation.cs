using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// The Correlation class is an implementation of ICorrelationKernel that 
    /// uses MKL's native FFT functionality.
    /// </summary>
    /// <remarks>
    /// This object is generally not used by clients.
    /// </remarks>
    public class Correlation : ICorrelationKernel
    {

        /// <summary>
        /// These static fields are shared by every Correlation instance.
        /// </summary>
        private static int zshape_;
        private static int yshape_;

        static Correlation()
        {
        }
	}
}
