namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A type that can underlie another one: a base type, or an unknown type of a given size.
    /// </summary>
    public interface IUnderlyingType : IEntryType
    {
    }
}
