/*
 * Keeps the elements of a tagged IF_DATA struct, where each child is identified by its tag.
 * Children can be looked up or created by tag, with new ones built as default instances from the
 * matching child definition of the AML composition, or inserted and removed as ready objects.
 * Clone deep-copies the children under the same definition.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
internal class IfDataTaggedStruct : IfDataComposition, Vector.MCD.ASAP2.DataModel.Interface.IIfDataTaggedStruct
{
	internal IfDataTaggedStruct(Vector.MCD.ASAP2.DataModel.Interface.IAmlDefinition amlDefinition) : base(amlDefinition)
	{
	}
	
	public override Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance Clone()
	{
		IfDataTaggedStruct clonedStruct = new IfDataTaggedStruct(this.AmlDefintion);

		foreach (IfDataInstance child in this.mChildren)
		{
			clonedStruct.Add(child.Clone());
		}

		return clonedStruct;
	}

	public Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance InsertElement(string name)
	{
		foreach(IfDataInstance ifData in this.mChildren)
		{
			// The first existing child with the tag is returned, so asking twice for one tag never
			// adds a duplicate.
			if (Comparison.AreEqual(ifData.Tag, name))
			{
				//already in composition
				return ifData;
			}
		}
		//check and insert default instance for matching aml definition
		Vector.MCD.ASAP2.DataModel.Internal.AmlComposition amlComposition = this.AmlDefintion as Vector.MCD.ASAP2.DataModel.Internal.AmlComposition;
		if (amlComposition != null)
		{
			foreach(Vector.MCD.ASAP2.DataModel.Interface.IAmlDefinition amlChild in amlComposition.Children)
			{
				if (Comparison.AreEqual(amlChild.Tag, name))
				{
					//creates an empty default instance
					IfDataInstance newInstance = IfDataInstanceFactory.CreateIfDataDefaultInstance(amlChild, false) as IfDataInstance;
					if (newInstance != null)
					{
						//insert to composition
						this.mChildren.Add(newInstance);
						return newInstance;
					}
				}
			}
		}
		// Null when the definition is not a composition, no child definition has this tag, or the
		// factory result is not an IfDataInstance.
		return null;
	}

	public void InsertElement(Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance element)
	{
		//insert element to composition if not yet in
		if (this.mChildren.All(child => child != (IfDataInstance)element))
		{
			this.mChildren.Add((IfDataInstance)element);
		}
	}
	
	public void RemoveElement(string name)
	{
		foreach(IfDataInstance ifData in this.mChildren)
		{
			if (Comparison.AreEqual(ifData.Tag, name))
			{
				this.mChildren.Remove(ifData);
				// Stopping right after Remove keeps the foreach from advancing over a changed
				// list, which would throw; only the first child with the tag is removed.
				break;
			}
		}
	}

	public void RemoveElement(Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance element)
	{
		foreach (IfDataInstance ifData in this.mChildren)
		{
			if (ifData == element)
			{
				this.mChildren.Remove(ifData);
				break;
			}
		}
	}

}
}
