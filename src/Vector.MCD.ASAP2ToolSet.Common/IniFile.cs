using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Vector.MCD.LinkMap.SymbolsProvider.Configuration;

namespace Vector.MCD.ASAP2ToolSet.Common
{
    /// <summary>
    /// The settings of an INI file. A file that does not exist holds no settings.
    /// </summary>
    internal class IniFile
    {
        private readonly Dictionary<string, Dictionary<string, string>> mSections;

        internal IniFile(string filePath)
        {
            FilePath = filePath;
            // A missing file gives empty sections, so every read returns its default.
            mSections = File.Exists(filePath)
                ? LinkerMapReaderConfiguration.ReadIniFile(filePath)
                : new Dictionary<string, Dictionary<string, string>>();
        }

        internal string FilePath { get; }

        /// <summary>
        /// Reads a number, decimal or hexadecimal with 0x.
        /// </summary>
        /// <returns>the number, or the default value if the section, the key or a number is missing</returns>
        internal uint ReadIntValue(string section, string key, int defaultValue)
        {
            if (mSections.TryGetValue(section, out var values) && values.TryGetValue(key, out string text))
            {
                // Only the prefixes "0x" and "0X" select hexadecimal, e.g. "0x1F" gives 31 and
                // "42" gives 42.
                if (text.StartsWith("0x") || text.StartsWith("0X"))
                {
                    if (uint.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint hexValue))
                    {
                        return hexValue;
                    }
                }
                else if (uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out uint value))
                {
                    return value;
                }
            }
            // The int default is reinterpreted as uint, so -1 becomes 4294967295.
            return (uint)defaultValue;
        }
    }
}
