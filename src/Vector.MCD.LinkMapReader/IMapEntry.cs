using System.Collections.Generic;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// An entry of a map file: a symbol, or a member or element of one.
    /// </summary>
    public abstract class IMapEntry
    {
        public abstract MapEntryType Type { get; }

        public abstract bool NodeExpanded { get; set; }

        /// <summary>
        /// Two views of the children; a change through one is not known to show in the other.
        /// </summary>
        public abstract List<IMapEntry> Children { get; }

        public abstract IMapEntryList ChildrenList { get; }

        public abstract string DisplayName { get; }

        public abstract string FullName { get; set; }

        public abstract IMapEntry Parent { get; set; }

        /// <summary>
        /// A 32-bit address, whereas the factory calls in Module1 take 64-bit addresses.
        /// </summary>
        public abstract uint Address { get; set; }
    }
}
