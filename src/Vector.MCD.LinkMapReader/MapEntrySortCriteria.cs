namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// The orders in which the entries of a map file can be listed.
    /// </summary>
    public enum MapEntrySortCriteria
    {
        /// <summary>
        /// Values are implicit, 0 to 3; reordering the members changes the numbers stored or passed
        /// elsewhere.
        /// </summary>
        MapfileSortHierarchy,
        MapfileSortCreationOrder,
        MapfileSortName,
        MapfileSortAddress
    }
}
