/*
 * Characteristic whose type is its own ValueBlockTypedef. The constructor creates that typedef
 * with no name, no comment and index 0 in the same module, and Typedef always returns that one
 * object. CreateCopy builds a new block with the same comment and index and copies the source into
 * it.
 */
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class ValueBlock : Characteristic
    {
        private readonly ValueBlockTypedef mTypeDefinition;

        public ValueBlock(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            mTypeDefinition = new ValueBlockTypedef(string.Empty, string.Empty, 0, module);
        }

        public override ITypedef Typedef
        {
            get { return mTypeDefinition; }
        }

        public override INamedBaseItem CreateCopy(string newName)
        {
            ValueBlock retVal = new ValueBlock(newName, Comment, PartialDatabaseIndex, mModule);
            retVal.Copy(this);
            return retVal;
        }
    }
}
