/*
 * Extends an action with sub-items that are queried at run time and each formatted as text.
 */
using System.Collections.Generic;

namespace PelteRia.Utility.Base.Action
{
    public interface IDynamicSubItemAction : IAction
    {
        IEnumerable<object> QuerySubItems();

        string Format(object o);
    }
}
