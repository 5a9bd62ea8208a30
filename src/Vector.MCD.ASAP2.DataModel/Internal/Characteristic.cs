using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Base class for all characteristic variables.
    /// </summary>
    internal abstract class Characteristic : Variable, ICharacteristic
    {        
        #region Private members
        /// <summary>Indicates if this characteristic variable should be evaluated by a formula. The result would write the physical value</summary>
        private bool mIsVirtual;
        /// <summary>Indicates if this characteristic value should be dependet on other characteristic values in a formula.</summary>
        private bool mIsDependent;   
        #endregion


        #region Input members
        /// <summary>
        /// List of the characteristic input parameter names.
        /// </summary>
        private readonly List<NamedReference> mDependentInputs;
        private readonly List<NamedReference> mVirtualInputs;
        #endregion


        #region Constructor
        /// <summary>
        /// Constructor for initialize the base class members.
        /// </summary>
        internal Characteristic(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            // Unknown access makes WriteAccess false until Access is set to Full.
            Access = CalibrationAccess.Unknown;
            mIsVirtual = false;
            mIsDependent = false;
            // Formulas start empty rather than null. The setters still accept null, which is why
            // GetMinimalASAP2Version checks for it.
            VirtualFormula = string.Empty;
            DependentFormula = string.Empty;
            mVirtualInputs = new List<NamedReference>();
            mDependentInputs = new List<NamedReference>();      
        }
        #endregion

        #region Interface

        #region ICharacteristic

        #region Properties

        #region Access
        /// <summary>
        /// gets/sets the calibration access.
        /// </summary>
        /// <seealso cref="Vector.MCD.ASAP2.DataModel.Interface.CalibrationAccess" />
        public CalibrationAccess Access
        {
            get;
            set;
        }
        #endregion

        #region VirtualInputNames
        /// <summary>
        /// Gets the list of the virtual input parameter names used for the virtual formular.
        /// </summary>
        public IEnumerable<INamedReference> VirtualInputNames
        {
            get
            {               
                // The list is yielded item by item, so callers cannot cast back to it and add
                // entries. Enumeration is lazy, so adding or resetting inputs while iterating
                // throws InvalidOperationException.
                foreach (INamedReference item in mVirtualInputs)
                    yield return item;                
            }
        }
        #endregion

        #region Virtual

        /// <summary>
        /// Gets or sets the virtual formula.
        /// </summary>
        public string VirtualFormula
        {
            get;
            set;            
        }        
        #endregion

        #region DependentInputNames
        /// <summary>
        /// Gets a list of the dependent input parameters, used for the dependent formula.
        /// </summary>
        public IEnumerable<INamedReference> DependentInputNames
        {
            get
            {                
                // This is lazy like VirtualInputNames. Changing the dependent inputs during
                // enumeration throws.
                foreach (INamedReference item in mDependentInputs)
                    yield return item;                
            }
        }
        #endregion

        #region DependentFormula

        /// <summary>
        /// Gets or sets the dependent formula.
        /// </summary>
        public string DependentFormula
        {
            get;
            set;            
        }
        #endregion

        #region WriteAccess
        /// <summary>
        /// Gets whether the characteristic may be written.
        /// </summary>
        public override bool WriteAccess
        {
            get
            {
                // Only Full counts as writable. Every other access value, Unknown included, is
                // read-only.
                return (Access == CalibrationAccess.Full);
            }
        }
        #endregion

        #region Virtual
        /// <summary>
        /// Gets whether the characteristic is virtual.
        /// </summary>
        public override bool Virtual
        {
            get { return mIsVirtual; }
        }
        #endregion

        #region Dependent
        /// <summary>
        /// Gets whether the characteristic is dependent.
        /// </summary>
        public override bool Dependent
        {
            get { return mIsDependent; }
        }
        #endregion

        #region ObjectTypeName
        /// <summary>
        /// Gets the name of the object type.
        /// </summary>
        public override string ObjectTypeName
        {
            get
            {
                return Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrCharacteristic;
            }
        }
        #endregion

        #endregion

        #region Methods

        #region SetVirtual
        /// <summary>
        /// Sets the characteristic to virtual or normal value.
        /// </summary>
        /// <param name="value">If set to true the value is virtual otherwise normal.</param>
        public void SetVirtual(bool value)
        {
            mIsVirtual = value;            
        }
        #endregion

        #region SetDependent
        /// <summary>
        /// Sets the characteristic to dependent or normal value.
        /// </summary>
        /// <param name="value">if set to true a dependent value is set otherwise normal.</param>
        public void SetDependent(bool value)
        {
            mIsDependent = value;
        }
        #endregion

        #region AddVirtualInput
        /// <summary>
        /// Adds a virtual input parameter to the characteristic.
        /// </summary>
        /// <param name="name">The input parameter name.</param>
        public void AddVirtualInput(string name)
        {
            // This is a name-only reference. Item stays null until SolveReferences finds a
            // characteristic with this name. Duplicates are not checked, and insertion order is
            // kept.
            mVirtualInputs.Add(new NamedReference(name, ReferenceType.RefCharacteristic));            
        }

        /// <summary>
        /// Adds a virtual input parameter to the characteristic.
        /// </summary>
        /// <param name="variable">The variable object.</param>
        public void AddVirtualInput(IVariable variable)
        {
            // variable must not be null. Because Item is preset, SolveReferences skips the lookup
            // for this input.
            NamedReference newReference = new NamedReference(variable.Name, ReferenceType.RefCharacteristic);            
            newReference.Item = variable;            
            mVirtualInputs.Add(newReference);
        }
        #endregion

        #region ResetVirtualInputs
        /// <summary>
        /// Resets the list of virtual input parameters.
        /// </summary>
        public void ResetVirtualInputs()
        {
            mVirtualInputs.Clear();
        }
        #endregion

        #region AddDependentInput
        /// <summary>
        /// Adds the dependent input parameter.
        /// </summary>
        /// <param name="name">The name.</param>
        public void AddDependentInput(string name)
        {
            // This is name-only like AddVirtualInput(string). It is resolved later by
            // SolveReferences.
            mDependentInputs.Add(new NamedReference(name, ReferenceType.RefCharacteristic));            
        }

        /// <summary>
        /// Adds the dependent input parameter.
        /// </summary>
        /// <param name="variable">The variable object.</param>
        public void AddDependentInput(IVariable variable)
        {           
            // variable must not be null. The preset Item means no lookup takes place.
            NamedReference newReference = new NamedReference(variable.Name, ReferenceType.RefCharacteristic);            
            newReference.Item = variable;            
            mDependentInputs.Add(newReference);
        }
        #endregion

        #region ResetDependentInputs
        /// <summary>
        /// Resets the list of dependet input parameter.
        /// </summary>
        public void ResetDependentInputs()
        {
            mDependentInputs.Clear();
        }
        #endregion

        #region ConvertToMeasurement
        /// <summary>
        /// Converts the characteristic to a measurement.
        /// </summary>
        /// <returns>The measurement variable.</returns>
        public IMeasurement ConvertToMeasurement()
        {
            Measurement newMeasurement = null;

            // convert only value blocks and parameters
            if ((VariableType == VariableType.ValueBlock) ||
                (VariableType == VariableType.Parameter))
            {
                // The measurement takes this characteristic's name and is added to the module
                // while this characteristic still exists. This characteristic is deleted only at
                // the end of the block.
                newMeasurement = new Measurement(mName, Comment, PartialDatabaseIndex, mModule);                
                mModule.AddVariable(newMeasurement);

                // Annotations are moved, not shared. After the copy loop this characteristic's own
                // list is emptied.
                VAnnotations newAnnotations = (VAnnotations)newMeasurement.Annotations;
                // copy annotations from this to new measurement
                foreach (IAnnotation ann in mAnnotations.Annotations)
                    newAnnotations.Add((Annotation)ann);
                // remove annotations from this
                mAnnotations.RemoveAnnotations();

                // If-data objects are moved in the same way as annotations. The source list is
                // emptied afterwards.
                VIfDataObjects newIfDataObjects = (VIfDataObjects)newMeasurement.IfDataObjects;
                // copy if data objects from this to new measurement
                foreach (IIfDataObject ifData in mIfDataObjects.IfDataObjects)
                    newIfDataObjects.Add((IfDataObject)ifData);
                // remove if data objects from this
                mIfDataObjects.RemoveIfDataObjects();
                

                // This requires Typedef to be a CharacteristicTypedef. Any other typedef throws
                // InvalidCastException before the module has been touched further.
                CharacteristicTypedef characteristicTypedef = (CharacteristicTypedef)Typedef;
                IMeasurementTypedef measurementTypedef = (IMeasurementTypedef)newMeasurement.Typedef;                

                // set properties in base class
                newMeasurement.Address = mAddress;
                newMeasurement.AddressExtension = mAddressExtension;
                // Format and PhysUnit are copied only when set on the characteristic. Otherwise
                // the measurement typedef keeps its own values.
                if (characteristicTypedef.HasFormat)
                    measurementTypedef.Format = characteristicTypedef.Format;
                if (characteristicTypedef.HasPhysUnit)
                    measurementTypedef.PhysUnit = characteristicTypedef.PhysUnit;
                measurementTypedef.ConversionName = characteristicTypedef.ConversionName;
                newMeasurement.SymbolName = mSymbolName;
                newMeasurement.SymbolOffset = mSymbolOffset;
                measurementTypedef.LocalByteOrder = characteristicTypedef.LocalByteOrder;

                measurementTypedef.DataType = characteristicTypedef.DataType;
                // The refresh rate and its Cse are copied together, and only when HasMaxRefresh is
                // true.
                if (HasMaxRefresh)
                {
                    newMeasurement.MaxRefreshRate = mMaxRefreshRate;
                    newMeasurement.MaxRefreshCse = mMaxRefreshCse;
                }                

                // set additional properties in CMeasurement extended by the variable type
                IRecordLayout recordLayout = characteristicTypedef.RecordLayout;
                // IndexMode comes from the FncValues component of the record layout. Without a
                // layout or that component, the measurement keeps its default index mode.
                if (recordLayout != null)
                {
                    IRecordLayoutComponent component = recordLayout.FindComponent(RecordLayoutComponentType.FncValues);
                    if (component != null)
                    {
                        measurementTypedef.IndexMode = component.IndexMode;
                    }
                }

                newMeasurement.MemorySegmentName = MemorySegmentName;
                // A measurement is writable only when Access is Full, as WriteAccess shows.
                newMeasurement.Writable = WriteAccess;
                measurementTypedef.Discrete = characteristicTypedef.Discrete;
                measurementTypedef.BitMask = characteristicTypedef.BitMask;
                measurementTypedef.LowerLimit = characteristicTypedef.LowerLimit;
                measurementTypedef.UpperLimit = characteristicTypedef.UpperLimit;                
                newMeasurement.DisplayIdentifier = DisplayIdentifier;
                if (VariableType == VariableType.ValueBlock)
                {
                    // A ValueBlock characteristic is expected to have a typedef implementing
                    // IValueBlockTypedef. The as-cast gives null otherwise, and reading Dimensions
                    // then throws.
                    IValueBlockTypedef valueBlockTypedef = characteristicTypedef as IValueBlockTypedef;
                    foreach (ushort dimSize in valueBlockTypedef.Dimensions)
                    {
                        measurementTypedef.AddDimension(dimSize);
                    }
                }

                // set referenced function names in functions and references in measurement
                // --> doesn't have to be changed, it's the same variable
                // iterate about all Folders this var references
                foreach (NamedReference sFolderName in mFolders)
                {
                    // Folder references that are unresolved or not a Folder are skipped. Such
                    // folders do not get the new measurement.
                    Folder folder = sFolderName.Item as Folder;
                    if (folder != null)
                    {
                        // Function folders link the measurement as LocMeasurement, and all other
                        // folders as RefMeasurement. Folder and measurement both record the link,
                        // so it exists in both directions.
                        if (folder.ObjectType == ObjectType.Function)
                        {
                            folder.AddVariable(mName, newMeasurement, ReferenceType.LocMeasurement, true);
                            newMeasurement.AddFolderReference(folder.Name, ReferenceType.LocMeasurement);
                        }
                        else
                        {
                            folder.AddVariable(mName, newMeasurement, ReferenceType.RefMeasurement, true);
                            newMeasurement.AddFolderReference(folder.Name, ReferenceType.RefMeasurement);
                        }
                    }
                }

                // delete old variable
                mModule.DeleteVariable(this, true, false);
            }

            // This is null when the variable type is neither ValueBlock nor Parameter. In that
            // case nothing in the module was changed.
            return newMeasurement;
        }
        #endregion

        #region IsEqual

        /// <summary>
        /// Determines whether the current object is equal to another one.
        /// </summary>
        /// <param name="item">An object to compare with this object.</param>
        /// <param name="ignoreName">Ignore the name property of variables when comparing if set to <c>true</c>.</param>
        /// <returns>
        /// 	<c>True</c> if the current object is equal to the other object.
        /// </returns>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            // The base comparison runs first, so differences in base properties end the check
            // before any cast.
            if (!base.IsEqual(item, ignoreName))
                return false;

            // Items that pass the base check but are not characteristics count as unequal.
            Characteristic otherChar = item as Characteristic;
            if (otherChar == null)            
                return false;
            
            if (!Typedef.IsEqual(otherChar.Typedef))
                return false;

            if (mIsVirtual != otherChar.mIsVirtual)
                  return false;

            if (mIsDependent != otherChar.mIsDependent)
                return false;

            if (!Comparison.AreEqual(VirtualFormula, otherChar.VirtualFormula))
                return false;

            if (!Comparison.AreEqual(DependentFormula, otherChar.DependentFormula))
                return false;
            
            if (Access != otherChar.Access)
                return false;        

            // The counts must match first, because the lambda below indexes the other list by
            // position. Otherwise it could run out of range.
            if (mVirtualInputs.Count != otherChar.mVirtualInputs.Count)
                return false;
            // are all input names identical?
            if (mVirtualInputs.Where((t, i) => !Comparison.AreEqual(t.Name, otherChar.mVirtualInputs[i].Name)).Any())
            {                
                return false;
            }

            if (mDependentInputs.Count != otherChar.mDependentInputs.Count)
                return false;
            // Dependent inputs follow the same order-sensitive, name-only rule as virtual inputs.
            if (mDependentInputs.Where((t, i) => !Comparison.AreEqual(t.Name, otherChar.mDependentInputs[i].Name)).Any())
            {               
                return false;
            }
            return true;
        }
        #endregion

        #region SolveReferences
        /// <summary>
        /// Solves the references of characteristics typedef and the input structures.
        /// </summary>
        /// <returns>True if no errors occured, otherwise False</returns>
        public override bool SolveReferences()
        {
            // The base result is kept. Any unresolved input turns it false, but the loops continue
            // so that every missing input is reported.
            bool result = base.SolveReferences();

            // needed for module merge, if something has changed
            bool hasChanges = false;

            // resolve virtuel characteristic references if not already done
            foreach (NamedReference inputCharRef in mVirtualInputs)
            {
                // References that are already resolved are skipped. Repeated calls therefore
                // neither look them up again nor count them as changes.
                if (inputCharRef.Item == null)
                {
                    // Only variables whose typedef is an ICharacteristicTypedef match. A
                    // measurement with the same name is not accepted as an input.
                    IVariable foundInput = mModule.FindReferencedVariable(inputCharRef.Name, true, delegate(ITypedef type)
                    {
                        return type is ICharacteristicTypedef;
                    });
                    if (foundInput == null)
                    {
                        string errorMessage = string.Format(Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrMissingInputParameter, mName, inputCharRef.Name);
                        NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, errorMessage);                        
                        result = false;
                    }
                    else
                    {                                                                        
                        inputCharRef.Item = foundInput;                        
                        hasChanges = true;
                    }
                }
            }

            // resolve dependent characteristic references if not already done
            foreach (NamedReference inputCharRef in mDependentInputs)
            {
                if (inputCharRef.Item == null)
                {
                    IVariable foundInput = mModule.FindReferencedVariable(inputCharRef.Name, true, delegate(ITypedef type)
                    {
                        return type is ICharacteristicTypedef;
                    });
                    if (foundInput == null)
                    {
                        string errorMessage = string.Format(Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrMissingInputParameter, mName, inputCharRef.Name);
                        NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, errorMessage);
                        result = false;
                    }
                    else                    
                    {
                        inputCharRef.Item = foundInput;
                        hasChanges = true;
                    }
                }
            }

            // The module hears of a change at most once per call, and only if at least one input
            // was newly resolved.
            if (hasChanges)
                NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);

            return result;
        }
        #endregion

        #region DetermineDataType

        /// <summary>
        /// Determines the data type from the RecordLayouts and VariantCoding.
        /// </summary>
        public override void DetermineDataType()
        {
            // The typedef must be a CalibrationTypedef, or the cast throws.
            CalibrationTypedef calTypedef = (CalibrationTypedef)Typedef;
            calTypedef.DetermineDataTypeFromLayout(this, Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrCharacteristic);
        }
        #endregion

        #region GetMinimalASAP2Version
        /// <summary>
        ///  Checks if any attribute of the characteristic forces the module to have a specific ASAP2 version.
        /// </summary>
        /// <returns>not negative if requirements are set, otherwise negative.</returns>                
        public override ushort GetMinimalASAP2Version()
        {
            // This can only raise the version required by the base, never lower it.
            ushort minimumVersion = base.GetMinimalASAP2Version();

            // versions below 1.7.1 : during merge, wate if formula length > 255
            if (minimumVersion < 171)
            {
                // Formulas may be null through their setters, so null is treated as within the
                // limit.
                if ((DependentFormula != null && DependentFormula.Length > 255)
                    || (VirtualFormula != null && VirtualFormula.Length > 255))
                {
                    minimumVersion = 171;
                }
            }
            // versions below 1.6 : during merge, wate if names > 255
            if (minimumVersion < Defines.VersionNumberAsap160)
            {
                // Input names longer than 255 characters need at least VersionNumberAsap160. Null
                // names are ignored.
                if (DependentInputNames.Any(r => r.Name != null && r.Name.Length > 255)
                    || VirtualInputNames.Any(r => r.Name != null && r.Name.Length > 255))
                {
                    minimumVersion = Defines.VersionNumberAsap160;
                }
            }

            return minimumVersion;
        }
        #endregion

        #endregion

        #endregion

        #endregion

        #region Helper Methods
        internal override bool IsDependentOnVariable(IVariable variable, HashSet<IVariable> alreadyCheckedVariables)
        {
            // The base dependencies are checked first. The same alreadyCheckedVariables set is
            // passed down so that cycles between variables end.
            if (base.IsDependentOnVariable(variable, alreadyCheckedVariables))
            {
                return true;
            }
            else
            {
                // This stops at the first input that depends on the variable. Dependent inputs are
                // checked only if no virtual input matched.
                if (mVirtualInputs.Any((varRef => varRef.IsDependentOnVariable(variable, alreadyCheckedVariables))))
                {
                    return true;
                }
                return mDependentInputs.Any((varRef => varRef.IsDependentOnVariable(variable, alreadyCheckedVariables)));
            }
        }

        /// <summary>
        ///  Fills a dictionary with all referenced variables in the class recursively.
        /// </summary>
        /// <param name="referencedVariables">
        ///  Variables Dictionary which contains all variables used in the class; Every variable is mapped to a tuple consisting of all AxisSelf or all VarCriterionSelf Objects which use them.
        /// </param>
        public override void GetReferencesToVariables(Dictionary<IVariable, System.Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
        {
            // get dictionary of base class
            base.GetReferencesToVariables(variableReferences);

            // process virtual inputs and dependent inputs references
            foreach (NamedReference varRef in this.mVirtualInputs)
            {
                // Each input is recorded with this characteristic as its user. Unresolved inputs
                // are handled by AddVariableReferenceToDictionary.
                Variable.AddVariableReferenceToDictionary(varRef, variableReferences, this);
            }

            foreach (NamedReference varRef in this.mDependentInputs)
            {
                Variable.AddVariableReferenceToDictionary(varRef, variableReferences, this);
            }
        }
    
        internal override void Copy(Variable variable)
        {
            base.Copy(variable);

            // The lists are cleared before the type check. When copying from a non-Characteristic
            // they end up empty, while flags, formulas and Access keep their previous values.
            mVirtualInputs.Clear();
            mDependentInputs.Clear();

            Characteristic characteristic = variable as Characteristic;
            if (characteristic != null)
            {
                foreach (NamedReference var in characteristic.mVirtualInputs)
                {
                    // Only name and reference type are copied. The new references have no Item, so
                    // SolveReferences must run to resolve them against this module.
                    mVirtualInputs.Add(new NamedReference(var.Name, var.ReferenceType));
                }

                foreach (NamedReference var in characteristic.mDependentInputs)
                {
                    mDependentInputs.Add(new NamedReference(var.Name, var.ReferenceType));
                }

                mIsVirtual = characteristic.mIsVirtual;
                mIsDependent = characteristic.mIsDependent;

                VirtualFormula = characteristic.VirtualFormula;
                DependentFormula = characteristic.DependentFormula;
                Access = characteristic.Access;
            }
        }
        #endregion

        #region Internal methodes
        /// <summary>
        /// Replaces the variable reference.
        /// </summary>
        /// <param name="oldVariable">The old variable reference.</param>
        /// <param name="newVariable">The new variable reference.</param>
        /// <param name="keepReferenceName">If set to true the reference names are kept after replace.</param>
        internal override void ReplaceVariableReference(Variable oldVariable, Variable newVariable, bool keepReferenceName)
        {
            // inherited part
            base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);

            // Both input lists and the typedef are updated, so no reference to oldVariable remains
            // in this characteristic.
            Internal.Module.ReplaceVariableReference(oldVariable, newVariable, mVirtualInputs, keepReferenceName);
            Internal.Module.ReplaceVariableReference(oldVariable, newVariable, mDependentInputs, keepReferenceName);

            // replace within referenced typedef
            ((Typedef)this.Typedef).ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
        }

        /// <summary>
        /// Resets the references to AST Object.
        /// </summary>
        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();

            foreach (NamedReference inputCharRef in mVirtualInputs)
            {
                inputCharRef.ResetItem(true);
            }

            foreach (NamedReference inputCharRef in mDependentInputs)
            {
                inputCharRef.ResetItem(true);
            }
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);

            foreach (NamedReference varRef in mVirtualInputs)
            {
                // Unresolved inputs contribute nothing. The HashSet keeps a variable used in both
                // lists only once.
                if (varRef.Item != null)
                {
                    items.Add(varRef.Item);
                }
            }

            foreach (NamedReference varRef in mDependentInputs)
            {
                if (varRef.Item != null)
                {
                    items.Add(varRef.Item);
                }
            }
        }

        #endregion
    }
}
