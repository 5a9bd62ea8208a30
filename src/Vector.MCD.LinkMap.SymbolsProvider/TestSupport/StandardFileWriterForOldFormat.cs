/*
 * Writes the flattened symbol entries in an older text layout and skips each entry whose type
 * fails AcceptTypeForOldStandardFile. Entries that pass are printed in one of four forms.
 * Bitfields print as BIT or UBIT with size and offset, and old-style bitfield types print their
 * type name. Arrays and user-defined types print only name and address, and every other accepted
 * type prints an old type tag followed by 0. FlatEntriesProvider supplies the entries; errors are
 * logged and make Write return false, and the writer is closed in every case.
 */
using System;
using System.IO;
using log4net;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;
using Vector.MCD.LinkMap.DataModel.Util;
using Vector.MCD.LinkMap.SymbolsProvider.Entries;

namespace Vector.MCD.LinkMap.SymbolsProvider.TestSupport
{
    internal class StandardFileWriterForOldFormat
    {
        private readonly IInformationHandler mInformationHandler;
        private readonly DataModel.Symbols.DataModel mDataModel;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(LinkerMapFileReader));

        public StandardFileWriterForOldFormat(DataModel.Symbols.DataModel dataModel, IInformationHandler informationHandler)
        {
            mInformationHandler = informationHandler;
            mDataModel = dataModel;
        }

