namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class models a function in the debug information.
    /// </summary>
    public class Function : IFunction
    {
        /// <summary>
        /// Creates a new instance of the Function class.
        /// </summary>
        /// <param name="name">Name of function</param>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="parentScope">Parent</param>
        /// <param name="anonymous">Parameter, that is set to true,
        /// when the function is an anonymous function.</param>
        public Function(string name, ulong uniqueId, IScope parentScope, bool anonymous)
        {
            // This overload leaves FunctionType and CompileUnit null, which the properties
            // document as "if known".
            this.Name = name;
            this.NameOfScope = name;
            this.UniqueId = uniqueId;
            this.ParentScope = parentScope;
            // Scope is given the parent scope too, so Scope and ParentScope always refer to the
            // same object for every Function.
            this.Scope = parentScope;
            // Size has no setter, so this constructor and the others fix it at 0 for every
            // instance.
            this.Size = 0;
            this.Anonymous = anonymous;
        }

        /// <summary>
        /// Creates a new instance of the Function class.
        /// </summary>
        /// <param name="name">Name of function</param>
        /// <param name="functionType">Function type of the function
        /// (Which need to be different from the type in (entry) type property),
        /// that defines all attributes even those which are not that
        /// important for the definition of resulting variable.</param> 
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="parentScope">Parent</param>
        /// <param name="anonymous">Parameter, that is set to true,
        /// when the function is an anonymous function.</param>
        public Function(string name, IFunctionType functionType, ulong uniqueId, IScope parentScope, bool anonymous)
        {
            // This overload leaves CompileUnit null; Trace prints "-" for it.
            this.Name = name;
            this.NameOfScope = name;
            this.FunctionType = functionType;
            this.UniqueId = uniqueId;
            this.ParentScope = parentScope;
            this.Scope = parentScope;
            this.Size = 0;
            this.Anonymous = anonymous;
        }

        /// <summary>
        /// Creates a new instance of the Function class.
        /// </summary>
        /// <param name="name">Name of function</param>
        /// <param name="functionType">Function type of the function
        /// (Which need to be different from the type in (entry) type property),
        /// that defines all attributes even those which are not that
        /// important for the definition of resulting variable.</param> 
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="parentScope">Parent</param>
        /// <param name="compileUnit">The compile unit the function
        /// belongs to.</param>
        /// <param name="anonymous">Parameter, that is set to true,
        /// when the function is an anonymous function.</param>
        public Function(string name, IFunctionType functionType, ulong uniqueId, IScope parentScope, ICompileUnit compileUnit, bool anonymous)
        {
            this.Name = name;
            this.NameOfScope = name;
            this.FunctionType = functionType;
            this.UniqueId = uniqueId;
            this.ParentScope = parentScope;
            this.Scope = parentScope;
            this.Size = 0;
            this.CompileUnit = compileUnit;
            this.Anonymous = anonymous;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the function.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the size of the code of the function.
        /// </summary>
        public ulong Size { get; }

        /// <summary>
        /// Gets the pointer to the scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Parameter, that is set to true, when the function is an anonymous function.
        /// </summary>
        public bool Anonymous { get; }

        /// <summary>
        /// Gets the parent scope.
        /// </summary>
        public IScope ParentScope { get; }

        /// <summary>
        /// Gets the name of the scope.
        /// </summary>
        public string NameOfScope { get; }

        /// <summary>
        /// Gets a value indicating whether this scope is the global one or not
        /// </summary>
        public bool IsGlobalScope => false;

        /// <summary>
        /// Gets the function type of this function, if known.
        /// </summary>
        public IFunctionType FunctionType { get; }

        /// <summary>
        /// Gets the compile unit where the function belongs to, if known.
        /// </summary>
        public ICompileUnit CompileUnit { get; }

        /// <summary>
        /// Writes diagnostic data about this Function to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            // When tracing is inactive, nothing is written and sw is never touched, so a null
            // writer passes silently in that case.
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            // The braces in the Begin and End lines bracket this function's block when traces of
            // nested objects are mixed in one output.
            sw.WriteLine("{ Begin of Trace of Function ===");

            // For example, Name "f", UniqueId 7 and no compile unit give "Name: f, UniqueId: 7,
            // CompileUnit: -".
            string message = string.Format("Name: {0}, UniqueId: {1}, CompileUnit: {2}", this.Name, this.UniqueId, this.CompileUnit != null ? this.CompileUnit.Name : "-");
            sw.WriteLine(message);

            sw.WriteLine("} End of Trace of Function ===");
        }

        /// <summary>
        /// Writes diagnostic data about this Function to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // Depths 0 through 10 are traced and 11 or more write nothing. The depth is not passed
            // on, because a Function traces no nested objects.
            if (depth > 10)
            {
                return;
            }

            this.Trace(sw);
        }
    }
}
