/*
 * Represents a characteristic typedef that always reports itself as a parameter holding a scalar
 * value, and can clone itself under a new name.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class ParameterTypedef : CharacteristicTypedef
    {
        public override VariableType VariableType
        {
            get
            {
                return VariableType.Parameter;
            }
        }


        public override bool IsScalarValue
        {
            get
            {
                return true;
            }
        }

        internal ParameterTypedef(string name, string comment, UInt16 partialDatabaseIndex, IModule module) : 
            base(name, comment, partialDatabaseIndex, module)
        {

        }


        /// <summary>
        /// See interface.
        /// </summary>
        public override INamedBaseItem CreateCopy(string newName)
        {
            // The clone keeps this item's comment, partial database index and module, and takes
            // only the new name; Copy(this) is then applied to it.
            ParameterTypedef item = new ParameterTypedef(newName, Comment, PartialDatabaseIndex, this.mModule);
            item.Copy(this);
            return item;
        }
    }
}
