/*
 * Base class for named objects that carry a comment and a partial-database index on top of a name.
 * The constructor takes the notification handler from the module's database once. Deletion and
 * renaming are passed on to the owning module. Equality adds a comment check to the name check.
 * The required ASAP2 version is raised when the comment is longer than 255 characters.
 */
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Base class for all real, named ASAP2 objects (leaves of ASAP2 tree).
    /// </summary>
    internal abstract class NamedBaseItem : NamedItem, INamedBaseItem
    {
        internal NotificationHandler NotificationHandler;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected NamedBaseItem(string name, string comment, ushort partialDatabaseIndex,
            IModule module) : base(name, module)
        {
            Comment = comment;
            PartialDatabaseIndex = partialDatabaseIndex;
            // With a null module, or a module whose database is null, the handler stays null; it
            // is read only here, so a later change of database is not picked up.
            NotificationHandler = ((Database)module?.Database)?.NotificationHandler;
        }

        // Properties abstract in interface

        public abstract ObjectType ObjectType { get; }

        public abstract string ObjectTypeName { get; }

        public string Comment { get; set; }

        public ushort PartialDatabaseIndex { get; set; }

        public override ushort GetMinimalASAP2Version()
        {
            ushort retVal = base.GetMinimalASAP2Version();

            // A null comment makes the lifted comparison false. Example: base gives 1.40 and the
            // comment has 300 characters, so the result is 1.71; a base of 1.60 caused by a long
            // name is raised to 1.71 as well.
            if (Comment?.Length > 255 && retVal < Defines.VersionNumberAsap171)
            {
                retVal = Defines.VersionNumberAsap171;
            }

            return retVal;
        }

        public virtual void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
        {
            // The base version ignores both flags and only hands the item to the owning module's
            // DeleteNamedItem.
            mModule.DeleteNamedItem(this);
        }

        internal virtual void ResetAllReferences()
        {
        }

        public virtual bool SolveReferences()
        {
            // If no references need to be solved, return success.
            return true;
        }

        public override bool IsEqual(INamedItem item, bool ignoreName=false)
        {
            if (!base.IsEqual(item, ignoreName))
            {
                return false;
            }

            // The name check passed, but only another NamedBaseItem can also be compared by
            // comment.
            NamedBaseItem namedItem = item as NamedBaseItem;
            
            if (namedItem == null)
            {
                return false;
            }

            return Comparison.AreEqual(Comment, namedItem.Comment);
        }

        public override void ChangeName(string newName)
        {
            mModule.RenameNamedItem(this, newName);
        }

        // Abstract functions in interface

        public abstract void MoveToModule(IModule module, string newName);

        public abstract INamedBaseItem CreateCopy(string newName);
    }
}
