using System;
using System.Collections.Generic;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
  
    /// <summary>
    /// Identifier for the index mode of an array.
    /// </summary>
    public enum IndexMode : int
    {
        /// <summary>
        /// Implicitly 0, so it is default(IndexMode): a field or new array element of this type
        /// reads as Unknown until set. The members after it count up by one, from RowDir 1 to
        /// Decreasing 7.
        /// </summary>
        Unknown,

        /// <summary>
        /// Alternance of rows with columns (alternating grouped by X).
        /// </summary>
        RowDir,

        /// <summary>
        /// Alternance of columns with rows (alternating grouped by Y).
        /// </summary>
        ColumnDir,

         /// <summary>
        /// Alternance of points on X curves. (single alternating)
        /// </summary>
        AlternateX,

        /// <summary>
        /// Alternance of points on Y curves. (single alternating)
        /// </summary>
        AlternateY,

        /// <summary>
        /// Alternance of curves on X points. (double alternating)
        /// </summary>
        AlternateCurves,

        /// <summary>
        /// Value 6. Monotony also has a member named Increasing, but there it is 2. Casting this
        /// member's number to Monotony yields Monotonous, so convert between the two enums by name,
        /// not by value.
        /// </summary>
        Increasing,

        /// <summary>
        /// Value 7, the last member. Cast by number to Monotony it becomes StrictMon, while
        /// Monotony.Decreasing is 3.
        /// </summary>
        Decreasing
    };

    /// <summary>
    /// Defines the type of a RecordLayout component.
    /// </summary>
    [Serializable]
    public enum RecordLayoutComponentType : int
    {
        /// <summary>
        /// Implicitly 0, and so default(RecordLayoutComponentType). Every member counts up by one
        /// in source order, ending at Reserved 41. Adding or removing a member shifts the value of
        /// every member after it, including values already stored through serialization.
        /// </summary>
        Unknown,

        /// <summary>
        /// Contains values of map, curve, or axis
        /// </summary>
        FncValues,

        /// <summary>
        /// Symbolic network-wide identifier for characteristic to
        /// be used by the algorithm on ECU.
        /// </summary>
        Identification,

        /// <summary>
        /// Axis data for map pointing to a specific variable.
        /// </summary>
        AxisPointsX,

        /// <summary>
        /// Axis data for cube pointing to a specific variable.
        /// </summary>
        AxisPointsY,

        /// <summary>
        /// Axis data for cube 4 pointing to a specific variable.
        /// </summary>
        AxisPointsZ,

        /// <summary>
        /// Axis data for cube 5 pointing to a specific variable.
        /// </summary>
        AxisPoints4,

        /// <summary>
        /// Axis data for cube 5 pointing to a specific variable.
        /// </summary>
        AxisPoints5,

        /// <summary>
        /// ECU-address or name of variable for description of
        /// X axis data. This data is constant, because only one
        /// axis is allowed for each dimension.
        /// </summary>
        NoAxisPointsX,

        /// <summary>
        /// Value 9. In each per-axis group the members run X, Y, Z, 4, 5, so each one sits 0 to 4
        /// above its X member. Here that is NoAxisPointsX 8 plus 1.
        /// </summary>
        NoAxisPointsY,

        /// <summary>
        /// Value 10, NoAxisPointsX plus 2.
        /// </summary>
        NoAxisPointsZ,

        /// <summary>
        /// Value 11, NoAxisPointsX plus 3.
        /// </summary>
        NoAxisPoints4,

        /// <summary>
        /// Value 12, the last of the NoAxisPoints group. SourceAddrX follows at 13.
        /// </summary>
        NoAxisPoints5,

        /// <summary>
        /// ECU-address or name of variable for description of
        /// X axis.
        /// </summary>
        SourceAddrX,

        /// <summary>
        /// Value 14, SourceAddrX 13 plus 1, in the same X, Y, Z, 4, 5 order as the other axis
        /// groups.
        /// </summary>
        SourceAddrY,

        /// <summary>
        /// Value 15, SourceAddrX plus 2.
        /// </summary>
        SourceAddrZ,

        /// <summary>
        /// Value 16, SourceAddrX plus 3.
        /// </summary>
        SourceAddr4,

        /// <summary>
        /// Value 17, the last of the SourceAddr group. RipAddrX follows at 18.
        /// </summary>
        SourceAddr5,

        /// <summary>
        /// ECU-address of axis description (Rip = relative indirect
        /// addressing).
        /// </summary>
        RipAddrX,

        /// <summary>
        /// Value 19, RipAddrX 18 plus 1.
        /// </summary>
        RipAddrY,

        /// <summary>
        /// Value 20, RipAddrX plus 2.
        /// </summary>
        RipAddrZ,

        /// <summary>
        /// Value 21, RipAddrX plus 3.
        /// </summary>
        RipAddr4,

        /// <summary>
        /// Value 22, RipAddrX plus 4. The group does not end here, because RipAddrW follows.
        /// </summary>
        RipAddr5,

        /// <summary>
        /// Value 23. Only the RipAddr group has a sixth member after axis 5, so it spans 18 to 23
        /// and ShiftOperatorX starts at 24 rather than 23. A member added to any other group before
        /// this point shifts these values too.
        /// </summary>
        RipAddrW,

        /// <summary>
        /// Shift operator X axis: x-axis variable = (axis var &lt;&lt; shift op x)
        /// </summary>
        ShiftOperatorX,

        /// <summary>
        /// Value 25, ShiftOperatorX 24 plus 1.
        /// </summary>
        ShiftOperatorY,

        /// <summary>
        /// Value 26, ShiftOperatorX plus 2.
        /// </summary>
        ShiftOperatorZ,

        /// <summary>
        /// Value 27, ShiftOperatorX plus 3.
        /// </summary>
        ShiftOperator4,

        /// <summary>
        /// Value 28, the last of the ShiftOperator group. DistanceOperatorX follows at 29.
        /// </summary>
        ShiftOperator5,

        /// <summary>
        /// Distance between points of axis.
        /// Usable if axes are a equidistant. (e.g. 0; 2; 4; 6)
        /// </summary>
        DistanceOperatorX,

        /// <summary>
        /// Value 30, DistanceOperatorX 29 plus 1.
        /// </summary>
        DistanceOperatorY,

        /// <summary>
        /// Value 31, DistanceOperatorX plus 2.
        /// </summary>
        DistanceOperatorZ,

        /// <summary>
        /// Value 32, DistanceOperatorX plus 3.
        /// </summary>
        DistanceOperator4,

        /// <summary>
        /// Value 33, the last of the DistanceOperator group. OffsetOperatorX follows at 34.
        /// </summary>
        DistanceOperator5,

        /// <summary>
        /// Offset operator X axis:
        /// x-axis variable = (axis var * offset op x) + axis offs x
        /// Computing index value out of axis value.
        /// </summary>
        OffsetOperatorX,

        /// <summary>
        /// Value 35, OffsetOperatorX 34 plus 1.
        /// </summary>
        OffsetOperatorY,

        /// <summary>
        /// Value 36, OffsetOperatorX plus 2.
        /// </summary>
        OffsetOperatorZ,

        /// <summary>
        /// Value 37, OffsetOperatorX plus 3.
        /// </summary>
        OffsetOperator4,

        /// <summary>
        /// Value 38, the end of the last per-axis group. AxisRescale 39, NumberRescale 40 and
        /// Reserved 41 follow, with no axis suffix.
        /// </summary>
        OffsetOperator5,

        /// <summary>
        /// Computation rule for axis points (if no static)
        /// including offset operator (default just copy axis values)
        /// </summary>
        AxisRescale,

        /// <summary>
        /// Computation rule for output values depending on alignment
        /// (e.g. alignment of 16 bits to 8 bits possible)
        /// or sign extension.
        /// </summary>
        NumberRescale,

        /// <summary>
        /// Noncanonical record layout components.
        /// This value only for ECU use only.
        /// </summary>
        Reserved

    }

    /// <summary>
    /// Defines the type of a reference.
    /// </summary>
    public enum ReferenceType : int
    {
        /// <summary>
        /// Value 0. This enum has no Unknown member, so default(ReferenceType) and any unset field
        /// of this type read as InMeasurement rather than as no type. An unset SelectorType on a
        /// variant criterion therefore also reads as InMeasurement.
        /// </summary>
        InMeasurement,

        /// <summary>
        /// Value 1, between InMeasurement 0 and LocMeasurement 2.
        /// </summary>
        OutMeasurement,

        /// <summary>
        /// Value 2, the last of the three measurement directions.
        /// </summary>
        LocMeasurement,


        /// <summary>
        /// Value 3. The blank line above leaves no gap in the numbering; only an explicit
        /// assignment, as on Transformer, skips values.
        /// </summary>
        RefMeasurement,

        /// <summary>
        /// Value 4. ObjectType has no member of this name, so there is no one-to-one mapping
        /// between the two enums.
        /// </summary>
        RefCharacteristic,

        /// <summary>
        /// Value 5, directly after RefCharacteristic.
        /// </summary>
        DefCharacteristic,

        /// <summary>
        /// Value 6.
        /// </summary>
        InputObject,

        /// <summary>
        /// Value 7, paired with InputObject 6.
        /// </summary>
        OutputObject,

        /// <summary>
        /// Value 8.
        /// </summary>
        SubGroup,

        /// <summary>
        /// Value 9, paired with SubGroup 8.
        /// </summary>
        SubFunction,

        /// <summary>
        /// Value 10. ObjectType.Typedef is 15, so a number cast from one of these enums to the
        /// other lands on a different member.
        /// </summary>
        Typedef,

        /// <summary>
        /// Value 11, while ObjectType.Unit is 9.
        /// </summary>
        Unit,

        /// <summary>
        /// Value 12, while ObjectType.ConversionTable is 7.
        /// </summary>
        ConversionTable,

        /// <summary>
        /// Value 13, while ObjectType.VariantCriterion is 12.
        /// </summary>
        VariantCriterion,

        /// <summary>
        /// Value 14, while ObjectType.ConversionMethod is 8. ObjectType.Transformer is also 14, so
        /// casting that member here gives ConversionMethod.
        /// </summary>
        ConversionMethod,

        /// <summary>
        /// Value 15, while ObjectType.RecordLayout is 3 and ObjectType 15 is Typedef.
        /// </summary>
        RecordLayout,

        /// <summary>
        /// Value 16, the last implicitly numbered member. One member inserted above makes this 17;
        /// two make it 18, the same value as Transformer.
        /// </summary>
        Axis,

        /// <summary>
        /// Set explicitly to 18, so 17 names no member. Casting 17 gives an unnamed value whose
        /// ToString is "17". Members inserted above shift Axis but not this one.
        /// </summary>
        Transformer = 18,
    }

    /// <summary>
    /// Defines the monotony of variable data.
    /// </summary>
    [Serializable]
    public enum Monotony : int
    {
        /// <summary>
        /// Implicitly 0, and so default(Monotony): an unset value is neither monotonous nor
        /// explicitly non-monotonous. Members count up to StrictMon 7.
        /// </summary>
        Unknown,

        /// <summary>
        /// Value 1. It stays distinct from Unknown 0, so "not monotonous" and "not yet known" can
        /// be told apart.
        /// </summary>
        NotMon,

        /// <summary>
        /// Value 2. IndexMode.Increasing is 6, so the two same-named members differ by number.
        /// </summary>
        Increasing,

        /// <summary>
        /// Value 3. IndexMode.Decreasing is 7.
        /// </summary>
        Decreasing,

        /// <summary>
        /// Value 4, the strict form of Increasing 2.
        /// </summary>
        StrictIncreasing,

        /// <summary>
        /// Value 5, the strict form of Decreasing 3.
        /// </summary>
        StrictDecreasing,

        /// <summary>
        /// Value 6, the same number as IndexMode.Increasing.
        /// </summary>
        Monotonous,

        /// <summary>
        /// Value 7, the last member and the same number as IndexMode.Decreasing.
        /// </summary>
        StrictMon
    }

    /// <summary>
    /// Kind of a conversion table, numbered implicitly from Unknown 0 to VerbalRange 4. Verbal
    /// tables hold IVerbalValPair entries keyed by one value. VerbalRange tables hold
    /// IVerbalValTriple entries keyed by a minimum and a maximum.
    /// </summary>
    [Serializable]
    public enum TableType : int
    {
        /// <summary>
        /// Value 0, and so default(TableType).
        /// </summary>
        Unknown,

        /// <summary>
        /// Table with interpolation for a range of integer values.
        /// </summary>
        NumericWithInterpolation,

        /// <summary>
        /// Table without interpolation for a range of integer values.
        /// </summary>
        NumericWithoutInterpolation,

        /// <summary>
        /// Table with values that are descriped by strings only.
        /// </summary>
        Verbal,

        /// <summary>
        /// Table with values that are described by strings and ranges.
        /// </summary>
        VerbalRange
    }

    /// <summary>
    /// Defines the memory location of the variable (internal, external..).
    /// </summary>
    [Serializable]
    public enum MemoryLocation : int
    {
        /// <summary>
        /// Value 0, and so default(MemoryLocation): an unset location is neither Intern nor Extern.
        /// </summary>
        Unknown,

        /// <summary>
        /// Value 1.
        /// </summary>
        Intern,

        /// <summary>
        /// Value 2, the last member.
        /// </summary>
        Extern
    }

    /// <summary>
    /// Describes the memory type of a memory segment.
    /// </summary>
    [Serializable]
    public enum MemoryType : int
    {
        /// <summary>
        /// Value 0, and so default(MemoryType). The members after it count up to NotInEcu 7.
        /// </summary>
        Unknown,

        /// <summary>
        /// EEPROM
        /// </summary>
        EEprom,

        /// <summary>
        /// EPROM (no write access)
        /// </summary>
        Eprom,

        /// <summary>
        /// Flash-EPROM
        /// </summary>
        Flash,

        /// <summary>
        /// RAM
        /// </summary>
        Ram,

        /// <summary>
        /// ROM (no write access)
        /// </summary>
        Rom,

        /// <summary>
        /// Registers
        /// </summary>
        Register,

        /// <summary>
        /// Value 7, the last member. The trailing comma after it adds no member or value.
        /// </summary>
        NotInEcu,

    }

    /// <summary>
    /// Contains the possible program types of a memory segment.
    /// This classification is used for implementing the management of specific program types
    /// (e.g. flash download data).
    /// </summary>
    [Serializable]
    public enum ProgramType : int
    {
        /// <summary>
        /// Value 0, and so default(ProgramType). The members after it count up to Variables 8.
        /// </summary>
        Unknown,

        /// <summary>
        /// Data with flash access
        /// </summary>
        CalibrationVariables,

        /// <summary>
        /// Program code
        /// </summary>
        Code,

        /// <summary>
        /// Data without flash access
        /// </summary>
        Data,

        /// <summary>
        /// Do not consider for check sum calculation
        /// </summary>
        ExcludeFromFlash,

        /// <summary>
        /// "Data with flash access to be flashed separately"
        /// "e.g., data calculated by developer, unchangeable by end user"
        /// </summary>
        OfflineData,

        /// <summary>
        /// Value 6. Seram 7 and Variables 8 follow, so this is not the last value. Adding a member
        /// above shifts all three.
        /// </summary>
        Reserved,

        /// <summary>
        /// Value 7.
        /// </summary>
        Seram,

        /// <summary>
        /// Value 8, the last member.
        /// </summary>
        Variables
    }

    /// <summary>
    /// Defines the type of a database object.
    /// </summary>
    [Serializable]
    public enum ObjectType : int
    {
        /// <summary>
        /// Value 0, and so default(ObjectType). The members after it count up to IfData 17. These
        /// values do not match ReferenceType members of the same name, for example RecordLayout 3
        /// here against 15 there.
        /// </summary>
        Unknown,

        /// <summary>
        /// Value 1.
        /// </summary>
        SystemConstant,

        /// <summary>
        /// Value 2.
        /// </summary>
        CalibrationMethod,

        /// <summary>
        /// Value 3. ReferenceType.RecordLayout is 15.
        /// </summary>
        RecordLayout,

        /// <summary>
        /// Value 4.
        /// </summary>
        Function,

        /// <summary>
        /// Value 5.
        /// </summary>
        Group,

        /// <summary>
        /// Value 6.
        /// </summary>
        Frame,

        /// <summary>
        /// Value 7. ReferenceType.ConversionTable is 12.
        /// </summary>
        ConversionTable,

        /// <summary>
        /// Value 8. ReferenceType.ConversionMethod is 14.
        /// </summary>
        ConversionMethod,

        /// <summary>
        /// Value 9. ReferenceType.Unit is 11.
        /// </summary>
        Unit,

        /// <summary>
        /// Value 10. ItemModificationType.AddVariable is 3, so these numbers do not line up with
        /// the Add members there either.
        /// </summary>
        Variable,

        /// <summary>
        /// UserRights object.
        /// (Introduced with XCP specification 1.0.)
        /// </summary>
        UserRights,

        /// <summary>
        /// Value 12, after UserRights 11. ReferenceType.VariantCriterion is 13.
        /// </summary>
        VariantCriterion,

        /// <summary>
        /// Value 13.
        /// </summary>
        MemorySegment,

        /// <summary>
        /// Value 14. ReferenceType.Transformer is 18, and ReferenceType 14 is ConversionMethod.
        /// </summary>
        Transformer,

        /// <summary>
        /// Value 15. ReferenceType.Typedef is 10.
        /// </summary>
        Typedef,

        /// <summary>
        /// Value 16. ReferenceType has no member of this name.
        /// </summary>
        Module,

        /// <summary>
        /// Value 17, the last member. ReferenceType has no member with this number.
        /// </summary>
        IfData

    }
    
    /// <summary>
    /// Contains the type of a unit.
    /// </summary>
    public enum UnitType : int
    {
        /// <summary>
        /// Value 0, and so default(UnitType). ExtendedSi follows at 1.
        /// </summary>
        Unknown,

        /// <summary>
        /// SI-unit base units (measure, time, temperature...)
        /// </summary>
        ExtendedSi,

        /// <summary>
        /// Value 2, the last member.
        /// </summary>
        Derived
    }

    /// <summary>
    /// Possibilities to declare a variable as a data block.
    /// This classification is used for implementing the management of specific variable types
    /// </summary>
    public enum VariableType : int
    {
        /// <summary>
        /// Value 0, and so default(VariableType). The members after it count up from Measurement 1
        /// to Structure 12.
        /// </summary>
        Unknown,

        /// <summary>Defines a data block "scalar measured variable".</summary>
        Measurement,

        /// <summary>Defines a data block "scalar characteristic".</summary>
        Parameter,

        /// <summary>Defines a data block "characteristic data field"</summary>
        ValueBlock,

        /// <summary>Defines a data block "ASCII string".</summary>
        Ascii,

        /// <summary>Defines a data block "array characteristics specified as curve".</summary>
        Curve,

        /// <summary>Defines a data block "array characteristics specified as map".</summary>
        Map,

        /// <summary>Defines a data block Cuboid.</summary>
        Cuboid,

        /// <summary>Defines a data block Cube 4.</summary>
        Cube4,

        /// <summary>Defines a data block Cube 5.</summary>
        Cube5,

        /// <summary>
        /// Defines a data block "axis variable describing the axis
        /// for an array or a distributed characteristic."
        /// </summary>
        Axis,

        /// <summary>
        /// Defines a data structure "memory data block managed by the BLOB server"
        /// </summary>
        Blob,

        /// <summary>
        /// Defines a structure variable "memory data block managed by the client (raw data)."
        /// </summary>
        Structure
    }

    /// <summary>
    /// Base interface for all named items in the database.
    /// </summary>
    public interface INamedItem : IComparable<INamedItem>
    {
        #region properties

        /// <summary>
        /// Gets the name of the item.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the module containing the item.
        /// </summary>
        IModule Module { get; }

        /// <summary>
        /// Gets the database containing the item.
        /// </summary>
        IDatabase Database { get; }
        #endregion

        #region methods

        /// <summary>
        /// Changes the name of the item.
        /// </summary>
        /// <param name="newName">The new name.</param>
        void ChangeName(string newName);

        /// <summary>
        /// Determines whether the given item is equal to this item.
        /// </summary>
        /// <param name="item">The item to compare with.</param>
        /// <param name="ignoreName">if set to <c>true</c> the name is not compared.</param>
        /// <returns><c>true</c> if the items are equal; otherwise, <c>false</c>.</returns>
        bool IsEqual(INamedItem item, bool ignoreName = false);

        /// <summary>
        /// Gets the minimal ASAP2 version required for this item.
        /// </summary>
        /// <returns>The minimal ASAP2 version.</returns>
        ushort GetMinimalASAP2Version();
        #endregion
    }

    /// <summary>
    /// Base interface for named top level objects in the database.
    /// </summary>
    public interface INamedBaseItem : INamedItem
    {
        #region properties

        /// <summary>
        /// Gets or sets the comment of the object.
        /// </summary>
        string Comment { get; set; }

        /// <summary>
        /// Gets or sets the index of the partial database holding the object.
        /// </summary>
        ushort PartialDatabaseIndex { get; set; }

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        ObjectType ObjectType { get; }

        /// <summary>
        /// Gets the name of the object type.
        /// </summary>
        string ObjectTypeName { get; }
        #endregion

        #region methods

        /// <summary>
        /// Deletes the object from the database.
        /// </summary>
        /// <param name="keepReferenceNames">if set to <c>true</c> the reference names are kept.</param>
        /// <param name="keepReferencesUntouched">if set to <c>true</c> the references are left untouched.</param>
        void DeleteFromDatabase(bool keepReferenceNames, bool keepReferencesUntouched);

        /// <summary>
        /// Moves the object to the given module.
        /// </summary>
        /// <param name="module">The target module.</param>
        /// <param name="newName">The new name of the object.</param>
        void MoveToModule(IModule module, string newName);

        /// <summary>
        /// Creates a copy of the object with the given name.
        /// </summary>
        /// <param name="newName">The name of the copy.</param>
        /// <returns>The created copy.</returns>
        INamedBaseItem CreateCopy(string newName);

        /// <summary>
        /// Gets the items referenced by this object.
        /// </summary>
        /// <returns>The referenced items.</returns>
        IEnumerable<INamedBaseItem> GetReferencedItems();
        #endregion
    }

    /// <summary>
    /// General interface for ASAP2 databases.
    /// </summary>
    public interface IModule : INamedBaseItem
    {
        #region properties
        #region basic module content

         /// <summary>
        /// Defines the alignment required for arrays, structures and unions of type A_UINT8 or A_INT8.
        /// </summary>
        ushort AlignmentByte { get; set; }

         /// <summary>
        /// Defines the alignment required for arrays, structures and unions of type A_UINT16or A_INT16.
        /// </summary>
        ushort AlignmentWord { get; set; }

         /// <summary>
        /// Defines the alignment required for arrays, structures and unions of type A_UINT32 or A_INT32.
        /// </summary>
        ushort AlignmentLong { get; set; }

         /// <summary>
        /// Defines the alignment required for arrays, structures and unions of type A_UINT64 or A_INT64.
        /// </summary>
        ushort AlignmentInt64 { get; set; }

         /// <summary>
        /// Defines the alignment required for arrays, structures and unions of type A_FLOAT16_IEEE.
        /// </summary>
        ushort AlignmentFloat16 { get; set; }

         /// <summary>
        /// Defines the alignment required for arrays, structures and unions of type A_FLOAT32_IEEE.
        /// </summary>
        ushort AlignmentFloat32 { get; set; }

         /// <summary>
        /// Defines the alignment required for arrays, structures and unions of type A_FLOAT64_IEEE.
        /// </summary>
        ushort AlignmentDouble { get; set; }

        /// <summary>
        /// Comment of the module.
        /// </summary>
        string ModCommonComment { get; set; }

         /// <summary>
        /// Comment for module section "parameters".
        /// </summary>
        string ModParComment { get; set; }

         /// <summary>
        /// Contains the memory byte order of the MODULE.
        /// </summary>
        ByteOrder ByteOrder { get; set; }

        /// <summary>
        /// Contains the address range for a variable (min/max address).
        /// </summary>
        Deposit Deposit { get; set; }

        /// <summary>
        /// Determines the use of the characters '.' or '_' for structure element separation.
        /// </summary>
        string VariantSeparator { get; set; }
        #endregion

        #region optional module content
        /// <summary>
        /// Contains the size of the address when using a reverse calibration data set (2 or 4 bytes).
        /// </summary>
         ushort DataSize { get; set; }

        /// <summary>
        /// Identification string and version.
        /// </summary>
        string Version { get; set; }

         /// <summary>
        /// EPK-String for identification of a module.
        /// </summary>
        string EpkString { get; set; }

         /// <summary>
        /// Name of the ECU supplier.
        /// </summary>
        string Supplier { get; set; }

         /// <summary>
        /// Name of the ECU customer.
        /// </summary>
        string Customer { get; set; }

         /// <summary>
        /// ECU customer number in other applications.
        /// </summary>
        string CustomerNo { get; set; }

         /// <summary>
        /// User name of the ECU supplier.
        /// </summary>
        string User { get; set; }

         /// <summary>
        /// Phone number from the ECU supplier.
        /// </summary>
        string PhoneNumber { get; set; }

         /// <summary>
        /// Name of the ECU in the current application.
        /// </summary>
        string EcuName { get; set; }

         /// <summary>
        /// CPU name used within the ECU.
        /// </summary>
        string CpuName { get; set; }

        /// <summary>
        /// Number of interface points.
        /// </summary>
        ushort NumberOfInterfaces { get; set; }

        /// <summary>
        /// Offset at which the ECU can be calibrated.
        /// </summary>
        int EcuCalibrationOffset { get; set; }
        #endregion


        #region Readonly properties

        /// <summary>
        /// List of epk addresses.
        /// </summary>
        IEnumerable<uint> EpkAddresses { get; }

        /// <summary>
        /// List of conversion methods.
        /// </summary>
        IEnumerable<IConversionMethod> ConversionMethods { get; }

        /// <summary>
        /// List of conversion tables.
        /// </summary>
        IEnumerable<IConversionTable> ConversionTables { get; }

        /// <summary>
        /// List of record layouts.
        /// </summary>
        IEnumerable<IRecordLayout> RecordLayouts { get; }

        /// <summary>
        /// List of system constants.
        /// </summary>
        IEnumerable<ISystemConstant> SystemConstants { get; }

        /// <summary>
        /// List of units.
        /// </summary>
        IEnumerable<IUnit> Units { get; }

        /// <summary>
        /// List of memory segments.
        /// </summary>
        IEnumerable<IMemorySegment> MemorySegments { get; }

        /// <summary>
        /// List of folders.
        /// </summary>
        IEnumerable<IFolder> Folders { get; }

        /// <summary>
        /// List of groups.
        /// </summary>
        IEnumerable<IGroup> Groups { get; }

        /// <summary>
        /// List of functions.
        /// </summary>
        IEnumerable<IFunction> Functions { get; }

        /// <summary>
        /// List of frames.
        /// </summary>
        IEnumerable<IFrame> Frames { get; }

        /// <summary>
        /// List of typedefs.
        /// </summary>
        IEnumerable<ITypedef> Typedefs { get; }

        /// <summary>
        /// List of variables.
        /// </summary>
        IEnumerable<IVariable> Variables { get; }

        /// <summary>
        /// List of measurements
        /// </summary>
        IEnumerable<IMeasurement> Measurements { get; }

        /// <summary>
        /// List of axis points.
        /// </summary>
        IEnumerable<IAxisPts> AxisPoints { get; }

        /// <summary>
        /// List of characteristics.
        /// </summary>
        IEnumerable<ICharacteristic> Characteristics { get; }

        /// <summary>
        /// List of blobs.
        /// </summary>
        IEnumerable<IBlob> Blobs { get; }

        /// <summary>
        /// List of instances.
        /// </summary>
        IEnumerable<IInstance> Instances { get; }

        /// <summary>
        /// List of calibration methods.
        /// </summary>
        IEnumerable<ICalibrationMethod> CalibrationMethods { get; }

        /// <summary>
        /// List of ifdata objects.
        /// </summary>
        IIfDataObjects IfDataObjects { get; }

        /// <summary>
        /// List of userrights.
        /// </summary>
        IEnumerable<IUserRights> UserRights { get; }

        /// <summary>
        /// List of transformers.
        /// </summary>
        IEnumerable<ITransformer> Transformers { get; }

        /// <summary>
        /// List of variant criterions.
        /// </summary>
        IEnumerable<IVariantCriterion> VariantCriterions { get; }

        /// <summary>
        /// List of forbidden combinations of variant characteristic addresses.
        /// </summary>
        IEnumerable<IForbiddenCombination> ForbiddenCombinations { get; }

        /// <summary>
        /// List of variant characteristics.
        /// </summary>
        IEnumerable<IVariantCharacteristic> VariantCharacteristics { get; }

        /// <summary>
        /// List of aml definitions.
        /// </summary>
        IEnumerable<IAmlDefinition> AmlDefinitions { get; }


         /// <summary>
        /// Number of objects of type IConversionMethod.
        /// </summary>
        int ConversionMethodCount { get; }

        /// <summary>
        /// Number of objects of type IConversionTable.
        /// </summary>
        int ConversionTableCount { get; }

        /// <summary>
        /// Number of objects of type IRecordLayout.
        /// </summary>
        int RecordLayoutCount { get; }

        /// <summary>
        /// Number of objects of type ISystemConstant.
        /// </summary>
        int SystemConstantCount { get; }

        /// <summary>
        /// Number of objects of type IUnit.
        /// </summary>
        int UnitCount { get; }

        /// <summary>
        /// Number of objects of type IMemorySegment.
        /// </summary>
        int MemorySegmentCount { get; }

        /// <summary>
        /// Number of objects of type IFolder.
        /// </summary>
        int FolderCount { get; }

        /// <summary>
        /// Number of objects of type IGroup.
        /// </summary>
        int GroupCount { get; }

        /// <summary>
        /// Number of objects of type IFunction.
        /// </summary>
        int FunctionCount { get; }

        /// <summary>
        /// Number of objects of type IFrame.
        /// </summary>
        int FrameCount { get; }

        /// <summary>
        /// Number of objects of type ITypedef.
        /// </summary>
        int TypedefCount { get; }

        /// <summary>
        /// Number of objects of type IVariable.
        /// </summary>
        int VariableCount { get; }

        /// <summary>
        /// Number of objects of type ICalibrationMethod.
        /// </summary>
        int CalibrationMethodCount { get; }

        /// <summary>
        /// Number of objects of type IUserRights.
        /// </summary>
        int UserRightCount { get; }

        /// <summary>
        /// Number of objects of type ITransformer.
        /// </summary>
        int TransformerCount { get; }

        /// <summary>
        /// Number of objects of type IVariantCriterion.
        /// </summary>
        int VariantCriterionCount { get; }

        /// <summary>
        /// Interface for the aml/xml extended ASAP definition.
        /// </summary>
        IIfDataInstanceFactory IfDataFactory { get; }
        
        #endregion

        #endregion

        #region methods

        /// <summary>
        /// Adds an epk address at the end of the epk list.
        /// </summary>
        /// <param name="address">The EPK address to add.</param>
        void AddEpkAddress(uint address);

        /// <summary>
        /// Inserts an epk address to the position of the epk list.
        /// </summary>
        /// <param name="address">The EPK address to add.</param>
        /// <param name="position">Set the given position to the epk list.</param>
        void AddEpkAddress(uint address, int position);

        /// <summary>
        /// Adds a AML definition to this module.
        /// </summary>
        /// <param name="amlDefinition">The definition to add.</param>
        void AddAmlDefinition(IAmlDefinition amlDefinition);

        /// <summary>
        /// Searches for a object of type VariantCriterion with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found VariantCriterion; null, if no matching object could be found.</returns>
        IVariantCriterion FindVariantCriterion(string name);

        /// <summary>
        /// Searches for a object of type Unit with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Unit; null, if no matching object could be found.</returns>
        IUnit FindUnit(string name);

        /// <summary>
        /// Searches for a table conversion of type Table with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Table; null, if no matching object could be found.</returns>
        IConversionTable FindConversionTable(string name);

        /// <summary>
        /// Searches for a conversion methods with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Conversion Method; null, if no matching object could be found.</returns>
        IConversionMethod FindConversionMethod(string name);

        /// <summary>
        /// Searches for a record layout with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Record Layout; null, if no matching object could be found.</returns>
        IRecordLayout FindRecordLayout(string name);

        /// <summary>
        /// Searches for a system constant with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found System Constant; null, if no matching object could be found.</returns>
        ISystemConstant FindSystemConstant(string name);

        /// <summary>
        /// Searches for a memory segment with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Memory Segment; null, if no matching object could be found.</returns>
        IMemorySegment FindMemorySegment(string name);

        /// <summary>
        /// Searches for a group with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Group; null, if no matching object could be found.</returns>
        IGroup FindGroup(string name);

        /// <summary>
        /// Searches for a function with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Function; null, if no matching object could be found.</returns>
        IFunction FindFunction(string name);

        /// <summary>
        /// Searches for a frame with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Frame; null, if no matching object could be found.</returns>
        IFrame FindFrame(string name);

        /// <summary>
        /// Searches for a variable with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Variable; null, if no matching object could be found.</returns>
        IVariable FindVariable(string name);

        /// <summary>
        /// Searches for a referenced variable, exists to find references to variables or structured variables.
        /// </summary>
        /// <param name="path">The path/name of the variable.</param>
        /// <param name="allowVariableParts">if set to <c>true</c> [allow variable parts].</param>
        /// <param name="additionalCheck">An additional check (e.g. valueBlock type).</param>
        /// <returns>The found item or null.</returns>
        IVariable FindReferencedVariable(string path, bool allowVariableParts, Func<Interface.ITypedef, bool> additionalCheck);

        /// <summary>
        /// Searches for a typedef with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Typedef; null, if no matching object could be found.</returns>
        ITypedef FindTypedef(string name);

        /// <summary>
        /// Searches for a measurement with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Measurement; null, if no matching object could be found.</returns>
        IMeasurement FindMeasurement(string name);

        /// <summary>
        /// Searches for an instance with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Instance; null, if no matching object could be found.</returns>
        IInstance FindInstance(string name);

        /// <summary>
        /// Searches for axis points with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Axis Points; null, if no matching object could be found.</returns>
        IAxisPts FindAxisPoints(string name);

        /// <summary>
        /// Searches for a characteristic with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Characteristic; null, if no matching object could be found.</returns>
        ICharacteristic FindCharacteristic(string name);

        /// <summary>
        /// Searches for a blob with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Blob; null, if no matching object could be found.</returns>
        IBlob FindBlob(string name);

        /// <summary>
        /// Searches for a variant characteristic with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Variant Characteristic; null, if no matching object could be found.</returns>
        IVariantCharacteristic FindVariantCharacteristic(string name);

        /// <summary>
        /// Searches for a transformer with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Transformer; null, if no matching object could be found.</returns>
        ITransformer FindTransformer(string name);

        /// <summary>
        /// Searches for a user rights with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found User Rights; null, if no matching object could be found.</returns>
        IUserRights FindUserRights(string name);

        /// <summary>
        /// Searches for a calibration method with the given name.
        /// </summary>
        /// <param name="name">The name to look for.</param>
        /// <returns>The found Calibration Method; null, if no matching object could be found.</returns>
        ICalibrationMethod FindCalibrationMethod(string name);

        /// <summary>
        /// Solves the information for all references in this module database.
        /// </summary>
        /// <returns>False, if some references could not be solved otherwise: true.</returns>
        bool SolveReferences();

         /// <summary>
        /// Removes all references of the items in the module database.
        /// </summary>
        void ResetReferences();

         /// <summary>
        /// All variables in the module will be set to the correct variable type.
        /// </summary>
        void DetermineDataTypes();

         /// <summary>
        /// Gets the unique name of an fitting object in the module.
        /// </summary>
        /// <param name="baseName">The name.</param>
        /// <param name="objectType">The object type.</param>
        /// <returns>The resulting unique name.</returns>
        string GetUniqueObjectName(string baseName, ObjectType objectType);

        /// <summary>
        /// Determines whether a object with the given base name already exists in the module.
        /// </summary>
        /// <param name="baseName">The base name.</param>
        /// <param name="objectType">The object type.</param>
        /// <param name="ignoreItem">The item to ignore.</param>
        /// <returns>
        ///   <c>true</c> if object name already exists; otherwise, <c>false</c>.
        /// </returns>
        bool ObjectNameExists(string baseName, ObjectType objectType, INamedBaseItem ignoreItem);

         /// <summary>
        /// Merges the module definitions into the given aml tree.
        /// </summary>
        /// <param name="amlTree">The aml tree for merging.</param>
        void AddAmlDescription(IEnumerable<IAmlDefinition> amlTree);

        /// <summary>
        /// Search for an aml defintion of the given aml tag.
        /// </summary>
        /// <param name="tag">The tag of the definition.</param>
        /// <returns>The found definition.</returns>
        IAmlDefinition FindAmlDefinition(string tag);

         /// <summary>
        /// Moves all ifData objects to the new module.
        /// </summary>
        /// <param name="newModule">The new module.</param>
        void MoveIfDataToModule(IModule newModule);

         /// <summary>
        /// Removes all epk addresses.
        /// </summary>
        void RemoveEpkAddresses();
        
         /// <summary>
        /// Removes an epk address.
        /// </summary>
        /// <param name="index">Index of the address to remove.</param>
        void RemoveEpkAddress(int index);

         /// <summary>
        /// Sets the epk address to the given value.
        /// </summary>
        /// <param name="index">The index in the list.</param>
        /// <param name="address">The new epk address.</param>
        void SetEpkAddress(int index, uint address);

         /// <summary>
        /// Removes the given system constant form the system constant list.
        /// </summary>
        /// <param name="systemConstant">The system constant to remove.</param>
        void RemoveSystemConstant(ISystemConstant systemConstant);

         /// <summary>
        /// Adds a new unit to the list of units.
        /// </summary>
        /// <param name="unit">The unit to add.</param>
        void AddUnit(IUnit unit);

         /// <summary>
        /// Adds a new conversion table to the list of conversion tables.
        /// </summary>
        /// <param name="table">The table to add.</param>
        void AddConversionTable(IConversionTable table);

        /// <summary>
        /// Adds a new conversion method to the list of conversion methods.
        /// </summary>
        /// <param name="conversion">The conversion method to add.</param>
        void AddConversionMethod(IConversionMethod conversion);

         /// <summary>
        /// Adds a new record layout to the list of record layouts.
        /// </summary>
        /// <param name="recordLayout">The record layout to add.</param>
        void AddRecordLayout(IRecordLayout recordLayout);

         /// <summary>
        /// Adds a new system constant to the list of system constants.
        /// </summary>
        /// <param name="systemConstant">The system constant to add.</param>
        void AddSystemConstant(ISystemConstant systemConstant);
       
         /// <summary>
        /// Adds a new memory segment to the list of memory segments.
        /// </summary>
        /// <param name="memorySegment">The memory segment to add.</param>
        void AddMemorySegment(IMemorySegment memorySegment);

         /// <summary>
        /// Adds a new group to the list of groups.
        /// </summary>
        /// <param name="group">The group to add.</param>
        void AddGroup(IGroup group);

         /// <summary>
        /// Adds a new function to the list of functions.
        /// </summary>
        /// <param name="function">The function to add.</param>
        void AddFunction(IFunction function);

         /// <summary>
        /// Adds a new frame to the list of frames.
        /// </summary>
        /// <param name="frame">The frame to add.</param>
        void AddFrame(IFrame frame);

         /// <summary>
        /// Adds a new typedef to the list of typedefs.
        /// </summary>
        /// <param name="typedef">The typedef to add.</param>
        void AddTypedef(ITypedef typedef);

         /// <summary>
        /// Adds a new variable to the list of variables.
        /// </summary>
        /// <param name="variable">The variable to add.</param>
        void AddVariable(IVariable variable);

        /// <summary>
        /// Adds a calibration method to the list of calibration methods.
        /// </summary>
        /// <param name="calMethod">The calibration method to add.</param>
        void AddCalibrationMethod(ICalibrationMethod calMethod);

         /// <summary>
        /// Adds a new user rights to the list of user rights.
        /// </summary>
        /// <param name="userRights">The user rights to add.</param>
        void AddUserRights(IUserRights userRights);

         /// <summary>
        /// Adds a new transformer to the list of transformers.
        /// </summary>
        /// <param name="transformer">The transformer to add.</param>
        void AddTransformer(ITransformer transformer);

         /// <summary>
        /// Adds a new variant criterion to the list of variant criterions.
        /// </summary>
        /// <param name="criterion">The variant criterion to add.</param>
        void AddVariantCriterion(IVariantCriterion criterion);

        /// <summary>
        /// Adds a forbidden combination.
        /// </summary>
        /// <param name="combination">The combination to add.</param>
        void AddForbiddenCombination(IForbiddenCombination combination);

        /// <summary>
        /// Adds a variant characteristic to the list of variant characteristics.
        /// </summary>
        /// <param name="varCharacteristic">The variant characteristic to add.</param>
        void AddVariantCharacteristic(IVariantCharacteristic varCharacteristic);




         #endregion
    }

    /// <summary>
    /// Converts a numeric value to a verbal range string.
    /// </summary>
    public interface IVerbalRangeTable : IConversionTable
    {
        #region methods

         /// <summary>
        /// Adds a new value triple to the list of value triples.
        /// </summary>
        /// <param name="valueTriple">The value triple to add.</param>
        void AddValueTripel(IVerbalValTriple valueTriple);

         /// <summary>
        /// Gets the value pair form a defined index in the list of value triples.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The value triple on the index.</returns>
        IVerbalValTriple GetValuePair(uint index);

         /// <summary>
        /// Removes the given value triple form the list of value triples. 
        /// </summary>
        /// <param name="valueTriple">The value triple to remove.</param>
        void RemoveValueTripel(IVerbalValTriple valueTriple);

        /// <summary>
        /// Creates a value triple object.
        /// </summary>
        /// <param name="inValMin">The smallest value to create the value triple with.</param>
        /// <param name="inValMax">Highest value to create the value triple with.</param>
        /// <param name="physVal">The physical string value</param>
        /// <returns>The created value triple.</returns>
        IVerbalValTriple CreateValPair(double inValMin, double inValMax, string physVal);

        /// <summary>
        /// Gets the list of verbal value triples
        /// </summary>
        IEnumerable<IVerbalValTriple> Values { get; }

        #endregion
    }

    /// <summary>
    /// Converts a numeric value to a verbal string.
    /// </summary>
    public interface IVerbalTable : IConversionTable
    {
        #region methods

         /// <summary>
        /// Adds a new value pair to the list of value pairs.
        /// </summary>
        /// <param name="valuePair">The value pair to add.</param>
        void AddValuePair(IVerbalValPair valuePair);

         /// <summary>
        /// Gets the value pair form a defined index in the list of value pairs.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The value pair on the index.</returns>
        IVerbalValPair GetValuePair(uint index);

         /// <summary>
        /// Removes the given value pair form the list of value pairs. 
        /// </summary>
        /// <param name="valuePair">The value pair to remove.</param>
        void RemoveValuePair(IVerbalValPair valuePair);

         /// <summary>
        /// Determines whether the specified output value has output string.
        /// </summary>
        /// <param name="outputValue">The output value.</param>
        /// <returns>
        ///   <c>true</c> if the specified output value has string; otherwise, <c>false</c>.
        /// </returns>
        bool HasString(string outputValue);

        /// <summary>
        /// Creates a value pair object.
        /// </summary>
        /// <param name="inVal">The integer value to create the value pair.</param>
        /// <param name="physVal">The string value to create the value pair.</param>
        /// <returns>The created value pair.</returns>
        IVerbalValPair CreateValPair(double inVal, string physVal);

        /// <summary>
        /// Gets the list of verbal value pairs.
        /// </summary>
        IEnumerable<IVerbalValPair> Values { get; }

        #endregion
    }

    /// <summary>
    /// Converts a physical value to a numerical value.
    /// </summary>
    public interface INumericTable : IConversionTable
    {
        #region properties

        /// <summary>
        /// Determines whether the table uses interpolation.
        /// </summary>
        bool Interpolation { get; set; }

        /// <summary>
        /// Gets or sets the default numeric value.
        /// </summary>
        double DefaultNumeric { get; set; }

        /// <summary>
        /// Determines whether a default numeric value is set.
        /// </summary>
        bool HasDefaultNumeric { get; set; }

        #endregion

        #region methods

         /// <summary>
        /// Adds a new value pair to the list of value pairs.
        /// </summary>
        /// <param name="valuePair">The value pair to add.</param>
        void AddValuePair(INumericValPair valuePair);

         /// <summary>
        /// Gets the value pair form a defined index in the list of value pairs.
        /// </summary>
        /// <param name="index">The index</param>
        /// <returns>The value pair on the index.</returns>
        INumericValPair GetValuePair(uint index);

        /// <summary>
        /// Creates a value pair object.
        /// </summary>
        /// <param name="inVal">The integer value to create the value pair.</param>
        /// <param name="physVal">The physical value to create the value pair.</param>
        /// <returns>The created value pair.</returns>
        INumericValPair CreateValPair(double inVal, double physVal);

         /// <summary>
        /// Removes the given value pair form the list of value pairs. 
        /// </summary>
        /// <param name="valuePair">The value pair to remove.</param>
        void RemoveValuePair(INumericValPair valuePair);

         /// <summary>
        /// Gets the list of numeric conversion value pairs.
        /// </summary>
        IEnumerable<INumericValPair> Values { get; }

        #endregion
    }

    /// <summary>
    /// Type of a modification of an item.
    /// </summary>
    public enum ItemModificationType : int
    {
        /// <summary>
        /// Value 0. This enum has no Unknown member, so default(ItemModificationType) reads as
        /// Edit.
        /// </summary>
        Edit,

        /// <summary>
        /// Value 1.
        /// </summary>
        Rename,

        /// <summary>
        /// Value 2.
        /// </summary>
        Remove,

        /// <summary>
        /// Value 3. ObjectType.Variable is 10.
        /// </summary>
        AddVariable,

        /// <summary>
        /// Value 4, the same number as ObjectType.Function.
        /// </summary>
        AddFunction,

        /// <summary>
        /// Value 5. ObjectType.RecordLayout is 3.
        /// </summary>
        AddRecordLayout,

        /// <summary>
        /// Value 6.
        /// </summary>
        AddConversionMethod,

        /// <summary>
        /// Value 7. It sits between Add members but adds no object, so code that treats 3 to 10 as
        /// a range of Add members would include it.
        /// </summary>
        SolveReferences,

        /// <summary>
        /// Value 8.
        /// </summary>
        AddGroup,

        /// <summary>
        /// Value 9.
        /// </summary>
        AddConversionTable,

        /// <summary>
        /// Value 10, the last member.
        /// </summary>
        AddTypedef
    }

    /// <summary>
    /// Represents a multi dimensional array description in a database.
    /// </summary>
    public interface IMultiDimensionalArray
    {
        #region properties

        /// <summary>
        /// Get the list of dimensions.
        /// </summary>
        IEnumerable<ushort> Dimensions { get; }

         /// <summary>
        /// Gets or sets the address index mode access (x,y).
        /// </summary>
        IndexMode IndexMode { get; set; }

         /// <summary>
        /// Gets or sets the type of the address.
        /// </summary>
        /// <value>The type of the address.</value>
        AddressType AddressType { get; set; }

        /// <summary>
        /// Number of elements in this typedef instance.
        /// </summary>
        uint TotalNumberOfElements { get; }
        #endregion

        #region methods

         /// <summary>
        /// Resets the dimension list to zero dimension.
        /// </summary>
        void ResetDimensions();

         /// <summary>
        /// Adds a dimension to the dimension list.
        /// </summary>
        /// <param name="dimension">The dimension to add.</param>
        void AddDimension(ushort dimension);

        #endregion
    }

    /// <summary>
    /// Represents the structure of a measurement locations.
    /// </summary>
    public interface IStructureTypedef : ITypedef
    {
        #region properties

         /// <summary>
        /// Defines the size of the structure in byte.
        /// </summary>
        uint Size { get; set; }


         /// <summary>
        /// Gets or sets the type of the address.
        /// </summary>
        /// <value>The type of the address.</value>
        AddressType AddressType { get; set; }

         /// <summary>
        /// Determines whether the all components of the structure exchanged consistently.
        /// </summary>
        bool ConsistentExchange { get; set; }

         /// <summary>
        /// Structure in respect to memory alignment
        /// (STRUCTURE_LAYOUT or SYMBOLIC_LINK).
        /// </summary>
        string SymbolLink { get; set; }

         /// <summary>
        /// List of the structure components.
        /// </summary>
        IEnumerable<IStructureComponent> Components { get; }
        #endregion

        #region methods
         /// <summary>
        /// Creates a new structure component in a structure typedef.
        /// </summary>
        /// <param name="name">The case sensitive name of the component.</param>
        /// <param name="typedefName">Name of the typedef which holds the characteristic 
        /// type definition.</param>
        /// <returns>
        /// An object of type <see cref="IStructureComponent"/>. This function initializes
        /// the structure component with the default values.
        /// </returns>
        IStructureComponent CreateStructureComponent(string name, string typedefName);

         /// <summary>
        /// Removes the structure component in this structure typedef.
        /// </summary>
        /// <param name="component">The structure component to remove.</param>
        void RemoveStructureComponent(IStructureComponent component);

         /// <summary>
        /// Adds a structure component to this structure typedef.
        /// </summary>
        /// <param name="component">The structure component to add.</param>
        void AddStructureComponent(IStructureComponent component);

         /// <summary>
        /// Gets the name of an unique structure component in this typedef.
        /// </summary>
        /// <param name="baseName">The base name.</param>
        /// <returns>An unique name.</returns>
        string GetUniqueComponentName(string baseName);

        #endregion
    }

    /// <summary>
    /// Represents a type definition in the database.
    /// </summary>
    public interface ITypedef : INamedBaseItem
    {
        #region properties

        /// <summary>
        /// Gets the variable type of the typedef.
        /// </summary>
        VariableType VariableType { get; }

        /// <summary>
        /// Gets the type of the MC.
        /// </summary>
        MCType MCType { get; }
        #endregion

        #region methods

        /// <summary>
        /// Determines whether this typedef has a name.
        /// </summary>
        /// <returns><c>true</c> if a name exists; otherwise, <c>false</c>.</returns>
        bool HasName();

        /// <summary>
        /// Determines whether this typedef contains the given type definition as component.
        /// </summary>
        /// <param name="typeDefinition">The type definition to look for.</param>
        /// <returns><c>true</c> if the component type exists; otherwise, <c>false</c>.</returns>
        bool HasComponentType(ITypedef typeDefinition);

        /// <summary>
        /// Copies the content from the given type definition.
        /// </summary>
        /// <param name="typeDefinition">The source.</param>
        void Copy(ITypedef typeDefinition);
        #endregion
    }

    /// <summary>
    /// Represents a variable (measurement or calibration object) in the database.
    /// </summary>
    public interface IVariable : INamedBaseItem, IItemWithReferences
    {
        #region properties

         /// <summary>
        /// Gets a reference to the used typedef.
        /// (calibration: index of characteristic data; measurement: measurement location).
        /// </summary>
        ITypedef Typedef { get; }

        /// <summary>
        /// Gets or sets the display identifier.
        /// Characteristic or Measurement long identifier used by the program you created for creating GUIs.
        /// </summary>
        string DisplayIdentifier { get; set; }

        /// <summary>
        /// Determines whether a symbol name exists.
        /// </summary>
        bool HasSymbolName { get; }

        /// <summary>
        /// Gets or sets the name of the symbol.
        /// </summary>
        string SymbolName { get; set; }

        /// <summary>
        /// Gets or sets the offset for the symbol address.
        /// </summary>
        /// <value>The offset for the symbol address.</value>
        int SymbolOffset { get; set; }

        /// <summary>
        /// Gets or sets the Name of the memory segment which this variable belongs to.
        /// </summary>
        /// <value>The name of the memory segment which this variable belongs to.</value>
        string MemorySegmentName { get; set; }

        /// <summary>
        /// Gets a reference to the conversion method.
        /// </summary>
        IConversionMethod Conversion { get; }

        /// <summary>
        /// Gets or sets the address of the variable.
        /// </summary>
        uint Address { get; set; }


         /// <summary>
        /// Determines whether this variable has an optional address extension.
        /// </summary>
        bool HasAddressExtension { get; set; }


         /// <summary>
        /// Gets or sets the address extension.
        /// </summary>
        short AddressExtension { get; set; }

        /// <summary>
        /// Determines whether this variable is a virtual object.
        /// </summary>
        /// <value><c>true</c> if virtual; otherwise, <c>false</c>.</value>
        bool Virtual { get; }

        /// <summary>
        /// Gets a value indicating whether this variable is a calculated value.
        /// </summary>
        /// <value><c>true</c> if dependent; otherwise, <c>false</c>.</value>
        bool Dependent { get; }

        /// <summary>
        /// Verifies, if a measurement is read only (no write access).
        /// </summary>
        bool WriteAccess { get; }


         /// <summary>
        /// Gets the size in bytes with considertation of multiple dimensions. 
        /// </summary>
        uint ObjectSize { get; }

        /// <summary>
        /// Determines whether the address of this variable is valid.
        /// </summary>
        bool AddressValid { get; }

        /// <summary>
        /// List of linked folders.
        /// </summary>
        IEnumerable<INamedReference> Folders { get; }

        /// <summary>
        /// Determines whether this variable has a group assignment.
        /// </summary>
        bool HasGroupAssignment { get; }

         /// <summary>
        /// Gets or sets a reference to the symbol in ModLink (empty for none).
        /// </summary>
        /// <value>The model link string.</value>
        string ModelLink { get; set; }

        /// <summary>
        /// Determines whether this variable has max refresh attribute.
        /// </summary>
        /// <value>
        /// <c>true</c> if [has max refresh]; otherwise, <c>false</c>.
        /// </value>
        bool HasMaxRefresh { get; set; }

         /// <summary>
        /// Gets or sets the maximum refresh cse.
        /// </summary>
        /// <value>
        /// The maximum refresh cse.
        /// </value>
        ushort MaxRefreshCse { get; set; }

         /// <summary>
        /// Gets or sets the maximum refresh rate.
        /// </summary>
        /// <value>
        /// The maximum refresh rate.
        /// </value>
        uint MaxRefreshRate { get; set; }

        /// <summary>
        /// Gets a value indicating whether a variable is a scalar value.
        /// </summary>
        bool IsScalarValue { get; }

        /// <summary>
        /// Gets the type of the MC.
        /// </summary>
        MCType MCType { get; }

        /// <summary>
        /// Supplies the optional annotations element with the physical value mappings for text.
        /// </summary>
        IAnnotations Annotations { get; }

        /// <summary>
        /// Contains all ifdata elements.
        /// This elements can be used for proprietary extensions of the standard.
        /// </summary>
        IIfDataObjects IfDataObjects { get; }

        /// <summary>
        /// Gets the type of the variable.
        /// </summary>
        VariableType VariableType { get; }

        /// <summary>
        /// Gets or sets the variant characteristic of this variable.
        /// </summary>
        IVariantCharacteristic VariantCharacteristic { get; set; }
        #endregion

        #region methods
         /// <summary>
        /// Copies the content from the source variable.
        /// </summary>
        /// <param name="source">The source.</param>
        void Copy(IVariable source);

        /// <summary>
        /// Updates the symbol link in ifData in this instance of the class.
        /// </summary>
        /// <param name="forceCreatingIfData">if set to <c>true</c> [force creating if data].</param>
        void UpdateSymbolLinkInIfData(bool forceCreatingIfData = false);

        /// <summary>
        /// Sets the address in ifData objects.
        /// </summary>
        /// <param name="address">The address.</param>
        void SetAddressToIfDataObject(uint address);

         /// <summary>
        /// Adds a folder to the list of folders with a data type.
        /// </summary>
        /// <param name="name">The name of the folder.</param>
        /// <param name="refType">The reference type (subfolder or variable).</param>
        void AddFolderReference(string name, ReferenceType refType);

        /// <summary>
        /// Adds the variable to the given folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="referenceType">The reference type.</param>
        void AddToFolder(IFolder folder, ReferenceType referenceType);

         /// <summary>
        /// Determines whether this variable is dependent on another variable.
        /// </summary>
        /// <param name="variable">Variable to compare with.</param>
        /// <returns>True if a dependency exists.</returns>
        bool IsDependentOnVariable(IVariable variable);

        /// <summary>
        /// Gets the list of variables referenced by this variable. e.g. components of structures.
        /// </summary>
        /// <returns>The referenced variables.</returns>
        IEnumerable<IVariable> ReferencedVariables();

        /// <summary>
        /// Gets the list of variables referencing this variable. e.g. axis variable in maps.
        /// </summary>
        /// <returns>The referencing variables.</returns>
        IEnumerable<IVariable> ReferencingVariables();

         /// <summary>
        /// Sets the default display properties.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <param name="min">The minimum value.</param>
        /// <param name="max">The maximum value.</param>
        void SetDefaultDisplayProperties(uint color, double min, double max);

         /// <summary>
        /// Gets the settings in the extended symbol link associated to this variable. Returns false if no extended symbol link information was set.
        /// </summary>
        /// <param name="dataTypeValid">Set to true if the data type attribute exists.</param>
        /// <param name="baseDataType">The DataType value.</param>
        /// <param name="bitMask">The bitmask value.</param>
        /// <returns>True if extended symbol link information exists.</returns>
        bool GetExtendedSymbolLinkInformation(out bool dataTypeValid, out DataType baseDataType, out ulong bitMask);

        /// <summary>
        /// Sets the extended symbol link information. If the attribute for data type or bitmask is not present set 0.
        /// </summary>
        /// <param name="dataTypeValid">Set to true if this attribute should be created.</param>
        /// <param name="baseDataType">The DataType value.</param>
        /// <param name="bitMask">The bitmask value.</param>
        void SetExtendedSymbolLinkInformation(bool dataTypeValid, DataType baseDataType, ulong bitMask);

         /// <summary>
        /// Removes the variable from all folders.
        /// </summary>
        void RemoveFromAllFolders();

        /// <summary>
        /// Gets all names of a component structure variables.
        /// </summary>
        IEnumerable<string> GetAllComponentNames();

        #endregion
    }

    /// <summary>
    /// Represents a transformer object.
    /// </summary>
    public interface ITransformer : INamedBaseItem, IItemWithReferences
    {
        #region properties

         /// <summary>
        /// Gets or sets the version.
        /// </summary>
        string Version { get; set; }

         /// <summary>
        /// Gets or sets the executable64 bit.
        /// </summary>
        string Executable64Bit { get; set; }

         /// <summary>
        /// Gets or sets the executable32 bit.
        /// </summary>
        string Executable32Bit { get; set; }

         /// <summary>
        /// Gets or sets the inverse transformer.
        /// </summary>
        string InverseTransformer { get; set; }

        /// <summary>
        /// Gets or sets the reference to the inverse transformer.
        /// </summary>
        ITransformer InverseTransformerItem { get; set; }

        /// <summary>
        /// Gets the variable names.
        /// The caller should not add or remove items from the INamedReference list.
        /// </summary>
        IEnumerable<INamedReference> VariableNames { get; }

        /// <summary>
        /// Gets the input variable names.
        /// The caller should not add or remove items from the list.
        /// </summary>
        IEnumerable<INamedReference> InputVariableNames { get; }

        /// <summary>
        /// Gets the output variable names.
        /// The caller should not add or remove items from the list.
        /// </summary>
        IEnumerable<INamedReference> OutputVariableNames { get; }

         /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        uint Timeout { get; set; }

         /// <summary>
        /// Gets or sets the trigger.
        /// </summary>
        TransformerTrigger Trigger { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// Adds the input variable.
        /// </summary>
        /// <param name="name">The name.</param>
        void AddInputVariable(string name);

        /// <summary>
        /// Adds the input variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        void AddInputVariable(IVariable variable);

         /// <summary>
        /// Adds the output variable.
        /// </summary>
        /// <param name="name">The name.</param>
        void AddOutputVariable(string name);

        /// <summary>
        /// Adds the output variable.
        /// </summary>
        /// <param name="variable">The variable.</param>
        void AddOutputVariable(IVariable variable);

         /// <summary>
        /// Removes the variable assignment.
        /// </summary>
        /// <param name="variables">The variables.</param>
        void RemoveVariableAssignment(HashSet<IVariable> variables);

         /// <summary>
        /// Removes the input variables.
        /// </summary>
        void RemoveInputVariables();

        /// <summary>
        /// Removes the output variables.
        /// </summary>
        void RemoveOutputVariables();

        #endregion
    }

    /// <summary>
    /// Represents a user right definition.
    /// </summary>
    public interface IUserRights : INamedBaseItem
    {
        #region properties

        /// <summary>
        /// Determines whether the user rights readonly is set.
        /// </summary>
        bool ReadOnly { get; set; }


         /// <summary>
        /// Gets the group names.
        /// The caller should not add or remove items from the list.
        /// </summary>
        IEnumerable<INamedReference> GroupNames { get; }
        #endregion

        #region methods

         /// <summary>
        /// Adds a group reference.
        /// </summary>
        /// <param name="name">The name.</param>
        void AddGroupRef(string name);
        #endregion
    }

    /// <summary>
    /// Represents the typedef for a scalar value block variable.
    /// </summary>
    public interface IValueBlockTypedef : ICharacteristicTypedef, IMultiDimensionalArray
    {
        #region methods
        /// <summary>
        /// Gets the size of the ndimension.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <returns>The size of the ndimension.</returns>
        uint GetDimensionSize(int dimension);
        #endregion
    }

    /// <summary>
    /// Represents a single axis as a curve or an axis variable for several other axis or value blocks.
    /// </summary>
    public interface IRefAxis : IAxisDescription
    {
        #region properties
        /// <summary>
        /// Defines whether this axis references another axis.
        /// </summary>
        bool HasAxisReference { get; }

         /// <summary>
        /// Gets or sets the name of the ref axis.
        /// </summary>
        string RefAxisName { get; set; }

         /// <summary>
        /// Gets or sets the reference axis.
        /// </summary>
        IVariable RefAxis { get; set; }
        #endregion
    }

    /// <summary>
    /// Conversion according to a conversion method as a function or a table
    /// with interpolation.
    /// </summary>
    public interface ITableConversion : IConversionMethod, IItemWithReferences
    {
        #region properties

        /// <summary>
        /// Gets or sets the name of the conversion table.
        /// </summary>
        string TableName { get; set; }

         /// <summary>
        /// Determines whether this instance has interpolation.
        /// </summary>
        bool Interpolation { get; set; }

        /// <summary>
        /// Defines the used conversion table.
        /// </summary>
        IConversionTable Table { get; set; }
        #endregion
    }

     /// <summary>
    /// Conversion according to a conversion method as a function or a table
    /// without interpolation.
    /// </summary>
    public interface IVtabConversion : IConversionMethod, IItemWithReferences
    {
        #region properties

         /// <summary>
        /// Gets or sets the name of the conversion table.
        /// </summary>
        string TableName { get; set; }

         /// <summary>
        /// Defines the used conversion table.
        /// </summary>
        IConversionTable Table { get; set; }
        #endregion
    }

    /// <summary>
    /// Rational conversion with the coefficients A to F.
    /// </summary>
    public interface IRationalConversion : IConversionMethod, IItemWithReferences
    {
        #region properties

        /// <summary>
        /// Gets or sets the coefficient A.
        /// </summary>
        double A { get; set; }

        /// <summary>
        /// Gets or sets the coefficient B.
        /// </summary>
        double B { get; set; }

        /// <summary>
        /// Gets or sets the coefficient C.
        /// </summary>
        double C { get; set; }

        /// <summary>
        /// Gets or sets the coefficient D.
        /// </summary>
        double D { get; set; }

        /// <summary>
        /// Gets or sets the coefficient E.
        /// </summary>
        double E { get; set; }

        /// <summary>
        /// Gets or sets the coefficient F.
        /// </summary>
        double F { get; set; }
        #endregion
    }

    /// <summary>
    /// Identification number of the type of parameter.
    /// </summary>
    public enum MCType
    {
        /// <summary>
        /// Value 0, and so default(MCType). Unlike most enums here, Unknown is not first, so an
        /// unset MCType reads as Measurement, not Unknown.
        /// </summary>
        Measurement,
        /// <summary>
        /// Value 1.
        /// </summary>
        Calibration,
        /// <summary>
        /// Value 2, not the default. An MCType field that was never assigned holds Measurement, so
        /// this value appears only where it is set explicitly.
        /// </summary>
        Unknown,
        /// <summary>
        /// Value 3, the last member.
        /// </summary>
        Mixed
    }

    /// <summary>
    /// Fundamental definition of a record layout component.
    /// </summary>
    public interface IRecordLayoutComponent
    {
        #region properties

        /// <summary>
        /// Position of the component within a characteristic.
        /// </summary>
        ushort Position { get; set; }

         /// <summary>
        /// Data type of the record layout component.
        /// </summary>
        DataType DataType { get; set; }


         /// <summary>
        /// Mode of indexing in a characteristic.
        /// </summary>
        IndexMode IndexMode { get; set; }

         /// <summary>
        /// Format of addresses.
        /// </summary>
        AddressType AddressType { get; set; }

         /// <summary>
        /// Maximum number of (pure data) entries of a characteristic.
        /// </summary>
        ushort MaxNumber { get; set; }


         /// <summary>
        /// Type of the record layout component.
        /// </summary>
        RecordLayoutComponentType ComponentType { get; set; }

        /// <summary>
        /// String representing the component type.
        /// </summary>
        string ComponentTypeString { get; }

        /// <summary>
        /// Attribute step_size defines the step size of a reverse record layout component.
        /// </summary>
        ushort StepSize { get; set; }

        #endregion
    }
    
    /// <summary>
    /// Represents a variant criterion in the database.
    /// </summary>
    public interface IVariantCriterion : INamedBaseItem, IItemWithReferences
    {
        #region properties

        /// <summary>
        /// Gets or sets the name of the selector.
        /// </summary>
        string SelectorName { get; set; }

         /// <summary>
        /// Gets or sets the selector variable.
        /// </summary>
        IVariable SelectorVariable { get; set; }

         /// <summary>
        /// Gets or sets the type of the selector.
        /// This is either ReferenceType.DefCharacteristic or ReferenceType.RefCharacteristic/ReferenceType.InMeasurement.
        /// </summary>
        ReferenceType SelectorType { get; set; }

        /// <summary>
        /// Gets the list of Available variants.
        /// </summary>
        IEnumerable<IVariant> VariantObjects { get; }

        /// <summary>
        /// Gets the variants. (Only the names).
        /// </summary>
        IEnumerable<string> Variants { get; }

        /// <summary>
        /// Returns the number of variants.
        /// </summary>
        int VariantCount { get; }
        #endregion

        #region methods


        /// <summary>
        /// Determines whether there is a variant with the given name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if this instance has variant; otherwise, <c>false</c>.
        /// </returns>
        bool HasVariant(string name);

        /// <summary>
        /// Adds the variant on the specified name.
        /// </summary>
        /// <param name="name">The name of the variant.</param>
        /// <param name="selectorValue">The selector value for the variant.</param>
        void AddVariant(string name, double selectorValue);

        /// <summary>
        /// Creates a new variant on the given name.
        /// </summary>
        /// <param name="name">The name of the variant.</param>
        /// <param name="selectorValue">The selector value for the variant.</param>
        /// <returns>The variant.</returns>
        IVariant CreateVariant(string name, double selectorValue);

        /// <summary>
        /// Adds the variant.
        /// </summary>
        /// <param name="variant">The variant.</param>
        void AddVariant(IVariant variant);

        /// <summary>
        /// Removes the variant.
        /// </summary>
        /// <param name="variant">The variant.</param>
        void RemoveVariant(IVariant variant);


        /// <summary>
        /// Renames the variant.
        /// </summary>
        /// <param name="oldName">Old name of the variant.</param>
        /// <param name="newName">New name of the variant.</param>
        /// <returns>True if the variant was successfully renamed</returns>
        bool RenameVariant(string oldName, string newName);

         /// <summary>
        /// Resets the variant list.
        /// </summary>
        void ResetVariants();

         /// <summary>
        /// Gets the unique name of an IVariant object.
        /// </summary>
        /// <param name="baseName">The base name.</param>
        /// <returns>An unique name.</returns>
        string GetUniqueVariantName(string baseName);
     
        #endregion
    }

    /// <summary>
    /// Represents a variant definition of a variant characteristic in the database.
    /// </summary>
    public interface IVariant
    {
        #region properties

        /// <summary>
        /// Gets or sets the name of the variant.
        /// </summary>
        string Name { get; set; }

         /// <summary>
        /// Gets or sets the selector value.
        /// </summary>
        double SelectorValue { get; set; }

        #endregion
    }

    /// <summary>
    /// Represents a variant characteristic in the database.
    /// This is the relation between the characteristics and variants.
    /// </summary>
    public interface IVariantCharacteristic : INamedItem
    {
        #region properties

        /// <summary>
        /// Gets the variable related to this variant definition.
        /// </summary>
        IVariable Variable { get; }

        /// <summary>
        /// A list of list characteristics.
        /// </summary>
        IEnumerable<INamedReference> CriterionNames { get; }

         /// <summary>
        /// Determines whether a list of variant criterion names exists.
        /// </summary>
        bool HasCriterionNames { get; }

         /// <summary>
        /// Gets the list of variant criterion names.
        /// </summary>
        IEnumerable<IVariantCriterion> Criterions { get; }

         /// <summary>
        /// Gets the number of variant criterions.
        /// </summary>
        int CriterionCount { get; }

         /// <summary>
        /// A list of addresses in the order of their variants in the VariantCriterion variant lists.
        /// A list with one single address forward calibration of all variants.
        /// If more addresses are supplied, then this must be in equal as the variant list of VariantCriterion.
        /// </summary>
        IEnumerable<uint> Addresses { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Resets the criterion list.
        /// </summary>
        void ResetCriterions();

         /// <summary>
        /// Adds a criterion reference.
        /// </summary>
        /// <param name="name">The name.</param>
        void AddCriterionReference(string name);

         /// <summary>
        /// Adds a criterion reference.
        /// </summary>
        /// <param name="criterion">The variant criterion.</param>
        void AddCriterionReference(IVariantCriterion criterion);

         /// <summary>
        /// Adds an address to the address list.
        /// </summary>
        /// <param name="address">The address.</param>
        void AddAddress(uint address);


         /// <summary>
        /// Adds an address to the address offset list.
        /// </summary>
        /// <param name="offset">The address offset.</param>
        void AddAddressOffset(int offset);

        #endregion
    }

    /// <summary>
    /// Generic object, which can be described in one partial database.
    /// </summary>
    public interface IPartialDatabase
    {
        #region properties

         /// <summary>
        /// Gets or sets the full path of the partial database.
        /// </summary>
        string FullPath { get; set; }

         /// <summary>
        /// Gets or sets the filename as defined by the +F argument.
        /// </summary>
        string OriginalFilename { get; set; }

         /// <summary>
        /// Gets or sets the index.
        /// </summary>
        ushort Index { get; set; }

        #endregion
    }

    /// <summary>
    /// Container for all partial databases.
    /// </summary>
    public interface IPartialDatabases : IEnumerable<IPartialDatabase>
    {
        #region methods

         /// <summary>
        /// Determines whether this collection contains a database with the specified name.
        /// </summary>
        /// <param name="filename">The full path name of the database.</param>
        /// <returns>True if found else false.</returns>
        bool Contains(string filename);

         /// <summary>
        /// Gets the database at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The database at the specified index.</returns>
        IPartialDatabase GetDatabase(int index);

         /// <summary>
        /// Adds a database with the specified filename.
        /// </summary>
        /// <param name="filename">The filename used in the Asap.ini.</param>
        /// <param name="originalFilename">The fully resolved path.</param>
        /// <returns>The newly created database or null if database already exists.</returns>
        IPartialDatabase AddDatabase(string filename, string originalFilename);

         /// <summary>
        /// Gets a partial database with the specified path name.
        /// </summary>
        /// <param name="filename">The path name.</param>
        /// <returns>Partial database with the specified path name or null if none found.</returns>
        IPartialDatabase Get(string filename);

        #endregion
    }

    /// <summary>
    /// Represents a named reference to an item.
    /// </summary>
    public interface INamedReference : IComparable<INamedReference>
    {
        #region properties

         /// <summary>
        /// Gets or sets the name of this reference.
        /// </summary>
        string Name { get; set; }

         /// <summary>
        /// Gets or sets a reference to the INamedItem this reference points to.
        /// </summary>
        INamedItem Item { get; set; }

        /// <summary>
        /// Determines the type of the reference.
        /// </summary>
        ReferenceType ReferenceType { get; }
        #endregion
    }

    /// <summary>
    /// External Function trigger modes.
    /// </summary>
    public enum TransformerTrigger
    {
        /// <summary>
        /// Contains no valid value.
        /// </summary>
        Unknown,
        /// <summary>
        /// The external function is called if a specified value is changed.
        /// </summary>
        OnChange,
        /// <summary>
        /// The external function is called if the user request it.
        /// </summary>
        OnUserRequest
    }
    
    /// <summary>
    /// ASAP record layout interface.
    /// </summary>
    public interface IRecordLayout : INamedBaseItem
    {
        #region properties

        /// <summary>Sets the default alignment for datatypes of Byte type.</summary>
        ushort AlignmentByte { get; set; }
        /// <summary>Sets the default alignment for datatypes of Word type.</summary>
        ushort AlignmentWord { get; set; }
        /// <summary>Sets the default alignment for datatypes of Long type.</summary>
        ushort AlignmentLong { get; set; }
        /// <summary>Sets the default alignment for datatypes of Long64 type.</summary>
        ushort AlignmentInt64 { get; set; }
        /// <summary>Sets the default alignment for datatypes of Float16 type.</summary>
        ushort AlignmentFloat16 { get; set; }
        /// <summary>Sets the default alignment for datatypes of Float32 type.</summary>
        ushort AlignmentFloat32 { get; set; }
        /// <summary>Sets the default alignment for datatypes of Double type.</summary>
        ushort AlignmentDouble { get; set; }

        /// <summary>Defines that the memory layout will be the same for all characteristics
        ///which use this record layout.</summary>
        bool StaticRecordLayout { get; set; }
        /// <summary>Defines that the address offsets will be the same for all characteristics
        ///which use this record layout.</summary>
        bool StaticAddressOffsets { get; set; }

        /// <summary>Contains the list of record layout components.</summary>
        IEnumerable<IRecordLayoutComponent> Components { get; }

        /// <summary>Gets if this RecordLayout is referenced by a variable.</summary>
        bool IsReferenced { get; }

        /// <summary>The setting for alignment of Byte type is defined in the RecordLayout and therefore should not be
        ///overwritten via Module settings.</summary>
        bool HasLocalAlignmentByte { get; set; }
        /// <summary>The setting for alignment of Word type is defined in the RecordLayout and therefore should not be
        ///overwritten via Module settings.</summary>
        bool HasLocalAlignmentWord { get; set; }
        /// <summary>The setting for alignment of Long type is defined in the RecordLayout and therefore should not be
        ///overwritten via Module settings.</summary>
        bool HasLocalAlignmentLong { get; set; }
        /// <summary>The setting for alignment of Long64 type is defined in the RecordLayout and therefore should not be
        ///overwritten via Module settings.</summary>
        bool HasLocalAlignmentInt64 { get; set; }
        /// <summary>The setting for alignment of Float16 type is defined in the RecordLayout and therefore should not be
        ///overwritten via Module settings.</summary>
        bool HasLocalAlignmentFloat16 { get; set; }
        /// <summary>The setting for alignment of Float32 type is defined in the RecordLayout and therefore should not be
        ///overwritten via Module settings.</summary>
        bool HasLocalAlignmentFloat32 { get; set; }
        /// <summary>The setting for alignment of Double type is defined in the RecordLayout and therefore should not be
        ///overwritten via Module settings.</summary>
        bool HasLocalAlignmentDouble { get; set; }

        /// <summary>Get the alignment for a specific datatype</summary>
        /// <param name="dataType">Alignment for this datatype set.</param>
        /// <returns>Returns the value for the alignment of this datatype.</returns>
        ushort GetAlignment(DataType dataType);

        /// <summary>Gets or sets wheter there is a fix number of x-axis points in dynamic axis definitions.</summary>
        bool HasFixNumberOfXAxisPoints { get; set; }
        /// <summary>Gets or sets wheter there is a fix number of y-axis points in dynamic axis definitions.</summary>
        bool HasFixNumberOfYAxisPoints { get; set; }
        /// <summary>Gets or sets wheter there is a fix number of z-axis points in dynamic axis definitions.</summary>
        bool HasFixNumberOfZAxisPoints { get; set; }
        /// <summary>Gets or sets wheter there is a fix number of axis4 points in dynamic axis definitions.</summary>
        bool HasFixNumberOf4AxisPoints { get; set; }
        /// <summary>Gets or sets wheter there is a fix number of axis5 points in dynamic axis definitions.</summary>
        bool HasFixNumberOf5AxisPoints { get; set; }

        /// <summary>Gets or sets the number of x-axis points in dynamic axis definitions.</summary>
        ushort FixNumberOfXAxisPoints { get; set; }
        /// <summary>Gets or sets the number of y-axis points in dynamic axis definitions.</summary>
        ushort FixNumberOfYAxisPoints { get; set; }
        /// <summary>Gets or sets the number of z-axis points in dynamic axis definitions.</summary>
        ushort FixNumberOfZAxisPoints { get; set; }
        /// <summary>Gets or sets the number of axis4 points in dynamic axis definitions.</summary>
        ushort FixNumberOf4AxisPoints { get; set; }
        /// <summary>Gets or sets the number of axis5 points in dynamic axis definitions.</summary>
        ushort FixNumberOf5AxisPoints { get; set; }

        #endregion

        #region methods

        /// <summary>Create and returns a new (initialized) record layout component.</summary>
        /// <param name="type">Create a record layout component of this type.</param>
        /// <param name="position">Set the position of this record layout component to this value.</param>
        /// <param name="dataType">Set the data type for the record layout component to this value.</param>
        /// <returns>The new record layout component.</returns>
        IRecordLayoutComponent CreateComponent(RecordLayoutComponentType type, ushort position, DataType dataType);

        /// <summary>Add the given record layout component to the list of components.</summary>
        /// <param name="component">Component to add.</param>
        void AddComponent(IRecordLayoutComponent component);

        /// <summary>Find a record layout component with the given type in the record layout.</summary>
        /// <param name="type">Component type to find.</param>
        /// <returns>Returns the component or null if not found.</returns>
        IRecordLayoutComponent FindComponent(RecordLayoutComponentType type);

        /// <summary>Removes a record layout component of a given type..</summary>
        /// <param name="type">Component type to remove.</param>
        /// <returns>Returns true if a component was removed otherwise false.</returns>
        bool RemoveComponent(RecordLayoutComponentType type);

        /// <summary>Removes the record layout component.</summary>
        /// <param name="component">The record layout component to remove.</param>
        /// <returns>Returns true if the component was removed otherwise false.</returns>
        bool RemoveComponent(IRecordLayoutComponent component);

        /// <summary>Finds a record layout component with the given position.</summary>
        /// <param name="position">Find component with this position.</param>
        /// <returns>Returns the component or null if not found.</returns>
        IRecordLayoutComponent FindComponent(ushort position);

        /// <summary>Find the component type of the axis variable with the given data type.</summary>
        /// <param name="xAxisType">The data type of the axis variable.</param>
        /// <param name="axisNumber">The axis number. Must be greater then 0.</param>
        /// <returns>Return the axis component type with the given type.</returns>
        RecordLayoutComponentType GetAxisComponent(AxisRecordLayoutComponentType xAxisType, int axisNumber);

        /// <summary>
        /// Updates the data type in all referencing objects and fixups the data type if neccessary.
        /// </summary>
        /// <param name="modifiedObjects">The list of all toplevel objects modified by this call.</param>
        /// <returns>Returns false if no object was modified otherwise true.</returns>
        bool UpdateDataTypeInReferencingObjects(out List<INamedBaseItem> modifiedObjects);

        #endregion
    }

    /// <summary>
    /// Represents a structure component in the database.
    /// </summary>
    public interface IStructureComponent : INamedItem, IMultiDimensionalArray
    {
        #region properties

        /// <summary>
        /// Gets or sets the name of the typedef.
        /// </summary>
        string TypedefName { get; set; }

        /// <summary>
        /// Gets or sets the typedef.
        /// </summary>
        ITypedef Typedef { get; set; }

         /// <summary>
        /// Gets or sets the address offset in bytes from the structure address.
        /// </summary>
        uint AddressOffset { get; set; }

         /// <summary>
        /// Gets or sets the symbol link.
        /// </summary>
        string SymbolLink { get; set; }

        #endregion
    }

    /// <summary>
    /// Represents a unit object in the database.
    /// </summary>
    public interface IUnit : INamedBaseItem
    {
        #region properties

         /// <summary>
        /// Gets or sets the unit text to display.
        /// </summary>
        string DisplayText { get; set; }

         /// <summary>
        /// Type of the unit.
        /// </summary>
        UnitType UnitType { get; }
        #endregion

        #region methods

         /// <summary>
        /// Determines whether this instance is dependent on a specific unit.
        /// </summary>
        /// <param name="unit">The unit to compare with.</param>
        /// <returns>
        ///   <c>true</c> if this instance is dependent on the specified unit; otherwise, <c>false</c>.
        /// </returns>
        bool IsDependentOn(IUnit unit);

        #endregion
    }

    /// <summary>
    /// Represents a system constant in the database.
    /// </summary>
    public interface ISystemConstant : INamedBaseItem
    {
        #region properties

        /// <summary>
        /// Gets or sets the value of the system constant.
        /// </summary>
        string Value { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Creates a clone of the system constant.
        /// </summary>
        /// <returns>The clone.</returns>
        ISystemConstant Clone();
        #endregion
    }

    /// <summary>
    /// Represents a verbal range table conversion pair.
    /// </summary>
    public interface IVerbalValTriple
    {
        /// <summary>
        /// Gets or sets the lower integer value.
        /// </summary>
        double IntValMin { get; set; }

        /// <summary>
        /// Gets or sets the upper integer value.
        /// </summary>
        double IntValMax { get; set; }

        /// <summary>
        /// Gets or sets the verbal text.
        /// </summary>
        string Text { get; set; }
    }


    /// <summary>
    /// Represents a verbal table conversion pair.
    /// </summary>
    public interface IVerbalValPair
    {
        /// <summary>
        /// Gets or sets the integer value.
        /// </summary>
        double IntVal { get; set; }

        /// <summary>
        /// Gets or sets the verbal text.
        /// </summary>
        string Text { get; set; }
    }

    /// <summary>
    /// Represents an value pair in a numeric table.
    /// </summary>
    public interface INumericValPair
    {
        /// <summary>
        /// Gets or sets the integer value.
        /// </summary>
        double IntVal { get; set; }

        /// <summary>
        /// Gets or sets the physical value.
        /// </summary>
        double PhysVal { get; set; }
    }
}
