namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// The top interface class of all other LMR interface classes.
    /// </summary>
    public interface ILmrObject
    { 
        /// <summary>
        /// A unique id that allows to identify a LMR object
        /// </summary>
        ulong UniqueId { get; }
    }
}
