namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System;
    using System.IO;

    /// <summary>
    /// This class models a typedef symbol in the debug information.
    /// </summary>
    public class TypedefEntryType : ITypedef
    {
        /// <summary>
        /// Creates a new instance of the TypedefEntryType class.
        /// </summary>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="aliasName">Name of the alias</param>
        /// <param name="refType">Type, that has been aliased</param>
        /// <param name="parentScope">Parent</param>
        public TypedefEntryType(ulong uniqueId, string aliasName, IEntryType refType, IScope parentScope)
        {
            // Size and Trace both read RefType, and Scope is part of the symbol tree, so both are
            // rejected when null. aliasName is not checked.
            if (refType == null)
            {
                throw new ArgumentNullException("refType");
            }

            if (parentScope == null)
            {
                throw new ArgumentNullException("parentScope");
            }

            this.UniqueId = uniqueId;
            this.Name = aliasName;
            // Size forwards to RefType, so a typedef of a typedef resolves down the chain on each
            // read.
            this.RefType = refType;
            this.Scope = parentScope;
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the name of the typedef name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the size.
        /// </summary>
        public ulong Size => this.RefType.Size;

        /// <summary>
        /// Gets the pointer to the scope.
        /// </summary>
        public IScope Scope { get; }

        /// <summary>
        /// Gets a boolean flag, which is false, due to anonymous types can not
        /// be aliased.
        /// </summary>
        public bool Anonymous => false;

        /// <summary>
        /// Gets the type (entry type) which has been aliased by this typedef.
        /// </summary>
        public IEntryType RefType { get; }

        /// <summary>
        /// Writes diagnostic data about this TypedefEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of TyedefEntryType ===");
            string message = string.Format("Name: {0}, UniqueId: {1}", this.Name, this.UniqueId);

            sw.WriteLine(message);
            // Only the name and id of the referenced type are printed, with no recursion, so a
            // typedef chain cannot loop here.
            message = string.Format("ReferencedType: Name: {0}, UniqueId: {1}", this.RefType.Name, this.RefType.UniqueId);
            sw.WriteLine(message);

            sw.WriteLine("} End of Trace of TyedefEntryType ===");
        }

        /// <summary>
        /// Writes diagnostic data about this TypedefEntryType to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // The trace does not recurse, so the cap only mirrors the other types.
            if (depth > 10)
            {
                return;
            }

            this.Trace(sw);
        }
    }
}
