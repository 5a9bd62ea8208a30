/*
 * Answers regular-expression searches over the names of global data entries and of every data
 * member nested in them, and returns the top-level entries that contain a match. The first query
 * walks all top-level entries of the data model and records each entry under its own name. Through
 * typedefs, structured types and arrays of structured types, it also records the entry under the
 * names of its members at any depth. Later queries test the regex against the distinct names only,
 * not against every nested member. Calls to the DEBUG-only helpers are dropped unless DEBUG is
 * defined.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;
using Vector.MCD.LinkMap.DataModel.Util;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    public class QueryOptimizer
    {
        readonly IInformationHandler mInformationHandler;
        readonly DataModel.Symbols.DataModel mDataModel;

        /// <summary>
        /// Maps each top-level or member name to the top-level entries it occurs in, so a member
        /// name leads to its outermost global, not to the member itself.
        /// </summary>
        readonly MultiMap<String, IDataEntry> mNameToGobalDataEntry =
            new MultiMap<String, IDataEntry>();

        /// <summary>
        /// Holds the distinct keys of the map, cached after indexing; an empty list is what
        /// triggers indexing.
        /// </summary>
        List<String> mAllNames = new List<String>();
        const String LogFilePath = @"d:\LogOfQueryOptimizer";

        public QueryOptimizer(DataModel.Symbols.DataModel dataModel, IInformationHandler informationHandler)
        {
            mInformationHandler = informationHandler;
            mDataModel = dataModel;
        }

        public List<IDataEntry> GetTopLevelEntriesForChildsWithName(Regex regex)
        {
            // If the model yields no names, indexing is tried again on the next query.
            if (mAllNames.Count == 0)
            {
                Init();
                mAllNames = mNameToGobalDataEntry.Keys.ToList();
            }
            var resultList = new List<IDataEntry>();

            // The regex is evaluated once per distinct name.
            var foundNames = mAllNames.FindAll(regex.IsMatch);
            foreach (var name in foundNames)
            {
                // An entry listed under several matching names is appended once per name, so the
                // result can hold repeats.
                foreach (var dataEntry in mNameToGobalDataEntry.GetValuesForKey(name))
                {
                    resultList.Add(dataEntry);
                }
            }
            return resultList;
        }

        void Init()
        {
            var globalDataEntries = mDataModel.GetTopLevelEntries();
            var numGlobalDataEntries = globalDataEntries.Count;
            var resultSoFar = 0;
            // Reports progress per top-level entry through the helper built from the total count.
            var mySmartInformationHandler = new SmartInformationHandler(numGlobalDataEntries, 1000, mInformationHandler);

            foreach (var entry in globalDataEntries)
            {
                ++resultSoFar;
                mySmartInformationHandler.OnProgress(resultSoFar);
                var name = entry.Name;
                mNameToGobalDataEntry.Add(name, entry);
                // Starts the recursion at level 1 for the direct members of a global.
                AddNameOfChilds(entry, entry, 1);
            }
        }

        void AddNameOfChilds(IDataEntry parentEntry, IDataEntry topLevelEntry, int level)
        {
            var type = parentEntry.Type;

            // Typedef chains are followed to the underlying type before checking for members.
            while (type is ITypedef)
            {
                type = (type as ITypedef).RefType;
            }

            var udtEntry = type as IUdtBaseEntryType;
            if (udtEntry != null)
            {
                // Members at every depth are recorded against the same top-level entry; for a
                // global s with member inner holding x, both inner and x are stored under s.
                foreach (var child in udtEntry.DataMembersAll)
                {
                    var name = child.Name;
                    mNameToGobalDataEntry.Add(name, topLevelEntry);
                    AddNameOfChilds(child, topLevelEntry, level + 1);
                }
            }

            var arrayEntry = type as IArrayEntryType;
            if (arrayEntry != null)
            {
                // For arrays, the code descends only when the element type resolves to a
                // structured type. Arrays of scalars add no names, and an array element type that
                // is itself an array is not unwrapped further.
                var typeOfArray = arrayEntry.Type;
                while (typeOfArray is ITypedef)
                {
                    typeOfArray = (typeOfArray as ITypedef).RefType;
                }

                var compExpArray = typeOfArray as IUdtBaseEntryType;
                if (compExpArray != null)
                {
                    foreach (var child in compExpArray.DataMembersAll)
                    {
                        var name = child.Name;
                        mNameToGobalDataEntry.Add(name, topLevelEntry);
                        AddNameOfChilds(child, topLevelEntry, level + 1);
                    }
                }
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        void Log(String text, int numTabs)
        {
            // Appends one line to the log file, indented by numTabs tab characters.
            var sw = new StreamWriter(LogFilePath, true);
            var tabs = new String('\t', numTabs);
            sw.WriteLine("{0}{1}", tabs, text);
            sw.Close();
        }

        [System.Diagnostics.Conditional("DEBUG")]
        void DeleteLogFile()
        {
            if (File.Exists(LogFilePath))
            {
                File.Delete(LogFilePath);
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        void SortDataEntries(ref List<IDataEntry> dataEntries)
        {
            // Replaces the caller's list with a copy ordered by name; without DEBUG the call is
            // dropped and the list keeps its order.
            dataEntries = dataEntries.OrderBy(q => q.Name).ToList();
        }
    }
}
