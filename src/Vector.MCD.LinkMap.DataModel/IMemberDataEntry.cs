namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// Base type for entries that are members of a composite type.
    /// </summary>
    public interface IMemberDataEntry : IDataEntry
    {
        /// <summary>
        /// The parent of this data entry is a user defined type (class, struct, union) that
        /// loks like when using C++ a class is derived from.
        /// </summary>
        IUdtBaseEntryType Parent { get; }

        /// <summary>
        /// Delivers an offset of a member
        /// </summary>
        ulong Offset { get; }
    }
}
