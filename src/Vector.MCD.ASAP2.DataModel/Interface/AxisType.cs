/*
 * Classifies how an axis is defined; Unknown is the zero, default value.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum AxisType
	{
		Unknown,
		StandardAxis,
		FixAxis,
		CommonAxis,
		RescaleAxis,
		CurveAxis
	}
}
