/*
 * Kinds of conversion method, as reported by IConversionMethod.ConversionType; Unknown is the zero
 * value.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum ConversionType
	{
		Unknown,
		Identity,
		Linear,
		Rational,
		NumericTable,
		VerbalTable,
		Formula
	}
}
