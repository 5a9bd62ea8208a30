/*
 * Describes one component of an ASAP2 record layout: its kind, position, data type, address type,
 * index mode, maximum number and step size. The component maps its kind to the ASAP2 keyword text.
 * It derives the lowest ASAP2 version its settings need and compares field by field with another
 * component. Instances are built either from a kind, position and data type with neutral defaults,
 * or as a field-by-field copy of another component.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class RecordLayoutComponent : IRecordLayoutComponent
  {
    #region IItemWithMinimalASAP2Version
    /// <summary>
    /// Checks run from the highest requirement down and return at the first match. Example: Float16
    /// gives 171 whatever the other fields are; UInt64 on an AxisPoints4 component gives 160; an
    /// X-axis component with Direct addressing and a non-64-bit type gives 140.
    /// </summary>
    internal UInt16 GetMinimalASAP2Version()
    {
      if(DataType == DataType.Float16)
        return 171;
      var addrType = AddressType;
      // A 64-bit pointer address type needs 170, which outranks the 160 rules below.
      if (addrType == AddressType.Int64Pointer)
        return 170;

      var datatype = DataType;
      if (datatype == DataType.SInt64 || datatype == DataType.UInt64)
        return 160;

      // Only the fourth- and fifth-axis kinds listed here raise the version to 160. The X, Y and Z
      // kinds, RipAddrW and every other kind fall through to 140.
      switch (ComponentType)
      {
        case RecordLayoutComponentType.AxisPoints4:
        case RecordLayoutComponentType.AxisPoints5:
        case RecordLayoutComponentType.NoAxisPoints4:
        case RecordLayoutComponentType.NoAxisPoints5:
        case RecordLayoutComponentType.SourceAddr4:
        case RecordLayoutComponentType.SourceAddr5:
        case RecordLayoutComponentType.RipAddr4:
        case RecordLayoutComponentType.RipAddr5:
        case RecordLayoutComponentType.ShiftOperator4:
        case RecordLayoutComponentType.ShiftOperator5:
        case RecordLayoutComponentType.DistanceOperator4:
        case RecordLayoutComponentType.DistanceOperator5:
        case RecordLayoutComponentType.OffsetOperator4:
        case RecordLayoutComponentType.OffsetOperator5:
          return 160;
      }
      return 140;
    }
    #endregion
    #region Comparisons
    /// <summary>
    /// Value comparison over all seven properties, not reference identity; a null argument gives
    /// false.
    /// </summary>
    internal bool IsEqual(RecordLayoutComponent component)
    {
      if (component == null)
        return false;

      if (Position != component.Position) return false;
      if (DataType != component.DataType) return false;
      if (IndexMode != component.IndexMode) return false;
      if (AddressType != component.AddressType) return false;
      if (MaxNumber != component.MaxNumber) return false;
      if (ComponentType != component.ComponentType) return false;
      if (StepSize != component.StepSize) return false;

      return true;
    }
    #endregion
    #region IRecordLayoutComponent
    public UInt16 Position { get; set; }

    public DataType DataType { get; set; }

    public IndexMode IndexMode { get; set; }

    public AddressType AddressType { get; set; }

    public UInt16 MaxNumber { get; set; }

    public RecordLayoutComponentType ComponentType { get; set; }

    public string ComponentTypeString
    {
      get
      {
        // Kinds without a case, including any value outside the listed ones, yield an empty
        // string. AxisRescale and NumberRescale always map to their X keywords.
        switch (ComponentType)
        {
          case RecordLayoutComponentType.FncValues: return "FNC_VALUES";
          case RecordLayoutComponentType.Identification: return "IDENTIFICATION";
          case RecordLayoutComponentType.AxisPointsX: return "AXIS_PTS_X";
          case RecordLayoutComponentType.AxisPointsY: return "AXIS_PTS_Y";
          case RecordLayoutComponentType.AxisPointsZ: return "AXIS_PTS_Z";
          case RecordLayoutComponentType.AxisPoints4: return "AXIS_PTS_4";
          case RecordLayoutComponentType.AxisPoints5: return "AXIS_PTS_5";
          case RecordLayoutComponentType.NoAxisPointsX: return "NO_AXIS_PTS_X";
          case RecordLayoutComponentType.NoAxisPointsY: return "NO_AXIS_PTS_Y";
          case RecordLayoutComponentType.NoAxisPointsZ: return "NO_AXIS_PTS_Z";
          case RecordLayoutComponentType.NoAxisPoints4: return "NO_AXIS_PTS_4";
          case RecordLayoutComponentType.NoAxisPoints5: return "NO_AXIS_PTS_5";
          case RecordLayoutComponentType.SourceAddrX: return "SRC_ADDR_X";
          case RecordLayoutComponentType.SourceAddrY: return "SRC_ADDR_Y";
          case RecordLayoutComponentType.SourceAddrZ: return "SRC_ADDR_Z";
          case RecordLayoutComponentType.SourceAddr4: return "SRC_ADDR_4";
          case RecordLayoutComponentType.SourceAddr5: return "SRC_ADDR_5";
          case RecordLayoutComponentType.RipAddrX: return "RIP_ADDR_X";
          case RecordLayoutComponentType.RipAddrY: return "RIP_ADDR_Y";
          case RecordLayoutComponentType.RipAddrZ: return "RIP_ADDR_Z";
          case RecordLayoutComponentType.RipAddr4: return "RIP_ADDR_4";
          case RecordLayoutComponentType.RipAddr5: return "RIP_ADDR_5";
          case RecordLayoutComponentType.RipAddrW: return "RIP_ADDR_W";
          case RecordLayoutComponentType.ShiftOperatorX: return "SHIFT_OP_X";
          case RecordLayoutComponentType.ShiftOperatorY: return "SHIFT_OP_Y";
          case RecordLayoutComponentType.ShiftOperatorZ: return "SHIFT_OP_Z";
          case RecordLayoutComponentType.ShiftOperator4: return "SHIFT_OP_4";
          case RecordLayoutComponentType.ShiftOperator5: return "SHIFT_OP_5";
          case RecordLayoutComponentType.DistanceOperatorX: return "DIST_OP_X";
          case RecordLayoutComponentType.DistanceOperatorY: return "DIST_OP_Y";
          case RecordLayoutComponentType.DistanceOperatorZ: return "DIST_OP_Z";
          case RecordLayoutComponentType.DistanceOperator4: return "DIST_OP_4";
          case RecordLayoutComponentType.DistanceOperator5: return "DIST_OP_5";
          case RecordLayoutComponentType.OffsetOperatorX: return "OFFSET_X";
          case RecordLayoutComponentType.OffsetOperatorY: return "OFFSET_Y";
          case RecordLayoutComponentType.OffsetOperatorZ: return "OFFSET_Z";
          case RecordLayoutComponentType.OffsetOperator4: return "OFFSET_4";
          case RecordLayoutComponentType.OffsetOperator5: return "OFFSET_5";
          case RecordLayoutComponentType.AxisRescale: return "AXIS_RESCALE_X";
          case RecordLayoutComponentType.NumberRescale: return "NO_RESCALE_X";
          case RecordLayoutComponentType.Reserved: return "RESERVED";
          default: return string.Empty;
        }
      }
    }
    public UInt16 StepSize { get; set; }
    #endregion

    #region Internals
    
    /// <summary>
    /// Starts with MaxNumber 0, Direct addressing, Unknown index mode and step size 0, so only the
    /// kind, position and data type come from the caller.
    /// </summary>
    internal RecordLayoutComponent(RecordLayoutComponentType type, UInt16 position, DataType dataType)
    {
      Position = position;
      ComponentType = type;
      DataType = dataType;
      MaxNumber = 0;
      AddressType = AddressType.Direct;
      IndexMode = IndexMode.Unknown;
      StepSize = 0;
    }
    /// <summary>
    /// Copies all seven properties, the same set that IsEqual compares, so a copy compares equal to
    /// its source. A null source throws NullReferenceException.
    /// </summary>
    internal RecordLayoutComponent(RecordLayoutComponent source)
    {
      Position = source.Position;
      ComponentType = source.ComponentType;
      DataType = source.DataType;
      MaxNumber = source.MaxNumber;
      AddressType = source.AddressType;
      IndexMode = source.IndexMode;
      StepSize = source.StepSize;
    }
    #endregion
  }
}
