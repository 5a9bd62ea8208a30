namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// The linker map file that an update reads.
    /// </summary>
    public interface IMapFileProvider
    {
        /// <summary>
        /// Finds a symbol of the map.
        /// </summary>
        /// <returns>the symbol, or null if the map does not hold it</returns>
        IMapSymbolProvider FindMapSymbol(string name);
    }
}
