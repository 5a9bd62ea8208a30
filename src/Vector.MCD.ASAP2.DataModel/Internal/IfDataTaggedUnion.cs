/*
 * Keeps the chosen branch of a tagged IF_DATA union. SetChildElement by tag returns an existing
 * child with that tag, or else replaces all children with a fresh default instance built from the
 * matching child definition. The object overload replaces all children with the given element
 * unless it is already present.
 */
using System.Linq;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
internal class IfDataTaggedUnion : IfDataComposition, Vector.MCD.ASAP2.DataModel.Interface.IIfDataTaggedUnion
{
	internal IfDataTaggedUnion(Vector.MCD.ASAP2.DataModel.Interface.IAmlDefinition amlDefinition) : base(amlDefinition)
	{
	}

	public override Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance Clone()
	{
		IfDataTaggedUnion clonedUnion = new IfDataTaggedUnion(this.AmlDefintion);

		foreach (IfDataInstance child in this.mChildren)
		{
			clonedUnion.Add(child.Clone());
		}

		return clonedUnion;
	}

	public Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance SetChildElement(string name)
	{
		foreach(IfDataInstance ifData in this.mChildren)
		{
			if (Comparison.AreEqual(ifData.Tag, name))
			{
				//already in composition
				return ifData;
			}
		}
		// Clearing happens before the definition lookup, so an unknown tag leaves the union empty
		// and the method returns null.
		this.mChildren.Clear();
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
		return null;
	}

	public void SetChildElement(Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance element)
	{
		//insert element to composition if not yet in
		if (this.mChildren.All(child => child != (IfDataInstance)element))
		{
			this.mChildren.Clear();
			this.mChildren.Add((IfDataInstance)element);
		}
	}
}
}
