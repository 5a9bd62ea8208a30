/*
 * Holds one criterion name paired with one variant name, which ForbiddenCombination records for
 * each entry it stores.
 */
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class Combination : ICombination
  {
    internal Combination(string criterion, string variant)
    {
      CriterionName = criterion;
      VariantName = variant;
    }
    public string CriterionName { get; set; }
    public string VariantName { get; set; }
  }
}
