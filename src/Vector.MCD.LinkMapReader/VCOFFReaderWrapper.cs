/*
 * Adapts a format reader that always reports type information and cannot check file formats, with
 * array settings fixed at construction.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;

internal class VCOFFReaderWrapper : VFormatReader
{
	private bool mAutoDetect;

	private int mSimpleArrayView;

	private int mCompatible_Mode;

	private int mConsiderMultiDimArray;

	private int mMaxArrayIndex;

	public VCOFFReaderWrapper([MarshalAs(UnmanagedType.U1)] bool autoDetect)
	{
		mAutoDetect = autoDetect;
		mSimpleArrayView = 0;
		mCompatible_Mode = 0;
		mConsiderMultiDimArray = 1;
		// GetMaxArrayExpansionCount returns this limit of 16 unchanged.
		mMaxArrayIndex = 16;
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

	[return: MarshalAs(UnmanagedType.U1)]
	public override bool CanCheckFileFormat()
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
				Cleanup();
				// Because of this return, base.Dispose(false) below runs only when disposing is
				// false.
				return;
			}
			finally
			{
				// This runs even if Cleanup throws, so the base reader is always disposed.
				base.Dispose(true);
			}
		}
		base.Dispose(false);
	}
}
