using Vector.MCD.LinkMap.DataModel;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// Gives the symbols and types of a linker map file.
    /// </summary>
    public interface ISymbolsProvider
    {
        string GetUniqueName(IEntryType entryType);
    }
}
