/*
 * An IF_DATA node carrying a text value that can be read and replaced.
 */
namespace Vector.MCD.ASAP2.DataModel.Interface
{
	public interface IIfDataString : IIfDataInstance
	{
		string Text { get; set; }
	}
}
