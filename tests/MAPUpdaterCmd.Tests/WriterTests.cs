/*
 * Tests the ASAP2 writer on a database built in code rather than read from text. CreateDatabase
 * assembles module ECU with two record layouts, a formula and an identity conversion, and a
 * measurement, a characteristic and an axis that refer to them by name. Write saves the database
 * to a temp file with fixed settings and returns the text. The first test solves the references,
 * writes, and matches each object's A2L form; the second adds a blob and breaks the formula, then
 * checks the messages the handler collects.
 */
using System.IO;
using System.Linq;
using Vector.MCD.ASAP2.DataModel;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Writer.Interface;
using Xunit;

namespace MAPUpdaterCmd.Tests
{
    public class WriterTests
    {
        /// <summary>Writes the database with the settings that Program.cs uses (or another ASAP2 version) and gives the text back.</summary>
        internal static string Write(IDatabase database, IInformation handler, ushort version = 161)
        {
            // The writer takes a file path, so a temp file is created, read back whole and deleted
            // before the text is returned.
            string path = Path.GetTempFileName();
            IWriter writer = WriterFactory.CreateWriter(handler);
            // The default 161 comes out as the header ASAP2_VERSION 1 61, as the first test
            // asserts.
            writer.Settings.ASAP2Version = version;
            writer.DemoVersion = false;
            writer.PreserveGlobalUserComments = true;
            // Seventeen significant digits are enough for any double to read back as the same
            // value.
            writer.Settings.SignificantDigitsForDouble = 17;
            writer.Settings.CreateInvalidCalibrationHandles = true;
            writer.Settings.SuppressVersionWarnings = 0;
            // The second test still passes this assertion although the handler receives a syntax
            // error, so a true result does not mean the messages are empty.
            Assert.True(writer.Write(database, path, false, null, false, -1, null));
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }

        private static IDatabase CreateDatabase(CollectingInformation handler, out IModule module)
        {
            IDatabase database = DatabaseFactory.CreateDatabase(handler);
            database.ProjectName = "P";
            module = database.CreateModule("ECU", "engine");

            // The characteristic and the axis refer to these layouts by name; they are written as
            // FNC_VALUES 1 UWORD ROW_DIR DIRECT and AXIS_PTS_X 1 UBYTE INDEX_INCR DIRECT.
            IRecordLayout layout = DatabaseFactory.CreateRecordLayout("RL_WORD", "", 0, module);
            layout.CreateComponent(RecordLayoutComponentType.FncValues, 1, DataType.UWord).IndexMode = IndexMode.RowDir;
            IRecordLayout axisLayout = DatabaseFactory.CreateRecordLayout("RL_AXIS", "", 0, module);
            axisLayout.CreateComponent(RecordLayoutComponentType.AxisPointsX, 1, DataType.UByte).IndexMode = IndexMode.Increasing;

            var linear = DatabaseFactory.CreateFormulaConversion("CM_FORM", "", 0, module);
            linear.Formula = "X1*2+3";
            linear.Format = "%8.2";
            linear.Unit = "rpm";
            DatabaseFactory.CreateIdentityConversion("CM_IDENT", "", 0, module);

            IMeasurement measurement = DatabaseFactory.CreateMeasurement("Speed", "speed", 0, module);
            var mTypedef = (IMeasurementTypedef)measurement.Typedef;
            mTypedef.DataType = DataType.UWord;
            mTypedef.ConversionName = "CM_FORM";
            mTypedef.LowerLimit = 0;
            mTypedef.UpperLimit = 8000;
            measurement.Address = 0x1000;

            ICharacteristic characteristic = DatabaseFactory.CreateParameter("Gain", "gain", 0, module);
            var cTypedef = (ICalibrationTypedef)characteristic.Typedef;
            cTypedef.RecordLayoutName = "RL_WORD";
            cTypedef.ConversionName = "CM_IDENT";
            cTypedef.UpperLimit = 100;
            characteristic.Address = 0x2000;

            // The axis takes Speed as its input quantity and 8 as its maximum point count, giving
            // 0x3000 Speed RL_AXIS 0 CM_IDENT 8 0 255 in the text, where the unset lower limit
            // appears as 0.
            IAxisPts axis = DatabaseFactory.CreateAxisPts("Axis", "axis", 0, module);
            var aTypedef = (IAxisPtsTypedef)axis.Typedef;
            aTypedef.RecordLayoutName = "RL_AXIS";
            aTypedef.ConversionName = "CM_IDENT";
            ((IAxisProperties)aTypedef).InputQuantityName = "Speed";
            ((IAxisProperties)aTypedef).MaxDimension = 8;
            aTypedef.UpperLimit = 255;
            axis.Address = 0x3000;
            return database;
        }

