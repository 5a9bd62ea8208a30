using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Represents a ASAP2 ASCII variable type.
    /// </summary>
    /// <seealso cref="Vector.MCD.ASAP2.DataModel.Interface.IVariable"/>
    internal class AsciiTypedef : CharacteristicTypedef, IAsciiTypedef
    {
        #region Constructor

        internal AsciiTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            // set dafult init
            Length = 0;            
            // Encoding.Default is the value that leaves the minimal ASAP2 version unchanged. Any
            // other encoding requires 1.70, as GetMinimalASAP2Version shows.
            Encoding = Encoding.Default;
        }
        #endregion

        #region Interface

        #region ICalibrationTypedef

        #region Properties

        #region Length
        /// <summary>
        /// Gets the length of the ASCII STRING.
        /// </summary>
        public ushort Length
        {
            get;
            set;            
        }
        #endregion

        #region VariableType
        /// <summary>
        /// Returns the type that of the variable (measurement, characteristic etc.)
        /// </summary>
        public override VariableType VariableType
        {
            get { return VariableType.Ascii; }
        }
        #endregion

        #region Encoding

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        public Encoding Encoding
        {
            get;
            set;            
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
            AsciiTypedef newTypedef;

            // The copy is created with partial database index 0. Copy then transfers the base
            // fields together with Length and Encoding.
            newTypedef = new AsciiTypedef(newName, Comment, 0, mModule);            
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

            // base.IsEqual can succeed for other typedef kinds, so an item that is not an
            // AsciiTypedef is treated as unequal here.
            AsciiTypedef blob = item as AsciiTypedef;
            if (blob == null)
                return false;
            
            if (Length != blob.Length)
                return false;
            
            if (!Encoding.Equals(blob.Encoding))
                return false;

            return true;
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort minimumVersion = base.GetMinimalASAP2Version();
            // The version is only ever raised. A base result that is already 1.70 or higher is
            // returned unchanged.
            if (minimumVersion < Defines.VersionNumberAsap170)
            {
                if (Encoding != Encoding.Default)
                {
                    minimumVersion = Defines.VersionNumberAsap170;
                }
            }

            return minimumVersion;
        }       

        #endregion
        #endregion

        #endregion

        #endregion

        #region IAsciiTypedef

        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);
            // A source that is not an ASCII typedef copies only the base fields, and this instance
            // keeps its own Length and Encoding.
            AsciiTypedef asciiTypedef = typeDefinition as AsciiTypedef;
            if (asciiTypedef != null)
            {
                Length = asciiTypedef.Length;
                Encoding = asciiTypedef.Encoding;
            }            
        }

        internal override uint GetObjectSize(uint startAddress)
        {
            // The size is the base element size times Length. For example, an element size of 1
            // with Length 16 gives 16, and Length 0 gives a size of 0.
            return base.GetObjectSize(startAddress) * Length;
        }

        #endregion
    }
}
