/*
 * Reports messages and progress to the console or to a log file. OnMessage filters, counts and
 * formats each EventMessage and writes it through one shared StreamWriter, which is created for
 * standard output on first use. SetLogFileName replaces that writer, so messages after that call
 * go to the file. OnAction, OnProgress and Alive write straight to the console, and the latter two
 * restore the cursor so their output is overwritten in place.
 */
using System.Collections.Generic;
using System.IO;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2ToolSet.Common
{
    internal enum MessageSortOrder
    {
        Default = 0,
        ErrorNumber = 1
    };

    // Helper class for information feedback on console sysout
    // and information feedback in logfile
    internal class InformationHandler : IInformation
    {
        private readonly string mComponentId;
        private int ErrorCount { get; set; }
        private int WarningCount { get; set; }
        private string LogFileName { get; }
        private StreamWriter StreamWriter { get; set; }
        private short AliveIndex { get; set; }
        private List<string> AliveSymbols { get; }

        private bool CheckForDuplicateMessages { get; }

        public List<EventMessage> ErrorMessages { get; set; }
        // set this information to true to avoid unresolved reference errors
        public bool AvoidUnresolvedReferenceError { get; set; }

        internal bool HasErrors
        {
            get { return ErrorCount > 0; }
        }

        internal bool HasWarnings
        {
            get { return WarningCount > 0; }
        }

        protected internal bool ShowProgress { get; set; }

        internal InformationHandler(string componentId)
        {
            mComponentId = componentId;
            ErrorCount = 0;
            WarningCount = 0;
            LogFileName = null;
            StreamWriter = null;
            ErrorMessages = new List<EventMessage>();
            AliveIndex = 0;
            AliveSymbols = new List<string> { "|", "/", "-", "\\" };
            ShowProgress = true;
            AvoidUnresolvedReferenceError = false;
            CheckForDuplicateMessages = false;
        }

        internal void CreateMessage(ErrorType errorType, string message)
        {
            // Uses error code 0 and this handler's component id, and is counted and formatted like
            // any other message.
            OnMessage(new EventMessage(mComponentId, 00000, errorType, null, message));
        }

        public virtual void OnMessage(EventMessage eventMessage)
        {
            // Only DatabaseFactory messages with error code 1 are dropped, and they are neither
            // counted nor written.
            if (AvoidUnresolvedReferenceError)
                if (eventMessage.ComponentId.Equals(DatabaseFactory.ComponentId))
                    if (eventMessage.ErrorCode == 1)
                        return; // "unresolved reference to"-message

            // Streamwriter isn't initiated at constructor level: otherwise the constructor hangs every so often for a period of +/- 1 second...
            if (StreamWriter == null)
            {
                StreamWriter = new StreamWriter(System.Console.OpenStandardOutput());
            }

            var lMessagePrefix = "";
            switch (eventMessage.ErrorType)
            {
                case ErrorType.Error:
                    lMessagePrefix = "<ERROR> ";
                    // The counters back HasErrors and HasWarnings; types other than the three
                    // listed get no prefix.
                    ErrorCount++;
                    break;
                case ErrorType.Warning:
                    lMessagePrefix = "<WARNING> ";
                    WarningCount++;
                    break;
                case ErrorType.Information:
                    lMessagePrefix = "<INFORMATION> ";
                    break;
                default:
                    break;
            }
            // Escaping keeps each message on one line, so "a\nb" is written as a backslash and n.
            // The result also replaces the caller's Message.
            lMessagePrefix += eventMessage.Message.Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
            eventMessage.Message = lMessagePrefix;
            StreamWriter.WriteLine(lMessagePrefix);
            // Flushing makes each line appear before any later direct console output.
            StreamWriter.Flush();
        }

        public void OnAction(string actionText)
        {
            System.Console.WriteLine("");
            // No newline is written, so progress and alive symbols follow the action text on the
            // same line.
            System.Console.Write(actionText);
        }

        public void OnProgress(int totalCount, int concludeCount)
        {
            if (ShowProgress)
            {
                var lSavedLeftPosition = System.Console.CursorLeft;
                var lSavedTopPosition = System.Console.CursorTop;
                // For 25 of 200, 25/200*100 = 12.5 truncates to 12; a total of zero shows 100.
                ushort progressValue = (totalCount > 0) ? (ushort)((double)concludeCount / totalCount * 100d) : (ushort)(100);
                // Trailing spaces blank out leftovers of a longer earlier value.
                System.Console.Write("  " + progressValue + "%                ");
                System.Console.SetCursorPosition(lSavedLeftPosition, lSavedTopPosition);
            }
        }


        public void Alive()
        {
            if (ShowProgress)
            {
                // The index is advanced before use and wraps after 3, so successive calls show
                // "/", "-", "\", "|" and then repeat.
                AliveIndex++;
                if (AliveIndex >= 4) AliveIndex = 0;

                var lSavedLeftPosition = System.Console.CursorLeft;
                var lSavedTopPosition = System.Console.CursorTop;
                System.Console.Write(AliveSymbols[AliveIndex]);
                System.Console.SetCursorPosition(lSavedLeftPosition, lSavedTopPosition);
            }
        }

        internal bool SetLogFileName(string logfileName) //"logfile.txt"
        {
            try
            {
                // false makes the writer overwrite the file instead of appending to it.
                StreamWriter = new StreamWriter(logfileName, false);
            }
            catch (System.Exception)
            {
                // We can't get the Message event via the calling function: the log file is not opened...
            }

            // If opening failed and no writer existed yet, output falls back to the console and
            // false is returned.
            if (StreamWriter == null)
            {
                StreamWriter = new StreamWriter(System.Console.OpenStandardOutput());
                return false;
            }
            return true;
        }
    }
}
