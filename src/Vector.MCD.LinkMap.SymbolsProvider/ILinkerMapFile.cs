using System;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    /// <summary>
    /// The symbols of a linker map file that was read.
    /// </summary>
    public interface ILinkerMapFile
    {
        /// <summary>
        /// Finds the entry of a symbol, a structure member or an array element by its full name.
        /// </summary>
        /// <returns>the entry, or null if the map does not hold the name</returns>
        IEntry GetEntryByName(string fullEntryName, ArrayIndexForm arrayIndexForm);

        /// <summary>
        /// Gets the formats of the names of array elements for a maximum index.
        /// </summary>
        void GetArrayIndexTemplate(uint maxIndex, MapFormatNumber mapFormat, Func<string, string> getOptionValue, out string indexTemplate1, out string indexTemplate2);
    }
}
