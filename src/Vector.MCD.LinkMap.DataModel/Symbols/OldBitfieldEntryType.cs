namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class models a bitfield entry type in the debug information.
    /// HighTec's DWARF2 debug information writes bitfields slightly different
    /// to the standard ("UBIT..")
    /// </summary>
    public class OldBitfieldEntryType : IOldBitfieldEntryType
    {
        /// <summary>
        /// Creates a new instance of the OldBitfieldEntryType class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="baseEntryType">Basetype</param>
        /// <param name="bitOffset">Bit offset</param>
        /// <param name="bitSize">Bit size</param>
        /// <param name="scope">Scope</param>
        public OldBitfieldEntryType(ulong uniqueId, IBaseEntryType baseEntryType, int bitOffset, ulong bitSize, IScope scope)
        {
            this.UniqueId = uniqueId;
            this.BaseEntryType = baseEntryType;
            this.BitOffset = bitOffset;
            // Size holds the bit count, not a byte count. With bitSize 3 and bitOffset 5, Name is
            // "UBIT3 5".
            this.Size = bitSize;
            this.Scope = scope;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        public string Name => string.Format("UBIT{0} {1}", this.Size, this.BitOffset);

        /// <summary>
        /// Gets the size of the type. This is important to reveal the bits, or
        /// the data values for the bits respectively.
        /// </summary>
        public ulong Size { get; }

        /// <summary>
        /// Gets the bit offset of the bitfields which are modelled by
        /// this type.
        /// </summary>
        public int BitOffset { get; }

        /// <summary>
        /// Gets a pointer to the base type (inheritance chain).
        /// </summary>
        public IBaseEntryType BaseEntryType { get; }

        /// <summary>
        /// Gets a pointer to the scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Gets a boolean which is always false, due to anonymous types
        /// are not allowed in a struct.
        /// </summary>
        public bool Anonymous => false;

        /// <summary>
        /// Writes diagnostic data about this OldBitfieldEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of OldBitfieldEntryType ===");

            // The Bitsize column prints Size, because that is where the bit count is kept.
            string message = string.Format("Name: {0}, Bitsize: {1}, Bitoffset: {2}, UniqueId: {3}", this.Name, this.Size, this.BitOffset, this.UniqueId);
            sw.WriteLine(message);

            sw.WriteLine("} End of Trace of OldBitfieldEntryType ===");
        }

        /// <summary>
        /// Writes diagnostic data about this OldBitfieldEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // Trace(sw) does not descend into BaseEntryType, so no depth check is needed here.
            this.Trace(sw);
        }
    }
}
