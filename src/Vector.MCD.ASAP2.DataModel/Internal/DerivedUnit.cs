/*
 * A derived unit is defined from another unit through a gradient and an offset. The other unit is
 * held as a named reference that starts as a name and is bound by SolveReferences, unbound by
 * ResetAllReferences and rebound or cleared by ReplaceRefUnit. IsDependentOn follows the chain of
 * referenced units so callers can find whether a unit depends on another one, directly or through
 * other units.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
   internal class DerivedUnit : Unit, IDerivedUnit
   {
      private readonly NamedReference mRefUnit;

      internal DerivedUnit(string name, string comment, ushort partialDatabaseIndex, IModule module) 
         : base(name, comment, partialDatabaseIndex, module)
      {
         // Defaults are gradient 1 and offset 0, with no referenced unit.
         Gradient = 1.0;
         Offset = 0.0;
         mRefUnit = new NamedReference(string.Empty, ReferenceType.Unit);
      }

      /// <summary>
      /// Acts only when the bound item is oldUnit. A replacement keeps the existing name; with null
      /// the name is either kept or cleared, depending on keepReferenceName.
      /// </summary>
      internal override void ReplaceRefUnit(Unit oldUnit, Unit newUnit, bool keepReferenceName)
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

      public double Gradient { get; set; }
      public double Offset { get; set; }

      public string RefUnitName
      {
         get { return mRefUnit.Name; }
         set { mRefUnit.Name = value; }
      }

      public IUnit RefUnitItem
      {
         get { return mRefUnit.Item as IUnit; }
         set { mRefUnit.Item = value; }
      }

      public override UnitType UnitType
      {
         get { return UnitType.Derived; }
      }

      public override INamedBaseItem CreateCopy(string newName)
      {
         // The copy is created in the same module and partial database, and Copy then carries over
         // the reference item as well as its name.
         DerivedUnit copy = new DerivedUnit(newName, Comment, PartialDatabaseIndex, mModule);
         copy.Copy(this);
         return copy;
      }

      /// <summary>
      /// Base fields are always copied; the gradient, offset and reference are copied only when the
      /// source is also a DerivedUnit.
      /// </summary>
      internal override void Copy(Unit source)
      {
         base.Copy(source);
         if (source is DerivedUnit derivedUnit)
         {
            Gradient = derivedUnit.Gradient;
            Offset = derivedUnit.Offset;
            mRefUnit.Name = derivedUnit.mRefUnit.Name;
            mRefUnit.Item = derivedUnit.mRefUnit.Item;
         }
      }

      /// <summary>
      /// The reference is compared by name only. Gradient and offset use double.Equals, which is
      /// exact and treats NaN as equal to NaN.
      /// </summary>
      public override bool IsEqual(INamedItem item, bool ignoreName = false)
      {
         if (!base.IsEqual(item, ignoreName))
         {
            return false;
         }
         if (!(item is DerivedUnit derivedUnit))
         {
            return false;
         }
         if (!Comparison.AreEqual(mRefUnit.Name, derivedUnit.mRefUnit.Name))
         {
            return false;
         }
         if (!Gradient.Equals(derivedUnit.Gradient))
         {
            return false;
         }
         if (!Offset.Equals(derivedUnit.Offset))
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Resolves only a named, unbound reference; a failed lookup is reported and returns false,
      /// leaving the item null for a later retry.
      /// </summary>
      public override bool SolveReferences()
      {
         bool result = true;
         if (!string.IsNullOrEmpty(mRefUnit.Name) && (mRefUnit.Item == null))
         {
            var refUnit = mModule.FindUnit(mRefUnit.Name) as Unit;
            if (refUnit == null)
            {
               string errorText = string.Format(Resources.kStrMissingReferencedUnitAtUnit, Name, mRefUnit.Name);
               NotificationHandler.ErrorMessage(ErrorCode.UnresolvedReference, this, errorText, null);
               result = false;
            }
            else
            {
               mRefUnit.Item = refUnit;
               NotificationHandler.AddModifiedItem(this, ItemModificationType.SolveReferences);
            }
         }
         return result;
      }

      public override ushort GetMinimalASAP2Version()
      {
         var result = base.GetMinimalASAP2Version();
         // A RefUnitName longer than 255 characters lifts the result to 160 only when it was
         // lower.
         if (result < 160)
         {
            if (RefUnitName?.Length > 255)
            {
               result = 160;
            }
         }
         return result;
      }

      internal override void ResetAllReferences()
      {
         base.ResetAllReferences();
         mRefUnit.ResetItem(true);
      }

      internal override void GetItemsReferencedByMe(HashSet<INamedItem> items)
      {
         base.GetItemsReferencedByMe(items);
         if (mRefUnit.Item != null)
         {
            items.Add(mRefUnit.Item);
         }
      }

      /// <summary>
      /// Returns true when the referenced unit is the target or depends on it further down the
      /// chain. This unit is added to alreadyCheckedUnits before recursing, and the recursion is
      /// skipped for a unit already in the set, so a loop ends. Example: for A→B→A with target C, A
      /// records itself and recurses into B, which finds A already in the set and returns false.
      /// </summary>
      internal override bool IsDependentOn(IUnit unit, HashSet<IUnit> alreadyCheckedUnits)
      {
         if (mRefUnit.Item is Unit refUnit)
         {
            if (refUnit == unit)
            {
               return true;
            }
            if (!alreadyCheckedUnits.Contains(refUnit))
            {
               alreadyCheckedUnits.Add(this);
               if (refUnit.IsDependentOn(unit, alreadyCheckedUnits))
               {
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Adds this unit only when its reference is resolved and the caller already has a key for
      /// the referenced unit.
      /// </summary>
      internal override void GetReferencingItemsForUnits(Dictionary<IUnit, ICollection<INamedBaseItem>> referencingItems)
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
