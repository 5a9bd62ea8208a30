/*
 * Holds the ordered children of a struct-like IF_DATA node and finds children by position, by tag,
 * by recursive tag search, or by a slash-separated path. ElementAt(string) splits the path on
 * unescaped '/' with FindSeparator and resolves the first segment here. It then hands the rest of
 * the path to that child's own ElementAt, so lookup walks down one level per segment. A numeric
 * segment picks a child by index, a name matches a child's Tag, and an empty segment from a double
 * slash starts a depth-first FindChild search.
 */
namespace Vector.MCD.ASAP2.DataModel.Internal
{
    using System;
    using System.Linq;
    using Vector.MCD.ASAP2.DataModel.Interface;

    /// <summary>
    /// IF_DATA composition as container of children
    /// </summary>
    internal class IfDataComposition : IfDataInstance, IIfDataComposition
    {
        /// <summary>
        /// List of children
        /// </summary>
        protected readonly System.Collections.Generic.List<IfDataInstance> mChildren;

        /// <summary>
        /// Initializes a new instance of the <see cref="IfDataComposition"/> class.
        /// </summary>
        /// <param name="amlDefinition">The AML definition.</param>
        internal IfDataComposition(IAmlDefinition amlDefinition)
            : base(amlDefinition)
        {
            mChildren = new System.Collections.Generic.List<IfDataInstance>();
        }

        /// <summary>
        /// Gets count of childs
        /// </summary>
        internal int ChildCount
        {
            get { return mChildren.Count; }
        }

        /// <summary>
        /// Add an instance to composition
        /// </summary>
        /// <param name="ifDataInstance">instance to be add to composition</param>
        public void Add(IIfDataInstance ifDataInstance)
        {
            // An argument that is not an IfDataInstance is stored as a null entry, because the
            // list holds the concrete type.
            mChildren.Add(ifDataInstance as IfDataInstance);
        }

        /// <summary>
        /// returns list of children.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IIfDataInstance> Children
        {
            get { return mChildren; }
        }

