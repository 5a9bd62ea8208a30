/*
 * Exposes a symbol data model to callers. Most queries pass straight through to the wrapped model,
 * while name-related queries go to helper services built once in the constructor over the same
 * model and information handler. The compile-unit name provider is shared by the unique-name and
 * scope-text queries, so all of them render compile units the same way. Regex queries either
 * filter locally or go through the query optimizer, and the namespace list comes from splitting
 * global variable names on "::".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;
using Vector.MCD.LinkMap.SymbolsProvider.Services;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
    public class SymbolsProvider : ISymbolsProvider
    {
        private readonly DataModel.Symbols.DataModel mDataModel;
        private readonly QueryOptimizer mQueryOptimizer;
        private readonly CompileUnitNameProvider mCompileUnitNameProvider;
        private readonly UniqueVariableNameProvider mUniqueVariableNameProvider;
        private readonly UniqueTypeNameProvider mUniqueTypeNameProvider;

        public SymbolsProvider(DataModel.Symbols.DataModel dataModel, IInformationHandler informationHandler)
        {
            mDataModel = dataModel;

            // Each helper gets the same model and information handler, so all answers describe one
            // symbol set. The fields are readonly, so switching to another model means building a
            // new provider.
            mQueryOptimizer = new QueryOptimizer(mDataModel, informationHandler);
            mCompileUnitNameProvider = new CompileUnitNameProvider(mDataModel, informationHandler);
            mUniqueVariableNameProvider = new UniqueVariableNameProvider(mDataModel, informationHandler);
            mUniqueTypeNameProvider  = new UniqueTypeNameProvider(dataModel, informationHandler);
        }

        /// <summary>
        /// Compares the argument with the wrapped model using ==, so callers can tell whether this
        /// provider serves a given model instance.
        /// </summary>
        public bool UsesDataModel(DataModel.Symbols.DataModel dataModel)
        {
            return dataModel == mDataModel;
        }

        public List<IBaseEntryType> GetBaseEntryTypes()
        {
            return mDataModel.GetBaseEntryTypes();
        }

        public List<IUnknownEntryType> GetUnknownEntryTypes()
        {
            return mDataModel.GetUnknownEntryTypes();
        }

        public List<IPointerEntryType> GetPointerEntryTypes()
        {
            return mDataModel.GetPointerEntryTypes();
        }

        public List<IArrayEntryType> GetArrayEntryTypes()
        {
            return mDataModel.GetArrayEntryTypes();
        }

        public List<IClassEntryType> GetClassEntryTypes()
        {
            return mDataModel.GetClassEntryTypes();
        }

        public List<IUnionEntryType> GetUnionEntryTypes()
        {
            return mDataModel.GetUnionEntryTypes();
        }

        public List<IEnumTable> GetEnumTables()
        {
            return mDataModel.GetEnumTables();
        }

        public List<IFunction> GetFunctions()
        {
            return mDataModel.GetFunctions();
        }

        public List<IFunctionType> GetFunctionTypes()
        {
            return mDataModel.GetFunctionTypes();
        }

        public List<ICompileUnit> GetCompileUnits()
        {
            return mDataModel.GetCompileUnits();
        }

        public List<INamespace> GetNamespaces()
        {
            return mDataModel.GetNamespaces();
        }

        public List<ITypedef> GetTypedefs()
        {
            return mDataModel.GetTypedefs();
        }

        /// <summary>
        /// Tests every typedef name with IsMatch, so an unanchored pattern matches anywhere in the
        /// name; for example "int" matches both uint32_t and int8_t. Returns a new list, which is
        /// empty when nothing matches.
        /// </summary>
        public List<ITypedef> GetTypedefsByName(Regex regex)
        {
            var list = new List<ITypedef>();

            foreach (var typedef in GetTypedefs())
            {
                if (regex.IsMatch(typedef.Name))
                {
                    list.Add(typedef);
                }
            }

            return list;
        }

        public List<IOldBitfieldEntryType> GetOldBitfieldEntryTypes()
        {
            return mDataModel.GetOldBitfieldEntryTypes();
        }

        public List<ISegment> GetSegments()
        {
            return mDataModel.GetSegments();
        }

        public List<IDataEntry> GetGlobalDataEntries()
        {
            return mDataModel.GetGlobalDataEntries();
        }

        public List<IMemberStaticDataEntry> GetMemberStaticDataEntries()
        {
            return mDataModel.GetMemberStaticDataEntries();
        }

        public List<IDataEntry> GetTopLevelEntriesForChildsWithName(Regex regex)
        {
            return mQueryOptimizer.GetTopLevelEntriesForChildsWithName(regex);
        }

        /// <summary>
        /// Both overloads pass in the shared compile-unit name provider, so names qualified by
        /// compile unit use the same wording as GetScopeText.
        /// </summary>
        public string GetUniqueName(IDataEntry variable)
        {
            return mUniqueVariableNameProvider.GetUniqueNameFor(variable, mCompileUnitNameProvider);
        }

        public string GetUniqueName(IEntryType entryType)
        {
            return mUniqueTypeNameProvider.GetUniqueNameFor(entryType, mCompileUnitNameProvider);
        }

        public string GetScopeText(IScope scope)
        {
            return ScopeHierarchyProvider.GetScopeHierarchyAsTextFor(scope, mCompileUnitNameProvider);
        }

        /// <summary>
        /// Picks the label by scope kind. A compile unit shows its file name without extension, the
        /// global namespace shows the fixed tag from UniqueNameTags, and any other scope shows
        /// NameOfScope.
        /// </summary>
        public string GetDisplayScopeName(IScope scope)
        {
            var compileUnit = scope as ICompileUnit;
            if (compileUnit != null)
            {
                return compileUnit.FileNameWithoutExtension;
            }

            var namespaceScope = scope as INamespace;
            if (namespaceScope != null)
            {
                return namespaceScope.IsGlobalScope ? UniqueNameTags.NameForGlobalNamespace : namespaceScope.NameOfScope;
            }

            return scope.NameOfScope;
        }

        // Converts a global name with its full scope to a list of scopes
        public List<string> GetNamespacesOfGlobalVariables()
        {
            // The HashSet drops duplicates across variables, so the returned list holds each
            // namespace once, in no defined order.
            HashSet<string> namespaces = new HashSet<string>();
            foreach (IDataEntry entry in GetGlobalDataEntries())
            {
                String entryName = entry.Name;
                // For example, "A::B::counter" splits into A, B and counter, and A and B are
                // added. A plain "counter" gives one part and adds nothing. A leading "::" gives
                // an empty first part, which is added as an empty string.
                List<String> nameParts = entryName.Split(new String[] { "::" }, StringSplitOptions.None).ToList();
                int countOfParts = nameParts.Count;

                // Is global variable in namespace?
                if (countOfParts > 1)
                {
                    // Ignore global/local variable name -> add all namespaces to list until reached end of string or a ::member definition
                    for (int i = 0; i < countOfParts - 1; i++)
                    {
                        namespaces.Add(nameParts[i]);
                    }
                }
            }
            return namespaces.ToList();
        }
    }
}
