using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Writer.Internal
{
    internal class FormatHelper
    {
        /// <summary>
        /// Map of addresstype to ASAP2 string
        /// </summary>
        internal static readonly Dictionary<AddressType, string> AddressTypeString = new Dictionary<AddressType, string>
        {
            {AddressType.AbsolutAddress, "DIRECT"},
            {AddressType.PointerOnByteAddress, "PBYTE"},
            {AddressType.PointerOnWordAddress, "PWORD"},
            {AddressType.PointerOnLongAddress, "PLONG"},
            {AddressType.PointerOnLongLongAddress, "PLONGLONG"}
        };

        /// <summary>
        /// Map of Indexmode to ASAP2 string
        /// </summary>
        internal static readonly Dictionary<IndexMode, string> IndexModeString = new Dictionary<IndexMode, string>
        {
            {IndexMode.kUndefined, "" },
            {IndexMode.kColumnDir, "COLUMN_DIR" },
            {IndexMode.kRowDir, "ROW_DIR" },
            {IndexMode.kAlternateWithX, "ALTERNATE_WITH_X" },
            {IndexMode.kAlternateWithY, "ALTERNATE_WITH_Y" },
            {IndexMode.kAlternateCurves,"ALTERNATE_CURVES" },
            {IndexMode.kIndexIncr, "INDEX_INCR" },
            {IndexMode.kIndexDecr, "INDEX_DECR" }
        };

        /// <summary>
        /// Returns the size string of the given Datatype
        /// </summary>
        /// <param name="typ">Datatype</param>
        internal static string DataSizeToString(DataType typ)
        {
            if (mDataSizeString.TryGetValue(typ, out string dataSizeStr))
            {
                return dataSizeStr;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the A2L string of the given <see cref="VariableType"/>
        /// </summary>
        /// <param name="type">Type</param>
        internal static string CharacteristicTypeToString(VariableType type)
        {
            if (mCharacteristicTypeString.TryGetValue(type, out string str))
            {
                return str;
            }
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
            switch (type)
            {
                case ConversionType.kIdentical:
                    {
                        if (!forceRational)
                        {
                            return "IDENTICAL";
                        }
                        return "RAT_FUNC";
                    }
                case ConversionType.kLinear:
                    {
                        if (!forceRational)
                        {
                            return "LINEAR";
                        }
                        // fall back to rational function
                        return "RAT_FUNC";
                    }
                case ConversionType.kRatFunc:
                    return "RAT_FUNC";
                case ConversionType.kTabInterp:
                    {
                        if (!interpolation)
                        {
                            return "TAB_NOINTP";
                        }
                        return "TAB_INTP";
                    }
                case ConversionType.kTabVerb:
                    return "TAB_VERB";
                case ConversionType.kFormula:
                    return "FORM";
            }

            return "";
        }

        /// <summary>
        /// Returns the A2L version from integer value
        /// </summary>
        /// <param name="version">Version number</param>
        internal static string A2lVersionToString(ushort version)
        {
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
            {DataType.kUSigned8, "BYTE"},
            {DataType.kSigned8, "BYTE"},
            {DataType.kUSigned16, "WORD"},
            {DataType.kSigned16, "WORD"},
            {DataType.kUSigned32, "LONG"},
            {DataType.kSigned32, "LONG"}
        };


        /// <summary>
        /// Characteristictype to String Map
        /// </summary>
        private static readonly Dictionary<VariableType, string> mCharacteristicTypeString = new Dictionary<VariableType, string> 
        {
            {VariableType.kValue, "VALUE"},
            {VariableType.kVal_Blk, "VAL_BLK"},
            {VariableType.kAscii, "ASCII"},
            {VariableType.kCurve, "CURVE"},
            {VariableType.kMap, "MAP"},
            {VariableType.kCuboid, "CUBOID"},
            {VariableType.kCube_4, "CUBE_4"},
            {VariableType.kCube_5, "CUBE_5"}
        };

        /// <summary>
        /// Encoding to String Map
        /// </summary>
        internal static readonly Dictionary<Encoding, string> EncodingString = new Dictionary<Encoding, string> 
        {
            {Encoding.kUndefined, ""},
            {Encoding.kUtf8, "UTF8"},
            {Encoding.kUtf16, "UTF16"},
            {Encoding.kUtf32, "UTF32"}
        };

        /// <summary>
        /// Byteorder to String Map
        /// </summary>
        internal static readonly Dictionary<ByteOrder, string> ByteOrderString = new Dictionary<ByteOrder, string> 
        {
            {ByteOrder.kByteOrderUndefined, ""},
            {ByteOrder.kByteOrderIntel, "MSB_LAST"},
            {ByteOrder.kByteOrderMotorola, "MSB_FIRST"},
            {ByteOrder.kByteOrderMsbMswMsw, "MSB_FIRST_MSW_LAST"},
            {ByteOrder.kByteOrderMswLsbMsb, "MSB_LAST_MSW_FIRST"},
        };

        /// <summary>
        /// Programmtype to String Map
        /// </summary>
        internal static readonly Dictionary<ProgramType, string> ProgramTypeString = new Dictionary<ProgramType, string>
        {
            {ProgramType.kReserved, "RESERVED"},
            {ProgramType.kCalib_Vars, "CALIBRATION_VARIABLES"},
            {ProgramType.kCode, "CODE"},
            {ProgramType.kData, "DATA"},
            {ProgramType.kExclude_Flash, "EXCLUDE_FROM_FLASH"},
            {ProgramType.kOffline_Data, "OFFLINE_DATA"},
            {ProgramType.kRes_Sw, "RESERVED"},
            {ProgramType.kSeRam, "SERAM"},
            {ProgramType.kVars, "VARIABLES"},
        };

        /// <summary>
        /// Memorytype to String Map
        /// </summary>
        internal static readonly Dictionary<MemoryType, string> MemoryTypeString = new Dictionary<MemoryType, string>
        {
            {MemoryType.kFlash, "FLASH"},
            {MemoryType.kEEPROM, "EEPROM"},
            {MemoryType.kEPROM, "EPROM"},
            {MemoryType.kFLASH, "FLASH"},
            {MemoryType.kRAM, "RAM"},
            {MemoryType.kROM, "ROM"},
            {MemoryType.kREGISTER, "REGISTER"},
            {MemoryType.kNotInECU,"NOT_IN_ECU"},
        };

        /// <summary>
        /// MemoryLocation to String Map
        /// </summary>
        internal static readonly Dictionary<MemoryLocation, string> MemoryLocationString = new Dictionary<MemoryLocation, string>
        {
            {MemoryLocation.kHex, "INTERN"},
            {MemoryLocation.kIntern, "INTERN"},
            {MemoryLocation.kExtern, "EXTERN"},
        };

        /// <summary>
        /// Calibration access to String Map
        /// </summary>
        internal static readonly Dictionary<CalibrationAccess, string> CalibrationAccessString = new Dictionary<CalibrationAccess, string>
        {
            {CalibrationAccess.NotDefined, ""},
            {CalibrationAccess.Calibration, "CALIBRATION_ACCESS CALIBRATION"},
            {CalibrationAccess.NoCalibration, "CALIBRATION_ACCESS NO_CALIBRATION"},
            {CalibrationAccess.NotInMCDSystem, "CALIBRATION_ACCESS NOT_IN_MCD_SYSTEM"},
            {CalibrationAccess.OfflineCalibration, "CALIBRATION_ACCESS OFFLINE_CALIBRATION"},
            {CalibrationAccess.ReadOnly, "READ_ONLY"},
        };
        
        /// <summary>
        /// AxisType to string Map
        /// </summary>
        internal static readonly Dictionary<AxisType, string> AxisTypeString = new Dictionary<AxisType, string>
        {
            {AxisType.kNotDefined, ""},
            {AxisType.kFix_Axis, "FIX_AXIS"},
            {AxisType.kStd_Axis, "STD_AXIS"},
            {AxisType.kCom_Axis, "COM_AXIS"},
            {AxisType.kRes_Axis, "RES_AXIS" },
            {AxisType.kCurve_Axis, "CURVE_AXIS" }
        };

        /// <summary>
        /// Monotony to String Map
        /// </summary>
        internal static readonly Dictionary<Monotony, string> MonotonyString = new Dictionary<Monotony, string>
        {
            {Monotony.kNot, ""},
            {Monotony.kMon_incr, "MON_INCREASE"},
            {Monotony.kMon_decr, "MON_DECREASE"},
            {Monotony.kStrict_incr, "STRICT_INCREASE"},
            {Monotony.kStrict_decr, "STRICT_DECREASE"},
            {Monotony.kMonoton, "MONOTONOUS"},
            {Monotony.kStrict_Mon, "STRICT_MON"},
            {Monotony.knot_Mon, "NOT_MON"},
        };

        /// <summary>
        /// TransformerTrigger to String Map
        /// </summary>
        internal static readonly Dictionary<TransformerTrigger, string> TransformerTriggerString = new Dictionary<TransformerTrigger, string>
        {
            {TransformerTrigger.kNotDefined, ""},
            {TransformerTrigger.kOnUserRequest, "ON_USER_REQUEST"},
            {TransformerTrigger.kOnChange, "ON_CHANGE"}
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
