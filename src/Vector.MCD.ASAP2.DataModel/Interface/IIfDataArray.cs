using System;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Positional access to the elements of an IF_DATA array. SetAt accepts either a raw ValueType or
  /// a full instance, and both overloads report their outcome as a bool.
  /// </summary>
  public interface IIfDataArray : IIfDataInstance
  {
    /// <summary>
    /// This method allows to change the value at the specified position
    /// </summary>
    /// <param name="Value">The new value</param>
    /// <param name="position">The position of the list element to be changed</param>
    bool SetAt(ValueType Value, int position);

    /// <summary>
    /// This method allows to change the value at the specified position
    /// </summary>
    /// <param name="ifDatanstance">The new value</param>
    /// <param name="position">The position of the list element to be changed</param>
    bool SetAt(IIfDataInstance ifDatanstance, int position);

    /// <summary>
    /// This method allows to change the value at the specified position
    /// </summary>
    /// <param name="position">The position of the list element to be changed</param>
    IIfDataInstance GetAt(int position);
  }
}
