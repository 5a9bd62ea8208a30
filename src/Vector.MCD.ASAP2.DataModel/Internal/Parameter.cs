/*
 * A characteristic whose type definition is its own ParameterTypedef.
 */
using Vector.MCD.ASAP2.DataModel.Interface;


namespace Vector.MCD.ASAP2.DataModel.Internal
{
	internal class Parameter : Characteristic
	{
		internal Parameter(string name, string comment, ushort partialDatabaseIndex, IModule module) : base(name, comment, partialDatabaseIndex, module)
		{
			mTypeDefinition = new ParameterTypedef(string.Empty, string.Empty, 0, module);
		}

		public override ITypedef Typedef
		{
			get { return mTypeDefinition; }
		}

		/// <summary>
		/// Builds a fresh Parameter with a new empty typedef, then fills it through the inherited
		/// Copy(this).
		/// </summary>
		public override INamedBaseItem CreateCopy(string newName)
		{
			Parameter result = new Parameter(newName, Comment, PartialDatabaseIndex, mModule);
			result.Copy(this);
			return result;
		}

		#region member

		private readonly ParameterTypedef mTypeDefinition;

		#endregion
	}
}
