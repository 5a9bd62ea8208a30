// -----------------------------------------------------------------------------
//  HEADER
//  KEYWORDS:        ASAP
//  DESCRIPTION:     Internal C# source file for implementation of Internal
//                     ASAP2 objects.
//
// -----------------------------------------------------------------------------
using Vector.MCD.ASAP2.DataModel.Interface;


namespace Vector.MCD.ASAP2.DataModel.Internal
{
	/// <summary>
	/// Implements the INumericValPair interface.
	/// </summary>
	internal class NumericValPair : ValuePair, INumericValPair
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="intVal">intVal</param>
		/// <param name="physVal">physVal</param>
		internal NumericValPair(double intVal, double physVal)
		{
			IntVal = intVal;
			PhysVal = physVal;
		}

		/// <summary>
		/// Returns the raw value
		/// </summary>
		public double IntVal { get; set; }

		/// <summary>
		/// Returns the physical value
		/// </summary>
		public double PhysVal { get; set; }

		/// <summary>
		/// Pairs are sorted by their raw value, not by the physical value.
		/// </summary>
		internal override double GetSortValue()
		{
			return IntVal;
		}

		internal override bool IsEqual(ValuePair valuePair)
		{
			var numValPair = valuePair as NumericValPair;
			if (numValPair == null)
				return false;
			// double.Equals compares exactly with no tolerance, and it treats NaN as equal to NaN.
			if (!IntVal.Equals(numValPair.IntVal))
				return false;
			if (!PhysVal.Equals(numValPair.PhysVal))
				return false;
			return true;
		}
	}
}
