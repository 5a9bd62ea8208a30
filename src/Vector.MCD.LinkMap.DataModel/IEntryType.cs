namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// Base interface for all variants of an entry type
    /// </summary>
    public interface IEntryType : ILmrObject
    {
        /// <summary>
        /// Gets the name of an entry type
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// The size of an entry type in bytes
        /// </summary>
        ulong Size { get; }

        /// <summary>
        /// The nesting scope of an entry type
        /// </summary>
        IScope Scope { get; }

        /// <summary>
        /// Defines if the type is anonymous (without a type name; false: has a type name)
        /// </summary>
        bool Anonymous { get; }
    }
}
