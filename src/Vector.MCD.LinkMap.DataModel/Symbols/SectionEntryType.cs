namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    /// <summary>
    /// This class models a section entry type in the symbol structure in the debug information.
    /// This is neccessary, because arrays are modelled as an array of something,
    /// which needs to get a size.
    /// </summary>
    public class SectionEntryType : ISectionEntryType
    {
        /// <summary>
        /// Creates a new instance of the SectionEntryType class.
        /// </summary>
        /// <param name="objId">Unique ID</param>
        /// <param name="size">Size of the section</param>
        /// <param name="scope">Scope</param>
        public SectionEntryType(ulong objId, ulong size, IScope scope)
        {
            this.UniqueId = objId;
            // Name is derived from Size, so a size of 16 gives "Section_16". Sections of equal
            // size share a name and differ only by UniqueId.
            this.Size = size;
            this.Scope = scope;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the section entry type,
        /// which is 'Section_' concatenated with the size of the section.
        /// </summary>
        public string Name => string.Format("Section_{0}", this.Size);

        /// <summary>
        /// Gets the scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Gets a boolean, which is always false, due to anonymous types
        /// are not posible for arrays.
        /// </summary>
        public bool Anonymous => false;

        /// <summary>
        /// Gets the size of the section.
        /// Due to the idea of arrays, this is not equal to the size of the single
        /// entries which are collected in the array.
        /// (Though it should.)
        /// </summary>
        public ulong Size { get; }
    }
}
