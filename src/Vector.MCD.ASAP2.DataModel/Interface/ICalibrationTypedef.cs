namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// ExtendedMin and ExtendedMax are paired with the HasExtendedLimits flag, because a double
  /// cannot mark absence by itself.
  /// </summary>
  public interface ICalibrationTypedef : IDataValueTypedef
  {
    /// <summary>
    /// Gets or sets the HasExtendedLimits value
    /// </summary>
    bool HasExtendedLimits { get; set; }

    /// <summary>
    /// Gets or sets the ExtendedMin value
    /// </summary>
    double ExtendedMin { get; set; }

    /// <summary>
    /// Gets or sets the ExtendedMax value
    /// </summary>
    double ExtendedMax { get; set; }

    /// <summary>
    /// Reports whether a record layout is assigned. Check this before relying on RecordLayout.
    /// </summary>
    bool HasRecordLayout { get; }

    /// <summary>
    /// Gets or sets the RecordLayoutName value. This should imply setting of a the associated <see cref="RecordLayout"/>.
    /// </summary>
    string RecordLayoutName { get; set; }

    /// <summary>
    /// Gets or sets the RecordLayout value. This method should be used, if a typedef is beeing removed.
    /// It sets the <see cref="IRecordLayout.CounterRef"/> to null before clearing the <see cref="RecordLayoutName"/>.
    /// </summary>
    IRecordLayout RecordLayout { get; }

    /// <summary>
    /// This method should be used, if a typedef is beeing assigned to a record layout.
    /// It sets the <see cref="IRecordLayout.CounterRef"/> to the the specified typedef
    /// before assigning it to the <see cref="RecordLayoutName"/>.
    /// </summary>
    /// <param name="recordLayout"></param>
    /// <param name="itemForMessages"></param>
    /// <param name="objectTypeString"></param>
    void AssignRecordLayout(IRecordLayout recordLayout, INamedBaseItem itemForMessages, string objectTypeString);

    /// <summary>
    /// Gets or sets the StepSize value.
    /// </summary>
    double StepSize { get; set; }

    /// <summary>
    /// HasStepSize records whether StepSize carries a value, since StepSize alone cannot express
    /// absence.
    /// </summary>
    bool HasStepSize { get; set; }

    /// <summary>
    /// Gets or sets the MaxDiff value.
    /// </summary>
    double MaxDiff { get; set; }
  }
}
