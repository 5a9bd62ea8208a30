using Vector.MCD.LinkMap.SymbolsProvider;

namespace Vector.MCD.ASAP2Updater
{
    /// <summary>
    /// Class with a map file and the format and settings for the map file
    /// </summary>
    public class MapFile
    {
        /// <summary>
        /// The filename of the map file
        /// </summary>
        public string Path { get; }

        /// <summary>
        /// Gets or sets the format number of the map file
        /// </summary>
        public MapFormatNumber FormatNumber { get; set; }

        /// <summary>
        /// Gets or sets the format name of the map file
        /// </summary>
        public string FormatName { get; set; }

        /// <summary>
        /// Gets or sets the parsed map file
        /// </summary>
        public ILinkerMapFile LinkerMapFile { get; set; }

        /// <summary>
        /// Gets or sets the LinkerMapSettings object
        /// </summary>
        public LinkerMapSettings LinkerMapSettings { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        internal MapFile(string path, MapFormatNumber formatNumber, string formatName, LinkerMapSettings linkerMapSettings)
        {
            Path = path;
            FormatNumber = formatNumber;
            FormatName = formatName;
            // This stays null until the map file has been parsed, and GetArrayIndexTemplate relies
            // on that to choose its fallback.
            LinkerMapFile = null;
            LinkerMapSettings = linkerMapSettings;
        }

        /// <summary>
        /// Get the format to create names for accesses to array elements depending on
        /// the value of maxIndex 
        /// </summary>
        /// <param name="maxIndex">value of max index</param>
        /// <param name="indexTemplate1">output template 1</param>
        /// <param name="indexTemplate2">output template 2</param>
        internal void GetArrayIndexTemplate(uint maxIndex, out string indexTemplate1, out string indexTemplate2)
        {
            if (LinkerMapFile != null)
            {
                // GetOptionValue is passed as a delegate, so the parsed file reads the current
                // settings when it is called, not a copy.
                LinkerMapFile.GetArrayIndexTemplate(maxIndex, FormatNumber, GetOptionValue, out indexTemplate1, out indexTemplate2);
            }
            else
            {
                // Used before parsing: both templates are "[{0}]", so string.Format with index 3
                // gives "[3]", whatever maxIndex is.
                indexTemplate1 = indexTemplate2 = "[{0}]";
            }
        }

        /// <summary>
        /// Get a value for an option out of the settings 
        /// </summary>
        /// <param name="key">key of the option</param>
        internal string GetOptionValue(string key)
        {
            // LinkerMapSettings must be set before this is called.
            return LinkerMapSettings.GetValueForOption(key);
        }
    }
}
