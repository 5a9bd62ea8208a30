/*
 * ConversionTable is the abstract base for conversion tables: it keeps ValuePair entries in a list
 * ordered by their sort values, plus an optional default value with its own flag. Subclasses add
 * pairs through AddValPair, which uses a binary search in GetInsertPosition to keep the order.
 * Whether the table is used, and how often, is found by asking each conversion method in the
 * module whether UsesTable matches this table.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
   /// <summary>
   /// Subclasses supply the numeric key that orders pairs in the table and their own equality test.
   /// </summary>
   internal abstract class ValuePair
   {
      protected ValuePair()
      {
      }

      internal abstract double GetSortValue();
      internal abstract bool IsEqual(ValuePair valuePair);
   }

   internal abstract class ConversionTable : NamedBaseItem, IConversionTable
   {
      /// <summary>
      /// Stored apart from HasDefaultValue, so an empty default value can still be marked as
      /// present.
      /// </summary>
      private string mDefaultValue;
      protected readonly List<ValuePair> mValPairList;

      internal ConversionTable(string name, string comment, ushort partialDatabaseIndex, IModule module) 
         : base(name, comment, partialDatabaseIndex, module)
      {
         mDefaultValue = string.Empty;
         HasDefaultValue = false;
         mValPairList = new List<ValuePair>();
      }

      /// <summary>
      /// Copies the comment and the default value state; the pair list is not touched here.
      /// </summary>
      internal virtual void Copy(ConversionTable source)
      {
         Comment = source.Comment;
         mDefaultValue = source.mDefaultValue;
         HasDefaultValue = source.HasDefaultValue;
      }

      public virtual TableType TableType
      {
         get { return TableType.Unknown; }
      }

      public override ObjectType ObjectType
      {
         get { return ObjectType.ConversionTable; }
      }

      public override string ObjectTypeName
      {
         get { return Resources.kStrConversionTable; }
      }

      public string DefaultValue
      {
         get { return mDefaultValue; }
         set
         {
            // Setting any value, even an empty one, marks the default as present; HasDefaultValue
            // can still be reset to false on its own afterwards.
            mDefaultValue = value;
            HasDefaultValue = true;
         }
      }

      public bool HasDefaultValue { get; set; }

      public ushort NumberValuePairs
      {
         get { return (ushort) mValPairList.Count; }
      }

      public bool IsReferenced
      {
         get
         {
            // Each module conversion method is cast to ConversionMethod so that its internal
            // UsesTable can be called.
            return mModule.ConversionMethods.Any(conversion => ((ConversionMethod) conversion).UsesTable(this));
         }
      }

      public uint NumberOfReferences
      {
         get
         {
            uint result = 0;
            foreach (IConversionMethod conversion in mModule.ConversionMethods)
            {
               if (((ConversionMethod) conversion).UsesTable(this))
               {
                  ++result;
               }
            }
            return result;
         }
      }


      /// <summary>
      /// Pairs are compared by position. Since insertion keeps them sorted and pairs with equal
      /// keys stay in insertion order, tables holding the same pairs added in a different order
      /// among equal keys can compare as unequal.
      /// </summary>
      public override bool IsEqual(INamedItem item, bool ignoreName = false)
      {
         if (!base.IsEqual(item, ignoreName))
         {
            return false;
         }
         if (!(item is ConversionTable conversionTable))
         {
            return false;
         }

         if (!Comparison.AreEqual(mDefaultValue, conversionTable.mDefaultValue))
         {
            return false;
         }
         if (HasDefaultValue != conversionTable.HasDefaultValue)
         {
            return false;
         }
         if (mValPairList.Count != conversionTable.mValPairList.Count)
         {
            return false;
         }
         for (int i = 0; i < mValPairList.Count; i++)
         {
            if (!mValPairList[i].IsEqual(conversionTable.mValPairList[i]))
            {
               return false;
            }
         }
         return true;
      }

      public override void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
      {
         if (!keepReferencesUntouched)
         {
            mModule.ReplaceConversionTableReferences(this, null, keepReferenceName);
         }
         mModule.DeleteNamedItem(this);
      }

      public override void MoveToModule(IModule module, string newName)
      {
         mModule.MoveNamedItem(this, (Module) module, newName);
         mModule = (Module) module;
      }

      /// <summary>
      /// Only a default value that is flagged present and longer than 255 characters raises the
      /// result to 171.
      /// </summary>
      public override ushort GetMinimalASAP2Version()
      {
         ushort result = base.GetMinimalASAP2Version();
         if (result < 171)
         {
            if (HasDefaultValue)
            {
               if (DefaultValue?.Length > 255)
               {
                  result = 171;
               }
            }
         }
         return result;
      }

      protected void AddValPair(ValuePair valPair)
      {
         mValPairList.Insert(GetInsertPosition(valPair.GetSortValue()), valPair);
      }

      /// <summary>
      /// Returns the index just after the last pair whose sort value is less than or equal to
      /// newValue, so equal keys keep insertion order. Example with keys [1,3,3,5] and 3: the last
      /// key 5 is above 3, so the search runs; mid 1 (3) sets start to 2, mid 2 (3) sets start to
      /// 3, mid 3 (5) sets end to 2, and 3 is returned.
      /// </summary>
      protected int GetInsertPosition(double newValue)
      {
         int loopEnd = mValPairList.Count;
         if (loopEnd == 0)
         {
            // Our new position is 0.
            return 0;
         }
         // Fast path: values added in ascending order go straight to the end without a search.
         if (mValPairList[loopEnd - 1].GetSortValue() <= newValue)
         {
            // Our table isn't empty but our new position is at the end.
            return loopEnd;
         }
         int loopStart = 0; // Loop start.
         int newIndex = 0; // New insert position.
         loopEnd = loopEnd - 1; // Reduce loop by 1 because space is after our position.
         while (loopStart <= loopEnd)
         {
            newIndex = (loopStart + loopEnd) >> 1;
            if (newValue < mValPairList[newIndex].GetSortValue())
            {
               loopEnd = newIndex - 1;
            }
            else
            {
               loopStart = newIndex + 1;
            }
         }
         // When the loop ends, loopStart is the first index whose key is greater than newValue.
         return loopStart;
      }
   }
}
