using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    /// <summary>
    /// This class corresponds to the symbol entry C_User in dCore
    /// </summary>
    public class ClassEntryType : IClassEntryType, ITraceable
    {
        private readonly List<MemberDataEntry> mDataMembers;

        private readonly List<MemberStaticDataEntry> mStaticDataMembers;

        private readonly List<BaseClassInfo> mBaseClassesAndOffset;

        /// <summary>
        /// Ctor of class ClassEntryType
        /// </summary>
        /// <param name="uniqueId">The unique id</param>
        /// <param name="name">The name</param>
        /// <param name="size">The size</param>
        /// <param name="parentScope">The parent scope</param>
        /// <param name="anonymous">true: defines an unnamed class</param>
        /// <param name="isStruct">True if this entry is a struct, the symbol mangling allows the distinction between struct and class</param>
        public ClassEntryType(ulong uniqueId, string name, uint size, IScope parentScope, bool anonymous, bool isStruct)
        {
            UniqueId = uniqueId;
            Name = name;
            // The class is also a scope, so both names come from the class name, and Scope and
            // ParentScope refer to the same parent.
            NameOfScope = name;
            Size = size;
            ParentScope = parentScope;
            Scope = parentScope;
            mDataMembers = new List<MemberDataEntry>();
            mStaticDataMembers = new List<MemberStaticDataEntry>();
            mBaseClassesAndOffset = new List<BaseClassInfo>();
            Anonymous = anonymous;
            IsStruct = isStruct;
        }

        #region IClassEntryType Members

        /// <summary>
        /// The unique id of an entry
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// The parent scope: for C this is the translation unit (also called compile unit), C++ may have
        /// nested scopes.
        /// </summary>
        public IScope ParentScope { get; }

        /// <summary>
        /// A readable name of the scope.
        /// </summary>
        public string NameOfScope { get; }

        /// <summary>
        /// Defines if this entry is part of the global scope
        /// </summary>
        public bool IsGlobalScope => false;

        /// <summary>
        /// The name of a class entry
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The size of a class entry in bytes
        /// </summary>
        public ulong Size { get; }

        /// <summary>
        /// This entry type itself represents a scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Defines if the entry is an anonymous class (true) or if it has a name (false)
        /// </summary>
        public bool Anonymous { get; }

        /// <summary>
        /// Defines if an entry is a union (true)
        /// </summary>
        public bool IsUnion { get { return false; } }

        /// <summary>
        /// All data members of a class
        /// </summary>
        public List<IMemberDataEntry> DataMembers
        {
            get
            {
                var dataMembersSortedByOffset = new List<IMemberDataEntry>();
                foreach (var m in mDataMembers)
                {
                    dataMembersSortedByOffset.Add(m);
                }
                // Each call returns a fresh copy, so callers may change it without touching the
                // class. OrderBy is stable, so members with equal offsets keep their insertion
                // order.
                return dataMembersSortedByOffset.OrderBy(o => o.Offset).ToList();
            }
        }

        /// <summary>
        /// All data members of a class including the data members of inherited classes
        /// </summary>
        public List<IMemberDataEntry> DataMembersAll
        {
            get
            {
                var allDataMembersSortedByOffset = new List<IMemberDataEntry>();
                foreach (var m in mDataMembers)
                {
                    allDataMembersSortedByOffset.Add(m);
                }
                foreach (var baseClassInfo in BaseClasses)
                {
                    foreach (var dataMember in baseClassInfo.BaseClass.DataMembersAll)
                    {
                        allDataMembersSortedByOffset.Add(dataMember);
                    }
                }
                // Base members keep offsets relative to their own class, not to this one, so this
                // ordering mixes offsets from different classes. Use GetOffset for a position
                // inside this class. Deeper bases are included through each base's own
                // DataMembersAll.
                return allDataMembersSortedByOffset.OrderBy(o => o.Offset).ToList();
            }
        }

        /// <summary>
        /// Get the member data entry for the specified name.
        /// </summary>
        /// <param name="name">The name of a data member</param>
        /// <param name="considerBaseClasses">Defines if base class are considered to be part of search</param>
        /// <returns>
        /// Returns the data entry if the member is found.
        /// Returns null if no data member with the respective name has been found.
        /// </returns>
        public IMemberDataEntry GetDataMember(string name, bool considerBaseClasses)
        {
            var foundEntry = DataMembers.Find(x => x.Name == name);
            if (foundEntry != null)
            {
                return foundEntry;
            }
            if (considerBaseClasses)
            {
                // Reached only when no own member matched, so an own member hides a base member of
                // the same name. Among base members sharing a name, the one with the lowest offset
                // relative to its own class wins.
                foundEntry = DataMembersAll.Find(x => x.Name == name);
                return foundEntry;
            }
            return null;
        }

        /// <summary>
        /// Delivers entries of the base classes as a set of class entry types
        /// </summary>
        public List<BaseClassInfo> BaseClasses => mBaseClassesAndOffset;

        /// <summary>
        /// Get the ClassEntryTyp of a base class with the specified name.
        /// </summary>
        /// <param name="name">A name of a base class</param>
        /// <returns>Returns the respective class entry type if the base class is found. Otherwise the method returns null.</returns>
        public BaseClassInfo GetBaseClass(string name)
        {
            // The first base with a matching name wins, and null is returned when none matches.
            return mBaseClassesAndOffset.Find(x => x.BaseClass.Name == name);
        }

        /// <summary>
        /// Delivers a list with all static data members that are defined in a class scope.
        /// </summary>
        public List<IMemberStaticDataEntry> StaticDataMembers
        {
            get
            {
                var list = new List<IMemberStaticDataEntry>();
                foreach (var m in mStaticDataMembers)
                {
                    list.Add(m);
                }
                // Static members are ordered by address, not by offset.
                return list.OrderBy(o => o.Address).ToList();
            }
        }

        /// <summary>
        /// Delivers a list with all static data members that are defined in a class scope including all StaticDataMembers from the BaseClasses
        /// </summary>
        public List<IMemberStaticDataEntry> StaticDataMembersAll
        {
            get
            {
                var list = new List<IMemberStaticDataEntry>();
                foreach (var m in mStaticDataMembers)
                {
                    list.Add(m);
                }
                foreach (var baseClassInfo in BaseClasses)
                {
                    // Reads only the own static members of direct bases. Statics of deeper bases
                    // are not included, unlike in DataMembersAll.
                    foreach (var m in baseClassInfo.BaseClass.mStaticDataMembers)
                    {
                        list.Add(m);
                    }
                }
                return list.OrderBy(o => o.Address).ToList(); ;
            }
        }

        /// <summary>
        /// Get the static member data entry for the specified name.
        /// </summary>
        /// <param name="name">The name of a static data member</param>
        /// <param name="considerBaseClasses">Defines if base class are considered to be part of search</param>
        /// <returns>
        /// Returns the static data entry if the member is found.
        /// Returns null if no static data member with the respective name has been found.
        /// </returns>
        public IMemberStaticDataEntry GetStaticDataMember(string name, bool considerBaseClasses)
        {
            var foundEntry = StaticDataMembers.Find(x => x.Name == name);
            if (foundEntry != null)
            {
                return foundEntry;
            }
            if (considerBaseClasses)
            {
                // Only direct bases are searched, in the order they were added, and the first
                // match wins.
                foreach (var baseClassAndOffset in BaseClasses)
                {
                    foundEntry = baseClassAndOffset.BaseClass.StaticDataMembers.Find(x => x.Name == name);
                    if (foundEntry != null)
                    {
                        return foundEntry;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Defines if an entry is a struct
        /// </summary>
        public bool IsStruct { get; private set; }

        #endregion

        /// <summary>
        /// Adds a MemberDataEntry (egal ob static oder nicht)
        /// </summary>
        public void AddMember(MemberDataEntry dataMember)
        {
            // Null is ignored silently. Duplicates are not checked and would appear twice in every
            // member list.
            if (dataMember != null)
            {
                mDataMembers.Add(dataMember);
            }
        }

        /// <summary>
        /// Adds a static data member to the list of static members.
        /// </summary>
        /// <param name="staticDataMember">A static data member</param>
        public void AddStaticDataMember(MemberStaticDataEntry staticDataMember)
        {
            if (staticDataMember != null)
            {
                mStaticDataMembers.Add(staticDataMember);
            }
        }

        /// <summary>
        /// Adds a base class
        /// </summary>
        /// <param name="baseClass">The entry of a class type for the base class</param>
        /// <param name="byteOffset">The memory offset for the respective base class</param>
        public void AddBaseClass(ClassEntryType baseClass, uint byteOffset)
        {
            if (baseClass != null)
            {
                // The offset is stored with the base and added by GetOffset for members inherited
                // through it.
                mBaseClassesAndOffset.Add(new BaseClassInfo(baseClass, byteOffset));
            }
        }

        /// <summary>
        /// Gets the offset of a IDataEntry relative to the base of the variable
        /// of the composite type represented by _this.
        /// 
        /// The dataEntry shall describe a data member of _this, all of its base
        /// classes, or recursively all base classes of these. Otherwise the
        /// result will be 0.
        /// </summary>
        /// <param name="dataMember"></param>
        /// <returns></returns>
        public ulong GetOffset(IMemberDataEntry dataMember)
        {
            if (dataMember == null)
            {
                return 0;
            }

            // case 1: Entry is part of our own member data
            var foundEntry = DataMembers.Find(x => x.UniqueId == dataMember.UniqueId);
            if (foundEntry != null)
            {
                // Own members already hold offsets relative to this class, so no base offsets are
                // added.
                return dataMember.Offset;
            }

            // case 2: Entry is part of a member data of a base class
            foundEntry = DataMembersAll.Find(x => x.UniqueId == dataMember.UniqueId);

            // parent is the class where the dataMember came from
            if (foundEntry == null || !(foundEntry.Parent is IClassEntryType parent))
            {
                // A member not found here, or one whose parent is not an IClassEntryType, gives 0.
                return 0;
            }

            // Path from a direct base of this class down to the class that declares the member,
            // and each step adds that base's offset. Example: this class has base B at offset 8, B
            // has base A at offset 4, and a member of A sits at offset 2. The result is 2 + 4 + 8
            // = 14.
            var classHierarchy = GetClassHierarchy(this, parent);
            if (classHierarchy != null)
            {
                var offset = dataMember.Offset;
                foreach (var e in classHierarchy)
                {
                    offset += e.ByteOffset;
                }
                return offset;
            }

            // Reached when the declaring class lies on no base path of this class. Like a missing
            // member, this yields 0, which callers cannot tell apart from a member at offset 0.
            return 0;
        }

        /// <summary>
        /// Searches depth-first over BaseClasses in the order they were added, and the first path
        /// found wins. A base reachable twice therefore counts only the offsets of the first path.
        /// Returns null when the searched class is not found. There is no cycle guard, so the base
        /// graph must be acyclic.
        /// </summary>
        private List<BaseClassInfo> GetClassHierarchy(IClassEntryType currentClass, IClassEntryType searchedBaseClass)
        {
            foreach (var i in currentClass.BaseClasses)
            {
                if (i.BaseClass.UniqueId == searchedBaseClass.UniqueId)
                {
                    return new List<BaseClassInfo>() { i };
                }
                var current = i.BaseClass;
                // A returned list runs from the searched base back up to the direct base of
                // currentClass.
                var foundChilds = GetClassHierarchy(current, searchedBaseClass);
                if (foundChilds != null)
                {
                    // Append downwards so that the hierarchy is built up while climbing
                    foundChilds.Add(i);
                    return foundChilds;
                }
            }
            return null;
        }

        /// <summary>
        /// Traces information of a class entry type on Debug level as a debug log message
        /// </summary>
        public void Trace(TextWriter sw)
        {
            // With tracing off nothing is written, not even the begin and end markers.
            if (!global::Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }
            sw.WriteLine("{ Begin of Trace of ClassEntryType ===");

            string outTrace = $"Name: {Name}, Size: {Size}, UniqueId: {UniqueId}";
            sw.WriteLine(outTrace);

            sw.WriteLine("Data members of {0}:", UniqueId);
            foreach (var m in mDataMembers)
            {
                m.Trace(sw);
            }

            sw.WriteLine("Base classes of {0}:", UniqueId);
            foreach (var b in mBaseClassesAndOffset)
            {
                // This overload has no depth limit, so each base is traced in full, recursively.
                b.BaseClass.Trace(sw);
            }

            sw.WriteLine("} End of Trace of ClassEntryType ===");
        }

        /// <summary>
        /// Traces information of a class entry type on Debug level as a debug log message
        /// </summary>
        public void Trace(TextWriter sw, int depth)
        {
            // Consider only 10 levels in depth (may cause stack overflow for complicated classes)
            if (depth > 10)
            {
                return;
            }
            // Depth is checked first, so past 10 levels nothing is written even when tracing is
            // active.
            if (!global::Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }
            sw.WriteLine("{ Begin of Trace of ClassEntryType ===");

            string outTrace = $"Name: {Name}, Size: {Size}, UniqueId: {UniqueId}";
            sw.WriteLine(outTrace);

            sw.WriteLine("Data members of {0}:", UniqueId);
            foreach (var m in mDataMembers)
            {
                m.Trace(sw, depth + 1);
            }

            sw.WriteLine("Base classes of {0}:", UniqueId);
            foreach (var b in mBaseClassesAndOffset)
            {
                sw.WriteLine("Offset of base-class: {0}", b.ByteOffset);
                b.BaseClass.Trace(sw, depth + 1);
            }

            sw.WriteLine("} End of Trace of ClassEntryType ===");
        }
    }
}
