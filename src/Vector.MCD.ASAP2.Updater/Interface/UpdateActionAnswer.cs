namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// The answer to the updater's question whether an action is performed.
    /// </summary>
    public enum UpdateActionAnswer
    {
        /// <summary>
        /// Yes is the only value and, being 0, also the default.
        /// </summary>
        Yes
    }
}
