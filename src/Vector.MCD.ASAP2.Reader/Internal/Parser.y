/*
 * Grammar of the ASAP2 file (A2L) for the Gardens Point Parser Generator: ASAP2_VERSION, A2ML_VERSION, PROJECT, HEADER,
 * MODULE, MOD_PAR, MOD_COMMON, MEASUREMENT, CHARACTERISTIC, AXIS_DESCR, AXIS_PTS, COMPU_METHOD, COMPU_TAB, COMPU_VTAB,
 * COMPU_VTAB_RANGE and RECORD_LAYOUT. Blocks of other objects are skipped.
 * The actions create the objects through DatabaseFactory; their helpers are in ParserMembers.cs.
 * The tokens are declared in the order of Tokens.cs so that their numbers agree; '}' makes error 127.
 */
%namespace Vector.MCD.ASAP2.Reader.Internal
%partial
%parsertype Parser
%visibility internal
%YYSTYPE NodeType

%using Vector.MCD.ASAP2.DataModel
%using Vector.MCD.ASAP2.DataModel.Interface
%using Vector.MCD.ASAP2.Reader.Properties

%token '}'
%token T_A2ML T_ABSOLUTE T_ADDR_EPK T_ALIGNMENT_BYTE T_ALIGNMENT_FLOAT16_IEEE T_ALIGNMENT_FLOAT32_IEEE
%token T_ALIGNMENT_FLOAT64_IEEE T_ALIGNMENT_INT64 T_ALIGNMENT_LONG T_ALIGNMENT_WORD T_ALPHA T_ALTERNATE_CURVES
%token T_ALTERNATE_WITH_X T_ALTERNATE_WITH_Y T_ANNOTATION T_ANNOTATION_LABEL T_ANNOTATION_ORIGIN
%token T_ANNOTATION_TEXT T_AR_COMPONENT T_AR_PROTOTYPE_OF T_ARRAY_SIZE T_ASAP2_VERSION T_A2ML_VERSION T_ASCII
%token T_AXIS_DESCR T_AXIS_PTS T_AXIS_PTS_REF T_AXIS_PTS_X T_AXIS_PTS_Y T_AXIS_PTS_Z T_AXIS_PTS_4 T_AXIS_PTS_5
%token T_AXIS_RESCALE_X T_AXIS_RESCALE_Y T_AXIS_RESCALE_Z T_AXIS_RESCALE_4 T_AXIS_RESCALE_5 T_BEGIN
%token T_BIG_ENDIAN T_BIT_MASK T_BIT_OPERATION T_BYTE T_BYTE_ORDER T_CALIBRATION T_CALIBRATION_ACCESS
%token T_CALIBRATION_HANDLE T_CALIBRATION_HANDLE_TEXT T_CALIBRATION_METHOD T_CALIBRATION_VARIABLES
%token T_CHARACTERISTIC T_CODE T_COEFFS T_COEFFS_LINEAR T_COLUMN_DIR T_COM_AXIS T_COMPARISON_QUANTITY
%token T_COMPU_METHOD T_COMPU_TAB T_COMPU_TAB_REF T_COMPU_VTAB T_COMPU_VTAB_RANGE T_CPU_TYPE T_CUBOID T_CUBE_4
%token T_CUBE_5 T_CURVE T_CUSTOMER T_CUSTOMER_NO T_DATA T_DATA_SIZE T_DEF_CHARACTERISTIC T_DEFAULT_VALUE
%token T_DEFAULT_VALUE_NUMERIC T_DEPENDENT_CHARACTERISTIC T_DEPOSIT T_DERIVED T_DIFFERENCE T_DIRECT T_DISCRETE
%token T_DISPLAY_IDENTIFIER T_DIST_OP_X T_DIST_OP_Y T_DIST_OP_Z T_DIST_OP_4 T_DIST_OP_5 T_ECU T_ECU_ADDRESS
%token T_ECU_ADDRESS_EXTENSION T_ECU_CALIBRATION_OFFSET T_EEPROM T_EPK T_EPROM T_END T_ERROR_MASK
%token T_EXCLUDE_FROM_FLASH T_EXTENDED_LIMITS T_EXTENDED_SI T_EXTERN T_FIX_AXIS T_FIX_AXIS_PAR
%token T_FIX_AXIS_PAR_DIST T_FIX_AXIS_PAR_LIST T_FIX_NO_AXIS_PTS_X T_FIX_NO_AXIS_PTS_Y T_FIX_NO_AXIS_PTS_Z
%token T_FIX_NO_AXIS_PTS_4 T_FIX_NO_AXIS_PTS_5 T_FLASH T_FLOAT16_IEEE T_FLOAT32_IEEE T_FLOAT64_IEEE
%token T_FNC_VALUES T_FORM T_FORMAT T_FORMULA T_FORMULA_INV T_FRAME T_FRAME_MEASUREMENT T_FUNCTION
%token T_FUNCTION_LIST T_FUNCTION_VERSION T_GROUP T_GUARD_RAILS T_HEADER T_IDENTICAL T_IDENTIFICATION
%token T_IN_MEASUREMENT T_INDEX_DECR T_INDEX_INCR T_INTERN T_LAYOUT T_LEFT_SHIFT T_LINEAR T_LITTLE_ENDIAN
%token T_LOC_MEASUREMENT T_LONG T_MAP T_MAP_LIST T_MATRIX_DIM T_MAX_GRAD T_MAX_REFRESH T_MEASUREMENT
%token T_MEMORY_LAYOUT T_MEMORY_SEGMENT T_MOD_COMMON T_MOD_PAR T_MODULE T_MON_DECREASE T_MON_INCREASE
%token T_MONOTONOUS T_MONOTONY T_MSB_FIRST T_MSB_LAST T_MSB_FIRST_MSW_LAST T_MSB_LAST_MSW_FIRST
%token T_NO_AXIS_PTS_X T_NO_AXIS_PTS_Y T_NO_AXIS_PTS_Z T_NO_AXIS_PTS_4 T_NO_AXIS_PTS_5 T_NO_CALIBRATION
%token T_NO_OF_INTERFACES T_NO_RESCALE_X T_NO_RESCALE_Y T_NO_RESCALE_Z T_NO_RESCALE_4 T_NO_RESCALE_5
%token T_NOT_IN_MCD_SYSTEM T_NOT_MON T_NUMBER T_NUMERIC T_OFFLINE_CALIBRATION T_OFFLINE_DATA T_OFFSET_X
%token T_OFFSET_Y T_OFFSET_Z T_OFFSET_4 T_OFFSET_5 T_OUT_MEASUREMENT T_PBYTE T_PHONE_NO T_PHYS_UNIT T_PLONG
%token T_PRG_CODE T_PRG_DATA T_PRG_RESERVED T_PROJECT T_PROJECT_NO T_PWORD T_RAM T_RAT_FUNC T_READ_ONLY
%token T_READ_WRITE T_RECORD_LAYOUT T_REF_CHARACTERISTIC T_REF_GROUP T_REF_MEASUREMENT T_REF_MEMORY_SEGMENT
%token T_REF_UNIT T_REGISTER T_RES_AXIS T_CURVE_AXIS T_CURVE_AXIS_REF T_RESERVED T_RIGHT_SHIFT T_RIP_ADDR_W
%token T_RIP_ADDR_X T_RIP_ADDR_Y T_RIP_ADDR_Z T_RIP_ADDR_4 T_RIP_ADDR_5 T_ROM T_ROOT T_ROW_DIR T_S_REC_LAYOUT
%token T_SBYTE T_SERAM T_SHIFT_OP_X T_SHIFT_OP_Y T_SHIFT_OP_Z T_SHIFT_OP_4 T_SHIFT_OP_5 T_SI_EXPONENTS
%token T_SIGN_EXTEND T_SINT64 T_SLONG T_SRC_ADDR_X T_SRC_ADDR_Y T_SRC_ADDR_Z T_SRC_ADDR_4 T_SRC_ADDR_5
%token T_STATIC_RECORD_LAYOUT T_STATUS_STRING_REF T_STD_AXIS T_STEP_SIZE T_STRICT_DECREASE T_STRICT_INCREASE
%token T_STRICT_MON T_SUB_FUNCTION T_SUB_GROUP T_SUPPLIER T_SWORD T_SYMBOL_LINK T_SYMBOL_TYPE_LINK
%token T_SYSTEM_CONSTANT T_TAB_INTP T_TAB_NOINTP T_TAB_VERB T_UBYTE T_UINT64 T_ULONG T_UNIT T_UNIT_CONVERSION
%token T_USER T_USER_RIGHTS T_UWORD T_VAL_BLK T_VALUE T_VAR_ADDRESS T_VAR_CHARACTERISTIC T_VAR_CRITERION
%token T_VAR_FORBIDDEN_COMB T_VAR_MEASUREMENT T_VAR_NAMING T_VAR_SELECTION_CHARACTERISTIC T_VAR_SEPARATOR
%token T_VARIABLES T_VARIANT_CODING T_VERSION T_VIRTUAL T_VIRTUAL_CHARACTERISTIC T_WORD T_AML_DEF T_BLOCK
%token T_CHAR T_DOUBLE T_DOUBLE_VALUE T_ENUM T_FLOAT T_INT T_LONG_VALUE T_STRING T_STRUCT T_SYMBOL
%token T_TAGGED_STRUCT T_UCHAR T_UINT T_UNION T_ENCODING T_UTF8 T_UTF16 T_UTF32 T_PLONGLONG T_ADDRESS_TYPE
%token T_MODEL_LINK T_NOT_IN_ECU T_BLOB T_TRANSFORMER T_TRANSFORMER_IN_OBJECTS T_TRANSFORMER_OUT_OBJECTS
%token T_ON_CHANGE T_ON_USER_REQUEST T_TYPEDEF_AXIS T_TYPEDEF_BLOB T_TYPEDEF_CHARACTERISTIC
%token T_TYPEDEF_MEASUREMENT T_TYPEDEF_STRUCTURE T_STRUCTURE_COMPONENT T_CONSISTENT_EXCHANGE T_INSTANCE
%token T_OVERWRITE T_LIMITS T_CONVERSION T_INPUT_QUANTITY T_AML_INT64 T_AML_UINT64 T_STATIC_ADDRESS_OFFSETS
%token T_IF_DATA

