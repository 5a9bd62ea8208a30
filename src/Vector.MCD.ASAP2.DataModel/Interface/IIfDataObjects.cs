/*
 * A collection of IF_DATA objects. They are built from an instance tree or from text under a type
 * name, found by type name, and removed one at a time or all together.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataObjects
  {
    IEnumerable<IIfDataObject> IfDataObjects { get; }

    IIfDataObject CreateIfDataObject(IIfDataInstance instance, string typeName);

    IIfDataObject CreateIfDataObject(string blobText, string typeName);

    void RemoveIfDataObjects();

    void RemoveIfDataObject(IIfDataObject ifDataObject);

    void AddIfDataObject(IIfDataObject ifDataObject);

    IIfDataObject FindIfDataObject(string typeName);
  }
}
