/*
 * Runs a command-line update of an ASAP2 database from a linker map file. It reads the output,
 * input, map and INI names from the arguments, optionally loads an input database, and checks the
 * map format set in the INI file. It then builds LinkerMapSettings, a MapFile and a
 * MapFileProvider, reads the map and lets the updater apply the map symbols to the database. The
 * database is written whether or not the map could be read, and the exit code reports errors as 2,
 * warnings as 1, otherwise 0.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Vector.MCD.ASAP2;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Reader.Interface;
using Vector.MCD.ASAP2.Writer.Interface;
using Vector.MCD.ASAP2Updater.Properties;
using Vector.MCD.ASAP2ToolSet.Common;
using Vector.MCD.LinkMap.SymbolsProvider;
using Vector.MCD.LinkMap.SymbolsProvider.Configuration;

namespace Vector.MCD.ASAP2Updater
{
    class Program
    {
        /// <summary>
        /// The same version number is given to both the reader and the writer, so the output keeps
        /// the version the input was parsed as.
        /// </summary>
        public static ushort Asap2VersionNumber = 161;
        internal static InformationHandler InformationHandler { get; private set; }

        static void Main(string[] args)
        {
            // Every message in this run goes through this one handler, and its HasErrors and
            // HasWarnings decide the exit code at the end.
            InformationHandler = new InformationHandler(Vector.MCD.ASAP2.Updater.Interface.UpdaterFactory.ComponentId)
            {
                ShowProgress = false
            };

            string outputFilename = Vector.MCD.ASAP2ToolSet.Common.CommandLine.GetValueForOption(args, "-O");       // AML output file name 
            string inputFilename = Vector.MCD.ASAP2ToolSet.Common.CommandLine.GetValueForOption(args, "-I");        // AML input file name 
            string mapFilename = Vector.MCD.ASAP2ToolSet.Common.CommandLine.GetValueForOption(args, "-A");          // MAP file name 
            string iniFilename = Vector.MCD.ASAP2ToolSet.Common.CommandLine.GetValueForOption(args, "-T");          // INI file name 

            // An absent -T option is treated as an empty string and falls back to Updater.INI,
            // resolved against the current directory by GetFullPath.
            if (iniFilename.Length == 0)
            {
                iniFilename = "Updater.INI";
            }

            var iniFile = new IniFile(Path.GetFullPath(iniFilename));

            if (outputFilename.Length == 0)
            {
                InformationHandler.CreateMessage(Vector.MCD.ASAP2.DataModel.Interface.ErrorType.Error, Resources.kStrMissingOutputFile);
                // Exit code 2 ends the process here, so no output is written without both an
                // output name and a map name.
                Environment.Exit(2);
            }

            if (mapFilename.Length == 0)
            {
                InformationHandler.CreateMessage(Vector.MCD.ASAP2.DataModel.Interface.ErrorType.Error, Resources.kStrMissingMapFile);
                Environment.Exit(2);
            }

            IDatabase database = DatabaseFactory.CreateDatabase(InformationHandler);

            // ------------------------------------------------------------------
            // Read optional input ASAP2 Database file 
            // ------------------------------------------------------------------

            IReader reader = ReaderFactory.CreateReader(InformationHandler, null);
            // These reader switches make parsing tolerant of nonstandard input syntax, such as
            // symbols given as strings and different block brackets.
            reader.PredefinedASAP2Version = Asap2VersionNumber;
            reader.DemoVersion = false;
            reader.IgnoreIfData = false;
            reader.SupportPureObjectList = true;
            reader.AllowSpecialFormatSyntax = true;
            reader.AllowSymbolAsString = true;
            reader.AllowDifferentBlockBrackets = true;
            reader.AllowReservedWithDatatype = true;
            reader.IgnoreUnknownIfData = true;

            // The input file is optional; without -I the updater works on an empty database and
            // writes only what it creates.
            if (inputFilename.Length > 0)
            {
                string startUpFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The folder of the running assembly is passed along with the input name; the
                // version read from the file is not used afterwards.
                if (!reader.Read(database, inputFilename, startUpFolder, false, out ushort asap2VersionNumber))
                {
                    Environment.Exit(2);
                }
            }

            // References are solved in every module before the update, so the updater sees linked
            // objects rather than bare names.
            foreach (IModule module in database.Modules)
            {
                module.SolveReferences();
            }

            // ------------------------------------------------------------------
            // Load map file 
            // ------------------------------------------------------------------

            uint mapFormatNumber = iniFile.ReadIntValue("OPTIONS", "MAP_FORMAT", 0);
            // The INI value passes through short before the enum cast, so a value above 32767
            // wraps: 65535 becomes -1.
            var mapFileFormat = (MapFormatNumber)(short)mapFormatNumber;

            // Only the four IAR formats listed are accepted; any other number logs an error and
            // exits with code 2.
            switch (mapFileFormat)
            {
                case MapFormatNumber.IarMapFormat12:
                case MapFormatNumber.IarAceMapFormat11:
                case MapFormatNumber.IarMapFormat12_ObjF:
                case MapFormatNumber.IarAceMapFormat11_ObjF:
                    {
                        break;
                    }
                default:
                    {
                        InformationHandler.CreateMessage(Vector.MCD.ASAP2.DataModel.Interface.ErrorType.Error, string.Format(Resources.kStrNotSupportedMapFormat, mapFormatNumber));
                        Environment.Exit(2);
                        break;
                    }
            }

            // Initialize linker map reader
            var mapReader = LinkerMapFileReader.GetMapFileReader();
            ILinkerMapReaderConfiguration config = null;
            {
                config = mapReader.Configuration;

                // A format id missing from AllMapFormats gives a null result, and the format name
                // then falls back to an empty string.
                IMapFileFormat mapFormat = config.AllMapFormats.Find(m => m.Id == mapFileFormat);
                string mapFormatName = mapFormat != null ? mapFormat.Name : "";

                // Read option values from INI file
                config.ReadOptionValuesFromIniFile(iniFile.FilePath, mapFileFormat);
                ArrayIndexForm arrayIndexForm = config.GetArrayIndexForm(mapFileFormat);

                // Create a linker map settings object
                LinkerMapSettings settings = new LinkerMapSettings(mapReader);
                // The option values come from the configuration after the INI values have been
                // read into it. SetOptionValue ignores any key that was not among the default
                // options built by the settings constructor.
                foreach (IOptionDescription desc in config.OptionDescriptions)
                {
                    string val = null;
                    config.GetValueForOption(desc.Key, ref val);
                    settings.SetOptionValue(desc.Key, val);
                }

                // Add a map file object
                MapFile mapFile = new MapFile(mapFilename, mapFileFormat, mapFormatName, settings);

                // Create objects for the compile to connect with the linker map
                var mapFileInformationHandler = new LinkMapReaderInformationHandler(InformationHandler);
                // The provider reads CREATE_MAPCONV_TMP_FILE from the INI file, and any nonzero
                // value switches it on.
                var mapFileProvider = new MapFileProvider(mapFile, iniFile, arrayIndexForm);

                // Load linker map file
                mapFile.LinkerMapFile = null;
                // A None format skips reading, which leaves LinkerMapFile null and leads to the
                // read error below.
                if (mapFile.FormatNumber != MapFormatNumber.None)
                {
                    mapFile.LinkerMapFile = mapReader.Read(mapFile.Path, mapFile.FormatNumber, mapFileInformationHandler);
                }

                // ------------------------------------------------------------------
                // Compile all related data of the symbols form the map file to the A2L file
                // ------------------------------------------------------------------

                if (mapFile.LinkerMapFile != null)
                {
                    // The updater asks UpdaterCallback before each action, and that callback
                    // always answers Yes.
                    var updater = Vector.MCD.ASAP2.Updater.Interface.UpdaterFactory.CreateUpdater(
                        InformationHandler, new UpdaterCallback());

                    // Object names are never used to find map symbols, and objects without link
                    // map information are skipped.
                    updater.Settings.UseObjectNamesForUpdate = false;
                    updater.Settings.UseObjectNamesForUpdateIfNoSymbolLinkAvailable = false;
                    updater.Settings.IgnoreObjectsWithoutLinkMapInformation = true;

                    // Data types, base types, bit offsets, conversion tables, dimensions and
                    // structures are all left as they are; only renaming of modified record
                    // layouts is enabled.
                    updater.Settings.DeleteAllAddressOffsets = false;
                    updater.Settings.UpdateAdressToZero = false;
                    updater.Settings.SuppressUpdateOfVirtual = false;
                    updater.Settings.UpdateConversionTables = false;
                    updater.Settings.DeleteAddressOffsetsForChangedDataType = false;
                    updater.Settings.UpdateDatatypes = false;
                    updater.Settings.UpdateBaseDataTypes = Vector.MCD.ASAP2.Updater.Interface.PerformanceType.None;
                    updater.Settings.UpdateBitOffsets = Vector.MCD.ASAP2.Updater.Interface.PerformanceType.None;
                    updater.Settings.CreateLinkMapReferences = false;
                    updater.Settings.RenameModifiedRecordLayouts = true;
                    updater.Settings.UpdateDimensions = false;
                    updater.Settings.UpdateStructures = false;

                    // The updater looks up symbols through mapFileProvider.FindMapSymbol, which
                    // returns null when the name has no map entry.
                    updater.UpdateVariables(mapFileProvider, database, false, false);
                }
                else
                {
                    // Reaching this branch does not stop the run: the writer below still writes
                    // the unmodified database.
                    InformationHandler.CreateMessage(Vector.MCD.ASAP2.DataModel.Interface.ErrorType.Error, string.Format(Resources.kStrErrorReadingMapFile, mapFilename));
                }
            }

            // Write the updated DB to an output ASAP2 database file 
            IWriter writer = WriterFactory.CreateWriter(InformationHandler);
            writer.Settings.ASAP2Version = Asap2VersionNumber;
            writer.DemoVersion = false;
            writer.PreserveGlobalUserComments = true;
            // 17 significant digits are enough to write any double so that it reads back to the
            // same value.
            writer.Settings.SignificantDigitsForDouble = 17;

            writer.Settings.CreateInvalidCalibrationHandles = true;
            writer.Settings.SuppressVersionWarnings = 0;
            writer.Write(database, outputFilename, false, null, false, -1, null);

            // Errors take priority over warnings, so a run with both exits with 2.
            Environment.Exit(InformationHandler.HasErrors ? 2 : InformationHandler.HasWarnings ? 1 : 0);
        }
    }
}
