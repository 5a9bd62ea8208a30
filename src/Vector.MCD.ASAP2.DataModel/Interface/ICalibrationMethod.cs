/*
 * A named, versioned calibration method that holds handles created from text; IsEqual compares it
 * with another method.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface ICalibrationMethod
  {

    string Name { get; }

    uint Version { get; }

    IEnumerable<ICalibrationHandle> CalibrationHandles { get; }

    ICalibrationHandle CreateCalibrationHandle(string text);

    bool IsEqual(ICalibrationMethod calibrationMethod);
  }
}
