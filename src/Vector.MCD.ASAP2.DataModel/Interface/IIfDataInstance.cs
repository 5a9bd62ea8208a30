/*
 * One node of an IF_DATA value tree, tied to its AML definition. Children are reached by tag, path
 * or position. ToString renders the node with a prefix and indentation.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataInstance
  {
    string Tag { get; }

    IAmlDefinition AmlDefintion { get; }

    string ToString(string prefix, int indentSize, uint significantDigitsForDouble);

    bool HasElement(string tag);

    IIfDataInstance ElementAt(string path);

    IIfDataInstance ElementAt(int position);

    IIfDataInstance FindChild(string tag);

    IIfDataInstance Clone();
  }
}
