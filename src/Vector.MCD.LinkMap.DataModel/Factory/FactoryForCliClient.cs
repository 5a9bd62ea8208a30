/*
 * Exposes the symbol data model as a flat API that works on ulong object ids, for callers that
 * cannot hold the model's objects directly. Each public method gets the shared singleton model
 * through DataModel(), turns the given ids into model objects, hands them to the matching Get or
 * Create call on the model, and returns the new or found object's UniqueId. Every miss becomes
 * InvalidObjId (0), or false for the two bool methods. Most Create methods first resolve their
 * parent scope through GetScopeWithId, then any referenced types, and log each missing id before
 * returning. Callers therefore have to build bottom-up: start from GetGlobalNamespace or a created
 * scope, create base types, then the typedefs, arrays, pointers, classes and data that refer to
 * their ids. The class holds only a constant and a static logger, so all state lives in the
 * singleton and separate instances see the same model.
 */
namespace Vector.MCD.LinkMap.DataModel.Factory
{
  using System.Collections.Generic;
  using System.Linq;
  using Vector.MCD.LinkMap.DataModel.Symbols;
  using Vector.MCD.LinkMap.DataModel.Util;

  /// <summary>
  /// Client class for use from Visual C++/CLI
  /// GetXXX functions do not create a new object in case of no hit
  /// CreateXXX functions do not lookup for an already existing object
  /// All function with factory semantics require the objId of a scope object (parent) or require
  /// valid objects to exist (like entry types or segments)
  /// </summary>
  public class FactoryForCliClient
  {

    /// <summary>
    /// Returned for every lookup miss and every failed creation. CreatePointerEntryType,
    /// CreateTypedefEntryType and CreateFunctionType also read this value as an argument meaning
    /// "no type": they skip the lookup and pass null to the model.
    /// </summary>
    const ulong InvalidObjId = 0;

    /// <summary>
    /// Fetches the singleton again on every call instead of caching it, so each method works on
    /// whatever instance GetSingleton returns at that moment.
    /// </summary>
    private DataModel DataModel()
    {
      return Symbols.DataModel.GetSingleton();
    }

    /// <summary>
    /// Forwards the flag to the model unchanged; nothing in this class reads it.
    /// </summary>
    public void SetTransformed(bool transformedDataModel)
    {
      DataModel().SetTransformed(transformedDataModel);
    }

    /// <summary>
    /// Passes the raw parent scope id to the model for matching. A miss returns 0 and creates
    /// nothing, so callers pair this with CreateBaseEntryType when they want get-or-create
    /// behaviour.
    /// </summary>
    public ulong GetBaseEntryType(BasicTypes basicType, ulong objIdOfParentScope)
    {
      var lmrObject = DataModel().GetBaseEntryType(basicType, objIdOfParentScope);
      
      return lmrObject == null ? InvalidObjId : lmrObject.UniqueId;
    }

    /// <summary>
    /// The parent scope is resolved before the model is touched, so an unknown scope id is logged
    /// with the method name as hint and yields 0 without any side effect.
    /// </summary>
    public ulong CreateBaseEntryType(BasicTypes basicType, ulong size, ulong objIdOfParentScope)
    {
      IScope parentScope = this.GetScopeWithId(objIdOfParentScope, "CreateBaseEntryType");
      if (parentScope == null)
      {
        return InvalidObjId;
      }

      IEntryType createdType = DataModel().CreateBaseEntryType(basicType, size, parentScope);
      
      return createdType == null ? InvalidObjId : createdType.UniqueId;
    }
    
    /// <summary>
    /// Lookup keyed by size and parent scope id; no logging on a miss.
    /// </summary>
    public ulong GetUnknownEntryType(ulong sizeOfUnknownType, ulong objIdOfParentScope)
    {
      var unknownEntryType = DataModel().GetUnknownEntryType(sizeOfUnknownType, objIdOfParentScope);
      
      return unknownEntryType == null ? InvalidObjId : unknownEntryType.UniqueId;
    }
    /// <summary>
    /// Same scope-first pattern as CreateBaseEntryType; the size is passed through unchecked, so
    /// zero is forwarded as is.
    /// </summary>
    public ulong CreateUnknownEntryType(ulong sizeOfUnknownType, ulong objIdOfParentScope)
    {
      IScope parentScope = this.GetScopeWithId(objIdOfParentScope, "CreateUnknownEntryType");
      if (parentScope == null)
      {
        return InvalidObjId;
      }
      
      var unknownEntryType = DataModel().CreateUnknownEntryType(sizeOfUnknownType, parentScope);
      
      return unknownEntryType == null ? InvalidObjId : unknownEntryType.UniqueId;
    }
    
