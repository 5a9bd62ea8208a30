/*
 * Turns the ASAP2 data model into A2L text: each internal method writes one kind of object
 * (project header, module sections, measurements, characteristics, conversions, tables, record
 * layouts, typedefs, groups, A2ML and more) as /begin ... /end text onto the StreamWriter it is
 * given, and the private helpers add the optional keywords inside those blocks. The caller decides
 * the order of the calls and writes the closing /end MODULE and /end PROJECT, which are not
 * produced here; apart from what the constructor stores, the class keeps no state between calls.
 * Before version-dependent objects and keywords are written, the VersionCheck is asked, and
 * anything it rejects is left out. The Omit settings drop whole sections, and the Optimize
 * settings drop values that equal their defaults. Doubles use a G format with the invariant
 * culture, free text goes through MaskString, and nesting is shown by indents of 2, 4, 6 and 8
 * spaces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PelteRia.Utility.FormulaParser.Interface;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Internal;
using Vector.MCD.ASAP2.Writer.Interface;
using ErrorCode = Vector.MCD.ASAP2.Writer.Interface.ErrorCode;

namespace Vector.MCD.ASAP2.Writer.Internal
{
    /// <summary>
    /// Class to write the elements of the ASAP2 file in a way specified by settings.
    /// </summary>
    internal class FormatWriter
    {
        #region Members

        /// <summary>
        /// Standard numeric format string built once from SignificantDigitsForDouble; for example,
        /// 15 gives "G15". Nearly every double written by this class goes through it with the
        /// invariant culture, so the decimal separator is always a dot whatever the machine locale.
        /// With G15, 0.1 prints as 0.1; with G3, 1234.5 prints as 1.23E+03.
        /// </summary>
        private readonly string mDoubleSpecifier;

        /// <summary>
        /// Only handed on to each FormulaParserCallback created in WriteConversionMethod; no other
        /// method here uses it.
        /// </summary>
        private readonly IInformation mInformationHandler;

        /// <summary>
        /// Receives the error raised when a relative include path cannot be computed in
        /// WritePartialDatabaseReference; no other method reports through it.
        /// </summary>
        private readonly NotificationHandler mNotificationHandler;

        /// <summary>
        /// Consulted before version-dependent objects and keywords are written; when it returns
        /// false, the object or keyword is left out of the output. WriteAlignment also reads its
        /// Settings directly to compare the target version.
        /// </summary>
        private readonly VersionCheck mVersionCheck;

        /// <summary>
        /// Options that switch whole sections off (Omit...), drop values equal to their defaults
        /// (Optimize...), choose the target ASAP2Version and set the number of significant digits
        /// for doubles.
        /// </summary>
        private readonly WriterSettings mSettings;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="FormatWriter"/> class.
        /// </summary>
        internal FormatWriter(WriterSettings settings, VersionCheck versionCheck, IInformation informationHandler,
                              NotificationHandler notificationHandler)
        {
            // The collaborators are stored as given, with no null checks; later calls dereference
            // the settings and the version check directly, so both must be non-null.
            mSettings = settings;
            mVersionCheck = versionCheck;
            mInformationHandler = informationHandler;
            mNotificationHandler = notificationHandler;
            // Fixed at construction, so doubles formatted through mDoubleSpecifier keep this
            // precision even if the settings change later. IF_DATA text and formulas, by contrast,
            // read SignificantDigitsForDouble at each call.
            mDoubleSpecifier = string.Format("G{0}",
                                             mSettings.SignificantDigitsForDouble);
        }

        #endregion

        #region Methods

        #region Methods - Internal

        /// <summary>
        /// Writes the A2ML section of a module. Full output needs three conditions together:
        /// OmitAml is off, the version check allows A2ML for the module, and the module has at
        /// least one AML definition. Otherwise, if AddAmlCanapeExt is set, a fixed A2ML is written
        /// that holds only an IF_DATA taggedunion with the built-in extension struct. If neither
        /// case applies, nothing is written at all.
        /// </summary>
        internal void WriteAmlTree(StreamWriter sw, IModule module)
        {
            if (!mSettings.OmitAml
                && mVersionCheck.CanWriteAml(module)
                && module.AmlDefinitions.Any())
            {
                // Looks up the member tagged IF_DATA among the module's definitions; if none is
                // found, only the forward declarations end up inside the A2ML block.
                IAmlDefinition blockIfData = AmlHelper.SearchAmlMember("IF_DATA",
                                                                       module.AmlDefinitions);

                sw.WriteLine();
                // Uses Write rather than WriteLine because every declaration that follows starts
                // with its own line break.
                sw.Write("    /begin A2ML");
                // Names already written in full. WriteAmlDeclaration writes later uses of these
                // names as a bare reference such as struct Name instead of repeating the body.
                var declaredElements = new List<string>();
                // Named types go first, at indent 8, so the IF_DATA block written afterwards at
                // indent 6 can refer to them by name.
                WriteAmlForwardDeclarations(sw, 8, module, ref declaredElements);
                if (blockIfData != null)
                {
                    WriteAmlDeclaration(sw, blockIfData, 6, declaredElements);
                }
                // Ends the line of the last declaration, because WriteAmlDeclaration never ends
                // its own final line.
                sw.WriteLine();
                sw.WriteLine("    /end A2ML");
            }
            else if (mSettings.AddAmlCanapeExt)
            {
                sw.WriteLine();
                sw.WriteLine("    /begin A2ML");
                sw.WriteLine();
                // The taggedunion is named if_data, the name that WriteAmlForwardDeclarations
                // never forward-declares; its body is the fixed text from WriteAmlCanapeExt.
                sw.WriteLine("      block \"IF_DATA\" taggedunion if_data {");
                WriteAmlCanapeExt(sw);
                sw.WriteLine("      };");
                sw.WriteLine("    /end A2ML");
            }
        }

        /// <summary>
        /// Writes one AXIS_PTS block. The typedef cast runs before the version check, so
        /// axis.Typedef must implement IAxisPtsTypedef or an InvalidCastException is thrown, even
        /// for an axis the check would reject. The first line holds the name and quoted comment,
        /// and the second the positional parameters. Optional keywords follow, each written by a
        /// helper that decides for itself whether anything appears.
        /// </summary>
        internal void WriteAxisPts(StreamWriter sw, IAxisPts axis, IModule module)
        {
            var typedef = (IAxisPtsTypedef)axis.Typedef;
            if (!mVersionCheck.CanWriteAxisPts(axis, typedef))
            {
                return;
            }

            sw.Write("    /begin AXIS_PTS ");
            sw.Write(axis.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(axis.Comment));
            // Addresses print as uppercase hex without leading zeros; for example, 6699 gives
            // 0x1A2B and 0 gives 0x0.
            sw.Write("      0x{0:X} ", axis.Address);
            // Missing references are written as the fixed words NO_INPUT_QUANTITY and, further on,
            // NO_COMPU_METHOD.
            sw.Write(typedef.HasInputQuantity ? typedef.InputQuantityName : "NO_INPUT_QUANTITY");
            sw.Write(" ");
            // Without a record layout, the data type name is written in its place through
            // DataTypeString, which turns Unknown into UBYTE.
            sw.Write(typedef.HasRecordLayout ? typedef.RecordLayoutName : DataTypeString(typedef.DataType));
            sw.Write(" ");
            sw.Write(typedef.MaxDiff.ToString(mDoubleSpecifier,
                                              CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.Write(typedef.HasConversion ? typedef.ConversionName : "NO_COMPU_METHOD");
            sw.Write(" ");
            // The cast to int writes MaxDimension as a plain decimal number.
            sw.Write((int)typedef.MaxDimension);
            sw.Write(" ");
            sw.Write(typedef.LowerLimit.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.WriteLine(typedef.UpperLimit.ToString(mDoubleSpecifier,
                                                     CultureInfo.InvariantCulture));
            WriteAnnotations(sw, axis.Annotations, 6);
            // Byte order and deposit are compared with the module's values; under the matching
            // Optimize settings, a value equal to the module's is not repeated here.
            WriteByteOrder(sw, typedef.LocalByteOrder, module.ByteOrder, 6);
            WriteCalibrationAccessType(sw, axis.Access);
            WriteDeposit(sw, typedef.Deposit, module.Deposit, 6);
            // Skipped when empty and, under OptimizeDisplayIdentifier, also when it equals the
            // object name.
            WriteDisplayIdentifier(sw, axis.DisplayIdentifier, axis.Name);
            WriteAddressExtension(sw, axis);
            WriteExtendedLimits(sw, typedef, 6);
            WriteFormat(sw, typedef, typedef.Conversion, 6);
            if (axis.GuardRails)
            {
                sw.WriteLine("      GUARD_RAILS");
            }
            // MAX_REFRESH for axis points is checked against minimal version 170; blobs,
            // characteristics, instances and measurements pass 0.
            WriteMaxRefesh(sw, axis, 170);
            WriteModelLink(sw, axis);
            // The axis itself, not its typedef, is handed to the version check for monotony,
            // physical unit and step size.
            WriteMonotony(sw, typedef.Monotony, 6, axis);
            WritePhysUnit(sw, typedef, typedef.Conversion, 6, axis);
            WriteRefMemorySegment(sw, axis);
            WriteStepSize(sw, typedef, 6, axis);
            WriteSymbolLink(sw, axis);
            WriteIfData(sw, axis.IfDataObjects, 6);
            sw.WriteLine("    /end AXIS_PTS");
            // The blank line after the end tag separates this block from the next object.
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one BLOB block, with the address and size in hex on the second line followed by
        /// optional keywords. Here the version check runs before the typedef cast, so a rejected
        /// blob is never cast.
        /// </summary>
        internal void WriteBlob(StreamWriter sw, IBlob blob, IModule module)
        {
            if (!mVersionCheck.CanWriteBlob(blob))
            {
                return;
            }

            var typedef = (IBlobTypedef)blob.Typedef;
            sw.Write("    /begin BLOB ");
            sw.Write(blob.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(blob.Comment));
            // Both values print as uppercase hex; for example, address 4096 and size 16 give
            // 0x1000 0x10.
            sw.WriteLine("      0x{0:X} 0x{1:X}",
                         blob.Address,
                         typedef.Size);
            // A null item with minimal version 0 leaves the decision to CanWriteKeyword without an
            // object for context; a Direct address type is never written.
            WriteAddressType(sw, typedef.AddressType, null, 0, 6);
            WriteAnnotations(sw, blob.Annotations, 6);
            WriteCalibrationAccessType(sw, blob.AccessType);
            WriteDisplayIdentifier(sw, blob.DisplayIdentifier, blob.Name);
            WriteAddressExtension(sw, blob);
            WriteMaxRefesh(sw, blob, 0);
            WriteModelLink(sw, blob);
            WriteSymbolLink(sw, blob);
            WriteIfData(sw, blob.IfDataObjects, 6);
            sw.WriteLine("    /end BLOB");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one CHARACTERISTIC block. Type-specific parts are found by testing the typedef
        /// and the characteristic against interfaces: lookup tables add axis descriptions, value
        /// blocks add MATRIX_DIM, ASCII typedefs add NUMBER and possibly ENCODING, curves add
        /// COMPARISON_QUANTITY, curves or maps add GUARD_RAILS, and cuboids add MAP_LIST. The
        /// typedef cast runs before the version check, so the typedef must implement
        /// ICharacteristicTypedef. The keywords follow a fixed sequence, so a new keyword needs a
        /// chosen place in it.
        /// </summary>
        internal void WriteCharacteristic(StreamWriter sw, ICharacteristic characteristic, IModule module)
        {
            var typedef = (ICharacteristicTypedef)characteristic.Typedef;
            if (!mVersionCheck.CanWriteCharacteristic(characteristic, typedef))
            {
                return;
            }

            sw.Write("    /begin CHARACTERISTIC ");
            sw.Write(characteristic.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(characteristic.Comment));
            sw.Write("      ");
            // Second line: kind keyword, hex address, record layout or data type, maximum
            // difference, conversion, and lower and upper limit.
            sw.Write(FormatHelper.CharacteristicTypeToString(typedef.VariableType));
            sw.Write(" 0x{0:X} ", characteristic.Address);
            sw.Write(typedef.HasRecordLayout ? typedef.RecordLayoutName : DataTypeString(typedef.DataType));
            sw.Write(" ");
            sw.Write(typedef.MaxDiff.ToString(mDoubleSpecifier,
                                              CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.Write(typedef.HasConversion ? typedef.ConversionName : "NO_COMPU_METHOD");
            sw.Write(" ");
            sw.Write(typedef.LowerLimit.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.WriteLine(typedef.UpperLimit.ToString(mDoubleSpecifier,
                                                     CultureInfo.InvariantCulture));
            WriteAnnotations(sw, characteristic.Annotations, 6);
            // Only lookup-table typedefs carry axes. Each AXIS_DESCR is written in the order Axes
            // yields them, and each can be dropped by its own version check.
            var tab = typedef as ILookupTableTypedef;
            if (tab != null)
            {
                foreach (IAxisDescription axis in tab.Axes)
                {
                    WriteAxisDescription(sw, axis, module, characteristic);
                }
            }
            // The mask that VDataType.Bitmask returns for the data type serves as the default;
            // under OptimizeBitMask, a BIT_MASK equal to it is dropped.
            WriteBitMask(sw, typedef.BitMask, VDataType.Bitmask(typedef.DataType));
            WriteByteOrder(sw, typedef.LocalByteOrder, module.ByteOrder, 6);
            WriteCalibrationAccessType(sw, characteristic.Access);
            var curveChar = characteristic as ICurve;
            // Written only for curves that name a comparison quantity; the name is not quoted.
            if ((curveChar != null) && curveChar.HasComparisonQuantity)
            {
                sw.Write("      COMPARISON_QUANTITY ");
                sw.WriteLine(curveChar.ComparisonQuantityName);
            }
            // Dependent characteristics get a DEPENDENT_CHARACTERISTIC block with the quoted
            // formula followed by the input names.
            if (characteristic.Dependent)
            {
                WriteCalculation(sw,
                                 characteristic.DependentInputNames,
                                 "DEPENDENT_CHARACTERISTIC",
                                 characteristic.DependentFormula);
            }
            WriteDiscrete(sw, typedef.Discrete, characteristic);
            WriteDisplayIdentifier(sw, characteristic.DisplayIdentifier, characteristic.Name);
            WriteAddressExtension(sw, characteristic);
            WriteExtendedLimits(sw, typedef, 6);
            WriteFormat(sw, typedef, typedef.Conversion, 6);
            // GUARD_RAILS is written at most once: from the curve when the characteristic is a
            // curve, otherwise from the map when it is a map; any other kind never gets it.
            if (curveChar != null)
            {
                if (curveChar.GuardRails)
                {
                    sw.WriteLine("      GUARD_RAILS");
                }
            }
            else
            {
                var map = characteristic as IMap;
                if ((map != null) && map.GuardRails)
                {
                    sw.WriteLine("      GUARD_RAILS");
                }
            }
            var cuboid = characteristic as ICuboid;
            if (cuboid != null)
            {
                // MAP_LIST is written as a /begin block and keeps every named reference of the
                // characteristic type, because skipNonExisting is false here whatever
                // OmitInvalidReferencesInFolders says.
                WriteNameRefList(sw,
                                 cuboid.MapReferenceNames,
                                 ReferenceType.RefCharacteristic,
                                 "MAP_LIST",
                                 false);
            }
            var block = typedef as IValueBlockTypedef;
            if (block != null)
            {
                // Value-block dimensions; an empty dimension list writes nothing.
                WriteMatrixDim(sw, block.Dimensions, 6);
            }
            WriteMaxRefesh(sw, characteristic, 0);
            var ascii = typedef as IAsciiTypedef;
            if (ascii != null)
            {
                // NUMBER, the string length, is always written for ASCII typedefs.
                sw.Write("      NUMBER ");
                sw.WriteLine((int)ascii.Length);
                // ENCODING is left out when it is the default encoding or when the version check
                // at 170 rejects it for this characteristic.
                if ((ascii.Encoding != Encoding.Default)
                    && mVersionCheck.CanWriteKeyword("ENCODING",
                                                     170,
                                                     characteristic))
                {
                    sw.Write("      ENCODING ");
                    sw.WriteLine(FormatHelper.EncodingString[ascii.Encoding]);
                }
            }
            WriteModelLink(sw, characteristic);
            WritePhysUnit(sw, typedef, typedef.Conversion, 6, characteristic);
            WriteRefMemorySegment(sw, characteristic);
            WriteStepSize(sw, typedef, 6, characteristic);
            WriteSymbolLink(sw, characteristic);
            // Virtual characteristics end with a VIRTUAL_CHARACTERISTIC block, built by the same
            // WriteCalculation routine as the dependent one.
            if (characteristic.Virtual)
            {
                WriteCalculation(sw 
                                , characteristic.VirtualInputNames
                                , "VIRTUAL_CHARACTERISTIC"
                                , characteristic.VirtualFormula);
            }
            WriteIfData(sw, characteristic.IfDataObjects, 6);
            sw.WriteLine("    /end CHARACTERISTIC");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one COMPU_METHOD. The kind is found by testing interfaces in this order: formula,
        /// rational, linear, identity, table, verbal table. When the version check cannot write the
        /// conversion type as it is, linear and identity conversions are given as six rational
        /// coefficients instead, and the type keyword is chosen with that in mind.
        /// </summary>
        internal void WriteConversionMethod(StreamWriter sw, IConversionMethod conversion)
        {
            // True when CanWriteConversionType returns false; the flag reaches
            // ConversionTypeToString as well as the linear and identity branches.
            bool writeAsCompuVtab = !mVersionCheck.CanWriteConversionType(conversion);

            // Only table conversions supply an interpolation flag; for every other kind it stays
            // false when the type keyword is chosen.
            bool hasInterpolation = false;
            var tableConversion = conversion as ITableConversion;
            if (tableConversion != null)
            {
                hasInterpolation = tableConversion.Interpolation;
            }

            sw.Write("    /begin COMPU_METHOD ");
            sw.Write(conversion.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(conversion.Comment));
            sw.Write("      ");
            sw.Write(FormatHelper.ConversionTypeToString(conversion.ConversionType, writeAsCompuVtab, hasInterpolation));
            sw.Write(" ");
            // Format and unit are always quoted; a null value becomes an empty quoted string
            // through MaskString.
            sw.Write(MaskString(conversion.Format));
            sw.Write(" ");
            sw.WriteLine(MaskString(conversion.Unit));
            var formula = conversion as IFormulaConversion;
            if (formula != null)
            {
                // One callback and one constant provider serve both the forward and the inverse
                // formula.
                var callBack = new FormulaParserCallback(mInformationHandler);
                // The stored formula is not copied as it is: it is parsed and its text generated
                // again for the target version, with 160 and the current digit setting passed to
                // the factory.
                IFormula formulaText = FormulaFactory.CreateFormula(callBack,
                                                                    conversion.Name,
                                                                    formula.Formula,
                                                                    160,
                                                                    mSettings.SignificantDigitsForDouble);
                var constantProvider = new SystemConstantProvider(conversion.Module);

                // System constants referenced in the formula are looked up through the module's
                // SystemConstantProvider during parsing, before GetFormulaText produces the text,
                // which is then quoted.
                formulaText.ParseFormula(constantProvider.GetSysConstValue);
                sw.WriteLine("      /begin FORMULA");
                sw.Write("        ");
                sw.WriteLine(MaskString(formulaText.GetFormulaText(mSettings.ASAP2Version, false)));
                // FORMULA_INV is nested inside the FORMULA block and only written when an inverse
                // formula exists.
                if (formula.HasInverseFormula)
                {
                    formulaText =
                        FormulaFactory.CreateFormula(callBack,
                                                     conversion.Name,
                                                     formula.InverseFormula,
                                                     160,
                                                     mSettings.SignificantDigitsForDouble);
                    formulaText.ParseFormula(constantProvider.GetSysConstValue);
                    sw.Write("        FORMULA_INV ");
                    sw.WriteLine(MaskString(formulaText.GetFormulaText(mSettings.ASAP2Version, false)));
                }
                sw.WriteLine("      /end FORMULA");
            }
            else
            {
                var rational = conversion as IRationalConversion;
                if (rational != null)
                {
                    // The six coefficients A to F go on one line, in that order.
                    sw.Write("      COEFFS ");
                    sw.Write(rational.A.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.Write(rational.B.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.Write(rational.C.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.Write(rational.D.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.Write(rational.E.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.WriteLine(rational.F.ToString(mDoubleSpecifier,
                                                     CultureInfo.InvariantCulture));
                }
                else
                {
                    var linear = conversion as ILinearConversion;
                    if (linear != null)
                    {
                        // Native form: factor, then offset.
                        if (!writeAsCompuVtab)
                        {
                            sw.Write("      COEFFS_LINEAR ");
                            sw.Write(linear.Factor.ToString(mDoubleSpecifier,
                                                            CultureInfo.InvariantCulture));
                            sw.Write(" ");
                            sw.WriteLine(linear.Offset.ToString(mDoubleSpecifier,
                                                                CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            // Rewritten form: the coefficients 0 1 -Offset 0 0 Factor. Read as the
                            // rational function (A*x*x + B*x + C)/(D*x*x + E*x + F), this is (x -
                            // Offset)/Factor, the inverse of Factor*x + Offset. For example,
                            // Factor 2 and Offset 10 give COEFFS 0 1 -10 0 0 2.
                            sw.Write("      COEFFS 0 1 ");
                            sw.Write((-linear.Offset).ToString(mDoubleSpecifier,
                                                               CultureInfo.InvariantCulture));
                            sw.Write(" 0 0 ");
                            sw.WriteLine(linear.Factor.ToString(mDoubleSpecifier,
                                                                CultureInfo.InvariantCulture));
                        }
                    }
                    else if (conversion.ConversionType == ConversionType.Identity)
                    {
                        // In native form, an identity conversion needs no data line; when
                        // rewritten, it becomes 0 1 0 0 0 1, which is x divided by 1.
                        if (writeAsCompuVtab)
                        {
                            sw.WriteLine("      COEFFS 0 1 0 0 0 1");
                        }
                    }
                    else
                    {
                        var tabConv = conversion as ITableConversion;
                        if (tabConv != null)
                        {
                            // A null or empty table name is written as __, so COMPU_TAB_REF is
                            // always followed by a token.
                            string tableLink = tabConv.TableName;
                            if (string.IsNullOrEmpty(tableLink))
                            {
                                tableLink = "__";
                            }
                            sw.Write("      COMPU_TAB_REF ");
                            sw.WriteLine(tableLink);
                        }
                        else
                        {
                            // Verbal table conversions use the same COMPU_TAB_REF keyword as
                            // numeric tables; a conversion matching none of the tested kinds gets
                            // no data line.
                            var vTabConv = conversion as IVtabConversion;
                            if (vTabConv != null)
                            {
                                string tableLink = vTabConv.TableName;
                                if (string.IsNullOrEmpty(tableLink))
                                {
                                    tableLink = "__";
                                }
                                sw.Write("      COMPU_TAB_REF ");
                                sw.WriteLine(tableLink);
                            }
                        }
                    }
                }
            }
            // STATUS_STRING_REF is checked against minimal version 160 for this conversion; the
            // table name is not quoted.
            if (conversion.HasStatusStringRef
                && mVersionCheck.CanWriteKeyword("STATUS_STRING_REF",
                                                 160,
                                                 conversion))
            {
                sw.Write("      STATUS_STRING_REF ");
                sw.WriteLine(conversion.StatusTableName);
            }
            // REF_UNIT is written whenever a name is set, without a version check.
            if (!string.IsNullOrEmpty(conversion.RefUnitName))
            {
                sw.Write("      REF_UNIT ");
                sw.WriteLine(conversion.RefUnitName);
            }
            sw.WriteLine("    /end COMPU_METHOD");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes the ASAP2_VERSION line for the target version, opens the PROJECT block and adds
        /// an optional HEADER. The project is left open here.
        /// </summary>
        internal void WriteDatabaseHeader(StreamWriter sw, IDatabase database)
        {
            sw.Write("ASAP2_VERSION");
            sw.Write(" ");
            sw.WriteLine(FormatHelper.A2lVersionToString(mSettings.ASAP2Version));
            sw.Write("/begin PROJECT");
            sw.Write(" ");
            sw.Write(database.ProjectName);
            sw.Write(" ");
            sw.WriteLine(MaskString(database.ProjectComment));
            // HEADER appears when at least one of comment, version or project number is set; if
            // only the number is set, the header comment is still written as an empty quoted
            // string.
            if (!string.IsNullOrEmpty(database.HeaderComment)
                || !string.IsNullOrEmpty(database.HeaderVersion)
                || !string.IsNullOrEmpty(database.ProjectNumber))
            {
                sw.WriteLine();
                sw.Write("  ");
                sw.Write("/begin HEADER");
                sw.Write(" ");
                sw.WriteLine(MaskString(database.HeaderComment));
                if (!string.IsNullOrEmpty(database.HeaderVersion))
                {
                    sw.Write("    ");
                    sw.Write("VERSION");
                    sw.Write(" ");
                    sw.WriteLine(MaskString(database.HeaderVersion));
                }
                if (!string.IsNullOrEmpty(database.ProjectNumber))
                {
                    sw.Write("    ");
                    sw.Write("PROJECT_NO");
                    sw.Write(" ");
                    // PROJECT_NO is written without quotes, unlike VERSION above it.
                    sw.WriteLine(database.ProjectNumber);
                }
                sw.WriteLine("  /end HEADER");
            }
        }

        /// <summary>
        /// Writes one FRAME: the unit cast to int and the rate in hex, then the measurement names
        /// under a single FRAME_MEASUREMENT keyword line.
        /// </summary>
        internal void WriteFrame(StreamWriter sw, IFrame frame)
        {
            sw.Write("    /begin FRAME ");
            sw.Write(frame.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(frame.Comment));
            sw.Write("      ");
            sw.Write((int)frame.Unit);
            sw.WriteLine(" 0x{0:X}", frame.Rate);
            // With block false, the tag has no /begin and no /end follows; invalid references are
            // dropped only when OmitInvalidReferencesInFolders is set.
            WriteNameRefList(sw,
                             frame.VariableNames,
                             ReferenceType.RefMeasurement,
                             "FRAME_MEASUREMENT",
                             mSettings.OmitInvalidReferencesInFolders,
                             false);
            WriteIfData(sw, frame.IfDataObjects, 6);
            sw.WriteLine("    /end FRAME");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one FUNCTION. All variable references sit in the single VariableNames list, and
        /// WriteNameRefList keeps only those of the requested ReferenceType. Each of the five
        /// variable keywords therefore gets its own subset, and a keyword whose subset is empty is
        /// not written at all.
        /// </summary>
        internal void WriteFunction(StreamWriter sw, IFunction function)
        {
            sw.Write("    /begin FUNCTION ");
            sw.Write(function.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(function.Comment));
            WriteNameRefList(sw,
                             function.VariableNames,
                             ReferenceType.RefCharacteristic,
                             "REF_CHARACTERISTIC",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteNameRefList(sw,
                             function.VariableNames,
                             ReferenceType.DefCharacteristic,
                             "DEF_CHARACTERISTIC",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteNameRefList(sw,
                             function.VariableNames,
                             ReferenceType.InMeasurement,
                             "IN_MEASUREMENT",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteNameRefList(sw,
                             function.VariableNames,
                             ReferenceType.OutMeasurement,
                             "OUT_MEASUREMENT",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteNameRefList(sw,
                             function.VariableNames,
                             ReferenceType.LocMeasurement,
                             "LOC_MEASUREMENT",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteNameRefList(sw,
                             function.SubFolderNames,
                             ReferenceType.SubFunction,
                             "SUB_FUNCTION",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteAnnotations(sw, function.Annotations, 6);
            // FUNCTION_VERSION is quoted and only written when set.
            if (!string.IsNullOrEmpty(function.Version))
            {
                sw.Write("      ");
                sw.Write("FUNCTION_VERSION");
                sw.Write(" ");
                sw.WriteLine(MaskString(function.Version));
            }
            // AR_COMPONENT needs component info and must pass the version check at 171; inside it,
            // the AR_PROTOTYPE_OF line is optional.
            if (function.HasComponentInfo
                && mVersionCheck.CanWriteKeyword("AR_COMPONENT",
                                                 171,
                                                 function))
            {
                sw.WriteLine("      /begin AR_COMPONENT");
                sw.Write("        ");
                sw.WriteLine(MaskString(function.ComponentType));
                if (!string.IsNullOrEmpty(function.ComponentProtoType))
                {
                    sw.Write("        ");
                    sw.Write("AR_PROTOTYPE_OF");
                    sw.Write(" ");
                    sw.WriteLine(function.ComponentProtoType);
                }
                sw.WriteLine("      /end AR_COMPONENT");
            }
            WriteIfData(sw, function.IfDataObjects, 6);
            sw.WriteLine("    /end FUNCTION");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one GROUP. ROOT marks a top-level group. Variable references are split by
        /// ReferenceType into REF_CHARACTERISTIC and REF_MEASUREMENT, and sub folder names into
        /// SUB_GROUP and FUNCTION_LIST.
        /// </summary>
        internal void WriteGroup(StreamWriter sw, IGroup group)
        {
            sw.Write("    /begin GROUP ");
            sw.Write(group.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(group.Comment));
            if (group.IsRoot)
            {
                sw.WriteLine("      ROOT");
            }
            WriteAnnotations(sw, group.Annotations, 6);
            WriteNameRefList(sw,
                             group.VariableNames,
                             ReferenceType.RefCharacteristic,
                             "REF_CHARACTERISTIC",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteNameRefList(sw,
                             group.VariableNames,
                             ReferenceType.RefMeasurement,
                             "REF_MEASUREMENT",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteNameRefList(sw,
                             group.SubFolderNames,
                             ReferenceType.SubGroup,
                             "SUB_GROUP",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteNameRefList(sw,
                             group.SubFolderNames,
                             ReferenceType.SubFunction,
                             "FUNCTION_LIST",
                             mSettings.OmitInvalidReferencesInFolders);
            WriteIfData(sw, group.IfDataObjects, 6);
            sw.WriteLine("    /end GROUP");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes every IF_DATA object of a container; an empty collection writes nothing. Each
        /// object renders its whole text through GetBlobText, given the indent string, the current
        /// SignificantDigitsForDouble and the value 2.
        /// </summary>
        internal void WriteIfData(StreamWriter sw, IIfDataObjects ifDataObjects, int indent, bool spaceLine = false)
        {
            string pad = string.Empty.PadLeft(indent);
            foreach (IIfDataObject ifDataObject in ifDataObjects.IfDataObjects)
            {
                string text = ifDataObject.GetBlobText(pad, (uint)mSettings.SignificantDigitsForDouble, 2);
                // Line feeds in the rendered text become carriage return plus line feed before
                // writing.
                text = text.Replace("\n", "\r\n");
                sw.WriteLine(text);
                // spaceLine adds a blank line after each object, including the last one.
                if (spaceLine)
                {
                    sw.WriteLine();
                }
            }
        }

        /// <summary>
        /// Writes one INSTANCE: typedef name and hex address, optional keywords, then one OVERWRITE
        /// block per overwrite entry. Here IF_DATA comes in the middle, before LAYOUT and
        /// MATRIX_DIM, whereas the other object writers in this class put it just before the end
        /// tag.
        /// </summary>
        internal void WriteInstance(StreamWriter sw, IInstance instance, IModule module)
        {
            if (!mVersionCheck.CanWriteInstance(instance))
            {
                return;
            }

            sw.Write("    /begin INSTANCE ");
            sw.Write(instance.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(instance.Comment));
            sw.Write("      ");
            sw.Write(instance.TypedefName);
            sw.WriteLine(" 0x{0:X}", instance.Address);
            // For instances, ADDRESS_TYPE is checked against minimal version 171.
            WriteAddressType(sw,
                             instance.AddressType,
                             instance,
                             171,
                             6);
            WriteAnnotations(sw, instance.Annotations, 6);
            WriteCalibrationAccessType(sw, instance.AccessType);
            WriteDisplayIdentifier(sw, instance.DisplayIdentifier, instance.Name);
            WriteAddressExtension(sw, instance);
            WriteIfData(sw, instance.IfDataObjects, 6);
            // LAYOUT for instances uses minimal version 0 and appears only when there are
            // dimensions and the index mode is known.
            WriteLayout(sw, instance.Dimensions, instance.IndexMode, instance, 0, 6);
            WriteMatrixDim(sw, instance.Dimensions, 6);
            WriteMaxRefesh(sw, instance, 0);
            WriteModelLink(sw, instance);

            // Each OVERWRITE line carries the overwrite name and the axis number cast to int;
            // every keyword inside is governed by its own Has flag.
            foreach (IInstanceOverwrite overwrite in instance.Overwrites)
            {
                sw.Write("      /begin OVERWRITE ");
                sw.Write(overwrite.Name);
                sw.Write(" ");
                sw.WriteLine((int)overwrite.AxisNumber);
                if (overwrite.HasConversion)
                {
                    sw.Write("        CONVERSION ");
                    // An empty conversion name becomes NO_COMPU_METHOD, so a written CONVERSION
                    // always has an argument.
                    sw.WriteLine(string.IsNullOrEmpty(overwrite.ConversionName) ? "NO_COMPU_METHOD" : overwrite.ConversionName);
                }
                if (overwrite.HasExtendedLimits)
                {
                    sw.Write("        EXTENDED_LIMITS ");
                    sw.Write(overwrite.ExtendedMin.ToString(mDoubleSpecifier,
                                                            CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.WriteLine(overwrite.ExtendedMax.ToString(mDoubleSpecifier,
                                                                CultureInfo.InvariantCulture));
                }
                if (overwrite.HasFormat)
                {
                    sw.Write("        FORMAT ");
                    sw.WriteLine(MaskString(overwrite.Format));
                }
                if (overwrite.HasInputQuantity)
                {
                    sw.Write("        INPUT_QUANTITY ");
                    // Likewise, an empty input quantity name becomes NO_INPUT_QUANTITY.
                    sw.WriteLine(string.IsNullOrEmpty(overwrite.InputQuantityName) ? "NO_INPUT_QUANTITY" : overwrite.InputQuantityName);
                }
                if (overwrite.HasLimits)
                {
                    sw.Write("        LIMITS ");
                    sw.Write(overwrite.MinValue.ToString(mDoubleSpecifier,
                                                         CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.WriteLine(overwrite.MaxValue.ToString(mDoubleSpecifier,
                                                             CultureInfo.InvariantCulture));
                }
                // Monotony inside an overwrite is indented at 8 and checked against the instance.
                WriteMonotony(sw, overwrite.Monotony, 8, instance);
                if (overwrite.HasPhysUnit)
                {
                    sw.Write("        PHYS_UNIT ");
                    sw.WriteLine(MaskString(overwrite.PhysUnit));
                }
                sw.WriteLine("      /end OVERWRITE");
            }

            // READ_WRITE follows the overwrites and comes before SYMBOL_LINK.
            if (instance.ReadWrite)
            {
                sw.WriteLine("      READ_WRITE");
            }
            WriteSymbolLink(sw, instance);
            sw.WriteLine("    /end INSTANCE");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one MEASUREMENT. The typedef cast runs before the version check, so
        /// measure.Typedef must implement IMeasurementTypedef. The second line holds data type,
        /// conversion, resolution as int, accuracy and limits; the address appears later, as
        /// ECU_ADDRESS.
        /// </summary>
        internal void WriteMeasurement(StreamWriter sw, IMeasurement measure, IModule module)
        {
            var typedef = (IMeasurementTypedef)measure.Typedef;
            if (!mVersionCheck.CanWriteMeasurement(measure, typedef))
            {
                return;
            }

            sw.Write("    /begin MEASUREMENT ");
            sw.Write(measure.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(measure.Comment));
            sw.Write("      ");
            sw.Write(DataTypeString(typedef.DataType));
            sw.Write(" ");
            sw.Write(typedef.HasConversion ? typedef.ConversionName : "NO_COMPU_METHOD");
            sw.Write(" ");
            sw.Write((int)typedef.Resolution);
            sw.Write(" ");
            sw.Write(typedef.Accuracy.ToString(mDoubleSpecifier,
                                               CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.Write(typedef.LowerLimit.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.WriteLine(typedef.UpperLimit.ToString(mDoubleSpecifier,
                                                     CultureInfo.InvariantCulture));
            // A null item with minimal version 0 gives the check no object for context.
            WriteAddressType(sw, typedef.AddressType, null, 0u, 6);
            WriteAnnotations(sw, measure.Annotations, 6);
            WriteBitMask(sw, typedef.BitMask, VDataType.Bitmask(typedef.DataType));
            WriteBitOperation(sw, typedef);
            WriteByteOrder(sw, typedef.LocalByteOrder, module.ByteOrder, 6);
            WriteDiscrete(sw, typedef.Discrete, measure);
            WriteDisplayIdentifier(sw, measure.DisplayIdentifier, measure.Name);
            // ECU_ADDRESS is written only when AddressValid is set, in uppercase hex.
            if (measure.AddressValid)
            {
                sw.WriteLine("      ECU_ADDRESS 0x{0:X}", measure.Address);
            }

            WriteAddressExtension(sw, measure);
            // An error mask of zero means none and is not written.
            if (typedef.ErrorMask != 0)
            {
                sw.WriteLine("      ERROR_MASK 0x{0:X}", typedef.ErrorMask);
            }
            WriteFormat(sw, typedef, typedef.Conversion, 6);
            // 0x10 * 10 is 160, the minimal version passed for LAYOUT on measurements.
            WriteLayout(sw, typedef.Dimensions, typedef.IndexMode, typedef, 0x10 * 10, 6);
            WriteMaxRefesh(sw, measure, 0);
            WriteMatrixDim(sw, typedef.Dimensions, 6);
            WriteModelLink(sw, measure);
            WritePhysUnit(sw, typedef, typedef.Conversion, 6, measure);
            if (measure.WriteAccess)
            {
                sw.WriteLine("      READ_WRITE");
            }
            WriteRefMemorySegment(sw, measure);
            WriteSymbolLink(sw, measure);
            // VIRTUAL lists the input names on a single line, each followed by a space, without
            // the wrapping that WriteCalculation applies.
            if (measure.Virtual)
            {
               sw.WriteLine("      /begin VIRTUAL");
               sw.Write("        ");
               foreach (INamedReference nameRef in measure.VirtualInputNames)
               {
                   sw.Write(nameRef.Name);
                   sw.Write(" ");
               }
               sw.WriteLine();
               sw.WriteLine("      /end VIRTUAL");
            }
            WriteIfData(sw, measure.IfDataObjects, 6);
            sw.WriteLine("    /end MEASUREMENT");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes MOD_COMMON unless OmitModCommon is set. Deposit is compared with Deposit.Default,
        /// so it is written whenever the module sets one. Byte order is compared with a fixed byte
        /// order and can be dropped under OptimizeByteOrder, but only after the version check
        /// accepts the module's byte order.
        /// </summary>
        internal void WriteModCommon(StreamWriter sw, IModule module)
        {
            if (!mSettings.OmitModCommon)
            {
                sw.Write("    /begin MOD_COMMON ");
                sw.WriteLine(MaskString(module.ModCommonComment));
                WriteDeposit(sw, module.Deposit, Deposit.Default, 6);
                if (mVersionCheck.CanWriteByteOrder(module.ByteOrder, module))
                {
                    WriteByteOrder(sw, module.ByteOrder, ByteOrder.Intel, 6);
                }
                // A DATA_SIZE of zero means unset and is skipped.
                if (module.DataSize > 0)
                {
                    sw.Write("      DATA_SIZE ");
                    sw.WriteLine((int)module.DataSize);
                }
                // BYTE, WORD, LONG, FLOAT32 and FLOAT64 use default 0 and minimal version 0, so
                // OptimizeAlignment drops them only when they are zero. FLOAT16 uses default 2 at
                // minimal version 171, and INT64 default 0 at minimal version 160; for targets
                // below those versions, WriteAlignment also drops a value equal to the default.
                WriteAlignment(sw, "BYTE", module.AlignmentByte, 0, 0, module);
                WriteAlignment(sw, "WORD", module.AlignmentWord, 0, 0, module);
                WriteAlignment(sw, "LONG", module.AlignmentLong, 0, 0, module);
                WriteAlignment(sw, "FLOAT16_IEEE", module.AlignmentFloat16, 2, 171, module);
                WriteAlignment(sw, "FLOAT32_IEEE", module.AlignmentFloat32, 0, 0, module);
                WriteAlignment(sw, "FLOAT64_IEEE", module.AlignmentDouble, 0, 0, module);
                WriteAlignment(sw, "INT64", module.AlignmentInt64, 0, 0x10 * 10, module);
                
                sw.WriteLine("    /end MOD_COMMON");
            }
        }

        /// <summary>
        /// Writes MOD_PAR unless OmitModPar is set. Each text field is written only when non-empty,
        /// and quoted. Memory segments and system constants come from the lists passed in; EPK
        /// addresses and calibration methods are read from the module.
        /// </summary>
        internal void WriteModPar(StreamWriter sw, IModule module, bool createInvalidCalibrationHandles, List<IMemorySegment> memorySegments, List<ISystemConstant> systemConstants)
        {
            if (!mSettings.OmitModPar)
            {
                sw.WriteLine();
                sw.Write("    /begin MOD_PAR ");
                sw.WriteLine(MaskString(module.ModParComment));
                if (!string.IsNullOrEmpty(module.Version))
                {
                    sw.Write("      VERSION ");
                    sw.WriteLine(MaskString(module.Version));
                }
                // One ADDR_EPK line per address, in the module's order, in hex.
                foreach (uint adddress in module.EpkAddresses)
                {
                    sw.WriteLine("      ADDR_EPK 0x{0:X}", adddress);
                }
                if (!string.IsNullOrEmpty(module.EpkString))
                {
                    sw.Write("      EPK ");
                    sw.WriteLine(MaskString(module.EpkString));
                }
                if (!string.IsNullOrEmpty(module.Supplier))
                {
                    sw.Write("      SUPPLIER ");
                    sw.WriteLine(MaskString(module.Supplier));
                }
                if (!string.IsNullOrEmpty(module.Customer))
                {
                    sw.Write("      CUSTOMER ");
                    sw.WriteLine(MaskString(module.Customer));
                }
                if (!string.IsNullOrEmpty(module.CustomerNo))
                {
                    sw.Write("      CUSTOMER_NO ");
                    sw.WriteLine(MaskString(module.CustomerNo));
                }
                if (!string.IsNullOrEmpty(module.User))
                {
                    sw.Write("      USER ");
                    sw.WriteLine(MaskString(module.User));
                }
                if (!string.IsNullOrEmpty(module.PhoneNumber))
                {
                    sw.Write("      PHONE_NO ");
                    sw.WriteLine(MaskString(module.PhoneNumber));
                }
                if (!string.IsNullOrEmpty(module.EcuName))
                {
                    sw.Write("      ECU ");
                    sw.WriteLine(MaskString(module.EcuName));
                }
                if (!string.IsNullOrEmpty(module.CpuName))
                {
                    sw.Write("      CPU_TYPE ");
                    sw.WriteLine(MaskString(module.CpuName));
                }
                if (module.NumberOfInterfaces > 0)
                {
                    sw.Write("      NO_OF_INTERFACES ");
                    sw.WriteLine((int)module.NumberOfInterfaces);
                }
                // Segments that CanWriteMemorySegment rejects are skipped entirely, including
                // their IF_DATA.
                foreach (IMemorySegment memSeg in memorySegments)
                {
                    if (mVersionCheck.CanWriteMemorySegment(memSeg))
                    {
                        sw.WriteLine("      /begin MEMORY_SEGMENT");
                        sw.Write("        ");
                        sw.Write(memSeg.Name);
                        sw.Write(" ");
                        sw.Write(MaskString(memSeg.Comment));
                        sw.Write(" ");
                        // The program type, memory type and location keywords come from
                        // FormatHelper lookups keyed by the enum values.
                        sw.Write(FormatHelper.ProgramTypeString[memSeg.ProgramType]);
                        sw.Write(" ");
                        sw.Write(FormatHelper.MemoryTypeString[memSeg.MemoryType]);
                        sw.Write(" ");
                        sw.Write(FormatHelper.MemoryLocationString[memSeg.MemoryLocation]);
                        sw.Write(" 0x{0:X} 0x{1:X}",
                                 memSeg.Address,
                                 memSeg.Size);
                        // Offsets follow on the same line as signed decimal numbers.
                        foreach (int offset in memSeg.Offsets)
                        {
                            sw.Write(" ");
                            sw.Write(offset);
                        }
                        sw.WriteLine();
                        // Segment IF_DATA is indented one level deeper, at 8.
                        WriteIfData(sw, memSeg.IfDataObjects, 8);
                        sw.WriteLine("      /end MEMORY_SEGMENT");
                    }
                }
                // Each SYSTEM_CONSTANT writes both name and value quoted.
                if (mSettings.OmitSystemConstants == false)
                {
                    foreach (ISystemConstant sysConst in systemConstants)
                    {
                        sw.Write("      SYSTEM_CONSTANT ");
                        sw.Write(MaskString(sysConst.Name));
                        sw.Write(" ");
                        sw.WriteLine(MaskString(sysConst.Value));
                    }
                }
                
                foreach (ICalibrationMethod calibrationMethod in module.CalibrationMethods)
                {
                    sw.WriteLine("      /begin CALIBRATION_METHOD");
                    sw.Write("        ");
                    sw.Write(MaskString(calibrationMethod.Name));
                    // The method name is quoted and its version printed in hex.
                    sw.WriteLine(" 0x{0:X}", calibrationMethod.Version);
                    foreach (ICalibrationHandle handle in calibrationMethod.CalibrationHandles)
                    {
                        sw.WriteLine("        /begin CALIBRATION_HANDLE");
                        sw.Write("          ");
                        foreach (int number in handle.Handles)
                        {
                            // Handles are written in hex on one line, each followed by a space.
                            sw.Write("0x{0:X} ", number);
                        }
                        sw.WriteLine();
                        // CALIBRATION_HANDLE_TEXT is checked against the module at 0x10 * 10 +
                        // 0x0, which is 160.
                        if (!string.IsNullOrEmpty(handle.HandleText)
                            && mVersionCheck.CanWriteKeyword("CALIBRATION_HANDLE_TEXT",
                                                             0x10 * 10 + 0x0,
                                                             module))
                        {
                            sw.Write("          ");
                            sw.Write("CALIBRATION_HANDLE_TEXT");
                            sw.Write(" ");
                            sw.WriteLine(MaskString(handle.HandleText));
                        }
                        sw.WriteLine("        /end CALIBRATION_HANDLE");
                    }
                    sw.WriteLine("      /end CALIBRATION_METHOD");
                }

                // A zero offset is not written.
                if (module.EcuCalibrationOffset != 0)
                {
                    sw.WriteLine("      ECU_CALIBRATION_OFFSET 0x{0:X}",
                                 module.EcuCalibrationOffset);
                }
                sw.WriteLine("    /end MOD_PAR");
                sw.WriteLine();
            }
        }

        /// <summary>
        /// Opens a MODULE block with its name and quoted comment.
        /// </summary>
        internal void WriteModuleHeader(StreamWriter sw, IModule module)
        {
            sw.WriteLine();
            sw.Write("  /begin MODULE ");
            sw.Write(module.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(module.Comment));
        }

        /// <summary>
        /// Writes one COMPU_TAB. TAB_INTP or TAB_NOINTP is followed by the pair count, then one
        /// line per pair, fetched by index from 0 to the count minus one; a count of zero writes
        /// the header and no rows.
        /// </summary>
        internal void WriteNumericConversionTable(StreamWriter sw, INumericTable table)
        {
            sw.Write("    /begin COMPU_TAB ");
            sw.Write(table.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(table.Comment));
            sw.Write(table.Interpolation ? "      TAB_INTP " : "      TAB_NOINTP ");
            sw.WriteLine((int)table.NumberValuePairs);
            // The loop runs on the unsigned count, so NumberValuePairs is read again on every
            // pass.
            for (uint i = 0; i < table.NumberValuePairs; ++i)
            {
                INumericValPair val = table.GetValuePair(i);
                sw.Write("      ");
                sw.Write(val.IntVal.ToString(mDoubleSpecifier,
                                             CultureInfo.InvariantCulture));
                sw.Write(" ");
                sw.WriteLine(val.PhysVal.ToString(mDoubleSpecifier,
                                                  CultureInfo.InvariantCulture));
            }
            // DEFAULT_VALUE and DEFAULT_VALUE_NUMERIC are independent of each other; the numeric
            // one is also checked at 160.
            if (table.HasDefaultValue)
            {
                sw.Write("      DEFAULT_VALUE ");
                sw.WriteLine(MaskString(table.DefaultValue));
            }
            if (table.HasDefaultNumeric
                && mVersionCheck.CanWriteKeyword("DEFAULT_VALUE_NUMERIC",
                                                 0x10 * 10 + 0x0,
                                                 table))
            {
                sw.Write("      DEFAULT_VALUE_NUMERIC ");
                sw.WriteLine(table.DefaultNumeric.ToString(mDoubleSpecifier,
                                                           CultureInfo.InvariantCulture));
            }
            sw.WriteLine("    /end COMPU_TAB");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one /include line per partial database, with its path relative to pathReference.
        /// Both paths are made absolute and turned into URIs, and MakeRelativeUri treats the last
        /// segment of pathReference as a file. For a main file C:\a\main.a2l and a part
        /// C:\a\sub\p.a2l, the written path is sub/p.a2l, with forward slashes.
        /// </summary>
        internal void WritePartialDatabaseReference(StreamWriter sw,
                                                    List<PartialDatabase> partialDatabases,
                                                    string pathReference)
        {
            foreach (PartialDatabase partial in partialDatabases)
            {
                sw.Write("    ");
                sw.Write("/include");
                sw.Write(" \"");
                string file = partial.FileName;
                try
                {
                    var from = new Uri(Path.GetFullPath(pathReference));
                    var to = new Uri(Path.GetFullPath(partial.FileName));
                    var relativeUri = from.MakeRelativeUri(to);

                    // MakeRelativeUri escapes characters such as spaces; unescaping turns %20 back
                    // into a space, so the included name matches the file name.
                    file = Uri.UnescapeDataString(relativeUri.OriginalString);
                }
                catch (Exception ex)
                {
                    // On any exception the error is reported as internal, and the file name is
                    // written exactly as stored, so the include line is still produced.
                    mNotificationHandler.ErrorMessage(ErrorCode.InternalError,
                                                      null,
                                                      "internal uri error",
                                                      ex);
                }

                // The path is written between quotes without going through MaskString, so any
                // quotes or backslashes in it are written as they are.
                sw.Write(file);
                sw.WriteLine("\"");
                sw.WriteLine();
            }
        }

        /// <summary>
        /// Writes one RECORD_LAYOUT: components in position order, optional FIX_NO_AXIS_PTS and
        /// local alignment keywords, then the two static flags.
        /// </summary>
        internal void WriteRecordLayout(StreamWriter sw, IRecordLayout recordLayout, IModule module)
        {
            sw.Write("    /begin RECORD_LAYOUT ");
            sw.WriteLine(recordLayout.Name);
            // A copy is sorted, so the model's own collection keeps its order; List.Sort is not
            // stable, so components with equal Position may come out in any order.
            var components = new List<IRecordLayoutComponent>(recordLayout.Components);
            components.Sort((c1, c2) =>
                            {
                                return c1.Position.CompareTo(c2.Position);
                            });

            foreach (IRecordLayoutComponent component in components)
            {
                // Components that the version check rejects are skipped one by one; the rest keep
                // their position numbers, so the output may skip numbers.
                if (!mVersionCheck.CanWriteRecordLayoutComponent(component, recordLayout))
                {
                    continue;
                }
                // The data type name is computed for every component, but the Reserved case writes
                // a data size from FormatHelper instead.
                string type = DataTypeString(component.DataType);
                sw.Write("      ");
                sw.Write(component.ComponentTypeString);
                sw.Write(" ");
                sw.Write((int)component.Position);
                sw.Write(" ");
                // Each line is keyword and position, then arguments depending on the kind: data
                // type alone for most kinds; data type, index mode and address type for function
                // values and axis points; and for axis rescale, the maximum number in addition.
                switch (component.ComponentType)
                {
                    case RecordLayoutComponentType.FncValues:
                        sw.Write(type);
                        sw.Write(" ");
                        sw.Write(FormatHelper.IndexModeString[component.IndexMode]);
                        sw.Write(" ");
                        sw.WriteLine(FormatHelper.AddressTypeString[component.AddressType]);
                        break;
                    case RecordLayoutComponentType.Identification:
                    case RecordLayoutComponentType.NoAxisPointsX:
                    case RecordLayoutComponentType.NoAxisPointsY:
                    case RecordLayoutComponentType.NoAxisPointsZ:
                    case RecordLayoutComponentType.NoAxisPoints4:
                    case RecordLayoutComponentType.NoAxisPoints5:
                    case RecordLayoutComponentType.NumberRescale:
                    case RecordLayoutComponentType.SourceAddrX:
                    case RecordLayoutComponentType.RipAddrW:
                    case RecordLayoutComponentType.RipAddrX:
                    case RecordLayoutComponentType.RipAddrY:
                    case RecordLayoutComponentType.RipAddrZ:
                    case RecordLayoutComponentType.OffsetOperatorX:
                    case RecordLayoutComponentType.ShiftOperatorX:
                    case RecordLayoutComponentType.DistanceOperatorX:
                    case RecordLayoutComponentType.DistanceOperatorY:
                    case RecordLayoutComponentType.DistanceOperatorZ:
                    // default shares this branch with the listed kinds, so any component type not
                    // named in the switch writes only its data type.
                    default:
                        sw.WriteLine(type);
                        break;
                    case RecordLayoutComponentType.AxisPointsX:
                    case RecordLayoutComponentType.AxisPointsY:
                    case RecordLayoutComponentType.AxisPointsZ:
                    case RecordLayoutComponentType.AxisPoints4:
                    case RecordLayoutComponentType.AxisPoints5:
                        sw.Write(type);
                        sw.Write(" ");
                        sw.Write(FormatHelper.IndexModeString[component.IndexMode]);
                        sw.Write(" ");
                        sw.WriteLine(FormatHelper.AddressTypeString[component.AddressType]);
                        break;
                    case RecordLayoutComponentType.AxisRescale:
                        sw.Write(type);
                        sw.Write(" ");
                        sw.Write((int)component.MaxNumber);
                        sw.Write(" ");
                        sw.Write(FormatHelper.IndexModeString[component.IndexMode]);
                        sw.Write(" ");
                        sw.WriteLine(FormatHelper.AddressTypeString[component.AddressType]);
                        break;
                    case RecordLayoutComponentType.Reserved:
                        sw.WriteLine(FormatHelper.DataSizeToString(component.DataType));
                        break;
                }
            }
            // The fixed axis point counts for X, Y and Z are written without a version check; 4
            // and 5 need minimal version 160.
            if (recordLayout.HasFixNumberOfXAxisPoints)
            {
                sw.Write("      FIX_NO_AXIS_PTS_X ");
                sw.WriteLine((int)recordLayout.FixNumberOfXAxisPoints);
            }
            if (recordLayout.HasFixNumberOfYAxisPoints)
            {
                sw.Write("      FIX_NO_AXIS_PTS_Y ");
                sw.WriteLine((int)recordLayout.FixNumberOfYAxisPoints);
            }
            if (recordLayout.HasFixNumberOfZAxisPoints)
            {
                sw.Write("      FIX_NO_AXIS_PTS_Z ");
                sw.WriteLine((int)recordLayout.FixNumberOfZAxisPoints);
            }
            if (recordLayout.HasFixNumberOf4AxisPoints
                && mVersionCheck.CanWriteKeyword("FIX_NO_AXIS_PTS_4",
                                                 160,
                                                 recordLayout))
            {
                sw.Write("      FIX_NO_AXIS_PTS_4 ");
                sw.WriteLine((int)recordLayout.FixNumberOf4AxisPoints);
            }
            if (recordLayout.HasFixNumberOf5AxisPoints
                && mVersionCheck.CanWriteKeyword("FIX_NO_AXIS_PTS_5",
                                                 160,
                                                 recordLayout))
            {
                sw.Write("      FIX_NO_AXIS_PTS_5 ");
                sw.WriteLine((int)recordLayout.FixNumberOf5AxisPoints);
            }
            // Alignments are written only where the layout overrides them locally. The module
            // value serves as the default, so under OptimizeAlignment an override equal to the
            // module's setting is dropped.
            if (recordLayout.HasLocalAlignmentByte)
            {
                WriteAlignment(sw,
                               "BYTE",
                               recordLayout.AlignmentByte,
                               module.AlignmentByte,
                               0,
                               recordLayout);
            }
            if (recordLayout.HasLocalAlignmentWord)
            {
                WriteAlignment(sw,
                               "WORD",
                               recordLayout.AlignmentWord,
                               module.AlignmentWord,
                               0,
                               recordLayout);
            }
            if (recordLayout.HasLocalAlignmentLong)
            {
                WriteAlignment(sw,
                               "LONG",
                               recordLayout.AlignmentLong,
                               module.AlignmentLong,
                               0,
                               recordLayout);
            }
            if (recordLayout.HasLocalAlignmentFloat16)
            {
                WriteAlignment(sw,
                               "FLOAT16_IEEE",
                               recordLayout.AlignmentFloat16,
                               module.AlignmentFloat16,
                               171,
                               recordLayout);
            }
            if (recordLayout.HasLocalAlignmentFloat32)
            {
                WriteAlignment(sw,
                               "FLOAT32_IEEE",
                               recordLayout.AlignmentFloat32,
                               module.AlignmentFloat32,
                               0,
                               recordLayout);
            }
            if (recordLayout.HasLocalAlignmentDouble)
            {
                WriteAlignment(sw,
                               "FLOAT64_IEEE",
                               recordLayout.AlignmentDouble,
                               module.AlignmentDouble,
                               0,
                               recordLayout);
            }
            if (recordLayout.HasLocalAlignmentInt64)
            {
                WriteAlignment(sw,
                               "INT64",
                               recordLayout.AlignmentInt64,
                               module.AlignmentInt64,
                               0x10 * 10,
                               recordLayout);
            }
            // STATIC_RECORD_LAYOUT is checked at 160 and STATIC_ADDRESS_OFFSETS at 170.
            if (recordLayout.StaticRecordLayout
                && mVersionCheck.CanWriteKeyword("STATIC_RECORD_LAYOUT",
                                                 0x10 * 10,
                                                 recordLayout))
            {
                sw.WriteLine("      STATIC_RECORD_LAYOUT");
            }
            if (recordLayout.StaticAddressOffsets
                && mVersionCheck.CanWriteKeyword("STATIC_ADDRESS_OFFSETS",
                                                 170,
                                                 recordLayout))
            {
                sw.WriteLine("      STATIC_ADDRESS_OFFSETS");
            }
            sw.WriteLine("    /end RECORD_LAYOUT");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one TRANSFORMER if the version check allows it: quoted version and 32-bit and
        /// 64-bit executable names, timeout, trigger keyword, and the inverse transformer name or
        /// NO_INVERSE_TRANSFORMER, followed by the input and output object lists.
        /// </summary>
        internal void WriteTransformer(StreamWriter sw, ITransformer transformer)
        {
            if (!mVersionCheck.CanWriteTransformer(transformer))
            {
                return;
            }
            sw.Write("    /begin TRANSFORMER ");
            sw.WriteLine(transformer.Name);
            sw.Write("      ");
            sw.Write(MaskString(transformer.Version));
            sw.Write(" ");
            sw.Write(MaskString(transformer.Executable32Bit));
            sw.Write(" ");
            sw.Write(MaskString(transformer.Executable64Bit));
            sw.Write(" ");
            sw.Write(transformer.Timeout);
            sw.Write(" ");
            sw.Write(FormatHelper.TransformerTriggerString[transformer.Trigger]);
            sw.Write(" ");
            sw.WriteLine(string.IsNullOrEmpty(transformer.InverseTransformer)
                             ? "NO_INVERSE_TRANSFORMER"
                             : transformer.InverseTransformer);
            // Both lists keep every named reference of the matching type, because skipNonExisting
            // is false.
            WriteNameRefList(sw,
                             transformer.InputVariableNames,
                             ReferenceType.InputObject,
                             "TRANSFORMER_IN_OBJECTS",
                             false);
            WriteNameRefList(sw,
                             transformer.OutputVariableNames,
                             ReferenceType.OutputObject,
                             "TRANSFORMER_OUT_OBJECTS",
                             false);
            sw.WriteLine("    /end TRANSFORMER");
            sw.WriteLine();
        }

        /// <summary>
        /// Sends a typedef to its writer by testing interfaces in the order measurement,
        /// characteristic, axis, blob, structure; the first match wins. Once the version check
        /// passes, the trailing blank line is written even when no interface matches.
        /// </summary>
        internal void WriteTypeDefinition(StreamWriter sw, ITypedef typeDefinition, IModule module)
        {
            if (!mVersionCheck.CanWriteTypedef(typeDefinition))
            {
                return;
            }

            var meas = typeDefinition as IMeasurementTypedef;
            if (meas != null)
            {
                WriteTypedefMeasurement(sw, meas, module);
            }
            else
            {
                var chara = typeDefinition as ICharacteristicTypedef;
                if (chara != null)
                {
                    WriteTypedefCharacteristic(sw, chara, module);
                }
                else
                {
                    var axis = typeDefinition as IAxisPtsTypedef;
                    if (axis != null)
                    {
                        WriteTypedefAxis(sw, axis, module);
                    }
                    else
                    {
                        var blob = typeDefinition as IBlobTypedef;
                        if (blob != null)
                        {
                            WriteTypedefBlob(sw, blob, module);
                        }
                        else
                        {
                            var structure = typeDefinition as IStructureTypedef;
                            if (structure != null)
                            {
                                WriteTypedefStructure(sw, structure);
                            }
                        }
                    }
                }
            }

            sw.WriteLine();
        }

        /// <summary>
        /// Writes one UNIT with its quoted comment and display text, followed by the unit kind.
        /// EXTENDED_SI carries seven SI exponents in the order length, mass, time, current,
        /// temperature, amount of substance and luminous intensity. DERIVED carries an optional
        /// REF_UNIT and a UNIT_CONVERSION with gradient and offset.
        /// </summary>
        internal void WriteUnit(StreamWriter sw, IUnit unit)
        {
            sw.Write("    /begin UNIT ");
            sw.Write(unit.Name);
            sw.Write(" ");
            sw.Write(MaskString(unit.Comment));
            sw.WriteLine();
            sw.Write("      ");
            sw.Write(MaskString(unit.DisplayText));
            sw.Write(" ");

            // Extended SI is tested first, so a unit that implements both interfaces is written as
            // EXTENDED_SI.
            var extendedUnit = unit as IExtendedSiUnit;
            if (extendedUnit != null)
            {
                sw.WriteLine("EXTENDED_SI");
                sw.Write("      SI_EXPONENTS ");
                sw.Write((int)extendedUnit.Length);
                sw.Write(" ");
                sw.Write((int)extendedUnit.Mass);
                sw.Write(" ");
                sw.Write((int)extendedUnit.Time);
                sw.Write(" ");
                sw.Write((int)extendedUnit.ElectricCurrent);
                sw.Write(" ");
                sw.Write((int)extendedUnit.Temperature);
                sw.Write(" ");
                sw.Write((int)extendedUnit.AmountOfSubstance);
                sw.Write(" ");
                sw.WriteLine((int)extendedUnit.LuminousIntensity);
            }
            else
            {
                var derivedUnit = unit as IDerivedUnit;
                if (derivedUnit != null)
                {
                    sw.WriteLine("DERIVED");
                    if (!string.IsNullOrEmpty(derivedUnit.RefUnitName))
                    {
                        sw.Write("      REF_UNIT ");
                        sw.WriteLine(derivedUnit.RefUnitName);
                    }
                    sw.Write("      UNIT_CONVERSION ");
                    sw.Write(derivedUnit.Gradient.ToString(mDoubleSpecifier,
                                                           CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.WriteLine(derivedUnit.Offset.ToString(mDoubleSpecifier,
                                                             CultureInfo.InvariantCulture));
                }
            }

            sw.WriteLine("    /end UNIT");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes USER_RIGHTS with an optional READ_ONLY and a REF_GROUP list that keeps only
        /// references of type SubGroup.
        /// </summary>
        internal void WriteUserRights(StreamWriter sw, IUserRights userRights)
        {
            sw.Write("    /begin USER_RIGHTS ");
            sw.WriteLine(userRights.Name);
            if (userRights.ReadOnly)
            {
                sw.WriteLine("      READ_ONLY");
            }
            WriteNameRefList(sw,
                             userRights.GroupNames,
                             ReferenceType.SubGroup,
                             "REF_GROUP",
                             mSettings.OmitInvalidReferencesInFolders);
            sw.WriteLine("    /end USER_RIGHTS");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes VARIANT_CODING when the module has a separator, criteria, forbidden combinations
        /// or variant characteristics. That decision reads the module's collections, while criteria
        /// and variant characteristics are written from the lists passed in; forbidden combinations
        /// come straight from the module.
        /// </summary>
        internal void WriteVariantCoding(StreamWriter sw,
                                         IModule module,
                                         List<IVariantCriterion> criterions,
                                         List<IVariantCharacteristic> varCharacteristics)
        {
            bool hasVariantSeparator = !string.IsNullOrEmpty(module.VariantSeparator);
            bool hasCriterion = module.VariantCriterions.Any();
            bool hasForbiddenCombination = module.ForbiddenCombinations.Any();
            bool hasVarCharacteristic = module.VariantCharacteristics.Any();
            if (hasVariantSeparator || hasCriterion || hasForbiddenCombination || hasVarCharacteristic)
            {
                sw.WriteLine("    /begin VARIANT_CODING");
                if (hasVariantSeparator)
                {
                    sw.WriteLine();
                    sw.Write("      ");
                    sw.Write("VAR_SEPARATOR");
                    sw.Write(" ");
                    sw.WriteLine(MaskString(module.VariantSeparator));
                }

                foreach(IVariantCriterion criterion in criterions)
                {
                    sw.WriteLine();
                    WriteVariantCriterion(sw, criterion);
                }

                // Each forbidden combination lists its criterion and variant name pairs, one pair
                // per line.
                foreach (IForbiddenCombination invalidCombination in module.ForbiddenCombinations)
                {
                    sw.WriteLine();
                    sw.WriteLine("      /begin VAR_FORBIDDEN_COMB");
                    foreach (ICombination comb in invalidCombination.Combinations)
                    {
                        sw.Write("        ");
                        sw.Write(comb.CriterionName);
                        sw.Write(" ");
                        sw.WriteLine(comb.VariantName);
                    }
                    sw.WriteLine("      /end VAR_FORBIDDEN_COMB");
                }

                foreach (IVariantCharacteristic varChara in varCharacteristics)
                {
                    // Variant characteristics without criterion names are skipped entirely.
                    if (varChara.HasCriterionNames)
                    {
                        sw.WriteLine();
                        sw.WriteLine("      /begin VAR_CHARACTERISTIC");
                        sw.Write("        ");
                        sw.WriteLine(varChara.Name);

                        sw.Write("       ");
                        // Empty criterion names are dropped. The names go on one line, and the
                        // addresses on another, in hex.
                        foreach (INamedReference nameRef in varChara.CriterionNames)
                        {
                            if (!string.IsNullOrEmpty(nameRef.Name))
                            {
                                sw.Write(" ");
                                sw.Write(nameRef.Name);
                            }
                        }
                        sw.WriteLine();

                        sw.WriteLine("        /begin VAR_ADDRESS");
                        sw.Write("         ");
                        foreach (uint value in varChara.Addresses)
                        {
                            sw.Write(" 0x{0:X}", value);
                        }
                        sw.WriteLine();
                        sw.WriteLine("        /end VAR_ADDRESS");
                        sw.WriteLine("      /end VAR_CHARACTERISTIC");
                    }
                }
                sw.WriteLine();

                sw.WriteLine("    /end VARIANT_CODING");
                sw.WriteLine();
            }
        }

        /// <summary>
        /// Writes one VAR_CRITERION: name and quoted comment, the variant names on one line, and a
        /// selector keyword when a selector name is set.
        /// </summary>
        internal void WriteVariantCriterion(StreamWriter sw, IVariantCriterion criterion)
        {
            sw.WriteLine("      /begin VAR_CRITERION");
            sw.Write("        ");
            sw.Write(criterion.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(criterion.Comment));

            sw.Write("       ");
            foreach (string name in criterion.Variants)
            {
                sw.Write(" ");
                sw.Write(name);
            }
            sw.WriteLine();
            if (!string.IsNullOrEmpty(criterion.SelectorName))
            {
                // A RefMeasurement selector becomes VAR_MEASUREMENT; any other reference type is
                // written as VAR_SELECTION_CHARACTERISTIC.
                if (criterion.SelectorType == ReferenceType.RefMeasurement)
                {
                    sw.Write("        ");
                    sw.Write("VAR_MEASUREMENT");
                    sw.Write(" ");
                    sw.WriteLine(criterion.SelectorName);
                }
                else
                {
                    sw.Write("        ");
                    sw.Write("VAR_SELECTION_CHARACTERISTIC");
                    sw.Write(" ");
                    sw.WriteLine(criterion.SelectorName);
                }
            }
            sw.WriteLine("      /end VAR_CRITERION");
        }

        /// <summary>
        /// Writes one COMPU_VTAB. The header line carries TAB_VERB and the pair count, then each
        /// row holds the internal value in double format and the quoted text.
        /// </summary>
        internal void WriteVerbalConversionTable(StreamWriter sw, IVerbalTable table)
        {
            sw.Write("    /begin COMPU_VTAB ");
            sw.Write(table.Name);
            sw.Write(" ");
            sw.Write(MaskString(table.Comment));
            sw.Write(" TAB_VERB ");
            sw.WriteLine((int)table.NumberValuePairs);
            for (uint i = 0; i < table.NumberValuePairs; ++i)
            {
                IVerbalValPair val = table.GetValuePair(i);
                sw.Write("      ");
                sw.Write(val.IntVal.ToString(mDoubleSpecifier,
                                             CultureInfo.InvariantCulture));
                sw.Write(" ");
                sw.WriteLine(MaskString(val.Text));
            }
            if (table.HasDefaultValue)
            {
                sw.Write("      DEFAULT_VALUE ");
                sw.WriteLine(MaskString(table.DefaultValue));
            }
            sw.WriteLine("    /end COMPU_VTAB");
            sw.WriteLine();
        }

        /// <summary>
        /// Writes one COMPU_VTAB_RANGE. The header line carries the triple count without a TAB_VERB
        /// keyword, then each row holds the internal minimum, the internal maximum and the quoted
        /// text.
        /// </summary>
        internal void WriteVerbalConversionTableRange(StreamWriter sw, IVerbalRangeTable table)
        {
            sw.Write("    /begin COMPU_VTAB_RANGE ");
            sw.Write(table.Name);
            sw.Write(" ");
            sw.Write(MaskString(table.Comment));
            sw.Write(" ");
            sw.WriteLine((int)table.NumberValuePairs);
            for (uint i = 0; i < table.NumberValuePairs; ++i)
            {
                IVerbalValTriple val = table.GetValuePair(i);
                sw.Write("      ");
                sw.Write(val.IntValMin.ToString(mDoubleSpecifier,
                                                CultureInfo.InvariantCulture));
                sw.Write(" ");
                sw.Write(val.IntValMax.ToString(mDoubleSpecifier,
                                                CultureInfo.InvariantCulture));
                sw.Write(" ");
                sw.WriteLine(MaskString(val.Text));
            }
            if (table.HasDefaultValue)
            {
                sw.Write("      DEFAULT_VALUE ");
                sw.WriteLine(MaskString(table.DefaultValue));
            }
            sw.WriteLine("    /end COMPU_VTAB_RANGE");
            sw.WriteLine();
        }
        #endregion

        #region Methods - Private

        /// <summary>
        /// Unknown maps to UBYTE; every other value goes to VDataType.Name.
        /// </summary>
        private string DataTypeString(DataType dataType)
        {
            if (dataType == DataType.Unknown)
            {
                return "UBYTE";
            }

            return VDataType.Name(dataType);
        }

        /// <summary>
        /// Turns any string into a quoted string literal. Backslashes are doubled first, so the
        /// backslashes added by the later replacements are not doubled again. Then the double
        /// quote, the single quote, newline, carriage return and tab become escape sequences. For
        /// example, a"b followed by a newline becomes "a\"b\n". Null gives a pair of empty quotes,
        /// the same as an empty string.
        /// </summary>
        private string MaskString(string str)
        {
            const string kStrQuote = "\"";
            if (str == null)
            {
                return kStrQuote + kStrQuote;
            }

            var maskedStr = str.Replace("\\", "\\\\");
            maskedStr = maskedStr.Replace(kStrQuote, "\\\"");
            maskedStr = maskedStr.Replace("'", "\\'");
            maskedStr = maskedStr.Replace("\n", "\\n");
            maskedStr = maskedStr.Replace("\r", "\\r");
            maskedStr = maskedStr.Replace("\t", "\\t");
            return kStrQuote + maskedStr + kStrQuote;
        }

        private void WriteAddressExtension(StreamWriter sw, IVariable variable)
        {
            // Needs a set extension and a target version of at least 150. Under OptimizeEcuAddrExt
            // an extension of 0 is left out; otherwise 0 is written as 0x0.
            if (variable.HasAddressExtension && mSettings.ASAP2Version >= 150)
            {
                if ((variable.AddressExtension != 0) || (!mSettings.OptimizeEcuAddrExt))
                {
                    sw.Write("      ");
                    sw.Write("ECU_ADDRESS_EXTENSION");
                    sw.Write(" ");
                    sw.WriteLine("0x{0:X}", variable.AddressExtension);
                }
            }
        }

        /// <summary>
        /// Writes ADDRESS_TYPE unless the type is Direct or the version check rejects it; item may
        /// be null when there is no object for context.
        /// </summary>
        private void WriteAddressType(StreamWriter sw,
                                      AddressType addressType,
                                      INamedBaseItem item,
                                      uint minimalVersion,
                                      int insertLevel)
        {
            if ((addressType != AddressType.Direct)
                && mVersionCheck.CanWriteKeyword("ADDRESS_TYPE", minimalVersion, item))
            {
                var indent = string.Empty.PadLeft(insertLevel);
                sw.Write(indent);
                sw.Write("ADDRESS_TYPE");
                sw.Write(" ");
                sw.WriteLine(FormatHelper.AddressTypeString[addressType]);
            }
        }

        /// <summary>
        /// Writes ALIGNMENT_ plus the tag, with the value in decimal. Two early returns drop a
        /// value equal to defaultAlignment: always under OptimizeAlignment, and, even without it,
        /// for targets older than minimalVersion, before CanWriteKeyword is asked. For example, a
        /// FLOAT16 alignment of 2 with default 2 and a target below 171 is dropped silently, while
        /// an alignment of 4 for the same target goes to CanWriteKeyword, which decides.
        /// </summary>
        private void WriteAlignment(StreamWriter sw,
                                    string tag,
                                    uint alignment,
                                    uint defaultAlignment,
                                    uint minimalVersion,
                                    INamedBaseItem item)
        {
            if (mSettings.OptimizeAlignment && (alignment == defaultAlignment)) return;
            if ((mVersionCheck.Settings.ASAP2Version < minimalVersion) && (alignment == defaultAlignment)) return;

            if (mVersionCheck.CanWriteKeyword("ALIGNMENT_" + tag,
                                              minimalVersion,
                                              item))
            {
                sw.Write("      ");
                sw.Write("ALIGNMENT_");
                sw.Write(tag);
                sw.Write(" ");
                sw.WriteLine(alignment);
            }
        }

        /// <summary>
        /// Writes a fixed A2ML struct with LINK_MAP, DISPLAY and VIRTUAL_CONVERSION sub-structs,
        /// indented at 8; the // remarks are part of the written text. It serves both the
        /// stand-alone A2ML in WriteAmlTree and the injection into an IF_DATA taggedunion.
        /// </summary>
        private void WriteAmlCanapeExt(StreamWriter sw)
        {
            sw.WriteLine("        \"CANAPE_EXT\" struct {");
            sw.WriteLine("          int;                       // version number, must be 100");
            sw.WriteLine("          taggedstruct {");
            sw.WriteLine("            \"LINK_MAP\" struct {");
            sw.WriteLine("              char[256];            // symbol name in MAP file");
            sw.WriteLine("              long;                  // symbol base address in MAP file");
            sw.WriteLine("              uint;                  // address extension");
            sw.WriteLine("              uint;                  // flag: address is relative to DS");
            sw.WriteLine("              long;                  // address offset to the symbol base address");
            sw.WriteLine("              uint;                  // flag: data type information is valid");
            sw.WriteLine("              uint;                  // data type of symbol in MAP file (CANape internal data type representation)");
            sw.WriteLine("              uint;                  // bit offset of the symbol in MAP file");
            sw.WriteLine("            };");
            sw.WriteLine("            \"DISPLAY\" struct {");
            sw.WriteLine("              long;                  // display color");
            sw.WriteLine("              double;                // minimal display value (phys)");
            sw.WriteLine("              double;                // maximal display value (phys)");
            sw.WriteLine("            };");
            sw.WriteLine("            \"VIRTUAL_CONVERSION\" struct {");
            sw.WriteLine("              char[256];            // name of the (additional) conversion formula");
            sw.WriteLine("            };");
            sw.WriteLine("          };");
            sw.WriteLine("        };");
        }

        /// <summary>
        /// Writes one A2ML declaration recursively. It starts on a new line at insertLevel and ends
        /// after the semicolon and optional description, without a line break. The order is:
        /// optional parenthesis, block keyword, quoted tag, type or composite body, [Count], )* for
        /// repeatable items, then ;. A composite whose name is already in declaredElements is
        /// written as a bare reference; otherwise its body is written, with children two columns
        /// deeper.
        /// </summary>
        private void WriteAmlDeclaration(StreamWriter sw,
                                         IAmlDefinition amlDefinition,
                                         int insertLevel,
                                         List<string> declaredElements)
        {
            string indent = string.Empty.PadLeft(insertLevel);

            sw.WriteLine();
            sw.Write(indent);
            // With RepeatTag the parenthesis opens before block and tag, so the tag repeats with
            // its content, as in ("A" int)*; without it only the content repeats, as in "A"
            // (int)*.
            if (amlDefinition.Repeatable && amlDefinition.RepeatTag)
            {
                sw.Write("(");
            }
            if (amlDefinition.Block)
            {
                sw.Write("block");
                sw.Write(" ");
            }
            if (amlDefinition.HasTag)
            {
                sw.Write("\"");
                sw.Write(amlDefinition.Tag);
                sw.Write("\" ");
            }
            if (amlDefinition.Repeatable && !amlDefinition.RepeatTag)
            {
                sw.Write("(");
            }
            switch (amlDefinition.Type)
            {
                case AmlNodeType.Char:
                    sw.Write("char");
                    break;
                case AmlNodeType.UChar:
                    sw.Write("uchar");
                    break;
                case AmlNodeType.UInt:
                    sw.Write("uint");
                    break;
                case AmlNodeType.Int:
                    sw.Write("int");
                    break;
                case AmlNodeType.ULong:
                    sw.Write("ulong");
                    break;
                case AmlNodeType.Long:
                    sw.Write("long");
                    break;
                case AmlNodeType.UInt64:
                    sw.Write("uint64");
                    break;
                case AmlNodeType.Int64:
                    sw.Write("int64");
                    break;
                case AmlNodeType.Float:
                    sw.Write("float");
                    break;
                case AmlNodeType.Double:
                    sw.Write("double");
                    break;
                case AmlNodeType.Struct:
                {
                    // A name already declared produces only a reference, because its body was
                    // written once by WriteAmlForwardDeclarations.
                    if (declaredElements.Any(name => amlDefinition.Name.Equals(name)))
                    {
                        sw.Write("struct");
                        sw.Write(" ");
                        sw.Write(amlDefinition.Name);
                    }
                    else
                    {
                        if (amlDefinition.HasName)
                        {
                            sw.Write("struct");
                            sw.Write(" ");
                            sw.Write(amlDefinition.Name);
                            sw.Write(" {");
                        }
                        else
                        {
                            sw.Write("struct");
                            sw.Write(" {");
                        }
                        // Consecutive tagged children are wrapped in one taggedstruct { }. The
                        // wrapper opens at the first tagged child, closes when an untagged child
                        // follows, and closes at the end if still open. For example, children int,
                        // "A", "B", long give int; taggedstruct { "A" ...; "B" ...; }; long; with
                        // the tagged ones indented four columns instead of two.
                        bool isTaggedStruct = false;
                        indent = string.Empty.PadLeft(insertLevel + 2);
                        var composition = amlDefinition as IAmlComposition;
                        if (composition != null)
                        {
                            foreach (IAmlDefinition childBlock in composition.Children)
                            {
                                if (childBlock.HasTag && !isTaggedStruct)
                                {
                                    sw.WriteLine();
                                    sw.Write(indent);
                                    sw.Write("taggedstruct");
                                    sw.Write(" {");
                                    isTaggedStruct = true;
                                }
                                else if (isTaggedStruct && !childBlock.HasTag)
                                {
                                    sw.WriteLine();
                                    sw.Write(indent);
                                    sw.Write("};");
                                    isTaggedStruct = false;
                                }
                                WriteAmlDeclaration(sw,
                                                    childBlock,
                                                    isTaggedStruct
                                                        ? insertLevel + 4
                                                        : insertLevel + 2,
                                                    declaredElements);
                            }
                        }
                        if (isTaggedStruct)
                        {
                            sw.WriteLine();
                            sw.Write(indent);
                            sw.Write("};");
                        }
                        // The indent goes back to the struct's own level for its closing brace.
                        indent = string.Empty.PadLeft(insertLevel);
                        sw.WriteLine();
                        sw.Write(indent);
                        sw.Write("}");
                    }
                    break;
                }
                case AmlNodeType.TaggedStruct:
                {
                    if (declaredElements.Any(name => amlDefinition.Name.Equals(name)))
                    {
                        sw.Write("taggedstruct");
                        sw.Write(" ");
                        sw.Write(amlDefinition.Name);
                    }
                    else
                    {
                        if (amlDefinition.HasName)
                        {
                            sw.Write("taggedstruct");
                            sw.Write(" ");
                            sw.Write(amlDefinition.Name);
                            sw.Write(" {");
                        }
                        else
                        {
                            sw.Write("taggedstruct");
                            sw.Write(" {");
                        }
                        var composition = amlDefinition as IAmlComposition;
                        if (composition != null)
                        {
                            foreach (IAmlDefinition childBlock in composition.Children)
                            {
                                WriteAmlDeclaration(sw,
                                                    childBlock,
                                                    insertLevel + 2,
                                                    declaredElements);
                            }
                        }
                        sw.WriteLine();
                        sw.Write(indent);
                        sw.Write("}");
                    }
                    break;
                }
                case AmlNodeType.TaggedUnion:
                {
                    if (declaredElements.Any(name => amlDefinition.Name.Equals(name)))
                    {
                        sw.Write("taggedunion");
                        sw.Write(" ");
                        sw.Write(amlDefinition.Name);
                    }
                    else
                    {
                        if (amlDefinition.HasName)
                        {
                            sw.Write("taggedunion");
                            sw.Write(" ");
                            sw.Write(amlDefinition.Name);
                            sw.Write(" {");
                        }
                        else
                        {
                            sw.Write("taggedunion");
                            sw.Write(" {");
                        }
                        var composition = amlDefinition as IAmlComposition;
                        // Under AddAmlCanapeExt, a taggedunion tagged IF_DATA gets the fixed
                        // extension struct as its first member, unless one of its children already
                        // carries that extension's tag.
                        if ((composition != null) &&
                            mSettings.AddAmlCanapeExt && amlDefinition.HasTag && amlDefinition.Tag.Equals("IF_DATA") &&
                            (AmlHelper.SearchAmlMember("CANAPE_EXT",
                                                       composition.Children) == null))
                        {
                            WriteAmlCanapeExt(sw);
                        }

                        if (composition != null)
                        {
                            foreach (IAmlDefinition childBlock in composition.Children)
                            {
                                WriteAmlDeclaration(sw, childBlock, insertLevel + 2, declaredElements);
                            }
                        }

                        sw.WriteLine();
                        sw.Write(indent);
                        sw.Write("}");
                    }
                    break;
                }
                case AmlNodeType.Enum:
                {
                    if (declaredElements.Any(name => amlDefinition.Name.Equals(name)))
                    {
                        sw.Write("enum");
                        sw.Write(" ");
                        sw.Write(amlDefinition.Name);
                    }
                    else
                    {
                        if (amlDefinition.HasName)
                        {
                            sw.Write("enum");
                            sw.Write(" ");
                            sw.Write(amlDefinition.Name);
                            sw.Write(" {");
                        }
                        else
                        {
                            sw.Write("enum");
                            sw.Write(" {");
                        }
                        var enumeration = amlDefinition as IAmlEnumeration;
                        if (enumeration != null)
                        {
                            // A comma is written before every enumerator except the first, and
                            // each enumerator gets its own line as "name" = value.
                            bool isFirst = true;
                            foreach (IAmlEnumerator enumerator in enumeration.EnumValues)
                            {
                                indent = string.Empty.PadLeft(insertLevel + 2);
                                if (!isFirst)
                                {
                                    sw.Write(",");
                                }
                                sw.WriteLine();
                                sw.Write(indent);
                                sw.Write("\"");
                                sw.Write(enumerator.Name);
                                sw.Write("\" = ");
                                sw.Write(enumerator.Value);
                                isFirst = false;
                            }
                        }

                        indent = string.Empty.PadLeft(insertLevel);
                        sw.WriteLine();
                        sw.Write(indent);
                        sw.Write("}");
                    }
                    break;
                }
            }
            // Count > 0 marks an array, written as [n] right after the type or body.
            if (amlDefinition.Count > 0)
            {
                sw.Write("[");
                sw.Write((int)amlDefinition.Count);
                sw.Write("]");
            }
            if (amlDefinition.Repeatable)
            {
                sw.Write(")*");
            }
            sw.Write(";");

            if (amlDefinition.HasDescription)
            {
                var description = amlDefinition.Description.Replace("*/", "");
                description = description.Replace("\n", "\r\n");
                sw.Write("  /*");
                sw.Write(description);
                sw.Write("*/");
            }
        }

        /// <summary>
        /// Writes the module's named top-level struct, taggedstruct, taggedunion and enum
        /// definitions in full, each after a blank line. A name joins forwardDeclarations only
        /// after its definition is written, so the definition itself prints its body, while later
        /// declarations that use the name print only a reference. Unnamed types, primitive types
        /// and the taggedunion named if_data are skipped here.
        /// </summary>
        private void WriteAmlForwardDeclarations(StreamWriter sw, int indentLevel, IModule module,
                                                 ref List<string> forwardDeclarations)
        {
            foreach (IAmlDefinition amlDefinition in module.AmlDefinitions)
            {
                switch (amlDefinition.Type)
                {
                    case AmlNodeType.Struct:
                        {
                            if (amlDefinition.HasName)
                            {
                                sw.WriteLine();
                                WriteAmlDeclaration(sw, amlDefinition, indentLevel, forwardDeclarations);
                                forwardDeclarations.Add(amlDefinition.Name);
                            }
                            break;
                        }
                    case AmlNodeType.TaggedStruct:
                        {
                            if (amlDefinition.HasName)
                            {
                                sw.WriteLine();
                                WriteAmlDeclaration(sw, amlDefinition, indentLevel, forwardDeclarations);
                                forwardDeclarations.Add(amlDefinition.Name);
                            }
                            break;
                        }
                    case AmlNodeType.TaggedUnion:
                        {
                            // The if_data union is left to WriteAmlTree, which writes the IF_DATA
                            // block after these declarations.
                            if (amlDefinition.HasName && !amlDefinition.Name.Equals("if_data"))
                            {
                                sw.WriteLine();
                                WriteAmlDeclaration(sw, amlDefinition, indentLevel, forwardDeclarations);
                                forwardDeclarations.Add(amlDefinition.Name);
                            }
                            break;
                        }
                    case AmlNodeType.Enum:
                        {
                            if (amlDefinition.HasName)
                            {
                                sw.WriteLine();
                                WriteAmlDeclaration(sw, amlDefinition, indentLevel, forwardDeclarations);
                                forwardDeclarations.Add(amlDefinition.Name);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Writes each annotation as an ANNOTATION block with quoted label and origin, plus an
        /// ANNOTATION_TEXT block with each line quoted when there are text lines. Inner lines are
        /// indented two and four columns past insertLevel; an empty list writes nothing.
        /// </summary>
        private void WriteAnnotations(StreamWriter sw, IAnnotations list, int insertLevel)
        {
            string indent = string.Empty.PadLeft(insertLevel);
            foreach (IAnnotation annotation in list.Annotations)
            {
                sw.Write(indent);
                sw.WriteLine("/begin ANNOTATION");
                sw.Write(indent);
                sw.Write("  ");
                sw.Write("ANNOTATION_LABEL");
                sw.Write(" ");
                sw.WriteLine(MaskString(annotation.Label));
                sw.Write(indent);
                sw.Write("  ");
                sw.Write("ANNOTATION_ORIGIN");
                sw.Write(" ");
                sw.WriteLine(MaskString(annotation.Origin));
                if (annotation.TextLines.Any())
                {
                    sw.Write(indent);
                    sw.WriteLine("  /begin ANNOTATION_TEXT");
                    foreach (string line in annotation.TextLines)
                    {
                        sw.Write(indent);
                        sw.Write("    ");
                        sw.WriteLine(MaskString(line));
                    }
                    sw.Write(indent);
                    sw.WriteLine("  /end ANNOTATION_TEXT");
                }
                sw.Write(indent);
                sw.WriteLine("/end ANNOTATION");
            }
        }

        /// <summary>
        /// Writes one AXIS_DESCR inside a characteristic or characteristic typedef: axis type
        /// keyword, input quantity, conversion, maximum axis points as int, and limits, then
        /// optional keywords. Which of these keywords apply depends on the axis type.
        /// </summary>
        private void WriteAxisDescription(StreamWriter sw, IAxisDescription axis, IModule module, INamedBaseItem item)
        {
            if (!mVersionCheck.CanWriteAxisDescription(axis, item))
            {
                return;
            }
            AxisType axisType = axis.AxisType;
            sw.WriteLine("      /begin AXIS_DESCR");
            sw.Write("        ");
            sw.Write(FormatHelper.AxisTypeString[axisType]);
            sw.Write(" ");
            sw.Write(axis.HasInputQuantity ? axis.InputQuantityName : "NO_INPUT_QUANTITY");
            sw.Write(" ");
            sw.Write(axis.HasConversion ? axis.ConversionName : "NO_COMPU_METHOD");
            sw.Write(" ");
            sw.Write((int)axis.MaxDimension);
            sw.Write(" ");
            sw.Write(axis.LowerLimit.ToString(mDoubleSpecifier,
                                              CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.WriteLine(axis.UpperLimit.ToString(mDoubleSpecifier,
                                                  CultureInfo.InvariantCulture));
            WriteAnnotations(sw, axis.Annotations, 8);
            WriteAxisPtsRef(sw, axis);
            // Fixed and rescale axes never get BYTE_ORDER or DEPOSIT.
            if ((axisType != AxisType.FixAxis) && (axisType != AxisType.RescaleAxis))
            {
                WriteByteOrder(sw, axis.LocalByteOrder, module.ByteOrder, 8);
            }
            WriteCurveAxisRef(sw, axis);
            if ((axisType != AxisType.FixAxis) && (axisType != AxisType.RescaleAxis))
            {
                WriteDeposit(sw, axis.Deposit, module.Deposit, 8);
            }
            WriteExtendedLimits(sw, axis, 8);
            if (axis.HasMaxGrad)
            {
                sw.Write("        MAX_GRAD ");
                sw.WriteLine(axis.MaxGrad.ToString(mDoubleSpecifier,
                                                   CultureInfo.InvariantCulture));
            }
            // Rescale axes skip MONOTONY; the check is made against the owning item, not the axis.
            if (axisType != AxisType.RescaleAxis)
            {
                WriteMonotony(sw, axis.Monotony, 8, item);
            }
            WriteFixAxisParameters(sw, axis);
            WriteFormat(sw, axis, axis.Conversion, 8);
            WritePhysUnit(sw, axis, axis.Conversion, 8, item);
            // READ_ONLY is never written for fixed axes, even when the flag is set.
            if (axis.ReadOnly && (axisType != AxisType.FixAxis))
            {
                sw.WriteLine("        READ_ONLY");
            }
            WriteStepSize(sw, axis, 8, item);
            sw.WriteLine("      /end AXIS_DESCR");
        }

        /// <summary>
        /// Rescale and common axes are cast to IRefAxis, so such axis objects must implement it or
        /// the cast throws; AXIS_PTS_REF is written only when a reference is set.
        /// </summary>
        private void WriteAxisPtsRef(StreamWriter sw, IAxisDescription axis)
        {
            if ((axis.AxisType == AxisType.RescaleAxis) || (axis.AxisType == AxisType.CommonAxis))
            {
                var refAxis = (IRefAxis)axis;
                if (refAxis.HasAxisReference)
                {
                    sw.Write("        ");
                    sw.Write("AXIS_PTS_REF");
                    sw.Write(" ");
                    sw.WriteLine(refAxis.RefAxisName);
                }
            }
        }

        /// <summary>
        /// A zero mask is never written. Under OptimizeBitMask, a mask equal to the default is
        /// dropped too; any other mask is written in hex, for example 255 as 0xFF.
        /// </summary>
        private void WriteBitMask(StreamWriter sw, ulong bitMask, ulong defaultBitMask)
        {
            if (bitMask != 0)
            {
                if (mSettings.OptimizeBitMask && (bitMask == defaultBitMask))
                {
                    bitMask = 0;
                }
                if (bitMask != 0)
                {
                    sw.Write("      ");
                    sw.Write("BIT_MASK");
                    sw.WriteLine(" 0x{0:X}", bitMask);
                }
            }
        }

        /// <summary>
        /// Writes a BIT_OPERATION block when enabled. Zero shifts are left out, so an enabled
        /// operation with no shift and no sign extension writes an empty block.
        /// </summary>
        private void WriteBitOperation(StreamWriter sw, IMeasurementTypedef typedef)
        {
            if (typedef.BitOperation)
            {
                sw.WriteLine("      /begin BIT_OPERATION");
                if (typedef.BitOperationLeftShift != 0)
                {
                    sw.Write("        ");
                    sw.Write("LEFT_SHIFT");
                    sw.Write(" ");
                    sw.WriteLine(typedef.BitOperationLeftShift);
                }
                if (typedef.BitOperationRightShift != 0)
                {
                    sw.Write("        ");
                    sw.Write("RIGHT_SHIFT");
                    sw.Write(" ");
                    sw.WriteLine(typedef.BitOperationRightShift);
                }
                if (typedef.BitOperationSignExtend)
                {
                    sw.Write("        ");
                    sw.WriteLine("SIGN_EXTEND");
                }
                sw.WriteLine("      /end BIT_OPERATION");
            }
        }

        /// <summary>
        /// Default is never written. Under OptimizeByteOrder, a byte order equal to the default
        /// passed in is treated as Default; a different one is always written.
        /// </summary>
        private void WriteByteOrder(StreamWriter sw, 
                                    ByteOrder localByteOrder,
                                    ByteOrder defaultByteOrder,
                                    int insertLevel)
        {
            if (mSettings.OptimizeByteOrder && (localByteOrder == defaultByteOrder))
            {
                localByteOrder = ByteOrder.Default;
            }

            if (localByteOrder != ByteOrder.Default)
            {
                string indent = string.Empty.PadLeft(insertLevel);
                sw.Write(indent);
                sw.Write("BYTE_ORDER");
                sw.Write(" ");
                sw.WriteLine(FormatHelper.ByteOrderString[localByteOrder]);
            }
        }

        /// <summary>
        /// Writes a /begin block for the tag, with the quoted formula on one line and the input
        /// names below it. Names wrap so the first line holds seven and each later line eight: the
        /// counter resets to 0 at the eighth name, which is written after the break. Ten inputs
        /// give a line of seven and a line of three.
        /// </summary>
        private void WriteCalculation(StreamWriter sw, 
                                      IEnumerable<INamedReference> list, 
                                      string tag, 
                                      string formula)
        {
            const int kMaxInputPerLine = 7;
            int inputsPerLine = 0;

            sw.Write("      /begin ");
            sw.WriteLine(tag);
            sw.Write("        ");
            sw.WriteLine(MaskString(formula));
            sw.Write("       ");

            foreach (INamedReference input in list)
            {
                if (++inputsPerLine > kMaxInputPerLine)
                {
                    inputsPerLine = 0;
                    sw.WriteLine();
                    sw.Write("       ");
                }
                sw.Write(" ");
                sw.Write(input.Name);
            }

            sw.WriteLine();
            sw.Write("      /end ");
            sw.WriteLine(tag);
        }

        /// <summary>
        /// Access types that map to an empty string write nothing.
        /// </summary>
        private void WriteCalibrationAccessType(StreamWriter sw, CalibrationAccess accessType)
        {
            string acces = FormatHelper.CalibrationAccessString[accessType];
            if (!string.IsNullOrEmpty(acces))
            {
                sw.Write("      ");
                sw.WriteLine(acces);
            }
        }
        
        /// <summary>
        /// Only curve axes are cast to IRefAxis here; CURVE_AXIS_REF is written when a reference
        /// exists.
        /// </summary>
        private void WriteCurveAxisRef(StreamWriter sw, IAxisDescription axis)
        {
            if (axis.AxisType == AxisType.CurveAxis)
            {
                var refAxis = (IRefAxis)axis;
                if (refAxis.HasAxisReference)
                {
                    sw.Write("        ");
                    sw.Write("CURVE_AXIS_REF");
                    sw.Write(" ");
                    sw.WriteLine(refAxis.RefAxisName);
                }
            }
        }

        /// <summary>
        /// Default is never written. Other values are written unless OptimizeDeposit is set and the
        /// value equals defaultValue; Absolute gives DEPOSIT ABSOLUTE, and every other value gives
        /// DEPOSIT DIFFERENCE.
        /// </summary>
        private void WriteDeposit(StreamWriter sw, Deposit deposit, Deposit defaultValue, int insertLevel)
        {
            if (deposit != Deposit.Default)
            {
                if (!mSettings.OptimizeDeposit || (deposit != defaultValue))
                {
                    string indent = string.Empty.PadLeft(insertLevel);
                    sw.Write(indent);
                    sw.Write((deposit == Deposit.Absolute)
                                 ? "DEPOSIT ABSOLUTE"
                                 : "DEPOSIT DIFFERENCE");
                    sw.WriteLine();
                }
            }
        }

        /// <summary>
        /// DISCRETE is checked for the item at 0x10 * 10, which is 160.
        /// </summary>
        private void WriteDiscrete(StreamWriter sw, bool discrete, INamedBaseItem item)
        {
            if (discrete && mVersionCheck.CanWriteKeyword("DISCRETE",
                                                          0x10 * 10,
                                                          item))
            {
                sw.Write("      ");
                sw.WriteLine("DISCRETE");
            }
        }

        /// <summary>
        /// The identifier is written without quotes. Under OptimizeDisplayIdentifier it is dropped
        /// when it equals the object name by string.Equals, which is ordinal and case-sensitive.
        /// </summary>
        private void WriteDisplayIdentifier(StreamWriter sw, string displayName, string name)
        {
            if (!string.IsNullOrEmpty(displayName))
            {
                if (mSettings.OptimizeDisplayIdentifier && name.Equals(displayName)) return;

                sw.Write("      ");
                sw.Write("DISPLAY_IDENTIFIER");
                sw.Write(" ");
                sw.WriteLine(displayName);
            }
        }

        /// <summary>
        /// Under OptimizeExtendedLimits, extended limits are dropped when both exactly equal the
        /// normal lower and upper limits; the doubles are compared for exact equality.
        /// </summary>
        private void WriteExtendedLimits(StreamWriter sw, ICalibrationTypedef typedef, int insertLevel)
        {
            if (typedef.HasExtendedLimits)
            {
                if (mSettings.OptimizeExtendedLimits
                    && (typedef.ExtendedMin == typedef.LowerLimit)
                    && (typedef.ExtendedMax == typedef.UpperLimit))
                {
                    return;
                }

                string indent = string.Empty.PadLeft(insertLevel);
                sw.Write(indent);
                sw.Write("EXTENDED_LIMITS");
                sw.Write(" ");
                sw.Write(typedef.ExtendedMin.ToString(mDoubleSpecifier,
                                                      CultureInfo.InvariantCulture));
                sw.Write(" ");
                sw.WriteLine(typedef.ExtendedMax.ToString(mDoubleSpecifier,
                                                          CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// An equidistant fix axis is written as FIX_AXIS_PAR_DIST with offset, distance and count;
        /// otherwise as a FIX_AXIS_PAR_LIST with all points on one line. Other axis kinds write
        /// nothing here.
        /// </summary>
        private void WriteFixAxisParameters(StreamWriter sw, IAxisDescription axis)
        {
            var fixAxis = axis as IFixAxis;
            if (fixAxis != null)
            {
                if (fixAxis.Equidistant)
                {
                    sw.Write("        ");
                    sw.Write("FIX_AXIS_PAR_DIST");
                    sw.Write(" ");
                    sw.Write(fixAxis.Offset.ToString(mDoubleSpecifier,
                                                     CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.Write(fixAxis.Distance.ToString(mDoubleSpecifier,
                                                       CultureInfo.InvariantCulture));
                    sw.Write(" ");
                    sw.WriteLine(fixAxis.Number);
                }
                else
                {
                    sw.WriteLine("        /begin FIX_AXIS_PAR_LIST");
                    sw.Write("          ");
                    foreach (double number in fixAxis.FixAxisPoints)
                    {
                        sw.Write(number.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
                        sw.Write(" ");
                    }
                    sw.WriteLine();
                    sw.WriteLine("        /end FIX_AXIS_PAR_LIST");
                }
            }
        }

        /// <summary>
        /// FORMAT is written quoted when the typedef has one; under OptimizeFormat it is dropped
        /// when a conversion exists and its format string is identical.
        /// </summary>
        private void WriteFormat(StreamWriter sw,
                                 IDataValueTypedef typedef,
                                 IConversionMethod conversion,
                                 int insertLevel)
        {
            if (typedef.HasFormat)
            {
                if (mSettings.OptimizeFormat && (conversion != null) && conversion.Format.Equals(typedef.Format))
                {
                    return;
                }

                string indent = string.Empty.PadLeft(insertLevel);
                sw.Write(indent);
                sw.Write("FORMAT");
                sw.Write(" ");
                sw.WriteLine(MaskString(typedef.Format));
            }
        }

        /// <summary>
        /// Writes LAYOUT only for a non-empty dimension list, a known index mode and a passed
        /// version check. The emptiness test comes first, so an object without dimensions never
        /// reaches CanWriteKeyword.
        /// </summary>
        private void WriteLayout(StreamWriter sw,
                                 IEnumerable<ushort> dimensions,
                                 IndexMode indexMode,
                                 INamedBaseItem item,
                                 uint minimalVersion,
                                 int insertLevel)
        {
            if (!dimensions.Any()) return;

            if ((indexMode != IndexMode.Unknown)
                && mVersionCheck.CanWriteKeyword("LAYOUT", minimalVersion, item))
            {
                string indent = string.Empty.PadLeft(insertLevel);
                sw.Write(indent);
                sw.Write("LAYOUT");
                sw.Write(" ");
                sw.WriteLine(FormatHelper.IndexModeString[indexMode]);
            }
        }

        /// <summary>
        /// Writes MATRIX_DIM with the dimensions in order. For targets below 170 the list is padded
        /// with 1 up to three values: [4] gives MATRIX_DIM 4 1 1, and [2, 3] gives MATRIX_DIM 2 3
        /// 1. From 170 on, it is written as given; longer lists are never shortened.
        /// </summary>
        private void WriteMatrixDim(StreamWriter sw, IEnumerable<ushort> dimensions, int insertLevel)
        {
            if (!dimensions.Any()) return;

            string indent = string.Empty.PadLeft(insertLevel);
            sw.Write(indent);
            sw.Write("MATRIX_DIM");
            foreach (int dim in dimensions)
            {
                sw.Write(" ");
                sw.Write(dim);
            }
            if (mSettings.ASAP2Version < 170)
            {
                for (int i = dimensions.Count(); i < 3; ++i)
                {
                    sw.Write(" ");
                    sw.Write(1);
                }
            }
            sw.WriteLine();
        }

        /// <summary>
        /// MAX_REFRESH writes the scaling unit as int and the rate as given, when the variable has
        /// one and the check at minimalVersion passes.
        /// </summary>
        private void WriteMaxRefesh(StreamWriter sw, IVariable variable, uint minimalVersion)
        {
            if (variable.HasMaxRefresh && mVersionCheck.CanWriteKeyword("MAX_REFRESH", minimalVersion, variable))
            {
                sw.Write("      ");
                sw.Write("MAX_REFRESH");
                sw.Write(" ");
                sw.Write((int)variable.MaxRefreshCse);
                sw.Write(" ");
                sw.WriteLine(variable.MaxRefreshRate);
            }
        }
       
        /// <summary>
        /// MODEL_LINK is quoted and checked at 170.
        /// </summary>
        private void WriteModelLink(StreamWriter sw, IVariable variable)
        {
            if (!string.IsNullOrEmpty(variable.ModelLink) 
                && mVersionCheck.CanWriteKeyword("MODEL_LINK", 170, variable))
            {
                sw.Write("      ");
                sw.Write("MODEL_LINK");
                sw.Write(" ");
                sw.WriteLine(MaskString(variable.ModelLink));
            }
        }

        /// <summary>
        /// Unknown monotony is never written; the check receives both the item and the value.
        /// </summary>
        private void WriteMonotony(StreamWriter sw, Monotony monotony, int insertLevel, INamedBaseItem item)
        {
            if ((monotony != Monotony.Unknown) && mVersionCheck.CanWriteMonotony(item, monotony))
            {
                string indent = string.Empty.PadLeft(insertLevel);
                sw.Write(indent);
                sw.Write("MONOTONY");
                sw.Write(" ");
                sw.WriteLine(FormatHelper.MonotonyString[monotony]);
            }
        }

        /// <summary>
        /// Writes the references of one ReferenceType under a tag. An entry is kept when it has a
        /// name, matches refType and, if skipNonExisting is set, resolves to an item; under
        /// OmitEmptyGroups, referenced folders reporting IsEmpty(true) are dropped too. The kept
        /// entries are sorted and wrapped as in WriteCalculation, seven names on the first line and
        /// eight on each later line. An empty result writes nothing, not even the tag.
        /// </summary>
        private void WriteNameRefList(StreamWriter sw,
                                      IEnumerable<INamedReference> unsortedList,
                                      ReferenceType refType,
                                      string tag,
                                      bool skipNonExisting,
                                      bool block = true)
        {
            var filteredList = new List<INamedReference>();
            // copy valid references only
            foreach (INamedReference item in unsortedList)
            {
                if (!skipNonExisting || (item.Item != null))
                {
                    if (!string.IsNullOrEmpty(item.Name))
                    {
                        if (mSettings.OmitEmptyGroups)
                        {
                            var folder = item.Item as IFolder;
                            if ((folder != null) && folder.IsEmpty(true))
                            {
                                continue;
                            }
                        }
                        if (item.ReferenceType == refType)
                        {
                            filteredList.Add(item);
                        }
                    }
                }
            }

            if (!filteredList.Any()) return;

            // List.Sort without a comparer uses the default ordering of the references, so they
            // must be comparable, or Sort throws InvalidOperationException.
            filteredList.Sort();
            // output
            bool beginWithKeyword = true;
            int i = 0;
            foreach (INamedReference item in filteredList)
            {
                if (beginWithKeyword)
                {
                    // With block false, the tag is a plain keyword line, with no /begin before it
                    // and no /end after the names.
                    sw.Write(block ? "      /begin " : "      ");
                    sw.WriteLine(tag);
                    sw.Write("       ");
                    beginWithKeyword = false;
                }
                if (++i > 7) 
                {
                    i = 0;
                    sw.WriteLine();
                    sw.Write("       ");
                }
                sw.Write(" ");
                sw.Write(item.Name);
            }
            sw.WriteLine();
            if (block)
            {
                sw.Write("      /end ");
                sw.WriteLine(tag);
            }
        }

        /// <summary>
        /// Under OptimizePhysUnit, PHYS_UNIT is dropped when the conversion's unit equals it;
        /// otherwise it is written quoted if the check at 160 passes.
        /// </summary>
        private void WritePhysUnit(StreamWriter sw, IDataValueTypedef typedef, IConversionMethod conversion, int insertLevel, INamedBaseItem item)
        {
            if (typedef.HasPhysUnit)
            {
                if (mSettings.OptimizePhysUnit && (conversion != null) && conversion.Unit.Equals(typedef.PhysUnit))
                {
                    return;
                }

                if (mVersionCheck.CanWriteKeyword("PHYS_UNIT",
                                                  0x10 * 10,
                                                  item))
                {
                    string indent = string.Empty.PadLeft(insertLevel);
                    sw.Write(indent);
                    sw.Write("PHYS_UNIT");
                    sw.Write(" ");
                    sw.WriteLine(MaskString(typedef.PhysUnit));
                }
            }
        }

        /// <summary>
        /// REF_MEMORY_SEGMENT is written without quotes, unless OmitRefMemorySegment is set or no
        /// name exists.
        /// </summary>
        private void WriteRefMemorySegment(StreamWriter sw, IVariable variable)
        {
            if (!mSettings.OmitRefMemorySegment && !string.IsNullOrEmpty(variable.MemorySegmentName))
            {
                sw.Write("      ");
                sw.Write("REF_MEMORY_SEGMENT");
                sw.Write(" ");
                sw.WriteLine(variable.MemorySegmentName);
            }
        }

        /// <summary>
        /// STEP_SIZE is checked at 160 and formatted with the double specifier.
        /// </summary>
        private void WriteStepSize(StreamWriter sw, ICalibrationTypedef typedef, int insertLevel, INamedBaseItem item)
        {
            if (typedef.HasStepSize && mVersionCheck.CanWriteKeyword("STEP_SIZE", 0x10 * 10, item))
            {
                string indent = string.Empty.PadLeft(insertLevel);
                sw.Write(indent);
                sw.Write("STEP_SIZE");
                sw.Write(" ");
                sw.WriteLine(typedef.StepSize.ToString(mDoubleSpecifier,
                                                       CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Writes the quoted symbol name and the offset, unless OmitSymbolLink is set, no symbol
        /// name exists or the check at 160 fails.
        /// </summary>
        private void WriteSymbolLink(StreamWriter sw, IVariable variable)
        {
            if (!mSettings.OmitSymbolLink && variable.HasSymbolName && mVersionCheck.CanWriteKeyword("SYMBOL_LINK", 0x10 * 10, variable))
            {
                sw.Write("      ");
                sw.Write("SYMBOL_LINK");
                sw.Write(" ");
                sw.Write(MaskString(variable.SymbolName));
                sw.Write(" ");
                sw.WriteLine(variable.SymbolOffset);
            }
        }

        /// <summary>
        /// Used for structure typedefs and their components and checked at 171; an empty symbol
        /// writes nothing.
        /// </summary>
        private void WriteSymbolTypeLink(StreamWriter sw, string symbol, INamedBaseItem item, int insertLevel)
        {
            if (!string.IsNullOrEmpty(symbol) && mVersionCheck.CanWriteKeyword("SYMBOL_TYPE_LINK", 171, item))
            {
                string indent = string.Empty.PadLeft(insertLevel);
                sw.Write(indent);
                sw.Write("SYMBOL_TYPE_LINK");
                sw.Write(" ");
                sw.WriteLine(MaskString(symbol));
            }
        }

        /// <summary>
        /// Writes TYPEDEF_AXIS with the positional fields of AXIS_PTS minus the address, followed
        /// by typedef-level keywords; the typedef itself is the item for the version checks.
        /// </summary>
        private void WriteTypedefAxis(StreamWriter sw, IAxisPtsTypedef typedef, IModule module)
        {
            const string kStrTypedefObjectType = "TYPEDEF_AXIS";

            string recordLayout = typedef.HasRecordLayout
                                      ? typedef.RecordLayoutName
                                      : DataTypeString(typedef.DataType);
            string conversion = typedef.HasConversion ? typedef.ConversionName : "NO_COMPU_METHOD";
            string inputQuantity = typedef.HasInputQuantity
                                       ? typedef.InputQuantityName
                                       : "NO_INPUT_QUANTITY";
            sw.Write("    /begin ");
            sw.Write(kStrTypedefObjectType);
            sw.Write(" ");
            sw.Write(typedef.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(typedef.Comment));
            sw.Write("      ");
            sw.Write(inputQuantity);
            sw.Write(" ");
            sw.Write(recordLayout);
            sw.Write(" ");
            sw.Write(typedef.MaxDiff.ToString(mDoubleSpecifier,
                                              CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.Write(conversion);
            sw.Write(" ");
            sw.Write((int)typedef.MaxDimension);
            sw.Write(" ");
            sw.Write(typedef.LowerLimit.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.WriteLine(typedef.UpperLimit.ToString(mDoubleSpecifier,
                                                     CultureInfo.InvariantCulture));
            WriteByteOrder(sw, typedef.LocalByteOrder, module.ByteOrder, 6);
            WriteDeposit(sw, typedef.Deposit, module.Deposit, 6);
            WriteExtendedLimits(sw, typedef, 6);
            WriteFormat(sw, typedef, typedef.Conversion, 6);
            WriteMonotony(sw, typedef.Monotony, 6, typedef);
            WritePhysUnit(sw, typedef, typedef.Conversion, 6, typedef);
            WriteStepSize(sw, typedef, 6, typedef);
            sw.WriteLine("    /end " + kStrTypedefObjectType);
        }

        /// <summary>
        /// TYPEDEF_BLOB holds only the size in hex and an optional ADDRESS_TYPE.
        /// </summary>
        private void WriteTypedefBlob(StreamWriter sw, IBlobTypedef typedef, IModule module)
        {
            const string kStrObjectType = "BLOB";
            const string kStrTypedefObjectType = "TYPEDEF_" + kStrObjectType;
            sw.Write("    /begin ");
            sw.Write(kStrTypedefObjectType);
            sw.Write(" ");
            sw.Write(typedef.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(typedef.Comment));
            sw.WriteLine("      0x{0:X}",
                         typedef.Size);
            WriteAddressType(sw, typedef.AddressType, null, 0u, 6);
            sw.WriteLine("    /end " + kStrTypedefObjectType);
        }

        /// <summary>
        /// Mirrors the typedef part of WriteCharacteristic without address or object-level
        /// keywords. Unlike there, ENCODING is written for any non-default encoding without a
        /// version check.
        /// </summary>
        private void WriteTypedefCharacteristic(StreamWriter sw, ICharacteristicTypedef typedef, IModule module)
        {
            const string kStrObjectType = "CHARACTERISTIC";
            const string kStrTypedefObjectType = "TYPEDEF_" + kStrObjectType;

            sw.Write("    /begin ");
            sw.Write(kStrTypedefObjectType);
            sw.Write(" ");
            sw.Write(typedef.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(typedef.Comment));
            sw.Write("      ");
            sw.Write(FormatHelper.CharacteristicTypeToString(typedef.VariableType));
            sw.Write(" ");
            sw.Write(typedef.HasRecordLayout ? typedef.RecordLayoutName : DataTypeString(typedef.DataType));
            sw.Write(" ");
            sw.Write(typedef.MaxDiff.ToString(mDoubleSpecifier,
                                              CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.Write(typedef.HasConversion ? typedef.ConversionName : "NO_COMPU_METHOD");
            sw.Write(" ");
            sw.Write(typedef.LowerLimit.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.WriteLine(typedef.UpperLimit.ToString(mDoubleSpecifier,
                                                     CultureInfo.InvariantCulture));
            var tab = typedef as ILookupTableTypedef;
            if (tab != null)
            {
                foreach (IAxisDescription axis in tab.Axes)
                {
                    WriteAxisDescription(sw, axis, module, typedef);
                }
            }
            WriteBitMask(sw, typedef.BitMask, VDataType.Bitmask(typedef.DataType));
            WriteByteOrder(sw, typedef.LocalByteOrder, module.ByteOrder, 6);
            WriteDiscrete(sw, typedef.Discrete, typedef);
            WriteExtendedLimits(sw, typedef, 6);
            WriteFormat(sw, typedef, typedef.Conversion, 6);
            var block = typedef as IValueBlockTypedef;
            if (block != null)
            {
                WriteMatrixDim(sw, block.Dimensions, 6);
            }
            var ascii = typedef as IAsciiTypedef;
            if (ascii != null)
            {
                sw.Write("      NUMBER ");
                sw.WriteLine((int)ascii.Length);
                if (ascii.Encoding != Encoding.Default)
                {
                    sw.Write("      ENCODING ");
                    sw.WriteLine(FormatHelper.EncodingString[ascii.Encoding]);
                }
            }
            WritePhysUnit(sw, typedef, typedef.Conversion, 6, typedef);
            WriteStepSize(sw, typedef, 6, typedef);
            sw.WriteLine("    /end " + kStrTypedefObjectType);
        }

        /// <summary>
        /// Mirrors the positional fields of MEASUREMENT without the address. Here LAYOUT is checked
        /// at minimal version 0, whereas WriteMeasurement passes 160.
        /// </summary>
        private void WriteTypedefMeasurement(StreamWriter sw, IMeasurementTypedef typedef, IModule module)
        {
            const string kStrTypedefObjectType = "TYPEDEF_MEASUREMENT";
            string conversion = typedef.HasConversion ? typedef.ConversionName : "NO_COMPU_METHOD";
            sw.Write("    /begin ");
            sw.Write(kStrTypedefObjectType);
            sw.Write(" ");
            sw.Write(typedef.Name);
            sw.Write(" ");
            sw.WriteLine(MaskString(typedef.Comment));
            sw.Write("      ");
            sw.Write(DataTypeString(typedef.DataType));
            sw.Write(" ");
            sw.Write(conversion);
            sw.Write(" ");
            sw.Write((int)typedef.Resolution);
            sw.Write(" ");
            sw.Write(typedef.Accuracy.ToString(mDoubleSpecifier,
                                               CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.Write(typedef.LowerLimit.ToString(mDoubleSpecifier,
                                                 CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.WriteLine(typedef.UpperLimit.ToString(mDoubleSpecifier,
                                                     CultureInfo.InvariantCulture));
            WriteAddressType(sw, typedef.AddressType, null, 0, 6);
            WriteBitMask(sw, typedef.BitMask, VDataType.Bitmask(typedef.DataType));
            WriteBitOperation(sw, typedef);
            WriteByteOrder(sw, typedef.LocalByteOrder, module.ByteOrder, 6);
            WriteDiscrete(sw, typedef.Discrete, typedef);
            if (typedef.ErrorMask != 0)
            {
                sw.WriteLine("      ERROR_MASK 0x{0:X}", typedef.ErrorMask);
            }
            WriteFormat(sw, typedef, typedef.Conversion, 6);
            WriteLayout(sw, typedef.Dimensions, typedef.IndexMode, typedef, 0, 6);
            WriteMatrixDim(sw, typedef.Dimensions, 6);
            WritePhysUnit(sw, typedef, typedef.Conversion, 6, typedef);
            sw.WriteLine("    /end " + kStrTypedefObjectType);
        }

        /// <summary>
        /// Writes the size in hex, an optional ADDRESS_TYPE, CONSISTENT_EXCHANGE and
        /// SYMBOL_TYPE_LINK, then one STRUCTURE_COMPONENT per component. Each component carries its
        /// name and typedef name, then its address offset in decimal on a second line, followed by
        /// its own address type, symbol link, layout and dimensions at indent 8.
        /// </summary>
        private void WriteTypedefStructure(StreamWriter sw, IStructureTypedef structureTypedef)
        {
            const string kStrObjectType = "STRUCTURE";
            const string kStrTypedefObjectType = "TYPEDEF_" + kStrObjectType;
            string name = structureTypedef.Name;
            sw.Write("    /begin ");
            sw.Write(kStrTypedefObjectType);
            sw.Write(" ");
            sw.Write(name);
            sw.Write(" ");
            sw.WriteLine(MaskString(structureTypedef.Comment));
            sw.WriteLine("      0x{0:X}",
                         structureTypedef.Size);
            WriteAddressType(sw, structureTypedef.AddressType, null, 0, 6);
            if (structureTypedef.ConsistentExchange)
            {
                sw.WriteLine("      CONSISTENT_EXCHANGE");
            }
            
            WriteSymbolTypeLink(sw, structureTypedef.SymbolLink, structureTypedef, 6);
            foreach (IStructureComponent component in structureTypedef.Components)
            {
                sw.WriteLine("      /begin STRUCTURE_COMPONENT");
                sw.Write("        ");
                sw.Write(component.Name);
                sw.Write(" ");
                sw.WriteLine(component.TypedefName);
                sw.Write("        ");
                sw.WriteLine(component.AddressOffset);
                // A component's ADDRESS_TYPE is checked at 171 against the owning structure
                // typedef, whereas the structure's own passes minimal version 0 and no item.
                WriteAddressType(sw,
                                 component.AddressType,
                                 structureTypedef,
                                 171,
                                 8);
                WriteSymbolTypeLink(sw, component.SymbolLink, structureTypedef, 8);
                WriteLayout(sw,
                            component.Dimensions,
                            component.IndexMode,
                            structureTypedef,
                            0,
                            8);
                WriteMatrixDim(sw, component.Dimensions, 8);
                sw.WriteLine("      /end STRUCTURE_COMPONENT");
            }
            sw.WriteLine("    /end " + kStrTypedefObjectType);
        }
        #endregion

        #endregion
    }
}
