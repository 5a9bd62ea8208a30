namespace Vector.MCD.LinkMap.SymbolsProvider.Configuration
{
    /// <summary>
    /// An option of the linker map reader.
    /// </summary>
    public interface IOptionDescription
    {
        string Key { get; }

        /// <summary>
        /// The value the option holds until an INI file sets another.
        /// </summary>
        string DefaultValue { get; }
    }
}
