/*
 * Holds the reader's tolerance and parsing options as plain properties, with defaults set in the
 * parameterless constructor, a copy constructor, and conversion to and from a string-keyed
 * dictionary. FromDictionary and ToDictionary use the same 24 upper-case keys, several of which
 * differ from the property names. The default encoding is kept both as an Encoding object and as
 * its WebName in DefaultEncodingId, and SetDefaultEncoding keeps the two in step.
 * ReaderFactory.CreateReader then copies the values onto an IReader.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Vector.MCD.ASAP2.Reader.Interface
{
    public class ReaderSettings
    {
        /// <summary>
        /// Makes the code pages available: A2L files without a byte order mark are read in the ANSI code page 1252
        /// (Western European, a superset of Latin-1), as code page 0 gave on Windows.
        /// </summary>
        static ReaderSettings()
        {
            // A static constructor runs before any instance constructor, so the registration is in
            // place when the parameterless constructor calls Encoding.GetEncoding(1252) and when
            // FromDictionary resolves encoding names.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public bool AllowSpecialFormatSyntax { get; set; }
        public bool AllowIdentsStartWithDigit { get; set; }
        public bool AllowKeywordsAsSymbol { get; set; }
        public bool AllowSymbolAsString { get; set; }
        public bool AllowDifferentBlockBrackets { get; set; }
        public bool AllowSpecialProjectNoSyntax { get; set; }
        public bool AllowReservedWithDatatype { get; set; }
        public bool AllowKeywordsOfNewerVersion { get; set; }
        public bool AllowInvalidKeywords { get; set; }
        public bool AllowInvalidParameterValues { get; set; }
        public bool IgnoreUnknownIfData { get; set; }
        public bool IgnoreAml { get; set; }
        public bool SupportNestedComments { get; set; }
        public ushort PredefinedASAP2Version { get; set; }
        public string SpecialIdentCharacters { get; set; }
        public string SpecialIdentCharactersForBegin { get; set; }
        public bool SupportPureObjectList { get; set; }
        public bool IgnoreIfData { get; set; }
        public bool AvoidDuplicateNames { get; set; }
        /// <summary>
        /// Only SetDefaultEncoding keeps this in step with mDefaultEncoding; assigning it directly
        /// leaves the Encoding unchanged, and neither ReaderFactory nor ToDictionary reads it.
        /// </summary>
        public string DefaultEncodingId { get; set; }
        /// <summary>
        /// Encoding actually handed to the reader; it is null if SetDefaultEncoding was given null.
        /// </summary>
        private Encoding mDefaultEncoding;

        public Encoding GetDefaultEncoding()
        {
            return mDefaultEncoding;
        }

        /// <summary>
        /// A null encoding is accepted and yields a null DefaultEncodingId through the
        /// null-conditional access; for code page 1252 the id becomes "windows-1252".
        /// </summary>
        public void SetDefaultEncoding(Encoding encoding)
        {
            mDefaultEncoding = encoding;
            DefaultEncodingId = encoding?.WebName;
        }

        public ushort SignificantDigitsForDouble { get; set; }

        public bool UseDefaultAlignment1 { get; set; }
        public bool AllowUnresolvedReferences { get; set; }
        public bool KeepLongStrings { get; set; }

        public ReaderSettings()
        {
            SupportPureObjectList = false;

            IgnoreIfData = false;
            AllowSpecialFormatSyntax = false;
            AllowIdentsStartWithDigit = false;
            AllowKeywordsAsSymbol = false;
            AllowSymbolAsString = false;
            AllowDifferentBlockBrackets = false;
            AllowSpecialProjectNoSyntax = false;
            AllowReservedWithDatatype = false;
            AllowKeywordsOfNewerVersion = false;
            AllowInvalidKeywords = false;
            AllowInvalidParameterValues = false;
            IgnoreUnknownIfData = false;
            IgnoreAml = false;
            SupportNestedComments = false;
            // Kept when FromDictionary finds DEFAULT_ASAP2_VERSION absent or empty.
            PredefinedASAP2Version = 151;
            SpecialIdentCharacters = "";
            SpecialIdentCharactersForBegin = "";
            AvoidDuplicateNames = false;
            SetDefaultEncoding(Encoding.GetEncoding(1252));
            // Default of 12, likewise kept when SIGNIFICANT_DIGITS_FOR_DOUBLE is missing or empty.
            SignificantDigitsForDouble = 12;
            UseDefaultAlignment1 = false;
            AllowUnresolvedReferences = false;
            KeepLongStrings = false;
        }


        /// <summary>
        /// Copies every setting of other; the Encoding instance itself is shared, not cloned.
        /// Passing null throws NullReferenceException on the first property read.
        /// </summary>
        public ReaderSettings(ReaderSettings other)
        {
            SupportPureObjectList = other.SupportPureObjectList;
            IgnoreIfData = other.IgnoreIfData;
            AllowSpecialFormatSyntax = other.AllowSpecialFormatSyntax;
            AllowIdentsStartWithDigit = other.AllowIdentsStartWithDigit;
            AllowKeywordsAsSymbol = other.AllowKeywordsAsSymbol;
            AllowSymbolAsString = other.AllowSymbolAsString;
            AllowDifferentBlockBrackets = other.AllowDifferentBlockBrackets;
            AllowSpecialProjectNoSyntax = other.AllowSpecialProjectNoSyntax;
            AllowReservedWithDatatype = other.AllowReservedWithDatatype;
            AllowKeywordsOfNewerVersion = other.AllowKeywordsOfNewerVersion;
            AllowInvalidKeywords = other.AllowInvalidKeywords;
            AllowInvalidParameterValues = other.AllowInvalidParameterValues;
            IgnoreUnknownIfData = other.IgnoreUnknownIfData;
            IgnoreAml = other.IgnoreAml;
            SupportNestedComments = other.SupportNestedComments;
            PredefinedASAP2Version = other.PredefinedASAP2Version;
            SpecialIdentCharacters = other.SpecialIdentCharacters;
            SpecialIdentCharactersForBegin = other.SpecialIdentCharactersForBegin;
            AvoidDuplicateNames = other.AvoidDuplicateNames;
            // Goes through SetDefaultEncoding, so the copy's DefaultEncodingId is derived from
            // other's Encoding even if other.DefaultEncodingId was assigned a different string.
            SetDefaultEncoding(other.GetDefaultEncoding());
            SignificantDigitsForDouble = other.SignificantDigitsForDouble;
            UseDefaultAlignment1 = other.UseDefaultAlignment1;
            AllowUnresolvedReferences = other.AllowUnresolvedReferences;
            KeepLongStrings = other.KeepLongStrings;
        }

        /// <summary>
        /// Only keys present in the dictionary change a setting; absent keys keep their current
        /// values, so calling this on a new instance overlays the given keys onto the defaults.
        /// Boolean keys go through IsBool, so unrecognized text such as "on" sets the flag to false
        /// rather than leaving it unchanged, and a null value for a boolean key throws.
        /// </summary>
        public void FromDictionary(IDictionary<string,string> dictionary)
        {
            string value;
            if (dictionary.TryGetValue("IGNORE_UNKNOWN_IF_DATA", out value)) { IgnoreUnknownIfData = IsBool(value); }
            if (dictionary.TryGetValue("IGNORE_AML", out value))             { IgnoreAml            = IsBool(value); }
            if (dictionary.TryGetValue("PURE_OBJECT_LIST", out value))       { SupportPureObjectList = IsBool(value); }
            // Key names do not always match the property: DIVERSE_BLOCK_BRACKETS sets
            // AllowDifferentBlockBrackets, PROJECT_NO_WITH_VALUE sets AllowSpecialProjectNoSyntax
            // and KEYWORDS_ALL_VERSIONS sets AllowKeywordsOfNewerVersion.
            if (dictionary.TryGetValue("DIVERSE_BLOCK_BRACKETS", out value)) { AllowDifferentBlockBrackets = IsBool(value); }
            if (dictionary.TryGetValue("SPECIAL_FORMAT_SYNTAX", out value))  { AllowSpecialFormatSyntax = IsBool(value); }
            if (dictionary.TryGetValue("SYMBOL_AS_STRING", out value))       { AllowSymbolAsString = IsBool(value); }
            if (dictionary.TryGetValue("RESERVED_WITH_DATATYPE", out value)) { AllowReservedWithDatatype = IsBool(value); }
            if (dictionary.TryGetValue("IDENTS_START_WITH_DIGIT", out value)){ AllowIdentsStartWithDigit = IsBool(value); }
            if (dictionary.TryGetValue("KEYWORD_AS_SYMBOL", out value))      { AllowKeywordsAsSymbol = IsBool(value); }
            if (dictionary.TryGetValue("PROJECT_NO_WITH_VALUE", out value))  { AllowSpecialProjectNoSyntax = IsBool(value); }
            if (dictionary.TryGetValue("KEYWORDS_ALL_VERSIONS", out value))  { AllowKeywordsOfNewerVersion = IsBool(value); }
            if (dictionary.TryGetValue("INVALID_KEYWORDS", out value))       { AllowInvalidKeywords = IsBool(value); }
            if (dictionary.TryGetValue("INVALID_VALUES", out value))         { AllowInvalidParameterValues = IsBool(value); }
            if (dictionary.TryGetValue("NESTED_COMMENTS", out value))        { SupportNestedComments = IsBool(value); }
            // String keys are taken verbatim, including an empty or null value.
            if (dictionary.TryGetValue("SPECIAL_IDENT_INNER", out value))    { SpecialIdentCharacters = value; }
            if (dictionary.TryGetValue("SPECIAL_IDENT_START", out value))    { SpecialIdentCharactersForBegin = value; }
            // An empty value keeps the current version; otherwise ushort.Parse throws
            // FormatException for text such as "1.51" and OverflowException above 65535.
            if ((dictionary.TryGetValue("DEFAULT_ASAP2_VERSION", out value)) && !string.IsNullOrEmpty(value))
                                                                             { PredefinedASAP2Version = ushort.Parse(value); }
            if (dictionary.TryGetValue("IGNORE_IF_DATA", out value))       { IgnoreIfData = IsBool(value); }
            if (dictionary.TryGetValue("AVOID_DUPLICATE_NAMES", out value))  { AvoidDuplicateNames = IsBool(value); }

            if (dictionary.TryGetValue("DEFAULT_ENCODING", out value))
            {
                // The name is resolved by Encoding.GetEncoding with the registered code-page
                // provider, so a WebName such as "windows-1252" written by ToDictionary reads back
                // to the same encoding.
                SetDefaultEncoding(Encoding.GetEncoding(value));
            }
            // Same empty-value rule and parse exceptions as DEFAULT_ASAP2_VERSION.
            if ((dictionary.TryGetValue("SIGNIFICANT_DIGITS_FOR_DOUBLE", out value)) && !string.IsNullOrEmpty(value))
                                                                                { SignificantDigitsForDouble = ushort.Parse(value); }
            if (dictionary.TryGetValue("DEFAULT_ALIGNMENT_1", out value))    { UseDefaultAlignment1 = IsBool(value); }
            if (dictionary.TryGetValue("ALLOW_UNRESOLVED_REFERENCES", out value)) { AllowUnresolvedReferences = IsBool(value); }
            if (dictionary.TryGetValue("KEEP_LONG_STRINGS", out value)) { KeepLongStrings = IsBool(value); }
        }

        /// <summary>
        /// Writes all 24 keys unconditionally, overwriting existing entries through the indexer
        /// instead of failing on duplicates. Booleans become "True" or "False", which IsBool
        /// upper-cases to "TRUE" and accepts, and numbers use plain ToString, so these values read
        /// back unchanged through FromDictionary.
        /// </summary>
        public void ToDictionary(IDictionary<string,string> dictionary)
        {
            dictionary["IGNORE_UNKNOWN_IF_DATA"] = IgnoreUnknownIfData.ToString();
            dictionary["IGNORE_AML"] = IgnoreAml.ToString();
            dictionary["PURE_OBJECT_LIST"] = SupportPureObjectList.ToString();
            dictionary["IGNORE_IF_DATA"] = IgnoreIfData.ToString();
            dictionary["DIVERSE_BLOCK_BRACKETS"] = AllowDifferentBlockBrackets.ToString();
            dictionary["SPECIAL_FORMAT_SYNTAX"] = AllowSpecialFormatSyntax.ToString();
            dictionary["SYMBOL_AS_STRING"] = AllowSymbolAsString.ToString();
            dictionary["RESERVED_WITH_DATATYPE"] = AllowReservedWithDatatype.ToString();
            dictionary["IDENTS_START_WITH_DIGIT"] = AllowIdentsStartWithDigit.ToString();
            dictionary["KEYWORD_AS_SYMBOL"] = AllowKeywordsAsSymbol.ToString();
            dictionary["PROJECT_NO_WITH_VALUE"] = AllowSpecialProjectNoSyntax.ToString();
            dictionary["KEYWORDS_ALL_VERSIONS"] = AllowKeywordsOfNewerVersion.ToString();
            dictionary["INVALID_KEYWORDS"] = AllowInvalidKeywords.ToString();
            dictionary["INVALID_VALUES"] = AllowInvalidParameterValues.ToString();
            dictionary["NESTED_COMMENTS"] = SupportNestedComments.ToString();
            dictionary["SPECIAL_IDENT_INNER"] = SpecialIdentCharacters;
            dictionary["SPECIAL_IDENT_START"] = SpecialIdentCharactersForBegin;
            dictionary["DEFAULT_ASAP2_VERSION"] = PredefinedASAP2Version.ToString();
            dictionary["AVOID_DUPLICATE_NAMES"] = AvoidDuplicateNames.ToString();
            // A null encoding is written as an empty string.
            dictionary["DEFAULT_ENCODING"] = (GetDefaultEncoding() != null) ? GetDefaultEncoding().WebName : "";
            dictionary["SIGNIFICANT_DIGITS_FOR_DOUBLE"] = SignificantDigitsForDouble.ToString();
            dictionary["DEFAULT_ALIGNMENT_1"] = UseDefaultAlignment1.ToString();
            dictionary["ALLOW_UNRESOLVED_REFERENCES"] = AllowUnresolvedReferences.ToString();
            dictionary["KEEP_LONG_STRINGS"] = KeepLongStrings.ToString();
        }

        /// <summary>
        /// Case-insensitive, so "yes" becomes "YES" and returns true, while "no" or "2" return
        /// false. Upper-casing uses the invariant culture, so the result does not depend on the
        /// current culture.
        /// </summary>
        private bool IsBool(string value)
        {
            value = value.ToUpperInvariant();
            return ((value == "TRUE") || (value == "YES") || (value == "Y") || (value == "1"));
        }
    }
}
