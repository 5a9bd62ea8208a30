using System;
using System.Collections.Generic;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// Inserts map entries into a list in the order of a sort criterion.
    /// </summary>
    internal class VMapEntrySorter : IDisposable
    {
        private readonly MapEntrySortCriteria mCriteria;

        public VMapEntrySorter(MapEntrySortCriteria criteria)
        {
            mCriteria = criteria;
        }

        /// <summary>
        /// Inserts the entry behind the last one that does not sort after it, so that equal entries keep their order.
        /// </summary>
        public void InsertSorted(List<IMapEntry> list, IMapEntry entry, VMapFile mapFile)
        {
            int index = list.Count;
            // Steps back only over entries that sort strictly after the new one, so equal entries
            // keep their arrival order; the cost is quadratic in the worst case.
            while (index > 0 && Compare(list[index - 1], entry, mapFile) > 0)
            {
                index--;
            }
            list.Insert(index, entry);
        }

        private int Compare(IMapEntry a, IMapEntry b, VMapFile mapFile)
        {
            switch (mCriteria)
            {
                case MapEntrySortCriteria.MapfileSortName:
                    return string.CompareOrdinal(a.FullName, b.FullName);
                case MapEntrySortCriteria.MapfileSortAddress:
                    return a.Address.CompareTo(b.Address);
                case MapEntrySortCriteria.MapfileSortCreationOrder:
                    return SortIndex(a, mapFile).CompareTo(SortIndex(b, mapFile));
                // Other criteria, hierarchy among them, compare as equal, so the list keeps its
                // current order.
                default:
                    return 0;
            }
        }

        private static int SortIndex(IMapEntry entry, VMapFile mapFile)
        {
            VMapRefEntry refEntry = mapFile.GetRefEntryForMapEntry(entry);
            // Entries without a ref entry sort after all registered ones.
            return refEntry != null ? refEntry.sortIndex : int.MaxValue;
        }

        public void Dispose()
        {
        }
    }
}
