/*
 * Holds a calibration handle's text and its integer handles, which are added one at a time.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface ICalibrationHandle
  { 
    void AddHandle(int handle);

    string HandleText { get; set; }

    IEnumerable<int> Handles { get; }
  }
}
