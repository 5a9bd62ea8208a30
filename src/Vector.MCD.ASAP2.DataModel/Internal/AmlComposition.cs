using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Composition node of the AML definition tree. Children keep their insertion order, and each
    /// child links to the next one through NextSibling.
    /// </summary>
    internal class AmlComposition : AmlDefinition, IAmlComposition
    {
        private readonly List<AmlDefinition> mChildren;

        internal AmlComposition(AmlNodeType type, string tag, string name, string description, bool block, bool repeatable, bool repeatTag, ushort count)
            : base(type, tag, name, description, block, repeatable, repeatTag, count)
        {
            mChildren = new List<AmlDefinition>();
        }

        /// <summary>
        /// Get the children of this node.
        /// </summary>
        public IEnumerable<IAmlDefinition> Children
        {
            get
            {
                // The children are yielded lazily as IAmlDefinition, so each enumeration reflects
                // children added since, and callers cannot add to the list through this property.
                foreach (var amlDefinition in mChildren)
                {
                    yield return amlDefinition;
                }
            }
        }

        /// <summary>
        /// Creates a new child definition (parameter) according to the specified type
        /// </summary>
        /// <param name="type">the type of the new child node</param>
        /// <param name="tag">the tag of the new child element as it will appear in the AML text</param>
        /// <param name="name">the name of the new child node as it will appear in the GUI</param>
        /// <param name="description">the description of the new child element as it will appear in the GUI on mouse-over</param>
        /// <param name="block">true if the type is intended to be in a block tag</param>
        /// <param name="repeatable">true if the element is repeatable</param>
        /// <param name="repeatTag">true if tag is repeated before each repeating element</param>
        /// <param name="count">the number of elements if this element is repeatable</param>
        /// <returns>the newly created definition node</returns>
        public IAmlDefinition CreateChild(AmlNodeType type, string tag, string name, string description, bool block, bool repeatable, bool repeatTag, ushort count)
        {
            AmlDefinition node = null;
            // Struct, TaggedUnion and TaggedStruct become compositions, and Enum becomes an
            // enumeration. Every other type is a leaf definition without children.
            if ((type == AmlNodeType.Struct) || (type == AmlNodeType.TaggedUnion) || (type == AmlNodeType.TaggedStruct))
            {
                node = new AmlComposition(type, tag, name, description, block, repeatable, repeatTag, count);
            }
            else if (type == AmlNodeType.Enum)
            {
                node = new AmlEnumeration(type, tag, name, description, block, repeatable, repeatTag, count);
            }
            else
            {
                node = new AmlDefinition(type, tag, name, description, block, repeatable, repeatTag, count);
            }

            // The new node is appended as the last child and linked from the previous last child.
            AddChild(node);

            return node;
        }

        /// <summary>
        /// Method called from AmlParser when a new aml definition has to be added.
        /// </summary>
        public void AddAmlDefinition(IAmlDefinition amlDefinition)
        {
            if (amlDefinition != null)
            {
                // The wrapper created below is a TaggedStruct, so the recursive call takes the
                // else branch and adds the definition directly instead of wrapping it again.
                if ((Type == AmlNodeType.Struct) && amlDefinition.HasTag)
                {
                    // If this is a tagged child of a struct, an additional taggedstruct node has to be created before attaching the tagged definition
                    AmlComposition newChildNode = CreateChild(AmlNodeType.TaggedStruct, String.Empty, String.Empty, String.Empty, false, false, false, 0) as AmlComposition;
                    Debug.Assert(newChildNode != null, "The cast of a newly created TaggedStruct node to AmlComposition must succeed.");
                    newChildNode.AddAmlDefinition(amlDefinition);
                }
                else
                {
                    // A definition that does not derive from AmlDefinition casts to null and is
                    // silently ignored by AddChild.
                    AddChild(amlDefinition as AmlDefinition);
                }
            }
        }

        /// <summary>
        /// Deep copy of the aml definition.
        /// </summary>
        /// <returns>the copied aml definition.</returns>
        public override IAmlDefinition Clone()
        {
            AmlComposition copiedNode = new AmlComposition(Type, Tag, Name, Description, Block, Repeatable, RepeatTag, Count);

            // Cloned children are appended through AddChild, so the copy gets its own sibling
            // chain instead of links into the original tree.
            foreach (AmlDefinition amlDefiniton in mChildren)
            {
                AmlDefinition copiedChildNode = amlDefiniton.Clone() as AmlDefinition;
                copiedNode.AddChild(copiedChildNode);
            }

            return copiedNode;
        }

        /// <summary>
        /// Gets the minimal ASAP2 version where this composition node is supported; recursive method
        /// </summary>
        /// <returns>the minimal ASAP2 version where this composition node is supported; recursive method</returns>
        public override ushort GetMinimalASAP2Version()
        {
            ushort minimalVersion = base.GetMinimalASAP2Version();

            // The result is the maximum over this node and every descendant. For example, a struct
            // holding a UInt64 member returns 170.
            foreach (IAmlDefinition childNode in Children)
            {
                minimalVersion = Math.Max(minimalVersion, childNode.GetMinimalASAP2Version());
            }

            return minimalVersion;
        }

        internal void AddChild(AmlDefinition childNode)
        {
            if (childNode != null)
            {
                // The appended node is always last, so its link is cleared. A link it kept from an
                // earlier list would otherwise leak into this chain.
                childNode.NextSibling = null;
                if (mChildren.Count > 0)
                {
                    mChildren.Last().NextSibling = childNode;
                }

                mChildren.Add(childNode);
            }
        }

        internal override bool HasAmlMember(string tag)
        {
            // Only direct children are checked. Use SearchAmlMember to search the whole subtree.
            return mChildren.Any(child => Comparison.AreEqual(child.Tag, tag));
        }
    }
}
