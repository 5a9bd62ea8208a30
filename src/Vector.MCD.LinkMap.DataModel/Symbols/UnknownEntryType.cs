namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class models an unknown entry type in the symbol structure in the debug information.
    /// </summary>
    public class UnknownEntryType : IUnknownEntryType
    {
        /// <summary>
        /// Creates a new instance of the UnknownEntryType class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="sizeOfUnknownType">Size of the unknown type</param>
        /// <param name="scope">Scope</param>
        public UnknownEntryType(ulong uniqueId, ulong sizeOfUnknownType, IScope scope)
        {
            this.UniqueId = uniqueId;
            this.Size = sizeOfUnknownType;
            // The name is built once from the size, so a size of 12 gives "UnknownType_12".
            // Unknown types of equal size share a name and differ only by UniqueId.
            this.Name = string.Format("UnknownType_{0}", sizeOfUnknownType);
            this.Scope = scope;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the unknown entry type,
        /// which is 'UnknownType_' concatenated with the size of the unknown type.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the size of the unknown type.
        /// </summary>
        public ulong Size { get; }

        /// <summary>
        /// Gets the scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Gets a boolean, which is always false, due to anonymous types
        /// are not posible for unknown types.
        /// </summary>
        public bool Anonymous => false;

        /// <summary>
        /// Writes diagnostic data about this UnknownEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of UnknownEntryType ===");

            // Here the id is printed first, unlike the name-first order of the other traces.
            string message = string.Format("UniqueId: {0}, Name: {1}, Size: {2}", this.UniqueId, this.Name, this.Size);
            sw.WriteLine(message);

            sw.WriteLine("} End of Trace of UnknownEntryType ===");
        }

        /// <summary>
        /// Writes diagnostic data about this UnknownEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // Trace(sw) prints only this type and does not recurse, so no depth check is needed.
            this.Trace(sw);
        }
    }
}
