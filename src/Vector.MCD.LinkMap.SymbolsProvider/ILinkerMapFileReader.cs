using Vector.MCD.LinkMap.SymbolsProvider.Configuration;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// Reads a linker map file in a given format.
    /// </summary>
    public interface ILinkerMapFileReader
    {
        /// <summary>
        /// The formats and the options of the reader.
        /// </summary>
        ILinkerMapReaderConfiguration Configuration { get; set; }

        /// <summary>
        /// Reads the linker map file.
        /// </summary>
        /// <returns>the file read, or null if it cannot be read</returns>
        ILinkerMapFile Read(string fullPath, MapFormatNumber mapFormat, IInformationHandler informationHandler);
    }
}
