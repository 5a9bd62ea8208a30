namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// This interface allows to access properties of an array member (an artificial entry)
    /// This entry does not exist inside the object but allows to access an array member entry
    /// type.
    /// 
    /// !! Not yet supported.
    /// </summary>
    public interface IArrayElement
    {
        /// <summary>
        /// The parent of an array element is an ArrayEntryType
        /// !! The parent type starts to be used for addresses, thats why the term "parent" is used.
        /// </summary>
        IArrayEntryType ParentArray { get; }

        /// <summary>
        /// Delivters the indices that are possible for index an array
        /// </summary>
        uint[] ArrayIndices { get; }

        /// <summary>
        /// The entry type of an array element
        /// </summary>
        IEntryType EntryType { get; }

        /// <summary>
        /// The index name of an array
        /// </summary>
        string IndexName { get; }

        /// <summary>
        /// The offset of an array entry relative to the basis address of an array.
        /// If there is no possibilty to calculate the offset, this parameter is 0.
        /// </summary>
        ulong Offset { get; }
    }
}
