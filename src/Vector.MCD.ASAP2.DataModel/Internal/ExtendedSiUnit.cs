/*
 * Describes a unit by seven short integer values, one for each named base quantity, all zero by
 * default. Copying and equality cover all seven values on top of the base unit fields.
 */
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
   internal class ExtendedSiUnit : Unit, IExtendedSiUnit
   {
      internal ExtendedSiUnit(string name, string comment, ushort partialDatabaseIndex, IModule module) 
         : base(name, comment, partialDatabaseIndex, module)
      {
         // Every value starts at zero, so two newly created units differ only in their base
         // fields.
         Length = 0;
         Mass = 0;
         Time = 0;
         ElectricCurrent = 0;
         Temperature = 0;
         AmountOfSubstance = 0;
         LuminousIntensity = 0;
      }

      public short Length { get; set; }
      public short Mass { get; set; }
      public short Time { get; set; }
      public short ElectricCurrent { get; set; }
      public short Temperature { get; set; }
      public short AmountOfSubstance { get; set; }
      public short LuminousIntensity { get; set; }

      public override UnitType UnitType
      {
         get { return UnitType.ExtendedSi; }
      }

      public override INamedBaseItem CreateCopy(string newName)
      {
         // The new unit keeps this one's comment, partial database and module; only the name
         // differs.
         ExtendedSiUnit copy = new ExtendedSiUnit(newName, Comment, PartialDatabaseIndex, mModule);
         copy.Copy(this);
         return copy;
      }

      /// <summary>
      /// The seven values are copied only when the source is also an ExtendedSiUnit; otherwise just
      /// the base fields change.
      /// </summary>
      internal override void Copy(Unit source)
      {
         base.Copy(source);
         if (source is ExtendedSiUnit extendedSiUnit)
         {
            Length = extendedSiUnit.Length;
            Mass = extendedSiUnit.Mass;
            Time = extendedSiUnit.Time;
            ElectricCurrent = extendedSiUnit.ElectricCurrent;
            Temperature = extendedSiUnit.Temperature;
            AmountOfSubstance = extendedSiUnit.AmountOfSubstance;
            LuminousIntensity = extendedSiUnit.LuminousIntensity;
         }
      }

      /// <summary>
      /// Any other unit type, or a difference in any of the seven values, makes the result false.
      /// </summary>
      public override bool IsEqual(INamedItem item, bool ignoreName = false)
      {
         if (!base.IsEqual(item, ignoreName))
         {
            return false;
         }
         if (!(item is ExtendedSiUnit extendedSiUnit))
         {
            return false;
         }
         if (Length != extendedSiUnit.Length)
         {
            return false;
         }
         if (Mass != extendedSiUnit.Mass)
         {
            return false;
         }
         if (Time != extendedSiUnit.Time)
         {
            return false;
         }
         if (ElectricCurrent != extendedSiUnit.ElectricCurrent)
         {
            return false;
         }
         if (Temperature != extendedSiUnit.Temperature)
         {
            return false;
         }
         if (AmountOfSubstance != extendedSiUnit.AmountOfSubstance)
         {
            return false;
         }
         if (LuminousIntensity != extendedSiUnit.LuminousIntensity)
         {
            return false;
         }
         return true;
      }
   }
}
