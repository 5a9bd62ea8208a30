/*
 * Axis description for standard axes, which takes its data type from the axis-points entry of the
 * record layout for a given axis number. A missing layout or entry leaves the type Unknown, and a
 * missing entry is also reported as an error naming the axis and layout. Clone creates a new axis
 * with the same name and module and copies the settings.
 */
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class StandardAxis : AxisDescription
  {
    internal StandardAxis(string name, Module module) : base(name, module)
    {
    }
    #region AxisDescription
    public override AxisType AxisType { get { return AxisType.StandardAxis; } }
    public override void GetDataTypeFromLayout(RecordLayout layout, byte axisNumber, INamedBaseItem itemForMessages, string objectTypeString)
    {
      // Reset first so a null layout or a failed lookup leaves Unknown, not a type from an earlier
      // call.
      mDataType = DataType.Unknown;
      if (layout != null)
      {
        DataType dataType;
        if (!layout.DataTypeAxisPts(axisNumber, out dataType))
        {
          string message = string.Format(Resources.kStrMissingAxisPointsInLayout, objectTypeString, itemForMessages.Name,
                                         AxisDescription.GetAxisIndex(axisNumber), layout.Name);
          NotificationHandler.ErrorMessage(ErrorCode.MissingInformationInLayout, itemForMessages, message);
          // Returns after reporting, so mDataType stays Unknown.
          return;
        }
        mDataType = dataType;
      }
    }
    public override AxisDescription Clone()
    {
      var axis = new StandardAxis(mName, mModule);
      axis.Copy(this);
      return axis;
    }
    #endregion
  }
}
