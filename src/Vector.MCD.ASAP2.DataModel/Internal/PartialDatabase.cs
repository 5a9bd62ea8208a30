/*
 * Holds the full path, original file name and numeric index of one partial database. The index
 * starts at 0 and is assigned afterwards by the collection that adds it.
 */
using System;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    internal class PartialDatabase : IPartialDatabase
    {
        internal PartialDatabase(string fullPath, string originalFilename)
        {
            // AddDatabase in the owning collection overwrites this zero.
            Index = 0;

            OriginalFilename = originalFilename;
            FullPath = fullPath;
        }

        #region IPartialDatabase implementation

        public String FullPath
        {
            get;
            set;
        }
        public String OriginalFilename
        {
            get;
            set;
        }
        public UInt16 Index
        {
            get;
            set;
        }

        #endregion
    }
}
