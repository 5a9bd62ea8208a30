using System.Collections.Generic;

namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// An entry type of a function type.
    /// </summary>
    public interface IFunctionType : IEntryType
    {
        /// <summary>
        /// Delivers the return type of a function.
        /// </summary>
        IEntryType ReturnType { get; }

        /// <summary>
        /// Delivers a list with optional parameter types of a function.
        /// If there are not parameters the list will be empty.
        /// </summary>
        List<IEntryType> ParameterTypes { get; }
    }
}
