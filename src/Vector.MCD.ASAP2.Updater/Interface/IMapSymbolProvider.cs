/*
 * Exposes, for each map symbol, what the updater reads besides its address and type: array
 * dimensions, offset within a parent, a bit mask that depends on byte order, and indexed
 * enumeration value pairs.
 */
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// A symbol of the linker map: its address, size, data type and enumeration.
    /// </summary>
    public interface IMapSymbolProvider
    {
        bool AddressValid { get; }

        uint BaseAddress { get; }

        uint AddressOffset { get; }

        bool DataTypeValid { get; }

        DataType DataType { get; }

        string EnumTableName { get; }

        object EnumTableObject { get; }

        bool HasConversionTable { get; }

        uint NumberOfEnumValuePairs { get; }

        string Name { get; }

        ushort[] Dimensions { get; }

        uint OffsetInParent { get; }

        ulong GetBitMask(ByteOrder byteOrder);

        /// <summary>
        /// Returns one pair through its out parameters: the internal numeric value and its string
        /// text.
        /// </summary>
        void GetEnumValuePair(uint i, out double internalValue, out string stringValue);

        uint GetSize();

        uint GetChildSize();
    }
}
