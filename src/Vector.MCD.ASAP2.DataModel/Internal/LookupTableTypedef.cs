/*
 * Type definition for table-shaped characteristics that owns an ordered list of axis descriptions
 * next to what it inherits from CharacteristicTypedef. Almost every override first runs the base
 * behaviour and then forwards the same call to each axis, including module moves, reference
 * solving and replacement, and dependency and conversion queries. A position in the list is
 * meaningful: index i is the axis number used for record-layout lookups, sizes and generated axis
 * names. Copying takes two steps: CreateCopy first adds placeholder axes to fix the count, then
 * Copy swaps them for renamed clones of the source's axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class LookupTableTypedef : CharacteristicTypedef, ILookupTableTypedef
    {
        /// <summary>
        /// Not readonly because Copy swaps in a freshly built list.
        /// </summary>
        private List<AxisDescription> mAxes;
        private readonly VariableType mVariableType;

        internal LookupTableTypedef(VariableType variableType, string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            mVariableType = variableType;
            mAxes = new List<AxisDescription>();
        }

        public override void MoveToModule(IModule module, string newName)
        {
            base.MoveToModule(module, newName);
            foreach (AxisDescription axis in mAxes)
            {
                axis.SetModule(module);
            }
        }

        internal override void SetModule(IModule module)
        {
            base.SetModule(module);
            foreach (AxisDescription axis in mAxes)
            {
                axis.SetModule(module);
            }
        }

        public override VariableType VariableType
        {
            get { return mVariableType; }
        }

        /// <summary>
        /// Exposes the live list, so enumerating it later reflects added, replaced or cleared axes.
        /// </summary>
        public IEnumerable<IAxisDescription> Axes
        {
            get { return mAxes.AsEnumerable(); }
        }

        /// <summary>
        /// Copy fills only as many axes as already exist. One placeholder FixAxis is therefore
        /// added per source axis first: a source with 2 axes yields 2 "dummy" axes, which Copy then
        /// replaces with clones.
        /// </summary>
        public override INamedBaseItem CreateCopy(string newName)
        {
            var copy = new LookupTableTypedef(VariableType, newName, Comment, PartialDatabaseIndex, mModule);
            for (int i = 0; i < mAxes.Count; i++)
            {
                copy.CreateAxisDescription(AxisType.FixAxis, "dummy");
            }
            copy.Copy(this);
            return copy;
        }

        /// <summary>
        /// Axes are compared pairwise in list order with their names ignored, since Copy renames
        /// axes after the owning typedef.
        /// </summary>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;
            var other = item as LookupTableTypedef;
            if (other == null)
                return false;
            if (mVariableType != other.mVariableType)
                return false;
            if (mAxes.Count != other.mAxes.Count)
                return false;
            for (int i = 0; i < mAxes.Count; i++)
            {
                if (!mAxes[i].IsEqual(other.mAxes[i], true))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null for negative or too-large indexes rather than throwing.
        /// </summary>
        public IAxisDescription GetAxisDescription(int number)
        {
            if (number >= 0 && number < mAxes.Count)
            {
                return mAxes[number];
            }
            return null;
        }

        public IAxisDescription CreateAxisDescription(AxisType axisType, string name)
        {
            AxisDescription axis = CreateAxisDescriptionInternal(axisType, name, mModule);
            mAxes.Add(axis);
            return axis;
        }

        /// <summary>
        /// Any other AxisType yields null; IsDependentOnVariable and GetObjectSize skip null
        /// entries.
        /// </summary>
        public static AxisDescription CreateAxisDescriptionInternal(AxisType axisType, string name, Module module)
        {
            switch (axisType)
            {
                case AxisType.StandardAxis:
                    return new StandardAxis(name, module);
                case AxisType.FixAxis:
                    return new FixAxis(name, module);
                case AxisType.CommonAxis:
                    return new CommonAxis(name, module);
                case AxisType.RescaleAxis:
                    return new RescaleAxis(name, module);
                case AxisType.CurveAxis:
                    return new CurveAxis(name, module);
                default:
                    return null;
            }
        }

        public override void DetermineDataTypeFromLayout(INamedBaseItem itemForMessages, string objectTypeString)
        {
            base.DetermineDataTypeFromLayout(itemForMessages, objectTypeString);
            var recordLayout = mRecordLayout.Item as RecordLayout;
            if (recordLayout != null)
            {
                // Only the first five axes are consulted, each with its index as the axis number
                // for the layout.
                for (int i = 0; i < 5; i++)
                {
                    var axis = GetAxisDescription(i) as AxisDescription;
                    if (axis != null)
                    {
                        axis.GetDataTypeFromLayout(recordLayout, (byte)i, itemForMessages, objectTypeString);
                    }
                }
            }
        }

        internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            if (base.IsDependentOnVariable(variable, alreadyCheckedVariables))
                return true;
            // Null axes are skipped; Any stops at the first axis that depends on the variable.
            return mAxes.Where(axis => axis != null)
                        .Any(axis => axis.IsDependentOnVariable(variable, alreadyCheckedVariables));
        }

        public override void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences, INamedBaseItem affectedItem)
        {
            base.GetReferencesToVariables(variableReferences, affectedItem);
            foreach (AxisDescription axis in mAxes)
            {
                axis.GetReferencesToVariables(variableReferences, affectedItem);
            }
        }

        /// <summary>
        /// The result is the highest version required by the typedef or any axis, e.g. base 160 and
        /// axes 150 and 170 give 170.
        /// </summary>
        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();
            foreach (AxisDescription axis in mAxes)
            {
                version = Math.Max(version, axis.GetMinimalASAP2Version());
            }
            return version;
        }

        /// <summary>
        /// The new axis takes the old one's position, so its axis number is kept. Nothing happens
        /// if oldAxis is not in the list or newAxis is null.
        /// </summary>
        public void ReplaceAxisDescription(IAxisDescription oldAxis, IAxisDescription newAxis)
        {
            if (Enumerable.Contains<IAxisDescription>(mAxes, oldAxis) && newAxis != null)
            {
                int index = mAxes.IndexOf(oldAxis as AxisDescription);
                mAxes.RemoveAt(index);
                mAxes.Insert(index, newAxis as AxisDescription);
            }
        }

        public void RemoveAllAxisDescriptions()
        {
            mAxes.Clear();
        }

        /// <summary>
        /// The axis count stays this typedef's own count, not the source's. Example: this has 3
        /// axes and the source has 2, so slots 0 and 1 become renamed clones of the source axes and
        /// slot 2 keeps its current axis. Source axes beyond the count are ignored.
        /// </summary>
        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);
            int axisCount = mAxes.Count;
            var newAxes = new List<AxisDescription>();
            var source = typeDefinition as LookupTableTypedef;
            if (source != null)
            {
                for (int i = 0; i < axisCount; i++)
                {
                    var sourceAxis = source.GetAxisDescription(i) as AxisDescription;
                    if (sourceAxis != null)
                    {
                        AxisDescription clone = sourceAxis.Clone();
                        // Each clone is named after this typedef plus its axis index, so clones
                        // stay distinct from the source's axes.
                        clone.Name = string.Format("{0} ({1}-axis)", mName, AxisDescription.GetAxisIndex((byte)i));
                        newAxes.Add(clone);
                    }
                }
            }
            // Fills the remaining slots with the existing axes; this also covers a source that is
            // not a LookupTableTypedef.
            for (int i = newAxes.Count; i < axisCount; i++)
            {
                newAxes.Add(mAxes[i]);
            }
            mAxes = newAxes;
        }

        internal override uint GetObjectSize(uint address)
        {
            var recordLayout = mRecordLayout.Item as RecordLayout;
            if (recordLayout != null)
            {
                // A missing or null axis counts as dimension 1. Two axes with MaxDimension 8 and 4
                // give GetMaxSize(8, 4, 1, 1, 1, address).
                Func<int, ushort> dimension = index =>
                    (ushort)(mAxes.Count <= index || mAxes[index] == null ? 1 : mAxes[index].MaxDimension);
                return recordLayout.GetMaxSize(dimension(0), dimension(1), dimension(2), dimension(3), dimension(4), address);
            }
            // Without a resolved record layout, the size falls back to the byte count of the data
            // type.
            return VDataType.ByteCount(mDataType);
        }

        internal override void ReplaceConversionMethod(ConversionMethod oldConversion, ConversionMethod newConversion, bool keepReferenceName)
        {
            base.ReplaceConversionMethod(oldConversion, newConversion, keepReferenceName);
            foreach (AxisDescription axis in mAxes)
            {
                axis.ReplaceConversionMethod(oldConversion, newConversion, keepReferenceName);
            }
        }

        internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
            foreach (AxisDescription axis in mAxes)
            {
                axis.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
            }
        }

        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            foreach (AxisDescription axis in mAxes)
            {
                axis.ResetAllReferences();
            }
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            foreach (AxisDescription axis in mAxes)
            {
                axis.GetItemsReferencedByMe(items);
            }
        }

        internal override bool SolveReferences(INamedBaseItem itemForMessages, string objectTypeString)
        {
            // Every axis is still solved after a failure, so all unresolved references are
            // reported in one pass.
            bool result = base.SolveReferences(itemForMessages, objectTypeString);
            foreach (AxisDescription axis in mAxes)
            {
                if (!axis.SolveReferences(itemForMessages, objectTypeString))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Passes the instance and component names to every axis.
        /// </summary>
        internal override void SolveThisReferences(INamedBaseItem itemForMessages, string instanceName, string componentName)
        {
            foreach (AxisDescription axis in mAxes)
            {
                axis.SolveThisReferences(itemForMessages, instanceName, componentName);
            }
        }

        internal override bool UsesConversionMethod(IConversionMethod conversion)
        {
            if (base.UsesConversionMethod(conversion))
                return true;
            return mAxes.Any(axis => axis.UsesConversionMethod(conversion));
        }

        internal override void GetReferencingItemsForConversionMethods(Dictionary<IConversionMethod, List<Tuple<INamedItem, INamedBaseItem>>> referencingItems, INamedBaseItem affectedItem)
        {
            base.GetReferencingItemsForConversionMethods(referencingItems, affectedItem);
            foreach (AxisDescription axis in mAxes)
            {
                axis.GetReferencingItemsForConversionMethods(referencingItems, affectedItem);
            }
        }
    }
}
