using Vector.MCD.LinkMap.DataModel;

namespace Vector.MCD.LinkMap.SymbolsProvider.Entries
{
    /// <summary>
    /// A symbol of the map, or a member or element of one, with its address.
    /// Its full name is its parent's full name followed by "." and its name, or directly by the indices of an array element.
    /// </summary>
    public class Entry : IEntry
    {
        private readonly string mName;
        private readonly IEntry mParent;
        private readonly string mSeparator;

        public Entry(string name, IEntryType type, ulong address, IEntry parent, IDataEntry dataEntry)
            : this(name, type, address, parent, dataEntry, ".")
        {
        }

        /// <summary>
        /// The separator goes between the parent's full name and this name. The public constructor
        /// always uses ".".
        /// </summary>
        internal Entry(string name, IEntryType type, ulong address, IEntry parent, IDataEntry dataEntry, string separator)
        {
            mName = name;
            Type = type;
            Address = address;
            mParent = parent;
            DataEntry = dataEntry;
            mSeparator = separator;
        }

        public ulong Address { get; }

        public IEntryType Type { get; }

        public IDataEntry DataEntry { get; }

        public string GetFullName()
        {
            // Built on each call by walking up the parents. A member gives "a.b.c". An array
            // element with separator "" gives "a.b[3][4]".
            return mParent == null ? mName : mParent.GetFullName() + mSeparator + mName;
        }
    }
}
