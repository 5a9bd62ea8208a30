/*
 * Interns name atoms: each distinct string piece of a symbol name gets a positive integer id, kept
 * in two dictionaries that map both ways, and a VName is the sequence of these ids. GetNameObj
 * splits a name at dots that follow a word character, further splits a trailing array index off
 * its base, and adds new atoms as needed. GetNameObjForSearch does the same split but only looks
 * ids up, returning null for any unknown atom. GetSymbolName joins the atoms back, so for names of
 * this shape splitting and joining round-trip. Trace and LogNameMngr append the atom table to a
 * log file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace Vector.MCD.LinkMapReader
{
    internal class VNameManager : IDisposable
    {
        /// <summary>
        /// Both maps are added to together, and only in GetIdForString, so each id has exactly one
        /// string.
        /// </summary>
        protected Dictionary<string, int> mDictStringToId;
        protected Dictionary<int, string> mDictIdToString;
        protected Regex mRegex;

        public VNameManager ()
        {
            this.mDictStringToId = new Dictionary<string, int>();
            this.mDictIdToString = new Dictionary<int, string>();
            // \b\. matches a dot preceded by a word character, so in "s.arr[2].x" only the first
            // dot splits, giving "s" and "arr[2].x"; the dot after ']' is kept.
            this.mRegex = new Regex(@"\b\.");
        }

        public VName GetNameObj(string symbolNameAsStr)
        {
            VName result = new VName(this);

            // create a temporary list for the creation of the array...
            List<int> stringIdList = new List<int>();

            // split the name up in tokens (this is necessary because certain mangling schemes to not
            // accourately seperate when components compose their map file symbols.....
            string[] nameAtoms = mRegex.Split(symbolNameAsStr);

            for (int i = 0; i < nameAtoms.Length; ++i) {
                string nameAtom = nameAtoms[i];

                // For "arr[2].x", indexPos is 3, giving base "arr" and index atom "[2].x", which
                // keeps everything from the bracket on. An atom that starts with '[' has indexPos
                // 0 and stays whole.
                int indexPos = nameAtom.IndexOf('[');

                if (indexPos > 0) {
                    string baseName = nameAtom.Substring(0, indexPos);
                    string arrayIdx = nameAtom.Substring(indexPos);

                    // add the Name atom id for the array base name...
                    int atomId = GetIdForString(baseName);
                    stringIdList.Add(atomId);

                    // add the Name atom id for the array index...
                    int idx = GetIdForString(arrayIdx);
                    stringIdList.Add(idx);
                } else {
                    int atomId = GetIdForString(nameAtom);
                    stringIdList.Add(atomId);
                }
            }
            
            result.SetStringIdList(stringIdList);

            return result;
        }

        public VName GetNameObjForSearch(string symbolNameAsStr)
        {
            VName result = new VName(this);

            // create a temporary list for the creation of the array...
            List<int> stringIdList = new List<int>();

            // split the name up in tokens (this is necessary because certain mangling schemes to not
            // accourately seperate when components compose their map file symbols.....
            string[] nameAtoms = mRegex.Split(symbolNameAsStr);

            for (int i = 0; i < nameAtoms.Length; ++i) {
                string nameAtom = nameAtoms[i];

                int indexPos = nameAtom.IndexOf('[');

                if (indexPos > 0) {
                    string baseName = nameAtom.Substring(0, indexPos);
                    string arrayIdx = nameAtom.Substring(indexPos);

                    // add the Name atom id for the array base name...
                    int atomId;
                    // Lookup only: no atom is added, and a single unknown piece makes the whole
                    // name unfindable.
                    if (mDictStringToId.TryGetValue(baseName, out atomId) == false) {
                        return null;
                    }
                    stringIdList.Add(atomId);

                    // add the Name atom id for the array index...
                    int idx;
                    if (mDictStringToId.TryGetValue(arrayIdx, out idx) == false) {
                        return null;
                    }
                    stringIdList.Add(idx);
                } else {
                    int atomId;
                    if (mDictStringToId.TryGetValue(nameAtom, out atomId) == false) {
                        return null;
                    }
                    stringIdList.Add(atomId);
                }
            }

            result.SetStringIdList(stringIdList);

            return result;
        }

        public string GetSymbolName(VName nameObj)
        {
            StringBuilder fullName = new StringBuilder();

            if (nameObj != null) {
                int[] nameAtomIdList = nameObj.GetStringIdList();
                uint count = (uint) nameAtomIdList.Length;
                for (uint i = 0; i < count; ++i) {
                    int nameAtomId = nameAtomIdList[i];
                    // Every id must have been issued by this manager; the dictionary indexer
                    // throws for any other id.
                    string nameAtom = mDictIdToString[nameAtomId];
                    
                    // Index atoms are appended without a dot, so the ids for "s", "arr" and
                    // "[2].x" rebuild "s.arr[2].x".
                    if (nameAtom.IndexOf("[") == 0) {
                        fullName.Append(nameAtom);
                    } else {
                        if (fullName.Length > 0) {
                            fullName.Append(".");
                        }
                        fullName.Append(nameAtom);
                    }

                }
            }
            string result = fullName.ToString();
            return result;
        }

        protected int GetIdForString(string stringAtom)
        {
            int result;
            if (this.mDictStringToId.TryGetValue(stringAtom, out result) == false) {
                // Ids run 1, 2, 3 in order of first use, since no atom is ever removed; 0 is never
                // issued.
                result = this.mDictStringToId.Count + 1;
                // result > 0
                this.mDictStringToId.Add(stringAtom, result);
                this.mDictIdToString.Add(result, stringAtom);
            }
            // result >= 0
            return result;
        }

        public void Trace()
        {
            int size = this.mDictStringToId.Count;
            LogNameMngr(string.Format("mDictStringToId->Count: {0}", size));

            Dictionary<string, int>.Enumerator iter = this.mDictStringToId.GetEnumerator();
            while (iter.MoveNext()) {
                KeyValuePair<string, int> kvp = iter.Current;
                LogNameMngr(string.Format("{0}: {1}", kvp.Value, kvp.Key));
            }
        }

        public void LogNameMngr(string text)
        {
            // Opens the log in append mode for each line and closes it right after, so no handle
            // stays open between calls.
            System.IO.StreamWriter sw = new System.IO.StreamWriter("D:\\LmrLogNameMngr.txt", true);
            if (sw != null) {
                sw.WriteLine(text);
                sw.Close();
            }
        }

        /// <summary>
        /// Has nothing to release; Dispose only suppresses finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
