/*
 * Connects native callers to a managed link-map factory, and adds a set of small native helpers.
 * Each Create/Get wrapper reads a GCHandle value stored in the first eight bytes of the native
 * wrapper and recovers the FactoryForCliClient it targets. It then copies any native name into a
 * managed string, forwards the call and returns the factory's object id. A zero slot or a handle
 * with no target returns 0 (or false) without calling the factory. AllocFactoryHandle must run
 * before SetFactoryHandle, and both must run before a forwarding call can reach a factory. The
 * remaining methods map DWARF attribute forms and base types to codes, keep shared counters, and
 * wrap GCHandle access, deallocation and iterator construction.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Vector.MCD.LinkMap.DataModel.Factory;
using Vector.MCD.LinkMapReader;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns 0 when no factory is attached; otherwise returns the id CreateMemberData produces
    /// for a member at byteOffset inside the parent class.
    /// </summary>
    internal static ulong CreateMemberDataId(VCLIFactoryWrapper* wrapper, ATL.bk* memberName, ulong objIdOfMemberType, ulong objIdOfParentClass, uint byteOffset, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
    {
        // The wrapper's first eight bytes hold the raw GCHandle value; 0 means no handle was ever
        // allocated into it.
        ulong ptr = (ulong)*(long*)wrapper;
        // The || short-circuits, so the handle is converted only when it is non-zero. A handle
        // that exists but has no target, as right after AllocFactoryHandle, also returns 0 instead
        // of calling through a null factory.
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        // new string(char*) copies the characters, so the factory receives a managed string and
        // keeps no reference to the native buffer.
        string n = new string(kwx((ATL.cd*)memberName));
        // The handle is read again from the same slot rather than reusing ptr; both reads give the
        // same value.
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateMemberData(n, objIdOfMemberType, objIdOfParentClass, byteOffset, addressExtension, addressExtensionIsValid);
    }
    /// <summary>
    /// Uses the same guard and name copy as CreateMemberDataId, but passes an absolute address with
    /// its own validity flag in place of a byte offset.
    /// </summary>
    internal static ulong CreateMemberStaticDataId(VCLIFactoryWrapper* wrapper, ATL.bk* memberName, ulong objIdOfMemberType, ulong objIdOfParentClass, ulong address, [MarshalAs(UnmanagedType.U1)] bool addressIsValid, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)memberName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateMemberStaticData(n, objIdOfMemberType, objIdOfParentClass, address, addressIsValid, addressExtension, addressExtensionIsValid);
    }
    /// <summary>
    /// Same path as CreateMemberDataId, with the parent id naming a union instead of a class.
    /// </summary>
    internal static ulong CreateUnionMemberDataId(VCLIFactoryWrapper* wrapper, ATL.bk* memberName, ulong objIdOfMemberType, ulong objIdOfParentUnion, uint byteOffset, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)memberName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateUnionMemberData(n, objIdOfMemberType, objIdOfParentUnion, byteOffset, addressExtension, addressExtensionIsValid);
    }
    /// <summary>
    /// byteOffset, bitOffset and bitSize are passed through unchanged; the factory receives all
    /// three.
    /// </summary>
    internal static ulong CreateBitfieldInUdtId(VCLIFactoryWrapper* wrapper, ATL.bk* memberName, ulong objIdOfBitfieldType, ulong ObjectIdOfParentUdt, uint byteOffset, uint bitOffset, uint bitSize, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)memberName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateBitfieldInUdt(n, objIdOfBitfieldType, ObjectIdOfParentUdt, byteOffset, bitOffset, bitSize, addressExtension, addressExtensionIsValid);
    }
    /// <summary>
    /// Takes no name, so there is no string conversion; only the guard and the forward remain.
    /// </summary>
    internal static ulong CreatePointerEntryTypeId(VCLIFactoryWrapper* wrapper, ulong objIdOfReferencedType, ulong ptrSize, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreatePointerEntryType(objIdOfReferencedType, ptrSize, objIdParentScope);
    }
    internal static ulong GetEnumTableId(VCLIFactoryWrapper* wrapper, ATL.bk* tableName, ulong objIdOfScopeParent)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)tableName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetEnumTable(n, objIdOfScopeParent);
    }
    internal static ulong CreateEnumTableId(VCLIFactoryWrapper* wrapper, ATL.bk* tableName, ulong objIdOfUnderlyingType, ulong objIdOfScopeParent, [MarshalAs(UnmanagedType.U1)] bool anonymous)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)tableName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateEnumTable(n, objIdOfUnderlyingType, objIdOfScopeParent, anonymous);
    }
    /// <summary>
    /// Returns false rather than 0 when no factory is attached, so a caller cannot tell that case
    /// from the factory itself returning false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AddEnumDescriptionToEnumTable(VCLIFactoryWrapper* wrapper, ulong objIdOfEnumTable, int enumValue, ATL.bk* enumText)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return false;
        string n = new string(kwx((ATL.cd*)enumText));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).AddEnumDescriptionToEnumTable(objIdOfEnumTable, enumValue, n);
    }
    /// <summary>
    /// Looks up by name within the given scope; the overload below omits the scope.
    /// </summary>
    internal static ulong GetGlobalDataId(VCLIFactoryWrapper* wrapper, ATL.bk* symName, ulong objIdOfScopeParent)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)symName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetGlobalData(n, objIdOfScopeParent);
    }
    internal static ulong GetGlobalDataId(VCLIFactoryWrapper* wrapper, ATL.bk* symName)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)symName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetGlobalData(n);
    }
    internal static ulong GetGlobalDataByAddressId(VCLIFactoryWrapper* wrapper, ulong address)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetGlobalDataByAddress(address);
    }
    /// <summary>
    /// Same guard and name copy as the other wrappers.
    /// </summary>
    internal static ulong CreateGlobalDataId(VCLIFactoryWrapper* wrapper, ATL.bk* symName, ulong objIdOfSymType, ulong objIdOfScopeParent, ulong address, [MarshalAs(UnmanagedType.U1)] bool addressIsValid, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)symName));
        // The factory takes the address before the scope parent, so the arguments are passed in a
        // different order from this method's parameters.
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateGlobalData(n, objIdOfSymType, address, objIdOfScopeParent, addressIsValid, addressExtension, addressExtensionIsValid);
    }
    internal static ulong GetFunctionId(VCLIFactoryWrapper* wrapper, ATL.bk* name, ulong functionType, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)name));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetFunction(n, functionType, objIdParentScope);
    }
    internal static ulong CreateFunctionId(VCLIFactoryWrapper* wrapper, ATL.bk* name, ulong objIdFunctionType, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)name));
        // The factory's final argument is fixed to false here.
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateFunction(n, objIdFunctionType, objIdParentScope, false);
    }
    /// <summary>
    /// Overload that also passes a compile-unit id; the final factory argument is again false.
    /// </summary>
    internal static ulong CreateFunctionId(VCLIFactoryWrapper* wrapper, ATL.bk* name, ulong objIdFunctionType, ulong objIdParentScope, ulong objIdCompileUnit)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)name));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateFunction(n, objIdFunctionType, objIdParentScope, objIdCompileUnit, false);
    }
    internal static ulong GetTypedefEntryTypeId(VCLIFactoryWrapper* wrapper, ATL.bk* aliasName, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)aliasName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetTypedefEntryType(n, objIdParentScope);
    }
    internal static ulong CreateTypedefEntryTypeId(VCLIFactoryWrapper* wrapper, ATL.bk* aliasName, ulong objIdReferencedType, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)aliasName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateTypedefEntryType(n, objIdReferencedType, objIdParentScope);
    }
    internal static ulong GetOldBitfieldEntryTypeId(VCLIFactoryWrapper* wrapper, ulong objIdOfBaseType, int bitOffset, uint bitSize, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        // bitSize is widened from uint to ulong; bitOffset stays a signed int.
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetOldBitfieldEntryType(objIdOfBaseType, bitOffset, (ulong)bitSize, objIdParentScope);
    }
    internal static ulong CreateOldBitfieldEntryTypeId(VCLIFactoryWrapper* wrapper, ulong objIdOfBaseType, int bitOffset, uint bitSize, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateOldBitfieldEntryType(objIdOfBaseType, bitOffset, (ulong)bitSize, objIdParentScope);
    }
    internal static ulong GetSectionEntryTypeId(VCLIFactoryWrapper* wrapper, uint size, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        // size is widened to ulong before the call.
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetSectionEntryType((ulong)size, objIdParentScope);
    }
    internal static ulong CreateSectionEntryTypeId(VCLIFactoryWrapper* wrapper, uint size, ulong objIdParentScope)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateSectionEntryType((ulong)size, objIdParentScope);
    }
    internal static ulong GetSegmentId(VCLIFactoryWrapper* wrapper, ATL.bk* segmentName)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)segmentName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).GetSegment(n);
    }
    internal static ulong CreateSegmentId(VCLIFactoryWrapper* wrapper, ATL.bk* segmentName, ulong address, ulong size)
    {
        ulong ptr = (ulong)*(long*)wrapper;
        if(ptr == 0
        || GetFactoryIfValid((bq*)ptr) is null)
            return default;
        string n = new string(kwx((ATL.cd*)segmentName));
        return GetFactoryFromHandle((bq*)*(long*)wrapper).CreateSegment(n, address, size);
    }
    /// <summary>
    /// Reads the pointer-sized handle value from root and returns its target cast to
    /// FactoryForCliClient. A null target gives null, and a target of another type makes the cast
    /// throw InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static FactoryForCliClient GetFactoryFromHandle(bq* root)
    {
        nint ptrGCHandle = new IntPtr(*(long*)root);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        return (FactoryForCliClient)gcHandle.Target;
    }
    /// <summary>
    /// Uses the same steps as GetFactoryFromHandle. The wrappers treat its null result as "no
    /// factory attached".
    /// </summary>
    [SecuritySafeCritical]
    internal static FactoryForCliClient GetFactoryIfValid(bq* root)
    {
        nint ptrGCHandle = new IntPtr(*(long*)root);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        return (FactoryForCliClient)gcHandle.Target;
    }
    /// <summary>
    /// Replaces the target of the existing handle in place. The slot value does not change, so
    /// every later read of root sees the new factory. Converting a zero IntPtr to GCHandle throws,
    /// so AllocFactoryHandle must have filled root first.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static bq* SetFactoryHandle(bq* root, FactoryForCliClient t)
    {
        nint ptrGCHandle = new IntPtr(*(long*)root);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        gcHandle.Target = t;
        return root;
    }
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static bq* AllocFactoryHandle(bq* root)
    {
        // GCHandle.Alloc(null) creates a Normal handle with no target. Its value is written into
        // root's first eight bytes, so Get calls return null until SetFactoryHandle supplies a
        // factory.
        IntPtr ptrGCHandle = (IntPtr)GCHandle.Alloc(null);
        *(void**)root = ptrGCHandle.ToPointer();
        return root;
    }
    internal static void gyj(std.bp* container)
    {
        gym(container);
    }
    internal static void gyk(std.bo* container)
    {
        gyn(container);
    }
    /// <summary>
    /// Passes the block pointer and count to gwk with 4 and 4, which match sizeof(uint) and its
    /// alignment.
    /// </summary>
    internal static void gyp(std.bv* allocator, uint* _Ptr, ulong _Count)
    {
        gwk((void*)_Ptr, _Count, 4, 4);
    }
    internal static void gys()
    {
        kwv();
    }
    /// <summary>
    /// Starts the CRC-32 register at all ones, as the standard CRC-32 algorithm requires.
    /// </summary>
    internal static void CRC32_InitChecksum(uint* crcvalue)
    {
        *crcvalue = uint.MaxValue;
    }
    /// <summary>
    /// Applies the final bitwise complement; a register holding 0xFFFFFFFF, for example, finishes
    /// as 0.
    /// </summary>
    internal static void CRC32_FinishChecksum(uint* crcvalue)
    {
        *crcvalue = ~(*crcvalue);
    }
    internal static void gyy(std.bu* container)
    {
    }
    internal static void gyz(std.bs._Bxty* buffer)
    {
    }
    /// <summary>
    /// Returns long.MaxValue whatever the iterator holds.
    /// </summary>
    internal static ulong gzb(std.br* iterator)
    {
        return 9223372036854775807;
    }
    /// <summary>
    /// Deletes the cache at most once: the slot is zeroed after gzt, so a second call finds null
    /// and does nothing.
    /// </summary>
    internal static void gzu(VElfFileCachePtr* cachePtr)
    {
        VElfFileCache* _Ptr = (VElfFileCache*)*(long*)cachePtr;
        if(_Ptr != null)
        {
            gzt(_Ptr);
            *(long*)cachePtr = 0;
        }
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool haa(VStdItem* item)
    {
        return false;
    }
    internal static uint hab(VStdItem* item)
    {
        return 0;
    }
    internal static void hac(VStdItem* item, uint elementSize)
    {
    }
    internal static void hag(VStdItem* item, int nDim, uint* dimSize)
    {
    }
    internal static void haw(VVariableStdItem* item)
    {
        ijm((VStdItem*)item);
    }
    internal static void haz(std.fc* container)
    {
        hgs((std.fy*)container);
    }
    internal static void hbb(VLocTabBuffer* buffer)
    {
        gzw((VElfBuffer*)buffer);
    }
    internal static void hbe(std.fd* container)
    {
        hgo((std.fv*)container);
    }
    internal static void hbs(std.ff* container)
    {
        hgl((std.fs*)container);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hcg(VDwarf2Section* section)
    {
        return bpy != 0;
    }
    internal static void hdf(VDwarf2Section* section)
    {
    }
    internal static void hdk(VElfString* elfString)
    {
        iaa((VStdMapFile*)elfString);
    }
    /// <summary>
    /// Maps a DWARF attribute form to a small category code. Forms are grouped: for example,
    /// DW_FORM_data4 and DW_FORM_sec_offset both give 3, DW_FORM_exprloc shares 2 with the block
    /// forms, and DW_FORM_ref_sig8 shares 1 with the reference forms.
    /// </summary>
    internal static uint hdp(VDie2* die, uint attrForm)
    {
        switch(attrForm)
        {
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_addr:
                {
                    return 4;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_block2:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_block4:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_block:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_block1:
                {
                    return 2;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_data2:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_data4:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_data8:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_data1:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_sdata:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_udata:
                {
                    return 3;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_string:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_strp:
                {
                    return 6;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_flag:
                {
                    return 5;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_ref_addr:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_ref1:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_ref2:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_ref4:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_ref8:
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_ref_udata:
                {
                    return 1;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_indirect:
                {
                    return 7;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_sec_offset:
                {
                    return 3;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_exprloc:
                {
                    return 2;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_flag_present:
                {
                    return 8;
                }
            case (uint)VDwarf.Dwarf_Form_Constants.DW_FORM_ref_sig8:
                {
                    return 1;
                }
            default:
                {
                    break;
                }
        }
        // A form that matches no case gives 0, which no case returns.
        return 0;
    }
    /// <summary>
    /// Decrements the shared atw counter; the argument is unused.
    /// </summary>
    internal static void hdu(VProcessArrayTypeNestLevel* nestLevel)
    {
        atw--;
    }
    /// <summary>
    /// When brc is non-zero, moves whole bytes out of a bit offset into the address or the address
    /// offset and keeps only the remaining 0–7 bits. For example, bitOffset 19 gives bytes 2 and
    /// leaves bitOffset 3. The 2 is then added to *address if isBitPieceInAddress is set, otherwise
    /// to *addressOffset.
    /// </summary>
    internal static void hea(uint* bitOffset, bool* isBitPieceInAddress, uint* address, int* addressOffset)
    {
        if(brc != 0)
        {
            int newbitoffset = (int)*bitOffset;
            // After the cast to int, 0 and any value above int.MaxValue (which becomes negative)
            // leave every output unchanged.
            if(newbitoffset > 0)
            {
                // Shifting right by 3 divides by 8, giving the whole bytes in the offset.
                int bytes = (int)((uint)newbitoffset >> 3);
                // Masking with 7 keeps the bit position within the last byte.
                newbitoffset &= 7;
                *bitOffset = (uint)newbitoffset;
                if(*isBitPieceInAddress)
                    *address = (uint)(((int)*address) + bytes);
                else
                    *addressOffset += bytes;
            }
        }
    }
    /// <summary>
    /// Maps a DWARF base-type encoding and byte size to a numeric type code. b records unsigned and
    /// f records floating point, and size then selects the code.
    /// </summary>
    internal static int heh(VDie2* die, uint baseType, uint byteSize)
    {
        bool b = false;
        bool f = false;
        switch(baseType)
        {
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_boolean:
                {
                    // Whether a boolean is treated as unsigned depends on the shared bpq value:
                    // with bpq > 0 a one-byte boolean gives 0x03, otherwise 0x02.
                    b = bpq > 0;
                    break;
                }
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_complex_float:
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_float:
                f = true;
                break;
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_signed:
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_signed_char:
                b = false;
                break;
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_unsigned:
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_unsigned_char:
                b = true;
                break;
            // Encoding 0x90 returns 0x8100 directly, without the size check.
            case 0x90:
                return 0x8100;
            default:
                // Any other encoding returns 0x14.
                return 0x14;
        }
        // Traced examples: unsigned at 4 bytes gives 0x0C, signed at 2 gives 0x05, float at 4
        // gives 0x0E. At size 1, f is not checked, so a one-byte float gives 0x02.
        switch(byteSize)
        {
            case 1:
                return b ? 0x03 : 0x02;
            case 2:
                return f ? 0x8105 : b ? 0x06 : 0x05;
            case 4:
                return f ? 0x0E : b ? 0x0C : 0x0B;
            case 8:
                // An eight-byte float gives 0x0F only when brs is 0, otherwise 0x0E; complex_float
                // follows the same path as float.
                return f ? (brs == 0 ? 0x0F : 0x0E) : b ? 0x8104 : 0x8103;
        }
        // Reached for sizes other than 1, 2, 4 and 8. Character encodings still get the one-byte
        // codes (unsigned_char at size 3 gives 0x03); every other encoding gives 0x14.
        switch(baseType)
        {
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_signed_char:
            case (uint)VDwarf.Dwarf_Attr_base_type.DW_ATE_unsigned_char:
                return b ? 0x03 : 0x02;
        }
        return 0x14;
    }
    internal static void hfo(VDie2* die)
    {
        // Increments the shared aub counter that hfu compares against att.
        aub = aub + 1;
    }
    internal static void hfp(VDie2* die)
    {
    }
    internal static void hfq(VDie2* die, int recCnt)
    {
    }
    internal static void hfr(VDie2* die, int recCnt, [MarshalAs(UnmanagedType.U1)] bool hasDIEChild)
    {
    }
    internal static void hfs(VDie2* die)
    {
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hft(VDie2* die)
    {
        return false;
    }
    internal static void hfu(VDie2* die)
    {
        // aub is read as int and compared with att.
        int now = (int)aub;
        int diff = now - att;
        // att is reset to the current count when the counter has gone back or run more than 10000
        // ahead. For example, att 0 and aub 10001 give diff 10001, so att becomes 10001; aub 5000
        // leaves att at 0.
        if(diff < 0
        || diff > 10000)
            att = now;
    }
    internal static void hfv(VDie2* die)
    {
    }
    internal static void hfw(VDie2* die, VCompileUnit* pCompileUnit, int saveOffset, sbyte* action)
    {
    }
    internal static void hfx(VDie2* die, VCompileUnit* pCompileUnit, uint oldTypeReference, uint typeReference, [MarshalAs(UnmanagedType.U1)] bool typeReferenceAsAddressFlag)
    {
    }
    internal static void hfy(VDie2* die)
    {
    }
    internal static void hfz(VDie2* die)
    {
    }
    internal static void hga(VDie2* die, sbyte* elementName)
    {
    }
    internal static void hgc(VDie2* die, [MarshalAs(UnmanagedType.U1)] bool beforeAttributes)
    {
    }
    internal static void hgd(std.fm* container)
    {
        hhj(container);
    }
    internal static void hgf(std.fo* container)
    {
        hhm(container);
    }
    /// <summary>
    /// Returns the VMapEntry targeted by the handle stored in n's first eight bytes; a null target
    /// gives null.
    /// </summary>
    [SecuritySafeCritical]
    internal static VMapEntry hgw(gb* n)
    {
        nint ptrGCHandle = new IntPtr(*(long*)n);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        return (VMapEntry)gcHandle.Target;
    }
    [SecuritySafeCritical]
    internal static VMapEntry hgx(gb* n)
    {
        nint ptrGCHandle = new IntPtr(*(long*)n);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        return (VMapEntry)gcHandle.Target;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot. Call it once per allocated handle, because converting
    /// the zeroed slot again throws.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void hgy(gb* n)
    {
        nint ptrGCHandle = new IntPtr(*(long*)n);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        gcHandle.Free();
        *(long*)n = 0;
    }
    /// <summary>
    /// Reads the VEnumTable target of the handle stored in tbl.
    /// </summary>
    [SecuritySafeCritical]
    internal static VEnumTable hgz(gd* tbl)
    {
        nint ptrGCHandle = new IntPtr(*(long*)tbl);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        return (VEnumTable)gcHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void hha(gd* tbl)
    {
        nint ptrGCHandle = new IntPtr(*(long*)tbl);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        gcHandle.Free();
        *(long*)tbl = 0;
    }
    /// <summary>
    /// Reads the VMapFile target of the handle stored in p.
    /// </summary>
    [SecuritySafeCritical]
    internal static VMapFile hhb(fa* p)
    {
        nint ptrGCHandle = new IntPtr(*(long*)p);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        return (VMapFile)gcHandle.Target;
    }
    [SecuritySafeCritical]
    internal static VMapFile hhc(fa* p)
    {
        nint ptrGCHandle = new IntPtr(*(long*)p);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        return (VMapFile)gcHandle.Target;
    }
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void hhd(fa* p)
    {
        nint ptrGCHandle = new IntPtr(*(long*)p);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        gcHandle.Free();
        *(long*)p = 0;
    }
    [SpecialName]
    internal static fa* hhe(fa* self, fa* r)
    {
        nint ptrGCHandle = new IntPtr(*(long*)r);
        GCHandle gcHandle = (GCHandle)ptrGCHandle;
        nint newPtr = (IntPtr)GCHandle.Alloc(gcHandle.Target);
        *(void**)self = newPtr.ToPointer();
        return self;
    }
    /// <summary>
    /// Reads the block pointer stored at the start of the container and passes it to gwk with count
    /// 1 and the fixed values 56 and 8.
    /// </summary>
    internal static void hhg(std.gi* container)
    {
        gwk((void*)*(long*)container, 1, 56, 8);
    }
    internal static void hhh(std.gj* container)
    {
        gwk((void*)*(long*)container, 1, 56, 8);
    }
    internal static ulong hhn(std.fo* allocator)
    {
        return 2305843009213693951;
    }
    /// <summary>
    /// Works like hhg, but passes 40 in place of 56.
    /// </summary>
    internal static void hhs(std.gr* container)
    {
        gwk((void*)*(long*)container, 1, 40, 8);
    }
    /// <summary>
    /// Works like hhg, but passes 48 in place of 56.
    /// </summary>
    internal static void hhv(std.gv* container)
    {
        gwk((void*)*(long*)container, 1, 48, 8);
    }
    internal static void hhy(std.gy* container)
    {
        gwk((void*)*(long*)container, 1, 56, 8);
    }
    /// <summary>
    /// Passes the block and count to gwk with the fixed values 8 and 4.
    /// </summary>
    internal static void hif(std.gk* allocator, TDieAttribute* _Ptr, ulong _Count)
    {
        gwk((void*)_Ptr, _Count, 8, 4);
    }
    /// <summary>
    /// Returns the same pointer reinterpreted as std.hf*; nothing is allocated.
    /// </summary>
    internal static std.hf* hij(std.he* allocator)
    {
        return (std.hf*)allocator;
    }
    /// <summary>
    /// Passes the block and count to gwk with the fixed values 8 and 8.
    /// </summary>
    internal static void hik(std.hf* allocator, std.eu* _Ptr, ulong _Count)
    {
        gwk((void*)_Ptr, _Count, 8, 8);
    }
    internal static std.hi* hip(std.hj* allocator)
    {
        return (std.hi*)allocator;
    }
    internal static void his(std.hi* allocator, std.ek* _Ptr, ulong _Count)
    {
        gwk((void*)_Ptr, _Count, 8, 8);
    }
    /// <summary>
    /// Stores the node pointer as the iterator's only state; the list pointer is ignored.
    /// </summary>
    internal static std.ia* hjh(std.ia* iterator, std.gt* _Pnode, std.gu* _Plist)
    {
        *(void**)iterator = _Pnode;
        return iterator;
    }
    internal static std.ib* hjl(std.ib* iterator, std.gw* _Pnode, std.gx* _Plist)
    {
        *(void**)iterator = _Pnode;
        return iterator;
    }
    internal static ulong hjo(std.fm* allocator)
    {
        return 2305843009213693951;
    }
    internal static std.ej* hjq(std.ej* iterator, std.hg* _Pnode, std.hh* _Plist)
    {
        *(void**)iterator = _Pnode;
        return iterator;
    }
    /// <summary>
    /// Forwards to hma with default tag and unused-parameter values, which select that overload,
    /// and reinterprets the allocator as std.hi*.
    /// </summary>
    internal static void hjr(std.fo* allocator, std.ek* _First, std.ek* _Last, std.ek* _Dest)
    {
        std._Unused_parameter unused = default;
        std._General_ptr_iterator_tag tag = default;
        hma(_First, _Last, _Dest, (std.hi*)allocator, tag, unused);
    }
    internal static std.el* hjs(std.el* iterator, std.hk* _Pnode, std.hl* _Plist)
    {
        *(void**)iterator = _Pnode;
        return iterator;
    }
    /// <summary>
    /// Forwards to hmb in the same way, reinterpreting the allocator as std.hf*.
    /// </summary>
    internal static void hjz(std.fm* allocator, std.eu* _First, std.eu* _Last, std.eu* _Dest)
    {
        std._Unused_parameter unused = default;
        std._General_ptr_iterator_tag tag = default;
        hmb(_First, _Last, _Dest, (std.hf*)allocator, tag, unused);
    }
    /// <summary>
    /// Passes the block and count to gwk with the fixed values 40 and 8.
    /// </summary>
    internal static void hkb(std.hm* allocator, std.gs* _Ptr, ulong _Count)
    {
        gwk((void*)_Ptr, _Count, 40, 8);
    }
    internal static void hke(std.ho* allocator, std.gt* _Ptr, ulong _Count)
    {
        gwk((void*)_Ptr, _Count, 48, 8);
    }
    internal static void hkf(std.hp* allocator, std.gw* _Ptr, ulong _Count)
    {
        gwk((void*)_Ptr, _Count, 56, 8);
    }
    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static TDieAttribute* hkp(TDieAttribute* _Ptr)
    {
        return _Ptr;
    }
    /// <summary>
    /// Does nothing; the allocator and pointer are ignored.
    /// </summary>
    internal static void hkq(std.gk* allocator, TDieAttribute* _Ptr)
    {
    }
}
