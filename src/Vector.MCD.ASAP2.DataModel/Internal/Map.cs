/*
 * A characteristic whose typedef is a Map-type LookupTableTypedef created with the map itself,
 * carrying an empty name and comment. The map adds a GuardRails flag, which Copy and IsEqual
 * include alongside the inherited state.
 */
using System.Runtime.InteropServices;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class Map : Characteristic, IMap
    {
        /// <summary>
        /// Readonly: each map keeps its own typedef for its whole lifetime.
        /// </summary>
        private readonly LookupTableTypedef mTypeDefinition;

        internal Map(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            mTypeDefinition = new LookupTableTypedef(VariableType.Map, string.Empty, string.Empty, 0, module);
            GuardRails = false;
        }

        /// <summary>
        /// GuardRails is taken over only when the source is also a Map; otherwise it keeps its
        /// current value.
        /// </summary>
        internal override void Copy(Variable variable)
        {
            base.Copy(variable);
            var other = variable as Map;
            if (other != null)
            {
                GuardRails = other.GuardRails;
            }
        }

        public bool GuardRails { get; set; }

        public override ITypedef Typedef
        {
            get { return mTypeDefinition; }
        }

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;
            var other = item as Map;
            if (other == null || GuardRails != other.GuardRails)
                return false;
            return true;
        }

        /// <summary>
        /// Two placeholder fix axes, X and Y, are added first, because LookupTableTypedef.Copy only
        /// fills axis slots that already exist.
        /// </summary>
        public override INamedBaseItem CreateCopy(string newName)
        {
            var copy = new Map(newName, Comment, PartialDatabaseIndex, mModule);
            ((LookupTableTypedef)copy.Typedef).CreateAxisDescription(AxisType.FixAxis, "X");
            ((LookupTableTypedef)copy.Typedef).CreateAxisDescription(AxisType.FixAxis, "Y");
            copy.Copy((Variable)this);
            return copy;
        }
    }
}
