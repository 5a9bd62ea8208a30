using System.Collections.Generic;
using Vector.MCD.LinkMap.SymbolsProvider;
using Vector.MCD.LinkMap.SymbolsProvider.Configuration;

namespace Vector.MCD.ASAP2Updater
{
    /// <summary>
    /// Class with all settings for the linker map file
    /// </summary>
    public class LinkerMapSettings
    {
        private readonly ILinkerMapReaderConfiguration mConfiguration;
        /// <summary>
        /// Option key to value. It starts from the configuration defaults, and FromDictionary can
        /// add keys the configuration does not know.
        /// </summary>
        private readonly Dictionary<string, string> mValues;

        /// <summary>
        /// Returns the available options for the linker map format
        /// </summary>
        public IEnumerable<string> Options
        {
            get
            {
                return mValues.Keys;
            }
        }

        /// <summary>
        /// Standard constructor with default options
        /// </summary>
        public LinkerMapSettings(ILinkerMapFileReader linkerMapReader)
        {
            mConfiguration = linkerMapReader.Configuration;
            mValues = new Dictionary<string, string>();

            // Initialize with default values
            GetDefaultValues();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LinkerMapSettings(LinkerMapSettings other, ILinkerMapFileReader linkerMapReader)
        {
            // Defaults come from the new reader's configuration, and the values of other override
            // them afterwards. Keys that exist only in other are kept as well.
            mConfiguration = linkerMapReader.Configuration;
            mValues = new Dictionary<string, string>();

            // Initialize with default values
            GetDefaultValues();

            // Override with other values
            FromDictionary(other.mValues);
        }

        /// <summary>
        /// Method to get the value for an option key
        /// </summary>
        /// <param name="option">option key</param>
        public string GetValueForOption(string option)
        {
            if (mValues.ContainsKey(option))
            {
                return mValues[option];
            }
            // Unknown keys give null rather than throwing.
            return null;
        }

        /// <summary>
        /// Method to set the value for an option key
        /// </summary>
        /// <param name="option">option key</param>        
        /// <param name="value">option value</param>
        public void SetOptionValue(string option, string value)
        {
            // Unknown keys are silently ignored here, unlike FromDictionary, which adds them.
            if (mValues.ContainsKey(option))
            {
                mValues[option] = value;
            }
        }

        /// <summary>
        /// Load all values from a dictionary
        /// </summary>
        /// <param name="dictionary">dictionary with the values</param>
        public void FromDictionary(IDictionary<string, string> dictionary)
        {
            // An existing key is overwritten and a new key is added, so this never throws on
            // duplicates.
            foreach (string option in dictionary.Keys)
            {
                if (mValues.ContainsKey(option))
                {
                    mValues[option] = dictionary[option];
                }
                else
                {
                    mValues.Add(option, dictionary[option]);
                }
            }
        }

        /// <summary>
        /// Store all values in a dictionary
        /// </summary>
        /// <param name="dictionary">target dictionary</param>
        public void ToDictionary(IDictionary<string, string> dictionary)
        {
            // The target is cleared first, so it ends up holding exactly these options and nothing
            // it had before.
            dictionary.Clear();
            foreach (string option in mValues.Keys)
            {
                dictionary.Add(option, mValues[option]);
            }
        }

        /// <summary>
        /// Assembles all options and their default values
        /// </summary>
        private void GetDefaultValues()
        {
            // Clearing means a second call discards any overridden or added values.
            mValues.Clear();

            // Get the default values from the configuration class
            if (mConfiguration != null)
            {
                // With no configuration, the option set stays empty until FromDictionary fills it.
                foreach (IOptionDescription desc in mConfiguration.OptionDescriptions)
                {
                    // If the configuration lists a key twice, the first default wins.
                    if (!mValues.ContainsKey(desc.Key))
                    {
                        mValues.Add(desc.Key, desc.DefaultValue);
                    }
                }
            }
        }
    }
}
