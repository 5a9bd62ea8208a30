namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// Whether an update of the updater settings is performed.
    /// </summary>
    public enum PerformanceType
    {
        /// <summary>
        /// None is the only value and, being 0, also the default.
        /// </summary>
        None
    }
}
