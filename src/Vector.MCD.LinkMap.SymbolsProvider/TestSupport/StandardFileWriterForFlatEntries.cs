/*
 * Writes each flattened entry of the symbol model to a text file, one line per entry with full
 * name, eight-digit hex address, type tag and type size. FlatEntriesProvider does the flattening
 * from the given map format, array index form and array expansion count; this class only formats
 * the results. Bitfield entries get an extra bracket holding bit offset and bit size. Any
 * exception is logged and makes Write return false, and the writer is closed in every case.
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
    internal class StandardFileWriterForFlatEntries
    {
        private readonly IInformationHandler mInformationHandler;
        private readonly DataModel.Symbols.DataModel mDataModel;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(LinkerMapFileReader));

        public StandardFileWriterForFlatEntries(DataModel.Symbols.DataModel dataModel, IInformationHandler informationHandler)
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
                    var typeSize = type.Size;
                    var typeTag = TypeService.GetTypeTag(type);
                    // For example, a bitfield of size 1 at bit offset 3 whose type has size 4
                    // prints as "s.flag 00002000h <tag> [4] [Bitfield: 3:1]". Other entries end
                    // after the size bracket.
                    var bitfieldDataEntry = entry.DataEntry as IBitfieldDataEntry;
                    if (bitfieldDataEntry != null)
                    {
                        sw.WriteLine("{0} {1:X8}h {2} [{3}] [Bitfield: {4}:{5}]", name, addr, typeTag, typeSize,
                            bitfieldDataEntry.BitOffset, bitfieldDataEntry.BitSize);
                    }
                    else
                    {
                        sw.WriteLine("{0} {1:X8}h {2} [{3}]", name, addr, typeTag, typeSize);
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
                // Closes the file even when writing stopped partway, so the lines written so far
                // remain.
                sw?.Close();
            }
            return fRc;
        }
    }
}
