/*
 * A characteristic that also keeps a list of map references, added by name.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface ICuboid : ICharacteristic
  {
    IEnumerable<INamedReference> MapReferenceNames { get; }
    void AddMapReference(string name);

  }
}
