namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// RefUnitName and StatusTableName are plain names. Setting them does not update RefUnitItem or
  /// StatusStringTable, so set both sides when they must match.
  /// </summary>
  public interface IConversionMethod : INamedBaseItem, IItemWithReferences
  {
    ConversionType ConversionType { get; }

    /// <summary>
    /// Gets or sets the Format
    /// </summary>
    string Format { get; set; }

    /// <summary>
    /// Gets or sets the Unit
    /// </summary>
    string Unit { get; set; }

    /// <summary>
    /// Gets or sets the RefUnitName. This method does not set the associated <see cref="RefUnitItem"/>
    /// </summary>
    string RefUnitName { get; set; }

    /// <summary>
    /// Gets or sets the RefUnitItem
    /// </summary>
    IUnit RefUnitItem { get; set; }

    /// <summary>
    /// Gets or sets the Conversion StatusTableName. This method does not set the associated <see cref="StatusStringTable"/>.
    /// </summary>
    string StatusTableName { get; set; }

    bool HasStatusStringRef { get; }

    /// <summary>
    /// Gets or sets the Conversion StatusStringTable
    /// </summary>
    IConversionTable StatusStringTable { get; set; }


    bool IsReferenced { get; }

  }
}
