/*
 * A composition that selects its child element either by name or by instance.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataTaggedUnion : IIfDataComposition, IIfDataInstance
  {
    IIfDataInstance SetChildElement(string name);

    void SetChildElement(IIfDataInstance element);
  }
}
