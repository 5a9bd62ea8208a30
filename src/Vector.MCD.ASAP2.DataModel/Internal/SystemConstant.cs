/*
 * Models a named constant with a text value held by a module; copying, comparing and moving to
 * another module all carry the value and the module reference along.
 */
using System;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class SystemConstant : NamedBaseItem, Interface.ISystemConstant
    {
        internal SystemConstant( string name, string value, Interface.IModule module ) : base( name, string.Empty, 0, module )
        {
            Value = value;
            // Kept as the concrete Module so Clone, CreateCopy and MoveToModule can pass it on or
            // call MoveNamedItem on it.
            mModule = module as Module;
        }

        public override Interface.ObjectType ObjectType => Interface.ObjectType.SystemConstant;

        public override string ObjectTypeName => Properties.Resources.kStrSystemConstant;

        public string Value { get; set; }

        public Interface.ISystemConstant Clone()
        {
            return new SystemConstant( mName, Value, mModule );
        }

        public override Interface.INamedBaseItem CreateCopy( string newName )
        {
            return new SystemConstant( newName, Value, mModule );
        }

        public override bool IsEqual(Interface.INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual( item, ignoreName ))
                return false;

            if (!(item is SystemConstant syscon))
                return false;

            if (!Comparison.AreEqual(Value, syscon.Value))
                return false;

            return true;
        }

        public override void MoveToModule( Interface.IModule module, string newName )
        {
            // The old module performs the move before the field is switched to the new one.
            mModule.MoveNamedItem( this, (Module)module, newName );
            mModule = (Module)module;
        }

        public override ushort GetMinimalASAP2Version()
        {
            // A null Name or Value compares as false here; e.g. a 300-character value gives 171,
            // while names and values of at most 255 characters give 140.
            if( ( Name?.Length > 255 ) || ( Value?.Length > 255 ) )
                return 171;
            return 140;
        }
    }
}
