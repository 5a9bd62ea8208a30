using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;
using IVariable = Vector.MCD.ASAP2.DataModel.Interface.IVariable;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class StructureTypedef : Typedef, IStructureTypedef
    {
        #region Fields
        private readonly NamedItemCollection<StructureComponent> mComponents;
        #endregion

        #region Construction
        /// <summary>
        /// The constructor initializes a new <see cref="StructureTypedef"/>.
        /// </summary>
        internal StructureTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            // A new structure starts with no size, direct addressing, no consistent exchange and
            // no symbol link until these are set or copied.
            ConsistentExchange = false;
            AddressType = AddressType.Direct;
            Size = 0;
            SymbolLink = null;

            mComponents = new NamedItemCollection<StructureComponent>();
        }
        #endregion

        #region IStructureTypedef

        /// <summary>
        /// Measurement and Calibration components are combined across the whole structure. The
        /// first component of any other type decides the result at once. Both kinds give Mixed, and
        /// no classified component (including an empty structure) gives Unknown.
        /// </summary>
        public override MCType MCType
        {
            get
            {
                var measurementFound = false;
                var calibrationFound = false;

                foreach (StructureComponent component in mComponents.Enumerate())
                {
                    // Components with no resolved Typedef are skipped and do not affect the
                    // result.
                    var typedef = component.Typedef as Typedef;
                    if (typedef != null && !typedef.HasComponentType(this)) //prevent recursion (e.g. type A referencing type B which referenced type A)
                    {
                        MCType mcType = typedef.MCType;
                        switch (mcType)
                        {
                            case MCType.Measurement:
                                measurementFound = true;
                                break;
                            case MCType.Calibration:
                                calibrationFound = true;
                                break;
                            default:
                                return mcType;
                        }
                    }
                }

                if (measurementFound)
                    return calibrationFound ? MCType.Mixed : MCType.Measurement;

                return calibrationFound ? MCType.Calibration : MCType.Unknown;
            }
        }

        public override VariableType VariableType { get { return VariableType.Structure; } }
        
        public uint Size { get; set; }

        public AddressType AddressType { get; set; }

        public bool ConsistentExchange { get; set; }

        public string SymbolLink { get; set; }

        public IEnumerable<IStructureComponent> Components { get { return mComponents.Enumerate(); } }

        /// <summary>
        /// A suffix is added to the base name until the name is free: "Speed" becomes
        /// "Speed_Copy1", then "Speed_Copy2". Suffixes do not pile up, because each try starts
        /// again from baseName.
        /// </summary>
        public string GetUniqueComponentName(string baseName)
        {
            var retVal = baseName;
            var suffix = 1u;
            while (mComponents.ContainsKey(retVal))
            {
                var sufBase = string.Format(@"_Copy{0}", suffix++);
                retVal = baseName + sufBase;
            }
            return retVal;
        }

        public IStructureComponent CreateStructureComponent(string name, string typedefName)
        {
            var component = new StructureComponent(this, name, typedefName);
            mComponents.Add(component);
            return component;
        }

        public void AddStructureComponent(IStructureComponent component)
        {
            mComponents.Add(component as StructureComponent);
        }

        public void RemoveStructureComponent(IStructureComponent component)
        {
            mComponents.Remove(component as StructureComponent);
        }

        #endregion

        #region INamedItem
        /// <summary>
        /// <see cref="IComparable.CompareTo(object)"/>
        /// </summary>
        /// <remarks>This method compares multiple structures including their components.</remarks>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;

            var structure = item as StructureTypedef;
            if (structure == null)
                return false;
            if (Size != structure.Size)
                return false;
            if (ConsistentExchange != structure.ConsistentExchange)
                return false;
            if (AddressType != structure.AddressType)
                return false;
            if (!Comparison.AreEqual(SymbolLink, structure.SymbolLink))
                return false;
            if (mComponents.Count != structure.mComponents.Count)
                return false;
            var thisList = Components.ToList();
            var otherList = structure.Components.ToList();
            // Components are compared by position, so equal sets in a different order are not
            // equal. The earlier count check keeps otherList indexing in range.
            for (var i = 0; i < thisList.Count; i++)
            {
                if (!thisList[i].IsEqual(otherList[i], false))
                    return false;
            }
            return true;
        }

        public override INamedBaseItem CreateCopy(string newName)
        {
            // Copy overwrites everything the constructor set, including the structure properties
            // and components.
            var retVal = new StructureTypedef(newName, Comment, PartialDatabaseIndex, mModule);
            retVal.Copy(this);
            return retVal;
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Direct components are checked first. This typedef is then marked as visited before
        /// descending, so a cycle of types ends instead of recursing forever.
        /// </summary>
        internal override bool HasComponentType(ITypedef typeDefinition, HashSet<ITypedef> alreadyCheckedTypedefs)
        {
            foreach (StructureComponent actComponent in mComponents.Enumerate())
            {
                if ((actComponent.Typedef as Typedef) == typeDefinition)
                    return true;
            }
            alreadyCheckedTypedefs.Add(this);
            foreach (StructureComponent actComponent in mComponents.Enumerate())
            {
                var actTypedef = actComponent.Typedef as Typedef;
                if ((actTypedef != null) && !alreadyCheckedTypedefs.Contains(actTypedef) && (actTypedef.HasComponentType(typeDefinition, alreadyCheckedTypedefs)))
                    return true;
            }
            return false;
        }

        public override void SolveTypedefReferences()
        {
            foreach (StructureComponent component in mComponents.Enumerate())
            {
                component.SolveTypedefReferences(mModule, this);
            }
        }

        #region ExtendNameListByComponents
        /// <summary>
        /// This method is used to extend a given list of name parts with the name parts of my 
        /// components. It is recursively used to create a complete list of all names of components.
        /// <para>
        /// Imagine that you have the following structure:<br/>
        /// Struct1 {<br/>
        ///     U32 UnitA;<br/>
        ///     S16 UnitB;<br/>
        /// }<br/>
        /// var1 of type Struct1 <br/>
        /// var2 of type sint<br/>
        /// var3 of type Struct1<br/>
        /// <br/>
        /// Then the method could be called with a list that contains 3 NameInformation items<br/>
        /// - NamePart1 = var1, Typedef1 = null, Variable = var1<br/>
        /// - NamePart1 = var2, Typedef1 = sint, Variable = var2<br/>
        /// - NamePart1 = var3, Typedef1 = null, Variable = var3<br/>
        /// <br/>
        /// This list gets extended by the components to the following items:<br/>
        /// - NamePart1 = var1.UnitA, Typedef1 = U32, Variable = var1<br/>
        /// - NamePart1 = var2, Typedef1 = sint, Variable = var2<br/>
        /// - NamePart1 = var3.UnitA, Typedef1 = U32, Variable = var3<br/>
        /// - NamePart1 = var1.UnitB, Typedef1 = S16, Variable = var1<br/>
        /// - NamePart1 = var2, Typedef1 = sint, Variable = var2<br/>
        /// - NamePart1 = var3.UnitB, Typedef1 = S16, Variable = var3<br/>
        /// </para>
        /// </summary>
        /// <param name="nameList">
        /// A list of name parts. The name parts are treated differently when this method is
        /// called recursively. Usually, the first item would have no name part, because we are 
        /// just constructing the list of name parts of the component names and the instance name 
        /// is added outside of this method.
        /// 
        /// When used recursively, e.g. variable var1 consists of typedef Struct1, which itself has
        /// components (var1.UnitA, var1.UnitB), then the returned list would look like this:
        /// - var1.UnitA
        /// - var1.UnitB
        /// 
        /// This is ok but now the name parts are missing the name of variable var1:
        /// We need names like this: var1.UnitA.
        /// 
        /// Therefore the name parts for variable var1 are set up with an empty string. The variable
        /// and its datatype itself are added in the method that is called recursively.
        /// After finishing with the name parts, the information of the variable and its datatype
        /// are inserted at position 0.
        /// 
        /// In this example the list would then look like this:
        /// - var1
        /// - var1.UnitA
        /// - var1.UnitB
        /// </param>
        /// <returns>False if there were no component names. This list would be useless.</returns>
        public override bool ExtendNameListByComponents(ref List<VariableComponentInformation> nameList, bool addBaseName)
        {
            // With no components, nameList is left untouched and false tells the caller there is
            // nothing to expand.
            if (mComponents.Count <= 0)
                return false;

            var componentNameList = new List<List<VariableComponentInformation>>();
            for (var i = 0; i < mComponents.Count; i++)
            {
                componentNameList.Add(new List<VariableComponentInformation>());
            }

            var index = 0;
            foreach (StructureComponent component in mComponents.Enumerate())
            {
                // The leading dot lets this part be appended directly to the parent name, so
                // "var1" + ".UnitA" gives "var1.UnitA".
                var namePart = ".";
                namePart += component.Name;

                var compEntry = new VariableComponentInformation(null, namePart, component.Typedef as Typedef);
                componentNameList[index].Add(compEntry);

                var list = componentNameList[index];
                // Dimension entries go into this component's list before any nested component
                // names are added to it.
                ExtendNameListByDimensions(ref list, component.Dimensions.ToList());

                var newTypedef = component.Typedef as Typedef;
                if (newTypedef != null)
                {
                    // A type that contains itself is not expanded, which keeps the recursion
                    // finite.
                    if (!newTypedef.HasComponentType(newTypedef)) //prevent recursion (e.g. type A referencing type B which referenced type A)
                    {
                        newTypedef.ExtendNameListByComponents(ref list, true);
                    }
                    // Non-structure arrays with more than one element also get an entry under the
                    // bare component name that stands for the whole array. It is added after the
                    // per-element entries.
                    if (component.GetTotalDimension() > 1 && !(newTypedef is StructureTypedef))
                    { //Insert additional measurement here for the whole array - can either be a calibration or a measurement variable
                        componentNameList[index].Add(new VariableComponentInformation(null, namePart, newTypedef));
                    }
                }
                index++;
            }//foreach component

            // The count is taken before the loop because entries are appended to nameList while
            // iterating. Only the original entries are extended, and they stay in the list ahead
            // of the new ones.
            var numberOfNameParts = nameList.Count();
            // The order is: each original entry, then each component, then that component's
            // sub-entries. For ["var1"] with components UnitA and UnitB, the list becomes ["var1",
            // "var1.UnitA", "var1.UnitB"].
            for (var j = 0; j < numberOfNameParts; j++)
            {
                for (var i = 0; i < mComponents.Count(); i++)
                {
                    for (var k = 0; k < componentNameList[i].Count(); k++)
                    {
                        var name = nameList[j].Name;
                        name += componentNameList[i][k].Name;
                        var localTypedef = componentNameList[i][k].Typedef;
                        nameList.Add(new VariableComponentInformation(nameList[j].Variable, name, localTypedef));
                    }
                }
            }

            return true;
        }

        #endregion

        internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            if (base.IsDependentOnVariable(variable, alreadyCheckedVariables))
                return true;
            // The component check runs only when the base check fails, and it stops at the first
            // dependent component.
            return mComponents.Enumerate().Any(component => component.IsDependentOnVariable(variable, alreadyCheckedVariables));
        }

        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);

            // Existing components are cleared even when the source is not a structure, which
            // leaves this typedef with no components.
            mComponents.Clear();
            var otherStruct = typeDefinition as StructureTypedef;
            if (otherStruct != null)
            {
                Size = otherStruct.Size;
                ConsistentExchange = otherStruct.ConsistentExchange;
                AddressType = otherStruct.AddressType;
                SymbolLink = otherStruct.SymbolLink;
                foreach (StructureComponent component in otherStruct.mComponents.Enumerate())
                {
                    // Components are cloned with this structure as parent, so the copy shares no
                    // components with the source.
                    mComponents.Add(component.Clone(this));
                }
            }
        }

        /// <summary>
        /// The result is the furthest end of any component relative to startAddress, not a sum of
        /// sizes. Gaps between components count, but the Size property is not used. For start
        /// 0x100, a 4-byte component at offset 0 and a 2-byte one at offset 4 end at 0x104 and
        /// 0x106, which gives 6. An empty structure gives 0.
        /// </summary>
        internal override uint GetObjectSize(uint startAddress)
        {
            var objectSize = startAddress;
            foreach (StructureComponent component in mComponents.Enumerate())
            {
                var typedef = component.Typedef as Typedef;
                if (typedef != null)
                {
                    // The nested size is computed from the absolute position, so inner structures
                    // measure from their own start.
                    var offsetPosition = startAddress + component.AddressOffset;
                    var usedUpSize = offsetPosition + typedef.GetObjectSize(offsetPosition);

                    if (usedUpSize > objectSize)
                        objectSize = usedUpSize;
                }
            }
            return objectSize - startAddress;
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();
            foreach (StructureComponent component in mComponents.Enumerate())
            {
                // The structure needs the highest version that any of its components needs.
                version = Math.Max(version, component.GetMinimalASAP2Version());
            }
            // A non-empty SymbolLink raises the minimum version to 171 when nothing else already
            // requires more.
            if (version < 171 && !string.IsNullOrEmpty(SymbolLink))
                version = 171;
            return version;
        }

        //end internal methods
        #endregion
        #region Internal methods
        internal void RenameComponent(StructureComponent component, string newName)
        {
            // The collection is keyed by name, so the component is taken out under its old name
            // and put back under the new one. Renaming it in place would leave it filed under the
            // stale key.
            mComponents.Remove(component);
            component.Name = newName;
            mComponents.Add(component);
        }
        internal override void ReplaceTypedefReference(Typedef oldTypedef, Typedef newTypedef)
        {
            foreach (StructureComponent actComponent in mComponents.Enumerate())
            {
                actComponent.ReplaceTypedefReference(oldTypedef, newTypedef);
            }
        }

        internal override void SolveThisReferences(INamedBaseItem itemForMessages, string instanceName, string componentName)
        {
            foreach (StructureComponent actComponent in mComponents.Enumerate())
            {
                var actTypedef = actComponent.Typedef as Typedef;
                //ResolveTypedefReferences called this method before, so we can stop the recursion here
                if (actTypedef != null && !actTypedef.HasComponentType(this))
                {
                    string compInstance = instanceName;
                    // The instance path grows one level per call. ("var1", "") passes ("var1",
                    // "UnitA") down, and that passes ("var1.UnitA", "X") further down.
                    if (componentName != string.Empty)
                    {
                        compInstance += ".";
                        compInstance += componentName;
                    }
                    actTypedef.SolveThisReferences(itemForMessages, compInstance, actComponent.Name);
                }
            }
        }

        internal override void GetReferencingItemsForTypedefs(Dictionary<ITypedef, ICollection<INamedBaseItem>> referencingItems)
        {
            foreach (StructureComponent actComponent in mComponents.Enumerate())
            {
                actComponent.GetReferencingItemsForTypedefs(referencingItems);
            }
        }
        #endregion
        #region Internal methods

        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            foreach (StructureComponent actComponent in mComponents.Enumerate())
            {
                actComponent.ResetAllReferences();
            }
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            foreach (StructureComponent comp in mComponents.Enumerate())
            {
                comp.GetItemsReferencedByMe(items);
            }
        }
        #endregion
    }
}
