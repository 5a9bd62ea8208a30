namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// One criterion and variant pair. IForbiddenCombination holds a list of these pairs.
  /// </summary>
  public interface ICombination
  {
    /// <summary>
    /// Gets or sets the CriterionName
    /// </summary>
    string CriterionName { get; set; }

    /// <summary>
    /// Gets or sets the VariantName
    /// </summary>
    string VariantName { get; set; }
  }
}
