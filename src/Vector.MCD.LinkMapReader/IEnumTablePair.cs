namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// A value and its text in an enumeration table.
    /// </summary>
    public abstract class IEnumTablePair
    {
    }
}
