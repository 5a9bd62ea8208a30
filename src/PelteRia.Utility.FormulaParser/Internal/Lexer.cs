using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Runtime.InteropServices;
using PelteRia.Utility.FormulaParser.Interface;
using PelteRia.Utility.FormulaParser.Properties;


namespace PelteRia.Utility.FormulaParser.Internal
{
    #region Nodes

    /// <summary>
    /// Basisklasse für Knoten im Abstract Syntax Tree
    /// </summary>
    public class NodeType
    {
        internal NodeType()
        {
        }
    }


    /// <summary>
    /// Semantic value of T_DOUBLE_VALUE tokens.
    /// </summary>
    public class NodeTypeDoubleValue : NodeType
    {
        internal NodeTypeDoubleValue()
            : base()
        {
            Value = 0.0;
        }
        internal NodeTypeDoubleValue(double value)
            : base()
        {
            Value = value;
        }

        public double Value { get; set; }
    }


    /// <summary>
    /// Semantic value of T_LONG_VALUE, and of T_INPUT_PARAMETER, where it holds the zero-based
    /// input index.
    /// </summary>
    public class NodeTypeIntValue : NodeType
    {
        internal NodeTypeIntValue()
            : base()
        {
            Value = 0L;
        }

        internal NodeTypeIntValue(long value)
            : base()
        {
            Value = value;
        }

        public long Value { get; set; }
    }

    /// <summary>
    /// Semantic value of T_SYMBOL, holding the identifier as written.
    /// </summary>
    public class NodeTypeString : NodeType
    {
        internal NodeTypeString(string str)
            : base()
        {
            Text = str;
        }

        public string Text { get; set; }
    }

    /// <summary>
    /// Knoten für Schlüsselwörter und gemeinsame Operatoren
    /// </summary>
    internal class NodeTypeKeyword : NodeType
    {
        #region Constructor
        /// <summary>
        /// The lexer sets Text to the spelling as written, e.g. "Pi" for T_PI.
        /// </summary>
        internal NodeTypeKeyword(Tokens token)
            : base()
        {
            Token = token;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Typ/Wert des Tokens
        /// </summary>
        protected internal Tokens Token { get; set; }
        /// <summary>
        /// Original-Text
        /// </summary>
        protected internal string Text { get; set; }
        #endregion
    };
    #endregion


    #region Operator

    /// <summary>
    /// One step of a compiled formula. Which fields matter depends on Type: DoubleValue for Double
    /// and for the Min and Max seeds, IntValue for Int, Bit and extra info, and SignalIndex and
    /// ValueIndex for signal operators.
    /// </summary>
    internal class Operator
    {
        #region Constructor
        internal Operator()
        {
            Type = OperatorType.Int;
            IntValue = 0L;
            DoubleValue = 0.0;
            SignalIndex = 0;
            ValueIndex = 0;
        }
        #endregion

        #region Properties
        internal OperatorType Type { get; set; }

        internal double DoubleValue { get; set; }

        internal long IntValue { get; set; }

        internal short SignalIndex { get; set; }

        internal short ValueIndex { get; set; }
        #endregion
    }

    #endregion


    #region Lexer

    /// <summary>
    /// Scanner for the GPPG parser. It reads from a string that is replaced mid-scan when a system
    /// constant is expanded, and it can step back one character.
    /// </summary>
    internal class Lexer : QUT.Gppg.AbstractScanner<NodeType, QUT.Gppg.LexLocation>
    {

        #region Constructor

