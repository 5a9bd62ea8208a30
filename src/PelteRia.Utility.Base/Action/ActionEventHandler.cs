/*
 * Delegate signature for handlers that receive a sender and action event data.
 */
namespace PelteRia.Utility.Base.Action
{
    public delegate void ActionEventHandler(object sender, ActionEventArgs e);
}
