using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// BlasLikeFunctions is an implementation of <see cref="IBlasLikeKernel"/>
    /// using native x64 code that employs Intel's Math Kernel Library (MKL). 
    /// </summary>
    public class BlasLikeFunctions : IBlasLikeKernel {    
    }
}
