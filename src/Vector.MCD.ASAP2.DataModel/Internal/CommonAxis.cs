/*
 * Describes an axis whose points come from another variable with an axis-points typedef,
 * referenced by name through a NamedReference. MaxDimension, Deposit, DataType, Monotony and
 * LocalByteOrder are read from that variable's typedef once the reference is resolved, and fall
 * back to defaults before that. SolveReferences resolves plain names and skips names starting with
 * "THIS.". SolveThisReferences handles those later, with the instance name put in. Equality, copy,
 * replace, reset and dependency queries call the base first and then handle this one reference.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class CommonAxis : AxisDescription, IRefAxis
    {
        #region Construction

        internal CommonAxis(string name, Module module) : base (name, module)
        {
            // The reference starts with an empty name and no item; the name is set later through
            // RefAxisName.
            this.mCommonAxis = new NamedReference(string.Empty, ReferenceType.Axis);
        }

        #endregion

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (base.IsEqual(item, ignoreName) == false) return false;
            CommonAxis axis = item as CommonAxis;
            if (axis == null) return false;

            // The referenced axis is compared by name only.
            if (Comparison.AreEqual(this.mCommonAxis.Name, axis.mCommonAxis.Name) == false) return false;
            return true;
        }
        #region IRefAxis Members

        public bool HasAxisReference
        {
            get { return !this.mCommonAxis.Empty; }
        }

        public string RefAxisName
        {
            get
            {
                return this.mCommonAxis.Name;
            }
            set
            {
                this.mCommonAxis.Name = value;
            }
        }

        public IVariable RefAxis
        {
            get
            {
                // no initialize but return null if no initialization was done
                return this.mCommonAxis.Item as IVariable;
            }
            set
            {
                // Assigning RefAxis sets only the Item; the stored name is left unchanged.
                this.mCommonAxis.Item = value;
            }
        }

        #endregion

        #region IAxisDescription Members

        public override AxisType AxisType
        {
            get { return AxisType.CommonAxis; }
        }

        public override ushort MaxDimension
        {
            get
            {
                // Example: if the reference resolves to a Variable whose Typedef is an
                // AxisPtsTypedef, that MaxDimension is used. An unresolved reference or another
                // typedef kind falls back to the base value.
                AxisPtsTypedef typedef = (this.mCommonAxis.Item as Variable)?.Typedef as AxisPtsTypedef;
                if (typedef != null) return typedef.MaxDimension;
                return base.MaxDimension;
            }
        }

        public override Deposit Deposit
        {
            get
            {
                AxisPtsTypedef typedef = (this.mCommonAxis.Item as Variable)?.Typedef as AxisPtsTypedef;
                if (typedef != null) return typedef.Deposit;
                return Deposit.Default;
            }
        }

        public override DataType DataType
        {
            get
            {
                // Accepts any DataValueTypedef rather than only axis points, so a resolved
                // variable of another value kind still supplies its data type.
                DataValueTypedef typedef = (this.mCommonAxis.Item as Variable)?.Typedef as DataValueTypedef;
                if (typedef != null) return typedef.DataType;
                return DataType.Unknown;
            }
        }

        public override Monotony Monotony
        {
            get
            {
                AxisPtsTypedef typedef = (this.mCommonAxis.Item as Variable)?.Typedef as AxisPtsTypedef;
                if (typedef != null) return typedef.Monotony;
                return Monotony.Unknown;
            }
        }

        public override ByteOrder LocalByteOrder
        {
            get
            {
                AxisPtsTypedef typedef = (this.mCommonAxis.Item as Variable)?.Typedef as AxisPtsTypedef;
                if (typedef != null) return typedef.LocalByteOrder;
                return ByteOrder.Default;
            }
        }

        public override AxisDescription Clone()
        {
            // Builds a new instance with the same name and module and then copies, so the clone
            // gets its own NamedReference object.
            var newAxisDesc = new CommonAxis(this.mName, this.mModule);
            newAxisDesc.Copy(this);
            return newAxisDesc;
        }
        #endregion

        #region override ANamedBaseItem
        
        internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            if (base.IsDependentOnVariable(variable, alreadyCheckedVariables)) return true;
            // Delegates to the NamedReference and passes along the set of already checked
            // variables.
            return this.mCommonAxis.IsDependentOnVariable(variable, alreadyCheckedVariables);
        }

        /// <summary>
        /// one entry for each variable-ref
        /// </summary>
        public override void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences, INamedBaseItem affectedItem)
        {
            base.GetReferencesToVariables(variableReferences, affectedItem);
            // Registers the common-axis reference under its variable, with affectedItem as the
            // item that uses it.
            Variable.AddVariableReferenceToDictionary(this.mCommonAxis, variableReferences, affectedItem);
        }

        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);
            CommonAxis other = typeDefinition as CommonAxis;
            if (other != null)
            {
                // Only the name is copied, not the resolved Item, so the target's reference is
                // unresolved until it is solved again.
                this.mCommonAxis.Name = other.mCommonAxis.Name;
            }
        }

        /// <summary>
        /// replaces an old variable with a new one or sets the property to null
        /// </summary>
        /// <param name="oldVariable">the old variable</param>
        /// <param name="newVariable">the new variable. Can be null</param>
        /// <param name="keepReferenceName">true = keep the reference name, false = delete it if newVariable is null</param>
        internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
            // The static Module helper performs the swap on this single reference, with
            // keepReferenceName passed through.
            Internal.Module.ReplaceVariableReference(oldVariable, newVariable, this.mCommonAxis, keepReferenceName);
        }

        /// <summary>
        /// after this was called the internal cache (here the IDs) are not solved anymore and methods must not be called
        /// </summary>
        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            this.mCommonAxis.ResetItem(true);
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            // Goes through RefAxis, so only a resolved reference that is an IVariable is added.
            if (this.RefAxis != null) items.Add((INamedItem)this.RefAxis);
        }
        #endregion

        /// <summary>
        /// try to get references from name
        /// </summary>
        /// <param name="itemForMessages">this or a partial copy of it, just used for storing it to any messages</param>
        /// <param name="objectTypeString">just used for any messages</param>
        /// <returns>true on success</returns>
        internal override bool SolveReferences(INamedBaseItem itemForMessages, string objectTypeString)
        {
            bool result = base.SolveReferences(itemForMessages, objectTypeString);

            // Only an unresolved reference is looked up; an already resolved one is kept as is.
            if (this.mCommonAxis.Item == null)
            {
                // Names starting with "THIS." need the instance name and are left for
                // SolveThisReferences.
                if (mCommonAxis.Name.StartsWith("THIS.") == false)
                {
                    // The filter accepts only variables whose typedef is an IAxisPtsTypedef.
                    IVariable variable = this.mModule.FindReferencedVariable(this.mCommonAxis.Name, true, (t) => { return t is IAxisPtsTypedef; });
                    if (variable == null)
                    {
                        string text = string.Format(Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrMissingCommonAxisRef, objectTypeString, this.mName, this.mCommonAxis.Name);
                        this.NotificationHandler.ErrorMessage(Interface.ErrorCode.UnresolvedReference, itemForMessages, text);
                        result = false;
                    }
                    else
                    {
                        this.mCommonAxis.Item = variable;
                        AxisPtsTypedef typedef = variable?.Typedef as AxisPtsTypedef;
                        if (typedef!=null)
                        {
                            // Marks the axis-points typedef as used as a common axis. The modified
                            // notice is raised only when the typedef is an AxisPtsTypedef, though
                            // Item is set for any variable found.
                            typedef.ReferencedAsComAxis = true;
                            this.NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                        }
                    }
                }
            }
            return result;
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();
            if (version < 160)
            {
                // A null name is skipped, because null > 255 is false; a name of 256 characters
                // raises the result to 160.
                if (this.RefAxisName?.Length > 255) version = 160;
            }
            return version;
        }

        /// <summary>
        /// Example: with instance name "inst1", "THIS.axis" becomes "inst1.axis". Replace
        /// substitutes every occurrence of "THIS" in the name, not only the prefix.
        /// </summary>
        internal override void SolveThisReferences(INamedBaseItem itemForMessages, string instanceName, string componentName)
        {
            if (mCommonAxis.Item == null)
            {
                string itemName = mCommonAxis.Name;
                if (itemName.StartsWith("THIS."))
                {
                    itemName = itemName.Replace("THIS", instanceName);
                    IVariable variable = this.mModule.FindReferencedVariable(itemName, true, (t) => { return t is IAxisPtsTypedef; });
                    if (variable == null)
                    {
                        // The message uses the instance object-type text and the instance name
                        // rather than this item's name.
                        string objectTypeString = Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrInstance;
                        string text = string.Format(Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrMissingCommonAxisRef, objectTypeString, instanceName, itemName);
                        this.NotificationHandler.ErrorMessage(Interface.ErrorCode.UnresolvedReference, itemForMessages, text);
                    }
                    else
                    {
                        this.NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                    }
                }
            }
        }

        /// <summary>
        /// Readonly, so the NamedReference object is never swapped; only its Name and Item change.
        /// </summary>
        private readonly NamedReference mCommonAxis;
    }
}
