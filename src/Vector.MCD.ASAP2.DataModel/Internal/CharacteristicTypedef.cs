/*
 * Adds the Discrete flag to calibration typedefs and derives the data type from the function-value
 * data type of the referenced record layout. DetermineDataTypeFromLayout can resolve the layout by
 * name on its own, so it works both from AssignRecordLayout and from SolveReferences.
 */
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Cacheable hidden concrete type for interface ICharacteristicTypedef
    /// </summary>
    internal abstract class CharacteristicTypedef : CalibrationTypedef, ICharacteristicTypedef
    {
        #region Construction

        internal CharacteristicTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex,module)
        {
            this.Discrete = false;
        }
        #endregion

        #region ICharacteristicTypedef Members

        public bool Discrete
        {
            get;
            set;
        }

        #endregion

        public override void DetermineDataTypeFromLayout(INamedBaseItem itemForMessages, string objectTypeString)
        {
            // Resetting to Unknown first means a missing layout, or a layout without a
            // function-value type, leaves Unknown rather than a stale type.
            this.mDataType = DataType.Unknown;

            var layout = this.mRecordLayout.Item as RecordLayout;
            if (layout == null) // try resolve reference (new direction of depndencies)
            {
                // When this lookup also fails, the method ends with Unknown and raises no message,
                // unlike the case of a layout that lacks function values.
                layout = this.mModule.FindRecordLayout(this.mRecordLayout.Name) as RecordLayout;
                if (layout != null) this.mRecordLayout.Item = layout;
            }
            
            if (layout != null)
            {
                DataType dataType;
                if (layout.DataTypeFncValues(out dataType) == false)
                {
                    string text = string.Format(Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrMissingFncValuesInLayout, objectTypeString, itemForMessages.Name, this.mRecordLayout.Name);
                    this.NotificationHandler.ErrorMessage(Interface.ErrorCode.MissingInformationInLayout, itemForMessages, text);
                }
                else
                {
                    this.mDataType = dataType;
                }
            }
        }

        public override void Copy(ITypedef typeDefinition)
        {
            // call first because of default assignments in constructor
            base.Copy(typeDefinition);

            CharacteristicTypedef other = typeDefinition as CharacteristicTypedef;
            if (other != null)
            {
                // Discrete is only taken over from another CharacteristicTypedef; the base part is
                // copied either way.
                this.Discrete = other.Discrete;
            }
        }

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (base.IsEqual(item, ignoreName) == false) return false;
            CharacteristicTypedef td = item as CharacteristicTypedef;
            if (td == null) return false;

            if (this.Discrete != td.Discrete) return false;
            return true;
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();
            // Example: base returns 150 and Discrete is true, so the result is 160. A base result
            // of 160 or more is returned unchanged.
            if ((version < 160) && this.Discrete) version = 160;
            return version;
        }
    }
}
