/*
 * Abstract base for the Keil 16 readers. It adds the IsStatic question, which VKeil16StaticReader
 * answers with true and VKeil16xReader with false. Disposal chains to VFormatReader.
 */
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;
using System.Runtime.ExceptionServices;


namespace Vector.MCD.LinkMapReader
{
    abstract class VKeil16Reader : VFormatReader
    {

        /// <summary>
        /// The base constructor is still called implicitly.
        /// </summary>
        public VKeil16Reader()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected abstract bool IsStatic();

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
                    // The finally block keeps the chain to VFormatReader intact.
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
