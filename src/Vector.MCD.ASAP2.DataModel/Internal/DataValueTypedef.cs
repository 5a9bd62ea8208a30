/*
 * Holds the value attributes shared by typedef kinds: data type, bit mask, limits, byte order, and
 * an optional physical unit, display format and conversion method reference. Unit and format each
 * carry a Has flag that their setters set, and the Resulting properties fall back from the local
 * value to the resolved conversion method and then to a fixed default. Byte order falls back to
 * the module's and then to Intel. The conversion is kept as a name that SolveReferences resolves
 * against the module into an item, and copying, equality, replacement and reference queries all
 * work on that name and item pair.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    abstract class DataValueTypedef : Typedef, IDataValueTypedef
    {
        protected DataType mDataType;
        private bool mDataTypeValid;

        private string mFormat;

        private string mPhysUnit;

        /// <summary>
        /// Name and resolved item of the conversion method; it starts empty, the name is set
        /// through ConversionName and the item through Conversion or SolveReferences.
        /// </summary>
        private readonly NamedReference mRefConversion;

        internal DataValueTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
          : base(name, comment, partialDatabaseIndex, module)
        {
            mRefConversion = new NamedReference(string.Empty, ReferenceType.ConversionMethod);

            mDataType = DataType.Unknown;
            mDataTypeValid = false;
            BitMask = 0;
            LowerLimit = 0.0;
            UpperLimit = 0.0;
            mPhysUnit = string.Empty;
            mFormat = string.Empty;
            LocalByteOrder = ByteOrder.Default;

            // Both flags start false even though the fields are empty strings, so a unit or format
            // explicitly set to an empty string can be told apart from one that was never given.
            HasFormat = false;
            HasPhysUnit = false;
        }

        public virtual DataType DataType
        {
            get { return mDataType; }

            set
            {
                mDataType = value;
                mDataTypeValid = true;
            }
        }

        public string ConversionName
        {
            get { return mRefConversion.Name; }
            set { mRefConversion.Name = value; }
        }

        public bool HasConversion
        {
            get { return !mRefConversion.Empty; }
        }

        public bool HasPhysUnit { get; set; }

        public bool HasFormat { get; set; }

        public IConversionMethod Conversion
        {
            get { return mRefConversion.Item as IConversionMethod; }
            set
            {
                // A null assignment also clears the name, so no leftover name remains for a later
                // lookup.
                mRefConversion.Item = value;
                if (value == null)
                    mRefConversion.Name = string.Empty;
            }
        }

        public string PhysUnit
        {
            get { return mPhysUnit; }

            set
            {
                mPhysUnit = value;
                // Any assignment, including an empty string, marks the unit as present and so
                // overrides the conversion's unit in ResultingPhysUnit.
                HasPhysUnit = true;
            }
        }

        /// <summary>
        /// The local unit wins whenever HasPhysUnit is set, even if it is empty; otherwise the
        /// resolved conversion's unit is used, and an unresolved or absent conversion gives an
        /// empty string.
        /// </summary>
        public string ResultingPhysUnit
        {
            get
            {
                if (HasPhysUnit)
                {
                    return mPhysUnit;
                }

                if (mRefConversion.Item is IConversionMethod conversion)
                {
                    return conversion.Unit;
                }

                return string.Empty;
            }
        }

        public string Format
        {
            get { return mFormat; }

            set
            {
                mFormat = value;
                HasFormat = true;
            }
        }

        /// <summary>
        /// Same fallback order as ResultingPhysUnit, except that with no local format and no
        /// resolved conversion a fixed default format string is returned.
        /// </summary>
        public string ResultingFormat
        {
            get
            {
                if (HasFormat)
                {
                    return mFormat;
                }

                if (mRefConversion.Item is IConversionMethod conversion)
                {
                    return conversion.Format;
                }

                return "%6.3";
            }
        }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public virtual ByteOrder LocalByteOrder
        {
            get;
            set;
        }

        /// <summary>
        /// Default is resolved in two steps: local Default takes the module's order, and if that is
        /// also Default the result is Intel; any other local value is returned unchanged.
        /// </summary>
        public ByteOrder ResultingByteOrder
        {
            get
            {
                ByteOrder resultingByteOrder = LocalByteOrder;

                if(resultingByteOrder == ByteOrder.Default)
                {
                    resultingByteOrder = mModule.ByteOrder;
                }

                if(resultingByteOrder == ByteOrder.Default)
                {
                    resultingByteOrder = ByteOrder.Intel;
                }

                return resultingByteOrder;
            }
        }

        /// <summary>
        /// Zero by default; VDataType.GetMinValue and GetMaxValue treat a zero mask as the full
        /// mask of the data type.
        /// </summary>
        public ulong BitMask { get; set; }

        /// <summary>
        /// Raw fields are compared, not the Resulting values, and the conversion by name only; unit
        /// and format strings are compared even when their Has flag is false, so two typedefs that
        /// differ only in an unused unit string are unequal.
        /// </summary>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;

            if (!(item is DataValueTypedef dataObject))
                return false;

            if (!Comparison.AreEqual(mRefConversion.Name, dataObject.mRefConversion.Name))
                return false;

            if (mDataType != dataObject.mDataType)
                return false;

            if (BitMask != dataObject.BitMask)
                return false;

            if (LocalByteOrder != dataObject.LocalByteOrder)
                return false;

            if (!LowerLimit.Equals(dataObject.LowerLimit))
                return false;

            if (!UpperLimit.Equals(dataObject.UpperLimit))
                return false;

            if (HasPhysUnit != dataObject.HasPhysUnit)
                return false;

            if (!Comparison.AreEqual(mPhysUnit, dataObject.mPhysUnit))
                return false;

            if (HasFormat != dataObject.HasFormat)
                return false;

            if (!Comparison.AreEqual(mFormat, dataObject.mFormat))
                return false;

            return true;
        }

        /// <summary>
        /// Each check runs only while the version is below the level it could raise it to, so a
        /// higher requirement found earlier makes the lower checks do nothing. E.g. base 150 with
        /// SInt64 gives 160, and Float16 gives 171.
        /// </summary>
        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();

            if (version < 171)
            {
                if (DataType == DataType.Float16)
                {
                    version = 171;
                }
            }

            if (version < 170)
            {
                var byteOrder = LocalByteOrder;

                if ((byteOrder == ByteOrder.MsbFirstMswLast) || (byteOrder == ByteOrder.MsbLastMswFirst))
                {
                    version = 170;
                }
            }

            if (version < 160)
            {
                var dataType = DataType;

                if ((dataType == DataType.SInt64) || (dataType == DataType.UInt64))
                {
                    version = 160;
                }
            }

            if (version < 160)
            {
                if (ConversionName?.Length > 255)
                    version = 160;
            }

            // Any physical unit, even an empty one, requires at least 160; a unit longer than 255
            // characters sets 171.
            if (HasPhysUnit)
            {
                if (version < 160)
                    version = 160;

                if (PhysUnit?.Length > 255)
                    version = 171;
            }

            if (version < 171)
            {
                if (HasFormat)
                {
                    if (Format?.Length > 255)
                        version = 171;
                }
            }

            return version;
        }

        public override bool SolveReferences()
        {
            // The typedef itself is the item for messages, with the typedef label as the object
            // type.
            return SolveReferences(this, Resources.kStrTypedef);
        }

        public virtual void DetermineDataTypeFromLayout(INamedBaseItem itemForMessages, string objectTypeString)
        {
            /* default does nothing. */
        }

        /// <summary>
        /// Fields and Has flags are copied directly rather than through the PhysUnit and Format
        /// setters, which would force the flags to true; the conversion item is shared with the
        /// source, so no new lookup is needed.
        /// </summary>
        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);

            if (typeDefinition is DataValueTypedef dataValueTypedef)
            {
                mRefConversion.Name = dataValueTypedef.ConversionName;
                mRefConversion.Item = dataValueTypedef.mRefConversion.Item;

                mDataType = dataValueTypedef.mDataType;
                mDataTypeValid = dataValueTypedef.mDataTypeValid;
                BitMask = dataValueTypedef.BitMask;
                LowerLimit = dataValueTypedef.LowerLimit;
                UpperLimit = dataValueTypedef.UpperLimit;
                mPhysUnit = dataValueTypedef.mPhysUnit;
                mFormat = dataValueTypedef.mFormat;
                HasFormat = dataValueTypedef.HasFormat;
                HasPhysUnit = dataValueTypedef.HasPhysUnit;
                LocalByteOrder = dataValueTypedef.LocalByteOrder;
            }
        }

        /// <summary>
        /// The size depends only on the data type and startAddress is not used, e.g. ULong gives 4
        /// and Unknown gives 1 according to VDataType's table.
        /// </summary>
        internal override uint GetObjectSize(uint startAddress)
        {
            return VDataType.ByteCount(mDataType);
        }

        /// <summary>
        /// Acts only when this typedef points at oldConversion. Replacing with another method
        /// leaves the name unchanged; replacing with null keeps the saved name when
        /// keepReferenceName is set and clears it otherwise.
        /// </summary>
        internal override void ReplaceConversionMethod(ConversionMethod oldConversion, ConversionMethod newConversion, bool keepReferenceName)
        {
            if (mRefConversion.Item == oldConversion)
            {
                string referenceName = mRefConversion.Name;
                mRefConversion.Item = newConversion;
                if (newConversion == null)
                    mRefConversion.Name = keepReferenceName ? referenceName : string.Empty;
            }
        }

        /// <summary>
        /// A lookup happens only when a name is present but no item is resolved. If the name does
        /// not resolve to a ConversionMethod, UnresolvedReference is reported and false returned;
        /// otherwise the item is stored and the owner is recorded as modified. An already resolved
        /// or empty reference returns true.
        /// </summary>
        internal virtual bool SolveReferences(INamedBaseItem itemForMessages, string objectTypeString)
        {
            bool success = true;

            if (mRefConversion.Item == null && HasConversion)
            {
                if (!(mModule.FindConversionMethod(mRefConversion.Name) is ConversionMethod conversion))
                {
                    string errorText = string.Format(Resources.kStrUndefinedConversionMethod, objectTypeString, itemForMessages.Name, mRefConversion.Name);
                    NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, itemForMessages, errorText);

                    success = false;
                }
                else
                {
                    mRefConversion.Item = conversion;
                    NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                }
            }

            return success;
        }

        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();

            mRefConversion.ResetItem(true);
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            if (mRefConversion.Item != null)
            {
                items.Add(mRefConversion.Item);
            }
        }

        internal override bool UsesConversionMethod(IConversionMethod conversion)
        {
            // Reference identity: only the very same conversion object counts as used.
            return (mRefConversion.Item == conversion);
        }

        internal override void GetReferencingItemsForConversionMethods(Dictionary<IConversionMethod, List<Tuple<INamedItem, INamedBaseItem>>> referencingItems, INamedBaseItem affectedItem)
        {
            // Entries are added only to lists already in the dictionary, so the caller must
            // pre-seed a key for each conversion it asks about; other conversions are ignored.
            if (mRefConversion.Item is IConversionMethod conversion && referencingItems.TryGetValue(conversion, out var references))
            {
                references.Add(new Tuple<INamedItem, INamedBaseItem>(this, affectedItem));
            }
        }
    }
}
