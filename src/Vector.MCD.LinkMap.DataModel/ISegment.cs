namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A interface of a memory segment
    /// </summary>
    public interface ISegment : ILmrObject
    {
        /// <summary>
        /// Gets the segment name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the segment base address
        /// </summary>
        ulong Address { get; }

        /// <summary>
        /// Gets the segment size
        /// </summary>
        ulong Size { get; }
    }
}
