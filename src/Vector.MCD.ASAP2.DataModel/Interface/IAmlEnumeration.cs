using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// An AML enum definition. Its values are created through CreateEnumValue, not added as finished
  /// IAmlEnumerator objects.
  /// </summary>
  public interface IAmlEnumeration : IAmlDefinition
  {
    /// <summary>
    /// Returns the enumeration values
    /// </summary>
    IEnumerable<IAmlEnumerator> EnumValues { get; }

    /// <summary>
    /// This method adds an enum value to the enumeration.
    /// </summary>
    /// <param name="name"> The symbolic name of the enumerator.</param>
    /// <param name="value">The numeric value of the enumerator.</param>
    void CreateEnumValue(string name, int value);
  }
}
