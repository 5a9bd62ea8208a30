namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Size is a uint, so values up to 4294967295 can be stored.
  /// </summary>
  public interface IBlobTypedef : ITypedef
  {
    /// <summary>
    /// Gets or sets the Size
    /// </summary>
    uint Size { get; set; }

    /// <summary>
    /// Gets or sets the AddressType
    /// </summary>
    AddressType AddressType { get; set; }
  }
}
