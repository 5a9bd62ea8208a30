/*
 * A characteristic typedef holding axis descriptions. They can be read by index, created from a
 * type and name, replaced one by another, or cleared all at once.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface ILookupTableTypedef : ICharacteristicTypedef
  {
    IEnumerable<IAxisDescription> Axes { get; }

    IAxisDescription GetAxisDescription(int i);

    IAxisDescription CreateAxisDescription(AxisType axisType, string name);

    void ReplaceAxisDescription(IAxisDescription oldAxis, IAxisDescription newAxis);

    void RemoveAllAxisDescriptions();
  }
}
