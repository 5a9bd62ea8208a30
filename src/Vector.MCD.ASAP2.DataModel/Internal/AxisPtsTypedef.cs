/*
 * Defines the type of a stand-alone axis-points object: input quantity, dimension, monotony and
 * deposit settings in a shared AxisProperties helper, plus flags that record whether the axis is
 * used as a common axis or as a rescale axis. DetermineDataTypeFromLayout resolves the record
 * layout, and caches it the first time it is found by name. It then uses those usage flags to pick
 * a data type and fills in the maximum number of rescale pairs. GetObjectSize uses that layout
 * when it is resolved, and otherwise uses the stored data type. Version checks, copying, equality
 * and the reference-handling calls combine base-class behaviour with the axis properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Typedefinition of AxisPts
    /// </summary>
    [Serializable]
    internal class AxisPtsTypedef : CalibrationTypedef, IAxisPtsTypedef
    {
        /// <summary>
        /// Written only as an out value of the layout's rescale-axis query and by Copy.
        /// </summary>
        private ushort mMaxRescalePairs;
        /// <summary>
        /// Owned by this typedef; the forwarding properties below read and write it.
        /// </summary>
        private readonly AxisProperties mAxisProperties;

        /// <summary>
        /// Constructor
        /// </summary>
        internal AxisPtsTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            mAxisProperties = new AxisProperties((Module)module, NotificationHandler);
            ReferencedAsComAxis = false;
            ReferencedAsResAxis = false;
            mMaxRescalePairs = 0;
        }

        /// <summary>
        /// Each of the following axis properties only forwards to the shared helper.
        /// </summary>
        public bool HasInputQuantity
        {
            get { return mAxisProperties.HasInputQuantity; }
        }

        public string InputQuantityName
        {
            get { return mAxisProperties.InputQuantityName; }
            set { mAxisProperties.InputQuantityName = value; }
        }

        public IVariable InputQuantity
        {
            get { return mAxisProperties.InputQuantity; }
            set { mAxisProperties.InputQuantity = value; }
        }

        public ushort MaxDimension
        {
            get { return mAxisProperties.MaxDimension; }
            set { mAxisProperties.MaxDimension = value; }
        }

        public Monotony Monotony
        {
            get { return mAxisProperties.Monotony; }
            set { mAxisProperties.Monotony = value; }
        }

        public Deposit Deposit
        {
            get { return mAxisProperties.Deposit; }
            set { mAxisProperties.Deposit = value; }
        }

        public override VariableType VariableType
        {
            get { return VariableType.Axis; }
        }

        /// <summary>
        /// Usage flags read by DetermineDataTypeFromLayout to choose which layout entry sets the
        /// data type.
        /// </summary>
        public bool ReferencedAsComAxis { get; set; }

        public bool ReferencedAsResAxis { get; set; }

        public override INamedBaseItem CreateCopy(string newName)
        {
            var result = new AxisPtsTypedef(newName, Comment, PartialDatabaseIndex, mModule);
            result.Copy(this);
            return result;
        }

        /// <summary>
        /// Compares this item with the given object
        /// </summary>
        /// <param name="item">Object to compare with</param>
        /// <param name="ignoreName">Flag whether name shall be ignored</param>
        /// <returns>True, if all attributes are equal</returns>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName)) return false;
            var axisPtsTypedef = item as AxisPtsTypedef;
            if (axisPtsTypedef == null) return false;

            // Only the base fields and the axis properties are compared; the usage flags and
            // mMaxRescalePairs are left out.
            if (!mAxisProperties.IsEqual(axisPtsTypedef.mAxisProperties)) return false;

            return true;
        }

        /// <summary>
        /// Determines whether the object needs an ASAP2 Version 1.6 or later implementation
        /// </summary>
        public override ushort GetMinimalASAP2Version()
        {
            var result = base.GetMinimalASAP2Version();

            // Same rule as for axis descriptions: the three listed monotony values, or an input
            // quantity name over 255 characters, raise a result below 1.6 to VersionNumberAsap160.
            if (result < Defines.VersionNumberAsap160)
            {
                switch (Monotony)
                {
                    case Monotony.NotMon:
                    case Monotony.Monotonous:
                    case Monotony.StrictMon:
                        result = Defines.VersionNumberAsap160;
                        break;
                }
            }

            if (result < Defines.VersionNumberAsap160)
            {
                if (InputQuantityName?.Length > 255)
                {
                    result = Defines.VersionNumberAsap160;
                }
            }

            return result;
        }

        public override void DetermineDataTypeFromLayout(INamedBaseItem itemForMessages, string objectTypeString)
        {
            // Resets to Unknown so that every failed path below leaves the data type Unknown
            // rather than a stale value.
            mDataType = DataType.Unknown;

            // Use as both kinds of axis is reported as an error, but processing goes on, and the
            // rescale branch below takes precedence.
            if (ReferencedAsResAxis && ReferencedAsComAxis)
            {
                var messageString = string.Format(Resources.kStrBothCommonAndRescalAxis, objectTypeString, itemForMessages.Name);
                NotificationHandler.ErrorMessage(ErrorCode.RescaleAxisUsage, itemForMessages, messageString);
            }

            // Uses the cached layout when there is one; otherwise looks it up by name in the
            // module, caches a match and reports the item as modified. If no layout is found, the
            // method ends with Unknown and no further message.
            var recordLayout = mRecordLayout.Item as RecordLayout;
            if (recordLayout == null)
            {
                recordLayout = mModule.FindRecordLayout(mRecordLayout.Name) as RecordLayout;

                if (recordLayout != null)
                {
                    mRecordLayout.Item = recordLayout;
                    NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                }
            }

            if (recordLayout != null)
            {
                // Both layout queries run whatever the usage flags are; the rescale query also
                // writes mMaxRescalePairs each time, and axis-point entry 0 is the one queried for
                // the common-axis type.
                var retValRes = recordLayout.DataTypeResAxis(out var dataTypeRes, out mMaxRescalePairs);
                var retValComAxis = recordLayout.DataTypeAxisPts(0, out var dataTypeComAxis);

                if (ReferencedAsResAxis)
                {
                    if (!retValRes)
                    {
                        var messageString = string.Format(Resources.kStrMissingRescaleInLayout, objectTypeString, itemForMessages.Name, (object)recordLayout.Name);
                        NotificationHandler.ErrorMessage(ErrorCode.MissingInformationInLayout, itemForMessages, messageString);
                    }
                    else
                    {
                        mDataType = dataTypeRes;
                    }
                }
                else if (ReferencedAsComAxis)
                {
                    if (!retValComAxis)
                    {
                        var messageString = string.Format(Resources.kStrMissingAxisPointsInLayoutAxis, objectTypeString, itemForMessages.Name, recordLayout.Name);
                        NotificationHandler.ErrorMessage(ErrorCode.MissingInformationInLayout, itemForMessages, messageString);
                    }
                    else
                    {
                        mDataType = dataTypeComAxis;
                    }
                }
                else
                {
                    // With neither usage flag set, the axis-points type is preferred and the
                    // rescale type is the fallback. For example, a layout with only a rescale
                    // entry gives dataTypeRes, and a layout with both gives dataTypeComAxis; only
                    // a layout with neither raises an error.
                    if (!retValRes && !retValComAxis)
                    {
                        var messageString = string.Format(Resources.kStrMissingDataTypeInLayoutAxis, objectTypeString, itemForMessages.Name, (object)recordLayout.Name);
                        NotificationHandler.ErrorMessage(ErrorCode.MissingInformationInLayout, itemForMessages, messageString);
                    }
                    else if (retValComAxis)
                    {
                        mDataType = dataTypeComAxis;
                    }
                    else
                    {
                        mDataType = dataTypeRes;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the variable is contained either directly by this variable or this variable is referenced by the variable itself.
        /// </summary>
        internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            if (base.IsDependentOnVariable(variable, alreadyCheckedVariables)) return true;
            return mAxisProperties.IsDependentOnVariable(variable, alreadyCheckedVariables);
        }

        /// <summary>
        /// Returns a dictionary of references to each variable (value) in this item
        /// </summary>
        /// <param name="variableReferences">dictionary of all variables with its collection of references</param>
        /// <param name="affectedItem">Item containing the variable.</param>
        public override void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences, INamedBaseItem affectedItem)
        {
            base.GetReferencesToVariables(variableReferences, affectedItem);
            mAxisProperties.GetReferencesToVariables(variableReferences, affectedItem);
        }

        /// <summary>
        /// Copies the settings from the given definition
        /// </summary>
        /// <param name="typeDefinition">An Object with the settings</param>
        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);
            var axisPtsTypedef = typeDefinition as AxisPtsTypedef;
            // The usage flags are not copied, so the target keeps its own values.
            if (axisPtsTypedef != null)
            {
                mAxisProperties.Copy(axisPtsTypedef.mAxisProperties);

                mMaxRescalePairs = axisPtsTypedef.mMaxRescalePairs;
            }
        }

        /// <summary>
        /// Returns the number of bytes the object contains
        /// </summary>
        internal override uint GetObjectSize(uint startAddress)
        {
            // With a resolved layout, the size comes from the layout for MaxDimension points, with
            // 1 for the other dimension arguments, starting at startAddress.
            if (mRecordLayout.Item is RecordLayout recordLayout)
            {
                return recordLayout.GetMaxSize(MaxDimension, 1, 1, 1, 1, startAddress);
            }

            // Without a resolved layout, the size is points times element size using the data type
            // as last set. For example, MaxDimension 10 with a 4-byte type gives 40.
            return MaxDimension * (uint)VDataType.ByteCount(mDataType);
        }

        internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
            mAxisProperties.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
        }

        /// <summary>
        /// Clears references to any names which might cause loops.
        /// </summary>
        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            mAxisProperties.ResetAllReferences();
        }

        /// <summary>
        /// Returns a HashSet of items which are referenced by this item
        /// </summary>
        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            if (InputQuantity != null) items.Add(InputQuantity);
        }

        internal override bool SolveReferences(INamedBaseItem itemForMessages, string objectTypeString)
        {
            var result = base.SolveReferences(itemForMessages, objectTypeString);
            // Unlike AxisDescription, this passes the owning item's name rather than the typedef's
            // own name; the result is false if either resolution step fails.
            if (!mAxisProperties.SolveReferences(itemForMessages, objectTypeString, itemForMessages.Name))
            {
                result = false;
            }

            return result;
        }
    }
}
