/*
 * Lists the kinds of component an axis record layout entry can describe.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum AxisRecordLayoutComponentType
	{
		AxisPoints,
		NoAxisPoints,
		SourceAddr,
		RipAddr,
		ShiftOperator,
		DistanceOperator,
		OffsetOperator
	}
}
