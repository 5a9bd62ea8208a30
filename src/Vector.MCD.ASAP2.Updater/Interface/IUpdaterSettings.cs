namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// What an update changes besides the addresses.
    /// </summary>
    public interface IUpdaterSettings
    {
        /// <summary>Look the variables up in the map by their names instead of their symbol links.</summary>
        bool UseObjectNamesForUpdate { get; set; }

        /// <summary>Look a variable without a symbol link up in the map by its name.</summary>
        bool UseObjectNamesForUpdateIfNoSymbolLinkAvailable { get; set; }

        /// <summary>Leave the variables without a symbol link alone.</summary>
        bool IgnoreObjectsWithoutLinkMapInformation { get; set; }

        bool DeleteAllAddressOffsets { get; set; }

        /// <summary>Set the address of a variable whose symbol the map does not hold to 0.</summary>
        bool UpdateAdressToZero { get; set; }

        /// <summary>Leave the virtual variables alone.</summary>
        bool SuppressUpdateOfVirtual { get; set; }

        bool UpdateConversionTables { get; set; }

        bool DeleteAddressOffsetsForChangedDataType { get; set; }

        /// <summary>Set the data type of a variable to the one of its map symbol.</summary>
        bool UpdateDatatypes { get; set; }

        /// <summary>
        /// This is a PerformanceType rather than a bool, and None is its only value.
        /// </summary>
        PerformanceType UpdateBaseDataTypes { get; set; }

        /// <summary>
        /// Uses the same PerformanceType as UpdateBaseDataTypes.
        /// </summary>
        PerformanceType UpdateBitOffsets { get; set; }

        bool CreateLinkMapReferences { get; set; }

        bool RenameModifiedRecordLayouts { get; set; }

        bool UpdateDimensions { get; set; }

        bool UpdateStructures { get; set; }
    }
}
