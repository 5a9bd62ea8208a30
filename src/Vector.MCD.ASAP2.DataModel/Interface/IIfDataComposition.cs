/*
 * An IF_DATA node holding child instances, which are added with Add.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataComposition : IIfDataInstance
  {
    void Add(IIfDataInstance ifDataInstance);

    IEnumerable<IIfDataInstance> Children { get; }
  }
}
