/*
 * Holds the calibration part of a type definition on top of DataValueTypedef: an optional
 * record-layout reference, extended limits, a step size and a max diff. The record layout lives in
 * a NamedReference. Its name is filled in first, and SolveReferences later resolves its Item
 * through the module's FindRecordLayout. Once the layout is known, DetermineDataTypeFromLayout,
 * implemented by subclasses, derives the data type from it. Setting ExtendedMin, ExtendedMax or
 * StepSize also raises the matching Has flag. Copy, IsEqual and GetMinimalASAP2Version each run
 * the base implementation first and then add this class's fields.
 */
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Cacheable hidden concrete type for interface ICalibrationTypedef
    /// </summary>
    internal abstract class CalibrationTypedef : DataValueTypedef, ICalibrationTypedef
    {
        #region Construction
        /// <summary>
        /// The fields are written directly rather than through the property setters, so
        /// HasExtendedLimits and HasStepSize stay false until a caller assigns a value.
        /// </summary>
        internal CalibrationTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex,module)
        {
            this.mRecordLayout = new NamedReference(string.Empty, ReferenceType.RecordLayout);
            this.mExtendedMin = 0.0;
            this.mExtendedMax = 0.0;
            this.mMaxDiff = 0.0;
            this.mStepSize = 0.0;

            this.HasExtendedLimits = false;
            this.HasStepSize = false;
        }
        #endregion

        #region ICalibrationTypedef Members

        /// <summary>
        /// Compares against the resolved Item by reference, so it returns false while the reference
        /// is unresolved, even if the layout's name matches.
        /// </summary>
        public bool UsesRecordLayout(IRecordLayout layout)
        {
            return (this.mRecordLayout.Item == layout);
        }

        /// <summary>
        /// Becomes true when either ExtendedMin or ExtendedMax is assigned. Assigning it directly
        /// leaves the stored min and max values untouched.
        /// </summary>
        public bool HasExtendedLimits
        {
            get;
            set;
        }
        #endregion

        #region ICalibrationTypedef Members

        public double ExtendedMin
        {
            get
            {
                return this.mExtendedMin;
            }
            set
            {
                this.mExtendedMin = value;
                // Setting one bound marks both as present. The other bound keeps its previous
                // value, which is 0.0 after construction.
                this.HasExtendedLimits = true;
            }
        }

        public double ExtendedMax
        {
            get
            {
                return this.mExtendedMax;
            }
            set
            {
                this.mExtendedMax = value;
                this.HasExtendedLimits = true;
            }
        }

        public bool HasRecordLayout
        {
            get { return !this.mRecordLayout.Empty; }
        }

        /// <summary>
        /// Changing the name does not clear a resolved Item, and SolveReferences only looks up a
        /// layout while Item is null.
        /// </summary>
        public string RecordLayoutName
        {
            get
            {
                return this.mRecordLayout.Name;
            }
            set
            {
                this.mRecordLayout.Name = value;
            }
        }

        /// <summary>
        /// return null if it was not able to resolve reference
        /// </summary>
        public IRecordLayout RecordLayout
        {
            get
            {
                return this.mRecordLayout.Item as IRecordLayout;
            }
        }

        public double StepSize
        {
            get
            {
                return this.mStepSize;
            }
            set
            {
                this.mStepSize = value;
                // Assigning any step size, including 0.0, sets HasStepSize, which
                // GetMinimalASAP2Version uses to raise the version.
                this.HasStepSize = true;
            }
        }

        public bool HasStepSize
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the limits and the step size, MaxDiff has no presence flag; it is 0.0 after
        /// construction.
        /// </summary>
        public double MaxDiff
        {
            get
            {
                return this.mMaxDiff;
            }
            set
            {
                this.mMaxDiff = value;
            }
        }

        #endregion

        #region IVariableTypedef Members

        /// <summary>
        /// Every typedef derived from this class reports MCType.Calibration.
        /// </summary>
        public override MCType MCType
        {
            get { return MCType.Calibration; }
        }

        #endregion

        /// <summary>
        /// Clears the name and stores the layout object itself, then derives the data type at once
        /// instead of waiting for SolveReferences.
        /// </summary>
        public void AssignRecordLayout(IRecordLayout recordLayout, INamedBaseItem itemForMessages, string objectTypeString)
        {
            this.mRecordLayout.Name = null;
            this.mRecordLayout.Item = recordLayout;
            this.DetermineDataTypeFromLayout(itemForMessages, objectTypeString);
        }

        /// <summary>
        /// The record layout is compared by name only, not by resolved item. Every numeric value
        /// and both Has flags must also match, so equal values with a different flag still count as
        /// unequal.
        /// </summary>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (base.IsEqual(item, ignoreName) == false) return false;
            CalibrationTypedef td = item as CalibrationTypedef;
            if (td == null) return false;

            if (Comparison.AreEqual(this.mRecordLayout.Name, td.mRecordLayout.Name) == false) return false;
            if (this.mExtendedMin.Equals(td.mExtendedMin) == false) return false;
            if (this.mExtendedMax.Equals(td.mExtendedMax) == false) return false;
            if (this.mMaxDiff.Equals(td.mMaxDiff) == false) return false;
            if (this.mStepSize.Equals(td.mStepSize) == false) return false;
            if (this.HasExtendedLimits != td.HasExtendedLimits) return false;
            if (this.HasStepSize != td.HasStepSize) return false;

            return true;
        }

        /// <summary>
        /// Example: base returns 150 and HasStepSize is true, so the result is 160. A record layout
        /// name longer than 255 characters also forces 160. A null name is skipped, because
        /// null?.Length &gt; 255 evaluates to false.
        /// </summary>
        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();
            if ((version < 160) && this.HasStepSize) version = 160;
            if (version < 160)
            {
                if (this.RecordLayoutName?.Length > 255)
                {
                    version = 160;
                }
            }
            return version;
        }

        public override void Copy(ITypedef typeDefinition)
        {
            // call first because of default assignments in constructor
            base.Copy(typeDefinition);

            // When the source is not a CalibrationTypedef, only the base part is copied and this
            // object keeps its own calibration values.
            CalibrationTypedef other = typeDefinition as CalibrationTypedef;
            if (other != null)
            {
                // Both the name and the resolved Item are taken over, so the copy shares the same
                // layout object without another SolveReferences.
                this.mRecordLayout.Name = other.mRecordLayout.Name;
                this.mRecordLayout.Item = other.mRecordLayout.Item;
                this.mExtendedMin = other.mExtendedMin;
                this.mExtendedMax = other.mExtendedMax;
                this.mMaxDiff = other.mMaxDiff;
                this.mStepSize = other.mStepSize;
                this.HasExtendedLimits = other.HasExtendedLimits;
                this.HasStepSize = other.HasStepSize;
            }
        }
        #region override ANamedBaseItem

        /// <summary>
        /// replaces an old RecordLayout with a new one or sets the property to null
        /// </summary>
        /// <param name="oldLayout">the old RecordLayout</param>
        /// <param name="newLayout">the new RecordLayout. Can be null</param>
        /// <param name="keepReferenceName">true = keep the reference name, false = delete it if newLayout is null</param>
        internal void ReplaceRecordLayout(RecordLayout oldLayout, RecordLayout newLayout, bool keepReferenceName)
        {
            // Nothing happens unless this typedef currently points at oldLayout by reference.
            if (this.mRecordLayout.Item == oldLayout)
            {
                string oldName = this.mRecordLayout.Name;
                this.mRecordLayout.Item = newLayout;
                // With a non-null newLayout the old name stays as it was. Only a null replacement
                // consults keepReferenceName, which clears the name to empty when false.
                if (newLayout == null) this.mRecordLayout.Name = keepReferenceName ? oldName : string.Empty;
            }
        }

        /// <summary>
        /// one entry for each layout
        /// </summary>
        internal override void GetReferencingItemsForRecordLayouts(Dictionary<IRecordLayout, ICollection<INamedBaseItem>> referencingItems, INamedBaseItem item)
        {
            // Only layouts already present as dictionary keys are counted; the caller must seed
            // the keys, and an unknown layout is ignored, not added. The entry added is the
            // passed-in item, not this typedef.
            var layout = this.mRecordLayout.Item as IRecordLayout;
            ICollection<INamedBaseItem> list;
            if ((layout != null) && (referencingItems.TryGetValue(layout, out list)))
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// try to get reference from name
        /// </summary>
        /// <param name="itemForMessages">this or a partial copy of it, just used for storing it to any messages</param>
        /// <param name="objectTypeString">just used for any messages</param>
        /// <returns>true on success</returns>
        internal override bool SolveReferences(INamedBaseItem itemForMessages, string objectTypeString)
        {
            // The base result is kept and can only be lowered to false, so a failure in either
            // part makes the whole call return false.
            bool result =  base.SolveReferences(itemForMessages, objectTypeString);

            // A null or empty name means no layout is used, so nothing is looked up and no data
            // type is derived.
            if (!string.IsNullOrEmpty(this.mRecordLayout.Name))
            {
                // An already resolved Item skips the lookup, but the data type is still derived
                // again below.
                var recordLayout = this.mRecordLayout.Item as IRecordLayout;
                if (recordLayout == null)
                {
                    recordLayout = this.mModule.FindRecordLayout(this.mRecordLayout.Name);
                    if (recordLayout == null)
                    {
                        string text = string.Format(Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrMissingLayout, objectTypeString, itemForMessages.Name, this.mRecordLayout.Name);
                        this.NotificationHandler.ErrorMessage(Interface.ErrorCode.UnresolvedReference, itemForMessages, text);
                        result = false;
                    }
                    else
                    {
                        this.mRecordLayout.Item = recordLayout;
                        // Resolving changed the reference, so the item is reported as modified.
                        this.NotificationHandler.AddModifiedItem(itemForMessages, ItemModificationType.SolveReferences);
                    }
                }

                if (recordLayout != null)
                {
                    this.DetermineDataTypeFromLayout(itemForMessages, objectTypeString);
                }
            }

            return result;
        }

        /// <summary>
        /// after this was called the internal cache (here the IDs) are not solved anymore and methods must not be called
        /// </summary>
        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            this.mRecordLayout.ResetItem(true);
        }
        
        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            // Only a resolved layout is reported; a name that was never resolved adds nothing.
            if (this.mRecordLayout.Item != null) items.Add(this.mRecordLayout.Item);
        }
        #endregion

        #region private

        /// <summary>
        /// to be cached
        /// </summary>
        protected double mExtendedMax;

        /// <summary>
        /// to be cached
        /// </summary>
        protected double mExtendedMin;

        /// <summary>
        /// to be cached
        /// </summary>
        protected double mMaxDiff;

        /// <summary>
        /// to be cached
        /// </summary>
        protected NamedReference mRecordLayout;

        /// <summary>
        /// to be cached
        /// </summary>
        protected double mStepSize;
        #endregion
    }
}
