/*
 * Supplies the raw-pointer helpers that the PDB reader's native-style containers call: element
 * copy and destroy steps, pointer pass-throughs, vector iterators, COM interface wrappers, and the
 * node bookkeeping of an ordered map keyed by PdbResId. Almost every helper treats a wrapper
 * object as one 8-byte slot and reads or writes the pointer held in its first bytes, so iterators,
 * interface wrappers and tree heads are all handled the same way. Vector iterators advance by a
 * fixed byte stride per element, and iterator equality compares the held pointers directly. The
 * copy helpers run their copy inside try/finally and pass the slot to delete only if the copy
 * throws. HRESULT_FROM_WIN32 and ThrowLastWin32Error turn Win32 error codes into negative HRESULT
 * values.
 */
#nullable enable

using Vector.MCD.LinkMap.Contract;
using Vector.MCD.LinkMap.DataModel;

namespace Vector.MCD.LinkMap.Reader.Pdb
{
    internal partial class Module1
    {
        /// <summary>
        /// Ignores the allocator argument and passes the UDT at _Ptr to fqp with 0u as its second
        /// argument; nothing is freed here beyond what fqp does.
        /// </summary>
        internal static unsafe void DestroyUdt(std.mt* allocator, UDT* _Ptr)
        {
            fqp(_Ptr, 0u);
        }

