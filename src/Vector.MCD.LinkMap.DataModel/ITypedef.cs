namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A type definition of another type (renaming)
    /// using C++ typedef.
    /// </summary>
    public interface ITypedef : IEntryType
    {
        /// <summary>
        /// Delivers the type of a respective entry.
        /// </summary>
        IEntryType RefType { get; }
    }
}
