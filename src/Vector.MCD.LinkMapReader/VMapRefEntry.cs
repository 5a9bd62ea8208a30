namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// The record of a map file for a full name: the entry registered under the name, its address and creation index.
    /// </summary>
    internal class VMapRefEntry
    {
        /// <summary>
        /// May be null; isOriginal then gives false whatever the address holds.
        /// </summary>
        public VMapEntry pOrig;
        public uint address;
        public int sortIndex;

        /// <summary>
        /// True while the entry registered under the name still has the address of the record,
        /// false when the name stands for an element that was generated from an array's first element.
        /// </summary>
        public bool isOriginal()
        {
            // Both conditions must hold: a null pOrig, or an entry whose address has moved, counts
            // as not original.
            return pOrig != null && pOrig.Address == address;
        }
    }
}