%start a2l_file

%%

a2l_file
    : version_info top_items
    ;

version_info
    : /* empty */
    | version_info T_ASAP2_VERSION T_LONG_VALUE T_LONG_VALUE   { SetVersion($3, $4); }
    | version_info T_A2ML_VERSION T_LONG_VALUE T_LONG_VALUE
    ;

top_items
    : /* empty */
    | top_items project
    | top_items module_item
    ;

/* ---------------------------------------------------------------- values */

number
    : T_LONG_VALUE
    | T_DOUBLE_VALUE
    | '-' T_LONG_VALUE          { $$ = Negate($2); }
    | '-' T_DOUBLE_VALUE        { $$ = Negate($2); }
    | '+' T_LONG_VALUE          { $$ = $2; }
    | '+' T_DOUBLE_VALUE        { $$ = $2; }
    ;

integer
    : T_LONG_VALUE
    | '-' T_LONG_VALUE          { $$ = Negate($2); }
    ;

string
    : T_STRING
    | T_SYMBOL                  { $$ = SymbolAsString($1); }
    ;

identifiers
    : /* empty */               { $$ = new NodeTypeIdentList(); }
    | identifiers T_SYMBOL      { $$ = AddIdentifier((NodeTypeIdentList)$1, $2); }
    ;

/* The names of a list that ends with /end: a keyword among them is taken as a name with AllowKeywordsAsSymbol. */
names
    : /* empty */               { $$ = new NodeTypeIdentList(); }
    | names name                { $$ = AddIdentifier((NodeTypeIdentList)$1, $2); }
    ;

numbers
    : number                    { $$ = AddValue(null, $1); }
    | numbers number            { $$ = AddValue((NodeTypeIntList)$1, $2); }
    ;

data_type
    : T_UBYTE | T_SBYTE | T_UWORD | T_SWORD | T_ULONG | T_SLONG | T_UINT64 | T_SINT64
    | T_FLOAT16_IEEE | T_FLOAT32_IEEE | T_FLOAT64_IEEE
    ;

data_size
    : T_BYTE | T_WORD | T_LONG
    ;

address_type
    : T_PBYTE | T_PWORD | T_PLONG | T_PLONGLONG | T_DIRECT
    ;

index_mode
    : T_ROW_DIR | T_COLUMN_DIR | T_ALTERNATE_CURVES | T_ALTERNATE_WITH_X | T_ALTERNATE_WITH_Y
    ;

index_order
    : T_INDEX_INCR | T_INDEX_DECR
    ;

byte_order
    : T_LITTLE_ENDIAN | T_BIG_ENDIAN | T_MSB_FIRST | T_MSB_LAST | T_MSB_FIRST_MSW_LAST | T_MSB_LAST_MSW_FIRST
    ;

deposit
    : T_ABSOLUTE | T_DIFFERENCE
    ;

monotony
    : T_MON_DECREASE | T_MON_INCREASE | T_STRICT_DECREASE | T_STRICT_INCREASE | T_MONOTONOUS | T_STRICT_MON | T_NOT_MON
    ;

calibration_access
    : T_CALIBRATION | T_NO_CALIBRATION | T_NOT_IN_MCD_SYSTEM | T_OFFLINE_CALIBRATION
    ;

encoding
    : T_UTF8 | T_UTF16 | T_UTF32
    ;

end_block
    : T_END end_keyword         { $$ = $2; }
    ;

end_keyword
    : T_SYMBOL | T_IF_DATA
    | T_PROJECT | T_HEADER | T_MODULE | T_MOD_PAR | T_MOD_COMMON | T_MEMORY_SEGMENT | T_CALIBRATION_METHOD
    | T_CALIBRATION_HANDLE | T_MEASUREMENT | T_CHARACTERISTIC | T_AXIS_DESCR | T_AXIS_PTS | T_COMPU_METHOD
    | T_COMPU_TAB | T_COMPU_VTAB | T_COMPU_VTAB_RANGE | T_RECORD_LAYOUT | T_FORMULA | T_ANNOTATION
    | T_ANNOTATION_TEXT | T_BIT_OPERATION | T_VIRTUAL | T_VIRTUAL_CHARACTERISTIC | T_DEPENDENT_CHARACTERISTIC
    | T_FUNCTION_LIST | T_MAP_LIST | T_FIX_AXIS_PAR_LIST
    | T_GROUP | T_FUNCTION | T_FRAME | T_UNIT | T_USER_RIGHTS | T_VARIANT_CODING | T_VAR_CRITERION | T_VAR_FORBIDDEN_COMB
    | T_VAR_CHARACTERISTIC | T_VAR_ADDRESS | T_REF_CHARACTERISTIC | T_REF_MEASUREMENT | T_DEF_CHARACTERISTIC
    | T_IN_MEASUREMENT | T_OUT_MEASUREMENT | T_LOC_MEASUREMENT | T_SUB_GROUP | T_SUB_FUNCTION | T_REF_GROUP | T_AR_COMPONENT
    | T_TYPEDEF_MEASUREMENT | T_TYPEDEF_CHARACTERISTIC | T_TYPEDEF_AXIS | T_TYPEDEF_BLOB | T_TYPEDEF_STRUCTURE
    | T_STRUCTURE_COMPONENT | T_INSTANCE | T_OVERWRITE | T_BLOB | T_TRANSFORMER | T_TRANSFORMER_IN_OBJECTS | T_TRANSFORMER_OUT_OBJECTS
    ;

/* ---------------------------------------------------------------- names */

/* The name of a new object may be a keyword: accepted with AllowKeywordsAsSymbol, else reported as an error. */
name
    : T_SYMBOL
    | keyword                                   { $$ = KeywordAsSymbol($1); }
    ;

