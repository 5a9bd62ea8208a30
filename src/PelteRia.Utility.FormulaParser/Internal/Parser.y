/*
 * Grammar of the ASAP2 formula (COMPU_METHOD FORMULA) for the Gardens Point Parser Generator.
 * The actions push the compiled operators onto the Formula in postfix order.
 * The tokens are declared in the order of Tokens.cs, so that their numbers agree.
 */
%namespace PelteRia.Utility.FormulaParser.Internal
%partial
%parsertype Parser
%visibility internal
%YYSTYPE NodeType

%using PelteRia.Utility.FormulaParser.Properties

%token T_LONG_VALUE T_DOUBLE_VALUE T_SYMBOL T_INPUT_PARAMETER T_ASAP_PARAMETER
%token T_ACOS T_ASIN T_ATAN T_COS T_SIN T_TAN T_COSH T_SINH T_TANH T_LOG T_LOG10 T_LN T_EXP T_SQR T_SQRT
%token T_MIN T_MAX T_CEIL T_FLOOR T_POWF T_RND T_PI T_E T_ABS T_SGN T_PHY T_HEX T_BIT T_BOOLCAST T_THIS
%token T_TRUE T_FALSE T_T T_TIME T_PERIOD T_ERRORFRAMES T_DATAFRAMES T_BUSLOAD
%token T_QUESTIONMARK T_COLON T_LEFT_PARENTHESIS T_RIGHT_PARENTHESIS T_COMMA T_LEFT_BRACKET T_RIGHT_BRACKET
%token T_INTERPOLATION T_OR T_AND T_BIT_OR T_BIT_AND T_BIT_XOR T_BIT_NOT T_EQ T_NE T_GT T_GE T_LT T_LE
%token T_SHIFT_LEFT T_SHIFT_RIGHT T_ADD T_SUB T_MUL T_DIV T_MOD T_POW T_UMINUS T_UPLUS T_NOT

%right T_QUESTIONMARK T_COLON
%left T_OR
%left T_AND
%left T_BIT_OR
%left T_BIT_XOR
%left T_BIT_AND
%left T_EQ T_NE
%left T_GT T_GE T_LT T_LE
%left T_SHIFT_LEFT T_SHIFT_RIGHT
%left T_ADD T_SUB
%left T_MUL T_DIV T_MOD
%right T_POW
%right T_UMINUS T_UPLUS T_NOT T_BIT_NOT

%%

formula
    : expr
    ;

