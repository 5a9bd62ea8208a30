namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A type of which only the size is known.
    /// </summary>
    public interface IUnknownEntryType : IUnderlyingType
    {
    }
}