    /// <summary>
    /// The dimension array and element type id go to the model unresolved, so matching an existing
    /// array type is decided entirely by the model.
    /// </summary>
    public ulong GetArrayEntryType(uint[] arrDimensionSizes, ulong entryTypeObjId, ulong objIdOfParentScope)
    {
      var lmrObject = DataModel().GetArrayEntryType(arrDimensionSizes, entryTypeObjId, objIdOfParentScope);

      return lmrObject == null ? InvalidObjId : lmrObject.UniqueId;
    }

    /// <summary>
    /// arraySize is forwarded exactly as given and is not derived here from dimensionSizes or the
    /// element size. The caller supplies both, for example dimensionSizes {3, 4} together with
    /// whatever total the caller computed.
    /// </summary>
    public ulong CreateArrayEntryType(uint[] dimensionSizes, ulong typeOfArrayElementsObjId, ulong arraySize, ulong objIdOfScope)
    {
      IScope scopeInDataModel = this.GetScopeWithId(objIdOfScope, "CreateArrayEntryType");
      if (scopeInDataModel == null)
      {
        return InvalidObjId;
      }
      
      // Unlike the pointer and typedef paths there is no special case for id 0 here, so the
      // element type id must name an existing entry type.
      IEntryType typeOfArrayElements = DataModel().GetEntryTypeById(typeOfArrayElementsObjId);
      if (typeOfArrayElements == null)
      {
        Logger.ErrorFormat("CreateArrayEntryType: typeOfArrayElementsObjId {0} not found!", typeOfArrayElementsObjId);
        return InvalidObjId;
      }

      // Only runs after both the scope and the element type have been found; a null from the model
      // is logged below as well, so the caller's 0 always comes with a log line on this path.
      var result = DataModel().CreateArrayEntryType(dimensionSizes, typeOfArrayElements, arraySize, scopeInDataModel);

      if (result == null)
      {
         Logger.ErrorFormat("GetArrayEntryType: CreateArrayEntryType for typeOfArrayElementsObjId {0} failed!", typeOfArrayElementsObjId);
        return InvalidObjId;
      }
      
      return result.UniqueId;
    }

    /// <summary>
    /// ptrSize is forwarded untouched. A pointee id of 0 is accepted and produces a pointer whose
    /// target type is null.
    /// </summary>
    public ulong CreatePointerEntryType(ulong entryTypeObjId, ulong ptrSize, ulong objIdParentScope)
    {
      IScope scope = this.GetScopeWithId(objIdParentScope, "CreatePointerEntryType");
      if (scope == null)
      {
        return InvalidObjId;
      }

      IEntryType type = null;

      // A non-zero id that cannot be found is an error, while 0 deliberately skips the lookup;
      // this is how the caller asks for a pointer without a known target type.
      if (entryTypeObjId != InvalidObjId)
      {
        type = DataModel().GetEntryTypeById(entryTypeObjId);
        if (type == null)
        {
          Logger.ErrorFormat("CreatePointerEntryType: entryTypeObjId {0} not found!", entryTypeObjId);
          return InvalidObjId;
        }
      }

      var pointerEntryType = DataModel().CreatePointerEntryType(type, ptrSize, scope);
      return pointerEntryType.UniqueId;
    }

    /// <summary>
    /// Name lookup inside the parent given by id; anonymous classes created with a name can only be
    /// found here if the model matches them by that name.
    /// </summary>
    public ulong GetClassEntryType(string className, ulong objIdOfParent)
    {
      var classtype = DataModel().GetClassEntryType(className, objIdOfParent);

      return classtype == null ? InvalidObjId : classtype.UniqueId;
    }

    /// <summary>
    /// Base classes are attached afterwards through AddBaseClass, which needs both the derived and
    /// the base class ids, so both classes have to be created before their inheritance is recorded.
    /// </summary>
    public ulong CreateClassEntryType(string className, uint classSize, ulong objIdOfParent, List<ulong> objIdsOfInheritances, bool anonymous, bool isStruct)
    {
      IScope parentScope = this.GetScopeWithId(objIdOfParent, "CreateClassEntryType");
      if (parentScope == null)
      {
        return InvalidObjId;
      }

      var classEntryType = DataModel().CreateClassEntryType(className, classSize, parentScope, anonymous, isStruct);

      return classEntryType == null ? InvalidObjId : classEntryType.UniqueId;
    }
    
    /// <summary>
    /// A missing class id returns 0 here without logging, unlike the Create variant.
    /// </summary>
    public ulong GetMemberData(string memberDataName, ulong objIdOfParentClass)
    {
      var classEntryType = DataModel().GetClassEntryTypeByObjId(objIdOfParentClass);
      if (classEntryType == null)
        return InvalidObjId;

      // List.Find returns the first member whose name matches exactly, or null when none matches
      // or the list is empty.
      var memberData = classEntryType.DataMembers.Find(
        delegate(IMemberDataEntry x)
        {
          return x.Name == memberDataName;
        });
      
      // The is-test is false for null and for any member that is not a MemberDataEntry, so only
      // MemberDataEntry instances produce an id.
      return memberData is MemberDataEntry ? (memberData as MemberDataEntry).UniqueId : InvalidObjId;
    }

