/*
 * Keeps a fixed set of four reader options as key/value strings, starting from their defaults, and
 * the list of supported map formats. ReadOptionValuesFromIniFile overrides values from an INI
 * file; GetValueForOption and GetArrayIndexForm read the current values, and
 * WriteOptionValuesToIniFile writes them out again. Values persist across calls, so reading a
 * second INI file only replaces the keys it holds. The static ReadIniFile parser is also used by
 * IniFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vector.MCD.LinkMap.SymbolsProvider.Services;

namespace Vector.MCD.LinkMap.SymbolsProvider.Configuration
{
    /// <summary>
    /// The configuration of the linker map reader: its map formats and its options, read from and written to INI files.
    /// The options are read from the section of the map format (see MapFileNamings.GetSectionForMapFormat), else from [OPTIONS].
    /// </summary>
    public class LinkerMapReaderConfiguration : ILinkerMapReaderConfiguration
    {
        /// <summary>
        /// Fallback section, consulted for an option only when the map format's own section lacks
        /// its key.
        /// </summary>
        private const string kOptionsSection = "OPTIONS";

        private class OptionDescription : IOptionDescription
        {
            public OptionDescription(string key, string defaultValue)
            {
                Key = key;
                DefaultValue = defaultValue;
            }

            public string Key { get; }

            public string DefaultValue { get; }
        }

        private readonly List<IOptionDescription> mOptionDescriptions;
        private readonly Dictionary<string, string> mValues;

        /// <summary>
        /// Creates the configuration with the default values of the options.
        /// </summary>
        /// <param name="languageId">the language of the reader's texts (CultureTypes.LangDll); the texts are English</param>
        public LinkerMapReaderConfiguration(short languageId)
        {
            // The option keys are fixed here; reading an INI file looks up only these keys, so
            // other keys in a file are ignored.
            mOptionDescriptions = new List<IOptionDescription>
            {
                new OptionDescription("ELF_ARRAY_INDEX_FORM", "0"),
                new OptionDescription("OMF_ARRAY_INDEX_FORM", "0"),
                new OptionDescription("PDB_ARRAY_INDEX_FORM", "1"),
                new OptionDescription("UBROF_ARRAY_INDEX_FORM", "0")
            };
            // Values start as the defaults, and the key set never changes afterwards, since later
            // code only assigns existing keys.
            mValues = mOptionDescriptions.ToDictionary(d => d.Key, d => d.DefaultValue);

            // Every known format except Unknown, built from the two strings MapFileNamings gives
            // for it; the four IAR formats are appended after.
            AllMapFormats = MapFileNamings.GetMapFileFormats()
                .Where(f => f.Key != MapFormatNumber.Unknown)
                .Select(f => (IMapFileFormat)new MapFileFormatNet(f.Key, f.Value.Item1, f.Value.Item2))
                .ToList();
            AllMapFormats.Add(new MapFileFormatNet(MapFormatNumber.IarMapFormat12, "IAR", "IAR linker map file"));
            AllMapFormats.Add(new MapFileFormatNet(MapFormatNumber.IarAceMapFormat11, "IAR ACE", "IAR linker map file"));
            AllMapFormats.Add(new MapFileFormatNet(MapFormatNumber.IarMapFormat12_ObjF, "IAR (object file names)", "IAR linker map file"));
            AllMapFormats.Add(new MapFileFormatNet(MapFormatNumber.IarAceMapFormat11_ObjF, "IAR ACE (object file names)", "IAR linker map file"));
        }

        public List<IMapFileFormat> AllMapFormats { get; }

        public IEnumerable<IOptionDescription> OptionDescriptions => mOptionDescriptions;

        public void ReadOptionValuesFromIniFile(string iniFilePath, MapFormatNumber mapFormat)
        {
            // A missing or empty path leaves every value unchanged instead of throwing.
            if (string.IsNullOrEmpty(iniFilePath) || !File.Exists(iniFilePath))
            {
                return;
            }

            Dictionary<string, Dictionary<string, string>> sections = ReadIniFile(iniFilePath);
            string formatSection = MapFileNamings.GetSectionForMapFormat(mapFormat);
            foreach (IOptionDescription description in mOptionDescriptions)
            {
                string value;
                // For each key the format section wins, and [OPTIONS] is tried only if that
                // section or key is absent. With ELF_ARRAY_INDEX_FORM=2 in the format section and
                // =1 in [OPTIONS], the value becomes "2"; a key found in neither keeps its earlier
                // value.
                if ((sections.TryGetValue(formatSection, out var section) && section.TryGetValue(description.Key, out value))
                    || (sections.TryGetValue(kOptionsSection, out section) && section.TryGetValue(description.Key, out value)))
                {
                    mValues[description.Key] = value;
                }
            }
        }

        public ArrayIndexForm GetArrayIndexForm(MapFormatNumber mapFormat)
        {
            // Unknown keys are passed to the indexing service as null instead of throwing.
            return ArrayIndexingService.GetArrayIndexForm(mapFormat, key => mValues.TryGetValue(key, out var value) ? value : null);
        }

        public bool GetValueForOption(string key, ref string value)
        {
            // A null key returns false instead of reaching the dictionary; on false the ref value
            // is left untouched.
            if (key != null && mValues.TryGetValue(key, out var optionValue))
            {
                value = optionValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the values of the options to a section of an INI file, for the old linker map reader.
        /// </summary>
        public void WriteOptionValuesToIniFile(string iniFilePath, string section)
        {
            // The file is overwritten with only this section, then one KEY=VALUE line per option.
            var lines = new List<string> { "[" + section + "]" };
            lines.AddRange(mValues.Select(v => v.Key + "=" + v.Value));
            File.WriteAllLines(iniFilePath, lines);
        }

        /// <summary>
        /// Reads the sections of an INI file: [SECTION] lines, KEY=VALUE lines, and comments after ';'.
        /// Section and key names are compared without regard to case.
        /// </summary>
        internal static Dictionary<string, Dictionary<string, string>> ReadIniFile(string iniFilePath)
        {
            // Case-insensitive comparers make [options] and [OPTIONS] one section; keys are
            // matched the same way.
            var sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> current = null;
            foreach (string rawLine in File.ReadAllLines(iniFilePath))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string name = line.Substring(1, line.Length - 2).Trim();
                    // A repeated section header reopens the existing dictionary, so keys merge and
                    // a later duplicate key overwrites an earlier one.
                    if (!sections.TryGetValue(name, out current))
                    {
                        current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        sections.Add(name, current);
                    }
                    continue;
                }
                int separator = line.IndexOf('=');
                // Lines before the first section, lines without '=', and lines with '=' first (an
                // empty key) are dropped.
                if (current != null && separator > 0)
                {
                    string value = line.Substring(separator + 1);
                    // Only the value is cut at ';', so "KEY=1 ; note" gives "1" and no value can
                    // contain ';'.
                    int comment = value.IndexOf(';');
                    if (comment >= 0)
                    {
                        value = value.Substring(0, comment);
                    }
                    current[line.Substring(0, separator).Trim()] = value.Trim();
                }
            }
            return sections;
        }
    }
}
