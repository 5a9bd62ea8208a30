namespace Vector.MCD.LinkMap.DataModel.Symbols
{
  using System;
  using System.IO;
  using System.Text;
  using Vector.MCD.LinkMap.DataModel.Trace;
  using Vector.MCD.LinkMap.DataModel.Util;

  /// <summary>
  /// Represents an element of an array
  /// </summary>

  public class ArrayElement : IArrayElement, ITraceable
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="arrayIndices">Array indices (array[a][b][c] = new uint[] {a, b, c})</param>
    /// <param name="parentArrayType">Parent Array type</param>
    public ArrayElement(uint[] arrayIndices, IArrayEntryType parentArrayType)
    {
      // The index array is stored as given, not copied, so later changes by the caller alter
      // Offset and IndexName.
      ArrayIndices = arrayIndices;
      ParentArray = parentArrayType;
    }

    /// <summary>
    /// Gets the array indices
    /// </summary>
    public uint[] ArrayIndices { get; private set; }

    /// <summary>
    /// Gets the parent array type
    /// </summary>
    public IArrayEntryType ParentArray { get; private set; }

    /// <summary>
    /// Getter of Offset
    /// </summary>
    public ulong Offset
    {
      get
      {
        // With no indices, the offset is 0, the start of the array.
        if (ArrayIndices.Length == 0)
        {
          return 0;
        }

        // The element size comes from the parent array's element type, which for cascaded arrays
        // may itself be an array.
        ulong singleElementSize = EntryType.Size;
        // A count mismatch between indices and dimensions also yields 0, which cannot be told
        // apart from the first element.
        if (ParentArray.ArrDimensionSizes.Length != ArrayIndices.Length)
        {
          // NOK
          return 0;
        }
      
        // The linear index is scaled by the element size. For example, linear index 5 with 4-byte
        // elements gives byte offset 20.
        ulong result = ArrayLinearizer.Linearize(ParentArray.ArrDimensionSizes, ArrayIndices) * singleElementSize;
        return result;
      }
    }

    /// <summary>
    /// Getter of Name
    /// </summary>
    public string IndexName
    {
      get
      {
        StringBuilder indexName = new StringBuilder();
        foreach (uint currentIndex in ArrayIndices)
        {
          // For example, indices {1, 0, 3} give "[1][0][3]", and no indices give an empty string.
          indexName.Append(String.Format("[{0}]", currentIndex));
        }
        return indexName.ToString();
      }
    }

    /// <summary>
    /// Gets the type of the element
    /// </summary>
    /// <returns>the Type of the element</returns>
    public IEntryType EntryType
    {
      get { return ParentArray.Type; }
    }

    /// <summary>
    /// Trace this object
    /// </summary>
    /// <param name="sw">Writer of the Trace</param>
    public void Trace(TextWriter sw)
    {
      // Does nothing unless tracing is switched on globally.
      if (!Tracing.IsActive) 
      {
        return;
      }

      sw.WriteLine("{ Begin of Trace of ArrayElement ===");
      sw.WriteLine("Type: {0}, Offset: {1}, Index: {2}", EntryType.Name, Offset, IndexName);
      sw.WriteLine("} End of Trace of ArrayElement ===");
    }

    /// <summary>
    /// Trace this object
    /// </summary>
    /// <param name="sw">Writer of the Trace</param>
    /// <param name="depth">depth of recursion</param>
    public void Trace(TextWriter sw, int depth)
    {
      // Depth is only a guard. Trace(sw) does not recurse, so depths 0 to 10 all produce the same
      // output.
      if (depth > 10)
      {
        return;
      }
      Trace(sw);
    }
  }

  /// <summary>
  /// Defines an Array Type
  /// </summary>
  public class ArrayEntryType : IArrayEntryType
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="uniqueId"></param>
    /// <param name="type"></param>
    /// <param name="dimensionSizes"></param>
    /// <param name="arraySizeInBytes"></param>
    /// <param name="scope"></param>
    public ArrayEntryType(ulong uniqueId, IEntryType type, uint[] dimensionSizes, ulong arraySizeInBytes, IScope scope)
    {
      UniqueId = uniqueId;
      Type = type;
      ArrDimensionSizes = dimensionSizes;
      Size = arraySizeInBytes;
      Scope = scope;
      // Must run after ArrDimensionSizes is set, because GetName reads it.
      Name = GetName(); // Build name e.g. "Array[7][x][y]" for disambiguation purposes
    }

    /// <summary>
    /// Type of the array members
    /// </summary>
    public IEntryType Type { get; private set; }

    /// <summary>
    /// Number of dimensions (PerDimension at index i)
    /// </summary>
    public uint[] ArrDimensionSizes { get; private set; }

    /// <summary>
    /// Number of all dimensions for all CASCADED ARRAYS!!!
    /// </summary>
    public int TotalNumberOfDimensionsInArray
    {
      get
      {

        // Counts this array's dimensions plus those of every directly nested array element type.
        // For example, an array [4][2] whose elements are arrays [3] gives 2 + 1 = 3.
        int result = ArrDimensionSizes.Length;
        IEntryType type = Type;

        // The walk stops at the first element type that is not an IArrayEntryType.
        while (type is IArrayEntryType)
        {
          IArrayEntryType arrayType = type as IArrayEntryType;
          var dimSizes = arrayType.ArrDimensionSizes;
          result += dimSizes.Length;
          type = arrayType.Type;
        }
        return result;
      }
    }

    /// <summary>
    /// Get UniqueId property.
    /// </summary>
    public ulong UniqueId { get; private set; }

    /// <summary>
    /// Get Name property.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Get Size property. The size in bytes.
    /// </summary>
    public ulong Size { get; private set; }

    /// <summary>
    /// Get Scope property.
    /// </summary>
    public IScope Scope { get; private set; }

    /// <summary>
    /// Tells whether this object is anonymous
    /// </summary>
    public bool Anonymous { get { return false; } }

    /// <summary>
    /// Trace this object
    /// </summary>
    /// <param name="sw">Writer of the Trace</param>
    public void Trace(TextWriter sw)
    {
      if (!Tracing.IsActive) 
      {
        return;
      }

      sw.WriteLine("{ Begin of Trace of ArrayEntryType ===");

      string s = string.Format("UniqueId: {0}, Type: {1}", UniqueId, Type.Name);
      sw.WriteLine(s);

      s = string.Format("Size (in Bytes): {0}", Size);
      sw.WriteLine(s);

      uint numberOfArrayDimensions = (uint) ArrDimensionSizes.Length;
      sw.WriteLine("Number of Array-Dimensions: {0}", numberOfArrayDimensions);
      for (int i = 0; i < ArrDimensionSizes.Length; i++)
      {
        s = string.Format("Size of Dimension[{0}]: {1}", i, ArrDimensionSizes[i]);
        sw.WriteLine(s);
      }
      
      sw.WriteLine("} End of Trace of ArrayEntryType ===");
    }

    /// <summary>
    /// Trace this object
    /// </summary>
    /// <param name="sw">Writer of the Trace</param>
    /// <param name="depth">depth of recursion</param>
    public void Trace(TextWriter sw, int depth)
    {
      if (depth > 10)
      {
        return;
      }
      Trace(sw);
    }

    /// <summary>
    /// Build the name of the array type, needed as disambiguation for arrays
    /// e.g. type Foo[7][x][y] is different to foo[7][y][x]
    /// </summary>
    /// <returns>constructed name</returns>
    private string GetName()
    {
      StringBuilder nameBuilder = new StringBuilder();
      nameBuilder.Append("Array");
      // Only dimension sizes go into the name, not the element type. For example, {7, 3, 2} gives
      // "Array[7][3][2]" for any element type.
      foreach (uint dimSiz in ArrDimensionSizes)
      {
        nameBuilder.Append(String.Format("[{0}]", dimSiz));
      }

      return nameBuilder.ToString();
    }

  }

  /// <summary>
  /// Defines a Base EntryType
  /// </summary>
  public class BaseEntryType : IBaseEntryType
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="uniqueId">unique identifier</param>
    /// <param name="basicType">type</param>
    /// <param name="size">size</param>
    /// <param name="parentScope">scope where this lives</param>
    public BaseEntryType(ulong uniqueId, BasicTypes basicType, ulong size, IScope parentScope)
    {
      UniqueId = uniqueId;
      BasicType = basicType;
      Size = size;
      Scope = parentScope;
    }

    /// <summary>
    /// Get Scope property.
    /// </summary>
    public IScope Scope { get; private set; }

    /// <summary>
    /// Returns canape internal datatype-ID for this type.
    /// Taken from ASA_INDB_DataType in Asap2.h
    /// </summary>
    /// <returns>Typecode</returns>
    public uint GetCanapeInternalDataType()
    {
      BasicTypes bt = BasicType;
      switch (bt)
      {
        case BasicTypes.BtChar:
        // Each case of one group returns the same code, so BtChar and BtByte, and BtUByte and
        // BtUChar, are not told apart.
        case BasicTypes.BtByte: return 199;   //ASA_ItInt8;
        case BasicTypes.BtShort: return 207;  //ASA_ItInt16;
        case BasicTypes.BtLong: return 223;   //ASA_ItInt32;
        case BasicTypes.BtInt64: return 255;

        case BasicTypes.BtUByte:
        case BasicTypes.BtUChar: return 135;   //ASA_ItUInt8;
        case BasicTypes.BtUShort: return 143;  //ASA_ItUInt16;
        case BasicTypes.BtULong: return 159;    //ASA_ItUInt32;
        case BasicTypes.BtUInt64: return 191;

        case BasicTypes.BtFloat16: return 4;  //ASA_ItFp16
        case BasicTypes.BtFloat32: return 1;
        case BasicTypes.BtDouble: return 2;

        // BtInt32 and BtUInt32 share the codes of BtLong and BtULong.
        case BasicTypes.BtInt32: return 223;  //ASA_ItInt32;
        case BasicTypes.BtUInt32: return 159;  //ASA_ItUInt32;

        // Void and bool have no fixed code. Sizes 1, 2, 4 and 8 reuse the codes of BtUByte,
        // BtUShort, BtULong and BtUInt64.
        case BasicTypes.BtVoid:
        case BasicTypes.BtBool:
          {
            // check size
            ulong size = this.Size;
            switch (size)
            {
              case 1:
                {
                  return 135; // UBYTE
                }
              case 2:
                {
                  return 143; // UWORD
                }
              case 4:
                {
                  return 159; // ULONG
                }
              case 8:
                {
                  return 191; // UINT64
                }
            }
            // Any other size leaves the switch and reaches the final return of 0.
            break;
          }
        case BasicTypes.BtWChar: return 143;  //assume UWORD, maybe not correct

        case BasicTypes.BtNoType:
        default:
          return 0;  // ASA_ItUndefined;
      }

      return 0;
    }

    /// <summary>
    /// Gets the name of the type
    /// </summary>
    public string Name
    {
      // The name depends only on BasicType, so two base types with the same BasicType but
      // different sizes get the same name.
      get { return String.Format("{0}", BasicTypesExtensions.GetDescription(BasicType)); }
    }

    /// <summary>
    /// Get UniqueId property.
    /// </summary>
    public ulong UniqueId { get; private set; }

    /// <summary>
    /// Get Size property.
    /// </summary>
    public ulong Size { get; private set; }

    /// <summary>
    /// Gets the basic type
    /// </summary>
    public BasicTypes BasicType { get; private set; }

    /// <summary>
    /// Tells whether this object is anonymous
    /// </summary>
    public bool Anonymous { get { return false; } }

    /// <summary>
    /// Trace this object
    /// </summary>
    /// <param name="sw">Writer of the Trace</param>
    public void Trace(TextWriter sw)
    {
      if (!Tracing.IsActive) 
      {
        return;
      }

      // A null writer is ignored silently, while the check above already returns when tracing is
      // off.
      if (sw == null) 
      {
        return;
      }

      sw.WriteLine("{ Begin of Trace of BaseEntryType ===");

      string s = string.Format("Name: {0}, Size: {1}, BasicType: {2}, UniqueId: {3}",
        Name, Size, BasicType, UniqueId);
      sw.WriteLine(s);

      sw.WriteLine("} End of Trace of BaseEntryType ===");
    }

    /// <summary>
    /// Trace this object
    /// </summary>
    /// <param name="sw">Writer of the Trace</param>
    /// <param name="depth">depth of recursion</param>
    public void Trace(TextWriter sw, int depth)
    {
      if (depth > 10)
      {
        return;
      }
      Trace(sw);
    }

  }
}
