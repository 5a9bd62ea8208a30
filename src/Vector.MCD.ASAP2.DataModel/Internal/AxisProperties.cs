using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// This class implements the data model describing axis specific properties that cannot be defined easily in the A2L language base.
    /// </summary>
    internal class AxisProperties : IAxisProperties
    {
        /// <summary>
        /// Starts with an empty name and no resolved item. SolveReferences does no lookup while the
        /// reference is empty.
        /// </summary>
        private readonly NamedReference mInputQuantity = new NamedReference(String.Empty, ReferenceType.InMeasurement);
        private readonly Module mModule;
        private readonly NotificationHandler mNotificationHandler;

        internal AxisProperties(Module module, NotificationHandler notificationHandler)
        {
            mModule = module;
            mNotificationHandler = notificationHandler;

            // Default dimension is 1. Monotony and Deposit keep their enum default values.
            MaxDimension = 1;
        }

        /// <summary>
        /// Property getter for the flag "at least one element defined for the input quantity".
        /// </summary>
        public bool HasInputQuantity => !mInputQuantity.Empty;

        /// <summary>
        /// Property getter/setter for the input quantity name.
        /// </summary>
        public string InputQuantityName
        {
            get => mInputQuantity.Name;
            set => mInputQuantity.Name = value;
        }

        /// <summary>
        /// Property getter/setter for the input quantity referenced by its name.
        /// </summary>
        public IVariable InputQuantity
        {
            get => mInputQuantity.Item as IVariable;
            set => mInputQuantity.Item = value;
        }

        /// <summary>
        /// Property for the dimension of the axis.
        /// </summary>
        public ushort MaxDimension { get; set; }

        /// <summary>
        /// Property for the monotony of the axis.
        /// </summary>
        public Monotony Monotony { get; set; }

        /// <summary>
        /// Property for the deposit of an axis.
        /// </summary>
        public Deposit Deposit { get; set; }

        /// <summary>
        /// The resolved item is copied as a reference, not cloned, so both instances point at the
        /// same variable. Module and notification handler stay those of this instance.
        /// </summary>
        internal void Copy(AxisProperties axisProperties)
        {
            mInputQuantity.Name = axisProperties.mInputQuantity.Name;
            mInputQuantity.Item = axisProperties.mInputQuantity.Item;
            MaxDimension = axisProperties.MaxDimension;
            Monotony = axisProperties.Monotony;
            Deposit = axisProperties.Deposit;
        }

        internal void GetReferencesToVariables(Dictionary<IVariable, System.Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>>  variableReferences, INamedBaseItem affectedItem)
        {
            Variable.AddVariableReferenceToDictionary(mInputQuantity, variableReferences, affectedItem);
        }

        internal bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            return mInputQuantity.IsDependentOnVariable(variable, alreadyCheckedVariables);
        }

        /// <summary>
        /// Only the input quantity name is compared, never the resolved item. The flag skips
        /// MaxDimension, Monotony and Deposit but still checks the name.
        /// </summary>
        internal bool IsEqual(AxisProperties axisProperties, bool ignoreCommonAxisProperties = false)
        {
            if (!Comparison.AreEqual(mInputQuantity.Name, axisProperties.mInputQuantity.Name))
            {
                return false;
            }

            if (!ignoreCommonAxisProperties)
            {
                if (MaxDimension != axisProperties.MaxDimension)
                {
                    return false;
                }

                if (Monotony != axisProperties.Monotony)
                {
                    return false;
                }

                if (Deposit != axisProperties.Deposit)
                {
                    return false;
                }
            }

            return true;
        }

        internal void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            Module.ReplaceVariableReference(oldVariable, newVariable, mInputQuantity, keepReferenceName);
        }

        internal void ResetAllReferences()
        {
            mInputQuantity.ResetItem(true);
        }

        /// <summary>
        /// Returns true when there is nothing to resolve, either because the item is already set or
        /// the reference is empty. On failure an error is reported, Item stays null and false is
        /// returned.
        /// </summary>
        internal bool SolveReferences(INamedBaseItem itemForMessages, string objectTypeString, string name)
        {
            if ((mInputQuantity.Item == null) && !mInputQuantity.Empty)
            {
                // search for the variable only, if no appropriate instance has been found
                IVariable foundIVariable = mModule.FindReferencedVariable(mInputQuantity.Name, true, (ITypedef t) => t is IMeasurementTypedef);
                if (foundIVariable == null)
                {
                    string errorText = string.Format(Properties.Resources.kStrMissingInputQuantity, objectTypeString, name, mInputQuantity.Name);
                    mNotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, itemForMessages, errorText, null);
                    return false;
                }

                // Set before reporting the modification, so a repeated call finds the item and
                // does nothing.
                mInputQuantity.Item = foundIVariable;
                mNotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
            }

            return true;
        }
    }
}
