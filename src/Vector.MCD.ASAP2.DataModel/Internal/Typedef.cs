/*
 * Abstract base for the type definitions of a module, supplying defaults that derived types
 * override: not scalar, unknown variable and MC type, no components, no dependencies, size zero
 * and reference hooks that do nothing. It also holds the shared logic for deletion, moving between
 * modules, the minimal ASAP2 version and expanding component name lists by array dimensions.
 * Recursive checks such as HasComponentType start at a public method that creates a fresh visited
 * set and then go through the virtual internal overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal abstract class Typedef : NamedBaseItem, ITypedef
    {
        internal Typedef(string name, string comment, UInt16 partialDatabaseIndex, IModule module) : base(name, comment, partialDatabaseIndex, module)
        {
        }

        /// <summary>
        /// Replaces the owner without asking any module to move the item, unlike MoveToModule; a
        /// non-Module argument leaves mModule null.
        /// </summary>
        internal virtual void SetModule(IModule module)
        {
            mModule = module as Module;
        }

        #region ITypedef members

        public virtual bool IsScalarValue
        {
            get { return false; }
        }

        public override ObjectType ObjectType
        {
            get { return ObjectType.Typedef; }
        }

        public override string ObjectTypeName
        {
            get { return DataModel.Properties.Resources.kStrTypedef; }
        }

        public virtual VariableType VariableType
        {
            get { return VariableType.Unknown; }
        }

        public virtual MCType MCType
        {
            get { return MCType.Unknown; }
        }

        /// <summary>
        /// A null or empty name both count as unnamed.
        /// </summary>
        public bool HasName()
        {
            return !String.IsNullOrEmpty(mName);
        }

        /// <summary>
        /// A new visited set for each top-level call lets overrides stop on cyclic typedefs; the
        /// base overload always answers false.
        /// </summary>
        public bool HasComponentType(ITypedef typeDefinition)
        {
            HashSet<ITypedef> alreadyCheckedTypedefs = new HashSet<ITypedef>();
            return HasComponentType(typeDefinition, alreadyCheckedTypedefs);
        }

        #endregion

        /// <summary>
        /// keepReferenceNames is not passed on: references to this typedef are replaced with null
        /// through ReplaceTypedefReferences before the item is deleted.
        /// </summary>
        public override void DeleteFromDatabase(bool keepReferenceNames, bool keepReferencesUntouched)
        {
            if (!keepReferencesUntouched)
            {
                mModule.ReplaceTypedefReferences(this, null);
            }
            mModule.DeleteNamedItem(this);
        }


        public override void MoveToModule(IModule module, string newName)
        {
            mModule.MoveNamedItem(this, module as Module, newName);
            mModule = module as Module;
        }

        /// <summary>
        /// A named typedef needs at least VersionNumberAsap170, except AxisDescription; unnamed
        /// typedefs keep the base result.
        /// </summary>
        public override UInt16 GetMinimalASAP2Version()
        {
            var minimalVersion = base.GetMinimalASAP2Version();

            if (minimalVersion < Defines.VersionNumberAsap170)
            {
                if (HasName())
                {
                    if (!(this is AxisDescription))
                    {
                        minimalVersion = Defines.VersionNumberAsap170;
                    }
                }
            }

            return minimalVersion;
        }

        #region internal methods
        internal virtual bool HasComponentType(ITypedef typeDefinition, HashSet<ITypedef> alreadyCheckedTypedefs)
        {
            return false;
        }
        
        public virtual void SolveTypedefReferences()
        { }

        /// <summary>
        /// Expands the list in place, one dimension at a time: n entries with dimension d become
        /// n*d, built by repeating the current block d times and appending "[i]" to every entry in
        /// block i. For example, [a, b] with dimensions [2, 3] first becomes a[0], b[0], a[1],
        /// b[1], and then twelve entries ending in [0], [1] or [2]. A dimension of 0 changes
        /// nothing, and the result is true whenever dimensions is not empty.
        /// </summary>
        public static bool ExtendNameListByDimensions(ref List<VariableComponentInformation> components, List<UInt16> dimensions)
        {
            int currCount = components.Count;

            for (int currDim = 0; currDim < dimensions.Count; currDim++)
            {
                var numberOfComponents = dimensions[currDim];

                // Starts at 1 because the existing entries already form block 0.
                for (UInt16 i = 1; i < numberOfComponents; i++)
                {
                    for (int j = 0; j < currCount; j++)
                    {
                        components.Add(new VariableComponentInformation(components[j]));
                    }
                }

                for (UInt16 i = 0; i < numberOfComponents; i++)
                {
                    var componentIndex = String.Format("[{0}]", i);
                    // Block i starts at currCount * i, because every block is as long as the list
                    // was before this dimension.
                    var firstCmpInMixIndex = currCount * i;

                    for (int j = 0; j < currCount; j++)
                    {
                        var component = components[j + firstCmpInMixIndex];

                        component.Name = component.Name + componentIndex;
                    }
                }

                // The grown list becomes the block that the next dimension repeats.
                currCount = components.Count();
            }

            return dimensions.Any();
        }

        /// <summary>
        /// The base typedef has no components, so it leaves the list unchanged and returns false.
        /// </summary>
        public virtual bool ExtendNameListByComponents(ref List<VariableComponentInformation> components, bool addBaseName)
        {
            return false;
        }

        internal virtual bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            return false;
        }

        public virtual void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences, INamedBaseItem affectedItem)
        {
        }

        /// <summary>
        /// Only Comment is copied here; derived types are expected to extend this.
        /// </summary>
        public virtual void Copy(ITypedef typeDefinition)
        {
            Comment = typeDefinition.Comment;
        }

        /// <summary>
        /// The base size is 0 regardless of startAddress.
        /// </summary>
        internal virtual UInt32 GetObjectSize(UInt32 startAddress)
        {
            return 0;
        }

        internal virtual void ReplaceConversionMethod(ConversionMethod oldConversion, ConversionMethod newConversion, bool keepReferenceName)
        {}

        internal virtual void ReplaceTypedefReference(Typedef oldTypedef, Typedef newTypedef)
        {}

        internal virtual void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
        }

        internal virtual void SolveThisReferences(INamedBaseItem itemForMessages, String instanceName, String componentName)
        {}

        internal virtual bool UsesConversionMethod(IConversionMethod conversion)
        {
            return false;
        }

        internal virtual void GetReferencingItemsForConversionMethods(Dictionary<IConversionMethod, List<Tuple<INamedItem, INamedBaseItem>>> referencingItems, INamedBaseItem affectedItem)
        {
        }

        internal virtual void GetReferencingItemsForRecordLayouts(Dictionary<IRecordLayout, ICollection<INamedBaseItem>> referencingItems, INamedBaseItem item)
        {
        }

        internal virtual void GetReferencingItemsForTypedefs(Dictionary<ITypedef, ICollection<INamedBaseItem>> referencingItems)
        {}


        #endregion
    }

}
