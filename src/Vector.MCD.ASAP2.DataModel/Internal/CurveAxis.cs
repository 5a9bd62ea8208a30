/*
 * Models an axis whose points come from another curve that is referenced by name. The reference is
 * held as a name plus a resolved item; SolveReferences fills in the item later, and names
 * beginning "THIS." are handled by SolveThisReferences once an instance name is known. Most
 * overrides first call the base implementation and then add handling for this one extra reference,
 * so equality, copying, dependency checks, replacement and reset all cover it. The data type is
 * not stored but read from the referenced variable's typedef, so it is Unknown until the reference
 * is resolved or set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class CurveAxis : AxisDescription, IRefAxis
    {
        /// <summary>
        /// Reference to the curve that supplies the axis points, created with an empty name and no
        /// item.
        /// </summary>
        readonly NamedReference mCurveAxis;
        internal CurveAxis(string name, Module module)
          : base(name, module)
        {
            mCurveAxis = new NamedReference(string.Empty, ReferenceType.RefCharacteristic);
        }

        public bool HasAxisReference
        {
            get { return !mCurveAxis.Empty; }
        }

        public string RefAxisName
        {
            get { return mCurveAxis.Name; }
            set { mCurveAxis.Name = value; }
        }

        /// <summary>
        /// The 'as' cast means a referenced item that is not an IVariable reads back as null
        /// instead of throwing.
        /// </summary>
        public IVariable RefAxis
        {
            get { return mCurveAxis.Item as IVariable; }
            set { mCurveAxis.Item = value; }
        }

        public override AxisType AxisType
        {
            get { return AxisType.CurveAxis; }
        }

        /// <summary>
        /// Returns the data type only when the reference points at a Variable whose typedef is a
        /// DataValueTypedef; an unresolved reference, a non-Variable item or any other typedef kind
        /// yields Unknown.
        /// </summary>
        public override DataType DataType
        {
            get
            {
                if (mCurveAxis.Item is Variable dataObject)
                {
                    if (dataObject.Typedef is DataValueTypedef value)
                    {
                        return value.DataType;
                    }
                }

                return DataType.Unknown;
            }
        }

        /// <summary>
        /// Only the reference names are compared, not the resolved items, so two axes naming the
        /// same curve compare equal even if resolved to different objects.
        /// </summary>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;

            if (!(item is CurveAxis curveAxis))
                return false;

            if (!Comparison.AreEqual(mCurveAxis.Name, curveAxis.mCurveAxis.Name))
                return false;

            return true;
        }

        public override ushort GetMinimalASAP2Version()
        {
            // The base result is floored at 150, so this axis kind never reports less; a reference
            // name longer than 255 characters raises it to 160, e.g. base 100 and a 300-character
            // name give 160, while a null name leaves it at 150.
            ushort version = Math.Max(base.GetMinimalASAP2Version(), (ushort)150);

            if (version < 160)
            {
                if (RefAxisName?.Length > 255)
                    version = 160;
            }

            return version;
        }

        public override AxisDescription Clone()
        {
            // The clone gets the same name and module, then Copy fills in the base state and the
            // curve reference, so it points at the same resolved item as this axis.
            var clone = new CurveAxis(mName, mModule);
            clone.Copy(this);
            return clone;
        }

        internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            if (base.IsDependentOnVariable(variable, alreadyCheckedVariables))
            {
                return true;
            }

            // The curve reference is checked only if the base found no dependency, and the same
            // set of already checked variables is handed on.
            return mCurveAxis.IsDependentOnVariable(variable, alreadyCheckedVariables);
        }

        public override void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences, INamedBaseItem affectedItem)
        {
            base.GetReferencesToVariables(variableReferences, affectedItem);

            Variable.AddVariableReferenceToDictionary(mCurveAxis, variableReferences, affectedItem);
        }

        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);

            if (typeDefinition is CurveAxis curveAxis)
            {
                // Name and item are copied together, so the copy is already resolved whenever the
                // source was, without a new lookup.
                mCurveAxis.Name = curveAxis.mCurveAxis.Name;
                mCurveAxis.Item = curveAxis.mCurveAxis.Item;
            }
        }

        internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);

            Internal.Module.ReplaceVariableReference(oldVariable, newVariable, mCurveAxis, keepReferenceName);
        }

        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();

            mCurveAxis.ResetItem(true);
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            if (RefAxis != null)
            {
                // The explicit cast requires the referenced variable to also be an INamedItem,
                // otherwise it throws InvalidCastException.
                items.Add((INamedItem)RefAxis);
            }
        }

        internal override bool SolveReferences(INamedBaseItem itemForMessages, string objectTypeString)
        {
            // success starts from the base result, so the method returns false if either the base
            // references or the curve reference fail.
            bool success = base.SolveReferences(itemForMessages, objectTypeString);

            // Already resolved references are skipped, and so are names beginning "THIS.", because
            // they need an instance name and are left to SolveThisReferences.
            if (mCurveAxis.Item == null && !mCurveAxis.Name.StartsWith("THIS."))
            {
                // Only variables whose VariableType is Curve are accepted, so a name that matches
                // a variable of another kind is reported as missing.
                IVariable curveAxis = mModule.FindReferencedVariable(mCurveAxis.Name, true, t => t.VariableType == VariableType.Curve);

                if (curveAxis == null)
                {
                    string errorText = string.Format(Resources.kStrMissingCurveAxisRef, objectTypeString, mName, mCurveAxis.Name);
                    NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, itemForMessages, errorText);

                    success = false;
                }
                else
                {
                    mCurveAxis.Item = curveAxis;
                    NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                }
            }

            return success;
        }

        /// <summary>
        /// Only unresolved names beginning "THIS." are handled: "THIS" is replaced by the instance
        /// name, e.g. "THIS.Axis" with instance "Inst1" becomes "Inst1.Axis", and that name is
        /// looked up among Curve variables. A failed lookup reports an error that names the
        /// instance; a successful one is recorded as a modification of itemForMessages.
        /// </summary>
        internal override void SolveThisReferences(INamedBaseItem itemForMessages, string instanceName, string componentName)
        {
            if (mCurveAxis.Item == null)
            {
                string refAxisName = mCurveAxis.Name;

                if (refAxisName.StartsWith("THIS."))
                {
                    refAxisName = refAxisName.Replace("THIS", instanceName);
                    IVariable curveAxisVar = mModule.FindReferencedVariable(refAxisName, true, t => t.VariableType == VariableType.Curve);

                    if (curveAxisVar == null)
                    {
                        string objTypeString = Resources.kStrInstance;
                        string errorText = string.Format(Resources.kStrMissingCurveAxisRef, objTypeString, instanceName, refAxisName);
                        NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, itemForMessages, errorText);

                        return;
                    }
                    else
                    {
                        NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                    }
                }
            }
        }
    }
}
