using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Immutable name/value pair. Nothing here checks that names or values are unique within an
    /// enumeration.
    /// </summary>
    internal class AmlEnumerator : IAmlEnumerator
    {
        internal AmlEnumerator(string name, int value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// The name of the enumerated element.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The value of the enumerated element.
        /// </summary>
        public int Value { get; }
    }

    internal class AmlEnumeration : AmlDefinition, IAmlEnumeration
    {
        private readonly List<AmlEnumerator> mEnumValues;

        internal AmlEnumeration(AmlNodeType type, string tag, string name, string description, bool block, bool repeatable, bool repeatTag, ushort count)
            : base(type, tag, name, description, block, repeatable, repeatTag, count)
        {
            mEnumValues = new List<AmlEnumerator>();
        }

        /// <summary>
        /// Get the enum values of the enumeration node.
        /// </summary>
        public IEnumerable<IAmlEnumerator> EnumValues
        {
            get
            {
                // Lazy iterator over the live list, so CreateEnumValue during an enumeration makes
                // the next step throw InvalidOperationException. It also keeps callers from
                // casting the result back to the list.
                foreach (var enumValue in mEnumValues)
                {
                    yield return enumValue;
                }
            }
        }

        /// <summary>
        /// Creates a new enumeration value with a specified name and value.
        /// </summary>
        /// <param name="name">the name of the new enum value.</param>
        /// <param name="value">the value of the new enum value.</param>
        public void CreateEnumValue(string name, int value)
        {
            var node = new AmlEnumerator(name, value);
            // Values keep insertion order and duplicates are accepted.
            mEnumValues.Add(node);
        }

        /// <summary>
        /// Deep copy of the aml definition.
        /// </summary>
        /// <returns>the copied aml definition.</returns>
        public override IAmlDefinition Clone()
        {
            var copiedNode = new AmlEnumeration(Type, Tag, Name, Description, Block, Repeatable, RepeatTag, Count);

            // New enumerator objects are created, so the copy owns its own list and later
            // additions to either side stay separate.
            foreach (var enumValue in mEnumValues)
            {
                copiedNode.CreateEnumValue(enumValue.Name, enumValue.Value);
            }

            return copiedNode;
        }
    }
}
