namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// ComparisonQuantity is read-only. Assign it through ComparisonQuantityName, which is meant to
  /// resolve the associated variable.
  /// </summary>
  public interface ICurve : ICharacteristic
  {
    /// <summary>
    /// Gets or sets the GuardRails
    /// </summary>
    bool GuardRails { get; set; }

    /// <summary>
    /// Gets HasComparisonQuantity
    /// </summary>
    bool HasComparisonQuantity { get; }

    /// <summary>
    /// Gets or sets the ComparisonQuantityName. This should imply setting of a associated <see cref="ComparisonQuantity"/>.
    /// </summary>
    string ComparisonQuantityName { get; set; }

    /// <summary>
    /// Gets the ComparisonQuantity
    /// </summary>
    IVariable ComparisonQuantity { get; }
  }
}
