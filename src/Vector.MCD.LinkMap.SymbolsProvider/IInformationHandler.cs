using Vector.MCD.LinkMap.Contract.Interfaces;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// Receives the messages, actions and progress of the linker map reading.
    /// </summary>
    public interface IInformationHandler
    {
        void OnMessage(ErrorSeverity severity, uint errorCode, string additionalInfo, string message);

        void OnAction(string actionText);

        /// <summary>
        /// LinkerMapFileReader calls this only when the percentage differs from the last one sent.
        /// </summary>
        void OnProgress(int percent);

        bool HasCanceled();
    }
}
