namespace Vector.MCD.ASAP2.DataModel.Interface
{
  /// <summary>
  /// Format and PhysUnit each pair a local value with a Has flag. When the flag is false, the
  /// Resulting properties fall back to the conversion method. They return an empty string on a
  /// reference loop, so the result alone cannot tell a loop apart from an empty unit or format.
  /// </summary>
  public interface IDataValueTypedef : ITypedef
  {
    /// <summary>
    /// Gets or sets the DataType
    /// </summary>
    DataType DataType { get; set; }

    /// <summary>
    /// Gets or sets the ConversionName. This should imply setting of a associated <see cref="Conversion"/>.
    /// </summary>
    string ConversionName { get; set; }

    /// <summary>
    /// Gets or sets HasConversion
    /// </summary>
    bool HasConversion { get; }

    /// <summary>
    /// Gets or sets the Conversion
    /// </summary>
    IConversionMethod Conversion { get; set; }

    /// <summary>
    /// Gets or sets a value if this ITypedef object has a phys-Unit.
    /// </summary>
    bool HasPhysUnit { get; set; }

    /// <summary>
    /// Gets or sets the PhysUnit of this ITypedef object, or null is no PhysUnit has been assigned to this object 
    /// Even if the objects stores the value physical, some clients (e.g. the ElectronicFlashUtility) expect always a valid physunit,
    /// if no unit is given, the physical unit must be initialized to "" or "1"
    /// </summary>
    string PhysUnit { get; set; }

    /// <summary>
    /// Gets the effective <see cref="PhysUnit"/> of the conversion method, if <see cref="HasPhysUnit"/> == false.
    /// This method (property) also searches for chained dependencies.
    /// if no unit is given, the physical unit must be initialized to "" or "1".
    /// This method performs a loop check and returns an empty string, if a loop is detected.
    /// </summary>
    string ResultingPhysUnit { get; }

    /// <summary>
    /// Gets or sets a value if this ITypedef object overwrites the format of the conversion.
    /// </summary>
    bool HasFormat { get; set; }

    /// <summary>
    /// Gets or sets the Format of this TypedefInstance, or null is no Format has been assigned to this object
    /// </summary>
    string Format { get; set; }

    /// <summary>
    /// Gets the effective <see cref="Format"/> of the conversion method, if <see cref="HasFormat"/> == false.
    /// This method (property) also searches for chained dependencies.
    /// This method performs a loop check and returns an empty string, if a loop is detected.
    /// </summary>
    string ResultingFormat { get; }

    /// <summary>
    /// Gets or sets the lower limit of the conversion method
    /// </summary>
    double LowerLimit { get; set; }

    /// <summary>
    /// Gets or sets the upper limit of the conversion method
    /// </summary>
    double UpperLimit { get; set; }

    /// <summary>
    /// Gets or sets the LocalByteOrder
    /// </summary>
    ByteOrder LocalByteOrder { get; set; }

    /// <summary>
    /// The byte order counterpart of ResultingFormat. LocalByteOrder may still be Default, so read
    /// this property when decoding values.
    /// </summary>
    ByteOrder ResultingByteOrder { get; }

    /// <summary>
    /// Gets or sets the BitMask
    /// </summary>
    ulong BitMask { get; set; }
  }
}
