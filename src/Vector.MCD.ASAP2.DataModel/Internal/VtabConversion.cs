/*
 * Converts values through a value-to-text conversion table that is held by name and bound to an
 * object later. The table name can be set before the table exists; SolveReferences then looks it
 * up in the module, checks that it is a verbal or verbal range table and binds it. Copying,
 * comparing, table replacement and reference queries all go through the one reference field, so
 * its name and bound item must stay consistent.
 */
using System;
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class VtabConversion : ConversionMethod, Interface.IVtabConversion
    {
        /// <summary>
        /// Holds the table name as written and, once resolved, the table object; Item stays null
        /// until SolveReferences or the Table setter binds it.
        /// </summary>
        private readonly NamedReference mTableRef;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="name">Name of the conversion method</param>
        /// <param name="comment">Comment of the conversion method</param>
        /// <param name="partialDatabaseIndex">Index of the partial database</param>
        /// <param name="module">The module the conversion method is contained in</param>
        internal VtabConversion( string name, string comment, ushort partialDatabaseIndex, Interface.IModule module ) : 
            base( name, comment, partialDatabaseIndex, module )
        {
            // Starts with an empty name, which SolveReferences skips, so a new conversion has no
            // table until TableName or Table is set.
            mTableRef = new NamedReference( string.Empty, Interface.ReferenceType.ConversionTable );
        }

        /// <see cref="Interface.IVtabConversion.TableName"/>
        public string TableName
        {
            get { return mTableRef.Name; }
            set { mTableRef.Name = value; }
        }

        /// <see cref="Interface.IVtabConversion.Table"/>
        public Interface.IConversionTable Table
        {
            // Yields null while unresolved, or when the bound item is not a conversion table.
            get { return mTableRef.Item as Interface.IConversionTable; }
            set { mTableRef.Item = value; }
        }

        /// <see cref="Interface.IConversionMethod.ConversionType"/>
        public override Interface.ConversionType ConversionType => Interface.ConversionType.VerbalTable;
        
        /// <see cref="Interface.INamedBaseItem.CreateCopy"/>
        public override Interface.INamedBaseItem CreateCopy( string newName )
        {
            var conversionMethod = new VtabConversion( newName, Comment, PartialDatabaseIndex, mModule );
            // The copy is built in the same module as this one, then takes over the base data and
            // the table reference.
            conversionMethod.Copy( this );
            return conversionMethod;
        }

        /// <see cref="Internal.ConversionMethod.Copy"/>
        internal override void Copy( ConversionMethod source )
        {
            base.Copy( source );
            if( source is VtabConversion src )
            {
                mTableRef.Name = src.mTableRef.Name;
                // The bound item is shared rather than looked up again, so the copy points at the
                // same table object.
                mTableRef.Item = src.mTableRef.Item;
            }
        }

        /// <see cref="INamedItem.IsEqual"/>
        public override bool IsEqual( Interface.INamedItem item, bool ignoreName = false )
        {
            if( !base.IsEqual( item, ignoreName ) )
                return false;

            // After the type check only the table name is compared, not the bound item, so a
            // resolved and an unresolved conversion naming the same table are equal.
            if( !( item is VtabConversion comp ) )
                return false;

            // compare all relevant content
            if( !Comparison.AreEqual( mTableRef.Name, comp.mTableRef.Name ) )
                return false;            
            return true;
        }

        /// <see cref="NamedBaseItem.SolveReferences"/>
        public override bool SolveReferences()
        {
            // A failure in the base keeps the result false even when the table is found below.
            var result = base.SolveReferences();

            // check Table reference
            if( !string.IsNullOrEmpty( mTableRef.Name ) && ( mTableRef.Item == null ) )
            {
                // Runs only when a name is set and no table is bound yet, so an already resolved
                // reference is not checked again; the lookup is by name in this module.
                if( !( mModule.FindConversionTable( mTableRef.Name ) is ConversionTable table ) )
                {
                    var msg = string.Format( Properties.Resources.kStrMissingTableAtConversion, Name, mTableRef.Name );
                    NotificationHandler.ErrorMessage( Interface.ErrorCode.UnresolvedReference, this, msg );
                    result = false;
                }
                else if( ( table.TableType != Interface.TableType.VerbalRange ) && ( table.TableType != Interface.TableType.Verbal ) )
                {
                    // Tables of any type other than Verbal or VerbalRange are reported and left
                    // unbound.
                    var msg = string.Format( Properties.Resources.kStrWrongTableType, Name, mTableRef.Name );
                    NotificationHandler.ErrorMessage( Interface.ErrorCode.ReferenceToWrongObjectType, this, msg );
                    result = false;
                }
                else
                {
                    mTableRef.Item = table;

                    // Binding is reported to the notification handler as a change made by
                    // reference solving.
                    NotificationHandler.AddModifiedItem( this, Interface.ItemModificationType.SolveReferences );
                }
            }

            return result;
        }

        /// <see cref="NamedItem.ResetAllReferences"/>
        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            mTableRef.ResetItem( true );
        }

        /// <see cref="NamedItem.GetItemsReferencedByMe"/>
        internal override void GetItemsReferencedByMe( HashSet<Interface.INamedItem> items )
        {
            base.GetItemsReferencedByMe( items );

            // An unresolved name adds nothing; only a bound table counts as referenced.
            if( mTableRef.Item != null )
                items.Add( mTableRef.Item );
        }

        /// <see cref="NamedItem.GetMinimalASAP2Version"/>
        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();

            if( version < 160 )
            {
                // Raises the version only when the base asks for less than 160; e.g. base 140 with
                // a 300-character table name gives 160, while base 171 is returned unchanged.
                if( TableName?.Length > 255 )
                    version = 160;
            }

            return version;
        }

        /// <see cref="ConversionMethod.ReplaceConversionTable"/>
        internal override void ReplaceConversionTable( ConversionTable oldTable, ConversionTable newTable, bool keepReferenceName )
        {
            // replace in base type
            base.ReplaceConversionTable( oldTable, newTable, keepReferenceName );

            // if we match, then update internal references
            if( mTableRef.Item == oldTable )
            {
                // The name is read before the item is replaced, so it can still be kept when the
                // table is removed.
                var tableName = mTableRef.Name;
                mTableRef.Item = newTable;
                // With a null new table the reference either keeps the old name or is cleared to
                // an empty name; with a non-null table the name is not touched here.
                if( newTable == null )
                    mTableRef.Name = keepReferenceName ? tableName : string.Empty;
            }
        }

        /// <see cref="ConversionMethod.UsesTable"/>
        internal override bool UsesTable( ConversionTable table )
        {
            // compare base type
            if( base.UsesTable( table ) )
                return true;

            // check internal references of this instance
            if( mTableRef.Item == table )
                return true;

            // Matching is by object identity against the bound table, so an unresolved reference
            // with the same name does not count.
            return false;
        }

        internal override void GetReferencingItemsForConversionTables( Dictionary<Interface.IConversionTable, ICollection<Interface.IConversionMethod>> referencingItems )
        {
            // This conversion is added only under a table that is already a key in the dictionary;
            // tables not present are not added as new keys.
            if( ( mTableRef.Item is Interface.IConversionTable table ) &&
                referencingItems.TryGetValue( table, out ICollection<Interface.IConversionMethod> methodList ) )
                methodList.Add( this );
            base.GetReferencingItemsForConversionTables( referencingItems );
        }
    }
}
