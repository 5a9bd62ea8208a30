using System;
using System.Linq;
using System.Text;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
    /// <summary>
    /// The DatabaseFactory gives the opportunity to create database relevant objects.
    /// The Factory class also performs the management of these objects in the database.
    /// E.g. it registers a new conversion method if it is created with a module reference.
    /// </summary>
    public class DatabaseFactory
    {
        /// <summary>
        /// Creates a new instance of a Database
        /// </summary>
        /// <param name="informationHandler">The information handler used for notifications that occur in the database.
        /// If no information handler is given, then all information messages are silently dropped!</param>
        /// <returns>The database</returns>
        public static IDatabase CreateDatabase(IInformation informationHandler)
        {
            // The concrete type lives in the Internal namespace, and callers see it only through
            // IDatabase.
            return new Vector.MCD.ASAP2.DataModel.Internal.Database(informationHandler);
        }

        /// <summary>
        /// Creates an Annotation
        /// </summary>
        /// <param name="label">Label string (may be empty string if label is optional)</param>
        /// <param name="origin">Provides more explanation about the author during development, e.g. the name and/or position of the author.</param>
        /// <returns>An Annotation object</returns>
        public static IAnnotation CreateAnnotation(string label, string origin)
        {
            // No module is involved here, so the annotation is not registered anywhere. It belongs
            // to nothing until the caller stores it.
            return new Vector.MCD.ASAP2.DataModel.Internal.Annotation(label, origin);
        }

        /// <summary>
        /// Creates a DerivedUnit
        /// </summary>
        /// <param name="name">Name of the unit</param>
        /// <param name="comment">Comment for the unit</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>Creates a new DerivedUnit object</returns>
        public static IDerivedUnit CreateDerivedUnit(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // This pattern is used throughout the factory: the object is built with its module and
            // then registered in that module. With a null module both steps see null, and the
            // object is returned without being registered anywhere.
            var unit = new Vector.MCD.ASAP2.DataModel.Internal.DerivedUnit(name, comment, partialDatabaseIndex, module);
            module?.AddUnit(unit);
            return unit;
        }

        /// <summary>
        /// Creates an extended Si unit
        /// </summary>
        /// <param name="name">Name of the unit</param>
        /// <param name="comment">Comment for the unit</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>Creates a new extended Si unit object</returns>
        public static IExtendedSiUnit CreateExtendedSiUnit(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Extended SI units go into the same unit registry as derived units, through AddUnit.
            var unit = new Vector.MCD.ASAP2.DataModel.Internal.ExtendedSiUnit(name, comment, partialDatabaseIndex, module);
            module?.AddUnit(unit);
            return unit;
        }

        /// <summary>
        /// Creates a new NumericTable
        /// </summary>
        /// <param name="name">Name of the conversion table</param>
        /// <param name="comment">Comment for the conversion table</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New numeric table object</returns>
        public static INumericTable CreateNumericTable(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Numeric, verbal and verbal range tables are all registered through
            // AddConversionTable. Only the concrete class differs.
            var table = new Vector.MCD.ASAP2.DataModel.Internal.NumericTable(name, comment, partialDatabaseIndex, module);
            module?.AddConversionTable(table);
            return table;
        }

        /// <summary>
        /// Creates a new VerbalTable
        /// </summary>
        /// <param name="name">Name of the conversion table</param>
        /// <param name="comment">Comment for the conversion table</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New verbal table object</returns>
        public static IVerbalTable CreateVerbalTable(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var table = new Vector.MCD.ASAP2.DataModel.Internal.VerbalTable(name, comment, partialDatabaseIndex, module);
            module?.AddConversionTable(table);
            return table;
        }

        /// <summary>
        /// Creates a new VerbalRangeTable
        /// </summary>
        /// <param name="name">Name of the conversion table</param>
        /// <param name="comment">Comment for the conversion table</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New verbal range table object</returns>
        public static IVerbalRangeTable CreateVerbalRangeTable(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var table = new Vector.MCD.ASAP2.DataModel.Internal.VerbalRangeTable(name, comment, partialDatabaseIndex, module);
            module?.AddConversionTable(table);
            return table;
        }

        /// <summary>
        /// Creates an IdentityConversion. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the conversion</param>
        /// <param name="comment">Comment for the conversion</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New identity conversion object</returns>
        public static IConversionMethod CreateIdentityConversion(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Every conversion method kind shares the AddConversionMethod registration, whatever
            // its concrete class.
            var conv = new Vector.MCD.ASAP2.DataModel.Internal.IdentityConversion(name, comment, partialDatabaseIndex, module);
            module?.AddConversionMethod(conv);
            return conv;
        }

        /// <summary>
        /// Creates a LinearConversion. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the conversion</param>
        /// <param name="comment">Comment for the conversion</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New linear conversion object</returns>
        public static ILinearConversion CreateLinearConversion(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var conv = new Vector.MCD.ASAP2.DataModel.Internal.LinearConversion(name, comment, partialDatabaseIndex, module);
            module?.AddConversionMethod(conv);
            return conv;
        }

        /// <summary>
        /// Creates a RationalConversion. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the conversion</param>
        /// <param name="comment">Comment for the conversion</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New rational conversion object</returns>
        public static IRationalConversion CreateRationalConversion(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var conv = new Vector.MCD.ASAP2.DataModel.Internal.RationalConversion(name, comment, partialDatabaseIndex, module);
            module?.AddConversionMethod(conv);
            return conv;
        }

        /// <summary>
        /// Creates a TableConversion. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the conversion</param>
        /// <param name="comment">Comment for the conversion</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New (numerical) table conversion object</returns>
        public static ITableConversion CreateTableConversion(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // This is the numeric table conversion. The verbal variant comes from
            // CreateVTabConversion.
            var conv = new Vector.MCD.ASAP2.DataModel.Internal.TableConversion(name, comment, partialDatabaseIndex, module);
            module?.AddConversionMethod(conv);
            return conv;
        }

        /// <summary>
        /// Creates a VTabConversion. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the conversion</param>
        /// <param name="comment">Comment for the conversion</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New table conversion object</returns>
        public static IVtabConversion CreateVTabConversion(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // A new VtabConversion starts with an empty table name. Set TableName and call
            // SolveReferences to bind it, which only succeeds for a Verbal or VerbalRange table.
            var conv = new Vector.MCD.ASAP2.DataModel.Internal.VtabConversion(name, comment, partialDatabaseIndex, module);
            module?.AddConversionMethod(conv);
            return conv;
        }

        /// <summary>
        /// Creates a FormulaConversion. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the conversion</param>
        /// <param name="comment">Comment for the conversion</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New formula conversion object</returns>
        public static IFormulaConversion CreateFormulaConversion(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var conv = new Vector.MCD.ASAP2.DataModel.Internal.FormulaConversion(name, comment, partialDatabaseIndex, module);
            module?.AddConversionMethod(conv);
            return conv;
        }

        /// <summary>
        /// Creates a new RecordLayout. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the record layout</param>
        /// <param name="comment">Comment for the record layout</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New IRecordLayout instance</returns>
        public static IRecordLayout CreateRecordLayout(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // The constructor already receives the module. Registration is a separate step, and it
            // is skipped for a null module.
            var recLayout = new Vector.MCD.ASAP2.DataModel.Internal.RecordLayout(name, comment, partialDatabaseIndex, module);
            module?.AddRecordLayout(recLayout);
            return recLayout;
        }

        /// <summary>
        /// Creates a SystemConstant
        /// </summary>
        /// <param name="name">SystemConstant name</param>
        /// <param name="value">SystemConstant value</param>
        /// <param name="module">Module that shall contain the new system constant</param>
        /// <returns>Creates a new SystemConstant object</returns>
        public static ISystemConstant CreateSystemConstant(string name, string value, IModule module)
        {
            // System constants take no comment and no partial database index. The constructor
            // supplies an empty comment and index 0.
            var sc = new Vector.MCD.ASAP2.DataModel.Internal.SystemConstant(name, value, module);
            module?.AddSystemConstant(sc);
            return sc;
        }

        /// <summary>
        /// Creates a segment instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the segment</param>
        /// <param name="isLayout">True if the memory segment is used for calibration layout</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New segment object</returns>
        public static IMemorySegment CreateMemorySegment(string name, bool isLayout, IModule module)
        {
            // Memory segments take neither a comment nor a partial database index.
            var segment = new Vector.MCD.ASAP2.DataModel.Internal.MemorySegment(name, isLayout, module);
            module?.AddMemorySegment(segment);
            return segment;
        }

        /// <summary>
        /// Creates an IGroup object instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the group</param>
        /// <param name="comment">Comment for the group</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New group object</returns>
        public static IGroup CreateGroup(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Groups and functions have the same parameter list but go to separate registries,
            // AddGroup and AddFunction.
            var group = new Vector.MCD.ASAP2.DataModel.Internal.Group(name, comment, partialDatabaseIndex, module);
            module?.AddGroup(group);
            return group;
        }

        /// <summary>
        /// Creates an IFunction object instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the function</param>
        /// <param name="comment">Comment for the function</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New function object</returns>
        public static IFunction CreateFunction(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var fnc = new Vector.MCD.ASAP2.DataModel.Internal.Function(name, comment, partialDatabaseIndex, module);
            module?.AddFunction(fnc);
            return fnc;
        }

        /// <summary>
        /// Creates an instance of a frame object. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the frame</param>
        /// <param name="comment">Comment for the frame</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New frame object</returns>
        public static IFrame CreateFrame(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var frm = new Vector.MCD.ASAP2.DataModel.Internal.Frame(name, comment, partialDatabaseIndex, module);
            module?.AddFrame(frm);
            return frm;
        }

        #region Typedef creation

        /// <summary>
        /// Creates a structure type definition (typedef). Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef</param>
        /// <param name="comment">Comment for the typedef</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New structure typedef object</returns>
        public static IStructureTypedef CreateStructureTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Every typedef kind, whatever its concrete class, shares the AddTypedef registration.
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.StructureTypedef(name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates a measurement type definition (typedef). Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef</param>
        /// <param name="comment">Comment for the typedef</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New measurement typedef object</returns>
        public static IMeasurementTypedef CreateMeasurementTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.MeasurementTypedef(name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates a blob type definition (typedef). Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef</param>
        /// <param name="comment">Comment for the typedef</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New blob typedef object</returns>
        public static IBlobTypedef CreateBlobTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.BlobTypedef(name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates an axis_pts type definition (typedef). Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef</param>
        /// <param name="comment">Comment for the typedef</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New axis_pts typedef object</returns>
        public static IAxisPtsTypedef CreateAxisPtsTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.AxisPtsTypedef( name, comment, partialDatabaseIndex, module );
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates a new ICharacteristicTypedef instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef instance</param>
        /// <param name="comment">Comment for the typedef</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>A new instance of the typedef object</returns>
        public static ICharacteristicTypedef CreateParameterTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // The local is typed as the CharacteristicTypedef base while the object is a
            // ParameterTypedef. Callers receive it as ICharacteristicTypedef.
            Vector.MCD.ASAP2.DataModel.Internal.CharacteristicTypedef typedef = new Vector.MCD.ASAP2.DataModel.Internal.ParameterTypedef(name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates an instance of a value_blk type definition (typedef). Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef</param>
        /// <param name="comment">Comment for the typedef</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New value block typedef object</returns>
        public static IValueBlockTypedef CreateValueBlockTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.ValueBlockTypedef(name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates an instance of an ascii type definition (typedef). Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef</param>
        /// <param name="comment">Comment for the typedef</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New ascii typedef object</returns>
        public static IAsciiTypedef CreateAsciiTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.AsciiTypedef(name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates a typedef for a lookup table for a Curve. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef instance.</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>ICurveTypedef object</returns>
        public static ILookupTableTypedef CreateCurveTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Curve, map, cuboid, Cube4 and Cube5 typedefs share the LookupTableTypedef class.
            // Only the VariableType argument tells them apart, so it must match the method name.
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.LookupTableTypedef(VariableType.Curve, name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates a typedef for a lookup table for a Map. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the typedef instance.</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>IMapTypedef object</returns>
        public static ILookupTableTypedef CreateMapTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.LookupTableTypedef(VariableType.Map, name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates a typedef for a 3D cuboid. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the cuboid variable instance</param>
        /// <param name="comment">Comment for the cuboid variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>ICuboidTypedef object</returns>
        public static ILookupTableTypedef CreateCuboidTypedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.LookupTableTypedef(VariableType.Cuboid, name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        ///  Creates a typedef for a 4D cube. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the 4D cube variable instance</param>
        /// <param name="comment">Comment for the cube variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>ICube4Typedef object</returns>
        public static ILookupTableTypedef CreateCube4Typedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.LookupTableTypedef(VariableType.Cube4, name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        /// <summary>
        /// Creates a typedef for a 5D cube. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the 5D cube variable instance</param>
        /// <param name="comment">Comment for the cube variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>ICube5Typedef object</returns>
        public static ILookupTableTypedef CreateCube5Typedef(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var typedef = new Vector.MCD.ASAP2.DataModel.Internal.LookupTableTypedef(VariableType.Cube5, name, comment, partialDatabaseIndex, module);
            module?.AddTypedef(typedef);
            return typedef;
        }

        #endregion

        #region Variable creation

        /// <summary>
        /// Creates a measurement variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the measurement variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New measurement object</returns>
        public static IMeasurement CreateMeasurement(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Every variable kind is registered through AddVariable, from measurements and
            // instances to axis points, blobs, characteristics and the lookup shapes.
            var meas = new Vector.MCD.ASAP2.DataModel.Internal.Measurement(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(meas);
            return meas;
        }

        /// <summary>
        /// Creates an instance variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the instance variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New instance object</returns>
        public static IInstance CreateInstance(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var inst = new Vector.MCD.ASAP2.DataModel.Internal.Instance(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(inst);
            return inst;
        }

        /// <summary>
        /// Creates an instance of an axis_pts variable instance instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the axis list variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New axis_pts object</returns>
        public static IAxisPts CreateAxisPts(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var inst = new Vector.MCD.ASAP2.DataModel.Internal.AxisPts(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(inst);
            return inst;
        }

        /// <summary>
        /// Creates a blob variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the blob variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New blob object</returns>
        public static IBlob CreateBlob(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var blob = new Vector.MCD.ASAP2.DataModel.Internal.Blob(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(blob);
            return blob;
        }

        /// <summary>
        /// Creates a characteristic variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the characteristic variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New characteristic object</returns>
        public static ICharacteristic CreateParameter(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Builds an Internal.Parameter but hands it out as ICharacteristic.
            var param = new Vector.MCD.ASAP2.DataModel.Internal.Parameter(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(param);
            return param;
        }

        /// <summary>
        /// Creates a curve variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the curve variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New curve object</returns>
        public static ICurve CreateCurve(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var curve = new Vector.MCD.ASAP2.DataModel.Internal.Curve(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(curve);
            return curve;
        }

        /// <summary>
        /// Creates a map variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the map variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New map object</returns>
        public static IMap CreateMap(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var map = new Vector.MCD.ASAP2.DataModel.Internal.Map(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(map);
            return map;
        }

        /// <summary>
        /// Creates a cuboid variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the cuboid variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New cuboid object</returns>
        public static ICuboid CreateCuboid(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var cub = new Vector.MCD.ASAP2.DataModel.Internal.Cuboid(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(cub);
            return cub;
        }

        /// <summary>
        /// Creates a 4D cube variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the 4D cube variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New cube variable object</returns>
        public static ICharacteristic CreateCube4(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            // Cube4, Cube5, Ascii and ValueBlock are all returned as ICharacteristic. Their
            // concrete classes are not exposed by these signatures.
            var cube = new Vector.MCD.ASAP2.DataModel.Internal.Cube4(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(cube);
            return cube;
        }

        /// <summary>
        /// Creates a 5D cube variable object instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the 5D cube variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New cube variable object</returns>
        public static ICharacteristic CreateCube5(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var cube = new Vector.MCD.ASAP2.DataModel.Internal.Cube5(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(cube);
            return cube;
        }

        /// <summary>
        /// Creates an ascii variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the ascii variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New instance object</returns>
        public static ICharacteristic CreateAscii(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var ascii = new Vector.MCD.ASAP2.DataModel.Internal.Ascii(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(ascii);
            return ascii;
        }

        /// <summary>
        /// Creates an value_block variable instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the value_block variable</param>
        /// <param name="comment">Comment for the variable</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>New value block object</returns>
        public static ICharacteristic CreateValueBlock(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var vb = new Vector.MCD.ASAP2.DataModel.Internal.ValueBlock(name, comment, partialDatabaseIndex, module);
            module?.AddVariable(vb);
            return vb;
        }

        #endregion

        #region Creation of other objects

        /// <summary>
        /// Creates a calibration method object
        /// </summary>
        /// <param name="name">Name of the calibration method</param>
        /// <param name="version">Version of the calibration method</param>
        /// <param name="module">The module containing the calibration method</param>
        /// <returns>Calibration method object</returns>
        public static ICalibrationMethod CreateCalibrationMethod(string name, uint version, IModule module)
        {
            // The calibration method constructor takes no module, so the object holds no module
            // link of its own. With a null module it is also left unregistered.
            var cm = new Vector.MCD.ASAP2.DataModel.Internal.CalibrationMethod(name, version);
            module?.AddCalibrationMethod(cm);
            return cm;
        }

        /// <summary>
        /// Creates a new instance of an UserRights object
        /// </summary>
        /// <param name="name">Name of the user</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>UserRights object</returns>
        public static IUserRights CreateUserRights(string name, ushort partialDatabaseIndex, IModule module)
        {
            var userRights = new Vector.MCD.ASAP2.DataModel.Internal.UserRights(name, partialDatabaseIndex, module);
            module?.AddUserRights(userRights);
            return userRights;
        }

        /// <summary>
        /// Creates a new instance of a ITransformer object
        /// </summary>
        /// <param name="name">Name of the transformer</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module that shall contain the instance</param>
        /// <returns>ITransformer object</returns>
        public static ITransformer CreateTransformer( string name, ushort partialDatabaseIndex, IModule module )
        {
            var transformer = new Vector.MCD.ASAP2.DataModel.Internal.Transformer( name, partialDatabaseIndex, module );
            module?.AddTransformer( transformer );
            return transformer;
        }

        /// <summary>
        /// Creates a VariantCriterion object instance
        /// </summary>
        /// <param name="name">Name of the criterion</param>
        /// <param name="comment">Comment for the criterion</param>
        /// <param name="partialDatabaseIndex">The index in the partial database manager of the file (not relevant for local mode)</param>
        /// <param name="module">Module containing the item</param>
        /// <returns>A VariantCriterion object instance</returns>
        public static IVariantCriterion CreateVariantCriterion(string name, string comment, ushort partialDatabaseIndex, IModule module)
        {
            var vc = new Vector.MCD.ASAP2.DataModel.Internal.VariantCriterion(name, comment, partialDatabaseIndex, module);
            module?.AddVariantCriterion(vc);
            return vc;
        }

        /// <summary>
        /// Creates a forbidden combination instance
        /// </summary>
        /// <param name="module">The module containing the item</param>
        /// <returns>ForbiddenCombination instance</returns>
        public static IForbiddenCombination CreateForbiddenCombination(IModule module)
        {
            // A forbidden combination takes no name and no comment, only its module.
            var forbiddenCombination = new Vector.MCD.ASAP2.DataModel.Internal.ForbiddenCombination(module);
            module?.AddForbiddenCombination(forbiddenCombination);
            return forbiddenCombination;
        }

        /// <summary>
        /// Creates a VariantCharacteristic object instance. Is automatically added to the module.
        /// </summary>
        /// <param name="name">Name of the characteristic</param>
        /// <param name="module">The module containing the item</param>
        /// <returns>A VariantCharacteristic object instance</returns>
        public static IVariantCharacteristic CreateVariantCharacteristic(string name, IModule module)
        {
            // This overload links no variable. The characteristic is created and registered by
            // name only.
            var vc = new Vector.MCD.ASAP2.DataModel.Internal.VariantCharacteristic(name, module);
            module?.AddVariantCharacteristic( vc );
            return vc;
        }

        /// <summary>
        /// Creates a VariantCharacteristic object instance from a variable
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <param name="module">The module containing the item</param>
        /// <returns>A VariantCharacteristic object instance</returns>        
        public static IVariantCharacteristic CreateVariantCharacteristic(IVariable variable, IModule module)
        {
            // variable must be non-null. Its Name is read here before anything is registered, so a
            // null argument throws before the module changes. The characteristic takes the
            // variable's name as it is at this moment.
            var vc = new Vector.MCD.ASAP2.DataModel.Internal.VariantCharacteristic( variable.Name, module );
            // The cast requires an Internal.Variable. Any other IVariable implementation throws
            // InvalidCastException here, still before registration.
            vc.SetVariable( (Vector.MCD.ASAP2.DataModel.Internal.Variable)variable );
            module?.AddVariantCharacteristic( vc );
            // The back-link is set last. When a module is given, the variable ends up pointing at
            // a characteristic that is already registered.
            variable.VariantCharacteristic = vc;
            return vc;
        }

        /// <summary>
        /// Creates a new AmlDefinition object
        /// </summary>
        /// <param name="type">Node type. Determines which object subtype is created.</param>
        /// <returns>The new object with default values</returns>
        public static IAmlDefinition CreateAmlDefinition(AmlNodeType type)
        {
            // The concrete class depends only on type. The overload below repeats the same
            // mapping, and the two switches must stay in step.
            Vector.MCD.ASAP2.DataModel.Internal.AmlDefinition obj = null;
            switch (type)
            {
                // Scalar nodes and Empty get the plain AmlDefinition with empty tag, name and
                // description, all flags false and count 0.
                case AmlNodeType.Empty:
                case AmlNodeType.Char:
                case AmlNodeType.Int:
                case AmlNodeType.Int64:
                case AmlNodeType.Long:
                case AmlNodeType.UChar:
                case AmlNodeType.UInt:
                case AmlNodeType.UInt64:
                case AmlNodeType.ULong:
                case AmlNodeType.Float:
                case AmlNodeType.Double:
                    obj = new Vector.MCD.ASAP2.DataModel.Internal.AmlDefinition(type, String.Empty, String.Empty, String.Empty, false, false, false, 0);
                    break;
                // Struct, TaggedStruct and TaggedUnion get the AmlComposition subclass.
                case AmlNodeType.TaggedStruct:
                case AmlNodeType.TaggedUnion:
                case AmlNodeType.Struct:
                    obj = new Vector.MCD.ASAP2.DataModel.Internal.AmlComposition(type, String.Empty, String.Empty, String.Empty, false, false, false, 0);
                    break;
                // Enum is the only type that gets AmlEnumeration.
                case AmlNodeType.Enum:
                    obj = new Vector.MCD.ASAP2.DataModel.Internal.AmlEnumeration(type, String.Empty, String.Empty, String.Empty, false, false, false, 0);
                    break;
                // Unknown, and any integer cast to AmlNodeType outside the declared members, falls
                // back to a plain AmlDefinition instead of throwing.
                default:
                    obj = new Vector.MCD.ASAP2.DataModel.Internal.AmlDefinition(type, String.Empty, String.Empty, String.Empty, false, false, false, 0);
                    break;
            }

            return obj;
        }

        /// <summary>
        /// Creates a new AmlDefinition object with a given configuration
        /// </summary>
        /// <param name="type">Node type. Determines which object subtype is created.</param>
        /// <param name="tag">The AML tag.</param>
        /// <param name="name">The AML node name.</param>
        /// <param name="description">The AML description.</param>
        /// <param name="block">The AML block.</param>
        /// <param name="repeatable">Is node repeatable.</param>
        /// <param name="repeatTag">Is tag repeatable.</param>
        /// <param name="count">AML node count. Only for Class object.</param>
        /// <returns>The new Definition object with initial values.</returns>
        public static IAmlDefinition CreateAmlDefinition(AmlNodeType type, string tag, string name, string description, bool block, bool repeatable, bool repeatTag, ushort count)
        {
            Vector.MCD.ASAP2.DataModel.Internal.AmlDefinition obj = null;
            // Same type-to-class mapping as the overload above. All other arguments go to the
            // constructor unchanged, including count for every type.
            switch (type)
            {
                case AmlNodeType.Empty:
                case AmlNodeType.Char:
                case AmlNodeType.Int:
                case AmlNodeType.Int64:
                case AmlNodeType.Long:
                case AmlNodeType.UChar:
                case AmlNodeType.UInt:
                case AmlNodeType.UInt64:
                case AmlNodeType.ULong:
                case AmlNodeType.Float:
                case AmlNodeType.Double:
                    obj = new Vector.MCD.ASAP2.DataModel.Internal.AmlDefinition(type, tag, name, description, block, repeatable, repeatTag, count);
                    break;
                case AmlNodeType.TaggedStruct:
                case AmlNodeType.TaggedUnion:
                case AmlNodeType.Struct:
                    obj = new Vector.MCD.ASAP2.DataModel.Internal.AmlComposition(type, tag, name, description, block, repeatable, repeatTag, count);
                    break;
                case AmlNodeType.Enum:
                    obj = new Vector.MCD.ASAP2.DataModel.Internal.AmlEnumeration(type, tag, name, description, block, repeatable, repeatTag, count);
                    break;
                default:
                    obj = new Vector.MCD.ASAP2.DataModel.Internal.AmlDefinition(type, tag, name, description, block, repeatable, repeatTag, count);
                    break;
            }

            return obj;
        }
        #endregion
        public static string ComponentId = "ASAP2Database";
    }
}
