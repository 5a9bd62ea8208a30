namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// The kind of an entry of a map file.
    /// </summary>
    public enum MapEntryType
    {
        /// <summary>
        /// None is 0, so it is the value of an uninitialized MapEntryType.
        /// </summary>
        MapEntryTypeNone,
        MapEntryTypeStruct,
        MapEntryTypeArray,
        MapEntryTypeUnion,
        MapEntryTypeEnum,
        MapEntryTypeSection,
        MapEntryTypeFile,
        MapEntryTypeFunction
    }
}
