using System.Collections.Generic;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// The list of the top-level entries of a map file, or of the children of an entry.
    /// </summary>
    internal class VMapEntryList : IMapEntryList
    {
        private List<IMapEntry> mEntries = new List<IMapEntry>();

        public override uint GetElementsCount()
        {
            return (uint)mEntries.Count;
        }

        public override IMapEntry GetElementAt(uint index)
        {
            // An index past the end gives null instead of throwing.
            return index < mEntries.Count ? mEntries[(int)index] : null;
        }

        public void AddEntry(IMapEntry entry)
        {
            mEntries.Add(entry);
        }

        /// <summary>
        /// Adopts the given list itself, so Entries afterwards returns that same instance.
        /// </summary>
        public void SetEntries(List<IMapEntry> entries)
        {
            mEntries = entries;
        }

        internal List<IMapEntry> Entries
        {
            get { return mEntries; }
        }
    }
}
