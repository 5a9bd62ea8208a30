/*
 * Three-dimensional lookup-table characteristic that also keeps a list of named references to map
 * variables. AddMapReference appends names, and SolveReferences resolves each one to a variable
 * whose typedef is a lookup table of type Map. Equality, version, dependency, reference
 * collection, replace, reset and copy all take the list into account. Each of these overrides
 * calls the base implementation first and then handles the map list.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    
    /// <summary>
    /// Cacheable hidden concrete type for interface ICuboid
    /// </summary>
    internal class Cuboid : Characteristic, ICuboid
    {
        /// <summary>
        /// Kept in the order added, and duplicate names are allowed because AddMapReference does
        /// not check them.
        /// </summary>
        private readonly List<NamedReference> mMapReferences;
        private readonly LookupTableTypedef mTypeDefinition;

        internal Cuboid(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex , module)
        {
            this.mTypeDefinition = new LookupTableTypedef(VariableType.Cuboid, string.Empty, string.Empty, 0, module);
            this.mMapReferences = new List<NamedReference>();
        }

        #region ICuboid Members

        public IEnumerable<INamedReference> MapReferenceNames
        {
            get
            {
                // Yields the stored reference objects themselves, not copies.
                foreach (var reference in this.mMapReferences)
                {
                    yield return reference;
                }
            }
        }
        #endregion

        public override ITypedef Typedef
        {
            get { return this.mTypeDefinition; }
        }

        public void AddMapReference(string name)
        {
            this.mMapReferences.Add(new NamedReference(name, ReferenceType.RefCharacteristic));
        }

        #region interface INamedItem Members

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (base.IsEqual(item, ignoreName) == false) return false;
            Cuboid cuboid = item as Cuboid;
            // A null or non-Cuboid item gives a null count, which never equals an int, so the
            // method returns false.
            if (this.mMapReferences.Count != cuboid?.mMapReferences.Count) return false;
            // Names are compared pairwise by position, so the same maps in another order count as
            // different.
            if (this.mMapReferences.Where((t, i) => Comparison.AreEqual(t.Name, cuboid.mMapReferences[i].Name) == false).Any())
                return false;

            return true;
        }
        #endregion

        /// <summary>
        /// Every map reference is looked up by name on each call, even if already resolved, and
        /// every failure is reported rather than only the first.
        /// </summary>
        public override bool SolveReferences()
        {
            bool result = base.SolveReferences();
            foreach (NamedReference mref in this.mMapReferences)
            {
                // Only variables whose typedef is a lookup table of VariableType.Map are accepted.
                IVariable referencedVariable = this.mModule.FindReferencedVariable(mref.Name,true,(t) => { return ((t is ILookupTableTypedef) && (t.VariableType==VariableType.Map)); });

                if (referencedVariable == null)
                {
                    string text = string.Format(Resources.kStrMissingReferencedMap, this.mName, mref.Name);
                    this.NotificationHandler.ErrorMessage(Interface.ErrorCode.UnresolvedReference, this, text);
                    result = false;
                }
                else
                {
                    mref.Item = referencedVariable;
                    // One modification notice is raised for each map that resolves.
                    this.NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
                }
            }
            return result;
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();
            if (version < 160)
            {
                // A single map name longer than 255 characters is enough to raise the result to
                // 160.
                if (this.MapReferenceNames.Any(variableRef => variableRef.Name?.Length > 255))
                {
                    version = 160;
                }
            }
            return version;
        }

        public override INamedBaseItem CreateCopy(string newName)
        {
            Cuboid newVariable = new Cuboid(newName, this.Comment, this.PartialDatabaseIndex, this.mModule);
            ((LookupTableTypedef)newVariable.Typedef).CreateAxisDescription(AxisType.FixAxis, "X");
            ((LookupTableTypedef)newVariable.Typedef).CreateAxisDescription(AxisType.FixAxis, "Y");
            ((LookupTableTypedef)newVariable.Typedef).CreateAxisDescription(AxisType.FixAxis, "Z");
            // Only the axes X, Y and Z are created before copying.
            newVariable.Copy(this);
            return newVariable;
        }

        #region override ANamedBaseItem


        internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            if (base.IsDependentOnVariable(variable, alreadyCheckedVariables)) return true;
            // Returns true if any map reference depends on the variable; Any stops at the first
            // match.
            return this.mMapReferences.Any(mapRef => mapRef.IsDependentOnVariable(variable, alreadyCheckedVariables));
        }
        
        /// <summary>
        /// one entry for each variable-ref
        /// </summary>
        public override void GetReferencesToVariables(Dictionary<IVariable, System.Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
        {
            base.GetReferencesToVariables(variableReferences);
            foreach (var mref in this.mMapReferences)
            {
                // Each map reference is registered with this cuboid as the affected item.
                AddVariableReferenceToDictionary(mref, variableReferences, this);
            }
        }

        internal override void Copy(Variable variable)
        {
            base.Copy(variable);

            // The list is cleared even when the source is not a Cuboid, so copying from another
            // kind leaves no map references.
            this.mMapReferences.Clear();
            Cuboid other = variable as Cuboid;
            if (other != null)
            {
                foreach (var mref in other.mMapReferences)
                {
                    // The new NamedReference objects carry only the name and reference type, so
                    // copied maps stay unresolved until SolveReferences runs.
                    this.mMapReferences.Add(new NamedReference(mref.Name, mref.ReferenceType));
                }
            }
        }

        /// <summary>
        /// replaces an old variable with a new one or sets the property to null
        /// </summary>
        /// <param name="oldVariable">the old variable</param>
        /// <param name="newVariable">the new variable. Can be null</param>
        /// <param name="keepReferenceName">true = keep the reference name, false = delete it if newVariable is null</param>
        internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
            // The list overload of the Module helper applies the swap to every map reference.
            Internal.Module.ReplaceVariableReference(oldVariable, newVariable, this.mMapReferences, keepReferenceName);
        }

        /// <summary>
        /// after this was called the internal cache (here the IDs) are not solved anymore and methods must not be called
        /// </summary>
        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            foreach (NamedReference chref in this.mMapReferences)
            {
                // Each map reference is reset, so none of them stays resolved after this call.
                chref.ResetItem(true);
            }
        }
        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            foreach (NamedReference reference in this.mMapReferences)
            {
                // Map references that were never resolved are skipped.
                if (reference.Item != null) items.Add(reference.Item);
            }
        }
        #endregion
    }
}
