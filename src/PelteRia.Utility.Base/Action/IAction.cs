/*
 * Describes a command: its identity, display text and icon, enabled and availability state with a
 * change event, and the handler that executes it.
 */
using System;
using System.Drawing;

namespace PelteRia.Utility.Base.Action
{
    public interface IAction
    {
        String Id { get; }

        String Name { get; }

        Boolean IsEnabled { get; }

        Boolean IsAvailable { get; }

        event System.Action AvailabilityChanged;

        Icon Icon { get; }

        String Description { get; }

        void OnExecute(object sender, ActionEventArgs e);
    }
}