keyword
    : T_A2ML | T_ABSOLUTE | T_ADDR_EPK | T_ALIGNMENT_BYTE | T_ALIGNMENT_FLOAT16_IEEE | T_ALIGNMENT_FLOAT32_IEEE
    | T_ALIGNMENT_FLOAT64_IEEE | T_ALIGNMENT_INT64 | T_ALIGNMENT_LONG | T_ALIGNMENT_WORD | T_ALPHA
    | T_ALTERNATE_CURVES | T_ALTERNATE_WITH_X | T_ALTERNATE_WITH_Y | T_ANNOTATION | T_ANNOTATION_LABEL
    | T_ANNOTATION_ORIGIN | T_ANNOTATION_TEXT | T_AR_COMPONENT | T_AR_PROTOTYPE_OF | T_ARRAY_SIZE | T_ASAP2_VERSION
    | T_A2ML_VERSION | T_ASCII | T_AXIS_DESCR | T_AXIS_PTS | T_AXIS_PTS_REF | T_AXIS_PTS_X | T_AXIS_PTS_Y
    | T_AXIS_PTS_Z | T_AXIS_PTS_4 | T_AXIS_PTS_5 | T_AXIS_RESCALE_X | T_AXIS_RESCALE_Y | T_AXIS_RESCALE_Z
    | T_AXIS_RESCALE_4 | T_AXIS_RESCALE_5 | T_BIG_ENDIAN | T_BIT_MASK | T_BIT_OPERATION | T_BYTE | T_BYTE_ORDER
    | T_CALIBRATION | T_CALIBRATION_ACCESS | T_CALIBRATION_HANDLE | T_CALIBRATION_HANDLE_TEXT | T_CALIBRATION_METHOD
    | T_CALIBRATION_VARIABLES | T_CHARACTERISTIC | T_CODE | T_COEFFS | T_COEFFS_LINEAR | T_COLUMN_DIR | T_COM_AXIS
    | T_COMPARISON_QUANTITY | T_COMPU_METHOD | T_COMPU_TAB | T_COMPU_TAB_REF | T_COMPU_VTAB | T_COMPU_VTAB_RANGE
    | T_CPU_TYPE | T_CUBOID | T_CUBE_4 | T_CUBE_5 | T_CURVE | T_CUSTOMER | T_CUSTOMER_NO | T_DATA | T_DATA_SIZE
    | T_DEF_CHARACTERISTIC | T_DEFAULT_VALUE | T_DEFAULT_VALUE_NUMERIC | T_DEPENDENT_CHARACTERISTIC | T_DEPOSIT
    | T_DERIVED | T_DIFFERENCE | T_DIRECT | T_DISCRETE | T_DISPLAY_IDENTIFIER | T_DIST_OP_X | T_DIST_OP_Y
    | T_DIST_OP_Z | T_DIST_OP_4 | T_DIST_OP_5 | T_ECU | T_ECU_ADDRESS | T_ECU_ADDRESS_EXTENSION
    | T_ECU_CALIBRATION_OFFSET | T_EEPROM | T_EPK | T_EPROM | T_ERROR_MASK | T_EXCLUDE_FROM_FLASH | T_EXTENDED_LIMITS
    | T_EXTENDED_SI | T_EXTERN | T_FIX_AXIS | T_FIX_AXIS_PAR | T_FIX_AXIS_PAR_DIST | T_FIX_AXIS_PAR_LIST
    | T_FIX_NO_AXIS_PTS_X | T_FIX_NO_AXIS_PTS_Y | T_FIX_NO_AXIS_PTS_Z | T_FIX_NO_AXIS_PTS_4 | T_FIX_NO_AXIS_PTS_5
    | T_FLASH | T_FLOAT16_IEEE | T_FLOAT32_IEEE | T_FLOAT64_IEEE | T_FNC_VALUES | T_FORM | T_FORMAT | T_FORMULA
    | T_FORMULA_INV | T_FRAME | T_FRAME_MEASUREMENT | T_FUNCTION | T_FUNCTION_LIST | T_FUNCTION_VERSION | T_GROUP
    | T_GUARD_RAILS | T_HEADER | T_IDENTICAL | T_IDENTIFICATION | T_IN_MEASUREMENT | T_INDEX_DECR | T_INDEX_INCR
    | T_INTERN | T_LAYOUT | T_LEFT_SHIFT | T_LINEAR | T_LITTLE_ENDIAN | T_LOC_MEASUREMENT | T_LONG | T_MAP
    | T_MAP_LIST | T_MATRIX_DIM | T_MAX_GRAD | T_MAX_REFRESH | T_MEASUREMENT | T_MEMORY_LAYOUT | T_MEMORY_SEGMENT
    | T_MOD_COMMON | T_MOD_PAR | T_MODULE | T_MON_DECREASE | T_MON_INCREASE | T_MONOTONOUS | T_MONOTONY | T_MSB_FIRST
    | T_MSB_LAST | T_MSB_FIRST_MSW_LAST | T_MSB_LAST_MSW_FIRST | T_NO_AXIS_PTS_X | T_NO_AXIS_PTS_Y | T_NO_AXIS_PTS_Z
    | T_NO_AXIS_PTS_4 | T_NO_AXIS_PTS_5 | T_NO_CALIBRATION | T_NO_OF_INTERFACES | T_NO_RESCALE_X | T_NO_RESCALE_Y
    | T_NO_RESCALE_Z | T_NO_RESCALE_4 | T_NO_RESCALE_5 | T_NOT_IN_MCD_SYSTEM | T_NOT_MON | T_NUMBER | T_NUMERIC
    | T_OFFLINE_CALIBRATION | T_OFFLINE_DATA | T_OFFSET_X | T_OFFSET_Y | T_OFFSET_Z | T_OFFSET_4 | T_OFFSET_5
    | T_OUT_MEASUREMENT | T_PBYTE | T_PHONE_NO | T_PHYS_UNIT | T_PLONG | T_PRG_CODE | T_PRG_DATA | T_PRG_RESERVED
    | T_PROJECT | T_PROJECT_NO | T_PWORD | T_RAM | T_RAT_FUNC | T_READ_ONLY | T_READ_WRITE | T_RECORD_LAYOUT
    | T_REF_CHARACTERISTIC | T_REF_GROUP | T_REF_MEASUREMENT | T_REF_MEMORY_SEGMENT | T_REF_UNIT | T_REGISTER
    | T_RES_AXIS | T_CURVE_AXIS | T_CURVE_AXIS_REF | T_RESERVED | T_RIGHT_SHIFT | T_RIP_ADDR_W | T_RIP_ADDR_X
    | T_RIP_ADDR_Y | T_RIP_ADDR_Z | T_RIP_ADDR_4 | T_RIP_ADDR_5 | T_ROM | T_ROOT | T_ROW_DIR | T_S_REC_LAYOUT
    | T_SBYTE | T_SERAM | T_SHIFT_OP_X | T_SHIFT_OP_Y | T_SHIFT_OP_Z | T_SHIFT_OP_4 | T_SHIFT_OP_5 | T_SI_EXPONENTS
    | T_SIGN_EXTEND | T_SINT64 | T_SLONG | T_SRC_ADDR_X | T_SRC_ADDR_Y | T_SRC_ADDR_Z | T_SRC_ADDR_4 | T_SRC_ADDR_5
    | T_STATIC_RECORD_LAYOUT | T_STATUS_STRING_REF | T_STD_AXIS | T_STEP_SIZE | T_STRICT_DECREASE | T_STRICT_INCREASE
    | T_STRICT_MON | T_SUB_FUNCTION | T_SUB_GROUP | T_SUPPLIER | T_SWORD | T_SYMBOL_LINK | T_SYMBOL_TYPE_LINK
    | T_SYSTEM_CONSTANT | T_TAB_INTP | T_TAB_NOINTP | T_TAB_VERB | T_UBYTE | T_UINT64 | T_ULONG | T_UNIT
    | T_UNIT_CONVERSION | T_USER | T_USER_RIGHTS | T_UWORD | T_VAL_BLK | T_VALUE | T_VAR_ADDRESS
    | T_VAR_CHARACTERISTIC | T_VAR_CRITERION | T_VAR_FORBIDDEN_COMB | T_VAR_MEASUREMENT | T_VAR_NAMING
    | T_VAR_SELECTION_CHARACTERISTIC | T_VAR_SEPARATOR | T_VARIABLES | T_VARIANT_CODING | T_VERSION | T_VIRTUAL
    | T_VIRTUAL_CHARACTERISTIC | T_WORD | T_AML_DEF | T_BLOCK | T_CHAR | T_DOUBLE | T_ENUM | T_FLOAT | T_INT
    | T_STRUCT | T_TAGGED_STRUCT | T_UCHAR | T_UINT | T_UNION | T_ENCODING | T_UTF8 | T_UTF16 | T_UTF32 | T_PLONGLONG
    | T_ADDRESS_TYPE | T_MODEL_LINK | T_NOT_IN_ECU | T_BLOB | T_TRANSFORMER | T_TRANSFORMER_IN_OBJECTS
    | T_TRANSFORMER_OUT_OBJECTS | T_ON_CHANGE | T_ON_USER_REQUEST | T_TYPEDEF_AXIS | T_TYPEDEF_BLOB
    | T_TYPEDEF_CHARACTERISTIC | T_TYPEDEF_MEASUREMENT | T_TYPEDEF_STRUCTURE | T_STRUCTURE_COMPONENT
    | T_CONSISTENT_EXCHANGE | T_INSTANCE | T_OVERWRITE | T_LIMITS | T_CONVERSION | T_INPUT_QUANTITY | T_AML_INT64
    | T_AML_UINT64 | T_STATIC_ADDRESS_OFFSETS
    ;

/* ---------------------------------------------------------------- skipped blocks */

skipped_block
    : T_BEGIN skipped_keyword   { SkipBlock($2); }
    ;

skipped_keyword
    : T_MEMORY_LAYOUT
    ;

/* A keyword that ASAP2 does not know, with its parameters or its block: skipped with AllowInvalidKeywords, else an error. */
invalid_keyword
    : T_SYMBOL                                  { SkipInvalidKeyword($1, false); }
    | T_BEGIN T_SYMBOL                          { SkipInvalidKeyword($2, true); }
    ;

/* ---------------------------------------------------------------- PROJECT, HEADER, MODULE */

project
    : project_begin project_items end_block     { CheckEnd("PROJECT", $3); }
    ;

project_begin
    : T_BEGIN T_PROJECT name string
        {
            if (AcceptFragmentsOnly) { ErrorMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.OnlyFragmentsAllowed, Resources.kStrOnlyFragmentsAccepted); }
            mDatabase.ProjectName = Text($3);
            mDatabase.ProjectComment = Text($4);
        }
    ;

project_items
    : /* empty */
    | project_items header
    | project_items module
    ;

header
    : T_BEGIN T_HEADER string header_items end_block   { mDatabase.HeaderComment = Text($3); CheckEnd("HEADER", $5); }
    ;

header_items
    : /* empty */
    | header_items T_VERSION string             { mDatabase.HeaderVersion = Text($3); }
    | header_items T_PROJECT_NO T_SYMBOL        { mDatabase.ProjectNumber = Text($3); }
    | header_items T_PROJECT_NO T_LONG_VALUE    { mDatabase.ProjectNumber = Text($3); }
    | header_items T_PROJECT_NO T_STRING        { SetSpecialProjectNumber($3); }
    | header_items T_PROJECT_NO T_DOUBLE_VALUE  { SetSpecialProjectNumber($3); }
    ;

module
    : module_begin module_items end_block       { CheckEnd("MODULE", $3); mModule = null; }
    ;

module_begin
    : T_BEGIN T_MODULE name string          { mModule = CreateModule(Text($3), Text($4)); mCurrentItem = mModule; }
    ;

module_items
    : /* empty */
    | module_items module_item
    ;

module_item
    : mod_par
    | mod_common
    | a2ml
    | T_BEGIN T_IF_DATA                         { ReadIfData(Module().IfDataObjects); }
    | skipped_block
    | measurement
    | characteristic
    | axis_pts
    | compu_method
    | compu_tab
    | compu_vtab
    | compu_vtab_range
    | record_layout
    | folder
    | unit
    | user_rights
    | variant_coding
    | typedef
    | typedef_structure
    | instance
    | blob
    | transformer
    | invalid_keyword
    ;

/* ---------------------------------------------------------------- A2ML */

/* The A2ML block describes the IF_DATA blocks. Its declarations go to the module's AML definitions; a reference
   to a named type is a copy of its definition. Inside it the lexer reads the identifiers of A2ML. */
a2ml
    : a2ml_begin aml_declarations T_END T_A2ML  { InASAP2Part = true; }
    ;

a2ml_begin
    : T_BEGIN T_A2ML
        {
            if (mModule == null) { WarningMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.AmlOnlyInModule, Resources.kStrA2MLOnlyInModule); }
            Module();
            InASAP2Part = false;
            mAmlTypes.Clear();
        }
    ;

aml_declarations
    : /* empty */
    | aml_declarations aml_type ';'             { if (!IgnoreAml) { mModule.AddAmlDefinition(Aml($2)); } }
    | aml_declarations aml_block ';'            { if (!IgnoreAml) { mModule.AddAmlDefinition(Aml($2)); } }
    ;

aml_block
    : T_BLOCK T_STRING aml_member               { $$ = AmlTagged($2, $3, true, false, false); }
    | T_BLOCK T_STRING '(' aml_member ')' '*'   { $$ = AmlTagged($2, $4, true, true, false); }
    ;

aml_member
    : aml_type
    | aml_type aml_array                        { Aml($1).Count = UInt16($2); }
    ;

