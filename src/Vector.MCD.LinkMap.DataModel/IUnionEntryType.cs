namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A union type.
    /// </summary>
    public interface IUnionEntryType : IUdtBaseEntryType
    {
    }
}
