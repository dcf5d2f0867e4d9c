//   NMath.NET.VS2008/NMathKernel/TrustRegionKernel.cs
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Analysis;

namespace CenterSpace.NMath.Kernel
{
   /// <summary>
   /// Wraps the MKL nonlinear least-squares trust-region solvers, unconstrained (dtrnlsp) and
   /// bound-constrained (dtrnlspbc), and the MKL Jacobian calculator (djacobi) as private static
   /// pass-through methods, each returning the native status code unchanged.
   /// </summary>
   public class TrustRegionKernel : ITrustRegionKernel
   {

      /// <summary>
      /// Creates solver state in *handle for n variables and m functions, starting at x; the same
      /// handle must be passed to solve and get, and released with delete afterwards.
      /// </summary>
      unsafe private static int nmath_dtrnlsp_init(void** handle, int* n, int* m,
                                                       double* x, double* eps,
                                                       int* iter1, int* iter2,
                                                       double* rs)
      {
         return MklNative.dtrnlsp_init(handle, n, m, x, eps, iter1, iter2, rs);
      }

      /// <summary>
      /// Runs one reverse-communication step: the solver writes into *RCI_Request what it needs
      /// next, and the caller fills fvec (function values) or fjac (Jacobian) at the current point
      /// before calling again.
      /// </summary>
      unsafe private static int nmath_dtrnlsp_solve(void** handle,
                   double* fvec, double* fjac, int* RCI_Request)
      {
         return MklNative.dtrnlsp_solve(handle, fvec, fjac, RCI_Request);
      }

      /// <summary>
      /// Reads the iteration count, the stop criterion, and the initial and final residual norms
      /// from a handle.
      /// </summary>
      unsafe private static int nmath_dtrnlsp_get(void** handle, int* iter,
                                                      int* st_cr, double* r1,
                                                      double* r2)
      {
         return MklNative.dtrnlsp_get(handle, iter, st_cr, r1, r2);
      }

      unsafe private static int nmath_dtrnlsp_delete(void** handle)
      {
         return MklNative.dtrnlsp_delete(handle);
      }

      /// <summary>
      /// Works like the unconstrained init, but takes per-variable lower bounds LW and upper bounds
      /// UP.
      /// </summary>
      unsafe private static int nmath_dtrnlspbc_init(void** handle, int* n, int* m,
                                                 double* x, double* LW, double* UP,
                                                 double* eps, int* iter1, int* iter2,
                                                 double* rs)
      {
         return MklNative.dtrnlspbc_init(handle, n, m, x, LW, UP, eps, iter1, iter2, rs);
      }

      unsafe private static int nmath_dtrnlspbc_solve(void** handle, double* fvec,
                                                      double* fjac, int* RCI_Request)
      {
         return MklNative.dtrnlspbc_solve(handle, fvec, fjac, RCI_Request);
      }

      unsafe private static int nmath_dtrnlspbc_get(void** handle, int* iter,
                                                    int* st_cr, double* r1, double* r2)
      {
         return MklNative.dtrnlspbc_get(handle, iter, st_cr, r1, r2);
      }

      unsafe private static int nmath_dtrnlspbc_delete(void** handle)
      {
         return MklNative.dtrnlspbc_delete(handle);
      }

      /// <summary>
      /// Sets up numeric Jacobian estimation for n variables and m functions around x; the caller
      /// evaluates the functions into f1 or f2 whenever djacobi_solve asks for them through
      /// RCI_Request.
      /// </summary>
      unsafe private static int nmath_djacobi_init(void** handle, int* n, int* m,
                                                   double* x, double* a, double* eps)
      {
         return MklNative.djacobi_init(handle, n, m, x, a, eps);
      }

      unsafe private static int nmath_djacobi_solve(void** handle, double* f1,
                                                    double* f2, int* RCI_Request)
      {
         return MklNative.djacobi_solve(handle, f1, f2, RCI_Request);
      }

      unsafe private static int nmath_djacobi_delete(void** handle)
      {
         return MklNative.djacobi_delete(handle);
      }

      private static int BLOCKSIZE = 64;

   };
}
