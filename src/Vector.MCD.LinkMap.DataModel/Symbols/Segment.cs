namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class is a segment in the symbol structure in the debug information.
    /// </summary>
    public class Segment : ISegment
    {
        /// <summary>
        /// Creates a new instance of the Segment class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="name">Name of segment</param>
        /// <param name="address">Address of segment</param>
        /// <param name="size">Size of segment</param>
        public Segment(ulong uniqueId, string name, ulong address, ulong size)
        {
            this.UniqueId = uniqueId;
            this.Name = name;
            // Address and Size are stored as given, with no check that Address + Size fits in a
            // ulong.
            this.Address = address;
            this.Size = size;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the segment.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the address of the segment.
        /// </summary>
        public ulong Address { get; }

        /// <summary>
        /// Gets the size of the segment.
        /// </summary>
        public ulong Size { get; }

        /// <summary>
        /// Writes diagnostic data about this Segment to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of Segment ===");
            // The address is printed in decimal here, unlike the hex used by DataEntry. For
            // example, 0x8000 prints as "32768".
            string message = string.Format("Name: {0}, Address: {1}, Size: {2} UniqueId: {3}", this.Name, this.Address, this.Size, this.UniqueId);
            sw.WriteLine(message);

            sw.WriteLine("} End of Trace of Segment ===");
        }

        /// <summary>
        /// Writes diagnostic data about this Segment to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // A segment trace does not recurse, so the cap only mirrors the other types.
            if (depth > 10)
            {
                return;
            }

            this.Trace(sw);
        }
    }
}
