/*
 * Turns symbol-model entry types into short text tags in two vocabularies: GetTypeTag gives
 * descriptive names, and GetOldTypeTag gives sized tags such as BYTE, WORD or DWORD and maps most
 * composite types to UBYTE. Both choose a case by comparing the runtime type exactly with typeof,
 * so a subclass of a listed type falls through to "UnknownType". Enums and base types go through
 * the private helpers, and an enum whose underlying type is a base type reenters GetOldTypeTag.
 */
using Vector.MCD.LinkMap.DataModel.Symbols;

namespace Vector.MCD.LinkMap.DataModel.Util
{
    public static class TypeService
    {
        /// <summary>
        /// entryType must be non-null, because GetType is called on it before any check.
        /// </summary>
        public static string GetTypeTag(IEntryType entryType)
        {
            var type = entryType.GetType();
            if (type == typeof (ArrayEntryType))
                return "Array";
            if (type == typeof (ClassEntryType))
                return "Class";
            if (type == typeof (UnionEntryType))
                return "Union";
            if (type == typeof (FunctionType))
                return "FunctionType";
            // The tag embeds the name of the pointed-to type, so a pointer whose Type is named int
            // gives "Ptr to int". A pointer without a Type gives "Ptr to unknown (void)".
            if (type == typeof (PointerEntryType))
            {
                var pointerType = entryType as PointerEntryType;
                string s = pointerType?.Type != null ? pointerType.Type.Name : "unknown (void)";
                return string.Format("Ptr to {0}", s);
            }
            if (type == typeof (SectionEntryType))
                return "IEEESectionType";
            if (type == typeof (UnknownEntryType))
                return "UnknownType";
            if (type == typeof (EnumTable))
                return string.Format("EnumType:{0}", entryType.Name);
            if (type == typeof (TypedefEntryType))
                return string.Format("TypedefType:{0}", entryType.Name);
            if (type == typeof (OldBitfieldEntryType))
                return "OldBitfieldType";
            if (type == typeof (Function))
                return "Function";
            if (type == typeof (BaseEntryType))
            {
                var baseEntryType = entryType as BaseEntryType;
                if (baseEntryType == null)
                    return "NullBaseType";
                // Any BasicTypes value without its own case gives "UnknownBaseType".
                switch (baseEntryType.BasicType)
                {
                    case BasicTypes.BtNoType:    return "NoType";
                    case BasicTypes.BtVoid:      return "void";
                    case BasicTypes.BtChar:      return "Char";
                    case BasicTypes.BtWChar:     return "WChar";
                    case BasicTypes.BtInt32:     return "Int32";
                    case BasicTypes.BtUInt32:    return "UInt32";
                    case BasicTypes.BtFloat16:   return "Float16";
                    case BasicTypes.BtFloat32:   return "Float32";
                    case BasicTypes.BtBool:      return "Bool";
                    case BasicTypes.BtLong:      return "Long";
                    case BasicTypes.BtULong:     return "ULong";
                    case BasicTypes.BtDouble:    return "Double";
                    case BasicTypes.BtByte:      return "Byte";
                    case BasicTypes.BtUByte:     return "UByte";
                    case BasicTypes.BtShort:     return "Short";
                    case BasicTypes.BtUShort:    return "UShort";
                    case BasicTypes.BtInt64:     return "Int64";
                    case BasicTypes.BtUInt64:    return "UInt64";
                    case BasicTypes.BtUChar:     return "UChar";
                    default:                    return "UnknownBaseType";
                }
            }
            return "UnknownType";
        }

