/*
 * Writes a text dump of the symbol model to a file, either top-level data entries or classes,
 * limited by a whitelist of names and by a nesting depth. Write loads the whitelist, picks the
 * mode from the option string, and closes the shared writer in its finally block. The chosen mode
 * opens mTw, and all the recursive methods write through it. Output recurses through the
 * WriteDetails overloads: members of classes and unions are printed with their addresses, and a
 * member whose type is a class, union or typedef goes one level deeper until depth exceeds
 * mMaxDepth.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using log4net;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;
using Vector.MCD.LinkMap.DataModel.Util;

namespace Vector.MCD.LinkMap.SymbolsProvider.TestSupport
{
    internal class StandardFileWriter
    {
        private readonly DataModel.Symbols.DataModel mDataModel;
        /// <summary>
        /// Opened by WriteClasses or WriteGlobalVariables and used by every recursive writer. It
        /// stays null until one of them runs.
        /// </summary>
        private TextWriter mTw;
        /// <summary>
        /// Recursion limit. Top-level items start at depth 1, and any call whose depth is above
        /// this value returns without output.
        /// </summary>
        private int mMaxDepth;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LinkerMapFileReader));
        /// <summary>
        /// Filled from the filter file when one is given and exists; otherwise it is left as
        /// constructed.
        /// </summary>
        private readonly WhiteList mWhiteList;

        public StandardFileWriter(DataModel.Symbols.DataModel dataModel)
        {
            mDataModel = dataModel;
            mMaxDepth = 1;
            mWhiteList = new WhiteList();
        }

        /// <summary>
        /// Returns true only when option is "globals" or "classes" (in any case) and no exception
        /// occurred. Any other option writes nothing and returns false. An empty filter file name,
        /// or one that points to no existing file, is ignored.
        /// </summary>
        public bool Write(string path, int maxDepth, string option, string filterFileName)
        {
            var fRc = true;
            try
            {
                if (!string.IsNullOrEmpty(filterFileName))
                {
                    if (File.Exists(filterFileName))
                    {
                        mWhiteList.InitFromFile(filterFileName);
                    }
                }

                bool done = false;
                if (string.Compare(option, "globals", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    WriteGlobalVariables(path, maxDepth);
                    done = true;
                }
                else if (string.Compare(option, "classes", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    WriteClasses(path, maxDepth);
                    done = true;
                }
                fRc = done;
            }
            catch (Exception ex)
            {
                // Exceptions from file access or from the model are logged with message and stack
                // trace and turned into a false result.
                Logger.Error(string.Format("Exception occured: {0}", ex.Message));
                Logger.Error(string.Format("StackTrace: {0} StackTrace-End", ex.StackTrace));
                fRc = false;
            }
            finally
            {
                // Waits one second, then closes the writer. This runs even after an exception, and
                // mTw is still null when no mode opened a file.
                Thread.Sleep(1000);

                mTw?.Close();
            }

            return fRc;
        }

        private void WriteClasses(string path, int maxDepth)
        {
            mTw = new StreamWriter(path);
            // Class dumps allow up to 10 levels and global dumps up to 5; larger requests are
            // clamped, so 12 becomes 10 here.
            mMaxDepth = maxDepth <= 10 ? maxDepth : 10;
            var classes = mDataModel.GetClassEntryTypes();
            foreach (var cls in classes)
            {
                if (mWhiteList.Contains(cls.Name))
                {
                    // Each class starts at depth 1, and its members print at that same depth with
                    // base address 0, so their addresses are offsets from the start of the class.
                    WriteClassEntryType(cls, 1);
                }
            }
            mTw.Close();
        }

        private void WriteGlobalVariables(string path, int maxDepth)
        {
            mTw = new StreamWriter(path);
            mMaxDepth = maxDepth <= 5 ? maxDepth : 5;
            // Top-level entries are sorted by name, so the output order does not depend on the
            // model's order.
            var entries = mDataModel.GetTopLevelEntries().OrderBy(e => e.Name).ToList();
            foreach (var entry in entries)
            {
                if (mWhiteList.Contains(entry.Name))
                {
                    WriteGlobalData(entry, 1);
                }
            }
            mTw.Close();
        }

        private void WriteClassEntryType(IClassEntryType classEntryType, int depth)
        {
            if (depth > mMaxDepth)
            {
                return;
            }
            mTw.WriteLine("class {0}:  size: {1}", classEntryType.Name, classEntryType.Size);
            mTw.WriteLine("{");
            WriteDetails(classEntryType, classEntryType.Name, 0, depth);
            mTw.WriteLine("}");
        }

        private void WriteGlobalData(IDataEntry dataEntry, int depth)
        {
            if (depth > mMaxDepth)
            {
                return;
            }
            var parentName = dataEntry.Name;
            var parentAddress = dataEntry.Address;
            var type = dataEntry.Type;
            var typeSize = type.Size;
            var typeTag = TypeService.GetTypeTag(type);
            var kind = GetKindOfDataEntry(dataEntry);
            // For example, variable g at 0x1A2B with a type of size 4 prints as "g 00001A2Bh <tag>
            // 4 [GlobalVariable]". X8 pads the address to eight hex digits.
            mTw.WriteLine("{0} {1:X8}h {2} {3} [{4}]", parentName, parentAddress, typeTag, typeSize, kind);

            if (TypeHasDetails(type))
            {
                // Members sit one level below the variable. With maxDepth 1 only this summary line
                // is written; with 2 the direct members follow.
                WriteDetails(type, parentName, parentAddress, depth + 1);
            }
            return;
        }

        /// <summary>
        /// Compares exact runtime types, so a type derived from one of these classes is treated as
        /// having no details.
        /// </summary>
        private bool TypeHasDetails(IEntryType type)
        {
            if (type.GetType() == typeof(ClassEntryType))
            {
                return true;
            }
            if (type.GetType() == typeof(UnionEntryType))
            {
                return true;
            }
            if (type.GetType() == typeof(TypedefEntryType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The casts select the ClassEntryType, UnionEntryType or TypedefEntryType overload at
        /// compile time. Any other type produces no output.
        /// </summary>
        private void WriteDetails(IEntryType type, string parentName, ulong parentAddress, int depth)
        {
            if (depth > mMaxDepth)
            {
                return;
            }
            var classType = type as ClassEntryType;
            if (classType != null)
            {
                WriteDetails(classType, parentName, parentAddress, depth);
            }

            var unionType = type as UnionEntryType;
            if (unionType != null)
            {
                WriteDetails(unionType, parentName, parentAddress, depth);
            }

            var typedefType = type as TypedefEntryType;
            if (typedefType != null)
            {
                WriteDetails(typedefType, depth);
            }
        }

        private void WriteDetails(ClassEntryType classEntryType, string parentName, ulong parentAddress, int depth)
        {
            if (depth > mMaxDepth)
            {
                return;
            }

            var baseClasses = classEntryType.BaseClasses;
            // Base classes are listed by name only, sorted for stable output, and are not expanded
            // here.
            mTw.WriteLine("Number of base-classes: {0}", baseClasses.Count);
            foreach (var bc in baseClasses.OrderBy(o => o.BaseClass.Name))
            {
                var baseClassName = bc.BaseClass.Name;
                mTw.WriteLine("BaseClass: {0}", baseClassName);
            }

            // Members are written in offset order. Each address is parentAddress plus the member
            // offset; for example, parent 0x1000 and offset 0x8 give 00001008h. The path appends
            // the member name to the parent path after a dot.
            var members = classEntryType.DataMembersAll.OrderBy(o => o.Offset).ToList();

            foreach (var member in members)
            {
                var offset = parentAddress + member.Offset;
                var path = string.Format("{0}.{1}", parentName, member.Name);
                var type = member.Type;
                var typeSize = type.Size;
                var typeTag = TypeService.GetTypeTag(type);
                mTw.WriteLine("{0} {1:X8}h {2} {3}", path, offset, typeTag, typeSize);
                if (TypeHasDetails(type))
                {
                    // A nested class, union or typedef recurses with depth + 1, using the member's
                    // own path and address as the new parent.
                    WriteDetails(type, path, offset, depth + 1);
                }
            }
        }

        private void WriteDetails(TypedefEntryType typedefType, int depth)
        {
            if (depth > mMaxDepth)
            {
                return;
            }
            // Prints one line that maps the typedef to its referenced type's name, tag and size.
            // The referenced type's members are not expanded, and no parent name or address is
            // used.
            var refType = typedefType.RefType;
            var typedefName = typedefType.Name;
            var refName = refType.Name;
            var tag = TypeService.GetTypeTag(refType);
            var size = refType.Size;
            mTw.WriteLine("{0} = {1} {2} {3},", typedefName, refName, tag, size);
        }


        private void WriteDetails(UnionEntryType unionEntryType, string parentName, ulong parentAddress, int depth)
        {
            if (depth > mMaxDepth)
            {
                return;
            }

            // Union members are ordered by name, not by offset. Addresses and recursion follow the
            // same rules as for classes.
            var members = unionEntryType.DataMembersAll.OrderBy(o => o.Name).ToList();
            foreach (var member in members)
            {
                var offset = parentAddress + member.Offset;
                var path = string.Format("{0}.{1}", parentName, member.Name);
                var type = member.Type;
                var typeSize = type.Size;
                var typeTag = TypeService.GetTypeTag(type);
                mTw.WriteLine("{0} {1:X8}h {2} {3}", path, offset, typeTag, typeSize);
                if (TypeHasDetails(type))
                {
                    WriteDetails(type, path, offset, depth + 1);
                }
            }
        }

        private static string GetKindOfDataEntry(IDataEntry dataEntry)
        {
            // Checks the three concrete entry classes by exact runtime type before the interface
            // test, so a subclass of DataEntry falls through to the later checks. Anything
            // unmatched is labelled UnspecifiedVariable.
            if (dataEntry.GetType() == typeof(DataEntry))
            {
                return "GlobalVariable";
            }
            if (dataEntry.GetType() == typeof(BitfieldDataEntry))
            {
                return "BitfieldVariable";
            }
            if (dataEntry.GetType() == typeof(MemberDataEntry))
            {
                return "MemberVariable";
            }
            if (dataEntry is IMemberStaticDataEntry)
            {
                return "StaticMemberVariable";
            }
            return "UnspecifiedVariable";
        }
    }
}
