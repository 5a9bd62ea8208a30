using System;
using System.Collections.Generic;
using System.Threading;

using Vector.MCD.ASAP2.DataModel.Interface;

using Resources = Vector.MCD.ASAP2.DataModel.Properties.Resources;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Class for handling the notifications for the Import and Export.
    /// </summary>
    internal class NotificationHandler
    {
        #region API

        /// <summary>
        /// Cancellation token for the import/export.
        /// </summary>
        internal CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Representing Types of message in the database returned by the <see cref="T:IDatabase" />
        /// </summary>
        internal ErrorType ErrorTypeForUnresolvedReference { get; set; }

        /// <summary>
        /// Modified Items to be added to the messages.
        /// </summary>
        internal Dictionary<ItemModificationType, HashSet<object>> ModifiedItems { get; set; }

        #endregion API

        #region constructor

        /// <summary>
        /// Constructor of the NotificationHandler class.
        /// </summary>
        /// <param name="informationHandler">The information handler (i.e. the information interface).</param>
        internal NotificationHandler(IInformation informationHandler)
        {
            // ModifiedItems may later be set to null. AddModifiedItem then ignores new items
            // instead of throwing.
            ModifiedItems = new Dictionary<ItemModificationType, HashSet<object>>();
            InformationHandler = informationHandler;
        }

        #endregion constructor

        #region internal implementation

        #region public methods

        /// <summary>
        /// Adds a modified item to the list of items that were modified.
        /// </summary>
        /// <param name="item">The modified object.</param>
        /// <param name="modificationType">Type of the modification.</param>
        internal void AddModifiedItem(object item, ItemModificationType modificationType)
        {
            if (null != ModifiedItems)
            {
                // There is one set per modification type, so adding the same item twice records it
                // only once.
                if (!ModifiedItems.ContainsKey(modificationType))
                    ModifiedItems.Add(modificationType, new HashSet<object>());
                ModifiedItems[modificationType].Add(item);
            }
        }

        /// <summary>
        /// Pushes error messages to the <see cref="Interface.IInformation" />
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="item">Element name for which message is triggered.</param>
        /// <param name="text">Info text which shows the error.</param>
        /// <param name="ex">An exception with additional information, may be <c>null</c>.</param>
        internal void ErrorMessage(ErrorCode errorCode, INamedBaseItem item, string text, Exception ex = null)
        {
            // Only unresolved references use the configurable severity. Every other code is
            // reported as Error.
            var errorType = errorCode == ErrorCode.UnresolvedReference ? ErrorTypeForUnresolvedReference : ErrorType.Error;
            var message = new EventMessage(DatabaseFactory.ComponentId, (uint)errorCode, errorType, item, text)
            {
                Exception = ex
            };
            InformationHandler.OnMessage(message);
        }

        /// <summary>
        /// Pushes informational messages to the <see cref="Interface.IInformation" />
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="item">The item.</param>
        /// <param name="message">The message.</param>
        internal void InformationMessage(ErrorCode errorCode, INamedBaseItem item, string message)
        {
            InformationHandler.OnMessage(new EventMessage(DatabaseFactory.ComponentId, (uint)errorCode, ErrorType.Information, item, message));
        }

        /// <summary>
        /// Resets then starts the progress bar.
        /// </summary>
        /// <param name="totalNumber">Expected total number of elements.</param>
        /// <param name="concludeNumber">Consumed number of elements.</param>
        /// <param name="action"></param>
        internal void InitProgress(int totalNumber, out int concludeNumber, string action)
        {
            // The counter is reset and progress is reported at 0 before any work starts.
            concludeNumber = 0;
            InformationHandler.OnAction(action);
            InformationHandler.OnProgress(totalNumber, 0);
        }

        /// <summary>
        /// Stop if canceled and/or update the progress (without any cancellation).
        /// </summary>
        /// <param name="totalNumber">Total number of elements.</param>
        /// <param name="concludeNumber">Consumed number of elements.</param>
        /// <param name="showProgress">If true, the progress bar updates.</param>
        internal void UpdateProgress(int totalNumber, ref int concludeNumber, bool showProgress = true)
        {
            // Cancellation is checked before counting, so a cancelled call does not advance the
            // counter. A default token never cancels.
            CancellationToken.ThrowIfCancellationRequested();
            ++concludeNumber;
            // Progress is reported only on every 100th element. For example, with 250 elements it
            // is reported at 100 and 200, and the final 250 is not reported here.
            if (showProgress && (concludeNumber % 100) == 0)
            {
                InformationHandler.OnProgress(totalNumber, concludeNumber);
            }
        }

        /// <summary>
        /// Pushes warning messages to the <see cref="Interface.IInformation" />
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="item">The item.</param>
        /// <param name="message">The message.</param>
        internal void WarningMessage(ErrorCode errorCode, INamedBaseItem item, string message)
        {
            InformationHandler.OnMessage(new EventMessage(DatabaseFactory.ComponentId, (uint)errorCode, ErrorType.Warning, item, message));
        }

        #endregion public methods

        #region working fields

        /// <summary>
        /// Information handler.
        /// </summary>
        private IInformation InformationHandler { get; }

        #endregion working fields

        #endregion internal implementation
    }
}
