/*
 * Holds one map entry as VMapFile.AddEntry and GenerateArrEntries build it: its kind, address,
 * display name, data type, bit offset, address extension and children. Setting FullName also
 * fetches the matching name object from the owning map file, and AddEntry uses that object as the
 * entry's key in the map file's entry map. Children are kept in the order they were added, in a
 * VMapEntryList.
 */
using System.Collections.Generic;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// An entry of a map file with what the format reader gave for it.
    /// </summary>
    internal class VMapEntry : IMapEntry
    {
        /// <summary>
        /// The map file whose GetNameObj turns each full name into its name object.
        /// </summary>
        private readonly VMapFile mOwner;
        private readonly VMapEntryList mChildren = new VMapEntryList();
        /// <summary>
        /// Starts as an empty string, and the setter turns null into one, so FullName never returns
        /// null.
        /// </summary>
        private string mFullName = "";
        /// <summary>
        /// Stays null until FullName is set for the first time.
        /// </summary>
        private VName mFullNameObj;
        private string mDisplayName;

        public VMapEntry(VMapFile owner)
        {
            mOwner = owner;
            mDisplayName = "";
        }

        public override MapEntryType Type
        {
            get { return EntryType; }
        }

        internal MapEntryType EntryType { get; set; }

        public override bool NodeExpanded { get; set; }

        public override List<IMapEntry> Children
        {
            // Gives null rather than an empty list when there are no children; ChildrenList is
            // never null and then reports a count of 0.
            get { return mChildren.Entries.Count > 0 ? mChildren.Entries : null; }
        }

        public override IMapEntryList ChildrenList
        {
            get { return mChildren; }
        }

        public override string DisplayName
        {
            get { return mDisplayName; }
        }

        public void SetDisplayName(string displayName)
        {
            mDisplayName = displayName ?? "";
        }

        public override string FullName
        {
            get { return mFullName; }
            set
            {
                // Null becomes an empty string before the lookup, and the name object is fetched
                // again on every set.
                mFullName = value ?? "";
                mFullNameObj = mOwner.GetNameObj(mFullName);
            }
        }

        /// <summary>
        /// The full name as the name object of the map file's name manager.
        /// </summary>
        public VName FullNameObj
        {
            get { return mFullNameObj; }
        }

        public override IMapEntry Parent { get; set; }

        public override uint Address { get; set; }

        /// <summary>
        /// GetTypeId in Transform reads DataType only when this is true; otherwise the entry gets
        /// an unknown type of size 0.
        /// </summary>
        public bool DataTypeValid { get; set; }

        public VDatatype DataType { get; set; }

        public byte BitOffset { get; set; }

        public byte AddressExtension { get; set; }

        public bool HasChildren()
        {
            return mChildren.Entries.Count > 0;
        }

        public VMapEntry GetFstChild()
        {
            return HasChildren() ? (VMapEntry)mChildren.Entries[0] : null;
        }

        public VMapEntry GetChildWithDisplayName(string displayName)
        {
            // Searches the children in the order they were added, so of two with the same display
            // name the first one wins; null when none matches.
            foreach (IMapEntry child in mChildren.Entries)
            {
                if (child.DisplayName == displayName)
                {
                    return (VMapEntry)child;
                }
            }
            return null;
        }

        public void AddChild(VMapEntry child)
        {
            mChildren.AddEntry(child);
        }

        /// <summary>
        /// Copies what the format reader gave for another entry: kind, display name and data type, not name, address or children.
        /// </summary>
        public void CopyAllMembers(IMapEntry source)
        {
            var other = source as VMapEntry;
            // Any other IMapEntry leaves this entry unchanged.
            if (other == null)
            {
                return;
            }
            EntryType = other.EntryType;
            mDisplayName = other.mDisplayName;
            DataTypeValid = other.DataTypeValid;
            DataType = other.DataType;
            BitOffset = other.BitOffset;
            AddressExtension = other.AddressExtension;
        }
    }
}
