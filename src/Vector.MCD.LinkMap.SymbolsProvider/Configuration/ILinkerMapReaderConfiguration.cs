using System.Collections.Generic;

namespace Vector.MCD.LinkMap.SymbolsProvider.Configuration
{
    /// <summary>
    /// The map formats that the linker map reader supports, and the values of its options.
    /// </summary>
    public interface ILinkerMapReaderConfiguration
    {
        /// <summary>
        /// Every format the reader accepts. LinkerMapFileReader.Read rejects a format number that
        /// is not in this list.
        /// </summary>
        List<IMapFileFormat> AllMapFormats { get; }

        IEnumerable<IOptionDescription> OptionDescriptions { get; }

        /// <summary>
        /// Reads the values of the options for a map format from an INI file.
        /// </summary>
        void ReadOptionValuesFromIniFile(string iniFilePath, MapFormatNumber mapFormat);

        /// <summary>
        /// The form of array element indices for the given format, derived from the current option
        /// values.
        /// </summary>
        ArrayIndexForm GetArrayIndexForm(MapFormatNumber mapFormat);

        /// <summary>
        /// Gets the value of an option.
        /// </summary>
        /// <returns>true if the option exists</returns>
        bool GetValueForOption(string key, ref string value);
    }
}
