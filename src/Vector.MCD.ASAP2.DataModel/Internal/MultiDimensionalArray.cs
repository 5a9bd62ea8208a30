// -----------------------------------------------------------------------------
//  HEADER
//  KEYWORDS:        ASAP
//  DESCRIPTION:     Internal C# source file for implementation of Internal
//                     ASAP2 objects.
//
// -----------------------------------------------------------------------------
using Vector.MCD.ASAP2.DataModel.Interface;
using System.Collections.Generic;
using System.Linq;


namespace Vector.MCD.ASAP2.DataModel.Internal
{
	/// <summary>
	/// Ordered list of dimension sizes together with an index mode and an address type, used by
	/// MeasurementTypedef to hold an array's shape.
	/// </summary>
	internal class MultiDimensionalArray
	{
		/// <summary>
		/// The field is internal as well as exposed through Dimensions; both give the same list.
		/// </summary>
		internal readonly List<ushort> mDimensions;

		/// <summary>
		/// constructor
		/// </summary>
		internal MultiDimensionalArray()
		{
			mDimensions = new List<ushort>();
			IndexMode = IndexMode.Unknown;
		}

		internal IEnumerable<ushort> Dimensions
		{
			get { return mDimensions; }
		}

		internal IndexMode IndexMode { get; set; }
		internal AddressType AddressType { get; set; }
		/// <summary>
		/// Product of all dimensions: [3, 4, 2] gives 24, an empty list gives 1 and any zero
		/// dimension gives 0.
		/// </summary>
		internal uint TotalNumberOfElements
		{
			get
			{
				uint total = 1;
				foreach (ushort dim in mDimensions)
				{
					total *= dim;
				}
				return total;
			}
		}

		internal void ResetDimensions()
		{
			mDimensions.Clear();
		}

		internal void AddDimension(ushort dimension)
		{
			mDimensions.Add(dimension);
		}

		/// <summary>
		/// Compares only the dimensions, by position; IndexMode and AddressType are not compared
		/// here.
		/// </summary>
		internal bool IsEqual(MultiDimensionalArray other)
		{
			if (mDimensions.Count != other.mDimensions.Count)
				return false;
			if (mDimensions.Where((t, i) => t != other.mDimensions[i]).Any())
				return false;
			return true;
		}

		/// <summary>
		/// Copies only the dimensions; IndexMode and AddressType keep their current values.
		/// </summary>
		internal void Copy(MultiDimensionalArray other)
		{
			mDimensions.Clear();
			foreach (ushort dim in other.mDimensions)
			{
				mDimensions.Add(dim);
			}
		}

		internal void AdaptMinimalASAP2Version(ref ushort version)
		{
			if (version < 170) // A2ML V1.7 is added
			{
				// More than three dimensions need version 170.
				if (mDimensions.Count > 3)
				{
					version = 170;
				}
			}
		}
	}
}
