/*
 * Holds every object of one module and keeps the references between them consistent. Most objects
 * sit in one name-indexed collection per object type, all kept in a single dictionary; calibration
 * methods, forbidden combinations, variant characteristics, AML definitions and EPK addresses are
 * plain lists. Add and Find methods fill and query these stores. SolveReferences then links the
 * objects in a fixed order, reporting progress through the database's notification handler.
 * Rename, Move, Delete and Replace methods rewrite references held by other objects, and the
 * GetReferencingItems methods collect back references into dictionaries supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;
using Vector.MCD.ASAP2.DataModel.Properties;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
  /// <summary>
  /// Module-level container: header settings such as alignments, byte order and EPK data, plus the
  /// item stores that every lookup, solve and rename pass walks.
  /// </summary>
  internal class Module : NamedBaseItem, IModule
  {
    #region fields
    /// <summary>
    /// Kept in insertion order and chained through NextSibling by AddAmlDefinition, so the last
    /// entry's NextSibling is null.
    /// </summary>
    private readonly List<AmlDefinition> mAmlDefinitions;
    private readonly List<CalibrationMethod> mCalibrationMethods;
    /// <summary>
    /// One collection per object type, keyed by item name. Every access indexes this dictionary
    /// directly, so only the types registered in the constructor may be used; any other ObjectType
    /// throws KeyNotFoundException. The Variable entry holds measurements, characteristics, axis
    /// points, blobs and instances together, and the typed properties and Find methods separate
    /// them by interface.
    /// </summary>
    private readonly Dictionary<ObjectType, NamedItemCollection<INamedBaseItem>> mItemCollection;
    private readonly Database mDatabase;
    /// <summary>
    /// Order matters: SetEpkAddress and RemoveEpkAddress work by index, and IsEqual compares the
    /// lists position by position.
    /// </summary>
    private readonly List<uint> mEpkAddresses;
    private readonly List<ForbiddenCombination> mForbiddenCombinations;
    private readonly IfDataInstanceFactory mIfDataFactory;
    /// <summary>
    /// Compared in IsEqual and handed over wholesale by MoveIfDataToModule.
    /// </summary>
    private readonly VIfDataObjects mIfDataObjects;
    private readonly List<VariantCharacteristic> mVarCharacteristics;
    /// <summary>
    /// Set at the end of SolveReferences and cleared by ResetAllReferences. When it is set, a
    /// further SolveReferences call resets all links before solving again.
    /// </summary>
    private bool mReferencesSolved;
    #endregion

    #region constructor
    /// <summary>
    /// The database is dereferenced at once to take its notification handler, so it must not be
    /// null. The alignment defaults (float16 2, int64 8) are the values that GetMinimalASAP2Version
    /// treats as needing no newer version.
    /// </summary>
    internal Module(string name, string comment, Database database) : base(name, comment, 0, null)
    {
      this.mDatabase = database;
      this.NotificationHandler = this.mDatabase.NotificationHandler;
      this.AlignmentByte = 1;
      this.AlignmentWord = 2;
      this.AlignmentLong = 4;
      this.AlignmentFloat16 = 2;
      this.AlignmentFloat32 = 4;
      this.AlignmentDouble = 8;
      this.AlignmentInt64 = 8;
      this.ModCommonComment = string.Empty;
      this.DataSize = 0;
      this.ModParComment = string.Empty;
      this.Version = string.Empty;
      this.mEpkAddresses = new List<uint>();
      this.EpkString = string.Empty;
      this.Supplier = string.Empty;
      this.Customer = string.Empty;
      this.CustomerNo = string.Empty;
      this.User = string.Empty;
      this.PhoneNumber = string.Empty;
      this.EcuName = string.Empty;
      this.CpuName = string.Empty;
      this.NumberOfInterfaces = 0;
      this.ByteOrder = ByteOrder.Default;
      this.Deposit = Deposit.Default;
      this.EcuCalibrationOffset = 0;
      this.VariantSeparator = string.Empty;

      // Registers the fourteen object types that have a name-indexed store. Only these keys exist,
      // so the properties, Find, Add, Count and rename helpers are limited to them.
      this.mItemCollection = new Dictionary<ObjectType, NamedItemCollection<INamedBaseItem>>();
      this.mItemCollection[ObjectType.Unit] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.ConversionTable] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.ConversionMethod] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.RecordLayout] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.SystemConstant] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.MemorySegment] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.Group] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.Function] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.Frame] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.Variable] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.Typedef] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.UserRights] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.Transformer] = new NamedItemCollection<INamedBaseItem>();
      this.mItemCollection[ObjectType.VariantCriterion] = new NamedItemCollection<INamedBaseItem>();
      // These stores are plain lists rather than name-indexed collections. Lookups in them are
      // linear scans, and this class does not check them for duplicate names.
      this.mCalibrationMethods = new List<CalibrationMethod>();
      this.mIfDataObjects = new VIfDataObjects();
      this.mForbiddenCombinations = new List<ForbiddenCombination>();
      this.mVarCharacteristics = new List<VariantCharacteristic>();
      this.mAmlDefinitions = new List<AmlDefinition>();
      this.mIfDataFactory = new IfDataInstanceFactory();
      this.mReferencesSolved = false;
    }
    #endregion

    #region properties
    public override ObjectType ObjectType
    {
      get { return ObjectType.Module; }
    }

    public override string ObjectTypeName
    {
      get { return Properties.Resources.kStrModule; }
    }

    public ushort AlignmentByte { get; set; }

    public ushort AlignmentWord { get; set; }

    public ushort AlignmentLong { get; set; }

    public ushort AlignmentInt64 { get; set; }

    public ushort AlignmentFloat16 { get; set; }

    public ushort AlignmentFloat32 { get; set; }

    public ushort AlignmentDouble { get; set; }

    public string ModCommonComment { get; set; }

    public string ModParComment { get; set; }

    public ByteOrder ByteOrder { get; set; }

    public Deposit Deposit { get; set; }

    public string VariantSeparator { get; set; }

    public ushort DataSize { get; set; }

    public string Version { get; set; }

    public string EpkString { get; set; }

    public string Supplier { get; set; }

    public string Customer { get; set; }

    public string CustomerNo { get; set; }

    public string User { get; set; }

    public string PhoneNumber { get; set; }

    public string EcuName { get; set; }

    public string CpuName { get; set; }

    public ushort NumberOfInterfaces { get; set; }

    public int EcuCalibrationOffset { get; set; }

    /// <summary>
    /// Returns the backing list itself as an enumerable, so callers see later Add, Set and Remove
    /// calls.
    /// </summary>
    public IEnumerable<uint> EpkAddresses
    {
      get { return mEpkAddresses; }
    }

    /// <summary>
    /// Each typed property filters its bucket lazily with OfType, so the result reflects the
    /// collection at the time of enumeration.
    /// </summary>
    public IEnumerable<IUnit> Units
    {
      get { return this.mItemCollection[ObjectType.Unit].Enumerate().OfType<IUnit>(); }
    }

    public IEnumerable<IConversionTable> ConversionTables
    {
      get { return this.mItemCollection[ObjectType.ConversionTable].Enumerate().OfType<IConversionTable>(); }
    }

    public IEnumerable<IConversionMethod> ConversionMethods
    {
      get { return this.mItemCollection[ObjectType.ConversionMethod].Enumerate().OfType<IConversionMethod>(); }
    }

    public IEnumerable<IRecordLayout> RecordLayouts
    {
      get { return this.mItemCollection[ObjectType.RecordLayout].Enumerate().OfType<IRecordLayout>(); }
    }

    public IEnumerable<ISystemConstant> SystemConstants
    {
      get { return this.mItemCollection[ObjectType.SystemConstant].Enumerate().OfType<ISystemConstant>(); }
    }

    public IEnumerable<IMemorySegment> MemorySegments
    {
      get { return this.mItemCollection[ObjectType.MemorySegment].Enumerate().OfType<IMemorySegment>(); }
    }

    /// <summary>
    /// Yields groups, then functions, then frames, lazily on each enumeration. FolderCount is the
    /// matching sum of the three bucket counts.
    /// </summary>
    public IEnumerable<IFolder> Folders
    {
      get
      {
        foreach (var f in this.Groups)
        {
          yield return f;
        }
        foreach (var f in this.Functions)
        {
          yield return f;
        }
        foreach (var f in this.Frames)
        {
          yield return f;
        }
      }
    }

    public IEnumerable<IGroup> Groups
    {
      get { return this.mItemCollection[ObjectType.Group].Enumerate().OfType<IGroup>(); }
    }

    public IEnumerable<IFunction> Functions
    {
      get { return this.mItemCollection[ObjectType.Function].Enumerate().OfType<IFunction>(); }
    }

    public IEnumerable<IFrame> Frames
    {
      get { return this.mItemCollection[ObjectType.Frame].Enumerate().OfType<IFrame>(); }
    }

    /// <summary>
    /// Returns every entry in the shared Variable bucket. The following properties filter that same
    /// bucket by interface, so one item can appear both here and in a more specific list.
    /// </summary>
    public IEnumerable<IVariable> Variables
    {
      get { return this.mItemCollection[ObjectType.Variable].Enumerate().OfType<IVariable>(); }
    }

    public IEnumerable<IMeasurement> Measurements
    {
      get { return this.mItemCollection[ObjectType.Variable].Enumerate().OfType<IMeasurement>(); }
    }

    public IEnumerable<IAxisPts> AxisPoints
    {
      get { return this.mItemCollection[ObjectType.Variable].Enumerate().OfType<IAxisPts>(); }
    }

    public IEnumerable<ICharacteristic> Characteristics
    {
      get { return this.mItemCollection[ObjectType.Variable].Enumerate().OfType<ICharacteristic>(); }
    }

    public IEnumerable<IBlob> Blobs
    {
      get { return this.mItemCollection[ObjectType.Variable].Enumerate().OfType<IBlob>(); }
    }

    public IEnumerable<IInstance> Instances
    {
      get { return this.mItemCollection[ObjectType.Variable].Enumerate().OfType<IInstance>(); }
    }

    public IEnumerable<ITypedef> Typedefs
    {
      get { return this.mItemCollection[ObjectType.Typedef].Enumerate().OfType<ITypedef>(); }
    }

    /// <summary>
    /// Returns the list directly; calibration methods have no name-indexed store.
    /// </summary>
    public IEnumerable<ICalibrationMethod> CalibrationMethods
    {
      get { return this.mCalibrationMethods; }
    }

    public IEnumerable<IUserRights> UserRights
    {
      get { return this.mItemCollection[ObjectType.UserRights].Enumerate().OfType<IUserRights>(); }
    }

    public IEnumerable<ITransformer> Transformers
    {
      get { return this.mItemCollection[ObjectType.Transformer].Enumerate().OfType<ITransformer>(); }
    }

    public IIfDataObjects IfDataObjects
    {
      get { return this.mIfDataObjects; }
    }

    public IEnumerable<IVariantCriterion> VariantCriterions
    {
      get { return this.mItemCollection[ObjectType.VariantCriterion].Enumerate().OfType<IVariantCriterion>(); }
    }

    public IEnumerable<IForbiddenCombination> ForbiddenCombinations
    {
      get { return this.mForbiddenCombinations; }
    }

    public IEnumerable<IVariantCharacteristic> VariantCharacteristics
    {
      get { return this.mVarCharacteristics; }
    }

    public IEnumerable<IAmlDefinition> AmlDefinitions
    {
      get { return this.mAmlDefinitions; }
    }

    /// <summary>
    /// The Count properties return the raw size of each bucket. VariableCount therefore includes
    /// every variable kind together.
    /// </summary>
    public int ConversionMethodCount
    {
      get { return this.mItemCollection[ObjectType.ConversionMethod].Count; }
    }

    public int ConversionTableCount
    {
      get { return this.mItemCollection[ObjectType.ConversionTable].Count; }
    }

    public int RecordLayoutCount
    {
      get { return this.mItemCollection[ObjectType.RecordLayout].Count; }
    }

    public int SystemConstantCount
    {
      get { return this.mItemCollection[ObjectType.SystemConstant].Count; }
    }

    public int UnitCount
    {
      get { return this.mItemCollection[ObjectType.Unit].Count; }
    }

    public int MemorySegmentCount
    {
      get { return this.mItemCollection[ObjectType.MemorySegment].Count; }
    }

    public int FolderCount
    {
      get { return this.GroupCount + this.FunctionCount + this.FrameCount; }
    }

    public int GroupCount
    {
      get { return this.mItemCollection[ObjectType.Group].Count; }
    }

    public int FunctionCount
    {
      get { return this.mItemCollection[ObjectType.Function].Count; }
    }

    public int FrameCount
    {
      get { return this.mItemCollection[ObjectType.Frame].Count; }
    }

    public int TypedefCount
    {
      get { return this.mItemCollection[ObjectType.Typedef].Count; }
    }

    public int VariableCount
    {
      get { return this.mItemCollection[ObjectType.Variable].Count; }
    }

    public int CalibrationMethodCount
    {
      get { return this.mCalibrationMethods.Count; }
    }

    public int UserRightCount
    {
      get { return this.mItemCollection[ObjectType.UserRights].Count; }
    }

    public int TransformerCount
    {
      get { return this.mItemCollection[ObjectType.Transformer].Count; }
    }

    public int VariantCriterionCount
    {
      get { return this.mItemCollection[ObjectType.VariantCriterion].Count; }
    }

    public IIfDataInstanceFactory IfDataFactory
    {
      get { return this.mIfDataFactory; }
    }

    /// <summary>
    /// The database passed to the constructor, which also supplies NotificationHandler.
    /// </summary>
    public override IDatabase Database
    {
      get { return this.mDatabase; }
    }
    #endregion

    #region public methods
    public override INamedBaseItem CreateCopy(string newName)
    {
      return null;
    }

    public void RemoveEpkAddresses()
    {
      this.mEpkAddresses.Clear();
    }

    /// <summary>
    /// An index outside 0..Count-1 is ignored silently. For example, with two addresses stored,
    /// index 2 changes nothing.
    /// </summary>
    public void RemoveEpkAddress(int index)
    {
      if (index >= 0  &&  index < this.mEpkAddresses.Count)
      {
        this.mEpkAddresses.RemoveAt(index);
      }
    }

    /// <summary>
    /// Uses the same silent range guard as RemoveEpkAddress; an out-of-range index leaves the list
    /// unchanged.
    /// </summary>
    public void SetEpkAddress(int index, uint address)
    {
      if (index >= 0  &&  index < this.mEpkAddresses.Count)
      {
        this.mEpkAddresses[index] = address;
      }
    }

    public void RemoveSystemConstant(ISystemConstant systemConstant)
    {
      this.mItemCollection[ObjectType.SystemConstant].Remove(systemConstant);
    }

    /// <summary>
    /// Appends without checking for duplicates.
    /// </summary>
    public void AddEpkAddress(uint address)
    {
      this.mEpkAddresses.Add(address);
    }
    /// <summary>
    /// Unlike Set and Remove, this has no range guard. List.Insert throws
    /// ArgumentOutOfRangeException for a position below 0 or above Count, and position == Count
    /// appends.
    /// </summary>
    public void AddEpkAddress(uint address, int position)
    {
      this.mEpkAddresses.Insert(position, address);
    }

    /// <summary>
    /// Null is ignored. The argument is cast to AmlDefinition, so any other IAmlDefinition
    /// implementation throws InvalidCastException. For example, with [A, B] stored, adding C sets
    /// C.NextSibling to null and B.NextSibling to C, then appends C.
    /// </summary>
    public void AddAmlDefinition(IAmlDefinition childNode)
    {
      if (childNode != null)
      {
        ((AmlDefinition)childNode).NextSibling = null;
        // Only an existing last element needs relinking; the first definition added starts the
        // chain on its own.
        if (this.mAmlDefinitions.Count > 0)
        {
          this.mAmlDefinitions.Last().NextSibling = childNode;
        }
        this.mAmlDefinitions.Add((AmlDefinition)childNode);
      }
    }

    /// <summary>
    /// Each name lookup takes the first entry under that name from the type's bucket. The `as` cast
    /// yields null when that entry does not implement the requested interface.
    /// </summary>
    public IVariantCriterion FindVariantCriterion(string name)
    {
      return  this.mItemCollection[ObjectType.VariantCriterion].FindFirst(name) as IVariantCriterion;
    }

    public IUnit FindUnit(string name)
    {
      return  this.mItemCollection[ObjectType.Unit].FindFirst(name) as IUnit;
    }

    public IConversionTable FindConversionTable(string name)
    {
      return  this.mItemCollection[ObjectType.ConversionTable].FindFirst(name) as IConversionTable;
    }

    public IConversionMethod FindConversionMethod(string name)
    {
      return  this.mItemCollection[ObjectType.ConversionMethod].FindFirst(name) as IConversionMethod;
    }

    public IRecordLayout FindRecordLayout(string name)
    {
      return  this.mItemCollection[ObjectType.RecordLayout].FindFirst(name) as IRecordLayout;
    }

    public ISystemConstant FindSystemConstant(string name)
    {
      return this.mItemCollection[ObjectType.SystemConstant].FindFirst(name) as ISystemConstant;
    }

    /// <summary>
    /// Linear scan using Comparison.AreEqual; returns the first calibration method whose name
    /// matches.
    /// </summary>
    public ICalibrationMethod FindCalibrationMethod(string name)
    {
      return mCalibrationMethods.Find(item => Comparison.AreEqual(item.Name, name));
    }

    public IMemorySegment FindMemorySegment(string name)
    {
      return  this.mItemCollection[ObjectType.MemorySegment].FindFirst(name) as IMemorySegment;
    }

    public IGroup FindGroup(string name)
    {
      return  this.mItemCollection[ObjectType.Group].FindFirst(name) as IGroup;
    }

    public IFunction FindFunction(string name)
    {
      return this.mItemCollection[ObjectType.Function].FindFirst(name) as IFunction;
    }

    public IFrame FindFrame(string name)
    {
      return this.mItemCollection[ObjectType.Frame].FindFirst(name) as IFrame;
    }

    /// <summary>
    /// Returns the first item under this name whatever its variable kind, such as a measurement or
    /// a characteristic.
    /// </summary>
    public IVariable FindVariable(string name)
    {
      return this.mItemCollection[ObjectType.Variable].FindFirst(name) as IVariable;
    }

    /// <summary>
    /// Several variable kinds may share one name in the Variable bucket. The indexer returns all
    /// items under that name, and the first one that is a measurement is picked, so a same-named
    /// characteristic does not hide it.
    /// </summary>
    public IMeasurement FindMeasurement(string name)
    {
      if (this.mItemCollection[ObjectType.Variable].ContainsKey(name))
      {
        return this.mItemCollection[ObjectType.Variable][name].OfType<IMeasurement>().FirstOrDefault();
      }
      return null;
    }

    public IInstance FindInstance(string name)
    {
      if (this.mItemCollection[ObjectType.Variable].ContainsKey(name))
      {
        return this.mItemCollection[ObjectType.Variable][name].OfType<IInstance>().FirstOrDefault();
      }
      return null;
    }

    public IAxisPts FindAxisPoints(string name)
    {
      if (this.mItemCollection[ObjectType.Variable].ContainsKey(name))
      {
        return this.mItemCollection[ObjectType.Variable][name].OfType<IAxisPts>().FirstOrDefault();
      }
      return null;
    }

    public ICharacteristic FindCharacteristic(string name)
    {
      if (this.mItemCollection[ObjectType.Variable].ContainsKey(name))
      {
        return this.mItemCollection[ObjectType.Variable][name].OfType<ICharacteristic>().FirstOrDefault();
      }
      return null;
    }

    public IBlob FindBlob(string name)
    {
      if (this.mItemCollection[ObjectType.Variable].ContainsKey(name))
      {
        return this.mItemCollection[ObjectType.Variable][name].OfType<IBlob>().FirstOrDefault();
      }
      return null;
    }

    /// <summary>
    /// Linear scan of the variant characteristic list; returns the first one whose name matches.
    /// </summary>
    public IVariantCharacteristic FindVariantCharacteristic(string name)
    {
      return mVarCharacteristics.FirstOrDefault(item => Comparison.AreEqual(item.Name, name));
    }

    public ITypedef FindTypedef(string name)
    {
      return  this.mItemCollection[ObjectType.Typedef].FindFirst(name) as ITypedef;
    }

    public ITransformer FindTransformer(string name)
    {
      return this.mItemCollection[ObjectType.Transformer].FindFirst(name) as ITransformer;
    }

    public IUserRights FindUserRights(string name)
    {
      return this.mItemCollection[ObjectType.UserRights].FindFirst(name) as IUserRights;
    }

    /// <summary>
    /// Solves each item of one bucket that derives from NamedBaseItem and advances the shared
    /// progress counter by one per item. SolveReferences sizes totalNumber from the same buckets.
    /// </summary>
    internal void SolveItemReferences(ObjectType objectType, int totalNumber, ref int concludeNumber)
    {
      foreach (NamedBaseItem item in this.mItemCollection[objectType].Enumerate().OfType<NamedBaseItem>())
      {
        item.SolveReferences();
        this.NotificationHandler.UpdateProgress(totalNumber, ref concludeNumber, true);
      }
    }

    /// <summary>
    /// Links all objects in a fixed dependency order. The order is: conversion methods, record
    /// layouts, variable type definitions, typedefs, non-axis variables, axis points,
    /// this-references, folders, units, transformers, user rights, variant criteria, variant
    /// characteristics, then forbidden combinations. System constants, memory segments, conversion
    /// tables and calibration methods are neither counted nor solved here.
    /// </summary>
    public override bool SolveReferences()
    {
      // Clears links left by an earlier run so they are not mixed with the new result.
      if (this.mReferencesSolved)
      {
        this.ResetAllReferences();
      }
      // The progress total counts exactly the items that later advance the counter. The
      // type-definition, typedef-reference and this-reference passes do not call UpdateProgress,
      // so they add nothing to it.
      var totalNumber = this.ConversionMethodCount + this.TypedefCount + this.VariableCount + this.FunctionCount + this.GroupCount
                      + this.FrameCount + this.UnitCount + this.UserRightCount + this.VariantCriterionCount + this.mVarCharacteristics.Count
                      + this.mForbiddenCombinations.Count + this.RecordLayoutCount + this.TransformerCount;
      var concludeNumber = 0;
      this.NotificationHandler.InitProgress(totalNumber, out concludeNumber, Resources.kStrSolveReferences);

      // Conversion methods are solved first and on their own, ahead of every other pass.
      this.SolveItemReferences(ObjectType.ConversionMethod, totalNumber, ref concludeNumber);
      // record layouts must be solved before typedefs and variables because layout determines data type size
      this.SolveItemReferences(ObjectType.RecordLayout, totalNumber, ref concludeNumber);
      // Runs after record layouts are solved and before typedef references are solved.
      foreach (Variable variable in Variables.OfType<Variable>())
      {
        variable.SolveTypeDefinition();
      }
      foreach (Typedef typedef in Typedefs.OfType<Typedef>())
      {
        typedef.SolveTypedefReferences();
      }
      // check for mixed structures - this can only be done, if all components of a structure are already solved
      foreach (Typedef typedef in Typedefs.OfType<Typedef>())
      {
        // A mixed structure is reported as an error, but solving continues, and the method still
        // returns true.
        if (typedef.MCType == MCType.Mixed)
        {
          var name = typedef.Name;
          var message = string.Format(Resources.kStrMixedStructure, name);
          this.NotificationHandler.ErrorMessage(ErrorCode.MixedStructures, typedef, message, null);
        }
      }
      // Full typedef references are solved only after the mixed-structure check has used the
      // component types.
      this.SolveItemReferences(ObjectType.Typedef, totalNumber, ref concludeNumber);

      // axis points are solved at a later time, origin of axis points could have changed by solving non-axis variable references
      foreach (Variable variable in Variables.OfType<Variable>().Where(v => !(v is AxisPts))) 
      {
        variable.SolveReferences();
        this.NotificationHandler.UpdateProgress(totalNumber, ref concludeNumber, true);
      }
      // axis points must be solved after all other variables, because axis points do not know, which variable origin is source
      foreach (AxisPts pts in Variables.OfType<AxisPts>())
      {
        pts.SolveReferences();
        this.NotificationHandler.UpdateProgress(totalNumber, ref concludeNumber, true);
      }

      // solve this-references - only as list or record layout index for now
      foreach (Variable variable in Variables.OfType<Variable>())
      {
        variable.SolveThisReferences();
      }

      // group, function, and frame reference variables and vice-versa
      // user right groups reference groups and vice-versa
      this.SolveItemReferences(ObjectType.Group,totalNumber, ref concludeNumber);
      this.SolveItemReferences(ObjectType.Function, totalNumber, ref concludeNumber);
      this.SolveItemReferences(ObjectType.Frame, totalNumber, ref concludeNumber);

      // Units and transformers are solved after all variables and folders.
      this.SolveItemReferences(ObjectType.Unit, totalNumber, ref concludeNumber);
      this.SolveItemReferences(ObjectType.Transformer, totalNumber, ref concludeNumber);

      this.SolveItemReferences(ObjectType.UserRights, totalNumber, ref concludeNumber);
      this.SolveItemReferences(ObjectType.VariantCriterion, totalNumber, ref concludeNumber);

      // Variant characteristics and forbidden combinations live in plain lists, so they are
      // iterated directly instead of through SolveItemReferences, with the same one-step progress
      // updates.
      foreach (VariantCharacteristic varChar in this.mVarCharacteristics)
      {
        varChar.SolveReferences();
        this.NotificationHandler.UpdateProgress(totalNumber, ref concludeNumber, true);
      }

      foreach (ForbiddenCombination combination in this.mForbiddenCombinations)
      {
        combination.SolveReferences();
        this.NotificationHandler.UpdateProgress(totalNumber, ref concludeNumber, true);
      }

      // The return value is true whether or not errors were reported during solving.
      this.mReferencesSolved = true;
      return true;
    }

    /// <summary>
    /// A separate pass from SolveReferences. It covers every Variable and, among typedefs, only
    /// DataValueTypedef instances, each passing itself as the source for its layout.
    /// </summary>
    public void DetermineDataTypes()
    {
      foreach (var variable in this.Variables.OfType<Variable>())
      {
        variable.DetermineDataType();
      }
      foreach (var typedef in this.Typedefs.OfType<DataValueTypedef>())
      {
        typedef.DetermineDataTypeFromLayout(typedef, Resources.kStrTypedef);
      }
    }

    /// <summary>
    /// Uniqueness is checked only within the bucket of the given type. For example, with "Speed"
    /// and "Speed._Copy1" present, it tries "Speed._Copy1" and returns "Speed._Copy2". A null or
    /// empty base name becomes "_", giving "_._Copy1" if "_" is taken. The counter restarts at 1 on
    /// every call.
    /// </summary>
    public string GetUniqueObjectName(string baseName, ObjectType objectType)
    {
      var name = baseName;

      // if name was deleted, give it a valid one
      if (string.IsNullOrEmpty(name))
      {
        name = "_";
        baseName = name;
      }

      // set new unique name
      var i = 1u;
      // Each candidate is built from the unchanged base name, so suffixes replace one another
      // rather than piling up.
      while (this.mItemCollection[objectType].ContainsKey(name))
      {
        // use underscore followed by a point in order to be compliant with identifier naming conventions
        var endPart = $"._Copy{i++}";
        name = baseName + endPart;
      }
      return name;
    }

    /// <summary>
    /// Delegates to the bucket's ContainsItem, which leaves ignoreItem out of the check.
    /// </summary>
    public bool ObjectNameExists(string baseName, ObjectType objectType, INamedBaseItem ignoreItem)
    {
      return this.mItemCollection[objectType].ContainsItem(baseName, ignoreItem);
    }

    /// <summary>
    /// Searches the module's top-level AML definitions by tag using AmlDefinition.SearchAmlMember.
    /// </summary>
    public IAmlDefinition FindAmlDefinition(string tag)
    {
      return AmlDefinition.SearchAmlMember(tag, this.AmlDefinitions);
    }
    
    /// <summary>
    /// Merges an imported A2ML tree into the module. For an IF_DATA tagged union, each child whose
    /// tag the module's IF_DATA block lacks is cloned into that block; IF_DATA nodes of any other
    /// type contribute nothing. Every other node is cloned in only if it has a name and no
    /// top-level definition of that name exists. For example, if IF_DATA already has child "X" and
    /// the import brings "X" and "Y", only "Y" is added.
    /// </summary>
    public void AddAmlDescription(IEnumerable<IAmlDefinition> amlTree)
    {
      // insert A2ML IF_DATA-block, if not already present
      if (!(AmlDefinition.SearchAmlMember("IF_DATA", this.AmlDefinitions) is AmlComposition ifDataBlock))
      {
        // add new block-node to module containing references to all interface-nodes of the A2ML
        ifDataBlock = DatabaseFactory.CreateAmlDefinition(AmlNodeType.TaggedUnion, "IF_DATA", string.Empty, string.Empty, true, false, false, 0) as AmlComposition;
        // A newly created block is appended through AddAmlDefinition so it joins the NextSibling
        // chain.
        this.AddAmlDefinition(ifDataBlock);
      }
      // find blocks in A2ML file and insert interfaces into block
      foreach (var amlDefSource in amlTree)
      {
        if (Comparison.AreEqual(amlDefSource.Tag, "IF_DATA"))
        {
          if (amlDefSource.Type == AmlNodeType.TaggedUnion)
          {
            foreach (var interfaceReference in ((AmlComposition)amlDefSource).Children)
            {
              if (ifDataBlock.HasAmlMember(interfaceReference.Tag) == false)
              {
                // add node, which is removed from imported tree - to avoid double references
                ifDataBlock.AddChild(interfaceReference.Clone() as AmlDefinition);
              }
            }
          }
          // IF_DATA nodes never fall through to the named-definition branch below.
          continue;
        }
        // all else, only if not directly under module
        if (string.IsNullOrEmpty(amlDefSource.Name) == false)
        {
          // Duplicate detection here compares names only, against the top-level list.
          if (this.mAmlDefinitions.Any(existingAml => Comparison.AreEqual(existingAml.Name, amlDefSource.Name)) == false)
          {
            this.AddAmlDefinition(amlDefSource.Clone());
          }
        }
      }
    }

    /// <summary>
    /// The target is cast to Module, so it must be this class. Every IF_DATA object is added to the
    /// target first, and then this module's collection is emptied.
    /// </summary>
    public void MoveIfDataToModule(IModule module)
    {
      foreach (IfDataObject item in this.mIfDataObjects.IfDataObjects)
      {
        ((Module)module).mIfDataObjects.Add(item);
      }
      this.mIfDataObjects.RemoveIfDataObjects();
    }

    /// <summary>
    /// The Add methods insert into the bucket only. They do not touch mReferencesSolved, so a new
    /// item stays unlinked until SolveReferences runs again.
    /// </summary>
    public void AddUnit(IUnit unit)
    {
      this.mItemCollection[ObjectType.Unit].Add(unit);
    }

    public void AddConversionTable(IConversionTable table)
    {
      this.mItemCollection[ObjectType.ConversionTable].Add(table);
    }

    public void AddConversionMethod(IConversionMethod conversion)
    {
      this.mItemCollection[ObjectType.ConversionMethod].Add(conversion);
    }

    public void AddRecordLayout(IRecordLayout recordLayout)
    {
      this.mItemCollection[ObjectType.RecordLayout].Add(recordLayout);
    }

    public void AddSystemConstant(ISystemConstant systemConstant)
    {
      this.mItemCollection[ObjectType.SystemConstant].Add(systemConstant);
    }

    public void AddMemorySegment(IMemorySegment memorySegment)
    {
      this.mItemCollection[ObjectType.MemorySegment].Add(memorySegment);
    }

    public void AddGroup(IGroup group)
    {
      this.mItemCollection[ObjectType.Group].Add(group);
    }

    public void AddFunction(IFunction function)
    {
      this.mItemCollection[ObjectType.Function].Add(function);
    }

    public void AddFrame(IFrame frame)
    {
      this.mItemCollection[ObjectType.Frame].Add(frame);
    }

    public void AddTypedef(ITypedef typedef)
    {
      this.mItemCollection[ObjectType.Typedef].Add(typedef);
    }

    /// <summary>
    /// Casts to CalibrationMethod; any other ICalibrationMethod implementation throws
    /// InvalidCastException. AddForbiddenCombination and AddVariantCharacteristic cast in the same
    /// way.
    /// </summary>
    public void AddCalibrationMethod(ICalibrationMethod calMethod)
    {
      this.mCalibrationMethods.Add((CalibrationMethod)calMethod);
    }

    public void AddUserRights(IUserRights userRights)
    {
      this.mItemCollection[ObjectType.UserRights].Add(userRights);
    }

    public void AddTransformer(ITransformer transformer)
    {
      this.mItemCollection[ObjectType.Transformer].Add(transformer);
    }

    public void AddVariantCriterion(IVariantCriterion criterion)
    {
      this.mItemCollection[ObjectType.VariantCriterion].Add(criterion);
    }

    public void AddForbiddenCombination(IForbiddenCombination combination)
    {
      this.mForbiddenCombinations.Add((ForbiddenCombination)combination);
    }

    public void AddVariantCharacteristic(IVariantCharacteristic varCharacteristic)
    {
      this.mVarCharacteristics.Add((VariantCharacteristic)varCharacteristic);
    }

    /// <summary>
    /// Checks the base equality, then the type, then IF_DATA, then each header setting and the EPK
    /// addresses, returning false at the first difference. This method compares none of the item
    /// buckets or the other lists.
    /// </summary>
    public override bool IsEqual(INamedItem item, bool ignoreName = false)
    {
      if (base.IsEqual(item, ignoreName) == false)
      {
        return false;
      }
      if (!(item is Module module))
      {
        return false;
      }

      if (this.mIfDataObjects.IsEqual(module.mIfDataObjects) == false)
      {
        return false;
      }
      if (this.AlignmentByte != module.AlignmentByte)
      {
        return false;
      }
      if (this.AlignmentWord != module.AlignmentWord)
      {
        return false;
      }
      if (this.AlignmentLong != module.AlignmentLong)
      {
        return false;
      }
      if (this.AlignmentFloat16 != module.AlignmentFloat16)
      {
        return false;
      }
      if (this.AlignmentFloat32 != module.AlignmentFloat32)
      {
        return false;
      }
      if (this.AlignmentDouble != module.AlignmentDouble)
      {
        return false;
      }
      if (this.AlignmentInt64 != module.AlignmentInt64)
      {
        return false;
      }
      if (this.DataSize != module.DataSize)
      {
        return false;
      }
      if (this.NumberOfInterfaces != module.NumberOfInterfaces)
      {
        return false;
      }
      if (this.ByteOrder != module.ByteOrder)
      {
        return false;
      }
      if (this.Deposit != module.Deposit)
      {
        return false;
      }
      if (this.EcuCalibrationOffset != module.EcuCalibrationOffset)
      {
        return false;
      }
      // Strings are compared through Comparison.AreEqual rather than with the == operator.
      if (Comparison.AreEqual(this.ModCommonComment, module.ModCommonComment) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.ModParComment, module.ModParComment) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.Version, module.Version) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.EpkString, module.EpkString) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.Supplier, module.Supplier) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.Customer, module.Customer) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.CustomerNo, module.CustomerNo) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.User, module.User) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.PhoneNumber, module.PhoneNumber) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.EcuName, module.EcuName) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.CpuName, module.CpuName) == false)
      {
        return false;
      }
      if (Comparison.AreEqual(this.VariantSeparator, module.VariantSeparator) == false)
      {
        return false;
      }
      // Counts are compared first so the indexed comparison below cannot run past the end of the
      // other list.
      if (this.mEpkAddresses.Count != module.mEpkAddresses.Count)
      {
        return false;
      }
      // Compares by position. For example, [16, 32] against [32, 16] has equal counts but differs
      // at index 0, so the result is false.
      return this.mEpkAddresses.Where((t, i) => t != module.mEpkAddresses[i]).Any() == false;
    }
    #endregion

    #region protected methods
    /// <summary>
    /// Writes the name field directly. Unlike RenameNamedItem, there is no bucket here to re-index.
    /// </summary>
    public override void ChangeName(string newName)
    {
      this.mName = newName;
    }

    public override void DeleteFromDatabase(bool keepReferenceName, bool keepReferencesUntouched)
    {
    }

    public override void MoveToModule(IModule module, string newName)
    {
    }

    /// <summary>
    /// Takes the highest version needed by any item in the buckets, by the variant characteristics
    /// and by the AML definitions, then applies module-specific rules. Each rule can only raise the
    /// value. For example, from 150 with AlignmentInt64 set to 4, the result becomes 160; if
    /// AlignmentFloat16 is also set to 4, the float16 rule raises it to 171 first and the 160 rule
    /// no longer applies.
    /// </summary>
    public override ushort GetMinimalASAP2Version()
    {
      var minimalVersion = base.GetMinimalASAP2Version();

      foreach (ObjectType type in this.mItemCollection.Keys)
      {
        this.CheckMinimalASAP2Version(ref minimalVersion, this.mItemCollection[type].Enumerate());
      }
      this.CheckMinimalASAP2Version(ref minimalVersion, this.mVarCharacteristics);
      foreach (AmlDefinition amlDefinition in this.mAmlDefinitions)
      {
        minimalVersion = Math.Max(minimalVersion, amlDefinition.GetMinimalASAP2Version());
      }
      // Any float16 alignment other than the default of 2 needs at least 171.
      if (minimalVersion < 171 && this.AlignmentFloat16 != 2)
      {
        minimalVersion = 171;
      }
      if (minimalVersion < 170)
      {
        var byteOrder = this.ByteOrder;
        // Only these two mixed byte orders need 170; the other values need no raise here.
        if (byteOrder == ByteOrder.MsbFirstMswLast || byteOrder == ByteOrder.MsbLastMswFirst)
        {
          minimalVersion = 170;
        }
      }
      if (minimalVersion < 160 && this.AlignmentInt64 != 8)
      {
        minimalVersion = 160;
      }
      if (minimalVersion < 171)
      {
        // A calibration method name longer than 255 characters needs 171. A null name is skipped
        // because null compared with 255 is false.
        if (this.CalibrationMethods.Any(m => (m.Name?.Length > 255)))
        {
          minimalVersion = 171;
        }
      }
      if (minimalVersion < 171)
      {
        if (this.CalibrationMethods.Any(m => m.CalibrationHandles.Any(h => (h.HandleText?.Length > 255))))
        {
          minimalVersion = 171;
        }
      }
      // Any non-empty handle text at all needs at least 160, apart from the length rule above.
      if (minimalVersion < 160)
      {
        if (this.CalibrationMethods.Any(m => m.CalibrationHandles.Any(h => string.IsNullOrEmpty(h.HandleText) == false)))
        {
          minimalVersion = 160;
        }
      }
      if (minimalVersion < 160)
      {
        if (this.ForbiddenCombinations.Any(f => f.Combinations.Any(c => c.CriterionName.Length > 255 || c.VariantName.Length > 255)))
        {
          minimalVersion = 160;
        }
      }
      if (minimalVersion < 171)
      {
        // If any of these ten header strings is longer than 255 characters, the result is 171.
        // Null strings never trigger the rule.
        if (this.CpuName?.Length > 255 || this.Customer?.Length > 255 || this.EcuName?.Length > 255 || this.EpkString?.Length > 255 ||
            this.ModCommonComment?.Length > 255 || this.ModParComment?.Length > 255 || this.PhoneNumber?.Length > 255 || this.Supplier?.Length > 255 ||
            this.User?.Length > 255 || this.CustomerNo?.Length > 255)
        {
          minimalVersion = 171;
        }
      }
      return minimalVersion;
    }
    #endregion

    #region internal methods
    /// <summary>
    /// Adds to the shared Variable bucket. MoveVariable uses this to insert into the target module.
    /// </summary>
    public void AddVariable(IVariable variable)
    {
      this.mItemCollection[ObjectType.Variable].Add(variable);
    }

    public void ResetReferences()
    {
      this.ResetAllReferences();
    }

    /// <summary>
    /// Resets every NamedBaseItem in every bucket and every variant characteristic, then clears the
    /// solved flag. Forbidden combinations and calibration methods are not reset here.
    /// </summary>
    internal override void ResetAllReferences()
    {
      foreach (ObjectType type in this.mItemCollection.Keys)
      {
        foreach (NamedBaseItem bi in this.mItemCollection[type].Enumerate().OfType<NamedBaseItem>())
        {
          bi.ResetAllReferences();
        }
      }

      for (var i = this.mVarCharacteristics.Count - 1; i >= 0; i--)
      {
        this.mVarCharacteristics[i].ResetAllReferences();
      }

      this.mReferencesSolved = false;
    }

    /// <summary>
    /// The bucket is chosen by the item's own ObjectType, so that type must be one registered in
    /// the constructor.
    /// </summary>
    internal void DeleteNamedItem(INamedBaseItem item)
    {
      this.mItemCollection[item.ObjectType].Remove(item);
    }

    /// <summary>
    /// When keepReferencesUntouched is false, every reference in the module is detached through
    /// ReplaceVariableReferences with a null replacement. Otherwise only the variant
    /// characteristics bound to this variable are dropped. In both cases the variable then leaves
    /// its bucket.
    /// </summary>
    internal void DeleteVariable(Variable variable, bool keepReferenceName, bool keepReferencesUntouched)
    {
      if (keepReferencesUntouched == false)
      {
        this.ReplaceVariableReferences(variable, null,  keepReferenceName);
      }
      else
      {
        // Walks backwards so RemoveAt does not shift entries that have not yet been visited.
        for (var i = this.mVarCharacteristics.Count - 1; i >= 0; i--)
        {
          if (this.mVarCharacteristics[i].Variable == variable)
          {
            this.mVarCharacteristics.RemoveAt(i);
          }
        }
      }
      this.mItemCollection[ObjectType.Variable].Remove(variable);
    }

    /// <summary>
    /// First tries the exact name, accepting it only if additionalCheck passes on its typedef;
    /// additionalCheck is always invoked, so it must not be null. If variable parts are allowed,
    /// candidate prefixes are tried shortest first. For "a.b[3].c" they are "a", "a.b", "a.b[3]"
    /// and "a.b[3].c". A candidate is returned only if its HasPath confirms the full path.
    /// </summary>
    public IVariable FindReferencedVariable(string path, bool allowVariableParts, Func<ITypedef, bool> additionalCheck)
    {
      var referencedVariable = this.FindVariable(path);
      if (referencedVariable != null)
      {
        if (additionalCheck(referencedVariable.Typedef))
        {
          return referencedVariable;
        }
      }
      if (allowVariableParts)
      {
        // a2l-string could reference multiple a2l-wrong variables
        string fullPath = null;
        var substrings = path.Split('.');
        var potentialNames = new List<string>();
        for (var i = 0; i < substrings.Length; i++)
        {
          string firstPart = string.Empty;
          if (fullPath != null)
          {
            firstPart = fullPath + ".";
          }

          // Only the text before the first '[' is added as an extra candidate. For example,
          // "b[3][4]" yields "b" and "b[3][4]", never "b[3]".
          if (substrings[i].EndsWith("]"))
          {
            // check for recursive search, a.b[3][4]
            var index = substrings[i].IndexOf('[');
            if (index >= 0)
            {
              var name = substrings[i].Substring(0, index); // a.b
              potentialNames.Add(firstPart + name);
            }
          }
          fullPath = firstPart + substrings[i];
          potentialNames.Add(fullPath);
        }

        // check all parts down to root
        foreach (var name in potentialNames)
        {
          referencedVariable = this.FindVariable(name);
          if (referencedVariable != null)
          {
            // The found IVariable is cast to Variable, so it must be this class.
            if (((Variable) referencedVariable).HasPath(path, additionalCheck))
            {
              return referencedVariable;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// The item is removed, renamed only when newName is non-empty, and then added to the target
    /// module's bucket of the same type.
    /// </summary>
    internal void MoveNamedItem(NamedBaseItem item, Module module, string newName)
    {
      this.mItemCollection[item.ObjectType].Remove(item);
      if (string.IsNullOrEmpty(newName) == false)
      {
        item.Name = newName;
      }
      module.mItemCollection[item.ObjectType].Add(item);
    }

    /// <summary>
    /// Besides the variable itself, its variant characteristic is renamed to the new name when one
    /// is given, and moved from this module's list to the target's.
    /// </summary>
    internal void MoveVariable(Variable variable, IModule module, string newName)
    {
      this.mItemCollection[ObjectType.Variable].Remove(variable);
      if (string.IsNullOrEmpty(newName) == false)
      {
        variable.Name = newName;
      }
      ((Module)module).AddVariable(variable);

      if (variable.VariantCharacteristic is VariantCharacteristic varChar)
      {
        // rename variant characteristics
        if (string.IsNullOrEmpty(newName) == false)
        {
          varChar.Name = newName;
        }
        // move variant characteristic to new module
        this.mVarCharacteristics.Remove(varChar);
        module.AddVariantCharacteristic(varChar);
      }
    }

    /// <summary>
    /// Removed and re-added around the rename so the name-keyed bucket files the item under its new
    /// name.
    /// </summary>
    internal void RenameNamedItem(NamedBaseItem item, string newName)
    {
      this.mItemCollection[item.ObjectType].Remove(item);
      item.Name = newName;
      this.mItemCollection[item.ObjectType].Add(item);
    }

    /// <summary>
    /// Every step before RenameNamedItem reads variable.Name while it still holds the old name. For
    /// a structure or array variable, references whose name starts with the old name get the new
    /// name with the rest kept. For example, renaming "s" to "t" turns "s.x[2]" into "t.x[2]" and
    /// points that reference at the variable. Folders holding the variable are updated next, then
    /// the bucket is re-indexed.
    /// </summary>
    internal void RenameVariable(Variable variable, string newName)
    {
      // propagate name to internal structures (not visible in model)
      variable.VariantCharacteristic?.ChangeName(newName);

      if ((variable.Typedef is IStructureTypedef structure && structure.Components.Any()) || (variable.Typedef is IMultiDimensionalArray array && array.Dimensions.Any()))
      {
        // change names of dependent components
        var oldName = variable.Name;
        var varChange = new Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>>();
        varChange.Add(variable, new Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>(new HashSet<INamedReference>(), new HashSet<INamedBaseItem>()));
        Database.GetReferencingItemsForVariables(varChange);
        foreach (var originRef in varChange[variable].Item1)
        {
          if (originRef.Name != null  &&  originRef.Name.StartsWith(variable.Name))
          {
            originRef.Name = newName + originRef.Name.Substring(variable.Name.Length);
            originRef.Item = variable;
          }
        }
      }

      foreach (var folder in variable.Folders)
      {
        if (folder.Item is Folder folderItem)
        {
          folderItem.RenameVariable(variable, newName);
        }
      }
      this.RenameNamedItem(variable, newName);
    }

    /// <summary>
    /// Changes only combination entries that match both the criterion name and the old variant
    /// name.
    /// </summary>
    internal void RenameVariant(string criterionName, string oldVariantName, string newVariantName)
    {
      foreach (ForbiddenCombination combination in this.mForbiddenCombinations)
      {
        foreach (ICombination item in combination.Combinations)
        {
          if (Comparison.AreEqual(item.CriterionName, criterionName) && Comparison.AreEqual(item.VariantName, oldVariantName))
          {
            item.VariantName = newVariantName;
          }
        }
      }
    }

    /// <summary>
    /// Removing and re-adding moves the characteristic to the end of the list.
    /// </summary>
    internal void RenameVariantCharacteristic(VariantCharacteristic variantCharacteristic, string newName)
    {
      this.mVarCharacteristics.Remove(variantCharacteristic);
      variantCharacteristic.Name = newName;
      this.mVarCharacteristics.Add(variantCharacteristic);
    }

    /// <summary>
    /// Forbidden combinations are matched against the criterion's current name, so they must be
    /// updated before RenameNamedItem changes it.
    /// </summary>
    internal void RenameVariantCriterion(VariantCriterion criterion, string newName)
    {
      foreach (ForbiddenCombination combination in this.mForbiddenCombinations)
      {
        foreach (ICombination item in combination.Combinations)
        {
          if (Comparison.AreEqual(item.CriterionName, criterion.Name))
          {
            item.CriterionName = newName;
          }
        }
      }
      this.RenameNamedItem(criterion, newName);
    }

    /// <summary>
    /// Conversion methods are referenced from variables and typedefs, so both are scanned;
    /// keepReferenceName is passed through to each.
    /// </summary>
    internal void ReplaceConversionMethodReferences(ConversionMethod oldConversion, ConversionMethod newConversion, bool keepReferenceName)
    {
      foreach (Variable variable in Variables.OfType<Variable>())
      {
        variable.ReplaceConversionMethod(oldConversion, newConversion, keepReferenceName);
      }

      foreach (Typedef typedef in Typedefs.OfType<Typedef>())
      {
        typedef.ReplaceConversionMethod(oldConversion, newConversion, keepReferenceName);
      }
    }

    /// <summary>
    /// Only conversion methods are scanned, since they are the only holders of conversion table
    /// references that this class visits.
    /// </summary>
    internal void ReplaceConversionTableReferences(ConversionTable oldConversion, ConversionTable newConversion, bool keepReferenceName)
    {
      foreach (ConversionMethod conv in ConversionMethods.OfType<ConversionMethod>())
      {
        conv.ReplaceConversionTable(oldConversion, newConversion, keepReferenceName);
      }
    }

    /// <summary>
    /// With a null oldFolder nothing changes. Each entry pointing at oldFolder is retargeted to
    /// newFolder or, when newFolder is null, removed. The loop runs backwards so removals do not
    /// skip entries.
    /// </summary>
    internal static void ReplaceFolderReferenceInList(Folder oldFolder, Folder newFolder, List<NamedReference> folderList)
    {
      if (oldFolder != null)
      {
        for (var i = folderList.Count - 1; i >= 0; i--)
        {
          var item = folderList[i];
          if (item.Item == oldFolder)
          {
            if (newFolder != null)
            {
              item.Item = newFolder;
            }
            else
            {
              folderList.RemoveAt(i);
            }
          }
        }
      }
    }

    /// <summary>
    /// oldFolder is dereferenced, so it must not be null. Its parents, subfolders and variables
    /// each drop or retarget their link to it.
    /// </summary>
    internal void ReplaceFolderReferences(Folder oldFolder, Folder newFolder)
    {
      // deletion in user-rights must be done separately - only in groups
      if (oldFolder.ObjectType == ObjectType.Group)
      {
        foreach (UserRights userRight in this.UserRights.OfType<UserRights>())
        {
          userRight.ReplaceFolderReferences(oldFolder, newFolder);
        }
      }
      // fix all backwards references from folders to include this
      foreach (Folder parent in oldFolder.ParentFolders.OfType<Folder>())
      {
        parent.ReplaceFolderReferences(oldFolder, newFolder);
      }
      foreach (Folder child in oldFolder.SubFolders.OfType<Folder>())
      {
        child.ReplaceFolderReferences(oldFolder, newFolder);
      }
      foreach (Variable variable in oldFolder.Variables.OfType<Variable>())
      {
        variable?.ReplaceFolderReferences(oldFolder, newFolder);
      }
    }

    /// <summary>
    /// Only typedefs that are CalibrationTypedef hold record layouts; others are skipped by the
    /// null-conditional call.
    /// </summary>
    internal void ReplaceRecordLayoutReferences(RecordLayout oldLayout, RecordLayout newLayout, bool keepReferenceName)
    {
      foreach (IVariable variable in this.Variables)
      {
        (variable.Typedef as CalibrationTypedef)?.ReplaceRecordLayout(oldLayout, newLayout, keepReferenceName);
      }

      foreach (ITypedef typedef in this.Typedefs)
      {
        (typedef as CalibrationTypedef)?.ReplaceRecordLayout(oldLayout, newLayout, keepReferenceName);
      }
    }

    /// <summary>
    /// Transformers can reference other transformers, so each one is asked to replace the old one.
    /// </summary>
    internal void ReplaceTransformerReferences(Transformer oldTransformer, Transformer newTransformer, bool keepReferenceName)
    {
      foreach (Transformer transformer in this.Transformers.OfType<Transformer>())
      {
        transformer.ReplaceTransformerReference(oldTransformer, newTransformer, keepReferenceName);
      }
    }

    internal void ReplaceTypedefReferences(Typedef oldTypedef, Typedef newTypedef)
    {
      foreach (Variable variable in Variables.OfType<Variable>())
      {
        variable.ReplaceTypedefReference(oldTypedef, newTypedef);
      }

      foreach (Typedef typedef in Typedefs.OfType<Typedef>())
      {
        typedef.ReplaceTypedefReference(oldTypedef, newTypedef);
      }
    }

    /// <summary>
    /// Units are referenced by conversion methods and by other units, so both are scanned.
    /// </summary>
    internal void ReplaceUnitReferences(Unit oldUnit, Unit newUnit, bool keepReferenceName)
    {
      foreach (ConversionMethod conversion in ConversionMethods.OfType<ConversionMethod>())
      {
        conversion.ReplaceUnit(oldUnit, newUnit, keepReferenceName);
      }

      foreach (Unit unit in this.Units.OfType<Unit>())
      {
        unit.ReplaceRefUnit(oldUnit, newUnit, keepReferenceName);
      }
    }

    internal void ReplaceVarCriterionReferences(VariantCriterion oldCriterion, VariantCriterion newCriterion)
    {
      foreach (VariantCharacteristic varChar in this.mVarCharacteristics.OfType<VariantCharacteristic>())
      {
        varChar.ReplaceCriterionReference(oldCriterion, newCriterion);
      }
    }

    /// <summary>
    /// Walks backwards for safe removal. When newVariable is null, each entry pointing at
    /// oldVariable either keeps only the old name (keepName) or is removed from the list.
    /// </summary>
    internal static void ReplaceVariableReference(Variable oldVariable, Variable newVariable,  List<NamedReference> variableList, bool keepName)
    {
      if (oldVariable != null)
      {
        for (var i = variableList.Count - 1; i >= 0; i--)
        {
          var itemRef = variableList[i];
          if (itemRef.Item is Variable item && item == oldVariable)
          {
            // variable is removed (or replaced) from model
            if (newVariable == null)
            {
              if (keepName)
              {
                // just remove reference, variable is no longer known
                itemRef.Name = oldVariable.Name;
              }
              else
              {
                variableList.RemoveAt(i);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Single-reference form: when newVariable is null, a matching reference keeps the old name if
    /// keepName is set, and otherwise its name is cleared to empty.
    /// </summary>
    internal static void ReplaceVariableReference(Variable oldVariable, Variable newVariable, NamedReference itemRef, bool keepName)
    {
      if (itemRef.Item is Variable item && item == oldVariable)
      {
        // variable is removed (or replaced) from model
        if (newVariable == null)
        {
          if (keepName)
          {
            // just remove reference, variable is no longer known
            itemRef.Name = oldVariable.Name;
          }
          else
          {
            itemRef.Name = string.Empty;
          }
        }
      }
    }

    /// <summary>
    /// Visits every holder of variable references: transformers, folders, variables, typedefs and
    /// variant criteria. Folders are not given keepReferenceName. A variant characteristic is
    /// removed when its own replace call returns true, walking backwards so RemoveAt is safe.
    /// </summary>
    internal void ReplaceVariableReferences(Variable oldVariable, Variable newVariable, bool keepReferenceName)
    {
      foreach (Transformer transformer in this.Transformers.OfType<Transformer>())
      {
        transformer.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
      }
      foreach (Folder folder in this.Folders.OfType<Folder>())
      {
        folder.ReplaceVariableReference(oldVariable, newVariable);
      }
      foreach (Variable variable in this.Variables.OfType<Variable>())
      {
        variable.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
      }
      foreach (Typedef typedef in this.Typedefs.OfType<Typedef>())
      {
        typedef.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
      }
      foreach (VariantCriterion criterion in this.VariantCriterions.OfType<VariantCriterion>())
      {
        criterion.ReplaceVariableReference(oldVariable, newVariable, keepReferenceName);
      }
      for (var i = this.mVarCharacteristics.Count - 1; i >= 0; i--)
      {
        if (this.mVarCharacteristics[i].ReplaceVariableReference(oldVariable, newVariable))
        {
          this.mVarCharacteristics.RemoveAt(i);
        }
      }
    }
    #endregion

    #region processing
    /// <summary>
    /// Raises minimalVersion to the highest version reported by any of the given items.
    /// </summary>
    private void CheckMinimalASAP2Version(ref ushort minimalVersion, IEnumerable<INamedItem> items)
    {
      foreach (var item in items)
      {
        minimalVersion = Math.Max(minimalVersion, item.GetMinimalASAP2Version());
      }
    }
    #endregion

    #region referencing
    /// <summary>
    /// These collectors fill a dictionary supplied by the caller and return nothing. Each typedef
    /// is also passed as the owner argument of its own call.
    /// </summary>
    internal void GetReferencingItemsForConversionMethods(Dictionary<IConversionMethod, List<Tuple<INamedItem,INamedBaseItem>>> referencingItems)
    {
      foreach (Variable variable in this.Variables.OfType<Variable>())
      {
        variable.GetReferencingItemsForConversionMethods(referencingItems);
      }
      foreach (Typedef typedef in this.Typedefs.OfType<Typedef>())
      {
        typedef.GetReferencingItemsForConversionMethods(referencingItems, typedef);
      }
    }

    internal void GetReferencingItemsForRecordLayouts(Dictionary<IRecordLayout, ICollection<INamedBaseItem>> referencingItems)
    {
      foreach (Variable variable in this.Variables.OfType<Variable>())
      {
        variable.GetReferencingItemsForRecordLayouts(referencingItems);
      }

      foreach (Typedef typedef in this.Typedefs.OfType<Typedef>())
      {
        typedef.GetReferencingItemsForRecordLayouts(referencingItems, typedef);
      }
    }

    internal void GetReferencingItemsForUnits(Dictionary<IUnit, ICollection<INamedBaseItem>> referencingItems)
    {
      foreach (ConversionMethod conversion in this.ConversionMethods.OfType<ConversionMethod>())
      {
        conversion.GetReferencingItemsForUnits(referencingItems);
      }
      foreach (Unit unit in this.Units.OfType<Unit>())
      {
        unit.GetReferencingItemsForUnits(referencingItems);
      }
    }

    internal void GetReferencingItemsForTypedefs(Dictionary<ITypedef, ICollection<INamedBaseItem>> referencingItems)
    {
      foreach (Variable variable in this.Variables.OfType<Variable>())
      {
        variable.GetReferencingItemsForTypedefs(referencingItems);
      }
      foreach (Typedef typedef in this.Typedefs.OfType<Typedef>())
      {
        typedef.GetReferencingItemsForTypedefs(referencingItems);
      }
    }

    /// <summary>
    /// Gathers references from variables, typedefs, transformers, folders and variant criteria. The
    /// folder loop casts each IFolder to Folder, so every folder must be of that class.
    /// </summary>
    internal void GetReferencingItemsForVariables(Dictionary<IVariable, Tuple<ICollection<INamedReference>, ICollection<INamedBaseItem>>> variableReferences)
    {
      foreach (Variable variable in this.Variables.OfType<Variable>())
      {
        variable.GetReferencesToVariables(variableReferences);
      }

      foreach (Typedef typedef in this.Typedefs.OfType<Typedef>())
      {
        typedef.GetReferencesToVariables(variableReferences, typedef);
      }

      foreach (Transformer transformer in this.Transformers.OfType<Transformer>())
      {
        transformer.GetReferencesToVariables(variableReferences);
      }

      foreach (IFolder folder in this.Folders)
      {
        ((Folder)folder).GetReferencesToVariables(variableReferences);
      }

      foreach (VariantCriterion criterion in this.VariantCriterions.OfType<VariantCriterion>())
      {
        criterion.GetReferencesToVariables(variableReferences);
      }
    }

    /// <summary>
    /// Only conversion methods are asked, since they are the holders of conversion table references
    /// visited here.
    /// </summary>
    internal void GetReferencingItemsForConversionTables(Dictionary<IConversionTable, ICollection<IConversionMethod>> referencingItems)
    {
      foreach (ConversionMethod conv in this.ConversionMethods.OfType<ConversionMethod>())
      {
        conv.GetReferencingItemsForConversionTables(referencingItems);
      }
    }

    /// <summary>
    /// Only variant characteristics are scanned for references to variant criteria.
    /// </summary>
    internal void GetReferencingItemsForVariantCriterion(Dictionary<IVariantCriterion, ICollection<IVariable>> referencingItems)
    {
      foreach (VariantCharacteristic varChar in this.mVarCharacteristics.OfType<VariantCharacteristic>())
      {
        varChar.GetReferencingItemsForVariantCriterion(referencingItems);
      }
    }
    #endregion
  }
}
