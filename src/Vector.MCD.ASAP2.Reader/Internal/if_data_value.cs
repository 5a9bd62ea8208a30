using System;

using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Reader.Interface;
using Vector.MCD.ASAP2.Reader.Properties;

namespace Vector.MCD.ASAP2.Reader.Internal
{
    /// <summary>
    /// A token with the file index and line it came from. Both constructors leave DoubleValue at 0
    /// and IntValue null, so numeric values must be set afterwards.
    /// </summary>
    internal class IfDataToken
    {
        /// <summary>
        /// Position-only token: TokenText stays null and TokenType Unknown until assigned.
        /// </summary>
        internal IfDataToken(uint lineNumber, ushort fileIndex)
        {
            TokenText = null;
            LineNumber = lineNumber;
            FileIndex = fileIndex;
            DoubleValue = 0;
            IntValue = null;
            TokenType = IfDataTokenType.Unknown;
        }

        internal IfDataToken(uint lineNumber, ushort fileIndex, string tokenText, IfDataTokenType tokenType)
        {
            TokenText = tokenText;
            LineNumber = lineNumber;
            FileIndex = fileIndex;
            DoubleValue = 0;
            IntValue = null;
            TokenType = tokenType;
        }
        internal ushort FileIndex { get; set; }

        internal IfDataTokenType TokenType { get; set; }

        internal string TokenText { get; set; }

        internal double DoubleValue { get; set; }

        internal NodeTypeIntValue IntValue { get; set; }

        internal uint LineNumber { get; set; }

    }

    /// <summary>
    /// A class to provide the values of system constants to the value parsers
    /// </summary>
    internal class SystemConstantProvider
    {
        protected IModule mModule = null;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="module">The module that should be used as provider</param>
        public SystemConstantProvider(IModule module)
        {
            mModule = module;
        }

        /// <summary>
        /// Get the value of a system constant
        /// </summary>
        /// <param name="name">name of the system constant to retrieve</param>
        /// <returns>The system constant value, null if not existent</returns>
        public string GetSysConstValue(String name)
        {
            // A provider built with a null module resolves nothing and returns null instead of
            // throwing.
            if (mModule != null)
            {
                var sysConstant = mModule.FindSystemConstant(name);
                if (sysConstant != null)
                {
                    return sysConstant.Value;
                }
            }
            // Null means either no module or no such constant; callers cannot tell which.
            return null;
        }
    }
}
