namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// A list of map entries.
    /// </summary>
    public abstract class IMapEntryList
    {
        public abstract uint GetElementsCount();

        /// <summary>
        /// Valid indexes run from 0 to GetElementsCount() - 1; as both are uint, a loop counting
        /// down must stop before 0 wraps.
        /// </summary>
        public abstract IMapEntry GetElementAt(uint index);
    }
}
