/*
 * Extension methods that decide whether an existing symbol-model object equals a candidate
 * described by plain values, such as a name, a basic type, sizes or child type ids. Related
 * objects are compared by their UniqueId rather than by reference, and most overloads also require
 * the object's parent or enclosing scope id to match. Each overload returns true only when every
 * listed value matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.LinkMap.DataModel.Symbols;

namespace Vector.MCD.LinkMap.DataModel.Util
{
    public static class DataModelExtensions
    {
        public static bool Matches(this UnionEntryType x, string name, UInt64 parentObjId)
        {
            // String comparison with == is ordinal and case-sensitive, so "Foo" and "foo" under
            // the same parent do not match.
            return x.ParentScope.UniqueId == parentObjId && x.Name == name;
        }

        public static bool Matches(this ClassEntryType x, string name, UInt64 parentObjId)
        {
            return x.ParentScope.UniqueId == parentObjId && x.Name == name;
        }

        public static bool Matches(this Function x, string name, UInt64 objIdfunctionType, UInt64 parentObjId)
        {
            return x.ParentScope.UniqueId == parentObjId && x.FunctionType.UniqueId == objIdfunctionType &&
                   x.Name == name;
        }

        public static bool Matches(this EnumTable x, string tableName, UInt64 parentObjId)
        {
            return x.Scope.UniqueId == parentObjId && x.Name == tableName;
        }

        /// <summary>
        /// The bit offset is compared as an int, while bitSize is compared against the entry's
        /// Size.
        /// </summary>
        public static bool Matches(this OldBitfieldEntryType x, UInt64 objIdBaseEntryType, int bitOffset, UInt64 bitSize,
            UInt64 objIdParentScope)
        {
            return x.Scope.UniqueId == objIdParentScope && x.BaseEntryType.UniqueId == objIdBaseEntryType &&
                   x.BitOffset == bitOffset && x.Size == bitSize;
        }

        public static bool Matches(this Namespace x, string namespaceName, UInt64 parentObjId)
        {
            // A global-scope namespace ignores its NameOfScope and ParentScope. It matches only
            // the pair ("", 0). For example, ("", 0) gives true, while ("", 5) or ("std", 0) gives
            // false.
            if (x.IsGlobalScope)
            {
                //if namespace == globalscope and parent = 0 -> its the same;
                if (parentObjId == 0 && namespaceName == "")
                    return true;
                return false;
            }
            return x.NameOfScope == namespaceName && x.ParentScope.UniqueId == parentObjId;
        }

        public static bool Matches(this BlockScope x, string blockIdentifier, UInt64 parentObjId)
        {
            return x.BlockIdentifier == blockIdentifier && x.ParentScope.UniqueId == parentObjId;
        }

        public static bool Matches(this BaseEntryType x, BasicTypes basicType, UInt64 objIdOfParentScope)
        {
            return x.BasicType == basicType && x.Scope.UniqueId == objIdOfParentScope;
        }

        public static bool Matches(this ArrayEntryType x, UInt64 objIdOfParentScope, UInt64 objIdEntryType,
            uint[] arrDimensionSizes)
        {
            // The dimension arrays are equal when they are the same reference, including both
            // null, or when both are non-null with identical elements in order. For example, {2,3}
            // matches {2,3} but not {3,2}, and null never matches a non-null array.
            if (x.Scope.UniqueId == objIdOfParentScope && x.Type.UniqueId == objIdEntryType &&
                (x.ArrDimensionSizes == arrDimensionSizes ||
                 (x.ArrDimensionSizes != null && arrDimensionSizes != null &&
                  x.ArrDimensionSizes.SequenceEqual(arrDimensionSizes))))
                return true;
            return false;
        }


        public static bool Matches(this SectionEntryType x, UInt64 size, UInt64 objIdOfScopeParent)
        {
            return x.Size == size && x.Scope.UniqueId == objIdOfScopeParent;
        }
        public static bool Matches(this PointerEntryType x, UInt64 objIdParentScope, UInt64 objIdEntryType,
            UInt64 ptrSize)
        {
            // A pointer whose Type is null is treated as element type id 0, so it matches
            // objIdEntryType 0.
            return x.Scope.UniqueId == objIdParentScope && (x.Type?.UniqueId ?? 0) == objIdEntryType && x.Size == ptrSize;
        }

        public static bool Matches(this FunctionType x, UInt64 objIdOfReturnType, List<UInt64> objIdsOfParameterTypes,
            UInt64 objIdOfParentScope)
        {
            if (x.Scope.UniqueId == objIdOfParentScope && x.ReturnType.UniqueId == objIdOfReturnType)
            {
                var existingParamTypes = x.ParameterTypes;
                // The parameter lists must have equal length and match position by position. For
                // example, existing ids [7,9] against [9,7] fail at index 0.
                if (existingParamTypes.Count == objIdsOfParameterTypes.Count)
                {
                    for (int index = 0, count = existingParamTypes.Count; index < count; index++)
                    {
                        IEntryType existingParamType = existingParamTypes[index];
                        if (existingParamType.UniqueId != objIdsOfParameterTypes[index])
                            return false;
                    }
                    return true;
                }
            }
            return false;
        }


        public static bool Matches(this TypedefEntryType x, string aliasName, UInt64 objIdOfScopeParent)
        {
            return x.Scope.UniqueId == objIdOfScopeParent && x.Name == aliasName;
        }
    }
}
