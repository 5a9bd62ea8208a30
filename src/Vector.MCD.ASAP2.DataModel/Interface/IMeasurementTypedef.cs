namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// BitOperation flags the shift and sign-extend settings that follow it. The shifts are uint
  /// counts, and ErrorMask is a 64-bit mask like BitMask.
  /// </summary>
  public interface IMeasurementTypedef : IDataValueTypedef, IMultiDimensionalArray
  {
    /// <summary>
    /// Gets or sets the Resolution
    /// </summary>
    ushort Resolution { get; set; }

    /// <summary>
    /// Gets or sets the Accuracy
    /// </summary>
    double Accuracy { get; set; }

    /// <summary>
    /// Gets or sets the Discrete
    /// </summary>
    bool Discrete { get; set; }

    /// <summary>
    /// Gets or sets the ErrorMask
    /// </summary>
    ulong ErrorMask { get; set; }

    /// <summary>
    /// Gets or sets the value of BitOperation
    /// </summary>
    bool BitOperation { get; set; }

    /// <summary>
    /// Gets or sets the BitOperationLeftShift
    /// </summary>
    uint BitOperationLeftShift { get; set; }

    /// <summary>
    /// Gets or sets the BitOperationRightShift
    /// </summary>
    uint BitOperationRightShift { get; set; }

    /// <summary>
    /// Gets or sets the BitOperationSignExtend
    /// </summary>
    bool BitOperationSignExtend { get; set; }

  }
}
