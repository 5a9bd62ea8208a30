namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// The type of a section entry.
    /// </summary>
    public interface ISectionEntryType : IEntryType
    {
    }
}
