using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;

/// <summary>
/// Format reader that reports no type information and lets VFormatReader handle everything else,
/// including disposal.
/// </summary>
internal class VIARHC12Reader : VFormatReader
{
	public VIARHC12Reader()
	{
	}

	private void Cleanup()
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
			// The finally still executes after the return, so base.Dispose(true) runs once and
			// base.Dispose(false) is skipped.
			try
			{
				return;
			}
			finally
			{
				base.Dispose(true);
			}
		}
		base.Dispose(false);
	}
}
