namespace Vector.MCD.LinkMap.DataModel.Symbols
{
  /// <summary>
  /// Additional Information about a derived class, e.g. the base class and its byte offset
  /// </summary>
  public class BaseClassInfo
  {
    /// <summary>
    /// The byte-offset from the start of the derived class to the start of the base class memory area
    /// </summary>
    public uint ByteOffset { get; private set; }
    
    /// <summary>
    /// The base class' entry type object.  
    /// </summary>
    public ClassEntryType BaseClass { get; private set; }
    
    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="baseClass">this base class' ClassEntryType</param>
    /// <param name="byteOffset">byte-offset from beginning of derived class to beginning of base class type</param>
    public BaseClassInfo(ClassEntryType baseClass, uint byteOffset)
    {
      // Both values are stored as given, with no checks, and neither can change after
      // construction.
      ByteOffset = byteOffset;
      BaseClass = baseClass;
    }
  }
}
