/*
 * Collects pairs of criterion name and variant name for one module and checks them against that
 * module's variant criteria. AddCombination only stores a pair, and no lookup happens until
 * SolveReferences runs. SolveReferences reports an UnresolvedReference error through the
 * database's notification handler for each pair whose criterion is unknown or whose criterion
 * lacks the named variant. A reported pair stays in the list, and checking goes on with the next
 * pair.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  internal class ForbiddenCombination : IForbiddenCombination
  {
    internal ForbiddenCombination(IModule module)
    {
      // The module must be the concrete Module type, or this cast throws InvalidCastException.
      mModule = (Module)module;
      mCombinations = new List<Combination>();
    }
    public IEnumerable<ICombination> Combinations
    {
      get
      {
        foreach (Combination i in mCombinations)
        {
          yield return i;
        }
      }
    }
    public void AddCombination(string criterionName, string variantName)
    {
      mCombinations.Add(new Combination(criterionName, variantName));
    }
    public void SolveReferences()
    {
      var handler = ((Database)(mModule.Database)).NotificationHandler;

      foreach (Combination comb in mCombinations)
      {
        var crit = mModule.FindVariantCriterion(comb.CriterionName) as VariantCriterion;
        if (crit == null)
        {
          String msg = String.Format(Resources.kStrMissingCriterionAtForbidden, comb.CriterionName);
          handler.ErrorMessage(ErrorCode.UnresolvedReference, null, msg, null);
        }
        else if (!crit.HasVariant(comb.VariantName))
        {
          String msg = String.Format(Resources.kStrMissingVariantAtForbidden, comb.VariantName, comb.CriterionName);
          handler.ErrorMessage(ErrorCode.UnresolvedReference, null, msg, null);
        }
      }
    }
    private readonly List<Combination> mCombinations;
    private readonly Module mModule;
  }
}
