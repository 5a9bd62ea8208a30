namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// This class models a union entry type in the debug information.
    /// </summary>
    public class UnionEntryType : IUnionEntryType
    {
        /// <summary>
        /// List of data members, which this union contains.
        /// </summary>
        readonly List<MemberDataEntry> mDataMembers;

        /// <summary>
        /// Creates a new instance of the UnionEntryType class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="name">Name</param>
        /// <param name="size">Size of the union</param>
        /// <param name="parentScope">Parent</param>
        /// <param name="anonymous">Parameter, that is set to true,
        /// when the union is an anonymous union.</param>
        public UnionEntryType(ulong uniqueId, string name, uint size, IScope parentScope, bool anonymous)
        {
            this.UniqueId = uniqueId;
            this.Name = name;
            // Name and NameOfScope hold the same string, and Scope and ParentScope the same
            // parent. A union is both a type and a scope.
            this.NameOfScope = name;
            // The size arrives as uint and is widened to ulong without loss.
            this.Size = size;
            this.Scope = parentScope;
            this.ParentScope = parentScope;
            // This list is filled by MemberDataEntry's constructor through AddMember, not by the
            // union's creator.
            this.mDataMembers = new List<MemberDataEntry>();
            this.Anonymous = anonymous;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the parent scope.
        /// </summary>
        public IScope ParentScope { get; }

        /// <summary>
        /// Gets the name of the scope.
        /// </summary>
        public string NameOfScope { get; }

        /// <summary>
        /// Gets a value indicating whether this scope is the global one or not
        /// </summary>
        public bool IsGlobalScope => false;

        /// <summary>
        /// Gets the name of the union.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the size of the union.
        /// </summary>
        public ulong Size { get; }

        /// <summary>
        /// Gets the scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Parameter, that is set to true, when the union is an anonymous union.
        /// </summary>
        public bool Anonymous { get; }

        /// <summary>
        /// Gets a boolean which is true, when this type is a union,
        /// else false.
        /// </summary>
        public bool IsUnion => true;

        /// <summary>
        /// Gets a copy of the list of all local data members (important for multiple inheritance)
        /// </summary>
        public List<IMemberDataEntry> DataMembers
        {
            get
            {
                // A new list is built on each read. Callers can change it without touching
                // mDataMembers.
                List<IMemberDataEntry> tmp = new List<IMemberDataEntry>();
                foreach (MemberDataEntry element in this.mDataMembers)
                {
                    tmp.Add(element);
                }

                // OrderBy is stable. Union members that all sit at offset 0 therefore keep their
                // insertion order, for example (0,0,0) in the order they were added.
                return tmp.OrderBy(o => o.Offset).ToList();
            }
        }

        /// <summary>
        /// Gets a copy of the list of all local and all inherited data members
        /// </summary>
        public List<IMemberDataEntry> DataMembersAll => this.DataMembers;

        /// <summary>
        /// Returns a pointer to a certain data member of this type.
        /// </summary>
        /// <param name="name">Name of member</param>
        /// <param name="considerBaseClasses">Consider base classes or not ( true(default): search whole inheritance chain, false: search deepest type only )</param>
        /// <returns>IMemberDateEntry object or null if member not found</returns>
        public IMemberDataEntry GetDataMember(string name, bool considerBaseClasses)
        {
            // Unions have no base classes, so only the union's own members are searched. The match
            // is exact and case-sensitive. It returns the first match in insertion order, or null
            // if there is none.
            return this.mDataMembers.Find(x => x.Name == name);
        }

        /// <summary>
        /// This method adds a new data member to this entry type.
        /// This method is called automatically when a new data member is added
        /// in the constructor of the data member.
        /// </summary>
        /// <param name="dataMember">Data member</param>
        public void AddMember(MemberDataEntry dataMember)
        {
            // A null member is ignored. A member added twice is stored twice.
            if (dataMember != null)
            {
                this.mDataMembers.Add(dataMember);
            }
        }

        /// <summary>
        /// Gets the offset of a certain data member. See: <see cref="IMemberDataEntry"/>
        /// </summary>
        /// <param name="dataMember">Data member</param>
        /// <returns>Offset of the data member</returns>
        public ulong GetOffset(IMemberDataEntry dataMember)
        {
            // A null member yields 0, the same value as a member at offset 0.
            if (dataMember != null)
            {
                return dataMember.Offset;
            }

            return 0;
        }

        /// <summary>
        /// Writes diagnostic data about this UnionEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of UnionEntryType ===");

            string message = string.Format("Name: {0}, Size: {1}, UniqueId: {2}", this.Name, this.Size, this.UniqueId);
            sw.WriteLine(message);

            // The depth-free overload is used here. Each member then traces its full type through
            // the depth-free path.
            foreach (MemberDataEntry mDataM in this.mDataMembers)
            {
                mDataM.Trace(sw);
            }

            sw.WriteLine("} End of Trace of UnionEntryType ===");
        }

        /// <summary>
        /// Writes diagnostic data about this UnionEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // The depth check comes first. Members receive depth + 1, so nested unions and their
            // types stop after ten levels.
            if (depth > 10)
            {
                return;
            }

            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of UnionEntryType ===");

            string message = string.Format("Name: {0}, Size: {1}, UniqueId: {2}", this.Name, this.Size, this.UniqueId);
            sw.WriteLine(message);

            foreach (MemberDataEntry mDataM in this.mDataMembers)
            {
                mDataM.Trace(sw, depth + 1);
            }

            sw.WriteLine("} End of Trace of UnionEntryType ===");
        }
    }
}
