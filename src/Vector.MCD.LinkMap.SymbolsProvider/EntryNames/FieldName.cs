namespace Vector.MCD.LinkMap.SymbolsProvider.EntryNames
{
    /// <summary>
    /// The name of a symbol or of a structure member.
    /// </summary>
    public class FieldName : IName
    {
        /// <summary>
        /// The text between separators as written, without dots or brackets.
        /// </summary>
        public FieldName(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
