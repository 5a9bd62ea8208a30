/*
 * Base reader for linker map-file formats. Subclasses may override Read, HasTypeInfo, IsValidFile
 * and the other virtual queries, whose defaults here report no support (false, 0 or -1). It builds
 * dotted entry names by walking an entry's Parent chain. It writes array indices into a
 * caller-owned native buffer. It keeps the hide and double-address settings as 0/1 ints that the
 * Is queries turn back into bools. The public Dispose calls the virtual Dispose(bool), so a
 * subclass override runs first and chains up to the empty base version.
 */
using System;
using Vector.MCD.LinkMapReader;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Vector.MCD.LinkMapReader
{
    class VFormatReader : IDisposable
    {

        /// <summary>
        /// Null until SetLinkerMapReaderCallbacks stores a reference. GetLinkerMapReaderCallbacks
        /// returns that same reference.
        /// </summary>
        protected ILinkerMapReaderCallbacks mReaderCallbacks;
        protected int mArrayIndexFormat = -1; // default format, can be changed by subclass
        protected int mHideStructBase = 0; // classes can overwrite the value
        protected int mHideArrayBase = 0; // classes can overwrite the value
        protected int mHideUnionBase = 0; // classes can overwrite the value
        protected int mUseDoubleAddressMode = 0; // classes can overwrite the value

        public VFormatReader()
            : base()
        {
        }


        /// <summary>
        /// Returns 0 without touching mapFile.
        /// </summary>
        public virtual int Read(VMapFile mapFile)
        {
            return 0;
        }

        /// <summary>
        /// Writes the indices of an array element as [i][j]... into the buffer, NUL-terminated and cut to its length.
        /// </summary>
        public virtual unsafe void ComposeArrayIndex(sbyte* indexString, int indexStringLength, int cntOfDimensions, uint* reserved, uint* indexArray)
        {
            string text = "";
            // indexArray must hold at least cntOfDimensions values. A zero or negative count
            // yields an empty string.
            for (int i = 0; i < cntOfDimensions; i++)
            {
                text += "[" + indexArray[i] + "]";
            }
            // Example: cntOfDimensions 2 and indexArray {3, 12} give "[3][12]", 7 characters. With
            // indexStringLength 5, length is Math.Min(7, 4) = 4, so "[3][" is copied and the NUL
            // lands in indexString[4], the buffer's last byte.
            int length = Math.Min(text.Length, indexStringLength - 1);
            for (int i = 0; i < length; i++)
            {
                // Each char is narrowed to one byte. Brackets and decimal digits are ASCII, so
                // nothing is lost.
                indexString[i] = (sbyte)text[i];
            }
            // With indexStringLength 0, length is -1, the copy loop never runs and no terminator
            // is written.
            if (indexStringLength > 0)
            {
                indexString[length] = 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasTypeInfo()
        {
            return false;
        }

        /// <summary>
        /// Builds the entry's own full name, then appends displayName as if it were a child of
        /// entry. A dot joins them unless entry is an array or its name is empty. With a null entry
        /// the result is displayName alone.
        /// </summary>
        public virtual string ComposeEntryName(IMapEntry entry, string displayName)
        {
            string res = ComposeEntryName(entry);
            return ConcatName(res, displayName, entry);
        }

        /// <summary>
        /// Returns "" for a null entry. Otherwise it returns the dotted path from the root entry
        /// down to this one.
        /// </summary>
        public virtual string ComposeEntryName(IMapEntry entry)
        {
            string res = "";
            if (entry != null)
                res = GetNameRec(entry);
            return res;
        }

        /// <summary>
        /// Example: parent FullName "s_x", postfix "_x" and entryDispName "m" give "s" after
        /// stripping, then "s.m", then "s.m_x". A null parent yields "". Unlike ConcatName, the dot
        /// is added even when the parent name is empty.
        /// </summary>
        public virtual string ComposeEntryNameFromParentName(IMapEntry parent,
            string entryDispName, string postfix)
        {
            string res = "";
            if (parent != null)
            {
                res = parent.FullName;

                if (!String.IsNullOrEmpty(postfix))
                {
                    // The postfix is removed only when the name ends with it, so re-appending it
                    // below does not double it.
                    if (res.Length >= postfix.Length && res.Substring(res.Length - postfix.Length, postfix.Length) == postfix)
                        res = res.Substring(0, res.Length - postfix.Length);
                }

                // Under an array parent, the element name follows directly with no dot.
                if (parent.Type != MapEntryType.MapEntryTypeArray)
                    res = res + ".";

                res = res + entryDispName;

                if (!String.IsNullOrEmpty(postfix))
                    res = res + postfix;
            }

            return res;
        }

        public virtual void InitHideSettings([MarshalAs(UnmanagedType.U1)] bool hideStructBase,
            [MarshalAs(UnmanagedType.U1)] bool hideArrayBase, [MarshalAs(UnmanagedType.U1)] bool hideUnionBase)
        {
            // Stored as 0 or 1. IsHideStructBase and the other Is queries compare against 0 to
            // return bools.
            mHideStructBase = hideStructBase ? 1 : 0;
            mHideArrayBase = hideArrayBase ? 1 : 0;
            mHideUnionBase = hideUnionBase ? 1 : 0;
        }

        public virtual void SetUseDoubleAddressMode([MarshalAs(UnmanagedType.U1)] bool useDoubleAddressMode)
        {
            mUseDoubleAddressMode = useDoubleAddressMode ? 1 : 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsHideStructBase()
        {
            return mHideStructBase != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsHideArrayBase()
        {
            return mHideArrayBase != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsHideUnionBase()
        {
            return mHideUnionBase != 0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsDoubleAddressMode()
        {
            return mUseDoubleAddressMode != 0;
        }

        public virtual void Init()
        {
            // this method may be implemented by the readers
        }

        public virtual Int32 GetMaxArrayExpansionCount()
        {
            return -1; // return the value for indefinit number of array members
        }

        public void SetLinkerMapReaderCallbacks(ILinkerMapReaderCallbacks readerCallbacks)
        {
            mReaderCallbacks = readerCallbacks;
        }

        public ILinkerMapReaderCallbacks GetLinkerMapReaderCallbacks()
        {
            return mReaderCallbacks;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool HasDetailedProgress()
        {
            return false;
        }

        /// Test if the passed file can be read by the current reader
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsValidFile(sbyte * fileName)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CanCheckFileFormat()
        {
            return false;
        }

        #region private
        /// <summary>
        /// Recurses to the root first, so the name is assembled root-first. The Parent links must
        /// end at an entry with no parent.
        /// </summary>
        private String GetNameRec(IMapEntry entry)
        {
            string parentDispName = "";
            if (entry.Parent != null)
                parentDispName = GetNameRec(entry.Parent);

            return ConcatName(parentDispName, entry.DisplayName, entry.Parent);
        }

        /// <summary>
        /// Example: lhs "s", rhs "a" and a struct parent give "s.a". An array parent with rhs "[2]"
        /// gives "s[2]". A null parent drops lhs and returns rhs alone, which is how a root entry's
        /// name starts.
        /// </summary>
        private string ConcatName(string lhs, string rhs, IMapEntry parent)
        {
            if (parent != null)
            {
                MapEntryType parentType = parent.Type;
                if (lhs != "" && parentType != MapEntryType.MapEntryTypeArray)
                    lhs = lhs + ".";
                return lhs + rhs;
            }
            else
            {
                return rhs;
            }
        }
        #endregion private

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// Dispose(true) is virtual, so the most-derived override runs and chains upward.
        /// Finalization is suppressed afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
