namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// An axis points object that resolves its own name references through SolveReferences.
  /// </summary>
  public interface IAxisPts : IVariable, IItemWithReferences
  {
    /// <summary>
    /// Gets or sets the Access
    /// </summary>
    CalibrationAccess Access { get; set; }

    /// <summary>
    /// Gets or sets the GuardRails
    /// </summary>
    bool GuardRails { get; set; }
  }
}
