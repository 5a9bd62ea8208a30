/*
 * Turns the NodeType values that the grammar's actions hand over into ASAP2 data-model objects,
 * and reports what the input gets wrong. An action first opens an object: ObjectName picks its
 * name and target module in mObjectModule, and a Begin… method creates it and sets mCurrentItem,
 * mTypedefTarget and mAxisDescription. Later actions for its optional keywords (Once, SetAccess,
 * AddDimension, the axis and layout setters) write into whatever that shared state points at, and
 * the Check… methods compare what was collected. IF_DATA blocks and invalid blocks are read
 * straight from the lexer by SkipBlock, which switches the lexer's flags and restores them in a
 * finally block. Options set before parsing decide, mostly through ToleranceMessage, whether a
 * deviation is an error or only a warning, and the message helpers route through Message to the
 * information callback.
 */
using System.Collections.Generic;
using System.Numerics;
using Vector.MCD.ASAP2.DataModel;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Reader.Interface;
using Vector.MCD.ASAP2.Reader.Properties;
using ErrorCode = Vector.MCD.ASAP2.Reader.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Reader.Internal
{
    /// <summary>
    /// The members of the ASAP2 parser that the reader and the lexer use, and the helpers of the grammar's actions (Parser.y).
    /// </summary>
    internal partial class Parser
    {
        /// <summary>
        /// The data type that the current object's optional keywords describe; BeginVariable takes
        /// it from the variable's Typedef, BeginTypedef uses the typedef itself, and it stays null
        /// when that is not an IDataValueTypedef.
        /// </summary>
        private IDataValueTypedef mTypedefTarget;
        private NodeType mCurrentCount;
        /// <summary>
        /// Module that the object being read is created in, set by ObjectName; null means the
        /// object is read but not added, because its name is taken or the demo limit is reached.
        /// </summary>
        private IModule mObjectModule;
        /// <summary>
        /// Number of AXIS_DESCR blocks that the current characteristic or typedef needs, from
        /// AxisCount; CheckAxisCount compares it with the axes actually created.
        /// </summary>
        private int mAxisCount;
        /// <summary>
        /// Named A2ML types by name, filled by AmlNamed and looked up by AmlReference; a later
        /// definition with the same name replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<string, IAmlDefinition> mAmlTypes = new Dictionary<string, IAmlDefinition>();

        /// <summary>
        /// Creates the parser; the lexer is set with SetLexer.
        /// </summary>
        internal Parser(IDatabase database, IInformation informationCallback, ushort predefinedASAP2Version, bool demoVersion, ushort significantDigitsForDouble)
            : base(null)
        {
            // The base is built with no scanner, so until SetLexer is called Message leaves out
            // file and line, and Lexer, SkipBlock and ReadIfData cannot be used.
            mDatabase = database;
            mInformationCallback = informationCallback;
            mIsDemoVersion = demoVersion;
            mSignificantDigitsForDouble = significantDigitsForDouble;
            mOptionalKeywords = new HashSet<string>();
            mOptionalSubKeywords = new HashSet<string>();
            // The predefined version holds until SetVersion reads the file's ASAP2_VERSION, so
            // CheckVersion and Deprecated judge the keywords before it by that value.
            ASAP2Version = predefinedASAP2Version;
            // Parsing starts in the ASAP2 part; only SkipBlock of an A2ML block turns this off,
            // and it is restored when that block ends.
            InASAP2Part = true;
            UngetTokens = new Stack<NodeTypeTokenPair>();
            IfDataTokenList = new List<IfDataToken>();
        }

        /// <summary>
        /// Must be called before parsing; the Lexer property below casts Scanner back to the
        /// concrete Lexer for its file name, line number and token list.
        /// </summary>
        internal void SetLexer(Lexer lexer)
        {
            Scanner = lexer;
        }

        /// <summary>
        /// Assumes Scanner is a Lexer; any other scanner makes this cast throw.
        /// </summary>
        private Lexer Lexer
        {
            get { return (Lexer)Scanner; }
        }

        #region Options
        /// <summary>
        /// These flags are set before parsing and only read here: most of them decide, through
        /// ToleranceMessage or a check of their own, whether a deviation is reported as an error or
        /// accepted, sometimes with a warning.
        /// </summary>
        internal bool AllowSpecialFormatSyntax { get; set; }
        internal bool AllowKeywordsAsSymbol { get; set; }
        internal bool AllowSymbolAsString { get; set; }
        internal bool AllowDifferentBlockBrackets { get; set; }
        internal bool AllowSpecialProjectNoSyntax { get; set; }
        internal bool AllowReservedWithDatatype { get; set; }
        internal bool AllowKeywordsOfNewerVersion { get; set; }
        internal bool AllowInvalidKeywords { get; set; }
        internal bool AllowInvalidParameterValue { get; set; }
        internal bool IgnoreUnknownIfData { get; set; }
        internal bool IgnoreAml { get; set; }
        internal bool SupportPureObjectList { get; set; }
        internal bool IgnoreIfData { get; set; }
        internal bool AvoidDuplicateNames { get; set; }
        internal bool RemoveDuplicateIfDataCANapeExt { get; set; }
        internal bool UseDefaultAlignment1 { get; set; }
        /// <summary>
        /// The module that objects outside a MODULE go into; when it is null Module() creates a
        /// dummy one instead.
        /// </summary>
        internal IModule DefaultModule { get; set; }
        /// <summary>
        /// With this set, a missing MODULE is not reported as a syntax error, but a missing
        /// DefaultModule is.
        /// </summary>
        internal bool AcceptFragmentsOnly { get; set; }
        #endregion

        #region State read by the lexer
        /// <summary>
        /// The ASAP2 version of the file: the predefined one until ASAP2_VERSION gives it.
        /// </summary>
        internal ushort ASAP2Version { get; private set; }

        /// <summary>
        /// False inside the A2ML block, where identifiers are made of other characters.
        /// </summary>
        internal bool InASAP2Part { get; private set; }

        /// <summary>
        /// True while a block is skipped: the lexer reports no invalid identifiers.
        /// </summary>
        internal bool SkipBlockMode { get; private set; }

        /// <summary>
        /// True while the lexer recognises no keywords but /begin and /end.
        /// </summary>
        internal bool KeywordsOff { get; private set; }

        /// <summary>
        /// True inside IF_DATA: strings keep their backslashes.
        /// </summary>
        internal bool InsideIfData { get; private set; }

        /// <summary>
        /// Tokens that the lexer returns before it reads on.
        /// </summary>
        internal Stack<NodeTypeTokenPair> UngetTokens { get; }

        /// <summary>
        /// The tokens of the IF_DATA block being read.
        /// </summary>
        internal List<IfDataToken> IfDataTokenList { get; }
        #endregion

        #region Messages
        /// <summary>
        /// InfoMessage, WarningMessage and ErrorMessage differ only in the ErrorType they pass to
        /// Message; none of them stops parsing.
        /// </summary>
        internal void InfoMessage(ErrorCode errorCode, string format, params object[] args)
        {
            Message(ErrorType.Information, errorCode, format, args);
        }

        internal void WarningMessage(ErrorCode errorCode, string format, params object[] args)
        {
            Message(ErrorType.Warning, errorCode, format, args);
        }

        internal void ErrorMessage(ErrorCode errorCode, string format, params object[] args)
        {
            Message(ErrorType.Error, errorCode, format, args);
        }

        /// <summary>
        /// Reports a message with the file and line that the lexer reads.
        /// </summary>
        private void Message(ErrorType errorType, ErrorCode errorCode, string format, object[] args)
        {
            // The resource text is a composite format string, so args fill its {0}, {1}
            // placeholders in order.
            string text = string.Format(format, args);
            // Before SetLexer there is no position to report, so the text goes out without the
            // prefix.
            if (Scanner != null)
            {
                // Prefixes the position in the form "file (line): text", using the line the lexer
                // is at when the message is raised.
                text = string.Format("{0} ({1}): {2}", Lexer.FileName, Lexer.LineNumber, text);
            }
            // mCurrentItem attaches the message to the object being read, so messages raised while
            // an object is open refer to it; it may be null.
            mInformationCallback.OnMessage(new EventMessage(ReaderFactory.ComponentId, (uint)errorCode, errorType, mCurrentItem, text));
        }
        #endregion

        #region Values
        /// <summary>
        /// A null node falls to the default case, so a missing token yields an empty string rather
        /// than an exception.
        /// </summary>
        private static string Text(NodeType node)
        {
            switch (node)
            {
                case NodeTypeString text:
                    return text.Text;
                case NodeTypeKeyword keyword:
                    return keyword.Text;
                case NodeTypeIntValue number:
                    return number.GetString();
                case NodeTypeDoubleValue number:
                    // Invariant culture keeps the decimal point independent of the machine's
                    // settings, so 1.5 always becomes "1.5".
                    return number.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A name that stands for an object, or null for NO_COMPU_METHOD, NO_INPUT_QUANTITY and the like.
        /// </summary>
        private static string Reference(NodeType node, string none)
        {
            // For example Reference(node, "NO_COMPU_METHOD") returns null when the token reads
            // NO_COMPU_METHOD and the token's text otherwise.
            string name = Text(node);
            return name == none ? null : name;
        }

        private static double Double(NodeType node)
        {
            // Accepts either numeric node; any other node type makes the cast to NodeTypeIntValue
            // throw.
            return node is NodeTypeDoubleValue number ? number.Value : ((NodeTypeIntValue)node).GetDouble();
        }

        /// <summary>
        /// Each of these integer readers asks an integer node for its own width, and casts a
        /// floating value, which truncates toward zero: 3.9 gives 3.
        /// </summary>
        private static ulong UInt64(NodeType node)
        {
            return node is NodeTypeIntValue number ? number.GetUInt64() : (ulong)Double(node);
        }

        private static uint UInt32(NodeType node)
        {
            return node is NodeTypeIntValue number ? number.GetUInt32() : (uint)Double(node);
        }

        private static int Int32(NodeType node)
        {
            return node is NodeTypeIntValue number ? number.GetInt32() : (int)Double(node);
        }

        private static ushort UInt16(NodeType node)
        {
            return node is NodeTypeIntValue number ? number.GetUInt16() : (ushort)Double(node);
        }

        private static short Int16(NodeType node)
        {
            return node is NodeTypeIntValue number ? number.GetInt16() : (short)Double(node);
        }

        /// <summary>
        /// The number with a minus sign before it.
        /// </summary>
        private NodeType Negate(NodeType node)
        {
            // The integer case keeps the node's file and line and the callback, so range messages
            // from the new value still point at the original token.
            if (node is NodeTypeIntValue number)
            {
                return new NodeTypeIntValue(mInformationCallback, number.FileName, number.LineNumber, number.GetNegative());
            }
            // Anything that is not an integer node is taken to be a double node; the sign is
            // flipped on its value.
            return new NodeTypeDoubleValue(-((NodeTypeDoubleValue)node).Value);
        }

        /// <summary>
        /// A name where a string is expected: accepted as the string when AllowSymbolAsString is set.
        /// </summary>
        private NodeType SymbolAsString(NodeType node)
        {
            // The node is returned either way; the option only decides whether an error is
            // reported.
            if (!AllowSymbolAsString)
            {
                ErrorMessage(ErrorCode.SymbolAsString, Resources.kStrSymbolAsString, Text(node));
            }
            return node;
        }

        /// <summary>
        /// A keyword where the name of a new object is expected: a warning with AllowKeywordsAsSymbol, else an error.
        /// </summary>
        private NodeType KeywordAsSymbol(NodeType keyword)
        {
            // The keyword's text becomes a plain string node, so the rest of the action treats it
            // like any other name.
            ToleranceMessage(AllowKeywordsAsSymbol, ErrorCode.KeywordAsSymbol, Resources.kStrKeywordAsSymbol, Text(keyword));
            return new NodeTypeString(Text(keyword));
        }

        /// <summary>
        /// Reports what a tolerance option allows: a warning when it is set, else an error.
        /// </summary>
        private void ToleranceMessage(bool allowed, ErrorCode errorCode, string format, params object[] args)
        {
            // Shared by the tolerance options: the same code and text go out at warning level when
            // the option allows the case and at error level otherwise.
            if (allowed)
            {
                WarningMessage(errorCode, format, args);
            }
            else
            {
                ErrorMessage(errorCode, format, args);
            }
        }

        /// <summary>
        /// Skips a keyword that ASAP2 does not know, with its block or the values that follow it, when
        /// AllowInvalidKeywords is set; else reports it and stops reading.
        /// </summary>
        private void SkipInvalidKeyword(NodeType keyword, bool block)
        {
            // The message is raised before anything is consumed, so it refers to the keyword's own
            // line.
            ToleranceMessage(AllowInvalidKeywords, ErrorCode.AttributeNotAllowed, Resources.kStrUsageOfKeywordNotAllowed, Text(keyword));
            if (!AllowInvalidKeywords)
            {
                YYAbort();
            }
            // A block keyword is skipped with its whole /begin … /end nesting; otherwise only the
            // values after the keyword are consumed.
            if (block)
            {
                SkipBlock(keyword);
                return;
            }
            // Reads past numbers, strings and symbols that follow the keyword, for example 1 2.5
            // "x" NAME, and stops at the first other token such as /end.
            int token = Scanner.yylex();
            while (token == (int)Tokens.T_LONG_VALUE || token == (int)Tokens.T_DOUBLE_VALUE || token == (int)Tokens.T_STRING || token == (int)Tokens.T_SYMBOL)
            {
                token = Scanner.yylex();
            }
            // The token that ended the loop belongs to the next rule, so it goes back on
            // UngetTokens with its value for the lexer to return first.
            UngetTokens.Push(new NodeTypeTokenPair((Tokens)token, Scanner.yylval));
        }

        /// <summary>
        /// A parameter value that ASAP2 does not allow: kept with AllowInvalidParameterValue, which makes the error a warning.
        /// </summary>
        private void InvalidParameterValue(bool invalid, string format, params object[] args)
        {
            // The value is stored by the caller either way; this only decides whether and at which
            // level a message is raised.
            if (invalid)
            {
                ToleranceMessage(AllowInvalidParameterValue, ErrorCode.InvalidParameterValue, format, args);
            }
        }

        /// <summary>
        /// The text of a FORMAT, "%Length.Layout"; another form is accepted when AllowSpecialFormatSyntax is set.
        /// </summary>
        private string Format(NodeType format)
        {
            string text = Text(format);
            // The pattern needs a percent sign, digits, a point and digits, with blanks allowed
            // around them: "%8.3" and " %10.2 " pass, "%8" and "8.3" do not.
            if (!AllowSpecialFormatSyntax && !System.Text.RegularExpressions.Regex.IsMatch(text, @"^\s*%\d+\.\d+\s*$"))
            {
                ErrorMessage(ErrorCode.InvalidValue, Resources.kStrInvalidValue, text);
            }
            return text;
        }

        /// <summary>
        /// A null list starts a new one, so the action for the first identifier and the one for
        /// each further identifier can share this helper.
        /// </summary>
        private static NodeTypeIdentList AddIdentifier(NodeTypeIdentList list, NodeType identifier)
        {
            list = list ?? new NodeTypeIdentList();
            list.AddIdentifier(Text(identifier));
            return list;
        }

        /// <summary>
        /// Same pattern as AddIdentifier; each value is stored as an unsigned 64-bit number, so a
        /// floating value is truncated.
        /// </summary>
        private static NodeTypeIntList AddValue(NodeTypeIntList list, NodeType value)
        {
            list = list ?? new NodeTypeIntList();
            list.AddValue(UInt64(value));
            return list;
        }
        #endregion

        #region Blocks
        /// <summary>
        /// Checks that a block ends with its own keyword, or another one when AllowDifferentBlockBrackets is set.
        /// </summary>
        private void CheckEnd(string keyword, NodeType endKeyword)
        {
            // A null end node has empty text and so never matches; with
            // AllowDifferentBlockBrackets any end name passes silently.
            if (Text(endKeyword) != keyword && !AllowDifferentBlockBrackets)
            {
                ErrorMessage(ErrorCode.SyntaxError, Resources.kStrSyntaxErrorAt, "/end " + Text(endKeyword));
            }
        }

        /// <summary>
        /// Reads the tokens of a block up to its /end directly from the lexer, without keywords.
        /// The IF_DATA tokens are collected into IfDataTokenList.
        /// </summary>
        private void SkipBlock(NodeType keyword)
        {
            string name = Text(keyword);
            // IF_DATA is the only block whose tokens are kept; every other skipped block is just
            // consumed.
            bool ifData = name == "IF_DATA";
            // These flags are read by the lexer while it produces the following tokens, so they
            // must be set before the first yylex call below.
            SkipBlockMode = true;
            KeywordsOff = true;
            InsideIfData = ifData;
            // Only an A2ML block switches the lexer to A2ML identifiers.
            InASAP2Part = name != "A2ML";
            try
            {
                if (ifData)
                {
                    // A leftover list from an earlier block is dropped, and an opening /begin
                    // IF_DATA pair is added first, so the block's tag lands at index 2.
                    IfDataTokenList.Clear();
                    Lexer.AddToken(Tokens.T_BEGIN, null, Lexer.FileName);
                    Lexer.AddToken(Tokens.T_SYMBOL, new NodeTypeString(name), Lexer.FileName);
                }
                // The opening /begin was read by the parser already, so the count starts at 1;
                // each nested /begin adds one and each /end takes one away.
                int depth = 1;
                while (depth > 0)
                {
                    int token = Scanner.yylex();
                    // End of input inside a block ends the read with an error, as no /end can
                    // follow.
                    if (token == (int)Tokens.EOF)
                    {
                        ErrorMessage(ErrorCode.UnexpectedEOF, Resources.kStrUnexpectedEOF);
                        YYAbort();
                    }
                    if (token == (int)Tokens.T_BEGIN)
                    {
                        depth++;
                    }
                    else if (token == (int)Tokens.T_END && --depth == 0)
                    {
                        // After the matching /end the next token should be the block's name; at
                        // end of input there is none and CheckEnd sees null.
                        NodeType endNode = Scanner.yylex() == (int)Tokens.EOF ? null : Scanner.yylval;
                        CheckEnd(name, endNode);
                        if (ifData)
                        {
                            // The closing pair mirrors the opening one, so the stored list is a
                            // complete /begin IF_DATA … /end IF_DATA block.
                            Lexer.AddToken(Tokens.T_END, null, Lexer.FileName);
                            Lexer.AddToken(Tokens.T_SYMBOL, new NodeTypeString(name), Lexer.FileName);
                        }
                        break;
                    }
                    // Nested /begin and /end tokens and the names after them are stored too, so
                    // the list keeps the block's inner structure.
                    if (ifData)
                    {
                        Lexer.AddToken((Tokens)token, Scanner.yylval, Lexer.FileName);
                    }
                }
            }
            finally
            {
                // Runs even when reading stops, so the lexer never stays in skip mode or with
                // keywords off after this block.
                SkipBlockMode = false;
                KeywordsOff = false;
                InsideIfData = false;
                InASAP2Part = true;
            }
        }

        /// <summary>
        /// Reads an IF_DATA block and gives it to its owner: structured as the module's A2ML describes it, or as its text
        /// when the A2ML does not describe it and IgnoreUnknownIfData is not set. With IgnoreIfData it is skipped.
        /// </summary>
        private void ReadIfData(IIfDataObjects owner)
        {
            // The block is read even when IgnoreIfData is set, so the parser continues after its
            // /end.
            SkipBlock(new NodeTypeString("IF_DATA"));
            // Two tokens are the synthetic /begin and IF_DATA; fewer than three means the block
            // has no tag and nothing is created.
            if (!IgnoreIfData && IfDataTokenList.Count > 2)
            {
                IfDataToken tagToken = IfDataTokenList[2];
                // A tag that is not a symbol is stored as an empty tag.
                string tag = tagToken.TokenType == IfDataTokenType.TypeSymbol ? tagToken.TokenText : string.Empty;
                // The token-list parser is created on first use and kept, so the options it reads
                // at that point stay fixed for the rest of the run.
                if (mTokenListParser == null)
                {
                    mTokenListParser = new TokenListParser(mDatabase.PartialDatabases, mInformationCallback, IgnoreUnknownIfData, AllowDifferentBlockBrackets);
                }
                // Updated before each block so the token-list parser reports with the file being
                // read now.
                mTokenListParser.FileName = Lexer.FileName;
                // Module() may create the dummy module here when an IF_DATA comes before any
                // MODULE.
                IIfDataInstance instance = mTokenListParser.ParseTokenList(IfDataTokenList, Module());
                // With that option, a second block of this tag on the same owner is dropped with
                // an information message, even when it parsed.
                if (RemoveDuplicateIfDataCANapeExt && tag == "CANAPE_EXT" && owner.FindIfDataObject(tag) != null)
                {
                    InfoMessage(ErrorCode.RemovedDuplicateIfDataCanapeExt, Resources.kStrRemovedMultipleIfDataCanapeExt, mCurrentItem?.Name);
                }
                else if (instance != null)
                {
                    owner.CreateIfDataObject(instance, tag);
                }
                else if (!IgnoreUnknownIfData)
                {
                    // Unparsed blocks are kept as text unless IgnoreUnknownIfData is set, in which
                    // case they are dropped.
                    owner.CreateIfDataObject(IfDataText(), tag);
                }
            }
            // Cleared in every case so no tokens carry over to the next block.
            IfDataTokenList.Clear();
        }

        /// <summary>
        /// The text of the IF_DATA block read, from its tokens.
        /// </summary>
        private string IfDataText()
        {
            // Rebuilds the block as text with one blank between tokens, whatever spacing the input
            // had.
            var text = new System.Text.StringBuilder();
            foreach (IfDataToken token in IfDataTokenList)
            {
                if (text.Length > 0)
                {
                    text.Append(' ');
                }
                switch (token.TokenType)
                {
                    case IfDataTokenType.TypeBegin: text.Append("/begin"); break;
                    case IfDataTokenType.TypeEnd: text.Append("/end"); break;
                    // Strings are quoted again with inner quotes doubled: a"b becomes "a""b".
                    case IfDataTokenType.TypeString: text.Append('"').Append(token.TokenText.Replace("\"", "\"\"")).Append('"'); break;
                    // A char token holds its character code, which is written back as the
                    // character.
                    case IfDataTokenType.TypeChar: text.Append((char)token.IntValue.GetInt32()); break;
                    default: text.Append(token.TokenText); break;
                }
            }
            return text.ToString();
        }
        #endregion

        #region A2ML
        /// <summary>
        /// The node must hold an A2ML definition; any other node type makes the cast throw.
        /// </summary>
        private static IAmlDefinition Aml(NodeType node)
        {
            return ((NodeTypeAmlDefinition)node).AmlDefinition;
        }

        /// <summary>
        /// A struct, taggedstruct or taggedunion with its members; a named one can be referenced later.
        /// </summary>
        private NodeType AmlComposite(NodeType keyword, NodeType name, NodeType members)
        {
            // The keyword token chooses the kind through ToAmlNodeType; the result is cast to a
            // composition, so the keyword must be struct, taggedstruct or taggedunion.
            var composition = (IAmlComposition)DatabaseFactory.CreateAmlDefinition(ToAmlNodeType(keyword));
            // Members are added in the order they were read.
            foreach (IAmlDefinition member in ((NodeTypeAmlDefinitionList)members).AmlDefinitions)
            {
                composition.AddAmlDefinition(member);
            }
            return AmlNamed(composition, name);
        }

        /// <summary>
        /// A null name leaves the definition anonymous and out of mAmlTypes.
        /// </summary>
        private NodeType AmlNamed(IAmlDefinition definition, NodeType name)
        {
            if (name != null)
            {
                definition.Name = Text(name);
                // Assignment through the indexer lets a later definition of the same name replace
                // the earlier one without an error.
                mAmlTypes[definition.Name] = definition;
            }
            // The lexer records the line where this definition ends.
            Lexer.RememberLastAmlLineNumber(definition);
            return new NodeTypeAmlDefinition(definition);
        }

        /// <summary>
        /// A reference to a named type: a copy of its definition.
        /// </summary>
        private NodeType AmlReference(NodeType name)
        {
            // A name that has not been defined yet is an error, so a named type must come before
            // its first reference.
            if (!mAmlTypes.TryGetValue(Text(name), out IAmlDefinition definition))
            {
                ErrorMessage(ErrorCode.AmlElementNotFound, Resources.kStrAmlNameNotFound, Text(name));
                YYAbort();
            }
            // The reference gets its own copy, so setting its tag or flags in AmlTagged does not
            // change the stored named type or other references to it.
            return new NodeTypeAmlDefinition(definition.Clone());
        }

        /// <summary>
        /// A member with its tag; a tag without a member has the type Empty.
        /// </summary>
        private NodeType AmlTagged(NodeType tag, NodeType member, bool block, bool repeatable, bool repeatTag)
        {
            // A tag without a member becomes an Empty definition that carries only the tag and
            // flags.
            IAmlDefinition definition = member != null ? Aml(member) : DatabaseFactory.CreateAmlDefinition(AmlNodeType.Empty);
            definition.Tag = Text(tag);
            definition.Block = block;
            definition.Repeatable = repeatable;
            definition.RepeatTag = repeatTag;
            Lexer.RememberLastAmlLineNumber(definition);
            return new NodeTypeAmlDefinition(definition);
        }

        /// <summary>
        /// Creates the enumeration and keeps it in mCurrentAmlEnum for the actions that add its
        /// entries, with mEnumCounter starting at 0 for each enumeration.
        /// </summary>
        private void BeginAmlEnum(NodeType name)
        {
            mCurrentAmlEnum = (IAmlEnumeration)DatabaseFactory.CreateAmlDefinition(AmlNodeType.Enum);
            mEnumCounter = 0;
            AmlNamed(mCurrentAmlEnum, name);
        }

        /// <summary>
        /// Any keyword not listed maps to TaggedUnion, so this must only be called with A2ML type
        /// keywords.
        /// </summary>
        private static AmlNodeType ToAmlNodeType(NodeType node)
        {
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_CHAR: return AmlNodeType.Char;
                case Tokens.T_INT: return AmlNodeType.Int;
                case Tokens.T_LONG: return AmlNodeType.Long;
                case Tokens.T_UCHAR: return AmlNodeType.UChar;
                case Tokens.T_UINT: return AmlNodeType.UInt;
                case Tokens.T_ULONG: return AmlNodeType.ULong;
                case Tokens.T_AML_INT64: return AmlNodeType.Int64;
                case Tokens.T_AML_UINT64: return AmlNodeType.UInt64;
                case Tokens.T_FLOAT: return AmlNodeType.Float;
                case Tokens.T_DOUBLE: return AmlNodeType.Double;
                case Tokens.T_STRUCT: return AmlNodeType.Struct;
                case Tokens.T_TAGGED_STRUCT: return AmlNodeType.TaggedStruct;
                default: return AmlNodeType.TaggedUnion;
            }
        }
        #endregion

        #region Objects
        /// <summary>
        /// The module that objects go into: the current one, or for objects outside a MODULE (SupportPureObjectList)
        /// the default module or a new one.
        /// </summary>
        private IModule Module()
        {
            // The module is only chosen once: while mModule is set, later calls return it
            // unchanged.
            if (mModule == null)
            {
                // Without these options an object outside a MODULE is a syntax error, but a module
                // is still chosen so reading can go on.
                if (!SupportPureObjectList && !AcceptFragmentsOnly)
                {
                    ErrorMessage(ErrorCode.SyntaxError, Resources.kStrNoModuleDefined1);
                }
                mModule = DefaultModule;
                if (mModule == null && AcceptFragmentsOnly)
                {
                    ErrorMessage(ErrorCode.MissingDefaultModule, Resources.kStrMissingDefaultModule);
                }
                if (mModule == null)
                {
                    // The first dummy module is named "DEFAULT"; if mModule is null again later,
                    // the next one is "DEFAULT2", then "DEFAULT3", so names do not clash.
                    mDummyCounter++;
                    mModule = CreateModule(mDummyCounter == 1 ? "DEFAULT" : "DEFAULT" + mDummyCounter, string.Empty);
                    InfoMessage(ErrorCode.CreatingDummyModule, Resources.kStrNoModuleDefined, mModule.Name);
                }
            }
            return mModule;
        }

        /// <summary>
        /// A new module; with UseDefaultAlignment1 its alignments are 1 unless its MOD_COMMON gives them.
        /// </summary>
        private IModule CreateModule(string name, string comment)
        {
            // The module is created in the database first and only then given its alignments.
            IModule module = mDatabase.CreateModule(name, comment);
            if (UseDefaultAlignment1)
            {
                // All seven alignments are set to 1; SetAlignment later overwrites those that
                // MOD_COMMON gives.
                module.AlignmentByte = module.AlignmentWord = module.AlignmentLong = module.AlignmentInt64 = 1;
                module.AlignmentFloat16 = module.AlignmentFloat32 = module.AlignmentDouble = 1;
            }
            return module;
        }

        /// <summary>
        /// A PROJECT_NO that is not an identifier: taken as it is with AllowSpecialProjectNoSyntax, else reported.
        /// </summary>
        private void SetSpecialProjectNumber(NodeType projectNumber)
        {
            // The text is stored as the project number either way; the option only decides whether
            // an error is reported.
            if (!AllowSpecialProjectNoSyntax)
            {
                ErrorMessage(ErrorCode.InvalidValue, Resources.kStrInvalidProjectNo, Text(projectNumber));
            }
            mDatabase.ProjectNumber = Text(projectNumber);
        }

        /// <summary>
        /// The name of a new object of the module. When the module already holds an object of that kind and name, the
        /// later definition gets a unique name with AvoidDuplicateNames, else it is read but not added to the module:
        /// mObjectModule, the module to create it in, is then null. So is an object beyond the demo version's limit.
        /// </summary>
        private string ObjectName(NodeType name, ObjectType objectType, string objectTypeName)
        {
            // Name, kind and display name are kept for later messages, for example in
            // CheckAxisCount.
            mObjectName = Text(name);
            mObjectType = objectType;
            mObjectTypeName = objectTypeName;
            mObjectModule = Module();
            // The demo count is taken before the duplicate check, so duplicates count toward the
            // limit too.
            if (mIsDemoVersion && DemoLimitReached(objectType))
            {
                mObjectModule = null;
                return mObjectName;
            }
            // The check covers only objects of the same kind in the chosen module.
            if (mObjectModule.ObjectNameExists(mObjectName, objectType, null))
            {
                if (AvoidDuplicateNames)
                {
                    // The returned unique name is used for the new object, while mObjectName keeps
                    // the name read from the file.
                    return mObjectModule.GetUniqueObjectName(mObjectName, objectType);
                }
                WarningMessage(ErrorCode.DuplicateIdentifier, Resources.kStrDuplicateIdentifier, objectTypeName, mObjectName);
                // Without AvoidDuplicateNames the later definition is parsed but, with a null
                // module, not added; the first one stays.
                mObjectModule = null;
            }
            return mObjectName;
        }

        /// <summary>
        /// The demo version reads only the first fifty variables, typedefs, conversion methods, conversion tables and
        /// record layouts, as its writer writes only the first fifty variables and typedefs.
        /// </summary>
        private bool DemoLimitReached(ObjectType objectType)
        {
            // Each counter is raised before the comparison, so the first fifty calls return false
            // and the fifty-first returns true.
            const ushort limit = 50;
            switch (objectType)
            {
                case ObjectType.Variable: return ++mGlobalVariableCount > limit;
                case ObjectType.Typedef: return ++mGlobalTypedefCount > limit;
                case ObjectType.ConversionMethod: return ++mGlobalConversionCount > limit;
                case ObjectType.ConversionTable: return ++mGlobalTableCount > limit;
                case ObjectType.RecordLayout: return ++mGlobalLayoutCount > limit;
                // Objects of other kinds are never limited.
                default: return false;
            }
        }

        private void SetVersion(NodeType version, NodeType upgrade)
        {
            // Version and upgrade are combined as version × 100 + upgrade: 1 and 71 give 171, 1
            // and 60 give 160.
            ASAP2Version = (ushort)(UInt16(version) * 100 + UInt16(upgrade));
            // Values outside 100 to 171 only raise a warning; the version is kept, for example 200
            // for version 2 upgrade 0.
            if (ASAP2Version < 100 || ASAP2Version > 171)
            {
                WarningMessage(ErrorCode.UnknownASAP2Version, Resources.kStrUnknownASAP2Version, VersionText());
            }
            // Before SetLexer there is no lexer to inform.
            if (Scanner != null)
            {
                Lexer.ASAP2Version = ASAP2Version;
            }
        }

        private string VersionText()
        {
            // Splits the number back into two parts, the upgrade with two digits: 171 gives
            // "1.71", 106 gives "1.06".
            return string.Format("{0}.{1:D2}", ASAP2Version / 100, ASAP2Version % 100);
        }

        /// <summary>
        /// Reports a keyword that came with a newer ASAP2 version than the file's, unless AllowKeywordsOfNewerVersion is set.
        /// </summary>
        private void CheckVersion(NodeType keyword, ushort version)
        {
            // For example a keyword of version 170 in a file of version 160 is an error unless
            // AllowKeywordsOfNewerVersion is set.
            if (ASAP2Version < version && !AllowKeywordsOfNewerVersion)
            {
                ErrorMessage(ErrorCode.IllegalUseVersion, Resources.kStrIllegalUseVersion, Text(keyword), VersionText());
            }
        }

        /// <summary>
        /// Reports a keyword that the file's ASAP2 version deprecates, with the keyword to use instead if there is one.
        /// </summary>
        private void Deprecated(NodeType keyword, ushort version, string replacement)
        {
            // Files older than the deprecating version are silent; from that version on every use
            // raises a warning.
            if (ASAP2Version < version)
            {
                return;
            }
            if (replacement == null)
            {
                WarningMessage(ErrorCode.DeprecatedKeyword, Resources.kStrDeprecatedKeyword1, Text(keyword));
            }
            else
            {
                WarningMessage(ErrorCode.DeprecatedKeyword, Resources.kStrDeprecatedKeyword2, Text(keyword), replacement);
            }
        }

        /// <summary>
        /// Null while the current item is not a variable, for example inside a conversion method.
        /// </summary>
        private IVariable Variable()
        {
            return mCurrentItem as IVariable;
        }

        /// <summary>
        /// The type that the optional parameters describe: the axis description inside AXIS_DESCR, else the object's.
        /// </summary>
        private IDataValueTypedef Typedef()
        {
            // The axis description wins while one is open, so limits and other optional keywords
            // inside AXIS_DESCR apply to the axis.
            return (IDataValueTypedef)mAxisDescription ?? mTypedefTarget;
        }

        /// <summary>
        /// Each new object starts with no open axis and an empty set of seen keywords, so Once and
        /// CheckDimensions judge it alone.
        /// </summary>
        private void BeginVariable(IVariable variable)
        {
            mCurrentItem = variable;
            // Null when the variable's type is not a data-value type, which leaves Typedef() to
            // the axis description or nothing.
            mTypedefTarget = variable.Typedef as IDataValueTypedef;
            mAxisDescription = null;
            mOptionalKeywords.Clear();
        }

        /// <summary>
        /// Begins a TYPEDEF_*: its optional parameters describe the type itself.
        /// </summary>
        private void BeginTypedef(ITypedef typedef)
        {
            mCurrentItem = typedef;
            mTypedefTarget = typedef as IDataValueTypedef;
            mAxisDescription = null;
            mOptionalKeywords.Clear();
        }

        /// <summary>
        /// Reports an optional keyword that an object, or its AXIS_DESCR, holds more than once.
        /// </summary>
        private void Once(NodeType keyword)
        {
            // The set depends on whether an axis description is open, so the same keyword may
            // appear once in the object and once in each AXIS_DESCR; HashSet.Add returning false
            // marks a repeat.
            if (!(mAxisDescription != null ? mOptionalSubKeywords : mOptionalKeywords).Add(Text(keyword)))
            {
                WarningMessage(ErrorCode.MultipleUseOfKeyword, Resources.kStrMultipleUse, Text(keyword), mCurrentItem.Name);
            }
        }

        /// <summary>
        /// Reports a MEASUREMENT with ARRAY_SIZE and MATRIX_DIM, or a CHARACTERISTIC with NUMBER and MATRIX_DIM.
        /// </summary>
        private void CheckDimensions()
        {
            // Both checks read the keywords that Once has recorded for the current object.
            if (mOptionalKeywords.Contains("MATRIX_DIM") && mOptionalKeywords.Contains("ARRAY_SIZE"))
            {
                WarningMessage(ErrorCode.AmbiguousInformation, Resources.kStrAmbiguousDimensionAtMeas, mCurrentItem.Name);
            }
            else if (mOptionalKeywords.Contains("MATRIX_DIM") && mOptionalKeywords.Contains("NUMBER") && !(mTypedefTarget is IAsciiTypedef))
            {
                WarningMessage(ErrorCode.AmbiguousInformation, Resources.kStrAmbiguousDimensionInfo, Resources.kStrObjectTypeCharacteristic, mCurrentItem.Name);
            }
        }

        /// <summary>
        /// The selector of a VAR_CRITERION, of which it holds only one.
        /// </summary>
        private void SetSelector(NodeType name, ReferenceType type)
        {
            // A second selector replaces the first after the warning, so the last one read is
            // kept.
            if (!string.IsNullOrEmpty(mVariantCriterion.SelectorName))
            {
                WarningMessage(ErrorCode.AmbiguousInformation, Resources.kStrAmbiguousSelector, mVariantCriterion.Name);
            }
            mVariantCriterion.SelectorName = Text(name);
            mVariantCriterion.SelectorType = type;
        }

        private void SetMeasurementType(IMeasurementTypedef typedef, NodeType dataType, NodeType conversion, NodeType resolution, NodeType accuracy, NodeType lowerLimit, NodeType upperLimit)
        {
            // The typedef is kept for the actions of the MEASUREMENT's optional keywords.
            mMeasurementTypedef = typedef;
            typedef.DataType = ToDataType(dataType);
            typedef.Resolution = UInt16(resolution);
            typedef.Accuracy = Double(accuracy);
            SetLimits(typedef, conversion, lowerLimit, upperLimit);
        }

        private void SetAxisPtsType(IAxisPtsTypedef typedef, NodeType inputQuantity, NodeType layout, NodeType maxDiff, NodeType conversion, NodeType maxAxisPoints, NodeType lowerLimit, NodeType upperLimit)
        {
            mAxisPtsTypedef = typedef;
            // NO_INPUT_QUANTITY becomes a null name through Reference.
            typedef.InputQuantityName = Reference(inputQuantity, "NO_INPUT_QUANTITY");
            typedef.MaxDimension = UInt16(maxAxisPoints);
            // A maximum of zero axis points is reported, but the value is kept.
            InvalidParameterValue(typedef.MaxDimension == 0, Resources.kStrInvalidMaxDimensionAtChar, mCurrentItem.Name);
            SetCalibrationType(typedef, layout, maxDiff, conversion, lowerLimit, upperLimit);
        }

        private void SetCalibrationType(ICalibrationTypedef typedef, NodeType layout, NodeType maxDiff, NodeType conversion, NodeType lowerLimit, NodeType upperLimit)
        {
            // The record layout is stored by name only; nothing here checks that it exists.
            typedef.RecordLayoutName = Text(layout);
            typedef.MaxDiff = Double(maxDiff);
            SetLimits(typedef, conversion, lowerLimit, upperLimit);
        }

        private void SetLimits(IDataValueTypedef typedef, NodeType conversion, NodeType lowerLimit, NodeType upperLimit)
        {
            // NO_COMPU_METHOD becomes a null conversion name; the limits are stored as read, with
            // no check of their order.
            typedef.ConversionName = Reference(conversion, "NO_COMPU_METHOD");
            typedef.LowerLimit = Double(lowerLimit);
            typedef.UpperLimit = Double(upperLimit);
        }

        private void BeginCharacteristic(NodeType name, NodeType comment, NodeType type, NodeType address, NodeType layout, NodeType maxDiff, NodeType conversion, NodeType lowerLimit, NodeType upperLimit)
        {
            // ObjectName runs first because it sets mObjectModule, which may be null, and the
            // creation below uses that module.
            string characteristicName = ObjectName(name, ObjectType.Variable, Resources.kStrObjectTypeCharacteristic);
            IModule module = mObjectModule;
            ushort index = Lexer.PartialDatabaseIndex;
            // The characteristic type keyword picks the factory; any type not listed here creates
            // a plain parameter.
            switch (((NodeTypeKeyword)type).Token)
            {
                case Tokens.T_CURVE: mCharacteristic = DatabaseFactory.CreateCurve(characteristicName, Text(comment), index, module); break;
                case Tokens.T_MAP: mCharacteristic = DatabaseFactory.CreateMap(characteristicName, Text(comment), index, module); break;
                case Tokens.T_CUBOID: mCharacteristic = DatabaseFactory.CreateCuboid(characteristicName, Text(comment), index, module); break;
                case Tokens.T_CUBE_4: mCharacteristic = DatabaseFactory.CreateCube4(characteristicName, Text(comment), index, module); break;
                case Tokens.T_CUBE_5: mCharacteristic = DatabaseFactory.CreateCube5(characteristicName, Text(comment), index, module); break;
                case Tokens.T_VAL_BLK: mCharacteristic = DatabaseFactory.CreateValueBlock(characteristicName, Text(comment), index, module); break;
                case Tokens.T_ASCII: mCharacteristic = DatabaseFactory.CreateAscii(characteristicName, Text(comment), index, module); break;
                default: mCharacteristic = DatabaseFactory.CreateParameter(characteristicName, Text(comment), index, module); break;
            }
            // BeginVariable must follow the creation, as it takes the new object's typedef; the
            // axis count comes from the same type keyword.
            BeginVariable(mCharacteristic);
            mAxisCount = AxisCount(type);
            mCharacteristic.Address = UInt32(address);
            // The typedef is cast to a calibration type, which every kind created above must
            // provide.
            SetCalibrationType((ICalibrationTypedef)mCharacteristic.Typedef, layout, maxDiff, conversion, lowerLimit, upperLimit);
        }

        private void BeginCharacteristicTypedef(NodeType name, NodeType comment, NodeType type, NodeType layout, NodeType maxDiff, NodeType conversion, NodeType lowerLimit, NodeType upperLimit)
        {
            // Same flow as BeginCharacteristic, but for a TYPEDEF_CHARACTERISTIC: it counts as a
            // typedef for names and the demo limit, and has no address.
            string typedefName = ObjectName(name, ObjectType.Typedef, Resources.kStrObjectTypeTypedef);
            IModule module = mObjectModule;
            ushort index = Lexer.PartialDatabaseIndex;
            switch (((NodeTypeKeyword)type).Token)
            {
                case Tokens.T_CURVE: mCharacteristicTypedef = DatabaseFactory.CreateCurveTypedef(typedefName, Text(comment), index, module); break;
                case Tokens.T_MAP: mCharacteristicTypedef = DatabaseFactory.CreateMapTypedef(typedefName, Text(comment), index, module); break;
                case Tokens.T_CUBOID: mCharacteristicTypedef = DatabaseFactory.CreateCuboidTypedef(typedefName, Text(comment), index, module); break;
                case Tokens.T_CUBE_4: mCharacteristicTypedef = DatabaseFactory.CreateCube4Typedef(typedefName, Text(comment), index, module); break;
                case Tokens.T_CUBE_5: mCharacteristicTypedef = DatabaseFactory.CreateCube5Typedef(typedefName, Text(comment), index, module); break;
                case Tokens.T_VAL_BLK: mCharacteristicTypedef = DatabaseFactory.CreateValueBlockTypedef(typedefName, Text(comment), index, module); break;
                case Tokens.T_ASCII: mCharacteristicTypedef = DatabaseFactory.CreateAsciiTypedef(typedefName, Text(comment), index, module); break;
                default: mCharacteristicTypedef = DatabaseFactory.CreateParameterTypedef(typedefName, Text(comment), index, module); break;
            }
            BeginTypedef(mCharacteristicTypedef);
            mAxisCount = AxisCount(type);
            SetCalibrationType(mCharacteristicTypedef, layout, maxDiff, conversion, lowerLimit, upperLimit);
        }

        /// <summary>
        /// The number of axis descriptions that a CURVE, MAP, CUBOID, CUBE_4 or CUBE_5 needs.
        /// </summary>
        private static int AxisCount(NodeType type)
        {
            // A value block, ASCII string or parameter needs no axes, as do any other types.
            switch (((NodeTypeKeyword)type).Token)
            {
                case Tokens.T_CURVE: return 1;
                case Tokens.T_MAP: return 2;
                case Tokens.T_CUBOID: return 3;
                case Tokens.T_CUBE_4: return 4;
                case Tokens.T_CUBE_5: return 5;
                default: return 0;
            }
        }

        private void CheckAxisCount()
        {
            // Only lookup tables are checked; for other types the count is not compared.
            if (mTypedefTarget is ILookupTableTypedef table)
            {
                // For example a MAP with a single AXIS_DESCR gives 1 against the 2 it needs, which
                // is reported as an error.
                int count = System.Linq.Enumerable.Count(table.Axes);
                if (count != mAxisCount)
                {
                    ErrorMessage(ErrorCode.WrongAxisCount, Resources.kStrInvalidAxisCount, mObjectTypeName, mObjectName, count, mAxisCount);
                }
            }
        }

        private void BeginAxisDescription(NodeType axisType, NodeType inputQuantity, NodeType conversion, NodeType maxAxisPoints, NodeType lowerLimit, NodeType upperLimit)
        {
            // An AXIS_DESCR is only allowed in an object whose type is a lookup table; elsewhere
            // reading stops with an error.
            var table = mTypedefTarget as ILookupTableTypedef;
            if (table == null)
            {
                ErrorMessage(ErrorCode.AttributeNotAllowed, Resources.kStrUsageOfKeywordNotAllowed, "AXIS_DESCR");
                YYAbort();
            }
            // Axes are named by order of appearance: the first is X, the second Y, the third Z;
            // Math.Min makes a sixth or later axis take the name "5" as well.
            string[] axisNames = { "X", "Y", "Z", "4", "5" };
            int count = System.Linq.Enumerable.Count(table.Axes);
            // The sub-keyword set is cleared for each new axis, so Once and CheckAxisKeywords see
            // only this axis's keywords.
            mOptionalSubKeywords.Clear();
            mAxisDescription = table.CreateAxisDescription(ToAxisType(axisType), axisNames[System.Math.Min(count, axisNames.Length - 1)]);
            mAxisDescription.InputQuantityName = Reference(inputQuantity, "NO_INPUT_QUANTITY");
            mAxisDescription.MaxDimension = UInt16(maxAxisPoints);
            // A maximum of zero axis points is reported, but the axis keeps it.
            InvalidParameterValue(mAxisDescription.MaxDimension == 0, Resources.kStrInvalidMaxDimensionAtAxis, mCurrentItem.Name);
            SetLimits(mAxisDescription, conversion, lowerLimit, upperLimit);
        }

        /// <summary>
        /// Reports an AXIS_DESCR without the keyword that its axis type needs: AXIS_PTS_REF, CURVE_AXIS_REF or a FIX_AXIS_PAR.
        /// </summary>
        private void CheckAxisKeywords()
        {
            string keyword = null;
            // A standard axis needs no extra keyword, so it falls through with keyword still null.
            switch (mAxisDescription.AxisType)
            {
                case AxisType.CommonAxis:
                case AxisType.RescaleAxis:
                    keyword = mOptionalSubKeywords.Contains("AXIS_PTS_REF") ? null : "AXIS_PTS_REF";
                    break;
                case AxisType.CurveAxis:
                    keyword = mOptionalSubKeywords.Contains("CURVE_AXIS_REF") ? null : "CURVE_AXIS_REF";
                    break;
                case AxisType.FixAxis:
                    // Any one of the three FIX_AXIS_PAR forms satisfies a fixed axis; the message
                    // names FIX_AXIS_PAR for all of them.
                    keyword = mOptionalSubKeywords.Overlaps(new[] { "FIX_AXIS_PAR", "FIX_AXIS_PAR_DIST", "FIX_AXIS_PAR_LIST" }) ? null : "FIX_AXIS_PAR";
                    break;
            }
            if (keyword != null)
            {
                WarningMessage(ErrorCode.MissingSpecificAttribute, Resources.kStrMissingOptionalKeyword, keyword);
            }
        }

        private void SetAxisReference(NodeType name)
        {
            // Only reference axes take the name; on other axis types the reference is read and
            // dropped.
            if (mAxisDescription is IRefAxis axis)
            {
                axis.RefAxisName = Text(name);
            }
        }

        private void SetFixAxis(bool equidistant, double offset, double distance, int number)
        {
            // Distance zero and a count of zero or less are reported before the axis type is
            // checked, so they are reported even on an axis that is not fixed.
            InvalidParameterValue(distance == 0, Resources.kStrInvalidDistanceValue, mCurrentItem.Name);
            InvalidParameterValue(number <= 0, Resources.kStrInvalidFixNumberAxisPoints1, mCurrentItem.Name);
            // The values are stored only when the open axis is a fixed axis.
            if (mAxisDescription is IFixAxis axis)
            {
                axis.Equidistant = equidistant;
                axis.Offset = offset;
                axis.Distance = distance;
                axis.Number = number;
            }
        }

        private void SetAccess(CalibrationAccess access)
        {
            // Inside an AXIS_DESCR the access only sets the axis read-only flag, and only
            // READ_ONLY turns it on.
            if (mAxisDescription != null)
            {
                mAxisDescription.ReadOnly = access == CalibrationAccess.ReadOnly;
            }
            else if (mCurrentItem is ICharacteristic characteristic)
            {
                characteristic.Access = access;
            }
            else if (mCurrentItem is IAxisPts axisPts)
            {
                axisPts.Access = access;
            }
            else if (mCurrentItem is IInstance instance)
            {
                instance.AccessType = access;
            }
            else if (mCurrentItem is IBlob blob)
            {
                blob.AccessType = access;
            }
        }

        private void SetGuardRails()
        {
            // Only curves, maps and axis points take the flag; for other items it is dropped.
            switch (mCurrentItem)
            {
                case ICurve curve: curve.GuardRails = true; break;
                case IMap map: map.GuardRails = true; break;
                case IAxisPts axisPts: axisPts.GuardRails = true; break;
            }
        }

        /// <summary>
        /// The array that MATRIX_DIM, LAYOUT and ADDRESS_TYPE describe: the structure component being read,
        /// the type of a MEASUREMENT or VAL_BLK, or an INSTANCE; null for the others.
        /// </summary>
        private IMultiDimensionalArray MultiDimensionalArray()
        {
            // The structure component comes first, then the object's type, then the item itself;
            // the as casts bind before ??, so each is tried in turn.
            return mStructureComponent ?? mTypedefTarget as IMultiDimensionalArray ?? mCurrentItem as IMultiDimensionalArray;
        }

        private void AddDimension(NodeType dimension)
        {
            // A zero dimension is reported but still added; it is named after the structure
            // component while one is open.
            InvalidParameterValue(UInt16(dimension) == 0, Resources.kStrInvalidDimensionValue, mStructureComponent?.Name ?? mCurrentItem.Name);
            // Without a target array the dimension is read and dropped.
            MultiDimensionalArray()?.AddDimension(UInt16(dimension));
        }

        private void SetIndexMode(IndexMode indexMode)
        {
            // With no target array the index mode is dropped.
            IMultiDimensionalArray array = MultiDimensionalArray();
            if (array != null)
            {
                array.IndexMode = indexMode;
            }
        }

        private void SetAddressType(AddressType addressType)
        {
            IMultiDimensionalArray array = MultiDimensionalArray();
            // An array target comes first, then a structure typedef.
            if (array != null)
            {
                array.AddressType = addressType;
            }
            else if (mCurrentItem is IStructureTypedef structure)
            {
                structure.AddressType = addressType;
            }
            else
            {
                ((IBlobTypedef)((mCurrentItem as IBlob)?.Typedef ?? mCurrentItem)).AddressType = addressType;
            }
        }

        /// <summary>
        /// The open axis description wins, then a folder's annotations, then a variable's; for
        /// other items the result is null.
        /// </summary>
        private IAnnotations Annotations()
        {
            return mAxisDescription != null ? mAxisDescription.Annotations : (mCurrentItem as IFolder)?.Annotations ?? Variable()?.Annotations;
        }

        /// <summary>
        /// Adds the names of a REF_CHARACTERISTIC, REF_MEASUREMENT, DEF_CHARACTERISTIC, IN_/OUT_/LOC_MEASUREMENT or FRAME_MEASUREMENT
        /// list to the folder being read as its variables, those of a SUB_GROUP, SUB_FUNCTION or FUNCTION_LIST as its sub folders.
        /// </summary>
        private void AddFolderReferences(NodeType keyword, NodeTypeIdentList names)
        {
            // The current item must be a folder here; the keyword decides for each name whether it
            // becomes a variable reference or a sub folder.
            var folder = (IFolder)mCurrentItem;
            foreach (string name in names.Identifiers)
            {
                switch (((NodeTypeKeyword)keyword).Token)
                {
                    case Tokens.T_REF_CHARACTERISTIC: folder.AddVariable(name, ReferenceType.RefCharacteristic); break;
                    case Tokens.T_DEF_CHARACTERISTIC: folder.AddVariable(name, ReferenceType.DefCharacteristic); break;
                    case Tokens.T_IN_MEASUREMENT: folder.AddVariable(name, ReferenceType.InMeasurement); break;
                    case Tokens.T_OUT_MEASUREMENT: folder.AddVariable(name, ReferenceType.OutMeasurement); break;
                    case Tokens.T_LOC_MEASUREMENT: folder.AddVariable(name, ReferenceType.LocMeasurement); break;
                    case Tokens.T_SUB_GROUP: folder.AddSubFolder(name, ReferenceType.SubGroup); break;
                    // FUNCTION_LIST and SUB_FUNCTION both create sub-function references.
                    case Tokens.T_SUB_FUNCTION: case Tokens.T_FUNCTION_LIST: folder.AddSubFolder(name, ReferenceType.SubFunction); break;
                    // Any other list keyword, such as REF_MEASUREMENT or FRAME_MEASUREMENT, adds
                    // measurement references.
                    default: folder.AddVariable(name, ReferenceType.RefMeasurement); break;
                }
            }
        }

        private void BeginConversion(NodeType name, NodeType comment, NodeType type, NodeType format, NodeType unit)
        {
            // ObjectName sets mObjectModule, which is null when the method is not to be added.
            string conversionName = ObjectName(name, ObjectType.ConversionMethod, Resources.kStrObjectTypeConversion);
            IModule module = mObjectModule;
            ushort index = Lexer.PartialDatabaseIndex;
            switch (((NodeTypeKeyword)type).Token)
            {
                case Tokens.T_IDENTICAL: mConversionMethod = DatabaseFactory.CreateIdentityConversion(conversionName, Text(comment), index, module); break;
                case Tokens.T_LINEAR: mConversionMethod = DatabaseFactory.CreateLinearConversion(conversionName, Text(comment), index, module); break;
                case Tokens.T_RAT_FUNC: mConversionMethod = DatabaseFactory.CreateRationalConversion(conversionName, Text(comment), index, module); break;
                case Tokens.T_FORM: mConversionMethod = DatabaseFactory.CreateFormulaConversion(conversionName, Text(comment), index, module); break;
                case Tokens.T_TAB_VERB: mConversionMethod = DatabaseFactory.CreateVTabConversion(conversionName, Text(comment), index, module); break;
                // The remaining table keywords create a table conversion; only TAB_INTP switches
                // interpolation on.
                default:
                    ITableConversion table = DatabaseFactory.CreateTableConversion(conversionName, Text(comment), index, module);
                    table.Interpolation = ((NodeTypeKeyword)type).Token == Tokens.T_TAB_INTP;
                    mConversionMethod = table;
                    break;
            }
            // The conversion becomes the current item before the format is checked, so a format
            // error is attached to it.
            mCurrentItem = mConversionMethod;
            mConversionMethod.Format = Format(format);
            mConversionMethod.Unit = Text(unit);
        }

        private void SetTableReference(NodeType name)
        {
            // Only table and verbal-table conversions take a table name; others read and drop it.
            if (mConversionMethod is ITableConversion table)
            {
                table.TableName = Text(name);
            }
            else if (mConversionMethod is IVtabConversion verbalTable)
            {
                verbalTable.TableName = Text(name);
            }
        }

        private void CheckCount(IConversionTable table, NodeType announced, int count, string format)
        {
            // For example a table that announces 5 entries but lists 4 raises a warning with both
            // numbers; the entries read are kept.
            if (UInt32(announced) != count)
            {
                WarningMessage(ErrorCode.InconsistentTable, format, table.Name, UInt32(announced), count);
            }
        }

        private void AddComponent(NodeType keyword, NodeType position, NodeType dataType, NodeType maxNumber, IndexMode indexMode, AddressType addressType)
        {
            // The component is created in the record layout being read, at the position the file
            // gives.
            IRecordLayoutComponent component = mRecordLayout.CreateComponent(ToComponentType(keyword), UInt16(position), ToDataType(dataType));
            component.IndexMode = indexMode;
            component.AddressType = addressType;
            // Components without a maximum count keep the default from CreateComponent.
            if (maxNumber != null)
            {
                component.MaxNumber = UInt16(maxNumber);
            }
        }

        private void SetFixNumberOfAxisPoints(NodeType keyword, NodeType number)
        {
            // A count of zero is reported but still stored.
            ushort count = UInt16(number);
            InvalidParameterValue(count == 0, Resources.kStrInvalidFixNumberAxisPoints2, mRecordLayout.Name, Text(keyword));
            switch (((NodeTypeKeyword)keyword).Token)
            {
                case Tokens.T_FIX_NO_AXIS_PTS_X: mRecordLayout.HasFixNumberOfXAxisPoints = true; mRecordLayout.FixNumberOfXAxisPoints = count; break;
                case Tokens.T_FIX_NO_AXIS_PTS_Y: mRecordLayout.HasFixNumberOfYAxisPoints = true; mRecordLayout.FixNumberOfYAxisPoints = count; break;
                case Tokens.T_FIX_NO_AXIS_PTS_Z: mRecordLayout.HasFixNumberOfZAxisPoints = true; mRecordLayout.FixNumberOfZAxisPoints = count; break;
                case Tokens.T_FIX_NO_AXIS_PTS_4: mRecordLayout.HasFixNumberOf4AxisPoints = true; mRecordLayout.FixNumberOf4AxisPoints = count; break;
                // Any keyword not listed is taken as the fifth axis.
                default: mRecordLayout.HasFixNumberOf5AxisPoints = true; mRecordLayout.FixNumberOf5AxisPoints = count; break;
            }
        }

        /// <summary>
        /// Sets an ALIGNMENT_xxx of the record layout being read, or else of the module's MOD_COMMON.
        /// </summary>
        private void SetAlignment(NodeType keyword, NodeType value)
        {
            ushort alignment = UInt16(value);
            // Inside a RECORD_LAYOUT the alignment is stored locally with its Has flag set;
            // elsewhere it goes to the current module, as in MOD_COMMON.
            IRecordLayout layout = mCurrentItem as IRecordLayout;
            switch (((NodeTypeKeyword)keyword).Token)
            {
                case Tokens.T_ALIGNMENT_BYTE: if (layout != null) { layout.HasLocalAlignmentByte = true; layout.AlignmentByte = alignment; } else { mModule.AlignmentByte = alignment; } break;
                case Tokens.T_ALIGNMENT_WORD: if (layout != null) { layout.HasLocalAlignmentWord = true; layout.AlignmentWord = alignment; } else { mModule.AlignmentWord = alignment; } break;
                case Tokens.T_ALIGNMENT_LONG: if (layout != null) { layout.HasLocalAlignmentLong = true; layout.AlignmentLong = alignment; } else { mModule.AlignmentLong = alignment; } break;
                case Tokens.T_ALIGNMENT_INT64: if (layout != null) { layout.HasLocalAlignmentInt64 = true; layout.AlignmentInt64 = alignment; } else { mModule.AlignmentInt64 = alignment; } break;
                case Tokens.T_ALIGNMENT_FLOAT16_IEEE: if (layout != null) { layout.HasLocalAlignmentFloat16 = true; layout.AlignmentFloat16 = alignment; } else { mModule.AlignmentFloat16 = alignment; } break;
                case Tokens.T_ALIGNMENT_FLOAT32_IEEE: if (layout != null) { layout.HasLocalAlignmentFloat32 = true; layout.AlignmentFloat32 = alignment; } else { mModule.AlignmentFloat32 = alignment; } break;
                // Every keyword not listed above sets the double alignment.
                default: if (layout != null) { layout.HasLocalAlignmentDouble = true; layout.AlignmentDouble = alignment; } else { mModule.AlignmentDouble = alignment; } break;
            }
        }
        #endregion

        #region Keywords to values
        private static DataType ToDataType(NodeType node)
        {
            // BYTE, WORD and LONG read as their unsigned forms; any keyword not listed gives
            // Unknown.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_UBYTE: case Tokens.T_BYTE: return DataType.UByte;
                case Tokens.T_SBYTE: return DataType.SByte;
                case Tokens.T_UWORD: case Tokens.T_WORD: return DataType.UWord;
                case Tokens.T_SWORD: return DataType.SWord;
                case Tokens.T_ULONG: case Tokens.T_LONG: return DataType.ULong;
                case Tokens.T_SLONG: return DataType.SLong;
                case Tokens.T_UINT64: return DataType.UInt64;
                case Tokens.T_SINT64: return DataType.SInt64;
                case Tokens.T_FLOAT16_IEEE: return DataType.Float16;
                case Tokens.T_FLOAT32_IEEE: return DataType.Float32;
                case Tokens.T_FLOAT64_IEEE: return DataType.Double;
                default: return DataType.Unknown;
            }
        }

        private static ByteOrder ToByteOrder(NodeType node)
        {
            switch (((NodeTypeKeyword)node).Token)
            {
                // MSB_LAST and LITTLE_ENDIAN both give Intel order, MSB_FIRST and BIG_ENDIAN
                // Motorola order; the default covers the remaining mixed order.
                case Tokens.T_MSB_LAST: case Tokens.T_LITTLE_ENDIAN: return ByteOrder.Intel;
                case Tokens.T_MSB_FIRST: case Tokens.T_BIG_ENDIAN: return ByteOrder.Motorola;
                case Tokens.T_MSB_FIRST_MSW_LAST: return ByteOrder.MsbFirstMswLast;
                default: return ByteOrder.MsbLastMswFirst;
            }
        }

        private static IndexMode ToIndexMode(NodeType node)
        {
            // Any keyword not listed gives Decreasing.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_ROW_DIR: return IndexMode.RowDir;
                case Tokens.T_COLUMN_DIR: return IndexMode.ColumnDir;
                case Tokens.T_ALTERNATE_CURVES: return IndexMode.AlternateCurves;
                case Tokens.T_ALTERNATE_WITH_X: return IndexMode.AlternateX;
                case Tokens.T_ALTERNATE_WITH_Y: return IndexMode.AlternateY;
                case Tokens.T_INDEX_INCR: return IndexMode.Increasing;
                default: return IndexMode.Decreasing;
            }
        }

        private static AddressType ToAddressType(NodeType node)
        {
            // Any keyword not listed gives a direct address.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_PBYTE: return AddressType.BytePointer;
                case Tokens.T_PWORD: return AddressType.WordPointer;
                case Tokens.T_PLONG: return AddressType.LongPointer;
                case Tokens.T_PLONGLONG: return AddressType.Int64Pointer;
                default: return AddressType.Direct;
            }
        }

        private static Deposit ToDeposit(NodeType node)
        {
            // Only DIFFERENCE gives difference deposit; every other keyword gives absolute.
            return ((NodeTypeKeyword)node).Token == Tokens.T_DIFFERENCE ? Deposit.Difference : Deposit.Absolute;
        }

        private static Monotony ToMonotony(NodeType node)
        {
            // Any keyword not listed gives NotMon.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_MON_INCREASE: return Monotony.Increasing;
                case Tokens.T_MON_DECREASE: return Monotony.Decreasing;
                case Tokens.T_STRICT_INCREASE: return Monotony.StrictIncreasing;
                case Tokens.T_STRICT_DECREASE: return Monotony.StrictDecreasing;
                case Tokens.T_MONOTONOUS: return Monotony.Monotonous;
                case Tokens.T_STRICT_MON: return Monotony.StrictMon;
                default: return Monotony.NotMon;
            }
        }

        private static CalibrationAccess ToCalibrationAccess(NodeType node)
        {
            // Any keyword not listed gives Offline.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_CALIBRATION: return CalibrationAccess.Full;
                case Tokens.T_NO_CALIBRATION: return CalibrationAccess.None;
                case Tokens.T_NOT_IN_MCD_SYSTEM: return CalibrationAccess.NotInMcd;
                default: return CalibrationAccess.Offline;
            }
        }

        private static AxisType ToAxisType(NodeType node)
        {
            // Any keyword not listed gives a curve axis.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_STD_AXIS: return AxisType.StandardAxis;
                case Tokens.T_FIX_AXIS: return AxisType.FixAxis;
                case Tokens.T_COM_AXIS: return AxisType.CommonAxis;
                case Tokens.T_RES_AXIS: return AxisType.RescaleAxis;
                default: return AxisType.CurveAxis;
            }
        }

        private static Vector.MCD.ASAP2.DataModel.Interface.Encoding ToEncoding(NodeType node)
        {
            // Any keyword not listed gives Utf32.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_UTF8: return Vector.MCD.ASAP2.DataModel.Interface.Encoding.Utf8;
                case Tokens.T_UTF16: return Vector.MCD.ASAP2.DataModel.Interface.Encoding.Utf16;
                default: return Vector.MCD.ASAP2.DataModel.Interface.Encoding.Utf32;
            }
        }

        private static ProgramType ToProgramType(NodeType node)
        {
            // Both spellings of code and of data give the same type; any keyword not listed gives
            // Reserved.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_CALIBRATION_VARIABLES: return ProgramType.CalibrationVariables;
                case Tokens.T_CODE: case Tokens.T_PRG_CODE: return ProgramType.Code;
                case Tokens.T_DATA: case Tokens.T_PRG_DATA: return ProgramType.Data;
                case Tokens.T_EXCLUDE_FROM_FLASH: return ProgramType.ExcludeFromFlash;
                case Tokens.T_OFFLINE_DATA: return ProgramType.OfflineData;
                case Tokens.T_SERAM: return ProgramType.Seram;
                case Tokens.T_VARIABLES: return ProgramType.Variables;
                default: return ProgramType.Reserved;
            }
        }

        private static MemoryType ToMemoryType(NodeType node)
        {
            // Any keyword not listed gives NotInEcu.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_EEPROM: return MemoryType.EEprom;
                case Tokens.T_EPROM: return MemoryType.Eprom;
                case Tokens.T_FLASH: return MemoryType.Flash;
                case Tokens.T_RAM: return MemoryType.Ram;
                case Tokens.T_ROM: return MemoryType.Rom;
                case Tokens.T_REGISTER: return MemoryType.Register;
                default: return MemoryType.NotInEcu;
            }
        }

        private static RecordLayoutComponentType ToComponentType(NodeType node)
        {
            // Each record layout keyword maps to one component type; only the X axis has rescale
            // types, and any keyword not listed gives Reserved.
            switch (((NodeTypeKeyword)node).Token)
            {
                case Tokens.T_FNC_VALUES: return RecordLayoutComponentType.FncValues;
                case Tokens.T_IDENTIFICATION: return RecordLayoutComponentType.Identification;
                case Tokens.T_AXIS_PTS_X: return RecordLayoutComponentType.AxisPointsX;
                case Tokens.T_AXIS_PTS_Y: return RecordLayoutComponentType.AxisPointsY;
                case Tokens.T_AXIS_PTS_Z: return RecordLayoutComponentType.AxisPointsZ;
                case Tokens.T_AXIS_PTS_4: return RecordLayoutComponentType.AxisPoints4;
                case Tokens.T_AXIS_PTS_5: return RecordLayoutComponentType.AxisPoints5;
                case Tokens.T_NO_AXIS_PTS_X: return RecordLayoutComponentType.NoAxisPointsX;
                case Tokens.T_NO_AXIS_PTS_Y: return RecordLayoutComponentType.NoAxisPointsY;
                case Tokens.T_NO_AXIS_PTS_Z: return RecordLayoutComponentType.NoAxisPointsZ;
                case Tokens.T_NO_AXIS_PTS_4: return RecordLayoutComponentType.NoAxisPoints4;
                case Tokens.T_NO_AXIS_PTS_5: return RecordLayoutComponentType.NoAxisPoints5;
                case Tokens.T_SRC_ADDR_X: return RecordLayoutComponentType.SourceAddrX;
                case Tokens.T_SRC_ADDR_Y: return RecordLayoutComponentType.SourceAddrY;
                case Tokens.T_SRC_ADDR_Z: return RecordLayoutComponentType.SourceAddrZ;
                case Tokens.T_SRC_ADDR_4: return RecordLayoutComponentType.SourceAddr4;
                case Tokens.T_SRC_ADDR_5: return RecordLayoutComponentType.SourceAddr5;
                case Tokens.T_RIP_ADDR_W: return RecordLayoutComponentType.RipAddrW;
                case Tokens.T_RIP_ADDR_X: return RecordLayoutComponentType.RipAddrX;
                case Tokens.T_RIP_ADDR_Y: return RecordLayoutComponentType.RipAddrY;
                case Tokens.T_RIP_ADDR_Z: return RecordLayoutComponentType.RipAddrZ;
                case Tokens.T_RIP_ADDR_4: return RecordLayoutComponentType.RipAddr4;
                case Tokens.T_RIP_ADDR_5: return RecordLayoutComponentType.RipAddr5;
                case Tokens.T_SHIFT_OP_X: return RecordLayoutComponentType.ShiftOperatorX;
                case Tokens.T_SHIFT_OP_Y: return RecordLayoutComponentType.ShiftOperatorY;
                case Tokens.T_SHIFT_OP_Z: return RecordLayoutComponentType.ShiftOperatorZ;
                case Tokens.T_SHIFT_OP_4: return RecordLayoutComponentType.ShiftOperator4;
                case Tokens.T_SHIFT_OP_5: return RecordLayoutComponentType.ShiftOperator5;
                case Tokens.T_DIST_OP_X: return RecordLayoutComponentType.DistanceOperatorX;
                case Tokens.T_DIST_OP_Y: return RecordLayoutComponentType.DistanceOperatorY;
                case Tokens.T_DIST_OP_Z: return RecordLayoutComponentType.DistanceOperatorZ;
                case Tokens.T_DIST_OP_4: return RecordLayoutComponentType.DistanceOperator4;
                case Tokens.T_DIST_OP_5: return RecordLayoutComponentType.DistanceOperator5;
                case Tokens.T_OFFSET_X: return RecordLayoutComponentType.OffsetOperatorX;
                case Tokens.T_OFFSET_Y: return RecordLayoutComponentType.OffsetOperatorY;
                case Tokens.T_OFFSET_Z: return RecordLayoutComponentType.OffsetOperatorZ;
                case Tokens.T_OFFSET_4: return RecordLayoutComponentType.OffsetOperator4;
                case Tokens.T_OFFSET_5: return RecordLayoutComponentType.OffsetOperator5;
                case Tokens.T_AXIS_RESCALE_X: return RecordLayoutComponentType.AxisRescale;
                case Tokens.T_NO_RESCALE_X: return RecordLayoutComponentType.NumberRescale;
                default: return RecordLayoutComponentType.Reserved;
            }
        }
        #endregion
    }
}