        public Lexer(string formulaText, ushort asap2Version, ICallback callback, string formulaName)
        {
            mInputString = formulaText;
            mStringPosition = 0;
            mTokenBuffer = new StringBuilder();
            mStringLength = formulaText.Length;
            mAsap2Version = asap2Version;
            this.mRecursionCounter = 0;
            this.mInformationCallback = callback;
            this.mFormulaName = formulaName;
            this.mSystemConstantProvider = null;

            // sKeywords is static and shared by all lexers; only a constructor that finds it empty
            // fills it. Keys are uppercase because lookup uppercases the token text.
            if (sKeywords.Count == 0)
            {
                // Functions
                sKeywords.Add("ACOS", Tokens.T_ACOS);
                sKeywords.Add("ASIN", Tokens.T_ASIN);
                sKeywords.Add("ATAN", Tokens.T_ATAN);
                // ARCCOS, ARCSIN and ARCTAN are aliases that yield the same tokens as ACOS, ASIN
                // and ATAN.
                sKeywords.Add("ARCCOS", Tokens.T_ACOS);
                sKeywords.Add("ARCSIN", Tokens.T_ASIN);
                sKeywords.Add("ARCTAN", Tokens.T_ATAN);
                sKeywords.Add("COSH", Tokens.T_COSH);
                sKeywords.Add("COS", Tokens.T_COS);
                sKeywords.Add("EXP", Tokens.T_EXP);
                sKeywords.Add("LN", Tokens.T_LN);
                sKeywords.Add("LOG", Tokens.T_LOG);
                sKeywords.Add("LOG10", Tokens.T_LOG10);
                sKeywords.Add("SINH", Tokens.T_SINH);
                sKeywords.Add("SIN", Tokens.T_SIN);
                sKeywords.Add("SQRT", Tokens.T_SQRT);
                sKeywords.Add("SQR", Tokens.T_SQR);
                sKeywords.Add("TANH", Tokens.T_TANH);
                sKeywords.Add("TAN", Tokens.T_TAN);
                sKeywords.Add("RND", Tokens.T_RND);
                sKeywords.Add("PHY", Tokens.T_PHY);
                sKeywords.Add("HEX", Tokens.T_HEX);
                sKeywords.Add("BIT", Tokens.T_BIT);
                sKeywords.Add("BOOL", Tokens.T_BOOLCAST);
                // Other Keywords
                sKeywords.Add("FALSE", Tokens.T_FALSE);
                sKeywords.Add("TRUE", Tokens.T_TRUE);
                // The single letters E and T are keywords in any case, so identifiers "e" or "t"
                // never reach HandleIdent as symbols.
                sKeywords.Add("E", Tokens.T_E);
                sKeywords.Add("PI", Tokens.T_PI);
                sKeywords.Add("T", Tokens.T_T);
                sKeywords.Add("TIME", Tokens.T_TIME);
                sKeywords.Add("PERIOD", Tokens.T_PERIOD);
                sKeywords.Add("ABS", Tokens.T_ABS);
                sKeywords.Add("SGN", Tokens.T_SGN);
                sKeywords.Add("THIS", Tokens.T_THIS);
                sKeywords.Add("ERRORFRAMES", Tokens.T_ERRORFRAMES);
                sKeywords.Add("DATAFRAMES", Tokens.T_DATAFRAMES);
                sKeywords.Add("BUSLOAD", Tokens.T_BUSLOAD);
                sKeywords.Add("MIN", Tokens.T_MIN);
                sKeywords.Add("MAX", Tokens.T_MAX);
                sKeywords.Add("CEIL", Tokens.T_CEIL);
                sKeywords.Add("FLOOR", Tokens.T_FLOOR);
                // POW yields T_POWF, a token separate from T_POW, which only '^' produces below
                // version 160.
                sKeywords.Add("POW", Tokens.T_POWF);
                // XOR yields T_BIT_XOR in every version, unlike '^'.
                sKeywords.Add("XOR", Tokens.T_BIT_XOR);
                sKeywords.Add("INTERP", Tokens.T_INTERPOLATION);
            }
        }
        #endregion


        #region Properties
        internal SystemConstantProvider SystemConstantProvider
        {
            set
            {
                this.mSystemConstantProvider = value;
            }
        }
        #endregion


        #region Methods

