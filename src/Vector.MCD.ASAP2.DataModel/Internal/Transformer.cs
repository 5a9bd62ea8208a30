/*
 * Models a transformer entry of a module: version and executable strings, a timeout, a trigger, a
 * reference to an inverse transformer and one list of variable references tagged as input or
 * output. References can start as bare names and are bound to items later by SolveReferences,
 * which looks them up in the owning module. Copying, equality, deletion, moving and reference
 * replacement all go through the owning module held in mModule. The input and output views are
 * filtered from the shared list on each enumeration, so entries keep the order in which they were
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class Transformer : NamedBaseItem, ITransformer
    {
        /// <summary>
        /// This reference object exists for the whole lifetime of the transformer; an empty Name
        /// means no inverse is set, and SolveReferences then skips the lookup.
        /// </summary>
        private readonly NamedReference mInverseTransformer;
        /// <summary>
        /// Inputs and outputs share this one list and are told apart only by ReferenceType;
        /// duplicates are not filtered out.
        /// </summary>
        private readonly List<NamedReference> mVariables;

        internal Transformer(string name, UInt16 partialDatabaseIndex, IModule module) : base(name, String.Empty, partialDatabaseIndex, module)
        {
            Version = String.Empty;
            Executable64Bit = String.Empty;
            Executable32Bit = String.Empty;

            Timeout = 0;
            Trigger = TransformerTrigger.Unknown;
            mVariables = new List<NamedReference>();

            // Created with an empty name so the InverseTransformer accessors and Copy always have
            // an object to read and write.
            mInverseTransformer = new NamedReference(String.Empty, ReferenceType.Transformer);
        }

        #region INamedBaseItem overrides
        public override ObjectType ObjectType
        {
            get { return ObjectType.Transformer; }
        }

        public override string ObjectTypeName
        {
            get { return DataModel.Properties.Resources.kStrTransformer; }
        }
        #endregion

        #region ITransformer members
        public String Version { get; set; }

        public String Executable64Bit { get; set; }

        public String Executable32Bit { get; set; }

        /// <summary>
        /// Setting the name leaves any already resolved Item unchanged.
        /// </summary>
        public String InverseTransformer
        {
            get { return mInverseTransformer.Name; }
            set { mInverseTransformer.Name = value; }
        }

        /// <summary>
        /// Filtering runs lazily on each enumeration, so changing mVariables while a caller is
        /// still enumerating makes the List enumerator throw.
        /// </summary>
        public IEnumerable<INamedReference> InputVariableNames
        {
            get
            {
                foreach (var namedRef in mVariables)
                {
                    if (namedRef.ReferenceType == ReferenceType.InputObject)
                    {
                        yield return namedRef;
                    }
                }
            }
        }

        public IEnumerable<INamedReference> OutputVariableNames
        {
            get
            {
                foreach (var namedRef in mVariables)
                {
                    if (namedRef.ReferenceType == ReferenceType.OutputObject)
                    {
                        yield return namedRef;
                    }
                }
            }
        }

        /// <summary>
        /// Entries are yielded one by one instead of returning the list itself, so callers receive
        /// no List they could add to.
        /// </summary>
        public IEnumerable<INamedReference> VariableNames
        {
            get
            {
                foreach (var namedRef in mVariables)
                {
                    yield return namedRef;
                }
            }
        }

        public UInt32 Timeout { get; set; }

        public TransformerTrigger Trigger { get; set; }
        #endregion

        #region ASAP Builder Internal members
        /// <summary>
        /// The stored item is cast with as, so an item that is not an ITransformer reads back as
        /// null.
        /// </summary>
        public ITransformer InverseTransformerItem
        {
            get { return mInverseTransformer.Item as ITransformer; }
            set { mInverseTransformer.Item = value; }
        }
        #endregion

        #region INamedBaseItem members
        /// <summary>
        /// The copy gets the source's partial database index and module, but this method does not
        /// add it to the module.
        /// </summary>
        public override INamedBaseItem CreateCopy(string newName)
        {
            var received = new Transformer(newName, PartialDatabaseIndex, mModule);
            received.Copy(this);
            return received;
        }

        /// <summary>
        /// New NamedReference objects are built for the copy, so editing its list leaves the source
        /// untouched, while the resolved Item objects are shared by both.
        /// </summary>
        private void Copy(Transformer source)
        {
            Comment = source.Comment;

            Version = source.Version;
            Executable64Bit = source.Executable64Bit;
            Executable32Bit = source.Executable32Bit;
            Timeout = source.Timeout;
            Trigger = source.Trigger;

            mInverseTransformer.Name = source.mInverseTransformer.Name;
            mInverseTransformer.Item = source.mInverseTransformer.Item;

            // Clearing first means copying onto a transformer that already has variables does not
            // keep its old entries.
            mVariables.Clear();
            foreach (var namedRef in source.mVariables)
            {
                var copiedNamedRef = new NamedReference(namedRef.Name, namedRef.ReferenceType);
                copiedNamedRef.Item = namedRef.Item;
                mVariables.Add(copiedNamedRef);
            }
        }

        /// <summary>
        /// A reference added by name only stays unresolved until SolveReferences finds the
        /// variable.
        /// </summary>
        public void AddInputVariable(string name)
        {
            mVariables.Add(new NamedReference(name, ReferenceType.InputObject));
        }

        /// <summary>
        /// The variable overloads set Item right away, so SolveReferences skips these entries;
        /// variable must not be null because its Name is read.
        /// </summary>
        public void AddInputVariable(IVariable variable)
        {
            var namedRef = new NamedReference(variable.Name, ReferenceType.InputObject) { Item = variable };
            mVariables.Add(namedRef);
        }

        public void AddOutputVariable(IVariable variable)
        {
            var namedRef = new NamedReference(variable.Name, ReferenceType.OutputObject) { Item = variable };
            mVariables.Add(namedRef);
        }

        public void AddOutputVariable(string name)
        {
            mVariables.Add(new NamedReference(name, ReferenceType.OutputObject));
        }

        /// <summary>
        /// Iterates over a ToList snapshot because removing from mVariables while enumerating it
        /// directly would throw; entries whose Item is unresolved are kept even when their name
        /// matches.
        /// </summary>
        public void RemoveVariableAssignment(HashSet<IVariable> variables)
        {
            foreach (var namedRef in mVariables.ToList())
            {
                if (namedRef.Item != null && variables.Contains<INamedItem>(namedRef.Item))
                {
                    mVariables.Remove(namedRef);
                }
            }
        }

        /// <summary>
        /// Uses the same snapshot pattern; output entries are not affected.
        /// </summary>
        public void RemoveInputVariables()
        {
            foreach (var namedRef in mVariables.ToList().Where(namedRef => namedRef.ReferenceType == ReferenceType.InputObject))
            {
                mVariables.Remove(namedRef);
            }
        }

        public void RemoveOutputVariables()
        {
            foreach (var namedRef in mVariables.ToList().Where(namedRef => namedRef.ReferenceType == ReferenceType.OutputObject))
            {
                mVariables.Remove(namedRef);
            }
        }

        /// <summary>
        /// Only the scalar properties and the inverse transformer's name are compared; the variable
        /// lists are not part of the comparison.
        /// </summary>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName)) return false;

            // The type pattern also rejects a null item.
            if (!(item is Transformer transformer)) return false;

            if (!Comparison.AreEqual(Version, transformer.Version)) return false;
            if (!Comparison.AreEqual(Executable64Bit, transformer.Executable64Bit)) return false;
            if (!Comparison.AreEqual(Executable32Bit, transformer.Executable32Bit)) return false;
            if (!Comparison.AreEqual(mInverseTransformer.Name, transformer.mInverseTransformer.Name)) return false;
            if (Timeout != transformer.Timeout) return false;
            if (Trigger != transformer.Trigger) return false;

            return true;
        }

        /// <summary>
        /// Unless references are to stay untouched, the module first points references to this
        /// transformer at null, keeping their names if keepReferenceName is set, and only then
        /// deletes the item.
        /// </summary>
        public override void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
        {
            if (!keepReferencesUntouched)
            {
                mModule.ReplaceTransformerReferences(this, null, keepReferenceName);
            }
            mModule.DeleteNamedItem(this);
        }

        /// <summary>
        /// The current module performs the move before mModule is replaced; the as cast leaves
        /// mModule null if the target is not a Module.
        /// </summary>
        public override void MoveToModule(IModule module, string newName)
        {
            mModule.MoveNamedItem(this, module as Module, newName);
            mModule = module as Module;
        }

        /// <summary>
        /// Every unresolved variable name is looked up as a variable whose typedef has MCType
        /// Calibration, and then the inverse transformer is looked up by name. A failed lookup
        /// reports an error and makes the result false but does not stop the loop, so every
        /// unresolved name gets reported. Entries that already have an Item are skipped.
        /// </summary>
        public override bool SolveReferences()
        {
            bool result = true;

            String kStrTransformer = DataModel.Properties.Resources.kStrTransformer;
            String kStrCalibrationObject = DataModel.Properties.Resources.kStrCalibrationObject;

            bool hasChanges = false;
            foreach (var variableName in mVariables)
            {
                if (variableName.Item == null)
                {
                    var variable = mModule.FindReferencedVariable(variableName.Name, false, (typedef) => typedef.MCType == MCType.Calibration);
                    if (variable == null)
                    {
                        String errorMessage = String.Format(DataModel.Properties.Resources.kStrUndefinedReference, kStrTransformer, mName, kStrCalibrationObject, variableName.Name);
                        NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, errorMessage);
                        result = false;
                    }
                    else
                    {
                        variableName.Item = variable;
                        hasChanges = true;
                    }
                }
            }

            // An empty inverse name means no inverse transformer, so it is neither looked up nor
            // reported.
            if (mInverseTransformer.Item == null && !String.IsNullOrEmpty(mInverseTransformer.Name))
            {
                var inverseTransformerItem = mModule.FindTransformer(mInverseTransformer.Name);
                if (inverseTransformerItem == null)
                {
                    String errorMessage = String.Format(DataModel.Properties.Resources.kStrUndefinedInverseTransformer, mName, mInverseTransformer.Name);
                    NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, errorMessage);
                    result = false;
                }
                else
                {
                    mInverseTransformer.Item = inverseTransformerItem;
                    hasChanges = true;
                }
            }

            // One modification notice covers all bindings; for example, if two of three names
            // resolve, the result is false and the item is still marked as modified.
            if (hasChanges)
            {
                this.NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
            }

            return result;
        }

        /// <summary>
        /// The result is at least VersionNumberAsap170; below VersionNumberAsap171, a Version of
        /// 300 characters, or either executable string longer than 255 characters, raises it to
        /// VersionNumberAsap171. A null string is skipped because the ?. comparison yields false.
        /// </summary>
        public override UInt16 GetMinimalASAP2Version()
        {
            var minimalVersion = Math.Max(base.GetMinimalASAP2Version(), Defines.VersionNumberAsap170);

            if (minimalVersion < Defines.VersionNumberAsap171)
            {
                if (Version?.Length > 255 || Executable32Bit?.Length > 255 || Executable64Bit?.Length > 255)
                {
                    minimalVersion = Defines.VersionNumberAsap171;
                }
            }

            return minimalVersion;
        }

        #endregion

        #region internal methods
        /// <summary>
        /// Acts only when the inverse link points at oldTransformer by reference. A non-null
        /// replacement keeps the stored name as it was; a null replacement keeps or blanks the name
        /// depending on keepReferenceName.
        /// </summary>
        internal void ReplaceTransformerReference(Transformer oldTransformer, Transformer newTransformer, bool keepReferenceName)
        {
            if (mInverseTransformer.Item == oldTransformer)
            {
                var inverseTransformerName = mInverseTransformer.Name;
                mInverseTransformer.Item = newTransformer;
                if (newTransformer == null)
                {
                    mInverseTransformer.Name = keepReferenceName ? inverseTransformerName : String.Empty;
                }
            }
        }

        /// <summary>
        /// Delegates to the module's static helper, which works directly on this transformer's
        /// variable list.
        /// </summary>
        internal void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            Internal.Module.ReplaceVariableReference(oldVariable, newVariable, mVariables, keepReferenceName);
        }

        /// <summary>
        /// Only the variable references are reset here, after the base reset; the inverse
        /// transformer reference is not touched by this override.
        /// </summary>
        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();

            foreach (var namedRef in mVariables)
            {
                namedRef.ResetItem(true);
            }
        }

        /// <summary>
        /// Adds resolved variables only; unresolved names contribute nothing, and the inverse
        /// transformer is not added here.
        /// </summary>
        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            foreach (var namedRef in mVariables)
            {
                if (namedRef.Item != null)
                {
                    items.Add(namedRef.Item);
                }
            }
        }

        /// <summary>
        /// Each variable reference is recorded with this transformer as the referencing item.
        /// </summary>
        public void GetReferencesToVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
        {
            foreach (var namedRef in mVariables)
            {
                Variable.AddVariableReferenceToDictionary(namedRef, variableReferences, this);
            }
        }

        #endregion

    }
}