    /// <summary>
    /// Non-static member: its position is the byteOffset inside the parent class. The address
    /// extension travels together with its validity flag, so the value is only given meaning by the
    /// flag.
    /// </summary>
    public ulong CreateMemberData(string memberName, ulong objIdOfMemberType, ulong objIdOfParentClass, uint byteOffset, short addressExtension, bool addressExtensionIsValid)
    {
      var classEntryType = DataModel().GetClassEntryTypeByObjId(objIdOfParentClass);
      if (classEntryType == null)
      {
        Logger.ErrorFormat("CreateMemberData: Can't find ClassEntryType for objIdOfParentClass {0} ", (objIdOfParentClass));
        return InvalidObjId;
      }

      // The member type must already exist; there is no id-0 shortcut, so forward-referenced
      // member types must be created first.
      IEntryType typeOfMember = DataModel().GetEntryTypeById(objIdOfMemberType);
      if (typeOfMember == null)
      {
        Logger.ErrorFormat("CreateMemberData: Can't find typeOfMember for objIdOfMemberType {0} ", (objIdOfMemberType));
        return InvalidObjId;
      }

      var memberDataEntry = DataModel().CreateMemberDataEntry(memberName, typeOfMember, classEntryType, byteOffset, addressExtension, addressExtensionIsValid);

      if (memberDataEntry != null)
        return memberDataEntry.UniqueId;
      
      return InvalidObjId;
    }

    /// <summary>
    /// Static member: carries an absolute address plus a validity flag instead of a byte offset
    /// into the class.
    /// </summary>
    public ulong CreateMemberStaticData(string memberName, ulong objIdOfMemberType, ulong objIdOfParentClass, ulong address, bool addressIsValid, short addressExtension, bool addressExtensionIsValid)
    {
      var classEntryType = DataModel().GetClassEntryTypeByObjId(objIdOfParentClass);
      if (classEntryType == null)
      {
        Logger.ErrorFormat("CreateMemberStaticData: Can't find ClassEntryType for objIdOfParentClass {0} ", (objIdOfParentClass));
        return InvalidObjId;
      }

      IEntryType typeOfMember = DataModel().GetEntryTypeById(objIdOfMemberType);
      if (typeOfMember == null)
      {
        Logger.ErrorFormat("CreateMemberStaticData: Can't find typeOfMember for objIdOfMemberType {0} ", (objIdOfMemberType));
        return InvalidObjId;
      }
      
      var memberStaticDataEntry = DataModel().CreateMemberStaticDataEntry(memberName, typeOfMember, classEntryType, address, addressIsValid, addressExtension, addressExtensionIsValid);

      if (memberStaticDataEntry != null)
        return memberStaticDataEntry.UniqueId;

      return InvalidObjId;
    }

    /// <summary>
    /// Returns true both when the base class is newly added and when it was already present. It
    /// returns false only when either id fails to resolve to a class entry type.
    /// </summary>
    public bool AddBaseClass(ulong objIdOfClass, ulong objIdOfBaseClass, uint byteOffset)
    {
      var classEntryType = DataModel().GetClassEntryTypeByObjId(objIdOfClass);
      if (classEntryType == null)
      {
        Logger.ErrorFormat("AddBaseClass: Can't find ClassEntryType for objIdOfClass {0} ", (objIdOfClass));
        return false;
      }

      // Find baseclass
      var baseClass = DataModel().GetClassEntryTypeByObjId(objIdOfBaseClass);
      if (baseClass == null)
      {
        Logger.ErrorFormat("AddBaseClass: Can't find baseClass for objIdOfBaseClass {0} ", (objIdOfBaseClass));
        return false;
      }

      // Add baseclass to our class
      var alreadyExists = (null != classEntryType.BaseClasses.Find(delegate(BaseClassInfo x) { return x.BaseClass.UniqueId == objIdOfBaseClass; }));
      if (alreadyExists)
      {
        return true;
      }

      classEntryType.AddBaseClass(baseClass, byteOffset);

      return true;
    }

