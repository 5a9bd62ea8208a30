namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// Representing a lexical scope, starting at start of a file until and ends at the end of a file
    /// </summary>
    public interface ICompileUnit: IScope
    {
        /// <summary>
        /// Name of the compile unit
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Name of the file as defined within the ELF parsing level
        /// </summary>
        string FileName { get; }
        
        /// <summary>
        /// The FileName without any extension
        /// </summary>
        string FileNameWithoutExtension { get; }

        /// <summary>
        /// Directory of the file as defined within the ELF parsing level
        /// </summary>
        string Directory { get; }
    }
}
