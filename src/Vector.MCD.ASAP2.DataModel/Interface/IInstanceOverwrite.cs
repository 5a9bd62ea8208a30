using System;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Each overridable value comes with a read-only Has flag, because doubles and strings cannot
  /// mark absence by themselves. Overwrites compare both to INamedItem and to each other, so they
  /// can be sorted together with other named items.
  /// </summary>
  public interface IInstanceOverwrite : INamedItem, IComparable<INamedItem>, IComparable<IInstanceOverwrite>
  {
    /// <summary>
    /// AxisNumber has no setter. It is fixed when the overwrite is created through
    /// IInstance.CreateOverwrite.
    /// </summary>
    byte AxisNumber { get; }

    bool HasConversion { get; }

    /// <summary>
    /// Gets or sets the ConversionName. This method should imply settings of the <see cref="Conversion"/>.
    /// </summary>
    string ConversionName { get; set; }

    /// <summary>
    /// Gets or sets the Conversion
    /// </summary>
    IConversionMethod Conversion { get; set; }

    bool HasInputQuantity { get; }

    /// <summary>
    /// Gets or sets the InputQuantityName. This methods setting of the associated <see cref="InputQuantity"/>.
    /// </summary>
    string InputQuantityName { get; set; }

    /// <summary>
    /// Gets the InputQuantity
    /// </summary>
    IVariable InputQuantity { get; }


    bool HasFormat { get; }

    /// <summary>
    /// Gets or sets the Format
    /// </summary>
    string Format { get; set; }


    bool HasPhysUnit { get; }

    /// <summary>
    /// Gets or sets the PhysUnit
    /// </summary>
    string PhysUnit { get; set; }


    bool HasExtendedLimits { get; }

    /// <summary>
    /// Gets or sets the ExtendedLower
    /// </summary>
    double ExtendedMin { get; set; }

    /// <summary>
    /// Gets or sets the ExtendedUpper
    /// </summary>
    double ExtendedMax { get; set; }


    /// <summary>
    /// MinValue and MaxValue are paired with this flag in the same way the extended limits are
    /// paired with HasExtendedLimits.
    /// </summary>
    bool HasLimits { get; }

    /// <summary>
    /// Gets or sets the MinValue
    /// </summary>
    double MinValue { get; set; }

    /// <summary>
    /// Gets or sets the MaxValue
    /// </summary>
    double MaxValue { get; set; }

    /// <summary>
    /// Gets or sets the Monotony
    /// </summary>
    Monotony Monotony { get; set; }
  }
}
