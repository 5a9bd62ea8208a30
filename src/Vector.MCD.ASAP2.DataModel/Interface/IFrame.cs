namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// A folder with a Unit and a Rate. Unit is a ushort code, not a unit name.
  /// </summary>
  public interface IFrame : IFolder
  {
    /// <summary>
    /// Gets or sets the Unit
    /// </summary>
    ushort Unit { get; set; }

    /// <summary>
    /// Gets or sets the Rate
    /// </summary>
    uint Rate { get; set; }
  }
}