        /// <summary>
        /// Determines whether IF_DATA element is available.
        /// </summary>
        /// <param name="tag">tag of element.</param>
        /// <returns>
        ///   <c>true</c> if [has element] [the specified tag]; otherwise, <c>false</c>.
        /// </returns>
        public override bool HasElement(string tag)
        {
            // Only struct, tagged struct and tagged union definitions report tags; other types
            // answer false even when a child's tag matches.
            if (AmlDefintion.Type == AmlNodeType.Struct || AmlDefintion.Type == AmlNodeType.TaggedStruct || AmlDefintion.Type == AmlNodeType.TaggedUnion)
            {
                if (mChildren.Any(ifDataInstance => Comparison.AreEqual(ifDataInstance.Tag, tag)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// returns IF_DATA element specified by position.
        /// </summary>
        /// <param name="position">position</param>
        /// <returns>IIfDataInstance or null</returns>
        public override IIfDataInstance ElementAt(int position)
        {
            if ((position >= 0) && (position < mChildren.Count))
            {
                return mChildren[position];
            }

            return null;
        }

        /// <summary>
        /// Finds the child.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <returns></returns>
        public override IIfDataInstance FindChild(string tag)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return null;
            }

            if (Comparison.AreEqual(AmlDefintion.Tag, tag))
            {
                return this;
            }

            // Searches depth-first: children are tried in order and the first non-null hit is
            // returned, and because Select is lazy, later children are not searched once one
            // matches.
            return mChildren.Select(ifDataInstance => ifDataInstance.FindChild(tag)).FirstOrDefault(child => child != null);
        }

        /// <summary>
        /// Finds the child.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public override IIfDataInstance ElementAt(string path)
        {
            // Separators escaped with a backslash are skipped, so a\/b is one segment; the
            // backslash stays in the segment text that is compared against tags.
            int nextSeperatorPosition = FindSeparator(path, 0, '/');
            if (nextSeperatorPosition == -1)
            {
                if (path == null)
                {
                    return null;
                }

                // A segment with no separators that starts with a digit is an index; a parse
                // failure such as '1x' returns null.
                if (Char.IsDigit(path[0]))
                {
                    try
                    {
                        return ElementAt(int.Parse(path));
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }

                return mChildren.FirstOrDefault(child => Comparison.AreEqual(path, child.Tag));
            }

            // A leading slash is skipped by searching again from index 1, e.g. '/A/B' finds the
            // separator at 2 and the segment 'A'.
            if (nextSeperatorPosition == 0)
            {
                nextSeperatorPosition = FindSeparator(path, 1, '/');
            }

            int startIndex = path[0] == '/' ? 1 : 0;

            string searchPart;
            if (nextSeperatorPosition == -1)
            {
                searchPart = path.Substring(startIndex);
            }
            else
            {
                searchPart = path.Substring(startIndex, nextSeperatorPosition - startIndex);
            }

            // An empty segment comes from a path starting with '//' or a lone '/', and the next
            // name is then searched at any depth. For example, '//X/Y' finds the first descendant
            // tagged X through FindChild and then resolves '/Y' below it.
            if (string.IsNullOrEmpty(searchPart))
            {
                // Returns null when the path ends right after the empty segment or the next
                // character is not a letter, so a deep search always gets a name that starts with
                // a letter.
                if (nextSeperatorPosition == path.Length - 1 ||
                    (nextSeperatorPosition == path.Length - 2 && path[nextSeperatorPosition + 1] == '/' || !char.IsLetter(path[nextSeperatorPosition + 1])))
                {
                    return null;
                }

                int secondDashPath = this.FindSeparator(path, nextSeperatorPosition + 1, '/');
                int nameEnd = secondDashPath == -1 ? path.Length : secondDashPath;
                string searchedName = path.Substring(nextSeperatorPosition + 1, nameEnd - nextSeperatorPosition - 1);
                IIfDataInstance child = null;
                foreach (var ifDataInstance in mChildren)
                {
                    child = ifDataInstance.FindChild(searchedName);
                    if (child != null)
                    {
                        break;
                    }
                }

                if (child != null)
                {
                    if (secondDashPath == -1)
                    {
                        return child;
                    }

                    return child.ElementAt(path.Substring(secondDashPath));
                }

                return null;
            }

            // A numeric segment picks a child by index and passes the rest of the path, still
            // starting with its '/', to that child. A segment like '2x' makes int.Parse throw, and
            // the lookup returns null.
            if (Char.IsDigit(searchPart[0]))
            {
                try
                {
                    IIfDataInstance child = ElementAt(int.Parse(searchPart));
                    if (nextSeperatorPosition == -1)
                    {
                        return child;
                    }

                    if (child == null)
                    {
                        return null;
                    }

                    return child.ElementAt(path.Substring(nextSeperatorPosition));
                }
                catch (Exception)
                {
                    return null;
                }
            }

            // A name segment recurses with the bare name, which matches a direct child's Tag, and
            // the remainder then continues inside that child.
            IIfDataInstance childByName = ElementAt(searchPart);
            if (nextSeperatorPosition == -1)
            {
                return childByName;
            }

            if (childByName == null)
            {
                return null;
            }

            return childByName.ElementAt(path.Substring(nextSeperatorPosition));
        }

        /// <summary>
        /// Accept visitor to convert into string.
        /// </summary>
        /// <param name="stringConverter">visitor interface to convert into string</param>
        internal override void Accept(IfDataStringConverter stringConverter)
        {
            stringConverter.VisitCompositeObject(this);
        }

        /// <summary>
        /// Finds the separator.
        /// </summary>
        /// <param name="str">The string to search in.</param>
        /// <param name="start">The start.</param>
        /// <param name="separator">The separator.</param>
        /// <returns></returns>
        internal int FindSeparator(string str, int start, char separator)
        {
            // A separator preceded by a backslash is skipped by resuming one past it. The first
            // unescaped one, or one at index 0, is returned, and -1 when none remain.
            int nextSeparator = start;
            while (true)
            {
                nextSeparator = str.IndexOf(separator, nextSeparator);
                if (nextSeparator == -1)
                {
                    break;
                }

                if (nextSeparator == 0 || str.ElementAt(nextSeparator - 1) != '\\')
                {
                    return nextSeparator;
                }

                nextSeparator++;
            }

            return -1;
        }
    }
}
