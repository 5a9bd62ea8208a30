/*
 * Access rights entry that holds a read-only flag and a list of group references. Each reference
 * is first stored by name through AddGroupRef, and SolveReferences later links it to a folder
 * found by that name in the module. Resolved groups feed GetItemsReferencedByMe, and
 * ResetAllReferences resets them again. Copy, equality and the version check all walk the same
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class UserRights : NamedBaseItem, IUserRights
    {
        internal UserRights(string name, ushort partialDatabaseIndex, IModule module)
            : base(name, string.Empty, partialDatabaseIndex, module)
        {
            mGroups = new List<NamedReference>();
            // A new entry starts writable, with no groups and an empty comment.
            ReadOnly = false;
        }

        public override ObjectType ObjectType
        {
            get { return ObjectType.UserRights; }
        }

        public override string ObjectTypeName
        {
            get { return Resources.kStrUserRights; }
        }

        public bool ReadOnly { get; set; }

        public IEnumerable<INamedReference> GroupNames
        {
            // Yields the entries one by one so callers never get the list itself and cannot add to
            // it.
            get { foreach (NamedReference idName in mGroups) yield return idName; }
        }
        
        public override INamedBaseItem CreateCopy(string newName)
        {
            UserRights retVal = new UserRights(newName, PartialDatabaseIndex, mModule);
            retVal.Copy(this);
            return retVal;
        }

        private void Copy(UserRights source)
        {
            Comment = source.Comment;
            ReadOnly = source.ReadOnly;
            // Clearing first keeps groups from being doubled if the target already had entries.
            mGroups.Clear();
            foreach (NamedReference namedReference in source.mGroups)
            {
                NamedReference copiedReference = new NamedReference(namedReference.Name, namedReference.ReferenceType);
                // The copy gets new reference objects but shares the resolved folder, so it needs
                // no new SolveReferences; resetting one list later does not touch the other.
                copiedReference.Item = namedReference.Item;
                mGroups.Add(copiedReference);
            }
        }

        public void AddGroupRef(string name)
        {
            // Only the name is stored and duplicate names add a second entry; linking to a folder
            // happens in SolveReferences, which looks only at entries whose Item is null.
            mGroups.Add(new NamedReference(name, ReferenceType.SubGroup));
        }

        /// <summary>Move user rights to a different module.</summary>
        /// <param name="module">Target module.</param>
        /// <param name="newName">Name in target module. Is expected to be different.</param>
        /// <remarks>It is expected that a new object is created and the old one destroyed when
        /// moving from one module to the other.</remarks>
        public override void MoveToModule(IModule module, string newName)
        {
            // The move is asked of the old module before mModule is switched to the target.
            mModule.MoveNamedItem(this, (Module)module, newName);
            mModule = (Module)module;
        }

        public override bool IsEqual(INamedItem item, bool ignoreName=false)
        {
            if (!base.IsEqual(item, ignoreName))
            {
                return false;
            }

            UserRights userRights = item as UserRights;
            if (userRights == null)
            {
                return false;
            }

            if (ReadOnly != userRights.ReadOnly)
            {
                return false;
            }

            if (mGroups.Count != userRights.mGroups.Count)
            {
                return false;
            }

            // Names are compared by position, so groups [A, B] and [B, A] are unequal; resolved
            // folders are not compared.
            return !mGroups.Where((t, i) => !Comparison.AreEqual(t.Name, userRights.mGroups[i].Name)).Any();
        }

        internal void ReplaceFolderReferences(Folder oldFolder, Folder newFolder)
        {
            Internal.Module.ReplaceFolderReferenceInList(oldFolder, newFolder, mGroups);
        }

        public override bool SolveReferences()
        {
            bool retVal = true;
            // Example: G1 already resolved, G2 not found, G3 found. G1 is skipped, an error is
            // raised for G2, G3 is linked and recorded as modified, and false is returned.
            foreach (NamedReference groupName in mGroups)
            {
                if (groupName.Item == null)
                {
                    IFolder item = mModule.FindGroup(groupName.Name);
                    if (item == null)
                    {
                        string description = string.Format(Resources.kStrMissingRefGroupAtUserRights, mName, groupName.Name);
                        NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, description, null);
                        retVal = false;
                        // The loop continues so that every missing group is reported in one pass,
                        // not just the first.
                        continue;
                    }

                    groupName.Item = item;
                    NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
                }
            }

            return retVal;
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort retVal = base.GetMinimalASAP2Version();

            // The group names are checked only when the base result is below 1.60, for example
            // when no long name or comment has already raised it.
            if (retVal < Defines.VersionNumberAsap160)
            {
                // Group names longer than 255 characters need ASAP2 1.60.
                if (GroupNames.Any(variableRef => variableRef.Name?.Length > 255))
                {
                    retVal = Defines.VersionNumberAsap160;
                }
            }

            return retVal;
        }

        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            foreach (NamedReference groupsName in mGroups)
            {
                groupsName.ResetItem(true);
            }
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);

            foreach (NamedReference groupsName in mGroups)
            {
                // Unresolved names add nothing, and the hash set keeps a folder that several
                // entries point to only once.
                if (groupsName.Item != null)
                {
                    items.Add(groupsName.Item);
                }
            }
        }

        private readonly List<NamedReference> mGroups;

    }
}
