namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// This interface allows to access properties of bitfield (data) entries.
    /// </summary>
    public interface IBitfieldDataEntry : IMemberDataEntry
    {
        /// <summary>
        /// The bit position of a bitfield entry (read only)
        /// </summary>
        uint BitOffset { get; }

        /// <summary>
        /// The bit size of a bitfield entry (read only)
        /// </summary>
        uint BitSize { get; }
    }
}
