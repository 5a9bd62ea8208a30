/*
 * Holds the shared state and behaviour of folder items, such as Frame and Function, that list
 * variables and other folders by name. Each link is a NamedReference. Its Item stays null when it
 * is added by name only, and SolveReferences fills it later through lookups on the owning module;
 * the item-based AddVariable and AddSubFolder overloads fill it at once. A resolved sub-folder
 * link is mirrored by an entry in the child's parent set, which TopLevel reads. IsEmpty,
 * ContainsVariable and HasSubFolder pass a visited set down the recursion so that cyclic folder
 * graphs still end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;
using Function = Vector.MCD.ASAP2.DataModel.Internal.Function;
using Module = Vector.MCD.ASAP2.DataModel.Internal.Module;

namespace Vector.MCD.ASAP2.DataModel.Internal
{

    internal abstract class Folder: NamedBaseItem, IFolder
    {
        #region members

        /// <summary>
        /// Compared in IsEqual, cloned in Copy and consulted in GetMinimalASAP2Version.
        /// </summary>
        protected readonly VAnnotations mAnnotations;

        protected readonly VIfDataObjects mIfDataObjects;

        /// <summary>
        /// Folders holding a resolved sub-folder reference to this one. RestoreParentFolder and
        /// SolveReferences fill it, and RemoveFromParent and ReplaceFolderReferences shrink it; the
        /// HashSet keeps each parent once.
        /// </summary>
        private readonly HashSet<IFolder> mParentFolders;

        /// <summary>
        /// Sub-group and sub-function references in insertion order. Item stays null until
        /// resolved, and the name-based AddSubFolder skips a name and type that are already
        /// present.
        /// </summary>
        protected readonly List<NamedReference> mSubFolders;

        /// <summary>
        /// Variable references bucketed by reference name, so one name may hold several references,
        /// for example one per reference type. Buckets are never removed when they empty, so
        /// readers must accept empty lists.
        /// </summary>
        protected readonly Dictionary<string, List<NamedReference>> mVariables;
        
        #endregion

        #region constructor

        internal Folder(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            this.mSubFolders = new List<NamedReference>();
            mAnnotations = new VAnnotations();
            mVariables = new Dictionary<string, List<NamedReference>>();
            mIfDataObjects = new VIfDataObjects();
            mParentFolders = new HashSet<IFolder>();
        }
        #endregion
        #region public members

        /// <summary>
        /// Get list of parent functions referencing this group
        /// </summary>
        public IEnumerable<IFolder> ParentFolders
        {
            get
            {
                return mParentFolders;
            }
        }

        /// <summary>
        /// Get list of all sub folder references 
        /// </summary>
        public IEnumerable<INamedReference> SubFolderNames
        {
            get
            {
                return mSubFolders.Cast<INamedReference>();
            }
        }

        /// <summary>
        /// Get list of all found subgroups in this group
        /// </summary>
        public IEnumerable<IFolder> SubFolders
        {
            get
            {
                // Unresolved references are skipped, so this can yield fewer items than
                // SubFolderNames.
                foreach (NamedReference named in mSubFolders)
                {
                    if (named.Item != null)
                    {
                        yield return named.Item as IFolder;
                    }
                }
            }
        }

        /// <summary>
        /// Annotations Container Interface
        /// </summary>
        public IAnnotations Annotations
        {
            get
            {
                return mAnnotations;
            }
        }

        /// <summary>
        /// Flag. indicating if the item is a top level group (means not referenced by other items)
        /// </summary>
        public virtual bool TopLevel
        {
            get
            {
                // True when no parent has this item's own object type. A folder referenced only by
                // folders of another type counts as top level, and so does one with no parents,
                // because All on an empty set is true.
                return mParentFolders.All((IFolder folder)=>
                {
                    return folder.ObjectType != ObjectType;
                });
            }
        }

        /// <summary>
        /// Get a list of variable references
        /// </summary>
        public IEnumerable<INamedReference> VariableNames
        {
            get
            {
                // Yields every reference, resolved or not, bucket by bucket in dictionary order
                // rather than in overall insertion order.
                foreach (List<NamedReference> references in mVariables.Values)
                {
                    foreach (NamedReference variable in references)
                    {
                        yield return variable;
                    }
                }
            }
        }

        /// <summary>
        /// Get list of all found Variables in this Group
        /// </summary>
        public IEnumerable<IVariable> Variables
        {
            get
            {
                foreach (List<NamedReference> references in mVariables.Values)
                {
                    foreach (NamedReference variable in references)
                    {
                        if (variable.Item != null)
                        {
                            yield return variable.Item as IVariable;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// IfData Container Interface
        /// </summary>
        public IIfDataObjects IfDataObjects
        {
            get
            {
                return mIfDataObjects;
            }
        }

        /// <summary>
        /// Removed all references of variables with the given type
        /// </summary>
        /// <param name="refType">remove references with this type</param>
        public void RemoveVariables(ReferenceType refType)
        {
            // Each bucket is walked through a ToList copy so that entries can be removed from the
            // live list during the loop.
            foreach (var variables in mVariables.Values)
            {
                foreach (var variableRef in variables.ToList())
                {
                    if (variableRef.ReferenceType == refType)
                    {
                        variables.Remove(variableRef);
                    }
                    (variableRef.Item as Variable)?.RemoveFromFolder(this, refType);
                }
            }
        }

        /// <summary>
        /// Only concrete Variable instances are handled, and any other IVariable is ignored.
        /// References resolving to the variable are removed from every bucket, not just the one
        /// under its name, before the variable drops this folder on its own side.
        /// </summary>
        public void RemoveVariableAssignment(IVariable variable)
        {
            if (variable is Variable)
            {
                foreach (var variables in mVariables.Values)
                {
                    foreach (var variableRef in variables.ToList())
                    {
                        if (variableRef.Item == variable)
                        {
                            variables.Remove(variableRef);
                        }
                    }
                }
                (variable as Variable).RemoveFromFolder(this);
            }

        }

        /// <summary>
        /// Moves the references that resolve to the variable from its current name's bucket to
        /// newName's bucket, creating that bucket if needed. Because variable.Name is the old key,
        /// this must run before the variable's name changes; with no bucket for the old name
        /// nothing happens. The references' own Name values are not rewritten here.
        /// </summary>
        internal void RenameVariable(IVariable variable, string newName)
        {
            if (mVariables.ContainsKey(variable.Name))
            {
                var variablesWithOldName = mVariables[variable.Name];
                List<NamedReference> variablesWithNewName;
                mVariables.TryGetValue(newName, out variablesWithNewName);
                if (variablesWithNewName == null)
                {
                    variablesWithNewName = new List<NamedReference>();
                    mVariables.Add(newName, variablesWithNewName);
                }
                foreach (var varRef in variablesWithOldName.ToList())
                {
                    if (varRef.Item == variable)
                    {
                        variablesWithOldName.Remove(varRef);
                        variablesWithNewName.Add(varRef);
                    }
                }
            }
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort minimalVersion = base.GetMinimalASAP2Version();

            // A reference name longer than 255 characters needs at least VersionNumberAsap160. A
            // null name counts as short because the null-conditional comparison yields false.
            // Example: a base result below that level plus one 300-character sub-folder name gives
            // VersionNumberAsap160.
            if (minimalVersion < Defines.VersionNumberAsap160)
            {
                if (VariableNames.Any(variableRef => variableRef.Name?.Length > 255))
                {
                    minimalVersion = Defines.VersionNumberAsap160;
                }
                if (SubFolderNames.Any(folerRef => folerRef.Name?.Length > 255))
                {
                    minimalVersion = Defines.VersionNumberAsap160;
                }
            }

            // Annotations can only raise the result through Math.Max, and they are consulted only
            // while it is below VersionNumberAsap171.
            if (minimalVersion < Defines.VersionNumberAsap171)
            {
                minimalVersion = Math.Max(minimalVersion, mAnnotations.GetMinimalAsap2Version());
            }
                    
            return minimalVersion;
        }

        /// <summary>
        /// Removes every resolved reference whose item is in the set, from all buckets. Unresolved
        /// references stay, and unlike the single-variable overload the variables are not told to
        /// drop this folder.
        /// </summary>
        public void RemoveVariableAssignment(HashSet<IVariable> variables)
        {
            foreach (var variableGroups in mVariables.Values)
            {
                foreach (var variableRef in variableGroups.ToList())
                {
                    if ((variableRef.Item != null) && variables.Contains(variableRef.Item))
                    {
                        variableGroups.Remove(variableRef);
                    }
                }
            }
        }

        /// <summary>
        /// An exact dictionary lookup on the reference name using the default case-sensitive string
        /// comparer; an unknown name yields an empty sequence.
        /// </summary>
        public IEnumerable<INamedReference> FindVariable(string name)
        {
            List<NamedReference> references = null;
            mVariables.TryGetValue(name, out references);
            if (references != null)
            {
                foreach (NamedReference reference in references)
                {
                    yield return reference;
                }
            }
        }

        /// <summary>
        /// Adds an unresolved reference for SolveReferences to fill later; a reference with the
        /// same name and type is not added twice.
        /// </summary>
        public void  AddSubFolder(string name, ReferenceType refType)
        {
            AddSubFolder(name, null, refType);
        }

        /// <summary>
        /// A fresh visited set makes each call search the whole reachable graph.
        /// </summary>
        public bool IsEmpty(bool ignoreInvalidReferences)
        {
            var alreadyCheckedFolders = new HashSet<IFolder>();
            return IsEmpty(ignoreInvalidReferences, alreadyCheckedFolders);
        }

        private bool IsEmpty(bool ignoreInvalidReferences, HashSet<IFolder> alreadyCheckedFolders)
        {
            // Marking this folder first lets a cycle back to it end, and a folder met again counts
            // as empty on that path. Example: A and B list each other and hold no variables; A
            // checks B, B skips A, so both report empty.
            alreadyCheckedFolders.Add(this);
            foreach (NamedReference folder in mSubFolders)
            {
                Folder sub = folder.Item as Folder;
                // Only resolved Folder children are followed. A sub-folder reference on its own
                // does not make this folder non-empty.
                if ( (sub != null) && (!alreadyCheckedFolders.Contains(sub)) && !sub.IsEmpty(ignoreInvalidReferences, alreadyCheckedFolders) )
                {
                    return false;
                }
            }
            // With ignoreInvalidReferences only references resolved to a variable count; otherwise
            // any variable reference, resolved or not, makes the folder non-empty.
            if (ignoreInvalidReferences)
            {
                foreach (var variableReferences in mVariables.Values)
                {
                    if (variableReferences.Any(varReference => varReference.Item != null))
                    {
                        return false;
                    }
                }
                return true;
            }
            return mVariables.Values.All(varReferences => !varReferences.Any());
        }

        /// <summary>
        /// Check if variable is referenced in this group
        /// </summary>
        /// <param name="variable">Variable</param>
        /// <param name="searchRecursive">If true all sub groups will be checked too.</param>
        /// <returns>true if variable is found</returns>
        public bool ContainsVariable(IVariable variable, bool searchRecursive)
        {
            return ContainsVariable(variable, searchRecursive, new HashSet<IFolder>());
        }

        /// <summary>
        /// Matches on the object identity of the resolved item, so an unresolved reference with the
        /// same name is no match. The recursive branch goes depth-first into resolved Folder
        /// children and skips folders already visited.
        /// </summary>
        private bool ContainsVariable(IVariable variable, bool searchRecursive, HashSet<IFolder> alreadyCheckedFolders)
        {
            alreadyCheckedFolders.Add(this);
            foreach (var references in mVariables.Values)
            {
                foreach (var reference in references)
                {
                    if (reference.Item == variable)
                    {
                        return true;
                    }
                }
            }

            if (searchRecursive)
            {
                foreach (var subGroup in mSubFolders)
                {
                    Folder subFolder = subGroup.Item as Folder;
                    if ((subFolder != null) && !alreadyCheckedFolders.Contains(subFolder))
                    {
                        if (subFolder.ContainsVariable(variable, true, alreadyCheckedFolders))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        public void  AddVariable(string name, ReferenceType refType, bool checkForExisiting = true)
        {
            AddVariable(name, null, refType, checkForExisiting);
        }

        /// <summary>
        /// Always appends a new resolved reference under the variable's current name, without the
        /// duplicate check of the name-based overload, and registers this folder on the variable
        /// through AddToFolder. A null variable is ignored.
        /// </summary>
        public void  AddVariable(IVariable variable, ReferenceType refType)
        {
            if (variable != null)
            {
                NamedReference reference = new NamedReference(variable.Name, refType) {Item = variable};
                List<NamedReference> variables;
                mVariables.TryGetValue(variable.Name, out variables);
                if (variables == null)
                {
                    variables = new List<NamedReference>();
                    mVariables.Add(variable.Name, variables);
                }
                variables.Add(reference);
                variable.AddToFolder(this, refType);
            }
        }

        /// <summary>
        /// Add a sub function or sub group to this function/group with the provided item
        /// </summary>
        /// <param name="subFolder">the item to add</param>
        public void AddSubFolder(IFolder subFolder)
        {
            // Only Group and Function instances are accepted; anything else, including a Frame, is
            // ignored. The reference type follows the runtime type, there is no duplicate check,
            // and the child records this folder as a parent.
            if (subFolder != null)
            {
                if ((subFolder is Group) || (subFolder is Function))
                {
                    ReferenceType refType = subFolder is Group
                        ? ReferenceType.SubGroup
                        : ReferenceType.SubFunction;
                    NamedReference reference = new NamedReference(subFolder.Name, refType) {Item = subFolder};
                    mSubFolders.Add(reference);
                    subFolder.RestoreParentFolder(this);
                }
            }
        }

        /// <summary>
        /// parentFolder must be a non-null Folder, or the cast or member access throws. Besides the
        /// parent link being dropped, the parent's sub-folder list goes to
        /// Module.ReplaceFolderReferenceInList with this as the old folder and null as the new one.
        /// </summary>
        public void RemoveFromParent(IFolder parentFolder)
        {
            mParentFolders.Remove(parentFolder);
            Internal.Module.ReplaceFolderReferenceInList(this, null, ((Folder)parentFolder).mSubFolders);
        }

        /// <summary>
        /// Called on the child by AddSubFolder; the set never holds a parent twice.
        /// </summary>
        public void RestoreParentFolder(IFolder parentFolder)
        {
            if (!mParentFolders.Contains(parentFolder))
            {
                mParentFolders.Add(parentFolder);
            }
        }

        public bool HasSubFolder(IFolder folder)
        {
            HashSet<IFolder> alreadyCheckedFolders = new HashSet<IFolder>();
            return HasSubFolder(folder, alreadyCheckedFolders);
        }

        /// <summary>
        /// Direct children are checked first by reference equality, so a match one level down is
        /// found without recursion. Only then is this folder marked visited and each unvisited
        /// resolved child searched depth-first.
        /// </summary>
        private bool HasSubFolder(IFolder folder, HashSet<IFolder> alreadyCheckedFolders)
        {
            foreach (NamedReference item in mSubFolders)
            {
                Folder subFolder = item.Item as Folder;
                if ((subFolder != null) && (subFolder == folder))
                {
                    return true;
                }
            }

            alreadyCheckedFolders.Add(this);
            foreach (NamedReference item in mSubFolders)
            {
                Folder subFolder = item.Item as Folder;
                if ((subFolder != null) && !alreadyCheckedFolders.Contains(subFolder) && subFolder.HasSubFolder(folder, alreadyCheckedFolders))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Find all items, this item is referencing and try to resolve them
        /// </summary>
        /// <returns>true if successful</returns>
        public override bool  SolveReferences()
        {
            // Returns true in every case. Unresolved references are reported through
            // NotificationHandler and keep a null item, so a later call can try them again.
            bool somethingChanged = false;

            foreach (var variableReferences in mVariables.Values)
            {
                foreach (var variableRef in variableReferences)
                {
                    // References that are already resolved or have no name are skipped.
                    if (variableRef.Item == null && !string.IsNullOrEmpty(variableRef.Name))
                    {
                        IVariable var = null;
                        string type = string.Empty;
                        switch (variableRef.ReferenceType)
                        {
                            // The reference type picks the kind of variable searched:
                            // characteristic references look for calibration objects and
                            // measurement references for measurements. Any other type leaves var
                            // null, so it is reported with an empty type text.
                            case ReferenceType.RefCharacteristic:
                            case ReferenceType.DefCharacteristic:
                            {
                                var = mModule.FindReferencedVariable(variableRef.Name, false, t => t.MCType == MCType.Calibration);
                                type = Resources.kStrCharacteristic;
                                break;
                            }
                            case ReferenceType.RefMeasurement:
                            case ReferenceType.InMeasurement:
                            case ReferenceType.OutMeasurement:
                            case ReferenceType.LocMeasurement:
                            {
                                var = mModule.FindReferencedVariable(variableRef.Name, false, t => t.MCType == MCType.Measurement);
                                type = Resources.kStrMeasurement;
                                break;
                            }
                            default:
                                break;
                        }
                        if (var == null)
                        {
                            var warning = string.Format(Resources.kStrUndefinedReference, ObjectTypeName, mName, type, variableRef.Name);
                            NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, warning);
                        }
                        else
                        {
                            variableRef.Item = var;
                            // The variable side of the link is kept in step with the reference.
                            var.AddToFolder(this, variableRef.ReferenceType);
                            somethingChanged = true;
                        }
                    }
                }
            }

            foreach (NamedReference subFolder in mSubFolders)
            {
                if (subFolder.Item == null && !string.IsNullOrEmpty(subFolder.Name))
                {
                    IFolder folder = null;
                    string type = string.Empty;
                    // A sub-folder reference of a type other than SubGroup or SubFunction is never
                    // looked up, so it is reported as undefined.
                    switch (subFolder.ReferenceType)
                    {
                        case ReferenceType.SubGroup:
                        {
                            folder = mModule.FindGroup(subFolder.Name);
                            type = Resources.kStrGroup;
                            break;
                        }
                        case ReferenceType.SubFunction:
                        {
                            folder = mModule.FindFunction(subFolder.Name);
                            type = Resources.kStrFunction;
                            break;
                        }
                    }
                    if (folder == null)
                    {
                        var warning = string.Format(Resources.kStrUndefinedReference, ObjectTypeName, mName, type, subFolder.Name);
                        NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, warning);
                    }
                    else
                    {
                        // Resolving also records this folder in the child's parent set, which
                        // TopLevel and RemoveFromParent depend on. The cast requires FindGroup and
                        // FindFunction to return Folder instances.
                        subFolder.Item = folder;
                        ((Folder)folder).mParentFolders.Add(this);
                        somethingChanged = true;
                    }
                }
            }

            // One modification notice is sent per call, however many references were resolved.
            if (somethingChanged)
            {
                NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
            }

            return true;
        }

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
            {
                return false;
            }

            // After the base checks, only annotations and IF_DATA objects are compared; variable
            // and sub-folder references take no part in equality.
            Folder compare = item as Folder;
            if (compare == null)
            {
                return false;
            }

            if (!mAnnotations.IsEqual(compare.mAnnotations))
            {
                return false;
            }

            if (!mIfDataObjects.IsEqual(compare.mIfDataObjects))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Delete this item from the database 
        /// </summary>
        /// <param name="keepReferenceName"> If set to true, the items, that are relying on this item will keep the reference name</param>
        /// <param name="keepReferencesUntouched">If set to true, the items, that are relying on this item will stay untouched</param>
        public override void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
        {
            // Unless keepReferencesUntouched is set, the module first replaces references to this
            // folder with null, and then the item itself is deleted.
            if (!keepReferencesUntouched)
            {
                mModule.ReplaceFolderReferences(this, null);
            }
            mModule.DeleteNamedItem(this);
        }

        /// <summary>
        /// Moves this item tro another (existing) module
        /// </summary>
        /// <param name="module">the target module</param>
        /// <param name="newName">the new name of the item in the new module</param>
        public override void MoveToModule(IModule module, string newName)
        {
            // The move must be requested from the current module before mModule is reassigned to
            // the target.
            mModule.MoveNamedItem(this, (Module)module, newName);
            mModule = (Module)module;
        }

        public void AddSubFolder(string name, Folder folder, ReferenceType refType)
        {
            // An existing reference with an equal name (by Comparison.AreEqual) and the same type
            // stops the call, even when folder is given and the existing entry is unresolved. No
            // parent link is recorded here.
            if (mSubFolders.Any(reference => Comparison.AreEqual(reference.Name, name) && reference.ReferenceType == refType))
            {
                return;
            }
            var reference = new NamedReference(name, refType);
            if (folder != null)
            {
                reference.Item = folder;
            }
            mSubFolders.Add(reference);
        }

        public void AddVariable(string name, IVariable variable, ReferenceType refType, bool checkForExisiting)
        {
            List<NamedReference> references;
            // With checkForExisiting, the first reference in the name's bucket with the same type
            // is reused and nothing is appended; a missing item is filled from variable. Example:
            // calling with "X", null, RefMeasurement and true twice leaves one reference, while
            // false leaves two.
            if (checkForExisiting)
            {
                mVariables.TryGetValue(name, out references);
                if (references != null)
                {
                    foreach (NamedReference reference in references)
                    {
                        if (reference.ReferenceType == refType)
                        {
                            if (reference.Item == null)
                            {
                                reference.Item = variable;
                            }
                            // A name is set only on a reference that has none and is still
                            // unresolved.
                            if (variable == null)
                            {
                                if (string.IsNullOrEmpty(reference.Name) && reference.Item == null)
                                {
                                    reference.Name = name;
                                }
                            }
                            return;
                        }
                    }
                }
            }
            // No AddToFolder call is made here, unlike in the IVariable overload.
            var variableReference = new NamedReference(name, refType);
            if (variable != null)
            {
                variableReference.Item = variable;
            }
            mVariables.TryGetValue(name, out references);
            if (references == null)
            {
                references = new List<NamedReference>();
                mVariables.Add(name, references);
            }
            references.Add(variableReference);
        }

        /// <summary>
        /// Copies the comment and replaces this folder's annotations and IF_DATA objects with
        /// clones of the source's. Name, module, variable references and sub-folder references are
        /// not copied, and subclasses add their own fields.
        /// </summary>
        internal virtual void Copy(Folder source)
        {
            Comment = source.Comment;
            mAnnotations.RemoveAnnotations();
            foreach (var annotation in source.mAnnotations.Annotations)
            {
                mAnnotations.Add(annotation.Clone() as Annotation);
            }
            mIfDataObjects.RemoveIfDataObjects();
            foreach (var data in source.mIfDataObjects.IfDataObjects)
            {
                mIfDataObjects.Add(data.Clone() as IfDataObject);
            }
        }

        public void GetReferencesToVariables(
            Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>>
                variableReferences)
        {
            // Each reference, resolved or not, is handed to
            // Variable.AddVariableReferenceToDictionary with this folder as the referring item.
            foreach (var variableGroup in mVariables.Values)
            {
                foreach (var variableRef in variableGroup)
                {
                    Variable.AddVariableReferenceToDictionary(variableRef, variableReferences, this);
                }
            }
        }

        internal void ReplaceFolderReferences(Folder oldFolder, Folder newFolder)
        {
            Internal.Module.ReplaceFolderReferenceInList(oldFolder, newFolder, mSubFolders);
            // If oldFolder is a parent, it is swapped for newFolder, and a null newFolder just
            // drops the link.
            if (mParentFolders.Contains(oldFolder))
            {
                mParentFolders.Remove(oldFolder);
                if (newFolder != null)
                {
                    mParentFolders.Add(newFolder);
                }
            }
        }

        internal void ReplaceVariableReference(Variable oldVariable, Variable newVariable)
        {
            //Most complicated search through dictionaries
            List<NamedReference> variables = new List<NamedReference>();
            // Matches are collected first and removed afterwards, because removing from a list
            // while enumerating it would throw. Removal uses each reference's own name as the
            // dictionary key.
            foreach (var variableRefs in mVariables.Values)
            {
                foreach (var variableRef in variableRefs)
                {
                    if (variableRef.Item == oldVariable)
                    {
                        if (newVariable == null)
                        {
                            //remove variable references
                            variables.Add(variableRef);
                        }
                    }
                }
            }
            foreach (var variable in variables)
            {
                if (mVariables.ContainsKey(variable.Name))
                {
                    mVariables[variable.Name].Remove(variable);
                }
            }
        }

        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            // Every variable and sub-folder reference gets ResetItem(true); the parent set is left
            // as it is.
            foreach (var variables in mVariables.Values)
            {
                foreach (var variable in variables)
                {
                    variable.ResetItem(true);
                }
            }
            foreach (var subFolder in mSubFolders)
            {
                subFolder.ResetItem(true);
            }
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            // Only resolved items are added, and the HashSet collapses an item that is referenced
            // more than once.
            foreach (List<NamedReference> references in mVariables.Values)
            {
                foreach (var reference in references)
                {
                    if (reference.Item != null)
                    {
                        items.Add(reference.Item);
                    }
                }
            }
            foreach (var subFolderRef in mSubFolders)
            {
                if (subFolderRef.Item != null)
                {
                    items.Add(subFolderRef.Item);
                }
            }
        }
        #endregion
    }
}
