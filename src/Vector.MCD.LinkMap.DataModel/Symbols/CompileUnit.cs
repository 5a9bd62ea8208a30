namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    using System;
    using System.IO;

    /// <summary>
    /// This class models a compile unit in the symbol structure in the debug information.
    /// For details about compile units see DWARF3-Standard, chapter 3.1.
    /// </summary>
    public class CompileUnit : ICompileUnit
    {
        /// <summary>
        /// Creates a new instance of the CompileUnit class.
        /// </summary>
        /// <param name="name">Name  of the compile unit</param>
        /// <param name="uniqueId">Unique ID</param>
        /// <param name="parentScope">Parent</param>
        public CompileUnit(string name, ulong uniqueId, IScope parentScope)
        {
            // Name and NameOfScope hold the same string, because a compile unit is both a named
            // entry and a scope. Only Name feeds the path-derived properties below.
            this.Name = name;
            this.NameOfScope = name;
            this.UniqueId = uniqueId;

            this.ParentScope = parentScope;
        }

        /// <summary>
        /// Gets the name of the file containing the compile unit.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the filename of the file containing the compile unit.
        /// </summary>
        public string FileName
        {
            // For a name such as "/src/app/main.c", this gives FileName "main.c",
            // FileNameWithoutExtension "main" and Directory "/src/app".
            get
            {
                try
                {
                    // If Path cannot parse the name, this falls back to the full Name so the
                    // getter never throws.
                    return Path.GetFileName(this.Name);
                }
                catch (Exception)
                {
                    return this.Name;
                }
            }
        }

        /// <summary>
        /// Gets the filename without its extension  of the file containing the compile unit.
        /// </summary>
        public string FileNameWithoutExtension
        {
            get
            {
                try
                {
                    return Path.GetFileNameWithoutExtension(this.Name);
                }
                catch (Exception)
                {
                    return this.Name;
                }
            }
        }

        /// <summary>
        /// Gets the filename without the filename of the file
        /// containing the compile unit.
        /// </summary>
        public string Directory
        {
            get
            {
                try
                {
                    return Path.GetDirectoryName(this.Name);
                }
                catch (Exception)
                {
                    // Unlike the two file-name getters, this falls back to an empty string rather
                    // than the raw Name.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        public ulong UniqueId { get; }

        /// <summary>
        /// Writes diagnostic data about this CompileUnit to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        public void Trace(TextWriter sw)
        {
            // When tracing is off, this returns before anything is written to sw.
            if (!Vector.MCD.LinkMap.DataModel.Trace.Tracing.IsActive)
            {
                return;
            }

            sw.WriteLine("{ Begin of Trace of CompileUnit ===");

            string message = string.Format("Name: {0}, UniqueId: {1}", this.Name, this.UniqueId);
            sw.WriteLine(message);

            sw.WriteLine("} End of Trace of CompileUnit ===");
        }

        /// <summary>
        /// Writes diagnostic data about this CompileUnit to the specified <see cref="TextWriter"/> parameter sw.
        /// </summary>
        /// <param name="sw">Text writer, the diagnostic messages are written to</param>
        /// <param name="depth">Depth for writing nested/recursive structures</param>
        public void Trace(TextWriter sw, int depth)
        {
            // A compile unit traces nothing nested, so the depth cap only keeps this overload
            // consistent with the other symbol types.
            if (depth > 10)
            {
                return;
            }

            this.Trace(sw);
        }

        public IScope ParentScope { get; }

        /// <summary>
        /// Gets the name of the scope.
        /// </summary>
        public string NameOfScope { get; }

        /// <summary>
        /// Gets a value indicating whether this scope is the global one or not
        /// </summary>
        public bool IsGlobalScope => false;
    }
}
