/*
 * Tests the linker map reader and its INI options. Map text is written to a temporary file, read
 * through the shared reader object with a given map format number, and then queried by symbol
 * name. A handler records each message with its severity. Two sample maps are used: an entry list
 * with one row per symbol, and a module map whose entries sit inside segment blocks; ProgramTests
 * reuses both samples and WriteFile.
 */
using System.Collections.Generic;
using System.IO;
using Vector.MCD.LinkMap.Contract.Interfaces;
using Vector.MCD.LinkMap.SymbolsProvider;
using Vector.MCD.LinkMap.SymbolsProvider.Configuration;
using Xunit;

namespace MAPUpdaterCmd.Tests
{
    public class LinkMapTests
    {
        /// <summary>
        /// Keeps the severity and text of each message, never asks to cancel, and ignores actions
        /// and progress.
        /// </summary>
        private class Handler : IInformationHandler
        {
            public readonly List<string> Messages = new List<string>();

            public void OnMessage(ErrorSeverity severity, uint errorCode, string additionalInfo, string message) { Messages.Add(severity + ": " + message); }

            public void OnAction(string actionText) { }

            public void OnProgress(int percent) { }

            public bool HasCanceled() { return false; }
        }

        /// <summary>
        /// The entry list holds a linker-created symbol, two data symbols, a data symbol whose long
        /// name pushes its address onto the next line, and a code symbol; addresses use ' as a
        /// digit separator.
        /// </summary>
        internal const string IlinkMap =
            "###############################################################################\n" +
            "#    IAR ELF Linker V8.50.1.245/W32 for ARM\n" +
            "###############################################################################\n\n" +
            "*******************************************************************************\n" +
            "*** ENTRY LIST\n" +
            "***\n\n" +
            "Entry                       Address   Size  Type      Object\n" +
            "-----                       -------   ----  ----      ------\n" +
            ".iar.init_table$$Base   0x0000'0b54          --   Gb  - Linker created -\n" +
            "EngineSpeed             0x2000'0000    0x2  Data  Gb  main.o [1]\n" +
            "Gain                    0x2000'0004    0x4  Data  Gb  main.o [1]\n" +
            "a_very_long_name_of_a_calibration_table\n" +
            "                        0x2000'0010   0x10  Data  Gb  tables.o [1]\n" +
            "main                    0x0000'0a3d   0x20  Code  Gb  main.o [1]\n\n" +
            "[1] = C:\\\\project\\\\Obj\n";

        /// <summary>
        /// The module map lists entries per segment. An entry's REF BY column can continue on the
        /// next line, a long name can push its address onto the next line, and a CODE segment
        /// follows the data segment.
        /// </summary>
        internal const string XlinkMap =
            "                ****************************************\n" +
            "                *           MODULE MAP                 *\n" +
            "                ****************************************\n\n" +
            "    FILE NAME : main.r43\n" +
            "    PROGRAM MODULE, NAME : main\n\n" +
            "  SEGMENTS IN THE MODULE\n" +
            "  ======================\n" +
            "DATA16_Z\n" +
            "  Relative segment, address: 0200 - 0207 (0x8 bytes), align: 1\n" +
            "  Segment part 2.             Intra module refs:   main\n" +
            "           ENTRY                   ADDRESS         REF BY\n" +
            "           =====                   =======         ======\n" +
            "           EngineSpeed             0200            main (main)\n" +
            "                                                   ctrl_step (ctrl)\n" +
            "           Gain                    0202\n" +
            "           Ctrl_StateTableWithAVeryLongNameIndeed\n" +
            "                                   0206\n" +
            "-------------------------------------------------------------------------\n" +
            "CODE\n" +
            "  Relative segment, address: F800 - F80F (0x10 bytes), align: 1\n" +
            "  Segment part 5.\n" +
            "           ENTRY                   ADDRESS         REF BY\n" +
            "           =====                   =======         ======\n" +
            "           main                    F800            Segment part 10 (?cstart)\n";

