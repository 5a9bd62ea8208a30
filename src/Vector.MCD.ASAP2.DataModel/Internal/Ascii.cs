using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
	[CLSCompliant(false)]
	internal class Ascii : Characteristic
	{
		#region Constructor
		internal Ascii(string name, string comment, ushort databaseIndex, IModule module)
			: base(name, comment, databaseIndex, module)
		{
			// Each Ascii owns a fresh typedef with an empty name, empty comment and 0, so it is
			// never shared with another characteristic.
			mTypeDefinition = new AsciiTypedef(String.Empty, String.Empty, 0, module);
		}
		#endregion

		#region Overrides
		public override ITypedef Typedef => mTypeDefinition;

		/// <summary>
		/// Create a copy of this item without the name to correctly perform the comparison
		/// </summary>
		/// <returns>copy of this (with name removed)</returns>
		public override INamedBaseItem CreateCopy(string newName)
		{
			// create copy
			Ascii copyItem = new Ascii(newName, Comment, PartialDatabaseIndex, mModule);
			// Copy runs after construction, so the copy keeps the typedef its constructor made
			// rather than the source's.
			copyItem.Copy(this);
			return copyItem;
		}
		#endregion

		/// <summary>
		/// the typedef
		/// </summary>
		private readonly AsciiTypedef mTypeDefinition;
	}
}