    /// <summary>
    /// The parent is resolved through GetUdt rather than the class or union lookups, so one entry
    /// point serves either container. The bitfield's type must resolve, after stripping typedefs,
    /// to a base entry type or an enum table.
    /// </summary>
    public ulong CreateBitfieldInUdt(string bitfieldName, ulong objIdOfBitfieldType, ulong objIdOfParentUdt, uint byteOffset, uint bitOffset, uint bitSize, short addressExtension, bool addressExtensionIsValid)
    {
      var udt = DataModel().GetUdt(objIdOfParentUdt);
      if (udt == null)
      {
        Logger.ErrorFormat("CreateBitfieldInUdt: Can't find parentUdt for objIdOfParentUdt {0} ", (objIdOfParentUdt));
        return InvalidObjId;
      }
      IEntryType typeOfBitfield = DataModel().GetEntryTypeById(objIdOfBitfieldType);

      if (typeOfBitfield == null)
      {
        Logger.ErrorFormat("CreateBitfieldInUdt: Can't find typeOfBitfield for objIdOfBitfieldType {0}", (objIdOfBitfieldType));
        return InvalidObjId;
      }

      ulong result = InvalidObjId;

      // Typedef chains are unwrapped first, so a bitfield declared through an alias, such as a
      // typedef of a typedef of an unsigned integer, is created on the underlying base type.
      if (typeOfBitfield is ITypedef)
      {
        typeOfBitfield = GetFinalTypeOfTypeDef(typeOfBitfield as ITypedef);
      }

      // Both casts use "as", so each yields null on mismatch; if a type satisfies both, the
      // base-type branch below takes precedence.
      var baseType = typeOfBitfield as IBaseEntryType;
      var enumTable = typeOfBitfield as IEnumTable;

      // Classes, arrays, pointers and other kinds end here, as does a typedef chain that ends in
      // null.
      if (baseType == null && enumTable == null)
      {
        Logger.ErrorFormat("CreateBitfieldInUdt: Can't determine baseType (cast failed)");
        return InvalidObjId;
      }

      BitfieldDataEntry be;

      // The two model overloads differ only in whether the bitfield's storage type is a base type
      // or an enum table.
      if (baseType != null)
      {
        be = DataModel().CreateBitfieldDataEntry(bitfieldName, udt, baseType, byteOffset, bitOffset, bitSize, addressExtension, addressExtensionIsValid);
      }
      else
      {
        be = DataModel().CreateBitfieldDataEntry(bitfieldName, udt, enumTable, byteOffset, bitOffset, bitSize, addressExtension, addressExtensionIsValid);
      }

      result = (be != null) ? be.UniqueId : InvalidObjId;

      return result;
    }

    /// <summary>
    /// Follows RefType until the current type is no longer a typedef. If some typedef in the chain
    /// has a null RefType, for example one created by CreateTypedefEntryType with id 0, the loop
    /// stops on null and returns null.
    /// </summary>
    private IEntryType GetFinalTypeOfTypeDef(ITypedef typedefType)
    {
      var type = (typedefType as ITypedef).RefType;
      while (true)
      {
        if (!(type is ITypedef))
          break;
        type = (type as ITypedef).RefType;
      }

      return type;
    }

    /// <summary>
    /// Name lookup within the parent id; a miss returns 0 without logging.
    /// </summary>
    public ulong GetUnionEntryType(string unionName, ulong objIdOfParent)
    {
      var unionEntryType = DataModel().GetUnionEntryType(unionName, objIdOfParent);
      
      return unionEntryType == null ? InvalidObjId : unionEntryType.UniqueId;
    }

    /// <summary>
    /// Same scope-first pattern as CreateClassEntryType, without the struct flag.
    /// </summary>
    public ulong CreateUnionEntryType(string unionName, uint unionSize, ulong objIdOfParent, bool anonymous)
    {
      IScope parentScope = this.GetScopeWithId(objIdOfParent, "CreateUnionEntryType");
      if (parentScope == null)
      {
        return InvalidObjId;
      }
      
      var unionEntryType = DataModel().CreateUnionEntryType(unionName, unionSize, parentScope, anonymous);
      
      return unionEntryType == null ? InvalidObjId : unionEntryType.UniqueId;
    }
    /// <summary>
    /// Unlike GetMemberData, any member type that matches by name is accepted, not only
    /// MemberDataEntry instances.
    /// </summary>
    public ulong GetUnionMemberData(string memberDataName, ulong objIdOfParentUnion)
    {
      var unionEntryType = DataModel().GetUnionEntryTypeByObjId(objIdOfParentUnion);
      if (unionEntryType == null)
      {
        return InvalidObjId;
      }
      
      var memberData = unionEntryType.DataMembers.Find(x => x.Name == memberDataName);
      
      return memberData == null ? InvalidObjId : memberData.UniqueId;
    }
    
