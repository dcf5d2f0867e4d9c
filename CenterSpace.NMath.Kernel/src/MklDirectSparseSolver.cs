//   NMath.NET.VS2008/NMathKernel/MklDirectSparseSolver.cs
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
   /// <summary>
   /// Encapsulates unsafe code in order to use the Intel MKL Direct sparse
   /// solver kernel functions.
   /// </summary>
   public class MklDirectSparseSolver
   {
      /// <summary>
      /// The type of Direct sparse matrix.
      /// </summary>
      public enum MatrixType
      {
         /// <summary>
         /// Positive definite matrix.
         /// </summary>
          SymmetricPositiveDefinite = 2,

         /// <summary>
         /// Symmetric indefinite matrix.
         /// </summary>
         Symmetric = 1,

         /// <summary>
         /// Non-symmetric matrix.
         /// </summary>
         NonSymmetric = 0
      }

      /// <summary>
      /// Opaque native handle for the direct sparse solver. It is only meaningful to the native
      /// library and must not be read or changed from managed code.
      /// </summary>
      unsafe void* handle_;
   }
}
