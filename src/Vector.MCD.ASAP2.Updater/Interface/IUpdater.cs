using System.Collections.Generic;
using System.Threading;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// Updates the addresses and the related information of an ASAP2 database from a linker map file.
    /// </summary>
    public interface IUpdater
    {
        /// <summary>
        /// The items the updates touched, grouped by the kind of change.
        /// </summary>
        Dictionary<ItemModificationType, HashSet<object>> ModifiedItems { get; set; }

        IUpdaterSettings Settings { get; set; }

        CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// The names of the map symbols that the updates used.
        /// </summary>
        ICollection<string> UsedMapSymbols { get; }

        /// <summary>
        /// Updates the addresses of the variables of all modules from their map symbols.
        /// </summary>
        /// <returns>the variables that were updated</returns>
        IEnumerable<IVariable> UpdateVariables(IMapFileProvider mapFile, IDatabase database, bool updateCurvesAndMaps, bool updateVariantAddresses);

        void UpdateEpkAddresses(IDatabase database, List<string> epkSymbols, IMapFileProvider mapFile);

        void UpdateEpkAddressesUsingIfData(IDatabase database, IMapFileProvider mapFile);

        /// <summary>
        /// Reads the identifier from the memory image given by the provider.
        /// </summary>
        void UpdateEpkIdentifier(IDatabase database, IHexFileProvider hexFileProvider);

        /// <summary>
        /// Takes the identifier as given, with no memory image read.
        /// </summary>
        void UpdateEpkIdentifier(IDatabase database, string identifier);

        void UpdateMemorySegments(IDatabase database, IMapFileProvider mapFile);

        void UpdateEcuCalibrationOffset(IDatabase database, IMapFileProvider mapFile);

        void UpdateCalibrationMethods(IDatabase database, IMapFileProvider mapFile);

        void UpdateCalParamGroups(IDatabase database, IMapFileProvider mapFile);

        /// <summary>
        /// The conversion method name for the symbol's enumeration, when the original conversion
        /// does not match it.
        /// </summary>
        string GetConversionTableName(IMapSymbolProvider mapSymbol, IConversionMethod originalConversion, string mapSymbolName, IModule module);
    }
}
