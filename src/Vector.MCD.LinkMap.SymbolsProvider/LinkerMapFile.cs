/*
 * Resolves textual symbol names against a linker map data model, producing entries with computed
 * addresses, and exposes writers and flat-entry views of the same model. Each instance wraps one
 * data model and one information handler, and every name lookup branches on whether the model is
 * transformed. A symbols provider and a flat-entries provider are created lazily and cached, and
 * each is rebuilt when its inputs no longer match. Name resolution first picks top-level candidate
 * entries by name, normalizes the array index form if needed, then walks struct members and array
 * elements from a candidate, adding member offsets and linearized array offsets to the address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;
using Vector.MCD.LinkMap.DataModel.Util;
using Vector.MCD.LinkMap.SymbolsProvider.EntryNames;
using Vector.MCD.LinkMap.SymbolsProvider.Entries;
using Vector.MCD.LinkMap.SymbolsProvider.Services;
using Vector.MCD.LinkMap.SymbolsProvider.TestSupport;

namespace Vector.MCD.LinkMap.SymbolsProvider
{
   internal class LinkerMapFile : ILinkerMapFile
   {
      #region Data members
      /// <summary>
      /// Every lookup, writer and provider in this class reads this model; it is readonly, so it
      /// stays the same for the object's lifetime.
      /// </summary>
      private readonly DataModel.Symbols.DataModel mDataModel;
      private readonly IInformationHandler mInformationHandler;
      /// <summary>
      /// Created on first use in GetSymbolsProvider and replaced there whenever it reports that it
      /// does not use mDataModel.
      /// </summary>
      private SymbolsProvider mSymbolsProvider;
      /// <summary>
      /// Cached by GetFlatEntriesProvider and replaced whenever a request comes with a different
      /// map format, index form, model or handler.
      /// </summary>
      private FlatEntriesProvider mFlatEntriesProvider;
      #endregion

      #region Constructor
      public LinkerMapFile(DataModel.Symbols.DataModel dataModel, IInformationHandler informationHandler)
      {
         mDataModel = dataModel;
         mInformationHandler = informationHandler;
      }
      #endregion

      #region Public methods
      public ISymbolsProvider GetSymbolsProvider()
      {
         if (mSymbolsProvider == null)
         {
            mSymbolsProvider = new SymbolsProvider(mDataModel, mInformationHandler);
         }
         // Runs even right after creation, so a cached provider bound to a different model is
         // never handed out.
         if (!mSymbolsProvider.UsesDataModel(mDataModel))
         {
            mSymbolsProvider = new SymbolsProvider(mDataModel, mInformationHandler);
         }
         return mSymbolsProvider;
      }

      public List<IEntryType> GetEntryTypes()
      {
         return DataModel.GetEntryTypes();
      }

      public List<IDataEntry> GetTopLevelEntries()
      {
         return DataModel.GetTopLevelEntries();
      }

      private DataModel.Symbols.DataModel DataModel
      {
         get { return mDataModel; }
      }

      /// <summary>
      /// A new writer is built on each call, so no writer state carries over between writes.
      /// </summary>
      public bool WriteStandardFile(string path, int depth, string option, string filterFileName)
      {
         var writer = new StandardFileWriter(mDataModel);
         return writer.Write(path, depth, option, filterFileName);
      }

      public bool WriteStandardFileWithFlattenedEntries(string path, MapFormatNumber mapFormatNumber, ArrayIndexForm arrayIndexForm, uint arrayExpansionCount)
      {
         var writer = new StandardFileWriterForFlatEntries(DataModel, mInformationHandler);
         return writer.Write(path, mapFormatNumber, arrayIndexForm, arrayExpansionCount);
      }

      public void Trace(string logFilePath)
      {
         DataModel.Trace(logFilePath);
      }
      #endregion

      #region Entries
      #region GetEntryByPath etc
      #region Collection of global data entries
      /// <summary>
      /// Tries the whole name as a key first, then tries growing prefixes of the parsed name parts,
      /// longest first. Example: parts a, b, c give the prefixes "a", "a.b" and "a.b.c", which are
      /// tried in the order "a.b.c", "a.b", "a". Returns an empty list for a non-transformed model
      /// or an empty name.
      /// </summary>
      private IList<IDataEntry> GetMatchingGlobalDataEntries_ForTransformedModel(string fullEntryName)
      {
         if (!DataModel.IsTransformedDataModel) return new List<IDataEntry>();
         if (string.IsNullOrEmpty(fullEntryName)) return new List<IDataEntry>();

         var dictTopLevelDataEntry = DataModel.GetTopLevelEntriesDict();
         var result = dictTopLevelDataEntry.GetValuesForKey(fullEntryName);
         if (result.Count > 0)
         {
            return result;
         }

         var namesToTryOut = new List<string>();
         var names = EntryNameParser.GetNames(fullEntryName);
         var nameCount = names.Count;
         var currentEntryName = "";
         for (var i = 0; i < nameCount; i++)
         {
            if (i == 0)
            {
               currentEntryName = String.Format("{0}", names[i].Name);
            }
            else if (names[i] is ArrayFieldName)
            {
               // An array part's name is appended directly with no dot, so the prefix stays in the
               // same textual form as a dictionary key.
               currentEntryName = String.Format("{0}{1}", currentEntryName, names[i].Name);
            }
            else
            {
               currentEntryName = String.Format("{0}.{1}", currentEntryName, names[i].Name);
            }
            namesToTryOut.Add(currentEntryName);
         }
         namesToTryOut.Reverse(); // The deepest name (the last one) includes all the others, so we start there and reduce while trying to find a match
         foreach (var fullEntryNameToTry in namesToTryOut)
         {
            var newResult = dictTopLevelDataEntry.GetValuesForKey(fullEntryNameToTry);
            if (newResult.Count > 0)
            {
               return newResult;
            }
         }

         return new List<IDataEntry>();
      }

      /// <summary>
      /// The top-level key is the text before the first '.' or '[', whichever comes first. Example:
      /// "sig.x[3]" and "sig[1]" both look up "sig"; a name containing neither character is used
      /// whole.
      /// </summary>
      private IList<IDataEntry> GetMatchingGlobalDataEntries_ForNewModel(string fullEntryName)
      {
         if (DataModel.IsTransformedDataModel) return new List<IDataEntry>();
         if (String.IsNullOrEmpty(fullEntryName)) return new List<IDataEntry>();

         var dictTopLevelDataEntry = DataModel.GetTopLevelEntriesDict();
         var nameToSearchFor = fullEntryName;
         var positionOfFirstSquareBracket = fullEntryName.IndexOfAny(new[] { '.', '[' });
         if (positionOfFirstSquareBracket >= 0)
         {
            nameToSearchFor = fullEntryName.Substring(0, positionOfFirstSquareBracket);
         }
         return dictTopLevelDataEntry.GetValuesForKey(nameToSearchFor);
      }
      #endregion

      #region GetEntryByName
      /// <summary>
      /// The transformed and new models use different candidate searches and match rules, so each
      /// gets its own resolver.
      /// </summary>
      public IEntry GetEntryByName(string fullEntryNameOrg, ArrayIndexForm arrayIndexForm)
      {
         if (DataModel.IsTransformedDataModel)
         {
            return GetEntryByName_ForTransformedModel(fullEntryNameOrg, arrayIndexForm);
         }
         return GetEntryByName_ForNewModel(fullEntryNameOrg, arrayIndexForm);
      }
      #endregion

      #region GetEntryTypeByName
      /// <summary>
      /// Strips any unique-name decoration to get the plain dictionary key, then accepts only the
      /// first candidate whose unique name from the symbols provider equals the full input string
      /// exactly. Returns null when no candidate matches.
      /// </summary>
      public IEntryType GetEntryTypeByName(string uniqueNameForType)
      {
         var uniqueNameParser = UniqueNameParser.IsUniqueName(uniqueNameForType) ? new UniqueNameParser(uniqueNameForType) : null;
         var fullEntryName = uniqueNameParser != null ? uniqueNameParser.PureName : uniqueNameForType;

         var matchingEntryTypes = DataModel.GetRelevantEntryTypesDict().GetValuesForKey(fullEntryName);
         var symbolsProvider = GetSymbolsProvider();

         foreach (var entryType in matchingEntryTypes)
         {
            if (symbolsProvider.GetUniqueName(entryType) == uniqueNameForType)
            {
               return entryType;  // First match returned
            }
         }

         return null;
      }
      #endregion

      #region Privates
      /// <summary>
      /// First looks for a candidate whose Name equals the original string and returns it as a root
      /// entry. Otherwise it normalizes the array index form, searches again only if normalization
      /// changed the text, and walks every candidate with GetMatchingEntry. The first successful
      /// walk wins.
      /// </summary>
      private IEntry GetEntryByName_ForTransformedModel(string fullEntryNameOrg, ArrayIndexForm arrayIndexForm)
      {
         if (!DataModel.IsTransformedDataModel) return null;
         var listEntries = new List<IEntry>();
         var dataEntriesWithGlobalOrLocalContext = GetMatchingGlobalDataEntries_ForTransformedModel(fullEntryNameOrg);
         var matchingGlobalDataEntry = dataEntriesWithGlobalOrLocalContext.FirstOrDefault(d => d.Name == fullEntryNameOrg);
         if (matchingGlobalDataEntry != null)
         {
            return CreateParentEntry(matchingGlobalDataEntry, matchingGlobalDataEntry.Name);
         }
         // Result was not (or not directly) found
         // --> Let's find an entryname of only one AddrName as a prefix of fullEntryName; Selecting longest
         var fullEntryName = StringConverter.Normalize(fullEntryNameOrg, arrayIndexForm);
         // Unchanged text would return the same candidates, so the second dictionary search is
         // skipped.
         if (fullEntryName != fullEntryNameOrg)
         {
            dataEntriesWithGlobalOrLocalContext = GetMatchingGlobalDataEntries_ForTransformedModel(fullEntryName);
         }
         foreach (var globalDataEntry in dataEntriesWithGlobalOrLocalContext)
         {
            var matchingEntry = GetMatchingEntry(globalDataEntry, fullEntryName);
            if (matchingEntry != null)
            {
               listEntries.Add(matchingEntry);
            }
         }
         return listEntries.Count > 0 ? listEntries[0] : null;
      }

      /// <summary>
      /// Plain names can match a candidate directly, but unique names skip that step because their
      /// scope must be checked first. After normalization, a unique name's scope hierarchy narrows
      /// the candidates to the single entry in that scope; if no scope matches, all candidates
      /// remain and are walked.
      /// </summary>
      private IEntry GetEntryByName_ForNewModel(string fullEntryNameOrg, ArrayIndexForm arrayIndexForm)
      {
         if (DataModel.IsTransformedDataModel) return null;
         var uniqueNameParser = UniqueNameParser.IsUniqueName(fullEntryNameOrg) ? new UniqueNameParser(fullEntryNameOrg) : null;
         var fullEntryName = uniqueNameParser != null ? uniqueNameParser.PureName : fullEntryNameOrg;
         var dataEntriesWithGlobalOrLocalContext = GetMatchingGlobalDataEntries_ForNewModel(fullEntryName);
         if (uniqueNameParser == null)
         {
            var matchingGlobalDataEntry = dataEntriesWithGlobalOrLocalContext.FirstOrDefault(d => d.Name == fullEntryName);
            // Result was found directly
            if (matchingGlobalDataEntry != null)
            {
               return CreateParentEntry(matchingGlobalDataEntry, matchingGlobalDataEntry.Name);
            }
         }
         // Result was not (or not directly) found
         // --> Let's find an entryname of only one AddrName as a prefix of fullEntryName; Selecting longest
         var fullEntryNameOld = fullEntryName;
         // The normalized text is also what GetMatchingEntry parses later, so the walk sees
         // indices in the normalized form.
         fullEntryName = StringConverter.Normalize(fullEntryName, arrayIndexForm);
         if (fullEntryName != fullEntryNameOld)
         {
            dataEntriesWithGlobalOrLocalContext = GetMatchingGlobalDataEntries_ForNewModel(fullEntryName);
         }
         if (uniqueNameParser != null)
         {
            var globalDataEntryForUniqueName = GetGlobalDataEntryForUniqueName(uniqueNameParser, dataEntriesWithGlobalOrLocalContext);
            if (globalDataEntryForUniqueName != null)
            {
               // Replacing the contents in place means only the scope-matched entry is walked
               // below.
               dataEntriesWithGlobalOrLocalContext.Clear();
               dataEntriesWithGlobalOrLocalContext.Add(globalDataEntryForUniqueName);
            }
         }
         var listEntries = new List<IEntry>();
         foreach (var globalDataEntry in dataEntriesWithGlobalOrLocalContext)
         {
            var matchingEntry = GetMatchingEntry(globalDataEntry, fullEntryName);
            if (matchingEntry != null)
            {
               listEntries.Add(matchingEntry);
            }
         }
         return listEntries.Count > 0 ? listEntries[0] : null;
      }
      #endregion
      #endregion

      #region GetFlattendTopLevelEntries, GetFlattenedEntries
      /// <summary>
      /// Uses the cached flat-entries provider, which is rebuilt only when the format, index form,
      /// model or handler differs from the last call.
      /// </summary>
      public List<IEntry> GetFlattendTopLevelEntries(MapFormatNumber mapFormat, ArrayIndexForm arrayIndexForm, ulong startAddress, ulong endAddress)
      {
         return GetFlatEntriesProvider(DataModel, mapFormat, arrayIndexForm, mInformationHandler).GetFlattendTopLevelEntries(startAddress, endAddress);
      }

      public Dictionary<ulong, List<IEntry>> GetFlattenedEntries(MapFormatNumber mapFormat, ArrayIndexForm arrayIndexForm, HashSet<ulong> startAddresses)
      {
         return GetFlatEntriesProvider(DataModel, mapFormat, arrayIndexForm, mInformationHandler).GetFlattenedEntries(startAddresses);
      }

      /// <summary>
      /// The provider is reused only while HasSameProperties confirms all four inputs; otherwise it
      /// is dropped and a new one is created and cached.
      /// </summary>
      private FlatEntriesProvider GetFlatEntriesProvider(DataModel.Symbols.DataModel dataModel, MapFormatNumber mapFormat, ArrayIndexForm arrayIndexForm, IInformationHandler informationHandler)
      {
         if (mFlatEntriesProvider != null) // Possibility to cache mFlatEntriesProvider
         {
            if (mFlatEntriesProvider.HasSameProperties(dataModel, mapFormat, arrayIndexForm, informationHandler) == false)
            {
               mFlatEntriesProvider = null;
            }
         }
         return mFlatEntriesProvider ?? (mFlatEntriesProvider = new FlatEntriesProvider(dataModel, mapFormat, arrayIndexForm, informationHandler));
      }
      #endregion

      #region EntryFactory
      /// <summary>
      /// Builds a root entry with no parent that carries the data entry's type and address under
      /// the given name.
      /// </summary>
      private static IEntry CreateParentEntry(IDataEntry dataEntry, string symbolName)
      {
         if (dataEntry == null) throw new ArgumentNullException("dataEntry");
         return new Entry(symbolName, dataEntry.Type, dataEntry.Address, null, dataEntry);
      }
      #endregion

      #region Privates
      #region NumberOfMatchingNameParts
      /// <summary>
      /// Counts leading name parts that are equal in both lists and stops at the first mismatch.
      /// Example: "a.b" against parts a, b, c gives 2; against x, b it gives 0.
      /// </summary>
      private int NumberOfMatchingNameParts(string nameOfLastFoundGlobalDataEntry, List<IName> providedNameList)
      {
         var numberOfMatchingNameParts = 0;
         var nameList = EntryNameParser.GetNames(nameOfLastFoundGlobalDataEntry);
         var nameCount = nameList.Count;
         var providedNameCount = providedNameList.Count;
         var minOfBothCounts = nameCount < providedNameCount ? nameCount : providedNameCount;
         for (var i = 0; i < minOfBothCounts; i++)
         {
            var name = nameList[i].Name;
            var providedName = providedNameList[i].Name;
            var bothNamesSame = name == providedName;
            if (false == bothNamesSame) break;
            numberOfMatchingNameParts++;
         }
         return numberOfMatchingNameParts;
      }
      #endregion

      #region RemoveNames
      /// <summary>
      /// Removes from namesOfFullEntry, in place, the leading parts it shares with the global
      /// entry's name, and returns that same list. Example: global parts s and full parts s, m, [2]
      /// leave m, [2].
      /// </summary>
      private static List<IName> RemoveNames(List<IName> namesOfGlobalDataEntry, List<IName> namesOfFullEntry)
      {
         var countNamesOfGlobalDataEntry = namesOfGlobalDataEntry.Count;
         var countNamesOfFullEntry = namesOfFullEntry.Count;
         var numberOfNamePartsToRemove = countNamesOfGlobalDataEntry < countNamesOfFullEntry ? countNamesOfGlobalDataEntry : countNamesOfFullEntry;
         var numberOfNamesRemoved = 0;
         for (var i = 0; i < numberOfNamePartsToRemove; i++)
         {
            var matchingNames = namesOfGlobalDataEntry[i].Name == namesOfFullEntry[i].Name;
            if (false == matchingNames) break;
            numberOfNamesRemoved++;
         }
         namesOfFullEntry.RemoveRange(0, numberOfNamesRemoved);
         return namesOfFullEntry;
      }
      #endregion

      #region GetOffsetForArrayElement
      /// <summary>
      /// Returns the byte offset of an element inside the given array type, or 0 when the type is
      /// not an ArrayEntryType or the index count fits neither case below.
      /// </summary>
      private uint GetOffsetForArrayElement(IArrayEntryType type, uint[] arrayIndices)
      {
         var nameCount = arrayIndices.Length;
         var arrayEntryType = type as ArrayEntryType;
         if (arrayEntryType != null)
         {
            var definedSizes = arrayEntryType.ArrDimensionSizes;
            var numberSizes = definedSizes.Length;
            // When the index count equals this level's dimension count, the linearized index is
            // scaled by the element type's size.
            if (numberSizes == nameCount)
            {
               var sizeData = (uint)arrayEntryType.Type.Size;
               return ArrayLinearizer.Linearize(definedSizes, arrayIndices) * sizeData;
            }
            // If the number of array indices doesn't fit, it is still possible that there are recursive (multidimensional) arrays
            // Let's store the multidimensional information from the top-level array to the lowest level
            var arrays = new Stack<ArrayEntryType>();
            var totalNumberOfDimensionInArray = 0;
            var sizeElement = (uint)arrayEntryType.Type.Size;
            // Descends through nested array types and pushes them outermost first. It counts their
            // dimensions, and sizeElement ends as the size of the innermost non-array type.
            IEntryType typeRun = arrayEntryType;
            for (; ; )
            {
               var currentArrayEntryType = typeRun as ArrayEntryType;
               if (currentArrayEntryType == null) break;
               arrays.Push(currentArrayEntryType);
               var dimensionSizes = currentArrayEntryType.ArrDimensionSizes;
               totalNumberOfDimensionInArray += dimensionSizes.Length;
               typeRun = currentArrayEntryType.Type;
               sizeElement = (uint)typeRun.Size;
            }
            // Now we know exactly if the requested indices fit for recursive arrays too, and can calculate an index lineraization like ArrayLinearizer.Linearize
            if (totalNumberOfDimensionInArray == arrayIndices.Length)
            {
               var numberStorage = (uint)0;
               var factor = (uint)1;
               // Popping yields the innermost array first, and indices are consumed from the last
               // one backwards with a growing factor. Example: an array of 3 arrays of 4 four-byte
               // ints with indices [1,2]: inner pass adds 1*2=2 and factor becomes 4; outer pass
               // adds 4*1=4, so 6*4 = 24 bytes.
               var indexOffset = arrays.Count - 1;
               while (arrays.Count > 0)
               {
                  var currentArrays = arrays.Pop();
                  var currentSizes = currentArrays.ArrDimensionSizes;
                  for (var k = currentSizes.Length - 1; k >= 0; k--)
                  {
                     numberStorage += factor * arrayIndices[indexOffset];
                     factor *= currentSizes[k];
                     indexOffset--;
                  }
               }
               return sizeElement * numberStorage;
            }
         }
         return 0;
      }
      #endregion

      /// <summary>
      /// Delegates to ArrayIndexingService, which decides the index form from the map format and
      /// option values.
      /// </summary>
      public ArrayIndexForm GetArrayIndexForm(MapFormatNumber mapFormat, Func<string, string> getOptionValue)
      {
         return ArrayIndexingService.GetArrayIndexForm(mapFormat, getOptionValue);
      }

      public void GetArrayIndexTemplate(uint maxIndex, MapFormatNumber mapFormat, Func<string, string> getOptionValue, out string indexTemplate1, out string indexTemplate2)
      {
         ArrayIndexingService.GetArrayIndexTemplate(maxIndex, mapFormat, getOptionValue, out indexTemplate1, out indexTemplate2);
      }

      #region GetGlobalDataEntryForUniqueName
      /// <summary>
      /// Returns the first candidate whose scope hierarchy is sequence-equal to the one in the
      /// parsed unique name, or null. Null arguments throw.
      /// </summary>
      private IDataEntry GetGlobalDataEntryForUniqueName(UniqueNameParser uniqueNameParser, IList<IDataEntry> potentialGlobalDataEntries)
      {
         if (uniqueNameParser == null) throw new ArgumentNullException("uniqueNameParser");
         if (potentialGlobalDataEntries == null) throw new ArgumentNullException("potentialGlobalDataEntries");
         var targetScopeHierarchy = uniqueNameParser.GetScopeHierarchy();
         foreach (var globalDataEntry in potentialGlobalDataEntries)
         {
            var sourceScopeHierarchy = UniqueNameParser.GetScopeHierarchy(globalDataEntry);
            if (targetScopeHierarchy.SequenceEqual(sourceScopeHierarchy))
            {
               return globalDataEntry;
            }
         }
         return null;
      }
      #endregion

      #region GetMatchingEntry
      /// <summary>
      /// Walks from a top-level data entry down the remaining name parts, building a chain of child
      /// entries. Each step resolves typedefs, then either looks up a struct member or consumes
      /// array indices. Returns null if any part cannot be matched.
      /// </summary>
      private IEntry GetMatchingEntry(IDataEntry globalDataEntry, string fullEntryName)
      {
         IEntry currentEntry = CreateParentEntry(globalDataEntry, globalDataEntry.Name);
         if (globalDataEntry.Name == fullEntryName)
         {
            return currentEntry;
         }
         var namesOfGlobalDataEntry = EntryNameParser.GetNames(globalDataEntry.Name);
         var namesOfFullEntry = EntryNameParser.GetNames(fullEntryName);
         // Only the parts after the global entry's own name are left to resolve.
         var remainingNamesOfFullEntry = RemoveNames(namesOfGlobalDataEntry, namesOfFullEntry);

         var unexpectedTypeFound = false;
         // The loop ends when all parts are consumed, when a non-struct, non-array type is met, or
         // when an entry cannot be created.
         while (remainingNamesOfFullEntry.Count > 0 && false == unexpectedTypeFound && currentEntry != null)
         {
            var type = currentEntry.Type;
            type = GetRefType(type);
            var udt = type as IUdtBaseEntryType;
            if (udt != null)
            {
               // The member's address is the parent address plus the member's offset in the
               // struct. Afterwards, the leading parts that equal the member's parsed name are
               // consumed.
               var memberDataEntry = NameFinder.FindMatchingMember(remainingNamesOfFullEntry, udt);
               if (memberDataEntry != null)
               {
                  var addressOffset = udt.GetOffset(memberDataEntry);
                  var address = currentEntry.Address + addressOffset;
                  var typeOfMemberDataEntry = memberDataEntry.Type;
                  typeOfMemberDataEntry = GetRefType(typeOfMemberDataEntry);
                  currentEntry = EntryFactory.CreateChildEntry(currentEntry, memberDataEntry.Name, typeOfMemberDataEntry, address, memberDataEntry);
                  var numberOfMatchingNameParts = NumberOfMatchingNameParts(memberDataEntry.Name, remainingNamesOfFullEntry);
                  remainingNamesOfFullEntry.RemoveRange(0, numberOfMatchingNameParts);
               }
               else
               {
                  return null;
               }
            }
            else
            {
               var arrayEntryType = type as IArrayEntryType;
               if (arrayEntryType != null)
               {
                  // An array type can only be entered through a part that carries indices; any
                  // other part makes the walk fail.
                  var arrayName = remainingNamesOfFullEntry[0] as ArrayFieldName;
                  if (null == arrayName)
                  {
                     return null;
                  }
                  var arrayFieldIndicesFromName = arrayName.ArrayIndices;

                  // Make sure the remaining object really is an array so we don't mistake it for something with an added [#num]
                  // (arrayFieldIndicesFromName could be empty if the original symbol had an additional [#num] added
                  // if the variable was e.g. a multi-dimesional array of multi-dimesional arrays) so we need to try to treat it
                  // as both before giving up)
                  var totalArrayDim = arrayEntryType.TotalNumberOfDimensionsInArray;
                  // Missing trailing indices are padded with zeros up to the total dimension
                  // count. Example: one index [2] on a two-dimensional total gives [2,0], so the
                  // walk reaches the first element of that row.
                  if (arrayFieldIndicesFromName.Length < totalArrayDim)
                  {
                     var list = arrayFieldIndicesFromName.ToList();
                     while (list.Count < totalArrayDim)
                     {
                        list.Add(0);
                     }
                     arrayFieldIndicesFromName = list.ToArray();
                  }
                  var indices = arrayFieldIndicesFromName.ToList();

                  var arrType = arrayEntryType;

                  // To allow for multi dimensional arrays of multi dimensional arrays the name needs the "[#id]" removed. The game is then to keep going until all
                  // array indices are matched to array members
                  while (indices.Count > 0 && arrType != null && currentEntry != null)
                  {
                     // The READ_MULTI_DIM_ARRAY5 global only has 3 indices but has a type of intX[3][4][5] so we need to see if
                     // the ArrayIndices works or not, and if the Array is a Multi dim array of arrays
                     if (false == ValidArrayIndices(indices.ToArray(), arrType))
                     {
                        return null;
                     }

                     var totalDims = arrType.ArrDimensionSizes.Length;
                     // Compared with the padded index array, not with the indices still left, so a
                     // level needing more dimensions than the name provides fails here.
                     if (totalDims > arrayFieldIndicesFromName.Length)
                     {
                        return null;
                     }
                     var arrayIndexList = indices.GetRange(0, totalDims);
                     indices.RemoveRange(0, totalDims);

                     var arrayElement = new ArrayElement(arrayIndexList.ToArray(), arrType);
                     var offsetFromStart = GetOffsetForArrayElement(arrType, arrayIndexList.ToArray());
                     var address = currentEntry.Address + offsetFromStart;
                     currentEntry = EntryFactory.CreateChildEntry(currentEntry, arrayElement, address);
                     var type1 = arrType.Type;
                     type1 = GetRefType(type1);
                     arrType = type1 as IArrayEntryType;
                  }
                  // Step to next part of the name (ex: A.B.myArray[2] -- remove A)
                  remainingNamesOfFullEntry.RemoveAt(0);
               }
               else
               {
                  // Names remain but the type cannot hold them, so the walk stops and reports no
                  // match.
                  unexpectedTypeFound = true;
               }
            }
         }
         // Success requires every name part to be consumed; a partial walk never returns an entry.
         return unexpectedTypeFound || remainingNamesOfFullEntry.Count > 0 ? null : currentEntry;
      }

      /// <summary>
      /// Follows the typedef chain until it reaches a type that is not a typedef; a non-typedef is
      /// returned unchanged.
      /// </summary>
      private IEntryType GetRefType(IEntryType type)
      {
         var typedef = type;
         while (true)
         {
            var typeDef = typedef as ITypedef;
            if (typeDef != null)
            {
               typedef = typeDef.RefType;
               continue;
            }
            break;
         }
         return typedef;
      }

      /// <summary>
      /// Checks each index against its dimension's largest valid value (size minus one), up to the
      /// shorter of the two lengths. Extra indices are not checked here. Example: sizes [3,4] with
      /// indices [2,4] fail, because 4 &gt; 3.
      /// </summary>
      private bool ValidArrayIndices(uint[] arrayFieldIndicesFromName, IArrayEntryType arrayEntryType)
      {
         var indexCount = arrayFieldIndicesFromName.Length;
         var dimCount = arrayEntryType.ArrDimensionSizes.Length;
         var minOfBothCounts = indexCount < dimCount ? indexCount : dimCount;
         for (var currentIndex = 0; currentIndex < minOfBothCounts; currentIndex++)
         {
            var givenArrayIndex = arrayFieldIndicesFromName[currentIndex];
            var num = arrayEntryType.ArrDimensionSizes[currentIndex] - 1;
            var definedArrayIndexMax = num;
            if (givenArrayIndex > definedArrayIndexMax)
            {
               return false;
            }
         }
         return true;
      }
      #endregion
      #endregion
      #endregion
   }
}
