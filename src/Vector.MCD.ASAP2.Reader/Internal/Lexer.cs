/*
 * Turns ASAP2 description text, including its AML parts, into tokens for the GPPG-generated
 * parser, which pulls them one at a time through yylex. Characters come through yygetc from a
 * per-file unget stack, a StreamReader or an in-memory string. A 256-entry flag table decides
 * which characters start or continue identifiers, count as digits or count as whitespace.
 * Identifiers are looked up in a shared keyword table, numbers become integer or double nodes,
 * quoted text becomes string nodes, and comments go either to the database's global comment list
 * or to the AML declaration the parser last registered. An /include directive suspends the current
 * file on a stack and opens the named file, extracting an .A2L entry first when it is a ZIP
 * archive; at end of file the suspended file resumes. The parser's mode flags change how
 * characters are accepted and escapes are read, so they must be set before the next yylex call.
 */
namespace Vector.MCD.ASAP2.Reader.Internal
{
    using Vector.MCD.ASAP2.DataModel;
    using Vector.MCD.ASAP2.DataModel.Interface;
    using Vector.MCD.ASAP2.Reader.Interface;
    using Vector.MCD.ASAP2.Reader.Properties;

    using PelteRia.Utility.Base.FileHandling;

    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.IO;
    using global::System.IO.Compression;
    using global::System.Linq;
    using global::System.Numerics;
    using global::System.Text;

    using global::QUT.Gppg;

    using Encoding = global::System.Text.Encoding;
    using ErrorCode = Vector.MCD.ASAP2.Reader.Interface.ErrorCode;

    /// <summary>
    /// Holds the read state of the current file plus the stack of files it was included from. The
    /// Parser given at construction is queried for its mode flags and is also used to report
    /// warnings and errors.
    /// </summary>
    internal class Lexer : AbstractScanner<NodeType, LexLocation>
    {
        /// <summary>
        /// Bit flags stored per character in mCharacterIdentification, and one character can carry
        /// several at once: '0', for example, carries inside-A2L, inside-AML, digit and hex-digit.
        /// A2L and AML have separate "inside" bits because '.', '[' and ']' may continue an
        /// identifier only in the A2L part.
        /// </summary>
        private const byte kCTValidInsideIdentA2l = (byte)1;
        private const byte kCTValidBeginIdent = (byte)2;
        private const byte kCTValidInsideIdentAml = (byte)4;
        /// <summary>
        /// The special flags come from the constructor's character strings. Such characters are
        /// accepted in A2L identifiers but draw an invalid-identifier warning.
        /// </summary>
        private const byte kCTSpecialInsideIdent = (byte)8;
        private const byte kCTSpecialBeginIdent = (byte)16;
        /// <summary>
        /// Set for every code from 0 through 32, so tabs, carriage returns, line feeds and other
        /// control characters are skipped like blanks. '\n' is still counted as a line by the
        /// readers before this flag is tested.
        /// </summary>
        private const byte kCTSpace = (byte)32;
        private const byte kCTDigit = (byte)64;
        private const byte kCTHexDigit = (byte)128;
        /// <summary>
        /// Shared by all Lexer instances and filled once by InitKeywords. Lookups are
        /// case-sensitive, which is why lowercase AML type words such as "struct" and uppercase A2L
        /// words such as "STRUCT" are entered separately, both mapping to the same token.
        /// </summary>
        private static readonly Dictionary<string, Tokens> sKeywords = new Dictionary<string, Tokens>();
        /// <summary>
        /// Indexed by a character cast to byte, so only the low eight bits of a character select
        /// its entry; EOF (-1) cast through char lands on index 255.
        /// </summary>
        private readonly byte[] mCharacterIdentification;

        private readonly IDatabase mDatabase;
        private readonly IInformation mInformationCallback;
        /// <summary>
        /// Files whose reading was suspended by /include, with the innermost parent on top; yylex
        /// pops one back when the current file reaches its end.
        /// </summary>
        private readonly Stack<InputFile> mInputFiles;
        /// <summary>
        /// Queried on nearly every decision for InASAP2Part, InsideIfData, SkipBlockMode and
        /// KeywordsOff, and used to report messages; it also owns the unget-token stack and the
        /// IF_DATA token list.
        /// </summary>
        private readonly Parser mParser;
        /// <summary>
        /// Supplies the cancellation token that LineInfo checks on each line.
        /// </summary>
        private readonly Reader mReader;
        /// <summary>
        /// Destination for .A2L entries that OpenFile extracts from ZIP archives.
        /// </summary>
        private readonly TempFolder mTempFolder;
        /// <summary>
        /// Raw text of the token being scanned. It is cleared at the start of each yylex and read
        /// afterwards by yyerror and AddToken, so those must run before the next token is
        /// requested.
        /// </summary>
        private readonly StringBuilder mTokenBuffer;

        /// <summary>
        /// Source being read now, with its unget buffer, line counter and names; it is replaced on
        /// /include and restored from mInputFiles at end of file.
        /// </summary>
        private InputFile mCurrentInputFile;
        /// <summary>
        /// Line up to which a following comment still attaches to LastAmlMemberDecl.
        /// RememberLastAmlLineNumber sets it, and each attached comment piece advances it by one.
        /// </summary>
        private uint mLastAmlLineNumber;
        private ushort mAsap2Version;
        /// <summary>
        /// Becomes true at the first keyword returned; until then HandleComment treats every
        /// comment as a file-level comment.
        /// </summary>
        private bool mKeywordFound;

        /// <summary>
        /// The special-character strings add flags on top of the built-in table. Reading starts
        /// with an empty InputFile, which OpenFile, OpenStream or SetInputString must fill before
        /// yylex is called. The identifier and string length limits follow from the parser's ASAP2
        /// version through the ASAP2Version setter.
        /// </summary>
        public Lexer(IInformation informationCallback, string specialCharInside, string specialCharBegin, IDatabase database, Parser parser, Reader reader)
        {
            this.mTokenBuffer = new StringBuilder();
            this.mInformationCallback = informationCallback;
            this.PartialDatabaseIndex = 0;
            this.mInputFiles = new Stack<InputFile>();
            this.mCurrentInputFile = new InputFile();
            this.SearchDirectories = new List<string>();
            this.mDatabase = database;
            this.SupportNestedComments = false;
            this.AllowIdentsStartWithDigit = false;
            this.mParser = parser;
            this.mReader = reader;
            this.mLastAmlLineNumber = 0;
            this.mTempFolder = new TempFolder();
            // Code page 0 gives the framework's default encoding. The StreamReaders are created
            // with byte order mark detection, so a BOM in the file takes precedence over this.
            this.Encoding = global::System.Text.Encoding.GetEncoding(0);
            this.KeepLongStrings = false;
            // Assigning through the property, not the field, also sets MaxIdentLength and
            // MaxStringLength.
            this.ASAP2Version = parser.ASAP2Version;
            this.mKeywordFound = false;
            this.mCharacterIdentification = new byte[256];
            for (int count = 0; count < 256; count++)
            {
                this.mCharacterIdentification[count] = (byte)0;
            }

            // Letters may start and continue identifiers in both the A2L and the AML part.
            for (char ch = 'a'; ch <= 'z'; ch++)
            {
                this.mCharacterIdentification[ch] |= (byte)(kCTValidBeginIdent | kCTValidInsideIdentA2l | kCTValidInsideIdentAml);
            }

            for (char ch = 'A'; ch <= 'Z'; ch++)
            {
                this.mCharacterIdentification[ch] |= (byte)(kCTValidBeginIdent | kCTValidInsideIdentA2l | kCTValidInsideIdentAml);
            }

            // Digits may continue an identifier but not start one; a leading digit sends yylex to
            // ReadNumericValue instead.
            for (char ch = '0'; ch <= '9'; ch++)
            {
                this.mCharacterIdentification[ch] |= (byte)(kCTValidInsideIdentA2l | kCTValidInsideIdentAml | kCTDigit | kCTHexDigit);
            }

            for (char ch = 'A'; ch <= 'F'; ch++)
            {
                this.mCharacterIdentification[ch] |= kCTHexDigit;
            }

            for (char ch = 'a'; ch <= 'f'; ch++)
            {
                this.mCharacterIdentification[ch] |= kCTHexDigit;
            }

            // '.', '[' and ']' continue only A2L identifiers, so "map.x[2]" lexes as one token in
            // the A2L part but splits at '.' in AML. '/' may only start an identifier, which is
            // how "/begin", "/end" and "/include" each become a single identifier.
            this.mCharacterIdentification['_'] |= (byte)(kCTValidBeginIdent | kCTValidInsideIdentA2l | kCTValidInsideIdentAml);
            this.mCharacterIdentification['.'] |= kCTValidInsideIdentA2l;
            this.mCharacterIdentification['['] |= kCTValidInsideIdentA2l;
            this.mCharacterIdentification[']'] |= kCTValidInsideIdentA2l;
            this.mCharacterIdentification['/'] |= kCTValidBeginIdent;

            foreach (char c in specialCharInside)
            {
                this.mCharacterIdentification[c] |= kCTSpecialInsideIdent;
            }

            foreach (char c in specialCharBegin)
            {
                this.mCharacterIdentification[c] |= kCTSpecialBeginIdent;
            }

            // Runs after the special strings, so a control character listed as special still
            // counts as whitespace, and SkipSpace passes over it.
            for (int count = 0; count <= ' '; count++)
            {
                this.mCharacterIdentification[count] |= kCTSpace;
            }

            // The table is static: the first Lexer fills it, and a later one finds it non-empty
            // and leaves it as it is.
            InitKeywords();
        }

        private ushort MaxIdentLength { get; set; }

        private ushort MaxStringLength { get; set; }

        /// <summary>
        /// Setting the version also picks the length limits. Below 160 identifiers may have 255
        /// characters, otherwise 1024; below 171 strings may have 255, otherwise 1024. A version of
        /// 170 therefore allows 1024 for identifiers but only 255 for strings.
        /// </summary>
        internal ushort ASAP2Version
        {
            get
            {
                return this.mAsap2Version;
            }

            set
            {
                this.mAsap2Version = value;
                if (this.mAsap2Version < 160)
                {
                    this.MaxIdentLength = 255;
                }
                else
                {
                    this.MaxIdentLength = 1024;
                }

                if (this.mAsap2Version < 171)
                {
                    this.MaxStringLength = 255;
                }
                else
                {
                    this.MaxStringLength = 1024;
                }
            }
        }

