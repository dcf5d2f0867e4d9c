//   NMath.NET.VS2008/NMathKernel/LevelOneSparseBlas.cs
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Kernel
{

   /// <summary>
   /// Encapsulates unsafe code in order to use the Intel MKL sparse BLAS kernel
   /// functions.
   /// </summary>
   public class LevelOneSparseBlas : ILevelOneSparseBlasKernel
   {

   }
}
