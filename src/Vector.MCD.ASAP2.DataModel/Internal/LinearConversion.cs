/*
 * A linear conversion defined by a factor and an offset on top of the shared conversion method
 * fields, with copying, exact comparison and a version floor of 160.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
   internal class LinearConversion : ConversionMethod, ILinearConversion
   {
      internal LinearConversion(string name, string comment, ushort partialDatabaseIndex, IModule module) 
         : base(name, comment, partialDatabaseIndex, module)
      {
         // Defaults are factor 1 and offset 0.
         Factor = 1.0;
         Offset = 0.0;
      }

      public double Factor { get; set; }
      public double Offset { get; set; }

      public override ConversionType ConversionType
      {
         get { return ConversionType.Linear;}
      }

      public override INamedBaseItem CreateCopy(string newName)
      {
         LinearConversion copy = new LinearConversion(newName, Comment, PartialDatabaseIndex, mModule);
         copy.Copy(this);
         return copy;
      }

      /// <summary>
      /// The factor and offset are copied only when the source is also a LinearConversion;
      /// otherwise just the base fields change.
      /// </summary>
      internal override void Copy(ConversionMethod source)
      {
         base.Copy(source);
         if (source is LinearConversion linearConversion)
         {
            Factor = linearConversion.Factor;
            Offset = linearConversion.Offset;
         }
      }

      /// <summary>
      /// The factor and offset are compared exactly with double.Equals, so values that differ only
      /// by rounding count as different.
      /// </summary>
      public override bool IsEqual(INamedItem item, bool ignoreName = false)
      {
         if (!base.IsEqual(item, ignoreName))
         {
            return false;
         }
         if (!(item is LinearConversion linearConversion))
         {
            return false;
         }
         if (!Factor.Equals(linearConversion.Factor))
         {
            return false;
         }
         if (!Offset.Equals(linearConversion.Offset))
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// As with identity conversions, the result is at least 160 whatever the base reports.
      /// </summary>
      public override ushort GetMinimalASAP2Version()
      {
         return Math.Max((ushort) 160, base.GetMinimalASAP2Version());
      }
   }
}
