namespace Vector.MCD.LinkMap.Contract.Interfaces
{
    /// <summary>
    /// Severity of a message that a linker map reader signals.
    /// </summary>
    public enum ErrorSeverity
    {
        /// <summary>
        /// Implicit values run 0 to 3 in declaration order, so reordering renumbers them.
        /// </summary>
        Warning,
        Error,
        Fatal,
        Exception
    }
}
