namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// A blob variable. Its access setting is named AccessType, not Access.
  /// </summary>
  public interface IBlob : IVariable, IItemWithReferences
  {
    /// <summary>
    /// Gets or sets the AccessType
    /// </summary>
    CalibrationAccess AccessType { get; set; }
  }
}
