using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Leaf node of the AML definition tree. AmlComposition and AmlEnumeration derive from it for
    /// nodes with members.
    /// </summary>
    internal class AmlDefinition : IAmlDefinition
    {
        internal AmlDefinition(AmlNodeType type, string tag, string name, string description, bool block, bool repeatable, bool repeatTag, ushort count)
        {
            Type = type;
            Name = name;
            Tag = tag;
            Block = block;
            Repeatable = repeatable;
            RepeatTag = repeatTag;
            Count = count;
            Description = description;
            // The owning composition sets this link when the node is added to it.
            NextSibling = null;
        }

        /// <summary>
        /// Type of the node
        /// </summary>
        public AmlNodeType Type { get; }

        /// <summary>
        /// Name of the parameter. The name is used as text in the parameter tree.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tag that appears in the AML. If it is empty, the node is optional.
        /// If tag is empty, no IF_DATA tag may be used for the child node(s).
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// Description why the parameter is available. The description should be a short text, because it is displayed as mouse-over text in the parameter tree.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Value is true, if the parameter is a block. Only blocks may have children, or represent an enumeration.
        /// </summary>
        public bool Block { get; set; }

        /// <summary>
        /// Value is true, if the parameter may occur more than once.
        /// </summary>
        public bool Repeatable { get; set; }

        /// <summary>
        /// Value is true, if the tag appears with each repetition. Otherwise the tag only appears once in the AML.
        /// </summary>
        public bool RepeatTag { get; set; }

        /// <summary>
        /// Number, how often this parameter may occur in the current composition. This value is only relevant, if Repeatable is true.
        /// </summary>
        public ushort Count { get; set; }

        /// <summary>
        /// Gets a value indicating whether this definition has a tag.
        /// </summary>
        /// <value><c>true</c> if this instance has tag; otherwise, <c>false</c>.</value>
        public bool HasTag => !String.IsNullOrEmpty(Tag);

        /// <summary>
        /// Gets a value indicating whether this definition has a name.
        /// </summary>
        /// <value><c>true</c> if this instance has name; otherwise, <c>false</c>.</value>
        public bool HasName => !String.IsNullOrEmpty(Name);

        /// <summary>
        /// Gets a value indicating whether this definition has a description.
        /// </summary>
        /// <value><c>true</c> if this instance has description; otherwise, <c>false</c>.</value>
        public bool HasDescription => !String.IsNullOrEmpty(Description);

        /// <summary>
        /// Instance with the next parameter to appear in the structure.
        /// </summary>
        public IAmlDefinition NextSibling { get; set; }

        /// <summary>
        /// Deep copy of the aml definition.
        /// </summary>
        /// <returns>the copied aml definition.</returns>
        public virtual IAmlDefinition Clone()
        {
            // NextSibling is not copied, so the clone stays unlinked until it is added to a
            // composition.
            return new AmlDefinition(Type, Tag, Name, Description, Block, Repeatable, RepeatTag, Count);
        }

        /// <summary>
        /// Gets the minimal ASAP2 version where this composition node is supported; recursive method
        /// </summary>
        /// <returns>the minimal ASAP2 version where this composition node is supported; recursive method</returns>
        public virtual ushort GetMinimalASAP2Version()
        {
            // Int64 and UInt64 raise the minimum to 170, and all other leaf types return 140.
            // Compositions combine these values by taking the maximum over their subtree.
            switch (Type)
            {
                case AmlNodeType.Int64:
                case AmlNodeType.UInt64:
                    return 170;
                default:
                    return 140;
            }
        }

        /// <summary>
        /// A leaf has no members. AmlComposition overrides this method to check its children.
        /// </summary>
        internal virtual bool HasAmlMember(string tag)
        {
            return false;
        }

        /// <summary>
        /// Depth-first pre-order search that returns the first node whose tag matches, or null if
        /// none matches. A node is tested before its subtree, so an earlier or higher match wins
        /// over one nested deeper.
        /// </summary>
        internal static IAmlDefinition SearchAmlMember(string tag, IEnumerable<IAmlDefinition> amlDefinitionList)
        {
            foreach (IAmlDefinition amlNode in amlDefinitionList)
            {
                if (Comparison.AreEqual(amlNode.Tag, tag))
                {
                    return amlNode;
                }

                // The search descends only into compositions, because leaf definitions have no
                // children.
                if (amlNode is IAmlComposition subtreeNode)
                {
                    IAmlDefinition searchedNode = SearchAmlMember(tag, subtreeNode.Children);
                    if (searchedNode != null)
                    {
                        return searchedNode;
                    }
                }
            }

            return null;
        }
    }
}
