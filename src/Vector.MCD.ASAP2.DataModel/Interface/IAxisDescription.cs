/*
 * Describes one axis of a lookup table, with its axis type, limits and annotations; CreateCopy
 * returns a copy as the given axis type.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IAxisDescription : ICalibrationTypedef, IAxisProperties
  {

    AxisType AxisType { get; }

    bool ReadOnly { get; set; }

    bool HasMaxGrad { get; set; }

    double MaxGrad { get; set; }
    
    IAnnotations Annotations { get; }
    IAxisDescription CreateCopy(AxisType axisType);
  }
}
