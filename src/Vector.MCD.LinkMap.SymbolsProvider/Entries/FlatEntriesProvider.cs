/*
 * Walks every top-level data entry of the data model and expands it recursively into leaf entries.
 * Typedefs are resolved first; structures and unions give one child per data member at its offset,
 * arrays give one child per element named by ArrayElementNameProvider, and any other type is a
 * leaf. Enumeration is lazy, so each call walks the model again and filters by address as leaves
 * are produced. HasSameProperties lets a caller reuse an instance when the same four inputs come
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Symbols;
using Vector.MCD.LinkMap.SymbolsProvider.Services;

namespace Vector.MCD.LinkMap.SymbolsProvider.Entries
{
    /// <summary>
    /// Lists the entries of the data model flattened: every structure member and array element down to the
    /// scalar ones, named as the map format names array elements.
    /// </summary>
    public class FlatEntriesProvider
    {
        private readonly DataModel.Symbols.DataModel mDataModel;
        private readonly MapFormatNumber mMapFormat;
        private readonly ArrayIndexForm mArrayIndexForm;
        private readonly IInformationHandler mInformationHandler;

        public FlatEntriesProvider(DataModel.Symbols.DataModel dataModel, MapFormatNumber mapFormat, ArrayIndexForm arrayIndexForm, IInformationHandler informationHandler)
        {
            mDataModel = dataModel;
            mMapFormat = mapFormat;
            mArrayIndexForm = arrayIndexForm;
            mInformationHandler = informationHandler;
        }

        public bool HasSameProperties(DataModel.Symbols.DataModel dataModel, MapFormatNumber mapFormat, ArrayIndexForm arrayIndexForm, IInformationHandler informationHandler)
        {
            return mDataModel == dataModel && mMapFormat == mapFormat && mArrayIndexForm == arrayIndexForm && mInformationHandler == informationHandler;
        }

        public List<IEntry> GetFlattendTopLevelEntries(ulong startAddress, ulong endAddress)
        {
            // uint.MaxValue as the expansion count lists every array element; only leaves inside
            // the inclusive address range are kept.
            return GetFlattenedEntries(uint.MaxValue, startAddress, endAddress).ToList();
        }

        public Dictionary<ulong, List<IEntry>> GetFlattenedEntries(HashSet<ulong> startAddresses)
        {
            var result = new Dictionary<ulong, List<IEntry>>();
            // The whole address range is walked once, and only leaves whose address is one of the
            // start addresses are kept, grouped by address. Several leaves can share an address,
            // such as the members of a union; a start address with no match gets no key.
            foreach (IEntry entry in GetFlattenedEntries(uint.MaxValue, 0, ulong.MaxValue).Where(e => startAddresses.Contains(e.Address)))
            {
                if (!result.TryGetValue(entry.Address, out var entries))
                {
                    result.Add(entry.Address, entries = new List<IEntry>());
                }
                entries.Add(entry);
            }
            return result;
        }

        /// <summary>
        /// Lists the scalar entries whose address lies between the two addresses, with at most arrayExpansionCount elements of an array.
        /// </summary>
        public IEnumerable<IEntry> GetFlattenedEntries(uint arrayExpansionCount, ulong startAddress, ulong endAddress)
        {
            foreach (IDataEntry dataEntry in mDataModel.GetTopLevelEntries())
            {
                var entry = new Entry(dataEntry.Name, dataEntry.Type, dataEntry.Address, null, dataEntry);
                foreach (IEntry flatEntry in Flatten(entry, arrayExpansionCount))
                {
                    // The range test applies to leaves only, so a structure that starts before
                    // startAddress still yields those members that lie inside the range.
                    if (flatEntry.Address >= startAddress && flatEntry.Address <= endAddress)
                    {
                        yield return flatEntry;
                    }
                }
            }
        }

        private IEnumerable<IEntry> Flatten(IEntry entry, uint arrayExpansionCount)
        {
            IEntryType type = entry.Type;
            // Typedef chains are followed to the underlying type, while the entry keeps its
            // declared type.
            while (type is ITypedef typedef)
            {
                type = typedef.RefType;
            }

            if (type is IUdtBaseEntryType udt)
            {
                foreach (IMemberDataEntry member in udt.DataMembersAll)
                {
                    // A member's address is the parent address plus the member's offset in the
                    // type, and the member becomes the child's data entry.
                    IEntry child = EntryFactory.CreateChildEntry(entry, member.Name, member.Type, entry.Address + udt.GetOffset(member), member);
                    foreach (IEntry flatEntry in Flatten(child, arrayExpansionCount))
                    {
                        yield return flatEntry;
                    }
                }
            }
            else if (type is IArrayEntryType array)
            {
                var names = new ArrayElementNameProvider(mMapFormat, mArrayIndexForm, array.ArrDimensionSizes);
                // The element count is the product of all dimension sizes, e.g. sizes 2 and 3 give
                // 6. The loop also stops at arrayExpansionCount, and that cap applies to each
                // nested array on its own.
                uint count = array.ArrDimensionSizes.Aggregate(1u, (product, size) => product * size);
                for (uint linear = 0; linear < count && linear < arrayExpansionCount; linear++)
                {
                    var element = new ArrayElement(Delinearize(array.ArrDimensionSizes, linear), array);
                    // Element children use an empty separator, so the provider's name, such as
                    // "[1][1]", is appended directly to the parent's full name.
                    IEntry child = EntryFactory.CreateChildEntry(entry, names.GetName(element.ArrayIndices), element, entry.Address + element.Offset);
                    foreach (IEntry flatEntry in Flatten(child, arrayExpansionCount))
                    {
                        yield return flatEntry;
                    }
                }
            }
            else
            {
                yield return entry;
            }
        }

        /// <summary>
        /// Turns a linear index into one index per dimension, with the last dimension varying
        /// fastest. For sizes [2,3] and linear 4: i=1 gives 4 % 3 = 1 and linear 1; i=0 gives 1 % 2
        /// = 1, so the indices are [1,1].
        /// </summary>
        private static uint[] Delinearize(uint[] dimensionSizes, uint linear)
        {
            var indices = new uint[dimensionSizes.Length];
            for (int i = dimensionSizes.Length - 1; i >= 0; i--)
            {
                indices[i] = linear % dimensionSizes[i];
                linear /= dimensionSizes[i];
            }
            return indices;
        }
    }
}