        /// <summary>
        /// Read next character from the string
        /// </summary>
        /// <returns>-1 if no valid character under position</returns>
        public int yygetc()
        {
            if (mInputString != null)
            {
                if (mStringPosition < mStringLength)
                {
                    // End of input returns -1. Callers cast it to char U+FFFF, which is not a
                    // letter, digit, whitespace or hex digit, so every read loop stops there.
                    return mInputString[mStringPosition++];
                }
            }

            return -1;
        }


        /// <summary>
        /// Unget a character (must be the last unget.) An unget beyond the beginning of 
        /// a token is prohibited otherwise the scanner is corrupt
        /// (buffer overrun!)
        /// </summary>
        /// <param name="ch">Character to unget,must be the character before the actual
        /// character in the token</param>
        /// <returns>true if operation succeeded otherwise false</returns>
        public bool yyungetc(int ch)
        {
            // Only the position moves back; ch is not written. An unget of -1 is ignored because a
            // read at end of input consumed nothing.
            if ((mStringPosition > 0) && (ch != -1))
            {
                mStringPosition--;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Is this character a hexadecimal digit (0-9, a-f, A-F)?
        /// </summary>
        internal static bool IsXDigit(char c)
        {
            /* 0 - 9 */
            if (('0' <= c) && (c <= '9'))
            {
                return true;
            }

            /* a - f */
            if (('a' <= c) && (c <= 'f'))
            {
                return true;
            }

            /* A - F */
            if (('A' <= c) && (c <= 'F'))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// /** Is this character a valid firstchar for an identifier? */ 
        /// </summary>
        private bool IsValidIdentCharForBegin(char ch)
        {
            // char.IsLetter accepts any Unicode letter, not only A-Z.
            return (char.IsLetter(ch) || (ch == '_') || (ch == '@'));
        }

        /// <summary>
        /// Is this character a valid character for further use in an identifier? 
        /// </summary>
        private bool IsValidIdentChar(char ch)
        {
            return (char.IsLetterOrDigit(ch) || (ch == '_') || (ch == '@'));
        }

        /// <summary>
        /// Is this HEX string a valid HEX number or a special floating point string?
        /// </summary>
        internal bool IsValidHexSymbol(string strbuf)
        {
            // Only a lone zero may precede x or X, so "0x1F" is hex while "12x" is not.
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
        /// Suche den Begezogenen token Text in der Schlüsselwort-Tabelle
        /// nach.
        /// Groß-und Kleinschreibung wird nicht beachtet. Z.B. "PI" ist ein
        /// gültiges Schlüsselwort für T_PI.
        /// </summary>
        internal Tokens FindTokenInKeywordTable(string tokenText)
        {
            Tokens token;

            // The text is uppercased, so "pi", "Pi" and "PI" all give T_PI. 0 means "not a
            // keyword", and yylex relies on that.
            if (sKeywords.TryGetValue(tokenText.ToUpper(), out token))
            {
                return token;
            }
            return 0;
        }


        /// <summary>
        /// Read numeric value (double or int)
        /// </summary>
        /// <param name="ord">First character</param>
        /// <returns>T_DOUBLE_VALUE or T_LONG_VALUE on success, otherwise error</returns>
        private Tokens ReadNumericValue(int ord)
        {
            mTokenBuffer.Length = 0;
            char c = (char)ord;

            /** cover a special case where the first number is * 0.xxx ignore the zero*/
            if (c == '.')
            {
                yyungetc(ord);
                c = '0';
            }

            if (!System.Char.IsDigit(c))
            {
                return Tokens.error;
            }

            mTokenBuffer.Append(c);

            while (true)
            {
                ord = yygetc();
                c = (char)ord;
                if (!System.Char.IsDigit(c))
                {
                    break;
                }

                mTokenBuffer.Append(c);
            }

            // Any terminator other than '.', 'e', 'E', 'x' or 'X' ends an integer literal. The
            // terminator is pushed back for the next token.
            if ((c == '.') || (c == 'E') || (c == 'e') || (c == 'x') || (c == 'X'))
            {
                // Nichts, verwende nachfolgenden Code
            }
            else
            {
                yyungetc(ord);
                NodeTypeIntValue intValue = new NodeTypeIntValue();

                try
                {
                    // Wert übernehmen
                    intValue.Value = long.Parse(mTokenBuffer.ToString());
                }
                catch (System.OverflowException)
                {
                    // Decimal overflow clamps: "99999999999999999999" gives 9223372036854775807.
                    // char.IsDigit also accepts non-ASCII decimal digits, which long.Parse
                    // rejects; those give 0.
                    intValue.Value = long.MaxValue;
                }
                catch (System.FormatException)
                {
                    intValue.Value = 0;
                };
                this.yylval = intValue;

                return Tokens.T_LONG_VALUE;
            }

            /** Is it  an hex value '[+-]0' or'[+-]0x */
            if ((c == 'x') || (c == 'X'))
            {
                // When the digits before 'x' are not a lone zero, scanning continues below. Since
                // c is neither '.' nor an exponent, "12x" yields the double 12 and the 'x' is
                // rescanned.
                if (IsValidHexSymbol(mTokenBuffer.ToString()))
                {
                    /** we don't need the sign,
                     * we are just interessted in the next hex digit symbols
                     * because we detect a hex-number */
                    mTokenBuffer.Length = 0;

                    mTokenBuffer.Append('0');
                    mTokenBuffer.Append('x');

                    while (true)
                    {
                        ord = yygetc();
                        c = (char)ord;

                        if (!IsXDigit(c))
                        {
                            break;
                        }

                        mTokenBuffer.Append(c);
                    }

                    yyungetc(ord);

                    // Reduziere auf Hex-Zahl
                    NodeTypeIntValue intValue = new NodeTypeIntValue();

                    try
                    {
                        // Substring(2) drops the "0x" prefix. HexNumber reads 16 digits as two's
                        // complement, so "0xFFFFFFFFFFFFFFFF" gives -1. An empty digit part ("0x")
                        // or a value needing more than 16 digits gives 0, not a clamp.
                        intValue.Value = long.Parse(mTokenBuffer.ToString().Substring(2), System.Globalization.NumberStyles.HexNumber);
                    }
                    catch (System.Exception)
                    {
                        intValue.Value = 0;
                    }

                    this.yylval = intValue;

                    return Tokens.T_LONG_VALUE;
                }
            }

            /** Get the rest of the digits, if this is a float (double) value */
            if (c == '.')
            {
                mTokenBuffer.Append(c);

                while (true)
                {
                    ord = yygetc();
                    c = (char)ord;
                    if (!System.Char.IsDigit(c))
                    {
                        break;
                    }

                    mTokenBuffer.Append(c);
                }
            }

            /* exponent part */
            if ((c == 'E') || (c == 'e'))
            {
                mTokenBuffer.Append(c);
                /* plus or minus? */
                ord = yygetc();
                c = (char)ord;

                if ((c == '-') || (c == '+'))
                {
                    mTokenBuffer.Append(c);
                    ord = yygetc();
                    c = (char)ord;
                }

                // An exponent without digits, as in "1e" or "1e+", is an error. The characters
                // read so far are not pushed back.
                if (!System.Char.IsDigit(c))
                {
                    return Tokens.error;
                }

                mTokenBuffer.Append(c);

                while (true)//get the rest of the digits
                {
                    ord = yygetc();
                    c = (char)ord;
                    if (!System.Char.IsDigit(c))
                    {
                        break;
                    }

                    mTokenBuffer.Append(c);
                }
            }

            // Push back the first character that is not part of the number.
            yyungetc(ord);

            // Convert Text to Double
            NodeTypeDoubleValue doubleValue = new NodeTypeDoubleValue();
            string transferedText = mTokenBuffer.ToString();

            try
            {
                // InvariantCulture keeps '.' as the decimal separator whatever the current locale.
                double value = double.Parse(transferedText, System.Globalization.CultureInfo.InvariantCulture);
                doubleValue.Value = value;
            }
            catch (System.OverflowException)
            {
                // If parsing reports overflow, the largest finite double is used.
                doubleValue.Value = double.MaxValue;
                // Überschreite der Bandbreite. Als besten Wert max. zurückgeben
            }
            catch (System.Exception)
            {
                doubleValue.Value = 0.0;
            };

            this.yylval = doubleValue;
            return Tokens.T_DOUBLE_VALUE;
        }


        /// <summary>
        /// Retrieves the next token.
        /// </summary>
        /// <returns>
        /// EOF when the input is exhausted, otherwise the code of the token read.
        /// </returns>
        public override int yylex()
        {
            mTokenBuffer.Length = 0;
            char c;
            int ord;

            /* continue reading while current character is white space.
             * this may be slow!
             * because we do not know, how many whitespace are there. */
            while (true)
            {
                ord = yygetc();

                if (ord == -1)
                {
                    // EOF is returned only after all trailing whitespace has been skipped.
                    return (int)Tokens.EOF;
                }

                c = (char)ord;

                if (!Char.IsWhiteSpace(c))
                {
                    break;
                }
            }

            /* Ist der Token ein Identifier? : z.B.: [ [A-Za-z_][0-9] ].
                  *  Lasse  [A-Za-Z0-9_ @] zu, dann nehme nachher einfach alle Zeichen,
                     die nach einem '@' kommen mit (z.B. fuer XCP ASAM 2.00.00 Ausdruecke
                     mit Spalten&Tabellennamen Referenzen in Ident, z.B.
                     "SPALTENNAME@TABELLENNAME@@FUNKTION@@WERT"
                  */
            if (IsValidIdentCharForBegin(c))
            {
                // Read Ident Chars and copy them to buffer until an ivalid ident char
                while (true)
                {
                    mTokenBuffer.Append(c);
                    ord = yygetc();
                    c = (char)ord;

                    if (!IsValidIdentChar(c))
                    {
                        break;
                    }
                }

                // Put character, which is not valid into back of the stream
                yyungetc(ord);

                string tokenText = this.mTokenBuffer.ToString();

                /* Is current read ident a keyword? */
                Tokens keyword = FindTokenInKeywordTable(tokenText);

                // Keywords win over sysc and system constants, so a constant whose name matches a
                // keyword is never expanded.
                if (keyword != 0)
                {
                    // keyword or operator found
                    NodeTypeKeyword keywordNode = new NodeTypeKeyword(keyword);
                    keywordNode.Text = tokenText;
                    this.yylval = keywordNode;

                    return (int)keyword;
                }

                /* some special handling for sysc() the bracket should not parsed by the parser! */
                if (tokenText.Equals("sysc"))
                {
                    // Only the exact lowercase "sysc" gets this handling. It consumes "(name)"
                    // itself and passes only the name on, so the parser never sees these
                    // parentheses.
                    ord = this.yygetc();
                    c = (char)ord;
                    if (c == '(')/* is the first char after 'sysc' '(' ? --> then try to get name*/
                    {
                        ord = this.yygetc();
                        c = (char)ord;

                        if (IsValidIdentCharForBegin(c))
                        {
                            /* ok, we've found a valid sysc()-ident */
                            mTokenBuffer.Length = 0;
                            while (true)
                            {
                                mTokenBuffer.Append(c);
                                ord = yygetc();
                                c = (char)ord;

                                if (!IsValidIdentChar(c))
                                {
                                    break;
                                }
                            }
                            /* got closing bracket? */
                            if (c != ')')
                            {
                                // The loop has already consumed the closing ')'. Whitespace is not
                                // allowed inside: "sysc( A)" and "sysc(A )" are both errors.
                                return (int)Tokens.error;
                            }

                            return HandleIdent(mTokenBuffer.ToString());
                        }
                        else
                        {
                            return (int)Tokens.error;
                        }
                    }
                    else
                    {
                        // Without a following '(', the next character is consumed and its code is
                        // returned as the token; "sysc" itself yields no token.
                        return c;
                    }

                }

                return HandleIdent(tokenText);
            }

            if (Char.IsDigit(c) || (c == '.'))
            {
                return (int)ReadNumericValue(ord);
            }

            /* Operator or Delimiter ? */
            ord = yygetc();
            // One character of lookahead serves the two-character operators; if none matches, it
            // is pushed back below. At end of input the lookahead is -1 and the unget does
            // nothing.
            char nc = (char)ord;


            if ((c == '<') && (nc == '<'))
            {
                return (int)Tokens.T_SHIFT_LEFT;
            }

            if ((c == '>') && (nc == '>'))
            {
                return (int)Tokens.T_SHIFT_RIGHT;
            }

            if ((c == '>') && (nc == '='))
            {
                return (int)Tokens.T_GE;
            }

            if ((c == '<') && (nc == '='))
            {
                return (int)Tokens.T_LE;
            }

            if ((c == '=') && (nc == '='))
            {
                return (int)Tokens.T_EQ;
            }

            if ((c == '!') && (nc == '='))
            {
                return (int)Tokens.T_NE;
            }

            if ((c == '&') && (nc == '&'))
            {
                return (int)Tokens.T_AND;
            }

            if ((c == '|') && (nc == '|'))
            {
                return (int)Tokens.T_OR;
            }
            yyungetc(ord);

            switch (c)
            {
                case '>':
                    return (int)Tokens.T_GT;
                case '<':
                    return (int)Tokens.T_LT;
                case '|':
                    return (int)Tokens.T_BIT_OR;
                case '&':
                    return (int)Tokens.T_BIT_AND;
                case '~':
                    return (int)Tokens.T_BIT_NOT;
                case '!':
                    return (int)Tokens.T_NOT;
                case '*':
                    return (int)Tokens.T_MUL;
                case '%':
                    return (int)Tokens.T_MOD;
                case '/':
                    return (int)Tokens.T_DIV;
                case '-':
                    return (int)Tokens.T_SUB;
                case '+':
                    return (int)Tokens.T_ADD;
                case '?':
                    return (int)Tokens.T_QUESTIONMARK;
                case ':':
                    return (int)Tokens.T_COLON;
                case '(':
                    return (int)Tokens.T_LEFT_PARENTHESIS;
                case ')':
                    return (int)Tokens.T_RIGHT_PARENTHESIS;
                case ',':
                    return (int)Tokens.T_COMMA;
                case '[':
                    return (int)Tokens.T_LEFT_BRACKET;
                case ']':
                    return (int)Tokens.T_RIGHT_BRACKET;
                case '^':
                    // The meaning of '^' depends on the version: XOR from 160 on, power below.
                    // Formula rebuilds text containing '^' when converting across this boundary.
                    if (this.mAsap2Version >= 160)
                    {
                        return (int)Tokens.T_BIT_XOR;
                    }
                    else
                    {
                        return (int)Tokens.T_POW;
                    }

                default:
                    // Unrecognised characters are returned as their own character code, and the
                    // parser decides whether they are valid.
                    return (int)c;
            }
        }

        /// <summary>
        /// Resolves an identifier: expands a system constant, returns a pointer
        /// literal for X, X1, X2 ... or otherwise a variable or constant.
        /// </summary>
        /// <param name="symbol">check type from this string</param>
        private int HandleIdent(string symbol)
        {

            /** ok, well, make further investiations which type it is! */
            if (this.mSystemConstantProvider != null)
            {
                string constant = this.mSystemConstantProvider(symbol);
                if ((null != constant) && (!constant.Equals("")))
                {
                    // Beyond 20 nested expansions, the error is reported and the symbol falls
                    // through to the ordinary handling below instead of being expanded.
                    if (this.mRecursionCounter > 20)
                    {
                        yyerror(Resources.kStrTooMuchRecursions);
                    }
                    else
                    {
                        // The constant's text is placed in front of the unread input and scanning
                        // restarts at its start, so it is lexed as if written inline. With K =
                        // "2*x", "K+1" continues as "2*x+1". Consumed text is dropped, so position
                        // 0 is the start of the new string.
                        string actual = constant;
                        actual += mInputString.Substring(mStringPosition);
                        this.mInputString = actual;
                        this.mStringPosition = 0;
                        this.mStringLength = this.mInputString.Length;

                        this.mRecursionCounter++;
                        // The recursive call returns only the first token of the expansion, and
                        // the counter drops right after. Depth therefore grows only while a
                        // constant's text starts with another constant, e.g. A = "B" and B = "A".
                        int result = yylex();
                        this.mRecursionCounter--;

                        return result;
                    }
                }
            }

            // X, X0 and X1 all mean input 0; X2 gives 1 and X3 gives 2. A suffix that is not a
            // number, or does not fit in a long, makes the name a plain symbol.
            if ((symbol[0] == 'X') || (symbol[0] == 'x'))
            {
                // Variable used as Point (X) or Table (X1,X2)
                if (symbol.Length == 1)
                {
                    /** only 'X' or 'x' -->means 'X0'.
                     * because pointer literal 'X0' exceed 'X' in the grammar. */
                    this.yylval = new NodeTypeIntValue(0);
                    return (int)Tokens.T_INPUT_PARAMETER;
                }
                else
                {
                    long index = 0;

                    try
                    {
                        index = Int64.Parse(symbol.Substring(1));
                    }
                    catch (System.Exception)
                    {
                        this.yylval = new NodeTypeString(symbol);
                        return (int)Tokens.T_SYMBOL;
                    }
                    if (index <= 1)
                    {
                        this.yylval = new NodeTypeIntValue(0);
                        return (int)Tokens.T_INPUT_PARAMETER;
                    }
                    else
                    {
                        this.yylval = new NodeTypeIntValue(index - 1);
                        return (int)Tokens.T_INPUT_PARAMETER;
                    }
                }
            }

            this.yylval = new NodeTypeString(symbol);

            /** Weder eine Schlüsselwort, noch eine Point oder Tabelle, noch ein Ausdruck.
             *  Also ist es eine Variable oder Konstante. Es ist nicht möglich, den Inhalt
             *  zu evaluieren. Der Rest passiert im Parser. */
            return (int)Tokens.T_SYMBOL;
        }


        public override void yyerror(string format, params object[] args)
        {
            string message = string.Format(format, args);

            // Errors are only reported here; without a callback they are dropped, and no lexer
            // state changes.
            if (this.mInformationCallback != null)
            {
                string syntaxErrorMessage = string.Format(Resources.kStrSyntaxErrorInFormula, mFormulaName, message);
                this.mInformationCallback.OnError((int)ErrorCode.SyntaxError, mFormulaName, syntaxErrorMessage);
            }
        }
        #endregion


        #region Member
        private readonly ushort mAsap2Version;
        private readonly string mFormulaName;
        private readonly ICallback mInformationCallback;
        private readonly StringBuilder mTokenBuffer;
        private string mInputString;
        private ushort mRecursionCounter;
        private int mStringLength;
        private int mStringPosition;
        private SystemConstantProvider mSystemConstantProvider;

        /// <summary>
        /// Schlüsselwörter, die in der Tabelle gefunden werden.
        /// Alles Großbuchstaben verwenden; denn der Schlüsselwortlookup
        /// IST CASEINSENSITIV.
        /// </summary>
        public static Dictionary<string, Tokens> sKeywords = new Dictionary<string, Tokens>();

        #endregion
    }

    #endregion
}
