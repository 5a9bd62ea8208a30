namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// One name and value pair of an IAmlEnumeration. Both are read-only here.
  /// </summary>
  public interface IAmlEnumerator
  {
    /// <summary>
    /// Gets the  value
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the  value
    /// </summary>
    int Value { get; }
  }
}
