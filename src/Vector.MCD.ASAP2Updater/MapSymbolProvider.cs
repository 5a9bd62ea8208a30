using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Internal;
using Vector.MCD.ASAP2.Updater.Interface;
using ITypedef = Vector.MCD.LinkMap.DataModel.ITypedef;

namespace Vector.MCD.ASAP2Updater
{
    /// <summary>
    /// For a symbol with an entry in the linker map file, this object seves the memory
    /// size, the address of the symbol and access to values in the symbols type
    /// </summary>
    internal class MapSymbolProvider : IMapSymbolProvider
    {
        private readonly IDataEntry mDataEntry;

        /// <summary>
        /// Pointer to the data type of the symbol
        /// </summary>
        private readonly IEntryType mEntryType;

        /// <summary>
        /// Pointer to the enum table for this symbol (may be NULL if symbol has no enum table)
        /// </summary>
        private readonly IEnumTable mEnumTable;
        private readonly MapFileProvider mMapFileProvider;

        /// <summary>
        /// True if the symbol has a link map entry
        /// </summary>
        public bool AddressValid
        {
            get
            {
                // An address of 0 counts as no link map entry, even if a symbol really lies at 0.
                return BaseAddress != 0;
            }
        }

        /// <summary>
        /// Address in the map file
        /// </summary>
        public uint BaseAddress { get; }

        /// <summary>
        /// Address offset from map file
        /// </summary>
        public uint AddressOffset
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// True if there is a datatype
        /// </summary>
        public bool DataTypeValid { get; }

        /// <summary>
        /// Symbols data type in the link map file
        /// </summary>
        public DataType DataType { get; }

        /// <summary>
        /// Returns the name of the enum table or NULL if the symbol has no enum table
        /// </summary>
        public string EnumTableName
        {
            get
            {
                return mEnumTable?.Name;
            }
        }

        /// <summary>
        /// Returns the enum table object 
        /// </summary>
        public object EnumTableObject
        {
            get
            {
                return mEnumTable;
            }
        }

        /// <summary>
        /// True if the symbol has an enum table
        /// </summary>
        public bool HasConversionTable
        {
            get
            {
                return mEnumTable != null;
            }
        }

        /// <summary>
        /// Number of pairs in the enum table for this symbol
        /// </summary>
        public uint NumberOfEnumValuePairs
        {
            get
            {
                if (mEnumTable == null)
                {
                    return 0;
                }
                return (uint)mEnumTable.EnumCount;
            }
        }

        /// <summary>
        /// Name of the symbol
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// In case the symbol is an array, this provides the dimensions of this symbol
        /// </summary>
        public ushort[] Dimensions
        {
            get
            {
                if (mEntryType is IArrayEntryType arrayEntryType)
                {
                    var dimensions = new ushort[arrayEntryType.ArrDimensionSizes.Length];
                    for (int i = 0; i < arrayEntryType.ArrDimensionSizes.Length; i++)
                    {
                        // Each dimension is narrowed to ushort; sizes above 65535 wrap, e.g. 65536
                        // becomes 0.
                        dimensions[i] = (ushort)arrayEntryType.ArrDimensionSizes[i];
                    }
                    return dimensions;
                }
                return null;
            }
        }

