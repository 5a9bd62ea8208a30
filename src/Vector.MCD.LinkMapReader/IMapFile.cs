using System;
using Vector.MCD.LinkMap.Contract.Interfaces;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// A map file read by the linker map reader: its entries, and their transformation into the link-map data model.
    /// </summary>
    public abstract class IMapFile : IProgressNotifier, IDisposable
    {
        /// <summary>
        /// Null until assigned, like the reader's callbacks; they are set separately on each map
        /// file.
        /// </summary>
        public SignalErrorDelegate SignalErrorCallback { get; set; }

        public SetProgressValueDelegate SetProgressValueCallback { get; set; }

        public SetProgressIntervalDelegate SetProgressIntervalCallback { get; set; }

        public SetProgressTextDelegate SetProgressTextCallback { get; set; }

        public abstract MapFileFormat Format { get; set; }

        public abstract string Path { get; set; }

        public abstract string NamePrefix { get; set; }

        public abstract string NamePostfix { get; set; }

        /// <summary>
        /// Settable, so the whole entry list can be swapped out after the read.
        /// </summary>
        public abstract IMapEntryList Children { get; set; }

        public abstract bool IsFlatList { get; set; }

        /// <summary>
        /// The name is a plain string; whether it matches against DisplayName or FullName is up to
        /// the implementation.
        /// </summary>
        public abstract IMapEntry FindMapEntry(string name);

        public abstract bool ExpandEntryChildren(IMapEntry entry);

        public abstract bool SortAllEntries(MapEntrySortCriteria criteria);

        /// <summary>
        /// Takes the same criteria as SortAllEntries but returns a list rather than reordering in
        /// place.
        /// </summary>
        public abstract IMapEntryList GetAllEntriesList(MapEntrySortCriteria criteria);

        /// <summary>
        /// Puts the entries into the link-map data model (DataModel.GetSingleton()).
        /// </summary>
        public abstract void Transform();

        /// <summary>
        /// Abstract here, so each implementation must release what it holds.
        /// </summary>
        public abstract void Dispose();
    }
}
