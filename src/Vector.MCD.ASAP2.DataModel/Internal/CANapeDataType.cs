/*
 * Describes a value's CANape data type as one EnumDataType plus a bit offset, and derives sizes,
 * masks and A2L data types from it. For integer classes, the low six bits of EnumDataType hold the
 * bit size minus one. The bits selected by kDclassInt carry the signed or unsigned class, while
 * float classes have fixed sizes. Instances are built from an enum value, from a type-name string,
 * or from an A2L DataType with a calibration bit mask. The size helpers then add a caller-given
 * bit offset to choose a container width.
 */
namespace Vector.MCD.ASAP2.DataModel.Internal
{
    using System;
    using Vector.MCD.ASAP2.DataModel.Interface;

    /// <summary>
    /// CANape data type
    /// </summary>
    public class CANapeDataType
    {
        /// <summary>
        /// Gets a value indicating whether this instance is integer type, otherwise its float or double.
        /// </summary>
        public bool IsIntType
        {
            // An integer class is recognised by any bit in common with kDclassUint; its size then
            // lives in the low six bits that BitSize and ByteSize read.
            get { return (EnumDataType & EnumDataType.kDclassUint) != 0; }
        }

        /// <summary>
        /// Gets the size in bits.
        /// </summary>
        public ushort BitSize
        {
            get
            {
                if (IsIntType)
                {
                    // The low six bits store size minus one, so 0x07 gives 8 bits and 0x3F gives
                    // the maximum of 64.
                    return (ushort)(((int)EnumDataType & 0x3F) + 1);
                }

                // Non-integer classes have fixed widths, and an unlisted class falls back to 32
                // bits, the same as Float32.
                switch (EnumDataType)
                {
                    case EnumDataType.kDclassUnknown:
                        return (ushort)1;
                    case EnumDataType.kDclassFloat16:
                        return 16;
                    case EnumDataType.kDclassFloat32: // make it point float
                        return 32;
                    case EnumDataType.kDclassDouble:
                        return 64;
                    default:
                        return 32;
                }
            }

            set
            {
                // Only integer classes or kDclassUnknown take a new size. For float classes the
                // assignment is silently ignored, so the DataType constructor's mask narrowing
                // leaves a float's fixed width intact.
                if ((EnumDataType & EnumDataType.kDclassUint) != 0 || EnumDataType == EnumDataType.kDclassUnknown)
                {
                    // Keeps the kDclassInt class bits, drops the old size and stores value minus
                    // one in the low bits; for example, an unsigned type set to 12 gets low bits
                    // 11 (0x0B).
                    this.EnumDataType = (EnumDataType)(((int)(EnumDataType & EnumDataType.kDclassInt)) | (value - 1));
                }
            }
        }

        /// <summary>
        /// Returns base type
        /// </summary>
        public EnumDataType BaseType
        {
            get
            {
                // A value with no kDclassInt bits, such as a float class, is its own base type.
                // Otherwise the size bits are stripped, so the result is the bare signed or
                // unsigned class that GetBaseDatatyp and GetRealByteSize compare against.
                if ((EnumDataType & EnumDataType.kDclassInt) == 0)
                {
                    return EnumDataType;
                }

                return EnumDataType & EnumDataType.kDclassInt;
            }
        }

        /// <summary>
        /// Gets the type of the enum data.
        /// </summary>
        public EnumDataType EnumDataType { get; private set; }

        /// <summary>
        /// Gets the bit offset.
        /// </summary>
        public ushort BitOffset { get; }

        /// <summary>
        /// returns bitmask
        /// </summary>
        public ulong BitMask
        {
            get
            {
                int size = BitSize;
                // Above 32 bits the mask is all ones; otherwise it has size low bits set, e.g. 12
                // bits give 0xFFF and 32 bits give 0xFFFFFFFF.
                if (size > 32)
                {
                    return ulong.MaxValue;
                }

                // make bitmask in case of size variant
                return (uint)((1UL << size) - 1);
            }
        }

