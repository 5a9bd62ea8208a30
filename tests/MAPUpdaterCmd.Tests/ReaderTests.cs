using System.IO;
using System.Linq;
using Vector.MCD.ASAP2.DataModel;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Reader.Interface;
using Xunit;

namespace MAPUpdaterCmd.Tests
{
    public class ReaderTests
    {
        internal const string CoreA2l = @"ASAP2_VERSION 1 61
/begin PROJECT P ""project""
  /begin HEADER ""header °C""
    VERSION ""V1""
    PROJECT_NO P42
  /end HEADER
  /begin MODULE Engine ""engine""
    /begin MOD_PAR ""mod par""
      VERSION ""1.0""
      ADDR_EPK 0x8000
      EPK ""EPK_1""
      SUPPLIER ""supplier""
      SYSTEM_CONSTANT ""GAIN"" ""2""
      /begin MEMORY_SEGMENT Ram ""ram"" DATA RAM INTERN 0x20000000 0x1000 -1 -1 -1 -1 -1
      /end MEMORY_SEGMENT
      /begin CALIBRATION_METHOD ""InCircuit"" 2
        /begin CALIBRATION_HANDLE 0x10 0x20
          CALIBRATION_HANDLE_TEXT ""page""
        /end CALIBRATION_HANDLE
      /end CALIBRATION_METHOD
    /end MOD_PAR
    /begin MOD_COMMON ""common""
      BYTE_ORDER MSB_FIRST
      ALIGNMENT_BYTE 1
      ALIGNMENT_WORD 2
    /end MOD_COMMON
    /begin MEASUREMENT EngineSpeed ""speed"" UWORD CM_RPM 1 0.5 0 8000
      ECU_ADDRESS 0x1000
      SYMBOL_LINK ""EngineSpeed"" 0
      DISPLAY_IDENTIFIER Speed
      BIT_MASK 0xFFF
      /begin IF_DATA XCP LINK_MAP ""EngineSpeed"" 0x1000 0 0 0 1 0x8F 0 /end IF_DATA
    /end MEASUREMENT
    /begin CHARACTERISTIC Gain ""gain"" VALUE 0x2000 RL_WORD 0 CM_RPM -10 10.5
      SYMBOL_LINK ""Gain"" 0
      FORMAT ""%5.2""
    /end CHARACTERISTIC
    /begin CHARACTERISTIC Curve1 ""curve"" CURVE 0x2100 RL_CURVE 0 NO_COMPU_METHOD 0 100
      /begin AXIS_DESCR COM_AXIS EngineSpeed CM_RPM 8 0 8000
        AXIS_PTS_REF SpeedAxis
      /end AXIS_DESCR
    /end CHARACTERISTIC
    /begin AXIS_PTS SpeedAxis ""axis"" 0x3000 EngineSpeed RL_AXIS 0 CM_RPM 8 0 8000
      SYMBOL_LINK ""SpeedAxis"" 0
    /end AXIS_PTS
    /begin COMPU_METHOD CM_RPM ""rpm"" FORM ""%8.2"" ""rpm""
      /begin FORMULA ""X1*2+3"" /end FORMULA
    /end COMPU_METHOD
    /begin COMPU_METHOD CM_TAB """" TAB_VERB ""%4.0"" """"
      COMPU_TAB_REF VT_STATE
    /end COMPU_METHOD
    /begin COMPU_VTAB VT_STATE ""states"" TAB_VERB 2
      0 ""off"" 1 ""on""
      DEFAULT_VALUE ""unknown""
    /end COMPU_VTAB
    /begin COMPU_TAB CT_LIN """" TAB_INTP 2
      0 0.5 10 5
    /end COMPU_TAB
    /begin RECORD_LAYOUT RL_WORD
      FNC_VALUES 1 UWORD ROW_DIR DIRECT
    /end RECORD_LAYOUT
    /begin RECORD_LAYOUT RL_CURVE
      FNC_VALUES 1 SWORD COLUMN_DIR DIRECT
    /end RECORD_LAYOUT
    /begin RECORD_LAYOUT RL_AXIS
      NO_AXIS_PTS_X 1 UBYTE
      AXIS_PTS_X 2 UWORD INDEX_INCR DIRECT
      RESERVED 3 BYTE
    /end RECORD_LAYOUT
  /end MODULE
/end PROJECT
";

        internal static IDatabase Read(string text, CollectingInformation handler, out bool result)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".a2l");
            File.WriteAllText(path, text, System.Text.Encoding.Latin1);
            IDatabase database = DatabaseFactory.CreateDatabase(handler);
            IReader reader = ReaderFactory.CreateReader(handler, null);
            reader.PredefinedASAP2Version = 161;
            reader.DemoVersion = false;
            reader.IgnoreIfData = false;
            reader.SupportPureObjectList = true;
            reader.AllowSpecialFormatSyntax = true;
            reader.AllowSymbolAsString = true;
            reader.AllowDifferentBlockBrackets = true;
            reader.AllowReservedWithDatatype = true;
            reader.IgnoreUnknownIfData = true;
            result = reader.Read(database, path, null, false, out ushort version);
            File.Delete(path);
            return database;
        }

        [Fact]
        public void TheCoreObjectsAreReadAndWrittenBack()
        {
            var handler = new CollectingInformation();
            IDatabase database = Read(CoreA2l, handler, out bool result);
            Assert.True(result, string.Join("\n", handler.Messages));
            IModule module = database.Modules.Single();
            Assert.True(module.SolveReferences(), string.Join("\n", handler.Messages));

            Assert.Equal("EngineSpeed", module.FindMeasurement("EngineSpeed").SymbolName);
            string text = WriterTests.Write(database, handler);

            Assert.DoesNotContain(handler.Messages, m => m.ErrorType != ErrorType.Information);
            Assert.Contains("PROJECT_NO P42", text);
            Assert.Contains("ADDR_EPK 0x8000", text);
            Assert.Contains(@"SYSTEM_CONSTANT ""GAIN"" ""2""", text);
            Assert.Matches(@"MEMORY_SEGMENT\s+Ram ""ram"" DATA RAM INTERN 0x20000000 0x1000 -1 -1 -1 -1 -1", text);
            Assert.Matches(@"/begin CALIBRATION_HANDLE\s+0x10 0x20\s+CALIBRATION_HANDLE_TEXT ""page""", text);
            Assert.Contains("BYTE_ORDER MSB_FIRST", text);
            Assert.Matches(@"/begin MEASUREMENT EngineSpeed ""speed""\s+UWORD CM_RPM 1 0.5 0 8000[\s\S]*BIT_MASK 0xFFF[\s\S]*DISPLAY_IDENTIFIER Speed[\s\S]*ECU_ADDRESS 0x1000[\s\S]*SYMBOL_LINK ""EngineSpeed"" 0", text);
            Assert.Matches(@"/begin CHARACTERISTIC Gain ""gain""\s+VALUE 0x2000 RL_WORD 0 CM_RPM -10 10.5[\s\S]*FORMAT ""%5.2""", text);
            Assert.Matches(@"/begin AXIS_DESCR\s+COM_AXIS EngineSpeed CM_RPM 8 0 8000\s+AXIS_PTS_REF SpeedAxis", text);
            Assert.Matches(@"/begin AXIS_PTS SpeedAxis ""axis""\s+0x3000 EngineSpeed RL_AXIS 0 CM_RPM 8 0 8000", text);
            Assert.Matches(@"/begin FORMULA\s+""X1\*2\+3""", text);
            // the Latin-1 input keeps its characters
            Assert.Contains(@"/begin HEADER ""header °C""", text);
            Assert.Matches(@"TAB_VERB ""%4.0"" """"\s+COMPU_TAB_REF VT_STATE", text);
            Assert.Matches(@"/begin COMPU_VTAB VT_STATE ""states""\s+TAB_VERB 2\s+0 ""off""\s+1 ""on""\s+DEFAULT_VALUE ""unknown""", text);
            Assert.Matches(@"/begin COMPU_TAB CT_LIN """"\s+TAB_INTP 2\s+0 0.5\s+10 5", text);
            Assert.Matches(@"/begin RECORD_LAYOUT RL_AXIS\s+NO_AXIS_PTS_X 1 UBYTE\s+AXIS_PTS_X 2 UWORD INDEX_INCR DIRECT\s+RESERVED 3 BYTE", text);
        }

        [Fact]
        public void ASyntaxErrorIsReportedWithItsLine()
        {
            var handler = new CollectingInformation();
            Read("/begin PROJECT P \"\"\n  /begin MODULE M \"\"\n    /begin MEASUREMENT X \"\" UWORD\n  /end MODULE\n/end PROJECT\n", handler, out bool result);
            Assert.False(result);
            EventMessage error = handler.Messages.First(m => m.ErrorType == ErrorType.Error);
            Assert.Matches(@"\.a2l \(4\): Syntax error", error.Message);
        }

        [Fact]
        public void ObjectsOutsideAModuleGoIntoADefaultModule()
        {
            var handler = new CollectingInformation();
            IDatabase database = Read("/begin MEASUREMENT M1 \"\" UBYTE NO_COMPU_METHOD 0 0 0 255 ECU_ADDRESS 0x10 /end MEASUREMENT\n", handler, out bool result);
            Assert.True(result, string.Join("\n", handler.Messages));
            Assert.Equal(0x10u, database.Modules.Single().FindMeasurement("M1").Address);
        }
    }
}
