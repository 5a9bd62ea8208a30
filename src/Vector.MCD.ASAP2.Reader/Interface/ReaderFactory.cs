/*
 * Builds the concrete IReader, an Internal.Reader bound to the given information handler, and
 * optionally pushes a ReaderSettings object onto it with one setter call per setting. The values
 * are assigned once at creation, so later changes to the ReaderSettings object do not reach a
 * reader already returned.
 */
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Reader.Internal;

namespace Vector.MCD.ASAP2.Reader.Interface
{
    public class ReaderFactory
    {
        public static string ComponentId = "ASAP2Reader";

        public static IReader CreateReader(IInformation informationHandler, 
                                           ReaderSettings settings = null)
        { 
            IReader reader = new Internal.Reader(informationHandler);

            // With null settings no setter runs, so the ReaderSettings defaults such as version
            // 151 and code page 1252 are not applied; the reader keeps whatever initial state
            // Internal.Reader gives it.
            if (settings != null)
            {
                reader.SupportPureObjectList = settings.SupportPureObjectList;
                reader.IgnoreIfData = settings.IgnoreIfData;
                reader.AllowSpecialFormatSyntax = settings.AllowSpecialFormatSyntax;
                reader.AllowIdentsStartWithDigit = settings.AllowIdentsStartWithDigit;
                reader.AllowKeywordsAsSymbol = settings.AllowKeywordsAsSymbol;
                reader.AllowSymbolAsString = settings.AllowSymbolAsString;
                reader.AllowDifferentBlockBrackets = settings.AllowDifferentBlockBrackets;
                reader.AllowSpecialProjectNoSyntax = settings.AllowSpecialProjectNoSyntax;
                reader.AllowInvalidKeywords = settings.AllowInvalidKeywords;
                reader.AllowInvalidParameterValues = settings.AllowInvalidParameterValues;
                reader.AllowReservedWithDatatype = settings.AllowReservedWithDatatype;
                reader.AllowKeywordsOfNewerVersion = settings.AllowKeywordsOfNewerVersion;
                reader.IgnoreUnknownIfData = settings.IgnoreUnknownIfData;
                reader.IgnoreAml = settings.IgnoreAml;
                reader.SupportNestedComments = settings.SupportNestedComments;
                reader.PredefinedASAP2Version = settings.PredefinedASAP2Version;
                reader.SpecialIdentCharacters = settings.SpecialIdentCharacters;
                reader.SpecialIdentCharactersForBegin = settings.SpecialIdentCharactersForBegin;
                reader.AvoidDuplicateNames = settings.AvoidDuplicateNames;
                // The encoding comes from the Encoding object, not from DefaultEncodingId, so only
                // an encoding set through SetDefaultEncoding or FromDictionary takes effect here.
                reader.DefaultEncoding = settings.GetDefaultEncoding();
                reader.SignificantDigitsForDouble = settings.SignificantDigitsForDouble;
                reader.UseDefaultAlignment1 = settings.UseDefaultAlignment1;
                reader.AllowUnresolvedReferences = settings.AllowUnresolvedReferences;
                reader.KeepLongStrings = settings.KeepLongStrings;
            }

            return reader;
        }
    }
}