    /// <summary>
    /// Union members reuse the same CreateMemberDataEntry used for class members, with the union
    /// passed as the parent. The byteOffset comes from the caller and is not forced to 0.
    /// </summary>
    public ulong CreateUnionMemberData(string memberName, ulong objIdOfMemberType, ulong objIdOfParentUnion, uint byteOffset,
                                       short addressExtension, bool addressExtensionIsValid)
    {
      var unionEntryType = DataModel().GetUnionEntryTypeByObjId(objIdOfParentUnion);
      if (unionEntryType == null)
      {
        Logger.ErrorFormat("CreateUnionMemberData: Can't find parentUnion for objIdOfParentUnion {0} ", (objIdOfParentUnion));
        return InvalidObjId;
      }

      IEntryType typeOfMember = DataModel().GetEntryTypeById(objIdOfMemberType);
      if (typeOfMember == null)
      {
        Logger.ErrorFormat("CreateUnionMemberData: Can't find typeOfMember for objIdOfMemberType {0} ", (objIdOfMemberType));
        return InvalidObjId;
      }

      var memberDataEntry = DataModel().CreateMemberDataEntry(memberName, typeOfMember, unionEntryType, byteOffset, addressExtension,
                                                              addressExtensionIsValid);

      return memberDataEntry == null ? InvalidObjId : memberDataEntry.UniqueId;
    }

    /// <summary>
    /// Looks up a bitfield modelled as its own entry type, keyed by base type id, bit position, bit
    /// width and scope id.
    /// </summary>
    public ulong GetOldBitfieldEntryType(ulong objIdBaseEntryType, int bitOffset, ulong bitSize, ulong objIdParentScope)
    {
      var basicEntryType = DataModel().GetOldBitfieldEntryType(objIdBaseEntryType, bitOffset, bitSize, objIdParentScope);

      return basicEntryType == null ? InvalidObjId : basicEntryType.UniqueId;
    }

    /// <summary>
    /// Scope first, then the base type by id; the bit offset is a signed int while the bit size is
    /// unsigned.
    /// </summary>
    public ulong CreateOldBitfieldEntryType(ulong objIdBaseEntryType, int bitOffset, ulong bitSize, ulong objIdParentScope)
    {
      IScope parentScope = this.GetScopeWithId(objIdParentScope, "CreateOldBitfieldEntryType");
      if (parentScope == null)
      {
        // GetScopeWithId reports an error already
        return InvalidObjId;
      }
      
      var entryBaseType = DataModel().GetBaseEntryTypeByObjId(objIdBaseEntryType);
      var basicEntryType = DataModel().CreateOldBitfieldEntryType(entryBaseType, bitOffset, bitSize, parentScope);
      
      return basicEntryType == null ? InvalidObjId : basicEntryType.UniqueId;
    }

    /// <summary>
    /// Section types are keyed only by size and parent scope id.
    /// </summary>
    public ulong GetSectionEntryType(ulong size, ulong objIdParentScope)
    {
      var sectionEntryType = DataModel().GetSectionEntryType(size, objIdParentScope);
      
      return sectionEntryType == null ? InvalidObjId : sectionEntryType.UniqueId;
    }

    /// <summary>
    /// Same scope-first pattern; size is forwarded as is.
    /// </summary>
    public ulong CreateSectionEntryType(ulong size, ulong objIdParentScope)
    {
      IScope parentScope = this.GetScopeWithId(objIdParentScope, "CreateSectionEntryType");
      if (parentScope == null)
      {
        // GetScopeWithId reports an error already
        return InvalidObjId;
      }
      
      var sectionEntryType = DataModel().CreateSectionEntryType(size, parentScope);
      
      return sectionEntryType == null ? InvalidObjId : sectionEntryType.UniqueId;
    }

    /// <summary>
    /// Enum tables are looked up by name within the parent scope id.
    /// </summary>
    public ulong GetEnumTable(string tableName, ulong objIdOfScopeParent)
    {
      var enumeration = DataModel().GetEnumTable(tableName, objIdOfScopeParent);
      
      return enumeration == null ? InvalidObjId : enumeration.UniqueId;
    }

    /// <summary>
    /// An unknown underlying type id returns 0 without logging, whereas an unknown scope is logged
    /// by GetScopeWithId.
    /// </summary>
    public ulong CreateEnumTable(string tableName, ulong objIdOfUnderlyingType, ulong objIdOfScopeParent, bool anonymous)
    {
      IScope parentScope = this.GetScopeWithId(objIdOfScopeParent, "CreateEnumTable");
      if (parentScope == null)
      {
        return InvalidObjId;
      }
      
      // Despite its name, this variable holds the underlying integer type resolved from
      // objIdOfUnderlyingType, not the enumeration being created.
      IUnderlyingType createdEnumeration = DataModel().GetUnderlyingTypeByObjId(objIdOfUnderlyingType);

      if (createdEnumeration != null)
      {
        var result = DataModel().CreateEnumTable(tableName, createdEnumeration, parentScope, anonymous);

        return result == null ? InvalidObjId : result.UniqueId;
      }

      return InvalidObjId;
    }

