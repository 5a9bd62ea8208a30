namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System.IO;

    /// <summary>
    /// This class models a namespace in the symbol structure in the debug information.
    /// </summary>
    public class Namespace : INamespace
    {
        /// <summary>
        /// Creates a new instance of the Namespace class.
        /// </summary>
        /// <param name="name">Name of the namespace</param>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="parentScope">Parent</param>
        public Namespace(string name, ulong uniqueId, IScope parentScope)
        {
            // The name is stored only as NameOfScope. There is no separate Name property here.
            this.NameOfScope = name;
            this.UniqueId = uniqueId;
            this.ParentScope = parentScope;
            // This starts as false and, unlike the other scopes shown, can be set later. A
            // namespace becomes the global scope only through that setter.
            this.IsGlobalScope = false;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the parent scope.
        /// </summary>
        public IScope ParentScope { get; }

        /// <summary>
        /// Gets the name of the scope.
        /// </summary>
        public string NameOfScope { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this scope is the global one or not
        /// </summary>
        public bool IsGlobalScope { get; set; }

        /// <summary>
        /// Writes diagnostic data about this Namespace to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of Namespace ===");

            // NameOfScope is printed under the label "Name".
            string message = string.Format("Name: {0}, UniqueId: {1}", this.NameOfScope, this.UniqueId);
            sw.WriteLine(message);

            sw.WriteLine("} End of Trace of Namespace ===");
        }

        /// <summary>
        /// Writes diagnostic data about this NameSpace to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // A namespace trace does not recurse, so the cap only mirrors the other types.
            if (depth > 10)
            {
                return;
            }

            this.Trace(sw);
        }
    }
}