        /// <summary>
        /// Uses the same exact-type dispatch as GetTypeTag, and entryType must likewise be
        /// non-null.
        /// </summary>
        public static string GetOldTypeTag(IEntryType entryType)
        {
            var type = entryType.GetType();
            if (type == typeof (ArrayEntryType))
                return "UBYTE";
            if (type == typeof (ClassEntryType))
                return "UBYTE";
            if (type == typeof (UnionEntryType))
                return "UBYTE";
            if (type == typeof (FunctionType))
                return "UBYTE";
            if (type == typeof (PointerEntryType))
                return "UBYTE";
            if (type == typeof (SectionEntryType))
                return "UBYTE";
            if (type == typeof (UnknownEntryType))
                return "UBYTE";
            // Enum tables take their tag from their underlying type rather than a fixed UBYTE.
            if (type == typeof (EnumTable))
                return GetOldTypeTagForEnumType(entryType as IEnumTable);
            if (type == typeof (TypedefEntryType))
                return "UBYTE";
            // A bitfield's tag is its own Name, or "UBIT" when that name is null.
            if (type == typeof (OldBitfieldEntryType))
                return (entryType as OldBitfieldEntryType)?.Name ?? "UBIT";
            if (type == typeof (Function))
                return "UBYTE";
            if (type == typeof (BaseEntryType))
            {
                return GetOldTypeTagForBaseEntryType(entryType as BaseEntryType);
            }
            return "UnknownType";
        }

        /// <summary>
        /// Differs from GetTypeTag's base-type table for sized integers and floats. Char and Byte
        /// both give BYTE, Int32 gives DWORD, Short gives WORD and Int64 gives QWORD, with a U
        /// prefix for their unsigned forms, and Float32 gives FLOAT. WChar, Bool, Long and ULong
        /// keep their descriptive names.
        /// </summary>
        private static string GetOldTypeTagForBaseEntryType(IBaseEntryType baseEntryType)
        {
            var entryType = baseEntryType as BaseEntryType;
            if (entryType == null)
                return "NullBaseType";
            switch (entryType.BasicType)
            {
                case BasicTypes.BtNoType: return "NoType";
                case BasicTypes.BtVoid: return "void";
                case BasicTypes.BtChar: return "BYTE";
                case BasicTypes.BtWChar: return "WChar";
                case BasicTypes.BtInt32: return "DWORD";
                case BasicTypes.BtUInt32: return "UDWORD";
                case BasicTypes.BtFloat16: return "FLOAT16";
                case BasicTypes.BtFloat32: return "FLOAT";
                case BasicTypes.BtBool: return "Bool";
                case BasicTypes.BtLong: return "Long";
                case BasicTypes.BtULong: return "ULong";
                case BasicTypes.BtDouble: return "DOUBLE";
                case BasicTypes.BtByte: return "BYTE";
                case BasicTypes.BtUByte: return "UBYTE";
                case BasicTypes.BtShort: return "WORD";
                case BasicTypes.BtUShort: return "UWORD";
                case BasicTypes.BtInt64: return "QWORD";
                case BasicTypes.BtUInt64: return "UQWORD";
                case BasicTypes.BtUChar: return "UBYTE";
                default: return "UnknownBaseType";
            }
        }

        /// <summary>
        /// The tag comes from the underlying type: an unknown type is classified by its Size, and a
        /// base type by its basic kind.
        /// </summary>
        private static string GetOldTypeTagForEnumType(IEnumTable enumTable)
        {
            var underlyingType = enumTable.UnderlyingType;
            var entryType = underlyingType as IUnknownEntryType;
            if (entryType != null)
            {
                var size = (entryType).Size;
                // Sizes 1, 2, 4 and 8 give BYTE, WORD, DWORD and QWORD. Any other size, such as 3,
                // falls through to BYTE.
                if (size == 1)
                    return "BYTE";
                if (size == 2)
                    return "WORD";
                if (size == 4)
                    return "DWORD";
                if (size == 8)
                    return "QWORD";
            }
            else
            {
                var baseEntryType = underlyingType as IBaseEntryType;
                if (baseEntryType != null)
                    return GetOldTypeTag(baseEntryType);
            }
            // An underlying type that is neither kind, including null, also yields BYTE.
            return "BYTE";
        }
    }

}
