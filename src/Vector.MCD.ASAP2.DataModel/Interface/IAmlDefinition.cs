/*
 * Describes one node of an A2ML type definition: its tag, name, description, block and repeat
 * flags, and array count, each with a Has check for the text parts. NextSibling gives the
 * following node. Clone copies the node.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IAmlDefinition
  {
    AmlNodeType Type { get; }

    string Tag { get; set; }

    string Name { get; set; }

    string Description { get; set; }

    bool Block { get; set; }

    bool Repeatable { get; set; }

    bool RepeatTag { get; set; }

    ushort Count { get; set; }

    bool HasTag { get; }

    bool HasName { get; }

    bool HasDescription { get; }

    IAmlDefinition NextSibling { get; }

    IAmlDefinition Clone();

    ushort GetMinimalASAP2Version();
  }
}