        /// <summary>
        /// Identity pass-through: returns the same allocator pointer, so call sites that expect a
        /// forwarding step get the argument back unchanged.
        /// </summary>
        internal static unsafe std.mt* ForwardUdtAllocator(std.mt* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Identity on the UDT vector pointer.
        /// </summary>
        internal static unsafe std.mr* ForwardUdtVector(std.mr* _Arg)
        {
            return _Arg;
        }

        internal static unsafe Function* ForwardFunction(Function* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Returns the raw pointer as is, since a plain pointer needs no unwrapping.
        /// </summary>
        internal static unsafe Function* UnfancyFunction(Function* _Ptr)
        {
            return _Ptr;
        }

        /// <summary>
        /// Copies value into the slot at _Ptr through exq. The allocator argument is not read. If
        /// exq throws, the finally block passes the slot to delete and the exception then carries
        /// on to the caller; on success nothing further runs.
        /// </summary>
        internal static unsafe void ConstructFunction(std.mv* allocator, Function* _Ptr, Function* value)
        {
            // Keeps the original slot address for the cleanup call in the finally block.
            Function* _ptrLocal = _Ptr;
            bool fFlag = false;
            try
            {
                exq(_Ptr, value);
                // Reached only when exq returns normally, so a thrown exception leaves the flag
                // false.
                fFlag = true;
            }
            finally
            {
                // True only on the exception path; a completed copy skips the cleanup.
                if (!fFlag)
                {
                    delete(_ptrLocal, _Ptr);
                }
            }
        }

        /// <summary>
        /// Identity on the Function allocator pointer.
        /// </summary>
        internal static unsafe std.mv* ForwardFunctionAllocator(std.mv* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mq* ForwardFunctionVector(std.mq* _Arg)
        {
            return _Arg;
        }

        internal static unsafe DataMember* ForwardDataMember(DataMember* _Arg)
        {
            return _Arg;
        }

        internal static unsafe DataMember* UnfancyDataMember(DataMember* _Ptr)
        {
            return _Ptr;
        }

        /// <summary>
        /// Same guarded copy as ConstructFunction, with eva copying the DataMember and delete
        /// called on the slot only if eva throws.
        /// </summary>
        internal static unsafe void ConstructDataMember(std.mx* allocator, DataMember* _Ptr, DataMember* value)
        {
            DataMember* _ptrLocal = _Ptr;
            bool fFlag = false;
            try
            {
                eva(_Ptr, value);
                fFlag = true;
            }
            finally
            {
                if (!fFlag)
                {
                    // Only runs when eva did not return normally.
                    delete(_ptrLocal, _Ptr);
                }
            }
        }

        internal static unsafe std.mx* ForwardDataMemberAllocator(std.mx* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mp* ForwardDataMemberVector(std.mp* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Identity on the entry pointer; ForwardEntry, MoveEntry and UnfancyEntry all return their
        /// argument unchanged.
        /// </summary>
        internal static unsafe std.mo* ForwardEntry(std.mo* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mo* MoveEntry(std.mo* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mo* UnfancyEntry(std.mo* _Ptr)
        {
            return _Ptr;
        }

        /// <summary>
        /// Same guarded pattern, with itk copying the entry. EmplaceEntry calls fqs instead of itk
        /// for the same slot type, so the two helpers do not run the same copy routine.
        /// </summary>
        internal static unsafe void ConstructEntry(std.mz* allocator, std.mo* _Ptr, std.mo* value)
        {
            std.mo* _ptrLocal = _Ptr;
            bool fFlag = false;
            try
            {
                itk(_Ptr, value);
                fFlag = true;
            }
            finally
            {
                if (!fFlag)
                {
                    delete(_ptrLocal, _Ptr);
                }
            }
        }

        /// <summary>
        /// Ignores the allocator and passes the entry at _Ptr to fqt with 0u as its second
        /// argument.
        /// </summary>
        internal static unsafe void DestroyEntry(std.mz* allocator, std.mo* _Ptr)
        {
            fqt(_Ptr, 0u);
        }

        internal static unsafe std.mz* ForwardEntryAllocator(std.mz* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mn* ForwardEntryVector(std.mn* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Returns the address it is given; no copy of the value is made.
        /// </summary>
        internal static unsafe std.nb* AddressOfValue(std.nb* _Val)
        {
            return _Val;
        }

        /// <summary>
        /// Identity on the record pointer, used where a forwarded or moved reference is expected.
        /// </summary>
        internal static unsafe std.mm* ForwardRecord(std.mm* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mm* MoveRecord(std.mm* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mm* UnfancyRecord(std.mm* _Ptr)
        {
            return _Ptr;
        }

        /// <summary>
        /// Ignores the allocator and passes the record at _Ptr to fqv with 0u as its second
        /// argument.
        /// </summary>
        internal static unsafe void DestroyRecord(std.nc* allocator, std.mm* _Ptr)
        {
            fqv(_Ptr, 0u);
        }

        internal static unsafe std.nc* ForwardRecordAllocator(std.nc* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.ml* ForwardRecordVector(std.ml* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Has no body: calling it leaves the vector and the given range untouched, so callers may
        /// call it freely around reallocation.
        /// </summary>
        internal static unsafe void OrphanUdtRange(std.mr* self, UDT* first, UDT* last)
        {
        }

        /// <summary>
        /// Returns the allocator pointer it was given; no separate allocator object is looked up.
        /// </summary>
        internal static unsafe std.mt* GetUdtAllocator(std.mt* self)
        {
            return self;
        }

        internal static unsafe void OrphanFunctionRange(std.mq* self, Function* first, Function* last)
        {
        }

        internal static unsafe std.mv* GetFunctionAllocator(std.mv* self)
        {
            return self;
        }

        internal static unsafe void OrphanDataMemberRange(std.mp* self, DataMember* first, DataMember* last)
        {
        }

        internal static unsafe std.mx* GetDataMemberAllocator(std.mx* self)
        {
            return self;
        }

        /// <summary>
        /// No body; the entry vector and range are left as they are.
        /// </summary>
        internal static unsafe void OrphanEntryRange(std.mn* self, std.mo* first, std.mo* last)
        {
        }

        internal static unsafe std.mz* GetEntryAllocator(std.mz* self)
        {
            return self;
        }

        internal static unsafe void OrphanRecordRange(std.ml* self, std.mm* first, std.mm* last)
        {
        }

        internal static unsafe std.nc* GetRecordAllocator(std.nc* self)
        {
            return self;
        }

        /// <summary>
        /// Moves a record iterator by _Off elements by adding _Off * 24 bytes to the pointer in its
        /// first slot, since each record is 24 bytes apart. For example, _Off = 3 moves it 72 bytes
        /// forward and _Off = -1 moves it 24 bytes back. There is no bounds check, so the caller
        /// must keep the result inside the vector.
        /// </summary>
        internal static unsafe std.mj* AdvanceRecordIterator(std.mj* self, long _Off)
        {
            *(long*)(ulong*)self += _Off * 24;
            return self;
        }

        /// <summary>
        /// Same 24-byte stride as AdvanceRecordIterator, applied to the const iterator.
        /// </summary>
        internal static unsafe std.mk* AdvanceRecordConstIterator(std.mk* self, long _Off)
        {
            *(long*)(ulong*)self += _Off * 24;
            return self;
        }

        /// <summary>
        /// Reads the iterator's first 8 bytes and returns them as the record address.
        /// </summary>
        internal static unsafe std.mm* UnwrapRecordIterator(std.mj* _Iter)
        {
            return (std.mm*)(*(long*)(ulong*)_Iter);
        }

        internal static unsafe int* ForwardInt(int* _Arg)
        {
            return _Arg;
        }

        internal static unsafe uint* ForwardUInt(uint* _Arg)
        {
            return _Arg;
        }

        internal static unsafe UDT* ForwardUdt(UDT* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Identity pass-through for std.nr values.
        /// </summary>
        internal static unsafe std.nr* ForwardValue(std.nr* _Arg)
        {
            return _Arg;
        }

        internal static unsafe int* MoveInt(int* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Identity; moving an allocator pointer leaves both the argument and result pointing at
        /// the same allocator.
        /// </summary>
        internal static unsafe std.mt* MoveUdtAllocator(std.mt* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mv* MoveFunctionAllocator(std.mv* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mx* MoveDataMemberAllocator(std.mx* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mz* MoveEntryAllocator(std.mz* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.nc* MoveRecordAllocator(std.nc* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// A plain pointer is already an address, so it is returned unchanged.
        /// </summary>
        internal static unsafe UDT* ToAddressUdt(UDT* _Src)
        {
            return _Src;
        }

        /// <summary>
        /// Writes the address _Src into the slot at _Dest as a 64-bit value and returns _Dest so
        /// the call can be chained. Whatever pointer the slot held before is overwritten without
        /// being released.
        /// </summary>
        internal static unsafe UDT** StoreUdtPointer(UDT** _Dest, UDT* _Src)
        {
            *(long*)(ulong*)_Dest = (long)(ulong)_Src;
            return _Dest;
        }

        internal static unsafe Function* ToAddressFunction(Function* _Src)
        {
            return _Src;
        }

        /// <summary>
        /// Same 8-byte store as StoreUdtPointer, for a Function slot.
        /// </summary>
        internal static unsafe Function** StoreFunctionPointer(Function** _Dest, Function* _Src)
        {
            *(long*)(ulong*)_Dest = (long)(ulong)_Src;
            return _Dest;
        }

        internal static unsafe DataMember* ToAddressDataMember(DataMember* _Src)
        {
            return _Src;
        }

        internal static unsafe DataMember** StoreDataMemberPointer(DataMember** _Dest, DataMember* _Src)
        {
            *(long*)(ulong*)_Dest = (long)(ulong)_Src;
            return _Dest;
        }

        internal static unsafe std.mo* ToAddressEntry(std.mo* _Src)
        {
            return _Src;
        }

        internal static unsafe std.mo** StoreEntryPointer(std.mo** _Dest, std.mo* _Src)
        {
            *(long*)(ulong*)_Dest = (long)(ulong)_Src;
            return _Dest;
        }

        internal static unsafe std.mm* ToAddressRecord(std.mm* _Src)
        {
            return _Src;
        }

        /// <summary>
        /// Same 8-byte store, for a record slot.
        /// </summary>
        internal static unsafe std.mm** StoreRecordPointer(std.mm** _Dest, std.mm* _Src)
        {
            *(long*)(ulong*)_Dest = (long)(ulong)_Src;
            return _Dest;
        }

        /// <summary>
        /// Reinterprets the vector pointer as the record allocator, which depends on that allocator
        /// sitting at the start of the vector object, then lets ftq transfer the records from
        /// _First up to _Last into _Dest. The returned pointer is exactly what ftq returns.
        /// </summary>
        internal static unsafe std.mm* MoveRecordRange(std.ml* self, std.mm* _First, std.mm* _Last, std.mm* _Dest)
        {
            return ftq(_First, _Last, _Dest, (std.nc*)self);
        }

        /// <summary>
        /// Same shape as MoveRecordRange but with fqo doing the transfer instead of ftq.
        /// </summary>
        internal static unsafe std.mm* CopyRecordRange(std.ml* self, std.mm* _First, std.mm* _Last, std.mm* _Dest)
        {
            return fqo(_First, _Last, _Dest, (std.nc*)self);
        }

        /// <summary>
        /// Behaves like ConstructFunction: exq copies value into the slot, and delete is called on
        /// the slot only if exq throws.
        /// </summary>
        internal static unsafe void EmplaceFunction(std.mv* allocator, Function* _Ptr, Function* value)
        {
            Function* _ptrLocal = _Ptr;
            bool fFlag = false;
            try
            {
                exq(_Ptr, value);
                fFlag = true;
            }
            finally
            {
                if (!fFlag)
                {
                    delete(_ptrLocal, _Ptr);
                }
            }
        }

        /// <summary>
        /// Behaves like ConstructDataMember: eva copies value, with delete on the slot only on the
        /// exception path.
        /// </summary>
        internal static unsafe void EmplaceDataMember(std.mx* allocator, DataMember* _Ptr, DataMember* value)
        {
            DataMember* _ptrLocal = _Ptr;
            bool fFlag = false;
            try
            {
                eva(_Ptr, value);
                fFlag = true;
            }
            finally
            {
                if (!fFlag)
                {
                    delete(_ptrLocal, _Ptr);
                }
            }
        }

        /// <summary>
        /// Guarded copy of an entry through fqs; the slot goes to delete only if fqs throws.
        /// </summary>
        internal static unsafe void EmplaceEntry(std.mz* allocator, std.mo* _Ptr, std.mo* value)
        {
            std.mo* _ptrLocal = _Ptr;
            bool fFlag = false;
            try
            {
                fqs(_Ptr, value);
                fFlag = true;
            }
            finally
            {
                if (!fFlag)
                {
                    delete(_ptrLocal, _Ptr);
                }
            }
        }

        /// <summary>
        /// Identity pass-through; no Function data is moved by this call.
        /// </summary>
        internal static unsafe Function* MoveFunction(Function* _Arg)
        {
            return _Arg;
        }

        internal static unsafe DataMember* MoveDataMember(DataMember* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mo* PassEntry(std.mo* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.mm* PassRecord(std.mm* _Arg)
        {
            return _Arg;
        }

        internal static unsafe UDT* MoveUdt(UDT* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Identity on an int pointer.
        /// </summary>
        internal static unsafe int* PassInt(int* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Maps a raw basic-type code to BasicType. Codes 4, 5, 11, 12 and 15 through 24 break out
        /// of the switch, as does any value above 31, and all of them come back as btNoType, the
        /// same as code 0. For example, 13 returns btLong, 25 returns btCurrency and 20 returns
        /// btNoType.
        /// </summary>
        internal static BasicType ToBasicType(uint btValue)
        {
            switch (btValue)
            {
                case 0:
                    return BasicType.btNoType;
                case 1:
                    return BasicType.btVoid;
                case 2:
                    return BasicType.btChar;
                case 3:
                    return BasicType.btWChar;
                case 4:
                case 5:
                    break;
                case 6:
                    return BasicType.btInt;
                case 7:
                    return BasicType.btUInt;
                case 8:
                    return BasicType.btFloat;
                case 9:
                    return BasicType.btBCD;
                case 10:
                    return BasicType.btBool;
                case 11:
                case 12:
                    break;
                case 13:
                    return BasicType.btLong;
                case 14:
                    return BasicType.btULong;
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                    break;
                case 25:
                    return BasicType.btCurrency;
                case 26:
                    return BasicType.btDate;
                case 27:
                    return BasicType.btVariant;
                case 28:
                    return BasicType.btComplex;
                case 29:
                    return BasicType.btBit;
                case 30:
                    return BasicType.btBSTR;
                case 31:
                    return BasicType.btHresult;
            }
            // Reached by every code that has no case of its own, so unknown input never throws.
            return BasicType.btNoType;
        }

        /// <summary>
        /// Returns true only for tags 11, 12, 14 and 16. The outer test rejects everything below
        /// 11; the inner test then accepts 11 and 12 by the upper bound and 14 and 16 by equality,
        /// so 13, 15 and every tag above 16 return false.
        /// </summary>
        internal static unsafe bool IsTypeSymbolTag(uint symTag)
        {
            if (symTag >= 11u)
            {
                if (symTag <= 12u || symTag == 14u || symTag == 16u)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Treats the id 0 as null; every other value, however large, counts as a real id.
        /// </summary>
        internal static unsafe bool IsNullObjectId(ulong objId)
        {
            bool flag = objId == 0uL;
            return flag;
        }

        /// <summary>
        /// Two iterators differ when the pointers in their first 8 bytes differ; no element data is
        /// compared.
        /// </summary>
        internal static unsafe bool ComPtrConstIteratorNotEqual(std.oy* self, std.oy* _Right)
        {
            bool result = !(*(ulong*)(ulong)self == *(ulong*)(ulong)_Right);
            return result;
        }

        /// <summary>
        /// Steps one interface-pointer element forward by adding 8 bytes to the held pointer.
        /// </summary>
        internal static unsafe std.oz* IncrementComPtrIterator(std.oz* self)
        {
            *(long*)(ulong*)self += 8;
            return self;
        }

        /// <summary>
        /// Returns the held position as the address of the current element; the iterator must not
        /// be at the end.
        /// </summary>
        internal static unsafe ATL.iy* DereferenceComPtrIterator(std.oz* self)
        {
            return (ATL.iy*)(*(long*)(ulong*)self);
        }

        internal static unsafe bool EntryConstIteratorNotEqual(std.pa* self, std.pa* _Right)
        {
            return !(*(ulong*)(ulong)self == *(ulong*)(ulong)_Right);
        }

        /// <summary>
        /// Entries are 24 bytes apart, so one step adds 24 to the held pointer.
        /// </summary>
        internal static unsafe std.pb* IncrementEntryIterator(std.pb* self)
        {
            *(long*)(ulong*)self += 24;
            return self;
        }

        /// <summary>
        /// Returns the current entry's address from the iterator's first slot.
        /// </summary>
        internal static unsafe std.mo* DereferenceEntryIterator(std.pb* self)
        {
            return (std.mo*)(*(long*)(ulong*)self);
        }

        internal static unsafe bool UdtConstIteratorNotEqual(std.pc* self, std.pc* _Right)
        {
            return !(*(ulong*)(ulong)self == *(ulong*)(ulong)_Right);
        }

        /// <summary>
        /// UDT elements are 16 bytes apart, so one step adds 16.
        /// </summary>
        internal static unsafe std.pd* IncrementUdtIterator(std.pd* self)
        {
            *(long*)(ulong*)self += 16;
            return self;
        }

        internal static unsafe UDT* DereferenceUdtIterator(std.pd* self)
        {
            return (UDT*)(*(long*)(ulong*)self);
        }

        internal static unsafe bool DataMemberConstIteratorNotEqual(std.pe* self, std.pe* _Right)
        {
            return !(*(ulong*)(ulong)self == *(ulong*)(ulong)_Right);
        }

        /// <summary>
        /// DataMember elements are 8 bytes apart, so one step adds 8.
        /// </summary>
        internal static unsafe std.pf* IncrementDataMemberIterator(std.pf* self)
        {
            *(long*)(ulong*)self += 8;
            return self;
        }

        internal static unsafe DataMember* DereferenceDataMemberIterator(std.pf* self)
        {
            return (DataMember*)(*(long*)(ulong*)self);
        }

        /// <summary>
        /// Returns the interface pointer held in the wrapper's first slot, which is null when the
        /// wrapper is empty.
        /// </summary>
        internal static unsafe ATL.pi* TableArrow(ATL.ph* self)
        {
            return (ATL.pi*)(*(long*)(ulong*)self);
        }

        /// <summary>
        /// Returns the address of the wrapper's slot so a callee can write a new interface pointer
        /// into it. Any pointer already held there is not released here, so the wrapper should be
        /// empty first.
        /// </summary>
        internal static unsafe IDiaTable** TableAddress(ATL.ph* self)
        {
            return (IDiaTable**)self;
        }

        internal static unsafe ATL.pk* EnumTablesArrow(ATL.pj* self)
        {
            return (ATL.pk*)(*(long*)(ulong*)self);
        }

        /// <summary>
        /// Same slot address as TableAddress, for the enum-tables wrapper.
        /// </summary>
        internal static unsafe IDiaEnumTables** EnumTablesAddress(ATL.pj* self)
        {
            return (IDiaEnumTables**)self;
        }

        internal static unsafe IDiaDataSource** DataSourceAddress(ATL.pl* self)
        {
            return (IDiaDataSource**)self;
        }

        /// <summary>
        /// Reads the held data-source pointer without changing the wrapper.
        /// </summary>
        internal static unsafe IDiaDataSource* DataSourcePointer(ATL.pl* self)
        {
            return (IDiaDataSource*)(*(long*)(ulong*)self);
        }

        internal static unsafe ATL.pn* PointerArrow(ATL.pm* self)
        {
            return (ATL.pn*)(*(long*)(ulong*)self);
        }

        /// <summary>
        /// Copies the vector's first pointer into result so the iterator starts at element 0, then
        /// returns result. An empty vector gives an iterator equal to its end.
        /// </summary>
        internal static unsafe std.oz* BeginComPtrVector(std.lk* self, std.oz* result)
        {
            *(long*)(ulong*)result = *(long*)(ulong*)self;
            return result;
        }

        internal static unsafe std.pd* BeginUdtVector(std.mr* self, std.pd* result)
        {
            *(long*)(ulong*)result = *(long*)(ulong*)self;
            return result;
        }

        internal static unsafe std.pf* BeginDataMemberVector(std.mp* self, std.pf* result)
        {
            *(long*)(ulong*)result = *(long*)(ulong*)self;
            return result;
        }

        internal static unsafe std.pb* BeginEntryVector(std.mn* self, std.pb* result)
        {
            *(long*)(ulong*)result = *(long*)(ulong*)self;
            return result;
        }

        /// <summary>
        /// Passes the vector and the value's address to fwg.
        /// </summary>
        internal static unsafe void PushBackUInt(std.ca* self, uint* _Val)
        {
            fwg(self, _Val);
        }

        /// <summary>
        /// Passes the vector and the value's address to fwj.
        /// </summary>
        internal static unsafe void PushBackULong(std.bz* self, ulong* _Val)
        {
            fwj(self, _Val);
        }

        /// <summary>
        /// Returns false only when gqt returns 0; any other result, positive or negative, yields
        /// true.
        /// </summary>
        internal static unsafe bool StringNotEqual(ATL.bx* str1, sbyte* psz2)
        {
            int result;
            if (gqt(str1, psz2) == 0)
            {
                result = 0;
            }
            else
            {
                result = 1;
            }
            return result != 0;
        }

        /// <summary>
        /// Returns the character pointer stored in the first slot of the wrapper.
        /// </summary>
        internal static unsafe char* GetCharPointer(ATL.po* self)
        {
            return (char*)(*(long*)(ulong*)self);
        }

        internal static unsafe DataMember* AddressOfDataMember(DataMember* _Val)
        {
            return _Val;
        }

        internal static unsafe UDT* AddressOfUdt(UDT* _Val)
        {
            return _Val;
        }

        /// <summary>
        /// Equal when both iterators hold the same pointer; the inverse of
        /// ComPtrConstIteratorNotEqual.
        /// </summary>
        internal static unsafe bool ComPtrConstIteratorEqual(std.oy* self, std.oy* _Right)
        {
            return *(ulong*)(ulong)self == *(ulong*)(ulong)_Right;
        }

        internal static unsafe std.oy* IncrementComPtrConstIterator(std.oy* self)
        {
            *(long*)(ulong*)self += 8;
            return self;
        }

        internal static unsafe ATL.iy* DereferenceComPtrConstIterator(std.oy* self)
        {
            return (ATL.iy*)(*(long*)(ulong*)self);
        }

        /// <summary>
        /// Stores _Parg as the iterator position; the container argument is never read.
        /// </summary>
        internal static unsafe std.oz* InitComPtrIterator(std.oz* self, ATL.iy* _Parg, std._Container_base0* _Pvector)
        {
            *(long*)(ulong*)self = (long)(ulong)_Parg;
            return self;
        }

        internal static unsafe bool EntryConstIteratorEqual(std.pa* self, std.pa* _Right)
        {
            return *(ulong*)(ulong)self == *(ulong*)(ulong)_Right;
        }

        internal static unsafe std.pa* IncrementEntryConstIterator(std.pa* self)
        {
            *(long*)(ulong*)self += 24;
            return self;
        }

        internal static unsafe std.mo* DereferenceEntryConstIterator(std.pa* self)
        {
            return (std.mo*)(*(long*)(ulong*)self);
        }

        /// <summary>
        /// Stores the entry address as the position; _Pvector is ignored.
        /// </summary>
        internal static unsafe std.pb* InitEntryIterator(std.pb* self, std.mo* _Parg, std._Container_base0* _Pvector)
        {
            *(long*)(ulong*)self = (long)(ulong)_Parg;
            return self;
        }

        internal static unsafe bool UdtConstIteratorEqual(std.pc* self, std.pc* _Right)
        {
            return *(ulong*)(ulong)self == *(ulong*)(ulong)_Right;
        }

        internal static unsafe std.pc* IncrementUdtConstIterator(std.pc* self)
        {
            *(long*)(ulong*)self += 16;
            return self;
        }

        /// <summary>
        /// Reads the UDT address from the iterator's first slot.
        /// </summary>
        internal static unsafe UDT* UnwrapUdtIterator(std.pd* self)
        {
            return (UDT*)(*(long*)(ulong*)self);
        }

        internal static unsafe std.pd* InitUdtIterator(std.pd* self, UDT* _Parg, std._Container_base0* _Pvector)
        {
            *(long*)(ulong*)self = (long)(ulong)_Parg;
            return self;
        }

        internal static unsafe bool DataMemberConstIteratorEqual(std.pe* self, std.pe* _Right)
        {
            return *(ulong*)(ulong)self == *(ulong*)(ulong)_Right;
        }

        internal static unsafe std.pe* IncrementDataMemberConstIterator(std.pe* self)
        {
            *(long*)(ulong*)self += 8;
            return self;
        }

        internal static unsafe DataMember* UnwrapDataMemberIterator(std.pf* self)
        {
            return (DataMember*)(*(long*)(ulong*)self);
        }

        internal static unsafe std.pf* InitDataMemberIterator(std.pf* self, DataMember* _Parg, std._Container_base0* _Pvector)
        {
            *(long*)(ulong*)self = (long)(ulong)_Parg;
            return self;
        }

        /// <summary>
        /// Returns self; _Al is not read, so nothing is copied from it.
        /// </summary>
        internal static unsafe std.cn* CopyUIntAllocator(std.cn* self, std.cn* _Al)
        {
            return self;
        }

        /// <summary>
        /// Reinterprets the vector pointer as its allocator, relying on the allocator being at
        /// offset 0 of the vector object.
        /// </summary>
        internal static unsafe std.cn* GetUIntAllocator(std.cf* self)
        {
            return (std.cn*)self;
        }

        /// <summary>
        /// Returns the enumerator pointer held in the wrapper's first slot.
        /// </summary>
        internal static unsafe IDiaEnumSymbols* GetEnumSymbols(ATL.la* self)
        {
            return (IDiaEnumSymbols*)(*(long*)(ulong*)self);
        }

        internal static unsafe IDiaTable* GetTable(ATL.ph* self)
        {
            return (IDiaTable*)(*(long*)(ulong*)self);
        }

        /// <summary>
        /// Exchanges the two held interface pointers through a temporary. No AddRef or Release is
        /// called, so each pointer keeps its reference and ownership moves with it.
        /// </summary>
        internal static unsafe void SwapTable(ATL.ph* self, ATL.ph* other)
        {
            IDiaTable* iDiaTable = (IDiaTable*)(*(long*)(ulong*)self);
            *(long*)(ulong*)self = *(long*)(ulong*)other;
            *(long*)(ulong*)other = (long)(ulong)iDiaTable;
        }

        /// <summary>
        /// Returns a fixed constant regardless of the vector's contents or state.
        /// </summary>
        internal static unsafe ulong UIntVectorMaxSize(std.ca* self)
        {
            return 4611686018427387903uL;
        }

        /// <summary>
        /// Passes _Count followed by 4 and 4 to emt and returns the result as a uint array.
        /// </summary>
        internal static unsafe uint* AllocateUInts(std.cn* self, ulong _Count)
        {
            return (uint*)(ulong*)emt(_Count, 4u, 4u);
        }

        /// <summary>
        /// No body; the iterator pair is not checked.
        /// </summary>
        internal static unsafe void VerifyComPtrRange(std.oy* self, std.oy* last)
        {
        }

        internal static unsafe std.oy* InitComPtrConstIterator(std.oy* self, ATL.iy* _Parg, std._Container_base0* _Pvector)
        {
            *(long*)(ulong*)self = (long)(ulong)_Parg;
            return self;
        }

        internal static unsafe void VerifyEntryRange(std.pa* self, std.pa* last)
        {
        }

        internal static unsafe std.pa* InitEntryConstIterator(std.pa* self, std.mo* _Parg, std._Container_base0* _Pvector)
        {
            *(long*)(ulong*)self = (long)(ulong)_Parg;
            return self;
        }

        internal static unsafe void VerifyUdtRange(std.pc* self, std.pc* last)
        {
        }

        /// <summary>
        /// Reads the UDT address from the const iterator's first slot.
        /// </summary>
        internal static unsafe UDT* UnwrapUdtConstIterator(std.pc* self)
        {
            return (UDT*)(*(long*)(ulong*)self);
        }

        internal static unsafe std.pc* InitUdtConstIterator(std.pc* self, UDT* _Parg, std._Container_base0* _Pvector)
        {
            *(long*)(ulong*)self = (long)(ulong)_Parg;
            return self;
        }

        internal static unsafe void VerifyDataMemberRange(std.pe* self, std.pe* last)
        {
        }

        internal static unsafe DataMember* UnwrapDataMemberConstIterator(std.pe* self)
        {
            return (DataMember*)(*(long*)(ulong*)self);
        }

        internal static unsafe std.pe* InitDataMemberConstIterator(std.pe* self, DataMember* _Parg, std._Container_base0* _Pvector)
        {
            *(long*)(ulong*)self = (long)(ulong)_Parg;
            return self;
        }

        /// <summary>
        /// Reinterprets self as the element allocator, again relying on the allocator being at
        /// offset 0.
        /// </summary>
        internal static unsafe std.cn* GetElementAllocator(std.cr* self)
        {
            return (std.cn*)self;
        }

        /// <summary>
        /// Returns the same fixed constant as UIntVectorMaxSize, whatever allocator is passed.
        /// </summary>
        internal static unsafe ulong AllocatorMaxSize(std.cn* allocator)
        {
            return 4611686018427387903uL;
        }

        internal static unsafe std.lq* AddressOfValue(std.lq* _Val)
        {
            return _Val;
        }

        internal static unsafe std.nf* AddressOfValue(std.nf* _Val)
        {
            return _Val;
        }

        internal static unsafe std.nl* AddressOfValue(std.nl* _Val)
        {
            return _Val;
        }

        internal static unsafe std.no* AddressOfValue(std.no* _Val)
        {
            return _Val;
        }

        internal static unsafe uint* MoveUInt(uint* _Arg)
        {
            return _Arg;
        }

        internal static unsafe uint* UnfancyUInt(uint* _Ptr)
        {
            return _Ptr;
        }

        /// <summary>
        /// Copies the four bytes at value into _Ptr. Unlike the Function and DataMember
        /// constructors there is no try/finally here, only a direct copy.
        /// </summary>
        internal static unsafe void ConstructUInt(std.cn* allocator, uint* _Ptr, uint* value)
        {
            *(int*)_Ptr = *(int*)value;
        }

        /// <summary>
        /// No body, since a uint needs no teardown.
        /// </summary>
        internal static unsafe void DestroyUInt(std.cn* allocator, uint* _Ptr)
        {
        }

        internal static unsafe ulong* ForwardULong(ulong* _Arg)
        {
            return _Arg;
        }

        internal static unsafe ulong* UnfancyULong(ulong* _Ptr)
        {
            return _Ptr;
        }

        /// <summary>
        /// Copies the eight bytes at value into _Ptr; the allocator is not read.
        /// </summary>
        internal static unsafe void ConstructULong(std.ch* allocator, ulong* _Ptr, ulong* value)
        {
            *(long*)_Ptr = *(long*)value;
        }

        internal static unsafe void DestroyULong(std.ch* allocator, ulong* _Ptr)
        {
        }

        /// <summary>
        /// Calls free on pBuff only when it differs from the fixed buffer, so a string still using
        /// its inline storage is never freed. nFixedBufferLength is not read.
        /// </summary>
        internal static unsafe void FreeStringBuffer(char* pBuff, char* pszFixedBuffer, int nFixedBufferLength)
        {
            if (pBuff != pszFixedBuffer)
            {
                free(pBuff);
            }
        }

        internal static unsafe DataMember* PassDataMember(DataMember* _Val)
        {
            return _Val;
        }

        internal static unsafe UDT* PassUdt(UDT* _Val)
        {
            return _Val;
        }

        internal static unsafe void OrphanUIntRange(std.ca* self, uint* first, uint* last)
        {
        }

        internal static unsafe std.cn* SelectUIntAllocator(std.cn* self)
        {
            return self;
        }

        internal static unsafe void OrphanULongRange(std.bz* self, ulong* first, ulong* last)
        {
        }

        internal static unsafe std.ch* SelectULongAllocator(std.ch* self)
        {
            return self;
        }

        /// <summary>
        /// Returns the ulong address held in the iterator's first slot.
        /// </summary>
        internal static unsafe ulong* UnwrapULongIterator(std.cc* _Iter)
        {
            return (ulong*)(*(long*)(ulong*)_Iter);
        }

        internal static unsafe std.cn* ForwardUIntAllocator(std.cn* _Arg)
        {
            return _Arg;
        }

        internal static unsafe uint* ToAddressUInt(uint* _Src)
        {
            return _Src;
        }

        /// <summary>
        /// Returns the tag it is given; first and last are not read and serve only to pick this
        /// overload.
        /// </summary>
        internal static unsafe std._Really_trivial_ptr_iterator_tag* UIntPtrIteratorCategory(std._Really_trivial_ptr_iterator_tag* self, uint** first, uint** last)
        {
            return self;
        }

        /// <summary>
        /// Writes _Src into the slot at _Dest as 8 bytes and returns _Dest.
        /// </summary>
        internal static unsafe uint** StoreUIntPointer(uint** _Dest, uint* _Src)
        {
            *(long*)(ulong*)_Dest = (long)(ulong)_Src;
            return _Dest;
        }

        internal static unsafe std._Really_trivial_ptr_iterator_tag* ULongPtrIteratorCategory(std._Really_trivial_ptr_iterator_tag* self, ulong** first, ulong** last)
        {
            return self;
        }

        internal static unsafe std._Really_trivial_ptr_iterator_tag* UIntPtrMoveCategory(std._Really_trivial_ptr_iterator_tag* self, uint** first, uint** last)
        {
            return self;
        }

        /// <summary>
        /// Values that are zero or negative when read as int pass through unchanged, so 0 stays 0
        /// and an existing negative HRESULT is kept. A positive code keeps its low 16 bits and is
        /// OR'd with 0x80070000; for example x = 5 gives 0x80070005, which is negative as an int.
        /// </summary>
        internal static int HRESULT_FROM_WIN32(uint x)
        {
            uint result;
            if ((int)x <= 0)
            {
                result = x;
            }
            else
            {
                // Bits above the low 16 are dropped, so codes over 0xFFFF lose their high part.
                result = ((x & 65535u) | 2147942400u);
            }
            return (int)result;
        }

        /// <summary>
        /// Applies the same conversion as HRESULT_FROM_WIN32 inline to the GetLastError value and
        /// passes the result to fhh; error 2 becomes 0x80070002. GetLastError is read first, before
        /// anything else can overwrite the thread's last-error value.
        /// </summary>
        internal static void ThrowLastWin32Error()
        {
            uint lastError = GetLastError();
            uint nError;
            // A last-error value of 0 also goes to fhh unchanged.
            if ((int)lastError <= 0)
            {
                nError = lastError;
            }
            else
            {
                nError = ((lastError & 65535u) | 2147942400u);
            }
            fhh((int)nError);
        }

        /// <summary>
        /// Returns VariantClear's HRESULT. The cast depends on CComVariant starting with the
        /// VARIANT layout.
        /// </summary>
        internal static unsafe int ClearVariant(ATL.CComVariant* self)
        {
            return VariantClear((tagVARIANT*)self);
        }

        /// <summary>
        /// Same call as ClearVariant, but the HRESULT is discarded.
        /// </summary>
        internal static unsafe void DestroyVariant(ATL.CComVariant* self)
        {
            VariantClear((tagVARIANT*)self);
        }

        internal static void DoNothing()
        {
        }

        internal static unsafe ATL.IAtlStringMgr* GetStringManager()
        {
            return AfxGetStringManager();
        }

        /// <summary>
        /// Always returns 3, whatever the state of the program.
        /// </summary>
        internal static uint GetDefaultMode()
        {
            return 3u;
        }

        internal static unsafe std.kv* GetSelf(std.kv* self)
        {
            return self;
        }

        /// <summary>
        /// Passes self, reinterpreted as std.qs, to gbe.
        /// </summary>
        internal static unsafe void DestroyResourceMap(std.qq* self)
        {
            gbe((std.qs*)self);
        }

        /// <summary>
        /// Compares the node pointers held in the first slot of each iterator.
        /// </summary>
        internal static unsafe bool ResourceMapIteratorNotEqual(std.qm* self, std.qm* _Right)
        {
            return !(*(ulong*)(ulong)self == *(ulong*)(ulong)_Right);
        }

        /// <summary>
        /// Copies the first 8 bytes of self into result and returns result.
        /// </summary>
        internal static unsafe std.qt* BeginResourceMap(std.qs* self, std.qt* result)
        {
            *(long*)(ulong*)result = *(long*)(ulong*)self;
            return result;
        }

        internal static unsafe bool ResourceMapIteratorEqual(std.qm* self, std.qm* _Right)
        {
            return *(ulong*)(ulong)self == *(ulong*)(ulong)_Right;
        }

        /// <summary>
        /// Returns the address 32 bytes past the start of the node held by the iterator; for a node
        /// at 0x1000 that is 0x1020. The iterator must not be at the end.
        /// </summary>
        internal static unsafe std.qu* DereferenceResourceMapIterator(std.qt* self)
        {
            return (std.qu*)(*(long*)(ulong*)self + 32);
        }

        /// <summary>
        /// Stores the node pointer as the position; _Plist is ignored.
        /// </summary>
        internal static unsafe std.qt* InitResourceMapIterator(std.qt* self, std.qv* _Pnode, std.qw* _Plist)
        {
            *(long*)(ulong*)self = (long)(ulong)_Pnode;
            return self;
        }

        internal static unsafe std.qv** GetHeadPointer(std.qx* self)
        {
            return (std.qv**)self;
        }

        internal static unsafe std.qw* GetScaryValue(std.qx* self)
        {
            return (std.qw*)self;
        }

        internal static unsafe std.qy* GetKeyCompare(std.qx* self)
        {
            return (std.qy*)self;
        }

        /// <summary>
        /// Passes the pointer stored in self's first slot to eir with count 1 and the same 48 and 8
        /// used by every node release. The slot is not cleared, so it still holds the old address
        /// afterwards.
        /// </summary>
        internal static unsafe void FreeHeadNode(std.qx* self)
        {
            eir((void*)(*(long*)(ulong*)self), 1uL, 48uL, 8u);
        }

        /// <summary>
        /// Stores the node pointer that gdq returns for _Keyval into result, then returns result.
        /// </summary>
        internal static unsafe std.qt* FindResource(std.qs* self, std.qt* result, PdbResId* _Keyval)
        {
            *(long*)(ulong*)result = (long)(ulong)gdq(self, _Keyval);
            return result;
        }

        /// <summary>
        /// Orders keys by the signed 32-bit value at the start of each PdbResId, so -1 sorts before
        /// 0. Bytes after the first four take no part, so ids that match there count as the same
        /// key.
        /// </summary>
        internal static unsafe bool CompareResIds(std.qy* self, PdbResId* _Left, PdbResId* _Right)
        {
            return *(int*)(ulong*)_Left < *(int*)(ulong*)_Right;
        }

        internal static unsafe std.qu* AddressOfValue(std.qu* _Val)
        {
            return _Val;
        }

        internal static unsafe std.rb* GetTreeValue(std.ra* self)
        {
            return (std.rb*)self;
        }

        internal static unsafe std.qy* GetTreeKeyCompare(std.ra* self)
        {
            return (std.qy*)self;
        }

        internal static unsafe std.qw* GetTreeScaryValue(std.rb* self)
        {
            return (std.qw*)self;
        }

        internal static unsafe std.qm* InitResourceMapConstIterator(std.qm* self, std.qv* _Pnode, std.qw* _Plist)
        {
            *(long*)(ulong*)self = (long)(ulong)_Pnode;
            return self;
        }

        /// <summary>
        /// Same 32-byte offset as DereferenceResourceMapIterator.
        /// </summary>
        internal static unsafe std.qu* ArrowResourceMapIterator(std.qt* self)
        {
            return (std.qu*)(*(long*)(ulong*)self + 32);
        }

        /// <summary>
        /// Passes a single node to eir with size 48 and 8, matching AllocateNodes.
        /// </summary>
        internal static unsafe void FreeNode(std.qx* self, std.qv* _Pnode)
        {
            eir((void*)_Pnode, 1uL, 48uL, 8u);
        }

        /// <summary>
        /// The key sits at offset 0 of the stored value, so the value pointer is returned as the
        /// key pointer.
        /// </summary>
        internal static unsafe PdbResId* KeyOfResource(std.qs* self, std.qu* _Val)
        {
            return (PdbResId*)_Val;
        }

        internal static unsafe std.rc* InitResourceMapUncheckedIterator(std.rc* self, std.qv* _Pnode, std.qw* _Plist)
        {
            *(long*)(ulong*)self = (long)(ulong)_Pnode;
            return self;
        }

        internal static unsafe std.qu* DereferenceResourceMapConstIterator(std.qm* self)
        {
            return (std.qu*)(*(long*)(ulong*)self + 32);
        }

        internal static unsafe std.rd* GetNodeAllocator(std.qx* self)
        {
            return (std.rd*)self;
        }

        /// <summary>
        /// Stores gcn's result in self's first slot, overwriting any pointer already there without
        /// freeing it.
        /// </summary>
        internal static unsafe void AllocateHeadNode(std.qx* self)
        {
            *(long*)(ulong*)self = (long)(ulong)gcn(self);
        }

        /// <summary>
        /// Reads the head node pointer from self and returns it as the slot at offset 0 of the
        /// head; GetRootSlot and GetRightmostSlot use offsets 8 and 16 of the same head node.
        /// </summary>
        internal static unsafe std.qv** GetLeftmostSlot(std.qs* self)
        {
            return (std.qv**)(*(long*)(ulong*)self);
        }

        internal static unsafe std.rd* GetTreeNodeAllocator(std.rb* self)
        {
            return (std.rd*)self;
        }

        /// <summary>
        /// Reinterprets the const iterator as the unchecked iterator type and lets gcs advance it
        /// in place.
        /// </summary>
        internal static unsafe std.qm* IncrementResourceMapIterator(std.qm* self)
        {
            gcs((std.rc*)self);
            return self;
        }

        internal static unsafe std.qv** GetHeadPointerSlot(std.qx* self)
        {
            return (std.qv**)self;
        }

        internal static unsafe std.qv** GetRootSlot(std.qs* self)
        {
            return (std.qv**)(*(long*)(ulong*)self + 8);
        }

        internal static unsafe std.qv** GetRightmostSlot(std.qs* self)
        {
            return (std.qv**)(*(long*)(ulong*)self + 16);
        }

        /// <summary>
        /// Passes _Count, 48 and 8 to emt; the 48 matches the size every node release passes to
        /// eir.
        /// </summary>
        internal static unsafe std.qv* AllocateNodes(std.rd* self, ulong _Count)
        {
            return (std.qv*)(ulong*)emt(_Count, 48uL, 8u);
        }

        /// <summary>
        /// Releases _Count nodes with the same 48 and 8 used when allocating them.
        /// </summary>
        internal static unsafe void DeallocateNodes(std.rd* self, std.qv* _Ptr, ulong _Count)
        {
            eir((void*)_Ptr, _Count, 48uL, 8u);
        }

        internal static unsafe std.qw* GetHeadScary(std.qx* self)
        {
            return (std.qw*)self;
        }

        internal static unsafe std.rb* GetTreeMyPair(std.ra* self)
        {
            return (std.rb*)self;
        }

        internal static unsafe std.qw* GetTreeScaryFromPair(std.rb* self)
        {
            return (std.qw*)self;
        }

        internal static unsafe std.qw* AddressOfValue(std.qw* _Val)
        {
            return _Val;
        }

        /// <summary>
        /// Lets ger fill result for _Keyval and then returns result.
        /// </summary>
        internal static unsafe std.re* FindResourceEntry(std.qq* self, std.re* result, PdbResId* _Keyval)
        {
            ger(self, result, _Keyval);
            return result;
        }

        internal static unsafe std.qu* ForwardNodeValue(std.qu* _Val)
        {
            return _Val;
        }

        internal static unsafe void FreeNodeWith(std.rd* _Al, std.qv* _Ptr)
        {
            // Frees one node; the allocator argument is not read.
            eir((void*)_Ptr, 1uL, 48uL, 8u);
        }

        internal static unsafe PdbResId* ResourceKeyOf(std.qu* _Val)
        {
            return (PdbResId*)_Val;
        }

        internal static unsafe std.qv** AddressOfValue(std.qv** _Val)
        {
            return _Val;
        }

        /// <summary>
        /// Copies the 8-byte node pointer from value into _Ptr.
        /// </summary>
        internal static unsafe void ConstructNodePointer(std.rd* allocator, std.qv** _Ptr, std.qv** value)
        {
            *(long*)(ulong*)_Ptr = *(long*)(ulong*)value;
        }

        internal static unsafe void DeallocateNodeBlock(std.rd* allocator, std.qv* _Ptr, ulong _Count)
        {
            eir((void*)_Ptr, _Count, 48uL, 8u);
        }

        /// <summary>
        /// Uses the same signed first-four-bytes ordering as CompareResIds; the two must stay in
        /// step, or lookups and inserts would disagree about key order.
        /// </summary>
        internal static unsafe bool ResourceIdLess(std.qs* self, PdbResId* _Left, PdbResId* _Right)
        {
            return *(int*)(ulong*)_Left < *(int*)(ulong*)_Right;
        }

        internal static unsafe std.qy* GetHeadKeyCompare(std.qx* self)
        {
            return (std.qy*)self;
        }

        internal static unsafe std.qy* GetTreeCompare(std.ra* self)
        {
            return (std.qy*)self;
        }

        internal static unsafe PdbResId* ForwardResId(PdbResId* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// Identity overloads: each ForwardValue below returns its argument unchanged.
        /// </summary>
        internal static unsafe a.ba* ForwardValue(a.ba* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.qr* ForwardValue(std.qr* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.qd* ForwardValue(a.qd* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.qe* ForwardValue(a.qe* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.oh* ForwardValue(a.oh* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.qf* ForwardValue(a.qf* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.qg* ForwardValue(a.qg* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.aq* ForwardValue(a.aq* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.qh* ForwardValue(a.qh* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.qi* ForwardValue(a.qi* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.qj* ForwardValue(a.qj* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.qk* ForwardValue(a.qk* _Arg)
        {
            return _Arg;
        }

        internal static unsafe a.ql* ForwardValue(a.ql* _Arg)
        {
            return _Arg;
        }

        /// <summary>
        /// No body, since a node pointer needs no teardown.
        /// </summary>
        internal static unsafe void DestroyNodePointer(std.rd* allocator, std.qv** _Ptr)
        {
        }

        internal static unsafe std.qy* ForwardValue(std.qy* _Arg)
        {
            return _Arg;
        }

        internal static unsafe std.qv** ForwardValue(std.qv** _Arg)
        {
            return _Arg;
        }
    }
}
