namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Typedef for characteristics. It adds only the Discrete flag to ICalibrationTypedef.
  /// </summary>
  public interface ICharacteristicTypedef : ICalibrationTypedef
  {
    /// <summary>
    /// Gets or sets the Discrete
    /// </summary>
    bool Discrete { get; set; }
  }
}
