namespace Vector.MCD.LinkMap.SymbolsProvider.EntryNames
{
    /// <summary>
    /// A part of a full entry name: a field name, or the indices of an array element.
    /// </summary>
    public interface IName
    {
        /// <summary>
        /// The text of the part as it appears in the full name, brackets included.
        /// </summary>
        string Name { get; }
    }
}
