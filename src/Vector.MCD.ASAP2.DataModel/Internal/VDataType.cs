/*
 * Static tables map each DataType to its byte size, its full bit mask and its name, and range
 * functions derive limits from them. GetMinValue and GetMaxValue first normalize a bit mask: a
 * nonzero mask is cut to the type's width and shifted down by its lowest set bit, while zero
 * stands for the type's full mask. Integer ranges then follow from the normalized mask, and float
 * ranges are fixed. The lookups use the dictionary indexer, so a DataType not listed throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    public class VDataType
    {
        /// <summary>
        /// Unknown is listed as 1 byte, so ByteCount and BitCount return 1 and 8 for it rather than
        /// throwing.
        /// </summary>
        private static readonly Dictionary<DataType, byte> sDataTypeByteSizeMap = new Dictionary<DataType, byte>()
        {
            { DataType.Unknown,  1 },
            { DataType.UByte,    1 },
            { DataType.SByte,    1 },
            { DataType.UWord,    2 },
            { DataType.SWord,    2 },
            { DataType.Float16,  2 },
            { DataType.ULong,    4 },
            { DataType.SLong,    4 },
            { DataType.Float32,  4 },
            { DataType.UInt64,   8 },
            { DataType.SInt64,   8 },
            { DataType.Double,   8 },
        };

        private static readonly Dictionary<DataType, ulong> sDataTypeBitMaskMap = new Dictionary<DataType, ulong>()
        {
            { DataType.Unknown,  0 },
            { DataType.UByte,  255 },
            { DataType.SByte,  255 },
            { DataType.UWord,  65535 },
            { DataType.SWord,  65535 },
            { DataType.Float16,65535 },
            { DataType.ULong,  4294967295 },
            { DataType.SLong,  4294967295 },
            { DataType.Float32,4294967295 },
            { DataType.UInt64, 18446744073709551615 },
            { DataType.SInt64, 18446744073709551615 },
            { DataType.Double, 18446744073709551615 },
        };

        private static readonly Dictionary<DataType, string> sDataTypeNameMap = new Dictionary<DataType, string>()
        {
            { DataType.Unknown,  "???"        },
            { DataType.UByte,  "UBYTE"        },
            { DataType.SByte,  "SBYTE"        },
            { DataType.UWord,  "UWORD"        },
            { DataType.SWord,  "SWORD"        },
            { DataType.Float16,"FLOAT16_IEEE" },
            { DataType.ULong,  "ULONG"        },
            { DataType.SLong,  "SLONG"        },
            { DataType.Float32,"FLOAT32_IEEE" },
            { DataType.UInt64, "A_UINT64"     },
            { DataType.SInt64, "A_INT64"      },
            { DataType.Double, "FLOAT64_IEEE" },
        };

        /// <summary>
        /// Returns the index of the lowest set bit, e.g. 0x0F00 gives 8 and 0x1 gives 0; a zero
        /// mask also gives 0.
        /// </summary>
        internal static int GetDefaultRightShift(ulong bitMask)
        {
            if (bitMask != 0)
            {
                for (ushort shift = 0; shift < 64; ++shift)
                {
                    if (((long)bitMask & (1L << shift)) != 0)
                        return (shift);
                }
            }

            return 0;
        }

        public static byte BitCount(DataType dataType)
        {
            // The largest size is 8 bytes, so the result of at most 64 fits in a byte.
            return (byte)(ByteCount(dataType) * 8);
        }

        public static byte ByteCount(DataType dataType)
        {
            return sDataTypeByteSizeMap[dataType];
        }

        public static ulong Bitmask(DataType dataType)
        {
            return sDataTypeBitMaskMap[dataType];
        }

        public static double GetMinValue(DataType dataType, ulong bitmask)
        {
            // E.g. SWord with mask 0x0F00: 0x0F00 & 0xFFFF = 0x0F00, shifted right by 8 gives
            // 0x0F, so the minimum is -(1 + 7) = -8; with mask 0 the full 0xFFFF gives -(1 +
            // 32767) = -32768.
            bitmask = bitmask != 0 ? (bitmask & Bitmask(dataType)) >> GetDefaultRightShift(bitmask) : Bitmask(dataType);

            switch (dataType)
            {
                // Float limits are fixed and ignore the mask.
                case DataType.Float16: return -65504;
                case DataType.Float32: return -3.4028234663852886E+38;
                case DataType.Double: return double.MinValue;
                case DataType.UByte: return 0;
                case DataType.SByte: return -(double)(1ul + (bitmask >> 1));
                case DataType.UWord: return 0;
                case DataType.SWord: return -(double)(1ul + (bitmask >> 1));
                case DataType.ULong: return 0;
                case DataType.SLong: return -(double)(1ul + (bitmask >> 1));
                case DataType.UInt64: return 0;
                case DataType.SInt64: return -(double)(1ul + (bitmask >> 1));
            }

            // Unknown is not in the switch and falls through to 0.
            return 0;
        }

        public static double GetMaxValue(DataType dataType, ulong bitmask)
        {
            // Same normalization as GetMinValue; unsigned types return the mask itself and signed
            // types half of it, e.g. SByte with mask 0 gives 255 >> 1 = 127, and UWord with 0x0F00
            // gives 15.
            bitmask = bitmask != 0 ? (bitmask & Bitmask(dataType)) >> GetDefaultRightShift(bitmask) : Bitmask(dataType);

            switch (dataType)
            {
                case DataType.Float16: return 65504;
                case DataType.Float32: return 3.4028234663852886E+38;
                case DataType.Double: return double.MaxValue;
                case DataType.UByte: return bitmask;
                case DataType.SByte: return bitmask >> 1;
                case DataType.UWord: return bitmask;
                case DataType.SWord: return bitmask >> 1;
                case DataType.ULong: return bitmask;
                case DataType.SLong: return bitmask >> 1;
                case DataType.UInt64: return bitmask;
                case DataType.SInt64: return bitmask >> 1;
            }

            // Unknown falls through to 0 here as well, so both its minimum and maximum are 0.
            return 0;
        }

        public static string Name(DataType dataType)
        {
            return sDataTypeNameMap[dataType];
        }
    }
}
