/*
 * Defines a Frame, a folder that adds a Unit and a Rate value, both zero at construction. Frames
 * are always top level, whatever references them. Copying and equality extend the shared folder
 * logic with these two values.
 */
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class Frame: Folder, IFrame
    {
        #region constructors

        internal Frame(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            Unit = 0;
            Rate = 0;
        }
        #endregion


        #region other members

        /// <summary>
        /// Adds Unit and Rate only when the source is a Frame; any other source passes on just the
        /// shared folder data.
        /// </summary>
        internal override void Copy(Folder source)
        {
            base.Copy(source);
            Frame copy = source as Frame;
            if (copy != null)
            {
                Unit = copy.Unit;
                Rate = copy.Rate;
            }
        }
        #endregion

        #region public members

        public ushort Unit { get; set; }
        public uint Rate { get; set; }
        public override string ObjectTypeName => Resources.kStrFrame;

        public override ObjectType ObjectType => ObjectType.Frame;

        /// <summary>
        /// Frames can not be referenced by other objects, so they are all on top level, no matter what.
        /// </summary>
        public override bool TopLevel => true;

        /// <summary>
        /// The copy keeps this frame's module and partial database index. Variable and sub-folder
        /// references are not carried over, because Copy does not copy them.
        /// </summary>
        public override INamedBaseItem CreateCopy(string newName)
        {
            Frame copy = new Frame(newName, Comment, PartialDatabaseIndex, mModule);
            copy.Copy(this);
            return copy;
        }

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
            {
                return false;
            }

            Frame compare = item as Frame;
            if (compare == null)
            {
                return false;
            }

            // Unit and Rate are compared only after the folder-level checks pass.
            if (Unit != compare.Unit)
            {
                return false;
            }
            if (Rate != compare.Rate)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
