/*
 * Declares the contract for a reader that fills an IDatabase either from a source path or from an
 * open stream. Each Read reports success as a bool, and the path overload also returns a version
 * number. Nearly all configuration members are write-only setters; only ToleranceSettings,
 * DefaultModule and CancellationToken can be read back, so a caller must keep its own copy of any
 * flag it sets.
 */
using System;
using System.IO;
using System.Threading;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Reader.Interface
{
    public interface IReader
    {
        /// <summary>
        /// ReaderFactory never assigns this setter, nor SolveReferences,
        /// RemoveDuplicateIfDataCANapeExt, AcceptFragmentsOnly, RemoveTrailingDimensionValues1,
        /// DefaultModule, ToleranceSettings or CancellationToken, so callers set these directly on
        /// the returned reader.
        /// </summary>
        bool DemoVersion { set; }

        ReaderSettings ToleranceSettings { get; set; }

        bool AllowSpecialFormatSyntax { set; }
        bool AllowIdentsStartWithDigit { set; }
        bool AllowKeywordsAsSymbol { set; }
        bool AllowSymbolAsString { set; }
        bool AllowDifferentBlockBrackets { set; }
        bool AllowSpecialProjectNoSyntax { set; }
        bool AllowInvalidKeywords { set; }
        bool AllowInvalidParameterValues { set; }
        bool AllowReservedWithDatatype { set; }
        bool AllowKeywordsOfNewerVersion { set; }
        bool IgnoreUnknownIfData { set; }
        bool IgnoreAml { set; }
        bool SupportNestedComments { set; }
        ushort PredefinedASAP2Version { set; }
        string SpecialIdentCharacters { set; }
        string SpecialIdentCharactersForBegin { set; }
        bool SupportPureObjectList { set; }
        bool IgnoreIfData { set; }
        bool AvoidDuplicateNames { set; }
        System.Text.Encoding DefaultEncoding { set; }
        ushort SignificantDigitsForDouble { set; }
        bool RemoveDuplicateIfDataCANapeExt { set; }
        bool UseDefaultAlignment1 { set; }
        bool SolveReferences { set; }
        bool AllowUnresolvedReferences { set; }
        IModule DefaultModule { get; set; }
        bool KeepLongStrings { set; }
        bool AcceptFragmentsOnly { set; }


        // Reading functions
        bool Read(IDatabase database, string sourcePath, string programDirectory, bool keepIncludeInformation, out ushort version);
        bool Read(IDatabase database, Stream inputStream, string fileName);

        bool IsAsap2Keyword(String name);

        CancellationToken CancellationToken { get; set; }

        bool RemoveTrailingDimensionValues1 { set; }
    }
}
