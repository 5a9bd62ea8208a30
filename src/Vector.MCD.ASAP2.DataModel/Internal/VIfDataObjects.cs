/*
 * Stores the IF_DATA objects attached to an item in insertion order. Objects come in as unparsed
 * text blobs or as parsed instances through the two CreateIfDataObject overloads, or are added
 * ready-made. FindIfDataObject returns the first one with a given type name, and IsEqual compares
 * two collections position by position.
 */
using System.Linq;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
internal class VIfDataObjects : Vector.MCD.ASAP2.DataModel.Interface.IIfDataObjects
{
	readonly System.Collections.Generic.List<IfDataObject> mIfDataObjects;

	internal VIfDataObjects()
	{
		this.mIfDataObjects = new System.Collections.Generic.List<IfDataObject>();
	}
	
	public System.Collections.Generic.IEnumerable<Vector.MCD.ASAP2.DataModel.Interface.IIfDataObject> IfDataObjects
	{
		get
		{
			// The iterator runs lazily over the live list, so changing this collection while a
			// caller enumerates it throws.
			foreach (Vector.MCD.ASAP2.DataModel.Interface.IIfDataObject entry in this.mIfDataObjects)
			{
				yield return entry;
			}
			yield break;
		}
	}

	public Vector.MCD.ASAP2.DataModel.Interface.IIfDataObject CreateIfDataObject(string blobText, string typeName)
	{
		IfDataUnknownObject newIfDataObject = new IfDataUnknownObject(blobText, typeName);
		mIfDataObjects.Add(newIfDataObject);
		return newIfDataObject;
	}

	public Vector.MCD.ASAP2.DataModel.Interface.IIfDataObject CreateIfDataObject(Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance instance, string typeName)
	{
		IfDataParsedObject newIfDataObject = new IfDataParsedObject(instance, typeName);
		mIfDataObjects.Add(newIfDataObject);
		return newIfDataObject;
	}
	
	public void RemoveIfDataObjects()
	{
		this.mIfDataObjects.Clear();
	}

	public void RemoveIfDataObject(Vector.MCD.ASAP2.DataModel.Interface.IIfDataObject ifDataObject)
	{
		this.mIfDataObjects.Remove(ifDataObject as IfDataObject);
	}

	public void AddIfDataObject(Vector.MCD.ASAP2.DataModel.Interface.IIfDataObject ifDataObject)
	{
		mIfDataObjects.Add(ifDataObject as IfDataObject);
	}

	public Vector.MCD.ASAP2.DataModel.Interface.IIfDataObject FindIfDataObject(string typeName)
	{
		// Null when no object has the type name; with duplicates, the earliest added wins.
		return this.mIfDataObjects.FirstOrDefault(ifData => Comparison.AreEqual(ifData.TypeName, typeName));
	}

	public void Add(IfDataObject ifDataObject)
	{
		this.mIfDataObjects.Add(ifDataObject);
	}

	public bool IsEqual(VIfDataObjects ifDataObjects)
	{
		if (ifDataObjects == null)
		{
			return false;
		}
		if (this.mIfDataObjects.Count != ifDataObjects.mIfDataObjects.Count)
		{
			return false;
		}
		// Order matters: the same objects in a different order are unequal.
		for (int ifDataObjectIndex = 0; ifDataObjectIndex < this.mIfDataObjects.Count; ++ifDataObjectIndex)
		{
			if (!this.mIfDataObjects[ifDataObjectIndex].IsEqual(ifDataObjects.mIfDataObjects[ifDataObjectIndex]))
			{
				return false;
			}
		}
		return true;
	}
}
}
