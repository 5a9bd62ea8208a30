namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class models a data entry in the debug information.
    /// This means e.g. long a = 2147483647, where the destinction between
    /// globals (which might be static) and locals exist.
    /// (And in this sense between the cases of static global, or static local.)
    /// </summary>
    public class DataEntry : IDataEntry
    {
        /// <summary>
        /// Creates a new instance of the DataEntry class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="name">Name of the data entry</param>
        /// <param name="type">Type of the data entry</param>
        /// <param name="address">Address of the data entry</param>
        /// <param name="parentScope">Parent</param>
        /// <param name="addressIsValid">Is address valid</param>
        /// <param name="addressExtension">Address extension (e.g. external address, not supported)</param>
        /// <param name="addressExtensionIsValid">Is address extension valid</param>
        public DataEntry(ulong uniqueId, string name, IEntryType type, ulong address, IScope parentScope, bool addressIsValid = true, short addressExtension = 0, bool addressExtensionIsValid = false)
        {
            this.UniqueId = uniqueId;
            this.Name = name;
            this.Type = type;
            this.Address = address;
            this.Scope = parentScope;
            // HasAddress, not a zero Address, tells whether Address is usable. The defaults treat
            // the address as valid and the extension as invalid, with value 0.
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
        /// Writes diagnostic data about this DataEntry to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of DataEntry ===");

            // X8 pads to at least eight hex digits, so 0x1234 prints as "00001234h". Addresses
            // above 0xFFFFFFFF print with more digits. This line reads Scope.UniqueId, so tracing
            // here requires a non-null Scope.
            string message = string.Format("Name: {0}, Address: {1:X8}h, UniqueId: {2}, Scope-ID: {3}", this.Name, this.Address, this.UniqueId, this.Scope.UniqueId);
            sw.WriteLine(message);
            sw.WriteLine("Type: ");
            // A type that does not implement ITraceable leaves only the "Type: " heading in the
            // output.
            if (this.Type is ITraceable)
            {
                ((ITraceable)this.Type).Trace(sw);
            }

            sw.WriteLine("} End of Trace of DataEntry ===");
        }

        /// <summary>
        /// Writes diagnostic data about this DataEntry to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // The depth check comes first and is passed on as depth + 1. Recursion through nested
            // types therefore stops after ten levels.
            if (depth > 10)
            {
                return;
            }

            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of DataEntry ===");

            // This variant omits Scope-ID, so it does not read Scope at all.
            string message = string.Format("Name: {0}, Address: {1:X8}h, UniqueId: {2}", this.Name, this.Address, this.UniqueId);
            sw.WriteLine(message);
            sw.WriteLine("Type: ");
            if (this.Type is ITraceable)
            {
                ((ITraceable)this.Type).Trace(sw, depth + 1);
            }

            sw.WriteLine("} End of Trace of DataEntry ===");
        }
    }
}
