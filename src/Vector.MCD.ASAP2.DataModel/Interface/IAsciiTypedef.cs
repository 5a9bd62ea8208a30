namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Length is a ushort, which caps the declared length at 65535.
  /// </summary>
  public interface IAsciiTypedef : ICharacteristicTypedef
  {
    /// <summary>
    /// Gets or sets the Length
    /// </summary>
    ushort Length { get; set; }

    /// <summary>
    /// Gets or sets the Encoding
    /// </summary>
    Encoding Encoding { get; set; }
  }
}
