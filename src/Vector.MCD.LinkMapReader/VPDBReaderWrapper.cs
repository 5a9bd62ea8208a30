/*
 * Adapts a VPdbInterpreter to the format reader interface. Read and IsValidFile create the
 * interpreter when none exists. Read hands it the map file and this reader, then drops it, so no
 * state carries over between reads. Array index strings are composed by the interpreter's static
 * formatter, using the index form that the constructor sets to -1. The class reports type
 * information, detailed progress, a file-format check and an array expansion limit of 16.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;

internal class VPDBReaderWrapper : VFormatReader
{
	private int mPdbArrayIndexForm;

	private int mMaxArrayIndex;

	/// <summary>
	/// Created on demand; Read sets it back to null when it finishes, while IsValidFile leaves its
	/// instance in place for the next Read to reuse.
	/// </summary>
	private VPdbInterpreter mPdbInterpreter;

	public VPDBReaderWrapper()
	{
		mPdbArrayIndexForm = -1;
		mMaxArrayIndex = 16;
		mPdbInterpreter = null;
	}

	private void Cleanup()
	{
	}

	public override int Read(VMapFile mapFile)
	{
		int result = default(int);
		VPdbInterpreter vPdbInterpreter;
		if (mPdbInterpreter == null)
		{
			vPdbInterpreter = (mPdbInterpreter = new VPdbInterpreter());
			if (vPdbInterpreter == null)
			{
				return -2147467259;
			}
		}
		result = 0;
		int result2;
		// The interpreter receives this reader along with the map file. A true result yields 0,
		// and false yields -2147467259 (0x80004005).
		if (mPdbInterpreter.ReadPdbFile(mapFile, this))
		{
			result2 = result;
		}
		else
		{
			result2 = -2147467259;
		}
		result = result2;
		// The interpreter is released after every read, so a later Read or IsValidFile builds a
		// new one.
		mPdbInterpreter = null;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public override bool HasTypeInfo()
	{
		return true;
	}

	public override unsafe void ComposeArrayIndex(sbyte* indexString, int indexStringLength, int cntOfDimensions, uint* reserved, uint* indexArray)
	{
		// Delegates to the static formatter with the stored index form; the reserved pointer is
		// not passed on.
		VPdbInterpreter.GetArrayFormat(mPdbArrayIndexForm, indexString, indexStringLength, cntOfDimensions, indexArray);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public override bool HasDetailedProgress()
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public override bool CanCheckFileFormat()
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public override unsafe bool IsValidFile(sbyte* iniFile)
	{
		object obj;
		if (mPdbInterpreter == null)
		{
			obj = (mPdbInterpreter = new VPdbInterpreter());
			if (obj == null)
			{
				return false;
			}
		}
		// The interpreter stays assigned after this check, so a following Read uses the same
		// instance and then clears it.
		return mPdbInterpreter.IsValidPdbFile(iniFile);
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
