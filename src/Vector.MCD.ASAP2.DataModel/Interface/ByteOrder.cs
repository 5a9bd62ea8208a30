/*
 * Byte orders a value can take; Default is the zero value, so an unset field reads as Default.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum ByteOrder
	{
		Default,
		Intel,
		Motorola,
		MsbFirstMswLast,
		MsbLastMswFirst
	}
}
