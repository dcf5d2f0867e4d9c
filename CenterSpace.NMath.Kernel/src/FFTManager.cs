using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// FFTManager is an implementation of <see cref="IFFTManager"/>
    /// that uses native x64 code that employs
    /// Intel' Math Kernel Library (MKL).
    /// </summary>
    public partial class FFTManager : ISerializable,
      IFFTManager, IDisposable
    {
        private static string DomainName = "Domain";
        private static string PrecisionName = "Precision";
        private static string DimensionName = "Dimension";
        private static string LengthsName = "Lengths";
        private static string InPlaceName = "InPlace";
        private static string ForwardScaleName = "FowardScale";
        private static string BackwardScaleName = "BackwardScale";
        private static string DataStrideName = "DataStride";
        private static string DataOffsetName = "DataOffset";
        private static string SignalStrideName = "SignalStride";
        private static string SignalCountName = "SignalCount";

        unsafe private DFTI_DESCRIPTOR* desc_handel_;
        private FFTPrecision precision_;
        private FFTDomain domain_;
        private int dimension_;
        private int[] lengths_;

        #region Constructors and serialization

        /// <summary>
        /// Creates an empty FFTManager.
        /// </summary>
        public FFTManager()
        {
        }

        /// <summary>
        /// Returns a new empty FFTManager.
        /// </summary>
        /// <returns>A new empty FFTManager.</returns>
        public virtual IFFTManager GetInstance()
        {
            return new FFTManager();
        }

        /// <summary>
        /// Creates a new <see cref="IFFTManager"/> instance and initializes its
        /// contents from the given serialization info source.
        /// </summary>
        /// <param name="si">Serialization info source.</param>
        /// <param name="ctx">Streaming context.</param>
        /// <returns>A new IFFTManager instance.</returns>
        public virtual IFFTManager FromSerializationInfo(SerializationInfo si,
          StreamingContext ctx)
        {
            return new FFTManager(si, ctx);
        }

        /// <summary>
        /// Populates the given serialization info object with the data needed to
        /// serialize this instance.
        /// </summary>
        /// <param name="si">Serialization info</param>
        /// <param name="cxt">Streaming context</param>
        public virtual void GetObjectData(SerializationInfo si,
          StreamingContext cxt)
        {
            // The keys written here must match the ones the deserializing constructor reads.
            // Renaming a key constant breaks streams that were already saved.
            si.AddValue(DimensionName, dimension_, typeof(int));
            si.AddValue(LengthsName, lengths_, typeof(int[]));
            si.AddValue(PrecisionName, precision_, typeof(FFTPrecision));
            si.AddValue(DomainName, domain_, typeof(FFTDomain));
            // In-place mode and the scale factors are read back from the live configuration, not
            // from fields.
            si.AddValue(InPlaceName, IsInPlace(), typeof(bool));
            si.AddValue(BackwardScaleName, GetBackwardScaleFactor(), typeof(double));
            si.AddValue(ForwardScaleName, GetForwardScaleFactor(), typeof(double));
            si.AddValue(DataStrideName, DataStride, typeof(int));
            si.AddValue(DataOffsetName, DataOffset, typeof(int));
            si.AddValue(SignalStrideName, SignalStride, typeof(int));
            si.AddValue(SignalCountName, SignalCount, typeof(int));
        }

        #endregion

        #region IFFTManager Members

        /// <summary>
        /// Gets an IntPtr that is the native MKL Library's FFT DFTI_DESCRIPTOR you can use in a call to the
        /// <see cref="IFFTKernel"/> you get from FFTKernelFactory.
        /// </summary>
        public virtual unsafe IntPtr DescriptorHandle
        {
            get
            {
                // Wraps the raw descriptor pointer without copying it. The handle stays valid only
                // as long as this manager has not released it.
                return new IntPtr(desc_handel_);
            }
        }

        /// <summary>
        /// Gets the total length of the transform.
        /// </summary>
        public virtual int Length
        {
            get
            {
                int[] ls = lengths_;
                // A manager that has not been configured has no lengths, so it reports a length of
                // zero instead of throwing.
                if (ls == null)
                {
                    return 0;
                }
                else
                {
                    // Reports only the first entry of lengths_. For a multi-dimensional transform
                    // this is the length of the first dimension, not the product of all lengths.
                    return ls[0];
                }
            }
        }


        /// <summary>
        /// Gets the precision of the FFT.
        /// </summary>
        public virtual FFTPrecision Precision
        {
            get
            {
                return precision_;
            }
        }

        /// <summary>
        /// Gets the domain of the FFT.
        /// </summary>
        public virtual FFTDomain Domain
        {
            get
            {
                return domain_;
            }
        }

        /// <summary>
        /// Gets the number of dimensions in the transform.
        /// </summary>
        public virtual int Dimension
        {
            get
            {
                return dimension_;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Turns a native DFTI status into an FFTKernelException that carries this manager's
        /// dimension, length, precision and domain.
        /// </summary>
        private void ProcessStatus(int status)
        {
            // Checks the error classes in order. Any status in the no-error class returns first,
            // so the checks after it only see real failures.
            if (Module1.DftiErrorClass(status, 
                (int)DFTI_ERROR_CLASS.DFTI_NO_ERROR) != 0)
                return;
            if (Module1.DftiErrorClass(status, 
                (int)DFTI_ERROR_CLASS.DFTI_MEMORY_ERROR) != 0)
                throw new FFTKernelException("Memory Error: ", status, Dimension, 
                  Length, Precision, Domain);
            // Only bad-descriptor or inconsistent-configuration statuses fall past this test.
            // Every other class is reported here as an internal error.
            if (Module1.DftiErrorClass(status, 
                (int)DFTI_ERROR_CLASS.DFTI_BAD_DESCRIPTOR) == 0 
                  && Module1.DftiErrorClass(status, 
                    (int)DFTI_ERROR_CLASS.DFTI_INCONSISTENT_CONFIGURATION) == 0)
                throw new FFTKernelException("Internal Error: " + 
                  "Please contact support at Center Space.", status, 
                  Dimension, Length, Precision, Domain);
            //  Throw a meaningful exception for all the rest of error classes
            throw new FFTKernelException("Invalid FFT Configuration: ", status, 
              Dimension, Length, Precision, Domain);
        }

        /// <summary>
        /// Releases the resources used by this <see cref="IFFTManager"/>
        /// instance.
        /// </summary>
        public void Dispose()
        {
            // Disposes managed and native resources, then suppresses finalization because nothing
            // is left for the finalizer to release.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
