using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;
using System.Runtime.ExceptionServices;

namespace Vector.MCD.LinkMapReader
{
    class VMicrosoftVC8MatlabBase : VFormatReader
    {
        public VMicrosoftVC8MatlabBase()
            : base()
        {
        }

        /// <summary>
        /// Reads a Microsoft VC8 map file of a MATLAB DLL. This build has no parser for these map files: the read fails.
        /// </summary>
        public int Read(VMapFile mapFile, int flags)
        {
            // 0x80004005 is the HRESULT E_FAIL. The literal is a uint above int.MaxValue, so the
            // cast to a negative int needs unchecked. mapFile and flags are not read.
            return unchecked((int)0x80004005);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The try is empty, but base.Dispose(true) still runs in the finally.
                try
                {
                }
                finally
                {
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
