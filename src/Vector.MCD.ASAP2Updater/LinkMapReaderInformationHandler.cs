/*
 * Adapts link map reader callbacks to the tool set's common information handler. Each reader
 * message gets an ErrorType from its severity and is forwarded, while action text and progress
 * pass straight through. HasCanceled always answers false.
 */
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.LinkMap.Contract.Interfaces;
using Vector.MCD.LinkMap.SymbolsProvider;

namespace Vector.MCD.ASAP2Updater
{
    /// <summary>
    /// This object is filled from the linker map handler with information and is called
    /// from the Linker map handler to report back information.
    /// </summary>
    class LinkMapReaderInformationHandler : IInformationHandler
    {
        /// <summary>
        /// Every message, action and progress call is forwarded to this handler; it is set once in
        /// the constructor.
        /// </summary>
        private readonly Vector.MCD.ASAP2ToolSet.Common.InformationHandler mInformationHandler;

        internal LinkMapReaderInformationHandler(Vector.MCD.ASAP2ToolSet.Common.InformationHandler informationHandler)
        {
            mInformationHandler = informationHandler;
        }

        public void OnMessage(ErrorSeverity severity, uint errorCode, string additionalInfo, string message)
        {
            // Any severity that the switch does not list keeps this Information value.
            ErrorType type = ErrorType.Information;
            switch (severity)
            {
                case ErrorSeverity.Exception:
                    type = ErrorType.Error;
                    break;
                case ErrorSeverity.Fatal:
                    type = ErrorType.Information;
                    break;
                case ErrorSeverity.Error:
                    type = ErrorType.Information;
                    break;
                case ErrorSeverity.Warning:
                    type = ErrorType.Warning;
                    break;
            }
            // Suppress certain info messages
            if (type == ErrorType.Information && message.ToLower().Contains("msdia140"))
            {
                // The text match is case-insensitive through ToLower. It only applies after the
                // severity has been mapped to Information, so messages mapped to Warning or Error
                // still get through.
                return;
            }
            mInformationHandler.CreateMessage(type, message);
        }

        public void OnAction(string actionText)
        {
            mInformationHandler.OnAction(actionText);
        }

        public void OnProgress(int percent)
        {
            // The first argument is always a fixed 100, and the reader's percent value goes
            // second.
            mInformationHandler.OnProgress(100, percent);
        }

        public bool HasCanceled()
        {
            return false;
        }
    }
}
