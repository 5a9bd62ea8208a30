/*
 * Updates an ASAP2 database in place from a linker map file, and takes the EPK identifier text
 * from a hex image or from a given string. Each public method walks every module of the database.
 * It resolves symbol names to addresses as BaseAddress minus AddressOffset, plus any stored
 * offset, and writes the results into variables, typedefs, EPK data, memory segments, calibration
 * methods or IF_DATA values. A single notification handler is shared by this class and its
 * helpers, and it collects progress, warnings, errors and the record of modified items.
 * UpdateEpkIdentifier reads the module's current EpkAddresses, which the UpdateEpkAddresses
 * methods rewrite, so the addresses should be updated first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Updater.Interface;
using ErrorCode = Vector.MCD.ASAP2.Updater.Interface.ErrorCode;
using Vector.MCD.ASAP2.Updater.Properties;

namespace Vector.MCD.ASAP2.Updater.Internal;

/// <summary>
/// The ASAP2 database update library.
/// </summary>
internal class Updater : IUpdater
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="informationHandler">  log handler used for logging messages. </param>
    /// <param name="callback">            user callback for update progress. </param>
    internal Updater
        (IInformation informationHandler,
        IUpdateCallback callback)
    {
        // The notification handler is built first because both helpers take it, and
        // EnumTableHelper also takes the DatabaseHelper, so these three lines must keep this
        // order.
        mNotificationHandler = new NotificationHandler(informationHandler);
        mDatabaseHelper = new DatabaseHelper(mNotificationHandler);
        mEnumTableHelper = new EnumTableHelper(mNotificationHandler, mDatabaseHelper);
        mUserCallback = callback;
        // The set starts empty and this class never clears it, so symbols gathered by
        // UpdateVariables accumulate across repeated calls on the same instance.
        UsedMapSymbols = new HashSet<string>();
        // This assignment goes through the ModifiedItems setter, so it sets the handler's
        // dictionary to null rather than a field of this class.
        ModifiedItems = null;
        Settings = new UpdaterSettings();
    }

    #region Interface

    /// <summary>
    /// The dictionary is held by the notification handler, and this class reports edits to it only
    /// through AddModifiedItem. The null checks only matter if the handler were missing, and the
    /// constructor always assigns it.
    /// </summary>
    public Dictionary<ItemModificationType, HashSet<object>> ModifiedItems
    {
        get => mNotificationHandler?.ModifiedItems;
        set
        {
            if (mNotificationHandler is not null)
            {
                mNotificationHandler.ModifiedItems = value;
            }
        }
    }

    /// <summary>
    /// The caller can replace the settings. Each update method reads them when it runs, and
    /// UpdateVariables hands the current instance to its VariableUpdate.
    /// </summary>
    public IUpdaterSettings Settings { get; set; }


    /// <summary>
    /// Defaults to a token that never cancels. Only UpdateVariables checks it, and a cancellation
    /// throws OperationCanceledException part-way through, leaving the edits already made in place.
    /// </summary>
    public CancellationToken CancellationToken { get; set; }

    /// <summary>
    /// The same collection is handed to every VariableUpdate.UpdateVariable call made by
    /// UpdateVariables.
    /// </summary>
    public ICollection<string> UsedMapSymbols { get; }

    /// <summary>
    /// Runs in two passes. The first sends every variable of every module through one
    /// VariableUpdate, and the second, only when Settings.UpdateStructures is set, sends every
    /// structure typedef through one TypedefUpdate. Only variables for which UpdateVariable
    /// returned true are returned, and typedef changes are not part of the result.
    /// </summary>
    public IEnumerable<IVariable> UpdateVariables
        (IMapFileProvider mapFile,
        IDatabase database,
        bool updateCurvesAndMaps,
        bool updateVariantAddresses)
    {
        var updatedVariables = new List<IVariable>();
        // One instance serves all modules and shares the handler, settings, map file, helpers and
        // user callback.
        var variableUpdate = new VariableUpdate(mNotificationHandler, Settings, mapFile, mEnumTableHelper, mDatabaseHelper, mUserCallback);

        // iterate over all modules
        foreach (var module in database.Modules)
        {
            // Progress is reported per module: the total is this module's variable count and the
            // counter restarts at zero, so progress runs from start to end once for each module.
            var moduleVariablesCount = module.VariableCount;
            var modifiedVariable = 0;

            // iterate over all variables
            foreach (var variable in module.Variables)
            {
                // check if item was cancelled by user -> throws an exception
                CancellationToken.ThrowIfCancellationRequested();

                // call for each iterayted item, give analysed items and highest value
                mNotificationHandler.UpdateProgress(moduleVariablesCount, ref modifiedVariable);

                // UpdateProgress runs before these skip checks, so skipped variables still advance
                // the counter. A variable without a symbol name is skipped only when this setting
                // is on; otherwise it goes to UpdateVariable like any other.
                if (Settings.IgnoreObjectsWithoutLinkMapInformation && string.IsNullOrEmpty(variable.SymbolName))
                {
                    continue;
                }

                // Virtual variables are left untouched only while SuppressUpdateOfVirtual is set.
                if (Settings.SuppressUpdateOfVirtual && variable.Virtual)
                {
                    continue;
                }

                // A true result marks the variable as changed, and only those variables end up in
                // the returned list.
                if (variableUpdate.UpdateVariable(variable, updateCurvesAndMaps, updateVariantAddresses, UsedMapSymbols))
                {
                    updatedVariables.Add(variable);
                }
            }
        }

        // Structures are handled after all variables, so a cancellation during the variable pass
        // leaves every typedef unchanged.
        if (Settings.UpdateStructures)
        {
            var typedefUpdate = new TypedefUpdate(mNotificationHandler, mapFile);

            // iterate over all modules
            foreach (var module in database.Modules)
            {
                // get list of structure typedefs in database
                var structureTypedefs = module.Typedefs.OfType<IStructureTypedef>().ToList();
                // The typedef pass also reports progress per module, counting only the structure
                // typedefs of that module.
                var structureTypedefsCount = structureTypedefs.Count();
                var modifiedStructureTypdef = 0;

                // iterate over all structure typedefs
                foreach (var structureTypedef in structureTypedefs)
                {
                    // check if item was cancelled by user -> throws an exception
                    CancellationToken.ThrowIfCancellationRequested();

                    // call for each iterayted item, give analysed items and highest value
                    mNotificationHandler.UpdateProgress(structureTypedefsCount, ref modifiedStructureTypdef);

                    typedefUpdate.UpdateTypedef(structureTypedef);
                }
            }
        }

        return updatedVariables.AsEnumerable();
    }

    /// <summary>
    /// Replaces every module's EPK addresses with those of the named map symbols, in list order.
    /// For example, base 0x80001000 with AddressOffset 0x1000 gives 0x80000000. An empty list
    /// leaves each module with no EPK addresses.
    /// </summary>
    public void UpdateEpkAddresses(IDatabase database, List<string> epkSymbols, IMapFileProvider mapFile)
    {
        foreach (var module in database.Modules)
        {
            // The module is marked edited before any lookup, so it is reported as modified even
            // when no symbol is found.
            mNotificationHandler.AddModifiedItem(module, ItemModificationType.Edit);

            // The old addresses are removed first, so a symbol that is not found is simply missing
            // afterwards rather than keeping its earlier address.
            module.RemoveEpkAddresses();

            foreach (var epkSymbol in epkSymbols)
            {
                IMapSymbolProvider mapSymbol = mapFile.FindMapSymbol(epkSymbol);
                // The property pattern is false both for a null lookup result and for an invalid
                // address, so both cases lead to the warning.
                if (mapSymbol is { AddressValid: true })
                {
                    module.AddEpkAddress(mapSymbol.BaseAddress - mapSymbol.AddressOffset);
                }
                else
                {
                    var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound2, epkSymbol);
                    mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, null, message);
                }
            }
        }
    }

    /// <summary>
    /// Works like UpdateEpkAddresses, but the symbols and extra offsets come from the EPK_ADDRESS
    /// list inside the module's CANAPE_ADDRESS_UPDATE IF_DATA. A module without that entry still
    /// has its EPK addresses removed and ends up with none.
    /// </summary>
    public void UpdateEpkAddressesUsingIfData(IDatabase database, IMapFileProvider mapFile)
    {
        foreach (var module in database.Modules)
        {
            mNotificationHandler.AddModifiedItem(module, ItemModificationType.Edit);

            module.RemoveEpkAddresses();

            IIfDataList ifDataList = null;

            var ifDataObject = module.IfDataObjects.FindIfDataObject("CANAPE_ADDRESS_UPDATE");
            if (ifDataObject?.IfDataInstance is not null)
            {
                ifDataList = ifDataObject.IfDataInstance.FindChild("EPK_ADDRESS") as IIfDataList;
            }

            if (ifDataList is not null)
            {
                try
                {
                    // Each list element is read as a string symbol name at position 0 and a
                    // numeric offset at position 1. Any other layout throws an invalid cast, which
                    // lands in the catch below.
                    foreach (IIfDataInstance instance in ifDataList.ListElements)
                    {
                        var epkSymbol = ((IIfDataString)instance.ElementAt(0)).Text;
                        var epkOffset = (int)((IIfDataValue)instance.ElementAt(1)).Value;

                        IMapSymbolProvider mapSymbol = mapFile.FindMapSymbol(epkSymbol);
                        if (mapSymbol is { AddressValid: true })
                        {
                            // For example, base 0x1000, AddressOffset 0 and EPK offset 4 give
                            // 0x1004. The sum is converted to int and then to uint for
                            // AddEpkAddress.
                            var address = (int)(mapSymbol.BaseAddress - mapSymbol.AddressOffset + epkOffset);
                            module.AddEpkAddress((uint)address);
                        }
                        else
                        {
                            var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound2, epkSymbol);
                            mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.WrongAmlDescription, null, message);
                        }
                    }
                }
                catch (Exception)
                {
                    // An exception stops the rest of this module's list, but addresses already
                    // added for earlier elements stay, and the next module is still processed.
                    mNotificationHandler.ErrorMessage(ErrorType.Error,
                            ErrorCode.WrongAmlDescription,
                            null,
                            Resources.kStrIfDataAddressUpdateError1);
                }
            }
        }
    }

    /// <summary>
    /// Reads the identifier text from the hex image at each EPK address of a module and stores it
    /// in EpkString, but only when every readable address yields the same text. With a null hex
    /// provider the method does nothing.
    /// </summary>
    public void UpdateEpkIdentifier(IDatabase database, IHexFileProvider hexFileProvider)
    {
        var asciiEncoding = new ASCIIEncoding();

        if (hexFileProvider is not null)
        {
            foreach (var module in database.Modules)
            {
                var identifierValid = true;
                var identifierString = "";
                // One buffer per module is reused for all of that module's EPK addresses.
                var buffer = new byte[256];

                Parallel.For(0, 255, index => { buffer[index] = 0; });

                var setFirstEpk = true;
                foreach (var epkAddress in module.EpkAddresses)
                {
                    // An address whose 256-byte range lies outside the hex data is skipped
                    // silently. If all addresses are skipped, the identifier stays empty and the
                    // module is not changed.
                    if (!hexFileProvider.IsRangeValid(epkAddress, 256)) continue;
                    hexFileProvider.Read(ref buffer, 255, epkAddress, false /* no byte swap */);

                    // The index stays 255 when all 255 bytes read are printable, so an identifier
                    // is at most 255 characters long.
                    var index = 255;

                    // The text ends at the first byte outside 32 to 127. For example, the bytes
                    // 'A', 'B', 'C', 0 give index 3 and the string "ABC".
                    for (var i = 0; i < 255; i++)
                    {
                        // check for ended (non printable character or null character)
                        if (!IsPrintableCharacter(buffer[i]))
                        {
                            buffer[i] = 0;
                            index = i;
                            break;
                        }
                    }

                    // Decodes the whole buffer and then cuts it to the printable prefix found
                    // above.
                    var epkString = asciiEncoding.GetString(buffer).Substring(0, index);

                    // An empty identifier only produces a warning. If it is the first one read, it
                    // still becomes the reference value, so any later non-empty identifier is then
                    // reported as different.
                    if (string.IsNullOrEmpty(epkString))
                    {
                        var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrEmptyEpkIdentifier, epkAddress);
                        mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.EmptyEpkString, null, message);
                    }

                    // The first string read is the reference, and every later one must equal it.
                    if (setFirstEpk)
                    {
                        identifierString = epkString;
                        setFirstEpk = false;
                    }
                    else
                    {
                        // The comparison is ordinal and case-sensitive. On the first mismatch an
                        // error is reported, the remaining addresses are not read, and the module
                        // keeps its old EpkString.
                        if (!identifierString.Equals(epkString))
                        {
                            var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrDifferentEpkIdentifiers, identifierString, epkString);
                            mNotificationHandler.ErrorMessage(ErrorType.Error, ErrorCode.DifferentEpk, null, message);
                            identifierValid = false;
                            break;
                        }
                    }
                }

                // Only a non-empty, consistent identifier is written, and only then is the module
                // marked edited.
                if (identifierString.Length > 0 && identifierValid)
                {
                    module.EpkString = identifierString;
                    mNotificationHandler.AddModifiedItem(module, ItemModificationType.Edit);
                }
            }
        }
    }

    /// <summary>
    /// Sets the given text on every module without any check, so null or empty is stored as given,
    /// and marks each module edited.
    /// </summary>
    public void UpdateEpkIdentifier(IDatabase database, string identifier)
    {
        foreach (var module in database.Modules)
        {
            module.EpkString = identifier;
            mNotificationHandler.AddModifiedItem(module, ItemModificationType.Edit);
        }
    }

    /// <summary>
    /// For each memory segment of each module, recomputes the start address and size from map
    /// symbols and rebuilds the XCP address mappings. Symbol names and offsets come from the
    /// segment's own data first, then from the module by segment name. A segment with neither is
    /// skipped entirely, including its XCP mappings.
    /// </summary>
    public void UpdateMemorySegments(IDatabase database, IMapFileProvider mapFile)
    {
        foreach (var module in database.Modules)
        {
            foreach (var memorySegment in module.MemorySegments)
            {
                // msSymbol, msStartOffset, meSymbol, meStartOffset
                var msSymbolName = "";
                var meSymbolName = "";
                var msStartOffset = 0;
                var meStartOffset = 0;
                // check for memory segment symbol information
                var keepGoing = mDatabaseHelper.GetMapSymbolInformation(memorySegment, ref msSymbolName, ref msStartOffset, ref meSymbolName, ref meStartOffset);
                // When the segment itself yields no symbol information, the module-level lookup by
                // segment name is tried instead.
                if (!keepGoing)
                {
                    keepGoing = mDatabaseHelper.GetMemorySegmentSymbolInformation(module, memorySegment.Name, ref msSymbolName, ref msStartOffset, ref meSymbolName, ref meStartOffset);
                }

                // An empty start or end symbol name means that end of the segment is left
                // unchanged.
                if (keepGoing)
                {
                    // do update of memory segment information
                    if (msSymbolName.Length > 0)
                    {
                        IMapSymbolProvider mapSymbol = mapFile.FindMapSymbol(msSymbolName);
                        if (mapSymbol is { AddressValid: true })
                        {
                            // The start is the symbol address plus msStartOffset; for example,
                            // 0x1000 - 0 + 0x20 = 0x1020.
                            memorySegment.Address = (uint)(mapSymbol.BaseAddress - mapSymbol.AddressOffset + msStartOffset);

                            mNotificationHandler.AddModifiedItem(memorySegment, ItemModificationType.Edit);
                        }
                        else
                        {
                            var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound1, msSymbolName, memorySegment.Name);
                            mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, memorySegment, message);
                        }
                    }

                    // The size calculation uses memorySegment.Address, so the start must be
                    // updated first. If the start symbol was missing, the old address is used.
                    if (meSymbolName.Length > 0)
                    {
                        IMapSymbolProvider mapSymbol = mapFile.FindMapSymbol(meSymbolName);
                        if (mapSymbol is { AddressValid: true })
                        {
                            // The end is the end symbol's address plus meStartOffset plus that
                            // symbol's size, and Size is that end minus Address. For example, an
                            // end symbol at 0x1F00 of size 0x100 with Address 0x1000 gives Size
                            // 0x2000 - 0x1000 = 0x1000. The uint subtraction wraps if the end lies
                            // below the start.
                            var memorySegmentSize = (uint)(mapSymbol.BaseAddress - mapSymbol.AddressOffset + meStartOffset);
                            memorySegmentSize += mapSymbol.GetSize();
                            memorySegment.Size = memorySegmentSize - memorySegment.Address;

                            mNotificationHandler.AddModifiedItem(memorySegment, ItemModificationType.Edit);
                        }
                        else
                        {
                            var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound1, meSymbolName, memorySegment.Name);
                            mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, memorySegment, message);
                        }
                    }

                    // Mappings stored on the segment take precedence, and the module lookup by
                    // name is used only when the first call returns null.
                    var xcpMappings = mDatabaseHelper.GetUpdateXcpMappings(memorySegment) ?? mDatabaseHelper.GetUpdateXcpMappings(module, memorySegment.Name);
                    if (xcpMappings is not null)
                    {
                        // remove existing
                        mNotificationHandler.AddModifiedItem(memorySegment, ItemModificationType.Edit);
                        // Existing mappings are removed before the new ones are read, so after a
                        // failure below the segment keeps only the mappings added before it.
                        mDatabaseHelper.RemoveXcpAddressMapping(memorySegment);

                        // add new
                        try
                        {
                            foreach (var xcpMappingInstance in xcpMappings)
                            {
                                // Each mapping is a composition of two symbol names. An element of
                                // another type makes xcpMapping null, and the access that follows
                                // throws into the catch.
                                var xcpMapping = xcpMappingInstance as IIfDataComposition;
                                var map0 = ((IIfDataString)xcpMapping.ElementAt(0)).Text;
                                var map1 = ((IIfDataString)xcpMapping.ElementAt(1)).Text;

                                IMapSymbolProvider mapSymbol0 = mapFile.FindMapSymbol(map0);
                                IMapSymbolProvider mapSymbol1 = mapFile.FindMapSymbol(map1);
                                if (mapSymbol0 is not null && mapSymbol1 is not null &&
                                    mapSymbol0.AddressValid && mapSymbol1.AddressValid)
                                {
                                    // Both addresses are BaseAddress minus AddressOffset. The
                                    // mapping size is taken from the first symbol only.
                                    var xcpStartAddress = mapSymbol0.BaseAddress - mapSymbol0.AddressOffset;
                                    var upxStartAddress = mapSymbol1.BaseAddress - mapSymbol1.AddressOffset;
                                    var size = mapSymbol0.GetSize();

                                    mDatabaseHelper.AddXcpAddressMapping(memorySegment, xcpStartAddress, upxStartAddress, size);
                                }
                                else
                                {
                                    // Each missing symbol gets its own warning, and the mapping is
                                    // added only when both symbols resolve.
                                    if (mapSymbol0 is null || !mapSymbol0.AddressValid)
                                    {
                                        var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound1, map0, memorySegment.Name);
                                        mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, memorySegment, message);
                                    }

                                    if (mapSymbol1 is null || !mapSymbol1.AddressValid)
                                    {
                                        var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound1, map1, memorySegment.Name);
                                        mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, memorySegment, message);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // The catch covers this segment's whole mapping list, and processing
                            // continues with the next segment.
                            mNotificationHandler.ErrorMessage(ErrorType.Error,
                                    ErrorCode.WrongAmlDescription,
                                    memorySegment,
                                    Resources.kStrIfDataAddressUpdateError1);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets each module's EcuCalibrationOffset from the ECU_CALIBRATION_OFFSET entry of
    /// CANAPE_ADDRESS_UPDATE: the symbol address plus the stored offset, for example 0x2000 + 0x10
    /// = 0x2010. A missing symbol produces a warning and keeps the old value, and modules without
    /// the entry are left untouched.
    /// </summary>
    public void UpdateEcuCalibrationOffset(IDatabase database, IMapFileProvider mapFile)
    {
        foreach (var module in database.Modules)
        {
            IIfDataInstance ifDataEcuCalibrationOffset = null;

            var ifDataObject = module.IfDataObjects.FindIfDataObject("CANAPE_ADDRESS_UPDATE");
            if (ifDataObject?.IfDataInstance is not null)
            {
                ifDataEcuCalibrationOffset = ifDataObject.IfDataInstance.FindChild("ECU_CALIBRATION_OFFSET");
            }

            if (ifDataEcuCalibrationOffset is not null)
            {
                try
                {
                    // Element 0 must be a string and element 1 a value. Any other layout throws,
                    // and the catch reports one error for the module.
                    var symbol = ((IIfDataString)ifDataEcuCalibrationOffset.ElementAt(0)).Text;
                    var offset = (int)((IIfDataValue)ifDataEcuCalibrationOffset.ElementAt(1)).Value;

                    IMapSymbolProvider mapSymbol = mapFile.FindMapSymbol(symbol);
                    if (mapSymbol is { AddressValid: true })
                    {
                        module.EcuCalibrationOffset = (int)(mapSymbol.BaseAddress - mapSymbol.AddressOffset + offset);
                        mNotificationHandler.AddModifiedItem(module, ItemModificationType.Edit);
                    }
                    else
                    {
                        var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound3, symbol);
                        mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, null, message);
                    }
                }
                catch (Exception)
                {
                    mNotificationHandler.ErrorMessage(ErrorType.Error,
                            ErrorCode.WrongAmlDescription,
                            null,
                            Resources.kStrIfDataAddressUpdateError1);
                }
            }
        }
    }

    /// <summary>
    /// Adds calibration methods to each module from the CALIBRATION_METHOD list of
    /// CANAPE_ADDRESS_UPDATE. Only the AUTOSAR_SINGLE_POINTERED and InCircuit2 tags create a
    /// method, and other elements are passed over. Each new method's handle is filled with numbers
    /// resolved from map symbols and, for InCircuit2, from an optional flash section.
    /// </summary>
    public void UpdateCalibrationMethods(IDatabase database, IMapFileProvider mapFile)
    {
        foreach (var module in database.Modules)
        {
            IIfDataInstance ifDataCalibrationMethods = null;

            var ifDataObject = module.IfDataObjects.FindIfDataObject("CANAPE_ADDRESS_UPDATE");
            if (ifDataObject?.IfDataInstance is not null)
            {
                ifDataCalibrationMethods = ifDataObject.IfDataInstance.FindChild("CALIBRATION_METHOD");
            }

            if (ifDataCalibrationMethods is not null)
            {
                try
                {
                    // If the entry is not a list, the as cast gives null and the foreach throws,
                    // so the catch reports one error for the module.
                    foreach (var ifDataCalibrationMethodInstance in (ifDataCalibrationMethods as IIfDataList).ListElements)
                    {
                        // An element that is not a tagged union becomes null, and the HasElement
                        // call that follows throws. This aborts the rest of this module's list,
                        // while methods already created for earlier elements remain.
                        var ifDataCalibrationMethod = ifDataCalibrationMethodInstance as IIfDataTaggedUnion;

                        var symbol = "";
                        var memorySizeSymbol = "";
                        var symbolOffset = 0;
                        var memorySizeSymbolOffset = 0;

                        var address = 0u;
                        var size = 0u;
                        var isOriginalHexAddress = false;
                        var isFlashSection = false;

                        ICalibrationMethod calibrationMethod = null;

                        // AUTOSAR single pointered
                        if (ifDataCalibrationMethod.HasElement("AUTOSAR_SINGLE_POINTERED"))
                        {
                            // The module is marked edited as soon as the method object is created,
                            // before any symbol is resolved.
                            calibrationMethod = DatabaseFactory.CreateCalibrationMethod("AUTOSAR_SINGLE_POINTERED", 1, module);
                            mNotificationHandler.AddModifiedItem(module, ItemModificationType.Edit);

                            var ifDataAutosar = (IIfDataComposition)ifDataCalibrationMethod.ElementAt("AUTOSAR_SINGLE_POINTERED");
                            symbol = ((IIfDataString)ifDataAutosar.ElementAt(0)).Text;
                            symbolOffset = (int)((IIfDataValue)ifDataAutosar.ElementAt(1)).Value;

                            // Element 2 holds the optional parts. The path
                            // "2/ORIGINAL_POINTER_TABLE/0" addresses the pointer table symbol
                            // name, and ".../1" addresses its offset.
                            if (ifDataAutosar.ElementAt(2).HasElement("ORIGINAL_POINTER_TABLE"))
                            {
                                memorySizeSymbol = ((IIfDataString)ifDataAutosar.ElementAt("2/ORIGINAL_POINTER_TABLE/0")).Text;
                                memorySizeSymbolOffset = (int)((IIfDataValue)ifDataAutosar.ElementAt("2/ORIGINAL_POINTER_TABLE/1")).Value;
                            }
                        }
                        // in-circuit 2
                        else if (ifDataCalibrationMethod.HasElement("InCircuit2"))
                        {
                            calibrationMethod = DatabaseFactory.CreateCalibrationMethod("InCircuit", 2, module);
                            mNotificationHandler.AddModifiedItem(module, ItemModificationType.Edit);
                            // This flag causes two extra handle values to be written below.
                            isOriginalHexAddress = true;

                            var ifDataInCircuit2   = (IIfDataComposition)ifDataCalibrationMethod.ElementAt("InCircuit2");
                            symbol = ((IIfDataString)ifDataInCircuit2.ElementAt(0)).Text;
                            symbolOffset = (int)((IIfDataValue)ifDataInCircuit2.ElementAt(1)).Value;

                            if (ifDataInCircuit2.ElementAt(2).HasElement("ORIGINAL_POINTER_TABLE"))
                            {
                                memorySizeSymbol = ((IIfDataString)ifDataInCircuit2.ElementAt("2/ORIGINAL_POINTER_TABLE/0")).Text;
                                memorySizeSymbolOffset = (int)((IIfDataValue)ifDataInCircuit2.ElementAt("2/ORIGINAL_POINTER_TABLE/1")).Value;
                            }

                            // A FLASH_SECTION gives its address and size as plain values, not
                            // through map symbols.
                            if (ifDataInCircuit2.ElementAt(2).HasElement("FLASH_SECTION"))
                            {
                                address = (uint)((IIfDataValue)ifDataInCircuit2.ElementAt("2/FLASH_SECTION/0")).Value;
                                size = (uint)((IIfDataValue)ifDataInCircuit2.ElementAt("2/FLASH_SECTION/1")).Value;
                                isFlashSection = true;
                            }
                        }

                        if (calibrationMethod is not null)
                        {
                            // The handle is created with an empty name, and AddHandle appends
                            // values to it in call order.
                            var calibrationHandle = (ICalibrationHandle)calibrationMethod.CreateCalibrationHandle("");

                            // calibration location
                            var calibrationLocation = 0u;
                            uint calibrationSize = 0;

                            // When the symbol is missing, the location and size stay 0 but are
                            // still appended, so every handle of the same method kind gets the
                            // same number of values.
                            IMapSymbolProvider mapSymbol = mapFile.FindMapSymbol(symbol);
                            if (mapSymbol is { AddressValid: true })
                            {
                                calibrationLocation = (uint)(mapSymbol.BaseAddress - mapSymbol.AddressOffset + symbolOffset);
                                calibrationSize = mapSymbol.GetSize();
                            }
                            else
                            {
                                var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound4, symbol);
                                mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, null, message);
                            }
                            // Values are appended in this order: location, size, child size, then
                            // two more for InCircuit2 only, and finally the pointer table address.
                            // AUTOSAR handles therefore get four values and InCircuit2 handles
                            // six.
                            calibrationHandle.AddHandle((int)calibrationLocation);
                            calibrationHandle.AddHandle((int)calibrationSize);

                            // The third value is the child size of the symbol, or 0 when the
                            // symbol did not resolve.
                            calibrationHandle.AddHandle(mapSymbol is { AddressValid: true } ? (int)mapSymbol.GetChildSize() : 0);

                            // flash section or calibration location for in-circuit 2
                            if (isOriginalHexAddress)
                            {
                                // With a FLASH_SECTION of 0x80000000 and 0x10000, these two values
                                // are that section; without one, they repeat the location and
                                // size.
                                calibrationHandle.AddHandle((int)(isFlashSection ? address : calibrationLocation));
                                calibrationHandle.AddHandle((int)(isFlashSection ? size : calibrationSize));
                            }

                            // original pointer table address
                            if (memorySizeSymbol.Length > 0)
                            {
                                // The last value is the pointer table symbol's address plus its
                                // offset. It is written as 0 when the table is absent or its
                                // symbol is not found.
                                mapSymbol = mapFile.FindMapSymbol(memorySizeSymbol);
                                if (mapSymbol is { AddressValid: true })
                                {
                                    calibrationHandle.AddHandle((int)(mapSymbol.BaseAddress - mapSymbol.AddressOffset + memorySizeSymbolOffset));
                                }
                                else
                                {
                                    var message = string.Format(CultureInfo.CurrentCulture, Resources.kStrMapSymbolNotFound5, memorySizeSymbol);
                                    mNotificationHandler.ErrorMessage(ErrorType.Warning, ErrorCode.MapSymbolNotFound, null, message);
                                    calibrationHandle.AddHandle(0);
                                }
                            }
                            else
                            {
                                calibrationHandle.AddHandle(0);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    mNotificationHandler.ErrorMessage(ErrorType.Error,
                            ErrorCode.WrongAmlDescription,
                            null,
                            Resources.kStrIfDataAddressUpdateError1);
                }
            }
        }
    }

    /// <summary>
    /// Writes map addresses into the CAL_PARAM_GROUP list of the module's CANAPE_CAL_METHOD
    /// IF_DATA. For each group with a LINK_MAP, the symbol at LINK_MAP/0 plus the offset at
    /// LINK_MAP/4 gives an address, which is written back to LINK_MAP/1 and, if present, to
    /// ADDRESS, while SIZE receives the symbol size.
    /// </summary>
    public void UpdateCalParamGroups(IDatabase database, IMapFileProvider mapFile)
    {
        foreach (var module in database.Modules)
        {
            IIfDataInstance ifDataCalParamGroups = null;

            var ifDataObject = module.IfDataObjects.FindIfDataObject("CANAPE_CAL_METHOD");
            if (ifDataObject?.IfDataInstance is not null)
            {
                ifDataCalParamGroups = ifDataObject.IfDataInstance.FindChild("CAL_PARAM_GROUP");
            }

            if (ifDataCalParamGroups is not null)
            {
                try
                {
                    foreach (var ifDataCalParamGroupInstance in (ifDataCalParamGroups as IIfDataList).ListElements)
                    {
                        var ifDataCalParamGroup = ifDataCalParamGroupInstance as IIfDataTaggedStruct;

                        var symbol = "";
                        var offset = 0;

                        // read mandatory fields from AML data

                        if (ifDataCalParamGroup.HasElement("NAME"))
                        {
                            _ = ((IIfDataString)ifDataCalParamGroup.ElementAt("NAME")).Text;
                        }

                        // Within LINK_MAP, position 0 is read as the symbol name, position 4 as
                        // the offset, and position 1 receives the address. Positions 2 and 3 are
                        // not touched.
                        if (ifDataCalParamGroup.HasElement("LINK_MAP"))
                        {
                            symbol = ((IIfDataString)ifDataCalParamGroup.ElementAt("LINK_MAP/0")).Text;
                            offset = (int)((IIfDataValue)ifDataCalParamGroup.ElementAt("LINK_MAP/4")).Value;
                        }

                        // A group without LINK_MAP, or with an empty name, keeps its values. A
                        // symbol that is not found also keeps the old values, and unlike the other
                        // methods no warning is given here.
                        if (symbol.Length > 0)
                        {
                            IMapSymbolProvider mapSymbol = mapFile.FindMapSymbol(symbol);
                            if (mapSymbol is { AddressValid: true })
                            {
                                // For example, 0x4000 - 0 + 0x8 gives 0x4008, which is stored in
                                // LINK_MAP/1.
                                var calibrationLocation = (uint)(mapSymbol.BaseAddress - mapSymbol.AddressOffset + offset);
                                ((IIfDataValue)ifDataCalParamGroup.ElementAt("LINK_MAP/1")).Value = calibrationLocation;

                                // also update ADDRESS and SIZE if present
                                if (ifDataCalParamGroup.HasElement("ADDRESS"))
                                {
                                    ((IIfDataValue)ifDataCalParamGroup.ElementAt("ADDRESS")).Value = calibrationLocation;
                                }
                                if (ifDataCalParamGroup.HasElement("SIZE"))
                                {
                                    ((IIfDataValue)ifDataCalParamGroup.ElementAt("SIZE")).Value = mapSymbol.GetSize();
                                }
                            }
                        }

                        // The module is marked edited once per group, whether or not anything in
                        // that group changed.
                        mNotificationHandler.AddModifiedItem(module, ItemModificationType.Edit);
                    }
                }
                catch (Exception)
                {
                    mNotificationHandler.ErrorMessage(ErrorType.Error,
                            ErrorCode.WrongAmlDescription,
                            null,
                            Resources.kStrIfDataAddressUpdateError1);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when conversion table updating is off or the symbol has no table. Otherwise the
    /// EnumTableHelper supplies the name.
    /// </summary>
    public string GetConversionTableName(IMapSymbolProvider mapSymbol, IConversionMethod originalConversion, string mapSymbolName, IModule module)
    {
        if (!Settings.UpdateConversionTables || !mapSymbol.HasConversionTable) return null;
        return mEnumTableHelper.GetConversionTableName(mapSymbol, originalConversion, mapSymbolName, module);
    }

    #endregion

    #region private methods

    /// <summary>
    /// Treats bytes 32 through 127 inclusive as printable, so 0 and control bytes end the EPK text.
    /// </summary>
    private bool IsPrintableCharacter(byte candidate)
    {
        return candidate >= 32 && candidate <= 127;
    }

    #endregion

    #region private members

    /// <summary>
    /// The helpers are built in the constructor and shared by every update, and all of them report
    /// through mNotificationHandler.
    /// </summary>
    private readonly DatabaseHelper mDatabaseHelper;
    private readonly EnumTableHelper mEnumTableHelper;
    private readonly NotificationHandler mNotificationHandler;
    /// <summary>
    /// Only passed on to VariableUpdate; no other method in this class uses it.
    /// </summary>
    private readonly IUpdateCallback mUserCallback;

    #endregion
}
