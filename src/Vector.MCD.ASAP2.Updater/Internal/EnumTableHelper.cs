/*
 * Checks whether an ASAP2 verbal conversion table or VTAB conversion method reproduces a map
 * symbol's enumeration, and finds or creates one that does. GetConversionTableName drives the flow
 * in four steps: it checks the original conversion, then cached or existing module conversion
 * methods, then existing tables, and finally builds a verbal table and a VTAB conversion from the
 * enum pairs. Match results are memoized per table and enum-table object. Enum pairs are read once
 * per enum-table object, and the chosen method is remembered per enum-table object, so symbols
 * that share an enum reuse earlier work and created objects.
 */
using System;
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.Updater.Interface;
using ErrorCode = Vector.MCD.ASAP2.Updater.Interface.ErrorCode;
using Vector.MCD.ASAP2.Updater.Properties;

namespace Vector.MCD.ASAP2.Updater.Internal
{
    internal class EnumTableHelper
    {
        private NotificationHandler NotificationHandler { get; }
        private DatabaseHelper DatabaseHelper { get; }
        /// <summary>
        /// Two-level memo from conversion table, then enum-table object, to the match outcome;
        /// tables created here are seeded with true.
        /// </summary>
        private Dictionary <IConversionTable, Dictionary <object, bool>> ConversionTableMatches { get; }
        /// <summary>
        /// Enum value-to-text pairs read once per enum-table object; for a repeated value only the
        /// first text is kept.
        /// </summary>
        private Dictionary<object, Dictionary<double, string>> MapSymbolEnumValues { get; }
        /// <summary>
        /// Conversion method chosen or created for each enum-table object, reused by later symbols
        /// that share that object.
        /// </summary>
        private Dictionary<object, IConversionMethod> MapEnumTableConversionMethod { get; }

        internal EnumTableHelper(NotificationHandler notificationHelper, DatabaseHelper databaseHelper)
        {
            NotificationHandler = notificationHelper;
            DatabaseHelper = databaseHelper;
            ConversionTableMatches = new Dictionary<IConversionTable, Dictionary <object, bool>>();
            MapSymbolEnumValues = new Dictionary<object, Dictionary<double, string>>();
            MapEnumTableConversionMethod = new Dictionary<object, IConversionMethod>();
        }

        internal bool ConversionTableMatchesEnumDefinition(IConversionTable conversionTable, IMapSymbolProvider mapSymbol)
        {
            // Each table and enum-table pair is compared only once; later calls, including those
            // for other symbols with the same enum-table object, get the stored answer.
            if (!ConversionTableMatches.ContainsKey(conversionTable)) {
                ConversionTableMatches.Add(conversionTable, new Dictionary<object, bool>());
            }
            var checkDict = ConversionTableMatches[conversionTable];
            if (checkDict.ContainsKey(mapSymbol.EnumTableObject)) {
                return checkDict[mapSymbol.EnumTableObject];
            }
            var result = ConversionTableMatchesEnumDefinitionInternal(conversionTable, mapSymbol);
            checkDict.Add(mapSymbol.EnumTableObject, result); 
            return result;
        }

