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
	/// Type definition for measurements that holds resolution, accuracy, the discrete flag, the
	/// error mask and bit-operation settings. Array shape, index mode and address type are
	/// forwarded to a MultiDimensionalArray.
	/// </summary>
	internal class MeasurementTypedef : DataValueTypedef, IMeasurementTypedef
	{
		internal MeasurementTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module) : base(name, comment, partialDatabaseIndex, module)
		{
			Resolution = 0;
			Accuracy = 0.0;
			Discrete = false;
			ErrorMask = 0;
			// This setter writes through to mMultiDimArray, which its field initializer has
			// already created before this constructor body runs.
			IndexMode = IndexMode.Unknown;
			mBitOperationLeftShift = 0;
			mBitOperationRightShift = 0;
			mBitOperationSignExtend = false;
			BitOperation = false;
			// Direct is the default; any other address type raises the minimal version to 170.
			AddressType = AddressType.Direct;
		}

		/// <summary>
		/// The first component is saved before the list is extended, so components must hold at
		/// least one entry. Only when the dimensions produced new entries and addBaseName is true
		/// is that saved entry appended at the end; otherwise the method returns false.
		/// </summary>
		public override bool ExtendNameListByComponents(ref List<VariableComponentInformation> components, bool addBaseName)
		{
			VariableComponentInformation baseName = new VariableComponentInformation(components[0].Variable, components[0].Name, components[0].Typedef);
			if (Typedef.ExtendNameListByDimensions(ref components, Dimensions.ToList())) //creates new entries for multidimensional array members in the given variable component
			{
				if (addBaseName)
				{
					components.Add(baseName);
				}
				return true;
			}
			return false;
		}

		public ushort Resolution { get; set; }
		public double Accuracy { get; set; }
		public bool Discrete { get; set; }
		public ulong ErrorMask { get; set; }
		public IndexMode IndexMode
		{
			get { return mMultiDimArray.IndexMode; }
			set { mMultiDimArray.IndexMode = value; }
		}

		/// <summary>
		/// BitOperation can be set on its own, and every shift or sign-extend setter also forces it
		/// true, even when it assigns 0 or false.
		/// </summary>
		public bool BitOperation { get; set; }
		private uint mBitOperationLeftShift;
		private uint mBitOperationRightShift;
		private bool mBitOperationSignExtend;

		public uint BitOperationLeftShift
		{
			get { return mBitOperationLeftShift; }
			set
			{
				mBitOperationLeftShift = value;
				BitOperation = true;
			}
		}

		public uint BitOperationRightShift
		{
			get { return mBitOperationRightShift; }
			set
			{
				mBitOperationRightShift = value;
				BitOperation = true;
			}
		}

		public bool BitOperationSignExtend
		{
			get { return mBitOperationSignExtend; }
			set
			{
				mBitOperationSignExtend = value;
				BitOperation = true;
			}
		}

		public IEnumerable<ushort> Dimensions
		{
			get { return mMultiDimArray.Dimensions; }
		}

		public AddressType AddressType
		{
			get { return mMultiDimArray.AddressType; }
			set { mMultiDimArray.AddressType = value; }
		}

		/// <summary>
		/// The product of the dimensions is 1 when there are no dimensions, since the empty product
		/// is 1, or when all dimensions are 1; a zero dimension gives 0, so the value is not
		/// scalar.
		/// </summary>
		public override bool IsScalarValue
		{
			get
			{
				return (TotalNumberOfElements == 1);
			}
		}

		public override VariableType VariableType { get { return VariableType.Measurement; } }

		public override MCType MCType { get { return MCType.Measurement; } }

		public override INamedBaseItem CreateCopy(string newName)
		{
			MeasurementTypedef result = new MeasurementTypedef(newName, Comment, PartialDatabaseIndex, mModule);
			result.Copy(this);
			return result;
		}

		public uint TotalNumberOfElements
		{
			get { return mMultiDimArray.TotalNumberOfElements; }
		}

		public void ResetDimensions()
		{
			mMultiDimArray.ResetDimensions();
		}

		public void AddDimension(ushort dimension)
		{
			mMultiDimArray.AddDimension(dimension);
		}

		/// <summary>
		/// The BitOperation flag is compared separately from the shift values, so two typedefs with
		/// the same shifts still differ if only one of them had a setter called. The dimensions are
		/// compared last through the array.
		/// </summary>
		public override bool IsEqual(INamedItem item, bool ignoreName = false)
		{
			if (!base.IsEqual(item, ignoreName))
				return false;

			var measurementTypedef = item as MeasurementTypedef;
			if (measurementTypedef == null)
				return false;

			// double.Equals treats NaN as equal to NaN, unlike the == operator.
			if (!Accuracy.Equals(measurementTypedef.Accuracy))
				return false;
			if (Resolution != measurementTypedef.Resolution)
				return false;
			if (Discrete != measurementTypedef.Discrete)
				return false;
			if (ErrorMask != measurementTypedef.ErrorMask)
				return false;
			if (IndexMode != measurementTypedef.IndexMode)
				return false;
			if (mBitOperationLeftShift != measurementTypedef.mBitOperationLeftShift)
				return false;
			if (mBitOperationRightShift != measurementTypedef.mBitOperationRightShift)
				return false;
			if (mBitOperationSignExtend != measurementTypedef.mBitOperationSignExtend)
				return false;
			if (BitOperation != measurementTypedef.BitOperation)
				return false;
			if (AddressType != measurementTypedef.AddressType)
				return false;

			if (!mMultiDimArray.IsEqual(measurementTypedef.mMultiDimArray))
				return false;
			return true;
		}

		/// <summary>
		/// The version rises to 170 for a non-direct address type or for more than three
		/// dimensions, and to 160 when IndexMode is set or the type is Discrete. For example, a
		/// base result of 150 with Discrete and two dimensions gives 160.
		/// </summary>
		public override ushort GetMinimalASAP2Version()
		{
			ushort minVersion = base.GetMinimalASAP2Version();
			if (minVersion < 170) // A2ML V1.7 is added
			{
				if (AddressType != AddressType.Direct)
				{
					minVersion = 170;
				}
			}
			mMultiDimArray.AdaptMinimalASAP2Version(ref minVersion);
			if (minVersion < 160)
				if (IndexMode != IndexMode.Unknown)
				{
					minVersion = 160;
				}
			if (minVersion < 160)
				if (Discrete)
				{
					minVersion = 160;
				}
			return minVersion;
		}

		/// <summary>
		/// Copies the attributes of the type definition
		/// </summary>
		/// <param name="typeDefinition"></param>
		public override void Copy(ITypedef typeDefinition)
		{
			base.Copy(typeDefinition);
			// The dimensions are cleared before the type check, so a source that is not a
			// MeasurementTypedef leaves this typedef with no dimensions and keeps its other
			// fields.
			mMultiDimArray.ResetDimensions();
			MeasurementTypedef source = typeDefinition as MeasurementTypedef;
			if (source != null)
			{
				Resolution = source.Resolution;
				Accuracy = source.Accuracy;
				Discrete = source.Discrete;
				ErrorMask = source.ErrorMask;
				IndexMode = source.IndexMode;
				AddressType = source.AddressType;
				mBitOperationLeftShift = source.mBitOperationLeftShift;
				mBitOperationRightShift = source.mBitOperationRightShift;
				mBitOperationSignExtend = source.mBitOperationSignExtend;
				// The private shift fields are assigned directly, which bypasses the setters, and
				// the flag is then taken from the source instead of being forced true.
				BitOperation = source.BitOperation;
				mMultiDimArray.Copy(source.mMultiDimArray);
			}
		}

		/// <summary>
		/// Size is the byte count of the data type times the element count; startAddress is not
		/// used. For example, a 4-byte type with dimensions 3 and 2 gives 24.
		/// </summary>
		internal override uint GetObjectSize(uint startAddress)
		{
			return VDataType.ByteCount(mDataType) * TotalNumberOfElements;
		}

		#region member
		private readonly MultiDimensionalArray mMultiDimArray = new MultiDimensionalArray();

		#endregion
	}
}