        /// <summary>
        /// Gives the structure offset of this element if it is in a strcuture.
        /// </summary>
        public uint OffsetInParent { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        internal MapSymbolProvider(MapFileProvider mapFileProvider, string name, ulong address, IDataEntry dataEntry, IEntryType entryType)
        {
            mDataEntry = dataEntry;
            mEntryType = entryType;
            mMapFileProvider = mapFileProvider;

            Name = name;
            // Narrowed to 32 bits; upper address bits are dropped, e.g. 0x100000010 becomes 0x10.
            BaseAddress = (uint)address;

            DataType = GetDataTypeFromMapEntryType(mEntryType, mDataEntry);
            // GetDataTypeFromMapEntryType returns 0 when no case matched, which marks the type as
            // invalid.
            DataTypeValid = DataType != 0;

            if (dataEntry is IMemberDataEntry member)
            {
                OffsetInParent = (uint)member.Offset;
            }
            else
            {
                OffsetInParent = 0;
            }

            // Arrays, pointers and typedefs are peeled off first, so an array of an enum still
            // gets the enum table.
            IEntryType type = GetRefType(mEntryType);
            mEnumTable = type as IEnumTable;
        }

        /// <summary>
        /// get the bit mask for a given byte order
        /// </summary>
        /// <param name="byteOrder"></param>
        /// <returns></returns>
        public ulong GetBitMask(ByteOrder byteOrder)
        {
            // A bitfield member of a base type uses the member's bit size and offset; a plain base
            // type uses the full type size with offset 0.
            if (mEntryType is IBaseEntryType baseType)
            {
                var type = new CANapeDataType((EnumDataType)baseType.GetCanapeInternalDataType(), 0);
                if (mDataEntry is IBitfieldDataEntry bitDataEntry)
                {
                    type.BitSize = (ushort)bitDataEntry.BitSize;
                    return GetBitMask(byteOrder, type.EnumDataType, (uint)bitDataEntry.BitSize, (ushort)bitDataEntry.BitOffset);
                }
                return GetBitMask(byteOrder, type.EnumDataType, type.BitSize, 0);
            }
            if (mEntryType is IOldBitfieldEntryType bitfield)
            {
                var offset = (ushort)bitfield.BitOffset;
                var size = (uint)bitfield.Size;
                var type = new CANapeDataType(mEntryType.Name);
                return GetBitMask(byteOrder, type.EnumDataType, size, offset);
            }
            // Types that are neither base types nor old-style bitfields have no bit mask.
            return 0;
        }

        public void GetEnumValuePair(uint i, out double internalValue, out string stringValue)
        {
            // Without an enum table every index yields 0 and null.
            if (mEnumTable != null)
            {
                internalValue = mEnumTable.GetEnumValue((int)i);
                stringValue = mEnumTable.GetEnumText((int)i);
            }
            else
            {
                internalValue = 0;
                stringValue = null;
            }
        }

        /// <summary>
        /// Execute codeset code and return size in bytes
        /// </summary>
        /// <returns></returns>
        public uint GetSize()
        {
            if (mEntryType == null)
            {
                return 0;
            }
            return (uint)mEntryType.Size;
        }

        /// <summary>
        /// Execute codeset code and return size in bytes of the child type
        /// </summary>
        /// <returns></returns>
        public uint GetChildSize()
        {
            if (mEntryType is IUdtBaseEntryType udtType)
            {
                // For a struct or union only the size of the first member counts; one without
                // members gives 0.
                if (udtType.DataMembers.Count > 0)
                {
                    return (uint)udtType.DataMembers[0].Type.Size;
                }
            }
            else if (mEntryType is IArrayEntryType arrayType)
            {
                return (uint)arrayType.Type.Size;
            }
            return 0;
        }

        public static ulong GetBitMask(ByteOrder byteOrder, EnumDataType baseDataType, uint bitCount, ushort bitOffset)
        {
            var type = new CANapeDataType(baseDataType, 0);
            type.BitSize = (ushort)bitCount;
            if (type.IsIntType)
            {
                // The mask of BitSize bits is moved to its bit offset within the value.
                ulong result = type.BitMask << bitOffset;
                if (byteOrder == ByteOrder.Intel)
                {
                    // For Intel byte order the mask is then moved up by the whole bytes between
                    // the type's real byte size and the bytes the field touches.
                    int realBytes = type.GetRealByteSize(bitOffset);
                    int affectedBytes = GetAffectedBytes(type, bitOffset);
                    result <<= 8 * (realBytes - affectedBytes);
                }
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Returns the /RDATA data type for this symbol
        /// </summary>
        /// <param name="entryType">type object from symbol or one of its descendants</param>
        /// <param name="dataEntry">data entry object from the symbol</param>
        internal static DataType GetDataTypeFromMapEntryType(IEntryType entryType, IDataEntry dataEntry)
        {
            IEntryType type = entryType;
            // Descends through arrays and typedefs but stops at a pointer, so a pointer yields an
            // unsigned integer of the pointer's size, not the pointee type.
            while (!(type is IPointerEntryType) && GetRefTypeInternal(type, out IEntryType tempType))
            {
                type = tempType;
            }

            if (type is IEnumTable enumTable)
            {
                IUnderlyingType baseType = enumTable.UnderlyingType;
                if (baseType is IBaseEntryType)
                {
                    var baseDataType = (IBaseEntryType)baseType;
                    var dataType = new CANapeDataType((EnumDataType)baseDataType.GetCanapeInternalDataType(), 0);
                    return dataType.GetBaseDatatyp(0);
                }
                // When the enum's underlying type is unknown, the type follows its size and turns
                // signed if any value is negative, e.g. size 2 with -1 gives SWord.
                if (baseType is IUnknownEntryType unknownType)
                {
                    return GetDataTypeForSize(unknownType.Size, HasSignedValues(enumTable));
                }
            }

            if (type is IPointerEntryType)
            {
                ulong size = type.Size;
                // Pointer sizes other than 1, 2, 4 and 8 fall through to the later checks.
                switch (size)
                {
                    case 1: return DataType.UByte;
                    case 2: return DataType.UWord;
                    case 4: return DataType.ULong;
                    case 8: return DataType.UInt64;
                }
            }

            if (type is IBaseEntryType baseEntryType)
            {
                var dataType = new CANapeDataType((EnumDataType)baseEntryType.GetCanapeInternalDataType(), 0);
                uint offset = 0;
                if (dataEntry is IBitfieldDataEntry bitDataEntry)
                {
                    offset = bitDataEntry.BitOffset;
                    dataType.BitSize = (ushort)bitDataEntry.BitSize;
                }
                return dataType.GetBaseDatatyp(offset);
            }

            if (type is IOldBitfieldEntryType bitfield)
            {
                var dataType = new CANapeDataType((EnumDataType)bitfield.BaseEntryType.GetCanapeInternalDataType(), 0);
                dataType.BitSize = (ushort)bitfield.Size;
                return dataType.GetBaseDatatyp((uint)bitfield.BitOffset);
            }

            return 0;
        }

        internal static IEntryType GetRefType(IEntryType type)
        {
            // Unlike GetDataTypeFromMapEntryType, this also follows pointers to their target type.
            IEntryType refType = type;
            while (GetRefTypeInternal(refType, out IEntryType tempType))
            {
                refType = tempType;
            }
            return refType;
        }

        private static int GetAffectedBytes(CANapeDataType type, ushort bitOffset)
        {
            // Bytes spanned from the start of the first byte, e.g. 3 bits at offset 6 span bits 6
            // to 8, giving (8 / 8) + 1 = 2 bytes.
            return ((type.BitSize + bitOffset - 1) / 8) + 1;
        }

        private static DataType GetDataTypeForSize(ulong size, bool signed)
        {
            switch (size)
            {
                case 1: return signed ? DataType.SByte : DataType.UByte;
                case 2: return signed ? DataType.SWord : DataType.UWord;
                case 4: return signed ? DataType.SLong : DataType.ULong;
                case 8: return signed ? DataType.SInt64 : DataType.UInt64;
            }
            // Sizes other than 1, 2, 4 and 8 fall back to UByte.
            return DataType.UByte;
        }

        private static bool GetRefTypeInternal(IEntryType type, out IEntryType refType)
        {
            // Starts as the input, so on false the caller gets the type unchanged; each call
            // removes one level only.
            refType = type;
            if (type is IArrayEntryType array)
            {
                refType = array.Type;
                return true;
            }
            if (refType is IPointerEntryType pointer)
            {
                refType = pointer.Type;
                return true;
            }
            if (refType is ITypedef typedef)
            {
                refType = typedef.RefType;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether the enum table contains a negative value
        /// </summary>
        /// <param name="enumTable">Enum table</param>
        private static bool HasSignedValues(IEnumTable enumTable)
        {
            for (int i = 0; i < enumTable.EnumCount; i++)
            {
                if (enumTable.GetEnumValue(i) < 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
