namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A old style bit field entry type
    /// </summary>
    public interface IOldBitfieldEntryType : IEntryType
    {
        /// <summary>
        /// Delivers the bit offset
        /// </summary>
        int BitOffset { get; }

        /// <summary>
        /// Gets the based entry type of the bit field
        /// </summary>
        IBaseEntryType BaseEntryType { get; }
    }
}
