namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A function which is defined in the specified compile unit context.
    /// </summary>
    public interface IFunction : IEntryType, IScope
    {
        /// <summary>
        /// The type of a function.
        /// </summary>
        IFunctionType FunctionType { get; }
       
        /// <summary>
        /// A function is a scope, this property reveals
        /// the enclosing compile unit of this scope.
        /// </summary>
        ICompileUnit CompileUnit { get; }
    }
}
