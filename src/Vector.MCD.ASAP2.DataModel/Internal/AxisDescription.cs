/*
 * Describes one axis of a calibration object: its input quantity, maximum dimension, monotony,
 * deposit, read-only flag, optional maximum gradient and annotations. Most axis settings live in a
 * helper AxisProperties object, and the reference-handling overrides call the base class first and
 * then pass the same call to that helper. Copy, IsEqual and GetMinimalASAP2Version each combine
 * base-class results with this class's own fields. Subclasses supply Clone, the concrete AxisType
 * and, where needed, GetDataTypeFromLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    ///     Base class for all axis descriptions
    /// </summary>
    [Serializable]
    internal abstract class AxisDescription : CalibrationTypedef, IAxisDescription, IAxisProperties
    {
        /// <summary>
        /// Owned by this axis; Copy empties it and refills it with clones of the source's
        /// annotations.
        /// </summary>
        private readonly VAnnotations mAnnotations;
        private double mMaxGrad;
        private bool mReadOnly;
        /// <summary>
        /// Holds the input quantity, dimension, monotony and deposit settings, which the properties
        /// below forward to.
        /// </summary>
        private readonly AxisProperties mAxisProperties;

        /// <summary>
        ///     Clone
        /// </summary>
        public abstract AxisDescription Clone();

        /// <summary>
        ///     Constructor
        /// </summary>
        internal AxisDescription(string name, Module module) :
            base(name, string.Empty, 0, module)
        {
            // The base constructor has already run with an empty comment and partial-database
            // index 0, so the base's NotificationHandler can be given to the properties helper
            // below.
            mAnnotations = new VAnnotations();
            mReadOnly = false;
            mMaxGrad = 0;
            HasMaxGrad = false;
            mAxisProperties = new AxisProperties(module, NotificationHandler);
        }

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

        public virtual ushort MaxDimension
        {
            get { return mAxisProperties.MaxDimension; }
            set { mAxisProperties.MaxDimension = value; }
        }

        public virtual Monotony Monotony
        {
            get { return mAxisProperties.Monotony; }
            set { mAxisProperties.Monotony = value; }
        }

        public virtual Deposit Deposit
        {
            get { return mAxisProperties.Deposit; }
            set { mAxisProperties.Deposit = value; }
        }

        public virtual bool ReadOnly
        {
            get { return mReadOnly; }
            set { mReadOnly = value; }
        }

        public IAnnotations Annotations
        {
            get { return mAnnotations; }
        }

        /// <summary>
        /// The base class reports Unknown; derived axis classes override this with their own type.
        /// </summary>
        public virtual AxisType AxisType
        {
            get { return AxisType.Unknown; }
        }

        /// <summary>
        /// Marks whether MaxGrad was set; it can be cleared on its own, and the stored gradient
        /// value stays.
        /// </summary>
        public bool HasMaxGrad { get; set; }

        public double MaxGrad
        {
            get { return mMaxGrad; }
            set
            {
                // Any assignment, including 0, marks the gradient as present, so HasMaxGrad tells
                // an explicit 0 apart from an unset one.
                mMaxGrad = value;
                HasMaxGrad = true;
            }
        }

        /// <summary>
        /// Creates a copy of this axis with Axis Type
        /// </summary>
        /// <param name="axisType">Type of axis to be created</param>
        /// <returns>AxisDescription</returns>
        public IAxisDescription CreateCopy(AxisType axisType)
        {
            // Builds an empty axis of the requested type with the same name and module, then Copy
            // moves over every setting the two types share, so the axis can change its kind and
            // keep its data.
            AxisDescription newAxis = LookupTableTypedef.CreateAxisDescriptionInternal(axisType, Name, mModule);
            newAxis.Copy(this);
            return newAxis;
        }

        public override INamedBaseItem CreateCopy(string newName)
        {
            return Clone();
        }

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            // Checks the base fields first, then the axis-specific fields in turn, and stops at
            // the first difference.
            if (!base.IsEqual(item, ignoreName)) return false;
            var axisDescription = item as AxisDescription;
            if (axisDescription == null) return false;
            // The flag passed to the property comparison is true only when this axis is a common
            // axis.
            if (!mAxisProperties.IsEqual(axisDescription.mAxisProperties, AxisType == AxisType.CommonAxis)) return false;
            if (!mAnnotations.IsEqual(axisDescription.mAnnotations)) return false;
            if (mReadOnly != axisDescription.mReadOnly) return false;
            if (!mMaxGrad.Equals(axisDescription.mMaxGrad)) return false;
            if (HasMaxGrad != axisDescription.HasMaxGrad) return false;
            return true;
        }

        public override void ChangeName(string newName)
        {
        }

        public override void DeleteFromDatabase(bool keepReferenceNames, bool keepReferencesUntouched)
        {
        }

        public override void MoveToModule(IModule module, string newName)
        {
            mModule = (Module)module;
        }

        /// <summary>
        ///     Determines the minimal ASAP2 version needed to serialize the object
        /// </summary>
        /// <returns>The ASAP2 version of the serialized class</returns>
        public override ushort GetMinimalASAP2Version()
        {
            // Starts from the version the base class needs, then raises it to cover the
            // annotations and to cover axis settings that older formats cannot express.
            var result = base.GetMinimalASAP2Version();

            result = Math.Max(result, mAnnotations.GetMinimalAsap2Version());

            // Any of the three listed monotony values needs at least version 1.6; other values
            // leave the result as it is. For example, a base result below 1.6 with
            // Monotony.StrictMon becomes VersionNumberAsap160.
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
                // An input quantity name longer than 255 characters also needs 1.6; a null name
                // skips the check, because the null-conditional comparison is false.
                if (InputQuantityName?.Length > 255)
                {
                    result = Defines.VersionNumberAsap160;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the char representing the axis at <paramref name="number"/>
        /// </summary>
        public static char GetAxisIndex(byte number)
        {
            // Maps axis numbers 0 to 4 to the characters X, Y, Z, 4 and 5; any other number gives
            // '?'.
            switch (number)
            {
                case 0:
                    return 'X';
                case 1:
                    return 'Y';
                case 2:
                    return 'Z';
                case 3:
                    return '4';
                case 4:
                    return '5';
                default:
                    return '?';
            }
        }

        /// <summary>
        /// Determines the data type of the axis from the record layout
        /// </summary>
        /// <remarks>To be overridden by derived classes</remarks>
        public virtual void GetDataTypeFromLayout(RecordLayout layout, byte axisNumber, INamedBaseItem itemForMessages, string objectTypeString)
        {
        }

        internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            // Checks the base first, then the axis properties, so a variable used only as the
            // input quantity still counts as a dependency.
            if (base.IsDependentOnVariable(variable, alreadyCheckedVariables)) return true;
            return mAxisProperties.IsDependentOnVariable(variable, alreadyCheckedVariables);
        }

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
            // Annotations are cleared before the type check, so copying from a typedef that is not
            // an AxisDescription still leaves this axis with no annotations.
            mAnnotations.RemoveAnnotations();
            var axisDescription = typeDefinition as AxisDescription;
            if (axisDescription == null) return;

            mAxisProperties.Copy(axisDescription.mAxisProperties);

            mReadOnly = axisDescription.mReadOnly;
            mMaxGrad = axisDescription.mMaxGrad;
            HasMaxGrad = axisDescription.HasMaxGrad;

            foreach (var annotation in axisDescription.mAnnotations.Annotations)
            {
                // Each annotation is cloned before it is added, so the two axes do not hold the
                // same annotation instances.
                mAnnotations.Add(annotation.Clone() as Annotation);
            }
        }

        /// <summary>
        /// Replaces a reference to a variable by another variable
        /// </summary>
        /// <param name="oldVariable">Referenced variable</param>
        /// <param name="newVariable">New variable</param>
        /// <param name="keepReferenceName">keep reference name as imported after ChangeName</param>
        ///<remarks>Replaces all references from other items to items in the current database</remarks>
        internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
            mAxisProperties.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
        }

        /// <summary>
        ///     Clears references to any names which might cause loops.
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
            // The input quantity is added only when it has been set.
            if (InputQuantity != null) items.Add(InputQuantity);
        }

        internal override bool SolveReferences(INamedBaseItem itemForMessages, string objectTypeString)
        {
            var result = base.SolveReferences(itemForMessages, objectTypeString);

            // The properties are resolved even when the base resolution failed, and the axis's own
            // name is passed in; the result is false if either step fails.
            if (!mAxisProperties.SolveReferences(itemForMessages, objectTypeString, mName))
            {
                result = false;
            }

            return result;
        }
    }
}
