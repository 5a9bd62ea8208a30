namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class models a data member in the debug information.
    /// </summary>
    public class MemberDataEntry : IMemberDataEntry
    {
        /// <summary>
        /// Creates a new instance of the MemberDataEntry class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="name">Name of the data entry</param>
        /// <param name="type">Type of the data entry</param>
        /// <param name="parent">Parent</param>
        /// <param name="offset">Offset of the data entry</param>
        /// <param name="addressExtension">Address extension (e.g. external address, not supported)</param>
        /// <param name="addressExtensionIsValid">Is address extension valid</param>
        public MemberDataEntry(ulong uniqueId, string name, IEntryType type, IUdtBaseEntryType parent, ulong offset, short addressExtension, bool addressExtensionIsValid)
        {
            this.UniqueId = uniqueId;
            this.Name = name;
            this.Type = type;
            // Scope and Parent are the same object.
            this.Scope = parent;
            this.Parent = parent;
            // The member registers itself with its parent. A ClassEntryType is tried first, then a
            // UnionEntryType. Any other parent type, or a null parent, gets no registration.
            var clientParent = parent as ClassEntryType;
            if (clientParent != null)
            {
                // Registration runs before Offset and the address extension are assigned.
                // AddMember must therefore not read those values.
                clientParent.AddMember(this);
            }
            else
            {
                var unionParent = parent as UnionEntryType;
                unionParent?.AddMember(this);
            }

            this.Offset = offset;
            this.AddressExtension = addressExtension;
            this.AddressExtensionValid = addressExtensionIsValid;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the scope pointer.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Gets the name of the data entry.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the full name of the data entry, which is the
        /// concatenation of the parents name and the name
        /// itself with '::'.
        /// </summary>
        string FullName => this.Parent.Name + "::" + this.Name;

        /// <summary>
        /// Gets the type of the data entry.
        /// </summary>
        public IEntryType Type { get; }

        /// <summary>
        /// Gets a value indicating if an address is valid.
        /// Due to inheriting it has to exist, but has no real purpose.
        /// Always false.
        /// </summary>
        public bool HasAddress => false;

        /// <summary>
        /// Gets the address of the data entry.
        /// Due to inheriting it has to exist, but has no real purpose.
        /// Always 0.
        /// </summary>
        public ulong Address => 0;

        /// <summary>
        /// Gets a value indicating if an address extension is valid.
        /// (External address)
        /// </summary>
        public bool AddressExtensionValid { get; }

        /// <summary>
        /// Gets the address extension of a data entry. (External address)
        /// Some DWARF2 versions set this automatically for a data structures or
        /// all elements of it; cannot rely on that.
        /// </summary>
        public short AddressExtension { get; }

        /// <summary>
        /// Gets the parent class.
        /// </summary>
        public IUdtBaseEntryType Parent { get; }

        /// <summary>
        /// Gets the offset of the data entry.
        /// </summary>
        public ulong Offset { get; }

        /// <summary>
        /// Writes diagnostic data about this MemberDataEntry to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public virtual void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of MemberDataEntry ===");

            // FullName reads Parent.Name, so tracing requires a non-null Parent. For parent
            // "Point" and member "x" it prints "Point::x". Size comes from Type, which must also
            // be non-null.
            string message = string.Format("FullName: {0}, Name: {1}, Size: {2}, Offset: {3}, UniqueId: {4}", this.FullName, this.Name, this.Type.Size, this.Offset, this.UniqueId);
            sw.WriteLine(message);
            sw.WriteLine("Type of Member:");

            // A member type that does not implement ITraceable is skipped silently after the
            // heading.
            var type = this.Type as ITraceable;
            type?.Trace(sw);

            sw.WriteLine("} End of Trace of MemberDataEntry ===");
        }

        /// <summary>
        /// Writes diagnostic data about this MemberDataEntry to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public virtual void Trace(TextWriter sw, int depth)
        {
            // The depth check comes before the tracing check. It is passed on as depth + 1, so
            // member-type recursion stops after ten levels.
            if (depth > 10)
            {
                return;
            }

            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of MemberDataEntry ===");

            string message = string.Format("FullName: {0}, Name: {1}, Size: {2}, Offset: {3}, UniqueId: {4}", this.FullName, this.Name, this.Type.Size, this.Offset, this.UniqueId);
            sw.WriteLine(message);
            sw.WriteLine("Type of Member:");

            var type = this.Type as ITraceable;

            // This passes depth + 1 so that a type that contains this member again still ends.
            type?.Trace(sw, depth + 1);

            sw.WriteLine("} End of Trace of MemberDataEntry ===");
        }
    }
}
