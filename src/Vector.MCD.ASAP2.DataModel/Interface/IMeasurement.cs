using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IMeasurement : IVariable, IItemWithReferences
  {
    /// <summary>
    /// Gets the VirtualInputNames when unresolved in the variables
    /// </summary>
    IEnumerable<INamedReference> VirtualInputNames { get; }

    bool Writable { get; set; }

    /// <summary>
    /// Virtual inputs are added by name or as a resolved variable, the same way as on
    /// ICharacteristic.
    /// </summary>
    void AddVirtualInput(string name);

    void AddVirtualInput(IVariable variable);

    void ResetVirtualInputs();

    void SetVirtual(bool value);
  }
}
