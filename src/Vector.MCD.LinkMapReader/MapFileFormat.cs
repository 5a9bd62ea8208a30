namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// A format of the linker map reader: its number (ELinkerReaderFormat), name and description.
    /// </summary>
    public class MapFileFormat
    {
        /// <summary>
        /// Immutable after construction; no argument is checked, so name and description may be
        /// null.
        /// </summary>
        public MapFileFormat(int id, string name, string description)
        {
            Id = id;
            Name = name;
            Description = description;
        }

        /// <summary>
        /// An int, wider than the ushort and uint ids used to look formats up.
        /// </summary>
        public int Id { get; }

        public string Name { get; }

        public string Description { get; }
    }
}
