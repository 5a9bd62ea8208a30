using System.Diagnostics.CodeAnalysis;
using Vector.MCD.ASAP2;
using Vector.MCD.ASAP2Updater.Properties;
using Vector.MCD.ASAP2ToolSet.Common;
using Vector.MCD.LinkMap.SymbolsProvider;

namespace Vector.MCD.ASAP2Updater
{
    [ExcludeFromCodeCoverage]
    internal class MapFileProvider : Vector.MCD.ASAP2.Updater.Interface.IMapFileProvider
    {
        /// <summary>
        /// Format of array indices in the map file
        /// </summary>
        internal ArrayIndexForm ArrayIndexForm { get; }

        /// <summary>
        /// Map file
        /// </summary>
        internal MapFile MapFile { get; }

        internal bool CreateMapConvTmpFile { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        internal MapFileProvider(MapFile mapFile, IniFile iniFile, ArrayIndexForm arrayIndexForm)
        {
            MapFile = mapFile;
            ArrayIndexForm = arrayIndexForm;
            // A missing key reads as 0, so the option is off unless the ini file sets a nonzero
            // value.
            CreateMapConvTmpFile = iniFile.ReadIntValue("OPTIONS", "CREATE_MAPCONV_TMP_FILE", 0) != 0;
        }

        /// <summary>
        /// Search for a symbol in the map file
        /// </summary>
        /// <param name="name">name of the symbol</param>
        public Vector.MCD.ASAP2.Updater.Interface.IMapSymbolProvider FindMapSymbol(string name)
        {
            // Gives null when there is no map file or it has not been parsed yet.
            if (MapFile?.LinkerMapFile != null)
            {
                string symbolName = name;
                var entry = MapFile.LinkerMapFile.GetEntryByName(symbolName, ArrayIndexForm);
                if (entry != null)
                {
                    // The provider passes itself along, so the symbol keeps access to the map file
                    // and index form.
                    return new MapSymbolProvider(this, entry.GetFullName(), entry.Address, entry.DataEntry, entry.Type);
                }
            }
            // Null also means the symbol was not found.
            return null;
        }
    }
}
