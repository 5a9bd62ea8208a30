/*
 * Bridges native-layout structures to a managed data-model factory and maps the BasicType enum
 * plus a byte length onto the managed BasicTypes enum. A VCLIFactoryWrapper keeps a pointer to a
 * VCLIFactoryWrapperPrivate in its first eight bytes, so ConstructFactoryWrapper must run before
 * any other wrapper call. Every factory method reads that slot and passes only if it is nonzero
 * and ekr on it is non-null; otherwise it returns 0, false or nothing. Name arguments are turned
 * into managed strings via gok, and the call goes to the object ekq returns for the slot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ATL;
using std;
using bstring = ATL.bx;
using unsigned = System.UInt32;
using unsigned__int64 = System.UInt64;
using Vector.MCD.LinkMap.DataModel;
using Vector.MCD.LinkMap.DataModel.Factory;

internal partial class Module1
{
	internal static long MaxSize()
	{
		return long.MaxValue;
	}
	internal unsafe static void DestroyExceptionPtr(std.exception_ptr* b)
	{
		__ExceptionPtrDestroy(b);
	}
	[SpecialName]
	internal unsafe static std.exception_ptr* AssignExceptionPtr(std.exception_ptr* b, std.exception_ptr* _Rhs)
	{
		// The copy goes into b, and b is returned so assignments can be chained.
		__ExceptionPtrCopy(b, _Rhs);
		return b;
	}
	/// <summary>
	/// Both base0 bodies are empty, so clearing or adopting has no effect.
	/// </summary>
	internal unsafe static void ClearContainerBase0(_Container_base0* b)
	{
	}
	internal unsafe static void AdoptIteratorBase0(_Iterator_base0* b, void* parent)
	{
	}
	[SpecialName]
	internal unsafe static _Container_base12* AssignContainerBase12(_Container_base12* b, _Container_base12* other)
	{
		*(long*)b = 0L;
		return b;
	}
	internal unsafe static void AdoptIteratorBase12(_Iterator_base12* b, _Container_base12* _Parent)
	{
		// A null parent leaves the iterator unchanged; otherwise the parent's first eight bytes
		// are copied into it.
		if (_Parent != null)
		{
			*(long*)b = *(long*)_Parent;
		}
	}
	internal unsafe static string DNetString(bstring* cStr)
	{
		// The same conversion is repeated inline in each name-taking wrapper method below.
		return new string(gok((ea*)cStr));
	}
	/// <summary>
	/// Example: btInt with length 4 gives btInt32, while btInt with length 16 falls through the
	/// unsigned mapping to the float mapping and ends as btDouble.
	/// </summary>
	internal static BasicTypes GetManagedBasicType(BasicType diaSdkBasicType, unsigned__int64 length)
	{
		switch (diaSdkBasicType)
		{
		case BasicType.btNoType:
			return BasicTypes.btNoType;
		case BasicType.btVoid:
			return BasicTypes.btVoid;
		case BasicType.btChar:
			return BasicTypes.btChar;
		case BasicType.btWChar:
			return BasicTypes.btWChar;
		case BasicType.btInt:
			// Only lengths 1, 2, 4 and 8 give signed results; any other length is passed on to the
			// unsigned mapping.
			switch (length)
			{
			case 1:
				return BasicTypes.btInt8;
			case 2:
				return BasicTypes.btInt16;
			case 4:
				return BasicTypes.btInt32;
			case 8:
				return BasicTypes.btInt64;
			}
			return GetManagedUnsignedType(length);
		case BasicType.btUInt:
			return GetManagedUnsignedType(length);
		case BasicType.btFloat:
			return GetManagedFloatType(length);
		case BasicType.btBool:
			return BasicTypes.btBool;
		case BasicType.btLong:
			return BasicTypes.btLong;
		case BasicType.btULong:
			return BasicTypes.btUnsignedLong;
		case BasicType.btExtCurrency:
			return BasicTypes.btCurrency;
		case BasicType.btExtDouble:
			return BasicTypes.btDouble;
		case BasicType.btExtShort:
			return BasicTypes.btInt16;
		case BasicType.btExtUShort:
			return BasicTypes.btUnsignedInt16;
		case BasicType.btExtLongLong:
			return BasicTypes.btInt64;
		case BasicType.btExtULongLong:
			return BasicTypes.btUnsignedInt64;
		// Any enum value not listed here maps to btNoType.
		default:
			return BasicTypes.btNoType;
		}
	}
	/// <summary>
	/// Lengths 1, 2, 4 and 8 are handled here, so a length of 2 reaching this method gives
	/// btUnsignedInt16 and never btHalf; other lengths go to the float mapping.
	/// </summary>
	private static BasicTypes GetManagedUnsignedType(unsigned__int64 length)
	{
		switch (length)
		{
		case 1:
			return BasicTypes.btUnsignedInt8;
		case 2:
			return BasicTypes.btUnsignedInt16;
		case 4:
			return BasicTypes.btUnsignedInt32;
		case 8:
			return BasicTypes.btUnsignedInt64;
		}
		return GetManagedFloatType(length);
	}
	/// <summary>
	/// Any length other than 2 or 4, including 0, 8 and 10, gives btDouble, so unknown widths are
	/// not rejected.
	/// </summary>
	private static BasicTypes GetManagedFloatType(unsigned__int64 length)
	{
		switch (length)
		{
		case 2:
			return BasicTypes.btHalf;
		case 4:
			return BasicTypes.btFloat;
		case 8:
			return BasicTypes.btDouble;
		}
		return BasicTypes.btDouble;
	}
	internal unsafe static VCLIFactoryWrapperPrivate* ConstructFactoryWrapperPrivate(VCLIFactoryWrapperPrivate* b)
	{
		// Constructs the private object in place at b and returns the same pointer.
		eku((cd*)b);
		return b;
	}
	internal unsafe static VCLIFactoryWrapper* ConstructFactoryWrapper(VCLIFactoryWrapper* b)
	{
		// Eight bytes are allocated for the private object before it is constructed.
		VCLIFactoryWrapperPrivate* ptr = (VCLIFactoryWrapperPrivate*)@new(8ul);
		// The flag is set only after construction completes, so the finally block frees the
		// allocation only when eku throws, and nothing leaks.
		bool flag = false;
		VCLIFactoryWrapperPrivate* ptr2;
		try
		{
			if (ptr != null)
			{
				eku((cd*)ptr);
				ptr2 = ptr;
				flag = true;
			}
			else
			{
				// If allocation returned null, null is stored and the wrapper's guards will later
				// fail.
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr, 8ul);
			}
		}
		*(long*)b = (long)ptr2;
		// The stored value, possibly 0, is passed to eks together with a new FactoryForCliClient.
		eks(*(long*)b, new FactoryForCliClient());
		return b;
	}
	internal unsafe static void SetTransformed(VCLIFactoryWrapper* b, [MarshalAs(UnmanagedType.U1)] bool transformedDataModel)
	{
		// With either check failing the call does nothing, so setting a flag on an unready wrapper
		// is silently ignored.
		if (*(long*)b != 0 && ekr((ulong)(*(long*)b)) != null)
		{
			ekq(*(long*)b).SetTransformed(transformedDataModel);
		}
	}
	internal unsafe static ulong GetGlobalNamespace(VCLIFactoryWrapper* b)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			// Callers get 0 both for a failed guard and for whatever 0 the factory itself may
			// return, so the two cannot be told apart here.
			return 0uL;
		}
		return ekq(*(long*)b).GetGlobalNamespace();
	}
	internal unsafe static ulong GetNamespace(VCLIFactoryWrapper* b, bstring* namespaceName, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		// The native name is converted to a managed string before the call; the lookup and create
		// methods below follow the same pattern.
		string text = new string(gok((ea*)namespaceName));
		return ekq(*(long*)b).GetNamespace(text, objIdParentScope);
	}
	internal unsafe static ulong CreateNamespace(VCLIFactoryWrapper* b, bstring* namespaceName, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)namespaceName));
		return ekq(*(long*)b).CreateNamespace(text, objIdParentScope);
	}
	internal unsafe static ulong GetBlockScope(VCLIFactoryWrapper* b, bstring* blockIdentifier, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)blockIdentifier));
		return ekq(*(long*)b).GetBlockScope(text, objIdParentScope);
	}
	internal unsafe static ulong CreateBlockScope(VCLIFactoryWrapper* b, bstring* blockIdentifier, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)blockIdentifier));
		return ekq(*(long*)b).CreateBlockScope(text, objIdParentScope);
	}
	internal unsafe static ulong GetCompileUnit(VCLIFactoryWrapper* b, bstring* compileUnitName)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)compileUnitName));
		return ekq(*(long*)b).GetCompileUnit(text);
	}
	internal unsafe static ulong CreateCompileUnit(VCLIFactoryWrapper* b, bstring* compileUnitName)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)compileUnitName));
		return ekq(*(long*)b).CreateCompileUnit(text);
	}
	/// <summary>
	/// Unlike GetCompileUnit and CreateCompileUnit, this single call lets the factory decide
	/// whether to look up or to create.
	/// </summary>
	internal unsafe static ulong GetOrCreateCompileUnit(VCLIFactoryWrapper* b, bstring* compileUnitName)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)compileUnitName));
		return ekq(*(long*)b).GetOrCreateCompileUnit(text);
	}
	internal unsafe static ulong GetBaseEntryType(VCLIFactoryWrapper* b, BasicType basicType, unsigned__int64 length, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		// Only the mapped type is passed on; the length is used just to choose it.
		BasicTypes basicTypes = GetManagedBasicType(basicType, length);
		return ekq(*(long*)b).GetBaseEntryType(basicTypes, objIdParentScope);
	}
	internal unsafe static ulong CreateBaseEntryType(VCLIFactoryWrapper* b, BasicType basicType, unsigned__int64 length, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		BasicTypes basicTypes = GetManagedBasicType(basicType, length);
		// Here the length is used twice: to choose the mapped type and as its own argument.
		return ekq(*(long*)b).CreateBaseEntryType(basicTypes, length, objIdParentScope);
	}
	/// <summary>
	/// This overload takes an already-mapped BasicTypes value and skips the mapping step.
	/// </summary>
	internal unsafe static ulong GetBaseEntryType(VCLIFactoryWrapper* b, BasicTypes bt, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		return ekq(*(long*)b).GetBaseEntryType(bt, objIdParentScope);
	}
	/// <summary>
	/// Parameter order is length before type here, the reverse of the BasicType overload above,
	/// which keeps the two Create overloads apart.
	/// </summary>
	internal unsafe static ulong CreateBaseEntryType(VCLIFactoryWrapper* b, unsigned__int64 length, BasicTypes bt, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		return ekq(*(long*)b).CreateBaseEntryType(bt, length, objIdParentScope);
	}
	internal unsafe static ulong GetClassEntryType(VCLIFactoryWrapper* b, bstring* className, ulong objIdOfParentClass)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)className));
		return ekq(*(long*)b).GetClassEntryType(text, objIdOfParentClass);
	}
	internal unsafe static ulong GetUnknownEntryType(VCLIFactoryWrapper* b, unsigned sizeOfUnknownType, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		// The 32-bit size is widened to ulong for the factory.
		return ekq(*(long*)b).GetUnknownEntryType((ulong)sizeOfUnknownType, objIdParentScope);
	}
	internal unsafe static ulong CreateUnknownEntryType(VCLIFactoryWrapper* b, unsigned sizeOfUnknownType, ulong objIdParentScope)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		return ekq(*(long*)b).CreateUnknownEntryType((ulong)sizeOfUnknownType, objIdParentScope);
	}
	internal unsafe static ulong GetStructEntryType(VCLIFactoryWrapper* b, bstring* structName, ulong objIdOfParentStruct)
	{
		// Struct lookups go through the class lookup path with the same name and parent id.
		return GetClassEntryType(b, structName, objIdOfParentStruct);
	}
	internal unsafe static ulong GetUnionEntryType(VCLIFactoryWrapper* b, bstring* unionName, ulong objIdOfParentClass)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)unionName));
		return ekq(*(long*)b).GetUnionEntryType(text, objIdOfParentClass);
	}
	internal unsafe static ulong CreateUnionEntryType(VCLIFactoryWrapper* b, bstring* unionName, unsigned unionSize, ulong objIdOfParentClass, [MarshalAs(UnmanagedType.U1)] bool anonymous)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return 0uL;
		}
		string text = new string(gok((ea*)unionName));
		// Size and the anonymous flag are passed through unchanged alongside the converted name.
		return ekq(*(long*)b).CreateUnionEntryType(text, unionSize, objIdOfParentClass, anonymous);
	}
	/// <summary>
	/// The result is marshalled as a single byte; a failed guard yields false rather than a call.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AddBaseClass(VCLIFactoryWrapper* b, ulong objIdOfClass, ulong objIdOfBaseClass, unsigned byteOffset)
	{
		if (*(long*)b == 0 || ekr((ulong)(*(long*)b)) == null)
		{
			return false;
		}
		return ekq(*(long*)b).AddBaseClass(objIdOfClass, objIdOfBaseClass, byteOffset);
	}
}
