/*
 * Abstract base for conversion methods: it holds a display format, a unit string and two named
 * references, one to a unit and one to a status string table. Each reference starts as a name
 * only. SolveReferences looks the name up in the owning module and binds the item,
 * ResetAllReferences unbinds it, and ReplaceUnit / ReplaceConversionTable rebind or clear it when
 * the target is swapped or deleted. Subclasses add their own parameters, extend Copy and IsEqual,
 * and raise the ASAP2 version that GetMinimalASAP2Version reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
   internal abstract class ConversionMethod : NamedBaseItem, IConversionMethod
   {
      /// <summary>
      /// Each reference keeps a name and a resolved item separately, so the name can be set or
      /// compared while the item is still null.
      /// </summary>
      private readonly NamedReference mRefUnit;
      private readonly NamedReference mStatusStringTable;

      /// <summary>
      /// Defaults: Format "%6.3", an empty Unit and empty reference names, so HasStatusStringRef
      /// starts out false and SolveReferences has nothing to resolve.
      /// </summary>
      internal ConversionMethod(string name, string comment, ushort partialDatabaseIndex, IModule module) 
         : base(name, comment, partialDatabaseIndex, module)
      {
         Format = "%6.3";
         Unit = string.Empty;
         mStatusStringTable = new NamedReference(string.Empty, ReferenceType.ConversionTable);
         mRefUnit = new NamedReference(string.Empty, ReferenceType.Unit);
      }

      /// <summary>
      /// Copies both the reference names and the already resolved items, so the copy points at the
      /// same unit and table objects without resolving again; the name is not copied, since
      /// CreateCopy passes the new name to the constructor. Subclass overrides call this first.
      /// </summary>
      internal virtual void Copy(ConversionMethod source)
      {
         Comment = source.Comment;
         mRefUnit.Name = source.mRefUnit.Name;
         mRefUnit.Item = source.mRefUnit.Item;
         mStatusStringTable.Name = source.mStatusStringTable.Name;
         mStatusStringTable.Item = source.mStatusStringTable.Item;
         Format = source.Format;
         Unit = source.Unit;
      }

      public virtual ConversionType ConversionType
      {
         get { return ConversionType.Unknown; }
      }

      public override ObjectType ObjectType
      {
         get { return ObjectType.ConversionMethod; }
      }

      public override string ObjectTypeName
      {
         get { return Resources.kStrConversionMethod; }
      }

      public string Format { get; set; }
      public string Unit { get; set; }

      public string RefUnitName
      {
         get { return mRefUnit.Name; }
         set { mRefUnit.Name = value; }
      }

      public IUnit RefUnitItem
      {
         // Returns null both when the reference is unresolved and when the stored item is not an
         // IUnit.
         get { return mRefUnit.Item as IUnit; }
         set { mRefUnit.Item = value; }
      }

      public string StatusTableName
      {
         get { return mStatusStringTable.Name; }
         set { mStatusStringTable.Name = value; }
      }

      public bool HasStatusStringRef
      {
         // A status table counts as present by name alone, even before SolveReferences has bound
         // the item.
         get { return !string.IsNullOrEmpty(mStatusStringTable.Name); }
      }

      public IConversionTable StatusStringTable
      {
         get { return mStatusStringTable.Item as IConversionTable; }
         set { mStatusStringTable.Item = value; }
      }

      public bool IsReferenced
      {
         get
         {
            // Variables are checked before typedefs, and the scan stops at the first item that
            // uses this method.
            if (mModule.Variables.Cast<Variable>().Any(variable => variable.UsesConversionMethod(this)))
            {
               return true;
            }
            if (mModule.Typedefs.Cast<Typedef>().Any(typedef => typedef.UsesConversionMethod(this)))
            {
               return true;
            }
            return false;
         }
      }

      /// <summary>
      /// Adds this method only when its status table is resolved and the caller already has a key
      /// for that table; tables missing from the dictionary are ignored, so the caller must seed
      /// every table it wants reported.
      /// </summary>
      internal virtual void GetReferencingItemsForConversionTables(Dictionary<IConversionTable, ICollection<IConversionMethod>> referencingItems)
      {
         var reference = mStatusStringTable.Item as IConversionTable;
         if ((reference != null)
             && referencingItems.TryGetValue(reference, out var references))
         {
            references.Add(this);
         }
      }

      /// <summary>
      /// Only references with a name but no item are looked up. A failure on the unit does not stop
      /// the table lookup, so both errors can be reported in one call, and the result is false if
      /// either one fails.
      /// </summary>
      public override bool SolveReferences()
      {
         bool result = true;
         if (!string.IsNullOrEmpty(mRefUnit.Name) && (mRefUnit.Item == null))
         {
            var refUnit = mModule.FindUnit(mRefUnit.Name) as Unit;
            if (refUnit == null)
            {
               string errorText = string.Format(Resources.kStrMissingReferencedUnitAtConv, Name, mRefUnit.Name);
               NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, errorText, null);
               result = false;
            }
            else
            {
               mRefUnit.Item = refUnit;
               NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
            }
         }
         if (!string.IsNullOrEmpty(mStatusStringTable.Name) && (mStatusStringTable.Item == null))
         {
            // An item of that name that is not a ConversionTable is reported the same way as a
            // missing table.
            var statusStringTable = mModule.FindConversionTable(mStatusStringTable.Name) as ConversionTable;
            if (statusStringTable == null)
            {
               string errorText = string.Format(Resources.kStrMissingTableAtConversion, mName, mStatusStringTable.Name);
               NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, errorText, null);
               result = false;
            }
            else if ((statusStringTable.TableType != TableType.VerbalRange) 
                     && (statusStringTable.TableType != TableType.Verbal)) 
            { 
               // Wrong table type.
               string errorText = string.Format(Resources.kStrWrongTableType, mName, mStatusStringTable.Name);
               NotificationHandler.ErrorMessage(ErrorCode.ReferenceToWrongObjectType, this, errorText, null);
               result = false;
            }
            else
            {
               mStatusStringTable.Item = statusStringTable;
               NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
            }
         }
         return result;
      }

      internal override void ResetAllReferences()
      {
         base.ResetAllReferences();
         mRefUnit.ResetItem(true);
         mStatusStringTable.ResetItem(true);
      }

      /// <summary>
      /// Only resolved items are added; references known just by name contribute nothing.
      /// </summary>
      internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
      {
         base.GetItemsReferencedByMe(items);
         if (mRefUnit.Item != null)
         {
            items.Add(mRefUnit.Item);
         }
         if (mStatusStringTable.Item != null)
         {
            items.Add(mStatusStringTable.Item);
         }
      }

      /// <summary>
      /// References are compared by name, not by item, so a resolved and an unresolved method with
      /// the same names count as equal.
      /// </summary>
      public override bool IsEqual(INamedItem item, bool ignoreName = false)
      {
         if (!base.IsEqual(item, ignoreName))
         {
            return false;
         }
         if (!(item is ConversionMethod conversionMethod))
         {
            return false;
         }

         if (!Comparison.AreEqual(Format, conversionMethod.Format))
         {
            return false;
         }
         if (!Comparison.AreEqual(Unit, conversionMethod.Unit))
         {
            return false;
         }
         if (!Comparison.AreEqual(mStatusStringTable.Name, conversionMethod.mStatusStringTable.Name))
         {
            return false;
         }
         if (!Comparison.AreEqual(mRefUnit.Name, conversionMethod.mRefUnit.Name))
         {
            return false;
         }
         return true;
      }

      public override void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
      {
         // Unless told to leave references alone, the module first clears every reference to this
         // method, passing keepReferenceName on, and only then removes the item.
         if (!keepReferencesUntouched)
         {
            mModule.ReplaceConversionMethodReferences(this, null, keepReferenceName);
         }
         mModule.DeleteNamedItem(this);
      }

      public override void MoveToModule(IModule module, string newName)
      {
         // The old module does the move before mModule is switched to the new one.
         mModule.MoveNamedItem(this, (Module) module, newName);
         mModule = (Module) module;
      }

      /// <summary>
      /// Each step only ever raises the version. Example: a base of 150 with a status table gives
      /// 160, and a Format longer than 255 characters then gives 171. A RefUnitName longer than 255
      /// only matters while the result is still below 160.
      /// </summary>
      public override ushort GetMinimalASAP2Version()
      {
         var result = base.GetMinimalASAP2Version();
         if ((result < 160)
             && HasStatusStringRef)
         {
            result = 160;
         }
         if (result < 171)
         {
            if (Format?.Length > 255)
            {
               result = 171;
            }
         }
         if (result < 171)
         {
            if (Unit?.Length > 255)
            {
               result = 171;
            }
         }
         if (result < 160)
         {
            if (RefUnitName?.Length > 255)
            {
               result = 160;
            }
         }
         return result;
      }

      /// <summary>
      /// Acts only when the bound item is oldTable. With a replacement the name is left as it is;
      /// with null the name is either kept or cleared, depending on keepReferenceName.
      /// </summary>
      internal virtual void ReplaceConversionTable(ConversionTable oldTable, ConversionTable newTable, bool keepReferenceName)
      {
         if (mStatusStringTable.Item == oldTable)
         {
            string oldName = mStatusStringTable.Name;
            mStatusStringTable.Item = newTable;
            if (newTable == null)
            {
               mStatusStringTable.Name = keepReferenceName ? oldName : string.Empty;
            }
         }
      }

      /// <summary>
      /// Works the same way as ReplaceConversionTable, but on the unit reference.
      /// </summary>
      internal void ReplaceUnit(Unit oldUnit, Unit newUnit, bool keepReferenceName)
      {
         if (mRefUnit.Item == oldUnit)
         {
            string oldName = mRefUnit.Name;
            mRefUnit.Item = newUnit;
            if (newUnit == null)
            {
               mRefUnit.Name = keepReferenceName ? oldName : string.Empty;
            }
         }
      }

      internal virtual bool UsesTable(ConversionTable table)
      {
         // Compares by object identity with the resolved item, so a reference known only by name
         // never matches.
         if (mStatusStringTable.Item == table)
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Works like GetReferencingItemsForConversionTables, but keyed by the resolved unit.
      /// </summary>
      internal void GetReferencingItemsForUnits(Dictionary<IUnit, ICollection<INamedBaseItem>> referencingItems)
      {
         var reference = mRefUnit.Item as IUnit;
         if ((reference != null)
             && referencingItems.TryGetValue(reference, out var references))
         {
            references.Add(this);
         }
      }
   }
}
