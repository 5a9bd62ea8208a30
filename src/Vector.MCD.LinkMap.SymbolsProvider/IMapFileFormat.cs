namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// A linker map format: its number, name and description.
    /// </summary>
    public interface IMapFileFormat
    {
        /// <summary>
        /// Identifies the format. Read looks formats up by this number.
        /// </summary>
        MapFormatNumber Id { get; }

        string Name { get; }

        string Description { get; }
    }
}
