/*
 * Bridges native callers to a managed FactoryForCliClient. Each wrapper from ejp to ekm reads a
 * GCHandle value kept in the first 8 bytes of the native wrapper, checks that the value is nonzero
 * and that its target is not null, copies any native string argument into a managed string, and
 * forwards the call to one factory method. When the guard fails, the wrapper returns 0, or false
 * for ejx. The handle has a fixed lifecycle: eku allocates an empty handle, eks attaches the
 * factory, the wrappers are called, and ekt frees the handle and zeroes the slot. The remaining
 * methods are small pointer helpers for native containers: iterator stepping and comparison,
 * element addressing, fixed maximum counts, and allocate/release pairs that pass matching size and
 * alignment constants to emt and eir.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Vector.MCD.LinkMap.DataModel.Factory;

internal partial class Module1
{
	/// <summary>
	/// Forwards to CreateMemberData behind a two-step guard. The order of the tests matters.
	/// Converting a zero IntPtr to a GCHandle throws InvalidOperationException, so the nonzero test
	/// on the slot must short-circuit before ekr resolves the handle and its target is checked for
	/// null.
	/// </summary>
	internal unsafe static ulong ejp(VCLIFactoryWrapper* b, ATL.bx* memberName, ulong objIdOfMemberType, ulong objIdOfParentClass, uint byteOffset, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			// The result of gok is copied into a new managed string. The factory receives only
			// this copy and never the native buffer.
			string memberName2 = new string(Module1.gok((ATL.ea*)memberName));
			// ekq resolves the same handle a second time instead of reusing ekr's result. Both
			// read the slot at offset 0, which is why the wrapper pointer can be cast to cd*.
			result = Module1.ekq((cd*)b).CreateMemberData(memberName2, objIdOfMemberType, objIdOfParentClass, byteOffset, addressExtension, addressExtensionIsValid);
		}
		else
		{
			// With no handle, or with a handle whose target is null, nothing is created and the
			// caller gets 0.
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Static-member form of ejp. It carries an absolute address plus a flag saying whether that
	/// address is valid, instead of a byte offset.
	/// </summary>
	internal unsafe static ulong ejq(VCLIFactoryWrapper* b, ATL.bx* memberName, ulong objIdOfMemberType, ulong objIdOfParentClass, ulong address, [MarshalAs(UnmanagedType.U1)] bool addressIsValid, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string memberName2 = new string(Module1.gok((ATL.ea*)memberName));
			result = Module1.ekq((cd*)b).CreateMemberStaticData(memberName2, objIdOfMemberType, objIdOfParentClass, address, addressIsValid, addressExtension, addressExtensionIsValid);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Same shape as ejp, but the parent id goes to CreateUnionMemberData as objIdOfParentUnion.
	/// </summary>
	internal unsafe static ulong ejr(VCLIFactoryWrapper* b, ATL.bx* memberName, ulong objIdOfMemberType, ulong objIdOfParentUnion, uint byteOffset, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string memberName2 = new string(Module1.gok((ATL.ea*)memberName));
			result = Module1.ekq((cd*)b).CreateUnionMemberData(memberName2, objIdOfMemberType, objIdOfParentUnion, byteOffset, addressExtension, addressExtensionIsValid);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Byte offset, bit offset and bit size are passed through unchanged as uint. No range check is
	/// done on them here.
	/// </summary>
	internal unsafe static ulong ejs(VCLIFactoryWrapper* b, ATL.bx* memberName, ulong objIdOfBitfieldType, ulong ObjectIdOfParentUdt, uint byteOffset, uint bitOffset, uint bitSize, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string memberName2 = new string(Module1.gok((ATL.ea*)memberName));
			result = Module1.ekq((cd*)b).CreateBitfieldInUdt(memberName2, objIdOfBitfieldType, ObjectIdOfParentUdt, byteOffset, bitOffset, bitSize, addressExtension, addressExtensionIsValid);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// There is no string to convert, so the guard leads straight to the factory call, with ptrSize
	/// passed through as given.
	/// </summary>
	internal unsafe static ulong eju(VCLIFactoryWrapper* b, ulong objIdOfReferencedType, ulong ptrSize, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			result = Module1.ekq((cd*)b).CreatePointerEntryType(objIdOfReferencedType, ptrSize, objIdParentScope);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Lookup counterpart of ejw. It takes only the table name and scope parent.
	/// </summary>
	internal unsafe static ulong ejv(VCLIFactoryWrapper* b, ATL.bx* tableName, ulong objIdOfScopeParent)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string tableName2 = new string(Module1.gok((ATL.ea*)tableName));
			result = Module1.ekq((cd*)b).GetEnumTable(tableName2, objIdOfScopeParent);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// The anonymous flag and the underlying type id go to CreateEnumTable as they arrive.
	/// </summary>
	internal unsafe static ulong ejw(VCLIFactoryWrapper* b, ATL.bx* tableName, ulong objIdOfUnderlyingType, ulong objIdOfScopeParent, [MarshalAs(UnmanagedType.U1)] bool anonymous)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string tableName2 = new string(Module1.gok((ATL.ea*)tableName));
			result = Module1.ekq((cd*)b).CreateEnumTable(tableName2, objIdOfUnderlyingType, objIdOfScopeParent, anonymous);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// The one wrapper here that returns bool, so its failure path yields false instead of 0.
	/// enumValue is a signed int, so a negative value such as -1 is forwarded unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ejx(VCLIFactoryWrapper* b, ulong objIdOfEnumTable, int enumValue, ATL.bx* enumText)
	{
		bool result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string enumText2 = new string(Module1.gok((ATL.ea*)enumText));
			result = Module1.ekq((cd*)b).AddEnumDescriptionToEnumTable(objIdOfEnumTable, enumValue, enumText2);
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Two overloads share this name. This one limits the lookup to a scope parent id; the next one
	/// calls the GetGlobalData overload that takes only the name.
	/// </summary>
	internal unsafe static ulong ejy(VCLIFactoryWrapper* b, ATL.bx* symName, ulong objIdOfScopeParent)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string symName2 = new string(Module1.gok((ATL.ea*)symName));
			result = Module1.ekq((cd*)b).GetGlobalData(symName2, objIdOfScopeParent);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	internal unsafe static ulong ejy(VCLIFactoryWrapper* b, ATL.bx* symName)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string symName2 = new string(Module1.gok((ATL.ea*)symName));
			result = Module1.ekq((cd*)b).GetGlobalData(symName2);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Looks up global data by address alone, with no string conversion.
	/// </summary>
	internal unsafe static ulong ejz(VCLIFactoryWrapper* b, ulong address)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			result = Module1.ekq((cd*)b).GetGlobalDataByAddress(address);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	internal unsafe static ulong eka(VCLIFactoryWrapper* b, ATL.bx* symName, ulong objIdOfSymType, ulong objIdOfScopeParent, ulong address, [MarshalAs(UnmanagedType.U1)] bool addressIsValid, short addressExtension, [MarshalAs(UnmanagedType.U1)] bool addressExtensionIsValid)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string symName2 = new string(Module1.gok((ATL.ea*)symName));
			// Arguments are forwarded with address placed before objIdOfScopeParent, which differs
			// from the order of this method's own parameters.
			result = Module1.ekq((cd*)b).CreateGlobalData(symName2, objIdOfSymType, address, objIdOfScopeParent, addressIsValid, addressExtension, addressExtensionIsValid);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// The function type id and parent scope go to GetFunction together with the copied name.
	/// </summary>
	internal unsafe static ulong ekb(VCLIFactoryWrapper* b, ATL.bx* name, ulong functionType, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string name2 = new string(Module1.gok((ATL.ea*)name));
			result = Module1.ekq((cd*)b).GetFunction(name2, functionType, objIdParentScope);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// This overload does not pass objIdParentScope to the factory. It uses it only to choose the
	/// public_static flag.
	/// </summary>
	internal unsafe static ulong ekc(VCLIFactoryWrapper* b, ATL.bx* name, ulong objIdFunctionType, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			bool public_static;
			// Worked example: a scope id of 0 gives public_static false, and any nonzero id, such
			// as 5, gives true.
			if (objIdParentScope == 0UL)
			{
				public_static = false;
			}
			else
			{
				public_static = true;
			}
			string name2 = new string(Module1.gok((ATL.ea*)name));
			result = Module1.ekq((cd*)b).CreateFunction(name2, objIdFunctionType, public_static);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// The overload that also takes a compile unit passes the parent scope and compile unit
	/// through, with a fixed false as the last argument.
	/// </summary>
	internal unsafe static ulong ekc(VCLIFactoryWrapper* b, ATL.bx* name, ulong objIdFunctionType, ulong objIdParentScope, ulong objIdCompileUnit)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string name2 = new string(Module1.gok((ATL.ea*)name));
			result = Module1.ekq((cd*)b).CreateFunction(name2, objIdFunctionType, objIdParentScope, objIdCompileUnit, false);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Lookup counterpart of ekg, keyed by alias name and parent scope.
	/// </summary>
	internal unsafe static ulong ekf(VCLIFactoryWrapper* b, ATL.bx* aliasName, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string aliasName2 = new string(Module1.gok((ATL.ea*)aliasName));
			result = Module1.ekq((cd*)b).GetTypedefEntryType(aliasName2, objIdParentScope);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	internal unsafe static ulong ekg(VCLIFactoryWrapper* b, ATL.bx* aliasName, ulong objIdReferencedType, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string aliasName2 = new string(Module1.gok((ATL.ea*)aliasName));
			result = Module1.ekq((cd*)b).CreateTypedefEntryType(aliasName2, objIdReferencedType, objIdParentScope);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// bitSize is widened from uint to ulong for the factory call. bitOffset stays a signed int, so
	/// a negative offset is passed as is.
	/// </summary>
	internal unsafe static ulong ekh(VCLIFactoryWrapper* b, ulong objIdOfBaseType, int bitOffset, uint bitSize, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			result = Module1.ekq((cd*)b).GetOldBitfieldEntryType(objIdOfBaseType, bitOffset, (ulong)bitSize, objIdParentScope);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Create counterpart of ekh, with the same widening of bitSize.
	/// </summary>
	internal unsafe static ulong eki(VCLIFactoryWrapper* b, ulong objIdOfBaseType, int bitOffset, uint bitSize, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			result = Module1.ekq((cd*)b).CreateOldBitfieldEntryType(objIdOfBaseType, bitOffset, (ulong)bitSize, objIdParentScope);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// size is widened from uint to ulong. For example, 16 stays 16, and no value can overflow.
	/// </summary>
	internal unsafe static ulong ekj(VCLIFactoryWrapper* b, uint size, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			result = Module1.ekq((cd*)b).GetSectionEntryType((ulong)size, objIdParentScope);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	internal unsafe static ulong ekk(VCLIFactoryWrapper* b, uint size, ulong objIdParentScope)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			result = Module1.ekq((cd*)b).CreateSectionEntryType((ulong)size, objIdParentScope);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Segments are looked up by name only, with no scope id.
	/// </summary>
	internal unsafe static ulong ekl(VCLIFactoryWrapper* b, ATL.bx* segmentName)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string segmentName2 = new string(Module1.gok((ATL.ea*)segmentName));
			result = Module1.ekq((cd*)b).GetSegment(segmentName2);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Address and size are forwarded unchanged together with the copied segment name.
	/// </summary>
	internal unsafe static ulong ekm(VCLIFactoryWrapper* b, ATL.bx* segmentName, ulong address, ulong size)
	{
		ulong result;
		if (*(long*)b != 0L && Module1.ekr((cd*)b) != null)
		{
			string segmentName2 = new string(Module1.gok((ATL.ea*)segmentName));
			result = Module1.ekq((cd*)b).CreateSegment(segmentName2, address, size);
		}
		else
		{
			result = 0UL;
		}
		return result;
	}

	/// <summary>
	/// Iterator inequality. It compares the pointers held in the first slot of each iterator, not
	/// the elements they point to.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ekn(std.cb* b, std.cb* _Right)
	{
		return *(long*)b != *(long*)_Right;
	}

	/// <summary>
	/// Advances the stored pointer by 8 bytes, which is one ulong element. A stored p becomes p +
	/// 8.
	/// </summary>
	internal unsafe static std.cc* eko(std.cc* b)
	{
		*(long*)b += 8L;
		return b;
	}

	/// <summary>
	/// Returns the stored pointer itself, typed as ulong*.
	/// </summary>
	internal unsafe static ulong* ekp(std.cc* b)
	{
		return (ulong*)(*(long*)b);
	}

	/// <summary>
	/// Reads the slot as an IntPtr, converts it to a GCHandle and casts the target. A null target
	/// yields null; a target of another type makes the cast throw.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static FactoryForCliClient ekq(cd* b)
	{
		IntPtr value = new IntPtr(*(long*)b);
		GCHandle gchandle = (GCHandle)value;
		return (FactoryForCliClient)gchandle.Target;
	}

	/// <summary>
	/// Same body as ekq. In the wrappers above it serves only the null test of the guard.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static FactoryForCliClient ekr(cd* b)
	{
		IntPtr value = new IntPtr(*(long*)b);
		GCHandle gchandle = (GCHandle)value;
		return (FactoryForCliClient)gchandle.Target;
	}

	/// <summary>
	/// Replaces the target of the handle already stored in b while leaving the handle value
	/// unchanged. eku must have filled the slot first, because a zero slot cannot be converted.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static cd* eks(cd* b, FactoryForCliClient t)
	{
		IntPtr value = new IntPtr(*(long*)b);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Target = t;
		return b;
	}

	/// <summary>
	/// Frees the handle and then zeroes the slot. After this, the wrappers fail their first test
	/// and return 0. A second call would find zero and fail to convert.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ekt(cd* b)
	{
		IntPtr value = new IntPtr(*(long*)b);
		GCHandle gchandle = (GCHandle)value;
		gchandle.Free();
		*(long*)b = 0L;
	}

	/// <summary>
	/// Allocates a handle with a null target and stores its value as a long. Until eks sets a
	/// target, the wrappers' null test fails.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static cd* eku(cd* b)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)b = (long)value;
		return b;
	}

	/// <summary>
	/// Element address is the base pointer plus 4 times _Pos. For example, _Pos 3 gives base + 12.
	/// There is no bounds check.
	/// </summary>
	internal unsafe static uint* ekv(std.ca* b, ulong _Pos)
	{
		return (uint*)((long)(_Pos * 4UL) + *(long*)b);
	}

	internal unsafe static void ekx(std.ca* b)
	{
		Module1.eln(b);
	}

	internal unsafe static std.cc* ekz(std.bz* b, std.cc* h)
	{
		*(long*)h = *(long*)b;
		return h;
	}

	internal unsafe static void ela(std.bz* b)
	{
		Module1.elo(b);
	}

	/// <summary>
	/// Returns b under another pointer type with no offset. The accessors below that only cast work
	/// the same way, viewing the object at b from its start.
	/// </summary>
	internal unsafe static uint** eld(std.cf* b)
	{
		return (uint**)b;
	}

	internal unsafe static uint** iqm(std.cf* b)
	{
		return (uint**)b;
	}

	/// <summary>
	/// Equality counterpart of ekn, comparing only the stored pointers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ele(std.cb* b, std.cb* _Right)
	{
		return (byte)((*(long*)b == (long)((ulong)(*(long*)_Right))) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Same 8-byte step as eko, applied to the std.cb iterator type.
	/// </summary>
	internal unsafe static std.cb* elf(std.cb* b)
	{
		*(long*)b += 8L;
		return b;
	}

	internal unsafe static ulong* elg(std.cb* b)
	{
		return (ulong*)(*(long*)b);
	}

	/// <summary>
	/// Stores _Parg as the iterator position. The container pointer is not recorded.
	/// </summary>
	internal unsafe static std.cc* elh(std.cc* b, ulong* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)b = (long)_Parg;
		return b;
	}

	/// <summary>
	/// Returns b unchanged; _Al is not read.
	/// </summary>
	internal unsafe static std.ch* eli(std.ch* b, std.ch* _Al)
	{
		return b;
	}

	internal unsafe static ulong** elk(std.ci* b)
	{
		return (ulong**)b;
	}

	internal unsafe static ulong** iqo(std.ci* b)
	{
		return (ulong**)b;
	}

	internal unsafe static std.cj* ell(std.ci* b)
	{
		return (std.cj*)b;
	}

	internal unsafe static std.ch* elm(std.ci* b)
	{
		return (std.ch*)b;
	}

	internal unsafe static std.cm* els(std.cf* b)
	{
		return (std.cm*)b;
	}

	internal unsafe static std.cm* iqs(std.cf* b)
	{
		return (std.cm*)b;
	}

	internal unsafe static std.cn* elt(std.cf* b)
	{
		return (std.cn*)b;
	}

	internal unsafe static void elu(std.cf* b)
	{
	}

	internal unsafe static std.cj* elv(std.co* b)
	{
		return (std.cj*)b;
	}

	internal unsafe static std.ch* elw(std.co* b)
	{
		return (std.ch*)b;
	}

	internal unsafe static void elx(std.cb* b, std.cb* A_0)
	{
	}

	/// <summary>
	/// Same as elh for std.cb: only _Parg is stored.
	/// </summary>
	internal unsafe static std.cb* ely(std.cb* b, ulong* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)b = (long)_Parg;
		return b;
	}

	internal unsafe static std.cj* iqp(std.ci* b)
	{
		return (std.cj*)b;
	}

	internal unsafe static std.ch* iqq(std.ci* b)
	{
		return (std.ch*)b;
	}

	internal unsafe static void ema(std.ci* b)
	{
	}

	internal unsafe static void emb(std.ca* b, uint* _First, uint* _Last)
	{
	}

	/// <summary>
	/// Releases a uint block through eir with the constants 4 and 4, matching 4-byte elements.
	/// </summary>
	internal unsafe static void emd(std.cn* b, uint* _Ptr, ulong _Count)
	{
		Module1.eir((void*)_Ptr, _Count, 4UL, 4UL);
	}

	internal unsafe static void emf(std.bz* b, ulong* _First, ulong* _Last)
	{
	}

	/// <summary>
	/// The returned constant equals ulong.MaxValue divided by 8, rounded down. This matches the
	/// 8-byte element size emi uses.
	/// </summary>
	internal unsafe static ulong emh(std.bz* b)
	{
		return 2305843009213693951UL;
	}

	/// <summary>
	/// Asks emt for _Count items with the constants 8 and 8. emj releases with the same pair.
	/// </summary>
	internal unsafe static ulong* emi(std.ch* b, ulong _Count)
	{
		return (ulong*)Module1.emt(_Count, 8UL, 8UL);
	}

	internal unsafe static void emj(std.ch* b, ulong* _Ptr, ulong _Count)
	{
		Module1.eir((void*)_Ptr, _Count, 8UL, 8UL);
	}

	internal unsafe static std.cm* emk(std.cr* b)
	{
		return (std.cm*)b;
	}

	internal unsafe static std.cm* iqx(std.cr* b)
	{
		return (std.cm*)b;
	}

	internal unsafe static std.cn* eml(std.cr* b)
	{
		return (std.cn*)b;
	}

	internal unsafe static std.cj* iqu(std.co* b)
	{
		return (std.cj*)b;
	}

	internal unsafe static std.ch* iqv(std.co* b)
	{
		return (std.ch*)b;
	}

	/// <summary>
	/// Same constant as emh, here for the std.ch type.
	/// </summary>
	internal unsafe static ulong emm(std.ch* A_0)
	{
		return 2305843009213693951UL;
	}

	internal unsafe static std.cj* emn(std.cj* _Val)
	{
		return _Val;
	}

	internal unsafe static void emq(uint* _First, uint* _Last, std.cn* _Al)
	{
	}

	internal unsafe static void emr(ulong* _First, ulong* _Last, std.ch* _Al)
	{
	}

	/// <summary>
	/// Compares the pointed-to values as unsigned 64-bit numbers and returns the pointer to the
	/// smaller one. With values 9 and 4 it returns _Right; with 7 and 7 it returns _Left.
	/// </summary>
	internal unsafe static ulong* ems(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if ((ulong)(*(long*)_Right) >= (ulong)(*(long*)_Left))
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal unsafe static void* emu(ulong _Bytes, ulong _Align)
	{
		void* ptr = Module1.@new(_Bytes);
		if (ptr == null)
		{
			Module1._invalid_parameter_noinfo_noreturn();
		}
		return ptr;
	}

	internal static void emv()
	{
		Module1.goi();
	}

	internal unsafe static std.ch* emw(std.ch* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void emz(uint* A_0, uint* A_1, std.cn* A_2, std.bc A_3)
	{
	}

	internal unsafe static void ena(ulong* A_0, ulong* A_1, std.ch* A_2, std.bc A_3)
	{
	}

	internal unsafe static ulong* enc(ulong* _Src)
	{
		return _Src;
	}

	internal unsafe static std._Really_trivial_ptr_iterator_tag* end(std._Really_trivial_ptr_iterator_tag* b, ulong** A_0, ulong** A_1)
	{
		return b;
	}

	/// <summary>
	/// Writes _Src into the pointer slot at _Dest and returns _Dest.
	/// </summary>
	internal unsafe static ulong** enf(ulong** _Dest, ulong* _Src)
	{
		*(long*)_Dest = (long)_Src;
		return _Dest;
	}

	/// <summary>
	/// Copies one byte from _Right into _Left.
	/// </summary>
	internal unsafe static void eni(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal unsafe static void enz(std.fg* b)
	{
		Module1.eog((std.fs*)b);
	}

	internal unsafe static void eoc(Bookkeeper* b, std.ce* path, std.ce* msg)
	{
	}

	/// <summary>
	/// List-iterator inequality on the stored node pointers. eon is the matching equality test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool eod(std.em* b, std.em* _Right)
	{
		return *(long*)b != *(long*)_Right;
	}

	internal unsafe static std.em* eof(std.fs* b, std.em* h)
	{
		*(long*)h = *(long*)b;
		return h;
	}

	internal unsafe static void eok(std.cl* b)
	{
	}

	internal unsafe static void eol(std.cq* b)
	{
	}

	internal unsafe static void eom(std.ck* b)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool eon(std.em* b, std.em* _Right)
	{
		return (byte)((*(long*)b == (long)((ulong)(*(long*)_Right))) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Stores the node pointer as the iterator position. The list pointer is ignored.
	/// </summary>
	internal unsafe static std.em* eoo(std.em* b, std.gg* _Pnode, std.gh* _Plist)
	{
		*(long*)b = (long)_Pnode;
		return b;
	}

	internal unsafe static std.gg** eop(std.gi* b)
	{
		return (std.gg**)b;
	}

	internal unsafe static std.gg** ira(std.gi* b)
	{
		return (std.gg**)b;
	}

	internal unsafe static std.gh* eoq(std.gi* b)
	{
		return (std.gh*)b;
	}

	internal unsafe static std.gh* irb(std.gi* b)
	{
		return (std.gh*)b;
	}

	internal unsafe static std.gj* eor(std.gi* b)
	{
		return (std.gj*)b;
	}

	/// <summary>
	/// Releases the node whose address is in the first slot, with count 1 and the constants 32 and
	/// 8. These are the same constants eql uses when allocating nodes.
	/// </summary>
	internal unsafe static void eos(std.gi* b)
	{
		Module1.eir((void*)(*(long*)b), 1UL, 32UL, 8UL);
	}

	/// <summary>
	/// Stores the node pointer returned by eqx for _Keyval into h and returns h.
	/// </summary>
	internal unsafe static std.em* eov(std.fs* b, std.em* h, uint* _Keyval)
	{
		*(long*)h = (long)Module1.eqx(b, _Keyval);
		return h;
	}

	/// <summary>
	/// Strict less-than on uint keys, so of two equal keys neither comes before the other.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool eox(std.gj* b, uint* _Left, uint* _Right)
	{
		return (byte)((*_Left < *_Right) ? 1 : 0) != 0;
	}

	internal unsafe static void eoy(std.ck._Bxty* b)
	{
	}

	internal unsafe static std.gl* epb(std.gl* b, std.gl* _Al)
	{
		return b;
	}

	internal unsafe static std.ck* epc(std.cl* b)
	{
		return (std.ck*)b;
	}

	internal unsafe static std.ck* ire(std.cl* b)
	{
		return (std.ck*)b;
	}

	internal unsafe static std.gl* epd(std.cl* b)
	{
		return (std.gl*)b;
	}

	internal unsafe static std.gl* irf(std.cl* b)
	{
		return (std.gl*)b;
	}

	internal unsafe static void epe(std.cl* b)
	{
	}

	/// <summary>
	/// Returns long.MaxValue typed as a ulong.
	/// </summary>
	internal unsafe static ulong epg(std.ce* b)
	{
		return long.MaxValue;
	}

	/// <summary>
	/// Mirror of ems. It returns the pointer to the larger value and keeps _Left on a tie, so with
	/// 3 and 3 it returns _Left.
	/// </summary>
	internal unsafe static ulong* eph(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if ((ulong)(*(long*)_Left) >= (ulong)(*(long*)_Right))
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	/// <summary>
	/// Single-byte allocation through emt with constants 1 and 1. epk releases with the same pair.
	/// </summary>
	internal unsafe static sbyte* epj(std.gl* b, ulong _Count)
	{
		return (sbyte*)Module1.emt(_Count, 1UL, 1UL);
	}

	internal unsafe static void epk(std.gl* b, sbyte* _Ptr, ulong _Count)
	{
		Module1.eir((void*)_Ptr, _Count, 1UL, 1UL);
	}

	internal unsafe static std.gs* epl(std.gr* b)
	{
		return (std.gs*)b;
	}

	internal unsafe static std.gj* epm(std.gr* b)
	{
		return (std.gj*)b;
	}

	internal unsafe static std.gh* epn(std.gs* b)
	{
		return (std.gh*)b;
	}

	internal unsafe static std.gt* epo(std.gt* b, std.gg* _Pnode, std.gh* _Plist)
	{
		*(long*)b = (long)_Pnode;
		return b;
	}

	/// <summary>
	/// Releases one 32-byte node with alignment constant 8, like eos but taking the node directly.
	/// </summary>
	internal unsafe static void epp(std.gi* b, std.gg* _Pnode)
	{
		Module1.eir((void*)_Pnode, 1UL, 32UL, 8UL);
	}

	internal unsafe static uint* epr(std.fs* b, uint* _Val)
	{
		return _Val;
	}

	internal unsafe static std.ck* epu(std.cq* b)
	{
		return (std.ck*)b;
	}

	internal unsafe static std.ck* irj(std.cq* b)
	{
		return (std.ck*)b;
	}

	internal unsafe static std.gl* epv(std.cq* b)
	{
		return (std.gl*)b;
	}

	internal unsafe static std.gl* irk(std.cq* b)
	{
		return (std.gl*)b;
	}

	/// <summary>
	/// Returns ulong.MaxValue, the byte count used for the std.gl type.
	/// </summary>
	internal unsafe static ulong epw(std.gl* A_0)
	{
		return ulong.MaxValue;
	}

	internal unsafe static std.gv* epy(std.gi* b)
	{
		return (std.gv*)b;
	}

	/// <summary>
	/// Overwrites the first slot of b with the result of eqf(b).
	/// </summary>
	internal unsafe static void epz(std.gi* b)
	{
		*(long*)b = (long)Module1.eqf(b);
	}

	/// <summary>
	/// Dereferences b and views the result as a node-pointer slot. eqg and eqh add 8 and 16, giving
	/// three consecutive pointer fields of the object at that address.
	/// </summary>
	internal unsafe static std.gg** eqa(std.fs* b)
	{
		return (std.gg**)(*(long*)b);
	}

	internal unsafe static uint* eqc(uint* _Val)
	{
		return _Val;
	}

	internal unsafe static std.gv* eqd(std.gs* b)
	{
		return (std.gv*)b;
	}

	internal unsafe static std.em* epx(std.em* b)
	{
		Module1.eqk((std.gt*)b);
		return b;
	}

	internal unsafe static std.gg** eqg(std.fs* b)
	{
		return (std.gg**)(*(long*)b + 8L);
	}

	internal unsafe static std.gg** eqh(std.fs* b)
	{
		return (std.gg**)(*(long*)b + 16L);
	}

	/// <summary>
	/// Allocates _Count nodes of 32 bytes each with alignment constant 8. eqm releases with the
	/// same constants.
	/// </summary>
	internal unsafe static std.gg* eql(std.gv* b, ulong _Count)
	{
		return (std.gg*)Module1.emt(_Count, 32UL, 8UL);
	}

	internal unsafe static void eqm(std.gv* b, std.gg* _Ptr, ulong _Count)
	{
		Module1.eir((void*)_Ptr, _Count, 32UL, 8UL);
	}

	internal unsafe static std.gs* irg(std.gr* b)
	{
		return (std.gs*)b;
	}

	internal unsafe static std.gh* iri(std.gs* b)
	{
		return (std.gh*)b;
	}

	/// <summary>
	/// Calls ern with false and a default tag; ern fills h, which is then returned.
	/// </summary>
	internal unsafe static std.gx* eqt(std.fs* b, std.gx* h, uint* _Val)
	{
		std._Not_a_node_tag _Not = default(std._Not_a_node_tag);
		Module1.ern(b, h, false, _Val, _Not);
		return h;
	}

	internal unsafe static std.gh* equ(std.gh* _Val)
	{
		return _Val;
	}

	internal unsafe static sbyte* eqv(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal unsafe static sbyte** eqy(sbyte** _Val)
	{
		return _Val;
	}

	internal unsafe static void eqz(std.gl* __unnamed000, sbyte** _Ptr)
	{
	}

	internal unsafe static void era(std.gl* __unnamed000, sbyte** _Ptr, sbyte** b)
	{
		*(long*)_Ptr = *(long*)b;
	}

	internal unsafe static void erb(std.gv* _Al, std.gg* _Ptr)
	{
		Module1.eir((void*)_Ptr, 1UL, 32UL, 8UL);
	}

	internal unsafe static uint* erd(uint* _Val)
	{
		return _Val;
	}

	internal unsafe static void ere(std.gv* __unnamed000, uint* _Ptr)
	{
	}

	internal unsafe static std.gg** erf(std.gg** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies the node pointer stored at b into _Ptr.
	/// </summary>
	internal unsafe static void erg(std.gv* __unnamed000, std.gg** _Ptr, std.gg** b)
	{
		*(long*)_Ptr = *(long*)b;
	}

	/// <summary>
	/// Swaps two bytes through a temporary.
	/// </summary>
	internal unsafe static void erh(sbyte* _Left, sbyte* _Right)
	{
		sbyte b = *_Left;
		*_Left = *_Right;
		*_Right = b;
	}

	internal unsafe static void erj(std.gv* __unnamed000, std.gg* _Ptr, ulong _Count)
	{
		Module1.eir((void*)_Ptr, _Count, 32UL, 8UL);
	}

	/// <summary>
	/// Same strict uint comparison as eox, here on std.fs.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool erk(std.fs* b, uint* _Left, uint* _Right)
	{
		return (byte)((*_Left < *_Right) ? 1 : 0) != 0;
	}

	internal unsafe static std.ck._Bxty* erm(std.ck._Bxty* b)
	{
		return b;
	}

	internal unsafe static std.gj* irc(std.gi* b)
	{
		return (std.gj*)b;
	}

	internal unsafe static std.gj* irh(std.gr* b)
	{
		return (std.gj*)b;
	}

	internal unsafe static std.gl* ero(std.gl* _Arg)
	{
		return _Arg;
	}

	internal unsafe static sbyte** erq(sbyte** _Arg)
	{
		return _Arg;
	}

	internal unsafe static void err(std.gv* __unnamed000, std.gg** _Ptr)
	{
	}

	internal unsafe static std.gj* ers(std.gj* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std._Zero_then_variadic_args_t* ert(std._Zero_then_variadic_args_t* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.gg** erv(std.gg** _Arg)
	{
		return _Arg;
	}

	internal unsafe static sbyte* erw(sbyte* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.em* erx(std.em* b)
	{
		Module1.esb((std.gt*)b);
		return b;
	}

	internal unsafe static std.gv* erz(std.gv* b)
	{
		return b;
	}

	internal unsafe static void esa(std.fs* b, std._Not_a_node_tag A_0)
	{
	}

	internal unsafe static uint* esc(uint* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// The returned constant equals ulong.MaxValue divided by 32, rounded down. This matches the
	/// 32-byte node size used by eql.
	/// </summary>
	internal unsafe static ulong esg(std.fs* b)
	{
		return 576460752303423487UL;
	}

	internal unsafe static ulong esh(std.gv* A_0)
	{
		return 576460752303423487UL;
	}

	internal unsafe static std.gv* irl(std.gi* b)
	{
		return (std.gv*)b;
	}

	internal unsafe static std.gv* irm(std.gs* b)
	{
		return (std.gv*)b;
	}

	/// <summary>
	/// Forwards to esm after reinterpreting b. The tag argument is not used.
	/// </summary>
	internal unsafe static std.gg* esi(std.fs* b, std._Not_a_node_tag __unnamed000, uint* _Val)
	{
		return Module1.esm((std.gi*)b, _Val);
	}

	internal unsafe static std.em* esj(std.em* _Arg)
	{
		return _Arg;
	}

	internal unsafe static bool* esk(bool* _Arg)
	{
		return _Arg;
	}

	internal unsafe static std.em* esl(std.em* _Arg)
	{
		return _Arg;
	}

	internal unsafe static void esn(std.gi* b, std.gg* _Pnode)
	{
		Module1.eir((void*)_Pnode, 1UL, 32UL, 8UL);
	}

	/// <summary>
	/// Copies one 32-bit value from b into _Ptr.
	/// </summary>
	internal unsafe static void esp(std.gv* __unnamed000, uint* _Ptr, uint* b)
	{
		*(int*)_Ptr = *(int*)b;
	}

	/// <summary>
	/// Placement form: it allocates nothing, ignores _Size and returns _Where.
	/// </summary>
	internal unsafe static void* @new(ulong _Size, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// When both objects already hold the same value in their first slot, eti is skipped, which
	/// covers self-assignment. Otherwise eti does the copy.
	/// </summary>
	internal unsafe static CompilandDetails* esu(CompilandDetails* b, CompilandDetails* other)
	{
		if ((byte)((*(long*)b == *(long*)other) ? 1 : 0) != 0)
		{
			return b;
		}
		Module1.eti((ATL.iy*)b, (ATL.iy*)other);
		return b;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool esv(CompilandDetails* b, CompilandDetails* other)
	{
		// Equality test on the first 8 bytes of the two objects only.
		return (byte)((*(long*)b == (long)((ulong)(*(long*)other))) ? 1 : 0) != 0;
	}

	internal unsafe static void etd(CompilandDetails* b, ATL.bx* fileName)
	{
	}

	/// <summary>
	/// Returns the pointer stored in the first slot of b. etg returns the same value typed as
	/// IDiaSymbol*.
	/// </summary>
	internal unsafe static ATL.ja* etf(ATL.iz* b)
	{
		return (ATL.ja*)(*(long*)b);
	}

	internal unsafe static IDiaSymbol* etg(ATL.iz* b)
	{
		return (IDiaSymbol*)(*(long*)b);
	}

	internal unsafe static void etl(std.go* b)
	{
	}

	internal unsafe static void etm(std.gp* b)
	{
	}

	internal unsafe static void etn(std.gq* b)
	{
	}
}
