/*
 * Represents a folder-like group with an IsRoot flag that can be copied or turned into a function.
 * CreateCopy builds a new group with the same comment, partial database index and module, then
 * lets Copy bring over the folder contents and IsRoot. ConvertToFunction creates a function
 * through the database factory and moves annotations, IF_DATA objects, variable references and
 * subfolders into it. It then repoints every module folder that listed this group as a subfolder,
 * and finally deletes the group from its module.
 */
namespace Vector.MCD.ASAP2.DataModel.Internal
{
internal class Group : Folder, Vector.MCD.ASAP2.DataModel.Interface.IGroup
{
	internal Group(string name, string comment, ushort partialDatabaseIndex, Vector.MCD.ASAP2.DataModel.Interface.IModule module)
	: base(name, comment, partialDatabaseIndex, module)
	{
		// New groups start as non-root; the public setter or Copy can change this later.
		IsRoot = false;
	}
	
	public bool IsRoot { get; set; }
	
	public override string ObjectTypeName
	{
		get { return Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrGroup; }
	}

	public override Vector.MCD.ASAP2.DataModel.Interface.ObjectType ObjectType
	{
		get { return Vector.MCD.ASAP2.DataModel.Interface.ObjectType.Group; }
	}

	public override Vector.MCD.ASAP2.DataModel.Interface.INamedBaseItem CreateCopy(string newName)
	{
		Group newGroup = new Group(newName, this.Comment, this.PartialDatabaseIndex, mModule);
		// Copy runs after construction, so contents and IsRoot come from this group while the new
		// name is kept.
		newGroup.Copy(this);
		return newGroup;
	}

	internal override void Copy(Folder source)
	{
		base.Copy(source);
		// A source that is not a Group still has its folder contents copied by the base call, but
		// IsRoot then keeps its current value.
		Group groupSource = source as Group;
		if (groupSource != null)
		{
			this.IsRoot = groupSource.IsRoot;
		}
	}

	public Vector.MCD.ASAP2.DataModel.Interface.IFunction ConvertToFunction()
	{
		Function function = (Function)Vector.MCD.ASAP2.DataModel.Interface.DatabaseFactory.CreateFunction(this.mName, this.Comment, this.PartialDatabaseIndex, this.mModule);
		if (function != null)
		{
			//annotations:
			VAnnotations functionAnnotations = (VAnnotations)function.Annotations;
			foreach (Annotation annotation in this.mAnnotations.Annotations)
			{
				functionAnnotations.Add(annotation);
			}
			// The group's list is cleared only after the loop, so the collection being enumerated
			// is not changed mid-iteration; the annotations now sit in the function.
			this.mAnnotations.RemoveAnnotations();

			//if data objects:
			VIfDataObjects functionIfDataObjects = (VIfDataObjects)function.IfDataObjects;
			foreach (Vector.MCD.ASAP2.DataModel.Interface.IIfDataObject ifDataObject in this.mIfDataObjects.IfDataObjects)
			{
				functionIfDataObjects.Add((IfDataObject)ifDataObject);
			}
			this.mIfDataObjects.RemoveIfDataObjects();

			//variables:
			foreach (System.Collections.Generic.List<NamedReference> variableList in this.mVariables.Values)
			{
				foreach(NamedReference reference in variableList)
				{
					Vector.MCD.ASAP2.DataModel.Interface.ReferenceType refType = reference.ReferenceType;
					if (refType == Vector.MCD.ASAP2.DataModel.Interface.ReferenceType.RefMeasurement)
					{
						//to preserve correct type (moved from const group to measurement function)
						refType = Vector.MCD.ASAP2.DataModel.Interface.ReferenceType.LocMeasurement;
					}
                    Variable variable = reference.Item as Variable;
					// Every reference is re-added under its own name, resolved or not; the
					// back-reference on the variable is added only when the item is a Variable.
					function.AddVariable(reference.Name, variable, refType, true);
                    if (variable != null)
					{
						variable.AddFolderReference(function.Name, refType);
					}
				}
			}

			//subfolders:
			foreach (NamedReference reference in this.mSubFolders)
			{
				function.AddSubFolder(reference.Name, reference.Item as Folder, Vector.MCD.ASAP2.DataModel.Interface.ReferenceType.SubFunction);
			}
			
			//change from group to function where referenced as subfolder
			foreach(Vector.MCD.ASAP2.DataModel.Interface.IFolder folder in this.mModule.Folders)
			{
				foreach(Vector.MCD.ASAP2.DataModel.Interface.INamedReference subFolderRef in ((Vector.MCD.ASAP2.DataModel.Internal.Folder)folder).SubFolderNames)
				{
					// Matching is by object identity against this group, so this pass runs before
					// the group is deleted; each hit now points at the function and is retyped as
					// SubFunction.
					if (subFolderRef.Item == this)
					{
						subFolderRef.Item = function;
						((NamedReference)subFolderRef).ReferenceType = Vector.MCD.ASAP2.DataModel.Interface.ReferenceType.SubFunction;
					}
				}
			}
			this.mModule.DeleteNamedItem(this);
			
			return function;
		}
		return null;
	}
}
}
