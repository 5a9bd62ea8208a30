namespace Vector.MCD.ASAP2.DataModel.Internal
{
    using Vector.MCD.ASAP2.DataModel.Interface;

    /// <summary>
    /// IF_DATA string 
    /// </summary>
    internal class IfDataString : IfDataInstance, IIfDataString
    {
        /// <summary>
        /// The string value.
        /// </summary>
        private string mString;

        /// <summary>
        /// Initializes a new instance of the <see cref="IfDataString"/> class.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        internal IfDataString(IAmlDefinition amlDefinition)
            : base(amlDefinition)
        {
        }

        /// <summary>
        /// Gets or sets string value
        /// </summary>
        public string Text
        {
            get { return mString; }

            set
            {
                // Assignments are ignored unless the definition is Char. A string created for any
                // other type keeps null text.
                if (AmlDefintion.Type == AmlNodeType.Char)
                {
                    mString = value;
                }
            }
        }

        /// <summary>
        /// Accept visitor to convert into string.
        /// </summary>
        /// <param name="stringConverter">visitor interface to convert into string</param>
        internal override void Accept(IfDataStringConverter stringConverter)
        {
            stringConverter.VisitStringObject(this, true);
        }

        public override IIfDataInstance Clone()
        {
            // This writes the field directly, bypassing the Char check in the setter. Strings are
            // immutable, so sharing the reference still gives an independent copy.
            return new IfDataString(AmlDefintion) { mString = mString };
        }
    }
}
