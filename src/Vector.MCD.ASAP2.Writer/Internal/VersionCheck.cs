namespace Vector.MCD.ASAP2.Writer.Internal
{
    using System;
    using System.Linq;
    using Vector.MCD.ASAP2.DataModel.Interface;
    using Vector.MCD.ASAP2.Writer.Interface;
    using ErrorCode = Vector.MCD.ASAP2.Writer.Interface.ErrorCode;

    /// <summary>
    /// This class provides methods for verifying if a given part is valid for the current writer settings.
    /// </summary>
    internal class VersionCheck
    {
        /// <summary>
        /// Gets the settings of the writer.
        /// </summary>
        public WriterSettings Settings { get; }

        /// <summary>
        /// the notification handler
        /// </summary>
        private readonly NotificationHandler mNotificationHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionCheck"/> class.
        /// </summary>
        /// <param name="settings"> the settings of the writer. </param>
        /// <param name="notificationHandler"> the notification handler </param>
        internal VersionCheck(WriterSettings settings, NotificationHandler notificationHandler)
        {
            // Versions are integers of the form major * 100 + minor, so 1.70 is 170 and 1.71 is
            // 171.
            Settings = settings;
            mNotificationHandler = notificationHandler;
        }

        /// <summary>
        /// Verifies if the specific axis pts can be written with the current settings.
        /// </summary>
        /// <param name="axis"> the axis pts. </param>
        /// <param name="typedef"> the axis pts typedef. </param>
        /// <returns> true, if the axis can be written; otherwise false. </returns>
        internal bool CanWriteAxisPts(IAxisPts axis, IAxisPtsTypedef typedef)
        {
            // The data type is checked before the byte order, and the first failure returns. An
            // axis therefore gets at most one warning.
            if (!CanWriteDataType(typedef.DataType, axis))
            {
                return false;
            }

            if (!CanWriteByteOrder(typedef.ResultingByteOrder, axis))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the given dimension can be written with the current settings.
        /// </summary>
        /// <param name="dimensionCount"> the number of dimensions. </param>
        /// <param name="item"> the respective item. </param>
        /// <returns> true, if the dimension can be written; otherwise false. </returns>
        private bool CanWriteDimension(int dimensionCount, INamedBaseItem item)
        {
            // Before 1.70, at most three dimensions are allowed. The object is rejected even when
            // the warning is suppressed.
            if (Settings.ASAP2Version < 170 && dimensionCount > 3)
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrMatrixDimCannotBeSaved, item.ObjectTypeName, item.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, item, message);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific characteristic can be written with the current settings.
        /// </summary>
        /// <param name="characteristic"> the characteristic. </param>
        /// <param name="typedef"> the characteristic typedef. </param>
        /// <returns> true, if the characteristic can be written; otherwise false. </returns>
        internal bool CanWriteCharacteristic(ICharacteristic characteristic, ICharacteristicTypedef typedef)
        {
            // CUBE_4 and CUBE_5 characteristics need at least 1.60.
            if (this.Settings.ASAP2Version < 160)
            {
                VariableType variableType = typedef.VariableType;
                if (variableType == VariableType.Cube4 || variableType == VariableType.Cube5)
                {
                    if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                    {
                        string message = string.Format(Properties.Resources.kStrCannotSaveCube45, characteristic.ObjectTypeName, characteristic.Name);
                        this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, characteristic, message);
                    }

                    return false;
                }
            }

            // Checks run in a fixed order and stop at the first failure, so only one reason is
            // ever reported per characteristic.
            if (!CanWriteDataType(typedef.DataType, characteristic))
            {
                return false;
            }

            if (!CanWriteByteOrder(typedef.ResultingByteOrder, characteristic))
            {
                return false;
            }

            // Only value blocks have their dimension count checked. Other typedef kinds skip this
            // step.
            IValueBlockTypedef valueBlockTypedef = typedef as IValueBlockTypedef;
            if (valueBlockTypedef != null)
            {
                if (!this.CanWriteDimension(valueBlockTypedef.Dimensions.Count(), characteristic))
                {
                    return false;
                }
            }

            ILookupTableTypedef lookupTable = typedef as ILookupTableTypedef;
            if (lookupTable != null)
            {
                // Every axis of a lookup table must pass the same data type and byte order checks.
                // Warnings name the characteristic, not the axis.
                foreach (IAxisDescription axis in lookupTable.Axes)
                {
                    if (!CanWriteDataType(axis.DataType, characteristic))
                    {
                        return false;
                    }

                    if (!CanWriteByteOrder(axis.ResultingByteOrder, characteristic))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific measurement can be written with the current settings.
        /// </summary>
        /// <param name="measure"> the measurement. </param>
        /// <param name="typedef"> the measurement typedef. </param>
        /// <returns> true, if the measurement can be written; otherwise false. </returns>
        internal bool CanWriteMeasurement(IMeasurement measure, IMeasurementTypedef typedef)
        {
            if (!CanWriteDataType(typedef.DataType, measure))
            {
                return false;
            }

            if (!CanWriteByteOrder(typedef.ResultingByteOrder, measure))
            {
                return false;
            }

            if (!this.CanWriteDimension(typedef.Dimensions.Count(), measure))
            {
                return false;
            }

            // Unlike the other object checks, this warning is issued whatever
            // SuppressVersionWarnings is set to. Any address type other than Direct needs 1.70.
            if (Settings.ASAP2Version < 170 && typedef.AddressType != AddressType.Direct)
            {
                string message = string.Format(Properties.Resources.kStrKeywordInvalidForASAP2Version,
                    measure.ObjectTypeName, measure.Name, "ADDRESS_TYPE", "1.70", "");
                this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, measure, message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific axis description can be written with the current settings.
        /// </summary>
        /// <param name="axis"> the axis description. </param>
        /// <param name="item"> the item. </param>
        /// <returns> true, if the axis description can be written; otherwise false. </returns>
        internal bool CanWriteAxisDescription(IAxisDescription axis, INamedBaseItem item)
        {
            // Short-circuit evaluation means the warning is only produced below 1.50 for a
            // CURVE_AXIS. The helper returns false, so the whole expression is then false.
            return Settings.ASAP2Version >= 150 || axis.AxisType != AxisType.CurveAxis
                   || PrintWarningAsap2Version(item, "CURVE_AXIS", "1.50");
        }

        /// <summary>
        /// Verifies if the specific typedef can be written with the current settings.
        /// </summary>
        /// <param name="item"> the named base item. </param>
        /// <returns> true, if the typedef can be written; otherwise false. </returns>
        internal bool CanWriteTypedef(INamedBaseItem item)
        {
            // Below 1.70, every typedef is rejected regardless of its content.
            if (Settings.ASAP2Version < 170)
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrCannotSaveTypedef, item.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, item, message);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific blob can be written with the current settings.
        /// </summary>
        /// <param name="blob"> the blob. </param>
        /// <returns> true, if the blob can be written; otherwise false. </returns>
        internal bool CanWriteBlob(IBlob blob)
        {
            if (Settings.ASAP2Version < 170)
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrCannotSaveBlob, blob.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, blob, message);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific instance can be written with the current settings.
        /// </summary>
        /// <param name="instance"> the instance. </param>
        /// <returns> true, if the instance can be written; otherwise false. </returns>
        internal bool CanWriteInstance(IInstance instance)
        {
            if (Settings.ASAP2Version < 170)
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrCannotSaveInstance, instance.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, instance, message);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific transformer can be written with the current settings.
        /// </summary>
        /// <param name="transformer"> the transformer. </param>
        /// <returns> true, if the transformer can be written; otherwise false. </returns>
        internal bool CanWriteTransformer(ITransformer transformer)
        {
            if (Settings.ASAP2Version < 170)
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrCannotSaveTransformer, transformer.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, transformer, message);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific memory segment can be written with the current settings.
        /// </summary>
        /// <param name="segment"> the memory segment. </param>
        /// <returns> true, if the memory segment can be written; otherwise false. </returns>
        internal bool CanWriteMemorySegment(IMemorySegment segment)
        {
            // Only the NotInEcu memory type needs 1.70. Other memory types pass at any version.
            if (Settings.ASAP2Version < 170 && segment.MemoryType == MemoryType.NotInEcu)
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrMemoryTypeValueCannotBeSaved, segment.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, segment, message);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific data type can be written with the current settings.
        /// </summary>
        /// <param name="dataType"> the data type. </param>
        /// <param name="item"> the item. </param>
        /// <returns> true, if the data type can be written; otherwise false. </returns>
        private bool CanWriteDataType(DataType dataType, INamedBaseItem item)
        {
            // 64-bit integers need 1.60, while Float16 needs 1.71. At 1.70, for example, Int64
            // passes but Float16 is rejected.
            if (Settings.ASAP2Version < 160 && (dataType == DataType.SInt64 || dataType == DataType.UInt64))
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrInt64CannotBeSaved, item.ObjectTypeName, item.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, item, message);
                }

                return false;
            }

            if (Settings.ASAP2Version < 171 && dataType == DataType.Float16)
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrFloat16NotSupported, item.ObjectTypeName, item.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, item, message);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific byte order can be written with the current settings.
        /// </summary>
        /// <param name="byteOrder"> the byte order. </param>
        /// <param name="item"> the item. </param>
        /// <returns> true, if the byte order can be written; otherwise false. </returns>
        internal bool CanWriteByteOrder(ByteOrder byteOrder, INamedBaseItem item)
        {
            // Only the two mixed byte orders need 1.70. The plain orders pass at any version.
            if (Settings.ASAP2Version < 170 && (byteOrder == ByteOrder.MsbFirstMswLast || byteOrder == ByteOrder.MsbLastMswFirst))
            {
                if (Settings.SuppressVersionWarnings != WriterSettings.Suppression.all)
                {
                    string message = string.Format(Properties.Resources.kStrByteOrderValueCannotBeSaved, item.ObjectTypeName, item.Name);
                    this.mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, item, message);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific monotony can be written with the current settings.
        /// </summary>
        /// <param name="item"> the item. </param>
        /// <param name="monotony"> the monotony. </param>
        /// <returns> true, if the monotony can be written; otherwise false. </returns>
        internal bool CanWriteMonotony(INamedBaseItem item, Monotony monotony)
        {
            if (Settings.ASAP2Version < 160)
            {
                // Below 1.60, only these three monotony values are rejected. All others pass.
                if (monotony == Monotony.Monotonous || monotony == Monotony.StrictMon || monotony == Monotony.NotMon)
                {
                    return PrintWarningAsap2Version(item, "MONOTONY", "1.60");
                }
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific conversion type can be written with the current settings.
        /// </summary>
        /// <param name="conversion"> the conversion. </param>
        /// <returns> true, if the conversion type can be written; otherwise false. </returns>
        internal bool CanWriteConversionType(IConversionMethod conversion)
        {
            if (Settings.ASAP2Version < 160)
            {
                // Below 1.60, Identity and Linear conversions are rejected. The warning text
                // points to a rational function instead.
                if (conversion.ConversionType == ConversionType.Identity || conversion.ConversionType == ConversionType.Linear)
                {
                    string tag = Properties.Resources.kStrConversionType;
                    return PrintWarningAsap2Version(conversion, tag, "1.60", Properties.Resources.kStrUseTypeRatFuncInstead);
                }
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific record layout component can be written with the current settings.
        /// </summary>
        /// <param name="component"> the component. </param>
        /// <param name="item"> the respective item. </param>
        /// <returns> true, if the specific record layout component can be written; otherwise false. </returns>
        internal bool CanWriteRecordLayoutComponent(IRecordLayoutComponent component, INamedBaseItem item)
        {
            if (Settings.ASAP2Version < 160)
            {
                // The 64-bit data type is checked before the component type. A 64-bit fourth-axis
                // component therefore reports only the Int64 warning.
                if (component.DataType == DataType.SInt64 || component.DataType == DataType.UInt64)
                {
                    return PrintWarningAsap2Version(item, component.ComponentTypeString, "1.60", Properties.Resources.kStrInt64NotSupported);
                }

                RecordLayoutComponentType componentType = component.ComponentType;
                switch (componentType)
                {
                    case RecordLayoutComponentType.AxisPoints4:
                    case RecordLayoutComponentType.AxisPoints5:
                    case RecordLayoutComponentType.DistanceOperator4:
                    case RecordLayoutComponentType.DistanceOperator5:
                    case RecordLayoutComponentType.NoAxisPoints4:
                    case RecordLayoutComponentType.NoAxisPoints5:
                    case RecordLayoutComponentType.OffsetOperator4:
                    case RecordLayoutComponentType.OffsetOperator5:
                        return PrintWarningAsap2Version(item, component.ComponentTypeString, "1.60");
                }
            }

            // This check is reached even above 1.60, so a pointer of this kind still needs 1.70.
            if (Settings.ASAP2Version < 170 && component.AddressType == AddressType.Int64Pointer)
            {
                return PrintWarningAsap2Version(item, component.ComponentTypeString, "1.70", Properties.Resources.kStrPlongLongNotSupported);
            }

            // Float16 components need 1.71, one step above the other 1.70 limits.
            if (Settings.ASAP2Version < 171 && component.DataType == DataType.Float16)
            {
                return PrintWarningAsap2Version(item, component.ComponentTypeString, "1.71", Properties.Resources.kStrFloat16NotSupported);
            }

            return true;
        }

        /// <summary>
        /// Verifies if the specific keyword can be written with the current settings.
        /// </summary>
        /// <param name="keyword"> the keyword. </param>
        /// <param name="minimalVersion"> the minimal allowed version of the keyword. </param>
        /// <param name="item"> the item. </param>
        /// <returns> true, if the keyword can be written; otherwise false. </returns>
        internal bool CanWriteKeyword(string keyword, uint minimalVersion, INamedBaseItem item)
        {
            // The version string is built as major.minor: 160 gives "1.60". The minor part gets no
            // leading zero, so 105 gives "1.5".
            return Settings.ASAP2Version >= minimalVersion || PrintWarningAsap2Version(item, keyword, 
                $"{minimalVersion / 100}.{minimalVersion % 100}");
        }

        /// <summary>
        /// Verifies if the specific AML can be written with the current settings.
        /// </summary>
        /// <param name="module"> the module. </param>
        /// <returns> true, if the AML can be written; otherwise false. </returns>
        internal bool CanWriteAml(IModule module)
        {
            // AML definitions are only scanned below 1.70. The first definition with a 64-bit type
            // stops the scan with a single warning.
            if (Settings.ASAP2Version < 170)
            {
                foreach (IAmlDefinition definition in module.AmlDefinitions)
                {
                    if (AmlHelper.AmlContainsInt64(definition))
                    {
                        // No item is passed, so the warning refers to no object. It is issued
                        // whatever SuppressVersionWarnings is set to.
                        mNotificationHandler.WarningMessage(ErrorCode.CannotWriteObject, null,
                            Properties.Resources.kStrAmlInvalidForASAP2Version);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Prints the warning for unsupported ASAP2 version.
        /// </summary>
        /// <param name="item"> the item. </param>
        /// <param name="tag"> the tag. </param>
        /// <param name="version"> the version. </param>
        /// <param name="additionalText"> the additional text. </param>
        /// <returns> false, always. </returns>
        private bool PrintWarningAsap2Version(INamedBaseItem item, string tag, string version, string additionalText = "")
        {
            // Attribute warnings appear only with Suppression.none, whereas object warnings are
            // hidden only at Suppression.all. Always returning false lets callers write "condition
            // || PrintWarningAsap2Version(...)".
            if (Settings.SuppressVersionWarnings == WriterSettings.Suppression.none)
            {
                string message = string.Format(Properties.Resources.kStrKeywordInvalidForASAP2Version,
                    item.ObjectTypeName, item.Name, tag, version, additionalText);
                mNotificationHandler.WarningMessage(ErrorCode.CannotWriteAttribute, item, message);
            }

            return false;
        }
    }
}
