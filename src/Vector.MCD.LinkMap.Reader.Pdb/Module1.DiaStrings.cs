/*
 * Small unsafe helpers over raw memory behind DIA COM interface pointers, CComBSTR values, and the
 * string, list and vector storage that holds symbols, functions, data members, UDTs and records.
 * Most wrappers keep one pointer in their first 8 bytes. Init helpers write zero there, null
 * checks compare it with zero, equality compares those 8 bytes, and assignment skips eti when they
 * already match. Storage is obtained through emt and released through eir, and each element kind
 * always passes the same constant pair to both. Many accessors return the incoming address
 * retyped, so they rely on the wanted field sitting at offset zero.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Treats the first 8 bytes of each wrapper as an IDiaSymbol* and exchanges them through a
    /// temporary. No AddRef or Release is called, so each held reference simply moves to the other
    /// wrapper.
    /// </summary>
    internal static unsafe void SwapSymbolPointer(ATL.iz* self, ATL.iz* other)
    {
        IDiaSymbol* temp = *(IDiaSymbol**)self;
        *(IDiaSymbol**)self = *(IDiaSymbol**)other;
        *(IDiaSymbol**)other = temp;
    }
    internal static unsafe void DestroyStringBuffer(std.gq._Bxty* self)
    {
    }
    /// <summary>
    /// Returns the same address under another pointer type, so the string data must begin at offset
    /// zero of the container.
    /// </summary>
    internal static unsafe std.gq* GetStringData(std.go* self)
    {
        return ((std.gq*)(self));
    }
    internal static unsafe std.gq* GetPairStringData(std.gp* self)
    {
        return ((std.gq*)(self));
    }
    /// <summary>
    /// Returns the destination unchanged. Character storage goes through emt and eir with fixed
    /// constants, so copying needs no allocator state.
    /// </summary>
    internal static unsafe std.gu* CopyCharAllocator(std.gu* self, std.gu* _Al)
    {
        return self;
    }
    internal static unsafe std.gq* GetStringDataConst(std.go* self)
    {
        return ((std.gq*)(self));
    }
    /// <summary>
    /// Like the data accessors, this returns the object's own address retyped, so allocator and
    /// data share offset zero.
    /// </summary>
    internal static unsafe std.gu* GetStringAllocator(std.go* self)
    {
        return ((std.gu*)(self));
    }
    internal static unsafe std.gu* GetStringAllocatorConst(std.go* self)
    {
        return ((std.gu*)(self));
    }
    internal static unsafe void OrphanStringIterators(std.go* self)
    {
    }
    /// <summary>
    /// Passes the count unchanged to eir with the same constants 2 and 2 that AllocateChars gives
    /// emt. Callers must pass the count used when the block was obtained.
    /// </summary>
    internal static unsafe void DeallocateChars(std.gu* self, char* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 2ul, 2ul);
    }
    /// <summary>
    /// Copies a single 16-bit unit by reading and writing through ushort pointers.
    /// </summary>
    internal static unsafe void AssignChar(char* _Left, char* _Right)
    {
        ((ushort*)(_Left))[0] = ((ushort*)(_Right))[0];
    }
    internal static unsafe std.gq* GetPairStringDataConst(std.gp* self)
    {
        return ((std.gq*)(self));
    }
    internal static unsafe std.gu* GetPairAllocator(std.gp* self)
    {
        return ((std.gu*)(self));
    }
    internal static unsafe std.gu* GetPairAllocatorConst(std.gp* self)
    {
        return ((std.gu*)(self));
    }
    /// <summary>
    /// Returns a value one below GetMaxCharAllocSize.
    /// </summary>
    internal static unsafe ulong GetMaxStringSize(std.fk* self)
    {
        return 0x7ffffffffffffffe;
    }
    /// <summary>
    /// Hands the count to emt with the constants 2 and 2; DeallocateChars uses the same pair on
    /// release.
    /// </summary>
    internal static unsafe char* AllocateChars(std.gu* self, ulong _Count)
    {
        return ((char*)(emt(_Count, 2ul, 2ul)));
    }
    /// <summary>
    /// 0x7fffffffffffffff times the constant 2 passed to emt is 0xFFFFFFFFFFFFFFFE, which still
    /// fits in a ulong.
    /// </summary>
    internal static unsafe ulong GetMaxCharAllocSize(std.gu* allocator)
    {
        return 0x7fffffffffffffff;
    }
    /// <summary>
    /// Plain pointers need no conversion, so this returns its argument, as do the Forward and Move
    /// helpers that follow.
    /// </summary>
    internal static unsafe char* UnfancyChars(char* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe char** ForwardCharPointer(char** _Val)
    {
        return _Val;
    }
    internal static unsafe void DestroyCharPointer(std.gu* allocator, char** _Ptr)
    {
    }
    /// <summary>
    /// Copies the pointer value itself; no characters are read or copied.
    /// </summary>
    internal static unsafe void ConstructCharPointer(std.gu* allocator, char** _Ptr, char** value)
    {
        *_Ptr = *value;
    }
    internal static unsafe std.gq._Bxty* ConstructStringBuffer(std.gq._Bxty* self)
    {
        return self;
    }
    internal static unsafe std.gu* ForwardCharAllocator(std.gu* _Arg)
    {
        return _Arg;
    }
    internal static unsafe char** MoveCharPointer(char** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Loads the 8-byte value at offset zero and returns it as the text pointer. After InitBstr
    /// this is null.
    /// </summary>
    internal static unsafe char* GetBstrText(ATL.CComBSTR* self)
    {
        return ((char*)(*(long*)self));
    }
    internal static unsafe char** GetBstrAddress(ATL.CComBSTR* self)
    {
        return ((char**)(self));
    }
    /// <summary>
    /// Passes the stored pointer to SysFreeString, which accepts null, so a wrapper zeroed by
    /// InitBstr can be freed. The field is not cleared here, so the wrapper must not be freed again
    /// or read until InitBstr runs.
    /// </summary>
    internal static unsafe void FreeBstr(ATL.CComBSTR* self)
    {
        SysFreeString((char*)(*(long*)self));
    }
    /// <summary>
    /// Zeroes the single pointer field and returns the same object so calls can be chained.
    /// </summary>
    internal static unsafe ATL.CComBSTR* InitBstr(ATL.CComBSTR* self)
    {
        *(long*)self = 0L;
        return self;
    }
    internal static void checkResult(int hr)
    {
    }
    /// <summary>
    /// Zeroes the wrapped interface pointer; DataMemberEquals and AssignDataMember rely on zero
    /// meaning empty.
    /// </summary>
    internal static unsafe DataMember* InitDataMember(DataMember* self)
    {
        *(long*)self = 0L;
        return self;
    }
    /// <summary>
    /// When both wrappers already hold the same pointer value, including two nulls, it returns at
    /// once and eti is not called. Otherwise both are handed to eti retyped as ATL.iy*.
    /// </summary>
    internal static unsafe DataMember* AssignDataMember(DataMember* self, DataMember* other)
    {
        if ((*(long*)self == *(long*)other))
        {
            return self;
        }
        eti(((ATL.iy*)(self)), ((ATL.iy*)(other)));
        return self;
    }
    /// <summary>
    /// Compares only the first 8 bytes, so two wrappers are equal exactly when they hold the same
    /// interface pointer. The result is marshalled as a one-byte bool.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DataMemberEquals(DataMember* self, DataMember* other)
    {
        return (*(long*)self == *(long*)other);
    }
    /// <summary>
    /// True only when the stored IDiaSymbol pointer is zero, as InitSymbolPtr leaves it.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSymbolNull(ATL.iz* self)
    {
        return (*(long*)self == 0L);
    }
    /// <summary>
    /// Returns the address of the pointer field so a call can write a new pointer into it. Nothing
    /// here releases a pointer already stored there.
    /// </summary>
    internal static unsafe IDiaSymbol** GetSymbolAddress(ATL.iz* self)
    {
        return ((IDiaSymbol**)(self));
    }
    /// <summary>
    /// Writes zero to the 8-byte pointer field and returns the same object.
    /// </summary>
    internal static unsafe ATL.iy* InitComPtr(ATL.iy* self)
    {
        *(long*)self = 0L;
        return self;
    }
    internal static unsafe ATL.iz* InitSymbolPtr(ATL.iz* self)
    {
        *(long*)self = 0L;
        return self;
    }
    internal static unsafe void LogAnalysis(ATL.bx* text)
    {
    }
    /// <summary>
    /// Forwards the message to LogToConsole, the same path PrintSeparator uses.
    /// </summary>
    internal static unsafe void Report(ATL.bx* msg)
    {
        LogToConsole(msg);
    }
    /// <summary>
    /// Zeroes the pointer field; DbgSymbolEquals treats two zeroed symbols as equal.
    /// </summary>
    internal static unsafe DbgSymbol* InitDbgSymbol(DbgSymbol* self)
    {
        *(long*)self = 0L;
        return self;
    }
    /// <summary>
    /// Uses the same self-match shortcut as AssignDataMember: equal stored pointers return at once,
    /// otherwise eti performs the assignment.
    /// </summary>
    internal static unsafe DbgSymbol* AssignDbgSymbol(DbgSymbol* self, DbgSymbol* other)
    {
        if ((*(long*)self == *(long*)other))
        {
            return self;
        }
        eti(((ATL.iy*)(self)), ((ATL.iy*)(other)));
        return self;
    }
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DbgSymbolEquals(DbgSymbol* self, DbgSymbol* other)
    {
        return (*(long*)self == *(long*)other);
    }
    internal static unsafe void PrintSeparator(ATL.bx* separator)
    {
        LogToConsole(separator);
    }
    /// <summary>
    /// 65535 is 0xFFFF, the wide end marker; WideCharsEqual compares 16-bit units the same way.
    /// </summary>
    internal static ushort WideEof()
    {
        return 65535;
    }
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool WideCharsEqual(ushort* _Left, ushort* _Right)
    {
        return (*_Left == *_Right);
    }
    /// <summary>
    /// memmove permits overlapping ranges and returns its destination, so this returns _First1. The
    /// count is in bytes because elements are sbyte.
    /// </summary>
    internal static unsafe sbyte* MoveChars(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        return ((sbyte*)(memmove(((void*)(_First1)), ((void*)(_First2)), _Count)));
    }
    internal static unsafe void SwapContainerBase(std._Container_base0* self, std._Container_base0* other)
    {
    }
    /// <summary>
    /// Returns the length unchanged; for example 7 gives 7.
    /// </summary>
    internal static ulong RoundUpSize(ulong _Len)
    {
        return _Len;
    }
    /// <summary>
    /// Zeroes the Function wrapper's pointer field.
    /// </summary>
    internal static unsafe Function* InitFunction(Function* self)
    {
        *(long*)self = 0L;
        return self;
    }
    /// <summary>
    /// Equal stored pointers skip eti; otherwise eti copies other into self.
    /// </summary>
    internal static unsafe Function* AssignFunction(Function* self, Function* other)
    {
        if ((*(long*)self == *(long*)other))
        {
            return self;
        }
        eti(((ATL.iy*)(self)), ((ATL.iy*)(other)));
        return self;
    }
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FunctionEquals(Function* self, Function* other)
    {
        return (*(long*)self == *(long*)other);
    }
    /// <summary>
    /// True only when the stored IDiaEnumSymbols pointer is zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsEnumNull(ATL.la* self)
    {
        return (*(long*)self == 0L);
    }
    /// <summary>
    /// Reads the pointer stored at offset zero and returns it retyped; this is null after
    /// InitEnumPtr.
    /// </summary>
    internal static unsafe ATL.lb* GetEnumInterface(ATL.la* self)
    {
        return ((ATL.lb*)(*(long*)self));
    }
    /// <summary>
    /// Returns the field's own address for calls that write an enumerator pointer out.
    /// </summary>
    internal static unsafe IDiaEnumSymbols** GetEnumAddress(ATL.la* self)
    {
        return ((IDiaEnumSymbols**)(self));
    }
    internal static unsafe ATL.kz* InitEnumBase(ATL.kz* self)
    {
        *(long*)self = 0L;
        return self;
    }
    /// <summary>
    /// Releases the block whose address is stored in the first 8 bytes, with count 1 and the pair
    /// 24 and 8. This matches one node from AllocateNodes.
    /// </summary>
    internal static unsafe void FreeListHead(std.lc* self)
    {
        eir(((void*)(*(long*)self)), 1ul, 24ul, 8ul);
    }
    internal static unsafe ATL.la* InitEnumPtr(ATL.la* self)
    {
        *(long*)self = 0L;
        return self;
    }
    internal static unsafe std.le* GetListAllocator(std.ld* self)
    {
        return ((std.le*)(self));
    }
    /// <summary>
    /// Same release as FreeListHead: one 24/8 block whose address sits at offset zero.
    /// </summary>
    internal static unsafe void FreeListNode(std.ld* self)
    {
        eir(((void*)(*(long*)self)), 1ul, 24ul, 8ul);
    }
    /// <summary>
    /// Delegates the whole teardown to ezv.
    /// </summary>
    internal static unsafe void DestroyList(std.ky* self)
    {
        ezv(self);
    }
    /// <summary>
    /// Copies the first 8 bytes of the list into the result iterator and returns the result
    /// pointer.
    /// </summary>
    internal static unsafe std.lf* GetListBegin(std.ky* self, std.lf* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    internal static unsafe std.le* GetConstListAllocator(std.lg* self)
    {
        return ((std.le*)(self));
    }
    /// <summary>
    /// Stores only the node address in the iterator; the list argument does not affect the result.
    /// </summary>
    internal static unsafe std.lf* InitListIterator(std.lf* self, std.lh* _Pnode, std.li* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe std.lh** GetListHeadAddress(std.ld* self)
    {
        return ((std.lh**)(self));
    }
    internal static unsafe void SwapListProxy(std.ld* self, std.ld* _Right)
    {
    }
    /// <summary>
    /// Frees one node with the same count and constants that AllocateNodes(1) would use.
    /// </summary>
    internal static unsafe void FreeNode(std.ld* self, std.lh* _Pnode)
    {
        eir(((void*)(_Pnode)), 1ul, 24ul, 8ul);
    }
    internal static unsafe std.kx* InitListConstIterator(std.kx* self, std.lh* _Pnode, std.li* _Plist)
    {
        *(long*)self = (long)_Pnode;
        return self;
    }
    internal static unsafe std.li* GetListData(std.ld* self)
    {
        return ((std.li*)(self));
    }
    /// <summary>
    /// Delegates to fab with two zero arguments and returns the node it produces.
    /// </summary>
    internal static unsafe std.lh* BuildHeadNode(std.ld* self)
    {
        return fab(self, 0L, 0L);
    }
    internal static unsafe std.li* GetConstListData(std.lg* self)
    {
        return ((std.li*)(self));
    }
    /// <summary>
    /// Each node request goes to emt with the pair 24 and 8; DeallocateNodes and the free helpers
    /// pass the same pair to eir.
    /// </summary>
    internal static unsafe std.lh* AllocateNodes(std.le* self, ulong _Count)
    {
        return ((std.lh*)(emt(_Count, 24ul, 8ul)));
    }
    /// <summary>
    /// The count must equal the one given to AllocateNodes for this block.
    /// </summary>
    internal static unsafe void DeallocateNodes(std.le* self, std.lh* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 24ul, 8ul);
    }
    /// <summary>
    /// Equality is decided entirely by fbb.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool StreamIteratorsEqual(std.ce* _Left, std.ce* _Right)
    {
        return fbb(_Left, _Right);
    }
    internal static unsafe ATL.bx* ForwardText(ATL.bx* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.le* ForwardNodeAllocator(std.le* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.ky* ForwardList(std.ky* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Plain three-step exchange through a temporary; ExchangeNodePointers does the same.
    /// </summary>
    internal static unsafe void SwapNodePointers(std.lh** _Left, std.lh** _Right)
    {
        std.lh* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }
    /// <summary>
    /// Exchanges two sizes through a temporary.
    /// </summary>
    internal static unsafe void SwapSizes(ulong* _Left, ulong* _Right)
    {
        ulong _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }
    internal static unsafe void FreeNodeWithAllocator(std.le* _Al, std.lh* _Ptr)
    {
        eir(((void*)(_Ptr)), 1ul, 24ul, 8ul);
    }
    internal static unsafe ATL.bx* ForwardTextValue(ATL.bx* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Runs gor on the element in place; no storage is released here.
    /// </summary>
    internal static unsafe void DestroyText(std.le* allocator, ATL.bx* _Ptr)
    {
        gor(_Ptr);
    }
    internal static unsafe std.lh** ForwardNodePointer(std.lh** _Val)
    {
        return _Val;
    }
    internal static unsafe void ConstructNodePointer(std.le* allocator, std.lh** _Ptr, std.lh** value)
    {
        *_Ptr = *value;
    }
    /// <summary>
    /// Always runs gor first. Only when bit 0 of flags is set does it also pass the object to
    /// delete with size 8, so flags 0 tears down in place and flags 1 also frees. It returns the
    /// same address either way.
    /// </summary>
    internal static unsafe void* DeleteText(ATL.bx* self, uint flags)
    {
        gor(self);
        if (((flags & 1u) != 0u))
        {
            delete(((void*)(self)), 8ul);
        }
        return ((void*)(self));
    }
    internal static unsafe void DeallocateNodeArray(std.le* allocator, std.lh* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 24ul, 8ul);
    }
    internal static unsafe std.le* CopyNodeAllocator(std.le* self)
    {
        return self;
    }
    internal static unsafe std.gl* ForwardStreamObject(std.gl* self)
    {
        return self;
    }
    /// <summary>
    /// 0xaaaaaaaaaaaaaaa times the node constant 24 is 18446744073709551600, just under 2^64, so
    /// the product cannot overflow.
    /// </summary>
    internal static unsafe ulong GetMaxListSize(std.ky* self)
    {
        return 0xaaaaaaaaaaaaaaa;
    }
    internal static unsafe ulong GetMaxNodeCount(std.le* allocator)
    {
        return 0xaaaaaaaaaaaaaaa;
    }
    internal static unsafe std.le* GetListAllocatorConst(std.ld* self)
    {
        return ((std.le*)(self));
    }
    internal static unsafe std.le* GetConstListAllocatorConst(std.lg* self)
    {
        return ((std.le*)(self));
    }
    internal static unsafe void ExchangeNodePointers(std.lh** _Left, std.lh** _Right)
    {
        std.lh* _Tmp = *_Left;
        *_Left = *_Right;
        *_Right = _Tmp;
    }
    internal static unsafe ATL.bx* ForwardTextArgument(ATL.bx* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.le* ForwardNodeAllocatorArgument(std.le* _Arg)
    {
        return _Arg;
    }
    internal static unsafe ulong* ForwardSize(ulong* _Arg)
    {
        return _Arg;
    }
    internal static unsafe void DestroyNodePointer(std.le* allocator, std.lh** _Ptr)
    {
    }
    internal static unsafe std.lh** ForwardNodePointerArgument(std.lh** _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.lh** MoveNodePointer(std.lh** _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// _Guard turns true only after goq returns. If goq throws, the finally block calls the
    /// two-pointer delete, whose body in this file is empty.
    /// </summary>
    internal static unsafe void ConstructText(std.le* allocator, ATL.bx* _Ptr, ATL.bx* value)
    {
        ATL.bx* _Tmp = _Ptr;
        bool _Guard = false;
        try
        {
            goq(_Ptr, value);
            _Guard = true;
        }
        finally
        {
            if ((!(_Guard)))
            {
                delete(((void*)(_Tmp)), ((void*)(_Ptr)));
            }
        }
    }
    internal static unsafe void delete(void* block, void* place)
    {
    }
    /// <summary>
    /// Zeroes the FunctionType pointer field.
    /// </summary>
    internal static unsafe FunctionType* InitFunctionType(FunctionType* self)
    {
        *(long*)self = 0L;
        return self;
    }
    /// <summary>
    /// Same equal-pointer shortcut as the other Assign helpers before handing off to eti.
    /// </summary>
    internal static unsafe FunctionType* AssignFunctionType(FunctionType* self, FunctionType* other)
    {
        if ((*(long*)self == *(long*)other))
        {
            return self;
        }
        eti(((ATL.iy*)(self)), ((ATL.iy*)(other)));
        return self;
    }
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FunctionTypeEquals(FunctionType* self, FunctionType* other)
    {
        return (*(long*)self == *(long*)other);
    }
    /// <summary>
    /// Appending is done entirely by fch.
    /// </summary>
    internal static unsafe void PushBackComPtr(std.lk* self, ATL.iy* _Val)
    {
        fch(self, _Val);
    }
    /// <summary>
    /// Cleanup of the vector is left to fcp.
    /// </summary>
    internal static unsafe void TidyComPtrVector(std.lk* self)
    {
        fcp(self);
    }
    /// <summary>
    /// The first-element pointer sits at offset zero, so the container address is returned retyped.
    /// </summary>
    internal static unsafe ATL.iy** GetComPtrVectorFirst(std.ll* self)
    {
        return ((ATL.iy**)(self));
    }
    internal static unsafe std.lm* GetComPtrVectorAllocator(std.ll* self)
    {
        return ((std.lm*)(self));
    }
    /// <summary>
    /// fdt receives the range, the destination and the container retyped as its allocator.
    /// </summary>
    internal static unsafe void MoveComPtrRange(std.lk* self, ATL.iy* _First, ATL.iy* _Last, ATL.iy* _Dest)
    {
        fdt(_First, _Last, _Dest, ((std.lm*)(self)));
    }
    /// <summary>
    /// 0x1fffffffffffffff times the element constant 8 is 0xFFFFFFFFFFFFFFF8, which fits in 64
    /// bits.
    /// </summary>
    internal static unsafe ulong GetMaxComPtrVectorSize(std.lk* self)
    {
        return 0x1fffffffffffffff;
    }
    /// <summary>
    /// Uses the pair 8 and 8, the same pair DeallocateComPtrs passes to eir.
    /// </summary>
    internal static unsafe ATL.iy* AllocateComPtrs(std.lm* self, ulong _Count)
    {
        return ((ATL.iy*)(emt(_Count, 8ul, 8ul)));
    }
    internal static unsafe void DeallocateComPtrs(std.lm* self, ATL.iy* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 8ul, 8ul);
    }
    internal static unsafe std.lm* GetConstComPtrVectorAllocator(std.ln* self)
    {
        return ((std.lm*)(self));
    }
    internal static unsafe ulong GetMaxComPtrAllocSize(std.lm* allocator)
    {
        return 0x1fffffffffffffff;
    }
    internal static unsafe ATL.iy** GetComPtrVectorFirstConst(std.ll* self)
    {
        return ((ATL.iy**)(self));
    }
    internal static unsafe std.lq* GetComPtrVectorData(std.ll* self)
    {
        return ((std.lq*)(self));
    }
    internal static unsafe std.lm* GetComPtrVectorAllocatorConst(std.ll* self)
    {
        return ((std.lm*)(self));
    }
    internal static unsafe void SwapComPtrVectorProxy(std.ll* self, std.ll* _Right)
    {
    }
    internal static unsafe void OrphanComPtrVectorIterators(std.ll* self)
    {
    }
    /// <summary>
    /// Calls fdt exactly as MoveComPtrRange does.
    /// </summary>
    internal static unsafe void MoveComPtrRangeTagged(std.lk* self, ATL.iy* _First, ATL.iy* _Last, ATL.iy* _Dest, std.bc tag)
    {
        fdt(_First, _Last, _Dest, ((std.lm*)(self)));
    }
    internal static unsafe std.lq* GetConstComPtrVectorData(std.ln* self)
    {
        return ((std.lq*)(self));
    }
    internal static unsafe std.lm* GetConstComPtrVectorAllocatorConst(std.ln* self)
    {
        return ((std.lm*)(self));
    }
    internal static unsafe std.lq* GetComPtrVectorDataConst(std.ll* self)
    {
        return ((std.lq*)(self));
    }
    internal static unsafe std.lq* GetConstComPtrVectorDataConst(std.ln* self)
    {
        return ((std.lq*)(self));
    }
    internal static unsafe ATL.iy* ForwardComPtr(ATL.iy* _Arg)
    {
        return _Arg;
    }
    internal static unsafe ATL.iy* UnfancyComPtr(ATL.iy* _Ptr)
    {
        return _Ptr;
    }
    internal static unsafe std.lm* ForwardComPtrAllocator(std.lm* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.lk* ForwardComPtrVector(std.lk* _Arg)
    {
        return _Arg;
    }
    internal static unsafe void OrphanComPtrRange(std.lk* self, ATL.iy* first, ATL.iy* last)
    {
    }
    internal static unsafe std.lm* CopyComPtrAllocator(std.lm* self)
    {
        return self;
    }
    internal static unsafe std.lm* ForwardComPtrAllocatorArgument(std.lm* _Arg)
    {
        return _Arg;
    }
    internal static unsafe ATL.iy* ForwardComPtrSource(ATL.iy* _Src)
    {
        return _Src;
    }
    internal static unsafe std._Unused_parameter* IgnoreParameter(std._Unused_parameter* self, std.bc* tag)
    {
        return self;
    }
    /// <summary>
    /// Writes the source pointer into the destination slot and returns the slot address.
    /// </summary>
    internal static unsafe ATL.iy** StoreComPtr(ATL.iy** _Dest, ATL.iy* _Src)
    {
        *_Dest = _Src;
        return _Dest;
    }
    internal static unsafe ATL.iy* MoveComPtr(ATL.iy* _Arg)
    {
        return _Arg;
    }
    internal static unsafe ATL.iy* ForwardComPtrArgument(ATL.iy* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Compares single signed bytes.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CharsEqual(sbyte* _Left, sbyte* _Right)
    {
        return (*_Left == *_Right);
    }
    /// <summary>
    /// Truncates to the low byte: 65 gives 65, 255 gives -1 and 256 gives 0.
    /// </summary>
    internal static unsafe sbyte IntToChar(int* _Meta)
    {
        return ((sbyte)(*_Meta));
    }
    /// <summary>
    /// Casting through byte maps the signed byte -1 to 255, so no stored character can equal Eof's
    /// -1.
    /// </summary>
    internal static unsafe int CharToInt(sbyte* _Ch)
    {
        return ((byte)(*_Ch));
    }
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IntTypesEqual(int* _Left, int* _Right)
    {
        return (*_Left == *_Right);
    }
    /// <summary>
    /// Maps -1 to 0 and returns every other value unchanged, so 65 stays 65.
    /// </summary>
    internal static unsafe int NotEof(int* _Meta)
    {
        int _Ch = *_Meta;
        return ((_Ch == -1) ? 0 : _Ch);
    }
    /// <summary>
    /// The narrow end marker, matching the value NotEof replaces with 0.
    /// </summary>
    internal static int Eof()
    {
        return -1;
    }
    internal static unsafe sbyte* ForwardChars(sbyte* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Builds the result from mode bits. Bit 1 chooses base 0 or 4; bit 2 clear adds 2; bit 8 adds
    /// 8; bit 4 adds 16. For example mode 1 gives 0 then 2, mode 3 gives 0, and mode 2|4 gives 4|16
    /// = 20.
    /// </summary>
    internal static unsafe int GetOpenProtection(std.ls* self, int _Mode)
    {
        int _Openprot = (((_Mode & 1) != 0) ? 0 : 4);
        if (((_Mode & 2) == 0))
        {
            _Openprot = (_Openprot | 2);
        }
        if (((_Mode & 8) != 0))
        {
            _Openprot = (_Openprot | 8);
        }
        if (((_Mode & 4) != 0))
        {
            _Openprot = (_Openprot | 16);
        }
        return _Openprot;
    }
    internal static unsafe std.gl* ForwardStream(std.gl* _Arg)
    {
        return _Arg;
    }
    internal static unsafe std.ce* ForwardStreamIterator(std.ce* _Arg)
    {
        return _Arg;
    }
    internal static unsafe sbyte* ForwardCharValue(sbyte* _Val)
    {
        return _Val;
    }
    internal static unsafe std.ck* ForwardFacet(std.ck* _Val)
    {
        return _Val;
    }
    internal static unsafe std.gl* ForwardStreamArgument(std.gl* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// True when the stored text pointer is zero, as InitBstr leaves it.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBstrNull(ATL.CComBSTR* self)
    {
        return (*(long*)self == 0L);
    }
    /// <summary>
    /// Only -2147024882 goes to AfxThrowMemoryException; every other hr goes to
    /// AfxThrowOleException. hr is not tested for success here, so callers choose when to call
    /// this.
    /// </summary>
    internal static void ThrowComError(int hr)
    {
        if ((hr == -2147024882))
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }
    /// <summary>
    /// Equal stored pointers return at once; otherwise eti assigns.
    /// </summary>
    internal static unsafe TypeDef* AssignTypeDef(TypeDef* self, TypeDef* other)
    {
        if ((*(long*)self == *(long*)other))
        {
            return self;
        }
        eti(((ATL.iy*)(self)), ((ATL.iy*)(other)));
        return self;
    }
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TypeDefEquals(TypeDef* self, TypeDef* other)
    {
        return (*(long*)self == *(long*)other);
    }
    /// <summary>
    /// The push-back and tidy pairs below each forward to a single routine: fih/fkc for UDTs,
    /// fil/fkn for functions, fip/fky for data members, fit/flj for records and fiz/flu for items.
    /// </summary>
    internal static unsafe void PushBackUdt(std.mr* self, UDT* _Val)
    {
        fih(self, _Val);
    }
    internal static unsafe void TidyUdtVector(std.mr* self)
    {
        fkc(self);
    }
    internal static unsafe void PushBackFunction(std.mq* self, Function* _Val)
    {
        fil(self, _Val);
    }
    internal static unsafe void TidyFunctionVector(std.mq* self)
    {
        fkn(self);
    }
    internal static unsafe void PushBackDataMember(std.mp* self, DataMember* _Val)
    {
        fip(self, _Val);
    }
    internal static unsafe void TidyDataMemberVector(std.mp* self)
    {
        fky(self);
    }
    internal static unsafe void PushBackRecord(std.mn* self, std.mo* _Val)
    {
        fit(self, _Val);
    }
    internal static unsafe void TidyRecordVector(std.mn* self)
    {
        flj(self);
    }
    /// <summary>
    /// Copies the first-element pointer at offset zero into the result iterator.
    /// </summary>
    internal static unsafe std.mj* GetItemVectorBegin(std.ml* self, std.mj* result)
    {
        *(long*)result = *(long*)self;
        return result;
    }
    internal static unsafe void PushBackItem(std.ml* self, std.mm* _Val)
    {
        fiz(self, _Val);
    }
    internal static unsafe void TidyItemVector(std.ml* self)
    {
        flu(self);
    }
    /// <summary>
    /// The vector accessors below return their argument retyped, since each first-element field and
    /// allocator is at offset zero.
    /// </summary>
    internal static unsafe UDT** GetUdtVectorFirst(std.ms* self)
    {
        return ((UDT**)(self));
    }
    internal static unsafe std.mt* GetUdtVectorAllocator(std.ms* self)
    {
        return ((std.mt*)(self));
    }
    internal static unsafe Function** GetFunctionVectorFirst(std.mu* self)
    {
        return ((Function**)(self));
    }
    internal static unsafe std.mv* GetFunctionVectorAllocator(std.mu* self)
    {
        return ((std.mv*)(self));
    }
    internal static unsafe DataMember** GetDataMemberVectorFirst(std.mw* self)
    {
        return ((DataMember**)(self));
    }
    internal static unsafe std.mx* GetDataMemberVectorAllocator(std.mw* self)
    {
        return ((std.mx*)(self));
    }
    internal static unsafe std.mo** GetRecordVectorFirst(std.my* self)
    {
        return ((std.mo**)(self));
    }
    internal static unsafe std.mz* GetRecordVectorAllocator(std.my* self)
    {
        return ((std.mz*)(self));
    }
    /// <summary>
    /// Stores only the element address; the container argument does not change the result.
    /// </summary>
    internal static unsafe std.mj* InitItemIterator(std.mj* self, std.mm* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }
    internal static unsafe std.mm** GetItemVectorFirst(std.na* self)
    {
        return ((std.mm**)(self));
    }
    internal static unsafe std.nb* GetItemVectorData(std.na* self)
    {
        return ((std.nb*)(self));
    }
    internal static unsafe std.nc* GetItemVectorAllocator(std.na* self)
    {
        return ((std.nc*)(self));
    }
    /// <summary>
    /// Exchanges the two raw IDiaEnumSymbols pointers without AddRef or Release.
    /// </summary>
    internal static unsafe void SwapEnumPointer(ATL.la* self, ATL.la* other)
    {
        IDiaEnumSymbols* temp = *(IDiaEnumSymbols**)self;
        *(IDiaEnumSymbols**)self = *(IDiaEnumSymbols**)other;
        *(IDiaEnumSymbols**)other = temp;
    }
    /// <summary>
    /// The range move is done by fqg, with the container retyped as its allocator.
    /// </summary>
    internal static unsafe void MoveUdtRange(std.mr* self, UDT* _First, UDT* _Last, UDT* _Dest)
    {
        fqg(_First, _Last, _Dest, ((std.mt*)(self)));
    }
    /// <summary>
    /// 0xfffffffffffffff times the UDT constant 16 is 0xFFFFFFFFFFFFFFF0, which fits in a ulong.
    /// </summary>
    internal static unsafe ulong GetMaxUdtVectorSize(std.mr* self)
    {
        return 0xfffffffffffffff;
    }
    /// <summary>
    /// UDT storage uses the pair 16 and 8, and DeallocateUdts mirrors it.
    /// </summary>
    internal static unsafe UDT* AllocateUdts(std.mt* self, ulong _Count)
    {
        return ((UDT*)(emt(_Count, 16ul, 8ul)));
    }
    internal static unsafe void DeallocateUdts(std.mt* self, UDT* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 16ul, 8ul);
    }
    internal static unsafe void MoveFunctionRange(std.mq* self, Function* _First, Function* _Last, Function* _Dest)
    {
        fqi(_First, _Last, _Dest, ((std.mv*)(self)));
    }
    internal static unsafe ulong GetMaxFunctionVectorSize(std.mq* self)
    {
        return 0x1fffffffffffffff;
    }
    /// <summary>
    /// Function and DataMember storage both use 8 and 8, matching their max size
    /// 0x1fffffffffffffff.
    /// </summary>
    internal static unsafe Function* AllocateFunctions(std.mv* self, ulong _Count)
    {
        return ((Function*)(emt(_Count, 8ul, 8ul)));
    }
    internal static unsafe void DeallocateFunctions(std.mv* self, Function* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 8ul, 8ul);
    }
    internal static unsafe void MoveDataMemberRange(std.mp* self, DataMember* _First, DataMember* _Last, DataMember* _Dest)
    {
        fqk(_First, _Last, _Dest, ((std.mx*)(self)));
    }
    internal static unsafe ulong GetMaxDataMemberVectorSize(std.mp* self)
    {
        return 0x1fffffffffffffff;
    }
    /// <summary>
    /// The count passed later to DeallocateDataMembers must equal this one.
    /// </summary>
    internal static unsafe DataMember* AllocateDataMembers(std.mx* self, ulong _Count)
    {
        return ((DataMember*)(emt(_Count, 8ul, 8ul)));
    }
    internal static unsafe void DeallocateDataMembers(std.mx* self, DataMember* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 8ul, 8ul);
    }
    internal static unsafe void MoveRecordRange(std.mn* self, std.mo* _First, std.mo* _Last, std.mo* _Dest)
    {
        fqm(_First, _Last, _Dest, ((std.mz*)(self)));
    }
    /// <summary>
    /// Records and items share the 24-byte constant and the list limit, so limit times 24 stays
    /// under 2^64.
    /// </summary>
    internal static unsafe ulong GetMaxRecordVectorSize(std.mn* self)
    {
        return 0xaaaaaaaaaaaaaaa;
    }
    /// <summary>
    /// Record blocks use 24 and 8, mirrored by DeallocateRecords.
    /// </summary>
    internal static unsafe std.mo* AllocateRecords(std.mz* self, ulong _Count)
    {
        return ((std.mo*)(emt(_Count, 24ul, 8ul)));
    }
    internal static unsafe void DeallocateRecords(std.mz* self, std.mo* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 24ul, 8ul);
    }
    internal static unsafe void MoveItemRange(std.ml* self, std.mm* _First, std.mm* _Last, std.mm* _Dest)
    {
        fqo(_First, _Last, _Dest, ((std.nc*)(self)));
    }
    internal static unsafe ulong GetMaxItemVectorSize(std.ml* self)
    {
        return 0xaaaaaaaaaaaaaaa;
    }
    /// <summary>
    /// Item blocks use 24 and 8, mirrored by DeallocateItems.
    /// </summary>
    internal static unsafe std.mm* AllocateItems(std.nc* self, ulong _Count)
    {
        return ((std.mm*)(emt(_Count, 24ul, 8ul)));
    }
    internal static unsafe void DeallocateItems(std.nc* self, std.mm* _Ptr, ulong _Count)
    {
        eir(((void*)(_Ptr)), _Count, 24ul, 8ul);
    }
    internal static unsafe std.mt* GetConstUdtVectorAllocator(std.nd* self)
    {
        return ((std.mt*)(self));
    }
    /// <summary>
    /// Same limit as GetMaxUdtVectorSize, so vector and allocator agree on the ceiling.
    /// </summary>
    internal static unsafe ulong GetMaxUdtAllocSize(std.mt* allocator)
    {
        return 0xfffffffffffffff;
    }
    internal static unsafe UDT** GetUdtVectorFirstConst(std.ms* self)
    {
        return ((UDT**)(self));
    }
    internal static unsafe std.nf* GetUdtVectorData(std.ms* self)
    {
        return ((std.nf*)(self));
    }
    internal static unsafe std.mt* GetUdtVectorAllocatorConst(std.ms* self)
    {
        return ((std.mt*)(self));
    }
    internal static unsafe void SwapUdtVectorProxy(std.ms* self, std.ms* _Right)
    {
    }
    internal static unsafe void OrphanUdtVectorIterators(std.ms* self)
    {
    }
    internal static unsafe std.mv* GetConstFunctionVectorAllocator(std.ng* self)
    {
        return ((std.mv*)(self));
    }
    internal static unsafe ulong GetMaxFunctionAllocSize(std.mv* allocator)
    {
        return 0x1fffffffffffffff;
    }
    internal static unsafe Function** GetFunctionVectorFirstConst(std.mu* self)
    {
        return ((Function**)(self));
    }
    internal static unsafe std.ni* GetFunctionVectorData(std.mu* self)
    {
        return ((std.ni*)(self));
    }
    internal static unsafe std.mv* GetFunctionVectorAllocatorConst(std.mu* self)
    {
        return ((std.mv*)(self));
    }
    internal static unsafe void SwapFunctionVectorProxy(std.mu* self, std.mu* _Right)
    {
    }
    internal static unsafe void OrphanFunctionVectorIterators(std.mu* self)
    {
    }
    internal static unsafe std.mx* GetConstDataMemberVectorAllocator(std.nj* self)
    {
        return ((std.mx*)(self));
    }
    internal static unsafe ulong GetMaxDataMemberAllocSize(std.mx* allocator)
    {
        return 0x1fffffffffffffff;
    }
    internal static unsafe DataMember** GetDataMemberVectorFirstConst(std.mw* self)
    {
        return ((DataMember**)(self));
    }
    internal static unsafe std.nl* GetDataMemberVectorData(std.mw* self)
    {
        return ((std.nl*)(self));
    }
    internal static unsafe std.mx* GetDataMemberVectorAllocatorConst(std.mw* self)
    {
        return ((std.mx*)(self));
    }
    internal static unsafe void SwapDataMemberVectorProxy(std.mw* self, std.mw* _Right)
    {
    }
    internal static unsafe void OrphanDataMemberVectorIterators(std.mw* self)
    {
    }
    internal static unsafe std.mz* GetConstRecordVectorAllocator(std.nm* self)
    {
        return ((std.mz*)(self));
    }
    internal static unsafe ulong GetMaxRecordAllocSize(std.mz* allocator)
    {
        return 0xaaaaaaaaaaaaaaa;
    }
    internal static unsafe std.mo** GetRecordVectorFirstConst(std.my* self)
    {
        return ((std.mo**)(self));
    }
    internal static unsafe std.no* GetRecordVectorData(std.my* self)
    {
        return ((std.no*)(self));
    }
    internal static unsafe std.mz* GetRecordVectorAllocatorConst(std.my* self)
    {
        return ((std.mz*)(self));
    }
    internal static unsafe void SwapRecordVectorProxy(std.my* self, std.my* _Right)
    {
    }
    internal static unsafe void OrphanRecordVectorIterators(std.my* self)
    {
    }
    internal static unsafe std.nb* GetConstItemVectorData(std.np* self)
    {
        return ((std.nb*)(self));
    }
    internal static unsafe std.nc* GetConstItemVectorAllocator(std.np* self)
    {
        return ((std.nc*)(self));
    }
    /// <summary>
    /// Like InitItemIterator, this stores only the element pointer.
    /// </summary>
    internal static unsafe std.mk* InitItemConstIterator(std.mk* self, std.mm* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)self = (long)_Parg;
        return self;
    }
    internal static unsafe ulong GetMaxItemAllocSize(std.nc* allocator)
    {
        return 0xaaaaaaaaaaaaaaa;
    }
    internal static unsafe std.mm** GetItemVectorFirstConst(std.na* self)
    {
        return ((std.mm**)(self));
    }
    internal static unsafe std.nc* GetItemVectorAllocatorConst(std.na* self)
    {
        return ((std.nc*)(self));
    }
    internal static unsafe void SwapItemVectorProxy(std.na* self, std.na* _Right)
    {
    }
    internal static unsafe void OrphanItemVectorIterators(std.na* self)
    {
    }
    /// <summary>
    /// Each tagged move calls the same routine as its untagged counterpart: fqg, fqi, fqk, fqm or
    /// fqo.
    /// </summary>
    internal static unsafe void MoveUdtRangeTagged(std.mr* self, UDT* _First, UDT* _Last, UDT* _Dest, std.kl tag)
    {
        fqg(_First, _Last, _Dest, ((std.mt*)(self)));
    }
    internal static unsafe void MoveFunctionRangeTagged(std.mq* self, Function* _First, Function* _Last, Function* _Dest, std.kl tag)
    {
        fqi(_First, _Last, _Dest, ((std.mv*)(self)));
    }
    internal static unsafe void MoveDataMemberRangeTagged(std.mp* self, DataMember* _First, DataMember* _Last, DataMember* _Dest, std.kl tag)
    {
        fqk(_First, _Last, _Dest, ((std.mx*)(self)));
    }
    internal static unsafe void MoveRecordRangeTagged(std.mn* self, std.mo* _First, std.mo* _Last, std.mo* _Dest, std.kl tag)
    {
        fqm(_First, _Last, _Dest, ((std.mz*)(self)));
    }
    internal static unsafe void MoveItemRangeTagged(std.ml* self, std.mm* _First, std.mm* _Last, std.mm* _Dest, std.kl tag)
    {
        fqo(_First, _Last, _Dest, ((std.nc*)(self)));
    }
    /// <summary>
    /// The remaining data accessors return their argument retyped, so each relies on the data field
    /// sitting at offset zero.
    /// </summary>
    internal static unsafe std.nf* GetConstUdtVectorData(std.nd* self)
    {
        return ((std.nf*)(self));
    }
    internal static unsafe std.mt* GetConstUdtVectorAllocatorConst(std.nd* self)
    {
        return ((std.mt*)(self));
    }
    internal static unsafe std.nf* GetUdtVectorDataConst(std.ms* self)
    {
        return ((std.nf*)(self));
    }
    internal static unsafe std.ni* GetConstFunctionVectorData(std.ng* self)
    {
        return ((std.ni*)(self));
    }
    internal static unsafe std.mv* GetConstFunctionVectorAllocatorConst(std.ng* self)
    {
        return ((std.mv*)(self));
    }
    internal static unsafe std.ni* GetFunctionVectorDataConst(std.mu* self)
    {
        return ((std.ni*)(self));
    }
    internal static unsafe std.nl* GetConstDataMemberVectorData(std.nj* self)
    {
        return ((std.nl*)(self));
    }
    internal static unsafe std.mx* GetConstDataMemberVectorAllocatorConst(std.nj* self)
    {
        return ((std.mx*)(self));
    }
    internal static unsafe std.nl* GetDataMemberVectorDataConst(std.mw* self)
    {
        return ((std.nl*)(self));
    }
    internal static unsafe std.no* GetConstRecordVectorData(std.nm* self)
    {
        return ((std.no*)(self));
    }
    internal static unsafe std.mz* GetConstRecordVectorAllocatorConst(std.nm* self)
    {
        return ((std.mz*)(self));
    }
    internal static unsafe std.no* GetRecordVectorDataConst(std.my* self)
    {
        return ((std.no*)(self));
    }
    internal static unsafe std.nc* GetConstItemVectorAllocatorConst(std.np* self)
    {
        return ((std.nc*)(self));
    }
    internal static unsafe std.nb* GetItemVectorDataConst(std.na* self)
    {
        return ((std.nb*)(self));
    }
    internal static unsafe std.nf* GetConstUdtVectorDataConst(std.nd* self)
    {
        return ((std.nf*)(self));
    }
    internal static unsafe std.ni* GetConstFunctionVectorDataConst(std.ng* self)
    {
        return ((std.ni*)(self));
    }
    internal static unsafe std.nl* GetConstDataMemberVectorDataConst(std.nj* self)
    {
        return ((std.nl*)(self));
    }
    internal static unsafe std.no* GetConstRecordVectorDataConst(std.nm* self)
    {
        return ((std.no*)(self));
    }
    internal static unsafe std.nb* GetConstItemVectorDataConst(std.np* self)
    {
        return ((std.nb*)(self));
    }
    /// <summary>
    /// Forward and Unfancy for UDT pointers return the argument unchanged.
    /// </summary>
    internal static unsafe UDT* ForwardUdt(UDT* _Arg)
    {
        return _Arg;
    }
    internal static unsafe UDT* UnfancyUdt(UDT* _Ptr)
    {
        return _Ptr;
    }
}
