namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// NumberValuePairs is a ushort, which caps a table at 65535 pairs. IsReferenced and
  /// NumberOfReferences describe incoming references and are read-only.
  /// </summary>
  public interface IConversionTable : INamedBaseItem
  {
    /// <summary>
    /// Gets the TableType
    /// </summary>
    TableType TableType { get; }

    /// <summary>
    /// Gets or sets the DefaultValue
    /// </summary>
    string DefaultValue { get; set; }

    /// <summary>
    /// Gets or sets the DefaultValue availability
    /// </summary>
    bool HasDefaultValue { get; set; }

    /// <summary>
    /// Gets the number of value pairs
    /// </summary>
    ushort NumberValuePairs { get; }

    /// <summary>
    /// Check, if this table is referenced by a conversion or a characteristic
    /// </summary>
    bool IsReferenced { get; }

    /// <summary>
    /// Gets the number of references pointing to this table
    /// </summary>
    uint NumberOfReferences { get; }
  }
}
