/*
 * An IF_DATA list that counts its elements, appends an instance or a boxed value, removes an
 * instance, and appends a new element through AppendNew.
 */
using System;
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataList : IIfDataInstance
  {
    int Count { get; }

    IEnumerable<IIfDataInstance> ListElements { get; }

    void Append(IIfDataInstance ifDataInstance);

    void Remove(IIfDataInstance ifDataInstance);

    void Append(ValueType value);

    IIfDataInstance AppendNew();
  }
}