aml_array
    : '[' T_LONG_VALUE ']'                      { $$ = $2; }
    | aml_array '[' T_LONG_VALUE ']'            { $$ = new NodeTypeIntValue(mInformationCallback, Lexer.FileName, Lexer.LineNumber, new System.Numerics.BigInteger(UInt32($1) * UInt32($3))); }
    ;

aml_type
    : aml_predefined_type                       { $$ = new NodeTypeAmlDefinition(DatabaseFactory.CreateAmlDefinition(ToAmlNodeType($1))); }
    | aml_composite_keyword '{' aml_members '}'            { $$ = AmlComposite($1, null, $3); }
    | aml_composite_keyword T_SYMBOL '{' aml_members '}'   { $$ = AmlComposite($1, $2, $4); }
    | aml_composite_keyword T_SYMBOL                       { $$ = AmlReference($2); }
    | aml_enum_begin aml_enumerators '}'        { $$ = new NodeTypeAmlDefinition(mCurrentAmlEnum); }
    | T_ENUM T_SYMBOL                           { $$ = AmlReference($2); }
    ;

aml_predefined_type
    : T_CHAR | T_INT | T_LONG | T_UCHAR | T_UINT | T_ULONG | T_AML_INT64 | T_AML_UINT64 | T_FLOAT | T_DOUBLE
    ;

aml_composite_keyword
    : T_STRUCT | T_TAGGED_STRUCT | T_UNION
    ;

/* the members of a struct, or the tagged members of a taggedstruct or taggedunion */
aml_members
    : /* empty */                               { $$ = new NodeTypeAmlDefinitionList(); }
    | aml_members aml_member ';'                { ((NodeTypeAmlDefinitionList)$1).AddAmlDefinition(Aml($2)); }
    | aml_members aml_tagged_member ';'         { ((NodeTypeAmlDefinitionList)$1).AddAmlDefinition(Aml($2)); }
    ;

aml_tagged_member
    : T_STRING                                  { $$ = AmlTagged($1, null, false, false, false); }
    | T_STRING aml_member                       { $$ = AmlTagged($1, $2, false, false, false); }
    | T_STRING '(' aml_member ')' '*'           { $$ = AmlTagged($1, $3, false, true, false); }
    | '(' T_STRING ')' '*'                      { $$ = AmlTagged($2, null, false, true, true); }
    | '(' T_STRING aml_member ')' '*'           { $$ = AmlTagged($2, $3, false, true, true); }
    | aml_block
    | '(' aml_block ')' '*'                     { Aml($2).Repeatable = true; Aml($2).RepeatTag = true; $$ = $2; }
    ;

aml_enum_begin
    : T_ENUM '{'                                { BeginAmlEnum(null); }
    | T_ENUM T_SYMBOL '{'                       { BeginAmlEnum($2); }
    ;

aml_enumerators
    : aml_enumerator
    | aml_enumerators ',' aml_enumerator
    ;

aml_enumerator
    : T_STRING                                  { mCurrentAmlEnum.CreateEnumValue(Text($1), mEnumCounter++); }
    | T_STRING '=' integer                      { mEnumCounter = Int32($3); mCurrentAmlEnum.CreateEnumValue(Text($1), mEnumCounter++); }
    ;

/* ---------------------------------------------------------------- MOD_PAR */

mod_par
    : mod_par_begin mod_par_items end_block     { CheckEnd("MOD_PAR", $3); }
    ;

mod_par_begin
    : T_BEGIN T_MOD_PAR string                  { Module().ModParComment = Text($3); }
    ;

mod_par_items
    : /* empty */
    | mod_par_items mod_par_item
    ;

mod_par_item
    : T_VERSION string                          { mModule.Version = Text($2); }
    | T_ADDR_EPK number                         { mModule.AddEpkAddress(UInt32($2)); }
    | T_EPK string                              { mModule.EpkString = Text($2); }
    | T_SUPPLIER string                         { mModule.Supplier = Text($2); }
    | T_CUSTOMER string                         { mModule.Customer = Text($2); }
    | T_CUSTOMER_NO string                      { mModule.CustomerNo = Text($2); }
    | T_USER string                             { mModule.User = Text($2); }
    | T_PHONE_NO string                         { mModule.PhoneNumber = Text($2); }
    | T_ECU string                              { mModule.EcuName = Text($2); }
    | T_CPU_TYPE string                         { mModule.CpuName = Text($2); }
    | T_NO_OF_INTERFACES T_LONG_VALUE           { mModule.NumberOfInterfaces = UInt16($2); }
    | T_ECU_CALIBRATION_OFFSET integer          { mModule.EcuCalibrationOffset = Int32($2); }
    | T_SYSTEM_CONSTANT string string           { DatabaseFactory.CreateSystemConstant(ObjectName($2, ObjectType.SystemConstant, Resources.kStrObjectTypeSystemConstant), Text($3), mObjectModule); }
    | memory_segment
    | calibration_method
    | skipped_block
    | invalid_keyword
    ;

memory_segment
    : memory_segment_begin memory_segment_items end_block     { CheckEnd("MEMORY_SEGMENT", $3); mCurrentItem = mModule; }
    ;

memory_segment_begin
    : T_BEGIN T_MEMORY_SEGMENT name string program_type memory_type memory_location number number
      integer integer integer integer integer
        {
            mMemorySegment = DatabaseFactory.CreateMemorySegment(ObjectName($3, ObjectType.MemorySegment, Resources.kStrObjectTypeMemorySegment), false, mObjectModule);
            mCurrentItem = mMemorySegment;
            mMemorySegment.Comment = Text($4);
            mMemorySegment.ProgramType = ToProgramType($5);
            mMemorySegment.MemoryType = ToMemoryType($6);
            mMemorySegment.MemoryLocation = ((NodeTypeKeyword)$7).Token == Tokens.T_EXTERN ? MemoryLocation.Extern : MemoryLocation.Intern;
            mMemorySegment.Address = UInt32($8);
            mMemorySegment.Size = UInt32($9);
            mMemorySegment.SetOffset(0, Int32($10));
            mMemorySegment.SetOffset(1, Int32($11));
            mMemorySegment.SetOffset(2, Int32($12));
            mMemorySegment.SetOffset(3, Int32($13));
            mMemorySegment.SetOffset(4, Int32($14));
        }
    ;

program_type
    : T_CALIBRATION_VARIABLES | T_CODE | T_DATA | T_EXCLUDE_FROM_FLASH | T_OFFLINE_DATA | T_RESERVED | T_SERAM
    | T_VARIABLES | T_PRG_CODE | T_PRG_DATA | T_PRG_RESERVED
    ;

memory_type
    : T_EEPROM | T_EPROM | T_FLASH | T_RAM | T_ROM | T_REGISTER | T_NOT_IN_ECU
    ;

memory_location
    : T_INTERN | T_EXTERN
    ;

memory_segment_items
    : /* empty */
    | memory_segment_items T_BEGIN T_IF_DATA    { ReadIfData(mMemorySegment.IfDataObjects); }
    ;

calibration_method
    : calibration_method_begin calibration_handles end_block  { CheckEnd("CALIBRATION_METHOD", $3); }
    ;

calibration_method_begin
    : T_BEGIN T_CALIBRATION_METHOD string number
        {
            if (System.Linq.Enumerable.Any(mModule.CalibrationMethods, method => method.Name == Text($3))) { WarningMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.MultipleCalibrationMethod, Resources.kStrMultipleCalibrationMethod, Text($3)); }
            mCalibrationMethod = DatabaseFactory.CreateCalibrationMethod(Text($3), UInt32($4), mModule);
        }
    ;

calibration_handles
    : /* empty */
    | calibration_handles calibration_handle
    ;

calibration_handle
    : T_BEGIN T_CALIBRATION_HANDLE numbers calibration_handle_text end_block
        {
            mCalibrationHandle = mCalibrationMethod.CreateCalibrationHandle($4 != null ? Text($4) : null);
            foreach (ulong handle in ((NodeTypeIntList)$3).UInt64Values)
            {
                mCalibrationHandle.AddHandle((int)handle);
            }
            CheckEnd("CALIBRATION_HANDLE", $5);
        }
    ;

calibration_handle_text
    : /* empty */               { $$ = null; }
    | T_CALIBRATION_HANDLE_TEXT string    { $$ = $2; }
    ;

/* ---------------------------------------------------------------- MOD_COMMON */

mod_common
    : mod_common_begin mod_common_items end_block   { CheckEnd("MOD_COMMON", $3); }
    ;

mod_common_begin
    : T_BEGIN T_MOD_COMMON string               { Module().ModCommonComment = Text($3); mCurrentItem = mModule; }
    ;

mod_common_items
    : /* empty */
    | mod_common_items mod_common_item
    ;

mod_common_item
    : alignment
    | T_BYTE_ORDER byte_order                   { mModule.ByteOrder = ToByteOrder($2); }
    | T_DATA_SIZE T_LONG_VALUE                  { mModule.DataSize = UInt16($2); }
    | T_DEPOSIT deposit                         { mModule.Deposit = ToDeposit($2); }
    | T_S_REC_LAYOUT T_SYMBOL                   { Deprecated($1, 160, null); }
    | invalid_keyword
    ;

alignment
    : alignment_keyword T_LONG_VALUE            { SetAlignment($1, $2); }
    ;

alignment_keyword
    : T_ALIGNMENT_BYTE | T_ALIGNMENT_WORD | T_ALIGNMENT_LONG | T_ALIGNMENT_INT64 | T_ALIGNMENT_FLOAT16_IEEE
    | T_ALIGNMENT_FLOAT32_IEEE | T_ALIGNMENT_FLOAT64_IEEE
    ;

/* ---------------------------------------------------------------- MEASUREMENT, CHARACTERISTIC, AXIS_PTS */

measurement
    : measurement_begin variable_items end_block        { CheckEnd("MEASUREMENT", $3); CheckDimensions(); }
    ;

