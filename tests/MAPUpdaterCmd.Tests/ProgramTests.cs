/*
 * Starts the built program with the dotnet host, as its own process, in a temporary folder. xUnit
 * creates one instance per test, so each test gets a fresh folder, which Dispose deletes. The
 * tests write the A2L, map and INI files there, pass bare names on the command line, and then
 * check the exit code, the console output and out.a2l. The exit code is 0 on success, 1 when a
 * symbol is missing from the map, and 2 on errors.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace MAPUpdaterCmd.Tests
{
    /// <summary>Starts the program MAPUpdaterCmd in a folder of its own, on files that the test writes.</summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Three objects carry the addresses 0x10, 0x20 and 0x30 and link by SYMBOL_LINK to symbols
        /// of LinkMapTests.IlinkMap, so a successful update replaces each address.
        /// </summary>
        private const string A2l = @"ASAP2_VERSION 1 61
/begin PROJECT P """"
  /begin MODULE M """"
    /begin MEASUREMENT EngineSpeed """" UWORD NO_COMPU_METHOD 1 0 0 8000 ECU_ADDRESS 0x10 SYMBOL_LINK ""EngineSpeed"" 0 /end MEASUREMENT
    /begin CHARACTERISTIC Gain """" VALUE 0x20 RL 0 NO_COMPU_METHOD 0 10 SYMBOL_LINK ""Gain"" 0 /end CHARACTERISTIC
    /begin AXIS_PTS Axis """" 0x30 NO_INPUT_QUANTITY RL_AXIS 0 NO_COMPU_METHOD 8 0 100 SYMBOL_LINK ""a_very_long_name_of_a_calibration_table"" 0 /end AXIS_PTS
    /begin RECORD_LAYOUT RL FNC_VALUES 1 UWORD ROW_DIR DIRECT /end RECORD_LAYOUT
    /begin RECORD_LAYOUT RL_AXIS AXIS_PTS_X 1 UWORD INDEX_INCR DIRECT /end RECORD_LAYOUT
  /end MODULE
/end PROJECT
";

        /// <summary>
        /// The A2ML block describes the IF_DATA contents. EngineSpeed has no SYMBOL_LINK, so its
        /// symbol name comes only from the LINK_MAP entry of its IF_DATA.
        /// </summary>
        private const string AmlA2l = @"ASAP2_VERSION 1 61
/begin PROJECT P """"
  /begin MODULE M """"
    /begin A2ML
      struct Display { long; double; double; };
      block ""IF_DATA"" taggedunion if_data {
        ""CANAPE_EXT"" struct {
          int;
          taggedstruct {
            ""LINK_MAP"" struct { char[256]; long; uint; uint; long; uint; uint; uint; };
            ""DISPLAY"" struct Display;
          };
        };
        ""ETK"" struct {
          enum { ""OFF"" = 0, ""ON"" = 1 };
          taggedstruct { (""EVENT"" uint)*; block ""RANGE"" struct { ulong; ulong; }; };
        };
      };
    /end A2ML
    /begin IF_DATA ETK ON EVENT 1 EVENT 2 /begin RANGE 0x100 0x200 /end RANGE /end IF_DATA
    /begin MEASUREMENT EngineSpeed """" UWORD NO_COMPU_METHOD 1 0 0 8000
      ECU_ADDRESS 0x10
      /begin IF_DATA CANAPE_EXT 100 LINK_MAP ""EngineSpeed"" 0x10 0 0 0 1 0x8F 0 DISPLAY 0 0 8000 /end IF_DATA
    /end MEASUREMENT
  /end MODULE
/end PROJECT
";

        /// <summary>
        /// Created when the test instance is constructed, so it exists before any Write.
        /// </summary>
        private readonly string mFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // Deletes recursively, removing every file the test and the program wrote.
            Directory.Delete(mFolder, true);
        }

        /// <summary>
        /// Returns the bare name, which resolves because the program runs with mFolder as its
        /// working folder.
        /// </summary>
        private string Write(string name, string text)
        {
            File.WriteAllText(Path.Combine(mFolder, name), text);
            return name;
        }

        private int Run(out string output, params string[] args)
        {
            // Standard output is redirected so that the test can check the program's messages.
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = mFolder, RedirectStandardOutput = true };
            // The program is taken from the test's own output folder; ArgumentList passes each
            // argument separately, with no quoting by hand.
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "MAPUpdaterCmd.dll"));
            foreach (string arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            using Process process = Process.Start(start);
            // Reads the output to its end before waiting, so that a full pipe cannot block the
            // child process while the test waits for it.
            output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return process.ExitCode;
        }

        private string Output()
        {
            return File.ReadAllText(Path.Combine(mFolder, "out.a2l"));
        }

        [Fact]
        public void TheObjectsGetTheAddressesOfTheMap()
        {
            Write("in.a2l", A2l);
            Write("app.map", LinkMapTests.IlinkMap);
            // No -T is given in this run, and the map format comes from this INI file in the
            // working folder.
            Write("Updater.INI", "[OPTIONS]\nMAP_FORMAT=12\n");

            Assert.Equal(0, Run(out string output, "-I", "in.a2l", "-A", "app.map", "-O", "out.a2l"));
            // Program messages are tagged with <...>, so their absence means a clean run.
            Assert.DoesNotContain("<", output);
            string text = Output();
            Assert.Contains("ECU_ADDRESS 0x20000000", text);
            Assert.Contains("VALUE 0x20000004 RL", text);
            Assert.Contains("0x20000010 NO_INPUT_QUANTITY RL_AXIS", text);

            // Once Gain is renamed in the map, its symbol cannot be found: the run ends with exit
            // code 1 and a warning, and Gain keeps its old address, 0x20.
            Write("app.map", LinkMapTests.IlinkMap.Replace("Gain ", "Other "));
            Assert.Equal(1, Run(out output, "-I", "in.a2l", "-A", "app.map", "-O", "out.a2l"));
            Assert.Contains("<WARNING> MAP-definition not found in the MAP file and therefore could not be updated: value: \"Gain\"", output);
            Assert.Contains("VALUE 0x20 RL", Output());
        }

        [Theory]
        [InlineData(11)]
        [InlineData(12)]
        [InlineData(57)]
        [InlineData(58)]
        public void EachIarFormatReadsItsMap(int mapFormat)
        {
            Write("in.a2l", A2l);
            Write("app.map", LinkMapTests.IlinkMap);
            // Each run names its own INI with -T, which sets the map format tested.
            Write("formats.ini", "[OPTIONS]\nMAP_FORMAT=" + mapFormat + "\n");

            Assert.Equal(0, Run(out string output, "-I", "in.a2l", "-A", "app.map", "-T", "formats.ini", "-O", "out.a2l"));
            Assert.Contains("ECU_ADDRESS 0x20000000", Output());
        }

        [Fact]
        public void WithoutInputTheProgramWritesAnEmptyDatabase()
        {
            Write("app.map", LinkMapTests.IlinkMap);
            Write("Updater.INI", "[OPTIONS]\nMAP_FORMAT=12\n");

            // Without -I, the output holds only the version line and an empty project; the pattern
            // accepts an optional byte order mark.
            Assert.Equal(0, Run(out _, "-A", "app.map", "-O", "out.a2l"));
            Assert.Matches(@"^\uFEFF?ASAP2_VERSION 1 61\s+/begin PROJECT \w+ """"\s+/end PROJECT\s*$", Output());
        }

        [Fact]
        public void TheA2mlAndTheIfDataBlocksComeOutAndTheLinkMapIsUpdated()
        {
            Write("in.a2l", AmlA2l);
            Write("app.map", LinkMapTests.IlinkMap);
            Write("Updater.INI", "[OPTIONS]\nMAP_FORMAT=12\n");

            Assert.Equal(0, Run(out string output, "-I", "in.a2l", "-A", "app.map", "-O", "out.a2l"));
            string text = Output();
            // The A2ML definitions must come out with their structure intact, checked up to the
            // first member of LINK_MAP.
            Assert.Matches(@"struct Display \{\s+long;\s+double;\s+double;\s+\};", text);
            Assert.Matches(@"block ""IF_DATA"" taggedunion if_data \{\s+""CANAPE_EXT"" struct \{\s+int;\s+taggedstruct \{\s+""LINK_MAP"" struct \{\s+char\[256\];", text);
            Assert.Matches(@"\(""EVENT"" uint\)\*;\s+block ""RANGE"" struct \{\s+ulong;\s+ulong;\s+\};", text);
            // The IF_DATA numbers are written in hex: EVENT 1 becomes 0x01, and the range 0x100
            // becomes 0x0100.
            Assert.Matches(@"/begin IF_DATA ETK\s+ON\s+EVENT 0x01\s+EVENT 0x02\s+/begin RANGE\s+0x0100\s+0x0200\s+/end RANGE\s+/end IF_DATA", text);
            // the symbol of EngineSpeed stands only in its LINK_MAP
            Assert.Contains("ECU_ADDRESS 0x20000000", text);
            // The second LINK_MAP field, 0x10 in the input, takes the map address; the other
            // fields are kept.
            Assert.Contains("LINK_MAP \"EngineSpeed\" 0x20000000 0 0 0 1 0x8F 0", text);

            Write("in.a2l", AmlA2l.Replace("LINK_MAP \"EngineSpeed\"", "LINK_MAP 5"));
            Assert.Equal(2, Run(out output, "-I", "in.a2l", "-A", "app.map", "-O", "out.a2l"));
            Assert.Contains("<ERROR> in.a2l (23): IF_DATA syntax error at '5': IF_DATA: a string is expected.", output);
        }

        [Fact]
        public void ErrorsAreReportedWithExitCode2()
        {
            Write("in.a2l", A2l);
            Write("app.map", LinkMapTests.IlinkMap);
            Write("coff.ini", "[OPTIONS]\nMAP_FORMAT=19\n");
            Write("Updater.INI", "[OPTIONS]\nMAP_FORMAT=12\n");

            // Each missing or bad argument gives exit code 2 and an <ERROR> line.
            Assert.Equal(2, Run(out string output, "-I", "in.a2l", "-A", "app.map"));
            Assert.Equal("<ERROR> Missing output file on command line.", output.Trim());

            Assert.Equal(2, Run(out output, "-I", "in.a2l", "-O", "out.a2l"));
            Assert.Equal("<ERROR> No map file specified on command line.", output.Trim());

            // The format 19 named in coff.ini is refused, even though Updater.INI names a format
            // that is read.
            Assert.Equal(2, Run(out output, "-I", "in.a2l", "-A", "app.map", "-T", "coff.ini", "-O", "out.a2l"));
            Assert.Contains("<ERROR> The used map file type '19' is not supported.", output);

            Assert.Equal(2, Run(out output, "-I", "in.a2l", "-A", "missing.map", "-O", "out.a2l"));
            Assert.Contains("<ERROR> Error reading map file 'missing.map'", output);
        }
    }
}