        /// <summary>
        /// When false, ReadString warns about a string longer than MaxStringLength and cuts it to
        /// that length; when true it only warns.
        /// </summary>
        internal bool KeepLongStrings { get; set; }

        /// <summary>
        /// Lets numeric-looking text followed directly by identifier characters, such as "12AB",
        /// come back as a T_SYMBOL in the A2L part instead of a number.
        /// </summary>
        internal bool AllowIdentsStartWithDigit { get; set; }

        /// <summary>
        /// Turns on FileChanged's bookkeeping of one partial database per opened file.
        /// </summary>
        internal bool KeepIncludeInformation { get; set; }

        internal bool SupportNestedComments { get; set; }

        /// <summary>
        /// These report the current file, not the outermost one, so values created inside an
        /// included file carry that file's name and line.
        /// </summary>
        internal string FileName => this.mCurrentInputFile.ShortFileName;

        internal uint LineNumber => this.mCurrentInputFile.LineNumber;

        /// <summary>
        /// Index of the partial database for the file being read, which AddToken stamps on each
        /// IF_DATA token. It stays 0 unless KeepIncludeInformation is set.
        /// </summary>
        internal ushort PartialDatabaseIndex { get; set; }

        /// <summary>
        /// Target for same-line comments in HandleComment; yylex clears it on every token that is
        /// not a comment.
        /// </summary>
        internal IAmlDefinition LastAmlMemberDecl { get; set; }

        /// <summary>
        /// Extra folders that OpenFile tries when a name cannot be opened as given; extracting a
        /// ZIP archive appends the temp folder to this list.
        /// </summary>
        internal List<string> SearchDirectories { get; set; }

        internal Encoding Encoding { get; set; }

