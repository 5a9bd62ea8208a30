namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Axis settings shared by IAxisDescription and IAxisPtsTypedef. Setting InputQuantityName is
  /// meant to update InputQuantity as well.
  /// </summary>
  public interface IAxisProperties
  {
    bool HasInputQuantity { get; }

    /// <summary>
    /// Gets or sets the InputQuantityName. This should also imply setting of associated <see cref="InputQuantity"/>
    /// </summary>
    string InputQuantityName { get; set; }

    /// <summary>
    /// Gets or sets the InputQuantity
    /// </summary>
    IVariable InputQuantity { get; set; }

    /// <summary>
    /// Gets or sets the MaxDimension
    /// </summary>
    ushort MaxDimension { get; set; }

    /// <summary>
    /// Gets or sets the Monotony
    /// </summary>
    Monotony Monotony { get; set; }

    /// <summary>
    /// Gets or sets the Deposit
    /// </summary>
    Deposit Deposit { get; set; }
  }
}
