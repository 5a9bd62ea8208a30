namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// A characteristic with a GuardRails flag, like ICurve but without a comparison quantity.
  /// </summary>
  public interface IMap : ICharacteristic
  {
    /// <summary>
    /// Gets or sets the GuardRails
    /// </summary>
    bool GuardRails { get; set; }

  }
}
