using System.ComponentModel;

namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// This enum describes allowed values for the type of a basis type;
    /// additional user interfaces are available to return a string value.
    /// In numeric setting the value 0 states not a valid entry. 
    /// unknown.
    /// </summary>
    public enum BasicTypes
    {
        /// <summary>
        /// This type specified is unknown
        /// </summary>
        [Description("Invalid")]
        BtNoType    = 0,

        /// <summary>
        /// This type specified "void" or "anytype" or "verboten" embedded language type
        /// </summary>
        [Description("void")]
        BtVoid      = 1,

        /// <summary>
        /// This type specified a "char" or "asciiz" embedded language type
        /// </summary>
        [Description("char")]
        BtChar      = 2,

        /// <summary>
        /// This type specifies a "widechar" embedded language type
        /// </summary>
        [Description("wchar")]
        BtWChar     = 3,

        /// <summary>
        /// This type specifies an "int32" embedded language type
        /// </summary>
        [Description("int32")]
        BtInt32     = 4,

        /// <summary>
        /// This type specifies an "uint32" embedded language type
        /// </summary>
        [Description("uint32")]
        BtUInt32    = 5,

        /// <summary>
        /// This type specifies a "float32" embedded language type
        /// </summary>
        [Description("float32")]
        BtFloat32   = 6,

        /// <summary>
        /// This type specifies a "bool" embedded language type
        /// </summary>
        [Description("bool")]
        BtBool      = 7,

        /// <summary>
        /// This type specifies a "long" (32 bit) DLL embedded language type
        /// </summary>
        [Description("long")]
        BtLong      = 8,

        /// <summary>
        /// This type specifies an "u_long" (32 bit) DLL embedded language type
        /// </summary>
        [Description("ulong")]
        BtULong     = 9,

        /// <summary>
        /// This type specifies an "double" DLL embedded language type
        /// </summary>
        [Description("double")]
        BtDouble    = 10,

        /// <summary>
        /// This type specifies a "byte" (8 bit) DLL embedded language type,
        /// represented as a signed integer.
        /// </summary>
        [Description("byte")]
        BtByte      = 11,

        /// <summary>
        /// This type specifies an "unsigned byte" DLL embedded language type,
        /// represented as an unsigned integer.
        /// </summary>
        [Description("ubyte")]
        BtUByte     = 12,

        /// <summary>
        /// This type specifies a "short" (16 bit) DLL embedded language type
        /// </summary>
        [Description("short")]
        BtShort     = 13,

        /// <summary>
        /// This type specifies an "unsigned short" (16 bit) DLL embedded language type
        /// </summary>
        [Description("ushort")]
        BtUShort    = 14,

        /// <summary>
        /// This type specifies a signed 64 bit integer
        /// </summary>
        [Description("int64")]
        BtInt64     = 15,

        /// <summary>
        /// This type specifies an unsigned 64 bit integer
        /// </summary>
        [Description("uint64")]
        BtUInt64    = 16,

        /// <summary>
        /// This type specifies an unsigned "char" embedded language type
        /// </summary>
        [Description("uchar")]
        BtUChar     = 17,

        /// <summary>
        /// This type specifies a 16-bit floating point embedded language type
        /// </summary>
        [Description("float16")]
        BtFloat16 = 18
    } // enum BasicTypes
}
