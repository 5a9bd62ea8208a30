/*
 * One IF_DATA entry, named by type, with its instance tree and text form; GetAddress takes the
 * address by ref and returns a bool.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
  public interface IIfDataObject
  {
    string TypeName { get; }

    IIfDataInstance IfDataInstance { get; }

    IIfDataObject Clone();

    string GetBlobText(string prefix, uint significantDigitsForDouble, int indent);

    bool GetAddress(ref uint address);
  }
}
