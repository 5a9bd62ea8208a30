/*
 * A folder that can be marked as root and can be converted to a function.
 */
using System.Diagnostics.CodeAnalysis;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IGroup : IFolder
  {
    bool IsRoot { get; set; }

    /// <summary>
    /// Silences the analyzer rule on names that match keywords, which the name Function triggers.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Function")]
    IFunction ConvertToFunction();
  }
}
