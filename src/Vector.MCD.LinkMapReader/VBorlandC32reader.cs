/*
 * Declares the 32-bit Borland C reader. It differs from the 16-bit reader only in answering
 * Is32Bit with true; it also reports no type information. Disposal is passed on unchanged to
 * VBorlandCReader.
 */
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;
using System.Runtime.ExceptionServices;


namespace Vector.MCD.LinkMapReader
{
    class VBorlandC32Reader: VBorlandCReader
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HasTypeInfo()
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected override bool Is32Bit()
        {
            return true;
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
                    // Whichever way the try block exits, the finally block still hands disposal to
                    // the base class.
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
