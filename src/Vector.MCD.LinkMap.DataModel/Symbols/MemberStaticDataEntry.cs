namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class models a static data member in the debug information.
    /// </summary>
    public class MemberStaticDataEntry : IMemberStaticDataEntry
    {
        /// <summary>
        /// Creates a new instance of the MemberStaticDataEntry class.
        /// </summary>
        /// <param name="name">Name of the data entry</param>
        /// <param name="entryType">Type of the data entry</param>
        /// <param name="parent">Parent</param>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="address">Address of the data entry</param>
        /// <param name="addressIsValid">Boolean flag, which indicates if an address is valid</param>
        /// <param name="addressExtension">Address extension (e.g. external address, not supported)</param>
        /// <param name="addressExtensionIsValid">Is address extension valid</param>
        public MemberStaticDataEntry(string name, IEntryType entryType, IClassEntryType parent, ulong uniqueId, ulong address, bool addressIsValid, short addressExtension, bool addressExtensionIsValid)
        {
            this.Name = name;
            this.Type = entryType;
            this.UniqueId = uniqueId;
            this.Address = address;
            // Scope and Parent are the same class object.
            this.Scope = parent;
            this.Parent = parent;
            // Only a concrete ClassEntryType records static members. Another IClassEntryType
            // implementation, or a null parent, is left unregistered.
            var clientParent = this.Parent as ClassEntryType;
            if (clientParent != null)
            {
                // Registration happens before HasAddress and the address extension are assigned.
                // AddStaticDataMember must therefore not read them.
                clientParent.AddStaticDataMember(this);
            }

            this.HasAddress = addressIsValid;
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
        /// Gets the type of the data entry.
        /// </summary>
        public IEntryType Type { get; }

        /// <summary>
        /// Gets a value indicating if an address is valid.
        /// </summary>
        public bool HasAddress { get; }

        /// <summary>
        /// Gets the external address of a data entry.
        /// </summary>
        public ulong Address { get; }

        /// <summary>
        /// Gets a value indicating if an address extension is valid. (External address)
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
        public IClassEntryType Parent { get; }

        /// <summary>
        /// Writes diagnostic data about this MemberStaticDataEntry to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of MemberStaticDataEntry ===");
            // Type.Size is read here, so tracing requires a non-null Type. Unlike MemberDataEntry,
            // this does not print an offset or a full name.
            sw.WriteLine(string.Format("Name: {0}, Size: {1}, UniqueId: {2}", this.Name, this.Type.Size, this.UniqueId));
            sw.WriteLine("Type of static Member:");

            var type = this.Type as ITraceable;
            if (type != null)
            {
                type.Trace(sw);
            }

            sw.WriteLine("} End of Trace of MemberStaticDataEntry ===");
        }

        /// <summary>
        /// Writes diagnostic data about this MemberStaticDataEntry to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // The depth check comes first and then feeds depth + 1 to the member type. Nested type
            // traces therefore stop after ten levels.
            if (depth > 10)
            {
                return;
            }

            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of MemberStaticDataEntry ===");
            sw.WriteLine(string.Format("Name: {0}, Size: {1}, UniqueId: {2}", this.Name, this.Type.Size, this.UniqueId));
            sw.WriteLine("Type of static Member:");

            var type = this.Type as ITraceable;
            if (type != null)
            {
                // A type that does not implement ITraceable prints only the heading above.
                type.Trace(sw, depth + 1);
            }

            sw.WriteLine("} End of Trace of MemberStaticDataEntry ===");
        }
    }
}
