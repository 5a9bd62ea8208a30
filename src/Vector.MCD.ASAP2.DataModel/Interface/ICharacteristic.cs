/*
 * A calibration variable that can be made virtual or dependent. Each mode has its own formula and
 * its own list of input references. Inputs are added by name or by variable and cleared with the
 * matching Reset method.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface ICharacteristic : IVariable, IItemWithReferences
  {
    IEnumerable<INamedReference> VirtualInputNames { get; }

    IEnumerable<INamedReference> DependentInputNames { get; }

    string VirtualFormula { get; set; }

    string DependentFormula { get; set; }


    /// <summary>
    /// Gets or sets the Access
    /// </summary>
    CalibrationAccess Access { get; set; }

    void AddVirtualInput(string name);

    void AddVirtualInput(IVariable variable);

    void ResetVirtualInputs();

    void AddDependentInput(string name);

    void AddDependentInput(IVariable variable);

    void ResetDependentInputs();

    /// <summary>
    /// Returns a measurement built from this characteristic.
    /// </summary>
    IMeasurement ConvertToMeasurement();

    void SetVirtual(bool value);

    void SetDependent(bool value);
  }
}
