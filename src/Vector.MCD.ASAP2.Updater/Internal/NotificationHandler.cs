/*
 * Collects the updater's side effects: it forwards messages and throttled progress to the
 * IInformation handler, and it groups changed objects by modification type.
 */
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Updater.Interface;
using ErrorCode = Vector.MCD.ASAP2.Updater.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Updater.Internal
{
    internal class NotificationHandler
    {
        private readonly IInformation mInformationHandler;

        internal Dictionary<ItemModificationType, HashSet<object>> ModifiedItems { get; set; }

        internal NotificationHandler(IInformation informationHandler)
        {
            ModifiedItems = new Dictionary<ItemModificationType, HashSet<object>>();
            mInformationHandler = informationHandler;
        }

        /// <summary>
        /// Progress goes out only on every 50th step; for example, a count going from 49 to 50
        /// reports 50, while 51 through 99 report nothing.
        /// </summary>
        internal void UpdateProgress(int totalNumber, ref int concludeNumber)
        {
            concludeNumber++;
            if ((concludeNumber % 50) == 0) {
                mInformationHandler.OnProgress(totalNumber, concludeNumber);
            }
        }

        internal void ErrorMessage(ErrorType errorType, ErrorCode errorCode, INamedBaseItem item, string message ) // Error, Warnung, Info
        {
            // The error code is cast to uint and tagged with the updater component id.
            mInformationHandler.OnMessage(new EventMessage(UpdaterFactory.ComponentId, (uint) errorCode, errorType, item, message));
        }

        /// <summary>
        /// The HashSet keeps each item once per modification type. Nothing is recorded if
        /// ModifiedItems has been set to null.
        /// </summary>
        internal void AddModifiedItem(object item, ItemModificationType modificationType)
        {
            if (ModifiedItems != null) {
                if (!ModifiedItems.ContainsKey(modificationType)) {
                    ModifiedItems.Add(modificationType, new HashSet<object>());
                }
                ModifiedItems[modificationType].Add(item);
            }
        }
    }
}