expr
    : T_LONG_VALUE                          { mFormula.PushInt(((NodeTypeIntValue)$1).Value); }
    | T_DOUBLE_VALUE                        { mFormula.PushDouble(((NodeTypeDoubleValue)$1).Value); }
    | T_TRUE                                { mFormula.PushInt(1); }
    | T_FALSE                               { mFormula.PushInt(0); }
    | T_PI                                  { mFormula.PushDouble(Math.PI); }
    | T_E                                   { mFormula.PushDouble(Math.E); }
    | parameter
    | T_SYMBOL                              { Error(Resources.kStrUnknownSymbol, ((NodeTypeString)$1).Text); }
    | T_SYMBOL T_LEFT_PARENTHESIS list T_RIGHT_PARENTHESIS
                                            { Error(Resources.kStrUnknownFunction, ((NodeTypeString)$1).Text); }
    | T_T                                   { mFormula.PushOperator(OperatorType.Time); }
    | T_TIME                                { mFormula.PushOperator(OperatorType.Time); }
    | T_TIME T_LEFT_PARENTHESIS parameter T_RIGHT_PARENTHESIS
                                            { mFormula.PushOperator(OperatorType.SignalTime); }
    | T_ERRORFRAMES                         { mFormula.PushOperator(OperatorType.ErrorFrames); }
    | T_DATAFRAMES                          { mFormula.PushOperator(OperatorType.DataFrames); }
    | T_BUSLOAD                             { mFormula.PushOperator(OperatorType.BusLoad); }
    | T_RND                                 { mFormula.PushOperator(OperatorType.Rnd); }
    | T_RND T_LEFT_PARENTHESIS T_RIGHT_PARENTHESIS
                                            { mFormula.PushOperator(OperatorType.Rnd); }
    | T_LEFT_PARENTHESIS expr T_RIGHT_PARENTHESIS
    | T_SUB expr %prec T_UMINUS             { mFormula.PushOperator(OperatorType.Chs); }
    | T_ADD expr %prec T_UPLUS
    | T_NOT expr                            { mFormula.PushOperator(OperatorType.Not); }
    | T_BIT_NOT expr                        { mFormula.PushOperator(OperatorType.BitNot); }
    | expr T_ADD expr                       { mFormula.PushOperator(OperatorType.Add); }
    | expr T_SUB expr                       { mFormula.PushOperator(OperatorType.Sub); }
    | expr T_MUL expr                       { mFormula.PushOperator(OperatorType.Mul); }
    | expr T_DIV expr                       { mFormula.PushOperator(OperatorType.Div); }
    | expr T_MOD expr                       { mFormula.PushOperator(OperatorType.Mod); }
    | expr T_POW expr                       { mFormula.PushOperator(OperatorType.Pow); }
    | expr T_SHIFT_LEFT expr                { mFormula.PushOperator(OperatorType.ShiftLeft); }
    | expr T_SHIFT_RIGHT expr               { mFormula.PushOperator(OperatorType.ShiftRight); }
    | expr T_EQ expr                        { mFormula.PushOperator(OperatorType.Eq); }
    | expr T_NE expr                        { mFormula.PushOperator(OperatorType.Ne); }
    | expr T_LT expr                        { mFormula.PushOperator(OperatorType.Lt); }
    | expr T_GT expr                        { mFormula.PushOperator(OperatorType.Gt); }
    | expr T_LE expr                        { mFormula.PushOperator(OperatorType.Le); }
    | expr T_GE expr                        { mFormula.PushOperator(OperatorType.Ge); }
    | expr T_AND expr                       { mFormula.PushOperator(OperatorType.And); }
    | expr T_OR expr                        { mFormula.PushOperator(OperatorType.Or); }
    | expr T_BIT_AND expr                   { mFormula.PushOperator(OperatorType.BitAnd); }
    | expr T_BIT_OR expr                    { mFormula.PushOperator(OperatorType.BitOr); }
    | expr T_BIT_XOR expr                   { mFormula.PushOperator(OperatorType.BitXor); }
    | expr T_QUESTIONMARK expr T_COLON expr { mFormula.PushOperator(OperatorType.Selection); }
    | function T_LEFT_PARENTHESIS expr T_RIGHT_PARENTHESIS
                                            { PushFunction(((NodeTypeKeyword)$1).Token); }
    | T_POWF T_LEFT_PARENTHESIS expr T_COMMA expr T_RIGHT_PARENTHESIS
                                            { mFormula.PushOperator(OperatorType.Pow); }
    | T_BIT T_LEFT_PARENTHESIS expr T_COMMA T_LONG_VALUE T_RIGHT_PARENTHESIS
                                            { mFormula.PushBit(1L << (int)((NodeTypeIntValue)$5).Value); }
    | T_PHY T_LEFT_PARENTHESIS expr T_RIGHT_PARENTHESIS
                                            { if (!mFormula.PushOperator(OperatorType.Phy)) Error(Resources.kStrUnknownFunction, "phy"); }
    | T_HEX T_LEFT_PARENTHESIS expr T_RIGHT_PARENTHESIS
                                            { if (!mFormula.PushOperator(OperatorType.Hex)) Error(Resources.kStrUnknownFunction, "hex"); }
    | T_MIN T_LEFT_PARENTHESIS list T_RIGHT_PARENTHESIS
                                            { PushList(OperatorType.Min, OperatorType.Min1, ((NodeTypeIntValue)$3).Value); }
    | T_MAX T_LEFT_PARENTHESIS list T_RIGHT_PARENTHESIS
                                            { PushList(OperatorType.Max, OperatorType.Max1, ((NodeTypeIntValue)$3).Value); }
    | T_INTERPOLATION T_LEFT_PARENTHESIS list T_RIGHT_PARENTHESIS
                                            { mFormula.PushOperator(OperatorType.Interpolation, (int)((NodeTypeIntValue)$3).Value); }
    ;

function
    : T_ACOS | T_ASIN | T_ATAN | T_COS | T_SIN | T_TAN | T_COSH | T_SINH | T_TANH
    | T_LOG | T_LOG10 | T_LN | T_EXP | T_SQR | T_SQRT | T_CEIL | T_FLOOR | T_ABS | T_SGN | T_BOOLCAST
    ;

