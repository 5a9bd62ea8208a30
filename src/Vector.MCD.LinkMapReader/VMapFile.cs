/*
 * Holds the parsed result of a linker map file as two views: a tree of VMapEntry nodes under
 * mChildren, and mEntryMap, which maps each interned full name to a VMapRefEntry. That ref entry
 * carries the symbol's address, its creation index and the VMapEntry currently standing for it.
 * All names go through one VNameManager, so the dictionary, lookups and sorting compare atom-id
 * sequences rather than raw strings. Array nodes are filled lazily: ExpandEntryChildren clones the
 * first element's layout for the remaining elements and rewrites the matching ref entries through
 * UpdateRefEntryAndMapEntry. A format reader must be set before names are composed, and the
 * callbacks object answers cancel and progress queries.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.Contract;
 
namespace Vector.MCD.LinkMapReader
{
    internal partial class VMapFile : IMapFile, IDisposable
    {
        /// <summary>
        /// Supplies name composition for generated array members; ComposeEntryName calls it without
        /// a null check, so SetFormatReader must be called first.
        /// </summary>
        private VFormatReader mFormatReader;
        private MapFileFormat mFormat;
        private string mPath;
        /// <summary>
        /// Top-level entries; the same list object is returned by Children and GetTopLevelEntries
        /// and is refilled in place by SortAllEntries.
        /// </summary>
        private VMapEntryList mChildren;
        /// <summary>
        /// Callbacks for cancellation and progress; while this is null, the cancel and progress
        /// methods return the error constant.
        /// </summary>
        private ILinkerMapReaderCallbacks mReader;
        /// <summary>
        /// Interns every name of this file; all VName keys in mEntryMap must come from this
        /// instance, because VName.Equals treats names from different managers as different.
        /// </summary>
        private VNameManager mNameMngr;
        
        /// <summary>
        /// Keyed by VName value equality (the atom-id sequence), so two separately built VName
        /// objects for the same text find the same ref entry.
        /// </summary>
        private readonly Dictionary<VName, VMapRefEntry> mEntryMap;
        /// <summary>
        /// Per-name collision counters keyed by the full name string; kept apart from
        /// mCollisionCountDict, so the two suffix generators count independently.
        /// </summary>
        private readonly Dictionary<string, int> collCountMap;
        
        private Dictionary<VName, int> mCollisionCountDict;
        private int mCurrentIndex;
        private bool mHasTypeInfos;
        private bool mFlatList;
        /// <summary>
        /// Starts true; when false, ExpandEntryChildren leaves array nodes unexpanded.
        /// </summary>
        private bool mNameGenerationPossible;
        private bool mCollisionRename;
        private string mNamePrefix;
        private string mNamePostfix;
        
        public VMapFile ()
        {
            this.mEntryMap = new Dictionary<VName, VMapRefEntry>();
            this.collCountMap = new Dictionary<string, int>();
            this.mFlatList = false;
            this.mNameGenerationPossible = true;
            this.mNamePrefix = "";
            this.mNamePostfix = "";

            this.mChildren = new VMapEntryList();

            this.mNameMngr = new VNameManager();
            this.mCollisionCountDict = new Dictionary<VName, int>();
        }

        public ILinkerMapReaderCallbacks LinkerMapReader
        {
            get {
                return this.mReader;
            }
            set {
                this.mReader = value;
                // Caches the callbacks' collision-rename setting, so the assigned value must be
                // non-null because its setting is read here.
                this.mCollisionRename = value.SettingCollisionRename;
            }
        }
        
        public override MapFileFormat Format {
            get { return this.mFormat; }
            set { this.mFormat = value; }
        }
        
        public override string Path {
            get { return this.mPath; }
            set { this.mPath = value; }
        }
        
        public override string NamePrefix {
            get { return mNamePrefix; }
            set { this.mNamePrefix = value; }
        }
        
        public override string NamePostfix {
            get { return mNamePostfix; }
            set { this.mNamePostfix = value; }
        }
        
        public override IMapEntryList Children {
            get { return this.mChildren; }
            // Assignments are ignored, so the list cannot be replaced from outside through this
            // property.
            set {}
        }
        
        public override bool IsFlatList {
            get { return this.mFlatList; }
            set { this.mFlatList = value; }
        }

        public VName GetNameObj(string symbolName)
        {
            return mNameMngr.GetNameObj(symbolName);
        }

        public string GetNameAsStr(VName nameObj)
        {
            return mNameMngr.GetSymbolName(nameObj);
        }

        public override IMapEntry FindMapEntry (string name)
        {
            VMapRefEntry refEntry = null;
            // Uses the search variant so that an unknown name adds no atoms to the name manager;
            // any unknown atom yields null and ends the lookup here.
            VName nameObj = mNameMngr.GetNameObjForSearch(name);
            if (nameObj == null) {
                return null;
            }
            // A ref entry with no VMapEntry behind it is treated as not found.
            if (this.mEntryMap.TryGetValue(nameObj, out refEntry) && refEntry.pOrig != null) {
                if (refEntry.isOriginal() == true) {
                    return refEntry.pOrig;
                } else {
                    // When the ref entry is backed by a node that is not its own, a new VMapEntry
                    // copying that node is returned with the ref entry's address, and the shared
                    // node is left untouched.
                    return CreateMapEntryFromRefEntry(refEntry);
                }
            }
            return null;
        }

        public override bool ExpandEntryChildren (IMapEntry entry)
        {
            if (entry != null) {
                MapEntryType type = entry.Type;
                bool alreadyExpanded = entry.NodeExpanded;
                // Only unexpanded arrays are generated, and only once: NodeExpanded is set
                // afterwards, so later calls and hierarchy walks skip the work. Other types, null
                // and already expanded entries fall through and still report true.
                if ((type == MapEntryType.MapEntryTypeArray) && (!alreadyExpanded) && this.mNameGenerationPossible) {
                    GenerateArrEntriesLikeFstChild(entry);
                    entry.NodeExpanded = true;
                }
            }
            return true;
        }

        public override bool SortAllEntries (MapEntrySortCriteria criteria)
        {
            return SortEntryListWithChildren(criteria, this.mChildren);
        }

        public override IMapEntryList GetAllEntriesList (MapEntrySortCriteria criteria)
        {
            // Wraps the VMapEntry behind each ref entry into a new list, in the order chosen by
            // GenerateAllEntriesList; the tree itself is not reordered.
            List<VMapRefEntry> vList = GenerateAllEntriesList(criteria);
            VMapEntryList mapEntryList = new VMapEntryList();
            for (int i = 0; i < vList.Count; ++i)
            {
                mapEntryList.AddEntry(vList[i].pOrig);
            }
            return mapEntryList;
        }

        public void SetFormatReader (VFormatReader formatReader)
        {
            this.mFormatReader = formatReader;
        }

        public VFormatReader GetFormatReader ()
        {
            return this.mFormatReader;
        }

        public void SetHasTypeInfos (bool hasTypeInfos)
        {
            this.mHasTypeInfos = hasTypeInfos;
        }

        public void SetIsNameGernerationPossible (bool nameGenPossible)
        {
            this.mNameGenerationPossible = nameGenPossible;
        }

        public VMapRefEntry GetRefEntryForName(string fullName)
        {
            VName nameObj = this.mNameMngr.GetNameObj(fullName);
            // Interns the name, adding atoms if they are new; returns null when no ref entry uses
            // that name.
            if (this.mEntryMap.ContainsKey(nameObj)) {
                return this.mEntryMap[nameObj];
            }
            return null;
        }

        public VMapRefEntry GetRefEntryForMapEntry(IMapEntry mapEntry)
        {
            // The entry must be a VMapEntry; its interned FullNameObj is the key into mEntryMap.
            VMapEntry mapEntryTest = (VMapEntry)mapEntry;
            if (mapEntryTest != null) {
                VName nameObj = mapEntryTest.FullNameObj;
                if (this.mEntryMap.ContainsKey(nameObj)) {
                    return this.mEntryMap[nameObj];
                }
            }
            return null;
        }

        public bool IsRefEntryComplete(IMapEntry mapEntry)
        {
            VMapEntry mapEntryTest = (VMapEntry)mapEntry;
            if (mapEntryTest != null) {
                VName nameObj = mapEntryTest.FullNameObj;
                if (this.mEntryMap.ContainsKey(nameObj)) {
                    VMapRefEntry refEntry = this.mEntryMap[nameObj];
                    // True when the backing node's address equals the ref entry's address, e.g.
                    // ref 0x1000 with node 0x1000; a name missing from the map gives false.
                    return (refEntry.address == refEntry.pOrig.Address);
                }
            }
            return false;
        }

        public unsafe VMapEntry AddEntry(SByte* name, uint address, bool dataTypeValid, VDatatype dataType,
            byte bitoffset, SByte* displayName, VMapEntry parent, byte addressExtension, bool* result)
        {
            // Forwards to the full overload with MapEntryTypeNone as the entry type.
            return AddEntry(name, address, dataTypeValid, dataType,
                bitoffset, displayName, parent, addressExtension,
                MapEntryType.MapEntryTypeNone, result);
        }

        public bool UpdateRefEntryAndMapEntry(string name, VMapEntry destination)
        {
            VMapRefEntry refEntry;
            VName nameObj = this.mNameMngr.GetNameObj(name);
            if (this.mEntryMap.ContainsKey(nameObj)) {
                refEntry = this.mEntryMap[nameObj];

                VMapEntry origEntry = refEntry.pOrig;
                if (origEntry != null) {
                    string origName = origEntry.FullName;
                    if (!string.IsNullOrEmpty(origName)) {
                        // Returns false when the ref entry is already backed by a node with
                        // exactly this full name, so such a node is not replaced.
                        if (origName.CompareTo(name) == 0) {
                            return false;
                        }
                    }
                }

                // Repoints the ref entry at the new node and gives that node the ref entry's
                // address, so the new node carries the address recorded for this name.
                refEntry.pOrig = destination;
                destination.Address = refEntry.address;
                return true;
            } else {
                return false;
            }
        }
        
        public List<VMapRefEntry> GenerateAllEntriesList (MapEntrySortCriteria criteria)
        {
            List<VMapRefEntry> resultEntries = new List<VMapRefEntry>();
            // Hierarchy order is the preorder walk of the tree, which also expands arrays on the
            // way; the other criteria start from the dictionary's entries and sort them.
            if (criteria == MapEntrySortCriteria.MapfileSortHierarchy) {
                AddEntriesChildren(this.mChildren, resultEntries);
            }
            else {
                Dictionary<VName, VMapRefEntry>.Enumerator iter = this.mEntryMap.GetEnumerator();
                while (iter.MoveNext()) {
                    KeyValuePair<VName, VMapRefEntry> kvp = iter.Current;
                    resultEntries.Add(kvp.Value);
                }
                // A criterion not handled below leaves the list in dictionary enumeration order.
                // List.Sort is not stable, so entries with equal keys may come out in any order.
                switch (criteria) {
                    case MapEntrySortCriteria.MapfileSortCreationOrder: {
                            Comparison<VMapRefEntry> comparison = delegate(VMapRefEntry a, VMapRefEntry b) {
                                return a.sortIndex.CompareTo(b.sortIndex);
                            };
                            resultEntries.Sort(comparison);
                            break;
                        }
                    case MapEntrySortCriteria.MapfileSortName: { 
                            Comparison<VMapRefEntry> comparison = delegate(VMapRefEntry a, VMapRefEntry b) {
                                // Name order reads the backing node of each ref entry, so each one
                                // needs a non-null pOrig; it uses culture-sensitive
                                // string.CompareTo on full names.
                                string aNameTest = a.pOrig.FullName;
                                string bnameTest = b.pOrig.FullName;
                                return aNameTest.CompareTo(bnameTest);
                            };
                            resultEntries.Sort(comparison);
                            break;
                        }
                    case MapEntrySortCriteria.MapfileSortAddress: { 
                            Comparison<VMapRefEntry> comparison = delegate(VMapRefEntry a, VMapRefEntry b) {
                                return a.address.CompareTo(b.address);
                            };
                            resultEntries.Sort(comparison);
                            break;
                        }
                }
            }
            return resultEntries;
        }

        public unsafe int HasCancelled(int* cancelled)
        {
            if (this.mReader != null) {
                // Writes 1 or 0 through the pointer and returns 0; without callbacks the pointer
                // is not written and the error constant is returned.
                cancelled[0] = this.mReader.HasCancelled() ? 1 : 0;
                return 0;
            }
            return unchecked((int)0x80004005);
        }

        public int SetProgressValue(int progress)
        {
            if (this.mReader != null) {
                // Maps the callback's bool to 1 or 0; the error constant is negative, so callers
                // can tell it apart from both.
                return this.mReader.SetProgressValue(progress) ? 1 : 0;
            }
            return unchecked((int)0x80004005);
        }

        public int SetProgressInterval(int progMin, int progMax)
        {
            if (this.mReader != null) {
                return this.mReader.SetProgressInterval(progMin, progMax) ? 1 : 0;
            }
            return unchecked((int)0x80004005);
        }

        public VMapEntryList GetTopLevelEntries ()
        {
            return this.mChildren;
        }

        private bool SortEntryListWithChildren (MapEntrySortCriteria criteria, IMapEntryList list)
        {
            VMapEntrySorter sorter = null;
            List<IMapEntry> newList = new List<IMapEntry>();
            try {
                sorter = new VMapEntrySorter(criteria);
                // Child lists are sorted depth-first before their parent is placed, so one call
                // orders the whole subtree.
                int count = (int)list.GetElementsCount();
                for (int i = 0; i < count; ++i) {
                    IMapEntry entry = list.GetElementAt((uint)i);
                    if (entry.Children != null) {
                        SortEntryListWithChildren(criteria, entry.ChildrenList);
                    }
                    // InsertSorted builds the ordered list one entry at a time and receives this
                    // map file as context.
                    sorter.InsertSorted(newList, entry, this);
                }
                (list as VMapEntryList).SetEntries(newList);
                return true;
            }
            finally {
                // The sorter is disposed even when sorting throws.
                if (sorter != null) {
                    ((IDisposable)sorter).Dispose();
                }
            }
        }

        private void AddEntriesChildren(IMapEntryList srcList, List<VMapRefEntry> dstEntries)
        {
            if (srcList != null) {
                uint count = (uint)srcList.GetElementsCount();
                for (int i = 0; i < count; ++i) {
                    VMapEntry srcEntry = (VMapEntry)srcList.GetElementAt((uint)i);
                    if (srcEntry != null) {
                        VName nameObj = srcEntry.FullNameObj;
                        // Entries without a ref entry are skipped together with their whole
                        // subtree.
                        if (this.mEntryMap.ContainsKey(nameObj)) {

                            // Expanding before reading ChildrenList makes generated array elements
                            // appear in the result.
                            this.ExpandEntryChildren(srcEntry);

                            // The parent is added before its children, which gives preorder.
                            dstEntries.Add(this.mEntryMap[nameObj]);
                            AddEntriesChildren(srcEntry.ChildrenList, dstEntries);
                        }
                    }
                }
            }
        }

        private VMapEntry SearchForFstSibling(VMapEntry parent, string displayName)
        {
            if (parent != null) {
                VName nameObj = parent.FullNameObj;
                if (this.mEntryMap.ContainsKey(nameObj)) {
                    // The parent's backing node may differ from the parent itself, so the child is
                    // searched for among the backing node's children by display name.
                    VMapEntry origEntry = this.mEntryMap[nameObj].pOrig;
                    if (origEntry != null) {
                        return FindOriginalChild(origEntry, displayName);
                    }
                }
            }
            return null;
        }

        private VMapEntry GetFirstChilfOfNotExpandedArray(VMapEntry parent)
        {
            // Returns a first child only for an array that has children and has not yet been
            // expanded; any other case gives null.
            if (parent != null && parent.Type == MapEntryType.MapEntryTypeArray &&
                !parent.NodeExpanded && parent.HasChildren())
            {
                return parent.GetFstChild();
            }
            return null;
        }

        private VMapEntry FindOriginalChild(VMapEntry origEntry, string childDispName)
        {
            return origEntry.GetChildWithDisplayName(childDispName);
        }

        private VMapEntry CreateMapEntryFromRefEntry(VMapRefEntry refEntry)
        {
            VMapEntry entry = new VMapEntry(this);
            // Copies all members of the backing node, then overrides the address with the one
            // recorded for this ref entry.
            entry.CopyAllMembers(refEntry.pOrig);
            entry.Address = refEntry.address;
            return entry;
        }

        private string GenerateCollisionSuffix(string entryFullName)
        {
            // Counts start at 1: the first collision on a name gives "_1_" and the second "_2_",
            // with the next number stored after each call.
            int num = 1;
            if (this.collCountMap.ContainsKey(entryFullName)) {
                num = this.collCountMap[entryFullName];
            }
            this.collCountMap[entryFullName] = num + 1;
            return string.Format("_{0}_", num);
        }

        private string GenerateCollisionSuffix_2(VName entryFullNameObj)
        {
            int num;
            // Same scheme keyed by VName in mCollisionCountDict; two calls for the same name
            // return "_1_" and then "_2_".
            if (!mCollisionCountDict.TryGetValue(entryFullNameObj, out num))
                num = 1;
            mCollisionCountDict[entryFullNameObj] = num + 1;
            return String.Format("_{0}_", num);
        }

        private void GenerateArrEntriesLikeFstChild(IMapEntry entry)
        {
            VMapEntry origEntry = entry as VMapEntry;
            if (origEntry != null) {
                // The first child is the template from which the remaining array elements are
                // generated.
                IMapEntry fstChild = origEntry.GetFstChild();
                if (fstChild != null) {
                    this.GenerateArrEntries(fstChild, entry);
                }
            }
        }

        private void ConnectEntryAndParent(VMapEntry childEntry, IMapEntry parent)
        {
            VMapEntry parentAsVMapEntry = parent as VMapEntry;
            // Parent is set for any IMapEntry, but the child joins the parent's child list only
            // when the parent is a VMapEntry.
            childEntry.Parent = parent;
            if (parentAsVMapEntry != null) {
                parentAsVMapEntry.AddChild(childEntry);
            }
        }

        private void CreateArrEntryChildren(IMapEntry src, VMapEntry dst)
        {
            if (src.Children != null) {
                int count = src.Children.Count;
                for (int i = 0; i < count; ++i) {
                    IMapEntry child = src.Children[i];
                    // An array-typed child is copied only when it is the first child; array
                    // children at later positions are skipped.
                    if (child != null && (child.Type != MapEntryType.MapEntryTypeArray || i == 0)) {
                        VMapEntry entry = new VMapEntry(this);
                        string fullName = "";
                        if (dst != null) {
                            string dispName = child.DisplayName;
                            // The name is built from the new parent's name and the source child's
                            // display name, so the clone lands under the generated parent's path.
                            fullName = ComposeEntryName(dst, dispName);
                        }
                        entry.FullName = fullName;
                        // A node is kept only for a name that already has a ref entry and is not
                        // backed by a node of that exact name; otherwise the new node and its
                        // subtree are dropped.
                        if (this.UpdateRefEntryAndMapEntry(fullName, entry)) {
                            entry.CopyAllMembers(child);
                            this.ConnectEntryAndParent(entry, dst);
                            this.CreateArrEntryChildren(child, entry);
                        }
                    }
                }
            }
        }
 
        private string ComposeEntryName(IMapEntry parent, string entryDispName)
        {
            if (parent != null) {
                // Name syntax is left to the format reader, with the configured postfix passed
                // along.
                return this.mFormatReader.ComposeEntryNameFromParentName(parent, entryDispName, this.mNamePostfix);
            }
            // A null parent yields a fixed placeholder name.
            return "LmrDummyName";
        }

        #region IDispose_implement

        /// <summary>
        /// Nothing is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public sealed override void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
