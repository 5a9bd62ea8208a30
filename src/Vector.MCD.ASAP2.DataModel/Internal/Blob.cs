using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Represents a BLOB variable.
    /// </summary>
    internal class Blob : Variable, IBlob
    {
        readonly BlobTypedef mTypeDefinition;

        #region Constructor
        internal Blob(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            // Starts as Unknown, so WriteAccess is false until AccessType is set to Full.
            AccessType = CalibrationAccess.Unknown;
            // Each blob owns a nameless typedef. Typedef, ObjectSize and IsEqual all read this
            // instance.
            mTypeDefinition = new BlobTypedef(string.Empty, string.Empty, 0, module);
        }
        #endregion

        #region Copy

        /// <summary>
        /// Copies the specified variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        internal override void Copy(Variable variable)
        {
            base.Copy(variable);

            // A source that is not a Blob leaves AccessType unchanged.
            Blob blobVariable = variable as Blob;
            if (blobVariable != null)
            {
                AccessType = blobVariable.AccessType;                
            }
        }
        #endregion

        #region Interface

        #region IBlob

        #region Properties

        #region AccessType
        /// <summary>
        /// Gets or sets the type of the write access.
        /// </summary>
        public CalibrationAccess AccessType
        {
            get;
            set;
        }       
        #endregion

        #endregion

        #endregion

        #region IVariable

        #region Properties

        #region Typedef
        /// <summary>
        /// Gets the typedef containing all typed stuff for the variable.
        /// </summary>
        public override ITypedef Typedef
        {
            get { return mTypeDefinition; }
        }
        #endregion

        #region ObjectSize

        /// <summary>
        /// Returns the object size, which get calculated during static section generation in the tool.
        /// </summary>
        public override uint ObjectSize
        {
            get
            {
                return mTypeDefinition.Size;
            }
        }
        #endregion
        #region WriteAccess
        public override bool WriteAccess
        {
            get
            {
                // Only Full counts as writable; Unknown and every other value read as not
                // writable.
                return (AccessType == CalibrationAccess.Full);
            }
        }               
        #endregion

        #region ObjectTypeName

        /// <summary>
        /// Gets the name of the object type.
        /// </summary>
        /// <value>The name of the object type.</value>
        public override string ObjectTypeName
        {
            get
            {
                return Vector.MCD.ASAP2.DataModel.Properties.Resources.kStrBlob;
            }
        }
        #endregion
        #endregion

        #region Methods

        #region IsEqual
        /// <summary>
        /// Determines whether the current object is equal to another one.
        /// </summary>
        /// <param name="item">An object to compare with this object.</param>
        /// <param name="ignoreName">Ignore the name property of variables when comparing if set to <c>true</c>.</param>
        /// <returns>
        /// 	<c>True</c> if the current object is equal to the other object.
        /// </returns>
        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;

            Blob blob = item as Blob;
            if (blob == null)
                return false;

            // The typedefs are compared by content, not by reference.
            if (!mTypeDefinition.IsEqual(blob.mTypeDefinition))
                return false;

            if (AccessType != blob.AccessType)
                return false;           

            return true;
        }
        #endregion

        #region Copy

        /// <summary>
        /// Creates a copy of the variable.
        /// </summary>
        /// <param name="newName">The name of the copy.</param>
        /// <returns>The new copied blob.</returns>
        public override INamedBaseItem CreateCopy(string newName)
        {
            Blob blob;
            blob = new Blob(newName, Comment, PartialDatabaseIndex, mModule);            

            // copy base class and properties
            blob.Copy(this);      

            return blob;
        }


        #endregion
        #endregion

        #endregion

        #endregion

        #region Versions

        public override ushort GetMinimalASAP2Version()
        {
            // A blob needs at least ASAP2 1.7, whatever the base class reports.
            return System.Math.Max(base.GetMinimalASAP2Version(), Defines.VersionNumberAsap170);
        }

        #endregion
    }
}
