using Vector.MCD.LinkMap.DataModel;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// A symbol of the map, or a member or element of one, with its address.
    /// </summary>
    public interface IEntry
    {
        ulong Address { get; }

        IEntryType Type { get; }

        /// <summary>
        /// The data entry of the symbol or member; the one of the array for an array element.
        /// </summary>
        IDataEntry DataEntry { get; }

        /// <summary>
        /// As Entry builds it: "." before members and nothing before array indices, e.g.
        /// "a.b[3].c".
        /// </summary>
        string GetFullName();
    }
}