    /// <summary>
    /// The id must resolve to an EnumTable instance. Any other IEnumTable implementation, or any
    /// other entry type, returns false. An id that is missing altogether logs both messages before
    /// returning false.
    /// </summary>
    public bool AddEnumDescriptionToEnumTable(ulong objIdOfEnumTable, int enumValue, string enumText)
    {
      var enumTable = DataModel().GetEntryTypeById(objIdOfEnumTable) as IEnumTable;
      if (enumTable == null)
      {
        Logger.ErrorFormat("AddEnumDescriptionToEnumTable: Failed to acquire IEnumTable from objIdOfEnumTable {0}", objIdOfEnumTable);
      }
      var realtable = enumTable as EnumTable;
      if (realtable == null)
      {
        Logger.ErrorFormat("AddEnumDescriptionToEnumTable: Failed to acquire EnumTable from objIdOfEnumTable {0}", objIdOfEnumTable);
      }
      if (realtable != null)
      {
        // Text comes first and the value second in AddValuePair; how a repeated value or text is
        // handled is left to EnumTable.
        realtable.AddValuePair(enumText, enumValue);
        return true;
      }

      return false;
    }
    
    /// <summary>
    /// Global data can be found three ways: by name within a scope, by name across the model, or by
    /// address.
    /// </summary>
    public ulong GetGlobalData(string symName, ulong objIdParentScope)
    {
      var globalDataEntry = DataModel().GetGlobalDataEntry(symName, objIdParentScope);
      
      return globalDataEntry == null ? InvalidObjId : globalDataEntry.UniqueId;
    }

    public ulong GetGlobalData(string symName)
    {
      var globalDataEntry = DataModel().GetGlobalDataEntry(symName);
      
      return globalDataEntry == null ? InvalidObjId : globalDataEntry.UniqueId;
    }

    public ulong GetGlobalDataByAddress(ulong address)
    {
      var globalDataEntry = DataModel().GetGlobalDataByAddress(address);
      
      return globalDataEntry == null ? InvalidObjId : globalDataEntry.UniqueId;
    }
    
    /// <summary>
    /// The address is forwarded with its validity flag, so an entry whose address is not yet known
    /// can still be created and found by name.
    /// </summary>
    public ulong CreateGlobalData(string symName, ulong objIdOfSymType, ulong address, ulong objIdParentScope,
                                  bool addressIsValid, short addressExtension, bool addressExtensionIsValid)
    {
      IScope parentScope = this.GetScopeWithId(objIdParentScope, "CreateGlobalData");
      if (parentScope == null)
      {
        return InvalidObjId;
      }

      IEntryType symbolType = DataModel().GetEntryTypeById(objIdOfSymType);
      if (symbolType == null)
      {
        Logger.ErrorFormat("CreateGlobalData: objIdOfSymType {0} not found!", objIdOfSymType);
        return InvalidObjId;
      }
      
      var globalDataEntry = DataModel().CreateGlobalDataEntry(symName, symbolType, address, parentScope, addressIsValid, addressExtension, addressExtensionIsValid);

      return globalDataEntry == null ? InvalidObjId : globalDataEntry.UniqueId;
    }

    public ulong GetNamespace(string namespaceName, ulong objIdOfParentScope)
    {
      var lmrObject = DataModel().GetNamespace(namespaceName, objIdOfParentScope);
      
      return lmrObject == null ? InvalidObjId : lmrObject.UniqueId;
    }

    /// <summary>
    /// Resolves the scope with GetScopeById directly and logs its own message instead of going
    /// through GetScopeWithId; the effect on a miss is the same, a log line and 0.
    /// </summary>
    public ulong CreateNamespace(string namespaceName, ulong objIdOfParentScope)
    {
      var parentScope = DataModel().GetScopeById(objIdOfParentScope);
      if (parentScope == null)
      {
        Logger.ErrorFormat("CreateNamespace: objIdOfParentScope {0} not found!", objIdOfParentScope);
        return InvalidObjId;
      }

      var namespaceObject = DataModel().CreateNamespace(namespaceName, parentScope);
      
      return namespaceObject == null ? InvalidObjId : namespaceObject.UniqueId;
    }
    
    /// <summary>
    /// The root namespace's id is the starting parent for the first namespaces, types and data a
    /// caller creates.
    /// </summary>
    public ulong GetGlobalNamespace()
    {
      var globalNamespace = DataModel().GetGlobalNamespace();
      
      return globalNamespace.UniqueId;
    }

