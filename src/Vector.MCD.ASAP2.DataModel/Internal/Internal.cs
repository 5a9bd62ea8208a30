/*
 * Holds data class and data type codes in one enum, so both name groups share one value space.
 */
namespace Vector.MCD.ASAP2.DataModel.Internal
{
    public enum EnumDataType
    {
        kDclassUnknown = 0,
        kDclassFloat32 = 1,
        kDclassDouble = 2,
        kDclassString = 3,
        kDclassFloat16 = 4,
        kDclassInt = 192,
        kDclassUint = 128,
        kDclassInt64 = 224,
        kDclassUint64 = 160,
        /// <summary>
        /// Shared values, such as 128 for kDtypBit and kDclassUint, make such names compare equal
        /// and forbid both as switch case labels.
        /// </summary>
        kDtypUnknown = 0,
        kDtypBit = 128,
        kDtypUByte = 135,
        kDtypUWord = 143,
        kDtypULong = 159,
        kDtypByte = 199,
        kDtypWord = 207,
        kDtypLong = 223,
        kDtypUInt64 = 191,
        kDtypInt64 = 255
    }
}
