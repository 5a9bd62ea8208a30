using Vector.MCD.LinkMap.DataModel;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    /// <summary>
    /// Names a type uniquely: its plain name while no other type has it, else the name with its scope tags.
    /// </summary>
    public class UniqueTypeNameProvider
    {
        private readonly DataModel.Symbols.DataModel mDataModel;

        public UniqueTypeNameProvider(DataModel.Symbols.DataModel dataModel, IInformationHandler informationHandler)
        {
            mDataModel = dataModel;
        }

        public string GetUniqueNameFor(IEntryType entryType, CompileUnitNameProvider compileUnitNameProvider)
        {
            // A count of 0 or 1 keeps the plain name, so a type missing from the dictionary gets
            // no scope tags. Only a name shared by two or more types gets them.
            if (mDataModel.GetRelevantEntryTypesDict().GetValuesForKey(entryType.Name).Count <= 1)
            {
                return entryType.Name;
            }
            return entryType.Name + ScopeHierarchyProvider.GetScopeHierarchyAsTextFor(entryType.Scope, compileUnitNameProvider);
        }
    }
}
