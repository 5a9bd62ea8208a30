/*
 * Severity levels for messages; IDatabase uses one to choose how unresolved references are
 * reported.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public enum ErrorType
  {
    Error,
    Warning,
    Information
  }
}
