/*
 * DWARF reader wrapper built with a 32-bit ELF flag and the container kind that carries the DWARF
 * data. It reports type information and detailed progress, and it returns the array expansion
 * limit of 16 that the constructor sets.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;

internal class VELFReaderWrapper : VFormatReader
{
	/// <summary>
	/// Object-file kind that holds the DWARF debug data: ELF, COFF or PE.
	/// </summary>
	public enum DWARFContainer
	{
		Container_ELF,
		Container_COFF,
		Container_PE
	}

	private bool mIs32BitElf;

	private int mMaxArrayIndex;

	private DWARFContainer mContainer;

	public VELFReaderWrapper([MarshalAs(UnmanagedType.U1)] bool is32BitElf, DWARFContainer container)
	{
		mIs32BitElf = is32BitElf;
		mMaxArrayIndex = 16;
		mContainer = container;
	}

	private void Cleanup()
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public override bool HasTypeInfo()
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public override bool HasDetailedProgress()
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
			// base.Dispose(true) in finally runs even if Cleanup throws, and base.Dispose(false)
			// is left for the non-disposing path.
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
