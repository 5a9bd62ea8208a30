using System;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
    /// <summary>
    /// Contains all relevant information about events like warning and errors for which no exceptions are thrown.
    /// </summary>
    public class EventMessage
    {
        /// <summary>
        /// Constructor for an error message object
        /// </summary>
        /// <param name="componentId">The component identifier string.</param>
        /// <param name="errorCode">The error code</param>
        /// <param name="errorType">The type of information (Info, Warning, Error)</param>
        /// <param name="item">The item to which the error is related.</param>
        /// <param name="message">The message that describes the event</param>
        public EventMessage(string componentId, uint errorCode, ErrorType errorType, INamedBaseItem item, string message)
        {
            // Exception starts as null and Time is stamped here. Time records when the message
            // object was built, not when it is later reported.
            ComponentId = componentId;
            ErrorCode = errorCode;
            ErrorType = errorType;
            Object = item;
            Message = message;
            Exception = null;
            // DateTime.Now gives local time, not UTC.
            Time = DateTime.Now;
        }

        /// <summary>
        /// Converts the event into a string representation.
        /// </summary>
        /// <returns>The string representation of the event</returns>
        public override string ToString()
        {
            // The object part is appended only when an item is set, e.g. "ASAP2Database-12:
            // [Warning] text (ObjectType/Name)". Without an item it ends after the message.
            if (Object != null)
                return string.Format("{0}-{1}: [{2}] {3} ({4}/{5})", ComponentId, ErrorCode, ErrorType, Message, Object.ObjectType, Object.Name);
            else
                return string.Format("{0}-{1}: [{2}] {3}", ComponentId, ErrorCode, ErrorType, Message);
        }

        //! Identifier for the component by which the error is reported.
        public string ComponentId { get; set; }
        //! Error code
        public uint ErrorCode { get; set; }
        //! Type of the error (Warning/Error)
        public ErrorType ErrorType { get; set; }
        //! Object to which the error is related.
        public INamedBaseItem Object { get; set; }
        //! Error message
        public string Message { get; set; }
        //! Time at which the event happened.
        public DateTime Time { get; set; }
        //! Possible exception that occurred as cause
        public Exception Exception { get; set; }
    }
}
