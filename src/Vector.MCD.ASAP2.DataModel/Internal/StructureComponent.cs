/*
 * Models one member of a structure typedef: its name, a by-name reference to the member's typedef,
 * an address offset, an optional symbol link, and array dimensions held in a
 * MultiDimensionalArray. The typedef reference starts as a name only. SolveTypedefReferences looks
 * that name up in the module, stores the found item, and reports an error when the name is not
 * found. Renaming goes through the owning StructureTypedef so it can remove the component and
 * re-add it under the new name. Dependency checks, referenced-item collection and typedef lookups
 * read only the resolved item, so they see no typedef until the reference is solved.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;
using IVariable = Vector.MCD.ASAP2.DataModel.Interface.IVariable;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class StructureComponent : NamedItem, IStructureComponent
    {
        /// <summary>
        /// Owning structure. Renames go through it, and it is reported as the item that references
        /// this component's typedef.
        /// </summary>
        private readonly StructureTypedef mParentStructure;
        private readonly NamedReference mTypedefRef;
        /// <summary>
        /// Holds the dimensions, index mode and address type; the IndexMode and AddressType
        /// properties only forward to it.
        /// </summary>
        private readonly MultiDimensionalArray mMultiDimArray = new MultiDimensionalArray();

        #region Construction
        /// <summary>
        /// The base constructor reads structure.Module, so structure must not be null. The typedef
        /// is only named here and stays unresolved until SolveTypedefReferences or the Typedef
        /// setter stores an item.
        /// </summary>
        internal StructureComponent(StructureTypedef structure, string name, string typedefName)
            : base(name, structure.Module)
        {
            mTypedefRef = new NamedReference(typedefName, ReferenceType.Typedef);
            AddressOffset = 0;
            mParentStructure = structure;

            IndexMode = IndexMode.Unknown;
            SymbolLink = null;
            // Direct is the default; GetMinimalASAP2Version raises the version to 171 for any
            // other address type.
            AddressType = AddressType.Direct;
        }
        #endregion

        #region IStructureComponent
        public string TypedefName
        {
            get { return mTypedefRef.Name; }
            set
            {
                mTypedefRef.Name = value;
            }
        }

        public ITypedef Typedef
        {
            // Yields null while the reference is unresolved.
            get { return mTypedefRef.Item as ITypedef; }
            set { mTypedefRef.Item = value; }
        }

        public uint AddressOffset { get; set; }

        public string SymbolLink { get; set; }

        public IndexMode IndexMode
        {
            get { return mMultiDimArray.IndexMode; }
            set { mMultiDimArray.IndexMode = value; }
        }

        public AddressType AddressType
        {
            get { return mMultiDimArray.AddressType; }
            set { mMultiDimArray.AddressType = value; }
        }

        public IEnumerable<ushort> Dimensions { get { return mMultiDimArray.Dimensions; } }

        public uint TotalNumberOfElements { get { return mMultiDimArray.TotalNumberOfElements; } }

        public void ResetDimensions()
        {
            mMultiDimArray.ResetDimensions();
        }

        public void AddDimension(ushort dimension)
        {
            mMultiDimArray.AddDimension(dimension);
        }
        #endregion

        #region INamedItem
        /// <summary>
        /// The typedef is compared by name, not by the resolved item, so a resolved component and
        /// an unresolved one naming the same typedef can still be equal.
        /// </summary>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;

            // Other IStructureComponent implementations always compare unequal, because the
            // private fields of both sides are read.
            var component = item as StructureComponent;
            if (component == null)
                return false;

            if (!Comparison.AreEqual(mTypedefRef.Name, component.mTypedefRef.Name))
                return false;
            if (AddressOffset != component.AddressOffset) 
                return false; 
            if (IndexMode != component.IndexMode) 
                return false; 
            if (AddressType != component.AddressType) 
                return false; 
            if (!Comparison.AreEqual(SymbolLink, component.SymbolLink)) 
                return false;
            if (!mMultiDimArray.IsEqual(component.mMultiDimArray))
                return false;

            return true;
        }

        /// <summary>
        /// Setting the name directly would leave the parent's collection holding the component
        /// under its old name.
        /// </summary>
        public override void ChangeName(string newName)
        {
            mParentStructure.RenameComponent(this, newName);
        }

        #endregion


        /// <summary>
        /// Returns true without a lookup when the typedef is already resolved. Errors and
        /// modifications are reported against itemForMessages, not against the component.
        /// </summary>
        public bool SolveTypedefReferences(Module module, INamedBaseItem itemForMessages)
        {
            bool success = true;
            if (mTypedefRef.Item == null)
            {
                ITypedef type = module.FindTypedef(mTypedefRef.Name);
                if (type == null)
                {
                    string typeDefText = Resources.kStrTypedef;
                    string msg = string.Format(Resources.kStrMissingTypeDefinition, typeDefText, itemForMessages.Name, mTypedefRef.Name);
                    module.NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, itemForMessages, msg);
                    success = false;
                }
                else
                {
                    mTypedefRef.Item = type;
                    module.NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                }
            }
            return success;
        }

        #region Internal methods
        internal void ResetAllReferences()
        {
            mTypedefRef.ResetItem(true);
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            if (mTypedefRef.Item != null)
                items.Add(mTypedefRef.Item);
        }

        /// <summary>
        /// This methods clones a <see cref="StructureComponent"/>.
        /// </summary>
        /// <returns>The created copy.</returns>
        public StructureComponent Clone(StructureTypedef parentStructure)
        {
            // Only the typedef name is carried over, not the resolved item, so the clone needs
            // SolveTypedefReferences before Typedef returns anything.
            var copy = new StructureComponent(parentStructure, mName, mTypedefRef.Name)
                {
                    AddressOffset = AddressOffset,
                    IndexMode = IndexMode,
                    SymbolLink = SymbolLink,
                    AddressType = AddressType
                };
            copy.mMultiDimArray.Copy(mMultiDimArray);
            return copy;
        }

        /// <summary>
        /// Example: base gives 160 and SymbolLink is "x", so the result is 171. A base result of
        /// 171 or more is kept unchanged.
        /// </summary>
        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();

            if (version < 171 && !string.IsNullOrEmpty(SymbolLink))
                version = 171;

            if (version < 171 && AddressType != AddressType.Direct)
                version = 171;

            return version;
        }
        #endregion


        #region Internal methods
        internal bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            // An unresolved typedef counts as no dependency. The set of checked variables is
            // passed through unchanged.
            var actTypedef = mTypedefRef.Item as Typedef;
            if ((actTypedef != null) && (actTypedef.IsDependentOnVariable(variable, alreadyCheckedVariables)))
                return true;
            return false;
        }

        internal uint GetTotalDimension()
        {
            return mMultiDimArray.TotalNumberOfElements;
        }

        internal void ReplaceTypedefReference(Typedef oldTypedef, Typedef newTypedef)
        {
            // Compares by reference. The stored typedef name is not updated to the new typedef's
            // name.
            if (mTypedefRef.Item == oldTypedef)
                mTypedefRef.Item = newTypedef;
        }

        internal void GetReferencingItemsForTypedefs(Dictionary<ITypedef, ICollection<INamedBaseItem>> referencingItems)
        {
            // Only keys the caller has already put in the dictionary are filled. The parent
            // structure, not the component, is added as the referencing item.
            var key = mTypedefRef.Item as ITypedef;
            ICollection<INamedBaseItem> items;
            if (key != null && referencingItems.TryGetValue(key, out items))
            {
                items.Add(mParentStructure);
            }
        }
        #endregion
    }
}
