namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A pointer type
    /// 
    /// For DWARF the reference type is included in this pointer type.
    /// </summary>
    public interface IPointerEntryType : IEntryType
    {
        /// <summary>
        /// Returns the type of the pointer entry. The type describes the memory where the 
        /// pointer is pointing to.
        /// </summary>
        IEntryType Type { get; }
    }
}