        /// <summary>
        /// Fills the keyword table once. Dictionary.Add throws on a repeated key, so the empty
        /// check must stay and each spelling may appear only once. Several spellings may map to one
        /// token, as ABSOLUT and ABSOLUTE both do.
        /// </summary>
        public static void InitKeywords()
        {
            if (sKeywords.Count == 0)
            {
                sKeywords.Add("/begin", Tokens.T_BEGIN);
                sKeywords.Add("/end", Tokens.T_END);
                sKeywords.Add("block", Tokens.T_BLOCK);
                sKeywords.Add("char", Tokens.T_CHAR);
                sKeywords.Add("enum", Tokens.T_ENUM);
                sKeywords.Add("int", Tokens.T_INT);
                sKeywords.Add("int64", Tokens.T_AML_INT64);
                sKeywords.Add("long", Tokens.T_LONG);
                sKeywords.Add("struct", Tokens.T_STRUCT);
                sKeywords.Add("taggedstruct", Tokens.T_TAGGED_STRUCT);
                sKeywords.Add("taggedunion", Tokens.T_UNION);
                sKeywords.Add("uchar", Tokens.T_UCHAR);
                sKeywords.Add("uint", Tokens.T_UINT);
                sKeywords.Add("uint64", Tokens.T_AML_UINT64);
                sKeywords.Add("ulong", Tokens.T_ULONG);
                sKeywords.Add("float", Tokens.T_FLOAT);
                sKeywords.Add("double", Tokens.T_DOUBLE);
                sKeywords.Add("A_INT64", Tokens.T_SINT64);
                sKeywords.Add("A_UINT64", Tokens.T_UINT64);
                sKeywords.Add("A2ML", Tokens.T_A2ML);
                sKeywords.Add("A2ML_VERSION", Tokens.T_A2ML_VERSION);
                sKeywords.Add("ABSOLUT", Tokens.T_ABSOLUTE);
                sKeywords.Add("ABSOLUTE", Tokens.T_ABSOLUTE);
                sKeywords.Add("ADDR_EPK", Tokens.T_ADDR_EPK);
                sKeywords.Add("ADDRESS_TYPE", Tokens.T_ADDRESS_TYPE);
                sKeywords.Add("ALIGNMENT_BYTE", Tokens.T_ALIGNMENT_BYTE);
                sKeywords.Add("ALIGNMENT_WORD", Tokens.T_ALIGNMENT_WORD);
                sKeywords.Add("ALIGNMENT_LONG", Tokens.T_ALIGNMENT_LONG);
                sKeywords.Add("ALIGNMENT_INT64", Tokens.T_ALIGNMENT_INT64);
                sKeywords.Add("ALIGNMENT_FLOAT16_IEEE", Tokens.T_ALIGNMENT_FLOAT16_IEEE);
                sKeywords.Add("ALIGNMENT_FLOAT32_IEEE", Tokens.T_ALIGNMENT_FLOAT32_IEEE);
                sKeywords.Add("ALIGNMENT_FLOAT64_IEEE", Tokens.T_ALIGNMENT_FLOAT64_IEEE);
                sKeywords.Add("ALPHA", Tokens.T_ALPHA);
                sKeywords.Add("ALTERNATE_CURVES", Tokens.T_ALTERNATE_CURVES);
                sKeywords.Add("ALTERNATE_WITH_X", Tokens.T_ALTERNATE_WITH_X);
                sKeywords.Add("ALTERNATE_WITH_Y", Tokens.T_ALTERNATE_WITH_Y);
                sKeywords.Add("ANNOTATION", Tokens.T_ANNOTATION);
                sKeywords.Add("ANNOTATION_LABEL", Tokens.T_ANNOTATION_LABEL);
                sKeywords.Add("ANNOTATION_ORIGIN", Tokens.T_ANNOTATION_ORIGIN);
                sKeywords.Add("ANNOTATION_TEXT", Tokens.T_ANNOTATION_TEXT);
                sKeywords.Add("AR_COMPONENT", Tokens.T_AR_COMPONENT);
                sKeywords.Add("AR_PROTOTYPE_OF", Tokens.T_AR_PROTOTYPE_OF);
                sKeywords.Add("ARRAY_SIZE", Tokens.T_ARRAY_SIZE);
                sKeywords.Add("ASAP2_VERSION", Tokens.T_ASAP2_VERSION);
                sKeywords.Add("ASCII", Tokens.T_ASCII);
                sKeywords.Add("AXIS_DESCR", Tokens.T_AXIS_DESCR);
                sKeywords.Add("AXIS_PTS", Tokens.T_AXIS_PTS);
                sKeywords.Add("AXIS_PTS_REF", Tokens.T_AXIS_PTS_REF);
                sKeywords.Add("AXIS_PTS_4", Tokens.T_AXIS_PTS_4);
                sKeywords.Add("AXIS_PTS_5", Tokens.T_AXIS_PTS_5);
                sKeywords.Add("AXIS_PTS_X", Tokens.T_AXIS_PTS_X);
                sKeywords.Add("AXIS_PTS_Y", Tokens.T_AXIS_PTS_Y);
                sKeywords.Add("AXIS_PTS_Z", Tokens.T_AXIS_PTS_Z);
                sKeywords.Add("AXIS_RESCALE_4", Tokens.T_AXIS_RESCALE_4);
                sKeywords.Add("AXIS_RESCALE_5", Tokens.T_AXIS_RESCALE_5);
                sKeywords.Add("AXIS_RESCALE_X", Tokens.T_AXIS_RESCALE_X);
                sKeywords.Add("AXIS_RESCALE_Y", Tokens.T_AXIS_RESCALE_Y);
                sKeywords.Add("AXIS_RESCALE_Z", Tokens.T_AXIS_RESCALE_Z);
                sKeywords.Add("BIG_ENDIAN", Tokens.T_BIG_ENDIAN);
                sKeywords.Add("BIT_MASK", Tokens.T_BIT_MASK);
                sKeywords.Add("BIT_OPERATION", Tokens.T_BIT_OPERATION);
                sKeywords.Add("BLOB", Tokens.T_BLOB);
                sKeywords.Add("BLOCK", Tokens.T_BLOCK);
                sKeywords.Add("BYTE", Tokens.T_BYTE);
                sKeywords.Add("BYTE_ORDER", Tokens.T_BYTE_ORDER);
                sKeywords.Add("CALIBRATION", Tokens.T_CALIBRATION);
                sKeywords.Add("CALIBRATION_ACCESS", Tokens.T_CALIBRATION_ACCESS);
                sKeywords.Add("CALIBRATION_HANDLE", Tokens.T_CALIBRATION_HANDLE);
                sKeywords.Add("CALIBRATION_HANDLE_TEXT", Tokens.T_CALIBRATION_HANDLE_TEXT);
                sKeywords.Add("CALIBRATION_METHOD", Tokens.T_CALIBRATION_METHOD);
                sKeywords.Add("CALIBRATION_VARIABLES", Tokens.T_CALIBRATION_VARIABLES);
                sKeywords.Add("CHAR", Tokens.T_CHAR);
                sKeywords.Add("CHARACTERISTIC", Tokens.T_CHARACTERISTIC);
                sKeywords.Add("CODE", Tokens.T_CODE);
                sKeywords.Add("COEFFS", Tokens.T_COEFFS);
                sKeywords.Add("COEFFS_LINEAR", Tokens.T_COEFFS_LINEAR);
                sKeywords.Add("COLUMN_DIR", Tokens.T_COLUMN_DIR);
                sKeywords.Add("COMPARISON_QUANTITY", Tokens.T_COMPARISON_QUANTITY);
                sKeywords.Add("COMPU_METHOD", Tokens.T_COMPU_METHOD);
                sKeywords.Add("COMPU_TAB", Tokens.T_COMPU_TAB);
                sKeywords.Add("COMPU_TAB_REF", Tokens.T_COMPU_TAB_REF);
                sKeywords.Add("COMPU_VTAB", Tokens.T_COMPU_VTAB);
                sKeywords.Add("COMPU_VTAB_RANGE", Tokens.T_COMPU_VTAB_RANGE);
                sKeywords.Add("COM_AXIS", Tokens.T_COM_AXIS);
                sKeywords.Add("CONSISTENT_EXCHANGE", Tokens.T_CONSISTENT_EXCHANGE);
                sKeywords.Add("CONVERSION", Tokens.T_CONVERSION);
                sKeywords.Add("CPU_TYPE", Tokens.T_CPU_TYPE);
                sKeywords.Add("CUBE_4", Tokens.T_CUBE_4);
                sKeywords.Add("CUBE_5", Tokens.T_CUBE_5);
                sKeywords.Add("CUBOID", Tokens.T_CUBOID);
                sKeywords.Add("CURVE", Tokens.T_CURVE);
                sKeywords.Add("CURVE_AXIS", Tokens.T_CURVE_AXIS);
                sKeywords.Add("CURVE_AXIS_REF", Tokens.T_CURVE_AXIS_REF);
                sKeywords.Add("CUSTOMER", Tokens.T_CUSTOMER);
                sKeywords.Add("CUSTOMER_NO", Tokens.T_CUSTOMER_NO);
                sKeywords.Add("DATA", Tokens.T_DATA);
                sKeywords.Add("DATA_SIZE", Tokens.T_DATA_SIZE);
                sKeywords.Add("DEFAULT_VALUE", Tokens.T_DEFAULT_VALUE);
                sKeywords.Add("DEFAULT_VALUE_NUMERIC", Tokens.T_DEFAULT_VALUE_NUMERIC);
                sKeywords.Add("DEF_CHARACTERISTIC", Tokens.T_DEF_CHARACTERISTIC);
                sKeywords.Add("DEPENDENT_CHARACTERISTIC", Tokens.T_DEPENDENT_CHARACTERISTIC);
                sKeywords.Add("DEPOSIT", Tokens.T_DEPOSIT);
                sKeywords.Add("DERIVED", Tokens.T_DERIVED);
                sKeywords.Add("DIFFERENCE", Tokens.T_DIFFERENCE);
                sKeywords.Add("DIRECT", Tokens.T_DIRECT);
                sKeywords.Add("DISCRETE", Tokens.T_DISCRETE);
                sKeywords.Add("DISPLAY_IDENTIFIER", Tokens.T_DISPLAY_IDENTIFIER);
                sKeywords.Add("DIST_OP_4", Tokens.T_DIST_OP_4);
                sKeywords.Add("DIST_OP_5", Tokens.T_DIST_OP_5);
                sKeywords.Add("DIST_OP_X", Tokens.T_DIST_OP_X);
                sKeywords.Add("DIST_OP_Y", Tokens.T_DIST_OP_Y);
                sKeywords.Add("DIST_OP_Z", Tokens.T_DIST_OP_Z);
                sKeywords.Add("ECU", Tokens.T_ECU);
                sKeywords.Add("ECU_ADDRESS", Tokens.T_ECU_ADDRESS);
                sKeywords.Add("ECU_ADDRESS_EXTENSION", Tokens.T_ECU_ADDRESS_EXTENSION);
                sKeywords.Add("ECU_CALIBRATION_OFFSET", Tokens.T_ECU_CALIBRATION_OFFSET);
                sKeywords.Add("EEPROM", Tokens.T_EEPROM);
                sKeywords.Add("ENCODING", Tokens.T_ENCODING);
                sKeywords.Add("ENUM", Tokens.T_ENUM);
                sKeywords.Add("EPK", Tokens.T_EPK);
                sKeywords.Add("EPROM", Tokens.T_EPROM);
                sKeywords.Add("ERROR_MASK", Tokens.T_ERROR_MASK);
                sKeywords.Add("EXCLUDE_FROM_FLASH", Tokens.T_EXCLUDE_FROM_FLASH);
                sKeywords.Add("EXTENDED_LIMITS", Tokens.T_EXTENDED_LIMITS);
                sKeywords.Add("EXTENDED_SI", Tokens.T_EXTENDED_SI);
                sKeywords.Add("EXTERN", Tokens.T_EXTERN);
                sKeywords.Add("FIX_AXIS", Tokens.T_FIX_AXIS);
                sKeywords.Add("FIX_AXIS_PAR", Tokens.T_FIX_AXIS_PAR);
                sKeywords.Add("FIX_AXIS_PAR_DIST", Tokens.T_FIX_AXIS_PAR_DIST);
                sKeywords.Add("FIX_AXIS_PAR_LIST", Tokens.T_FIX_AXIS_PAR_LIST);
                sKeywords.Add("FIX_NO_AXIS_PTS_4", Tokens.T_FIX_NO_AXIS_PTS_4);
                sKeywords.Add("FIX_NO_AXIS_PTS_5", Tokens.T_FIX_NO_AXIS_PTS_5);
                sKeywords.Add("FIX_NO_AXIS_PTS_X", Tokens.T_FIX_NO_AXIS_PTS_X);
                sKeywords.Add("FIX_NO_AXIS_PTS_Y", Tokens.T_FIX_NO_AXIS_PTS_Y);
                sKeywords.Add("FIX_NO_AXIS_PTS_Z", Tokens.T_FIX_NO_AXIS_PTS_Z);
                sKeywords.Add("FLASH", Tokens.T_FLASH);
                sKeywords.Add("FLOAT16_IEEE", Tokens.T_FLOAT16_IEEE);
                sKeywords.Add("FLOAT32_IEEE", Tokens.T_FLOAT32_IEEE);
                sKeywords.Add("FLOAT64_IEEE", Tokens.T_FLOAT64_IEEE);
                sKeywords.Add("FNC_VALUES", Tokens.T_FNC_VALUES);
                sKeywords.Add("FORM", Tokens.T_FORM);
                sKeywords.Add("FORMAT", Tokens.T_FORMAT);
                sKeywords.Add("FORMULA", Tokens.T_FORMULA);
                sKeywords.Add("FORMULA_INV", Tokens.T_FORMULA_INV);
                sKeywords.Add("FRAME", Tokens.T_FRAME);
                sKeywords.Add("FRAME_MEASUREMENT", Tokens.T_FRAME_MEASUREMENT);
                sKeywords.Add("FUNCTION", Tokens.T_FUNCTION);
                sKeywords.Add("FUNCTION_LIST", Tokens.T_FUNCTION_LIST);
                sKeywords.Add("FUNCTION_VERSION", Tokens.T_FUNCTION_VERSION);
                sKeywords.Add("GROUP", Tokens.T_GROUP);
                sKeywords.Add("GUARD_RAILS", Tokens.T_GUARD_RAILS);
                sKeywords.Add("HEADER", Tokens.T_HEADER);
                sKeywords.Add("IDENTICAL", Tokens.T_IDENTICAL);
                sKeywords.Add("IDENTIFICATION", Tokens.T_IDENTIFICATION);
                sKeywords.Add("IN_MEASUREMENT", Tokens.T_IN_MEASUREMENT);
                sKeywords.Add("INDEX_DECR", Tokens.T_INDEX_DECR);
                sKeywords.Add("INDEX_INCR", Tokens.T_INDEX_INCR);
                sKeywords.Add("INPUT_QUANTITY", Tokens.T_INPUT_QUANTITY);
                sKeywords.Add("INSTANCE", Tokens.T_INSTANCE);
                sKeywords.Add("INT", Tokens.T_INT);
                sKeywords.Add("INTERN", Tokens.T_INTERN);
                sKeywords.Add("LAYOUT", Tokens.T_LAYOUT);
                sKeywords.Add("LEFT_SHIFT", Tokens.T_LEFT_SHIFT);
                sKeywords.Add("LIMITS", Tokens.T_LIMITS);
                sKeywords.Add("LINEAR", Tokens.T_LINEAR);
                sKeywords.Add("LITTLE_ENDIAN", Tokens.T_LITTLE_ENDIAN);
                sKeywords.Add("LOC_MEASUREMENT", Tokens.T_LOC_MEASUREMENT);
                sKeywords.Add("LONG", Tokens.T_LONG);
                sKeywords.Add("MAP", Tokens.T_MAP);
                sKeywords.Add("MAP_LIST", Tokens.T_MAP_LIST);
                sKeywords.Add("MATRIX_DIM", Tokens.T_MATRIX_DIM);
                sKeywords.Add("MAX_GRAD", Tokens.T_MAX_GRAD);
                sKeywords.Add("MAX_REFRESH", Tokens.T_MAX_REFRESH);
                sKeywords.Add("MEASUREMENT", Tokens.T_MEASUREMENT);
                sKeywords.Add("MEMORY_LAYOUT", Tokens.T_MEMORY_LAYOUT);
                sKeywords.Add("MEMORY_SEGMENT", Tokens.T_MEMORY_SEGMENT);
                sKeywords.Add("MODULE", Tokens.T_MODULE);
                sKeywords.Add("MOD_COMMON", Tokens.T_MOD_COMMON);
                sKeywords.Add("MOD_PAR", Tokens.T_MOD_PAR);
                sKeywords.Add("MODEL_LINK", Tokens.T_MODEL_LINK);
                sKeywords.Add("MONOTONOUS", Tokens.T_MONOTONOUS);
                sKeywords.Add("MONOTONY", Tokens.T_MONOTONY);
                sKeywords.Add("MON_DECREASE", Tokens.T_MON_DECREASE);
                sKeywords.Add("MON_INCREASE", Tokens.T_MON_INCREASE);
                sKeywords.Add("MSB_FIRST", Tokens.T_MSB_FIRST);
                sKeywords.Add("MSB_FIRST_MSW_LAST", Tokens.T_MSB_FIRST_MSW_LAST);
                sKeywords.Add("MSB_LAST", Tokens.T_MSB_LAST);
                sKeywords.Add("MSB_LAST_MSW_FIRST", Tokens.T_MSB_LAST_MSW_FIRST);
                sKeywords.Add("NO_AXIS_PTS_4", Tokens.T_NO_AXIS_PTS_4);
                sKeywords.Add("NO_AXIS_PTS_5", Tokens.T_NO_AXIS_PTS_5);
                sKeywords.Add("NO_AXIS_PTS_X", Tokens.T_NO_AXIS_PTS_X);
                sKeywords.Add("NO_AXIS_PTS_Y", Tokens.T_NO_AXIS_PTS_Y);
                sKeywords.Add("NO_AXIS_PTS_Z", Tokens.T_NO_AXIS_PTS_Z);
                sKeywords.Add("NO_CALIBRATION", Tokens.T_NO_CALIBRATION);
                sKeywords.Add("NO_OF_INTERFACES", Tokens.T_NO_OF_INTERFACES);
                sKeywords.Add("NO_RESCALE_4", Tokens.T_NO_RESCALE_4);
                sKeywords.Add("NO_RESCALE_5", Tokens.T_NO_RESCALE_5);
                sKeywords.Add("NO_RESCALE_X", Tokens.T_NO_RESCALE_X);
                sKeywords.Add("NO_RESCALE_Y", Tokens.T_NO_RESCALE_Y);
                sKeywords.Add("NO_RESCALE_Z", Tokens.T_NO_RESCALE_Z);
                sKeywords.Add("NOT_IN_ECU", Tokens.T_NOT_IN_ECU);
                sKeywords.Add("NOT_IN_MCD_SYSTEM", Tokens.T_NOT_IN_MCD_SYSTEM);
                sKeywords.Add("NOT_MON", Tokens.T_NOT_MON);
                sKeywords.Add("NUMBER", Tokens.T_NUMBER);
                sKeywords.Add("NUMERIC", Tokens.T_NUMERIC);
                sKeywords.Add("OFFLINE_CALIBRATION", Tokens.T_OFFLINE_CALIBRATION);
                sKeywords.Add("OFFLINE_DATA", Tokens.T_OFFLINE_DATA);
                sKeywords.Add("OFFSET_4", Tokens.T_OFFSET_4);
                sKeywords.Add("OFFSET_5", Tokens.T_OFFSET_5);
                sKeywords.Add("OFFSET_X", Tokens.T_OFFSET_X);
                sKeywords.Add("OFFSET_Y", Tokens.T_OFFSET_Y);
                sKeywords.Add("OFFSET_Z", Tokens.T_OFFSET_Z);
                sKeywords.Add("ON_CHANGE", Tokens.T_ON_CHANGE);
                sKeywords.Add("ON_USER_REQUEST", Tokens.T_ON_USER_REQUEST);
                sKeywords.Add("OUT_MEASUREMENT", Tokens.T_OUT_MEASUREMENT);
                sKeywords.Add("OVERWRITE", Tokens.T_OVERWRITE);
                sKeywords.Add("PBYTE", Tokens.T_PBYTE);
                sKeywords.Add("PHONE_NO", Tokens.T_PHONE_NO);
                sKeywords.Add("PHYS_UNIT", Tokens.T_PHYS_UNIT);
                sKeywords.Add("PLONG", Tokens.T_PLONG);
                sKeywords.Add("PLONGLONG", Tokens.T_PLONGLONG);
                sKeywords.Add("PRG_CODE", Tokens.T_PRG_CODE);
                sKeywords.Add("PRG_DATA", Tokens.T_PRG_DATA);
                sKeywords.Add("PRG_RESERVED", Tokens.T_PRG_RESERVED);
                sKeywords.Add("PROJECT", Tokens.T_PROJECT);
                sKeywords.Add("PROJECT_NO", Tokens.T_PROJECT_NO);
                sKeywords.Add("PWORD", Tokens.T_PWORD);
                sKeywords.Add("RAT_FUNC", Tokens.T_RAT_FUNC);
                sKeywords.Add("RAM", Tokens.T_RAM);
                sKeywords.Add("READ_ONLY", Tokens.T_READ_ONLY);
                sKeywords.Add("READ_WRITE", Tokens.T_READ_WRITE);
                sKeywords.Add("RECORD_LAYOUT", Tokens.T_RECORD_LAYOUT);
                sKeywords.Add("REF_CHARACTERISTIC", Tokens.T_REF_CHARACTERISTIC);
                sKeywords.Add("REF_GROUP", Tokens.T_REF_GROUP);
                sKeywords.Add("REF_MEASUREMENT", Tokens.T_REF_MEASUREMENT);
                sKeywords.Add("REF_MEMORY_SEGMENT", Tokens.T_REF_MEMORY_SEGMENT);
                sKeywords.Add("REF_UNIT", Tokens.T_REF_UNIT);
                sKeywords.Add("REGISTER", Tokens.T_REGISTER);
                sKeywords.Add("RES_AXIS", Tokens.T_RES_AXIS);
                sKeywords.Add("RESERVED", Tokens.T_RESERVED);
                sKeywords.Add("RIGHT_SHIFT", Tokens.T_RIGHT_SHIFT);
                sKeywords.Add("RIP_ADDR_4", Tokens.T_RIP_ADDR_4);
                sKeywords.Add("RIP_ADDR_5", Tokens.T_RIP_ADDR_5);
                sKeywords.Add("RIP_ADDR_W", Tokens.T_RIP_ADDR_W);
                sKeywords.Add("RIP_ADDR_X", Tokens.T_RIP_ADDR_X);
                sKeywords.Add("RIP_ADDR_Y", Tokens.T_RIP_ADDR_Y);
                sKeywords.Add("RIP_ADDR_Z", Tokens.T_RIP_ADDR_Z);
                sKeywords.Add("ROM", Tokens.T_ROM);
                sKeywords.Add("ROOT", Tokens.T_ROOT);
                sKeywords.Add("ROW_DIR", Tokens.T_ROW_DIR);
                sKeywords.Add("SBYTE", Tokens.T_SBYTE);
                sKeywords.Add("SERAM", Tokens.T_SERAM);
                sKeywords.Add("SHIFT_OP_4", Tokens.T_SHIFT_OP_4);
                sKeywords.Add("SHIFT_OP_5", Tokens.T_SHIFT_OP_5);
                sKeywords.Add("SHIFT_OP_X", Tokens.T_SHIFT_OP_X);
                sKeywords.Add("SHIFT_OP_Y", Tokens.T_SHIFT_OP_Y);
                sKeywords.Add("SHIFT_OP_Z", Tokens.T_SHIFT_OP_Z);
                sKeywords.Add("SI_EXPONENTS", Tokens.T_SI_EXPONENTS);
                sKeywords.Add("SIGN_EXTEND", Tokens.T_SIGN_EXTEND);
                sKeywords.Add("SLONG", Tokens.T_SLONG);
                sKeywords.Add("SRC_ADDR_4", Tokens.T_SRC_ADDR_4);
                sKeywords.Add("SRC_ADDR_5", Tokens.T_SRC_ADDR_5);
                sKeywords.Add("SRC_ADDR_X", Tokens.T_SRC_ADDR_X);
                sKeywords.Add("SRC_ADDR_Y", Tokens.T_SRC_ADDR_Y);
                sKeywords.Add("SRC_ADDR_Z", Tokens.T_SRC_ADDR_Z);
                sKeywords.Add("STATIC_ADDRESS_OFFSETS", Tokens.T_STATIC_ADDRESS_OFFSETS);
                sKeywords.Add("STATIC_RECORD_LAYOUT", Tokens.T_STATIC_RECORD_LAYOUT);
                sKeywords.Add("STATUS_STRING_REF", Tokens.T_STATUS_STRING_REF);
                sKeywords.Add("STD_AXIS", Tokens.T_STD_AXIS);
                sKeywords.Add("STEP_SIZE", Tokens.T_STEP_SIZE);
                sKeywords.Add("STRICT_DECREASE", Tokens.T_STRICT_DECREASE);
                sKeywords.Add("STRICT_INCREASE", Tokens.T_STRICT_INCREASE);
                sKeywords.Add("STRICT_MON", Tokens.T_STRICT_MON);
                sKeywords.Add("STRUCT", Tokens.T_STRUCT);
                sKeywords.Add("STRUCTURE_COMPONENT", Tokens.T_STRUCTURE_COMPONENT);
                sKeywords.Add("SUB_FUNCTION", Tokens.T_SUB_FUNCTION);
                sKeywords.Add("SUB_GROUP", Tokens.T_SUB_GROUP);
                sKeywords.Add("SUPPLIER", Tokens.T_SUPPLIER);
                sKeywords.Add("SWORD", Tokens.T_SWORD);
                sKeywords.Add("SYMBOL_LINK", Tokens.T_SYMBOL_LINK);
                sKeywords.Add("SYMBOL_TYPE_LINK", Tokens.T_SYMBOL_TYPE_LINK);
                sKeywords.Add("SYSTEM_CONSTANT", Tokens.T_SYSTEM_CONSTANT);
                sKeywords.Add("S_REC_LAYOUT", Tokens.T_S_REC_LAYOUT);
                sKeywords.Add("TAB_INTP", Tokens.T_TAB_INTP);
                sKeywords.Add("TAB_NOINTP", Tokens.T_TAB_NOINTP);
                sKeywords.Add("TAB_VERB", Tokens.T_TAB_VERB);
                sKeywords.Add("TAGGEDSTRUCT", Tokens.T_TAGGED_STRUCT);
                sKeywords.Add("TAGGEDUNION", Tokens.T_UNION);
                sKeywords.Add("TRANSFORMER", Tokens.T_TRANSFORMER);
                sKeywords.Add("TRANSFORMER_IN_OBJECTS", Tokens.T_TRANSFORMER_IN_OBJECTS);
                sKeywords.Add("TRANSFORMER_OUT_OBJECTS", Tokens.T_TRANSFORMER_OUT_OBJECTS);
                sKeywords.Add("TYPEDEF_AXIS", Tokens.T_TYPEDEF_AXIS);
                sKeywords.Add("TYPEDEF_BLOB", Tokens.T_TYPEDEF_BLOB);
                sKeywords.Add("TYPEDEF_CHARACTERISTIC", Tokens.T_TYPEDEF_CHARACTERISTIC);
                sKeywords.Add("TYPEDEF_MEASUREMENT", Tokens.T_TYPEDEF_MEASUREMENT);
                sKeywords.Add("TYPEDEF_STRUCTURE", Tokens.T_TYPEDEF_STRUCTURE);
                sKeywords.Add("UBYTE", Tokens.T_UBYTE);
                sKeywords.Add("UCHAR", Tokens.T_UCHAR);
                sKeywords.Add("UINT", Tokens.T_UINT);
                sKeywords.Add("ULONG", Tokens.T_ULONG);
                sKeywords.Add("UNIT", Tokens.T_UNIT);
                sKeywords.Add("UNIT_CONVERSION", Tokens.T_UNIT_CONVERSION);
                sKeywords.Add("USER", Tokens.T_USER);
                sKeywords.Add("USER_RIGHTS", Tokens.T_USER_RIGHTS);
                sKeywords.Add("UTF16", Tokens.T_UTF16);
                sKeywords.Add("UTF32", Tokens.T_UTF32);
                sKeywords.Add("UTF8", Tokens.T_UTF8);
                sKeywords.Add("UWORD", Tokens.T_UWORD);
                sKeywords.Add("VALUE", Tokens.T_VALUE);
                sKeywords.Add("VAL_BLK", Tokens.T_VAL_BLK);
                sKeywords.Add("VAR_ADDRESS", Tokens.T_VAR_ADDRESS);
                sKeywords.Add("VAR_CHARACTERISTIC", Tokens.T_VAR_CHARACTERISTIC);
                sKeywords.Add("VAR_CRITERION", Tokens.T_VAR_CRITERION);
                sKeywords.Add("VAR_FORBIDDEN_COMB", Tokens.T_VAR_FORBIDDEN_COMB);
                sKeywords.Add("VAR_MEASUREMENT", Tokens.T_VAR_MEASUREMENT);
                sKeywords.Add("VAR_NAMING", Tokens.T_VAR_NAMING);
                sKeywords.Add("VAR_SELECTION_CHARACTERISTIC", Tokens.T_VAR_SELECTION_CHARACTERISTIC);
                sKeywords.Add("VAR_SEPARATOR", Tokens.T_VAR_SEPARATOR);
                sKeywords.Add("VARIABLES", Tokens.T_VARIABLES);
                sKeywords.Add("VARIANT_CODING", Tokens.T_VARIANT_CODING);
                sKeywords.Add("VERSION", Tokens.T_VERSION);
                sKeywords.Add("VIRTUAL", Tokens.T_VIRTUAL);
                sKeywords.Add("VIRTUAL_CHARACTERISTIC", Tokens.T_VIRTUAL_CHARACTERISTIC);
                sKeywords.Add("WORD", Tokens.T_WORD);
            }
        }

