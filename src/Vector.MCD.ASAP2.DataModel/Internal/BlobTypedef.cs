using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Represents the type of a BLOB calibration variable.
    /// </summary>
    internal class BlobTypedef : Typedef, IBlobTypedef
    {       

        #region Constructor
        internal BlobTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            // A new BLOB is one byte long until a size is assigned.
            Size = 1;
            AddressType = AddressType.Direct; // the value of BLOB is defaulted to AddressType.Direct.
        } 
        #endregion

        #region Interface

        #region BlobTypedef 

        #region Properties

        #region Size

        /// <summary>
        /// Gets the size of the BLOB in bytes.
        /// </summary>
        public uint Size
        {
            get;
            set;
        }           
        #endregion

        #region AddressType
        /// <summary>
        /// Gets the address type
        /// </summary>
        public AddressType AddressType
        {
            get;
            set;
        }       
        #endregion

        #endregion

        #endregion

        #region ITypedef

        #region Properties

        #region MCType

        /// <summary>
        /// Gets the Calibration MCType.
        /// </summary>
        public override MCType MCType
        {
            get { return MCType.Calibration; }
        }
        #endregion

        #region VariableType

        /// <summary>
        /// Returns the type that of the variable (measurement, characteristic etc.)
        /// </summary>
        public override VariableType VariableType
        {
            get { return VariableType.Blob; }
        } 
        #endregion

        #endregion

        #region Methods

        #region Copy
        /// <summary>
        /// Creates a copy of the typedef.
        /// </summary>
        /// <param name="newName">The name of the copy.</param>
        /// <returns>The new copied typedef.</returns>
        public override INamedBaseItem CreateCopy(string newName)
        {
            BlobTypedef newTypedef;

            // The constructor's defaults (size 1, direct addressing) are overwritten by Copy, so
            // the new typedef carries this instance's Size and AddressType under the new name.
            newTypedef = new BlobTypedef(newName, this.Comment, this.PartialDatabaseIndex, mModule);
            newTypedef.Copy(this);

            return newTypedef;
        }
        #endregion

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

            // The base comparison runs first; a typedef of another kind is never equal to a BLOB,
            // even when its base fields match.
            BlobTypedef otherType = item as BlobTypedef;
            if (otherType == null)
                return false;

            if (AddressType != otherType.AddressType)
                return false;

            if (Size != otherType.Size)
                return false;

            return true;
        }
        #endregion

        #endregion

        #endregion

        #endregion

        #region IBlobTypedef

        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);
            // When the source is not a BlobTypedef, only the base fields are copied and Size and
            // AddressType keep their current values.
            BlobTypedef blobTypedef = typeDefinition as BlobTypedef;
            if (blobTypedef != null)
            {
                Size = blobTypedef.Size;
                AddressType = blobTypedef.AddressType;
            }
        }

        /// <summary>
        /// The start address does not affect the result: a BLOB always occupies exactly Size bytes,
        /// wherever it is placed.
        /// </summary>
        internal override uint GetObjectSize(uint startAddress)
        {
            return Size;
        }

        #endregion
    }
}
