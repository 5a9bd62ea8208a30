using System;

namespace PelteRia.Utility.Base.Action
{
    /// <summary>
    /// Event data of an action's execution.
    /// </summary>
    public class ActionEventArgs : EventArgs
    {
    }
}