        /// <summary>
        /// Returns the next character as an int, or -1 at the end. Pushed-back characters come
        /// first, in reverse order of the yyungetc calls because the buffer is a stack; then the
        /// open reader; then the in-memory string. A string source is read only while Reader is
        /// null, because the reader is checked first.
        /// </summary>
        private int yygetc()
        {
            if (this.mCurrentInputFile.UngetBufferPointer > 0)
            {
                return this.mCurrentInputFile.UngetBuffer[--this.mCurrentInputFile.UngetBufferPointer];
            }
            else if (this.mCurrentInputFile.Reader != null)
            {
                return this.mCurrentInputFile.Reader.Read();
            }
            else if (this.mCurrentInputFile.InputString != null)
            {
                if (this.mCurrentInputFile.StringPosition < this.mCurrentInputFile.StringLength)
                {
                    return this.mCurrentInputFile.InputString[this.mCurrentInputFile.StringPosition++];
                }
            }

            return -1; // end of file or stream
        }

        /// <summary>
        /// Pushes a character back, -1 included, so an end of input seen during look-ahead is seen
        /// again by the next yygetc. Callers that push back several characters get them back
        /// last-in, first-out.
        /// </summary>
        private bool yyungetc(int c)
        {
            this.mCurrentInputFile.UngetBuffer[this.mCurrentInputFile.UngetBufferPointer++] = c;
            return true;
        }

