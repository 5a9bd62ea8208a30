using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;

namespace Vector.MCD.LinkMap.SymbolsProvider.Entries
{
    /// <summary>
    /// Creates the entries of structure members and array elements.
    /// </summary>
    public static class EntryFactory
    {
        /// <summary>
        /// A member entry keeps its own data entry and is joined to its parent with ".".
        /// </summary>
        public static IEntry CreateChildEntry(IEntry parent, string name, IEntryType type, ulong address, IDataEntry dataEntry)
        {
            return new Entry(name, type, address, parent, dataEntry);
        }

        /// <summary>
        /// Creates the entry of an array element; its data entry is the array's.
        /// </summary>
        public static IEntry CreateChildEntry(IEntry parent, ArrayElement element, ulong address)
        {
            return CreateChildEntry(parent, element.IndexName, element, address);
        }

        /// <summary>
        /// The name comes separately so the caller chooses the form of the indices. The empty
        /// separator puts them straight after the parent's name, and the data entry is the
        /// parent's.
        /// </summary>
        internal static IEntry CreateChildEntry(IEntry parent, string elementName, ArrayElement element, ulong address)
        {
            return new Entry(elementName, element.EntryType, address, parent, parent.DataEntry, "");
        }
    }
}
