namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// Error codes of reading a linker map file.
    /// </summary>
    public enum MapFileCreationResult : uint
    {
        /// <summary>
        /// No member is 0, so default(MapFileCreationResult) names no error code.
        /// </summary>
        NoVariableInformationAvailable = 1,
        ExceptionOccurs = 2
    }
}
