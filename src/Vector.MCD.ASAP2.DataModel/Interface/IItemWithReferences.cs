/*
 * Items that resolve their named references through SolveReferences, which returns a bool.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IItemWithReferences
  {
    bool SolveReferences();
  }

}
