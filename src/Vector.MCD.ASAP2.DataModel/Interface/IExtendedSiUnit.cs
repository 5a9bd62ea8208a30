namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Each property is a signed short per SI base quantity, so negative entries are allowed. Read as
  /// exponents, m/s² gives Length 1 and Time -2.
  /// </summary>
  public interface IExtendedSiUnit : IUnit
  {
    /// <summary>
    /// Gets or sets the Length
    /// </summary>
    short Length { get; set; }

    /// <summary>
    /// Gets or sets the Mass
    /// </summary>
    short Mass { get; set; }

    /// <summary>
    /// Gets or sets the Time
    /// </summary>
    short Time { get; set; }

    /// <summary>
    ///  Gets or sets the ElectricCurrent
    /// </summary>
    short ElectricCurrent { get; set; }

    /// <summary>
    ///  Gets or sets the Temprature
    /// </summary>
    short Temperature { get; set; }

    /// <summary>
    /// Gets or sets the AmountOfSubstance
    /// </summary>
    short AmountOfSubstance { get; set; }

    /// <summary>
    /// Gets or sets the LuminousIntensity
    /// </summary>
    short LuminousIntensity { get; set; }
  }
}
