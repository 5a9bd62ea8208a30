using System;
using System.IO;
using System.Linq;
using System.Threading;

using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Reader.Interface;
using Vector.MCD.ASAP2.Reader.Properties;

using Encoding = System.Text.Encoding;
using ErrorCode = Vector.MCD.ASAP2.Reader.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Reader.Internal
{
    /// <summary>
    /// Owns one Parser and Lexer pair for a single read. Disposing it closes every input file the
    /// lexer opened, so each Read wraps it in a using block and files are also released on early
    /// returns and exceptions.
    /// </summary>
    internal class ParserAndLexer : IDisposable
    {
        /// <summary>
        /// The duplicate-removal flag is passed separately because it lives on the reader, not in
        /// ReaderSettings. All other options are copied from the settings for each read, so a
        /// changed setting takes effect with the next Read call.
        /// </summary>
        internal ParserAndLexer(IDatabase database, bool demoVersion, IInformation informationCallback, ReaderSettings toleranceSettings, bool removeDuplicateIfDataCANapeExt, Reader reader)
        {
            // The parser is built first because the lexer's constructor takes it. The lexer is
            // handed back to the parser below, so the two refer to each other.
            Parser = new Parser(database, informationCallback, toleranceSettings.PredefinedASAP2Version, demoVersion, toleranceSettings.SignificantDigitsForDouble);
            Lexer = new Lexer(informationCallback, toleranceSettings.SpecialIdentCharacters,
                toleranceSettings.SpecialIdentCharactersForBegin, database, Parser, reader);
            Lexer.SupportNestedComments = toleranceSettings.SupportNestedComments;
            Lexer.AllowIdentsStartWithDigit = toleranceSettings.AllowIdentsStartWithDigit;
            Lexer.Encoding = toleranceSettings.GetDefaultEncoding();
            Lexer.KeepLongStrings = toleranceSettings.KeepLongStrings;

            // Closes the parser–lexer link; the parser needs its lexer before Parse runs.
            Parser.SetLexer(Lexer);
            Parser.AllowSpecialFormatSyntax = toleranceSettings.AllowSpecialFormatSyntax;
            Parser.AllowKeywordsAsSymbol = toleranceSettings.AllowKeywordsAsSymbol;
            Parser.AllowSymbolAsString = toleranceSettings.AllowSymbolAsString;
            Parser.AllowDifferentBlockBrackets = toleranceSettings.AllowDifferentBlockBrackets;
            Parser.AllowSpecialProjectNoSyntax = toleranceSettings.AllowSpecialProjectNoSyntax;
            Parser.AllowReservedWithDatatype = toleranceSettings.AllowReservedWithDatatype;
            Parser.AllowKeywordsOfNewerVersion = toleranceSettings.AllowKeywordsOfNewerVersion;
            Parser.AllowInvalidKeywords = toleranceSettings.AllowInvalidKeywords;
            Parser.AllowInvalidParameterValue = toleranceSettings.AllowInvalidParameterValues;
            Parser.IgnoreUnknownIfData = toleranceSettings.IgnoreUnknownIfData;
            Parser.IgnoreAml = toleranceSettings.IgnoreAml;
            Parser.SupportPureObjectList = toleranceSettings.SupportPureObjectList;
            Parser.IgnoreIfData = toleranceSettings.IgnoreIfData;
            Parser.AvoidDuplicateNames = toleranceSettings.AvoidDuplicateNames;
            Parser.RemoveDuplicateIfDataCANapeExt = removeDuplicateIfDataCANapeExt;
            Parser.UseDefaultAlignment1 = toleranceSettings.UseDefaultAlignment1;
        }

        internal Parser Parser { get; }

        internal Lexer Lexer { get; }

        public void Dispose()
        {
            Lexer.CloseInputFiles();
        }
    }

    internal class Reader : IReader
    {
        internal Reader(IInformation informationCallback)
        {
            // Demo mode is the default; a caller must set DemoVersion to false for the other mode.
            DemoVersion = true;
            InformationCallback = informationCallback;
            ToleranceSettings = new ReaderSettings();
            // Duplicate removal and reference solving stay off unless a caller turns them on.
            RemoveDuplicateIfDataCANapeExt = false;
            SolveReferences = false;
        }

        private IInformation InformationCallback { get; }

        #region IReader Members

        /// <summary>
        /// The cancellation token to cancel the read request
        /// </summary>
        public CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Checks if the given name is an asap2 keyword 
        /// </summary>
        /// <param name="name">The name to check</param>
        /// <returns>True if the name is an asap2 keyword, else false</returns>
        public bool IsAsap2Keyword(string name)
        {
            // InitKeywords is called through the type, so no read has to run before a keyword
            // lookup. A lookup result of 0 means the name is not in the keyword table.
            Lexer.InitKeywords();
            return Lexer.FindTokenInKeywordTable(name) != 0;
        }

        /// <summary>
        /// Allows to accept ASAP2 files that have no MODULE and thus no nodes at all.
        /// Instead the file content can be added to a specific module.
        /// Property DefaultModule has to be set as well.
        /// </summary>
        public bool AcceptFragmentsOnly { private get; set; }
        
        /// <summary>
        /// Default module to which the read data object are added, if reading of ASAP2 fragments is active (AcceptFragmentsOnly is set to true)
        /// </summary>
        public IModule DefaultModule { get; set; }

        /// <summary>
        /// The settings for error tolerance of the ReadFile method. They contain the same values or are a superset of the set values in IReader calls
        /// </summary>
        public ReaderSettings ToleranceSettings { get; set; }

        /// <summary>
        /// Solve references after reading the asap2 file
        /// </summary>
        public bool SolveReferences { private get; set; }

        /// <summary>
        /// Allow/disallow unresolved references
        /// If the element is found the references are solved too
        /// </summary>
        public bool AllowUnresolvedReferences { set { ToleranceSettings.AllowUnresolvedReferences = value; } }
        
        /// <summary>
        /// Use AddrAlign=1 with Int32 and higher, if AddrAlign parameter is missing
        /// </summary>
        public bool UseDefaultAlignment1 { set { ToleranceSettings.UseDefaultAlignment1 = value; } }

        /// <summary>
        /// Remove duplicate CANape IF_DATA extensions
        /// </summary>
        public bool RemoveDuplicateIfDataCANapeExt { get; set; }

        /// <summary>
        /// Define the minimum count of significant digits for floating point values that is considered during parsing of the asap2 file
        /// </summary>
        public ushort SignificantDigitsForDouble { set { ToleranceSettings.SignificantDigitsForDouble = value; } }
        
        /// <summary>
        /// Select professional or demo version
        /// </summary>
        public bool DemoVersion { private get; set; }

        /// <summary>
        /// Allow/disallow the usage of special Version 1.5 format syntax
        /// </summary>
        public bool AllowSpecialFormatSyntax { set { ToleranceSettings.AllowSpecialFormatSyntax = value; } }

        /// <summary>
        /// Allow/disallow idents to start with digits
        /// </summary>
        public bool AllowIdentsStartWithDigit { set { ToleranceSettings.AllowIdentsStartWithDigit = value; } }

        /// <summary>
        /// Do not convert long strings to empty strings
        /// </summary>
        public bool KeepLongStrings { set { ToleranceSettings.KeepLongStrings = value; } }

        /// <summary>
        /// Remove trailing dimension values with value = 1 in versions below 1.7
        /// </summary>
        public bool RemoveTrailingDimensionValues1 { private get; set; }

        /// <summary>
        /// Use relaxed validation checking which allows certain keywords to be used where symbols/identifiers are expected
        /// </summary>
        public bool AllowKeywordsAsSymbol { set { ToleranceSettings.AllowKeywordsAsSymbol = value; } }

        /// <summary>
        /// Use relaxed validation checking which allows symbols to be used where strings are expected
        /// This means that the quotes marking the strings are optional
        /// </summary>
        public bool AllowSymbolAsString { set { ToleranceSettings.AllowSymbolAsString = value; } }

        /// <summary>
        /// Use relaxed validation checking which allows different block brackets to open and close the block
        /// </summary>
        public bool AllowDifferentBlockBrackets { set { ToleranceSettings.AllowDifferentBlockBrackets = value; } }

        /// <summary>
        /// Use relaxed validation checking which allows defining a project as 'MODULE' where a project is expected but keyword is missing
        /// </summary>
        public bool AllowSpecialProjectNoSyntax { set { ToleranceSettings.AllowSpecialProjectNoSyntax = value; } }

        /// <summary>
        /// Use relaxed validation checking which allows invalid keywords
        /// </summary>
        public bool AllowInvalidKeywords { set { ToleranceSettings.AllowInvalidKeywords = value; } }

        /// <summary>
        /// Use relaxed validation checking which allows invalid parameter values
        /// </summary>
        public bool AllowInvalidParameterValues { set { ToleranceSettings.AllowInvalidParameterValues = value; } }

        /// <summary>
        /// Use relaxed validation checking which allows reserved with DataType
        /// </summary>
        public bool AllowReservedWithDatatype { set { ToleranceSettings.AllowReservedWithDatatype = value; } }

        /// <summary>
        /// Use relaxed validation checking which allows keywords of higher versions
        /// </summary>
        public bool AllowKeywordsOfNewerVersion { set { ToleranceSettings.AllowKeywordsOfNewerVersion = value; } }

        /// <summary>
        /// Ignore unknown IF_DATA entries at module level
        /// </summary>
        public bool IgnoreUnknownIfData { set { ToleranceSettings.IgnoreUnknownIfData = value; } }

        /// <summary>
        /// Ignore A2ML text and parse only as generic AML
        /// </summary>
        public bool IgnoreAml { set { ToleranceSettings.IgnoreAml = value; } }

        /// <summary>
        /// Use a variant of the lexer that supports nested comments
        /// </summary>
        public bool SupportNestedComments { set { ToleranceSettings.SupportNestedComments = value; } }

        /// <summary>
        /// Define the expected ASAP2 version
        /// </summary>
        public ushort PredefinedASAP2Version { set { ToleranceSettings.PredefinedASAP2Version = value; } }
       
        /// <summary>
        /// Allow additional characters for Idents
        /// </summary>
        public string SpecialIdentCharacters { set { ToleranceSettings.SpecialIdentCharacters = value; } }
        
        /// <summary>
        /// Allow additional characters for Starting character for Ident
        /// </summary>
        public string SpecialIdentCharactersForBegin { set { ToleranceSettings.SpecialIdentCharactersForBegin = value; } }

        /// <summary>
        /// Support also asap2 files that have a list of objects on top level (where the IF_DATA content can also be placed. Thus only an IF_DATA is possible as well.
        /// </summary>
        public bool SupportPureObjectList { set { ToleranceSettings.SupportPureObjectList = value; } }

		/// <summary>
        /// Ignore IfData in modules, if the SupportPureObjectList flag has been enabled.
        /// For ASAP2 v1.7 this setting is ignored
        /// </summary>
        public bool IgnoreIfData { set { ToleranceSettings.IgnoreIfData = value; } }

        /// <summary>
        /// Report duplicated symbol names as warnings instead of errors and remove missing duplicate symbol when reading a file.
        /// </summary>
        public bool AvoidDuplicateNames { set { ToleranceSettings.AvoidDuplicateNames = value; } }

        /// <summary>
        /// Default encoding of asap2 file if not set in file specified/file does not exist
        /// </summary>
        public Encoding DefaultEncoding
        {
            // This property and the write-only setters above write into the current
            // ToleranceSettings object. Assigning a new ToleranceSettings afterwards discards
            // values set this way.
            get { return ToleranceSettings.GetDefaultEncoding(); }
            set { ToleranceSettings.SetDefaultEncoding(value); }
        }

        /// <summary>
        /// Method to read a ASAP2 file using a input stream
        /// </summary>
        /// <param name="database">The database were the asap2 data will be read into</param>
        /// <param name="inputStream">The input stream to read</param>
        /// <param name="fileName">The file name used for the input stream</param>
        /// <returns>True if file was read successfully, else false</returns>
		public bool Read(IDatabase database, Stream inputStream, string fileName)
        {
            // Fragment mode has nowhere to put objects without a target module, so the request is
            // rejected before anything is opened.
            if (AcceptFragmentsOnly && DefaultModule == null)
            {
                InformationCallback.OnMessage(new EventMessage(ReaderFactory.ComponentId, (uint)ErrorCode.MissingDefaultModule, ErrorType.Error, null, Vector.MCD.ASAP2.Reader.Properties.Resources.kStrMissingDefaultModule));
                return false;
            }
            // Unlike the path overload, this one has no catch block: every exception, including
            // cancellation, reaches the caller.
            using (ParserAndLexer parserAndLexer = new ParserAndLexer(database, DemoVersion, InformationCallback, ToleranceSettings, RemoveDuplicateIfDataCANapeExt, this))
            {
                // Stream reads never keep include information; only the path overload lets the
                // caller choose.
                parserAndLexer.Lexer.KeepIncludeInformation = false;
                parserAndLexer.Lexer.OpenStream(inputStream, fileName);
                InformationCallback.OnAction(Resources.kStrReadingASAP2File);
                // The fragment settings must reach the parser before Parse, and they are taken
                // from this reader on each call.
                parserAndLexer.Parser.DefaultModule = DefaultModule;
                parserAndLexer.Parser.AcceptFragmentsOnly = AcceptFragmentsOnly;
                bool result = parserAndLexer.Parser.Parse();
                // Progress is reported as complete whether or not parsing succeeded.
                InformationCallback.OnProgress(100, 100);
                if (result && SolveReferences)
                {
                    // The database-wide severity for unresolved references is overridden only
                    // while references are solved. It is then restored, so later work on the
                    // database keeps the caller's setting.
                    ErrorType errorType = database.ErrorTypeForUnresolvedReference;
                    database.ErrorTypeForUnresolvedReference = ToleranceSettings.AllowUnresolvedReferences ? ErrorType.Warning : ErrorType.Error;
                    foreach (IModule module in database.Modules)
                    {
                        module.SolveReferences();
                    }
                    database.ErrorTypeForUnresolvedReference = errorType;
                }

                // Trimming only runs after a successful parse of a file whose version is below
                // 170, matching the "below 1.7" rule of RemoveTrailingDimensionValues1.
                if (result && RemoveTrailingDimensionValues1 && parserAndLexer.Parser.ASAP2Version < 170)
                {
                    RemoveTrailingDimensionValues(database);
                }

                return result;
            }
        }

        /// <summary>
        /// Method to read a ASAP2 file using a file name
        /// </summary>
        /// <param name="database">The database were the asap2 data will be read into</param>
		/// <param name="sourcePath">The path were the input file is located</param>
        /// <param name="programDirectory">The directory were the program is located, can be null</param>
        /// <param name="keepIncludeInformation">Flag to indicate if include information should be kept or changed to include contents</param>
        /// <param name="version">The ASAP2 version of the read file</param>
        /// <returns>True if file was read successfully, else false</returns>
        public bool Read(IDatabase database, string sourcePath, string programDirectory, bool keepIncludeInformation, out ushort version)
        {
            // version stays 0 on every early return. After a parse it holds the version the parser
            // found, even when parsing failed.
            version = 0;
            if (AcceptFragmentsOnly && DefaultModule == null)
            {
                InformationCallback.OnMessage(new EventMessage(ReaderFactory.ComponentId, (uint)ErrorCode.MissingDefaultModule, ErrorType.Error, null, Vector.MCD.ASAP2.Reader.Properties.Resources.kStrMissingDefaultModule));
                return false;
            }

            try
            {
                using (ParserAndLexer parserAndLexer = new ParserAndLexer(database, DemoVersion, InformationCallback, ToleranceSettings, RemoveDuplicateIfDataCANapeExt, this))
                {
                    // The source file's own directory is added first and the program directory, if
                    // given, second. An invalid or null sourcePath throws here and ends up as an
                    // InternalError message.
                    parserAndLexer.Lexer.SearchDirectories.Add(Path.GetDirectoryName(Path.GetFullPath(sourcePath)));
                    if (programDirectory != null)
                    {
                        parserAndLexer.Lexer.SearchDirectories.Add(programDirectory);
                    }

                    parserAndLexer.Lexer.SetInputFile(sourcePath);
                    parserAndLexer.Lexer.KeepIncludeInformation = keepIncludeInformation;

                    // On failure the using block still closes whatever the lexer opened, and the
                    // caller gets CannotOpenFile.
                    if (!parserAndLexer.Lexer.OpenFile(sourcePath))
                    {
                        string errorMsg = string.Format(Vector.MCD.ASAP2.Reader.Properties.Resources.kStrFileNotFound, sourcePath);
                        InformationCallback.OnMessage(new EventMessage(ReaderFactory.ComponentId, (uint)ErrorCode.CannotOpenFile, ErrorType.Error, null, errorMsg));
                        return false;
                    }

                    InformationCallback.OnAction(Resources.kStrReadingASAP2File);
                    parserAndLexer.Parser.AcceptFragmentsOnly = AcceptFragmentsOnly;
                    parserAndLexer.Parser.DefaultModule = DefaultModule;
                    bool result = parserAndLexer.Parser.Parse();
                    InformationCallback.OnProgress(100, 100);

                    version = parserAndLexer.Parser.ASAP2Version;

                    if (result && SolveReferences)
                    {
                        ErrorType errorType = database.ErrorTypeForUnresolvedReference;
                        database.ErrorTypeForUnresolvedReference = ToleranceSettings.AllowUnresolvedReferences ? ErrorType.Warning : ErrorType.Error;
                        foreach (IModule module in database.Modules)
                        {
                            module.SolveReferences();
                        }
                        database.ErrorTypeForUnresolvedReference = errorType;
                    }

                    if (result && RemoveTrailingDimensionValues1 && parserAndLexer.Parser.ASAP2Version < 170)
                    {
                        RemoveTrailingDimensionValues(database);
                    }

                    return result;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the caller sees it as cancellation instead of an
                // InternalError message.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure becomes an InternalError message carrying the exception, plus
                // a false result. version keeps whatever was assigned before the failure.
                var ev = new EventMessage(ReaderFactory.ComponentId, (uint)ErrorCode.InternalError, ErrorType.Error, null, ex.Message);
                ev.Exception = ex;
                InformationCallback.OnMessage(ev);
                return false;
            }
        }

        /// <summary>
        /// For every variable that is not an instance, drops trailing dimensions of value 1 or less
        /// from value-block and measurement typedefs, always keeping at least one. Example: [4, 1,
        /// 1] becomes [4], [1, 3, 1] becomes [1, 3], and [1, 1] becomes [1].
        /// </summary>
        private void RemoveTrailingDimensionValues(IDatabase database)
        {
            foreach (IModule module in database.Modules)
            {
                foreach (IVariable variable in module.Variables)
                {
                    if (!(variable is IInstance))
                    {
                        var typeDefMultiArray = variable.Typedef as IValueBlockTypedef;
                        if (typeDefMultiArray != null && typeDefMultiArray.Dimensions.Any())
                        {
                            // The values are copied before ResetDimensions clears the typedef; the
                            // trimmed list is then written back through AddDimension.
                            var dimValues = typeDefMultiArray.Dimensions.ToList();
                            typeDefMultiArray.ResetDimensions();
                            // Walks backwards and stops at the first value above 1, so leading and
                            // inner ones are kept.
                            for (int idx = dimValues.Count - 1; idx >= 0; idx--)
                            {
                                if (dimValues[idx] > 1) break;
                                dimValues.RemoveAt(idx);
                            }
                            foreach (var dimValue in dimValues)
                            {
                                typeDefMultiArray.AddDimension(dimValue);
                            }
                            // When every dimension was trimmed, a single dimension of 1 is put
                            // back so the typedef never ends up with none.
                            if (!typeDefMultiArray.Dimensions.Any())
                            {
                                typeDefMultiArray.AddDimension(1);
                            }
                        }

                        // Same trimming for measurement typedefs, checked independently of the
                        // value-block case.
                        var typeDefMeasurement = variable.Typedef as IMeasurementTypedef;
                        if (typeDefMeasurement != null && typeDefMeasurement.Dimensions.Any())
                        {
                            var dimValues = typeDefMeasurement.Dimensions.ToList();
                            typeDefMeasurement.ResetDimensions();
                            for (int idx = dimValues.Count - 1; idx >= 0; idx--)
                            {
                                if (dimValues[idx] > 1) break;
                                dimValues.RemoveAt(idx);
                            }
                            foreach (var dimValue in dimValues)
                            {
                                typeDefMeasurement.AddDimension(dimValue);
                            }
                            if (!typeDefMeasurement.Dimensions.Any())
                            {
                                typeDefMeasurement.AddDimension(1);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }

}
