namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// A unit defined from RefUnitItem through Offset and Gradient. Unlike IConversionMethod, setting
  /// RefUnitName here is meant to update RefUnitItem.
  /// </summary>
  public interface IDerivedUnit : IUnit
  {
    /// <summary>
    /// Gets or sets the RefUnitName. This method should imply setting of the associated <see cref="RefUnitItem"/>
    /// </summary>
    string RefUnitName { get; set; }

    /// <summary>
    /// Gets or sets the RefUnitItem
    /// </summary>
    IUnit RefUnitItem { get; set; }


    /// <summary>
    /// Gets or sets the Offset
    /// </summary>
    double Offset { get; set; }

    /// <summary>
    /// Gets or sets the Gradient
    /// </summary>
    double Gradient { get; set; }
  }
}