        /// <summary>
        /// Consumes whitespace and returns the first other character, or Tokens.EOF cast to int
        /// when input ends. Each '\n' is handled before the whitespace test, and LineInfo runs
        /// before the increment, so progress and cancellation are checked at the old line number.
        /// </summary>
        private int SkipSpace()
        {
            while (true)
            {
                int c = this.yygetc();
                if (c == -1)
                {
                    return (int)Tokens.EOF; // end of file or stream reached
                }

                if (c == '\n')
                {
                    this.LineInfo();
                    this.mCurrentInputFile.LineNumber++;
                }
                else if ((this.mCharacterIdentification[(byte)c] & kCTSpace) == 0)
                {
                    return c;
                }
            }
        }

        private bool ReadComment()
        {
            // Kept so that an unterminated comment is reported at the line where it began, not at
            // the end of the file.
            uint commentLineNumber = this.mCurrentInputFile.LineNumber;

            StringBuilder commentText = new StringBuilder();
            commentText.Length = 0;

            int ch = this.yygetc();
            if (ch == '*')
            {
                int depth = 1;
                while (true)
                {
                    int c = this.yygetc();
                    // Each finished line of a block comment is passed on separately, with carriage
                    // returns removed, before the line counter moves on. HandleComment relies on
                    // this order when it compares the line with mLastAmlLineNumber.
                    if (c == '\n')
                    {
                        this.HandleComment(commentText.ToString().Replace("\r", string.Empty));
                        commentText.Length = 0;
                        this.LineInfo();
                        this.mCurrentInputFile.LineNumber++;
                    }
                    else if (c == -1)
                    {
                        // The -1 pushed back after this message lets the next read see the end of
                        // input again.
                        this.mParser.InfoMessage(ErrorCode.SyntaxError, Resources.kStrEOFInComment, commentLineNumber);

                        // reached end without terminating comment
                        this.yyungetc(c);
                        return false;
                    }
                    else if (c == '/')
                    {
                        commentText.Append('/');
                        if (this.SupportNestedComments)
                        {
                            int ch2 = this.yygetc();
                            if (ch2 == '*')
                            {
                                depth++;
                                commentText.Append('*');
                            }
                            else
                            {
                                this.yyungetc(ch2);
                            }
                        }
                    }
                    else if (c == '*')
                    {
                        int ch2 = this.yygetc();
                        if (ch2 == '/')
                        {
                            depth--;
                            if (depth == 0)
                            {
                                this.HandleComment(commentText.ToString());
                                return true;
                            }
                            else
                            {
                                commentText.Append('*');
                                commentText.Append('/');
                            }
                        }
                        else
                        {
                            commentText.Append('*');
                            this.yyungetc(ch2);
                        }
                    }
                    else
                    {
                        commentText.Append((char)c);
                    }
                }
            }
            else if (ch == '/')
            {
                // Ends at '\n', '\r' or end of input, and the terminator is consumed. Only '\n'
                // advances the line count, so for "\r\n" the '\n' is left for SkipSpace to count.
                while (true)
                {
                    int c = this.yygetc();
                    if (c == '\n' || c == '\r' || c == -1)
                    {
                        this.HandleComment(commentText.ToString());
                        if (c == '\n')
                        {
                            this.LineInfo();
                            this.mCurrentInputFile.LineNumber++;
                        }

                        return true;
                    }
                    else
                    {
                        commentText.Append((char)c);
                    }
                }
            }

            // Neither comment form applies: the character after '/' goes back so it becomes part
            // of the next token.
            this.yyungetc(ch);

            return false;
        }

