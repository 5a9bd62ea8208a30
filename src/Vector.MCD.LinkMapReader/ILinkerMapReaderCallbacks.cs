namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// What a map file and its format reader ask of the linker map reader while they read.
    /// </summary>
    public interface ILinkerMapReaderCallbacks
    {
        /// <summary>
        /// Settable during the read, so a format reader sees whatever value is current when it
        /// asks.
        /// </summary>
        bool SettingCollisionRename { get; set; }

        bool SettingDeactivateCompression { get; set; }

        bool HasCancelled();

        bool SetProgressValue(int progress);

        bool SetProgressInterval(int progMin, int progMax);

        bool WriteIniFile();

        bool SetSettingsDlgUserSelections(int initialFormat, bool showExpertSettings);

        bool HelpButtonPressed(uint helpId);

        /// <summary>
        /// The id is a uint here but an int in MapFileFormat, so the two must be converted.
        /// </summary>
        MapFileFormat GetFormatForId(uint formatId);
    }
}
