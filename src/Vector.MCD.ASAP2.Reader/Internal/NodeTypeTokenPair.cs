namespace Vector.MCD.ASAP2.Reader.Internal
{
    /// <summary>
    /// NodeTypeTokenPair
    ///   Helper structure used to convert a Token to its associated node type. 
    /// This structure holds a token and a node type.
    /// </summary>
    internal class NodeTypeTokenPair
    {
        #region constructor...
        /// <summary>
        /// Creates a new <see cref="NodeTypeTokenPair">NodeTypeTokenPair</see> instance.
        /// </summary>
        /// <param name="token">
        /// <see cref="Tokens">Tokens</see>
        /// </param>
        /// <param name="nodeType">
        /// <see cref="NodeType">NodeType</see>
        /// </param>
        internal NodeTypeTokenPair(Tokens token, NodeType nodeType)
        {
            // Both values are stored as given with no check, so any token can be paired with any
            // node type.
            Token = token;
            NodeType = nodeType;
        }

        #endregion constructor...

        #region properties...
        /// <summary>
        /// Gets or sets Token
        /// <see cref="Tokens">Tokens</see>
        /// </summary>
        Tokens _Token;
        /// <summary>
        /// Both properties have setters open to the whole assembly, so a pair can be changed after
        /// construction.
        /// </summary>
        internal Tokens Token
        {
            get
            {
                return _Token;
            }
            set
            {
                _Token = value;
            }
        }


        ///<summary>
        /// Gets or sets NodeType
        /// <see cref="NodeType">NodeType</see>
        /// </summary>
        NodeType _NodeType;
        internal NodeType NodeType
        {
            get
            {
                return _NodeType;
            }
            set
            {
                _NodeType = value;
            }
        }

        #endregion properties...

    }
}
