namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// A conversion with a Factor and an Offset. For example, factor 2 and offset 1 map the value 3
  /// to 7.
  /// </summary>
  public interface ILinearConversion : IConversionMethod
  {
    /// <summary>
    /// Gets or sets the Offset
    /// </summary>
    double Offset { get; set; }

    /// <summary>
    /// Gets or sets the Factor
    /// </summary>
    double Factor { get; set; }
  }
}
