namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A member of a class consisting of a static member entry.
    /// Using C++ the containing entry type of this member is a ClassEntryType.
    /// </summary>
    public interface IMemberStaticDataEntry : IDataEntry
    {
        /// <summary>
        /// A static member entry refers typically to a parent that in C++ would
        /// be a class entry type.
        /// </summary>
        IClassEntryType Parent { get; }
    }
}
