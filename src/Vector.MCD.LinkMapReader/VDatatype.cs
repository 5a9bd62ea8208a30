namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// The data type code of a map entry. With bit 7 set it is an integer: bit 6 tells signed, bits 0-5 hold the
    /// size in bits less one (0xC7 SBYTE, 0x87 UBYTE, 0xCF SWORD, 0xDF SLONG, 0xFF A_INT64). Else 1 is FLOAT32, 2 FLOAT64.
    /// </summary>
    public struct VDatatype
    {
        public VDatatype(int code)
        {
            Code = code;
        }

        public int Code { get; }
    }
}
