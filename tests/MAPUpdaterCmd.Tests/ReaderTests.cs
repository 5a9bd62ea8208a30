/*
 * Tests the A2L reader together with the writer. Read writes the text as Latin-1 to a temporary
 * file, sets a tolerant set of reader options, lets a test override them, and reads into a new
 * database. Most tests then solve references, write the database back through WriterTests.Write,
 * and match fragments of the written text with regular expressions. Others check the warning and
 * error messages; these start with the file name and line in parentheses, and several tests
 * compare only the text after "): ".
 */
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
        /// <summary>
        /// Covers header, module parameters, common settings, a measurement, characteristics with a
        /// shared axis, computation methods and tables, and record layouts. The degree sign in the
        /// header checks that Latin-1 characters come through.
        /// </summary>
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
    /begin MEASUREMENT EngineSpeed ""speed"" UWORD CM_RPM 1 0.5 0 0xFFFF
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

        /// <summary>
        /// Returns the database even when reading failed; result tells whether Read succeeded.
        /// </summary>
        internal static IDatabase Read(string text, CollectingInformation handler, out bool result, System.Action<IReader> options = null)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".a2l");
            // Latin-1 writes the degree sign as a single byte, which the round trip at the header
            // assertion then checks.
            File.WriteAllText(path, text, System.Text.Encoding.Latin1);
            IDatabase database = DatabaseFactory.CreateDatabase(handler);
            IReader reader = ReaderFactory.CreateReader(handler, null);
            // The version 161 is set in advance; several texts below have no ASAP2_VERSION line.
            reader.PredefinedASAP2Version = 161;
            reader.DemoVersion = false;
            reader.IgnoreIfData = false;
            reader.SupportPureObjectList = true;
            reader.AllowSpecialFormatSyntax = true;
            reader.AllowSymbolAsString = true;
            reader.AllowDifferentBlockBrackets = true;
            reader.AllowReservedWithDatatype = true;
            reader.IgnoreUnknownIfData = true;
            // Runs after the defaults above, so a test's options override them.
            options?.Invoke(reader);
            // The version read from the file is discarded.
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
            // References must resolve, for example the axis reference SpeedAxis and the
            // computation method CM_RPM.
            Assert.True(module.SolveReferences(), string.Join("\n", handler.Messages));

            Assert.Equal("EngineSpeed", module.FindMeasurement("EngineSpeed").SymbolName);
            string text = WriterTests.Write(database, handler);

            // Information messages are allowed; any warning or error fails the test.
            Assert.DoesNotContain(handler.Messages, m => m.ErrorType != ErrorType.Information);
            Assert.Contains("PROJECT_NO P42", text);
            Assert.Contains("ADDR_EPK 0x8000", text);
            Assert.Contains(@"SYSTEM_CONSTANT ""GAIN"" ""2""", text);
            Assert.Matches(@"MEMORY_SEGMENT\s+Ram ""ram"" DATA RAM INTERN 0x20000000 0x1000 -1 -1 -1 -1 -1", text);
            Assert.Matches(@"/begin CALIBRATION_HANDLE\s+0x10 0x20\s+CALIBRATION_HANDLE_TEXT ""page""", text);
            Assert.Contains("BYTE_ORDER MSB_FIRST", text);
            // The writer orders the optional keywords differently from the input: BIT_MASK,
            // DISPLAY_IDENTIFIER, ECU_ADDRESS, SYMBOL_LINK. The upper limit 0xFFFF is written as
            // 65535.
            Assert.Matches(@"/begin MEASUREMENT EngineSpeed ""speed""\s+UWORD CM_RPM 1 0.5 0 65535[\s\S]*BIT_MASK 0xFFF[\s\S]*DISPLAY_IDENTIFIER Speed[\s\S]*ECU_ADDRESS 0x1000[\s\S]*SYMBOL_LINK ""EngineSpeed"" 0", text);
            Assert.Matches(@"/begin CHARACTERISTIC Gain ""gain""\s+VALUE 0x2000 RL_WORD 0 CM_RPM -10 10.5[\s\S]*FORMAT ""%5.2""", text);
            Assert.Matches(@"/begin AXIS_DESCR\s+COM_AXIS EngineSpeed CM_RPM 8 0 8000\s+AXIS_PTS_REF SpeedAxis", text);
            Assert.Matches(@"/begin AXIS_PTS SpeedAxis ""axis""\s+0x3000 EngineSpeed RL_AXIS 0 CM_RPM 8 0 8000", text);
            Assert.Matches(@"/begin FORMULA\s+""X1\*2\+3""", text);
            // the Latin-1 input keeps its characters
            Assert.Contains(@"/begin HEADER ""header °C""", text);
            Assert.Matches(@"TAB_VERB ""%4.0"" """"\s+COMPU_TAB_REF VT_STATE", text);
            Assert.Matches(@"/begin COMPU_VTAB VT_STATE ""states""\s+TAB_VERB 2\s+0 ""off""\s+1 ""on""\s+DEFAULT_VALUE ""unknown""", text);
            // Each COMPU_TAB pair is written as input value and output value: 0 to 0.5 and 10 to
            // 5.
            Assert.Matches(@"/begin COMPU_TAB CT_LIN """"\s+TAB_INTP 2\s+0 0.5\s+10 5", text);
            Assert.Matches(@"/begin RECORD_LAYOUT RL_AXIS\s+NO_AXIS_PTS_X 1 UBYTE\s+AXIS_PTS_X 2 UWORD INDEX_INCR DIRECT\s+RESERVED 3 BYTE", text);
        }

        [Fact]
        public void FoldersUnitsUserRightsAndVariantCodingAreReadAndWrittenBack()
        {
            var handler = new CollectingInformation();
            // The objects refer to one another by name: groups, functions, a frame, units, user
            // rights and variant coding point to the measurements and characteristics above them.
            IDatabase database = Read(@"ASAP2_VERSION 1 61
/begin PROJECT P """"
  /begin MODULE M """"
    /begin MEASUREMENT Speed """" UWORD CM 1 0 0 8000 ECU_ADDRESS 0x10 /end MEASUREMENT
    /begin MEASUREMENT Mode """" UBYTE CM_CAR 1 0 0 3 ECU_ADDRESS 0x12 /end MEASUREMENT
    /begin CHARACTERISTIC Gain """" VALUE 0x20 RL 0 CM 0 10
      COMPARISON_QUANTITY Speed
      /begin ANNOTATION ANNOTATION_LABEL ""label"" /begin ANNOTATION_TEXT ""line"" /end ANNOTATION_TEXT /end ANNOTATION
    /end CHARACTERISTIC
    /begin CHARACTERISTIC Offset """" VALUE 0x30 RL 0 CM 0 10 /end CHARACTERISTIC
    /begin COMPU_METHOD CM """" IDENTICAL ""%6.2"" ""km/h"" REF_UNIT kmh /end COMPU_METHOD
    /begin COMPU_METHOD CM_CAR """" TAB_VERB ""%4.0"" """" COMPU_TAB_REF VT_CAR /end COMPU_METHOD
    /begin COMPU_VTAB VT_CAR """" TAB_VERB 2 0 ""Sedan"" 1 ""Coupe"" /end COMPU_VTAB
    /begin RECORD_LAYOUT RL FNC_VALUES 1 UWORD ROW_DIR DIRECT /end RECORD_LAYOUT
    /begin GROUP Engine ""engine"" ROOT
      /begin REF_CHARACTERISTIC Gain /end REF_CHARACTERISTIC
      /begin REF_MEASUREMENT Speed /end REF_MEASUREMENT
      /begin SUB_GROUP Sub /end SUB_GROUP
    /end GROUP
    /begin GROUP Sub """" /end GROUP
    /begin FUNCTION Control ""control""
      /begin DEF_CHARACTERISTIC Gain /end DEF_CHARACTERISTIC
      /begin IN_MEASUREMENT Speed /end IN_MEASUREMENT
      /begin OUT_MEASUREMENT Mode /end OUT_MEASUREMENT
      /begin LOC_MEASUREMENT Speed /end LOC_MEASUREMENT
      /begin SUB_FUNCTION Helper /end SUB_FUNCTION
      FUNCTION_VERSION ""1.0""
    /end FUNCTION
    /begin FUNCTION Helper """" /end FUNCTION
    /begin FRAME Fr ""frame"" 3 2 FRAME_MEASUREMENT Speed /end FRAME
    /begin UNIT kmh ""speed"" ""km/h"" DERIVED REF_UNIT ms UNIT_CONVERSION 3.5 0 SI_EXPONENTS 1 0 -1 0 0 0 0 /end UNIT
    /begin UNIT ms """" ""m/s"" EXTENDED_SI SI_EXPONENTS 1 0 -1 0 0 0 0 /end UNIT
    /begin USER_RIGHTS Calibrator READ_ONLY /begin REF_GROUP Engine /end REF_GROUP /end USER_RIGHTS
    /begin VARIANT_CODING
      VAR_SEPARATOR "".""
      /begin VAR_CRITERION Car ""car"" Sedan Coupe VAR_MEASUREMENT Mode /end VAR_CRITERION
      /begin VAR_FORBIDDEN_COMB Car Coupe /end VAR_FORBIDDEN_COMB
      /begin VAR_CHARACTERISTIC Gain Car /begin VAR_ADDRESS 0x20 0x40 /end VAR_ADDRESS /end VAR_CHARACTERISTIC
      /begin VAR_CHARACTERISTIC Offset Car /end VAR_CHARACTERISTIC
    /end VARIANT_CODING
  /end MODULE
/end PROJECT
", handler, out bool result);
            Assert.True(result, string.Join("\n", handler.Messages));
            // Solving references must find every name used by the groups, functions, frame, units
            // and variant coding.
            Assert.True(database.Modules.Single().SolveReferences(), string.Join("\n", handler.Messages));
            string text = WriterTests.Write(database, handler);

            Assert.DoesNotContain(handler.Messages, m => m.ErrorType != ErrorType.Information);
            Assert.Matches(@"ANNOTATION_LABEL ""label""[\s\S]*/begin ANNOTATION_TEXT\s+""line""", text);
            Assert.Matches(@"/begin GROUP Engine ""engine""\s+ROOT\s+/begin REF_CHARACTERISTIC\s+Gain\s+/end REF_CHARACTERISTIC\s+/begin REF_MEASUREMENT\s+Speed\s+/end REF_MEASUREMENT\s+/begin SUB_GROUP\s+Sub", text);
            Assert.Matches(@"/begin DEF_CHARACTERISTIC\s+Gain[\s\S]*/begin IN_MEASUREMENT\s+Speed[\s\S]*/begin OUT_MEASUREMENT\s+Mode[\s\S]*/begin LOC_MEASUREMENT\s+Speed[\s\S]*/begin SUB_FUNCTION\s+Helper[\s\S]*FUNCTION_VERSION ""1.0""", text);
            // The frame's second number, 2, is written in hex as 0x2.
            Assert.Matches(@"/begin FRAME Fr ""frame""\s+3 0x2\s+FRAME_MEASUREMENT\s+Speed", text);
            Assert.Matches(@"/begin UNIT kmh ""speed""\s+""km/h"" DERIVED\s+REF_UNIT ms\s+UNIT_CONVERSION 3.5 0", text);
            Assert.Matches(@"""m/s"" EXTENDED_SI\s+SI_EXPONENTS 1 0 -1 0 0 0 0", text);
            Assert.Matches(@"/begin USER_RIGHTS Calibrator\s+READ_ONLY\s+/begin REF_GROUP\s+Engine", text);
            Assert.Matches(@"VAR_SEPARATOR "".""\s+/begin VAR_CRITERION\s+Car ""car""\s+Sedan Coupe\s+VAR_MEASUREMENT Mode", text);
            Assert.Matches(@"/begin VAR_FORBIDDEN_COMB\s+Car Coupe", text);
            Assert.Matches(@"/begin VAR_CHARACTERISTIC\s+Gain\s+Car\s+/begin VAR_ADDRESS\s+0x20 0x40", text);

            // the written file, with its empty VAR_ADDRESS, reads back to the same text
            IDatabase again = Read(text, handler, out result);
            Assert.True(result, string.Join("\n", handler.Messages));
            // Writing the reread database must give exactly the same text, which shows the written
            // form is stable.
            Assert.Equal(text, WriterTests.Write(again, handler));
        }

        [Fact]
        public void TheTypedefsInstancesBlobsAndTransformersOfVersion171AreReadAndWrittenBack()
        {
            var handler = new CollectingInformation();
            // Uses the version 1.71 keywords, which the baseline version 161 does not cover; the
            // text declares ASAP2_VERSION 1 71.
            IDatabase database = Read(@"ASAP2_VERSION 1 71
/begin PROJECT P """"
  /begin MODULE M """"
    /begin TYPEDEF_MEASUREMENT T_Speed ""speed type"" UWORD NO_COMPU_METHOD 1 0 0 8000
      MATRIX_DIM 2 3
      LAYOUT ROW_DIR
    /end TYPEDEF_MEASUREMENT
    /begin TYPEDEF_CHARACTERISTIC T_Curve ""curve type"" CURVE RL_CURVE 0 NO_COMPU_METHOD 0 100
      /begin AXIS_DESCR STD_AXIS NO_INPUT_QUANTITY NO_COMPU_METHOD 8 0 10 /end AXIS_DESCR
      FORMAT ""%4.1""
    /end TYPEDEF_CHARACTERISTIC
    /begin TYPEDEF_AXIS T_Axis ""axis type"" NO_INPUT_QUANTITY RL_AXIS 0 NO_COMPU_METHOD 8 0 10
      MONOTONY MON_INCREASE
    /end TYPEDEF_AXIS
    /begin TYPEDEF_BLOB T_Blob ""blob type"" 0x40 ADDRESS_TYPE PLONG /end TYPEDEF_BLOB
    /begin TYPEDEF_STRUCTURE T_Struct ""struct"" 0x20
      CONSISTENT_EXCHANGE
      SYMBOL_TYPE_LINK ""struct_t""
      /begin STRUCTURE_COMPONENT speed T_Speed 0 MATRIX_DIM 2 SYMBOL_TYPE_LINK ""speed"" /end STRUCTURE_COMPONENT
      /begin STRUCTURE_COMPONENT speed2 T_Speed 12 /end STRUCTURE_COMPONENT
    /end TYPEDEF_STRUCTURE
    /begin INSTANCE Inst ""instance"" T_Struct 0x1000
      MATRIX_DIM 4
      READ_WRITE
      SYMBOL_LINK ""Inst"" 0
      /begin OVERWRITE speed2 0
        CONVERSION NO_COMPU_METHOD
        LIMITS 1 9
        PHYS_UNIT ""rpm""
      /end OVERWRITE
    /end INSTANCE
    /begin BLOB Image ""image"" 0x2000 0x100
      ADDRESS_TYPE PWORD
      CALIBRATION_ACCESS NO_CALIBRATION
      SYMBOL_LINK ""Image"" 0
    /end BLOB
    /begin TRANSFORMER Tr ""1.0"" ""t32.dll"" ""t64.dll"" 100 ON_CHANGE NO_INVERSE_TRANSFORMER
      /begin TRANSFORMER_IN_OBJECTS Image /end TRANSFORMER_IN_OBJECTS
      /begin TRANSFORMER_OUT_OBJECTS Gain /end TRANSFORMER_OUT_OBJECTS
    /end TRANSFORMER
    /begin CHARACTERISTIC Gain """" VALUE 0x30 RL 0 NO_COMPU_METHOD 0 10 /end CHARACTERISTIC
    /begin RECORD_LAYOUT RL_CURVE NO_AXIS_PTS_X 1 UBYTE AXIS_PTS_X 2 UWORD INDEX_INCR DIRECT FNC_VALUES 3 UWORD ROW_DIR DIRECT /end RECORD_LAYOUT
    /begin RECORD_LAYOUT RL_AXIS AXIS_PTS_X 1 UWORD INDEX_INCR DIRECT /end RECORD_LAYOUT
    /begin RECORD_LAYOUT RL FNC_VALUES 1 UWORD ROW_DIR DIRECT /end RECORD_LAYOUT
  /end MODULE
/end PROJECT
", handler, out bool result);
            Assert.True(result, string.Join("\n", handler.Messages));
            Assert.True(database.Modules.Single().SolveReferences(), string.Join("\n", handler.Messages));
            // Writes with version 171 so the newer keywords are kept.
            string text = WriterTests.Write(database, handler, 171);

            Assert.DoesNotContain(handler.Messages, m => m.ErrorType != ErrorType.Information);
            // LAYOUT comes out before MATRIX_DIM, the reverse of the input order.
            Assert.Matches(@"/begin TYPEDEF_MEASUREMENT T_Speed ""speed type""\s+UWORD NO_COMPU_METHOD 1 0 0 8000\s+LAYOUT ROW_DIR\s+MATRIX_DIM 2 3", text);
            Assert.Matches(@"CURVE RL_CURVE 0 NO_COMPU_METHOD 0 100\s+/begin AXIS_DESCR\s+STD_AXIS NO_INPUT_QUANTITY NO_COMPU_METHOD 8 0 10\s+/end AXIS_DESCR\s+FORMAT ""%4.1""", text);
            Assert.Matches(@"/begin TYPEDEF_AXIS T_Axis ""axis type""\s+NO_INPUT_QUANTITY RL_AXIS 0 NO_COMPU_METHOD 8 0 10\s+MONOTONY MON_INCREASE", text);
            Assert.Matches(@"/begin TYPEDEF_BLOB T_Blob ""blob type""\s+0x40\s+ADDRESS_TYPE PLONG", text);
            // Within a structure component, SYMBOL_TYPE_LINK is written before MATRIX_DIM.
            Assert.Matches(@"0x20\s+CONSISTENT_EXCHANGE\s+SYMBOL_TYPE_LINK ""struct_t""\s+/begin STRUCTURE_COMPONENT\s+speed T_Speed\s+0\s+SYMBOL_TYPE_LINK ""speed""\s+MATRIX_DIM 2\s+/end STRUCTURE_COMPONENT\s+/begin STRUCTURE_COMPONENT\s+speed2 T_Speed\s+12", text);
            // The OVERWRITE block is written before READ_WRITE and SYMBOL_LINK.
            Assert.Matches(@"T_Struct 0x1000\s+MATRIX_DIM 4\s+/begin OVERWRITE speed2 0\s+CONVERSION NO_COMPU_METHOD\s+LIMITS 1 9\s+PHYS_UNIT ""rpm""\s+/end OVERWRITE\s+READ_WRITE\s+SYMBOL_LINK ""Inst"" 0", text);
            Assert.Matches(@"/begin BLOB Image ""image""\s+0x2000 0x100\s+ADDRESS_TYPE PWORD\s+CALIBRATION_ACCESS NO_CALIBRATION", text);
            Assert.Matches(@"""1.0"" ""t32.dll"" ""t64.dll"" 100 ON_CHANGE NO_INVERSE_TRANSFORMER\s+/begin TRANSFORMER_IN_OBJECTS\s+Image\s+/end TRANSFORMER_IN_OBJECTS\s+/begin TRANSFORMER_OUT_OBJECTS\s+Gain", text);
        }

        [Fact]
        public void ALaterDefinitionOfAnObjectIsIgnoredOrWithAvoidDuplicateNamesRenamed()
        {
            const string text = "/begin PROJECT P \"\" /begin MODULE M \"\"\n"
                + "/begin MEASUREMENT Speed \"first\" UWORD NO_COMPU_METHOD 1 0 0 10 /end MEASUREMENT\n"
                + "/begin CHARACTERISTIC Speed \"second\" VALUE 0x20 RL 0 NO_COMPU_METHOD 0 10 /end CHARACTERISTIC\n"
                + "/end MODULE /end PROJECT\n";
            var handler = new CollectingInformation();
            IModule module = Read(text, handler, out bool result).Modules.Single();
            Assert.True(result);
            Assert.Matches(@"\.a2l \(3\): The CHARACTERISTIC 'Speed' is defined more than once; the later definition is ignored\.", handler.Messages.Single(m => m.ErrorType == ErrorType.Warning).Message);
            // The first definition, the measurement, stays and the characteristic is dropped.
            Assert.Equal("first", module.FindVariable("Speed").Comment);
            Assert.Null(module.FindCharacteristic("Speed"));

            handler = new CollectingInformation();
            // With AvoidDuplicateNames, the characteristic is kept under another name and no
            // warning is given.
            module = Read(text, handler, out result, reader => reader.AvoidDuplicateNames = true).Modules.Single();
            Assert.DoesNotContain(handler.Messages, m => m.ErrorType != ErrorType.Information);
            Assert.Equal("second", module.Characteristics.Single().Comment);
            Assert.NotEqual("Speed", module.Characteristics.Single().Name);
        }

        [Fact]
        public void AKeywordOfANewerVersionOrAsANameIsAnErrorUnlessAllowedAndADeprecatedOneIsAWarning()
        {
            const string text = "ASAP2_VERSION 1 61\n/begin PROJECT P \"\" /begin MODULE M \"\"\n/begin BLOB Image \"\" 0x2000 0x100 /end BLOB\n"
                + "/begin MEASUREMENT VERSION \"\" UWORD NO_COMPU_METHOD 1 0 0 10 ARRAY_SIZE 2 /end MEASUREMENT\n"
                + "/begin GROUP G \"\" /begin REF_MEASUREMENT VERSION /end REF_MEASUREMENT /end GROUP\n/end MODULE /end PROJECT\n";
            var handler = new CollectingInformation();
            Read(text, handler, out bool result);
            var errors = handler.Messages.Where(m => m.ErrorType == ErrorType.Error).Select(m => m.Message).ToList();
            // The errors are expected in text order: the BLOB keyword, then the two uses of
            // VERSION as a name.
            Assert.Equal(3, errors.Count);
            Assert.Matches(@"\.a2l \(3\): The keyword 'BLOB' is not allowed in ASAP2 version 1\.61\.", errors[0]);
            Assert.Matches(@"\.a2l \(4\): The keyword 'VERSION' is used as a name\.", errors[1]);
            Assert.Matches(@"\.a2l \(5\): The keyword 'VERSION' is used as a name\.", errors[2]);
            // ARRAY_SIZE gives only a warning, the single one of this read.
            Assert.Matches(@"\.a2l \(4\): The keyword 'ARRAY_SIZE' is deprecated; use 'MATRIX_DIM' instead\.", handler.Messages.Single(m => m.ErrorType == ErrorType.Warning).Message);

            handler = new CollectingInformation();
            IDatabase database = Read(text, handler, out result, reader =>
            {
                // Allowing both the newer keywords and keywords as names removes all three errors
                // and keeps the blob and the measurement.
                reader.AllowKeywordsOfNewerVersion = true;
                reader.AllowKeywordsAsSymbol = true;
            });
            Assert.DoesNotContain(handler.Messages, m => m.ErrorType == ErrorType.Error);
            Assert.NotNull(database.Modules.Single().FindBlob("Image"));
            Assert.NotNull(database.Modules.Single().FindMeasurement("VERSION"));
        }

        [Fact]
        public void TheToleranceOptionsChangeWhatIsRead()
        {
            // The project number is a quoted string with a space, the measurement has two
            // CANAPE_EXT IF_DATA blocks, and no MOD_COMMON sets the alignment.
            const string text = "ASAP2_VERSION 1 61\n/begin PROJECT P \"\" /begin HEADER \"\" PROJECT_NO \"P 42\" /end HEADER /begin MODULE M \"\"\n"
                + "/begin A2ML block \"IF_DATA\" taggedunion if_data { \"CANAPE_EXT\" struct { int; }; }; /end A2ML\n"
                + "/begin MEASUREMENT Speed \"\" UWORD NO_COMPU_METHOD 1 0 0 10\n"
                + "/begin IF_DATA CANAPE_EXT 1 /end IF_DATA /begin IF_DATA CANAPE_EXT 2 /end IF_DATA /end MEASUREMENT\n/end MODULE /end PROJECT\n";
            var handler = new CollectingInformation();
            IModule module = Read(text, handler, out bool result).Modules.Single();
            // By default, both IF_DATA blocks are kept, the word alignment is 2, and "P 42" is an
            // error.
            Assert.Equal(2, module.FindMeasurement("Speed").IfDataObjects.IfDataObjects.Count());
            Assert.Equal(2, module.AlignmentWord);
            Assert.EndsWith("Invalid project number 'P 42'.", handler.Messages.Single(m => m.ErrorType == ErrorType.Error).Message);

            handler = new CollectingInformation();
            IDatabase database = Read(text, handler, out result, reader =>
            {
                // These options drop the second IF_DATA block with a message, set the default
                // alignment to 1, and accept the project number.
                reader.RemoveDuplicateIfDataCANapeExt = true;
                reader.UseDefaultAlignment1 = true;
                reader.AllowSpecialProjectNoSyntax = true;
            });
            module = database.Modules.Single();
            Assert.Single(module.FindMeasurement("Speed").IfDataObjects.IfDataObjects);
            Assert.Contains(handler.Messages, m => m.Message.EndsWith("A second IF_DATA CANAPE_EXT of 'Speed' was removed."));
            Assert.Equal(1, module.AlignmentWord);
            Assert.DoesNotContain(handler.Messages, m => m.ErrorType == ErrorType.Error);
            Assert.Equal("P 42", database.ProjectNumber);

            // The handler from the previous read is reused, and the messages are not checked. With
            // the A2ML ignored, the measurement keeps no IF_DATA either.
            module = Read(text, handler, out result, reader => reader.IgnoreAml = true).Modules.Single();
            Assert.Empty(module.AmlDefinitions);
            Assert.Empty(module.FindMeasurement("Speed").IfDataObjects.IfDataObjects);
        }

        [Fact]
        public void AnUnknownKeywordAnInvalidValueOrASpecialFormatIsAnErrorUnlessAllowed()
        {
            const string text = "/begin PROJECT P \"\" /begin MODULE M \"\"\n/begin MEASUREMENT Speed \"\" UWORD NO_COMPU_METHOD 1 0 0 10\n"
                + "VENDOR_FLAG 3 \"x\" /begin VENDOR_BLOCK 1 /begin X /end X /end VENDOR_BLOCK ECU_ADDRESS 0x20 MATRIX_DIM 0 1 1 FORMAT \"%d\" /end MEASUREMENT\n"
                + "/begin RECORD_LAYOUT RL FIX_NO_AXIS_PTS_X 0 NO_RESCALE_Y 2 UBYTE /end RECORD_LAYOUT\n/end MODULE /end PROJECT\n";
            var handler = new CollectingInformation();
            // Without any allowance, the unknown keyword stops the read: result is false and that
            // is the only error.
            Read(text, handler, out bool result, reader => reader.AllowSpecialFormatSyntax = false);
            Assert.False(result);
            Assert.Matches(@"\.a2l \(3\): The keyword 'VENDOR_FLAG' is not allowed here\.", handler.Messages.Single(m => m.ErrorType == ErrorType.Error).Message);

            handler = new CollectingInformation();
            // AllowInvalidKeywords turns the unknown keyword and block into warnings and goes on
            // reading, so ECU_ADDRESS after them is still read as 0x20.
            IModule module = Read(text, handler, out result, reader => { reader.AllowInvalidKeywords = true; reader.AllowSpecialFormatSyntax = false; }).Modules.Single();
            Assert.Equal(0x20u, module.FindMeasurement("Speed").Address);
            // The Substring cuts off the file and line prefix up to "): ".
            Assert.Equal(new[] { "Invalid dimension value at 'Speed'.", "Invalid value '%d'.", "Invalid fix number of axis points at 'RL': FIX_NO_AXIS_PTS_X.", "Rescale points are only allowed for the X axis." },
                handler.Messages.Where(m => m.ErrorType == ErrorType.Error).Select(m => m.Message.Substring(m.Message.IndexOf("): ") + 3)));
            Assert.Equal(new[] { "The keyword 'VENDOR_FLAG' is not allowed here.", "The keyword 'VENDOR_BLOCK' is not allowed here." },
                handler.Messages.Where(m => m.ErrorType == ErrorType.Warning).Select(m => m.Message.Substring(m.Message.IndexOf("): ") + 3)));

            handler = new CollectingInformation();
            // With special format syntax back at the default and invalid values allowed, four
            // errors drop to one: only the rescale error stays, and the warnings grow from two to
            // four.
            Read(text, handler, out result, reader => { reader.AllowInvalidKeywords = true; reader.AllowInvalidParameterValues = true; });
            Assert.Equal(new[] { "Rescale points are only allowed for the X axis." }, handler.Messages.Where(m => m.ErrorType == ErrorType.Error).Select(m => m.Message.Substring(m.Message.IndexOf("): ") + 3)));
            Assert.Equal(4, handler.Messages.Count(m => m.ErrorType == ErrorType.Warning));
        }

        [Fact]
        public void AKeywordGivenTwiceOrMissingOrAmbiguousInformationIsAWarning()
        {
            var handler = new CollectingInformation();
            // Version 1.51 text in which each line holds doubled, missing or conflicting
            // information; none of it is an error, so result stays true.
            Read("ASAP2_VERSION 1 51 /begin PROJECT P \"\" /begin MODULE M \"\"\n"
                + "/begin MOD_PAR \"\" /begin CALIBRATION_METHOD \"C\" 1 /end CALIBRATION_METHOD /begin CALIBRATION_METHOD \"C\" 2 /end CALIBRATION_METHOD /end MOD_PAR\n"
                + "/begin MEASUREMENT Speed \"\" UWORD NO_COMPU_METHOD 1 0 0 10 ECU_ADDRESS 0x20 ECU_ADDRESS 0x30 ARRAY_SIZE 4 MATRIX_DIM 4 1 1 /end MEASUREMENT\n"
                + "/begin CHARACTERISTIC Block \"\" VAL_BLK 0x20 RL 0 NO_COMPU_METHOD 0 10 NUMBER 4 MATRIX_DIM 4 1 1\n"
                + "/begin ANNOTATION /begin ANNOTATION_TEXT \"a\" /end ANNOTATION_TEXT /begin ANNOTATION_TEXT \"b\" /end ANNOTATION_TEXT /end ANNOTATION /end CHARACTERISTIC\n"
                + "/begin CHARACTERISTIC Curve \"\" CURVE 0x20 RL 0 NO_COMPU_METHOD 0 10 FORMAT \"%4.1\"\n"
                + "/begin AXIS_DESCR COM_AXIS NO_INPUT_QUANTITY NO_COMPU_METHOD 8 0 10 FORMAT \"%4.1\" /end AXIS_DESCR /end CHARACTERISTIC\n"
                + "/begin COMPU_TAB T \"\" TAB_NOINTP 1 0 1 DEFAULT_VALUE \"x\" DEFAULT_VALUE_NUMERIC 0 /end COMPU_TAB\n"
                + "/begin VARIANT_CODING /begin VAR_CRITERION V \"\" A B VAR_MEASUREMENT Speed VAR_SELECTION_CHARACTERISTIC Block /end VAR_CRITERION /end VARIANT_CODING\n"
                + "/end MODULE /end PROJECT\n", handler, out bool result);
            Assert.True(result);
            // The eight warnings are expected in text order. The COM_AXIS without AXIS_PTS_REF
            // gives the missing-keyword warning, and both VAR_MEASUREMENT and
            // VAR_SELECTION_CHARACTERISTIC count as two selectors.
            Assert.Equal(new[]
                {
                    "The calibration method 'C' is defined more than once.", "The keyword 'ECU_ADDRESS' is used more than once in 'Speed'.",
                    "The MEASUREMENT 'Speed' has both ARRAY_SIZE and MATRIX_DIM.", "ANNOTATION_TEXT is given more than once.",
                    "The CHARACTERISTIC 'Block' has ambiguous dimension information.", "The optional keyword 'AXIS_PTS_REF' is missing.", "The table 'T' has both DEFAULT_VALUE and DEFAULT_VALUE_NUMERIC.",
                    "The variant criterion 'V' has more than one selector."
                },
                handler.Messages.Where(m => m.ErrorType == ErrorType.Warning).Select(m => m.Message.Substring(m.Message.IndexOf("): ") + 3)));
        }

        [Fact]
        public void TheDemoVersionReadsOnlyTheFirstFiftyVariables()
        {
            // Fifty-one measurements with no project or module around them.
            string text = string.Concat(Enumerable.Range(1, 51).Select(i => $"/begin MEASUREMENT M{i} \"\" UBYTE NO_COMPU_METHOD 0 0 0 255 /end MEASUREMENT\n"));
            IModule module = Read(text, new CollectingInformation(), out bool result, reader => reader.DemoVersion = true).Modules.Single();
            // The demo mode keeps M1 to M50 and drops M51.
            Assert.Equal(50, module.Variables.Count());
            Assert.Null(module.FindMeasurement("M51"));
        }

        [Fact]
        public void AMapNeedsTwoAxisDescriptions()
        {
            var handler = new CollectingInformation();
            Read("/begin PROJECT P \"\" /begin MODULE M \"\"\n/begin CHARACTERISTIC Map1 \"\" MAP 0x20 RL 0 NO_COMPU_METHOD 0 10\n"
                + "/begin AXIS_DESCR STD_AXIS NO_INPUT_QUANTITY NO_COMPU_METHOD 8 0 10 /end AXIS_DESCR /end CHARACTERISTIC\n/end MODULE /end PROJECT\n", handler, out bool result);
            Assert.Matches(@"\.a2l \(3\): The CHARACTERISTIC 'Map1' has 1 axis descriptions; 2 are expected\.", handler.Messages.Single(m => m.ErrorType == ErrorType.Error).Message);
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
            // Without PROJECT or MODULE, the measurement is still read, and the database holds
            // exactly one module containing it.
            IDatabase database = Read("/begin MEASUREMENT M1 \"\" UBYTE NO_COMPU_METHOD 0 0 0 255 ECU_ADDRESS 0x10 /end MEASUREMENT\n", handler, out bool result);
            Assert.True(result, string.Join("\n", handler.Messages));
            Assert.Equal(0x10u, database.Modules.Single().FindMeasurement("M1").Address);
        }
    }
}
