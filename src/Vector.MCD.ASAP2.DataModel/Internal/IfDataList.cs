namespace Vector.MCD.ASAP2.DataModel.Internal
{
    using System;
    using System.Collections.Generic; // required for <List>
    using Vector.MCD.ASAP2.DataModel.Interface;

    /// <summary>
    /// Implements IF_DATA element of AML repetition.
    /// </summary>
    internal class IfDataList : IfDataInstance, IIfDataList
    {
        /// <summary>
        /// List of elements
        /// </summary>
        private readonly List<IfDataInstance> mList;

        /// <summary>
        /// Initializes a new instance of the <see cref="IfDataList"/> class.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        internal IfDataList(IAmlDefinition amlDefinition)
            : base(amlDefinition)
        {
            // The list starts empty and grows only through the Append methods.
            mList = new List<IfDataInstance>();
        }

        /// <summary>
        /// Gets count list elements.
        /// </summary>
        public int Count
        {
            get { return mList.Count; }
        }

        /// <summary>
        /// Enumerates all elements of list.
        /// </summary>
        public IEnumerable<IIfDataInstance> ListElements
        {
            get
            {
                // The list is read lazily, so changing it while enumerating throws
                // InvalidOperationException.
                foreach (var ifDataInstance in mList)
                {
                    yield return ifDataInstance;
                }
            }
        }

        /// <summary>
        /// Appends existing instance to list.
        /// </summary>
        /// <param name="ifDataInstance">instance to be append</param>
        public void Append(IIfDataInstance ifDataInstance)
        {
            // The `as` cast appends null for an argument not derived from IfDataInstance.
            mList.Add(ifDataInstance as IfDataInstance);
        }

        /// <summary>
        /// Removes instance of list
        /// </summary>
        /// <param name="ifDataInstance">instance to be remove</param>
        public void Remove(IIfDataInstance ifDataInstance)
        {
            // Removes only the first matching entry. Nothing happens if there is no match.
            mList.Remove(ifDataInstance as IfDataInstance);
        }

        /// <summary>
        /// Appends new instance to list.
        /// </summary>
        /// <returns>new instance or null if type is not known</returns>
        public IIfDataInstance AppendNew()
        {
            // Passes listElement true so the repeatable definition yields one element, not another
            // list. The result is null for an unhandled type and is still appended.
            var ifDataInstance = IfDataInstanceFactory.CreateIfDataDefaultInstance(AmlDefintion, true) as IfDataInstance;
            mList.Add(ifDataInstance);
            return ifDataInstance;
        }

        /// <summary>
        /// Appends value to list. Type of value has to match type of definition.
        /// </summary>
        /// <param name="value">value to be append</param>
        public void Append(ValueType value)
        {
            // The new element shares the list's definition. The type of the value is not checked.
            var ifDataValue = new IfDataValue(AmlDefintion);
            ifDataValue.Value = value;
            mList.Add(ifDataValue);
        }

        /// <summary>
        /// Accept visitor to convert into string.
        /// </summary>
        /// <param name="stringConverter">visitor interface to convert into string</param>
        internal override void Accept(IfDataStringConverter stringConverter)
        {
            stringConverter.VisitListObject(this);
        }

        public override IIfDataInstance Clone()
        {
            var ifDataList = new IfDataList(AmlDefintion);
            foreach (var ifDataInstance in mList)
            {
                // Clones the elements one by one and keeps their order.
                ifDataList.Append(ifDataInstance.Clone());
            }

            return ifDataList;
        }
    }
}
