namespace Vector.MCD.LinkMap.DataModel.Trace
{
    /// <summary>
    /// Configuration of tracing.
    /// </summary>
    public static class Tracing
    {

        /// <summary>
        /// Specifies if tracing is active
        /// </summary>
        public static bool IsActive { get; set; }
    }
}
