namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// Asks the user of the updater whether an action is performed.
    /// </summary>
    public interface IUpdateCallback
    {
        /// <summary>
        /// The returned answer decides whether the updater goes on with the action.
        /// </summary>
        UpdateActionAnswer CanPerformAction(UpdateActionType actionType, string message);
    }
}
