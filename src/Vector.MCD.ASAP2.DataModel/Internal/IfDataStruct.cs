/*
 * Holds a plain IF_DATA struct; Clone builds a new struct with the same AML definition and appends
 * a recursive clone of every child in order.
 */
namespace Vector.MCD.ASAP2.DataModel.Internal
{
internal class IfDataStruct : IfDataComposition
{
	internal IfDataStruct(Vector.MCD.ASAP2.DataModel.Interface.IAmlDefinition amlDefinition) : base(amlDefinition)
	{
	}

	public override Vector.MCD.ASAP2.DataModel.Interface.IIfDataInstance Clone()
	{
		IfDataStruct clonedStruct = new IfDataStruct(this.AmlDefintion);

		foreach (IfDataInstance child in this.mChildren)
		{
			clonedStruct.Add(child.Clone());
		}

		return clonedStruct;
	}
}
}
