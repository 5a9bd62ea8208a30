/*
 * Models an instance variable whose layout comes from a typedef that is referenced by name and
 * bound later. Array shape, index mode and address type live in a multi-dimensional array helper,
 * and per-instance overwrites hold changes to single components or axes. Several reference
 * maintenance methods (solving, collecting referenced items, replacing variables, resetting) first
 * run the Variable base logic and then forward to each overwrite, with the typedef reference
 * handled separately. SolveTypeDefinition binds the typedef by name, which GetComponentList and
 * SolveThisReferences then rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
internal class Instance : Variable, Vector.MCD.ASAP2.DataModel.Interface.IInstance
{
	/// <summary>
	/// CreateOverwrite keeps these unique by name plus axis number.
	/// </summary>
	private readonly System.Collections.Generic.List<InstanceOverwrite> mOverwrites = new System.Collections.Generic.List<InstanceOverwrite>();
	/// <summary>
	/// Starts with an empty name and no item; TypedefName sets the name, and the item is bound by
	/// SolveTypeDefinition, SetTypedefItem or Copy.
	/// </summary>
	private readonly NamedReference mTypedef = new NamedReference(string.Empty, Vector.MCD.ASAP2.DataModel.Interface.ReferenceType.Typedef);
	/// <summary>
	/// Backs Dimensions, TotalNumberOfElements, IndexMode and AddressType, so these are read and
	/// written through it rather than stored here.
	/// </summary>
	private readonly MultiDimensionalArray mMultiDimArray = new MultiDimensionalArray();
	internal Instance(string name, string comment, ushort partialDatabaseIndex, Vector.MCD.ASAP2.DataModel.Interface.IModule module)
	: base(name, comment, partialDatabaseIndex, module)
	{
		// Field initializers run before this body, so the array helper already exists when
		// IndexMode and AddressType are set; Direct is the address type that
		// GetMinimalASAP2Version treats as needing no newer version.
		this.AccessType = Vector.MCD.ASAP2.DataModel.Interface.CalibrationAccess.Unknown;
		this.ReadWrite = false;
		this.IndexMode = Vector.MCD.ASAP2.DataModel.Interface.IndexMode.Unknown;
		this.AddressType = Vector.MCD.ASAP2.DataModel.Interface.AddressType.Direct;
	}

	public string TypedefName
	{
		get { return this.mTypedef.Name; }
		set { this.mTypedef.Name = value; }
	}
	
	public Vector.MCD.ASAP2.DataModel.Interface.CalibrationAccess AccessType { get; set; }
	public Vector.MCD.ASAP2.DataModel.Interface.AddressType AddressType
	{
		get { return this.mMultiDimArray.AddressType; }
		set { this.mMultiDimArray.AddressType = value; }
	}

	public System.Collections.Generic.IEnumerable<System.UInt16> Dimensions
	{
		get { return this.mMultiDimArray.Dimensions; }
	}

	public Vector.MCD.ASAP2.DataModel.Interface.IndexMode IndexMode
	{ 
		get { return this.mMultiDimArray.IndexMode; }
		set { this.mMultiDimArray.IndexMode = value; }
	}
	public bool ReadWrite { get; set; }
	
	public System.Collections.Generic.IEnumerable<Vector.MCD.ASAP2.DataModel.Interface.IInstanceOverwrite> Overwrites
	{
		get
		{
			// Sorting in place on each read changes the stored order, which IsEqual later compares
			// position by position.
			this.mOverwrites.Sort();
			return this.mOverwrites;
		}
	}

	public override string ObjectTypeName
	{
		get { return Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrInstance; }
	}

	public override Vector.MCD.ASAP2.DataModel.Interface.ITypedef Typedef
	{
		// Null until the typedef is bound, or when the bound item is not an ITypedef.
		get { return this.mTypedef.Item as Vector.MCD.ASAP2.DataModel.Interface.ITypedef; }
	}

	public void SetTypedefItem(Vector.MCD.ASAP2.DataModel.Interface.ITypedef typedef)
	{
		this.mTypedef.Item = typedef;
	}

	public override bool IsScalarValue
	{
		get
		{
			if (base.IsScalarValue == false)
			{
				return false;
			}
			// A base scalar counts only when the array holds exactly one element in total.
			return this.TotalNumberOfElements == 1;
		}
	}
	public override Boolean WriteAccess
	{
		get
		{
			//writable mc types: meas, calib
			switch (this.MCType)
			{
				case Vector.MCD.ASAP2.DataModel.Interface.MCType.Measurement:
					// Measurements are writable only when flagged ReadWrite, calibrations only
					// when access is Unknown or Full, and every other MC type is read-only.
					return this.ReadWrite;
				case Vector.MCD.ASAP2.DataModel.Interface.MCType.Calibration:
					return ((this.AccessType == Vector.MCD.ASAP2.DataModel.Interface.CalibrationAccess.Unknown) || 
						(this.AccessType == Vector.MCD.ASAP2.DataModel.Interface.CalibrationAccess.Full));
				default:
					return false;
			}
		}
	}

	public uint TotalNumberOfElements
	{
		get { return this.mMultiDimArray.TotalNumberOfElements; }
	}

	public void ResetDimensions()
	{
		this.mMultiDimArray.ResetDimensions();
	}

	public void AddDimension(System.UInt16 dimension)
	{
		this.mMultiDimArray.AddDimension(dimension);
	}

	public override bool IsEqual(Vector.MCD.ASAP2.DataModel.Interface.INamedItem item, System.Boolean ignoreName = false)
	{
		if (!base.IsEqual(item, ignoreName))
		{
			return false;
		}

		Instance instance = item as Instance;
		if (instance == null)
		{
			return false;
		}
		// Typedefs are compared by name, not by bound item.
		if (!Comparison.AreEqual(this.mTypedef.Name, instance.mTypedef.Name))
		{
			return false;
		}

		if (this.ReadWrite != instance.ReadWrite)
		{
			return false;
		}
		if (this.IndexMode != instance.IndexMode)
		{
			return false;
		}
		if (this.AccessType != instance.AccessType)
		{
			return false;
		}
		if (this.AddressType != instance.AddressType)
		{
			return false;
		}
		if (!this.mMultiDimArray.IsEqual(instance.mMultiDimArray))
		{
			return false;
		}
		//overwrites:
		if (mOverwrites.Count != instance.mOverwrites.Count)
		{
			return false;
		}
		// The counts match at this point, so each overwrite is compared with the one at the same
		// index; the same overwrites in a different order make the instances unequal.
		return !this.mOverwrites.Where((t, i) => !t.IsEqual(instance.mOverwrites[i], false)).Any();
	}

	public override bool SolveReferences()
	{
		bool retValue = base.SolveReferences();
		foreach (InstanceOverwrite overwrite in this.mOverwrites)
		{
			// A failed overwrite makes the result false, but the loop goes on, so every overwrite
			// still tries to resolve.
			if (!overwrite.SolveReferences(this, this.mModule, this.mName))
			{
				retValue = false;
			}
		}
		this.GetSymbolLinkFromIfDataObject();
		return retValue;
	}
	
	public override Vector.MCD.ASAP2.DataModel.Interface.INamedBaseItem CreateCopy(string newName)
	{
		Instance newInstance = new Instance(newName, this.Comment, this.PartialDatabaseIndex, this.mModule);
		newInstance.Copy(this);
		return newInstance;
	}

	public Vector.MCD.ASAP2.DataModel.Interface.IInstanceOverwrite CreateOverwrite(System.String name, Byte axisNumber)
	{
		//test if already exists
		foreach (InstanceOverwrite overwrite in this.mOverwrites)
		{
			// Same name and same axis number return the existing overwrite; a new name or a
			// different axis adds a new one.
			if (Comparison.AreEqual(overwrite.Name, name) &&
			    overwrite.AxisNumber == axisNumber)
			{
				return overwrite;
			}
		}
		//new!
		InstanceOverwrite newOverwrite = new InstanceOverwrite(name, axisNumber, this.Module);
		this.mOverwrites.Add(newOverwrite);

		return newOverwrite;
	}

	public override System.UInt16 GetMinimalASAP2Version()
	{
		//get base version
		System.UInt16 version = System.Math.Max((System.UInt16)170, base.GetMinimalASAP2Version());
        //test for address type: requires at least v1.7.1
        if (version < 171) //see before: since 1.7.0
		{
			if (AddressType != Vector.MCD.ASAP2.DataModel.Interface.AddressType.Direct)
			{
				version = 171;
			}
		}

		//test for too long strings: requires at least v1.7.1
		if (version < 171) //see before: since 1.7.0
		{
			// Reading Overwrites sorts the overwrite list as a side effect.
			if (this.Overwrites.Any(o => (o.HasFormat == true && o.Format != null && o.Format.Length > 255)))
			{
				version = 171;
			}
		}
		if (version < 171)
		{
			if (this.Overwrites.Any(o => (o.HasPhysUnit == true && o.PhysUnit != null && o.PhysUnit.Length > 255)))
			{
				version = 171;
			}
		}
		return version;
	}

	internal override bool IsDependentOnVariable(Vector.MCD.ASAP2.DataModel.Interface.IVariable variable, System.Collections.Generic.HashSet<Vector.MCD.ASAP2.DataModel.Interface.IVariable> alreadyCheckedVariables)
	{
		if (base.IsDependentOnVariable(variable, alreadyCheckedVariables))
		{
			return true;
		}
		// An instance depends on the variable if the base check or any single overwrite does; the
		// checked-variable set is passed through to each overwrite.
		return this.mOverwrites.Any(overwrite => overwrite.IsDependentOn(variable, alreadyCheckedVariables));
	}
	public override void GetReferencesToVariables(System.Collections.Generic.Dictionary<Vector.MCD.ASAP2.DataModel.Interface.IVariable,
	                                              System.Tuple<System.Collections.Generic.ICollection<Vector.MCD.ASAP2.DataModel.Interface.INamedReference>,				   
	                                              System.Collections.Generic.ICollection<Vector.MCD.ASAP2.DataModel.Interface.INamedBaseItem>>> variableReferences)
	{
		//Do NOT call the base implementation, since the baseclass is not callable due to annotation, contraint, etc!
		foreach (InstanceOverwrite overwrite in this.mOverwrites)
		{
			// Each overwrite adds its own references, with this instance passed along.
			overwrite.GetReferencesToVariables(variableReferences, this);
		}				
	}


	
	internal override void Copy(Variable variable)
	{
		base.Copy(variable);
		// Clearing first means that copying from a Variable that is not an Instance leaves no
		// overwrites and no dimensions.
		this.mOverwrites.Clear();
		this.mMultiDimArray.ResetDimensions();
		Instance instance = variable as Instance;
		if (instance != null)
		{
			this.AccessType = instance.AccessType;
			this.ReadWrite = instance.ReadWrite;
			this.IndexMode = instance.IndexMode;
			this.AddressType = instance.AddressType;
			
			foreach (InstanceOverwrite overwrite in instance.mOverwrites)
			{
				// Overwrites are cloned, while the typedef item below is shared with the source.
				this.mOverwrites.Add(overwrite.Clone());
			}
			this.mMultiDimArray.Copy(instance.mMultiDimArray);
			this.mTypedef.Name = instance.TypedefName;
			this.mTypedef.Item = instance.mTypedef.Item;
		}
	}

	internal override void ReplaceConversionMethod(Vector.MCD.ASAP2.DataModel.Internal.ConversionMethod oldConversion, Vector.MCD.ASAP2.DataModel.Internal.ConversionMethod newConversion, System.Boolean keepReferenceName)
	{
		// There is no base call here: only the overwrites are updated.
		foreach(InstanceOverwrite overwrite in this.mOverwrites)
		{
			overwrite.ReplaceConversionMethod(oldConversion, newConversion, keepReferenceName);
		}
	}

	internal override void GetReferencingItemsForConversionMethods(System.Collections.Generic.Dictionary<Vector.MCD.ASAP2.DataModel.Interface.IConversionMethod, System.Collections.Generic.List<System.Tuple<Vector.MCD.ASAP2.DataModel.Interface.INamedItem, Vector.MCD.ASAP2.DataModel.Interface.INamedBaseItem>>> referencingItems)
	{
		base.GetReferencingItemsForConversionMethods(referencingItems);
		
		foreach(InstanceOverwrite overwrite in this.mOverwrites)
		{
			overwrite.GetReferencingItemsForConversionMethods(referencingItems, this);
		}
	}

	internal override void ReplaceTypedefReference(Vector.MCD.ASAP2.DataModel.Internal.Typedef oldTypedef, Vector.MCD.ASAP2.DataModel.Internal.Typedef newTypedef)
	{
		// Matching is by reference identity, and the typedef name is left unchanged.
		if (this.mTypedef.Item == oldTypedef)
		{
			this.mTypedef.Item = newTypedef;
		}
	}
	
	internal override void GetReferencingItemsForTypedefs(System.Collections.Generic.Dictionary<Vector.MCD.ASAP2.DataModel.Interface.ITypedef, System.Collections.Generic.ICollection<Vector.MCD.ASAP2.DataModel.Interface.INamedBaseItem>> referencingItems)
	{
		Vector.MCD.ASAP2.DataModel.Interface.ITypedef typedef = this.mTypedef.Item as Vector.MCD.ASAP2.DataModel.Interface.ITypedef;
		// Only typedefs already present as keys are collected, so the caller decides which
		// typedefs it asks about.
		if (typedef != null && referencingItems.TryGetValue(typedef, out ICollection<Vector.MCD.ASAP2.DataModel.Interface.INamedBaseItem> referenceList))
		{
			referenceList.Add(this);
		}
	}

	internal override void ReplaceVariableReference(Vector.MCD.ASAP2.DataModel.Internal.Variable oldVariable, Vector.MCD.ASAP2.DataModel.Internal.Variable newVariable, System.Boolean keepReferenceName)
	{
		base.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);	
		foreach(InstanceOverwrite overwrite in this.mOverwrites)
		{
			overwrite.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
		}
	}
	
	internal override void ResetAllReferences()
	{
		base.ResetAllReferences();
		foreach(InstanceOverwrite overwrite in this.mOverwrites)
		{
			overwrite.ResetAllReferences();
		}
		this.mTypedef.ResetItem(true);
	}
	
	internal override void GetItemsReferencedByMe(System.Collections.Generic.HashSet<Vector.MCD.ASAP2.DataModel.Interface.INamedItem> items)
	{
		base.GetItemsReferencedByMe(items);
		foreach(InstanceOverwrite overwrite in this.mOverwrites)
		{
			overwrite.GetItemsReferencedByMe(items);
		}
		if (this.mTypedef.Item != null)
		{
			items.Add(this.mTypedef.Item);
		}
	}

	internal override void SolveThisReferences()
	{
		Typedef definition = this.mTypedef.Item as Typedef;
		if (definition != null)
		{
			// Without a bound Typedef there is nothing to solve.
			definition.SolveThisReferences(this, this.mName, string.Empty);
		}
	}
	
	internal override bool SolveTypeDefinition()
	{
		bool retValue = true;
		// An already bound typedef is kept; only an unbound one is looked up by name in the
		// module.
		if (this.mTypedef.Item == null)
		{
			Vector.MCD.ASAP2.DataModel.Interface.ITypedef findTypeDefinition = this.mModule.FindTypedef(this.mTypedef.Name);
			if (findTypeDefinition == null)
			{
				string item = Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrInstance;
				string errorText = string.Format(Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrMissingTypeDefinition, item, this.mName, this.mTypedef.Name);
				// A missing typedef is reported through the notification handler and makes the
				// method return false, leaving Item null.
				NotificationHandler.ErrorMessage(Vector.MCD.ASAP2.DataModel.Interface.ErrorCode.UnresolvedReference, this, errorText);
				retValue = false;
			}
			else
			{
				this.mTypedef.Item = findTypeDefinition;
				// A successful lookup binds the item and records this instance as modified by
				// reference solving.
				this.NotificationHandler.AddModifiedItem(this, Vector.MCD.ASAP2.DataModel.Interface.ItemModificationType.SolveReferences);
			}
		}
		return retValue;
	}

	internal override System.Collections.Generic.List<VariableComponentInformation> GetComponentList()
	{
		System.Collections.Generic.List<VariableComponentInformation> names = new System.Collections.Generic.List<VariableComponentInformation>();
		Typedef typedef = this.Typedef as Typedef;
		// The list starts with one entry for the instance itself, is then expanded by the array
		// dimensions, and finally by the typedef components when a typedef is bound.
		VariableComponentInformation instanceInfo = new VariableComponentInformation(this, this.mName, typedef);
		names.Add(instanceInfo);

		Vector.MCD.ASAP2.DataModel.Internal.Typedef.ExtendNameListByDimensions(ref names, this.Dimensions.ToList<ushort>());
			
		if (typedef != null)
		{
			typedef.ExtendNameListByComponents(ref names, false);
		}

		return names;
	}
}
}
