/*
 * Declares the F2MC reader. It overrides only HasTypeInfo, which answers false; reading and file
 * checks keep the VFormatReader defaults. Disposal chains up with the same flag.
 */
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;
using System.Runtime.ExceptionServices;

namespace Vector.MCD.LinkMapReader
{
    class VF2MCReader : VFormatReader
    {
        public VF2MCReader()
            : base()
        {

        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HasTypeInfo()
        {
            return false;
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
                    // Kept in finally so VFormatReader's disposal always follows whatever the try
                    // block does.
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
