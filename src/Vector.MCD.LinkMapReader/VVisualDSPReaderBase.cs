/*
 * Declares the shared VisualDSP reader base. It only overrides disposal, passing the flag to
 * VFormatReader, and so inherits a false HasTypeInfo.
 */
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;
using System.Runtime.ExceptionServices;

namespace Vector.MCD.LinkMapReader
{
    class VVisualDSPReaderBase : VFormatReader
    {
        public VVisualDSPReaderBase()
            : base()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    // The finally block keeps the base disposal from being skipped.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
