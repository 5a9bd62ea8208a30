namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// This class models a function type in the debug information, that is e.g.
    /// the function type of the destructor of a class.
    /// </summary>
    public class FunctionType : IFunctionType
    {
        /// <summary>
        /// Creates a new instance of the FunctionType class.
        /// </summary>
        /// <param name="returnType">The return type of the function type.</param>
        /// <param name="parameterList">A list of all parameters.</param>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="scope">The scope.</param>
        public FunctionType(IEntryType returnType, List<IEntryType> parameterList, ulong uniqueId, IScope scope)
        {
            this.UniqueId = uniqueId;
            this.ReturnType = returnType;
            // The list reference is stored as given. Later changes by the caller show through
            // ParameterTypes.
            this.ParameterTypes = parameterList;
            // Every function type has the same Name, so only UniqueId tells two of them apart.
            this.Name = "FunctionType";
            // A function type has no storage of its own, so its size is fixed at zero.
            this.Size = 0;
            this.Scope = scope;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the entry type.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the size of the variable, which is always zero.
        /// </summary>
        public ulong Size { get; }

        /// <summary>
        /// Gets the scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Gets a boolean flag whether the type is anonymous, always false
        /// for function types. That is only useful for enums, which might be
        /// anonymous.
        /// </summary>
        public bool Anonymous => false;

        /// <summary>
        /// Gets the return type of the function type.
        /// </summary>
        public IEntryType ReturnType { get; }

        /// <summary>
        /// Gets the list of all parameters of this function type object.
        /// </summary>
        public List<IEntryType> ParameterTypes { get; }

        /// <summary>
        /// Writes diagnostic data about this FunctionType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of FunctionType ===");

            string message = string.Format("Name: FunctionType-object, UniqueId: {0}", this.UniqueId);
            sw.WriteLine(message);
            // A null ReturnType is allowed and printed as a placeholder instead of throwing.
            sw.WriteLine("Return-Type: {0}", this.ReturnType != null ? this.ReturnType.Name : "<no return type>");
            sw.WriteLine("Number of Parameters {0}", this.ParameterTypes.Count);

            // Parameters are numbered from 1 in the trace output.
            int count = 1;
            foreach (IEntryType father in this.ParameterTypes)
            {
                message = string.Format("Obj-Id of Parameter {0}: {1}", count, father.UniqueId);
                sw.WriteLine(message);
                count++;
            }

            sw.WriteLine("} End of Trace of FunctionType ===");
        }

        /// <summary>
        /// Writes diagnostic data about this FunctionType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // The trace prints only parameter IDs and does not recurse, so the cap only mirrors
            // the other types.
            if (depth > 10)
            {
                return;
            }

            this.Trace(sw);
        }
    }
}