parameter
    : T_INPUT_PARAMETER                     { mFormula.PushSignal(OperatorType.Param, (short)((NodeTypeIntValue)$1).Value, 0); }
    | T_INPUT_PARAMETER T_LEFT_BRACKET T_LONG_VALUE T_RIGHT_BRACKET
                                            { mFormula.PushSignal(OperatorType.Param, (short)((NodeTypeIntValue)$1).Value, (short)((NodeTypeIntValue)$3).Value); }
    | T_THIS                                { mFormula.PushSignal(OperatorType.Param, -1, 0); }
    ;

list
    : expr                                  { $$ = new NodeTypeIntValue(1); }
    | list T_COMMA expr                     { $$ = new NodeTypeIntValue(((NodeTypeIntValue)$1).Value + 1); }
    ;

%%

    private readonly Formula mFormula;
    private readonly ushort mAsap2Version;

    /// <summary>
    /// Creates the parser of a formula.
    /// </summary>
    /// <param name="formula">the formula that receives the compiled operators</param>
    /// <param name="asap2Version">the ASAP2 version of the formula text</param>
    /// <param name="lexer">the lexer of the formula text</param>
    internal Parser(Formula formula, ushort asap2Version, Lexer lexer) : base(lexer)
    {
        mFormula = formula;
        mAsap2Version = asap2Version;
    }

    /// <summary>
    /// True when the formula names a symbol or function that does not exist.
    /// </summary>
    internal bool SyntaxError { get; private set; }

    private void Error(string format, string name)
    {
        SyntaxError = true;
        Scanner.yyerror(format, name);
    }

    /// <summary>
    /// Pushes the operator of a function with one argument.
    /// </summary>
    private void PushFunction(Tokens function)
    {
        switch (function)
        {
            case Tokens.T_ACOS: mFormula.PushOperator(OperatorType.Acos); break;
            case Tokens.T_ASIN: mFormula.PushOperator(OperatorType.Asin); break;
            case Tokens.T_ATAN: mFormula.PushOperator(OperatorType.Atan); break;
            case Tokens.T_COS: mFormula.PushOperator(OperatorType.Cos); break;
            case Tokens.T_SIN: mFormula.PushOperator(OperatorType.Sin); break;
            case Tokens.T_TAN: mFormula.PushOperator(OperatorType.Tan); break;
            case Tokens.T_COSH: mFormula.PushOperator(OperatorType.Cosh); break;
            case Tokens.T_SINH: mFormula.PushOperator(OperatorType.Sinh); break;
            case Tokens.T_TANH: mFormula.PushOperator(OperatorType.Tanh); break;
            // from ASAP2 1.60 on log is the natural logarithm and log10 the decimal one
            case Tokens.T_LOG: mFormula.PushOperator(mAsap2Version >= 160 ? OperatorType.Ln : OperatorType.Log); break;
            case Tokens.T_LOG10: mFormula.PushOperator(OperatorType.Log); break;
            case Tokens.T_LN: mFormula.PushOperator(OperatorType.Ln); break;
            case Tokens.T_EXP: mFormula.PushOperator(OperatorType.Exp); break;
            case Tokens.T_SQR: mFormula.PushOperator(OperatorType.Sqr); break;
            case Tokens.T_SQRT: mFormula.PushOperator(OperatorType.Sqrt); break;
            case Tokens.T_CEIL: mFormula.PushOperator(OperatorType.Ceil); break;
            case Tokens.T_FLOOR: mFormula.PushOperator(OperatorType.Floor); break;
            case Tokens.T_ABS: mFormula.PushOperator(OperatorType.Abs); break;
            case Tokens.T_SGN: mFormula.PushOperator(OperatorType.Sgn); break;
            default: mFormula.PushOperator(OperatorType.BoolCast); break;
        }
    }

    /// <summary>
    /// Pushes min or max of an argument list: the one-argument operator, or the two-argument one for each further argument.
    /// </summary>
    private void PushList(OperatorType single, OperatorType pair, long count)
    {
        if (count == 1)
        {
            mFormula.PushOperator(single);
        }
        for (long i = 1; i < count; i++)
        {
            mFormula.PushOperator(pair);
        }
    }
