using System.Collections.Generic;
using System.Linq;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Factory;

namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// The entries of a map file: adding them while the format reader reads, expanding arrays,
    /// and putting them into the link-map data model.
    /// </summary>
    internal partial class VMapFile
    {
        private const int kDataTypeByteBlock = 3;

        public unsafe VMapEntry AddEntry(sbyte* name, uint address, bool dataTypeValid, VDatatype dataType,
            byte bitoffset, sbyte* displayName, VMapEntry parent, byte addressExtension, MapEntryType type, bool* result)
        {
            VMapEntry entry = AddEntry(new string(name), address, dataTypeValid, dataType, bitoffset,
                displayName != null ? new string(displayName) : null, parent, addressExtension, type, out bool added);
            *result = added;
            return entry;
        }

        /// <summary>
        /// Adds an entry: a top-level one under prefix + name + postfix, a child under the name composed from its parent's.
        /// A full name that is taken already gets a _n_ suffix when collisions are renamed; else the entry is not added.
        /// </summary>
        public VMapEntry AddEntry(string name, uint address, bool dataTypeValid, VDatatype dataType,
            byte bitoffset, string displayName, VMapEntry parent, byte addressExtension, MapEntryType type, out bool result)
        {
            displayName = displayName ?? name;
            // Top-level names get prefix and postfix here; child names get the postfix through the
            // format reader.
            string fullName = parent != null ? ComposeEntryName(parent, displayName) : mNamePrefix + name + mNamePostfix;
            VName nameObj = mNameMngr.GetNameObj(fullName);
            if (mEntryMap.ContainsKey(nameObj))
            {
                if (!mCollisionRename)
                {
                    result = false;
                    return null;
                }
                // The suffix counter is kept per colliding name object, so each clash of one name
                // gets the next number.
                fullName += GenerateCollisionSuffix_2(nameObj);
            }

            var entry = new VMapEntry(this)
            {
                FullName = fullName,
                Address = address,
                DataTypeValid = dataTypeValid,
                DataType = dataType,
                BitOffset = bitoffset,
                AddressExtension = addressExtension,
                EntryType = type
            };
            entry.SetDisplayName(displayName);
            if (parent != null)
            {
                ConnectEntryAndParent(entry, parent);
            }
            else
            {
                mChildren.AddEntry(entry);
            }
            // sortIndex grows with every added entry and gives the creation order used for
            // sorting.
            mEntryMap[entry.FullNameObj] = new VMapRefEntry { pOrig = entry, address = address, sortIndex = mCurrentIndex++ };
            result = true;
            return entry;
        }

        /// <summary>
        /// Creates the entries of the elements of an array after its first one, which is their template: the format reader
        /// registered each element under its name with the template and the element's address. At most
        /// GetMaxArrayExpansionCount elements are created when the reader limits them.
        /// </summary>
        public void GenerateArrEntries(IMapEntry templateChild, IMapEntry arrayEntry)
        {
            // -1 means no limit.
            int maxCount = mFormatReader != null ? mFormatReader.GetMaxArrayExpansionCount() : -1;
            // The template counts as the first element: with a limit of 3, at most 2 further
            // elements are created.
            int count = 1;
            // Materialized before the loop, because the loop rebinds the pOrig of the refs it
            // selected; ordering by sortIndex keeps the registration order.
            foreach (KeyValuePair<VName, VMapRefEntry> registered in mEntryMap.Where(r => r.Value.pOrig == templateChild && !r.Value.isOriginal())
                .OrderBy(r => r.Value.sortIndex).ToList())
            {
                if (maxCount >= 0 && count >= maxCount)
                {
                    break;
                }
                var entry = new VMapEntry(this);
                entry.FullName = GetNameAsStr(registered.Key);
                if (UpdateRefEntryAndMapEntry(entry.FullName, entry))
                {
                    entry.CopyAllMembers(templateChild);
                    // The display name is what follows the array's name: array "arr" and element
                    // "arr[1]" give "[1]".
                    entry.SetDisplayName(entry.FullName.Substring(System.Math.Min(arrayEntry.FullName.Length, entry.FullName.Length)));
                    ConnectEntryAndParent(entry, arrayEntry);
                    CreateArrEntryChildren(templateChild, entry);
                    count++;
                }
            }
        }

        /// <summary>
        /// Puts the top-level entries into the data model as global data in the global namespace and marks it transformed.
        /// An entry's type is the base type of its data type, or an unknown type of its size where the map has no type
        /// information (of size 0 where it has no size either).
        /// </summary>
        public override void Transform()
        {
            var factory = new FactoryForCliClient();
            factory.SetTransformed(true);
            ulong scope = factory.GetGlobalNamespace();

            List<VMapRefEntry> entries = GenerateAllEntriesList(MapEntrySortCriteria.MapfileSortCreationOrder);
            // Progress runs from 0 to the count of all refs, children included, even though only
            // top-level entries are written.
            SetProgressIntervalCallback?.Invoke(0, entries.Count);
            for (int i = 0; i < entries.Count; i++)
            {
                VMapEntry entry = entries[i].pOrig;
                // Only top-level entries become global data; the address comes from the ref entry.
                if (entry != null && entry.Parent == null)
                {
                    ulong typeId = GetTypeId(factory, entry, scope);
                    factory.CreateGlobalData(entry.FullName, typeId, entries[i].address, scope, true,
                        entry.AddressExtension, entry.AddressExtension != 0);
                }
                SetProgressValueCallback?.Invoke(i + 1);
            }
        }

        private static ulong GetTypeId(FactoryForCliClient factory, VMapEntry entry, ulong scope)
        {
            int code = entry.DataTypeValid ? entry.DataType.Code : 0;
            // Bit 0x80 marks an integer, 0x40 a signed one, and the low 6 bits hold the width
            // minus 1: 0xDF gives a signed 32-bit long of 4 bytes.
            if (entry.DataTypeValid && (code & 0x80) != 0)
            {
                bool signed = (code & 0x40) != 0;
                // Other widths fall through to an unknown type of size 0.
                switch ((code & 0x3F) + 1)
                {
                    case 8: return GetBaseTypeId(factory, signed ? BasicTypes.BtByte : BasicTypes.BtUByte, 1, scope);
                    case 16: return GetBaseTypeId(factory, signed ? BasicTypes.BtShort : BasicTypes.BtUShort, 2, scope);
                    case 32: return GetBaseTypeId(factory, signed ? BasicTypes.BtLong : BasicTypes.BtULong, 4, scope);
                    case 64: return GetBaseTypeId(factory, signed ? BasicTypes.BtInt64 : BasicTypes.BtUInt64, 8, scope);
                }
            }
            else if (entry.DataTypeValid && (code == 1 || code == 2))
            {
                return code == 1 ? GetBaseTypeId(factory, BasicTypes.BtFloat32, 4, scope) : GetBaseTypeId(factory, BasicTypes.BtDouble, 8, scope);
            }

            // A code whose low byte is kDataTypeByteBlock holds its size in bytes in the bits
            // above: 0x1003 gives 16.
            ulong size = entry.DataTypeValid && (code & 0xFF) == kDataTypeByteBlock ? (ulong)(uint)code >> 8 : 0;
            ulong typeId = factory.GetUnknownEntryType(size, scope);
            // A result of 0 from the lookup means no such type exists yet, so one is created only
            // then, and each size is created only once.
            return typeId != 0 ? typeId : factory.CreateUnknownEntryType(size, scope);
        }

        private static ulong GetBaseTypeId(FactoryForCliClient factory, BasicTypes basicType, ulong size, ulong scope)
        {
            ulong typeId = factory.GetBaseEntryType(basicType, scope);
            return typeId != 0 ? typeId : factory.CreateBaseEntryType(basicType, size, scope);
        }
    }
}
