/*
 * Defines a conversion method that converts values through a named numeric conversion table and
 * carries an interpolation flag. The table is held as a name plus a resolved item. SolveReferences
 * looks the name up in the module and accepts only a numeric table, with or without interpolation;
 * it reports an error if the name is missing or the table has another type. Copying, replacement
 * and the reference queries work on the resolved item, while equality compares only the table name
 * and the flag.
 */
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class TableConversion : ConversionMethod, ITableConversion
    {
        #region Fields
        private readonly NamedReference mTableRef;
        #endregion
        #region Construction

        internal TableConversion(string name, string comment, ushort partialDatabaseIndex, IModule module)
            : base(name, comment, partialDatabaseIndex, module)
        {
            Interpolation = false;
            // The table name starts empty. SolveReferences skips the lookup for an empty name, so
            // a conversion with no table raises no error here.
            mTableRef = new NamedReference(string.Empty, ReferenceType.ConversionTable);
        }
        #endregion

        #region ITableConversion

        public bool Interpolation { get; set; }

        public string TableName
        {
            get { return mTableRef.Name; }
            set
            {
                mTableRef.Name = value;
            }
        }

        public IConversionTable Table
        {
            get { return mTableRef.Item as IConversionTable; }
            set { mTableRef.Item = value; }
        }

        #endregion
        #region INamedBaseItem
        public override ConversionType ConversionType { get { return ConversionType.NumericTable; } }

        public override INamedBaseItem CreateCopy(string newName)
        {

            var retVal = new TableConversion(newName, Comment, PartialDatabaseIndex, mModule);
            // Copy also takes the source's resolved table, so the copy shares the same table
            // object without a new lookup.
            retVal.Copy(this);
            return retVal;
        }
        #endregion
        #region Internal methods

        internal override void Copy(ConversionMethod source)
        {
            base.Copy(source);
            var actSource = source as TableConversion;
            if (actSource != null)
            {
                mTableRef.Name = actSource.mTableRef.Name;
                // Copying the item along with the name keeps the copy resolved.
                mTableRef.Item = actSource.mTableRef.Item;
                Interpolation = actSource.Interpolation;
            }
        }

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;
            var conv = item as TableConversion;
            // Only a concrete TableConversion can be equal to this one.
            if(conv == null)
                return false;
            if (!Comparison.AreEqual(mTableRef.Name, conv.mTableRef.Name))
                return false;
            if (Interpolation != conv.Interpolation)
                return false;
            //do not take the item reference into account
            return true;
        }

        public override ushort GetMinimalASAP2Version()
        {
            ushort version = base.GetMinimalASAP2Version();
            // Example: with a base result of 150 and a TableName of 300 characters, the result is
            // 160. A null TableName gives a null length, the comparison is false, and the version
            // stays as it was.
            if(version < 160)
            {
                //2.4.11 CONVERSION_TABLE : Versions above 1.50 allow names up to 255 characters
                if (TableName?.Length > 255)
                    version = 160;
            }
            return version;
        }
        #endregion

        #region ConversionMethod methods
        /// <summary>
        /// A failure from the base call is kept even when the table resolves here. The lookup
        /// happens only when a name is set and no item is resolved yet.
        /// </summary>
        public override bool SolveReferences()
        {
            var success = base.SolveReferences();
            if (!string.IsNullOrEmpty(mTableRef.Name) && (mTableRef.Item == null))
            {
                // A found table that is not a ConversionTable becomes null and is reported as
                // missing.
                var table = mModule.FindConversionTable(mTableRef.Name) as ConversionTable;
                if (table == null)
                {
                    string msg = string.Format(Resources.kStrMissingTableAtConversion, Name, mTableRef.Name);
                    NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, msg);
                    success = false;
                }
                else
                {
                    // Only the table's type is checked; the Interpolation property is not compared
                    // against it.
                    switch (table.TableType)
                    {
                        case TableType.NumericWithInterpolation:
                        case TableType.NumericWithoutInterpolation:
                            mTableRef.Item = table;
                            NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
                            break;
                        default:
                            string msg = string.Format(Resources.kStrWrongTableType, Name, mTableRef.Name);
                            NotificationHandler.ErrorMessage(ErrorCode.ReferenceToWrongObjectType, this, msg);
                            success = false;
                            break;
                    }
                }
            }
            return success;
        }

        internal override void ResetAllReferences()
        {
            base.ResetAllReferences();
            mTableRef.ResetItem(true);
        }

        internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
        {
            base.GetItemsReferencedByMe(items);
            if (mTableRef.Item != null)
                items.Add(mTableRef.Item);
        }
        internal override void ReplaceConversionTable(ConversionTable oldTable, ConversionTable newTable, bool keepReferenceName)
        {
            // This only acts when oldTable is the current table.
            base.ReplaceConversionTable(oldTable, newTable, keepReferenceName);
            if (mTableRef.Item == oldTable)
            {
                var oldName = mTableRef.Name;
                mTableRef.Item = newTable;
                // If newTable is null and keepReferenceName is false, the name is cleared, so a
                // later SolveReferences does no lookup. If keepReferenceName is true, the old name
                // stays for a later lookup. A non-null newTable leaves the name unchanged.
                if (newTable == null)
                {
                    mTableRef.Name = keepReferenceName ? oldName : string.Empty;
                }
            }
        }

        internal override bool UsesTable(ConversionTable table)
        {
            if (base.UsesTable(table))
                return true;
            // Compares by reference, so an equal but separate table object does not count.
            if (mTableRef.Item == table)
                return true;
            return false;
        }

        internal override void GetReferencingItemsForConversionTables(Dictionary<IConversionTable, ICollection<IConversionMethod>> referencingItems)
        {
            var key = mTableRef.Item as IConversionTable;
            ICollection<IConversionMethod> items;
            // Only keys the caller has already put in the dictionary are filled; tables missing
            // from it are ignored.
            if (key != null && referencingItems.TryGetValue(key, out items))
            {
                items.Add(this);
            }
            base.GetReferencingItemsForConversionTables(referencingItems);
        }
        #endregion
    }    
}
