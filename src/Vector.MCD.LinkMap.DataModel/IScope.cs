namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A scope interface.
    /// </summary>
    public interface IScope : ILmrObject
    {
        /// <summary>
        /// This property delivers the unique ID of an parent scope of a scope respective entry.
        /// </summary>
        IScope ParentScope { get; }

        /// <summary>
        /// Delivers the name of a scope as a string.
        /// </summary>
        string NameOfScope { get; }

        /// <summary>
        /// This property states if this scope is a global scope.
        /// </summary>
        bool IsGlobalScope { get; }
    }
}
