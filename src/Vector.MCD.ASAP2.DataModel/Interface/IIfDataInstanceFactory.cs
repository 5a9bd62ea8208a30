/*
 * Creates IF_DATA instances of each kind from an AML definition. Only plain values also take an
 * initial value, passed as a boxed ValueType.
 */
using System;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataInstanceFactory
  {
    IIfDataValue CreateIfDataValue(IAmlDefinition amlDefinition, ValueType value);
    IIfDataList CreateIfDataList(IAmlDefinition amlDefinition);
    IIfDataArray CreateIfDataArray(IAmlDefinition amlDefinition);
    IIfDataString CreateIfDataString(IAmlDefinition amlDefinition);
    /// <summary>
    /// Plain structs come back typed as the general IIfDataComposition.
    /// </summary>
    IIfDataComposition CreateIfDataStruct(IAmlDefinition amlDefinition);
    IIfDataTaggedStruct CreateIfDataTaggedStruct(IAmlDefinition amlDefinition);
    IIfDataTaggedUnion CreateIfDataTaggedUnion(IAmlDefinition amlDefinition);
  }
}
