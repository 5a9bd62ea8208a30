/*
 * Holds every symbol object (scopes, types, functions, data entries and segments) in one
 * process-wide instance and ties them together through unique ids. Each Create method draws a
 * fresh id from the shared instance counter and stores the new object in the dictionary for its
 * kind. It also records the object in an array indexed by id. Get methods either scan one
 * dictionary and ask each object's Matches, or read the id array directly. Apart from namespaces
 * and block scopes, Create methods do no lookup, so a caller that wants one object per match must
 * call the Get method first and create only on null. The instance lives until ReleaseSingleton,
 * which drops the id counter as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Vector.MCD.LinkMap.DataModel.Trace;
using Vector.MCD.LinkMap.DataModel.Util;

namespace Vector.MCD.LinkMap.DataModel.Symbols {
    // Manages the various instances of entries (class instances, etc.), initializes the built-in ones
    // and makes sure that duplicate entries are added exactly once (function or pointer types).
    public class DataModel {
        // the one and only global instance
        private static DataModel sDataModel;

        // pre-defined entry types are copied into the first part of this list to be easily access them (and to avoid casting due to compatibility)
        // using obj id as index
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger("Vector.MCD.LinkMap.DataModel");
        /// <summary>
        /// Lookup array indexed directly by unique id and shared by every object kind. It starts
        /// with 200000 slots, and MapIdToObject enlarges it by 200000 when an id falls past the
        /// end. Slots whose id was never mapped stay null. The ById getters that read it cast
        /// whatever object sits in the slot to the interface they return.
        /// </summary>
        private ILmrObject[] mObjIdMap = new ILmrObject[200000];

        //all are disjunct sets

        // base entry types
        private readonly Dictionary<ulong, BaseEntryType> mBaseEntryTypes;

        // unknown entry types
        private readonly Dictionary<ulong, UnknownEntryType> mUnknownEntryTypes;

        // pointertype entry types
        private readonly Dictionary<ulong, PointerEntryType> mPointerEntryTypes;

        // ARRAY TYPE ENTRIES
        private readonly Dictionary<ulong, ArrayEntryType> mArrayEntryTypes;


        // CLASS TYPE ENTRIES
        private readonly Dictionary<ulong, ClassEntryType> mClassEntryTypes;

        // union types
        private readonly Dictionary<ulong, UnionEntryType> mUnionEntryTypes;

        /// <summary>
        /// Each Create method adds its object to just one of these id-keyed dictionaries. Lookups
        /// by name or other attributes therefore scan the values one by one.
        /// </summary>
        private readonly Dictionary<ulong, EnumTable> mEnumTables;
        private readonly Dictionary<ulong, Function> mFunctions;
        private readonly Dictionary<ulong, FunctionType> mFunctionTypes;
        private readonly Dictionary<ulong, CompileUnit> mCompileUnits;
        private readonly Dictionary<ulong, Namespace> mNamespaces;
        /// <summary>
        /// Root namespace made by the constructor. It is also stored in mNamespaces and is passed
        /// as parent to every compile unit.
        /// </summary>
        private readonly Namespace mGlobalNamespace;
        private readonly Dictionary<ulong, TypedefEntryType> mTypedefs;
        private readonly Dictionary<ulong, BlockScope> mBlockScopes;
        private readonly Dictionary<ulong, OldBitfieldEntryType> mOldBitfieldEntryTypes;
        private readonly Dictionary<ulong, SectionEntryType> mSectionEntryTypes;
        /// <summary>
        /// Keyed by segment name rather than id, so a CreateSegment call with a name already
        /// present makes Dictionary.Add throw. Lookups by id have to scan the values.
        /// </summary>
        private readonly Dictionary<string, Segment> mSegments;

        private readonly Dictionary<ulong, MemberDataEntry> mMemberDataEntries;
        private readonly Dictionary<ulong, MemberStaticDataEntry> mMemberStaticDataEntries;
        /// <summary>
        /// Global data entries are indexed three ways: by id in mGlobalDataEntries, and by name and
        /// by address in these multimaps, which can hold several entries per key.
        /// CreateGlobalDataEntry fills all three.
        /// </summary>
        private readonly MultiMap<string, IDataEntry> mGlobalDataEntriesDict;
        private readonly MultiMap<ulong, IDataEntry> mGlobalDataEntriesAddressDict;
        private readonly Dictionary<ulong, IDataEntry> mGlobalDataEntries;

        /// <summary>
        /// Name-keyed cache of enum tables, classes, unions and typedefs, filled lazily by
        /// GetRelevantEntryTypesDict.
        /// </summary>
        private readonly MultiMap<string, IEntryType> mRelevantEntryTypesDict;

        /// <summary>
        /// Stored for callers through SetTransformed; nothing in this class changes its behaviour
        /// on it.
        /// </summary>
        private bool mTransformedDataModel = false;


        // Returns one and only global instance of the DataModel.
        public static DataModel GetSingleton() {
            // Creates the model on first call. Later calls return the same object until
            // ReleaseSingleton clears the reference.
            return sDataModel ?? (sDataModel = new DataModel());
        }

        // To be called when a LmrPhase2 is destroyed after loading is completed
        public static void ReleaseSingleton() {
            // Releases the instance counter together with the model, so the id source and the
            // containers are dropped at the same time.
            sDataModel = null;
            InstanceCounter.ReleaseSingleton();
        }

        public void MapIdToObject(ulong id, ILmrObject objectInstance) {
            // The array grows by one fixed step. With 200000 slots, id 200000 resizes it to
            // 400000, and the object then lands in slot 200000.
            if (id >= (ulong)mObjIdMap.Length) {
                Array.Resize<ILmrObject>(ref mObjIdMap, mObjIdMap.Length + 200000);
            }
            // Mapping an id again overwrites the slot, so the array holds the last object mapped
            // to each id.
            mObjIdMap[id] = objectInstance;
        }

        // Traces the DataModel and internal states (to be used for debugging purposes)
        public void Trace() {
            // Writes nothing unless tracing is switched on. The overload taking a path writes
            // regardless of that switch.
            if (!Tracing.IsActive) {
                return;
            }

            // Fixed output path. StreamWriter opened on a path truncates an existing file, so each
            // call replaces the previous dump.
            String logFilePath = @"D:\LogLmrDataModel.txt";
            Trace(logFilePath);
        }

        // Prints all known data items to given output file path (to be used for debugging purposes)
        public void Trace(string logFilePath) {
            // Writes one block per container in a fixed order. Each block has a header, a Size
            // line, and the traced objects separated by dashed lines.
            StreamWriter writer = new StreamWriter(logFilePath);
            // The dump starts with how many ids the instance counter has handed out so far.
            writer.WriteLine("Number of UniqueIds: {0} \n", InstanceCounter.Singleton().Instances());

            // traverse all built-in types
            writer.WriteLine("Trace of BaseEntryType List:");
            writer.WriteLine("Size: {0}", mBaseEntryTypes.Count);
            foreach (KeyValuePair<ulong, BaseEntryType> iter in mBaseEntryTypes) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            // traverse all pointer types
            writer.WriteLine("Trace of PointerEntryType List:");
            writer.WriteLine("Size: {0}", mPointerEntryTypes.Count);
            foreach (KeyValuePair<ulong, PointerEntryType> iter in mPointerEntryTypes) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            // traverse all array types
            writer.WriteLine("Trace of ArrayEntryType List:");
            writer.WriteLine("Size: {0}", mArrayEntryTypes.Count);
            foreach (KeyValuePair<ulong, ArrayEntryType> iter in mArrayEntryTypes) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            // traverse all class types
            writer.WriteLine("Trace of ClassEntryType List:");
            writer.WriteLine("Size: {0}", mClassEntryTypes.Count);
            foreach (KeyValuePair<ulong, ClassEntryType> iter in mClassEntryTypes) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");
            // traverse all union types
            writer.WriteLine("Trace of UnionEntryType List:");
            writer.WriteLine("Size: {0}", mUnionEntryTypes.Count);
            foreach (KeyValuePair<ulong, UnionEntryType> iter in mUnionEntryTypes) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            // traverse all bitfield types
            writer.WriteLine("Trace of OldBitfieldEntryType List:");
            writer.WriteLine("Size: {0}", mOldBitfieldEntryTypes.Count);
            foreach (KeyValuePair<ulong, OldBitfieldEntryType> iter in mOldBitfieldEntryTypes) {
                // Bitfield types are traced without the indent argument the other kinds receive.
                iter.Value.Trace(writer);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            writer.WriteLine("Trace of (IEEE) Sections List:");
            // Sections and segments are reported by count only; their objects are not traced.
            writer.WriteLine("Size: {0}", mSectionEntryTypes.Count);
            writer.WriteLine("===========================================\n");

            writer.WriteLine("Trace of Segments List:");
            writer.WriteLine("Size: {0}", mSegments.Count);
            writer.WriteLine("===========================================\n");

            // traverse all member data entryies
            writer.WriteLine("Trace of MemberDataEntry List:");
            // This dictionary also holds bitfield data entries, because both
            // CreateBitfieldDataEntry overloads add into it, so they are listed here too.
            writer.WriteLine("Size: {0}", mMemberDataEntries.Count);
            foreach (KeyValuePair<ulong, MemberDataEntry> iter in mMemberDataEntries) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            // traverse all member static data entryies
            writer.WriteLine("Trace of MemberStaticDataEntry List:");
            writer.WriteLine("Size: {0}", mMemberStaticDataEntries.Count);
            foreach (KeyValuePair<ulong, MemberStaticDataEntry> iter in mMemberStaticDataEntries) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            // traverse all data entryies
            writer.WriteLine("Trace of DataEntry List:");
            writer.WriteLine("Size: {0}", mGlobalDataEntries.Count);
            // Values are stored as IDataEntry. Only those that are DataEntry instances are traced;
            // the rest just produce a separator line.
            foreach (KeyValuePair<ulong, IDataEntry> iter in mGlobalDataEntries) {
                (iter.Value as DataEntry)?.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            // traverse all enum tables
            writer.WriteLine("Trace of EnumTable List:");
            writer.WriteLine("Size: {0}", mEnumTables.Count);
            foreach (KeyValuePair<ulong, EnumTable> iter in mEnumTables) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");
            writer.WriteLine("Trace of functions:");
            writer.WriteLine("Size: {0}", mFunctions.Count);
            foreach (KeyValuePair<ulong, Function> iter in mFunctions) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            writer.WriteLine("Trace of FunctionTypes:");
            writer.WriteLine("Size: {0}", mFunctionTypes.Count);
            foreach (KeyValuePair<ulong, FunctionType> iter in mFunctionTypes) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            writer.WriteLine("Trace of Typedefs:");
            writer.WriteLine("Size: {0}", mTypedefs.Count);
            foreach (KeyValuePair<ulong, TypedefEntryType> iter in mTypedefs) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            writer.WriteLine("Trace of Namespace List:");
            writer.WriteLine("Size: {0}", mNamespaces.Count);
            foreach (KeyValuePair<ulong, Namespace> iter in mNamespaces) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");

            writer.WriteLine("Trace of BlockScopes:");
            writer.WriteLine("Size: {0}", mBlockScopes.Count);
            foreach (KeyValuePair<ulong, BlockScope> iter in mBlockScopes) {
                iter.Value.Trace(writer, 0);
                // Block scopes are separated by the double line instead of the dashed one, and no
                // closing line follows the loop.
                writer.WriteLine("===========================================\n");
            }

            //trace files
            writer.WriteLine("Trace of compile-units (files):");
            writer.WriteLine("Size: {0}", mCompileUnits.Count);
            foreach (KeyValuePair<ulong, CompileUnit> iter in mCompileUnits) {
                iter.Value.Trace(writer, 0);
                writer.WriteLine("-----------------------------------");
            }
            writer.WriteLine("===========================================\n");
            // Closing flushes the buffered text to the file.
            writer.Close();
        }

        /// <summary>
        /// Produces the trace text of one object for display, or a message string when the object
        /// is missing or cannot be traced. The result is never null.
        /// </summary>
        public string TraceObjectToString(ulong objectId) {
            // Searches the kind dictionaries first and the id array last, so null here means the
            // id is known to neither.
            ILmrObject obj = TryGetLmrObjectById(objectId);
            if (obj != null) {
                StringBuilder traceOutput = new System.Text.StringBuilder();

                // The StringWriter writes into traceOutput, which is read after the using block
                // has disposed the writer.
                using (TextWriter writer = new StringWriter(traceOutput)) {
                    ITraceable traceable = obj as ITraceable;
                    if (traceable != null) {
                        traceable.Trace(writer, 0);
                    }
                    else {
                        writer.WriteLine("Object with ID " + objectId + " is not traceable!");
                    }

                }
                return traceOutput.ToString();
            }
            else {
                return "Object with ID " + objectId + " not found in data model!";
            }
        }

        /// <summary>
        /// Private so that GetSingleton is the only way to build a model. Every container must
        /// exist before CreateGlobalNamespace runs, because it adds to mNamespaces and, through
        /// MapIdToObject, to mObjIdMap. The field initializer has already allocated mObjIdMap at
        /// that point.
        /// </summary>
        private DataModel() {
            // by default, create built-in entry type containers that will be filled later on
            mArrayEntryTypes = new Dictionary<ulong, ArrayEntryType>();
            mBaseEntryTypes = new Dictionary<ulong, BaseEntryType>();
            mUnknownEntryTypes = new Dictionary<ulong, UnknownEntryType>();
            mEnumTables = new Dictionary<ulong, EnumTable>();
            mPointerEntryTypes = new Dictionary<ulong, PointerEntryType>();
            mClassEntryTypes = new Dictionary<ulong, ClassEntryType>();
            mUnionEntryTypes = new Dictionary<ulong, UnionEntryType>();
            mOldBitfieldEntryTypes = new Dictionary<ulong, OldBitfieldEntryType>();
            mSectionEntryTypes = new Dictionary<ulong, SectionEntryType>();
            mSegments = new Dictionary<string, Segment>();
            mFunctions = new Dictionary<ulong, Function>();
            mFunctionTypes = new Dictionary<ulong, FunctionType>();
            mTypedefs = new Dictionary<ulong, TypedefEntryType>();

            mGlobalDataEntries = new Dictionary<ulong, IDataEntry>();
            mGlobalDataEntriesDict = new MultiMap<string, IDataEntry>();
            mGlobalDataEntriesAddressDict = new MultiMap<ulong, IDataEntry>();
            mMemberDataEntries = new Dictionary<ulong, MemberDataEntry>();
            mMemberStaticDataEntries = new Dictionary<ulong, MemberStaticDataEntry>();
            mNamespaces = new Dictionary<ulong, Namespace>();
            mBlockScopes = new Dictionary<ulong, BlockScope>();
            mCompileUnits = new Dictionary<ulong, CompileUnit>();

            mRelevantEntryTypesDict = new MultiMap<string, IEntryType>();

            // create and add the single global (anonymous) namespace for all files
            mGlobalNamespace = CreateGlobalNamespace();
        }



        /// <summary>
        /// Only stores the flag; it is read back through IsTransformedDataModel.
        /// </summary>
        public void SetTransformed(bool transformedDataModel) {
            this.mTransformedDataModel = transformedDataModel;
        }

        public bool IsTransformedDataModel {
            get { return mTransformedDataModel; }
        }

        //
        // Getter methods for internal content
        //

        public  List<IBaseEntryType> GetBaseEntryTypes() {
            // Each of these getters returns a new list filled from the dictionary values, in the
            // order the dictionary enumerates them. Adding or removing list items leaves the model
            // unchanged, but the objects in the list are the model's own.
            return new List<IBaseEntryType>(mBaseEntryTypes.Values);
        }

        public  List<IUnknownEntryType> GetUnknownEntryTypes() {
            return new List<IUnknownEntryType>(mUnknownEntryTypes.Values);
        }

        public List<IPointerEntryType> GetPointerEntryTypes() {
            return new List<IPointerEntryType>(mPointerEntryTypes.Values);
        }

        public List<IArrayEntryType> GetArrayEntryTypes() {
            return new List<IArrayEntryType>(mArrayEntryTypes.Values);
        }

        public  List<IClassEntryType> GetClassEntryTypes() {
            return new List<IClassEntryType>(mClassEntryTypes.Values);
        }

        public List<IUnionEntryType> GetUnionEntryTypes() {
            return new List<IUnionEntryType>(mUnionEntryTypes.Values);
        }

        public  List<IEnumTable> GetEnumTables() {
            return new List<IEnumTable>(mEnumTables.Values);
        }

        public  List<IFunction> GetFunctions() {
            return new List<IFunction>(mFunctions.Values);
        }

        public  List<IFunctionType> GetFunctionTypes() {
            return new List<IFunctionType>(mFunctionTypes.Values);
        }

        public  List<ICompileUnit> GetCompileUnits() {
            return new List<ICompileUnit>(mCompileUnits.Values);
        }

        public  List<INamespace> GetNamespaces() {
            return new List<INamespace>(mNamespaces.Values);
        }

        public  List<ITypedef> GetTypedefs() {
            return new List<ITypedef>(mTypedefs.Values);
        }

        public  List<IOldBitfieldEntryType> GetOldBitfieldEntryTypes() {
            return new List<IOldBitfieldEntryType>(mOldBitfieldEntryTypes.Values);
        }


        /// <summary>
        /// Segments come from the name-keyed dictionary, unlike the other kinds.
        /// </summary>
        public  List<ISegment> GetSegments() {
            return new List<ISegment>(mSegments.Values);
        }

        public List<IDataEntry> GetGlobalDataEntries() {
            return new List<IDataEntry>(mGlobalDataEntries.Values);
        }

        public  List<IMemberStaticDataEntry> GetMemberStaticDataEntries() {
            return new List<IMemberStaticDataEntry>(mMemberStaticDataEntries.Values.ToList());
        }



        #region Methods for GUI

        /// <summary>
        /// GetEntryTypes: returns a list of all entry types
        /// </summary>
        /// <returns>list of all entry types</returns>
        public  List<IEntryType> GetEntryTypes() {

            // Concatenates the kinds in a fixed order: arrays, base, unknown, enums, pointers,
            // classes, unions, bitfields, sections, functions, function types, typedefs. Scopes
            // and data entries are left out, while functions are included.
            List<IEntryType> entryTypes = new List<IEntryType>();

            entryTypes.AddRange(mArrayEntryTypes.Values);
            entryTypes.AddRange(mBaseEntryTypes.Values);
            entryTypes.AddRange(mUnknownEntryTypes.Values);
            entryTypes.AddRange(mEnumTables.Values);
            entryTypes.AddRange(mPointerEntryTypes.Values);
            entryTypes.AddRange(mClassEntryTypes.Values);
            entryTypes.AddRange(mUnionEntryTypes.Values);
            entryTypes.AddRange(mOldBitfieldEntryTypes.Values);
            entryTypes.AddRange(mSectionEntryTypes.Values);
            entryTypes.AddRange(mFunctions.Values);
            entryTypes.AddRange(mFunctionTypes.Values);
            entryTypes.AddRange(mTypedefs.Values);
            return entryTypes;
        }

        public  List<IEntryType> GetEntryTypesRelevantForSymbolLinks() {

            // Only enum tables, classes, unions and typedefs are collected, in that order. This is
            // the set that GetRelevantEntryTypesDict indexes by name.
            List<IEntryType> entryTypes = new List<IEntryType>();


            entryTypes.AddRange(mEnumTables.Values);
            entryTypes.AddRange(mClassEntryTypes.Values);
            entryTypes.AddRange(mUnionEntryTypes.Values);
            entryTypes.AddRange(mTypedefs.Values);
            return entryTypes;
        }

        public List<IDataEntry> GetTopLevelEntries() {
            // Returns a copy of the global data entries, the only top-level kind collected here.
            List<IDataEntry> allDataEntries = new List<IDataEntry>();

            allDataEntries.AddRange(mGlobalDataEntries.Values);

            // if any other kind of top level entries should be available in future, add them here!

            return allDataEntries;
        }

        public MultiMap<string, IDataEntry> GetTopLevelEntriesDict() {
            // Returns the live multimap, not a copy. Entries created later show up through it, and
            // changes made by the caller affect the GetGlobalDataEntry lookups.
            return mGlobalDataEntriesDict;
        }

        public MultiMap<string, IEntryType> GetRelevantEntryTypesDict() {
            // The cache is filled only while it is empty. Types created after the first fill are
            // not added, and if no relevant types exist the scan runs again on every call. Types
            // sharing a name, such as a struct and a typedef both called S in different scopes,
            // end up under one key.
            if (mRelevantEntryTypesDict.Count() == 0) {
                // create dictionary of relevant entry types
                foreach (var entryType in GetEntryTypesRelevantForSymbolLinks()) {
                    mRelevantEntryTypesDict.Add(entryType.Name, entryType);
                }
            }
            return mRelevantEntryTypesDict;
        }
        #endregion

        // Returns a valid unique id which is guaranteed that it is not used so far
        private static ulong UniqueId() {
            // All ids come from one counter shared by every object kind. That is why a single
            // array and a single id space can hold scopes, types and data entries side by side.
            ulong id = InstanceCounter.Singleton().CreateUniqueId();
            return id;
        }

        public IEntryType GetEntryTypeById(ulong objId) {
            // Reads the id array and casts the slot. A null slot yields null, and an object of
            // another kind makes the cast throw InvalidCastException; the same holds for the two
            // getters below.
            return (IEntryType)mObjIdMap[(int)objId];
        }

        public IDataEntry GetDataEntry(ulong objId) {
            return (IDataEntry)mObjIdMap[(int)objId];
        }

        public IScope GetScopeById(ulong objId) {
            return (IScope)mObjIdMap[(int)objId];
        }

        /// <summary>
        /// Searches the kind dictionaries in a fixed order. It then scans segments by UniqueId,
        /// because their dictionary is keyed by name, and finally falls back to the id array
        /// through GetDataEntry.
        /// </summary>
        public ILmrObject TryGetLmrObjectById(ulong objId) {

            // we are ignoring the 'none' entry here
            CompileUnit compileUnit;
            if (mCompileUnits.TryGetValue(objId, out compileUnit)) {
                return compileUnit;
            }

            // we are ignoring the 'none' entry here
            Namespace nameSpace;
            if (mNamespaces.TryGetValue(objId, out nameSpace)) {
                return nameSpace;
            }

            // we are ignoring the 'none' entry here
            BlockScope blockScope;
            if (mBlockScopes.TryGetValue(objId, out blockScope)) {
                return blockScope;
            }

            BaseEntryType baseType;
            if (mBaseEntryTypes.TryGetValue(objId, out baseType)) {
                return baseType;
            }

            UnknownEntryType unknownType;
            if (mUnknownEntryTypes.TryGetValue(objId, out unknownType)) {
                return unknownType;
            }


            PointerEntryType pointerEntryType;
            if (mPointerEntryTypes.TryGetValue(objId, out pointerEntryType)) {
                return pointerEntryType;
            }

            ArrayEntryType arrayEntryType;
            if (mArrayEntryTypes.TryGetValue(objId, out arrayEntryType)) {
                return arrayEntryType;
            }

            ClassEntryType classEntryType;
            if (mClassEntryTypes.TryGetValue(objId, out classEntryType)) {
                return classEntryType;
            }

            UnionEntryType unionEntryType;
            if (mUnionEntryTypes.TryGetValue(objId, out unionEntryType)) {
                return unionEntryType;
            }

            EnumTable enumTable;
            if (mEnumTables.TryGetValue(objId, out enumTable)) {
                return enumTable;
            }

            Function function;
            if (mFunctions.TryGetValue(objId, out function)) {
                return function;
            }

            FunctionType functionType;
            if (mFunctionTypes.TryGetValue(objId, out functionType)) {
                return functionType;
            }

            TypedefEntryType typedefEntryType;
            if (mTypedefs.TryGetValue(objId, out typedefEntryType)) {
                return typedefEntryType;
            }

            OldBitfieldEntryType bitfieldEntryType;
            if (mOldBitfieldEntryTypes.TryGetValue(objId, out bitfieldEntryType)) {
                return bitfieldEntryType;
            }

            SectionEntryType sectionEntryType;
            if (mSectionEntryTypes.TryGetValue(objId, out sectionEntryType)) {
                return sectionEntryType;
            }

            // we are ignoring the 'none' entry here
            foreach (KeyValuePair<string, Segment> seg in mSegments) {
                Segment currentSegment = seg.Value;
                if (currentSegment.UniqueId == objId) {
                    return currentSegment;
                }
            }

            // Reached for ids found in none of the dictionaries above. Member, static member,
            // bitfield and global data entries are only found here, and an unmapped slot gives
            // null.
            return GetDataEntry(objId);
        }

        public ILmrObject GetLmrObjectById(ulong objId) {
            // Unlike TryGetLmrObjectById, this reads the id array directly and checks no
            // dictionary.
            return mObjIdMap[(int)objId];
        }

        public Namespace GetGlobalNamespace() {
            return mGlobalNamespace;
        }

        // namespace/function interface
        public IFunction GetFunction(string functionName, ulong objIdfunctionType, ulong objIdParentScope) {
            // Linear scan over all functions. The first one whose Matches accepts the name,
            // function type id and parent scope id wins; null means none does.
            foreach (KeyValuePair<ulong, Function> iter in mFunctions) {
                Function function = iter.Value;
                if (function.Matches(functionName, objIdfunctionType, objIdParentScope)) {
                    return function;
                }
            }
            return null;
        }

        /// <summary>
        /// The three overloads differ only in how much of the function they set up front. Each
        /// takes a new id, registers the function by id and skips any duplicate check, so two calls
        /// with the same arguments give two functions.
        /// </summary>
        public Function CreateFunction(string functionName, IScope parentScope, bool anonymous) {
            // add unique id
            ulong id = UniqueId();
            Function function = new Function(functionName, id, parentScope, anonymous);
            mFunctions.Add(id, function);

            MapIdToObject(id, function);

            return function;
        }

        public Function CreateFunction(string functionName, IFunctionType functionType, IScope parentScope, bool anonymous) {
            // add unique id
            ulong id = UniqueId();
            Function function = new Function(functionName, functionType, id, parentScope, anonymous);
            mFunctions.Add(id, function);

            MapIdToObject(id, function);

            return function;
        }

        public Function CreateFunction(string functionName, IFunctionType functionType, IScope parentScope, ICompileUnit compileUnit, bool anonymous) {
            // add unique id
            ulong id = UniqueId();
            Function function = new Function(functionName, functionType, id, parentScope, compileUnit, anonymous);
            mFunctions.Add(id, function);

            MapIdToObject(id, function);

            return function;
        }

		// namespace interface
        public Namespace GetNamespace(string namespaceName, ulong objIdParentScope) {
            // Linear scan that returns the first namespace matching both the name and the parent
            // scope id, or null.
            foreach (KeyValuePair<ulong, Namespace> iter in mNamespaces) {
                Namespace ns = iter.Value;
                if (ns.Matches(namespaceName, objIdParentScope)) {
                    return ns;
                }
            }
            return null;
        }

        public Namespace GetNamespaceByObjId(ulong objIdNamespace) {
            Namespace ns;
            // TryGetValue leaves ns null when the id does not belong to a namespace.
            mNamespaces.TryGetValue(objIdNamespace, out ns);
            return ns;
        }

        // Creates and adds the global anonymous namespace that serves as outermost container for all other namespace instances  from all files/apps.
        private Namespace CreateGlobalNamespace() {
            // the global anonymous namespace does not have a name of or its own.
            const string anonymousName = "";
            // The global namespace has an empty name and a null parent and is flagged
            // IsGlobalScope. It is stored like any other namespace, so GetNamespaces and
            // TryGetLmrObjectById include it.
            ulong id = UniqueId();
            var ns = new Namespace(anonymousName, id, null) {IsGlobalScope = true};
            
            // add unique id
            mNamespaces.Add(id, ns);

            MapIdToObject(id, ns);

            return ns;
        }



        // Namespaces do not have namespace file associations or anything similar
        // they are instanced once per name - when they are created they are automatically added as children to their parent scope (file or namespace)
        // global namespace is serving as cache all namespaces are added as children to the global namespace in first step
        public Namespace CreateNamespace(string namespaceName, IScope parentScope) {
            // verify if already exists, and if not, add it
            Namespace ns = GetNamespace(namespaceName, parentScope.UniqueId);
            // An existing namespace with the same name under the same parent is returned as is,
            // with an error logged. Repeated calls for one name and parent therefore give one
            // instance. parentScope must be non-null, since its UniqueId is read before this
            // check.
            if (ns == null) {
                // add unique id
                ulong id = UniqueId();
                ns = new Namespace(namespaceName, id, parentScope);
                mNamespaces.Add(id, ns);

                MapIdToObject(id, ns);
            } else {
				string tmp = string.Format("Namespace {0} exists already in scope {1}", namespaceName, parentScope.NameOfScope);
                Logger.Error(tmp);
            }
            return ns;
        }

        // blocks are identified by their address-range -> which is then passed as 'block_identifier'
        // the consumer passes an existing scope as well as the identifier
        // this method will either return an existing scope or create a new one and add it to the scope object hierarchy (-> inner scopes of type block)
        public BlockScope GetBlockScope(string blockIdentifier, ulong objIdParentScope) {
            // Linear scan for a block with the same identifier under the same parent.
            // CreateBlockScope relies on it to avoid duplicates.
            foreach (KeyValuePair<ulong, BlockScope> iter in mBlockScopes) {
                BlockScope scope = iter.Value;
                if (scope.Matches(blockIdentifier, objIdParentScope)) {
                    return scope;
                }
            }
            return null;
        }

        public BlockScope CreateBlockScope(string blockIdentifier, IScope parentScope) {
            // verify if already exists, and if not, add it
            BlockScope blockScope = GetBlockScope(blockIdentifier, parentScope.UniqueId);
            // Unlike CreateNamespace, finding an existing block is not logged; the existing scope
            // is simply returned.
            if (blockScope == null) {
                // add unique id
                ulong id = UniqueId();
                blockScope = new BlockScope(blockIdentifier, id, parentScope);
                mBlockScopes.Add(id, blockScope);

                MapIdToObject(id, blockScope);

            }
            return blockScope;
        }


        public ICompileUnit GetCompileUnit(string fileName) {
            // Compares file names with ordinal, case-sensitive string equality and returns the
            // first hit. Names are not unique, because CreateCompileUnit does not check for an
            // existing unit.
            foreach (KeyValuePair<ulong, CompileUnit> iter in mCompileUnits) {
                CompileUnit compileUnit = iter.Value;
                if (compileUnit.Name == fileName) {
                    return compileUnit;
                }
            }
            return null;
        }

        public ICompileUnit GetCompileUnitByObjId(ulong objId) {
            CompileUnit compileUnit;
            mCompileUnits.TryGetValue(objId, out compileUnit);
            return compileUnit;
        }

        public CompileUnit CreateCompileUnit(string fileName) {
            ulong id = UniqueId();
            // Every compile unit gets the global namespace as its parent, so all files share that
            // one root.
            CompileUnit compileUnit = new CompileUnit(fileName, id, mGlobalNamespace);
            mCompileUnits.Add(id, compileUnit);

            MapIdToObject(id, compileUnit);

            return compileUnit;
        }

        // builtin entryType interface

        // returns built-in type associated with the given uidNumber - maps the LmrInputReader::Lmr_ToplevelType::UidEntry::Entry - objects to the data object model instances
        public  BaseEntryType GetBaseEntryTypeByObjId(ulong objId) {
            BaseEntryType entryType;
            // On a missing id the error is logged and the null left by TryGetValue is returned, so
            // callers still have to handle null.
            if (!mBaseEntryTypes.TryGetValue(objId, out entryType)) {
                Logger.ErrorFormat("GetBaseEntryTypeByObjId: objId {0} not found!", objId);
            }
            return entryType;
        }

        public IUnderlyingType GetUnderlyingTypeByObjId(ulong objId) {
            BaseEntryType entryType;
            // Base types are tried before unknown types, and the method returns null only after
            // both lookups fail. These two kinds are the ones that can stand where an
            // IUnderlyingType is expected.
            if (mBaseEntryTypes.TryGetValue(objId, out entryType)) {
                return entryType;
            }
            UnknownEntryType unkType;
            if (mUnknownEntryTypes.TryGetValue(objId, out unkType)) {
                return unkType;
            }
            Logger.ErrorFormat("GetUnderlyingTypeByObjId: objId {0} was not found (seearched in both mBaseEntryTypes, mUnknownEntryTypes) !", objId);
            return null;
        }


        public  BaseEntryType GetBaseEntryType(BasicTypes basicType, ulong objIdOfParentScope) {
            // Returns the first base type whose Matches accepts the basic type and parent scope
            // id. The size that CreateBaseEntryType takes is not passed to the match.
            foreach (KeyValuePair<ulong, BaseEntryType> iter in mBaseEntryTypes) {
                if (iter.Value.Matches(basicType, objIdOfParentScope)) {
                    return iter.Value;
                }
            }
            return null;
        }

        public BaseEntryType CreateBaseEntryType(BasicTypes basicType, ulong size, IScope scope) {
            ulong id = UniqueId();
            BaseEntryType et = new BaseEntryType(id, basicType, size, scope);
            // add unique id to map
            mBaseEntryTypes.Add(id, et);

            MapIdToObject(id, et);

            return et;
        }

        // methods for interface UnknownEntryType

        // returns an existing object instance (at least one object instance must exist already!)
        public UnknownEntryType GetUnknownEntryTypeByObjId(ulong objId) {
            UnknownEntryType entryType;
            // Same pattern as the base type lookup: a missing id is logged and null is returned.
            if (!mUnknownEntryTypes.TryGetValue(objId, out entryType)) {
                Logger.ErrorFormat("GetUnknownEntryTypeByObjId: objId {0} not found!", objId);
            }
            return entryType;
        }

        public UnknownEntryType GetUnknownEntryType(ulong sizeOfUnknownType, ulong objIdParentScope) {
            foreach (KeyValuePair<ulong, UnknownEntryType> iter in mUnknownEntryTypes) {
                UnknownEntryType uet = iter.Value;
                // Unknown types are told apart only by size and parent scope id. Two requests for
                // size 4 in one scope match the same object, while size 4 in another scope matches
                // a separate one.
                if (uet.Size == sizeOfUnknownType && uet.Scope.UniqueId == objIdParentScope)
                    return uet;
            }
            return null;
        }

        public UnknownEntryType CreateUnknownEntryType(ulong sizeOfUnknownType, IScope scope) {
            ulong id = UniqueId();
            UnknownEntryType uet = new UnknownEntryType(id, sizeOfUnknownType, scope);
            // add unique id to map
            mUnknownEntryTypes.Add(id, uet);
            
            MapIdToObject(id, uet);
            
            return uet;
        }

        // arraytype interface

        // returns an existing object instance (at least one object instance must exist already!)
        public ArrayEntryType GetArrayEntryTypeByObjId(ulong objId) {
            ArrayEntryType entryType;
            // A missing id is logged and null is returned.
            if (!mArrayEntryTypes.TryGetValue(objId, out entryType)) {
                Logger.ErrorFormat("GetArrayEntryTypeByObjId: objId {0} not found!", objId);
            }
            return entryType;
        }  

        public ArrayEntryType GetArrayEntryType(UInt32[] arrDimensionSizes, ulong objIdEntryType, ulong objIdParentScope) {
            // The parent scope, element type id and dimension sizes decide a match. The byte size
            // that CreateArrayEntryType takes is not compared.
            foreach (KeyValuePair<ulong, ArrayEntryType> iter in mArrayEntryTypes) {
                // retrieve currently encapsulated symbol(s)
                ArrayEntryType et = iter.Value;

                if (et.Matches(objIdParentScope, objIdEntryType, arrDimensionSizes)) {
                    return et;
                }
            }
            return null;
        }

        public ArrayEntryType CreateArrayEntryType(UInt32[] dimensionSizes, IEntryType entryType, ulong arraySizeInBytes, IScope scope) {
            ulong id = UniqueId();
            ArrayEntryType aet = new ArrayEntryType(id, entryType, dimensionSizes, arraySizeInBytes, scope);
            // add unique id to map
            mArrayEntryTypes.Add(id, aet);

            MapIdToObject(id, aet);

            return aet;
        }

        // pointertype interface

        // returns an existing object instance (at least one object instance must exist already!)
        public PointerEntryType GetPointerEntryTypeByObjId(ulong objId) {
            PointerEntryType entryType;
            // A missing id is logged and null is returned.
            if (!mPointerEntryTypes.TryGetValue(objId, out entryType)) {
                Logger.ErrorFormat("GetPointerEntryTypeByObjId: objId {0} not found!", objId);
            }
            return entryType;
        }

        public PointerEntryType GetPointerEntryType(ulong objIdOfEntryType, ulong ptrSize, ulong objIdParentScope) {
            // Pointer types are matched by parent scope, pointed-to type id and pointer size.
            // Pointers to the same type with sizes 4 and 8 are therefore separate objects.
            foreach (KeyValuePair<ulong, PointerEntryType> iter in mPointerEntryTypes) {
                // retrieve currently encapsulated symbol(s)
                PointerEntryType pet = iter.Value;

                if (pet.Matches(objIdParentScope, objIdOfEntryType, ptrSize)) {
                    return pet;
                }
            }
            return null;
        }

        public PointerEntryType CreatePointerEntryType(IEntryType typeOfPointer, ulong ptrSize, IScope scope) {
            ulong id = UniqueId();
            PointerEntryType pet = new PointerEntryType(id, typeOfPointer, ptrSize, scope);
            // add unique id to map
            mPointerEntryTypes.Add(id, pet);

            MapIdToObject(id, pet);

            return pet;
        }

        // methods for interface ClassEntryType

        /// <returns>Found Class entry type object, or null if objId is not defined yet.</returns>
        public  ClassEntryType GetClassEntryTypeByObjId(ulong objId) {
            // Reads the id array rather than mClassEntryTypes. A null slot is logged and returned
            // as null, while an id holding another kind of object makes the cast throw.
            ClassEntryType classEntryType = (ClassEntryType)mObjIdMap[(int)objId];
            if (classEntryType == null) {
                Logger.ErrorFormat("GetClassEntryTypeByObjId: objId {0} not found!", objId);
            }
            return classEntryType;
        }

        public ClassEntryType GetClassEntryType(string name, ulong parentObjId) {
            // Returns the first class whose name and parent id both match. Size, the struct flag
            // and anonymity are not passed to the match.
            foreach (KeyValuePair<ulong, ClassEntryType> iter in mClassEntryTypes) {
                // retrieve currently encapsulated symbol(s)
                ClassEntryType udt = iter.Value;

                // verify name of class and parent instance id
                if (udt.Matches(name, parentObjId)) {
                    return udt;
                }
            }
            return null;
        }

        public ClassEntryType CreateClassEntryType(string className, uint size, IScope parentScope, bool anonymous, bool isStruct) {
            // add unique id
            ulong id = UniqueId();
            ClassEntryType udt = new ClassEntryType(id, className, size, parentScope, anonymous, isStruct);
            mClassEntryTypes.Add(id, udt);

            MapIdToObject(id, udt);

            return udt;
        }

        /// <returns>Found UDT object for the given objId</returns>
        public  IUdtBaseEntryType GetUdt(ulong objIdOfUdt) {
            // Casts whatever sits at that id to IUdtBaseEntryType, so it serves any kind
            // implementing that interface. An unmapped id gives null.
            return (IUdtBaseEntryType)mObjIdMap[(int)objIdOfUdt];
        }


        public UnionEntryType GetUnionEntryTypeByObjId(ulong objId) {
            // Like GetClassEntryTypeByObjId, this reads the id array, not mUnionEntryTypes, and
            // logs a null slot.
            UnionEntryType udt = (UnionEntryType)mObjIdMap[(int)objId];
            if (udt == null) {
                Logger.ErrorFormat("GetUnionEntryTypeByObjId: objId {0} not found!", objId);
            }
            return udt;
        }

        public UnionEntryType GetUnionEntryType(string name, ulong parentObjId) {
			foreach (KeyValuePair<ulong, UnionEntryType> iter in mUnionEntryTypes) {
				// retrieve currently encapsulated symbol(s)
				UnionEntryType union = iter.Value;

				// verify name of union and parent instance id
				if (union.Matches(name, parentObjId)) {
					return union;
				}
			}
			return null;
        }

        public UnionEntryType CreateUnionEntryType(string unionName, uint size,  IScope parentScope, bool anonymous) {
            // add unique id
            ulong id = UniqueId();
            // No duplicate check; GetUnionEntryType has to be asked first to reuse an existing
            // union.
            UnionEntryType union = new UnionEntryType(id, unionName, size, parentScope, anonymous);
            mUnionEntryTypes.Add(id, union);

            MapIdToObject(id, union);

            return union;
        }
        // FunctionTypeMethods

        public  FunctionType GetFunctionType(IEntryType returnType, List<IEntryType> parameterTypes, ulong parentObjId) {
            foreach (KeyValuePair<ulong, FunctionType> iter in mFunctionTypes) {
                FunctionType ft = iter.Value;
                // Compares scope id, return type id and the parameter type ids position by
                // position. returnType must be non-null, since its UniqueId is read.
                if (ft.Scope.UniqueId == parentObjId && ft.ReturnType.UniqueId == returnType.UniqueId && EqualParameterTypeLists(ft.ParameterTypes, parameterTypes)) {
                    return ft;
                }
            }
            return null;
        }

        public FunctionType GetFunctionType(ulong objIdOfReturnType, List<ulong> objIdsOfParameterTypes, ulong objIdOfParentScope) {
            // verify if same function type is already known
            foreach (KeyValuePair<ulong, FunctionType> iter in mFunctionTypes) {
                // retrieve currently encapsulated symbol(s)
                FunctionType ft = iter.Value;

                // This overload compares raw ids and leaves the test to FunctionType.Matches. Both
                // overloads return the first match or null.
                if (ft.Matches(objIdOfReturnType, objIdsOfParameterTypes, objIdOfParentScope)) {
                    return ft;
                }
            }
            return null;
        }

        public FunctionType GetFunctionType(ulong objIdOfFunctionType) {
            FunctionType function;
            // Direct id lookup that returns null when the id is not a function type.
            mFunctionTypes.TryGetValue(objIdOfFunctionType, out function);
            return function;
        }

        /// <summary>
        /// Two lists are equal only when they have the same length and the same id at each
        /// position. For example, [int, char] and [char, int] differ, and two empty lists count as
        /// equal.
        /// </summary>
        private bool EqualParameterTypeLists(List<IEntryType> list1, List<IEntryType> list2) {
            if (list1.Count != list2.Count) {
                return false;
            }
            bool equal = true;

            int count = list1.Count;
            for (int i = 0; i < count; i++) {
                if (list1[i].UniqueId != list2[i].UniqueId) {
                    equal = false;
                    break;
                }
            }
            return equal;
        }

        public FunctionType CreateFunctionType(IEntryType returnType, List<IEntryType> parameterTypes, IScope scope) {
            // add unique id
            ulong id = UniqueId();
            FunctionType ft = new FunctionType(returnType, parameterTypes, id, scope);
            // No duplicate check here either; the lookup overloads above are how a caller reuses
            // an existing function type.
            mFunctionTypes.Add(id, ft);

            MapIdToObject(id, ft);

            return ft;
        }

        // member data methods
        public MemberDataEntry GetMemberDataByObjId(string name, ulong objIdOfParentUdt) {
            // A missing parent is logged. The null then makes GetMemberDataEntry return null
            // instead of throwing.
            IUdtBaseEntryType classType = GetUdt(objIdOfParentUdt);
            if (classType == null) {
                Logger.ErrorFormat("GetMemberDataByObjId for member '{0}': objIdOfParentUdt {1} not found!", name, objIdOfParentUdt);
            } 
            return GetMemberDataEntry(name, classType);
        }

        private MemberDataEntry GetMemberDataEntry(string name, IUdtBaseEntryType parentUdt) {
            // A member that is not a MemberDataEntry turns into null through the as cast, as does
            // a null parent through the ?. operator.
            return (parentUdt?.GetDataMember(name, false)) as MemberDataEntry;
        }

        public MemberDataEntry CreateMemberDataEntry(string memberName, IEntryType memberType, IUdtBaseEntryType parentUdt, uint byteOffset, short addressExtension, bool addressExtensionIsValid) {
            // The member type and the parent must be given. These checks run before an id is
            // taken, so a failed call uses no id.
            if (memberType == null) {
                throw new ArgumentNullException("memberType");
            }
            if (parentUdt == null) {
                throw new ArgumentNullException("parentUdt");
            }
            // add unique id
            ulong id = UniqueId();
            MemberDataEntry de = new MemberDataEntry(id, memberName, memberType, parentUdt, byteOffset, addressExtension, addressExtensionIsValid);
            // Member entries go into mMemberDataEntries only, not into the global name or address
            // indexes, so GetGlobalDataEntry never finds them.
            mMemberDataEntries.Add(id, de);

            MapIdToObject(id, de);

            return de;
        }


        // static member data methods

        public MemberStaticDataEntry GetMemberStaticDataEntry(string name, ulong objIdOfParentUdt) {
            // The parent is looked up through GetClassEntryTypeByObjId, so it has to be a class
            // id. An unmapped parent gives null after the logged error.
            return (GetClassEntryTypeByObjId(objIdOfParentUdt)?.GetStaticDataMember(name, false)) as MemberStaticDataEntry;
        }


        public MemberStaticDataEntry CreateMemberStaticDataEntry(string memberName, IEntryType memberType, IClassEntryType parentClass, ulong address, bool addressIsValid, short addressExtension, bool addressExtensionIsValid) {
            if (memberType == null) {
                throw new ArgumentNullException("memberType");
            }
            if (parentClass == null) {
                throw new ArgumentNullException("parentClass");
            }
            // add unique id
            ulong id = UniqueId();
            MemberStaticDataEntry mdse = new MemberStaticDataEntry(memberName, memberType, parentClass, id, address, addressIsValid, addressExtension, addressExtensionIsValid);
            mMemberStaticDataEntries.Add(id, mdse);

            MapIdToObject(id, mdse);

            return mdse;
        }


        // bitfield data methods

        public BitfieldDataEntry GetBitfieldDataEntry(string name, ulong objIdOfParentClass) {
            // A missing class is logged. The lookup then goes on with null, which
            // GetMemberDataEntry turns into a null result.
            ClassEntryType classType = GetClassEntryTypeByObjId(objIdOfParentClass);
            if (classType == null) {
                Logger.ErrorFormat("GetBitfieldDataEntry for member '{0}': objIdOfParentClass {1} not found!", name, objIdOfParentClass);
            }
            // Bitfields are found the same way as plain members and then narrowed with as, so a
            // plain member with that name yields null.
            return GetMemberDataEntry(name, classType) as BitfieldDataEntry;
        }

        /// <summary>
        /// Creates a bitfield data entry - simple bitfield data type
        /// </summary>
        /// <param name="baseType">type of bit field</param>
        public BitfieldDataEntry CreateBitfieldDataEntry(string bitfieldName, IUdtBaseEntryType parentUdt, IBaseEntryType baseType, uint byteOffset, uint bitOffset, uint bitSize, short addressExtension, bool addressExtensionIsValid) {
            if (baseType == null) {
                throw new System.ArgumentNullException("baseType");
            }
            if (parentUdt == null) {
                throw new System.ArgumentNullException("parentUdt");
            }
            // add unique id
            ulong id = UniqueId();
            BitfieldDataEntry de = new BitfieldDataEntry(id, bitfieldName, baseType, parentUdt, bitOffset, byteOffset, bitSize, addressExtension, addressExtensionIsValid);
            // Bitfield entries share mMemberDataEntries with plain members, which is why Trace
            // lists them under MemberDataEntry.
            mMemberDataEntries.Add(id, de);

            MapIdToObject(id, de);

            return de;
        }


        /// <summary>
        /// Same as the overload above, except that the bitfield is typed by an enum table instead
        /// of a base type.
        /// </summary>
        public BitfieldDataEntry CreateBitfieldDataEntry(string bitfieldName, IUdtBaseEntryType parentUdt, IEnumTable enumType, uint byteOffset, uint bitOffset, uint bitSize, short addressExtension, bool addressExtensionIsValid) {
            if (enumType == null) {
                throw new ArgumentNullException("enumType");
            }
            if (parentUdt == null) {
                throw new ArgumentNullException("parentUdt");
            }
            // add unique id
            ulong id = UniqueId();
            BitfieldDataEntry de = new BitfieldDataEntry(id, bitfieldName, enumType, parentUdt, bitOffset, byteOffset, bitSize, addressExtension, addressExtensionIsValid);
            mMemberDataEntries.Add(id, de);

            MapIdToObject(id, de);

            return de;
        }


        // global data methods

        public IDataEntry GetGlobalDataEntry(string name, ulong objIdParentScope) {
            // Scans only the entries sharing the name and returns the first whose scope id
            // matches, or null.
            return mGlobalDataEntriesDict.GetValuesForKey(name).FirstOrDefault(o => o.Scope.UniqueId == objIdParentScope);
        }
        
        
        public IDataEntry GetGlobalDataEntry(string name) {
            // With several entries of one name in different scopes, this returns the first one the
            // multimap yields, whatever its scope.
            return mGlobalDataEntriesDict.GetValuesForKey(name).FirstOrDefault();
        }

        public IDataEntry GetGlobalDataByAddress(ulong address) {
            // The multimap already groups by address; the filter repeats the comparison on each
            // entry's Address.
            return mGlobalDataEntriesAddressDict.GetValuesForKey(address).FirstOrDefault(o => o.Address == address);
        }


        public DataEntry CreateGlobalDataEntry(string name, IEntryType type, ulong address, IScope parentScope, bool addressIsValid, short addressExtension, bool addressExtensionIsValid) {
            // add unique id
            ulong id = UniqueId();
            DataEntry de = new DataEntry(id, name, type, address, parentScope, addressIsValid, addressExtension, addressExtensionIsValid);
            mGlobalDataEntries.Add(id, de);

            MapIdToObject(id, de);

            // Indexing by name and address after the id makes every global entry reachable through
            // all three indexes. An entry whose addressIsValid is false is still filed under the
            // address passed in.
            mGlobalDataEntriesDict.Add(name, de);
            mGlobalDataEntriesAddressDict.Add(address, de);
            return de;
        }


        // internal types methods

        public  EnumTable GetEnumTable(string tableName, ulong objIdOfScopeParent) {
            // Returns the first enum table matching name and parent id. The underlying type and
            // anonymity are not compared.
            foreach (KeyValuePair<ulong, EnumTable> iter in mEnumTables) {
                // retrieve currently encapsulated symbol(s)
                EnumTable et = iter.Value;

                // verify name of enum table and parent instance id
                if (et.Matches(tableName, objIdOfScopeParent)) {
                    return et;
                }
            }
            return null;
        }

        public EnumTable CreateEnumTable(string enumTableName, IUnderlyingType underlyingType, IScope parentScope, bool anonymous) {
            // add unique id
            ulong id = UniqueId();
            EnumTable et = new EnumTable(id, enumTableName, underlyingType, parentScope, anonymous);
            mEnumTables.Add(id, et);

            MapIdToObject(id, et);

            return et;
        }

        // TypeDef methods

        public  TypedefEntryType GetTypedefEntryType(string aliasName, ulong objIdOfScopeParent) {
            // Typedefs are matched by alias and parent only. One alias in one scope therefore
            // resolves to one typedef, whatever type it refers to.
            foreach (KeyValuePair<ulong, TypedefEntryType> iter in mTypedefs) {
                // retrieve currently encapsulated symbol(s)
                TypedefEntryType sub = iter.Value;

                // verify alias name and parent instance id
                if (sub.Matches(aliasName, objIdOfScopeParent)) {
                    return sub;
                }
            }
            return null;
        }


        public TypedefEntryType CreateTypedefEntryType(string aliasName, IEntryType referencedType, IScope parentScope) {
            // add unique id
            ulong id = UniqueId();
            TypedefEntryType sub = new TypedefEntryType(id, aliasName, referencedType, parentScope);
            mTypedefs.Add(id, sub);

            MapIdToObject(id, sub);

            return sub;
        }


        // bitfield entry type methods

        public  OldBitfieldEntryType GetOldBitfieldEntryType(ulong objIdBaseEntryType, int bitOffset, ulong bitSize, ulong objIdParentScope) {
            foreach (KeyValuePair<ulong, OldBitfieldEntryType> iter in mOldBitfieldEntryTypes) {
                // retrieve currently encapsulated symbol(s)
                OldBitfieldEntryType bft = iter.Value;

                // A bitfield type matches on base type id, bit offset, bit size and parent scope
                // together.
                if (bft.Matches(objIdBaseEntryType, bitOffset, bitSize, objIdParentScope)) {
                    // if same, return instance of existing object

                    return bft;
                }
            }
            return null;
        }

        public OldBitfieldEntryType CreateOldBitfieldEntryType(IBaseEntryType baseEntryType, int bitOffset, ulong bitSize, IScope parentScope) {
            // add unique id
            ulong id = UniqueId();
            OldBitfieldEntryType bitfield = new OldBitfieldEntryType(id, baseEntryType, bitOffset, bitSize, parentScope);

            // map created bit field 
            mOldBitfieldEntryTypes.Add(id, bitfield);

            MapIdToObject(id, bitfield);

            return bitfield;
        }


        // section entry type methods

        public  SectionEntryType GetSectionEntryType(ulong size, ulong objIdOfScopeParent) {
            foreach (KeyValuePair<ulong, SectionEntryType> iter in mSectionEntryTypes) {
                // retrieve currently encapsulated symbol(s)
                SectionEntryType ses = iter.Value;

                // Sections are told apart by size and parent scope alone.
                if (ses.Matches(size, objIdOfScopeParent)) {
                    // if same, return instance of existing object

                    return ses;
                }
            }
            return null;
        }


        public SectionEntryType CreateSectionEntryType(ulong size, IScope parentScope) {
            // add unique id    
            ulong id = UniqueId();
            SectionEntryType ses = new SectionEntryType(id, size, parentScope);
            // map created section entry type
            mSectionEntryTypes.Add(id, ses);

            MapIdToObject(id, ses);

            return ses;
        }

        public Segment GetSegment(string name) {
            Segment segment;
            // Exact name lookup that returns null when the name is absent.
            mSegments.TryGetValue(name, out segment);
            return segment;
        }

        public Segment CreateSegment(string name, ulong address, ulong size) {
            // add unique id
            ulong id = UniqueId();
            Segment segment = new Segment(id, name, address, size);
            // Keyed by name: the id is recorded only in the id array, so TryGetLmrObjectById has
            // to scan segments to find it.
            mSegments.Add(name, segment);

            MapIdToObject(id, segment);

            return segment;
        }

    }  // class DataModel
}  // namespace
