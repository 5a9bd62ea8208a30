/*
 * Receives errors, each given as a numeric code, a name and a message.
 */
namespace PelteRia.Utility.FormulaParser.Interface
{
    public interface ICallback
    {
        void OnError(int error, string name, string message);
    }
}
