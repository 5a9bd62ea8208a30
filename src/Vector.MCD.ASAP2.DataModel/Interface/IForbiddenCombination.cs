/*
 * A set of criterion-and-variant pairs, added one pair at a time by name.
 */
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IForbiddenCombination
  {
    IEnumerable<ICombination> Combinations { get; }

    void AddCombination(string citerionName, string variantName);
  }
}
