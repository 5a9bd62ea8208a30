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
