using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IInstance : IVariable, IItemWithReferences, IMultiDimensionalArray
  {
    /// <summary>
    /// Gets or sets the TypedefItem. This should imply setting of the associated <see cref="TypedefName"/>
    /// </summary>
    string TypedefName { get; set; }

    /// <summary>
    /// Gets or sets the AccessType
    /// </summary>
    CalibrationAccess AccessType { get; set; }

    /// <summary>
    /// Gets or sets the ReadWrite
    /// </summary>
    bool ReadWrite { get; set; }

    IEnumerable<IInstanceOverwrite> Overwrites { get; }

    /// <summary>
    /// axisNumber is a byte, so an overwrite can address axes 0 to 255.
    /// </summary>
    IInstanceOverwrite CreateOverwrite(string name, byte axisNumber);

    /// <summary>
    /// Sets the typedef as an object, as an alternative to going through TypedefName.
    /// </summary>
    void SetTypedefItem(ITypedef typedef);
  }
}