        /// <summary>
        /// Decides whether a character continues an identifier. In the A2L part the special inside
        /// characters from the constructor are also accepted; in AML only the AML inside flag
        /// counts. EOF maps to table entry 255, which carries no built-in flag.
        /// </summary>
        private bool IsAcceptedIdentChar(byte characterIdentification)
        {
            if (this.mParser.InASAP2Part)
            {
                if ((characterIdentification & (kCTValidInsideIdentA2l | kCTSpecialInsideIdent)) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if ((characterIdentification & kCTValidInsideIdentAml) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// A stricter test than IsAcceptedIdentChar that ignores the special flags. A character
        /// that passes the accepted test but fails this one is kept in the identifier, with a
        /// warning.
        /// </summary>
        private bool IsValidIdentChar(byte characterIdentification)
        {
            if (this.mParser.InASAP2Part)
            {
                if ((characterIdentification & kCTValidInsideIdentA2l) == 0)
                {
                    return false;
                }

                return true;
            }
            else
            {
                if ((characterIdentification & kCTValidInsideIdentAml) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Used by ReadNumericValue when AllowIdentsStartWithDigit is set. If ch may continue an
        /// identifier, the digits already in mTokenBuffer and the identifier characters that follow
        /// form a T_SYMBOL value. When addZero is true, the buffer begins with the '0' that
        /// ReadNumericValue put in for a leading dot, and Substring(1) drops it: ".5x" is buffered
        /// as "0.5x" and yields ".5x".
        /// </summary>
        private bool CheckForSymbol(char ch, bool addZero)
        {
            byte c = this.mCharacterIdentification[(byte)ch];
            if (this.IsAcceptedIdentChar(c))
            {
                int v;
                do
                {
                    this.mTokenBuffer.Append(ch);
                    v = this.yygetc();
                    ch = (char)v;
                    c = this.mCharacterIdentification[(byte)ch];
                }
                while (this.IsAcceptedIdentChar(c));

                // The first character that ends the identifier goes back for the next token.
                this.yyungetc(v);
                string buffer = this.mTokenBuffer.ToString();
                if (addZero)
                {
                    this.yylval = new NodeTypeString(buffer.Substring(1));
                }
                else
                {
                    this.yylval = new NodeTypeString(buffer);
                }

                if (!this.mParser.SkipBlockMode)
                {
                    this.mParser.WarningMessage(ErrorCode.InvalidIdentifier, Resources.kStrInvalidIdent, buffer);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for the text 0, +0 or -0, which is what may precede an 'x' for hexadecimal.
        /// ReadNumericValue passes only digits, so there it matters only for "0": "0x1F" is read as
        /// hex, while "10x" falls through to the double path.
        /// </summary>
        internal bool IsValidHexSymbol(string strbuf)
        {
            if (strbuf.Equals("0"))
            {
                return true;
            }
            else if (strbuf.Equals("+0"))
            {
                return true;
            }
            else if (strbuf.Equals("-0"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the operand of /include into mTokenBuffer, starting from the already-read
        /// character ord. A quoted name ends at a single closing quote; inside it, "" and \" each
        /// give a literal quote and any other backslash is kept, so "a""b" yields a"b. An unquoted
        /// name ends at a blank, tab or line break, which is pushed back. Returns false only on end
        /// of input, after reporting it.
        /// </summary>
        private bool ReadFileName(int ord)
        {
            char@char = (char)ord;
            bool isEndOfFileName = false;
            bool isQuotedFileName = false;

            this.mTokenBuffer.Length = 0;

            if (@char == '"')
            {
                isQuotedFileName = true;
                ord = this.yygetc();
                @char = (char)ord;
            }

            while (true)
            {
                if (ord == -1)
                {
                    this.mParser.ErrorMessage(ErrorCode.UnexpectedEOF, Resources.kStrUnexpectedEOF);
                    return false;
                }
                else if (isQuotedFileName)
                {
                    if (@char == '"')
                    {
                        ord = this.yygetc();
                        @char = (char)ord;

                        // A quote followed by anything other than another quote closes the name,
                        // and that following character is pushed back.
                        if (@char != '"')
                        {
                            this.yyungetc(ord);
                            isEndOfFileName = true;
                        }
                    }
                    else if (@char == '\\')
                    {
                        // jump over '\'
                        ord = this.yygetc();
                        char ch = (char)ord;
                        if (ch == '"')
                        {
                            @char = ch;
                        }
                        else
                        {
                            this.yyungetc(ord);
                        }
                    }
                }
                else if (@char == ' ' || @char == '\t' || @char == '\n' || @char == '\r')
                {
                    this.yyungetc(ord);
                    isEndOfFileName = true;
                }

                if (isEndOfFileName)
                {
                    break;
                }

                this.mTokenBuffer.Append(@char);
                ord = this.yygetc();
                @char = (char)ord;
            }

            return true;
        }

        /// <summary>
        /// Scans a number that starts with ord, a digit or '.'. Text with no '.', exponent or 'x'
        /// after the leading digits becomes a BigInteger T_LONG_VALUE; 0x-prefixed text becomes a
        /// hex T_LONG_VALUE; text with a fraction or exponent becomes a T_DOUBLE_VALUE. At each
        /// exit, if the next character is not whitespace, AllowIdentsStartWithDigit in the A2L part
        /// may turn the whole run into a T_SYMBOL through CheckForSymbol. The buffer keeps the
        /// number as scanned for AddToken.
        /// </summary>
        private Tokens ReadNumericValue(int ord)
        {
            this.mTokenBuffer.Length = 0;
            char@char = (char)ord;
            bool wasDot = false;
            // A leading dot is handled as 0 followed by that dot: the dot is pushed back and a '0'
            // is put in front of it, so the fraction branch reads the dot again. wasDot remembers
            // the added '0' for CheckForSymbol.
            if (@char == '.')
            {
                this.yyungetc(ord);
                @char = '0';
                wasDot = true;
            }

            this.mTokenBuffer.Append(@char);
            byte c;

            while (true)
            {
                ord = this.yygetc();
                @char = (char)ord;
                c = this.mCharacterIdentification[(byte)@char];
                if ((c & kCTDigit) == 0)
                {
                    break;
                }

                this.mTokenBuffer.Append(@char);
            }

            // Only '.', 'e', 'E', 'x' and 'X' lead on to the fraction, exponent or hex branches.
            // Any other follower ends an integer, so "42 " gives the BigInteger 42 with the blank
            // pushed back.
            switch (@char)
            {
                case '.':
                case 'E':
                case 'e':
                case 'x':
                case 'X':
                    break;

                default:
                    if (this.AllowIdentsStartWithDigit && (c & kCTSpace) == 0 && this.mParser.InASAP2Part)
                    {
                        if (this.CheckForSymbol(@char, wasDot))
                        {
                            return Tokens.T_SYMBOL;
                        }
                    }

                    this.yyungetc(ord);
                    BigInteger longInt;
                    try
                    {
                        // BigInteger has no size limit, so long digit runs are kept exactly; a
                        // failed parse gives 0 and a warning.
                        longInt = BigInteger.Parse(this.mTokenBuffer.ToString());
                    }
                    catch (Exception)
                    {
                        longInt = 0;
                        this.mParser.WarningMessage(ErrorCode.InvalidValue, Resources.kStrInvalidIntegerValue, this.mTokenBuffer.ToString());
                    }

                    this.yylval = new NodeTypeIntValue(this.mInformationCallback, this.FileName, this.LineNumber, longInt);
                    return Tokens.T_LONG_VALUE;
            }

            // Hex is read only after a lone 0. For "0x1F" the buffer is reset to "0x" and gathers
            // "1F". The node is built from "1F" with the prefix cut off, while the buffer keeps
            // "0x1F" for AddToken.
            if (@char == 'x' || @char == 'X')
            {
                if (this.IsValidHexSymbol(this.mTokenBuffer.ToString()))
                {
                    this.mTokenBuffer.Length = 0;
                    this.mTokenBuffer.Append('0');
                    this.mTokenBuffer.Append('x');
                    while (true)
                    {
                        ord = this.yygetc();
                        @char = (char)ord;
                        c = this.mCharacterIdentification[(byte)@char];
                        if ((c & kCTHexDigit) == 0)
                        {
                            break;
                        }

                        this.mTokenBuffer.Append(@char);
                    }

                    if (this.AllowIdentsStartWithDigit && (c & kCTSpace) == 0 && this.mParser.InASAP2Part)
                    {
                        if (this.CheckForSymbol(@char, wasDot))
                        {
                            return Tokens.T_SYMBOL;
                        }
                    }

                    this.yyungetc(ord);
                    this.yylval = new NodeTypeIntValue(this.mInformationCallback, this.FileName, this.LineNumber, this.mTokenBuffer.ToString().Substring(2));
                    return Tokens.T_LONG_VALUE;
                }
            }

            // Fraction digits are appended after the dot; for ".5" the buffer goes from "0" to
            // "0." to "0.5".
            if (@char == '.')
            {
                this.mTokenBuffer.Append(@char);
                while (true)
                {
                    ord = this.yygetc();
                    @char = (char)ord;
                    c = this.mCharacterIdentification[(byte)@char];
                    if ((c & kCTDigit) == 0)
                    {
                        break;
                    }

                    this.mTokenBuffer.Append(@char);
                }
            }

            // An exponent needs at least one digit after the optional sign. "1e+5" gives 100000,
            // while "1e" followed by a blank returns Tokens.error unless it can become a symbol.
            if (@char == 'E' || @char == 'e')
            {
                this.mTokenBuffer.Append(@char);
                ord = this.yygetc();
                @char = (char)ord;
                c = this.mCharacterIdentification[(byte)@char];
                if (@char == '-' || @char == '+')
                {
                    this.mTokenBuffer.Append(@char);
                    ord = this.yygetc();
                    @char = (char)ord;
                    c = this.mCharacterIdentification[(byte)@char];
                }

                if ((c & kCTDigit) != 0)
                {
                    this.mTokenBuffer.Append(@char);
                    while (true)
                    {
                        ord = this.yygetc();
                        @char = (char)ord;
                        c = this.mCharacterIdentification[(byte)@char];
                        if ((c & kCTDigit) == 0)
                        {
                            break;
                        }

                        this.mTokenBuffer.Append(@char);
                    }
                }
                else
                {
                    if (this.AllowIdentsStartWithDigit && (c & kCTSpace) == 0 && this.mParser.InASAP2Part)
                    {
                        if (this.CheckForSymbol(@char, wasDot))
                        {
                            return Tokens.T_SYMBOL;
                        }
                    }

                    return Tokens.error;
                }
            }

            // A run such as "1.5a" stops here at 'a'. In the A2L part, with
            // AllowIdentsStartWithDigit set, it is returned as the symbol "1.5a" because '.' is an
            // A2L inside character.
            if (this.AllowIdentsStartWithDigit && (c & kCTSpace) == 0 && this.mParser.InASAP2Part)
            {
                if (this.CheckForSymbol(@char, wasDot))
                {
                    return Tokens.T_SYMBOL;
                }
            }

            this.yyungetc(ord);
            NodeTypeDoubleValue doubleNode = new NodeTypeDoubleValue();
            string buffer = this.mTokenBuffer.ToString();
            // Parsed with the invariant culture, so '.' is the decimal mark whatever the machine's
            // locale. An overflow becomes double.MaxValue with a warning; any other failure
            // becomes 0.0 without one.
            try
            {
                double parsedDouble = double.Parse(buffer, CultureInfo.InvariantCulture);
                doubleNode.Value = parsedDouble;
            }
            catch (OverflowException)
            {
                doubleNode.Value = double.MaxValue;
                this.mParser.WarningMessage(ErrorCode.InvalidValue, Resources.kStrInvalidDoubleValue, this.mTokenBuffer.ToString());
            }
            catch (Exception)
            {
                doubleNode.Value = 0.0;
            }

            this.yylval = doubleNode;
            return Tokens.T_DOUBLE_VALUE;
        }

        /// <summary>
        /// Returns 0 for text that is not a keyword. yylex treats 0 as a miss, so no keyword may
        /// map to the token value 0.
        /// </summary>
        public static Tokens FindTokenInKeywordTable(string tokenText)
        {
            Tokens token;
            if (sKeywords.TryGetValue(tokenText, out token))
            {
                return token;
            }

            return 0;
        }

        /// <summary>
        /// Produces one token per call and sets yylval to its value node. Tokens pushed back by the
        /// parser come first. Otherwise whitespace is skipped, end of file resumes a suspended
        /// including file, and comments are consumed before the call repeats. The first remaining
        /// character then picks identifier, number, string or single-character handling.
        /// </summary>
        public override int yylex()
        {
            Tokens token;

            this.mTokenBuffer.Length = 0;

            // Parser-side look-ahead: these tokens replay before any input is read, and
            // mTokenBuffer stays empty for them.
            if (this.mParser.UngetTokens.Count > 0)
            {
                NodeTypeTokenPair tokenPair = this.mParser.UngetTokens.Pop();
                this.yylval = tokenPair.NodeType;
                return (int)tokenPair.Token;
            }

            int ord = this.SkipSpace();

            // End of the current file: its reader is closed. EOF is passed on only at the
            // outermost file; otherwise the including file resumes after its /include, FileChanged
            // switches the partial database back, and scanning continues there.
            if (ord == (int)Tokens.EOF)
            {
                this.mCurrentInputFile.Reader.Close();
                this.mCurrentInputFile.Reader = null;

                if (this.mInputFiles.Count == 0)
                {
                    return (int)Tokens.EOF;
                }

                this.mCurrentInputFile = this.mInputFiles.Pop();
                this.FileChanged(this.mCurrentInputFile.PathName, this.mCurrentInputFile.FileName);
                return this.yylex();
            }

            char ch = (char)ord;
            // A '/' may open a comment; if it does not, it falls through as the first character of
            // an identifier.
            if (ch == '/')
            {
                if (this.ReadComment())
                {
                    return this.yylex();
                }
            }

            // Any real token ends the window in which comments attach to the last AML declaration.
            this.LastAmlMemberDecl = null;

            byte ct = this.mCharacterIdentification[(byte)ch];

            // An identifier may start with a letter, '_' or '/'. In the A2L part it may also start
            // with a special begin character, which gets a warning unless the parser is skipping a
            // block.
            if ((ct & kCTValidBeginIdent) != 0 || ((this.mParser.InASAP2Part) && ((ct & kCTSpecialBeginIdent) != 0)))
            {
                if ((ct & kCTValidBeginIdent) == 0 && !this.mParser.SkipBlockMode)
                {
                    this.mParser.WarningMessage(ErrorCode.InvalidIdentifier, Resources.kStrInvalidCharacter, ch);
                }

                bool done = true;
                do
                {
                    this.mTokenBuffer.Append(ch);
                    ord = this.yygetc();
                    ch = (char)ord;
                    ct = this.mCharacterIdentification[(byte)ch];
                    // Characters are collected while they are accepted. Those accepted only
                    // through the special flags are kept but warned about.
                    done = this.IsAcceptedIdentChar(ct);
                    if (done && !this.IsValidIdentChar(ct) && !this.mParser.SkipBlockMode)
                    {
                        this.mParser.WarningMessage(ErrorCode.InvalidIdentifier, Resources.kStrInvalidCharacter, ch);
                    }
                }
                while (done);
                this.yyungetc(ord);

                string storeToken = this.mTokenBuffer.ToString();

                // An overlong identifier is reported as an error but is still returned whole.
                if (storeToken.Length > this.MaxIdentLength)
                {
                    this.mParser.ErrorMessage(ErrorCode.InvalidIdentifier, Resources.kStrSymbolTooLong, storeToken, this.MaxIdentLength);
                }

                // /include is resolved entirely here and never reaches the parser. The file name
                // is read, the current file is suspended, and scanning continues in the included
                // file.
                if (storeToken.Equals("/include"))
                {
                    ord = this.SkipSpace();
                    ch = (char)ord;

                    if (!this.ReadFileName(ord))
                    {
                        return (int)Tokens.error;
                    }

                    string includeFilename = this.mTokenBuffer.ToString();

                    this.mInputFiles.Push(this.mCurrentInputFile);
                    this.mCurrentInputFile = new InputFile();

                    // On failure the suspended file is restored and reading goes on after the
                    // directive.
                    if (!this.OpenFile(includeFilename, this.SearchDirectories, this.mCurrentInputFile))
                    {
                        this.mCurrentInputFile = this.mInputFiles.Pop();

                        this.mParser.ErrorMessage(ErrorCode.CannotOpenFile, Resources.kStrFileNotFound, includeFilename);
                    }
                    else
                    {
                        this.mCurrentInputFile.Init();
                    }

                    // If the included file's path already appears among the suspended files, the
                    // file would include itself again. In that case the suspended parent is
                    // restored and an endless-include-loop error is reported. Paths are compared
                    // case-insensitively.
                    foreach (InputFile file in this.mInputFiles.ToList())
                    {
                        if (file.PathName.Equals(this.mCurrentInputFile.PathName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.mCurrentInputFile = this.mInputFiles.Pop();
                            this.mParser.ErrorMessage(ErrorCode.EndlessIncludeLoop, Resources.kStrEndlessIncludeLoop, file.PathName);
                            break;
                        }
                    }

                    return this.yylex();
                }

                // With KeywordsOff only /begin and /end are recognized, so the block structure
                // survives while every other word comes back as a symbol.
                if (!this.mParser.KeywordsOff)
                {
                    token = FindTokenInKeywordTable(storeToken);
                    if (token != 0)
                    {
                        this.mKeywordFound = true;
                        NodeTypeKeyword keywordNode = new NodeTypeKeyword(token);
                        keywordNode.Text = storeToken;
                        this.yylval = keywordNode;
                        return (int)token;
                    }
                }
                else
                {
                    if (storeToken.Equals("/begin"))
                    {
                        return (int)Tokens.T_BEGIN;
                    }
                    else if (storeToken.Equals("/end"))
                    {
                        return (int)Tokens.T_END;
                    }
                }

                // IF_DATA is not in the keyword table. It is checked after the table lookup, so it
                // is recognized whether or not keywords are switched off.
                if (storeToken.Equals("IF_DATA"))
                {
                    this.yylval = new NodeTypeString("IF_DATA");
                    return (int)Tokens.T_IF_DATA;
                }

                this.yylval = new NodeTypeString(storeToken);
                return (int)Tokens.T_SYMBOL;
            }

            // Reached only when the character could not start an identifier. A '.' listed as a
            // special begin character in the A2L part is therefore lexed as an identifier instead
            // of a number.
            if (char.IsDigit(ch) || ch == '.')
            {
                return (int)this.ReadNumericValue(ord);
            }

            if (ch == '"')
            {
                return (int)this.ReadString(ch);
            }

            // Other characters, such as '{' or ',', come back as their own character code with no
            // value node.
            this.yylval = null;
            return ch; // return error, last token was probably unknown token in A2L file
        }

        /// <summary>
        /// Closes every reader still open, both the suspended include parents and the current file,
        /// for example when parsing stops before the outermost end of file.
        /// </summary>
        internal void CloseInputFiles()
        {
            foreach (var file in this.mInputFiles)
            {
                if (file.Reader != null)
                {
                    file.Reader.Close();
                    file.Reader = null;
                }
            }

            if (this.mCurrentInputFile != null && this.mCurrentInputFile.Reader != null)
            {
                this.mCurrentInputFile.Reader.Close();
                this.mCurrentInputFile.Reader = null;
            }
        }

        /// <summary>
        /// Called with the opening quote already read. It collects characters up to the closing
        /// quote, counting lines inside the string, and returns T_STRING. A doubled quote stands
        /// for one quote, so "a""b" gives a"b. The closing quote is appended in the loop and
        /// removed after it.
        /// </summary>
        private Tokens ReadString(char ch)
        {
            if (ch != '"')
            {
                return Tokens.error;
            }

            while (true)
            {
                int ord = this.yygetc();
                ch = (char)ord;
                if (ord == -1)
                {
                    this.mParser.ErrorMessage(ErrorCode.UnexpectedEOF, Resources.kStrUnexpectedEOF);
                    return Tokens.error;
                }

                if (ch == '\n')
                {
                    this.LineInfo();
                    this.mCurrentInputFile.LineNumber++;
                }

                this.mTokenBuffer.Append(ch);
                if (ch == '"')
                {
                    ord = this.yygetc();
                    ch = (char)ord;
                    if (ch == '"')
                    {
                        continue;
                    }
                    else
                    {
                        this.yyungetc(ord);
                        break;
                    }
                }
                else if (ch == '\\')
                {
                    // Backslash escapes are decoded only in the A2L part outside IF_DATA. There \"
                    // \' \\ \n \r \t replace the backslash, and any other backslash stays, with
                    // its follower pushed back. In IF_DATA and AML text backslashes are kept as
                    // written, and a quote after one ends or doubles the string as usual.
                    if (this.mParser.InASAP2Part)
                    {
                        if (!this.mParser.InsideIfData)
                        {
                            ord = this.yygetc();
                            ch = (char)ord;
                            switch (ch)
                            {
                                case '"':
                                case '\'':
                                case '\\':
                                    // Drops the backslash already appended before adding the
                                    // decoded character.
                                    this.mTokenBuffer.Length--;
                                    this.mTokenBuffer.Append(ch);
                                    break;

                                case 'n':
                                    this.mTokenBuffer.Length--;
                                    this.mTokenBuffer.Append('\n');
                                    break;

                                case 'r':
                                    this.mTokenBuffer.Length--;
                                    this.mTokenBuffer.Append('\r');
                                    break;

                                case 't':
                                    this.mTokenBuffer.Length--;
                                    this.mTokenBuffer.Append('\t');
                                    break;

                                default:
                                    this.yyungetc(ord);
                                    break;
                            }
                        }
                    }
                }
            }

            this.mTokenBuffer.Length--;

            // Length is counted after escapes are decoded. With MaxStringLength 255, a
            // 300-character string draws a warning and is cut to its first 255 characters unless
            // KeepLongStrings is set.
            if (this.mTokenBuffer.Length > this.MaxStringLength)
            {
                this.mParser.WarningMessage(ErrorCode.InvalidString, Resources.kStrStringTooLong, this.mTokenBuffer.ToString(), this.MaxStringLength);
                if (!this.KeepLongStrings)
                {
                    this.mTokenBuffer.Length = this.MaxStringLength;
                }
            }

            string storeString = this.mTokenBuffer.ToString();
            this.yylval = new NodeTypeString(storeString);
            return Tokens.T_STRING;
        }

        /// <summary>
        /// Called by the generated parser on a syntax error. The text of the token being scanned is
        /// added to the message when the buffer is not empty.
        /// </summary>
        public override void yyerror(string format, params object[] args)
        {
            string message = string.Format(format, args);
            string buffer = this.mTokenBuffer.ToString();

            if (!string.IsNullOrEmpty(buffer))
            {
                this.mParser.ErrorMessage(ErrorCode.SyntaxError, Resources.kStrSyntaxErrorDetailed, buffer, message);
            }
            else
            {
                this.mParser.ErrorMessage(ErrorCode.SyntaxError, Resources.kStrSyntaxErrorSimple, message);
            }
        }

        /// <summary>
        /// Prepares inputFile for reading fileName, trying the name as given and then each
        /// directory in order. For a .zip name, in any letter case, an .A2L entry is first
        /// extracted to the temp folder and opened in its place. Returns false for a null name or
        /// when no location works. Only file-not-found and directory-not-found failures move on to
        /// the next attempt; other exceptions propagate.
        /// </summary>
        private bool OpenFile(string fileName, List<string> directories, InputFile inputFile)
        {
            inputFile.Reader = null;
            inputFile.InputString = null;
            inputFile.StringLength = 0;

            if (fileName == null)
            {
                return false;
            }

            string foundZipFile = null;
            if (Path.GetExtension(fileName).ToUpper().Equals(".ZIP"))
            {
                using (ZipArchive zipArchive = ZipFile.OpenRead(fileName))
                {
                    string tempFolderPath = Path.GetFullPath(this.mTempFolder.FolderPath);
                    // The trailing separator makes the prefix test below match only paths inside
                    // the folder, not a sibling folder whose name starts with the same text.
                    if (!tempFolderPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                    {
                        tempFolderPath += Path.DirectorySeparatorChar;
                    }

                    foreach (ZipArchiveEntry zipArchiveEntry in zipArchive.Entries)
                    {
                        if (Path.GetExtension(zipArchiveEntry.FullName).ToUpper().Equals(".A2L"))
                        {
                            // An entry whose combined path resolves outside the temp folder, for
                            // example through ".." parts, is skipped.
                            string extractPath = Path.GetFullPath(Path.Combine(this.mTempFolder.FolderPath, zipArchiveEntry.FullName));
                            if (!extractPath.StartsWith(tempFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                foundZipFile = null;
                                continue;
                            }

                            // The first entry extracted without error ends the search. An existing
                            // file of the same name is deleted first, because ExtractToFile
                            // without an overwrite flag will not replace it.
                            foundZipFile = extractPath;
                            if (File.Exists(foundZipFile))
                            {
                                File.Delete(foundZipFile);
                            }

                            try
                            {
                                zipArchiveEntry.ExtractToFile(foundZipFile);
                                break;
                            }
                            catch (Exception e)
                            {
                                this.mParser.InfoMessage(ErrorCode.UnzipFile, Resources.kStrErrorAtUnzip, zipArchiveEntry.FullName, e.Message);
                                foundZipFile = null;
                            }
                        }
                    }
                }

                // Adding the temp folder lets includes inside the extracted file resolve against
                // it. If no entry was extracted, the archive path itself is opened below.
                if (!string.IsNullOrEmpty(foundZipFile))
                {
                    this.SearchDirectories.Add(this.mTempFolder.FolderPath);
                    return this.OpenFile(foundZipFile, directories, inputFile);
                }
            }

            try
            {
                // FileChanged is called only once the reader exists, so a missing file never
                // creates a partial database entry.
                inputFile.Reader = new StreamReader(fileName, this.Encoding, true, 8192);
                this.FileChanged(fileName, fileName);

                inputFile.FileName = fileName;
                inputFile.PathName = fileName;
                inputFile.ShortFileName = Path.GetFileName(fileName);
                // The byte length feeds the progress reports in LineInfo.
                inputFile.TotalNumberOfBytesToRead = new FileInfo(fileName).Length;
                return true;
            }
            catch (FileNotFoundException)
            {
                inputFile.Reader = null;
            }
            catch (DirectoryNotFoundException)
            {
                inputFile.Reader = null;
            }

            if (directories.Count == 0)
            {
                return false;
            }

            // Path.Combine returns fileName unchanged when it is rooted, so an absolute name is
            // retried as is for every directory.
            foreach (string directory in directories)
            {
                string foundFile = Path.Combine(directory, fileName);
                try
                {
                    inputFile.Reader = new StreamReader(foundFile, this.Encoding, true, 8192);
                    this.FileChanged(foundFile, fileName);

                    // FileName keeps the name as written while PathName holds the resolved path,
                    // and an info message records the difference. The include-loop check in yylex
                    // compares PathName.
                    inputFile.FileName = fileName;
                    inputFile.PathName = foundFile;
                    inputFile.ShortFileName = Path.GetFileName(fileName);
                    this.mParser.InfoMessage(ErrorCode.IncludePathDiffers, Resources.kStrIncludePathDiffers, fileName, foundFile);
                    inputFile.TotalNumberOfBytesToRead = new FileInfo(foundFile).Length;
                    return true;
                }
                catch (FileNotFoundException)
                {
                }
                catch (DirectoryNotFoundException)
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Reads from an already open stream into the current input file; fileName only labels it
        /// for messages and the partial database. Stream.Length is read for the progress total, so
        /// the stream has to report a length.
        /// </summary>
        internal bool OpenStream(Stream inputStream, string fileName)
        {
            InputFile inputFile = this.mCurrentInputFile;
            inputFile.Reader = null;
            inputFile.InputString = null;
            inputFile.StringLength = 0;

            if (fileName == null)
            {
                return false;
            }

            inputFile.Reader = new StreamReader(inputStream, this.Encoding, true, 8192);
            this.FileChanged(fileName, fileName);

            inputFile.FileName = fileName;
            inputFile.PathName = fileName;
            inputFile.ShortFileName = Path.GetFileName(fileName);
            inputFile.TotalNumberOfBytesToRead = inputStream.Length;
            return true;
        }

        internal bool OpenFile(string fileName)
        {
            return this.OpenFile(fileName, this.SearchDirectories, this.mCurrentInputFile);
        }

        /// <summary>
        /// Sets only the names of the current input, leaving any reader or string source as it is.
        /// </summary>
        internal void SetInputFile(string fileName)
        {
            this.mCurrentInputFile.ShortFileName = Path.GetFileName(fileName);
            this.mCurrentInputFile.FileName = fileName;
            this.mCurrentInputFile.PathName = fileName;
        }

        /// <summary>
        /// Makes yygetc read from buffer up to length characters, provided no reader is set on the
        /// current input.
        /// </summary>
        private bool SetInputString(string buffer, int length)
        {
            this.mCurrentInputFile.InputString = buffer;
            this.mCurrentInputFile.StringLength = length;
            this.mCurrentInputFile.StringPosition = 0;

            return true;
        }

        /// <summary>
        /// Called before the line counter is incremented. When the line number is a multiple of
        /// 100, it reports progress as total bytes against the underlying stream position. The
        /// StreamReader reads ahead in blocks, so that position is near the current line rather
        /// than exactly at it. Input read from a string has no StreamReader and reports no
        /// progress. Every line also checks the reader's cancellation token, which throws
        /// OperationCanceledException once cancellation is requested.
        /// </summary>
        private void LineInfo()
        {
            if (this.mCurrentInputFile.LineNumber % 100 == 0)
            {
                StreamReader reader = this.mCurrentInputFile.Reader as StreamReader;
                if (reader != null)
                {
                    this.mInformationCallback.OnProgress((int)this.mCurrentInputFile.TotalNumberOfBytesToRead, (int)reader.BaseStream.Position);
                }
            }

            this.mReader.CancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// With KeepIncludeInformation set, it maps the file's full path to a partial database,
        /// reusing one already created for that path, and makes it current through
        /// PartialDatabaseIndex. origFileName is the name as written and is stored only when a new
        /// one is created. It runs on every open and whenever an including file resumes, so tokens
        /// are attributed to the file they came from.
        /// </summary>
        private void FileChanged(string fileName, string origFileName)
        {
            if (this.KeepIncludeInformation)
            {
                string normalizedFileName = Path.GetFullPath(fileName);
                if (this.mDatabase.PartialDatabases.Contains(normalizedFileName))
                {
                    IPartialDatabase database = this.mDatabase.PartialDatabases.Get(normalizedFileName);
                    this.PartialDatabaseIndex = database.Index;
                }
                else
                {
                    this.PartialDatabaseIndex = this.mDatabase.CreatePartialDatabase(normalizedFileName, origFileName).Index;
                }
            }
        }

        private void HandleComment(string commentText)
        {
            if (!this.mKeywordFound)
            {
                if (this.mDatabase.GlobalUserComments == null)
                {
                    this.mDatabase.GlobalUserComments = new List<string>();
                }

                this.mDatabase.GlobalUserComments.Add(commentText);
            }
            else
            {
                // hier koennen kurze Kommentare, die in der selben Zeile wie die Begindeklaration auftauchen, abgefangen werden.
                IAmlDefinition node = this.LastAmlMemberDecl;

                if (node != null)
                {
                    if (this.mCurrentInputFile.LineNumber <= this.mLastAmlLineNumber)
                    {
                        // An empty piece adds no text but still extends the window by one line.
                        if (!string.IsNullOrEmpty(commentText))
                        {
                            if (node.HasDescription)
                            {
                                node.Description += "\n";
                            }

                            node.Description += commentText;
                        }

                        this.mLastAmlLineNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Called by the parser after an AML declaration, so that comments on the same line, and
        /// comment lines directly after it, become its description. The next token that is not a
        /// comment clears the target.
        /// </summary>
        internal void RememberLastAmlLineNumber(IAmlDefinition amlDefinition)
        {
            this.mLastAmlLineNumber = this.mCurrentInputFile.LineNumber;
            this.LastAmlMemberDecl = amlDefinition;
        }

        /// <summary>
        /// Records the token just produced, with its line and partial database index, in the
        /// parser's IF_DATA token list. Number tokens take their text from mTokenBuffer, so this
        /// must run before the next yylex clears it; for "0x1F" the text keeps the prefix. A value
        /// node of the wrong type for its token raises a cast error, which is reported as an
        /// internal error, and the node is still added with whatever fields were already set.
        /// </summary>
        internal void AddToken(Tokens token, NodeType nodeType, string fileName)
        {
            IfDataToken ifDataNode = new IfDataToken(this.mCurrentInputFile.LineNumber, this.PartialDatabaseIndex);

            try
            {
                switch (token)
                {
                    case Tokens.T_STRING:
                        ifDataNode.TokenType = IfDataTokenType.TypeString;
                        ifDataNode.TokenText = ((NodeTypeString)nodeType).Text;
                        break;

                    case Tokens.T_AML_DEF:
                    case Tokens.T_SYMBOL:
                        ifDataNode.TokenType = IfDataTokenType.TypeSymbol;
                        ifDataNode.TokenText = ((NodeTypeString)nodeType).Text;
                        break;

                    case Tokens.T_DOUBLE_VALUE:
                        ifDataNode.TokenType = IfDataTokenType.TypeDouble;
                        ifDataNode.DoubleValue = ((NodeTypeDoubleValue)nodeType).Value;
                        ifDataNode.TokenText = this.mTokenBuffer.ToString();
                        break;

                    case Tokens.T_LONG_VALUE:
                        ifDataNode.TokenType = IfDataTokenType.TypeInt;
                        ifDataNode.IntValue = (NodeTypeIntValue)nodeType;
                        ifDataNode.TokenText = this.mTokenBuffer.ToString();
                        break;

                    case Tokens.T_BEGIN:
                        ifDataNode.TokenType = IfDataTokenType.TypeBegin;
                        break;

                    case Tokens.T_END:
                        ifDataNode.TokenType = IfDataTokenType.TypeEnd;
                        break;

                    // Keywords and other buffered words become symbols with their text. A token
                    // with an empty buffer, such as a single character from yylex, is stored as a
                    // character with its code as the value.
                    default:
                        if (this.mTokenBuffer.Length > 0)
                        {
                            ifDataNode.TokenType = IfDataTokenType.TypeSymbol;
                            ifDataNode.TokenText = this.mTokenBuffer.ToString();
                        }
                        else
                        {
                            ifDataNode.TokenType = IfDataTokenType.TypeChar;
                            ifDataNode.IntValue = new NodeTypeIntValue(this.mInformationCallback, fileName, ifDataNode.LineNumber, (BigInteger)(int)token);
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                EventMessage message = new EventMessage(ReaderFactory.ComponentId, (uint)ErrorCode.InternalError, ErrorType.Error, (INamedBaseItem)null, ex.Message);
                message.Exception = ex;
                this.mInformationCallback.OnMessage(message);
            }

            this.mParser.IfDataTokenList.Add(ifDataNode);
        }
    }
}
