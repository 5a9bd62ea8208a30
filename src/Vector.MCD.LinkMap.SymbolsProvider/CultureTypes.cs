namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// The languages of the linker map reader's texts.
    /// </summary>
    public static class CultureTypes
    {
        /// <summary>
        /// These values are what LanguageId holds and what InitLanguage of the readers receives.
        /// </summary>
        public enum LangDll : short
        {
            kSymbolsProviderLanguageEnglish = 0,
            kSymbolsProviderLanguageGerman = 1
        }
    }
}