        /// <summary>
        /// Uses a random file name in the temporary folder so that runs do not collide; the caller
        /// deletes the file.
        /// </summary>
        internal static string WriteFile(string text, string extension = ".map")
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Removes the map file whether Read returns or throws.
        /// </summary>
        private static ILinkerMapFile Read(string text, MapFormatNumber format, Handler handler)
        {
            string path = WriteFile(text);
            try
            {
                return LinkerMapFileReader.GetMapFileReader().Read(path, format, handler);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AnOptionForAnIarFormatIsReadFromTheIniFile()
        {
            // The value's trailing "; comment" is expected to be stripped, so the option reads
            // back as "3".
            string ini = WriteFile("[OPTIONS]\nMAP_FORMAT=12\nPDB_ARRAY_INDEX_FORM=3 ; comment\n", ".ini");
            ILinkerMapReaderConfiguration configuration = LinkerMapFileReader.GetMapFileReader().Configuration;
            // The options are read for format 12, the format named in the file.
            configuration.ReadOptionValuesFromIniFile(ini, MapFormatNumber.IarMapFormat12);
            File.Delete(ini);

            string value = null;
            // GetValueForOption fills the ref value and returns true when the option exists, and
            // returns false for an unknown name.
            Assert.True(configuration.GetValueForOption("PDB_ARRAY_INDEX_FORM", ref value));
            Assert.Equal("3", value);
            Assert.False(configuration.GetValueForOption("NO_SUCH_OPTION", ref value));
            Assert.Contains(configuration.AllMapFormats, f => f.Id == MapFormatNumber.IarAceMapFormat11_ObjF);
        }

        [Fact]
        public void TheIlinkEntryListGivesTheDataSymbolsWithTheirAddresses()
        {
            var handler = new Handler();
            ILinkerMapFile map = Read(IlinkMap, MapFormatNumber.IarMapFormat12, handler);

            // Any message fails the test, and the collected messages are shown as the failure
            // text.
            Assert.True(handler.Messages.Count == 0, string.Join("\n", handler.Messages));
            // The digit separator in 0x2000'0000 is dropped, giving 0x20000000.
            Assert.Equal(0x20000000UL, map.GetEntryByName("EngineSpeed", ArrayIndexForm.PdbFormat1).Address);
            IEntry gain = map.GetEntryByName("Gain", ArrayIndexForm.PdbFormat1);
            Assert.Equal(0x20000004UL, gain.Address);
            // The size comes from the Size column, 0x4.
            Assert.Equal(4UL, gain.Type.Size);
            // The address on the following line is joined to the long name before it.
            Assert.Equal(0x20000010UL, map.GetEntryByName("a_very_long_name_of_a_calibration_table", ArrayIndexForm.PdbFormat1).Address);
            // The code symbol and the linker-created symbol are not read as data symbols, so both
            // lookups give null.
            Assert.Null(map.GetEntryByName("main", ArrayIndexForm.PdbFormat1));
            Assert.Null(map.GetEntryByName(".iar.init_table$$Base", ArrayIndexForm.PdbFormat1));
        }

        [Fact]
        public void TheXlinkEntryListsGiveTheDataSymbolsWithTheirAddresses()
        {
            var handler = new Handler();
            ILinkerMapFile map = Read(XlinkMap, MapFormatNumber.IarAceMapFormat11, handler);

            Assert.Empty(handler.Messages);
            IEntry speed = map.GetEntryByName("EngineSpeed", ArrayIndexForm.PdbFormat1);
            Assert.Equal(0x200UL, speed.Address);
            // The module map has no size column. The sizes here match the distance to the next
            // entry: 0x202-0x200 gives 2 for EngineSpeed, and 0x206-0x202 gives 4 for Gain.
            Assert.Equal(2UL, speed.Type.Size);
            IEntry gain = map.GetEntryByName("Gain", ArrayIndexForm.PdbFormat1);
            Assert.Equal(0x202UL, gain.Address);
            Assert.Equal(4UL, gain.Type.Size);
            IEntry table = map.GetEntryByName("Ctrl_StateTableWithAVeryLongNameIndeed", ArrayIndexForm.PdbFormat1);
            Assert.Equal(0x206UL, table.Address);
            // The last entry matches the end of its segment, 0207: 0x207+1-0x206 gives 2.
            Assert.Equal(2UL, table.Type.Size);
            // main lies in the CODE segment and is not returned as a data symbol.
            Assert.Null(map.GetEntryByName("main", ArrayIndexForm.PdbFormat1));
        }

        [Fact]
        public void AMapWithoutSymbolsOrFileIsReported()
        {
            var handler = new Handler();
            // Text without an entry list still yields a map object, but it brings both an error
            // about the format and a warning that no variable was found.
            ILinkerMapFile map = Read("no entry list here\n", MapFormatNumber.IarMapFormat12, handler);
            Assert.NotNull(map);
            Assert.Contains(handler.Messages, m => m.StartsWith("Error: The MAP file") && m.EndsWith("is not a map file of the format 12."));
            Assert.Contains(handler.Messages, m => m.StartsWith("Warning: MAP file") && m.EndsWith("contains no variable!?"));

            // A file that does not exist makes Read return null instead of an empty map.
            Assert.Null(LinkerMapFileReader.GetMapFileReader().Read("/no/such/file.map", MapFormatNumber.IarMapFormat12, handler));
        }
    }
}
