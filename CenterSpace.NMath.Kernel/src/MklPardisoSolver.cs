//   NMath.NET.VS2008/NMathKernel/MklPardisoSolver.cs
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using System.Security.Permissions;

namespace CenterSpace.NMath.Kernel
{
   /// <summary>
   /// Encapsulates unsafe code in order to use the Intel MKL Pardiso sparse
   /// solver kernel functions.
   /// </summary>
   public partial class MklPardisoSolver : IMklPardisoSolverKernel, IDisposable
   {

      /// <summary>
      /// Size of the Iparm parameter array handed to Pardiso. Any array allocated for Iparm is
      /// expected to hold this many entries.
      /// </summary>
      static int iparmSize = 64;

      /// <summary>
      /// Default constructor.
      /// </summary>
      public MklPardisoSolver()
      {
      }


      #region IMklPardisoSolverKernel Members

      /// <summary>
      /// Gets an initialized Pardiso solver instance.
      /// </summary>
      /// <param name="msgLevel">Indicates whether or not to print solver
      /// output.</param>
      /// <param name="matrixType">Indicates whether the coefficient matrix
      /// is real symmetric, real symmetric positive definite, or
      /// non-symmetric.</param>
      /// <returns>An initialized Pardiso solver instance.</returns>
      virtual public IMklPardisoSolverKernel GetInstance(int msgLevel, int matrixType)
      {
         // Each call builds a separate solver with its own state, so instances returned here do
         // not share Pt or Iparm with this object.
         return new MklPardisoSolver(msgLevel, matrixType);
      }

      /// <summary>
      /// The parameters Pardiso uses.
      /// </summary>
      public int[] Iparm;

      /// <summary>
      /// Gets an uninitialized internal data pointer.
      /// </summary>
      public unsafe void*[] Pt;

      /// <summary>
      /// Order of coefficient matrix.
      /// </summary>
      public int n_;

      /// <summary>
      /// Specifies whether or not to print solver output.
      /// </summary>
      public int Msglvl;

      /// <summary>
      /// The type of Pardiso coefficient matrix to assume.
      /// </summary>
      public int mtype_;

      /// <summary>
      /// The maximum number of factorizations.
      /// </summary>
      public int maxfct_;

      /// <summary>
      /// The current factorization number.
      /// </summary>
      public int mnum_;

      /// <summary>
      /// Releases through the same routine as Dispose, so both paths end in one cleanup step.
      /// </summary>
      private void gz() {
        gy();
      }

      /// <summary>
      /// Both branches call gy, because the native solver memory is not managed and must be
      /// released whether or not managed objects are being disposed.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
          if (disposing)
          {
              gy();
          }
          else
          {
              gy();
          }
      }

      /// <summary>
      /// Releases unmanaged and - optionally - managed resources.
      /// </summary>
      public void Dispose()
      {
        Dispose(true);
        // The native state has already been released here, so no finalizer pass is needed for this
        // object.
        GC.SuppressFinalize(this);
      }

      #endregion IMklPardisoSolverKernel Members

   }
}
