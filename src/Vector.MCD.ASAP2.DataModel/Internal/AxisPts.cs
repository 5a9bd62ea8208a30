using System;
using System.Security.Permissions;
using System.Xml.Serialization;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// AxisPts object
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = Defines.Asap2Namespace)]
    internal class AxisPts : Variable, IAxisPts
    {
        private readonly AxisPtsTypedef mTypeDefinition;

        /// <summary>
        /// Constructor
        /// </summary>
        internal AxisPts(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            Access = CalibrationAccess.Unknown;
            // Each instance gets its own typedef with an empty name and comment and index 0. It is
            // never replaced because the field is readonly.
            mTypeDefinition = new AxisPtsTypedef(string.Empty, string.Empty, 0, module);
            GuardRails = false;
        }

        /// <summary>
        /// Gets or sets the calibration access of the object
        /// </summary>
        public CalibrationAccess Access { get; set; }


        /// <summary>
        /// Gets or sets the guard rails flag
        /// </summary>
        public bool GuardRails { get; set; }

        /// <summary>
        /// flag whether write access is possible for this variable
        /// </summary>
        public override bool WriteAccess
        {
            // Unknown counts as writable, and the constructor starts with Unknown, so a new object
            // allows writes until Access is set to something other than Full.
            get { return (Access == CalibrationAccess.Unknown || Access == CalibrationAccess.Full); }
        }

        /// <summary>
        /// The type definition of the variable
        /// </summary>
        public override ITypedef Typedef
        {
            get { return mTypeDefinition; }
        }

        /// <summary>
        /// Gets the ObjectType as string in the MODULE node
        /// </summary>
        public override string ObjectTypeName
        {
            get { return Resources.kStrAxisPoints; }
        }

        /// <summary>
        /// Compares the current item with the specified item
        /// </summary>
        /// <param name="item">An Item to be compared to</param>
        /// <param name="ignoreName">Flag whether name shall be ignored</param>
        /// <returns>True, if objects are equal</returns>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName)) return false;
            var axisPts = item as AxisPts;
            // An item of another type is unequal here, even when the base comparison passed.
            if (axisPts == null) return false;

            if (!mTypeDefinition.IsEqual(axisPts.mTypeDefinition)) return false;
            if (GuardRails != axisPts.GuardRails) return false;
            if (Access != axisPts.Access) return false;

            return true;
        }


        public override INamedBaseItem CreateCopy(string newName)
        {
            // Only the name is new. Comment, partial database index and module come from this
            // object.
            var result = new AxisPts(newName, Comment, PartialDatabaseIndex, mModule);
            result.Copy(this);
            return result;
        }

        /// <summary>
        /// Determines the data type of this object
        /// </summary>
        public override void DetermineDataType()
        {
            mTypeDefinition.DetermineDataTypeFromLayout(this, Resources.kStrAxisPoints);
        }

        /// <summary>
        /// Determines whether the object needs an ASAP2 Version 1.7 or later implementation
        /// </summary>
        public override ushort GetMinimalASAP2Version()
        {
            var result = base.GetMinimalASAP2Version();

            // This can only raise the version from the base result, never lower it. MAX_REFRESH
            // alone lifts it to 1.7.
            if (result < Defines.VersionNumberAsap170)
            {
                if (HasMaxRefresh)
                {
                    result = Defines.VersionNumberAsap170;
                }
            }

            return result;
        }

        internal override void Copy(Variable variable)
        {
            base.Copy(variable);

            var axisPts = variable as AxisPts;
            // When the source is a different Variable type, only the base data is taken and this
            // object's Access and GuardRails stay as they were.
            if (axisPts != null)
            {
                Access = axisPts.Access;
                GuardRails = axisPts.GuardRails;
            }
        }

        internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
            // Both the base references and those held by the typedef must be redirected.
            mTypeDefinition.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
        }
    }
}
