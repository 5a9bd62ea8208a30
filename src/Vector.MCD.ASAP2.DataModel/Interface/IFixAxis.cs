/*
 * A fixed axis: points can be added one at a time or set as a whole list, next to Equidistant,
 * Offset, Distance and Number values.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IFixAxis : IAxisDescription
  {
    void AddFixAxisPoint(double value);

    bool Equidistant { get; set; }

    IEnumerable<double> FixAxisPoints { get; set; }

    double Offset { get; set; }

    double Distance { get; set; }

    int Number { get; set; }
  }
}
