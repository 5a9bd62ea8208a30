/*
 * Keeps a list of partial databases and gives each a numeric index when it is added. Databases can
 * be looked up by that index or by full path. Path lookups ignore case, and both kinds of lookup
 * return the first match, or null when nothing matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class PartialDatabases : IPartialDatabases
    {
        private readonly List<IPartialDatabase> mPartialDatabases;

        internal PartialDatabases()
        {
            mPartialDatabases = new List<IPartialDatabase>();
        }

        #region IPartialDatabases implementation

        public IPartialDatabase GetDatabase(Int32 index)
        {
            return mPartialDatabases.FirstOrDefault(database => database.Index == index);
        }

        public bool Contains(string filename)
        {
            return FindPartialDatabase(filename) != null;
        }

        private IPartialDatabase FindPartialDatabase(string filename)
        {
            // Matches on FullPath, not OriginalFilename, ignoring case.
            return mPartialDatabases.FirstOrDefault(item => item.FullPath.Equals(filename, StringComparison.InvariantCultureIgnoreCase));
        }

        public IPartialDatabase AddDatabase(string fullPath, string originalFilename)
        {
            IPartialDatabase database = new PartialDatabase(fullPath, originalFilename);

            // The new index is one above the current highest, so gaps left by removals are never
            // reused: indices 0 and 2 give 3, and an empty list gives 0. A highest index of 65535
            // wraps to 0 in the default unchecked context.
            UInt16 index = mPartialDatabases.Count == 0 ? (UInt16)0 : (UInt16)(mPartialDatabases.Max(item => (int)item.Index) + 1);
            mPartialDatabases.Add(database);
            database.Index = index;

            return database;
        }

        internal bool RemoveDatabase(IPartialDatabase partialDatabase)
        {
            // A database not in the list leaves it unchanged and returns false.
            if (!mPartialDatabases.Contains(partialDatabase))
            {
                return false;
            }

            mPartialDatabases.Remove(partialDatabase);
            return true;
        }
        public IPartialDatabase Get(string filename)
        {
            return FindPartialDatabase(filename);
        }

        public IEnumerator<IPartialDatabase> GetEnumerator()
        {
            return mPartialDatabases.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mPartialDatabases.GetEnumerator();
        }

        #endregion
    }
}
