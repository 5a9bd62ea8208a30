/*
 * Static helpers for a map and debug-information reader, kept in one partial class and sharing
 * static state. Most bodies are thin. Release helpers hand a pointer, a count and two per-type
 * constants to gwk. Iterator setters store a node pointer in the first 8 bytes of their target.
 * GCHandle wrappers keep a managed object reachable from a native-layout struct. The rest map
 * fundamental type codes to sizes and datatype codes, compare keys, walk block chains, and drive
 * logging and nesting state held in static fields.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Vector.MCD.LinkMapReader;

internal partial class Module1
{
	/// <summary>
	/// Passes the node with count 1 and the constants 40 and 8 to gwk; the other release helpers
	/// below follow the same pattern with their own count and constants.
	/// </summary>
	internal static unsafe void hks(std.hm* _Al, std.gs* _Ptr)
	{
		gwk(_Ptr, 1uL, 40uL, 8uL);
	}

	internal static unsafe void hkx(std.eu* _First, std.eu* _Last, std.hf* _Al)
	{
	}

	internal static unsafe void hky(std.ek* _First, std.ek* _Last, std.hi* _Al)
	{
	}

	internal static unsafe void hle(iw* a)
	{
	}

	/// <summary>
	/// Never reads its arguments and never returns 0: the result is -1 when rand() yields at most
	/// 16383, otherwise 1.
	/// </summary>
	internal static unsafe int hln(iw* lhs, iw* rhs)
	{
		int num = 1;
		if (rand() <= 16383)
		{
			num = -num;
		}
		return num;
	}

	/// <summary>
	/// Compares the first 32 bits of each element as unsigned values: 1 when lhs is larger, 0 when
	/// equal, -1 (via ~0) otherwise. Because of the unsigned cast, a stored -1 (0xFFFFFFFF) ranks
	/// above 1.
	/// </summary>
	internal static unsafe int hlo(iw* lhs, iw* rhs)
	{
		uint num;
		uint num2 = (uint)(*(int*)(void*)lhs);
		num = (uint)(*(int*)(void*)rhs);
		if (num2 > num)
		{
			return 1;
		}
		int num3 = 0;
		if (num2 != num)
		{
			num3 = ~num3;
		}
		return num3;
	}

	/// <summary>
	/// Same unsigned three-way test, with the left key read straight from pAddr and the right one
	/// from the first 32 bits at ppRangeObj; for example 0x100 against 0x80 gives 1.
	/// </summary>
	internal static unsafe int hls(void* pAddr, iw* ppRangeObj)
	{
		uint num;
		uint num2 = (uint)(*(int*)pAddr);
		num = (uint)(*(int*)(void*)ppRangeObj);
		if (num2 >= num)
		{
			return (num2 > num) ? 1 : 0;
		}
		return -1;
	}

	/// <summary>
	/// hmf gets the address of a local copy of _Plist in the type it expects, not of the argument;
	/// b comes back unchanged as the result.
	/// </summary>
	internal static unsafe std.er* hlx(std.fi* a, std.er* b, std.er _Plist)
	{
		std.et ets = _Plist;
		hmf((std.ha*)a, (std.he*)b, (std.he*)&ets);
		return b;
	}

	internal static unsafe void hme(std.fj* a, std._Not_a_node_tag A_0)
	{
	}

	internal static unsafe void hlc(std.fi* a, std._Not_a_node_tag A_0)
	{
	}

	internal static unsafe void hmg(std.fv* a, std._Not_a_node_tag A_0)
	{
	}

	internal static unsafe void hmh(std.fy* a, std._Not_a_node_tag A_0)
	{
	}

	internal static unsafe void hmm(std.hy* a, std.hg* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 56uL, 8uL);
	}

	internal static unsafe void hmn(std.hz* a, std.hk* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 56uL, 8uL);
	}

	/// <summary>
	/// Same pattern as hlx, with the copy handed to hmy.
	/// </summary>
	internal static unsafe std.ev* hmw(std.fj* a, std.ev* b, std.ev _Plist)
	{
		std.ew ews = _Plist;
		hmy((std.ha*)a, (std.he*)b, (std.he*)&ews);
		return b;
	}

	internal static unsafe void hnh(std.gv* a, std.gt* _Pnode)
	{
		gwk(_Pnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void hnj(std.gy* a, std.gw* _Pnode)
	{
		gwk(_Pnode, 1uL, 56uL, 8uL);
	}

	internal static unsafe void delete(void* A_0, void* A_1)
	{
	}

	internal static unsafe void LogT(ATL.bk* text)
	{
	}

	internal static void LogNetT(string text)
	{
	}

	/// <summary>
	/// A null entry or one without a parent yields false instead of throwing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ParentIsArray(VMapEntry pEntry)
	{
		if (pEntry != null && pEntry.Parent != null && pEntry.Parent.Type == MapEntryType.MapEntryTypeArray)
		{
			return true;
		}
		return false;
	}

	internal static unsafe void hoa(std.jz* a)
	{
		hox((std.ke*)a);
	}

	internal static unsafe void hof(std.ka* a)
	{
		hou((std.kb*)a);
	}

	/// <summary>
	/// Dispatches on the entry type to the builder for that kind; struct and union builders also
	/// get suggestedSize, and the section builder gets neither the parent id nor the size. File and
	/// function entries, and any unlisted type, return 0 without calling a builder.
	/// </summary>
	internal static unsafe ulong hog(VModelTransformer* a, VMapEntry pEntry, ulong objIdOfParent, uint suggestedSize)
	{
		switch (pEntry.Type)
		{
		case MapEntryType.MapEntryTypeStruct:
			return hoh(a, pEntry, objIdOfParent, suggestedSize);
		case MapEntryType.MapEntryTypeArray:
			return hoi(a, pEntry, objIdOfParent);
		case MapEntryType.MapEntryTypeUnion:
			return hok(a, pEntry, objIdOfParent, suggestedSize);
		case MapEntryType.MapEntryTypeEnum:
			return hol(a, pEntry, objIdOfParent);
		case MapEntryType.MapEntryTypeSection:
			return hop(a, pEntry);
		default:
			return 0uL;
		case MapEntryType.MapEntryTypeNone:
			return hom(a, pEntry, objIdOfParent);
		case MapEntryType.MapEntryTypeFile:
		case MapEntryType.MapEntryTypeFunction:
			break;
		}
		return 0uL;
	}

	/// <summary>
	/// True only when both bits 0x80 and 0x40 are set: 0xC7 gives true, while 0x80 or 0x47 give
	/// false. The instance pointer is not read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool hor(VModelTransformer* a, uint baseType)
	{
		if ((baseType & 0xC0) == 192)
		{
			return true;
		}
		return false;
	}

	internal static unsafe std.kc* how(std.ke* a, std.kc* b)
	{
		*(long*)b = *(long*)a;
		return b;
	}

	internal static unsafe void hpb(std.kh* a)
	{
		gwk(*(long*)a, 1uL, 40uL, 8uL);
	}

	internal static unsafe void hpd(std.kl* a)
	{
		gwk(*(long*)a, 1uL, 48uL, 8uL);
	}

	/// <summary>
	/// Stores the node address in the first 8 bytes of the iterator and ignores _Plist; hpo, hrs,
	/// ieg, iej and hwz do the same for their types.
	/// </summary>
	internal static unsafe std.kn* hpj(std.kn* a, std.kf* _Pnode, std.kg* _Plist)
	{
		*(long*)a = (long)(void*)_Pnode;
		return a;
	}

	internal static unsafe std.ko* hpo(std.ko* a, std.kj* _Pnode, std.kk* _Plist)
	{
		*(long*)a = (long)(void*)_Pnode;
		return a;
	}

	internal static unsafe void hpx(std.kp* a, std.kf* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 40uL, 8uL);
	}

	internal static unsafe void hqb(std.kq* a, std.kj* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 48uL, 8uL);
	}

	internal static unsafe uint* hqe(uint* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void hqf(std.bv* __unnamed000, uint* _Ptr)
	{
	}

	internal static unsafe void hqk(std.kb* a, std._Not_a_node_tag A_0)
	{
	}

	internal static unsafe void hqp(std.kl* a, std.kj* _Pnode)
	{
		gwk(_Pnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void hqr(std.ke* a, std.kj* _Newnode)
	{
		gwk(_Newnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void hqw(std.kh* a, std.kf* _Pnode)
	{
		gwk(_Pnode, 1uL, 40uL, 8uL);
	}

	internal static unsafe void hrb(std.kz* a)
	{
		hrh((std.la*)a);
	}

	internal static unsafe void hrj(std.lb* a)
	{
		hrn(a);
	}

	internal static unsafe void hrk(std.le* a)
	{
		gwk(*(long*)a, 1uL, 40uL, 8uL);
	}

	internal static unsafe void hrq(std.lf* a, IniFileSetting** _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 8uL, 8uL);
	}

	internal static unsafe std.lg* hrs(std.lg* a, std.lc* _Pnode, std.ld* _Plist)
	{
		*(long*)a = (long)(void*)_Pnode;
		return a;
	}

	internal static unsafe void hrz(std.lh* a, std.lc* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 40uL, 8uL);
	}

	internal static unsafe IniFileSetting** hsc(IniFileSetting** _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void hsd(std.lf* __unnamed000, IniFileSetting** _Ptr)
	{
	}

	internal static unsafe void hsf(std.la* a, std._Not_a_node_tag A_0)
	{
	}

	internal static unsafe void hsj(std.le* a, std.lc* _Pnode)
	{
		gwk(_Pnode, 1uL, 40uL, 8uL);
	}

	/// <summary>
	/// Allocates a GCHandle with no target and stores its value in the first 8 bytes of a; the
	/// target can be set later through that handle, and the handle stays allocated until
	/// GCHandle.Free is called on it.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe fa* hhe(fa* a)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)a = (long)(void*)intPtr;
		return a;
	}

	/// <summary>
	/// Only when brc is nonzero, moves whole bytes out of the bit offset into the address offset.
	/// Example: bitOffset 19 adds 19 &gt;&gt; 3 = 2 to addressOffset and leaves 19 % 8 = 3. With
	/// brc zero both stay as passed.
	/// </summary>
	internal static unsafe void hvv(ushort* bitOffset, int* addressOffset)
	{
		if (brc != 0)
		{
			ushort num = *bitOffset;
			int num2 = (int)(num >> 3);
			*(short*)bitOffset = (short)(num % 8);
			*addressOffset += num2;
		}
	}

	/// <summary>
	/// Returns a byte size for a fundamental type code. The flag starts true and is cleared for 13,
	/// 16, 17, 22 and unknown codes; unknown codes also give size 0. Codes 7 to 9 and 13 take their
	/// size from hzw on the first 8 bytes of a, so the result depends on that object. Example: 5
	/// returns 2 with the flag true; 16 returns 8 with it false.
	/// </summary>
	internal static unsafe ushort hwc(VDie* a, ushort fundType, bool* isCANapeType)
	{
		*(sbyte*)isCANapeType = 1;
		switch (fundType)
		{
		case 1:
		case 2:
		case 3:
			return 1;
		case 4:
		case 5:
		case 6:
			return 2;
		case 7:
		case 8:
		case 9:
			return hzw(*(long*)a);
		case 10:
		case 11:
		case 12:
			return 4;
		case 13:
			*(sbyte*)isCANapeType = 0;
			return hzw(*(long*)a);
		case 14:
			return 4;
		case 15:
			return 8;
		case 16:
			*(sbyte*)isCANapeType = 0;
			return 8;
		case 17:
			*(sbyte*)isCANapeType = 0;
			return 8;
		case 18:
			return 8;
		case 21:
			return 1;
		case 22:
			*(sbyte*)isCANapeType = 0;
			return 8;
		case 33024:
			return 4;
		case 33025:
			return 1;
		case 33027:
			return 8;
		case 33028:
			return 8;
		default:
			*(sbyte*)isCANapeType = 0;
			return 0;
		}
	}

	/// <summary>
	/// Turns a byte count and signedness into a type code: 1 byte gives 1 unsigned or 3 signed, 2
	/// bytes 4 or 6, 4 bytes 10 or 12. Any other count, including 8, gives 0, which hwc treats as
	/// unknown with size 0.
	/// </summary>
	internal static unsafe ushort hwd(VDie* a, int nOfBytes, [MarshalAs(UnmanagedType.U1)] bool bUnsigned)
	{
		switch (nOfBytes)
		{
		case 1:
		{
			int result = 3;
			if (!bUnsigned)
			{
				return (ushort)result;
			}
			return 1;
		}
		case 2:
		{
			int result = 6;
			if (!bUnsigned)
			{
				return (ushort)result;
			}
			return 4;
		}
		case 4:
		{
			int result = 12;
			if (!bUnsigned)
			{
				return (ushort)result;
			}
			return 10;
		}
		default:
			return 0;
		}
	}

	/// <summary>
	/// Writes a datatype code into the first 32 bits of datatype and always returns true. Codes 3,
	/// 6, 9 and 12, the signed results of hwd, set the local flag; codes 7 to 9 depend on bse being
	/// 2, and 15 and 18 on brs being 0. Code 33026 has no case and ends as 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool hwe(ushort fundType, uint bitSize, VDatatype* datatype)
	{
		bool result = false;
		switch (fundType)
		{
		case 1:
		case 2:
			*(int*)datatype = 199;
			break;
		case 3:
			*(int*)datatype = 135;
			result = true;
			break;
		case 4:
		case 5:
			*(int*)datatype = 207;
			break;
		case 6:
			*(int*)datatype = 143;
			result = true;
			break;
		case 7:
		case 8:
			*(int*)datatype = (bse == 2) ? 207 : 223;
			break;
		case 9:
			*(int*)datatype = (bse == 2) ? 143 : 159;
			result = true;
			break;
		case 10:
		case 11:
			*(int*)datatype = 223;
			break;
		case 12:
			*(int*)datatype = 159;
			result = true;
			break;
		case 14:
			*(int*)datatype = 1;
			break;
		case 15:
		case 18:
			*(int*)datatype = (brs == 0) ? 2 : 1;
			break;
		case 21:
			*(int*)datatype = 199;
			break;
		case 33024:
			*(int*)datatype = 0;
			break;
		// Returns at once, so a bitSize given with this code is never applied.
		case 33025:
			*(int*)datatype = 0;
			return true;
		case 33027:
			*(int*)datatype = 255;
			break;
		case 33028:
			*(int*)datatype = 191;
			break;
		case 33029:
			*(int*)datatype = 4;
			break;
		default:
			*(int*)datatype = 0;
			break;
		}
		// A nonzero bitSize replaces the code chosen above: 128 when the flag was set, otherwise
		// 192, then knp gets the bit count. Example: code 6 with bitSize 5 ends as 128 plus
		// knp(datatype, 5); with bitSize 0 it stays 143.
		if (bitSize > 0)
		{
			if (result)
			{
				*(int*)datatype = 128;
				knp(datatype, (int)bitSize);
			}
			else
			{
				*(int*)datatype = 192;
				knp(datatype, (int)bitSize);
			}
		}
		return true;
	}

	internal static unsafe void hwp(VDie* a, [MarshalAs(UnmanagedType.U1)] bool beforeAttributes)
	{
	}

	internal static unsafe void hws(std.ga* a)
	{
		hwv(a);
	}

	/// <summary>
	/// Resolves the handle stored in r and allocates a second, independent handle to the same
	/// target for a, so each copy must be freed on its own; idb does the same for gd.
	/// </summary>
	[SpecialName]
	internal static unsafe gb* hwt(gb* a, gb* r)
	{
		IntPtr o = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)o;
		*(long*)a = (long)(IntPtr)GCHandle.Alloc(gCHandle.Target);
		return a;
	}

	internal static unsafe void hwy(std.hq* a, VEnumeratorElementStruct* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 40uL, 8uL);
	}

	internal static unsafe std.lt* hwz(std.lt* a, VEnumeratorElementStruct* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)a = (long)(void*)_Parg;
		return a;
	}

	internal static unsafe VEnumeratorElementStruct* hxa(VEnumeratorElementStruct* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void hxt(VElfSymbolMap* a)
	{
		ich(a);
	}

	internal static unsafe void hxv(std.ex* a)
	{
		idg((std.gh*)a);
	}

	internal static unsafe void hxx(VElfSymbolNamesMap* a)
	{
		ick(a);
	}

	internal static unsafe void hye(std.ey* a)
	{
		ide((std.gg*)a);
	}

	internal static unsafe void hyg(std.ez* a)
	{
		icy((std.gc*)a);
	}

	internal static unsafe void hyh(VStdItemDataManagerAutodelete* a)
	{
		ikt();
	}

	internal static unsafe void hyw(VElfFileCache* a)
	{
		// Deletes the object whose pointer sits in the first 8 bytes of a, passing 1 as the second
		// argument.
		delete((void*)(*(long*)a), (void*)1);
	}

	/// <summary>
	/// The 8-byte read is cast to uint and keeps only its low 32 bits; any width other than 1, 2, 4
	/// or 8 returns 0 without reading.
	/// </summary>
	internal static unsafe uint hzv(VElfBuffer* a, int numOfBytes)
	{
		switch (numOfBytes)
		{
		case 1:
			return hzs(a);
		case 2:
			return hzr(a);
		case 4:
			return hzj(a);
		case 8:
			return (uint)hzi(a);
		default:
			return 0u;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool iab(VStdMapFile* a)
	{
		return true;
	}

	/// <summary>
	/// Closes the handle kept in the first 8 bytes if one is set, then clears it, so a second call
	/// does nothing.
	/// </summary>
	internal static unsafe void iac(VStdMapFile* a)
	{
		ulong num = (ulong)(*(long*)a);
		if (num != 0)
		{
			fclose(num);
		}
		*(long*)a = 0L;
	}

	internal static unsafe void ias(Elf64_Shdr* sectionInfo, int index)
	{
	}

	/// <summary>
	/// nestup and nestdown move the nesting indent bsk by 4 and resetnesting sets it to 0, so each
	/// nestup needs a matching nestdown for the indent to return to its start.
	/// </summary>
	internal static void nestup()
	{
		bsk = (sbyte)(bsk + 4);
	}

	internal static void nestdown()
	{
		bsk = (sbyte)(bsk - 4);
	}

	internal static void resetnesting()
	{
		bsk = 0;
	}

	/// <summary>
	/// Sets the bypass count, then calls elflogPause(false), which uses one of them at once.
	/// Example: with 3 the count drops to 2, so the next two elflogPause calls force logging on
	/// whatever they pass, and the one after is honoured again.
	/// </summary>
	internal static void elflogUnPauseForNextNRecords(int unpauseCount)
	{
		bsg = unpauseCount;
		elflogPause(pause: false);
	}

	/// <summary>
	/// While bsg is positive, each call takes one from it and forces logging on (bqn = 1, bsh =
	/// false), ignoring pause. Otherwise pausing happens only when logging is on and not already
	/// paused here, and bsh records that this method turned it off. Unpausing restores bqn only
	/// when bsh is set, so a bqn of 0 set elsewhere stays.
	/// </summary>
	internal static void elflogPause([MarshalAs(UnmanagedType.U1)] bool pause)
	{
		if (bsg > 0)
		{
			bsg--;
			bqn = 1;
			bsh = false;
		}
		else if (pause)
		{
			if (!bsh && bqn != 0)
			{
				bqn = 0;
				bsh = true;
			}
		}
		else if (bsh)
		{
			bsh = false;
			bqn = 1;
		}
	}

	/// <summary>
	/// Closes the shared file bsl if it is open and clears it, so repeated calls do nothing more.
	/// </summary>
	internal static unsafe void ibs()
	{
		if (bsl != null)
		{
			fclose(bsl);
			bsl = null;
		}
	}

	internal static unsafe void icd(VElfNamesObjectMap* a)
	{
	}

	internal static unsafe void ice(VElfSymbolMap* a)
	{
	}

	internal static unsafe void icl(VElfSymbolNamesMap* a)
	{
	}

	internal static unsafe void icu(std.mq* a)
	{
		idk(a);
	}

	internal static unsafe void icw(std.mr* a)
	{
		idp(a);
	}

	/// <summary>
	/// Casts the handle's target to VEnumTable; a target of another type throws
	/// InvalidCastException and a null target gives null. idh does the same for VELFReaderWrapper.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe VEnumTable icz(gd* a)
	{
		IntPtr o = new IntPtr(*(long*)a);
		GCHandle gCHandle = (GCHandle)o;
		return(VEnumTable) gCHandle.Target;
	}

	/// <summary>
	/// Changes the target of the existing handle in a without allocating a new one; ilb does the
	/// same for gb.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe gd* ida(gd* a, VEnumTable t)
	{
		IntPtr o = new IntPtr(*(long*)a);
		GCHandle gCHandle = (GCHandle)o;
		gCHandle.Target = t;
		return a;
	}

	[SpecialName]
	internal static unsafe gd* idb(gd* a, gd* r)
	{
		IntPtr o = new IntPtr(*(long*)r);
		GCHandle gCHandle = (GCHandle)o;
		*(long*)a = (long)(IntPtr)GCHandle.Alloc(gCHandle.Target);
		return a;
	}

	[SecuritySafeCritical]
	internal static unsafe VELFReaderWrapper idh(mp* a)
	{
		IntPtr o = new IntPtr(*(long*)a);
		GCHandle gCHandle = (GCHandle)o;
		return(VELFReaderWrapper) gCHandle.Target;
	}

	/// <summary>
	/// Frees the handle and zeroes the slot so the freed value is not left in a.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void idi(mp* a)
	{
		IntPtr o = new IntPtr(*(long*)a);
		GCHandle gCHandle = (GCHandle)o;
		gCHandle.Free();
		*(long*)a = 0L;
	}

	internal static unsafe void idn(std.mt* a, std.br* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 32uL, 8uL);
	}

	internal static unsafe void ids(std.mu* a, Elf64_Shdr** _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 8uL, 8uL);
	}

	internal static unsafe void idt(std.gz* a)
	{
		gwk(*(long*)a, 1uL, 48uL, 8uL);
	}

	internal static unsafe void idv(std.hc* a)
	{
		gwk(*(long*)a, 1uL, 48uL, 8uL);
	}

	internal static unsafe void idy(std.hd* a)
	{
		gwk(*(long*)a, 1uL, 48uL, 8uL);
	}

	internal static unsafe std.ii* ieg(std.ii* a, std.hs* _Pnode, std.ic* _Plist)
	{
		*(long*)a = (long)(void*)_Pnode;
		return a;
	}

	internal static unsafe std.hu* iej(std.hu* a, std.ha* _Pnode, std.hb* _Plist)
	{
		*(long*)a = (long)(void*)_Pnode;
		return a;
	}

	internal static unsafe void ier(std.ie* a, std.hs* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 48uL, 8uL);
	}

	internal static unsafe void ieu(std.hv* a, std.ha* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 48uL, 8uL);
	}

	internal static unsafe void iex(std.ig* a, std.hw* _Ptr, ulong _Count)
	{
		gwk(_Ptr, _Count, 48uL, 8uL);
	}

	internal static void ifa()
	{
	}

	internal static void ifb()
	{
	}

	internal static unsafe std.br* ifc(std.br* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe Elf64_Shdr** ife(Elf64_Shdr** _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void iff(std.mu* __unnamed000, Elf64_Shdr** _Ptr)
	{
	}

	internal static unsafe void ifq(std.gz* a, std.hs* _Pnode)
	{
		gwk(_Pnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void ifs(std.gc* a, std.hs* _Newnode)
	{
		gwk(_Newnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void ift(std.hc* a, std.ha* _Pnode)
	{
		gwk(_Pnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void ifv(std.gg* a, std.ha* _Newnode)
	{
		gwk(_Newnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void igc(std.hd* a, std.hw* _Pnode)
	{
		gwk(_Pnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void ige(std.gh* a, std.hw* _Newnode)
	{
		gwk(_Newnode, 1uL, 48uL, 8uL);
	}

	internal static unsafe void igt(VNecDie* a)
	{
	}

	/// <summary>
	/// Same size mapping as hwc with its own table: 19 and 20 give 0 with the flag false, 21 gives
	/// 8 with the flag false where hwc gives 1 and true, 23 gives 8, 24 to 26 give 1 with the flag
	/// true, and 33027 and 33028 fall to the default 0.
	/// </summary>
	internal static unsafe ushort ihd(VNecDie* a, ushort fundType, bool* isCANapeType)
	{
		*(sbyte*)isCANapeType = 1;
		switch (fundType)
		{
		case 1:
		case 2:
		case 3:
			return 1;
		case 4:
		case 5:
		case 6:
			return 2;
		case 7:
		case 8:
		case 9:
			return hzw(*(long*)a);
		case 10:
		case 11:
		case 12:
			return 4;
		case 13:
			*(sbyte*)isCANapeType = 0;
			return hzw(*(long*)a);
		case 14:
			return 4;
		case 15:
			return 8;
		case 16:
			*(sbyte*)isCANapeType = 0;
			return 8;
		case 17:
			*(sbyte*)isCANapeType = 0;
			return 8;
		case 18:
			return 8;
		case 19:
			*(sbyte*)isCANapeType = 0;
			return 0;
		case 20:
			*(sbyte*)isCANapeType = 0;
			return 0;
		case 21:
			*(sbyte*)isCANapeType = 0;
			return 8;
		case 22:
			*(sbyte*)isCANapeType = 0;
			return 8;
		case 23:
			*(sbyte*)isCANapeType = 0;
			return 8;
		case 24:
			return 1;
		case 25:
			return 1;
		case 26:
			return 1;
		case 33024:
			return 4;
		case 33025:
			return 1;
		default:
			*(sbyte*)isCANapeType = 0;
			return 0;
		}
	}

	/// <summary>
	/// When igs does not accept the current position, ihp is called until igs accepts, which ends
	/// in ihr and true, or until ihp returns false, which ends with false and no ihr call.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ihn(VNecDie* a)
	{
		if (!igs(*(long*)a))
		{
			while (ihp(a))
			{
				if (igs(*(long*)a))
				{
					ihr(a);
					return true;
				}
			}
			return false;
		}
		ihr(a);
		return true;
	}

	internal static unsafe ushort ihx(VNecDie* a, int nOfBytes, [MarshalAs(UnmanagedType.U1)] bool bUnsigned)
	{
		switch (nOfBytes)
		{
		case 1:
		{
			int result = 3;
			if (!bUnsigned)
			{
				return (ushort)result;
			}
			return 1;
		}
		case 2:
		{
			int result = 6;
			if (!bUnsigned)
			{
				return (ushort)result;
			}
			return 4;
		}
		case 4:
		{
			int result = 12;
			if (!bUnsigned)
			{
				return (ushort)result;
			}
			return 10;
		}
		default:
			return 0;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool iic(VNecDie* a)
	{
		return false;
	}

	/// <summary>
	/// Values 1 to 18 and 20 pass through; 0, 19 and unknown values become 33025; 21 to 23 become
	/// 33026 to 33028; 24 becomes 2, 25 becomes 3 and 26 becomes 21.
	/// </summary>
	internal static int Nec2DieBaseType(int baseType)
	{
		switch (baseType)
		{
		case 0:
			return 33025;
		case 1:
			return 1;
		case 2:
			return 2;
		case 3:
			return 3;
		case 4:
			return 4;
		case 5:
			return 5;
		case 6:
			return 6;
		case 7:
			return 7;
		case 8:
			return 8;
		case 9:
			return 9;
		case 10:
			return 10;
		case 11:
			return 11;
		case 12:
			return 12;
		case 13:
			return 13;
		case 14:
			return 14;
		case 15:
			return 15;
		case 16:
			return 16;
		case 17:
			return 17;
		case 18:
			return 18;
		case 19:
			return 33025;
		case 20:
			return 20;
		case 21:
			return 33026;
		case 22:
			return 33027;
		case 23:
			return 33028;
		case 24:
			return 2;
		case 25:
			return 3;
		case 26:
			return 21;
		default:
			return 33025;
		}
	}

	internal static unsafe uint iit(VStdItem* a)
	{
		return 0u;
	}

	internal static unsafe void iiu(VStdItem* a, uint address)
	{
	}

	internal static unsafe void iiv(VStdItem* a, ushort fundType)
	{
	}

	internal static unsafe void iiw(VStdItem* a, int addressOffset)
	{
	}

	internal static unsafe void iix(VStdItem* a, ushort bitOffset)
	{
	}

	internal static unsafe void iiy(VStdItem* a, uint bitSize)
	{
	}

	internal static unsafe void iiz(VStdItem* a, uint byteSize)
	{
	}

	internal static unsafe sbyte* ija(VStdItem* a)
	{
		return null;
	}

	internal static unsafe void ijb(VStdItem* a, sbyte* symbolName)
	{
	}

	internal static unsafe VElfEnumMapItem* ijc(VStdItem* a)
	{
		return null;
	}

	internal static unsafe void ijd(VStdItem* a, VElfEnumMapItem* enumMapItem)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ije(VDummyStdItem* a)
	{
		return true;
	}

	internal static void ijj()
	{
		cbt = 0u;
		cbs = 0u;
	}

	internal static unsafe void ike(VDummyStdItem* a)
	{
		ijm((VStdItem*)a);
	}

	internal static unsafe void ikh(VArrayStdItem* a)
	{
		ijm((VStdItem*)a);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ikq(VVariableStdItem* a, int level, VStdItemExpandStatistic* stat)
	{
		return iko((VStdItem*)a, level, stat);
	}

	/// <summary>
	/// Destroys the shared manager cbu through iku, then delete with 320, and clears cbu in every
	/// case, so a second call does nothing; hyh calls this without using its own argument.
	/// </summary>
	internal static unsafe void ikt()
	{
		VStdItemDataManager* ptr = cbu;
		if (cbu != null)
		{
			iku(cbu);
			delete(ptr, (void*)320);
		}
		cbu = null;
	}

	internal static unsafe void ikz(VStdItemDataManager* a, sbyte* name)
	{
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe gb* ilb(gb* a, VMapEntry t)
	{
		IntPtr o = new IntPtr(*(long*)a);
		GCHandle gCHandle = (GCHandle)o;
		gCHandle.Target = t;
		return a;
	}

	internal static unsafe void ild(np* a)
	{
		ilg(a);
	}

	internal static unsafe void ili(fb* a)
	{
		hmq(a);
	}

	internal static unsafe void ilk(nq* a)
	{
		iln(a);
	}

	/// <summary>
	/// Allocates room for nMax elements of cbElement bytes plus a 16-byte header through kxd and
	/// pushes the block on the front of the chain, its first 8 bytes pointing to the old head.
	/// Example: 10 elements of 24 bytes request 10 * 24 + 16 = 256 bytes. The product is taken in
	/// ulong, so it does not wrap at 32 bits.
	/// </summary>
	internal static unsafe VMPlex* ilo(VMPlex** head, uint nMax, uint cbElement)
	{
		VMPlex* ptr = (VMPlex*)kxd((ulong)nMax * (ulong)cbElement + 16uL);
		*(long*)ptr = *(long*)head;
		*(long*)head = (long)(void*)ptr;
		return ptr;
	}

	/// <summary>
	/// Frees a chain built by ilo, reading each next pointer before kws releases its block; a null
	/// chain does nothing.
	/// </summary>
	internal static unsafe void ilp(VMPlex* a)
	{
		VMPlex* ptr = a;
		if (a != null)
		{
			VMPlex* ptr2;
			do
			{
				ptr2 = (VMPlex*)(*(long*)ptr);
				kws(ptr);
				ptr = ptr2;
			}
			while (ptr2 != null);
		}
	}

	internal static unsafe void ilv(VMapStringToPtr* a)
	{
		ilu(a);
	}

	internal static unsafe int imu(VAttributes* a)
	{
		return 0;
	}

	internal static unsafe uint imv(VAttributes* a)
	{
		return 0u;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool imw(VAttributes* a, VIEEEReader* ieee)
	{
		return false;
	}

	/// <summary>
	/// Each attribute class returns the character code of the letter in its name: 65 'A' here, then
	/// 90 'Z', 84 'T', 103 'g', 83 'S', 85 'U', 69 'E' and 78 'N'.
	/// </summary>
	internal static unsafe sbyte inb(V_A_Attributes* a)
	{
		return 65;
	}

	internal static unsafe sbyte ine(V_Z_Attributes* a)
	{
		return 90;
	}

	internal static unsafe sbyte inh(V_T_Attributes* a)
	{
		return 84;
	}

	internal static unsafe sbyte ink(V_g_Attributes* a)
	{
		return 103;
	}

	internal static unsafe sbyte inr(V_S_Attributes* a)
	{
		return 83;
	}

	internal static unsafe sbyte inv(V_U_Attributes* a)
	{
		return 85;
	}

	/// <summary>
	/// The pointer cast hands kmr the start of the member as a VString; ior does the same for
	/// struct members.
	/// </summary>
	internal static unsafe void inz(VEnumAttributes.VMember* a)
	{
		kmr((VString*)a);
	}

	internal static unsafe sbyte iob(V_E_Attributes* a)
	{
		return 69;
	}

	internal static unsafe sbyte ioe(V_N_Attributes* a)
	{
		return 78;
	}

	internal static unsafe void ior(VStructAttributes.VMember* a)
	{
		kmr((VString*)a);
	}

	/// <summary>
	/// Counts the zero bits below the lowest set bit, the shift that aligns a mask with bit 0.
	/// Example: 0x30 gives 4 and 0x01 gives 0. A zero mask returns 0 first, since the loop would
	/// never end on it.
	/// </summary>
	internal static int CalcShift(uint mask)
	{
		if (mask == 0)
		{
			return 0;
		}
		int num = 0;
		if ((mask & 1) == 0)
		{
			do
			{
				num++;
				mask >>= 1;
			}
			while ((mask & 1) == 0);
		}
		return num;
	}

	internal static unsafe VIEEESectionList* iqd(VIEEESectionList* a)
	{
		isr((oj*)a, 0, 0, 128);
		return a;
	}

	internal static unsafe void iqq(VIEEEReader* a)
	{
	}
}
