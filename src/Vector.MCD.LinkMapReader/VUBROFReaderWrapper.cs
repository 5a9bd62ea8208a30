using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;

/// <summary>
/// UBROF reader wrapper that reports type information and returns an array expansion limit of 16,
/// set where the field is declared; disposal runs Cleanup first.
/// </summary>
internal class VUBROFReaderWrapper : VFormatReader
{
	private int mMaxArrayIndex = 16;

	public VUBROFReaderWrapper()
	{
	}

	private void Cleanup()
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public override bool HasTypeInfo()
	{
		return true;
	}

	public override int GetMaxArrayExpansionCount()
	{
		return mMaxArrayIndex;
	}

	[HandleProcessCorruptedStateExceptions]
	protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			// base.Dispose(true) in finally runs even if Cleanup throws, and the return keeps
			// base.Dispose(false) from running too.
			try
			{
				Cleanup();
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
