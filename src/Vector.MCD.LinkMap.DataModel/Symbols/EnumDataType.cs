namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    /// <summary>
    /// This enum describes allowed types used within dSymb entries.
    /// In an aligned state of the dSymb it might be possible to shift out this definition
    /// into the LmrBasicTypes.cs.
    /// </summary>
    internal enum EnumDataType
    {
        /// <summary>
        /// kDtypUnknown also equals 0, and kDtypBit equals kDclassUint, so converting those values
        /// to a name may give either member.
        /// </summary>
        kDclassUnknown = 0,     // (not defined in dMSL)
        kDclassFloat32 = 1,     // Floating point 32 bits, IEEE 754	
        kDclassDouble = 2,      // Floating point 64 bits, IEEE 754	
        kDclassString = 3,      // Unicode or locale dep. encoded
        kDclassFloat16 = 4,     // (not defined in dMSL) Floating point 16 bits, IEEE 754-2008
        /// <summary>
        /// Bits 7 and 6 give the integer class: 0x80 is unsigned and 0xC0 is signed. Adding bit 5
        /// (0x20) marks 64 bit.
        /// </summary>
        kDclassInt = (0xc0),        // Integer 32 bit sign.
        kDclassUint = (0x80),       // Integer 32 bit unsign.	
        kDclassInt64 = (0xe0),      // Integer 64 bit sign.
        kDclassUint64 = (0xa0),     // Integer 64 bit unsign.

        // bits 7,6 != 0    any known CompCall data type
        // bits 7,6 == 0    any special type

        kDtypUnknown = 0x00,     // (not defined in dMSL)
        // one bit
        kDtypBit =      (kDclassUint | 0x00),       // TRUE or FALSE	
        // UInts
        kDtypUByte =    (kDclassUint | 0x07),       // Integer  8 bit unsign.
        /// <summary>
        /// The low bits hold the width minus one, so 0x0F = 15 means 16 bits and this value is 0x80
        /// | 0x0F = 0x8F.
        /// </summary>
        kDtypUWord =    (kDclassUint | 0x0f),       // Integer 16 bit unsign.
        kDtypULong =    (kDclassUint | 0x1f),       // Integer 32 bit unsign.
        // Signed ints
        kDtypByte =     (kDclassInt  | 0x07),       // Integer  8 bit sign.
        kDtypWord =     (kDclassInt  | 0x0f),       // Integer 16 bit sign.
        kDtypLong =     (kDclassInt  | 0x1f),       // Integer 32 bit sign.
        // 64-bit ints
        kDtypUInt64 =   (kDclassUint | 0x3f),       // Integer 64 bit unsign.
        kDtypInt64 =    (kDclassInt  | 0x3f),       // Integer 64 bit sign.
    }
}