measurement_begin
    : T_BEGIN T_MEASUREMENT name string data_type T_SYMBOL T_LONG_VALUE number number number
        {
            mMeasurement = DatabaseFactory.CreateMeasurement(ObjectName($3, ObjectType.Variable, Resources.kStrObjectTypeMeasurement), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            BeginVariable(mMeasurement);
            SetMeasurementType((IMeasurementTypedef)mMeasurement.Typedef, $5, $6, $7, $8, $9, $10);
        }
    ;

characteristic
    : characteristic_begin variable_items end_block     { CheckEnd("CHARACTERISTIC", $3); CheckAxisCount(); CheckDimensions(); }
    ;

characteristic_begin
    : T_BEGIN T_CHARACTERISTIC name string characteristic_type number T_SYMBOL number T_SYMBOL number number
        { BeginCharacteristic($3, $4, $5, $6, $7, $8, $9, $10, $11); }
    ;

characteristic_type
    : T_VALUE | T_CURVE | T_MAP | T_CUBOID | T_CUBE_4 | T_CUBE_5 | T_VAL_BLK | T_ASCII
    ;

axis_pts
    : axis_pts_begin variable_items end_block   { CheckEnd("AXIS_PTS", $3); }
    ;

axis_pts_begin
    : T_BEGIN T_AXIS_PTS name string number T_SYMBOL T_SYMBOL number T_SYMBOL T_LONG_VALUE number number
        {
            mAxisPts = DatabaseFactory.CreateAxisPts(ObjectName($3, ObjectType.Variable, Resources.kStrObjectTypeAxisPts), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            BeginVariable(mAxisPts);
            mAxisPts.Address = UInt32($5);
            SetAxisPtsType((IAxisPtsTypedef)mAxisPts.Typedef, $6, $7, $8, $9, $10, $11, $12);
        }
    ;

axis_descr
    : axis_descr_begin variable_items end_block { CheckEnd("AXIS_DESCR", $3); CheckAxisKeywords(); mAxisDescription = null; }
    ;

axis_descr_begin
    : T_BEGIN T_AXIS_DESCR axis_type T_SYMBOL T_SYMBOL T_LONG_VALUE number number
        { BeginAxisDescription($3, $4, $5, $6, $7, $8); }
    ;

axis_type
    : T_STD_AXIS | T_FIX_AXIS | T_COM_AXIS | T_RES_AXIS | T_CURVE_AXIS
    ;

/* The optional parameters of MEASUREMENT, CHARACTERISTIC, AXIS_PTS and AXIS_DESCR. Those of the type go to
   the axis description inside AXIS_DESCR, else to the object's type. */
variable_items
    : /* empty */
    | variable_items variable_item
    ;

variable_item
    : T_ADDRESS_TYPE address_type               { Once($1); SetAddressType(ToAddressType($2)); }
    | annotation
    | T_ARRAY_SIZE T_LONG_VALUE                 { Once($1); Deprecated($1, 160, "MATRIX_DIM"); AddDimension($2); }
    | T_AXIS_PTS_REF T_SYMBOL                   { Once($1); SetAxisReference($2); }
    | axis_descr
    | bit_operation
    | T_BIT_MASK T_LONG_VALUE                   { Once($1); Typedef().BitMask = UInt64($2); }
    | T_BYTE_ORDER byte_order                   { Once($1); Typedef().LocalByteOrder = ToByteOrder($2); }
    | T_CALIBRATION_ACCESS calibration_access   { Once($1); SetAccess(ToCalibrationAccess($2)); }
    | T_COMPARISON_QUANTITY T_SYMBOL            { Once($1); if (mCurrentItem is ICurve curve) { curve.ComparisonQuantityName = Text($2); } }
    | T_CURVE_AXIS_REF T_SYMBOL                 { Once($1); SetAxisReference($2); }
    | dependent_characteristic
    | T_DEPOSIT deposit                         { Once($1); if (Typedef() is IAxisProperties a) { a.Deposit = ToDeposit($2); } }
    | T_DISCRETE                                { Once($1); if (mTypedefTarget is IMeasurementTypedef m) { m.Discrete = true; } else if (mTypedefTarget is ICharacteristicTypedef c) { c.Discrete = true; } }
    | T_DISPLAY_IDENTIFIER T_SYMBOL             { Once($1); Variable().DisplayIdentifier = Text($2); }
    | T_ECU_ADDRESS number                      { Once($1); Variable().Address = UInt32($2); }
    | T_ECU_ADDRESS_EXTENSION integer           { Once($1); Variable().HasAddressExtension = true; Variable().AddressExtension = Int16($2); }
    | T_ENCODING encoding                       { Once($1); if (mTypedefTarget is IAsciiTypedef a) { a.Encoding = ToEncoding($2); } }
    | T_ERROR_MASK T_LONG_VALUE                 { Once($1); if (mTypedefTarget is IMeasurementTypedef m) { m.ErrorMask = UInt64($2); } }
    | T_EXTENDED_LIMITS number number           { Once($1); if (Typedef() is ICalibrationTypedef t) { t.HasExtendedLimits = true; t.ExtendedMin = Double($2); t.ExtendedMax = Double($3); } }
    | T_FIX_AXIS_PAR number number T_LONG_VALUE { Once($1); SetFixAxis(true, Double($2), System.Math.Pow(2, Double($3)), Int32($4)); }
    | T_FIX_AXIS_PAR_DIST number number T_LONG_VALUE    { Once($1); SetFixAxis(true, Double($2), Double($3), Int32($4)); }
    | fix_axis_par_list
    | T_FORMAT string                           { Once($1); Typedef().HasFormat = true; Typedef().Format = Format($2); }
    | function_list
    | T_GUARD_RAILS                             { Once($1); SetGuardRails(); }
    | T_BEGIN T_IF_DATA                         { ReadIfData(Variable().IfDataObjects); }
    | T_LAYOUT index_mode                       { Once($1); SetIndexMode(ToIndexMode($2)); }
    | map_list
    | T_MATRIX_DIM dimensions                   { Once($1); }
    | T_MAX_GRAD number                         { Once($1); mAxisDescription.HasMaxGrad = true; mAxisDescription.MaxGrad = Double($2); }
    | T_MAX_REFRESH T_LONG_VALUE T_LONG_VALUE   { Once($1); Variable().HasMaxRefresh = true; Variable().MaxRefreshCse = UInt16($2); Variable().MaxRefreshRate = UInt32($3); }
    | T_MODEL_LINK string                       { Once($1); Variable().ModelLink = Text($2); }
    | T_MONOTONY monotony                       { Once($1); if (Typedef() is IAxisProperties a) { a.Monotony = ToMonotony($2); } }
    | T_NUMBER T_LONG_VALUE                     { Once($1); if (mTypedefTarget is IAsciiTypedef a) { a.Length = UInt16($2); } else { AddDimension($2); } }
    | T_PHYS_UNIT string                        { Once($1); Typedef().HasPhysUnit = true; Typedef().PhysUnit = Text($2); }
    | T_READ_ONLY                               { Once($1); SetAccess(CalibrationAccess.ReadOnly); }
    | T_READ_WRITE                              { Once($1); if (mCurrentItem is IInstance instance) { instance.ReadWrite = true; } else { mMeasurement.Writable = true; } }
    | overwrite
    | T_REF_MEMORY_SEGMENT T_SYMBOL             { Once($1); Variable().MemorySegmentName = Text($2); }
    | T_STEP_SIZE number                        { Once($1); if (Typedef() is ICalibrationTypedef t) { t.HasStepSize = true; t.StepSize = Double($2); } }
    | T_SYMBOL_LINK string integer              { Once($1); Variable().SymbolName = Text($2); Variable().SymbolOffset = Int32($3); }
    | virtual
    | virtual_characteristic
    | invalid_keyword
    ;

dimensions
    : T_LONG_VALUE                              { AddDimension($1); }
    | dimensions T_LONG_VALUE                   { AddDimension($2); }
    ;

annotation
    : annotation_begin annotation_items end_block   { CheckEnd("ANNOTATION", $3); }
    ;

annotation_begin
    : T_BEGIN T_ANNOTATION                      { mAnnotation = Annotations().CreateAnnotation(string.Empty, string.Empty); }
    ;

annotation_items
    : /* empty */
    | annotation_items T_ANNOTATION_LABEL string    { mAnnotation.Label = Text($3); }
    | annotation_items T_ANNOTATION_ORIGIN string   { mAnnotation.Origin = Text($3); }
    | annotation_items T_BEGIN T_ANNOTATION_TEXT annotation_text end_block  { CheckEnd("ANNOTATION_TEXT", $5); }
    ;

annotation_text
    : /* empty */
        {
            if (System.Linq.Enumerable.Any(mAnnotation.TextLines)) { WarningMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.MultipleUseOfKeyword, Resources.kStrMultipleAnnotationText); }
        }
    | annotation_text string                    { mAnnotation.AddText(Text($2)); }
    ;

bit_operation
    : T_BEGIN T_BIT_OPERATION bit_operation_items end_block
        { mMeasurementTypedef.BitOperation = true; CheckEnd("BIT_OPERATION", $4); }
    ;

bit_operation_items
    : /* empty */
    | bit_operation_items T_LEFT_SHIFT T_LONG_VALUE     { mMeasurementTypedef.BitOperationLeftShift = UInt32($3); }
    | bit_operation_items T_RIGHT_SHIFT T_LONG_VALUE    { mMeasurementTypedef.BitOperationRightShift = UInt32($3); }
    | bit_operation_items T_SIGN_EXTEND                 { mMeasurementTypedef.BitOperationSignExtend = true; }
    ;

dependent_characteristic
    : T_BEGIN T_DEPENDENT_CHARACTERISTIC string names end_block
        {
            mCharacteristic.SetDependent(true);
            mCharacteristic.DependentFormula = Text($3);
            foreach (string name in ((NodeTypeIdentList)$4).Identifiers) { mCharacteristic.AddDependentInput(name); }
            CheckEnd("DEPENDENT_CHARACTERISTIC", $5);
        }
    ;

virtual_characteristic
    : T_BEGIN T_VIRTUAL_CHARACTERISTIC string names end_block
        {
            mCharacteristic.SetVirtual(true);
            mCharacteristic.VirtualFormula = Text($3);
            foreach (string name in ((NodeTypeIdentList)$4).Identifiers) { mCharacteristic.AddVirtualInput(name); }
            CheckEnd("VIRTUAL_CHARACTERISTIC", $5);
        }
    ;

virtual
    : T_BEGIN T_VIRTUAL names end_block
        {
            mMeasurement.SetVirtual(true);
            foreach (string name in ((NodeTypeIdentList)$3).Identifiers) { mMeasurement.AddVirtualInput(name); }
            CheckEnd("VIRTUAL", $4);
        }
    ;

function_list
    : T_BEGIN T_FUNCTION_LIST names end_block
        {
            foreach (string name in ((NodeTypeIdentList)$3).Identifiers) { Variable().AddFolderReference(name, ReferenceType.SubFunction); }
            CheckEnd("FUNCTION_LIST", $4);
        }
    ;

map_list
    : T_BEGIN T_MAP_LIST names end_block
        {
            foreach (string name in ((NodeTypeIdentList)$3).Identifiers) { (mCurrentItem as ICuboid)?.AddMapReference(name); }
            CheckEnd("MAP_LIST", $4);
        }
    ;

fix_axis_par_list
    : T_BEGIN T_FIX_AXIS_PAR_LIST fix_axis_points end_block     { Once($2); if (mAxisDescription is IFixAxis axis) { axis.Equidistant = false; } CheckEnd("FIX_AXIS_PAR_LIST", $4); }
    ;

fix_axis_points
    : /* empty */
    | fix_axis_points number                    { (mAxisDescription as IFixAxis)?.AddFixAxisPoint(Double($2)); }
    ;

/* ---------------------------------------------------------------- COMPU_METHOD */

compu_method
    : compu_method_begin compu_method_items end_block   { CheckEnd("COMPU_METHOD", $3); }
    ;

compu_method_begin
    : T_BEGIN T_COMPU_METHOD name string conversion_type string string   { BeginConversion($3, $4, $5, $6, $7); }
    ;

conversion_type
    : T_IDENTICAL | T_FORM | T_LINEAR | T_RAT_FUNC | T_TAB_INTP | T_TAB_NOINTP | T_TAB_VERB
    ;

compu_method_items
    : /* empty */
    | compu_method_items compu_method_item
    ;

compu_method_item
    : T_COEFFS number number number number number number
        {
            if (mConversionMethod is IRationalConversion rational)
            {
                rational.A = Double($2); rational.B = Double($3); rational.C = Double($4);
                rational.D = Double($5); rational.E = Double($6); rational.F = Double($7);
            }
        }
    | T_COEFFS_LINEAR number number             { if (mConversionMethod is ILinearConversion linear) { linear.Factor = Double($2); linear.Offset = Double($3); } }
    | T_COMPU_TAB_REF T_SYMBOL                  { SetTableReference($2); }
    | T_REF_UNIT T_SYMBOL                       { mConversionMethod.RefUnitName = Text($2); }
    | T_STATUS_STRING_REF T_SYMBOL              { mConversionMethod.StatusTableName = Text($2); }
    | T_BEGIN T_FORMULA string formula_inverse end_block
        {
            if (mConversionMethod is IFormulaConversion formula)
            {
                formula.Formula = Text($3);
                if ($4 != null) { formula.HasInverseFormula = true; formula.InverseFormula = Text($4); }
            }
            CheckEnd("FORMULA", $5);
        }
    | invalid_keyword
    ;

formula_inverse
    : /* empty */               { $$ = null; }
    | T_FORMULA_INV string      { $$ = $2; }
    ;

/* ---------------------------------------------------------------- COMPU_TAB, COMPU_VTAB, COMPU_VTAB_RANGE */

compu_tab
    : compu_tab_begin value_pairs compu_tab_items end_block
        {
            CheckCount(mNumericTable, mCurrentCount, System.Linq.Enumerable.Count(mNumericTable.Values), Resources.kStrInvalidNumberOvValuePairs);
            if (mNumericTable.HasDefaultValue && mNumericTable.HasDefaultNumeric) { WarningMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.AmbiguousInformation, Resources.kStrAmbiguousDefaultValue, mNumericTable.Name); }
            CheckEnd("COMPU_TAB", $4);
        }
    ;

