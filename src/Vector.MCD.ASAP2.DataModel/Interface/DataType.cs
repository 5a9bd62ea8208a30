/*
 * Element types of stored numeric values, from bytes to 64-bit integers and floats; Unknown is
 * zero.
 */
using System;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum DataType
	{
		Unknown,
		UByte,
		SByte,
		UWord,
		SWord,
		ULong,
		SLong,
		UInt64,
		SInt64,
		Float32,
		Double,
		Float16
	}
}