    public ulong GetBlockScope(string blockScopeIdentifier, ulong objIdParentScope)
    {
      var lmrObject = DataModel().GetBlockScope(blockScopeIdentifier, objIdParentScope);
      
      return lmrObject == null ? InvalidObjId : lmrObject.UniqueId;
    }

    /// <summary>
    /// Mirrors CreateNamespace: a direct scope lookup with its own error text.
    /// </summary>
    public ulong CreateBlockScope(string blockScopeIdentifier, ulong objIdParentScope)
    {
      var parentScope = DataModel().GetScopeById(objIdParentScope);
      if (parentScope == null)
      {
        Logger.ErrorFormat("CreateBlockScope: objIdParentScope {0} not found!", objIdParentScope);
        return InvalidObjId;
      }

      var blockScope = DataModel().CreateBlockScope(blockScopeIdentifier, parentScope);
      
      return blockScope == null ? InvalidObjId : blockScope.UniqueId;
    }

    /// <summary>
    /// Get-or-create by file name. The first call creates the unit; a later call with the same name
    /// returns the existing id whenever the model's lookup finds it. A log line appears only when
    /// both the lookup and the creation come back null.
    /// </summary>
    public ulong GetOrCreateCompileUnit(string fileName)
    {
      ICompileUnit compileUnit = DataModel().GetCompileUnit(fileName);
      if (compileUnit == null)
      {
        // Create if not found
        compileUnit = DataModel().CreateCompileUnit(fileName);
      }

      if (compileUnit == null)
      {
        Logger.ErrorFormat("GetOrCreateCompileUnit: Compile unit {0} not found/created !", fileName);
      }

      return compileUnit == null ? InvalidObjId : compileUnit.UniqueId;
    }

    public ulong GetCompileUnit(string fileName)
    {
      var compileUnit = DataModel().GetCompileUnit(fileName);

      return compileUnit == null ? InvalidObjId : compileUnit.UniqueId;
    }

    /// <summary>
    /// No lookup is done here first, so a repeat call with the same file name is passed straight to
    /// the model's creation.
    /// </summary>
    public ulong CreateCompileUnit(string fileName)
    {
      var compileUnit = DataModel().CreateCompileUnit(fileName);

      return compileUnit == null ? InvalidObjId : compileUnit.UniqueId;
    }

    public ulong GetFunction(string name, ulong objIdFunctionType, ulong objIdOfParentScope)
    {
      var function = DataModel().GetFunction(name, objIdFunctionType, objIdOfParentScope);

      return function == null ? InvalidObjId : function.UniqueId;
    }
    
    /// <summary>
    /// Resolves the scope, then the function type through GetFunctionType; a missing function type
    /// returns 0 without a log line.
    /// </summary>
    public ulong CreateFunction(string name, ulong objIdFunctionType, ulong objIdOfParentScope, bool anonymous)
    {
      IScope parentScope = this.GetScopeWithId(objIdOfParentScope, "CreateFunction");
      if (parentScope == null)
      {
        return InvalidObjId;
      }

      FunctionType type = DataModel().GetFunctionType(objIdFunctionType);
      if (type == null)
      {
        return InvalidObjId;
      }

      var function = DataModel().CreateFunction(name, type, parentScope, anonymous);

      return function == null ? InvalidObjId : function.UniqueId;
    }

    /// <summary>
    /// The compile unit is resolved before the scope, so an unknown compile unit id returns 0
    /// silently even when the scope id is also wrong.
    /// </summary>
    public ulong CreateFunction(string name, ulong objIdFunctionType, ulong objIdOfParentScope, ulong objIdCompileUnit, bool anonymous)
    {
      ICompileUnit compileUnit = DataModel().GetCompileUnitByObjId(objIdCompileUnit);
      if (compileUnit == null)
      {
        return InvalidObjId;
      }

      IScope parentScope = this.GetScopeWithId(objIdOfParentScope, "CreateFunction");
      if (parentScope == null)
      {
        return InvalidObjId;
      }

      FunctionType type = DataModel().GetFunctionType(objIdFunctionType);
      if (type == null)
      {
        return InvalidObjId;
      }

      var function = DataModel().CreateFunction(name, type, parentScope, compileUnit, anonymous);

      return function == null ? InvalidObjId : function.UniqueId;
    }

    /// <summary>
    /// Overload without a function type: only the scope is required.
    /// </summary>
    public ulong CreateFunction(string name, ulong objIdOfParent, bool anonymous)
    {
      IScope parentScope = this.GetScopeWithId(objIdOfParent, "CreateFunction");
      if (parentScope == null)
      {
        return InvalidObjId;
      }
      
      var function = DataModel().CreateFunction(name, parentScope, anonymous);

      return function == null ? InvalidObjId : function.UniqueId;
    }

