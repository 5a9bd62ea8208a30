namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// The actions that the updater asks about.
    /// </summary>
    public enum UpdateActionType
    {
    }
}
