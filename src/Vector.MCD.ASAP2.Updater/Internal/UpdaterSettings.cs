/*
 * Holds the update settings as plain auto-properties behind IUpdaterSettings. Only the internal
 * constructor sets values: IgnoreObjectsWithoutLinkMapInformation becomes true, every other bool
 * keeps its default of false, and both PerformanceType properties are set to None.
 */
using Vector.MCD.ASAP2.Updater.Interface;

namespace Vector.MCD.ASAP2.Updater.Internal
{
    /// <summary>
    /// The settings of an update; by default the addresses of the variables with a symbol link are updated.
    /// </summary>
    internal class UpdaterSettings : IUpdaterSettings
    {
        /// <summary>
        /// Internal, so only code in this assembly creates instances; other code sees just
        /// IUpdaterSettings.
        /// </summary>
        internal UpdaterSettings()
        {
            // The only property that starts with a value other than its type's default.
            IgnoreObjectsWithoutLinkMapInformation = true;
            // None is the only member of PerformanceType, so these two assignments equal the
            // enum's default value.
            UpdateBaseDataTypes = PerformanceType.None;
            UpdateBitOffsets = PerformanceType.None;
        }

        public bool UseObjectNamesForUpdate { get; set; }
        public bool UseObjectNamesForUpdateIfNoSymbolLinkAvailable { get; set; }
        public bool IgnoreObjectsWithoutLinkMapInformation { get; set; }
        public bool DeleteAllAddressOffsets { get; set; }
        public bool UpdateAdressToZero { get; set; }
        public bool SuppressUpdateOfVirtual { get; set; }
        public bool UpdateConversionTables { get; set; }
        public bool DeleteAddressOffsetsForChangedDataType { get; set; }
        public bool UpdateDatatypes { get; set; }
        public PerformanceType UpdateBaseDataTypes { get; set; }
        public PerformanceType UpdateBitOffsets { get; set; }
        public bool CreateLinkMapReferences { get; set; }
        public bool RenameModifiedRecordLayouts { get; set; }
        public bool UpdateDimensions { get; set; }
        public bool UpdateStructures { get; set; }
    }
}
