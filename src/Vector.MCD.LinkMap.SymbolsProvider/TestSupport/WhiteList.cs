/*
 * Filters symbol names for tests against a set of accepted names, loaded from a list or from a
 * file with one name per line; an empty set accepts every name.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Vector.MCD.LinkMap.SymbolsProvider.TestSupport
{
    public class WhiteList
    {
        readonly HashSet<String> mSymbolNames =
            new HashSet<String>();

        public Boolean Contains(String symbolName)
        {
            // if no white list is set then allow all symbols
            if (mSymbolNames.Count == 0)
            {
                return true;
            }
            return mSymbolNames.Contains(symbolName);
        }

        public void InitFromList(List<String> acceptedSymbolNames)
        {
            // Each load replaces the previous set, and duplicate names collapse into one.
            mSymbolNames.Clear();
            foreach (var entry in acceptedSymbolNames)
            {
                mSymbolNames.Add(entry);
            }
        }

        public void InitFromFile(String path)
        {
            mSymbolNames.Clear();
            // The set is cleared before the file is opened, so a failed open leaves it empty, and
            // an empty set accepts all symbols.
            using (var sr = new StreamReader(path))
            {
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Lines are kept exactly as read, with no trimming, and matching is
                    // case-sensitive.
                    if (!String.IsNullOrEmpty(line))
                    {
                        mSymbolNames.Add(line);
                    }
                }
            }
        }
    }
}