        /// <summary>
        /// Returns the byte size.
        /// </summary>
        public ushort ByteSize
        {
            get
            {
                if (IsIntType)
                {
                    // Rounds the stored size-minus-one up to whole bytes: low bits 7 (8 bits) give
                    // (7+8)/8 = 1, and low bits 8 (9 bits) give 2.
                    return (ushort)((((int)EnumDataType & 0x3F) + 8) / 8);
                }

                switch (EnumDataType)
                {
                    case EnumDataType.kDclassUnknown:
                        return (ushort)1;
                    case EnumDataType.kDclassFloat16:
                        return (ushort)2;
                    case EnumDataType.kDclassFloat32: // make it point float
                        return (ushort)4;
                    case EnumDataType.kDclassDouble:
                        return (ushort)8;
                    default:
                        return (ushort)4;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CANapeDataType"/> class.
        /// </summary>
        /// <param name="type">Type of the data as <see cref="EnumDataType"/>.</param>
        /// <param name="offset">The Offset.</param>
        public CANapeDataType(EnumDataType type, ushort offset = 0)
        {
            EnumDataType = type;
            BitOffset = offset;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CANapeDataType"/> class.
        /// </summary>
        /// <param name="dataTypeString">Type of the data as string.</param>
        public CANapeDataType(string dataTypeString)
        {
            // Upper-casing makes the letter tests case-insensitive; a null string throws here,
            // before the try that catches the other parse failures.
            dataTypeString = dataTypeString.ToUpper();
            // Starts as the bare signed class, so a name without a U prefix is signed.
            EnumDataType = EnumDataType.kDclassInt;
            int position = 0;
            try
            {
                if (dataTypeString[position] == 'U')
                {
                    // use unsigned type
                    EnumDataType = EnumDataType.kDclassUint;
                    position++;
                }

                // Only the first letter after the optional U, plus at most one more character,
                // chooses the type; the rest of the name is read only for FLOAT and BI names.
                switch (dataTypeString[position])
                {
                    case 'D': // DT???
                        // A following W means a 32-bit name such as DWORD; any other D name is
                        // taken as double.
                        if (dataTypeString[position + 1] == 'W')
                        {
                            BitSize = 32;
                        }
                        else
                        {
                            EnumDataType = EnumDataType.kDclassDouble;
                        }

                        break;
                    case 'F': // FLOAT16_IEEE, FLOAT32_IEEE, FLOAT64_IEEE
                        // Float names are matched against the start of the whole string, so with a
                        // U prefix none of these match and the name falls to Float32.
                        if (dataTypeString.StartsWith("FLOAT16", StringComparison.Ordinal))
                        {
                            EnumDataType = EnumDataType.kDclassFloat16;
                        }
                        else if (dataTypeString.StartsWith("FLOAT64", StringComparison.Ordinal))
                        {
                            EnumDataType = EnumDataType.kDclassDouble;
                        }
                        else
                        {
                            EnumDataType = EnumDataType.kDclassFloat32;
                        }

                        break;
                    case 'L':
                        // Names starting with L, such as LONG, are 32 bits.
                        BitSize = 32;
                        break;
                    case 'I':
                    case 'W':
                        BitSize = 16;
                        break;
                    case 'B': // should be a bit but mapped to char
                        // BI names read a bit count from the fourth character on, e.g. BIT12 gives
                        // 12; if no number parses, the 8-bit size set first stays. Other B names,
                        // such as BYTE, are 8 bits.
                        if (dataTypeString[position + 1] == 'I')
                        {
                            BitSize = 8; // in case of BYTE convert to simple BYTE
                            try
                            {
                                BitSize = ushort.Parse(dataTypeString.Substring(position + 3));
                            }
                            catch (Exception)
                            {
                                ////ignored
                            }
                        }
                        else
                        {
                            BitSize = 8;
                        }

                        break;
                    case 'Q': // signed __int64 // QWORD
                        // Only QW names set 64 bits; any other Q name leaves the size untouched.
                        if (dataTypeString[position + 1] == 'W')
                        {
                            BitSize = 64;
                        }

                        break;
                    default:
                        // Unrecognised first letters get 32 bits.
                        BitSize = 32;
                        break;
                }
            }
            catch (Exception)
            {
                // An index past the end lands here and gives 32 bits, as for an empty string or a
                // lone D, B or Q.
                BitSize = 32;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CANapeDataType"/> class.
        /// Create from data type
        /// </summary>
        /// <param name="dataType">A2L datatype.</param>
        /// <param name="byteOrder">The byte order of the value in EPK.</param>
        /// <param name="bitMask">The bit mask assigned in calibration.</param>
        public CANapeDataType(DataType dataType, ulong bitMask, ByteOrder byteOrder)
        {
            // A DataType outside these cases leaves EnumDataType at the enum's default value.
            switch (dataType)
            {
                case DataType.UByte:
                    EnumDataType = EnumDataType.kDtypUByte;
                    break;
                case DataType.SByte:
                    EnumDataType = EnumDataType.kDtypByte;
                    break;
                case DataType.UWord:
                    EnumDataType = EnumDataType.kDtypUWord;
                    break;
                case DataType.SWord:
                    EnumDataType = EnumDataType.kDtypWord;
                    break;
                case DataType.ULong:
                    EnumDataType = EnumDataType.kDtypULong;
                    break;
                case DataType.SLong:
                    EnumDataType = EnumDataType.kDtypLong;
                    break;
                case DataType.UInt64:
                    EnumDataType = EnumDataType.kDtypUInt64;
                    break;
                case DataType.SInt64:
                    EnumDataType = EnumDataType.kDtypInt64;
                    break;
                case DataType.Float16:
                    EnumDataType = EnumDataType.kDclassFloat16;
                    break;
                case DataType.Float32:
                    EnumDataType = EnumDataType.kDclassFloat32;
                    break;
                case DataType.Double:
                    EnumDataType = EnumDataType.kDclassDouble;
                    break;
            }

            // The number of set mask bits narrows the integer width: mask 0x0F0 on a UByte counts
            // 4 bits, so BitSize drops from 8 to 4. A mask with more bits than the type leaves the
            // size unchanged.
            if (bitMask != 0)
            {
                // consider bit mask 
                ushort bitCount = 0;
                for (int bit = 0; bit < 64; bit++)
                {
                    if ((bitMask & (((ulong)1) << bit)) != 0)
                    {
                        bitCount++;
                    }
                }

                // adapt real length 
                if (bitCount < BitSize)
                {
                    BitSize = bitCount;
                }
            }

            ////
            ////    Byte index	   0x0 0x1 0x2 0x3 0x4 0x5 0x6 0x7
            ////    Intel           7   6   5   4   3   2   1   0
            ////    Motorola        0   1   2   3   4   5   6   7
            BitOffset = 0;
            // The lowest set mask bit becomes the offset, e.g. 0x0F0 gives 4. With Motorola order
            // only the position inside its byte is kept, so 0xF00 gives 8 for Intel but 0 for
            // Motorola.
            if (bitMask != 0)
            {
                for (int position = 0; position < 64; position++)
                {
                    if ((bitMask & (((ulong)1) << position)) != 0)
                    {
                        BitOffset = (ushort)position;
                        break;
                    }
                }

                if (byteOrder == Interface.ByteOrder.Motorola)
                {
                    BitOffset = (ushort)(BitOffset % 8);
                }
            }
        }

        /// <summary>
        /// Gets the type of the base datatyp.
        /// </summary>
        /// <param name="bitoffset">The bitoffset.</param>
        /// <returns></returns>
        public DataType GetBaseDatatyp(uint bitoffset)
        {
            // Picks the smallest container that holds size plus offset: 12 bits at offset 6 need
            // 18 bits and map to ULong, or SLong when signed.
            uint bytesizeWithOffset = BitSize + bitoffset;

            EnumDataType type = this.BaseType;
            // Only the exact bare classes returned by BaseType match here; anything else yields
            // DataType.Unknown.
            switch (type)
            {
                case EnumDataType.kDclassUint:
                    if (bytesizeWithOffset <= 8)
                    {
                        return DataType.UByte;
                    }

                    if (bytesizeWithOffset <= 16)
                    {
                        return DataType.UWord;
                    }

                    if (bytesizeWithOffset <= 32)
                    {
                        return DataType.ULong;
                    }

                    return DataType.UInt64;

                case EnumDataType.kDclassFloat16:
                    return DataType.Float16;
                case EnumDataType.kDclassFloat32:
                    return DataType.Float32;
                case EnumDataType.kDclassDouble:
                    return DataType.Double;

                case EnumDataType.kDclassInt:
                    if (bytesizeWithOffset <= 8)
                    {
                        return DataType.SByte;
                    }

                    if (bytesizeWithOffset <= 16)
                    {
                        return DataType.SWord;
                    }

                    if (bytesizeWithOffset <= 32)
                    {
                        return DataType.SLong;
                    }

                    return DataType.SInt64;
            }

            return DataType.Unknown;
        }

        /// <summary>
        /// Returns real size in bytes including bitoffset
        /// </summary>
        /// <param name="bitoffset">The bitoffset.</param>
        /// <returns></returns>
        public int GetRealByteSize(ushort bitoffset)
        {
            // Integer widths plus offset are rounded up to 1, 2, 4 or 8 bytes; float classes
            // ignore the offset and return ByteSize.
            ushort sizeWithOffset = (ushort)(BitSize + bitoffset);

            EnumDataType type = this.BaseType;
            if (type == EnumDataType.kDclassUint || type == EnumDataType.kDclassInt)
            {
                if (sizeWithOffset <= 8)
                {
                    return 1;
                }
                 
                if (sizeWithOffset <= 16)
                {
                    return 2;
                }
                 
                if (sizeWithOffset <= 32)
                {
                    return 4;
                }
                 
                return 8;
            }

            return ByteSize;
        }

        /// <summary>
        /// Gets the affected bytes per value.
        /// </summary>
        /// <param name="bitOffset">The bit offset.</param>
        /// <param name="byteOrder">The byte order.</param>
        /// <returns></returns>
        internal int GetAffectedBytes(ushort bitOffset, ByteOrder byteOrder)
        {
            // Counts the bytes the bits actually span, without rounding to a power of two: 12 bits
            // at offset 6 end at bit 17, so (17/8)+1 = 3, where GetRealByteSize gives 4.
            return ((BitSize + bitOffset - 1) / 8) + 1;
        }

        /// <summary>
        /// Returns real byte size form internal precision size calculated on DataType class
        /// </summary>
        /// <param name="bitoffset">The bitoffset.</param>
        /// <param name="byteOrder">The byte order.</param>
        /// <returns></returns>
        internal int GetRealByteSizeFromInternal(ushort bitoffset, ByteOrder byteOrder)
        {
            // Unlike GetRealByteSize, the same 1/2/4/8 buckets apply to every class, so a double
            // gives 8 and a Float16 at offset 4 needs 20 bits and gives 4.
            ushort sizeWithOffset = (ushort)(BitSize + bitoffset);

            if (sizeWithOffset <= 8)
            {
                return 1;
            }

            if (sizeWithOffset <= 16)
            {
                return 2;
            }

            if (sizeWithOffset <= 32)
            {
                return 4;
            }

            return 8;
        }
    }
}
