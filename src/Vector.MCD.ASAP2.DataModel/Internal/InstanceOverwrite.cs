/*
 * Holds per-instance overrides for one named item, optionally tied to an axis. The overrides are a
 * conversion-method reference, an input-quantity variable reference, limits, extended limits,
 * physical unit, format and monotony. Each setter raises a matching Has* flag, so callers can tell
 * an explicitly set value from the constructor default of zero or empty. References start as names
 * only: SolveReferences looks them up in the module and reports failures through the notification
 * handler. The Replace* and Reset methods later rebind the resolved items, while Clone and IsEqual
 * work on the names and flags, not on the resolved objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class InstanceOverwrite : NamedItem, IInstanceOverwrite
    {
        private double mExtendedMax;
        private double mExtendedMin;
        private string mFormat;
        private readonly NamedReference mInputQuantity;
        private double mLowerLimit;
        private string mPhysUnit;
        private readonly NamedReference mRefConversion;
        private double mUpperLimit;

        /// <summary>
        /// An axisNumber of 0 means the overwrite is not tied to an axis; a positive value N is
        /// shown in messages as axis index N-1 (see SolveReferences).
        /// </summary>
        internal InstanceOverwrite(string name, byte axisNumber, IModule module)
            : base(name, module)
        {
            AxisNumber = axisNumber;
            mRefConversion = new NamedReference(string.Empty, ReferenceType.ConversionMethod);
            mInputQuantity = new NamedReference(string.Empty, ReferenceType.RefMeasurement);
            HasConversion = false;
            HasInputQuantity = false;
            mLowerLimit = 0d;
            mUpperLimit = 0d;
            HasLimits = false;
            mExtendedMin = 0d;
            mExtendedMax = 0d;
            HasExtendedLimits = false;
            mPhysUnit = string.Empty;
            HasPhysUnit = false;
            mFormat = string.Empty;
            HasFormat = false;
            Monotony = Monotony.Unknown;
        }

        /// <summary>
        /// Only lists that already exist are extended: a conversion must be a key in
        /// referencingItems beforehand, and an unresolved reference (Item null) adds nothing.
        /// </summary>
        internal void GetReferencingItemsForConversionMethods(Dictionary<IConversionMethod, List<Tuple<INamedItem, INamedBaseItem>>> referencingItems, INamedBaseItem affectedItem)
        {
            var conversion = mRefConversion.Item as IConversionMethod;
            List<Tuple<INamedItem, INamedBaseItem>> items;
            if (conversion != null && referencingItems.TryGetValue(conversion, out items))
            {
                items.Add(new Tuple<INamedItem, INamedBaseItem>(this, affectedItem));
            }
        }

        /// <summary>
        /// Set by either conversion setter; only assigning null to Conversion clears it again.
        /// </summary>
        public bool HasConversion { get; private set; }

        public bool HasInputQuantity { get; private set; }

        public byte AxisNumber { get; }

        public string ConversionName
        {
            get { return mRefConversion.Name; }
            // Marks the conversion as present even for an empty name; the resolved Item is set
            // later by SolveReferences.
            set
            {
                mRefConversion.Name = value;
                HasConversion = true;
            }
        }

        public IConversionMethod Conversion
        {
            get { return mRefConversion.Item as IConversionMethod; }
            set
            {
                mRefConversion.Item = value;
                HasConversion = true;
                // Assigning null removes the override entirely: the name is emptied and
                // HasConversion ends up false despite being set just above.
                if (value == null)
                {
                    mRefConversion.Name = string.Empty;
                    HasConversion = false;
                }
            }
        }

        public string InputQuantityName
        {
            get { return mInputQuantity.Name; }
            set
            {
                mInputQuantity.Name = value;
                HasInputQuantity = true;
            }
        }

        /// <summary>
        /// Read-only here; it stays null until SolveReferences or ReplaceVariableReference supplies
        /// the variable behind InputQuantityName.
        /// </summary>
        public IVariable InputQuantity
        {
            get { return mInputQuantity.Item as IVariable; }
        }

        public bool HasFormat { get; private set; }

        public string Format
        {
            get { return mFormat; }
            set
            {
                mFormat = value;
                HasFormat = true;
            }
        }

        public bool HasPhysUnit { get; private set; }

        public string PhysUnit
        {
            get { return mPhysUnit; }
            set
            {
                mPhysUnit = value;
                HasPhysUnit = true;
            }
        }

        public bool HasExtendedLimits { get; private set; }

        public double ExtendedMin
        {
            get { return mExtendedMin; }
            set
            {
                mExtendedMin = value;
                HasExtendedLimits = true;
            }
        }

        public double ExtendedMax
        {
            get { return mExtendedMax; }
            set
            {
                mExtendedMax = value;
                HasExtendedLimits = true;
            }
        }

        /// <summary>
        /// One flag covers both bounds, so setting only MinValue = 5 leaves MaxValue at its default
        /// 0 while HasLimits is already true.
        /// </summary>
        public bool HasLimits { get; private set; }

        public double MinValue
        {
            get { return mLowerLimit; }
            set
            {
                mLowerLimit = value;
                HasLimits = true;
            }
        }

        public double MaxValue
        {
            get { return mUpperLimit; }
            set
            {
                mUpperLimit = value;
                HasLimits = true;
            }
        }

        public Monotony Monotony { get; set; }

        /// <summary>
        /// Orders by ordinal name first, then by axis number, e.g. ("A", 2) sorts after ("A", 1)
        /// and both sort before ("B", 0).
        /// </summary>
        public int CompareTo(IInstanceOverwrite other)
        {
            int result = string.CompareOrdinal(mName, other.Name);
            if (result == 0)
            {
                result = AxisNumber.CompareTo(other.AxisNumber);
            }
            return result;
        }

        public override void ChangeName(string newName)
        {
            mName = newName;
        }

        /// <summary>
        /// Reference names are compared, not resolved items, and each Has* flag is compared on its
        /// own. An overwrite with MinValue explicitly set to 0 therefore differs from one that
        /// never set it.
        /// </summary>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;
            var other = item as InstanceOverwrite;
            if (other == null)
                return false;
            if (!Comparison.AreEqual(mRefConversion.Name, other.mRefConversion.Name))
                return false;
            if (!Comparison.AreEqual(mInputQuantity.Name, other.mInputQuantity.Name))
                return false;
            if (!mLowerLimit.Equals(other.mLowerLimit))
                return false;
            if (!mUpperLimit.Equals(other.mUpperLimit))
                return false;
            if (!mExtendedMin.Equals(other.mExtendedMin))
                return false;
            if (!mExtendedMax.Equals(other.mExtendedMax))
                return false;
            if (!Comparison.AreEqual(mPhysUnit, other.mPhysUnit))
                return false;
            if (!Comparison.AreEqual(mFormat, other.mFormat))
                return false;
            if (AxisNumber != other.AxisNumber)
                return false;
            if (HasConversion != other.HasConversion)
                return false;
            if (HasInputQuantity != other.HasInputQuantity)
                return false;
            if (HasLimits != other.HasLimits)
                return false;
            if (HasExtendedLimits != other.HasExtendedLimits)
                return false;
            if (HasPhysUnit != other.HasPhysUnit)
                return false;
            if (HasFormat != other.HasFormat)
                return false;
            if (Monotony != other.Monotony)
                return false;
            return true;
        }

        /// <summary>
        /// Each reference is looked up only when it has a name but no resolved item, so repeated
        /// calls skip what is already bound. Both references are tried even if the first fails, and
        /// the result is false if either fails.
        /// </summary>
        public bool SolveReferences(INamedBaseItem itemForMessages, Module module, string name)
        {
            bool result = true;
            string objectType = Resources.kStrInstance;
            string objectName;
            // Example: name "Inst", mName "Ov" and AxisNumber 1 give "Inst (Ov, <index 0>-axis)",
            // where the axis text comes from AxisDescription.GetAxisIndex(0).
            if (AxisNumber > 0)
            {
                objectName = string.Format("{0} ({1}, {2}-axis)", name, mName, AxisDescription.GetAxisIndex((byte)(AxisNumber - 1)));
            }
            else
            {
                objectName = string.Format("{0} ({1})", name, mName);
            }

            if (!mRefConversion.Empty && mRefConversion.Item == null)
            {
                // The conversion is looked up in the module passed in, whereas the input quantity
                // below is looked up in this item's own module.
                IConversionMethod conversion = module.FindConversionMethod(mRefConversion.Name);
                if (conversion == null)
                {
                    string message = string.Format(Resources.kStrUndefinedConversionMethod, objectType, objectName, mRefConversion.Name);
                    module.NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, itemForMessages, message, null);
                    result = false;
                }
                else
                {
                    mRefConversion.Item = conversion;
                    // Each successful binding is reported as a modification of itemForMessages.
                    module.NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                }
            }

            if (!mInputQuantity.Empty && mInputQuantity.Item == null)
            {
                // The predicate passed here accepts IMeasurementTypedef candidates.
                IVariable variable = mModule.FindReferencedVariable(mInputQuantity.Name, true, t => t is IMeasurementTypedef);
                if (variable == null)
                {
                    string message = string.Format(Resources.kStrMissingInputQuantity, objectType, objectName, mInputQuantity.Name);
                    module.NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, itemForMessages, message, null);
                    result = false;
                }
                else
                {
                    mInputQuantity.Item = variable;
                    module.NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                }
            }
            return result;
        }

        /// <summary>
        /// Fields and flags are assigned directly, not through the setters, so the flags mirror the
        /// source instead of all becoming true. Only names are copied, so the clone needs
        /// SolveReferences before its Conversion or InputQuantity return anything.
        /// </summary>
        public InstanceOverwrite Clone()
        {
            var clone = new InstanceOverwrite(mName, AxisNumber, Module);
            clone.mRefConversion.Name = mRefConversion.Name;
            clone.mInputQuantity.Name = mInputQuantity.Name;
            clone.mLowerLimit = mLowerLimit;
            clone.mUpperLimit = mUpperLimit;
            clone.HasLimits = HasLimits;
            clone.mExtendedMin = mExtendedMin;
            clone.mExtendedMax = mExtendedMax;
            clone.HasExtendedLimits = HasExtendedLimits;
            clone.mPhysUnit = mPhysUnit;
            clone.HasPhysUnit = HasPhysUnit;
            clone.mFormat = mFormat;
            clone.HasFormat = HasFormat;
            clone.Monotony = Monotony;
            clone.HasConversion = HasConversion;
            clone.HasInputQuantity = HasInputQuantity;
            return clone;
        }

        /// <summary>
        /// Only the input quantity can link to a variable; the conversion reference is not
        /// considered.
        /// </summary>
        internal bool IsDependentOn(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            return mInputQuantity.IsDependentOnVariable(variable, alreadyCheckedVariables);
        }

        internal void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences, INamedBaseItem affectedItem)
        {
            Variable.AddVariableReferenceToDictionary(mInputQuantity, variableReferences, affectedItem);
        }

        /// <summary>
        /// Acts only when this overwrite currently points at oldConversion by reference.
        /// HasConversion is left as it was, even when newConversion is null and the name is
        /// cleared.
        /// </summary>
        internal void ReplaceConversionMethod(ConversionMethod oldConversion, ConversionMethod newConversion, bool keepReferenceName)
        {
            if ((object)mRefConversion.Item == oldConversion)
            {
                string oldName = mRefConversion.Name;
                mRefConversion.Item = newConversion;
                if (newConversion == null)
                {
                    mRefConversion.Name = keepReferenceName ? oldName : string.Empty;
                }
            }
        }

        internal void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            Vector.MCD.ASAP2.DataModel.Internal.Module.ReplaceVariableReference(oldVariable, newVariable, mInputQuantity, keepReferenceName);
        }

        internal void ResetAllReferences()
        {
            mInputQuantity.ResetItem(true);
            mRefConversion.ResetItem(true);
        }

        /// <summary>
        /// Unresolved references contribute nothing, because only non-null items are added.
        /// </summary>
        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            if (InputQuantity != null)
            {
                items.Add((INamedItem)InputQuantity);
            }
            if (mRefConversion.Item != null)
            {
                items.Add(mRefConversion.Item);
            }
        }
    }
}
