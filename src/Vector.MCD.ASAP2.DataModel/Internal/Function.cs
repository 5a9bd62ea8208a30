/*
 * Defines a Function, a folder that adds a Version text and component type and prototype names.
 * Component info or a long Version raises the minimal ASAP2 version required. Copying and equality
 * include the three strings. Resolving references also checks that a set ComponentProtoType names
 * an existing function in the module.
 */
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// The ASAP2 object type function.
    /// Please look into the ASAP2 Specification for detailed function description
    /// </summary>
    internal class Function: Folder, IFunction
    {
        #region constructors

        internal Function(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            Version = null;
            ComponentType = null;
            ComponentProtoType = null;
        }
        #endregion

        #region members

        /// <summary>
        /// Component info, or a Version longer than 255 characters, raises the result to
        /// VersionNumberAsap171, and these checks run only while the result is below that. Example:
        /// a non-empty ComponentType with a base result below that level gives
        /// VersionNumberAsap171.
        /// </summary>
        public override ushort GetMinimalASAP2Version()
        {
            ushort minimalVersion = base.GetMinimalASAP2Version();

            if (minimalVersion < Defines.VersionNumberAsap171)
            {
                if (HasComponentInfo)
                {
                    minimalVersion = Defines.VersionNumberAsap171;
                }

                if (Version?.Length > 255)
                {
                    minimalVersion = Defines.VersionNumberAsap171;
                }
            }
            return minimalVersion;
        }

        public string Version { get; set; }
        public string ComponentType { get; set; }
        public string ComponentProtoType { get; set; }

        public override string ObjectTypeName => Resources.kStrFunction;

        public override ObjectType ObjectType => ObjectType.Function;

        /// <summary>
        /// True when ComponentType or ComponentProtoType is non-empty; Version does not count.
        /// </summary>
        public bool HasComponentInfo
        {
            get
            {
                if (!string.IsNullOrEmpty(ComponentType))
                {
                    return true;
                }
                return !string.IsNullOrEmpty(ComponentProtoType);
            }
        }

        public override INamedBaseItem CreateCopy(string newName)
        {
            Function copy = new Function(newName, Comment, PartialDatabaseIndex, mModule);
            copy.Copy(this);
            return copy;
        }

        /// <summary>
        /// The three string fields are copied only from a Function source.
        /// </summary>
        internal override void Copy(Folder source)
        {
            base.Copy(source);
            Function copy = source as Function;
            if (copy != null)
            {
                Version = copy.Version;
                ComponentType = copy.ComponentType;
                ComponentProtoType = copy.ComponentProtoType;
            }
        }

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
            {
                return false;
            }

            Function compare = item as Function;
            if (compare == null)
            {
                return false;
            }

            // The strings are compared with Comparison.AreEqual after the folder-level checks.
            if (!Comparison.AreEqual(Version, compare.Version))
            {
                return false;
            }
            if (!Comparison.AreEqual(ComponentType, compare.ComponentType))
            {
                return false;
            }
            if (!Comparison.AreEqual(ComponentProtoType, compare.ComponentProtoType))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Find all items, this item is referencing and try to resolve them
        /// </summary>
        /// <returns>true if successful</returns>
        public override bool SolveReferences()
        {
            // The base result is ignored, and true is always returned. A ComponentProtoType that
            // names no function in the module only raises an unresolved-reference error message;
            // nothing is stored.
            base.SolveReferences();

            if (!string.IsNullOrEmpty(ComponentProtoType) && mModule.FindFunction(ComponentProtoType) == null)
            {
                var warning = string.Format(Resources.kStrUndefinedFunction, ObjectTypeName, Name, ComponentProtoType);
                NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, warning);
            }

            return true;
        }
        #endregion
    }
}
