/*
 * Type description of an array-shaped value block. The dimensions are kept in a
 * MultiDimensionalArray, which provides the element count. That count decides whether the block
 * counts as scalar and multiplies the base object size. Index mode and address type are read from
 * the FncValues component of the record layout, with defaults when none is found. Copy, equality
 * and the version check each extend the base behaviour with the dimension data.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class ValueBlockTypedef : CharacteristicTypedef, IValueBlockTypedef
    {
        private readonly MultiDimensionalArray mMultiDimArray = new MultiDimensionalArray();

        internal ValueBlockTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
        }

        public override bool ExtendNameListByComponents(ref List<VariableComponentInformation> components,
            bool addBaseName)
        {
            // Handle base name
            VariableComponentInformation baseInfo = new VariableComponentInformation(components[0].Variable,
                components[0].Name, components[0].Typedef);
            if (Typedef.ExtendNameListByDimensions(ref components, Dimensions.ToList()))
            {
                if (addBaseName)
                {
                    // On success the base entry goes after the entries built from the dimensions;
                    // on failure nothing is appended and false is returned.
                    components.Add(baseInfo);
                }
                return true;
            }
            return false;
        }

        public IEnumerable<ushort> Dimensions
        {
            get { return mMultiDimArray.Dimensions; }
        }

        public IndexMode IndexMode
        {
            get
            {
                // Without a record layout, or without a FncValues component in it, Unknown is
                // returned.
                IRecordLayoutComponent item = RecordLayout?.FindComponent(RecordLayoutComponentType.FncValues);
                if (item != null)
                {
                    return item.IndexMode;
                }
                return IndexMode.Unknown;
            }
            set { }
        }

        public AddressType AddressType
        {
            get
            {
                IRecordLayoutComponent item = RecordLayout?.FindComponent(RecordLayoutComponentType.FncValues);
                if (item != null)
                {
                    return item.AddressType;
                }
                // Direct is the fallback when no layout or FncValues component is found.
                return AddressType.Direct;
            }
            set { }
        }

        public uint TotalNumberOfElements
        {
            get { return mMultiDimArray.TotalNumberOfElements; }
        }

        public override VariableType VariableType
        {
            get { return VariableType.ValueBlock; }
        }

        /// <summary>
        /// A block with exactly one element, for example a single dimension of size 1, counts as
        /// scalar.
        /// </summary>
        public override bool IsScalarValue => (TotalNumberOfElements == 1);

        public override INamedBaseItem CreateCopy(string newName)
        {
            ValueBlockTypedef retVal = new ValueBlockTypedef(newName, Comment, PartialDatabaseIndex, mModule);
            retVal.Copy(this);
            return retVal;
        }

        public uint GetDimensionSize(int dimension)
        {
            // Example: with two dimensions, indices 0 and 1 are valid, while 2 or -1 throw
            // IndexOutOfRangeException.
            if (dimension >= 0 && dimension < mMultiDimArray.mDimensions.Count)
            {
                return mMultiDimArray.mDimensions[dimension];
            }

            throw new System.IndexOutOfRangeException("dimension" + dimension + "does not exist.");
        }

        public void ResetDimensions()
        {
            mMultiDimArray.ResetDimensions();
        }

        public void AddDimension(ushort dimension)
        {
            mMultiDimArray.AddDimension(dimension);
        }

        public override bool IsEqual(INamedItem item, bool ignoreName=false)
        {
            if (!base.IsEqual(item, ignoreName))
            {
                return false;
            }

            ValueBlockTypedef valueBlockTypeDefinition = item as ValueBlockTypedef;
            if (valueBlockTypeDefinition == null)
            {
                return false;
            }

            if (!mMultiDimArray.IsEqual(valueBlockTypeDefinition.mMultiDimArray))
            {
                return false;
            }

            return true;
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort minVersion = base.GetMinimalASAP2Version();
            // The dimension data may raise the version found for the name and comment further.
            mMultiDimArray.AdaptMinimalASAP2Version(ref minVersion);
            return minVersion;
        }

        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);
            // Resetting first means that a source which is not a ValueBlockTypedef leaves no
            // dimensions behind.
            mMultiDimArray.ResetDimensions();

            ValueBlockTypedef valueBlockTypeDef = typeDefinition as ValueBlockTypedef;
            if (valueBlockTypeDef != null)
            {
                mMultiDimArray.Copy(valueBlockTypeDef.mMultiDimArray);
            }
        }

        internal override uint GetObjectSize(uint startAddress)
        {
            // Example: a base size of 4 and a TotalNumberOfElements of 12 give 48.
            return base.GetObjectSize(startAddress) * TotalNumberOfElements;
        }
    }
}
