/*
 * Deposit modes read and set through IAxisProperties.Deposit; Default is the zero value.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum Deposit
	{
		Default,
		Absolute,
		Difference
	}
}
