using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Base class for all ASAP2 objects with a name.
    /// NamedItems are ALL ASAP2 objects that have a name plus every container that only has a name.
    /// </summary>
    internal abstract class NamedItem : INamedItem, IComparable<INamedItem>
    {
        /// <summary>
        /// Null when the IModule passed to the constructor is not a Module, which also makes Module
        /// and Database return null.
        /// </summary>
        protected Module mModule;
        protected string mName;

        public abstract void ChangeName(string newName);

        protected NamedItem(string name, IModule module)
        {
            mName = name;
            mModule = module as Module;
        }

        public virtual string Name
        {
            get { return mName; }

            set { mName = value; }
        }

        /// <summary>
        /// The HashSet drops duplicates. Only INamedBaseItem entries are returned, so referenced
        /// containers that are not base items are left out.
        /// </summary>
        public IEnumerable<INamedBaseItem> GetReferencedItems()
        {
            HashSet<INamedItem> refItems = new HashSet<INamedItem>();
            GetItemsReferencedByMe(refItems);
            return refItems.OfType<INamedBaseItem>();
        }

        /// <summary>
        /// Add all the items referenced by only this item, not by the children.
        /// This function is mainly used for the optimizer to delete referenced items.
        /// </summary>
        /// <param name="items">All items referenced by this item will be added to this list.</param>
        internal virtual void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
        }

        public IModule Module
        {
            get { return mModule; }
        }

        public virtual IDatabase Database
        {
            get { return DatabaseInternal; }
        }

        internal Database DatabaseInternal
        {
            // The null-conditional makes this null when there is no module.
            get { return (Database)mModule?.Database; }
        }

        /// <summary>
        /// Check if this item is equal to another item. Optionally the item names can be ignored.
        /// </summary>
        public virtual bool IsEqual(INamedItem item, bool ignoreName=false)
        {
            // With ignoreName set, any non-null item is equal at this level; subclasses add their
            // own field checks.
            if (item == null)
            {
                return false;
            }
            return (ignoreName || Comparison.AreEqual(mName, item.Name));
        }

        /// <summary>
        /// Implementation of IComparable&lt;T&gt;, which compares only the name.
        /// </summary>
        /// <param name="other">Object of same type to compare with.</param>
        /// <returns></returns>
        public int CompareTo(INamedItem other)
        {
            // Ordinal and case-sensitive, so "ABC" sorts before "abc". Other naming rules do not
            // apply here.
            return string.CompareOrdinal(mName, other.Name);
        }

        public virtual ushort GetMinimalASAP2Version()
        {
            // Items with long names only fit in ASAP2 1.6.
            return (mName.Length > 255) ? Defines.VersionNumberAsap160 : Defines.VersionNumberAsap140;
        }
    }
}
