/*
 * An identity conversion adds no parameters of its own and only fixes its type and the lowest
 * ASAP2 version it needs.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
   internal class IdentityConversion : ConversionMethod
   {
      internal IdentityConversion(string name, string comment, ushort partialDatabaseIndex, IModule module) 
         : base(name, comment, partialDatabaseIndex, module)
      {
      }

      public override ConversionType ConversionType
      {
         get { return ConversionType.Identity; }
      }

      public override INamedBaseItem CreateCopy(string newName)
      {
         IdentityConversion copy = new IdentityConversion(newName, Comment, PartialDatabaseIndex, mModule);
         copy.Copy(this);
         return copy;
      }

      /// <summary>
      /// The result is never below 160; for example, a base result of 150 becomes 160 and 171 stays
      /// 171.
      /// </summary>
      public override ushort GetMinimalASAP2Version()
      {
         return Math.Max((ushort) 160, base.GetMinimalASAP2Version());
      }
   }
}
