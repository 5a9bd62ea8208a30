/*
 * An IF_DATA leaf holding a single value, boxed as ValueType.
 */
using System;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataValue : IIfDataInstance
  {
    ValueType Value { get; set; }
  }
}
