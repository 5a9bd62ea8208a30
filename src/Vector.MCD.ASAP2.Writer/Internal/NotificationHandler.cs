using System;
using System.Threading;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Writer.Interface;
using ErrorCode = Vector.MCD.ASAP2.Writer.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Writer.Internal
{
    /// <summary>
    /// The notification handler is used to store and retrieve notification methods, return codes, ...
    /// </summary>
    internal class NotificationHandler
    {
        internal NotificationHandler(IInformation informationHandler)
        {
            // All messages and progress from this instance go to this one handler, so it has to be
            // non-null before any method is called.
            InformationHandler = informationHandler;
        }

        /// <summary>
        /// <see cref="IInformation"/> service for errors and warnings 
        /// </summary>
        private IInformation InformationHandler { get; }

        /// <summary>
        /// Cancellation Token
        /// </summary>
        internal CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Error handling function
        /// </summary>
        /// <param name="errorCode">Error code</param>
        /// <param name="item">Item that causes the error</param>
        /// <param name="message">Error message</param>
        /// <param name="ex">Exception</param>
        internal void ErrorMessage(ErrorCode errorCode, INamedBaseItem item, string message, Exception ex = null)
        {
            // The exception is attached to the event only for errors. Warnings and information
            // messages never carry one.
            InformationHandler.OnMessage(new EventMessage(WriterFactory.ComponentId, (uint)errorCode, ErrorType.Error, item, message) { Exception = ex });
        }

        /// <summary>
        /// Information handling function
        /// </summary>
        /// <param name="errorCode">Error code</param>
        /// <param name="item">Item that causes the error</param>
        /// <param name="message">Error message</param>
        internal void InformationMessage(ErrorCode errorCode, INamedBaseItem item, string message)
        {
            InformationHandler.OnMessage(new EventMessage(WriterFactory.ComponentId, (uint)errorCode, ErrorType.Information, item, message));
        }

        /// <summary>
        /// Method to initialize progress call back
        /// </summary>
        /// <param name="totalNumber">Total number of notification events</param>
        /// <param name="concludeNumber">Consecutively number of notification events</param>
        /// <param name="action">Action</param>
        internal void InitProgress(int totalNumber, out int concludeNumber, string action)
        {
            // The counter starts at zero so that UpdateProgress counts from the first item. Its
            // first report comes at 100.
            concludeNumber = 0;
            InformationHandler.OnAction(action);
            // Zero progress is reported first, so the listener knows the total before any item is
            // counted.
            InformationHandler.OnProgress(totalNumber, 0);
        }

        /// <summary>
        /// Method to update progress call back
        /// </summary>
        /// <param name="totalNumber">Total number of notification events</param>
        /// <param name="concludeNumber">Consecutively number of notification events</param>
        internal void UpdateProgress(int totalNumber, ref int concludeNumber)
        {
            // Cancellation is checked before counting, so a cancelled run throws
            // OperationCanceledException without advancing the counter. A token that was never set
            // never cancels.
            CancellationToken.ThrowIfCancellationRequested();

            concludeNumber++;
            // Only every 100th item is reported, to limit callbacks. With a total of 250, reports
            // come at 100 and 200, and the last 50 items produce no report here.
            if (concludeNumber % 100 == 0)
            {
                InformationHandler.OnProgress(totalNumber, concludeNumber);
            }
        }

        /// <summary>
        /// Warning handling function
        /// </summary>
        /// <param name="errorCode">Error code</param>
        /// <param name="item">Item that causes the error</param>
        /// <param name="message">Error message</param>
        internal void WarningMessage(ErrorCode errorCode, INamedBaseItem item, string message)
        {
            InformationHandler.OnMessage(new EventMessage(WriterFactory.ComponentId, (uint)errorCode, ErrorType.Warning, item, message));
        }
    }
}
