/*
 * Produces the shortest path suffix that still tells one compile unit apart from the others that
 * share its base file name. The first call indexes every compile unit of the data model under its
 * file name without extension, and each entry holds the unit's full name. Every call then returns
 * the bare base name when only one unit has it. Otherwise it walks the backslash-separated path
 * from the end until exactly one indexed name ends with that suffix.
 */
using System;
using System.IO;
using System.Linq;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;
using Vector.MCD.LinkMap.DataModel.Util;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    public class CompileUnitNameProvider
    {
        readonly IInformationHandler mInformationHandler;
        readonly DataModel.Symbols.DataModel mDataModel;
        readonly MultiMap<String, String> mFileNames = new MultiMap<String, String>();

        public CompileUnitNameProvider(DataModel.Symbols.DataModel dataModel, IInformationHandler informationHandler)
        {
            mDataModel = dataModel;
            mInformationHandler = informationHandler;
        }

        public String GetUniqueCompileUnitName(String compileUnitPath)
        {
            String updatedCUName;

            // The index is filled lazily, and a model with no compile units leaves it empty, so
            // this scan runs again on each call.
            if (mFileNames.Count() == 0)
            {
                var compileUnits = mDataModel.GetCompileUnits();
                var numCompileUnits = compileUnits.Count;
                var resultSoFar = 0;
                var mySmartInformationHandler = new SmartInformationHandler(numCompileUnits, 100, mInformationHandler);

                foreach (var cu in compileUnits)
                {
                    ++resultSoFar;
                    mySmartInformationHandler.OnProgress(resultSoFar);
                    var unloadedFileName = cu.FileNameWithoutExtension;
                    mFileNames.Add(unloadedFileName, cu.Name);
                }
            }

            var fileName = GetFileNameWithoutExt(compileUnitPath);
            var valuesForKey = mFileNames.GetValuesForKey(fileName);
            // Any count other than one, zero included, falls through to the suffix search.
            if (valuesForKey.Count == 1)
            {
                return fileName;
            }

            // Example: units a\x\main.c and b\y\main.c share the key main. The suffix "main.c"
            // matches both, and "x\main.c" matches one, so the loop stops there and the result is
            // x\main. If no suffix is unique, the whole path is used.
            var lsPathElements = compileUnitPath.Split(new[] { '\\' }).ToList();
            updatedCUName = "";
            for (var i = lsPathElements.Count - 1; i >= 0; --i)
            {
                if (String.IsNullOrEmpty(updatedCUName))
                {
                    updatedCUName = lsPathElements[i];
                }
                else
                {
                    updatedCUName = lsPathElements[i] + @"\" + updatedCUName;
                }
                var occurs = 0;
                // The leading backslash keeps a suffix from matching the tail of a longer folder
                // name, so x\main.c does not match ax\main.c.
                var toFind = @"\" + updatedCUName;
                foreach (var path in valuesForKey)
                {
                    if (path.EndsWith(toFind)) occurs++;
                }
                if (occurs == 1)
                {
                    break;
                }
            }
            var szFName = Path.GetFileName(compileUnitPath);
            // Drops the extension from the file-name part of the chosen suffix.
            updatedCUName = updatedCUName.Replace(szFName, fileName);
            return updatedCUName;
        }

        String GetFileNameWithoutExt(String compileUnitPath)
        {
            // If Path rejects the string, the whole path serves as the lookup key.
            try
            {
                return Path.GetFileNameWithoutExtension(compileUnitPath);
            }
            catch (Exception)
            {
                return compileUnitPath;
            }
        }
    }
}