        private bool ConversionTableMatchesEnumDefinitionInternal(IConversionTable conversionTable, IMapSymbolProvider mapSymbol)
        {
            // Only verbal tables and verbal range tables can match; any other table kind falls
            // through to false.
            IVerbalTable verbalTable = conversionTable as IVerbalTable;
            IVerbalRangeTable verbalRangeTable = conversionTable as IVerbalRangeTable;
            if (verbalTable != null || verbalRangeTable != null) {
                Dictionary<double, string> enumValuePairs = null;
                if (MapSymbolEnumValues.ContainsKey(mapSymbol.EnumTableObject)) {
                    enumValuePairs = MapSymbolEnumValues[mapSymbol.EnumTableObject];
                }
                else {
                    // The dictionary is cached before it is filled, so duplicate-value errors are
                    // reported only on the first read for this enum-table object.
                    enumValuePairs = new Dictionary<double, string>();
                    MapSymbolEnumValues.Add(mapSymbol.EnumTableObject, enumValuePairs);
                    for (uint i = 0; i < mapSymbol.NumberOfEnumValuePairs; i++) {
                        double value;
                        string text;
                        mapSymbol.GetEnumValuePair(i, out value, out text);
                        // A repeated value is reported and skipped, so the first text wins and the
                        // dictionary then holds fewer entries than NumberOfEnumValuePairs.
                        if (enumValuePairs.ContainsKey(value)) {
                            string message = string.Format(Resources.kStrDuplicateEnumValue, mapSymbol.Name, value, mapSymbol.EnumTableName);
                            NotificationHandler.ErrorMessage(ErrorType.Error, ErrorCode.DuplicateEnumValue, null, message);
                        }
                        else {
                            enumValuePairs.Add(value, text);
                        }
                    }
                }
                // Pair counts must be equal, and each table entry must find its value among the
                // enum pairs with exactly the same text. Example: enum {0:OFF, 1:ON} matches a
                // table {0 OFF, 1 ON}, but not {0 OFF, 1 On}, because Equals is case-sensitive,
                // and not a three-entry table.
                if (conversionTable.NumberValuePairs == mapSymbol.NumberOfEnumValuePairs) {
                    for (uint i=0; i < conversionTable.NumberValuePairs; i++) {
                        string enumText;

                        if (verbalTable != null) {
                            var valuePair = verbalTable.GetValuePair(i);
                            if (!enumValuePairs.TryGetValue(valuePair.IntVal, out enumText)) {
                                return false;
                            }
                            if (!enumText.Equals(valuePair.Text)) {
                                return false;
                            }
                        }
                        else {
                            var valuePair = verbalRangeTable.GetValuePair(i);
                            if (!enumValuePairs.TryGetValue(valuePair.IntValMin, out enumText)) {
                                return false;
                            }
                            if (!enumText.Equals(valuePair.Text)) {
                                return false;
                            }
                            // A range entry counts as an enum value only when it covers one value;
                            // for example, 2..2 can match but 2..3 cannot.
                            if (valuePair.IntValMin != valuePair.IntValMax) {
                                return false; 
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        internal bool ConversionMethodMatchesEnumDefinition(IConversionMethod conversionMethod, IMapSymbolProvider mapSymbol)
        {
            var vtabConversion = conversionMethod as IVtabConversion;
            // Only VTAB conversions without a status string reference qualify, and their table
            // goes through the memoized comparison.
            if (vtabConversion != null && !vtabConversion.HasStatusStringRef && ConversionTableMatchesEnumDefinition(vtabConversion.Table, mapSymbol)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when the original conversion already fits the enum; otherwise returns the
        /// name of a matching or newly created conversion method.
        /// </summary>
        internal string GetConversionTableName(IMapSymbolProvider mapSymbol, IConversionMethod originalConversion, string mapSymbolName, IModule module)
        {
            if (!ConversionMethodMatchesEnumDefinition(originalConversion, mapSymbol)) {
                // A hit here comes from an earlier symbol with the same enum-table object.
                if (MapEnumTableConversionMethod.ContainsKey(mapSymbol.EnumTableObject)) {
                    return MapEnumTableConversionMethod[mapSymbol.EnumTableObject].Name;
                }
                // 1. Alle Conversions durchsuchen...
                foreach (var conversionMethod in module.ConversionMethods) {
                    if (ConversionMethodMatchesEnumDefinition(conversionMethod, mapSymbol)) {
                        // Stored so that later symbols sharing this enum-table object skip the
                        // module scan.
                        MapEnumTableConversionMethod.Add(mapSymbol.EnumTableObject, conversionMethod);
                        return conversionMethod.Name;
                    }
                }
                // 2. Alle ConversionTabellen durchsuchen. 
                IConversionTable newConversionTable = null;
                foreach (var conversionTable in module.ConversionTables) {
                    // The first matching table is used, even when no existing conversion method
                    // refers to it.
                    if (ConversionTableMatchesEnumDefinition(conversionTable, mapSymbol)) {
                        newConversionTable = conversionTable;
                        break;
                    }
                }
                if (newConversionTable == null) {
                    // 3. ConversionTabelle aus EnumTabelle erstellen...
                    string conversionTableName = DatabaseHelper.ReplaceInvalidCharactersInAsap2Identifier(mapSymbol.EnumTableName); 
                    if (string.IsNullOrEmpty(conversionTableName)) {
                        conversionTableName = mapSymbolName+".CONVERSION";
                    }
                    conversionTableName = module.GetUniqueObjectName(conversionTableName, ObjectType.ConversionTable);
                    IVerbalTable newVerbalTable = DatabaseFactory.CreateVerbalTable(conversionTableName, "enumeration table", 0, module);
                    newConversionTable = newVerbalTable;
                    NotificationHandler.AddModifiedItem(module, ItemModificationType.AddConversionTable);

                    for (uint i = 0; i < mapSymbol.NumberOfEnumValuePairs; i++) {
                        double value;
                        string text;
                        mapSymbol.GetEnumValuePair(i, out value, out text);
                        newVerbalTable.CreateValPair(value,text);
                    }
                    // The new table is recorded as matching this enum-table object, so later
                    // lookups skip the comparison.
                    ConversionTableMatches.Add(newConversionTable, new Dictionary<object, bool>());
                    ConversionTableMatches[newConversionTable].Add(mapSymbol.EnumTableObject, true);
                }
                // 4. ConversionMethod erstellen. 
                string conversionName = DatabaseHelper.ReplaceInvalidCharactersInAsap2Identifier(mapSymbol.EnumTableName);
                if (string.IsNullOrEmpty(conversionName)) {
                    conversionName = mapSymbolName + ".CONVERSION";
                }
                conversionName = module.GetUniqueObjectName(conversionName, ObjectType.ConversionMethod);
                var newConversionMethod = DatabaseFactory.CreateVTabConversion(conversionName, "enumeration table", 0, module);
                NotificationHandler.AddModifiedItem(module, ItemModificationType.AddConversionMethod);
                newConversionMethod.Format = "%.0";
                // Setting the table name and then calling SolveReferences binds the method to the
                // table selected or created above.
                newConversionMethod.TableName = newConversionTable.Name;
                newConversionMethod.SolveReferences();
                MapEnumTableConversionMethod.Add(mapSymbol.EnumTableObject, newConversionMethod);
                return MapEnumTableConversionMethod[mapSymbol.EnumTableObject].Name;
            }
            return null;
        }
    }
}
