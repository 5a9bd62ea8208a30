using System;
using System.Collections.Generic;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// Holds a symbol name as a sequence of atom ids issued by one VNameManager; equality means
    /// same manager and the same ids in the same order.
    /// </summary>
    internal class VName : System.IEquatable<VName>
    {
        protected int[] mStringIdList;
        protected VNameManager mNameManager;
        public VName (VNameManager nameMngr)
        {
            // a reference to the name manager is kept because when the Map entries are
            // sorted we cannot compare the VName objects with the String comparer because
            // the Name atoms are stored as id. So we need a reference to be able to look up
            // the associated strings....
            this.mNameManager = nameMngr;
        }

        public void SetStringIdList(List<int> stringIdList)
        {
            // The list is copied, so later changes to the caller's list do not change this name.
            this.mStringIdList = stringIdList.ToArray();
        }

        public int[] GetStringIdList()
        {
            return this.mStringIdList;
        }

        public string GetNameAsStr ()
        {
            if (this.mNameManager != null) {
                return this.mNameManager.GetSymbolName(this);
            } else {
                return null;
            }
        }

        /// <summary>
        /// SetStringIdList must have been called before hashing or comparing. For ids [2, 5] the
        /// hash is (0 * 31 + 2) * 31 + 5 = 67; an empty list hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            int nameLength = this.mStringIdList.Length;
            if (nameLength != 0) {
                for (int i = 0; i < nameLength; ++i) {
                    int id = this.mStringIdList[i];
                    hashCode = (hashCode * 31) + id.GetHashCode();
                }
            }
            return hashCode;
        }

        public virtual bool Equals(VName other)
        {
            if (Object.ReferenceEquals(other, null)) {
                return false;
            }
            if (Object.ReferenceEquals(this, other)) {
                return true;
            }
            // if the reference to the name manager differs the symbols are not the
            // same therefore return false....
            if (this.mNameManager != other.mNameManager) {
                return false;
            }

            int nameLength = this.mStringIdList.Length;

            int[] otherStringIdList = other.mStringIdList;
            if (nameLength == otherStringIdList.Length) {
                for (int i = 0; i < nameLength; ++i) {
                    if (this.mStringIdList[i] != otherStringIdList[i]) {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public override bool Equals (Object obj)
        {
            if (null == obj) {
                return false;
            }
            if (Object.ReferenceEquals(this, obj)) {
                return true;
            }
            if (this.GetType() == obj.GetType()) {
                return Equals((VName)obj);
            } else {
                return false;
            }
        }

        /// <summary>
        /// == and != compare references only, so two names built separately from the same string
        /// are != yet Equals is true; use Equals for content.
        /// </summary>
        public static bool operator == (VName first, VName second)
        {
            return object.ReferenceEquals(first, second);
        }
         
        public static bool operator != (VName first, VName second)
        {
            return !object.ReferenceEquals(first, second);
        }
    }
}
