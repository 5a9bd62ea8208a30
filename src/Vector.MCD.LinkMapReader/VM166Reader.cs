/*
 * Declares the M166 reader, one of the readers that report type information. Its private nextLine
 * reads map-file lines through the C runtime fgets declared in NativeMethods. When a line begins
 * with a form feed, nextLine skips ahead. Disposal chains to VFormatReader.
 */
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;
using System.Runtime.ExceptionServices;

namespace Vector.MCD.LinkMapReader
{
    class VM166Reader : VFormatReader
    {
        public VM166Reader()
            : base()
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool HasTypeInfo()
        {
            return true;
        }

        /// <summary>
        /// buffer must hold at least 512 bytes; fgets stores at most 511 characters plus a NUL. If
        /// the line read starts with '\f', three more lines are read, so the buffer ends with the
        /// third of them. That line is not checked for '\f' again. Any fgets returning null, at end
        /// of file or on error, makes the result false, and the buffer contents are then
        /// unspecified.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool nextLine(sbyte* buffer, _iobuf* fp)
        {
            if(NativeMethods.fgets(buffer, 512, fp) == null)
            {
                return false;
            }
            if (*buffer == '\f')
            {
                if(NativeMethods.fgets(buffer, 512, fp) == null)
                {
                    return false;
                }
                if(NativeMethods.fgets(buffer, 512, fp) == null)
                {
                    return false;
                }
                if(NativeMethods.fgets(buffer, 512, fp) == null)
                {
                    return false;
                }
            }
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
                    // Placed in finally so the base disposal runs however the try block ends.
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// P/Invoke declarations for the Microsoft C runtime. cdecl matches that runtime's calling
    /// convention.
    /// </summary>
    static class NativeMethods
    {
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe sbyte* fgets(sbyte* buffer, int maxCount, _iobuf* stream);
    }
}
