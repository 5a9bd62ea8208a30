/*
 * A composition whose elements are inserted or removed by tag, name or instance; inserting by tag
 * returns an instance.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataTaggedStruct : IIfDataComposition, IIfDataInstance
  {
    IIfDataInstance InsertElement(string tag);
    void RemoveElement(string name);
    void RemoveElement(IIfDataInstance element);
    void InsertElement(IIfDataInstance element);
  }
}
