namespace Vector.MCD.LinkMap.Contract.Interfaces
{
    /// <summary>Receives a message of a reader.</summary>
    public delegate void SignalErrorDelegate(ErrorSeverity severity, uint errorCode, string additionalInfo, string errorText);

    /// <summary>Receives the progress of a reader.</summary>
    public delegate void SetProgressValueDelegate(int progress);

    /// <summary>Receives the range of the progress values of a reader.</summary>
    public delegate void SetProgressIntervalDelegate(int progressMin, int progressMax);

    /// <summary>Receives the text of the action that a reader performs.</summary>
    public delegate void SetProgressTextDelegate(string text);

    /// <summary>
    /// A reader that reports its messages and its progress through callbacks.
    /// The callbacks are delegates, so that the reader invokes them and its users bind them with +=.
    /// </summary>
    public interface IProgressNotifier
    {
        /// <summary>
        /// Binding with += reads this property, combines the delegates and writes the result back,
        /// so several handlers chain; assigning with = replaces every handler bound so far.
        /// </summary>
        SignalErrorDelegate SignalErrorCallback { get; set; }

        SetProgressValueDelegate SetProgressValueCallback { get; set; }

        /// <summary>
        /// The range set here is the one that later values passed to SetProgressValueCallback refer
        /// to.
        /// </summary>
        SetProgressIntervalDelegate SetProgressIntervalCallback { get; set; }

        SetProgressTextDelegate SetProgressTextCallback { get; set; }
    }
}
