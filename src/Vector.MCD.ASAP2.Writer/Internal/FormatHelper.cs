/*
 * Translates data-model enum values and version numbers into the keyword strings written to A2L
 * output. Several maps are exposed as internal read-only dictionaries that callers index directly.
 * Data sizes, characteristic types and versions go through lookup methods that return a fallback
 * for values missing from their private maps. Conversion types are chosen by a switch that also
 * weighs two flags. The only state is the static maps, which are filled once before the class is
 * first used, so their place below the methods does not matter.
 */
using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Writer.Internal
{
    /// <summary>
    /// All members are static. A caller that indexes one of the public maps directly gets a
    /// KeyNotFoundException for an enum value without an entry, while the lookup methods below fall
    /// back to a default string instead.
    /// </summary>
    internal class FormatHelper
    {
        /// <summary>
        /// Map of addresstype to ASAP2 string
        /// </summary>
        internal static readonly Dictionary<AddressType, string> AddressTypeString = new Dictionary<AddressType, string>
        {
            {AddressType.Direct, "DIRECT"},
            {AddressType.BytePointer, "PBYTE"},
            {AddressType.WordPointer, "PWORD"},
            {AddressType.LongPointer, "PLONG"},
            {AddressType.Int64Pointer, "PLONGLONG"}
        };

        /// <summary>
        /// Map of Indexmode to ASAP2 string
        /// </summary>
        internal static readonly Dictionary<IndexMode, string> IndexModeString = new Dictionary<IndexMode, string>
        {
            {IndexMode.Unknown, "" },
            {IndexMode.ColumnDir, "COLUMN_DIR" },
            {IndexMode.RowDir, "ROW_DIR" },
            {IndexMode.AlternateX, "ALTERNATE_WITH_X" },
            {IndexMode.AlternateY, "ALTERNATE_WITH_Y" },
            {IndexMode.AlternateCurves,"ALTERNATE_CURVES" },
            {IndexMode.Increasing, "INDEX_INCR" },
            {IndexMode.Decreasing, "INDEX_DECR" }
        };

        /// <summary>
        /// Returns the size string of the given Datatype
        /// </summary>
        /// <param name="typ">Datatype</param>
        internal static string DataSizeToString(DataType typ)
        {
            // Only six integer types have entries, and the signed and unsigned forms share one
            // keyword. For example, UByte and SByte both give BYTE, and SLong gives LONG.
            if (mDataSizeString.TryGetValue(typ, out string dataSizeStr))
            {
                return dataSizeStr;
            }
            // Any type without an entry yields an empty string rather than an exception, so the
            // caller writes no size keyword.
            return string.Empty;
        }

        /// <summary>
        /// Returns the A2L string of the given <see cref="VariableType"/>
        /// </summary>
        /// <param name="type">Type</param>
        internal static string CharacteristicTypeToString(VariableType type)
        {
            // Eight variable types have entries. For example, Curve gives CURVE, ValueBlock gives
            // VAL_BLK and Cube4 gives CUBE_4.
            if (mCharacteristicTypeString.TryGetValue(type, out string str))
            {
                return str;
            }
            // An unmapped type produces the literal UNKNOWN rather than an empty string or an
            // exception.
            return "UNKNOWN";
        }

        /// <summary>
        /// Returns the A2L String of the <see cref="ConversionType"/>
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="forceRational">Force rational conversion flag</param>
        /// <param name="interpolation">Interpolation flag</param>
        internal static string ConversionTypeToString(ConversionType type, bool forceRational, bool interpolation)
        {
            // The flags matter in only three cases: forceRational changes Identity and Linear, and
            // interpolation changes NumericTable. Every other case ignores both flags.
            switch (type)
            {
                case ConversionType.Identity:
                    {
                        // With forceRational false, Identity gives IDENTICAL. With forceRational
                        // true, the same value is written as a rational function, so Identity
                        // gives RAT_FUNC.
                        if (!forceRational)
                        {
                            return "IDENTICAL";
                        }
                        return "RAT_FUNC";
                    }
                case ConversionType.Linear:
                    {
                        // Linear follows the same rule as Identity: with forceRational false it
                        // gives LINEAR, and with true it gives RAT_FUNC.
                        if (!forceRational)
                        {
                            return "LINEAR";
                        }
                        // fall back to rational function
                        return "RAT_FUNC";
                    }
                // Rational gives RAT_FUNC whatever either flag holds, so a true forceRational
                // never changes its result.
                case ConversionType.Rational:
                    return "RAT_FUNC";
                case ConversionType.NumericTable:
                    {
                        // A numeric table gives TAB_INTP when interpolation is true and TAB_NOINTP
                        // when it is false. forceRational has no effect on this case.
                        if (!interpolation)
                        {
                            return "TAB_NOINTP";
                        }
                        return "TAB_INTP";
                    }
                // Verbal tables and formulas take fixed keywords that neither flag changes.
                case ConversionType.VerbalTable:
                    return "TAB_VERB";
                case ConversionType.Formula:
                    return "FORM";
            }

            // Any ConversionType value not handled by the switch ends here and yields an empty
            // string.
            return "";
        }

        /// <summary>
        /// Returns the A2L version from integer value
        /// </summary>
        /// <param name="version">Version number</param>
        internal static string A2lVersionToString(ushort version)
        {
            // The map pairs each listed number with a string made of its first digit, a space and
            // its last two digits, so 161 gives "1 61". Only the ten listed numbers match; any
            // other value, such as 165 or 0, reaches the fallback below.
            if (mA2lVersionString.TryGetValue(version, out var str))
            {
                return str;
            }

            // fall back to the most current version
            return "1 71";
        }

        /// <summary>
        /// Datasize to String Map
        /// </summary>
        private static readonly Dictionary<DataType, string> mDataSizeString = new Dictionary<DataType, string>
        {
            {DataType.UByte, "BYTE"},
            {DataType.SByte, "BYTE"},
            {DataType.UWord, "WORD"},
            {DataType.SWord, "WORD"},
            {DataType.ULong, "LONG"},
            {DataType.SLong, "LONG"}
        };


        /// <summary>
        /// Characteristictype to String Map
        /// </summary>
        private static readonly Dictionary<VariableType, string> mCharacteristicTypeString = new Dictionary<VariableType, string> 
        {
            {VariableType.Parameter, "VALUE"},
            {VariableType.ValueBlock, "VAL_BLK"},
            {VariableType.Ascii, "ASCII"},
            {VariableType.Curve, "CURVE"},
            {VariableType.Map, "MAP"},
            {VariableType.Cuboid, "CUBOID"},
            {VariableType.Cube4, "CUBE_4"},
            {VariableType.Cube5, "CUBE_5"}
        };

        /// <summary>
        /// Encoding to String Map
        /// </summary>
        internal static readonly Dictionary<Encoding, string> EncodingString = new Dictionary<Encoding, string> 
        {
            {Encoding.Default, ""},
            {Encoding.Utf8, "UTF8"},
            {Encoding.Utf16, "UTF16"},
            {Encoding.Utf32, "UTF32"}
        };

        /// <summary>
        /// Byteorder to String Map
        /// </summary>
        internal static readonly Dictionary<ByteOrder, string> ByteOrderString = new Dictionary<ByteOrder, string> 
        {
            {ByteOrder.Default, ""},
            {ByteOrder.Intel, "MSB_LAST"},
            {ByteOrder.Motorola, "MSB_FIRST"},
            {ByteOrder.MsbFirstMswLast, "MSB_FIRST_MSW_LAST"},
            {ByteOrder.MsbLastMswFirst, "MSB_LAST_MSW_FIRST"},
        };

        /// <summary>
        /// Programmtype to String Map
        /// </summary>
        internal static readonly Dictionary<ProgramType, string> ProgramTypeString = new Dictionary<ProgramType, string>
        {
            {ProgramType.Unknown, "RESERVED"},
            {ProgramType.CalibrationVariables, "CALIBRATION_VARIABLES"},
            {ProgramType.Code, "CODE"},
            {ProgramType.Data, "DATA"},
            {ProgramType.ExcludeFromFlash, "EXCLUDE_FROM_FLASH"},
            {ProgramType.OfflineData, "OFFLINE_DATA"},
            {ProgramType.Reserved, "RESERVED"},
            {ProgramType.Seram, "SERAM"},
            {ProgramType.Variables, "VARIABLES"},
        };

        /// <summary>
        /// Memorytype to String Map
        /// </summary>
        internal static readonly Dictionary<MemoryType, string> MemoryTypeString = new Dictionary<MemoryType, string>
        {
            {MemoryType.Unknown, "FLASH"},
            {MemoryType.EEprom, "EEPROM"},
            {MemoryType.Eprom, "EPROM"},
            {MemoryType.Flash, "FLASH"},
            {MemoryType.Ram, "RAM"},
            {MemoryType.Rom, "ROM"},
            {MemoryType.Register, "REGISTER"},
            {MemoryType.NotInEcu,"NOT_IN_ECU"},
        };

        /// <summary>
        /// MemoryLocation to String Map
        /// </summary>
        internal static readonly Dictionary<MemoryLocation, string> MemoryLocationString = new Dictionary<MemoryLocation, string>
        {
            {MemoryLocation.Unknown, "INTERN"},
            {MemoryLocation.Intern, "INTERN"},
            {MemoryLocation.Extern, "EXTERN"},
        };

        /// <summary>
        /// Calibration access to String Map
        /// </summary>
        internal static readonly Dictionary<CalibrationAccess, string> CalibrationAccessString = new Dictionary<CalibrationAccess, string>
        {
            {CalibrationAccess.Unknown, ""},
            {CalibrationAccess.Full, "CALIBRATION_ACCESS CALIBRATION"},
            {CalibrationAccess.None, "CALIBRATION_ACCESS NO_CALIBRATION"},
            {CalibrationAccess.NotInMcd, "CALIBRATION_ACCESS NOT_IN_MCD_SYSTEM"},
            {CalibrationAccess.Offline, "CALIBRATION_ACCESS OFFLINE_CALIBRATION"},
            {CalibrationAccess.ReadOnly, "READ_ONLY"},
        };
        
        /// <summary>
        /// AxisType to string Map
        /// </summary>
        internal static readonly Dictionary<AxisType, string> AxisTypeString = new Dictionary<AxisType, string>
        {
            {AxisType.Unknown, ""},
            {AxisType.FixAxis, "FIX_AXIS"},
            {AxisType.StandardAxis, "STD_AXIS"},
            {AxisType.CommonAxis, "COM_AXIS"},
            {AxisType.RescaleAxis, "RES_AXIS" },
            {AxisType.CurveAxis, "CURVE_AXIS" }
        };

        /// <summary>
        /// Monotony to String Map
        /// </summary>
        internal static readonly Dictionary<Monotony, string> MonotonyString = new Dictionary<Monotony, string>
        {
            {Monotony.Unknown, ""},
            {Monotony.Increasing, "MON_INCREASE"},
            {Monotony.Decreasing, "MON_DECREASE"},
            {Monotony.StrictIncreasing, "STRICT_INCREASE"},
            {Monotony.StrictDecreasing, "STRICT_DECREASE"},
            {Monotony.Monotonous, "MONOTONOUS"},
            {Monotony.StrictMon, "STRICT_MON"},
            {Monotony.NotMon, "NOT_MON"},
        };

        /// <summary>
        /// TransformerTrigger to String Map
        /// </summary>
        internal static readonly Dictionary<TransformerTrigger, string> TransformerTriggerString = new Dictionary<TransformerTrigger, string>
        {
            {TransformerTrigger.Unknown, ""},
            {TransformerTrigger.OnUserRequest, "ON_USER_REQUEST"},
            {TransformerTrigger.OnChange, "ON_CHANGE"}
        };

        /// <summary>
        /// A2L Version to String Map
        /// </summary>
        private static readonly Dictionary<ushort, string> mA2lVersionString = new Dictionary<ushort, string>()
        {
            { 121,"1 21" },
            { 130,"1 30" },
            { 131,"1 31" },
            { 140,"1 40" },
            { 150,"1 50" },
            { 151,"1 51" },
            { 160,"1 60" },
            { 161,"1 61" },
            { 170,"1 70" },
            { 171,"1 71" },
        };
    }
}
