/*
 * Converts an object of type T to and from XML text.
 */
namespace PelteRia.Utility.Base.Settings
{
    public interface IXmlData<T>
    {
        T FromStringXml(string xmlText);

        string ToStringXml();
    }
}
