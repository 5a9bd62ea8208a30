using System.Collections.Generic;
using System.Globalization;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Updater.Interface;
using Vector.MCD.ASAP2.Updater.Properties;
using ErrorCode = Vector.MCD.ASAP2.Updater.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Updater.Internal
{
    /// <summary>
    /// Updates the address of a variable, and as the settings say its data type and conversion table, from its map symbol.
    /// </summary>
    internal class VariableUpdate
    {
        private readonly NotificationHandler mNotificationHandler;
        private readonly IUpdaterSettings mSettings;
        private readonly IMapFileProvider mMapFile;
        private readonly EnumTableHelper mEnumTableHelper;
        private readonly DatabaseHelper mDatabaseHelper;
        private readonly IUpdateCallback mUserCallback;

        internal VariableUpdate(NotificationHandler notificationHandler, IUpdaterSettings settings, IMapFileProvider mapFile,
            EnumTableHelper enumTableHelper, DatabaseHelper databaseHelper, IUpdateCallback userCallback)
        {
            mNotificationHandler = notificationHandler;
            mSettings = settings;
            mMapFile = mapFile;
            mEnumTableHelper = enumTableHelper;
            mDatabaseHelper = databaseHelper;
            mUserCallback = userCallback;
        }

        /// <summary>
        /// Sets the address of the variable to the address of its map symbol plus its symbol offset. The map symbol is the one
        /// of its symbol link, or of its name where the settings say so. A symbol that the map does not hold is reported,
        /// and the address stays (or becomes 0 with UpdateAdressToZero).
        /// </summary>
        /// <returns>true if the variable was updated</returns>
        internal bool UpdateVariable(IVariable variable, bool updateCurvesAndMaps, bool updateVariantAddresses, ICollection<string> usedMapSymbols)
        {
            string symbolName = variable.SymbolName;
            // UseObjectNamesForUpdate always replaces the symbol link with the name. The fallback
            // flag replaces it only when the link is null or empty.
            if (mSettings.UseObjectNamesForUpdate
                || (string.IsNullOrEmpty(symbolName) && mSettings.UseObjectNamesForUpdateIfNoSymbolLinkAvailable))
            {
                symbolName = variable.Name;
            }
            // With no symbol to look up, nothing is reported and the variable is left as it is.
            if (string.IsNullOrEmpty(symbolName))
            {
                return false;
            }

            IMapSymbolProvider mapSymbol = mMapFile.FindMapSymbol(symbolName);
            // A symbol the map lacks and a symbol whose address is not valid are handled the same
            // way.
            if (mapSymbol is not { AddressValid: true })
            {
                var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound3, symbolName);
                mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, variable, message);
                // The warning is raised on every call. True is returned only when a nonzero
                // address was actually reset to 0.
                if (mSettings.UpdateAdressToZero && variable.Address != 0)
                {
                    variable.Address = 0;
                    mNotificationHandler.AddModifiedItem(variable, ItemModificationType.Edit);
                    return true;
                }
                return false;
            }

            // Only symbols that were found with a valid address are recorded, so the collection
            // lists the symbols this update used.
            usedMapSymbols.Add(symbolName);
            bool updated = false;
            // Example: base 0x2000, address offset 0x100 and symbol offset 8 give 0x1F08.
            uint address = (uint)(mapSymbol.BaseAddress - mapSymbol.AddressOffset + variable.SymbolOffset);
            if (variable.Address != address)
            {
                variable.Address = address;
                updated = true;
            }

            // Runs before the conversion table step. Both steps need a value typedef and do
            // nothing for other typedefs.
            if (mSettings.UpdateDatatypes && mapSymbol.DataTypeValid && variable.Typedef is IDataValueTypedef typedef
                && typedef.DataType != mapSymbol.DataType)
            {
                mDatabaseHelper.SetVariableDataType(variable, typedef.DataType, mapSymbol.DataType, mSettings.RenameModifiedRecordLayouts);
                updated = true;
            }

            if (mSettings.UpdateConversionTables && mapSymbol.HasConversionTable && variable.Typedef is IDataValueTypedef valueTypedef)
            {
                string tableName = mEnumTableHelper.GetConversionTableName(mapSymbol, valueTypedef.Conversion, symbolName, variable.Module);
                // If the helper returns an empty name, the current conversion is kept.
                if (!string.IsNullOrEmpty(tableName) && tableName != valueTypedef.ConversionName)
                {
                    valueTypedef.ConversionName = tableName;
                    updated = true;
                }
            }

            // One Edit notification covers any mix of address, data type and conversion changes.
            if (updated)
            {
                mNotificationHandler.AddModifiedItem(variable, ItemModificationType.Edit);
            }
            return updated;
        }
    }
}
