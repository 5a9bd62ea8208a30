using PelteRia.Utility.FormulaParser.Interface;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Writer.Internal
{
    /// <summary>
    /// Callback interface to be called from the FormulaParser
    /// </summary>
    internal class FormulaParserCallback : ICallback
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="informationHandler">Information handler</param>
        internal FormulaParserCallback(IInformation informationHandler)
        {
            mInformationHandler = informationHandler;
        }

        /// <summary>
        /// Callback for errors
        /// </summary>
        /// <param name="error">Error id</param>
        /// <param name="name">Variable name</param>
        /// <param name="message">Message</param>
        public void OnError(int error, string name, string message)
        {
            // The parser's error id is reported as the event code under the formula component id,
            // and the variable name is not passed on. A negative id wraps in the uint cast: -1
            // becomes 4294967295.
            mInformationHandler.OnMessage(new EventMessage(FormulaFactory.ComponentId, (uint)error, ErrorType.Error, null, message));
        }

        /// <summary>
        /// <see cref="IInformation"/> service for errors and warnings 
        /// </summary>
        private readonly IInformation mInformationHandler;
    }
}
