namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class models a pointer entry type in the symbol structure in the debug information.
    /// </summary>
    public class PointerEntryType : IPointerEntryType
    {
        /// <summary>
        /// Creates a new instance of the PointerEntryType class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="typeOfPointer">Type of the pointer</param>
        /// <param name="ptrSize">Size of the pointer (4 or 8)</param>
        /// <param name="scope">Scope</param>
        public PointerEntryType(ulong uniqueId, IEntryType typeOfPointer, ulong ptrSize, IScope scope)
        {
            this.UniqueId = uniqueId;
            this.Type = typeOfPointer;
            // The size is stored without checking it against 4 or 8.
            this.Size = ptrSize;
            this.Scope = scope;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the pointer entry type, which is '*'
        /// </summary>
        public string Name => "*";

        /// <summary>
        /// Gets the size of the pointer (4 or 8)
        /// Careful: It must be noted that the destillation of
        /// the council of pointers is not obviously mapped to the attribute
        /// of this particular entry type.
        /// </summary>
        public ulong Size { get; }

        /// <summary>
        /// Gets the scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Gets a boolean, which is always false. (for compatibility with <see cref="IEnumTable"/>)
        /// </summary>
        public bool Anonymous => false;

        /// <summary>
        /// Gets the type of the pointer.
        /// </summary>
        public IEntryType Type { get; }

        /// <summary>
        /// Writes diagnostic data about this PointerEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of PointerEntryType ===");

            // This handles pointer-to-pointer chains. For an int**, it prints "Name: *, UniqueId:
            // <id> * " and then the final target on a new line.
            if (this.Type is PointerEntryType)
            {
                string tmp = string.Format("Name: {0}, UniqueId: {1} ", this.Name, this.UniqueId);
                sw.Write(tmp);
                IEntryType pointeD = this.Type;
                // The loop follows Type until it reaches a type that is not a PointerEntryType.
                // Each hop adds one "*".
                while (pointeD is PointerEntryType)
                {
                    var pEntry = pointeD as PointerEntryType;
                    sw.Write("{0} ", pEntry.Name);
                    pointeD = pEntry.Type;
                }

                sw.Write("\n");
                // If the chain ends in a null type, an error line is written instead of throwing.
                if (pointeD == null)
                {
                    sw.Write("Error: entryType is null pointer!");
                }
                else
                {
                    sw.Write("Name: {0}, UniqueId: {1} \n", pointeD.Name, pointeD.UniqueId);
                }
            }
            else
            {
                // For a single-level pointer to int this prints "Name: * int". A null Type prints
                // a placeholder instead.
                string tmp = string.Format("Name: {0} {1} ", this.Name, this.Type != null ? this.Type.Name : "<missing type>");
                sw.WriteLine(tmp);
            }

            sw.WriteLine("} End of Trace of PointerEntryType ===");
        }

        /// <summary>
        /// Writes diagnostic data about this PointerEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // The pointer chain above is walked by its loop, not by this depth counter.
            if (depth > 10)
            {
                return;
            }

            this.Trace(sw);
        }
    }
}
