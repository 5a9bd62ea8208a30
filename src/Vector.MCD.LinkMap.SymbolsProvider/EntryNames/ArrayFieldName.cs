namespace Vector.MCD.LinkMap.SymbolsProvider.EntryNames
{
    /// <summary>
    /// The indices of an array element, such as [3][4]. Its name is the text in brackets; an index that
    /// is not a number (such as the [#2] of an array of arrays) has no value in ArrayIndices.
    /// </summary>
    public class ArrayFieldName : IName
    {
        public ArrayFieldName(string name, uint[] arrayIndices)
        {
            Name = name;
            ArrayIndices = arrayIndices;
        }

        public string Name { get; }

        /// <summary>
        /// Holds only the numeric indices, so it can be shorter than the number of bracket pairs in
        /// Name.
        /// </summary>
        public uint[] ArrayIndices { get; }
    }
}
