/*
 * Static helpers that walk a tree of AML definitions, in which IAmlComposition nodes hold
 * children. SearchAmlMember does a depth-first search for the first node whose tag matches.
 * AmlContainsInt64 reports whether a definition, or anything nested under a struct, tagged struct
 * or tagged union, is a signed or unsigned 64-bit integer.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Writer.Properties;

namespace Vector.MCD.ASAP2.Writer.Internal
{
   class AmlHelper
   {
      internal static IAmlDefinition SearchAmlMember(string tag, IEnumerable<IAmlDefinition> amlDefinitionList)
      {
         foreach (IAmlDefinition amlNode in amlDefinitionList)
         {
            // A node is checked before its children and before its later siblings. Null comes back
            // only when no node at any depth matches.
            if (amlNode.Tag.Equals(tag))
            {
               return amlNode;
            }

            if(amlNode is IAmlComposition)
            {
               IAmlDefinition foundItem = SearchAmlMember(tag, (amlNode as IAmlComposition).Children);
               if (foundItem != null)
                  return foundItem;
            }
         }

         return null;
      }

      internal static bool AmlContainsInt64(IAmlDefinition amlDefinition)
      {
         switch (amlDefinition.Type)
         {
            case AmlNodeType.Struct:
            case AmlNodeType.TaggedStruct:
            case AmlNodeType.TaggedUnion:
               // A node of one of these three types that is not an IAmlComposition counts as
               // holding no 64-bit member.
               if(amlDefinition is IAmlComposition)
               {
                  foreach (IAmlDefinition amlChildDef in (amlDefinition as IAmlComposition).Children)
                  {
                     if (AmlContainsInt64(amlChildDef))
                        return true;
                  }
               }
               break;
            case AmlNodeType.Int64:
            case AmlNodeType.UInt64:
               return true;
         }

         return false;
      }
   }
}