compu_tab_begin
    : T_BEGIN T_COMPU_TAB name string conversion_type T_LONG_VALUE
        {
            mNumericTable = DatabaseFactory.CreateNumericTable(ObjectName($3, ObjectType.ConversionTable, Resources.kStrObjectTypeConversionTable), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            mCurrentItem = mNumericTable;
            mNumericTable.Interpolation = ((NodeTypeKeyword)$5).Token == Tokens.T_TAB_INTP;
            mCurrentCount = $6;
        }
    ;

value_pairs
    : /* empty */
    | value_pairs number number                 { mNumericTable.CreateValPair(Double($2), Double($3)); }
    ;

compu_tab_items
    : /* empty */
    | compu_tab_items T_DEFAULT_VALUE string    { mNumericTable.HasDefaultValue = true; mNumericTable.DefaultValue = Text($3); }
    | compu_tab_items T_DEFAULT_VALUE_NUMERIC number    { mNumericTable.HasDefaultNumeric = true; mNumericTable.DefaultNumeric = Double($3); }
    ;

compu_vtab
    : compu_vtab_begin verbal_pairs default_value end_block
        {
            if ($3 != null) { mVerbalTable.HasDefaultValue = true; mVerbalTable.DefaultValue = Text($3); }
            CheckCount(mVerbalTable, mCurrentCount, System.Linq.Enumerable.Count(mVerbalTable.Values), Resources.kStrInvalidNumberOvValuePairs);
            CheckEnd("COMPU_VTAB", $4);
        }
    ;

compu_vtab_begin
    : T_BEGIN T_COMPU_VTAB name string conversion_type T_LONG_VALUE
        {
            mVerbalTable = DatabaseFactory.CreateVerbalTable(ObjectName($3, ObjectType.ConversionTable, Resources.kStrObjectTypeConversionTable), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            mCurrentItem = mVerbalTable;
            mCurrentCount = $6;
        }
    ;

verbal_pairs
    : /* empty */
    | verbal_pairs number string                { mVerbalTable.CreateValPair(Double($2), Text($3)); }
    ;

default_value
    : /* empty */               { $$ = null; }
    | T_DEFAULT_VALUE string    { $$ = $2; }
    ;

compu_vtab_range
    : compu_vtab_range_begin verbal_triples default_value end_block
        {
            if ($3 != null) { mVerbalRangeTable.HasDefaultValue = true; mVerbalRangeTable.DefaultValue = Text($3); }
            CheckCount(mVerbalRangeTable, mCurrentCount, System.Linq.Enumerable.Count(mVerbalRangeTable.Values), Resources.kStrInvalidNumberOfValueTriples);
            CheckEnd("COMPU_VTAB_RANGE", $4);
        }
    ;

compu_vtab_range_begin
    : T_BEGIN T_COMPU_VTAB_RANGE name string T_LONG_VALUE
        {
            mVerbalRangeTable = DatabaseFactory.CreateVerbalRangeTable(ObjectName($3, ObjectType.ConversionTable, Resources.kStrObjectTypeConversionTable), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            mCurrentItem = mVerbalRangeTable;
            mCurrentCount = $5;
        }
    ;

verbal_triples
    : /* empty */
    | verbal_triples number number string
        {
            if (Double($2) > Double($3)) { WarningMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.InconsistentTable, Resources.kStrTableMinGreaterThanMax, mVerbalRangeTable.Name); }
            mVerbalRangeTable.CreateValPair(Double($2), Double($3), Text($4));
        }
    ;

/* ---------------------------------------------------------------- GROUP, FUNCTION, FRAME */

folder
    : folder_begin folder_items end_block       { CheckEnd(mCurrentItem is IGroup ? "GROUP" : mCurrentItem is IFunction ? "FUNCTION" : "FRAME", $3); }
    ;

folder_begin
    : T_BEGIN T_GROUP name string           { mGroup = DatabaseFactory.CreateGroup(ObjectName($3, ObjectType.Group, Resources.kStrObjectTypeGroup), Text($4), Lexer.PartialDatabaseIndex, mObjectModule); mCurrentItem = mGroup; }
    | T_BEGIN T_FUNCTION name string        { mFunction = DatabaseFactory.CreateFunction(ObjectName($3, ObjectType.Function, Resources.kStrObjectTypeFunction), Text($4), Lexer.PartialDatabaseIndex, mObjectModule); mCurrentItem = mFunction; }
    | T_BEGIN T_FRAME name string T_LONG_VALUE number
        {
            mFrame = DatabaseFactory.CreateFrame(ObjectName($3, ObjectType.Frame, Resources.kStrObjectTypeFrame), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            mCurrentItem = mFrame;
            mFrame.Unit = UInt16($5);
            mFrame.Rate = UInt32($6);
        }
    ;

folder_items
    : /* empty */
    | folder_items folder_item
    ;

folder_item
    : T_ROOT                                    { if (mCurrentItem is IGroup group) { group.IsRoot = true; } }
    | annotation
    | T_BEGIN folder_list_keyword names end_block { AddFolderReferences($2, (NodeTypeIdentList)$3); CheckEnd(Text($2), $4); }
    | T_FRAME_MEASUREMENT identifiers           { AddFolderReferences($1, (NodeTypeIdentList)$2); }
    | T_FUNCTION_VERSION string                 { if (mCurrentItem is IFunction function) { function.Version = Text($2); } }
    | T_BEGIN T_AR_COMPONENT string component_prototype end_block
        {
            if (mCurrentItem is IFunction function)
            {
                function.ComponentType = Text($3);
                function.ComponentProtoType = $4 != null ? Text($4) : null;
            }
            CheckEnd("AR_COMPONENT", $5);
        }
    | T_BEGIN T_IF_DATA                         { ReadIfData(((IFolder)mCurrentItem).IfDataObjects); }
    ;

folder_list_keyword
    : T_REF_CHARACTERISTIC | T_REF_MEASUREMENT | T_DEF_CHARACTERISTIC | T_IN_MEASUREMENT | T_OUT_MEASUREMENT
    | T_LOC_MEASUREMENT | T_SUB_GROUP | T_SUB_FUNCTION | T_FUNCTION_LIST
    ;

component_prototype
    : /* empty */                               { $$ = null; }
    | T_AR_PROTOTYPE_OF T_SYMBOL                { $$ = $2; }
    ;

/* ---------------------------------------------------------------- UNIT, USER_RIGHTS */

unit
    : unit_begin unit_items end_block           { CheckEnd("UNIT", $3); }
    ;

unit_begin
    : T_BEGIN T_UNIT name string string unit_type
        {
            if (((NodeTypeKeyword)$6).Token == Tokens.T_DERIVED) { mUnit = DatabaseFactory.CreateDerivedUnit(ObjectName($3, ObjectType.Unit, Resources.kStrObjectTypeUnit), Text($4), Lexer.PartialDatabaseIndex, mObjectModule); }
            else { mUnit = DatabaseFactory.CreateExtendedSiUnit(ObjectName($3, ObjectType.Unit, Resources.kStrObjectTypeUnit), Text($4), Lexer.PartialDatabaseIndex, mObjectModule); }
            mCurrentItem = mUnit;
            mUnit.DisplayText = Text($5);
        }
    ;

unit_type
    : T_DERIVED | T_EXTENDED_SI
    ;

unit_items
    : /* empty */
    | unit_items T_REF_UNIT T_SYMBOL            { if (mUnit is IDerivedUnit derived) { derived.RefUnitName = Text($3); } }
    | unit_items T_UNIT_CONVERSION number number    { if (mUnit is IDerivedUnit derived) { derived.Gradient = Double($3); derived.Offset = Double($4); } }
    | unit_items T_SI_EXPONENTS integer integer integer integer integer integer integer
        {
            if (mUnit is IExtendedSiUnit si)
            {
                si.Length = Int16($3); si.Mass = Int16($4); si.Time = Int16($5); si.ElectricCurrent = Int16($6);
                si.Temperature = Int16($7); si.AmountOfSubstance = Int16($8); si.LuminousIntensity = Int16($9);
            }
        }
    ;

user_rights
    : user_rights_begin user_rights_items end_block     { CheckEnd("USER_RIGHTS", $3); }
    ;

user_rights_begin
    : T_BEGIN T_USER_RIGHTS name            { mUserRights = DatabaseFactory.CreateUserRights(ObjectName($3, ObjectType.UserRights, Resources.kStrObjectTypeUserRights), Lexer.PartialDatabaseIndex, mObjectModule); mCurrentItem = mUserRights; }
    ;

user_rights_items
    : /* empty */
    | user_rights_items T_READ_ONLY             { mUserRights.ReadOnly = true; }
    | user_rights_items T_BEGIN T_REF_GROUP names end_block
        {
            foreach (string name in ((NodeTypeIdentList)$4).Identifiers) { mUserRights.AddGroupRef(name); }
            CheckEnd("REF_GROUP", $5);
        }
    ;

/* ---------------------------------------------------------------- VARIANT_CODING */

variant_coding
    : T_BEGIN T_VARIANT_CODING variant_coding_items end_block   { CheckEnd("VARIANT_CODING", $4); }
    ;

variant_coding_items
    : /* empty */
    | variant_coding_items variant_coding_item
    ;

variant_coding_item
    : T_VAR_SEPARATOR string                    { Module().VariantSeparator = Text($2); }
    | T_VAR_NAMING T_NUMERIC
    | T_VAR_NAMING T_ALPHA
    | var_criterion_begin identifiers var_criterion_items end_block
        {
            foreach (string name in ((NodeTypeIdentList)$2).Identifiers) { mVariantCriterion.AddVariant(name, mVariantCriterion.VariantCount); }
            CheckEnd("VAR_CRITERION", $4);
        }
    | T_BEGIN T_VAR_FORBIDDEN_COMB names end_block
        {
            mForbiddenComb = DatabaseFactory.CreateForbiddenCombination(Module());
            var names = System.Linq.Enumerable.ToList(((NodeTypeIdentList)$3).Identifiers);
            for (int i = 0; i + 1 < names.Count; i += 2) { mForbiddenComb.AddCombination(names[i], names[i + 1]); }
            CheckEnd("VAR_FORBIDDEN_COMB", $4);
        }
    | T_BEGIN T_VAR_CHARACTERISTIC T_SYMBOL names var_address end_block
        {
            IVariantCharacteristic characteristic = DatabaseFactory.CreateVariantCharacteristic(Text($3), Module());
            foreach (string name in ((NodeTypeIdentList)$4).Identifiers) { characteristic.AddCriterionReference(name); }
            if ($5 != null) { foreach (ulong address in ((NodeTypeIntList)$5).UInt64Values) { characteristic.AddAddress((uint)address); } }
            CheckEnd("VAR_CHARACTERISTIC", $6);
        }
    ;

var_criterion_begin
    : T_BEGIN T_VAR_CRITERION name string
        { mVariantCriterion = DatabaseFactory.CreateVariantCriterion(ObjectName($3, ObjectType.VariantCriterion, Resources.kStrObjectTypeCriterion), Text($4), Lexer.PartialDatabaseIndex, mObjectModule); mCurrentItem = mVariantCriterion; }
    ;

var_criterion_items
    : /* empty */
    | var_criterion_items T_VAR_MEASUREMENT T_SYMBOL                { SetSelector($3, ReferenceType.RefMeasurement); }
    | var_criterion_items T_VAR_SELECTION_CHARACTERISTIC T_SYMBOL   { SetSelector($3, ReferenceType.RefCharacteristic); }
    ;

var_address
    : /* empty */                               { $$ = null; }
    | T_BEGIN T_VAR_ADDRESS end_block           { CheckEnd("VAR_ADDRESS", $3); $$ = null; }
    | T_BEGIN T_VAR_ADDRESS numbers end_block   { CheckEnd("VAR_ADDRESS", $4); $$ = $3; }
    ;

/* ---------------------------------------------------------------- TYPEDEF_*, INSTANCE, BLOB, TRANSFORMER */

/* The optional parameters of a TYPEDEF_MEASUREMENT, TYPEDEF_CHARACTERISTIC or TYPEDEF_AXIS are those of its object. */
typedef
    : typedef_begin variable_items end_block    { CheckEnd(Text($1), $3); CheckAxisCount(); }
    ;

typedef_begin
    : T_BEGIN T_TYPEDEF_MEASUREMENT name string data_type T_SYMBOL T_LONG_VALUE number number number
        {
            CheckVersion($2, 170);
            mMeasurementTypedef = DatabaseFactory.CreateMeasurementTypedef(ObjectName($3, ObjectType.Typedef, Resources.kStrObjectTypeTypedef), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            BeginTypedef(mMeasurementTypedef);
            SetMeasurementType(mMeasurementTypedef, $5, $6, $7, $8, $9, $10);
            $$ = $2;
        }
    | T_BEGIN T_TYPEDEF_CHARACTERISTIC name string characteristic_type T_SYMBOL number T_SYMBOL number number
        { CheckVersion($2, 170); BeginCharacteristicTypedef($3, $4, $5, $6, $7, $8, $9, $10); $$ = $2; }
    | T_BEGIN T_TYPEDEF_AXIS name string T_SYMBOL T_SYMBOL number T_SYMBOL T_LONG_VALUE number number
        {
            CheckVersion($2, 170);
            mAxisPtsTypedef = DatabaseFactory.CreateAxisPtsTypedef(ObjectName($3, ObjectType.Typedef, Resources.kStrObjectTypeTypedef), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            BeginTypedef(mAxisPtsTypedef);
            SetAxisPtsType(mAxisPtsTypedef, $5, $6, $7, $8, $9, $10, $11);
            $$ = $2;
        }
    ;

typedef_structure
    : typedef_structure_begin structure_items end_block     { CheckEnd(Text($1), $3); }
    ;

typedef_structure_begin
    : T_BEGIN T_TYPEDEF_BLOB name string number
        {
            CheckVersion($2, 170);
            mBlobTypedef = DatabaseFactory.CreateBlobTypedef(ObjectName($3, ObjectType.Typedef, Resources.kStrObjectTypeTypedef), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            BeginTypedef(mBlobTypedef);
            mBlobTypedef.Size = UInt32($5);
            $$ = $2;
        }
    | T_BEGIN T_TYPEDEF_STRUCTURE name string number
        {
            CheckVersion($2, 170);
            mStructureTypedef = DatabaseFactory.CreateStructureTypedef(ObjectName($3, ObjectType.Typedef, Resources.kStrObjectTypeTypedef), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            BeginTypedef(mStructureTypedef);
            mStructureTypedef.Size = UInt32($5);
            $$ = $2;
        }
    ;

structure_items
    : /* empty */
    | structure_items T_ADDRESS_TYPE address_type   { SetAddressType(ToAddressType($3)); }
    | structure_items T_CONSISTENT_EXCHANGE     { mStructureTypedef.ConsistentExchange = true; }
    | structure_items T_SYMBOL_TYPE_LINK string { mStructureTypedef.SymbolLink = Text($3); }
    | structure_items structure_component_begin component_items end_block
        { CheckEnd("STRUCTURE_COMPONENT", $4); mStructureComponent = null; }
    ;

structure_component_begin
    : T_BEGIN T_STRUCTURE_COMPONENT T_SYMBOL T_SYMBOL number
        {
            mStructureComponent = mStructureTypedef.CreateStructureComponent(Text($3), Text($4));
            mStructureComponent.AddressOffset = UInt32($5);
        }
    ;

component_items
    : /* empty */
    | component_items T_ADDRESS_TYPE address_type   { SetAddressType(ToAddressType($3)); }
    | component_items T_LAYOUT index_mode       { SetIndexMode(ToIndexMode($3)); }
    | component_items T_MATRIX_DIM dimensions
    | component_items T_SYMBOL_TYPE_LINK string { mStructureComponent.SymbolLink = Text($3); }
    ;

instance
    : instance_begin variable_items end_block   { CheckEnd("INSTANCE", $3); }
    ;

instance_begin
    : T_BEGIN T_INSTANCE name string T_SYMBOL number
        {
            CheckVersion($2, 170);
            mInstance = DatabaseFactory.CreateInstance(ObjectName($3, ObjectType.Variable, Resources.kStrObjectTypeInstance), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            BeginVariable(mInstance);
            mInstance.TypedefName = Text($5);
            mInstance.Address = UInt32($6);
        }
    ;

overwrite
    : overwrite_begin overwrite_items end_block { CheckEnd("OVERWRITE", $3); }
    ;

overwrite_begin
    : T_BEGIN T_OVERWRITE T_SYMBOL T_LONG_VALUE
        {
            if (System.Linq.Enumerable.Any(mInstance.Overwrites, item => item.Name == Text($3) && item.AxisNumber == UInt16($4))) { WarningMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.MultipleUseOfKeyword, Resources.kStrMultipleUseOverwrite); }
            mOverwrite = mInstance.CreateOverwrite(Text($3), (byte)UInt16($4));
        }
    ;

overwrite_items
    : /* empty */
    | overwrite_items T_CONVERSION T_SYMBOL     { mOverwrite.ConversionName = Reference($3, "NO_COMPU_METHOD"); }
    | overwrite_items T_EXTENDED_LIMITS number number   { mOverwrite.ExtendedMin = Double($3); mOverwrite.ExtendedMax = Double($4); }
    | overwrite_items T_FORMAT string           { mOverwrite.Format = Format($3); }
    | overwrite_items T_INPUT_QUANTITY T_SYMBOL { mOverwrite.InputQuantityName = Reference($3, "NO_INPUT_QUANTITY"); }
    | overwrite_items T_LIMITS number number    { mOverwrite.MinValue = Double($3); mOverwrite.MaxValue = Double($4); }
    | overwrite_items T_MONOTONY monotony       { mOverwrite.Monotony = ToMonotony($3); }
    | overwrite_items T_PHYS_UNIT string        { mOverwrite.PhysUnit = Text($3); }
    ;

blob
    : blob_begin variable_items end_block       { CheckEnd("BLOB", $3); }
    ;

blob_begin
    : T_BEGIN T_BLOB name string number number
        {
            CheckVersion($2, 170);
            mBlob = DatabaseFactory.CreateBlob(ObjectName($3, ObjectType.Variable, Resources.kStrObjectBlob), Text($4), Lexer.PartialDatabaseIndex, mObjectModule);
            BeginVariable(mBlob);
            mBlob.Address = UInt32($5);
            ((IBlobTypedef)mBlob.Typedef).Size = UInt32($6);
        }
    ;

transformer
    : transformer_begin transformer_items end_block     { CheckEnd("TRANSFORMER", $3); }
    ;

transformer_begin
    : T_BEGIN T_TRANSFORMER name string string string T_LONG_VALUE transformer_trigger T_SYMBOL
        {
            CheckVersion($2, 170);
            mTransformer = DatabaseFactory.CreateTransformer(ObjectName($3, ObjectType.Transformer, Resources.kStrObjectTypeTransformer), Lexer.PartialDatabaseIndex, mObjectModule);
            mCurrentItem = mTransformer;
            mTransformer.Version = Text($4);
            mTransformer.Executable32Bit = Text($5);
            mTransformer.Executable64Bit = Text($6);
            mTransformer.Timeout = UInt32($7);
            mTransformer.Trigger = ((NodeTypeKeyword)$8).Token == Tokens.T_ON_CHANGE ? TransformerTrigger.OnChange : TransformerTrigger.OnUserRequest;
            mTransformer.InverseTransformer = Reference($9, "NO_INVERSE_TRANSFORMER");
        }
    ;

transformer_trigger
    : T_ON_CHANGE | T_ON_USER_REQUEST
    ;

transformer_items
    : /* empty */
    | transformer_items T_BEGIN T_TRANSFORMER_IN_OBJECTS names end_block
        {
            foreach (string name in ((NodeTypeIdentList)$4).Identifiers) { mTransformer.AddInputVariable(name); }
            CheckEnd("TRANSFORMER_IN_OBJECTS", $5);
        }
    | transformer_items T_BEGIN T_TRANSFORMER_OUT_OBJECTS names end_block
        {
            foreach (string name in ((NodeTypeIdentList)$4).Identifiers) { mTransformer.AddOutputVariable(name); }
            CheckEnd("TRANSFORMER_OUT_OBJECTS", $5);
        }
    ;

/* ---------------------------------------------------------------- RECORD_LAYOUT */

record_layout
    : record_layout_begin record_layout_items end_block { CheckEnd("RECORD_LAYOUT", $3); }
    ;

record_layout_begin
    : T_BEGIN T_RECORD_LAYOUT name
        {
            mRecordLayout = DatabaseFactory.CreateRecordLayout(ObjectName($3, ObjectType.RecordLayout, Resources.kStrObjectTypeRecordLayout), string.Empty, Lexer.PartialDatabaseIndex, mObjectModule);
            mCurrentItem = mRecordLayout;
        }
    ;

record_layout_items
    : /* empty */
    | record_layout_items record_layout_item
    ;

record_layout_item
    : T_FNC_VALUES T_LONG_VALUE data_type index_mode address_type   { AddComponent($1, $2, $3, null, ToIndexMode($4), ToAddressType($5)); }
    | axis_points_keyword T_LONG_VALUE data_type index_order address_type   { AddComponent($1, $2, $3, null, ToIndexMode($4), ToAddressType($5)); }
    | T_AXIS_RESCALE_X T_LONG_VALUE data_type T_LONG_VALUE index_order address_type   { AddComponent($1, $2, $3, $4, ToIndexMode($5), ToAddressType($6)); }
    | data_type_component T_LONG_VALUE data_type    { AddComponent($1, $2, $3, null, IndexMode.Unknown, AddressType.Direct); }
    | T_RESERVED T_LONG_VALUE data_size         { AddComponent($1, $2, $3, null, IndexMode.Unknown, AddressType.Direct); }
    | T_RESERVED T_LONG_VALUE data_type         { if (!AllowReservedWithDatatype) { ErrorMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.SyntaxError, Resources.kStrExpectedDatasize); } AddComponent($1, $2, $3, null, IndexMode.Unknown, AddressType.Direct); }
    | fix_number_keyword T_LONG_VALUE           { SetFixNumberOfAxisPoints($1, $2); }
    | alignment
    | T_STATIC_RECORD_LAYOUT                    { mRecordLayout.StaticRecordLayout = true; }
    | T_STATIC_ADDRESS_OFFSETS                  { mRecordLayout.StaticAddressOffsets = true; }
    | rescale_keyword T_LONG_VALUE data_type T_LONG_VALUE index_order address_type
        { ErrorMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.AttributeNotAllowed, Resources.kStrRescalePointsOnlyForX); }
    | no_rescale_keyword T_LONG_VALUE data_type { ErrorMessage(Vector.MCD.ASAP2.Reader.Interface.ErrorCode.AttributeNotAllowed, Resources.kStrRescalePointsOnlyForX); }
    | invalid_keyword
    ;

rescale_keyword
    : T_AXIS_RESCALE_Y | T_AXIS_RESCALE_Z | T_AXIS_RESCALE_4 | T_AXIS_RESCALE_5
    ;

no_rescale_keyword
    : T_NO_RESCALE_Y | T_NO_RESCALE_Z | T_NO_RESCALE_4 | T_NO_RESCALE_5
    ;

axis_points_keyword
    : T_AXIS_PTS_X | T_AXIS_PTS_Y | T_AXIS_PTS_Z | T_AXIS_PTS_4 | T_AXIS_PTS_5
    ;

data_type_component
    : T_IDENTIFICATION | T_NO_AXIS_PTS_X | T_NO_AXIS_PTS_Y | T_NO_AXIS_PTS_Z | T_NO_AXIS_PTS_4 | T_NO_AXIS_PTS_5
    | T_NO_RESCALE_X | T_SRC_ADDR_X | T_SRC_ADDR_Y | T_SRC_ADDR_Z | T_SRC_ADDR_4 | T_SRC_ADDR_5
    | T_RIP_ADDR_W | T_RIP_ADDR_X | T_RIP_ADDR_Y | T_RIP_ADDR_Z | T_RIP_ADDR_4 | T_RIP_ADDR_5
    | T_SHIFT_OP_X | T_SHIFT_OP_Y | T_SHIFT_OP_Z | T_SHIFT_OP_4 | T_SHIFT_OP_5
    | T_OFFSET_X | T_OFFSET_Y | T_OFFSET_Z | T_OFFSET_4 | T_OFFSET_5
    | T_DIST_OP_X | T_DIST_OP_Y | T_DIST_OP_Z | T_DIST_OP_4 | T_DIST_OP_5
    ;

fix_number_keyword
    : T_FIX_NO_AXIS_PTS_X | T_FIX_NO_AXIS_PTS_Y | T_FIX_NO_AXIS_PTS_Z | T_FIX_NO_AXIS_PTS_4 | T_FIX_NO_AXIS_PTS_5
    ;

%%
