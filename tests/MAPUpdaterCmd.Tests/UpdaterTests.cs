/*
 * Tests the address update: an A2L text with one measurement and three characteristics is read,
 * its references solved, and then updated from an IAR linker map that Update writes to a temp file
 * and parses. Both tests go through Update and differ only in whether a variable without
 * SYMBOL_LINK is looked up by its own name. They check the resulting addresses and the warnings
 * that the handler collects.
 */
using System.IO;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Updater.Interface;
using Vector.MCD.ASAP2ToolSet.Common;
using Vector.MCD.ASAP2Updater;
using Vector.MCD.LinkMap.SymbolsProvider;
using Xunit;

namespace MAPUpdaterCmd.Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// Each characteristic tries one branch of the update: Gain links with offset 2, Lost links
        /// to a symbol the map does not hold, and NoLink has no SYMBOL_LINK.
        /// </summary>
        private const string A2l = @"/begin PROJECT P """"
  /begin MODULE M """"
    /begin MEASUREMENT EngineSpeed """" UWORD NO_COMPU_METHOD 1 0 0 8000 ECU_ADDRESS 0x10 SYMBOL_LINK ""EngineSpeed"" 0 /end MEASUREMENT
    /begin CHARACTERISTIC Gain """" VALUE 0x20 RL 0 NO_COMPU_METHOD 0 10 SYMBOL_LINK ""Gain"" 2 /end CHARACTERISTIC
    /begin CHARACTERISTIC Lost """" VALUE 0x30 RL 0 NO_COMPU_METHOD 0 10 SYMBOL_LINK ""NotInTheMap"" 0 /end CHARACTERISTIC
    /begin CHARACTERISTIC NoLink """" VALUE 0x40 RL 0 NO_COMPU_METHOD 0 10 /end CHARACTERISTIC
    /begin RECORD_LAYOUT RL FNC_VALUES 1 UWORD ROW_DIR DIRECT /end RECORD_LAYOUT
  /end MODULE
/end PROJECT
";

        private static IModule Update(CollectingInformation handler, bool useNamesWithoutSymbolLink)
        {
            IDatabase database = ReaderTests.Read(A2l, handler, out bool read);
            Assert.True(read, string.Join("\n", handler.Messages));
            IModule module = database.Modules.Single();
            module.SolveReferences();

            string mapPath = LinkMapTests.WriteFile(LinkMapTests.IlinkMap);
            ILinkerMapFileReader mapReader = LinkerMapFileReader.GetMapFileReader();
            var mapFile = new MapFile(mapPath, MapFormatNumber.IarMapFormat12, "IAR", new LinkerMapSettings(mapReader));
            // The map text is parsed here and deleted only afterwards; in the other order there
            // would be nothing left to read.
            mapFile.LinkerMapFile = mapReader.Read(mapPath, MapFormatNumber.IarMapFormat12, null);
            File.Delete(mapPath);
            var mapFileProvider = new MapFileProvider(mapFile, new IniFile("no such file.ini"), ArrayIndexForm.PdbFormat1);

            IUpdater updater = UpdaterFactory.CreateUpdater(handler, new UpdaterCallback());
            // Both settings come from the one flag and are always set opposite to each other.
            updater.Settings.IgnoreObjectsWithoutLinkMapInformation = !useNamesWithoutSymbolLink;
            updater.Settings.UseObjectNamesForUpdateIfNoSymbolLinkAvailable = useNamesWithoutSymbolLink;
            updater.UpdateVariables(mapFileProvider, database, false, false);
            return module;
        }

        [Fact]
        public void TheVariablesGetTheAddressesOfTheirMapSymbols()
        {
            var handler = new CollectingInformation();
            IModule module = Update(handler, false);

            Assert.Equal(0x20000000u, module.FindVariable("EngineSpeed").Address);
            // the symbol offset of SYMBOL_LINK is added
            Assert.Equal(0x20000006u, module.FindVariable("Gain").Address);
            // Lost keeps its A2L address 0x30 because its link target is missing from the map.
            Assert.Equal(0x30u, module.FindVariable("Lost").Address);
            // With the flag off, NoLink keeps 0x40 and gives no warning, since Assert.Single below
            // allows only the one for NotInTheMap.
            Assert.Equal(0x40u, module.FindVariable("NoLink").Address);
            EventMessage warning = Assert.Single(handler.Messages, m => m.ErrorType == ErrorType.Warning);
            Assert.Equal(UpdaterFactory.ComponentId, warning.ComponentId);
            Assert.Contains("\"NotInTheMap\"", warning.Message);
        }

        [Fact]
        public void AVariableWithoutSymbolLinkIsLookedUpByItsNameWhenTheSettingsSaySo()
        {
            var handler = new CollectingInformation();
            IModule module = Update(handler, true);

            // NoLink is not in the map either: its warning names it
            Assert.Equal(0x40u, module.FindVariable("NoLink").Address);
            // The NotInTheMap warning is still raised as well, so this check looks for a warning
            // naming NoLink rather than expecting a single one.
            Assert.Contains(handler.Messages, m => m.ErrorType == ErrorType.Warning && m.Message.Contains("\"NoLink\""));
        }
    }
}
