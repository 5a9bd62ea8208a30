using System;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
    /// <summary>
    /// Address type
    /// </summary>
    public enum AddressType : int
    {
        //! Defines byte sized pointer for addresses.
        BytePointer,
        //! Defines word sized pointer for addresses.
        WordPointer, 
        //! Defines long sized pointer for addresses.
        LongPointer,
        //! Defines 64 bit sized pointer.
        Int64Pointer,
        //! Defines direct addressing without pointers (only valid for records of record type "record").
        Direct
    }

    /// <summary>
    /// AML node type
    /// </summary>
    public enum AmlNodeType : int
    {
        /// <summary>
        /// Unknown is 0, so an AmlNodeType field that was never set reads as Unknown. The other
        /// members take consecutive values in declaration order (Char = 1 up to UInt64 = 15), so
        /// inserting or reordering members changes their integer values.
        /// </summary>
        Unknown = 0,
        Char,
        Int,
        Long,
        UChar,
        UInt,
        ULong,
        Float,
        Double,
        Struct,
        TaggedStruct,
        TaggedUnion,
        Enum,
        Empty,
        Int64,
        UInt64
    }
}
