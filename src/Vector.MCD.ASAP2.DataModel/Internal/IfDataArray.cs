namespace Vector.MCD.ASAP2.DataModel.Internal
{
    using System;
    using System.Collections.Generic; // required for <List>
    using System.Linq;
    using Vector.MCD.ASAP2.DataModel.Interface;

    /// <summary>
    /// IF_DATA array
    /// </summary>
    internal class IfDataArray : IfDataInstance, IIfDataArray
    {
        /// <summary>
        /// list of elements
        /// </summary>
        private readonly List<IfDataInstance> mList;

        /// <summary>
        /// Initializes a new instance of the <see cref="IfDataArray"/> class.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        internal IfDataArray(IAmlDefinition amlDefinition)
            : base(amlDefinition)
        {
            // Pre-sizes the list with one null slot per element of the definition, so SetAt and
            // GetAt can index directly. A slot stays null until something is set, and a Count of 0
            // gives an array that rejects every position.
            mList = new List<IfDataInstance>();
            for (int number = 0; number < amlDefinition.Count; number++)
            {
                mList.Add(null);
            }
        }

        /// <summary>
        /// set value to array at specific index
        /// </summary>
        /// <param name="value">value to be set in array</param>
        /// <param name="position">index in array</param>
        /// <returns>
        /// success
        /// </returns>
        public bool SetAt(ValueType value, int position)
        {
            // The range check uses the definition's Count, which is the count the list was sized
            // from in the constructor.
            if ((position < 0) || (position >= AmlDefintion.Count))
            {
                return false;
            }

            // On the first scalar write the value element is created lazily. It shares the array's
            // own definition.
            if (mList[position] == null)
            {
                mList[position] = new IfDataValue(AmlDefintion);
            }

            // A slot filled by the instance overload may hold a non-value element. In that case
            // this returns false and leaves the slot untouched.
            var ifValue = mList[position] as IfDataValue;
            if (ifValue != null)
            {
                ifValue.Value = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// set instance at specific index
        /// </summary>
        /// <param name="ifDatanstance">instance to be set in array</param>
        /// <param name="position">index in array</param>
        /// <returns>
        /// success
        /// </returns>
        public bool SetAt(IIfDataInstance ifDatanstance, int position)
        {
            if ((position < 0) || (position >= AmlDefintion.Count))
            {
                return false;
            }

            // The `as` cast stores null for a null argument or one not derived from
            // IfDataInstance, and the call still returns true.
            mList[position] = ifDatanstance as IfDataInstance;
            return true;
        }

        /// <summary>
        /// get instance at a specific index
        /// </summary>
        /// <param name="position">index to be get</param>
        /// <returns>instance or null if position is invalid</returns>
        public IIfDataInstance GetAt(int position)
        {
            if ((position < 0) || (position >= AmlDefintion.Count))
            {
                return null;
            }

            // Returns null for a slot that was never set.
            return mList[position];
        }

        /// <summary>
        /// Accept visitor to convert into string.
        /// </summary>
        /// <param name="stringConverter">visitor interface to convert into string</param>
        internal override void Accept(IfDataStringConverter stringConverter)
        {
            stringConverter.VisitArrayObject(this);
        }

        public override IIfDataInstance Clone()
        {
            var ifDataArray = new IfDataArray(AmlDefintion);
            // Each element is cloned, and null slots stay null. The new array is sized from the
            // same definition, so every position is accepted.
            for (int position = 0; position < mList.Count; position++)
            {
                var ifDataInstance = mList[position] != null ? mList[position].Clone() : null;
                ifDataArray.SetAt(ifDataInstance, position);
            }

            return ifDataArray;
        }
    }
}
