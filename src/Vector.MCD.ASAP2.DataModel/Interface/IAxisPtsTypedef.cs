namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Both Referenced flags are read-only because they reflect references held by other objects.
  /// </summary>
  public interface IAxisPtsTypedef : ICalibrationTypedef, IAxisProperties
  {
    /// <summary>
    /// Check, if this typedef has a reference from an axis
    /// </summary>
    bool ReferencedAsResAxis { get; }

    /// <summary>
    /// Check, if this typedef has a reference from a common axis AxisPts
    /// </summary>
    bool ReferencedAsComAxis { get; }
  }
}
