/*
 * A conversion method given by a formula string and an optional inverse formula, where a separate
 * flag records whether the inverse is present. Copy, IsEqual and the version check all use that
 * flag as well as the string.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
   internal class FormulaConversion : ConversionMethod, IFormulaConversion
   {
      private string mInverseFormula;

      internal FormulaConversion(string name, string comment, ushort partialDatabaseIndex, IModule module) 
         : base(name, comment, partialDatabaseIndex, module)
      {
         Formula = string.Empty;
         // Assigning the property sets the flag to true, so the next line puts it back to false.
         InverseFormula = string.Empty;
         HasInverseFormula = false;
      }

      public string Formula { get; set; }

      public string InverseFormula
      {
         get { return mInverseFormula; }
         set
         {
            // Any assignment, even an empty string, marks the inverse as present.
            mInverseFormula = value;
            HasInverseFormula = true;
         }
      }

      public bool HasInverseFormula { get; set; }

      public override ConversionType ConversionType
      {
         get { return ConversionType.Formula; }
      }

      /// <summary>
      /// A formula longer than 255 characters, or a flagged inverse of that length, raises the
      /// version to 171; an inverse whose flag is false is ignored.
      /// </summary>
      public override ushort GetMinimalASAP2Version()
      {
         var result = base.GetMinimalASAP2Version();
         if (result < 171)
         {
            if ((Formula?.Length > 255)
                || (HasInverseFormula && (mInverseFormula?.Length > 255)))
            {
               result = 171;
            }
         }
         return result;
      }

      public override INamedBaseItem CreateCopy(string newName)
      {
         FormulaConversion copy = new FormulaConversion(newName, Comment, PartialDatabaseIndex, mModule);
         copy.Copy(this);
         return copy;
      }

      /// <summary>
      /// Assigning InverseFormula sets the flag to true, so HasInverseFormula is copied afterwards
      /// to restore the source's actual flag; swapping these two lines would mark every copy as
      /// having an inverse.
      /// </summary>
      internal override void Copy(ConversionMethod source)
      {
         base.Copy(source);
         if (source is FormulaConversion formulaConversion)
         {
            Formula = formulaConversion.Formula;
            InverseFormula = formulaConversion.InverseFormula;
            HasInverseFormula = formulaConversion.HasInverseFormula;
         }
      }

      /// <summary>
      /// The inverse strings are compared even when both flags are false.
      /// </summary>
      public override bool IsEqual(INamedItem item, bool ignoreName = false)
      {
         if (!base.IsEqual(item, ignoreName))
         {
            return false;
         }
         if (!(item is FormulaConversion formulaConversion))
         {
            return false;
         }
         if (!Comparison.AreEqual(Formula, formulaConversion.Formula))
         {
            return false;
         }
         if (HasInverseFormula != formulaConversion.HasInverseFormula)
         {
            return false;
         }
         if (!Comparison.AreEqual(InverseFormula, formulaConversion.InverseFormula))
         {
            return false;
         }
         return true;
      }
   }
}