        public bool Write(string path, MapFormatNumber mapFormatNumber, ArrayIndexForm arrayIndexForm, uint arrayExpansionCount)
        {
            var fRc = true;
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(path);
                var flatEntriesProvider = new FlatEntriesProvider(mDataModel, mapFormatNumber, arrayIndexForm, mInformationHandler);
                foreach (var entry in flatEntriesProvider.GetFlattenedEntries(arrayExpansionCount, 0, uint.MaxValue))
                {
                    var name = entry.GetFullName();
                    var addr = entry.Address;
                    var type = entry.Type;
                    // Filtering runs before the bitfield checks, so a bitfield is written only if
                    // its type passes the filter, such as an accepted base type.
                    if (!AcceptTypeForOldStandardFile(type))
                    {
                        continue;
                    }
                    // DataEntry can be null, in which case the type alone decides the output form.
                    if (entry.DataEntry != null)
                    {
                        var bitfieldDataEntry = entry.DataEntry as IBitfieldDataEntry;
                        if (bitfieldDataEntry != null)
                        {
                            // The signedness of the type picks the prefix. For example, a signed
                            // bitfield 3 bits wide at bit offset 5 and address 0x1000 prints as
                            // "name 00001000h BIT3 5", and an unsigned one prints UBIT3.
                            var tTag = IsSignedBaseType(type) ? "BIT" : "UBIT";
                            sw.WriteLine("{0} {1:X8}h {2}{3} {4}", name, addr, tTag, bitfieldDataEntry.BitSize, bitfieldDataEntry.BitOffset);
                            continue;
                        }

                        // Old-style bitfields are found through the data entry's own type and are
                        // written with that type's name as the tag.
                        var oldBitfieldEntryType = entry.DataEntry.Type as IOldBitfieldEntryType;
                        if (oldBitfieldEntryType != null)
                        {
                            sw.WriteLine("{0} {1:X8}h {2}", name, addr, oldBitfieldEntryType.Name);
                            continue;
                        }
                    }
                    // Arrays and classes are printed without a tag.
                    if (type is IArrayEntryType || type is IUdtBaseEntryType)
                    {
                        sw.WriteLine("{0} {1:X8}h", name, addr);
                    }
                    else
                    {
                        // Enum tables and accepted base types reach this branch, and each such
                        // line ends with a literal 0.
                        var oldTag = TypeService.GetOldTypeTag(type);
                        sw.WriteLine("{0} {1:X8}h {2} 0", name, addr, oldTag);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Exception occured: {0}", ex.Message));
                Logger.Error(string.Format("StackTrace: {0} StackTrace-End", ex.StackTrace));
                fRc = false;
            }
            finally
            {
                sw?.Close();
            }
            return fRc;
        }

        /// <summary>
        /// In the old standard format there are only the following types allowed:
        /// U8H, U8, S8, U8X, U16H, U16, S16, U16X, U32H, U32,
        /// S32, U32X, FLOAT, DOUBLE, BIT, UBIT, Array Type, Class Type, Union Type
        /// </summary>
        private bool AcceptTypeForOldStandardFile(IEntryType entryType)
        {
            // Matches exact runtime types, so a subclass of any listed class falls through to the
            // final return false. Function, pointer, section, unknown and typedef types are
            // rejected, which means entries typed by a typedef are dropped rather than resolved.
            var type = entryType.GetType();
            if (type == typeof(ArrayEntryType))
            {
                return true;
            }
            if (type == typeof(ClassEntryType))
            {
                return true;
            }
            if (type == typeof(UnionEntryType))
            {
                return true;
            }
            if (type == typeof(FunctionType))
            {
                return false;
            }
            if (type == typeof(PointerEntryType))
            {
                return false;
            }
            if (type == typeof(SectionEntryType))
            {
                return false;
            }
            if (type == typeof(UnknownEntryType))
            {
                return false;
            }
            if (type == typeof(EnumTable))
            {
                return true;
            }
            if (type == typeof(TypedefEntryType))
            {
                return false;
            }
            if (type == typeof(OldBitfieldEntryType))
            {
                return true;
            }
            if (type == typeof(Function))
            {
                return false;
            }
            if (type == typeof(BaseEntryType))
            {
                var baseEntryType = entryType as BaseEntryType;
                if (baseEntryType == null)
                {
                    return false;
                }
                // Base types are accepted only for the basic kinds listed; no-type, void and any
                // kind not listed return false.
                switch (baseEntryType.BasicType)
                {
                    case BasicTypes.BtNoType:
                        return false;
                    case BasicTypes.BtVoid:
                        return false;
                    case BasicTypes.BtByte:
                        return true;
                    case BasicTypes.BtShort:
                        return true;
                    case BasicTypes.BtInt32:
                        return true;
                    case BasicTypes.BtInt64:
                        return true;
                    case BasicTypes.BtLong:
                        return true;
                    case BasicTypes.BtUByte:
                        return true;
                    case BasicTypes.BtUShort:
                        return true;
                    case BasicTypes.BtUInt32:
                        return true;
                    case BasicTypes.BtUInt64:
                        return true;
                    case BasicTypes.BtULong:
                        return true;
                    case BasicTypes.BtFloat32:
                        return true;
                    case BasicTypes.BtDouble:
                        return true;
                    case BasicTypes.BtFloat16:
                        return true;
                    case BasicTypes.BtBool:
                        return true;
                    case BasicTypes.BtChar:
                        return true;
                    case BasicTypes.BtWChar:
                        return true;
                    case BasicTypes.BtUChar:
                        return true;
                    default:
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only for an exact BaseEntryType whose basic kind has a true case below.
        /// Every other type, such as an enum table, counts as unsigned and so yields UBIT.
        /// </summary>
        private bool IsSignedBaseType(IEntryType entryType)
        {
            if (entryType.GetType() == typeof(BaseEntryType))
            {
                var bet = entryType as BaseEntryType;
                if (bet == null)
                {
                    return false;
                }
                switch (bet.BasicType)
                {
                    case BasicTypes.BtNoType:
                        return false;
                    case BasicTypes.BtVoid:
                        return false;
                    case BasicTypes.BtByte:
                        return true;
                    case BasicTypes.BtShort:
                        return true;
                    case BasicTypes.BtInt32:
                        return true;
                    case BasicTypes.BtInt64:
                        return true;
                    case BasicTypes.BtLong:
                        return true;
                    case BasicTypes.BtUByte:
                        return false;
                    case BasicTypes.BtUShort:
                        return false;
                    case BasicTypes.BtUInt32:
                        return false;
                    case BasicTypes.BtUInt64:
                        return false;
                    case BasicTypes.BtULong:
                        return false;
                    case BasicTypes.BtFloat32:
                        return true;
                    case BasicTypes.BtDouble:
                        return false;
                    case BasicTypes.BtFloat16:
                        return true;
                    case BasicTypes.BtBool:
                        return false;
                    case BasicTypes.BtChar:
                        return true;
                    case BasicTypes.BtWChar:
                        return false;
                    case BasicTypes.BtUChar:
                        return false;
                    default:
                        return false;
                }
            }
            return false;
        }
    }
}
