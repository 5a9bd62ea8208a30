namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// The forms in which the formats write the indices of array elements (see ArrayIndexingService).
    /// </summary>
    public enum ArrayIndexForm
    {
        /// <summary>
        /// Members are numbered by position from 0, so inserting or reordering members changes the
        /// values of all that follow.
        /// </summary>
        ElfFormat0,
        ElfFormat1,
        ElfFormat2,
        ElfFormat3,
        ElfFormat4,
        ElfFormat5,
        ElfFormat6,
        ElfFormat7,
        ElfFormat8,
        PdbFormatMinus,
        PdbFormat0,
        PdbFormat1,
        PdbFormat2,
        PdbFormat3,
        PdbFormat4,
        UbrofFormat0,
        UbrofFormat1,
        UbrofFormat2,
        UbrofFormat3,
        UbrofFormat4,
        UbrofFormat5,
        OmfFormat0,
        OmfFormat1,
        OmfFormat2,
        OmfFormat3,
        OmfFormat4,
        OmfFormat5,
        IEEEFormat0,
        CoffFormat0
    }
}
