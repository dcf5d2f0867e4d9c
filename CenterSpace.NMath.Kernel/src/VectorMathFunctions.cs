//   NMath.NET.VS2008/NMathKernel/VectorMathFunctions.cs
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
   /// <summary>
   /// Encapsulates unsafe code in order to use the Intel MKL vector math kernel
   /// functions.
   /// </summary>
   public class VectorMathFunctions : IVectorMathKernel
   {

   }
}