        [Fact]
        public void WritesTheModuleObjectsAsAsap2Text()
        {
            var handler = new CollectingInformation();
            IDatabase database = CreateDatabase(handler, out IModule module);
            // References are solved before writing so that the names of layouts, conversions and
            // Speed are bound; the second test writes without this call.
            module.SolveReferences();

            string text = Write(database, handler);

            Assert.Empty(handler.Messages);
            Assert.Contains("ASAP2_VERSION 1 61", text);
            Assert.Contains("/begin MODULE ECU", text);
            // The pattern [\s\S]* lets the match run across the lines between the measurement
            // header and its ECU_ADDRESS.
            Assert.Matches(@"/begin MEASUREMENT Speed ""speed""\s+UWORD CM_FORM 0 0 0 8000[\s\S]*ECU_ADDRESS 0x1000", text);
            Assert.Matches(@"/begin CHARACTERISTIC Gain ""gain""\s+VALUE 0x2000 RL_WORD 0 CM_IDENT 0 100", text);
            Assert.Matches(@"/begin AXIS_PTS Axis ""axis""\s+0x3000 Speed RL_AXIS 0 CM_IDENT 8 0 255", text);
            // The asterisk and plus of the formula are escaped because the expected text is a
            // regular expression.
            Assert.Matches(@"/begin COMPU_METHOD CM_FORM """"\s+FORM ""%8.2"" ""rpm""\s+/begin FORMULA\s+""X1\*2\+3""", text);
            Assert.Matches(@"/begin RECORD_LAYOUT RL_WORD\s+FNC_VALUES 1 UWORD ROW_DIR DIRECT\s+/end RECORD_LAYOUT", text);
            Assert.Matches(@"/begin RECORD_LAYOUT RL_AXIS\s+AXIS_PTS_X 1 UBYTE INDEX_INCR DIRECT\s+/end RECORD_LAYOUT", text);
            Assert.Contains("/end MODULE", text);
        }

        [Fact]
        public void AnObjectThatTheVersionCannotHoldGivesItsWarning()
        {
            var handler = new CollectingInformation();
            IDatabase database = CreateDatabase(handler, out IModule module);
            // ASAP2 1.61 cannot hold a blob, so the blob is left out of the text and a warning
            // reports it.
            DatabaseFactory.CreateBlob("Image", "", 0, module);
            var form = (IFormulaConversion)module.ConversionMethods.First(c => c.Name == "CM_FORM");
            // The formula lacks its right operand, and the writer reports this as an error naming
            // CM_FORM.
            form.Formula = "X1*";

            string text = Write(database, handler);

            Assert.DoesNotContain("BLOB", text);
            EventMessage warning = Assert.Single(handler.Messages, m => m.ErrorType == ErrorType.Warning);
            Assert.Equal("Blob 'Image' cannot be saved because of invalid ASAP2 Version.", warning.Message);
            EventMessage error = Assert.Single(handler.Messages, m => m.ErrorType == ErrorType.Error);
            Assert.StartsWith("Syntax error in [CM_FORM]", error.Message);
        }
    }
}
