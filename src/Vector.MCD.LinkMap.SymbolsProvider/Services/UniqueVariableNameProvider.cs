using Vector.MCD.LinkMap.DataModel;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    /// <summary>
    /// Names a variable uniquely: its plain name while no other top-level variable has it, else the name with its scope tags.
    /// </summary>
    public class UniqueVariableNameProvider
    {
        private readonly DataModel.Symbols.DataModel mDataModel;

        public UniqueVariableNameProvider(DataModel.Symbols.DataModel dataModel, IInformationHandler informationHandler)
        {
            mDataModel = dataModel;
        }

        public string GetUniqueNameFor(IDataEntry variable, CompileUnitNameProvider compileUnitNameProvider)
        {
            // Only top-level entries are counted. A name shared just with nested entries stays
            // plain, and a count of 0 keeps the plain name too.
            if (mDataModel.GetTopLevelEntriesDict().GetValuesForKey(variable.Name).Count <= 1)
            {
                return variable.Name;
            }
            return variable.Name + ScopeHierarchyProvider.GetScopeHierarchyAsTextFor(variable.Scope, compileUnitNameProvider);
        }
    }
}