    /// <summary>
    /// Passes the return type id and the ordered parameter id list to the model unresolved for
    /// matching.
    /// </summary>
    public ulong GetFunctionType(ulong objIdOfReturnType, List<ulong> objIdsOfParameterTypes, ulong objIdOfParentScope)
    {
      var functionType = DataModel().GetFunctionType(objIdOfReturnType, objIdsOfParameterTypes, objIdOfParentScope);

      return functionType == null ? InvalidObjId : functionType.UniqueId;
    }

    public ulong CreateFunctionType(ulong objIdOfReturnType, List<ulong> objIdsOfParameterTypes, ulong objIdOfParentScope)
    {
      // The scope resolved here goes straight to the model; a lookup miss has already been logged
      // by GetScopeWithId.
      IScope parentScope = this.GetScopeWithId(objIdOfParentScope, "CreateFunctionType");

      // A return type id of 0 means no return type and becomes null without a lookup; a non-zero
      // unknown id also becomes null here.
      IEntryType returnType = (objIdOfReturnType != InvalidObjId) ? DataModel().GetEntryTypeById(objIdOfReturnType) : null;

      // Find all types of parameters
      var typeOfParameter = new List<IEntryType>();
      // Parameter ids are resolved in list order, so the model receives parameter types in the
      // same order. An empty list gives a function type with no parameters.
      foreach (var parameter in objIdsOfParameterTypes)
      {
        var x = DataModel().GetEntryTypeById(parameter);
        typeOfParameter.Add(x);
        // The first unresolved parameter id stops creation and returns 0; the partly filled list
        // is discarded.
        if (x == null)
        {
          Logger.ErrorFormat("CreateFunctionType: Can't find typeOfParameter for objId {0} ", (parameter));
          return InvalidObjId;
        }
      }

      var functionType = DataModel().CreateFunctionType(returnType, typeOfParameter, parentScope);
      if (functionType == null)
      {
        return InvalidObjId;
      }

      return functionType.UniqueId;
    }

    public ulong GetTypedefEntryType(string aliasName, ulong objIdOfParentScope)
    {
      var baseEntryType = DataModel().GetTypedefEntryType(aliasName, objIdOfParentScope);
      
      return baseEntryType == null ? InvalidObjId : baseEntryType.UniqueId;
    }

    /// <summary>
    /// An alias with referenced id 0 is created with a null referenced type, which
    /// GetFinalTypeOfTypeDef later resolves to null.
    /// </summary>
    public ulong CreateTypedefEntryType(string aliasName, ulong objIdReferencedType, ulong objIdOfParentScope)
    {
      IScope parentScope = this.GetScopeWithId(objIdOfParentScope, "CreateTypedefEntryType");
      if (parentScope == null)
      {
        return InvalidObjId;
      }
      
      IEntryType referencedType = null;

      // Only a non-zero referenced id that cannot be found is treated as an error.
      if (objIdReferencedType != InvalidObjId)
      {
        referencedType = DataModel().GetEntryTypeById(objIdReferencedType);
        if (referencedType == null)
        {
          Logger.ErrorFormat("CreateTypedefEntryType: objIdReferencedType {0} not found!", objIdReferencedType);
          return InvalidObjId;
        }
      }
      
      var typedefEntryType = DataModel().CreateTypedefEntryType(aliasName, referencedType, parentScope);
      
      return typedefEntryType == null ? InvalidObjId : typedefEntryType.UniqueId;
    }

    /// <summary>
    /// Segments are global: looked up by name only, with no scope.
    /// </summary>
    public ulong GetSegment(string segmentName)
    {
      var segment = DataModel().GetSegment(segmentName);

      return segment == null ? InvalidObjId : segment.UniqueId;
    }

    /// <summary>
    /// Address and size are forwarded unchecked and no scope is required, so segments can be
    /// created before any namespace exists.
    /// </summary>
    public ulong CreateSegment(string name, ulong address, ulong size)
    {
      var segment = DataModel().CreateSegment(name, address, size);

      return segment == null ? InvalidObjId : segment.UniqueId;
    }

    /// <summary>
    /// Helper
    /// </summary>
    /// <param name="scopeId"></param>
    /// <param name="hint"></param>
    /// <returns></returns>
    private IScope GetScopeWithId(ulong scopeId, string hint)
    {
      // The hint is the caller's method name, placed in the log so a missing scope id can be
      // traced to the call that used it.
      IScope scope = DataModel().GetScopeById(scopeId);
      if (scope == null)
      {
        Logger.ErrorFormat("Can't find Scope with ID {0} [{1}] ", scopeId, hint);
      }
      return scope;
    }
    
    /// <summary>
    /// The logger used to log messages.
    /// </summary>
    static readonly log4net.ILog Logger = log4net.LogManager.GetLogger("Vector.MCD.LinkMap.DataModel.Factory");
  }
}
