using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Vector.MCD.LinkMapReader;

/// <summary>
/// Matlab variant of the VC8 map reader, without type information; Read delegates to the
/// two-argument base Read with 63.
/// </summary>
internal class VMSVC8MatlabReader : VMicrosoftVC8MatlabBase
{
	private void Cleanup()
	{
	}

	public override int Read(VMapFile mapFile)
	{
		// VMSVC8MatlabCPPReader passes 0 here; otherwise the two classes behave the same.
		return Read(mapFile, 63);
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
