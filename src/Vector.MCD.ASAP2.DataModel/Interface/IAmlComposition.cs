using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// An AML node that owns an ordered list of child definitions. Count is a ushort, so the
  /// flattened flag 0x8000 reads as 32768 here, and an explicit array size must fit in the low 15
  /// bits, at most 32767.
  /// </summary>
  public interface IAmlComposition : IAmlDefinition
  {
    /// <summary>
    /// Returns the children the composition contains.
    /// </summary>
    IEnumerable<IAmlDefinition> Children { get; }

    /// <summary>
    /// This function will add a child definition to the composition.
    /// The new child will be added after all other children that have already been added.
    /// </summary>
    /// <param name="type">The node type.</param>
    /// <param name="tag">The tag of the definition</param>
    /// <param name="name">The name of the definition</param>
    /// <param name="description">A description of the node and its meaning</param>
    /// <param name="block">true, if the node is a A2ML block tag ('/begin tag' ... '/end tag'); false, if the node is simply a tag (no '/end' tag required).</param>
    /// <param name="repeatable">true, if the node may repeat inside its parent (it is repeatable in syntactical sense)</param>
    /// <param name="repeatTag">if the node is a block: true, if the block must be repeated for all instances; false, if there shall be just one block tag with all values (might be nested) included</param>
    /// <param name="count">for one-dimensional arrays this specifies the array size (array of uint8 is not included here, but must be specified as MemberType)
    /// if bit 15 is set (i.e. 0x8000, -32768) the array is "flattened" and has no explicit count information in IF_DATA.</param>
    IAmlDefinition CreateChild(AmlNodeType type, string tag,
      string name, string description, bool block, bool repeatable, bool repeatTag, ushort count);

    /// <summary>
    /// Takes a definition that was built elsewhere, for example by Clone, instead of building one
    /// from separate values.
    /// </summary>
    void AddAmlDefinition(IAmlDefinition amlDefinition);
  }
}
