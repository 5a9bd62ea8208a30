/*
 * Four-dimensional lookup-table characteristic whose typedef is a LookupTableTypedef for
 * VariableType.Cube4, created in the constructor and owned by the variable. CreateCopy builds a
 * new instance, gives its typedef fix axes X, Y, Z and Z4, and then copies this variable's data
 * into it. The minimal ASAP2 version it reports is never below 160.
 */
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Cacheable hidden concrete type for interface ICube4
    /// </summary>
    internal class Cube4 : Characteristic
    {
        private readonly LookupTableTypedef mTypeDefinition;

        internal Cube4(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex,module)
        {
            this.mTypeDefinition = new LookupTableTypedef(VariableType.Cube4, string.Empty, string.Empty, 0, module);
        }

        public override ITypedef Typedef
        {
            get { return this.mTypeDefinition; }
        }
 
        public override INamedBaseItem CreateCopy(string newName)
        {
            Cube4 newVariable = new Cube4(newName, this.Comment, this.PartialDatabaseIndex, this.mModule);
            ((LookupTableTypedef)newVariable.Typedef).CreateAxisDescription(AxisType.FixAxis, "X");
            ((LookupTableTypedef)newVariable.Typedef).CreateAxisDescription(AxisType.FixAxis, "Y");
            ((LookupTableTypedef)newVariable.Typedef).CreateAxisDescription(AxisType.FixAxis, "Z");
            ((LookupTableTypedef)newVariable.Typedef).CreateAxisDescription(AxisType.FixAxis, "Z4");
            // Copy runs only after the four axes exist on the new typedef.
            newVariable.Copy(this);
            return newVariable;
        }

        public override ushort GetMinimalASAP2Version()
        {
            // Example: base returns 150, so the result is 160; a base result above 160 is kept.
            return System.Math.Max(base.GetMinimalASAP2Version(), (ushort)160);
        }
    }
}
